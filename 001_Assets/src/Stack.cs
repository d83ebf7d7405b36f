using UnityEngine;

/// <summary>
/// A pile of one resource shown as up to maxStackCount pieces: the first Count() children of the
/// object are shown, the rest hidden. Starts holding InitCount.
/// </summary>
public class Stack : MonoBehaviour
{
    public int maxStackCount = 10;
    public int InitCount;

    int count;

    void Awake()
    {
        Set(InitCount);
    }

    public int Count()
    {
        return count;
    }

    public int MaxCapacity()
    {
        return maxStackCount;
    }

    public void Set(int n)
    {
        count = Mathf.Clamp(n, 0, maxStackCount);
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(i < count);
        }
    }

    /// <summary>
    /// Returns how many were added; what does not fit stays with the caller.
    /// </summary>
    public int Add(int n)
    {
        int added = Mathf.Clamp(n, 0, maxStackCount - count);
        Set(count + added);
        return added;
    }

    /// <summary>
    /// Returns how many were taken, at most Count().
    /// </summary>
    public int Remove(int n)
    {
        int removed = Mathf.Clamp(n, 0, count);
        Set(count - removed);
        return removed;
    }
}
