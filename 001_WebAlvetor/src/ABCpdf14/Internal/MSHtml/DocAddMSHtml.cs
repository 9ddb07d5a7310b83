/*
 * Adds a URL or an HTML string to an NDoc by calling its native AddImageUrl, which calls back into
 * this class. The Boolean MainAdd overload downloads resources the engine asks for. The GFunc
 * overload is bound as the operation callback and has a pooled out-of-process worker render into a
 * temporary output file. The worker pool is one static object shared by every instance, built
 * lazily in that callback under a lock on typeof(MethodPoolThreadSafe), the same lock the static
 * properties take. Inputs reach the callbacks through the ___url and ___html fields, and failures
 * return as ___error plus ___interopException, which CreateException combines.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal.ManagedResource;
using WebAlvetor.TaskGarden;
using WebAlvetor.TaskGarden.Core;

namespace WebAlvetor.ABCpdf14.Internal.MSHtml {
	internal sealed partial class DocAddMSHtml {
		/// <summary>
		/// Strings arrive as wide-character pointers and the result is marshalled as a one-byte
		/// boolean; the Boolean MainAdd overload is cast to this type when it is passed to
		/// AddImageUrl.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe delegate Boolean DownloadResourceDelegate(
			GStr2Func func,
			IntPtr parameters,
			[MarshalAs(UnmanagedType.LPWStr)] String url,
			[MarshalAs(UnmanagedType.LPWStr)] String userAgent);

		/// <summary>
		/// Contract of the remote worker: one call that takes either a URL or HTML, the paging,
		/// width and cache flags, serialized options, an integer and the path the output must be
		/// written to.
		/// </summary>
		interface IInteropAddMSHtml {
			void __n8b7da2e7f57eba6a8decde06(
				string url,
				string html,
				bool paged,
				int width,
				bool disableCache,
				byte[] options,
				int stride,
				string outputPDFFile);
		}

		sealed partial class NetToAspInterop : IInteropAddMSHtml {
			public NetToAspInterop() {
			}
		}

		/// <summary>
		/// Null until the first render callback creates it; the code only assigns it while it is
		/// null, so every instance in the process shares one pool.
		/// </summary>
		static MethodPoolThreadSafe ___methodPool;
		/// <summary>
		/// A temp directory holds the worker template assembly and is also the folder deleted when
		/// the worker exits. Workers run in a new process, and the caller's managed options, which
		/// may be null, can adjust both the start info and the finished pool.
		/// </summary>
		sealed class MethodPoolThreadSafe {
			static BasicFormatterCache ___fmt;
			TempDirectory ___just_thread_name;
			internal Pool<IInteropAddMSHtml> ___pool;
			public MethodPoolThreadSafe(HtmlManagedOptions managedOptions) {
				___just_thread_name = new TempDirectory("cb3c0a351930b3e45dc15743782c8b48");
				___just_thread_name.AllowsDelay = true;
				InstanceStartInfo startInfo = new InstanceStartInfo();
				startInfo.RunIn = RunIn.NewProcess;
				startInfo.Communication = NSettings.TaskGardenIPC;
				startInfo.FolderToDeleteOnExit = ___just_thread_name.Path;
				startInfo.MethodForDeleteOnExit = TerminationDeleteMethod.CommandLineDelay;
				if (managedOptions != null)
					managedOptions.SetUpInstanceStartInfo(startInfo);
				Template t = new Template(
					System.IO.Path.Combine(___just_thread_name.Path, "75d62f7c7502dc41620a2d57abac77ae.dll"),
					Platform.Current,
					Framework.Current,
					LoadingStrategy.LoadBytes);
				// The cache is static and made once; this constructor is only reached under the
				// type lock in MainAdd, so the check is not raced there.
				if (___fmt == null)
					BasicFormatterCache.SetNewCache(ref ___fmt);
				___pool = Pool<IInteropAddMSHtml>.Create<NetToAspInterop>(
					___fmt,
					startInfo,
					t,
					true,
					1
					);
				HtmlManagedOptions.SetUpPool(managedOptions, ___pool);
			}
		}

		/// <summary>
		/// Reports 1 before the pool exists and the pool's Size afterwards; assigning always
		/// throws.
		/// </summary>
		public static int MaxProcesses {
			get {
				lock (typeof(MethodPoolThreadSafe)) {
					if (___methodPool == null) return (1);
					else return (___methodPool.___pool.Size);
				}
			}
			set {
				throw PDFException.Create("54b683f630b46c453686910c7e4bc8da");
			}
		}

		public static bool PoolHasStarted {
			get {
				lock (typeof(MethodPoolThreadSafe)) {
					return (___methodPool != null);
				}
			}
		}

		/// <summary>
		/// Number of started workers, or 0 before the pool exists.
		/// </summary>
		public static int WorkerCount {
			get {
				lock (typeof(MethodPoolThreadSafe)) {
					if (___methodPool == null) return (0);
					else return (___methodPool.___pool.CountStarted);
				}
			}
		}

		private NDoc ___doc;
		private NHtmlOptions ___opts;
		private HtmlManagedOptions ___setup;
		private string ___url;
		private string ___html;
		private bool ___paged;
		private int ___width;
		private bool ___disableCache;
		/// <summary>
		/// Filled by AddImageUrl through its out parameter; while it is null, CreateException
		/// returns null.
		/// </summary>
		private string ___error;
		/// <summary>
		/// Inner exception for CreateException, set by the callbacks and the message helpers; a
		/// later failure overwrites an earlier one.
		/// </summary>
		private Exception ___interopException;

		public DocAddMSHtml(NDoc doc, HtmlManagedOptions managedOptions, bool paged, int width, bool disableCache) {
			___doc = doc;
			___opts = new NHtmlOptions(___doc);
			___setup = managedOptions;
			___paged = paged;
			___width = width;
			___disableCache = disableCache;
		}

		public string Error {
			get {
				return (___error);
			}
		}

		public Exception CreateException() {
			if (___error == null)
				return (null);
			return (PDFException.Create(___error, ___interopException));
		}

		/// <summary>
		/// The fields must be set before AddImageUrl runs, because the render callback reads them
		/// instead of parameters. A stream, when given, reaches the native side through a
		/// ManagedStream delegate.
		/// </summary>
		int MainAdd(string url, string html, Stream stream, bool useErrorCallback) {
			___url = url;
			___html = html;
			ManagedResourceManager.InvokeDelegate f = null;
			if (stream != null)
				f = (new ManagedStream(stream)).Invoke;
			OperationCallbackDelegate errorCallback = useErrorCallback ? new OperationCallbackDelegate(MainAdd) : null;
			return (___doc.AddImageUrl(url, html, ___paged, ___width, ___disableCache, f, (DownloadResourceDelegate) MainAdd, errorCallback, out ___error));
		}

		public int AddUrl(string url) {
			return (MainAdd(url, null, null, true));
		}

		/// <summary>
		/// AddUrl and AddHtml each leave the other input null, so the worker receives exactly one
		/// of the two.
		/// </summary>
		public int AddHtml(string html) {
			return (MainAdd(null, html, null, true));
		}

		String ___taskCollectiveExceptionMessage(String message, CollectiveException exception) {
			return (XUtils.GetTaskCollectiveExceptionMessage(message, "b38cd15cd4af80050a4675f142f44ea6", exception, out ___interopException));
		}

		String ___taskExceptionMessage(String message, Exception exception) {
			return (XUtils.GetTaskExceptionMessage(message, "dc15743782c8b48", exception, out ___interopException));
		}

		/// <summary>
		/// The engine's request to download a resource for the page. It is fetched as the Gecko
		/// adder fetches a page (ABCWebClient with the document's HTML options and additional
		/// headers, here under the engine's user agent), and its text is handed back through the
		/// callback with the address it came from. A failed download declines the request.
		/// </summary>
		Boolean MainAdd(GStr2Func func, IntPtr parameters, String url, String userAgent) {
			try {
				using (var file = new TempFile(am.bkj(1512876431))) {
					string address = url;
					using (var httpclient = new ABCWebClient(___opts, userAgent, ___opts.HttpAdditionalHeaders)) {
						// This stream is closed when its using ends, before File.ReadAllText
						// reopens the file.
						using (var s = new FileStream(file.Path, FileMode.OpenOrCreate))
							httpclient.DownloadHtmlToFile(url, s, null);
						if (httpclient.Response != null)
							address = httpclient.ResponseUri.AbsoluteUri;
					}
					NDoc.GenericStrCallback(func, parameters, File.ReadAllText(file.Path), address);
				}
				return true;
			} catch (Exception e) {
				// Recorded for CreateException so that no exception escapes into the native
				// caller.
				___interopException = e;
				return false;
			}
		}

		/// <summary>
		/// Each attempt first has Param.RunMainAdd write the callback's string result into the
		/// native handle. It then calls the worker and finally asks Param whether the output file
		/// was written. A worker crash recycles all instances and retries, and a missing output
		/// file does the same. Any other exception recycles the instances, writes its message over
		/// the handle and stops. Example: five crashes leave i at 5 and store the last crash; five
		/// runs without output and no crash store nothing.
		/// </summary>
		unsafe void MainAdd(GFunc callback, IntPtr param) {
			Param p = new Param();
			p.Handle = param;
			p.Callback = callback;
			try {
				p.hack =
					new Byte[] { 0x78, 0x31, 0x32, 0x33, 0x34 };
				// Lazily create connection pool
				if (___methodPool == null) {
					lock (typeof(MethodPoolThreadSafe)) {
						if (___methodPool == null) {
							MethodPoolThreadSafe lock_ = new MethodPoolThreadSafe(___setup);
							Thread.MemoryBarrier();
							___methodPool = lock_;
						}
					}
				}

				// Create opts object
				byte[] opts = ___opts.ToData(true);
				using (TempFile htmlHandlerOutput = new TempFile("7f804b876c29028c3ee8a0e6b971b32a")) {
					p.Path = htmlHandlerOutput.Path;

					const Int32 remoteCallAttempts = 5;
					Exception remoteProcessTerminatedException = null;

					Int32 i;
					for (i = 0; i < remoteCallAttempts; i++) {
						ClassicAspLiberator.Run(new System.Action(p.RunMainAdd));

						try {
							// The worker always receives true for the cache flag and writes to the
							// temp path held in p.Path.
							___methodPool.___pool.Target.__n8b7da2e7f57eba6a8decde06(
								___url,
								___html,
								___paged,
								___width,
								true,
								opts,
								4,
								p.Path);
						} catch (RemoteProcessTerminatedException e) {
							// crashed, have to retry
							___methodPool.___pool.RecycleInstances(InstanceStateCondition.All);
							remoteProcessTerminatedException = e;
							continue;
						} catch (CollectiveException e) {
							___methodPool.___pool.RecycleInstances(InstanceStateCondition.All);
							var message = ___taskCollectiveExceptionMessage("e55c9134889f7ff0b3a37c1e8ec13593", e);
							SafeUtils.Marshal_WriteIntPtr(p.Handle, SafeUtils.Marshal_StringToMarshalStr(message));
							return;
						} catch (Exception e) {
							___methodPool.___pool.RecycleInstances(InstanceStateCondition.All);
							var message = ___taskExceptionMessage("e55c9134889f7ff0b3a37c1e8ec13593", e);
							SafeUtils.Marshal_WriteIntPtr(p.Handle, SafeUtils.Marshal_StringToMarshalStr(message));
							return;
						}

						Boolean fileOutputWritten = ClassicAspLiberator.Run(new System.Func<Boolean>(p.RunCheckFile));
						if (fileOutputWritten) break;

						___methodPool.___pool.RecycleInstances(InstanceStateCondition.All);
					}

					if (i >= remoteCallAttempts && remoteProcessTerminatedException != null)
						___interopException = remoteProcessTerminatedException;
				}
			} catch (Exception e) {
				// Covers failures outside the remote call, pool construction included.
				___interopException = e;
			}
		}

		public static void PrepareRegistry() {
			String message;
			NSettings.ConfigureMSHtml(64, out message);
		}

		sealed partial class Param {
			/// <summary>
			/// Carries the handle, callback and output path into delegates run through
			/// ClassicAspLiberator; RunMainAdd wraps the callback's P member as a GStrFunc, calls
			/// it with Path and stores the returned pointer at Handle.
			/// </summary>
			public IntPtr Handle;
			public GFunc Callback;
			public Byte[] hack;
			public String Path;
			public void RunMainAdd() {
				SafeUtils.Marshal_WriteIntPtr(Handle, NDoc.GenericStrCallback(new GStrFunc(Callback.P), IntPtr.Zero, Path));
			}
		}
	}
}
