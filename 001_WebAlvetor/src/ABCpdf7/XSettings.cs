using System;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf7
{
	/// <summary>
	/// ABCpdf library settings.
	/// </summary>
	[Category("Component")]
	[Description("XSettings Class.")]
	public static class XSettings
	{
		/// <summary>
		/// The current license for the software.
		/// </summary>
		[Obsolete("Use LicenseDescription and InstallRedistributionLicense instead."), Category("Settings"), Description("The current license for the software.")]
		public static string License {
			get { return WebAlvetor.ABCpdf14.Internal.NSettings.get_License(); }
			set { WebAlvetor.ABCpdf14.Internal.NSettings.put_License(value); }
		}

		/// <summary>
		/// The installed license type.
		/// </summary>
		internal static LicenseType LicenseType {
			// The cast assumes the numeric values of this enum match those reported by the native
			// settings layer; reordering either side changes the meaning.
			get { return (LicenseType)WebAlvetor.ABCpdf14.Internal.NSettings.LicenseType; }
		}

		/// <summary>
		/// The current license for the software.
		/// </summary>
		[Category("Settings"), Description("The current license for the software.")]
		public static string LicenseDescription {
			// Reads the same value as the obsolete License getter, but offers no setter.
			get { return WebAlvetor.ABCpdf14.Internal.NSettings.get_License(); }
		}

		/// <summary>
		/// Whether to log errors in the Application Event Log.
		/// </summary>
		[Category("Settings"), Description("Whether to log errors in the Application Event Log.")]
		public static bool LogErrors {
			get { return WebAlvetor.ABCpdf14.Internal.NSettings.LogErrors; }
			set { WebAlvetor.ABCpdf14.Internal.NSettings.LogErrors = value; }
		}

		/// <summary>
		/// The software version.
		/// </summary>
		[Category("Settings"), Description("The software version.")]
		public static int Version {
			get { 
				try {
					return WebAlvetor.ABCpdf14.Internal.NSettings.Version;
				}
				catch (EntryPointNotFoundException) {
					return 0;
				}
			}
		}



		/// <summary>
		/// Register and install trial license.
		/// </summary>
		[Category("Settings"), Description("Register and install trial license.")]
		public static void Register()
		{
			WebAlvetor.ABCpdf14.Internal.NSettings.Register();
		}

		/// <summary>
		/// A trial license key used for remote deployment.
		/// </summary>
		[Category("Settings"), Description("A trial license key used for remote deployment.")]
		public static string Key {
			get { return WebAlvetor.ABCpdf14.Internal.NSettings.get_Key(); }
		}

		/// <summary>
		/// Install a redistribution license.
		/// </summary>
		[Category("Settings"), Description("Install a redistribution license.")]
		public static bool InstallRedistributionLicense(string license)
		{ 
			// Succeeds only if the install call returns true and the licence then reports valid,
			// so an installed but invalid licence still yields false.
			return WebAlvetor.ABCpdf14.Internal.NSettings.InstallLicense(license, false) && WebAlvetor.ABCpdf14.Internal.NSettings.get_LicenseValid(); 
		}

		/// <summary>
		/// Install a trial license.
		/// </summary>
		[Category("Settings"), Description("Install a trial license.")]
		public static bool InstallTrialLicense(string license)
		{ 
			return WebAlvetor.ABCpdf14.Internal.NSettings.InstallTrialLicense(license); 
		}

		/// <summary>
		/// Install a system license.
		/// </summary>
		[Category("Settings"), Description("Install a system license.")]
		public static bool InstallSystemLicense(string license)
		{ 
			// Passes true where InstallRedistributionLicense passes false, and skips the validity
			// check that method adds.
			return WebAlvetor.ABCpdf14.Internal.NSettings.InstallLicense(license, true);
		}

		/// <summary>
		/// Set the application configuration section.
		/// </summary>
		[Category("Settings"), Description("Set the application configuration section.")]
		public static void SetConfigSection(WebAlvetor.ABCpdf14.ConfigSection section)
		{ 
			// Applies to the shared configuration instance, so every later caller sees this
			// section.
			WebAlvetor.ABCpdf14.Internal.ConfigSettings.Instance.SetSection(section);
		}
	}
}
