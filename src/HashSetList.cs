/*
 * Keeps values in a list that allows duplicates, next to a set of the distinct values for fast
 * membership tests.
 */
using System.Collections.Generic;

public class HashSetList<T>
{
    public HashSet<T> hashSet = new HashSet<T>();
    public List<T> list = new List<T>();

    public void Add(T _value)
    {
        list.Add(_value);
        hashSet.Add(_value);
    }

    /// <summary>
    /// Removes one copy from the list; the set drops the value only once no copy remains.
    /// </summary>
    public void Remove(T _value)
    {
        list.Remove(_value);
        if (!list.Contains(_value))
        {
            hashSet.Remove(_value);
        }
    }

    public void Clear()
    {
        list.Clear();
        hashSet.Clear();
    }
}
