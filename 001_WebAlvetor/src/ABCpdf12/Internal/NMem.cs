/*
 * Wraps a block of memory allocated by the native library, held as a struct handle around one raw
 * pointer. New asks the library for a block of the requested size, Resize replaces the pointer
 * with whatever the library returns, and Delete frees the block. Every native call chooses the
 * 32-bit or 64-bit DLL through Product.Uses32Bit and passes ManagedInvoke.Data as its first
 * argument. Construction registers the pointer with ManagedInvoke.AddRef, and Delete releases it
 * with DecRef, so each New is meant to be matched by one Delete on one copy of the struct.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Diagnostics;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Operations;
using WebAlvetor.ABCpdf12.Targets;
using WebAlvetor.ABCpdf12.Delta;
using WebAlvetor.ABCpdf12.Delta.Tokens;
using WebAlvetor.ABCpdf12.Internal;
using System.Linq.Expressions;

namespace WebAlvetor.ABCpdf12.Internal
{
 [StructLayout(LayoutKind.Auto)]
 [SecuritySafeCritical
 ()]
 internal struct NMem : INOwnedPtr, INPtr
 {
  [SuppressUnmanagedCodeSecurity]
  private static class NPInvoke
  {
   [DllImport("ABCpdf12-32.dll", CharSet = CharSet.Unicode, ExactSpelling = true, EntryPoint = "NMem_New", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
   public static extern IntPtr a(IntPtr _a0, long _a1, [MarshalAs(UnmanagedType.BStr)] out String _a2);

   [DllImport("ABCpdf12-64.dll", CharSet = CharSet.Unicode, ExactSpelling = true, EntryPoint = "NMem_New", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
   public static extern IntPtr b(IntPtr _a0, long _a1, [MarshalAs(UnmanagedType.BStr)] out String _a2);

   [DllImport("ABCpdf12-32.dll", CharSet = CharSet.Unicode, ExactSpelling = true, EntryPoint = "NMem_Delete", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
   public static extern void a(IntPtr _a0, IntPtr _a1);

   [DllImport("ABCpdf12-64.dll", CharSet = CharSet.Unicode, ExactSpelling = true, EntryPoint = "NMem_Delete", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
   public static extern void b(IntPtr _a0, IntPtr _a1);

   [DllImport("ABCpdf12-32.dll", CharSet = CharSet.Unicode, ExactSpelling = true, EntryPoint = "NMem_Resize", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
   public static extern IntPtr a(IntPtr _a0, IntPtr _a1, long _a2, [MarshalAs(UnmanagedType.BStr)] out String _a3);

   [DllImport("ABCpdf12-64.dll", CharSet = CharSet.Unicode, ExactSpelling = true, EntryPoint = "NMem_Resize", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
   public static extern IntPtr b(IntPtr _a0, IntPtr _a1, long _a2, [MarshalAs(UnmanagedType.BStr)] out String _a3);

  }

  /// <summary>
  /// This pointer is the only state. Equality and hashing compare this address, not the memory
  /// contents.
  /// </summary>
  [DebuggerBrowsable
  (DebuggerBrowsableState.Never)]
  private IntPtr m_p;

  internal
  NMem(
   IntPtr p
   )
  {
   m_p = p;
   // Every wrapper built from a pointer registers it here, including the one New returns. Delete's
   // DecRef is the matching release.
   ManagedInvoke.AddRef(m_p);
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
  IntPtr P
  {
   get
   {
    return m_p;
   }
  }

  public override
  bool Equals(
   object b
   )
  {
   // A boxed NMem compares by pointer. Null or any other type gives false.
   return b is NMem && this == (NMem)b;
  }

  public override
  int GetHashCode()
  {
   return m_p.GetHashCode();
  }

  public static
  bool operator ==(
   NMem a,
   NMem b
   )
  {
   return a.m_p == b.m_p;
  }

  public static
  bool operator !=(
   NMem a,
   NMem b
   )
  {
   return a.m_p != b.m_p;
  }

  public static
  NMem New(
   long dwSize,
   out String pstrErr
   )
  {
   // The error text is reported only through pstrErr. The result is wrapped even if the native
   // call returns a zero pointer, and IsNull then reports it.
   return new NMem(Product.Uses32Bit ? NPInvoke.a(ManagedInvoke.Data, dwSize, out pstrErr) : NPInvoke.b(ManagedInvoke.Data, dwSize, out pstrErr));
  }

  public
  void Delete()
  {
   // The block is freed before DecRef runs. m_p is not cleared, so IsNull stays false afterwards.
   if (Product.Uses32Bit) NPInvoke.a(ManagedInvoke.Data, m_p);
   else NPInvoke.b(ManagedInvoke.Data, m_p);
   ManagedInvoke.DecRef(m_p);
  }

  public
  void Resize(
   long dwSize,
   out String pstrErr
   )
  {
   // The native call receives the old pointer, and its result replaces m_p. Because NMem is a
   // value type, only the copy that Resize is called on sees the new pointer.
   m_p = Product.Uses32Bit ? NPInvoke.a(ManagedInvoke.Data, m_p, dwSize, out pstrErr) : NPInvoke.b(ManagedInvoke.Data, m_p, dwSize, out pstrErr);
  }

 }

}
