using UnityEngine;

/// <summary>
/// A bar floating over a unit: life is the fraction left (0 to 1), shown by the fill's width.
/// </summary>
public class HealthBar : MonoBehaviour
{
    public Transform fill;
    public float life = 1f;

    public void SetPos(Vector3 pos)
    {
        transform.position = pos;
    }

    void LateUpdate()
    {
        fill.localScale = new Vector3(Mathf.Clamp01(life), 1f, 1f);
    }
}
