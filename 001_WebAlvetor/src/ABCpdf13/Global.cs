using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

namespace WebAlvetor.ABCpdf13 {
    #region Public Cross Platform Non-generated Enums

    ///<summary>The CSS media type to use.</summary>
    [Category("Settings"), Description("The CSS media type to use.")]
    public enum MediaType {
        /// <summary>
        /// Print has no explicit value, so it takes 0 as the first member. That makes it what
        /// default(MediaType) and any uninitialised MediaType field or property hold. Moving
        /// another member above it would change that default.
        /// </summary>
        [Category("Settings")]
        Print,
        /// <summary>
        /// Screen takes the implicit value 1. Any stored or cast integer for this enum depends on
        /// Print staying first and Screen second.
        /// </summary>
        [Category("Settings")]
        Screen
    }

    ///<summary>The method for loading URI/HTML.</summary>
    [Category("Settings"), Description("The method for loading URI/HTML.")]
    public enum PageLoadMethodType {
        ///<summary>Uses the default method.</summary>
        [Category("Settings"), Description("Uses the default method.")]
        Default = 0,
        ///<summary>Uses Moniker and treats input as HTML.</summary>
        [Category("Settings"), Description("Uses Moniker and treats input as HTML.")]
        MonikerForHtml,
        ///<summary>Uses the Navigate method of WebBrowser.</summary>
        [Category("Settings"), Description("Uses the Navigate method of WebBrowser.")]
        WebBrowserNavigate
    }

    ///<summary>The module for obtaining URI/HTML data.</summary>
    [Category("Settings"), Description("The module for obtaining URI/HTML data.")]
    public enum TransferModuleType {
        ///<summary>Uses the default module.</summary>
        [Category("Settings"), Description("Uses the default module.")]
        Default = 0,
        ///<summary>Uses the engine's module.</summary>
        [Category("Settings"), Description("Uses the engine's module.")]
        EngineTransfer,
        ///<summary>Uses System.Net.WebRequest.</summary>
        [Category("Settings"), Description("Uses System.Net.WebRequest.")]
        NetWebRequest,
        ///<summary>Uses System.Net.WebRequest when access by the engine's module has been denied.</summary>
        [Category("Settings"), Description("Uses System.Net.WebRequest when access by the engine's module has been denied.")]
        RetryNetWebRequestOnEngineAccessDenied = 0x21
    }

    ///<summary>LineEndingType Enumeration.</summary>
    [Category("Settings"), Description("LineEndingType Enumeration.")]
    public enum LineEnding {
        ///<summary>No symbol.</summary>
        [Category("Settings"), Description("No symbol.")]
        None,
        ///<summary>A square block.</summary>
        [Category("Settings"), Description("A square block.")]
        Square,
        ///<summary>A filled circle.</summary>
        [Category("Settings"), Description("A filled circle.")]
        Circle,
        ///<summary>A filled diamond.</summary>
        [Category("Settings"), Description("A filled diamond.")]
        Diamond,
        ///<summary>Two lines forming an arrow.</summary>
        [Category("Settings"), Description("Two lines forming an arrow.")]
        OpenArrow,
        ///<summary>A triangular arrow.</summary>
        [Category("Settings"), Description("A triangular arrow.")]
        ClosedArrow,
        ///<summary>A perpendicular line</summary>
        [Category("Settings"), Description("A perpendicular line")]
        Butt,
        ///<summary>A longer perpendicular line.</summary>
        [Category("Settings"), Description("A longer perpendicular line.")]
        BigButt,
        ///<summary>The same as OpenArrow, but pointing backwards rather than forwards.</summary>
        [Category("Settings"), Description("The same as OpenArrow, but pointing backwards rather than forwards.")]
        ReverseOpenArrow,
        ///<summary>The same as ClosedArrow, but pointing backwards rather than forwards.</summary>
        [Category("Settings"), Description("The same as ClosedArrow, but pointing backwards rather than forwards.")]
        ReverseClosedArrow,
        ///<summary>A 30 degree line.</summary>
        [Category("Settings"), Description("A 30 degree line.")]
        Slash,
        ///<summary>A barbed arrowhead.</summary>
        [Category("Settings"), Description("A barbed arrowhead.")]
        Arrowhead
    }

