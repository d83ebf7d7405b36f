// Stand-in for the engine's UnityEngine.Component: a part attached to a GameObject, with its life-cycle state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool awoken, onEnabled, started;
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal virtual bool On => true;

        // Awake once, then OnEnable if enabled: the object has come alive in the scene.
        internal void Wake()
        {
            if (!awoken) { awoken = true; Host.Call(this, "Awake"); }
            if (On && !onEnabled && gameObject.activeInHierarchy && !destroyed) { onEnabled = true; Host.Call(this, "OnEnable"); }
        }
        internal virtual void Sleep() { if (onEnabled) { onEnabled = false; Host.Call(this, "OnDisable"); } }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public void GetComponents<T>(List<T> results) => gameObject.GetComponents(results);
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public void GetComponentsInChildren<T>(List<T> results) => gameObject.GetComponentsInChildren(results);
        /// <summary>
        /// This uses the GameObject's parent search, which also returns components on inactive
        /// parents; Unity's, by default, skips inactive objects.
        /// </summary>
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObject.SendMessage(methodName, value, options);
        public void SendMessage(string methodName, SendMessageOptions options) => gameObject.SendMessage(methodName, null, options);
        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObject.BroadcastMessage(methodName, parameter, options);
        public void BroadcastMessage(string methodName, SendMessageOptions options) => gameObject.BroadcastMessage(methodName, null, options);
    }
}
