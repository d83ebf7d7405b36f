/*
 * Holds a tooltip's text label and caches its own RectTransform on Start.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using I2.Loc;

public class Tooltip : MonoBehaviour
{
	public TextMeshProUGUI tipText;
	public RectTransform rt;
    void Start()
    {
        rt = GetComponent<RectTransform>();
    }

    void Update()
    {
    }
}