    ///<summary>Raster Smoothing.</summary>
    [Category("Settings"), Description("Raster Smoothing.")]
    public enum RasterSmoothing {
        ///<summary>Specifies the default algorithm.</summary>
        [Category("Settings"), Description("Specifies the default algorithm.")]
        Default,
        ///<summary>Specifies no anti-aliasing.</summary>
        [Category("Settings"), Description("Specifies no anti-aliasing.")]
        Alias,
        ///<summary>Specifies anti-aliasing.</summary>
        [Category("Settings"), Description("Specifies anti-aliasing.")]
        AntiAlias
    }

    ///<summary>LanguageType Enumeration.</summary>
    [Category("Settings"), Description("LanguageType Enumeration.")]
    public enum LanguageType {
        ///<summary>Latin - the default and most efficient encoding for Western languages.</summary>
        [Category("Settings"), Description("Latin - the default and most efficient encoding for Western languages.")]
        Latin,
        ///<summary>Unicode - the setting you will most often want to use when embedding foreign character sets.</summary>
        [Category("Settings"), Description("Unicode - the setting you will most often want to use when embedding foreign character sets.")]
        Unicode,
        ///<summary>Korean.</summary>
        [Category("Settings"), Description("Korean.")]
        Korean,
        ///<summary>Japanese.</summary>
        [Category("Settings"), Description("Japanese.")]
        Japanese,
        ///<summary>Simplified Chinese.</summary>
        [Category("Settings"), Description("Simplified Chinese.")]
        ChineseS,
        ///<summary>Traditional Chinese.</summary>
        [Category("Settings"), Description("Traditional Chinese.")]
        ChineseT
    }

    /// <summary>
    /// Unlike the enums around it, LicenseType has no Category or Description attributes and no XML
    /// summary. It will show without a description wherever those attributes are read. All four
    /// members take implicit values in declaration order, 0 to 3. Reordering or inserting a member
    /// renumbers every later member, which changes the meaning of any value already stored or
    /// compared as an integer.
    /// </summary>
    public enum LicenseType {
        /// <summary>
        /// None is 0, so default(LicenseType) and any unassigned LicenseType field read as None.
        /// </summary>
        None,
        /// <summary>
        /// TimePeriod takes the implicit value 1.
        /// </summary>
        TimePeriod,
        /// <summary>
        /// Standard takes the implicit value 2.
        /// </summary>
        Standard,
        /// <summary>
        /// Professional takes the implicit value 3. It is the last member, so a new member added
        /// after it would take 4 without shifting the existing values.
        /// </summary>
        Professional
    }

    ///<summary>The module used for read operations.</summary>
    [Category("Settings"), Description("The module used for read operations.")]
    public enum ReadModuleType {
        ///<summary>A default set of modules.</summary>
        [Category("Settings"), Description("A default set of modules.")]
        Default = 0,
        ///<summary>The SWF vector module.</summary>
        [Category("Settings"), Description("The SWF vector module.")]
        SwfVector = 1,
        ///<summary>The XPS module.</summary>
        [Category("Settings"), Description("The XPS module.")]
        Xps = 2,
        ///<summary>The XPS module with the XPS printer driver.</summary>
        [Category("Settings"), Description("The XPS module with the XPS printer driver.")]
        XpsAny = 3,
        ///<summary>The OpenOffice.org PDF conversion.</summary>
        [Category("Settings"), Description("The OpenOffice.org PDF conversion.")]
        OpenOffice = 4,
        ///<summary>The PDF read module.</summary>
        [Category("Settings"), Description("The PDF read module.")]
        Pdf = 5,
        ///<summary>The SVG vector import module.</summary>
        [Category("Settings"), Description("The SVG vector import module.")]
        Svg = 6,
        ///<summary>The EPS vector import module.</summary>
        [Category("Settings"), Description("The EPS vector import module.")]
        Eps = 7,
        ///<summary>The base raster image import module.</summary>
        [Category("Settings"), Description("The base raster image import module.")]
        BasicImage = 8,
        ///<summary>The tiff import module.</summary>
        [Category("Settings"), Description("The tiff import module.")]
        Tiff = 9,
        ///<summary>The Photoshop import module.</summary>
        [Category("Settings"), Description("The Photoshop import module.")]
        Photoshop = 13,
        ///<summary>Microsoft Office import module.</summary>
        [Category("Settings"), Description("Microsoft Office import module.")]
        MSOffice = 20,
        ///<summary>WordGlue import module.</summary>
        [Category("Settings"), Description("WordGlue import module.")]
        WordGlue = 21,
        ///<summary>Rich Text Format (RTF) import module.</summary>
        [Category("Settings"), Description("Rich Text Format (RTF) import module.")]
        RichTextFormat = 22,
        ///<summary>JPEG 2000 (JP2 / JPX) import module.</summary>
        [Category("Settings"), Description("JPEG 2000 (JP2 / JPX) import module.")]
        Jpeg2000 = 23,
        ///<summary>EMF and WMF vector import module.</summary>
        [Category("Settings"), Description("EMF and WMF vector import module.")]
        EmfVector = 24,
        ///<summary>Google WebP import module.</summary>
        [Category("Settings"), Description("Google WebP import module.")]
        WebP = 25,
        ///<summary>Portable Graphics Format (PNG) import module.</summary>
        [Category("Settings"), Description("Portable Graphics Format (PNG) import module.")]
        Png = 26,
        ///<summary>Graphics Interchange Format (GIF) import module.</summary>
        [Category("Settings"), Description("Graphics Interchange Format (GIF) import module.")]
        Gif = 27,
        ///<summary>Joint Photographic Expert Group (JPEG) JFIF import module.</summary>
        [Category("Settings"), Description("Joint Photographic Expert Group (JPEG) JFIF import module.")]
        Jpeg = 28,
        ///<summary>Bitmap Image File (BMP) import module.</summary>
        [Category("Settings"), Description("Bitmap Image File (BMP) import module.")]
        Bmp = 29
    }

