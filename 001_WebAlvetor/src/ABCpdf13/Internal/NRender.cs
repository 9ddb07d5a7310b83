/*
 * Wraps a native render handle as a value type. The constructor registers the pointer with
 * ManagedInvoke.AddRef. Delete frees the native object, then calls ManagedInvoke.DecRef. Options
 * returns an NRenderOpts view over the options pointer the native side gives back. Each native
 * call goes to the 32-bit or 64-bit DLL according to Product.Uses32Bit, so the same struct serves
 * either process.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;

namespace WebAlvetor.ABCpdf13.Internal
{
    [StructLayout(LayoutKind.Auto)]
    [SecuritySafeCritical]
    internal partial struct NRender : INOwnedPtr, INPtr
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IntPtr _p;

        /// <summary>
        /// Registers the pointer as soon as it is wrapped; pair each constructed value with one
        /// Delete so AddRef and DecRef stay balanced. Copying the struct copies only the pointer
        /// and adds no further reference.
        /// </summary>
        internal NRender(IntPtr p)
        {
            _p = p;
            ManagedInvoke.AddRef(_p);
        }


        public bool IsNull
        {
            get { return _p == IntPtr.Zero; }
        }

        internal IntPtr P
        {
            get { return _p; }
        }


        public override bool Equals(object obj)
        {
            return obj is NRender && this == (NRender)obj;
        }

        public override int GetHashCode()
        {
            return _p.GetHashCode();
        }


        /// <summary>
        /// Equality is pointer identity, so two wrappers around the same native object compare
        /// equal; Equals and GetHashCode follow the same rule.
        /// </summary>
        public static bool operator ==(NRender v0, NRender v1)
        {
            return v0._p == v1._p;
        }


        /// <summary>
        /// The native delete runs before DecRef. _p is not cleared afterwards, so IsNull still
        /// reports false and any copy still holds the freed pointer; none of them may be used after
        /// this call.
        /// </summary>
        public void Delete()
        {
            if (Product.Uses32Bit)
                NativeMethods.NRender_Delete(_p);
            else
                NativeMethods.NRender_Delete_64(_p);

            ManagedInvoke.DecRef(_p);
        }


        public NRenderOpts Options
        {
            get
            {
                // The options pointer is wrapped through the two-argument NRenderOpts constructor,
                // which does not call ManagedInvoke.AddRef.
                return new NRenderOpts(false, Product.Uses32Bit ? NativeMethods.NRender_GetOptions(_p) : NativeMethods.NRender_GetOptions_64(_p));
            }
        }

        [SuppressUnmanagedCodeSecurity]
        private static class NativeMethods
        {
            [DllImport("ABCpdf13-32.dll", EntryPoint = "NRender_Delete", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void NRender_Delete(IntPtr p);

            [DllImport("ABCpdf13-64.dll", EntryPoint = "NRender_Delete", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void NRender_Delete_64(IntPtr p);

            [DllImport("ABCpdf13-32.dll", EntryPoint = "NRender_GetOptions", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr NRender_GetOptions(IntPtr p);

            [DllImport("ABCpdf13-64.dll", EntryPoint = "NRender_GetOptions", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr NRender_GetOptions_64(IntPtr p);
        }
    }
}
