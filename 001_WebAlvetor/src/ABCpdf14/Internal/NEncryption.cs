/*
 * Wraps one native pointer to an encryption-settings object and turns each property or method into
 * a call to a native export. Every member picks the 32-bit or 64-bit library through
 * Product.Uses32Bit and passes the same pointer, so the stored IntPtr is the only state. Because
 * this is a struct, each copy carries the same address and refers to the same native object. The
 * native object is released through Delete. Delete does not reset the stored pointer, so Delete
 * should be the last call made on that address from any copy. Both native libraries export the
 * same entry-point names, and the nested Native class binds each one twice, once per library.
 */
using System;
using System.Security;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal {

/// <summary>
/// Auto layout lets the runtime order the fields, so this struct itself is never marshaled; members
/// pass the ptr field explicitly instead. SecuritySafeCritical lets transparent callers reach
/// members that call into native code under the code access security model.
/// </summary>
[StructLayout (LayoutKind.Auto)]
[SecuritySafeCritical]
internal struct NEncryption : INOwnedPtr, INPtr {

    /// <summary>
    /// Hidden from debugger variable windows. This address is the whole identity of the wrapper:
    /// equality, hashing and every native call use it, and copying the struct copies only the
    /// address.
    /// </summary>
    [DebuggerBrowsable (DebuggerBrowsableState.Never)]
    private IntPtr ptr;
    /// <summary>
    /// Stores the address and then calls ManagedInvoke.AddRef on it. This is the counterpart of the
    /// ManagedInvoke.DecRef call made at the end of Delete.
    /// </summary>
    private NEncryption (IntPtr a) {
        this.ptr = a;
        ManagedInvoke.AddRef (ptr);
    }

    /// <summary>
    /// Stores the address without calling ManagedInvoke.AddRef, unlike the private constructor.
    /// Delete still calls DecRef on whatever address it holds, so the caller decides which
    /// constructor matches how the pointer was obtained.
    /// </summary>
    internal NEncryption (bool ownPtr, IntPtr p) {
        ptr = p;
    }
    /// <summary>
    /// True only for a zero address, for example default(NEncryption). No other member checks this,
    /// so calling an accessor on a null wrapper passes a zero pointer straight to the native
    /// export.
    /// </summary>
    public bool IsNull { get { return ptr == IntPtr.Zero; } }

    /// <summary>
    /// The type test returns false for null and for boxed values of any other type. Otherwise the
    /// value is unboxed and compared with ==, so only the addresses are compared.
    /// </summary>
    public override bool Equals (object obj) {
        return obj is NEncryption && this == (NEncryption)obj;
    }

    /// <summary>
    /// Hashes the address alone, which keeps this consistent with ==. Two wrappers that are equal
    /// always produce the same hash code, whichever constructor built them.
    /// </summary>
    public override int GetHashCode() {
        return ptr.GetHashCode();
    }

    /// <summary>
    /// Identity comparison: two wrappers are equal exactly when they hold the same native address.
    /// The property values are never compared, and any two null wrappers count as equal.
    /// </summary>
    public static bool operator == (NEncryption v0, NEncryption v1) {
        return v0.ptr == v1.ptr;
    }

    /// <summary>
    /// Defined as the negation of == so the two operators cannot disagree. C# requires them to be
    /// declared as a pair.
    /// </summary>
    public static bool operator != (NEncryption v0, NEncryption v1) {
        return !(v0 == v1);
    }

    /// <summary>
    /// Frees the native object first and then calls ManagedInvoke.DecRef with the same address. The
    /// field is left unchanged, so IsNull stays false afterwards, and this copy and every other
    /// copy still hold the old address.
    /// </summary>
    public void Delete () {
        // The same branch appears in every member. Only the library file name differs between the
        // two paths, so a new member needs both bindings in Native.
        if (Product.Uses32Bit) {
            Native.Delete32(ptr);
        } else {
            Native.Delete64(ptr);
        }
        ManagedInvoke.DecRef(ptr);
    }

    /// <summary>
    /// The integer passes through unchanged in both directions. No range or meaning is checked on
    /// the managed side, so any int reaches the native setter.
    /// </summary>
    public int Type {
        get {
            if (Product.Uses32Bit) {
                return Native.GetType32(ptr);
            } else {
                return Native.GetType64(ptr);
            }
        }
        set {
            // The setters of Type, Password and OwnerPassword, and SetCryptMethods, call
            // NativeInvoke.NI() before the native write. The bool flag setters further down go
            // straight to the native call without it.
            NativeInvoke.NI();
            if (Product.Uses32Bit) {
                Native.PutType32(ptr, value);
            } else {
                Native.PutType64(ptr, value);
            }
        }
    }

    /// <summary>
    /// Read and written through the native getter and setter.
    /// </summary>
    public string Password {
        // The native getter returns a BSTR, and the marshaler turns it into a managed string and
        // releases the native copy. A null BSTR comes back as null.
        get { return Product.Uses32Bit ? Native.GetPassword32(ptr) : Native.GetPassword64(ptr); }
        set {
            // The string is passed as a UTF-16 pointer because the imports use CharSet.Unicode. A
            // null value is passed as a null pointer and is not replaced with an empty string
            // here.
            NativeInvoke.NI();
            if (Product.Uses32Bit) {
                Native.PutPassword32(ptr, value);
            } else {
                Native.PutPassword64(ptr, value);
            }
        }
    }

    /// <summary>
    /// Read and written like Password.
    /// </summary>
    public string OwnerPassword {
        // Uses its own pair of exports, separate from Password. Setting one of the two never
        // changes the other on the managed side.
        get { return Product.Uses32Bit ? Native.GetOwnerPassword32(ptr) : Native.GetOwnerPassword64(ptr); }
        set {
            NativeInvoke.NI();
            if (Product.Uses32Bit) {
                Native.PutOwnerPassword32(ptr, value);
            } else {
                Native.PutOwnerPassword64(ptr, value);
            }
        }
    }

    /// <summary>
    /// The index is passed unchecked. Whatever the native side does with an out-of-range index, for
    /// example -1 or a value past the list set by SetCryptMethods, is not handled here.
    /// </summary>
    public int GetCryptMethod (int index) {
        if (Product.Uses32Bit) {
            return Native.GetCryptMethod32(ptr, index);
        } else {
            return Native.GetCryptMethod64(ptr, index);
        }
    }

    /// <summary>
    /// The count comes from methodList.Length, so an array of three entries sends count 3, and an
    /// empty array sends count 0. A null array throws NullReferenceException at Length, after
    /// NativeInvoke.NI() has already run but before any native call.
    /// </summary>
    public void SetCryptMethods (int[] methodList) {
        NativeInvoke.NI();
        if (Product.Uses32Bit) {
            Native.SetCryptMethods32(ptr, methodList, methodList.Length);
        } else {
            Native.SetCryptMethods64(ptr, methodList, methodList.Length);
        }
    }

    /// <summary>
    /// Getter and setter use the default bool marshaling, in which the native side returns or
    /// receives a 4-byte value and any nonzero value reads as true.
    /// </summary>
    public bool EncryptMetadata {
        get {
            if (Product.Uses32Bit) {
                return Native.GetEncryptMetadata32(ptr);
            } else {
                return Native.GetEncryptMetadata64(ptr);
            }
        }
        // Writes directly without the NativeInvoke.NI() call that the Type and Password setters
        // make.
        set {
            if (Product.Uses32Bit) {
                Native.PutEncryptMetadata32(ptr, value);
            } else {
                Native.PutEncryptMetadata64(ptr, value);
            }
        }
    }

    /// <summary>
    /// The permission flags from here down each have their own get and put exports and follow the
    /// same branch pattern. Writing one flag never touches another from the managed side.
    /// </summary>
    public bool CanPrint {
        get {
            if (Product.Uses32Bit) {
                return Native.GetCanPrint32(ptr);
            } else {
                return Native.GetCanPrint64(ptr);
            }
        }
        set {
            if (Product.Uses32Bit) {
                Native.PutCanPrint32(ptr, value);
            } else {
                Native.PutCanPrint64(ptr, value);
            }
        }
    }

    public bool CanChange {
        get {
            if (Product.Uses32Bit) {
                return Native.GetCanChange32(ptr);
            } else {
                return Native.GetCanChange64(ptr);
            }
        }
        set {
            if (Product.Uses32Bit) {
                Native.PutCanChange32(ptr, value);
            } else {
                Native.PutCanChange64(ptr, value);
            }
        }
    }

    public bool CanCopy {
        get {
            if (Product.Uses32Bit) {
                return Native.GetCanCopy32(ptr);
            } else {
                return Native.GetCanCopy64(ptr);
            }
        }
        set {
            if (Product.Uses32Bit) {
                Native.PutCanCopy32(ptr, value);
            } else {
                Native.PutCanCopy64(ptr, value);
            }
        }
    }

    public bool CanEdit {
        get {
            if (Product.Uses32Bit) {
                return Native.GetCanEdit32(ptr);
            } else {
                return Native.GetCanEdit64(ptr);
            }
        }
        set {
            if (Product.Uses32Bit) {
                Native.PutCanEdit32(ptr, value);
            } else {
                Native.PutCanEdit64(ptr, value);
            }
        }
    }

    public bool CanFillForms {
        get {
            if (Product.Uses32Bit) {
                return Native.GetCanFillForms32(ptr);
            } else {
                return Native.GetCanFillForms64(ptr);
            }
        }
        set {
            if (Product.Uses32Bit) {
                Native.PutCanFillForms32(ptr, value);
            } else {
                Native.PutCanFillForms64(ptr, value);
            }
        }
    }

    public bool CanExtract {
        get {
            if (Product.Uses32Bit) {
                return Native.GetCanExtract32(ptr);
            } else {
                return Native.GetCanExtract64(ptr);
            }
        }
        set {
            if (Product.Uses32Bit) {
                Native.PutCanExtract32(ptr, value);
            } else {
                Native.PutCanExtract64(ptr, value);
            }
        }
    }

    public bool CanAssemble {
        get {
            if (Product.Uses32Bit) {
                return Native.GetCanAssemble32(ptr);
            } else {
                return Native.GetCanAssemble64(ptr);
            }
        }
        set {
            if (Product.Uses32Bit) {
                Native.PutCanAssemble32(ptr, value);
            } else {
                Native.PutCanAssemble64(ptr, value);
            }
        }
    }

    /// <summary>
    /// Kept as a separate flag from CanPrint. The wrapper does not couple the two, so setting one
    /// leaves the other as the native object holds it.
    /// </summary>
    public bool CanPrintHi {
        get {
            if (Product.Uses32Bit) {
                return Native.GetCanPrintHi32(ptr);
            } else {
                return Native.GetCanPrintHi64(ptr);
            }
        }
        set {
            if (Product.Uses32Bit) {
                Native.PutCanPrintHi32(ptr, value);
            } else {
                Native.PutCanPrintHi64(ptr, value);
            }
        }
    }

    /// <summary>
    /// Suppressing the unmanaged-code security demand removes the stack walk on each call into
    /// these imports. The class is private, so only members of this struct can reach the bindings.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    private static class Native {

        #region exported: NEncryption_New
        /// <summary>
        /// Both imports take one native pointer and return one, bound to the same export name in
        /// each library.
        /// </summary>
        [DllImport ("ABCpdf14-32.dll", EntryPoint = "NEncryption_New", CharSet=CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError=true)]
        public static extern IntPtr New32 (IntPtr p);
        [DllImport ("ABCpdf14-64.dll", EntryPoint = "NEncryption_New", CharSet=CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError=true)]
        public static extern IntPtr New64 (IntPtr p);
        #endregion

        #region exported: NEncryption_Delete
        /// <summary>
        /// From here on every region binds one export name twice. The 32 and 64 suffixes select
        /// only the library file, and Cdecl with ExactSpelling means the name is looked up exactly
        /// as written.
        /// </summary>
        [DllImport ("ABCpdf14-32.dll", EntryPoint = "NEncryption_Delete", CharSet=CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError=true)]
        public static extern void Delete32 (IntPtr p);
        [DllImport ("ABCpdf14-64.dll", EntryPoint = "NEncryption_Delete", CharSet=CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError=true)]
        public static extern void Delete64 (IntPtr p);
        #endregion

        #region exported: NEncryption_get_Type
        /// <summary>
        /// Named GetType32 and GetType64 rather than GetType, so these static imports do not
        /// collide with object.GetType.
        /// </summary>
        [DllImport ("ABCpdf14-32.dll", EntryPoint = "NEncryption_get_Type", CharSet=CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError=true)]
        public static extern int GetType32 (IntPtr p);
        [DllImport ("ABCpdf14-64.dll", EntryPoint = "NEncryption_get_Type", CharSet=CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError=true)]
        public static extern int GetType64 (IntPtr p);
        #endregion

        #region exported: NEncryption_put_Type
        [DllImport ("ABCpdf14-32.dll", EntryPoint = "NEncryption_put_Type", CharSet=CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError=true)]
        public static extern void PutType32 (IntPtr p, int value);
        [DllImport ("ABCpdf14-64.dll", EntryPoint = "NEncryption_put_Type", CharSet=CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError=true)]
        public static extern void PutType64 (IntPtr p, int value);
        #endregion

        #region exported: NEncryption_get_Password
        /// <summary>
        /// The BStr return attribute makes the marshaler read the result as a BSTR and free it
        /// after copying it into a managed string. SetLastError captures the native error code
        /// after each call for Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport ("ABCpdf14-32.dll", EntryPoint = "NEncryption_get_Password", CharSet=CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError=true)][return: MarshalAs (UnmanagedType.BStr)]
        public static extern string GetPassword32 (IntPtr p);
        [DllImport ("ABCpdf14-64.dll", EntryPoint = "NEncryption_get_Password", CharSet=CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError=true)][return: MarshalAs (UnmanagedType.BStr)]
        public static extern string GetPassword64 (IntPtr p);
        #endregion

        #region exported: NEncryption_put_Password
        /// <summary>
        /// With CharSet.Unicode the string parameter is marshaled as a null-terminated UTF-16
        /// pointer that stays valid only for the duration of the call.
        /// </summary>
        [DllImport ("ABCpdf14-32.dll", EntryPoint = "NEncryption_put_Password", CharSet=CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError=true)]
        public static extern void PutPassword32 (IntPtr p, string value);
        [DllImport ("ABCpdf14-64.dll", EntryPoint = "NEncryption_put_Password", CharSet=CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError=true)]
        public static extern void PutPassword64 (IntPtr p, string value);
        #endregion

        #region exported: NEncryption_get_OwnerPassword
        [DllImport ("ABCpdf14-32.dll", EntryPoint = "NEncryption_get_OwnerPassword", CharSet=CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError=true)][return: MarshalAs (UnmanagedType.BStr)]
        public static extern string GetOwnerPassword32 (IntPtr p);
        [DllImport ("ABCpdf14-64.dll", EntryPoint = "NEncryption_get_OwnerPassword", CharSet=CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError=true)][return: MarshalAs (UnmanagedType.BStr)]
        public static extern string GetOwnerPassword64 (IntPtr p);
        #endregion

        #region exported: NEncryption_put_OwnerPassword
        [DllImport ("ABCpdf14-32.dll", EntryPoint = "NEncryption_put_OwnerPassword", CharSet=CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError=true)]
        public static extern void PutOwnerPassword32 (IntPtr p, string value);
        [DllImport ("ABCpdf14-64.dll", EntryPoint = "NEncryption_put_OwnerPassword", CharSet=CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError=true)]
        public static extern void PutOwnerPassword64 (IntPtr p, string value);
        #endregion

        #region exported: NEncryption_GetCryptMethod
        [DllImport ("ABCpdf14-32.dll", EntryPoint = "NEncryption_GetCryptMethod", CharSet=CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError=true)]
        public static extern int GetCryptMethod32 (IntPtr p, int index);
        [DllImport ("ABCpdf14-64.dll", EntryPoint = "NEncryption_GetCryptMethod", CharSet=CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError=true)]
        public static extern int GetCryptMethod64 (IntPtr p, int index);
        #endregion

        #region exported: NEncryption_SetCryptMethods
        /// <summary>
        /// An int array is blittable, so it is pinned and passed as a pointer to its first element
        /// for the duration of the call. The count travels separately, because the native side
        /// receives no length with the pointer.
        /// </summary>
        [DllImport ("ABCpdf14-32.dll", EntryPoint = "NEncryption_SetCryptMethods", CharSet=CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError=true)]
        public static extern void SetCryptMethods32 (IntPtr p, int[] methods, int count);
        [DllImport ("ABCpdf14-64.dll", EntryPoint = "NEncryption_SetCryptMethods", CharSet=CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError=true)]
        public static extern void SetCryptMethods64 (IntPtr p, int[] methods, int count);
        #endregion

        #region exported: NEncryption_get_EncryptMetadata
        /// <summary>
        /// The bool return is marshaled as a 4-byte Win32 BOOL, in which zero is false and any
        /// other value is true.
        /// </summary>
        [DllImport ("ABCpdf14-32.dll", EntryPoint = "NEncryption_get_EncryptMetadata", CharSet=CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError=true)]
        public static extern bool GetEncryptMetadata32 (IntPtr p);
        [DllImport ("ABCpdf14-64.dll", EntryPoint = "NEncryption_get_EncryptMetadata", CharSet=CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError=true)]
        public static extern bool GetEncryptMetadata64 (IntPtr p);
        #endregion

        #region exported: NEncryption_put_EncryptMetadata
        /// <summary>
        /// The bool argument is widened to a 4-byte value, 1 for true and 0 for false, under the
        /// same default marshaling.
        /// </summary>
        [DllImport ("ABCpdf14-32.dll", EntryPoint = "NEncryption_put_EncryptMetadata", CharSet=CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError=true)]
        public static extern void PutEncryptMetadata32 (IntPtr p, bool value);
        [DllImport ("ABCpdf14-64.dll", EntryPoint = "NEncryption_put_EncryptMetadata", CharSet=CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError=true)]
        public static extern void PutEncryptMetadata64 (IntPtr p, bool value);
        #endregion

        #region exported: NEncryption_get_CanPrint
        [DllImport ("ABCpdf14-32.dll", EntryPoint = "NEncryption_get_CanPrint", CharSet=CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError=true)]
        public static extern bool GetCanPrint32 (IntPtr p);
        [DllImport ("ABCpdf14-64.dll", EntryPoint = "NEncryption_get_CanPrint", CharSet=CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError=true)]
        public static extern bool GetCanPrint64 (IntPtr p);
        #endregion

        #region exported: NEncryption_put_CanPrint
        /// <summary>
        /// Same binding shape as the other flag setters: an address and a bool, with nothing
        /// returned.
        /// </summary>
        [DllImport ("ABCpdf14-32.dll", EntryPoint = "NEncryption_put_CanPrint", CharSet=CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError=true)]
        public static extern void PutCanPrint32 (IntPtr p, bool value);
        [DllImport ("ABCpdf14-64.dll", EntryPoint = "NEncryption_put_CanPrint", CharSet=CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError=true)]
        public static extern void PutCanPrint64 (IntPtr p, bool value);
        #endregion

        #region exported: NEncryption_get_CanChange
        [DllImport ("ABCpdf14-32.dll", EntryPoint = "NEncryption_get_CanChange", CharSet=CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError=true)]
        public static extern bool GetCanChange32 (IntPtr p);
        [DllImport ("ABCpdf14-64.dll", EntryPoint = "NEncryption_get_CanChange", CharSet=CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError=true)]
        public static extern bool GetCanChange64 (IntPtr p);
        #endregion

        #region exported: NEncryption_put_CanChange
        [DllImport ("ABCpdf14-32.dll", EntryPoint = "NEncryption_put_CanChange", CharSet=CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError=true)]
        public static extern void PutCanChange32 (IntPtr p, bool value);
        [DllImport ("ABCpdf14-64.dll", EntryPoint = "NEncryption_put_CanChange", CharSet=CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError=true)]
        public static extern void PutCanChange64 (IntPtr p, bool value);
        #endregion

        #region exported: NEncryption_get_CanCopy
        [DllImport ("ABCpdf14-32.dll", EntryPoint = "NEncryption_get_CanCopy", CharSet=CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError=true)]
        public static extern bool GetCanCopy32 (IntPtr p);
        [DllImport ("ABCpdf14-64.dll", EntryPoint = "NEncryption_get_CanCopy", CharSet=CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError=true)]
        public static extern bool GetCanCopy64 (IntPtr p);
        #endregion

        #region exported: NEncryption_put_CanCopy
        [DllImport ("ABCpdf14-32.dll", EntryPoint = "NEncryption_put_CanCopy", CharSet=CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError=true)]
        public static extern void PutCanCopy32 (IntPtr p, bool value);
        [DllImport ("ABCpdf14-64.dll", EntryPoint = "NEncryption_put_CanCopy", CharSet=CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError=true)]
        public static extern void PutCanCopy64 (IntPtr p, bool value);
        #endregion

        #region exported: NEncryption_get_CanEdit
        [DllImport ("ABCpdf14-32.dll", EntryPoint = "NEncryption_get_CanEdit", CharSet=CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError=true)]
        public static extern bool GetCanEdit32 (IntPtr p);
        [DllImport ("ABCpdf14-64.dll", EntryPoint = "NEncryption_get_CanEdit", CharSet=CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError=true)]
        public static extern bool GetCanEdit64 (IntPtr p);
        #endregion

        #region exported: NEncryption_put_CanEdit
        [DllImport ("ABCpdf14-32.dll", EntryPoint = "NEncryption_put_CanEdit", CharSet=CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError=true)]
        public static extern void PutCanEdit32 (IntPtr p, bool value);
        [DllImport ("ABCpdf14-64.dll", EntryPoint = "NEncryption_put_CanEdit", CharSet=CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError=true)]
        public static extern void PutCanEdit64 (IntPtr p, bool value);
        #endregion

        #region exported: NEncryption_get_CanFillForms
        [DllImport ("ABCpdf14-32.dll", EntryPoint = "NEncryption_get_CanFillForms", CharSet=CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError=true)]
        public static extern bool GetCanFillForms32 (IntPtr p);
        [DllImport ("ABCpdf14-64.dll", EntryPoint = "NEncryption_get_CanFillForms", CharSet=CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError=true)]
        public static extern bool GetCanFillForms64 (IntPtr p);
        #endregion

        #region exported: NEncryption_put_CanFillForms
        [DllImport ("ABCpdf14-32.dll", EntryPoint = "NEncryption_put_CanFillForms", CharSet=CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError=true)]
        public static extern void PutCanFillForms32 (IntPtr p, bool value);
        [DllImport ("ABCpdf14-64.dll", EntryPoint = "NEncryption_put_CanFillForms", CharSet=CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError=true)]
        public static extern void PutCanFillForms64 (IntPtr p, bool value);
        #endregion

        #region exported: NEncryption_get_CanExtract
        [DllImport ("ABCpdf14-32.dll", EntryPoint = "NEncryption_get_CanExtract", CharSet=CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError=true)]
        public static extern bool GetCanExtract32 (IntPtr p);
        [DllImport ("ABCpdf14-64.dll", EntryPoint = "NEncryption_get_CanExtract", CharSet=CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError=true)]
        public static extern bool GetCanExtract64 (IntPtr p);
        #endregion

        #region exported: NEncryption_put_CanExtract
        [DllImport ("ABCpdf14-32.dll", EntryPoint = "NEncryption_put_CanExtract", CharSet=CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError=true)]
        public static extern void PutCanExtract32 (IntPtr p, bool value);
        [DllImport ("ABCpdf14-64.dll", EntryPoint = "NEncryption_put_CanExtract", CharSet=CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError=true)]
        public static extern void PutCanExtract64 (IntPtr p, bool value);
        #endregion

        #region exported: NEncryption_get_CanAssemble
        [DllImport ("ABCpdf14-32.dll", EntryPoint = "NEncryption_get_CanAssemble", CharSet=CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError=true)]
        public static extern bool GetCanAssemble32 (IntPtr p);
        [DllImport ("ABCpdf14-64.dll", EntryPoint = "NEncryption_get_CanAssemble", CharSet=CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError=true)]
        public static extern bool GetCanAssemble64 (IntPtr p);
        #endregion

        #region exported: NEncryption_put_CanAssemble
        [DllImport ("ABCpdf14-32.dll", EntryPoint = "NEncryption_put_CanAssemble", CharSet=CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError=true)]
        public static extern void PutCanAssemble32 (IntPtr p, bool value);
        [DllImport ("ABCpdf14-64.dll", EntryPoint = "NEncryption_put_CanAssemble", CharSet=CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError=true)]
        public static extern void PutCanAssemble64 (IntPtr p, bool value);
        #endregion

        #region exported: NEncryption_get_CanPrintHi
        /// <summary>
        /// Getter for the separate high-print flag, bound like the other flag getters with a 4-byte
        /// bool return.
        /// </summary>
        [DllImport ("ABCpdf14-32.dll", EntryPoint = "NEncryption_get_CanPrintHi", CharSet=CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError=true)]
        public static extern bool GetCanPrintHi32 (IntPtr p);
        [DllImport ("ABCpdf14-64.dll", EntryPoint = "NEncryption_get_CanPrintHi", CharSet=CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError=true)]
        public static extern bool GetCanPrintHi64 (IntPtr p);
        #endregion

        #region exported: NEncryption_put_CanPrintHi
        /// <summary>
        /// Last binding pair in the class. Any new export needs both a 32 and a 64 import with
        /// identical attributes apart from the library name.
        /// </summary>
        [DllImport ("ABCpdf14-32.dll", EntryPoint = "NEncryption_put_CanPrintHi", CharSet=CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError=true)]
        public static extern void PutCanPrintHi32 (IntPtr p, bool value);
        [DllImport ("ABCpdf14-64.dll", EntryPoint = "NEncryption_put_CanPrintHi", CharSet=CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError=true)]
        public static extern void PutCanPrintHi64 (IntPtr p, bool value);
        #endregion
    }
}
}
