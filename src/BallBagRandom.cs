using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Random draw without replacement: the bag holds every value p_copies times and refills once
/// empty, so within one bag each value comes out exactly p_copies times (times its own count in
/// the values). Bosses use it so no pattern is starved or repeated too often.
/// </summary>
public class BallBagRandom
{
    private int[] _values;
    private int _copies;
    private List<int> _bag = new List<int>();

    public BallBagRandom(int[] p_values, int p_copies)
    {
        _values = p_values;
        _copies = Mathf.Max(1, p_copies);
    }

    public int PickValue()
    {
        if (_bag.Count == 0)
        {
            for (int i = 0; i < _copies; i++)
            {
                _bag.AddRange(_values);
            }
        }

        int index = Random.Range(0, _bag.Count);
        int value = _bag[index];
        _bag.RemoveAt(index);
        return value;
    }
}
