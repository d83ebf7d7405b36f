/*
 * A level-up popup. Show activates the object at zero scale, fills the texts, plays the LevelUp
 * sound as a priority music track and restarts a 1.9 s timer. Until that timer fires, Update only
 * advances the timer. ScaleIn then marks the popup as showing, clears the cell selection and
 * restarts the particles. The popup then grows along GameUI's scaleInCurve. Once it is fully
 * scaled, the particles are stepped manually and the pop sound is played when its timer fires. The
 * button hides everything. All timing uses unscaled or real time, so the popup works while the
 * game is paused.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

using I2.Loc;

public class LevelUpUI : MonoBehaviour
{
    public TextMeshProUGUI yourCity;
    public TextMeshProUGUI title;
    public TextMeshProUGUI description;
    public Button button;

    public ParticleSystem ps1;
    public ParticleSystem ps2;

    private float lastTime;
    private RectTransform rect;
    private bool showing;

    public static LevelUpUI inst;

    private float scaleInTime;
    
    private Timer showUITimer = new Timer(1.9f);
    private Timer popSoundTimer = new Timer(1f);

    public static bool IsShowing()
    {
        // This is false before Awake has set inst and during the delay before ScaleIn.
        return inst != null && inst.showing;
    }

    void Awake () {
        inst = this;
    }

	// Use this for initialization
	void Start () {
        button.onClick.AddListener(OnClickButton);
	}

    public void Show(string cityName, string title, string description) {
        gameObject.SetActive(true);
        rect = GetComponent<RectTransform>();
        // Starting at zero scale keeps the popup invisible during the 1.9 s wait, even though the
        // object is already active.
        rect.localScale = Vector3.zero;
        showing = false;
        this.yourCity.text = string.Format(ScriptLocalization.LevelupUICityIsNow, cityName);
        this.title.text = title;
        this.description.text = description;
        MusicSystem.inst.PlayPriorityTrack(SfxSystem.inst.PlayFromBank("LevelUp", Camera.main.transform.position), true);
        popSoundTimer.Reset();
        popSoundTimer.CurrTime = 0.2f;
        showUITimer.Enabled = true;
        showUITimer.Reset();

        scaleInTime = 0;
    }

    private void ScaleIn() {
        GameUI.inst.SelectCell(null, true, true);
        lastTime = Time.realtimeSinceStartup;
        showing = true;
        // The particle systems are restarted at time zero, including their children, before being
        // advanced by hand in Update.
        ps1.Simulate(0, true, true);
        ps2.Simulate(0, true, true);
        
        if (VR.inVR)
        {
            // In VR, the popup's GenericUIVR parent is floated near the player's keep.
            VRUtil.FloatUI(this.transform.parent.GetComponent<GenericUIVR>(), Player.inst.keep.transform.position);    
        }

    }

    void OnClickButton()
    {
        SfxSystem.PlayUiSelect();
        gameObject.SetActive(false);
        ps1.Stop(true, ParticleSystemStopBehavior.StopEmitting);
        ps2.Stop(true, ParticleSystemStopBehavior.StopEmitting);
        showing = false;
    }
	
	// Update is called once per frame
	void Update () {
        if (!showing) {
            if (showUITimer.Update(Time.unscaledDeltaTime)) {
                ScaleIn();
            }
            return;
        }
        // The factor 6 means the scale curve is sampled from 0 to 1 over about 1/6 of a second.
        scaleInTime += Time.unscaledDeltaTime*6f;

        if (scaleInTime > 1f) {
            scaleInTime = 1f;
        }

        float s = GameUI.inst.scaleInCurve.Evaluate(scaleInTime);

        rect.localScale = new Vector3(s, s, s);

        if (scaleInTime >= 1f) {
            // The particles are advanced by the real time since the last frame rather than game
            // time, so they keep animating under a paused or scaled timescale.
            float t = Time.realtimeSinceStartup - lastTime;
            ps1.Simulate(t, false, false);
            ps2.Simulate(t, false, false);
            lastTime = Time.realtimeSinceStartup;
            // The pop-sound timer only advances once the popup is fully scaled, so its delay
            // counts from the end of the scale-in.
            if (popSoundTimer.Update(Time.unscaledDeltaTime)) {
                SfxSystem.inst.PlayFromBank("treechopfinal", Camera.main.transform.position, new SfxParamsOverride { volume = 0.1f });
            }
        }

        Building keepBuilding = null;
        if (Player.inst.keep) {
            keepBuilding = Player.inst.keep.GetComponent<Building>();
        }
    }
}
