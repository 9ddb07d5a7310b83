using System;

namespace WebAlvetor.ABCpdf14.Internal.Gecko
{
	/// <summary>
	/// The worker side of the Gecko pool: it runs in the Gecko host program, which hands its entry
	/// point over in its command-line arguments (all but the first and the pool's own last one), and
	/// passes each call to the host.
	/// </summary>
	internal sealed partial class GeckoWorker
	{
		/// <summary>Whether the search for the Gecko host goes on in the folders around the library's own; off unless set.</summary>
		internal static bool SearchOutsideOfFolder;

		static readonly object s_sync = new object();
		static ABCGeckoExe s_exe;
		static ABCGeckoExe.ErrorHandler s_errorHandler;

		public GeckoWorker()
		{
		}

		static ABCGeckoExe Exe {
			get {
				lock (s_sync) {
					if (s_exe == null) {
						string[] args = Environment.GetCommandLineArgs();
						s_exe = new ABCGeckoExe(string.Join(" ", args, 1, Math.Max(0, args.Length - 2)), ref s_errorHandler);
					}
					return s_exe;
				}
			}
		}

		static void Apply(ABCGeckoExe exe, BaseOptions options)
		{
			if (!string.IsNullOrEmpty(options.ProfileBase))
				Check(exe.SetProfileBase(options.ProfileBase), null, options);
			if (!string.IsNullOrEmpty(options.XULRunnerDir))
				Check(exe.SetXULRunnerDirectory(options.XULRunnerDir), null, options);
			if (!string.IsNullOrEmpty(options.GeckoPrefFile))
				Check(exe.SetPrefFile(options.GeckoPrefFile), null, options);
		}

		static void Check(GeckoResult result, string err, BaseOptions options)
		{
			if (!GeckoError.Succeeded(result))
				throw new Exception(GeckoError.GetResultMessage(result, err, options));
		}

		public Version GetXULVersion(BaseOptions options)
		{
			ABCGeckoExe exe = Exe;
			Apply(exe, options);
			int major, minor, build, rev;
			string err;
			Check(exe.GetXULVersion(out major, out minor, out build, out rev, out err), err, options);
			return new Version(major, minor, build, rev);
		}

		/// <summary>The page data the host renders is written to the stream as it arrives, both of its parts in order.</summary>
		public void AddImageUrl(string url, double pageWidthMm, double pageHeightMm, AddImageUrlOptions options, TaskGarden.IProgressStreamEx stream)
		{
			ABCGeckoExe exe = Exe;
			Apply(exe, options);
			ABCGecko_DataCallback onData = delegate (IntPtr context, IntPtr data0, int len0, IntPtr data1, int len1) {
				stream.Write(data0, len0);
				stream.Write(data1, len1);
				return stream.CancellationIsRequested ? 1 : 0;
			};
			string err;
			GeckoResult result = exe.AddImageUrl(url, pageWidthMm, pageHeightMm, options.Options ?? new byte[0], onData, IntPtr.Zero, out err);
			GC.KeepAlive(onData);
			Check(result, err, options);
		}

		public void Dispose()
		{
			lock (s_sync) {
				if (s_exe != null)
					s_exe.Retire();
			}
		}
	}
}
