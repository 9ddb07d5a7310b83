using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
namespace WebAlvetor.ABCpdf11
{
	/// <summary>
	/// An object that contains options for HTML rendering.
	/// </summary>
	[Category("Component"),Description("XHtmlOptions Class.")]
	public class XHtmlOptions
	{
		/// <summary>
		/// A helper filter to give only the HtmlOptions supported by Gecko HTML engine.
		/// </summary>
		[Obsolete("Use IHtmlGeckoOptions instead.")]
		[Category("Component"),Description("helper filter to give only the HtmlOptions supported by Gecko HTML engine.")]
		public class GeckoSubsetType
		{
			/// <summary>
			/// Hidden from the debugger so inspecting the wrapper does not expand the whole owner.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private XHtmlOptions mOwner;

			/// <summary>
			/// Only this assembly can build the wrapper. It is always tied to an existing owner and
			/// never holds settings of its own.
			/// </summary>
			internal GeckoSubsetType(XHtmlOptions options)
			{
				this.mOwner=options;
			}
	
			/// <summary>
			/// Whether hyperlinks should be live.
			/// </summary>
			[Category("Settings"), Description("Whether hyperlinks should be live.")]
			public virtual bool AddLinks
			{
				// Every member of this wrapper forwards to the owner, so its values always match
				// the owner's values.
				get{return mOwner.AddLinks;}
				set{mOwner.AddLinks=value;}
			}
			/// <summary>
			/// Whether movies and other active content should be live.
			/// </summary>
			[Category("Settings"), Description("Whether movies and other active content should be live.")]
			public virtual bool AddMovies
			{
				get{return mOwner.AddMovies;}
				set{mOwner.AddMovies=value;}
			}
			/// <summary>
			/// Whether form fields should be live.
			/// </summary>
			[Category("Settings"), Description("Whether form fields should be live.")]
			public virtual bool AddForms
			{
				get{return mOwner.AddForms;}
				set{mOwner.AddForms=value;}
			}
			/// <summary>
			/// Whether the location of certain tags should be noted.
			/// </summary>
			[Category("Settings"), Description("Whether the location of certain tags should be noted.")]
			public virtual bool AddTags
			{
				get{return mOwner.AddTags;}
				set{mOwner.AddTags=value;}
			}
			/// <summary>
			/// Whether the values of form elements, except radio buttons, with the same name are distinct.
			/// </summary>
			[Category("Settings"), Description("Whether the values of form elements, except radio buttons, with the same name are distinct.")]
			public virtual bool MakeFieldNamesUnique
			{
				get{return mOwner.MakeFieldNamesUnique;}
				set{mOwner.MakeFieldNamesUnique=value;}
			}
			/// <summary>
			/// Whether font substitution should be used to reduce file size.
			/// </summary>
			[Category("Settings"), Description("Whether font substitution should be used to reduce file size.")]
			public virtual bool FontSubstitute
			{
				get{return mOwner.FontSubstitute;}
				set{mOwner.FontSubstitute=value;}
			}
			/// <summary>
			/// Whether fonts should be embedded rather than referenced.
			/// </summary>
			[Category("Settings"), Description("Whether fonts should be embedded rather than referenced.")]
			public virtual bool FontEmbed
			{
				get{return mOwner.FontEmbed;}
				set{mOwner.FontEmbed=value;}
			}
			/// <summary>
			/// Whether embedded fonts should be subset.
			/// </summary>
			[Category("Settings"), Description("Whether embedded fonts should be subset.")]
			public virtual bool FontSubset
			{
				get{return mOwner.FontSubset;}
				set{mOwner.FontSubset=value;}
			}
			/// <summary>
			/// Whether fonts with restricted licensing should be protected from embedding.
			/// </summary>
			[Category("Settings"), Description("Whether fonts with restricted licensing should be protected from embedding.")]
			public virtual bool FontProtection
			{
				get{return mOwner.FontProtection;}
				set{mOwner.FontProtection=value;}
			}
			/// <summary>
			/// The quality of compression acceptable for continuous tone images such as JPEGs.
			/// </summary>
			[Category("Settings"), Description("The quality of compression acceptable for continuous tone images such as JPEGs.")]
			public virtual int ImageQuality
			{
				get{return mOwner.ImageQuality;}
				set{mOwner.ImageQuality=value;}
			}
			/// <summary>
			/// The maximum amount of time allowed for obtaining a page (ms).
			/// </summary>
			[Category("Settings"), Description("The maximum amount of time allowed for obtaining a page (ms).")]
			public virtual int Timeout
			{
				get{return mOwner.Timeout;}
				set{mOwner.Timeout=value;}
			}
			/// <summary>
			/// A user name to be used for authentication.
			/// </summary>
			[Category("Settings"), Description("A user name to be used for authentication.")]
			public virtual string LogonName
			{
				get{return mOwner.LogonName;}
				set{mOwner.LogonName=value;}
			}
			/// <summary>
			/// A password to be used for authentication.
			/// </summary>
			[Category("Settings"), Description("A password to be used for authentication.")]
			public virtual string LogonPassword
			{
				get{return mOwner.LogonPassword;}
				set{mOwner.LogonPassword=value;}
			}
			/// <summary>
			/// The minimum width to be used for auto-sized pages.
			/// </summary>
			[Category("Settings"), Description("The minimum width to be used for auto-sized pages.")]
			public virtual int InitialWidth
			{
				get{return mOwner.InitialWidth;}
				set{mOwner.InitialWidth=value;}
			}
			/// <summary>
			/// The number of times a page should be retried if unavailable or invalid.
			/// </summary>
			[Category("Settings"), Description("The number of times a page should be retried if unavailable or invalid.")]
			public virtual int RetryCount
			{
				get{return mOwner.RetryCount;}
				set{mOwner.RetryCount=value;}
			}
			/// <summary>
			/// A script to be run after the page is loaded.
			/// </summary>
			[Category("Settings"), Description("A script to be run after the page is loaded.")]
			public virtual string OnLoadScript
			{
				get{return mOwner.OnLoadScript;}
				set{mOwner.OnLoadScript=value;}
			}
			/// <summary>
			/// The request method for URL.
			/// </summary>
			[Category("Settings"), Description("The request method for URL.")]
			public virtual UrlRequestMethodType RequestMethod
			{
				get{return mOwner.RequestMethod;}
				set{mOwner.RequestMethod=value;}
			}
			/// <summary>
			/// Whether to enable JavaScript and VBScript.
			/// </summary>
			[Category("Settings"), Description("Whether to enable JavaScript and VBScript.")]
			public virtual bool UseScript
			{
				get{return mOwner.UseScript;}
				set{mOwner.UseScript=value;}
			}
			/// <summary>
			/// The CSS media to use.
			/// </summary>
			[Category("Settings"), Description("The CSS media to use.")]
			public virtual MediaType Media
			{
				get{return mOwner.Media;}
				set{mOwner.Media=value;}
			}
			/// <summary>
			/// Gets an array of the HTML IDs of tagged visible items.
			/// </summary>
			[Category("Operation"), Description("Gets an array of the HTML IDs of tagged visible items.")]
			public virtual string[] GetTagIDs(int id)
			{
				return mOwner.GetTagIDs(id);
			}

			/// <summary>
			/// Gets an array of the locations of tagged visible items.
			/// </summary>
			[Category("Operation"), Description("Gets an array of the locations of tagged visible items.")]
			public virtual XRect[] GetTagRects(int id)
			{
				return mOwner.GetTagRects(id);
			}
		}

		/// <summary>
		/// A helper filter to give only the HtmlOptions supported by Internet Explorer HTML engine.
		/// </summary>
		[Obsolete("Use IHtmlMSHtmlOptions instead.")]
		[Category("Component"),Description("A helper filter to give only the HtmlOptions supported by Internet Explorer HTML engine.")]
		public class MSHtmlSubsetType
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private XHtmlOptions mOwner;

			/// <summary>
			/// Only this assembly creates the wrapper. Every member forwards to the owner.
			/// </summary>
			internal MSHtmlSubsetType(XHtmlOptions options)
			{
				this.mOwner=options;
			}
		

			/// <summary>
			/// The width of the virtual browser in pixels.
			/// </summary>
			[Category("Settings"), Description("The width of the virtual browser in pixels.")]
			public virtual int BrowserWidth
			{
				// Pure forwarding, so reading or writing here is identical to using the owner
				// directly.
				get{return mOwner.BrowserWidth;}
				set{mOwner.BrowserWidth=value;}
			}

