using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal.Gecko;

namespace WebAlvetor.ABCpdf14
{
	partial class XHtmlOptions
	{
		/// <summary>
		/// One view object is created lazily and reused by ForMSHtml, ForGecko, ForChrome and
		/// ForWebKit, so all four return the same instance.
		/// </summary>
		private HtmlEngineView forHtmlEngine;

		/// <summary>
		/// An object that provides access to only the HTML options supported by the MSHTML engine.
		/// </summary>
		[Category("Settings"), Description("An object that provides access to only the HTML options supported by the MSHTML engine.")]
		public virtual IHtmlMSHtmlOptions ForMSHtml { get { if (forHtmlEngine == null) forHtmlEngine = new HtmlEngineView(this); return forHtmlEngine; } }
		/// <summary>
		/// An object that provides access to only the HTML options supported by the Gecko HTML engine.
		/// </summary>
		[Category("Settings"), Description("An object that provides access to only the HTML options supported by the Gecko HTML engine.")]
		public virtual IHtmlGeckoOptions ForGecko { get { if (forHtmlEngine == null) forHtmlEngine = new HtmlEngineView(this); return forHtmlEngine; } }
		/// <summary>
		/// An object that provides access to only the HTML options supported by the ABCChrome engine.
		/// </summary>
		[Category("Settings"), Description("An object that provides access to only the HTML options supported by the ABCChrome engine.")]
		public virtual IHtmlChromeOptions ForChrome { get { if (forHtmlEngine == null) forHtmlEngine = new HtmlEngineView(this); return forHtmlEngine; } }
		/// <summary>
		/// An object that provides access to only the HTML options supported by the WebKit engine.
		/// </summary>
		[Category("Settings"), Description("An object that provides access to only the HTML options supported by the WebKit engine.")]
		public virtual IHtmlWebKitOptions ForWebKit { get { if (forHtmlEngine == null) forHtmlEngine = new HtmlEngineView(this); return forHtmlEngine; } }
		/// <summary>
		/// A helper filter to give only the HtmlOptions supported by MSHTML HTML engine.
		/// </summary>
		[Obsolete("Use ForMSHtml instead."), Category("Settings"), Description("A helper filter to give only the HtmlOptions supported by MSHTML HTML engine.")]
		public virtual MSHtmlSubsetType MSHtmlSubset { get { return new MSHtmlSubsetType(this); } }
		/// <summary>
		/// A helper filter to give only the HtmlOptions supported by Gecko HTML engine.
		/// </summary>
		[Obsolete("Use ForGecko instead."), Category("Settings"), Description("A helper filter to give only the HtmlOptions supported by Gecko HTML engine.")]
		public virtual GeckoSubsetType GeckoSubset { get { return new GeckoSubsetType(this); } }
		/// <summary>
		/// The engine-specific view of the options, sharing the settings of the owning options.
		/// </summary>
		private sealed class HtmlEngineView : XHtmlOptions, IHtmlMSHtmlOptions, IHtmlGeckoOptions, IHtmlChromeOptions, IHtmlWebKitOptions
		{
			/// <summary>
			/// Reuses the owner's Doc and native options, so a setting changed through a view also
			/// changes on the owner.
			/// </summary>
			public HtmlEngineView(XHtmlOptions options) : base(options.mDoc, options.mOptions)
			{
				// Reading these properties forces the owner to create its managed, process and
				// FireShield objects. The view then shares those instances instead of getting
				// copies.
				mManagedOptions = options.Managed;
				mProcessOptions = options.ProcessOptions;
				mFireShield = options.FireShield;
			}
			/// <summary>
			/// Builds a GeckoRpc from the shared native and managed options to read the Gecko
			/// runtime version. The shown code does not require Gecko to be the selected engine.
			/// </summary>
			public Version GetGeckoVersion()
			{
				Version version = new GeckoRpc(mOptions, mManagedOptions).GetXULVersion();
				// Keeps mDoc reachable until the RPC call that used mOptions has returned.
				GC.KeepAlive(mDoc);
				return version;
			}
		}
		/// <summary>
		/// Helper filter to give only the HtmlOptions supported by MSHTML HTML engine.
		/// </summary>
		[Obsolete("Use IHtmlMSHtmlOptions instead.")]
		[Category("Component"), Description("A helper filter to give only the HtmlOptions supported by Internet Explorer HTML engine.")]
		public class MSHtmlSubsetType
		{
			/// <summary>
			/// MSHtmlSubsetType holds no settings of its own. Every member reads or writes the
			/// owner directly, and each MSHtmlSubset access creates a new wrapper.
			/// </summary>
			private XHtmlOptions mHtmlOptions;
			/// <summary>
			/// Internal, so instances come only from XHtmlOptions.MSHtmlSubset.
			/// </summary>
			internal MSHtmlSubsetType(XHtmlOptions options) { mHtmlOptions = options; }
			/// <summary>
			/// The width of the virtual browser in pixels.
			/// </summary>
			[Category("Settings"), Description("The width of the virtual browser in pixels.")]
			public virtual int BrowserWidth { get { return mHtmlOptions.BrowserWidth; } set { mHtmlOptions.BrowserWidth = value; } }
			/// <summary>
			/// A user name to be used for authentication.
			/// </summary>
			[Category("Settings"), Description("A user name to be used for authentication.")]
			public virtual string LogonName { get { return mHtmlOptions.LogonName; } set { mHtmlOptions.LogonName = value; } }
			/// <summary>
			/// A password to be used for authentication.
			/// </summary>
			[Category("Settings"), Description("A password to be used for authentication.")]
			public virtual string LogonPassword { get { return mHtmlOptions.LogonPassword; } set { mHtmlOptions.LogonPassword = value; } }
			/// <summary>
			/// Whether hyperlinks should be live.
			/// </summary>
			[Category("Settings"), Description("Whether hyperlinks should be live.")]
			public virtual bool AddLinks { get { return mHtmlOptions.AddLinks; } set { mHtmlOptions.AddLinks = value; } }
			/// <summary>
			/// Whether form fields should be live.
			/// </summary>
			[Category("Settings"), Description("Whether form fields should be live.")]
			public virtual bool AddForms { get { return mHtmlOptions.AddForms; } set { mHtmlOptions.AddForms = value; } }
			/// <summary>
			/// Whether movies and other active content should be live.
			/// </summary>
			[Category("Settings"), Description("Whether movies and other active content should be live.")]
			public virtual bool AddMovies { get { return mHtmlOptions.AddMovies; } set { mHtmlOptions.AddMovies = value; } }
			/// <summary>
			/// Whether the location of certain tags should be noted.
			/// </summary>
			[Category("Settings"), Description("Whether the location of certain tags should be noted.")]
			public virtual bool AddTags { get { return mHtmlOptions.AddTags; } set { mHtmlOptions.AddTags = value; } }
			/// <summary>
			/// Whether hyperlinks with targets should be allowed to open in a new browser window.
			/// </summary>
			[Category("Settings"), Description("Whether hyperlinks with targets should be allowed to open in a new browser window.")]
			public virtual bool TargetLinks { get { return mHtmlOptions.TargetLinks; } set { mHtmlOptions.TargetLinks = value; } }
			/// <summary>
			/// Whether the values of form elements, except radio buttons, with the same name are distinct.
			/// </summary>
			[Category("Settings"), Description("Whether the values of form elements, except radio buttons, with the same name are distinct.")]
			public virtual bool MakeFieldNamesUnique { get { return mHtmlOptions.MakeFieldNamesUnique; } set { mHtmlOptions.MakeFieldNamesUnique = value; } }
			/// <summary>
			/// Whether font substitution should be used to reduce file size.
			/// </summary>
			[Category("Settings"), Description("Whether font substitution should be used to reduce file size.")]
			public virtual bool FontSubstitute { get { return mHtmlOptions.FontSubstitute; } set { mHtmlOptions.FontSubstitute = value; } }
			/// <summary>
			/// Whether fonts should be embedded rather than referenced.
			/// </summary>
			[Category("Settings"), Description("Whether fonts should be embedded rather than referenced.")]
			public virtual bool FontEmbed { get { return mHtmlOptions.FontEmbed; } set { mHtmlOptions.FontEmbed = value; } }
			/// <summary>
			/// Whether embedded fonts should be subset.
			/// </summary>
			[Category("Settings"), Description("Whether embedded fonts should be subset.")]
			public virtual bool FontSubset { get { return mHtmlOptions.FontSubset; } set { mHtmlOptions.FontSubset = value; } }
			/// <summary>
			/// Whether fonts with restricted licensing should be protected from embedding.
			/// </summary>
			[Category("Settings"), Description("Whether fonts with restricted licensing should be protected from embedding.")]
			public virtual bool FontProtection { get { return mHtmlOptions.FontProtection; } set { mHtmlOptions.FontProtection = value; } }
			/// <summary>
			/// The quality of compression acceptable for continuous tone images such as JPEGs.
			/// </summary>
			[Category("Settings"), Description("The quality of compression acceptable for continuous tone images such as JPEGs.")]
			public virtual int ImageQuality { get { return mHtmlOptions.ImageQuality; } set { mHtmlOptions.ImageQuality = value; } }
			/// <summary>
			/// The maximum amount of time allowed for obtaining a page (ms).
			/// </summary>
			[Category("Settings"), Description("The maximum amount of time allowed for obtaining a page (ms).")]
			public virtual int Timeout { get { return mHtmlOptions.Timeout; } set { mHtmlOptions.Timeout = value; } }
			/// <summary>
			/// The minimum number of content items required for a page to be valid.
			/// </summary>
			[Category("Settings"), Description("The minimum number of content items required for a page to be valid.")]
			public virtual int ContentCount { get { return mHtmlOptions.ContentCount; } set { mHtmlOptions.ContentCount = value; } }
			/// <summary>
			/// The number of times a page should be retried if unavailable or invalid.
			/// </summary>
			[Category("Settings"), Description("The number of times a page should be retried if unavailable or invalid.")]
			public virtual int RetryCount { get { return mHtmlOptions.RetryCount; } set { mHtmlOptions.RetryCount = value; } }
			/// <summary>
			/// Whether content should be rendered in multipaged format.
			/// </summary>
			[Category("Settings"), Description("Whether content should be rendered in multipaged format.")]
			public virtual bool Paged { get { return mHtmlOptions.Paged; } set { mHtmlOptions.Paged = value; } }
			/// <summary>
			/// Whether to hide the background color of a page.
			/// </summary>
			[Category("Settings"), Description("Whether content should be rendered in multipaged format.")]
			public virtual bool HideBackground { get { return mHtmlOptions.HideBackground; } set { mHtmlOptions.HideBackground = value; } }
			/// <summary>
			/// Additional HTTP headers to send in the request.
			/// </summary>
			[Category("Settings"), Description("Additional HTTP headers to send in the request.")]
			public virtual string HttpAdditionalHeaders { get { return mHtmlOptions.HttpAdditionalHeaders; } set { mHtmlOptions.HttpAdditionalHeaders = value; } }
			/// <summary>
			/// A script to be run after the page is loaded.
			/// </summary>
			[Category("Settings"), Description("A script to be run after the page is loaded.")]
			public virtual string OnLoadScript { get { return mHtmlOptions.OnLoadScript; } set { mHtmlOptions.OnLoadScript = value; } }
			/// <summary>
			/// The request method for URL.
			/// </summary>
			[Category("Settings"), Description("The request method for URL.")]
			public virtual UrlRequestMethodType RequestMethod { get { return mHtmlOptions.RequestMethod; } set { mHtmlOptions.RequestMethod = value; } }
			/// <summary>
			/// Whether to disable automatic cookies.
			/// </summary>
			[Category("Settings"), Description("Whether to disable automatic cookies.")]
			public virtual bool NoCookie { get { return mHtmlOptions.NoCookie; } set { mHtmlOptions.NoCookie = value; } }
			/// <summary>
			/// The conditions under which to coerce a vector output.
			/// </summary>
			[Category("Settings"), Description("The conditions under which to coerce a vector output.")]
			public virtual HtmlRenderConditions CoerceVector { get { return mHtmlOptions.CoerceVector; } set { mHtmlOptions.CoerceVector = value; } }
			/// <summary>
			/// The conditions under which to disable vector-output coercion.
			/// </summary>
			[Category("Settings"), Description("The conditions under which to disable vector-output coercion.")]
			public virtual HtmlRenderConditions DisableVectorCoercion { get { return mHtmlOptions.DisableVectorCoercion; } set { mHtmlOptions.DisableVectorCoercion = value; } }
			/// <summary>
			/// Whether to host a WebBrowser control.
			/// </summary>
			[Category("Settings"), Description("Whether to host a WebBrowser control.")]
			public virtual bool HostWebBrowser { get { return mHtmlOptions.HostWebBrowser; } set { mHtmlOptions.HostWebBrowser = value; } }
			/// <summary>
			/// Whether to deactivate the WebBrowser.
			/// </summary>
			[Category("Settings"), Description("Whether to deactivate the WebBrowser.")]
			public virtual bool DeactivateWebBrowser { get { return mHtmlOptions.DeactivateWebBrowser; } set { mHtmlOptions.DeactivateWebBrowser = value; } }
			/// <summary>
			/// Whether to enable JavaScript and VBScript.
			/// </summary>
			[Category("Settings"), Description("Whether to enable JavaScript and VBScript.")]
			public virtual bool UseScript { get { return mHtmlOptions.UseScript; } set { mHtmlOptions.UseScript = value; } }
			/// <summary>
			/// Whether to enable ActiveX.
			/// </summary>
			[Category("Settings"), Description("Whether to enable ActiveX.")]
			public virtual bool UseActiveX { get { return mHtmlOptions.UseActiveX; } set { mHtmlOptions.UseActiveX = value; } }
			/// <summary>
			/// Whether to enable Java.
			/// </summary>
			[Category("Settings"), Description("Whether to enable Java.")]
			public virtual bool UseJava { get { return mHtmlOptions.UseJava; } set { mHtmlOptions.UseJava = value; } }
			/// <summary>
			/// Whether to enable Video.
			/// </summary>
			[Category("Settings"), Description("Whether to enable Video.")]
			public virtual bool UseVideo { get { return mHtmlOptions.UseVideo; } set { mHtmlOptions.UseVideo = value; } }
			/// <summary>
			/// Whether to resynchronize page.
			/// </summary>
			[Category("Settings"), Description("Whether to resynchronize page.")]
			public virtual bool UseResync { get { return mHtmlOptions.UseResync; } set { mHtmlOptions.UseResync = value; } }
			/// <summary>
			/// Whether any proxy servers should re-request items of content.
			/// </summary>
			[Category("Settings"), Description("Whether any proxy servers should re-request items of content.")]
			public virtual bool UseNoCache { get { return mHtmlOptions.UseNoCache; } set { mHtmlOptions.UseNoCache = value; } }
			/// <summary>
			/// Whether the page cache should be searched first.
			/// </summary>
			[Category("Settings"), Description("Whether the page cache should be searched first.")]
			public virtual bool PageCacheEnabled { get { return mHtmlOptions.PageCacheEnabled; } set { mHtmlOptions.PageCacheEnabled = value; } }
			/// <summary>
			/// The length of time that pages can be held in the cache (ms).
			/// </summary>
			[Category("Settings"), Description("The length of time that pages can be held in the cache (ms).")]
			public virtual int PageCacheExpiry { get { return mHtmlOptions.PageCacheExpiry; } set { mHtmlOptions.PageCacheExpiry = value; } }
			/// <summary>
			/// The number of pages that can be held in the cache.
			/// </summary>
			[Category("Settings"), Description("The number of pages that can be held in the cache.")]
			public virtual int PageCacheSize { get { return mHtmlOptions.PageCacheSize; } set { mHtmlOptions.PageCacheSize = value; } }
			/// <summary>
			/// The maximum size at which an image may be regarded as atomic.
			/// </summary>
			[Category("Settings"), Description("The maximum size at which an image may be regarded as atomic.")]
			public virtual int MaxAtomicImageSize { get { return mHtmlOptions.MaxAtomicImageSize; } set { mHtmlOptions.MaxAtomicImageSize = value; } }
			/// <summary>
			/// Whether HTML pages are marked up before conversion to PDF.
			/// </summary>
			[Category("Settings"), Description("Whether HTML pages are marked up before conversion to PDF.")]
			public virtual bool DoMarkup { get { return mHtmlOptions.DoMarkup; } set { mHtmlOptions.DoMarkup = value; } }
			/// <summary>
			/// Whether to automatically clip redundant content at the end of the page.
			/// </summary>
			[Category("Settings"), Description("Whether to automatically clip redundant content at the end of the page.")]
			public virtual bool AutoTruncate { get { return mHtmlOptions.AutoTruncate; } set { mHtmlOptions.AutoTruncate = value; } }
			/// <summary>
			/// The minimum width to be used for auto-sized pages.
			/// </summary>
			[Category("Settings"), Description("The minimum width to be used for auto-sized pages.")]
			public virtual int InitialWidth { get { return mHtmlOptions.InitialWidth; } set { mHtmlOptions.InitialWidth = value; } }
			/// <summary>
			/// The percentage of the current drawing area in which HTML breaks can occur.
			/// </summary>
			[Category("Settings"), Description("The percentage of the current drawing area in which HTML breaks can occur.")]
			public virtual int BreakZoneSize { get { return mHtmlOptions.BreakZoneSize; } set { mHtmlOptions.BreakZoneSize = value; } }
			/// <summary>
			/// The page break logic for HTML.
			/// </summary>
			[Category("Settings"), Description("The page break logic for HTML.")]
			public virtual HtmlBreakMethodType BreakMethod { get { return mHtmlOptions.BreakMethod; } set { mHtmlOptions.BreakMethod = value; } }
			/// <summary>
			/// The delegate called during HTML rendering.
			/// </summary>
			[Category("Settings"), Description("The delegate called during HTML rendering.")]
			public virtual HtmlCallback HtmlCallback { get { return mHtmlOptions.HtmlCallback; } set { mHtmlOptions.HtmlCallback = value; } }
			/// <summary>
			/// The delegate called during HTML rendering.
			/// </summary>
			[Category("Settings"), Description("The delegate called during HTML rendering.")]
			public virtual HtmlEmbedCallback HtmlEmbedCallback { get { return mHtmlOptions.HtmlEmbedCallback; } set { mHtmlOptions.HtmlEmbedCallback = value; } }
			/// <summary>
			/// Clear all items from the page cache.
			/// </summary>
			[Category("Operation"), Description("Clear all items from the page cache.")]
			public virtual void PageCacheClear() { mHtmlOptions.PageCacheClear(); }
			/// <summary>
			/// Clear all expired items from the page cache.
			/// </summary>
			[Category("Operation"), Description("Clear all expired items from the page cache.")]
			public virtual void PageCachePurge() { mHtmlOptions.PageCachePurge(); }
			/// <summary>
			/// Convert external links to internal links wherever possible.
			/// </summary>
			[Category("Operation"), Description("Convert external links to internal links wherever possible.")]
			public virtual void LinkPages() { mHtmlOptions.LinkPages(); }
			/// <summary>
			/// Convert external links to internal links.
			/// </summary>
			/// <param name="ids">The IDs of the links to convert to internal links.</param>
			/// <returns>The number of links converted.</returns>
			[Category("Operation"), Description("Convert external links to internal links.")]
			public virtual int LinkDestinations(IEnumerable<int> ids) { return mHtmlOptions.LinkDestinations(ids); }
			/// <summary>
			/// Convert external links to internal links.
			/// </summary>
			/// <param name="linkIDs">The IDs of the links to convert to internal links.</param>
			/// <param name="destIDs">The IDs of the targets link to.</param>
			/// <param name="linkPages">Whether to convert links to pages in the same document to internal links.</param>
			/// <returns>The number of links converted.</returns>
			[Category("Operation"), Description("Convert external links to internal links.")]
			public virtual int LinkDestinations(IEnumerable<int> linkIDs, IEnumerable<int> destIDs, bool linkPages) { return mHtmlOptions.LinkDestinations(linkIDs, destIDs, linkPages); }
			/// <summary>
			/// Gets an array of the HTML IDs of tagged visible items.
			/// </summary>
			/// <param name="id">The ID of the HTML to get tag IDs for.</param>
			/// <returns>The array of IDs.</returns>
			[Category("Operation"), Description("Gets an array of the HTML IDs of tagged visible items.")]
			public virtual string[] GetTagIDs(int id) { return mHtmlOptions.GetTagIDs(id); }
			/// <summary>
			/// Gets an array of the locations of tagged visible items.
			/// </summary>
			/// <param name="id">The ID of the HTML to get tag rects for.</param>
			/// <returns>The array of rects.</returns>
			[Category("Operation"), Description("Gets an array of the locations of tagged visible items.")]
			public virtual XRect[] GetTagRects(int id) { return mHtmlOptions.GetTagRects(id); }
			/// <summary>
			/// Gets an array of the locations of tagged visible items before Doc.Transform is applied.
			/// </summary>
			/// <param name="id">The ID of the HTML to get tag rects for.</param>
			/// <returns>The array of rects.</returns>
			[Category("Operation"), Description("Gets an array of the locations of tagged visible items before Doc.Transform is applied.")]
			public virtual XRect[] GetTagUntransformedRects(int id) { return mHtmlOptions.GetTagUntransformedRects(id); }
			/// <summary>
			/// Retrieves the HTTP status code.
			/// </summary>
			/// <param name="id">The ID of the HTML to get the HTTP status code for.</param>
			/// <returns>The HTTP status code, or zero if it is unknown.</returns>
			[Category("Operation"), Description("Retrieves the HTTP status code.")]
			public virtual int GetHttpStatusCode(int id) { return mHtmlOptions.GetHttpStatusCode(id); }
			/// <summary>
			/// Retrieves the client side onload script return value.
			/// </summary>
			/// <param name="id">The ID of the HTML to get the script return value for.</param>
			/// <returns>The ECMAScript return value, or an empty string it is unavailable.</returns>
			[Category("Operation"), Description("Retrieves the client side onload script return value.")]
			public virtual string GetScriptReturn(int id) { return mHtmlOptions.GetScriptReturn(id); }
		}
		/// <summary>
		/// Helper filter to give only the HtmlOptions supported by Gecko HTML engine.
		/// </summary>
		[Obsolete("Use IHtmlGeckoOptions instead.")]
		[Category("Component"), Description("helper filter to give only the HtmlOptions supported by Gecko HTML engine.")]
		public class GeckoSubsetType
		{
			/// <summary>
			/// GeckoSubsetType is also a stateless pass-through to the owning options. A new
			/// wrapper is made on each GeckoSubset access.
			/// </summary>
			private XHtmlOptions mHtmlOptions;
			/// <summary>
			/// Only XHtmlOptions.GeckoSubset constructs this type.
			/// </summary>
			internal GeckoSubsetType(XHtmlOptions options) { mHtmlOptions = options; }
			/// <summary>
			/// Whether hyperlinks should be live.
			/// </summary>
			[Category("Settings"), Description("Whether hyperlinks should be live.")]
			public virtual bool AddLinks { get { return mHtmlOptions.AddLinks; } set { mHtmlOptions.AddLinks = value; } }
			/// <summary>
			/// Whether movies and other active content should be live.
			/// </summary>
			[Category("Settings"), Description("Whether movies and other active content should be live.")]
			public virtual bool AddMovies { get { return mHtmlOptions.AddMovies; } set { mHtmlOptions.AddMovies = value; } }
			/// <summary>
			/// Whether form fields should be live.
			/// </summary>
			[Category("Settings"), Description("Whether form fields should be live.")]
			public virtual bool AddForms { get { return mHtmlOptions.AddForms; } set { mHtmlOptions.AddForms = value; } }
			/// <summary>
			/// Whether the location of certain tags should be noted.
			/// </summary>
			[Category("Settings"), Description("Whether the location of certain tags should be noted.")]
			public virtual bool AddTags { get { return mHtmlOptions.AddTags; } set { mHtmlOptions.AddTags = value; } }
			/// <summary>
			/// Whether the values of form elements, except radio buttons, with the same name are distinct.
			/// </summary>
			[Category("Settings"), Description("Whether the values of form elements, except radio buttons, with the same name are distinct.")]
			public virtual bool MakeFieldNamesUnique { get { return mHtmlOptions.MakeFieldNamesUnique; } set { mHtmlOptions.MakeFieldNamesUnique = value; } }
			/// <summary>
			/// Whether font substitution should be used to reduce file size.
			/// </summary>
			[Category("Settings"), Description("Whether font substitution should be used to reduce file size.")]
			public virtual bool FontSubstitute { get { return mHtmlOptions.FontSubstitute; } set { mHtmlOptions.FontSubstitute = value; } }
			/// <summary>
			/// Whether fonts should be embedded rather than referenced.
			/// </summary>
			[Category("Settings"), Description("Whether fonts should be embedded rather than referenced.")]
			public virtual bool FontEmbed { get { return mHtmlOptions.FontEmbed; } set { mHtmlOptions.FontEmbed = value; } }
			/// <summary>
			/// Whether embedded fonts should be subset.
			/// </summary>
			[Category("Settings"), Description("Whether embedded fonts should be subset.")]
			public virtual bool FontSubset { get { return mHtmlOptions.FontSubset; } set { mHtmlOptions.FontSubset = value; } }
			/// <summary>
			/// Whether fonts with restricted licensing should be protected from embedding.
			/// </summary>
			[Category("Settings"), Description("Whether fonts with restricted licensing should be protected from embedding.")]
			public virtual bool FontProtection { get { return mHtmlOptions.FontProtection; } set { mHtmlOptions.FontProtection = value; } }
			/// <summary>
			/// The quality of compression acceptable for continuous tone images such as JPEGs.
			/// </summary>
			[Category("Settings"), Description("The quality of compression acceptable for continuous tone images such as JPEGs.")]
			public virtual int ImageQuality { get { return mHtmlOptions.ImageQuality; } set { mHtmlOptions.ImageQuality = value; } }
			/// <summary>
			/// The maximum amount of time allowed for obtaining a page (ms).
			/// </summary>
			[Category("Settings"), Description("The maximum amount of time allowed for obtaining a page (ms).")]
			public virtual int Timeout { get { return mHtmlOptions.Timeout; } set { mHtmlOptions.Timeout = value; } }
			/// <summary>
			/// A user name to be used for authentication.
			/// </summary>
			[Category("Settings"), Description("A user name to be used for authentication.")]
			public virtual string LogonName { get { return mHtmlOptions.LogonName; } set { mHtmlOptions.LogonName = value; } }
			/// <summary>
			/// A password to be used for authentication.
			/// </summary>
			[Category("Settings"), Description("A password to be used for authentication.")]
			public virtual string LogonPassword { get { return mHtmlOptions.LogonPassword; } set { mHtmlOptions.LogonPassword = value; } }
			/// <summary>
			/// The minimum width to be used for auto-sized pages.
			/// </summary>
			[Category("Settings"), Description("The minimum width to be used for auto-sized pages.")]
			public virtual int InitialWidth { get { return mHtmlOptions.InitialWidth; } set { mHtmlOptions.InitialWidth = value; } }
			/// <summary>
			/// The number of times a page should be retried if unavailable or invalid.
			/// </summary>
			[Category("Settings"), Description("The number of times a page should be retried if unavailable or invalid.")]
			public virtual int RetryCount { get { return mHtmlOptions.RetryCount; } set { mHtmlOptions.RetryCount = value; } }
			/// <summary>
			/// A script to be run after the page is loaded.
			/// </summary>
			[Category("Settings"), Description("A script to be run after the page is loaded.")]
			public virtual string OnLoadScript { get { return mHtmlOptions.OnLoadScript; } set { mHtmlOptions.OnLoadScript = value; } }
			/// <summary>
			/// The request method for URL.
			/// </summary>
			[Category("Settings"), Description("The request method for URL.")]
			public virtual UrlRequestMethodType RequestMethod { get { return mHtmlOptions.RequestMethod; } set { mHtmlOptions.RequestMethod = value; } }
			/// <summary>
			/// Whether to enable JavaScript and VBScript.
			/// </summary>
			[Category("Settings"), Description("Whether to enable JavaScript and VBScript.")]
			public virtual bool UseScript { get { return mHtmlOptions.UseScript; } set { mHtmlOptions.UseScript = value; } }
			/// <summary>
			/// The CSS media to use.
			/// </summary>
			[Category("Settings"), Description("The CSS media to use.")]
			public virtual MediaType Media { get { return mHtmlOptions.Media; } set { mHtmlOptions.Media = value; } }
			/// <summary>
			/// Gets an array of the HTML IDs of tagged visible items.
			/// </summary>
			/// <param name="id">The ID of the HTML to get tag IDs for.</param>
			/// <returns>The array of IDs.</returns>
			[Category("Operation"), Description("Gets an array of the HTML IDs of tagged visible items.")]
			public virtual string[] GetTagIDs(int id) { return mHtmlOptions.GetTagIDs(id); }
			/// <summary>
			/// Gets an array of the locations of tagged visible items.
			/// </summary>
			/// <param name="id">The ID of the HTML to get tag rects for.</param>
			/// <returns>The array of rects.</returns>
			[Category("Operation"), Description("Gets an array of the locations of tagged visible items.")]
			public virtual XRect[] GetTagRects(int id) { return mHtmlOptions.GetTagRects(id); }
		}
	}
}
