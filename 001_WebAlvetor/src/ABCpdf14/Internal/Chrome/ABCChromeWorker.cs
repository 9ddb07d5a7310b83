using System;
using System.IO;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.TaskGarden.Core;
using System.Text;
using System.Threading;
using System.Collections.Generic;
using System.Globalization;

namespace WebAlvetor.ABCpdf14.Internal.Chrome
{
	internal sealed class ABCChromeWorker : IDisposable
	{

		public readonly Guid Guid = Guid.NewGuid();
		public ABCChromeWorker(NHtmlOptions options, HtmlManagedOptions managedOptions)
		{
			// The temp directory holds the messages file, user data directory, CEF log and every
			// PDF this worker reports; IsOurPdfPath accepts output only inside it.
			TempDir = new TempDirectory(am.bkj(1512873665), true);
			TempDir.AllowsDelay = true;
			TempDir.Lock();
			this.mChromeWorkerCmd = new ChromeWorkerCmd(options, managedOptions);
			this.mChromeMessagesPath = Path.Combine(this.TempDir.Path, am.bkj(1512873681));
			// Chrome65 runs without a separate user data directory, so mUserDataDirPath stays null
			// and Shutdown skips deleting it.
			if (this.mChromeWorkerCmd.Engine != HtmlEngine.Chrome65)
			{
				this.mUserDataDirPath = Path.Combine(this.TempDir.Path, am.bkj(1512873636));
			}
			this.mABCCefLogFilePath = Path.Combine(this.TempDir.Path, am.bkj(1512873655));
			this.CEFLogSeverity = HtmlErrorLevel.Default;
			// Keeps only the latest 20 stderr lines from the process, so a long crash trace cannot
			// grow memory without bound.
			this.mProcessErrors = new CircularList<string>(20);
			this.mMonitorThread = null;
			this.IsFinished = false;
			this.MaxProcesses = InitMaxProcesses;
		}
		/// <summary>
		/// The finalizer calls Shutdown(false), which returns early while RefCount is above zero
		/// and leaves cleanup to a later forced call.
		/// </summary>
		~ABCChromeWorker() => this.Shutdown(false);
		public void Dispose() => this.Shutdown(true);
		public string AccessLogPath => Path.Combine(this.TempDir.Path, this.Guid.ToString() + am.bkj(1512873626));
		public bool IsCompatible(NHtmlOptions options, HtmlManagedOptions managedOptions) => this.mChromeWorkerCmd.IsCompatible(options, managedOptions);
		/// <summary>
		/// Returns true before Startup has created a process, so a new worker counts as usable.
		/// Once the process has exited, IsFinished is latched and the worker is never reported as
		/// OK again.
		/// </summary>
		public bool IsOK
		{
			get
			{
				// This first check is made without the lock; it is repeated inside the lock so
				// that IsFinished is latched only once.
				if (this.IsFinished)
					return false;
				lock (this)
				{
					if (!this.IsFinished)
					{
						if (this.mProcess == null || !this.mProcess.HasExited)
							return true;
						this.IsFinished = true;
					}
					return false;
				}
			}
		}

		/// <summary>
		/// Does nothing if a process already exists, so repeated calls on a reused worker keep the
		/// first command line and its access rules.
		/// </summary>
		public void Startup(HtmlEngine engine, string chromeExe, string fireShieldRules)
		{
			lock (this)
			{
				if (this.mProcess == null)
				{
					try
					{
						this.mMessenger = new ABCChromeMessenger(this.mChromeMessagesPath);
						{
							var args = this.mChromeWorkerCmd.MakeCommandLine(this.mChromeMessagesPath, this.mUserDataDirPath, this.mABCCefLogFilePath, this.CEFLogSeverity, this.MaxProcesses, fireShieldRules);
							this.mProcess = ABCChromePool.Instance.StartProcess(engine, chromeExe, args);
							this.mMonitorThread = MonitorProcessErrors(this.mProcess, this.mProcessErrors);
						}
					}
					catch (Exception ex)
					{
						// The original failure is kept as the inner exception so the cause of a
						// failed start is not lost.
						throw new Exception(am.bkj(1512873617), ex);
					}
				}
			}
		}

