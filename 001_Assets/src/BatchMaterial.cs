/*
 * Gives each listed UI image its own copy of a shared material, tinted with the image's color, and
 * sets a float on all copies at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class BatchMaterial : MonoBehaviour
{
    public Image[] images;
    public Material material;

    void Start ()
    {
        for (int i = 0; i < images.Length; i++)
        {
            Color c = images[i].color;
            images[i].material = Instantiate(material);
            images[i].material.SetColor("_Color", c);
        }
    }
	
    public void SetFloat(string name, float value)
    {
        for (int i = 0; i < images.Length; i++)
        {
            images[i].material.SetFloat(name, value);
        }
    }
}