    ///<summary>The condition of the state of thread or process.</summary>
    [Category("Settings"), Description("The condition of the state of thread or process.")]
    public enum TaskState {
        ///<summary>No thread or process.</summary>
        [Category("Settings"), Description("No thread or process.")]
        None = 0,
        ///<summary>Idle threads or processes.</summary>
        [Category("Settings"), Description("Idle threads or processes.")]
        Idle = 1,
        ///<summary>Threads or processes that are idle or when they become idle.</summary>
        [Category("Settings"), Description("Threads or processes that are idle or when they become idle.")]
        AllWhenBecomeIdle = 2,
        ///<summary>All threads or processes.</summary>
        [Category("Settings"), Description("All threads or processes.")]
        All = 3
    }

    #endregion

    #region WebKit Control

    ///<summary>A helper filter to give only the HtmlOptions supported by the ABCWebKit engine.</summary>
    [Category("Component"), Description("A helper filter to give only the HtmlOptions supported by the ABCWebKit engine.")]
    public interface IHtmlWebKitOptions {
        ///<summary>The width of the virtual browser in pixels.</summary>
        [Category("Settings"), Description("The width of the virtual browser in pixels.")]
        int BrowserWidth { get; set; }
        ///<summary>Whether hyperlinks should be live.</summary>
        [Category("Settings"), Description("Whether hyperlinks should be live.")]
        bool AddLinks { get; set; }
        ///<summary>The CSS media to use.</summary>
        [Category("Settings"), Description("The CSS media to use.")]
        MediaType Media { get; set; }
        ///<summary>Whether to enable JavaScript and VBScript.</summary>
        [Category("Settings"), Description("Whether to enable JavaScript and VBScript.")]
        bool UseScript { get; set; }
        ///<summary>Whether to hide background graphics on a page.</summary>
        [Category("Settings"), Description("Whether to hide background graphics on a page.")]
        bool HideBackground { get; set; }
        ///<summary>The maximum amount of time allowed for obtaining a page (ms).</summary>
        [Category("Settings"), Description("The maximum amount of time allowed for obtaining a page (ms).")]
        int Timeout { get; set; }
        ///<summary>The number of times a page should be retried if unavailable or invalid.</summary>
        [Category("Settings"), Description("The number of times a page should be retried if unavailable or invalid.")]
		int RetryCount { get; set; }
        ///<summary>The maximum amount of time to wait for repaints when using RepaintDelay (ms).</summary>
        [Category("Settings"), Description("The maximum amount of time to wait for repaints when using RepaintDelay (ms).")]
		int RepaintTimeout { get; set; }
        ///<summary>A script to be run after the page is loaded.</summary>
        [Category("Settings"), Description("A script to be run after the page is loaded.")]
        string OnLoadScript { get; set; }