		/// <summary>
		/// Returns false without cleaning up when not forced and references remain. Otherwise it
		/// returns whether the messages file was removed, which may take up to 10 tries, 200 ms
		/// apart (about 2 s).
		/// </summary>
		public bool Shutdown(bool force)
		{
			if (!force && this.RefCount > 0)
				return false;
			bool pdfCleanedUp = true;
			lock (this)
			{
				// Prevent anything from using this worker while we're in the middle of shutting down.
				this.IsFinished = true;
				if (this.mChromeMessagesPath != null)
				{
					pdfCleanedUp = false;
					// Deletion is retried because the process may still hold the messages file
					// open while it exits.
					for (int i = 0; i < 10; i++)
					{
						pdfCleanedUp = !File.Exists(this.mChromeMessagesPath);
						if (!pdfCleanedUp)
						{
							TempFile.DeleteFile(this.mChromeMessagesPath);
							pdfCleanedUp = !File.Exists(this.mChromeMessagesPath);
						}
						if (pdfCleanedUp)
							break;
						Thread.Sleep(200);
					} // end for
				}

				// Destroy the process
				if (this.mProcess != null)
				{
					// Waits in 1 ms steps, calling Kill after every 1000 iterations (about once a
					// second); the loop is bounded at 100000 iterations, roughly 100 s plus Kill
					// overhead.
					for (int i = 0; i < 100000; i++)
					{
						if (this.mProcess.HasExited)
							break;

						if (i % 1000 == 999)
						{
							try { this.mProcess.Kill(); }
							catch { }
						}
						Thread.Sleep(1);
					} // end for

					// After this mProcess is null, so IsOK reports true again unless IsFinished is
					// already set; Shutdown sets it first for that reason.
					this.mProcess.Close();
					this.mProcess.Dispose();
					this.mProcess = null;
				} // endif process was opened

				// Attempt to clean up the messages file.
				int tempPDFState = 0;
				if (this.mChromeMessagesPath != null)
				{
					try
					{
						tempPDFState = System.IO.File.Exists(this.mChromeMessagesPath) ? 1 : 2;
						if (tempPDFState == 1)
							TempFile.DeleteFile(this.mChromeMessagesPath);
					}
					catch { tempPDFState = 3; }
				}


				// Attempt to clean up the user data directory.
				int jsonState = 0;
				if (this.mUserDataDirPath != null)
				{
					try
					{
						jsonState = System.IO.Directory.Exists(this.mUserDataDirPath) ? 1 : 2;
						if (jsonState == 1)
							System.IO.Directory.Delete(this.mUserDataDirPath, true);
					}
					catch (Exception ex)
					{
						// A directory that disappeared between the Exists check and Delete counts
						// as cleaned up rather than as a failure.
						if (!(ex is DirectoryNotFoundException))
							jsonState = 3;
					}
				}

				// Attempt to clean up the CEF log file.
				int cefLogState = 0;
				// The CEF log is deleted only at the default severity, so a log requested at a
				// higher level outlives the worker.
				if (this.mABCCefLogFilePath != null && this.CEFLogSeverity == HtmlErrorLevel.Default)
				{
					try
					{
						cefLogState = System.IO.File.Exists(this.mABCCefLogFilePath) ? 1 : 2;
						if (cefLogState == 1)
							TempFile.DeleteFile(this.mABCCefLogFilePath);
					}
					catch { cefLogState = 3; }
				}


				// Cleanup the worker temp directory.
				if (this.TempDir != null)
				{
					// The temp directory is kept if any earlier deletion failed, so the directory
					// dispose is not attempted over files that could not be removed.
					if (cefLogState != 3 && tempPDFState != 3 && jsonState != 3)
					{
						try
						{
							// Keep the directory while an unhandled CEF log file is still present.
							if (cefLogState != 0 || this.mABCCefLogFilePath == null || !File.Exists(this.mABCCefLogFilePath))
								this.TempDir.Dispose();
						}
						catch { }
					} // endif
				} // endif state wasn't blocked by earlier step.
			}
			// ...now garbage collector won't automatically call Finalize() again
			GC.SuppressFinalize(this);

			return pdfCleanedUp;
		} // end Shutdown

		/// <summary>
		/// Replaces every whitespace character other than a plain space with one space, one for
		/// one, so the length never changes. For example "a\r\nb" becomes "a  b". A string with no
		/// such character is returned as the same instance.
		/// </summary>
		private static string CompactMessageText(string msg)
		{
			StringBuilder builder = null;
			int startOfRun = 0;
			for (int i = 0;  i < msg.Length;  i++)
			{
				if (char.IsWhiteSpace(msg[i]) && msg[i] != ' ')
				{
					if (builder == null)
						builder = new StringBuilder(msg, startOfRun, i, msg.Length);
					else
						builder.Append(msg, startOfRun, i - startOfRun);
					builder.Append(' ');
					startOfRun = i + 1;
				}
			} // end for

			if (builder == null)
				return msg;

			builder.Append(msg, startOfRun, msg.Length - startOfRun);
			return builder.ToString();
		} // end CompactMessageText


		/// <summary>
		/// Convert the string to a hex representation of UTF8 bytes.
		/// </summary>
		/// <param name="str">The string to convert</param>
		/// <returns>Hex string of UTF8 bytes.</returns>
		public static string ConvertToHexString(string str)
		{
			// A null or empty input is returned unchanged rather than encoded.
			if (string.IsNullOrEmpty(str))
				return str;

			byte[] utf8Bytes = Encoding.UTF8.GetBytes(str);
			// Each byte becomes two hex digits, so the capacity is exact; for example "é" is 2
			// UTF-8 bytes, giving 4 characters.
			StringBuilder sb = new StringBuilder(utf8Bytes.Length * 2);

			foreach (byte b in utf8Bytes)
			{
				sb.Append(b.ToString(am.bkj(1513031410)));
			}

			return sb.ToString();
		}


