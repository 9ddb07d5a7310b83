using System.Security;

namespace WebAlvetor.ABCpdf14
{
    /// <summary>
    /// The options for new processes.
    /// </summary>
    [System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("The options for new worker processes.")]
    public sealed class XHtmlProcessOptions 
	{
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private readonly XHtmlOptions mOptions;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int mInitialMaxProcesses;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private EngineType? mInitialEngine;

		internal XHtmlProcessOptions(XHtmlOptions options)
		{
			mOptions = options;
		}

        /// <summary>
        /// The maximum number of processes used by the pool at any time.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The maximum number of processes for the HTML Engine.")]
		public int MaxProcesses
        {
			// Each engine keeps its own pool, so the value read here follows whichever engine is
			// selected at the time of the call, not the one in use when the value was set.
			get 
			{
				switch (mOptions.Engine)
				{
					case EngineType.Gecko:
						return Internal.Gecko.GeckoRpc.MaxProcesses;
					case EngineType.MSHtml:
						return Internal.MSHtml.DocAddMSHtml.MaxProcesses;
					case EngineType.WebKit:
						return Internal.WebKit.WebKitPool.Instance.MaxProcesses;
					default:
						return Internal.Chrome.ABCChromePool.Instance.MaxProcesses;
				}
			}
			// Setting the value records both the number and the current engine, so that Commit can
			// detect an engine change made after this assignment.
			set 
			{
				switch (mOptions.Engine)
				{
					case EngineType.Gecko:
						Internal.Gecko.GeckoRpc.MaxProcesses = value;
						break;
					case EngineType.MSHtml:
						Internal.MSHtml.DocAddMSHtml.MaxProcesses = value;
						break;
					case EngineType.WebKit:
						Internal.WebKit.WebKitPool.Instance.MaxProcesses = value;
						break;
					default:
						Internal.Chrome.ABCChromePool.Instance.MaxProcesses = value;
						break;
				}

				// Commit compares this recorded value with the limit of the pool for the engine
				// selected at that later time.
				mInitialMaxProcesses = value;
				mInitialEngine = mOptions.Engine;
			}
		}

        /// <summary>
        /// Whether the worker pool for the HTML Engine has started.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether the process pool for the HTML Engine has started.")]
		public bool PoolHasStarted 
		{
			// Reports the state of the pool for the engine selected now, which may be a different
			// pool from the one configured earlier.
			get 
			{
				switch (mOptions.Engine)
				{
					case EngineType.Gecko:
						return Internal.Gecko.GeckoRpc.PoolHasStarted;
					case EngineType.MSHtml:
						return Internal.MSHtml.DocAddMSHtml.PoolHasStarted;
					case EngineType.WebKit:
						return Internal.WebKit.WebKitPool.Instance.PoolHasStarted;
					default:
						return Internal.Chrome.ABCChromePool.Instance.PoolHasStarted;
				}
			}
		}
		/// <summary>
		/// The current number of worker processes.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The number of existing processes for the HTML Engine.")]
		public int ProcessCount 
		{
			get 
			{
				switch (mOptions.Engine)
				{
					case EngineType.Gecko:
						return Internal.Gecko.GeckoRpc.WorkerCount;
					case EngineType.MSHtml:
						return Internal.MSHtml.DocAddMSHtml.WorkerCount;
					case EngineType.WebKit:
						return Internal.WebKit.WebKitPool.Instance.WorkerCount;
					default:
						return Internal.Chrome.ABCChromePool.Instance.WorkerCount;
				}
			}
		}

        /// <summary>
        /// The user name for the process.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The user name.")]
		public string UserName
        {
			get { return mOptions.Managed.ProcessStartUserName; }
			set { mOptions.Managed.ProcessStartUserName = value; }
		}

        /// <summary>
        /// The domain or server containing the user name.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The domain or server containing the user.")]
		public string Domain
        {
			get { return mOptions.Managed.ProcessStartDomain; }
			set { mOptions.Managed.ProcessStartDomain = value; }
		}

        /// <summary>
        /// The password for the user.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The password for the user.")]
		public SecureString Password
        {
			get { return mOptions.Managed.ProcessStartPassword; }
			set { mOptions.Managed.ProcessStartPassword = value; }
		}

        /// <summary>
        /// Whether to load the user profile.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether to load the user profile.")]
		public bool LoadUserProfile
        {
			get { return mOptions.Managed.ProcessStartLoadUserProfile; }
			set { mOptions.Managed.ProcessStartLoadUserProfile = value; }
		}

        /// <summary>
        /// The maximum time in milliseconds for which a process used by the pool can remain idle before being terminated.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The maximum time for which a process can be idle before being terminated (ms).")]
        public long? IdleTimeout
        {
            get { return mOptions.Managed.PoolIdleTimeout; }
            set { mOptions.Managed.PoolIdleTimeout = value; }
        }

        /// <summary>
        /// The amount of times the pool should attempt to retry repeating a failed page render. Uses managed process options.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The number of times a page should be retried if there is a problem with the process.")]
        public int RetryCount
        {
            get { return mOptions.Managed.PoolRetryCount; }
            set { mOptions.Managed.PoolRetryCount = value; }
        }

        /// <summary>
        /// Skip the check of engine-dependent options that are set since last HTML import.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Skip the check of engine-dependent options that are set since last HTML import.")]
		public void SkipEngineDependencyCheck()
        {
			// With no recorded engine, the next Commit skips the comparison entirely.
			mInitialEngine = null;
		}

        /// <summary>
        /// Throws only when all three hold: a limit was set, the engine has changed since then, and
        /// the new engine's limit differs from the one set. For example, setting 4 under one engine
        /// and switching to another engine whose pool limit is 8 fails; if that limit is also 4, it
        /// passes.
        /// </summary>
        internal void Commit()
        {
			if (mInitialEngine.HasValue && mInitialEngine.Value != mOptions.Engine && mInitialMaxProcesses != MaxProcesses)
				throw PDFException.Create(AmStr.ExTwo);

			// Clearing the recorded engine means the check runs at most once for each MaxProcesses
			// assignment.
			SkipEngineDependencyCheck();
		}

		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("Start the process pool for the HTML Engine.")]
		public bool StartPool()
        {
			// MSHtml always throws, and WebKit starts without running Commit and without the
			// managed options, so only Gecko and the default engine go through the dependency
			// check.
			switch (mOptions.Engine)
			{
				case EngineType.Gecko:
					Commit();

					return Internal.Gecko.GeckoRpc.StartPool(mOptions.mManagedOptions);
				case EngineType.MSHtml:
					throw PDFException.Create(AmStr.ExFour);
				case EngineType.WebKit:
					return Internal.WebKit.WebKitPool.StartPool();
				default:
					Commit();

					return Internal.Chrome.ABCChromePool.StartPool(mOptions.mManagedOptions);
			}
		}
	}
}
