/*
 * Compares elements by keys that Initialize computes once, after the child level has initialized.
 * Ties go to the child level and are returned unchanged, so each level applies its own direction.
 */
using System;
using System.Collections.Generic;

namespace UniLinq {
	internal class SortSequenceContext<TElement, TKey> : SortContext<TElement>
	{
		Func<TElement, TKey> selector;
		IComparer<TKey> comparer;
		TKey [] keys;

		public SortSequenceContext (Func<TElement, TKey> selector, IComparer<TKey> comparer, SortDirection direction, SortContext<TElement> child_context)
			: base (direction, child_context) {
			this.selector = selector;
			this.comparer = comparer;
		}

		public override void Initialize (TElement [] elements) {
			if (child_context != null)
				child_context.Initialize (elements);

			keys = new TKey [elements.Length];
			for (int i = 0; i < keys.Length; i++)
				keys [i] = selector (elements [i]);
		}

		public override int Compare (int first_index, int second_index) {
			int compare = comparer.Compare (keys [first_index], keys [second_index]);

			if (compare == 0) {
				if (child_context != null) return child_context.Compare (first_index, second_index);
				// With no child level left, ties fall back to original position, pre-flipped for
				// descending so the negation below undoes it. For indexes 2 and 5 in descending
				// order this gives 3, returned as -3, so index 2 stays first.
				compare = (direction == SortDirection.Descending) ? second_index - first_index : first_index - second_index;
			}

			return (direction == SortDirection.Descending) ? -compare : compare;
		}
	}
}
