/*
 * Saves a web address to disk as a complete page with its linked files, as a single web archive,
 * or as one page or text file. Each public save call sets Action, checks the output path, creates
 * a ThreadPoolThrottle from the thread and attempt settings, queues the start URI and waits on the
 * throttle. It then writes out what the workers stored in Visited. Every worker runs its own
 * UrlSpider, and spiders share Visited and StartPage with this class under the Visited SyncRoot
 * lock. Visited is cleared in every call's finally block, so each save starts with an empty set.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Diagnostics;
using System.Collections;
using WebAlvetor.ABCpdf14.Html;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal sealed class UrlExplorer : IDisposable
	{
		#region UrlExplorer.cs - Variables and Properties

		//internally public
		public string StartPage;
		/// <summary>
		/// Maps absolute URIs to downloaded files. Workers write to it under its SyncRoot lock, and
		/// the save methods read it only after the throttle's WaitOne returns.
		/// </summary>
		public Dictionary<string, WebFile> Visited = new Dictionary<string, WebFile>();
		/// <summary>
		/// Each save method sets this before calling ValidatePath, which rejects Unknown.
		/// </summary>
		public ActionType Action = ActionType.Unknown;

		//privately used
		private	object			traceLock = new Object();
		/// <summary>
		/// Replaced on every save call and released by Dispose; Download(Uri, string, short) queues
		/// on it, so it must exist before workers report links.
		/// </summary>
		private ThreadPoolThrottle	throttle;

		//trace switches
		private static TraceSwitch	traceSwitch = new TraceSwitch(am.bkj(1512593301), am.bkj(1512593270));
        
		//variables used for settings
		private	int	requestTimeout = 60000;

		private	Encoding	forcedEncoding;

		/// <summary>
		/// ValidatePath sets this from an output file name. When only a directory is given, it
		/// names the output file after illegal characters are removed.
		/// </summary>
		private	string	title = string.Empty;
		private	string	authenticationUser = string.Empty;
		private	string	authenticationPassword = string.Empty;
		private	string	proxyUrl = string.Empty;
		private	string	proxyUser = string.Empty;
		private	string	proxyPassword = string.Empty;
		private	string	userAgent = am.bkj(1512593323);

        private bool addWebMark = true;
        private short simultaneousThreadNumber = 5;
        /// <summary>
        /// Also caps how often a URI already in Visited is requeued; with the default of 3, stored
        /// counts that reach 2 and 3 are requeued and 4 is not.
        /// </summary>
        private short downloadAttemptsNumber = 3;

        /// <summary>
        /// Milliseconds, copied to each request's Timeout by UrlSpider; 60000 is one minute.
        /// </summary>
        public int RequestTimeout
        {
            get
            {
                return this.requestTimeout;
            }
            set
            {
                this.requestTimeout = value;
            }
        }
        public string Title
        {
            get
            {
                return this.title;
            }
            set
            {
                this.title = value;
            }
        }
        /// <summary>
        /// UrlSpider sends the user and password as credentials only when both are non-empty;
        /// otherwise it uses the default credentials.
        /// </summary>
        public string AuthenticationUser
        {
            get
            {
                return this.authenticationUser;
            }
            set
            {
                this.authenticationUser = value;
            }
        }
        public string AuthenticationPassword
        {
            get
            {
                return this.authenticationPassword;
            }
            set
            {
                this.authenticationPassword = value;
            }
        }
        /// <summary>
        /// An empty value means no proxy is set on requests. The proxy user and password follow the
        /// same both-or-default rule as the authentication pair.
        /// </summary>
        public string ProxyUrl
        {
            get 
            {
                return this.proxyUrl;
            }
            set
            {
                this.proxyUrl = value;
            }
        }
        public string ProxyUser
        {
            get
            {
                return this.proxyUser;
            }
            set
            {
                this.proxyUser = value;
            }
        }
        public string ProxyPassword
        {
            get
            {
                return this.proxyPassword;
            }
            set
            {
                this.proxyPassword = value;
            }
        }
        public string UserAgent
        {
            get
            {
                return this.userAgent;
            }
            set
            {
                this.userAgent = value;
            }
        }
        public Encoding ForcedEncoding
        {
            get
            {
                return this.forcedEncoding;
            }
            set
            {
                this.forcedEncoding = value;
            }
        }
        public bool AddWebMark
        {
            get
            {
                return this.addWebMark;
            }
            set
            {
                this.addWebMark = value;
            }
        }

        public short SimultaneousThreadNumber
        {
            get
            {
                return this.simultaneousThreadNumber;
            }
            set
            {
                this.simultaneousThreadNumber = value;
            }
        }

        public short DownloadAttemptsNumber
        {
            get
            {
                return this.downloadAttemptsNumber;
            }
            set
            {
                this.downloadAttemptsNumber = value;
            }
        }

        #endregion

        #region UrlExplorer.cs - Dispose methods

        /// <summary>
        /// Nulling the field makes a second Dispose call do nothing.
        /// </summary>
        public void Dispose()
        {
            if (this.throttle != null)
            {
                this.throttle.Dispose();
                this.throttle = null;
            }
        }

        #endregion

        #region UrlExplorer.cs - SaveToCompleteWebPage methods

        public void SaveToCompleteWebPage(string url)
		{
			SaveToCompleteWebPage (url, Environment.CurrentDirectory);
		}
		public void SaveToCompleteWebPage(string url, string outputPath)
		{
			this.Action = ActionType.SaveToCompleteWebPage;
			
			Trace.WriteLineIf(traceSwitch.TraceInfo, String.Format(am.bkj(1512593221), DateTime.Now, Environment.NewLine));
			try
			{
				// ValidatePath returns false for a directory that does not exist, and the call
				// then writes nothing and reports no error.
				if (ValidatePath(outputPath))
				{
					Uri uri = new Uri(url);
					UriObj uriObj = new UriObj(uri);

					this.throttle = new ThreadPoolThrottle(this.simultaneousThreadNumber, this.downloadAttemptsNumber);

					// The start URI is queued with an empty local path.
					this.throttle.QueueUserWorkItem(new WaitCallback(Download), uriObj, 0);
					this.throttle.WaitOne();

					if (!Path.HasExtension(outputPath))
					{
						outputPath = Path.Combine(outputPath, RemoveIllegalChars(HtmlParser.ConvertNCR(this.title)) + am.bkj(1512968035));
					}

					foreach (string key in this.Visited.Keys)
					{
						WebFile webFile = (WebFile)this.Visited[key];
						// An empty local path marks the start page, which is written to outputPath
						// itself. Other paths are combined with the output file's directory, so
						// with outputPath out/page.x, img/a.png becomes out/img/a.png.
						if (webFile.LocalPath == string.Empty)
						{
							webFile.LocalPath = outputPath;
						}
						else
						{
							webFile.LocalPath = Path.Combine(Path.GetDirectoryName(outputPath), webFile.LocalPath);
						}

						Save(webFile);
					}
				}
			}
			catch (Exception e)
			{
				// The error is traced and then rethrown, and the finally block still clears
				// Visited.
				ReportError(this, string.Empty, e);
				throw;
			}
			finally
			{
				this.Visited.Clear();

				Trace.WriteLineIf(traceSwitch.TraceInfo, String.Format(am.bkj(1512593198), DateTime.Now, Environment.NewLine));
			}
		}

        #endregion

        #region UrlExplorer.cs - SaveToWebArchive methods
		public void SaveToWebArchive(string url, string outputPath)
		{
            // Cleared so that the first spider to store a download records its post-redirect
            // address as the start page.
            StartPage = null;

			this.Action = ActionType.SaveToWebArchive;

			Trace.WriteLineIf(traceSwitch.TraceInfo, String.Format(am.bkj(1512593221), DateTime.Now, Environment.NewLine));
			try
			{
				if (ValidatePath(outputPath))
				{
					//add the start page
					Uri uri = new Uri(url);
					UriObj uriObj = new UriObj(uri);

					this.throttle = new ThreadPoolThrottle(this.simultaneousThreadNumber, this.downloadAttemptsNumber);

					this.throttle.QueueUserWorkItem(new WaitCallback(Download), uriObj, 0);
					this.throttle.WaitOne();

					if (!Path.HasExtension(outputPath))
					{
						outputPath = Path.Combine(outputPath, RemoveIllegalChars(HtmlParser.ConvertNCR(this.title))) + am.bkj(1512593213);
					}

					// The builder is created and saved while Visited still holds this call's
					// downloads; the finally block clears them only afterwards.
					MhtBuilder mhtBuilder = new MhtBuilder(this);
					mhtBuilder.Create();
					mhtBuilder.SaveToFile(outputPath);
				}
			}
			catch (Exception e)
			{
				ReportError(this, string.Empty, e);
				throw;
			}
			finally
			{
				this.Visited.Clear();

				Trace.WriteLineIf(traceSwitch.TraceInfo, String.Format(am.bkj(1512593198), DateTime.Now, Environment.NewLine));
			}
		}
		public void SaveToWebArchive(string url)
		{
			SaveToWebArchive(url, Environment.CurrentDirectory);
		}

        #endregion

        #region UrlExplorer.cs - SaveToWebPage methods
        public void SaveToWebPage(string url, string outputPath)
		{
			// Download compares this extension to choose ActionType.SaveToWebPage; SaveToText
			// passes the one that selects SaveToTextFile.
			this.Download(url, outputPath, am.bkj(1512968035));
		}
		public void SaveToWebPage(string url)
		{
			SaveToWebPage (url, Environment.CurrentDirectory);
		}
        #endregion

        #region UrlExplorer.cs - SaveToText methods
        public void SaveToText(string url, string outputPath)
		{
			this.Download(url, outputPath, am.bkj(1512873626));
		}
		public void SaveToText(string url)
		{
			SaveToText (url, Environment.CurrentDirectory);
		}
        #endregion

        #region UrlExplorer.cs - private methods
        /// <summary>
        /// Downloads a single URI without following its links. An output path with an extension
        /// overrides the extension argument. The comparison uses ordinal ==, so an extension that
        /// matches neither constant, even one that differs only in case, leaves Action Unknown, and
        /// ValidatePath then throws.
        /// </summary>
        private void Download(string url, string outputPath, string extension)
		{			
			WebFile webFile = new WebFile();

			if (Path.HasExtension(outputPath))
			{
				webFile.LocalPath = outputPath;
				extension = Path.GetExtension(outputPath);
			}

			this.Action = extension == am.bkj(1512968035) ? ActionType.SaveToWebPage : extension == am.bkj(1512873626) ? ActionType.SaveToTextFile : ActionType.Unknown;
			
			Trace.WriteLineIf(traceSwitch.TraceInfo, String.Format(am.bkj(1512593221), DateTime.Now, Environment.NewLine));
			try
			{
				if (ValidatePath(outputPath))
				{
					Uri uri = new Uri(url);
					// Visited is empty here because every save call clears it in finally, so Add
					// does not meet a duplicate key.
					this.Visited.Add(uri.AbsoluteUri, webFile);
					
					this.throttle = new ThreadPoolThrottle(this.simultaneousThreadNumber, this.downloadAttemptsNumber);

					this.throttle.QueueUserWorkItem(new WaitCallback(Download), new UriObj(uri), webFile.DownloadAttempts - 1);
					this.throttle.WaitOne();

					// The entry is looked up again because the worker may have stored a different
					// object under this key.
					if (this.Visited.TryGetValue(uri.AbsoluteUri, out webFile))
					{
						if (webFile.LocalPath == string.Empty)
						{
							// With no stored path, the file is placed under outputPath and named
							// from the sanitized title plus the extension.
							webFile.LocalPath = Path.Combine(outputPath, RemoveIllegalChars(HtmlParser.ConvertNCR(this.title))) + extension;
						}

						Save(webFile);
					}
				}
			}
			catch (Exception e)
			{
				ReportError(this, string.Empty, e);
				throw;
			}
			finally
			{
				this.Visited.Clear();
			
				Trace.WriteLineIf(traceSwitch.TraceInfo, String.Format(am.bkj(1512593198), DateTime.Now, Environment.NewLine));
			}
		}
		/// <summary>
		/// Thread pool callback; each URI gets its own UrlSpider and therefore its own HtmlParser.
		/// </summary>
		private void Download(object uri)
		{
			//invoked by the threadpool
			if (uri != null)
			{
				new UrlSpider(this) { WebPage = ((UriObj)uri).uri }.Download(((UriObj)uri).localPath);
			}
		}

		internal void GotAHREF(Uri uri, string localPath, short downloadAttempts)
		{
			Download(uri, localPath, downloadAttempts);
		}

		/// <summary>
		/// Under the Visited lock, a URI missing from Visited is queued as a fresh download. A URI
		/// already present is requeued only when downloadAttempts is at least 1 and its incremented
		/// stored count stays within downloadAttemptsNumber. The requeue reuses the stored local
		/// path, and a repeated link with 0 attempts is ignored.
		/// </summary>
		private void Download(Uri uri, string localPath, short downloadAttempts)
		{
			lock (((ICollection)this.Visited).SyncRoot)
			{
				if (!this.Visited.ContainsKey(uri.AbsoluteUri))
				{
					this.throttle.QueueUserWorkItem(new WaitCallback(Download), new UriObj(uri, localPath), 0);
				}
				else
				{
					if (downloadAttempts >= 1)
					{
						WebFile webFile = (WebFile)this.Visited[uri.AbsoluteUri];

						if (++webFile.DownloadAttempts <= this.downloadAttemptsNumber)
						{
							this.throttle.QueueUserWorkItem(new WaitCallback(Download), new UriObj(uri, webFile.LocalPath),
								webFile.DownloadAttempts - 1);
						}
					}
				}
			}
		}

		/// <summary>
		/// Writes one downloaded file, creating its directory and overwriting any existing file.
		/// Entries without a local path or response bytes are skipped. With a detected encoding,
		/// the bytes are decoded to characters and BinaryWriter re-encodes them with its default
		/// UTF-8; otherwise the raw bytes are written.
		/// </summary>
		private void Save(WebFile webFile)
		{
			if (webFile.LocalPath == string.Empty || webFile.ResponseBytes == null)
			{
				return;
			}
			
			FileStream fileStream = null;
			string path = Path.GetDirectoryName(webFile.LocalPath);

			try
			{
				// GetDirectoryName is empty for a bare file name, which then goes to the current
				// directory.
				if (!string.IsNullOrEmpty(path) && !Directory.Exists(path))
				{
					Directory.CreateDirectory(path);
				}


				fileStream = new FileStream(webFile.LocalPath, FileMode.Create);
				BinaryWriter binaryWriter = new BinaryWriter(fileStream);

				if (webFile.DetectedEncoding != null)
				{
					binaryWriter.Write(webFile.DetectedEncoding.GetChars(webFile.ResponseBytes));
				}
				else
				{
					binaryWriter.Write(webFile.ResponseBytes);
				}
			}
			finally
			{
				if (fileStream != null)
				{
					fileStream.Close();
				}
			}
		}
		/// <summary>
		/// The checks run in order (null, empty, invalid characters, then Action), and each throws
		/// on failure. A path with an extension is treated as a file path and sets title to its
		/// name without extension. Any other path must be an existing directory, or false is
		/// returned.
		/// </summary>
		private bool ValidatePath(string path)
		{
			if (path == null)
			{
				throw new ArgumentNullException(am.bkj(1512593160));
			}
			if (path.Length == 0)
			{
				throw new ArgumentException(am.bkj(1512795604), am.bkj(1512593159));
			}
			if (path.IndexOfAny(System.IO.Path.GetInvalidPathChars()) != -1)
			{
				throw new ArgumentException(am.bkj(1512795520) + path, am.bkj(1512593170));
			}
			if (this.Action == ActionType.Unknown)
			{
				throw new ArgumentException(am.bkj(1512592617));
			}

			if (Path.HasExtension(path))
			{
				this.title = Path.GetFileNameWithoutExtension(path);
			}
			else if (!Directory.Exists(path))
			{
				return false;
			}

			return true;
		}
		/// <summary>
		/// Round-tripping through Encoding.Default replaces characters that encoding cannot
		/// represent with its fallback. The HtmlRegex.Filename matches are then replaced and the
		/// result is trimmed.
		/// </summary>
		private string RemoveIllegalChars(string filename)
		{
			return HtmlRegex.Filename.Replace(Encoding.Default.GetString(
					Encoding.Default.GetBytes(filename)), am.bkj(1513024685)).ToString().Trim();
		}

		#endregion

		#region trace helper methods
		/// <summary>
		/// traceLock keeps lines built by concurrent workers from interleaving. Status lines are
		/// written only at Info level, and ReportError's lines only at Error level.
		/// </summary>
		internal void ReportStatusCode(string uriString, HttpStatusCode statusCode)
		{
			lock (this.traceLock)
			{
				StringBuilder stringBuilder = new StringBuilder(am.bkj(1512592628));
				stringBuilder.Append(uriString).Append(Environment.NewLine).AppendFormat(am.bkj(1512592582)).Append(statusCode.ToString()).Append(Environment.NewLine);

				Trace.WriteLineIf(traceSwitch.TraceInfo, stringBuilder.ToString());
			}
		}

		internal void ReportError(object source, string uriString, Exception e)
		{
			lock (this.traceLock)
			{
				StringBuilder stringBuilder = new StringBuilder(am.bkj(1512592555));
				stringBuilder.Append(source.ToString()).Append(Environment.NewLine).Append(am.bkj(1512592566)).Append(uriString).Append(Environment.NewLine);

				stringBuilder.Append(am.bkj(1512592513)).Append(e.Message).Append(Environment.NewLine);

				Trace.WriteLineIf(traceSwitch.TraceError, stringBuilder.ToString());
			}
		}

        #endregion

        #region private class UriObj
        /// <summary>
        /// Carries a URI and its local path as the single state object a WaitCallback accepts; the
        /// one-argument constructor leaves the path empty.
        /// </summary>
        private sealed class UriObj
		{
			public Uri uri;
			public UriObj(Uri uri) : this(uri, string.Empty) {}
			public string localPath = string.Empty;
			public UriObj(Uri uri, string localPath)
			{
				this.uri = uri;
				this.localPath = localPath;
			}
		}

		#endregion
		
		/// <summary>
		/// Unknown is the initial value, and ValidatePath rejects it.
		/// </summary>
		public enum ActionType
		{
			SaveToWebArchive,
			SaveToCompleteWebPage,
			SaveToWebPage,
			SaveToTextFile,
			Unknown
		}
	}
}
