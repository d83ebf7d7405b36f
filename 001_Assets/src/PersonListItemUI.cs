using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>A row of a building's people list: the person's name, a mark when they also work there, and a click selects them.</summary>
public class PersonListItemUI : MonoBehaviour
{
    public TextMeshProUGUI Description;
    public GameObject hohIcon;
    public Button button;
    public Villager Villager;

    void Start()
    {
        button.onClick.AddListener(OnClicked);
    }

    public void SetHohIconVisible(bool visible)
    {
        hohIcon.SetActive(visible);
    }

    /// <summary>Selects the row's person and turns the camera to them.</summary>
    public void OnClicked()
    {
        if (Villager == null)
            return;
        GameUI.inst.SelectPerson(Villager);
        Cam.inst.SetDesiredTrackingPos(Villager.pos);
    }
}
