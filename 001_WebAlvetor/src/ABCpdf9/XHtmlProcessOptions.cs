using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.Gecko;
using WebAlvetor.ABCpdf14.Internal.MSHtml;
//
using System.Diagnostics;
using System.ComponentModel;
using System.Security.Permissions;
//
namespace WebAlvetor.ABCpdf9
{
	#region XHtmlProcessOptions

	/// <summary>
	/// The options for new worker processes.
	/// </summary>
	[Category("Settings")]
	[Description("The options for new worker processes.")]
  public sealed class XHtmlProcessOptions
  {
    #region Constructors

    /// <summary>
    /// Holds the shared options object rather than a copy, so every property here reads and writes
    /// the same settings the owning XHtmlOptions uses.
    /// </summary>
    internal XHtmlProcessOptions(XHtmlOptions options)
    {
      mOptions = options;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Whether the process pool for the HTML Engine has started.
    /// </summary>
    /// <remarks>
    /// <para>Use this method to log events in conjunction with, for example, 
    /// <see cref="XHtmlOptions.WorkerCreated">WorkerCreated</see>, 
    /// <see cref="XHtmlOptions.WorkerJobStart">WorkerJobStart</see> and 
    /// <see cref="XHtmlOptions.WorkerClosed">WorkerClosed</see>.</para>
    /// </remarks>
    [Category("Settings")]
    [Description("Whether the process pool for the HTML Engine has started.")]
    public bool PoolHasStarted
    {
      get
      {
        // The answer depends on the engine selected at the time of the call; switching Engine
        // switches which pool is reported.
        switch (mOptions.Engine)
        {
          case EngineType.Builtin: return DocAddMSHtml.PoolHasStarted;
          case EngineType.Gecko: return GeckoRpc.PoolHasStarted;
          // Any engine other than Builtin or Gecko has no process pool, so asking about it is an
          // error rather than false.
          default: throw XUtils.NewInvalidHtmlEngineException();
        }
      }
    }
    
    /// <summary>
    /// The number of existing processes for the HTML Engine.
    /// </summary>
    /// <remarks>
    /// <para>Use this method to log events in conjunction with, for example, 
    /// <see cref="XHtmlOptions.WorkerCreated">WorkerCreated</see>, 
    /// <see cref="XHtmlOptions.WorkerJobStart">WorkerJobStart</see> and 
    /// <see cref="XHtmlOptions.WorkerClosed">WorkerClosed</see>.</para>
    /// </remarks>
    [Category("Settings")]
    [Description("The number of existing processes for the HTML Engine.")]
    public int ProcessCount
    {
      get
      {
        switch (mOptions.Engine)
        {
          // Counts only processes that exist at the moment of the call; with an idle timeout of
          // zero this can drop as soon as documents are added.
          case EngineType.Builtin: return DocAddMSHtml.WorkerCount;
          case EngineType.Gecko: return GeckoRpc.WorkerCount;
          default: throw XUtils.NewInvalidHtmlEngineException();
        }
      }
    }

		/// <summary>
		/// Whether to load the user profile.
		/// </summary>
		/// <remarks>When a program runs under an Identity that has no user profile 
		/// (such as IIS or SQL Server), the profile information used by the HTML Engine 
		/// will not get initialized (for example, MY_DOCUMENTS will not resolve). 
		/// Enabling this property will attempt to load the user profile for the Identity.</remarks>
		[Category("Settings")]
		[Description("Whether to load the user profile.")]
    public bool LoadUserProfile
    {
      // Stored in the managed options and read when a process starts, so changing it affects only
      // processes created afterwards.
      get { return mOptions.Managed.ProcessStartLoadUserProfile; }
      set { mOptions.Managed.ProcessStartLoadUserProfile = value; }
    }

    /// <summary>
    /// The maximum time for which a process can be idle before being terminated (ms).
    /// </summary>
    /// <remarks>
    /// <para>Idle processes are terminated after a specific period of time to prevent idle processes 
    /// accumulating. The default value is 60 seconds, but this can be overriden by setting this property. 
    /// If the period is zero, then idle processes will be terminated as soon as they can be detected (this 
    /// will happen when documents are added).</para>
    /// </remarks> 
    [Category("Settings")]
    [Description("The maximum time for which a process can be idle before being terminated (ms).")]
    public long? IdleTimeout
    {
      // Null leaves the pool's own default in force; zero ends idle processes as soon as they are
      // detected.
      get { return mOptions.Managed.PoolIdleTimeout; }
      set { mOptions.Managed.PoolIdleTimeout = value; }
    }

		/// <summary>
		/// The number of times a page should be retried if there is a problem with the process.
		/// </summary>
		/// <remarks>When a process starts to use too much memory or if there is a fatal error, the process 
		/// used to render the page will be terminated and the page retried. The default is one retry.</remarks>
		[Category("Settings")]
		[Description("The number of times a page should be retried if there is a problem with the process.")]
    public int RetryCount
    {
      // Counts retries after the first attempt, so a value of 1 allows two attempts in all per
      // page.
      get { return mOptions.Managed.PoolRetryCount; }
      set { mOptions.Managed.PoolRetryCount = value; }
    }

    #endregion

    #region Operation

    /// <summary>
    /// Start the process pool for the HTML Engine.
    /// </summary>
    /// <remarks>
    /// <para>Use this method to log events in conjunction with, for example, 
    /// <see cref="XHtmlOptions.WorkerCreated">WorkerCreated</see>, 
    /// <see cref="XHtmlOptions.WorkerJobStart">WorkerJobStart</see> and 
    /// <see cref="XHtmlOptions.WorkerClosed">WorkerClosed</see>.</para>
    /// </remarks>
    /// <returns>True, if the process pool was started, or already exists. </returns>
    /// <exception cref="T:WebAlvetor.ABCpdf14.PDFException">If there is a problem starting the pool.</exception>
    [Category("Operation")]
    [Description("Start the process pool for the HTML Engine.")]
    public bool StartPool()
    {
      // Only the Gecko engine can have its pool started on demand; Builtin always throws here
      // instead of returning false.
      switch (mOptions.Engine)
      {
        case EngineType.Builtin: throw PDFException.Create(am.bkj(1512981850));
        // Passes the managed options so the pool starts with the current LoadUserProfile,
        // IdleTimeout and RetryCount values.
        case EngineType.Gecko: return GeckoRpc.StartPool(mOptions.mManagedOptions);
        default: throw XUtils.NewInvalidHtmlEngineException();
      }
    }

    #endregion

    #region Private Fields

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private XHtmlOptions mOptions;

    #endregion
  }
	
	#endregion
}
