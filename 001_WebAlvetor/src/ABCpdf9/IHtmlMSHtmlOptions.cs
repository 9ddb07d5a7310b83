using System;

namespace WebAlvetor.ABCpdf9
{
	using System.ComponentModel;

	/// <summary>
	/// A helper filter to give only the HtmlOptions supported by Internet Explorer HTML engine.
	/// </summary>
	[Category("Component"), 
	Description("A helper filter to give only the HtmlOptions supported by Internet Explorer HTML engine.")]
	public interface IHtmlMSHtmlOptions
	{
		/// <summary>
		/// Represents the width of the virtual browser.
		/// </summary>
		[Category("Settings"), 
		Description("The width of the virtual browser in pixels.")]
		int BrowserWidth
		{
			// The width is in pixels. By contrast, InitialWidth is in PDF points, so the two
			// cannot be swapped without converting.
			get;
			set;
		}

		/// <summary>
		/// Represents the user name in an authentication
		/// </summary>
		[Category("Settings"), 
		Description("A user name to be used for authentication.")]
		string LogonName
		{
			// These credentials are used for authentication when fetching a page. They are stored
			// as plain strings here.
			get;
			set;
		}

		/// <summary>
		/// Represents the password in an authentication
		/// </summary>
		[Category("Settings"), 
		Description("A password to be used for authentication.")]
		string LogonPassword
		{
			get;
			set;
		}

		/// <summary>
		/// Indicates if the HTML link may jump to the other site
		/// </summary>
		[Category("Settings"), 
		Description("Whether hyperlinks should be live.")]
		bool AddLinks
		{
			// AddLinks, AddForms and AddMovies each decide separately whether that kind of content
			// stays live in the output.
			get;
			set;
		}

		/// <summary>
		/// Indicates if the HTML form elements are put on PDF
		/// </summary>
		[Category("Settings"), 
		Description("Whether form fields should be live.")]
		bool AddForms
		{
			get;
			set;
		}

		/// <summary>
		/// Indicates if the HTML movie hyperlink may jump to the other site in PDF
		/// </summary>
		[Category("Settings"), 
		Description("Whether movies and other active content should be live.")]
		bool AddMovies
		{
			get;
			set;
		}

		/// <summary>
		/// Indicates if each HTML tag keeps on PDF
		/// </summary>
		[Category("Settings"), 
		Description("Whether the location of certain tags should be noted.")]
		bool AddTags
		{
			// GetTagIDs, GetTagRects and GetTagUntransformedRects read the tag locations that this
			// setting asks to be noted.
			get;
			set;
		}

		/// <summary>
		/// Whether to allow the hyperlinks with the target attribute value jump to a new window.
		/// </summary>
		[Category("Settings"), 
		Description("Whether hyperlinks with targets should be allowed to open in a new browser window.")]
		bool TargetLinks
		{
			get;
			set;
		}

		/// <summary>
		/// Indicates if the HTML form elements have unique names
		/// </summary>
		[Category("Settings"), 
		Description("Whether the values of form elements, except radio buttons, with the same name are distinct.")]
		bool MakeFieldNamesUnique
		{
			// Radio buttons keep shared names even when this is on, so grouped radio choices still
			// act as one field.
			get;
			set;
		}

		/// <summary>
		/// Indicates if you substitute the standard fonts for all the fonts specified in HTML
		/// </summary>
		[Category("Settings"), 
		Description("Whether font substitution should be used to reduce file size.")]
		bool FontSubstitute
		{
			get;
			set;
		}

		/// <summary>
		/// Indicates if you embed font in PDF which converts form HTML
		/// </summary>
		[Category("Settings"), 
		Description("Whether fonts should be embedded rather than referenced.")]
		bool FontEmbed
		{
			// FontSubset describes the embedded fonts, so it only matters when fonts are embedded.
			get;
			set;
		}

		/// <summary>
		/// Indicates if you embed the subset or whole of font in PDF
		/// </summary>
		[Category("Settings"), 
		Description("Whether embedded fonts should be subset.")]
		bool FontSubset
		{
			get;
			set;
		}

		/// <summary>
		/// Indicates if you embed the fonts which hold font embedding license in PDF.
		/// </summary>
		[Category("Settings"), 
		Description("Whether fonts with restricted licensing should be protected from embedding.")]
		bool FontProtection
		{
			// When this is on, fonts with restricted licensing are protected from embedding, even
			// if FontEmbed asks for embedding.
			get;
			set;
		}

