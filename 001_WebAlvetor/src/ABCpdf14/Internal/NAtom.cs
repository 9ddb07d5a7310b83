/*
 * Wraps a native atom handle in a small value type and sends each operation to the same-named
 * export of either the 32-bit or the 64-bit native library, choosing per call from
 * Product.Uses32Bit. A handle is registered through ManagedInvoke.AddRef when the constructor
 * wraps it and released through Delete, which deletes it natively and then calls
 * ManagedInvoke.DecRef. Plain getters call straight through, while creators, setters and bulk
 * reads call NativeInvoke.NI() first. Bulk reads hand the native side a callback on a small helper
 * object, which builds the managed array or dictionary that the method returns once the call ends.
 * Static creators and list functions pass ManagedInvoke.Data as a shared context in place of an
 * atom.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Internal
{
    [StructLayout(LayoutKind.Auto), System.Security.SecuritySafeCritical()]
    internal partial struct NAtom : INOwnedPtr, INPtr
    {
        /// <summary>
        /// The native handle, and the only state the struct carries, so copying an NAtom copies the
        /// handle and nothing else. IntPtr.Zero is the null atom that IsNull reports. The attribute
        /// hides it from debugger variable windows, and AddressString gives a formatted view of it
        /// instead.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IntPtr ptr;
        /// <summary>
        /// Every wrapped handle, including those that getters such as get_PropAtom return, passes
        /// through here and is registered with ManagedInvoke.AddRef. A default(NAtom) skips this
        /// path, holds IntPtr.Zero and is never registered. A later struct copy is not registered
        /// again either.
        /// </summary>
        internal NAtom(IntPtr p) { ptr = p; ManagedInvoke.AddRef(ptr); }
        /// <summary>
        /// The attribute removes the runtime's security stack walk on each call into these imports.
        /// Every export is declared twice with the same EntryPoint, once for the 32-bit library and
        /// once for the 64-bit one, and the wrappers below pick between the pair at run time.
        /// </summary>
        [SuppressUnmanagedCodeSecurity]
        private static class NativeMethods
        {
            /// <summary>
            /// Takes the shared ManagedInvoke.Data context first and the data pointer second. Cdecl
            /// means the caller cleans the stack, and SetLastError makes the runtime keep the
            /// native last-error code after the call.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NAtom_FreeData", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void FreeDataX86(IntPtr data, IntPtr atomData);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NAtom_FreeData", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void FreeDataX64(IntPtr data, IntPtr atomData);
            /// <summary>
            /// The type argument is the AtomType enum value cast to int by NewFromType, so the
            /// enum's numbers must match what the native side expects.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NAtom_NewFromType", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr NewFromTypeX86(IntPtr data, int type);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NAtom_NewFromType", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr NewFromTypeX64(IntPtr data, int type);
            /// <summary>
            /// CharSet.Unicode marshals the managed string as a UTF-16 buffer for the length of the
            /// call.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NAtom_NewFromString", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr NewFromStringX86(IntPtr data, string value);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NAtom_NewFromString", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr NewFromStringX64(IntPtr data, string value);
            /// <summary>
            /// The byte array is marshaled as a pointer to its contents, and length says how many
            /// bytes to read. addItem may be null, which the single-result overload of
            /// NewArrayFromStream passes.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NAtom_NewArrayFromStream", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr NewArrayFromStreamX86(IntPtr data, byte[] stream, int length, AddItem addItem);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NAtom_NewArrayFromStream", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr NewArrayFromStreamX64(IntPtr data, byte[] stream, int length, AddItem addItem);
            /// <summary>
            /// The error text comes back as a BSTR, which the marshaler turns into a managed string
            /// and frees. Layers go in as an array of raw pointers with their count.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NAtom_NewArrayFromLayers", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr NewArrayFromLayersX86(IntPtr data, IntPtr[] layers, int count, AddItem addItem, [MarshalAs(UnmanagedType.BStr)]out string error);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NAtom_NewArrayFromLayers", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr NewArrayFromLayersX64(IntPtr data, IntPtr[] layers, int count, AddItem addItem, [MarshalAs(UnmanagedType.BStr)]out string error);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NAtom_NewArrayFromLayers", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr NewArrayFromLayersX86(IntPtr data, ref IntPtr layers, int count, AddItem addItem, [MarshalAs(UnmanagedType.BStr)]out string error);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NAtom_NewArrayFromLayers", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr NewArrayFromLayersX64(IntPtr data, ref IntPtr layers, int count, AddItem addItem, [MarshalAs(UnmanagedType.BStr)]out string error);
            /// <summary>
            /// Deletes the native atom. The managed wrapper Delete pairs this with
            /// ManagedInvoke.DecRef.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NAtom_Delete", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void DeleteX86(IntPtr atom);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NAtom_Delete", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void DeleteX64(IntPtr atom);
            /// <summary>
            /// Returns the inner atom pointer that NativeSame compares. Two different wrapper
            /// handles can yield the same unwrapped pointer.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NAtom_get_UnwrappedAtom", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr GetUnwrappedAtomX86(IntPtr atom);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NAtom_get_UnwrappedAtom", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr GetUnwrappedAtomX64(IntPtr atom);
            /// <summary>
            /// The mode argument selects the kind of comparison: Compare passes 0 for ordering, and
            /// ValueEquals passes 1 and treats any nonzero result as equal.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NAtom_Compare", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern int CompareX86(IntPtr atom, IntPtr other, int mode);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NAtom_Compare", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern int CompareX64(IntPtr atom, IntPtr other, int mode);
            /// <summary>
            /// Copies count items from source, starting at sourceIndex, into this atom at index.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NAtom_InsertRange", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void InsertRangeX86(IntPtr atom, int index, IntPtr source, int sourceIndex, int count);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NAtom_InsertRange", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void InsertRangeX64(IntPtr atom, int index, IntPtr source, int sourceIndex, int count);
            /// <summary>
            /// One export serves two wrappers: AllocateRange passes amount 0, and RotateRange
            /// passes the real amount and checks the int result.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NAtom_AllocRotateRange", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern int AllocRotateRangeX86(IntPtr atom, int index, int count, int amount);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NAtom_AllocRotateRange", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern int AllocRotateRangeX64(IntPtr atom, int index, int count, int amount);
            /// <summary>
            /// Properties are addressed by a type code and an index. The same pattern repeats below
            /// for 64-bit integers, doubles, strings, raw data and atom pointers.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NAtom_get_PropInt32", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern int GetPropInt32X86(IntPtr atom, int type, int index);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NAtom_get_PropInt32", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern int GetPropInt32X64(IntPtr atom, int type, int index);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NAtom_set_PropInt32", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void SetPropInt32X86(IntPtr atom, int type, int index, int value);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NAtom_set_PropInt32", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void SetPropInt32X64(IntPtr atom, int type, int index, int value);
            /// <summary>
            /// Returns a 64-bit value; the long marshals unchanged on both library builds.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NAtom_get_PropInt64", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern long GetPropInt64X86(IntPtr atom, int type, int index);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NAtom_get_PropInt64", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern long GetPropInt64X64(IntPtr atom, int type, int index);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NAtom_set_PropInt64", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void SetPropInt64X86(IntPtr atom, int type, int index, long value);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NAtom_set_PropInt64", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void SetPropInt64X64(IntPtr atom, int type, int index, long value);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NAtom_get_PropDouble", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern double GetPropDoubleX86(IntPtr atom, int type, int index);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NAtom_get_PropDouble", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern double GetPropDoubleX64(IntPtr atom, int type, int index);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NAtom_set_PropDouble", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void SetPropDoubleX86(IntPtr atom, int type, int index, double value);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NAtom_set_PropDouble", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void SetPropDoubleX64(IntPtr atom, int type, int index, double value);
            /// <summary>
            /// A BSTR return is converted to a managed string, and the marshaler frees the native
            /// BSTR.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NAtom_get_PropString", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string GetPropStringX86(IntPtr atom, int type, int index);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NAtom_get_PropString", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string GetPropStringX64(IntPtr atom, int type, int index);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NAtom_set_PropString", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void SetPropStringX86(IntPtr atom, int type, int index, string value);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NAtom_set_PropString", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void SetPropStringX64(IntPtr atom, int type, int index, string value);
            /// <summary>
            /// Hands back a native pointer and a byte length through out parameters rather than
            /// copying into a managed array.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NAtom_get_PropData", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void GetPropDataX86(IntPtr atom, int type, int index, out IntPtr data, out int length);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NAtom_get_PropData", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void GetPropDataX64(IntPtr atom, int type, int index, out IntPtr data, out int length);
            /// <summary>
            /// Passes the managed bytes as a pointer plus an explicit length, so length may cover
            /// less than the whole array.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NAtom_set_PropData", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void SetPropDataX86(IntPtr atom, int type, int index, byte[] data, int length);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NAtom_set_PropData", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void SetPropDataX64(IntPtr atom, int type, int index, byte[] data, int length);
            /// <summary>
            /// Atom-valued properties travel as raw IntPtr values, and get_PropAtom wraps the
            /// result with the constructor.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NAtom_get_PropIntPtr", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr GetPropIntPtrX86(IntPtr atom, int type, int index);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NAtom_get_PropIntPtr", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr GetPropIntPtrX64(IntPtr atom, int type, int index);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NAtom_set_PropIntPtr", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void SetPropIntPtrX86(IntPtr atom, int type, int index, IntPtr value);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NAtom_set_PropIntPtr", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void SetPropIntPtrX64(IntPtr atom, int type, int index, IntPtr value);
            /// <summary>
            /// Named accessors address a value by type code and a UTF-16 name string instead of by
            /// index.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NAtom_get_NamedIntPtr", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr GetNamedIntPtrX86(IntPtr atom, int type, string name);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NAtom_get_NamedIntPtr", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr GetNamedIntPtrX64(IntPtr atom, int type, string name);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NAtom_set_NamedIntPtr", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void SetNamedIntPtrX86(IntPtr atom, int type, string name, IntPtr value);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NAtom_set_NamedIntPtr", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void SetNamedIntPtrX64(IntPtr atom, int type, string name, IntPtr value);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NAtom_get_NamedInt32", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern int GetNamedInt32X86(IntPtr atom, int type, string name);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NAtom_get_NamedInt32", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern int GetNamedInt32X64(IntPtr atom, int type, string name);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NAtom_set_NamedInt32", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void SetNamedInt32X86(IntPtr atom, int type, string name, int value);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NAtom_set_NamedInt32", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void SetNamedInt32X64(IntPtr atom, int type, string name, int value);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NAtom_get_NamedDouble", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern double GetNamedDoubleX86(IntPtr atom, int type, string name);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NAtom_get_NamedDouble", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern double GetNamedDoubleX64(IntPtr atom, int type, string name);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NAtom_set_NamedDouble", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void SetNamedDoubleX86(IntPtr atom, int type, string name, double value);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NAtom_set_NamedDouble", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void SetNamedDoubleX64(IntPtr atom, int type, string name, double value);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NAtom_get_NamedString", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string GetNamedStringX86(IntPtr atom, int type, string name);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NAtom_get_NamedString", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string GetNamedStringX64(IntPtr atom, int type, string name);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NAtom_set_NamedString", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void SetNamedStringX86(IntPtr atom, int type, string name, string value);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NAtom_set_NamedString", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void SetNamedStringX64(IntPtr atom, int type, string name, string value);
            /// <summary>
            /// Searches count items from start for the given item handle and returns an int
            /// position.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NAtom_GetIndexOfItem", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern int GetIndexOfItemX86(IntPtr atom, int type, int start, int count, IntPtr item);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NAtom_GetIndexOfItem", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern int GetIndexOfItemX64(IntPtr atom, int type, int start, int count, IntPtr item);
            /// <summary>
            /// The bool return marshals as a 4-byte Win32 BOOL by default. The value is passed by
            /// ref, so the caller's initial value goes in and whatever the engine writes comes
            /// back; the soup handle comes from NSoup.P.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NAtom_GetInt32", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern bool GetInt32X86(IntPtr atom, IntPtr soup, int type, ref int value);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NAtom_GetInt32", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern bool GetInt32X64(IntPtr atom, IntPtr soup, int type, ref int value);
            /// <summary>
            /// The double counterpart of GetInt32, with the same by-ref value and BOOL result.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NAtom_GetDouble", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern bool GetDoubleX86(IntPtr atom, IntPtr soup, int type, ref double value);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NAtom_GetDouble", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern bool GetDoubleX64(IntPtr atom, IntPtr soup, int type, ref double value);
            /// <summary>
            /// Reads the atom as a string through the soup, returned as a BSTR that the marshaler
            /// converts and frees.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NAtom_GetString", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string GetStringX86(IntPtr atom, IntPtr soup, int type);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NAtom_GetString", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string GetStringX64(IntPtr atom, IntPtr soup, int type);
            /// <summary>
            /// Indexed item reads take an int position inside the atom; their mapped twins below
            /// take a string key instead.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NAtom_GetIndexedItemInt32", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern bool GetIndexedItemInt32X86(IntPtr atom, IntPtr soup, int type, int index, ref int value);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NAtom_GetIndexedItemInt32", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern bool GetIndexedItemInt32X64(IntPtr atom, IntPtr soup, int type, int index, ref int value);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NAtom_GetIndexedItemDouble", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern bool GetIndexedItemDoubleX86(IntPtr atom, IntPtr soup, int type, int index, ref double value);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NAtom_GetIndexedItemDouble", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern bool GetIndexedItemDoubleX64(IntPtr atom, IntPtr soup, int type, int index, ref double value);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NAtom_GetIndexedItemString", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string GetIndexedItemStringX86(IntPtr atom, IntPtr soup, int type, int index);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NAtom_GetIndexedItemString", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string GetIndexedItemStringX64(IntPtr atom, IntPtr soup, int type, int index);
            /// <summary>
            /// def is the default value for items, and the native side calls create with a length
            /// and writes into the buffer it returns.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NAtom_GetArrFromIndexedInt32", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void GetArrFromIndexedInt32X86(IntPtr atom, IntPtr soup, int type, int def, CreateArray create);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NAtom_GetArrFromIndexedInt32", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void GetArrFromIndexedInt32X64(IntPtr atom, IntPtr soup, int type, int def, CreateArray create);
            /// <summary>
            /// Double form of the array fill. It uses the same CreateArray callback, so
            /// ArrCreator&lt;double&gt; supplies an 8-byte-per-item buffer.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NAtom_GetArrFromIndexedDouble", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void GetArrFromIndexedDoubleX86(IntPtr atom, IntPtr soup, int type, double def, CreateArray create);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NAtom_GetArrFromIndexedDouble", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void GetArrFromIndexedDoubleX64(IntPtr atom, IntPtr soup, int type, double def, CreateArray create);
            /// <summary>
            /// Streams strings back through the setter in batches instead of filling a buffer.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NAtom_EnumIndexedString", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void EnumIndexedStringX86(IntPtr atom, IntPtr soup, int type, SetIndexedString setter);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NAtom_EnumIndexedString", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void EnumIndexedStringX64(IntPtr atom, IntPtr soup, int type, SetIndexedString setter);
            /// <summary>
            /// The mapped lookups key items by a UTF-16 string and report success through the BOOL
            /// result.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NAtom_GetMappedItemInt32", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern bool GetMappedItemInt32X86(IntPtr atom, IntPtr soup, int type, string key, ref int value);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NAtom_GetMappedItemInt32", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern bool GetMappedItemInt32X64(IntPtr atom, IntPtr soup, int type, string key, ref int value);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NAtom_GetMappedItemDouble", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern bool GetMappedItemDoubleX86(IntPtr atom, IntPtr soup, int type, string key, ref double value);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NAtom_GetMappedItemDouble", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern bool GetMappedItemDoubleX64(IntPtr atom, IntPtr soup, int type, string key, ref double value);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NAtom_GetMappedItemString", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string GetMappedItemStringX86(IntPtr atom, IntPtr soup, int type, string key);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NAtom_GetMappedItemString", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string GetMappedItemStringX64(IntPtr atom, IntPtr soup, int type, string key);
            /// <summary>
            /// Enumerates mapped entries one callback at a time. def is passed to the native side
            /// with each call.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NAtom_EnumMappedInt32", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void EnumMappedInt32X86(IntPtr atom, IntPtr soup, int type, int def, MappedValueCallback callback);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NAtom_EnumMappedInt32", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void EnumMappedInt32X64(IntPtr atom, IntPtr soup, int type, int def, MappedValueCallback callback);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NAtom_EnumMappedDouble", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void EnumMappedDoubleX86(IntPtr atom, IntPtr soup, int type, double def, MappedValueCallback callback);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NAtom_EnumMappedDouble", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void EnumMappedDoubleX64(IntPtr atom, IntPtr soup, int type, double def, MappedValueCallback callback);
            /// <summary>
            /// String entries come through MappedStringCallback, which adds data and length
            /// pointers to the value-pointer layout.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NAtom_EnumMappedString", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void EnumMappedStringX86(IntPtr atom, IntPtr soup, int type, MappedStringCallback callback);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NAtom_EnumMappedString", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void EnumMappedStringX64(IntPtr atom, IntPtr soup, int type, MappedStringCallback callback);
            /// <summary>
            /// The three ref arguments go in with the caller's values and come back updated by the
            /// native side.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NAtom_GetArrayData", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void GetArrayDataX86(IntPtr atom, int flags, int index, int count, int itemsPerLine, ref IntPtr atomOutData, ref int outLen, ref int outAtomPos);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NAtom_GetArrayData", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void GetArrayDataX64(IntPtr atom, int flags, int index, int count, int itemsPerLine, ref IntPtr atomOutData, ref int outLen, ref int outAtomPos);
            /// <summary>
            /// Reports results through returnResult, passing callContext back so the caller can
            /// tell calls apart. matches is a UTF-16 string.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NAtom_FindArrayOpAtoms", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void FindArrayOpAtomsX86(IntPtr atom, int index, int count, OperationCallbackDelegate returnResult, IntPtr callContext, string matches);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NAtom_FindArrayOpAtoms", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void FindArrayOpAtomsX64(IntPtr atom, int index, int count, OperationCallbackDelegate returnResult, IntPtr callContext, string matches);
            /// <summary>
            /// The static list form works on ManagedInvoke.Data rather than on a single atom and
            /// pulls its atoms through callWithAtoms.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NAtom_GetListData", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void GetListDataX86(IntPtr data, int count, OperationCallbackDelegate callWithAtoms, IntPtr callContext, int flags, int itemsPerLine, ref IntPtr atomOutData, ref int outLen, ref int outAtomPos);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NAtom_GetListData", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void GetListDataX64(IntPtr data, int count, OperationCallbackDelegate callWithAtoms, IntPtr callContext, int flags, int itemsPerLine, ref IntPtr atomOutData, ref int outLen, ref int outAtomPos);
            /// <summary>
            /// The list version of the operator search. Like GetListData, it has no atom argument
            /// and runs on the shared context.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NAtom_FindListOpAtoms", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern void FindListOpAtomsX86(IntPtr data, int count, OperationCallbackDelegate callWithAtoms, IntPtr callContext, string matches);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NAtom_FindListOpAtoms", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern void FindListOpAtomsX64(IntPtr data, int count, OperationCallbackDelegate callWithAtoms, IntPtr callContext, string matches);
            /// <summary>
            /// The key is passed as a pointer plus a char count (iCount), and each value arrives
            /// through pointers that the receiver dereferences. The callback's bool answer goes
            /// back to the native enumerator.
            /// </summary>
            public delegate bool MappedStringCallback(int ok, int iCount, IntPtr key, IntPtr vData, IntPtr vLens, IntPtr vInts);
            /// <summary>
            /// Same key layout as MappedStringCallback, with separate pointers for an int value and
            /// a double value; each receiver reads only the one that matches its type.
            /// </summary>
            public delegate bool MappedValueCallback(int ok, int iCount, IntPtr key, IntPtr vInts, IntPtr vDoubles);
        }
        /// <summary>
        /// Must return the address of a writable buffer of at least len items. ArrCreator.Create is
        /// the implementation used here.
        /// </summary>
        public delegate IntPtr CreateArray(int len);
        /// <summary>
        /// len is the total item count, i is where this batch starts, and count is the batch size.
        /// vList holds string pointers and vLens holds their char lengths.
        /// </summary>
        public delegate bool SetIndexedString(int len, int i, int count, IntPtr vList, IntPtr vLens);
        /// <summary>
        /// Delivers count int32 values starting at vList; Int32Adder.Add is the receiver.
        /// </summary>
        public delegate void AddItem(IntPtr vList, int count);
        /// <summary>
        /// Unlike the instance methods, this runs against ManagedInvoke.Data and takes no atom.
        /// </summary>
        public static void FreeData(IntPtr data) { NativeInvoke.NI(); if (Product.Uses32Bit) NativeMethods.FreeDataX86(ManagedInvoke.Data, data); else NativeMethods.FreeDataX64(ManagedInvoke.Data, data); }
        /// <summary>
        /// Checks only the wrapper handle; a non-null wrapper is not checked for any unwrapped
        /// content here.
        /// </summary>
        public bool IsNull { get { return ptr == IntPtr.Zero; } }
        public string AddressString { get { return Utilities.GetAddressString(ptr); } }
        /// <summary>
        /// Raw handle for other wrappers in this assembly that need to pass it to native code.
        /// </summary>
        internal IntPtr P { get { return ptr; } }
        /// <summary>
        /// Boxed comparison that reuses operator ==, so it is handle identity and not value
        /// equality.
        /// </summary>
        public override bool Equals(object obj) { return obj is NAtom && this == (NAtom)obj; }
        /// <summary>
        /// Hashes the handle, matching ==, so two wrappers of the same handle land in the same
        /// bucket.
        /// </summary>
        public override int GetHashCode() { return ptr.GetHashCode(); }
        /// <summary>
        /// Compares wrapper handles only. Two distinct handles to the same underlying atom are
        /// unequal here; NativeSame or ValueEquals is needed for that.
        /// </summary>
        public static bool operator ==(NAtom v0, NAtom v1) { return v0.ptr == v1.ptr; }
        public static bool operator !=(NAtom v0, NAtom v1) { return !(v0 == v1); }
        /// <summary>
        /// Two null atoms are the same, and a null and a non-null atom are not. Otherwise it
        /// compares the unwrapped pointers, which costs two native calls. For example, wrappers
        /// 0x10 and 0x20 that both unwrap to 0x80 give true here, but false under ==.
        /// </summary>
        public static bool NativeSame(NAtom v0, NAtom v1) { return v0.IsNull ? v1.IsNull : (!v1.IsNull && v0.UnwrappedAtom == v1.UnwrappedAtom); }
        /// <summary>
        /// The native delete runs before DecRef, so the handle is still registered while the engine
        /// frees it. Copies of this struct keep the old pointer afterwards, so none of them should
        /// be used again.
        /// </summary>
        public void Delete() { if (Product.Uses32Bit) NativeMethods.DeleteX86(ptr); else NativeMethods.DeleteX64(ptr); ManagedInvoke.DecRef(ptr); }
        /// <summary>
        /// Calls native code on each read; it is not cached, and a null ptr is passed through as
        /// is.
        /// </summary>
        public IntPtr UnwrappedAtom { get { return Product.Uses32Bit ? NativeMethods.GetUnwrappedAtomX86(ptr) : NativeMethods.GetUnwrappedAtomX64(ptr); } }
        /// <summary>
        /// Value comparison through mode 1; the native int result is reduced to a bool, with any
        /// nonzero value meaning equal.
        /// </summary>
        public bool ValueEquals(NAtom other) { return (Product.Uses32Bit ? NativeMethods.CompareX86(ptr, other.ptr, 1) : NativeMethods.CompareX64(ptr, other.ptr, 1)) != 0; }
        /// <summary>
        /// Passes source.ptr directly, so a null source sends IntPtr.Zero to the engine.
        /// </summary>
        public void InsertRange(int index, NAtom source, int sourceIndex, int count) { NativeInvoke.NI(); if (Product.Uses32Bit) NativeMethods.InsertRangeX86(ptr, index, source.ptr, sourceIndex, count); else NativeMethods.InsertRangeX64(ptr, index, source.ptr, sourceIndex, count); }
        /// <summary>
        /// The new handle goes through the constructor, so it is registered and must later be
        /// released with Delete.
        /// </summary>
        public static NAtom NewFromType(AtomType type) { NativeInvoke.NI(); return new NAtom(Product.Uses32Bit ? NativeMethods.NewFromTypeX86(ManagedInvoke.Data, (int)type) : NativeMethods.NewFromTypeX64(ManagedInvoke.Data, (int)type)); }
        /// <summary>
        /// A null value marshals as a null pointer; the native side decides what that creates.
        /// </summary>
        public static NAtom NewFromString(string value) { NativeInvoke.NI(); return new NAtom(Product.Uses32Bit ? NativeMethods.NewFromStringX86(ManagedInvoke.Data, value) : NativeMethods.NewFromStringX64(ManagedInvoke.Data, value)); }
        /// <summary>
        /// Passes a null AddItem, so no offsets are collected. length should not exceed
        /// stream.Length, because the native side reads that many bytes from the pinned array.
        /// </summary>
        public static NAtom NewArrayFromStream(byte[] stream, int length) { NativeInvoke.NI(); return new NAtom(Product.Uses32Bit ? NativeMethods.NewArrayFromStreamX86(ManagedInvoke.Data, stream, length, null) : NativeMethods.NewArrayFromStreamX64(ManagedInvoke.Data, stream, length, null)); }
        /// <summary>
        /// The engine hands the offset of each atom found back through the AddItem callback.
        /// </summary>
        public static NAtom NewArrayFromStream(byte[] stream, int length, out IList<int> offsets) { Int32Adder a = new Int32Adder { List = new List<int>() }; NativeInvoke.NI(); NAtom atom = new NAtom(Product.Uses32Bit ? NativeMethods.NewArrayFromStreamX86(ManagedInvoke.Data, stream, length, a.Add) : NativeMethods.NewArrayFromStreamX64(ManagedInvoke.Data, stream, length, a.Add)); offsets = a.List; return atom; }
        /// <summary>
        /// Passes a null AddItem, so no offsets are gathered; error is set by the native call
        /// whatever the result.
        /// </summary>
        public static NAtom NewArrayFromLayers(IntPtr[] layers, int count, out string error) { NativeInvoke.NI(); return new NAtom(Product.Uses32Bit ? NativeMethods.NewArrayFromLayersX86(ManagedInvoke.Data, layers, count, null, out error) : NativeMethods.NewArrayFromLayersX64(ManagedInvoke.Data, layers, count, null, out error)); }
        /// <summary>
        /// Offsets build up in call order inside the Int32Adder, and its list is handed out only
        /// after the native call returns. Calls with count zero or less add nothing.
        /// </summary>
        public static NAtom NewArrayFromLayers(IntPtr[] layers, int count, out IList<int> offsets, out string error) { Int32Adder a = new Int32Adder { List = new List<int>() }; NativeInvoke.NI(); NAtom atom = new NAtom(Product.Uses32Bit ? NativeMethods.NewArrayFromLayersX86(ManagedInvoke.Data, layers, count, a.Add, out error) : NativeMethods.NewArrayFromLayersX64(ManagedInvoke.Data, layers, count, a.Add, out error)); offsets = a.List; return atom; }
        /// <summary>
        /// Orders the two atoms; mode 0 asks for an ordering rather than the equality of ValueEquals.
        /// </summary>
        public int Compare(NAtom other) { return Product.Uses32Bit ? NativeMethods.CompareX86(ptr, other.ptr, 0) : NativeMethods.CompareX64(ptr, other.ptr, 0); }
        /// <summary>
        /// Inserts count empty items at index; the engine answers index + count on success.
        /// </summary>
        public int AllocateRange(int index, int count) { NativeInvoke.NI(); return Product.Uses32Bit ? NativeMethods.AllocRotateRangeX86(ptr, index, count, 0) : NativeMethods.AllocRotateRangeX64(ptr, index, count, 0); }
        /// <summary>
        /// Moves the count items at index on by amount places; true when the engine did it.
        /// </summary>
        public bool RotateRange(int index, int count, int amount) { NativeInvoke.NI(); return (Product.Uses32Bit ? NativeMethods.AllocRotateRangeX86(ptr, index, count, amount) : NativeMethods.AllocRotateRangeX64(ptr, index, count, amount)) == index + count; }
        /// <summary>
        /// Getters do not call NativeInvoke.NI(), unlike the setters below; each call reaches
        /// native code with this atom's handle.
        /// </summary>
        public int get_PropInt32(int type, int index) { return Product.Uses32Bit ? NativeMethods.GetPropInt32X86(ptr, type, index) : NativeMethods.GetPropInt32X64(ptr, type, index); }
        public long get_PropInt64(int type, int index) { return Product.Uses32Bit ? NativeMethods.GetPropInt64X86(ptr, type, index) : NativeMethods.GetPropInt64X64(ptr, type, index); }
        public double get_PropDouble(int type, int index) { return Product.Uses32Bit ? NativeMethods.GetPropDoubleX86(ptr, type, index) : NativeMethods.GetPropDoubleX64(ptr, type, index); }
        public string get_PropString(int type, int index) { return Product.Uses32Bit ? NativeMethods.GetPropStringX86(ptr, type, index) : NativeMethods.GetPropStringX64(ptr, type, index); }
        /// <summary>
        /// The returned handle is wrapped by the constructor, so each call registers it again
        /// through AddRef even if the same atom was read before.
        /// </summary>
        public NAtom get_PropAtom(int type, int index) { return new NAtom(Product.Uses32Bit ? NativeMethods.GetPropIntPtrX86(ptr, type, index) : NativeMethods.GetPropIntPtrX64(ptr, type, index)); }
        /// <summary>
        /// Copying and trimming are done by ObjectUtils.GetPropData, which receives this atom and
        /// the trim counts.
        /// </summary>
        public byte[] GetPropData(int type, int index, int trimStartBytes, int trimEndBytes) { return ObjectUtils.GetPropData(this, type, index, trimStartBytes, trimEndBytes); }
        /// <summary>
        /// Same registration rule as get_PropAtom: each call wraps and AddRefs the returned
        /// pointer.
        /// </summary>
        public NAtom get_NamedAtom(int type, string name) { return new NAtom(Product.Uses32Bit ? NativeMethods.GetNamedIntPtrX86(ptr, type, name) : NativeMethods.GetNamedIntPtrX64(ptr, type, name)); }
        public int get_NamedInt32(int type, string name) { return Product.Uses32Bit ? NativeMethods.GetNamedInt32X86(ptr, type, name) : NativeMethods.GetNamedInt32X64(ptr, type, name); }
        public double get_NamedDouble(int type, string name) { return Product.Uses32Bit ? NativeMethods.GetNamedDoubleX86(ptr, type, name) : NativeMethods.GetNamedDoubleX64(ptr, type, name); }
        public string get_NamedString(int type, string name) { return Product.Uses32Bit ? NativeMethods.GetNamedStringX86(ptr, type, name) : NativeMethods.GetNamedStringX64(ptr, type, name); }
        /// <summary>
        /// item is passed by its wrapper handle, so a null item sends IntPtr.Zero.
        /// </summary>
        public int GetIndexOfItem(int type, int start, int count, NAtom item) { return Product.Uses32Bit ? NativeMethods.GetIndexOfItemX86(ptr, type, start, count, item.ptr) : NativeMethods.GetIndexOfItemX64(ptr, type, start, count, item.ptr); }
        /// <summary>
        /// The soup is passed by its raw pointer. The bool says whether the native side produced a
        /// value.
        /// </summary>
        public bool GetInt32(NSoup soup, int type, ref int value) { return Product.Uses32Bit ? NativeMethods.GetInt32X86(ptr, soup.P, type, ref value) : NativeMethods.GetInt32X64(ptr, soup.P, type, ref value); }
        public bool GetDouble(NSoup soup, int type, ref double value) { return Product.Uses32Bit ? NativeMethods.GetDoubleX86(ptr, soup.P, type, ref value) : NativeMethods.GetDoubleX64(ptr, soup.P, type, ref value); }
        public string GetString(NSoup soup, int type) { return Product.Uses32Bit ? NativeMethods.GetStringX86(ptr, soup.P, type) : NativeMethods.GetStringX64(ptr, soup.P, type); }
        /// <summary>
        /// The int index overloads go to the indexed exports, and the string key overloads further
        /// down go to the mapped exports.
        /// </summary>
        public bool GetItemInt32(NSoup soup, int type, int index, ref int value) { return Product.Uses32Bit ? NativeMethods.GetIndexedItemInt32X86(ptr, soup.P, type, index, ref value) : NativeMethods.GetIndexedItemInt32X64(ptr, soup.P, type, index, ref value); }
        public bool GetItemDouble(NSoup soup, int type, int index, ref double value) { return Product.Uses32Bit ? NativeMethods.GetIndexedItemDoubleX86(ptr, soup.P, type, index, ref value) : NativeMethods.GetIndexedItemDoubleX64(ptr, soup.P, type, index, ref value); }
        public string GetItemString(NSoup soup, int type, int index) { return Product.Uses32Bit ? NativeMethods.GetIndexedItemStringX86(ptr, soup.P, type, index) : NativeMethods.GetIndexedItemStringX64(ptr, soup.P, type, index); }
        /// <summary>
        /// Same call shape as the indexed overload, but the item is found by key.
        /// </summary>
        public bool GetItemInt32(NSoup soup, int type, string key, ref int value) { return Product.Uses32Bit ? NativeMethods.GetMappedItemInt32X86(ptr, soup.P, type, key, ref value) : NativeMethods.GetMappedItemInt32X64(ptr, soup.P, type, key, ref value); }
        public bool GetItemDouble(NSoup soup, int type, string key, ref double value) { return Product.Uses32Bit ? NativeMethods.GetMappedItemDoubleX86(ptr, soup.P, type, key, ref value) : NativeMethods.GetMappedItemDoubleX64(ptr, soup.P, type, key, ref value); }
        public string GetItemString(NSoup soup, int type, string key) { return Product.Uses32Bit ? NativeMethods.GetMappedItemStringX86(ptr, soup.P, type, key) : NativeMethods.GetMappedItemStringX64(ptr, soup.P, type, key); }
        /// <summary>
        /// Each setter calls NativeInvoke.NI() before the native write.
        /// </summary>
        public void set_PropInt32(int type, int index, int val) { NativeInvoke.NI(); if (Product.Uses32Bit) NativeMethods.SetPropInt32X86(ptr, type, index, val); else NativeMethods.SetPropInt32X64(ptr, type, index, val); }
        public void set_PropInt64(int type, int index, long val) { NativeInvoke.NI(); if (Product.Uses32Bit) NativeMethods.SetPropInt64X86(ptr, type, index, val); else NativeMethods.SetPropInt64X64(ptr, type, index, val); }
        public void set_PropDouble(int type, int index, double val) { NativeInvoke.NI(); if (Product.Uses32Bit) NativeMethods.SetPropDoubleX86(ptr, type, index, val); else NativeMethods.SetPropDoubleX64(ptr, type, index, val); }
        public void set_PropString(int type, int index, string val) { NativeInvoke.NI(); if (Product.Uses32Bit) NativeMethods.SetPropStringX86(ptr, type, index, val); else NativeMethods.SetPropStringX64(ptr, type, index, val); }
        /// <summary>
        /// Unlike the other get_ methods, this one calls NativeInvoke.NI(). It returns a native
        /// pointer and length rather than managed bytes.
        /// </summary>
        public void get_PropData(int type, int index, out IntPtr outData, out int outLen) { NativeInvoke.NI(); if (Product.Uses32Bit) NativeMethods.GetPropDataX86(ptr, type, index, out outData, out outLen); else NativeMethods.GetPropDataX64(ptr, type, index, out outData, out outLen); }
        /// <summary>
        /// len is passed separately from data, so the engine reads only len bytes even from a
        /// larger array.
        /// </summary>
        public void set_PropData(int type, int index, byte[] data, int len) { NativeInvoke.NI(); if (Product.Uses32Bit) NativeMethods.SetPropDataX86(ptr, type, index, data, len); else NativeMethods.SetPropDataX64(ptr, type, index, data, len); }
        /// <summary>
        /// Stores the handle of val; val itself is not registered again here.
        /// </summary>
        public void set_PropAtom(int type, int index, NAtom val) { NativeInvoke.NI(); if (Product.Uses32Bit) NativeMethods.SetPropIntPtrX86(ptr, type, index, val.ptr); else NativeMethods.SetPropIntPtrX64(ptr, type, index, val.ptr); }
        public void set_NamedAtom(int type, string name, NAtom val) { NativeInvoke.NI(); if (Product.Uses32Bit) NativeMethods.SetNamedIntPtrX86(ptr, type, name, val.ptr); else NativeMethods.SetNamedIntPtrX64(ptr, type, name, val.ptr); }
        public void set_NamedInt32(int type, string name, int val) { NativeInvoke.NI(); if (Product.Uses32Bit) NativeMethods.SetNamedInt32X86(ptr, type, name, val); else NativeMethods.SetNamedInt32X64(ptr, type, name, val); }
        public void set_NamedDouble(int type, string name, double val) { NativeInvoke.NI(); if (Product.Uses32Bit) NativeMethods.SetNamedDoubleX86(ptr, type, name, val); else NativeMethods.SetNamedDoubleX64(ptr, type, name, val); }
        public void set_NamedString(int type, string name, string val) { NativeInvoke.NI(); if (Product.Uses32Bit) NativeMethods.SetNamedStringX86(ptr, type, name, val); else NativeMethods.SetNamedStringX64(ptr, type, name, val); }
        /// <summary>
        /// The native side calls a.Create with the item count and fills the pinned buffer it gets
        /// back. The finally block unpins even if the native call throws. If Create is never
        /// called, Arr stays null and null is returned.
        /// </summary>
        public int[] ToInt32Arr(NSoup soup, int type, int def) { ArrCreator<int> a = new ArrCreator<int>(); NativeInvoke.NI(); try { if (Product.Uses32Bit) NativeMethods.GetArrFromIndexedInt32X86(ptr, soup.P, type, def, a.Create); else NativeMethods.GetArrFromIndexedInt32X64(ptr, soup.P, type, def, a.Create); } finally { a.Final(); } return a.Arr; }
        /// <summary>
        /// Works like ToInt32Arr with doubles; def is the double default handed to the native side.
        /// </summary>
        public double[] ToDoubleArr(NSoup soup, int type, double def) { ArrCreator<double> a = new ArrCreator<double>(); NativeInvoke.NI(); try { if (Product.Uses32Bit) NativeMethods.GetArrFromIndexedDoubleX86(ptr, soup.P, type, def, a.Create); else NativeMethods.GetArrFromIndexedDoubleX64(ptr, soup.P, type, def, a.Create); } finally { a.Final(); } return a.Arr; }
        /// <summary>
        /// Without a try/finally, since StringArrSetter pins nothing. If the setter is never
        /// called, the result is null rather than an empty array.
        /// </summary>
        public string[] ToStringArr(NSoup soup, int type) { StringArrSetter a = new StringArrSetter(); NativeInvoke.NI(); if (Product.Uses32Bit) NativeMethods.EnumIndexedStringX86(ptr, soup.P, type, a.Set); else NativeMethods.EnumIndexedStringX64(ptr, soup.P, type, a.Set); return a.Arr; }
        /// <summary>
        /// Returns null if the native side never calls the setter, and an empty dictionary if it
        /// calls it only with ok equal to 0.
        /// </summary>
        public Dictionary<string, int> ToInt32Dict(NSoup soup, int type, int def) { Int32DictSetter a = new Int32DictSetter(); NativeInvoke.NI(); if (Product.Uses32Bit) NativeMethods.EnumMappedInt32X86(ptr, soup.P, type, def, a.Set); else NativeMethods.EnumMappedInt32X64(ptr, soup.P, type, def, a.Set); return a.Dict; }
        /// <summary>
        /// Same null-or-dictionary rule as ToInt32Dict, with double values.
        /// </summary>
        public Dictionary<string, double> ToDoubleDict(NSoup soup, int type, double def) { DoubleDictSetter a = new DoubleDictSetter(); NativeInvoke.NI(); if (Product.Uses32Bit) NativeMethods.EnumMappedDoubleX86(ptr, soup.P, type, def, a.Set); else NativeMethods.EnumMappedDoubleX64(ptr, soup.P, type, def, a.Set); return a.Dict; }
        /// <summary>
        /// String values may be null inside the dictionary when the native value pointer is zero.
        /// </summary>
        public Dictionary<string, string> ToStringDict(NSoup soup, int type) { StringDictSetter a = new StringDictSetter(); NativeInvoke.NI(); if (Product.Uses32Bit) NativeMethods.EnumMappedStringX86(ptr, soup.P, type, a.Set); else NativeMethods.EnumMappedStringX64(ptr, soup.P, type, a.Set); return a.Dict; }
        /// <summary>
        /// Reads the type code through the generic int property accessor at index 0 and casts it to
        /// AtomType with no range check.
        /// </summary>
        public AtomType Type { get { return (AtomType)this.get_PropInt32(AtomMethod.Type, 0); } }
        /// <summary>
        /// The dictionary setters take one entry per call: the key is keyLength UTF-16 chars, the
        /// value is read from the pointer that fits its type. Dict is made on the first entry.
        /// </summary>
        private sealed partial class DoubleDictSetter
        {
            /// <summary>
            /// Starts null and stays null until the first callback.
            /// </summary>
            public Dictionary<string, double> Dict;
            public bool Set(int ok, int keyLength, IntPtr key, IntPtr vInts, IntPtr vDoubles)
            {
                // The dictionary is created even for a callback whose ok is 0, so a call that ends
                // with only such callbacks still returns an empty dictionary.
                if (Dict == null) Dict = new Dictionary<string, double>();
                // Reads 8 raw bytes and reinterprets them as a double, so no numeric conversion
                // takes place. A repeated key overwrites the earlier value.
                if (ok != 0) Dict[Marshal.PtrToStringUni(key, keyLength)] = BitConverter.Int64BitsToDouble(Marshal.ReadInt64(vDoubles));
                // Always returns true, so this setter never asks the native enumerator to stop.
                return true;
            }
        }
        private sealed partial class StringDictSetter
        {
            /// <summary>
            /// Null until the first callback arrives.
            /// </summary>
            public Dictionary<string, string> Dict;
            /// <summary>
            /// vInts is part of the callback shape but is not read here.
            /// </summary>
            public bool Set(int ok, int keyLength, IntPtr key, IntPtr vData, IntPtr vLens, IntPtr vInts)
            {
                if (Dict == null) Dict = new Dictionary<string, string>();
                // vLens holds the value's length in UTF-16 chars, not bytes. A zero vData gives a
                // null value, not an empty string. Later duplicates of a key replace earlier ones.
                if (ok != 0) Dict[Marshal.PtrToStringUni(key, keyLength)] = vData == IntPtr.Zero ? null : Marshal.PtrToStringUni(vData, Marshal.ReadInt32(vLens));
                return true;
            }
        }
        private sealed partial class Int32DictSetter
        {
            public Dictionary<string, int> Dict;
            /// <summary>
            /// Reads only vInts; vDoubles is ignored.
            /// </summary>
            public bool Set(int ok, int keyLength, IntPtr key, IntPtr vInts, IntPtr vDoubles)
            {
                if (Dict == null) Dict = new Dictionary<string, int>();
                // Reads one 4-byte int from vInts. Entries with ok equal to 0 are skipped, and a
                // repeated key keeps the last value.
                if (ok != 0) Dict[Marshal.PtrToStringUni(key, keyLength)] = Marshal.ReadInt32(vInts);
                return true;
            }
        }
        /// <summary>
        /// Pins a managed array so native code can write straight into it. The pin lasts from the
        /// first Create until Final.
        /// </summary>
        public sealed class ArrCreator<T>
        {
            /// <summary>
            /// If Arr is already set before the first Create, that array is pinned as is and len is
            /// ignored.
            /// </summary>
            public T[] Arr;
            /// <summary>
            /// A default GCHandle is unallocated, which is the state Create checks on each call.
            /// </summary>
            public GCHandle Handle;
            /// <summary>
            /// Only the first call allocates and pins. Later calls return the same address whatever
            /// len they pass, so for example Create(10) followed by Create(20) still gives the
            /// 10-item buffer.
            /// </summary>
            public IntPtr Create(int len)
            {
                if (!Handle.IsAllocated)
                {
                    if (Arr == null)
                        Arr = new T[len];
                    // Pinned so the garbage collector cannot move the array while native code
                    // writes into it.
                    Handle = SafeUtils.GCHandle_Alloc(Arr, GCHandleType.Pinned);
                }
                return SafeUtils.GCHandle_AddrOfPinnedObject(ref Handle);
            }
            /// <summary>
            /// Safe to call whether or not Create ran, since it frees only an allocated handle.
            /// </summary>
            public void Final()
            {
                if (Handle.IsAllocated)
                    SafeUtils.GCHandle_Free(ref Handle);
            }
        }
        /// <summary>
        /// Passes the caller's ref variables through, so their input values reach the engine and
        /// the updated values come back.
        /// </summary>
        public void GetArrayData(int flags, int index, int count, int itemsPerLine, ref IntPtr atomOutData, ref int outLen, ref int outAtomPos) { NativeInvoke.NI(); if (Product.Uses32Bit) NativeMethods.GetArrayDataX86(ptr, flags, index, count, itemsPerLine, ref atomOutData, ref outLen, ref outAtomPos); else NativeMethods.GetArrayDataX64(ptr, flags, index, count, itemsPerLine, ref atomOutData, ref outLen, ref outAtomPos); }
        /// <summary>
        /// The delegate and callContext go to native code for the length of this call.
        /// </summary>
        public void FindArrayOpAtoms(int index, int count, OperationCallbackDelegate returnResult, IntPtr callContext, String matches) { NativeInvoke.NI(); if (Product.Uses32Bit) NativeMethods.FindArrayOpAtomsX86(ptr, index, count, returnResult, callContext, matches); else NativeMethods.FindArrayOpAtomsX64(ptr, index, count, returnResult, callContext, matches); }
        /// <summary>
        /// Static because it runs on ManagedInvoke.Data; atoms are supplied through callWithAtoms
        /// instead of an instance handle.
        /// </summary>
        public static void GetListData(int count, OperationCallbackDelegate callWithAtoms, IntPtr callContext, int flags, int itemsPerLine, ref IntPtr atomOutData, ref int outLen, ref int outAtomPos) { NativeInvoke.NI(); if (Product.Uses32Bit) NativeMethods.GetListDataX86(ManagedInvoke.Data, count, callWithAtoms, callContext, flags, itemsPerLine, ref atomOutData, ref outLen, ref outAtomPos); else NativeMethods.GetListDataX64(ManagedInvoke.Data, count, callWithAtoms, callContext, flags, itemsPerLine, ref atomOutData, ref outLen, ref outAtomPos); }
        /// <summary>
        /// Static partner of FindArrayOpAtoms for lists; it has the same callback and context
        /// arguments but no output buffers.
        /// </summary>
        public static void FindListOpAtoms(int count, OperationCallbackDelegate callWithAtoms, IntPtr callContext, String matches) { NativeInvoke.NI(); if (Product.Uses32Bit) NativeMethods.FindListOpAtomsX86(ManagedInvoke.Data, count, callWithAtoms, callContext, matches); else NativeMethods.FindListOpAtomsX64(ManagedInvoke.Data, count, callWithAtoms, callContext, matches); }
        public sealed class Int32Adder
        {
            /// <summary>
            /// Has no default value; the creators set it in the object initializer before any
            /// callback can run.
            /// </summary>
            public List<Int32> List;
            /// <summary>
            /// May be called many times during one native call, and each batch is appended in
            /// order.
            /// </summary>
            public void Add(IntPtr vList, int count)
            {
                // Zero or negative counts are ignored, so an empty batch leaves List unchanged.
                if (count <= 0)
                    return;
                // Stride of 4 bytes: for count 3 the reads fall at offsets 0, 4 and 8 from vList.
                int int32size = Marshal.SizeOf(typeof(Int32));
                for (int i = 0; i < count; i++)
                {
                    Int32 x = SafeUtils.Marshal_ReadInt32(vList, int32size * i);
                    List.Add(x);
                }
            }
        }
        /// <summary>
        /// Collects a string array that arrives in batches, with each batch placed at its own start
        /// index.
        /// </summary>
        public sealed class StringArrSetter
        {
            /// <summary>
            /// Sized on the first callback from len and reused by every later batch.
            /// </summary>
            public String[] Arr;
            public bool Set(int len, int i, int count, IntPtr vList, IntPtr vLens)
            {
                // Only the first call's len counts, and later len values are ignored. If i + count
                // goes past it, indexing the array throws IndexOutOfRangeException.
                if (Arr == null)
                    Arr = new String[len];
                if (count > 0)
                {
                    // Strides differ by field: string pointers step by pointer size (4 or 8
                    // bytes), and lengths step by 4 bytes.
                    int intSize = Marshal.SizeOf(typeof(IntPtr));
                    int int32Size = Marshal.SizeOf(typeof(int));
                    for (int j = 0; j < count; j++)
                    {
                        IntPtr pValue = SafeUtils.Marshal_ReadIntPtr(vList, intSize * j);
                        // A zero pointer becomes null, and otherwise the length is a UTF-16 char
                        // count. For len 5, i 2 and count 2, this writes Arr[2] and Arr[3] and
                        // leaves the other slots null.
                        String sValue = pValue == IntPtr.Zero ? null : SafeUtils.Marshal_PtrToStringUni(pValue, SafeUtils.Marshal_ReadInt32(vLens, int32Size * j));
                        Arr[i + j] = sValue;
                    }
                }
                // Always returns true, so enumeration is never stopped from this side.
                return true;
            }
        }
    }
}