        ///<summary>Convert external links to internal links wherever possible.</summary>
        [Category("Operation"), Description("Convert external links to internal links wherever possible.")]
		void LinkPages();

        ///<summary>Retrieves the HTTP status code.</summary>
        [Category("Operation"), Description("Retrieves the HTTP status code.")]
		int GetHttpStatusCode(int id);
        ///<summary>The options for new worker processes.</summary>
        [Category("Settings"), Description("The options for new worker processes.")]
        XHtmlProcessOptions ProcessOptions { get; }
        ///<summary>Terminates the threads or processes for the HTML Engine.</summary>
        [Category("Operation"), Description("Terminates the threads or processes for the HTML Engine.")]
        int EndTasks(TaskState condition);
        ///<summary>The FireShield settings that dynamically determine the file access that should be allowed for HTML conversion.</summary>
        [Category("Settings"), Description("The FireShield settings that dynamically determine the file access that should be allowed for HTML conversion.")]
        XHtmlFireShield FireShield { get; }
    }

    #endregion

    #region Gecko Control

    ///<summary>A helper filter to give only the HtmlOptions supported by Gecko HTML engine.</summary>
    [Category("Component"), Description("helper filter to give only the HtmlOptions supported by Gecko HTML engine.")]
    public interface IHtmlGeckoOptions {
        ///<summary>Gets the version of the Gecko engine.</summary>
        [Category("Settings"), Description("Gets the version of the Gecko engine.")]
		Version GetGeckoVersion();
        ///<summary>The width of the virtual browser in pixels.</summary>
        [Category("Settings"), Description("The width of the virtual browser in pixels.")]
        int BrowserWidth { get; set; }

        ///<summary>A user name to be used for authentication.</summary>
        [Category("Settings"), Description("A user name to be used for authentication.")]
        string LogonName { get; set; }
        ///<summary>A password to be used for authentication.</summary>
        [Category("Settings"), Description("A password to be used for authentication.")]
        string LogonPassword { get; set; }

        ///<summary>Whether hyperlinks should be live.</summary>
        [Category("Settings"), Description("Whether hyperlinks should be live.")]
        bool AddLinks { get; set; }
        ///<summary>Whether form fields should be live.</summary>
        [Category("Settings"), Description("Whether form fields should be live.")]
		bool AddForms { get; set; }
        ///<summary>Whether movies and other active content should be live.</summary>
        [Category("Settings"), Description("Whether movies and other active content should be live.")]
        bool AddMovies { get; set; }
        ///<summary>Whether the location of certain tags should be noted.</summary>
        [Category("Settings"), Description("Whether the location of certain tags should be noted.")]
		bool AddTags { get; set; }

        ///<summary>Whether the values of form elements, except radio buttons, with the same name are distinct.</summary>
        [Category("Settings"), Description("Whether the values of form elements, except radio buttons, with the same name are distinct.")]
		bool MakeFieldNamesUnique { get; set; }
        ///<summary>Whether font substitution should be used to reduce file size.</summary>
        [Category("Settings"), Description("Whether font substitution should be used to reduce file size.")]
		bool FontSubstitute { get; set; }
        ///<summary>Whether fonts should be embedded rather than referenced.</summary>
        [Category("Settings"), Description("Whether fonts should be embedded rather than referenced.")]
        bool FontEmbed { get; set; }
        ///<summary>Whether embedded fonts should be subset.</summary>
        [Category("Settings"), Description("Whether embedded fonts should be subset.")]
        bool FontSubset { get; set; }
        ///<summary>Whether fonts with restricted licensing should be protected from embedding.</summary>
        [Category("Settings"), Description("Whether fonts with restricted licensing should be protected from embedding.")]
        bool FontProtection { get; set; }

        ///<summary>The quality of compression acceptable for continuous tone images such as JPEGs.</summary>
        [Category("Settings"), Description("The quality of compression acceptable for continuous tone images such as JPEGs.")]
        int ImageQuality { get; set; }
        ///<summary>The maximum amount of time allowed for obtaining a page (ms).</summary>
        [Category("Settings"), Description("The maximum amount of time allowed for obtaining a page (ms).")]
        int Timeout { get; set; }

