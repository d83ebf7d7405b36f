// Stand-in for the engine's UnityEngine.Coroutine: a stack of enumerators stepped once a frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal int frame;
        object wait;
        public override bool keepWaiting => !done;

        // Runs up to the next yield: null waits a frame, a nested enumerator runs inside, a YieldInstruction waits until done.
        internal void Step()
        {
            while (!done)
            {
                if (wait is YieldInstruction y && y.keepWaiting) return;
                wait = null;
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Host.LogException(e); done = true; return; }
                if (!more) { stack.Pop(); done = stack.Count == 0; continue; }
                if (top.Current is IEnumerator e2) { stack.Push(e2); continue; }
                wait = top.Current;
                return;
            }
        }
    }
}
