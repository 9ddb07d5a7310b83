/*
 * Turns NHtmlOptions into a wkhtmltopdf command line and, when a FireShield policy is active, into
 * sandbox rules for a single conversion. The constructor fills two ordered option lists: global
 * options go before the input argument and page options go after it. GetCommandlineArgs joins both
 * lists around the quoted input. GetFireshieldRules allows the input's directory and the output
 * file, serializes them through FireShieldOptions, and fills in the {TempDir} and {BinDir}
 * placeholders. UrlOrFilepath must be set before either method is called.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace WebAlvetor.ABCpdf12.Internal.WebKit
{
	internal class WebKitTask
	{
		public readonly HtmlFireShieldOptions FireShieldOptions;
		public readonly string FShieldLogPath;

		string urlOrFilepath;
		string outputFilepath;
		/// <summary>
		/// The constructor always overwrites this default with nhtmlOptions.Timeout, which the
		/// worker reads as milliseconds.
		/// </summary>
		int timeout = 20000;
		/// <summary>
		/// Page options are written after the input argument in insertion order, and a null value
		/// means a bare flag.
		/// </summary>
		List<Tuple<string, string>> options = new List<Tuple<string, string>>();
		/// <summary>
		/// Global options are written before the input argument in insertion order.
		/// </summary>
		List<Tuple<string, string>> globalOptions = new List<Tuple<string, string>>();

		public string Log;

		public WebKitTask(NHtmlOptions nhtmlOptions, HtmlFireShieldOptions fireShieldOptions, string fShieldLogPath)
		{
			this.FireShieldOptions = fireShieldOptions;
			FShieldLogPath = fShieldLogPath;
			AddGlobalOption("--margin-top", "0");
			AddGlobalOption("--margin-bottom", "0");
			AddGlobalOption("--margin-left", "0");
			AddGlobalOption("--margin-right", "0");

			if (nhtmlOptions.BrowserWidth > 0)
				AddGlobalOption("--viewport-size", nhtmlOptions.BrowserWidth.ToString());

			if (nhtmlOptions.UseScript)
			{
				AddGlobalOption("--run-script", null);
				AddGlobalOption("--window-status", null);
				// Both values must be positive, but only the timeout is passed on.
				if (nhtmlOptions.RepaintDelay > 0 && nhtmlOptions.RepaintTimeout > 0)
				{
					AddOption("--window-status-repaint-timeout", $"{nhtmlOptions.RepaintTimeout}");
				}
				if (!string.IsNullOrWhiteSpace(nhtmlOptions.OnLoadScript))
				{
					// The script is always quoted so it reaches the process as one argument.
					var formatted = ConvertScript(nhtmlOptions.OnLoadScript);
					AddOption("--run-script", formatted);
				}
				AddOption("--wait-for-window-status", null);
			}
			else
			{
				AddGlobalOption("--disable-javascript", null);
			}

			AddOption("--no-stop-slow-scripts", null);

			if (nhtmlOptions.Media == NMedia.Print)
				AddOption("--print-media-type", null);
			else
				AddOption("--no-print-media-type", null);

			if (!nhtmlOptions.AddLinks)
			{
				AddOption("--disable-external-links", null);
				AddOption("--disable-internal-links", null);
			}

			AddGlobalOption("--background", null);

			if (nhtmlOptions.HideBackground)
			{
				AddOption("--no-background", null);
			}

			AddGlobalOption("--load-error-handling", "ignore");
			AddGlobalOption("--load-media-error-handling", "ignore");
			AddGlobalOption("--encoding", "UTF-8");

			this.Timeout = nhtmlOptions.Timeout;
		}

		private string ConvertScript(string js)
		{
			// Double spaces are collapsed and line breaks are kept, so statements and tokens stay
			// separated inside the single quoted argument.
			var minified = js.Replace("  ", " ").Replace("\r\n", "\n");
			return QuoteArgument(minified, true);
		}

		/// <summary>
		/// Follows the Windows argument convention: a run of n backslashes becomes 2n+1 before a
		/// quote and 2n before the closing quote. For example, a\"b becomes "a\\\"b".
		/// </summary>
		private static string QuoteArgument(string arg, bool alwaysQuote = false)
		{
			// A null or empty argument is emitted as "" so it still occupies a position.
			if (arg == null)
				arg = string.Empty;
			if (!alwaysQuote && arg.Length > 0 && arg.IndexOfAny(new[] { ' ', '\t', '\n', '\v', '\r', '"' }) < 0)
				return arg;
			var sb = new StringBuilder();
			sb.Append('"');
			int backslashes = 0;
			foreach (char c in arg)
			{
				if (c == '\\')
				{
					backslashes++;
					continue;
				}
				if (c == '"')
					sb.Append('\\', backslashes * 2 + 1);
				else
					sb.Append('\\', backslashes);
				backslashes = 0;
				sb.Append(c);
			}
			// Trailing backslashes are doubled so they do not escape the closing quote.
			sb.Append('\\', backslashes * 2);
			sb.Append('"');
			return sb.ToString();
		}

		public void SetAspectRation(int pageWidth, int pageHeight)
		{
			// Sizes are in thousandths of an inch. For example, 8500 gives 8.5in.
			AddGlobalOption("--page-width", $"{(pageWidth / 1000.0).ToString(CultureInfo.InvariantCulture)}in");
			AddGlobalOption("--page-height", $"{(pageHeight / 1000.0).ToString(CultureInfo.InvariantCulture)}in");
		}

		public bool FireShieldEnabled
		{
			// Any policy other than None turns on sandbox rules and the FireShield file checks.
			get => this.FireShieldOptions.Policy != FileShieldPolicy.None;
		}

		public string UrlOrFilepath
		{
			get
			{
				return this.urlOrFilepath;
			}
			set
			{
				this.urlOrFilepath = value;
			}
		}

		public string OutputFilepath
		{
			get
			{
				return this.outputFilepath;
			}
			set
			{
				this.outputFilepath = value;
			}
		}

		public int Timeout
		{
			get
			{
				return this.timeout;
			}
			set
			{
				this.timeout = value;
			}
		}

		/// <summary>
		/// Values are appended as given without quoting, so callers must quote values that contain
		/// spaces.
		/// </summary>
		public void AddGlobalOption(string key, string value = null) => globalOptions.Add(Tuple.Create(key, value));
		public void AddOption(string key, string value = null) => options.Add(Tuple.Create(key, value));

		public string GetFireshieldRules()
		{
			if (!FireShieldEnabled)
				return string.Empty;

			StringBuilder sb = new StringBuilder();
			AddAllowedPaths(sb);
			// The output file is allowed directly, while the input is allowed by its directory.
			AddAllowedPath(sb, this.OutputFilepath);

			StringBuilder rules = new StringBuilder();
			this.FireShieldOptions.Serialize(FShieldLogPath, sb.ToString(), rules);

			var binDir = Path.GetDirectoryName(WebKitPool.GetWkHtmlToPdfPath());

			// Placeholders are replaced after serialization, so FireShieldOptions can emit them
			// inside its own rules.
			return rules.ToString()
				.Replace(@"{TempDir}", WebKitWorker.TempDir.Path)
				.Replace(@"{BinDir}", binDir);
		}
		void AddAllowedPaths(StringBuilder rules)
		{
			string localInputFilePath = this.UrlOrFilepath;
			if (localInputFilePath.StartsWith(@"file:///"))
				localInputFilePath = this.UrlOrFilepath.Substring(8);
			else if (localInputFilePath.StartsWith(@"file://"))
				localInputFilePath = this.UrlOrFilepath.Substring(7);
			else
				return;

			string inputDirPath = Path.GetDirectoryName(localInputFilePath.Replace('/', '\\'));
			AddAllowedPath(rules, inputDirPath);

			// A percent-encoded directory such as my%20dir is also allowed in decoded form,
			// because either spelling may reach the file system.
			string unescapedInputDirPath = HttpUtils.UrlDecode(inputDirPath);
			if (inputDirPath != unescapedInputDirPath)
				AddAllowedPath(rules, unescapedInputDirPath);
		}

		void AddAllowedPath(StringBuilder rules, string path)
		{
			rules.AppendLine($"AddQuotaPath {path}");
		}

		/// <summary>
		/// Every piece starts with a space, and the caller appends the quoted output path after the
		/// page options.
		/// </summary>
		public string GetCommandlineArgs()
		{
			var line = string.Empty;
			foreach (var o in globalOptions)
			{
				line += $" {o.Item1}";
				if (o.Item2 != null)
					line += $" {o.Item2}";
			}
			line += $" {QuoteArgument(this.UrlOrFilepath)}";
			foreach (var o in options)
			{
				line += $" {o.Item1}";
				if (o.Item2 != null)
					line += $" {o.Item2}";
			}
			return line;
		}
	}
}
