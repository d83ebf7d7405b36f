/*
 * Provides a pooled 3D text label. Awake instantiates the "Resource" prefab from Resources as a
 * child of the label. Create is called on an existing instance and allocates another from the
 * pool, sets its text, turns it toward the camera and makes it fully opaque. Tick keeps the text
 * turned toward the camera every tick while it is in use.
 */
using UnityEngine;

public class ResourceText : PooledObject
{
    GameObject text;

    Transform container;

    public override void Init()
    {
        base.Init();
    }

    public void Awake()
    {
        text = Instantiate(Resources.Load("Resource")) as GameObject;
        text.transform.SetParent(this.transform);
        text.transform.localPosition = Vector3.zero;
    }

    public ResourceText Create(string txt)
    {
        // Allocated at the origin; callers such as ResourceTextStack move the label afterwards.
        ResourceText result = Alloc(Vector3.zero) as ResourceText;
        result.text.GetComponent<TMPro.TextMeshPro>().text = txt;
        LookAtCamera(result.text.transform);
        result.SetAlpha(1);
        return result;
    }

    public void SetAlpha(float a)
    {
        // Reads and writes the whole color so only alpha changes and the tint is kept.
        Color c = text.GetComponent<TMPro.TextMeshPro>().color;
        c.a = a;
        text.GetComponent<TMPro.TextMeshPro>().color = c;
    }

    public void SetText(string str)
    {
        text.GetComponent<TMPro.TextMeshPro>().text = str;
    }

    public override void Tick(float dt)
    {
        base.Tick(dt);
        LookAtCamera(text.transform);
    }

    public void LookAtCamera(Transform trans)
    {
        // Points the text's forward axis along the camera-to-text direction with world up, keeping
        // the label upright and turned toward the view.
        trans.rotation = Quaternion.LookRotation(trans.position - Cam.inst.transform.position, Vector3.up);
    }
}
