// Stand-in for the SteamVR Valve.VR namespace: the game only imports it; the headset is VRTK's stand-in (stubs/VRTK).
namespace Valve.VR { internal static class NoHeadset { } }
