using System.ComponentModel;
using System.Diagnostics;
using System.Security;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.Chrome;
using WebAlvetor.ABCpdf14.Internal.Gecko;
using WebAlvetor.ABCpdf14.Internal.MSHtml;

namespace WebAlvetor.ABCpdf11
{
	/// <summary>
	/// The options for new worker processes.
	/// </summary>
	[Category("Settings"), Description("The options for new worker processes.")]
	public sealed class XHtmlProcessOptions
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		XHtmlOptions m_Options;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int m_MaxProcesses;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		EngineType? m_MaxProcessesEngineType;

		/// <summary>
		/// Internal constructor.
		/// </summary>
		internal XHtmlProcessOptions(
			XHtmlOptions options)
		{ m_Options = options; }

		/// <summary>
		/// The maximum number of processes for the HTML Engine.
		/// </summary>
		[Category("Settings"), Description("The maximum number of processes for the HTML Engine.")]
		public int MaxProcesses
		{
			get
			{
				// The pool is chosen by the engine selected when this runs, so the same property
				// can address different pools over time.
				switch (m_Options.Engine)
				{
					case EngineType.Gecko: return GeckoRpc.MaxProcesses;
					case EngineType.MSHtml: return DocAddMSHtml.MaxProcesses;
					case EngineType.Chrome: return ABCChromePool.Instance.MaxProcesses;
					default: throw XUtils.NewInvalidHtmlEngineException();
				}
			}
			set
			{
				switch (m_Options.Engine)
				{
					case EngineType.Gecko: GeckoRpc.MaxProcesses = value; break;
					case EngineType.MSHtml: DocAddMSHtml.MaxProcesses = value; break;
					case EngineType.Chrome: ABCChromePool.Instance.MaxProcesses = value; break;
					default: throw XUtils.NewInvalidHtmlEngineException();
				}

				// The value and the engine it was set for are kept so that Commit can detect a
				// later engine switch that would leave this setting on the wrong pool.
				m_MaxProcesses = value;
				m_MaxProcessesEngineType = m_Options.Engine;
			}
		}

		/// <summary>
		/// Whether the process pool for the HTML Engine has started.
		/// </summary>
		[Category("Settings"), Description("Whether the process pool for the HTML Engine has started.")]
		public bool PoolHasStarted
		{
			get
			{
				switch (m_Options.Engine)
				{
					case EngineType.Gecko: return GeckoRpc.PoolHasStarted;
					case EngineType.MSHtml: return DocAddMSHtml.PoolHasStarted;
					case EngineType.Chrome: return ABCChromePool.Instance.PoolHasStarted;
					default: throw XUtils.NewInvalidHtmlEngineException();
				}
			}
		}

		/// <summary>
		/// The number of existing processes for the HTML Engine.
		/// </summary>
		[Category("Settings"), Description("The number of existing processes for the HTML Engine.")]
		public int ProcessCount
		{
			get
			{
				switch (m_Options.Engine)
				{
					case EngineType.Gecko: return GeckoRpc.WorkerCount;
					case EngineType.MSHtml: return DocAddMSHtml.WorkerCount;
					case EngineType.Chrome: return ABCChromePool.Instance.WorkerCount;
					default: throw XUtils.NewInvalidHtmlEngineException();
				}
			}
		}

		/// <summary>
		/// The user name.
		/// </summary>
		[Category("Settings"), Description("The user name.")]
		public string UserName
		{
			get { return m_Options.Managed.ProcessStartUserName; }
			set { m_Options.Managed.ProcessStartUserName = value; }
		}

		/// <summary>
		/// The domain or server containing the user.
		/// </summary>
		[Category("Settings"), Description("The domain or server containing the user.")]
		public string Domain
		{
			get { return m_Options.Managed.ProcessStartDomain; }
			set { m_Options.Managed.ProcessStartDomain = value; }
		}

		/// <summary>
		/// The password for the user.
		/// </summary>
		[Category("Settings"), Description("The password for the user.")]
		public SecureString Password
		{
			get { return m_Options.Managed.ProcessStartPassword; }
			set { m_Options.Managed.ProcessStartPassword = value; }
		}

		/// <summary>
		/// Whether to load the user profile.
		/// </summary>
		[Category("Settings"), Description("Whether to load the user profile.")]
		public bool LoadUserProfile
		{
			get { return m_Options.Managed.ProcessStartLoadUserProfile; }
			set { m_Options.Managed.ProcessStartLoadUserProfile = value; }
		}

		/// <summary>
		/// The maximum time for which a process can be idle before being terminated (ms).
		/// </summary>
		[Category("Settings"), Description("The maximum time for which a process can be idle before being terminated (ms).")]
		public long? IdleTimeout
		{
			get { return m_Options.Managed.PoolIdleTimeout; }
			set { m_Options.Managed.PoolIdleTimeout = value; }
		}

		/// <summary>
		/// The number of times a page should be retried if there is a problem with the process.
		/// </summary>
		[Category("Settings"), Description("The number of times a page should be retried if there is a problem with the process.")]
		public int RetryCount
		{
			get { return m_Options.Managed.PoolRetryCount; }
			set { m_Options.Managed.PoolRetryCount = value; }
		}

		/// <summary>
		/// Skip the check of engine-dependent options that are set since last HTML import.
		/// </summary>
		[Category("Settings"), Description("Skip the check of engine-dependent options that are set since last HTML import.")]
		public void SkipEngineDependencyCheck()
		{ m_MaxProcessesEngineType = null; }

		/// <summary>
		/// Errors when options that are engine-dependent are changed and then subsequently changed again.
		/// </summary>
		internal void Commit()
		{
			// This throws only when MaxProcesses was set under one engine, the engine has since
			// changed, and the current engine's pool reports a different maximum. The MaxProcesses
			// getter reads the current engine's pool, not the stored value.
			if (m_MaxProcessesEngineType != null && m_MaxProcessesEngineType.Value != m_Options.Engine &&
				m_MaxProcesses != MaxProcesses)
				throw PDFException.Create("Engine-dependent options have been changed and are now invalid.");

			// This clears the record, so each setting is checked at most once per commit.
			SkipEngineDependencyCheck();
		}

		/// <summary>
		/// Start the process pool for the HTML Engine.
		/// </summary>
		[Category("Operation"), Description("Start the process pool for the HTML Engine.")]
		public bool StartPool()
		{
			switch (m_Options.Engine)
			{
				// Commit runs before the pool starts, so a stale engine-dependent setting fails
				// here rather than starting a pool with the wrong size.
				case EngineType.Gecko: Commit(); return GeckoRpc.StartPool(m_Options.mManagedOptions);
				// MSHtml has no manual start. Only Gecko and Chrome run Commit.
				case EngineType.MSHtml: throw PDFException.Create("Cannot pool processes for MSHtml manually. It is pooled automatically.");
				case EngineType.Chrome: Commit(); return ABCChromePool.StartPool(m_Options.mManagedOptions);
				default: throw XUtils.NewInvalidHtmlEngineException();
			}
		}
	}
}
