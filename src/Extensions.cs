/*
 * Adds an in-place Fisher–Yates shuffle to any IList, drawing from one lazily created
 * System.Random that every call shares.
 */
using System;
using System.Collections.Generic;

public static class Extensions
{
    private static Random _rng;
    private static Random rng
    {
        get
        {
            if (_rng == null) { _rng = new Random(); }
            return _rng;
        }
    }
    public static void Shuffle<T>(this IList<T> p_list)
    {
        int n = p_list.Count;
        // Lists with zero or one item are left unchanged.
        while (n > 1)
        {
            n--;
            int k = rng.Next(n + 1);
            T value = p_list[k];
            p_list[k] = p_list[n];
            p_list[n] = value;
        }
    }
} 
