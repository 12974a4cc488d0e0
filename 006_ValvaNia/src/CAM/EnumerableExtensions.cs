/*
 * Adds a LINQ-style operator that groups only runs of adjacent elements sharing a key, so equal
 * keys separated by a different key form separate groups. Each group is a list carrying its key,
 * and groups are produced lazily as the source is enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValvaNia.CAM
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// 按连续键分组（类似Python的groupby）
        /// </summary>
        public static IEnumerable<IGrouping<TKey, TElement>> GroupByContiguous<TElement, TKey>(
            this IEnumerable<TElement> source,
            Func<TElement, TKey> keySelector,
            IEqualityComparer<TKey> comparer = null)
        {
            // A null comparer falls back to the default equality for the key type.
            comparer = comparer ?? EqualityComparer<TKey>.Default;

            using (var enumerator = source.GetEnumerator())
            {
                if (!enumerator.MoveNext())
                    yield break;

                var currentKey = keySelector(enumerator.Current);
                var currentGroup = new List<TElement> { enumerator.Current };

                while (enumerator.MoveNext())
                {
                    var key = keySelector(enumerator.Current);

                    // Example: keys 1, 1, 2, 1 give groups 1 (two items), 2 and 1, where
                    // Enumerable.GroupBy would merge both runs of 1.
                    if (comparer.Equals(key, currentKey))
                    {
                        currentGroup.Add(enumerator.Current);
                    }
                    else
                    {
                        yield return new Grouping<TKey, TElement>(currentKey, currentGroup);
                        currentKey = key;
                        currentGroup = new List<TElement> { enumerator.Current };
                    }
                }

                // No key change ever closes the last run, so it is emitted after the loop; an
                // empty source exits earlier and yields no groups.
                yield return new Grouping<TKey, TElement>(currentKey, currentGroup);
            }
        }

        /// <summary>
        /// 分组实现类
        /// </summary>
        private class Grouping<TKey, TElement> : List<TElement>, IGrouping<TKey, TElement>
        {
            public TKey Key { get; }

            /// <summary>
            /// The List base constructor copies the elements into the grouping.
            /// </summary>
            public Grouping(TKey key, IEnumerable<TElement> elements) : base(elements)
            {
                Key = key;
            }
        }
    }
}
