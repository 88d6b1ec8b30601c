/*
 * Pairs a key with a sequence of elements so they can be enumerated as an IGrouping; enumeration
 * is passed straight to the wrapped sequence.
 */
namespace UniLinq {
	internal class Grouping<K, T> : IGrouping<K, T> {
		private K key;
		private System.Collections.Generic.IEnumerable<T> group;
	
		public Grouping (K key, System.Collections.Generic.IEnumerable<T> group) {
			this.group = group;
			this.key = key;
		}
		
		public K Key { 
			get { return key; }
			set { key = value; }
		}
		
		public System.Collections.Generic.IEnumerator<T> GetEnumerator () {
			return group.GetEnumerator ();
		}
		
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator ()
		{
			return GetEnumerator ();
		}
	}
}
