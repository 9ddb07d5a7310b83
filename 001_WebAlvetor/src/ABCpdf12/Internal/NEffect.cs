/*
 * Wraps a native effect object, held as a raw pointer, in a value type whose members forward each
 * call to one of two native libraries, chosen per call by Product.Uses32Bit. An effect is created
 * from a parameter string through NewFromString, which registers the new pointer with
 * ManagedInvoke.AddRef. Delete frees the native object and then calls ManagedInvoke.DecRef.
 * Between those calls, Description, Parameters, ApplyParameter and Apply read from or act on the
 * native object, and Apply also takes another wrapper's pointer. Because the struct holds only the
 * pointer, every copy of a value refers to the same native object.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Security;

namespace WebAlvetor.ABCpdf12.Internal
{
    [SecuritySafeCritical]
    [StructLayout(LayoutKind.Auto)]
    internal partial struct NEffect : INOwnedPtr
    {
        #region Pointer

        /// <summary>
        /// This is the only instance state; zero means there is no native object, which is what
        /// IsNull reports.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IntPtr pointer;

        /// <summary>
        /// Used by the factory; it registers the pointer with ManagedInvoke.AddRef, so the DecRef
        /// in Delete has a matching count.
        /// </summary>
        private NEffect(IntPtr f) { pointer = f; ManagedInvoke.AddRef(pointer); }
		/// <summary>
		/// Wraps an existing pointer without calling AddRef; the bool argument is never read and
		/// only tells this overload apart from the private one.
		/// </summary>
		internal NEffect(bool f, IntPtr h) { pointer = h; }
        public bool IsNull { get { return pointer == IntPtr.Zero; } }
        public string AddressString { get { return Utilities.GetAddressString(pointer); } }
        internal IntPtr P { get { return pointer; } }
        /// <summary>
        /// Equals, the == operator and the hash code all go by pointer value alone, so two copies
        /// wrapping the same native object compare equal and hash alike.
        /// </summary>
        public override Boolean Equals(Object obj) { return obj is NEffect && (NEffect)this == (NEffect)obj; }
        public override int GetHashCode() { return pointer.GetHashCode(); }
        public static bool operator == (NEffect a, NEffect b) { return a.pointer == b.pointer; }

		#endregion

		#region Factory

		public static NEffect NewFromString(String parameters)
		{
			// ManagedInvoke.Data is passed as the first native argument, next to the parameter
			// string. The returned pointer goes through the private constructor and is therefore
			// AddRef'd.
			return new NEffect(Product.Uses32Bit ? NativeMethods.NewFromString32(ManagedInvoke.Data, parameters) : NativeMethods.NewFromString64(ManagedInvoke.Data, parameters));
		}

		#endregion

		#region Destructor

		public void Delete()
		{
			// The native object is deleted before DecRef runs. The pointer field is not cleared,
			// so IsNull stays false afterwards on this copy and on every other copy.
			if (Product.Uses32Bit) NativeMethods.Delete32(pointer); else NativeMethods.Delete64(pointer);
			ManagedInvoke.DecRef(pointer);
		}

		#endregion

		#region Properties

		/// <summary>
		/// The native function returns a BSTR, which the marshaller turns into a managed string.
		/// </summary>
		public String Description { get {
				return Product.Uses32Bit ? NativeMethods.GetDescription32(pointer) : NativeMethods.GetDescription64(pointer);
		}}

		public String Parameters { get {
				return Product.Uses32Bit ? NativeMethods.GetParameters32(pointer) : NativeMethods.GetParameters64(pointer);
		}}

		#endregion

		#region Methods

		/// <summary>
		/// The name and value go to the native object as UTF-16 strings, and its result string is
		/// returned unchanged.
		/// </summary>
		public String ApplyParameter(String name, String value)
		{
			return Product.Uses32Bit ? NativeMethods.ApplyParameter32(pointer, name, value) : NativeMethods.ApplyParameter64(pointer, name, value);
		}

		public String Apply(NIndirectObject indirectObject)
		{
			// The raw pointer of indirectObject is read through its P property, so the native call
			// receives both native objects directly.
			return Product.Uses32Bit ? NativeMethods.Apply32(pointer, indirectObject.P) : NativeMethods.Apply64(pointer, indirectObject.P);
		}

		#endregion

		#region Static Methods

		/// <summary>
		/// This method is static, so it needs no effect instance or pointer.
		/// </summary>
		public static String GetNames()
		{
			return Product.Uses32Bit ? NativeMethods.GetNames32() : NativeMethods.GetNames64();
		}

		#endregion

	    /// <summary>
	    /// Each pair of imports shares one native entry point and signature and differs only in the
	    /// library file. Any new native call therefore needs both a 32-bit and a 64-bit
	    /// declaration.
	    /// </summary>
	    [SuppressUnmanagedCodeSecurity]
	    private static class NativeMethods
	    {
			/// <summary>
			/// Every import uses Cdecl and CharSet.Unicode, so managed string arguments are passed
			/// as UTF-16.
			/// </summary>
			[DllImport("ABCpdf12-32.dll", EntryPoint = "NEffect_NewFromString", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)]
			public static extern IntPtr NewFromString32(IntPtr d, String parameters);

			[DllImport("ABCpdf12-64.dll", EntryPoint = "NEffect_NewFromString", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)]
			public static extern IntPtr NewFromString64(IntPtr d, String parameters);

			[DllImport("ABCpdf12-32.dll", EntryPoint = "NEffect_Delete", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)]
			public static extern void Delete32(IntPtr f);

			[DllImport("ABCpdf12-64.dll", EntryPoint = "NEffect_Delete", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)]
			public static extern void Delete64(IntPtr f);

			[DllImport("ABCpdf12-32.dll", EntryPoint = "NEffect_get_Description", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)][return: MarshalAs(UnmanagedType.BStr)]
			public static extern String GetDescription32(IntPtr f);

			[DllImport("ABCpdf12-64.dll", EntryPoint = "NEffect_get_Description", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)][return: MarshalAs(UnmanagedType.BStr)]
			public static extern String GetDescription64(IntPtr f);

			[DllImport("ABCpdf12-32.dll", EntryPoint = "NEffect_get_Parameters", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)][return: MarshalAs(UnmanagedType.BStr)]
			public static extern String GetParameters32(IntPtr f);

			[DllImport("ABCpdf12-64.dll", EntryPoint = "NEffect_get_Parameters", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)][return: MarshalAs(UnmanagedType.BStr)]
			public static extern String GetParameters64(IntPtr f);

			[DllImport("ABCpdf12-32.dll", EntryPoint = "NEffect_ApplyParameter", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)][return: MarshalAs(UnmanagedType.BStr)]
			public static extern String ApplyParameter32(IntPtr f, String name, String value);

			[DllImport("ABCpdf12-64.dll", EntryPoint = "NEffect_ApplyParameter", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)][return: MarshalAs(UnmanagedType.BStr)]
			public static extern String ApplyParameter64(IntPtr f, String name, String value);

			[DllImport("ABCpdf12-32.dll", EntryPoint = "NEffect_Apply", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)][return: MarshalAs(UnmanagedType.BStr)]
			public static extern String Apply32(IntPtr f, IntPtr indirectObject);

			[DllImport("ABCpdf12-64.dll", EntryPoint = "NEffect_Apply", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)][return: MarshalAs(UnmanagedType.BStr)]
			public static extern String Apply64(IntPtr f, IntPtr indirectObject);

			[DllImport("ABCpdf12-32.dll", EntryPoint = "NEffect_GetNames", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)][return: MarshalAs(UnmanagedType.BStr)]
			public static extern String GetNames32();

			[DllImport("ABCpdf12-64.dll", EntryPoint = "NEffect_GetNames", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)][return: MarshalAs(UnmanagedType.BStr)]
			public static extern String GetNames64();
	    }
    }
}
