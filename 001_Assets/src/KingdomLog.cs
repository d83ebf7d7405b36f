/*
 * Shows kingdom messages in a sliding panel backed by a fixed pool of 30 entry objects created in
 * Start under Content. TryLog blocks repeats of the same id within an interval, reuses the first
 * child of Content, styles it by status and title flag, and moves it to the end. Update counts
 * down each logged id in unscaled time, hides the panel when nothing is logged, and otherwise
 * sizes the resize handle to the last entry. Reset blanks the pool and clears the log.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using UnityEngine.EventSystems;

public class KingdomLog : MonoBehaviour {

    [SerializeField] public Color BaseColor = new Color(0, 0, 0, 200);
    [SerializeField] public Color BaseColor2 = new Color(0, 0, 0, 200);
    private SlideAnim animator;

    private float normalTextSize;

    public float titleTextPtSize;


    public GameObject Container;

    private class LogEntry
    {
        public string id;
        public float Timer;

        public LogEntry(string i)
        {
            id = i;
        }
    }

    /// <summary>
    /// Records the id and age of every logged message. Only Reset shortens it, while the visible
    /// entries come from the 30-object pool.
    /// </summary>
    private List<LogEntry> log = new List<LogEntry>(20);

    private DragResizeHandle handle;

    public enum LogStatus
    {
        Neutral,
        Warning,
        Important
    }

    const int numUILogs = 30;
    static public KingdomLog inst;
    // Use this for initialization
    void Start()
    {
        // inst is assigned at the end of Start, so TryLog calls made before then are dropped.
        animator = GetComponent<SlideAnim>();

        // The prefab's eye object is turned off before cloning, so every pooled entry starts with
        // it hidden.
        var inactiveText = NewEntryPrefab.GetComponent<KingdomLogEntry>().eye;

        float padY = 0;

        inactiveText.gameObject.SetActive(false);
        for (int i = 0; i < numUILogs; i++)
        {
            var entry = Instantiate(NewEntryPrefab);
            var text = entry.GetComponentInChildren<TextMeshProUGUI>();
            text.text = string.Empty;
          // Every clone shares the prefab's font size, which later restores non-title entries.
          normalTextSize = text.fontSize;
            entry.transform.SetParent(Content.transform, false);
            entry.SetActive(false);
        }

        VerticalScrollBar.value = 0;

        handle = GetComponentInChildren<DragResizeHandle>();

        // Middle-mouse zoom is turned off while the pointer is over the log, so the wheel can
        // scroll the log instead.
        EventTrigger trigger = GetComponentInChildren<EventTrigger>();
        EventTrigger.Entry entry1 = new EventTrigger.Entry() { eventID = EventTriggerType.PointerEnter };
        entry1.callback.AddListener((data) => { OnEnter((PointerEventData)data); });
        trigger.triggers.Add(entry1);
        EventTrigger.Entry entry2 = new EventTrigger.Entry() { eventID = EventTriggerType.PointerExit };
        entry2.callback.AddListener((data) => { OnExit((PointerEventData)data); });
        trigger.triggers.Add(entry2);

        inst = this;
    }

    void OnEnter(PointerEventData data)
    {
        Cam.inst.MiddleMouseZoomEnabled(false);
    }

    void OnExit(PointerEventData data)
    {
        Cam.inst.MiddleMouseZoomEnabled(true);
    }

    public GameObject NewEntryPrefab;
    public GameObject Content;
    public Scrollbar VerticalScrollBar;
    float currY = 0;
    private static KingdomLogEntry lastEntry;

    bool alternateColor;

    private UnityEngine.Vector3[] corners = new UnityEngine.Vector3[4];

    // Update is called once per frame
    void Update()
    {
        // Unscaled time keeps repeat intervals running when the game is paused or sped up.
        float dT = Time.unscaledDeltaTime;

        for (int i = 0; i < log.Count; i++)
        {
            log[i].Timer -= dT;
        }

        if (log.Count <= 0)
        {
            SetVisible(false);
        }
        else
        {
           
            // lastEntry is set by TryLog, which always adds to log first, so it is set whenever
            // log is not empty. The distance between local corners 0 and 1 is the entry's height.
            lastEntry.GetComponent<RectTransform>().GetLocalCorners(corners);
            handle.MinSize(Math.Abs(corners[0].y - corners[1].y));
        }

    }

    /// <summary>
    /// Returns early when nothing has been logged. Otherwise it blanks every pooled entry, clears
    /// the log and hides the panel without animation.
    /// </summary>
    public void Reset()
    {
        if (log.Count == 0)
            return;

        foreach (Transform child in Content.transform)
        {
            child.GetComponent<KingdomLogEntry>().GetComponentInChildren<TextMeshProUGUI>().text = string.Empty;
            child.GetComponent<KingdomLogEntry>().GetComponent<Image>().color = BaseColor;
            child.GetComponent<KingdomLogEntry>().Reset();
            child.gameObject.SetActive(false);
        }

        log.Clear();
        SetVisibleInstant(false);
    }
    
    public static void TryLog(string id, string message, LogStatus status, float interval = 20f, object GameObjectOrVector3 = null, bool title = false)
    {
        if (!inst)
            return;

        for (int i = 0; i < inst.log.Count; i++)
        {
            // A Timer starts at 0 and goes down, so an id stays blocked for interval seconds. With
            // the default of 20, an entry logged 12 s ago has Timer -12, which is greater than
            // -20, so it is blocked. With interval 0 it is never blocked.
            if (inst.log[i].id == id && inst.log[i].Timer > -interval)
            {
                Debug.Log("KingdomLog " + id + " failed due to interval not expired");
                return;
            }
        }

        inst.log.Add(new LogEntry(id));

        if (inst.log.Count > 0)
        {
            SetVisible(true);
        }

        // The first child is the least recently used entry. Moving it out of Content and back in
        // makes it the last child, so the 31st message reuses the first one shown.
        KingdomLogEntry entry = inst.Content.transform.GetChild(0).GetComponent<KingdomLogEntry>();
        lastEntry = entry;
        entry.gameObject.SetActive(true);
        entry.Reset();

        TextMeshProUGUI text = entry.GetComponentInChildren<TextMeshProUGUI>();

        if (title)
        {
            text.fontSize = inst.titleTextPtSize;
            text.alignment = TextAlignmentOptions.Center;
            text.fontStyle = FontStyles.Bold;
        }
        else
        {
            text.fontSize = inst.normalTextSize;
            text.alignment = TextAlignmentOptions.Left;
            text.fontStyle = FontStyles.Normal;
        }

        if (status == LogStatus.Warning)
        {
            text.color = Color.yellow;
            entry.FlashColor(Color.yellow);
        }
        else if (status == LogStatus.Important)
        {
            text.color = Color.cyan;
            entry.FlashColor(Color.cyan);
        }
        else
        {
            text.color = Color.white;
            entry.FlashColor(Color.white);
        }

        Sequence s = DOTween.Sequence();
        s.SetUpdate(true);
        s.AppendInterval(3f);


        entry.transform.SetParent(null);
        entry.transform.SetParent(inst.Content.transform);


        // Either a Vector3 or a live GameObject becomes the click target and adds a
        // magnifying-glass sprite. A destroyed GameObject fails the Unity null comparison and is
        // skipped.
        if (GameObjectOrVector3 is Vector3)
        {
            entry.SetLookTarget((Vector3)GameObjectOrVector3);
            message = "<sprite name=icon_magglass> " + message;
        }

        if (GameObjectOrVector3 is GameObject && (GameObjectOrVector3 as GameObject) != null)
        {
            entry.SetLookTarget((GameObject)GameObjectOrVector3);
            message = "<sprite name=icon_magglass> " + message;
        }

        text.text = message;

        inst.alternateColor = !inst.alternateColor;
    }

    /// <summary>
    /// Plays the slide animation forward to show the panel or in reverse to hide it. It requires
    /// inst.
    /// </summary>
    public static void SetVisible(bool v)
    {
        inst.animator.Play(v ? SlideAnim.PlayMode.Forward : SlideAnim.PlayMode.Reverse);
    }

    public static void SetVisibleInstant(bool v)
    {
        inst.animator.SetInstant(v ? SlideAnim.PlayMode.Forward : SlideAnim.PlayMode.Reverse);
    }
}
