using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf8;
using WebAlvetor.ABCpdf9;

namespace WebAlvetor.ABCpdf9
{
	/// <summary>
	/// Options available for Gecko parsing and layout.
	/// </summary>
	[DescriptionAttribute("helper filter to give only the HtmlOptions supported by Gecko HTML engine.")]
	[CategoryAttribute("Component")]
	public interface IHtmlGeckoOptions
	{

		/// <summary>
		/// Version of the Gecko engine
		/// </summary>
		[DescriptionAttribute("Gets the version of the Gecko engine.")]
		[CategoryAttribute("Settings")]
		Version GetGeckoVersion();

		/// <summary>
		/// Allows hyperlinks to be live when true
		/// </summary>
		[DescriptionAttribute("Whether hyperlinks should be live.")]
		[CategoryAttribute("Settings")]
		bool AddLinks { get; set; }

		/// <summary>
		/// Allows movies and other active content to be live when true
		/// </summary>
		[DescriptionAttribute("Whether movies and other active content should be live.")]
		[CategoryAttribute("Settings")]
		bool AddMovies { get; set; }

		/// <summary>
		/// Allows form fields to be live when true
		/// </summary>
		[DescriptionAttribute("Whether form fields should be live.")]
		[CategoryAttribute("Settings")]
		bool AddForms { get; set; }

		/// <summary>
		/// Allows tags to be noted when true
		/// </summary>
		[DescriptionAttribute("Whether the location of certain tags should be noted.")]
		[CategoryAttribute("Settings")]
		bool AddTags { get; set; }

		/// <summary>
		/// Allows form elements other than radio buttons with the same name to have distinct values when true
		/// </summary>
		[DescriptionAttribute("Whether the values of form elements, except radio buttons, with the same name are distinct.")]
		[CategoryAttribute("Settings")]
		bool MakeFieldNamesUnique { get; set; }

		/// <summary>
		/// Facilitates smaller file sizes when true
		/// </summary>
		[DescriptionAttribute("Whether font substitution should be used to reduce file size.")]
		[CategoryAttribute("Settings")]
		bool FontSubstitute { get; set; }

		/// <summary>
		/// Keeps fonts even without access when true
		/// </summary>
		[DescriptionAttribute("Whether fonts should be embedded rather than referenced.")]
		[CategoryAttribute("Settings")]
		bool FontEmbed { get; set; }

		/// <summary>
		/// Keeps subsets of embedded fonts when true
		/// </summary>
		[DescriptionAttribute("Whether embedded fonts should be subset.")]
		[CategoryAttribute("Settings")]
		bool FontSubset { get; set; }

		/// <summary>
		/// Respects licensing when true
		/// </summary>
		[DescriptionAttribute("Whether fonts with restricted licensing should be protected from embedding.")]
		[CategoryAttribute("Settings")]
		bool FontProtection { get; set; }

		/// <summary>
		/// Compression for JPEGs
		/// </summary>
		[DescriptionAttribute("The quality of compression acceptable for continuous tone images such as JPEGs.")]
		[CategoryAttribute("Settings")]
		int ImageQuality { get; set; }

		/// <summary>
		/// Sets the timeout in milliseconds
		/// </summary>
		[DescriptionAttribute("The maximum amount of time allowed for obtaining a page (ms).")]
		[CategoryAttribute("Settings")]
		int Timeout { get; set; }

		/// <summary>
		/// Sets an authentication name
		/// </summary>
		[DescriptionAttribute("A user name to be used for authentication.")]
		[CategoryAttribute("Settings")]
		string LogonName { get; set; }

		/// <summary>
		/// Sets an authentication password
		/// </summary>
		[DescriptionAttribute("A password to be used for authentication.")]
		[CategoryAttribute("Settings")]
		string LogonPassword { get; set; }

		/// <summary>
		/// Minimum width to use for auto-sizing pages
		/// </summary>
		[DescriptionAttribute("The minimum width to be used for auto-sized pages.")]
		[CategoryAttribute("Settings")]
		int InitialWidth { get; set; }

		/// <summary>
		/// Number of times to retry a request.
		/// </summary>
		[DescriptionAttribute("The number of times a page should be retried if unavailable or invalid.")]
		[CategoryAttribute("Settings")]
		int RetryCount { get; set; }

		/// <summary>
		/// OnLoad script to use
		/// </summary>
		[DescriptionAttribute("A script to be run after the page is loaded.")]
		[CategoryAttribute("Settings")]
		string OnLoadScript { get; set; }

		/// <summary>
		/// Method used for URL requests
		/// </summary>
		[DescriptionAttribute("The request method for URL.")]
		[CategoryAttribute("Settings")]
		UrlRequestMethodType RequestMethod { get; set; }

		/// <summary>
		/// Allow scripting
		/// </summary>
		[DescriptionAttribute("Whether to enable JavaScript and VBScript.")]
		[CategoryAttribute("Settings")]
		bool UseScript { get; set; }

		/// <summary>
		/// CSS media
		/// </summary>
		[DescriptionAttribute("The CSS media to use.")]
		[CategoryAttribute("Settings")]
		MediaType Media { get; set; }

		/// <summary>
		/// The options for new worker processes.
		/// </summary>
		[DescriptionAttribute("The options for new worker processes.")]
		[CategoryAttribute("Settings")]
		XHtmlProcessOptions ProcessOptions { get; }

		/// <summary>
		/// Gets the HTML IDs of tagged visible items as an array of strings
		/// </summary>
		/// <param name="id">Page ID</param>
		/// <returns>Array of strings</returns>
		[DescriptionAttribute("Gets an array of the HTML IDs of tagged visible items.")]
		[CategoryAttribute("Operation")]
		string[] GetTagIDs(int id);

		/// <summary>
		/// Gets the source rectangles of tagged visible items as an array of XRects.
		/// </summary>
		/// <param name="id">Page ID</param>
		/// <returns>Array of XRect objects</returns>
		[DescriptionAttribute("Gets an array of the locations of tagged visible items.")]
		[CategoryAttribute("Operation")]
		XRect[] GetTagRects(int id);

		/// <summary>
		/// Terminates the threads or processes for the HTML Engine.
		/// </summary>
		/// <param name="condition">The condition of the tasks to discard.
		/// </param>
		[DescriptionAttribute("Terminates the threads or processes for the HTML Engine.")]
		[CategoryAttribute("Operation")]
		int EndTasks(TaskState condition);
	}
}
