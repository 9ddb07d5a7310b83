using System;

namespace WebAlvetor.ABCpdf11
{
// ------------------------------------------------------------------------
	/// <summary>
	/// A helper filter to give only the HtmlOptions supported by the ABCChrome engine.
	/// </summary>
	[System.ComponentModel.Category("Component")]
	[System.ComponentModel.Description("A helper filter to give only the HtmlOptions supported by the ABCChrome engine.")]
	public interface IHtmlChromeOptions
	{
		/// <summary>
		/// The minimum width to be used for auto-sized pages.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The minimum width to be used for auto-sized pages.")]
		int InitialWidth{ get; set; }

		/// <summary>
		/// The width of the virtual browser in pixels.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The width of the virtual browser in pixels.")]
		int BrowserWidth{ get; set; }

		/// <summary>
		/// Whether hyperlinks should be live.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether hyperlinks should be live.")]
		bool AddLinks{ get; set; }

		/// <summary>
		/// Ignores certificate-related errors.  Default is true.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Ignores certificate-related errors. Default is true.")]
		bool IgnoreCertificateErrors{ get; set; }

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
		/// Whether form fields should be live.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether form fields should be live.")]
		bool AddForms{ get; set; }

		/// <summary>
		/// Whether the location of certain tags should be noted.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether the location of certain tags should be noted.")]
		bool AddTags{ get; set; }

		/// <summary>
		/// Whether to hide background graphics on a page.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether to hide background graphics on a page.")]
		bool HideBackground{ get; set; }

		/// <summary>
		/// The maximum amount of time allowed for obtaining a page (ms).
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The maximum amount of time allowed for obtaining a page (ms).")]
		int Timeout{ get; set; }

		/// <summary>
		/// The number of times a page should be retried if unavailable or invalid.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The number of times a page should be retried if unavailable or invalid.")]
		int RetryCount{ get; set; }

		/// <summary>
		/// The maximum interval to wait.for paint prior to assuming page is rendered (ms).
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The maximum interval to wait.for paint prior to assuming page is rendered (ms).")]
		int RepaintDelay{ get; set; }

		/// <summary>
		/// The maximum amount of time to wait for repaints when using RepaintDelay (ms).
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The maximum amount of time to wait for repaints when using RepaintDelay (ms).")]
		int RepaintTimeout{ get; set; }

		/// <summary>
		/// A script to be run after the page is loaded.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("A script to be run after the page is loaded.")]
		string OnLoadScript{ get; set; }

		/// <summary>
		/// Convert external links to internal links wherever possible.
		/// </summary>
		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("Convert external links to internal links wherever possible.")]
		void LinkPages();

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
		/// The options for new worker processes.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The options for new worker processes.")]
		XHtmlProcessOptions ProcessOptions{ get; }

		/// <summary>
		/// Terminates the threads or processes for the HTML Engine.
		/// </summary>
		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("Terminates the threads or processes for the HTML Engine.")]
		int EndTasks(TaskState condition);

		/// <summary>
		/// The FireShield settings that dynamically determine the file access that
		/// should be allowed for HTML conversion.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The FireShield settings that dynamically determine the file access that should be allowed for HTML conversion.")]
		XHtmlFireShield FireShield{ get; }

		/// <summary>
		/// Whether a proxy server should be used.  This property is false by default as the search for proxy server settings can reduce performance.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether a proxy server should be used. This property is false by default as the search for proxy server settings can reduce performance.")]
		bool UseProxyServer{ get; set; }
	} // IHtmlChromeOptions
	
// ------------------------------------------------------------------------
} // WebAlvetor.ABCpdf11
