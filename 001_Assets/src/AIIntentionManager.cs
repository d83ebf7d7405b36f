/*
 * Owns a kingdom's top-level intentions as child GameObjects of an intention_root object under the
 * kingdom, and ticks them. Init must run before AddIntention or Tick, since both use that root.
 * The kingdom calls Tick from its own Update.
 */
using UnityEngine;

#pragma warning disable 0414
#pragma warning disable 0219
#pragma warning disable 0649
public class AIIntentionManager : Tickable
{
    public AIIntentionManager inst;
    public AIKingdom Kingdom;
    
    private GameObject intentionRoot;

    private void Awake()
    {
        inst = this;
        disableBuiltInTickable = true;
    }
    
    public void Init(AIKingdom aiKingdom)
    {
        Kingdom = aiKingdom;
        intentionRoot = new GameObject("intention_root");
        intentionRoot.transform.SetParent(Kingdom.transform);
    }

    public T AddIntention<T>(string desc) where T : AIIntention
    {
        GameObject newIntentionGameObject = new GameObject(desc);
        newIntentionGameObject.transform.SetParent(transform);
        T result = newIntentionGameObject.AddComponent<T>();
        result.ManagerReference = this;
        result.transform.SetParent(intentionRoot.transform);
        return result;
    }

    public override void Tick(float dt)
    {
        for(int i =0; i < intentionRoot.transform.childCount; i++)
        {
            AIIntention aiIntention = intentionRoot.transform.GetChild(i).GetComponent<AIIntention>();
            if (aiIntention.Done)
            {
                // Unity's Destroy takes effect at the end of the frame, so childCount and the
                // child indices stay stable for the rest of this loop.
                Destroy(intentionRoot.transform.GetChild(i).gameObject);
            }
            else
            {
                aiIntention.Tick(Time.deltaTime);
            }
        }
    }
}
