/*
 * Turns this object about its local Z axis as a thumb circles the touchpad: touch start records
 * the rotation and touchpad angle, each axis change sets a target offset by the angle moved since,
 * and every frame eases toward that target.
 */
using UnityEngine;
using Valve.VR;
using UnityEngine.UI;    
using VRTK;

public class RotationUI : MonoBehaviour {
    
    public VRTK_ControllerEvents controllerEvents;

    private bool touching;
    private float startTouch;
    private Quaternion startRotation;

    private Quaternion targetRotation;
    
    // Start is called before the first frame update-----------------------------------------------------------------------------
    void Start()
    {
        controllerEvents.TouchpadTouchStart += ControllerEventsOnTouchpadTouchStart;
        controllerEvents.TouchpadTouchEnd += ControllerEventsOnTouchpadTouchEnd;
        controllerEvents.TouchpadAxisChanged += ControllerEventsOnTouchpadAxisChanged;
    }

    private void ControllerEventsOnTouchpadTouchStart(object sender, ControllerInteractionEventArgs controllerInteractionEventArgs)
    {
        touching = true;
        startRotation = transform.localRotation;
        startTouch = controllerInteractionEventArgs.touchpadAngle;
    }
    
    private void ControllerEventsOnTouchpadTouchEnd(object sender, ControllerInteractionEventArgs controllerInteractionEventArgs)
    {
        touching = false;
    }

    private void ControllerEventsOnTouchpadAxisChanged(object sender,
        ControllerInteractionEventArgs controllerInteractionEventArgs) {
        // Touch starting at 30 with thumb now at 75 gives 45; crossing 350 to 10 gives -340, the
        // same turn as +20.
        float deltaAngle = controllerInteractionEventArgs.touchpadAngle - startTouch;

        // Multiplying on the right turns about the object's own Z, measured from the touch-start
        // rotation so events don't accumulate.
        targetRotation = startRotation * Quaternion.Euler(0,0,deltaAngle);
    }

    // Update is called once per frame-------------------------------------------------------------------------------------------
    void Update() {
        // Unscaled time keeps easing during pause; at 0.016 s the factor moves about 16% of the
        // remaining way per frame.
        transform.localRotation = Quaternion.Slerp(transform.localRotation, targetRotation, Time.unscaledDeltaTime * 10);
    }
  
}
