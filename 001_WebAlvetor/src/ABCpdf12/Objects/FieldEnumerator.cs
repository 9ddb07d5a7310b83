/*
 * Steps through a Fields collection by index, fetching each Field through the indexer as it is
 * reached. It takes a snapshot of Count at creation, and MoveNext throws InvalidOperationException
 * if the count later differs.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf12.Objects
{
	internal sealed class FieldEnumerator : IEnumerator<Field> {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Fields mCollection;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int mIndex;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int mCount;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Field mCurrent;

		public FieldEnumerator(Fields col) {
			mCollection = col;
			mIndex = -1;
			// Only changes in count are detected; replacing an item without changing the count
			// goes unnoticed.
			mCount = mCollection.Count;
			mCurrent = null;
		}

		void System.IDisposable.Dispose() {
		}

		public Field Current {
			get {
				// Current is valid only after a MoveNext that returned true.
				if (mIndex < 0 || mIndex > mCount-1) throw new System.InvalidOperationException();
				return mCurrent;
			}
		}

		object IEnumerator.Current {
			get { return Current;	}
		}

		public bool MoveNext() {
			mIndex++;
			mCurrent = null;
			if (mCount != mCollection.Count) throw new System.InvalidOperationException(
				"Collection was modified. Enumeration operation may not execute.");
			// Past the end, mIndex keeps growing and false is returned until Reset.
			if (mIndex < 0 || mIndex >= mCount) return false;
			mCurrent = mCollection[mIndex];
			return true;
		}

		public void Reset() {
			mIndex = -1;
			mCurrent = null;
		}
	}
}
