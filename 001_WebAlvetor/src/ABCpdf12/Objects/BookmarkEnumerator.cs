/*
 * Walks a Bookmark's children by index, taking Count when it is created. MoveNext throws once
 * Count differs, so insertions or removals during iteration are caught, but a replacement that
 * keeps the count is not.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Objects
{
    internal sealed class BookmarkEnumerator : IEnumerator<Bookmark>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Bookmark mCollection;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int mIndex;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly int mCount;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Bookmark mCurrent;
        public BookmarkEnumerator(Bookmark col) {
            mCollection = col;
            mIndex = -1;
            mCount = mCollection.Count;
            mCurrent = null;
        }

        void IDisposable.Dispose() { }
        public Bookmark Current {
            // Throws before the first MoveNext, after the end, after Reset, and for a null child
            // entry.
            get { if (mCurrent == null) throw new InvalidOperationException(); return  mCurrent; }
        }
        Object IEnumerator.Current {
            get { return Current; }
        }
        public bool MoveNext() {
            mIndex++;
            mCurrent = null;
            // The check runs before the end test, so a changed count throws even on the last call.
            if (mCount != mCollection.Count) throw new InvalidOperationException();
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
