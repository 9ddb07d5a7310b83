/*
 * Steps through a Fields collection by position for foreach, yielding each entry in index order.
 * The constructor stores the collection's Count in mVersion. MoveNext checks that stored count
 * against the live Count and throws once they differ. The same stored count bounds both MoveNext
 * and Current.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf7.Objects
{
	//-----------------------------------------------------------------------
	// FieldEnumerator
	//-----------------------------------------------------------------------

	// FieldEnumerator
	[DebuggerNonUserCode()]
	internal sealed class FieldEnumerator: IEnumerator<Field> {

		//-----------------------------------------------------------------------
		// IEnumerator<Field> Interface
		//-----------------------------------------------------------------------       

		void IDisposable.Dispose() {
		}

		/// <summary>
		/// Throws before the first MoveNext and after the end. A slot that holds a null field
		/// yields null.
		/// </summary>
		public Field Current {
			get {
				if (mIndex < 0 || mIndex >= mVersion) {
					throw new InvalidOperationException();
				}
				return mCurrent;
			}
		}

		Object IEnumerator.Current {
			get {
				return Current;
			}
		}

		public Boolean MoveNext() {
			mIndex++;
			mCurrent = null;

			// Only a change in size is caught; swapping one entry for another leaves Count, and so
			// this check, unchanged. The test runs before the range test, so a resized collection
			// throws even on the call that would have ended the walk.
			if (mVersion != mCollection.Count) {
				throw new InvalidOperationException();
			}

			// With three entries, the first three calls set mIndex to 0, 1 and 2 and return true.
			// The fourth call sets it to 3 and returns false, and later calls keep raising it and
			// keep returning false.
			if (mIndex < 0 || mIndex >= mVersion) {
				return false;
			}

			mCurrent = mCollection[mIndex];
			return true;
		}

		public void Reset() {
			// mVersion is not taken again here, so after Reset the walk still expects the Count
			// stored at construction.
			mIndex = -1;
			mCurrent = null;
		}

		//-----------------------------------------------------------------------
		// Implementation
		//-----------------------------------------------------------------------

		public FieldEnumerator(Fields col) {
			mCollection = col;
			mIndex = -1;
			mVersion = mCollection.Count;
			mCurrent = null;
		}

		//-----------------------------------------------------------------------
		// Private Implementation
		//-----------------------------------------------------------------------

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		Fields mCollection;
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int mIndex;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int mVersion;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		Field mCurrent;
	}
}
