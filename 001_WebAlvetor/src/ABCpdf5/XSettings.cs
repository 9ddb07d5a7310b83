using System;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf5
{
    /// <summary>
    /// XSettings Class.
    /// </summary>
	[Category("Component")]
	[Description("XSettings Class.")]
    public class XSettings
    {
		/// <summary>
		/// All members are static, so the internal constructor only keeps outside code from
		/// creating instances.
		/// </summary>
		internal XSettings() {}

        /// <summary>
        /// The current license for the software.
        /// </summary>
        [Category("Settings")]
		[Description("The current license for the software.")]
		public static String License
		{ 
			 // Process-wide settings. Every document in the process shares the value.
			 get { return WebAlvetor.ABCpdf14.Internal.NSettings.License; }
			 set { WebAlvetor.ABCpdf14.Internal.NSettings.License = value; }
		}
        /// <summary>
        /// Whether to log errors in the Application Event Log.
        /// </summary>
        [Category("Settings")]
		[Description("Whether to log errors in the Application Event Log.")]
		public static Boolean LogErrors
		{ 
			 get { return WebAlvetor.ABCpdf14.Internal.NSettings.LogErrors; }
			 set { WebAlvetor.ABCpdf14.Internal.NSettings.LogErrors = value; }
		}
        /// <summary>
        /// The software version.
        /// </summary>
        [Category("Settings")]
		[Description("The software version.")]
		public static Int32 Version
		{
			get 
			{
				// An engine build without the version export returns 0 instead of failing. Any
				// other exception still propagates.
				try { return WebAlvetor.ABCpdf14.Internal.NSettings.Version; }
				catch(EntryPointNotFoundException) { }
                return 0;
			}
		}
        /// <summary>
        /// Register and install trial license.
        /// </summary>
        [Category("Settings")]
		[Description("Register and install trial license.")]
		public static void Register()
		{
            // Calls straight into the native registration with no handling of errors here.
            WebAlvetor.ABCpdf14.Internal.NSettings.Register();
        }
        /// <summary>
        /// A trial license key used for remote deployment.
        /// </summary>
        [Category("Settings")]
		[Description("A trial license key used for remote deployment.")]
		public static String Key
		{
			// Read-only value supplied by the native settings.
			get { return WebAlvetor.ABCpdf14.Internal.NSettings.Key; }
		}
    }
}
