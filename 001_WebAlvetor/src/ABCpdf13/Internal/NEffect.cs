/*
 * Wraps a native effect object as a value type that holds only the raw pointer, comparing and
 * hashing by that pointer. Deletion goes to one of two native libraries, a 32-bit and a 64-bit
 * build, picked by Product.Uses32Bit. The private constructor registers the pointer with
 * ManagedInvoke.AddRef, while the internal one stores it without that call. Delete frees the
 * native object first and then calls ManagedInvoke.DecRef on the same pointer. The nested Native
 * class binds each export twice, once in each library, under a 32 or 64 suffix.
 */
namespace WebAlvetor.ABCpdf13.Internal {
using System;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Security;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using WebAlvetor.ABCpdf13;

[StructLayoutAttribute(LayoutKind.Auto)]
[SecuritySafeCritical]
internal unsafe struct NEffect : INOwnedPtr, INPtr {
	/// <summary>
	/// The only state; every copy of the struct carries the same pointer value, so equality checks
	/// and Delete reach the same native object from any copy.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private System.IntPtr ptr;

	/// <summary>
	/// Registers the pointer with ManagedInvoke.AddRef; Delete later calls DecRef on the same
	/// pointer.
	/// </summary>
	private NEffect(System.IntPtr p) {
		ptr = p;
		ManagedInvoke.AddRef(ptr);
	}

	/// <summary>
	/// Stores the pointer without calling AddRef, yet Delete still calls DecRef for a value built
	/// this way.
	/// </summary>
	internal NEffect(bool ownPtr, System.IntPtr p) {
		ptr = p;
	}

	/// <summary>
	/// True for IntPtr.Zero, which is also what default(NEffect) holds.
	/// </summary>
	public bool IsNull {
		get { return (ptr == System.IntPtr.Zero); }
	}
	public string AddressString {
		get { return Utilities.GetAddressString(ptr); }
	}
	internal System.IntPtr P {
		get { return (ptr); }
	}
	public override bool Equals(object obj) {
		// Equal only when the other object is a boxed NEffect holding the same pointer; null or
		// any other type gives false.
		return obj is NEffect && this == (NEffect)obj;
	}
	public override int GetHashCode() {
		// Hashes the pointer alone, so values that compare equal always hash alike.
		return ptr.GetHashCode();
	}
	public static bool operator ==(NEffect v0, NEffect v1) {
		return v0.ptr == v1.ptr;
	}
	public static bool operator !=(NEffect v0, NEffect v1) {
		return !(v0 == v1);
	}

	/// <summary>
	/// Frees through the library that matches the process bitness, then calls DecRef. The field is
	/// not cleared, so this copy and any others keep the old address and IsNull stays false.
	/// </summary>
	public void Delete() {
		if (Product.Uses32Bit) {
			Native.Delete32(ptr);
		} else {
			Native.Delete64(ptr);
		}
		ManagedInvoke.DecRef(ptr);
	}
	[System.Security.SuppressUnmanagedCodeSecurity]
	private static class Native {
		[DllImport("ABCpdf13-32.dll", EntryPoint = "NEffect_NewFromString", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true)]
		public static extern System.IntPtr NewFromString32(System.IntPtr p, [MarshalAs(UnmanagedType.LPWStr)] string text);
		[DllImport("ABCpdf13-64.dll", EntryPoint = "NEffect_NewFromString", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true)]
		public static extern System.IntPtr NewFromString64(System.IntPtr p, [MarshalAs(UnmanagedType.LPWStr)] string text);
		[DllImport("ABCpdf13-32.dll", EntryPoint = "NEffect_Delete", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true)]
		public static extern void Delete32(System.IntPtr p);
		[DllImport("ABCpdf13-64.dll", EntryPoint = "NEffect_Delete", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true)]
		public static extern void Delete64(System.IntPtr p);
		/// <summary>
		/// The BStr return is turned into a managed string by the marshaller, which also frees the
		/// native string.
		/// </summary>
		[DllImport("ABCpdf13-32.dll", EntryPoint = "NEffect_get_Description", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public static extern string GetDescription32(System.IntPtr p);
		[DllImport("ABCpdf13-64.dll", EntryPoint = "NEffect_get_Description", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public static extern string GetDescription64(System.IntPtr p);
		[DllImport("ABCpdf13-32.dll", EntryPoint = "NEffect_get_Parameters", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public static extern string GetParameters32(System.IntPtr p);
		[DllImport("ABCpdf13-64.dll", EntryPoint = "NEffect_get_Parameters", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public static extern string GetParameters64(System.IntPtr p);
		/// <summary>
		/// Name and value go to native code as null-terminated UTF-16 strings.
		/// </summary>
		[DllImport("ABCpdf13-32.dll", EntryPoint = "NEffect_ApplyParameter", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public static extern string ApplyParameter32(System.IntPtr p, [MarshalAs(UnmanagedType.LPWStr)] string name, [MarshalAs(UnmanagedType.LPWStr)] string value);
		[DllImport("ABCpdf13-64.dll", EntryPoint = "NEffect_ApplyParameter", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public static extern string ApplyParameter64(System.IntPtr p, [MarshalAs(UnmanagedType.LPWStr)] string name, [MarshalAs(UnmanagedType.LPWStr)] string value);
		/// <summary>
		/// The target is passed as a raw pointer, and the result comes back as a marshalled BStr.
		/// </summary>
		[DllImport("ABCpdf13-32.dll", EntryPoint = "NEffect_Apply", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public static extern string Apply32(System.IntPtr p, System.IntPtr target);
		[DllImport("ABCpdf13-64.dll", EntryPoint = "NEffect_Apply", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public static extern string Apply64(System.IntPtr p, System.IntPtr target);
		[DllImport("ABCpdf13-32.dll", EntryPoint = "NEffect_GetNames", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public static extern string GetNames32(System.IntPtr p);
		[DllImport("ABCpdf13-64.dll", EntryPoint = "NEffect_GetNames", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public static extern string GetNames64(System.IntPtr p);
	}
}
}
