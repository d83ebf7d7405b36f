using UnityEngine;
using UnityEngine.Events;

public class AlphaIntro : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // The intro panel is hidden straight away when running in the editor.
        if (Application.isEditor)
        {
            this.gameObject.SetActive(false);
        }
    }

    public void ClickedOk()
    {
        this.gameObject.SetActive(false);
    }
}