		public struct WebPageResult
		{
			public WebPageResponse Response;
			public uint ExitCode;
			public string Error;
			public WebPageResult(string err)
			{
				this.Response = null;
				this.ExitCode = 0;
				this.Error = err;
			} // end ctor
			/// <summary>
			/// Exit code 0x68 (104) is treated as a failure that a retry would reproduce, so
			/// AddImageURL returns it instead of throwing.
			/// </summary>
			public bool ErrorIsDeterministic => this.ExitCode == 0x68;
		} // end WebPageResult


		public WebPageResult AddImageURL(string url, NHtmlOptions options, int browserWidth, HtmlManagedOptions managedOptions, double pageWidth
			, double pageHeight, bool allPages, double pointToMicron)
		{
			var msg = new ABCChromeMessage();
			ABCChromeMessage receiveMsg = null;
			WebPageResult result;
			string reportedPDFPath = null;

			// Paired with DecRef in the finally block, so the pool count is released on every exit
			// path.
			ABCChromePool.Instance.AddRef(managedOptions);
			try
			{
				// Build the command line
				string chromeExePath = ABCChromePool.GetABCChromePath(options.Engine);
				string chromeDir = Path.GetDirectoryName(chromeExePath);
				string fireShieldRules = GetFireShieldRules(!options.DisableFireShield, options.Engine, url, this.AccessLogPath
					, managedOptions.FireShield, chromeDir, this.mABCCefLogFilePath, this.TempDir.Path);

				// Leave out the rules that must not be fixed into a reusable worker
				// process; the full rules are sent with each request instead.
				var filteredFireShieldRules = new StringBuilder();
				// Splitting on both CR and LF with RemoveEmptyEntries handles any line ending and
				// drops the blank lines between them.
				var fireShieldLines = fireShieldRules.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
				foreach (var line in fireShieldLines)
				{
					if (line.StartsWith(am.bkj(1513026371))
							|| line.StartsWith(am.bkj(1512873545))
							|| line.StartsWith(am.bkj(1513045380)))
						continue;

					filteredFireShieldRules.AppendLine(line);
				} // end foreach

				// The worker process gets only the filtered rules; the request-specific rules go
				// in the ACCESS_RULES field below.
				this.Startup(options.Engine, chromeExePath, filteredFireShieldRules.ToString());

				// Send special commands
				if ((allPages == true) && managedOptions.Margins != null && !managedOptions.Margins.AreZero)
				{
					msg.Set(false, ABCChromeMessage.Field.MARGIN_TOP, managedOptions.Margins.Top.ToString(NumberFormatInfo.InvariantInfo));
					msg.Set(false, ABCChromeMessage.Field.MARGIN_RIGHT, managedOptions.Margins.Right.ToString(NumberFormatInfo.InvariantInfo));
					msg.Set(false, ABCChromeMessage.Field.MARGIN_BOTTOM, managedOptions.Margins.Bottom.ToString(NumberFormatInfo.InvariantInfo));
					msg.Set(false, ABCChromeMessage.Field.MARGIN_LEFT, managedOptions.Margins.Left.ToString(NumberFormatInfo.InvariantInfo));

					// The margins are in points and are scaled into the page size units. For
					// example, left and right margins of 36 with pointToMicron 352.8 add 25401.6.
					pageWidth += (managedOptions.Margins.Right + managedOptions.Margins.Left) * pointToMicron;
					pageHeight += (managedOptions.Margins.Top + managedOptions.Margins.Bottom) * pointToMicron;
				}

				// Computed after any margin adjustment; a pageWidth of zero yields infinity or NaN
				// here.
				var aspectRatio = pageHeight / pageWidth;

				// Send command to load a page
				msg.Set(true, ABCChromeMessage.Field.URL, url);
				msg.Set(true, ABCChromeMessage.Field.TIMEOUT, options.Timeout.ToString());
				msg.Set(true, ABCChromeMessage.Field.BASE_URI, options.BaseURI);
				msg.Set(true, ABCChromeMessage.Field.CSS_MEDIA, Convert.ToInt32(options.Media).ToString());
				msg.Set(true, ABCChromeMessage.Field.GENERATE_TAGGED, managedOptions.Tagged ? am.bkj(1512979699) : am.bkj(1512972553));
				msg.Set(true, ABCChromeMessage.Field.GENERATE_OUTLINE, managedOptions.Outline ? am.bkj(1512979699) : am.bkj(1512972553));
				msg.Set(true, ABCChromeMessage.Field.REPAINT_DELAY, Convert.ToInt32(options.RepaintDelay).ToString());
				msg.Set(true, ABCChromeMessage.Field.REPAINT_TIMEOUT, Convert.ToInt32(options.RepaintTimeout).ToString());
				msg.Set(true, ABCChromeMessage.Field.ADD_FORMS, Convert.ToInt32(options.AddForms).ToString());
				msg.Set(true, ABCChromeMessage.Field.ADD_TAGS, Convert.ToInt32(options.AddTags).ToString());
				msg.Set(true, ABCChromeMessage.Field.ADD_IDS, Convert.ToInt32(options.AddLinks && options.AddIDs.GetValueOrDefault(false)).ToString());
				msg.Set(true, ABCChromeMessage.Field.ADD_NAMES, Convert.ToInt32(options.AddLinks && options.AddNames.GetValueOrDefault(false)).ToString());
				msg.Set(true, ABCChromeMessage.Field.BROWSER_WIDTH, Convert.ToInt32(browserWidth).ToString());
				msg.Set(true, ABCChromeMessage.Field.PAGE_WIDTH, pageWidth.ToString(NumberFormatInfo.InvariantInfo));
				msg.Set(true, ABCChromeMessage.Field.PAGE_HEIGHT, pageHeight.ToString(NumberFormatInfo.InvariantInfo));
				msg.Set(true, ABCChromeMessage.Field.ASPECT_RATIO, aspectRatio.ToString(NumberFormatInfo.InvariantInfo));
				if (allPages)
				{
					if (!string.IsNullOrWhiteSpace(managedOptions.Header) || !string.IsNullOrWhiteSpace(managedOptions.Footer))
					{
						// The templates are hex encoded so that newlines and separators in them
						// cannot break the message format.
						msg.Set(false, ABCChromeMessage.Field.HEADER_TEMPLATE, ConvertToHexString(managedOptions.Header));
						msg.Set(false, ABCChromeMessage.Field.FOOTER_TEMPLATE, ConvertToHexString(managedOptions.Footer));
					}
				}

				msg.Set(false, ABCChromeMessage.Field.LANDSCAPE, Convert.ToInt32(managedOptions.Landscape).ToString());
				msg.Set(false, ABCChromeMessage.Field.PREFER_CSS_PAGE_SIZE, Convert.ToInt32(managedOptions.PreferCssPageSize).ToString());
				msg.Set(true, ABCChromeMessage.Field.DISABLE_BACKGROUND, Convert.ToInt32(options.HideBackground).ToString());

				msg.Set(true, ABCChromeMessage.Field.DISABLE_WEB_SECURITY, Convert.ToInt32(options.DisableWebSecurity).ToString());
				msg.Set(true, ABCChromeMessage.Field.IGNORE_CERT_ERRORS, Convert.ToInt32(options.IgnoreCertErrors).ToString());

				msg.Set(true, ABCChromeMessage.Field.ALLOWED_SCHEMES, SchemeUtils.Normalize(managedOptions.AllowedSchemes));

				msg.Set(true, ABCChromeMessage.Field.USE_JAVASCRIPT, Convert.ToInt32(options.UseScript).ToString());
				// This throws if OnLoadScript is null; compacting removes line breaks before hex
				// encoding.
				msg.Set(false, ABCChromeMessage.Field.ON_LOAD_SCRIPT, ConvertToHexString(CompactMessageText(options.OnLoadScript.Trim())));
				msg.Set(true, ABCChromeMessage.Field.INITIAL_WIDTH, options.InitialWidth.ToString());

				msg.Set(false, ABCChromeMessage.Field.CHROME_PREFS_JSON, ConvertToHexString(CompactMessageText(options.JsonPreferences.Trim())));

				msg.Set(false, ABCChromeMessage.Field.ACCESS_RULES, ConvertToHexString(fireShieldRules.ToString().Trim()));

				// Send the command and wait for response.
				Stopwatch watch = new Stopwatch();
				watch.Start();
				mMessenger.Send(msg);
				// Gives the process a short head start before polling, which then runs every 50
				// ms.
				Thread.Sleep(100);
				bool sentPing = false;
				string guid = msg.Get(ABCChromeMessage.Field.GUID);

				while (true)
				{
					// Only replies carrying this request's GUID are taken, so replies to other
					// requests are not consumed.
					receiveMsg = this.mMessenger.Receive(guid);
					if (receiveMsg != null)
					{
						// Validate the response fields that we will act on before exposing
						// them. A malformed message, or a PDF path we do not exclusively
						// own, fails the request; a progress message must also carry the
						// final path.
						string responseError = CheckResponse(receiveMsg, ref reportedPDFPath);
						if (responseError != null)
						{
							// Clearing receiveMsg makes the finally block take the PDF path from
							// the sent message, and it sends the error down the no-response branch
							// below.
							receiveMsg = null;
							result = new WebPageResult(responseError);
							break;
						}
						if (receiveMsg.Type == ABCChromeMessage.MsgType.PROGRESS)
						{
							receiveMsg = null;
							continue;
						}
						result = new WebPageResult();
						// A successful reply discards stderr collected so far, so later failures
						// report only fresh output.
						lock (this.mProcessErrors)
							this.mProcessErrors.Clear();
						break;
					} // end if got a message back

					// Make sure the worker is still around. It could crash.
					if (!this.IsOK)
					{
						// The first argument applies when the process has already stopped on the
						// first poll; the second applies after at least one wait.
						result = TryGetError(sentPing == false ? am.bkj(1512873491) : am.bkj(1512873567));
						break;
					}

					// The timeout is measured from the send, in milliseconds, and covers all
					// progress messages.
					if (watch.ElapsedMilliseconds > options.Timeout)
					{
						result = new WebPageResult(am.bkj(1512873942));
						break;
					}

					sentPing = true;
					Thread.Sleep(50);
				} // end while
			}
			finally
			{
				ABCChromePool.Instance.DecRef();
				// If a different path was reported during progress, that file is deleted and the
				// final path taken from the message wins.
				string pdfPath = (receiveMsg ?? msg).Get(ABCChromeMessage.Field.PDF_PATH);
				if (reportedPDFPath != pdfPath)
				{
					if (reportedPDFPath != null)
						TempFile.DeleteFile(reportedPDFPath);
					reportedPDFPath = pdfPath;
				}
			} // end try

			// Record the error
			if (receiveMsg == null)
			{
				Logger.Log(am.bkj(1512873874), Thread.CurrentThread.ManagedThreadId, result.Error);
				receiveMsg = msg;
				receiveMsg.Set(true, ABCChromeMessage.Field.ERROR, result.Error);
			} // end if no response
			else
			{
				Logger.LogMessage(am.bkj(1512873797), receiveMsg);
				// The error text from the process is bounded and stripped of control characters
				// before it can reach an exception or a caller.
				result.Error = SanitizeError(receiveMsg.Get(ABCChromeMessage.Field.ERROR));
			}

			// Cleanup and exit
			if (!string.IsNullOrEmpty(result.Error))
			{
				if (!string.IsNullOrEmpty(reportedPDFPath))
					TempFile.DeleteFile(reportedPDFPath);

				if (result.ErrorIsDeterministic)
				{
					// Return the result so that the caller can surface the error.
					return result;
				}

				// Any error that is not deterministic is raised as an exception; any PDF has
				// already been deleted above.
				throw new Exception(result.Error);
			}
			var response_ = new WebPageResponse();
			response_.PDFPath = reportedPDFPath;
			response_.ScriptReturnValue = receiveMsg.Get(ABCChromeMessage.Field.SCRIPT_RETVAL);
			var responseHttpStatusStr = receiveMsg.Get(ABCChromeMessage.Field.HTTP_STATUS);
			response_.HTTPStatusCode = string.IsNullOrEmpty(responseHttpStatusStr)
				? 0
				: TryParseHttpStatusCode(responseHttpStatusStr);
			response_.ActualURL = receiveMsg.Get(ABCChromeMessage.Field.ACTUAL_URL);
			response_.CEFLogFilePath = this.mABCCefLogFilePath;
			result.Response = response_;
			return result;
		} // end AddImageURL

