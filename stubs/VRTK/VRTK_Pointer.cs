// Stand-in for VRTK's pointer, pointer renderer, interactable object and UI canvas: nothing points or touches; an
// interactable object is used when the pointer's use (StartUsing) reaches it.
using System.Collections.Generic;
using UnityEngine;

namespace VRTK
{
    public class VRTK_Pointer : MonoBehaviour
    {
        public Transform customOrigin;
        public bool IsPointerActive() { return false; }
    }

    public class VRTK_StraightPointerRenderer : MonoBehaviour
    {
        public float scaleFactor = 1f;
    }

    public struct InteractableObjectEventArgs { }
    public delegate void InteractableObjectEventHandler(object sender, InteractableObjectEventArgs e);

    public class VRTK_InteractableObject : MonoBehaviour
    {
        public event InteractableObjectEventHandler InteractableObjectUsed;
        public void StartUsing() { InteractableObjectUsed?.Invoke(this, new InteractableObjectEventArgs()); }
        public List<GameObject> GetTouchingObjects() { return new List<GameObject>(); }
    }

    public class VRTK_UICanvas : MonoBehaviour { }
}
