/*
 * Holds settings for the managed HTML engine: the account that starts worker processes, pool
 * timing and retries, engine flags, page layout, and the FireShield options built from the given
 * rules. SetUpInstanceStartInfo copies the account fields onto process start info. SetUpPool
 * applies these pool settings, or the defaults when no options are given.
 */
using System.Collections.Generic;
using System.Security;
using WebAlvetor.TaskGarden;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal sealed class HtmlManagedOptions
	{
		public string ProcessStartUserName;
		public string ProcessStartDomain;
		public SecureString ProcessStartPassword;
		public bool ProcessStartLoadUserProfile;

		/// <summary>
		/// SetUpPool passes a null here to the pool unchanged.
		/// </summary>
		public long? PoolIdleTimeout = DefaultPoolIdleTimeout;
		public const int DefaultPoolIdleTimeout = 600000;

		public int PoolRetryCount = DefaultPoolRetryCount;
		public const int DefaultPoolRetryCount = 3;

		public Dictionary<string, string> Options;
		
		public string CmdOptions;
		public int CEFLogSeverity;
		/// <summary>
		/// Comma-separated list of schemes, http, https and file by default.
		/// </summary>
		public string AllowedSchemes = "http,https,file";

		public bool Tagged;
		public bool Outline;

		public string Header = string.Empty;
		public string Footer = string.Empty;

		public Margins Margins;
		public bool Landscape;
		public bool PreferCssPageSize;

		public HtmlFireShieldOptions FireShield;

		public HtmlManagedOptions(IEnumerable<IHtmlFireShieldRule> rules)
		{
			FireShield = new HtmlFireShieldOptions(rules);
		}
		
		public void SetUpInstanceStartInfo(InstanceStartInfo info)
		{
			info.UserName = this.ProcessStartUserName;
			info.Domain = this.ProcessStartDomain;
			info.SecurePassword = this.ProcessStartPassword;
			info.LoadUserProfile = this.ProcessStartLoadUserProfile;
		}
		public static void SetUpPool<T>(HtmlManagedOptions options, global::WebAlvetor.TaskGarden.Pool<T> pool) where T : class
		{
			if (options != null)
			{
				pool.IdleTimeLimit = options.PoolIdleTimeout;
				pool.AutoRetryCount = options.PoolRetryCount;
			}
			else
			{
				pool.IdleTimeLimit = DefaultPoolIdleTimeout;
				pool.AutoRetryCount = DefaultPoolRetryCount;
			}
		}
	}
}
