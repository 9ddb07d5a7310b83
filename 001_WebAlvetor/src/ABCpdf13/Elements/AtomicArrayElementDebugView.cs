/*
 * Debugger proxy that shows a collection's items as a flat array. RootHidden places the items
 * directly under the object, and each view copies them afresh through CopyTo.
 */
namespace WebAlvetor.ABCpdf13.Elements {
	using System;
	using System.Diagnostics;
	using System.Collections.Generic;

	public class AtomicArrayElementDebugView<T> {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ICollection<T> col;

		/// <summary>
		/// A null collection is rejected here rather than failing later when the debugger reads
		/// Items.
		/// </summary>
		public AtomicArrayElementDebugView(ICollection<T> collection) { if(collection==null) { throw new ArgumentNullException(IDS.__COLLECTION_NULL); } col = collection; }

		[DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
		public T[] Items {
			get {
				T[] array = new T[col.Count];
				col.CopyTo(array, 0);
				return array;
			}
		}
	}

}
