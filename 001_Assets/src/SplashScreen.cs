/*
 * Enables the canvas on this object, then passes NextScene, MinimumLoadTime and BlinkTime to
 * SceneSwitcher through a zero-delay Invoke.
 */
using UnityEngine;
using Assets;

public class SplashScreen : MonoBehaviour
{
    public string NextScene = "main";
    public float MinimumLoadTime = 3.0f;
    public float BlinkTime = 1.0f;

    // Use this for initialization
    void Start()
    {
        Util.GetComponentSafe<Canvas>(gameObject).enabled = true;
        Invoke("EndSplashScreen", 0.0f);
    }

    void EndSplashScreen()
    {
        SceneSwitcher.SwitchToScene( NextScene, MinimumLoadTime, BlinkTime );
    }
}
