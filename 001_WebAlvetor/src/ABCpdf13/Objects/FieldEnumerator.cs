/*
 * Enumerates a Fields collection by index, fetching each field only as MoveNext reaches it. It
 * snapshots the collection's Count at construction and fails if the count differs on a later move.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using s=WebAlvetor.ABCpdf13.Strings;

namespace WebAlvetor.ABCpdf13.Objects
{
    /// <summary>
    /// Current is valid only after a successful MoveNext and before the end.
    /// </summary>
    internal sealed class FieldEnumerator : IEnumerator<Field>
    {
		#region Variables
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Fields  mCollection;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int     mIndex;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int     mCollectionCount;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Field   mCurrent;
		#endregion

		#region Constructors
        public FieldEnumerator(Fields col)
        {
            mCollection         = col;
            // -1 places the enumerator before the first element, as IEnumerator requires.
            mIndex              = -1;
            // used to detect changes to the collection during enumeration
            mCollectionCount    = mCollection.Count;
            mCurrent            = null;
        }

        void IDisposable.Dispose() { }
		#endregion

		#region IEnumerator Members
        public Field Current
        {
            get
            {
                // Reading before the first MoveNext or after enumeration has ended throws rather
                // than returning null.
                if (mIndex < 0 || mIndex >= mCollectionCount)
                {
                    throw new System.InvalidOperationException();
                }
                return mCurrent;
            }
        }
        /// <summary>The current element of the enumeration.</summary>
        object System.Collections.IEnumerator.Current
        {
            get { return Current; }
        }
        
        /// <summary>Advances the enumerator to the next element of the enumeration.</summary>
        public bool MoveNext()
        {
            mIndex++;
            mCurrent = null;

            // Compared before the bounds check, so a change in count throws even at the end of the
            // collection.
            if (mCollectionCount != mCollection.Count)
            {
                throw new System.InvalidOperationException(s.FieldEnumeratorError);
            }

            if (mIndex < 0 || mIndex >= mCollectionCount)
            {
                return false;
            }
            // Each field is fetched from the collection only when reached.
            mCurrent = mCollection[mIndex];
            return true;
        }
        
        /// <summary>Sets the enumerator to its initial position, which is before the first element in the collection.</summary>
        public void Reset()
        {
            // Only position and current field are reset; the count snapshot from construction
            // stays in use.
            mIndex = -1;
            mCurrent = null;
        }
		#endregion
    }
}
