/*
 * Renders the document's current page through native render options captured when the operation is
 * built. Each output method (file, stream, byte array or bitmap) follows the same path: lock the
 * abortable, check that the page still has its object soup, wrap a callback in an OperationSentry,
 * run the native render, then keep the managed objects alive until that call returns. Dispose
 * marks the abortable finished and deletes the native options, and the finalizer runs the same
 * cleanup with disposing false.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf13.Operations {
	/// <summary>
	/// Performs Doc render operations.
	/// </summary>
	[Description("Operation to render pages in a document.")]
	[Category("Component")]
	public sealed class RenderOperation : Operation {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] Abortable mAbortable;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] NRenderOpts mRenderOpts;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] Page mPage;
		[Description("RenderOperation constructor.")]
		[Category("Settings")]
		public RenderOperation(Doc doc) : base() {
			mAbortable = doc.mAbortable.MakeKid();
			mPage = doc.mObjects[doc.Page] as Page;
			mRenderOpts = default(NRenderOpts);
			// Runs before RenderInit, so the options taken next are built after the Rendering
			// metadata has been applied.
			doc.Rendering.ApplyMetadata();
			mRenderOpts = mPage.mIndirectObject.RenderInit();
			// Keeps the page reachable until RenderInit on its indirect object has returned.
			GC.KeepAlive(mPage);
		}
		[Description("RenderOperation destructor.")]
		[Category("Settings")]
		~RenderOperation() {
			Dispose(false);

		}
		[Description("Dispose of the Operation.")]
		[Category("Settings")]
		protected override void Dispose(Boolean disposing) {
			mAbortable.Finished();
			// Releases the native options made by RenderInit in the constructor.
			mRenderOpts.Delete();
			// Clears the field so it no longer holds the deleted options.
			mRenderOpts = default(NRenderOpts);
			// Managed references are dropped only on an explicit Dispose, because the finalizer
			// path must not touch other managed objects.
			if (disposing) {
				mPage = null;
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Renders the current page to a file.
		/// </summary>
		[Category("Operation")]
		[Description("Renders the current page in the document.")]
		public void Save(String path) {
			try {
				// Unlock sits in the finally block, so it runs even when the page check or the
				// render throws.
				mAbortable.Lock();
				ObjectSoup soup = mPage.mObjects;
				// A null soup means the parent Doc has been disposed, so there is nothing left to
				// render.
				if (soup == null)
					throw PDFException.Create("Page must belong to a parent Doc that has not been disposed.");
				CallbackData cbData = new CallbackData(this, soup);
				OperationSentry sentry = new OperationSentry(new OperationCallbackDelegate(cbData.Callback));
				// The doc's SaveAppend setting is passed through, so the native save follows the
				// same append mode as the document.
				sentry.RenderSave(mPage.mIndirectObject, mRenderOpts, path, mPage.Doc.mDoc.SaveAppend);
				// Keeps the callback data and its delegate reachable while native code may still
				// call back into it.
				cbData.KeepAlive();
				GC.KeepAlive(mPage);
			} finally {
				mAbortable.Unlock();
			}

		}
		/// <summary>
		/// Renders the current page to a stream.
		/// </summary>
		[Category("Operation")]
		[Description("Renders the current page in the document.")]
		public void Save(String name, Stream stream) {
			try {
				mAbortable.Lock();
				ObjectSoup soup = mPage.mObjects;
				if (soup == null)
					throw PDFException.Create("Page must belong to a parent Doc that has not been disposed.");
				CallbackData cbData = new CallbackData(this, soup);
				OperationSentry sentry = new OperationSentry(new OperationCallbackDelegate(cbData.Callback));
				sentry.RenderSave(mPage.mIndirectObject, mRenderOpts, name, stream, mPage.Doc.mDoc.SaveAppend);
				cbData.KeepAlive();
				GC.KeepAlive(mPage);
			} finally {
				mAbortable.Unlock();
			}

		}
		/// <summary>
		/// Renders the current page to a byte array.
		/// </summary>
		[Category("Operation")]
		[Description("Renders the current page in the document.")]
		public Byte[] GetData(String name) {
			try {
				mAbortable.Lock();
				ObjectSoup soup = mPage.mObjects;
				if (soup == null)
					throw PDFException.Create("Page must belong to a parent Doc that has not been disposed.");
				CallbackData cbData = new CallbackData(this, soup);
				OperationSentry sentry = new OperationSentry(new OperationCallbackDelegate(cbData.Callback));
				Byte[] obj = sentry.RenderGetData(mPage.mIndirectObject, mRenderOpts, name);
				cbData.KeepAlive();
				GC.KeepAlive(mPage);
				return obj;
			} finally {
				mAbortable.Unlock();
			}

		}
		/// <summary>
		/// Renders the current page to a bitmap.
		/// </summary>
		[Category("Operation")]
		[Description("Renders the current page in the document.")]
		public Bitmap GetBitmap() {
			try {
				mAbortable.Lock();
				ObjectSoup soup = mPage.mObjects;
				if (soup == null)
					throw PDFException.Create("Page must belong to a parent Doc that has not been disposed.");
				CallbackData cbData = new CallbackData(this, soup);
				OperationSentry sentry = new OperationSentry(new OperationCallbackDelegate(cbData.Callback));
				Bitmap obj = sentry.RenderGetBitmap(mPage.mIndirectObject, mRenderOpts);
				cbData.KeepAlive();
				GC.KeepAlive(mPage);
				return obj;
			} finally {
				mAbortable.Unlock();
			}
		}
	}
}
