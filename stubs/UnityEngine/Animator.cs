// Stand-in for the engine's UnityEngine.Animator: holds parameters, triggers, layer weights and the state last played; animates nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string name;
        public float normalizedTime;
        public bool IsName(string name) => this.name == name;
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly HashSet<string> triggers = new HashSet<string>();
        readonly Dictionary<int, float> layerWeights = new Dictionary<int, float> { { 0, 1f } };
        readonly Dictionary<int, AnimatorStateInfo> states = new Dictionary<int, AnimatorStateInfo>();

        public void SetFloat(string name, float value) => floats[name] = value;
        public void SetTrigger(string name) => triggers.Add(name);
        public void SetLayerWeight(int layerIndex, float weight) => layerWeights[layerIndex] = weight;
        public float GetLayerWeight(int layerIndex) => layerWeights.TryGetValue(layerIndex, out float w) ? w : 0f;

        // Layer -1 means the first layer; a time of minus infinity means the state's start.
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            states[layer < 0 ? 0 : layer] = new AnimatorStateInfo
            { name = stateName, normalizedTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime };
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => states.TryGetValue(layerIndex, out var s) ? s : default;
    }
}