		/// <summary>
		/// Check that a message received from the Chrome process is well formed and
		/// refers only to a PDF path that this AddImageURL request owns.
		/// </summary>
		/// <param name="msg">The received message.</param>
		/// <param name="progressPdfPath">The last path reported by a progress
		/// message; null if none has been received yet. Updated by this call.</param>
		/// <returns>Null if the response is acceptable; otherwise a short error
		/// description. The description never contains the received path.</returns>
		internal string CheckResponse(ABCChromeMessage msg, ref string progressPdfPath)
		{
			// The same generic error is returned for every rejection so that the received path
			// never appears in the text.
			if (msg.IsValid == false)
				return am.bkj(1512873761);

			string pdfPath = msg.Get(ABCChromeMessage.Field.PDF_PATH);
			// An empty PDF path is allowed here except on progress messages, which are checked
			// below.
			if (pdfPath.Length > 0)
			{
				// Every PDF path we report must be one produced into this worker's
				// own temp directory. Following any other value would expose an
				// arbitrary existing file as the PDF result.
				if (this.IsOurPdfPath(pdfPath) == false)
					return am.bkj(1512873761);

				// Once a progress message has reported the PDF path, every later
				// message must report the same path.
				if ((progressPdfPath != null) && (pdfPath != progressPdfPath))
					return am.bkj(1512873761);
			}

			if (msg.Type == ABCChromeMessage.MsgType.PROGRESS)
			{
				// Progress messages must carry the final PDF path.
				if (pdfPath.Length == 0)
					return am.bkj(1512873761);
				progressPdfPath = pdfPath;
				return null;
			}

			// Bound the size of the script return value passed back to callers.
			if (msg.Get(ABCChromeMessage.Field.SCRIPT_RETVAL).Length > MaxScriptReturnLength)
				return am.bkj(1512873190);

			// The HTTP status is optional, but when present it must be a plain
			// HTTP status code.
			string status = msg.Get(ABCChromeMessage.Field.HTTP_STATUS);
			if ((status.Length > 0) && (TryParseHttpStatusCode(status) < 0))
				return am.bkj(1512873761);

			return null;
		}

