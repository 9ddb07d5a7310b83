/*
 * Renders a URL through a shared, process-wide pool of Gecko workers and streams the bytes they
 * produce back to the caller. GeckoRpc finds the worker executable by trying a fixed sequence of
 * candidate folders, applies per-request options to the shared pool, and turns worker failures
 * into PDFException values while keeping the underlying exception in m_exception. Each use of the
 * pool is bracketed by s_geckoPool.Enter and a matching Exit. AddUrlProgress receives worker
 * output through the progress-stream interfaces. In asynchronous mode it queues that output for a
 * consumer on another thread, and a Reset from the worker cancels and restarts the hand-off
 * through Retry. In synchronous mode it buffers the output in a list.
 */
namespace WebAlvetor.ABCpdf14.Internal.Gecko
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using WebAlvetor.TaskGarden;
    using WebAlvetor.TaskGarden.Core;

    sealed partial class GeckoRpc
    {
        /// <summary>
        /// m_exception holds the latest recorded failure, set by the ProcessTask helpers through
        /// their out parameter and by AddUrlProgress; the Exception property exposes it.
        /// </summary>
        NHtmlOptions m_options;
        HtmlManagedOptions m_managedOptions;
        Exception m_exception;

        public GeckoRpc(NHtmlOptions options, HtmlManagedOptions managedOptions)
        {
            m_options = options;
            m_managedOptions = managedOptions;
        }

        /// <summary>
        /// One static pool serves every GeckoRpc instance; the static properties below only forward
        /// to it.
        /// </summary>
        private static readonly GeckoPool s_geckoPool = new GeckoPool();
        public static int MaxProcesses
        {
            get { return s_geckoPool.GetMaxInstanceCount(); }
            set { s_geckoPool.SetMaxInstanceCount(value); }
        }
        public static bool PoolHasStarted { get { return s_geckoPool.GetHasStartedWorkers(); } }
        public static int WorkerCount { get { return s_geckoPool.GetWorkerCount(); } }

        /// <summary>
        /// Returns true exactly when the integer preference read here equals zero.
        /// </summary>
        public static bool ChecksFile()
        {
            return NSettings.GetPrefInt(Lt._("SAFE MODE")) == 0;
        }

        /// <summary>
        /// Prefers the local path of the escaped code base URI and falls back to Assembly.Location
        /// when that path is not an existing file.
        /// </summary>
        public static string GetCurrentLocation()
        {
            Assembly thisAssem = Assembly.GetAssembly(typeof(GeckoRpc));
            Uri assemUri = new Uri(thisAssem.EscapedCodeBase);
            if (!FileUtils.FileExists(assemUri.LocalPath))
            {
                return thisAssem.Location;
            }
            return assemUri.LocalPath;
        }

        /// <summary>
        /// Null and empty strings are returned unchanged, so callers can pass an unset preference
        /// straight through.
        /// </summary>
        static string TryGetFullPath(string p)
        {
            if (string.IsNullOrEmpty(p)) return p;
            return XPath.GetFullPath(p);
        }

        /// <summary>
        /// Searches for a file rather than a directory; when checkFile is true, a found file is
        /// also passed to FileChecker.CheckFile before it is returned.
        /// </summary>
        public static string GetABCGeckoPath(string currLoc, string installDir, bool checkFile)
        {
            return FindAnsiPath(currLoc, installDir, Lt._("ABCGecko.exe"), false, checkFile);
        }

        /// <summary>
        /// Works as a small state machine over n: 0 is the assembly folder, 1 is
        /// installFolder\NExporter, 2 is the current directory, 3 and 4 are shell folders, 5 and 6
        /// are the PATH entries, 7 is a NExporter folder found by walking up from asmLocation, and
        /// 8 is its sibling folder. The first candidate found is returned, and any n above 8
        /// returns null.
        /// </summary>
        private static string FindAnsiPath(string asmLocation, string installFolder, string fileName, bool isDir, bool checkExists)
        {
            string candidate, consider;
            int ix, n, iSep, parent;
            string paths;
            StringBuilder programFilesPath = null;
            paths = null;
            ix = 0;

            n = 0;
            while (true)
            {
                bool isEnv = false;
                switch (n)
                {
                    case 0:
                        consider = Path.GetDirectoryName(asmLocation);
                        break;
                    case 1:
                        consider = string.IsNullOrEmpty(installFolder) ? null : Path.Combine(installFolder, "NExporter");
                        break;
                    case 2:
                        consider = Environment.CurrentDirectory;
                        break;
                    case 3:
                        consider = SafePInvoke.SHGetFolderPath(SafePInvoke.CSIDL.SystemX86, IntPtr.Zero, ref programFilesPath);
                        break;
                    case 4:
                        consider = SafePInvoke.SHGetFolderPath(SafePInvoke.CSIDL.Windows, IntPtr.Zero, ref programFilesPath);
                        break;
                    case 5:
                        isEnv = true;
                        consider = null;
                        // Takes the first PATH entry and leaves ix just past its separator so that
                        // case 6 can continue from there; with ';' as separator, "a;b" gives
                        // consider "a" and ix 2.
                        paths = SafeUtils.GetEnvironmentVariable(Lt._("PATH"));
                        if (paths != null)
                        {
                            ix = paths.IndexOf(Path.PathSeparator);
                            if (ix < 0)
                            {
                                // With a single entry, ix is set to the length so case 6 finds
                                // nothing more.
                                ix = paths.Length;
                                consider = paths;
                            }
                            else
                            {
                                consider = paths.Substring(0, ix);
                                ix++;
                            }
                        }
                        break;
                    // Case 6 yields one further entry per pass; "a;b" with ix 2 gives "b" and ix
                    // 3, and the next pass sees ix >= length, leaves consider null and moves on to
                    // case 7.
                    case 6:
                        if (paths == null || ix >= paths.Length)
                        {
                            consider = null;
                        }
                        else
                        {
                            iSep = paths.IndexOf(Path.PathSeparator, ix);
                            if (iSep < 0)
                            {
                                consider = paths.Substring(ix);
                                ix = paths.Length;
                            }
                            else
                            {
                                consider = paths.Substring(ix, iSep - ix);
                                ix = iSep + 1;
                            }
                            // Cancels the n++ at the bottom of the loop so the next pass comes
                            // back to case 6.
                            n--;
                        }
                        break;
                    case 7:
                        // paths is reused here to carry a base folder from case 7 to case 8.
                        isEnv = false;
                        consider = null;
                        paths = null;
                        if (GeckoWorker.SearchOutsideOfFolder && !string.IsNullOrEmpty(asmLocation))
                        {
                            // iSep starts at the last separator, and the loop climbs at most 8
                            // ancestor levels.
                            if ((iSep = asmLocation.LastIndexOf(Path.DirectorySeparatorChar, asmLocation.Length-1)) >= 0)
                            {
                                ix = 0;
                                while (ix < 8)
                                {
                                    parent = asmLocation.LastIndexOf(Path.DirectorySeparatorChar, iSep - 1);
                                    if (parent < 0) break;
                                    // If the component just below parent is 7 characters long and
                                    // matches the first 7 characters of the name, the path up to
                                    // that component is the base; otherwise a folder with that
                                    // name under parent is tried and kept only if it exists.
                                    if (((parent + 1 + 7) == iSep) && (string.Compare(asmLocation, parent+1, Lt._("ABCPdf14"), 0, 7, StringComparison.OrdinalIgnoreCase) == 0))
                                    {
                                        paths = asmLocation.Substring(0, iSep);
                                    }
                                    else
                                    {
                                        paths = asmLocation.Substring(0, parent);
                                        paths = Path.Combine(paths, Lt._("ABCPdf14"));
                                        if (!Directory.Exists(paths)) paths = null;
                                    }
                                    if (paths != null)
                                    {
                                        consider = Path.Combine(paths, Lt._("NExporter")); // use \NExporter
                                        break;
                                    }
                                    // Steps up one level for the next pass.
                                    iSep = parent;
                                    ix++;
                                }
                            }
                        }
                        break;
                    case 8:
                        // Skipped when case 7 found no base folder.
                        consider = paths == null ? null : Path.Combine(paths, Lt._("ABCPdf14")); // use \ABCPdf14
                        break;
                    default:
                        return null;
                }

                // Empty candidates fall through to n++ and the next case.
                if (!string.IsNullOrEmpty(consider))
                {
                    if (isEnv)
                    {
                        // Only PATH entries are made absolute, because they may be relative.
                        consider = TryGetFullPath(consider);
                    }
                    candidate = Path.Combine(consider, fileName);
                    // For directory searches the containing folder is returned, not the combined
                    // path.
                    if (isDir)
                    {
                        if (Directory.Exists(candidate))
                        {
                            return consider;
                        }
                    }
                    else if (FileUtils.FileExists(candidate))
                    {
                        if (checkExists)
                        {
                            FileChecker.CheckFile(candidate, 0, 0, 0, 14101, Lt._("NExporter"), -1);
                        }
                        return candidate;
                    }
                }
                n++;
            }
        }

        public Exception Exception { get { return m_exception; } }

        private void SetBaseOptionsPrefs(GeckoWorker.BaseOptions o)
        {
            // Worker errors are logged only when the pool runs workers in the current process.
            o.LogError = s_geckoPool.GetPool().Start_RunIn == RunIn.CurrentProcess;
            o.ProfileBase = s_geckoPool.GetProfileBase();
            o.InstallDir = s_geckoPool.GetInstallDir();
            o.XULRunnerDir = s_geckoPool.GetXULRunnerDir();
            // The optional preference must name a .js file; any other extension throws, and an
            // accepted path is made absolute.
            string gpref = NSettings.GetPrefString(Lt._("ABCGecko File"));
            if (!string.IsNullOrEmpty(gpref))
            {
                if (string.Compare(Path.GetExtension(gpref), Lt._(".js"), StringComparison.OrdinalIgnoreCase) != 0)
                {
                    throw PDFException.Create(Lt._("ABCGecko File value must be path to javascript file"));
                }
                gpref = TryGetFullPath(gpref);
            }
            o.GeckoPrefFile = gpref;
            // ensure pooled workers have a minimum timeout
            s_geckoPool.GetPool().Timeout = Math.Max(m_options.Timeout, 120000);
            // These values are set on the shared pool, so each call overwrites what the previous
            // caller set. A Timeout of 30000 becomes 120000, and a negative RetryCount becomes 0,
            // which makes AddUrlProgress.Retry refuse to retry.
            s_geckoPool.GetPool().AutoRetryCount = Math.Max(0, m_options.RetryCount);
        }

        /// <summary>
        /// The helper returns the message and also stores the resulting exception in m_exception,
        /// which callers then pass on as the inner exception.
        /// </summary>
        private string ProcessTaskCollectiveException(string info, CollectiveException ce)
        {
            return XUtils.GetTaskCollectiveExceptionMessage(info, Lt._("NExporter"), ce, out m_exception);
        }

        private string ProcessTaskException(string info, Exception ex)
        {
            return XUtils.GetTaskExceptionMessage(info, Lt._("NExporter"), ex, out m_exception);
        }

        /// <summary>
        /// Exit runs in finally, so the pool entry is released even when the worker call or the
        /// option checks throw.
        /// </summary>
        public Version GetXULVersion()
        {
            var baseOptions = new GeckoWorker.BaseOptions();
            s_geckoPool.Enter(m_managedOptions);
            try
            {
                SetBaseOptionsPrefs(baseOptions);
                try
                {
                    return s_geckoPool.GetPool().Target.GetXULVersion(baseOptions);
                }
                catch (CollectiveException ce)
                {
                    throw PDFException.Create(ProcessTaskCollectiveException(Lt._("GetXULVersion"), ce), m_exception);
                }
                catch (Exception ex)
                {
                    throw PDFException.Create(ProcessTaskException(Lt._("GetXULVersion"), ex), m_exception);
                }
            }
            finally
            {
                s_geckoPool.Exit();
            }
        }

        /// <summary>
        /// Enters and leaves the pool once to start it, and returns the value Enter reports.
        /// </summary>
        public static bool StartPool(HtmlManagedOptions managedOptions)
        {
            var ret = s_geckoPool.Enter(managedOptions);
            s_geckoPool.Exit();
            return ret;
        }

        /// <summary>
        /// Maps each public TaskState to the matching pool condition. Any other value throws an
        /// ArgumentException, which the outer catch turns into a PDFException, while PDFExceptions
        /// pass through unchanged.
        /// </summary>
        public static int TerminateWorkers(TaskState condition)
        {
            try
            {
                InstanceStateCondition cond;
                switch (condition)
                {
                    case TaskState.None:
                        cond = InstanceStateCondition.None;
                        break;
                    case TaskState.Idle:
                        cond = InstanceStateCondition.Idle;
                        break;
                    case TaskState.AllWhenBecomeIdle:
                        cond = InstanceStateCondition.AllWhenBecomeIdle;
                        break;
                    case TaskState.All:
                        cond = InstanceStateCondition.All;
                        break;
                    default:
                        throw new System.ArgumentException(Lt._("Invalid condition - value must be one of ABCpdf.TaskState.{None, Idle, AllWhenBecomeIdle, All}"), Lt._("condition"));
                }
                return s_geckoPool.Enter(cond);
            }
            catch (PDFException) { throw; }
            catch (Exception ex) { throw PDFException.Transcode(ex, true); }
        }

        private sealed partial class GeckoPool
        {
            private static BasicFormatterCache s_formatterCache;
            private TempDirectory m_tempDirectory;
            private Pool<IGeckoWorker> m_pool;
            private string m_installDir;
            private string m_xulRunnerDir;
            private int m_maxInstanceCount;
            private RpcFolderGuard m_folderGuard;
            private int m_enterCount;

            /// <summary>
            /// The initial maximum instance count comes from an integer preference.
            /// </summary>
            public GeckoPool()
            {
                m_maxInstanceCount = NSettings.GetPrefInt(Lt._(""));
            }

            internal sealed partial class WorkerTemplate : ITemplate, IDisposable
            {
                private string m_fileName;
                private string m_arguments;

                public WorkerTemplate(string fileName, string arguments)
                {
                    m_fileName = fileName;
                    m_arguments = arguments;
                }

                public string FileName { get { return m_fileName; } }
                public string Arguments { get { return m_arguments; } }
                public bool DeleteFileOnExit { get { return false; } }
            }

            internal static class RetryEvents
            {
                public static CallRetryEventHandler CallRetry;
            }
        }

        public sealed partial class AddUrlProgress : IProgressStreamEx
        {
            /// <summary>
            /// Request inputs set by the constructor; Rpc is set to null when later failures should
            /// no longer be recorded.
            /// </summary>
            public GeckoRpc Rpc;
            public string Url;
            public byte[] Options;
            public double WidthInMm;
            public double HeightInMm;

            /// <summary>
            /// m_entered is 1 while this instance holds a pool Enter; Run and Dispose both exchange
            /// it to 0, so only one of them calls Exit.
            /// </summary>
            int m_entered;
            /// <summary>
            /// m_state values: 0 is running, 1 means a Reset is waiting, -1 is disposed and -2 is
            /// completed. Reset treats any negative value as the end of the transfer.
            /// </summary>
            int m_state;

            /// <summary>
            /// m_finished is set by Retry or Dispose to release a Reset that is blocked in the
            /// worker thread.
            /// </summary>
            AutoResetEvent m_finished;
            Task m_consumer;
            /// <summary>
            /// The queue and token source exist only in asynchronous mode; m_current is the block
            /// the reader currently holds.
            /// </summary>
            BlockingCollection<Block> m_blocks;
            CancellationTokenSource m_source;
            Block m_current;

            /// <summary>
            /// In synchronous mode, blocks collect in m_cache and m_offset is the read position
            /// within them.
            /// </summary>
            List<Block> m_cache;
            int m_offset;

            GCHandle[] m_pins;

            public AddUrlProgress(GeckoRpc rpc, string url, byte[] options, double widthInMm, double heightInMm)
            {
                Rpc = rpc;
                Url = url;
                Options = options;
                WidthInMm = widthInMm;
                HeightInMm = heightInMm;
            }

            /// <summary>
            /// Marks the transfer disposed and disposes the queue so that further producer calls
            /// fail. It then frees pins and wakes any blocked Reset. Finally it detaches Rpc,
            /// releases the pool entry if it is still held, and disposes the event and token
            /// source.
            /// </summary>
            public void Dispose()
            {
                if (Interlocked.CompareExchange(ref m_state, -1, 0) == 1)
                {
                    Interlocked.CompareExchange(ref m_state, -1, 1);
                }

                if (m_blocks != null) m_blocks.Dispose();

                if (m_pins != null)
                {
                    for (int i = 0; i < m_pins.Length && m_pins[i].IsAllocated; ++i)
                    {
                        SafeUtils.GCHandle_Free(ref m_pins[i]);
                    }
                }


                AutoResetEvent finished;
                // Each pass sets the event and waits up to one second for the consumer, for at
                // most five seconds in total; the loop stops early when there is no consumer or it
                // has finished.
                for (int i = 0; i < 5; ++i)
                {
                    finished = Interlocked.CompareExchange(ref m_finished, null, null);
                    if (finished != null)
                    {
                        finished.Set();
                    }
                    if ((m_consumer == null) || m_consumer.Wait(1000)) break;
                }

                // prevent any further exceptions to be recorded in Rpc
                Interlocked.Exchange(ref Rpc, null);
                // Exchanging to 0 keeps Exit from running twice when Run finishes at the same
                // time.
                if (Interlocked.Exchange(ref m_entered, 0) != 0) s_geckoPool.Exit();

                finished = Interlocked.CompareExchange(ref m_finished, null, null);
                if (finished != null) finished.Dispose();

                if (m_source != null)
                {
                    m_source.Dispose();
                }
            }

            /// <summary>
            /// With updateExc false, later failures are no longer recorded; state -2 makes a later
            /// Reset throw OperationAbortException.
            /// </summary>
            public void Complete(Boolean updateExc)
            {
                if (!updateExc) Interlocked.Exchange(ref Rpc, null);
                Interlocked.Exchange(ref m_state, -2);
            }

            /// <summary>
            /// Only the first event that is published is kept; an event that loses the race is
            /// disposed.
            /// </summary>
            void CreateFinished()
            {
                AutoResetEvent finished = null;
                try
                {
                    finished = new AutoResetEvent(false);
                    Interlocked.CompareExchange(ref m_finished, finished, null);
                }
                finally
                {
                    if (!ReferenceEquals(finished, m_finished))
                    {
                        finished.Dispose();
                    }
                }
            }

            /// <summary>
            /// Returns false when there is no running consumer or retries are off. Otherwise it
            /// clears and saves the exception, disposes the old queue, then waits until either a
            /// Reset cancels the token or the consumer ends. It retries only when a Reset was
            /// pending: it installs a new queue and token source, releases the worker, and takes
            /// the first new block.
            /// </summary>
            public bool Retry()
            {
                if (m_consumer == null || m_consumer.IsCompleted || s_geckoPool.GetPool().AutoRetryCount <= 0) return false;
                var exc = Rpc.m_exception;
                Rpc.m_exception = null;
                m_blocks.Dispose();
                CreateFinished();
                WaitHandle.WaitAny(new WaitHandle[] { m_source.Token.WaitHandle, ((IAsyncResult)m_consumer).AsyncWaitHandle });
                // Exchange resets the state to 0 and returns the old value; an old value of 0
                // means no Reset was waiting, so the saved exception is restored.
                if (m_consumer.IsCompleted || Interlocked.Exchange(ref m_state, 0) == 0)
                {
                    if (exc != null && Rpc.m_exception == null) Rpc.m_exception = exc;
                    return false;
                }
                m_blocks = new BlockingCollection<Block>();
                m_source.Dispose();
                m_source = new CancellationTokenSource();
                // This must follow the new queue and source, because the released worker thread
                // starts writing into them immediately.
                m_finished.Set();
                try
                {
                    m_current = m_blocks.Take(m_source.Token);
                }
                catch (Exception ex)
                {
                    if (Rpc.m_exception == null) Rpc.m_exception = ex;
                }

                return true;
            }

            /// <summary>
            /// In asynchronous mode the worker call runs on a long-running task and this thread
            /// blocks until the first block arrives. In synchronous mode Run executes here and
            /// fills m_cache, with Enter and Exit paired by try/finally.
            /// </summary>
            public void Start(bool readAsync)
            {
                var options = new GeckoWorker.AddImageUrlOptions();
                if (readAsync)
                {
                    s_geckoPool.Enter(Rpc.m_managedOptions);
                    m_entered = 1;

                    Rpc.SetBaseOptionsPrefs(options);

                    m_blocks = new BlockingCollection<Block>();
                    m_source = new CancellationTokenSource();
                    m_consumer = Task.Factory.StartNew(Run, options, TaskCreationOptions.LongRunning);

                    try
                    {
                        // Take throws InvalidOperationException when Run completes the queue with
                        // no data and OperationCanceledException on cancellation; the error is
                        // kept only if none is recorded already.
                        m_current = m_blocks.Take(m_source.Token);
                    }
                    catch (Exception e)
                    {
                        if (Rpc.m_exception == null) Rpc.m_exception = e;
                    }
                }
                else
                {
                    s_geckoPool.Enter(Rpc.m_managedOptions);
                    
                    try
                    {
                        Rpc.SetBaseOptionsPrefs(options);
                        m_cache = new List<Block>();
                        m_offset = 0;
                        Run(options);
                    }
                    finally
                    {
                        s_geckoPool.Exit();
                    }
                }
            }

            /// <summary>
            /// Runs the worker call and stores failures in Rpc.m_exception. Rpc is read with
            /// Interlocked, so a detached Rpc is never touched. The outer catch covers the cast and
            /// failures inside the handlers.
            /// </summary>
            void Run(object o)
            {
                try
                {
                    try
                    {
                        var options = (GeckoWorker.AddImageUrlOptions)o;
                        options.Options = Options;
                        try
                        {
                            s_geckoPool.GetPool().Target.AddImageUrl(Url, WidthInMm, HeightInMm, options, this);
                        }
                        catch (CollectiveException ce)
                        {
                            var rpc = Interlocked.CompareExchange(ref Rpc, null, null);
                            if (rpc != null)
                            {
                                var info = rpc.ProcessTaskCollectiveException(Lt._("AddImageUrl"), ce);
                                // The new exception wraps the one that
                                // ProcessTaskCollectiveException has just stored.
                                rpc.m_exception = PDFException.Create(info, rpc.m_exception);
                            }
                        }
                        catch (Exception ex)
                        {
                            var rpc = Interlocked.CompareExchange(ref Rpc, null, null);
                            if (rpc != null)
                            {
                                var info = rpc.ProcessTaskException(Lt._("AddImageUrl"), ex);
                                rpc.m_exception = PDFException.Create(info, rpc.m_exception);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        var rpc = Interlocked.CompareExchange(ref Rpc, null, null);
                        if (rpc != null)
                        {
                            rpc.m_exception = ex;
                        }
                    }
                }
                finally
                {
                    if (m_blocks != null)
                    {
                        try
                        {
                            // Completing the queue wakes a reader blocked in Take once the queued
                            // blocks run out.
                            m_blocks.CompleteAdding();
                        }
                        catch
                        {
                            // prevent exception on race with Dispose
                        }
                    }
                    if (Interlocked.Exchange(ref m_entered, 0) != 0) s_geckoPool.Exit();
                }
            }

            /// <summary>
            /// The worker is never asked to cancel from this side.
            /// </summary>
            bool IProgressCancel.CancellationIsRequested { get { return false; } }
            
            void IProgressStream.Flush() { }

#region IProgressStream

            void IProgressStream.Write(Byte[] buffer, int offset, int count)
            {
                Boolean copyIt = true;
                ((IProgressStreamEx)this).Write(buffer, offset, count, ref copyIt);
            }

#endregion

#region IProgressStreamEx
            /// <summary>
            /// With copyIt false, the block refers to the caller's array without copying, and
            /// copyIt is reset to true. Otherwise count bytes are copied into a new array. Writes
            /// are rejected after the queue has been completed, and on a disposed queue these calls
            /// throw ObjectDisposedException.
            /// </summary>
            void IProgressStreamEx.Write(Byte[] buffer, int offset, int count, ref Boolean copyIt)
            {
                if (offset < 0 || (m_blocks != null && m_blocks.IsAddingCompleted))
                {
                    throw PDFException.Create(Lt._("Error in transferring data from Gecko."));
                }
                Block block;
                if (!copyIt)
                {
                    copyIt = true;
                    block = new Block(buffer, offset, count);
                }
                else
                {
                    block = new Block(new byte[count], 0, count);
                    Array.Copy(buffer, offset, block.Buffer, 0, count);
                }

                if (m_blocks != null)
                {
                    m_blocks.Add(block);
                }
                else
                {
                    m_cache.Add(block);
                }
            }

            /// <summary>
            /// Unmanaged data is always copied into a managed array of count bytes.
            /// </summary>
            void IProgressStreamEx.Write(IntPtr buffer, Int32 count)
            {
                if (m_blocks != null && m_blocks.IsAddingCompleted)
                {
                    throw PDFException.Create(Lt._("Error in transferring data from Gecko."));
                }
                var block = new Block(new byte[count], 0, count);
                SafeUtils.Marshal_Copy(buffer, block.Buffer, 0, count);

                if (m_blocks != null)
                {
                    m_blocks.Add(block);
                }
                else
                {
                    m_cache.Add(block);
                }
            }
#endregion

            /// <summary>
            /// In asynchronous mode it moves the state from 0 to 1, cancels the token so the
            /// reader's Take aborts, and blocks until Retry or Dispose sets the event. It then
            /// throws if the transfer has ended (-2 means aborted). In synchronous mode it only
            /// discards the buffered blocks.
            /// </summary>
            void IProgressReset.Reset()
            {
                if (m_blocks != null)
                {
                    // we are processing in a different thread
                    if (Interlocked.CompareExchange(ref m_state, 0, 0) >= 0)
                    {
                        CreateFinished();
                    }
                    Int32 state = Interlocked.CompareExchange(ref m_state, 1, 0);
                    if (state >= 0)
                    {
                        m_source.Cancel();
                        m_finished.WaitOne();
                        state = Interlocked.CompareExchange(ref m_state, 0, 0);
                    }
                    if (state < 0)
                    {
                        if (state == -2) throw new OperationAbortException();
                        throw PDFException.Create(Lt._("Cancellation error in transferring data from Gecko."));
                    }
                }
                else
                {
                    m_cache.Clear();
                    m_offset = 0;
                }
            }

            /// <summary>
            /// A block is a slice of Buffer from Offset for Count bytes, because blocks that are
            /// not copied refer into the caller's array.
            /// </summary>
            internal struct Block
            {
                public byte[] Buffer;
                public int Offset;
                public int Count;
                public Block(byte[] buffer, int offset, int count)
                {
                    Buffer = buffer;
                    Offset = offset;
                    Count = count;
                }
            }
        }
    }
}
