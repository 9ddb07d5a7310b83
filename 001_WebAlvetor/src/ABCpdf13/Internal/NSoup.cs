/*
 * Wraps a native soup handle in a value type and forwards counting, revision queries, raw data
 * reads, membership tests and additions to native code, choosing the 32-bit or 64-bit DLL export
 * on each call from Product.Uses32Bit. The handle lives only in mPtr, so every copy of the struct
 * shares it, and equality and hashing look at that pointer alone. Handles made by the private
 * constructor register a reference with ManagedInvoke, which Delete gives back after the native
 * delete. ReadyObjectSoup links in the object model by lazily attaching an ObjectSoup built from
 * an IndirectObject's handle.
 */
namespace WebAlvetor.ABCpdf13.Internal;

using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using WebAlvetor.ABCpdf13.Internal.ManagedResource;
using WebAlvetor.ABCpdf13.Objects;

[StructLayout(LayoutKind.Auto)]
[SecuritySafeCritical]
internal partial struct NSoup: INOwnedPtr, INPtr
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private nint mPtr;
	/// <summary>
	/// Registers one reference with ManagedInvoke for the pointer; Delete calls DecRef on the same
	/// pointer, so the two pair up.
	/// </summary>
	private NSoup(nint a) { mPtr = a; ManagedInvoke.AddRef(mPtr); }
	/// <summary>
	/// Stores the pointer as given, without the AddRef that the private constructor performs.
	/// </summary>
	internal NSoup(bool ownPtr, nint p) { mPtr = p; }
	public bool IsNull { get { return mPtr == IntPtr.Zero; } }
	internal nint P { get { return mPtr; } }
	/// <summary>
	/// Two wrappers holding the same pointer are equal and hash alike, whichever constructor built
	/// them.
	/// </summary>
	public override bool Equals(object obj) { return obj is NSoup && this == (NSoup)obj; }
	public override int GetHashCode() { return mPtr.GetHashCode(); }
	public static bool operator ==(NSoup v0, NSoup v1) { return v0.mPtr == v1.mPtr; }
	/// <summary>
	/// The native delete runs first, then the ManagedInvoke reference is dropped. mPtr is not
	/// cleared, so this copy and any others still hold the old address, and IsNull cannot tell a
	/// deleted soup from a live one.
	/// </summary>
	public void Delete() { if (Product.Uses32Bit) { NativeMethods.q(mPtr); } else { NativeMethods.D(mPtr); } ManagedInvoke.DecRef(mPtr); }
	/// <summary>
	/// Every native call in this struct follows this pattern: the 32-bit export when
	/// Product.Uses32Bit is true, the 64-bit one otherwise.
	/// </summary>
	public int Count { get { if (Product.Uses32Bit) { return NativeMethods.c(mPtr); } else return NativeMethods.p(mPtr); } }
	/// <summary>
	/// Only the revision count is needed, so a throwaway position slot is passed and its value
	/// dropped.
	/// </summary>
	public int Revisions { get { long size = 0; return GetRevisions(ref size); } }
	/// <summary>
	/// Passes outEof through as the first ref argument of the three-argument overload and discards
	/// the other two values that overload fills.
	/// </summary>
	public int GetRevisions(ref long outEof)
	{
		long xrefFirst = 0,
			xrefCount = 0;
		return GetRevisions(ref outEof, ref xrefFirst, ref xrefCount);
	}
	/// <summary>
	/// Allocates a string of size chars with string.Create and hands a reference to its first char
	/// to the native export, along with pos, size and a null byte array, so native code receives
	/// the string's own buffer. The struct goes in as the state argument because a lambda inside a
	/// struct cannot capture this; pos and size are captured normally. A size of 0 or less returns
	/// string.Empty with no native call, e.g. size -5 gives "".
	/// </summary>
	public string GetUnderlyingStreamDataAsString(long pos, int size)
	{ if ((size <= 0)) return string.Empty; return string.Create(size, this, (span,input) => { ref char c = ref MemoryMarshal.GetReference(span); if (Product.Uses32Bit) NativeMethods.w(input.mPtr, pos, size, null, ref c); else NativeMethods.Q(input.mPtr, pos, size, null, ref c); }); }
	public bool Contains(NIndirectObject obj)
	{
		// A null object is reported as not contained, without any lookup.
		if (obj.IsNull) return false;
		// Starts as a null wrapper so that finally knows whether there is anything to delete,
		// including when GetObject throws.
		NIndirectObject newObj = new NIndirectObject();
		try
		{
			// The lookup returns a separate wrapper, which this method deletes in finally once
			// NativeSame has compared the two.
			newObj = XUtils.GetObject(this, obj.ID, false, (ManagedResourceManager.InvokeDelegate)null);
			return NIndirectObject.NativeSame(obj, newObj);
		}
		finally { if (!newObj.IsNull) newObj.Delete(); }
	}
	/// <summary>
	/// The index is always -2 here, so Add gives callers no choice of slot; put_Item's int result
	/// is returned as is.
	/// </summary>
	public int Add(NIndirectObject obj) { return put_Item(-2, obj); }
	/// <summary>
	/// Attaches at most one ObjectSoup per IndirectObject: an existing mObjects is kept, and when
	/// NewFromThing yields a null handle nothing is stored, so a later call tries again.
	/// </summary>
	public static void ReadyObjectSoup(IndirectObject obj)
	{
		if (obj.mObjects != null) return;
		var soup = NSoup.NewFromThing(obj.mIndirectObject);
		if (!soup.IsNull) obj.mObjects = new ObjectSoup(soup, null);
	}
	/// <summary>
	/// Holds a bare pointer with no AddRef, Delete or equality of its own, so its native lifetime
	/// is managed wherever the pointer comes from.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	public struct NXRefReader
	{
		internal nint P;
		internal NXRefReader(nint p) { P = p; }
	}
	/// <summary>
	/// Each entry point is bound twice, once in the 32-bit and once in the 64-bit DLL, and
	/// overloads that share an entry point differ only in marshalling.
	/// SuppressUnmanagedCodeSecurity skips the per-call unmanaged code permission demand.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	private static class NativeMethods
	{
		[DllImport("ABCpdf13-32.dll", EntryPoint = "NSoup_New", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern nint w(nint w);
		[DllImport("ABCpdf13-64.dll", EntryPoint = "NSoup_New", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern nint Q(nint w);
		[DllImport("ABCpdf13-32.dll", EntryPoint = "NSoup_NewFromThing", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern nint w(nint w, nint Q);
		[DllImport("ABCpdf13-64.dll", EntryPoint = "NSoup_NewFromThing", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern nint Q(nint w, nint Q);
		[DllImport("ABCpdf13-32.dll", EntryPoint = "NSoup_Delete", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void q(nint w);
		[DllImport("ABCpdf13-64.dll", EntryPoint = "NSoup_Delete", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void D(nint w);
		[DllImport("ABCpdf13-32.dll", EntryPoint = "NSoup_get_Count", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int c(nint w);
		[DllImport("ABCpdf13-64.dll", EntryPoint = "NSoup_get_Count", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int p(nint w);
		[DllImport("ABCpdf13-32.dll", EntryPoint = "NSoup_get_Revisions", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int w(nint w, ref long Q, ref long q, ref long D);
		[DllImport("ABCpdf13-64.dll", EntryPoint = "NSoup_get_Revisions", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int Q(nint w, ref long Q, ref long q, ref long D);
		[DllImport("ABCpdf13-32.dll", EntryPoint = "NSoup_GetRevisionEOFs", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int w(nint w, int Q, long[] q, int D);
		[DllImport("ABCpdf13-64.dll", EntryPoint = "NSoup_GetRevisionEOFs", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int Q(nint w, int Q, long[] q, int D);
		/// <summary>
		/// This second binding of NSoup_GetRevisionEOFs takes a single ref long instead of a long[]
		/// buffer, for callers that want one value without allocating an array.
		/// </summary>
		[DllImport("ABCpdf13-32.dll", EntryPoint = "NSoup_GetRevisionEOFs", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int w(nint w, int Q, ref long q, int D);
		[DllImport("ABCpdf13-64.dll", EntryPoint = "NSoup_GetRevisionEOFs", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int Q(nint w, int Q, ref long q, int D);
		/// <summary>
		/// The out string arrives as a BSTR, which the marshaller converts to a managed string and
		/// frees.
		/// </summary>
		[DllImport("ABCpdf13-32.dll", EntryPoint = "NSoup_GetXREFPosFromEOF", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern long w(nint w, long Q, [MarshalAs(UnmanagedType.BStr)] out string q);
		[DllImport("ABCpdf13-64.dll", EntryPoint = "NSoup_GetXREFPosFromEOF", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern long Q(nint w, long Q, [MarshalAs(UnmanagedType.BStr)] out string q);
		[DllImport("ABCpdf13-32.dll", EntryPoint = "NSoup_GetXREFFromPos", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern nint w(nint w, nint Q, int q, long D, ref nint c, ref long p, ref long T, ref long o, ref long s, ref long E, [MarshalAs(UnmanagedType.BStr)] out string d);
		[DllImport("ABCpdf13-64.dll", EntryPoint = "NSoup_GetXREFFromPos", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern nint Q(nint w, nint Q, int q, long D, ref nint c, ref long p, ref long T, ref long o, ref long s, ref long E, [MarshalAs(UnmanagedType.BStr)] out string d);
		/// <summary>
		/// GetUnderlyingStreamDataAsString aims this ref char destination at the first character of
		/// a new string and passes null for the byte array.
		/// </summary>
		[DllImport("ABCpdf13-32.dll", EntryPoint = "NSoup_GetUnderlyingStreamData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern long w(nint w, long Q, long q, byte[] D, ref char c);
		[DllImport("ABCpdf13-64.dll", EntryPoint = "NSoup_GetUnderlyingStreamData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern long Q(nint w, long Q, long q, byte[] D, ref char c);
		[DllImport("ABCpdf13-32.dll", EntryPoint = "NSoup_get_Item", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern nint w(nint w, int Q, ManagedResourceManager.InvokeDelegate q);
		[DllImport("ABCpdf13-64.dll", EntryPoint = "NSoup_get_Item", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern nint Q(nint w, int Q, ManagedResourceManager.InvokeDelegate q);
		[DllImport("ABCpdf13-32.dll", EntryPoint = "NSoup_put_Item", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int w(nint w, int Q, nint q);
		[DllImport("ABCpdf13-64.dll", EntryPoint = "NSoup_put_Item", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int Q(nint w, int Q, nint q);
		[DllImport("ABCpdf13-32.dll", EntryPoint = "NSoup_GetOfType", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern nint w(nint w, int Q, bool q, ObjectType[] D, int c);
		[DllImport("ABCpdf13-64.dll", EntryPoint = "NSoup_GetOfType", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern nint Q(nint w, int Q, bool q, ObjectType[] D, int c);
		[DllImport("ABCpdf13-32.dll", EntryPoint = "NSoup_Remove", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int w(nint w, int Q);
		[DllImport("ABCpdf13-64.dll", EntryPoint = "NSoup_Remove", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int Q(nint w, int Q);
	}
}
