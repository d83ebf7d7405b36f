/*
 * Switches the left VR controller's menu between its main menu and the submenus: the decree panel
 * and the build tabs. Every Show method first calls ActivateReturnToVRMenu, which hides the main
 * menu, shows the back button and disables the right controller's straight pointer.
 * BackToControllerMainMenu reverses those three steps and also hides the decree panel.
 * ReturnToMainVRMenu additionally hides BuildUI. ToggleStaticUI flips five HUD objects together.
 */
using UnityEngine;

public class LeftVRControllerHelper : MonoBehaviour
{
    public DecreeUI decreeUI;
    public GameObject versionUI;
    public GameObject speedUI;
    public GameObject kingdomNameUI;
    public GameObject kingdomLogUI;
    public GameObject islandUI;
    public GameObject MainVRMenu;
    public GameObject BackToMainVRMenu;

    public RightVRContollerHelper rightController;
    public VRTK.VRTK_ControllerEvents controllerEvents;

    public bool BuildUIOpen()
    {
        return BuildUI.inst.VRMenuActive();
    }

    public void BackToControllerMainMenu()
    {
        // Only the decree panel is closed here. An open build tab stays visible unless the caller
        // goes through ReturnToMainVRMenu.
        decreeUI.gameObject.SetActive(false);
        MainVRMenu.SetActive(true);
        BackToMainVRMenu.SetActive(false);
        rightController.straightRenderer.enabled = true;
    }

    public void ReturnToMainVRMenu()
    {
        BackToControllerMainMenu();
        BuildUI.inst.SetVisible(false);
    }

    public void ActivateReturnToVRMenu()
    {
        // The straight pointer is switched off while a submenu is open and back on in
        // BackToControllerMainMenu. The two calls must stay paired.
        rightController.straightRenderer.enabled = false;
        MainVRMenu.SetActive(false);
        BackToMainVRMenu.SetActive(true);
    }

    public void ShowDecreeMenu()
    {
        ActivateReturnToVRMenu();
        decreeUI.gameObject.SetActive(true);
    }

    public void ShowCastleBuildMenu()
    {
        ActivateReturnToVRMenu();
        // The tab name is passed to BuildUI as-is, so it has to match the tab names BuildUI uses.
        BuildUI.inst.SetTabVRActive("Castle");
    }

    public void ShowTownBuildMenu()
    {
        ActivateReturnToVRMenu();
        BuildUI.inst.SetTabVRActive("Town");
    }

    public void ShowFoodBuildMenu()
    {
        ActivateReturnToVRMenu();
        BuildUI.inst.SetTabVRActive("Food");
    }

    public void ShowIndustryBuildMenu()
    {
        ActivateReturnToVRMenu();
        BuildUI.inst.SetTabVRActive("Industry");
    }

    public void ShowMaritimeBuildMenu()
    {
        ActivateReturnToVRMenu();
        BuildUI.inst.SetTabVRActive("Maritime");
    }

    public void ToggleStaticUI()
    {
        // The versionUI state alone decides the new state. If the other four panels were out of
        // sync, they are all forced to the same value.
        bool ToggleUI = !versionUI.activeSelf;
        versionUI.gameObject.SetActive(ToggleUI);
        speedUI.gameObject.SetActive(ToggleUI);
        kingdomNameUI.gameObject.SetActive(ToggleUI);
        kingdomLogUI.gameObject.SetActive(ToggleUI);
        islandUI.gameObject.SetActive(ToggleUI);
    }
}
