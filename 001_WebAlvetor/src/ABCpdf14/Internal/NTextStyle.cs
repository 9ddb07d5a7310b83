/*
 * Wraps a native text-style object from the ABCpdf14 DLL in a pointer-sized value type. Native
 * calls go to the 32-bit or 64-bit export, chosen by Product.Uses32Bit. New creates the native
 * object against ManagedInvoke.Data and registers it with ManagedInvoke.AddRef. Delete frees it
 * natively and then calls ManagedInvoke.DecRef, so the two are meant to be paired. Each style
 * property is a thin getter and setter over generic native accessors keyed by an XMethod command
 * with argument 0, and booleans travel as 0/1 integers. Equality and hashing compare the pointer,
 * not the style values.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;

namespace WebAlvetor.ABCpdf14.Internal {
  [StructLayout(LayoutKind.Auto)]
  [SecuritySafeCritical]
  internal partial struct NTextStyle : INOwnedPtr, INPtr {
    /// <summary>
    /// The struct's only state is the address of the native object; a default-constructed struct
    /// holds IntPtr.Zero, which IsNull reports.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IntPtr ptr;

    /// <summary>
    /// New uses this constructor with a freshly created pointer and registers it through
    /// ManagedInvoke.AddRef, which the DecRef in Delete later balances.
    /// </summary>
    private NTextStyle(IntPtr p) { ptr = p; ManagedInvoke.AddRef(ptr); }

    /// <summary>
    /// Adopts an existing pointer without calling ManagedInvoke.AddRef, unlike the private
    /// constructor; the ownPtr flag is never read and only selects this overload.
    /// </summary>
    internal NTextStyle(bool ownPtr , IntPtr p) { ptr = p; }
    /// <summary>
    /// NativeInvoke.NI runs before creation; the native object is created against
    /// ManagedInvoke.Data using the export that matches Product.Uses32Bit.
    /// </summary>
    public static NTextStyle New() { NativeInvoke.NI(); return new NTextStyle(Product.Uses32Bit ? NativeMethods.Create32(ManagedInvoke.Data) : NativeMethods.Create64(ManagedInvoke.Data)); }

    public bool IsNull { get { return ptr==IntPtr.Zero; } }

    /// <summary>
    /// Formats the raw pointer through Utilities.GetAddressString.
    /// </summary>
    public String AddressString { get { return Utilities.GetAddressString(ptr); } }

    /// <summary>
    /// Exposes the raw pointer to internal callers; no reference is added when it is read.
    /// </summary>
    internal IntPtr P { get { return ptr; } }

    /// <summary>
    /// Identity equality: two wrappers are equal only when they hold the same native address, even
    /// if every style property matches.
    /// </summary>
    public override Boolean Equals(Object obj) { return (obj is NTextStyle) && (this == (NTextStyle) obj); }

    /// <summary>
    /// Hashes the pointer so the result stays consistent with Equals and ==.
    /// </summary>
    public override int GetHashCode() { return ptr.GetHashCode(); }

    /// <summary>
    /// Compares addresses only, so two null wrappers compare equal.
    /// </summary>
    public static Boolean operator ==(NTextStyle v0, NTextStyle v1) { return v0.ptr == v1.ptr; }
    public static bool operator !=(NTextStyle v0, NTextStyle v1) { return !(v0 == v1); }

    /// <summary>
    /// The native object is freed first, then ManagedInvoke.DecRef releases the registration made
    /// at construction. The struct keeps its old pointer afterwards, so IsNull still returns false
    /// and any copies still hold the same address.
    /// </summary>
    public void Delete() {
      if (Product.Uses32Bit) NativeMethods.Delete32(this.ptr);
      else NativeMethods.Delete64(this.ptr);
      ManagedInvoke.DecRef(ptr);
    }

    // Property access

    public String String {
      // String properties go through GetPropString and the string SetProp overload with command
      // XMethod.String and argument 0.
      get { return GetPropString(XMethod.String, 0); }
      set { SetProp(XMethod.String, 0, value); }
    }
    
    /// <summary>
    /// Size, like every double property here, is fetched from native code on each read; nothing is
    /// cached in the struct.
    /// </summary>
    public Double Size {
      get { return GetPropDouble(XMethod.Size, 0); }
      set { SetProp(XMethod.Size, 0, value); }
    }

    /// <summary>
    /// Adds 0.5 to Size and truncates to int, so 11.5 gives 12 and 11.49 gives 11; each read makes
    /// a native call through Size.
    /// </summary>
    public int SizeInt { get { return (int)(this.Size + 0.5); } }

    public Double Indent {
      get { return GetPropDouble(XMethod.Indent, 0); }
      set { SetProp(XMethod.Indent, 0, value); }
    }

    public Double CharSpacing {
      get { return GetPropDouble(XMethod.CharSpacing, 0); }
      set { SetProp(XMethod.CharSpacing, 0, value); }
    }

    public Double WordSpacing {
      get { return GetPropDouble(XMethod.WordSpacing, 0); }
      set { SetProp(XMethod.WordSpacing, 0, value); }
    }

    public Double LineSpacing {
      get { return GetPropDouble(XMethod.LineSpacing, 0); }
      set { SetProp(XMethod.LineSpacing, 0, value); }
    }

    public Double ParaSpacing {
      get { return GetPropDouble(XMethod.ParaSpacing, 0); }
      set { SetProp(XMethod.ParaSpacing, 0, value); }
    }

    public int Ascender {
      get { return GetPropInt32(XMethod.Ascender, 0); }
      set { SetProp(XMethod.Ascender, 0, value); }
    }

    public Double Justification {
      get { return GetPropDouble(XMethod.Justification, 0); }
      set { SetProp(XMethod.Justification, 0, value); }
    }

    /// <summary>
    /// Boolean properties are stored natively as integers; see GetPropBoolean and the Boolean
    /// SetProp overload for the conversion.
    /// </summary>
    public Boolean Underline {
      get { return GetPropBoolean(XMethod.Underline, 0); }
      set { SetProp(XMethod.Underline, 0, value); }
    }

    public Boolean Strike {
      get { return GetPropBoolean(XMethod.Strike, 0); }
      set { SetProp(XMethod.Strike, 0, value); }
    }

    public Boolean Strike2 {
      get { return GetPropBoolean(XMethod.Strike2, 0); }
      set { SetProp(XMethod.Strike2, 0, value); }
    }

    public Double Outline {
      get { return GetPropDouble(XMethod.Outline, 0); }
      set { SetProp(XMethod.Outline, 0, value); }
    }

    public Boolean Italic {
      get { return GetPropBoolean(XMethod.Italic, 0); }
      set { SetProp(XMethod.Italic, 0, value); }
    }

    public Boolean Bold {
      get { return GetPropBoolean(XMethod.Bold, 0); }
      set { SetProp(XMethod.Bold, 0, value); }
    }

    public Boolean PreserveSpace {
      get { return GetPropBoolean(XMethod.PreserveSpace, 0); }
      set { SetProp(XMethod.PreserveSpace, 0, value); }
    }

    public int Kerning {
      get { return GetPropInt32(XMethod.Kerning, 0); }
      set { SetProp(XMethod.Kerning, 0, value); }
    }

    public int CharUsage {
      get { return GetPropInt32(XMethod.CharUsage, 0); }
      set { SetProp(XMethod.CharUsage, 0, value); }
    }

    public Double LeftMargin {
      get { return GetPropDouble(XMethod.LeftMargin, 0); }
      set { SetProp(XMethod.LeftMargin, 0, value); }
    }

    public int Direction {
      get { return GetPropInt32(XMethod.Direction, 0); }
      set { SetProp(XMethod.Direction, 0, value); }
    }

    public int Shaping {
      get { return GetPropInt32(XMethod.Shaping, 0); }
      set { SetProp(XMethod.Shaping, 0, value); }
    }

    public int Font {
      get { return GetPropInt32(XMethod.Font, 0); }
      set { SetProp(XMethod.Font, 0, value); }
    }

    public Double HPos {
      get { return GetPropDouble(XMethod.HPos, 0); }
      set { SetProp(XMethod.HPos, 0, value); }
    }

    public Double VPos {
      get { return GetPropDouble(XMethod.VPos, 0); }
      set { SetProp(XMethod.VPos, 0, value); }
    }

    public Boolean Pilcrows {
      get { return GetPropBoolean(XMethod.Pilcrows, 0); }
      set { SetProp(XMethod.Pilcrows, 0, value); }
    }

    public Boolean AutoTag {
      get { return GetPropBoolean(XMethod.AutoTag, 0); }
      set { SetProp(XMethod.AutoTag, 0, value); }
    }

    public Boolean PreferBoldOutline {
      get { return GetPropBoolean(XMethod.PreferBoldOutline, 0); }
      set { SetProp(XMethod.PreferBoldOutline, 0, value); }
    }

    /// <summary>
    /// Reads a string property. The native result is marshalled as a BSTR, which the interop
    /// marshaller copies into a managed string and frees.
    /// </summary>
    private String GetPropString(Int32 command , int argument) {
      if (Product.Uses32Bit) return NativeMethods.GetString32(this.ptr, command , argument);
      else return NativeMethods.GetString64(this.ptr, command , argument);
    }

    /// <summary>
    /// Only this setter calls NativeInvoke.NI before the native call; the value is passed as a
    /// UTF-16 pointer that is valid only for the duration of the call.
    /// </summary>
    private void SetProp(Int32 command , int argument , String value) {
      NativeInvoke.NI();
      if (Product.Uses32Bit) NativeMethods.Set32(this.ptr, command , argument , value);
      else NativeMethods.Set64(this.ptr, command , argument , value);
    }

    /// <summary>
    /// Shared by the int properties and by GetPropBoolean.
    /// </summary>
    private int GetPropInt32(Int32 command , int argument) {
      if (Product.Uses32Bit) return NativeMethods.Get32(this.ptr, command , argument);
      else return NativeMethods.Get64(this.ptr, command , argument);
    }

    /// <summary>
    /// Integer setter, also used by the Boolean overload; unlike the string setter, it does not
    /// call NativeInvoke.NI.
    /// </summary>
    private void SetProp(Int32 command , int argument , int value) {
      if (Product.Uses32Bit) NativeMethods.Set32(this.ptr, command , argument , value);
      else NativeMethods.Set64(this.ptr, command , argument , value);
    }

    /// <summary>
    /// Any non-zero native value reads as true, so 2 or -1 both give true; only 0 gives false.
    /// </summary>
    private Boolean GetPropBoolean(Int32 command , int argument) { return GetPropInt32(command, argument) != 0; }

    /// <summary>
    /// Writes true as 1 and false as 0 through the integer setter.
    /// </summary>
    private void SetProp(Int32 command , int argument , Boolean value) { SetProp(command, argument, value ? 1 : 0); }

    /// <summary>
    /// Double properties use a separate native export, get_PropDouble, so doubles are not narrowed
    /// through the integer accessor.
    /// </summary>
    private double GetPropDouble(Int32 command , int argument) {
      if (Product.Uses32Bit) return NativeMethods.GetD32(this.ptr, command , argument);
      else return NativeMethods.GetD64(this.ptr, command , argument);
    }

    private void SetProp(Int32 command , int argument , double value) {
      if (Product.Uses32Bit) NativeMethods.Set32(this.ptr, command , argument , value);
      else NativeMethods.Set64(this.ptr, command , argument , value);
    }

    // End of property access

    [SuppressUnmanagedCodeSecurity]
    private static class NativeMethods {
      /// <summary>
      /// Every operation has a 32-bit and a 64-bit import with the same entry point; the members
      /// above pick one per call with Product.Uses32Bit.
      /// </summary>
      [DllImport("ABCpdf14-32.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NTextStyle_New", ExactSpelling = true)] public static extern IntPtr Create32(IntPtr doc);
      [DllImport("ABCpdf14-64.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NTextStyle_New", ExactSpelling = true)] public static extern IntPtr Create64(IntPtr doc);
      [DllImport("ABCpdf14-32.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NTextStyle_Delete", ExactSpelling = true)] public static extern void Delete32(IntPtr textStyle);
      [DllImport("ABCpdf14-64.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NTextStyle_Delete", ExactSpelling = true)] public static extern void Delete64(IntPtr textStyle);
      /// <summary>
      /// With BStr return marshalling, the native side allocates the string and the marshaller
      /// frees it after copying.
      /// </summary>
      [DllImport("ABCpdf14-32.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NTextStyle_get_PropString", ExactSpelling = true)] [return: MarshalAs(UnmanagedType.BStr)] public static extern String GetString32(IntPtr class_instance , int command , int argument);
      [DllImport("ABCpdf14-64.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NTextStyle_get_PropString", ExactSpelling = true)] [return: MarshalAs(UnmanagedType.BStr)] public static extern String GetString64(IntPtr class_instance , int command , int argument);
      [DllImport("ABCpdf14-32.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NTextStyle_set_PropString", ExactSpelling = true)] public static extern void Set32(IntPtr class_instance , int command , int argument , [MarshalAs(UnmanagedType.LPWStr)] String value);
      [DllImport("ABCpdf14-64.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NTextStyle_set_PropString", ExactSpelling = true)] public static extern void Set64(IntPtr class_instance , int command , int argument , [MarshalAs(UnmanagedType.LPWStr)] String value);
      [DllImport("ABCpdf14-32.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NTextStyle_get_PropInt32", ExactSpelling = true)] public static extern int Get32(IntPtr class_instance , int command , int argument);
      [DllImport("ABCpdf14-64.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NTextStyle_get_PropInt32", ExactSpelling = true)] public static extern int Get64(IntPtr class_instance , int command , int argument);
      /// <summary>
      /// Set32 and Set64 are overloaded by value type (string, Int32, double), and each overload
      /// binds a different native export.
      /// </summary>
      [DllImport("ABCpdf14-32.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NTextStyle_set_PropInt32", ExactSpelling = true)] public static extern void Set32(IntPtr class_instance , int command , int argument , Int32 value);
      [DllImport("ABCpdf14-64.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NTextStyle_set_PropInt32", ExactSpelling = true)] public static extern void Set64(IntPtr class_instance , int command , int argument , Int32 value);
      [DllImport("ABCpdf14-32.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NTextStyle_get_PropDouble", ExactSpelling = true)] public static extern double GetD32(IntPtr class_instance , int command , int argument);
      [DllImport("ABCpdf14-64.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NTextStyle_get_PropDouble", ExactSpelling = true)] public static extern double GetD64(IntPtr class_instance , int command , int argument);
      [DllImport("ABCpdf14-32.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NTextStyle_set_PropDouble", ExactSpelling = true)] public static extern void Set32(IntPtr class_instance , int command , int argument , double value);
      [DllImport("ABCpdf14-64.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NTextStyle_set_PropDouble", ExactSpelling = true)] public static extern void Set64(IntPtr class_instance , int command , int argument , double value);
    }
  }
}
