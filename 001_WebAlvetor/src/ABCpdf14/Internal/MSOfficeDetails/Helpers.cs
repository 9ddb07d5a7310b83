using System;

namespace WebAlvetor.ABCpdf14.Internal.MSOfficeDetails
{
	internal static partial class Helpers
	{
		/// <summary>
		/// True for a 32-bit process on 64-bit Windows, which sees the 32-bit registry view by default.
		/// </summary>
		public static bool IsWow64 { get { return Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess; } }
	}
}