        ///<summary>The minimum number of content items required for a page to be valid.</summary>
        [Category("Settings"), Description("The minimum number of content items required for a page to be valid.")]
		int ContentCount { get; set; }
        ///<summary>The number of times a page should be retried if unavailable or invalid.</summary>
        [Category("Settings"), Description("The number of times a page should be retried if unavailable or invalid.")]
		int RetryCount { get; set; }

        ///<summary>Whether content should be rendered in multipaged format.</summary>
        [Category("Settings"), Description("Whether content should be rendered in multipaged format.")]
        bool HideBackground { get; set; }
        ///<summary>A script to be run after the page is loaded.</summary>
        [Category("Settings"), Description("A script to be run after the page is loaded.")]
        string OnLoadScript { get; set; }
        ///<summary>The request method for URL.</summary>
        [Category("Settings"), Description("The request method for URL.")]
		UrlRequestMethodType RequestMethod { get; set; }
        ///<summary>The CSS media to use.</summary>
        [Category("Settings"), Description("The CSS media to use.")]
        MediaType Media { get; set; }
        ///<summary>Whether to enable JavaScript and VBScript.</summary>
        [Category("Settings"), Description("Whether to enable JavaScript and VBScript.")]
        bool UseScript { get; set; }
        ///<summary>Whether any proxy servers should re-request items of content.</summary>
        [Category("Settings"), Description("Whether any proxy servers should re-request items of content.")]
        bool UseNoCache { get; set; }
        ///<summary>Whether to improve the support for page-break-inside of avoid.</summary>
        [Category("Settings"), Description("Whether to improve the support for page-break-inside of avoid.")]
        bool ImprovePageBreakAvoid { get; set; }
        ///<summary>Whether to improve the support for page break in table to prevent missing rows.</summary>
        [Category("Settings"), Description("Whether to improve the support for page break in table to prevent missing rows.")]
        bool ImprovePageBreakInTable { get; set; }
        ///<summary>Whether to disable the default background color.</summary>
        [Category("Settings"), Description("Whether to disable the default background color.")]
        bool NoDefaultBackground { get; set; }
        ///<summary>Whether to disable the snap rounding of coordinates and lengths.</summary>
        [Category("Settings"), Description("Whether to disable the snap rounding of coordinates and lengths.")]
        bool NoSnapRounding { get; set; }
        ///<summary>The minimum width to be used for auto-sized pages.</summary>
        [Category("Settings"), Description("The minimum width to be used for auto-sized pages.")]
        int InitialWidth { get; set; }
        ///<summary>The options for new worker processes.</summary>
        [Category("Settings"), Description("The options for new worker processes.")]
        XHtmlProcessOptions ProcessOptions { get; }

        ///<summary>Convert external links to internal links wherever possible.</summary>
        [Category("Operation"), Description("Convert external links to internal links wherever possible.")]
		void LinkPages();
        ///<summary>Convert external links to internal links.</summary>
        [Category("Operation"), Description("Convert external links to internal links.")]
		int LinkDestinations(System.Collections.Generic.IEnumerable<int> ids);
        ///<summary>Convert external links to internal links.</summary>
        [Category("Operation"), Description("Convert external links to internal links.")]
		int LinkDestinations(System.Collections.Generic.IEnumerable<int> linkIDs, System.Collections.Generic.IEnumerable<int> destIDs, bool linkPages);

        ///<summary>Gets an array of the HTML IDs of tagged visible items.</summary>
        [Category("Operation"), Description("Gets an array of the HTML IDs of tagged visible items.")]
		string[] GetTagIDs(int id);
        ///<summary>Gets an array of the locations of tagged visible items.</summary>
        [Category("Operation"), Description("Gets an array of the locations of tagged visible items.")]
		XRect[] GetTagRects(int id);
        ///<summary>Gets an array of the locations of tagged visible items before Doc.Transform is applied.</summary>
        [Category("Operation"), Description("Gets an array of the locations of tagged visible items before Doc.Transform is applied.")]
		XRect[] GetTagUntransformedRects(int id);

        ///<summary>Retrieves the HTTP status code.</summary>
        [Category("Operation"), Description("Retrieves the HTTP status code.")]
		int GetHttpStatusCode(int id);
        ///<summary>Retrieves the client side onload script return value.</summary>
        [Category("Operation"), Description("Retrieves the client side onload script return value.")]
		string GetScriptReturn(int id);

