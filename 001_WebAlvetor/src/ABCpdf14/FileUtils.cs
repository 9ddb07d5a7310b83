using System;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace WebAlvetor.ABCpdf14.Internal {
	/// <summary>
	/// File and stream helpers that the readers, savers and converters share.
	/// </summary>
	internal static class FileUtils {
		/// <summary>
		/// A file extension for a converter's temporary file must be given, start with a dot and
		/// hold no path characters.
		/// </summary>
		public static void EnsureGoodFileExtension(string extension, string paramName) {
			if (string.IsNullOrEmpty(extension))
				throw new ArgumentNullException(paramName, "A file extension is needed for this kind of document.");
			if (extension[0] != '.' || extension.Length < 2 || extension.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
				throw new ArgumentException("The file extension must start with a dot and contain no path characters.", paramName);
		}

		public static bool FileExists(string path) {
			return !string.IsNullOrEmpty(path) && File.Exists(path);
		}

		/// <summary>
		/// True when the file exists and can be opened for reading.
		/// </summary>
		public static bool FileExistsWithPermission(string path) {
			if (!FileExists(path))
				return false;
			try {
				using (new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)) { }
				return true;
			}
			catch (UnauthorizedAccessException) {
				return false;
			}
			catch (IOException) {
				return false;
			}
		}

		public static string RemoveTrailingDirSep(string path) {
			return path == null ? null : path.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
		}

		public static FileStream CreateFileStream(this string path, FileMode mode, FileAccess access) {
			return new FileStream(path, mode, access, access == FileAccess.Read ? FileShare.Read : FileShare.None);
		}

		public static byte[] ReadDataFromFile(string path) {
			return File.ReadAllBytes(path);
		}

		/// <summary>
		/// The first length bytes of the file, or all of it when it is shorter.
		/// </summary>
		public static byte[] ReadPartialDataFromFile(string path, int length) {
			using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)) {
				byte[] data = new byte[Math.Min((long)length, stream.Length)];
				int read = 0;
				for (int n; read < data.Length && (n = stream.Read(data, read, data.Length - read)) > 0; read += n) { }
				if (read < data.Length)
					Array.Resize(ref data, read);
				return data;
			}
		}

		public static void StreamToStream(Stream source, Stream destination) {
			source.CopyTo(destination);
		}

		/// <summary>
		/// Copies at most length bytes (all when length is negative); more than maxLength bytes
		/// (when maxLength is not negative) is refused.
		/// </summary>
		public static void StreamToStream(Stream source, Stream destination, long length, long maxLength) {
			byte[] buffer = new byte[81920];
			long total = 0;
			while (length < 0 || total < length) {
				int want = length < 0 ? buffer.Length : (int)Math.Min(buffer.Length, length - total);
				int n = source.Read(buffer, 0, want);
				if (n <= 0)
					break;
				total += n;
				if (maxLength >= 0 && total > maxLength)
					throw PDFException.Create("The stream is longer than the maximum length of " + maxLength + " bytes.");
				destination.Write(buffer, 0, n);
			}
		}

		/// <summary>
		/// A seekable copy in memory of a stream that cannot seek; null when the stream can seek.
		/// </summary>
		public static MemStream CopyIfNotSeekable(Stream stream) {
			if (stream.CanSeek)
				return null;
			MemStream copy = new MemStream(0);
			StreamToStream(stream, copy, -1, -1);
			copy.Position = 0;
			return copy;
		}

		public static void WriteDataToStream(Stream stream, IntPtr data, long length) {
			byte[] buffer = new byte[(int)Math.Min(length, 1 << 20)];
			for (long pos = 0; pos < length; ) {
				int n = (int)Math.Min(buffer.Length, length - pos);
				Marshal.Copy(IntPtr.Add(data, (int)pos), buffer, 0, n);
				stream.Write(buffer, 0, n);
				pos += n;
			}
		}

		public static SafeFileHandle GetSafeFileHandleNoThrow(FileStream stream) {
			try {
				return stream.SafeFileHandle;
			}
			catch (Exception) {
				return null;
			}
		}

		public static IntPtr GetFileHandle(FileStream stream) {
			return stream.SafeFileHandle.DangerousGetHandle();
		}
	}

	/// <summary>
	/// HRESULT values and tests, as COM and the engine report results.
	/// </summary>
	internal static class HResult {
		public const int S_OK = 0;
		public const int E_Abort = unchecked((int)0x80004004);
		public const int E_Fail = unchecked((int)0x80004005);
		public const int E_InvalidArg = unchecked((int)0x80070057);

		public static bool Failed(int hresult) { return hresult < 0; }

		public static int GetCode(int hresult) { return hresult & 0xFFFF; }

		/// <summary>
		/// A Win32 error code as an HRESULT of the Win32 facility.
		/// </summary>
		public static int FromWin32(int error) { return error <= 0 ? error : unchecked((int)(((uint)error & 0xFFFF) | (7u << 16) | 0x80000000u)); }
	}
}