		/// <summary>
		/// Represents the quality(1 ~ 100) of compression acceptable for continuous tone images such as JPEGs.
		/// </summary>
		[Category("Settings"), 
		Description("The quality of compression acceptable for continuous tone images such as JPEGs.")]
		int ImageQuality
		{
			// The documented range is 1 to 100, where higher values accept less compression loss.
			get;
			set;
		}

		/// <summary>
		/// Sets the maximum time in milliseconds until the system give up to connect to the server for HTML data.
		/// </summary>
		[Category("Settings"), 
		Description("The maximum amount of time allowed for obtaining a page (ms).")]
		int Timeout
		{
			// This is a time in milliseconds, so 15000 means fifteen seconds allowed for obtaining
			// a page.
			get;
			set;
		}

		/// <summary>
		/// Sets the minimum number of content required for valid HTML
		/// </summary>
		[Category("Settings"), 
		Description("The minimum number of content items required for a page to be valid.")]
		int ContentCount
		{
			// A page with fewer content items than this count is treated as invalid, which can
			// lead to a retry.
			get;
			set;
		}

		/// <summary>
		/// Sets the number of retry to connect to the server for HTML data.
		/// </summary>
		[Category("Settings"), 
		Description("The number of times a page should be retried if unavailable or invalid.")]
		int RetryCount
		{
			// Retries happen when a page is unavailable or fails the ContentCount check. Each
			// attempt is limited by Timeout.
			get;
			set;
		}

		/// <summary>
		/// Indicates if the HTML should be made up paged form
		/// </summary>
		[Category("Settings"), 
		Description("Whether content should be rendered in multipaged format.")]
		bool Paged
		{
			get;
			set;
		}

		/// <summary>
		/// Indicates if the backgound color of HTML should be removed
		/// </summary>
		[Category("Settings"), 
		Description("Whether content should be rendered in multipaged format.")]
		bool HideBackground
		{
			get;
			set;
		}

		/// <summary>
		/// Represents additional information in HTTP header to access HTML data.
		/// </summary>
		[Category("Settings"), 
		Description("Additional HTTP headers to send in the request.")]
		string HttpAdditionalHeaders
		{
			// These headers are sent along with the request, together with the RequestMethod.
			get;
			set;
		}

		/// <summary>
		/// Represents a script that run after the page is loaded.
		/// </summary>
		[Category("Settings"), 
		Description("A script to be run after the page is loaded.")]
		string OnLoadScript
		{
			// The value this script returns is read back later through GetScriptReturn.
			get;
			set;
		}

		/// <summary>
		/// Represents the http meth in an authentication
		/// </summary>
		[Category("Settings"), 
		Description("The request method for URL.")]
		UrlRequestMethodType RequestMethod
		{
			get;
			set;
		}

		/// <summary>
		/// Indicates whether to not program cookies automatically.
		/// </summary>
		[Category("Settings"), 
		Description("Whether to disable automatic cookies.")]
		bool NoCookie
		{
			get;
			set;
		}

		/// <summary>
		/// Indicates whether to reload the page
		/// </summary>
		[Category("Settings"), 
		Description("Whether to reload page.")]
		bool ReloadPage
		{
			get;
			set;
		}

		/// <summary>
		/// The conditions under which the output should be coerced to use vector output.
		/// </summary>
		[Category("Settings"), 
		Description("The conditions under which to coerce a vector output.")]
		HtmlRenderConditions CoerceVector
		{
			// CoerceVector and DisableVectorCoercion take the same condition type, one to force
			// vector output and one to stop it.
			get;
			set;
		}

		/// <summary>
		/// The conditions under which the output will not be coerced to use vector output.
		/// </summary>
		[Category("Settings"), 
		Description("The conditions under which to disable vector-output coercion.")]
		HtmlRenderConditions DisableVectorCoercion
		{
			get;
			set;
		}

		/// <summary>
		/// Indicates whether to host the WebBrowser control
		/// </summary>
		[Category("Settings"), 
		Description("Whether to host a WebBrowser control.")]
		bool HostWebBrowser
		{
			get;
			set;
		}

		/// <summary>
		/// Indicates the whether to deactivate the WebBrowser. Network access will be canceled if it is deactivated.
		/// </summary>
		[Category("Settings"), 
		Description("Whether to deactivate the WebBrowser.")]
		bool DeactivateWebBrowser
		{
			// Network access is cancelled when the browser is deactivated, so pages still loading
			// may be cut short.
			get;
			set;
		}

