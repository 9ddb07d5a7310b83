/*
 * Draws the current page of one Doc onto the current page of another. The constructor binds the
 * two documents and creates a RemapState for the destination. Each DrawPage call wraps both
 * documents in temporary ReincarnatedDoc objects, passes the options set on this instance
 * (annotations, source rectangle, alpha) to AddImageDocUtilities.AddImageDoc, and then disposes
 * the wrappers. The same RemapState is passed to every DrawPage call and lives until Dispose or
 * the finalizer releases it.
 */
namespace WebAlvetor.ABCpdf12.Operations
{
    using System;
    using System.Diagnostics;
    using WebAlvetor.ABCpdf12.Objects;
    using AddImageDocUtilities = WebAlvetor.ABCpdf14.Internal.AddImageDocUtilities;
    using ReincarnatedDoc = WebAlvetor.ABCpdf14.Internal.ReincarnatedDoc;
    using RemapState = WebAlvetor.ABCpdf14.Internal.RemapState;
    using XRect = WebAlvetor.ABCpdf14.XRect;

    public sealed class DrawPagesOperation : IDisposable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal RemapState mState;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Doc mSource = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Doc mDestination = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool mCopyAnnotations = false;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool mUseSourceRect = false;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double? mAlpha = null;
        
        public DrawPagesOperation(Doc sourceDoc, Doc destinationDoc)
        {
            if (sourceDoc == null) throw new ArgumentNullException(am.bkj(1513022885));
            if (destinationDoc == null) throw new ArgumentNullException(am.bkj(1513022896));
            Source = sourceDoc;
            Destination = destinationDoc;
            // The lambda reads Destination.mDoc each time it is called, not once at construction.
            mState = new RemapState(Destination, () => Destination.mDoc);
            CopyAnnotations = false;
            UseSourceRect = false;
            Alpha = null;
        }

        ~DrawPagesOperation()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // The null check lets Dispose and the finalizer both run without releasing the state
            // twice.
            if (mState != null)
            {
                mState.Dispose();
                mState = null;
            }
            // Keeps this object reachable until mState has been released, so the finalizer cannot
            // run during an explicit Dispose.
            GC.KeepAlive(this);
        }

        public Doc Source
        {
            get
            {
                return mSource;
            }
            private set
            {
                mSource = value;
            }
        }

        public Doc Destination
        {
            get
            {
                return mDestination;
            }
            private set
            {
                mDestination = value;
            }
        }

        public bool CopyAnnotations
        {
            get
            {
                return mCopyAnnotations;
            }
            set
            {
                mCopyAnnotations = value;
            }
        }

        public bool UseSourceRect
        {
            get
            {
                return mUseSourceRect;
            }
            set
            {
                mUseSourceRect = value;
            }
        }

        public double? Alpha
        {
            get
            {
                return mAlpha;
            }
            set
            {
                mAlpha = value;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Page SourcePage
        {
            get
            {
                // Looks up the source's current page ID in its object soup; the "as" cast yields
                // null if that object is not a Page.
                return Source.ObjectSoup[Source.Page] as Page;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Page DestinationPage
        {
            get
            {
                return Destination.ObjectSoup[Destination.Page] as Page;
            }
        }

        /// <summary>
        /// Returns the result of AddImageDoc for Source.PageNumber. When UseSourceRect is false a
        /// null rectangle is passed; when true the source wrapper's Rect is set to Source.Rect's
        /// direct rectangle and passed instead.
        /// </summary>
        public int DrawPage()
        {
            var sourceDoc = new ReincarnatedDoc();
            var destinationDoc = new ReincarnatedDoc();
            XRect imageDocRect = null;
            try
            {
                sourceDoc.Reincarnate(Source.mDoc, null);
                destinationDoc.Reincarnate(Destination.mDoc, null);
                if (UseSourceRect)
                {
                    // SetRect is applied to the object read from sourceDoc.Rect, and that same
                    // object is passed to AddImageDoc.
                    imageDocRect = sourceDoc.Rect;
                    imageDocRect.SetRect(Source.Rect.DirectRect);
                }
                return AddImageDocUtilities.AddImageDoc(destinationDoc, sourceDoc, Source.PageNumber, imageDocRect, CopyAnnotations, false, Alpha, false, mState);
            }
            finally
            {
                // Each wrapper is disposed before the matching KeepAlive, so the Doc that owns
                // mDoc stays reachable while its wrapper still uses it.
                destinationDoc.Dispose();
                GC.KeepAlive(Destination);
                sourceDoc.Dispose();
                GC.KeepAlive(Source);
            }
        }
    }
}
