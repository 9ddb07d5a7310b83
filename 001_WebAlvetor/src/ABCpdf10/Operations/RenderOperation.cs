using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.ComponentModel;

using WebAlvetor.ABCpdf10.Internal;
using WebAlvetor.ABCpdf10.Objects;

using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.IF;
using WebAlvetor.ABCpdf14.Internal;

using LocalStrings = WebAlvetor.ABCpdf14.Internal.LS;

namespace WebAlvetor.ABCpdf10.Operations {
	/// <summary>The RenderOperation class shows how an arbitrary page will be displayed in a target environment.</summary>
	[Category("Component"), Description("Operation to render pages in a document.")]
	public sealed class RenderOperation : Operation {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] Abortable abortable;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] NRenderOpts renderOpts;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] Page page;
		/// <summary>Operation constructor.</summary>
		/// <param name="doc">The document to operate on <see cref="Doc"/></param>
		[Category("Settings"), Description("RenderOperation constructor.")]
		public RenderOperation(Doc doc) {
			// A child abortable is taken from the document so that each render call can Lock and
			// Unlock it, and Dispose calls Finished on it.
			this.abortable = doc.mAbortable.MakeKid();
			// The page is fixed to the document's current page at construction; changing doc.Page
			// afterwards does not change what this operation renders.
			this.page = doc.mObjects[doc.Page] as Page;
			this.renderOpts = new NRenderOpts();
			// Metadata from the document's rendering settings is applied before RenderInit, so the
			// options created from the page include it.
			doc.Rendering.ApplyMetadata();
			this.renderOpts = page.mIndirectObject.RenderInit();
			// Keeps the page reachable until RenderInit has returned, since only its indirect
			// object is used in that call.
			GC.KeepAlive(page);
		}
		/// <summary>Destroys the object and frees implementation resources.</summary>
		[Category("Settings"), Description("RenderOperation destructor.")]
		~RenderOperation() { Dispose(false); }
		/// <summary>Releases the resources used by the object.</summary>
		/// <param name="disposing">This method is called from dispose</param>
		[Category("Settings"), Description("Dispose of the Operation.")]
		protected override void Dispose(bool disposing) {
			abortable.Finished();
			// The native render options are deleted and replaced with an empty instance, so a
			// second Dispose call, from Dispose and then the finalizer, deletes an empty object
			// rather than the same one twice.
			this.renderOpts.Delete();
			this.renderOpts = new NRenderOpts();
			// The page reference is cleared only when called from Dispose, not from the finalizer.
			if (disposing) this.page = null;
			base.Dispose(disposing);
		}
		/// <summary>Render the current page and save it to a file.</summary>
		/// <param name="path">The file name to save the page to.</param>
		[Category("Operation"), Description("Renders the current page in the document.")]
		public void Save(string path) {
			try {
				// The lock is released in the finally block, so it is dropped even when the render
				// throws or the object soup check fails.
				abortable.Lock();
				ObjectSoup objectSoup = this.page.mObjects;
				// A page with no object soup cannot be rendered, so this throws before any
				// callback or sentry is created.
				if (objectSoup == null) throw PDFException.Create(LocalStrings.bkj(1512978040));
				CallbackData meData = new CallbackData(this, objectSoup);
				OperationSentry opSentry = new OperationSentry(meData.Callback);
				opSentry.RenderSave(this.page.mIndirectObject, this.renderOpts, path, this.page.Doc.mDoc.SaveAppend);
				// The callback data and page are kept alive until the render has returned, since
				// the native render may call back into them while it runs.
				meData.KeepAlive();
				GC.KeepAlive(page);
			} finally {
				abortable.Unlock();
			}
		}
		/// <summary>Render the current page and save it to a stream.</summary>
		/// <param name="name">The name determining the output format.</param>
		/// <param name="stream">The stream to save the page to.</param>
		[Category("Operation"), Description("Renders the current page in the document.")]
		public void Save(string name, Stream stream) {
			try {
				abortable.Lock();
				ObjectSoup objectSoup = this.page.mObjects;
				if (objectSoup == null) throw PDFException.Create(LocalStrings.bkj(1512978040));
				CallbackData meData = new CallbackData(this, objectSoup);
				OperationSentry opSentry = new OperationSentry(meData.Callback);
				opSentry.RenderSave(this.page.mIndirectObject, this.renderOpts, name, stream, this.page.Doc.mDoc.SaveAppend);
				meData.KeepAlive();
				GC.KeepAlive(page);
			} finally {
				abortable.Unlock();
			}
		}
		/// <summary>Render the current page and return the rendered data.</summary>
		/// <param name="name">The name determining the output format.</param>
		[Category("Operation"), Description("Renders the current page in the document.")]
		public byte[] GetData(string name) {
			try {
				abortable.Lock();
				ObjectSoup objectSoup = this.page.mObjects;
				if (objectSoup == null) throw PDFException.Create(LocalStrings.bkj(1512978040));
				CallbackData meData = new CallbackData(this, objectSoup);
				OperationSentry opSentry = new OperationSentry(meData.Callback);
				byte [] rb = opSentry.RenderGetData(this.page.mIndirectObject, this.renderOpts, name);
				meData.KeepAlive();
				GC.KeepAlive(page);
				return rb;
			} finally {
				abortable.Unlock();
			}
		}
		/// <summary>Render the current page and return it as a bitmap.</summary>
		[Category("Operation"), Description("Renders the current page in the document.")]
		public Bitmap GetBitmap() {
			try {
				abortable.Lock();
				ObjectSoup objectSoup = this.page.mObjects;
				if (objectSoup == null) throw PDFException.Create(LocalStrings.bkj(1512978040));
				CallbackData meData = new CallbackData(this, objectSoup);
				OperationSentry opSentry = new OperationSentry(meData.Callback);
				Bitmap bm = opSentry.RenderGetBitmap(this.page.mIndirectObject, this.renderOpts);
				meData.KeepAlive();
				GC.KeepAlive(page);
				return bm;
			} finally {
				abortable.Unlock();
			}
		}
	}
}