        ///<summary>Terminates the threads or processes for the HTML Engine.</summary>
        [Category("Operation"), Description("Terminates the threads or processes for the HTML Engine.")]
        int EndTasks(TaskState condition);
    }

    #endregion

    #region MSHtml Control

    ///<summary>A helper filter to give only the HtmlOptions supported by Internet Explorer HTML engine.</summary>
    [Category("Component"), Description("A helper filter to give only the HtmlOptions supported by Internet Explorer HTML engine.")]
    public interface IHtmlMSHtmlOptions {
        ///<summary>The width of the virtual browser in pixels.</summary>
        [Category("Settings"), Description("The width of the virtual browser in pixels.")]
        int BrowserWidth { get; set; }

        ///<summary>A user name to be used for authentication.</summary>
        [Category("Settings"), Description("A user name to be used for authentication.")]
        string LogonName { get; set; }
        ///<summary>A password to be used for authentication.</summary>
        [Category("Settings"), Description("A password to be used for authentication.")]
        string LogonPassword { get; set; }

        ///<summary>Whether hyperlinks should be live.</summary>
        [Category("Settings"), Description("Whether hyperlinks should be live.")]
        bool AddLinks { get; set; }
        ///<summary>Whether form fields should be live.</summary>
        [Category("Settings"), Description("Whether form fields should be live.")]
		bool AddForms { get; set; }
        ///<summary>Whether movies and other active content should be live.</summary>
        [Category("Settings"), Description("Whether movies and other active content should be live.")]
        bool AddMovies { get; set; }
        ///<summary>Whether the location of certain tags should be noted.</summary>
        [Category("Settings"), Description("Whether the location of certain tags should be noted.")]
		bool AddTags { get; set; }
        ///<summary>Whether hyperlinks with targets should be allowed to open in a new browser window.</summary>
        [Category("Settings"), Description("Whether hyperlinks with targets should be allowed to open in a new browser window.")]
		bool TargetLinks { get; set; }

        ///<summary>Whether the values of form elements, except radio buttons, with the same name are distinct.</summary>
        [Category("Settings"), Description("Whether the values of form elements, except radio buttons, with the same name are distinct.")]
		bool MakeFieldNamesUnique { get; set; }
        ///<summary>Whether font substitution should be used to reduce file size.</summary>
        [Category("Settings"), Description("Whether font substitution should be used to reduce file size.")]
		bool FontSubstitute { get; set; }
        ///<summary>Whether fonts should be embedded rather than referenced.</summary>
        [Category("Settings"), Description("Whether fonts should be embedded rather than referenced.")]
        bool FontEmbed { get; set; }
        ///<summary>Whether embedded fonts should be subset.</summary>
        [Category("Settings"), Description("Whether embedded fonts should be subset.")]
        bool FontSubset { get; set; }
        ///<summary>Whether fonts with restricted licensing should be protected from embedding.</summary>
        [Category("Settings"), Description("Whether fonts with restricted licensing should be protected from embedding.")]
        bool FontProtection { get; set; }

        ///<summary>The quality of compression acceptable for continuous tone images such as JPEGs.</summary>
        [Category("Settings"), Description("The quality of compression acceptable for continuous tone images such as JPEGs.")]
        int ImageQuality { get; set; }
        ///<summary>The maximum amount of time allowed for obtaining a page (ms).</summary>
        [Category("Settings"), Description("The maximum amount of time allowed for obtaining a page (ms).")]
        int Timeout { get; set; }

        ///<summary>The minimum number of content items required for a page to be valid.</summary>
        [Category("Settings"), Description("The minimum number of content items required for a page to be valid.")]
		int ContentCount { get; set; }
        ///<summary>The number of times a page should be retried if unavailable or invalid.</summary>
        [Category("Settings"), Description("The number of times a page should be retried if unavailable or invalid.")]
		int RetryCount { get; set; }

