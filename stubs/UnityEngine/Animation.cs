// Stand-in for the engine's legacy UnityEngine.Animation: holds its clips' states; animates nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationState
    {
        public string name;
        public float speed = 1f, time;
        public WrapMode wrapMode;
    }

    public class Animation : Behaviour
    {
        public WrapMode wrapMode;
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        // The clips are not loaded, so a state is made for any name asked for.
        public AnimationState this[string name]
        {
            get
            {
                if (!states.TryGetValue(name, out AnimationState s)) states[name] = s = new AnimationState { name = name, wrapMode = wrapMode };
                return s;
            }
        }

        public bool Play(string animation) { this[animation].time = 0f; return true; }
    }
}
