// Stand-in for DOTween's DG.Tweening.Plugins.Options namespace: the game only imports it.
namespace DG.Tweening.Plugins.Options { internal static class Imported { } }
