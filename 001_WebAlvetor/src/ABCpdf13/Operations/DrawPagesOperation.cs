using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf13.Operations
{
    /// <summary>
    /// A DrawPagesOperation object is used to draw pages from a source
    /// PDF doc into a destination PDF doc.
    /// </summary>
    public sealed class DrawPagesOperation : IDisposable
    {
        #region internal

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal WebAlvetor.ABCpdf14.Internal.RemapState mState;

        #endregion

        #region private

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Doc mSource;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Doc mDestination;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Boolean mCopyAnnotations;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Boolean mCopyTags;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IndirectObject mRootTag;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Boolean mUseSourceRect;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double? mAlpha;
        #endregion

        /// <summary>
        /// Creates a new DrawPagesOperation object.
        /// </summary>
        /// <param name="sourceDoc">Source Doc object</param>
        /// <param name="destinationDoc">Destination Doc object</param>
        public DrawPagesOperation(Doc sourceDoc, Doc destinationDoc)
        {
            if (sourceDoc == null)
                throw new ArgumentNullException(am.bkj(1513031261));
            if (destinationDoc == null)
                throw new ArgumentNullException(am.bkj(1513031208));

            Source = sourceDoc;
            Destination = destinationDoc;
            // The destination is supplied through a callback, so the remap state always reads the
            // current mDoc instead of holding it.
            mState = new WebAlvetor.ABCpdf14.Internal.RemapState(Destination, () => GetDestinationNDoc());
            CopyAnnotations = false;
            CopyTags = false;
            UseSourceRect = false;
            Alpha = null;
        }

        #region destructors
        // The idiom for destructors. This is safe even when finalisation is suppressed.
        ~DrawPagesOperation() { _Dispose(false); }
        public void Dispose()
        {
            _Dispose(true);
            GC.SuppressFinalize(this);
        }
        private void _Dispose(bool disposing)
        {
            // Clearing mState makes a second Dispose, or the finalizer after Dispose, a no-op.
            if (mState != null)
            {
                mState.Dispose();
                mState = null;
            }
            GC.KeepAlive(this);
        }
        #endregion

        #region public methods

        /// <summary>
        /// Gets the source Doc for the operation.
        /// </summary>
        public Doc Source { get { return mSource; } private set { mSource = value; } }

        /// <summary>
        /// Gets the destination Doc for the operation.
        /// </summary>
        public Doc Destination { get { return mDestination; } private set { mDestination = value; } }

        /// <summary>
        /// Gets or sets a flag determining whether annotations should be copied.
        /// </summary>
        public Boolean CopyAnnotations { get { return mCopyAnnotations; } set { mCopyAnnotations = value; } }

        /// <summary>
        /// Gets or sets a flag determining whether tagging should be copied.
        /// </summary>
        public Boolean CopyTags { get { return mCopyTags; } set { mCopyTags = value; } }

        /// <summary>
        /// Gets or sets the structure element holding the tagging of the drawn page.
        /// </summary>
        public IndirectObject RootTag { get { return mRootTag; } set { mRootTag = value; } }

        /// <summary>
        /// Gets or sets a flag specifying whether the source rect or the mediabox should be used.
        /// </summary>
        public Boolean UseSourceRect { get { return mUseSourceRect; } set { mUseSourceRect = value; } }

        /// <summary>
        /// A null value applies no transparency change; it is passed straight through to the
        /// image-drawing step.
        /// </summary>
        public double? Alpha { get { return mAlpha; } set { mAlpha = value; } }

        #endregion

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal WebAlvetor.ABCpdf13.Objects.Page SourcePage
        {
            get { return Source.ObjectSoup[Source.Page] as WebAlvetor.ABCpdf13.Objects.Page; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal WebAlvetor.ABCpdf13.Objects.Page DestinationPage
        {
            get { return Destination.ObjectSoup[Destination.Page] as WebAlvetor.ABCpdf13.Objects.Page; }
        }

        #region public operations

        /// <summary>
        /// Copies the specified page from the source Doc to the destination
        /// Doc.
        /// </summary>
        /// <returns>the new Doc Page value</returns>
        public int DrawPage()
        {
            int id = 0;

            // Cleared first so a failed draw never leaves the previous page's tag in place.
            RootTag = null;

            WebAlvetor.ABCpdf14.Internal.ReincarnatedDoc rsrc = new WebAlvetor.ABCpdf14.Internal.ReincarnatedDoc(), rdest = new WebAlvetor.ABCpdf14.Internal.ReincarnatedDoc();
            WebAlvetor.ABCpdf14.XRect so = null;
            try
            {
                // Both docs are wrapped for the internal API; the wrappers are disposed in
                // finally, whatever the outcome.
                rsrc.Reincarnate(Source.mDoc, null);
                rdest.Reincarnate(Destination.mDoc, null);

                // Get source rect
                if (UseSourceRect)
                {
                    // The source rect is used only when requested; otherwise so stays null and the
                    // drawing step uses its own default area.
                    so = rsrc.Rect;
                    so.SetRect(Source.Rect.DirectRect);
                }

                WebAlvetor.ABCpdf14.Elements.StructureElementElement parentsect;
                id = WebAlvetor.ABCpdf14.Internal.AddImageDocUtilities.AddImageDoc(rdest, rsrc, Source.PageNumber, so, CopyAnnotations, CopyTags, Alpha, false, mState, out parentsect);

                // Set the root element on the source
                int srcelemid = parentsect != null ? parentsect.Object.ID : 0;
                // The element ID is looked up in the destination soup, where the copied structure
                // now lives.
                RootTag = srcelemid != 0 ? Destination.ObjectSoup[srcelemid] : null;
            }
            finally
            {
                rdest.Dispose();
                // KeepAlive stops the Doc being collected while its inner mDoc is still in use by
                // the wrapper.
                GC.KeepAlive(Destination);
                rsrc.Dispose();
                GC.KeepAlive(Source);
            }
            return id;
        }

        #endregion

        WebAlvetor.ABCpdf14.Internal.NDoc GetDestinationNDoc()
        {
            return Destination.mDoc;
        }

    }
}