			/// <summary>
			/// A user name to be used for authentication.
			/// </summary>
			[Category("Settings"), Description("A user name to be used for authentication.")]
			public virtual string LogonName
			{
				get{return mOwner.LogonName;}
				set{mOwner.LogonName=value;}
			}
			/// <summary>
			/// A password to be used for authentication.
			/// </summary>
			[Category("Settings"), Description("A password to be used for authentication.")]
			public virtual string LogonPassword
			{
				get{return mOwner.LogonPassword;}
				set{mOwner.LogonPassword=value;}
			}
			/// <summary>
			/// Whether hyperlinks should be live.
			/// </summary>
			[Category("Settings"), Description("Whether hyperlinks should be live.")]
			public virtual bool AddLinks
			{
				get{return mOwner.AddLinks;}
				set{mOwner.AddLinks=value;}
			}
			/// <summary>
			/// Whether form fields should be live.
			/// </summary>
			[Category("Settings"), Description("Whether form fields should be live.")]
			public virtual bool AddForms
			{
				get{return mOwner.AddForms;}
				set{mOwner.AddForms=value;}
			}
			/// <summary>
			/// Whether movies and other active content should be live.
			/// </summary>
			[Category("Settings"), Description("Whether movies and other active content should be live.")]
			public virtual bool AddMovies
			{
				get{return mOwner.AddMovies;}
				set{mOwner.AddMovies=value;}
			}
			/// <summary>
			/// Whether the location of certain tags should be noted.
			/// </summary>
			[Category("Settings"), Description("Whether the location of certain tags should be noted.")]
			public virtual bool AddTags
			{
				get{return mOwner.AddTags;}
				set{mOwner.AddTags=value;}
			}
			/// <summary>
			/// Whether hyperlinks with targets should be allowed to open in a new browser window.
			/// </summary>
			[Category("Settings"), Description("Whether hyperlinks with targets should be allowed to open in a new browser window.")]
			public virtual bool TargetLinks
			{
				get{return mOwner.TargetLinks;}
				set{mOwner.TargetLinks=value;}
			}
			/// <summary>
			/// Whether the values of form elements, except radio buttons, with the same name are distinct.
			/// </summary>
			[Category("Settings"), Description("Whether the values of form elements, except radio buttons, with the same name are distinct.")]
			public virtual bool MakeFieldNamesUnique
			{
				get{return mOwner.MakeFieldNamesUnique;}
				set{mOwner.MakeFieldNamesUnique=value;}
			}
			/// <summary>
			/// Whether font substitution should be used to reduce file size.
			/// </summary>
			[Category("Settings"), Description("Whether font substitution should be used to reduce file size.")]
			public virtual bool FontSubstitute
			{
				get{return mOwner.FontSubstitute;}
				set{mOwner.FontSubstitute=value;}
			}
			/// <summary>
			/// Whether fonts should be embedded rather than referenced.
			/// </summary>
			[Category("Settings"), Description("Whether fonts should be embedded rather than referenced.")]
			public virtual bool FontEmbed
			{
				get{return mOwner.FontEmbed;}
				set{mOwner.FontEmbed=value;}
			}
			/// <summary>
			/// Whether embedded fonts should be subset.
			/// </summary>
			[Category("Settings"), Description("Whether embedded fonts should be subset.")]
			public virtual bool FontSubset
			{
				get{return mOwner.FontSubset;}
				set{mOwner.FontSubset=value;}
			}
			/// <summary>
			/// Whether fonts with restricted licensing should be protected from embedding.
			/// </summary>
			[Category("Settings"), Description("Whether fonts with restricted licensing should be protected from embedding.")]
			public virtual bool FontProtection
			{
				get{return mOwner.FontProtection;}
				set{mOwner.FontProtection=value;}
			}
			/// <summary>
			/// The quality of compression acceptable for continuous tone images such as JPEGs.
			/// </summary>
			[Category("Settings"), Description("The quality of compression acceptable for continuous tone images such as JPEGs.")]
			public virtual int ImageQuality
			{
				get{return mOwner.ImageQuality;}
				set{mOwner.ImageQuality=value;}
			}
			/// <summary>
			/// The maximum amount of time allowed for obtaining a page (ms).
			/// </summary>
			[Category("Settings"), Description("The maximum amount of time allowed for obtaining a page (ms).")]
			public virtual int Timeout
			{
				get{return mOwner.Timeout;}
				set{mOwner.Timeout=value;}
			}
			/// <summary>
			/// The minimum number of content items required for a page to be valid.
			/// </summary>
			[Category("Settings"), Description("The minimum number of content items required for a page to be valid.")]
			public virtual int ContentCount
			{
				get{return mOwner.ContentCount;}
				set{mOwner.ContentCount=value;}
			}
			/// <summary>
			/// The number of times a page should be retried if unavailable or invalid.
			/// </summary>
			[Category("Settings"), Description("The number of times a page should be retried if unavailable or invalid.")]
			public virtual int RetryCount
			{
				get{return mOwner.RetryCount;}
				set{mOwner.RetryCount=value;}
			}
			/// <summary>
			/// Whether content should be rendered in multipaged format.
			/// </summary>
			[Category("Settings"), Description("Whether content should be rendered in multipaged format.")]
			public virtual bool Paged
			{
				get{return mOwner.Paged;}
				set{mOwner.Paged=value;}
			}
			/// <summary>
			/// Whether to hide the background color of a page.
			/// </summary>
			[Category("Settings"), Description("Whether content should be rendered in multipaged format.")]
			public virtual bool HideBackground
			{
				get{return mOwner.HideBackground;}
				set{mOwner.HideBackground=value;}
			}
			/// <summary>
			/// Additional HTTP headers to send in the request.
			/// </summary>
			[Category("Settings"), Description("Additional HTTP headers to send in the request.")]
			public virtual string HttpAdditionalHeaders
			{
				get{return mOwner.HttpAdditionalHeaders;}
				set{mOwner.HttpAdditionalHeaders=value;}
			}
			
			/// <summary>
			/// A script to be run after the page is loaded.
			/// </summary>
			[Category("Settings"), Description("A script to be run after the page is loaded.")]
			public virtual string OnLoadScript
			{
				get{return mOwner.OnLoadScript;}
				set{mOwner.OnLoadScript=value;}
			}
			/// <summary>
			/// The request method for URL.
			/// </summary>
			[Category("Settings"), Description("The request method for URL.")]
			public virtual UrlRequestMethodType RequestMethod
			{
				get{return mOwner.RequestMethod;}
				set{mOwner.RequestMethod=value;}
			}
			/// <summary>
			/// Whether to disable automatic cookies.
			/// </summary>
			[Category("Settings"), Description("Whether to disable automatic cookies.")]
			public virtual bool NoCookie
			{
				get{return mOwner.NoCookie;}
				set{mOwner.NoCookie=value;}
			}
			/// <summary>
			/// The conditions under which to coerce a vector output.
			/// </summary>
			[Category("Settings"), Description("The conditions under which to coerce a vector output.")]
			public virtual HtmlRenderConditions CoerceVector
			{
				get{return mOwner.CoerceVector;}
				set{mOwner.CoerceVector=value;}
			}
			/// <summary>
			/// The conditions under which to disable vector-output coercion.
			/// </summary>
			[Category("Settings"), Description("The conditions under which to disable vector-output coercion.")]
			public virtual HtmlRenderConditions DisableVectorCoercion
			{
				get{return mOwner.DisableVectorCoercion;}
				set{mOwner.DisableVectorCoercion=value;}
			}
			/// <summary>
			/// Whether to host a WebBrowser control.
			/// </summary>
			[Category("Settings"), Description("Whether to host a WebBrowser control.")]
			public virtual bool HostWebBrowser
			{
				get{return mOwner.HostWebBrowser;}
				set{mOwner.HostWebBrowser=value;}
			}
			/// <summary>
			/// Whether to deactivate the WebBrowser.
			/// </summary>
			[Category("Settings"), Description("Whether to deactivate the WebBrowser.")]
			public virtual bool DeactivateWebBrowser
			{
				get{return mOwner.DeactivateWebBrowser;}
				set{mOwner.DeactivateWebBrowser=value;}
			}
			/// <summary>
			/// Whether to enable JavaScript and VBScript.
			/// </summary>
			[Category("Settings"), Description("Whether to enable JavaScript and VBScript.")]
			public virtual bool UseScript
			{
				get{return mOwner.UseScript;}
				set{mOwner.UseScript=value;}
			}
			/// <summary>
			/// Whether to enable ActiveX.
			/// </summary>
			[Category("Settings"), Description("Whether to enable ActiveX.")]
			public virtual bool UseActiveX
			{
				get{return mOwner.UseActiveX;}
				set{mOwner.UseActiveX=value;}
			}
			/// <summary>
			/// Whether to enable Java.
			/// </summary>
			[Category("Settings"), Description("Whether to enable Java.")]
			public virtual bool UseJava
			{
				get{return mOwner.UseJava;}
				set{mOwner.UseJava=value;}
			}
			/// <summary>
			/// Whether to enable Video.
			/// </summary>
			[Category("Settings"), Description("Whether to enable Video.")]
			public virtual bool UseVideo
			{
				get{return mOwner.UseVideo;}
				set{mOwner.UseVideo=value;}
			}
			/// <summary>
			/// Whether to resynchronize page.
			/// </summary>
			[Category("Settings"), Description("Whether to resynchronize page.")]
			public virtual bool UseResync
			{
				get{return mOwner.UseResync;}
				set{mOwner.UseResync=value;}
			}
			/// <summary>
			/// Whether any proxy servers should re-request items of content.
			/// </summary>
			[Category("Settings"), Description("Whether any proxy servers should re-request items of content.")]
			public virtual bool UseNoCache
			{
				get{return mOwner.UseNoCache;}
				set{mOwner.UseNoCache=value;}
			}

