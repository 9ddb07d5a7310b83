/*
 * Declares the platform-invoke entry points that NAtom uses to reach the native library, with one
 * extern for each exported NAtom_ function and each process bitness. Every export appears twice
 * with an identical signature: the X86 form is bound to the 32-bit DLL and the X64 form to the
 * 64-bit DLL. The NAtom wrappers choose one of the two on each call from Product.Uses32Bit. A DLL
 * is loaded only when one of its externs is first called, so the DLL for the other bitness is not
 * touched. Most calls take the native object to act on as their first pointer. Callbacks let
 * native code push arrays, strings and map entries back into managed builders while a single call
 * runs.
 */
using System;

using US = System.Runtime.InteropServices.UnmanagedType;
using System.Runtime.InteropServices;
using System.Security;
using System.Drawing.Imaging;

#pragma warning disable 649 //never used
#pragma warning disable 219 //assigned but never used

namespace WebAlvetor.ABCpdf13.Internal {
  partial struct NAtom {
  /// <summary>
  ///  Managed internal interface to native DLL.
  /// </summary>
  [SuppressUnmanagedCodeSecurity]
  static class NativeMethods {
    /// <summary>
    /// Callback shape for EnumMappedString: native code calls it with two ints and four raw
    /// pointers, then reads the returned bool, which is marshalled as a 4-byte Win32 BOOL. The
    /// marshaler keeps the delegate passed to the extern alive only for the length of that call, so
    /// native code must not keep the function pointer after the enumeration returns.
    /// </summary>
    public delegate bool StringMapCallback(int p0, int p1, IntPtr pX, IntPtr p2, IntPtr p3, IntPtr p4);
    /// <summary>
    /// Same pattern as StringMapCallback but with three pointers after the two ints. It is the
    /// callback type for EnumMappedInt32 and EnumMappedDouble, and the same lifetime rule applies:
    /// the function pointer is valid only while the enumerating call runs.
    /// </summary>
    public delegate bool ValueMapCallback(int p0, int p1, IntPtr pX, IntPtr p2, IntPtr p3);
    /// <summary>
    /// Each import here uses CallingConvention.Cdecl, so the caller removes the arguments from the
    /// stack. ExactSpelling makes the runtime bind the EntryPoint name exactly as written, without
    /// trying A or W suffixes. SetLastError makes the marshaler capture the thread's last error
    /// after the call, for Marshal.GetLastWin32Error. NAtom_FreeData takes a context pointer and
    /// the data pointer to release; NAtom.FreeData passes ManagedInvoke.Data as the context.
    /// </summary>
    [DllImport("ABCpdf13-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_FreeData")]
    public static extern void FreeDataX86(IntPtr type, IntPtr val);
    /// <summary>
    /// 64-bit twin of FreeDataX86, differing only in the library name. Calling an extern whose DLL
    /// does not match the process bitness fails with BadImageFormatException when the runtime tries
    /// to load that DLL, which is why every call site picks the form from Product.Uses32Bit.
    /// </summary>
    [DllImport("ABCpdf13-64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_FreeData")]
    public static extern void FreeDataX64(IntPtr type, IntPtr val);
    // NAtom
    [DllImport("ABCpdf13-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_NewFromType")]
    public static extern IntPtr NewFromTypeX86(IntPtr soup, int inIndex);
    /// <summary>
    /// The X86 form sits just above. Both take the soup pointer and an int index and return a raw
    /// atom pointer. That pointer is registered only once it goes through the NAtom constructor,
    /// which calls ManagedInvoke.AddRef, and NAtom.Delete later pairs that with the native delete
    /// and DecRef.
    /// </summary>
    [DllImport("ABCpdf13-64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_NewFromType")]
    public static extern IntPtr NewFromTypeX64(IntPtr soup, int inIndex);
    /// <summary>
    /// Because of CharSet.Unicode, inString is marshalled as a null-terminated UTF-16 buffer that
    /// lives only for the call. A null string arrives as a null pointer. The returned IntPtr is a
    /// raw atom pointer, just as with NewFromType.
    /// </summary>
    [DllImport("ABCpdf13-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_NewFromString")]
    public static extern IntPtr NewFromStringX86(IntPtr soup, string inString);
    [DllImport("ABCpdf13-64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_NewFromString")]
    public static extern IntPtr NewFromStringX64(IntPtr soup, string inString);
    /// <summary>
    /// The byte[] crosses as a pinned pointer to its first element, and count travels separately,
    /// so count should not exceed array.Length. The AddItem callback has the same signature as
    /// Int32Adder.Add, so native code can hand back item batches while the call is running. The
    /// result is a raw pointer.
    /// </summary>
    [DllImport("ABCpdf13-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_NewArrayFromStream")]
    public static extern IntPtr NewArrayFromStreamX86(IntPtr soup, byte[] array, int count, NAtom.AddItem callback);
    [DllImport("ABCpdf13-64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_NewArrayFromStream")]
    public static extern IntPtr NewArrayFromStreamX64(IntPtr soup, byte[] array, int count, NAtom.AddItem callback);
    /// <summary>
    /// This overload makes the marshaler copy the IntPtr[] into native memory, with inCount giving
    /// how many entries are meant. errList receives a BSTR allocated by native code; the marshaler
    /// turns it into a managed string and frees the BSTR, so no cleanup is needed afterwards, and a
    /// null BSTR comes back as null.
    /// </summary>
    [DllImport("ABCpdf13-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_NewArrayFromLayers")]
    public static extern IntPtr NewArrayFromLayersX86(IntPtr soup, IntPtr[] inArr, int inCount, NAtom.AddItem callback, [MarshalAs(US.BStr)]out string errList);
    [DllImport("ABCpdf13-64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_NewArrayFromLayers")]
    public static extern IntPtr NewArrayFromLayersX64(IntPtr soup, IntPtr[] inArr, int inCount, NAtom.AddItem callback, [MarshalAs(US.BStr)]out string errList);
    /// <summary>
    /// A second overload for the same export. Instead of an array, it passes the address of one
    /// IntPtr variable, so a caller holding pointers in contiguous storage of its own can pass a
    /// ref to the first one and give the count in length. C# allows the overload because the third
    /// parameter's type differs.
    /// </summary>
    [DllImport("ABCpdf13-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_NewArrayFromLayers")]
    public static extern IntPtr NewArrayFromLayersX86(IntPtr soup, ref  IntPtr inArray, int length, NAtom.AddItem callback, [MarshalAs(US.BStr)]out string errList);
    [DllImport("ABCpdf13-64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_NewArrayFromLayers")]
    public static extern IntPtr NewArrayFromLayersX64(IntPtr soup, ref  IntPtr inArray, int length, NAtom.AddItem callback, [MarshalAs(US.BStr)]out string errList);
    /// <summary>
    /// Native release of the object behind the pointer. NAtom.Delete calls this first and only then
    /// calls ManagedInvoke.DecRef. After the release, the pointer must not be passed to any other
    /// extern in this class.
    /// </summary>
    [DllImport("ABCpdf13-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_Delete")]
    public static extern void DeleteX86(IntPtr soup);
    [DllImport("ABCpdf13-64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_Delete")]
    public static extern void DeleteX64(IntPtr soup);
    /// <summary>
    /// Returns the pointer of the underlying object that a wrapper atom stands for.
    /// NAtom.NativeSame compares these results, so two distinct wrapper pointers over one object
    /// test as the same.
    /// </summary>
    [DllImport("ABCpdf13-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_get_UnwrappedAtom")]
    public static extern IntPtr GetUnwrappedAtomX86(IntPtr soup);
    [DllImport("ABCpdf13-64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_get_UnwrappedAtom")]
    public static extern IntPtr GetUnwrappedAtomX64(IntPtr soup);
    /// <summary>
    /// Takes two atom pointers and an int mode. NAtom.ValueEquals passes mode 1 and treats any
    /// non-zero result as equal, so the sign of the result is not used there.
    /// </summary>
    [DllImport("ABCpdf13-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_Compare")]
    public static extern int CompareX86(IntPtr soup, IntPtr soup1, int val);
    [DllImport("ABCpdf13-64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_Compare")]
    public static extern int CompareX64(IntPtr soup, IntPtr soup1, int val);
    /// <summary>
    /// Copies count items from src, starting at sI, into soup at index. The argument order matches
    /// NAtom.InsertRange: target index first, then source pointer, source start and count.
    /// </summary>
    [DllImport("ABCpdf13-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_InsertRange")]
    public static extern void InsertRangeX86(IntPtr soup, int index, IntPtr src, int sI, int count);
    [DllImport("ABCpdf13-64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_InsertRange")]
    public static extern void InsertRangeX64(IntPtr soup, int index, IntPtr src, int sI, int count);
    /// <summary>
    /// Typed property accessors. Each takes the atom pointer, an int property selector and an int
    /// index, and getters and setters exist for Int32, Int64, Double, String, Data and IntPtr.
    /// Numeric values pass by value in both directions. NAtom.Type reads its value through
    /// get_PropInt32 with selector AtomMethod.Type and index 0.
    /// </summary>
    [DllImport("ABCpdf13-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_get_PropInt32")]
    public static extern int GetPropInt32X86(IntPtr soup, int inProp, int inIndex);
    [DllImport("ABCpdf13-64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_get_PropInt32")]
    public static extern int GetPropInt32X64(IntPtr soup, int inProp, int inIndex);
    [DllImport("ABCpdf13-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_set_PropInt32")]
    public static extern void SetPropInt32X86(IntPtr soup, int inProp, int inIndex, int value);
    [DllImport("ABCpdf13-64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_set_PropInt32")]
    public static extern void SetPropInt32X64(IntPtr soup, int inProp, int inIndex, int value);
    /// <summary>
    /// long is 64 bits in both 32- and 64-bit processes, whereas IntPtr follows the process width.
    /// Values that must keep all 64 bits therefore go through these Int64 accessors rather than the
    /// IntPtr ones.
    /// </summary>
    [DllImport("ABCpdf13-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_get_PropInt64")]
    public static extern long GetPropInt64X86(IntPtr soup, int inProp, int inIndex);
    [DllImport("ABCpdf13-64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_get_PropInt64")]
    public static extern long GetPropInt64X64(IntPtr soup, int inProp, int inIndex);
    [DllImport("ABCpdf13-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_set_PropInt64")]
    public static extern void SetPropInt64X86(IntPtr soup, int inProp, int inIndex, long value);
    [DllImport("ABCpdf13-64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_set_PropInt64")]
    public static extern void SetPropInt64X64(IntPtr soup, int inProp, int inIndex, long value);
    /// <summary>
    /// double is a blittable 8-byte IEEE value, so the marshaler passes and returns it without any
    /// conversion in both DLL forms.
    /// </summary>
    [DllImport("ABCpdf13-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_get_PropDouble")]
    public static extern double GetPropDoubleX86(IntPtr soup, int inProp, int inIndex);
    [DllImport("ABCpdf13-64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_get_PropDouble")]
    public static extern double GetPropDoubleX64(IntPtr soup, int inProp, int inIndex);
    [DllImport("ABCpdf13-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_set_PropDouble")]
    public static extern void SetPropDoubleX86(IntPtr soup, int inProp, int inIndex, double value);
    [DllImport("ABCpdf13-64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_set_PropDouble")]
    public static extern void SetPropDoubleX64(IntPtr soup, int inProp, int inIndex, double value);
    /// <summary>
    /// The BStr return means native code allocates a BSTR. The marshaler copies it into a managed
    /// string and frees the BSTR, so callers never hold or release native string memory. A null
    /// BSTR gives null.
    /// </summary>
    [DllImport("ABCpdf13-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_get_PropString")]
    [return: MarshalAs(US.BStr)]
    public static extern string GetPropStringX86(IntPtr soup, int inProp, int inIndex);
    [DllImport("ABCpdf13-64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_get_PropString")]
    [return: MarshalAs(US.BStr)]
    public static extern string GetPropStringX64(IntPtr soup, int inProp, int inIndex);
    /// <summary>
    /// The string value goes in as a temporary UTF-16 pointer that is valid only during the call,
    /// so native code has to copy the text if it keeps it.
    /// </summary>
    [DllImport("ABCpdf13-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_set_PropString")]
    public static extern void SetPropStringX86(IntPtr soup, int inProp, int inIndex, string pX);
    [DllImport("ABCpdf13-64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_set_PropString")]
    public static extern void SetPropStringX64(IntPtr soup, int inProp, int inIndex, string pX);
    /// <summary>
    /// Returns raw native memory through two out parameters: pX points at the data and pl carries
    /// the length. The marshaler neither copies nor frees what pX points to, so the caller is left
    /// with a bare pointer and length.
    /// </summary>
    [DllImport("ABCpdf13-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_get_PropData")]
    public static extern void GetPropDataX86(IntPtr soup, int inProp, int inIndex, out IntPtr pX, out int pl);
    [DllImport("ABCpdf13-64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_get_PropData")]
    public static extern void GetPropDataX64(IntPtr soup, int inProp, int inIndex, out IntPtr pX, out int pl);
    /// <summary>
    /// The byte[] is pinned for the length of the call and passed with pl as its length, so pl must
    /// not exceed data.Length. A null array arrives as a null pointer.
    /// </summary>
    [DllImport("ABCpdf13-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_set_PropData")]
    public static extern void SetPropDataX86(IntPtr soup, int inProp, int inIndex, byte[] pX, int pl);
    [DllImport("ABCpdf13-64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_set_PropData")]
    public static extern void SetPropDataX64(IntPtr soup, int inProp, int inIndex, byte[] pX, int pl);
    /// <summary>
    /// Reads or stores a pointer-sized value. NAtom.set_PropAtom passes another atom's raw pointer
    /// through SetPropIntPtr, and no AddRef is made for that pointer on the managed side.
    /// </summary>
    [DllImport("ABCpdf13-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_get_PropIntPtr")]
    public static extern IntPtr GetPropIntPtrX86(IntPtr soup, int inProp, int inIndex);
    [DllImport("ABCpdf13-64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_get_PropIntPtr")]
    public static extern IntPtr GetPropIntPtrX64(IntPtr soup, int inProp, int inIndex);
    [DllImport("ABCpdf13-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_set_PropIntPtr")]
    public static extern void SetPropIntPtrX86(IntPtr soup, int inProp, int inIndex, IntPtr value);
    [DllImport("ABCpdf13-64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_set_PropIntPtr")]
    public static extern void SetPropIntPtrX64(IntPtr soup, int inProp, int inIndex, IntPtr value);
    /// <summary>
    /// The named variants replace the int index with a string name pl, marshalled as UTF-16 for the
    /// call. They exist as get/set pairs for IntPtr, Int32, Double and String, and NAtom's
    /// set_Named methods call the setters.
    /// </summary>
    [DllImport("ABCpdf13-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_get_NamedIntPtr")]
    public static extern IntPtr GetNamedIntPtrX86(IntPtr soup, int inProp, string pl);
    [DllImport("ABCpdf13-64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_get_NamedIntPtr")]
    public static extern IntPtr GetNamedIntPtrX64(IntPtr soup, int inProp, string pl);
    [DllImport("ABCpdf13-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_set_NamedIntPtr")]
    public static extern void SetNamedIntPtrX86(IntPtr soup, int inProp, string pl, IntPtr value);
    [DllImport("ABCpdf13-64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_set_NamedIntPtr")]
    public static extern void SetNamedIntPtrX64(IntPtr soup, int inProp, string pl, IntPtr value);
    /// <summary>
    /// Named Int32 pair. The int selector still comes first, so a given name is looked up under a
    /// given selector rather than on its own.
    /// </summary>
    [DllImport("ABCpdf13-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_get_NamedInt32")]
    public static extern int GetNamedInt32X86(IntPtr soup, int inProp, string pl);
    [DllImport("ABCpdf13-64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_get_NamedInt32")]
    public static extern int GetNamedInt32X64(IntPtr soup, int inProp, string pl);
    [DllImport("ABCpdf13-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_set_NamedInt32")]
    public static extern void SetNamedInt32X86(IntPtr soup, int inProp, string pl, int value);
    [DllImport("ABCpdf13-64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_set_NamedInt32")]
    public static extern void SetNamedInt32X64(IntPtr soup, int inProp, string pl, int value);
    /// <summary>
    /// Named Double pair. Like the indexed Double accessors, the value crosses as a plain 8-byte
    /// double.
    /// </summary>
    [DllImport("ABCpdf13-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_get_NamedDouble")]
    public static extern double GetNamedDoubleX86(IntPtr soup, int inProp, string pl);
    [DllImport("ABCpdf13-64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_get_NamedDouble")]
    public static extern double GetNamedDoubleX64(IntPtr soup, int inProp, string pl);
    [DllImport("ABCpdf13-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_set_NamedDouble")]
    public static extern void SetNamedDoubleX86(IntPtr soup, int inProp, string pl, double value);
    [DllImport("ABCpdf13-64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_set_NamedDouble")]
    public static extern void SetNamedDoubleX64(IntPtr soup, int inProp, string pl, double value);
    /// <summary>
    /// Named string getter. The BSTR result is converted and freed by the marshaler, as with
    /// GetPropString.
    /// </summary>
    [DllImport("ABCpdf13-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_get_NamedString")]
    [return: MarshalAs(US.BStr)]
    public static extern string GetNamedStringX86(IntPtr soup, int inProp, string pl);
    [DllImport("ABCpdf13-64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_get_NamedString")]
    [return: MarshalAs(US.BStr)]
    public static extern string GetNamedStringX64(IntPtr soup, int inProp, string pl);
    /// <summary>
    /// Named string setter. Both the name and the value are temporary UTF-16 buffers, valid only
    /// during the call.
    /// </summary>
    [DllImport("ABCpdf13-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_set_NamedString")]
    public static extern void SetNamedStringX86(IntPtr soup, int inProp, string pl, string inVal);
    [DllImport("ABCpdf13-64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_set_NamedString")]
    public static extern void SetNamedStringX64(IntPtr soup, int inProp, string pl, string inVal);
    /// <summary>
    /// Lookup with a found flag. The bool is marshalled from a 4-byte BOOL, and the ref int goes in
    /// with its current value and comes back with whatever native code stored there.
    /// </summary>
    [DllImport("ABCpdf13-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_GetInt32")]
    public static extern bool GetInt32X86(IntPtr soup, IntPtr soupArray, int indexToSearchFor, ref int indexFound);
    [DllImport("ABCpdf13-64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_GetInt32")]
    public static extern bool GetInt32X64(IntPtr soup, IntPtr soupArray, int indexToSearchFor, ref int indexFound);
    /// <summary>
    /// Double version of GetInt32, with the same bool result and the same ref in-and-out behaviour
    /// for the value.
    /// </summary>
    [DllImport("ABCpdf13-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_GetDouble")]
    public static extern bool GetDoubleX86(IntPtr soup, IntPtr soupArray, int indexToSearchFor, ref double indexFound);
    [DllImport("ABCpdf13-64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_GetDouble")]
    public static extern bool GetDoubleX64(IntPtr soup, IntPtr soupArray, int indexToSearchFor, ref double indexFound);
    /// <summary>
    /// String lookup. It has no found flag: the outcome is the BSTR result, which the marshaler
    /// converts to a string and frees.
    /// </summary>
    [DllImport("ABCpdf13-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_GetString")]
    [return: MarshalAs(US.BStr)]
    public static extern string GetStringX86(IntPtr soup, IntPtr soupArray, int indexToSearchFor);
    [DllImport("ABCpdf13-64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_GetString")]
    [return: MarshalAs(US.BStr)]
    public static extern string GetStringX64(IntPtr soup, IntPtr soupArray, int indexToSearchFor);
    /// <summary>
    /// Indexed lookups take two ints, index and iIndex, after the soup array pointer. They report
    /// through a bool result plus a ref value, in the same way as GetInt32 and GetDouble.
    /// </summary>
    [DllImport("ABCpdf13-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_GetIndexedItemInt32")]
    public static extern bool GetIndexedItemInt32X86(IntPtr soup, IntPtr soupArray, int index, int iIndex, ref  int qVal);
    [DllImport("ABCpdf13-64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_GetIndexedItemInt32")]
    public static extern bool GetIndexedItemInt32X64(IntPtr soup, IntPtr soupArray, int index, int iIndex, ref  int qVal);
    /// <summary>
    /// Double version of the indexed lookup, with the same bool and ref pattern.
    /// </summary>
    [DllImport("ABCpdf13-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_GetIndexedItemDouble")]
    public static extern bool GetIndexedItemDoubleX86(IntPtr soup, IntPtr soupArray, int index, int iIndex, ref  double qVal);
    [DllImport("ABCpdf13-64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_GetIndexedItemDouble")]
    public static extern bool GetIndexedItemDoubleX64(IntPtr soup, IntPtr soupArray, int index, int iIndex, ref  double qVal);
    /// <summary>
    /// String version of the indexed lookup, returning a BSTR that the marshaler converts and
    /// frees.
    /// </summary>
    [DllImport("ABCpdf13-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_GetIndexedItemString")]
    [return: MarshalAs(US.BStr)]
    public static extern string GetIndexedItemStringX86(IntPtr soup, IntPtr soupArray, int index, int iIndex);
    [DllImport("ABCpdf13-64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_GetIndexedItemString")]
    [return: MarshalAs(US.BStr)]
    public static extern string GetIndexedItemStringX64(IntPtr soup, IntPtr soupArray, int index, int iIndex);
    /// <summary>
    /// Fills a managed array through the CreateArray callback. Native code asks for a buffer of len
    /// elements and writes into the address it receives. NAtom.ToInt32Arr supplies
    /// ArrCreator.Create, which pins the array, and unpins it once this call returns. NAtom names
    /// iVal def and passes it by value.
    /// </summary>
    [DllImport("ABCpdf13-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_GetArrFromIndexedInt32")]
    public static extern void GetArrFromIndexedInt32X86(IntPtr soup, IntPtr soupArray, int index, int iVal, NAtom.CreateArray callback);
    [DllImport("ABCpdf13-64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_GetArrFromIndexedInt32")]
    public static extern void GetArrFromIndexedInt32X64(IntPtr soup, IntPtr soupArray, int index, int iVal, NAtom.CreateArray callback);
    /// <summary>
    /// Same as the Int32 form, but with a double def and 8-byte elements written into the pinned
    /// buffer.
    /// </summary>
    [DllImport("ABCpdf13-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_GetArrFromIndexedDouble")]
    public static extern void GetArrFromIndexedDoubleX86(IntPtr soup, IntPtr soupArray, int index, double iVal, NAtom.CreateArray callback);
    [DllImport("ABCpdf13-64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_GetArrFromIndexedDouble")]
    public static extern void GetArrFromIndexedDoubleX64(IntPtr soup, IntPtr soupArray, int index, double iVal, NAtom.CreateArray callback);
    /// <summary>
    /// Delivers strings through SetIndexedString, in batches. Each callback gives the total length,
    /// a start position, a batch count, an array of string pointers and an array of int lengths;
    /// StringArrSetter.Set reads them.
    /// </summary>
    [DllImport("ABCpdf13-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_EnumIndexedString")]
    public static extern void EnumIndexedStringX86(IntPtr soup, IntPtr soupArray, int index, NAtom.SetIndexedString callback);
    [DllImport("ABCpdf13-64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_EnumIndexedString")]
    public static extern void EnumIndexedStringX64(IntPtr soup, IntPtr soupArray, int index, NAtom.SetIndexedString callback);
    /// <summary>
    /// Mapped lookups key by the string iIndex instead of an int, and otherwise follow the bool and
    /// ref pattern of the indexed ones.
    /// </summary>
    [DllImport("ABCpdf13-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_GetMappedItemInt32")]
    public static extern bool GetMappedItemInt32X86(IntPtr soup, IntPtr soupArray, int index, string iIndex, ref  int qVal);
    [DllImport("ABCpdf13-64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_GetMappedItemInt32")]
    public static extern bool GetMappedItemInt32X64(IntPtr soup, IntPtr soupArray, int index, string iIndex, ref  int qVal);
    [DllImport("ABCpdf13-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_GetMappedItemDouble")]
    public static extern bool GetMappedItemDoubleX86(IntPtr soup, IntPtr soupArray, int index, string iIndex, ref  double qVal);
    [DllImport("ABCpdf13-64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_GetMappedItemDouble")]
    public static extern bool GetMappedItemDoubleX64(IntPtr soup, IntPtr soupArray, int index, string iIndex, ref  double qVal);
    /// <summary>
    /// The mapped string lookup returns a BSTR, which the marshaler converts and frees.
    /// </summary>
    [DllImport("ABCpdf13-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_GetMappedItemString")]
    [return: MarshalAs(US.BStr)]
    public static extern string GetMappedItemStringX86(IntPtr soup, IntPtr soupArray, int index, string iIndex);
    [DllImport("ABCpdf13-64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_GetMappedItemString")]
    [return: MarshalAs(US.BStr)]
    public static extern string GetMappedItemStringX64(IntPtr soup, IntPtr soupArray, int index, string iIndex);
    /// <summary>
    /// Enumerates the map at index through ValueMapCallback, with pVal passed by value. NAtom
    /// passes a builder's Set method as the callback, which is valid only for this call.
    /// </summary>
    [DllImport("ABCpdf13-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_EnumMappedInt32")]
    public static extern void EnumMappedInt32X86(IntPtr soup, IntPtr soupArray, int index, int pVal, ValueMapCallback callback);
    [DllImport("ABCpdf13-64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_EnumMappedInt32")]
    public static extern void EnumMappedInt32X64(IntPtr soup, IntPtr soupArray, int index, int pVal, ValueMapCallback callback);
    /// <summary>
    /// Double form of the mapped enumeration, passing a double value instead of an int.
    /// </summary>
    [DllImport("ABCpdf13-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_EnumMappedDouble")]
    public static extern void EnumMappedDoubleX86(IntPtr soup, IntPtr soupArray, int index, double pVal, ValueMapCallback callback);
    [DllImport("ABCpdf13-64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_EnumMappedDouble")]
    public static extern void EnumMappedDoubleX64(IntPtr soup, IntPtr soupArray, int index, double pVal, ValueMapCallback callback);
    /// <summary>
    /// The string map enumeration takes no value argument and uses StringMapCallback, which carries
    /// one more pointer than ValueMapCallback.
    /// </summary>
    [DllImport("ABCpdf13-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_EnumMappedString")]
    public static extern void EnumMappedStringX86(IntPtr soup, IntPtr soupArray, int index, StringMapCallback callback);
    [DllImport("ABCpdf13-64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_EnumMappedString")]
    public static extern void EnumMappedStringX64(IntPtr soup, IntPtr soupArray, int index, StringMapCallback callback);
    /// <summary>
    /// Takes a context pointer (NAtom passes ManagedInvoke.Data), a count, an operation callback
    /// with its callContext, flags and itemsPerLine. tupleList and lList are passed by ref, so
    /// their current values reach native code and native results come back in the same variables.
    /// WTuple&lt;IntPtr, IntPtr&gt; crosses as a struct, so its layout must match what the export
    /// expects.
    /// </summary>
    [DllImport("ABCpdf13-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_GetListData")]
    public static extern void GetListDataX86(IntPtr soup, int indexes, OperationCallbackDelegate callback, IntPtr callContext, int flags, int itemsPerLine, ref  WTuple<IntPtr, IntPtr> tupleList, ref  int lList);
    [DllImport("ABCpdf13-64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_GetListData")]
    public static extern void GetListDataX64(IntPtr soup, int indexes, OperationCallbackDelegate callback, IntPtr callContext, int flags, int itemsPerLine, ref  WTuple<IntPtr, IntPtr> tupleList, ref  int lList);
    /// <summary>
    /// Passes the matches string and calls the callback with callContext. Nothing is returned, so
    /// results can reach managed code only through the callback.
    /// </summary>
    [DllImport("ABCpdf13-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_FindOpAtoms")]
    [return: MarshalAs(US.BStr)]
    public static extern void FindOpAtomsX86(IntPtr soup, int indexes, OperationCallbackDelegate callback, IntPtr callContext, string matches);
    [DllImport("ABCpdf13-64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, EntryPoint = "NAtom_FindOpAtoms")]
    [return: MarshalAs(US.BStr)]
    public static extern void FindOpAtomsX64(IntPtr soup, int indexes, OperationCallbackDelegate callback, IntPtr callContext, string matches);
  }
  }
}
