/*
 * Adds sequence helpers: ForEach runs an action on each element, and MinBy and MaxBy both use By.
 * By makes a single pass over the sequence, keeping the best element found so far. The sign flips
 * which comparison result counts as better.
 */
using System;
using System.Collections.Generic;

namespace Telecom.Flowmeter.Common.Extensions
{
    public static class EnumerableExtension
    {
        /// <summary>
        /// Both arguments are checked before enumeration starts. The action then runs eagerly, in
        /// sequence order.
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));
            if (action == null) throw new ArgumentNullException(nameof(action));

            foreach (var item in source)
                action(item);
        }

        /// <summary>
        /// The first element with the smallest key; throws InvalidOperationException on an empty
        /// sequence.
        /// </summary>
        public static TSource MinBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> selector)
            => By(source, selector, sign: -1);

        /// <summary>
        /// The first element with the largest key; throws InvalidOperationException on an empty
        /// sequence.
        /// </summary>
        public static TSource MaxBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> selector)
            => By(source, selector, sign: 1);

        private static TSource By<TSource, TKey>(IEnumerable<TSource> source, Func<TSource, TKey> selector, int sign)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));
            if (selector == null) throw new ArgumentNullException(nameof(selector));

            // The default comparer needs TKey to be comparable. Otherwise Compare throws, and that
            // happens only when a second element is reached.
            var comparer = Comparer<TKey>.Default;
            using (var enumerator = source.GetEnumerator())
            {
                if (!enumerator.MoveNext())
                    throw new InvalidOperationException("Sequence contains no elements");

                var best = enumerator.Current;
                var bestKey = selector(best);
                while (enumerator.MoveNext())
                {
                    var key = selector(enumerator.Current);
                    // With sign -1, a smaller key wins, and with sign 1 a larger one does. The
                    // strict > 0 keeps the earlier element on a tie. For example, with MinBy and
                    // keys 3, 1, 1: Compare(1, 3) gives -1, times -1 is 1, so the second element
                    // is taken. The third gives 0 and is skipped.
                    if (comparer.Compare(key, bestKey) * sign > 0)
                    {
                        best = enumerator.Current;
                        bestKey = key;
                    }
                }
                return best;
            }
        }
    }
}
