// Stand-in for the engine's UnityEngine.TextAsset: a text or binary file's contents.
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public readonly byte[] bytes;
        public TextAsset(byte[] bytes) { this.bytes = bytes; }
        public string text => Encoding.UTF8.GetString(bytes);
    }
}
