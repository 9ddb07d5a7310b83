namespace WebAlvetor.ABCpdf7
{
	using System;
	using System.ComponentModel;
	using System.Collections.Generic;
	using Internal = WebAlvetor.ABCpdf14.Internal;

	/// <summary>
	/// XHtmlOptions Class.
	/// </summary>
	[Category("Component")]
	[Description("XHtmlOptions Class.")]
	public class XHtmlOptions
	{
		/* BASE ------------------------------------------------------------- */

		internal Doc mDoc;
		/// <summary>
		/// Every property and operation below forwards to this internal options object, and this
		/// wrapper keeps no copy of its own, so reads always reflect what the internal object
		/// currently holds.
		/// </summary>
		internal Internal.NHtmlOptions mOptions;

		internal XHtmlOptions (Doc inDoc)
		{
			mDoc = inDoc;
			// The internal options are built from the inner document of the wrapping Doc, so this
			// object only works in relation to that one document and cannot be moved to another.
			mOptions = new Internal.NHtmlOptions (mDoc.mDoc);
			// Keeps the wrapping Doc reachable until construction ends, so the garbage collector
			// cannot finalize it while the internal options are still being built from its inner
			// document.
			GC.KeepAlive (mDoc);
		}

		/// <summary>
		/// The width of the virtual browser in pixels.
		/// </summary>
		[Category("Settings")]
		[Description("The width of the virtual browser in pixels.")]

		public virtual int BrowserWidth 
		{ 
			get 
			{ 
				// The value is read first and then passed through KeepAlive together with mDoc, so
				// the Doc stays reachable until the read from the internal options has finished.
				// The same pattern is used in every getter below.
				return Internal.XUtils.KeepAlive (mDoc, mOptions.BrowserWidth); 
			}
			set 
			{ 
				mOptions.BrowserWidth = value;
				// Without this call the Doc could become unreachable as soon as mOptions was
				// loaded, and a finalizer could release the inner document during the assignment.
				// Every setter below ends the same way for the same reason.
				GC.KeepAlive (mDoc);
			}
		}


		/// <summary>
		/// A user name to be used for authentication.
		/// </summary>
		[Category("Settings")]
		[Description("A user name to be used for authentication.")]

		public virtual string LogonName 
		{ 
			get 
			{ 
				return Internal.XUtils.KeepAlive (mDoc, mOptions.LogonName); 
			}
			set 
			{ 
				mOptions.LogonName = value;
				GC.KeepAlive (mDoc);
			}
		}


		/// <summary>
		/// A password to be used for authentication.
		/// </summary>
		[Category("Settings")]
		[Description("A password to be used for authentication.")]

		public virtual string LogonPassword 
		{ 
			get 
			{ 
				return Internal.XUtils.KeepAlive (mDoc, mOptions.LogonPassword); 
			}
			set 
			{ 
				mOptions.LogonPassword = value;
				GC.KeepAlive (mDoc);
			}
		}


		/// <summary>
		/// Whether hyperlinks should be live.
		/// </summary>
		[Category("Settings")]
		[Description("Whether hyperlinks should be live.")]

		public virtual bool AddLinks 
		{ 
			get 
			{ 
				return Internal.XUtils.KeepAlive (mDoc, mOptions.AddLinks); 
			}
			set 
			{ 
				mOptions.AddLinks = value;
				GC.KeepAlive (mDoc);
			}
		}


		/// <summary>
		/// Whether form fields should be live.
		/// </summary>
		[Category("Settings")]
		[Description("Whether form fields should be live.")]

		public virtual bool AddForms 
		{ 
			get 
			{ 
				return Internal.XUtils.KeepAlive (mDoc, mOptions.AddForms); 
			}
			set 
			{ 
				mOptions.AddForms = value;
				GC.KeepAlive (mDoc);
			}
		}


		/// <summary>
		/// Whether movies and other active content should be live.
		/// </summary>
		[Category("Settings")]
		[Description("Whether movies and other active content should be live.")]

		public virtual bool AddMovies 
		{ 
			get 
			{ 
				return Internal.XUtils.KeepAlive (mDoc, mOptions.AddMovies); 
			}
			set 
			{ 
				mOptions.AddMovies = value;
				GC.KeepAlive (mDoc);
			}
		}


		/// <summary>
		/// Whether the location of certain tags should be noted.
		/// </summary>
		[Category("Settings")]
		[Description("Whether the location of certain tags should be noted.")]

		public virtual bool AddTags 
		{ 
			get 
			{ 
				return Internal.XUtils.KeepAlive (mDoc, mOptions.AddTags); 
			}
			set 
			{ 
				mOptions.AddTags = value;
				GC.KeepAlive (mDoc);
			}
		}


		/// <summary>
		/// Whether hyperlinks with targets should be allowed to open in a new browser window.
		/// </summary>
		[Category("Settings")]
		[Description("Whether hyperlinks with targets should be allowed to open in a new browser window.")]

		public virtual bool TargetLinks 
		{ 
			get 
			{ 
				return Internal.XUtils.KeepAlive (mDoc, mOptions.TargetLinks); 
			}
			set 
			{ 
				mOptions.TargetLinks = value;
				GC.KeepAlive (mDoc);
			}
		}


		/// <summary>
		/// Whether the values of form elements, except radio buttons, with the same name are distinct.
		/// </summary>
		[Category("Settings")]
		[Description("Whether the values of form elements, except radio buttons, with the same name are distinct.")]

		public virtual bool MakeFieldNamesUnique 
		{ 
			get 
			{ 
				return Internal.XUtils.KeepAlive (mDoc, mOptions.MakeFieldNamesUnique); 
			}
			set 
			{ 
				mOptions.MakeFieldNamesUnique = value;
				GC.KeepAlive (mDoc);
			}
		}


		/// <summary>
		/// Whether font substitution should be used to reduce file size.
		/// </summary>
		[Category("Settings")]
		[Description("Whether font substitution should be used to reduce file size.")]

		public virtual bool FontSubstitute 
		{ 
			get 
			{ 
				return Internal.XUtils.KeepAlive (mDoc, mOptions.FontSubstitute); 
			}
			set 
			{ 
				mOptions.FontSubstitute = value;
				GC.KeepAlive (mDoc);
			}
		}


		/// <summary>
		/// Whether fonts should be embedded rather than referenced.
		/// </summary>
		[Category("Settings")]
		[Description("Whether fonts should be embedded rather than referenced.")]

		public virtual bool FontEmbed 
		{ 
			get 
			{ 
				return Internal.XUtils.KeepAlive (mDoc, mOptions.FontEmbed); 
			}
			set 
			{ 
				mOptions.FontEmbed = value;
				GC.KeepAlive (mDoc);
			}
		}


		/// <summary>
		/// Whether embedded fonts should be subset.
		/// </summary>
		[Category("Settings")]
		[Description("Whether embedded fonts should be subset.")]

		public virtual bool FontSubset 
		{ 
			get 
			{ 
				return Internal.XUtils.KeepAlive (mDoc, mOptions.FontSubset); 
			}
			set 
			{ 
				mOptions.FontSubset = value;
				GC.KeepAlive (mDoc);
			}
		}


		/// <summary>
		/// Whether fonts with restricted licensing should be protected from embedding.
		/// </summary>
		[Category("Settings")]
		[Description("Whether fonts with restricted licensing should be protected from embedding.")]

		public virtual bool FontProtection 
		{ 
			get 
			{ 
				return Internal.XUtils.KeepAlive (mDoc, mOptions.FontProtection); 
			}
			set 
			{ 
				mOptions.FontProtection = value;
				GC.KeepAlive (mDoc);
			}
		}


		/// <summary>
		/// The quality of compression acceptable for continuous tone images such as JPEGs.
		/// </summary>
		[Category("Settings")]
		[Description("The quality of compression acceptable for continuous tone images such as JPEGs.")]

		public virtual int ImageQuality 
		{ 
			get 
			{ 
				return Internal.XUtils.KeepAlive (mDoc, mOptions.ImageQuality); 
			}
			set 
			{ 
				mOptions.ImageQuality = value;
				GC.KeepAlive (mDoc);
			}
		}


		/// <summary>
		/// The maximum amount of time allowed for obtaining a page (ms).
		/// </summary>
		[Category("Settings")]
		[Description("The maximum amount of time allowed for obtaining a page (ms).")]

		public virtual int Timeout 
		{ 
			get 
			{ 
				return Internal.XUtils.KeepAlive (mDoc, mOptions.Timeout); 
			}
			set 
			{ 
				mOptions.Timeout = value;
				GC.KeepAlive (mDoc);
			}
		}


		/// <summary>
		/// The minimum number of content items required for a page to be valid.
		/// </summary>
		[Category("Settings")]
		[Description("The minimum number of content items required for a page to be valid.")]

		public virtual int ContentCount 
		{ 
			get 
			{ 
				return Internal.XUtils.KeepAlive (mDoc, mOptions.ContentCount); 
			}
			set 
			{ 
				mOptions.ContentCount = value;
				GC.KeepAlive (mDoc);
			}
		}


		/// <summary>
		/// The number of times a page should be retried if unavailable or invalid.
		/// </summary>
		[Category("Settings")]
		[Description("The number of times a page should be retried if unavailable or invalid.")]

		public virtual int RetryCount 
		{ 
			get 
			{ 
				return Internal.XUtils.KeepAlive (mDoc, mOptions.RetryCount); 
			}
			set 
			{ 
				mOptions.RetryCount = value;
				GC.KeepAlive (mDoc);
			}
		}


		/// <summary>
		/// Whether content should be rendered in multipaged format.
		/// </summary>
		[Category("Settings")]
		[Description("Whether content should be rendered in multipaged format.")]

		public virtual bool Paged 
		{ 
			get 
			{ 
				return Internal.XUtils.KeepAlive (mDoc, mOptions.Paged); 
			}
			set 
			{ 
				mOptions.Paged = value;
				GC.KeepAlive (mDoc);
			}
		}


		/// <summary>
		/// Whether to hide the background color of a page.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to hide the background color of a page.")]

		public virtual bool HideBackground 
		{ 
			get 
			{ 
				return Internal.XUtils.KeepAlive (mDoc, mOptions.HideBackground); 
			}
			set 
			{ 
				mOptions.HideBackground = value;
				GC.KeepAlive (mDoc);
			}
		}


		/// <summary>
		/// Additional HTTP headers to send in the request.
		/// </summary>
		[Category("Settings")]
		[Description("Additional HTTP headers to send in the request.")]

		public virtual string HttpAdditionalHeaders 
		{ 
			get 
			{ 
				return Internal.XUtils.KeepAlive (mDoc, mOptions.HttpAdditionalHeaders); 
			}
			set 
			{ 
				mOptions.HttpAdditionalHeaders = value;
				GC.KeepAlive (mDoc);
			}
		}


		/// <summary>
		/// A script to be run after the page is loaded.
		/// </summary>
		[Category("Settings")]
		[Description("A script to be run after the page is loaded.")]

		public virtual string OnLoadScript 
		{ 
			get 
			{ 
				return Internal.XUtils.KeepAlive (mDoc, mOptions.OnLoadScript); 
			}
			set 
			{ 
				mOptions.OnLoadScript = value;
				GC.KeepAlive (mDoc);
			}
		}


		/// <summary>
		/// The request method for URL.
		/// </summary>
		[Category("Settings")]
		[Description("The request method for URL.")]

		public virtual UrlRequestMethodType RequestMethod 
		{ 
			get 
			{ 
				// The internal options hold this as a plain int and the enum is cast on the way
				// out. A stored number with no matching member comes back as an unnamed enum value
				// and does not throw.
				return (UrlRequestMethodType)Internal.XUtils.KeepAlive (mDoc, mOptions.RequestMethod); 
			}
			set 
			{ 
				// The enum is stored as its underlying int, and no range check is made here, so
				// any cast int value gets through to the internal options.
				mOptions.RequestMethod = (int)value;
				GC.KeepAlive (mDoc);
			}
		}


		/// <summary>
		/// Whether to disable automatic cookies.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to disable automatic cookies.")]

		public virtual bool NoCookie 
		{ 
			get 
			{ 
				return Internal.XUtils.KeepAlive (mDoc, mOptions.NoCookie); 
			}
			set 
			{ 
				mOptions.NoCookie = value;
				GC.KeepAlive (mDoc);
			}
		}


		/// <summary>
		/// The conditions under which to coerce a vector output.
		/// </summary>
		[Category("Settings")]
		[Description("The conditions under which to coerce a vector output.")]

		public virtual HtmlRenderConditions CoerceVector 
		{ 
			get 
			{ 
				// HtmlRenderConditions is stored as an int in the internal options, so combined
				// flag values round-trip only as long as they fit the int representation.
				return (HtmlRenderConditions)Internal.XUtils.KeepAlive (mDoc, mOptions.CoerceVector); 
			}
			set 
			{ 
				mOptions.CoerceVector = (int)value;
				GC.KeepAlive (mDoc);
			}
		}


		/// <summary>
		/// The conditions under which to disable vector-output coercion.
		/// </summary>
		[Category("Settings")]
		[Description("The conditions under which to disable vector-output coercion.")]

		public virtual HtmlRenderConditions DisableVectorCoercion 
		{ 
			get 
			{ 
				return (HtmlRenderConditions)Internal.XUtils.KeepAlive (mDoc, mOptions.DisableVectorCoercion); 
			}
			set 
			{ 
				mOptions.DisableVectorCoercion = (int)value;
				GC.KeepAlive (mDoc);
			}
		}


		/// <summary>
		/// Whether to host a WebBrowser control.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to host a WebBrowser control.")]

		public virtual bool HostWebBrowser 
		{ 
			get 
			{ 
				return Internal.XUtils.KeepAlive (mDoc, mOptions.HostWebBrowser); 
			}
			set 
			{ 
				mOptions.HostWebBrowser = value;
				GC.KeepAlive (mDoc);
			}
		}


		/// <summary>
		/// Whether to deactivate the WebBrowser.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to deactivate the WebBrowser.")]

		public virtual bool DeactivateWebBrowser 
		{ 
			get 
			{ 
				return Internal.XUtils.KeepAlive (mDoc, mOptions.DeactivateWebBrowser); 
			}
			set 
			{ 
				mOptions.DeactivateWebBrowser = value;
				GC.KeepAlive (mDoc);
			}
		}


		/// <summary>
		/// Whether to enable JavaScript and VBScript.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to enable JavaScript and VBScript.")]

		public virtual bool UseScript 
		{ 
			get 
			{ 
				return Internal.XUtils.KeepAlive (mDoc, mOptions.UseScript); 
			}
			set 
			{ 
				mOptions.UseScript = value;
				GC.KeepAlive (mDoc);
			}
		}


		/// <summary>
		/// Whether to enable ActiveX.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to enable ActiveX.")]

		public virtual bool UseActiveX 
		{ 
			get 
			{ 
				return Internal.XUtils.KeepAlive (mDoc, mOptions.UseActiveX); 
			}
			set 
			{ 
				mOptions.UseActiveX = value;
				GC.KeepAlive (mDoc);
			}
		}


		/// <summary>
		/// Whether to enable Java.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to enable Java.")]

		public virtual bool UseJava 
		{ 
			get 
			{ 
				return Internal.XUtils.KeepAlive (mDoc, mOptions.UseJava); 
			}
			set 
			{ 
				mOptions.UseJava = value;
				GC.KeepAlive (mDoc);
			}
		}


		/// <summary>
		/// Whether to enable Video.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to enable Video.")]

		public virtual bool UseVideo 
		{ 
			get 
			{ 
				return Internal.XUtils.KeepAlive (mDoc, mOptions.UseVideo); 
			}
			set 
			{ 
				mOptions.UseVideo = value;
				GC.KeepAlive (mDoc);
			}
		}


		/// <summary>
		/// Whether to resynchronize page.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to resynchronize page.")]

		public virtual bool UseResync 
		{ 
			get 
			{ 
				return Internal.XUtils.KeepAlive (mDoc, mOptions.UseResync); 
			}
			set 
			{ 
				mOptions.UseResync = value;
				GC.KeepAlive (mDoc);
			}
		}


		/// <summary>
		/// Whether any proxy servers should re-request items of content.
		/// </summary>
		[Category("Settings")]
		[Description("Whether any proxy servers should re-request items of content.")]

		public virtual bool UseNoCache 
		{ 
			get 
			{ 
				return Internal.XUtils.KeepAlive (mDoc, mOptions.UseNoCache); 
			}
			set 
			{ 
				mOptions.UseNoCache = value;
				GC.KeepAlive (mDoc);
			}
		}


		/// <summary>
		/// Whether the page cache should be searched first.
		/// </summary>
		[Category("Settings")]
		[Description("Whether the page cache should be searched first.")]

		public virtual bool PageCacheEnabled 
		{ 
			get 
			{ 
				return Internal.XUtils.KeepAlive (mDoc, mOptions.PageCacheEnabled); 
			}
			set 
			{ 
				mOptions.PageCacheEnabled = value;
				GC.KeepAlive (mDoc);
			}
		}


		/// <summary>
		/// The length of time that pages can be held in the cache (ms).
		/// </summary>
		[Category("Settings")]
		[Description("The length of time that pages can be held in the cache (ms).")]

		public virtual int PageCacheExpiry 
		{ 
			get 
			{ 
				return Internal.XUtils.KeepAlive (mDoc, mOptions.PageCacheExpiry); 
			}
			set 
			{ 
				mOptions.PageCacheExpiry = value;
				GC.KeepAlive (mDoc);
			}
		}


		/// <summary>
		/// The number of pages that can be held in the cache.
		/// </summary>
		[Category("Settings")]
		[Description("The number of pages that can be held in the cache.")]

		public virtual int PageCacheSize 
		{ 
			get 
			{ 
				return Internal.XUtils.KeepAlive (mDoc, mOptions.PageCacheSize); 
			}
			set 
			{ 
				mOptions.PageCacheSize = value;
				GC.KeepAlive (mDoc);
			}
		}


		/// <summary>
		/// The maximum size at which an image may be regarded as atomic.
		/// </summary>
		[Category("Settings")]
		[Description("The maximum size at which an image may be regarded as atomic.")]

		public virtual int MaxAtomicImageSize 
		{ 
			get 
			{ 
				return Internal.XUtils.KeepAlive (mDoc, mOptions.MaxAtomicImageSize); 
			}
			set 
			{ 
				mOptions.MaxAtomicImageSize = value;
				GC.KeepAlive (mDoc);
			}
		}


		/// <summary>
		/// Whether HTML pages are marked up before conversion to PDF.
		/// </summary>
		[Category("Settings")]
		[Description("Whether HTML pages are marked up before conversion to PDF.")]

		public virtual bool DoMarkup 
		{ 
			get 
			{ 
				return Internal.XUtils.KeepAlive (mDoc, mOptions.DoMarkup); 
			}
			set 
			{ 
				mOptions.DoMarkup = value;
				GC.KeepAlive (mDoc);
			}
		}


		/// <summary>
		/// Whether to automatically clip redundant content at the end of the page.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to automatically clip redundant content at the end of the page.")]

		public virtual bool AutoTruncate 
		{ 
			get 
			{ 
				return Internal.XUtils.KeepAlive (mDoc, mOptions.AutoTruncate); 
			}
			set 
			{ 
				mOptions.AutoTruncate = value;
				GC.KeepAlive (mDoc);
			}
		}


		/// <summary>
		/// The minimum width to be used for auto-sized pages.
		/// </summary>
		[Category("Settings")]
		[Description("The minimum width to be used for auto-sized pages.")]

		public virtual int InitialWidth 
		{ 
			get 
			{ 
				return Internal.XUtils.KeepAlive (mDoc, mOptions.InitialWidth); 
			}
			set 
			{ 
				mOptions.InitialWidth = value;
				GC.KeepAlive (mDoc);
			}
		}


		/// <summary>
		/// The percentage of the current drawing area in which HTML breaks can occur.
		/// </summary>
		[Category("Settings")]
		[Description("The percentage of the current drawing area in which HTML breaks can occur.")]

		public virtual int BreakZoneSize 
		{ 
			get 
			{ 
				return Internal.XUtils.KeepAlive (mDoc, mOptions.BreakZoneSize); 
			}
			set 
			{ 
				mOptions.BreakZoneSize = value;
				GC.KeepAlive (mDoc);
			}
		}


		/// <summary>
		/// The page break logic for HTML.
		/// </summary>
		[Category("Settings")]
		[Description("The page break logic for HTML.")]

		public virtual HtmlBreakMethodType BreakMethod 
		{ 
			get 
			{ 
				// The same int round-trip as RequestMethod, so an out-of-range stored number is
				// returned unchanged as an enum value.
				return (HtmlBreakMethodType)Internal.XUtils.KeepAlive (mDoc, mOptions.BreakMethod); 
			}
			set 
			{ 
				mOptions.BreakMethod = (int)value;
				GC.KeepAlive (mDoc);
			}
		}


		/// <summary>
		/// The delegate called during HTML rendering.
		/// </summary>
		[Category("Settings")]
		[Description("The delegate called during HTML rendering.")]

		public virtual HtmlCallback HtmlCallback 
		{ 
			get 
			{ 
				// The callback lives on the Doc, not in the internal options, so every
				// XHtmlOptions built on the same Doc sees and replaces the same delegate. No
				// KeepAlive is needed because only managed fields are touched.
				return mDoc.mHtmlCallback; 
			}
			set 
			{ 
				mDoc.mHtmlCallback = value;
			}
		}


		/// <summary>
		/// The delegate called during HTML rendering.
		/// </summary>
		[Category("Settings")]
		[Description("The delegate called during HTML rendering.")]
		public virtual HtmlEmbedCallback HtmlEmbedCallback 
		{ 
			get 
			{ 
				// This is also stored on the Doc, so it is shared by every options object of that
				// Doc, and setting null clears it for all of them.
				return mDoc.mHtmlEmbedCallback; 
			}
			set 
			{ 
				mDoc.mHtmlEmbedCallback = value;
			}
		}


		/* FUNCTIONS ------------------------------------------- */

		/// <summary>
		/// Clear all items from the page cache.
		/// </summary>
		[Category("Operation")]
		[Description("Clear all items from the page cache.")]
		public virtual void PageCacheClear () 
		{ 
			// Clears the page cache that the internal options use. KeepAlive follows the call so
			// the Doc outlives the operation.
			mOptions.PageCacheClear ();
			GC.KeepAlive (mDoc);
		}


		/// <summary>
		/// Clear all expired items from the page cache.
		/// </summary>
		[Category("Operation")]
		[Description("Clear all expired items from the page cache.")]
		public virtual void PageCachePurge () 
		{ 
			// Unlike PageCacheClear, this removes only the expired entries, and PageCacheExpiry
			// decides which entries those are.
			mOptions.PageCachePurge ();
			GC.KeepAlive (mDoc);
		}


		/// <summary>
		/// Convert external links to internal links wherever possible.
		/// </summary>
		[Category("Operation")]
		[Description("Convert external links to internal links wherever possible.")]
		public virtual void LinkPages () 
		{ 
			mOptions.LinkPages ();
			GC.KeepAlive (mDoc);
		}


		/// <summary>
		/// Convert external links to internal links.
		/// </summary>
		[Category("Operation")]
		[Description("Convert external links to internal links.")]
		public virtual int LinkDestinations (IEnumerable<int> ids) 
		{ 
			// The same id set serves as both link sources and destinations, with page linking off.
			// For example, ids {3, 5} link within {3, 5} only. The sequence is passed twice, so a
			// one-shot enumerable may be enumerated more than once.
			return LinkDestinations (ids, ids, false);
		}


		/// <summary>
		/// Convert external links to internal links.
		/// </summary>
		[Category("Operation")]
		[Description("Convert external links to internal links.")]
		public virtual int LinkDestinations (IEnumerable<int> linkIDs, IEnumerable<int> destIDs, bool linkPages) 
		{ 
			// This goes through XUtils on the inner document instead of through mOptions, so it
			// acts on the Doc itself. The returned count is wrapped in KeepAlive to keep the Doc
			// alive for the call.
			return Internal.XUtils.KeepAlive (mDoc, Internal.XUtils.LinkDestinations (mDoc.mDoc, linkIDs, destIDs, linkPages));
		}


		/// <summary>
		/// Gets an array of the HTML IDs of tagged visible items.
		/// </summary>
		[Category("Operation")]
		[Description("Gets an array of the HTML IDs of tagged visible items.")]
		public virtual string [] GetTagIDs (int id) 
		{ 
			// The id is forwarded unchanged. What comes back for an unknown id, or when AddTags
			// was off, depends entirely on the internal options.
			return Internal.XUtils.KeepAlive (mDoc, mOptions.GetTagIDs (id));
		}


		/// <summary>
		/// Gets an array of the locations of tagged visible items.
		/// </summary>
		[Category("Operation")]
		[Description("Gets an array of the locations of tagged visible items.")]
		public virtual XRect [] GetTagRects (int id) 
		{ 
			// The rectangles come back from the internal options as strings, one per tagged item,
			// and each is parsed by the XRect string constructor.
			string[] lStr = mOptions.GetTagRects (id);
			// KeepAlive is placed straight after the internal call, since the parsing below needs
			// only the managed string array and no longer touches the Doc.
			GC.KeepAlive (mDoc);
			if (lStr == null) {
				// A null result becomes an empty array, so callers always get a non-null array and
				// can loop over it without a null check.
				return new XRect [0];
			}
			int lLen = lStr.Length;
			XRect[] lRect = new XRect[lLen];
			for (int i = 0; i < lLen; i++) {
				// Each string is parsed by the XRect constructor, so a malformed entry throws from
				// there and no partial array is returned. The output keeps the same order and
				// length as the input, for example three strings give three rects.
				lRect [i] = new XRect (lStr [i]);
			}
			return lRect;
		}


		/// <summary>
		/// Gets an array of the locations of tagged visible items before Doc.Transform is applied.
		/// </summary>
		[Category("Operation")]
		[Description("Gets an array of the locations of tagged visible items before Doc.Transform is applied.")]
		public virtual XRect [] GetTagUntransformedRects (int id) 
		{ 
			// This works like GetTagRects but gives the positions before Doc.Transform is applied,
			// so the two arrays can differ whenever a transform is set.
			string[] lStr = mOptions.GetTagUntransformedRects (id);
			GC.KeepAlive (mDoc);
			if (lStr == null) {
				// As in GetTagRects, a null result is turned into an empty array and never
				// returned as null.
				return new XRect [0];
			}
			int lLen = lStr.Length;
			XRect[] lRect = new XRect[lLen];
			for (int i = 0; i < lLen; i++) {
				lRect [i] = new XRect (lStr [i]);
			}
			return lRect;
		}


		/// <summary>
		/// Retrieves the HTTP status code.
		/// </summary>
		[Category("Operation")]
		[Description("Retrieves the HTTP status code.")]
		public virtual int GetHttpStatusCode (int id) 
		{ 
			// The status code is looked up per id through the internal options. KeepAlive holds
			// the Doc until the returned value is in hand.
			return Internal.XUtils.KeepAlive (mDoc, mOptions.GetHttpStatusCode (id));
		}


		/// <summary>
		/// Retrieves the client side onload script return value.
		/// </summary>
		[Category("Operation")]
		[Description("Retrieves the client side onload script return value.")]
		public virtual string GetScriptReturn (int id) 
		{ 
			// Returns the result of OnLoadScript for the given id, as recorded by the internal
			// options. Whether that value can be null is up to the internal options.
			return Internal.XUtils.KeepAlive (mDoc, mOptions.GetScriptReturn (id));
		}
	}
}
