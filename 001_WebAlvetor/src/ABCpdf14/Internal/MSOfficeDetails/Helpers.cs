using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;

namespace WebAlvetor.ABCpdf14.Internal.MSOfficeDetails
{
	internal static partial class Helpers
	{
		/// <summary>
		/// True for a 32-bit process on 64-bit Windows, which sees the 32-bit registry view by default.
		/// </summary>
		public static bool IsWow64 { get { return Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess; } }

		public static bool ProcessExists(int pid)
		{
			try
			{
				using (Process process = Process.GetProcessById(pid))
					return !process.HasExited;
			}
			catch (ArgumentException)
			{
				return false;
			}
		}

		public static void KillProcessIfExists(int pid)
		{
			try
			{
				using (Process process = Process.GetProcessById(pid))
					if (!process.HasExited)
						process.Kill();
			}
			catch (ArgumentException)
			{
			}
		}

		/// <summary>
		/// The first top-level window whose caption contains the text (the caption an application was given so
		/// that its window can be found), or zero.
		/// </summary>
		public static IntPtr FindHWndByCaptionPart(string caption)
		{
			IntPtr found = IntPtr.Zero;
			if (!OperatingSystem.IsWindows())
				return found;
			EnumWindows((hWnd, lParam) =>
			{
				int length = GetWindowTextLength(hWnd);
				StringBuilder text = new StringBuilder(length + 1);
				GetWindowText(hWnd, text, text.Capacity);
				if (text.ToString().Contains(caption))
				{
					found = hWnd;
					return false;
				}
				return true;
			}, IntPtr.Zero);
			return found;
		}

		/// <summary>
		/// Clears the items Office has disabled for the application after a failure (the Resiliency\DisabledItems
		/// values of each installed version), so a later start loads them again.
		/// </summary>
		public static void PurgeDisabledItems(MSOfficeAppType app)
		{
			if (!OperatingSystem.IsWindows())
				return;
			using (Microsoft.Win32.RegistryKey office = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(Generated.OfficeLocation))
			{
				if (office == null)
					return;
				foreach (string version in office.GetSubKeyNames())
				{
					using (Microsoft.Win32.RegistryKey items = office.OpenSubKey(version + @"\" + app.ToString() + @"\Resiliency\DisabledItems", true))
					{
						if (items == null)
							continue;
						foreach (string name in items.GetValueNames())
							items.DeleteValue(name, false);
					}
				}
			}
		}

		/// <summary>
		/// Turns the file system redirection of a 32-bit process on 64-bit Windows off for its lifetime, so
		/// the real system folder is seen.
		/// </summary>
		public sealed class ScopedWow64FsRedirectionDisable : IDisposable
		{
			private IntPtr _oldValue;
			private bool _disabled;

			public ScopedWow64FsRedirectionDisable()
			{
				if (OperatingSystem.IsWindows())
					_disabled = Wow64DisableWow64FsRedirection(out _oldValue);
			}

			public void Dispose()
			{
				if (_disabled)
					Wow64RevertWow64FsRedirection(_oldValue);
				_disabled = false;
			}
		}

		private delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

		[DllImport("user32.dll")]
		private static extern bool EnumWindows(EnumWindowsProc callback, IntPtr lParam);

		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		private static extern int GetWindowText(IntPtr hWnd, StringBuilder text, int maxCount);

		[DllImport("user32.dll")]
		private static extern int GetWindowTextLength(IntPtr hWnd);

		[DllImport("kernel32.dll", SetLastError = true)]
		private static extern bool Wow64DisableWow64FsRedirection(out IntPtr oldValue);

		[DllImport("kernel32.dll", SetLastError = true)]
		private static extern bool Wow64RevertWow64FsRedirection(IntPtr oldValue);
	}
}
