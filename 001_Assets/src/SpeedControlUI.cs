/*
 * Links the pause toggle and three play-speed toggles to TimeManager, and exposes the last
 * instance to run Awake through inst. OnControlChanged acts only when a toggle turns on, choosing
 * pause or play speed 1, 2 or 3. SetSpeed calls no TimeManager speed setter itself; it rewrites
 * the toggles and skipNextSfx. While the super-speed streamer flag is set, both methods force
 * super speed instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpeedControlUI : MonoBehaviour {

    public Toggle pauseButton;
    public Toggle playButton1;
    public Toggle playButton2;
    public Toggle playButton3;

    public static SpeedControlUI inst;

    private void Awake()
    {
        inst = this;
    }

    public void ButtonsInteractable(bool interactable)
    {
        pauseButton.interactable = interactable;
        playButton1.interactable = interactable;
        playButton2.interactable = interactable;
        playButton3.interactable = interactable;
    }

    public void OnControlChanged(Toggle toggle)
    {
        // While this flag is set, any toggle change forces super speed, whichever toggle changed.
        if (Assets.StreamerEffects.Flag_SuperSpeedTroll)
        {
            Assets.TimeManager.inst.SetSuperSpeed();
            return;
        }

        if (toggle == pauseButton && toggle.isOn)
        {
            Assets.TimeManager.inst.SetPaused();
        }

        if (toggle == playButton1 && toggle.isOn)
        {
            Assets.TimeManager.inst.SetPlay1(false);
        }

        if (toggle == playButton2 && toggle.isOn)
        {
            Assets.TimeManager.inst.SetPlay2();
        }

        if (toggle == playButton3 && toggle.isOn)
        {
            Assets.TimeManager.inst.SetPlay3();
        }
    }

    public void SetSpeed(int idx, bool skipNextSfx=true)
    {
        if (Assets.StreamerEffects.Flag_SuperSpeedTroll)
        {
            SetSuperSpeed();
            return;
        }

        // All four toggles are cleared first and then at most one is set, so an idx outside 0 to 3
        // leaves every toggle off.
        pauseButton.isOn = false;
        playButton1.isOn = false;
        playButton2.isOn = false;
        playButton3.isOn = false;

        Assets.TimeManager.inst.skipNextSfx = skipNextSfx;

        if (idx == 0)
        {
            pauseButton.isOn = true;
        }

        if (idx == 1)
        {
            playButton1.isOn = true;
        }

        if (idx == 2)
        {
            playButton2.isOn = true;
        }

        if (idx == 3)
        {
            playButton3.isOn = true;
        }
    }

    public void SetSuperSpeed()
    {
        pauseButton.isOn = false;
        playButton1.isOn = false;
        playButton2.isOn = false;
        // The third play toggle is shown as active to stand for super speed.
        playButton3.isOn = true;
        Assets.TimeManager.inst.skipNextSfx = true;
    }
	
}
