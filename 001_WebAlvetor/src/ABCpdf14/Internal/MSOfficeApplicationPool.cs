/*
 * Keeps one shared set of office automation applications, holding at most one current instance of
 * each kind in its own field, and tracks every created instance in a JobObjectList. Each getter
 * creates an instance under the pool lock when needed, then locks that instance's SyncRoot. If the
 * field was replaced while it waited, it loops, so callers return holding the instance lock
 * recorded in lockedObj. ___disposeCtr records that something was obtained. CleanUp, run from
 * Dispose or the finalizer, quits every tracked instance on a helper thread with a time limit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Security;
using System.Security.Principal;
using WebAlvetor.ABCpdf14.Internal.MSOfficeDetails;

namespace WebAlvetor.ABCpdf14.Internal {
	internal sealed partial class MSOfficeApplicationPool : IDisposable {
		sealed partial class JobObjectList : IDisposable, IEnumerable<IMSOfficeApplication> {
			/// <summary>
			/// Pairs each application with its job object; Dispose disposes only the job objects,
			/// and enumeration yields only the applications.
			/// </summary>
			[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
			List<KeyValuePair<IMSOfficeApplication, WebAlvetor.TaskGarden.Windows.JobObject>> ___appJobObject;
			public JobObjectList(Int32 capacity) {
				___appJobObject = new List<KeyValuePair<IMSOfficeApplication, WebAlvetor.TaskGarden.Windows.JobObject>>(capacity);
			}
			public void Dispose() {
				for (Int32 i = 0; i < ___appJobObject.Count; i++)
					___appJobObject[i].Value.Dispose();
			}
			public IEnumerator<IMSOfficeApplication> GetEnumerator() {
				for (Int32 i = 0; i < ___appJobObject.Count; i++)
					yield return ___appJobObject[i].Key;
			}
			IEnumerator IEnumerable.GetEnumerator() {
				return (GetEnumerator());
			}
		}

		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		JobObjectList ___jobs;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		WordApplication ___word;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		ExcelApplication ___excel;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		PowerPointApplication ___pptx;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		PublisherApplication ___pub;
		/// <summary>
		/// 1 once an instance has been requested since the last cleanup, 0 otherwise; CleanUp does
		/// nothing at 0.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		Int32 ___disposeCtr;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		Int32 ___poolSize = 1;

		MSOfficeApplicationPool() {
		}
		public static readonly MSOfficeApplicationPool Instance = new MSOfficeApplicationPool();

		/// <summary>
		/// Creates a per-process folder under TEMP. In a 64-bit process it also creates a second
		/// folder. In a 32-bit process under WOW64 it checks the same folder again with file-system
		/// redirection off. Every failure is swallowed.
		/// </summary>
		static void InitTempDirs() {
			try {
				String tmpFolder = SafeUtils.GetEnvironmentVariable("TEMP");
				if (String.IsNullOrEmpty(tmpFolder))
					return;

				var perProcessTmp = System.IO.Path.Combine(tmpFolder, "ABCpdf_d9f95590aa1");
				if (perProcessTmp == "ABCpdf_d9f95590aa1")
					return;

				if (!Directory.Exists(perProcessTmp)) {
					try {
						Directory.CreateDirectory(perProcessTmp);
					} catch {
						// rely on non-modified TEMP var already set
					}
				}

				if (IntPtr.Size == 8) {
					perProcessTmp = System.IO.Path.Combine(tmpFolder, "ABCpdf_d9f95590aa0");
					if (!Directory.Exists(perProcessTmp))
						Directory.CreateDirectory(perProcessTmp);
				} else if (IntPtr.Size == 4 && MSOfficeDetails.Helpers.IsWow64) {
					using (new MSOfficeDetails.Helpers.ScopedWow64FsRedirectionDisable()) {
						if (!Directory.Exists(perProcessTmp))
							Directory.CreateDirectory(perProcessTmp);
					}
				}
			} catch {
				// do not error at any time
			}
		}

		[SecuritySafeCritical]
		void PreapreObtainingInstance() {
			// Only 0 becomes 1, so repeated calls leave it at 1.
			Interlocked.CompareExchange(ref ___disposeCtr, 1, 0);
			if (___jobs != null)
				return;

			// Capacity comes from PoolSize at first use; later changes only affect creation
			// decisions.
			___jobs = new JobObjectList(___poolSize);
			InitTempDirs();
		}

		Object SyncRoot {
			get {
				return (this);
			}
		}

		public int PoolSize {
			get {
				return (___poolSize);
			}
			set {
				___poolSize = value;
			}
		}

		~MSOfficeApplicationPool() {
			CleanUp();
		}

		public void Dispose() {
			CleanUp();
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Enters the instance's monitor. If the pool field no longer points to that instance once
		/// the lock is held, the lock is released at once and lockedObj is left alone; otherwise
		/// lockedObj receives the held lock.
		/// </summary>
		static void PrepareForLock<AppT>(AppT app, ref AppT field, ref Object lockedObj) where AppT : class, IMSOfficeApplication {
			var haveLock = false;
			try {
				Monitor.Enter(app.SyncRoot, ref haveLock);
			} finally {
				if (haveLock && app != field)
					Monitor.Exit(app.SyncRoot);
				else if (haveLock) {
					lockedObj = app.SyncRoot;
				}
			}
		}

		/// <summary>
		/// Example: thread A takes W1 and waits for its lock while W1 is disposed, which nulls
		/// ___word; A then gets the lock, sees the field differ, releases it and loops to create
		/// W2. If the field changes just after the lock was kept, that lock is released and
		/// lockedObj restored before looping.
		/// </summary>
		public WordApplication GetWord(ApplicationBootOptions options, ref Object lockedObj) {
			WordApplication owningPoolwordapp;
			WordApplication currentwordapp;
			do {
				lock (SyncRoot) {
					PreapreObtainingInstance();
					// Count covers every kind. With PoolSize 3 and one Excel instance tracked,
					// each GetWord call creates a new Word instance until three entries are
					// tracked, and replaced instances stay in the list.
					if (___word == null || ___jobs.Count < ___poolSize) {
						___word = new WordApplication(options);
						___jobs.Add(___word);
					}
					owningPoolwordapp = ___word;
				}
				var priorLockedObj = lockedObj;
				PrepareForLock(owningPoolwordapp, ref ___word, ref lockedObj);
				currentwordapp = ___word;
				if (owningPoolwordapp != currentwordapp && !object.ReferenceEquals(lockedObj, priorLockedObj)) {
					Monitor.Exit(lockedObj);
					lockedObj = priorLockedObj;
				}
			} while (owningPoolwordapp != currentwordapp);
			return (owningPoolwordapp);
		}

		public ExcelApplication GetExcel(ApplicationBootOptions options, ref Object lockedObj) {
			ExcelApplication owningPoolxlsapp;
			ExcelApplication currentxlsapp;
			do {
				lock (SyncRoot) {
					PreapreObtainingInstance();
					if (___excel == null || ___jobs.Count < ___poolSize) {
						___excel = new ExcelApplication(options);
						___jobs.Add(___excel);
					}
					owningPoolxlsapp = ___excel;
				}
				var priorLockedObj = lockedObj;
				PrepareForLock(owningPoolxlsapp, ref ___excel, ref lockedObj);
				currentxlsapp = ___excel;
				if (owningPoolxlsapp != currentxlsapp && !object.ReferenceEquals(lockedObj, priorLockedObj)) {
					Monitor.Exit(lockedObj);
					lockedObj = priorLockedObj;
				}
			} while (owningPoolxlsapp != currentxlsapp);
			return (owningPoolxlsapp);
		}

		/// <summary>
		/// Created only when the field is null, so PoolSize has no effect here or in GetPublisher.
		/// </summary>
		public PowerPointApplication GetPowerPoint(ApplicationBootOptions options, ref Object lockedObj) {
			PowerPointApplication owningPoolpptx;
			do {
				lock (SyncRoot) {
					PreapreObtainingInstance();
					if (___pptx == null) {
						___pptx = new PowerPointApplication(options);
						___jobs.Add(___pptx);
					}
					owningPoolpptx = ___pptx;
				}
				PrepareForLock(owningPoolpptx, ref ___pptx, ref lockedObj);
			} while (owningPoolpptx != ___pptx);
			return (owningPoolpptx);
		}

		public PublisherApplication GetPublisher(ApplicationBootOptions options, ref Object lockedObj) {
			PublisherApplication owningPoolpub;
			do {
				lock (SyncRoot) {
					PreapreObtainingInstance();
					if (___pub == null) {
						___pub = new PublisherApplication(options);
						___jobs.Add(___pub);
					}
					owningPoolpub = ___pub;
				}
				PrepareForLock(owningPoolpub, ref ___pub, ref lockedObj);
			} while (owningPoolpub != ___pub);
			return (owningPoolpub);
		}

		/// <summary>
		/// The counter is read atomically before the lock and again inside it, so a pool that was
		/// never used or is already cleaned is skipped. Entries are disposed from last to first,
		/// each under its own SyncRoot so a current user finishes first, and the counter then
		/// returns to 0.
		/// </summary>
		public void CleanUp() {
			if (Interlocked.CompareExchange(ref ___disposeCtr, 0, 0) == 0)
				return;

			lock (SyncRoot) {
				if (Interlocked.CompareExchange(ref ___disposeCtr, 0, 0) == 0)
					return;

				int i = ___jobs == null ? 0 : ___jobs.Count;
				while (i > 0) {
					IMSOfficeApplication app = ___jobs[--i];
					lock (app.SyncRoot) {
						DisposeApp(app, true);
					}
				}

				Interlocked.CompareExchange(ref ___disposeCtr, 0, 1);
			}
		}

		/// <summary>
		/// Decided by the file extension alone.
		/// </summary>
		public bool CanHandleFile(string path) {
			var mode = Path.GetExtension(path);
			return WordApplication.CanHandleExtension(mode) ||
				ExcelApplication.CanHandleExtension(mode) ||
				PowerPointApplication.CanHandleExtension(mode) ||
				PublisherApplication.CanHandleExtension(mode);
		}

		/// <summary>
		/// Kinds are tried in a fixed order and the first match wins; with no match it returns null
		/// and lockedObj is untouched.
		/// </summary>
		public IMSOfficeApplication GetAppForFile(string path, ApplicationBootOptions options, ref Object lockedObj) {
			var mode = Path.GetExtension(path);
			IMSOfficeApplication app = null;
			if (WordApplication.CanHandleExtension(mode))
				app = GetWord(options, ref lockedObj);
			else if (ExcelApplication.CanHandleExtension(mode))
				app = GetExcel(options, ref lockedObj);
			else if (PowerPointApplication.CanHandleExtension(mode))
				app = GetPowerPoint(options, ref lockedObj);
			else if (PublisherApplication.CanHandleExtension(mode))
				app = GetPublisher(options, ref lockedObj);
			return (app);
		}

		public void DisposeApp(IMSOfficeApplication app) {
			lock (SyncRoot) {
				DisposeApp(app, false);
			}
		}

		/// <summary>
		/// Clearing the matching field makes the next getter create a fresh instance and makes
		/// getters waiting on this one retry. Quit runs on its own thread and is awaited for up to
		/// 15500 ms; killed is true only if that thread ended with released set. Remove receives
		/// true on process shutdown or when quitting did not finish.
		/// </summary>
		void DisposeApp(IMSOfficeApplication app, bool isProcessShutDown) {
			if (object.ReferenceEquals(app, ___word))
				___word = null;
			else if (object.ReferenceEquals(app, ___excel))
				___excel = null;
			else if (object.ReferenceEquals(app, ___pptx))
				___pptx = null;
			else if (object.ReferenceEquals(app, ___pub))
				___pub = null;

			var killed = false;
			try {
				var released = false;
				var thr = new Thread(new ThreadStart(() => {
					try {
						app.Quit();
						app.ConfirmUsageReleased();
						released = true;
					} catch (Exception) {
					}
				}));
				thr.Start();
				killed = thr.Join(15500) && released;
			} catch (Exception) {
			} finally {
				if (___jobs != null)
					___jobs.Remove(app, isProcessShutDown || !killed);
			}
		}
	}
}
