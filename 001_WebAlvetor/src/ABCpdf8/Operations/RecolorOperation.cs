/*
 * RecolorOperation converts pages to DestinationColorSpace. First it makes sure the color space is
 * in the page's object soup and gets its ID. It then combines that ID with a flags value and an
 * encoded settings string, which includes callback data from an OperationSentry. It then invokes
 * the native RecolorPage method on each page's indirect object. The Doc overload passes the
 * catalog's Pages to the Pages overload, which handles every descendant page with one set of
 * callback objects.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf8.Objects;
namespace WebAlvetor.ABCpdf8.Operations {
	/// <include file='ABCpdfNET_Comments.xml' path='ABCpdfNET/RecolorOperation/class[@name="RecolorOperation"]/doc/*'/>
	[Category("Component"), Description("Operation to recolor pages in a document.")]
	public sealed class RecolorOperation : Operation {
		/// <include file='ABCpdfNET_Comments.xml' path='ABCpdfNET/RecolorOperation/ctor[@name="RecolorOperation()"]/doc/*'/>
		[Category("Settings"), Description("RecolorOperation constructor.")]
		public RecolorOperation() {}

		/// <include file='ABCpdfNET_Comments.xml' path='ABCpdfNET/RecolorOperation/prop[@name="ConvertAnnotations"]/doc/*'/>
		[Category("Settings"), Description("Gets or sets a value indicating whether annotations are to be recolored.")]
		public bool ConvertAnnotations { get { return mConvertAnnotations; } set { mConvertAnnotations = value; } }

		/// <include file='ABCpdfNET_Comments.xml' path='ABCpdfNET/RecolorOperation/prop[@name="DestinationColorSpace"]/doc/*'/>
		[Category("Settings"), Description("Gets or sets the destination ColorSpace.")]
		public ColorSpace DestinationColorSpace { get { return mDestinationColorSpace; } set { mDestinationColorSpace = value; } }

		/// <include file='ABCpdfNET_Comments.xml' path='ABCpdfNET/RecolorOperation/method[@name="Recolor(Doc)"]/doc/*'/>
		[Category("Operation"), Description("Recolors a document.")]
		public void Recolor(Doc doc) { Recolor(doc.ObjectSoup.Catalog.Pages); }

		/// <include file='ABCpdfNET_Comments.xml' path='ABCpdfNET/RecolorOperation/method[@name="Recolor(Page)"]/doc/*'/>
		[Category("Operation"), Description("Recolors a page.")]
		public void Recolor(Page page) {
			// Checked before anything else, so a failure leaves the soup unchanged.
			if (mDestinationColorSpace == null) throw PDFException.Create("noColorspace");
			ObjectSoup soup = page.mObjects; if (soup == null) throw PDFException.Create("needSoup");
			// Reuses the color space's existing ID when the soup already holds it. Otherwise it is
			// added, and the ID returned by Add is used.
			int printerColorID = soup.Contains(mDestinationColorSpace) ? mDestinationColorSpace.ID : soup.Add(mDestinationColorSpace);
			int flags = GetSettingsFlags();
			CallbackData cd = new CallbackData(this, soup);
			// The sentry wraps cd.Callback. Its callback-data string is encoded into the settings,
			// so native code can call back into this operation while the page is being recolored.
			OperationSentry ocs = new OperationSentry(cd.Callback);
			string settings = GetSettings(ocs.GetCallbackDataString());
			page.mIndirectObject.InvokeMethod(XMethod.RecolorPage, printerColorID, flags, settings);
			// Keeps the sentry, the callback data and the page reachable until InvokeMethod has
			// returned.
			ocs.KeepAlive(); cd.KeepAlive(); GC.KeepAlive(page);
		}

		/// <include file='ABCpdfNET_Comments.xml' path='ABCpdfNET/RecolorOperation/method[@name="Recolor(Pages)"]/doc/*'/>
		[Category("Operation"), Description("Recolors the pages referenced by a Pages IndirectObjects.")]
		public void Recolor(Pages pages) {
			if (mDestinationColorSpace == null) throw PDFException.Create("noColorspace");

			int printerColorID, flags;
			// An empty list does nothing: no validation, no callback setup, and no color space is
			// added.
			List<Page> pageList = pages.GetDescendantPageList();
			if (pageList.Count > 0) {
				// Every page is checked before any change is made, so one page without a soup
				// throws before the color space is added or any page is recolored.
				foreach (Page page in pageList) if (page.mObjects == null) throw PDFException.Create("needSoup");
				flags = GetSettingsFlags();
				CallbackData cd = new CallbackData(this);
				OperationSentry ocs = new OperationSentry(cd.Callback);
				string settings = GetSettings(ocs.GetCallbackDataString());
				// A value of 0 means not yet resolved. The color space is looked up or added in
				// the first page's soup only, and every later page reuses that ID.
				printerColorID = 0;
				ObjectSoup soup;
				foreach (Page page in pageList) {
					soup = page.mObjects;
					if (printerColorID == 0) printerColorID = soup.Contains(mDestinationColorSpace) ? mDestinationColorSpace.ID : soup.Add(mDestinationColorSpace);
					// Points the callback data at the current page's soup, so callbacks for this
					// page see the right soup.
					cd.SetSoup(soup);
					page.mIndirectObject.InvokeMethod(XMethod.RecolorPage, printerColorID, flags, settings);
					GC.KeepAlive(page);
				}
				ocs.KeepAlive(); cd.KeepAlive();
			}
		}

		/// <summary>
		/// Only the callback data and mConvertAnnotations change between calls. Every other
		/// argument to EncodeParameters is a fixed null, 0 or false.
		/// </summary>
		string GetSettings(string callbackData) { return WebAlvetor.ABCpdf14.Operations.RecolorOperation.EncodeParameters(null, null, null, null, 0, 0, callbackData, 0, 0, mConvertAnnotations, false); }
		int GetSettingsFlags() { return WebAlvetor.ABCpdf14.Operations.RecolorOperation.GetFlags(false); }

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] ColorSpace mDestinationColorSpace;
		/// <summary>
		/// Annotations are recolored unless ConvertAnnotations is set to false.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] bool mConvertAnnotations = true;
	}
}
