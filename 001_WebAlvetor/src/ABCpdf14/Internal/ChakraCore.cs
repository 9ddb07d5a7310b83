/*
 * Probes whether the ChakraCore native library can be called by invoking JsHasException from the
 * 32-bit or 64-bit DLL, chosen by Product.Uses32Bit. A successful call sets _is_loaded so later
 * calls do nothing. A throwing call, such as one with a missing DLL, blocks further attempts for
 * 60 seconds through _retry_check.
 */
using System;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security;
using System.Threading;

namespace WebAlvetor.ABCpdf14.Internal {
	[SecuritySafeCritical]
	internal static class ChakraCore {
		static bool _is_loaded = false;
		static DateTime _retry_check = DateTime.MinValue;

		static int JsHasException(ref bool hasException) {
			if (Product.Uses32Bit)
				return NativeMethods.JsHasException(ref hasException);
			else
				return NativeMethods64.JsHasException(ref hasException);
		}
		public static void TryLoad() {
			try {
				if (!_is_loaded && DateTime.Now > _retry_check) {
					bool exists = false;
					// Only an exception counts as failure; the native return code is ignored.
					JsHasException(ref exists);
					Thread.MemoryBarrier();
					_is_loaded = true;
				}
			}
			catch {
				_retry_check = DateTime.Now + TimeSpan.FromSeconds(60);
			}
		}

		[SuppressUnmanagedCodeSecurity]
		static class NativeMethods {
			[DllImport("ChakraCore32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true,
				SetLastError = true, CharSet = CharSet.Unicode)]
			public static extern int JsHasException([MarshalAs(UnmanagedType.U1)] ref bool hasException);
		}
		[SuppressUnmanagedCodeSecurity]
		static class NativeMethods64 {
			[DllImport("ChakraCore64.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true,
				SetLastError = true, CharSet = CharSet.Unicode)]
			public static extern int JsHasException([MarshalAs(UnmanagedType.U1)] ref bool hasException);
		}
	}
}
