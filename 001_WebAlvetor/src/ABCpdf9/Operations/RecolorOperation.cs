/*
 * Converts the colors of pages to a destination ColorSpace. The ColorSpace is added to the page's
 * object soup if it is not already there, and its ID is passed to the RecolorPage method on the
 * page object. A CallbackData and OperationSentry pair supplies a callback string that goes into
 * the encoded call parameters. Both are kept alive until after the invoke calls. A document is
 * recolored through its catalog's Pages, which handles each descendant page in turn.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf9.Objects;

namespace WebAlvetor.ABCpdf9.Operations
{
	/// <summary>
	/// Provides the ability to recolor pages in a document.
	/// </summary>
	[Category("Component"), Description("Operation to recolor pages in a document.")]
	public sealed class RecolorOperation : Operation
	{
		/// <summary>
		/// RecolorOperation constructor.
		/// </summary>
		[Category("Settings"), Description("RecolorOperation constructor.")]
		public RecolorOperation() { }

		/// <summary>
		/// Gets or sets the destination ColorSpace.
		/// </summary>
		[Category("Settings"), Description("Gets or sets the destination ColorSpace.")]
		public ColorSpace DestinationColorSpace { get { return mDestColorSpace; } set { mDestColorSpace = value; } }
		/// <summary>
		/// Must be set before any Recolor call; a null value throws.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ColorSpace mDestColorSpace;

		/// <summary>
		/// Gets or sets a value indicating whether annotations are to be recolored.
		/// </summary>
		[Category("Settings"), Description("Gets or sets a value indicating whether annotations are to be recolored.")]
		public bool ConvertAnnotations { get { return mbConvertAnno; } set { mbConvertAnno = value; } }
		/// <summary>
		/// Defaults to true and reaches the call only through GetCallData.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mbConvertAnno = true;

		/// <summary>
		/// Recolors a document.
		/// </summary>
		[Category("Operation")]
		[Description("Recolors a document.")]
		public void Recolor(Doc doc)
		{
			// Recolors every page under the catalog's page tree by delegating to the Pages
			// overload.
			Recolor(doc.ObjectSoup.Catalog.Pages);
		}

		/// <summary>
		/// Recolors a page.
		/// </summary>
		[Category("Operation")]
		[Description("Recolors a page.")]
		public void Recolor(Page page)
		{
			if (mDestColorSpace == null)
				throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512987251));
			ObjectSoup soup = page.mObjects;
			if (soup == null)
				throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512978040));
			int destColorSpaceID;
			// Add returns the ID assigned in this soup; an object already there is used by its
			// existing ID.
			if (!soup.Contains(mDestColorSpace))
				destColorSpaceID = soup.Add(mDestColorSpace);
			else
				destColorSpaceID = mDestColorSpace.ID;
			int flags = GetCallFlags();
			CallbackData data = new CallbackData(this, soup);
			OperationSentry sentry = new OperationSentry(data.Callback);
			string callbackData = GetCallData(sentry.GetCallbackDataString());
			page.mIndirectObject.InvokeMethod(XMethod.RecolorPage, destColorSpaceID, flags, callbackData);
			// These calls sit after the invoke so the callback objects and the page stay reachable
			// for the whole call.
			sentry.KeepAlive();
			data.KeepAlive();
			GC.KeepAlive(page);
		}
		
		/// <summary>
		/// Recolors the pages referenced by a Pages IndirectObjects.
		/// </summary>
		[Category("Operation")]
		[Description("Recolors the pages referenced by a Pages IndirectObjects.")]
		public void Recolor(Pages pages)
		{
			if (mDestColorSpace == null)
				throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512987251));
			// The ColorSpace check runs first, so a null ColorSpace throws even when there are no
			// pages.
			System.Collections.Generic.List<Page> pageList = pages.GetDescendantPageList();
			if (pageList.Count <= 0)
				return;
			// Checks every page before recoloring any of them, so a page without a soup aborts the
			// whole call with no page changed.
			foreach (Page page in pageList)
			{
				if (page.mObjects == null)
					throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512978040));
			}
			int flags = GetCallFlags();
			CallbackData data = new CallbackData(this);
			OperationSentry sentry = new OperationSentry(data.Callback);
			string callbackData = GetCallData(sentry.GetCallbackDataString());
			// Zero means not yet resolved. The ID is resolved through the first page's soup and
			// reused for all later pages.
			int destColorSpaceID = 0;
			foreach (Page page in pageList)
			{
				ObjectSoup soup = page.mObjects;
				if (destColorSpaceID == 0)
				{
					if (!soup.Contains(mDestColorSpace))
						destColorSpaceID = soup.Add(mDestColorSpace);
					else
						destColorSpaceID = mDestColorSpace.ID;
				}
				// Points the callback data at the current page's soup before each invoke.
				data.SetSoup(soup);
				page.mIndirectObject.InvokeMethod(XMethod.RecolorPage, destColorSpaceID, flags, callbackData);
				GC.KeepAlive(page);
			}
			sentry.KeepAlive();
			data.KeepAlive();
		}

		private string GetCallData(string cbData)
		{
			// Only the callback string and ConvertAnnotations vary here; every other argument is
			// fixed.
			return EncodeParameters(null, null, null, null, 0, 0, cbData, 0, 0, mbConvertAnno, false);
		}

		private int GetCallFlags()
		{
			// Takes the flags from the base Operation, passing false.
			return GetFlags(false);
		}
	}
}
