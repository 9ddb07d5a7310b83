using System.Security;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using System.IO;
using WebAlvetor.ABCpdf14.Internal.Gecko;
using System.Drawing.Imaging;
using WebAlvetor.ABCpdf14.Internal.MSHtml;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf10 {
	/// <summary>
	/// The options for new worker processes.
	/// </summary>
	[CategoryAttribute("Settings"), Description("The options for new worker processes.")]
	public sealed class XHtmlProcessOptions {
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private XHtmlOptions mOptions;
		/// <summary>
		/// The options object is shared, not copied, so every setter below writes through to the
		/// same managed settings that the owning XHtmlOptions uses.
		/// </summary>
		internal XHtmlProcessOptions(XHtmlOptions options) {
			mOptions = options;
		}
		///<summary>Whether the process pool for the HTML Engine has started.
		///</summary>
		[CategoryAttribute("Settings"), Description("Whether the process pool for the HTML Engine has started.")]
		public bool PoolHasStarted{
			get {
				// The answer depends on the engine selected at the time of the call, so changing
				// Engine afterwards changes which pool is reported. Any other engine value throws
				// rather than returning false.
				switch(mOptions.Engine) {
					case EngineType.MSHtml:	return DocAddMSHtml.PoolHasStarted;
					case EngineType.Gecko:	return GeckoRpc.PoolHasStarted;
					default:				throw XUtils.NewInvalidHtmlEngineException();
				}
			}
		}
		///<summary>Start the process pool for the HTML Engine.
		/// This is used in asynchronous rendering when pools are unused.
		///</summary>
		[CategoryAttribute("Operation"), Description("Start the process pool for the HTML Engine.")]
		public bool StartPool() {
			// MSHtml manages its own pool and offers no explicit start, so asking for one is an
			// error rather than a silent no-op. Only Gecko is started here, using the managed
			// options held by the shared XHtmlOptions.
			switch(mOptions.Engine) {
				case EngineType.MSHtml:	throw PDFException.Create( "The MSHtml HTML Engine cannot explicitly start a pool." );
				case EngineType.Gecko:	return GeckoRpc.StartPool( mOptions.mManagedOptions );
				default:				throw XUtils.NewInvalidHtmlEngineException();
			}
		}

		///<summary>The number of existing processes for the HTML Engine.
		/// Used for testing and debugging.
		///</summary>
		[CategoryAttribute("Settings"), Description("The number of existing processes for the HTML Engine.")]
		public int ProcessCount{
			get {
				// This is a live count read from the engine's pool, not a stored setting, so it
				// can change between reads as workers start or are terminated.
				switch(mOptions.Engine) {
					case EngineType.MSHtml:	return DocAddMSHtml.WorkerCount;
					case EngineType.Gecko:	return GeckoRpc.WorkerCount;
					default:				throw XUtils.NewInvalidHtmlEngineException();
				}
			}
		}
		///<summary>The user name. This will be honored when a new process is created.
		/// Any existing processes retain their original user. The Windows Forms XHtml Engine uses the current process instead.
		///</summary>
		[CategoryAttribute("Settings"), Description("The user name.")]
		public string UserName{
			get {
				// These credentials are only read when a worker is created, so changing them
				// leaves workers that are already running under their old account.
				return mOptions.Managed.ProcessStartUserName;
			}
			set {
				mOptions.Managed.ProcessStartUserName = value;
			}
		}
		///<summary>The domain or server containing the user.
		/// This will be honored when a new process is created.
		/// Any existing processes retain their original domain.
		/// The Windows Forms XHtml Engine uses the current process instead.
		///</summary>
		[CategoryAttribute("Settings"), Description("The domain or server containing the user.")]
		public string Domain{
			get {
				return mOptions.Managed.ProcessStartDomain;
			}
			set {
				mOptions.Managed.ProcessStartDomain = value;
			}
		}
		///<summary>The password for the user.
		/// This will be honored when a new process is created.
		/// Any existing processes retain their original user.
		/// The Windows Forms XHtml Engine uses the current process instead.
		///</summary>
		[CategoryAttribute("Settings"), Description("The password for the user.")]
		public SecureString Password{
			get {
				// The SecureString is stored by reference and not copied, so disposing it after
				// assignment affects any later process start that reads it.
				return mOptions.Managed.ProcessStartPassword;
			}
			set {
				mOptions.Managed.ProcessStartPassword = value;
			}
		}
		///<summary>Whether to load the user profile.
		/// This will be honored when a new process is created.
		/// Any existing processes retain their original user.
		/// The Windows Forms XHtml Engine uses the current process instead.
		///</summary>
        [CategoryAttribute("Settings"), Description("Whether to load the user profile.")]
		public bool LoadUserProfile{
			get {
				return mOptions.Managed.ProcessStartLoadUserProfile;
			}
			set {
				mOptions.Managed.ProcessStartLoadUserProfile = value;
			}
		}

		///<summary>The maximum time for which a process can be idle before being terminated (ms).
		/// Defaults to no limit.
		///</summary>
		[CategoryAttribute("Settings"), Description("The maximum time for which a process can be idle before being terminated (ms).")]
		public long? IdleTimeout {
			// A null value means no idle limit. Any other value is in milliseconds.
			get { return mOptions.Managed.PoolIdleTimeout; }
			set { mOptions.Managed.PoolIdleTimeout = value; }
		}
		///<summary>The number of times a page should be retried if there is a problem with the process.
		/// Setting to -1 sets no limit (dangerous).
		///</summary>
		[CategoryAttribute("Settings"), Description("The number of times a page should be retried if there is a problem with the process.")]
		public int RetryCount {
			// A value of -1 removes the limit, so a page that keeps failing can be retried
			// indefinitely.
			get { return mOptions.Managed.PoolRetryCount; }
			set { mOptions.Managed.PoolRetryCount = value; }
		}
	}
}
