/*
 * Wraps three native validation calls that fill a caller-supplied long array with flags, picking
 * the 32-bit or 64-bit engine library at each call from Product.Uses32Bit. Every wrapper passes
 * ManagedInvoke.Data as the first argument and hands the native return value back unchanged.
 * Nothing is cached between calls, so each call goes straight to the library.
 */
using System;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal
{
	[System.Security.SecuritySafeCritical]
    internal static class NValidation
    {
        /// <summary>
        /// Both library builds export the same entry name, so only the DLL differs between
        /// branches. The long[] is blittable, so the marshaller pins it and passes a pointer to its
        /// first element, and flags the native side writes land in the caller's array.
        /// </summary>
        public static int GetValidationFlags(int levelCode, long[] outFlags, int count)
        {
            if (Product.Uses32Bit)
                return NativeMethods.GetValidationFlags32(ManagedInvoke.Data, levelCode, outFlags, count);

            return NativeMethods.GetValidationFlags64(ManagedInvoke.Data, levelCode, outFlags, count);
        }

        /// <summary>
        /// Same dispatch as GetValidationFlags, forwarding valCount and valIndex untouched in that
        /// order.
        /// </summary>
        public static int GetConformityFlags(int valCount, int valIndex, long[] outFlags, int count)
        {
            if (Product.Uses32Bit)
                return NativeMethods.GetConformityFlags32(ManagedInvoke.Data, valCount, valIndex, outFlags, count);

            return NativeMethods.GetConformityFlags64(ManagedInvoke.Data, valCount, valIndex, outFlags, count);
        }

        /// <summary>
        /// The enum is cast to int because the native signature takes a plain int, so the enum's
        /// numeric values must match what the library expects.
        /// </summary>
        public static int GetConformityFlag(PdfA.PdfAConformityName name, long[] outFlags, int count)
        {
            if (Product.Uses32Bit)
                return NativeMethods.GetConformityFlag32(ManagedInvoke.Data, (int)name, outFlags, count);

            return NativeMethods.GetConformityFlag64(ManagedInvoke.Data, (int)name, outFlags, count);
        }

        [System.Security.SuppressUnmanagedCodeSecurity]
        private static class NativeMethods
        {
            /// <summary>
            /// ExactSpelling makes the runtime look up only this exact export name, with no A or W
            /// suffix tried. SetLastError makes the runtime save the thread's last error after the
            /// call for Marshal.GetLastWin32Error.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NValidation_GetValidationFlags", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true)]
            public static extern int GetValidationFlags32(IntPtr data, int levelCode, long[] outFlags, int count);

            [DllImport("ABCpdf14-64.dll", EntryPoint = "NValidation_GetValidationFlags", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true)]
            public static extern int GetValidationFlags64(IntPtr data, int levelCode, long[] outFlags, int count);

            [DllImport("ABCpdf14-32.dll", EntryPoint = "NValidation_GetConformityFlags", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true)]
            public static extern int GetConformityFlags32(IntPtr data, int valCount, int valIndex, long[] outFlags, int count);

            [DllImport("ABCpdf14-64.dll", EntryPoint = "NValidation_GetConformityFlags", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true)]
            public static extern int GetConformityFlags64(IntPtr data, int valCount, int valIndex, long[] outFlags, int count);

            [DllImport("ABCpdf14-32.dll", EntryPoint = "NValidation_GetConformityFlag", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true)]
            public static extern int GetConformityFlag32(IntPtr data, int name, long[] outFlags, int count);

            [DllImport("ABCpdf14-64.dll", EntryPoint = "NValidation_GetConformityFlag", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true)]
            public static extern int GetConformityFlag64(IntPtr data, int name, long[] outFlags, int count);
        }
    }
}
