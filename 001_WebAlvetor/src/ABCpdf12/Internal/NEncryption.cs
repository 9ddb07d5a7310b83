/*
 * Wraps a native encryption-settings object exposed by the ABCpdf12 native DLLs, holding only its
 * raw handle and forwarding every property read, property write and method call to an exported C
 * function. Each member checks Product.Uses32Bit on every call and routes to either the 32-bit or
 * the 64-bit DLL, which export the same entry points. Lifetime is explicit: New creates the native
 * object and calls ManagedInvoke.AddRef on the handle, Delete destroys it and calls
 * ManagedInvoke.DecRef, and between the two every accessor works on that same handle. Two wrappers
 * are equal exactly when they hold the same handle.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Drawing.Imaging;
using System.Diagnostics;
namespace WebAlvetor.ABCpdf12.Internal {
/// <summary>
/// Auto layout lets the runtime arrange the struct's fields; this is fine because the struct itself
/// is never passed to native code, only its IntPtr field.
/// </summary>
[StructLayout(LayoutKind.Auto)]
[SecuritySafeCritical]
internal struct NEncryption : INOwnedPtr {
    /// <summary>
    /// Hides the raw handle from debugger variable views.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IntPtr ptr;
    /// <summary>
    /// Used only by New, so every handle created here gets exactly one ManagedInvoke.AddRef,
    /// balanced by the ManagedInvoke.DecRef in Delete.
    /// </summary>
    private NEncryption(IntPtr handle) { ptr = handle; ManagedInvoke.AddRef(ptr); }
    /// <summary>
    /// The bool only selects this overload; unlike the private constructor, it stores the handle
    /// without calling ManagedInvoke.AddRef.
    /// </summary>
    internal NEncryption(bool owned, IntPtr handle) { ptr = handle; }
    /// <summary>
    /// Tests only for a zero handle; Delete does not reset ptr, so IsNull stays false after Delete.
    /// </summary>
    public bool IsNull { get { return ptr == IntPtr.Zero; } }
    /// <summary>
    /// A null obj or any other type fails the type test and returns false; otherwise equality is
    /// the handle comparison of operator ==.
    /// </summary>
    public override bool Equals(Object obj) { return obj is NEncryption && this == (NEncryption)obj; }
    /// <summary>
    /// Hashes the handle, so it stays consistent with Equals and ==.
    /// </summary>
    public override int GetHashCode() { return ptr.GetHashCode(); }
    /// <summary>
    /// Compares native identity, not settings: two objects made by separate New calls with
    /// identical passwords and flags are unequal.
    /// </summary>
    public static bool operator == (NEncryption left, NEncryption right) { return left.ptr == right.ptr; }
    public static bool operator != (NEncryption left, NEncryption right) { return !(left == right); }
    /// <summary>
    /// Passes ManagedInvoke.Data to the native constructor and wraps the returned handle through
    /// the private constructor, so the AddRef always happens for objects made here.
    /// </summary>
    public static NEncryption New() { return new NEncryption(Product.Uses32Bit ? Native.New32(ManagedInvoke.Data) : Native.New64(ManagedInvoke.Data)); }
    /// <summary>
    /// Must be paired one-to-one with New; the native object is destroyed first, then DecRef is
    /// called with the same pointer value.
    /// </summary>
    public void Delete() { 
        if (Product.Uses32Bit) { Native.Delete32(ptr); } else { Native.Delete64(ptr); } 
        ManagedInvoke.DecRef(ptr);
    }
    /// <summary>
    /// The integer is forwarded unchanged in both directions; nothing on the managed side checks
    /// its range.
    /// </summary>
    public Int32 Type {
        get { return Product.Uses32Bit ? Native.GetType32(ptr) : Native.GetType64(ptr); }
        set { if (Product.Uses32Bit) { Native.PutType32(ptr,value); } else { Native.PutType64(ptr,value); } }
    }
    /// <summary>
    /// The getter receives a BSTR that the marshaller turns into a managed string and then frees;
    /// the setter passes the string as a UTF-16 pointer because of CharSet.Unicode, and a null
    /// string goes across as a null pointer.
    /// </summary>
    public String Password {
        get { return Product.Uses32Bit ? Native.GetPassword32(ptr) : Native.GetPassword64(ptr); }
        set { if (Product.Uses32Bit) { Native.PutPassword32(ptr,value); } else { Native.PutPassword64(ptr,value); } }
    }
    /// <summary>
    /// Marshalled the same way as Password, through separate native entry points.
    /// </summary>
    public String OwnerPassword {
        get { return Product.Uses32Bit ? Native.GetOwnerPassword32(ptr) : Native.GetOwnerPassword64(ptr); }
        set { if (Product.Uses32Bit) { Native.PutOwnerPassword32(ptr,value); } else { Native.PutOwnerPassword64(ptr,value); } }
    }
    /// <summary>
    /// The index goes to native code unchanged; there is no bounds check here, so valid indexes are
    /// whatever the native object holds.
    /// </summary>
    public Int32 GetCryptMethod(Int32 index) { 
        return Product.Uses32Bit ? Native.GetCryptMethod32(ptr,index) : Native.GetCryptMethod64(ptr,index); 
    }
    /// <summary>
    /// Reading methods.Length means a null array throws NullReferenceException before any native
    /// call; the count travels separately because the array reaches native code only as a pointer
    /// to its first element, e.g. {a, b} sends count 2 and an empty array sends 0.
    /// </summary>
    public void SetCryptMethods(Int32[] methods) { 
        if (Product.Uses32Bit) { Native.SetCryptMethods32(ptr,methods,methods.Length); } else { Native.SetCryptMethods64(ptr,methods,methods.Length); } 
    }
    /// <summary>
    /// Boolean results and arguments here use the default P/Invoke marshalling as a 4-byte Win32
    /// BOOL, where any nonzero native value reads as true.
    /// </summary>
    public Boolean EncryptMetadata {
        get { return Product.Uses32Bit ? Native.GetEncryptMetadata32(ptr) : Native.GetEncryptMetadata64(ptr); }
        set { if (Product.Uses32Bit) { Native.PutEncryptMetadata32(ptr,value); } else { Native.PutEncryptMetadata64(ptr,value); } }
    }
    /// <summary>
    /// Like each Can* property below, reads and writes one permission flag on the native object,
    /// with no state kept on the managed side.
    /// </summary>
    public Boolean CanPrint {
        get { return Product.Uses32Bit ? Native.GetCanPrint32(ptr) : Native.GetCanPrint64(ptr); }
        set { if (Product.Uses32Bit) { Native.PutCanPrint32(ptr,value); } else { Native.PutCanPrint64(ptr,value); } }
    }
    /// <summary>
    /// Same get/put pattern as CanPrint, against the CanChange entry points.
    /// </summary>
    public Boolean CanChange {
        get { return Product.Uses32Bit ? Native.GetCanChange32(ptr) : Native.GetCanChange64(ptr); }
        set { if (Product.Uses32Bit) { Native.PutCanChange32(ptr,value); } else { Native.PutCanChange64(ptr,value); } }
    }
    /// <summary>
    /// Same get/put pattern, against the CanCopy entry points.
    /// </summary>
    public Boolean CanCopy {
        get { return Product.Uses32Bit ? Native.GetCanCopy32(ptr) : Native.GetCanCopy64(ptr); }
        set { if (Product.Uses32Bit) { Native.PutCanCopy32(ptr,value); } else { Native.PutCanCopy64(ptr,value); } }
    }
    /// <summary>
    /// Same get/put pattern, against the CanEdit entry points.
    /// </summary>
    public Boolean CanEdit {
        get { return Product.Uses32Bit ? Native.GetCanEdit32(ptr) : Native.GetCanEdit64(ptr); }
        set { if (Product.Uses32Bit) { Native.PutCanEdit32(ptr,value); } else { Native.PutCanEdit64(ptr,value); } }
    }
    /// <summary>
    /// Same get/put pattern, against the CanFillForms entry points.
    /// </summary>
    public Boolean CanFillForms {
        get { return Product.Uses32Bit ? Native.GetCanFillForms32(ptr) : Native.GetCanFillForms64(ptr); }
        set { if (Product.Uses32Bit) { Native.PutCanFillForms32(ptr,value); } else { Native.PutCanFillForms64(ptr,value); } }
    }
    /// <summary>
    /// Same get/put pattern, against the CanExtract entry points.
    /// </summary>
    public Boolean CanExtract {
        get { return Product.Uses32Bit ? Native.GetCanExtract32(ptr) : Native.GetCanExtract64(ptr); }
        set { if (Product.Uses32Bit) { Native.PutCanExtract32(ptr,value); } else { Native.PutCanExtract64(ptr,value); } }
    }
    /// <summary>
    /// Same get/put pattern, against the CanAssemble entry points.
    /// </summary>
    public Boolean CanAssemble {
        get { return Product.Uses32Bit ? Native.GetCanAssemble32(ptr) : Native.GetCanAssemble64(ptr); }
        set { if (Product.Uses32Bit) { Native.PutCanAssemble32(ptr,value); } else { Native.PutCanAssemble64(ptr,value); } }
    }
    /// <summary>
    /// Same get/put pattern, against the CanPrintHi entry points; setting it does not touch
    /// CanPrint on the managed side.
    /// </summary>
    public Boolean CanPrintHi {
        get { return Product.Uses32Bit ? Native.GetCanPrintHi32(ptr) : Native.GetCanPrintHi64(ptr); }
        set { if (Product.Uses32Bit) { Native.PutCanPrintHi32(ptr,value); } else { Native.PutCanPrintHi64(ptr,value); } }
    }
    /// <summary>
    /// Skips the runtime's code-access security stack walk on each call into these imports, which
    /// matters where that check is enforced.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    private static class Native {
        /// <summary>
        /// ExactSpelling stops the runtime from probing for A or W suffixed names, Cdecl means the
        /// caller cleans the stack, and SetLastError makes the runtime save the native last-error
        /// code for Marshal.GetLastWin32Error after the call.
        /// </summary>
        [DllImport("ABCpdf12-32.dll",SetLastError=true,ExactSpelling=true,EntryPoint="NEncryption_New",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public extern static IntPtr New32(IntPtr data);
        [DllImport("ABCpdf12-64.dll",SetLastError=true,ExactSpelling=true,EntryPoint="NEncryption_New",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public extern static IntPtr New64(IntPtr data);
        /// <summary>
        /// Takes the same handle that New returned; the wrapper's Delete calls this before DecRef.
        /// </summary>
        [DllImport("ABCpdf12-32.dll",SetLastError=true,ExactSpelling=true,EntryPoint="NEncryption_Delete",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public extern static void Delete32(IntPtr ptr);
        [DllImport("ABCpdf12-64.dll",SetLastError=true,ExactSpelling=true,EntryPoint="NEncryption_Delete",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public extern static void Delete64(IntPtr ptr);
        /// <summary>
        /// The Type getters and setters pass the value as a plain 32-bit integer with no
        /// conversion.
        /// </summary>
        [DllImport("ABCpdf12-32.dll",SetLastError=true,ExactSpelling=true,EntryPoint="NEncryption_get_Type",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public extern static Int32 GetType32(IntPtr ptr);
        [DllImport("ABCpdf12-64.dll",SetLastError=true,ExactSpelling=true,EntryPoint="NEncryption_get_Type",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public extern static Int32 GetType64(IntPtr ptr);
        [DllImport("ABCpdf12-32.dll",SetLastError=true,ExactSpelling=true,EntryPoint="NEncryption_put_Type",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public extern static void PutType32(IntPtr ptr,Int32 value);
        [DllImport("ABCpdf12-64.dll",SetLastError=true,ExactSpelling=true,EntryPoint="NEncryption_put_Type",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public extern static void PutType64(IntPtr ptr,Int32 value);
        /// <summary>
        /// MarshalAs BStr tells the marshaller the native side returns a BSTR, which it copies into
        /// a managed string and frees with SysFreeString.
        /// </summary>
        [DllImport("ABCpdf12-32.dll",SetLastError=true,ExactSpelling=true,EntryPoint="NEncryption_get_Password",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public extern static String GetPassword32(IntPtr ptr);
        [DllImport("ABCpdf12-64.dll",SetLastError=true,ExactSpelling=true,EntryPoint="NEncryption_get_Password",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public extern static String GetPassword64(IntPtr ptr);
        /// <summary>
        /// The string parameter has no MarshalAs, so CharSet.Unicode makes it a null-terminated
        /// UTF-16 pointer valid only for the duration of the call.
        /// </summary>
        [DllImport("ABCpdf12-32.dll",SetLastError=true,ExactSpelling=true,EntryPoint="NEncryption_put_Password",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public extern static void PutPassword32(IntPtr ptr,String value);
        [DllImport("ABCpdf12-64.dll",SetLastError=true,ExactSpelling=true,EntryPoint="NEncryption_put_Password",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public extern static void PutPassword64(IntPtr ptr,String value);
        /// <summary>
        /// Mirrors GetPassword32 for the owner password; the same BSTR ownership rule applies.
        /// </summary>
        [DllImport("ABCpdf12-32.dll",SetLastError=true,ExactSpelling=true,EntryPoint="NEncryption_get_OwnerPassword",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public extern static String GetOwnerPassword32(IntPtr ptr);
        [DllImport("ABCpdf12-64.dll",SetLastError=true,ExactSpelling=true,EntryPoint="NEncryption_get_OwnerPassword",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public extern static String GetOwnerPassword64(IntPtr ptr);
        /// <summary>
        /// Mirrors PutPassword32 for the owner password.
        /// </summary>
        [DllImport("ABCpdf12-32.dll",SetLastError=true,ExactSpelling=true,EntryPoint="NEncryption_put_OwnerPassword",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public extern static void PutOwnerPassword32(IntPtr ptr,String value);
        [DllImport("ABCpdf12-64.dll",SetLastError=true,ExactSpelling=true,EntryPoint="NEncryption_put_OwnerPassword",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public extern static void PutOwnerPassword64(IntPtr ptr,String value);
        /// <summary>
        /// Returns a plain integer, so no memory ownership passes back to managed code.
        /// </summary>
        [DllImport("ABCpdf12-32.dll",SetLastError=true,ExactSpelling=true,EntryPoint="NEncryption_GetCryptMethod",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public extern static Int32 GetCryptMethod32(IntPtr ptr,Int32 index);
        [DllImport("ABCpdf12-64.dll",SetLastError=true,ExactSpelling=true,EntryPoint="NEncryption_GetCryptMethod",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public extern static Int32 GetCryptMethod64(IntPtr ptr,Int32 index);
        /// <summary>
        /// An Int32 array is blittable, so the marshaller can pin it and hand over a pointer to its
        /// elements, valid only during the call; count tells native code how many to read.
        /// </summary>
        [DllImport("ABCpdf12-32.dll",SetLastError=true,ExactSpelling=true,EntryPoint="NEncryption_SetCryptMethods",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public extern static void SetCryptMethods32(IntPtr ptr,Int32[] methods,Int32 count);
        [DllImport("ABCpdf12-64.dll",SetLastError=true,ExactSpelling=true,EntryPoint="NEncryption_SetCryptMethods",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public extern static void SetCryptMethods64(IntPtr ptr,Int32[] methods,Int32 count);
        /// <summary>
        /// No MarshalAs on the Boolean, so it crosses as a 4-byte BOOL rather than a 1-byte bool.
        /// </summary>
        [DllImport("ABCpdf12-32.dll",SetLastError=true,ExactSpelling=true,EntryPoint="NEncryption_get_EncryptMetadata",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public extern static Boolean GetEncryptMetadata32(IntPtr ptr);
        [DllImport("ABCpdf12-64.dll",SetLastError=true,ExactSpelling=true,EntryPoint="NEncryption_get_EncryptMetadata",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public extern static Boolean GetEncryptMetadata64(IntPtr ptr);
        /// <summary>
        /// The Boolean argument is sent as a 4-byte BOOL, 1 for true and 0 for false.
        /// </summary>
        [DllImport("ABCpdf12-32.dll",SetLastError=true,ExactSpelling=true,EntryPoint="NEncryption_put_EncryptMetadata",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public extern static void PutEncryptMetadata32(IntPtr ptr,Boolean value);
        [DllImport("ABCpdf12-64.dll",SetLastError=true,ExactSpelling=true,EntryPoint="NEncryption_put_EncryptMetadata",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public extern static void PutEncryptMetadata64(IntPtr ptr,Boolean value);
        /// <summary>
        /// The permission-flag imports from here on follow one shape: a get export returning BOOL
        /// and a put export taking BOOL, each for both DLLs.
        /// </summary>
        [DllImport("ABCpdf12-32.dll",SetLastError=true,ExactSpelling=true,EntryPoint="NEncryption_get_CanPrint",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public extern static Boolean GetCanPrint32(IntPtr ptr);
        [DllImport("ABCpdf12-64.dll",SetLastError=true,ExactSpelling=true,EntryPoint="NEncryption_get_CanPrint",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public extern static Boolean GetCanPrint64(IntPtr ptr);
        [DllImport("ABCpdf12-32.dll",SetLastError=true,ExactSpelling=true,EntryPoint="NEncryption_put_CanPrint",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public extern static void PutCanPrint32(IntPtr ptr,Boolean value);
        [DllImport("ABCpdf12-64.dll",SetLastError=true,ExactSpelling=true,EntryPoint="NEncryption_put_CanPrint",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public extern static void PutCanPrint64(IntPtr ptr,Boolean value);
        /// <summary>
        /// CanChange pair, same BOOL marshalling as CanPrint.
        /// </summary>
        [DllImport("ABCpdf12-32.dll",SetLastError=true,ExactSpelling=true,EntryPoint="NEncryption_get_CanChange",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public extern static Boolean GetCanChange32(IntPtr ptr);
        [DllImport("ABCpdf12-64.dll",SetLastError=true,ExactSpelling=true,EntryPoint="NEncryption_get_CanChange",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public extern static Boolean GetCanChange64(IntPtr ptr);
        [DllImport("ABCpdf12-32.dll",SetLastError=true,ExactSpelling=true,EntryPoint="NEncryption_put_CanChange",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public extern static void PutCanChange32(IntPtr ptr,Boolean value);
        [DllImport("ABCpdf12-64.dll",SetLastError=true,ExactSpelling=true,EntryPoint="NEncryption_put_CanChange",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public extern static void PutCanChange64(IntPtr ptr,Boolean value);
        /// <summary>
        /// CanCopy pair, same BOOL marshalling.
        /// </summary>
        [DllImport("ABCpdf12-32.dll",SetLastError=true,ExactSpelling=true,EntryPoint="NEncryption_get_CanCopy",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public extern static Boolean GetCanCopy32(IntPtr ptr);
        [DllImport("ABCpdf12-64.dll",SetLastError=true,ExactSpelling=true,EntryPoint="NEncryption_get_CanCopy",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public extern static Boolean GetCanCopy64(IntPtr ptr);
        [DllImport("ABCpdf12-32.dll",SetLastError=true,ExactSpelling=true,EntryPoint="NEncryption_put_CanCopy",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public extern static void PutCanCopy32(IntPtr ptr,Boolean value);
        [DllImport("ABCpdf12-64.dll",SetLastError=true,ExactSpelling=true,EntryPoint="NEncryption_put_CanCopy",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public extern static void PutCanCopy64(IntPtr ptr,Boolean value);
        /// <summary>
        /// CanEdit pair, same BOOL marshalling.
        /// </summary>
        [DllImport("ABCpdf12-32.dll",SetLastError=true,ExactSpelling=true,EntryPoint="NEncryption_get_CanEdit",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public extern static Boolean GetCanEdit32(IntPtr ptr);
        [DllImport("ABCpdf12-64.dll",SetLastError=true,ExactSpelling=true,EntryPoint="NEncryption_get_CanEdit",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public extern static Boolean GetCanEdit64(IntPtr ptr);
        [DllImport("ABCpdf12-32.dll",SetLastError=true,ExactSpelling=true,EntryPoint="NEncryption_put_CanEdit",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public extern static void PutCanEdit32(IntPtr ptr,Boolean value);
        [DllImport("ABCpdf12-64.dll",SetLastError=true,ExactSpelling=true,EntryPoint="NEncryption_put_CanEdit",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public extern static void PutCanEdit64(IntPtr ptr,Boolean value);
        /// <summary>
        /// CanFillForms pair, same BOOL marshalling.
        /// </summary>
        [DllImport("ABCpdf12-32.dll",SetLastError=true,ExactSpelling=true,EntryPoint="NEncryption_get_CanFillForms",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public extern static Boolean GetCanFillForms32(IntPtr ptr);
        [DllImport("ABCpdf12-64.dll",SetLastError=true,ExactSpelling=true,EntryPoint="NEncryption_get_CanFillForms",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public extern static Boolean GetCanFillForms64(IntPtr ptr);
        [DllImport("ABCpdf12-32.dll",SetLastError=true,ExactSpelling=true,EntryPoint="NEncryption_put_CanFillForms",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public extern static void PutCanFillForms32(IntPtr ptr,Boolean value);
        [DllImport("ABCpdf12-64.dll",SetLastError=true,ExactSpelling=true,EntryPoint="NEncryption_put_CanFillForms",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public extern static void PutCanFillForms64(IntPtr ptr,Boolean value);
        /// <summary>
        /// CanExtract pair, same BOOL marshalling.
        /// </summary>
        [DllImport("ABCpdf12-32.dll",SetLastError=true,ExactSpelling=true,EntryPoint="NEncryption_get_CanExtract",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public extern static Boolean GetCanExtract32(IntPtr ptr);
        [DllImport("ABCpdf12-64.dll",SetLastError=true,ExactSpelling=true,EntryPoint="NEncryption_get_CanExtract",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public extern static Boolean GetCanExtract64(IntPtr ptr);
        [DllImport("ABCpdf12-32.dll",SetLastError=true,ExactSpelling=true,EntryPoint="NEncryption_put_CanExtract",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public extern static void PutCanExtract32(IntPtr ptr,Boolean value);
        [DllImport("ABCpdf12-64.dll",SetLastError=true,ExactSpelling=true,EntryPoint="NEncryption_put_CanExtract",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public extern static void PutCanExtract64(IntPtr ptr,Boolean value);
        /// <summary>
        /// CanAssemble pair, same BOOL marshalling.
        /// </summary>
        [DllImport("ABCpdf12-32.dll",SetLastError=true,ExactSpelling=true,EntryPoint="NEncryption_get_CanAssemble",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public extern static Boolean GetCanAssemble32(IntPtr ptr);
        [DllImport("ABCpdf12-64.dll",SetLastError=true,ExactSpelling=true,EntryPoint="NEncryption_get_CanAssemble",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public extern static Boolean GetCanAssemble64(IntPtr ptr);
        [DllImport("ABCpdf12-32.dll",SetLastError=true,ExactSpelling=true,EntryPoint="NEncryption_put_CanAssemble",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public extern static void PutCanAssemble32(IntPtr ptr,Boolean value);
        [DllImport("ABCpdf12-64.dll",SetLastError=true,ExactSpelling=true,EntryPoint="NEncryption_put_CanAssemble",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public extern static void PutCanAssemble64(IntPtr ptr,Boolean value);
        /// <summary>
        /// CanPrintHi getter, the last flag; its value is independent of the CanPrint exports at
        /// this level.
        /// </summary>
        [DllImport("ABCpdf12-32.dll",SetLastError=true,ExactSpelling=true,EntryPoint="NEncryption_get_CanPrintHi",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public extern static Boolean GetCanPrintHi32(IntPtr ptr);
        [DllImport("ABCpdf12-64.dll",SetLastError=true,ExactSpelling=true,EntryPoint="NEncryption_get_CanPrintHi",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public extern static Boolean GetCanPrintHi64(IntPtr ptr);
        [DllImport("ABCpdf12-32.dll",SetLastError=true,ExactSpelling=true,EntryPoint="NEncryption_put_CanPrintHi",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public extern static void PutCanPrintHi32(IntPtr ptr,Boolean value);
        /// <summary>
        /// Setter counterpart of GetCanPrintHi64, used only when Uses32Bit is false.
        /// </summary>
        [DllImport("ABCpdf12-64.dll",SetLastError=true,ExactSpelling=true,EntryPoint="NEncryption_put_CanPrintHi",CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public extern static void PutCanPrintHi64(IntPtr ptr,Boolean value);
    }
}
}
