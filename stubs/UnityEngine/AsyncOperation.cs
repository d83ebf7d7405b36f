// Stand-in for the engine's UnityEngine.AsyncOperation: a scene load that completes on the frame after activation is allowed.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool allowSceneActivation = true;
        public bool isDone { get; internal set; }
        public override bool keepWaiting => !isDone;
    }
}
