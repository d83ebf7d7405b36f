using UnityEngine;

/**
 * Tickable. Add this class as a MonoBehavior to bypass Unity's overhead of iterating through all
 * MonoBehavior's via the Update() function. This class provides a faster method of iterating
 * via the TickAll() function, which is called BEFORE the Update() loop.
 */
public class Tickable : MonoBehaviour
{
    [System.NonSerialized] public bool disableBuiltInTickable = false;
    private int idx = -1;
    /// <summary>
    /// Fixed capacity. Enabling more than 20000 at once throws in OnEnable.
    /// </summary>
    private static Tickable[] tickables = new Tickable[20000];
    private static int count = 0;
    private static ArrayExt<Tickable> deferRemovalList = new ArrayExt<Tickable>(50);
    private static bool insideTick = false;

	// Use this for initialization
	void Start ()
    {
        
	}

    public virtual void OnEnableInternal()
    {
    }

    public virtual void OnDisableInternal()
    {
    }

    /**
     * Called when MonoBehavior is added, okay to call Tickable.Start in the end overrides
     */
    void OnEnable()
    {
        OnEnableInternal();
        // OnEnableInternal still runs when registration is turned off.
        if(disableBuiltInTickable) { return; }
        idx = count;
        tickables[idx] = this;
        count = count + 1;
    }

    /**
     * Call this to remove this tick from the list - used to remove us immediatly, not defered
     */
    private void RemoveFromTickables()
    {
        if(disableBuiltInTickable) { return; }

        if(idx != -1)
        {
            // Swap-remove keeps the array packed in O(1) but changes the order. For example, with
            // count 5, removing idx 1 moves slot 4 into slot 1 and clears slot 4.
            tickables[idx] = tickables[count - 1];
            tickables[idx].idx = idx;
            tickables[count - 1] = null;
            count = count - 1;
        }
        idx = -1;
    }

    /**
     * Called when MonoBehavior is removed, okay to call Tickable.OnDisable in the end overrides
     */
    void OnDisable()
    {
        OnDisableInternal();
        // While ticking, an immediate swap could move an unvisited entry into a slot the loop has
        // already passed, so removal waits until the loop ends.
        if(insideTick)
        {
            this.RemoveFromTickablesDeferred();
        } else
        {
            RemoveFromTickables();
        }
    }

    /**
     * Override this with YOUR update function.
     * Do not use Update(), rather use Tick()
     */
    public virtual void Tick(float dt)
    {

    }

    /**
     * To be called by an action, 
     * Calling Destroy() or gameObject.Destroy() on 'this' puts the program in an invalid state
     */
    public void RemoveFromTickablesDeferred()
    {
        deferRemovalList.Add(this);
    }

    /**
     * Call this function to iterate through all Tickables
     * DO NOT CALL THIS FUNCTION IN AN UPDATE FUNCTION
     */
    public static void TickAll(float dt)
    {
        insideTick = true;
        // Size is read once, so entries enabled during the loop are appended past it and first
        // tick on the next call.
        for(int i = 0, size = count; i < size; i++)
        {
            tickables[i].Tick(dt);
        }
        insideTick = false;

        for(int i = 0, size = deferRemovalList.Count; i < size; i++)
        {
            deferRemovalList.data[i].RemoveFromTickables();
        }
        deferRemovalList.Clear();
    }
}
