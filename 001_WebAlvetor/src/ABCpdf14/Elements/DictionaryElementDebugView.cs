using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Elements {

	/// <summary>
	/// This class implements a debugger proxy which shows the items of a dictionary-like element
	/// as a flat array when debugging.
	/// </summary>
	/// <exception cref="System.ArgumentNullException">If the collection is null.</exception>
	public class DictionaryElementDebugView<TVal>
	{
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private ICollection<TVal> collection;

		public DictionaryElementDebugView(ICollection<TVal> collection)
		{
			if (collection == null) throw new ArgumentNullException(WebAlvetor.ABCpdf14.am.bkj(1513040693));
			this.collection = collection;
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.RootHidden)]
		public TVal[] Items {
			get {
				// Copies into a fresh array on each read, so the debugger shows a snapshot and
				// cannot alter the collection.
				TVal[] sortedArray = new TVal[collection.Count];
				collection.CopyTo(sortedArray, 0);
				return sortedArray;
			}
		}
	}
}
