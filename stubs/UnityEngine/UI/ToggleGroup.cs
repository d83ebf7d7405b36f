// Stand-in for the engine's UnityEngine.UI.ToggleGroup: of the active toggles in it one is on; one turned on turns the others off.
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff;

        // The active toggles of this group.
        Toggle[] Toggles() => Host.Live(typeof(Toggle), false).Cast<Toggle>().Where(t => t.group == this).ToArray();
        internal bool AnyTogglesOn() => Toggles().Any(t => t.isOn);
        internal void NotifyToggleOn(Toggle on) { foreach (Toggle t in Toggles()) if (t != on) t.isOn = false; }
    }
}
