// Stand-in for the engine's UnityEngine.UI.CanvasUpdateRegistry: its layout and graphic rebuild queues, which stay empty (no layout, no drawing).
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public interface ICanvasElement
    {
        Transform transform { get; }
    }

    public class CanvasUpdateRegistry
    {
        class IndexedSet { List<ICanvasElement> m_List = new List<ICanvasElement>(); }

        public static readonly CanvasUpdateRegistry instance = new CanvasUpdateRegistry();
        IndexedSet m_LayoutRebuildQueue = new IndexedSet(), m_GraphicRebuildQueue = new IndexedSet();
    }
}
