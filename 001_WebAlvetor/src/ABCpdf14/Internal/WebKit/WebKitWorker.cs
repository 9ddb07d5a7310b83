/*
 * Runs one WebKit conversion of a URL to a PDF file through a FireShieldProcess and reports where
 * the output went. The constructor builds a WebKitTask with new temp paths for the log and the
 * output; AddImageURL then checks the binaries, completes the task, starts the process registered
 * with WebKitPool, and returns a WebPageResponse. All temp files live in one process-wide
 * TempDirectory, which WebKitTask also reads through TempDir. Dispose or the finalizer terminates
 * the process through WebKitPool.
 */
using System;
using WebAlvetor.ABCpdf14.Internal.Chrome;
using System.IO;
using System.Text;

namespace WebAlvetor.ABCpdf14.Internal.WebKit
{
	// Represents a worker, containing the main logic for getting things done.
	//
	internal sealed class WebKitWorker : IDisposable
	{
		#region Fields and Properties

		private readonly WebKitTask	task;

		/// <summary>
		/// Assigned by AddImageURL; Dispose hands whatever it holds to WebKitPool.Terminate.
		/// </summary>
		private FireShieldProcess mProcess;

		private StringBuilder mLog = new StringBuilder();
		
		public FireShieldProcess Process
		{
			get { return mProcess; }
		}
		
		private void SetProcess(FireShieldProcess value)
		{
			mProcess = value;
		}

		private static readonly object oLock = new Object();
		
		private static TempDirectory tempDir = null;
		
		public static TempDirectory TempDir
		{
			get
			{
				// Created lazily under oLock so that concurrent first calls share one instance;
				// nothing here ever resets it.
				lock(oLock)
				{
					if (tempDir == null) {
						tempDir = new TempDirectory("Chrome"){ AllowsDelay = true};
					}
					return tempDir;
				}
			}
		}

		public static string GetTempFilePath(string ext) {
			// A GUID name keeps concurrent workers apart, for example "<guid>.pdf" inside the
			// shared directory.
			return Path.Combine(TempDir.Path, $"{Guid.NewGuid()}.{ext}");
		}

		public static string SaveHtmlToTempFile(string html) {
			var path = GetTempFilePath("html");
			bool saved = true;

			try {
				File.WriteAllText(path, html);
			}
			catch {
				// A failed write is replaced by an exception that names the path; the original
				// exception is not attached.
				saved = false;
			}
			if (!saved) {
				throw new Exception("Could not save HTML to temp file at " + path + ".");
			}
			return path;
		}
		

		public string FShieldLogPath
		{
			get { return task?.FShieldLogPath; }
		}


		/// <summary>
		/// Does a sanity check on the path given.
		///
		/// If the wkhtmltopdf.exe or wkhtmltoimage.exe binaries have not been placed then we
		/// want a friendlier more instructive error message
		/// </summary>
		/// <param name="wkPath">Path to wkhtmltopdf.exe (or similar)</param>
		/// <param name="fsPath">Path to fsqt.dll</param>
		private void SanityCheckWkAndFsPath(string wkPath, string fsPath) {
			// A HashFilesOnBind value of 0 turns hash checks on; any other value skips both hash
			// checks.
			bool checkHash = NSettings.GetPrefInt("HashFilesOnBind") == 0;
			const string logErr = Debugging.kLogLocalErrors;
			// The converter's existence is always checked; fsPath is checked only inside the hash
			// branch, and only when FireShield is enabled.
			if (!File.Exists(wkPath)) {
				throw new Exception("Couldn't find binary wkhtmltopdf.exe or wkhtmltoimage.exe, please re-copy your ABCpdf DLL matching bit-ness off the distribution CD");
			}
			if (checkHash) {
				FileChecker.CheckFile(wkPath, 0, 0, 0, 1260, logErr, -1);
				if (task.FireShieldEnabled) {
					if (!File.Exists(fsPath)) {
						throw new Exception("Couldn't find binary fsqt.dll on our disk, please re-copy your ABCpdf DLL matching bit-ness off the distribution CD");
					}
					if (checkHash) {
						FileChecker.CheckFile(fsPath, 0, 0, 0, 3001, logErr, -1);
					}
				}
			}
		}

