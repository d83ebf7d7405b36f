/*
 * Handles input from the right VR controller each frame. It shows the straight pointer only while
 * the bezier pointer is inactive and the left controller's build UI is closed. Button two toggles
 * between the playing mode's menu and a return to the game on the frame it goes down. Holding both
 * grips scales, pans and turns the VR.eyeSize rig and shows a vignette. A horizontal swipe on the
 * touchpad rotates the building being held. TurnLeft and TurnRight snap the rig by 22.5 degrees,
 * and the hover methods pass accept and cancel highlight states to vrController.
 */
using System;
using UnityEngine;
using VRTK;

public class RightVRContollerHelper : MonoBehaviour
{
    public VRTK_Pointer bezierPointer;
    public VRTK_StraightPointerRenderer straightRenderer;
    public VRTK_ControllerEvents controllerEvents;
    public LeftVRControllerHelper leftController;
    public VRController vrController;
    public GameObject vignette;

    /// <summary>
    /// Multiplied by the rig scale each frame to size the straight pointer.
    /// </summary>
    public float pointerScaleBase = 0.002f;

    /// <summary>
    /// Horizontal touchpad travel needed for one building rotation step.
    /// </summary>
    public float rotateActivationLength = 1f;

    /// <summary>
    /// dualGripMode marks the first frame of a two-grip hold, so the baseline distance, midpoint
    /// and direction are captured only when the hold starts.
    /// </summary>
    private bool dualGripMode;
    private float lastDistance;
    private float startScale;
    private Vector3 lastMidPoint;
    private Vector3 lastDirection;

    private Vector2 touchPadTouchStartAxis;
    private bool touchPadTouched;

    private bool buttonTwoWasPressed = false;

    void Start()
    {
    }

    public void TurnLeft()
    {
        VR.eyeSize.transform.rotation *= Quaternion.Euler(0, -22.5f, 0);
    }

    public void TurnRight()
    {
        VR.eyeSize.transform.rotation *= Quaternion.Euler(0, 22.5f, 0);
    }

    public void StartAcceptHover()
    {
        vrController.EnableAccept(true);
    }

    public void EndAcceptHover()
    {
        vrController.EnableAccept(false);
    }

    public void StartCancelHover()
    {
        vrController.EnableCancel(true);
    }

    public void EndCancelHover()
    {
        vrController.EnableCancel(false);
    }

    void Update()
    {
        straightRenderer.enabled = !bezierPointer.IsPointerActive() && !leftController.BuildUIOpen();
        // Acts only on the frame the button goes down; the previous state is stored after both
        // checks.
        if (!buttonTwoWasPressed && controllerEvents.buttonTwoPressed && GameState.inst.CurrMode == GameState.inst.playingMode)
        {
            GameState.inst.playingMode.OnClickedMenu();
        }
        else if(!buttonTwoWasPressed && controllerEvents.buttonTwoPressed && GameState.inst.CurrMode == GameState.inst.mainMenuMode)
        {
            GameState.inst.mainMenuMode.OnClickedReturnToGame();
        }
        buttonTwoWasPressed = controllerEvents.buttonTwoPressed;

        if (controllerEvents.gripPressed && leftController.controllerEvents.gripPressed)
        {
            if (!dualGripMode)
            {
                lastDistance = Vector3.Distance(leftController.transform.position, transform.position);
                lastMidPoint = Vector3.Lerp(leftController.transform.position, transform.position, 0.5f);
                // Crossing the hand-to-hand vector with up gives a horizontal direction
                // perpendicular to the line between the hands, used to measure twist.
                lastDirection = ((Vector3.Cross((leftController.transform.position - transform.position).normalized, Vector3.up))).xz().normalized;
                dualGripMode = true;
            }
            // set scale
            float distanceApart = Vector3.Distance(leftController.transform.position, transform.position);
            // Scale changes by 1 + (old - new) / new distance: hands moving from 0.5 to 0.4 apart
            // give a factor of 1.25, so bringing the hands together raises the rig scale, within
            // the clamp range shown.
            VR.eyeSize.SetScaleInstant(Mathf.Clamp(VR.eyeSize.Scale * (1f + (lastDistance - distanceApart) / distanceApart), 0.1252362f, 56f));
            lastDistance = Vector3.Distance(leftController.transform.position, transform.position);

            // set rotation and translate
            Vector3 newMidPoint = Vector3.Lerp(leftController.transform.position, transform.position, 0.5f);
            // The rig moves by the opposite of the midpoint's horizontal change, and the midpoint
            // is then read again as the baseline for the next frame.
            VR.eyeSize.transform.position += (lastMidPoint - newMidPoint).xz();
            lastMidPoint = Vector3.Lerp(leftController.transform.position, transform.position, 0.5f);

            Vector3 newDirection = ((Vector3.Cross((leftController.transform.position - transform.position).normalized, Vector3.up))).xz().normalized;
            Quaternion rotationAmount = Quaternion.FromToRotation(newDirection, lastDirection);
            // Turns the rig around the hands' midpoint by the yaw from the current direction back
            // to lastDirection.
            VR.eyeSize.transform.RotateAround(lastMidPoint, Vector3.up, rotationAmount.eulerAngles.y);
            vignette.SetActive(true);
        }
        else
        {
            // Releasing either grip ends the hold, so the next two-grip hold captures a new
            // baseline.
            dualGripMode = false;
            vignette.SetActive(false);
        }

        straightRenderer.scaleFactor = VR.eyeSize.Scale * pointerScaleBase;

        if (controllerEvents.touchpadTouched)
        {
            if (!touchPadTouched)
            {
                touchPadTouched = true;
                // The swipe start is captured on the first touched frame.
                touchPadTouchStartAxis = controllerEvents.GetTouchpadAxis();
            }
            
            float delta = touchPadTouchStartAxis.x - controllerEvents.GetTouchpadAxis().x;
            // With the default length of 1, a finger going from x 0.6 to -0.5 gives delta 1.1 and
            // rotates with true; the start then resets so each further step needs another full
            // swipe.
            if (Math.Abs(delta) > rotateActivationLength)
            {
                GameUI.inst.TryRotateHeldBuilding(delta > 0);
                touchPadTouchStartAxis = controllerEvents.GetTouchpadAxis();
            }
        }
        else
        {
            touchPadTouched = false;
        }
    }
}
