// Stand-in for VRTK's controller events: the stand-in headset's controller. Its buttons are pressed by the host (Press),
// which raises the handlers subscribed to that button; nothing is touched and no grip or touchpad axis moves.
using System.Collections.Generic;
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

        readonly Dictionary<(ButtonAlias, bool), ControllerInteractionEventHandler> buttons = new Dictionary<(ButtonAlias, bool), ControllerInteractionEventHandler>();

        public Vector2 GetTouchpadAxis() { return new Vector2(0, 0); }

        // The handler is called when the button goes down (startEvent) or comes up.
        public void SubscribeToButtonAliasEvent(ButtonAlias givenButton, bool startEvent, ControllerInteractionEventHandler callbackMethod)
        {
            buttons.TryGetValue((givenButton, startEvent), out ControllerInteractionEventHandler h);
            buttons[(givenButton, startEvent)] = h + callbackMethod;
        }
        public void UnsubscribeToButtonAliasEvent(ButtonAlias givenButton, bool startEvent, ControllerInteractionEventHandler callbackMethod)
        {
            if (buttons.TryGetValue((givenButton, startEvent), out ControllerInteractionEventHandler h)) buttons[(givenButton, startEvent)] = h - callbackMethod;
        }

        /// <summary>The host's hand on this controller: the button goes down (or comes up), raising its handlers.</summary>
        public void Press(ButtonAlias button, bool down)
        {
            if (buttons.TryGetValue((button, down), out ControllerInteractionEventHandler h)) h?.Invoke(this, new ControllerInteractionEventArgs());
        }
    }
}
