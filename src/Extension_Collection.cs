using System;
using System.Collections.Generic;

public static class Extension_Collection
{
    /// <summary>
    /// Works on arrays too, which have no instance ForEach.
    /// </summary>
    public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
    {
        foreach (var item in source)
        {
            action(item);
        }
    }
}
