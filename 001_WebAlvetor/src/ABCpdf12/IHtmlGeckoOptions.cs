using System;
using System.ComponentModel;
/*
 * 
 * PDF Editing Software
 *
 * Purpose:
 * Supported HTML conversion options for the Gecko HTML engine
 * 
 */


namespace WebAlvetor.ABCpdf12
{
	// -- IHtmlGeckoOptions Interface Declaration
    /// <summary>
    /// helper filter to give only the HtmlOptions supported by Gecko HTML engine.
    /// </summary>
    [Category ( "Component" )]
    [Description ( "helper filter to give only the HtmlOptions supported by Gecko HTML engine." )]
    public interface IHtmlGeckoOptions
    {
        /// <summary>
        /// Gets the version of the Gecko engine.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "Gets the version of the Gecko engine." )]
        System.Version GetGeckoVersion ();
        /// <summary>
        /// The width of the virtual browser in pixels.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "The width of the virtual browser in pixels." )]
        int BrowserWidth { get; set; }
        /// <summary>
        /// A user name to be used for authentication.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "A user name to be used for authentication." )]
        string LogonName { get; set; }
        /// <summary>
        /// A password to be used for authentication.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "A password to be used for authentication." )]
        string LogonPassword { get; set; }
        /// <summary>
        /// Whether hyperlinks should be live.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "Whether hyperlinks should be live." )]
        bool AddLinks { get; set; }
        /// <summary>
        /// Whether form fields should be live.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "Whether form fields should be live." )]
        bool AddForms { get; set; }
        /// <summary>
        /// Whether movies and other active content should be live.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "Whether movies and other active content should be live." )]
        bool AddMovies { get; set; }
        /// <summary>
        /// Whether the location of certain tags should be noted.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "Whether the location of certain tags should be noted." )]
        bool AddTags { get; set; }
        /// <summary>
        /// Whether the values of form elements, except radio buttons, with the same name are distinct.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "Whether the values of form elements, except radio buttons, with the same name are distinct." )]
        bool MakeFieldNamesUnique { get; set; }
        /// <summary>
        /// Whether font substitution should be used to reduce file size.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "Whether font substitution should be used to reduce file size." )]
        bool FontSubstitute { get; set; }
        /// <summary>
        /// Whether fonts should be embedded rather than referenced.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "Whether fonts should be embedded rather than referenced." )]
        bool FontEmbed { get; set; }
        /// <summary>
        /// Whether embedded fonts should be subset.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "Whether embedded fonts should be subset." )]
        bool FontSubset { get; set; }
        /// <summary>
        /// Whether fonts with restricted licensing should be protected from embedding.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "Whether fonts with restricted licensing should be protected from embedding." )]
        bool FontProtection { get; set; }
        /// <summary>
        /// The quality of compression acceptable for continuous tone images such as JPEGs.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "The quality of compression acceptable for continuous tone images such as JPEGs." )]
        int ImageQuality { get; set; }
        /// <summary>
        /// The maximum amount of time allowed for obtaining a page (ms).
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "The maximum amount of time allowed for obtaining a page (ms)." )]
        int Timeout { get; set; }
        /// <summary>
        /// The minimum number of content items required for a page to be valid.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "The minimum number of content items required for a page to be valid." )]
        int ContentCount { get; set; }
        /// <summary>
        /// The number of times a page should be retried if unavailable or invalid.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "The number of times a page should be retried if unavailable or invalid." )]
        int RetryCount { get; set; }
        /// <summary>
        /// Whether content should be rendered in multipaged format.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "Whether content should be rendered in multipaged format." )]
        bool HideBackground { get; set; }
        /// <summary>
        /// A script to be run after the page is loaded.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "A script to be run after the page is loaded." )]
        string OnLoadScript { get; set; }
        /// <summary>
        /// The request method for URL.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "The request method for URL." )]
        UrlRequestMethodType RequestMethod { get; set; }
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
        /// Whether any proxy servers should re-request items of content.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "Whether any proxy servers should re-request items of content." )]
        bool UseNoCache { get; set; }
        /// <summary>
        /// Whether to improve the support for page-break-inside of avoid.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "Whether to improve the support for page-break-inside of avoid." )]
        bool ImprovePageBreakAvoid { get; set; }
        /// <summary>
        /// Whether to improve the support for page break in table to prevent missing rows.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "Whether to improve the support for page break in table to prevent missing rows." )]
        bool ImprovePageBreakInTable { get; set; }
        /// <summary>
        /// Whether to disable the default background color.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "Whether to disable the default background color." )]
        bool NoDefaultBackground { get; set; }
        /// <summary>
        /// Whether to disable the snap rounding of coordinates and lengths.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "Whether to disable the snap rounding of coordinates and lengths." )]
        bool NoSnapRounding { get; set; }
        /// <summary>
        /// The minimum width to be used for auto-sized pages.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "The minimum width to be used for auto-sized pages." )]
        int InitialWidth { get; set; }
        /// <summary>
        /// The options for new worker processes.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "The options for new worker processes." )]
        XHtmlProcessOptions ProcessOptions { get; }
        /// <summary>
        /// Convert external links to internal links wherever possible.
        /// </summary>
        [Category ( "Operation" )]
        [Description ( "Convert external links to internal links wherever possible." )]
        void LinkPages();
        /// <summary>
        /// Convert external links to internal links.
        /// </summary>
        [Category ( "Operation" )]
        [Description ( "Convert external links to internal links." )]
        int LinkDestinations(System.Collections.Generic.IEnumerable<int> ids);
        /// <summary>
        /// Convert external links to internal links.
        /// </summary>
        [Category ( "Operation" )]
        [Description ( "Convert external links to internal links." )]
        int LinkDestinations(System.Collections.Generic.IEnumerable<int> linkIDs, System.Collections.Generic.IEnumerable<int> destIDs, bool linkPages);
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
        /// Terminates the threads or processes for the HTML Engine.
        /// </summary>
        [Category ( "Operation" )]
        [Description ( "Terminates the threads or processes for the HTML Engine." )]
        int EndTasks(TaskState condition);
    }
}
