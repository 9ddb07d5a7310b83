/*
 * Walks an ArrayAtom by index through its indexer, treating ArgumentOutOfRangeException as the
 * end; Current is valid only after a MoveNext that returned true.
 */
using System;
using System.Collections;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf5.Atoms
{
	/// <summary>
	/// Summary description for ArrayAtomEnumerator.
	/// </summary>
	internal sealed class ArrayAtomEnumerator : IEnumerator
	{
		public ArrayAtomEnumerator(ArrayAtom col)
		{
			mArray = col;
			mIndex = -1;
			mCurrent = null;
		}

		object IEnumerator.Current
		{
			get 
			{
				// mCurrent stays null before the first MoveNext and after the end, because
				// MoveNext clears it before each fetch.
				if (mCurrent == null) throw new InvalidOperationException();
				return mCurrent;
			}
		}

		bool IEnumerator.MoveNext()
		{
			mIndex++;
			mCurrent = null;
			// Count is not cached, so items added or removed during enumeration move the stopping
			// point.
			try { mCurrent = mArray[mIndex]; } catch(ArgumentOutOfRangeException) { return false; }
			return true;
		}

		void IEnumerator.Reset()
		{
			mIndex = -1;
			mCurrent = null;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ArrayAtom mArray;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int mIndex;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Atom mCurrent;
	}
}
