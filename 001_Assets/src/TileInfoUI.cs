/*
 * Popup window describing the selected map cell. UpdateForNewCell fills the info and tip texts,
 * tints a tile swatch by water kind or fertility, zeroes the window's scale and plays a selection
 * sound. Each frame, UpdateInternal keeps the window above the selected cell on screen, or hides
 * it once nothing is selected. ClickedChop either queues a chop job on the cell or cancels the
 * stored clear-cut job, then deselects and hides. inst points at the last instance to run Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TileInfoUI : UIWindowBase {
	public TextMeshProUGUI infoTextUI;
	public TextMeshProUGUI tipTextUI;
	public GameObject ChopButton;
	public Image tile;
	public Color VeryFertileColor;
	public Color FertileColor;
	public Color BarrenColor;
	public Color FreshWaterColor;
	public Color SaltWaterColor;
	public Color DeepWaterColor;
	public static TileInfoUI inst;

	public Assets.Code.Jobs.ClearCutterJob clearCutter;

	public VRLineToUI VRLine;

	public void Awake()
	{
		inst = this;
	}

    public void UpdateForNewCell(Cell cell) {
		// The tip is cleared first, so it keeps only what the cases below set.
		tipTextUI.text = string.Empty;

		switch(cell.Type)
		{
			case ResourceType.Stone:
				infoTextUI.text = I2.Loc.ScriptLocalization.TileInfoStone;
				break;
			case ResourceType.IronDeposit:
				infoTextUI.text = I2.Loc.ScriptLocalization.TileInfoIron;
				break;
			case ResourceType.UnusableStone:
				infoTextUI.text = I2.Loc.ScriptLocalization.TileInfoUnusableStone;
				break;
			case ResourceType.EmptyCave:
				infoTextUI.text = I2.Loc.ScriptLocalization.TileInfoEmptyCave;
				break;
			case ResourceType.WolfDen:
				tipTextUI.text = I2.Loc.ScriptLocalization.TileInfoWolfDenDetail;
				infoTextUI.text = I2.Loc.ScriptLocalization.TileInfoWolfDen;
				break;
			case ResourceType.Water:
				// Water with landMassIdx -1 is deep water, tested before the salt flag.
				if (cell.landMassIdx == -1)
				{
					infoTextUI.text = I2.Loc.ScriptLocalization.TileInfoDeepWater;
					tipTextUI.text = I2.Loc.ScriptLocalization.TileInfoDeepWaterOnlyShips;
                }
				else if(cell.saltWater)
				{
					infoTextUI.text = I2.Loc.ScriptLocalization.TileInfoSaltWater;
				}
				else
				{
					infoTextUI.text = I2.Loc.ScriptLocalization.TileInfoWater;
				}
				break;
		}

		// Trees override the type text set above; for example, a Stone cell with trees shows the
		// forest text.
		if(cell.TreeAmount > 0)
		{
			infoTextUI.text = I2.Loc.ScriptLocalization.TileInfoForest;
			if (Player.inst.keep == null)
			{
				tipTextUI.text = I2.Loc.ScriptLocalization.TileInfoNeedKeepToChop;
			}
		}

		int f = cell.fertile;

		// Water is tested before fertility, so any water cell gets a water colour whatever its
		// fertile value; other cells map 2, 1 and anything else to very fertile, fertile and
		// barren.
		if (cell.Type == ResourceType.Water && cell.landMassIdx == -1)
		{
			tile.color = DeepWaterColor;
		}
		else if (cell.Type == ResourceType.Water && cell.saltWater)
		{
			tile.color = SaltWaterColor;
		}
		else if (cell.Type == ResourceType.Water && !cell.saltWater)
		{
			tile.color = FreshWaterColor;
		}
		else if(f == 2)
		{
			tile.color = VeryFertileColor;
		}
		else if(f == 1)
		{
			tile.color = FertileColor;
		}
		else
		{
			tile.color = BarrenColor;
		}
		// Only cells of type None get fertility text, which replaces the forest text from above.
		if (cell.Type == ResourceType.None)
		{
			if (f == 2)
			{
				infoTextUI.text = I2.Loc.ScriptLocalization.TileInfoVeryFertile;
			}
			else if (f == 1)
			{
				infoTextUI.text = I2.Loc.ScriptLocalization.TileInfoFertile;
			}
			else 
			{
				infoTextUI.text = I2.Loc.ScriptLocalization.TileInfoBarren;
			}
			infoTextUI.text += System.Environment.NewLine;

			if(cell.IrrigationCoverage > 0)
			{
				infoTextUI.text += System.Environment.NewLine + "<color=#AAAAFF>" + I2.Loc.ScriptLocalization.TileInfoIrrigated + "</color>";
			}

			// The farm tip needs irrigation or fertility and no trees.
			if (cell.IrrigationCoverage > 0 || cell.fertile > 0)
			{
				if(cell.TreeAmount <= 0)
				{
					tipTextUI.text = I2.Loc.ScriptLocalization.TileInfoPossibleFarms;
				}
			}
		}
		// Each new cell resets time and shows the window from zero scale.
		time = 0;
		rectT.localScale = Vector3.zero;

		// Sounds play only on an empty cell outside placement mode; the three stone kinds share
		// one sound, and water is checked before trees.
		if(cell.TopMostStructure == null && !GameUI.inst.CurrPlacementMode.IsPlacing())
		{
			if(cell.Type == ResourceType.Stone || cell.Type == ResourceType.UnusableStone ||cell.Type == ResourceType.IronDeposit)
			{
				SfxSystem.inst.PlayFromBank("TileSelectStone", cell.Position);
			}
			else if(cell.Type == ResourceType.Water)
			{
				SfxSystem.inst.PlayFromBank("TileSelectWater", cell.Position);
			}
			else if(cell.TreeAmount > 0)
			{
				SfxSystem.inst.PlayFromBank("TileSelectTree", cell.Position);
			}
			else
			{
				SfxSystem.inst.PlayFromBank("TileSelectGrass", cell.Position);
			}
		}

		// In VR, the window floats over the cell's xz position instead of following screen
		// placement.
		if(VR.inVR)
		{
			VRUtil.FloatUI(transform.parent.GetComponent<GenericUIVR>(), cell.Center.xz(), VRLine);
		}
	}

	public override void UpdateInternal(float dt) {
		var cell = GameUI.inst.GetCellSelected();
		if(cell != null)
		{
			if (!VR.inVR)
			{
				// Projects a point one unit above the cell centre into GameUI's rect.
				var pos = cell.Center + new Vector3(0, 1, 0);
				var screenPos = Mathff.WorldPosToScreen(pos, GameUI.inst.rectT);
				GetComponent<RectTransform>().anchoredPosition = screenPos;
			}
		}
		else
		{
			SetVisible(false);
			return;
		}

		UpdateChopStatus();

		base.UpdateInternal(dt);
	}

	void UpdateChopStatus()
    {
		// The chop button is always hidden here.
		ChopButton.SetActive(false);
    }

	public void ClickedChop()
    {
		var cell = GameUI.inst.GetCellSelected();
        if (cell == null)
        {
            return;
        }

		if (cell.TreeAmount == 0)
		{
			return;
		}

		UpdateChopStatus();
		// A stored clearCutter means a clear-cut job already exists, so the click cancels it
		// instead of adding one.
		if (clearCutter == null)
		{
			GameUI.inst.AddChopJobToCell(cell, true);
		}
		else
		{
			JobSystem.inst.RemoveJob(clearCutter, true);
			clearCutter = null;
			SfxSystem.PlayUiCancel();
		}
		GameUI.inst.SelectCell(null, false, false);
		this.SetVisible(false);
	}

    public override void SetVisible(bool visible)
    {
        base.SetVisible(visible);
		if(VRLine != null)
        {
			// The VR line shows only when the window is visible and VR is active.
			VRLine.gameObject.SetActive(visible && VR.inVR);
        }
    }
}
