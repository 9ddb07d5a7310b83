/*
 * Exposes the HTML-rendering settings and operations of a Doc by forwarding almost every property
 * and method to an NHtmlOptions object built from the Doc's inner mDoc. After each forwarded call,
 * the code either calls GC.KeepAlive(mDoc) or passes mDoc through XUtils.KeepAlive. This keeps the
 * owning Doc reachable until the call on mOptions has returned. The HtmlSubsetOptions subclass
 * shares this object's Doc, NHtmlOptions, managed options and process options, so a change made
 * through ForMSHtml or ForGecko changes these same settings. The two obsolete nested wrapper
 * classes hold a reference to an XHtmlOptions and pass each member straight to it. CheckValidity
 * and EndTasks branch on Engine and accept only the MSHtml and Gecko values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;

using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf9 {
	/// <summary>
	/// The settings themselves live in the NHtmlOptions instance, not in this class. The fields
	/// here hold only the Doc, that instance and helper objects that are created lazily.
	/// </summary>
	[Category("Component")]
	[Description("XHtmlOptions Class.")]
	public class XHtmlOptions {
		/// <summary>
		/// The owning Doc. It is referenced after each call on mOptions so the garbage collector
		/// cannot treat it as unreachable while its inner document is in use. It also stores the
		/// two HTML callbacks.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]	internal Doc					mDoc;
		/// <summary>
		/// The object every setting is read from and written to. It is created from mDoc.mDoc and
		/// shared with any HtmlSubsetOptions made from this instance.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]	internal NHtmlOptions			mOptions;
		/// <summary>
		/// Created on the first read of Managed, with a null argument. Subset objects receive this
		/// same instance.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]	internal HtmlManagedOptions		mManagedOptions;
		/// <summary>
		/// Created on the first read of ProcessOptions and handed to subset objects, so both sides
		/// share one instance.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]	XHtmlProcessOptions				mProcessOptions;
		/// <summary>
		/// A single cached object serves both ForMSHtml and ForGecko, because HtmlSubsetOptions
		/// implements both interfaces.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]	HtmlSubsetOptions				mSubsetOptions;
		/// <summary>
		/// Builds a new NHtmlOptions from the Doc's inner document. The keep-alive after the
		/// chained constructor keeps the Doc reachable until that construction has finished.
		/// </summary>
		internal XHtmlOptions(Doc inDoc)
			: this(inDoc, new NHtmlOptions(inDoc.mDoc)) {
			GC.KeepAlive(mDoc);
		}
		/// <summary>
		/// Stores the given Doc and options without creating anything. HtmlSubsetOptions uses this
		/// to reuse an existing NHtmlOptions instead of building a second one.
		/// </summary>
		XHtmlOptions(Doc doc, NHtmlOptions options) {
			mDoc = doc;
			mOptions = options;
		}
		/// <summary>
		/// Reports an invalid combination by returning an exception rather than throwing it, so the
		/// caller decides when to throw; null means the settings passed. MSHtml passes with any
		/// settings. Gecko fails only when Media is Screen and UseScript is false. For example,
		/// Gecko with Screen media and scripts on returns null, while Gecko with Screen media and
		/// scripts off returns the PDFException.
		/// </summary>
		internal Exception CheckValidity() {
			// Engine is read from mOptions, so this check reflects the current native setting, not
			// a cached copy.
			switch (Engine) {
				case EngineType.MSHtml:
					break;
				case EngineType.Gecko:
					if (Media == MediaType.Screen && !UseScript)
						return PDFException.Create(am.bkj(1512981955));
					break;
				default:
					// Reached for any EngineType value other than MSHtml and Gecko, including an
					// integer cast to the enum that has no named member.
					return XUtils.NewInvalidHtmlEngineException();
			}
			return null;
		}
		/// <summary>
		/// Both subset properties return the same lazily created instance, typed as the interface
		/// for the engine in question. The object behind that interface still carries every option.
		/// </summary>
		[Category("Settings")]
		[Description("An object that provides access to only the HTML options supported by the MSHTML engine.")]
		public virtual IHtmlMSHtmlOptions ForMSHtml { get { if (mSubsetOptions == null) mSubsetOptions = new HtmlSubsetOptions(this); return mSubsetOptions; } }
		[Category("Settings")]
		[Description("An object that provides access to only the HTML options supported by the Gecko HTML engine.")]
		public virtual IHtmlGeckoOptions ForGecko { get { if (mSubsetOptions == null) mSubsetOptions = new HtmlSubsetOptions(this); return mSubsetOptions; } }
		/// <summary>
		/// Unlike ForMSHtml, each read creates a new wrapper. Every wrapper points back at this
		/// object, so values set through any of them land in the same mOptions.
		/// </summary>
		[Category("Settings")]
		[Description("A helper filter to give only the HtmlOptions supported by MSHTML HTML engine.")]
		[Obsolete("Use ForMSHtml instead.")]
		public virtual MSHtmlSubsetType MSHtmlSubset { get { return new MSHtmlSubsetType(this); } }
		[Category("Settings")]
		[Description("A helper filter to give only the HtmlOptions supported by Gecko HTML engine.")]
		[Obsolete("Use ForGecko instead.")]
		public virtual GeckoSubsetType GeckoSubset { get { return new GeckoSubsetType(this); } }
		/// <summary>
		/// The properties from here on read or write mOptions directly and keep no value in this
		/// class, so the native object is the only store. Setters pass values through unchanged; no
		/// range or null check is made here, so zero, negative or null values reach mOptions as
		/// given. Each setter calls GC.KeepAlive(mDoc) after the write so the Doc cannot be
		/// collected during it.
		/// </summary>
		[Category("Settings")]
		[Description("The width of the virtual browser in pixels.")]
		public virtual int BrowserWidth {
			// XUtils.KeepAlive receives mDoc together with the value just read and returns that
			// value. The read therefore happens before the last reference to mDoc.
			get { return XUtils.KeepAlive(mDoc, mOptions.BrowserWidth); }
			set { mOptions.BrowserWidth = value; GC.KeepAlive(mDoc); }
		}
		[Category("Settings")]
		[Description("A user name to be used for authentication.")]
		public virtual string LogonName {
			get { return XUtils.KeepAlive(mDoc, mOptions.LogonName); }
			set { mOptions.LogonName = value; GC.KeepAlive(mDoc); }
		}
		[Category("Settings")]
		[Description("A password to be used for authentication.")]
		public virtual string LogonPassword {
			get { return XUtils.KeepAlive(mDoc, mOptions.LogonPassword); }
			set { mOptions.LogonPassword = value; GC.KeepAlive(mDoc); }
		}
		[Category("Settings")]
		[Description("Whether hyperlinks should be live.")]
		public virtual bool AddLinks {
			get { return XUtils.KeepAlive(mDoc, mOptions.AddLinks); }
			set { mOptions.AddLinks = value; GC.KeepAlive(mDoc); }
		}
		[Category("Settings")]
		[Description("Whether form fields should be live.")]
		public virtual bool AddForms {
			get { return XUtils.KeepAlive(mDoc, mOptions.AddForms); }
			set { mOptions.AddForms = value; GC.KeepAlive(mDoc); }
		}
		[Category("Settings")]
		[Description("Whether movies and other active content should be live.")]
		public virtual bool AddMovies {
			get { return XUtils.KeepAlive(mDoc, mOptions.AddMovies); }
			set { mOptions.AddMovies = value; GC.KeepAlive(mDoc); }
		}
		[Category("Settings")]
		[Description("Whether the location of certain tags should be noted.")]
		public virtual bool AddTags {
			get { return XUtils.KeepAlive(mDoc, mOptions.AddTags); }
			set { mOptions.AddTags = value; GC.KeepAlive(mDoc); }
		}
		[Category("Settings")]
		[Description("Whether hyperlinks with targets should be allowed to open in a new browser window.")]
		public virtual bool TargetLinks {
			get { return XUtils.KeepAlive(mDoc, mOptions.TargetLinks); }
			set { mOptions.TargetLinks = value; GC.KeepAlive(mDoc); }
		}
		[Category("Settings")]
		[Description("Whether the values of form elements, except radio buttons, with the same name are distinct.")]
		public virtual bool MakeFieldNamesUnique {
			get { return XUtils.KeepAlive(mDoc, mOptions.MakeFieldNamesUnique); }
			set { mOptions.MakeFieldNamesUnique = value; GC.KeepAlive(mDoc); }
		}
		[Category("Settings")]
		[Description("Whether font substitution should be used to reduce file size.")]
		public virtual bool FontSubstitute {
			get { return XUtils.KeepAlive(mDoc, mOptions.FontSubstitute); }
			set { mOptions.FontSubstitute = value; GC.KeepAlive(mDoc); }
		}
		[Category("Settings")]
		[Description("Whether fonts should be embedded rather than referenced.")]
		public virtual bool FontEmbed {
			get { return XUtils.KeepAlive(mDoc, mOptions.FontEmbed); }
			set { mOptions.FontEmbed = value; GC.KeepAlive(mDoc); }
		}
		[Category("Settings")]
		[Description("Whether embedded fonts should be subset.")]
		public virtual bool FontSubset {
			get { return XUtils.KeepAlive(mDoc, mOptions.FontSubset); }
			set { mOptions.FontSubset = value; GC.KeepAlive(mDoc); }
		}
		[Category("Settings")]
		[Description("Whether fonts with restricted licensing should be protected from embedding.")]
		public virtual bool FontProtection {
			get { return XUtils.KeepAlive(mDoc, mOptions.FontProtection); }
			set { mOptions.FontProtection = value; GC.KeepAlive(mDoc); }
		}
		[Category("Settings")]
		[Description("The quality of compression acceptable for continuous tone images such as JPEGs.")]
		public virtual int ImageQuality {
			get { return XUtils.KeepAlive(mDoc, mOptions.ImageQuality); }
			set { mOptions.ImageQuality = value; GC.KeepAlive(mDoc); }
		}
		[Category("Settings")]
		[Description("The maximum amount of time allowed for obtaining a page (ms).")]
		public virtual int Timeout {
			get { return XUtils.KeepAlive(mDoc, mOptions.Timeout); }
			set { mOptions.Timeout = value; GC.KeepAlive(mDoc); }
		}
		[Category("Settings")]
		[Description("The minimum number of content items required for a page to be valid.")]
		public virtual int ContentCount {
			get { return XUtils.KeepAlive(mDoc, mOptions.ContentCount); }
			set { mOptions.ContentCount = value; GC.KeepAlive(mDoc); }
		}
		[Category("Settings")]
		[Description("The number of times a page should be retried if unavailable or invalid.")]
		public virtual int RetryCount {
			get { return XUtils.KeepAlive(mDoc, mOptions.RetryCount); }
			set { mOptions.RetryCount = value; GC.KeepAlive(mDoc); }
		}
		[Category("Settings")]
		[Description("Whether content should be rendered in multipaged format.")]
		public virtual bool Paged {
			get { return XUtils.KeepAlive(mDoc, mOptions.Paged); }
			set { mOptions.Paged = value; GC.KeepAlive(mDoc); }
		}
		[Category("Settings")]
		[Description("Whether to hide the background color of a page.")]
		public virtual bool HideBackground {
			get { return XUtils.KeepAlive(mDoc, mOptions.HideBackground); }
			set { mOptions.HideBackground = value; GC.KeepAlive(mDoc); }
		}
		[Category("Settings")]
		[Description("Additional HTTP headers to send in the request.")]
		public virtual string HttpAdditionalHeaders {
			get { return XUtils.KeepAlive(mDoc, mOptions.HttpAdditionalHeaders); }
			set { mOptions.HttpAdditionalHeaders = value; GC.KeepAlive(mDoc); }
		}
		[Category("Settings")]
		[Description("A script to be run after the page is loaded.")]
		public virtual string OnLoadScript {
			get { return XUtils.KeepAlive(mDoc, mOptions.OnLoadScript); }
			set { mOptions.OnLoadScript = value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// The enum value is cast to int on write and cast back on read. Whatever integer the
		/// native side holds is returned as this enum, even if it has no named member.
		/// </summary>
		[Category("Settings")]
		[Description("The request method for URL.")]
		public virtual UrlRequestMethodType RequestMethod {
			get { return (UrlRequestMethodType)XUtils.KeepAlive(mDoc, mOptions.RequestMethod); }
			set { mOptions.RequestMethod = (int)value; GC.KeepAlive(mDoc); }
		}
		[Category("Settings")]
		[Description("Whether to disable automatic cookies.")]
		public virtual bool NoCookie {
			get { return XUtils.KeepAlive(mDoc, mOptions.NoCookie); }
			set { mOptions.NoCookie = value; GC.KeepAlive(mDoc); }
		}
		[Category("Settings")]
		[Description("Whether to reload page.")]
		public virtual bool ReloadPage {
			get { return XUtils.KeepAlive(mDoc, mOptions.ReloadPage); }
			set { mOptions.ReloadPage = value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// Converts between this library's EngineType and the native HtmlEngine type. The getter
		/// copies the value to a local first so that GC.KeepAlive can run before the value is
		/// returned. CheckValidity and EndTasks both branch on this value.
		/// </summary>
		[Category("Settings")]
		[Description("The rendering engine to use for HTML conversion.")]
		public virtual EngineType Engine {
			get { var engine = mOptions.Engine; GC.KeepAlive(mDoc); return (EngineType)engine; }
			set { mOptions.Engine = (HtmlEngine)value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// CheckValidity reads this setting together with UseScript: under Gecko, Screen media with
		/// scripts disabled is rejected.
		/// </summary>
		[Category("Settings")]
		[Description("The CSS media to use.")]
		public virtual MediaType Media {
			get { return (MediaType)XUtils.KeepAlive(mDoc, mOptions.Media); }
			set { mOptions.Media = (int)value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// Both vector-coercion settings are stored as int, so HtmlRenderConditions values pass
		/// through a cast in each direction.
		/// </summary>
		[Category("Settings")]
		[Description("The conditions under which to coerce a vector output.")]
		public virtual HtmlRenderConditions CoerceVector {
			get { return (HtmlRenderConditions)XUtils.KeepAlive(mDoc, mOptions.CoerceVector); }
			set { mOptions.CoerceVector = (int)value; GC.KeepAlive(mDoc); }
		}
		[Category("Settings")]
		[Description("The conditions under which to disable vector-output coercion.")]
		public virtual HtmlRenderConditions DisableVectorCoercion {
			get { return (HtmlRenderConditions)XUtils.KeepAlive(mDoc, mOptions.DisableVectorCoercion); }
			set { mOptions.DisableVectorCoercion = (int)value; GC.KeepAlive(mDoc); }
		}
		[Category("Settings")]
		[Description("Whether to host a WebBrowser control.")]
		public virtual bool HostWebBrowser {
			get { return XUtils.KeepAlive(mDoc, mOptions.HostWebBrowser); }
			set { mOptions.HostWebBrowser = value; GC.KeepAlive(mDoc); }
		}
		[Category("Settings")]
		[Description("Whether to deactivate the WebBrowser.")]
		public virtual bool DeactivateWebBrowser {
			get { return XUtils.KeepAlive(mDoc, mOptions.DeactivateWebBrowser); }
			set { mOptions.DeactivateWebBrowser = value; GC.KeepAlive(mDoc); }
		}
		[Category("Settings")]
		[Description("The method for loading URI/HTML.")]
		public virtual PageLoadMethodType PageLoadMethod {
			get { return (PageLoadMethodType)XUtils.KeepAlive(mDoc, mOptions.PageLoadMethod); }
			set { mOptions.PageLoadMethod = (int)value; GC.KeepAlive(mDoc); }
		}
		[Category("Settings")]
		[Description("The module for obtaining URI/HTML data.")]
		public virtual TransferModuleType TransferModule {
			get { return (TransferModuleType)XUtils.KeepAlive(mDoc, mOptions.TransferModule); }
			set { mOptions.TransferModule = (int)value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// Setting this to false while Engine is Gecko and Media is Screen makes CheckValidity
		/// return an exception.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to enable JavaScript and VBScript.")]
		public virtual bool UseScript {
			get { return XUtils.KeepAlive(mDoc, mOptions.UseScript); }
			set { mOptions.UseScript = value; GC.KeepAlive(mDoc); }
		}
		[Category("Settings")]
		[Description("Whether to enable ActiveX.")]
		public virtual bool UseActiveX {
			get { return XUtils.KeepAlive(mDoc, mOptions.UseActiveX); }
			set { mOptions.UseActiveX = value; GC.KeepAlive(mDoc); }
		}
		[Category("Settings")]
		[Description("Whether to enable Java.")]
		public virtual bool UseJava {
			get { return XUtils.KeepAlive(mDoc, mOptions.UseJava); }
			set { mOptions.UseJava = value; GC.KeepAlive(mDoc); }
		}
		[Category("Settings")]
		[Description("Whether to enable Video.")]
		public virtual bool UseVideo {
			get { return XUtils.KeepAlive(mDoc, mOptions.UseVideo); }
			set { mOptions.UseVideo = value; GC.KeepAlive(mDoc); }
		}
		[Category("Settings")]
		[Description("Whether to resynchronize page.")]
		public virtual bool UseResync {
			get { return XUtils.KeepAlive(mDoc, mOptions.UseResync); }
			set { mOptions.UseResync = value; GC.KeepAlive(mDoc); }
		}
		[Category("Settings")]
		[Description("Whether any proxy servers should re-request items of content.")]
		public virtual bool UseNoCache {
			get { return XUtils.KeepAlive(mDoc, mOptions.UseNoCache); }
			set { mOptions.UseNoCache = value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// UseTheme and NoTheme are read-only here; SetTheme changes both together.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to use theme.")]
		public virtual bool UseTheme {
			get { return XUtils.KeepAlive(mDoc, mOptions.UseTheme); }
		}
		[Category("Settings")]
		[Description("Whether not to use theme.")]
		public virtual bool NoTheme {
			get { return XUtils.KeepAlive(mDoc, mOptions.NoTheme); }
		}
		[Category("Settings")]
		[Description("Whether the page cache should be searched first.")]
		public virtual bool PageCacheEnabled {
			get { return XUtils.KeepAlive(mDoc, mOptions.PageCacheEnabled); }
			set { mOptions.PageCacheEnabled = value; GC.KeepAlive(mDoc); }
		}
		[Category("Settings")]
		[Description("The length of time that pages can be held in the cache (ms).")]
		public virtual int PageCacheExpiry {
			get { return XUtils.KeepAlive(mDoc, mOptions.PageCacheExpiry); }
			set { mOptions.PageCacheExpiry = value; GC.KeepAlive(mDoc); }
		}
		[Category("Settings")]
		[Description("The number of pages that can be held in the cache.")]
		public virtual int PageCacheSize {
			get { return XUtils.KeepAlive(mDoc, mOptions.PageCacheSize); }
			set { mOptions.PageCacheSize = value; GC.KeepAlive(mDoc); }
		}
		[Category("Settings")]
		[Description("The maximum size at which an image may be regarded as atomic.")]
		public virtual int MaxAtomicImageSize {
			get { return XUtils.KeepAlive(mDoc, mOptions.MaxAtomicImageSize); }
			set { mOptions.MaxAtomicImageSize = value; GC.KeepAlive(mDoc); }
		}
		[Category("Settings")]
		[Description("Whether HTML pages are marked up before conversion to PDF.")]
		public virtual bool DoMarkup {
			get { return XUtils.KeepAlive(mDoc, mOptions.DoMarkup); }
			set { mOptions.DoMarkup = value; GC.KeepAlive(mDoc); }
		}
		[Category("Settings")]
		[Description("Whether to automatically clip redundant content at the end of the page.")]
		public virtual bool AutoTruncate {
			get { return XUtils.KeepAlive(mDoc, mOptions.AutoTruncate); }
			set { mOptions.AutoTruncate = value; GC.KeepAlive(mDoc); }
		}
		[Category("Settings")]
		[Description("The minimum width to be used for auto-sized pages.")]
		public virtual int InitialWidth {
			get { return XUtils.KeepAlive(mDoc, mOptions.InitialWidth); }
			set { mOptions.InitialWidth = value; GC.KeepAlive(mDoc); }
		}
		[Category("Settings")]
		[Description("The percentage of the current drawing area in which HTML breaks can occur.")]
		public virtual int BreakZoneSize {
			get { return XUtils.KeepAlive(mDoc, mOptions.BreakZoneSize); }
			set { mOptions.BreakZoneSize = value; GC.KeepAlive(mDoc); }
		}
		[Category("Settings")]
		[Description("The page break logic for HTML.")]
		public virtual HtmlBreakMethodType BreakMethod {
			get { return (HtmlBreakMethodType)XUtils.KeepAlive(mDoc, mOptions.BreakMethod); }
			set { mOptions.BreakMethod = (int)value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// Created with a null argument on first access and then cached. Because HtmlSubsetOptions
		/// reads this property from its source, making a subset forces its creation here.
		/// </summary>
		internal HtmlManagedOptions Managed { get { if (mManagedOptions == null) mManagedOptions = new HtmlManagedOptions(null); return mManagedOptions; } }
		/// <summary>
		/// Created on first access, with this object as its argument, and then cached. Subset
		/// objects share the same instance.
		/// </summary>
		[Category("Settings")]
		[Description("The options for new worker processes.")]
		public virtual XHtmlProcessOptions ProcessOptions { get { if (mProcessOptions == null) mProcessOptions = new XHtmlProcessOptions(this); return mProcessOptions; } }
		/// <summary>
		/// The callbacks are stored on the Doc, not in mOptions, so every options object for the
		/// same Doc sees the same delegates. No keep-alive is needed, because mDoc itself is read
		/// and written.
		/// </summary>
		[Category("Settings")]
		[Description("The delegate called during HTML rendering.")]
		public virtual HtmlCallback HtmlCallback { get { return mDoc.mHtmlCallback; } set { mDoc.mHtmlCallback = value; } }
		[Category("Settings")]
		[Description("The delegate called during HTML rendering.")]
		public virtual HtmlEmbedCallback HtmlEmbedCallback { get { return mDoc.mHtmlEmbedCallback; } set { mDoc.mHtmlEmbedCallback = value; } }
		/// <summary>
		/// Passes noTheme as the inverse of useTheme: SetTheme(true) calls SetTheme(true, false),
		/// and SetTheme(false) calls SetTheme(false, true).
		/// </summary>
		[Category("Settings")]
		[Description("Sets whether to use theme or not.")]
		public virtual void SetTheme(bool useTheme) {
			SetTheme(useTheme, !useTheme);
		}
		/// <summary>
		/// The two-argument form sets both flags in one call. It can produce combinations the
		/// one-argument form cannot, such as both true or both false.
		/// </summary>
		[Category("Settings")]
		[Description("Sets whether to use theme or not.")]
		public virtual void SetTheme(bool useTheme, bool noTheme) {
			mOptions.SetTheme(useTheme, noTheme);
			GC.KeepAlive(mDoc);
		}
		/// <summary>
		/// The cache operations are forwarded to mOptions and followed by the same keep-alive that
		/// the setters use.
		/// </summary>
		[Category("Operation")]
		[Description("Clear all items from the page cache.")]
		public virtual void PageCacheClear() {
			mOptions.PageCacheClear();
			GC.KeepAlive(mDoc);
		}
		[Category("Operation")]
		[Description("Clear all expired items from the page cache.")]
		public virtual void PageCachePurge() {
			mOptions.PageCachePurge();
			GC.KeepAlive(mDoc);
		}
		[Category("Operation")]
		[Description("Convert external links to internal links wherever possible.")]
		public virtual void LinkPages() {
			mOptions.LinkPages();
			GC.KeepAlive(mDoc);
		}
		/// <summary>
		/// Uses one ID sequence as both the link IDs and the destination IDs, with linkPages false.
		/// For example, ids {5, 9} becomes LinkDestinations({5, 9}, {5, 9}, false).
		/// </summary>
		[Category("Operation")]
		[Description("Convert external links to internal links.")]
		public virtual int LinkDestinations(IEnumerable<int> ids) { return LinkDestinations(ids, ids, false); }
		[Category("Operation")]
		[Description("Convert external links to internal links.")]
		public virtual int LinkDestinations(IEnumerable<int> linkIDs, IEnumerable<int> destIDs, bool linkPages) {
			// Unlike the other operations, this call goes to XUtils with the Doc's inner document
			// instead of through mOptions. The integer that XUtils returns is passed back through
			// the keep-alive.
			return XUtils.KeepAlive(mDoc, XUtils.LinkDestinations(mDoc.mDoc, linkIDs, destIDs, linkPages));
		}
		[Category("Operation")]
		[Description("Gets an array of the HTML IDs of tagged visible items.")]
		public virtual string[] GetTagIDs(int id) {
			return XUtils.KeepAlive(mDoc, mOptions.GetTagIDs(id));
		}
		/// <summary>
		/// Converts the native rects to XRect objects one at a time, in the same order. A null
		/// result from mOptions becomes an empty array, so callers never receive null. For example,
		/// three native rects give an XRect array of length three.
		/// </summary>
		[Category("Operation")]
		[Description("Gets an array of the locations of tagged visible items.")]
		public virtual XRect[] GetTagRects(int id) {
			// The keep-alive follows the only call on mOptions; the conversion below works only on
			// the returned array.
			var rects = mOptions.GetTagRects(id);
			GC.KeepAlive(mDoc);
			if (rects == null)
				return new XRect[0];
			int count = rects.Length;
			XRect[] result = new XRect[count];
			for (int i = 0; i < count; i++)
				result[i] = new XRect(rects[i]);
			return result;
		}
		/// <summary>
		/// Performs the same conversion as GetTagRects, but over the rectangles taken before the
		/// Doc transform. A null result also becomes an empty array here.
		/// </summary>
		[Category("Operation")]
		[Description("Gets an array of the locations of tagged visible items before Doc.Transform is applied.")]
		public virtual XRect[] GetTagUntransformedRects(int id) {
			var rects = mOptions.GetTagUntransformedRects(id);
			GC.KeepAlive(mDoc);
			if (rects == null)
				return new XRect[0];
			int count = rects.Length;
			XRect[] result = new XRect[count];
			for (int i = 0; i < count; i++)
				result[i] = new XRect(rects[i]);
			return result;
		}
		/// <summary>
		/// Returns whatever mOptions reports for the given ID, passed through the keep-alive.
		/// </summary>
		[Category("Operation")]
		[Description("Retrieves the HTTP status code.")]
		public virtual int GetHttpStatusCode(int id) {
			return XUtils.KeepAlive(mDoc, mOptions.GetHttpStatusCode(id));
		}
		[Category("Operation")]
		[Description("Retrieves the client side onload script return value.")]
		public virtual string GetScriptReturn(int id) {
			return XUtils.KeepAlive(mDoc, mOptions.GetScriptReturn(id));
		}
		/// <summary>
		/// Only the Gecko engine supports this operation. MSHtml always throws a PDFException, and
		/// any other Engine value falls out of the switch and throws the invalid-engine exception.
		/// For Gecko, the condition is cast to the ABCpdf14 TaskState type and passed to a static
		/// GeckoRpc call. That call receives neither mOptions nor mDoc, and its integer result is
		/// returned unchanged.
		/// </summary>
		[Category("Operation")]
		[Description("Ends any HTML Engine worker threads or processes.")]
		public virtual int EndTasks(TaskState condition) {
			switch (Engine) {
				case EngineType.MSHtml:
					throw PDFException.Create(am.bkj(1512981867));
				case EngineType.Gecko:
					// The cast between the two TaskState types relies on their numeric values, so
					// a condition with no matching member is still passed through.
					return ABCpdf14.Internal.Gecko.GeckoRpc.TerminateWorkers((ABCpdf14.TaskState)condition);
			}
			throw XUtils.NewInvalidHtmlEngineException();
		}
		/// <summary>
		/// Shares the source's Doc and NHtmlOptions through the private constructor, so every
		/// inherited setting acts on the same native object as the source. Its only addition is
		/// GetGeckoVersion.
		/// </summary>
		sealed class HtmlSubsetOptions			: XHtmlOptions, IHtmlMSHtmlOptions, IHtmlGeckoOptions {
			/// <summary>
			/// Reading source.Managed and source.ProcessOptions creates them on the source if
			/// needed, so source and subset hold the very same instances. The subset's own
			/// mSubsetOptions starts as null.
			/// </summary>
			public HtmlSubsetOptions(XHtmlOptions source)
				: base(source.mDoc, source.mOptions) {
				mManagedOptions = source.Managed;
				mProcessOptions = source.ProcessOptions;
			}
			/// <summary>
			/// Builds a GeckoRpc from the shared native options and managed options for this single
			/// query. It then keeps the Doc alive until the version has been obtained.
			/// </summary>
			public Version GetGeckoVersion() {
				var ver = new ABCpdf14.Internal.Gecko.GeckoRpc(mOptions, mManagedOptions).GetXULVersion();
				GC.KeepAlive(mDoc);
				return ver;
			}
		}
		/// <summary>
		/// Each member passes straight to the wrapped XHtmlOptions, so that object's keep-alive
		/// handling and any overrides apply. The wrapper keeps no state of its own besides that
		/// reference.
		/// </summary>
		[Category("Component")]
		[Description("helper filter to give only the HtmlOptions supported by Gecko HTML engine.")]
		[Obsolete("Use IHtmlGeckoOptions instead.")]
		public class GeckoSubsetType {
			/// <summary>
			/// The options object that every member delegates to. It is set once by the internal
			/// constructor, which XHtmlOptions.GeckoSubset calls on each read.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] XHtmlOptions	mOptions;
			internal GeckoSubsetType(XHtmlOptions options) {
				mOptions = options;
			}
			[Category("Settings")]
			[Description("Whether hyperlinks should be live.")]
			public virtual bool AddLinks { get { return mOptions.AddLinks; } set { mOptions.AddLinks = value; } }
			[Category("Settings")]
			[Description("Whether movies and other active content should be live.")]
			public virtual bool AddMovies { get { return mOptions.AddMovies; } set { mOptions.AddMovies = value; } }
			[Category("Settings")]
			[Description("Whether form fields should be live.")]
			public virtual bool AddForms { get { return mOptions.AddForms; } set { mOptions.AddForms = value; } }
			[Category("Settings")]
			[Description("Whether the location of certain tags should be noted.")]
			public virtual bool AddTags { get { return mOptions.AddTags; } set { mOptions.AddTags = value; } }
			[Category("Settings")]
			[Description("Whether the values of form elements, except radio buttons, with the same name are distinct.")]
			public virtual bool MakeFieldNamesUnique { get { return mOptions.MakeFieldNamesUnique; } set { mOptions.MakeFieldNamesUnique = value; } }
			[Category("Settings")]
			[Description("Whether font substitution should be used to reduce file size.")]
			public virtual bool FontSubstitute { get { return mOptions.FontSubstitute; } set { mOptions.FontSubstitute = value; } }
			[Category("Settings")]
			[Description("Whether fonts should be embedded rather than referenced.")]
			public virtual bool FontEmbed { get { return mOptions.FontEmbed; } set { mOptions.FontEmbed = value; } }
			[Category("Settings")]
			[Description("Whether embedded fonts should be subset.")]
			public virtual bool FontSubset { get { return mOptions.FontSubset; } set { mOptions.FontSubset = value; } }
			[Category("Settings")]
			[Description("Whether fonts with restricted licensing should be protected from embedding.")]
			public virtual bool FontProtection { get { return mOptions.FontProtection; } set { mOptions.FontProtection = value; } }
			[Category("Settings")]
			[Description("The quality of compression acceptable for continuous tone images such as JPEGs.")]
			public virtual int ImageQuality { get { return mOptions.ImageQuality; } set { mOptions.ImageQuality = value; } }
			[Category("Settings")]
			[Description("The maximum amount of time allowed for obtaining a page (ms).")]
			public virtual int Timeout { get { return mOptions.Timeout; } set { mOptions.Timeout = value; } }
			[Category("Settings")]
			[Description("A user name to be used for authentication.")]
			public virtual string LogonName { get { return mOptions.LogonName; } set { mOptions.LogonName = value; } }
			[Category("Settings")]
			[Description("A password to be used for authentication.")]
			public virtual string LogonPassword { get { return mOptions.LogonPassword; } set { mOptions.LogonPassword = value; } }
			[Category("Settings")]
			[Description("The minimum width to be used for auto-sized pages.")]
			public virtual int InitialWidth { get { return mOptions.InitialWidth; } set { mOptions.InitialWidth = value; } }
			[Category("Settings")]
			[Description("The number of times a page should be retried if unavailable or invalid.")]
			public virtual int RetryCount { get { return mOptions.RetryCount; } set { mOptions.RetryCount = value; } }
			[Category("Settings")]
			[Description("A script to be run after the page is loaded.")]
			public virtual string OnLoadScript { get { return mOptions.OnLoadScript; } set { mOptions.OnLoadScript = value; } }
			/// <summary>
			/// RequestMethod and Media already have their enum types on XHtmlOptions, so no cast is
			/// needed here.
			/// </summary>
			[Category("Settings")]
			[Description("The request method for URL.")]
			public virtual UrlRequestMethodType RequestMethod { get { return mOptions.RequestMethod; } set { mOptions.RequestMethod = value; } }
			[Category("Settings")]
			[Description("Whether to enable JavaScript and VBScript.")]
			public virtual bool UseScript { get { return mOptions.UseScript; } set { mOptions.UseScript = value; } }
			[Category("Settings")]
			[Description("The CSS media to use.")]
			public virtual MediaType Media { get { return mOptions.Media; } set { mOptions.Media = value; } }
			[Category("Operation")]
			[Description("Gets an array of the HTML IDs of tagged visible items.")]
			public virtual string[] GetTagIDs(int id) {
				return mOptions.GetTagIDs(id);
			}
			[Category("Operation")]
			[Description("Gets an array of the locations of tagged visible items.")]
			public virtual XRect[] GetTagRects(int id) {
				return mOptions.GetTagRects(id);
			}
		}
		/// <summary>
		/// Like GeckoSubsetType, this is a stateless forwarder to an XHtmlOptions. It exposes a
		/// wider set that includes browser, cache, vector-coercion and link operations.
		/// </summary>
		[Category("Component")]
		[Description("A helper filter to give only the HtmlOptions supported by Internet Explorer HTML engine.")]
		[Obsolete("Use IHtmlMSHtmlOptions instead.")]
		public class MSHtmlSubsetType {
			/// <summary>
			/// Set once by the internal constructor; XHtmlOptions.MSHtmlSubset creates a new
			/// wrapper on each read.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] XHtmlOptions	mOptions;
			internal MSHtmlSubsetType(XHtmlOptions options) {
				mOptions = options;
			}
			[Category("Settings")]
			[Description("The width of the virtual browser in pixels.")]
			public virtual int BrowserWidth { get { return mOptions.BrowserWidth; } set { mOptions.BrowserWidth = value; } }
			[Category("Settings")]
			[Description("A user name to be used for authentication.")]
			public virtual string LogonName { get { return mOptions.LogonName; } set { mOptions.LogonName = value; } }
			[Category("Settings")]
			[Description("A password to be used for authentication.")]
			public virtual string LogonPassword { get { return mOptions.LogonPassword; } set { mOptions.LogonPassword = value; } }
			[Category("Settings")]
			[Description("Whether hyperlinks should be live.")]
			public virtual bool AddLinks { get { return mOptions.AddLinks; } set { mOptions.AddLinks = value; } }
			[Category("Settings")]
			[Description("Whether form fields should be live.")]
			public virtual bool AddForms { get { return mOptions.AddForms; } set { mOptions.AddForms = value; } }
			[Category("Settings")]
			[Description("Whether movies and other active content should be live.")]
			public virtual bool AddMovies { get { return mOptions.AddMovies; } set { mOptions.AddMovies = value; } }
			[Category("Settings")]
			[Description("Whether the location of certain tags should be noted.")]
			public virtual bool AddTags { get { return mOptions.AddTags; } set { mOptions.AddTags = value; } }
			[Category("Settings")]
			[Description("Whether hyperlinks with targets should be allowed to open in a new browser window.")]
			public virtual bool TargetLinks { get { return mOptions.TargetLinks; } set { mOptions.TargetLinks = value; } }
			[Category("Settings")]
			[Description("Whether the values of form elements, except radio buttons, with the same name are distinct.")]
			public virtual bool MakeFieldNamesUnique { get { return mOptions.MakeFieldNamesUnique; } set { mOptions.MakeFieldNamesUnique = value; } }
			[Category("Settings")]
			[Description("Whether font substitution should be used to reduce file size.")]
			public virtual bool FontSubstitute { get { return mOptions.FontSubstitute; } set { mOptions.FontSubstitute = value; } }
			[Category("Settings")]
			[Description("Whether fonts should be embedded rather than referenced.")]
			public virtual bool FontEmbed { get { return mOptions.FontEmbed; } set { mOptions.FontEmbed = value; } }
			[Category("Settings")]
			[Description("Whether embedded fonts should be subset.")]
			public virtual bool FontSubset { get { return mOptions.FontSubset; } set { mOptions.FontSubset = value; } }
			[Category("Settings")]
			[Description("Whether fonts with restricted licensing should be protected from embedding.")]
			public virtual bool FontProtection { get { return mOptions.FontProtection; } set { mOptions.FontProtection = value; } }
			[Category("Settings")]
			[Description("The quality of compression acceptable for continuous tone images such as JPEGs.")]
			public virtual int ImageQuality { get { return mOptions.ImageQuality; } set { mOptions.ImageQuality = value; } }
			[Category("Settings")]
			[Description("The maximum amount of time allowed for obtaining a page (ms).")]
			public virtual int Timeout { get { return mOptions.Timeout; } set { mOptions.Timeout = value; } }
			[Category("Settings")]
			[Description("The minimum number of content items required for a page to be valid.")]
			public virtual int ContentCount { get { return mOptions.ContentCount; } set { mOptions.ContentCount = value; } }
			[Category("Settings")]
			[Description("The number of times a page should be retried if unavailable or invalid.")]
			public virtual int RetryCount { get { return mOptions.RetryCount; } set { mOptions.RetryCount = value; } }
			[Category("Settings")]
			[Description("Whether content should be rendered in multipaged format.")]
			public virtual bool Paged { get { return mOptions.Paged; } set { mOptions.Paged = value; } }
			[Category("Settings")]
			[Description("Whether content should be rendered in multipaged format.")]
			public virtual bool HideBackground { get { return mOptions.HideBackground; } set { mOptions.HideBackground = value; } }
			[Category("Settings")]
			[Description("Additional HTTP headers to send in the request.")]
			public virtual string HttpAdditionalHeaders { get { return mOptions.HttpAdditionalHeaders; } set { mOptions.HttpAdditionalHeaders = value; } }
			[Category("Settings")]
			[Description("A script to be run after the page is loaded.")]
			public virtual string OnLoadScript { get { return mOptions.OnLoadScript; } set { mOptions.OnLoadScript = value; } }
			[Category("Settings")]
			[Description("The request method for URL.")]
			public virtual UrlRequestMethodType RequestMethod { get { return mOptions.RequestMethod; } set { mOptions.RequestMethod = value; } }
			[Category("Settings")]
			[Description("Whether to disable automatic cookies.")]
			public virtual bool NoCookie { get { return mOptions.NoCookie; } set { mOptions.NoCookie = value; } }
			[Category("Settings")]
			[Description("The conditions under which to coerce a vector output.")]
			public virtual HtmlRenderConditions CoerceVector { get { return mOptions.CoerceVector; } set { mOptions.CoerceVector = value; } }
			[Category("Settings")]
			[Description("The conditions under which to disable vector-output coercion.")]
			public virtual HtmlRenderConditions DisableVectorCoercion { get { return mOptions.DisableVectorCoercion; } set { mOptions.DisableVectorCoercion = value; } }
			[Category("Settings")]
			[Description("Whether to host a WebBrowser control.")]
			public virtual bool HostWebBrowser { get { return mOptions.HostWebBrowser; } set { mOptions.HostWebBrowser = value; } }
			[Category("Settings")]
			[Description("Whether to deactivate the WebBrowser.")]
			public virtual bool DeactivateWebBrowser { get { return mOptions.DeactivateWebBrowser; } set { mOptions.DeactivateWebBrowser = value; } }
			[Category("Settings")]
			[Description("Whether to enable JavaScript and VBScript.")]
			public virtual bool UseScript { get { return mOptions.UseScript; } set { mOptions.UseScript = value; } }
			[Category("Settings")]
			[Description("Whether to enable ActiveX.")]
			public virtual bool UseActiveX { get { return mOptions.UseActiveX; } set { mOptions.UseActiveX = value; } }
			[Category("Settings")]
			[Description("Whether to enable Java.")]
			public virtual bool UseJava { get { return mOptions.UseJava; } set { mOptions.UseJava = value; } }
			[Category("Settings")]
			[Description("Whether to enable Video.")]
			public virtual bool UseVideo { get { return mOptions.UseVideo; } set { mOptions.UseVideo = value; } }
			[Category("Settings")]
			[Description("Whether to resynchronize page.")]
			public virtual bool UseResync { get { return mOptions.UseResync; } set { mOptions.UseResync = value; } }
			[Category("Settings")]
			[Description("Whether any proxy servers should re-request items of content.")]
			public virtual bool UseNoCache { get { return mOptions.UseNoCache; } set { mOptions.UseNoCache = value; } }
			/// <summary>
			/// The cache settings and operations here act on the same mOptions as the parent's, so
			/// the parent sees them at once.
			/// </summary>
			[Category("Settings")]
			[Description("Whether the page cache should be searched first.")]
			public virtual bool PageCacheEnabled { get { return mOptions.PageCacheEnabled; } set { mOptions.PageCacheEnabled = value; } }
			[Category("Settings")]
			[Description("The length of time that pages can be held in the cache (ms).")]
			public virtual int PageCacheExpiry { get { return mOptions.PageCacheExpiry; } set { mOptions.PageCacheExpiry = value; } }
			[Category("Settings")]
			[Description("The number of pages that can be held in the cache.")]
			public virtual int PageCacheSize { get { return mOptions.PageCacheSize; } set { mOptions.PageCacheSize = value; } }
			[Category("Settings")]
			[Description("The maximum size at which an image may be regarded as atomic.")]
			public virtual int MaxAtomicImageSize { get { return mOptions.MaxAtomicImageSize; } set { mOptions.MaxAtomicImageSize = value; } }
			[Category("Settings")]
			[Description("Whether HTML pages are marked up before conversion to PDF.")]
			public virtual bool DoMarkup { get { return mOptions.DoMarkup; } set { mOptions.DoMarkup = value; } }
			[Category("Settings")]
			[Description("Whether to automatically clip redundant content at the end of the page.")]
			public virtual bool AutoTruncate { get { return mOptions.AutoTruncate; } set { mOptions.AutoTruncate = value; } }
			[Category("Settings")]
			[Description("The minimum width to be used for auto-sized pages.")]
			public virtual int InitialWidth { get { return mOptions.InitialWidth; } set { mOptions.InitialWidth = value; } }
			[Category("Settings")]
			[Description("The percentage of the current drawing area in which HTML breaks can occur.")]
			public virtual int BreakZoneSize { get { return mOptions.BreakZoneSize; } set { mOptions.BreakZoneSize = value; } }
			[Category("Settings")]
			[Description("The page break logic for HTML.")]
			public virtual HtmlBreakMethodType BreakMethod { get { return mOptions.BreakMethod; } set { mOptions.BreakMethod = value; } }
			/// <summary>
			/// The callbacks pass through XHtmlOptions to the Doc, so setting one here replaces it
			/// for every options object on that Doc.
			/// </summary>
			[Category("Settings")]
			[Description("The delegate called during HTML rendering.")]
			public virtual HtmlCallback HtmlCallback { get { return mOptions.HtmlCallback; } set { mOptions.HtmlCallback = value; } }
			[Category("Settings")]
			[Description("The delegate called during HTML rendering.")]
			public virtual HtmlEmbedCallback HtmlEmbedCallback { get { return mOptions.HtmlEmbedCallback; } set { mOptions.HtmlEmbedCallback = value; } }
			[Category("Operation")]
			[Description("Clear all items from the page cache.")]
			public virtual void PageCacheClear() {
				mOptions.PageCacheClear();
			}
			[Category("Operation")]
			[Description("Clear all expired items from the page cache.")]
			public virtual void PageCachePurge() {
				mOptions.PageCachePurge();
			}
			[Category("Operation")]
			[Description("Convert external links to internal links wherever possible.")]
			public virtual void LinkPages() {
				mOptions.LinkPages();
			}
			/// <summary>
			/// Forwards to the one-argument overload on XHtmlOptions, which reuses the IDs as both
			/// links and destinations with linkPages false.
			/// </summary>
			[Category("Operation")]
			[Description("Convert external links to internal links.")]
			public virtual int LinkDestinations(IEnumerable<int> ids) { return mOptions.LinkDestinations(ids); }
			[Category("Operation")]
			[Description("Convert external links to internal links.")]
			public virtual int LinkDestinations(IEnumerable<int> linkIDs, IEnumerable<int> destIDs, bool linkPages) {
				return mOptions.LinkDestinations(linkIDs, destIDs, linkPages);
			}
			[Category("Operation")]
			[Description("Gets an array of the HTML IDs of tagged visible items.")]
			public virtual string[] GetTagIDs(int id) {
				return mOptions.GetTagIDs(id);
			}
			[Category("Operation")]
			[Description("Gets an array of the locations of tagged visible items.")]
			public virtual XRect[] GetTagRects(int id) {
				return mOptions.GetTagRects(id);
			}
			/// <summary>
			/// These queries pass through unchanged, so null handling and keep-alive are those of
			/// the XHtmlOptions methods. GetTagUntransformedRects likewise returns an empty array
			/// instead of null.
			/// </summary>
			[Category("Operation")]
			[Description("Gets an array of the locations of tagged visible items before Doc.Transform is applied.")]
			public virtual XRect[] GetTagUntransformedRects(int id) {
				return mOptions.GetTagUntransformedRects(id);
			}
			[Category("Operation")]
			[Description("Retrieves the HTTP status code.")]
			public virtual int GetHttpStatusCode(int id) {
				return mOptions.GetHttpStatusCode(id);
			}
			[Category("Operation")]
			[Description("Retrieves the client side onload script return value.")]
			public virtual string GetScriptReturn(int id) {
				return mOptions.GetScriptReturn(id);
			}
		}
	}
}
