using System;
using System.Diagnostics;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Elements {
	/// <summary>Debugger support class.</summary>
	public class AtomicArrayElementDebugView<T> {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		ICollection<T> collection;

		/// <summary>Initializes a new instance of <b>ArrayElementDebugView</b>.</summary>
		/// <param name="collection"></param>
		public AtomicArrayElementDebugView(ICollection<T> collection) {
			// A null collection is rejected here, so the debugger view never shows a null source.
			if (collection == null)
				throw new ArgumentNullException("collection");
			this.collection = collection;
		}

		/// <summary>Gets a human readable display string.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
		public T[] Items {
			get {
				// The array is sized from Count, so CopyTo must write exactly that many items
				// starting at 0.
				T[] ret = new T[collection.Count];
				collection.CopyTo(ret, 0);
				return ret;
			}
		}
	}
}
