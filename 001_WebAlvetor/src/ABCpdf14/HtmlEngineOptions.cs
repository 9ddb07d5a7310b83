/*
 * Declares engine-specific views over one set of HTML conversion options, plus several small enums
 * that those options and related drawing settings use. Each of the four interfaces lists the
 * members one rendering engine accepts, so code written against one of them cannot reach members
 * outside that list. One class can implement all four, and a single public property such as
 * AllowedSchemes or Timeout then satisfies every interface that declares it with the same
 * signature. Nothing here holds state or needs a call order. The Category and Description
 * attributes from System.ComponentModel are metadata that reflection or TypeDescriptor-based tools
 * can read, and they change no behaviour.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Linq;
using System.Security;
using System.Security.Permissions;
using System.Collections;
using System.Collections.Generic;
using System.IO.Packaging;
using System.Windows.Media;

#pragma warning disable IDE0079
#pragma warning disable IDE1006
#pragma warning disable IDE0011
#pragma warning disable IDE0036
#pragma warning disable IDE0044
#pragma warning disable IDE0063
#pragma warning disable IDE0060
#pragma warning disable IDE0057
#pragma warning disable IDE0059
#pragma warning disable CA1069

namespace WebAlvetor.ABCpdf14
{
	/// <summary>
	/// Backed by int with explicit numbers, so casting a member to int or persisting it gives the
	/// listed value whatever the declaration order. An unassigned field of this type reads as None,
	/// because default(LicenseType) is 0.
	/// </summary>
	public enum LicenseType : int
	{
		None = 0,
		TimePeriod = 1,
		Standard = 2,
		Professional = 3
	}

	/// <summary>
	/// Interface members are implicitly public and abstract, so an implementing class must supply
	/// every one. If it implements another of these views too, a member with the same name and
	/// signature is shared unless it is implemented explicitly.
	/// </summary>
	[Category("Component"), Description("A helper filter to give only the HtmlOptions supported by the ABCChrome engine.")]
	public interface IHtmlChromeOptions
	{
		// XHtml
		[Category("Settings")]
		[Description("The URL schemes which may be used for the page URL and the BaseURI, separated by semicolons.")]
		String AllowedSchemes { get; set; }
		[Category("Settings")]
		[Description("The minimum width to be used for auto-sized pages.")]
		int InitialWidth { get; set; }
		[Category("Settings")]
		[Description("The width of the virtual browser in pixels.")]
		int BrowserWidth { get; set; }
		[Category("Settings")]
		[Description("The base URL to use for all relative URLs in the page.")]
		String BaseURI { get; set; }
		[Category("Settings")]
		[Description("Whether hyperlinks should be live.")]
		bool AddLinks { get; set; }
		/// <summary>
		/// The interface cannot fix a default. A bool field starts as false, so a default of true
		/// has to be assigned by the implementing class.
		/// </summary>
		[Category("Settings")]
		[Description("Ignores certificate-related errors. Default is true.")]
		bool IgnoreCertificateErrors { get; set; }
		[Category("Settings")]
		[Description("The CSS media to use.")]
		MediaType Media { get; set; }
		[Category("Settings")]
		[Description("Whether to enable JavaScript and VBScript.")]
		bool UseScript { get; set; }
		[Category("Settings")]
		[Description("Whether form fields should be live.")]
		bool AddForms { get; set; }
		[Category("Settings")]
		[Description("Whether the location of certain tags should be noted.")]
		bool AddTags { get; set; }

		/// <summary>
		/// AddIDs is nullable, so it can hold a third state besides true and false. What null means
		/// is decided by the implementing class, so check for null before treating it as a plain
		/// bool, for example with AddIDs == true or AddIDs ?? false.
		/// </summary>
		[Category("Settings")]
		[Description("Whether HTML ID attributes should be tracked to allow internal links to be resolved.")]
		bool? AddIDs { get; set; }
		/// <summary>
		/// AddNames is nullable like AddIDs, and the same null handling applies; the two are
		/// declared independently, so one may be null while the other is set.
		/// </summary>
		[Category("Settings")]
		[Description("Whether HTML name attributes should be tracked to allow internal links to be resolved.")]
		bool? AddNames { get; set; }
		[Category("Settings")]
		[Description("Whether to hide background graphics on a page.")]
		bool HideBackground { get; set; }
		/// <summary>
		/// The value is in milliseconds and typed int, so the largest settable value, 2,147,483,647
		/// ms, is about 24.8 days. Negative values compile, and whether they are rejected is up to
		/// the implementation.
		/// </summary>
		[Category("Settings")]
		[Description("The maximum amount of time allowed for obtaining a page (ms).")]
		int Timeout { get; set; }
		[Category("Settings")]
		[Description("The number of times a page should be retried if unavailable or invalid.")]
		int RetryCount { get; set; }
		/// <summary>
		/// RepaintDelay is paired with RepaintTimeout below, whose description refers back to it.
		/// Both are in milliseconds, so keep the units consistent when converting from a TimeSpan,
		/// for example (int)span.TotalMilliseconds.
		/// </summary>
		[Category("Settings")]
		[Description("The maximum interval to wait.for paint prior to assuming page is rendered (ms).")]
		int RepaintDelay { get; set; }
		[Category("Settings")]
		[Description("The maximum amount of time to wait for repaints when using RepaintDelay (ms).")]
		int RepaintTimeout { get; set; }
		[Category("Settings")]
		[Description("A script to be run after the page is loaded.")]
		String OnLoadScript { get; set; }

		/// <summary>
		/// LinkPages takes no arguments and returns nothing, so its effect shows only in state held
		/// by the implementing object or the document it works on.
		/// </summary>
		[Category("Operation")]
		[Description("Convert external links to internal links wherever possible.")]
		void LinkPages();
		/// <summary>
		/// GetTagIDs, GetTagRects and GetTagUntransformedRects all take the same int id, so one id
		/// can be passed to each to query the same rendering. The two rect variants differ only in
		/// whether Doc.Transform has been applied.
		/// </summary>
		[Category("Operation")]
		[Description("Gets an array of the HTML IDs of tagged visible items.")]
		String[] GetTagIDs(int id);
		[Category("Operation")]
		[Description("Gets an array of the locations of tagged visible items.")]
		XRect[] GetTagRects(int id);
		[Category("Operation")]
		[Description("Gets an array of the locations of tagged visible items before Doc.Transform is applied.")]
		XRect[] GetTagUntransformedRects(int id);
		/// <summary>
		/// The result is an int rather than an enum, so codes follow the numeric HTTP status
		/// scheme, for example 200 for success or 404 for not found, and any value can be returned.
		/// </summary>
		[Category("Operation")]
		[Description("Retrieves the HTTP status code.")]
		int GetHttpStatusCode(int id);
		/// <summary>
		/// The script's return value comes back as a String, so a caller that expects a number or
		/// JSON has to parse it and handle a null or empty result.
		/// </summary>
		[Category("Operation")]
		[Description("Retrieves the client side onload script return value.")]
		String GetScriptReturn(int id);

		// XHtmlBase
		[Category("Settings")]
		[Description("The options for new worker processes.")]
		XHtmlProcessOptions ProcessOptions { get; }

		/// <summary>
		/// EndTasks returns an int instead of void; the interface gives no meaning to that number,
		/// so read it from the implementation before relying on it.
		/// </summary>
		[Category("Operation")]
		[Description("Terminates the threads or processes for the HTML Engine.")]
		int EndTasks(TaskState condition);

		/// <summary>
		/// FireShield is get-only, as ProcessOptions above is, so a caller holding this interface
		/// cannot replace the object and can only work with the instance returned.
		/// </summary>
		[Category("Settings")]
		[Description("The FireShield settings that dynamically determine the file access that should be allowed for HTML conversion.")]
		XHtmlFireShield FireShield { get; }

		[Category("Settings")]
		[Description("Whether a proxy server should be used. This property is false by default as the search for proxy server settings can reduce performance.")]
		bool UseProxyServer { get; set; }

		/// <summary>
		/// Dictionary&lt;string, string&gt; created with its default comparer matches keys by
		/// ordinal, case-sensitive comparison, so "lang" and "Lang" would be two separate entries.
		/// Because the property has a setter, callers can either replace the whole dictionary or
		/// add entries to the existing one.
		/// </summary>
		[Category("Settings")]
		[Description("A set of command options specific to the HTML engine. For example the ABCChrome engine accepts an ISO 639-1 lang parameter such as en-GB or es.")]
		Dictionary<string, string> CommandOptions { get; set; }
		
	}

	/// <summary>
	/// A narrower view than the Chrome one. It declares no tag queries, no script-return query, no
	/// form, ID or name tracking, no BaseURI and no CommandOptions, so code typed against it cannot
	/// set those.
	/// </summary>
	[Category("Component"), Description("A helper filter to give only the HtmlOptions supported by the ABCWebKit engine.")]
	public interface IHtmlWebKitOptions
	{
		// XHtml
		[Category("Settings")]
		[Description("The URL schemes which may be used for the page URL and the BaseURI, separated by semicolons.")]
		String AllowedSchemes { get; set; }
		[Category("Settings")]
		[Description("The width of the virtual browser in pixels.")]
		int BrowserWidth { get; set; }
		[Category("Settings")]
		[Description("Whether hyperlinks should be live.")]
		bool AddLinks { get; set; }
		[Category("Settings")]
		[Description("The CSS media to use.")]
		MediaType Media { get; set; }
		[Category("Settings")]
		[Description("Whether to enable JavaScript and VBScript.")]
		bool UseScript { get; set; }
		[Category("Settings")]
		[Description("Whether to hide background graphics on a page.")]
		bool HideBackground { get; set; }
		[Category("Settings")]
		[Description("The maximum amount of time allowed for obtaining a page (ms).")]
		int Timeout { get; set; }
		[Category("Settings")]
		[Description("The number of times a page should be retried if unavailable or invalid.")]
		int RetryCount { get; set; }
		/// <summary>
		/// RepaintDelay, which this description refers to, is not declared in this interface, so a
		/// caller holding only IHtmlWebKitOptions can set the timeout but not the delay.
		/// </summary>
		[Category("Settings")]
		[Description("The maximum amount of time to wait for repaints when using RepaintDelay (ms).")]
		int RepaintTimeout { get; set; }
		[Category("Settings")]
		[Description("A script to be run after the page is loaded.")]
		String OnLoadScript { get; set; }

		[Category("Operation")]
		[Description("Convert external links to internal links wherever possible.")]
		void LinkPages();
		[Category("Operation")]
		[Description("Retrieves the HTTP status code.")]
		int GetHttpStatusCode(int id);

		[Category("Settings")]
		[Description("The options for new worker processes.")]
		XHtmlProcessOptions ProcessOptions { get; }

		/// <summary>
		/// The same EndTasks signature appears in every view except the Internet Explorer one, so
		/// one implementation serves all three where it is declared.
		/// </summary>
		[Category("Operation")]
		[Description("Terminates the threads or processes for the HTML Engine.")]
		int EndTasks(TaskState condition);
	
		[Category("Settings")]
		[Description("The FireShield settings that dynamically determine the file access that should be allowed for HTML conversion.")]
		XHtmlFireShield FireShield { get; }

	}

	/// <summary>
	/// This view adds authentication, font and image settings, two LinkDestinations overloads and a
	/// version query that the Chrome and WebKit views do not declare.
	/// </summary>
	[Category("Component"), Description("helper filter to give only the HtmlOptions supported by Gecko HTML engine.")]
	public interface IHtmlGeckoOptions
	{
		// XHtml
		[Category("Settings")]
		[Description("The URL schemes which may be used for the page URL and the BaseURI, separated by semicolons.")]
		String AllowedSchemes { get; set; }
		/// <summary>
		/// This is a method rather than a property even though it sits under Settings. It returns
		/// System.Version, so callers can compare versions directly, for example GetGeckoVersion()
		/// &gt;= new Version(2, 0), without parsing strings.
		/// </summary>
		[Category("Settings")]
		[Description("Gets the version of the Gecko engine.")]
		Version GetGeckoVersion();
		[Category("Settings")]
		[Description("The width of the virtual browser in pixels.")]
		int BrowserWidth { get; set; }
		[Category("Settings")]
		[Description("A user name to be used for authentication.")]
		String LogonName { get; set; }
		[Category("Settings")]
		[Description("A password to be used for authentication.")]
		String LogonPassword { get; set; }
		[Category("Settings")]
		[Description("Whether hyperlinks should be live.")]
		bool AddLinks { get; set; }
		[Category("Settings")]
		[Description("Whether form fields should be live.")]
		bool AddForms { get; set; }
		[Category("Settings")]
		[Description("Whether movies and other active content should be live.")]
		bool AddMovies { get; set; }
		[Category("Settings")]
		[Description("Whether the location of certain tags should be noted.")]
		bool AddTags { get; set; }
		[Category("Settings")]
		[Description("Whether the values of form elements, except radio buttons, with the same name are distinct.")]
		bool MakeFieldNamesUnique { get; set; }
		[Category("Settings")]
		[Description("Whether font substitution should be used to reduce file size.")]
		bool FontSubstitute { get; set; }
		[Category("Settings")]
		[Description("Whether fonts should be embedded rather than referenced.")]
		bool FontEmbed { get; set; }
		[Category("Settings")]
		[Description("Whether embedded fonts should be subset.")]
		bool FontSubset { get; set; }
		[Category("Settings")]
		[Description("Whether fonts with restricted licensing should be protected from embedding.")]
		bool FontProtection { get; set; }
		/// <summary>
		/// Only the int type bounds ImageQuality here; any narrower accepted range has to be
		/// enforced by the implementing class.
		/// </summary>
		[Category("Settings")]
		[Description("The quality of compression acceptable for continuous tone images such as JPEGs.")]
		int ImageQuality { get; set; }
		[Category("Settings")]
		[Description("The maximum amount of time allowed for obtaining a page (ms).")]
		int Timeout { get; set; }
		[Category("Settings")]
		[Description("The minimum number of content items required for a page to be valid.")]
		int ContentCount { get; set; }
		[Category("Settings")]
		[Description("The number of times a page should be retried if unavailable or invalid.")]
		int RetryCount { get; set; }

		[Category("Settings")]
		[Description("Whether content should be rendered in multipaged format.")]
		bool HideBackground { get; set; }
		[Category("Settings")]
		[Description("A script to be run after the page is loaded.")]
		String OnLoadScript { get; set; }
		[Category("Settings")]
		[Description("The request method for URL.")]
		UrlRequestMethodType RequestMethod { get; set; }
		[Category("Settings")]
		[Description("The CSS media to use.")]
		MediaType Media { get; set; }
		[Category("Settings")]
		[Description("Whether to enable JavaScript and VBScript.")]
		bool UseScript { get; set; }
		[Category("Settings")]
		[Description("Whether any proxy servers should re-request items of content.")]
		bool UseNoCache { get; set; }
		[Category("Settings")]
		[Description("Whether to improve the support for page-break-inside of avoid.")]
		bool ImprovePageBreakAvoid { get; set; }
		[Category("Settings")]
		[Description("Whether to improve the support for page break in table to prevent missing rows.")]
		bool ImprovePageBreakInTable { get; set; }
		[Category("Settings")]
		[Description("Whether to disable the default background color.")]
		bool NoDefaultBackground { get; set; }
		[Category("Settings")]
		[Description("Whether to disable the snap rounding of coordinates and lengths.")]
		bool NoSnapRounding { get; set; }

		[Category("Settings")]
		[Description("The minimum width to be used for auto-sized pages.")]
		int InitialWidth { get; set; }

		// XHtmlBase
		[Category("Settings")]
		[Description("The options for new worker processes.")]
		XHtmlProcessOptions ProcessOptions { get; }

		[Category("Operation")]
		[Description("Convert external links to internal links wherever possible.")]
		void LinkPages();
		/// <summary>
		/// Any IEnumerable&lt;int&gt; can be passed, such as an array, a List&lt;int&gt; or a LINQ
		/// query. A deferred query runs only when the implementation enumerates it, not at the
		/// call, so its source must still be valid then.
		/// </summary>
		[Category("Operation")]
		[Description("Convert external links to internal links.")]
		int LinkDestinations(IEnumerable<int> ids);
		/// <summary>
		/// This overload takes separate link and destination sequences plus a flag. The two
		/// sequences are independent parameters, and nothing in the signature forces them to have
		/// equal lengths.
		/// </summary>
		[Category("Operation")]
		[Description("Convert external links to internal links.")]
		int LinkDestinations(IEnumerable<int> linkIDs, IEnumerable<int> destIDs, bool linkPages);
		[Category("Operation")]
		[Description("Gets an array of the HTML IDs of tagged visible items.")]
		String[] GetTagIDs(int id);
		[Category("Operation")]
		[Description("Gets an array of the locations of tagged visible items.")]
		XRect[] GetTagRects(int id);
		[Category("Operation")]
		[Description("Gets an array of the locations of tagged visible items before Doc.Transform is applied.")]
		XRect[] GetTagUntransformedRects(int id);
		[Category("Operation")]
		[Description("Retrieves the HTTP status code.")]
		int GetHttpStatusCode(int id);
		[Category("Operation")]
		[Description("Retrieves the client side onload script return value.")]
		String GetScriptReturn(int id);

		[Category("Operation")]
		[Description("Terminates the threads or processes for the HTML Engine.")]
		int EndTasks(TaskState condition);

	}

	/// <summary>
	/// The widest view. Besides the shared settings it declares page caching, theme control, vector
	/// coercion, page-break tuning and two rendering callbacks.
	/// </summary>
	[Category("Component"), Description("A helper filter to give only the HtmlOptions supported by Internet Explorer HTML engine.")]
	public interface IHtmlMSHtmlOptions
	{
		// XHtml
		[Category("Settings")]
		[Description("The URL schemes which may be used for the page URL and the BaseURI, separated by semicolons.")]
		String AllowedSchemes { get; set; }
		[Category("Settings")]
		[Description("The width of the virtual browser in pixels.")]
		int BrowserWidth { get; set; }
		[Category("Settings")]
		[Description("A user name to be used for authentication.")]
		String LogonName { get; set; }
		[Category("Settings")]
		[Description("A password to be used for authentication.")]
		String LogonPassword { get; set; }
		[Category("Settings")]
		[Description("Whether hyperlinks should be live.")]
		bool AddLinks { get; set; }
		[Category("Settings")]
		[Description("Whether form fields should be live.")]
		bool AddForms { get; set; }
		[Category("Settings")]
		[Description("Whether movies and other active content should be live.")]
		bool AddMovies { get; set; }
		[Category("Settings")]
		[Description("Whether the location of certain tags should be noted.")]
		bool AddTags { get; set; }
		[Category("Settings")]
		[Description("Whether hyperlinks with targets should be allowed to open in a new browser window.")]
		bool TargetLinks { get; set; }
		[Category("Settings")]
		[Description("Whether the values of form elements, except radio buttons, with the same name are distinct.")]
		bool MakeFieldNamesUnique { get; set; }
		[Category("Settings")]
		[Description("Whether font substitution should be used to reduce file size.")]
		bool FontSubstitute { get; set; }
		[Category("Settings")]
		[Description("Whether fonts should be embedded rather than referenced.")]
		bool FontEmbed { get; set; }
		[Category("Settings")]
		[Description("Whether embedded fonts should be subset.")]
		bool FontSubset { get; set; }
		[Category("Settings")]
		[Description("Whether fonts with restricted licensing should be protected from embedding.")]
		bool FontProtection { get; set; }
		[Category("Settings")]
		[Description("The quality of compression acceptable for continuous tone images such as JPEGs.")]
		int ImageQuality { get; set; }
		[Category("Settings")]
		[Description("The maximum amount of time allowed for obtaining a page (ms).")]
		int Timeout { get; set; }
		[Category("Settings")]
		[Description("The minimum number of content items required for a page to be valid.")]
		int ContentCount { get; set; }
		[Category("Settings")]
		[Description("The number of times a page should be retried if unavailable or invalid.")]
		int RetryCount { get; set; }

		[Category("Settings")]
		[Description("Whether content should be rendered in multipaged format.")]
		bool Paged { get; set; }
		[Category("Settings")]
		[Description("Whether content should be rendered in multipaged format.")]
		bool HideBackground { get; set; }
		[Category("Settings")]
		[Description("Additional HTTP headers to send in the request.")]
		String HttpAdditionalHeaders { get; set; }
		[Category("Settings")]
		[Description("The user-agent string.")]
		String UserAgent { get; set; }
		[Category("Settings")]
		[Description("A script to be run after the page is loaded.")]
		String OnLoadScript { get; set; }
		[Category("Settings")]
		[Description("The request method for URL.")]
		UrlRequestMethodType RequestMethod { get; set; }
		[Category("Settings")]
		[Description("Whether to disable automatic cookies.")]
		bool NoCookie { get; set; }
		[Category("Settings")]
		[Description("Whether to reload page.")]
		bool ReloadPage { get; set; }
		/// <summary>
		/// CoerceVector and DisableVectorCoercion use the same HtmlRenderConditions type and can
		/// both be set at once. How overlapping conditions are resolved is left to the
		/// implementation.
		/// </summary>
		[Category("Settings")]
		[Description("The conditions under which to coerce a vector output.")]
		HtmlRenderConditions CoerceVector { get; set; }
		[Category("Settings")]
		[Description("The conditions under which to disable vector-output coercion.")]
		HtmlRenderConditions DisableVectorCoercion { get; set; }
		[Category("Settings")]
		[Description("Whether to host a WebBrowser control.")]
		bool HostWebBrowser { get; set; }
		[Category("Settings")]
		[Description("Whether to deactivate the WebBrowser.")]
		bool DeactivateWebBrowser { get; set; }
		[Category("Settings")]
		[Description("The method for loading URI/HTML.")]
		PageLoadMethodType PageLoadMethod { get; set; }
		[Category("Settings")]
		[Description("The module for obtaining URI/HTML data.")]
		TransferModuleType TransferModule { get; set; }
		[Category("Settings")]
		[Description("Whether to enable JavaScript and VBScript.")]
		bool UseScript { get; set; }
		[Category("Settings")]
		[Description("Whether to enable ActiveX.")]
		bool UseActiveX { get; set; }
		[Category("Settings")]
		[Description("Whether to enable Java.")]
		bool UseJava { get; set; }
		[Category("Settings")]
		[Description("Whether to enable Video.")]
		bool UseVideo { get; set; }
		[Category("Settings")]
		[Description("Whether to resynchronize page.")]
		bool UseResync { get; set; }
		[Category("Settings")]
		[Description("Whether any proxy servers should re-request items of content.")]
		bool UseNoCache { get; set; }
		/// <summary>
		/// UseTheme has no setter in this interface, and neither does NoTheme below. Through this
		/// view the only way to change them is one of the SetTheme overloads.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to use theme.")]
		bool UseTheme { get; }
		[Category("Settings")]
		[Description("Whether not to use theme.")]
		bool NoTheme { get; }
		[Category("Settings")]
		[Description("Whether the page cache should be searched first.")]
		bool PageCacheEnabled { get; set; }
		/// <summary>
		/// PageCacheExpiry is in milliseconds like Timeout, so it shares the same int ceiling of
		/// about 24.8 days. PageCacheSize below counts pages, not bytes.
		/// </summary>
		[Category("Settings")]
		[Description("The length of time that pages can be held in the cache (ms).")]
		int PageCacheExpiry { get; set; }
		[Category("Settings")]
		[Description("The number of pages that can be held in the cache.")]
		int PageCacheSize { get; set; }
		[Category("Settings")]
		[Description("The maximum size at which an image may be regarded as atomic.")]
		int MaxAtomicImageSize { get; set; }
		[Category("Settings")]
		[Description("Whether HTML pages are marked up before conversion to PDF.")]
		bool DoMarkup { get; set; }
		[Category("Settings")]
		[Description("Whether HTML layout is checked and adjusted for optimal output to PDF.")]
		bool AdjustLayout { get; set; }
		[Category("Settings")]
		[Description("Whether to automatically clip redundant content at the end of the page.")]
		bool AutoTruncate { get; set; }
		[Category("Settings")]
		[Description("The minimum width to be used for auto-sized pages.")]
		int InitialWidth { get; set; }
		/// <summary>
		/// The value is a percentage held in an int, so 25 would mean a quarter of the drawing
		/// area. The interface does not enforce the range from 0 to 100.
		/// </summary>
		[Category("Settings")]
		[Description("The percentage of the current drawing area in which HTML breaks can occur.")]
		int BreakZoneSize { get; set; }
		[Category("Settings")]
		[Description("The page break logic for HTML.")]
		HtmlBreakMethodType BreakMethod { get; set; }

		[Category("Settings")]
		[Description("The options for new worker processes.")]
		XHtmlProcessOptions ProcessOptions { get; }
		/// <summary>
		/// Because the property has a delegate type and a setter, opts.HtmlCallback += handler
		/// compiles to a get, a Delegate.Combine and a set, which adds the handler. Plain
		/// assignment replaces every handler already attached, and assigning null removes them all.
		/// </summary>
		[Category("Settings")]
		[Description("The delegate called during HTML rendering.")]
		HtmlCallback HtmlCallback { get; set; }
		/// <summary>
		/// The += and = rules for HtmlCallback apply here as well; the two callbacks have different
		/// delegate types and are stored separately.
		/// </summary>
		[Category("Settings")]
		[Description("The delegate called during HTML rendering.")]
		HtmlEmbedCallback HtmlEmbedCallback { get; set; }

		[Category("Settings")]
		[Description("Sets whether to use theme or not.")]
		void SetTheme(bool useTheme);
		/// <summary>
		/// The two-argument overload sets UseTheme and NoTheme together. Both are read-only here,
		/// so these overloads are this view's only way to change them.
		/// </summary>
		[Category("Settings")]
		[Description("Sets whether to use theme or not.")]
		void SetTheme(bool useTheme, bool noTheme);
		[Category("Operation")]
		[Description("Clear all items from the page cache.")]
		void PageCacheClear();
		/// <summary>
		/// PageCachePurge removes only entries older than PageCacheExpiry, whereas PageCacheClear
		/// above empties the cache whatever the entries' age.
		/// </summary>
		[Category("Operation")]
		[Description("Clear all expired items from the page cache.")]
		void PageCachePurge();
		[Category("Operation")]
		[Description("Convert external links to internal links wherever possible.")]
		void LinkPages();
		[Category("Operation")]
		[Description("Convert external links to internal links.")]
		int LinkDestinations(IEnumerable<int> ids);
		/// <summary>
		/// This overload has the same parameters as the Gecko one, so a single implementation
		/// satisfies both interfaces.
		/// </summary>
		[Category("Operation")]
		[Description("Convert external links to internal links.")]
		int LinkDestinations(IEnumerable<int> linkIDs, IEnumerable<int> destIDs, bool linkPages);
		[Category("Operation")]
		[Description("Gets an array of the HTML IDs of tagged visible items.")]
		String[] GetTagIDs(int id);
		[Category("Operation")]
		[Description("Gets an array of the locations of tagged visible items.")]
		XRect[] GetTagRects(int id);
		[Category("Operation")]
		[Description("Gets an array of the locations of tagged visible items before Doc.Transform is applied.")]
		XRect[] GetTagUntransformedRects(int id);
		[Category("Operation")]
		[Description("Retrieves the HTTP status code.")]
		int GetHttpStatusCode(int id);
		[Category("Operation")]
		[Description("Retrieves the client side onload script return value.")]
		String GetScriptReturn(int id);


	}

	/// <summary>
	/// Default is 0, so an unassigned field or default(PageLoadMethodType) gives Default. Other
	/// integers can still be cast in without error.
	/// </summary>
	[Category("Settings"), Description("The method for loading URI/HTML.")]
	public enum PageLoadMethodType : int
	{
		[Category("Settings")]
		[Description("Uses the default method.")]
		Default = 0,
		[Category("Settings")]
		[Description("Uses Moniker and treats input as HTML.")]
		MonikerForHtml = 1,
		[Category("Settings")]
		[Description("Uses the Navigate method of WebBrowser.")]
		WebBrowserNavigate = 2,
	}


	/// <summary>
	/// Values run without gaps from 0 to 11. Casting an integer outside that range, such as
	/// (LineEnding)12, still compiles and runs but yields an unnamed value, for which
	/// Enum.IsDefined returns false.
	/// </summary>
	[Category("Settings"), Description("LineEndingType Enumeration.")]
	public enum LineEnding : int
	{
		[Category("Settings")]
		[Description("No symbol.")]
		None = 0,
		[Category("Settings")]
		[Description("A square block.")]
		Square = 1,
		[Category("Settings")]
		[Description("A filled circle.")]
		Circle = 2,
		[Category("Settings")]
		[Description("A filled diamond.")]
		Diamond = 3,
		[Category("Settings")]
		[Description("Two lines forming an arrow.")]
		OpenArrow = 4,
		[Category("Settings")]
		[Description("A triangular arrow.")]
		ClosedArrow = 5,
		[Category("Settings")]
		[Description("A perpendicular line")]
		Butt = 6,
		[Category("Settings")]
		[Description("A longer perpendicular line.")]
		BigButt = 7,
		[Category("Settings")]
		[Description("The same as OpenArrow, but pointing backwards rather than forwards.")]
		ReverseOpenArrow = 8,
		[Category("Settings")]
		[Description("The same as ClosedArrow, but pointing backwards rather than forwards.")]
		ReverseClosedArrow = 9,
		[Category("Settings")]
		[Description("A 30 degree line.")]
		Slash = 10,
		[Category("Settings")]
		[Description("A barbed arrowhead.")]
		Arrowhead = 11,
	}

	/// <summary>
	/// Latin is 0, so it is what an uninitialised LanguageType field holds. Code that needs another
	/// encoding must assign it explicitly.
	/// </summary>
	[Category("Settings"), Description("LanguageType Enumeration.")]
	public enum LanguageType : int
	{
		[Category("Settings")]
		[Description("Latin - the default and most efficient encoding for Western languages.")]
		Latin = 0,
		[Category("Settings")]
		[Description("Unicode - the setting you will most often want to use when embedding foreign character sets.")]
		Unicode = 1,
		[Category("Settings")]
		[Description("Korean.")]
		Korean = 2,
		[Category("Settings")]
		[Description("Japanese.")]
		Japanese = 3,
		[Category("Settings")]
		[Description("Simplified Chinese.")]
		ChineseS = 4,
		[Category("Settings")]
		[Description("Traditional Chinese.")]
		ChineseT = 5,
	}

	/// <summary>
	/// Print is 0, so an options object whose Media was never set uses Print. Unlike the other
	/// enums in this namespace, its members carry a Category but no Description.
	/// </summary>
	[Category("Settings"), Description("The CSS media type to use.")]
	public enum MediaType : int
	{
		[Category("Settings")]
		Print = 0,
		[Category("Settings")]
		Screen = 1
	}

}
