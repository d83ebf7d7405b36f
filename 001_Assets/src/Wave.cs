using UnityEngine;

/// <summary>
/// One coastal wave strip; its time runs on a loop of period seconds and drives the strip's
/// material.
/// </summary>
public class Wave : MonoBehaviour
{
    public float period = 6.4f;

    float time;

    public float GetTime()
    {
        return time;
    }

    public void SetTime(float t)
    {
        time = t % period;
    }

    void Update()
    {
        SetTime(time + Time.deltaTime);
        Renderer r = GetComponent<Renderer>();
        if (r)
        {
            r.material.SetFloat("_WaveTime", time / period);
        }
    }
}
