// Stand-in for the engine's UnityEngine.Events: actions and events that call their listeners when invoked: first the calls set
// in the inspector (an object's method by name, given the event's value where it takes one, copied with the object, so that a
// copy's calls go to the copy's objects), then those added at run time.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        readonly List<Delegate> calls = new List<Delegate>();
        [Serializable] class PersistentCall { public Object target; public string methodName; }
        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        protected void Add(Delegate d) { calls.Add(d); }
        protected void Remove(Delegate d) { calls.Remove(d); }
        public void RemoveAllListeners() { calls.Clear(); }
        /// <summary>A call set in the inspector: target's method of that name, given the event's value where it takes one (a
        /// dynamic call), else its parameters at their defaults.</summary>
        public void AddPersistentListener(Object target, string methodName) { m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName }); }
        protected void InvokePersistent(params object[] args)
        {
            foreach (PersistentCall p in m_PersistentCalls.ToArray())
                if (p.target && p.target.GetType().GetMethod(p.methodName) is System.Reflection.MethodInfo m)
                    m.Invoke(p.target, m.GetParameters().Select((a, i) => i < args.Length && a.ParameterType.IsInstanceOfType(args[i]) ? args[i] : a.HasDefaultValue ? a.DefaultValue : null).ToArray());
        }
        // A copy, so listeners added or removed during a call take effect from the next one.
        protected Delegate[] Calls() { return calls.ToArray(); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }
        public void Invoke() { InvokePersistent(); foreach (UnityAction c in Calls()) c(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }
        public void Invoke(T0 arg0) { InvokePersistent(arg0); foreach (UnityAction<T0> c in Calls()) c(arg0); }
    }
}
