// Stand-in for the engine's UnityEngine.UI.ToggleGroup: of the toggles in it one is on at a time, and a click leaves the one on as it is (unless allowSwitchOff).
namespace UnityEngine.UI
{
    public class ToggleGroup : EventSystems.UIBehaviour
    {
        public bool allowSwitchOff;
    }
}
