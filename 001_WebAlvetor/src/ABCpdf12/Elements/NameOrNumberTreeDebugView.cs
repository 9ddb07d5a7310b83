using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Display different <c>internal</c> list types in a more user-friendly format.
	/// </summary>
	/// <typeparam name="TVal">The type of objects in the list to display.</typeparam>
	/// <exclude/>
	[Obfuscation(Exclude = true, Feature = "renaming")]
#pragma warning disable 1591
	public class NameOrNumberTreeDebugView<TVal>
	{
		/// <summary>
		/// Hidden so the debugger shows only the flattened Items view, not the raw collection.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ICollection<TVal> mCollection;
		public NameOrNumberTreeDebugView(ICollection<TVal> collection)
		{
			// The debugger proxy cannot work without a source collection, so null is rejected at
			// construction.
			if (collection == null)
				throw new ArgumentNullException(am.bkj(1513026587));

			mCollection = collection;
		}

		/// <summary>
		/// RootHidden shows the array elements directly under the object instead of under an Items
		/// node.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
		public TVal[] Items
		{
			get
			{
				// A snapshot taken on each read; for example a collection of 3 yields a new
				// three-element array that later changes to the collection do not affect.
				TVal[] items = new TVal[mCollection.Count];
				mCollection.CopyTo(items, 0);
				return items;
			}
		}
	}
}
#pragma warning restore 1591
