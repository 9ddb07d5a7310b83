/*
 * Runs one external ABCChrome process and turns one URL into a PDF per AddImageURL call, passing
 * messages through a file in a private temp directory. The constructor fixes the paths, and
 * Startup launches the process once through ABCChromePool with a command line from
 * ChromeWorkerCmd. AddImageURL sends a request and polls for the reply. Shutdown deletes the
 * message file, waits for or kills the process, and removes the temp files. IsOK, IsFinished and
 * RefCount are shared with other threads and with ABCChromeWorkerReference, and most state changes
 * happen under lock(this).
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.TaskGarden.Core;

namespace WebAlvetor.ABCpdf13.Internal.Chrome
{
    internal sealed class ABCChromeWorker : IDisposable
    {
        /// <summary>
        /// Starting value for MaxProcesses, which reaches the process as --max-num-processes when
        /// Startup builds the command line.
        /// </summary>
        public const int InitMaxProcesses = 1;

        /// <summary>
        /// Identifies this worker and names its access log file (see AccessLogPath).
        /// </summary>
        public readonly Guid Guid = Guid.NewGuid();
        /// <summary>
        /// Holds the message file, the CEF log and the cache folder. Shutdown disposes it only when
        /// no cleanup step failed and no kept log file remains.
        /// </summary>
        public readonly TempDirectory TempDir;
        /// <summary>
        /// Null until Startup and again after Shutdown; IsOK treats null as usable.
        /// </summary>
        private IProcess m_Process;
        /// <summary>
        /// Created in Startup on the message file path; AddImageURL sends and polls through it, so
        /// Startup must run first.
        /// </summary>
        private ABCChromeMessenger m_Messenger;
        private readonly ChromeWorkerCmd m_CmdInfo;
        private readonly string m_MessageFilePath;
        /// <summary>
        /// Null for the Chrome65 engine, in which case no cache switch is passed and Shutdown has
        /// no cache folder to delete.
        /// </summary>
        private readonly string m_CefRootCachePath;
        private readonly string m_CefLogFilePath;
        /// <summary>
        /// Read by Startup and Shutdown: a non-Default level adds --log-severity and keeps the CEF
        /// log file, and with it the temp directory, after Shutdown. It must be set before Startup
        /// to reach the process.
        /// </summary>
        public HtmlErrorLevel CEFLogSeverity;
        /// <summary>
        /// Number of live users; Shutdown(false) refuses while it is above zero.
        /// ABCChromeWorkerReference decrements it under the pool's SyncRoot.
        /// </summary>
        public int RefCount;
        /// <summary>
        /// Up to 20 recent stderr lines from the process, read only when an error message is built.
        /// </summary>
        private readonly CircularList<string> m_CEFOutputLines;
        /// <summary>
        /// Bytes of the stderr line still being collected between newline characters.
        /// </summary>
        private readonly List<byte> m_CEFOutputLine;
        /// <summary>
        /// Set once the process is known to have exited or Shutdown has begun; after that IsOK
        /// always returns false.
        /// </summary>
        public bool IsFinished;
        public bool IsBad;
        public int MaxProcesses;
        /// <summary>
        /// Stopwatch timestamp set when the last reference is released.
        /// </summary>
        public long AccessTime;

        public ABCChromeWorker(NHtmlOptions options, HtmlManagedOptions managedOptions)
        {
            // The temp directory is created first because every path below is built inside it.
            this.TempDir = new TempDirectory("html-chrome-worker-temp", true);
            this.TempDir.AllowsDelay = true;
            this.TempDir.Lock();

            this.m_CmdInfo = new ChromeWorkerCmd(options, managedOptions);
            this.m_MessageFilePath = Path.Combine(this.TempDir.Path, "message.txt");
            if (this.m_CmdInfo.Engine != HtmlEngine.Chrome65)
                this.m_CefRootCachePath = Path.Combine(this.TempDir.Path, "cef_root_cache");
            this.m_CefLogFilePath = Path.Combine(this.TempDir.Path, "cef_log.txt");
            this.CEFLogSeverity = HtmlErrorLevel.Default;
            this.m_CEFOutputLines = new CircularList<string>(20);
            this.m_CEFOutputLine = new List<byte>();
            this.IsFinished = false;
            this.MaxProcesses = InitMaxProcesses;
        }

        /// <summary>
        /// Passes force false, so a worker that is still referenced is left running.
        /// </summary>
        ~ABCChromeWorker()
        {
            this.Shutdown(false);
        }
        /// <summary>
        /// Forces shutdown even when RefCount is above zero.
        /// </summary>
        public void Dispose()
        {
            this.Shutdown(true);
        }

        /// <summary>
        /// Built from the Guid so each worker writes its own log; it is handed to the fire-shield
        /// pre-core rules.
        /// </summary>
        public string AccessLogPath { get { return Path.Combine(this.TempDir.Path, this.Guid + ".html-access-log.txt"); } }

        /// <summary>
        /// Delegates to the ChromeWorkerCmd snapshot taken at construction, so a worker matches
        /// only options equal in the compared fields to the ones it was built with.
        /// </summary>
        public bool IsCompatible(NHtmlOptions options, HtmlManagedOptions managedOptions)
        {
            return this.m_CmdInfo.IsCompatible(options, managedOptions);
        }

        /// <summary>
        /// True while the process has not been started or is still running. The first time the
        /// process is seen to have exited, IsFinished is set under the lock, so later reads return
        /// false without locking or querying the process.
        /// </summary>
        public bool IsOK
        {
            get
            {
                if (this.IsFinished == true)
                    return false;

                lock (this)
                {
                    if (this.IsFinished == false)
                    {
                        if (this.m_Process == null || this.m_Process.HasExited == false)
                            return true;
                        this.IsFinished = true;
                    }
                    return false;
                }
            }
        }

        /// <summary>
        /// Starts the process at most once: under the lock, a call while m_Process is set does
        /// nothing. Any failure is rethrown as a generic exception with the original as its inner
        /// exception.
        /// </summary>
        public void Startup(HtmlEngine engine, string chromeExe, string fireShieldRules)
        {
            lock (this)
            {
                if (this.m_Process == null)
                {
                    try
                    {
                        this.m_Messenger = new ABCChromeMessenger(this.m_MessageFilePath);
                        // MaxProcesses and CEFLogSeverity are read here, so changes made after the
                        // first Startup do not reach the running process.
                        string processArgs = this.m_CmdInfo.MakeCommandLine(this.m_MessageFilePath, this.m_CefRootCachePath, this.m_CefLogFilePath, this.CEFLogSeverity, this.MaxProcesses, fireShieldRules);
                        this.m_Process = ABCChromePool.Instance.StartProcess(engine, chromeExe, processArgs);
                    }
                    catch (Exception e)
                    {
                        throw new Exception("Cannot start ABCChrome.", e);
                    }
                }
            }
        }

        /// <summary>
        /// Returns false without doing anything when force is false and the worker is still
        /// referenced. Otherwise it marks the worker finished and removes the message file. It then
        /// waits for the process to end and removes the cache folder, the CEF log (only at Default
        /// severity) and the temp directory. The result is true only if the message file was gone
        /// after the first stage.
        /// </summary>
        public bool Shutdown(bool force)
        {
            if (force == false && this.RefCount > 0)
                return false;

            bool ret = true;

            lock (this)
            {
                this.IsFinished = true;

                if (this.m_MessageFilePath != null)
                {
                    ret = false;
                    // Up to 10 tries 200 ms apart, about 2 seconds, to get the message file
                    // deleted; ret stays false if the file still exists.
                    for (int i = 0; i < 10; i++)
                    {
                        ret = File.Exists(this.m_MessageFilePath) == false;
                        if (ret == false)
                        {
                            TempFile.DeleteFile(this.m_MessageFilePath);
                            ret = File.Exists(this.m_MessageFilePath) == false;
                        }
                        if (ret == true)
                            break;
                        Thread.Sleep(200);
                    }
                }

                if (this.m_Process != null)
                {
                    // Waits up to 100000 one-millisecond sleeps for the process to exit. On every
                    // 1000th pass (i = 999, 1999, ...) it tries Kill and ignores any failure.
                    for (int i = 0; i < 100000; i++)
                    {
                        if (this.m_Process.HasExited == true)
                            break;

                        if ((i % 1000) == 999)
                        {
                            try
                            {
                                this.m_Process.Kill();
                            }
                            catch { }
                        }
                        Thread.Sleep(1);
                    }

                    // The process is closed and released even if it never reported an exit.
                    this.m_Process.Close();
                    this.m_Process.Dispose();
                    this.m_Process = null;
                }

                // Result codes for each cleanup below: 0 not attempted, 1 existed and delete was
                // called, 2 already absent, 3 the check or delete threw.
                int msgFileExists = 0;
                if (this.m_MessageFilePath != null)
                {
                    try
                    {
                        msgFileExists = File.Exists(this.m_MessageFilePath) ? 1 : 2;
                        if (msgFileExists == 1)
                            TempFile.DeleteFile(this.m_MessageFilePath);
                    }
                    catch
                    {
                        msgFileExists = 3;
                    }
                }

                int cefRootCachePathExists = 0;
                if (this.m_CefRootCachePath != null)
                {
                    try
                    {
                        cefRootCachePathExists = Directory.Exists(this.m_CefRootCachePath) ? 1 : 2;
                        if (cefRootCachePathExists == 1)
                            Directory.Delete(this.m_CefRootCachePath, true);
                    }
                    catch (Exception e)
                    {
                        // A folder that vanished between the check and the delete does not count
                        // as a failure.
                        if (e is DirectoryNotFoundException == false)
                            cefRootCachePathExists = 3;
                    }
                }

                int cefLogFilePathExists = 0;
                // A log written at a non-Default severity is left in place; the response reports
                // it through CEFLogFilePath.
                if (this.m_CefLogFilePath != null && (int)this.CEFLogSeverity == (int)HtmlErrorLevel.Default)
                {
                    try
                    {
                        cefLogFilePathExists = File.Exists(this.m_CefLogFilePath) ? 1 : 2;
                        if (cefLogFilePathExists == 1)
                            TempFile.DeleteFile(this.m_CefLogFilePath);
                    }
                    catch
                    {
                        cefLogFilePathExists = 3;
                    }
                }

                // The temp directory is disposed only if no cleanup step failed. When the log step
                // was skipped (code 0), the directory is also kept while the log file exists, so a
                // kept log is not removed with its directory.
                if (this.TempDir != null && msgFileExists != 3 && cefRootCachePathExists != 3 && cefLogFilePathExists != 3)
                {
                    try
                    {
                        if (cefLogFilePathExists != 0 || this.m_CefLogFilePath == null || File.Exists(this.m_CefLogFilePath) == false)
                            this.TempDir.Dispose();
                    }
                    catch
                    {
                    }
                }
            }

            // Reached on every path past the RefCount check, so a forced Dispose stops the
            // finalizer from running Shutdown again.
            GC.SuppressFinalize(this);
            return ret;
        }

        /// <summary>
        /// Replaces every whitespace character other than a plain space with one space and does not
        /// collapse runs: "a\r\nb" becomes "a  b". Returns q itself when nothing changes. The
        /// StringBuilder is created only at the first replacement, seeded with the text before it.
        /// </summary>
        private static string ElimDoubleSpaces(string q)
        {
            StringBuilder sb = null;
            int i = 0;
            for (int state = 0; state < q.Length; state++)
            {
                if (Char.IsWhiteSpace(q[state]) == true && q[state] != ' ')
                {
                    if (sb == null)
                        sb = new StringBuilder(q, i, state, q.Length);
                    else
                        sb.Append(q, i, state - i);

                    sb.Append(' ');

                    i = state + 1;
                }
            }
            if (sb == null)
                return q;
            else
            {
                // Copies the tail after the last replaced character.
                sb.Append(q, i, q.Length - i);
                return sb.ToString();
            }
        }

        /// <summary>
        /// Encodes the UTF-8 bytes as uppercase hex, two digits per byte: "é" (bytes C3 A9) becomes
        /// "C3A9". Null and empty strings are returned unchanged.
        /// </summary>
        public static string ConvertToHexString(string str)
        {
            if (string.IsNullOrEmpty(str))
                return str;
            var bytes = System.Text.Encoding.UTF8.GetBytes(str);
            var hex = new StringBuilder(bytes.Length * 2);
            foreach (byte b in bytes)
                hex.Append(b.ToString("X2"));
            return hex.ToString();
        }

        /// <summary>
        /// Converts one URL to a PDF through a single request to this worker's process. It holds a
        /// pool reference for the whole exchange, with AddRef here and DecRef in finally. Errors
        /// are thrown unless ErrorIsDeterministic is true, in which case the result carrying the
        /// error is returned. pageWidth and pageHeight grow by the margins only when allPages is
        /// set.
        /// </summary>
        public WebPageResult AddImageURL(string url, NHtmlOptions options, int browserWidth, HtmlManagedOptions managedOptions, double pageWidth, double pageHeight, bool allPages, double pointToMicron)
        {
            ABCChromeMessage msg = new ABCChromeMessage();

            ABCChromeMessage resp = null;
            string pdfPath = null;

            ABCChromePool.Instance.AddRef(managedOptions);
            WebPageResult ret;
            try
            {
                string chromeExe = ABCChromePool.GetABCChromePath(options.Engine);
                string chromeDir = Path.GetDirectoryName(chromeExe);

                // The full rule set is sent with the request; only a reduced copy goes on the
                // command line.
                string fireShieldRules = GetFireShieldRules(options.DisableFireShield == false, options.Engine, url, this.AccessLogPath, managedOptions.FireShield, chromeDir, this.m_CefLogFilePath, this.TempDir.Path);
                StringBuilder slimFireShieldRules = new StringBuilder();
                // Lines starting with WHITE or ENCODE are dropped from the command-line copy;
                // every other line is kept.
                var lines = fireShieldRules.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var line in lines)
                {
                    if (!line.StartsWith("WHITE<")
                       && !line.StartsWith("WHITE")
                       && !line.StartsWith("ENCODE"))
                        slimFireShieldRules.AppendLine(line);
                }
                // Only the first call on this worker starts the process, so rule sets from later
                // calls reach it only through ACCESS_RULES.
                this.Startup(options.Engine, chromeExe, slimFireShieldRules.ToString());

                // Margins are sent in points, and the page size grows by them after conversion
                // with pointToMicron. For example, with pointToMicron 352.78 and 36 pt left and
                // right margins, pageWidth grows by 72 × 352.78 ≈ 25400.
                if (allPages == true && managedOptions.Margins != null && !managedOptions.Margins.AreZero)
                {
                    msg.Set(false, ABCChromeMessage.Field.MARGIN_TOP, managedOptions.Margins.Top.ToString(NumberFormatInfo.InvariantInfo));
                    msg.Set(false, ABCChromeMessage.Field.MARGIN_RIGHT, managedOptions.Margins.Right.ToString(NumberFormatInfo.InvariantInfo));
                    msg.Set(false, ABCChromeMessage.Field.MARGIN_BOTTOM, managedOptions.Margins.Bottom.ToString(NumberFormatInfo.InvariantInfo));
                    msg.Set(false, ABCChromeMessage.Field.MARGIN_LEFT, managedOptions.Margins.Left.ToString(NumberFormatInfo.InvariantInfo));
                    // include margins as part of page viewport
                    pageWidth += (managedOptions.Margins.Right + managedOptions.Margins.Left) * pointToMicron;
                    pageHeight += (managedOptions.Margins.Top + managedOptions.Margins.Bottom) * pointToMicron;
                }

                // Computed after the margin adjustment, so it covers the page including margins:
                // 297000 high by 210000 wide gives about 1.414.
                double aspectRatio = pageHeight / pageWidth;

                msg.Set(true, ABCChromeMessage.Field.URL, url);
                msg.Set(true, ABCChromeMessage.Field.TIMEOUT, options.Timeout.ToString());
                msg.Set(true, ABCChromeMessage.Field.BASE_URI, options.BaseURI);
                msg.Set(true, ABCChromeMessage.Field.MEDIA, Convert.ToInt32(options.Media).ToString());
                msg.Set(true, ABCChromeMessage.Field.GENERATE_TAGGED, managedOptions.Tagged ? "true" : "false");
                msg.Set(true, ABCChromeMessage.Field.GENERATE_OUTLINE, managedOptions.Outline ? "true" : "false");
                msg.Set(true, ABCChromeMessage.Field.REPAINT_DELAY, Convert.ToInt32(options.RepaintDelay).ToString());
                msg.Set(true, ABCChromeMessage.Field.REPAINT_TIMEOUT, Convert.ToInt32(options.RepaintTimeout).ToString());
                msg.Set(true, ABCChromeMessage.Field.ADD_FORMS,  Convert.ToInt32(options.AddForms).ToString());
                msg.Set(true, ABCChromeMessage.Field.ADD_TAGS,  Convert.ToInt32(options.AddTags).ToString());
                // IDs and names are requested only when AddLinks is also on; an unset AddIDs or
                // AddNames counts as off.
                msg.Set(true, ABCChromeMessage.Field.ADD_IDS,  Convert.ToInt32(options.AddLinks && options.AddIDs.GetValueOrDefault(false)).ToString());
                msg.Set(true, ABCChromeMessage.Field.ADD_NAMES,  Convert.ToInt32(options.AddLinks && options.AddNames.GetValueOrDefault(false)).ToString());
                msg.Set(true, ABCChromeMessage.Field.BROWSER_WIDTH, Convert.ToInt32(browserWidth).ToString());
                msg.Set(true, ABCChromeMessage.Field.PAGE_WIDTH, pageWidth.ToString(NumberFormatInfo.InvariantInfo));
                msg.Set(true, ABCChromeMessage.Field.PAGE_HEIGHT, pageHeight.ToString(NumberFormatInfo.InvariantInfo));
                msg.Set(true, ABCChromeMessage.Field.ASPECT_RATIO, aspectRatio.ToString(NumberFormatInfo.InvariantInfo));

                if (allPages == true)
                {
                    // Header and footer are sent together as hex, and only for all-pages output
                    // when at least one of them is non-blank.
                    if (!string.IsNullOrWhiteSpace(managedOptions.Header) || !string.IsNullOrWhiteSpace(managedOptions.Footer))
                    {
                        msg.Set(false, ABCChromeMessage.Field.HEADER_TEMPLATE, ConvertToHexString(managedOptions.Header));
                        msg.Set(false, ABCChromeMessage.Field.FOOTER_TEMPLATE, ConvertToHexString(managedOptions.Footer));
                    }
                }

                msg.Set(false, ABCChromeMessage.Field.PAGE_LANDSCAPE, Convert.ToInt32(managedOptions.Landscape).ToString());
                msg.Set(false, ABCChromeMessage.Field.PAGE_PREFER_CSS_SIZE, Convert.ToInt32(managedOptions.PreferCssPageSize).ToString());
                msg.Set(true, ABCChromeMessage.Field.HIDE_BACKGROUND, Convert.ToInt32(options.HideBackground).ToString());
                msg.Set(true, ABCChromeMessage.Field.DISABLE_WEB_SECURITY, Convert.ToInt32(options.DisableWebSecurity).ToString());
                msg.Set(true, ABCChromeMessage.Field.IGNORECERTERRORS, Convert.ToInt32(options.IgnoreCertErrors).ToString());
                msg.Set(true, ABCChromeMessage.Field.USE_SCRIPT, Convert.ToInt32(options.UseScript).ToString());
                // The script and the preferences are trimmed, have line breaks and tabs turned
                // into spaces, and are hex-encoded before sending.
                msg.Set(false, ABCChromeMessage.Field.ON_LOAD_SCRIPT, ConvertToHexString(ElimDoubleSpaces(options.OnLoadScript.Trim())));
                msg.Set(true, ABCChromeMessage.Field.INITIAL_WIDTH, options.InitialWidth.ToString());

                msg.Set(false, ABCChromeMessage.Field.CHROME_PREFS_JSON, ConvertToHexString(ElimDoubleSpaces(options.JsonPreferences.Trim())));

                // The complete rules, including the WHITE and ENCODE lines, are sent here.
                msg.Set(false, ABCChromeMessage.Field.ACCESS_RULES, ConvertToHexString(fireShieldRules.ToString().Trim()));
                Stopwatch timer = new Stopwatch();
                timer.Start();
                // The timer starts before sending, so options.Timeout, compared as milliseconds,
                // covers the send and all polling.
                this.m_Messenger.Send(msg);
                Thread.Sleep(100);
                bool firstCheck = false;
                // Replies are matched to this request by the message's GUID field.
                String guid = msg.Get(ABCChromeMessage.Field.GUID);

                // Polls every 50 ms. Each pass checks for a reply first, then process health, then
                // the timeout, so a reply found on the same pass as the deadline is still taken.
                while (true)
                {
                    resp = this.m_Messenger.Receive(guid);
                    if (resp != null)
                    {
                        // Progress replies only record the latest non-empty PDF path and are
                        // polled again at once, without the 50 ms sleep.
                        if (resp.Type == ABCChromeMessage.MsgType.PROGRESS)
                        {
                            var progressPdf = resp.Get(ABCChromeMessage.Field.PDF_PATH);
                            if (!string.IsNullOrEmpty(progressPdf))
                                pdfPath = progressPdf;
                            resp = null;
                            continue;
                        }

                        // A final reply leaves ExitCode at 0, so any error it carries is later
                        // thrown rather than returned.
                        ret = new WebPageResult();
                        break;
                    }
                    else if (this.IsOK == false)
                    {
                        // firstCheck is still false on the first pass, which separates a process
                        // that was dead before this request from one that died during it.
                        ret = this.CreateProcessTimeoutOrError(!firstCheck ? "Process was in bad state before it was used." : "Process exited prematurely.");
                        break;
                    }
                    else if (timer.ElapsedMilliseconds > options.Timeout)
                    {
                        ret = new WebPageResult("Web page request timed out.");
                        break;
                    }

                    firstCheck = true;
                    Thread.Sleep(50);
                }
            }
            finally
            {
                ABCChromePool.Instance.DecRef();

                // if the result pdf has a different path then remove the temp one
                string responsePdfPath = (resp ?? msg).Get(ABCChromeMessage.Field.PDF_PATH);
                // resp is null after a loop error, so the request's own PDF_PATH field is
                // compared. A progress path that differs is deleted and replaced by the final
                // path.
                if (pdfPath != responsePdfPath)
                {
                    if (pdfPath != null)
                        TempFile.DeleteFile(pdfPath);
                    pdfPath = responsePdfPath;
                }
            }

            // With no reply, the loop's error is logged and written into the request, which is
            // then used as the response.
            if (resp == null)
            {
                Logger.Log("[{0}] {1}", Thread.CurrentThread.ManagedThreadId, ret.Error);
                resp = msg;
                resp.Set(true, ABCChromeMessage.Field.ERROR, ret.Error);
            }
            else
            {
                Logger.LogMessage("recv resp: {0}", resp);
                // The reply's ERROR field replaces the empty error of the result built in the
                // loop.
                ret.Error = resp.Get(ABCChromeMessage.Field.ERROR);
            }

            // On any error the PDF file is deleted before the method returns or throws.
            if (string.IsNullOrEmpty(ret.Error) == false)
            {
                if (string.IsNullOrEmpty(pdfPath) == false)
                    TempFile.DeleteFile(pdfPath);

                // Only a result from CreateProcessTimeoutOrError can carry a nonzero ExitCode, so
                // only a process exit with code 104 comes back as a returned error.
                if (ret.ErrorIsDeterministic)
                    return ret;
                else
                    throw new Exception(ret.Error);
            }

            WebPageResponse response = new WebPageResponse();
            response.PDFPath = pdfPath;

            response.ScriptReturnValue = resp.Get(ABCChromeMessage.Field.SCRIPT_RETVAL);
            string httpStatus = resp.Get(ABCChromeMessage.Field.HTTP_STATUS);
            // A missing status gives 0; any other text must parse as an integer, or
            // Convert.ToInt32 throws.
            response.HTTPStatusCode = string.IsNullOrEmpty(httpStatus) ? 0 : Convert.ToInt32(httpStatus);
            response.ActualURL = resp.Get(ABCChromeMessage.Field.ACTUAL_URL);
            response.CEFLogFilePath = this.m_CefLogFilePath;

            ret.Response = response;

            return ret;
        }

        /// <summary>
        /// Builds the access-rule text, or returns an empty string when disabled. The order is
        /// fixed: pre-core rules (given the access log path), a whitelist entry for the CEF log,
        /// entries for a file URL, a post-core marker for Chrome67_X64 and later, then post-core
        /// rules. Temp-dir markers are expanded and the {_TEMP_} and {_CHROME_} placeholders are
        /// replaced last, after all rules exist.
        /// </summary>
        public static string GetFireShieldRules(bool enabled, HtmlEngine engine, string url, string log, HtmlFireShieldOptions options, string chromeDir, string cefLogFilePath, string tempDir)
        {
            if (enabled == false)
                return String.Empty;

            StringBuilder rules = new StringBuilder();

            options.GetPreCoreRules(rules, log);

            AddFireShieldRule(rules, cefLogFilePath);

            UrlToRules(rules, url);

            if (engine >= HtmlEngine.Chrome67_X64)
            {
                // Goes through AddFireShieldRule, so it is written as WHITE<__post_core_rules__>.
                AddFireShieldRule(rules, "__post_core_rules__");
            }

            // params go last as <all_heur> is available only from post core rules!
            HtmlFireShieldOptions.OptionalOptions opt = new();
            opt.TempDir = tempDir;

            options.GetPostCoreRules(rules, in opt);

            HtmlFireShieldOptions.ExpandTempDirsInFireShieldRules(rules);

            return rules.Replace("{_TEMP_}", tempDir).Replace("{_CHROME_}", chromeDir).ToString();
        }
        static void UrlToRules(StringBuilder rules, string url)
        {
            if (string.IsNullOrWhiteSpace(url))
                return;
            string file = url;
            if (file.StartsWith("file://"))
                file = url.Substring(8);
            else if (file.StartsWith("file:/"))
                file = url.Substring(6);
            else
                return;
            string fileWin = file.Replace('/', '\\');
            AddFireShieldRule(rules, fileWin);
            string decoded = HttpUtils.UrlDecode(fileWin);
            if (fileWin != decoded)
                AddFireShieldRule(rules, decoded);
        }
        /// <summary>
        /// Appends one WHITE&lt;...&gt; line and skips blank paths. The wildcard form is used when
        /// the parent from Path.GetDirectoryName ends in a separator, which on Windows happens for
        /// a file directly under a root: C:\a.html gives WHITE&lt;C:\a.html*&gt;, while
        /// C:\docs\a.html gives WHITE&lt;C:\docs\a.html&gt;.
        /// </summary>
        private static void AddFireShieldRule(StringBuilder sb, string path)
        {
            if (string.IsNullOrWhiteSpace(path))
                return;

            var dir = Path.GetDirectoryName(path);
            bool isDir = (dir != null && dir.EndsWith(Path.DirectorySeparatorChar.ToString()));

            sb.AppendLine(isDir ? "WHITE<" + path + "*>" : "WHITE<" + path + ">");
        }

        /// <summary>
        /// Outcome of AddImageURL: Response is set on success and Error otherwise; ExitCode is
        /// nonzero only when a process exit code was read.
        /// </summary>
        public struct WebPageResult
        {
            public WebPageResult(string err)
            {
                this.Response = null;
                this.ExitCode = 0;
                this.Error = err;
            }

            public WebPageResponse Response;
            public uint ExitCode;
            public string Error;

            public bool ErrorIsDeterministic
            {
                get
                {
                    // If Chrome mishandles a PDF do not try to substitute a generated response
                    // and do not retry with a new process instance
                    const uint ABCH_EXIT_CHROME_INVALID_PDF = 104;
                    return ExitCode == ABCH_EXIT_CHROME_INVALID_PDF;
                }
            }
        }

        /// <summary>
        /// Builds an error for a process that did not answer. If the process is still running or
        /// exited with code 0, the result is msg plus the last CEF log line. Otherwise ExitCode is
        /// set and the text is msg, the log line and a readable form of the exit code, ending in a
        /// period.
        /// </summary>
        private WebPageResult CreateProcessTimeoutOrError(string msg)
        {
            //Process didn't respond. Build extensive error message.
            StringBuilder processError = new StringBuilder(msg);
            processError.Append(' ');

            string cefLogLine = null;
           { //just use the last line

                // Locking the line list keeps concurrent error builders from interleaving their
                // stderr reads.
                lock (this.m_CEFOutputLines)
                {
                    this.UpdateCEFOutputLines();
                    if (this.m_CEFOutputLines.Count > 0)
                        cefLogLine = this.m_CEFOutputLines[0];
                }
            }

            if (cefLogLine != null)
                processError.Append(cefLogLine).Append(' ');

            WebPageResult ret = new WebPageResult();

            uint exitCode = this.GetEXE_ExitCode();
            ret.ExitCode = exitCode;
            if (exitCode == 0)
            {//The process never crashed
                ret.Error = cefLogLine == null ? msg : msg + " Last log: " + cefLogLine;
                return ret;
            }

            {//The process exited or crashed

                // A null name falls back to hex, so exit code 255 is shown as 0x000000FF.
                string codeString = Utilities.ExitCodeToError(exitCode);
                if (codeString == null)
                {//Unknown exit code. Output numeral error
                    processError.AppendFormat("ABCHtmlEngine process exited prematurely (0x{0:X8}).", exitCode);
                }
                else if (codeString.Length > 0)
                {//There is an exit code. Create a "pretty" name.
                    // The name is reworded so that underscores become spaces, the first letter is
                    // upper case and the rest lower case: SOME_CODE reads "Some code". An empty
                    // name adds nothing.
                    char ch = codeString[0];
                    processError.Append(ch == '_' ? ' ' : Char.ToUpperInvariant(ch));
                    for (int i = 1; i < codeString.Length; i++)
                    {
                        ch = codeString[i];
                        processError.Append(ch == '_' ? ' ' : Char.ToLowerInvariant(ch));
                    }
                }
            }

            processError.Append('.');

            ret.Error = processError.ToString();

            return ret;
        }

        /// <summary>
        /// Reads stderr byte by byte until end of stream and splits it on CR or LF into trimmed
        /// lines kept in m_CEFOutputLines. Blank lines are dropped and read errors are ignored.
        /// Bytes after the last newline stay in m_CEFOutputLine for the next call.
        /// </summary>
        private void UpdateCEFOutputLines()
        {
            if (this.m_Process == null)
                return;

            StreamReader error = this.m_Process.StandardError;
            if (error == null)
                return;
            Stream stream = error.BaseStream;
            if (stream == null)
                return;

            // Locking the stream lets only one reader consume it at a time.
            lock (stream)
            {
                try
                {
                    while (true)
                    {
                        int ch = stream.ReadByte();
                        if (ch == -1)
                            break;

                        if (ch == '\n' || ch == '\r')
                        {
                            string line = Encoding.ASCII.GetString(m_CEFOutputLine.ToArray()).TrimEnd();
                            if (string.IsNullOrEmpty(line) == false)
                            {
                                m_CEFOutputLines.Add(line.EndsWith(Environment.NewLine) ? line : line + Environment.NewLine);
                                m_CEFOutputLine.Clear();
                            }
                        }

                        m_CEFOutputLine.Add((byte)ch);
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Returning 0 covers a process that was never started or is still running, as well as a
        /// real exit code of 0. The signed exit code is cast, so -1 becomes 0xFFFFFFFF.
        /// </summary>
        private uint GetEXE_ExitCode()
        {
            //Return the exit code of the process. Since we're the only user of the process
            //there is no need to wait and it's safe to return without a return value of STILL_ACTIVE.
            if (this.m_Process == null)
                return 0;

            if (this.m_Process.HasExited == false)
                return 0;

            return (uint)this.m_Process.ExitCode;
        }
    }
}
