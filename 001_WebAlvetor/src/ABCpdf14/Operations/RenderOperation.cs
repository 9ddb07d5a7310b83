/*
 * Renders the document's current page to a file, a stream, a byte array or a Bitmap. The
 * constructor takes a child Abortable from the document, finds the Page for doc.Page, applies the
 * rendering metadata and gets native render options from the page's RenderInit. Each output method
 * locks the Abortable, checks that the page still has an object soup, wires a CallbackData into an
 * OperationSentry and runs the render. It keeps the callback data and page alive until the render
 * returns and unlocks in a finally block. Dispose marks the Abortable finished and deletes the
 * options.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Operations
{
	/// <summary>
	/// Operation to render pages in a document.
	/// </summary>
	[Category("Component")]
	[Description("Operation to render pages in a document.")]
	public sealed class RenderOperation: Operation
	{
		#region Ctor

		/// <summary>
		/// RenderOperation constructor.
		/// </summary>
		[Category("Settings")]
		[Description("RenderOperation constructor.")]
		public RenderOperation( Doc doc ): base()
		{
			// The Lock and Unlock in each render method, and Finished in Dispose, all go through
			// this child of the document's Abortable.
			this.mAbortable = doc.mAbortable.MakeKid();

			// The `as` cast yields null if the object at doc.Page is not a Page. RenderInit below
			// would then throw NullReferenceException.
			this.mPage = doc.mObjects[doc.Page] as Page;
			this.mOpts = new NRenderOpts();

			// Metadata is applied to doc.Rendering before RenderInit builds the options from the
			// page.
			doc.Rendering.ApplyMetadata();
			this.mOpts = this.mPage.mIndirectObject.RenderInit();

			// Keeps mPage reachable until RenderInit on its indirect object has returned.
			GC.KeepAlive( this.mPage );
		}
		/// <summary>
		/// RenderOperation destructor.
		/// </summary>
		[Category("Settings")]
		[Description("RenderOperation destructor.")]
		~RenderOperation()
		{
			// The finalizer passes false, so mPage is left alone, but the Abortable is still
			// finished and the options are still deleted.
			Dispose( false );
		}
		/// <summary>
		/// Dispose of the Operation.
		/// </summary>
		[Category("Settings")]
		[Description("Dispose of the Operation.")]
		protected override void Dispose( bool disposing )
		{
			// After Delete, mOpts is replaced with a fresh NRenderOpts so the field no longer
			// holds the instance Delete was called on.
			this.mAbortable.Finished();
			this.mOpts.Delete();
			this.mOpts = new NRenderOpts();
			if ( disposing )
			{
				this.mPage = null;
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Methods

		/// <summary>
		/// Renders the current page in the document.
		/// </summary>
		[Category("Operation")]
		[Description("Renders the current page in the document.")]
		public void Save( string path )
		{
			// Lock sits inside the try, and Unlock runs in finally even when the null check or the
			// render throws.
			try
			{
				this.mAbortable.Lock();
				ObjectSoup os = this.mPage.mObjects;
				// A page whose mObjects is null throws before any callback or render is set up.
				if ( os == null )
				{
					throw PDFException.Create( am.bkj(1512978040) );
				}
				// The callback data holds this operation and the soup, and the sentry calls back
				// into cd.Callback while rendering.
				CallbackData cd = new CallbackData( this, os );
				OperationSentry cs = new OperationSentry( new OperationCallbackDelegate( cd.Callback ) );
				// The document's SaveAppend setting is passed straight through to the render.
				cs.RenderSave( this.mPage.mIndirectObject, this.mOpts, path, this.mPage.Doc.mDoc.SaveAppend );
				// These calls come after the render so that the callback target and the page
				// cannot be collected while the render is still running.
				cd.KeepAlive();
				GC.KeepAlive( this.mPage );
			}
			finally
			{
				this.mAbortable.Unlock();
			}
		}

		/// <summary>
		/// Renders the current page in the document.
		/// </summary>
		[Category("Operation")]
		[Description("Renders the current page in the document.")]
		public void Save( string name, Stream stream )
		{
			try
			{
				this.mAbortable.Lock();
				ObjectSoup os = this.mPage.mObjects;
				if ( os == null )
				{
					throw PDFException.Create( am.bkj(1512978040) );
				}
				CallbackData cd = new CallbackData( this, os );
				OperationSentry cs = new OperationSentry( new OperationCallbackDelegate( cd.Callback ) );
				// Same sequence as the path overload, writing under the given name to the caller's
				// stream.
				cs.RenderSave( this.mPage.mIndirectObject, this.mOpts, name, stream, this.mPage.Doc.mDoc.SaveAppend );
				cd.KeepAlive();
				GC.KeepAlive( this.mPage );
			}
			finally
			{
				this.mAbortable.Unlock();
			}
		}

		/// <summary>
		/// Renders the current page in the document.
		/// </summary>
		[Category("Operation")]
		[Description("Renders the current page in the document.")]
		public byte[] GetData( string name )
		{
			try
			{
				this.mAbortable.Lock();
				ObjectSoup os = this.mPage.mObjects;
				if ( os == null )
				{
					throw PDFException.Create( am.bkj(1512978040) );
				}
				CallbackData cd = new CallbackData( this, os );
				OperationSentry cs = new OperationSentry( new OperationCallbackDelegate( cd.Callback ) );
				// Returns the rendered bytes for the given name instead of writing them.
				byte[] result = cs.RenderGetData( this.mPage.mIndirectObject, this.mOpts, name );
				cd.KeepAlive();
				GC.KeepAlive( this.mPage );
				return result;
			}
			finally
			{
				this.mAbortable.Unlock();
			}
		}

		/// <summary>
		/// Renders the current page in the document.
		/// </summary>
		[Category("Operation")]
		[Description("Renders the current page in the document.")]
		public Bitmap GetBitmap()
		{
			try
			{
				this.mAbortable.Lock();
				ObjectSoup os = this.mPage.mObjects;
				if ( os == null )
				{
					throw PDFException.Create( am.bkj(1512978040) );
				}
				CallbackData cd = new CallbackData( this, os );
				OperationSentry cs = new OperationSentry( new OperationCallbackDelegate( cd.Callback ) );
				// Returns the render as a Bitmap, with no name or destination.
				Bitmap result = cs.RenderGetBitmap( this.mPage.mIndirectObject, this.mOpts );
				cd.KeepAlive();
				GC.KeepAlive( this.mPage );
				return result;
			}
			finally
			{
				this.mAbortable.Unlock();
			}
		}

		#endregion Methods

		#region Data

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private Abortable mAbortable;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private NRenderOpts mOpts;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private Page mPage;

		#endregion Data
	}
}
