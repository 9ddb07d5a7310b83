namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>Names of the WebKit engine's host program (wkhtmltopdf) and of the folder it is unpacked into.</summary>
	internal static class Internal_Constants
	{
		public const string WkHtmlToPdfExe = "wkhtmltopdf.exe";
		public const string WkHtmlToPdfCurrentFolder = "wkhtmltopdf";
	}

	internal static class GlobalConst
	{
		public const string WKHTMLTOPDF_EXTRACTED_RELPATH = "wkhtmltopdf";
	}

	internal static class Debugging
	{
		/// <summary>The subject under which failed checks of the engine's files are logged.</summary>
		public const string kLogLocalErrors = "WebKit";
	}

	internal static class ChromeSettings
	{
		public const string BrowserTitle = "WebKit";
	}

	/// <summary>The CSS media values of NHtmlOptions.Media: print and screen as MediaType, then e-mail.</summary>
	internal static class HtmlMedia
	{
		public const int NHTML_MEDIA_PRINT = 0;
		public const int NHTML_MEDIA_SCREEN = 1;
		public const int NHTML_MEDIA_EMAIL = 2;
	}
}
