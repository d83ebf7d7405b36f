/*
 * Panel that previews the most recently loaded save and uploads it with a player note to a remote
 * endpoint. SetupSendSaveUI fills the preview from LoadSave.LastLoadDirectory. OnClickSend
 * packages the same directory, posts it and returns to the main menu when any of its callbacks
 * fires.
 */
using Assets.Code.UI;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
public class SendSave : MonoBehaviour
{
    public TMPro.TMP_InputField note;
    public SaveLoadOption option;
    public Button sendButton;

    void Start()
    {
        sendButton.onClick.AddListener(OnClickSend);
    }


    private void OnEnable()
    {
        // Number-key hotkeys are off while the panel is open, so typing in the note field does not
        // trigger them; OnDisable turns them back on.
        sendButton.interactable = true;
        GameState.inst.AlphaNumericHotkeysEnabled = false;
    }

    private void OnDisable()
    {
        GameState.inst.AlphaNumericHotkeysEnabled = true;
    }

    public void SetupSendSaveUI()
    {
        var summaryData = LoadSave.LoadWorldSummaryData(LoadSave.LastLoadDirectory);
        option.SetTitle(summaryData.CityName);
        option.SetYear(summaryData.Year);
        option.SetPopulation(summaryData.Population);
        option.SetResources(summaryData.Resources);
        option.SetDate(summaryData.Date.ToLocalTime());
        // A save counts as an autosave when its directory path contains autosave.
        option.SetIsAutosave(LoadSave.LastLoadDirectory.Contains("autosave"));
        option.SetImage(Util.LoadPNG(LoadSave.LastLoadDirectory + "/cover"));

        note.text = string.Empty;
        sendButton.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = I2.Loc.ScriptLocalization.SendSaveSendSave;
    }

    public void OnClickSend()
    {
        // Disabling the button blocks a second upload until OnEnable runs again.
        sendButton.interactable = false;
        sendButton.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = I2.Loc.ScriptLocalization.SendSaveSending;
        var saveSummary = LoadSave.MakeSaveSummary(LoadSave.LastLoadDirectory, note.text);
        var saveufs2 = LoadSave.PackageSave(LoadSave.LastLoadDirectory, saveSummary);

        // The upload name keeps only ASCII letters and digits from the title set in
        // SetupSendSaveUI; e.g. New Town! becomes NewTown, and a title with nothing left becomes
        // untitled.
        Regex rgx = new Regex("[^a-zA-Z0-9]");
        string nameStr = option.title.text;
        nameStr = rgx.Replace(nameStr, string.Empty);
        if (string.IsNullOrEmpty(nameStr))
            nameStr = "untitled";

        var client = new HTTPLib.WWWClient(this, "https://keys.castlegame.example/sendsave");
        client.AddData("package", saveufs2);
        client.AddData("note", saveSummary);
        client.AddData("name", nameStr);
        client.OnDone = (www) =>
        {
            Debug.Log("Success: " + www.text);
            SomehowCompleted();
        };
        client.Request();
        client.OnFail = (www) =>
        {
            Debug.Log(www.error);
            SomehowCompleted();
        };
        // The dispose callback is logged as a timeout and, like success and failure, sends the
        // player back to the menu.
        client.OnDisposed = () =>
        {
            Debug.Log("Timed out");
            SomehowCompleted();
        };
        client.Timeout = 30f;
    }

    void SomehowCompleted()
    {
        GameState.inst.mainMenuMode.TransitionTo(MainMenuMode.State.Menu);
    }
}
