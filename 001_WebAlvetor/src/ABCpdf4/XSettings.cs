/*
 * Exposes process-wide native settings (license text, error logging, version and key) as static
 * members that forward straight to NSettings. The internal constructor keeps other assemblies from
 * creating instances.
 */
using System;
using System.ComponentModel;
namespace WebAlvetor.ABCpdf4 {
	[Category("Component"), Description("XSettings Class.")]
	public class XSettings {
		internal XSettings() {
		}
		[Category("Settings"), Description("The current license for the software.")]
		public static string License {
			get {
				return WebAlvetor.ABCpdf14.Internal.NSettings.License;
			}
			set {
				WebAlvetor.ABCpdf14.Internal.NSettings.License = value;
			}
		}
		[Category("Settings"), Description("Whether to log errors in the Application Event Log.")]
		public static bool LogErrors {
			get {
				return WebAlvetor.ABCpdf14.Internal.NSettings.LogErrors;
			}
			set {
				WebAlvetor.ABCpdf14.Internal.NSettings.LogErrors = value;
			}
		}
		[Category("Settings"), Description("The software version.")]
		public static int Version {
			get {
				// A native library without the version export throws EntryPointNotFoundException.
				// That exception alone is caught, and the getter reports 0 instead of failing.
				try {
					return WebAlvetor.ABCpdf14.Internal.NSettings.Version;
				} catch (EntryPointNotFoundException) {
				}
				return 0;
			}
		}
		[Category("Settings"), Description("Register and install trial license.")]
		public static void Register() {
			WebAlvetor.ABCpdf14.Internal.NSettings.Register();
		}
		[Category("Settings"), Description("A trial license key used for remote deployment.")]
		public static string Key {
			get {
				return WebAlvetor.ABCpdf14.Internal.NSettings.Key;
			}
		}
	}
}
