using System;
using System.ComponentModel;
#if ABCPDF_BUILD
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
#endif

#pragma warning disable 1591

namespace WebAlvetor.ABCpdf12
{
  [
  Category("Component"),
  Description("A helper filter to give only the HtmlOptions supported by Internet Explorer HTML engine.")
  ]
  public interface IHtmlMSHtmlOptions {
    [
    Category("Settings"),
    Description("The width of the virtual browser in pixels.")
    ]
    int BrowserWidth{get;set;}
    
    [
    Category("Settings"),
    Description("A user name to be used for authentication.")
    ]
    string LogonName{get;set;}
    
    [
    Category("Settings"),
    Description("A password to be used for authentication.")
    ]
    string LogonPassword{get;set;}
    
    [
    Category("Settings"),
    Description("Whether hyperlinks should be live.")
    ]
    bool AddLinks{get;set;}
    
    [
    Category("Settings"),
    Description("Whether form fields should be live.")
    ]
    bool AddForms{get;set;}
    
    [
    Category("Settings"),
    Description("Whether movies and other active content should be live.")
    ]
    bool AddMovies{get;set;}
    
    [
    Category("Settings"),
    Description("Whether the location of certain tags should be noted.")
    ]
    bool AddTags{get;set;}
    
    [
    Category("Settings"),
    Description("Whether hyperlinks with targets should be allowed to open in a new browser window.")
    ]
    bool TargetLinks{get;set;}
    
    [
    Category("Settings"),
    Description("Whether the values of form elements, except radio buttons, with the same name are distinct.")
    ]
    bool MakeFieldNamesUnique{get;set;}
    
    [
    Category("Settings"),
    Description("Whether font substitution should be used to reduce file size.")
    ]
    bool FontSubstitute{get;set;}
    
    [
    Category("Settings"),
    Description("Whether fonts should be embedded rather than referenced.")
    ]
    bool FontEmbed{get;set;}
    
    [
    Category("Settings"),
    Description("Whether embedded fonts should be subset.")
    ]
    bool FontSubset{get;set;}
    
    [
    Category("Settings"),
    Description("Whether fonts with restricted licensing should be protected from embedding.")
    ]
    bool FontProtection{get;set;}
    
    [
    Category("Settings"),
    Description("The quality of compression acceptable for continuous tone images such as JPEGs.")
    ]
    int ImageQuality{get;set;}
    
    [
    Category("Settings"),
    Description("The maximum amount of time allowed for obtaining a page (ms).")
    ]
    int Timeout{get;set;}
    
    [
    Category("Settings"),
    Description("The minimum number of content items required for a page to be valid.")
    ]
    int ContentCount{get;set;}
    
    [
    Category("Settings"),
    Description("The number of times a page should be retried if unavailable or invalid.")
    ]
    int RetryCount{get;set;}
    
    [
    Category("Settings"),
    Description("Whether content should be rendered in multipaged format.")
    ]
    bool Paged{get;set;}
    
    [
    Category("Settings"),
    Description("Whether content should be rendered in multipaged format.")
    ]
    bool HideBackground{get;set;}
    
    [
    Category("Settings"),
    Description("Additional HTTP headers to send in the request.")
    ]
    string HttpAdditionalHeaders{get;set;}
    
    [
    Category("Settings"),
    Description("The user-agent string.")
    ]
    string UserAgent{get;set;}
    
    [
    Category("Settings"),
    Description("A script to be run after the page is loaded.")
    ]
    string OnLoadScript{get;set;}
    
    [
    Category("Settings"),
    Description("The request method for URL.")
    ]
    UrlRequestMethodType RequestMethod{get;set;}
    
    [
    Category("Settings"),
    Description("Whether to disable automatic cookies.")
    ]
    bool NoCookie{get;set;}
    
    [
    Category("Settings"),
    Description("Whether to reload page.")
    ]
    bool ReloadPage{get;set;}
    
    [
    Category("Settings"),
    Description("The conditions under which to coerce a vector output.")
    ]
    HtmlRenderConditions CoerceVector{get;set;}
    
    [
    Category("Settings"),
    Description("The conditions under which to disable vector-output coercion.")
    ]
    HtmlRenderConditions DisableVectorCoercion{get;set;}
    
    [
    Category("Settings"),
    Description("Whether to host a WebBrowser control.")
    ]
    bool HostWebBrowser{get;set;}
    
    [
    Category("Settings"),
    Description("Whether to deactivate the WebBrowser.")
    ]
    bool DeactivateWebBrowser{get;set;}
    
    [
    Category("Settings"),
    Description("The method for loading URI/HTML.")
    ]
    PageLoadMethodType PageLoadMethod{get;set;}
    
    [
    Category("Settings"),
    Description("The module for obtaining URI/HTML data.")
    ]
    TransferModuleType TransferModule{get;set;}
    