		/// <summary>
		/// This property specifies the method by which URLs and HTML are loaded.
		/// </summary>
		[Category("Settings"), 
		Description("The method for loading URI/HTML.")]
		PageLoadMethodType PageLoadMethod
		{
			get;
			set;
		}

		/// <summary>
		/// Represents the module for transfering HTML document.
		/// </summary>
		[Category("Settings"), 
		Description("The module for obtaining URI/HTML data.")]
		TransferModuleType TransferModule
		{
			// The Default module starts with the engine's transfer and can switch to
			// System.Net.WebRequest after an access-denied error.
			get;
			set;
		}

		/// <summary>
		/// Indicates if you activate javascript script and vbscript on PDF
		/// </summary>
		[Category("Settings"), 
		Description("Whether to enable JavaScript and VBScript.")]
		bool UseScript
		{
			get;
			set;
		}

		/// <summary>
		/// Indicates if you activate active control on PDF
		/// </summary>
		[Category("Settings"), 
		Description("Whether to enable ActiveX.")]
		bool UseActiveX
		{
			get;
			set;
		}

		/// <summary>
		/// Indicates if you activate java on PDF
		/// </summary>
		[Category("Settings"), 
		Description("Whether to enable Java.")]
		bool UseJava
		{
			get;
			set;
		}

		/// <summary>
		/// Indicates if you activate video object on PDF
		/// </summary>
		[Category("Settings"), 
		Description("Whether to enable Video.")]
		bool UseVideo
		{
			get;
			set;
		}

		/// <summary>
		/// Indicates if the HTML page is refreshed to resync dynamic items and does not use cached pages
		/// </summary>
		[Category("Settings"), 
		Description("Whether to resynchronize page.")]
		bool UseResync
		{
			get;
			set;
		}

		/// <summary>
		/// Indicates if proxy servers should re-request the data from your web server instead of getting it from their own cache
		/// </summary>
		[Category("Settings"), 
		Description("Whether any proxy servers should re-request items of content.")]
		bool UseNoCache
		{
			get;
			set;
		}

		/// <summary>
		/// Represents whether to use theme.
		/// </summary>
		[Category("Settings"), 
		Description("Whether to use theme.")]
		bool UseTheme
		{
			// This property has no setter. It changes only through SetTheme.
			get;
		}

		/// <summary>
		/// Represents whether not to use theme.
		/// </summary>
		[Category("Settings"), 
		Description("Whether not to use theme.")]
		bool NoTheme
		{
			// This property is read-only and is paired with UseTheme. Use the two-argument
			// SetTheme to set both at once.
			get;
		}

		/// <summary>
		/// Indicates if the cache items should be retrieved first while rendering HTML
		/// </summary>
		[Category("Settings"), 
		Description("Whether the page cache should be searched first.")]
		bool PageCacheEnabled
		{
			// When this is on, the page cache is searched before a page is fetched.
			get;
			set;
		}

		/// <summary>
		/// Represents the number of milliseconds that can pass between the time the item is placed into and retrieved from the cache. A value of -1 can be used to specify that the item never expires.
		/// </summary>
		[Category("Settings"), 
		Description("The length of time that pages can be held in the cache (ms).")]
		int PageCacheExpiry
		{
			// The expiry is in milliseconds. A value of -1 means cached items never expire.
			get;
			set;
		}

		/// <summary>
		/// Represents the number of items that can be placed into the cache.
		/// </summary>
		[Category("Settings"), 
		Description("The number of pages that can be held in the cache.")]
		int PageCacheSize
		{
			// This is a count of pages, not a size in bytes.
			get;
			set;
		}

		/// <summary>
		/// 	Represents the maximum size at which an image may be regarded as atomic.
		/// </summary>
		[Category("Settings"), 
		Description("The maximum size at which an image may be regarded as atomic.")]
		int MaxAtomicImageSize
		{
			get;
			set;
		}

		/// <summary>
		/// Indicates if to mark up HTML before converting
		/// </summary>
		[Category("Settings"), 
		Description("Whether HTML pages are marked up before conversion to PDF.")]
		bool DoMarkup
		{
			get;
			set;
		}

		/// <summary>
		/// Indicates if highly redundant area at the end of a generated PDF automatically.
		/// </summary>
		[Category("Settings"), 
		Description("Whether to automatically clip redundant content at the end of the page.")]
		bool AutoTruncate
		{
			get;
			set;
		}

		/// <summary>
		/// Represents the mimimum initial width in PDF point when using automatically detected page size
		/// </summary>
		[Category("Settings"), 
		Description("The minimum width to be used for auto-sized pages.")]
		int InitialWidth
		{
			get;
			set;
		}

