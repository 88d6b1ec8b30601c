/*
 * Defines the index comparer chain that QuickSort uses. Each level holds a direction and an
 * optional child level for breaking ties, and Initialize must run before Compare.
 */
using System.Collections.Generic;

namespace UniLinq {
	internal enum SortDirection {
		Ascending = 0,
		Descending = 1
	}

	internal abstract class SortContext<TElement> : IComparer<int>
	{
		protected SortDirection direction;
		protected SortContext<TElement> child_context;

		public abstract void Initialize (TElement [] elements);
		public abstract int Compare (int first_index, int second_index);

		protected SortContext (SortDirection direction, SortContext<TElement> child_context) {
			this.direction = direction;
			this.child_context = child_context;
		}
	}
}
