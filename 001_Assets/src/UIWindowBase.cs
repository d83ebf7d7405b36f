/*
 * Base class for UI windows. It caches the RectTransform in Awake and exposes the AwakeInternal,
 * StartInternal and UpdateInternal hooks for subclasses. SetVisible toggles the object and
 * collapses its scale to zero. Update then grows the scale back along GameUI's scaleInCurve over
 * about a sixth of a second.
 */
using UnityEngine;

public class UIWindowBase : MonoBehaviour
{
    protected RectTransform rectT;
    bool visible = false;

    protected float time = 0;

    void Awake()
    {
        rectT = GetComponent<RectTransform>();
        AwakeInternal();
    }

    void Start()
    {
        StartInternal();
    }

    public bool Visible
    {
        get
        {
            return visible;
        }
    }

    public virtual void SetVisible(bool v)
    {
        visible = v;

        if (!visible)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }

        // The reset happens for hiding too, so each showing replays the scale-in from zero.
        time = .0f;
        // Fetches the RectTransform here if SetVisible runs before Awake.
        if (!rectT)
        {
            rectT = GetComponent<RectTransform>();
        }
        rectT.localScale = Vector3.zero;
    }

    public void Close()
    {
        SfxSystem.inst.PlayFromBank("ui_Window_Close", Camera.main.transform.position, null);
        SetVisible(false);
    }

    public virtual void AwakeInternal()
    {
    }

    public virtual void StartInternal()
    {
    }

    public virtual void UpdateInternal(float dt)
    {
    }

    void Update()
    {
        float deltaTime = Time.unscaledDeltaTime;

        UpdateInternal(deltaTime);

        // At 60 fps, time gains about 0.1 per frame and is clamped at 1 after roughly ten frames.
        time += Time.unscaledDeltaTime * 6;
        if (time > 1.0f)
        {
            time = 1.0f;
        }

        float v = GameUI.inst.scaleInCurve.Evaluate(time);
        rectT.localScale = new Vector3(v, v, v);
    }


}
