using System;

namespace WebAlvetor.ABCpdf11
{
// ------------------------------------------------------------------------
	/// <summary>
	/// A helper filter to give only the HtmlOptions supported by Gecko HTML engine.
	/// </summary>
	[System.ComponentModel.Category("Component")]
	[System.ComponentModel.Description("helper filter to give only the HtmlOptions supported by Gecko HTML engine.")]
	public interface IHtmlGeckoOptions
	{
		/// <summary>
		/// Gets the version of the Gecko engine.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Gets the version of the Gecko engine.")]
		System.Version GetGeckoVersion();

		/// <summary>
		/// The width of the virtual browser in pixels.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The width of the virtual browser in pixels.")]
		int BrowserWidth{ get; set; }

		/// <summary>
		/// A user name to be used for authentication.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("A user name to be used for authentication.")]
		string LogonName{ get; set; }

		/// <summary>
		/// A password to be used for authentication.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("A password to be used for authentication.")]
		string LogonPassword{ get; set; }

		/// <summary>
		/// Whether hyperlinks should be live.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether hyperlinks should be live.")]
		bool AddLinks{ get; set; }

		/// <summary>
		/// Whether form fields should be live.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether form fields should be live.")]
		bool AddForms{ get; set; }

		/// <summary>
		/// Whether movies and other active content should be live.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether movies and other active content should be live.")]
		bool AddMovies{ get; set; }

		/// <summary>
		/// Whether the location of certain tags should be noted.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether the location of certain tags should be noted.")]
		bool AddTags{ get; set; }

		/// <summary>
		/// Whether the values of form elements, except radio buttons, with the same name are distinct.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether the values of form elements, except radio buttons, with the same name are distinct.")]
		bool MakeFieldNamesUnique{ get; set; }

		/// <summary>
		/// Whether font substitution should be used to reduce file size.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether font substitution should be used to reduce file size.")]
		bool FontSubstitute{ get; set; }

		/// <summary>
		/// Whether fonts should be embedded rather than referenced.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether fonts should be embedded rather than referenced.")]
		bool FontEmbed{ get; set; }

		/// <summary>
		/// Whether embedded fonts should be subset.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether embedded fonts should be subset.")]
		bool FontSubset{ get; set; }

		/// <summary>
		/// Whether fonts with restricted licensing should be protected from embedding.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether fonts with restricted licensing should be protected from embedding.")]
		bool FontProtection{ get; set; }

		/// <summary>
		/// The quality of compression acceptable for continuous tone images such as JPEGs.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The quality of compression acceptable for continuous tone images such as JPEGs.")]
		int ImageQuality{ get; set; }

		/// <summary>
		/// The maximum amount of time allowed for obtaining a page (ms).
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The maximum amount of time allowed for obtaining a page (ms).")]
		int Timeout{ get; set; }

		/// <summary>
		/// The minimum number of content items required for a page to be valid.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The minimum number of content items required for a page to be valid.")]
		int ContentCount{ get; set; }

		/// <summary>
		/// The number of times a page should be retried if unavailable or invalid.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The number of times a page should be retried if unavailable or invalid.")]
		int RetryCount{ get; set; }

		/// <summary>
		/// Whether content should be rendered in multipaged format.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether content should be rendered in multipaged format.")]
		bool HideBackground{ get; set; }

		/// <summary>
		/// A script to be run after the page is loaded.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("A script to be run after the page is loaded.")]
		string OnLoadScript{ get; set; }

		/// <summary>
		/// The request method for URL.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The request method for URL.")]
		UrlRequestMethodType RequestMethod{ get; set; }

		/// <summary>
		/// The CSS media to use.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The CSS media to use.")]
		MediaType Media{ get; set; }

		/// <summary>
		/// Whether to enable JavaScript and VBScript.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether to enable JavaScript and VBScript.")]
		bool UseScript{ get; set; }

		/// <summary>
		/// Whether any proxy servers should re-request items of content.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether any proxy servers should re-request items of content.")]
		bool UseNoCache{ get; set; }

		/// <summary>
		/// Whether to improve the support for page-break-inside of avoid.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether to improve the support for page-break-inside of avoid.")]
		bool ImprovePageBreakAvoid{ get; set; }

		/// <summary>
		/// Whether to improve the support for page break in table to prevent missing rows.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether to improve the support for page break in table to prevent missing rows.")]
		bool ImprovePageBreakInTable{ get; set; }

		/// <summary>
		/// Whether to disable the default background color.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether to disable the default background color.")]
		bool NoDefaultBackground{ get; set; }

		/// <summary>
		/// Whether to disable the snap rounding of coordinates and lengths.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether to disable the snap rounding of coordinates and lengths.")]
		bool NoSnapRounding{ get; set; }

		/// <summary>
		/// The minimum width to be used for auto-sized pages.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The minimum width to be used for auto-sized pages.")]
		int InitialWidth{ get; set; }

		/// <summary>
		/// The options for new worker processes.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The options for new worker processes.")]
		XHtmlProcessOptions ProcessOptions{ get; }

		/// <summary>
		/// Convert external links to internal links wherever possible.
		/// </summary>
		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("Convert external links to internal links wherever possible.")]
		void LinkPages();

		/// <summary>
		/// Convert external links to internal links.
		/// </summary>
		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("Convert external links to internal links.")]
		int LinkDestinations(System.Collections.Generic.IEnumerable<int> ids);
		
		/// <summary>
		/// Convert external links to internal links.
		/// </summary>
		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("Convert external links to internal links.")]
		int LinkDestinations(System.Collections.Generic.IEnumerable<int> linkIDs, System.Collections.Generic.IEnumerable<int> destIDs, bool linkPages);
		/// <summary>
		/// Gets an array of the HTML IDs of tagged visible items.
		/// </summary>
		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("Gets an array of the HTML IDs of tagged visible items.")]
		string[] GetTagIDs(int id);

		/// <summary>
		/// Gets an array of the locations of tagged visible items.
		/// </summary>
		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("Gets an array of the locations of tagged visible items.")]
		XRect[] GetTagRects(int id);

		/// <summary>
		/// Gets an array of the locations of tagged visible items before Doc.Transform is applied.
		/// </summary>
		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("Gets an array of the locations of tagged visible items before Doc.Transform is applied.")]
		XRect[] GetTagUntransformedRects(int id);

		/// <summary>
		/// Retrieves the HTTP status code.
		/// </summary>
		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("Retrieves the HTTP status code.")]
		int GetHttpStatusCode(int id);

		/// <summary>
		/// Retrieves the client side onload script return value.
		/// </summary>
		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("Retrieves the client side onload script return value.")]
		string GetScriptReturn(int id);

		/// <summary>
		/// Terminates the threads or processes for the HTML Engine.
		/// </summary>
		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("Terminates the threads or processes for the HTML Engine.")]
		int EndTasks(TaskState condition);
	} // IHtmlGeckoOptions
	
// ------------------------------------------------------------------------
} // WebAlvetor.ABCpdf11
