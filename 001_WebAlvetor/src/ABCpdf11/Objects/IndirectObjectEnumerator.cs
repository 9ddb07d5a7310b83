/*
 * Walks an ObjectSoup by index from zero up to the count taken at construction, handing out each
 * IndirectObject through Current. MoveNext throws InvalidOperationException when the soup's Count
 * no longer matches that snapshot, so adding or removing objects during a foreach ends the loop. A
 * change that leaves the count equal is not detected.
 */
namespace WebAlvetor.ABCpdf11.Objects
{
    internal sealed class IndirectObjectEnumerator : System.Collections.Generic.IEnumerator<IndirectObject>
    {
        #region constructor/destructor
        public IndirectObjectEnumerator(ObjectSoup col)
        {
            mCollection = col;
            // Starts before the first element, so the first MoveNext lands on index 0.
            mMyLoc = -1;
            // Snapshot compared against the live Count on every MoveNext.
            mColLength = mCollection.Count;
            mResult = null;
        }
        #endregion

        #region interface
        void System.IDisposable.Dispose()
        {
        }
        public Objects.IndirectObject Current { get { return mResult; } }
        object System.Collections.IEnumerator.Current { get { return Current; } }
        public bool MoveNext()
        {
            // The index advances before any check, so calls past the end keep returning false and
            // leave Current null.
            mMyLoc++;
            mResult = null;

            //check the collection hasn't changed since the enumerator was created
            if (mColLength != mCollection.Count)
                throw new System.InvalidOperationException();

            //if at the end just return false
            if (mMyLoc < 0 || mMyLoc >= mColLength)
                return false;

            //if there is a next element, grab it
            mResult = mCollection[mMyLoc];

            //and return true
            return true;
        }
        public void Reset()
        {
            // Rewinds the position but keeps the original count snapshot, so a soup changed since
            // construction still throws on the next MoveNext.
            mMyLoc = -1;
            mResult = null;
        }
        #endregion

        #region internal
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        ObjectSoup mCollection;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        int mMyLoc;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        int mColLength;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        IndirectObject mResult;
        #endregion
    }
}
