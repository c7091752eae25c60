// Stands in for NGUI's BetterList<T>: a plain growable list with a size count.
using System.Collections.Generic;

public class BetterList<T>
{
    private readonly List<T> mList = new List<T>();

    public int size { get { return mList.Count; } }

    public T this[int i] { get { return mList[i]; } }

    public void Add(T item) { mList.Add(item); }

    public bool Remove(T item) { return mList.Remove(item); }
}
