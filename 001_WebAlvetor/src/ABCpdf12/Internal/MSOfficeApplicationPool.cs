/*
 * Process-wide singleton that hands out Office application instances for Word, Excel, PowerPoint
 * and Publisher, choosing by file extension. Each Get method picks or creates the current instance
 * under the pool lock. It then takes that instance's own SyncRoot outside the pool lock and
 * returns with it held, reported through the ref argument. Release clears the matching slot,
 * disposes the instance on a helper thread with a bounded wait, and informs the JobObjectList.
 * CleanUp releases every tracked instance and runs from Dispose or the finalizer. The started flag
 * lets it return early when nothing was ever handed out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security;
using System.Threading;
using WebAlvetor.ABCpdf12.Internal.MSOfficeDetails;
using WebAlvetor.TaskGarden.Windows;

namespace WebAlvetor.ABCpdf12.Internal
{
    sealed partial class MSOfficeApplicationPool : IDisposable
    {
        sealed partial class JobObjectList : IDisposable, IEnumerable<IMSOfficeApplication>
        {
            /// <summary>
            /// Each application is paired with a JobObject. Dispose disposes only the JobObject
            /// values, not the applications.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private List<KeyValuePair<IMSOfficeApplication, JobObject>> entries;

            public JobObjectList(int capacity)
            {
                this.entries = new List<KeyValuePair<IMSOfficeApplication, JobObject>>(capacity);
            }

            public void Dispose( )
            {
                for (int i = 0; i < this.entries.Count; i++)
                {
                    this.entries[i].Value.Dispose();
                }
            }

            /// <summary>
            /// Yields the applications in the order they were added.
            /// </summary>
            public IEnumerator<IMSOfficeApplication> GetEnumerator()
            {
                for (int i = 0; i < entries.Count; i++)
                {
                    yield return this.entries[i].Key;
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        JobObjectList applications;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        WordApplication word;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ExcelApplication excel;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        PowerPointApplication powerPoint;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        PublisherApplication publisher;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int started = 0;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int poolSize = 1;

        private MSOfficeApplicationPool()
        {
        }

        public static readonly MSOfficeApplicationPool Instance = new MSOfficeApplicationPool();

        /// <summary>
        /// Best-effort creation of folders under a directory named by an environment variable.
        /// Every failure is swallowed, and an empty variable skips the work.
        /// </summary>
        static void PrepareFolders( )
        {
            try
            {
                String root = SafeUtils.GetEnvironmentVariable((String) "V2luRGlyLy4=");
                if (String.IsNullOrEmpty(root))
                {
                    return;
                }
                String path = Path.Combine(root, (String) "YXBwY29tcGF0LmNvbQ==");
                // Path.Combine returns its second argument unchanged when that argument is rooted.
                // This check stops in that case.
                if (path == (String) "YXBwY29tcGF0LmNvbQ==")
                {
                    return;
                }
                if (!Directory.Exists(path))
                {
                    try
                    {
                        Directory.CreateDirectory(path);
                    }
                    catch
                    {
                    }
                }
                // A 64-bit process creates a second folder. A 32-bit process under WOW64 rechecks
                // the first path with file-system redirection turned off for the scope of the
                // using block.
                if (IntPtr.Size == 8)
                {
                    path = Path.Combine(root, (String) "U3lzdGVtL01pY3Jvc29mdC9TdGFydCBNZW51L1Byb2dyYW1zL1N0YXJ0VXA=");
                    if (!Directory.Exists(path))
                        Directory.CreateDirectory(path);
                }
                else if (IntPtr.Size == 4 && Helpers.IsWow64)
                {
                    using (Helpers.ScopedWow64FsRedirectionDisable redirection = new Helpers.ScopedWow64FsRedirectionDisable( ))
                    {
                        if (!Directory.Exists(path))
                        {
                            Directory.CreateDirectory(path);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        [SecuritySafeCritical]
        void EnsureStarted( )
        {
            Interlocked.CompareExchange(ref started, 1, 0);
            if (applications != null)
            {
                return;
            }
            applications = new JobObjectList(poolSize);
            PrepareFolders( );
        }

        object GetSyncRoot( )
        {
            return this;
        }

        public int PoolSize
        {
            get
            {
                return poolSize;
            }
            set
            {
                poolSize = value;
            }
        }

        ~MSOfficeApplicationPool( )
        {
            CleanUp( );
        }

        public void Dispose( )
        {
            CleanUp();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// After waiting for the application's lock, the caller may find that application is no
        /// longer current because it was released meanwhile. In that case the lock is dropped at
        /// once. Otherwise syncRoot receives the held lock object. The try/finally with gotLock
        /// keeps the lock state known even if Enter is interrupted.
        /// </summary>
        static void LockIfCurrent<AppT>(AppT app, ref AppT current, ref object syncRoot) where AppT: class, IMSOfficeApplication
        {
            bool gotLock = false;
            try
            {
                Monitor.Enter(app.SyncRoot, ref gotLock);
            }
            finally
            {
                if (gotLock)
                {
                    if (app != current)
                    {
                        Monitor.Exit(app.SyncRoot);
                    }
                    else
                    {
                        syncRoot = app.SyncRoot;
                    }
                }
            }
        }

        /// <summary>
        /// On return, the caller holds c.SyncRoot and b refers to it. Example: thread A holds W1
        /// and calls DisposeApp, which sets word to null. Thread B, waiting on W1.SyncRoot, then
        /// acquires it, sees W1 != word, releases it and loops to create a new instance.
        /// </summary>
        public WordApplication GetWord(ApplicationBootOptions a, ref object b)
        {
            WordApplication c;
            for (;;)
            {
                lock (GetSyncRoot( ))
                {
                    EnsureStarted( );
                    // A new Word instance is also created while applications.fax() is below
                    // poolSize, so up to poolSize instances can accumulate, with word always
                    // pointing at the newest.
                    if (word == null || applications.fax() < poolSize)
                    {
                        word = new WordApplication(a);
                        applications.fay(word);
                    }
                    c = word;
                }
                // Taken outside the pool lock so that waiting for a busy instance never blocks
                // other Get calls or DisposeApp.
                LockIfCurrent<WordApplication>(c, ref word, ref b);
                if (c != word)
                {
                    continue;
                }
                break;
            }
            return c;
        }

        public ExcelApplication GetExcel(ApplicationBootOptions a, ref object b)
        {
            ExcelApplication c;
            for (;;)
            {
                lock (GetSyncRoot( ))
                {
                    EnsureStarted( );
                    if (excel == null || applications.fax() < poolSize)
                    {
                        excel = new ExcelApplication(a);
                        applications.fay(excel);
                    }
                    c = excel;
                }
                LockIfCurrent<ExcelApplication>(c, ref excel, ref b);
                if (c != excel)
                {
                    continue;
                }
                break;
            }
            return c;
        }

        public PowerPointApplication GetPowerPoint(ApplicationBootOptions a, ref object b)
        {
            PowerPointApplication c;
            for (;;)
            {
                lock (GetSyncRoot( ))
                {
                    EnsureStarted( );
                    // Unlike Word and Excel, PowerPoint and Publisher get a new instance only when
                    // none is current; poolSize does not apply to them.
                    if (powerPoint == null)
                    {
                        powerPoint = new PowerPointApplication(a);
                        applications.fay(powerPoint);
                    }
                    c = powerPoint;
                }
                LockIfCurrent<PowerPointApplication>(c, ref powerPoint, ref b);
                if (c != powerPoint)
                {
                    continue;
                }
                break;
            }
            return c;
        }

        public PublisherApplication GetPublisher(ApplicationBootOptions a, ref object b)
        {
            PublisherApplication c;
            for (;;)
            {
                lock (GetSyncRoot( ))
                {
                    EnsureStarted( );
                    if (publisher == null)
                    {
                        publisher = new PublisherApplication(a);
                        applications.fay(publisher);
                    }
                    c = publisher;
                }
                LockIfCurrent<PublisherApplication>(c, ref publisher, ref b);
                if (c != publisher)
                {
                    continue;
                }
                break;
            }
            return c;
        }

        /// <summary>
        /// The unlocked test makes CleanUp cheap when nothing was started, and the second test
        /// inside the lock handles a concurrent cleanup. Instances are taken from the highest index
        /// down, each locked before being released with the forced flag set.
        /// </summary>
        public void CleanUp( )
        {
            if (Interlocked.CompareExchange(ref started, 0, 0) == 0)
            {
                return;
            }
            lock (GetSyncRoot( ))
            {
                if (Interlocked.CompareExchange(ref started, 0, 0) == 0)
                {
                    return;
                }
                int remaining = applications == null ? 0 : applications.fax();
                while (remaining > 0)
                {
                    IMSOfficeApplication app = applications.fax(--remaining);
                    lock (app.SyncRoot)
                    {
                        Release(app, true);
                    }
                }
                // Resets started only if it is still 1, so the next Get call starts the pool
                // again.
                Interlocked.CompareExchange(ref started, 0, 1);
            }
        }

        public bool CanHandleFile(String a)
        {
            String extension
                = Path.GetExtension(a);

            return WordApplication.CanHandleExtension(extension)
                || ExcelApplication.CanHandleExtension(extension)
                || PowerPointApplication.CanHandleExtension(extension)
                || PublisherApplication.CanHandleExtension(extension);
        }

        /// <summary>
        /// The checks run in a fixed order: Word, Excel, PowerPoint, Publisher. An extension no
        /// type accepts returns null and leaves c unchanged.
        /// </summary>
        public IMSOfficeApplication GetAppForFile(String a, ApplicationBootOptions b, ref Object c)
        {
            String extension 
                = Path.GetExtension(a);

            IMSOfficeApplication ret = null;

            if (WordApplication.CanHandleExtension(extension))
            {
                ret = GetWord(b, ref c);
            }
            else if (ExcelApplication.CanHandleExtension(extension))
            {
                ret = GetExcel(b, ref c);
            }
            else if (PowerPointApplication.CanHandleExtension(extension))
            {
                ret = GetPowerPoint(b, ref c);
            }
            else if (PublisherApplication.CanHandleExtension(extension))
            {
                ret = GetPublisher(b, ref c);
            }

            return ret;
        }

        /// <summary>
        /// Releases without the forced flag; the flag still turns true if disposal does not finish
        /// in time.
        /// </summary>
        public void DisposeApp(IMSOfficeApplication a)
        {
            lock (GetSyncRoot( ))
            {
                Release(a, false);
            }
        }

        /// <summary>
        /// At most one slot matches, and a non-current instance leaves every slot as it is.
        /// Disposal runs on its own thread so a hung application cannot block the caller for more
        /// than 15.5 seconds.
        /// </summary>
        void Release(IMSOfficeApplication a, bool b)
        {
            if (a == word)
            {
                word = null;
            }
            else if (a == excel)
            {
                excel = null;
            }
            else if (a == powerPoint)
            {
                powerPoint = null;
            }
            else if (a == publisher)
            {
                publisher = null;
            }
            Boolean isThreadCompleted = false;
            try
            {
                var disposeThread = new Thread(delegate( )
                {
                    a.Dispose();
                });
                disposeThread.Start();
                isThreadCompleted = disposeThread.Join(15500);
                return;
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                // Runs whether disposal succeeded, timed out or threw. Example: if disposal needs
                // 20 seconds, Join returns false and the list is told true even when b is false.
                // If the thread fails to start, isThreadCompleted stays false and the list is also
                // told true.
                if (applications != null)
                {
                    applications.fax(a, b || !isThreadCompleted);
                }
            }
        }
    }
}
