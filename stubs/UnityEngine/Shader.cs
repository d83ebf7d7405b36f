// Stand-in for the engine's UnityEngine.Shader: only its name, nothing is compiled.
namespace UnityEngine
{
    public class Shader : Object
    {
    }
}
