using System;
using System.Collections.Generic;

namespace SolleVex.Extensions
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Keeps the first item for each key, in the source order. Keys are compared with the
        /// default equality comparer, so string keys are case-sensitive.
        /// </summary>
        public static IEnumerable<TSource> DistinctBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
        {
            HashSet<TKey> seenKeys = new HashSet<TKey>();
            foreach (TSource item in source)
            {
                if (seenKeys.Add(keySelector(item)))
                {
                    yield return item;
                }
            }
        }
    }
}