		/// <summary>
		/// Determine whether a path is a PDF that this worker may report as its own
		/// output. The file name must carry the expected prefix followed only by
		/// ASCII letters, digits and hyphens, and must lie in the directory that
		/// contains the Chrome messages file. The path must be rooted, and if the
		/// file exists it must be a regular file -- not a directory or reparse point.
		/// </summary>
		internal bool IsOurPdfPath(string path)
		{
			try
			{
				if (string.IsNullOrEmpty(path) || !Path.IsPathRooted(path))
					return false;

				string fullPath = Path.GetFullPath(path);

				// Prefix, then ASCII letters, digits and hyphens only.
				string name = Path.GetFileName(fullPath);
				// The loop below starts at index 4, so this assumes the required prefix is 4
				// characters long; a name of only the prefix is rejected.
				if ((name.Length <= 4) || !name.StartsWith(am.bkj(1512873150), StringComparison.Ordinal))
					return false;
				for (int i = 4;  i < name.Length;  i++)
				{
					char c = name[i];
					bool isOemChar = (c >= '0' && c <= '9') || (c >= 'a' && c <= 'z')
						|| (c >= 'A' && c <= 'Z') || (c == '-');
					if (!isOemChar)
						return false;
				}

				// Must be the directory that contained our Chrome messages file,
				// which is our own temp directory (with or without a trailing separator).
				var chars = new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
				string dir = Path.GetDirectoryName(fullPath);
				string expectedDir = Path.GetFullPath(Path.GetDirectoryName(this.mChromeMessagesPath));
				// Compared case-insensitively after trimming trailing separators on both sides, so
				// "X\" and "x" are the same directory.
				if (dir == null || !string.Equals(dir.TrimEnd(chars), expectedDir.TrimEnd(chars), StringComparison.OrdinalIgnoreCase))
					return false;

				// Must be absent or an ordinary file: a directory may have been created
				// by another local process at a predicted name, and a reparse point
				// (junction) could point anywhere.
				FileAttributes attributes;
				try
				{
					attributes = File.GetAttributes(fullPath);
				}
				catch (FileNotFoundException)
				{
					// A path that does not exist yet is accepted because the process may not have
					// written it; any other exception falls through to the outer catch and rejects
					// it.
					return true;
				}

				return (attributes & (FileAttributes.Directory | FileAttributes.ReparsePoint)) == 0;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Parse an HTTP status code string, as a plain 0-999 integer. Rejects plus
		/// and minus signs, fractions and exponents which Int32.TryParse with
		/// NumberStyles.Integer would accept.
		/// </summary>
		private static int TryParseHttpStatusCode(string s)
		{
			// NumberStyles.None accepts digits only, so "+200", " 200" and "2e2" all return -1.
			if (int.TryParse(s, NumberStyles.None, CultureInfo.InvariantCulture, out int code) && code <= 999)
				return code;
			return -1;
		}

		/// <summary>
		/// Bound the length of an error message and replace control and line
		/// separator characters with spaces.
		/// </summary>
		internal static string SanitizeError(string error)
		{
			if (string.IsNullOrEmpty(error))
				return error;

			// The extra 3 characters leave room for the truncation suffix.
			var sb = new StringBuilder(Math.Min(error.Length, MaxErrorLength) + 3);
			string s = error;
			for (int i = 0;  i < s.Length;  i++)
			{
				char c = s[i];
				// Truncation happens only when more input remains, so a string of exactly
				// MaxErrorLength characters is kept whole.
				if (sb.Length >= MaxErrorLength)
				{
					// Don't leave half a surrogate pair at the end.
					if (char.IsHighSurrogate(sb[sb.Length - 1]))
						sb.Length -= 1;
					sb.Append(am.bkj(1512873141));
					break;
				}
				// U+2028 and U+2029 are not control characters but still break lines, so they are
				// replaced too.
				sb.Append(char.IsControl(c) || c == '\u2028' || c == '\u2029' ? ' ' : c);
			}
			return sb.ToString();
		}

		internal const int MaxScriptReturnLength = 4 * 1024 * 1024;
		internal const int MaxErrorLength = 4 * 1024;

		#region FireShield

		public static string GetFireShieldRules(bool enabled, HtmlEngine engine, string url, string log, HtmlFireShieldOptions options,
			string chromeDir, string cefLogFilePath, string tempDir)
		{
			if (enabled == false)
				return string.Empty;

			StringBuilder rules = new StringBuilder();
			options.GetPreCoreRules(rules, log);
			AppendPathRules(rules, cefLogFilePath);
			AppendPathRulesForUrl(rules, url);

			if (engine >= HtmlEngine.Chrome65)
			{
				AppendPathRules(rules, am.bkj(1512873091));
			}
			HtmlFireShieldOptions.OptionalOptions opts = new HtmlFireShieldOptions.OptionalOptions();
			opts.TempDir = tempDir;
			options.GetPostCoreRules(rules, in opts);

			HtmlFireShieldOptions.ExpandTempDirsInFireShieldRules(rules);

			// Replace the work path and bin paths.
			rules = rules.Replace(am.bkj(1512873071), tempDir).Replace(am.bkj(1512873087), chromeDir);

			return rules.ToString();
		}
		
		private static void AppendPathRulesForUrl(StringBuilder rules, string url)
		{
			if (string.IsNullOrWhiteSpace(url))
				return;

			string filePath;
			// The first prefix is stripped as 8 characters and the second as 7; the scheme and
			// slash counts must match these lengths.
			if (url.StartsWith(am.bkj(1512873037)))
				filePath = url.Substring(8);
			else if (url.StartsWith(am.bkj(1512968091)))
				filePath = url.Substring(7);
			else
				return;

			string normalized = filePath.Replace('/', '\\');
			AppendPathRules(rules, normalized);

			// Both the raw and the URL-decoded form are allowed, so a file URL with %20 escapes
			// still matches the file on disk.
			string decoded = HttpUtils.UrlDecode(normalized);
			if (!normalized.Equals(decoded))
				AppendPathRules(rules, decoded);
		}

		private static void AppendPathRules(StringBuilder rules, string fileOrOutputDir)
		{
			if (string.IsNullOrWhiteSpace(fileOrOutputDir))
				return;
			string path = Path.GetDirectoryName(fileOrOutputDir);
			// A path counts as a directory only when its parent ends with a separator, which in
			// practice means a root such as "C:\".
			bool isDirectory = path != null && path.EndsWith(Path.DirectorySeparatorChar.ToString());
			rules.AppendLine(isDirectory
				? am.bkj(1513026371) + fileOrOutputDir + am.bkj(1512873006)
				: am.bkj(1513026371) + fileOrOutputDir + am.bkj(1512873052));
		}

		#endregion

		#region Compiled / Process helpers

		private ABCChromeWorker.WebPageResult TryGetError(string defaultError)
		{
			Thread monitorThread = this.mMonitorThread;
			if (monitorThread != null) // Wait for the thread to collect process info, if it hasn't already.
			{
				// Waits at most 500 ms for the reader thread to finish collecting stderr from the
				// exited process.
				monitorThread.Join(500);
			}

			string err = TryGetProcessError(this.mProcessErrors);
			WebPageResult pr;
			pr = default(WebPageResult);
			var err_ = TryGetExitCode();
			pr.ExitCode = err_;
			if (err_ == 0)
			{
				// An exit code of 0 also covers a process that is still running or never started.
				pr.Error = err == null ? defaultError : defaultError + am.bkj(1512986946) + err;
			}
			else
			{
				var msg = new StringBuilder(defaultError);
				msg.Append(' ');
				if (err != null)
					msg.Append(err).Append(' ');
				string code = Utilities.ExitCodeToError(err_);
				if (code == null)
					msg.AppendFormat(am.bkj(1512873017), err_);
				else if (code.Length > 0)
				{
					char c;
					c = code[0];
					// An error name such as ACCESS_DENIED becomes "Access denied"; a leading
					// underscore becomes a space.
					msg.Append(c == '_' ? ' ' : char.ToUpperInvariant(c));
					for (int i = 1;  i < code.Length;  i++)
					{
						c = code[i];
						msg.Append(c == '_' ? ' ' : char.ToLowerInvariant(c));
					}
				} // endif
				msg.Append('.');
				pr.Error = msg.ToString();
			}
			return pr;
		} // end TryGetError


		/// <summary>
		/// Figure out what error(s) occurred
		/// </summary>
		private static string TryGetProcessError(CircularList<string> errors)
		{
			// Walk the list of errors until an interesting result occurs.
			lock (errors)
			{
				string s;
				string r = null, firstCefErr = null, firstOtherErr = null;
				for (int i = 0;  i < errors.Count;  i++)
				{
					s = errors[i];
					// Lines containing the first marker are ignored entirely, even when they also
					// match a later marker.
					if (s.IndexOf(am.bkj(1512872966), StringComparison.Ordinal) >= 0)
						continue;

					// The sharpest message wins outright.
					if (s.IndexOf(am.bkj(1512872982), StringComparison.Ordinal) >= 0)
					{
						r = s;
						break;
					}

					// Keep the first error of this kind and carry on looking.
					if (s.IndexOf(am.bkj(1512873440), StringComparison.Ordinal) >= 0)
					{
						if (firstCefErr == null)
							firstCefErr = s;
					}
					else if (firstOtherErr == null && !s.StartsWith(am.bkj(1512969525), StringComparison.Ordinal))
						firstOtherErr = s;
				} // end for

				// Order of priority for error messages.
				string result = r ?? firstCefErr ?? firstOtherErr;

				// So that we don't show an entire body of text
				const int kMaxErrorLength = 300;
				if (result != null && result.Length > kMaxErrorLength)
				{
					// The text is truncated at 300 characters and then followed by the suffix.
					result = result.Substring(0, kMaxErrorLength) + am.bkj(1512873141);
				}

				return result;
			}
		} // end TryGetProcessError


		/// <summary>
		/// Monitor the process stderr messages.
		/// </summary>
		private static Thread MonitorProcessErrors(WebAlvetor.TaskGarden.Core.IProcess process, CircularList<string> errors)
		{
			StreamReader reader = null;
			try { reader = process != null ? process.StandardError : null; }
			catch (InvalidOperationException) { }
			Stream stream = reader != null ? reader.BaseStream : null;
			if (stream == null)
				return null;

			Thread thread = new Thread(delegate () { ThreadMonitorProcessErrors(stream, errors); });
			thread.IsBackground = true;
			thread.Name = am.bkj(1512873458);
			thread.Start();
			return thread;
		} // end MonitorProcessErrors

		/// <summary>
		/// Monitor the process stderr messages by reading from the process stream.
		/// </summary>
		internal static void ThreadMonitorProcessErrors(Stream stream, CircularList<string> errors)
		{
			var line = new List<byte>();
			// The read buffer size reuses MaxErrorLength; lines are capped separately at 1000
			// bytes and any further bytes are dropped until the next line break.
			var buffer = new byte[MaxErrorLength];
			try
			{
				for (;;)
				{
					int read = stream.Read(buffer, 0, buffer.Length);
					if (read <= 0)
						break;
					for (int i = 0;  i < read;  i++)
					{
						byte b = buffer[i];
						// CR and LF both end a line; the empty line between CR and LF is ignored
						// by the flush.
						if (b == 0x0A || b == 0x0D)
							FlushProcessErrorLine(line, errors);
						else if (line.Count < 1000)
						{
							// Bound the line length read from the stream.
							line.Add(b);
						}
					} // end for
				} // end for
			}
			catch { } // Main thread killed process, for example.

			// Flushes a last line that had no terminator when the stream ended or the read failed.
			FlushProcessErrorLine(line, errors);
		} // end ThreadMonitorProcessErrors

		/// <summary>
		/// Process the bytes collected for one line of the process stderr stream.
		/// </summary>
		internal static void FlushProcessErrorLine(List<byte> line, CircularList<string> errors)
		{
			if (line.Count == 0)
				return;

			// Decoded as ASCII, so any byte above 127 becomes '?'.
			string err = Encoding.ASCII.GetString(line.ToArray()).Trim();
			line.Clear();
			if (err.Length == 0)
				return;

			// Add entry to CircularList, which only keeps the latest N entries. (e.g. 20)
			lock (errors)
				errors.Add(err.EndsWith(am.bkj(1512971238)) ? err : err + am.bkj(1512971238));
		} // end FlushProcessErrorLine

		private uint TryGetExitCode()
		{
			if (mProcess == null)
				return 0; // Process never existed
			if (mProcess.HasExited == false)
				return 0; // Still running

			// A negative exit code is reinterpreted as unsigned, so a Windows status code keeps
			// its hex value.
			return (uint)mProcess.ExitCode;
		} // end TryGetExitCode

		#endregion

		#region Vars

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private IProcess mProcess;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private ABCChromeMessenger mMessenger;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private ChromeWorkerCmd mChromeWorkerCmd;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private string mChromeMessagesPath;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private string mUserDataDirPath;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private string mABCCefLogFilePath;

#pragma warning disable CA1051
		public readonly TempDirectory TempDir;
		public HtmlErrorLevel CEFLogSeverity;
		public int RefCount;
#pragma warning restore CA1051
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private CircularList<string> mProcessErrors;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private Thread mMonitorThread;
		public bool IsFinished;
		public bool IsBad;
		public int MaxProcesses;
		public long AccessTime;
		public const int InitMaxProcesses = 1;

		#endregion
	}

	/// <summary>
	/// Holds one use of a worker; dispose releases that reference and decrements RefCount exactly
	/// once.
	/// </summary>
	internal sealed class ABCChromeWorkerReference : IDisposable
	{
		#region Public Methods
		public ABCChromeWorkerReference(ABCChromePool pool, ABCChromeWorker worker)
		{
			this.mPool = pool;
			SetWorker(worker);
		}
		public ABCChromeWorker Worker => mWorker;
		private void SetWorker(ABCChromeWorker value) => this.mWorker = value;

		~ABCChromeWorkerReference() => Dispose(false);
		public void Dispose()
		{
			Dispose(true);
			// ...now garbage collector won't automatically call Finalize() again
			GC.SuppressFinalize(this);
		}
		#endregion Public Methods

		#region Private Methods
		private void Dispose(bool disposing)
		{
			if (this.Worker != null)
			{
				lock (this.mPool.SyncRoot)
				{
					// The access time is recorded when the last reference is released, before the
					// count drops to zero.
					if (this.Worker.RefCount <= 1)
						this.Worker.AccessTime = Stopwatch.GetTimestamp();
					this.Worker.RefCount--;
				}
				// Clearing the worker makes a second Dispose, or the finalizer, do nothing.
				SetWorker(null); // No need to cleanup as the last thing is decrementing, so job has completed
			} // end if still has a worker
		} // end Dispose
		#endregion Private Methods

		#region Vars
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private ABCChromePool mPool;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private ABCChromeWorker mWorker;
		#endregion Vars
	}
}
