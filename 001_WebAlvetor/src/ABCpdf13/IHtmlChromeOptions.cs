using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Atoms;

namespace WebAlvetor.ABCpdf13 {
    #region IHtmlChromeOptions
    /// <summary>
    /// A helper filter to give only the HtmlOptions supported by the ABCChrome engine. Doc.HtmlOptions.CurrentEngineType should be set and considered to determine whether an HtmlOptions instance is using the ABCChrome engine (currently EngineType.Chrome65 or EngineType.Chrome86). The properties and methods available from here will then match the HtmlOptions used with that engine and definitively tell you which properties are supported.
    /// </summary>
    [Category("Component")]
    [Description("A helper filter to give only the HtmlOptions supported by the ABCChrome engine.")]
    public interface IHtmlChromeOptions {
        /// <summary>
        /// The minimum width to be used for auto-sized pages. This can be used to encourage the browser to use a sensible window size for an initial render. This is applied prior to BrowserWidth.
        /// </summary>
        [Category("Settings")]
        [Description("The minimum width to be used for auto-sized pages.")]
        int InitialWidth { get; set; }
        /// <summary>
        /// The width of the virtual browser. This is used to specify the width of the virtual screen used during rendering (e.g. for flowing text around screen-sized properties) and will apply even if the resulting text must be resized to fit the destination rectangle. Setting to 0 will cause the engine to auto-size the virtual window appropriately for the content. An explicitly set width will override InitialWidth as well as the other options.
        /// </summary>
        [Category("Settings")]
        [Description("The width of the virtual browser in pixels.")]
        int BrowserWidth { get; set; }
        /// <summary>
        /// The base URL to use for all relative URLs in the page.
        /// </summary>
        [Category("Settings")]
        [Description("The base URL to use for all relative URLs in the page.")]
        string BaseURI { get; set; }
        /// <summary>
        /// Whether hyperlinks should be live.
        /// </summary>
        [Category("Settings")]
        [Description("Whether hyperlinks should be live.")]
        bool AddLinks { get; set; }
        /// <summary>
        /// Whether certificate-related errors when obtaining web content should be ignored, default is true. Will not be overridden by proxy server settings.
        /// </summary>
        [Category("Settings")]
        [Description("Ignores certificate-related errors. Default is true.")]
        bool IgnoreCertificateErrors { get; set; }
        /// <summary>
        /// The CSS media to use. This controls how CSS3 media queries should be resolved and where 'print' and 'screen' should be applied. Default is print.
        /// NB: Not all parts of a page normally hidden on screen are available, so some printouts would be better specified with MediaType.Screen. Also, print previews often select screen rather than print styles by default, despite this being the default for PDF output.
        /// </summary>
        [Category("Settings")]
        [Description("The CSS media to use.")]
        MediaType Media { get; set; }
        /// <summary>
        /// Whether to enable JavaScript and VBScript. Default is false as it is not usually required and has security risks. May not be overridden by proxy server settings.
        /// </summary>
        [Category("Settings")]
        [Description("Whether to enable JavaScript and VBScript.")]
        bool UseScript { get; set; }
        /// <summary>
        /// Whether form fields should be live.
        /// </summary>
        [Category("Settings")]
        [Description("Whether form fields should be live.")]
        bool AddForms { get; set; }
        /// <summary>
        /// Whether the location of certain tags should be noted. This will allow use of Doc.LayerNumber and then Doc.GetTagRects or Doc.GetTagIDs to obtain the location of rendered items after Doc.AddLayer or Doc.AddImageHtml. After such an action, the property returns the tag count.
        /// </summary>
        [Category("Settings")]
        [Description("Whether the location of certain tags should be noted.")]
        bool AddTags { get; set; }
        /// <summary>
        /// Whether HTML id attributes should be tracked to allow internal links to be resolved. Default is to track IDs only if AddLinks is true.
        /// </summary>
        [Category("Settings")]
        [Description("Whether HTML ID attributes should be tracked to allow internal links to be resolved.")]
        bool? AddIDs { get; set; }
        /// <summary>
        /// Whether HTML name attribute should be tracked to allow internal links to be resolved. Default is to track names only if AddLinks is true.
        /// </summary>
        [Category("Settings")]
        [Description("Whether HTML name attributes should be tracked to allow internal links to be resolved.")]
        bool? AddNames { get; set; }
        /// <summary>
        /// Whether or not to hide backgrounds.
        /// </summary>
        [Category("Settings")]
        [Description("Whether to hide background graphics on a page.")]
        bool HideBackground { get; set; }
        /// <summary>
        /// The maximum amount of time allowed for obtaining a page (in milliseconds). Must be between 1 and 300000. Default is 7500.
        /// </summary>
        [Category("Settings")]
        [Description("The maximum amount of time allowed for obtaining a page (ms).")]
        int Timeout { get; set; }
        /// <summary>
        /// Sets how many times a page should be retried if unavailable or invalid. Only the Chrome86 engine supports this. Ignored by others. Default is 2.
        /// </summary>
        [Category("Settings")]
        [Description("The number of times a page should be retried if unavailable or invalid.")]
        int RetryCount { get; set; }
        /// <summary>
        /// The maximum time interval that the engine will wait for a paint event for the page prior to assuming the page has finished rendering. Must normally be between 1 and 5000. 0 gives default behavior. -1 disables. Default is 0 for MSHtml, 500 for Chrome engines, 2000 for Gecko, -1 for WebKit. This can be a useful way to allow readjustment after a script or to wait for dynamic pages as well as images to finish loading, particularly with slow connections or large images. Other options such as OnLoadScript or Wait rely on the engine to call back, but RepaintDelay relies only on the engine periodically repainting the page.
        /// NB: Currently only supported by three of the engines. The ABCWebKit engine will ignore this, but will wait for repaint events to provide improved performance for pages with no dynamic content that repaint frequently and continually while loading.
        /// NB: MSHtml may sometime receive a wait condition on most recent item loaded in page. Ensure RepaintDelay is shorter than Timeout or do not rely upon reaching Timeout.
        /// </summary>
        [Category("Settings")]
        [Description("The maximum interval to wait.for paint prior to assuming page is rendered (ms).")]
        int RepaintDelay { get; set; }
        /// <summary>
        /// The maximum total time to wait for repaints when using RepaintDelay (in milliseconds). Must be between -1 and 300000. -1 (default) means that the page will take as long as required to finish rendering or until the rendering process terminates, bounded above by Timeout. Default is -1.
        /// </summary>
        [Category("Settings")]
        [Description("The maximum amount of time to wait for repaints when using RepaintDelay (ms).")]
        int RepaintTimeout { get; set; }
        /// <summary>
        /// A script to be run after the page is loaded.
        /// </summary>
        [Category("Settings")]
        [Description("A script to be run after the page is loaded.")]
        string OnLoadScript { get; set; }
        /// <summary>
        /// The LinkPages method will convert some links into appropriate internal links where the destination is in the set of pages already loaded.
        /// </summary>
        [Category("Operation")]
        [Description("Convert external links to internal links wherever possible.")]
        void LinkPages();
        /// <summary>
        /// Gets an array of the HTML ids of tagged visible items.
        /// </summary>
        [Category("Operation")]
        [Description("Gets an array of the HTML IDs of tagged visible items.")]
        string[] GetTagIDs(int id);
        /// <summary>
        /// Gets an array of the locations of tagged visible items.
        /// </summary>
        [Category("Operation")]
        [Description("Gets an array of the locations of tagged visible items.")]
        XRect[] GetTagRects(int id);
        /// <summary>
        /// Gets an array of the locations of tagged visible items before Doc.Transform is applied.
        /// </summary>
        [Category("Operation")]
        [Description("Gets an array of the locations of tagged visible items before Doc.Transform is applied.")]
        XRect[] GetTagUntransformedRects(int id);
        /// <summary>
        /// Retrieves the HTTP status code, normally 200 to indicate success.
        /// </summary>
        [Category("Operation")]
        [Description("Retrieves the HTTP status code.")]
        int GetHttpStatusCode(int id);
        /// <summary>
        /// Retrieves the client side onload script return value. The onload script is specified with OnLoadScript property.
        /// </summary>
        [Category("Operation")]
        [Description("Retrieves the client side onload script return value.")]
        string GetScriptReturn(int id);
        /// <summary>
        /// Gets options applied to any new worker processes.
        /// </summary>
        [Category("Settings")]
        [Description("The options for new worker processes.")]
        XHtmlProcessOptions ProcessOptions { get; }
        /// <summary>
        /// Terminates the threads or processes used for the renderer. Use condition to determine whether this should be done immediately even when renders are underway. Returns number of threads terminated or 1 if process terminated.
        /// </summary>
        [Category("Operation")]
        [Description("Terminates the threads or processes for the HTML Engine.")]
        int EndTasks(TaskState condition);
        /// <summary>
        /// Gets the FireShield settings that dynamically determine the file access that should be allowed for HTML conversion.
        /// </summary>
        [Category("Settings")]
        [Description("The FireShield settings that dynamically determine the file access that should be allowed for HTML conversion.")]
        XHtmlFireShield FireShield { get; }
        /// <summary>
        /// Whether a proxy server should be used. This property is false by default as the search for proxy server settings can reduce performance. When true, the default proxy settings are used as per HttpWebRequest.DefaultWebProxy.
        /// </summary>
        [Category("Settings")]
        [Description("Whether a proxy server should be used. This property is false by default as the search for proxy server settings can reduce performance.")]
        bool UseProxyServer { get; set; }
    }
    #endregion
}
