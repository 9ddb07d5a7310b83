/*
 * Keeps the process-wide installed license, loaded from the registry the first time it is read.
 */
using System;
using WebAlvetor.TaskGarden.Core;
using WebAlvetor.TaskGarden.Product;

namespace WebAlvetor.TaskGarden {
	static class Settings {
		static License _license;
		static bool _triedRegLicense = false;
		static readonly object _sync = new object();
		
		/// <summary>
		/// The registry is tried at most once: failures are ignored and the flag is set afterwards,
		/// so later reads return null until InstallLicense succeeds.
		/// </summary>
		public static License License {
			get {
				if (null == _license) {
					if (!_triedRegLicense) {
						try {
							Settings.InstallLicense(ProductRegistry.LicenseString);
						} catch (Exception) {
							// ignore
						}
						_triedRegLicense = true;
					}
				}
				return _license;
			}
		}

		/// <summary>
		/// Throws InvalidLicenseException if the string doesn't read or fails Validate, leaving any
		/// earlier license in place.
		/// </summary>
		public static void InstallLicense(string license) {
			lock (_sync) {
				License lic = LicenseManager.Instance.ReadLicenseString(license);
				if ((null == lic) || !LicenseManager.Instance.Validate(lic)) {
					throw new InvalidLicenseException();
				}
				_license = lic;
			}
		}
		
		/// <summary>
		/// The license is installed in memory first, so an invalid string throws before anything is
		/// written to the registry.
		/// </summary>
		internal static void InstallLicenseOnSystem(string license) {
			InstallLicense(license);
			if (null == License) {
				throw new CoreException(CR.ERR_InstallLicense);
			}
			ProductRegistry.LicenseString = license;
		}
	}
}
