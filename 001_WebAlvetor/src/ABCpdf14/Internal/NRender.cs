/*
 * Wraps a native render handle as a value type whose identity is the raw pointer. The constructor
 * registers the pointer with ManagedInvoke.AddRef. Delete frees the native object and then calls
 * ManagedInvoke.DecRef. Options returns the native options object wrapped as NRenderOpts. Every
 * native call picks the 32-bit or 64-bit library export by Product.Uses32Bit, so both libraries
 * are called through the same entry point names.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Internal;

[StructLayout(LayoutKind.Auto), SecuritySafeCritical]
internal partial struct NRender : INOwnedPtr, INPtr {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    readonly IntPtr ptr;
    /// <summary>
    /// Calls ManagedInvoke.AddRef on every pointer, zero included; Delete makes the matching
    /// DecRef.
    /// </summary>
    internal NRender(IntPtr p) {
        ptr = p;
        ManagedInvoke.AddRef(ptr);
    }
    public bool IsNull { get { return ptr == IntPtr.Zero; } }
    internal IntPtr P { get { return ptr; } }
    /// <summary>
    /// Equality and hashing look only at the pointer, so any two copies wrapping the same handle
    /// are equal.
    /// </summary>
    public override bool Equals(object obj) { return obj is NRender && this == (NRender)obj; }
    public override int GetHashCode() { return ptr.GetHashCode(); }
    public static bool operator ==(NRender v0, NRender v1) { return v0.ptr == v1.ptr; }
    public static bool operator !=(NRender v0, NRender v1) { return !(v0 == v1); }
    /// <summary>
    /// Native deletion runs before DecRef. Afterwards every copy of this struct that holds the same
    /// pointer refers to a deleted native object.
    /// </summary>
    public void Delete() {
        if (Product.Uses32Bit)
            Native.DeleteX86(ptr);
        else
            Native.DeleteX64(ptr);
        ManagedInvoke.DecRef(ptr);
    }
    public NRenderOpts Options {
        // Uses the two-argument NRenderOpts constructor, which does not call AddRef. Each read
        // builds a new wrapper with its own Managed part, so metadata edits held in one result are
        // not seen through another.
        get {
            if (Product.Uses32Bit)
                return new NRenderOpts(false, Native.GetOptionsX86(ptr));
            return new NRenderOpts(false, Native.GetOptionsX64(ptr));
        }
    }
    [SuppressUnmanagedCodeSecurity]
    static class Native {
        #region NRender_Delete(IntPtr handle)
        [DllImport("ABCpdf14-32.dll", EntryPoint = "NRender_Delete", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void DeleteX86(IntPtr handle);
        [DllImport("ABCpdf14-64.dll", EntryPoint = "NRender_Delete", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void DeleteX64(IntPtr handle);

        #endregion
        #region NRender_GetOptions(IntPtr handle)
        [DllImport("ABCpdf14-32.dll", EntryPoint = "NRender_GetOptions", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr GetOptionsX86(IntPtr handle);
        [DllImport("ABCpdf14-64.dll", EntryPoint = "NRender_GetOptions", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr GetOptionsX64(IntPtr handle);

        #endregion
    }
}
