// Stand-in for the engine's UnityEngine.Rendering.ShadowCastingMode: how a renderer would cast shadows.
namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}
