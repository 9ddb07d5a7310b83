namespace WebAlvetor.ABCpdf10 {
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.ComponentModel;

	using Internal = WebAlvetor.ABCpdf14.Internal;

	[Category("Component")]
	[Description("XHtmlOptions Class.")]
	public class XHtmlOptions {
		// Debugger browsable.
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal Doc mDoc;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal Internal.NHtmlOptions mOptions;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal Internal.HtmlManagedOptions mManagedOptions;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		XHtmlProcessOptions	mProcessOptions;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		OptionsImplementor	mImplementor;

		internal XHtmlOptions(Doc inDoc)
			:
			this(inDoc, new Internal.NHtmlOptions(inDoc.mDoc)) {
			// The object is built through the private constructor using inDoc.mDoc. GC.KeepAlive
			// here holds the Doc alive until the native options object has been created from its
			// inner document.
			GC.KeepAlive(mDoc);
		}

		/// <summary>
		/// This constructor shares the native options object it is given rather than copying it.
		/// OptionsImplementor uses it so that the per-engine views read and write the same settings
		/// as this instance.
		/// </summary>
		private XHtmlOptions(Doc inDoc, Internal.NHtmlOptions inOptions) {
			mDoc = inDoc;
			mOptions = inOptions;
		}

		/// <summary>
		/// Returns an exception describing an invalid combination of settings, or null when the
		/// settings are usable. It returns the exception instead of throwing it, so the caller
		/// decides whether to throw.
		/// </summary>
		internal Exception CheckValidity() {
			EngineType type = Engine;
			switch(type) {
			case EngineType.MSHtml:
				break;
			case EngineType.Gecko:
				// Gecko with screen media and scripting disabled is rejected as a combination.
				// Turning on UseScript, or choosing a different Media, makes it valid again.
				if (Media == MediaType.Screen && !UseScript)
					return WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(0x5A2E45C3));
				break;
			// Any engine value other than MSHtml or Gecko, for example an integer cast into
			// EngineType, is reported as an invalid engine.
			default:
				return Internal.XUtils.NewInvalidHtmlEngineException();
			}
			return null;
		}

		#region Settings

		#region MSHTML Specific Options

		/// <summary>
		/// An object that provides access to only the HTML options supported by the MSHTML engine.
		/// </summary>
		[Category("Settings")]
		[Description("An object that provides access to only the HTML options supported by the MSHTML engine.")]
		public virtual IHtmlMSHtmlOptions ForMSHtml {
			// The implementor is created lazily and cached, and ForGecko uses the same field. Both
			// properties therefore always return the same object, which implements both
			// interfaces. There is no locking, so two threads calling this for the first time at
			// once could each create an instance.
			get {
				if (mImplementor == null) mImplementor = new OptionsImplementor(this);
				return mImplementor;
			}
		}

		/// <summary>
		/// A helper filter to give only the HtmlOptions supported by MSHTML HTML engine.
		/// </summary>
		[Obsolete("Use ForMSHtml instead.")]
		[Category("Settings")]
		[Description("A helper filter to give only the HtmlOptions supported by MSHTML HTML engine.")]
		public virtual MSHtmlSubsetType MSHtmlSubset {
			// Unlike ForMSHtml, this creates a new wrapper on every call. That is harmless because
			// the wrapper holds only a reference to this instance and keeps no state of its own.
			get { return new MSHtmlSubsetType(this); }
		}

		/// <summary>
		/// A helper filter to give only the HtmlOptions supported by Internet Explorer HTML engine.
		/// </summary>
		[Obsolete("Use IHtmlMSHtmlOptions instead.")]
		[Category("Component")]
		[Description("A helper filter to give only the HtmlOptions supported by Internet Explorer HTML engine.")]
		public class MSHtmlSubsetType {
			// Debugger browsable.
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			XHtmlOptions mOriginal;
			
			/// <summary>
			/// The wrapper forwards every member to mOriginal, so it adds no behavior and changes
			/// are visible through the full options object. It exposes only the members listed
			/// here.
			/// </summary>
			internal MSHtmlSubsetType(XHtmlOptions options) { mOriginal = options; }

			/// <summary>
			///     The width of the virtual browser in pixels.
			/// </summary>
			[Category("Settings")]
			[Description("The width of the virtual browser in pixels.")]
			public virtual int BrowserWidth {
				get { return mOriginal.BrowserWidth; }
				set { mOriginal.BrowserWidth = value; }

			}

			/// <summary>
			///     A user name to be used for authentication.
			/// </summary>
			[Category("Settings")]
			[Description("A user name to be used for authentication.")]
			public virtual string LogonName {
				get { return mOriginal.LogonName; }
				set { mOriginal.LogonName = value; }

			}

			/// <summary>
			///     A password to be used for authentication.
			/// </summary>
			[Category("Settings")]
			[Description("A password to be used for authentication.")]
			public virtual string LogonPassword {
				get { return mOriginal.LogonPassword; }
				set { mOriginal.LogonPassword = value; }

			}

			/// <summary>
			///     Whether hyperlinks should be live.
			/// </summary>
			[Category("Settings")]
			[Description("Whether hyperlinks should be live.")]
			public virtual bool AddLinks {
				get { return mOriginal.AddLinks; }
				set { mOriginal.AddLinks = value; }
			}

			/// <summary>
			///     Whether form fields should be live.
			/// </summary>
			[Category("Settings")]
			[Description("Whether form fields should be live.")]
			public virtual bool AddForms {
				get { return mOriginal.AddForms; }
				set { mOriginal.AddForms = value; }
			}

			/// <summary>
			///     Whether movies and other active content should be live.
			/// </summary>
			[Category("Settings")]
			[Description("Whether movies and other active content should be live.")]
			public virtual bool AddMovies {
				get { return mOriginal.AddMovies; }
				set { mOriginal.AddMovies = value; }
			}

			/// <summary>
			///     Whether the location of certain tags should be noted.
			/// </summary>
			[Category("Settings")]
			[Description("Whether the location of certain tags should be noted.")]
			public virtual bool AddTags {
				get { return mOriginal.AddTags; }
				set { mOriginal.AddTags = value; }
			}

			/// <summary>
			///     Whether hyperlinks with targets should be allowed to open in a new browser window.
			/// </summary>
			[Category("Settings")]
			[Description("Whether hyperlinks with targets should be allowed to open in a new browser window.")]
			public virtual bool TargetLinks {
				get { return mOriginal.TargetLinks; }
				set { mOriginal.TargetLinks = value; }
			}

			/// <summary>
			///     Whether the values of form elements, except radio buttons, with the same name
			///     are distinct.
			/// </summary>
			[Category("Settings")]
			[Description("Whether the values of form elements, except radio buttons, with the same name are distinct.")]
			public virtual bool MakeFieldNamesUnique {
				get { return mOriginal.MakeFieldNamesUnique; }
				set { mOriginal.MakeFieldNamesUnique = value; }
			}

			/// <summary>
			///     Whether font substitution should be used to reduce file size.
			/// </summary>
			[Category("Settings")]
			[Description("Whether font substitution should be used to reduce file size.")]
			public virtual bool FontSubstitute {
				get { return mOriginal.FontSubstitute; }
				set { mOriginal.FontSubstitute = value; }
			}

			/// <summary>
			///     Whether fonts should be embedded rather than referenced.
			/// </summary>
			[Category("Settings")]
			[Description("Whether fonts should be embedded rather than referenced.")]
			public virtual bool FontEmbed {
				get { return mOriginal.FontEmbed; }
				set { mOriginal.FontEmbed = value; }
			}

			/// <summary>
			///     Whether embedded fonts should be subset.
			/// </summary>
			[Category("Settings")]
			[Description("Whether embedded fonts should be subset.")]
			public virtual bool FontSubset {
				get { return mOriginal.FontSubset; }
				set { mOriginal.FontSubset = value; }
			}

			/// <summary>
			///     Whether fonts with restricted licensing should be protected from embedding.
			/// </summary>
			[Category("Settings")]
			[Description("Whether fonts with restricted licensing should be protected from embedding.")]
			public virtual bool FontProtection {
				get { return mOriginal.FontProtection; }
				set { mOriginal.FontProtection = value; }
			}

			/// <summary>
			///     The quality of compression acceptable for continuous tone images such as JPEGs.
			/// </summary>
			[Category("Settings")]
			[Description("The quality of compression acceptable for continuous tone images such as JPEGs.")]
			public virtual int ImageQuality {
				get { return mOriginal.ImageQuality; }
				set { mOriginal.ImageQuality = value; }
			}

			/// <summary>
			///     The maximum amount of time allowed for obtaining a page (ms).
			/// </summary>
			[Category("Settings")]
			[Description("The maximum amount of time allowed for obtaining a page (ms).")]
			public virtual int Timeout {
				get { return mOriginal.Timeout; }
				set { mOriginal.Timeout = value; }
			}

			/// <summary>
			///     The minimum number of content items required for a page to be valid.
			/// </summary>
			[Category("Settings")]
			[Description("The minimum number of content items required for a page to be valid.")]
			public virtual int ContentCount {
				get { return mOriginal.ContentCount; }
				set { mOriginal.ContentCount = value; }
			}

			/// <summary>
			///     The number of times a page should be retried if unavailable or invalid.
			/// </summary>
			[Category("Settings")]
			[Description("The number of times a page should be retried if unavailable or invalid.")]
			public virtual int RetryCount {
				get { return mOriginal.RetryCount; }
				set { mOriginal.RetryCount = value; }
			}

			/// <summary>
			///     Whether content should be rendered in multipaged format.
			/// </summary>
			[Category("Settings")]
			[Description("Whether content should be rendered in multipaged format.")]
			public virtual bool Paged {
				get { return mOriginal.Paged; }
				set { mOriginal.Paged = value; }
			}

			/// <summary>
			///     Whether content should be rendered in multipaged format.
			/// </summary>
			[Category("Settings")]
			[Description("Whether content should be rendered in multipaged format.")]
			public virtual bool HideBackground {
				get { return mOriginal.HideBackground; }
				set { mOriginal.HideBackground = value; }
			}

			/// <summary>
			///     Additional HTTP headers to send in the request.
			/// </summary>
			[Category("Settings")]
			[Description("Additional HTTP headers to send in the request.")]
			public virtual string HttpAdditionalHeaders {
				get { return mOriginal.HttpAdditionalHeaders; }
				set { mOriginal.HttpAdditionalHeaders = value; }
			}

			/// <summary>
			///     A script to be run after the page is loaded.
			/// </summary>
			[Category("Settings")]
			[Description("A script to be run after the page is loaded.")]
			public virtual string OnLoadScript {
				get { return mOriginal.OnLoadScript; }
				set { mOriginal.OnLoadScript = value; }
			}

			/// <summary>
			///     The request method for URL.
			/// </summary>
			[Category("Settings")]
			[Description("The request method for URL.")]
			public virtual UrlRequestMethodType RequestMethod {
				get { return mOriginal.RequestMethod; }
				set { mOriginal.RequestMethod = value; }
			}

			/// <summary>
			///     Whether to disable automatic cookies.
			/// </summary>
			[Category("Settings")]
			[Description("Whether to disable automatic cookies.")]
			public virtual bool NoCookie {
				get { return mOriginal.NoCookie; }
				set { mOriginal.NoCookie = value; }
			}
		
			/// <summary>
			///     The conditions under which to coerce a vector output.
			/// </summary>
			[Category("Settings")]
			[Description("The conditions under which to coerce a vector output.")]
			public virtual HtmlRenderConditions CoerceVector {
				get { return mOriginal.CoerceVector; }
				set { mOriginal.CoerceVector = value; }
			}

			/// <summary>
			///     The conditions under which to disable vector-output coercion.
			/// </summary>
			[Category("Settings")]
			[Description("The conditions under which to disable vector-output coercion.")]
			public virtual HtmlRenderConditions DisableVectorCoercion {
				get { return mOriginal.DisableVectorCoercion; }
				set { mOriginal.DisableVectorCoercion = value; }
			}

			/// <summary>
			///     Whether to host a WebBrowser control.
			/// </summary>
			[Category("Settings")]
			[Description("Whether to host a WebBrowser control.")]
			public virtual bool HostWebBrowser {
				get { return mOriginal.HostWebBrowser; }
				set { mOriginal.HostWebBrowser = value; }
			}

			/// <summary>
			///     Whether to deactivate the WebBrowser.
			/// </summary>
			[Category("Settings")]
			[Description("Whether to deactivate the WebBrowser.")]
			public virtual bool DeactivateWebBrowser {
				get { return mOriginal.DeactivateWebBrowser; }
				set { mOriginal.DeactivateWebBrowser = value; }
			}

			/// <summary>
			///     Whether to enable JavaScript and VBScript.
			/// </summary>
			[Category("Settings")]
			[Description("Whether to enable JavaScript and VBScript.")]
			public virtual bool UseScript {
				get { return mOriginal.UseScript; }
				set { mOriginal.UseScript = value; }
			}

			/// <summary>
			///     Whether to enable ActiveX.
			/// </summary>
			[Category("Settings")]
			[Description("Whether to enable ActiveX.")]
			public virtual bool UseActiveX {
				get { return mOriginal.UseActiveX; }
				set { mOriginal.UseActiveX = value; }
			}

			/// <summary>
			///     Whether to enable Java.
			/// </summary>
			[Category("Settings")]
			[Description("Whether to enable Java.")]
			public virtual bool UseJava {
				get { return mOriginal.UseJava; }
				set { mOriginal.UseJava = value; }
			}

			/// <summary>
			///     Whether to enable Video.
			/// </summary>
			[Category("Settings")]
			[Description("Whether to enable Video.")]
			public virtual bool UseVideo {
				get { return mOriginal.UseVideo; }
				set { mOriginal.UseVideo = value; }
			}

			/// <summary>
			///     Whether to resynchronize page.
			/// </summary>
			[Category("Settings")]
			[Description("Whether to resynchronize page.")]
			public virtual bool UseResync {
				get { return mOriginal.UseResync; }
				set { mOriginal.UseResync = value; }
			}

			/// <summary>
			///     Whether any proxy servers should re-request items of content.
			/// </summary>
			[Category("Settings")]
			[Description("Whether any proxy servers should re-request items of content.")]
			public virtual bool UseNoCache {
				get { return mOriginal.UseNoCache; }
				set { mOriginal.UseNoCache = value; }
			}

			/// <summary>
			///     Whether the page cache should be searched first.
			/// </summary>
			[Category("Settings")]
			[Description("Whether the page cache should be searched first.")]
			public virtual bool PageCacheEnabled {
				get { return mOriginal.PageCacheEnabled; }
				set { mOriginal.PageCacheEnabled = value; }
			}

			/// <summary>
			///     The length of time that pages can be held in the cache (ms).
			/// </summary>
			[Category("Settings")]
			[Description("The length of time that pages can be held in the cache (ms).")]
			public virtual int PageCacheExpiry {
				get { return mOriginal.PageCacheExpiry; }
				set { mOriginal.PageCacheExpiry = value; }
			}

			/// <summary>
			///     The number of pages that can be held in the cache.
			/// </summary>
			[Category("Settings")]
			[Description("The number of pages that can be held in the cache.")]
			public virtual int PageCacheSize {
				get { return mOriginal.PageCacheSize; }
				set { mOriginal.PageCacheSize = value; }
			}

			/// <summary>
			///     The maximum size at which an image may be regarded as atomic.
			/// </summary>
			[Category("Settings")]
			[Description("The maximum size at which an image may be regarded as atomic.")]
			public virtual int MaxAtomicImageSize {
				get { return mOriginal.MaxAtomicImageSize; }
				set { mOriginal.MaxAtomicImageSize = value; }
			}

			/// <summary>
			///     Whether HTML pages are marked up before conversion to PDF.
			/// </summary>
			[Category("Settings")]
			[Description("Whether HTML pages are marked up before conversion to PDF.")]
			public virtual bool DoMarkup {
				get { return mOriginal.DoMarkup; }
				set { mOriginal.DoMarkup = value; }
			}

			/// <summary>
			///     Whether to automatically clip redundant content at the end of the page.
			/// </summary>
			[Category("Settings")]
			[Description("Whether to automatically clip redundant content at the end of the page.")]
			public virtual bool AutoTruncate {
				get { return mOriginal.AutoTruncate; }
				set { mOriginal.AutoTruncate = value; }
			}

			/// <summary>
			///     The minimum width to be used for auto-sized pages.
			/// </summary>
			[Category("Settings")]
			[Description("The minimum width to be used for auto-sized pages.")]
			public virtual int InitialWidth {
				get { return mOriginal.InitialWidth; }
				set { mOriginal.InitialWidth = value; }
			}

			/// <summary>
			///     The percentage of the current drawing area in which HTML breaks can occur.
			/// </summary>
			[Category("Settings")]
			[Description("The percentage of the current drawing area in which HTML breaks can occur.")]
			public virtual int BreakZoneSize {
				get { return mOriginal.BreakZoneSize; }
				set { mOriginal.BreakZoneSize = value; }
			}

			/// <summary>
			///     The page break logic for HTML.
			/// </summary>
			[Category("Settings")]
			[Description("The page break logic for HTML.")]
			public virtual HtmlBreakMethodType BreakMethod {
				get { return mOriginal.BreakMethod; }
				set { mOriginal.BreakMethod = value; }
			}

			/// <summary>
			///     The delegate called during HTML rendering.
			/// </summary>
			[Category("Settings")]
			[Description("The delegate called during HTML rendering.")]
			public virtual HtmlCallback HtmlCallback {
				get { return mOriginal.HtmlCallback; }
				set { mOriginal.HtmlCallback = value; }
			}

			/// <summary>
			///     The delegate called during HTML rendering.
			/// </summary>
			[Category("Settings")]
			[Description("The delegate called during HTML rendering.")]
			public virtual HtmlEmbedCallback HtmlEmbedCallback {
				get { return mOriginal.HtmlEmbedCallback; }
				set { mOriginal.HtmlEmbedCallback = value; }
			}

			#region Operation

			/// <summary>
			///     Clear all items from the page cache.
			/// </summary>
			[Category("Operation")]
			[Description("Clear all items from the page cache.")]
			public virtual void PageCacheClear() {
				mOriginal.PageCacheClear();
			}

			/// <summary>
			///     Clear all expired items from the page cache.
			/// </summary>
			[Category("Operation")]
			[Description("Clear all expired items from the page cache.")]
			public virtual void PageCachePurge() {
				mOriginal.PageCachePurge();
			}

			/// <summary>
			///     Convert external links to internal links wherever possible.
			/// </summary>
			[Category("Operation")]
			[Description("Convert external links to internal links wherever possible.")]
			public virtual void LinkPages() {
				mOriginal.LinkPages();
			}

			/// <summary>
			///     Convert external links to internal links.
			/// </summary>
			[Category("Operation")]
			[Description("Convert external links to internal links.")]
			public virtual int LinkDestinations(IEnumerable<int> ids) {
				return mOriginal.LinkDestinations(ids);
			}

			/// <summary>
			///     Convert external links to internal links.
			/// </summary>
			[Category("Operation")]
			[Description("Convert external links to internal links.")]
			public virtual int LinkDestinations(IEnumerable<int> linkIDs, IEnumerable<int> destIDs, bool linkPages) {
				return mOriginal.LinkDestinations(linkIDs, destIDs, linkPages);
			}

			/// <summary>
			///     Gets an array of the HTML IDs of tagged visible items.
			/// </summary>
			[Category("Operation")]
			[Description("Gets an array of the HTML IDs of tagged visible items.")]
			public virtual string[] GetTagIDs(int id) {
				return mOriginal.GetTagIDs(id);
			}

			/// <summary>
			///     Gets an array of the locations of tagged visible items.
			/// </summary>
			[Category("Operation")]
			[Description("Gets an array of the locations of tagged visible items.")]
			public virtual XRect[] GetTagRects(int id) {
				return mOriginal.GetTagRects(id);
			}

			/// <summary>
			///     Gets an array of the locations of tagged visible items before Doc.Transform is applied.
			/// </summary>
			[Category("Operation")]
			[Description("Gets an array of the locations of tagged visible items before Doc.Transform is applied.")]
			public virtual XRect[] GetTagUntransformedRects(int id) {
				return mOriginal.GetTagUntransformedRects(id);
			}

			/// <summary>
			///     Retrieves the HTTP status code.
			/// </summary>
			[Category("Operation")]
			[Description("Retrieves the HTTP status code.")]
			public virtual int GetHttpStatusCode(int id) {
				return mOriginal.GetHttpStatusCode(id);
			}

			/// <summary>
			///     Retrieves the client side onload script return value.
			/// </summary>
			[Category("Operation")]
			[Description("Retrieves the client side onload script return value.")]
			public virtual string GetScriptReturn(int id) {
				return mOriginal.GetScriptReturn(id);
			}
			#endregion
		}
		#endregion

		#region GECKO Specific Options

		/// <summary>
		/// An object that provides access to only the HTML options supported by the Gecko HTML engine.
		/// </summary>
		[Category("Settings")]
		[Description("An object that provides access to only the HTML options supported by the Gecko HTML engine.")]
		public virtual IHtmlGeckoOptions ForGecko {
			// This shares the cached implementor with ForMSHtml, so after the first call both
			// views are the same object.
			get {
				if (mImplementor == null) mImplementor = new OptionsImplementor(this);
				return mImplementor;
			}
		}

		/// <summary>
		/// A helper filter to give only the HtmlOptions supported by Gecko HTML engine.
		/// </summary>
		[Obsolete("Use ForGecko instead.")]
		[Category("Settings")]
		[Description("A helper filter to give only the HtmlOptions supported by Gecko HTML engine.")]
		public virtual GeckoSubsetType GeckoSubset {
			// A new wrapper is created on every access. All state stays in the XHtmlOptions
			// instance it wraps.
			get { return new GeckoSubsetType(this); }
		}

		/// <summary>
		///     helper filter to give only the HtmlOptions supported by Gecko HTML engine.
		/// </summary>
		[Obsolete("Use IHtmlGeckoOptions instead.")]
		[Category("Component")]
		[Description("helper filter to give only the HtmlOptions supported by Gecko HTML engine.")]
		public class GeckoSubsetType {
			// Debugger browsable.
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			XHtmlOptions mOriginal;
			
			/// <summary>
			/// Every member forwards to mOriginal, so settings made through this view and through
			/// the full object are the same settings.
			/// </summary>
			internal GeckoSubsetType(XHtmlOptions options) { mOriginal = options; }

			/// <summary>
			///     Whether hyperlinks should be live.
			/// </summary>
			[Category("Settings")]
			[Description("Whether hyperlinks should be live.")]
			public virtual bool AddLinks {
				get { return mOriginal.AddLinks; }
				set { mOriginal.AddLinks = value; }
			}

			/// <summary>
			///     Whether movies and other active content should be live.
			/// </summary>
			[Category("Settings")]
			[Description("Whether movies and other active content should be live.")]
			public virtual bool AddMovies {
				get { return mOriginal.AddMovies; }
				set { mOriginal.AddMovies = value; }
			}

			/// <summary>
			///     Whether form fields should be live.
			/// </summary>
			[Category("Settings")]
			[Description("Whether form fields should be live.")]
			public virtual bool AddForms {
				get { return mOriginal.AddForms; }
				set { mOriginal.AddForms = value; }
			}

			/// <summary>
			///     Whether the location of certain tags should be noted.
			/// </summary>
			[Category("Settings")]
			[Description("Whether the location of certain tags should be noted.")]
			public virtual bool AddTags {
				get { return mOriginal.AddTags; }
				set { mOriginal.AddTags = value; }
			}

			/// <summary>
			///     Whether the values of form elements, except radio buttons, with the same name
			///     are distinct.
			/// </summary>
			[Category("Settings")]
			[Description("Whether the values of form elements, except radio buttons, with the same name are distinct.")]
			public virtual bool MakeFieldNamesUnique {
				get { return mOriginal.MakeFieldNamesUnique; }
				set { mOriginal.MakeFieldNamesUnique = value; }
			}

			/// <summary>
			///     Whether font substitution should be used to reduce file size.
			/// </summary>
			[Category("Settings")]
			[Description("Whether font substitution should be used to reduce file size.")]
			public virtual bool FontSubstitute {
				get { return mOriginal.FontSubstitute; }
				set { mOriginal.FontSubstitute = value; }
			}

			/// <summary>
			///     Whether fonts should be embedded rather than referenced.
			/// </summary>
			[Category("Settings")]
			[Description("Whether fonts should be embedded rather than referenced.")]
			public virtual bool FontEmbed {
				get { return mOriginal.FontEmbed; }
				set { mOriginal.FontEmbed = value; }
			}

			/// <summary>
			///     Whether embedded fonts should be subset.
			/// </summary>
			[Category("Settings")]
			[Description("Whether embedded fonts should be subset.")]
			public virtual bool FontSubset {
				get { return mOriginal.FontSubset; }
				set { mOriginal.FontSubset = value; }
			}

			/// <summary>
			///     Whether fonts with restricted licensing should be protected from embedding.
			/// </summary>
			[Category("Settings")]
			[Description("Whether fonts with restricted licensing should be protected from embedding.")]
			public virtual bool FontProtection {
				get { return mOriginal.FontProtection; }
				set { mOriginal.FontProtection = value; }
			}

			/// <summary>
			///     The quality of compression acceptable for continuous tone images such as JPEGs.
			/// </summary>
			[Category("Settings")]
			[Description("The quality of compression acceptable for continuous tone images such as JPEGs.")]
			public virtual int ImageQuality {
				get { return mOriginal.ImageQuality; }
				set { mOriginal.ImageQuality = value; }
			}

			/// <summary>
			///     The maximum amount of time allowed for obtaining a page (ms).
			/// </summary>
			[Category("Settings")]
			[Description("The maximum amount of time allowed for obtaining a page (ms).")]
			public virtual int Timeout {
				get { return mOriginal.Timeout; }
				set { mOriginal.Timeout = value; }
			}

			/// <summary>
			///     A user name to be used for authentication.
			/// </summary>
			[Category("Settings")]
			[Description("A user name to be used for authentication.")]
			public virtual string LogonName {
				get { return mOriginal.LogonName; }
				set { mOriginal.LogonName = value; }
			}

			/// <summary>
			///     A password to be used for authentication.
			/// </summary>
			[Category("Settings")]
			[Description("A password to be used for authentication.")]
			public virtual string LogonPassword {
				get { return mOriginal.LogonPassword; }
				set { mOriginal.LogonPassword = value; }
			}

			/// <summary>
			///     The minimum width to be used for auto-sized pages.
			/// </summary>
			[Category("Settings")]
			[Description("The minimum width to be used for auto-sized pages.")]
			public virtual int InitialWidth {
				get { return mOriginal.InitialWidth; }
				set { mOriginal.InitialWidth = value; }
			}

			/// <summary>
			///     The number of times a page should be retried if unavailable or invalid.
			/// </summary>
			[Category("Settings")]
			[Description("The number of times a page should be retried if unavailable or invalid.")]
			public virtual int RetryCount {
				get { return mOriginal.RetryCount; }
				set { mOriginal.RetryCount = value; }
			}

			/// <summary>
			///     A script to be run after the page is loaded.
			/// </summary>
			[Category("Settings")]
			[Description("A script to be run after the page is loaded.")]
			public virtual string OnLoadScript {
				get { return mOriginal.OnLoadScript; }
				set { mOriginal.OnLoadScript = value; }
			}

			/// <summary>
			///     The request method for URL.
			/// </summary>
			[Category("Settings")]
			[Description("The request method for URL.")]
			public virtual UrlRequestMethodType RequestMethod {
				get { return mOriginal.RequestMethod; }
				set { mOriginal.RequestMethod = value; }
			}

			/// <summary>
			///     Whether to enable JavaScript and VBScript.
			/// </summary>
			[Category("Settings")]
			[Description("Whether to enable JavaScript and VBScript.")]
			public virtual bool UseScript {
				get { return mOriginal.UseScript; }
				set { mOriginal.UseScript = value; }
			}

			/// <summary>
			///     The CSS media to use.
			/// </summary>
			[Category("Settings")]
			[Description("The CSS media to use.")]
			public virtual MediaType Media {
				get { return mOriginal.Media; }
				set { mOriginal.Media = value; }
			}

			/// <summary>
			///     Gets an array of the HTML IDs of tagged visible items.
			/// </summary>
			[Category("Operation")]
			[Description("Gets an array of the HTML IDs of tagged visible items.")]
			public virtual string[] GetTagIDs(int id) {
				return mOriginal.GetTagIDs(id);
			}

			/// <summary>
			///     Gets an array of the locations of tagged visible items.
			/// </summary>
			[Category("Operation")]
			[Description("Gets an array of the locations of tagged visible items.")]
			public virtual XRect[] GetTagRects(int id) {
				return mOriginal.GetTagRects(id);
			}
		}
		#endregion

		#region Options

		/// <summary>
		///     The width of the virtual browser in pixels.
		/// </summary>
		[Category("Settings")]
		[Description("The width of the virtual browser in pixels.")]
		public virtual int BrowserWidth {
			// Every option getter passes mDoc through XUtils.KeepAlive together with the value
			// read from the native options. This keeps the Doc, and the native document it owns,
			// from being collected while the read is still in progress. Removing the wrapper could
			// let a finalizer free the native object in the middle of the call.
			get { return Internal.XUtils.KeepAlive(mDoc, mOptions.BrowserWidth); }
			// Setters write first and call GC.KeepAlive(mDoc) afterwards, so the Doc stays
			// reachable until the native write has finished. The keep-alive must come after the
			// write, not before it.
			set { mOptions.BrowserWidth = value; GC.KeepAlive(mDoc); }
		}

		/// <summary>
		///     A user name to be used for authentication.
		/// </summary>
		[Category("Settings")]
		[Description("A user name to be used for authentication.")]
		public virtual string LogonName {
			get { return Internal.XUtils.KeepAlive(mDoc, mOptions.LogonName); }
			set { mOptions.LogonName = value; GC.KeepAlive(mDoc); }
		}

		/// <summary>
		///     A password to be used for authentication.
		/// </summary>
		[Category("Settings")]
		[Description("A password to be used for authentication.")]
		public virtual string LogonPassword {
			get { return Internal.XUtils.KeepAlive(mDoc, mOptions.LogonPassword); }
			set { mOptions.LogonPassword = value; GC.KeepAlive(mDoc); }
		}

		/// <summary>
		///     Whether hyperlinks should be live.
		/// </summary>
		[Category("Settings")]
		[Description("Whether hyperlinks should be live.")]
		public virtual bool AddLinks {
			get { return Internal.XUtils.KeepAlive(mDoc, mOptions.AddLinks); }
			set { mOptions.AddLinks = value; GC.KeepAlive(mDoc); }
		}

		/// <summary>
		///     Whether form fields should be live.
		/// </summary>
		[Category("Settings")]
		[Description("Whether form fields should be live.")]
		public virtual bool AddForms {
			get { return Internal.XUtils.KeepAlive(mDoc, mOptions.AddForms); }
			set { mOptions.AddForms = value; GC.KeepAlive(mDoc); }
		}

		/// <summary>
		///     Whether movies and other active content should be live.
		/// </summary>
		[Category("Settings")]
		[Description("Whether movies and other active content should be live.")]
		public virtual bool AddMovies {
			get { return Internal.XUtils.KeepAlive(mDoc, mOptions.AddMovies); }
			set { mOptions.AddMovies = value; GC.KeepAlive(mDoc); }
		}

		/// <summary>
		///     Whether the location of certain tags should be noted.
		/// </summary>
		[Category("Settings")]
		[Description("Whether the location of certain tags should be noted.")]
		public virtual bool AddTags {
			get { return Internal.XUtils.KeepAlive(mDoc, mOptions.AddTags); }
			set { mOptions.AddTags = value; GC.KeepAlive(mDoc); }
		}

		/// <summary>
		///     Whether hyperlinks with targets should be allowed to open in a new browser window.
		/// </summary>
		[Category("Settings")]
		[Description("Whether hyperlinks with targets should be allowed to open in a new browser window.")]
		public virtual bool TargetLinks {
			get { return Internal.XUtils.KeepAlive(mDoc, mOptions.TargetLinks); }
			set { mOptions.TargetLinks = value; GC.KeepAlive(mDoc); }
		}

		/// <summary>
		///     Whether the values of form elements, except radio buttons, with the same name
		///     are distinct.
		/// </summary>
		[Category("Settings")]
		[Description("Whether the values of form elements, except radio buttons, with the same name are distinct.")]
		public virtual bool MakeFieldNamesUnique {
			get { return Internal.XUtils.KeepAlive(mDoc, mOptions.MakeFieldNamesUnique); }
			set { mOptions.MakeFieldNamesUnique = value; GC.KeepAlive(mDoc); }
		}

		/// <summary>
		///     Whether font substitution should be used to reduce file size.
		/// </summary>
		[Category("Settings")]
		[Description("Whether font substitution should be used to reduce file size.")]
		public virtual bool FontSubstitute {
			get { return Internal.XUtils.KeepAlive(mDoc, mOptions.FontSubstitute); }
			set { mOptions.FontSubstitute = value; GC.KeepAlive(mDoc); }
		}

		/// <summary>
		///     Whether fonts should be embedded rather than referenced.
		/// </summary>
		[Category("Settings")]
		[Description("Whether fonts should be embedded rather than referenced.")]
		public virtual bool FontEmbed {
			get { return Internal.XUtils.KeepAlive(mDoc, mOptions.FontEmbed); }
			set { mOptions.FontEmbed = value; GC.KeepAlive(mDoc); }
		}

		/// <summary>
		///     Whether embedded fonts should be subset.
		/// </summary>
		[Category("Settings")]
		[Description("Whether embedded fonts should be subset.")]
		public virtual bool FontSubset {
			get { return Internal.XUtils.KeepAlive(mDoc, mOptions.FontSubset); }
			set { mOptions.FontSubset = value; GC.KeepAlive(mDoc); }
		}

		/// <summary>
		///     Whether fonts with restricted licensing should be protected from embedding.
		/// </summary>
		[Category("Settings")]
		[Description("Whether fonts with restricted licensing should be protected from embedding.")]
		public virtual bool FontProtection {
			get { return Internal.XUtils.KeepAlive(mDoc, mOptions.FontProtection); }
			set { mOptions.FontProtection = value; GC.KeepAlive(mDoc); }
		}

		/// <summary>
		///     The quality of compression acceptable for continuous tone images such as JPEGs.
		/// </summary>
		[Category("Settings")]
		[Description("The quality of compression acceptable for continuous tone images such as JPEGs.")]
		public virtual int ImageQuality {
			get { return Internal.XUtils.KeepAlive(mDoc, mOptions.ImageQuality); }
			set { mOptions.ImageQuality = value; GC.KeepAlive(mDoc); }
		}

		/// <summary>
		///     The maximum amount of time allowed for obtaining a page (ms).
		/// </summary>
		[Category("Settings")]
		[Description("The maximum amount of time allowed for obtaining a page (ms).")]
		public virtual int Timeout {
			get { return Internal.XUtils.KeepAlive(mDoc, mOptions.Timeout); }
			set { mOptions.Timeout = value; GC.KeepAlive(mDoc); }
		}

		/// <summary>
		///     The minimum number of content items required for a page to be valid.
		/// </summary>
		[Category("Settings")]
		[Description("The minimum number of content items required for a page to be valid.")]
		public virtual int ContentCount {
			get { return Internal.XUtils.KeepAlive(mDoc, mOptions.ContentCount); }
			set { mOptions.ContentCount = value; GC.KeepAlive(mDoc); }
		}

		/// <summary>
		///     The number of times a page should be retried if unavailable or invalid.
		/// </summary>
		[Category("Settings")]
		[Description("The number of times a page should be retried if unavailable or invalid.")]
		public virtual int RetryCount {
			get { return Internal.XUtils.KeepAlive(mDoc, mOptions.RetryCount); }
			set { mOptions.RetryCount = value; GC.KeepAlive(mDoc); }
		}

		/// <summary>
		///     Whether content should be rendered in multipaged format.
		/// </summary>
		[Category("Settings")]
		[Description("Whether content should be rendered in multipaged format.")]
		public virtual bool Paged {
			get { return Internal.XUtils.KeepAlive(mDoc, mOptions.Paged); }
			set { mOptions.Paged = value; GC.KeepAlive(mDoc); }
		}

		/// <summary>
		///     Whether to hide the background color of a page.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to hide the background color of a page.")]
		public virtual bool HideBackground {
			get { return Internal.XUtils.KeepAlive(mDoc, mOptions.HideBackground); }
			set { mOptions.HideBackground = value; GC.KeepAlive(mDoc); }
		}

		/// <summary>
		///     Additional HTTP headers to send in the request.
		/// </summary>
		[Category("Settings")]
		[Description("Additional HTTP headers to send in the request.")]
		public virtual string HttpAdditionalHeaders {
			get { return Internal.XUtils.KeepAlive(mDoc, mOptions.HttpAdditionalHeaders); }
			set { mOptions.HttpAdditionalHeaders = value; GC.KeepAlive(mDoc); }
		}

		/// <summary>
		///     The user-agent string.
		/// </summary>
		[Category("Settings")]
		[Description("The user-agent string.")]
		public virtual string UserAgent {
			get { return Internal.XUtils.KeepAlive(mDoc, mOptions.UserAgent); }
			set { mOptions.UserAgent = value; GC.KeepAlive(mDoc); }
		}

		/// <summary>
		///     A script to be run after the page is loaded.
		/// </summary>
		[Category("Settings")]
		[Description("A script to be run after the page is loaded.")]
		public virtual string OnLoadScript {
			get { return Internal.XUtils.KeepAlive(mDoc, mOptions.OnLoadScript); }
			set { mOptions.OnLoadScript = value; GC.KeepAlive(mDoc); }
		}

		/// <summary>
		///     The request method for URL.
		/// </summary>
		[Category("Settings")]
		[Description("The request method for URL.")]
		public virtual UrlRequestMethodType RequestMethod {
			// The native side stores this as an int, so the enum is converted in both directions.
			// An undefined enum value passes through unchecked.
			get { return (UrlRequestMethodType)Internal.XUtils.KeepAlive(mDoc, mOptions.RequestMethod); }
			set { mOptions.RequestMethod = (int)value; GC.KeepAlive(mDoc); }
		}

		/// <summary>
		///     Whether to disable automatic cookies.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to disable automatic cookies.")]
		public virtual bool NoCookie {
			get { return Internal.XUtils.KeepAlive(mDoc, mOptions.NoCookie); }
			set { mOptions.NoCookie = value; GC.KeepAlive(mDoc); }
		}

		/// <summary>
		///     Whether to reload page.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to reload page.")]
		public virtual bool ReloadPage {
			get { return Internal.XUtils.KeepAlive(mDoc, mOptions.ReloadPage); }
			set { mOptions.ReloadPage = value; GC.KeepAlive(mDoc); }
		}

		/// <summary>
		///     The rendering engine to use for HTML conversion.
		/// </summary>
		[Category("Settings")]
		[Description("The rendering engine to use for HTML conversion.")]
		public virtual EngineType Engine {
			// Read the engine into a local before calling GC.KeepAlive so the owning Doc stays
			// reachable until the native read has finished. The value is then cast to the public
			// EngineType, which relies on the two enums sharing numeric values.
			get {
				Internal.HtmlEngine engine = mOptions.Engine;
				GC.KeepAlive(mDoc);
				return (EngineType)engine;
			}
			set { mOptions.Engine = (Internal.HtmlEngine)value; GC.KeepAlive(mDoc); }
		}

		/// <summary>
		///     The CSS media to use.
		/// </summary>
		[Category("Settings")]
		[Description("The CSS media to use.")]
		public virtual MediaType Media {
			// Media is stored as an int on the native side. It takes part in the CheckValidity
			// rule for Gecko, where screen media requires UseScript.
			get { return (MediaType)Internal.XUtils.KeepAlive(mDoc, mOptions.Media); }
			set { mOptions.Media = (int)value; GC.KeepAlive(mDoc); }
		}

		/// <summary>
		///     The conditions under which to coerce a vector output.
		/// </summary>
		[Category("Settings")]
		[Description("The conditions under which to coerce a vector output.")]
		public virtual HtmlRenderConditions CoerceVector {
			get { return (HtmlRenderConditions)Internal.XUtils.KeepAlive(mDoc, mOptions.CoerceVector); }
			set { mOptions.CoerceVector = (int)value; GC.KeepAlive(mDoc); }
		}

		/// <summary>
		///     The conditions under which to disable vector-output coercion.
		/// </summary>
		[Category("Settings")]
		[Description("The conditions under which to disable vector-output coercion.")]
		public virtual HtmlRenderConditions DisableVectorCoercion {
			get { return (HtmlRenderConditions)Internal.XUtils.KeepAlive(mDoc, mOptions.DisableVectorCoercion); }
			set { mOptions.DisableVectorCoercion = (int)value; GC.KeepAlive(mDoc); }
		}

		/// <summary>
		///     Whether to host a WebBrowser control.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to host a WebBrowser control.")]
		public virtual bool HostWebBrowser {
			get { return Internal.XUtils.KeepAlive(mDoc, mOptions.HostWebBrowser); }
			set { mOptions.HostWebBrowser = value; GC.KeepAlive(mDoc); }
		}

		/// <summary>
		///     Whether to deactivate the WebBrowser.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to deactivate the WebBrowser.")]
		public virtual bool DeactivateWebBrowser {
			get { return Internal.XUtils.KeepAlive(mDoc, mOptions.DeactivateWebBrowser); }
			set { mOptions.DeactivateWebBrowser = value; GC.KeepAlive(mDoc); }
		}

		/// <summary>
		///     The method for loading URI/HTML.
		/// </summary>
		[Category("Settings")]
		[Description("The method for loading URI/HTML.")]
		public virtual PageLoadMethodType PageLoadMethod {
			get { return (PageLoadMethodType)Internal.XUtils.KeepAlive(mDoc, mOptions.PageLoadMethod); }
			set { mOptions.PageLoadMethod = (int)value; GC.KeepAlive(mDoc); }
		}

		/// <summary>
		///     The module for obtaining URI/HTML data.
		/// </summary>
		[Category("Settings")]
		[Description("The module for obtaining URI/HTML data.")]
		public virtual TransferModuleType TransferModule {
			get { return (TransferModuleType)Internal.XUtils.KeepAlive(mDoc, mOptions.TransferModule); }
			set { mOptions.TransferModule = (int)value; GC.KeepAlive(mDoc); }
		}

		/// <summary>
		///     Whether to enable JavaScript and VBScript.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to enable JavaScript and VBScript.")]
		public virtual bool UseScript {
			get { return Internal.XUtils.KeepAlive(mDoc, mOptions.UseScript); }
			set { mOptions.UseScript = value; GC.KeepAlive(mDoc); }
		}

		/// <summary>
		///     Whether to enable ActiveX.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to enable ActiveX.")]
		public virtual bool UseActiveX {
			get { return Internal.XUtils.KeepAlive(mDoc, mOptions.UseActiveX); }
			set { mOptions.UseActiveX = value; GC.KeepAlive(mDoc); }
		}

		/// <summary>
		///     Whether to enable Java.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to enable Java.")]
		public virtual bool UseJava {
			get { return Internal.XUtils.KeepAlive(mDoc, mOptions.UseJava); }
			set { mOptions.UseJava = value; GC.KeepAlive(mDoc); }
		}

		/// <summary>
		///     Whether to enable Video.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to enable Video.")]
		public virtual bool UseVideo {
			get { return Internal.XUtils.KeepAlive(mDoc, mOptions.UseVideo); }
			set { mOptions.UseVideo = value; GC.KeepAlive(mDoc); }
		}

		/// <summary>
		///     Whether to resynchronize page.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to resynchronize page.")]
		public virtual bool UseResync {
			get { return Internal.XUtils.KeepAlive(mDoc, mOptions.UseResync); }
			set { mOptions.UseResync = value; GC.KeepAlive(mDoc); }
		}

		/// <summary>
		///     Whether any proxy servers should re-request items of content.
		/// </summary>
		[Category("Settings")]
		[Description("Whether any proxy servers should re-request items of content.")]
		public virtual bool UseNoCache {
			get { return Internal.XUtils.KeepAlive(mDoc, mOptions.UseNoCache); }
			set { mOptions.UseNoCache = value; GC.KeepAlive(mDoc); }
		}

		/// <summary>
		///     Whether to use theme.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to use theme.")]
		public virtual bool UseTheme {
			// This property is read-only. It can only be changed through SetTheme.
			get { return Internal.XUtils.KeepAlive(mDoc, mOptions.UseTheme); }
		}

		/// <summary>
		///     Whether not to use theme.
		/// </summary>
		[Category("Settings")]
		[Description("Whether not to use theme.")]
		public virtual bool NoTheme {
			// This property is read-only, like UseTheme, and is set only through SetTheme.
			get { return Internal.XUtils.KeepAlive(mDoc, mOptions.NoTheme); }
		}

		/// <summary>
		///     Whether the page cache should be searched first.
		/// </summary>
		[Category("Settings")]
		[Description("Whether the page cache should be searched first.")]
		public virtual bool PageCacheEnabled {
			get { return Internal.XUtils.KeepAlive(mDoc, mOptions.PageCacheEnabled); }
			set { mOptions.PageCacheEnabled = value; GC.KeepAlive(mDoc); }
		}

		/// <summary>
		///     The length of time that pages can be held in the cache (ms).
		/// </summary>
		[Category("Settings")]
		[Description("The length of time that pages can be held in the cache (ms).")]
		public virtual int PageCacheExpiry {
			get { return Internal.XUtils.KeepAlive(mDoc, mOptions.PageCacheExpiry); }
			set { mOptions.PageCacheExpiry = value; GC.KeepAlive(mDoc); }
		}

		/// <summary>
		///     The number of pages that can be held in the cache.
		/// </summary>
		[Category("Settings")]
		[Description("The number of pages that can be held in the cache.")]
		public virtual int PageCacheSize {
			get { return Internal.XUtils.KeepAlive(mDoc, mOptions.PageCacheSize); }
			set { mOptions.PageCacheSize = value; GC.KeepAlive(mDoc); }
		}

		/// <summary>
		///     The maximum size at which an image may be regarded as atomic.
		/// </summary>
		[Category("Settings")]
		[Description("The maximum size at which an image may be regarded as atomic.")]
		public virtual int MaxAtomicImageSize {
			get { return Internal.XUtils.KeepAlive(mDoc, mOptions.MaxAtomicImageSize); }
			set { mOptions.MaxAtomicImageSize = value; GC.KeepAlive(mDoc); }
		}

		/// <summary>
		///     Whether HTML pages are marked up before conversion to PDF.
		/// </summary>
		[Category("Settings")]
		[Description("Whether HTML pages are marked up before conversion to PDF.")]
		public virtual bool DoMarkup {
			get { return Internal.XUtils.KeepAlive(mDoc, mOptions.DoMarkup); }
			set { mOptions.DoMarkup = value; GC.KeepAlive(mDoc); }
		}

		/// <summary>
		///     Whether HTML layout is checked and adjusted for optimal output to PDF.
		/// </summary>
		[Category("Settings")]
		[Description("Whether HTML layout is checked and adjusted for optimal output to PDF.")]
		public virtual bool AdjustLayout {
			get { return Internal.XUtils.KeepAlive(mDoc, mOptions.AdjustLayout); }
			set { mOptions.AdjustLayout = value; GC.KeepAlive(mDoc); }
		}

		/// <summary>
		///     Whether to automatically clip redundant content at the end of the page.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to automatically clip redundant content at the end of the page.")]
		public virtual bool AutoTruncate {
			get { return Internal.XUtils.KeepAlive(mDoc, mOptions.AutoTruncate); }
			set { mOptions.AutoTruncate = value; GC.KeepAlive(mDoc); }
		}

		/// <summary>
		///     Whether to improve the support for page-break-inside of avoid.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to improve the support for page-break-inside of avoid.")]
		public virtual bool ImprovePageBreakAvoid {
			get { return Internal.XUtils.KeepAlive(mDoc, mOptions.ImprovePageBreakAvoid); }
			set { mOptions.ImprovePageBreakAvoid = value; GC.KeepAlive(mDoc); }
		}

		/// <summary>
		///     Whether to improve the support for page break in table to prevent missing rows.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to improve the support for page break in table to prevent missing rows.")]
		public virtual bool ImprovePageBreakInTable {
			get { return Internal.XUtils.KeepAlive(mDoc, mOptions.ImprovePageBreakInTable); }
			set { mOptions.ImprovePageBreakInTable = value; GC.KeepAlive(mDoc); }
		}

		/// <summary>
		///     Whether to disable the default background color.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to disable the default background color.")]
		public virtual bool NoDefaultBackground {
			get { return Internal.XUtils.KeepAlive(mDoc, mOptions.NoDefaultBackground); }
			set { mOptions.NoDefaultBackground = value; GC.KeepAlive(mDoc); }
		}

		/// <summary>
		///     Whether to disable the snap rounding of coordinates and lengths.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to disable the snap rounding of coordinates and lengths.")]
		public virtual bool NoSnapRounding {
			get { return Internal.XUtils.KeepAlive(mDoc, mOptions.NoSnapRounding); }
			set { mOptions.NoSnapRounding = value; GC.KeepAlive(mDoc); }
		}

		/// <summary>
		///     The minimum width to be used for auto-sized pages.
		/// </summary>
		[Category("Settings")]
		[Description("The minimum width to be used for auto-sized pages.")]
		public virtual int InitialWidth {
			get { return Internal.XUtils.KeepAlive(mDoc, mOptions.InitialWidth); }
			set { mOptions.InitialWidth = value; GC.KeepAlive(mDoc); }
		}

		/// <summary>
		///     The percentage of the current drawing area in which HTML breaks can occur.
		/// </summary>
		[Category("Settings")]
		[Description("The percentage of the current drawing area in which HTML breaks can occur.")]
		public virtual int BreakZoneSize {
			get { return Internal.XUtils.KeepAlive(mDoc, mOptions.BreakZoneSize); }
			set { mOptions.BreakZoneSize = value; GC.KeepAlive(mDoc); }
		}

		/// <summary>
		///     The page break logic for HTML.
		/// </summary>
		[Category("Settings")]
		[Description("The page break logic for HTML.")]
		public virtual HtmlBreakMethodType BreakMethod {
			get { return (HtmlBreakMethodType)Internal.XUtils.KeepAlive(mDoc, mOptions.BreakMethod); }
			set { mOptions.BreakMethod = (int)value; GC.KeepAlive(mDoc); }
		}
		#endregion
		#endregion

		#region Internal Options Objects

		/// <summary>
		/// The managed options are created lazily on first use and cached. Later calls return the
		/// same instance, and OptionsImplementor relies on this to share it.
		/// </summary>
		internal Internal.HtmlManagedOptions Managed {
			get {
				if (mManagedOptions == null) mManagedOptions = new Internal.HtmlManagedOptions(null);
				return mManagedOptions;
			}
		}

		#region ProcessOptionsType

		/// <summary>
		///     The options for new worker processes.
		/// </summary>
		[Category("Settings")]
		[Description("The options for new worker processes.")]
		public virtual XHtmlProcessOptions ProcessOptions {
			// The process options are created lazily with a back reference to this object and then
			// cached, so later reads return the same instance.
			get {
				if (mProcessOptions == null) mProcessOptions = new XHtmlProcessOptions(this);
				return mProcessOptions;
			}
		}
		#endregion

		#region HtmlCallback

		/// <summary>
		///     The delegate called during HTML rendering.
		/// </summary>
		[Category("Settings")]
		[Description("The delegate called during HTML rendering.")]
		public virtual HtmlCallback HtmlCallback {
			// Both callbacks are stored on the Doc itself, not in the native options, so they
			// survive independently of mOptions. Because they are shared through mDoc, every view
			// of this Doc sees the same delegate. Assigning null clears the callback.
			get { return mDoc.mHtmlCallback; }
			set { mDoc.mHtmlCallback = value; }
		}
		#endregion

		#region HtmlEmbedCallback

		/// <summary>
		///     The delegate called during HTML rendering.
		/// </summary>
		[Category("Settings")]
		[Description("The delegate called during HTML rendering.")]
		public virtual HtmlEmbedCallback HtmlEmbedCallback {
			// Like HtmlCallback, this delegate lives on the Doc and is shared by every options
			// view of that Doc.
			get { return mDoc.mHtmlEmbedCallback; }
			set { mDoc.mHtmlEmbedCallback = value; }
		}
		#endregion

		#endregion

		#region Methods

		#region SetTheme

		/// <summary>
		///     Sets whether to use theme or not.
		/// </summary>
		[Category("Settings")]
		[Description("Sets whether to use theme or not.")]
		public virtual void SetTheme(bool useTheme) {
			// This overload always sets noTheme to the opposite of useTheme. The two-argument
			// overload lets both be given separately, including both false or both true.
			SetTheme(useTheme, !useTheme);
		}

		/// <summary>
		///     Sets whether to use theme or not.
		/// </summary>
		[Category("Settings")]
		[Description("Sets whether to use theme or not.")]
		public virtual void SetTheme(bool useTheme, bool noTheme) {
			mOptions.SetTheme(useTheme, noTheme);
			GC.KeepAlive(mDoc);
		}
		#endregion

		#region PageCacheClear

		/// <summary>
		///     Clear all items from the page cache.
		/// </summary>
		[Category("Operation")]
		[Description("Clear all items from the page cache.")]
		public virtual void PageCacheClear() {
			mOptions.PageCacheClear();
			GC.KeepAlive(mDoc);
		}
		#endregion

		#region PageCachePurge

		/// <summary>
		///     Clear all expired items from the page cache.
		/// </summary>
		[Category("Operation")]
		[Description("Clear all expired items from the page cache.")]
		public virtual void PageCachePurge() {
			mOptions.PageCachePurge();
			GC.KeepAlive(mDoc);
		}
		#endregion

		#region LinkPages

		/// <summary>
		///     Convert external links to internal links wherever possible.
		/// </summary>
		[Category("Operation")]
		[Description("Convert external links to internal links wherever possible.")]
		public virtual void LinkPages() {
			mOptions.LinkPages();
			GC.KeepAlive(mDoc);
		}
		#endregion

		#region LinkDestinations

		/// <summary>
		///     Convert external links to internal links.
		/// </summary>
		[Category("Operation")]
		[Description("Convert external links to internal links.")]
		public virtual int LinkDestinations(IEnumerable<int> ids) {
			// The same sequence serves as both the link IDs and the destination IDs, and linkPages
			// is false. The sequence may be enumerated more than once, so a generator that yields
			// different values on each pass would give inconsistent input.
			return LinkDestinations(ids, ids, false);
		}

		/// <summary>
		///     Convert external links to internal links.
		/// </summary>
		[Category("Operation")]
		[Description("Convert external links to internal links.")]
		public virtual int LinkDestinations(IEnumerable<int> linkIDs, IEnumerable<int> destIDs, bool linkPages) {
			// This works on the Doc's inner native document rather than on mOptions, so it does
			// not depend on the HTML options state.
			return Internal.XUtils.KeepAlive(mDoc, Internal.XUtils.LinkDestinations(mDoc.mDoc, linkIDs, destIDs, linkPages));
		}
		#endregion

		#region GetTagIDs

		/// <summary>
		///     Gets an array of the HTML IDs of tagged visible items.
		/// </summary>
		[Category("Operation")]
		[Description("Gets an array of the HTML IDs of tagged visible items.")]
		public virtual string[] GetTagIDs(int id) {
			return Internal.XUtils.KeepAlive(mDoc, mOptions.GetTagIDs(id));
		}
		#endregion

		#region GetTagRects

		/// <summary>
		///     Gets an array of the locations of tagged visible items.
		/// </summary>
		[Category("Operation")]
		[Description("Gets an array of the locations of tagged visible items.")]
		public virtual XRect[] GetTagRects(int id) {
			// The native layer returns each rectangle as a string, and each string is parsed into
			// an XRect here. The keep-alive is placed straight after the native call, before
			// parsing, because the parsing does not touch native state.
			string[] tags = mOptions.GetTagRects(id); GC.KeepAlive(mDoc);
			// A null result from the native layer becomes an empty array, so callers never receive
			// null.
			if (tags == null) return new XRect[0];
			int length = tags.Length;
			XRect[] ret = new XRect[length];
			for(int i = 0; i < length; i++)
				ret[i] = new XRect(tags[i]);
			return ret;
		}
		#endregion

		#region GetTagUntransformedRects

		/// <summary>
		///     Gets an array of the locations of tagged visible items before Doc.Transform is applied.
		/// </summary>
		[Category("Operation")]
		[Description("Gets an array of the locations of tagged visible items before Doc.Transform is applied.")]
		public virtual XRect[] GetTagUntransformedRects(int id) {
			// This follows the same pattern as GetTagRects but gives coordinates before
			// Doc.Transform is applied. A null result also yields an empty array.
			string[] tags = mOptions.GetTagUntransformedRects(id); GC.KeepAlive(mDoc);
			if (tags == null) return new XRect[0];
			int length = tags.Length;
			XRect[] ret = new XRect[length];
			for(int i = 0; i < length; i++)
				ret[i] = new XRect(tags[i]);
			return ret;
		}
		#endregion

		#region GetHttpStatusCode

		/// <summary>
		///     Retrieves the HTTP status code.
		/// </summary>
		[Category("Operation")]
		[Description("Retrieves the HTTP status code.")]
		public virtual int GetHttpStatusCode(int id) {
			return Internal.XUtils.KeepAlive(mDoc, mOptions.GetHttpStatusCode(id));
		}
		#endregion

		#region GetScriptReturn

		/// <summary>
		///     Retrieves the client side onload script return value.
		/// </summary>
		[Category("Operation")]
		[Description("Retrieves the client side onload script return value.")]
		public virtual string GetScriptReturn(int id) {
			return Internal.XUtils.KeepAlive(mDoc, mOptions.GetScriptReturn(id));
		}
		#endregion

		#region EndTasks

		/// <summary>
		///     Ends any HTML Engine worker threads or processes.
		/// </summary>
		[Category("Operation")]
		[Description("Ends any HTML Engine worker threads or processes.")]
		public virtual int EndTasks(TaskState condition) {
			// Exit quickly if nothing to do.
			if (condition == TaskState.Never)
				return 0;

			// The type of task to be end must also be considered.
			EngineType type = Engine;
			// The engine is read at the moment of the call, so changing Engine beforehand changes
			// which workers are targeted. The check for TaskState.Never above returns 0 before
			// this point, even for MSHtml or an invalid engine, and never throws in that case.
			switch (type) {
			case EngineType.MSHtml:
				// Ending tasks is not offered for MSHtml. The call always throws, even for
				// conditions that would otherwise be valid.
				throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(0x5A2E456B));
			case EngineType.Gecko:
				// The public TaskState is cast to the internal enum, which relies on the two
				// having matching numeric values. This call reaches worker processes at the
				// GeckoRpc level, not just those tied to this Doc, and it returns whatever count
				// GeckoRpc reports.
				return Internal.Gecko.GeckoRpc.TerminateWorkers((WebAlvetor.ABCpdf14.TaskState)condition);
			default:
				// Any other engine value is an error and produces the same exception as
				// CheckValidity.
				throw Internal.XUtils.NewInvalidHtmlEngineException();
			}
		}
		#endregion
		#endregion

		#region IHtmlMSHtmlOptions and IHtmlGeckoOptions Implementation

		/// <summary>
		/// This class derives from XHtmlOptions and shares the same Doc and native options, so the
		/// interfaces act on live settings. Because it is sealed and private, callers only ever see
		/// it through IHtmlMSHtmlOptions or IHtmlGeckoOptions.
		/// </summary>
		private sealed class OptionsImplementor : XHtmlOptions, IHtmlMSHtmlOptions, IHtmlGeckoOptions {
			public OptionsImplementor(XHtmlOptions original):
				base(original.mDoc, original.mOptions) {
				// The managed and process options are taken from the original instance, which
				// creates them if they do not exist yet. This means both objects are shared and
				// not duplicated. Without this step the implementor would lazily create its own
				// separate copies, and settings made through one object would not appear in the
				// other.
				mManagedOptions = original.Managed;
				mProcessOptions = original.ProcessOptions;
			}

			/// <summary>
			/// Each call creates a new RPC helper from the shared native and managed options, so
			/// the reported version reflects the current settings.
			/// </summary>
			public Version GetGeckoVersion() {
				Version ret = new Internal.Gecko.GeckoRpc(mOptions, mManagedOptions).GetXULVersion();
				// The KeepAlive comes after the RPC call so the Doc cannot be collected while the
				// query is still running.
				GC.KeepAlive(mDoc);
				return ret;
			}
		}
		#endregion
	}
}
