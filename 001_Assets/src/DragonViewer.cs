/*
 * Shows a dragon alert panel while any dragon is within five units of the world grid. The panel
 * stays up for as long as minViewerActiveTimer keeps running, and the same condition starts or
 * stops the dragon music. Each frame Update decides visibility, calls SetVisible and drives a
 * scale-in on unscaled time. Once almost fully scaled, the panel slides from its starting anchored
 * position to endPos. The next and previous buttons cycle DragonSpawn's tracked dragon and point
 * the camera at it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using I2.Loc;


public class DragonViewer : MonoBehaviour
{
    RectTransform rectT;

    public static DragonViewer inst;

    bool visible;
    float time;


    float moveTime;
    public AnimationCurve moveCurve;
    public Vector3 endPos;
    private Vector3 startPos;
    public float scaleInDuration = 0.5f;
    private Timer minViewerActiveTimer = new Timer(10);


    private void Awake()
    {
        inst = this;
    }
    
    void Start()
    {
        rectT = GetComponent<RectTransform>();
        startPos = rectT.anchoredPosition;
        minViewerActiveTimer.Enabled = false;
    }

    public void SetVisible(bool v)
    {
        // Only a real change of visibility resets the scale and slide progress. When hidden, time
        // goes back to 0, so the scale drops at once to the curve's start value.
        if ((!visible && v) || (visible && !v))
        {
            time = 0;
            moveTime = 0;
        }
        visible = v;

        if (visible)
        {
            // Update calls this every frame, so while visible the position is reset to startPos
            // and then set again by the slide lerp below.
            rectT.anchoredPosition = startPos;
        }
    }

    void Update()
    {
        bool isDragonVisible = false;

        for(int i = 0; i < DragonSpawn.inst.currentDragons.Count; i++)
        {
            Vector3 dragonPosition = DragonSpawn.inst.currentDragons[i].transform.position;
            // Example: with a grid 100 wide, x from -5 to 105 counts. Finding one dragon inside
            // restarts the linger timer and ends the search.
            bool isValidPoint = dragonPosition.x >= -5 && dragonPosition.x <= (World.inst.GridWidth + 5)
                && dragonPosition.z >= -5 && dragonPosition.z <= (World.inst.GridHeight + 5);
            if (isValidPoint)
            {
                isDragonVisible = true;
                minViewerActiveTimer.Reset();
                minViewerActiveTimer.Enabled = true;
                break;
            }
        }

        if (minViewerActiveTimer.Update(Time.deltaTime))
        {
            minViewerActiveTimer.Enabled = false;
        }

        // With no dragons left at all, the linger is cancelled at once, so the panel and music
        // stop right away.
        if (DragonSpawn.inst.currentDragons.Count <= 0)
        {
            minViewerActiveTimer.Enabled = false;
        }

        SetVisible(isDragonVisible || minViewerActiveTimer.Enabled);
        if(isDragonVisible || minViewerActiveTimer.Enabled)
        {
            MusicSystem.inst.StartDragonMusic();
        }
        else
        {
            MusicSystem.inst.StopDragonMusic();
        }

        if (visible)
        {
            time += Time.unscaledDeltaTime / scaleInDuration;
        }

        time = Mathf.Clamp01(time);
        float scale = GameUI.inst.scaleInCurve.Evaluate(time);
        rectT.localScale = new Vector3(scale, scale, scale);

        // The slide only starts once the scale passes 0.95. It then runs for one unscaled second
        // along moveCurve.
        if (scale > 0.95f)
        {
            moveTime += Time.unscaledDeltaTime;
            moveTime = Mathf.Clamp01(moveTime);
            rectT.anchoredPosition = Vector3.Lerp(startPos, endPos, moveCurve.Evaluate(moveTime));
        }
    }

    public void OnViewNextClicked()
    {
        DragonSpawn.inst.LookAtNextDragon(1);
        Cam.inst.Track(DragonSpawn.inst);
    }

    public void OnViewPrevClicked()
    {
        DragonSpawn.inst.LookAtNextDragon(-1);
        Cam.inst.Track(DragonSpawn.inst);
    }

    public void Reset()
    {
        minViewerActiveTimer.Enabled = false;
        SetVisible(false);
    }
}
