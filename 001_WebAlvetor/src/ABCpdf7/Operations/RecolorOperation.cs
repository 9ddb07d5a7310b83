/*
 * Recolors page content into a chosen destination color space by calling a native page method once
 * per page. Both page paths first make sure the destination color space is in the page's object
 * soup, taking its ID either from Add or from the object already there. They then build an options
 * string that carries a callback handle and the annotation setting. An OperationSentry wraps the
 * callback so that events raised during the native call come back to this operation, and the
 * sentry, callback data and page are kept reachable until the native calls return. The Doc
 * overload hands the catalog's page tree to the Pages overload.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf7.ColorSpaces;
using WebAlvetor.ABCpdf7.Objects;
using WebAlvetor.ABCpdf7.Operations;
using ColorSpace = WebAlvetor.ABCpdf7.Objects.ColorSpace;

namespace WebAlvetor.ABCpdf7.Operations
{
	/// <summary>
	/// Operation to recolor pages in a document.
	/// </summary>
	[Category("Component"), Description("Operation to recolor pages in a document.")]
	public sealed class RecolorOperation : Operation {
		
		/// <summary>
		/// RecolorOperation constructor.
		/// </summary>
		[Category("Settings"), Description("RecolorOperation constructor.")]
		public RecolorOperation() {
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether annotations are to be recolored.
		/// </summary>
		[Category("Settings"), Description("Gets or sets a value indicating whether annotations are to be recolored.")]
		public bool ConvertAnnotations { get { return mConvertAnnotations; } set { mConvertAnnotations = value; } }
	
		/// <summary>
		/// Gets or sets the destination ColorSpace.
		/// </summary>
		[Category("Settings"), Description("Gets or sets the destination ColorSpace.")]
		public ColorSpace DestinationColorSpace { get { return mDestinationColorSpace; } set { mDestinationColorSpace = value; } }
		
		/// <summary>
		/// Recolors a document.
		/// </summary>
		[Category("Operation"), Description("Recolors a document.")]
		public void Recolor(Doc doc) {
			// Starts from the root Pages node, so every descendant page in the catalog's tree is
			// recolored with one shared callback and options string.
			Recolor(doc.ObjectSoup.Catalog.Pages);
		}
		
		/// <summary>
		/// Recolors a page.
		/// </summary>
		[Category("Operation"), Description("Recolors a page.")]
		public void Recolor(Page page) {
			// Checked before the soup is touched, so no color space is added when the call is
			// bound to fail.
			if (mDestinationColorSpace == null) { throw PDFException.Create(am.bkj(1512987251)); }
			
			ObjectSoup soup = page.mObjects;
			if (soup == null) { throw PDFException.Create(am.bkj(1512978040)); }
			int colorSpace;
			// An object already in the soup is not added again; either way colorSpace ends up as
			// the object ID that the native method expects.
			if (!soup.Contains(mDestinationColorSpace)) {
				colorSpace = soup.Add(mDestinationColorSpace);
			} else {
				colorSpace = mDestinationColorSpace.ID;
			}
			
			int flags = GetRecolorFlags();
			
			CallbackData cbd = new CallbackData(this, soup);
			OperationSentry sentry = new OperationSentry(new OperationCallbackDelegate(cbd.Callback));
			string opts = EncodeOptions(sentry.GetCallbackDataString());
						
			page.mIndirectObject.InvokeMethod(XMethod.RecolorPage, colorSpace, flags, opts);
			
			// Keeping the sentry and callback data reachable until here stops the garbage
			// collector from reclaiming the delegate while native code may still call it.
			sentry.KeepAlive();
			cbd.KeepAlive();
			GC.KeepAlive(page);
		}
		
		/// <summary>
		/// Recolors the pages referenced by a Pages IndirectObjects.
		/// </summary>
		[Category("Operation"), Description("Recolors the pages referenced by a Pages IndirectObjects.")]
		public void Recolor(Pages pages) {
			if (mDestinationColorSpace == null) { throw PDFException.Create(am.bkj(1512987251)); }
			
			List<Page> thisIsPages = pages.GetDescendantPageList();
			
			// An empty page tree returns quietly, but only after the color space check above, so a
			// null destination still throws.
			if (thisIsPages.Count <= 0) {
				return;
			}
			
			// Every page is checked for a soup before any page is changed, so a missing soup fails
			// before any page of the tree has been recolored.
			for (int i = 0; i < thisIsPages.Count; i++) {
				Page page = thisIsPages[i];
				if (page.mObjects == null) { throw PDFException.Create(am.bkj(1512978040)); }
			}
			
			int flags = GetRecolorFlags();
			int colorSpace;
			
			CallbackData cbd = new CallbackData(this);
			OperationSentry sentry = new OperationSentry(new OperationCallbackDelegate(cbd.Callback));
			string opts = EncodeOptions(sentry.GetCallbackDataString());
			
			colorSpace =  0;
			for (int i = 0; i < thisIsPages.Count; i++) {
				Page page = thisIsPages[i];
				ObjectSoup soup = page.mObjects;
				// The color space ID is resolved only for the first page and then reused for the
				// rest; cbd is pointed at each page's soup so that callbacks resolve objects
				// against that page.
				if (colorSpace == 0) {
					if (!soup.Contains(mDestinationColorSpace)) {
						colorSpace = soup.Add(mDestinationColorSpace);
					} else {
						colorSpace = mDestinationColorSpace.ID;
					}
				}
				cbd.SetSoup(soup);
				
				page.mIndirectObject.InvokeMethod(XMethod.RecolorPage, colorSpace, flags, opts);
				GC.KeepAlive(page);
			}
			
			sentry.KeepAlive();
			cbd.KeepAlive();
		}
		
		private string EncodeOptions(string _cbs) {
			// Only the callback string and the annotation flag carry values; every other parameter
			// is passed as null, zero or false.
			return WebAlvetor.ABCpdf14.Operations.RecolorOperation.EncodeParameters(null, null, null, null, 0, 0, _cbs, 0, 0, mConvertAnnotations, false);
		}
		
		private int GetRecolorFlags() {
			return WebAlvetor.ABCpdf14.Operations.RecolorOperation.GetFlags(false);
		}
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ColorSpace mDestinationColorSpace = null;
		/// <summary>
		/// Defaults to true, so annotations are recolored unless this is turned off.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mConvertAnnotations = true;
	}
}
