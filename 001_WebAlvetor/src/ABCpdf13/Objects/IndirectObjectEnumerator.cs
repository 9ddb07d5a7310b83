/*
 * Walks an ObjectSoup by index, from 0 up to the count taken at construction, and exposes each
 * object through Current. MoveNext throws if the soup has shrunk below that count, and Reset
 * rewinds to before the first object.
 */
namespace WebAlvetor.ABCpdf13.Objects
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Diagnostics;
	using WebAlvetor.ABCpdf14.Internal;

	/// <summary>
	/// Used to enumerate an IndirectObjectCollection.
	/// </summary>

	internal sealed class IndirectObjectEnumerator : IEnumerator<IndirectObject>
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ObjectSoup mCollection;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int mCurrentPosition;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int mMaxPosition;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IndirectObject mCurrentObject;

		public IndirectObjectEnumerator(ObjectSoup col)
		{
			mCollection = col;
			mCurrentPosition = -1;
			// The bound is fixed here, so objects added later are not visited; a count of 3 yields
			// indexes 0, 1 and 2.
			mMaxPosition = mCollection.Count;
			mCurrentObject = null;
		}

		void IDisposable.Dispose() { }

		public IndirectObject Current => mCurrentObject;

		object IEnumerator.Current => Current;


		public bool MoveNext()
		{
			mCurrentPosition++;
			// Cleared before the checks so that Current is null once MoveNext returns false.
			mCurrentObject = null;

			if (mMaxPosition > mCollection.Count)
				throw new InvalidOperationException();

			if (mCurrentPosition < 0 || mCurrentPosition >= mMaxPosition)
				return false;

			mCurrentObject = mCollection[mCurrentPosition];
			return true;
		}

		public void Reset()
		{
			mCurrentPosition = -1;
			mCurrentObject = null;
		}
	}
}
