using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of every goal an AI kingdom pursues. Ticked by its AIIntentionManager (or by its parent
/// intention), not by the tickable list; its own sub-intentions sit on child objects and tick
/// from its Tick while they are not done.
/// </summary>
public class AIIntention : Tickable
{
    public AIIntentionManager ManagerReference;
    public bool Done;
    public List<AIIntention> subIntentions = new List<AIIntention>();

    public int LandMass { get { return ManagerReference.Kingdom.Layout.LandMass; } }
    public Vector3 KingdomCenter { get { return ManagerReference.Kingdom.Layout.KingdomStart; } }

    private void Awake()
    {
        disableBuiltInTickable = true;
    }

    public T AddSubIntention<T>(string desc) where T : AIIntention
    {
        GameObject go = new GameObject(desc);
        go.transform.SetParent(transform);
        T result = go.AddComponent<T>();
        result.ManagerReference = ManagerReference;
        subIntentions.Add(result);
        return result;
    }

    public void DestroyIntention(AIIntention intention)
    {
        subIntentions.Remove(intention);
        Destroy(intention.gameObject);
    }

    public override void Tick(float dt)
    {
        for (int i = 0; i < subIntentions.Count; i++)
        {
            if (!subIntentions[i].Done)
                subIntentions[i].Tick(dt);
        }
    }
}
