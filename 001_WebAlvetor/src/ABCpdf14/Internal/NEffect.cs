/*
 * Wraps a native effect handle and sends each call to the 32-bit or the 64-bit native library,
 * chosen by Product.Uses32Bit. NewFromString creates an effect by name. ApplyParameter sets its
 * parameters one at a time, Apply runs it on an NIndirectObject, and Delete frees the native
 * object. The private constructor and Delete pair AddRef with DecRef on the same pointer, so every
 * created effect should be deleted exactly once. Equality and hashing use only the pointer value.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;

namespace WebAlvetor.ABCpdf14.Internal
{
	[StructLayout(LayoutKind.Auto)]
	[SecuritySafeCritical]
	internal struct NEffect : INOwnedPtr, INPtr
	{
		#region private
		/// <summary>
		/// Takes a reference through ManagedInvoke.AddRef; Delete is the only member here that
		/// calls DecRef to balance it.
		/// </summary>
		private NEffect(IntPtr p) { ptr = p; ManagedInvoke.AddRef(ptr); }
		#endregion

		#region internal
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr ptr;
		/// <summary>
		/// Stores the pointer without calling AddRef, unlike the private constructor; the ownPtr
		/// argument is never read and only selects this overload.
		/// </summary>
		internal NEffect(bool ownPtr, System.IntPtr p) { ptr = p; }
		/// <summary>
		/// A default NEffect has a zero pointer and reports true; Delete does not clear the
		/// pointer, so a deleted effect still reports false.
		/// </summary>
		public bool IsNull { get { return ptr == IntPtr.Zero; } }
		public string AddressString { get { return Utilities.GetAddressString(ptr); } }
		internal IntPtr P { get { return ptr; } }
		/// <summary>
		/// Copies of the struct hold the same pointer, so two copies compare equal; any non-NEffect
		/// object, null included, gives false.
		/// </summary>
		public override bool Equals(object obj) { return (obj is NEffect) && (this == (NEffect)obj); }
		public override int GetHashCode() { return ptr.GetHashCode(); }
		public static bool operator ==(NEffect v0, NEffect v1) { return (v0.ptr == v1.ptr); }
		public static bool operator !=(NEffect v0, NEffect v1) { return !(v0 == v1); }
		#endregion

		#region public
		/// <summary>
		/// NativeInvoke.NI() runs before the native call, as in ApplyParameter and Apply but not in
		/// the property getters. The returned pointer goes through the AddRef constructor.
		/// </summary>
		public static NEffect NewFromString(string name) { NativeInvoke.NI(); return new NEffect(Product.Uses32Bit ? Native.NewFromString32(ManagedInvoke.Data, name) : Native.NewFromString64(ManagedInvoke.Data, name)); }
		/// <summary>
		/// The names of all effects, separated by tabs.
		/// </summary>
		public static string GetNames() { return Product.Uses32Bit ? Native.GetNames32(ManagedInvoke.Data) : Native.GetNames64(ManagedInvoke.Data); }
		/// <summary>
		/// The native side returns a BSTR, which the interop marshaller turns into a managed string
		/// and then frees.
		/// </summary>
		public string Description { get { return Product.Uses32Bit ? Native.GetDescription32(ptr) : Native.GetDescription64(ptr); } }
		public string Parameters { get { return Product.Uses32Bit ? Native.GetParameters32(ptr) : Native.GetParameters64(ptr); } }
		/// <summary>
		/// Sets one parameter; the answer is an error message, or null.
		/// </summary>
		public string ApplyParameter(string name, string value) { NativeInvoke.NI(); return Product.Uses32Bit ? Native.ApplyParameter32(ptr, name, value) : Native.ApplyParameter64(ptr, name, value); }
		/// <summary>
		/// The native handle of target is passed through target.P. The returned string comes back
		/// from the native call unchanged.
		/// </summary>
		public string Apply(NIndirectObject target) { NativeInvoke.NI(); return Product.Uses32Bit ? Native.Apply32(ptr, target.P) : Native.Apply64(ptr, target.P); }
		/// <summary>
		/// The native object is deleted before DecRef runs. Other copies of this struct keep the
		/// same, now stale, pointer.
		/// </summary>
		public void Delete() { if (Product.Uses32Bit) { Native.Delete32(ptr); } else { Native.Delete64(ptr); } ManagedInvoke.DecRef(ptr); }
		#endregion

		#region safenative
		/// <summary>
		/// Skips the runtime's security stack walk on each call into these imports.
		/// </summary>
		[SuppressUnmanagedCodeSecurity]
		private static class Native
		{
			/// <summary>
			/// Each entry point is declared twice under one EntryPoint name, once per DLL. Only the
			/// import chosen at run time is loaded. Strings are passed as UTF-16 with the Cdecl
			/// calling convention.
			/// </summary>
			[DllImport("ABCpdf14-32.dll", EntryPoint = "NEffect_NewFromString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern IntPtr NewFromString32(IntPtr handle, string text);
			[DllImport("ABCpdf14-64.dll", EntryPoint = "NEffect_NewFromString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern IntPtr NewFromString64(IntPtr handle, string text);
			[DllImport("ABCpdf14-32.dll", EntryPoint = "NEffect_Delete", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern void Delete32(IntPtr effect);
			[DllImport("ABCpdf14-64.dll", EntryPoint = "NEffect_Delete", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern void Delete64(IntPtr effect);
			[DllImport("ABCpdf14-32.dll", EntryPoint = "NEffect_get_Description", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string GetDescription32(IntPtr effect);
			[DllImport("ABCpdf14-64.dll", EntryPoint = "NEffect_get_Description", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string GetDescription64(IntPtr effect);
			[DllImport("ABCpdf14-32.dll", EntryPoint = "NEffect_get_Parameters", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string GetParameters32(IntPtr effect);
			[DllImport("ABCpdf14-64.dll", EntryPoint = "NEffect_get_Parameters", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string GetParameters64(IntPtr effect);
			[DllImport("ABCpdf14-32.dll", EntryPoint = "NEffect_ApplyParameter", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string ApplyParameter32(IntPtr effect, string name, string value);
			[DllImport("ABCpdf14-64.dll", EntryPoint = "NEffect_ApplyParameter", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string ApplyParameter64(IntPtr effect, string name, string value);
			[DllImport("ABCpdf14-32.dll", EntryPoint = "NEffect_Apply", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string Apply32(IntPtr effect, IntPtr target);
			[DllImport("ABCpdf14-64.dll", EntryPoint = "NEffect_Apply", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string Apply64(IntPtr effect, IntPtr target);
			/// <summary>
			/// GetNames is passed ManagedInvoke.Data, the same handle NewFromString uses, rather
			/// than an effect pointer, despite the parameter name.
			/// </summary>
			[DllImport("ABCpdf14-32.dll", EntryPoint = "NEffect_GetNames", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string GetNames32(IntPtr effect);
			[DllImport("ABCpdf14-64.dll", EntryPoint = "NEffect_GetNames", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string GetNames64(IntPtr effect);
		}
		#endregion
	}
}
