/*
 * Walks an ObjectSoup by index, starting at index 0 and stopping at the count captured at
 * construction. Each step builds a fresh wrapper through the soup's indexer, so Current can be
 * null for an empty slot. If the soup's count differs from the captured count at any step,
 * MoveNext throws.
 */
using System;
using System.Collections;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf6.Objects {
	/// <summary>
	/// An enumerator for PDF objects. 
	/// </summary>
	internal sealed class IndirectObjectEnumerator : IEnumerator {

		#region Private Fields

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		ObjectSoup objset;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int index;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int checkTotal;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		IndirectObject current;

		#endregion

		#region Constructor

		public IndirectObjectEnumerator(ObjectSoup col) {
			objset = col;
			index = -1;
			checkTotal = objset.Count;
			current = null;
		}

		#endregion

		#region IEnumerator Implementation

		object IEnumerator.Current { get { return current; } }

		bool IEnumerator.MoveNext() {
			index ++;
			current = null;
			// The count check runs before the range check, so even a call past the end throws if
			// the soup has grown or shrunk.
			if (checkTotal != objset.Count) throw new InvalidOperationException();
			if (index < 0 || index >= checkTotal) return false;
			current = objset[index];
			return true;
		}

		/// <summary>
		/// Reset keeps the original checkTotal, so a count change made before Reset still throws on
		/// the next MoveNext.
		/// </summary>
		void IEnumerator.Reset() {
			index = -1;
			current = null;
		}

		#endregion

	}
}
