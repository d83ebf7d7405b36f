// Stand-in for the engine's UnityEngine.YieldInstruction: what a coroutine may yield; it resumes once keepWaiting is false.
namespace UnityEngine
{
    public class YieldInstruction
    {
        public virtual bool keepWaiting => false;
    }
}
