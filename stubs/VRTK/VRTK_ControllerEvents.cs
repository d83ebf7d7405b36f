// Stand-in for VRTK's controller events: no controller, so nothing is pressed or touched and no event fires.
using UnityEngine;

namespace VRTK
{
    public struct ControllerInteractionEventArgs { public float touchpadAngle; }
    public delegate void ControllerInteractionEventHandler(object sender, ControllerInteractionEventArgs e);

    public class VRTK_ControllerEvents : MonoBehaviour
    {
        public enum ButtonAlias { TriggerPress, TouchpadPress }

        public bool buttonTwoPressed, gripPressed, touchpadTouched;
        public event ControllerInteractionEventHandler TouchpadTouchStart, TouchpadTouchEnd, TouchpadAxisChanged;

        public Vector2 GetTouchpadAxis() { return new Vector2(0, 0); }

        // No button ever fires, so the handler is never called.
        public void SubscribeToButtonAliasEvent(ButtonAlias givenButton, bool startEvent, ControllerInteractionEventHandler callbackMethod) { }
        public void UnsubscribeToButtonAliasEvent(ButtonAlias givenButton, bool startEvent, ControllerInteractionEventHandler callbackMethod) { }
    }
}
