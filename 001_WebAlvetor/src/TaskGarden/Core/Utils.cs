/*
 * Small helpers for the pool and its helper process. They convert paths and errors, copy a file
 * into a stream, grant file access, and carry a SecureString to and from plain text.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;

namespace WebAlvetor.TaskGarden.Core
{
	internal static class Utils
	{
		public static string GetFullPath(string path)
		{
			return Path.GetFullPath(path);
		}

		public static string GetAbsolutePath(string path)
		{
			return Path.GetFullPath(path);
		}

		public static int GetHRForException(Exception ex)
		{
			return ex.HResult;
		}

		/// <summary>An exception that can cross to the other process: itself when serializable, else a CoreException with its text.</summary>
		public static Exception SerializeException(Exception ex)
		{
			return ex.GetType().IsSerializable ? ex : new CoreException(ex.GetType().FullName + ": " + ex.Message);
		}

		/// <summary>Replaces the content of destination with the content of the file.</summary>
		public static void FileToStream(string fileName, Stream destination)
		{
			// Truncating first stops old bytes from remaining after the copied ones when the file
			// is shorter than what the stream held before; destination must allow seeking and
			// writing.
			destination.SetLength(0);
			using (FileStream source = File.OpenRead(fileName)) {
				source.CopyTo(destination);
			}
		}

		/// <summary>Lets the user read and run the file.</summary>
		public static void GrantReadAndExecute(string fileName, string userName)
		{
			// File access rules are a Windows-only API, so on other systems the grant is skipped
			// without error.
			if (!OperatingSystem.IsWindows()) {
				return;
			}
			FileInfo file = new FileInfo(fileName);
			System.Security.AccessControl.FileSecurity security = file.GetAccessControl();
			security.AddAccessRule(new System.Security.AccessControl.FileSystemAccessRule(userName, System.Security.AccessControl.FileSystemRights.ReadAndExecute, System.Security.AccessControl.AccessControlType.Allow));
			file.SetAccessControl(security);
		}

		public static string SerializeSecure(SecureString value)
		{
			if (value == null) {
				return null;
			}
			// The characters are copied to unmanaged memory and turned into an ordinary string;
			// the unmanaged copy is zeroed and freed even if that conversion throws.
			IntPtr p = Marshal.SecureStringToGlobalAllocUnicode(value);
			try {
				return Marshal.PtrToStringUni(p);
			}
			finally {
				Marshal.ZeroFreeGlobalAllocUnicode(p);
			}
		}

		public static SecureString DeserializeSecure(string value)
		{
			if (value == null) {
				return null;
			}
			SecureString s = new SecureString();
			foreach (char c in value) {
				s.AppendChar(c);
			}
			return s;
		}
	}
}
