/*
 * Wraps a block of native memory from the engine library and picks the 32-bit or 64-bit DLL on
 * every call from Product.Uses32Bit. New allocates through NMem_New and wraps the returned address
 * in a handle that registers a reference with ManagedInvoke.AddRef. Resize swaps in whatever
 * address the engine returns. Delete frees the block and then releases the reference. Static
 * helpers copy bytes between managed spans and native addresses and measure native strings.
 * Handles compare and hash by address alone, so copies of the struct that hold the same block are
 * equal.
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
  internal partial struct NMem : INOwnedPtr, INPtr
  {
    /// <summary>
    /// The raw native address; IsNull, equality and hashing read only this value.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IntPtr ptr;
    /// <summary>
    /// Each handle built through this constructor registers its address with ManagedInvoke.AddRef,
    /// even a zero address, and Delete balances it with DecRef.
    /// </summary>
    internal NMem(IntPtr p) { ptr = p; ManagedInvoke.AddRef(ptr);}
    //NPtr
    public Boolean IsNull { get { return ptr == IntPtr.Zero; } }
    /// <summary>
    /// Setting adopts an address handed back by the engine, with no reference taken for it.
    /// </summary>
    public IntPtr P { get { return ptr; } set { ptr = value; } }
    /// <summary>
    /// The handle is built even if allocation fails; callers check error.
    /// </summary>
    public static NMem New(long size, out String error)
    {
      // NI runs before New, Resize and Delete, but not before the copy or length helpers.
      NativeInvoke.NI();
      return new NMem(Product.Uses32Bit ? NPInvoke.New32(ManagedInvoke.Data, size, out error) : NPInvoke.New64(ManagedInvoke.Data, size, out error));
    }
    /// <summary>
    /// The engine may move the block, so the pointer is replaced; copies of this struct keep the old one.
    /// </summary>
    public void Resize(long size, out String error)
    {
      NativeInvoke.NI();
      // The returned address replaces ptr even when error is set, so callers should check error
      // before using the handle again.
      ptr = Product.Uses32Bit ? NPInvoke.Resize32(ManagedInvoke.Data, ptr, size, out error) : NPInvoke.Resize64(ManagedInvoke.Data, ptr, size, out error);
    }
    //object
    public override Boolean Equals(Object obj) { return obj is NMem && (this == (NMem)obj); }
    /// <summary>
    /// Hashing the address keeps GetHashCode consistent with ==, which also compares addresses
    /// only.
    /// </summary>
    public override Int32 GetHashCode() { return ptr.GetHashCode(); }
    public static Boolean operator==(NMem v0, NMem v1) { return v0.ptr == v1.ptr; }
    public static bool operator !=(NMem v0, NMem v1) { return !(v0 == v1); }
    /// <summary>
    /// Copies from a native address into a managed span, passing both the destination capacity and
    /// the requested length to the native side.
    /// </summary>
    public static void MemCpy(Span<Byte> dest, IntPtr src, int len)
    {
      // Returning on an empty span means GetReference is never taken from an empty span, so the
      // native side never receives a reference that points at no element.
      if (len <= 0 || dest.Length <= 0) return;
      // The reference to the first element is marshalled as a byte pointer through the ref Byte
      // parameter, so the span must stay reachable for the call, which it does as a local.
      ref var d = ref MemoryMarshal.GetReference(dest);
      if (Product.Uses32Bit) NPInvoke.MemCpy32(ref d, dest.Length, src, len);
      else NPInvoke.MemCpy64(ref d, dest.Length, src, len);
    }
    /// <summary>
    /// The reverse copy, from a managed span into native memory of destSize bytes, with the same
    /// early return for zero or negative sizes.
    /// </summary>
    public static void MemCpy(IntPtr dest, int destSize, ReadOnlySpan<Byte> src)
    {
      if (destSize <= 0 || src.Length <= 0) return;
      ref var s = ref MemoryMarshal.GetReference(src);
      if (Product.Uses32Bit) NPInvoke.MemCpy32(dest, destSize, ref s, src.Length);
      else NPInvoke.MemCpy64(dest, destSize, ref s, src.Length);
    }
    /// <summary>
    /// Each length helper returns the native count as a UIntPtr, whose width follows the process
    /// bitness.
    /// </summary>
    public static UIntPtr StrLen(IntPtr s) { return Product.Uses32Bit ? NPInvoke.StrLen32(s) : NPInvoke.StrLen64(s); }
    public static UIntPtr U16sLen(IntPtr s) { return Product.Uses32Bit ? NPInvoke.U16sLen32(s) : NPInvoke.U16sLen64(s); }
    public static UIntPtr U32sLen(IntPtr s) { return Product.Uses32Bit ? NPInvoke.U32sLen32(s) : NPInvoke.U32sLen64(s); }

    /// <summary>
    /// ptr is not cleared here, so this handle and any copy of it still report IsNull false after
    /// the block is freed.
    /// </summary>
    public void Delete()
    {
      NativeInvoke.NI();
      if (Product.Uses32Bit) NPInvoke.Delete32(ManagedInvoke.Data, ptr);
      else NPInvoke.Delete64(ManagedInvoke.Data, ptr);
      // DecRef runs after the native free, so the address stays registered until the engine has
      // released it.
      ManagedInvoke.DecRef(ptr);
    }
    /// <summary>
    /// Per-call declarations for each DLL; the two libraries export the same entry names, and only
    /// the file name differs.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    private static class NPInvoke
    {
      /// <summary>
      /// The two MemCpy overloads in each DLL bind to the single NMem_MemCpyS32 export; C# picks
      /// the overload by whether the destination or the source is the ref Byte.
      /// </summary>
      [DllImport("ABCpdf14-32.dll", EntryPoint="NMem_MemCpyS32", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
      public static extern void MemCpy32(ref Byte dest, Int32 destSize, IntPtr src, Int32 srcSize);
      [DllImport("ABCpdf14-64.dll", EntryPoint="NMem_MemCpyS32", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
      public static extern void MemCpy64(ref Byte dest, Int32 destSize, IntPtr src, Int32 srcSize);
      [DllImport("ABCpdf14-32.dll", EntryPoint="NMem_MemCpyS32", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
      public static extern void MemCpy32(IntPtr dest, Int32 destSize, ref Byte src, Int32 srcSize);
      [DllImport("ABCpdf14-64.dll", EntryPoint="NMem_MemCpyS32", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
      public static extern void MemCpy64(IntPtr dest, Int32 destSize, ref Byte src, Int32 srcSize);
      [DllImport("ABCpdf14-32.dll", EntryPoint="NMem_StrLen", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
      public static extern UIntPtr StrLen32(IntPtr s);
      [DllImport("ABCpdf14-64.dll", EntryPoint="NMem_StrLen", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
      public static extern UIntPtr StrLen64(IntPtr s);
      [DllImport("ABCpdf14-32.dll", EntryPoint="NMem_U16sLen", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
      public static extern UIntPtr U16sLen32(IntPtr s);
      [DllImport("ABCpdf14-64.dll", EntryPoint="NMem_U16sLen", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
      public static extern UIntPtr U16sLen64(IntPtr s);
      [DllImport("ABCpdf14-32.dll", EntryPoint="NMem_U32sLen", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
      public static extern UIntPtr U32sLen32(IntPtr s);
      [DllImport("ABCpdf14-64.dll", EntryPoint="NMem_U32sLen", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
      public static extern UIntPtr U32sLen64(IntPtr s);
      /// <summary>
      /// The error BSTR is converted to a String by the marshaller, which then frees the native
      /// string.
      /// </summary>
      [DllImport("ABCpdf14-32.dll", EntryPoint="NMem_New", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
      public static extern IntPtr New32(IntPtr data, Int64 size, [MarshalAs(UnmanagedType.BStr)] out String error);
      [DllImport("ABCpdf14-64.dll", EntryPoint="NMem_New", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
      public static extern IntPtr New64(IntPtr data, Int64 size, [MarshalAs(UnmanagedType.BStr)] out String error);
      [DllImport("ABCpdf14-32.dll", EntryPoint="NMem_Delete", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
      public static extern void Delete32(IntPtr data, IntPtr mem);
      [DllImport("ABCpdf14-64.dll", EntryPoint="NMem_Delete", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
      public static extern void Delete64(IntPtr data, IntPtr mem);
      [DllImport("ABCpdf14-32.dll", EntryPoint="NMem_Resize", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
      public static extern IntPtr Resize32(IntPtr data, IntPtr mem, Int64 size, [MarshalAs(UnmanagedType.BStr)] out String error);
      [DllImport("ABCpdf14-64.dll", EntryPoint="NMem_Resize", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
      public static extern IntPtr Resize64(IntPtr data, IntPtr mem, Int64 size, [MarshalAs(UnmanagedType.BStr)] out String error);
    }
  }
}
