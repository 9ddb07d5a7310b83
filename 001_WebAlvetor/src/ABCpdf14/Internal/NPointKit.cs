/*
 * Wraps a native point object from the engine library and picks the 32-bit or 64-bit DLL on every
 * call from Product.Uses32Bit. New creates a point from a zero source address, and Clone creates
 * one from this point's address; both go through the private constructor, which registers the
 * address with ManagedInvoke.AddRef. Delete frees the point and then calls DecRef. X, Y and String
 * read and write the native object directly. Identity and value are separate: == and GetHashCode
 * use the address, while ValueEquals, Compare and GetValueHash ask the native side.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Security;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Internal;

using VBool = System.SByte;

namespace WebAlvetor.ABCpdf14.Internal
{
  [StructLayout(LayoutKind.Auto)]
  [SecuritySafeCritical]
  internal partial struct NPoint : INOwnedPtr, INPtr
  {
    /// <summary>
    /// The raw native address; IsNull, ==, GetHashCode and AddressString use only this value.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IntPtr ptr;
    /// <summary>
    /// This constructor adds a reference; the internal constructor that takes ownPtr does not read
    /// ownPtr and adds no reference, so a point built that way is not balanced by the DecRef in
    /// Delete.
    /// </summary>
    NPoint(IntPtr p) { ptr = p; ManagedInvoke.AddRef(ptr);}
    //NPtr
    public Boolean IsNull { get { return ptr == IntPtr.Zero; } }
    //NOwnedPtr
    internal NPoint(bool ownPtr, IntPtr p) { ptr = p; }
    /// <summary>
    /// NI runs before creation, and IntPtr.Zero as the source is what separates New from Clone.
    /// </summary>
    public static NPoint New() { NativeInvoke.NI(); return new NPoint(Product.Uses32Bit ? NPInvoke.New32(ManagedInvoke.Data, IntPtr.Zero) : NPInvoke.New64(ManagedInvoke.Data, IntPtr.Zero)); }
    /// <summary>
    /// The copy is a separate native object with its own address, so it is not == to this point,
    /// although ValueEquals may report true.
    /// </summary>
    public NPoint Clone() { NativeInvoke.NI(); return new NPoint(Product.Uses32Bit ? NPInvoke.New32(ManagedInvoke.Data, ptr) : NPInvoke.New64(ManagedInvoke.Data, ptr)); }
    /// <summary>
    /// Formatting of the address is left to Utilities.GetAddressString.
    /// </summary>
    public string AddressString { get { return Utilities.GetAddressString(ptr); } }
    //NObject
    internal IntPtr P { get { return ptr; } }
    //object
    public override Boolean Equals(Object obj) { return obj is NPoint && (this == (NPoint)obj); }
    /// <summary>
    /// Two points with equal coordinates but different addresses hash differently here; use
    /// GetValueHash alongside ValueEquals.
    /// </summary>
    public override Int32 GetHashCode() { return ptr.GetHashCode(); }
    public static Boolean operator==(NPoint v0, NPoint v1) { return v0.ptr == v1.ptr; }
    public static bool operator !=(NPoint v0, NPoint v1) { return !(v0 == v1); }
    /// <summary>
    /// Unlike NMem.Delete, this makes no NI call and passes no ManagedInvoke.Data; ptr is not
    /// cleared afterwards.
    /// </summary>
    public void Delete()
    {
      if (Product.Uses32Bit) NPInvoke.Delete32(ptr); else NPInvoke.Delete64(ptr);
      ManagedInvoke.DecRef(ptr);
    }
    /// <summary>
    /// Mode 1 asks for equality, and any non-zero native result counts as equal.
    /// </summary>
    public bool ValueEquals(NPoint other) { return (Product.Uses32Bit ? NPInvoke.Compare32(ptr, other.ptr, 1) : NPInvoke.Compare64(ptr, other.ptr, 1)) != 0; }
    /// <summary>
    /// Mode 0 returns the native ordering result unchanged.
    /// </summary>
    public int Compare(NPoint other) { return Product.Uses32Bit ? NPInvoke.Compare32(ptr, other.ptr, 0) : NPInvoke.Compare64(ptr, other.ptr, 0); }
    public int GetValueHash() { return Product.Uses32Bit ? NPInvoke.GetValueHash32(ptr) : NPInvoke.GetValueHash64(ptr); }
    /// <summary>
    /// These properties read and write the native point.
    /// </summary>
    public string String { get { return Product.Uses32Bit ? NPInvoke.GetString32(ptr) : NPInvoke.GetString64(ptr); } set { NativeInvoke.NI(); if (Product.Uses32Bit) NPInvoke.PutString32(ptr, value); else NPInvoke.PutString64(ptr, value); } }
    /// <summary>
    /// Getters call the native side directly, while setters call NI first, for X and Y as for
    /// String.
    /// </summary>
    public double X { get { return Product.Uses32Bit ? NPInvoke.GetX32(ptr) : NPInvoke.GetX64(ptr); } set { NativeInvoke.NI(); if (Product.Uses32Bit) NPInvoke.PutX32(ptr, value); else NPInvoke.PutX64(ptr, value); } }
    public double Y { get { return Product.Uses32Bit ? NPInvoke.GetY32(ptr) : NPInvoke.GetY64(ptr); } set { NativeInvoke.NI(); if (Product.Uses32Bit) NPInvoke.PutY32(ptr, value); else NPInvoke.PutY64(ptr, value); } }
    /// <summary>
    /// Units and container are handed to the native point with the two flags; with default
    /// marshalling each Boolean crosses as a 4-byte value.
    /// </summary>
    public void SetContext(string units, bool topDown, IntPtr container, bool updateCoordinates) { if (Product.Uses32Bit) NPInvoke.SetContext32(ptr, units, topDown, container, updateCoordinates); else NPInvoke.SetContext64(ptr, units, topDown, container, updateCoordinates); }
    /// <summary>
    /// Passes point and then other to the native copy in that order; the direction of the copy is
    /// set by the native export.
    /// </summary>
    public static void CopyPoint(NPoint point, NPoint other) { if (Product.Uses32Bit) NPInvoke.CopyPoint32(point.ptr, other.ptr); else NPInvoke.CopyPoint64(point.ptr, other.ptr); }
    /// <summary>
    /// Each export has a 32-bit and a 64-bit declaration that differ only in the DLL name.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    private static class NPInvoke
    {
      [DllImport("ABCpdf14-32.dll", EntryPoint="NPoint_New", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
      public static extern IntPtr New32(IntPtr data, IntPtr source);
      [DllImport("ABCpdf14-64.dll", EntryPoint="NPoint_New", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
      public static extern IntPtr New64(IntPtr data, IntPtr source);
      [DllImport("ABCpdf14-32.dll", EntryPoint="NPoint_Delete", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
      public static extern void Delete32(IntPtr point);
      [DllImport("ABCpdf14-64.dll", EntryPoint="NPoint_Delete", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
      public static extern void Delete64(IntPtr point);
      /// <summary>
      /// One export serves both equality and ordering, chosen by the mode argument.
      /// </summary>
      [DllImport("ABCpdf14-32.dll", EntryPoint="NPoint_Compare", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
      public static extern Int32 Compare32(IntPtr point, IntPtr other, Int32 mode);
      [DllImport("ABCpdf14-64.dll", EntryPoint="NPoint_Compare", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
      public static extern Int32 Compare64(IntPtr point, IntPtr other, Int32 mode);
      [DllImport("ABCpdf14-32.dll", EntryPoint="NPoint_GetValueHash", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
      public static extern Int32 GetValueHash32(IntPtr point);
      [DllImport("ABCpdf14-64.dll", EntryPoint="NPoint_GetValueHash", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
      public static extern Int32 GetValueHash64(IntPtr point);
      /// <summary>
      /// The returned BSTR is converted to a String by the marshaller, which frees the native copy.
      /// </summary>
      [DllImport("ABCpdf14-32.dll", EntryPoint="NPoint_get_String", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
      [return: MarshalAs(UnmanagedType.BStr)]
      public static extern String GetString32(IntPtr point);
      [DllImport("ABCpdf14-64.dll", EntryPoint="NPoint_get_String", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
      [return: MarshalAs(UnmanagedType.BStr)]
      public static extern String GetString64(IntPtr point);
      /// <summary>
      /// With CharSet.Unicode, the value is passed as a UTF-16 string.
      /// </summary>
      [DllImport("ABCpdf14-32.dll", EntryPoint="NPoint_put_String", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
      public static extern void PutString32(IntPtr point, String value);
      [DllImport("ABCpdf14-64.dll", EntryPoint="NPoint_put_String", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
      public static extern void PutString64(IntPtr point, String value);
      [DllImport("ABCpdf14-32.dll", EntryPoint="NPoint_get_X", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
      public static extern double GetX32(IntPtr point);
      [DllImport("ABCpdf14-64.dll", EntryPoint="NPoint_get_X", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
      public static extern double GetX64(IntPtr point);
      [DllImport("ABCpdf14-32.dll", EntryPoint="NPoint_put_X", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
      public static extern void PutX32(IntPtr point, double value);
      [DllImport("ABCpdf14-64.dll", EntryPoint="NPoint_put_X", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
      public static extern void PutX64(IntPtr point, double value);
      [DllImport("ABCpdf14-32.dll", EntryPoint="NPoint_get_Y", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
      public static extern double GetY32(IntPtr point);
      [DllImport("ABCpdf14-64.dll", EntryPoint="NPoint_get_Y", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
      public static extern double GetY64(IntPtr point);
      [DllImport("ABCpdf14-32.dll", EntryPoint="NPoint_put_Y", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
      public static extern void PutY32(IntPtr point, double value);
      [DllImport("ABCpdf14-64.dll", EntryPoint="NPoint_put_Y", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
      public static extern void PutY64(IntPtr point, double value);
      [DllImport("ABCpdf14-32.dll", EntryPoint="NPoint_CopyPoint", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
      public static extern void CopyPoint32(IntPtr point, IntPtr other);
      [DllImport("ABCpdf14-64.dll", EntryPoint="NPoint_CopyPoint", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
      public static extern void CopyPoint64(IntPtr point, IntPtr other);
      /// <summary>
      /// SetLastError makes the marshaller save the thread's last error after the call, readable
      /// through Marshal.GetLastWin32Error.
      /// </summary>
      [DllImport("ABCpdf14-32.dll", EntryPoint="NPoint_SetContext", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
      public static extern void SetContext32(IntPtr point, String units, Boolean topDown, IntPtr container, Boolean updateCoordinates);
      [DllImport("ABCpdf14-64.dll", EntryPoint="NPoint_SetContext", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
      public static extern void SetContext64(IntPtr point, String units, Boolean topDown, IntPtr container, Boolean updateCoordinates);
    }
  }
}
