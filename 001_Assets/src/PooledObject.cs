/*
 * Gives each prefab a free list of released copies. Alloc on the prefab pops a parked instance or
 * instantiates a new one. Release either parks the instance on its prefab's list or destroys it
 * when it came from no prefab. Init and Shutdown are hooks that subclasses override for per-use
 * setup and teardown.
 */
using UnityEngine;

public class PooledObject : Tickable
{
    public virtual void Init()
    {
    }

    public virtual void Shutdown()
    {
    }

    public PooledObject Alloc(Vector3 position)
    {
        return this.Alloc(position, Quaternion.identity);
    }

    public PooledObject Alloc(Vector3 position, Quaternion rotation)
    {
        PooledObject pooled;
        // The prefab's next heads a singly linked stack of inactive copies; taking one relinks the
        // head to that copy's successor.
        if (this.next != null)
        {
            pooled = this.next;
            this.next = pooled.next;
            pooled.next = null;
            pooled.transform.position = position;
            pooled.transform.rotation = rotation;
            pooled.gameObject.SetActive(true);
        }
        else
        {
            pooled = UnityEngine.Object.Instantiate<PooledObject>(this);
            pooled.transform.position = position;
            if (rotation != Quaternion.identity)
            {
                pooled.transform.rotation = rotation;
            }
            pooled.prefab = this;
        }
        pooled.Init();
        return pooled;
    }

    public void Release()
    {
        // An inactive object is treated as already released, so a second Release does nothing.
        if (!base.gameObject.activeSelf)
        {
            return;
        }
        this.Shutdown();
        if (this.prefab != null)
        {
            base.transform.parent = null;
            base.gameObject.SetActive(false);
            this.next = this.prefab.next;
            this.prefab.next = this;
        }
        else if (base.gameObject)
        {
            base.gameObject.SetActive(false);
            UnityEngine.Object.Destroy(base.gameObject);
        }
    }

    private PooledObject prefab;

    private PooledObject next;
}