			/// <summary>
			/// Whether the page cache should be searched first.
			/// </summary>
			[Category("Settings"), Description("Whether the page cache should be searched first.")]
			public virtual bool PageCacheEnabled
			{
				get{return mOwner.PageCacheEnabled;}
				set{mOwner.PageCacheEnabled=value;}
			}
			/// <summary>
			/// The length of time that pages can be held in the cache (ms).
			/// </summary>
			[Category("Settings"), Description("The length of time that pages can be held in the cache (ms).")]
			public virtual int PageCacheExpiry
			{
				get{return mOwner.PageCacheExpiry;}
				set{mOwner.PageCacheExpiry=value;}
			}
			/// <summary>
			/// The number of pages that can be held in the cache.
			/// </summary>
			[Category("Settings"), Description("The number of pages that can be held in the cache.")]
			public virtual int PageCacheSize
			{
				get{return mOwner.PageCacheSize;}
				set{mOwner.PageCacheSize=value;}
			}
			/// <summary>
			/// The maximum size at which an image may be regarded as atomic.
			/// </summary>
			[Category("Settings"), Description("The maximum size at which an image may be regarded as atomic.")]
			public virtual int MaxAtomicImageSize
			{
				get{return mOwner.MaxAtomicImageSize;}
				set{mOwner.MaxAtomicImageSize=value;}
			}
			/// <summary>
			/// Whether HTML pages are marked up before conversion to PDF.
			/// </summary>
			[Category("Settings"), Description("Whether HTML pages are marked up before conversion to PDF.")]
			public virtual bool DoMarkup
			{
				get{return mOwner.DoMarkup;}
				set{mOwner.DoMarkup=value;}
			}
			/// <summary>
			/// Whether to automatically clip redundant content at the end of the page.
			/// </summary>
			[Category("Settings"), Description("Whether to automatically clip redundant content at the end of the page.")]
			public virtual bool AutoTruncate
			{
				get{return mOwner.AutoTruncate;}
				set{mOwner.AutoTruncate=value;}
			}
			/// <summary>
			/// The minimum width to be used for auto-sized pages.
			/// </summary>
			[Category("Settings"), Description("The minimum width to be used for auto-sized pages.")]
			public virtual int InitialWidth
			{
				get{return mOwner.InitialWidth;}
				set{mOwner.InitialWidth=value;}
			}
			/// <summary>
			/// The percentage of the current drawing area in which HTML breaks can occur.
			/// </summary>
			[Category("Settings"), Description("The percentage of the current drawing area in which HTML breaks can occur.")]
			public virtual int BreakZoneSize
			{
				get{return mOwner.BreakZoneSize;}
				set{mOwner.BreakZoneSize=value;}
			}
			/// <summary>
			/// The page break logic for HTML.
			/// </summary>
			[Category("Settings"), Description("The page break logic for HTML.")]
			public virtual HtmlBreakMethodType BreakMethod
			{
				get{return mOwner.BreakMethod;}
				set{mOwner.BreakMethod=value;}
			}
			/// <summary>
			/// The delegate called during HTML rendering.
			/// </summary>
			[Category("Settings"), Description("The delegate called during HTML rendering.")]
			public virtual HtmlCallback HtmlCallback
			{
				// The callback lives on the Doc (see the owner's HtmlCallback), so setting it here
				// affects every options view over that Doc.
				get{return mOwner.HtmlCallback;}
				set{mOwner.HtmlCallback=value;}
			}
			/// <summary>
			/// The delegate called during HTML rendering.
			/// </summary>
			[Category("Settings"), Description("The delegate called during HTML rendering.")]
			public virtual HtmlEmbedCallback HtmlEmbedCallback
			{
				get{return mOwner.HtmlEmbedCallback;}
				set{mOwner.HtmlEmbedCallback=value;}
			}
			/// <summary>
			/// Clear all items from the page cache.
			/// </summary>
			[Category("Operation"), Description("Clear all items from the page cache.")]
			public virtual void PageCacheClear()
			{
				mOwner.PageCacheClear();
			}
			/// <summary>
			/// Clear all expired items from the page cache.
			/// </summary>
			[Category("Operation"), Description("Clear all expired items from the page cache.")]
			public virtual void PageCachePurge()
			{
				mOwner.PageCachePurge();
			}
			/// <summary>
			/// Convert external links to internal links wherever possible.
			/// </summary>
			[Category("Operation"), Description("Convert external links to internal links wherever possible.")]
			public virtual void LinkPages()
			{
				mOwner.LinkPages();
			}
			/// <summary>
			/// Convert external links to internal links.
			/// </summary>
			[Category("Operation"), Description("Convert external links to internal links.")]
			public virtual int LinkDestinations(IEnumerable<int> ids)
			{
				// Delegates to the owner's single-list overload, which uses the same ids as both
				// links and destinations.
				return mOwner.LinkDestinations(ids);
			}
			/// <summary>
			/// Convert external links to internal links.
			/// </summary>
			[Category("Operation"), Description("Convert external links to internal links.")]
			public virtual int LinkDestinations(IEnumerable<int> linkIDs,IEnumerable<int> destIDs,bool linkPages)
			{
				return mOwner.LinkDestinations(linkIDs,destIDs,linkPages);
			}
			/// <summary>
			/// Gets an array of the HTML IDs of tagged visible items.
			/// </summary>
			[Category("Operation"), Description("Gets an array of the HTML IDs of tagged visible items.")]
			public virtual string[] GetTagIDs(int id)
			{
				return mOwner.GetTagIDs(id);
			}
			/// <summary>
			/// Gets an array of the locations of tagged visible items.
			/// </summary>
			[Category("Operation"), Description("Gets an array of the locations of tagged visible items.")]
			public virtual XRect[] GetTagRects(int id)
			{
				return mOwner.GetTagRects(id);
			}
			/// <summary>
			/// Gets an array of the locations of tagged visible items before Doc.Transform is applied.
			/// </summary>
			[Category("Operation"), Description("Gets an array of the locations of tagged visible items before Doc.Transform is applied.")]
			public virtual XRect[] GetTagUntransformedRects(int id)
			{
				return mOwner.GetTagUntransformedRects(id);
			}
			/// <summary>
			/// Retrieves the HTTP status code.
			/// </summary>
			[Category("Operation"), Description("Retrieves the HTTP status code.")]
			public virtual int GetHttpStatusCode(int id)
			{
				return mOwner.GetHttpStatusCode(id);
			}
			/// <summary>
			/// Retrieves the client side onload script return value.
			/// </summary>
			[Category("Operation"), Description("Retrieves the client side onload script return value.")]
			public virtual string GetScriptReturn(int id)
			{
				return mOwner.GetScriptReturn(id);
			}
		}

