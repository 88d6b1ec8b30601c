using System;
using System.Collections;
using System.Collections.Generic;

namespace UniLinq {
	/// <summary>
	///  We try to avoid actual sorts for as long as possible. As such each ordered enumerator
	///  uses, OrderedSequence, executes a quicksort / selection sort when the ordered sequence is
	///  enumerated.
	/// </summary>
	internal abstract class OrderedEnumerable<TElement> : IOrderedEnumerable<TElement>
	{
		IEnumerable<TElement> source;

		public abstract SortContext<TElement> CreateContext (SortContext<TElement> current);
		protected abstract IEnumerable<TElement> Sort (IEnumerable<TElement> source);

		protected OrderedEnumerable (IEnumerable<TElement> source) {
			this.source = source;
		}

		IEnumerator IEnumerable.GetEnumerator () {
			return GetEnumerator ();
		}

		/// <summary>
		/// Each enumeration sorts again, so the source is read and sorted anew every time.
		/// </summary>
		public virtual IEnumerator<TElement> GetEnumerator () {
			return Sort (source).GetEnumerator ();
		}

		/// <summary>
		/// ThenBy chains through here. The new sequence keeps this one as parent and shares the
		/// same unsorted source.
		/// </summary>
		public IOrderedEnumerable<TElement> CreateOrderedEnumerable<TKey> (Func<TElement, TKey> selector, IComparer<TKey> comparer, bool descending) {
			return new OrderedSequence<TElement, TKey> (this, source, selector, comparer, descending ? SortDirection.Descending : SortDirection.Ascending);
		}
	}
}
