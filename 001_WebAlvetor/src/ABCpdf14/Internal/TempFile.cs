#region Using directives

using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using WebAlvetor.ABCpdf14.Objects;

#endregion

#pragma warning disable 1591

using SafePInvoke = WebAlvetor.TaskGarden.SafePInvoke;
namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Temporary file which is removed on dispose.
	/// </summary>
	internal sealed class TempFile : IDisposable
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _disposed;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _path;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _uri;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private FileStream _fileStream;

		/// <summary>
		/// Constructor.
		/// </summary>
		public TempFile()
		{
			_path = null;
			_fileStream = null;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="ext"></param>
		public TempFile(string ext)
		{
			_path = null;
			_fileStream = null;
			// A leading dot is added if missing, so "pdf" and ".pdf" both give ".pdf". A null ext
			// throws.
			_ext = ext.StartsWith(".", StringComparison.OrdinalIgnoreCase) ? ext : "." + ext;
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _ext = ".tmp";
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static bool _tidyUp = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static string _temppath = null;
		/// <summary>
		/// Set temporary path.
		/// </summary>
		/// <param name="inPath">Path to use.</param>
		/// <param name="inTest">If false, then only set if new value; throws on error.</param>
		public static void SetTempPath(string inPath, bool inTest)
		{
			if (inPath.Length > 0)
			{
				// Always ends the stored path with a backslash, so equal paths compare equal in
				// the test below.
				if (inPath[inPath.Length - 1] != '\\')
					inPath += "\\";
				lock (typeof(TempFile))
				{
					// With inTest, a stream is opened only when the path has changed; this proves
					// the folder is writable and throws if it is not. An empty path is ignored.
					if (inTest)
						inTest = _temppath != inPath;
					_temppath = inPath;
				}
				if (inTest)
				{
					TempFile t = new TempFile();
					try
					{
						t.GetFileStream();
					}
					finally
					{
						t.Dispose();
					}
				}
			}
		}
		/// <summary>
		/// Create from stream.
		/// </summary>
		/// <param name="fileExtension"></param>
		/// <param name="stream"></param>
		/// <returns></returns>
		public static TempFile FromStream(string fileExtension, Stream stream)
		{
			TempFile t = new TempFile(fileExtension);
			if (stream != null)
			{
				copyStream(stream, t.GetFileStream());
				t.CloseStream();
			}
			return t;
		}
		/// <summary>
		/// Create from bytes.
		/// </summary>
		/// <param name="fileExtension"></param>
		/// <param name="data"></param>
		/// <returns></returns>
		public static TempFile FromData(string fileExtension, byte[] data)
		{
			TempFile t = new TempFile(fileExtension);
			if (data != null)
			{
				t.GetFileStream().Write(data, 0, data.Length);
				t.CloseStream();
			}
			return t;
		}
		/// <summary>
		/// Copy stream.
		/// </summary>
		static void copyStream(Stream src, Stream dst)
		{
			int size = 8 * 1024;
			// For seekable sources, copying starts from position 0 and the buffer shrinks to the
			// stream length. A zero-length stream gives a zero-size buffer; Read then returns 0 at
			// once and the loop ends.
			if (src.CanSeek)
			{
				src.Seek(0, SeekOrigin.Begin);
				if (size > src.Length)
					size = (int)src.Length;
			}
			byte[] buffer = new byte[size];
			while (true)
			{
				int read = src.Read(buffer, 0, size);
				if (read <= 0)
					break;
				dst.Write(buffer, 0, read);
			}
		}
		~TempFile()
		{
			Dispose(false);
		}
		/// <summary>
		/// Dispose file.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		/// <summary>
		/// Dispose file.
		/// </summary>
		/// <param name="disposing">True if called by Dispose member; otherwise, called by destructor.</param>
		private void Dispose(bool disposing)
		{
			if (_disposed)
				return;
			// The flag is set before cleanup so that a second Dispose, or the finalizer, does
			// nothing; cleanup errors are swallowed.
			_disposed = true;
			try
			{
				CloseStream();
				deleteTemp();
			}
			catch
			{
			}
		}
		/// <summary>
		/// Detach temp file
		/// </summary>
		/// <returns>Temporary filename.</returns>
		public string Detach()
		{
			string s = this.Path;
			CloseStream();
			// Clearing the path stops Dispose from deleting the file, so the caller now owns it.
			_path = null;
			return s;
		}
		/// <summary>
		/// Path of temporary file.
		/// </summary>
		public string Path
		{
			get
			{				
				// The name is picked lazily, on first access, and stays the same afterwards.
				if (_path == null)
					_path = getTempFile(_ext);
				return _path;
			}
		}
		/// <summary>
		/// Uri of temporary file.
		/// </summary>
		public string Uri
		{
			get
			{
				if (_uri == null)
					_uri = (new Uri(this.Path)).AbsoluteUri;
				return _uri;
			}
		}
		/// <summary>
		/// Open read/write stream to file.
		/// </summary>
		/// <returns>Stream.</returns>
		public FileStream GetFileStream()
		{
			if (_fileStream == null)
				_fileStream = new FileStream(this.Path, FileMode.OpenOrCreate, FileAccess.ReadWrite);
			return _fileStream;
		}
		/// <summary>
		/// Can the file be writable.
		/// </summary>
		public bool Writable
		{
			get 
			{
				FileStream fs = null;
				try
				{//IOException
					fs = GetFileStream();					
				}
				catch
				{
				}
				// Creating the stream is the writability test; once it succeeds, the stream stays
				// open.
				return fs != null;
			}
		}
		/// <summary>
		/// Close stream.
		/// </summary>
		public void CloseStream()
		{
			if (_fileStream != null)
			{
				try
				{//IOException
					_fileStream.Close();
				}
				catch (Exception e)
				{
					try
					{
						Log.UniqueError("Failed to close temporary file", _path + ": " + e.Message);
					}
					catch
					{
					}
				}
				// The stream reference is cleared even when Close fails, so no second close is
				// tried.
				_fileStream = null;
			}
		}
		/// <summary>
		/// Delete file.
		/// </summary>
		private void deleteTemp()
		{
			if (_path != null)
			{
				DeleteFile(_path);
				_path = null;
			}
		}
		/// <summary>
		/// Delete file.
		/// </summary>
		/// <param name="path">Path to file.</param>
		static public void DeleteFile(string path)
		{
			try
			{
				File.Delete(path);
			}
			catch (Exception e)
			{
				try
				{
					// A failure is logged only if the file is still there.
					if (File.Exists(path))
						Log.UniqueError("Failed to remove temporary file", path + ": " + e.Message);
				}
				catch
				{
				}
			}
		}
		/// <summary>
		/// Get temporary file.
		/// </summary>
		/// <param name="ext">Suffix.</param>
		/// <returns>Temporary file.</returns>
		static private string getTempFile(string ext)
		{
			string inPath = GetTempPath();
			if (inPath.Length > 0 && !inPath.EndsWith("\\", StringComparison.InvariantCulture))
				inPath += "\\";

			string s = null;
			int maxTries = 1000;
			// depending on circumstances we can end up with very high failure rates
			// if we use existance of file as basis, system environment is such that
			// we do better with just a very long file name using guid
			do
			{
				try
				{
					// Tries a new GUID name every 80 ms, for at most 1000 tries in total.
					while (maxTries-- > 0)
					{
						s = inPath + Guid.NewGuid().ToString() + ext;
						if (!FileUtils.FileExistsWithPermission(s))
							return s;
						System.Threading.Thread.Sleep(80);
					}
				}
				catch
				{
					// An exception uses up 99 tries as a penalty. When 99 or fewer tries remain,
					// the loop stops and the last name is used.
					if (maxTries <= 99)
						break;
					maxTries -= 99;
					System.Threading.Thread.Sleep(80);
				}
			}
			while (maxTries > 0);
			// If the first attempt threw before any name was built, an unchecked GUID name is
			// returned.
			if (s == null)
				s = inPath + Guid.NewGuid().ToString() + ext;
			return s;
		}
		/// <summary>
		/// Return temp path.
		/// </summary>
		/// <returns>Temp path.</returns>
		static internal string GetTempPath()
		{
			lock( typeof(TempFile) )
			{
				// Order of choice: an explicitly set path, then the setting, then a "Temp" folder
				// under the system temp path. If the folder cannot be created, the system temp
				// path is used itself.
				if (String.IsNullOrEmpty(_temppath))
					_temppath = NSettings.TempDir;
				if (String.IsNullOrEmpty(_temppath))
					_temppath = System.IO.Path.Combine(SafePInvoke.GetLongPathName(System.IO.Path.GetTempPath()), "Temp");
				try
				{
					if (!Directory.Exists(_temppath))
						Directory.CreateDirectory(_temppath);
				}
				catch (Exception e)
				{
					Log.UniqueError("Failed to find temporary directory", _temppath + ": " + e.Message);
					_temppath = SafePInvoke.GetLongPathName(System.IO.Path.GetTempPath());
				}
			}
			return _temppath;
		}
		/// <summary>
		/// Tidy up
		/// </summary>
		static internal void TidyUp()
		{
			try
			{
				if (_tidyUp)
				{
					try
					{
						// Only items older than one day are removed.
						DateTime d = DateTime.Now.Subtract(TimeSpan.FromDays(1.0));
						string t = GetTempPath();
						tidyUp(t, d);
						tidyUp(System.IO.Path.Combine(t, "4DBCABCPDF"), d);
						tidyUp(System.IO.Path.Combine(t, "__MCT.__"), d);
						tidyUp(System.IO.Path.Combine(t, "__TransientDocs"), d);
					}
					catch (Exception)
					{
					}
					finally
					{
						// Runs at most once per process, even when the cleanup fails.
						_tidyUp = false;
					}
				}
			}
			catch
			{
			}
		}
		/// <summary>
		/// Tidy up.
		/// </summary>
		/// <param name="path"></param>
		/// <param name="limit"></param>
		static private void tidyUp(string path, DateTime limit)
		{			
			try
			{
				if (!Directory.Exists(path))
					return;
				foreach (string file in Directory.GetFiles(path))
				{
					try
					{
						if (tidyCheck(file) && (File.GetCreationTime(file) < limit))
							File.Delete(file);
					}
					catch
					{
					}
				}
				foreach (string dir in Directory.GetDirectories(path))
				{
					try
					{
						// A folder must be older than the limit by both creation time and last
						// write time.
						if (tidyCheck(dir) && (Directory.GetCreationTime(dir) < limit) && (Directory.GetLastWriteTime(dir) < limit))
						{
							string tempName = Guid.NewGuid().ToString();
							DirectoryInfo d = new DirectoryInfo(dir);
							// Renames the folder to a new GUID before deleting it, so a partial
							// delete does not leave a folder under a name that is still in use or
							// still matched.
							d.MoveTo(System.IO.Path.Combine(d.Parent.FullName, tempName));
							d.Delete(true);
						}
					}
					catch
					{
					}
				}
			}
			catch
			{
			}
		}
		/// <summary>
		/// Is item ours.
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
		static private bool tidyCheck(string item)
		{
			string name = System.IO.Path.GetFileName(item);

			// look for bad names
			if (name.Length > 30 && name.Contains("44000000-0000-0000-0000-000000000000"))
				return true;

			// directories in temp look like PID_rand, or just rand
			if (Directory.Exists(item) && name.Length == 12 && name.IndexOf('.') == 8)
				return true;
			if (Directory.Exists(item))
			{
				string prefix = String.Empty, postfix = name;
				int index = postfix.IndexOf('_');
				if (index >= 0)
				{
					prefix = postfix.Substring(0, index);
					postfix = postfix.Substring(index + 1);
				}
				int num = 0;
				// Matches "digits_xxxxxxxx" or, with no underscore, a bare 8-character name. The
				// part after the underscore must be exactly 8 characters long.
				bool p = prefix.Length == 0 || int.TryParse(prefix, out num);
				bool q = postfix.Length == 8;
				if (p && q)
					return true;
			}

			// check our extensions
			if (String.Compare(System.IO.Path.GetExtension(item), ".atjpg", StringComparison.OrdinalIgnoreCase) == 0)
				return true;

			return false;
		}
	}
}
