// Stand-in for VRTK's pointer, pointer renderer, interactable object and UI canvas. The stand-in headset's right hand is the
// host's mouse: a pointer on a controller turns its origin along the main camera's ray through the mouse, and the mouse's
// left button is that controller's trigger, which uses (StartUsing) the interactable object the ray meets first. Nothing
// touches.
using System.Collections.Generic;
using UnityEngine;

namespace VRTK
{
    public class VRTK_Pointer : MonoBehaviour
    {
        public Transform customOrigin;
        public VRTK_ControllerEvents controller;
        public bool IsPointerActive() { return false; }

        void OnEnable() { if (controller) controller.SubscribeToButtonAliasEvent(VRTK_ControllerEvents.ButtonAlias.TriggerPress, true, Use); }
        void OnDisable() { if (controller) controller.UnsubscribeToButtonAliasEvent(VRTK_ControllerEvents.ButtonAlias.TriggerPress, true, Use); }

        void Update()
        {
            if (!controller || !Camera.main) return;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            customOrigin.position = ray.origin;
            customOrigin.rotation = Quaternion.LookRotation(ray.direction);
            if (Input.GetMouseButtonDown(0)) controller.Press(VRTK_ControllerEvents.ButtonAlias.TriggerPress, true);
            if (Input.GetMouseButtonUp(0)) controller.Press(VRTK_ControllerEvents.ButtonAlias.TriggerPress, false);
        }

        void Use(object sender, ControllerInteractionEventArgs e)
        {
            if (Physics.Raycast(new Ray(customOrigin.position, customOrigin.forward), out RaycastHit hit))
                hit.transform.GetComponentInParent<VRTK_InteractableObject>()?.StartUsing();
        }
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
