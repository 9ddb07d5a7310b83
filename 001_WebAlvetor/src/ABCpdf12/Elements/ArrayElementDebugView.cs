/*
 * Wraps a non-null collection and exposes its contents as an array through Items, which the
 * debugger shows flattened in place of the wrapper.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Internal;

#pragma warning disable 1591

namespace WebAlvetor.ABCpdf12.Elements {
	public class ArrayElementDebugView<T> {
		/// <summary>
		/// This attribute applies to mColl, so the raw collection stays hidden and only Items
		/// appears.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		
		private ICollection<T> mColl;		
		public ArrayElementDebugView(ICollection<T> collection) {
			if (collection == null) {
				throw new ArgumentNullException(Tx.Get("collection"));
			}
			mColl = collection;
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.RootHidden)] 
		public T[] Items {
			get {                
				// A new array is built on every read, so it matches the collection's current
				// contents.
				T[] array = new T[mColl.Count];
				mColl.CopyTo(array, 0);
				return array;
			}
		}
	} // ArrayElementDebugView
} // WebAlvetor.ABCpdf12.Elements
