/*
 * Sets up and tears down the in-game mode: Init applies fixed cloud settings and shows the game UI
 * with its children, Shutdown hides them again, and the menu button hands control to the main
 * menu's pause screen.
 */
using UnityEngine;

public class PlayingMode : GameMode
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


    public GameObject GameUIParent;
    public override void Init()
    {
        CloudSystem.inst.threshold1 = 0.55f;
        CloudSystem.inst.threshold2 = 0.675f;
        CloudSystem.inst.BaseFreq = 5f;

        GameUIParent.SetActive(true);
        // Only direct children are iterated, so deeper objects keep their own active flag.
        foreach(Transform t in GameUIParent.transform)
        {
            t.gameObject.SetActive(true);

        }


        base.Init();
    }

    public override void Update(float dt)
    {

        base.Update(dt);
    }

    public override void Shutdown()
    {
        GameUIParent.SetActive(false);
        foreach (Transform t in GameUIParent.transform)
        {
            t.gameObject.SetActive(false);

        }
        base.Shutdown();
    }

    public void OnClickedMenu()
    {
        // GameState is looked up on this same object, so both components must share a GameObject.
        GameState gameState = GetComponent<GameState>();
        gameState.SetNewMode(gameState.mainMenuMode);
        gameState.mainMenuMode.TransitionTo(MainMenuMode.State.PauseMenu);
        SpeedControlUI.inst.SetSpeed(0, true);
        SfxSystem.PlayUiSelect();
    }
}
