/*
 * Lazily builds one process-wide instance that starts the native core engine and exposes its
 * handle through Data. The constructor rejects an engine whose version is below the one packed
 * from the struct size list. It then hands the callback table and sizes to InitializeCoreEngine,
 * treats an exception or a zero handle as failure, and adds a reference to the engine.
 */
using System;
using System.Threading;
using System.IO;
using System.Globalization;
using WebAlvetor.ABCpdf12;

namespace WebAlvetor.ABCpdf12.Internal
{
	sealed partial class ManagedInvoke
	{
		const int ftallyStart = 1073741823;
		static ManagedInvoke fData;
		readonly ManagedMethodList fMethods;
		IntPtr fdata;
		private ManagedInvoke()
		{
			ftally = ftallyStart;	// Attempt to detect aggressive garbage collection.
			StructSizeList Sizes;
			int Version;
			string Message;
			int Required;
			PDFException.Options Options;
			Options = new PDFException.Options();
			Options.NoLog = true;
			Sizes = new StructSizeList(false);
			Required = Sizes.VersionMajor * 1000 + Sizes.VersionMinor * 100 + Sizes.VersionBuild * 10 + Sizes.VersionRevision;
			Version = ABCpdf12.XSettings.Version;
			if (Version < Required)
				throw Options.Create(String.Format(NumberFormatInfo.InvariantInfo, ae.amy(-1438745880), ae.amy(-1438675490),
									Product.Uses32Bit ? ae.amy(-1438745993) : ae.amy(-1438746034),
									Version, Sizes.VersionMajor, Sizes.VersionMinor, Sizes.VersionBuild, Sizes.VersionRevision));
			// Kept in a field of the singleton, so the delegates handed to native code stay
			// referenced as long as the static instance does.
			fMethods = new ManagedMethodList(false);
			try
			{
				fdata = NSettings.InitializeCoreEngine(AppDomain.CurrentDomain.Id, ref fMethods, ref Sizes);
			}
			catch (Exception ex)
			{
				Message = VersionMessage(Version, ref Sizes);
				throw Options.Transcode(Message, Message + ae.amy(-1438959344), ex);
			}
			if (fdata == IntPtr.Zero)
				throw Options.Create(VersionMessage(Version, ref Sizes));
			NSettings.AddRefCoreEngine(fdata, false);
		}
		long ftally;
		static ManagedInvoke Current()
		{
			if (fData == null)
				lock (typeof(ManagedInvoke))
					if (fData == null)
					{
						ManagedInvoke s = new ManagedInvoke();
						// The barrier makes the finished construction visible before the reference
						// is published, so threads that skip the lock never see a partly built
						// instance.
						Thread.MemoryBarrier();
						fData = s;
					}
			return fData;
		}
		public static IntPtr Data
		{
			get { return Current().fdata; }
		}
		// Memory Leak Detection
		~ManagedInvoke()
		{
			// Atomically removes the start value from the tally and reports the remainder with the
			// start value.
			DetectLeak(Interlocked.Add(ref ftally, -ftallyStart), ftallyStart);
		}
		static string VersionMessage(int aVersion, ref StructSizeList aStructSizes)
		{
			return String.Format(NumberFormatInfo.InvariantInfo, ae.amy(-1438745988), ae.amy(-1438675490),
				Product.Uses32Bit ? ae.amy(-1438745993) : ae.amy(-1438746034),
				aVersion,
				aStructSizes.VersionMajor, aStructSizes.VersionMinor, aStructSizes.VersionBuild, aStructSizes.VersionRevision);
		}
	}
}
