/*
 * Walks an ObjectSoup by integer position, from 0 up to the count the collection had when the
 * enumerator was built, and exposes each IndirectObject through Current.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Objects
{
    internal sealed class IndirectObjectEnumerator : IEnumerator<WebAlvetor.ABCpdf14.Objects.IndirectObject>, IDisposable
    {
        //----------------------------------------------------------------------------------------
        public IndirectObjectEnumerator(WebAlvetor.ABCpdf14.Objects.ObjectSoup col)
        {
            mCollection = col;
            mIndex = -1;
            // The count is captured once here. MoveNext compares it with the live count to detect
            // removals, and items added later sit past it and are not visited.
            mCount = mCollection.Count;
            mCurrent = null;
        }
        //----------------------------------------------------------------------------------------
        void IDisposable.Dispose()
        {
        }
        //----------------------------------------------------------------------------------------
        public WebAlvetor.ABCpdf14.Objects.IndirectObject Current
        {
            get { return mCurrent; }
        }
        //----------------------------------------------------------------------------------------
        object IEnumerator.Current
        {
            get { return this.Current; }
        }
        //----------------------------------------------------------------------------------------
        public bool MoveNext()
        {
            // Incrementing first makes the -1 start read position 0 on the first call. Current is
            // cleared so it is null once the end is passed.
            ++mIndex;

            mCurrent = null;

            // Throws when the collection now holds fewer items than the snapshot, because
            // positions below mCount could then be out of range.
            if (mCount > mCollection.Count)
                throw new InvalidOperationException();

            if (mIndex < 0 || mIndex >= mCount)
                return false;

            mCurrent = mCollection[mIndex];
            return true;
        }
        //----------------------------------------------------------------------------------------
        public void Reset()
        {
            // Reset does not re-read the count, so the snapshot taken at construction still bounds
            // any later pass.
            mIndex = -1;
            mCurrent = null;
        }
        //----------------------------------------------------------------------------------------
        private WebAlvetor.ABCpdf14.Objects.ObjectSoup mCollection;
        private int mIndex;
        private int mCount;
        private WebAlvetor.ABCpdf14.Objects.IndirectObject mCurrent;
    }
}
