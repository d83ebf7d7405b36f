/*
 * Holds the player's options as a scene singleton and saves them to a binary file named settings
 * under Unity's persistent data path. Awake publishes the instance, then Start loads the file into
 * the properties, and a missing file or failed read falls back to SetToDefaults. SettingsSaveData
 * copies every option out in Pack and back in Unpack. SaveSettings writes that object with
 * BinaryFormatter, and a binder limits loading to that one type. VSync has no field of its own and
 * goes through Unity's QualitySettings, and setting StreamerMode reaches into GameUI, so that
 * object must exist before Start runs.
 */
using Assets.Code;
using ColorGrading;
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

namespace Assets
{
    public class Settings : MonoBehaviour
    {
        /// <summary>
        /// Singleton set in Awake; other code and supportsInstancing read options through it, so it
        /// is null until this component has woken.
        /// </summary>
        public static Settings inst;

        /// <summary>
        /// True only when the hardware can instance and the player has not turned instancing off;
        /// it reads through inst, so it uses the singleton's flag rather than this object's.
        /// </summary>
        public bool supportsInstancing => SystemInfo.supportsInstancing && !inst.DisableInstancedRendering;

        private void Awake()
        {
            // Set in Awake, ahead of the Start calls of objects loaded with it, so their Start
            // methods can already read inst.
            inst = this;
        }

        void Start()
        {
            // Loading waits for Start because Unpack and SetToDefaults both set StreamerMode,
            // whose setter uses GameUI.inst, which must already be assigned.
            LoadSettings();
        }

        public float MasterMusicVolume { get; set; }
        public float MasterSfxVolume { get; set; }

        public bool InvertZoom { get; set; }
        public bool ShowClouds { get; set; }

        public bool SSAO { get; set; }
        public bool PostEffects { get; set; }
        public bool Shadows { get; set; }
        public bool AntiAliasing { get; set; }
        public bool Birds { get; set; }
        public bool Waves { get; set; }
        public bool EdgeScroll { get; set; }
        public bool AdvisorNotifications { get; set; }
        public bool Fog { get; set; }
        public float MaxPanningSpeed { get; set; }
        public float UIScale { get; set; }
        public bool VikingDragonTimers { get; set; }
        public bool DisableInstancedRendering { get; set; }
        public bool LegacyMouseControls { get; set; }

        private bool streamerMode = false;

        public bool StreamerMode
        {
            get { return streamerMode; }
            set
            {
                // Shows or hides the voting UI to match, and turning the mode off clears status
                // effects; the null check lets this run before a StatusEffectsManager exists, but
                // GameUI.inst is used unchecked.
                streamerMode = value;
                GameUI.inst.VotingFeature.SetActive(streamerMode);
                if(streamerMode == false)
                {
                    if (StatusEffectsManager.inst != null)
                        StatusEffectsManager.inst.ClearEffects();
                }
            }
        }
        public bool VSync
        {
            // Backed by Unity's QualitySettings rather than a field: true means one vertical blank
            // per frame, and any other vSyncCount, such as 2, reads as false.
            get { return QualitySettings.vSyncCount == 1; }
            set { QualitySettings.vSyncCount = value ? 1 : 0; }
        }

        /// <summary>
        /// Serializable snapshot of the options; fields marked OptionalField may be absent from
        /// older files and still load, and VersionAdded records the format revision that introduced
        /// each one.
        /// </summary>
        [Serializable]
        public class SettingsSaveData : SaveClass<Settings, SettingsSaveData>
        {
            /// <summary>
            /// These first three fields have no OptionalField mark and no entry in SetDefaults, so
            /// every settings file must contain them.
            /// </summary>
            public float masterVolume;
            public float masterSfx;
            public bool invertZoom;
            [OptionalField(VersionAdded = 2)]
            public bool showClouds = true;
            [OptionalField(VersionAdded = 3)]
            public bool SSAO = true;
            [OptionalField(VersionAdded = 3)]
            public bool PostEffects = true;
            [OptionalField(VersionAdded = 3)]
            public bool Shadows = true;
            [OptionalField(VersionAdded = 4)]
            public bool AntiAliasing;
            [OptionalField(VersionAdded = 3)]
            public bool Birds = true;
            [OptionalField(VersionAdded = 3)]
            public bool Waves = true;
            [OptionalField(VersionAdded = 4)]
            public bool EdgeScroll = true;
            [OptionalField(VersionAdded = 5)]
            public bool AdvisorNotifications = true;
            [OptionalField(VersionAdded = 6)]
            public bool VSync = true;
            [OptionalField(VersionAdded = 6)]
            public float MaxPanningSpeed = 0.5f;
            [OptionalField(VersionAdded = 7)]
            public bool Fog = true;
            [OptionalField(VersionAdded = 8)]
            public float UIScale = 0.5f;
            [OptionalField(VersionAdded = 9)]
            public bool VikingDragonTimers = true;
            [OptionalField(VersionAdded = 10)]
            public bool StreamerMode = false;
            [OptionalField(VersionAdded = 11)]
            public bool DisableInstancedRendering = false;
            [OptionalField(VersionAdded = 12)]
            public bool LegacyMouseControls = false;

