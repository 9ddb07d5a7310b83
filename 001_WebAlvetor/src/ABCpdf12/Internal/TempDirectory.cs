/*
 * Creates a uniquely named temporary directory, optionally under a prefix subfolder of TempFile's
 * temp path, and deletes it with its contents on Dispose or finalization. With useProcessId, the
 * name starts with the process id and "_SwfImport_", which lets later instances delete directories
 * left by processes no longer running. Lock holds an open handle on the directory until Unlock or
 * Dispose. When AllowsDelay is set, a failed delete is retried once after ten seconds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Microsoft.Win32.SafeHandles;

namespace WebAlvetor.ABCpdf12.Internal
{
	internal sealed class TempDirectory : IDisposable
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string path;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool allowsDelay;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private SafeFileHandle handle;

		public TempDirectory() : this(null)
		{
		}

		public TempDirectory(string prefix) : this(prefix, false)
		{
		}

		public TempDirectory(string prefix, bool useProcessId)
		{
			string tempPath = TempFile.GetTempPath();
			if (!string.IsNullOrEmpty(prefix))
			{
				tempPath = System.IO.Path.Combine(tempPath, prefix);
			}
			if (!Directory.Exists(tempPath))
			{
				Directory.CreateDirectory(tempPath);
			}
			// Locking on the type serializes name choice and creation within the process; five
			// names are tried before this throws.
			lock (typeof(TempDirectory))
			{
				for (int i = 0; i < 5; i++)
				{
					path = System.IO.Path.Combine(tempPath, getName(useProcessId));
					if (!File.Exists(path) && !Directory.Exists(path))
					{
						if (useProcessId)
						{
							MatchAndRemoveReusedDirectories(tempPath);
						}
						Directory.CreateDirectory(path);
						return;
					}
				}
			}
			throw PDFException.Create("Unable to create temporary path for SWF import.");
		}

		private string getName(bool useProcessId)
		{
			if (useProcessId)
			{
				string text = Process.GetCurrentProcess().Id.ToString();
				string randomFileName = System.IO.Path.GetRandomFileName();
				int num = randomFileName.IndexOf('.');
				// Keeps only the part of the random name before its dot, when the dot comes after
				// index 6.
				if (num > 6)
				{
					randomFileName = randomFileName.Substring(0, num);
				}
				return text + "_SwfImport_" + randomFileName;
			}
			return System.IO.Path.GetRandomFileName();
		}

		private void MatchAndRemoveReusedDirectories(string parentPath)
		{
			HashSet<int> processIds = null;
			foreach (string directory in Directory.GetDirectories(parentPath))
			{
				string name = System.IO.Path.GetFileName(directory);
				int index = name.IndexOf("_SwfImport_");
				// The index must be above 0, so a numeric id prefix is required. The process list
				// is built at most once per scan, and any error is ignored so one undeletable
				// directory does not stop creation.
				if (index > 0)
				{
					int processId = 0;
					if (int.TryParse(name.Substring(0, index), out processId))
					{
						try
						{
							if (processIds == null)
							{
								HashSet<int> ids = new HashSet<int>();
								foreach (Process process in Process.GetProcesses())
								{
									ids.Add(process.Id);
								}
								processIds = ids;
							}
							if (!processIds.Contains(processId))
							{
								Directory.Delete(directory, true);
							}
						}
						catch
						{
						}
					}
				}
			}
		}

		/// <summary>
		/// Callback for the delayed retry, which runs once; the timer is disposed only if the
		/// delete succeeds.
		/// </summary>
		private void Dispose(object state)
		{
			try
			{
				Directory.Delete(path, true);
				Timer timer = (Timer)((object[])state)[0];
				if (timer != null)
				{
					timer.Dispose();
				}
			}
			catch
			{
			}
		}

		public void Dispose()
		{
			Unlock();
			try
			{
				Directory.Delete(path, true);
			}
			catch
			{
				if (allowsDelay)
				{
					// The timer is stored in the array after it is created so its own callback can
					// reach it and dispose it.
					object[] array = new object[1];
					Timer timer = new Timer(Dispose, array, 10000, -1);
					array[0] = timer;
				}
			}
			GC.SuppressFinalize(this);
		}

		~TempDirectory()
		{
			Dispose();
		}

		public bool AllowsDelay
		{
			get
			{
				return allowsDelay;
			}
			set
			{
				allowsDelay = value;
			}
		}

		public string Path
		{
			get
			{
				return path;
			}
		}

		[System.Security.SecuritySafeCritical]
		public void Lock()
		{
			if (handle == null)
			{
				handle = SafePInvoke.CreateFile(path, 537919488u, 3u, IntPtr.Zero, 3u, 33554432u, IntPtr.Zero);
				// A null or invalid handle throws with the last Win32 error; calling Lock while a
				// handle is held does nothing.
				if (handle == null || handle.IsInvalid)
				{
					throw PDFException.Create("Unable to lock temp directory '" + path + "'.", new Win32Exception());
				}
			}
		}

		[System.Security.SecuritySafeCritical]
		public void Unlock()
		{
			if (handle != null)
			{
				handle.Dispose();
				handle = null;
			}
		}
	}
}
