using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf11
{
    /// <summary>
    /// A helper filter to give only the HtmlOptions supported by Internet Explorer HTML engine.
    /// </summary>
    [Category("Component")]
    [Description("A helper filter to give only the HtmlOptions supported by Internet Explorer HTML engine.")]
    public interface IHtmlMSHtmlOptions
	{
		// properties
		// Settings

        /// <summary>
        /// The width of the virtual browser in pixels.
        /// </summary>
        [Category("Settings"), Description("The width of the virtual browser in pixels.")]
        int BrowserWidth { get; set; }

        /// <summary>
        /// A user name to be used for authentication.
        /// </summary>
        [Category("Settings"), Description("A user name to be used for authentication.")]
        string LogonName { get; set; }

        /// <summary>
        /// A password to be used for authentication.
        /// </summary>
        [Category("Settings"), Description("A password to be used for authentication.")]
        string LogonPassword { get; set; }

        /// <summary>
        /// Whether hyperlinks should be live.
        /// </summary>
        [Category("Settings"), Description("Whether hyperlinks should be live.")]
        bool AddLinks { get; set; }

        /// <summary>
        /// Whether form fields should be live.
        /// </summary>
        [Category("Settings"), Description("Whether form fields should be live.")]
        bool AddForms { get; set; }

        /// <summary>
        /// Whether movies and other active content should be live.
        /// </summary>
        [Category("Settings"), Description("Whether movies and other active content should be live.")]
        bool AddMovies { get; set; }

        /// <summary>
        /// Whether the location of certain tags should be noted.
        /// </summary>
        [Category("Settings"), Description("Whether the location of certain tags should be noted.")]
        bool AddTags { get; set; }

        /// <summary>
        /// Whether hyperlinks with targets should be allowed to open in a new browser window.
        /// </summary>
        [Category("Settings"), Description("Whether hyperlinks with targets should be allowed to open in a new browser window.")]
        bool TargetLinks { get; set; }

        /// <summary>
        /// Whether the values of form elements, except radio buttons, with the same name are distinct.
        /// </summary>
        [Category("Settings"), Description("Whether the values of form elements, except radio buttons, with the same name are distinct.")]
        bool MakeFieldNamesUnique { get; set; }

        /// <summary>
        /// Whether font substitution should be used to reduce file size.
        /// </summary>
        [Category("Settings"), Description("Whether font substitution should be used to reduce file size.")]
        bool FontSubstitute { get; set; }

        /// <summary>
        /// Whether fonts should be embedded rather than referenced.
        /// </summary>
        [Category("Settings"), Description("Whether fonts should be embedded rather than referenced.")]
        bool FontEmbed { get; set; }

        /// <summary>
        /// Whether embedded fonts should be subset.
        /// </summary>
        [Category("Settings"), Description("Whether embedded fonts should be subset.")]
        bool FontSubset { get; set; }

        /// <summary>
        /// Whether fonts with restricted licensing should be protected from embedding.
        /// </summary>
        [Category("Settings"), Description("Whether fonts with restricted licensing should be protected from embedding.")]
        bool FontProtection { get; set; }

        /// <summary>
        /// The quality of compression acceptable for continuous tone images such as JPEGs.
        /// </summary>
        [Category("Settings"), Description("The quality of compression acceptable for continuous tone images such as JPEGs.")]
        int ImageQuality { get; set; }

        /// <summary>
        /// The maximum amount of time allowed for obtaining a page (ms).
        /// </summary>
        [Category("Settings"), Description("The maximum amount of time allowed for obtaining a page (ms).")]
        int Timeout { get; set; }

        /// <summary>
        /// The minimum number of content items required for a page to be valid.
        /// </summary>
        [Category("Settings"), Description("The minimum number of content items required for a page to be valid.")]
        int ContentCount { get; set; }

        /// <summary>
        /// The number of times a page should be retried if unavailable or invalid.
        /// </summary>
        [Category("Settings"), Description("The number of times a page should be retried if unavailable or invalid.")]
        int RetryCount { get; set; }

        /// <summary>
        /// Whether content should be rendered in multipaged format.
        /// </summary>
        [Category("Settings"), Description("Whether content should be rendered in multipaged format.")]
        bool Paged { get; set; }

        /// <summary>
        /// Whether content should be rendered in multipaged format.
        /// </summary>
        [Category("Settings"), Description("Whether content should be rendered in multipaged format.")]
        bool HideBackground { get; set; }

        /// <summary>
        /// Additional HTTP headers to send in the request.
        /// </summary>
        [Category("Settings"), Description("Additional HTTP headers to send in the request.")]
        string HttpAdditionalHeaders { get; set; }

        /// <summary>
        /// The user-agent string.
        /// </summary>
        [Category("Settings"), Description("The user-agent string.")]
        string UserAgent { get; set; }

        /// <summary>
        /// A script to be run after the page is loaded.
        /// </summary>
        [Category("Settings"), Description("A script to be run after the page is loaded.")]
        string OnLoadScript { get; set; }

        /// <summary>
        /// The request method for URL.
        /// </summary>
        [Category("Settings"), Description("The request method for URL.")]
        UrlRequestMethodType RequestMethod { get; set; }

        /// <summary>
        /// Whether to disable automatic cookies.
        /// </summary>
        [Category("Settings"), Description("Whether to disable automatic cookies.")]
        bool NoCookie { get; set; }

        /// <summary>
        /// Whether to reload page.
        /// </summary>
        [Category("Settings"), Description("Whether to reload page.")]
        bool ReloadPage { get; set; }

        /// <summary>
        /// The conditions under which to coerce a vector output.
        /// </summary>
        [Category("Settings"), Description("The conditions under which to coerce a vector output.")]
        HtmlRenderConditions CoerceVector { get; set; }

        /// <summary>
        /// The conditions under which to disable vector-output coercion.
        /// </summary>
        [Category("Settings"), Description("The conditions under which to disable vector-output coercion.")]
        HtmlRenderConditions DisableVectorCoercion { get; set; }

        /// <summary>
        /// Whether to host a WebBrowser control.
        /// </summary>
        [Category("Settings"), Description("Whether to host a WebBrowser control.")]
        bool HostWebBrowser { get; set; }

        /// <summary>
        /// Whether to deactivate the WebBrowser.
        /// </summary>
        [Category("Settings"), Description("Whether to deactivate the WebBrowser.")]
        bool DeactivateWebBrowser { get; set; }

        /// <summary>
        /// The method for loading URI/HTML.
        /// </summary>
        [Category("Settings"), Description("The method for loading URI/HTML.")]
        PageLoadMethodType PageLoadMethod { get; set; }

        /// <summary>
        /// The module for obtaining URI/HTML data.
        /// </summary>
        [Category("Settings"), Description("The module for obtaining URI/HTML data.")]
        TransferModuleType TransferModule { get; set; }

        /// <summary>
        /// Whether to enable JavaScript and VBScript.
        /// </summary>
        [Category("Settings"), Description("Whether to enable JavaScript and VBScript.")]
        bool UseScript { get; set; }

        /// <summary>
        /// Whether to enable ActiveX.
        /// </summary>
        [Category("Settings"), Description("Whether to enable ActiveX.")]
        bool UseActiveX { get; set; }

        /// <summary>
        /// Whether to enable Java.
        /// </summary>
        [Category("Settings"), Description("Whether to enable Java.")]
        bool UseJava { get; set; }

        /// <summary>
        /// Whether to enable Video.
        /// </summary>
        [Category("Settings"), Description("Whether to enable Video.")]
        bool UseVideo { get; set; }

        /// <summary>
        /// Whether to resynchronize page.
        /// </summary>
        [Category("Settings"), Description("Whether to resynchronize page.")]
        bool UseResync { get; set; }

        /// <summary>
        /// Whether any proxy servers should re-request items of content.
        /// </summary>
        [Category("Settings"), Description("Whether any proxy servers should re-request items of content.")]
        bool UseNoCache { get; set; }

        /// <summary>
        /// Whether to use theme.
        /// </summary>
        [Category("Settings"), Description("Whether to use theme.")]
        bool UseTheme { get; }

        /// <summary>
        /// Whether not to use theme.
        /// </summary>
        [Category("Settings"), Description("Whether not to use theme.")]
        bool NoTheme { get; }

        /// <summary>
        /// Whether the page cache should be searched first.
        /// </summary>
        [Category("Settings"), Description("Whether the page cache should be searched first.")]
        bool PageCacheEnabled { get; set; }

        /// <summary>
        /// The length of time that pages can be held in the cache (ms).
        /// </summary>
        [Category("Settings"), Description("The length of time that pages can be held in the cache (ms).")]
        int PageCacheExpiry { get; set; }

        /// <summary>
        /// The number of pages that can be held in the cache.
        /// </summary>
        [Category("Settings"), Description("The number of pages that can be held in the cache.")]
        int PageCacheSize { get; set; }

        /// <summary>
        /// The maximum size at which an image may be regarded as atomic.
        /// </summary>
        [Category("Settings"), Description("The maximum size at which an image may be regarded as atomic.")]
        int MaxAtomicImageSize { get; set; }

        /// <summary>
        /// Whether HTML pages are marked up before conversion to PDF.
        /// </summary>
        [Category("Settings"), Description("Whether HTML pages are marked up before conversion to PDF.")]
        bool DoMarkup { get; set; }

        /// <summary>
        /// Whether HTML layout is checked and adjusted for optimal output to PDF.
        /// </summary>
        [Category("Settings"), Description("Whether HTML layout is checked and adjusted for optimal output to PDF.")]
        bool AdjustLayout { get; set; }

        /// <summary>
        /// Whether to automatically clip redundant content at the end of the page.
        /// </summary>
        [Category("Settings"), Description("Whether to automatically clip redundant content at the end of the page.")]
        bool AutoTruncate { get; set; }

        /// <summary>
        /// The minimum width to be used for auto-sized pages.
        /// </summary>
        [Category("Settings"), Description("The minimum width to be used for auto-sized pages.")]
        int InitialWidth { get; set; }

        /// <summary>
        /// The percentage of the current drawing area in which HTML breaks can occur.
        /// </summary>
        [Category("Settings"), Description("The percentage of the current drawing area in which HTML breaks can occur.")]
        int BreakZoneSize { get; set; }

        /// <summary>
        /// The page break logic for HTML.
        /// </summary>
        [Category("Settings"), Description("The page break logic for HTML.")]
        HtmlBreakMethodType BreakMethod { get; set; }

        /// <summary>
        /// The options for new worker processes.
        /// </summary>
        [Category("Settings"), Description("The options for new worker processes.")]
        XHtmlProcessOptions ProcessOptions { get; }

        /// <summary>
        /// The delegate called during HTML rendering.
        /// </summary>
        [Category("Settings"), Description("The delegate called during HTML rendering.")]
        HtmlCallback HtmlCallback { get; set; }

        /// <summary>
        /// The delegate called during HTML rendering.
        /// </summary>
        [Category("Settings"), Description("The delegate called during HTML rendering.")]
        HtmlEmbedCallback HtmlEmbedCallback { get; set; }

        // methods
		// Settings

		/// <summary>
		/// Sets whether to use theme or not.
		/// </summary>
        /// <param name="useTheme">Whether to use theme.</param>
        [Category("Settings"), Description("Sets whether to use theme or not.")]
        void SetTheme(bool useTheme);

		/// <summary>
		/// Sets whether to use theme or not.
		/// </summary>
        /// <param name="useTheme">Whether to use theme.</param>
        /// <param name="noTheme">Whether not to use theme</param>
        [Category("Settings"), Description("Sets whether to use theme or not.")]
        void SetTheme(bool useTheme, bool noTheme);

		// Operation

		/// <summary>
		/// Clear all items from the page cache.
		/// </summary>
        [Category("Operation"), Description("Clear all items from the page cache.")]
        void PageCacheClear();

		/// <summary>
		/// Clear all expired items from the page cache.
		/// </summary>
        [Category("Operation"), Description("Clear all expired items from the page cache.")]
        void PageCachePurge();

		/// <summary>
		/// Convert external links to internal links wherever possible.
		/// </summary>
        [Category("Operation"), Description("Convert external links to internal links wherever possible.")]
        void LinkPages();

		/// <summary>
		/// Convert external links to internal links.
		/// </summary>
		/// <param name="ids">The set of object IDs to be considered.</param>
		/// <returns>The number of links converted.</returns>
        [Category("Operation"), Description("Convert external links to internal links.")]
        int LinkDestinations(IEnumerable<int> ids);

		/// <summary>
		/// Convert external links to internal links.
		/// </summary>
		/// <param name="linkIDs">The set of object IDs to be considered as containing links.</param>
		/// <param name="destIDs">The set of object IDs to be considered as containing destinations.</param>
		/// <param name="linkPages">If true, any torn links are converted into pages links.</param>
		/// <returns>The number of links converted.</returns>
        [Category("Operation"), Description("Convert external links to internal links.")]
        int LinkDestinations(IEnumerable<int> linkIDs, IEnumerable<int> destIDs, bool linkPages);

		/// <summary>
		/// Gets an array of the HTML IDs of tagged visible items.
		/// </summary>
		/// <param name="id">The ID of the item of interest.</param>
		/// <returns>A string array of strings containing HTML tag IDs.</returns>
        [Category("Operation"), Description("Gets an array of the HTML IDs of tagged visible items.")]
        string[] GetTagIDs(int id);

		/// <summary>
		/// Gets an array of the locations of tagged visible items.
		/// </summary>
		/// <param name="id">The ID of the item of interest.</param>
		/// <returns>An array of XRect tag locations (points).</returns>
        [Category("Operation"), Description("Gets an array of the locations of tagged visible items.")]
        XRect[] GetTagRects(int id);

		/// <summary>
		/// Gets an array of the locations of tagged visible items before Doc.Transform is applied.
		/// </summary>
		/// <param name="id">The ID of the item of interest.</param>
		/// <returns>An array of XRect tag locations (points).</returns>
        [Category("Operation"), Description("Gets an array of the locations of tagged visible items before Doc.Transform is applied.")]
        XRect[] GetTagUntransformedRects(int id);

		/// <summary>
		/// Retrieves the HTTP status code.
		/// </summary>
		/// <param name="id">The ID of the item of interest.</param>
		/// <returns>The HTTP status code.</returns>
        [Category("Operation"), Description("Retrieves the HTTP status code.")]
        int GetHttpStatusCode(int id);

		/// <summary>
		/// Retrieves the client side onload script return value.
		/// </summary>
		/// <param name="id">The ID of the item of interest.</param>
		/// <returns>The onload script return value.</returns>
        [Category("Operation"), Description("Retrieves the client side onload script return value.")]
        string GetScriptReturn(int id);
    }
}
