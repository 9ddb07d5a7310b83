/*
 * Holds options for managed HTML worker processes: start credentials, pool limits and FireShield
 * settings. SetUpInstanceStartInfo copies the credentials onto a start info, and SetUpPool applies
 * the pool limits, falling back to the constants when no options object is given.
 */
using System.Security;

namespace WebAlvetor.ABCpdf12.Internal {
    internal sealed class HtmlManagedOptions {
        /// <summary>
        /// 10 * 60 * 1000 milliseconds is ten minutes.
        /// </summary>
        public const int DefaultPoolIdleTimeout = 10 * 60 * 1000;
        public const int DefaultPoolRetryCount = 3;

        // managed worker arguments
        public string? ProcessStartUserName;
        public string? ProcessStartDomain;
        public SecureString? ProcessStartPassword;
        public bool ProcessStartLoadUserProfile;

        // pool
        /// <summary>Idle timeout in milliseconds.</summary>
        public long? PoolIdleTimeout;
        public int PoolRetryCount;

        // fireshield
        public HtmlFireShieldOptions FireShield;

        // never default initialized in user code - always provided via a constructor
        private HtmlManagedOptions() {
        }
        public HtmlManagedOptions(System.Collections.Generic.IEnumerable<object> rules) {
            // The constructor seeds the pool settings with the defaults, so a pool set up from
            // these options matches the null-options case until a field is changed.
            PoolIdleTimeout = DefaultPoolIdleTimeout;
            PoolRetryCount = DefaultPoolRetryCount;
            FireShield = new HtmlFireShieldOptions(rules);
        }
        public void SetUpInstanceStartInfo(TaskGarden.InstanceStartInfo arInfo) {
            arInfo.UserName = ProcessStartUserName;
            arInfo.Domain = ProcessStartDomain;
            arInfo.SecurePassword = ProcessStartPassword;
            arInfo.LoadUserProfile = ProcessStartLoadUserProfile;
        }
        public static void SetUpPool<T>(HtmlManagedOptions? aoptions, TaskGarden.Pool<T> apool) where T : class {
            if (aoptions is object) {
                // A PoolIdleTimeout set to null is passed on as null rather than replaced by the
                // default.
                apool.IdleTimeLimit = aoptions.PoolIdleTimeout;
                apool.AutoRetryCount = aoptions.PoolRetryCount;
            }
            else {
                apool.IdleTimeLimit = DefaultPoolIdleTimeout;
                apool.AutoRetryCount = DefaultPoolRetryCount;
            }
        }
    }
}
