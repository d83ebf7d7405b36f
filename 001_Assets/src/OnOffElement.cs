using UnityEngine;

/// <summary>A two-state info tile: State shows the on object and hides the off one (good or bad news).</summary>
public class OnOffElement : MonoBehaviour
{
    public GameObject onObject;
    public GameObject offObject;
    bool state;

    public bool State
    {
        get { return state; }
        set
        {
            state = value;
            onObject.SetActive(value);
            offObject.SetActive(!value);
        }
    }
}
