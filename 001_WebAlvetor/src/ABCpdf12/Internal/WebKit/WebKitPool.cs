using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Microsoft.Win32;
using WebAlvetor.ABCpdf12.Internal.FireShield;
using WebAlvetor.ABCpdf12.Internal;


	namespace WebAlvetor.ABCpdf12.Internal.WebKit {

		
		/// <summary>
		/// Pool one or more WebKitWorkers available for conversion.
		/// </summary>
		internal class WebKitPool
		{
			private static readonly object s_lock = new object();
			/// <summary>
			/// Single shared pool; all state below is guarded by the one static lock.
			/// </summary>
			public static readonly WebKitPool Instance = new WebKitPool();

			private bool m_hasStarted;
			private int m_maxProcesses;
			private Dictionary<WebKitWorker, FireShieldProcess> m_workers = new Dictionary<WebKitWorker,FireShieldProcess>();

			private WebKitPool() {
				// The process limit is read once at construction; later changes go through
				// MaxProcesses.
				m_maxProcesses = NSettings.GetPrefInt("WebKit.MaxProcesses");
			}

			/// <summary>
			/// Indicates if the worker pool has started.
			/// </summary>
			public bool PoolHasStarted {
				get { 
					lock(s_lock) {
						return m_hasStarted;
					}
				}
			}

            /// <summary>
            /// Starts the worker pool.
            /// </summary>
            public static bool StartPool() {
                // Always reports success; the pool actually starts on the first GetWorker call.
                return true;
            }

            /// <summary>
            /// Maximum number of WebKit instances that can be created, regardless of the calling thread.
            /// </summary>
            public int MaxProcesses {
				get { return m_maxProcesses; }
				// The getter reads without the lock, so a value set here may be seen by GetWorker
				// only on its next check.
				set { Interlocked.Exchange(ref m_maxProcesses, value); }
			}

			/// <summary>
			/// Retrieves an available worker process.
			///	This method will block while waiting for a free worker.
			/// </summary>
			/// <returns>The <code>WebKitWorker</code>.</returns>
			public WebKitWorker GetWorker(NHtmlOptions autoOptions, HtmlManagedOptions managedOptions, HtmlFireShieldOptions fireShieldOptions) {
				// Blocks with no timeout, polling every 200 ms until the worker count drops below
				// MaxProcesses; a limit of zero or less blocks forever.
				while (true) {
					lock (s_lock) {
						if (m_workers.Count < m_maxProcesses) {
							WebKitWorker worker = new WebKitWorker(autoOptions, managedOptions, fireShieldOptions);
							// A worker is counted against the limit as soon as it is created,
							// before it has a process; RegisterProcess fills the process in later.
							m_workers.Add(worker, null);
							m_hasStarted = true;
							return worker;
						}
					}
					// limit the number of available workers but allow the renderer to queue them if there are no more available
					Thread.Sleep(200);
				}
			}

			public int WorkerCount {
				get {
					lock (s_lock) {
						return (m_workers == null) ? 0 : m_workers.Count;
					}
				}
			}

			public void RegisterProcess(WebKitWorker worker) {
				lock (s_lock) {
					if (m_workers.ContainsKey(worker)) {
						// Workers already deregistered are ignored, so a late registration cannot
						// re-add them to the pool.
						m_workers[worker] = worker.Process;
					}
				}
			}

			/// <summary>
			/// Removes a <code>WebKitWorker</code> from the pool.
			/// </summary>
			/// <param name="worker">The <code>WebKitWorker</code> to remove.</param>
			/// <returns><code>True</code> if the object was removed.  The object
			///		was not a member of the pool if the result is <code>False</code>.</returns>
			public bool Deregister(WebKitWorker worker) {
				try
				{
					FireShieldProcess process = null;
					bool removed = false;
					lock (s_lock) {
						if (m_workers.ContainsKey(worker)) {
							try
							{
								process = m_workers[worker];
								// Removed before termination so the slot frees up even if
								// Terminate fails; Terminate swallows its own errors anyway.
								m_workers.Remove(worker);
								removed = true;
							}
							catch
							{
								/* suppress exceptions */
							}
						}
					}
					if (removed) {
						Terminate(process);
						return true;
					}
				}
				catch
				{
					/* suppress exceptions */
				}

				return false;
			}

			/// <summary>
			/// Terminates all worker processes currently being managed.
			/// </summary>
			/// <returns>The number of processes terminated.</returns>
			public static int TerminateWorkers() {
				int terminateCount = 0;

				lock(s_lock) {
					// Processes are terminated but entries stay in the dictionary, so the worker
					// count is unchanged afterwards.
					foreach(KeyValuePair<WebKitWorker,FireShieldProcess> kvp in Instance.m_workers) {
						Terminate(kvp.Value);
						terminateCount++;
					}
				}

				return terminateCount;
			}

			public static void Terminate(FireShieldProcess process) {
				if (process != null) {
					try {
						if (process.IsAlive) {
							int tries = 0;
							// Waits up to about 2 seconds (10 tries of 200 ms) for the process to
							// exit on its own before forcing it with exit code 1.
							while (process.IsAlive) {
								if (tries >= 10) {
									try {
										process.Terminate(1u);
										break;
									}
									catch {
										/* suppress exceptions */
									}
								}
								Thread.Sleep(200);
								tries++;
							}
						}
					}
					catch {
						/* suppress exceptions */
					}
				}
			}

            private static string m_webKitFullPath;

            public static string GetWkHtmlToPdfPath()
            {
                // The null check and assignment are unlocked, so two threads may both search; both
                // store the same kind of result and the last write wins.
                if( null == m_webKitFullPath )
                {
                    // Don't lock before calling this function, as it might call other
                    // code that requires a lock, and the locks must be obtained in a
                    // predefined order to avoid deadlock
                    string fullPath = findWebKitFullPath();
                    // The barrier keeps the full computation ordered before publishing the field
                    // to other threads.
                    Thread.MemoryBarrier();
                    m_webKitFullPath = fullPath;
                }
                return m_webKitFullPath;
            }

            private static string m_fireShieldFullPath;

            public static string GetFireShieldDllPath()
            {
                if( null == m_fireShieldFullPath )
                {
                    // Don't lock before calling this function, as it might call other
                    // code that requires a lock, and the locks must be obtained in a
                    // predefined order to avoid deadlock
                    string fullPath = @System.IO.Path.Combine(@System.IO.Path.GetDirectoryName(findWebKitFullPath()), "wk12_32.dll");
                    Thread.MemoryBarrier();
                    m_fireShieldFullPath = fullPath;
                }
                return m_fireShieldFullPath;
            }

			[System.Security.SecuritySafeCritical]
			[System.Security.Permissions.FileIOPermission(System.Security.Permissions.SecurityAction.Assert, AllFiles = System.Security.Permissions.FileIOPermissionAccess.PathDiscovery)]
			private static string getCurrentAssemblyCodeBase() {
				System.Reflection.Assembly current = System.Reflection.Assembly.GetAssembly(typeof(WebKitPool));
				Uri codeBaseUri = new Uri(current.EscapedCodeBase);
				// Prefers the code base path when that file exists, since Location can point
				// elsewhere.
				return (FileUtils.FileExists(codeBaseUri.LocalPath)) ? codeBaseUri.LocalPath : current.Location;
			}

        private static string findWebKitFullPath()
        {
            string searchForFile = getCurrentAssemblyCodeBase();
            List<string> triedCache = new List<string>();

            // Don't lock before calling this function, as it might call other
            // code that requires a lock, and the locks must be obtained in a
            // predefined order to avoid deadlock
            string hintPath = getFullPath(NSettings.GetPrefString("WebKit.FullPath"));
            string fullPath = findFullPath(
                "wkhtmltopdf.exe",
                "Lib",
                searchForFile,
                hintPath,
                triedCache);

            if (fullPath == null)
            {
                // The list of tried locations is shown only when WebKit.Debug is non-zero.
                string triedPaths = (NSettings.GetPrefInt("WebKit.Debug") == 0) ?
                    string.Empty : " Tried: [" + string.Join(", ", triedCache) + "]";
                throw PDFException.Create("Can't find the HTML engine." + triedPaths);
            }
            return fullPath;
        }

        /// <summary>
		/// Expands a configured path to a full path. Null or empty values are returned unchanged.
		/// </summary>
		private static string getFullPath(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            return XPath.GetFullPath(value);
        }

        /// <summary>
        /// Find the full path to a file by trying a sequence of candidate folders, each combined
        /// with the sub folder and the file name.
        /// </summary>
        /// <param name="fileName">Name of the required file.</param>
        /// <param name="subFolder">Sub folder of each candidate folder that holds the file.</param>
        /// <param name="searchForFile">A file whose folder is one of the candidates.</param>
        /// <param name="hintPath">Optional folder where the file might be.</param>
        /// <param name="triedPaths">Optional list that is updated with all locations tried.</param>
        /// <returns>The path to the file or null.</returns>
        [System.Security.SecuritySafeCritical]
	    [System.Security.Permissions.FileIOPermission(System.Security.Permissions.SecurityAction.Assert, AllFiles = System.Security.Permissions.FileIOPermissionAccess.PathDiscovery)] 
        private static string findFullPath(string fileName, string subFolder, string searchForFile,
            string hintPath, List<string> triedPaths)
        {
            StringBuilder buffer = null;
            string searchPath = null;
            int searchIndex = 0;

            // Candidates in order: configured sub path, assembly folder, hint path, current
            // directory, x86 system folder, Windows folder, a builds/dotnet folder found by
            // walking up from the base directory, then each PATH entry. Each gets subFolder and
            // fileName appended, and the first existing file wins.
            for (int step = 0; ; step++) {
                bool tryingEnvironmentVariable = false;
                string folder;
                switch (step) {
                    case 0:
                        folder = getFullPath(NSettings.GetPrefString("WebKit.SubPath"));
                        break;
                    case 1:
                        folder = Path.GetDirectoryName(searchForFile);
                        break;
                    case 2:
                        folder = string.IsNullOrEmpty(hintPath) ? null : Path.Combine(hintPath);
                        break;
                    case 3:
                        folder = Environment.CurrentDirectory;
                        break;
                    case 4:
                        folder = SafePInvoke.SHGetFolderPath(SafePInvoke.CSIDL.SystemX86, IntPtr.Zero, ref buffer);
                        break;
                    case 5:
                        folder = SafePInvoke.SHGetFolderPath(SafePInvoke.CSIDL.Windows, IntPtr.Zero, ref buffer);
                        break;
                    case 6:
                        folder = null;
                        for (DirectoryInfo di = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); di != null; di = di.Parent)
                        {
                            if (Directory.Exists(Path.Combine(di.FullName, @"builds/dotnet")))
                            {
                                string subpath = @"builds/dotnet/ABCpdfApi";
                                folder = Path.GetFullPath(Path.Combine(di.FullName, subpath));
                                break;
                            }
                        }
                        break;
                    case 7:
                        folder = null;
                        searchPath = SafeUtils.GetEnvironmentVariable("PATH");
                        if (searchPath != null)
                        {
                            // Only the first PATH entry is taken here; the default case walks the
                            // rest from searchIndex on.
                            searchIndex = searchPath.IndexOf(Path.PathSeparator);
                            if (searchIndex < 0)
                            {
                                searchIndex = searchPath.Length;
                                folder = searchPath;
                            }
                            else
                            {
                                folder = searchPath.Substring(0, searchIndex);
                                searchIndex++;
                            }
                            tryingEnvironmentVariable = true;
                        }
                        break;
                    default:
                        // Ends the search with null once PATH is absent or fully consumed, so the
                        // loop always terminates.
                        if (searchPath == null || searchIndex >= searchPath.Length)
                            return null;
                        // Empty entries, such as those from two adjacent separators, give an empty
                        // folder and are skipped below.
                        int istop = searchPath.IndexOf(Path.PathSeparator, searchIndex);
                        if (istop < 0) {
                            folder = searchPath.Substring(searchIndex);
                            searchIndex = searchPath.Length;
                        } else {
                            folder = searchPath.Substring(searchIndex, istop - searchIndex);
                            searchIndex = istop + 1;
                        }
                        break;
                }

                if (!string.IsNullOrEmpty(folder)) {
                    if (tryingEnvironmentVariable)
                        folder = getFullPath(folder);
                    folder = Path.Combine(folder, subFolder);
                    string current = Path.Combine(folder, fileName);

                    if (triedPaths != null) {
                        triedPaths.Add(current);
                    }

                    if (FileUtils.FileExists(current))
                        return current;
                }
            }
        }

        [System.Security.SecuritySafeCritical]
        [System.Security.Permissions.RegistryPermission(System.Security.Permissions.SecurityAction.Assert, Read="Computer\\HKEY_LOCAL_MACHINE\\SOFTWARE\\wkhtmltopdf")]
        private static string readRegistryValue(RegistryHive hive, string subKeyName, string valueName)
        {
            try {
                using (RegistryKey baseKey = RegistryKey.OpenBaseKey(hive, RegistryView.Default)) {
                    RegistryKey subKey = (baseKey == null) ? null : baseKey.OpenSubKey(subKeyName);
                    if (subKey != null) {
                        return subKey.GetValue(valueName) as string;
                    }
                }
            }
            catch {
                /* suppress exceptions */
            }
            return string.Empty;
        }
    }
}
