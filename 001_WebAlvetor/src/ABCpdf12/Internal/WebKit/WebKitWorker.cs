using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Text;
using WebAlvetor.ABCpdf12.Internal.Chrome;
using WebAlvetor.ABCpdf12.Internal.FireShield;

namespace WebAlvetor.ABCpdf12.Internal.WebKit
{
	internal class WebKitWorker : IDisposable
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly WebKitTask task;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private FireShieldProcess process;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		StringBuilder log = new StringBuilder();

		WebKitWorker()
		{
		}

		public WebKitWorker(NHtmlOptions nhtmlOptions, HtmlManagedOptions managedOptions, HtmlFireShieldOptions fireShieldOptions)
		{
			// Each worker has its own GUID-prefixed log and output names, so concurrent workers
			// never share files.
			this.task = new WebKitTask(nhtmlOptions, fireShieldOptions, GetTempFilePath("FSLog.txt"));
			this.task.OutputFilepath = GetTempFilePath("FSOut.pdf");
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		static readonly object tempLock = new object();
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		static TempDirectory tempDir = null;

		public FireShieldProcess Process
		{
			get => process;
		}

		void SetProcess(FireShieldProcess value)
		{
			process = value;
		}

		public static TempDirectory TempDir
		{
			get
			{
				// The lock makes sure concurrent first callers create just one shared temp folder.
				lock (tempLock)
				{
					if (tempDir == null)
						tempDir = new TempDirectory("WebKit") { AllowsDelay = true }; // use a delay on cleanup
					return tempDir;
				}
			}
		}

		public static string GetTempFilePath(string suffix)
			=> System.IO.Path.Combine(TempDir.Path, $"{Guid.NewGuid()}_{suffix}");

		public static string SaveHtmlToTempFile(string a)
		{
			// write to UTF8 temp file
			var tempHtmlFilePath = GetTempFilePath("input.html");
			bool saved = true;
			try
			{
				// Writes with File.WriteAllText's default UTF-8 encoding, which matches the
				// --encoding UTF-8 given to the renderer.
				File.WriteAllText(tempHtmlFilePath, a);
			}
			catch
			{
				saved = false;
			}
			if (!saved)
				throw new Exception("Unable to save temporary file " + tempHtmlFilePath + "_");
			return tempHtmlFilePath;
		}
		public string FShieldLogPath
		{
			get => this.task?.FShieldLogPath;
		}

		void CheckFiles(string wkHtmlToPdfPath, string fireShieldPath)
		{
			// perform file checks
			var checks = NSettings.GetPrefInt("ignoreCheckFile") == 0;
			string title = "Notice";
			if (!File.Exists(wkHtmlToPdfPath))
				throw new Exception("Could not find wkhtmltopdf");
			if (checks)
			{
				FileChecker.CheckFile(wkHtmlToPdfPath, 0, 0, 0, 1260, title, -1);

				if (task.FireShieldEnabled)
				{
					if (!File.Exists(fireShieldPath))
						throw new Exception("Could not find FireShield");
					if (checks)
						FileChecker.CheckFile(fireShieldPath, 0, 0, 0, 3001, title, -1);
				}
			}
		}

		/// <summary>
		/// Convert URL to PDF using wkhtmltopdf library with fshield DRM control.
		/// </summary>
		/// <param name="url">In-memory URL</param>
		public WebPageResponse AddImageURL(string url, int width, int height)
		{
			var wkHtmlToPdfPath = WebKitPool.GetWkHtmlToPdfPath();
			var fireShieldPath = WebKitPool.GetFireShieldDllPath();

			try
			{
				CheckFiles(wkHtmlToPdfPath, fireShieldPath);
				this.task.SetAspectRation(width, height);
				this.task.UrlOrFilepath = url;

				// The output path is appended last and quoted, after the per-page options.
				var commandLineArgs = this.task.GetCommandlineArgs() + " \"" + this.task.OutputFilepath + "\"";

				log.AppendLine("--input " + this.task.UrlOrFilepath);
				log.AppendLine(commandLineArgs);
				var projectPath = Path.GetDirectoryName(wkHtmlToPdfPath);
				SetProcess(new FireShieldProcess(wkHtmlToPdfPath, commandLineArgs, projectPath, fireShieldPath));

				// Registration comes before Start so the pool can terminate the process while it
				// runs. The finally block always deregisters it.
				WebKitPool.Instance.RegisterProcess(this);

				if (task.FireShieldEnabled)
				{
					// wkhtmltopdf is a non-managed process
					// wkhtmltopdf requires file write permissions to 'TempDir'
					// wkhtmltopdf requires file write permissions to to an input file if that's a local file 
					// wkhtmltopdf requires file write permissions to to an output file 
					// wkhtmltopdf requires file read permissions to 'out/wkhtmltox.dll'
					Process.Rules = this.task.GetFireshieldRules();
				}
				// The flags are set on every run, whether or not sandbox rules were assigned.
				Process.Flags = FireShieldProcess.FlagAutoReadWrite | FireShieldProcess.FlagDisableUIMessaging;
				Process.Timeout = TimeSpan.FromMilliseconds(this.task.Timeout);

				var response = new WebPageResponse();
				response.ActualURL = url;
				response.ScriptReturnValue = string.Empty;
				response.PDFPath = null;
				// -1 marks the HTTP status as unknown.
				response.HTTPStatusCode = -1; // EXE doesn't provide it

				response.Results = Process.Start();

				// A missing output file leaves PDFPath null without throwing, but an empty file is
				// treated as a failure.
				if (File.Exists(task.OutputFilepath))
				{
					var info = new FileInfo(task.OutputFilepath);
					if (info.Length <= 0)
					{
						throw new Exception("Output file has zero length");
					}
					response.PDFPath = task.OutputFilepath;
				}
				return response;
			}
			catch (Exception ex)
			{
				// The exception is logged, then rethrown unchanged.
				log.AppendLine($"Caught exception {ex}");
				throw;
			}
			finally
			{
				CleanupInputFileIfWasTemp();
				// Deregistration runs even on failure. A false result is only logged.
				if (!WebKitPool.Instance.Deregister(this))
				{
					// sanity check using 'ref count'
					log.AppendLine($"Pool de-registration failed.");
				}

				CleanupFireShieldObject();
			}
		}

		void CleanupFireShieldObject()
		{
		}

		~WebKitWorker()
		{
			Dispose(false);
		}

		/// <summary>
		/// Terminates the worker process.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		void Dispose(bool disposing)
		{
			// Runs from both Dispose and the finalizer, so the process is terminated even if the
			// worker is never disposed. Errors are swallowed in ForceAbort.
			ForceAbort();
			GC.KeepAlive(this);
		}


		void ForceAbort()
		{
			try
			{
				WebKitPool.Terminate(Process);
			}
			catch
			{
				// just trying to terminate the process, so not worried about any errors
			}
		}

		void CleanupInputFileIfWasTemp()
		{

		}
	}
}
