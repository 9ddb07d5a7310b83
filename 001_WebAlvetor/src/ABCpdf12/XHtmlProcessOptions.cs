/*
 * Exposes the worker-process settings of whichever HTML engine is selected in the wrapped
 * XHtmlOptions. Each pool member checks mOptions.Engine every time it runs and forwards to that
 * engine's pool: GeckoRpc, DocAddMSHtml, ABCChromePool for both Chrome engines, or WebKitPool. The
 * values therefore live with the pool rather than in this object, and an engine outside those
 * cases throws. Credentials, idle timeout and retry count pass straight through to
 * mOptions.Managed. Setting MaxProcesses records the value and the engine it was set under;
 * Commit, which StartPool calls for Gecko and Chrome, checks that record against the engine
 * selected at that point.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Security;
using WebAlvetor.ABCpdf14.Internal.Chrome;
using WebAlvetor.ABCpdf14.Internal.Gecko;
using WebAlvetor.ABCpdf14.Internal.MSHtml;
using WebAlvetor.ABCpdf14.Internal.WebKit;

namespace WebAlvetor.ABCpdf12
{
    [Category("Settings"), Description("The options for new worker processes.")]
    public sealed class XHtmlProcessOptions
    {
        /// <summary>
        /// The options object whose Engine selects the pool and whose Managed settings back the
        /// pass-through properties. It is read on every access, so changing the engine afterwards
        /// redirects every pool member.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private XHtmlOptions mOptions;

        /// <summary>
        /// Last value written through MaxProcesses, kept so Commit can compare it with the limit
        /// the current engine's pool reports.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int mMaxProcesses;
        /// <summary>
        /// Engine selected when MaxProcesses was last set. Null means Commit has nothing to check,
        /// which is also the state after Commit or SkipEngineDependencyCheck.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private EngineType? mMaxProcessesEngine;

        internal XHtmlProcessOptions(XHtmlOptions options)
        {
            this.mOptions = options;
        }

        [Category("Settings"), Description("The maximum number of processes for the HTML Engine.")]
        public int MaxProcesses
        {
            get
            {
                switch (mOptions.Engine)
                {
                    case EngineType.Gecko:
                        return GeckoRpc.MaxProcesses;
                    case EngineType.MSHtml:
                        return DocAddMSHtml.MaxProcesses;
                    // Both Chrome engines use the same ABCChromePool instance, so a limit set
                    // under one is also seen under the other.
                    case EngineType.Chrome65:
                    case EngineType.Chrome86:
                        return ABCChromePool.Instance.MaxProcesses;
                    case EngineType.WebKit:
                        return WebKitPool.Instance.MaxProcesses;
                    default:
                        throw WebAlvetor.ABCpdf14.Internal.XUtils.NewInvalidHtmlEngineException();
                }
            }
            set
            {
                switch (mOptions.Engine)
                {
                    case EngineType.Gecko:
                        GeckoRpc.MaxProcesses = value;
                        break;
                    case EngineType.MSHtml:
                        DocAddMSHtml.MaxProcesses = value;
                        break;
                    case EngineType.Chrome65:
                    case EngineType.Chrome86:
                        ABCChromePool.Instance.MaxProcesses = value;
                        break;
                    case EngineType.WebKit:
                        WebKitPool.Instance.MaxProcesses = value;
                        break;
                    default:
                        throw WebAlvetor.ABCpdf14.Internal.XUtils.NewInvalidHtmlEngineException();
                }
                // Recorded only after the pool has accepted the value; an unknown engine throws
                // above and leaves the previous record unchanged.
                mMaxProcesses = value;
                mMaxProcessesEngine = mOptions.Engine;
            }
        }

        [Category("Settings"), Description("Whether the process pool for the HTML Engine has started.")]
        public bool PoolHasStarted
        {
            get
            {
                switch (mOptions.Engine)
                {
                    case EngineType.Gecko:
                        return GeckoRpc.PoolHasStarted;
                    case EngineType.MSHtml:
                        return DocAddMSHtml.PoolHasStarted;
                    case EngineType.Chrome65:
                    case EngineType.Chrome86:
                        return ABCChromePool.Instance.PoolHasStarted;
                    case EngineType.WebKit:
                        return WebKitPool.Instance.PoolHasStarted;
                    default:
                        throw WebAlvetor.ABCpdf14.Internal.XUtils.NewInvalidHtmlEngineException();
                }
            }
        }

        [Category("Settings"), Description("The number of existing processes for the HTML Engine.")]
        public int ProcessCount
        {
            get
            {
                switch (mOptions.Engine)
                {
                    case EngineType.Gecko:
                        return GeckoRpc.WorkerCount;
                    case EngineType.MSHtml:
                        return DocAddMSHtml.WorkerCount;
                    case EngineType.Chrome65:
                    case EngineType.Chrome86:
                        return ABCChromePool.Instance.WorkerCount;
                    case EngineType.WebKit:
                        return WebKitPool.Instance.WorkerCount;
                    default:
                        throw WebAlvetor.ABCpdf14.Internal.XUtils.NewInvalidHtmlEngineException();
                }
            }
        }

        /// <summary>
        /// UserName, Domain, Password and LoadUserProfile hold nothing here; they read and write
        /// the ProcessStart settings of mOptions.Managed.
        /// </summary>
        [Category("Settings"), Description("The user name.")]
        public string UserName
        {
            get
            {
                return mOptions.Managed.ProcessStartUserName;
            }
            set
            {
                mOptions.Managed.ProcessStartUserName = value;
            }
        }

        [Category("Settings"), Description("The domain or server containing the user.")]
        public string Domain
        {
            get
            {
                return mOptions.Managed.ProcessStartDomain;
            }
            set
            {
                mOptions.Managed.ProcessStartDomain = value;
            }
        }
        
        [Category("Settings"), Description("The password for the user.")]
        public SecureString Password
        {
            get
            {
                return mOptions.Managed.ProcessStartPassword;
            }
            set
            {
                mOptions.Managed.ProcessStartPassword = value;
            }
        }

        [Category("Settings"), Description("Whether to load the user profile.")]
        public bool LoadUserProfile
        {
            get
            {
                return mOptions.Managed.ProcessStartLoadUserProfile;
            }
            set
            {
                mOptions.Managed.ProcessStartLoadUserProfile = value;
            }
        }

        /// <summary>
        /// Stored on mOptions.Managed as given, including null; this class applies no range check
        /// to it or to RetryCount.
        /// </summary>
        [Category("Settings"), Description("The maximum time for which a process can be idle before being terminated (ms).")]
        public long? IdleTimeout
        {
            get
            {
                return mOptions.Managed.PoolIdleTimeout;
            }
            set
            {
                mOptions.Managed.PoolIdleTimeout = value;
            }
        }

        [Category("Settings"), Description("The number of times a page should be retried if there is a problem with the process.")]
        public int RetryCount
        {
            get
            {
                return mOptions.Managed.PoolRetryCount;
            }
            set
            {
                mOptions.Managed.PoolRetryCount = value;
            }
        }

        [Category("Settings"), Description("Skip the check of engine-dependent options that are set since last HTML import.")]
        public void SkipEngineDependencyCheck()
        {
            // Forgets which engine MaxProcesses was set under, so the next Commit passes until
            // MaxProcesses is set again.
            mMaxProcessesEngine = null;
        }

        internal void Commit()
        {
            // Throws only when all three conditions hold: MaxProcesses was set, the engine has
            // changed since then, and the new engine's pool reports a different limit. For
            // example, set 4 under Gecko and switch to Chrome86: if its pool reports 2, Commit
            // throws, and if it already reports 4, Commit passes. Reading this.MaxProcesses here
            // queries the current engine's pool.
            if (mMaxProcessesEngine != null && mMaxProcessesEngine != mOptions.Engine && mMaxProcesses != this.MaxProcesses)
            {
                throw WebAlvetor.ABCpdf14.PDFException.Create("The 'MaxProcesses' option cannot be modified while the engine is already running.");
            }
            // Clearing the record means each MaxProcesses setting is checked by at most one
            // Commit.
            SkipEngineDependencyCheck();
        }

        [Category("Operation"), Description("Start the process pool for the HTML Engine.")]
        public bool StartPool()
        {
            switch (mOptions.Engine)
            {
                case EngineType.Gecko:
                    Commit();
                    // Commit runs first, so a mismatched MaxProcesses setting is reported before
                    // any process is started.
                    return GeckoRpc.StartPool(mOptions.mManagedOptions);
                case EngineType.MSHtml:
                    // MSHtml can report and limit processes through the members above, but its
                    // pool cannot be started from here.
                    throw WebAlvetor.ABCpdf14.PDFException.Create("Start pool is not supported with the Windows MSHtml Engine.");
                case EngineType.Chrome65:
                case EngineType.Chrome86:
                    Commit();
                    return ABCChromePool.StartPool(mOptions.mManagedOptions);
                case EngineType.WebKit:
                    // WebKit starts without Commit and without the managed options, so any pending
                    // MaxProcesses record stays in place.
                    return WebKitPool.StartPool();
                default:
                    throw WebAlvetor.ABCpdf14.Internal.XUtils.NewInvalidHtmlEngineException();
            }
        }
    }
}
