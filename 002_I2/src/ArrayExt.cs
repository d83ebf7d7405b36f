/*
 * A growable list over a public backing array, where only the first Count slots hold live
 * elements. Add and Insert grow the array through Expand. Removal moves the last element into the
 * freed slot, so element order is not preserved. RandomIdx and RandomElement pick from the live
 * range only.
 */
using System.Collections.Generic;

public class ArrayExt<T>
{
    /// <summary>
    /// generally should be treated as read only for counting and stuff
    /// okay to write to if you REALLY know what you're doing
    /// </summary>
    public T[] data;
    /// <summary>
    /// Number of live elements; slots at or beyond this index are spare capacity.
    /// </summary>
    int count = 0;

	public ArrayExt(int maxSize)
	{
		data = new T[maxSize];
	}

    public int Count { get { return count; } }
       
    public int RandomIdx()
    {
        return SRand.Range(0, count);
    }

    public T RandomElement()
    {
        return data[SRand.Range(0, count)];
    }

    /// <summary>
    /// Only resets the count, so old references stay in data until they are overwritten.
    /// </summary>
    public void ClearFast()
    {
        count = 0;
    }
    public void Clear()
    {
        for (int i=0;i< count; i++)
        {
            data[i]=default(T);
        }
        count = 0;
    }
    public int IndexOf(T item)
	{
		for(int i=0; i<count; i++)
			if(data[i].Equals(item))
				return i;
		return -1;
	}
	public bool Contains(T item)
	{
		return IndexOf(item)==-1?false:true;
	}

    /// <summary>
    /// Runs in constant time but reorders: removing index 0 from [a,b,c] gives [c,b], and the
    /// vacated last slot is reset to default.
    /// </summary>
    public void RemoveAt(int i)
	{
		data[i] = data[count-1];
		data[count-1] = default(T);
		count--;
	}

    public void Remove(T item)
    {
        for (int i = 0; i < count; i++)
            if (data[i].Equals(item))
            {
                RemoveAt(i);
                break;
            }
    }

        public void Add(T item)
	{
		if(count>=data.Length)
			Expand();
		data[count] = item;
		count++;
	}

    /// <summary>
    /// Skips the capacity check, so the caller must ensure Count is below data.Length; it returns
    /// the index the item was written to.
    /// </summary>
    public int AddNoExpand(T item)
    {
        data[count] = item;
        return count++;
    }

    public void AddRange(IEnumerable<T> items)
    {
        foreach(var i in items)
        {
            Add(i);
        }
    }

    public void Insert(int index, T item)
	{
		// Grows when the new count would reach the array length, then shifts elements from index
		// upward by one, starting at the end.
		int currCount = count+1;
		if(currCount>=data.Length)
			Expand();
		for(int i=count-1; i>=index; i--)
		{
			data[i+1] = data[i];
		}
		data[index] = item;
		count++;
	}

    void Expand()
	{
		// Grows by half, but by at least five slots: length 4 gives 6, which is raised to 9;
		// length 20 gives 30.
		int newSize = (int)((float)data.Length*1.5f);
		if(newSize<data.Length+5)
			newSize = data.Length+5;

		T[] newArray = new T[newSize];
		for(int i=0; i<count; i++)
		{
			newArray[i] = data[i];
			data[i] = default(T);
		}
		data = newArray;
	}
}