            /// <summary>
            /// Copies every current option from obj into this instance and returns this, so a new
            /// instance can be packed and serialized in one expression, as SaveSettings does.
            /// </summary>
            public override SettingsSaveData Pack(Settings obj)
            {
                this.masterVolume = obj.MasterMusicVolume;
                this.masterSfx = obj.MasterSfxVolume;
                this.invertZoom = obj.InvertZoom;
                this.showClouds = obj.ShowClouds;
                this.SSAO = obj.SSAO;
                this.PostEffects = obj.PostEffects;
                this.Shadows = obj.Shadows;
                this.Birds = obj.Birds;
                this.Waves = obj.Waves;
                this.AntiAliasing = obj.AntiAliasing;
                this.EdgeScroll = obj.EdgeScroll;
                this.AdvisorNotifications = obj.AdvisorNotifications;
                this.VSync = obj.VSync;
                this.MaxPanningSpeed = obj.MaxPanningSpeed;
                this.Fog = obj.Fog;
                this.UIScale = obj.UIScale;
                this.VikingDragonTimers = obj.VikingDragonTimers;
                this.StreamerMode = obj.StreamerMode;
                this.DisableInstancedRendering = obj.DisableInstancedRendering;
                this.LegacyMouseControls = obj.LegacyMouseControls;
                return this;
            }

            /// <summary>
            /// Writes the stored values back through the public setters, so VSync reaches
            /// QualitySettings and StreamerMode updates the UI; returns the same obj.
            /// </summary>
            public override Settings Unpack(Settings obj)
            {
                obj.MasterMusicVolume = masterVolume;
                obj.MasterSfxVolume = masterSfx;
                obj.InvertZoom = invertZoom;
                obj.EdgeScroll = EdgeScroll;
                obj.ShowClouds = showClouds;
                obj.SSAO = SSAO;
                obj.PostEffects = PostEffects;
                obj.Shadows = Shadows;
                obj.Birds = Birds;
                obj.Waves = Waves;
                obj.AntiAliasing = AntiAliasing;
                obj.AdvisorNotifications = AdvisorNotifications;
                obj.VSync = VSync;
                obj.MaxPanningSpeed = MaxPanningSpeed;
                obj.Fog = Fog;
                obj.UIScale = UIScale;
                obj.VikingDragonTimers = VikingDragonTimers;
                obj.StreamerMode = StreamerMode;
                obj.DisableInstancedRendering = DisableInstancedRendering;
                obj.LegacyMouseControls = LegacyMouseControls;
                return obj;
            }

            /// <summary>
            /// BinaryFormatter calls this before filling fields and does not run field
            /// initializers, so these lines give optional fields their defaults; a file saved
            /// before LegacyMouseControls existed loads it as false, and one without UIScale loads
            /// 0.5.
            /// </summary>
            [OnDeserializing]
            void SetDefaults(StreamingContext sc)
            {
                showClouds = true;
                SSAO = true;
                PostEffects = true;
                Birds = true;
                Waves = true;
                Shadows = true;
                EdgeScroll = true;
                AntiAliasing = false;
                AdvisorNotifications = true;
                VSync = true;
                this.MaxPanningSpeed = 0.5f;
                this.Fog = true;
                this.UIScale = 0.5f;
                VikingDragonTimers = true;
                StreamerMode = false;
                DisableInstancedRendering = false;
                LegacyMouseControls = false;
            }
        }

        /// <summary>
        /// Restricts deserialization to SettingsSaveData: any other type name in the stream throws,
        /// which LoadSettings catches and answers with defaults.
        /// </summary>
        class SettingsSaveDataBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (typeName == typeof(SettingsSaveData).FullName)
                    return typeof(SettingsSaveData);
                throw new SerializationException("Unexpected type in settings file: " + typeName);
            }
        }

        public void SaveSettings()
        {
            // FileMode.Create truncates an existing settings file, so each save replaces the
            // previous one whole.
            Stream stream = new FileStream(Application.persistentDataPath + "/settings", FileMode.Create);
            BinaryFormatter bf = new BinaryFormatter();
            bf.Serialize(stream, new SettingsSaveData().Pack(this));
            stream.Close();
            stream.Dispose();
        }

        /// <summary>
        /// Any failure while opening or reading, including a foreign type from the binder, ends in
        /// SetToDefaults; if the cast yields null, the Unpack call throws and lands in the same
        /// catch.
        /// </summary>
        void LoadSettings()
        {
            if (File.Exists(Application.persistentDataPath + "/settings"))
            {
                BinaryFormatter bf = new BinaryFormatter();
                bf.Binder = new SettingsSaveDataBinder();
                Stream stream = null;
                try
                {
                    stream = new FileStream(Application.persistentDataPath + "/settings", FileMode.Open);
                    (bf.Deserialize(stream) as SettingsSaveData).Unpack(this);
                    return;
                }
                catch
                {
                    SetToDefaults();
                    return;
                }
                finally
                {
                    // The finally block runs after both returns, so the stream is closed whether
                    // loading succeeded or fell back to defaults.
                    if (stream != null)
                    {
                        stream.Close();
                        stream.Dispose();
                    }
                }
            }
            else
            {
                SetToDefaults();
            }
        }

        /// <summary>
        /// Uses the same values as SetDefaults in SettingsSaveData, plus full music and effects
        /// volume and normal zoom, which the save data gives no defaults for.
        /// </summary>
        void SetToDefaults()
        {
            MasterMusicVolume = 1f;
            MasterSfxVolume = 1f;
            InvertZoom = false;
            ShowClouds = true;
            SSAO = true;
            PostEffects = true;
            Shadows = true;
            Waves = true;
            Birds = true;
            EdgeScroll = true;
            AntiAliasing = false;
            AdvisorNotifications = true;
            VSync = true;
            this.MaxPanningSpeed = 0.5f;
            this.Fog = true;
            this.UIScale = 0.5f;
            this.VikingDragonTimers = true;
            this.StreamerMode = false;
            this.DisableInstancedRendering = false;
            this.LegacyMouseControls = false;
        }
    }
}
