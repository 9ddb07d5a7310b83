/*
 * Gives a flat array view of any collection passed in, copying the values into a new array on
 * every read of Items.
 */
namespace WebAlvetor.ABCpdf13.Elements {
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;

	public class NameOrNumberTreeDebugView<TVal> {
		public NameOrNumberTreeDebugView(ICollection<TVal> collection) {
			if (collection == null) {
				throw new ArgumentNullException("collection");
			}
			this.mCollection = collection;
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ICollection<TVal> mCollection;
		/// <summary>
		/// RootHidden shows the array elements directly under the object instead of under an Items
		/// node.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
		public TVal[] Items {
			get {
				TVal[] items = new TVal[mCollection.Count];
				mCollection.CopyTo(items, 0);
				return items;
			}
		}
	}
}
