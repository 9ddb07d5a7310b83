/*
 * Wraps a native render reference as a value type whose identity is its pointer. The constructor
 * calls ManagedInvoke.AddRef, and Delete releases the reference through NThing_DeleteRenderRef
 * before calling ManagedInvoke.DecRef. Both calls choose the 32-bit or 64-bit library by
 * Product.Uses32Bit.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Internal;

[StructLayout(LayoutKind.Auto), SecuritySafeCritical]
internal partial struct NRenderRef : INOwnedPtr, INPtr {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    readonly IntPtr ptr;
    internal NRenderRef(IntPtr p) {
        ptr = p;
        ManagedInvoke.AddRef(ptr);
    }
    public bool IsNull { get { return ptr == IntPtr.Zero; } }
    public override bool Equals(object obj) { return obj is NRenderRef && this == (NRenderRef)obj; }
    public override int GetHashCode() { return ptr.GetHashCode(); }
    public static bool operator ==(NRenderRef v0, NRenderRef v1) { return v0.ptr == v1.ptr; }
    public static bool operator !=(NRenderRef v0, NRenderRef v1) { return !(v0 == v1); }
    /// <summary>
    /// The native call also receives ManagedInvoke.Data along with the handle. This struct has no P
    /// accessor, so Delete is the only place the pointer is handed to native code.
    /// </summary>
    public void Delete() {
        if (Product.Uses32Bit)
            Native.DeleteRenderRefX86(ManagedInvoke.Data, ptr);
        else
            Native.DeleteRenderRefX64(ManagedInvoke.Data, ptr);
        ManagedInvoke.DecRef(ptr);
    }
    [SuppressUnmanagedCodeSecurity]
    static class Native {
        #region NThing_DeleteRenderRef(IntPtr data, IntPtr handle);
        [DllImport("ABCpdf14-32.dll", EntryPoint = "NThing_DeleteRenderRef", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void DeleteRenderRefX86(IntPtr data, IntPtr handle);
        [DllImport("ABCpdf14-64.dll", EntryPoint = "NThing_DeleteRenderRef", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void DeleteRenderRefX64(IntPtr data, IntPtr handle);

        #endregion
    }
}
