/*
 * Renders one page to a file, a stream, a byte array or a Bitmap; the page is fixed at
 * construction as the document's current page. The constructor creates native render options for
 * that page. Each render call passes those options through an OperationSentry, together with
 * callback data bound to the page's object soup. Dispose deletes the native options, and the
 * finalizer routes through the same Dispose path.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf7.Objects;
using WebAlvetor.ABCpdf7.Operations;

namespace WebAlvetor.ABCpdf7.Operations
{
	/// <summary>
	/// Operation to render pages in a document.
	/// </summary>
	[Category("Component"), Description("Operation to render pages in a document.")]
	public sealed class RenderOperation : Operation {
		
		/// <summary>
		/// RenderOperation constructor.
		/// </summary>
		[Category("Settings"), Description("RenderOperation constructor.")]
		public RenderOperation(Doc doc) {
			// Uses the document's current page at construction time, so later changes to doc.Page
			// do not affect this operation. If that object is not a Page, the cast gives null and
			// the next line throws.
			mPage = doc.mObjects[doc.Page] as Page;
			mRenderOpts = mPage.mIndirectObject.RenderInit();
			GC.KeepAlive(mPage);
		}
		
		/// <summary>
		/// RenderOperation destructor.
		/// </summary>
		[Category("Settings"), Description("RenderOperation destructor.")]
		~RenderOperation() {
			Dispose(false);
		}
		
		/// <summary>
		/// Dispose of the Operation.
		/// </summary>
		[Category("Settings"), Description("Dispose of the Operation.")]
		protected override void Dispose(bool disposing) {
			// The deleted options are replaced with a fresh instance, so a later Dispose, such as
			// from the finalizer, deletes that fresh object rather than the already deleted one.
			mRenderOpts.Delete();
			mRenderOpts = new NRenderOpts();
			// The page reference is cleared only on explicit disposal; the finalizer path leaves
			// other managed objects alone.
			if (disposing) {
				mPage = null;
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// Renders the current page in the document.
		/// </summary>
		[Category("Operation"), Description("Renders the current page in the document.")]
		public void Save(string path) {
			ObjectSoup soup = mPage.mObjects;
			if (soup == null) { throw PDFException.Create(am.bkj(1512978040)); }
			
			CallbackData cbd = new CallbackData(this, soup);
			OperationSentry sentry = new OperationSentry(new OperationCallbackDelegate(cbd.Callback));
			
			// Whether output is appended follows the owning document's SaveAppend setting.
			sentry.RenderSave(mPage.mIndirectObject, mRenderOpts, path, mPage.Doc.mDoc.SaveAppend);
			
			// Keeping cbd alive until the render returns keeps the callback target reachable while
			// native code may call back into it.
			cbd.KeepAlive();
			GC.KeepAlive(mPage);
		}
		
		/// <summary>
		/// Renders the current page in the document.
		/// </summary>
		[Category("Operation"), Description("Renders the current page in the document.")]
		public void Save(string name, Stream stream) {
			ObjectSoup soup = mPage.mObjects;
			if (soup == null) { throw PDFException.Create(am.bkj(1512978040)); }
			
			CallbackData cbd = new CallbackData(this, soup);
			OperationSentry sentry = new OperationSentry(new OperationCallbackDelegate(cbd.Callback));
			
			sentry.RenderSave(mPage.mIndirectObject, mRenderOpts, name, stream, mPage.Doc.mDoc.SaveAppend);
			
			cbd.KeepAlive();
			GC.KeepAlive(mPage);
		}
		
		/// <summary>
		/// Renders the current page in the document.
		/// </summary>
		[Category("Operation"), Description("Renders the current page in the document.")]
		public byte[] GetData(string name) {
			ObjectSoup soup = mPage.mObjects;
			if (soup == null) { throw PDFException.Create(am.bkj(1512978040)); }
			
			CallbackData cbd = new CallbackData(this, soup);
			OperationSentry sentry = new OperationSentry(new OperationCallbackDelegate(cbd.Callback));
			
			// The name is passed to the sentry together with the same page and options that the
			// Save and GetBitmap methods use.
			byte[] imageArray = sentry.RenderGetData(mPage.mIndirectObject, mRenderOpts, name);
			
			cbd.KeepAlive();
			GC.KeepAlive(mPage);
			
			return imageArray;
		}
		
		/// <summary>
		/// Renders the current page in the document.
		/// </summary>
		[Category("Operation"), Description("Renders the current page in the document.")]
		public Bitmap GetBitmap() {
			ObjectSoup soup = mPage.mObjects;
			if (soup == null) { throw PDFException.Create(am.bkj(1512978040)); }
			
			CallbackData cbd = new CallbackData(this, soup);
			OperationSentry sentry = new OperationSentry(new OperationCallbackDelegate(cbd.Callback));
			
			Bitmap bitmap = sentry.RenderGetBitmap(mPage.mIndirectObject, mRenderOpts);
			
			cbd.KeepAlive();
			GC.KeepAlive(mPage);
			
			return bitmap;
		}
		
		/// <summary>
		/// Starts as an empty instance, is replaced by the options from RenderInit in the
		/// constructor, and is then shared by every render call.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private NRenderOpts mRenderOpts = new NRenderOpts();
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Page mPage = null;
	}
}
