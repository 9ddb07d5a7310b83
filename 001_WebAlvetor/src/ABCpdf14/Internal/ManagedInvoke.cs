/*
 * Builds one shared bridge to the native core engine on first use. It checks that
 * XSettings.Version is not older than the version packed from StructSizeList, passes the engine
 * the managed callbacks in ManagedMethodList, and keeps the returned data pointer for Data. AddRef
 * and DecRef move one shared counter that starts at 1073741823; the finalizer removes that start
 * and traces whatever is left.
 */
using System;
using System.Threading;
using System.Globalization;

namespace WebAlvetor.ABCpdf14.Internal
{
    internal sealed partial class ManagedInvoke
    {
        private static ManagedInvoke instance;
        private readonly ManagedMethodList mMethodsList;
        private IntPtr dataPtr;
        private long mSyncLongVal;

        private ManagedInvoke()
        {
            // The finalizer subtracts this same start, so what remains equals AddRef calls minus
            // DecRef calls.
            mSyncLongVal = 1073741823L;

            int serviceVersion, i32;
            StructSizeList structSizeList;
            string ex;
            PDFException.Options dx;
            dx = new PDFException.Options();
            dx.NoLog = true;
            structSizeList = new StructSizeList(false);
            i32 = structSizeList.VersionMajor * 1000 + structSizeList.VersionMinor * 100 + structSizeList.VersionBuild * 10 + structSizeList.VersionRevision;
            serviceVersion = WebAlvetor.ABCpdf14.XSettings.Version;
            if (serviceVersion < i32)
                throw dx.Create(string.Format(NumberFormatInfo.InvariantInfo, XInput.string_src_358,
                    XInput.string_src_730, (Product.Uses32Bit ? XInput.string_src_57 : XInput.string_src_28), serviceVersion,
                    structSizeList.VersionMajor, structSizeList.VersionMinor, structSizeList.VersionBuild, structSizeList.VersionRevision));

            mMethodsList = new ManagedMethodList(false);
            ex = null;
            try
            {
                // mMethodsList is a field of the singleton, so the delegates handed to native code
                // stay reachable as long as the instance does.
                dataPtr = NSettings.InitializeCoreEngine(AppDomain.CurrentDomain.Id, ref mMethodsList, ref structSizeList, out ex);
            }
            catch (Exception ex2)
            {
                string ex3 = GetErrorMessage(serviceVersion, ref structSizeList);
                // Any exception from initialization is rethrown wrapped with the version message.
                throw dx.Transcode(ex3, ex3 + XInput.string_src_505, ex2);
            }
            if (ex != null)
                throw dx.Create(ex);
            // An error string and a zero pointer both count as failure.
            if (dataPtr == IntPtr.Zero)
                throw dx.Create(GetErrorMessage(serviceVersion, ref structSizeList));
            NSettings.AddRefCoreEngine(dataPtr, false);
        }

        public static IntPtr Data
        {
            get
            {
                return Instance.dataPtr;
            }
        }

        ~ManagedInvoke()
        {
            // E.g. five AddRef calls and three DecRef calls leave 1073741825; the subtraction then
            // yields 2, which is traced.
            this.PDF_check_zero(Interlocked.Add(ref mSyncLongVal, -1073741823L), 1073741823);
        }

        /// <summary>
        /// Counts a native pointer that a managed wrapper now holds; Delete pairs it with DecRef.
        /// </summary>
        public static void AddRef(IntPtr p)
        {
            Interlocked.Increment(ref Instance.mSyncLongVal);
        }

        public static void DecRef(IntPtr p)
        {
            Interlocked.Decrement(ref Instance.mSyncLongVal);
        }

        /// <summary>
        /// At finalization every counted pointer should have been released, leaving zero.
        /// </summary>
        private void PDF_check_zero(long count, int start)
        {
            System.Diagnostics.Trace.WriteLineIf(count != 0, string.Format(NumberFormatInfo.InvariantInfo, "{0} native references of {1} were not released.", count, start));
        }

        private static ManagedInvoke Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (typeof(ManagedInvoke))
                    {
                        if (instance == null)
                        {
                            ManagedInvoke obj = new ManagedInvoke();
                            // The barrier keeps the constructor's writes ahead of publishing the
                            // object to threads that skip the lock. A constructor that throws
                            // leaves instance null, so the next access tries again.
                            Thread.MemoryBarrier();
                            instance = obj;
                        }
                    }
                }
                return instance;
            }
        }

        private static string GetErrorMessage(int serviceVersion, ref StructSizeList structSizeList)
        {
            return string.Format(NumberFormatInfo.InvariantInfo, XInput.string_src_54,
                    XInput.string_src_730, (Product.Uses32Bit ? XInput.string_src_57 : XInput.string_src_28), serviceVersion,
                    structSizeList.VersionMajor, structSizeList.VersionMinor, structSizeList.VersionBuild, structSizeList.VersionRevision);
        }
    }
}
