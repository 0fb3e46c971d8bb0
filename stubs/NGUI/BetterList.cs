// Stand-in for NGUI: BetterList<T>, a list whose backing array and count are public.
using System.Collections;
using System.Collections.Generic;

public class BetterList<T> : IEnumerable<T>
{
    /// <summary>
    /// The buffer starts as an empty array in this stub, while NGUI's BetterList leaves it null
    /// until the first Add.
    /// </summary>
    public T[] buffer = new T[0];
    public int size;

    public void Add(T item)
    {
        if (size == buffer.Length)
        {
            var grown = new T[System.Math.Max(8, buffer.Length * 2)];
            System.Array.Copy(buffer, grown, size);
            buffer = grown;
        }
        buffer[size++] = item;
    }

    public bool Remove(T item)
    {
        var cmp = EqualityComparer<T>.Default;
        for (int i = 0; i < size; ++i)
        {
            if (!cmp.Equals(buffer[i], item)) continue;
            --size;
            System.Array.Copy(buffer, i + 1, buffer, i, size - i);
            buffer[size] = default(T);
            return true;
        }
        return false;
    }

    public bool Contains(T item)
    {
        var cmp = EqualityComparer<T>.Default;
        for (int i = 0; i < size; ++i)
            if (cmp.Equals(buffer[i], item)) return true;
        return false;
    }

    public IEnumerator<T> GetEnumerator()
    {
        for (int i = 0; i < size; ++i) yield return buffer[i];
    }

    IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
}
