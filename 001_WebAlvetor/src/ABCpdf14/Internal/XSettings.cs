/*
 * A COM-visible wrapper that serves licensing calls made through IXSettings, keeping no state of
 * its own. Each call is forwarded to a static member of WebAlvetor.ABCpdf14.XSettings, with false
 * as the second argument of each install call.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf14.Internal
{
	#region XSettings
	/// <summary>
	/// The fixed Guid and ProgId give COM clients a stable identity, and ClassInterfaceType.None
	/// exposes members only through IXSettings.
	/// </summary>
	[Guid("A3FF4AC0-B55F-4163-84E6-D284667A2F30")]
	[ComVisible(true), ClassInterface(ClassInterfaceType.None), ComDefaultInterface(typeof(IXSettings)), ProgId("ABCpdf14.XSettings")]
	public sealed class XSettings : IXSettings
	{
		/// <summary>
		/// COM activation needs this public parameterless constructor.
		/// </summary>
		public XSettings()
		{
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		IComFactory IXSettings.ComFactory
		{
			get { return ComFactory.Instance; }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string IXSettings.License
		{
			get { return WebAlvetor.ABCpdf14.XSettings.LicenseDescription; }
		}
		/// <summary>
		/// These are explicit interface implementations, so they can be reached only through an
		/// IXSettings reference.
		/// </summary>
		bool IXSettings.InstallRedistributionLicense(string license)
		{
			return WebAlvetor.ABCpdf14.XSettings.InstallRedistributionLicense(license, false);
		}
		bool IXSettings.InstallLicense(string license)
		{
			return WebAlvetor.ABCpdf14.XSettings.InstallLicense(license, false);
		}
		bool IXSettings.InstallSystemLicense(string license)
		{
			return WebAlvetor.ABCpdf14.XSettings.InstallSystemLicense(license, false);
		}
	}
	#endregion
}
