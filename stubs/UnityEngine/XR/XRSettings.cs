// Stand-in for the engine's UnityEngine.XR.XRSettings: no VR device here, so XR is never enabled.
namespace UnityEngine.XR
{
    public static class XRSettings
    {
        public static bool enabled => false;
    }
}
