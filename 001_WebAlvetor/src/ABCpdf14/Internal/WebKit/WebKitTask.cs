/*
 * Collects the settings for one WebKit conversion run and turns them into a command line and a
 * FireShield rule set. The constructor translates NHtmlOptions into two ordered option lists:
 * global options, written before the source argument, and page options, written after it. Callers
 * set UrlOrFilepath and OutputFilepath, may call SetAspectRatio, and then call GetCommandlineArgs
 * and, when FireShieldEnabled, GetFireShieldRules. Both of those read the path fields, so the
 * fields must be set first. Options are kept in call order, and repeated names are not merged.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Globalization;

namespace WebAlvetor.ABCpdf14.Internal.WebKit
{
	// Internal context.
	//
	internal sealed class WebKitTask
	{
		public readonly HtmlFireShieldOptions FireShieldOptions;
		/// <summary>
		/// Log path passed to GetPreCoreRules when the rule set is built.
		/// </summary>
		public readonly string FShieldLogPath;

		public string UrlOrFilepath;
		public string OutputFilepath;
		/// <summary>
		/// Milliseconds; the constructor replaces this default with options.Timeout.
		/// </summary>
		public int Timeout = 20000;

		/// <summary>
		/// Page options follow the source argument; a null value writes the name alone.
		/// </summary>
		List<Tuple<string, string>> pageOptions = new List<Tuple<string, string>>();
		/// <summary>
		/// Global options go before the source argument.
		/// </summary>
		List<Tuple<string, string>> globalOptions = new List<Tuple<string, string>>();
		
		public WebKitTask(NHtmlOptions options, int browserWidth, HtmlFireShieldOptions fShieldOptions, string accessLogPath)
		{
			FireShieldOptions = fShieldOptions;
			FShieldLogPath = accessLogPath;

			AddGlobalOption("--disable-local-file-access", null);
			AddGlobalOption("--disable-javascript", null);
			AddGlobalOption("--disable-plugins", null);
			AddGlobalOption("--disable-local-file-access", null);
			
			// The viewport is set only for a positive width; zero or less leaves the converter's
			// default.
			if (browserWidth > 0) 
			{
				AddGlobalOption("--viewport-size", browserWidth.ToString());
			}
			
			if (options.UseScript) {
			
				AddGlobalOption("--debug-javascript", null);
				AddGlobalOption("--enable-javascript", null);

				// The value passed is RepaintTimeout, and the option is added only when both
				// RepaintDelay and RepaintTimeout are positive.
				if (options.RepaintDelay > 0 && options.RepaintTimeout > 0) 
				{
					AddOption("--javascript-delay", $"{options.RepaintTimeout}");
				}

				if (!string.IsNullOrWhiteSpace(options.OnLoadScript))
				{
					// The script is flattened to one line and quoted, so it reaches the converter
					// as a single argument.
					var jsCmd = ParseScriptCommand(options.OnLoadScript);
					AddOption("--run-script", jsCmd);
				} 
				  
				AddOption("--no-stop-slow-scripts", null);

			} else {
				
				AddGlobalOption("--no-javascript", null);
				
			}

			AddOption("--load-media-type", null);
			if (options.Media == HtmlMedia.NHTML_MEDIA_EMAIL) 
			{	
				AddOption("--load-error-handling", "ignore");
			}
			else
			{	
				AddOption("--load-error-handling", "ignore");
			}
			   
			// Links are removed only when AddLinks is false.
			if (!options.AddLinks) {
				AddOption("--disable-external-links", null);
				AddOption("--disable-internal-links", null);
			}

			AddGlobalOption("--load-error-handling", "ignore");

			if (options.HideBackground) {
				AddOption("--real-transparency", null);
			}
			
			AddGlobalOption("--margin-left", "0");
			AddGlobalOption("--margin-right", "0");
			AddGlobalOption("--margin-top", "0");  

			// A zero or negative options.Timeout is copied as is, because no range check applies
			// here.
			Timeout = options.Timeout;
		}

		// This is to get rid of any newlines - these break the arg parsing done by the Qt API for the commandline arguments.
		
		private string ParseScriptCommand(string cmd)
		{
			// Each line-ending form is removed, so "a();\r\nb();" becomes "a();b();" before
			// quoting.
			var stepOne = cmd.Replace("\r\n", string.Empty).Replace("\n", string.Empty).Replace("\r", string.Empty);
			return QuoteArgument(stepOne);
		}

		// Wraps a value in quotes so that it is read back as a single command line argument.
		private static string QuoteArgument(string arg)
		{
			// Null stays null; in GetCommandlineArgs the interpolation then writes nothing after
			// the space.
			if (arg == null) return null;
			var sb = new StringBuilder("\"");
			// Backslashes are counted rather than copied, because how they are escaped depends on
			// the character that follows them.
			int backslashes = 0;
			foreach (char c in arg) {
				if (c == '\\') {
					backslashes++;
					continue;
				}
				if (c == '"') {
					// Backslashes in front of a quote are doubled, and one more escapes the quote:
					// a\"b becomes "a\\\"b".
					sb.Append('\\', backslashes * 2 + 1);
				} else {
					// Backslashes that are not followed by a quote are copied unchanged.
					sb.Append('\\', backslashes);
				}
				sb.Append(c);
				backslashes = 0;
			}
			// Trailing backslashes are doubled so they cannot escape the closing quote: c:\dir\
			// becomes "c:\dir\\".
			sb.Append('\\', backslashes * 2);
			sb.Append('"');
			return sb.ToString();
		}

		public void SetAspectRatio(double width, double height) {
			// Width and height are rounded, then divided by 1000 before the "mm" suffix, so 210600
			// gives "210.6mm".
			int iw = (int)Math.Round(width);
			int ih = (int)Math.Round(height);
			// InvariantCulture keeps the decimal separator a dot whatever the thread culture is.
			AddGlobalOption("--page-width", $"{(iw / 1000.0).ToString(CultureInfo.InvariantCulture)}mm");
			AddGlobalOption("--page-height", $"{(ih / 1000.0).ToString(CultureInfo.InvariantCulture)}mm");
		}

		public void AddGlobalOption(string name, string value=null) {
			globalOptions.Add(new Tuple<string, string>(name, value));
		}

		public void AddOption(string name, string value=null) {
			pageOptions.Add(new Tuple<string, string>(name, value));
		}

		public bool FireShieldEnabled
		{
			// Any policy other than None turns on the rule set.
			get { return FireShieldOptions.Policy != HtmlFireShieldOptions.Enforcement.None; }
		}

		public string GetFireShieldRules()
		{
			if (!FireShieldEnabled) return string.Empty;
				
			var fsData = new StringBuilder();		

			// add standard wkhtmltopdf rules
			FireShieldOptions.GetPreCoreRules(fsData, FShieldLogPath);
			// Adds read rules for the source file's directory (only for file URLs) and for the
			// output file path itself.
			AddWkPageRules(fsData, UrlOrFilepath);
			AddWkPageRule(fsData, OutputFilepath);
			HtmlFireShieldOptions.OptionalOptions opts = new HtmlFireShieldOptions.OptionalOptions {
				TempDir = WebKitWorker.TempDir.Path,
			};			
			FireShieldOptions.GetPostCoreRules(fsData, opts);

			// The directory of the converter executable replaces the ?fsqtpath? placeholder.
			var wkexePath = Path.GetDirectoryName(WebKitPool.GetWkHtmlToPdfPath());
			
			// Temp directories are expanded before the two placeholder replacements below.
			HtmlFireShieldOptions.ExpandTempDirsInFireShieldRules(fsData);
			return fsData.Replace("?fstempdir?", WebKitWorker.TempDir.Path).Replace("?fsqtpath?", wkexePath).ToString();
		}

		private static void AddWkPageRules(StringBuilder sb, string absUrlLikeString) {
			var par = absUrlLikeString;
			if (par.StartsWith("file:///")) {
				par = absUrlLikeString.Substring("file:///".Length);
			} else if (par.StartsWith("file://")) {
				par = absUrlLikeString.Substring("file://".Length);
			} else {
				return;
			}
			// Slashes are turned into backslashes before the directory is taken, so "C:/a/b.html"
			// gives "C:\a".
			var path = Path.GetDirectoryName(par.Replace('/', '\\'));		
			AddWkPageRule(sb, path);
			var decodedPath = HttpUtils.UrlDecode(path);
			// When HttpUtils.UrlDecode changes the path, both the encoded and the decoded form get
			// a rule.
			if (path != decodedPath) {
				AddWkPageRule(sb, decodedPath);
			}
		}
		
		private static void AddWkPageRule(StringBuilder sb, string path) {
			// Each rule is one line of the form *readFile,<path>, ending with a comma.
			sb.AppendLine($"*readFile,{path},");
		}

		/// <summary>
		/// The result is the global options, then the quoted source, then the page options, each
		/// token led by a space. Values are not quoted here, which is why the script is quoted
		/// beforehand; the worker appends the output path last.
		/// </summary>
		public string GetCommandlineArgs() {
			StringBuilder sb = new StringBuilder();
			foreach (var tup in globalOptions) {
				sb.Append($" {tup.Item1}");
				if (tup.Item2 != null) {
					sb.Append($" {tup.Item2}");
				}
			}
			
			sb.Append($" {QuoteArgument(UrlOrFilepath)}");

			foreach (var tup in pageOptions) {
				sb.Append($" {tup.Item1}");
				if (tup.Item2 != null) {
					sb.Append($" {tup.Item2}");
				}
			}
			return sb.ToString();
		}
	}
}
