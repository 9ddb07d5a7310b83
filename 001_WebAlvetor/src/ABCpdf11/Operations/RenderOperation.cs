/*
 * Renders one page of a document to a file, a stream, a byte array or a bitmap. The constructor
 * captures the document's current page, makes a child of the document's abortable, and builds
 * native render options from that page. Each render method locks the abortable, checks that the
 * page still has an object soup, and routes the render through an OperationSentry wired to a
 * CallbackData callback. Dispose, or the finalizer, marks the abortable finished and deletes the
 * options, so renders must happen before disposal.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Atom;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf11.Operations {

	// -----------------------------------------------------------------------------

	/// <summary>Operation to render pages in a document.</summary>
	[Category("Component")]
	[Description("Operation to render pages in a document.")]
	public sealed class RenderOperation : Operation {

		// -------------------------------------------------------------------------

		/// <summary>RenderOperation constructor.</summary>
		[Category("Settings")]
		[Description("RenderOperation constructor.")]
		public RenderOperation(Doc doc) {
			mAbortable = doc.mAbortable.MakeKid();
			mPage = doc.mObjects[doc.Page] as Page;
			// The options are set to their default before the calls that can throw, so the field
			// holds a known empty value if construction stops early.
			mOpts = default(NRenderOpts);
			// Called before RenderInit so the options are built after the document's rendering
			// metadata has been applied.
			doc.Rendering.ApplyMetadata();
			mOpts = mPage.mIndirectObject.RenderInit();
			// Keeps the page reachable until RenderInit on its indirect object has returned.
			GC.KeepAlive(mPage);
		}

		// -------------------------------------------------------------------------

		/// <summary>RenderOperation destructor.</summary>
		[Category("Settings")]
		[Description("RenderOperation destructor.")]
		~RenderOperation() {
			this.Dispose(false);
		}

		// -------------------------------------------------------------------------

		/// <summary>Dispose of the Operation.</summary>
		[Category("Settings")]
		[Description("Dispose of the Operation.")]
		protected override void Dispose(bool disposing) {
			// Runs on both the Dispose and finalizer paths, so the child abortable is always
			// marked finished.
			mAbortable.Finished();
			mOpts.Delete();
			// Reset after Delete so the field no longer refers to the deleted options.
			mOpts = default(NRenderOpts);
			// The managed page reference is only cleared on an explicit Dispose, not from the
			// finalizer.
			if (disposing) mPage = null;
			base.Dispose(disposing);
		}

		// -------------------------------------------------------------------------

		/// <summary>Renders the current page in the document.</summary>
		[Category("Operation")]
		[Description("Renders the current page in the document.")]
		public void Save(string path) {
			try {
				// Lock sits inside the try so the finally block unlocks even when the null check
				// below throws.
				mAbortable.Lock();
				ObjectSoup soup = mPage.mObjects;
				// A page whose object soup is null has no loaded PDF, so rendering stops here with
				// an exception.
				if (soup == null) throw PDFException.Create("No PDF loaded.");
				CallbackData cbd = new CallbackData(this, soup);
				OperationSentry sentry = new OperationSentry(cbd.Callback);
				// The document's SaveAppend setting is passed through, so it controls whether
				// output is appended.
				sentry.RenderSave(mPage.mIndirectObject, mOpts, path, mPage.Doc.mDoc.SaveAppend);
				// Keeps the callback data reachable until the render call has returned, so its
				// callback stays valid while rendering runs.
				cbd.KeepAlive();
				GC.KeepAlive(mPage);
			} finally {
				mAbortable.Unlock();
			}
		}

		// -------------------------------------------------------------------------

		/// <summary>Renders the current page in the document.</summary>
		[Category("Operation")]
		[Description("Renders the current page in the document.")]
		public void Save(string name, Stream stream) {
			try {
				mAbortable.Lock();
				ObjectSoup soup = mPage.mObjects;
				if (soup == null) throw PDFException.Create("No PDF loaded.");
				CallbackData cbd = new CallbackData(this, soup);
				OperationSentry sentry = new OperationSentry(cbd.Callback);
				sentry.RenderSave(mPage.mIndirectObject, mOpts, name, stream, mPage.Doc.mDoc.SaveAppend);
				cbd.KeepAlive();
				GC.KeepAlive(mPage);
			} finally {
				mAbortable.Unlock();
			}
		}

		// -------------------------------------------------------------------------

		/// <summary>Renders the current page in the document.</summary>
		[Category("Operation")]
		[Description("Renders the current page in the document.")]
		public byte[] GetData(string name) {
			try {
				mAbortable.Lock();
				ObjectSoup soup = mPage.mObjects;
				if (soup == null) throw PDFException.Create("No PDF loaded.");
				CallbackData cbd = new CallbackData(this, soup);
				OperationSentry sentry = new OperationSentry(cbd.Callback);
				// Returns the rendered output in memory instead of writing it; name is passed
				// through to the render call.
				byte[] result = sentry.RenderGetData(mPage.mIndirectObject, mOpts, name);
				cbd.KeepAlive();
				GC.KeepAlive(mPage);
				return result;
			} finally {
				mAbortable.Unlock();
			}
		}

		// -------------------------------------------------------------------------

		/// <summary>Renders the current page in the document.</summary>
		[Category("Operation")]
		[Description("Renders the current page in the document.")]
		public Bitmap GetBitmap() {
			try {
				mAbortable.Lock();
				ObjectSoup soup = mPage.mObjects;
				if (soup == null) throw PDFException.Create("No PDF loaded.");
				CallbackData cbd = new CallbackData(this, soup);
				OperationSentry sentry = new OperationSentry(cbd.Callback);
				// Same lock and callback sequence as the Save overloads, but the page is rendered
				// straight to a Bitmap.
				Bitmap result = sentry.RenderGetBitmap(mPage.mIndirectObject, mOpts);
				cbd.KeepAlive();
				GC.KeepAlive(mPage);
				return result;
			} finally {
				mAbortable.Unlock();
			}
		}

		// -------------------------------------------------------------------------

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private Abortable mAbortable;
		/// <summary>
		/// Native render options created by RenderInit and deleted in Dispose; shared by every
		/// render call on this operation.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private NRenderOpts mOpts;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private Page mPage;

		// -------------------------------------------------------------------------

	}

	// -----------------------------------------------------------------------------

}
