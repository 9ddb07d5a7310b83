/*
 * Checks that the native 3DGlue library can be loaded by calling its GetCompanyName export from
 * the 32-bit or 64-bit DLL, chosen by Product.Uses32Bit. A successful call sets a flag, so later
 * TryLoad calls return at once. Any failure is swallowed and starts a 60-second wait before the
 * next attempt, so callers never see an exception from TryLoad.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace WebAlvetor.ABCpdf12.Internal
{
    // Exposed functions from 3DGlue
    [SecuritySafeCritical]
    static class Glue3D
    {
        static bool glue3DLoaded = false;

        /// <summary>
        /// Earliest time at which another load attempt may run; MinValue lets the first call try
        /// immediately.
        /// </summary>
        static DateTime noTryBeforeTime = DateTime.MinValue;

        /// <summary>
        /// Load 3DGlue
        /// </summary>
        public static void TryLoad()
        {
            try
            {
                if (!glue3DLoaded)
                {
                    if (noTryBeforeTime < DateTime.Now)
                    {
                        // The returned name is discarded; only whether the native call succeeds
                        // matters.
                        GetCompanyName();
                        System.Threading.Thread.MemoryBarrier(); // yes, this is dodgy thread sync, but glue3d will load just one more time at worst
                        glue3DLoaded = true;

                    }
                }
            }
            catch
            {
                // A failure at time T leaves the flag false and makes calls before T + 60 s skip
                // the attempt entirely.
                noTryBeforeTime = DateTime.Now + TimeSpan.FromSeconds(60d);
            }
        }
        private static string GetCompanyName()
        {
            // Each DLL name is bound to its own extern method, so only the DLL for the current
            // bitness is loaded.
            if (Product.Uses32Bit)
            {
                return External3D.GetCompanyName32();
            }
            else
            {
                return External3D.GetCompanyName64();
            }
        }

        [SuppressUnmanagedCodeSecurity]
        private static class External3D
        {
            /// Declare all the native method we need
            [DllImport( "3DGlue12-32.dll", EntryPoint = "GetCompanyName", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode )]
            [return: MarshalAs( UnmanagedType.BStr )]
            public static extern string GetCompanyName32();

            [DllImport( "3DGlue12-64.dll", EntryPoint = "GetCompanyName", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode )]
            [return: MarshalAs( UnmanagedType.BStr )]
            public static extern string GetCompanyName64();
        }
    }
}
