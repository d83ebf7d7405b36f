/*
 * Cycles a skinned mesh through its blend shapes, fading the current shape in while the previous
 * one fades out, and can halt on a chosen shape. Init must run before Update.
 */
using UnityEngine;

public class BlendShapeAnim
{
    private SkinnedMeshRenderer renderer;
    int NumShapes;
    float[] weights;
    int idx;
    public int playToIndex = -1;

    public void Init(int num, SkinnedMeshRenderer r)
    {
        renderer = r;
        NumShapes = num;
        weights = new float[NumShapes];

        for (int i = 0; i < weights.Length; ++i)
        {
            renderer.SetBlendShapeWeight(i, 0f);
        }

        idx = 0;
    }

    public void Update(float dt)
    {
        int prevIdx = idx - 1;
        
        if (prevIdx < 0)
        {
            prevIdx = NumShapes - 1;
        }

        // The previous shape loses 1.1 weight per second, slightly faster than the current one
        // gains. Weights stay in 0..1 and are scaled to Unity's 0..100 range.
        weights[prevIdx] = Mathf.Clamp01(weights[prevIdx] - dt * (1f + 0.1f));
        renderer.SetBlendShapeWeight(idx, weights[idx] * 100f);
        renderer.SetBlendShapeWeight(prevIdx, weights[prevIdx] * 100f);
        weights[idx] += dt;

        // A fully weighted shape passes on to the next one. With 3 shapes, index 2 wraps to 0. The
        // default of -1 never matches an index, so playback cycles forever.
        if (weights[idx] >= 1f && idx != playToIndex)
        {
            ++idx;
            if (idx >= NumShapes)
            {
                idx = 0;
            }
        }

        weights[idx] = Mathf.Clamp01(weights[idx]);
    }
}
