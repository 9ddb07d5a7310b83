using System.ComponentModel;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal
{

	/// <summary>
	/// The IXSettings interface.
	/// </summary>
	[Guid("8D13FFE6-65A9-479D-96B4-3BB4F84AC56E")]
	[Category("Component")]
	[Description("IXSettings interface.")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[ComVisible(true)]
	public interface IXSettings
	{
		[Category("Settings")]
		IComFactory ComFactory {
			[Description("The factory for creating objects in the same application domain.")]
			get;
		}

		/// <summary>
		/// The platform-specific software license.
		/// </summary>
		[Category("Settings")]
		string License {
			// The license is read-only and can only be changed through the three Install methods.
			[Description("The current license for the software.")]
			get;
		}

		/// <summary>
		/// Installs a desktop software license.
		/// </summary>
		/// <returns>Whether the license was successfully applied.</returns>
		[Category("Settings")]
		[Description("Install a license.")]
		bool InstallLicense(string license);

		/// <summary>
		/// Installs a third-party redistribution license.
		/// </summary>
		/// <returns>Whether the license was successfully applied.</returns>
		[Category("Settings")]
		[Description("Install a redistribution license.")]
		bool InstallRedistributionLicense(string license);

		/// <summary>
		/// Installs a single computer system license.
		/// </summary>
		/// <returns>Whether the license was successfully applied.</returns>
		[Category("Settings")]
		[Description("Install a system license.")]
		bool InstallSystemLicense(string license);
	}
}
