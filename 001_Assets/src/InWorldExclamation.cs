using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The "!" marker over a keep, ship or witch hut that has news. The marker under the pointer is
/// hovered (GameUI outlines it), and a click on it runs its onClick.
/// </summary>
public class InWorldExclamation : MonoBehaviour
{
    public delegate void OnClickDelegate();

    public static InWorldExclamation hovered;

    public OnClickDelegate onClick;
    public float radius = 0.5f;
    public Assets.ObjectHighlighter highlighter;

    void Awake()
    {
        highlighter = Assets.ObjectHighlighter.SetupOutlines(gameObject, new List<MeshRenderer>(GetComponentsInChildren<MeshRenderer>()));
    }

    void Update()
    {
        if (Mathff.RaySphereIntersect(PointingSystem.GetRay(), transform.position, radius * transform.lossyScale.x))
            hovered = this;
        else if (hovered == this)
            hovered = null;
    }

    void OnDisable()
    {
        if (hovered == this)
            hovered = null;
        highlighter.Release();
    }

    /// <summary>Clicks the hovered marker; false when the pointer is over none.</summary>
    public static bool TryClick()
    {
        if (hovered == null || hovered.onClick == null)
            return false;
        hovered.onClick();
        return true;
    }
}
