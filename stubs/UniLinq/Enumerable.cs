// The part of the vendored UniLinq (src/UniLinq) that the game needs and src/ lacks: its
// interfaces and Enumerable.OrderByDescending, built on src/UniLinq's ordered sequences.
using System;
using System.Collections.Generic;

namespace UniLinq {
	public interface IGrouping<K, T> : IEnumerable<T> {
		K Key { get; }
	}

	public interface ILookup<TKey, TElement> : IEnumerable<IGrouping<TKey, TElement>> {
		int Count { get; }
		IEnumerable<TElement> this [TKey key] { get; }
		bool Contains (TKey key);
	}

	public interface IOrderedEnumerable<TElement> : IEnumerable<TElement> {
		IOrderedEnumerable<TElement> CreateOrderedEnumerable<TKey> (Func<TElement, TKey> selector, IComparer<TKey> comparer, bool descending);
	}

	public static class Enumerable {
		public static IOrderedEnumerable<TSource> OrderByDescending<TSource, TKey> (this IEnumerable<TSource> source, Func<TSource, TKey> keySelector) {
			if (source == null || keySelector == null)
				throw new ArgumentNullException ();
			return new OrderedSequence<TSource, TKey> (source, keySelector, null, SortDirection.Descending);
		}
	}
}
