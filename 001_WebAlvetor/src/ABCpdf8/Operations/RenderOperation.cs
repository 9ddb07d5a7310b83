/*
 * Renders one page of a document to a file, a stream, a byte array or a Bitmap. The constructor
 * captures the document's current page and builds native render options once. Each output method
 * then wraps the operation in callback data, hands a delegate to an OperationSentry and runs one
 * native render against that page and those options. Dispose deletes the options, so the output
 * methods work only between construction and disposal.
 */
namespace WebAlvetor.ABCpdf8.Operations {
	using System;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.IO;
	using WebAlvetor.ABCpdf8.Objects;
	using WebAlvetor.ABCpdf14.Internal;

	/// <summary>
	/// Operation to render pages in a document.
	/// </summary>
	[
	Category("Component"),
	Description("Operation to render pages in a document."),
	]
	public sealed class RenderOperation : Operation {
		/// <summary>
		/// RenderOperation constructor.
		/// </summary>
		[
		Category("Settings"),
		Description("RenderOperation constructor."),
		]
		public RenderOperation(Doc doc)
		{
			// The current page id must resolve to a Page. Otherwise the cast yields null and the
			// RenderInit call below throws.
			this.mPage = doc.mObjects[doc.Page] as Page;
            // Metadata is applied before RenderInit, so the render options are built from the
            // document's updated rendering state.
            doc.Rendering.ApplyMetadata();
			this.mRenderOpts = this.mPage.mIndirectObject.RenderInit();
			// Keeps the page reachable until the native init has returned, so its finalizer cannot
			// run during the call.
			System.GC.KeepAlive(this.mPage);
		}

		/// <summary>
		/// RenderOperation destructor.
		/// </summary>
		[
		Category("Settings"),
		Description("RenderOperation destructor."),
		]
		~RenderOperation()
		{
			this.Dispose(false);
		}

		/// <summary>
		/// Dispose of the Operation.
		/// </summary>
		[
		Category("Settings"),
		Description("Dispose of the Operation."),
		]
		protected override void Dispose(bool disposing) {
			// The native options are deleted on both the dispose and finalizer paths. They are
			// then reset to the default value so no stale handle is kept.
			this.mRenderOpts.Delete();
			this.mRenderOpts = default(NRenderOpts);
			// The page reference is cleared only when disposing, since a finalizer must not touch
			// other managed objects.
			if (disposing) {
				this.mPage = null;
			}
			base.Dispose(disposing);
		}

		 /// <summary>
		/// Renders the current page in the document.
		/// </summary>
		[
		Category("Operation"),
		Description("Renders the current page in the document."),
		]
		public void Save(string path) {
			ObjectSoup objectSoup = this.mPage.mObjects;
			// A page with no object soup cannot be rendered, so a PDFException is raised before
			// any native work starts.
			if (objectSoup == null) {
				throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512978040));
			}
			Operation.CallbackData callbackData = new Operation.CallbackData(this, objectSoup);
			OperationSentry operationSentry = new OperationSentry(new OperationCallbackDelegate(callbackData.Callback));
			// The output is written or appended according to the underlying document's SaveAppend
			// setting.
			operationSentry.RenderSave(this.mPage.mIndirectObject, this.mRenderOpts, path, this.mPage.Doc.mDoc.SaveAppend);
			// Keeps the callback data, and with it the delegate given to the sentry, alive until
			// the native render has returned.
			callbackData.KeepAlive();
			System.GC.KeepAlive(this.mPage);
		}

		 /// <summary>
		/// Renders the current page in the document.
		/// </summary>
		[
		Category("Operation"),
		Description("Renders the current page in the document."),
		]
		public void Save(string name, Stream stream) {
			ObjectSoup objectSoup = this.mPage.mObjects;
			if (objectSoup == null) {
				throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512978040));
			}
			Operation.CallbackData callbackData = new Operation.CallbackData(this, objectSoup);
			OperationSentry operationSentry = new OperationSentry(new OperationCallbackDelegate(callbackData.Callback));
			// Same sequence as the path overload, with the name passed along with the stream.
			operationSentry.RenderSave(this.mPage.mIndirectObject, this.mRenderOpts, name, stream, this.mPage.Doc.mDoc.SaveAppend);
			callbackData.KeepAlive();
			System.GC.KeepAlive(this.mPage);
		}

		 /// <summary>
		/// Renders the current page in the document.
		/// </summary>
		[
		Category("Operation"),
		Description("Renders the current page in the document."),
		]
		public byte[] GetData(string name) {
			ObjectSoup objectSoup = this.mPage.mObjects;
			if (objectSoup == null) {
				throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512978040));
			}
			Operation.CallbackData callbackData = new Operation.CallbackData(this, objectSoup);
			OperationSentry operationSentry = new OperationSentry(new OperationCallbackDelegate(callbackData.Callback));
			// Returns the rendered output as bytes instead of writing it anywhere.
			byte[] result = operationSentry.RenderGetData(this.mPage.mIndirectObject, this.mRenderOpts, name);
			callbackData.KeepAlive();
			System.GC.KeepAlive(this.mPage);
			return result;
		}

		 /// <summary>
		/// Renders the current page in the document.
		/// </summary>
		[
		Category("Operation"),
		Description("Renders the current page in the document."),
		]
		public System.Drawing.Bitmap GetBitmap() {
			ObjectSoup objectSoup = this.mPage.mObjects;
			if (objectSoup == null) {
				throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512978040));
			}
			Operation.CallbackData callbackData = new Operation.CallbackData(this, objectSoup);
			OperationSentry operationSentry = new OperationSentry(new OperationCallbackDelegate(callbackData.Callback));
			System.Drawing.Bitmap result = operationSentry.RenderGetBitmap(this.mPage.mIndirectObject, this.mRenderOpts);
			callbackData.KeepAlive();
			System.GC.KeepAlive(this.mPage);
			return result;
		}

		/// <summary>
		/// Created in the constructor and deleted in Dispose; every output method passes these
		/// options to the render.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private NRenderOpts mRenderOpts;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Page mPage;
	}
}
