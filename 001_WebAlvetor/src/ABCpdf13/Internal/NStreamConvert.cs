/*
 * Wraps a native stream converter handle and runs byte conversions through it, calling the 32-bit
 * or 64-bit DLL export according to Product.Uses32Bit. The handle is set only by the private
 * constructor, which registers a reference with ManagedInvoke; Delete frees the native converter
 * through NDoc_DeleteStreamConvert and then drops that reference. Both Convert overloads reach the
 * same NDoc_ConvertStream export. One takes arrays with explicit index and length arguments; the
 * other takes spans whose references are passed directly.
 */
namespace WebAlvetor.ABCpdf13.Internal;

using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;

[StructLayout(LayoutKind.Auto)]
[SecuritySafeCritical]
internal partial struct NStreamConvert: INOwnedPtr, INPtr
{
	public const int Zlib = 0x7A6C6962;
	public const int FlagCompress = 0;
	public const int FlagDecompress = 1;
	public const int FlagAdvanced = 2;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private nint mPtr;
	/// <summary>
	/// The AddRef here pairs with the DecRef in Delete.
	/// </summary>
	private NStreamConvert(nint a) { mPtr = a; ManagedInvoke.AddRef(mPtr); }
	public bool IsNull { get { return mPtr == IntPtr.Zero; } }
	/// <summary>
	/// Equality and hashing use the pointer alone.
	/// </summary>
	public override bool Equals(object obj) { return obj is NStreamConvert && this == (NStreamConvert)obj; }
	public override int GetHashCode() { return mPtr.GetHashCode(); }
	public static bool operator ==(NStreamConvert v0, NStreamConvert v1) { return v0.mPtr == v1.mPtr; }
	/// <summary>
	/// mPtr is not cleared, so IsNull stays false on this and every copy after deletion.
	/// </summary>
	public void Delete() { if (Product.Uses32Bit) { NativeMethods.w(mPtr); } else { NativeMethods.Q(mPtr); } ManagedInvoke.DecRef(mPtr); }
	/// <summary>
	/// Passes every argument through unchanged and checks none of them; outLen and the int result
	/// come straight from native code.
	/// </summary>
	public int Convert(int flags, byte[] data, int index, int len, byte[] outData, int outIndex, int outSize, out int outLen) { if (Product.Uses32Bit) return NativeMethods.w(mPtr, flags, data, index, len, outData, outIndex, outSize, out outLen); else return NativeMethods.Q(mPtr, flags, data, index, len, outData, outIndex, outSize, out outLen); }
	/// <summary>
	/// Passing ref byte to P/Invoke pins the referenced memory only for the duration of the call.
	/// Both start indices are 0 and the sizes are the span lengths, e.g. a 100-byte input and a
	/// 256-byte output become 0, 100, 0, 256. An empty span may give a null reference from
	/// GetReference, which goes out with a length of 0.
	/// </summary>
	public int Convert(int flags, ReadOnlySpan<byte> data, Span<byte> outData, out int outLen) { ref byte v = ref MemoryMarshal.GetReference(data), vout = ref MemoryMarshal.GetReference(outData); if (Product.Uses32Bit) return NativeMethods.w(mPtr, flags, ref v, 0, data.Length, ref vout, 0, outData.Length, out outLen); else return NativeMethods.Q(mPtr, flags, ref v, 0, data.Length, ref vout, 0, outData.Length, out outLen); }
	[SuppressUnmanagedCodeSecurity]
	private static class NativeMethods
	{
		[DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_NewStreamConvert", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern nint w(nint w, int Q, int q, int D, string c);
		[DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_NewStreamConvert", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern nint Q(nint w, int Q, int q, int D, string c);
		[DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_DeleteStreamConvert", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void w(nint w);
		[DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_DeleteStreamConvert", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void Q(nint w);
		[DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_ConvertStream", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int w(nint w, int Q, byte[] q, int D, int c, byte[] p, int T, int o, out int s);
		[DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_ConvertStream", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int Q(nint w, int Q, byte[] q, int D, int c, byte[] p, int T, int o, out int s);
		/// <summary>
		/// Shares NDoc_ConvertStream with the array binding; only the marshalling differs, which
		/// lets span callers reach native code without building an array.
		/// </summary>
		[DllImport("ABCpdf13-32.dll", EntryPoint = "NDoc_ConvertStream", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int w(nint w, int Q, ref byte q, int D, int c, ref byte p, int T, int o, out int s);
		[DllImport("ABCpdf13-64.dll", EntryPoint = "NDoc_ConvertStream", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int Q(nint w, int Q, ref byte q, int D, int c, ref byte p, int T, int o, out int s);
	}
}
