/*
 * Sorts an index array instead of the elements themselves. The source is copied into an array, the
 * indexes 0 to n-1 are sorted with the context as comparer, and elements are yielded in sorted
 * index order. Because Sort is an iterator, copying and sorting start only on the first MoveNext.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace UniLinq {
	internal class QuickSort<TElement>
	{
		TElement [] elements;
		int [] indexes;
		SortContext<TElement> context;

		private QuickSort (IEnumerable<TElement> source, SortContext<TElement> context) {
			System.Collections.Generic.List<TElement> sourceList = new System.Collections.Generic.List<TElement> ();
			foreach (TElement e in source)
				sourceList.Add (e);

			this.elements = sourceList.ToArray ();
			this.indexes = CreateIndexes (elements.Length);
			this.context = context;
		}
		private static int [] CreateIndexes (int length) {
			int [] indexes = new int [length];
			for (int i = 0;i < length; i++)
				indexes [i] = i;
			return indexes;
		}

		private void PerformSort () {
			// With 0 or 1 elements the context is never initialized, because no comparisons are
			// needed.
			if (elements.Length <= 1)
				return;
			context.Initialize (elements);

			Array.Sort (indexes, context);
		}
		
		public static IEnumerable<TElement> Sort (IEnumerable<TElement> source, SortContext<TElement> context) {
			QuickSort<TElement> sorter = new QuickSort<TElement> (source, context);
			sorter.PerformSort ();

			for (int i = 0; i < sorter.elements.Length; i++)
				yield return sorter.elements [sorter.indexes [i]];
		}
	}
}