        ///<summary>Whether content should be rendered in multipaged format.</summary>
        [Category("Settings"), Description("Whether content should be rendered in multipaged format.")]
        bool Paged { get; set; }
        ///<summary>Whether content should be rendered in multipaged format.</summary>
        [Category("Settings"), Description("Whether content should be rendered in multipaged format.")]
        bool HideBackground { get; set; }
        ///<summary>Additional HTTP headers to send in the request.</summary>
        [Category("Settings"), Description("Additional HTTP headers to send in the request.")]
        string HttpAdditionalHeaders { get; set; }
        ///<summary>The user-agent string.</summary>
        [Category("Settings"), Description("The user-agent string.")]
		string UserAgent { get; set; }
        ///<summary>A script to be run after the page is loaded.</summary>
        [Category("Settings"), Description("A script to be run after the page is loaded.")]
        string OnLoadScript { get; set; }
        ///<summary>The request method for URL.</summary>
        [Category("Settings"), Description("The request method for URL.")]
		UrlRequestMethodType RequestMethod { get; set; }
        ///<summary>Whether to disable automatic cookies.</summary>
        [Category("Settings"), Description("Whether to disable automatic cookies.")]
        bool NoCookie { get; set; }
        ///<summary>Whether to reload page.</summary>
        [Category("Settings"), Description("Whether to reload page.")]
		bool ReloadPage { get; set; }
        ///<summary>The conditions under which to coerce a vector output.</summary>
        [Category("Settings"), Description("The conditions under which to coerce a vector output.")]
        HtmlRenderConditions CoerceVector { get; set; }
        ///<summary>The conditions under which to disable vector-output coercion.</summary>
        [Category("Settings"), Description("The conditions under which to disable vector-output coercion.")]
        HtmlRenderConditions DisableVectorCoercion { get; set; }
        ///<summary>Whether to host a WebBrowser control.</summary>
        [Category("Settings"), Description("Whether to host a WebBrowser control.")]
        bool HostWebBrowser { get; set; }
        ///<summary>Whether to deactivate the WebBrowser.</summary>
        [Category("Settings"), Description("Whether to deactivate the WebBrowser.")]
        bool DeactivateWebBrowser { get; set; }
        ///<summary>The method for loading URI/HTML.</summary>
        [Category("Settings"), Description("The method for loading URI/HTML.")]
		PageLoadMethodType PageLoadMethod { get; set; }
        ///<summary>The module for obtaining URI/HTML data.</summary>
        [Category("Settings"), Description("The module for obtaining URI/HTML data.")]
		TransferModuleType TransferModule { get; set; }
        ///<summary>Whether to enable JavaScript and VBScript.</summary>
        [Category("Settings"), Description("Whether to enable JavaScript and VBScript.")]
        bool UseScript { get; set; }
        ///<summary>Whether to enable ActiveX.</summary>
        [Category("Settings"), Description("Whether to enable ActiveX.")]
        bool UseActiveX { get; set; }
        ///<summary>Whether to enable Java.</summary>
        [Category("Settings"), Description("Whether to enable Java.")]
        bool UseJava { get; set; }
        ///<summary>Whether to enable Video.</summary>
        [Category("Settings"), Description("Whether to enable Video.")]
        bool UseVideo { get; set; }
        ///<summary>Whether to resynchronize page.</summary>
        [Category("Settings"), Description("Whether to resynchronize page.")]
        bool UseResync { get; set; }
        ///<summary>Whether any proxy servers should re-request items of content.</summary>
        [Category("Settings"), Description("Whether any proxy servers should re-request items of content.")]
        bool UseNoCache { get; set; }
        ///<summary>Whether to use theme.</summary>
        [Category("Settings"), Description("Whether to use theme.")]
        bool UseTheme { get; }
        ///<summary>Whether not to use theme.</summary>
        [Category("Settings"), Description("Whether not to use theme.")]
        bool NoTheme { get; }
        ///<summary>Whether the page cache should be searched first.</summary>
        [Category("Settings"), Description("Whether the page cache should be searched first.")]
        bool PageCacheEnabled { get; set; }
        ///<summary>The length of time that pages can be held in the cache (ms).</summary>
        [Category("Settings"), Description("The length of time that pages can be held in the cache (ms).")]
        int PageCacheExpiry { get; set; }
        ///<summary>The number of pages that can be held in the cache.</summary>
        [Category("Settings"), Description("The number of pages that can be held in the cache.")]
        int PageCacheSize { get; set; }
        ///<summary>The maximum size at which an image may be regarded as atomic.</summary>
        [Category("Settings"), Description("The maximum size at which an image may be regarded as atomic.")]
        int MaxAtomicImageSize { get; set; }
        ///<summary>Whether HTML pages are marked up before conversion to PDF.</summary>
        [Category("Settings"), Description("Whether HTML pages are marked up before conversion to PDF.")]
        bool DoMarkup { get; set; }
        ///<summary>Whether HTML layout is checked and adjusted for optimal output to PDF.</summary>
        [Category("Settings"), Description("Whether HTML layout is checked and adjusted for optimal output to PDF.")]
        bool AdjustLayout { get; set; }
        ///<summary>Whether to automatically clip redundant content at the end of the page.</summary>
        [Category("Settings"), Description("Whether to automatically clip redundant content at the end of the page.")]
		bool AutoTruncate { get; set; }
        ///<summary>The minimum width to be used for auto-sized pages.</summary>
        [Category("Settings"), Description("The minimum width to be used for auto-sized pages.")]
        int InitialWidth { get; set; }
        ///<summary>The percentage of the current drawing area in which HTML breaks can occur.</summary>
        [Category("Settings"), Description("The percentage of the current drawing area in which HTML breaks can occur.")]
        int BreakZoneSize { get; set; }
        ///<summary>The page break logic for HTML.</summary>
        [Category("Settings"), Description("The page break logic for HTML.")]
		HtmlBreakMethodType BreakMethod { get; set; }
        ///<summary>The options for new worker processes.</summary>
        [Category("Settings"), Description("The options for new worker processes.")]
        XHtmlProcessOptions ProcessOptions { get; }
        ///<summary>The delegate called during HTML rendering.</summary>
        [Category("Settings"), Description("The delegate called during HTML rendering.")]
		HtmlCallback HtmlCallback { get; set; }
        ///<summary>The delegate called during HTML rendering.</summary>
        [Category("Settings"), Description("The delegate called during HTML rendering.")]
		HtmlEmbedCallback HtmlEmbedCallback { get; set; }

