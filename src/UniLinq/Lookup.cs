/*
 * A read-only multi-map from keys to groups of elements. The constructor wraps each list of a
 * key-to-list dictionary in a Grouping, and keeps elements with a null key in a separate grouping.
 * That null grouping is counted by Count and matched by a null key in the indexer and Contains.
 * Enumeration and ApplyResultSelector yield it before all other groups.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace UniLinq {
	public class Lookup<TKey, TElement> : IEnumerable<IGrouping<TKey, TElement>>, ILookup<TKey, TElement> {
		private IGrouping<TKey, TElement> nullGrouping;
		private Dictionary<TKey, IGrouping<TKey, TElement>> groups;
		
		internal Lookup (Dictionary<TKey, System.Collections.Generic.List<TElement>> lookup, IEnumerable<TElement> nullKeyElements)
		{
			// Reuses the source dictionary's comparer, so key matching here agrees with how the
			// elements were grouped.
			groups = new Dictionary<TKey, IGrouping<TKey, TElement>> (lookup.Comparer);
			
			foreach (KeyValuePair<TKey, List<TElement>> pair in lookup)
				groups.Add (pair.Key, new Grouping<TKey, TElement> (pair.Key, pair.Value));

			if (nullKeyElements != null)
				nullGrouping = new Grouping<TKey, TElement> (default (TKey), nullKeyElements);
		}

		public int Count { get { return nullGrouping == null ? groups.Count : groups.Count + 1; } }

		public IEnumerable<TElement> this [TKey key] {
			get {
				if (key == null && nullGrouping != null)
					return nullGrouping;

				IGrouping<TKey, TElement> group;
				// A missing key returns an empty array instead of throwing. A null key is kept out
				// of TryGetValue, because Dictionary rejects null keys.
				return (key != null && groups.TryGetValue (key, out group)) ? group : new TElement[0];
			}
		}
		
		public IEnumerable<TResult> ApplyResultSelector<TResult> (Func<TKey, IEnumerable<TElement>, TResult> resultSelector)
		{
			if (nullGrouping != null)
				yield return resultSelector (nullGrouping.Key, nullGrouping);
			
			foreach (IGrouping<TKey, TElement> group in groups.Values)
				yield return resultSelector (group.Key, group);
		}

		public bool Contains (TKey key) { return key == null ? nullGrouping != null : groups.ContainsKey (key); }
		
		public IEnumerator<IGrouping<TKey, TElement>> GetEnumerator ()
		{
			if (nullGrouping != null)
				yield return nullGrouping;
			
			foreach (IGrouping<TKey, TElement> g in groups.Values)
				yield return g;
		}

		IEnumerator IEnumerable.GetEnumerator () { return GetEnumerator (); }
	}
}
