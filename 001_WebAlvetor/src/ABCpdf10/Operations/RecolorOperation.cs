using System.ComponentModel;
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf10.Objects;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Operations;

namespace WebAlvetor.ABCpdf10.Operations
{
	/// <summary>
	///	<p>Recolors a document, page or Pages branch with a new color space.</p>
	/// </summary>

	/// <exclude />
	[Category("Component")]
	[Description("Operation to recolor pages in a document.")]
	public sealed class RecolorOperation : Operation {
		[DebuggerBrowsable( DebuggerBrowsableState.Never )] private ColorSpace _destinationColorSpace;
		/// <summary>
		/// These defaults apply until a setter is called: annotations are converted, 64 samples are
		/// used, the intent is relative colorimetric, and content may override that intent.
		/// </summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )] private bool _convertAnnotations = true;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )] private int _type0SampleCount = 64;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )] private RenderingIntent _renderingIntent = RenderingIntent.RelativeColorimetric;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )] private bool _allowIntentChanges = true;

		/// <summary>
		///		<p>
		///			RecolorOperation constructor.
		///		</p>
		/// </summary>
		[Category("Settings")]
		[Description("RecolorOperation constructor.")]
		public RecolorOperation() {
		}
		/// <summary>
		/// <p>Gets or sets a value indicating whether annotations are to be recolored.</p>
		/// </summary>
		[Category("Settings")]
		[Description("Gets or sets a value indicating whether annotations are to be recolored.")]
		public bool ConvertAnnotations {
			 get { return _convertAnnotations; }
			 set { _convertAnnotations = value; }
		}

		/// <summary>
		/// <p>Gets or sets the number of type0 function samples to generate (between 64 and 1000).</p>
		/// </summary>
		[Category("Settings")]
		[Description("Gets or sets the number of type0 function samples to generate (between 64 and 1000).")]
		public int Type0SampleCount {
			 get { return _type0SampleCount; }
			 // The value is clamped rather than rejected. For example, 20 becomes 64, 5000 becomes
			 // 1000, and 500 is kept.
			 set { _type0SampleCount = Math.Max( 64, Math.Min( value, 1000 ) ); }
		}
		/// <summary>
		///		<p>
		///			Gets or sets the destination ColorSpace.
		///		</p>
		/// </summary>

   		[Category("Settings")]
		[Description("Gets or sets the destination ColorSpace.")]
		public ColorSpace DestinationColorSpace {
			 get { return _destinationColorSpace; }
			 set { _destinationColorSpace = value; }
		}
		/// <summary>
		/// <p>Gets or sets the default rendering intent.</p>
		/// </summary>
		[Category("Settings")]
		[Description("Gets or sets the default rendering intent.")]
		public RenderingIntent RenderingIntent {
			 get { return _renderingIntent; }
			 set { _renderingIntent = value; }
		}
		/// <summary>
		/// <p>Gets or sets a value which determines if content in the PDF is allowed to override the default rendering intent.</p>
		/// </summary>
		[Category("Settings")]
		[Description("Gets or sets a value which determines if content in the PDF is allowed to override the default rendering intent.")]
		public bool AllowIntentChanges {
			 get { return _allowIntentChanges; }
			 set { _allowIntentChanges = value; }
		}

