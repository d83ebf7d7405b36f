// Stand-in for VRTK's SDK manager, setup and bridge, with a headset present (the stand-in headset: it shows nothing
// and stays where the game puts it). As VRTK does, a setup loads once its device has started, the next frame: it
// becomes active and the loaded one, and LoadedSetupChanged is raised.
using System.Collections;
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

        // The headset answers for the first setup from startIndex; false when there is none.
        public bool TryLoadSDKSetup(int startIndex, bool tryToReinitialize, params VRTK_SDKSetup[] sdkSetups)
        {
            if (startIndex < 0 || startIndex >= sdkSetups.Length) return false;
            StartCoroutine(Load(sdkSetups[startIndex]));
            return true;
        }

        IEnumerator Load(VRTK_SDKSetup setup)
        {
            yield return null;
            setup.gameObject.SetActive(true);
            loadedSetup = setup;
            LoadedSetupChanged?.Invoke(this, new LoadedSetupChangeEventArgs { currentSetup = setup });
        }
    }

    public class VRTK_SDKSetup : MonoBehaviour
    {
        public GameObject actualBoundaries, actualHeadset, actualLeftController, actualRightController;
    }

    public static class VRTK_SDK_Bridge
    {
        // The stand-in headset shows nothing, so there is nothing to fade.
        public static void HeadsetFade(Color color, float duration, bool force = false) { }
    }
}
