using System;
using System.ComponentModel;
/*
 * 
 * PDF Editing Software
 *
 * Purpose:
 * Supported HTML conversion options for the Chrome engines
 * 
 */


namespace WebAlvetor.ABCpdf12
{
	// -- IHtmlChromeOptions Interface Declaration
    /// <summary>
    /// A helper filter to give only the HtmlOptions supported by the ABCChrome engine.
    /// </summary>
    [Category ( "Component" )]
    [Description ( "A helper filter to give only the HtmlOptions supported by the ABCChrome engine." )]
    public interface IHtmlChromeOptions
    {
        /// <summary>
        /// The minimum width to be used for auto-sized pages.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "The minimum width to be used for auto-sized pages." )]
        int InitialWidth { get; set; }
        /// <summary>
        /// The width of the virtual browser in pixels.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "The width of the virtual browser in pixels." )]
        int BrowserWidth { get; set; }
        /// <summary>
        /// The base URL to use for all relative URLs in the page.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "The base URL to use for all relative URLs in the page." )]
        string BaseURI { get; set; }
        /// <summary>
        /// Whether hyperlinks should be live.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "Whether hyperlinks should be live." )]
        bool AddLinks { get; set; }
        /// <summary>
        /// Ignores certificate-related errors. Default is true.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "Ignores certificate-related errors. Default is true." )]
        bool IgnoreCertificateErrors { get; set; }
        /// <summary>
        /// The CSS media to use.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "The CSS media to use." )]
        MediaType Media { get; set; }
        /// <summary>
        /// Whether to enable JavaScript and VBScript.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "Whether to enable JavaScript and VBScript." )]
        bool UseScript { get; set; }
        /// <summary>
        /// Whether form fields should be live.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "Whether form fields should be live." )]
        bool AddForms { get; set; }
        /// <summary>
        /// Whether the location of certain tags should be noted.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "Whether the location of certain tags should be noted." )]
        bool AddTags { get; set; }
        /// <summary>
        /// Whether HTML ID attributes should be tracked to allow internal links to be resolved.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "Whether HTML ID attributes should be tracked to allow internal links to be resolved." )]
		bool? AddIDs { get; set; }
        /// <summary>
        /// Whether HTML name attributes should be tracked to allow internal links to be resolved.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "Whether HTML name attributes should be tracked to allow internal links to be resolved." )]
		bool? AddNames { get; set; }
        /// <summary>
        /// Whether to hide background graphics on a page.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "Whether to hide background graphics on a page." )]
        bool HideBackground { get; set; }
        /// <summary>
        /// The maximum amount of time allowed for obtaining a page (ms).
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "The maximum amount of time allowed for obtaining a page (ms)." )]
        int Timeout { get; set; }
        /// <summary>
        /// The number of times a page should be retried if unavailable or invalid.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "The number of times a page should be retried if unavailable or invalid." )]
        int RetryCount { get; set; }
        /// <summary>
        /// The maximum interval to wait.for paint prior to assuming page is rendered (ms).
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "The maximum interval to wait.for paint prior to assuming page is rendered (ms)." )]
        int RepaintDelay { get; set; }
        /// <summary>
        /// The maximum amount of time to wait for repaints when using RepaintDelay (ms).
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "The maximum amount of time to wait for repaints when using RepaintDelay (ms)." )]
        int RepaintTimeout { get; set; }
        /// <summary>
        /// A script to be run after the page is loaded.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "A script to be run after the page is loaded." )]
        string OnLoadScript { get; set; }
        /// <summary>
        /// Convert external links to internal links wherever possible.
        /// </summary>
        [Category ( "Operation" )]
        [Description ( "Convert external links to internal links wherever possible." )]
        void LinkPages();
        /// <summary>
        /// Gets an array of the HTML IDs of tagged visible items.
        /// </summary>
        [Category ( "Operation" )]
        [Description ( "Gets an array of the HTML IDs of tagged visible items." )]
        string[] GetTagIDs(int id);
        /// <summary>
        /// Gets an array of the locations of tagged visible items.
        /// </summary>
        [Category ( "Operation" )]
        [Description ( "Gets an array of the locations of tagged visible items." )]
        XRect[] GetTagRects(int id);
        /// <summary>
        /// Gets an array of the locations of tagged visible items before Doc.Transform is applied.
        /// </summary>
        [Category ( "Operation" )]
        [Description ( "Gets an array of the locations of tagged visible items before Doc.Transform is applied." )]
        XRect[] GetTagUntransformedRects(int id);
        /// <summary>
        /// Retrieves the HTTP status code.
        /// </summary>
        [Category ( "Operation" )]
        [Description ( "Retrieves the HTTP status code." )]
        int GetHttpStatusCode(int id);
        /// <summary>
        /// Retrieves the client side onload script return value.
        /// </summary>
        [Category ( "Operation" )]
        [Description ( "Retrieves the client side onload script return value." )]
        string GetScriptReturn(int id);
        /// <summary>
        /// The options for new worker processes.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "The options for new worker processes." )]
        XHtmlProcessOptions ProcessOptions { get; }
        /// <summary>
        /// Terminates the threads or processes for the HTML Engine.
        /// </summary>
        [Category ( "Operation" )]
        [Description ( "Terminates the threads or processes for the HTML Engine." )]
        int EndTasks(TaskState condition);
        /// <summary>
        /// The FireShield settings that dynamically determine the file access that should be allowed for HTML conversion.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "The FireShield settings that dynamically determine the file access that should be allowed for HTML conversion." )]
        XHtmlFireShield FireShield { get; }
        /// <summary>
        /// Whether a proxy server should be used. This property is false by default as the search for proxy server settings can reduce performance.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "Whether a proxy server should be used. This property is false by default as the search for proxy server settings can reduce performance." )]
        bool UseProxyServer { get; set; }
    }
}
