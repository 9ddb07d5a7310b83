/*
 * Draws the current page of a source Doc onto the current page of a destination Doc through
 * AddImageDocUtilities.AddImageDoc. It carries the options for annotations, tags, source rectangle
 * and alpha. One RemapState, built for the destination, is passed to every DrawPage call and
 * released by Dispose or the finalizer. After each draw, RootTag holds the destination object that
 * AddImageDoc reports as the structure root, or null.
 */
using System;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Elements;
using System.Diagnostics;
using static WebAlvetor.ABCpdf14.Internal.AddImageDocUtilities;

namespace WebAlvetor.ABCpdf14.Operations {
	public sealed class DrawPagesOperation : IDisposable {

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal RemapState mState;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		Doc source;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		Doc destination;
#pragma warning disable CS0414
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool copyAnnotations;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool copyTags;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		IndirectObject rootTag;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool useSourceRect;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		double? alpha;
#pragma warning restore CS0414

		public DrawPagesOperation(Doc sourceDoc, Doc destinationDoc) {
			if (sourceDoc == null) throw new ArgumentNullException("ABC3110019");
			if (destinationDoc == null) throw new ArgumentNullException("ABC3110020");
			this.Source = sourceDoc;
			this.Destination = destinationDoc;
			// The lambda reads Destination.mDoc each time it is invoked, not when the state is
			// built.
			mState = new RemapState(Destination, () => Destination.mDoc);
			CopyAnnotations = false;
			CopyTags = false;
			UseSourceRect = false;
			Alpha = null;

		}

		~DrawPagesOperation() { Dispose(false); }

		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// mState is nulled after disposal, so a second Dispose call or the finalizer does nothing
		/// more.
		/// </summary>
		private void Dispose(bool post) {
			if (mState != null) {
				mState.Dispose();
				mState = null;
			}
			GC.KeepAlive(this);
		}

		public Doc Source {
			get { return source; }
			private set { source = value; }
		}

		public Doc Destination {
			get { return destination; }
			private set { destination = value; }
		}

		public bool CopyAnnotations {
			get => copyAnnotations;
			set => copyAnnotations = value;
		}

		public bool CopyTags {
			get => copyTags;
			set => copyTags = value;
		}

		public IndirectObject RootTag {
			get => rootTag;
			set => rootTag = value;
		}

		public bool UseSourceRect {
			get => useSourceRect;
			set => useSourceRect = value;
		}

		public double? Alpha {
			get => alpha;
			set => alpha = value;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Page SourcePage => Source.ObjectSoup[Source.Page] as Page;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Page DestinationPage => Destination.ObjectSoup[Destination.Page] as Page;

		/// <summary>
		/// Draws Source's current PageNumber, so set the source page before calling. When
		/// UseSourceRect is on, Source.Rect limits the copied area, otherwise null is passed.
		/// RootTag is cleared first, so a draw that returns no structure forest leaves it null. The
		/// return value is whatever AddImageDoc returns.
		/// </summary>
		public int DrawPage() {
			rootTag = null;
            int drawnPage = AddImageDocUtilities.AddImageDoc(Destination, Source, Source.PageNumber, UseSourceRect ? Source.Rect : null, CopyAnnotations, CopyTags, Alpha, false, mState, out var forestPtr);
            var xStRootID = forestPtr != null ? forestPtr.Object.ID : 0;
            rootTag = xStRootID != 0 ? Destination.ObjectSoup[xStRootID] : null;
            return drawnPage;
		}
	}
}
