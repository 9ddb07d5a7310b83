/*
 * Keeps a process-wide pool of Chrome-based rendering workers and the executable lookup that
 * launches them. GetWorker hands out references to compatible workers with spare capacity,
 * evicting idle ones or creating new ones up to MaxProcesses, and retries every 200 ms until the
 * request's Timeout passes. A timer (the reaper) periodically shuts down workers that have been
 * idle past the idle timeout or are flagged unhealthy. AddRef/DecRef keep a counter that stops
 * TerminateWorkers from tearing down the pool, which drops the worker list and any stored process
 * credentials. Executable paths are found per engine by probing a fixed sequence of folders and
 * are cached once found.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Security;
using System.Text;
using System.Threading;
using WebAlvetor.TaskGarden.Core;
using SafePInvoke = WebAlvetor.TaskGarden.SafePInvoke;

namespace WebAlvetor.ABCpdf14.Internal.Chrome {
	internal sealed class ABCChromePool {
		/// <summary>
		/// Idle timeout in milliseconds: 600000 ms is ten minutes.
		/// </summary>
		private const long DefaultPoolIdleTimeout = 600000;

		/// <summary>
		/// Created on first use in StartProcess; it supplies a formatter for each started process.
		/// </summary>
		private static BasicFormatterCache s_formatterCache;
		/// <summary>
		/// Null means the pool is not started; PoolHasStarted and TerminateWorkers rely on this.
		/// </summary>
		private List<ABCChromeWorker> m_workers;
		private int m_maxProcesses;
		private long m_idleTimeout;
		/// <summary>
		/// Idle timeout converted to Stopwatch ticks by CalcTickLimit; -1 disables idle eviction in
		/// TimerProc.
		/// </summary>
		private long m_intervalLimit;
		private Timer m_reaper;
		/// <summary>
		/// Counts consecutive reaper ticks that found no workers; after 100 the timer is disposed.
		/// </summary>
		private int m_reaperCount;
		/// <summary>
		/// Count of outstanding AddRef calls; TerminateWorkers only tears down the pool when it is
		/// zero or below.
		/// </summary>
		private int m_inShutDown;
		/// <summary>
		/// Credentials applied to every process started while set; disposed when replaced or when
		/// the pool is torn down.
		/// </summary>
		private ProcessStartUser? m_psu;

		public static readonly ABCChromePool Instance = new ABCChromePool();

		private static readonly Dictionary<HtmlEngine, string> s_chromeEngines = new Dictionary<HtmlEngine, string>();

		/// <summary>
		/// Found paths are cached per engine. GetABCChromePathCore throws when nothing is found, so
		/// failures are never cached and are searched again on the next call. The lock is held
		/// during the search, so concurrent callers for any engine wait.
		/// </summary>
		public static string GetABCChromePath(HtmlEngine chromeEngine) {
			if (chromeEngine == HtmlEngine.AcroBrowser || chromeEngine == HtmlEngine.Gecko || chromeEngine == HtmlEngine.WebKit) {
				throw new Exception("Engine not supported on managed application server");
			}

			string path = null;
			lock (s_chromeEngines) {
				s_chromeEngines.TryGetValue(chromeEngine, out path);
				if (path == null) {
					path = GetABCChromePathCore(chromeEngine); //may initialize COM, so should not be lock(SyncRoot)
					s_chromeEngines[chromeEngine] = path;
				}
			}
			return path;
		}

		/// <summary>
		/// Chooses the executable name and subfolder for each engine and delegates the folder
		/// probing. When nothing is found it throws; if the TryHarderOnChrome preference is
		/// nonzero, the message also lists every candidate path that was tried.
		/// </summary>
		private static string GetABCChromePathCore(HtmlEngine engine) {
			const string kMissingOrInvalidMessage = "Path to ABCChrome is missing or invalid.";
			string abcChromePath;
			string rootPath = GetModulePath();
			var searchedPaths = new List<string>();
			string message = kMissingOrInvalidMessage;

			switch (engine) {
				case HtmlEngine.Chrome65:
					message = kMissingOrInvalidMessage;
					abcChromePath = GetABCChromePath(engine,
						"ABCChrome.exe",
						@"Chrome65Native\64bit",
						rootPath,
						GetPrefChromeEnginePath(),
						searchedPaths
						);
					break;
				case HtmlEngine.Chrome86:
					message = kMissingOrInvalidMessage + " Explicit installation may be required. Visit: https://wkhtmltopdf.org/";
					abcChromePath = GetABCChromePath(engine,
						@"wkhtmltox.exe",
						@"wkhtmltox\bin",
						rootPath,
						GetPrefChromeEnginePath(),
						searchedPaths
						);
					break;
				case HtmlEngine.Chrome117:
					message = kMissingOrInvalidMessage;
					abcChromePath = GetABCChromePath(engine,
						@"chrome.exe",
						@"Chrome117Native\64bit",
						rootPath,
						GetPrefChromeEnginePath(),
						searchedPaths
						);
					break;
				case HtmlEngine.Chrome123:
					message = kMissingOrInvalidMessage;
					abcChromePath = GetABCChromePath(engine,
						@"chrome.exe",
						@"Chrome123Native\64bit",
						rootPath,
						GetPrefChromeEnginePath(),
						searchedPaths
						);
					break;
				case HtmlEngine.Chrome146:
					message = kMissingOrInvalidMessage;
					abcChromePath = GetABCChromePath(engine,
						@"chrome.exe",
						@"ABCChrome146",
						rootPath,
						GetPrefChromeEnginePath(),
						searchedPaths
						);
					break;
				default:
					throw new Exception("Engine not supported on managed application server");
			}
			if (abcChromePath == null) {
				string extra = NSettings.GetPrefInt("TryHarderOnChrome") == 0 ? string.Empty :
					"  Searched these paths:" + string.Join("\r\n", searchedPaths) +
					"\r\n\r\nSee the \"Searching for Chrome and Dependencies\" section of the \"Generating PDFs using a Google Chrome\" documentation for details.";
				throw PDFException.Create(message + extra);
			}
			return abcChromePath;
		}

		internal object SyncRoot { get { return this; } }

		/// <summary>
		/// Reads the process limit from preferences and starts with the default idle timeout.
		/// </summary>
		private ABCChromePool() {
			m_maxProcesses = NSettings.GetPrefInt("MaximumProcesses");
			m_idleTimeout = DefaultPoolIdleTimeout;
			m_intervalLimit = CalcTickLimit(m_idleTimeout);
		}

		public int MaxProcesses {
			get { return m_maxProcesses; }
			set { Interlocked.Exchange(ref m_maxProcesses, value); }
		}

		public bool PoolHasStarted {
			get { lock (SyncRoot) { return m_workers != null; } }
		}

		/// <summary>
		/// Sums each worker's own MaxProcesses, so this is process capacity, not the number of
		/// workers in the list.
		/// </summary>
		public int WorkerCount {
			get {
				lock (SyncRoot) {
					if (m_workers == null) return 0;
					int result = 0;
					foreach (ABCChromeWorker worker in m_workers) result += worker.MaxProcesses;
					return result;
				}
			}
		}

		/// <summary>
		/// A negative stored value means no idle timeout, exposed as null.
		/// </summary>
		private long? IdleTimeout {
			get {
				if (m_idleTimeout < 0) return null;
				return m_idleTimeout;
			}
			// Null stores -1, which disables the timeout. An existing reaper is disposed and
			// TimerProc runs once at once under the lock. If a reaper is still set afterwards, it
			// is replaced by a timer at the new period, or by none when disabled.
			set {
				m_idleTimeout = value.GetValueOrDefault(-1);
				m_intervalLimit = CalcTickLimit(m_idleTimeout);

				lock (SyncRoot) {
					if (m_reaper != null) {
						m_reaper.Dispose();
						TimerProc(null);
					}
					if (m_reaper != null) {
						m_reaper = null;
						if (m_idleTimeout >= 0) {
							m_reaper = new Timer(this.TimerProc, null, m_idleTimeout, m_idleTimeout);
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns false if the pool already exists. Otherwise it stores credentials and the idle
		/// timeout from the options (or the default when options are null) and creates the empty
		/// worker list. The counter is always raised first. The finally block lowers it again, and
		/// releases the credentials, only if the list was not created, i.e. an exception occurred.
		/// </summary>
		public bool AddRef(HtmlManagedOptions managedOptions) {
			lock (SyncRoot) {
				Interlocked.Increment(ref m_inShutDown);
				try {
					if (m_workers != null) {
						return false;
					}
					if (managedOptions != null) {
						m_psu?.Dispose();
						m_psu = new ProcessStartUser(managedOptions);
						this.IdleTimeout = managedOptions.PoolIdleTimeout;
					} else { 
						this.IdleTimeout = DefaultPoolIdleTimeout;
					}
					m_workers = new List<ABCChromeWorker>();
				} finally {
					if (m_workers == null) {
						if (m_psu != null) {
							m_psu.Value.Dispose();
							m_psu = null;
						}
						Interlocked.Decrement(ref m_inShutDown);
					}
				}

			}
			return true;
		}

		public void DecRef() {
			Interlocked.Decrement(ref m_inShutDown);
		}

		/// <summary>
		/// Pairs AddRef with DecRef so that starting the pool does not by itself keep it from being
		/// torn down.
		/// </summary>
		public static bool StartPool(HtmlManagedOptions managedOptions) {
			bool result = Instance.AddRef(managedOptions);
			Instance.DecRef();
			return result;
		}

		/// <summary>
		/// Done skips the shutdown loop and only checks for teardown. All passes true to each
		/// worker's Shutdown. Workers are removed only when IsFinished, and the result sums the
		/// MaxProcesses of the removed workers.
		/// </summary>
		public static int TerminateWorkers(TaskState condition) {
			int result = 0;

			ABCChromePool pool = Instance;
			lock (pool.SyncRoot) {
				if (pool.m_workers == null) return 0;
				if (condition != TaskState.Done) {
					for (int i = pool.m_workers.Count; --i >= 0;) {
						ABCChromeWorker worker = pool.m_workers[i];
						int maxProcesses = worker.MaxProcesses;
						worker.Shutdown(condition == TaskState.All);
						if (worker.IsFinished) {
							pool.m_workers.RemoveAt(i);
							result += maxProcesses;
						}
					}
				}
				if (pool.m_inShutDown <= 0 && pool.m_workers.Count <= 0) { //shut down if the pool is idle
					pool.m_inShutDown = 0; //clear in case of mismatched AddRef/DecRef
					if (pool.m_psu != null) {
						pool.m_psu.Value.Dispose();
						pool.m_psu = null;
					}
						
					pool.m_workers = null;
				}
			}

			return result;
		}

		/// <summary>
		/// Only flags the worker; it is shut down later, once idle, by GetWorker or TimerProc.
		/// </summary>
		public void MarkBadWorker(ABCChromeWorkerReference workerRef) {
			workerRef.Worker.IsBad = true;
		}

		/// <summary>
		/// Only workers with no references are considered. One is shut down if it has been idle
		/// longer than m_intervalLimit, or if it is not OK or is bad, and it leaves the list only
		/// once finished. Iterating from the end keeps indexes valid across RemoveAt.
		/// </summary>
		private void TimerProc(object state) {
			lock (SyncRoot) {
				if (m_workers == null || m_workers.Count <= 0) {
					if (m_reaper != null) {
						if (++m_reaperCount >= 100) {
							m_reaperCount = 0;
							m_reaper.Dispose();
							m_reaper = null;
						}
					}
					return;
				}
				m_reaperCount = 0;
				long timeNow = Stopwatch.GetTimestamp();

				for (int i = m_workers.Count; --i >= 0;) {
					ABCChromeWorker worker = m_workers[i];
					if (worker.RefCount <= 0) {
						if ((m_intervalLimit >= 0 && timeNow - worker.AccessTime > m_intervalLimit) || (!worker.IsOK || worker.IsBad)) {
							worker.Shutdown(true);
							if (worker.IsFinished) {
								m_workers.RemoveAt(i);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// The search runs from the end of the list, and idle unhealthy workers are shut down along
		/// the way. The first compatible worker with RefCount below its MaxProcesses is taken and
		/// its RefCount raised. managedOptions must be non-null when a worker is created, since its
		/// CEFLogSeverity is read.
		/// </summary>
		public ABCChromeWorkerReference GetWorker(NHtmlOptions options, HtmlManagedOptions managedOptions) {
			const string TimeoutMessage = "Could not get a spare worker in the time available";
			DateTime start = DateTime.Now;
			while (true) {
				lock (SyncRoot) {
					ABCChromeWorkerReference workerRef = null;
					if (m_workers != null) {
						for (int i = m_workers.Count; --i >= 0;) {
							ABCChromeWorker spareWorker = m_workers[i];
							if (spareWorker.RefCount <= 0) {
								if (!spareWorker.IsOK || spareWorker.IsBad) {
									spareWorker.Shutdown(true);
									if (spareWorker.IsFinished) {
										m_workers.RemoveAt(i);
									}
									continue;
								}
							}
							if (spareWorker.RefCount < spareWorker.MaxProcesses && spareWorker.IsCompatible(options, managedOptions)) {
								spareWorker.RefCount++;
								workerRef = new ABCChromeWorkerReference(this, spareWorker);
								break;
							}
						}
						// At the limit with nothing usable, the first idle worker that finishes
						// shutting down is removed to free one slot for the creation step below.
						if (workerRef == null && m_workers.Count >= m_maxProcesses) {
							for (int i = 0; i < m_workers.Count; i++) {
								ABCChromeWorker spareWorker = m_workers[i];
								if (spareWorker.RefCount <= 0) {
									spareWorker.Shutdown(true);
									if (spareWorker.IsFinished) {
										m_workers.RemoveAt(i);
										break;
									}
								}
							}
						}
					}
					if (workerRef == null) {
						int maxProcesses = m_maxProcesses;
						if (maxProcesses <= 0) {
							throw PDFException.Create("MaximumProcesses value <= 0");
						}
						// StartPool is called while holding SyncRoot; Monitor locks are
						// re-entrant, so this does not deadlock.
						if (m_workers == null) {
							ABCChromePool.StartPool(managedOptions);
						}
						if (m_workers.Count <= 0 || m_workers.Count + 1 <= maxProcesses) {
							ABCChromeWorker newWorker = new ABCChromeWorker(options, managedOptions);
							newWorker.CEFLogSeverity = (HtmlErrorLevel)managedOptions.CEFLogSeverity;
							m_workers.Add(newWorker);
							// The reaper starts with the first worker after it was disposed or
							// never created.
							if (m_reaper == null) {
								if (m_idleTimeout >= 0) {
									m_reaper = new Timer(this.TimerProc, null, m_idleTimeout, m_idleTimeout);
								}
							}
							newWorker.RefCount++;
							workerRef = new ABCChromeWorkerReference(this, newWorker);
						}
					}
					if (workerRef != null) return workerRef;
				}
				// The lock is released while sleeping so other threads can return workers. Elapsed
				// time is measured from the first attempt, so the total wait is bounded by
				// options.Timeout in milliseconds.
				Thread.Sleep(200);

				DateTime now = DateTime.Now;
				TimeSpan s = now.Subtract(start);
				if (s.TotalMilliseconds > options.Timeout) {
					throw new TimeoutException(TimeoutMessage);
				}
			} //while(true)
		}

		/// <summary>
		/// When TryHarderOnChrome is 0, the executable is checked first with FileChecker. For
		/// engines ordered at or after Chrome65, its .pdb beside it is checked as well. Credentials
		/// come from a single read of m_psu, and whether to start as a service depends on the user
		/// name.
		/// </summary>
		public IProcess StartProcess(HtmlEngine engine, string abcChromePath, string args) {
			if (NSettings.GetPrefInt("TryHarderOnChrome") == 0) {
				const string kCheckSubject = nameof(abcChromePath);
				if (engine >= HtmlEngine.Chrome65) {
					FileChecker.CheckFile(abcChromePath, 146, 0, 12, 0, kCheckSubject, -1);
					FileChecker.CheckFile(Path.ChangeExtension(abcChromePath, "pdb"), 0, 0, 0, 5000, kCheckSubject, -1);
				} else {
					FileChecker.CheckFile(abcChromePath, 0, 0, 0, 5000, kCheckSubject, -1);
				}
			}

			ProcessStarter process = new ProcessStarter(abcChromePath);
			process.Args = args;
			process.RedirectStandardError = true;
			process.Liberate = ComFactory.Instance.Active;

			ProcessStartUser? psu = m_psu;
			if (psu.HasValue) {
				process.Domain = psu.Value.Domain;
				process.UserName = psu.Value.UserName;
				process.Password = psu.Value.Password;
				process.LoadUserProfile = psu.Value.LoadUserProfile;
			}

			bool asService = ProcessStarter.NeedsService(process.UserName);
			if (s_formatterCache == null) {
				BasicFormatterCache.SetNewCache(ref s_formatterCache);
			}
			IProcess result = process.Start(s_formatterCache.NewFormatter(), asService);
			if (result == null) {
				throw new Exception("Couldn't start ABC.Chrome process");
			}
			return result;
		}

		/// <summary>
		/// Prefers the local path of the escaped code base and falls back to Location when that
		/// file does not exist.
		/// </summary>
		private static string GetModulePath() {
			Assembly assembly = Assembly.GetAssembly(typeof(ABCChromePool));
			Uri codeBase = new Uri(assembly.EscapedCodeBase);
			if (!FileUtils.FileExists(codeBase.LocalPath)) {
				return assembly.Location;
			}
			return codeBase.LocalPath;
		}

		private static string GetFullPathOrSame(string path) {
			if (string.IsNullOrEmpty(path)) {
				return path;
			}
			return XPath.GetFullPath(path);
		}

		private static string GetPrefChromeEnginePath() {
			return GetFullPathOrSame(NSettings.GetPrefString("ChromeEnginePath"));
		}

		/// <summary>
		/// Converts milliseconds to Stopwatch ticks without overflow. With a frequency of
		/// 10,000,000, 600000 ms gives 600000 × 10,000,000 / 1000 = 6,000,000,000 ticks. Too-large
		/// values take the floating-point path if the result still fits. Negative or
		/// unrepresentable input gives -1.
		/// </summary>
		private static long CalcTickLimit(long milliseconds) {
			long frequency = Stopwatch.Frequency;
			if (milliseconds >= 0) {
				if (milliseconds <= long.MaxValue / frequency) {
					return milliseconds * frequency / 1000;
				}
				if (frequency <= 1000 || milliseconds <= (long.MaxValue * 1000.0) / frequency) {
					return (long)((double)milliseconds * (double)frequency / 1000.0);
				}
			}
			return -1;
		}

		/// <summary>
		/// Each engine has its own preference key; when that key is blank, the shared ABCChromePath
		/// key is used.
		/// </summary>
		private static string GetEnginePathPref(HtmlEngine engine) {
			string pref;
			switch (engine) {
				case HtmlEngine.Chrome146:
					pref = NSettings.GetPrefString("ABCChrome146Path");
					break;
				case HtmlEngine.Chrome123:
					pref = NSettings.GetPrefString("ABCChrome123Path");
					break;
				case HtmlEngine.Chrome117:
					pref = NSettings.GetPrefString("ABCChrome117Path");
					break;
				case HtmlEngine.Chrome86:
					pref = NSettings.GetPrefString("ABCChrome86Path");
					break;
				default:
					pref = NSettings.GetPrefString("ABCChrome65Path");
					break;
			}
			if (string.IsNullOrWhiteSpace(pref)) {
				pref = NSettings.GetPrefString("ABCChromePath");
			}
			return pref;
		}

		/// <summary>
		/// Walks up from the application base directory to the first ancestor containing a
		/// "packages" folder. It returns packages\ABCChrome under it without checking that this
		/// exists, or null when none is found.
		/// </summary>
		private static string FindPackagesFolder() {
			DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
			while (dir != null) {
				if (Directory.Exists(Path.Combine(dir.FullName, "packages"))) {
					return Path.GetFullPath(Path.Combine(dir.FullName, @"packages\ABCChrome"));
				}
				dir = dir.Parent;
			}
			return null;
		}

		/// <summary>
		/// Each step gives one folder, probed as folder\subFolder\exeName. The order is: engine
		/// preference, module directory, ChromeEnginePath preference, current directory, the
		/// SystemX86 and Windows folders, the packages folder, then each PATH entry in turn. Empty
		/// folders are skipped, and only PATH entries are made into full paths.
		/// </summary>
		private static string GetABCChromePath(HtmlEngine engine, string exeName, string subFolder, string modulePath, string prefPath, List<string> searchedPaths) {
			StringBuilder folderBuffer = null;
			string envPaths = null;
			int envPos = 0;

			for (int step = 0; ; step++) {
				bool normalize = false;
				string folder;
				if (step == 0) {
					folder = GetFullPathOrSame(GetEnginePathPref(engine));
				} else if (step == 1) {
					folder = Path.GetDirectoryName(modulePath);
				} else if (step == 2) {
					folder = string.IsNullOrEmpty(prefPath) ? null : Path.Combine(prefPath);
				} else if (step == 3) {
					folder = Environment.CurrentDirectory;
				} else if (step == 4) {
					folder = SafePInvoke.SHGetFolderPath(SafePInvoke.CSIDL.SystemX86, IntPtr.Zero, ref folderBuffer);
				} else if (step == 5) {
					folder = SafePInvoke.SHGetFolderPath(SafePInvoke.CSIDL.Windows, IntPtr.Zero, ref folderBuffer);
				} else if (step == 6) {
					folder = FindPackagesFolder();
				} else if (step == 7) {
					folder = null;
					envPaths = SafeUtils.GetEnvironmentVariable("PATH");
					if (envPaths != null) {
						int separator = envPaths.IndexOf(Path.PathSeparator);
						if (separator < 0) {
							folder = envPaths;
							envPos = envPaths.Length;
						} else {
							folder = envPaths.Substring(0, separator);
							envPos = separator + 1;
						}
						normalize = true;
					}
				} else {
					// With PATH "C:\a;C:\b", step 7 yields "C:\a" with envPos 5, step 8 yields
					// "C:\b" with envPos 9, and step 9 returns null. If PATH was null at step 7,
					// step 8 returns null at once.
					if (envPaths == null || envPos >= envPaths.Length) {
						return null;
					}
					int separator = envPaths.IndexOf(Path.PathSeparator, envPos);
					if (separator < 0) {
						folder = envPaths.Substring(envPos);
						envPos = envPaths.Length;
					} else {
						folder = envPaths.Substring(envPos, separator - envPos);
						envPos = separator + 1;
					}
				}

				if (string.IsNullOrEmpty(folder)) continue;
				if (normalize) {
					folder = GetFullPathOrSame(folder);
				}
				string candidate = Path.Combine(Path.Combine(folder, subFolder), exeName);
				searchedPaths?.Add(candidate);
				if (FileUtils.FileExists(candidate)) {
					return candidate;
				}
			}
		}

		/// <summary>
		/// Holds the user account for started processes. The password is a Copy of the option's
		/// SecureString, so the pool owns its copy and disposes it independently of the caller's.
		/// </summary>
		private struct ProcessStartUser : IDisposable {
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public string UserName;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public string Domain;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public SecureString Password;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public bool LoadUserProfile;

			public ProcessStartUser(HtmlManagedOptions managedOptions) {
				Password = null;
				UserName = managedOptions.ProcessStartUserName;
				Domain = managedOptions.ProcessStartDomain;
				if (managedOptions.ProcessStartPassword != null) {
					Password = managedOptions.ProcessStartPassword.Copy();
				}
				LoadUserProfile = managedOptions.ProcessStartLoadUserProfile;
			}

			public void Dispose() {
				if (Password != null) {
					Password.Dispose();
				}
			}
		}
	}
}
