/*
 * Binds a toggle and label to one Votable. SetVotable sets the localized title and color;
 * switching the toggle plays a select sound, writes playerEnabled and greys the label when
 * switched off.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class VotableUI : MonoBehaviour
{
    private Toggle toggle;
    private TMPro.TextMeshProUGUI text;
    private Votable votable;

    /// <summary>
    /// Lazy lookup, so SetVotable works even when it is called before Start.
    /// </summary>
    private void SetupMembers()
    {
        if (toggle == null)
        {
            toggle = GetComponentInChildren<Toggle>();
        }

        if (text == null)
        {
            text = GetComponentInChildren<TMPro.TextMeshProUGUI>();
        }
    }

    public void SetVotable(Votable votable)
    {
        this.votable = votable;
        SetupMembers();

        text.GetComponent<Localize>().Term = this.votable.GetTitleTerm();
        text.color = votable.color;
    }

    // Use this for initialization
    private void Start()
    {
        SetupMembers();

        toggle.onValueChanged.AddListener((bool toggleState) =>
        {
            SfxSystem.PlayUiSelect();
            votable.playerEnabled = toggleState;
            text.color = toggleState ? votable.color : Color.gray;
        });
    }

    // Update is called once per frame
    void Update()
    {
    }
}
