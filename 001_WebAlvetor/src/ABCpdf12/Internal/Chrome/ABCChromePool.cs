/*
 * Keeps one shared pool of Chrome engine workers and finds the engine executable on disk. Callers
 * get a worker from GetWorker, which reuses a compatible worker with spare capacity, drops failed
 * idle ones, makes a new one while under the process limit, and otherwise sleeps and retries; the
 * worker list and process-start settings are made on first use through StartPool and AddRef. A
 * timer runs CheckForIdleWorkers to shut down unreferenced workers past the idle timeout.
 * TerminateWorkers shuts workers down on request and releases the pool once its reference count
 * and worker list are both empty.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Security;
using System.Security.Permissions;
using System.Text;
using System.Threading;
using WebAlvetor.TaskGarden.Core;
using WebAlvetor.Win32;

namespace WebAlvetor.ABCpdf12.Internal.Chrome {
	using WebAlvetor.TaskGarden.Launcher;

	internal sealed class ABCChromePool
	{
		/// <summary>
		/// Engine paths are cached per engine type; FindChromePath throws when nothing is found, so
		/// a null entry stays null and the search runs again on the next call.
		/// </summary>
		private static string m_pChromePath65;
		private static string m_pChromePath86;
		/// <summary>
		/// Shared by every process start and created lazily in StartProcess.
		/// </summary>
		private static BasicFormatterCache m_pFormatterCache;
		private List<ABCChromeWorker> m_pWorkerList;
		private int m_pMaxProcesses;
		/// <summary>
		/// Milliseconds; a negative value means no idle timeout and no timer. m_pTimeout holds the
		/// same span in Stopwatch ticks, or -1 when disabled or not convertible.
		/// </summary>
		private long m_pIdleTimeout;
		private long m_pTimeout;
		private Timer m_pPoolTimer;
		/// <summary>
		/// Counts timer ticks that found the pool empty; at 100 the timer disposes itself.
		/// </summary>
		private int m_pPoolTimerCountToNextAction;
		/// <summary>
		/// While above zero, TerminateWorkers keeps an empty pool alive.
		/// </summary>
		private int m_pPoolRefCount;
		private ExtendedProcessSettings m_pExtendedProces;

		private ABCChromePool() {
			// GetWorker throws when this preference gives zero or less.
			m_pMaxProcesses = NSettings.GetPrefInt(ae.amy(-1439085016));
			m_pIdleTimeout = 600000L; // default timeout for idle process cleanup
			m_pTimeout = ConvertIdleTimeout(m_pIdleTimeout);
		}

		/// <summary>
		/// The constructor is private, so this is the only pool.
		/// </summary>
		public static readonly ABCChromePool Instance = new ABCChromePool();

		public static string GetABCChromePath(EngineType type) {
			if (type == EngineType.Chrome86) {
				if (m_pChromePath86 == null) m_pChromePath86 = FindChromePath(type);
				return m_pChromePath86;
			} else if (type == EngineType.Chrome65) {
				if (m_pChromePath65 == null) m_pChromePath65 = FindChromePath(type);
				return m_pChromePath65;
			} else {
				throw new Exception(ae.amy(-1439084978));
			}
		}

		/// <summary>
		/// Each engine type has its own executable and folder name; every candidate path is
		/// collected, and the list is put into the exception text only when a preference is
		/// nonzero.
		/// </summary>
		private static string FindChromePath(EngineType type) {
			string foundPath;
			string assemblyPath = GetAssemblyPath();
			List<string> testedPaths = new List<string>();
			if (type == EngineType.Chrome65) {
				foundPath = SearchChromePath(type, ae.amy(-1439084949), ae.amy(-1439086203), assemblyPath, GetTestPath(), testedPaths);
			} else if (type == EngineType.Chrome86) {
				foundPath = SearchChromePath(type, ae.amy(-1439086157), ae.amy(-1439086163), assemblyPath, GetTestPath(), testedPaths);
			} else {
				throw new Exception(ae.amy(-1439084978));
			}

			if (foundPath != null) return foundPath;

			// not found - return exception with list of tested paths
			String pathList;
			if (NSettings.GetPrefInt(ae.amy(-1439086117)) != 0) {
				pathList = ae.amy(-1439086085) + String.Join(ae.amy(-1438963104), testedPaths) + ae.amy(-1438944102);
			} else {
				pathList = string.Empty;
			}
			throw PDFException.Create(ae.amy(-1439086103) + pathList);
		}

		/// <summary>
		/// The pool locks on itself; GetWorker and CheckForIdleWorkers lock a worker only while
		/// holding this lock, so the order is always pool, then worker.
		/// </summary>
		private Object LockObject() { return this; }

		public int MaxProcesses {
			get { return m_pMaxProcesses; }
			// The setter does not take the pool lock; GetWorker reads the value once per attempt.
			set { Interlocked.Exchange(ref m_pMaxProcesses, value); }
		}

		public bool PoolHasStarted {
			get { lock (LockObject()) return m_pWorkerList != null; }
		}

		/// <summary>
		/// Sums each worker's MaxProcesses, so this is process capacity, not the number of workers:
		/// two workers allowing 2 and 3 give 5.
		/// </summary>
		public int WorkerCount {
			get {
				lock (LockObject()) {
					if (m_pWorkerList == null) return 0;
					int result = 0;
					foreach (var worker in m_pWorkerList) result += worker.MaxProcesses;
					return result;
				}
			}
		}

		private long? GetIdleTimeout() {
			if (m_pIdleTimeout < 0) return null;
			return m_pIdleTimeout;
		}

		/// <summary>
		/// Null is stored as -1, disabling the timeout. A running timer is disposed, one idle check
		/// runs at once under the new timeout, and unless that check cleared the field a new timer
		/// is made with the new period, or none if the timeout is negative.
		/// </summary>
		private void SetIdleTimeout(long? value) {
			// "value" is milliseconds, "m_pTimeout" is "Stopwatch" ticks
			m_pIdleTimeout = value.GetValueOrDefault(-1);
			m_pTimeout = ConvertIdleTimeout(m_pIdleTimeout);
			lock (LockObject()) {
				if (m_pPoolTimer != null) {
					m_pPoolTimer.Dispose();
					CheckForIdleWorkers(null);
				}
				if (m_pPoolTimer != null) {
					m_pPoolTimer = null;
					if (m_pIdleTimeout >= 0) m_pPoolTimer = new Timer(CheckForIdleWorkers, null, m_pIdleTimeout, m_pIdleTimeout);
				}
			}
		}

		/// <summary>
		/// Increments the reference count first. Returns false, keeping the increment, when the
		/// pool already exists; returns true when it made the list. The finally block undoes the
		/// increment and disposes the copied settings only when an exception escaped before the
		/// list was made.
		/// </summary>
		public bool AddRef(HtmlManagedOptions settings) {
			lock (LockObject()) {
				Interlocked.Increment(ref m_pPoolRefCount);
				try {
					if (m_pWorkerList != null) return false;
					if (settings != null) {
						this.m_pExtendedProces = new ExtendedProcessSettings(settings);
						SetIdleTimeout(settings.PoolIdleTimeout);
					} else {
						SetIdleTimeout(600000L);
					}
					m_pWorkerList = new List<ABCChromeWorker>();
				} finally {
					if (m_pWorkerList == null) {
						if (this.m_pExtendedProces != null) {
							this.m_pExtendedProces.Dispose();
							this.m_pExtendedProces = null;
						}
						Interlocked.Decrement(ref m_pPoolRefCount);
					}
				}
			}
			return true;
		}

		public void DecRef() {
			Interlocked.Decrement(ref m_pPoolRefCount);
		}

		/// <summary>
		/// AddRef followed by DecRef leaves the count unchanged; this only makes sure the list
		/// exists and reports whether this call made it.
		/// </summary>
		public static bool StartPool(HtmlManagedOptions settings) {
			bool needsShutdown = Instance.AddRef(settings);
			Instance.DecRef();
			return needsShutdown;
		}

		/// <summary>
		/// WaitForIdle skips shutdown and only tries cleanup; other states shut every worker down,
		/// forcing only for TaskState.All. The list is walked from the end so RemoveAt does not
		/// shift unvisited entries, and the result is the summed MaxProcesses of removed workers.
		/// Unfinished workers stay listed.
		/// </summary>
		public static int TerminateWorkers(TaskState state) {
			var pPool = Instance;
			int nShutdownCount = 0;
			lock (pPool.LockObject()) {
				if (pPool.m_pWorkerList == null) return nShutdownCount;
				// shut workers down
				if (state != TaskState.WaitForIdle) {
					int nTaskCount = pPool.m_pWorkerList.Count;
					while (nTaskCount > 0) {
						nTaskCount--;
						var worker = pPool.m_pWorkerList[nTaskCount];
						int nMaxProcesses = worker.MaxProcesses;
						worker.Shutdown(state == TaskState.All);
						if (worker.IsFinished) {
							pPool.m_pWorkerList.RemoveAt(nTaskCount);
							nShutdownCount += nMaxProcesses;
						}
					}
				}

				// check whether pool can be cleaned up
				if (pPool.m_pPoolRefCount <= 0 && pPool.m_pWorkerList.Count <= 0) {
					// The count may have dropped below zero through extra DecRef calls; it
					// restarts at zero.
					pPool.m_pPoolRefCount = 0;
					if (pPool.m_pExtendedProces != null) {
						pPool.m_pExtendedProces.Dispose();
						pPool.m_pExtendedProces = null;
					}
					pPool.m_pWorkerList = null;
				}

				return nShutdownCount;
			}
		}

		/// <summary>
		/// Timer callback. Only unreferenced workers are checked, and one is shut down when idle
		/// longer than m_pTimeout or not IsOK. With Stopwatch.Frequency 10,000,000 and the default
		/// 600000 ms, m_pTimeout is 6,000,000,000 ticks.
		/// </summary>
		private void CheckForIdleWorkers(object state) {
			lock (LockObject()) {
				if (m_pWorkerList == null || m_pWorkerList.Count <= 0) {
					// eventually stop timer
					if (m_pPoolTimer != null) {
						if (++m_pPoolTimerCountToNextAction >= 100) {
							m_pPoolTimerCountToNextAction = 0;
							m_pPoolTimer.Dispose();
							m_pPoolTimer = null;
						}
					}
					return;
				}
				// A check that finds workers restarts the empty-tick count.
				m_pPoolTimerCountToNextAction = 0;
				long timestamp = Stopwatch.GetTimestamp();
				int index = m_pWorkerList.Count;
				while (index > 0) {
					index--;
					var worker = m_pWorkerList[index];
					lock (worker) {
						if (worker.RefCount <= 0) {
							if ((m_pTimeout >= 0 && (timestamp - worker.AccessTime) > m_pTimeout) || !worker.IsOK) {
								worker.Shutdown(true);
								if (worker.IsFinished) {
									m_pWorkerList.RemoveAt(index);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Loops until a worker is obtained; the pool lock is released during the 200 ms sleep so
		/// other threads can release or remove workers.
		/// </summary>
		public ABCChromeWorkerReference GetWorker(NHtmlOptions options, HtmlManagedOptions managedOptions) {
			while (true) {
				lock (LockObject()) {
					ABCChromeWorkerReference availableWorker = null;
					int index = (m_pWorkerList == null) ? 0 : m_pWorkerList.Count;

					// find useable workers
					while (index > 0) {
						index--;
						var worker = m_pWorkerList[index];
						lock (worker) {
							// Failed idle workers are dropped during the search and never
							// returned.
							if (worker.RefCount <= 0 && !worker.IsOK) {
								worker.Shutdown(true);
								if (worker.IsFinished) {
									m_pWorkerList.RemoveAt(index);
								}
								continue;
							}
							if (worker.IsCompatible(options, managedOptions) && worker.RefCount < worker.MaxProcesses) {
								availableWorker = new ABCChromeWorkerReference(worker);
								break;
							}
						}
					}


					// else create a new worker - within limit
					if (availableWorker == null) {
						int nMaxProcesses = m_pMaxProcesses;
						if (nMaxProcesses <= 0) throw PDFException.Create(ae.amy(-1439086327));
						if (m_pWorkerList == null) {
							// Monitor locks are reentrant, so AddRef can take the pool lock again
							// here.
							StartPool(managedOptions);
						}
						// The first worker is always allowed. With a limit of 2, a new worker is
						// made while the list holds 0 or 1; with 2 the caller waits.
						if (m_pWorkerList.Count <= 0 || m_pWorkerList.Count + 1 <= nMaxProcesses) {
							var newWorker = new ABCChromeWorker(options, managedOptions) {
								CEFLogSeverity = (HtmlErrorLevel)NSettings.GetPrefInt(ae.amy(-1439086245))
							};
							m_pWorkerList.Add(newWorker);
							// Restarts the timer if it stopped itself while the pool was empty.
							if (m_pPoolTimer == null && m_pIdleTimeout >= 0)
								m_pPoolTimer = new Timer(CheckForIdleWorkers, null, m_pIdleTimeout, m_pIdleTimeout);
							availableWorker = new ABCChromeWorkerReference(newWorker);
						}
					}

					// return new instance of worker
					if (availableWorker != null)
						return availableWorker;
				}
				Thread.Sleep(200);
			}
		}

		/// <summary>
		/// The file check is skipped when a preference is nonzero. Stored credentials are applied,
		/// NeedsService decides from the user name whether to start through a service, and a null
		/// process becomes an exception.
		/// </summary>
		public IProcess StartProcess(string executablePath, string args) {
			// check path exists
			if (NSettings.GetPrefInt(ae.amy(-1439086210)) == 0)
				FileChecker.CheckFile(executablePath, 0, 0, 0, 5000, ae.amy(-1439086434), -1);

			var starter = new ProcessStarter(executablePath) {
				Args = args,
				RedirectStandardError = true
			};
			if (this.m_pExtendedProces != null) {
				starter.Domain = this.m_pExtendedProces.Domain;
				starter.UserName = this.m_pExtendedProces.UserName;
				starter.Password = this.m_pExtendedProces.Password; // just a reference not a copy
				starter.LoadUserProfile = this.m_pExtendedProces.LoadUserProfile;
			}
			var useService = ProcessStarter.NeedsService(starter.UserName);
			if (m_pFormatterCache == null) BasicFormatterCache.SetNewCache(ref m_pFormatterCache);
			var process = starter.Start(ServiceCore.NewFormatter(m_pFormatterCache), useService);
			if (process == null) throw new Exception(ae.amy(-1439086456));
			return process;
		}

		[SecuritySafeCritical]
		[FileIOPermission(SecurityAction.Assert, AllFiles = FileIOPermissionAccess.PathDiscovery)]
		private static string GetAssemblyPath() {
			// Uses the local path of the code base when a file exists there, else
			// Assembly.Location.
			var assembly = Assembly.GetAssembly(typeof(ABCChromePool));
			Uri codeBase = new Uri(assembly.EscapedCodeBase);
			if (!FileUtils.FileExists(codeBase.LocalPath)) return assembly.Location;
			return codeBase.LocalPath;
		}

		private static string GetFullPath(string path) {
			// Null or empty paths pass through unchanged.
			if (string.IsNullOrEmpty(path)) return path;
			return XPath.GetFullPath(path);
		}

		private static string GetTestPath() {
			return GetFullPath(NSettings.GetPrefString(ae.amy(-1439086421)));
		}

		// static - takes a preference timeout and converts to Stopwatch time in ticks
		private static long ConvertIdleTimeout(long timeout) {
			if (timeout >= 0) {
				// Integer math when timeout * Frequency cannot overflow: at 10,000,000 Hz the
				// bound is about 922,337,203,685 ms, and 600000 gives 6,000,000,000 ticks.
				if (timeout <= long.MaxValue / Stopwatch.Frequency)
					return timeout * Stopwatch.Frequency / 1000;
				// Otherwise double math is used while the result stays within long range; negative
				// or larger values give -1, which turns off the idle comparison.
				if (Stopwatch.Frequency <= 1000 || timeout <= 9.223372036854776E+18 * 1000 / Stopwatch.Frequency)
					return (long)(timeout * (double)Stopwatch.Frequency / 1000);
			}
			return -1;
		}

		[SecuritySafeCritical]
		[FileIOPermission(SecurityAction.Assert, AllFiles = FileIOPermissionAccess.PathDiscovery)]
		private static string SearchChromePath(EngineType type, string executableName, string folderName, string assemblyPath, string testPath, List<string> testedPaths) {
			string locationString;
			int locationIndex = 0;
			string locationData = null;
			StringBuilder folderBuffer = null;

			// check various places for engine
			int passIndex = 0;
			while (true) {
				bool finalPass = false;
				switch (passIndex) {
					// check among user preferences
					case 0:
						if (type == EngineType.Chrome86) {
							var s = NSettings.GetPrefString(ae.amy(-1439086376));
							if (string.IsNullOrWhiteSpace(s)) s = NSettings.GetPrefString(ae.amy(-1439086337)); // conserve Chromium65 value
							locationString = GetFullPath(s);
						} else {
							locationString = GetFullPath(NSettings.GetPrefString(ae.amy(-1439086572)));
						}
						break;
					// check application path
					case 1:
						locationString = System.IO.Path.GetDirectoryName(assemblyPath);
						break;
					// check test path
					case 2:
						// Combine with one element just returns that element.
						locationString = String.IsNullOrEmpty(testPath) ? null : System.IO.Path.Combine(new string[] { testPath });
						break;
					// check current directory
					case 3:
						locationString = Environment.CurrentDirectory;
						break;
					// check system path
					case 4:
						// The same buffer is reused by passes 4 and 5.
						locationString = SafePInvoke.SHGetFolderPath(SafePInvoke.CSIDL.SystemX86, System.IntPtr.Zero, ref folderBuffer);
						break;
					// check windows path
					case 5:
						locationString = SafePInvoke.SHGetFolderPath(SafePInvoke.CSIDL.Windows, System.IntPtr.Zero, ref folderBuffer);
						break;
					// check web default directories
					case 6:
						locationString = null;
						// find project root folder
						for (DirectoryInfo dirInfo = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dirInfo != null; dirInfo = dirInfo.Parent) {
							if (System.IO.Directory.Exists(System.IO.Path.Combine(dirInfo.FullName, ae.amy(-1439086581)))) {
								locationString = System.IO.Path.GetFullPath(System.IO.Path.Combine(dirInfo.FullName, ae.amy(-1439086554)));
								break;
							}
						}
						break;
					// check environment path
					case 7:
						locationString = null;
						// finalPass is reset on every pass and set only here, so only this first
						// entry is expanded to a full path. locationIndex points past the
						// separator for the later passes.
						locationData = SafeUtils.GetEnvironmentVariable(ae.amy(-1439086503));
						if (locationData != null) {
							locationIndex = locationData.IndexOf(System.IO.Path.PathSeparator);
							if (locationIndex < 0) {
								locationIndex = locationData.Length;
								locationString = locationData;
							} else {
								locationString = locationData.Substring(0, locationIndex);
								locationIndex++;
							}
							finalPass = true;
						}
						break;
					default:
						// For "a;b", pass 7 takes "a" with index 2, this branch takes "b" with
						// index 3, and the next pass returns null. Empty entries are skipped by
						// the check below.
						if (locationData == null || locationIndex >= locationData.Length) return null;
						int endIndex = locationData.IndexOf(System.IO.Path.PathSeparator, locationIndex);
						if (endIndex < 0) {
							locationString = locationData.Substring(locationIndex);
							locationIndex = locationData.Length;
						} else {
							locationString = locationData.Substring(locationIndex, endIndex - locationIndex);
							locationIndex = endIndex + 1;
						}
						break;
				}
				if (!string.IsNullOrEmpty(locationString)) {
					if (finalPass)
						locationString = GetFullPath(locationString);

					locationString = System.IO.Path.Combine(locationString, folderName);
					string fullPath = System.IO.Path.Combine(locationString, executableName);
					if (testedPaths != null) testedPaths.Add(fullPath);
					if (FileUtils.FileExists(fullPath)) return fullPath;
				}
				passIndex++;
			}
		}

		/// <summary>
		/// Copies the process-start credentials; the password is copied so disposing it leaves the
		/// caller's SecureString alone. Dispose releases only the password.
		/// </summary>
		private sealed class ExtendedProcessSettings : IDisposable {
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public string UserName;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public string Domain;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public System.Security.SecureString Password;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public bool LoadUserProfile;

			public ExtendedProcessSettings(HtmlManagedOptions opt) {
				UserName = opt.ProcessStartUserName;
				Domain = opt.ProcessStartDomain;
				if (opt.ProcessStartPassword != null) Password = opt.ProcessStartPassword.Copy();
				LoadUserProfile = opt.ProcessStartLoadUserProfile;
			}

			public void Dispose() {
				if (Password != null) Password.Dispose();
			}
		}
	}
}
