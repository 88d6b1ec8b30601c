/*
 * Represents one key level of an OrderBy/ThenBy chain, and each level keeps a link to its parent
 * level. Sorting waits until enumeration reaches Sort, which builds the whole comparer chain and
 * passes it to QuickSort.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace UniLinq {
	internal class OrderedSequence<TElement, TKey> : OrderedEnumerable<TElement>
	{
		OrderedEnumerable<TElement> parent;
		Func<TElement, TKey> selector;
		IComparer<TKey> comparer;
		SortDirection direction;

		internal OrderedSequence (IEnumerable<TElement> source, Func<TElement, TKey> key_selector, IComparer<TKey> comparer, SortDirection direction)
			: base (source) {
			this.selector = key_selector;
			// A null comparer falls back to the key type's default comparer.
			this.comparer = comparer ?? Comparer<TKey>.Default;
			this.direction = direction;
		}

		internal OrderedSequence (OrderedEnumerable<TElement> parent, IEnumerable<TElement> source, Func<TElement, TKey> keySelector, IComparer<TKey> comparer, SortDirection direction)
			: this (source, keySelector, comparer, direction) {
			this.parent = parent;
		}

		public override IEnumerator<TElement> GetEnumerator () {
			return base.GetEnumerator ();
		}

		public override SortContext<TElement> CreateContext (SortContext<TElement> current) {
			SortContext<TElement> newContext = new SortSequenceContext<TElement, TKey> (selector, comparer, direction, current);
			// For OrderBy(a).ThenBy(b), the b level creates a context for b, and the a level wraps
			// it as a child, so a is compared first.
			return (parent != null) ? parent.CreateContext (newContext) : newContext;
		}

		protected override IEnumerable<TElement> Sort (IEnumerable<TElement> source) {
			return QuickSort<TElement>.Sort (source, CreateContext (null));
		}
	}
}