		/// <summary>
		///		<p>
		///			Recolors a document.
		///		</p>
		/// </summary>
		/// <param name="doc">
		///			Doc to be recolored.
		/// </param>
		[Category("Operation")]
		[Description("Recolors a document.")]
		public void Recolor( Doc doc ) {
			// A whole document is recolored through the Pages overload, starting at the catalog's
			// page tree root.
			Recolor( doc.ObjectSoup.Catalog.Pages );
		}
		/// <summary>
		///		<p>
		///			Recolors a page.
		///		</p>
		/// </summary>
		/// <param name="page">
		///			Page to be recolored.
		/// </param>
		[Category("Operation")]
		[Description("Recolors a page.")]
		public void Recolor( Page page ) {
			// The destination color space must be set before any recoloring. This check runs
			// before the page's soup is examined.
			if( _destinationColorSpace == null ) {
				throw WebAlvetor.ABCpdf14.PDFException.Create(53946);
			}
			ObjectSoup objectSoup=page.mObjects;
			if( objectSoup == null ) {
				throw WebAlvetor.ABCpdf14.PDFException.Create(53936);
			}
			int dstCSObjID;
			// The destination color space is added to the page's soup only if it is absent.
			// Otherwise its existing ID is reused, so it is never added twice.
			if( !objectSoup.Contains( _destinationColorSpace ) ) {
				dstCSObjID = objectSoup.Add( _destinationColorSpace );
			} else {
				dstCSObjID = _destinationColorSpace.ID;
			}
			int flags=GetOperationFlags();
			Operation.CallbackData cc_do_data=new Operation.CallbackData(this,objectSoup);
			OperationSentry myOperationSentry=new OperationSentry(new OperationCallbackDelegate(cc_do_data.Callback));
			string op;
			// Parameters are encoded on each call, so they pick up the current settings together
			// with the callback data string.
			op=GetParameters(myOperationSentry.GetCallbackDataString());
			page.mIndirectObject.InvokeMethod(XMethod.RecolorPage,dstCSObjID,flags,op);
			// These keep the sentry, the callback data and the page reachable until after the page
			// recolor call returns. Without them the delegate could be collected while it is still
			// in use.
			myOperationSentry.KeepAlive();
			cc_do_data.KeepAlive();
			GC.KeepAlive( page );
		}
		/// <summary>
		///		<p>
		///			Recolors the pages referenced by a Pages IndirectObjects.
		///		</p>
		/// </summary>
		/// <param name="pages">
		///			Parent Pages IndirectObject to be recolored.
		/// </param>
		[Category("Operation")]
		[Description("Recolors the pages referenced by a Pages IndirectObjects.")]
		public void Recolor( Pages pages ) {
			if( _destinationColorSpace == null ) {
				throw WebAlvetor.ABCpdf14.PDFException.Create(53946);
			}
			int dstCSObjID;
			// The descendants are collected before any work starts. An empty branch returns
			// without error, but only after the destination has been checked.
			System.Collections.Generic.List<Page> pgList=pages.GetDescendantPageList();
			if(pgList.Count <= 0 ) {
				return;
			}
			// Every page is validated before any page is recolored. A page with no soup therefore
			// throws before anything has changed.
			foreach( Page page in pgList ) {
				if( page.mObjects == null ) {
					throw WebAlvetor.ABCpdf14.PDFException.Create(53936);
				}
			}
			int flags=GetOperationFlags();
			Operation.CallbackData cc_do_data=new Operation.CallbackData(this);
			OperationSentry myOperationSentry=new OperationSentry(new OperationCallbackDelegate(cc_do_data.Callback));
			string cbdata=myOperationSentry.GetCallbackDataString();
			dstCSObjID=0;
			foreach( Page page in pgList ) {
				ObjectSoup objectSoup=page.mObjects;
				// The destination ID is resolved once, from the first page's soup. Every later
				// page is passed that same ID.
				if( dstCSObjID == 0 ) {
					if( !objectSoup.Contains( _destinationColorSpace ) ) {
						dstCSObjID=objectSoup.Add( _destinationColorSpace );
					} else {
						dstCSObjID=_destinationColorSpace.ID;
					}
				}
				// The shared callback data is re-pointed at each page's soup before that page is
				// processed.
				cc_do_data.SetSoup(objectSoup);
				string op;
				// The callback data string is built once and reused, while the parameters are
				// re-encoded for each page.
				op=GetParameters(cbdata);
				page.mIndirectObject.InvokeMethod(XMethod.RecolorPage,dstCSObjID,flags,op);
				GC.KeepAlive(page);
			}
			myOperationSentry.KeepAlive();
			cc_do_data.KeepAlive();
		}

		private string GetParameters(string data) {
			return WebAlvetor.ABCpdf14.Operations.RecolorOperation.EncodeParameters(null,null,null,null,
			(int)_renderingIntent,0,
			data,
			_type0SampleCount,
			0,
			_convertAnnotations,
			_allowIntentChanges);
		}
		private int GetOperationFlags() {
			// The flags always come from GetFlags with false, whatever the settings are.
			return WebAlvetor.ABCpdf14.Operations.RecolorOperation.GetFlags(false);
		}
	}
}
