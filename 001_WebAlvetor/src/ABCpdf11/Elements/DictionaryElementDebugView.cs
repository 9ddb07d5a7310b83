/*
 * Presents a collection to the debugger as a flat array. The constructor keeps the collection, and
 * Items copies its current contents into a new array each time it is read.
 */
using System;
using System.Collections.Generic;
#nullable enable

#pragma warning disable 1591

namespace WebAlvetor.ABCpdf11.Elements {
	public class DictionaryElementDebugView<TVal> {
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		ICollection<TVal> mCollection;

		public DictionaryElementDebugView(ICollection<TVal> collection) {
			if (collection == null)
				throw new ArgumentNullException(am.bkj(1513011642));
			mCollection = collection;
		}

		/// <summary>
		/// RootHidden makes the debugger show the array's elements directly instead of under an
		/// Items node.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.RootHidden)]
		public TVal[] Items {
			get {
				TVal[] items = new TVal[mCollection.Count];
				mCollection.CopyTo(items, 0);
				return items;
			}
		}
	}
}
