/*
 * Holds the Inspector-set parts of one rival entry: banner, name, flavor text, personality
 * dropdown, remove button, map color and personality, with rivalCode hidden.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class RivalItemUI : MonoBehaviour
{
    [HideInInspector]
    public int rivalCode;
    public RawImage bannerImage;
    public TextMeshProUGUI rivalName;
    public TextMeshProUGUI flavorText;
    public TMP_Dropdown personalityDropdown;
    public Button removeButton;
    public Color mapColor;
    public AIPersonality personality = AIPersonality.Normal;
}