		/// <summary>
		/// The Doc that owns the native options. Members touch it after each native call so it
		/// stays reachable until that call returns.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Doc mDoc;
		/// <summary>
		/// Native settings store. Nearly every property below reads or writes through it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal NHtmlOptions mOptions;
		/// <summary>
		/// Created lazily by Managed and dropped by ClearManaged. Access it through Managed, not
		/// this field, so it is never null when used.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal HtmlManagedOptions mManagedOptions;
		/// <summary>
		/// Created lazily by ProcessOptions. It may be null until first use.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal XHtmlProcessOptions mProcessOptions;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XHtmlFireShield mFireShield;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private EngineOptions mEngineOptions;

		/// <summary>
		/// Builds a native options object from the Doc's inner document. The KeepAlive keeps the
		/// Doc reachable until that native object exists and both fields are assigned.
		/// </summary>
		internal XHtmlOptions(Doc inDoc) : this(inDoc,new NHtmlOptions(inDoc.mDoc)) { GC.KeepAlive(mDoc); }
		/// <summary>
		/// Shared by the public path and by EngineOptions. Passing in an existing NHtmlOptions lets
		/// a second XHtmlOptions act on the very same native settings instead of a copy.
		/// </summary>
		private XHtmlOptions(Doc doc, NHtmlOptions options)
		{
			mDoc=doc;
			mOptions=options;
		}
		
		/// <summary>
		/// Returns the problem as an Exception rather than throwing, so the caller decides when to
		/// raise it. A null result means the current settings are acceptable for the selected
		/// engine.
		/// </summary>
		internal Exception CheckValidity()
		{
			switch(Engine)
			{
				case EngineType.Gecko:
					// For Gecko, the settings pass when Media is anything other than Screen, or
					// when UseScript is on. Only the pairing of Screen media with scripts disabled
					// produces the error.
					if(Media!=MediaType.Screen||UseScript)
						return null;
					return PDFException.Create(WebAlvetor.ABCpdf14.Internal.am.bkj(1512981955));
				// MSHtml and Chrome have no extra combination checks here and always pass.
				case EngineType.MSHtml:
				case EngineType.Chrome:
					return null;
				// Any Engine value outside the three known ones is reported as an invalid engine,
				// not accepted silently.
				default:
				return XUtils.NewInvalidHtmlEngineException();
			}
		}

		[Category("Settings"),Description("An object that provides access to only the HTML options supported by the MSHTML engine.")]
		public virtual IHtmlMSHtmlOptions ForMSHtml {
			get {
				// Created lazily once and cached. ForMSHtml, ForGecko and ForChrome all hand out
				// this same instance, just typed through a different interface.
				if (mEngineOptions == null) {
					mEngineOptions = new EngineOptions(this);
				}
				return mEngineOptions;
			}
		}

		[Category("Settings"),Description("An object that provides access to only the HTML options supported by the Gecko HTML engine.")]
		public virtual IHtmlGeckoOptions ForGecko {
			get {
				if (mEngineOptions == null) {
					mEngineOptions = new EngineOptions(this);
				}
				return mEngineOptions;
			}
		}

		[Category("Settings"),Description("An object that provides access to only the HTML options supported by the ABCChrome engine.")]
		public virtual IHtmlChromeOptions ForChrome {
			get {
				if (mEngineOptions == null) {
					mEngineOptions = new EngineOptions(this);
				}
				return mEngineOptions;
			}
		}

		/// <summary>
		/// A second XHtmlOptions that shares this one's Doc and native options, so any change made
		/// through an engine-specific interface changes the owner's settings too. It also
		/// implements all three engine interfaces, which is why one cached instance can serve every
		/// For* property.
		/// </summary>
		private sealed class EngineOptions : XHtmlOptions, IHtmlMSHtmlOptions, IHtmlGeckoOptions, IHtmlChromeOptions
		{
			/// <summary>
			/// The base constructor reuses the owner's NHtmlOptions. Managed, ProcessOptions and
			/// FireShield are read through the owner's lazy getters, so those objects are created
			/// on the owner first if needed and then shared, not duplicated.
			/// </summary>
			public EngineOptions(XHtmlOptions options) : base(options.mDoc, options.mOptions)
			{
				mManagedOptions = options.Managed;
				mProcessOptions = options.ProcessOptions;
				mFireShield = options.FireShield;
			}
			/// <summary>
			/// A new GeckoRpc is built from the shared native and managed options on every call.
			/// The KeepAlive holds the Doc until the version has been read.
			/// </summary>
			public Version GetGeckoVersion()
			{
				Version version=new WebAlvetor.ABCpdf14.Internal.Gecko.GeckoRpc(mOptions,mManagedOptions).GetXULVersion();GC.KeepAlive(mDoc);return version;
			}
		}

