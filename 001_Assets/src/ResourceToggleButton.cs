/*
 * Provides an on/off button drawn by swapping two images. A click flips State; the State setter
 * updates the images and raises OnToggle before the select or cancel sound is chosen. InitTo sets
 * the same state and images without raising OnToggle, for loading a value without triggering
 * listeners.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ResourceToggleButton : MonoBehaviour {

    public Image yesImage;
    public Image noImage;
    public Button button;
    /// <summary>
    /// Starts on until InitTo or a click changes it.
    /// </summary>
    bool buttonStateOn = true;
    public UnityEngine.Events.UnityEvent OnToggle;

    private void Awake()
    {
        button.onClick.AddListener(ButtonClick);
    }

    private void ButtonClick()
    {
        State = !State;

        if (State)
        {
            SfxSystem.PlayUiSelect();
        }
        else
        {
            SfxSystem.PlayUiCancel();
        }
    }

    public void InitTo(bool v)
    {
        buttonStateOn = v;
        yesImage.gameObject.SetActive(buttonStateOn);
        noImage.gameObject.SetActive(!buttonStateOn);
    }
    public bool State
    {
        get { return buttonStateOn; }
        set
        {
            buttonStateOn = value;
            yesImage.gameObject.SetActive(buttonStateOn);
            noImage.gameObject.SetActive(!buttonStateOn);
            // Raised on every set, including sets that leave the value unchanged.
            OnToggle.Invoke();
        }
    }
}
