/*
 * Checks whether a native 3D component can be loaded by calling one of its functions, choosing the
 * 32-bit or 64-bit library by the process's bitness. After one successful call the check is
 * skipped for good. A failure blocks further attempts for 60 seconds.
 */
using System;
using System.Threading;
using System.Runtime.CompilerServices;
using System.Security;
using System.Security.Policy;
using System.Web;

using WebAlvetor.FlashEngine;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Threading.Channels;
using System.Xml.Serialization;

namespace WebAlvetor.ABCpdf14.Internal
{
    [SecuritySafeCritical]
    internal static class Glue3D
    {
        [SuppressUnmanagedCodeSecurity]
        private static class ABCNative
        {
            [DllImport("3DGlue14-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, PreserveSig = true, SetLastError = true, EntryPoint = "GetCompanyName")]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string GetCompanyName_32();

            [DllImport("3DGlue14-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, PreserveSig = true, SetLastError = true, EntryPoint = "GetCompanyName")]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string GetCompanyName_64();
        }

        private static bool s_loaded = false;
        private static DateTime s_failedTime = DateTime.MinValue;

        static string GetCompanyName()
        {
            // Picks the library variant from Product.Uses32Bit, since only the matching bitness
            // can load in this process.
            return Product.Uses32Bit ? ABCNative.GetCompanyName_32() : ABCNative.GetCompanyName_64();
        }

        public static void TryLoad()
        {
            try
            {
                if (!s_loaded)
                {
                    if (DateTime.Now > s_failedTime)
                    {
                        // The result is discarded; the call only serves to load the library and
                        // prove the entry point resolves.
                        GetCompanyName();
                        // Keeps the native call ordered before the flag write, so s_loaded is
                        // never seen as true ahead of a completed load.
                        Thread.MemoryBarrier();
                        s_loaded = true;
                    }
                }
            }
            catch
            {
                // Any exception, including a missing library or entry point, sets the next allowed
                // attempt to 60 seconds from now; calls before then do nothing.
                s_failedTime = DateTime.Now + TimeSpan.FromSeconds(60);
            }
        }
    }
}
