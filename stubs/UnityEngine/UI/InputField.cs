// Stand-in for the engine's UnityEngine.UI.InputField: holds the text typed into it.
namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        public string text = "";
    }
}
