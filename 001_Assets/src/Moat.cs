/*
 * Turns a building's cell into moat water. While the building is being positioned, its cell is
 * lowered to moat height as a preview and restored each frame. During construction the height
 * eases from startHeight toward moat height, and once built the cell becomes water. Demolition
 * restores the height and clears the type, and the save data keeps startHeight.
 */
using System;
using UnityEngine;

public class Moat : MonoBehaviour
{
	private void Awake()
	{
		this.b = base.GetComponent<Building>();
	}

	private void OnBuilt()
	{
		this.b.GetCell().Type = ResourceType.Water;
		TerrainGen.inst.SetTileHeight(this.b.GetCell(), TerrainGen.waterHeightMoat);
	}

	private void OnDemolished()
	{
		TerrainGen.inst.SetTileHeight(this.b.GetCell(), this.startHeight);
		this.b.GetCell().Type = ResourceType.None;
	}

	private void OnBuildingPlacement()
	{
		// Restores any preview first, so startHeight reads the true terrain height rather than the
		// lowered preview.
		this.ResetPreviewCell();
		this.startHeight = TerrainGen.inst.GetTileHeight(this.b.GetCell());
	}

	private void Update()
	{
		if (!this.b.IsBuilt() && this.b.IsPlaced())
		{
			// Height follows construction progress; at 0.5 it sits halfway between startHeight and
			// moat height.
			TerrainGen.inst.SetTileHeight(this.b.GetCell(), Mathf.Lerp(this.startHeight, TerrainGen.waterHeightMoat, this.b.constructionProgress));
		}
		// Undoing last frame's preview first keeps earlier cells from staying lowered as the
		// cursor moves.
		this.ResetPreviewCell();
		if (!this.b.IsPlaced() && World.inst.CanPlace(this.b, false, false) == BlockedReason.None)
		{
			this.preview_LastCellAffected = this.b.GetCell();
			if (this.preview_LastCellAffected != null)
			{
				// The original height is recorded only for water cells or cells above moat height;
				// otherwise the earlier recorded value is kept.
				if (this.preview_LastCellAffected.Type == ResourceType.Water || TerrainGen.inst.GetTileHeight(this.preview_LastCellAffected) > TerrainGen.waterHeightMoat)
				{
					this.preview_LastCellAffectedHeight = TerrainGen.inst.GetTileHeight(this.preview_LastCellAffected);
				}
				TerrainGen.inst.SetTileHeight(this.preview_LastCellAffected, TerrainGen.waterHeightMoat);
			}
		}
	}

	private void OnDisable()
	{
		this.ResetPreviewCell();
	}

	private void ResetPreviewCell()
	{
		if (this.preview_LastCellAffected != null)
		{
			TerrainGen.inst.SetTileHeight(this.preview_LastCellAffected, this.preview_LastCellAffectedHeight);
			this.preview_LastCellAffected = null;
		}
	}

	private Building b;

	private float startHeight;

	private Cell preview_LastCellAffected;

	private float preview_LastCellAffectedHeight;

	[Serializable]
	public class MoatSaveData : SaveClass<Moat, Moat.MoatSaveData>
	{
		public override Moat.MoatSaveData Pack(Moat obj)
		{
			this.startHeight = obj.startHeight;
			return this;
		}

		public override Moat Unpack(Moat obj)
		{
			obj.startHeight = this.startHeight;
			Building component = obj.GetComponent<Building>();
			if (component.IsBuilt())
			{
				// Reapplies the water type and height for a moat that loads already built.
				obj.OnBuilt();
			}
			return obj;
		}

		private float startHeight;
	}
}