		#endregion
		
		#region Constructor And Destructor

		public WebKitWorker(NHtmlOptions options, int browserWidth, HtmlManagedOptions managedOptions)
		{
			// Each worker gets its own log and output paths at construction.
			task = new WebKitTask(options, browserWidth, managedOptions.FireShield, GetTempFilePath("fshield.log"));
			task.OutputFilepath = GetTempFilePath("pdf");
		}
		#endregion		
		
		#region Methods
		
		public WebPageResponse AddImageURL(string url, double width, double height)
		{
			try
			{
				var wkpath = WebKitPool.GetWkHtmlToPdfPath();
				var fspath = WebKitPool.GetFireShieldDllPath();

				// These checks throw before any process is created.
				SanityCheckWkAndFsPath(wkpath, fspath);

				task.SetAspectRatio(width, height);
				task.UrlOrFilepath = url;	
				// The output path goes last and quoted, after the page options.
				var cmdargs =  task.GetCommandlineArgs() + " \"" + task.OutputFilepath + "\"";
				var log = mLog;
				log.AppendLine($"AddImageURL called for URL={task.UrlOrFilepath}");
				mLog.AppendLine(cmdargs);

				SetProcess(new FireShieldProcess(
					/*filename*/ wkpath,
					/*args*/ cmdargs,
					/*working*/ Path.GetDirectoryName(wkpath),
					/*dll path*/ fspath	
				));

				// Registration happens before Start, and the finally block deregisters the worker
				// on every path.
				WebKitPool.Instance.RegisterProcess(this);

				if (task.FireShieldEnabled) Process.Rules = task.GetFireShieldRules();

				Process.Flags = 0x0A000000;
				// task.Timeout is in milliseconds, so the default 20000 gives 20 seconds.
				Process.Timeout = TimeSpan.FromMilliseconds(task.Timeout);
								
				var chrome = new WebPageResponse();
				chrome.ActualURL = url;
				chrome.ScriptReturnValue = string.Empty;
				chrome.PDFPath = null;
				// -1 and a null PDFPath stand until output is found; the status code is not
				// updated after Start.
				chrome.HTTPStatusCode = -1;
				chrome.Results = Process.Start();
				// A missing output file leaves PDFPath null without throwing; only an existing
				// empty file throws.
				if (File.Exists(task.OutputFilepath)) {
					var fi = new FileInfo(task.OutputFilepath);
					if (fi.Length <= 0) {
						throw new Exception("Current version does not support " + $"{ChromeSettings.BrowserTitle}  fast drawing mode.  Omit (just \"+img\") to enter backup mode or try again with another content");
					}
					chrome.PDFPath = task.OutputFilepath;
				}
				return chrome;
			}
			catch (Exception x)
			{
				mLog.AppendLine($"WebKitWorker caught an exception: {x}");
				// A bare throw rethrows with the original stack after the exception is logged.
				throw;
			}
			finally
			{				
				// Runs on both success and failure, so the worker is deregistered even when Start
				// throws.
				DisposeCleanup();
				if (!WebKitPool.Instance.Deregister(this)) {
					mLog.AppendLine($"WARNING - could not deregister a process!");
				}
				DisposeStreamWriters();
			}
		}
	
		
		private void DisposeStreamWriters()
		{
		}
		
		#endregion
		
		#region IDisposable

		~WebKitWorker()
		{
			Dispose(false);
		}
		
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		
		/// <summary>
		/// Dispose and the finalizer both end here, so termination is attempted either way.
		/// </summary>
		private void Dispose(bool disposing)
		{
			ProcessGC();
			// Keeps this object reachable until ProcessGC has returned.
			GC.KeepAlive(this);
		}



		private void ProcessGC()
		{
			// Exceptions from Terminate are swallowed, so neither Dispose nor the finalizer throws
			// from here.
			try {
				WebKitPool.Terminate(Process);
			} catch {}
		}


		private void DisposeCleanup()
		{
		}
		
		#endregion
	}
}