    [
    Category("Settings"),
    Description("Whether to enable JavaScript and VBScript.")
    ]
    bool UseScript{get;set;}
    
    [
    Category("Settings"),
    Description("Whether to enable ActiveX.")
    ]
    bool UseActiveX{get;set;}
    
    [
    Category("Settings"),
    Description("Whether to enable Java.")
    ]
    bool UseJava{get;set;}
    
    [
    Category("Settings"),
    Description("Whether to enable Video.")
    ]
    bool UseVideo{get;set;}
    
    [
    Category("Settings"),
    Description("Whether to resynchronize page.")
    ]
    bool UseResync{get;set;}
    
    [
    Category("Settings"),
    Description("Whether any proxy servers should re-request items of content.")
    ]
    bool UseNoCache{get;set;}
    
    [
    Category("Settings"),
    Description("Whether to use theme.")
    ]
    bool UseTheme{get;}
    
    [
    Category("Settings"),
    Description("Whether not to use theme.")
    ]
    bool NoTheme{get;}
    
    [
    Category("Settings"),
    Description("Whether the page cache should be searched first.")
    ]
    bool PageCacheEnabled{get;set;}
    
    [
    Category("Settings"),
    Description("The length of time that pages can be held in the cache (ms).")
    ]
    int PageCacheExpiry{get;set;}
    
    [
    Category("Settings"),
    Description("The number of pages that can be held in the cache.")
    ]
    int PageCacheSize{get;set;}
    
    [
    Category("Settings"),
    Description("The maximum size at which an image may be regarded as atomic.")
    ]
    int MaxAtomicImageSize{get;set;}

    [
    Category("Settings"),
    Description("Whether HTML pages are marked up before conversion to PDF.")
    ]
    bool DoMarkup{get;set;}
    
    [
    Category("Settings"),
    Description("Whether HTML layout is checked and adjusted for optimal output to PDF.")
    ]
    bool AdjustLayout{get;set;}
    
    [
    Category("Settings"),
    Description("Whether to automatically clip redundant content at the end of the page.")
    ]
    bool AutoTruncate{get;set;}

    [
    Category("Settings"),
    Description("The minimum width to be used for auto-sized pages.")
    ]
    int InitialWidth{get;set;}
		
    [
    Category("Settings"),
    Description("The percentage of the current drawing area in which HTML breaks can occur.")
    ]
    int BreakZoneSize{get;set;}

    [
    Category("Settings"),
    Description("The page break logic for HTML.")
    ]
    HtmlBreakMethodType BreakMethod{get;set;}
    
    [
    Category("Settings"),
    Description("The options for new worker processes.")
    ]
    XHtmlProcessOptions ProcessOptions{get;}

    [
    Category("Settings"),
    Description("The delegate called during HTML rendering.")
    ]
    HtmlCallback HtmlCallback{get;set;}
    
    [
    Category("Settings"),
    Description("The delegate called during HTML rendering.")
    ]
    HtmlEmbedCallback HtmlEmbedCallback{get;set;}
    
    [
    Category("Settings"),
    Description("Sets whether to use theme or not.")
    ]
    void SetTheme(bool useTheme);
    
    [
    Category("Settings"),
    Description("Sets whether to use theme or not.")
    ]
    void SetTheme(bool useTheme, bool noTheme);
    
    [
	  Category("Operation"),
	  Description("Clear all items from the page cache.")
	  ]
    void PageCacheClear();
    
    [
	  Category("Operation"),
	  Description("Clear all expired items from the page cache.")
	  ]
    void PageCachePurge();

    [
	  Category("Operation"),
	  Description("Convert external links to internal links wherever possible.")
	  ]
    void LinkPages();

    [
	  Category("Operation"),
	  Description("Convert external links to internal links.")
	  ]
    int LinkDestinations(System.Collections.Generic.IEnumerable<int> ids);
    
    [
	  Category("Operation"),
	  Description("Convert external links to internal links.")
	  ]
    int LinkDestinations(System.Collections.Generic.IEnumerable<int> linkIDs, System.Collections.Generic.IEnumerable<int> destIDs, bool linkPages);

    [
	  Category("Operation"),
	  Description("Gets an array of the HTML IDs of tagged visible items.")
	  ]
    string[] GetTagIDs(int id);

    [
	  Category("Operation"),
	  Description("Gets an array of the locations of tagged visible items.")
	  ]
    XRect[] GetTagRects(int id);
    
    [
	  Category("Operation"),
	  Description("Gets an array of the locations of tagged visible items before Doc.Transform is applied.")
	  ]
    XRect[] GetTagUntransformedRects(int id);

    [
	  Category("Operation"),
	  Description("Retrieves the HTTP status code.")
	  ]
    int GetHttpStatusCode(int id);
    
    [
	  Category("Operation"),
	  Description("Retrieves the client side onload script return value.")
	  ]
    string GetScriptReturn(int id);
  }
}
