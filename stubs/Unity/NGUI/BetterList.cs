// Stand-in for NGUI's BetterList<T> (NGUI's growable list).
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// NGUI's list type.
/// </summary>
public class BetterList<T> : IEnumerable<T>
{
    private readonly List<T> items = new List<T>();

    /// <summary>
    /// The number of items.
    /// </summary>
    public int size
    {
        get { return this.items.Count; }
    }

    public T this[int i]
    {
        get { return this.items[i]; }
        set { this.items[i] = value; }
    }

    /// <summary>
    /// Appends an item.
    /// </summary>
    public void Add(T item)
    {
        this.items.Add(item);
    }

    /// <summary>
    /// Whether the list holds the item.
    /// </summary>
    public bool Contains(T item)
    {
        return this.items.Contains(item);
    }

    public IEnumerator<T> GetEnumerator()
    {
        return this.items.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return this.items.GetEnumerator();
    }
}
