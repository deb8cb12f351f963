/*
 * A mutable two-value pair. Its constructor is internal, so Tuple.New builds one with inferred
 * types, and New(1, "a") gives Tuple<int, string>.
 */
using System;

public class Tuple<T1, T2>
{
    public T1 First { get; set; }
    public T2 Second { get; set; }
    internal Tuple(T1 first, T2 second)
    {
        First = first;
        Second = second;
    }
}

public static class Tuple
{
    public static Tuple<T1,T2> New<T1,T2>(T1 first, T2 second)
    {
        return new Tuple<T1, T2>(first, second);
    }
}
