/*
 * Marks a UI element with tooltip text and tracks whether the pointer is over it. Every enabled
 * hook is kept in the static hooks list for other code to scan.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class TooltipHook : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [TextArea]
    public string toolTipText = "missing tip";

    internal bool isOver;

    public static List<TooltipHook> hooks = new List<TooltipHook>();

    public void OnPointerEnter(PointerEventData eventData)
    {
        isOver = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isOver = false;
    }

    void OnEnable()
    {
        hooks.Add(this);
    }

    void OnDisable()
    {
        hooks.Remove(this);
        isOver = false;
    }
}
