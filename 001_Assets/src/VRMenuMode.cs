/*
 * A game mode that stops the player's time scale and lifts the camera 1.5 units above the grid
 * center. On its first Update(dt) it switches straight to the playing mode, and Shutdown restores
 * play speed and a time scale of 1.
 */
using UnityEngine;
using Assets.Code;

public class VRMenuMode : GameMode
{
	// Use this for initialization
	void Start ()
	{

	}

	// Update is called once per frame
	void Update () {

	}

	public override void Init()
	{
		Player.inst.timeScale = 0;
		Cam.inst.transform.position = World.inst.GridCenter() + Vector3.up*1.5f;
		base.Init();
	}

	public override void Update(float dt)
	{
		var state = GetComponent<GameState>();
		state.SetNewMode(state.playingMode);

		base.Update(dt);
	}

	public override void Shutdown()
	{
		Assets.TimeManager.inst.ReturnToPlaySpeed();
		Player.inst.timeScale = 1;

		base.Shutdown();
	}

	public void OnClickedQuit()
	{
		Application.Quit();
	}
}
