// Stand-in for Sirenix.Utilities (Odin Inspector utilities): the LINQ helper src calls.
using System;
using System.Collections.Generic;

namespace Sirenix.Utilities
{
    public static class LinqExtensions
    {
        // Runs action on each element and hands the source back.
        public static IEnumerable<T> ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
                action(item);
            return source;
        }
    }
}
