/*
 * COM-visible settings class whose IXSettings members forward to static XSettings license members
 * and to ComFactory.Instance.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Graphics;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Xps;

namespace WebAlvetor.ABCpdf12 {
	[ComVisible(true), ComDefaultInterface(typeof(IXSettings))]
	[Guid("A3FF4AC0-B55F-4163-84E6-D284667A2F30")]
	[ClassInterface(ClassInterfaceType.None)]
	[ProgId("ABCpdf12.XSettings")]
	public sealed partial class XSettings : IXSettings {
		/// <summary>
		/// Required
		/// </summary>
		public XSettings() {
		}

		IComFactory IXSettings.ComFactory { get { return ComFactory.Instance; } }

		/// <summary>
		/// Exposes LicenseDescription under the COM name License.
		/// </summary>
		string IXSettings.License { get { return XSettings.LicenseDescription; } }


		/// <summary>
		/// Each install call returns the static method's result unchanged.
		/// </summary>
		bool IXSettings.InstallRedistributionLicense(string licKey) { return XSettings.InstallRedistributionLicense(licKey); }

		bool IXSettings.InstallLicense(string licKey) { return XSettings.InstallLicense(licKey); }

		bool IXSettings.InstallSystemLicense(string licKey) { return XSettings.InstallSystemLicense(licKey); }
	} // XSettings
} // WebAlvetor.ABCpdf12
