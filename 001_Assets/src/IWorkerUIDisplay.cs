/*
 * Contract telling worker UI which buttons to show and supplying a custom button's title, text,
 * sprite and click handler.
 */
using UnityEngine;

public interface IWorkerUIDisplay
{
    public bool ShowCustomButton();
    public bool ShowOpenClose();
    public bool ShowDemolish();
    public string CustomButtonTitle();

    public string CustomButtonText();
    
    public Sprite CustomButtonImage();

    public void CustomButtonClicked();

}
