/*
 * Binary min-heap stored in a list under the given comparer: index 0 holds the smallest item and
 * the children of i sit at 2i+1 and 2i+2. Add sifts a new item up; RemoveRoot moves the last item
 * down from the root. Enumeration follows list order, not sorted order.
 */
using System.Collections.Generic;

namespace Hexario.DataStructure {

	public class BinaryHeap<T> : IEnumerable<T> {
		public BinaryHeap() : this(System.Collections.Generic.Comparer<T>.Default) { }
		List<T> Items = new List<T>();
		IComparer<T> Comparer;
		public BinaryHeap(IComparer<T> comp) { this.Comparer = comp; }
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return this.GetEnumerator(); }
		public int Count { get { return this.Items.Count; } }
		public void Clear() { this.Items.Clear(); }
		public void TrimExcess() { this.Items.TrimExcess(); }
		public void Add(T newItem) {
			int i = this.Count; this.Items.Add(newItem);
			// Example: adding 1 to [2,5,3] moves 5 to index 3 and 2 to index 1, then places 1 at
			// index 0.
			while((i > 0) && (this.Comparer.Compare(this.Items[(i - 1) / 2], newItem) > 0)) {
				this.Items[i] = this.Items[(i - 1) / 2];
				i = (i - 1) / 2;
			}
			this.Items[i] = newItem;
		}
		public bool AddUnique(T newItem) {
			if(this.Items.Contains(newItem)) return false;
			this.Add(newItem);
			return true;
		}
		public T Root { get {
				if(this.Items.Count == 0) return default(T);
				return this.Items[0];
			} }
		public T RemoveRoot() {
			if(this.Items.Count == 0) return default(T);
			T root = this.Items[0]; T detachedItem = this.Items[this.Items.Count - 1]; this.Items.RemoveAt(this.Items.Count - 1);
			if(this.Items.Count > 0) {
				int i = 0; int j;
				while(i < this.Items.Count / 2) {
					j = 2 * i + 1;
					// Picks the smaller child, checking first that a right child exists.
					if((j < this.Items.Count - 1) && (this.Comparer.Compare(this.Items[j], this.Items[j + 1]) > 0)) j++;
					if(this.Comparer.Compare(this.Items[j], detachedItem) >= 0) break;
					this.Items[i] = this.Items[j]; i = j;
				}
				this.Items[i] = detachedItem;
			}
			return root;
		}
		public IEnumerator<T> GetEnumerator() { return this.Items.GetEnumerator(); }
	}
}
