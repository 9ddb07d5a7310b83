/*
 * Wraps a native memory block pointer and passes raw memory work to the native library, choosing
 * the 32-bit or 64-bit DLL through Product.Uses32Bit on every call. Each wrapper is
 * reference-counted through ManagedInvoke: the constructor adds a reference, and Delete frees the
 * block natively before dropping that reference. The static helpers copy bytes between managed
 * spans and native pointers, and return lengths from the StrLen, U16sLen and U32sLen exports.
 */
using System;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf13.Internal {
[StructLayout(LayoutKind.Auto)]
[System.Security.SecuritySafeCritical]
internal partial struct NMem: INOwnedPtr, INPtr {
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private nint handle;
	/// <summary>
	/// Each wrapper built here takes a ManagedInvoke reference, and Delete balances it with DecRef.
	/// </summary>
	internal NMem(nint p) { handle = p; ManagedInvoke.AddRef(handle); }
	public bool IsNull { get { return handle==IntPtr.Zero; } }
	public nint P { get { return handle; } }

	public override bool Equals(object obj) { return obj is NMem && this==((NMem)obj); }
	public override int GetHashCode() { return handle.GetHashCode(); }
	/// <summary>
	/// This compares the pointers, not the bytes they address. Equals goes through this operator
	/// after a type check, so a boxed value of another type is never equal.
	/// </summary>
	public static bool operator==(NMem v0, NMem v1) { return v0.handle==v1.handle; }

	#region C API

	[System.Security.SuppressUnmanagedCodeSecurity]
	private static class Native {
		[DllImport("ABCpdf13-32.dll", EntryPoint="NMem_MemCpyS32", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)] internal static extern void MemCpy32(ref byte dest, int destSize, nint src, int len);
		[DllImport("ABCpdf13-64.dll", EntryPoint="NMem_MemCpyS32", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)] internal static extern void MemCpy64(ref byte dest, int destSize, nint src, int len);
		[DllImport("ABCpdf13-32.dll", EntryPoint="NMem_MemCpyS32", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)] internal static extern void MemCpy32(nint dest, int destSize, ref byte src, int len);
		[DllImport("ABCpdf13-64.dll", EntryPoint="NMem_MemCpyS32", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)] internal static extern void MemCpy64(nint dest, int destSize, ref byte src, int len);
		[DllImport("ABCpdf13-32.dll", EntryPoint="NMem_StrLen", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)] internal static extern nuint StrLen32(nint s);
		[DllImport("ABCpdf13-64.dll", EntryPoint="NMem_StrLen", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)] internal static extern nuint StrLen64(nint s);
		[DllImport("ABCpdf13-32.dll", EntryPoint="NMem_U16sLen", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)] internal static extern nuint U16sLen32(nint s);
		[DllImport("ABCpdf13-64.dll", EntryPoint="NMem_U16sLen", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)] internal static extern nuint U16sLen64(nint s);
		[DllImport("ABCpdf13-32.dll", EntryPoint="NMem_U32sLen", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)] internal static extern nuint U32sLen32(nint s);
		[DllImport("ABCpdf13-64.dll", EntryPoint="NMem_U32sLen", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)] internal static extern nuint U32sLen64(nint s);
		/// <summary>
		/// New and Resize report failure through a BSTR out parameter, which the marshaller turns
		/// into a managed string.
		/// </summary>
		[DllImport("ABCpdf13-32.dll", EntryPoint="NMem_New", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)] internal static extern nint New32(nint data, long size, [MarshalAs(UnmanagedType.BStr)] out string error);
		[DllImport("ABCpdf13-64.dll", EntryPoint="NMem_New", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)] internal static extern nint New64(nint data, long size, [MarshalAs(UnmanagedType.BStr)] out string error);
		[DllImport("ABCpdf13-32.dll", EntryPoint="NMem_Delete", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)] internal static extern void Delete32(nint data, nint mem);
		[DllImport("ABCpdf13-64.dll", EntryPoint="NMem_Delete", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)] internal static extern void Delete64(nint data, nint mem);
		[DllImport("ABCpdf13-32.dll", EntryPoint="NMem_Resize", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)] internal static extern nint Resize32(nint data, nint mem, long size, [MarshalAs(UnmanagedType.BStr)] out string error);
		[DllImport("ABCpdf13-64.dll", EntryPoint="NMem_Resize", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)] internal static extern nint Resize64(nint data, nint mem, long size, [MarshalAs(UnmanagedType.BStr)] out string error);
		}

	#endregion

	/// <summary>
	/// Copies len bytes from native src into dest, passing dest.Length as the destination size so
	/// the native copy gets the bound. An empty span, or a len of zero or less, makes no native
	/// call, so no reference into an empty span is ever passed.
	/// </summary>
	public static void MemCpy(System.Span<byte> dest, nint src, int len) { if (len>0 && dest.Length>0) { ref byte ptr = ref System.Runtime.InteropServices.MemoryMarshal.GetReference(dest); if (Product.Uses32Bit) { Native.MemCpy32(ref ptr,	dest.Length, src, len); } else { Native.MemCpy64(ref ptr,	dest.Length, src, len); } } }
	/// <summary>
	/// Mirror of the previous overload: copies src.Length bytes into native dest, bounded by
	/// destSize. For example, destSize 0 returns without any native call.
	/// </summary>
	public static void MemCpy(nint dest, int destSize, System.ReadOnlySpan<byte> src) { if (destSize>0 && src.Length>0) { ref byte ptr = ref System.Runtime.InteropServices.MemoryMarshal.GetReference(src); if (Product.Uses32Bit) { Native.MemCpy32(dest, destSize, ref ptr, src.Length); } else { Native.MemCpy64(dest, destSize, ref ptr, src.Length); } } }
	public static nuint StrLen(nint s) { return Product.Uses32Bit ? Native.StrLen32(s) : Native.StrLen64(s); }
	public static nuint U16sLen(nint s) { return Product.Uses32Bit ? Native.U16sLen32(s) : Native.U16sLen64(s); }
	public static nuint U32sLen(nint s) { return Product.Uses32Bit ? Native.U32sLen32(s) : Native.U32sLen64(s); }

	public void Delete() {
	NativeInvoke.NI();
	// NativeInvoke.NI runs first. The native delete takes the shared ManagedInvoke.Data along with
	// the block, and the reference is dropped only after that call returns.
	if (Product.Uses32Bit) { Native.Delete32(ManagedInvoke.Data, handle); } else { Native.Delete64(ManagedInvoke.Data, handle); }
	ManagedInvoke.DecRef(handle);
	}

}
}
