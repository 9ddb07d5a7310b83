/*
 * Holds the HTML rendering settings of a Doc by forwarding each property and operation to a native
 * NHtmlOptions built from the Doc's inner document. Getters route their result through
 * XUtils.KeepAlive with mDoc. Setters and operations call GC.KeepAlive(mDoc) after the native
 * call, so the Doc stays reachable until the call into NHtmlOptions has finished. HtmlCallback is
 * the exception: it lives on the Doc itself. GetTagRects turns the native string results into
 * XRect values.
 */
using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf6 {
	[Category("Component"), Description("XHtmlOptions Class.")]
	public class XHtmlOptions {
		/// <summary>
		/// Used to build mOptions, to hold HtmlCallback, and as the object kept reachable around
		/// each native call.
		/// </summary>
		internal Doc mDoc;
		/// <summary>
		/// Native options bound to the Doc's inner document at construction; every setting except
		/// HtmlCallback is read and written here and is not cached in this class.
		/// </summary>
		internal NHtmlOptions mOptions;
		internal XHtmlOptions(Doc inDoc) {
			mDoc = inDoc;
			mOptions = new NHtmlOptions(mDoc.mDoc);
			// Keeps the Doc reachable until NHtmlOptions has been built from its inner document.
			GC.KeepAlive(mDoc);
		}
		[Category("Settings"), Description("The width of the virtual browser in pixels.")]
		public virtual int BrowserWidth {
			get {
				// The same pattern is used by every property below: read the native value, then
				// keep mDoc alive until the read is done.
				return XUtils.KeepAlive(mDoc, mOptions.BrowserWidth);
			}
			set {
				// Written straight to the native options; the KeepAlive that follows holds mDoc
				// until the write returns.
				mOptions.BrowserWidth = value;
				GC.KeepAlive(mDoc);
			}
		}
		[Category("Settings"), Description("A user name to be used for authentication.")]
		public virtual string LogonName {
			get {
				return XUtils.KeepAlive(mDoc, mOptions.LogonName);
			}
			set {
				// Stored as given in the native options; this class does no checking of the value,
				// and the same goes for every other setter here.
				mOptions.LogonName = value;
				GC.KeepAlive(mDoc);
			}
		}
		[Category("Settings"), Description("A password to be used for authentication.")]
		public virtual string LogonPassword {
			get {
				return XUtils.KeepAlive(mDoc, mOptions.LogonPassword);
			}
			set {
				mOptions.LogonPassword = value;
				GC.KeepAlive(mDoc);
			}
		}
		[Category("Settings"), Description("Whether hyperlinks should be live.")]
		public virtual bool AddLinks {
			get {
				return XUtils.KeepAlive(mDoc, mOptions.AddLinks);
			}
			set {
				mOptions.AddLinks = value;
				GC.KeepAlive(mDoc);
			}
		}
		[Category("Settings"), Description("Whether form fields should be live.")]
		public virtual bool AddForms {
			get {
				return XUtils.KeepAlive(mDoc, mOptions.AddForms);
			}
			set {
				mOptions.AddForms = value;
				GC.KeepAlive(mDoc);
			}
		}
		[Category("Settings"), Description("Whether movies and other active content should be live.")]
		public virtual bool AddMovies {
			get {
				return XUtils.KeepAlive(mDoc, mOptions.AddMovies);
			}
			set {
				mOptions.AddMovies = value;
				GC.KeepAlive(mDoc);
			}
		}
		[Category("Settings"), Description("Whether the location of certain tags should be noted.")]
		public virtual bool AddTags {
			get {
				return XUtils.KeepAlive(mDoc, mOptions.AddTags);
			}
			set {
				mOptions.AddTags = value;
				GC.KeepAlive(mDoc);
			}
		}
		[Category("Settings"), Description("Whether hyperlinks with targets should be allowed to open in a new browser window.")]
		public virtual bool TargetLinks {
			get {
				return XUtils.KeepAlive(mDoc, mOptions.TargetLinks);
			}
			set {
				mOptions.TargetLinks = value;
				GC.KeepAlive(mDoc);
			}
		}
		[Category("Settings"), Description("Whether the values of form elements, except radio buttons, with the same name are distinct.")]
		public virtual bool MakeFieldNamesUnique {
			get {
				return XUtils.KeepAlive(mDoc, mOptions.MakeFieldNamesUnique);
			}
			set {
				mOptions.MakeFieldNamesUnique = value;
				GC.KeepAlive(mDoc);
			}
		}
		[Category("Settings"), Description("Whether font substitution should be used to reduce file size.")]
		public virtual bool FontSubstitute {
			get {
				return XUtils.KeepAlive(mDoc, mOptions.FontSubstitute);
			}
			set {
				mOptions.FontSubstitute = value;
				GC.KeepAlive(mDoc);
			}
		}
		[Category("Settings"), Description("Whether fonts should be embedded rather than referenced.")]
		public virtual bool FontEmbed {
			get {
				return XUtils.KeepAlive(mDoc, mOptions.FontEmbed);
			}
			set {
				mOptions.FontEmbed = value;
				GC.KeepAlive(mDoc);
			}
		}
		[Category("Settings"), Description("Whether fonts with restricted licensing should be protected from embedding.")]
		public virtual bool FontProtection {
			get {
				return XUtils.KeepAlive(mDoc, mOptions.FontProtection);
			}
			set {
				mOptions.FontProtection = value;
				GC.KeepAlive(mDoc);
			}
		}
		[Category("Settings"), Description("The quality of compression acceptable for continuous tone images such as JPEGs.")]
		public virtual int ImageQuality {
			get {
				return XUtils.KeepAlive(mDoc, mOptions.ImageQuality);
			}
			set {
				// No range check is done here; the value goes to NHtmlOptions unchanged.
				mOptions.ImageQuality = value;
				GC.KeepAlive(mDoc);
			}
		}
		[Category("Settings"), Description("The maximum amount of time allowed for obtaining a page (ms).")]
		public virtual int Timeout {
			get {
				return XUtils.KeepAlive(mDoc, mOptions.Timeout);
			}
			set {
				// Passed through unchanged, like ContentCount and RetryCount below; any limits are
				// applied only inside NHtmlOptions.
				mOptions.Timeout = value;
				GC.KeepAlive(mDoc);
			}
		}
		[Category("Settings"), Description("The minimum number of content items required for a page to be valid.")]
		public virtual int ContentCount {
			get {
				return XUtils.KeepAlive(mDoc, mOptions.ContentCount);
			}
			set {
				mOptions.ContentCount = value;
				GC.KeepAlive(mDoc);
			}
		}
		[Category("Settings"), Description("The number of times a page should be retried if unavailable or invalid.")]
		public virtual int RetryCount {
			get {
				return XUtils.KeepAlive(mDoc, mOptions.RetryCount);
			}
			set {
				mOptions.RetryCount = value;
				GC.KeepAlive(mDoc);
			}
		}
		[Category("Settings"), Description("Whether content should be rendered in multipaged format.")]
		public virtual bool Paged {
			get {
				return XUtils.KeepAlive(mDoc, mOptions.Paged);
			}
			set {
				mOptions.Paged = value;
				GC.KeepAlive(mDoc);
			}
		}
		[Category("Settings"), Description("Whether to hide the background color of a page.")]
		public virtual bool HideBackground {
			get {
				return XUtils.KeepAlive(mDoc, mOptions.HideBackground);
			}
			set {
				mOptions.HideBackground = value;
				GC.KeepAlive(mDoc);
			}
		}
		[Category("Settings"), Description("A script to be run after the page is loaded.")]
		public virtual string OnLoadScript {
			get {
				return XUtils.KeepAlive(mDoc, mOptions.OnLoadScript);
			}
			set {
				mOptions.OnLoadScript = value;
				GC.KeepAlive(mDoc);
			}
		}
		[Category("Settings"), Description("Whether to enable JavaScript and VBScript.")]
		public virtual bool UseScript {
			get {
				return XUtils.KeepAlive(mDoc, mOptions.UseScript);
			}
			set {
				mOptions.UseScript = value;
				GC.KeepAlive(mDoc);
			}
		}
		[Category("Settings"), Description("Whether to enable ActiveX.")]
		public virtual bool UseActiveX {
			get {
				return XUtils.KeepAlive(mDoc, mOptions.UseActiveX);
			}
			set {
				mOptions.UseActiveX = value;
				GC.KeepAlive(mDoc);
			}
		}
		[Category("Settings"), Description("Whether to enable Java.")]
		public virtual bool UseJava {
			get {
				return XUtils.KeepAlive(mDoc, mOptions.UseJava);
			}
			set {
				mOptions.UseJava = value;
				GC.KeepAlive(mDoc);
			}
		}
		[Category("Settings"), Description("Whether to enable Video.")]
		public virtual bool UseVideo {
			get {
				return XUtils.KeepAlive(mDoc, mOptions.UseVideo);
			}
			set {
				mOptions.UseVideo = value;
				GC.KeepAlive(mDoc);
			}
		}
		[Category("Settings"), Description("Whether to resynchronize page.")]
		public virtual bool UseResync {
			get {
				return XUtils.KeepAlive(mDoc, mOptions.UseResync);
			}
			set {
				mOptions.UseResync = value;
				GC.KeepAlive(mDoc);
			}
		}
		[Category("Settings"), Description("Whether any proxy servers should re-request items of content.")]
		public virtual bool UseNoCache {
			get {
				return XUtils.KeepAlive(mDoc, mOptions.UseNoCache);
			}
			set {
				mOptions.UseNoCache = value;
				GC.KeepAlive(mDoc);
			}
		}
		[Category("Settings"), Description("Whether the page cache should be searched first.")]
		public virtual bool PageCacheEnabled {
			get {
				return XUtils.KeepAlive(mDoc, mOptions.PageCacheEnabled);
			}
			set {
				mOptions.PageCacheEnabled = value;
				GC.KeepAlive(mDoc);
			}
		}
		[Category("Settings"), Description("The length of time that pages can be held in the cache (ms).")]
		public virtual int PageCacheExpiry {
			get {
				return XUtils.KeepAlive(mDoc, mOptions.PageCacheExpiry);
			}
			set {
				mOptions.PageCacheExpiry = value;
				GC.KeepAlive(mDoc);
			}
		}
		[Category("Settings"), Description("The number of pages that can be held in the cache.")]
		public virtual int PageCacheSize {
			get {
				return XUtils.KeepAlive(mDoc, mOptions.PageCacheSize);
			}
			set {
				mOptions.PageCacheSize = value;
				GC.KeepAlive(mDoc);
			}
		}
		[Category("Settings"), Description("The maximum size at which an image may be regarded as atomic.")]
		public virtual int MaxAtomicImageSize {
			get {
				return XUtils.KeepAlive(mDoc, mOptions.MaxAtomicImageSize);
			}
			set {
				mOptions.MaxAtomicImageSize = value;
				GC.KeepAlive(mDoc);
			}
		}
		[Category("Settings"), Description("Whether HTML pages are marked up before conversion to PDF.")]
		public virtual bool DoMarkup {
			get {
				return XUtils.KeepAlive(mDoc, mOptions.DoMarkup);
			}
			set {
				mOptions.DoMarkup = value;
				GC.KeepAlive(mDoc);
			}
		}
		[Category("Settings"), Description("Whether to automatically clip redundant content at the end of the page.")]
		public virtual bool AutoTruncate {
			get {
				return XUtils.KeepAlive(mDoc, mOptions.AutoTruncate);
			}
			set {
				mOptions.AutoTruncate = value;
				GC.KeepAlive(mDoc);
			}
		}
		[Category("Settings"), Description("The delegate called during HTML rendering.")]
		public virtual HtmlCallback HtmlCallback {
			get {
				// Not forwarded to NHtmlOptions: the delegate is kept on the Doc, so it needs no
				// KeepAlive and is shared by every XHtmlOptions of that Doc.
				return mDoc.mHtmlCallback;
			}
			set {
				mDoc.mHtmlCallback = value;
			}
		}
		[Category("Operation"), Description("Clear all items from the page cache.")]
		public virtual void PageCacheClear() {
			// Forwarded to the native options; the GC.KeepAlive afterwards holds the Doc until the
			// call returns, as in PageCachePurge and LinkPages.
			mOptions.PageCacheClear();
			GC.KeepAlive(mDoc);
		}
		[Category("Operation"), Description("Clear all expired items from the page cache.")]
		public virtual void PageCachePurge() {
			mOptions.PageCachePurge();
			GC.KeepAlive(mDoc);
		}
		[Category("Operation"), Description("Convert external links to internal links wherever possible.")]
		public virtual void LinkPages() {
			mOptions.LinkPages();
			GC.KeepAlive(mDoc);
		}
		[Category("Operation"), Description("Gets an array of the HTML IDs of tagged visible items.")]
		public virtual string[] GetTagIDs(int id) {
			// The id is passed to the native options unchanged, and the returned array comes back
			// as it is.
			return XUtils.KeepAlive(mDoc, mOptions.GetTagIDs(id));
		}
		[Category("Operation"), Description("Gets an array of the locations of tagged visible items.")]
		public virtual XRect[] GetTagRects(int id) {
			// The native call returns one string per tagged item. mDoc is kept alive right after
			// it because the rest of the method only works on managed strings.
			string[] data = mOptions.GetTagRects(id);
			GC.KeepAlive(mDoc);
			// A null result becomes an empty array, so callers can loop without a null check.
			if (data == null) {
				return new XRect[0];
			}
			int Length = data.Length;
			XRect[] result = new XRect[Length];
			// Each string is parsed by the XRect string constructor, keeping order: entry n of the
			// native result becomes result[n], so two strings give two rectangles.
			for (int n = 0; n < Length; n++) {
				result[n] = new XRect(data[n]);
			}
			return result;
		}
		[Category("Operation"), Description("Retrieves the client side onload script return value.")]
		public virtual string GetScriptReturn(int id) {
			// Returns whatever the native options hold for that id, with no conversion applied.
			return XUtils.KeepAlive(mDoc, mOptions.GetScriptReturn(id));
		}
	}
}
