// Stand-in for VRTK's SDK manager, setup and bridge: no headset, so no setup ever loads.
using UnityEngine;

namespace VRTK
{
    public class VRTK_SDKManager : MonoBehaviour
    {
        public class LoadedSetupChangeEventArgs { public VRTK_SDKSetup currentSetup; }
        public delegate void LoadedSetupChangeEventHandler(VRTK_SDKManager sender, LoadedSetupChangeEventArgs e);

        public static VRTK_SDKManager instance { get; private set; }

        public VRTK_SDKSetup[] setups = new VRTK_SDKSetup[0];
        public VRTK_SDKSetup loadedSetup;
        public event LoadedSetupChangeEventHandler LoadedSetupChanged;

        void Awake() { instance = this; }

        // No device answers, so nothing loads and LoadedSetupChanged is never raised.
        public bool TryLoadSDKSetup(int startIndex, bool tryToReinitialize, params VRTK_SDKSetup[] sdkSetups) { return false; }
    }

    public class VRTK_SDKSetup : MonoBehaviour
    {
        public GameObject actualBoundaries, actualHeadset, actualLeftController, actualRightController;
    }

    public static class VRTK_SDK_Bridge
    {
        // No headset to fade.
        public static void HeadsetFade(Color color, float duration, bool force = false) { }
    }
}
