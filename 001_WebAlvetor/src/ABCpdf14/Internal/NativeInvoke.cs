using System;
using System.Security;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal
{
    internal struct NativeInvoke
    {
        /// <summary>
        /// Passed to End by calls whose errors are logged.
        /// </summary>
        public enum Logging
        {
            Log,
        }

        public static NativeInvoke NI()
        {
            return new NativeInvoke();
        }

        /// <summary>
        /// Loads the engine library for this bitness, found as DllImport finds it, before a call
        /// that may come first (for example shutdown). Loading twice keeps one library.
        /// </summary>
        public static void EnsureLoaded()
        {
            NativeLibrary.Load(Product.Uses32Bit ? Product.DllName32 : Product.DllName64, typeof(NativeInvoke).Assembly, null);
        }

        /// <summary>
        /// Conditional on NONWINDOWS: without that symbol the compiler removes every call to End().
        /// </summary>
        [System.Diagnostics.Conditional("NONWINDOWS")]
        public void End()
        {
        }

        public T End<T>(T v)
        {
            return v;
        }

        public T EndNoLog<T>(T v)
        {
            return v;
        }

        /// <summary>
        /// Called from native code through ThrowManagedExceptionDelegate; a null message becomes
        /// "No message", and type and writeMessage are not used here.
        /// </summary>
        internal static void ThrowManagedException(string message, int hresult, int type, IntPtr writeMessage)
        {
            throw PDFException.Create(message ?? "No message", hresult, (Exception)null);
        }

        /// <summary>
        /// The message is marshalled as a wide LPWStr string, so native callers must pass UTF-16
        /// text.
        /// </summary>
        internal delegate void ThrowManagedExceptionDelegate([MarshalAs(UnmanagedType.LPWStr)] string message, int hresult, int type, IntPtr writeMessage);
    }
}
