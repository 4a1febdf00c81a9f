using System.Collections.Generic;

/// <summary>
/// A list whose entries can be nulled in place while it is walked by index, then squeezed out in
/// one go by Compact.
/// </summary>
public class CompactArray<T> where T : class
{
    private List<T> items = new List<T>();

    public int Count
    {
        get { return items.Count; }
    }

    public void Add(T item)
    {
        items.Add(item);
    }

    public void AddRange(T[] array)
    {
        items.AddRange(array);
    }

    public T Get(int index)
    {
        return items[index];
    }

    public void SetNull(int index)
    {
        items[index] = null;
    }

    public void Compact()
    {
        items.RemoveAll(item => item == null);
    }

    public void Clear()
    {
        items.Clear();
    }
}
