/*
 * Runs the settings menu: sliders and toggles write straight into the shared Settings instance as
 * the player changes them, with a click sound for each toggle. Each time the menu is enabled,
 * OnEnable snapshots every setting into a matching old* field and copies it into its widget.
 * SaveChanges persists the live values through Settings.SaveSettings, while RevertChanges writes
 * the snapshot back and restores the resolution stored at enable time. Both close the menu through
 * the main menu mode. Listeners are bound in Start, which Unity runs after the first OnEnable, so
 * the first seeding of widgets fires no handlers.
 */
using Assets;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SettingsMenuUI : MonoBehaviour
{
    /// <summary>
    /// Snapshot taken in OnEnable and written back by RevertChanges. A new setting needs a field
    /// here, a line in OnEnable and a line in RevertChanges, or cancelling will leave its edited
    /// value in place.
    /// </summary>
    private float oldMusicVolume;
    private float oldSfxVolume;
    private bool oldInvertZoom;
    private bool oldShowClouds;
    private bool oldShowSSAO;
    private bool oldShowPostEffects;
    private bool oldShadows;
    private bool oldBirds;
    private bool oldWaves;
    private bool oldEdgeScroll;
    private bool oldAntiAliasing;
    private bool oldAdvisorNotifications;
    private bool oldVSync;
    private float oldMaxPanningSpeed;
    private bool oldFog;
    private float oldUIScale;
    private bool oldVikingDragonTimers;
    private bool oldStreamerMode;
    private bool oldInstancedRendering;
    private bool oldLegacyMouseControls;

    /// <summary>
    /// Widgets assigned in the inspector. Each one gets a handler in Start and is seeded from
    /// Settings in OnEnable.
    /// </summary>
    public Slider MusicVolume;
    public Slider SfxVolume;
    public Toggle InvertZoom;
    public Toggle ShowClouds;
    public Toggle ShowSSAO;
    public Toggle ShowPostEffects;
    public Toggle Shadows;
    public Toggle Birds;
    public Toggle Waves;
    public Toggle AntiAliasing;
    public Toggle EdgeScroll;
    public Toggle AdvisorNotifications;
    public Toggle VSync;
    public Slider MaxPanningSpeed;
    public Toggle Fog;
    public Slider UIScale;
    public Toggle VikingDragonTimers;
    public Toggle StreamerMode;
    public Toggle InstancedRendering;
    public Toggle LegacyMouseControls;

    /// <summary>
    /// Tab toggles and the panels they show or hide.
    /// </summary>
    public Toggle PreferenceTabs;
    public Toggle GraphicsTab;
    public GameObject PreferenceGroup;
    public GameObject GraphicsGroup;

    /// <summary>
    /// Seed row: it is shown only when the world reports a seed, and its text is refilled on every
    /// enable.
    /// </summary>
    public GameObject SeedUI;
    public TMP_InputField SeedText;

    public ResolutionManager ResolutionManager;

    /// <summary>
    /// Binds every widget to its static handler. Setting a widget's value from code later, as
    /// OnEnable does, invokes these handlers whenever the value changes.
    /// </summary>
    void Start()
    {
        MusicVolume.onValueChanged.AddListener(MusicVolumeChanged);
        SfxVolume.onValueChanged.AddListener(SfxVolumeChanged);
        InvertZoom.onValueChanged.AddListener(InvertZoomChecked);
        ShowClouds.onValueChanged.AddListener(ShowCloudsChecked);
        ShowSSAO.onValueChanged.AddListener(ShowSSAOChecked);
        ShowPostEffects.onValueChanged.AddListener(ShowPostEffectsChecked);
        Shadows.onValueChanged.AddListener(ShadowsChecked);
        Birds.onValueChanged.AddListener(BirdsChecked);
        Waves.onValueChanged.AddListener(WavesChecked);
        AntiAliasing.onValueChanged.AddListener(AntiAliasingChecked);
        EdgeScroll.onValueChanged.AddListener(EdgeScrollChecked);
        AdvisorNotifications.onValueChanged.AddListener(AdvisorNotificationsChecked);
        VSync.onValueChanged.AddListener(VSyncChecked);
        MaxPanningSpeed.onValueChanged.AddListener(MaxPanningSpeedChanged);
        Fog.onValueChanged.AddListener(FogChecked);
        UIScale.onValueChanged.AddListener(UIScaleChanged);
        VikingDragonTimers.onValueChanged.AddListener(VikingDragonTimersChecked);
        StreamerMode.onValueChanged.AddListener(StreamerModeChecked);
        InstancedRendering.onValueChanged.AddListener(InstanceRenderingChecked);
        LegacyMouseControls.onValueChanged.AddListener(LegacyMouseControlsChecked);

        PreferenceTabs.onValueChanged.AddListener(ChangePreferenceGroup);
        GraphicsTab.onValueChanged.AddListener(ChangeGraphicsGroup);

        // Opens on the preferences tab with the graphics panel hidden.
        PreferenceGroup.SetActive(true);
        GraphicsGroup.SetActive(false);
    }

    static void MusicVolumeChanged(float newVolume)
    {
        Settings.inst.MasterMusicVolume = newVolume;
    }

    /// <summary>
    /// Only this slider plays a preview. Because the handle is static and the sound is started only
    /// when the previous one has stopped, dragging the slider plays at most one sound at a time
    /// instead of one per value change.
    /// </summary>
    static void SfxVolumeChanged(float newVolume)
    {
        Settings.inst.MasterSfxVolume = newVolume;
        // Play a little sound. Switch to this channel if it's not active. Do not block.
        if (!click.Active)
        {
            click = SfxSystem.PlayUiCancel();
        }
    }

    static void InvertZoomChecked(bool enabled)
    {
        Settings.inst.InvertZoom = enabled;
        PlayCorrectClick(enabled);
    }

    static void ShowCloudsChecked(bool enabled)
    {
        Settings.inst.ShowClouds = enabled;
        PlayCorrectClick(enabled);
    }

    static void ShowSSAOChecked(bool enabled)
    {
        Settings.inst.SSAO = enabled;
        PlayCorrectClick(enabled);
    }

    static void ShowPostEffectsChecked(bool enabled)
    {
        Settings.inst.PostEffects = enabled;
        PlayCorrectClick(enabled);
    }

    static void ShadowsChecked(bool enabled)
    {
        Settings.inst.Shadows = enabled;
        PlayCorrectClick(enabled);
    }

    static void BirdsChecked(bool enabled)
    {
        Settings.inst.Birds = enabled;
        PlayCorrectClick(enabled);
    }

    static void WavesChecked(bool enabled)
    {
        Settings.inst.Waves = enabled;
        PlayCorrectClick(enabled);
    }

    static void AntiAliasingChecked(bool enabled)
    {
        Settings.inst.AntiAliasing = enabled;
        PlayCorrectClick(enabled);
    }

    static void EdgeScrollChecked(bool enabled)
    {
        Settings.inst.EdgeScroll = enabled;
        PlayCorrectClick(enabled);
    }

    static void AdvisorNotificationsChecked(bool enabled)
    {
        Settings.inst.AdvisorNotifications = enabled;
        PlayCorrectClick(enabled);
    }

    static void VSyncChecked(bool enabled)
    {
        Settings.inst.VSync = enabled;
        PlayCorrectClick(enabled);
    }

    static void FogChecked(bool enabled)
    {
        Settings.inst.Fog = enabled;
        PlayCorrectClick(enabled);
    }

    static void VikingDragonTimersChecked(bool enabled)
    {
        Settings.inst.VikingDragonTimers = enabled;
        // Refreshes both timer widgets so they appear or disappear at once instead of waiting for
        // their own update.
        GameUI.inst.nextDragonUI.RefreshVisibility();
        GameUI.inst.nextVikingUI.RefreshVisibility();
        PlayCorrectClick(enabled);
    }

    static void StreamerModeChecked(bool enabled)
    {
        Settings.inst.StreamerMode = enabled;
        PlayCorrectClick(enabled);
    }

    /// <summary>
    /// The toggle's on state is stored as DisableInstancedRendering = true, so checking this box
    /// sets that flag.
    /// </summary>
    static void InstanceRenderingChecked(bool enabled)
    {
        Settings.inst.DisableInstancedRendering = enabled;
        PlayCorrectClick(enabled);
    }

    static void LegacyMouseControlsChecked(bool enabled)
    {
        Settings.inst.LegacyMouseControls = enabled;
        PlayCorrectClick(enabled);
    }

    /// <summary>
    /// Slider handlers only store the value and play no click sound.
    /// </summary>
    static void MaxPanningSpeedChanged(float newSpeed)
    {
        Settings.inst.MaxPanningSpeed = newSpeed;
    }

    static void UIScaleChanged(float newScale)
    {
        Settings.inst.UIScale = newScale;
    }

    /// <summary>
    /// Gives audible feedback for the new state: the select sound when a toggle turns on, the
    /// cancel sound when it turns off.
    /// </summary>
    static void PlayCorrectClick(bool enabled)
    {
        if (enabled) SfxSystem.PlayUiSelect();
        else SfxSystem.PlayUiCancel();
    }

    /// <summary>
    /// Only this path calls SaveSettings, so edits become persistent only through Save.
    /// </summary>
    public void SaveChanges()
    {
        Settings.inst.SaveSettings();
        GameState.inst.mainMenuMode.OnClickedClose();
        SfxSystem.PlayUiSelect();
    }

    /// <summary>
    /// Cancel is actually this.
    /// </summary>
    public void RevertChanges()
    {
        // Restores every setting from the OnEnable snapshot. The widgets themselves are not reset
        // here; OnEnable refreshes them from Settings the next time the menu opens. No
        // SaveSettings call is made.
        Settings.inst.MasterMusicVolume = oldMusicVolume;
        Settings.inst.MasterSfxVolume = oldSfxVolume;
        Settings.inst.InvertZoom = oldInvertZoom;
        Settings.inst.ShowClouds = oldShowClouds;
        Settings.inst.SSAO = oldShowSSAO;
        Settings.inst.PostEffects = oldShowPostEffects;
        Settings.inst.Shadows = oldShadows;
        Settings.inst.Birds = oldBirds;
        Settings.inst.Waves = oldWaves;
        Settings.inst.AntiAliasing = oldAntiAliasing;
        Settings.inst.EdgeScroll = oldEdgeScroll;
        Settings.inst.AdvisorNotifications = oldAdvisorNotifications;
        Settings.inst.VSync = oldVSync;
        Settings.inst.MaxPanningSpeed = oldMaxPanningSpeed;
        Settings.inst.Fog = oldFog;
        Settings.inst.UIScale = oldUIScale;
        Settings.inst.VikingDragonTimers = oldVikingDragonTimers;
        Settings.inst.StreamerMode = oldStreamerMode;
        Settings.inst.DisableInstancedRendering = oldInstancedRendering;
        Settings.inst.LegacyMouseControls = oldLegacyMouseControls;

        GameState.inst.mainMenuMode.OnClickedClose();
        // Undoes any resolution change using the state StoreResolutionInfo captured in OnEnable.
        ResolutionManager.RestoreResolutionInfo();
        SfxSystem.PlayUiCancel();
    }

    /// <summary>
    /// Shows or hides the preferences panel to match its tab and plays a select sound on every
    /// change, whether the tab turns on or off.
    /// </summary>
    void ChangePreferenceGroup(bool active)
    {
        PreferenceGroup.SetActive(active);
        SfxSystem.PlayUiSelect();
    }

    /// <summary>
    /// Shows or hides the graphics panel with no sound.
    /// </summary>
    void ChangeGraphicsGroup(bool active)
    {
        GraphicsGroup.SetActive(active);
    }

    /// <summary>
    /// Assigning each widget's value here also fills its old* field from the same Settings value.
    /// On the first enable no listeners exist yet. On later enables, a widget whose value changes
    /// here will run its handler, which writes the same value back and may play a click.
    /// </summary>
    void OnEnable()
    {
        MusicVolume.value = oldMusicVolume = Settings.inst.MasterMusicVolume;
        SfxVolume.value = oldSfxVolume = Settings.inst.MasterSfxVolume;
        InvertZoom.isOn = oldInvertZoom = Settings.inst.InvertZoom;
        ShowClouds.isOn = oldShowClouds = Settings.inst.ShowClouds;
        ShowSSAO.isOn = oldShowSSAO = Settings.inst.SSAO;
        ShowPostEffects.isOn = oldShowPostEffects = Settings.inst.PostEffects;
        Shadows.isOn = oldShadows = Settings.inst.Shadows;
        Birds.isOn = oldBirds = Settings.inst.Birds;
        Waves.isOn = oldWaves = Settings.inst.Waves;
        EdgeScroll.isOn = oldEdgeScroll = Settings.inst.EdgeScroll;
        AntiAliasing.isOn = oldAntiAliasing = Settings.inst.AntiAliasing;
        AdvisorNotifications.isOn = oldAdvisorNotifications = Settings.inst.AdvisorNotifications;
        VSync.isOn = oldVSync = Settings.inst.VSync;
        MaxPanningSpeed.value = oldMaxPanningSpeed = Settings.inst.MaxPanningSpeed;
        Fog.isOn = oldFog = Settings.inst.Fog;
        UIScale.value = oldUIScale = Settings.inst.UIScale;
        VikingDragonTimers.isOn = oldVikingDragonTimers = Settings.inst.VikingDragonTimers;
        StreamerMode.isOn = oldStreamerMode = Settings.inst.StreamerMode;
        InstancedRendering.isOn = oldInstancedRendering = Settings.inst.DisableInstancedRendering;
        LegacyMouseControls.isOn = oldLegacyMouseControls = Settings.inst.LegacyMouseControls;

        // The seed text is filled even when the seed row is hidden.
        SeedText.text = World.inst.GetTextSeed();
        SeedUI.SetActive(World.inst.HasSeed());

        // Captures the current resolution so RevertChanges can restore it.
        ResolutionManager.StoreResolutionInfo();
    }

    /// <summary>
    /// Handle of the last volume preview. It is shared by all menu instances and starts with no
    /// source, so it reads as inactive and the first change always plays.
    /// </summary>
    static SfxHandle click = new SfxHandle();
}
