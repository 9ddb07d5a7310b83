/*
 * Draws one page of a source document into a destination document through
 * AddImageDocUtilities.AddImageDoc. Each DrawPage call wraps both documents in new ReincarnatedDoc
 * objects and disposes them afterwards. A single RemapState, created in the constructor and passed
 * to every call, lives until Dispose or finalization. The page drawn is the source's PageNumber at
 * the time of the call.
 */
using System;
using WebAlvetor.ABCpdf14.Internal;
using XRectImpl = WebAlvetor.ABCpdf14.XRect;

namespace WebAlvetor.ABCpdf10.Operations {
	internal sealed class DrawPagesOperation : IDisposable {
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal RemapState mState;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		Doc mSource;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		Doc mDestination;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		bool mCopyAnnotations;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		bool mUseSourceRect;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		double? mAlpha;

		/// <summary>
		/// Both documents are required. The RemapState delegate reads Destination.mDoc each time it
		/// is invoked rather than capturing the value now.
		/// </summary>
		public DrawPagesOperation(Doc sourceDoc, Doc destinationDoc) {
			if (sourceDoc == null) throw new ArgumentNullException(Helpers.str(1512972408));
			if (destinationDoc == null) throw new ArgumentNullException(Helpers.str(1512972407));
			
			Source = sourceDoc;
			Destination = destinationDoc;
			mState = new RemapState(Destination, delegate { return Destination.mDoc; });
			CopyAnnotations = false;
			UseSourceRect = false;
			Alpha = null;
		}

		/// <summary>
		/// The finalizer also releases the RemapState, so an instance that is never disposed still
		/// frees it; Dispose() suppresses finalization.
		/// </summary>
		~DrawPagesOperation() { Dispose(false); }

		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Setting mState to null makes a second Dispose do nothing.
		/// </summary>
		private void Dispose(bool disposing) {
			if (mState != null) { mState.Dispose(); mState = null; }
			GC.KeepAlive(this);
		}

		public Doc Source { get { return mSource; } private set { mSource = value; } }
		public Doc Destination { get { return mDestination; } private set { mDestination = value; } }
		public bool CopyAnnotations { get { return mCopyAnnotations; } set { mCopyAnnotations = value; } }
		public bool UseSourceRect { get { return mUseSourceRect; } set { mUseSourceRect = value; } }
		public double? Alpha { get { return mAlpha; } set { mAlpha = value; } }

		public int DrawPage() {
			var drawDocReincarnated = new ReincarnatedDoc();

			var toDoc = new ReincarnatedDoc();
			
			XRectImpl sourceXr = null;
			
			try {
				drawDocReincarnated.Reincarnate(Source.mDoc, null);
				toDoc.Reincarnate(Destination.mDoc, null);

				// With UseSourceRect, the source document's current Rect is copied into the
				// wrapper's rectangle and passed on; otherwise null is passed.
				if (UseSourceRect) {
					sourceXr = drawDocReincarnated.Rect;
					sourceXr.SetRect(Source.Rect.DirectRect);
				}
				
				// The int returned by AddImageDoc goes straight back to the caller.
				var ret = AddImageDocUtilities.AddImageDoc(toDoc, drawDocReincarnated, Source.PageNumber, sourceXr, CopyAnnotations, false, Alpha, false, mState);
				return ret;
			} finally {
				// The wrappers are disposed even if AddImageDoc throws; KeepAlive holds each Doc
				// reachable until its wrapper is gone.
				toDoc.Dispose(); GC.KeepAlive(Destination);
				drawDocReincarnated.Dispose(); GC.KeepAlive(Source);
			}
		}
	}
}
