// Stand-in for the Steamworks namespace: the game only imports it; no Steam platform is present.
namespace Steamworks { internal static class NoPlatform { } }
