using System;
using System.Collections.Generic;

namespace PELMEDEX.Collections
{
    public static class CollectionUtilities
    {
        /// <summary>The items the predicate accepts, in order.</summary>
        public static IEnumerable<T> FindWhere<T>(IEnumerable<T> items, Predicate<T> match)
        {
            foreach (T item in items)
                if (match(item)) yield return item;
        }

        /// <summary>The items that are in one sequence but not in the other (by Equals), first's before second's.</summary>
        public static IEnumerable<T> SymmetricDifference<T>(IEnumerable<T> first, IEnumerable<T> second)
        {
            HashSet<T> a = new HashSet<T>(first), b = new HashSet<T>(second);
            foreach (T item in a) if (!b.Contains(item)) yield return item;
            foreach (T item in b) if (!a.Contains(item)) yield return item;
        }
    }
}
