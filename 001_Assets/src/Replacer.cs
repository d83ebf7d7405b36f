/*
 * Holds sprites for four button states; Start and OnGUI do nothing.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Replacer : MonoBehaviour
{
    public Sprite onNormal;
    public Sprite onPress;
    public Sprite onDisabled;
    public Sprite onHighlight;

    void Start()
    {
    }

    void OnGUI()
    {
    }
}
