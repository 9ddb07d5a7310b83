using Microsoft.Win32;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Small helpers around the Windows registry and the Office applications.
	/// </summary>
	internal static partial class Helpers
	{
		/// <summary>
		/// Opens the sub key for writing, creating it when it is missing.
		/// </summary>
		public static RegistryKey CreateOrOpenForWriting(RegistryKey parent, string subKey)
		{
			return parent.CreateSubKey(subKey, true);
		}
	}
}
