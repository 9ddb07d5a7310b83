using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;

namespace WebAlvetor.ABCpdf12.Internal
{
	[SecuritySafeCritical]
	internal static class ChakraCore
	{
		/// <summary>
		/// Chooses the 32-bit or 64-bit library at run time, because only one of them can load into
		/// the process.
		/// </summary>
		private static int JsHasException(ref bool hasException)
		{
		    return Product.Uses32Bit ? UnsafeNativeMethods.JsHasException_x86(ref hasException) : UnsafeNativeMethods.JsHasException_x64(ref hasException);
		}

	    private static bool m_isCCMissing = false;
	    private static DateTime m_nextRetryTime = DateTime.MinValue;

        //load check
	    public static void TryLoad()
	    {
	        try
	        {
	            if (m_isCCMissing == false && DateTime.Now > m_nextRetryTime)
	            {
	                bool b = false;

	                // The result is ignored; only whether the call throws matters.
	                JsHasException(ref b);

	                Thread.MemoryBarrier();

	                m_isCCMissing = true;
	            }
	        }
	        catch
	        {
                
	            // If ChakraCore.dll is not loaded, when trying to call the native methods
	            // the CLR may attempt to load the dll, and raise an exception.
	            // Wait some delay before trying to load ChakraCore again.
	            m_nextRetryTime = DateTime.Now + TimeSpan.FromSeconds(60);
	        }
	    }

        //this does nothing if CC is not found (intentionally so)
	    [SuppressUnmanagedCodeSecurity]
	    private static class UnsafeNativeMethods
	    {
	        [DllImport("ChakraCore32.dll", EntryPoint = "JsHasException", ExactSpelling = true,
	            CharSet = CharSet.Unicode,
	            CallingConvention = CallingConvention.StdCall,
	            SetLastError = true)]
	        public static extern int JsHasException_x86([MarshalAs(UnmanagedType.U1)] ref bool hasException);

	        [DllImport("ChakraCore64.dll", EntryPoint = "JsHasException", ExactSpelling = true,
	            CharSet = CharSet.Unicode,
	            CallingConvention = CallingConvention.StdCall,
	            SetLastError = true)]
	        public static extern int JsHasException_x64([MarshalAs(UnmanagedType.U1)] ref bool hasException);
	    }
	}

}
