/*
 * Renders one page of a document to a file, a stream, a byte array or a bitmap. The constructor
 * binds to the document's current page, applies the document's rendering metadata and then gets
 * native render options from the page's indirect object. Every output method reuses those options,
 * checks the page's object soup, and runs the render through an OperationSentry with a callback.
 * Dispose deletes the native options, and the finalizer calls it too.
 */
using System;
using System.IO;
using System.Drawing;

using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

using WebAlvetor.ABCpdf9.Atoms;
using WebAlvetor.ABCpdf9.Objects;
using WebAlvetor.ABCpdf9.Operations;
using System.ComponentModel;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf9.Operations {
	[Category("Component")]
	[Description("Operation to render pages in a document.")]
	public sealed class RenderOperation : Operation {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private NRenderOpts mOpts;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private Page mPage;
		
		[Category("Settings")]
		[Description("RenderOperation constructor.")]
		public RenderOperation(Doc doc){
			mPage = doc.mObjects[doc.Page] as Page;
			mOpts = default(NRenderOpts);
			doc.Rendering.ApplyMetadata();
			mOpts = mPage.mIndirectObject.RenderInit();
			GC.KeepAlive(mPage);
		}
		[Category("Settings")]
		[Description("RenderOperation destructor.")]
		~RenderOperation(){
			Dispose(false);
		}
		[Category("Settings")]
		[Description("Dispose of the Operation.")]
		protected override void Dispose(bool disposing){
			// Runs on both the explicit and the finalizer path, so the native options are released
			// even when Dispose is never called; the reset leaves the field without the deleted
			// options.
			mOpts.Delete();
			mOpts = default(NRenderOpts);
			// The managed reference is only dropped on the explicit path, since a finalizer should
			// not touch other managed objects.
			if(disposing){
				mPage = null;
			}	
			base.Dispose(disposing);
		}
		
		[Category("Operation")]
		[Description("Renders the current page in the document.")]
		public void Save(string path){
			ObjectSoup soup = mPage.mObjects;
			// A page whose object soup is null cannot be rendered, so the call fails with a
			// ReadyForOperation error before any native work.
			if(soup == null){
				throw PDFException.Create(Need.ReadyForOperation);
			}
			CallbackData cd = new CallbackData(this, soup);
			OperationSentry op =  new OperationSentry(new OperationCallbackDelegate(cd.Callback));	
			op.RenderSave(mPage.mIndirectObject, mOpts, path, mPage.Doc.mDoc.SaveAppend);
			// Keeps the callback data and the page reachable until the native render has returned,
			// so the garbage collector cannot reclaim them while the callback may still run.
			cd.KeepAlive();
			GC.KeepAlive(mPage);
		}

		[Category("Operation")]
		[Description("Renders the current page in the document.")]
		public void Save(string name, Stream stream){
			ObjectSoup soup = mPage.mObjects;
			if(soup == null){
				throw PDFException.Create(Need.ReadyForOperation);
			}
			CallbackData cd = new CallbackData(this, soup);
			OperationSentry op =  new OperationSentry(new OperationCallbackDelegate(cd.Callback));	
			op.RenderSave(mPage.mIndirectObject, mOpts, name, stream, mPage.Doc.mDoc.SaveAppend);
			cd.KeepAlive();
			GC.KeepAlive(mPage);
		}
		
		[Category("Operation")]
		[Description("Renders the current page in the document.")]
		public byte [] GetData(string name){
			ObjectSoup soup = mPage.mObjects;
			if(soup == null){
				throw PDFException.Create(Need.ReadyForOperation);
			}
			CallbackData cd = new CallbackData(this, soup);
			OperationSentry op =  new OperationSentry(new OperationCallbackDelegate(cd.Callback));	
			byte [] bytes = op.RenderGetData(mPage.mIndirectObject, mOpts, name);
			cd.KeepAlive();
			GC.KeepAlive(mPage);
			return bytes;
		}
		
		[Category("Operation")]
		[Description("Renders the current page in the document.")]
		public Bitmap GetBitmap(){
			ObjectSoup soup = mPage.mObjects;
			if(soup == null){
				throw PDFException.Create(Need.ReadyForOperation);
			}
			CallbackData cd = new CallbackData(this, soup);
			OperationSentry op =  new OperationSentry(new OperationCallbackDelegate(cd.Callback));	
			Bitmap bitmap = op.RenderGetBitmap(mPage.mIndirectObject, mOpts);
			cd.KeepAlive();
			GC.KeepAlive(mPage);
			return bitmap;
		}
	}
}
