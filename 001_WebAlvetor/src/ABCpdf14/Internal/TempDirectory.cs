/*
 * Creates a uniquely named directory under the shared temporary path, optionally inside a category
 * subfolder, and deletes it with its contents on Dispose or finalization. Names prefixed with the
 * process ID let a new instance remove directories whose owning process is no longer running. Lock
 * holds an open handle on the directory until Unlock. Dispose always unlocks before deleting, and
 * if deletion fails and AllowsDelay is set, one retry is scheduled ten seconds later on a timer.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using Microsoft.Win32.SafeHandles;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Objects;

#endregion

#pragma warning disable 1591

using SafePInvoke = WebAlvetor.TaskGarden.SafePInvoke;
namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Temporary directory which is removed on dispose.
	/// </summary>
	internal sealed class TempDirectory : IDisposable
	{
		// constructor
		public TempDirectory() : this(null)
		{
		}
		// constructor
		public TempDirectory(string category) : this(category, false)
		{
		}
		public TempDirectory(string category, bool prefixWithPID)
		{
			string path = TempFile.GetTempPath();
			if (!String.IsNullOrEmpty(category))
				path = System.IO.Path.Combine(path, category);
			if (!Directory.Exists(path))
				Directory.CreateDirectory(path);

			// The type-wide lock makes the existence check and the creation one step for threads
			// in this process; up to five random names are tried before the constructor throws.
			lock (typeof(TempDirectory))
			{				
				for( int i = 0; i < 5; i++ )
				{
					_path = System.IO.Path.Combine(path, getName(prefixWithPID));
					if (!File.Exists(_path) && !Directory.Exists(_path))
					{
						// Stale directories are removed only in PID mode, since only those names
						// begin with a process ID.
						if (prefixWithPID)
							tidyUp(path);
						Directory.CreateDirectory(_path);
						return;
					}
				}
			}

			throw PDFException.Create("Internal error: temporary directory already exists");
		}
		string getName(bool prefixWithPID)
		{
			if (prefixWithPID)
			{
				string pid = Process.GetCurrentProcess().Id.ToString();
				string rnd = System.IO.Path.GetRandomFileName();
				// A random name such as x1y2z3w4.q5r has its dot at index 8, so it is cut to
				// x1y2z3w4 and, for process 1234, yields 1234_x1y2z3w4.
				int index = rnd.IndexOf('.');
				if (index > 6)
					rnd = rnd.Substring(0, index);
				return pid + '_' + rnd;
			}
			return System.IO.Path.GetRandomFileName();
		}
		void tidyUp(string path)
		{
			HashSet<int> hash = null;
			// Any subdirectory whose name has digits before an underscore is deleted when no
			// running process has that ID; the process list is read once, on the first such name,
			// and a failure on one directory is ignored.
			foreach (string dir in Directory.GetDirectories(path))
			{
				string name = System.IO.Path.GetFileName(dir);
				int index = name.IndexOf('_');
				if (index > 0)
				{
					int pid = 0;
					if (int.TryParse(name.Substring(0, index), out pid))
					{
						try
						{
							if (hash == null)
							{
								HashSet<int> ids = new HashSet<int>();
								foreach (Process proc in Process.GetProcesses())
									ids.Add(proc.Id);
								hash = ids;
							}
							if (!hash.Contains(pid))
								Directory.Delete(dir, true);
						}
						catch
						{
						}
					}
				}
			}
		}
		void callback(object state)
		{
			try
			{
				Directory.Delete(_path, true);
				// The state array holds the timer itself, stored there after the timer is built,
				// so the callback can dispose the timer that fired it.
				Timer timer = (Timer)((object[])state)[0];
				if (timer != null)
					timer.Dispose();
			}
			catch
			{
			}
		}
		// from IDisposable
		public void Dispose()
		{
			// Unlocking first releases any handle this object holds on the directory before the
			// delete is tried.
			Unlock();
			if (_path != null)
				try
				{
					Directory.Delete(_path, true);
				}
				catch (Exception e)
				{
					// A directory that is already gone counts as deleted; other failures get one
					// timed retry only when AllowsDelay is set and are otherwise ignored.
					if (!(e is DirectoryNotFoundException))
						if (_allowsDelay)
						{
							object[] s = new object[1];
							Timer t = new Timer(callback, s, 10000, -1);
							s[0] = t;
						}
				}
			GC.SuppressFinalize(this);
		}
		// destructor
		~TempDirectory()
		{
			Dispose();
		}
		/// <summary>
		/// Allow extra time for management of temporary directories.
		/// </summary>
		public bool AllowsDelay
		{
			get { return _allowsDelay; }
			set { _allowsDelay = value; }
		}
		/// <summary>
		/// Path.
		/// </summary>
		public string Path
		{
			get { return _path; }
		}
		/// <summary>
		/// Lock inner directory.
		/// </summary>
		[SecuritySafeCritical]
		public void Lock()
		{
			// Calling Lock again while locked does nothing; the handle stays open until Unlock or
			// Dispose.
			if (_handle != null)
				return;
			_handle = SafePInvoke.CreateFile(
				_path,
				0x20000000 | 0x100000,
				1 | 2,				  		
				IntPtr.Zero,
				3,
				0x2000000,
				IntPtr.Zero
			);
			// Win32Exception with no arguments takes the last Win32 error, which records why the
			// directory could not be opened.
			if (_handle == null || _handle.IsInvalid)
				throw PDFException.Create("Failed to lock temporary directory '" + _path + "'.", new Win32Exception());
		}
		/// <summary>
		/// Unlock inner directory.
		/// </summary>
		[SecuritySafeCritical]
		public void Unlock()
		{
			if (_handle != null)
			{
				_handle.Dispose();
				_handle = null;
			}
		}
		// variables
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _path;
		/// <summary>
		/// Consulted only when Dispose fails to delete the directory.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _allowsDelay;
		/// <summary>
		/// Set by Lock and cleared by Unlock.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private SafeFileHandle _handle;
	}
}
