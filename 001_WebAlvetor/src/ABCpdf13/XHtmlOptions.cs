/*
 * Exposes the HTML-conversion settings of a Doc as typed properties and operations. Most values
 * live in an NHtmlOptions store built from the document's inner mDoc; the rest live in a lazily
 * created set of managed options, fire-shield and process-options objects. Almost every read or
 * write on mOptions is paired with a keep-alive of mDoc, so the Doc stays reachable until the call
 * on its store has finished. The engine-specific views are one cached EngineOptions that shares
 * the owner's document, store and managed objects, while the older subset classes forward each
 * member back to the owner. Tag, status and script queries go to the document's mABCChrome when it
 * accepts the id, and to mOptions otherwise.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.Chrome;
using WebAlvetor.ABCpdf14.Internal.Gecko;
using WebAlvetor.ABCpdf14.Internal.WebKit;

namespace WebAlvetor.ABCpdf13
{
	[System.ComponentModel.Category("Component")]
	[System.ComponentModel.DescriptionAttribute("XHtmlOptions Class.")]
	public class XHtmlOptions
	{
		/// <summary>
		/// Held only in this field rather than in mOptions or the managed options, so the
		/// EngineOptions view does not share it: the view has its own copy of this field, which
		/// starts false.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool mAllPages;
		/// <summary>
		/// Owning document. Its inner mDoc seeds the NHtmlOptions store, and it also carries the
		/// callback delegates and the optional mABCChrome object consulted by the query methods.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal Doc mDoc;
		/// <summary>
		/// Backing store for most settings and for the page-cache, link and tag operations. The
		/// EngineOptions view is built on this same object, so writes through either side land in
		/// one place.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal NHtmlOptions mOptions;
		/// <summary>
		/// Either supplied to the constructor or created on demand by Managed. ClearManaged sets it
		/// back to null, so the next Managed access builds a fresh one.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal HtmlManagedOptions mManagedOptions;
		/// <summary>
		/// Created on demand by ProcessOptions, with this object as its owner, and kept for the
		/// life of this object.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal XHtmlProcessOptions mProcessOptions;
		/// <summary>
		/// Created on demand by FireShield. Managed reads its Rules when building the managed
		/// options, so the first use of Managed also creates this object if it is still missing.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private XHtmlFireShield mFireShield;
		/// <summary>
		/// Filled by the first read of any For* property. After that, all four engine views return
		/// this same instance.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private EngineOptions mEngineOptions;

		/// <summary>
		/// One object serves every engine interface. It is itself an XHtmlOptions built on the
		/// owner's mDoc and mOptions, so settings kept in mOptions are shared with the owner. Its
		/// managed, process and fire-shield objects are copied by reference when it is built. If
		/// the owner later drops its managed options through ClearManaged, this view keeps the
		/// instance it took.
		/// </summary>
		private sealed class EngineOptions : XHtmlOptions, IHtmlMSHtmlOptions, IHtmlGeckoOptions, IHtmlChromeOptions, IHtmlWebKitOptions
		{
			/// <summary>
			/// Reading owner.Managed, owner.ProcessOptions and owner.FireShield makes the owner
			/// create any of them still missing, so from here on owner and view share one instance
			/// of each. Managed is read first, and it already creates the owner's fire shield
			/// through FireShield.Rules, so the later FireShield read only fetches it.
			/// </summary>
			public EngineOptions(XHtmlOptions owner) : base(owner.mDoc, owner.mOptions)
			{
				mManagedOptions = owner.Managed;
				mProcessOptions = owner.ProcessOptions;
				mFireShield = owner.FireShield;
			}

			/// <summary>
			/// Builds a GeckoRpc over this view's store and managed options just for this query and
			/// returns the version it reports. mDoc is kept alive past the call because the store
			/// was created from that document.
			/// </summary>
			public Version GetGeckoVersion()
			{
				Version version = new GeckoRpc(mOptions, mManagedOptions).GetXULVersion();
				GC.KeepAlive(mDoc);
				return version;
			}
		}

		/// <summary>
		/// Forwarding wrapper over a subset of the owner's members. It keeps no settings of its
		/// own: every get and set goes to the owner, so any number of these wrappers stay
		/// consistent with each other and with the owner.
		/// </summary>
		[System.Obsolete("Use IHtmlGeckoOptions instead.")]
		[System.ComponentModel.Category("Component")]
		[System.ComponentModel.DescriptionAttribute("helper filter to give only the HtmlOptions supported by Gecko HTML engine.")]
		public class GeckoSubsetType
		{
			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
			private XHtmlOptions mOwner;

			/// <summary>
			/// Built only by the owner's GeckoSubset property, which makes a new wrapper on each
			/// read.
			/// </summary>
			internal GeckoSubsetType(XHtmlOptions options)
			{
				mOwner = options;
			}

			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("Whether hyperlinks should be live.")]
			public virtual bool AddLinks { get { return mOwner.AddLinks; } set { mOwner.AddLinks = value; } }
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("Whether movies and other active content should be live.")]
			public virtual bool AddMovies { get { return mOwner.AddMovies; } set { mOwner.AddMovies = value; } }
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("Whether form fields should be live.")]
			public virtual bool AddForms { get { return mOwner.AddForms; } set { mOwner.AddForms = value; } }
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("Whether the location of certain tags should be noted.")]
			public virtual bool AddTags { get { return mOwner.AddTags; } set { mOwner.AddTags = value; } }
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("Whether the values of form elements, except radio buttons, with the same name are distinct.")]
			public virtual bool MakeFieldNamesUnique { get { return mOwner.MakeFieldNamesUnique; } set { mOwner.MakeFieldNamesUnique = value; } }
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("Whether font substitution should be used to reduce file size.")]
			public virtual bool FontSubstitute { get { return mOwner.FontSubstitute; } set { mOwner.FontSubstitute = value; } }
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("Whether fonts should be embedded rather than referenced.")]
			public virtual bool FontEmbed { get { return mOwner.FontEmbed; } set { mOwner.FontEmbed = value; } }
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("Whether embedded fonts should be subset.")]
			public virtual bool FontSubset { get { return mOwner.FontSubset; } set { mOwner.FontSubset = value; } }
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("Whether fonts with restricted licensing should be protected from embedding.")]
			public virtual bool FontProtection { get { return mOwner.FontProtection; } set { mOwner.FontProtection = value; } }
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("The quality of compression acceptable for continuous tone images such as JPEGs.")]
			public virtual int ImageQuality { get { return mOwner.ImageQuality; } set { mOwner.ImageQuality = value; } }
			/// <summary>
			/// Forwarded unchanged; the owner writes any int to its store, with no range check on
			/// this path.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("The maximum amount of time allowed for obtaining a page (ms).")]
			public virtual int Timeout { get { return mOwner.Timeout; } set { mOwner.Timeout = value; } }
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("A user name to be used for authentication.")]
			public virtual string LogonName { get { return mOwner.LogonName; } set { mOwner.LogonName = value; } }
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("A password to be used for authentication.")]
			public virtual string LogonPassword { get { return mOwner.LogonPassword; } set { mOwner.LogonPassword = value; } }
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("The minimum width to be used for auto-sized pages.")]
			public virtual int InitialWidth { get { return mOwner.InitialWidth; } set { mOwner.InitialWidth = value; } }
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("The number of times a page should be retried if unavailable or invalid.")]
			public virtual int RetryCount { get { return mOwner.RetryCount; } set { mOwner.RetryCount = value; } }
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("A script to be run after the page is loaded.")]
			public virtual string OnLoadScript { get { return mOwner.OnLoadScript; } set { mOwner.OnLoadScript = value; } }
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("The request method for URL.")]
			public virtual UrlRequestMethodType RequestMethod { get { return mOwner.RequestMethod; } set { mOwner.RequestMethod = value; } }
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("Whether to enable JavaScript and VBScript.")]
			public virtual bool UseScript { get { return mOwner.UseScript; } set { mOwner.UseScript = value; } }
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("The CSS media to use.")]
			public virtual MediaType Media { get { return mOwner.Media; } set { mOwner.Media = value; } }
			/// <summary>
			/// Goes through the owner's dispatch: mABCChrome answers when it accepts the id,
			/// otherwise the owner's store does.
			/// </summary>
			[System.ComponentModel.Category("Operation")]
			[System.ComponentModel.DescriptionAttribute("Gets an array of the HTML IDs of tagged visible items.")]
			public virtual string[] GetTagIDs(int id) { return mOwner.GetTagIDs(id); }
			[System.ComponentModel.Category("Operation")]
			[System.ComponentModel.DescriptionAttribute("Gets an array of the locations of tagged visible items.")]
			public virtual XRect[] GetTagRects(int id) { return mOwner.GetTagRects(id); }
		}

		/// <summary>
		/// Same forwarding pattern as GeckoSubsetType with a larger member set. The only field is
		/// the owner reference, so nothing set here is cached.
		/// </summary>
		[System.Obsolete("Use IHtmlMSHtmlOptions instead.")]
		[System.ComponentModel.Category("Component")]
		[System.ComponentModel.DescriptionAttribute("A helper filter to give only the HtmlOptions supported by Internet Explorer HTML engine.")]
		public class MSHtmlSubsetType
		{
			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
			private XHtmlOptions mOwner;

			/// <summary>
			/// Built only by the owner's MSHtmlSubset property, one per read.
			/// </summary>
			internal MSHtmlSubsetType(XHtmlOptions options)
			{
				mOwner = options;
			}

			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("The width of the virtual browser in pixels.")]
			public virtual int BrowserWidth { get { return mOwner.BrowserWidth; } set { mOwner.BrowserWidth = value; } }
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("A user name to be used for authentication.")]
			public virtual string LogonName { get { return mOwner.LogonName; } set { mOwner.LogonName = value; } }
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("A password to be used for authentication.")]
			public virtual string LogonPassword { get { return mOwner.LogonPassword; } set { mOwner.LogonPassword = value; } }
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("Whether hyperlinks should be live.")]
			public virtual bool AddLinks { get { return mOwner.AddLinks; } set { mOwner.AddLinks = value; } }
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("Whether form fields should be live.")]
			public virtual bool AddForms { get { return mOwner.AddForms; } set { mOwner.AddForms = value; } }
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("Whether movies and other active content should be live.")]
			public virtual bool AddMovies { get { return mOwner.AddMovies; } set { mOwner.AddMovies = value; } }
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("Whether the location of certain tags should be noted.")]
			public virtual bool AddTags { get { return mOwner.AddTags; } set { mOwner.AddTags = value; } }
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("Whether hyperlinks with targets should be allowed to open in a new browser window.")]
			public virtual bool TargetLinks { get { return mOwner.TargetLinks; } set { mOwner.TargetLinks = value; } }
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("Whether the values of form elements, except radio buttons, with the same name are distinct.")]
			public virtual bool MakeFieldNamesUnique { get { return mOwner.MakeFieldNamesUnique; } set { mOwner.MakeFieldNamesUnique = value; } }
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("Whether font substitution should be used to reduce file size.")]
			public virtual bool FontSubstitute { get { return mOwner.FontSubstitute; } set { mOwner.FontSubstitute = value; } }
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("Whether fonts should be embedded rather than referenced.")]
			public virtual bool FontEmbed { get { return mOwner.FontEmbed; } set { mOwner.FontEmbed = value; } }
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("Whether embedded fonts should be subset.")]
			public virtual bool FontSubset { get { return mOwner.FontSubset; } set { mOwner.FontSubset = value; } }
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("Whether fonts with restricted licensing should be protected from embedding.")]
			public virtual bool FontProtection { get { return mOwner.FontProtection; } set { mOwner.FontProtection = value; } }
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("The quality of compression acceptable for continuous tone images such as JPEGs.")]
			public virtual int ImageQuality { get { return mOwner.ImageQuality; } set { mOwner.ImageQuality = value; } }
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("The maximum amount of time allowed for obtaining a page (ms).")]
			public virtual int Timeout { get { return mOwner.Timeout; } set { mOwner.Timeout = value; } }
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("The minimum number of content items required for a page to be valid.")]
			public virtual int ContentCount { get { return mOwner.ContentCount; } set { mOwner.ContentCount = value; } }
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("The number of times a page should be retried if unavailable or invalid.")]
			public virtual int RetryCount { get { return mOwner.RetryCount; } set { mOwner.RetryCount = value; } }
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("Whether content should be rendered in multipaged format.")]
			public virtual bool Paged { get { return mOwner.Paged; } set { mOwner.Paged = value; } }
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("Whether content should be rendered in multipaged format.")]
			public virtual bool HideBackground { get { return mOwner.HideBackground; } set { mOwner.HideBackground = value; } }
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("Additional HTTP headers to send in the request.")]
			public virtual string HttpAdditionalHeaders { get { return mOwner.HttpAdditionalHeaders; } set { mOwner.HttpAdditionalHeaders = value; } }
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("A script to be run after the page is loaded.")]
			public virtual string OnLoadScript { get { return mOwner.OnLoadScript; } set { mOwner.OnLoadScript = value; } }
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("The request method for URL.")]
			public virtual UrlRequestMethodType RequestMethod { get { return mOwner.RequestMethod; } set { mOwner.RequestMethod = value; } }
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("Whether to disable automatic cookies.")]
			public virtual bool NoCookie { get { return mOwner.NoCookie; } set { mOwner.NoCookie = value; } }
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("The conditions under which to coerce a vector output.")]
			public virtual HtmlRenderConditions CoerceVector { get { return mOwner.CoerceVector; } set { mOwner.CoerceVector = value; } }
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("The conditions under which to disable vector-output coercion.")]
			public virtual HtmlRenderConditions DisableVectorCoercion { get { return mOwner.DisableVectorCoercion; } set { mOwner.DisableVectorCoercion = value; } }
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("Whether to host a WebBrowser control.")]
			public virtual bool HostWebBrowser { get { return mOwner.HostWebBrowser; } set { mOwner.HostWebBrowser = value; } }
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("Whether to deactivate the WebBrowser.")]
			public virtual bool DeactivateWebBrowser { get { return mOwner.DeactivateWebBrowser; } set { mOwner.DeactivateWebBrowser = value; } }
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("Whether to enable JavaScript and VBScript.")]
			public virtual bool UseScript { get { return mOwner.UseScript; } set { mOwner.UseScript = value; } }
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("Whether to enable ActiveX.")]
			public virtual bool UseActiveX { get { return mOwner.UseActiveX; } set { mOwner.UseActiveX = value; } }
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("Whether to enable Java.")]
			public virtual bool UseJava { get { return mOwner.UseJava; } set { mOwner.UseJava = value; } }
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("Whether to enable Video.")]
			public virtual bool UseVideo { get { return mOwner.UseVideo; } set { mOwner.UseVideo = value; } }
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("Whether to resynchronize page.")]
			public virtual bool UseResync { get { return mOwner.UseResync; } set { mOwner.UseResync = value; } }
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("Whether any proxy servers should re-request items of content.")]
			public virtual bool UseNoCache { get { return mOwner.UseNoCache; } set { mOwner.UseNoCache = value; } }
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("Whether the page cache should be searched first.")]
			public virtual bool PageCacheEnabled { get { return mOwner.PageCacheEnabled; } set { mOwner.PageCacheEnabled = value; } }
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("The length of time that pages can be held in the cache (ms).")]
			public virtual int PageCacheExpiry { get { return mOwner.PageCacheExpiry; } set { mOwner.PageCacheExpiry = value; } }
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("The number of pages that can be held in the cache.")]
			public virtual int PageCacheSize { get { return mOwner.PageCacheSize; } set { mOwner.PageCacheSize = value; } }
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("The maximum size at which an image may be regarded as atomic.")]
			public virtual int MaxAtomicImageSize { get { return mOwner.MaxAtomicImageSize; } set { mOwner.MaxAtomicImageSize = value; } }
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("Whether HTML pages are marked up before conversion to PDF.")]
			public virtual bool DoMarkup { get { return mOwner.DoMarkup; } set { mOwner.DoMarkup = value; } }
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("Whether to automatically clip redundant content at the end of the page.")]
			public virtual bool AutoTruncate { get { return mOwner.AutoTruncate; } set { mOwner.AutoTruncate = value; } }
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("The minimum width to be used for auto-sized pages.")]
			public virtual int InitialWidth { get { return mOwner.InitialWidth; } set { mOwner.InitialWidth = value; } }
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("The percentage of the current drawing area in which HTML breaks can occur.")]
			public virtual int BreakZoneSize { get { return mOwner.BreakZoneSize; } set { mOwner.BreakZoneSize = value; } }
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("The page break logic for HTML.")]
			public virtual HtmlBreakMethodType BreakMethod { get { return mOwner.BreakMethod; } set { mOwner.BreakMethod = value; } }
			/// <summary>
			/// The delegates are stored on the owner's Doc, so assigning one here changes it for
			/// every options object over that Doc.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("The delegate called during HTML rendering.")]
			public virtual HtmlCallback HtmlCallback { get { return mOwner.HtmlCallback; } set { mOwner.HtmlCallback = value; } }
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.DescriptionAttribute("The delegate called during HTML rendering.")]
			public virtual HtmlEmbedCallback HtmlEmbedCallback { get { return mOwner.HtmlEmbedCallback; } set { mOwner.HtmlEmbedCallback = value; } }
			/// <summary>
			/// Forwarded to the owner, which runs the cache operation on its store and then keeps
			/// the Doc alive.
			/// </summary>
			[System.ComponentModel.Category("Operation")]
			[System.ComponentModel.DescriptionAttribute("Clear all items from the page cache.")]
			public virtual void PageCacheClear() { mOwner.PageCacheClear(); }
			[System.ComponentModel.Category("Operation")]
			[System.ComponentModel.DescriptionAttribute("Clear all expired items from the page cache.")]
			public virtual void PageCachePurge() { mOwner.PageCachePurge(); }
			/// <summary>
			/// Calls the owner's parameterless LinkPages, which passes false for in-page navigation
			/// to mABCChrome when present.
			/// </summary>
			[System.ComponentModel.Category("Operation")]
			[System.ComponentModel.DescriptionAttribute("Convert external links to internal links wherever possible.")]
			public virtual void LinkPages() { mOwner.LinkPages(); }
			/// <summary>
			/// The owner uses the same ids as both the link set and the destination set, with
			/// linkPages false.
			/// </summary>
			[System.ComponentModel.Category("Operation")]
			[System.ComponentModel.DescriptionAttribute("Convert external links to internal links.")]
			public virtual int LinkDestinations(IEnumerable<int> ids) { return mOwner.LinkDestinations(ids); }
			/// <summary>
			/// Forwarded with all three arguments; the owner hands them to XUtils.LinkDestinations
			/// with the document's inner mDoc.
			/// </summary>
			[System.ComponentModel.Category("Operation")]
			[System.ComponentModel.DescriptionAttribute("Convert external links to internal links.")]
			public virtual int LinkDestinations(IEnumerable<int> linkIDs, IEnumerable<int> destIDs, bool linkPages) { return mOwner.LinkDestinations(linkIDs, destIDs, linkPages); }
			[System.ComponentModel.Category("Operation")]
			[System.ComponentModel.DescriptionAttribute("Gets an array of the HTML IDs of tagged visible items.")]
			public virtual string[] GetTagIDs(int id) { return mOwner.GetTagIDs(id); }
			[System.ComponentModel.Category("Operation")]
			[System.ComponentModel.DescriptionAttribute("Gets an array of the locations of tagged visible items.")]
			public virtual XRect[] GetTagRects(int id) { return mOwner.GetTagRects(id); }
			/// <summary>
			/// Same dispatch as GetTagRects, but it reads the sources' untransformed rectangles,
			/// and a null result comes back as an empty array.
			/// </summary>
			[System.ComponentModel.Category("Operation")]
			[System.ComponentModel.DescriptionAttribute("Gets an array of the locations of tagged visible items before Doc.Transform is applied.")]
			public virtual XRect[] GetTagUntransformedRects(int id) { return mOwner.GetTagUntransformedRects(id); }
			[System.ComponentModel.Category("Operation")]
			[System.ComponentModel.DescriptionAttribute("Retrieves the HTTP status code.")]
			public virtual int GetHttpStatusCode(int id) { return mOwner.GetHttpStatusCode(id); }
			[System.ComponentModel.Category("Operation")]
			[System.ComponentModel.DescriptionAttribute("Retrieves the client side onload script return value.")]
			public virtual string GetScriptReturn(int id) { return mOwner.GetScriptReturn(id); }
		}

		/// <summary>
		/// Creates a fresh NHtmlOptions from the document's inner mDoc and chains to the private
		/// constructor. managedOptions may be null, in which case Managed builds one, together with
		/// the fire shield, on first use.
		/// </summary>
		internal XHtmlOptions(Doc inDoc, HtmlManagedOptions managedOptions) : this(inDoc, new NHtmlOptions(inDoc.mDoc))
		{
			// Runs after the chained constructor has stored the store built from inDoc.mDoc,
			// keeping the Doc reachable up to this point.
			GC.KeepAlive(mDoc);
			mManagedOptions = managedOptions;
		}

		/// <summary>
		/// Stores references only. EngineOptions reaches this constructor through its base call, so
		/// the view reuses the owner's document and store instead of creating a second store.
		/// </summary>
		private XHtmlOptions(Doc doc, NHtmlOptions options)
		{
			mDoc = doc;
			mOptions = options;
		}

		/// <summary>
		/// Returns an exception describing a rejected combination, or null when the settings are
		/// acceptable. It does not throw, so the caller decides what to do with the result. Only
		/// the Gecko engine is checked.
		/// </summary>
		internal Exception CheckValidity()
		{
			switch (Engine)
			{
				// Gecko is rejected only when Media is Screen and UseScript is false. For example,
				// Media = Print returns null at once, and Media = Screen with UseScript = true
				// also returns null. Media = Screen with UseScript = false falls through to the
				// exception.
				case EngineType.Gecko:
					if (Media != MediaType.Screen || UseScript)
						return null;
					return WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512981955));
				// MSHtml, WebKit and every other engine value pass without any check.
				case EngineType.MSHtml:
				case EngineType.WebKit:
				default:
					return null;
			}
		}

		/// <summary>
		/// All four For* properties share this lazy creation and return the same cached
		/// EngineOptions. A setting written through one view is therefore visible through the
		/// others, and through this object wherever it lives in mOptions or the shared managed
		/// objects.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("An object that provides access to only the HTML options supported by the MSHTML engine.")]
		public virtual IHtmlMSHtmlOptions ForMSHtml { get { if (mEngineOptions == null) mEngineOptions = new EngineOptions(this); return mEngineOptions; } }
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("An object that provides access to only the HTML options supported by the Gecko HTML engine.")]
		public virtual IHtmlGeckoOptions ForGecko { get { if (mEngineOptions == null) mEngineOptions = new EngineOptions(this); return mEngineOptions; } }
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("An object that provides access to only the HTML options supported by the ABCChrome engine.")]
		public virtual IHtmlChromeOptions ForChrome { get { if (mEngineOptions == null) mEngineOptions = new EngineOptions(this); return mEngineOptions; } }
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("An object that provides access to only the HTML options supported by the WebKit engine.")]
		public virtual IHtmlWebKitOptions ForWebKit { get { if (mEngineOptions == null) mEngineOptions = new EngineOptions(this); return mEngineOptions; } }

		/// <summary>
		/// Unlike the For* views, each read returns a new wrapper. Wrappers hold only the owner
		/// reference, so this allocates an object but loses no settings.
		/// </summary>
		[System.Obsolete("Use ForMSHtml instead.")]
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("A helper filter to give only the HtmlOptions supported by MSHTML HTML engine.")]
		public virtual MSHtmlSubsetType MSHtmlSubset { get { return new MSHtmlSubsetType(this); } }
		[System.Obsolete("Use ForGecko instead.")]
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("A helper filter to give only the HtmlOptions supported by Gecko HTML engine.")]
		public virtual GeckoSubsetType GeckoSubset { get { return new GeckoSubsetType(this); } }
		/// <summary>
		/// Pattern used by most settings below. The getter hands mOptions' value and mDoc to
		/// XUtils.KeepAlive and returns its result. The setter writes mOptions and then calls
		/// GC.KeepAlive(mDoc), which keeps the Doc reachable until the write has completed.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("The width of the virtual browser in pixels.")]
		public virtual int BrowserWidth { get { return XUtils.KeepAlive(mDoc, mOptions.BrowserWidth); } set { mOptions.BrowserWidth = value; GC.KeepAlive(mDoc); } }
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("A user name to be used for authentication.")]
		public virtual string LogonName { get { return XUtils.KeepAlive(mDoc, mOptions.LogonName); } set { mOptions.LogonName = value; GC.KeepAlive(mDoc); } }
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("A password to be used for authentication.")]
		public virtual string LogonPassword { get { return XUtils.KeepAlive(mDoc, mOptions.LogonPassword); } set { mOptions.LogonPassword = value; GC.KeepAlive(mDoc); } }
		/// <summary>
		/// Stored as given; relative URLs in the page are resolved against this value by the
		/// engine, and it is not validated here.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("The base URL to use for all relative URLs in the page.")]
		public virtual string BaseURI { get { return XUtils.KeepAlive(mDoc, mOptions.BaseURI); } set { mOptions.BaseURI = value; GC.KeepAlive(mDoc); } }
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("Whether hyperlinks should be live.")]
		public virtual bool AddLinks { get { return XUtils.KeepAlive(mDoc, mOptions.AddLinks); } set { mOptions.AddLinks = value; GC.KeepAlive(mDoc); } }
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("Whether form fields should be live.")]
		public virtual bool AddForms { get { return XUtils.KeepAlive(mDoc, mOptions.AddForms); } set { mOptions.AddForms = value; GC.KeepAlive(mDoc); } }
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("Whether movies and other active content should be live.")]
		public virtual bool AddMovies { get { return XUtils.KeepAlive(mDoc, mOptions.AddMovies); } set { mOptions.AddMovies = value; GC.KeepAlive(mDoc); } }
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("Whether the location of certain tags should be noted.")]
		public virtual bool AddTags { get { return XUtils.KeepAlive(mDoc, mOptions.AddTags); } set { mOptions.AddTags = value; GC.KeepAlive(mDoc); } }
		/// <summary>
		/// Nullable values, null included, are passed to and from mOptions without conversion.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("Whether HTML ID attributes should be tracked to allow internal links to be resolved.")]
		public virtual bool? AddIDs { get { return mOptions.AddIDs; } set { mOptions.AddIDs = value; } }
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("Whether HTML name attributes should be tracked to allow internal links to be resolved.")]
		public virtual bool? AddNames { get { return mOptions.AddNames; } set { mOptions.AddNames = value; } }
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("Whether hyperlinks with targets should be allowed to open in a new browser window.")]
		public virtual bool TargetLinks { get { return XUtils.KeepAlive(mDoc, mOptions.TargetLinks); } set { mOptions.TargetLinks = value; GC.KeepAlive(mDoc); } }
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("Whether the values of form elements, except radio buttons, with the same name are distinct.")]
		public virtual bool MakeFieldNamesUnique { get { return XUtils.KeepAlive(mDoc, mOptions.MakeFieldNamesUnique); } set { mOptions.MakeFieldNamesUnique = value; GC.KeepAlive(mDoc); } }
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("Whether font substitution should be used to reduce file size.")]
		public virtual bool FontSubstitute { get { return XUtils.KeepAlive(mDoc, mOptions.FontSubstitute); } set { mOptions.FontSubstitute = value; GC.KeepAlive(mDoc); } }
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("Whether fonts should be embedded rather than referenced.")]
		public virtual bool FontEmbed { get { return XUtils.KeepAlive(mDoc, mOptions.FontEmbed); } set { mOptions.FontEmbed = value; GC.KeepAlive(mDoc); } }
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("Whether embedded fonts should be subset.")]
		public virtual bool FontSubset { get { return XUtils.KeepAlive(mDoc, mOptions.FontSubset); } set { mOptions.FontSubset = value; GC.KeepAlive(mDoc); } }
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("Whether fonts with restricted licensing should be protected from embedding.")]
		public virtual bool FontProtection { get { return XUtils.KeepAlive(mDoc, mOptions.FontProtection); } set { mOptions.FontProtection = value; GC.KeepAlive(mDoc); } }
		/// <summary>
		/// The int goes to mOptions as given; no range is enforced on this side.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("The quality of compression acceptable for continuous tone images such as JPEGs.")]
		public virtual int ImageQuality { get { return XUtils.KeepAlive(mDoc, mOptions.ImageQuality); } set { mOptions.ImageQuality = value; GC.KeepAlive(mDoc); } }
		/// <summary>
		/// Milliseconds according to the attribute; any int is written to the store unchanged.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("The maximum amount of time allowed for obtaining a page (ms).")]
		public virtual int Timeout { get { return XUtils.KeepAlive(mDoc, mOptions.Timeout); } set { mOptions.Timeout = value; GC.KeepAlive(mDoc); } }
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("The minimum number of content items required for a page to be valid.")]
		public virtual int ContentCount { get { return XUtils.KeepAlive(mDoc, mOptions.ContentCount); } set { mOptions.ContentCount = value; GC.KeepAlive(mDoc); } }
		/// <summary>
		/// Written unchanged; how zero or negative counts are treated is up to the store.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("The number of times a page should be retried if unavailable or invalid.")]
		public virtual int RetryCount { get { return XUtils.KeepAlive(mDoc, mOptions.RetryCount); } set { mOptions.RetryCount = value; GC.KeepAlive(mDoc); } }
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("Whether content should be rendered in multipaged format.")]
		public virtual bool Paged { get { return XUtils.KeepAlive(mDoc, mOptions.Paged); } set { mOptions.Paged = value; GC.KeepAlive(mDoc); } }
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("Whether to hide the background color of a page.")]
		public virtual bool HideBackground { get { return XUtils.KeepAlive(mDoc, mOptions.HideBackground); } set { mOptions.HideBackground = value; GC.KeepAlive(mDoc); } }
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("Additional HTTP headers to send in the request.")]
		public virtual string HttpAdditionalHeaders { get { return XUtils.KeepAlive(mDoc, mOptions.HttpAdditionalHeaders); } set { mOptions.HttpAdditionalHeaders = value; GC.KeepAlive(mDoc); } }
		/// <summary>
		/// Passed straight to mOptions; a null or empty string is not replaced here.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("The user-agent string.")]
		public virtual string UserAgent { get { return XUtils.KeepAlive(mDoc, mOptions.UserAgent); } set { mOptions.UserAgent = value; GC.KeepAlive(mDoc); } }
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("A script to be run after the page is loaded.")]
		public virtual string OnLoadScript { get { return XUtils.KeepAlive(mDoc, mOptions.OnLoadScript); } set { mOptions.OnLoadScript = value; GC.KeepAlive(mDoc); } }
		/// <summary>
		/// Enum settings are kept in mOptions as ints: the setter casts the enum to int and the
		/// getter casts the stored int back. An int that matches no named member therefore comes
		/// back as an unnamed enum value rather than raising an error.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("The request method for URL.")]
		public virtual UrlRequestMethodType RequestMethod { get { return (UrlRequestMethodType)XUtils.KeepAlive(mDoc, mOptions.RequestMethod); } set { mOptions.RequestMethod = (int)value; GC.KeepAlive(mDoc); } }
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("Whether to disable automatic cookies.")]
		public virtual bool NoCookie { get { return XUtils.KeepAlive(mDoc, mOptions.NoCookie); } set { mOptions.NoCookie = value; GC.KeepAlive(mDoc); } }
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("Whether to reload page.")]
		public virtual bool ReloadPage { get { return XUtils.KeepAlive(mDoc, mOptions.ReloadPage); } set { mOptions.ReloadPage = value; GC.KeepAlive(mDoc); } }
		/// <summary>
		/// Converts between EngineType and the store's HtmlEngine by cast, so the two enums
		/// correspond by underlying value. The getter copies the value into a local before the
		/// keep-alive so the Doc stays reachable across the read. CheckValidity and EndTasks both
		/// branch on this value.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("The rendering engine to use for HTML conversion.")]
		public virtual EngineType Engine { get { var result = (EngineType)mOptions.Engine; GC.KeepAlive(mDoc); return result; } set { mOptions.Engine = (HtmlEngine)value; GC.KeepAlive(mDoc); } }
		/// <summary>
		/// Media, together with Engine and UseScript, decides whether CheckValidity returns an
		/// exception.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("The CSS media to use.")]
		public virtual MediaType Media { get { return (MediaType)XUtils.KeepAlive(mDoc, mOptions.Media); } set { mOptions.Media = (int)value; GC.KeepAlive(mDoc); } }
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("The conditions under which to coerce a vector output.")]
		public virtual HtmlRenderConditions CoerceVector { get { return (HtmlRenderConditions)XUtils.KeepAlive(mDoc, mOptions.CoerceVector); } set { mOptions.CoerceVector = (int)value; GC.KeepAlive(mDoc); } }
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("The conditions under which to disable vector-output coercion.")]
		public virtual HtmlRenderConditions DisableVectorCoercion { get { return (HtmlRenderConditions)XUtils.KeepAlive(mDoc, mOptions.DisableVectorCoercion); } set { mOptions.DisableVectorCoercion = (int)value; GC.KeepAlive(mDoc); } }
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("Whether to host a WebBrowser control.")]
		public virtual bool HostWebBrowser { get { return XUtils.KeepAlive(mDoc, mOptions.HostWebBrowser); } set { mOptions.HostWebBrowser = value; GC.KeepAlive(mDoc); } }
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("Whether to deactivate the WebBrowser.")]
		public virtual bool DeactivateWebBrowser { get { return XUtils.KeepAlive(mDoc, mOptions.DeactivateWebBrowser); } set { mOptions.DeactivateWebBrowser = value; GC.KeepAlive(mDoc); } }
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("The method for loading URI/HTML.")]
		public virtual PageLoadMethodType PageLoadMethod { get { return (PageLoadMethodType)XUtils.KeepAlive(mDoc, mOptions.PageLoadMethod); } set { mOptions.PageLoadMethod = (int)value; GC.KeepAlive(mDoc); } }
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("The module for obtaining URI/HTML data.")]
		public virtual TransferModuleType TransferModule { get { return (TransferModuleType)XUtils.KeepAlive(mDoc, mOptions.TransferModule); } set { mOptions.TransferModule = (int)value; GC.KeepAlive(mDoc); } }
		/// <summary>
		/// Also read by CheckValidity: with the Gecko engine and Screen media, leaving this false
		/// makes CheckValidity return an exception.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("Whether to enable JavaScript and VBScript.")]
		public virtual bool UseScript { get { return XUtils.KeepAlive(mDoc, mOptions.UseScript); } set { mOptions.UseScript = value; GC.KeepAlive(mDoc); } }
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("Whether to enable ActiveX.")]
		public virtual bool UseActiveX { get { return XUtils.KeepAlive(mDoc, mOptions.UseActiveX); } set { mOptions.UseActiveX = value; GC.KeepAlive(mDoc); } }
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("Whether to enable Java.")]
		public virtual bool UseJava { get { return XUtils.KeepAlive(mDoc, mOptions.UseJava); } set { mOptions.UseJava = value; GC.KeepAlive(mDoc); } }
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("Whether to enable Video.")]
		public virtual bool UseVideo { get { return XUtils.KeepAlive(mDoc, mOptions.UseVideo); } set { mOptions.UseVideo = value; GC.KeepAlive(mDoc); } }
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("Whether to resynchronize page.")]
		public virtual bool UseResync { get { return XUtils.KeepAlive(mDoc, mOptions.UseResync); } set { mOptions.UseResync = value; GC.KeepAlive(mDoc); } }
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("Whether any proxy servers should re-request items of content.")]
		public virtual bool UseNoCache { get { return XUtils.KeepAlive(mDoc, mOptions.UseNoCache); } set { mOptions.UseNoCache = value; GC.KeepAlive(mDoc); } }
		/// <summary>
		/// Read-only. UseTheme and NoTheme can only be changed together through SetTheme.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("Whether to use theme.")]
		public virtual bool UseTheme { get { return XUtils.KeepAlive(mDoc, mOptions.UseTheme); } }
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("Whether not to use theme.")]
		public virtual bool NoTheme { get { return XUtils.KeepAlive(mDoc, mOptions.NoTheme); } }
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("Whether the page cache should be searched first.")]
		public virtual bool PageCacheEnabled { get { return XUtils.KeepAlive(mDoc, mOptions.PageCacheEnabled); } set { mOptions.PageCacheEnabled = value; GC.KeepAlive(mDoc); } }
		/// <summary>
		/// Milliseconds according to the attribute, stored without range checks. PageCachePurge is
		/// the operation that acts on expired items.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("The length of time that pages can be held in the cache (ms).")]
		public virtual int PageCacheExpiry { get { return XUtils.KeepAlive(mDoc, mOptions.PageCacheExpiry); } set { mOptions.PageCacheExpiry = value; GC.KeepAlive(mDoc); } }
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("The number of pages that can be held in the cache.")]
		public virtual int PageCacheSize { get { return XUtils.KeepAlive(mDoc, mOptions.PageCacheSize); } set { mOptions.PageCacheSize = value; GC.KeepAlive(mDoc); } }
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("The maximum size at which an image may be regarded as atomic.")]
		public virtual int MaxAtomicImageSize { get { return XUtils.KeepAlive(mDoc, mOptions.MaxAtomicImageSize); } set { mOptions.MaxAtomicImageSize = value; GC.KeepAlive(mDoc); } }
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("Whether HTML pages are marked up before conversion to PDF.")]
		public virtual bool DoMarkup { get { return XUtils.KeepAlive(mDoc, mOptions.DoMarkup); } set { mOptions.DoMarkup = value; GC.KeepAlive(mDoc); } }
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("Whether HTML layout is checked and adjusted for optimal output to PDF.")]
		public virtual bool AdjustLayout { get { return XUtils.KeepAlive(mDoc, mOptions.AdjustLayout); } set { mOptions.AdjustLayout = value; GC.KeepAlive(mDoc); } }
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("Whether to automatically clip redundant content at the end of the page.")]
		public virtual bool AutoTruncate { get { return XUtils.KeepAlive(mDoc, mOptions.AutoTruncate); } set { mOptions.AutoTruncate = value; GC.KeepAlive(mDoc); } }
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("Whether to improve the support for page-break-inside of avoid.")]
		public virtual bool ImprovePageBreakAvoid { get { return XUtils.KeepAlive(mDoc, mOptions.ImprovePageBreakAvoid); } set { mOptions.ImprovePageBreakAvoid = value; GC.KeepAlive(mDoc); } }
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("Whether to improve the support for page break in table to prevent missing rows.")]
		public virtual bool ImprovePageBreakInTable { get { return XUtils.KeepAlive(mDoc, mOptions.ImprovePageBreakInTable); } set { mOptions.ImprovePageBreakInTable = value; GC.KeepAlive(mDoc); } }
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("Whether to disable the default background color.")]
		public virtual bool NoDefaultBackground { get { return XUtils.KeepAlive(mDoc, mOptions.NoDefaultBackground); } set { mOptions.NoDefaultBackground = value; GC.KeepAlive(mDoc); } }
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("Whether to disable the snap rounding of coordinates and lengths.")]
		public virtual bool NoSnapRounding { get { return XUtils.KeepAlive(mDoc, mOptions.NoSnapRounding); } set { mOptions.NoSnapRounding = value; GC.KeepAlive(mDoc); } }
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("The minimum width to be used for auto-sized pages.")]
		public virtual int InitialWidth { get { return XUtils.KeepAlive(mDoc, mOptions.InitialWidth); } set { mOptions.InitialWidth = value; GC.KeepAlive(mDoc); } }
		/// <summary>
		/// A percentage according to the attribute, written to mOptions without clamping, so values
		/// outside 0 to 100 reach the store as given.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("The percentage of the current drawing area in which HTML breaks can occur.")]
		public virtual int BreakZoneSize { get { return XUtils.KeepAlive(mDoc, mOptions.BreakZoneSize); } set { mOptions.BreakZoneSize = value; GC.KeepAlive(mDoc); } }
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("The page break logic for HTML.")]
		public virtual HtmlBreakMethodType BreakMethod { get { return (HtmlBreakMethodType)XUtils.KeepAlive(mDoc, mOptions.BreakMethod); } set { mOptions.BreakMethod = (int)value; GC.KeepAlive(mDoc); } }
		/// <summary>
		/// Milliseconds. It works together with RepaintTimeout, which per its attribute caps the
		/// total wait when this delay is used.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("Greatest interval we should wait for paint calls before rendering the page. Measured in ms.")]
		public virtual int RepaintDelay { get { return XUtils.KeepAlive(mDoc, mOptions.RepaintDelay); } set { mOptions.RepaintDelay = value; GC.KeepAlive(mDoc); } }
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("The maximum amount of time to wait for repaints when using RepaintDelay (ms).")]
		public virtual int RepaintTimeout { get { return XUtils.KeepAlive(mDoc, mOptions.RepaintTimeout); } set { mOptions.RepaintTimeout = value; GC.KeepAlive(mDoc); } }
		/// <summary>
		/// Internal setting with no designer attributes; it uses the same store-and-keep-alive
		/// pattern as the public settings.
		/// </summary>
		internal virtual bool DisableWebSecurity { get { return XUtils.KeepAlive(mDoc, mOptions.DisableWebSecurity); } set { mOptions.DisableWebSecurity = value; GC.KeepAlive(mDoc); } }
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("Ignores certificate-related errors. Defaults to true.")]
		public virtual bool IgnoreCertificateErrors { get { return XUtils.KeepAlive(mDoc, mOptions.IgnoreCertErrors); } set { mOptions.IgnoreCertErrors = value; GC.KeepAlive(mDoc); } }
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("Whether a proxy server should be used. This property is false by default as the search for proxy server settings can reduce performance.")]
		public virtual bool UseProxyServer { get { return XUtils.KeepAlive(mDoc, mOptions.UseProxyServer); } set { mOptions.UseProxyServer = value; GC.KeepAlive(mDoc); } }
		/// <summary>
		/// Internal switch kept in mOptions, separate from the FireShield object and from the
		/// fire-shield options reached through FShield.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal virtual bool DisableFireShield { get { return XUtils.KeepAlive(mDoc, mOptions.DisableFireShield); } set { mOptions.DisableFireShield = value; GC.KeepAlive(mDoc); } }
		/// <summary>
		/// Plain field access with no keep-alive, because nothing in mOptions is touched.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal virtual bool AllPages { get { return mAllPages; } set { mAllPages = value; } }
		/// <summary>
		/// These internal page and layout settings live on the managed options. Reading or writing
		/// any of them creates Managed, and with it FireShield, if they are still missing.
		/// ClearManaged discards their values.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal bool Tagged { get { return Managed.Tagged; } set { Managed.Tagged = value; } }
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal bool Outline { get { return Managed.Outline; } set { Managed.Outline = value; } }
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal Margins Margins { get { return Managed.Margins; } set { Managed.Margins = value; } }
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal string Header { get { return Managed.Header; } set { Managed.Header = value; } }
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal string Footer { get { return Managed.Footer; } set { Managed.Footer = value; } }
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal bool Landscape { get { return Managed.Landscape; } set { Managed.Landscape = value; } }
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal bool PreferCssPageSize { get { return Managed.PreferCssPageSize; } set { Managed.PreferCssPageSize = value; } }
		/// <summary>
		/// Lazy creation order: FireShield is built first if absent, so that its Rules can seed the
		/// new HtmlManagedOptions. A managed object supplied to the constructor, or copied into
		/// EngineOptions, skips this path.
		/// </summary>
		internal HtmlManagedOptions Managed { get { if (mManagedOptions == null) mManagedOptions = new HtmlManagedOptions(FireShield.Rules); return mManagedOptions; } }

		/// <summary>
		/// Created once with this object as owner and reused. ClearManaged keeps it, only calling
		/// SkipEngineDependencyCheck on it.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("The options for new worker processes.")]
		public virtual XHtmlProcessOptions ProcessOptions { get { if (mProcessOptions == null) mProcessOptions = new XHtmlProcessOptions(this); return mProcessOptions; } }
		/// <summary>
		/// Returns the managed options' own dictionary, so changes made to the returned dictionary
		/// go straight into Managed. Assigning replaces the dictionary reference itself. Both
		/// directions create Managed if needed.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("A set of command options specific to the HTML engine. For example the ABCChrome engine accepts an ISO 639-1 lang parameter such as en-GB or es.")]
		public Dictionary<string,string> CommandOptions { get { return Managed.Options; } set { Managed.Options = value; } }
		/// <summary>
		/// Read-only access to the managed options' fire-shield settings; reading it forces Managed
		/// to exist.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal HtmlFireShieldOptions FShield { get { return Managed.FireShield; } }
		/// <summary>
		/// Kept on the managed options, so like the other managed settings its value is lost when
		/// ClearManaged drops them.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal int CEFLogSeverity { get { return Managed.CEFLogSeverity; } set { Managed.CEFLogSeverity = value; } }

		/// <summary>
		/// Created once with this object and reused. Managed depends on its Rules, so this is
		/// created whenever Managed is first built.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("The FireShield settings that dynamically determine the file access that should be allowed for HTML conversion.")]
		public virtual XHtmlFireShield FireShield { get { if (mFireShield == null) mFireShield = new XHtmlFireShield(this); return mFireShield; } }
		/// <summary>
		/// Stored on the Doc rather than on this object or mOptions. It is therefore shared by
		/// every options object over the same Doc and is unaffected by ClearManaged.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("The delegate called during HTML rendering.")]
		public virtual HtmlCallback HtmlCallback { get { return mDoc.mHtmlCallback; } set { mDoc.mHtmlCallback = value; } }
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("The delegate called during HTML rendering.")]
		public virtual HtmlEmbedCallback HtmlEmbedCallback { get { return mDoc.mHtmlEmbedCallback; } set { mDoc.mHtmlEmbedCallback = value; } }
		/// <summary>
		/// Drops the managed options so the next Managed access rebuilds them from the current
		/// FireShield rules. Managed settings made earlier on this object, such as Tagged, Margins
		/// or CommandOptions, are lost, while an existing EngineOptions keeps the instance it
		/// copied. Process options are told to skip their engine dependency check only if they
		/// already exist; none are created here.
		/// </summary>
		internal void ClearManaged()
		{
			mManagedOptions = null;
			if (mProcessOptions != null)
				mProcessOptions.SkipEngineDependencyCheck();
		}
		/// <summary>
		/// The single-flag form sets the two theme flags to opposite values: SetTheme(true) calls
		/// SetTheme(true, false), and SetTheme(false) calls SetTheme(false, true).
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("Sets whether to use theme or not.")]
		public virtual void SetTheme(bool useTheme) { SetTheme(useTheme, !useTheme); }
		/// <summary>
		/// The two-flag form passes both values to mOptions as given, so both may be true or both
		/// false; UseTheme and NoTheme then read them back.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.DescriptionAttribute("Sets whether to use theme or not.")]
		public virtual void SetTheme(bool useTheme, bool noTheme) { mOptions.SetTheme(useTheme, noTheme); GC.KeepAlive(mDoc); }
		/// <summary>
		/// The cache operations act through mOptions, and the Doc is kept alive until each one
		/// returns.
		/// </summary>
		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.DescriptionAttribute("Clear all items from the page cache.")]
		public virtual void PageCacheClear() { mOptions.PageCacheClear(); GC.KeepAlive(mDoc); }
		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.DescriptionAttribute("Clear all expired items from the page cache.")]
		public virtual void PageCachePurge() { mOptions.PageCachePurge(); GC.KeepAlive(mDoc); }
		/// <summary>
		/// Default form, which passes false for in-page navigation.
		/// </summary>
		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.DescriptionAttribute("Convert external links to internal links wherever possible.")]
		public virtual void LinkPages() { LinkPages(false); }
		/// <summary>
		/// When the document has an mABCChrome object, that object links its pages first and
		/// receives the inPageNavigation flag. mOptions.LinkPages runs afterwards in every case and
		/// takes no flag.
		/// </summary>
		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.DescriptionAttribute("Convert external links to internal links wherever possible.")]
		public virtual void LinkPages(bool inPageNavigation) { if (mDoc.mABCChrome != null) mDoc.mABCChrome.LinkPages(inPageNavigation); mOptions.LinkPages(); GC.KeepAlive(mDoc); }
		/// <summary>
		/// Uses the same collection as both the link ids and the destination ids, with linkPages
		/// false.
		/// </summary>
		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.DescriptionAttribute("Convert external links to internal links.")]
		public virtual int LinkDestinations(IEnumerable<int> ids) { return LinkDestinations(ids, ids, false); }
		/// <summary>
		/// Hands the document's inner mDoc and both id sets to XUtils.LinkDestinations, then
		/// returns its int result through XUtils.KeepAlive with mDoc.
		/// </summary>
		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.DescriptionAttribute("Convert external links to internal links.")]
		public virtual int LinkDestinations(IEnumerable<int> linkIDs, IEnumerable<int> destIDs, bool linkPages) { return XUtils.KeepAlive(mDoc, XUtils.LinkDestinations(mDoc.mDoc, linkIDs, destIDs, linkPages)); }
		/// <summary>
		/// Dispatch shared by the tag, status and script queries. If mDoc.mABCChrome exists and its
		/// Valid(id) accepts the id, that object answers; otherwise mOptions answers. An id unknown
		/// to mABCChrome therefore goes to mOptions.
		/// </summary>
		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.DescriptionAttribute("Gets an array of the HTML IDs of tagged visible items.")]
		public virtual string[] GetTagIDs(int id) { if (mDoc.mABCChrome != null && mDoc.mABCChrome.Valid(id)) return mDoc.mABCChrome.GetTagIDs(id); return XUtils.KeepAlive(mDoc, mOptions.GetTagIDs(id)); }
		/// <summary>
		/// Both sources return one string per tagged item. Each string is parsed by the
		/// XRect(string) constructor in order, so n strings give n XRect values at the same
		/// indexes.
		/// </summary>
		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.DescriptionAttribute("Gets an array of the locations of tagged visible items.")]
		public virtual XRect[] GetTagRects(int id)
		{
			string[] rects;
			// Same source choice as GetTagIDs: mABCChrome only when it exists and accepts the id.
			if (mDoc.mABCChrome != null && mDoc.mABCChrome.Valid(id))
				rects = mDoc.mABCChrome.GetTagRects(id);
			else
				rects = mOptions.GetTagRects(id);
			// Keeps mDoc reachable until whichever source was chosen has returned, before the
			// strings are converted.
			GC.KeepAlive(mDoc);
			// A null result becomes an empty array, so callers can iterate the result without
			// checking for null.
			if (rects == null)
				return new XRect[0];
			// Parses one string per slot; a string the XRect constructor rejects stops the loop
			// with that constructor's exception.
			int count = rects.Length;
			XRect[] result = new XRect[count];
			for (int i = 0; i < count; i++)
				result[i] = new XRect(rects[i]);
			return result;
		}
		/// <summary>
		/// Same flow as GetTagRects, but it reads each source's untransformed rectangles instead.
		/// </summary>
		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.DescriptionAttribute("Gets an array of the locations of tagged visible items before Doc.Transform is applied.")]
		public virtual XRect[] GetTagUntransformedRects(int id)
		{
			string[] rects;
			if (mDoc.mABCChrome != null && mDoc.mABCChrome.Valid(id))
				rects = mDoc.mABCChrome.GetTagUntransformedRects(id);
			else
				rects = mOptions.GetTagUntransformedRects(id);
			GC.KeepAlive(mDoc);
			// Same null rule: no rectangles from the chosen source yields an empty array.
			if (rects == null)
				return new XRect[0];
			int count = rects.Length;
			XRect[] result = new XRect[count];
			for (int i = 0; i < count; i++)
				result[i] = new XRect(rects[i]);
			return result;
		}
		/// <summary>
		/// Status code from mABCChrome when it accepts the id, otherwise from mOptions, using the
		/// same dispatch as the tag queries.
		/// </summary>
		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.DescriptionAttribute("Retrieves the HTTP status code.")]
		public virtual int GetHttpStatusCode(int id) { if (mDoc.mABCChrome != null && mDoc.mABCChrome.Valid(id)) return mDoc.mABCChrome.GetHttpStatusCode(id); return XUtils.KeepAlive(mDoc, mOptions.GetHttpStatusCode(id)); }
		/// <summary>
		/// Script return value, chosen the same way. The string from the chosen source is returned
		/// unchanged.
		/// </summary>
		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.DescriptionAttribute("Retrieves the client side onload script return value.")]
		public virtual string GetScriptReturn(int id) { if (mDoc.mABCChrome != null && mDoc.mABCChrome.Valid(id)) return mDoc.mABCChrome.GetScriptReturn(id); return XUtils.KeepAlive(mDoc, mOptions.GetScriptReturn(id)); }
		/// <summary>
		/// Acts on the workers of the engine currently selected by Engine and returns the int from
		/// that engine's terminate call, or 0 when condition is None.
		/// </summary>
		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.DescriptionAttribute("Ends any HTML Engine worker threads or processes.")]
		public virtual int EndTasks(TaskState condition)
		{
			// None returns before Engine is read, so it gives 0 even when the MSHtml branch would
			// otherwise throw.
			if (condition == WebAlvetor.ABCpdf13.TaskState.None)
				return 0;
			switch (Engine)
			{
				// The condition is cast from this namespace's TaskState to the ABCpdf14 one, so
				// each value is carried over by its underlying number.
				case WebAlvetor.ABCpdf13.EngineType.Gecko:
					return GeckoRpc.TerminateWorkers((WebAlvetor.ABCpdf14.TaskState)condition);
				// MSHtml has no terminate path here, so any condition other than None throws.
				case WebAlvetor.ABCpdf13.EngineType.MSHtml:
					throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512981867));
				// The WebKit pool call takes no condition, so every non-None condition ends its
				// workers in the same way.
				case WebAlvetor.ABCpdf13.EngineType.WebKit:
					return WebKitPool.TerminateWorkers();
				// Every other engine value goes to ABCChromePool, with the condition cast in the
				// same way as for Gecko.
				default:
					return ABCChromePool.TerminateWorkers((WebAlvetor.ABCpdf14.TaskState)condition);
			}
		}
	}
}
