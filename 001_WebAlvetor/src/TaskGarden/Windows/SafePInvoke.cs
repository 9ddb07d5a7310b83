/*
 * Gathers the Windows imports TaskGarden uses for pipes, files, events, standard handles, system
 * folders, windows and process exit, with the flag and enum values they take. GetLongPathName,
 * SHGetFolderPath and ExitProcess check the operating system first; outside Windows they give back
 * the input path or null, or exit through the runtime. LoadLibrary goes through the runtime loader
 * and gives zero when loading fails. The remaining bare imports report failure only through their
 * return value and, where SetLastError is set, through Marshal.GetLastWin32Error.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace WebAlvetor.TaskGarden
{
	/// <summary>The Windows calls of TaskGarden.</summary>
	internal static class SafePInvoke
	{
		[Flags]
		public enum PipeAccessT : uint
		{
			/// <summary>
			/// These are open-mode bits: Duplex is Inbound and Outbound together, and the higher
			/// bits can be combined with any direction.
			/// </summary>
			Inbound = 0x1,
			Outbound = 0x2,
			Duplex = 0x3,
			FirstPipeInstance = 0x80000,
			NoBuffering = 0x20000000,
			Overlapped = 0x40000000,
			WriteThrough = 0x80000000,
		}

		[Flags]
		public enum PipeModeT : uint
		{
			/// <summary>
			/// Byte is zero, so a pipe mode that leaves out Message reads and writes a byte stream.
			/// </summary>
			Byte = 0x0,
			ReadMessage = 0x2,
			Message = 0x4,
		}

		[Flags]
		public enum FileAccessT : uint
		{
			GenericWrite = 0x40000000,
			GenericRead = 0x80000000,
		}

		[Flags]
		public enum FileShareT : uint
		{
			Read = 0x1,
			Write = 0x2,
		}

		/// <summary>
		/// Only the open-existing disposition is named here, so the enum overload of CreateFile can
		/// only open something that already exists.
		/// </summary>
		public enum CreationDispositionT : uint
		{
			OpenExisting = 3,
		}

		public enum StdHandle : int
		{
			STD_OUTPUT_HANDLE = -11,
		}

		public enum BOOL : int
		{
			FALSE = 0,
			TRUE = 1,
		}

		/// <summary>
		/// Length has to be set to the size of this struct before it is passed, and a nonzero
		/// InheritHandle lets child processes inherit the handle that is created.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct SECURITY_ATTRIBUTES
		{
			public int Length;
			public IntPtr SecurityDescriptor;
			public int InheritHandle;
		}

		[DllImport("kernel32.dll", EntryPoint = "CreateNamedPipeW", CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern SafePipeHandle CreateNamedPipe(string name, PipeAccessT openMode, PipeModeT pipeMode, uint maxInstances, uint outBufferSize, uint inBufferSize, uint defaultTimeout, ref SECURITY_ATTRIBUTES securityAttributes);

		[DllImport("kernel32.dll", EntryPoint = "CreateFileW", CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern SafeFileHandle CreateFile(string fileName, FileAccessT access, FileShareT share, IntPtr securityAttributes, CreationDispositionT creationDisposition, int flags, IntPtr template);

		/// <summary>
		/// This int overload binds to the same CreateFileW entry point, for callers that pass raw
		/// numbers instead of the enums.
		/// </summary>
		[DllImport("kernel32.dll", EntryPoint = "CreateFileW", CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern SafeFileHandle CreateFile(string fileName, int access, int share, IntPtr securityAttributes, int creationDisposition, int flags, IntPtr template);

		[DllImport("kernel32.dll", EntryPoint = "GetLongPathNameW", CharSet = CharSet.Unicode, SetLastError = true)]
		static extern int GetLongPathNameNative(string shortPath, System.Text.StringBuilder longPath, int length);

		/// <summary>The long form of a path; outside Windows paths have no short form.</summary>
		public static string GetLongPathName(string path)
		{
			if (!OperatingSystem.IsWindows()) {
				return path;
			}
			// The call returns 0 on failure, and a count at or above the capacity when the long
			// path does not fit; in both cases the input path comes back unchanged. For example, a
			// 1500-character long path gives 1500 or more, so the short form is kept.
			System.Text.StringBuilder sb = new System.Text.StringBuilder(1024);
			int n = GetLongPathNameNative(path, sb, sb.Capacity);
			return n > 0 && n < sb.Capacity ? sb.ToString() : path;
		}

		public enum CSIDL : int
		{
			Windows = 0x24,
			SystemX86 = 0x29,
		}

		[DllImport("shell32.dll", EntryPoint = "SHGetFolderPathW", CharSet = CharSet.Unicode)]
		static extern int SHGetFolderPathNative(IntPtr owner, CSIDL folder, IntPtr token, int flags, System.Text.StringBuilder path);

		/// <summary>A Windows system folder; null outside Windows or when it cannot be read.</summary>
		public static string SHGetFolderPath(CSIDL folder, IntPtr token, ref System.Text.StringBuilder buffer)
		{
			if (!OperatingSystem.IsWindows()) {
				return null;
			}
			// The buffer is passed by ref, so a caller can keep the one made here and hand it in
			// again next time.
			if (buffer == null) {
				buffer = new System.Text.StringBuilder(260);
			}
			// Clearing Length lets a caller's buffer be reused without old text left in it.
			buffer.Length = 0;
			// Zero means success; any other result gives null instead of a partial path.
			return SHGetFolderPathNative(IntPtr.Zero, folder, token, 0, buffer) == 0 ? buffer.ToString() : null;
		}

		/// <summary>Loads a native library; zero when it cannot be loaded.</summary>
		public static IntPtr LoadLibrary(string fileName)
		{
			IntPtr handle;
			// NativeLibrary.TryLoad uses the runtime's usual search and works on every platform,
			// unlike the Windows imports around it.
			return NativeLibrary.TryLoad(fileName, out handle) ? handle : IntPtr.Zero;
		}

		[DllImport("kernel32.dll", SetLastError = true)]
		public static extern bool SetStdHandle(StdHandle stdHandle, SafeFileHandle handle);

		[DllImport("kernel32.dll", EntryPoint = "DeleteFileW", CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern bool DeleteFile(string fileName);

		[DllImport("kernel32.dll", EntryPoint = "CreateEventW", CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern SafeWaitHandle CreateEvent(ref SECURITY_ATTRIBUTES securityAttributes, bool manualReset, bool initialState, string name);

		[DllImport("kernel32.dll", EntryPoint = "ExitProcess")]
		static extern void ExitProcessNative(uint exitCode);

		/// <summary>Ends this process at once; outside Windows through the runtime's own exit.</summary>
		public static void ExitProcess(uint exitCode)
		{
			// ExitProcessNative does not return, so Environment.Exit runs only outside Windows.
			// The code is cast to int, so 0xFFFFFFFF becomes -1.
			if (OperatingSystem.IsWindows()) {
				ExitProcessNative(exitCode);
			}
			Environment.Exit((int)exitCode);
		}

		public enum ShowWindowCommand : int { Hide = 0 }

		[DllImport("user32.dll", SetLastError = true)]
		public static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint processId);

		[DllImport("user32.dll")]
		public static extern bool ShowWindow(IntPtr hWnd, ShowWindowCommand cmd);

		[DllImport("ole32.dll")]
		public static extern int CreateBindCtx(uint reserved, out System.Runtime.InteropServices.ComTypes.IBindCtx ctx);
	}
}
