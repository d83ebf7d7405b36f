// Stand-in for the engine's UnityEngine.Behaviour: a component that can be enabled.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        [SerializeField] bool _enabled = true;
        internal override bool On => _enabled;
        public bool isActiveAndEnabled => _enabled && gameObject.activeInHierarchy;
        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (!awoken || !gameObject.inScene || !gameObject.activeInHierarchy) return;
                if (value) Wake(); else if (onEnabled) { onEnabled = false; Host.Call(this, "OnDisable"); }
            }
        }
    }
}
