/*
 * Acts as the game's pointer while a VR controller is enabled: enabling installs it in
 * PointingSystem, and disabling puts a MousePointer back. Touchpad presses drive two logical
 * buttons, 0 for accept and 1 for cancel, each only while EnableAccept or EnableCancel has
 * switched it on. The event handlers record button state and change flags, and the GetXDown and
 * GetXUp queries read them. Update clears the change flags at its end, so an edge stays visible
 * until this component's next Update finishes.
 */
using Assets.Code;
using VRTK;
using I2.Loc;
using UnityEngine;
using System.Linq;

public class VRController : MonoBehaviour, IPointer
{
    public VRTK_ControllerEvents controllerEvents;
    public VRTK_Pointer pointer;

    private bool downOnPrimary;
    private bool downOnSecondary;

    private bool primaryEnabled;
    private bool secondaryEnabled;

    private readonly bool[] buttonsState = new bool[2];
    private readonly bool[] buttonsChanged = new bool[2];

    private void OnEnable()
    {
        PointingSystem.ReplacePointer(this);

        controllerEvents.SubscribeToButtonAliasEvent(
            VRTK_ControllerEvents.ButtonAlias.TriggerPress, true, TriggerDown);
        controllerEvents.SubscribeToButtonAliasEvent(
            VRTK_ControllerEvents.ButtonAlias.TriggerPress, false, TriggerUp);

        controllerEvents.SubscribeToButtonAliasEvent(
            VRTK_ControllerEvents.ButtonAlias.TouchpadPress, true, TouchpadDown);
        controllerEvents.SubscribeToButtonAliasEvent(
            VRTK_ControllerEvents.ButtonAlias.TouchpadPress, false, TouchpadUp);
    }

    private void OnDisable()
    {
        PointingSystem.ReplacePointer(new MousePointer());

        controllerEvents.UnsubscribeToButtonAliasEvent(
            VRTK_ControllerEvents.ButtonAlias.TriggerPress, true, TriggerDown);
        controllerEvents.UnsubscribeToButtonAliasEvent(
            VRTK_ControllerEvents.ButtonAlias.TriggerPress, false, TriggerUp);

        controllerEvents.UnsubscribeToButtonAliasEvent(
            VRTK_ControllerEvents.ButtonAlias.TouchpadPress, true, TouchpadDown);
        controllerEvents.UnsubscribeToButtonAliasEvent(
            VRTK_ControllerEvents.ButtonAlias.TouchpadPress, false, TouchpadUp);
    }

    private void TriggerDown(object o, ControllerInteractionEventArgs controllerInteractionEventArgs)
    {
    }

    private void TriggerUp(object o, ControllerInteractionEventArgs controllerInteractionEventArgs)
    {
    }

    private void TouchpadDown(object o, ControllerInteractionEventArgs controllerInteractionEventArgs)
    {
        // Remembers which buttons this press actually pressed, so the release only releases those,
        // even if EnableAccept or EnableCancel changes in between.
        downOnPrimary = false;
        downOnSecondary = false;
        if (primaryEnabled)
        {
			downOnPrimary = true;
            handleButtonUpdate(0, true);
        }
        if (secondaryEnabled)
        {
			downOnSecondary = true;
            handleButtonUpdate(1, true);
        }
    }

    private void TouchpadUp(object o, ControllerInteractionEventArgs controllerInteractionEventArgs)
    {
        if (downOnPrimary)
        {
            handleButtonUpdate(0, false);
        }
        if (downOnSecondary)
        {
            handleButtonUpdate(1, false);
        }
    }

    public void EnableAccept(bool enable)
    {
        primaryEnabled = enable;
    }

    public void EnableCancel(bool enable)
    {
        secondaryEnabled = enable;
    }

    private void Update()
    {
        // Takes the nearest hit within 100 units along the current pointer ray. With no hit, the
        // default RaycastHit has a null collider.
        RaycastHit target = (from d in Physics.RaycastAll(PointingSystem.GetRay(), 100) orderby d.distance select d).FirstOrDefault();

        // Layer 5 is Unity's built-in UI layer, so a pointer resting on UI suppresses the world
        // click.
        bool drawLaser = target.collider != null && target.transform.gameObject.layer == 5;
        bool isOverGameUI = GameUI.inst && !GameUI.inst.WasEventConsumed();

        if (GameState.inst.CurrMode == GameState.inst.playingMode)
        {
            if (this.GetPrimaryDown() && !drawLaser)
            {
                GameUI.inst.DoPrimaryClick();
            }
        }
        // Cleared after the click check, so each press or release reports as an edge for one
        // Update only.
        for (var index = 0; index < buttonsChanged.Length; index++)
        {
            buttonsChanged[index] = false;
        }
    }

    private void handleButtonUpdate(int index, bool down)
    {
        // Marks a change only when the state flips. Two downs in a row with no up give one edge,
        // not two.
        buttonsChanged[index] = buttonsState[index] != down;
        buttonsState[index] = down;
    }

    public Ray GetRay()
    {
        return new Ray(pointer.customOrigin.transform.position, pointer.customOrigin.transform.forward);
    }

    public Vector3 GetScreenPos(Vector3 p)
    {
        return Vector3.zero;
    }

    public bool GetPrimaryDown()
    {
        return buttonsChanged[0] && buttonsState[0];
    }

    /// <summary>
    /// Returns the held state, not an edge: true on every frame while the accept button stays down.
    /// </summary>
    public bool GetPrimaryDownThisFrame()
    {
        return buttonsState[0];
    }

    public bool GetPrimaryUp()
    {
        return buttonsChanged[0] && !buttonsState[0];
    }

    public bool GetSecondaryDown()
    {
        return buttonsChanged[1] && buttonsState[1];
    }

    public bool GetSecondaryUp()
    {
        return buttonsChanged[1] && !buttonsState[1];
    }

    /// <summary>
    /// The controller maps no third button, so these always report false.
    /// </summary>
    public bool GetTertiaryDown()
    {
        return false;
    }

    public bool GetTertiaryUp()
    {
        return false;
    }

    public Vector3 GetMousePos()
    {
        return Vector3.zero;
    }
}
