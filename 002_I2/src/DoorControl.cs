/*
 * Tracks whether a door is open and plays its Animator's DoorOpen or DoorClose state to match. It
 * writes the state as text and can move its UI far away and back again.
 */
using TMPro;
using UnityEngine;

public class DoorControl : MonoBehaviour
{
    public GameObject openCloseUI;

    public Animator anim;

    public TextMeshProUGUI OpenClosedText;


    Vector3 position;


    bool open;

    public Color OpenColor;
    public Color ClosedColor;


    void Start()
    {
        
    }

    public bool IsOpen()
    {
        return open;
    }
    public void ToggleOpen()
    {
        SetOpen(!IsOpen());
    }

    bool showing=true;

    /// <summary>
    /// The showing flag lets Hide run only once per Show, so a second Hide cannot overwrite the
    /// saved local position with the far-off one.
    /// </summary>
    public void Hide()
    {
        if(showing)
        {
            position = openCloseUI.GetComponent<RectTransform>().localPosition;
            openCloseUI.transform.position = new Vector3(100000, 100000, 100000);
            showing = false;
        }

    }

    public void Show()
    {
        if (!showing)
        {
            openCloseUI.GetComponent<RectTransform>().localPosition = position;
            showing = true;
        }

    }

    /// <summary>
    /// The animation and text change only when the state actually changes; snap starts the clip at
    /// normalized time 1, its end, instead of 0. Because open starts false, an early SetOpen(false)
    /// plays nothing and leaves the text unchanged.
    /// </summary>
    public void SetOpen(bool newOpen,bool snap=false)
    {
        if(open!=newOpen)
        {
            if (newOpen)
            {
                anim.Play("DoorOpen", 0, snap ? 1 : 0);
                OpenClosedText.text = "Open";
            }
            else
            {
                anim.Play("DoorClose", 0, snap ? 1 : 0);
                OpenClosedText.text = "Closed";
            }
        }

        open = newOpen;
    }


    void Update()
    {
        
    }
}
