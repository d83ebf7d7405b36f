// Stand-in for the SteamVR Valve.VR namespace: the game only imports it; no headset is present.
namespace Valve.VR { internal static class NoHeadset { } }