        ///<summary>Sets whether to use theme or not.</summary>
        [Category("Settings"), Description("Sets whether to use theme or not.")]
        void SetTheme(bool useTheme);
        ///<summary>Sets whether to use theme or not.</summary>
        [Category("Settings"), Description("Sets whether to use theme or not.")]
        void SetTheme(bool useTheme, bool noTheme);

        ///<summary>Clear all items from the page cache.</summary>
        [Category("Operation"), Description("Clear all items from the page cache.")]
		void PageCacheClear();
        ///<summary>Clear all expired items from the page cache.</summary>
        [Category("Operation"), Description("Clear all expired items from the page cache.")]
		void PageCachePurge();

        ///<summary>Convert external links to internal links wherever possible.</summary>
        [Category("Operation"), Description("Convert external links to internal links wherever possible.")]
		void LinkPages();
        ///<summary>Convert external links to internal links.</summary>
        [Category("Operation"), Description("Convert external links to internal links.")]
		int LinkDestinations(System.Collections.Generic.IEnumerable<int> ids);
        ///<summary>Convert external links to internal links.</summary>
        [Category("Operation"), Description("Convert external links to internal links.")]
		int LinkDestinations(System.Collections.Generic.IEnumerable<int> linkIDs, System.Collections.Generic.IEnumerable<int> destIDs, bool linkPages);

        ///<summary>Gets an array of the HTML IDs of tagged visible items.</summary>
        [Category("Operation"), Description("Gets an array of the HTML IDs of tagged visible items.")]
		string[] GetTagIDs(int id);
        ///<summary>Gets an array of the locations of tagged visible items.</summary>
        [Category("Operation"), Description("Gets an array of the locations of tagged visible items.")]
		XRect[] GetTagRects(int id);
        ///<summary>Gets an array of the locations of tagged visible items before Doc.Transform is applied.</summary>
        [Category("Operation"), Description("Gets an array of the locations of tagged visible items before Doc.Transform is applied.")]
		XRect[] GetTagUntransformedRects(int id);

        ///<summary>Retrieves the HTTP status code.</summary>
        [Category("Operation"), Description("Retrieves the HTTP status code.")]
		int GetHttpStatusCode(int id);
        ///<summary>Retrieves the client side onload script return value.</summary>
        [Category("Operation"), Description("Retrieves the client side onload script return value.")]
		string GetScriptReturn(int id);
    }

    #endregion
}
