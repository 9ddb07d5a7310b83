using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
namespace WebAlvetor.ABCpdf12.Internal
{
	/// <summary>
	/// IXHtmlOptions interface.
	/// </summary>
	[Description("IXHtmlOptions interface.")]
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[Guid("A83D6928-0161-4EB8-9A50-8D1C1B7EFD47")]
	[Category("Component")]
	public interface IXHtmlOptions
	{
		/// <summary>
		/// The factory for creating objects in the same application domain.
		/// </summary>
		[Category("Settings")]
		IComFactory ComFactory
		{
			// Read-only: callers reach the factory through this interface but can never replace it
			// from COM.
			[Description("The factory for creating objects in the same application domain.")]
			get;
		}
		/// <summary>
		/// The width of the virtual browser in pixels.
		/// </summary>
		[Category("Settings")]
		int BrowserWidth
		{
			// Measured in pixels, not points, so the page layout width is chosen before any
			// scaling onto the PDF page.
			[Description("The width of the virtual browser in pixels.")]
			get;
			[Description("The width of the virtual browser in pixels.")]
			set;
		}
		/// <summary>
		/// A user name to be used for authentication.
		/// </summary>
		[Category("Settings")]
		string LogonName
		{
			[Description("A user name to be used for authentication.")]
			get;
			[Description("A user name to be used for authentication.")]
			set;
		}
		/// <summary>
		/// A password to be used for authentication.
		/// </summary>
		[Category("Settings")]
		string LogonPassword
		{
			// Held as a plain string on a dual interface, so any COM or script client holding this
			// object can read it back.
			[Description("A password to be used for authentication.")]
			get;
			[Description("A password to be used for authentication.")]
			set;
		}
		/// <summary>
		/// Whether hyperlinks should be live.
		/// </summary>
		[Category("Settings")]
		bool AddLinks
		{
			[Description("Whether hyperlinks should be live.")]
			get;
			[Description("Whether hyperlinks should be live.")]
			set;
		}
		/// <summary>
		/// Whether form fields should be live.
		/// </summary>
		[Category("Settings")]
		bool AddForms
		{
			[Description("Whether form fields should be live.")]
			get;
			[Description("Whether form fields should be live.")]
			set;
		}
		/// <summary>
		/// Whether movies and other active content should be live.
		/// </summary>
		[Category("Settings")]
		bool AddMovies
		{
			[Description("Whether movies and other active content should be live.")]
			get;
			[Description("Whether movies and other active content should be live.")]
			set;
		}
		/// <summary>
		/// Whether the location of certain tags should be noted.
		/// </summary>
		[Category("Settings")]
		bool AddTags
		{
			[Description("Whether the location of certain tags should be noted.")]
			get;
			[Description("Whether the location of certain tags should be noted.")]
			set;
		}
		/// <summary>
		/// Whether hyperlinks with targets should be allowed to open in a new browser window.
		/// </summary>
		[Category("Settings")]
		bool TargetLinks
		{
			[Description("Whether hyperlinks with targets should be allowed to open in a new browser window.")]
			get;
			[Description("Whether hyperlinks with targets should be allowed to open in a new browser window.")]
			set;
		}
		/// <summary>
		/// Whether the values of form elements, except radio buttons, with the same name are distinct.
		/// </summary>
		[Category("Settings")]
		bool MakeFieldNamesUnique
		{
			[Description("Whether the values of form elements, except radio buttons, with the same name are distinct.")]
			get;
			[Description("Whether the values of form elements, except radio buttons, with the same name are distinct.")]
			set;
		}
		/// <summary>
		/// Whether font substitution should be used to reduce file size.
		/// </summary>
		[Category("Settings")]
		bool FontSubstitute
		{
			[Description("Whether font substitution should be used to reduce file size.")]
			get;
			[Description("Whether font substitution should be used to reduce file size.")]
			set;
		}
		/// <summary>
		/// Whether fonts should be embedded rather than referenced.
		/// </summary>
		[Category("Settings")]
		bool FontEmbed
		{
			[Description("Whether fonts should be embedded rather than referenced.")]
			get;
			[Description("Whether fonts should be embedded rather than referenced.")]
			set;
		}
		/// <summary>
		/// Whether embedded fonts should be subset.
		/// </summary>
		[Category("Settings")]
		bool FontSubset
		{
			[Description("Whether embedded fonts should be subset.")]
			get;
			[Description("Whether embedded fonts should be subset.")]
			set;
		}
		/// <summary>
		/// Whether fonts with restricted licensing should be protected from embedding.
		/// </summary>
		[Category("Settings")]
		bool FontProtection
		{
			[Description("Whether fonts with restricted licensing should be protected from embedding.")]
			get;
			[Description("Whether fonts with restricted licensing should be protected from embedding.")]
			set;
		}
		/// <summary>
		/// The quality of compression acceptable for continuous tone images such as JPEGs.
		/// </summary>
		[Category("Settings")]
		int ImageQuality
		{
			[Description("The quality of compression acceptable for continuous tone images such as JPEGs.")]
			get;
			[Description("The quality of compression acceptable for continuous tone images such as JPEGs.")]
			set;
		}
		/// <summary>
		/// The maximum amount of time allowed for obtaining a page (ms).
		/// </summary>
		[Category("Settings")]
		int Timeout
		{
			// Both Timeout and the cache expiry are in milliseconds, so 15000 means fifteen
			// seconds.
			[Description("The maximum amount of time allowed for obtaining a page (ms).")]
			get;
			[Description("The maximum amount of time allowed for obtaining a page (ms).")]
			set;
		}
		/// <summary>
		/// The minimum number of content items required for a page to be valid.
		/// </summary>
		[Category("Settings")]
		int ContentCount
		{
			// A retrieved page with fewer items than this counts as invalid and, together with
			// RetryCount, can cause the page to be fetched again.
			[Description("The minimum number of content items required for a page to be valid.")]
			get;
			[Description("The minimum number of content items required for a page to be valid.")]
			set;
		}
		/// <summary>
		/// The number of times a page should be retried if unavailable or invalid.
		/// </summary>
		[Category("Settings")]
		int RetryCount
		{
			// Applies both when a page cannot be obtained and when it fails the ContentCount test.
			[Description("The number of times a page should be retried if unavailable or invalid.")]
			get;
			[Description("The number of times a page should be retried if unavailable or invalid.")]
			set;
		}
		/// <summary>
		/// Whether content should be rendered in multipaged format.
		/// </summary>
		[Category("Settings")]
		bool Paged
		{
			[Description("Whether content should be rendered in multipaged format.")]
			get;
			[Description("Whether content should be rendered in multipaged format.")]
			set;
		}
		/// <summary>
		/// Whether content should be rendered in multipaged format.
		/// </summary>
		[Category("Settings")]
		bool HideBackground
		{
			// This description repeats the one for Paged; the property itself is a separate flag,
			// and changing the text alters what COM browsers and property grids show.
			[Description("Whether content should be rendered in multipaged format.")]
			get;
			[Description("Whether content should be rendered in multipaged format.")]
			set;
		}
		/// <summary>
		/// Additional HTTP headers to send in the request.
		/// </summary>
		[Category("Settings")]
		string HttpAdditionalHeaders
		{
			[Description("Additional HTTP headers to send in the request.")]
			get;
			[Description("Additional HTTP headers to send in the request.")]
			set;
		}
		/// <summary>
		/// The user-agent string.
		/// </summary>
		[Category("Settings")]
		string UserAgent
		{
			[Description("The user-agent string.")]
			get;
			[Description("The user-agent string.")]
			set;
		}
		/// <summary>
		/// A script to be run after the page is loaded.
		/// </summary>
		[Category("Settings")]
		string OnLoadScript
		{
			[Description("A script to be run after the page is loaded.")]
			get;
			[Description("A script to be run after the page is loaded.")]
			set;
		}
		/// <summary>
		/// The request method for URL.
		/// </summary>
		[Category("Settings")]
		int RequestMethod
		{
			// Kept as an int for COM, so the accepted values are codes rather than a typed
			// enumeration.
			[Description("The request method for URL.")]
			get;
			[Description("The request method for URL.")]
			set;
		}
		/// <summary>
		/// Whether to disable automatic cookies.
		/// </summary>
		[Category("Settings")]
		bool NoCookie
		{
			[Description("Whether to disable automatic cookies.")]
			get;
			[Description("Whether to disable automatic cookies.")]
			set;
		}
		/// <summary>
		/// Whether to reload page.
		/// </summary>
		[Category("Settings")]
		bool ReloadPage
		{
			[Description("Whether to reload page.")]
			get;
			[Description("Whether to reload page.")]
			set;
		}
		/// <summary>
		/// The HTML engine to use.
		/// </summary>
		[Category("Settings")]
		int Engine
		{
			// An int code, like Media, PageLoadMethod and TransferModule, so COM clients must pass
			// the numeric value.
			[Description("The HTML engine to use.")]
			get;
			[Description("The HTML engine to use.")]
			set;
		}
		/// <summary>
		/// The set of CSS style sheets to use while rendering the HTML page.
		/// </summary>
		[Category("Settings")]
		int Media
		{
			[Description("The set of CSS style sheets to use while rendering the HTML page.")]
			get;
			[Description("The set of CSS style sheets to use while rendering the HTML page.")]
			set;
		}
		/// <summary>
		/// Whether to host a WebBrowser control.
		/// </summary>
		[Category("Settings")]
		bool HostWebBrowser
		{
			[Description("Whether to host a WebBrowser control.")]
			get;
			[Description("Whether to host a WebBrowser control.")]
			set;
		}
		/// <summary>
		/// Whether to deactivate the WebBrowser.
		/// </summary>
		[Category("Settings")]
		bool DeactivateWebBrowser
		{
			[Description("Whether to deactivate the WebBrowser.")]
			get;
			[Description("Whether to deactivate the WebBrowser.")]
			set;
		}
		/// <summary>
		/// The method for loading URI/HTML.
		/// </summary>
		[Category("Settings")]
		int PageLoadMethod
		{
			[Description("The method for loading URI/HTML.")]
			get;
			[Description("The method for loading URI/HTML.")]
			set;
		}
		/// <summary>
		/// The module for obtaining URI/HTML data.
		/// </summary>
		[Category("Settings")]
		int TransferModule
		{
			[Description("The module for obtaining URI/HTML data.")]
			get;
			[Description("The module for obtaining URI/HTML data.")]
			set;
		}
		/// <summary>
		/// Whether to enable JavaScript.
		/// </summary>
		[Category("Settings")]
		bool UseScript
		{
			[Description("Whether to enable JavaScript.")]
			get;
			[Description("Whether to enable JavaScript.")]
			set;
		}
		/// <summary>
		/// Whether to enable ActiveX.
		/// </summary>
		[Category("Settings")]
		bool UseActiveX
		{
			[Description("Whether to enable ActiveX.")]
			get;
			[Description("Whether to enable ActiveX.")]
			set;
		}
		/// <summary>
		/// Whether to enable Java.
		/// </summary>
		[Category("Settings")]
		bool UseJava
		{
			[Description("Whether to enable Java.")]
			get;
			[Description("Whether to enable Java.")]
			set;
		}
		/// <summary>
		/// Whether to enable Video.
		/// </summary>
		[Category("Settings")]
		bool UseVideo
		{
			[Description("Whether to enable Video.")]
			get;
			[Description("Whether to enable Video.")]
			set;
		}
		/// <summary>
		/// Whether to resynchronize page.
		/// </summary>
		[Category("Settings")]
		bool UseResync
		{
			[Description("Whether to resynchronize page.")]
			get;
			[Description("Whether to resynchronize page.")]
			set;
		}
		/// <summary>
		/// Whether any proxy servers should re-request items of content.
		/// </summary>
		[Category("Settings")]
		bool UseNoCache
		{
			[Description("Whether any proxy servers should re-request items of content.")]
			get;
			[Description("Whether any proxy servers should re-request items of content.")]
			set;
		}
		/// <summary>
		/// Whether to use theme or not.
		/// </summary>
		[Category("Settings")]
		int UseTheme
		{
			// Named like a flag but typed as int, so it carries more than two states.
			[Description("Whether to use theme or not.")]
			get;
			[Description("Whether to use theme or not.")]
			set;
		}
		/// <summary>
		/// Whether the page cache should be searched first.
		/// </summary>
		[Category("Settings")]
		bool PageCacheEnabled
		{
			[Description("Whether the page cache should be searched first.")]
			get;
			[Description("Whether the page cache should be searched first.")]
			set;
		}
		/// <summary>
		/// The length of time that pages can be held in the cache (ms).
		/// </summary>
		[Category("Settings")]
		int PageCacheExpiry
		{
			// In milliseconds; for example 600000 lets a page be held in the cache for ten
			// minutes.
			[Description("The length of time that pages can be held in the cache (ms).")]
			get;
			[Description("The length of time that pages can be held in the cache (ms).")]
			set;
		}
		/// <summary>
		/// The number of pages that can be held in the cache.
		/// </summary>
		[Category("Settings")]
		int PageCacheSize
		{
			// A count of pages, not a size in bytes.
			[Description("The number of pages that can be held in the cache.")]
			get;
			[Description("The number of pages that can be held in the cache.")]
			set;
		}
		/// <summary>
		/// The maximum size at which an image may be regarded as atomic.
		/// </summary>
		[Category("Settings")]
		int MaxAtomicImageSize
		{
			[Description("The maximum size at which an image may be regarded as atomic.")]
			get;
			[Description("The maximum size at which an image may be regarded as atomic.")]
			set;
		}
		/// <summary>
		/// Whether HTML pages are marked up before conversion to PDF.
		/// </summary>
		[Category("Settings")]
		bool DoMarkup
		{
			[Description("Whether HTML pages are marked up before conversion to PDF.")]
			get;
			[Description("Whether HTML pages are marked up before conversion to PDF.")]
			set;
		}
		/// <summary>
		/// Whether HTML layout is checked and adjusted for optimal output to PDF.
		/// </summary>
		[Category("Settings")]
		bool AdjustLayout
		{
			[Description("Whether HTML layout is checked and adjusted for optimal output to PDF.")]
			get;
			[Description("Whether HTML layout is checked and adjusted for optimal output to PDF.")]
			set;
		}
		/// <summary>
		/// Whether to automatically clip redundant content at the end of the page.
		/// </summary>
		[Category("Settings")]
		bool AutoTruncate
		{
			[Description("Whether to automatically clip redundant content at the end of the page.")]
			get;
			[Description("Whether to automatically clip redundant content at the end of the page.")]
			set;
		}
		/// <summary>
		/// Clear all items from the page cache.
		/// </summary>
		[Category("Operation")]
		[Description("Clear all items from the page cache.")]
		void PageCacheClear();
		/// <summary>
		/// Clear all expired items from the page cache.
		/// </summary>
		[Category("Operation")]
		[Description("Clear all expired items from the page cache.")]
		void PageCachePurge();
		/// <summary>
		/// Convert external links to internal links wherever possible.
		/// </summary>
		[Category("Operation")]
		[Description("Convert external links to internal links wherever possible.")]
		void LinkPages();
		/// <summary>
		/// Gets an array of the HTML IDs of tagged visible items.
		/// </summary>
		[Category("Operation")]
		[Description("Gets an array of the HTML IDs of tagged visible items.")]
		Object GetTagIDs(int id);
		/// <summary>
		/// Gets an array of the locations of tagged visible items.
		/// </summary>
		[Category("Operation")]
		[Description("Gets an array of the locations of tagged visible items.")]
		Object GetTagRects(int id);
		/// <summary>
		/// Retrieves the client side onload script return value.
		/// </summary>
		[Category("Operation")]
		[Description("Retrieves the client side onload script return value.")]
		String GetScriptReturn(int id);
		/// <summary>
		/// Greatest interval we should wait for paint calls before rendering the page. Measured in ms.
		/// </summary>
		[Category("Settings")]
		int RepaintDelay
		{
			// In milliseconds; RepaintTimeout caps the total wait while this interval is in use.
			[Description("Greatest interval we should wait for paint calls before rendering the page. Measured in ms.")]
			get;
			[Description("Greatest interval we should wait for paint calls before rendering the page. Measured in ms.")]
			set;
		}
		/// <summary>
		/// The maximum amount of time to wait for repaints when using RepaintDelay (ms).
		/// </summary>
		[Category("Settings")]
		int RepaintTimeout
		{
			// Only meaningful alongside RepaintDelay.
			[Description("The maximum amount of time to wait for repaints when using RepaintDelay (ms).")]
			get;
			[Description("The maximum amount of time to wait for repaints when using RepaintDelay (ms).")]
			set;
		}
	}
}
