using System;
using System.ComponentModel;
using System.Security.Permissions;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf8 {
	/// <summary>
	/// XSettings represents the configuration settings for the library.
	/// </summary>
	[Category("Component"), Description("XSettings Class.")]
	public static class XSettings {
		/// <summary>
		/// The current license for the software.
		/// </summary>
	    [Obsolete("Use LicenseDescription and InstallRedistributionLicense instead.")]
		[Category("Settings"),Description("The current license for the software.")]
		public static string License {
			// This reads the same native value as LicenseDescription.
			get { return NSettings.get_License(); }
			set { NSettings.put_License(value); }
		}

		/// <summary>
		/// The current feature level for the software.
		/// </summary>
		[Category("Settings"),Description("The current feature level for the software.")]
		public static ABCpdf8.LicenseType LicenseType {
			get { return (ABCpdf8.LicenseType)NSettings.LicenseType; }
		}

		/// <summary>
		/// The current license for the software.
		/// </summary>
		[Category("Settings"),Description("The current license for the software.")]
		public static string LicenseDescription {
			get { return NSettings.get_License(); }
		}

		/// <summary>
		/// The current licensee for the software.
		/// </summary>
		[Category("Settings"),Description("The current licensee for the software.")]
		public static string Licensee {
			get { return NSettings.get_Licensee(); }
		}

		/// <summary>
		/// Whether to log errors in the Application Event Log.
		/// </summary>
		/// <remarks>
		/// <para>This setting defaults to true and allows errors to be immediately reported in the Application Event Log.</para>
		/// </remarks>
		[Category("Settings"),Description("Whether to log errors in the Application Event Log.")]
		public static bool LogErrors {
			get { return NSettings.LogErrors; }
			set { NSettings.LogErrors=value; }
		}

		/// <summary>
		/// The software version.
		/// </summary>
		[Category("Settings"),Description("The software version.")]
		public static int Version {
			// A missing native entry point is reported as version 0 instead of throwing, so
			// callers can probe for an older native library.
			get {
				try {
					return NSettings.Version;
				} catch (EntryPointNotFoundException) {}
				return 0;
			}
		}

		/// <summary>
		/// Register and install trial license.
		/// </summary>
		[Category("Settings"),Description("Register and install trial license.")]
		public static void Register() {
			NSettings.Register();
		}

		/// <summary>
		/// A trial license key used for remote deployment.
		/// </summary>
		[Category("Settings"),Description("A trial license key used for remote deployment.")]
		public static string Key {
			get { return NSettings.get_Key(); }
		}
		/// <summary>
		/// Install a license. Return true if license is valid.
		/// </summary>
		[Category("Settings"),Description("Install a license. Return true if license is valid.")]
		public static bool InstallLicense(string license) {
			// The install succeeding is not enough: true is returned only if the license is also
			// valid for this process, and the check is skipped when installation fails.
			return NSettings.InstallLicense(license, false) && NSettings.get_LicenseValid();
		}

		/// <summary>
		/// Install a redistribution license. Return true if license is valid.
		/// </summary>
		[Category("Settings"),Description("Install a redistribution license. Return true if license is valid.")]
		public static bool InstallRedistributionLicense(string license) {
			// This makes the same native call as InstallLicense, with the same validity check.
			return NSettings.InstallLicense(license, false) && NSettings.get_LicenseValid();
		}

		/// <summary>
		/// Install a trial license.
		/// </summary>
		[Category("Settings"),Description("Install a trial license.")]
		public static bool InstallTrialLicense(string license) {
			return NSettings.InstallTrialLicense(license) && NSettings.get_LicenseValid();
		}

		/// <summary>
		/// Install a system license. Return true if license is installed.
		/// </summary>
		[Category("Settings"),Description("Install a system license. Return true if license is installed.")]
		public static bool InstallSystemLicense(string license) {
            // The flag true selects a system install; unlike the other installs, no validity check
            // follows, so true means installed, not valid.
            return NSettings.InstallLicense(license, true);
		}

		/// <summary>
		/// Set the application configuration section.
		/// </summary>
		/// <remarks>By default, in .NET ABCpdf will look for ABC configuration settings in the application configuration section called "ABCpdf". This section is expected to live as a direct child of the System.Configuration section group, which is typically the &lt;configuration&gt; element itself. If your configuration structure is more complex, for instance if your ABC configuration section is deeper in the section heirarchy, then you can use the SetConfigSection() method to explicitly specify the section to use. SetConfigSection should be called before any other library method.</remarks>
		[Category("Settings"),Description("Set the application configuration section.")]
		public static void SetConfigSection(ABCpdf14.ConfigSection section) {
			// Per the remarks, this must be called before any other library method so that
			// configuration is read from the chosen section.
			ConfigSettings.Instance.SetSection(section);
		}

		/// <summary>
		/// Whether the current license is valid in this particular process.
		/// </summary>
		[Category("Settings"),Description("Whether the current license is valid in this particular process.")]
		public static bool LicenseValid {
			get { return NSettings.get_LicenseValid(); }
		}
	}
}
