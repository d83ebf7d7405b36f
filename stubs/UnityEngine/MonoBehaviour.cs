// Stand-in for the engine's UnityEngine.MonoBehaviour: the base of the game's scripts: invokes and coroutines.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => Host.invokes.Add((this, methodName, Time.time + time));

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = this, frame = Time.frameCount };
            c.stack.Push(routine);
            Host.coroutines.Add(c);
            c.Step();
            return c;
        }
        public Coroutine StartCoroutine(string methodName)
            => StartCoroutine((IEnumerator)Host.Find(GetType(), methodName, 0).Invoke(this, null));
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }

        // Deactivation stops the coroutines too.
        internal override void Sleep()
        {
            base.Sleep();
            foreach (Coroutine c in Host.coroutines) if (c.owner == this) c.done = true;
        }
    }
}
