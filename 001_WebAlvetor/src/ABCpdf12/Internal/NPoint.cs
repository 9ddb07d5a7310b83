/*
 * Wraps a native point object behind a pointer. X, Y and a string form are read and written
 * through the native library, and New, Clone and Delete manage the object's lifetime. Each call
 * chooses the 32-bit or 64-bit DLL through Product.Uses32Bit. Pointers made by New or Clone are
 * registered with ManagedInvoke.AddRef and released by Delete's DecRef, while the verbatim
 * constructor wraps a pointer without registering it. The == operator and Equals compare
 * addresses; ValueEquals, Compare and GetValueHash ask the native code about the point values.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Internal;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Delta;
using WebAlvetor.ABCpdf12.Delta.Tokens;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Operations;

namespace WebAlvetor.ABCpdf12.Internal
{
 [StructLayout(LayoutKind.Auto)]
 [SecuritySafeCritical
 ()]
 internal struct NPoint : INOwnedPtr, INPtr
 {
  [SuppressUnmanagedCodeSecurity]
  private static class NPInvoke
  {
   /// <summary>
   /// The second argument is IntPtr.Zero when called from New and the current pointer when called
   /// from Clone.
   /// </summary>
   [DllImport("ABCpdf12-32.dll", CharSet = CharSet.Unicode, ExactSpelling = true, EntryPoint = "NPoint_New", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
   public static extern IntPtr a(IntPtr _a0, IntPtr _a1);

   [DllImport("ABCpdf12-64.dll", CharSet = CharSet.Unicode, ExactSpelling = true, EntryPoint = "NPoint_New", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
   public static extern IntPtr b(IntPtr _a0, IntPtr _a1);

   [DllImport("ABCpdf12-32.dll", CharSet = CharSet.Unicode, ExactSpelling = true, EntryPoint = "NPoint_Delete", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
   public static extern void a(IntPtr _a0);

   [DllImport("ABCpdf12-64.dll", CharSet = CharSet.Unicode, ExactSpelling = true, EntryPoint = "NPoint_Delete", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
   public static extern void b(IntPtr _a0);

   /// <summary>
   /// The Int32 flag selects the mode. ValueEquals passes 1 and treats any nonzero result as equal;
   /// Compare passes 0 and returns the result unchanged.
   /// </summary>
   [DllImport("ABCpdf12-32.dll", CharSet = CharSet.Unicode, ExactSpelling = true, EntryPoint = "NPoint_Compare", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
   public static extern Int32 a(IntPtr _a0, IntPtr _a1, Int32 _a2);

   [DllImport("ABCpdf12-64.dll", CharSet = CharSet.Unicode, ExactSpelling = true, EntryPoint = "NPoint_Compare", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
   public static extern Int32 b(IntPtr _a0, IntPtr _a1, Int32 _a2);

   /// <summary>
   /// GetValueHash has a single IntPtr parameter, which keeps c/d here distinct from the c/d put_Y
   /// and CopyPoint bindings.
   /// </summary>
   [DllImport("ABCpdf12-32.dll", CharSet = CharSet.Unicode, ExactSpelling = true, EntryPoint = "NPoint_GetValueHash", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
   public static extern Int32 c(IntPtr _a0);

   [DllImport("ABCpdf12-64.dll", CharSet = CharSet.Unicode, ExactSpelling = true, EntryPoint = "NPoint_GetValueHash", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
   public static extern Int32 d(IntPtr _a0);

   [DllImport("ABCpdf12-32.dll", CharSet = CharSet.Unicode, ExactSpelling = true, EntryPoint = "NPoint_get_String", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
   [return: MarshalAs(UnmanagedType.BStr)]
   public static extern String e(IntPtr _a0);

   [DllImport("ABCpdf12-64.dll", CharSet = CharSet.Unicode, ExactSpelling = true, EntryPoint = "NPoint_get_String", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
   [return: MarshalAs(UnmanagedType.BStr)]
   public static extern String f(IntPtr _a0);

   [DllImport("ABCpdf12-32.dll", CharSet = CharSet.Unicode, ExactSpelling = true, EntryPoint = "NPoint_put_String", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
   public static extern void a(IntPtr _a0, String _a1);

   [DllImport("ABCpdf12-64.dll", CharSet = CharSet.Unicode, ExactSpelling = true, EntryPoint = "NPoint_put_String", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
   public static extern void b(IntPtr _a0, String _a1);

   [DllImport("ABCpdf12-32.dll", CharSet = CharSet.Unicode, ExactSpelling = true, EntryPoint = "NPoint_get_X", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
   public static extern Double g(IntPtr _a0);

   [DllImport("ABCpdf12-64.dll", CharSet = CharSet.Unicode, ExactSpelling = true, EntryPoint = "NPoint_get_X", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
   public static extern Double h(IntPtr _a0);

   [DllImport("ABCpdf12-32.dll", CharSet = CharSet.Unicode, ExactSpelling = true, EntryPoint = "NPoint_put_X", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
   public static extern void a(IntPtr _a0, Double _a1);

   [DllImport("ABCpdf12-64.dll", CharSet = CharSet.Unicode, ExactSpelling = true, EntryPoint = "NPoint_put_X", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
   public static extern void b(IntPtr _a0, Double _a1);

   [DllImport("ABCpdf12-32.dll", CharSet = CharSet.Unicode, ExactSpelling = true, EntryPoint = "NPoint_get_Y", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
   public static extern Double i(IntPtr _a0);

   [DllImport("ABCpdf12-64.dll", CharSet = CharSet.Unicode, ExactSpelling = true, EntryPoint = "NPoint_get_Y", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
   public static extern Double j(IntPtr _a0);

   [DllImport("ABCpdf12-32.dll", CharSet = CharSet.Unicode, ExactSpelling = true, EntryPoint = "NPoint_put_Y", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
   public static extern void c(IntPtr _a0, Double _a1);

   [DllImport("ABCpdf12-64.dll", CharSet = CharSet.Unicode, ExactSpelling = true, EntryPoint = "NPoint_put_Y", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
   public static extern void d(IntPtr _a0, Double _a1);

   /// <summary>
   /// CopyPoint shares the c/d names with put_Y and differs only in its second parameter, IntPtr
   /// instead of Double.
   /// </summary>
   [DllImport("ABCpdf12-32.dll", CharSet = CharSet.Unicode, ExactSpelling = true, EntryPoint = "NPoint_CopyPoint", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
   public static extern void c(IntPtr _a0, IntPtr _a1);

   [DllImport("ABCpdf12-64.dll", CharSet = CharSet.Unicode, ExactSpelling = true, EntryPoint = "NPoint_CopyPoint", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
   public static extern void d(IntPtr _a0, IntPtr _a1);

  }

  /// <summary>
  /// The raw native pointer. Equality and hashing use this address only, not the X, Y values.
  /// </summary>
  [DebuggerBrowsable
  (DebuggerBrowsableState.Never)]
  private IntPtr m_p;

  private
  NPoint(
   IntPtr p
   )
  {
   m_p = p;
   // New and Clone both construct through this constructor, so every pointer they return is
   // registered.
   ManagedInvoke.AddRef(m_p);
  }

  /// <summary>
  /// The bool is never read; it only selects this overload, which stores the pointer without
  /// calling ManagedInvoke.AddRef.
  /// </summary>
  internal
  NPoint(
   bool verbatim,
   IntPtr p
   )
  {
   m_p = p;
  }

  public
  bool IsNull
  {
   get
   {
    return m_p == IntPtr.Zero;
   }
  }

  public
  string AddressString
  {
   get
   {
    return Utilities.GetAddressString(m_p);
   }
  }

  public override
  bool Equals(
   object obj
   )
  {
   // A boxed NPoint compares by address. Null or other types give false.
   return obj is NPoint && this == (NPoint)obj;
  }

  public override
  int GetHashCode()
  {
   return m_p.GetHashCode();
  }

  public static
  bool operator ==(
   NPoint a,
   NPoint b
   )
  {
   return a.m_p == b.m_p;
  }

  public static
  bool operator !=(
   NPoint a,
   NPoint b
   )
  {
   return a.m_p != b.m_p;
  }

  public static
  NPoint New()
  {
   // Always passes IntPtr.Zero as the second argument, unlike Clone.
   return new NPoint(Product.Uses32Bit ? NPInvoke.a(ManagedInvoke.Data, IntPtr.Zero) : NPInvoke.b(ManagedInvoke.Data, IntPtr.Zero));
  }

  public
  NPoint Clone(
   )
  {
   // The returned pointer is registered just as New's is, so the clone needs its own Delete.
   return new NPoint(Product.Uses32Bit ? NPInvoke.a(ManagedInvoke.Data, m_p) : NPInvoke.b(ManagedInvoke.Data, m_p));
  }

  public
  void Delete()
  {
   // Unlike New and Clone, the native delete takes only the pointer, without ManagedInvoke.Data.
   // m_p is not cleared afterwards.
   if (Product.Uses32Bit) NPInvoke.a(m_p);
   else NPInvoke.b(m_p);
   ManagedInvoke.DecRef(m_p);
  }

  public
  bool ValueEquals(
   NPoint b
   )
  {
   // Two distinct pointers can still be value-equal here even though == reports them different.
   return (Product.Uses32Bit ? NPInvoke.a(m_p, b.m_p, 1) : NPInvoke.b(m_p, b.m_p, 1)) != 0;
  }

  public
  int Compare(
   NPoint b
   )
  {
   return Product.Uses32Bit ? NPInvoke.a(m_p, b.m_p, 0) : NPInvoke.b(m_p, b.m_p, 0);
  }

  public
  int GetValueHash()
  {
   // Hashes the point's value in native code, whereas GetHashCode hashes the address. Only this
   // hash agrees for separate points that ValueEquals reports equal.
   return Product.Uses32Bit ? NPInvoke.c(m_p) : NPInvoke.d(m_p);
  }

  public
  String String
  {
   get
   {
    return Product.Uses32Bit ? NPInvoke.e(m_p) : NPInvoke.f(m_p);
   }
   set
   {
    // Because value is a string, overload resolution picks the put_String binding a/b(IntPtr,
    // String).
    if (Product.Uses32Bit) NPInvoke.a(m_p, value);
    else NPInvoke.b(m_p, value);
   }
  }

  public
  double X
  {
   get
   {
    return Product.Uses32Bit ? NPInvoke.g(m_p) : NPInvoke.h(m_p);
   }
   set
   {
    // Because value is a double, this binds to put_X rather than put_String or New, which share
    // the a/b names.
    if (Product.Uses32Bit) NPInvoke.a(m_p, value);
    else NPInvoke.b(m_p, value);
   }
  }

  public
  double Y
  {
   get
   {
    return Product.Uses32Bit ? NPInvoke.i(m_p) : NPInvoke.j(m_p);
   }
   set
   {
    // Y uses the c/d names, and a double argument selects put_Y rather than GetValueHash or
    // CopyPoint.
    if (Product.Uses32Bit) NPInvoke.c(m_p, value);
    else NPInvoke.d(m_p, value);
   }
  }

  public static
  void CopyPoint(
    NPoint dst,
    NPoint src
   )
  {
   // dst.m_p is passed first and src.m_p second. Neither wrapper's pointer changes, so any effect
   // is on the native objects only.
   if (Product.Uses32Bit) NPInvoke.c(dst.m_p, src.m_p);
   else NPInvoke.d(dst.m_p, src.m_p);
  }

 }

}
