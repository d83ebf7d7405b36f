/*
 * Runs one scene change with a blink. The static SwitchToScene starts an async load with
 * activation held back, and Update waits out the delay, then raises and lowers the child Image's
 * alpha and lets the scene activate at the midpoint. Timing state is static and shared with the
 * instance, so a second request is ignored until the blink finishes and the object destroys
 * itself.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Assets
{
  public class SceneSwitcher : MonoBehaviour
  {
    private static AsyncOperation asyncOperation;
    private static float delay;
    private static float blinkDuration;
    private static float blinkTime;
    public Color blinkColor = Color.white;
    private static Image fadeImage;
    public bool holdingForFadeIn = true;
    public static World world;

    private void Awake()
    {
      fadeImage = Util.GetComponentInChildrenSafe<Image>(gameObject);
    }

    private void Start()
    {
      DontDestroyOnLoad(this);
    }

    public void SwitchToScene(string sceneName)
    {
      SwitchToScene(sceneName, 1f, 1f);
    }

    public static void SwitchToScene(string sceneName, float minDelay, float blink = 1f)
    {
      if (asyncOperation != null)
        return;
      // The 0.001 floors keep the delay phase and the division by blinkDuration valid when zero is
      // passed.
      delay = Mathf.Max(minDelay, 0.001f);
      blinkDuration = Mathf.Max(blink, 0.001f);
      blinkTime = 0f;
      asyncOperation = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Single);
      asyncOperation.allowSceneActivation = false;
    }

    // Update is called once per frame
    private void Update()
    {
      if (delay > 0)
      {
        delay -= Time.unscaledDeltaTime;
        return;
      }

      if (blinkTime > blinkDuration)
      {
        asyncOperation = null;
        Destroy(gameObject);
        return;
      }
      blinkTime += Time.unscaledDeltaTime;
      // After activation, blinkTime stays pinned at the peak until the World found under
      // WorldLogic reports ReadyToBeSeen.
      if (asyncOperation.allowSceneActivation && holdingForFadeIn)
        blinkTime = blinkDuration / 2f;
      float alpha = Mathf.Clamp01(blinkTime / blinkDuration);
      if (alpha >= 0.5f)
        asyncOperation.allowSceneActivation = true;

      // The sine gives a rise and fall: with duration 1, blinkTime 0.25 yields alpha 0.71 and 0.5
      // yields 1.
      blinkColor.a = Mathf.Sin(alpha * Mathf.PI);
      fadeImage.color = blinkColor;
      if (world == null)
      {
        GameObject worldLogicObj = GameObject.Find("WorldLogic");
        if (worldLogicObj)
        {
          world = worldLogicObj.GetComponent<World>();
        }
      }
      else
      {
        holdingForFadeIn = !world.ReadyToBeSeen();
      }
    }
  }
}
