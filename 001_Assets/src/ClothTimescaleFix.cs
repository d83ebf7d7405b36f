/*
 * Keeps a static list of live instances, so CheckCloth can turn every cloth simulation off when
 * the time scale is at or below 0.01 and back on otherwise. Each instance also hides its mesh
 * until its building is placed and built.
 */
using System.Collections.Generic;
using UnityEngine;

public class ClothTimescaleFix : MonoBehaviour
{
    private SkinnedMeshRenderer renderer;
    public Building building;
    private Cloth cloth;

    public static void CheckCloth()
    {
        if (Time.timeScale <= 0.01f)
        {
            for (int i = 0; i < fixes.Count; i++)
            {
                fixes[i].cloth.enabled = false;
            }

        }
        else
        {
            for (int i = 0; i < fixes.Count; i++)
            {
                fixes[i].cloth.enabled = true;
            }
        }
    }
    private void Start()
    {
        cloth = GetComponent<Cloth>();
        renderer = GetComponent<SkinnedMeshRenderer>();

        if (building)
        {
            renderer.enabled = building.IsPlaced() && building.IsBuilt();
        }

        fixes.Add(this);
    }

        private static List<ClothTimescaleFix> fixes = new List<ClothTimescaleFix>();

    private void OnDestroy()
    {
        // Removing the instance on destroy keeps CheckCloth from reaching destroyed objects.
        fixes.Remove(this);
    }

    private void Update()
    {
        if (building)
        {
            renderer.enabled = building.IsPlaced() && building.IsBuilt();
            if (renderer.enabled)
            {
                // Once the mesh is visible, Update stops running for this component.
                enabled = false;
            }
        }
    }
}
