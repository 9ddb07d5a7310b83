using System.Runtime.InteropServices;
using System;

using System.ComponentModel;

using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Internal {
	/// <summary>
	/// The COM view of a Doc, as ComFactory.CreateDoc hands it out.
	/// </summary>
	[ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual), Category("Component"), Description("IDoc interface.")]
	public interface IDoc {
	}

	/// <summary>
	/// XForm functions and properties. Wraps the AcroForm structure of a PDF document.
	/// </summary>
	/// <remarks>
	/// 
	/// PDF forms allow the creation of a wide variety of user interface elements including buttons, radio buttons, checkboxes, listboxes, comboboxes, signatures and fields for feeding data into forms.
	/// 
	/// All functionality relating to PDF forms is accessed through an XForm object.
	/// 
	/// Although the details of PDF forms can be complicated, creating a simple form is straightforward.
	/// 
	/// </remarks>
	[ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual), GuidAttribute("C8FD9DBC-A27F-479D-84FA-EC4606CC1F51"), Category("Component"), Description("IXForm interface.")] 
	public interface IXForm {
		/// <summary>
		/// The factory for creating objects in the same application domain.
		/// </summary>
		[Category("Settings"), Description("The factory for creating objects in the same application domain.")]
		IComFactory ComFactory { get; }
		/// <summary>
		/// Returns a particular field referenced by full name.
		/// </summary>
		/// <remarks>
		/// 
		/// The full name of a field is the series of partial names, prefixed by any ancestors in the field hierarchy, separated by periods. For example, the field with partial name "Last" that is a child of the field "Name", which in turn is a child of "Bill", would be referenced as Doc.Form("Bill.Name.Last").
		/// 
		/// </remarks>
		/// <param name="name">
		/// 
		/// The name of the form field to retrieve.
		/// 
		/// </param>
		/// <returns>
		/// 
		/// A form field.
		/// 
		/// </returns>
		[DispId(0), Category("Settings"), Description("Returns a particular field referenced by full name.")]
		WebAlvetor.ABCpdf14.Objects.Field this [string name] { get; }
		/// <summary>
		/// All top level fields in the form.
		/// </summary>
		/// <remarks>
		/// 
		/// These can be used to access any or all of the fields in the form.
		/// 
		/// </remarks>
		[Category("Settings"), Description("All top level fields in the form.")]
		WebAlvetor.ABCpdf14.Objects.Fields Fields { get; }
		/// <summary>
		/// Whether values should be formatted before insertion into fields.
		/// </summary>
		/// <remarks>
		/// 
		/// Specifying simple string values to be entered into a form will produce unformatted field data. If FormatFields is true, then values for each field will be obtained by passing the input values through any formatting scripts attached to the field, after which the resulting value will be entered into the field.
		/// 
		/// </remarks>
		[Category("Settings"), Description("Whether values should be formatted before insertion into fields.")]
		bool FormatFields {get; set;}
		/// <summary>
		/// Whether field appearances should be pre-generated.
		/// </summary>
		/// <remarks>
		/// 
		/// Form fields consist of a value together with one or more renderings of that value. A single field value can be depicted in a variety of ways, for example a checkbox can have visible and hidden values, and the checkbox can be 'on' or 'off'. For this reason fields use a seperate stream or appearance to depict their value.
		/// 
		/// When a form is stamped and the GenerateAppearances property is true, appearances will be created based on characteristics inherited from the field or form. For example, a default font will be used when rendering text appearances. When GenerateAppearances is false, appearances will not be generated, and field content will be in the defined value but not necessarily rendered.
		/// 
		/// </remarks>
		[Category("Settings"), Description("Whether field appearances should be pre-generated.")]
		bool GenerateAppearances {get; set;}
		/// <summary>
		/// Whether the viewer should automatically regenerate field appearances.
		/// </summary>
		/// <remarks>
		/// 
		/// The NeedAppearances property instructs the viewer that appearances are not pre-generated and need to be created when the file is opened.
		/// 
		/// </remarks>
		[Category("Settings"), Description("Whether the viewer should automatically regenerate field appearances.")]
		bool NeedAppearances {get; set;}
		/// <summary>
		/// Stamp all fields into the document.
		/// </summary>
		/// <remarks>
		/// 
		/// Fields are added to the specified document when this function is called.
		/// 
		/// </remarks>
		[Category("Settings"), Description("Stamp all fields into the document.")]
		void Stamp ();
		/// <summary>
		/// Refresh and reload the document fields.
		/// </summary>
		[Category("Settings"), Description("Refresh and reload the document fields.")]
		void Refresh ();
		/// <summary>
		/// Make fields unique across pages, duplicating fields if necessary.
		/// </summary>
		[Category("Settings"), Description("Make fields unique across pages, duplicating fields if necessary.")]
		void MakeFieldsUnique ();
		/// <summary>
		/// Make fields unique across pages, duplicating fields if necessary.
		/// </summary>
		/// <param name="token">
		/// 
		/// Each field name will be appended with this unique value.
		/// 
		/// </param>
		[Category("Settings"), Description("Make fields unique across pages, duplicating fields if necessary.")]
		void MakeFieldsUnique (string token);
	}
	/// <summary>
	/// Options for rendering an HTML page as a pdf.
	/// </summary>
	/// <remarks>
	/// 
	/// The options in this class mirror those available as advanced options when saving as PDF using the graphical UI engine of ABCpdf.
	/// 
	/// These options offer fine control over the behaviour of the rendering engine, and are not normally required in automated scenarios. The page caching options are more likely to be useful for server applications. 
	/// 
	/// Usually the element MaxAtomicImageSize is only used indirectly. It controls image post-processing behaviour that normally includes increasing the logical width of images to the width of their containing page.
	/// 
	/// </remarks>
	[ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual), GuidAttribute("A83D6928-0161-4EB8-9A50-8D1C1B7EFD47"), Category("Component"), Description("IXHtmlOptions interface.")] 
	public interface IXHtmlOptions {
		/// <summary>
		/// The factory for creating objects in the same application domain.
		/// </summary>
		[Category("Settings"), Description("The factory for creating objects in the same application domain.")]
		IComFactory ComFactory { get; }
		/// <summary>
		/// The width of the virtual browser in pixels.
		/// </summary>
		[Category("Settings"), Description("The width of the virtual browser in pixels.")]
		int BrowserWidth {get; set;}
		/// <summary>
		/// A user name to be used for authentication.
		/// </summary>
		[Category("Settings"), Description("A user name to be used for authentication.")]
		string LogonName {get; set;}
		/// <summary>
		/// A password to be used for authentication.
		/// </summary>
		[Category("Settings"), Description("A password to be used for authentication.")]
		string LogonPassword {get; set;}
		/// <summary>
		/// Whether hyperlinks should be live.
		/// </summary>
		[Category("Settings"), Description("Whether hyperlinks should be live.")]
		bool AddLinks {get; set;}
		/// <summary>
		/// Whether form fields should be live.
		/// </summary>
		[Category("Settings"), Description("Whether form fields should be live.")]
		bool AddForms {get; set;}
		/// <summary>
		/// Whether movies and other active content should be live.
		/// </summary>
		[Category("Settings"), Description("Whether movies and other active content should be live.")]
		bool AddMovies {get; set;}
		/// <summary>
		/// Whether the location of certain tags should be noted.
		/// </summary>
		[Category("Settings"), Description("Whether the location of certain tags should be noted.")]
		bool AddTags {get; set;}
		/// <summary>
		/// Whether hyperlinks with targets should be allowed to open in a new browser window.
		/// </summary>
		[Category("Settings"), Description("Whether hyperlinks with targets should be allowed to open in a new browser window.")]
		bool TargetLinks {get; set;}
		/// <summary>
		/// Whether the values of form elements, except radio buttons, with the same name are distinct.
		/// </summary>
		/// <remarks>
		/// 
		/// HTML allows the use of a 'name' attribute to subset form elements into groups, so if there were two sets of domestic, business, and international address fields, all with the name 'address', the second set would obliterate the values from the first. MakeFieldNamesUnique has this fixed up so each element has a distinct name and the original values are preserved.
		/// 
		/// </remarks>
		[Category("Settings"), Description("Whether the values of form elements, except radio buttons, with the same name are distinct.")]
		bool MakeFieldNamesUnique {get; set;}
		/// <summary>
		/// Whether font substitution should be used to reduce file size.
		/// </summary>
		[Category("Settings"), Description("Whether font substitution should be used to reduce file size.")]
		bool FontSubstitute {get; set;}
		/// <summary>
		/// Whether fonts should be embedded rather than referenced.
		/// </summary>
		[Category("Settings"), Description("Whether fonts should be embedded rather than referenced.")]
		bool FontEmbed {get; set;}
		/// <summary>
		/// Whether embedded fonts should be subset.
		/// </summary>
		/// <remarks>
		/// 
		/// The setting will only have effect when FontEmbed is true.
		/// 
		/// </remarks>
		[Category("Settings"), Description("Whether embedded fonts should be subset.")]
		bool FontSubset {get; set;}
		/// <summary>
		/// Whether fonts with restricted licensing should be protected from embedding.
		/// </summary>
		/// <remarks>
		/// 
		/// The setting will only have effect when FontEmbed is true.
		/// 
		/// </remarks>
		[Category("Settings"), Description("Whether fonts with restricted licensing should be protected from embedding.")]
		bool FontProtection {get; set;}
		/// <summary>
		/// The quality of compression acceptable for continuous tone images such as JPEGs.
		/// </summary>
		/// <remarks>
		/// 
		/// JPEG quality settings are a tradeoff between fidelity and size. In general, higher quality yields a larger size for finer compression, and lower quality will yield a smaller size for coarser compression.
		/// 
		/// </remarks>
		[Category("Settings"), Description("The quality of compression acceptable for continuous tone images such as JPEGs.")]
		int ImageQuality {get; set;}
		/// <summary>
		/// The maximum amount of time allowed for obtaining a page (ms).
		/// </summary>
		[Category("Settings"), Description("The maximum amount of time allowed for obtaining a page (ms).")]
		int Timeout {get; set;}
		/// <summary>
		/// The minimum number of content items required for a page to be valid.
		/// </summary>
		/// <remarks>
		/// 
		/// This is useful for checking that a page has content in it. If it has, conversion proceeds, if it doesn't then the retry options are invoked.
		/// 
		/// </remarks>
		[Category("Settings"), Description("The minimum number of content items required for a page to be valid.")]
		int ContentCount {get; set;}
		/// <summary>
		/// The number of times a page should be retried if unavailable or invalid.
		/// </summary>
		[Category("Settings"), Description("The number of times a page should be retried if unavailable or invalid.")]
		int RetryCount {get; set;}
		/// <summary>
		/// Whether content should be rendered in multipaged format.
		/// </summary>
		/// <remarks>
		/// 
		/// When Paged is set to true the total length of the content on the page is checked until pages are added or all the page content has been exhausted. Page length, header and footer heights, and left and right margins are taken into account. Where applicable, elements of the content are split across page boundaries.
		/// 
		/// </remarks>
		[Category("Settings"), Description("Whether content should be rendered in multipaged format.")]
		bool Paged {get; set;}
		/// <summary>
		/// Whether content should be rendered in multipaged format.
		/// </summary>
		/// <remarks>
		/// 
		/// When HideBackground is set to true the content is rendered against a transparent background for images that support alpha transparency.
		/// 
		/// </remarks>
		[Category("Settings"), Description("Whether content should be rendered in multipaged format.")]
		bool HideBackground {get; set;}
		/// <summary>
		/// Additional HTTP headers to send in the request.
		/// </summary>
		[Category("Settings"), Description("Additional HTTP headers to send in the request.")]
		string HttpAdditionalHeaders {get; set;}
		/// <summary>
		/// The user-agent string.
		/// </summary>
		[Category("Settings"), Description("The user-agent string.")]
		string UserAgent {get; set;}
		/// <summary>
		/// A script to be run after the page is loaded.
		/// </summary>
		/// <remarks>
		/// 
		/// The script will be called immediately after the page onload event. The value of any assignment or function call with the name 'onloadReturn' will be retrievable through the GetScriptReturn method.
		/// 
		/// </remarks>
		[Category("Settings"), Description("A script to be run after the page is loaded.")]
		string OnLoadScript {get; set;}
		/// <summary>
		/// The request method for URL.
		/// </summary>
		[Category("Settings"), Description("The request method for URL.")]
		int RequestMethod {get; set;}
		/// <summary>
		/// Whether to disable automatic cookies.
		/// </summary>
		[Category("Settings"), Description("Whether to disable automatic cookies.")]
		bool NoCookie {get; set;}
		/// <summary>
		/// Whether to reload page.
		/// </summary>
		/// <remarks>
		/// 
		/// This parameter is used to reload the page.
		/// 
		/// </remarks>
		[Category("Settings"), Description("Whether to reload page.")]
		bool ReloadPage {get; set;}
		/// <summary>
		/// The HTML engine to use.
		/// </summary>
		[Category("Settings"), Description("The HTML engine to use.")]
		int Engine {get; set;}
		/// <summary>
		/// The set of CSS style sheets to use while rendering the HTML page.
		/// </summary>
		[Category("Settings"), Description("The set of CSS style sheets to use while rendering the HTML page.")]
		int Media {get; set;}
		/// <summary>
		/// Whether to host a WebBrowser control.
		/// </summary>
		[Category("Settings"), Description("Whether to host a WebBrowser control.")]
		bool HostWebBrowser {get; set;}
		/// <summary>
		/// Whether to deactivate the WebBrowser.
		/// </summary>
		[Category("Settings"), Description("Whether to deactivate the WebBrowser.")]
		bool DeactivateWebBrowser {get; set;}
		/// <summary>
		/// The method for loading URI/HTML.
		/// </summary>
		[Category("Settings"), Description("The method for loading URI/HTML.")]
		int PageLoadMethod {get; set;}
		/// <summary>
		/// The module for obtaining URI/HTML data.
		/// </summary>
		[Category("Settings"), Description("The module for obtaining URI/HTML data.")]
		int TransferModule {get; set;}
		/// <summary>
		/// Whether to enable JavaScript.
		/// </summary>
		[Category("Settings"), Description("Whether to enable JavaScript.")]
		bool UseScript {get; set;}
		/// <summary>
		/// Whether to enable ActiveX.
		/// </summary>
		[Category("Settings"), Description("Whether to enable ActiveX.")]
		bool UseActiveX {get; set;}
		/// <summary>
		/// Whether to enable Java.
		/// </summary>
		[Category("Settings"), Description("Whether to enable Java.")]
		bool UseJava {get; set;}
		/// <summary>
		/// Whether to enable Video.
		/// </summary>
		[Category("Settings"), Description("Whether to enable Video.")]
		bool UseVideo {get; set;}
		/// <summary>
		/// Whether to resynchronize page.
		/// </summary>
		[Category("Settings"), Description("Whether to resynchronize page.")]
		bool UseResync {get; set;}
		/// <summary>
		/// Whether any proxy servers should re-request items of content.
		/// </summary>
		[Category("Settings"), Description("Whether any proxy servers should re-request items of content.")]
		bool UseNoCache {get; set;}
		/// <summary>
		/// Whether to use theme or not.
		/// </summary>
		[Category("Settings"), Description("Whether to use theme or not.")]
		int UseTheme {get; set;}
		/// <summary>
		/// Whether the page cache should be searched first.
		/// </summary>
		/// <remarks>
		/// 
		/// The caching settings allow the efficiency of large batch saving jobs to be improved. The cache is indexed by URI, and the cached page matching the URI - if any - is stored either as valid HTML or in an errorHTML.
		/// 
		/// When caching is enabled the page cache is searched first. Conversion will proceed if a valid HTML is found in the cache, but conversion will not proceed if either a valid HTML URI is found, or conversion fails. If caching is disabled, or it is enabled and no page is found in the cache, the page is loaded and saved as usual.
		/// 
		/// If the page is retried the retried pages are also cached - valid HTML and error HTML. Cached items persist through garbage collection of the PageCache object, and the cache will be garbage collected when the application exits.
		/// 
		/// If insufficient memory is available for caching, no pages will be cached.
		/// 
		/// </remarks>
		[Category("Settings"), Description("Whether the page cache should be searched first.")]
		bool PageCacheEnabled {get; set;}
		/// <summary>
		/// The length of time that pages can be held in the cache (ms).
		/// </summary>
		/// <remarks>
		/// 
		/// The caching settings allow the efficiency of large batch saving jobs to be improved. The cache is indexed by URI, and the cached page matching the URI - if any - is stored either as valid HTML or in an error HTML.
		/// 
		/// When caching is enabled the page cache is searched first. Conversion will proceed if a valid HTML is found in the cache, but conversion will not proceed if either a valid HTML URI is found, or conversion fails. If caching is disabled, or it is enabled and no page is found in the cache, the page is loaded and saved as usual.
		/// 
		/// If the page is retried the retried pages are also cached - valid HTML and error HTML. Cached items persist through garbage collection of the PageCache object, and the cache will be garbage collected when the application exits.
		/// 
		/// If insufficient memory is available for caching, no pages will be cached.
		/// 
		/// The cache expiry time is the maximum period of time that an entry can remain in the cache.
		/// 
		/// </remarks>
		[Category("Settings"), Description("The length of time that pages can be held in the cache (ms).")]
		int PageCacheExpiry {get; set;}
		/// <summary>
		/// The number of pages that can be held in the cache.
		/// </summary>
		/// <remarks>
		/// 
		/// The caching settings allow the efficiency of large batch saving jobs to be improved. The cache is indexed by URI, and the cached page the matching URI - if any - and is stored either as valid HTML or in an error HTML.
		/// 
		/// When caching is enabled the page cache is searched first. Conversion will proceed if a valid HTML is found in the cache, but conversion will not proceed if either a valid HTML URI is found, or conversion fails. If caching is disabled, or it is enabled and no page is found in the cache, the page is loaded and saved as usual.
		/// 
		/// If the page is retried the retried pages are also cached - valid HTML and error HTML. Cached items persist through garbage collection of the PageCache, and the cache will be garbage collected when the application exits.
		/// 
		/// If insufficient memory is available for caching, no pages will be cached.
		/// 
		/// The cache size is the maximum total number of items (both valid and error pages) that the cache can hold.
		/// 
		/// </remarks>
		[Category("Settings"), Description("The number of pages that can be held in the cache.")]
		int PageCacheSize {get; set;}
		/// <summary>
		/// The maximum size at which an image may be regarded as atomic.
		/// </summary>
		/// <remarks>
		/// 
		/// MaxAtomicImageSize sets the maximum image size in points that will be regarded as atomic, meaning that the image is so small that it is regarded as a like an icon which can be inserted without any post-processing. 
		/// 
		/// </remarks>
		[Category("Settings"), Description("The maximum size at which an image may be regarded as atomic.")]
		int MaxAtomicImageSize {get; set;}
		/// <summary>
		/// Whether HTML pages are marked up before conversion to PDF.
		/// </summary>
		/// <remarks>
		/// 
		/// This option specifies whether HTML scripts are preprocessed before loading into ABCPdf. This affects pages that include client-side scripts that perform document.write() where the process messes up due to pre-transformations. You will usually need to toggle this value to zero to produce the expected results for pages that use client-side scripting like this.
		/// 
		/// </remarks>
		[Category("Settings"), Description("Whether HTML pages are marked up before conversion to PDF.")]
		bool DoMarkup {get; set;}
		/// <summary>
		/// Whether HTML layout is checked and adjusted for optimal output to PDF.
		/// </summary>
		[Category("Settings"), Description("Whether HTML layout is checked and adjusted for optimal output to PDF.")]
		bool AdjustLayout {get; set;}
		/// <summary>
		/// Whether to automatically clip redundant content at the end of the page.
		/// </summary>
		[Category("Settings"), Description("Whether to automatically clip redundant content at the end of the page.")]
		bool AutoTruncate {get; set;}
		/// <summary>
		/// Clear all items from the page cache.
		/// </summary>
		/// <remarks>
		/// 
		/// This function can be used to clean up cached pages a specific operations are completed, or where the cache size is limited. 
		/// 
		/// As this deletes all pages including ones which might be in the cache from other PageCache objects, so use with caution.
		/// 
		/// </remarks>
		[Category("Operation"), Description("Clear all items from the page cache.")]
		void PageCacheClear ();
		/// <summary>
		/// Clear all expired items from the page cache.
		/// </summary>
		/// <remarks>
		/// 
		/// This function can be used to clean up cached pages a specific operations are completed, or where the cache size is limited. As this deletes all expired items including ones which might be in the cache from other PageCache objects, so use with caution - although it should not delete items you will want to keep.
		/// 
		/// </remarks>
		[Category("Operation"), Description("Clear all expired items from the page cache.")]
		void PageCachePurge ();
		/// <summary>
		/// Convert external links to internal links wherever possible.
		/// </summary>
		/// <remarks>
		/// 
		/// Urls that point to locations within converted content in the current Doc can be altered to refer to the appropriate PDF locations.
		/// 
		/// </remarks>
		[Category("Operation"), Description("Convert external links to internal links wherever possible.")]
		void LinkPages ();
		/// <summary>
		/// Gets an array of the HTML IDs of tagged visible items.
		/// </summary>
		/// <remarks>
		/// 
		/// If AddTags was true, then every visible and positioned item had and ID attribute added - if it did not already.
		/// 
		/// </remarks>
		/// <param name="id">
		/// 
		/// The id of the window to which this applies.
		/// 
		/// </param>
		[Category("Operation"), Description("Gets an array of the HTML IDs of tagged visible items.")]
		object GetTagIDs (int id);
		/// <summary>
		/// Gets an array of the locations of tagged visible items.
		/// </summary>
		/// <remarks>
		/// 
		/// If AddTags was true, then every visible and positioned item had and ID attribute added - if it did not already. The array of Rect elements match to those from GetTagIDs. Each tag identifies if an element is visible or positioned, and its bounding rectangle.
		/// 
		/// </remarks>
		/// <param name="id">
		/// 
		/// The id of the window to which this applies.
		/// 
		/// </param>
		[Category("Operation"), Description("Gets an array of the locations of tagged visible items.")]
		object GetTagRects (int id);
		/// <summary>
		/// Retrieves the client side onload script return value.
		/// </summary>
		/// <remarks>
		/// 
		/// If OnLoadScript was set, any assignment or function call with the name 'onloadReturn' will be regarded as the desired return value.
		/// 
		/// </remarks>
		/// <param name="id">
		/// 
		/// The id of the window to which this applies.
		/// 
		/// </param>
		[Category("Operation"), Description("Retrieves the client side onload script return value.")]
		string GetScriptReturn (int id);
		/// <summary>
		/// Greatest interval we should wait for paint calls before rendering the page. Measured in ms.
		/// </summary>
		/// <remarks>
		/// 
		/// This option determines how long to wait for the page to complete its rendering process before loading it into the PDF or Image. 
		/// 
		/// </remarks>
		[Category("Settings"), Description("Greatest interval we should wait for paint calls before rendering the page. Measured in ms.")]
		int RepaintDelay {get; set;}
		/// <summary>
		/// The maximum amount of time to wait for repaints when using RepaintDelay (ms).
		/// </summary>
		/// <remarks>
		/// 
		/// This option is only applicable when a positive value has been specified for RepaintDelay. If more time passes than the specified timeout, the completion of the page render process will not be waited on and the page will be loaded into the PDF or Image in the state it currently exists in.  
		/// 
		/// </remarks>
		[Category("Settings"), Description("The maximum amount of time to wait for repaints when using RepaintDelay (ms).")]
		int RepaintTimeout {get; set;}
		/// <summary>
		/// Whether FireShield should be enabled.
		/// </summary>
		/// <remarks>
		/// 
		/// This option determines whether the FireShield technology should be used to scan and sanitize the inputted remote web pages for issues that may arise here.
		/// 
		/// </remarks>
		[Category("Settings"), Description("Whether FireShield should be enabled.")]
		bool FireShieldEnabled {get; set;}
		/// <summary>
		/// A set of options specific to the HTML engine.
		/// </summary>
		[Category("Settings"), Description("A set of options specific to the HTML engine.")]
		string CmdOptions {get; set;}
	}
	/// <summary>
	/// Color class.
	/// </summary>
	[ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual), GuidAttribute("47B65D06-3872-4E77-9AE9-EEC775577F75"), Category("Component"), Description("IXColor interface.")] 
	public interface IXColor {
		/// <summary>
		/// The factory for creating objects in the same application domain.
		/// </summary>
		[Category("Settings"), Description("The factory for creating objects in the same application domain.")]
		IComFactory ComFactory { get; }
		/// <summary>
		/// A string representation of the color.
		/// </summary>
		[DispId(0), Category("Settings"), Description("A string representation of the color.")]
		string String {get; set;}
		/// <summary>
		/// The red intensity of the color (0 to 255).
		/// </summary>
		[Category("RGB Settings"), Description("The red intensity of the color (0 to 255).")]
		int Red {get; set;}
		/// <summary>
		/// The green intensity of the color (0 to 255).
		/// </summary>
		[Category("RGB Settings"), Description("The green intensity of the color (0 to 255).")]
		int Green {get; set;}
		/// <summary>
		/// The blue intensity of the color (0 to 255).
		/// </summary>
		[Category("RGB Settings"), Description("The blue intensity of the color (0 to 255).")]
		int Blue {get; set;}
		/// <summary>
		/// The gray intensity of the color (0 to 255).
		/// </summary>
		[Category("Grayscale Settings"), Description("The gray intensity of the color (0 to 255).")]
		int Gray {get; set;}
		/// <summary>
		/// The cyan intensity of the color (0 to 100).
		/// </summary>
		[Category("CMYK Settings"), Description("The cyan intensity of the color (0 to 100).")]
		int Cyan {get; set;}
		/// <summary>
		/// The magenta intensity of the color (0 to 100).
		/// </summary>
		[Category("CMYK Settings"), Description("The magenta intensity of the color (0 to 100).")]
		int Magenta {get; set;}
		/// <summary>
		/// The yellow intensity of the color (0 to 100).
		/// </summary>
		[Category("CMYK Settings"), Description("The yellow intensity of the color (0 to 100).")]
		int Yellow {get; set;}
		/// <summary>
		/// The black intensity of the color (0 to 100).
		/// </summary>
		[Category("CMYK Settings"), Description("The black intensity of the color (0 to 100).")]
		int Black {get; set;}
		/// <summary>
		/// The alpha opacity of the color (0 to 255).
		/// </summary>
		[Category("Settings"), Description("The alpha opacity of the color (0 to 255).")]
		int Alpha {get; set;}
		/// <summary>
		/// The native color space for the color.
		/// </summary>
		[Category("Settings"), Description("The native color space for the color.")]
		int ColorSpace {get; set;}
	}
	/// <summary>
	/// XPoint functions and properties. Represents a point in PDF space.
	/// </summary>
	[ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual), GuidAttribute("B554BCEE-8FA0-4E96-884A-7FC4E8B0B51C"), Category("Component"), Description("IXPoint Interface.")] 
	public interface IXPoint {
		/// <summary>
		/// The factory for creating objects in the same application domain.
		/// </summary>
		[Category("Settings"), Description("The factory for creating objects in the same application domain.")]
		IComFactory ComFactory { get; }
		/// <summary>
		/// A string representation of the point.
		/// </summary>
		[DispId(0), Category("Settings"), Description("A string representation of the point.")]
		string String {get; set;}
		/// <summary>
		/// The horizontal offset of the point from the bottom left.
		/// </summary>
		[Category("Settings"), Description("The horizontal offset of the point from the bottom left.")]
		double X {get; set;}
		/// <summary>
		/// The vertical offset of the point from the bottom left.
		/// </summary>
		[Category("Settings"), Description("The vertical offset of the point from the bottom left.")]
		double Y {get; set;}
	}
	/// <summary>
	/// XEncryption functions and properties. Encryption settings for a document.
	/// </summary>
	[ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual), GuidAttribute("131831EE-F99E-4414-B759-65972C6F54C1"), Category("Component"), Description("IXEncryption interface.")] 
	public interface IXEncryption {
		/// <summary>
		/// The factory for creating objects in the same application domain.
		/// </summary>
		[Category("Settings"), Description("The factory for creating objects in the same application domain.")]
		IComFactory ComFactory { get; }
		/// <summary>
		/// The level of encryption to use.
		/// </summary>
		[Category("Settings"), Description("The level of encryption to use.")]
		int Type {get; set;}
		/// <summary>
		/// The crypt method for strings.
		/// </summary>
		[Category("Settings"), Description("The crypt method for strings.")]
		int StringCryptionMethod {get; }
		/// <summary>
		/// The crypt method for streams.
		/// </summary>
		[Category("Settings"), Description("The crypt method for streams.")]
		int StreamCryptionMethod {get; }
		/// <summary>
		/// Sets the crypt methods.
		/// </summary>
		[Category("Settings"), Description("Sets the crypt methods.")]
		void SetCryptMethods (int stringMethod, [Optional]object streamMethod);
		/// <summary>
		/// The user password.
		/// </summary>
		[Category("Settings"), Description("The user password.")]
		string Password {get; set;}
		/// <summary>
		/// The owner password.
		/// </summary>
		[Category("Settings"), Description("The owner password.")]
		string OwnerPassword {get; set;}
		/// <summary>
		/// Whether to encrypt the document metadata.
		/// </summary>
		[Category("Settings"), Description("Whether to encrypt the document metadata.")]
		bool EncryptMetadata {get; set;}
		/// <summary>
		/// Whether a user can print the document.
		/// </summary>
		[Category("Settings"), Description("Whether a user can print the document.")]
		bool CanPrint {get; set;}
		/// <summary>
		/// Whether a user can modify the document.
		/// </summary>
		[Category("Settings"), Description("Whether a user can modify the document.")]
		bool CanChange {get; set;}
		/// <summary>
		/// Whether a user can copy from the document.
		/// </summary>
		[Category("Settings"), Description("Whether a user can copy from the document.")]
		bool CanCopy {get; set;}
		/// <summary>
		/// Whether a user can edit the document.
		/// </summary>
		[Category("Settings"), Description("Whether a user can edit the document.")]
		bool CanEdit {get; set;}
		/// <summary>
		/// Whether a user can fill forms in the document.
		/// </summary>
		[Category("Settings"), Description("Whether a user can fill forms in the document.")]
		bool CanFillForms {get; set;}
		/// <summary>
		/// Whether a user can extract detail from the document.
		/// </summary>
		[Category("Settings"), Description("Whether a user can extract detail from the document.")]
		bool CanExtract {get; set;}
		/// <summary>
		/// Whether a user can assemble the document.
		/// </summary>
		[Category("Settings"), Description("Whether a user can assemble the document.")]
		bool CanAssemble {get; set;}
		/// <summary>
		/// Whether a user can print a high resolution copy of the document.
		/// </summary>
		[Category("Settings"), Description("Whether a user can print a high resolution copy of the document.")]
		bool CanPrintHi {get; set;}
	}
	/// <summary>
	/// XImage functions and properties. Wraps a PDF image resource.
	/// </summary>
	/// <remarks>
	/// 
	/// Normal instantiation of an image is behind the scenes. For example, by simply adding an image to the page, and not having to go to the step of instantiate the image resource. However, adding an image in the procedural way will enable the user to manipulate the image outside the scope of a document.
	/// 
	/// </remarks>
	[ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual), GuidAttribute("239AD3A3-713F-46DD-B68D-86D45F12BB84"), Category("Component"), Description("IXImage interface.")] 
	public interface IXImage {
		/// <summary>
		/// The factory for creating objects in the same application domain.
		/// </summary>
		[Category("Settings"), Description("The factory for creating objects in the same application domain.")]
		IComFactory ComFactory { get; }
		/// <summary>
		/// For internal use only.
		/// </summary>
		[Category("Settings"), Description("For internal use only.")]
		IntPtr GetInternalData (IntPtr p);
		/// <summary>
		/// Load an image from a file.
		/// </summary>
		[Category("Settings"), Description("Load an image from a file.")]
		void SetFile (string path);
		/// <summary>
		/// Load an image from data.
		/// </summary>
		[Category("Settings"), Description("Load an image from data.")]
		void SetData (object data);
		/// <summary>
		/// Assign a soft mask to the image.
		/// </summary>
		[Category("Settings"), Description("Assign a soft mask to the image.")]
		void SetMask (WebAlvetor.ABCpdf14.XImage mask, bool invert);
		/// <summary>
		/// The type of image.
		/// </summary>
		[Category("Settings"), Description("The type of image.")]
		string Type {get;}
		/// <summary>
		/// The number of frames in the image.
		/// </summary>
		[Category("Settings"), Description("The number of frames in the image.")]
		int FrameCount {get;}
		/// <summary>
		/// The currently selected frame.
		/// </summary>
		[Category("Settings"), Description("The currently selected frame.")]
		int Frame {get; set;}
		/// <summary>
		/// The width of the current frame (pixels).
		/// </summary>
		[Category("Settings"), Description("The width of the current frame (pixels).")]
		int Width {get;}
		/// <summary>
		/// The height of the current frame (pixels).
		/// </summary>
		[Category("Settings"), Description("The height of the current frame (pixels).")]
		int Height {get;}
		/// <summary>
		/// The horizontal resolution of the current frame (DPI).
		/// </summary>
		[Category("Settings"), Description("The horizontal resolution of the current frame (DPI).")]
		double HRes {get;}
		/// <summary>
		/// The vertical resolution of the current frame (DPI).
		/// </summary>
		[Category("Settings"), Description("The vertical resolution of the current frame (DPI).")]
		double VRes {get;}
		/// <summary>
		/// The current selection rectangle.
		/// </summary>
		[Category("Settings"), Description("The current selection rectangle.")]
		XRect Selection {get;}
		/// <summary>
		/// The physical bounds of the image in points.
		/// </summary>
		[Category("Settings"), Description("The physical bounds of the image in points.")]
		XRect BoundingBox {get;}
		/// <summary>
		/// Whether the image can be added indirect.
		/// </summary>
		[Category("Settings"), Description("Whether the image can be added indirect.")]
		bool Indirect {get;}
		/// <summary>
		/// Clears the image freeing up resources.
		/// </summary>
		[Category("Operation"), Description("Clears the image freeing up resources.")]
		void Clear ();
	}
}
