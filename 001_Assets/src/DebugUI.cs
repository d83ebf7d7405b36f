/*
 * Editor-only debug panel. Awake registers the singleton, and Start sets up a 0.25-second frame
 * timer, finds the record UI texts and deactivates the object outside the editor. Update handles
 * hotkeys only when alphanumeric hotkeys are enabled: backslash toggles the panel and Shift+B
 * stocks the selected dock. It also reports GIF encoding progress and closes the GIF once idle.
 * LateUpdate captures a 400 by 300 frame whenever the timer fires and queues it on gifMakerManual,
 * and WeatherTest switches the weather from a button index.
 */
using Pathfinding;
using Pathfinding.RVO;
using UnityEngine;
using UnityEngine.UI;
using Pathfinding.Util;
using Assets.Code;

public class DebugUI : MonoBehaviour
{
  public GameObject ogre;
  public static DebugUI inst;

  public Text statusText;
  public Text recordText;
  private Timer manualGifTimer;
  public TimelapseGif gifMakerManual;

  private Timer showAd = new Timer(240);
  private bool gifRecording;
  private bool firstRecord = true;
  public InputField timeLapseMilliseconds;
  public int gifDelay = 100;

  public GameObject uiNode;
  private int width = 400;
  private int height = 300;

  public GameObject torchPrefab;

  void Awake()
  {
    inst = this;
  }

  void Start()
  {
    // Created before ResetGifProgress, which sets Enabled on it.
    manualGifTimer = new Timer(0.25f);
    manualGifTimer.Enabled = false;
    ResetGifProgress();

    statusText = GameUI.inst.RecordUI.transform.Find("status").GetComponent<Text>();
    recordText = GameUI.inst.RecordUI.transform.Find("record").GetComponent<Text>();

    if (!Application.isEditor)
      gameObject.SetActive(false);
  }

  public void WeatherTest(int number)
  {
    // 0 is snow, 1 normal rain, 2 heavy rain, 3 none; any other number leaves the weather
    // unchanged.
    switch (number)
    {
      case 0:
        Weather.CurrentWeather = Weather.WeatherType.Snow;
        break;
      case 1:
        Weather.CurrentWeather = Weather.WeatherType.NormalRain;
        break;
      case 2:
        Weather.CurrentWeather = Weather.WeatherType.HeavyRain;
        break;
      case 3:
        Weather.CurrentWeather = Weather.WeatherType.None;
        break;
    }
  }

  void Update()
  {
    if (!GameState.inst.AlphaNumericHotkeysEnabled) return;

    if (Input.GetKeyDown(KeyCode.Backslash))
    {
      uiNode.gameObject.SetActive(!uiNode.gameObject.activeSelf);
    }
    if (Input.GetKeyDown(KeyCode.B) && Input.GetKey(KeyCode.LeftShift))
    {
      var building = GameUI.inst.GetBuildingSelected();
      if (building.UniqueName == "dock")
      {
        // Deposits 10 Tree only into the dock's stockpiles that don't accept free-resource
        // gatherers.
        var sps = building.GetComponents<Stockpile>();
        for (int i = 0; i < sps.Length; i++)
        {
          if (!sps[i].acceptsFreeResourceGatherers)
          {
            var ra = Assets.Code.ResourceAmount.Make(FreeResourceType.Tree, 10);
            sps[i].Deposit(ref ra);
          }
        }
      }
    }

    if (gifMakerManual.AddingFrames)
    {
      statusText.text = "Please wait...\nFrames remaining: " + gifMakerManual.FramesRemaining;
    }
    // Once no recording is running and every queued frame has been added, the GIF is closed and
    // the status reset; this repeats on every idle frame.
    if (!gifRecording && gifMakerManual.FramesRemaining == 0 && !gifMakerManual.AddingFrames)
    {
      gifMakerManual.CloseGif();
      statusText.text = "Ready";
    }
  }

  public void ResetGifProgress()
  {
    if (gifRecording)
    {
      gifMakerManual.CloseGif();
    }
    gifRecording = false;

    manualGifTimer.Enabled = false;
    firstRecord = true;
  }

  /// <summary>
  /// Empty text gives 100 ms; any other text goes through int.Parse, which throws on non-numeric
  /// input.
  /// </summary>
  public void UpdateGifDelay()
  {
    if (timeLapseMilliseconds.text == string.Empty)
    {
      gifDelay = 100;
    }
    else
    {
      gifDelay = int.Parse(timeLapseMilliseconds.text);
    }
  }

  void LateUpdate()
  {
    // ResetGifProgress disables this timer, which stops the capture.
    if (manualGifTimer.Update(Time.deltaTime))
    {
      // Take a snapshot of the screen
      int w = width;
      int h = height;

      var shot = World.inst.CaptureCameraShot(w, h);

      gifMakerManual.AddFrame(World.GifFrame(shot));
    }
  }
}
