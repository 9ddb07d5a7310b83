using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf13.Atoms;

namespace WebAlvetor.ABCpdf13.Elements
{
	///------------------------------------------------------------------------
	///	<summary>
	///		A debug view of a dictionary based element
	///	</summary>
	///	<typeparam name="TVal">
	///		The type of value to debug
	///	</typeparam>
	///------------------------------------------------------------------------
	public class DictionaryElementDebugView<TVal>
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ICollection<TVal> mCollection;

		/// <summary>
		/// The debugger shows the items as a flat array, so a null collection is rejected up front
		/// instead of failing later inside the debugger view.
		/// </summary>
		public DictionaryElementDebugView(ICollection<TVal> collection)
		{
			if ( collection == null )
				throw new ArgumentNullException(am.bkj(1513034149));

			mCollection = collection;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
		public TVal[] Items
		{
			get
			{
				// Takes a fresh snapshot on every read; an empty collection gives a zero-length
				// array.
				TVal[] items = new TVal[mCollection.Count];
				mCollection.CopyTo(items, 0);
				return items;
			}
		}
	}
}
