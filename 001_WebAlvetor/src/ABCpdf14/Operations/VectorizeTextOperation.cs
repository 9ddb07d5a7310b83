/*
 * Runs a text-vectorizing native method on PDF pages and lets managed handlers watch, and cancel,
 * each object it touches. The public Vectorize overloads go from a document to its page tree to
 * single pages. Each builds a CallbackDataVec holding this operation and an object soup, wraps its
 * VTCallback in a CallSentry, and passes the sentry's callback string to InvokeMethod. During that
 * call, VTCallback turns native parameter blocks into ProcessingObject events and writes the
 * cancel result back. KeepAlive calls after InvokeMethod keep the delegate, its data and the page
 * reachable until the native work has returned.
 */
namespace WebAlvetor.ABCpdf14.Operations;

using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;

[System.ComponentModel.Category( "Component" )]
[System.ComponentModel.Description( "Operation to vectorize the text in a document." )]
public sealed class
VectorizeTextOperation
:
Operation
{
#region Constructor-Destructor

	[System.ComponentModel.Category( "Settings" )]
	[System.ComponentModel.Description( "VectorizeTextOp constructor." )]
	public
	VectorizeTextOperation
	(
	)
	:
	base()
	{
	}

	[System.ComponentModel.Category( "Settings" )]
	[System.ComponentModel.Description( "VectorizeTextOp destructor." )]
	~VectorizeTextOperation
	(
	)
	{
		// Runs the shared Dispose(bool) with disposing false, as the finalizer path.
		this.Dispose( false );
	}

#endregion

#region Dispose

	[System.ComponentModel.Category( "Settings" )]
	[System.ComponentModel.Description( "Dispose of the Operation." )]
	protected 
	override
	void 
	Dispose
	( 
		bool disposing
	)
	{
		base.Dispose( disposing );
	}

#endregion

#region  Vectorize

	[System.ComponentModel.Category( "Operation" )]
	[System.ComponentModel.Description( "Vectorize the fonts on all the pages of this document." )]
	public
	void
	Vectorize
	(
		Doc doc
	)
	{
		// Starts from the catalog's root page tree, so every page that GetDescendantPageList
		// reaches in the Pages overload is processed.
		this.Vectorize( doc.ObjectSoup.Catalog.Pages );
	}

	[System.ComponentModel.Category( "Operation" )]
	[System.ComponentModel.Description( "Vectorize the fonts on this page." )]
	public 
	void
	Vectorize
	(
		WebAlvetor.ABCpdf14.Objects.Page page
	)
	{
		ObjectSoup soup = page.mObjects;
		// A page with no object soup cannot resolve callback ids, so it is rejected before any
		// native work starts.
		if ( soup == null )
		{
			throw PDFException.Create( am.bkj( 1512978040 ) );
		}

		// The callback resolves ids against this page's own soup.
		CallbackDataVec callbackData = new CallbackDataVec
		(
			this, 
			soup
		);

		CallSentry cs = new CallSentry
		(
			new ManagedDelegate( callbackData.VTCallback )
		);
		// The native method finds the callback through this string, so the sentry that owns the
		// delegate must stay reachable for the whole InvokeMethod call.
		string str2 = cs.GetCallbackDataString();
		page.mIndirectObject.InvokeMethod
		(
			XMethod.VectorizeText, 
			0, 
			1, 
			str2
		);

		// Without these, the GC could collect the sentry, the callback data or the page once their
		// last managed use has passed, while native code may still call back into them.
		cs.KeepAlive();
		callbackData.KeepAlive();
		System.GC.KeepAlive( page );
	}

	[System.ComponentModel.Category( "Operation" )]
	[System.ComponentModel.Description( "Vectorizes the pages referenced by a Pages IndirectObjects." )]
	public 
	void
	Vectorize
	(
		WebAlvetor.ABCpdf14.Objects.Pages pages
	)
	{
		List<WebAlvetor.ABCpdf14.Objects.Page> list = pages.GetDescendantPageList();
		// An empty page tree is a no-op, and no sentry or callback is created.
		if ( list.Count <= 0 )
		{
			return;
		}

		// prepare ...
		foreach ( WebAlvetor.ABCpdf14.Objects.Page pg in list )
		{
			// Every page is checked before any is processed, so a page without a soup throws
			// before the first page is changed.
			if(  pg.mObjects == null  )
			{
				throw PDFException.Create( am.bkj( 1512978040 ) );
			}
		}

		// Passed as the third InvokeMethod argument for every page, the same value the single-page
		// overload passes.
		int toBeProcessed = 1;
		// One callback object serves every page in the loop and looks up ids in the Pages node's
		// soup.
		CallbackDataVec callbackData = new CallbackDataVec
		(
			this, 
			pages.mObjects
		);

		CallSentry callSentry = new CallSentry
		(
			new ManagedDelegate( callbackData.VTCallback )
		);
		string str2 = callSentry.GetCallbackDataString();
		// process ...
		foreach ( WebAlvetor.ABCpdf14.Objects.Page pg in list )
		{
			pg.mIndirectObject.InvokeMethod
			(
				XMethod.VectorizeText, 
				0, 
				toBeProcessed,
				str2
			);
			// required so the GarbageCollector doesn't collect too early
			System.GC.KeepAlive( pg );
		}

		// Kept alive after the loop so the shared delegate survives all the per-page native calls.
		callSentry.KeepAlive();
		callbackData.KeepAlive();
	}
#endregion

#region CallbackVec


	internal 
	class
	CallbackDataVec
	{
	#region Constructor

		/// <summary>
		/// The operation whose ProcessingObject event is raised for each callback.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )]
		protected Operation _processor = null;
		/// <summary>
		/// Soup that turns callback ids into IndirectObjects; when it is null, events carry a null
		/// item.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )]
		protected ObjectSoup _soup = null;

		public 
		CallbackDataVec
		(
			Operation processor, 
			ObjectSoup soup
		)
		{
			_processor = processor;
			_soup = soup;
		}
	#endregion

	#region OperationCallbackParams

		private 
		static
		ProcessingInfo 
		CreateProcessingInfo
		(
			ref OperationCallbackParams callbackParams
		)
		{
			// The native event code is cast straight to ProcessingSourceType, so the two numbering
			// schemes must match.
			ProcessingInfo info = new ProcessingInfo( (ProcessingSourceType)( callbackParams.EventType ) );
			callbackParams.CopyToInfo( info );
			return info;
		}
	#endregion

	#region SetSoup

		public 
		void
		SetSoup
		(
			ObjectSoup soup
		)
		{
			_soup = soup;
		}
	#endregion

	#region VectorizeTextCallback

		public 
		virtual
		void
		VTCallback
		( 
			IntPtr data, 
			IntPtr parameters 
		)
		{
			// With no subscribers nothing is read or written back, so the native side sees its
			// parameter block unchanged.
			if( this._processor.HasProcessingObjectEvent )
			{
				IndirectObject item = null;
				OperationCallbackParams callbackParams = (OperationCallbackParams)SafeUtils.Marshal_PtrToStructure( parameters, typeof( OperationCallbackParams ) );
				// An id of 0 skips the lookup, and the event then carries a null item.
				if ( ( callbackParams.Id != 0 ) && ( this._soup != null ) )
				{
					item = this._soup[ callbackParams.Id ];
				}
				ProcessingInfo info2 = CreateProcessingInfo( ref callbackParams );
				ProcessingObjectEventArgs e = new ProcessingObjectEventArgs
				(
					item,
					info2
				);
				this._processor.OnProcessingObject( e );
				// Cancel from the handlers becomes Handled, and the struct is copied back into the
				// same native memory so the native method can read it.
				callbackParams.Handled = e.Cancel;
				SafeUtils.Marshal_StructureToPtr( callbackParams, parameters, true );
			}
		}
	#endregion

		public 
		void
		KeepAlive
		(
		)
		{
			System.GC.KeepAlive( this._processor );
			System.GC.KeepAlive( this._soup );
		}
	}
#endregion

}