		/// <summary>
		/// A helper filter to give only the HtmlOptions supported by MSHTML HTML engine.
		/// </summary>
		[Obsolete("Use ForMSHtml instead.")]
		[Category("Settings"), Description("A helper filter to give only the HtmlOptions supported by MSHTML HTML engine.")]
		public virtual MSHtmlSubsetType MSHtmlSubset
		{
			get
			{
				// Returns a fresh stateless wrapper on every access. It holds only a reference
				// back to this object, so two wrappers obtained separately still read and write
				// the same settings.
				return new MSHtmlSubsetType(this);
			}
		}
		/// <summary>
		/// A helper filter to give only the HtmlOptions supported by Gecko HTML engine.
		/// </summary>
		[Obsolete("Use ForGecko instead.")]
		[Category("Settings"), Description("A helper filter to give only the HtmlOptions supported by Gecko HTML engine.")]
		public virtual GeckoSubsetType GeckoSubset
		{
			get
			{
				// Same as MSHtmlSubset: a new stateless wrapper each time that forwards everything
				// to this object.
				return new GeckoSubsetType(this);
			}
		}
		/// <summary>
		/// The width of the virtual browser in pixels.
		/// </summary>
		[Category("Settings"), Description("The width of the virtual browser in pixels.")]
		public virtual int BrowserWidth
		{
			// The pattern used by the properties below: read the native value while the Doc is
			// kept alive, so the Doc cannot be collected during the native read.
			get{return XUtils.KeepAlive(mDoc,mOptions.BrowserWidth);}
			// In setters, GC.KeepAlive comes after the assignment so the Doc stays alive for the
			// whole native write.
			set{mOptions.BrowserWidth=value;GC.KeepAlive(mDoc);}
		}
		/// <summary>
		/// A user name to be used for authentication.
		/// </summary>
		[Category("Settings"), Description("A user name to be used for authentication.")]
		public virtual string LogonName
		{
			get{return XUtils.KeepAlive(mDoc,mOptions.LogonName);}
			set{mOptions.LogonName=value;GC.KeepAlive(mDoc);}
		}
		/// <summary>
		/// A password to be used for authentication.
		/// </summary>
		[Category("Settings"), Description("A password to be used for authentication.")]
		public virtual string LogonPassword
		{
			get{return XUtils.KeepAlive(mDoc,mOptions.LogonPassword);}
			set{mOptions.LogonPassword=value;GC.KeepAlive(mDoc);}
		}
		/// <summary>
		/// Whether hyperlinks should be live.
		/// </summary>
		[Category("Settings"), Description("Whether hyperlinks should be live.")]
		public virtual bool AddLinks
		{
			get{return XUtils.KeepAlive(mDoc,mOptions.AddLinks);}
			set{mOptions.AddLinks=value;GC.KeepAlive(mDoc);}
		}
		/// <summary>
		/// Whether form fields should be live.
		/// </summary>
		[Category("Settings"), Description("Whether form fields should be live.")]
		public virtual bool AddForms
		{
			get{return XUtils.KeepAlive(mDoc,mOptions.AddForms);}
			set{mOptions.AddForms=value;GC.KeepAlive(mDoc);}
		}
		/// <summary>
		/// Whether movies and other active content should be live.
		/// </summary>
		[Category("Settings"), Description("Whether movies and other active content should be live.")]
		public virtual bool AddMovies
		{
			get{return XUtils.KeepAlive(mDoc,mOptions.AddMovies);}
			set{mOptions.AddMovies=value;GC.KeepAlive(mDoc);}
		}
		/// <summary>
		/// Whether the location of certain tags should be noted.
		/// </summary>
		[Category("Settings"), Description("Whether the location of certain tags should be noted.")]
		public virtual bool AddTags
		{
			get{return XUtils.KeepAlive(mDoc,mOptions.AddTags);}
			set{mOptions.AddTags=value;GC.KeepAlive(mDoc);}
		}
		/// <summary>
		/// Whether hyperlinks with targets should be allowed to open in a new browser window.
		/// </summary>
		[Category("Settings"), Description("Whether hyperlinks with targets should be allowed to open in a new browser window.")]
		public virtual bool TargetLinks
		{
			get{return XUtils.KeepAlive(mDoc,mOptions.TargetLinks);}
			set{mOptions.TargetLinks=value;GC.KeepAlive(mDoc);}
		}
		/// <summary>
		/// Whether the values of form elements, except radio buttons, with the same name are distinct.
		/// </summary>
		[Category("Settings"), Description("Whether the values of form elements, except radio buttons, with the same name are distinct.")]
		public virtual bool MakeFieldNamesUnique
		{
			get{return XUtils.KeepAlive(mDoc,mOptions.MakeFieldNamesUnique);}
			set{mOptions.MakeFieldNamesUnique=value;GC.KeepAlive(mDoc);}
		}
		/// <summary>
		/// Whether font substitution should be used to reduce file size.
		/// </summary>
		[Category("Settings"), Description("Whether font substitution should be used to reduce file size.")]
		public virtual bool FontSubstitute
		{
			get{return XUtils.KeepAlive(mDoc,mOptions.FontSubstitute);}
			set{mOptions.FontSubstitute=value;GC.KeepAlive(mDoc);}
		}
		/// <summary>
		/// Whether fonts should be embedded rather than referenced.
		/// </summary>
		[Category("Settings"), Description("Whether fonts should be embedded rather than referenced.")]
		public virtual bool FontEmbed
		{
			get{return XUtils.KeepAlive(mDoc,mOptions.FontEmbed);}
			set{mOptions.FontEmbed=value;GC.KeepAlive(mDoc);}
		}
		/// <summary>
		/// Whether embedded fonts should be subset.
		/// </summary>
		[Category("Settings"), Description("Whether embedded fonts should be subset.")]
		public virtual bool FontSubset
		{
			get{return XUtils.KeepAlive(mDoc,mOptions.FontSubset);}
			set{mOptions.FontSubset=value;GC.KeepAlive(mDoc);}
		}
		/// <summary>
		/// Whether fonts with restricted licensing should be protected from embedding.
		/// </summary>
		[Category("Settings"), Description("Whether fonts with restricted licensing should be protected from embedding.")]
		public virtual bool FontProtection
		{
			get{return XUtils.KeepAlive(mDoc,mOptions.FontProtection);}
			set{mOptions.FontProtection=value;GC.KeepAlive(mDoc);}
		}
		/// <summary>
		/// The quality of compression acceptable for continuous tone images such as JPEGs.
		/// </summary>
		[Category("Settings"), Description("The quality of compression acceptable for continuous tone images such as JPEGs.")]
		public virtual int ImageQuality
		{
			get{return XUtils.KeepAlive(mDoc,mOptions.ImageQuality);}
			set{mOptions.ImageQuality=value;GC.KeepAlive(mDoc);}
		}
		/// <summary>
		/// The maximum amount of time allowed for obtaining a page (ms).
		/// </summary>
		[Category("Settings"), Description("The maximum amount of time allowed for obtaining a page (ms).")]
		public virtual int Timeout
		{
			get{return XUtils.KeepAlive(mDoc,mOptions.Timeout);}
			set{mOptions.Timeout=value;GC.KeepAlive(mDoc);}
		}
		/// <summary>
		/// The minimum number of content items required for a page to be valid.
		/// </summary>
		[Category("Settings"), Description("The minimum number of content items required for a page to be valid.")]
		public virtual int ContentCount
		{
			get{return XUtils.KeepAlive(mDoc,mOptions.ContentCount);}
			set{mOptions.ContentCount=value;GC.KeepAlive(mDoc);}
		}
		/// <summary>
		/// The number of times a page should be retried if unavailable or invalid.
		/// </summary>
		[Category("Settings"), Description("The number of times a page should be retried if unavailable or invalid.")]
		public virtual int RetryCount
		{
			get{return XUtils.KeepAlive(mDoc,mOptions.RetryCount);}
			set{mOptions.RetryCount=value;GC.KeepAlive(mDoc);}
		}
		/// <summary>
		/// Whether content should be rendered in multipaged format.
		/// </summary>
		[Category("Settings"), Description("Whether content should be rendered in multipaged format.")]
		public virtual bool Paged
		{
			get{return XUtils.KeepAlive(mDoc,mOptions.Paged);}
			set{mOptions.Paged=value;GC.KeepAlive(mDoc);}
		}
		/// <summary>
		/// Whether to hide the background color of a page.
		/// </summary>
		[Category("Settings"), Description("Whether to hide the background color of a page.")]
		public virtual bool HideBackground
		{
			get{return XUtils.KeepAlive(mDoc,mOptions.HideBackground);}
			set{mOptions.HideBackground=value;GC.KeepAlive(mDoc);}
		}
		/// <summary>
		/// Additional HTTP headers to send in the request.
		/// </summary>
		[Category("Settings"), Description("Additional HTTP headers to send in the request.")]
		public virtual string HttpAdditionalHeaders
		{
			get{return XUtils.KeepAlive(mDoc,mOptions.HttpAdditionalHeaders);}
			set{mOptions.HttpAdditionalHeaders=value;GC.KeepAlive(mDoc);}
		}
		/// <summary>
		/// The user-agent string.
		/// </summary>
		[Category("Settings"), Description("The user-agent string.")]
		public virtual string UserAgent
		{
			get{return XUtils.KeepAlive(mDoc,mOptions.UserAgent);}
			set{mOptions.UserAgent=value;GC.KeepAlive(mDoc);}
		}
		/// <summary>
		/// A script to be run after the page is loaded.
		/// </summary>
		[Category("Settings"), Description("A script to be run after the page is loaded.")]
		public virtual string OnLoadScript
		{
			get{return XUtils.KeepAlive(mDoc,mOptions.OnLoadScript);}
			set{mOptions.OnLoadScript=value;GC.KeepAlive(mDoc);}
		}
		/// <summary>
		/// The request method for URL.
		/// </summary>
		[Category("Settings"), Description("The request method for URL.")]
		public virtual UrlRequestMethodType RequestMethod
		{
			// The native side stores the request method as a plain int. The enum values and the
			// native codes must stay numerically aligned, because the cast does no checking.
			get{return (UrlRequestMethodType)XUtils.KeepAlive(mDoc,mOptions.RequestMethod);}
			set{mOptions.RequestMethod=(int)value;GC.KeepAlive(mDoc);}
		}
		/// <summary>
		/// Whether to disable automatic cookies.
		/// </summary>
		[Category("Settings"), Description("Whether to disable automatic cookies.")]
		public virtual bool NoCookie
		{
			get{return XUtils.KeepAlive(mDoc,mOptions.NoCookie);}
			set{mOptions.NoCookie=value;GC.KeepAlive(mDoc);}
		}
		/// <summary>
		/// Whether to reload page.
		/// </summary>
		[Category("Settings"), Description("Whether to reload page.")]
		public virtual bool ReloadPage
		{
			get{return XUtils.KeepAlive(mDoc,mOptions.ReloadPage);}
			set{mOptions.ReloadPage=value;GC.KeepAlive(mDoc);}
		}
		/// <summary>
		/// The rendering engine to use for HTML conversion.
		/// </summary>
		[Category("Settings"), Description("The rendering engine to use for HTML conversion.")]
		public virtual EngineType Engine
		{
			// Converts between the native HtmlEngine and the public EngineType by cast only. The
			// numeric values of the two enums must match for every engine.
			get{var engine=mOptions.Engine;GC.KeepAlive(mDoc);return (EngineType)engine;}
			set{mOptions.Engine=(HtmlEngine)value;GC.KeepAlive(mDoc);}
		}
		/// <summary>
		/// The CSS media to use.
		/// </summary>
		[Category("Settings"), Description("The CSS media to use.")]
		public virtual MediaType Media
		{
			// Media is also stored as an int, so the cast is the only mapping. CheckValidity and
			// the Gecko rule depend on this value.
			get{return (MediaType)XUtils.KeepAlive(mDoc,mOptions.Media);}
			set{mOptions.Media=(int)value;GC.KeepAlive(mDoc);}
		}
		/// <summary>
		/// The conditions under which to coerce a vector output.
		/// </summary>
		[Category("Settings"), Description("The conditions under which to coerce a vector output.")]
		public virtual HtmlRenderConditions CoerceVector
		{
			// Stored as an int. Flag combinations pass through unchanged as long as the enum stays
			// int-compatible.
			get{return (HtmlRenderConditions)XUtils.KeepAlive(mDoc,mOptions.CoerceVector);}
			set{mOptions.CoerceVector=(int)value;GC.KeepAlive(mDoc);}
		}
		/// <summary>
		/// The conditions under which to disable vector-output coercion.
		/// </summary>
		[Category("Settings"), Description("The conditions under which to disable vector-output coercion.")]
		public virtual HtmlRenderConditions DisableVectorCoercion
		{
			get{return (HtmlRenderConditions)XUtils.KeepAlive(mDoc,mOptions.DisableVectorCoercion);}
			set{mOptions.DisableVectorCoercion=(int)value;GC.KeepAlive(mDoc);}
		}
		/// <summary>
		/// Whether to host a WebBrowser control.
		/// </summary>
		[Category("Settings"), Description("Whether to host a WebBrowser control.")]
		public virtual bool HostWebBrowser
		{
			get{return XUtils.KeepAlive(mDoc,mOptions.HostWebBrowser);}
			set{mOptions.HostWebBrowser=value;GC.KeepAlive(mDoc);}
		}
		/// <summary>
		/// Whether to deactivate the WebBrowser.
		/// </summary>
		[Category("Settings"), Description("Whether to deactivate the WebBrowser.")]
		public virtual bool DeactivateWebBrowser
		{
			get{return XUtils.KeepAlive(mDoc,mOptions.DeactivateWebBrowser);}
			set{mOptions.DeactivateWebBrowser=value;GC.KeepAlive(mDoc);}
		}
		/// <summary>
		/// The method for loading URI/HTML.
		/// </summary>
		[Category("Settings"), Description("The method for loading URI/HTML.")]
		public virtual PageLoadMethodType PageLoadMethod
		{
			// Stored as an int, and any value passes through without range checking.
			get{return (PageLoadMethodType)XUtils.KeepAlive(mDoc,mOptions.PageLoadMethod);}
			set{mOptions.PageLoadMethod=(int)value;GC.KeepAlive(mDoc);}
		}
		/// <summary>
		/// The module for obtaining URI/HTML data.
		/// </summary>
		[Category("Settings"), Description("The module for obtaining URI/HTML data.")]
		public virtual TransferModuleType TransferModule
		{
			get{return (TransferModuleType)XUtils.KeepAlive(mDoc,mOptions.TransferModule);}
			set{mOptions.TransferModule=(int)value;GC.KeepAlive(mDoc);}
		}
		/// <summary>
		/// Whether to enable JavaScript and VBScript.
		/// </summary>
		[Category("Settings"), Description("Whether to enable JavaScript and VBScript.")]
		public virtual bool UseScript
		{
			get{return XUtils.KeepAlive(mDoc,mOptions.UseScript);}
			set{mOptions.UseScript=value;GC.KeepAlive(mDoc);}
		}
		/// <summary>
		/// Whether to enable ActiveX.
		/// </summary>
		[Category("Settings"), Description("Whether to enable ActiveX.")]
		public virtual bool UseActiveX
		{
			get{return XUtils.KeepAlive(mDoc,mOptions.UseActiveX);}
			set{mOptions.UseActiveX=value;GC.KeepAlive(mDoc);}
		}
		/// <summary>
		/// Whether to enable Java.
		/// </summary>
		[Category("Settings"), Description("Whether to enable Java.")]
		public virtual bool UseJava
		{
			get{return XUtils.KeepAlive(mDoc,mOptions.UseJava);}
			set{mOptions.UseJava=value;GC.KeepAlive(mDoc);}
		}
		/// <summary>
		/// Whether to enable Video.
		/// </summary>
		[Category("Settings"), Description("Whether to enable Video.")]
		public virtual bool UseVideo
		{
			get{return XUtils.KeepAlive(mDoc,mOptions.UseVideo);}
			set{mOptions.UseVideo=value;GC.KeepAlive(mDoc);}
		}
		/// <summary>
		/// Whether to resynchronize page.
		/// </summary>
		[Category("Settings"), Description("Whether to resynchronize page.")]
		public virtual bool UseResync
		{
			get{return XUtils.KeepAlive(mDoc,mOptions.UseResync);}
			set{mOptions.UseResync=value;GC.KeepAlive(mDoc);}
		}
		/// <summary>
		/// Whether any proxy servers should re-request items of content.
		/// </summary>
		[Category("Settings"), Description("Whether any proxy servers should re-request items of content.")]
		public virtual bool UseNoCache
		{
			get{return XUtils.KeepAlive(mDoc,mOptions.UseNoCache);}
			set{mOptions.UseNoCache=value;GC.KeepAlive(mDoc);}
		}
		/// <summary>
		/// Whether to use theme.
		/// </summary>
		[Category("Settings"), Description("Whether to use theme.")]
		public virtual bool UseTheme
		{
			// Read-only. It changes only through SetTheme, which sets UseTheme and NoTheme
			// together.
			get{return XUtils.KeepAlive(mDoc,mOptions.UseTheme);}
		}
		/// <summary>
		/// Whether not to use theme.
		/// </summary>
		[Category("Settings"), Description("Whether not to use theme.")]
		public virtual bool NoTheme
		{
			// Read-only counterpart of UseTheme, also set only through SetTheme.
			get{return XUtils.KeepAlive(mDoc,mOptions.NoTheme);}
		}
		/// <summary>
		/// Sets whether to use theme or not.
		/// </summary>
		[Category("Settings"), Description("Sets whether to use theme or not.")]
		public virtual void SetTheme(bool useTheme)
		{
			// Sets both flags as opposites, so true gives (true, false) and false gives (false,
			// true). Use the two-argument overload to set both flags the same way.
			SetTheme(useTheme,!useTheme);
		}
		/// <summary>
		/// Sets whether to use theme or not.
		/// </summary>
		[Category("Settings"), Description("Sets whether to use theme or not.")]
		public virtual void SetTheme(bool useTheme,bool noTheme)
		{
			// Writes both flags in a single native call, so they are never observed half-updated
			// through this object.
			mOptions.SetTheme(useTheme,noTheme);GC.KeepAlive(mDoc);
		}
		/// <summary>
		/// Whether the page cache should be searched first.
		/// </summary>
		[Category("Settings"), Description("Whether the page cache should be searched first.")]
		public virtual bool PageCacheEnabled
		{
			get{return XUtils.KeepAlive(mDoc,mOptions.PageCacheEnabled);}
			set{mOptions.PageCacheEnabled=value;GC.KeepAlive(mDoc);}
		}
		/// <summary>
		/// The length of time that pages can be held in the cache (ms).
		/// </summary>
		[Category("Settings"), Description("The length of time that pages can be held in the cache (ms).")]
		public virtual int PageCacheExpiry
		{
			get{return XUtils.KeepAlive(mDoc,mOptions.PageCacheExpiry);}
			set{mOptions.PageCacheExpiry=value;GC.KeepAlive(mDoc);}
		}
		/// <summary>
		/// The number of pages that can be held in the cache.
		/// </summary>
		[Category("Settings"), Description("The number of pages that can be held in the cache.")]
		public virtual int PageCacheSize
		{
			get{return XUtils.KeepAlive(mDoc,mOptions.PageCacheSize);}
			set{mOptions.PageCacheSize=value;GC.KeepAlive(mDoc);}
		}
		/// <summary>
		/// Clear all items from the page cache.
		/// </summary>
		[Category("Operation"), Description("Clear all items from the page cache.")]
		public virtual void PageCacheClear()
		{
			mOptions.PageCacheClear();GC.KeepAlive(mDoc);
		}
		/// <summary>
		/// Clear all expired items from the page cache.
		/// </summary>
		[Category("Operation"), Description("Clear all expired items from the page cache.")]
		public virtual void PageCachePurge()
		{
			mOptions.PageCachePurge();GC.KeepAlive(mDoc);
		}
		/// <summary>
		/// The maximum size at which an image may be regarded as atomic.
		/// </summary>
		[Category("Settings"), Description("The maximum size at which an image may be regarded as atomic.")]
		public virtual int MaxAtomicImageSize
		{
			get{return XUtils.KeepAlive(mDoc,mOptions.MaxAtomicImageSize);}
			set{mOptions.MaxAtomicImageSize=value;GC.KeepAlive(mDoc);}
		}
		/// <summary>
		/// Whether HTML pages are marked up before conversion to PDF.
		/// </summary>
		[Category("Settings"), Description("Whether HTML pages are marked up before conversion to PDF.")]
		public virtual bool DoMarkup
		{
			get{return XUtils.KeepAlive(mDoc,mOptions.DoMarkup);}
			set{mOptions.DoMarkup=value;GC.KeepAlive(mDoc);}
		}
		/// <summary>
		/// Whether HTML layout is checked and adjusted for optimal output to PDF.
		/// </summary>
		[Category("Settings"), Description("Whether HTML layout is checked and adjusted for optimal output to PDF.")]
		public virtual bool AdjustLayout
		{
			get{return XUtils.KeepAlive(mDoc,mOptions.AdjustLayout);}
			set{mOptions.AdjustLayout=value;GC.KeepAlive(mDoc);}
		}
		/// <summary>
		/// Whether to automatically clip redundant content at the end of the page.
		/// </summary>
		[Category("Settings"), Description("Whether to automatically clip redundant content at the end of the page.")]
		public virtual bool AutoTruncate
		{
			get{return XUtils.KeepAlive(mDoc,mOptions.AutoTruncate);}
			set{mOptions.AutoTruncate=value;GC.KeepAlive(mDoc);}
		}
		/// <summary>
		/// Whether to improve the support for page-break-inside of avoid.
		/// </summary>
		[Category("Settings"), Description("Whether to improve the support for page-break-inside of avoid.")]
		public virtual bool ImprovePageBreakAvoid
		{
			get{return XUtils.KeepAlive(mDoc,mOptions.ImprovePageBreakAvoid);}
			set{mOptions.ImprovePageBreakAvoid=value;GC.KeepAlive(mDoc);}
		}
		/// <summary>
		/// Whether to improve the support for page break in table to prevent missing rows.
		/// </summary>
		[Category("Settings"), Description("Whether to improve the support for page break in table to prevent missing rows.")]
		public virtual bool ImprovePageBreakInTable
		{
			get{return XUtils.KeepAlive(mDoc,mOptions.ImprovePageBreakInTable);}
			set{mOptions.ImprovePageBreakInTable=value;GC.KeepAlive(mDoc);}
		}
		/// <summary>
		/// Whether to disable the default background color.
		/// </summary>
		[Category("Settings"), Description("Whether to disable the default background color.")]
		public virtual bool NoDefaultBackground
		{
			get{return XUtils.KeepAlive(mDoc,mOptions.NoDefaultBackground);}
			set{mOptions.NoDefaultBackground=value;GC.KeepAlive(mDoc);}
		}
		/// <summary>
		/// Whether to disable the snap rounding of coordinates and lengths.
		/// </summary>
		[Category("Settings"), Description("Whether to disable the snap rounding of coordinates and lengths.")]
		public virtual bool NoSnapRounding
		{
			get{return XUtils.KeepAlive(mDoc,mOptions.NoSnapRounding);}
			set{mOptions.NoSnapRounding=value;GC.KeepAlive(mDoc);}
		}
		/// <summary>
		/// The minimum width to be used for auto-sized pages.
		/// </summary>
		[Category("Settings"), Description("The minimum width to be used for auto-sized pages.")]
		public virtual int InitialWidth
		{
			get{return XUtils.KeepAlive(mDoc,mOptions.InitialWidth);}
			set{mOptions.InitialWidth=value;GC.KeepAlive(mDoc);}
		}
		/// <summary>
		/// The percentage of the current drawing area in which HTML breaks can occur.
		/// </summary>
		[Category("Settings"), Description("The percentage of the current drawing area in which HTML breaks can occur.")]
		public virtual int BreakZoneSize
		{
			get{return XUtils.KeepAlive(mDoc,mOptions.BreakZoneSize);}
			set{mOptions.BreakZoneSize=value;GC.KeepAlive(mDoc);}
		}
		/// <summary>
		/// The page break logic for HTML.
		/// </summary>
		[Category("Settings"), Description("The page break logic for HTML.")]
		public virtual HtmlBreakMethodType BreakMethod
		{
			get{return (HtmlBreakMethodType)XUtils.KeepAlive(mDoc,mOptions.BreakMethod);}
			set{mOptions.BreakMethod=(int)value;GC.KeepAlive(mDoc);}
		}
		/// <summary>
		/// Greatest interval we should wait for paint calls before rendering the page. Measured in ms.
		/// </summary>
		[Category("Settings"), Description("Greatest interval we should wait for paint calls before rendering the page. Measured in ms.")]
		public virtual int RepaintDelay
		{
			get{return XUtils.KeepAlive(mDoc,mOptions.RepaintDelay);}
			set{mOptions.RepaintDelay=value;GC.KeepAlive(mDoc);}
		}
		/// <summary>
		/// The maximum amount of time to wait for repaints when using RepaintDelay (ms).
		/// </summary>
		[Category("Settings"), Description("The maximum amount of time to wait for repaints when using RepaintDelay (ms).")]
		public virtual int RepaintTimeout
		{
			get{return XUtils.KeepAlive(mDoc,mOptions.RepaintTimeout);}
			set{mOptions.RepaintTimeout=value;GC.KeepAlive(mDoc);}
		}
		/// <summary>
		/// Internal only and not exposed on the public surface. It shares the same native store as
		/// the public settings.
		/// </summary>
		internal virtual bool DisableWebSecurity
		{
			get{return XUtils.KeepAlive(mDoc,mOptions.DisableWebSecurity);}
			set{mOptions.DisableWebSecurity=value;GC.KeepAlive(mDoc);}
		}
		/// <summary>
		/// Ignores certificate-related errors. Defaults to true.
		/// </summary>
		[Category("Settings"),Description("Ignores certificate-related errors. Defaults to true.")]
		public virtual bool IgnoreCertificateErrors
		{
			// The public name differs from the native member, which is IgnoreCertErrors.
			get{return XUtils.KeepAlive(mDoc,mOptions.IgnoreCertErrors);}
			set{mOptions.IgnoreCertErrors=value;GC.KeepAlive(mDoc);}
		}
		/// <summary>
		/// Whether a proxy server should be used. This property is false by default as the search for proxy server settings can reduce performance.
		/// </summary>
		[Category("Settings"),Description("Whether a proxy server should be used. This property is false by default as the search for proxy server settings can reduce performance.")]
		public virtual bool UseProxyServer
		{
			get{return XUtils.KeepAlive(mDoc,mOptions.UseProxyServer);}
			set{mOptions.UseProxyServer=value;GC.KeepAlive(mDoc);}
		}
		internal HtmlManagedOptions Managed
		{
			get{
				// Built from FireShield.Rules, so touching Managed also creates the FireShield
				// object if it does not exist yet.
				if(mManagedOptions==null)
					mManagedOptions=new HtmlManagedOptions(FireShield.Rules);
				return mManagedOptions;
			}
		}
		/// <summary>
		/// The options for new worker processes.
		/// </summary>
		[Category("Settings"), Description("The options for new worker processes.")]
		public virtual XHtmlProcessOptions ProcessOptions
		{
			get{
				// Created on first access and then reused. It receives this object so it can reach
				// the same settings.
				if(mProcessOptions==null)
					mProcessOptions=new XHtmlProcessOptions(this);
				return mProcessOptions;
			}
		}
		internal HtmlFireShieldOptions FShield
		{
			// Goes through Managed, so it triggers the same lazy creation of the managed options
			// and the FireShield.
			get{return Managed.FireShield;}
		}
		/// <summary>
		/// The FireShield settings that dynamically determine the file access that should be allowed for HTML conversion.
		/// </summary>
		[Category("Settings"), Description("The FireShield settings that dynamically determine the file access that should be allowed for HTML conversion.")]
		public virtual XHtmlFireShield FireShield
		{
			get{
				// Created on first access and then reused. EngineOptions shares this instance
				// rather than making its own.
				if(mFireShield==null)
					mFireShield=new XHtmlFireShield(this);
				return mFireShield;
			}
		}
		/// <summary>
		/// The delegate called during HTML rendering.
		/// </summary>
		[Category("Settings"), Description("The delegate called during HTML rendering.")]
		public virtual HtmlCallback HtmlCallback
		{
			// Stored on the Doc rather than in the native options, so no KeepAlive is needed.
			// Every options view over that Doc sees the same delegate.
			get{return mDoc.mHtmlCallback;}
			set{mDoc.mHtmlCallback=value;}
		}
		/// <summary>
		/// The delegate called during HTML rendering.
		/// </summary>
		[Category("Settings"), Description("The delegate called during HTML rendering.")]
		public virtual HtmlEmbedCallback HtmlEmbedCallback
		{
			// Also stored on the Doc and shared in the same way as HtmlCallback.
			get{return mDoc.mHtmlEmbedCallback;}
			set{mDoc.mHtmlEmbedCallback=value;}
		}
		/// <summary>
		/// Drops the managed options. The next Managed access rebuilds them from the current
		/// FireShield rules.
		/// </summary>
		internal void ClearManaged()
		{
			mManagedOptions=null;
			// When process options already exist, they are told to skip their engine dependency
			// check after the reset. Nothing is done if they were never created.
			if(mProcessOptions!=null)
				mProcessOptions.SkipEngineDependencyCheck();
		}

