using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Files every visible RenderInstance into the silo for its mesh and material, and draws all
/// silos each frame.
/// </summary>
public class InstanceManager : MonoBehaviour
{
    public static InstanceManager inst;

    Dictionary<int, InstanceSilo> silos = new Dictionary<int, InstanceSilo>();

    void Awake()
    {
        inst = this;
    }

    public void Add(RenderInstance r)
    {
        InstanceSilo silo;
        if (!silos.TryGetValue(r.sortCode, out silo))
        {
            silo = new InstanceSilo(r.mesh, r.material);
            silos.Add(r.sortCode, silo);
        }
        silo.Add(r);
    }

    public void Remove(RenderInstance r)
    {
        r.silo.Remove(r);
    }

    void LateUpdate()
    {
        foreach (var silo in silos.Values)
        {
            silo.Draw();
        }
    }
}
