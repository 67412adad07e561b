/*
 * Returns a uniformly random element of any sequence using Unity's random generator, copying a
 * non-list source into a list once first.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public static class Extension_Random
{
    /// <summary>
    /// Throws on an empty source.
    /// </summary>
    public static T Random<T>(this IEnumerable<T> source)
    {
        var list = source as IList<T> ?? source.ToList();
        if (list.Count == 0)
        {
            throw new InvalidOperationException("Random of empty sequence");
        }
        // With int arguments, Range excludes its maximum, so the index always falls between 0 and
        // Count - 1.
        return list[UnityEngine.Random.Range(0, list.Count)];
    }
}
