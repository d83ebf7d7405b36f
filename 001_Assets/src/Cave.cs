using UnityEngine;

/// <summary>
/// A cave on the map; the object also holds the EmptyCave that may turn it into a wolf den once
/// the keep is placed.
/// </summary>
public class Cave : MonoBehaviour
{
    public bool replaceOnKeepPlacement
    {
        get { return GetComponent<EmptyCave>().replaceOnKeepPlacement; }
        set { GetComponent<EmptyCave>().replaceOnKeepPlacement = value; }
    }
}
