using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The keep's advisor panel: the latest hint of the food, city or military advisor (the keep's
/// exclamation marker leads here), with that advisor's portrait, spoken when the panel shows it.
/// </summary>
public class AdvisorUI : MonoBehaviour
{
    public static AdvisorUI inst;

    /// <summary>One portrait per advisor: 0 food, 1 city, 2 military.</summary>
    public GameObject[] advisorPortraits = new GameObject[0];
    public TextMeshProUGUI messageText;
    public Button closeButton;

    int advisor = 1;
    string message;
    string sound;

    void Awake()
    {
        inst = this;
    }

    void Start()
    {
        closeButton.onClick.AddListener(OnCloseClicked);
    }

    public static void SetAdvisorMessage(int advisor, string message, string sound)
    {
        inst.advisor = advisor;
        inst.message = message;
        inst.sound = sound;
        if (inst.gameObject.activeSelf)
            inst.Refresh();
    }

    public static void Show()
    {
        if (!inst.gameObject.activeSelf)
            SfxSystem.inst.PlayFromBank("AdvisorUIOpen", Camera.main.transform.position);
        inst.gameObject.SetActive(true);
        inst.Refresh();
    }

    public static void Hide()
    {
        inst.gameObject.SetActive(false);
    }

    public void OnCloseClicked()
    {
        SfxSystem.inst.PlayFromBank("AdvisorUIClose", Camera.main.transform.position);
        Hide();
    }

    /// <summary>Shows the pending hint (a greeting when there is none) and lets its advisor speak once.</summary>
    void Refresh()
    {
        for (int i = 0; i < advisorPortraits.Length; i++)
            advisorPortraits[i].SetActive(i == advisor);
        messageText.text = string.IsNullOrEmpty(message) ? I2.Loc.ScriptLocalization.AdvisorGoodDaySire : message;
        if (!string.IsNullOrEmpty(sound))
            SfxSystem.inst.PlayFromBank(sound, Camera.main.transform.position);
        sound = null;
    }
}