		/// <summary>
		/// Represents the percentage of height of drawing area in which HTML breaks can occur.
		/// </summary>
		[Category("Settings"), 
		Description("The percentage of the current drawing area in which HTML breaks can occur.")]
		int BreakZoneSize
		{
			// This is a percentage of the current drawing area's height. For example, 20 lets a
			// break fall in the last fifth of that area.
			get;
			set;
		}

		/// <summary>
		/// Represents the method by which page breaks are calculated for XHTML.
		/// </summary>
		[Category("Settings"), 
		Description("The page break logic for HTML.")]
		HtmlBreakMethodType BreakMethod
		{
			get; 
			set; 
		}
		/// <summary>
		/// Represents the options dictating how the background process is started.
		/// </summary>
		[Category("Settings"),
		Description("The options for new worker processes.")]
		XHtmlProcessOptions ProcessOptions
		{
			// This property is read-only. Change the returned options object instead of replacing
			// it.
			get;
		}
		/// <summary>
		/// Sets delegate when rendering HTML page.
		/// </summary>
		[Category("Settings"), 
		Description("The delegate called during HTML rendering.")]
		HtmlCallback HtmlCallback
		{
			// The delegate is called while the HTML is being rendered.
			get; 
			set;
		}

		/// <summary>
		/// Sets delegate when embedding HTML page.
		/// </summary>
		[Category("Settings"), 
		Description("The delegate called during HTML rendering.")]
		HtmlEmbedCallback HtmlEmbedCallback
		{
			get; 
			set;
		}
		/// <summary>
		/// Sets whether to use theme or not.
		/// </summary>
		/// <param name="useTheme">Whether to use theme.</param>
		[Category("Settings"), 
		Description("Sets whether to use theme or not.")]
		void SetTheme(bool useTheme);

		/// <summary>
		/// Sets whether to use theme or not.
		/// </summary>
		/// <param name="useTheme">Whether to use theme.</param>
		/// <param name="noTheme">Whether not to use theme.</param>
		[Category("Settings"), 
		Description("Sets whether to use theme or not.")]
		void SetTheme(bool useTheme, bool noTheme);

		/// <summary>
		/// Clears the file cache
		/// </summary>
		[Category("Operation"), 
		Description("Clear all items from the page cache.")]
		void PageCacheClear();
		
		/// <summary>
		/// Clears the file cache of expired items
		/// </summary>
		[Category("Operation"), 
		Description("Clear all expired items from the page cache.")]
		void PageCachePurge();

		/// <summary>
		/// Converts external links to internal links.
		/// </summary>
		[Category("Operation"), 
		Description("Convert external links to internal links wherever possible.")]
		void LinkPages();

		/// <summary>
		/// Converts external links to internal links.
		/// </summary>
		/// <param name="ids">Array of link ids.</param>
		[Category("Operation"), 
		Description("Convert external links to internal links.")]
		int LinkDestinations(System.Collections.Generic.IEnumerable<int> ids);

		/// <summary>
		/// Converts external links to internal links.
		/// </summary>
		[Category("Operation"), 
		Description("Convert external links to internal links.")]
		int LinkDestinations(System.Collections.Generic.IEnumerable<int> linkIDs, System.Collections.Generic.IEnumerable<int> destIDs, bool linkPages);

		/// <summary>
		/// Gets an array of the HTML IDs of visible elements with specified ID.
		/// </summary>
		[Category("Operation"), 
		Description("Gets an array of the HTML IDs of tagged visible items.")]
		string[] GetTagIDs(int id);

		/// <summary>
		/// Gets a tag array of specified element.
		/// </summary>
		[Category("Operation"), 
		Description("Gets an array of the locations of tagged visible items.")]
		XRect[] GetTagRects(int id);

		/// <summary>
		/// Gets a tag array of specified element before Transforming.
		/// </summary>
		[Category("Operation"), 
		Description("Gets an array of the locations of tagged visible items before Doc.Transform is applied.")]
		XRect[] GetTagUntransformedRects(int id);

		/// <summary>
		/// Gets the http status code for the specified item of content.
		/// </summary>
		[Category("Operation"), 
		Description("Retrieves the HTTP status code.")]
		int GetHttpStatusCode(int id);

		/// <summary>
		/// Gets the client side onload script return value.
		/// </summary>
		[Category("Operation"), 
		Description("Retrieves the client side onload script return value.")]
		string GetScriptReturn(int id);

	}
}
