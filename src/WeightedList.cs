using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Items with weights; Pick draws one with odds weight / total weight, through UnityEngine.Random,
/// so a seeded run picks the same.
/// </summary>
public class WeightedList<T> : IEnumerable<T>
{
    private List<T> _items = new List<T>();
    private List<int> _weights = new List<int>();
    private int _total;

    /// <summary>
    /// An item of weight 0 or less is kept but never picked.
    /// </summary>
    public void Add(T item, int weight)
    {
        _items.Add(item);
        _weights.Add(Mathf.Max(0, weight));
        _total += Mathf.Max(0, weight);
    }

    /// <summary>
    /// default(T) when nothing can be picked.
    /// </summary>
    public T Pick()
    {
        if (_total <= 0)
        {
            return default(T);
        }
        int roll = Random.Range(0, _total);
        for (int i = 0; i < _items.Count; i++)
        {
            roll -= _weights[i];
            if (roll < 0)
            {
                return _items[i];
            }
        }
        return default(T);
    }

    public IEnumerator<T> GetEnumerator()
    {
        return _items.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
