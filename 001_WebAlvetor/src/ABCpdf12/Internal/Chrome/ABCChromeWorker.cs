/*
 * Runs one external Chrome worker process per instance and turns a URL plus rendering options into
 * a rendered result. The constructor sets up a locked temp directory and builds the command-line
 * options. AddImageURL builds the access rules, starts the process lazily through Startup and
 * writes a request through the messenger file. It then polls until a reply arrives, the process
 * exits or the timeout passes. Startup, IsOK and Shutdown all lock on the instance. Shutdown
 * refuses to run while RefCount is above zero unless forced, and on failure stderr and the exit
 * code are folded into the error text.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.IO;
using System.Threading;
using WebAlvetor.ABCpdf12;

namespace WebAlvetor.ABCpdf12.Internal.Chrome
{
	internal sealed class ABCChromeWorker : IDisposable
	{
		// These are initialization settings that don't need to match wherever the ChromeWorker is being used (i.e. per HTML Engine)
		public const int InitMaxProcesses = 1;

		// #REQ2182
		public readonly Guid Guid = Guid.NewGuid();
#region Instance Data
		/// <summary>
		/// Holds the messenger file and the CEF log file; it is locked and allows delayed deletion
		/// so it can outlive a process that is still releasing files.
		/// </summary>
		TempDirectory mTempDir;
		TaskGarden.Core.IProcess mProcess;
		ABCChromeMessenger mMessenger;
		HtmlManagedOptions mOptions;
		ChromeWorkerCmd mCmd;
		string mMessengerPath;
		string mCEFLogPath;
		HtmlErrorLevel mCEFLogSeverity;
		/// <summary>
		/// Number of sessions currently using this worker; Shutdown(false) returns without doing
		/// anything while it is above zero.
		/// </summary>
		int mRefCount;
		/// <summary>
		/// The last 20 stderr lines, newest at index 0; older lines are overwritten.
		/// </summary>
		CircularList<string> mErrorOutput;
		/// <summary>
		/// Bytes of the stderr line still being read, kept between ReadStandardError calls.
		/// </summary>
		List<byte> mErrorBytes;
		/// <summary>
		/// Once set, IsOK returns false without looking at the process again, so a worker never
		/// comes back into use.
		/// </summary>
		bool mChromeWorkerFinished = false;
		int mMaxProcesses = 0;
		long mAccessTime;       // #REQ3982 - REQ#7 - Timestamp of last instance release.
#endregion

#region Construction / Destruction
		ABCChromeWorker() { }

		/// <summary>
		/// Paths are fixed here, but no process starts until Startup; MaxProcesses is set before
		/// Startup reads it for the command line.
		/// </summary>
		public ABCChromeWorker(NHtmlOptions nhtml, HtmlManagedOptions opts)
		{
			mTempDir = new TempDirectory("Chrome_", true);
			TempDir.AllowsDelay = true;
			TempDir.Lock();
			mOptions = opts;
			mCmd = new ChromeWorkerCmd(nhtml, opts);
			mMessengerPath = Path.Combine(TempDir.Path, "messenger.txt");
			mCEFLogPath = Path.Combine(TempDir.Path, "CEFLog.txt");
			mCEFLogSeverity = HtmlErrorLevel.Default;
			mErrorOutput = new CircularList<string>(20);
			mErrorBytes = new List<byte>();
			IsFinished = false;
			MaxProcesses = InitMaxProcesses;
		}

		/// <summary>
		/// The finalizer and Dispose both end in Shutdown(true), so the process is stopped even if
		/// sessions still hold references.
		/// </summary>
		~ABCChromeWorker()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		void Dispose(bool disposing)
		{
			Shutdown(true);
			GC.KeepAlive(this);
		}

		public TempDirectory TempDir
		{
			get { return mTempDir; }
		}

		TaskGarden.Core.IProcess Process
		{
			get { return mProcess; }
		}

		ABCChromeMessenger Messenger
		{
			get { return mMessenger; }
		}

		HtmlManagedOptions Options
		{
			get { return mOptions; }
		}

		ChromeWorkerCmd Cmd
		{
			get { return mCmd; }
		}

		string MessengerPath
		{
			get { return mMessengerPath; }
		}

		string CEFLogPath
		{
			get { return mCEFLogPath; }
		}

		public HtmlErrorLevel CEFLogSeverity
		{
			get { return mCEFLogSeverity; }
			set { mCEFLogSeverity = value; }
		}

		public int RefCount
		{
			get { return mRefCount; }
			set { mRefCount = value; }
		}

		CircularList<string> ErrorOutput
		{
			get { return mErrorOutput; }
		}

		List<byte> ErrorBytes
		{
			get { return mErrorBytes; }
		}

		public bool IsFinished
		{
			get { return mChromeWorkerFinished; }
			set { mChromeWorkerFinished = value; }
		}

		public int MaxProcesses
		{
			get { return mMaxProcesses; }
			set { mMaxProcesses = value; }
		}

		public long AccessTime
		{
			get { return mAccessTime; }
			set { mAccessTime = value; }
		}
#endregion

		public string AccessLogPath
		{
			// One log file per worker, named by its Guid, inside the temp directory; it is passed
			// to the rule serializer as the log location.
			get { return Path.Combine(TempDir.Path, Guid.ToString() + ".txt"); }
		}

		public bool IsCompatible(NHtmlOptions nhtml, HtmlManagedOptions opts)
		{
			return Cmd.IsCompatible(nhtml, opts);
		}

		/// <summary>
		/// A worker with no process yet counts as usable. Once its process has exited, it is marked
		/// finished for good. The unlocked check is a fast path, and it is repeated under the lock
		/// before changing state.
		/// </summary>
		public bool IsOK
		{
			get
			{
				if (IsFinished)
					return false;
				lock (this)
				{
					if (!IsFinished)
					{
						if (Process == null || (!Process.HasExited))
							return true;
						IsFinished = true;
					}
					return false;
				}
			}
		}

		/// <summary>
		/// Starts the process only if none exists, so repeated calls reuse the running worker. The
		/// messenger is created before the process so its path can go on the command line. Any
		/// failure is rethrown with the original as the inner exception.
		/// </summary>
		public void Startup(string fullPath, string cefRules)
		{
			lock (this)
			{           
				if (Process == null)
				{
					try
					{
						mMessenger = new ABCChromeMessenger(MessengerPath);
						string args = Cmd.MakeCommandLine(MessengerPath, CEFLogPath, CEFLogSeverity, MaxProcesses, cefRules);
						mProcess = ABCChromePool.Instance.StartProcess(fullPath, args);
					}
					catch (Exception ex)
					{
						throw new Exception("Cannot connect to ChromeWorker process.", ex);
					}
				}
			}
		}		

		// #REQ2935 Shutdown can be called explicitly from the finalizer while another thread attempt to use the same process which causes an exception...at the moment the finalizer gets priority (i.e. should it?)
		public bool Shutdown(bool force)
		{
			// Returns whether the messenger file was confirmed gone. The file is deleted up to 10
			// times, 200 ms apart (about 2 s). Then the exit wait polls every 1 ms for up to
			// 100000 rounds and tries Kill on rounds 999, 1999 and so on. Kill errors are ignored
			// so the wait keeps going.
			lock (this)
			{
				// #REQ2935 Prevent death in the middle of a session..if RefCount is 0 then it's not in use.
				if (!force && RefCount > 0)
					return false;
				IsFinished = true;
				bool isFileDeleted = false;
				// #REQ2935 deleting the messenger file seems to be holding up the shutdown...with a lot of manual deletion loops.
				for (int nDelTry = 0; nDelTry < 10; nDelTry++)
				{
					isFileDeleted = !File.Exists(MessengerPath);
					if (!isFileDeleted)
					{
						TempFile.DeleteFile(MessengerPath);
						isFileDeleted = !File.Exists(MessengerPath);
					}
					if (isFileDeleted) break;
					Thread.Sleep(200);
				}
				if (Process != null)
				{
					for (int nWaitForExit = 0; nWaitForExit < 100000; nWaitForExit++)
					{
						if (Process.HasExited)
							break;
						if (nWaitForExit % 1000 == 999)
						{
							try
							{
								Process.Kill();
							}
							catch
							{
							}
						}
						Thread.Sleep(1);
					}
					Process.Close();
					Process.Dispose();
					mProcess = null;
				}
				// A last delete attempt after the process is gone; failures here are ignored so
				// cleanup always reaches the log file and the return.
				try
				{
					if (File.Exists(MessengerPath))
					{
						TempFile.DeleteFile(MessengerPath);
					}
				}
				catch
				{
				}

				try
				{
					if (File.Exists(CEFLogPath))
					{
						TempFile.DeleteFile(CEFLogPath);
					}
				}
				catch
				{
				}

				return isFileDeleted;
			}
		}

		/// <summary>
		/// Despite its name, this does not merge runs. It replaces each whitespace character other
		/// than a plain space with one space, so "a\t\tb" becomes "a  b". The builder is only
		/// created on the first hit, so a string with nothing to replace is returned unchanged.
		/// </summary>
		static string RemoveDuplicateWhitespace(string str)
		{
			StringBuilder sb = null;
			int nCopyStr = 0;
			for (int i = 0; i < str.Length; i++)
			{
				if (Char.IsWhiteSpace(str[i]) && str[i] != ' ')
				{
					if (sb == null)
						sb = new StringBuilder(str, nCopyStr, i, str.Length);
					else
						sb.Append(str, nCopyStr, i - nCopyStr);
					sb.Append(' ');
					nCopyStr = i + 1;
				}
			}
			if (sb == null)
				return str;
			sb.Append(str, nCopyStr, str.Length - nCopyStr);
			return sb.ToString();
		}

		/// <summary>
		/// Encodes the UTF-8 bytes as lowercase hex, two characters per byte, so "Aé" becomes
		/// "41c3a9". A null or empty input is returned as it is.
		/// </summary>
		public static string ConvertToHexString(string ba) 
		{
			if (String.IsNullOrEmpty(ba))
				return ba;
			byte[] bytes = System.Text.Encoding.UTF8.GetBytes(ba);
			StringBuilder hex = new StringBuilder(bytes.Length * 2);
			foreach (byte b in bytes)
				hex.Append(b.ToString("x2"));
			return hex.ToString(); 
		}

		// Low level interface
		public WebPageResponse AddImageURL(string url, NHtmlOptions opts, HtmlFireShieldOptions nfsopts, int nViewportWidth = 0, int nViewportHeight = 0, double dZoomFactor = 1.0)
		{
			// The pool reference is taken before any work and released in finally, even if startup
			// or sending throws.
			ABCChromeMessage cmsg = null;
			ABCChromeMessage retmsg = null;
			string errorString = null;
			ABCChromePool.Instance.AddRef(Options);
			try
			{
				string fullPath = ABCChromePool.GetABCChromePath((EngineType)opts.Engine);
                string workerFolderPath = Path.GetDirectoryName(fullPath);
				string cefRules = GetFireShieldRules(!opts.DisableFireShield, url,
                    AccessLogPath, nfsopts, workerFolderPath, CEFLogPath, TempDir.Path);

                var newCefRuleText = new StringBuilder();
                foreach (var result in cefRules.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (!result.StartsWith("allow://") && !result.StartsWith("error://") && !result.StartsWith("deny://"))
                    {
                        newCefRuleText.AppendLine(result);
                    }
                }

				Startup(fullPath, newCefRuleText.ToString());
				cmsg = new ABCChromeMessage();
				cmsg.Set(true, ABCChromeMessage.Field.URL, url);
				cmsg.Set(true, ABCChromeMessage.Field.TIMEOUT, opts.Timeout.ToString());
				cmsg.Set(true, ABCChromeMessage.Field.BASE_URI, opts.BaseURI);
				cmsg.Set(true, ABCChromeMessage.Field.MEDIA_TYPE, Convert.ToInt32(opts.Media).ToString());
				cmsg.Set(true, ABCChromeMessage.Field.REPAINT_DELAY, Convert.ToInt32(opts.RepaintDelay).ToString());
				cmsg.Set(true, ABCChromeMessage.Field.REPAINT_TIMEOUT, Convert.ToInt32(opts.RepaintTimeout).ToString());
				cmsg.Set(true, ABCChromeMessage.Field.ADD_FORMS, Convert.ToInt32(opts.AddForms).ToString());
				cmsg.Set(true, ABCChromeMessage.Field.ADD_TAGS, Convert.ToInt32(opts.AddTags).ToString());
				// The IDs flag is 1 only when AddLinks is on and AddIDs is true; an unset AddIDs
				// counts as false.
				cmsg.Set(true, ABCChromeMessage.Field.ADD_IDS, Convert.ToInt32(opts.AddLinks && opts.AddIDs.GetValueOrDefault(false)).ToString());
				cmsg.Set(true, ABCChromeMessage.Field.ADD_NAMES, Convert.ToInt32(opts.AddLinks && opts.AddNames.GetValueOrDefault(false)).ToString());
				cmsg.Set(true, ABCChromeMessage.Field.BROWSER_WIDTH, Convert.ToInt32(opts.BrowserWidth).ToString());
				cmsg.Set(true, ABCChromeMessage.Field.VIEWPORT_WIDTH, Convert.ToInt32(nViewportWidth).ToString());
				cmsg.Set(true, ABCChromeMessage.Field.VIEWPORT_HEIGHT, Convert.ToInt32(nViewportHeight).ToString());
				// Invariant formatting so the zoom factor always uses '.' as its decimal
				// separator.
				cmsg.Set(true, ABCChromeMessage.Field.ASPECT_RATIO, Convert.ToDouble(dZoomFactor).ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
				cmsg.Set(true, ABCChromeMessage.Field.HIDE_BACKGROUND, Convert.ToInt32(opts.HideBackground).ToString());
				cmsg.Set(true, ABCChromeMessage.Field.DISABLE_WEB_SECURITY, Convert.ToInt32(opts.DisableWebSecurity).ToString());
				cmsg.Set(true, ABCChromeMessage.Field.IGNORE_CERT_ERRORS, Convert.ToInt32(opts.IgnoreCertErrors).ToString());
				cmsg.Set(true, ABCChromeMessage.Field.USE_SCRIPT, Convert.ToInt32(opts.UseScript).ToString());
				// Script and preferences are trimmed, have tabs and newlines turned into spaces,
				// and are hex-encoded before going into the message.
				cmsg.Set(false, ABCChromeMessage.Field.ON_LOAD_SCRIPT, ConvertToHexString(RemoveDuplicateWhitespace(opts.OnLoadScript.Trim())));
                cmsg.Set(true, ABCChromeMessage.Field.INITIAL_WIDTH, opts.InitialWidth.ToString());
				cmsg.Set(false, ABCChromeMessage.Field.CHROME_PREFS_JSON, ConvertToHexString(RemoveDuplicateWhitespace(opts.JsonPreferences.Trim())));  // Serialized as full JSON string
                cmsg.Set(false, ABCChromeMessage.Field.ACCESS_RULES, ConvertToHexString(cefRules.ToString().Trim()));								

				// Send request to ChromeWorker.
				{                    
					// Polls every 20 ms. It stops on a reply, on the process ending, or once
					// elapsed milliseconds exceed opts.Timeout.
					Stopwatch sw = new Stopwatch();
					sw.Start();
					Messenger.Send(cmsg);
					while (errorString == null && retmsg == null)
					{
						if (!IsOK)
						{
							errorString = GetLastError(ABCChromeErrors.ChromeWorkerExitedWhileWaitingForResponse);
							break;
						}
						System.Threading.Thread.Sleep(20);
						retmsg = Messenger.Receive(cmsg.Get(ABCChromeMessage.Field.GUID));
						// A reply that was already read still counts even if the process has
						// exited since; the exit is only an error when nothing came back.
						if (!IsOK && retmsg == null)
						{
							errorString = GetLastError(ABCChromeErrors.ChromeWorkerExitedWhileReceivingResponse);
							break;
						}
						if (sw.ElapsedMilliseconds > opts.Timeout)
						{
							errorString = ABCChromeErrors.ChromeWorkerResponseTimedOut;
							break;
						}
					}
				}
			}
			finally
			{
				ABCChromePool.Instance.DecRef();
			}
			// On failure the request message is reused as the reply with the error filled in, so
			// both paths reach the same error check.
			if (retmsg == null)
			{
				Logger.Log("AddImageURL() thread #{0} failed: {1}", System.Threading.Thread.CurrentThread.ManagedThreadId, errorString);
				retmsg = cmsg;
				retmsg.Set(true, ABCChromeMessage.Field.ERROR, errorString);
			}
			else
			{
				Logger.Log("AddImageURL() response: {0}", retmsg);
				errorString = retmsg.Get(ABCChromeMessage.Field.ERROR);
			}
			// Any non-empty ERROR field, from the worker or from the local wait, ends in an
			// exception.
			if (!String.IsNullOrEmpty(errorString))
			{
				throw new Exception(errorString);
			}
			WebPageResponse response = new WebPageResponse();
			response.PDFPath = retmsg.Get(ABCChromeMessage.Field.PDF_PATH);
			response.ScriptReturnValue = retmsg.Get(ABCChromeMessage.Field.SCRIPT_RETVAL);
			string statusCode = retmsg.Get(ABCChromeMessage.Field.HTTP_STATUS);
			// A missing status becomes 0.
			response.HTTPStatusCode = String.IsNullOrEmpty(statusCode) ? 0 : Convert.ToInt32(statusCode);
			//---------------- REQ3117: Get ActualUrl (in case of redirect). ------------------
			response.ActualURL = retmsg.Get(ABCChromeMessage.Field.ACTUAL_URL);
			response.CEFLogFilePath = CEFLogPath;

			return response;
		}

		/// <summary>
		/// Returns an empty string when FireShield is disabled. Otherwise it adds allow rules for
		/// the CEF log path and for a file URL, serializes them with the FireShield options, and
		/// swaps in the temp-directory and worker-folder placeholders.
		/// </summary>
		public static string GetFireShieldRules(bool bFireShieldEnabled, string url, string logUrl, HtmlFireShieldOptions fireShield, string workerFolderPath, string ipFile, string tempLocationPath)
		{
			if (!bFireShieldEnabled)
				return string.Empty;
			StringBuilder accessRules = AddFileUrlAccessRules(url, AddPathAccessRules(ipFile, new StringBuilder()));
			return fireShield.Serialize(logUrl, accessRules.ToString(), new StringBuilder())
							 .ToString()
							 .Replace(Const.DefaultWorkingFolderSubmacro, tempLocationPath)
							 .Replace(Const.ABCWorkingDirSubmacro, workerFolderPath);
		}

		// Non local access rule parsing for ChromeWorker... #REQ2380
		public static StringBuilder AddFileUrlAccessRules(string url, StringBuilder sb)
		{
			if (string.IsNullOrWhiteSpace(url))	// #REQ3255 - if for some reason this gets called with a null or white space string, then we just return the StringBuilder.
				return sb;
			string strFilePath = url;
			if (strFilePath.StartsWith("file:////"))
				strFilePath = url.Substring(8);
			else if (strFilePath.StartsWith("file:///"))
				strFilePath = url.Substring(7);
			else
				return sb;
			// Replace '/' with '\' for Window path sanity... we don't completely normalize the path and we don't test wild cards.
			var strNormPath = strFilePath.Replace('/', '\\');
			AddPathAccessRules(strNormPath, sb);
			// Chrome blindly uses what it gets in the URL - which could be %-escaped.
			var strMaybeUnescaped = HttpUtils.UrlDecode(strNormPath);
			if (strNormPath != strMaybeUnescaped)
				AddPathAccessRules(strMaybeUnescaped, sb);
			return sb;
		}

		/// <summary>
		/// Blank input adds nothing. Otherwise the rule ends in "*" when the parent directory ends
		/// with a separator, as with "C:\x.txt" whose parent is "C:\". It ends in "**" otherwise,
		/// as with "C:\dir\a.html" whose parent is "C:\dir".
		/// </summary>
		public static StringBuilder AddPathAccessRules(string str, StringBuilder sb)
		{
			if (!string.IsNullOrWhiteSpace(str))
			{
				// If path is a file then we also want to enable access to the containing folder (for *.js, *.css, etc.)
                bool bCheckPath = Path.GetDirectoryName(str).EndsWith(Path.DirectorySeparatorChar.ToString());
                sb.AppendLine(bCheckPath ? "allow://" + str + "*" : "allow://" + str + "**");	//#REQ2443
			}
			return sb;
		}

		/// <summary>
		/// Adds the newest stderr line and, for a non-zero exit code, a readable name. A name like
		/// "ACCESS_VIOLATION" becomes "Access violation error". An unknown code such as 42 becomes
		/// "exception #0000002a error".
		/// </summary>
		public string GetLastError(string lastError)
		{
			lock (ErrorOutput)
			{
				ReadStandardError();
				if (ErrorOutput.Count > 0)
				{
					lastError += "\n" + ErrorOutput[0];
				}
			}
			uint nExitCode = GetExitCode();
			if (nExitCode != 0)
			{
				string s = Utilities.ExitCodeToError(nExitCode);
				if (s != null)
				{
					s = s.Replace('_', ' ');
					s = s.Substring(0, 1).ToUpperInvariant() + s.Substring(1, s.Length - 1).ToLowerInvariant();
				}
				else
				{
					s = String.Format("exception #{0:x8}", nExitCode);
				}
				lastError += "\n" + s + " error";
			}
			return lastError;
		}

		/// <summary>
		/// Reads stderr byte by byte until the stream reports its end. Each CR or LF flushes the
		/// collected bytes as one ASCII line with "\n" added. Any exception, such as the stream
		/// already being closed, just stops the read.
		/// </summary>
		void ReadStandardError()
		{
			if (mProcess == null)
				return;

			System.IO.StreamReader reader = mProcess.StandardError;
			if (reader == null)
				return;
			System.IO.Stream s = reader.BaseStream;
			if (s == null)
				return;
			lock (s)
			{
				int c;
				try
				{
					for (; ; )
					{
						c = s.ReadByte();
						if (c == -1)
							break;
						if (c == '\n' || c == '\r')
						{
							string str = System.Text.Encoding.ASCII.GetString(ErrorBytes.ToArray()).TrimEnd();
							if (!string.IsNullOrEmpty(str))
							{
								ErrorOutput.Add(str.EndsWith("\n") ? str : str + "\n");
								ErrorBytes.Clear();
							}
						}
						ErrorBytes.Add((byte)c);
					}
				}
				catch
				{
					// #REQ2935 Sometimes Chrome has already died so we get an ObjectDisposedException...so adios!
					return;
				}
			}
		}

		/// <summary>
		/// Returns 0 when there is no process or it is still running, so GetLastError adds no
		/// exit-code text in those cases.
		/// </summary>
		uint GetExitCode()
		{
			if (mProcess == null)
				return 0;
			// #REQ2935
			if (!mProcess.HasExited)
				return 0;
			uint processExitCode = 0;
			TaskGarden.Core.SafePInvoke.GetExitCodeProcess(mProcess.Handle, out processExitCode);
			return processExitCode;
		}


	}
}
