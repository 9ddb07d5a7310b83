/*
 * Creates a window station and a desktop through user32 and wraps their handles so each is closed
 * when its wrapper is released. Two scoped classes switch the process's window station and the
 * current thread's desktop for the span of a using block. Each reads the station or desktop in
 * force before it switches, and puts that back in Dispose. Nest them as using blocks, and dispose
 * the desktop switcher on the thread that created it, because a thread desktop belongs to one
 * thread. ProcessCreator starts a program under another user's logon on a named desktop, closes
 * both handles it gets back and returns only the process id.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using Microsoft.Win32.SafeHandles;

namespace WebAlvetor.TaskGarden.Launcher
{
	/// <summary>
	/// The base class treats 0 and -1 as no handle, so ReleaseHandle runs only for a handle that
	/// was really opened; a failed CreateWindowStation gives an invalid wrapper that closes
	/// nothing.
	/// </summary>
	internal sealed class SafeWindowStationHandle : SafeHandleZeroOrMinusOneIsInvalid
	{
		/// <summary>
		/// The interop marshaller uses this parameterless constructor to build the wrapper for a
		/// returned handle, and true makes the wrapper own that handle and close it.
		/// </summary>
		public SafeWindowStationHandle()
			: base(true)
		{
		}

		protected override bool ReleaseHandle()
		{
			return WindowStation.CloseWindowStation(handle);
		}
	}

	internal sealed class SafeWindowDesktopHandle : SafeHandleZeroOrMinusOneIsInvalid
	{
		public SafeWindowDesktopHandle()
			: base(true)
		{
		}

		protected override bool ReleaseHandle()
		{
			return WindowStation.CloseDesktop(handle);
		}
	}

	/// <summary>The window station and desktop that the launcher service gives the processes it starts.</summary>
	internal static class WindowStation
	{
		/// <summary>
		/// Asks for the most access the caller's token grants, both on the station and on the
		/// desktop.
		/// </summary>
		const uint MaximumAllowed = 0x02000000;

		[DllImport("user32.dll", EntryPoint = "CreateWindowStationW", CharSet = CharSet.Unicode, SetLastError = true)]
		static extern SafeWindowStationHandle CreateWindowStation(string name, uint flags, uint access, IntPtr attributes);

		[DllImport("user32.dll", EntryPoint = "CreateDesktopW", CharSet = CharSet.Unicode, SetLastError = true)]
		static extern SafeWindowDesktopHandle CreateDesktop(string name, IntPtr device, IntPtr devMode, uint flags, uint access, IntPtr attributes);

		[DllImport("user32.dll")]
		internal static extern bool CloseWindowStation(IntPtr handle);

		[DllImport("user32.dll")]
		internal static extern bool CloseDesktop(IntPtr handle);

		[DllImport("user32.dll")]
		internal static extern IntPtr GetProcessWindowStation();

		[DllImport("user32.dll", SetLastError = true)]
		internal static extern bool SetProcessWindowStation(IntPtr handle);

		[DllImport("user32.dll")]
		internal static extern IntPtr GetThreadDesktop(int threadId);

		[DllImport("kernel32.dll")]
		internal static extern int GetCurrentThreadId();

		[DllImport("user32.dll", SetLastError = true)]
		internal static extern bool SetThreadDesktop(IntPtr handle);

		/// <summary>
		/// A failure does not throw here: the wrapper comes back invalid, so the caller has to test
		/// IsInvalid before using it.
		/// </summary>
		public static SafeWindowStationHandle CreateWindowStation(string name)
		{
			return CreateWindowStation(name, 0, MaximumAllowed, IntPtr.Zero);
		}

		/// <summary>
		/// The desktop is created in the window station the calling process has at that moment, so
		/// a station switch has to be in force first; a failure again gives an invalid wrapper
		/// rather than an exception.
		/// </summary>
		public static SafeWindowDesktopHandle CreateDesktop(string name)
		{
			return CreateDesktop(name, IntPtr.Zero, IntPtr.Zero, 0, MaximumAllowed, IntPtr.Zero);
		}
	}

	/// <summary>Makes a window station the process's own until disposed.</summary>
	internal sealed class ScopedSetProcessWindowStation : IDisposable
	{
		/// <summary>
		/// A field initializer runs before the constructor body, so this holds the station that was
		/// current before the switch, and Dispose restores it.
		/// </summary>
		readonly IntPtr _previous = WindowStation.GetProcessWindowStation();

		public ScopedSetProcessWindowStation(SafeWindowStationHandle station)
		{
			// Win32Exception takes its message from the last error, which the import keeps because
			// SetLastError is set.
			if (!WindowStation.SetProcessWindowStation(station.DangerousGetHandle())) {
				throw new System.ComponentModel.Win32Exception();
			}
		}

		public void Dispose()
		{
			// The earlier station handle was only read, not opened, so Dispose switches back and
			// closes nothing.
			WindowStation.SetProcessWindowStation(_previous);
		}
	}

	/// <summary>Makes a desktop the thread's own until disposed.</summary>
	internal sealed class ScopedSetThreadDesktop : IDisposable
	{
		/// <summary>
		/// SetThreadDesktop acts on the calling thread, so the desktop stored here is only right
		/// when Dispose runs on the same thread as the constructor.
		/// </summary>
		readonly IntPtr _previous = WindowStation.GetThreadDesktop(WindowStation.GetCurrentThreadId());

		public ScopedSetThreadDesktop(SafeWindowDesktopHandle desktop)
		{
			if (!WindowStation.SetThreadDesktop(desktop.DangerousGetHandle())) {
				throw new System.ComponentModel.Win32Exception();
			}
		}

		public void Dispose()
		{
			WindowStation.SetThreadDesktop(_previous);
		}
	}

	/// <summary>Starts a program as another user on a given desktop and gives back its process id.</summary>
	internal static class ProcessCreator
	{
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		struct STARTUPINFO
		{
			public int cb;
			public string lpReserved, lpDesktop, lpTitle;
			public int dwX, dwY, dwXSize, dwYSize, dwXCountChars, dwYCountChars, dwFillAttribute, dwFlags;
			public short wShowWindow, cbReserved2;
			public IntPtr lpReserved2, hStdInput, hStdOutput, hStdError;
		}

		[StructLayout(LayoutKind.Sequential)]
		struct PROCESS_INFORMATION
		{
			public IntPtr hProcess, hThread;
			public int dwProcessId, dwThreadId;
		}

		[DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		static extern bool CreateProcessWithLogonW(string userName, string domain, IntPtr password, int logonFlags, string applicationName, string commandLine, int creationFlags, IntPtr environment, string currentDirectory, ref STARTUPINFO startupInfo, out PROCESS_INFORMATION processInformation);

		[DllImport("kernel32.dll")]
		static extern bool CloseHandle(IntPtr handle);

		/// <summary>
		/// The password is copied into unmanaged memory only for the call, and the finally block
		/// zeroes and frees it even when the call throws. A null password passes a null pointer.
		/// The process id comes back boxed as object.
		/// </summary>
		public static object CreateProcessWithLogon(string userName, string domain, SecureString password, bool loadUserProfile, string desktop, string fileName, string args, string workingDir)
		{
			STARTUPINFO si = new STARTUPINFO();
			si.cb = Marshal.SizeOf(typeof(STARTUPINFO));
			si.lpDesktop = desktop;
			IntPtr pwd = password == null ? IntPtr.Zero : Marshal.SecureStringToGlobalAllocUnicode(password);
			try {
				// The command line puts fileName in quotes ahead of args, so the program sees its
				// own path as the first argument. For example, C:\a b\x.exe with -p 1 gives "C:\a
				// b\x.exe" -p 1.
				PROCESS_INFORMATION pi;
				// LOGON_WITH_PROFILE is 1; CREATE_NO_WINDOW is 0x08000000.
				if (!CreateProcessWithLogonW(userName, domain, pwd, loadUserProfile ? 1 : 0, fileName, "\"" + fileName + "\" " + args, 0x08000000, IntPtr.Zero, workingDir, ref si, out pi)) {
					throw new System.ComponentModel.Win32Exception();
				}
				// Both handles are closed at once and only the id leaves this method, so a caller
				// must find the process again by its id to wait for it or kill it.
				CloseHandle(pi.hThread);
				CloseHandle(pi.hProcess);
				return pi.dwProcessId;
			}
			finally {
				if (pwd != IntPtr.Zero) {
					Marshal.ZeroFreeGlobalAllocUnicode(pwd);
				}
			}
		}
	}
}
