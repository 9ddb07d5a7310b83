/*
 * Wraps a native render-reference handle. Construction registers the pointer with
 * ManagedInvoke.AddRef. Delete asks the native library to delete it, passing ManagedInvoke.Data
 * alongside the pointer, and then calls ManagedInvoke.DecRef. Equality and hashing use the pointer
 * alone, and each native call goes to the 32-bit or 64-bit DLL per Product.Uses32Bit.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;

namespace WebAlvetor.ABCpdf13.Internal
{
    [StructLayout(LayoutKind.Auto)]
    [SecuritySafeCritical]
    internal partial struct NRenderRef : INOwnedPtr, INPtr
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IntPtr _p;

        internal NRenderRef(IntPtr p)
        {
            _p = p;
            ManagedInvoke.AddRef(_p);
        }


        public bool IsNull
        {
            get { return _p == IntPtr.Zero; }
        }


        public override bool Equals(object obj)
        {
            return obj is NRenderRef && this == (NRenderRef)obj;
        }

        public override int GetHashCode()
        {
            return _p.GetHashCode();
        }


        public static bool operator ==(NRenderRef v0, NRenderRef v1)
        {
            return v0._p == v1._p;
        }


        /// <summary>
        /// Unlike NRender and NRenderOpts, deletion goes through the NThing_DeleteRenderRef export
        /// and takes ManagedInvoke.Data as its first argument. The native call comes before DecRef,
        /// and _p is not cleared, so the wrapper and its copies must not be reused afterwards.
        /// </summary>
        public void Delete()
        {
            if (Product.Uses32Bit)
                NativeMethods.NThing_DeleteRenderRef(ManagedInvoke.Data, _p);
            else
                NativeMethods.NThing_DeleteRenderRef_64(ManagedInvoke.Data, _p);
            ManagedInvoke.DecRef(_p);
        }

        [SuppressUnmanagedCodeSecurity]
        private static class NativeMethods
        {
            [DllImport("ABCpdf13-32.dll", EntryPoint = "NThing_DeleteRenderRef", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void NThing_DeleteRenderRef(IntPtr data, IntPtr p);

            [DllImport("ABCpdf13-64.dll", EntryPoint = "NThing_DeleteRenderRef", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void NThing_DeleteRenderRef_64(IntPtr data, IntPtr p);
        }
    }
}