		/// <summary>
		/// Convert external links to internal links wherever possible.
		/// </summary>
		[Category("Operation"), Description("Convert external links to internal links wherever possible.")]
		public virtual void LinkPages()
		{
			// The default is without in-page navigation.
			LinkPages(false);
		}
		/// <summary>
		/// Convert external links to internal links wherever possible.
		/// </summary>
		[Category("Operation"), Description("Convert external links to internal links wherever possible.")]
		public virtual void LinkPages(bool inPageNavigation)
		{
			// The Chrome document's pages are linked first, but only when a Chrome instance
			// exists. The native LinkPages below then always runs as well, so both sets of pages
			// get linked.
			if (mDoc.mABCChrome != null) {
				mDoc.mABCChrome.LinkPages(inPageNavigation);
			}
			mOptions.LinkPages();GC.KeepAlive(mDoc);
		}
		/// <summary>
		/// Convert external links to internal links.
		/// </summary>
		[Category("Operation"), Description("Convert external links to internal links.")]
		public virtual int LinkDestinations(IEnumerable<int> ids)
		{
			// Uses the same ids as both link sources and destinations, and never links whole
			// pages. If ids is a lazy sequence, it may be enumerated more than once.
			return LinkDestinations(ids,ids,false);
		}
		/// <summary>
		/// Convert external links to internal links.
		/// </summary>
		[Category("Operation"), Description("Convert external links to internal links.")]
		public virtual int LinkDestinations(IEnumerable<int> linkIDs,IEnumerable<int> destIDs,bool linkPages)
		{
			// Works on the inner document directly. The KeepAlive holds the Doc until the count
			// has been returned.
			return XUtils.KeepAlive(mDoc,XUtils.LinkDestinations(mDoc.mDoc,linkIDs,destIDs,linkPages));
		}
		/// <summary>
		/// Gets an array of the HTML IDs of tagged visible items.
		/// </summary>
		[Category("Operation"), Description("Gets an array of the HTML IDs of tagged visible items.")]
		public virtual string[] GetTagIDs(int id)
		{
			// A result from Chrome wins only when a Chrome instance exists and recognises this id.
			// Otherwise the native options answer, so ids from either engine can be queried here.
			if (mDoc.mABCChrome != null && mDoc.mABCChrome.Valid(id)) {
				return mDoc.mABCChrome.GetTagIDs(id);
			}
			return XUtils.KeepAlive(mDoc,mOptions.GetTagIDs(id));
		}
		/// <summary>
		/// Gets an array of the locations of tagged visible items.
		/// </summary>
		[Category("Operation"), Description("Gets an array of the locations of tagged visible items.")]
		public virtual XRect[] GetTagRects(int id)
		{
			// Both sources return rectangle strings. They are converted to XRect below.
			string[] results;
			if (mDoc.mABCChrome != null && mDoc.mABCChrome.Valid(id)) {
				results = mDoc.mABCChrome.GetTagRects(id);
			} else {
				results = mOptions.GetTagRects(id);
			}
			// Keeps the Doc alive until after whichever source produced the strings.
			GC.KeepAlive(mDoc);
			// A null from the source becomes an empty array, so callers never receive null.
			if(results==null)
				return new XRect[]{};
			int L=results.Length;
			XRect[] xResults=new XRect[L];
			for(int xi=0;xi<L;xi++)
				xResults[xi]=new XRect(results[xi]);
			return xResults;
		}
		/// <summary>
		/// Gets an array of the locations of tagged visible items before Doc.Transform is applied.
		/// </summary>
		[Category("Operation"), Description("Gets an array of the locations of tagged visible items before Doc.Transform is applied.")]
		public virtual XRect[] GetTagUntransformedRects(int id)
		{
			string[] results;
			// Follows the same precedence as GetTagRects: Chrome when it knows the id, otherwise
			// the native options.
			if (mDoc.mABCChrome != null && mDoc.mABCChrome.Valid(id)) {
				results=mDoc.mABCChrome.GetTagUntransformedRects(id);
			} else {
				results = mOptions.GetTagUntransformedRects(id);
			}
			GC.KeepAlive(mDoc);
			// As in GetTagRects, null becomes an empty array rather than null.
			if(results==null)
				return new XRect[]{};
			int L=results.Length;
			XRect[] xResults=new XRect[L];
			for(int xi=0;xi<L;xi++)
				xResults[xi]=new XRect(results[xi]);
			return xResults;
		}
		/// <summary>
		/// Retrieves the HTTP status code.
		/// </summary>
		[Category("Operation"), Description("Retrieves the HTTP status code.")]
		public virtual int GetHttpStatusCode(int id)
		{
			// Uses the same Chrome-first rule as the other per-id queries.
			if (mDoc.mABCChrome != null && mDoc.mABCChrome.Valid(id)) {
				return mDoc.mABCChrome.GetHttpStatusCode(id);
			}
			return XUtils.KeepAlive(mDoc,mOptions.GetHttpStatusCode(id));
		}
		/// <summary>
		/// Retrieves the client side onload script return value.
		/// </summary>
		[Category("Operation"), Description("Retrieves the client side onload script return value.")]
		public virtual string GetScriptReturn(int id)
		{
			// Uses the same Chrome-first rule. The native fallback keeps the Doc alive until the
			// string is returned.
			if (mDoc.mABCChrome != null && mDoc.mABCChrome.Valid(id)) {
				return mDoc.mABCChrome.GetScriptReturn(id);
			}
			return XUtils.KeepAlive(mDoc,mOptions.GetScriptReturn(id));
		}
		/// <summary>
		/// Ends any HTML Engine worker threads or processes.
		/// </summary>
		[Category("Operation"),Description("Ends any HTML Engine worker threads or processes.")]
		public virtual int EndTasks(TaskState condition)
		{
			// TaskState.None ends nothing and returns 0 before the engine is even read.
			if(condition==TaskState.None)
				return 0;
			// Acts on the currently selected Engine, so workers of other engines are left
			// untouched.
			switch(Engine)
			{
				// Workers are ended through the engine's static pool, so this can affect workers
				// started by other documents too. The condition is cast to the internal TaskState,
				// so the two enums' values must match.
				case EngineType.Gecko:return WebAlvetor.ABCpdf14.Internal.Gecko.GeckoRpc.TerminateWorkers((WebAlvetor.ABCpdf14.TaskState)condition);
				// For MSHtml, this always throws instead of returning a count.
				case EngineType.MSHtml:throw PDFException.Create(WebAlvetor.ABCpdf14.Internal.am.bkj(1512981867));
				case EngineType.Chrome:return WebAlvetor.ABCpdf14.Internal.Chrome.ABCChromePool.TerminateWorkers((WebAlvetor.ABCpdf14.TaskState)condition);
			}
			// Reached only for an engine value outside the three known ones.
			throw XUtils.NewInvalidHtmlEngineException();
		}
	}
}
