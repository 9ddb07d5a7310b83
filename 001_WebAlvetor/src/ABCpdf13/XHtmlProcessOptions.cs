using System.Security;
using System.Security.Principal;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.Chrome;
using WebAlvetor.ABCpdf14.Internal.Gecko;
using WebAlvetor.ABCpdf14.Internal.MSHtml;
using WebAlvetor.ABCpdf14.Internal.WebKit;

namespace WebAlvetor.ABCpdf13
{
	/// <summary>
	/// The options for new worker processes. 
	/// </summary>
	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("The options for new worker processes.")]
	public sealed class XHtmlProcessOptions
	{
		/// <summary>
		/// Internal constructor.
		/// </summary>
		internal XHtmlProcessOptions(XHtmlOptions options)
		{
			// Only the options object is stored. The engine is read again on every access, so each
			// property follows later engine changes.
			this.mOptions = options;
		}
		/// <summary>
		/// An integer representing the maximum number of processes allowed for the HTML engine process managers.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The maximum number of processes for the HTML Engine.")]
		public int MaxProcesses
		{
			get
			{
				// The default branch covers Chrome and any other engine value.
				switch (this.mOptions.Engine)
				{
					case EngineType.Gecko:
					return GeckoRpc.MaxProcesses;
					case EngineType.MSHtml:
					return DocAddMSHtml.MaxProcesses;
					case EngineType.WebKit:
					return WebKitPool.Instance.MaxProcesses;
					default:
					return ABCChromePool.Instance.MaxProcesses;
				}
			}
			set
			{
				// Only the pool of the currently selected engine is changed. The pools of the
				// other engines keep their own limits.
				switch (this.mOptions.Engine)
				{
					case EngineType.Gecko:
					GeckoRpc.MaxProcesses = value;
					break;
					case EngineType.MSHtml:
					DocAddMSHtml.MaxProcesses = value;
					break;
					case EngineType.WebKit:
					WebKitPool.Instance.MaxProcesses = value;
					break;
					default:
					ABCChromePool.Instance.MaxProcesses = value;
					break;
				}
				// The value and the engine it was set under are recorded so Commit can tell
				// whether the engine changed after this setter ran.
				this.mMaxProcessesSet = value;
				this.mEngineOfMaxProcessesSet = this.mOptions.Engine;
			}
		}
		/// <summary>
		/// A boolean representing whether the pool has started.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether the process pool for the HTML Engine has started.")]
		public bool PoolHasStarted
		{
			get
			{
				switch (this.mOptions.Engine)
				{
					case EngineType.Gecko:
					return GeckoRpc.PoolHasStarted;
					case EngineType.MSHtml:
					return DocAddMSHtml.PoolHasStarted;
					case EngineType.WebKit:
					return WebKitPool.Instance.PoolHasStarted;
					default:
					return ABCChromePool.Instance.PoolHasStarted;
				}
			}
		}
		/// <summary>
		/// An integer representing the number of processes that have started.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The number of existing processes for the HTML Engine.")]
		public int ProcessCount
		{
			get
			{
				switch (this.mOptions.Engine)
				{
					case EngineType.Gecko:
					return GeckoRpc.WorkerCount;
					case EngineType.MSHtml:
					return DocAddMSHtml.WorkerCount;
					case EngineType.WebKit:
					return WebKitPool.Instance.WorkerCount;
					default:
					return ABCChromePool.Instance.WorkerCount;
				}
			}
		}
		/// <summary>
		/// A string representing the user name.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The user name.")]
		public string UserName
		{
			get { return mOptions.Managed.ProcessStartUserName; }
			set { mOptions.Managed.ProcessStartUserName = value; }
		}
		/// <summary>
		/// A string representing the domain or server containing the user name.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The domain or server containing the user.")]
		public string Domain
		{
			get { return mOptions.Managed.ProcessStartDomain; }
			set { mOptions.Managed.ProcessStartDomain = value; }
		}
		/// <summary>
		/// A SecureString representing the password for the user.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The password for the user.")]
		public SecureString Password
		{
			get { return mOptions.Managed.ProcessStartPassword; }
			set { mOptions.Managed.ProcessStartPassword = value; }
		}
		/// <summary>
		/// A boolean representing whether to load the user profile.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether to load the user profile.")]
		public bool LoadUserProfile
		{
			get { return mOptions.Managed.ProcessStartLoadUserProfile; }
			set { mOptions.Managed.ProcessStartLoadUserProfile = value; }
		}
		/// <summary>
		/// A long representing the maximum time for which a process may be idle.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The maximum time for which a process can be idle before being terminated (ms).")]
		public long? IdleTimeout
		{
			get { return mOptions.Managed.PoolIdleTimeout; }
			set { this.mOptions.Managed.PoolIdleTimeout = value; }
		}
		/// <summary>
		/// An integer representing the number of times that a page should be retried in the case of various exceptions.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The number of times a page should be retried if there is a problem with the process.")]
		public int RetryCount
		{
			get { return mOptions.Managed.PoolRetryCount; }
			set { mOptions.Managed.PoolRetryCount = value; }
		}
		/// <summary>
		/// Skips the check of engine-dependent options that may have been set since the last HTML import.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Skip the check of engine-dependent options that are set since last HTML import.")]
		public void SkipEngineDependencyCheck()
		{
			// Clearing the recorded engine makes the next Commit check pass whatever engine is
			// then selected.
			this.mEngineOfMaxProcessesSet = null;
		}
		/// <summary>
		/// Checks that no engine-dependent options were set since the last HTML import.
		/// </summary>
		internal void Commit()
		{
			// Commit throws only when all three hold: a limit was recorded, it was set under a
			// different engine, and the current engine's pool reports another value. For example,
			// 4 set under Gecko with Chrome now selected and reporting 8 throws, while Chrome
			// reporting 4 passes.
			if (mEngineOfMaxProcessesSet.HasValue && mEngineOfMaxProcessesSet.Value != mOptions.Engine && mMaxProcessesSet != MaxProcesses)
			{
				throw PDFException.Create(Config.XmlPrefix + "8");
			}
			// The record is cleared after a successful check, so a later Commit does not test the
			// same setting again.
			SkipEngineDependencyCheck();
		}
		/// <summary>
		/// A method to manually start the process pool.
		/// </summary>
		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("Start the process pool for the HTML Engine.")]
		public bool StartPool()
		{
			// Gecko and the default engine run Commit before starting. WebKit starts without it,
			// and MSHtml always throws.
			switch (this.mOptions.Engine)
			{
				case EngineType.Gecko:
				this.Commit();
				return GeckoRpc.StartPool(this.mOptions.mManagedOptions);
				case EngineType.MSHtml:
				throw PDFException.Create(Config.XmlPrefix + "2");
				case EngineType.WebKit:
				return WebKitPool.StartPool();
				default:
				this.Commit();
				return ABCChromePool.StartPool(this.mOptions.mManagedOptions);
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private XHtmlOptions mOptions;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int mMaxProcessesSet;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private EngineType? mEngineOfMaxProcessesSet;
	}
}
