using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;


namespace WebAlvetor.ABCpdf11.Operations {
	/// <summary>
	/// Draws pages from another document onto the Doc page.
	/// </summary>
	public sealed class DrawPagesOperation : IDisposable {
		#region Constructor
		/// <summary>
		/// Constructor for the DrawPagesOperation class.
		/// </summary>
		public DrawPagesOperation(Doc sourceDoc, Doc destinationDoc) {
			if (sourceDoc == null) throw new ArgumentNullException("source");
			if (destinationDoc == null) throw new ArgumentNullException("destination");

			Source = sourceDoc;
			Destination = destinationDoc;
			// The remap state is shared by every DrawPage call on this instance and is released in
			// Dispose.
			mState = new RemapState(Destination, GetDestination);
			CopyAnnotations = false;
			UseSourceRect = false;
			Alpha = null;
		}

		/// <summary>
		/// Finalize for the DrawPagesOperation class.
		/// </summary>
		~DrawPagesOperation() {
			Dispose(false);
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Dispose may run from the finalizer or explicitly. Setting mState to null makes a second
		/// call do nothing.
		/// </summary>
		private void Dispose(bool disposing) {
			if (mState != null) {
				mState.Dispose();
				mState = null;
			}
			GC.KeepAlive(this);
		}

		#endregion
		#region Accessors
		/// <summary>
		/// Gets the source document for the DrawPagesOperation.
		/// </summary>
		public Doc Source { get; private set; }

		/// <summary>
		/// Gets the destination document for the DrawPagesOperation.
		/// </summary>
		public Doc Destination { get; private set; }

		/// <summary>
		/// Gets or sets flag if annotations are to be copied.
		/// </summary>
		public bool CopyAnnotations { get; set; }

		/// <summary>
		/// Gets or sets if the page is to be copied to XRect of the source document.
		/// </summary>
		public bool UseSourceRect { get; set; }

		/// <summary>
		/// Gets or sets the transparency to use when drawing pages from the source page to the destination page.
		/// </summary>
		public double? Alpha { get; set; }
		#endregion
		#region Implementation
		/// <summary>
		/// Gets a reference to the page in the source document that is to be copied.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Objects.Page SourcePage {
			get {
				var page = Source.ObjectSoup[Source.Page] as Objects.Page;
				return page;
			}
		}
		/// <summary>
		/// Gets a reference to the page to the destination document is to be copied to.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Objects.Page DestinationPage {
			get {
				var page = Destination.ObjectSoup[Destination.Page] as Objects.Page;
				return page;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal RemapState mState;
		//---------------------------------------------------------------------
		/// <summary>
		///   Performs a page draw operation.
		/// </summary>
		public int DrawPage() {
			var ri = new ReincarnatedDoc();
			var di = new ReincarnatedDoc();
			WebAlvetor.ABCpdf14.XRect rect = null;
			try {
				// Native wrappers are made for both documents on every call and disposed in the
				// finally block. KeepAlive keeps each managed Doc from being collected while its
				// native wrapper is still in use.
				ri.Reincarnate(Source.mDoc, null);
				di.Reincarnate(Destination.mDoc, null);
				// With UseSourceRect set, the source document's current rect is the drawn area;
				// otherwise a null rect is passed.
				if (UseSourceRect) {
					rect = ri.Rect;
					rect.SetRect(Source.Rect.DirectRect);
				}
				// The source page drawn is Source.PageNumber at the time of the call, and it is
				// drawn onto the destination's current page.
				return AddImageDocUtilities.AddImageDoc(di, ri, Source.PageNumber, rect, CopyAnnotations, false, Alpha, false, mState);
			} finally {
				di.Dispose();
				GC.KeepAlive(Destination);
				ri.Dispose();
				GC.KeepAlive(Source);
			}
		}
		private NDoc GetDestination() {
			return Destination.mDoc;
		}

		#endregion
	}
}
