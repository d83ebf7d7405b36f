/*
 * Refreshes the output panel every frame from the selected building's IOutputInfo component,
 * filling the title, error line, staffing warning and explanation text and driving the tile strip.
 * Nothing is updated while the selected building lacks that component.
 */
using I2.Loc;
using TMPro;
using UnityEngine;

public class OutputUI : MonoBehaviour
{
    public TextMeshProUGUI title;
    public TextMeshProUGUI explanation;
    public TextMeshProUGUI warning;
    public TextMeshProUGUI errorText;
    public RectTransform errorUI;
    public Assets.OutputTileUI OutputTileUi;

    void Start()
    {
    }

    void Update()
    {
        var building = GameUI.inst.GetBuildingSelected();
        if (building != null)
        {
            var oi = building.GetComponent<IOutputInfo>();
            if (oi != null)
            {
                title.text = string.Format("{0} {1} {2}", oi.GetTitle(), oi.GetNum(), oi.GetUnit());
                var err = oi.GetError();
                if (!string.IsNullOrEmpty(err))
                {
                    errorText.text = err;
                    errorUI.gameObject.SetActive(true);
                }
                else
                {
                    errorUI.gameObject.SetActive(false);
                }

                bool showWarning = false;
                // The warning shows only while the building has fewer workers than it needs for
                // full yield. An open building can still show empty warning text when its info
                // turns off the staffing message.
                if ( building.WorkersAllocated < building.WorkersForFullYield)
                {
                    showWarning = true;
                    if (building.IsOpen())
                    {
                        warning.text = oi.ShowStaffDeficiencyMessage() ? ScriptLocalization.OutputUINotFullyStaffed : string.Empty;
                    }
                    else
                    {
                        warning.text = ScriptLocalization.OutputUIClosed;
                    }
                }
                warning.gameObject.SetActive(showWarning);

                // Reset runs before GetExplanation because the explanation call fills the tile
                // strip through ShowCategory, and Show then displays only the tiles it requested.
                OutputTileUi.Reset();
                explanation.text = oi.GetExplanation(OutputTileUi);
                // The title and explanation are hidden when their text is empty or only
                // whitespace, so blank text is not displayed.
                title.gameObject.SetActive(title != null && title.text != null && !string.IsNullOrEmpty(title.text.Trim()));
                explanation.gameObject.SetActive(explanation != null && explanation.text != null && !string.IsNullOrEmpty(explanation.text.Trim()));
                OutputTileUi.Show();
            }
        }
    }

    public void UpdateForNewSelection()
    {
        errorUI.gameObject.SetActive(false);
        OutputTileUi.gameObject.SetActive(false);
    }

    public bool ShouldShow()
    {
        return GameUI.inst.SelectedBuildingIs<IOutputInfo>();
    }
}
