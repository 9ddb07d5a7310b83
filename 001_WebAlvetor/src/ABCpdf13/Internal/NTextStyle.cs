/*
 * Wraps a native text style object behind one pointer field and exposes its settings as typed
 * properties. Each property passes a fixed XMethod id and index 0 to a private Get or SetProperty
 * helper. The helper checks Product.Uses32Bit on every call to choose the matching import from the
 * 32-bit or 64-bit DLL. Boolean settings travel as 0 or 1 through the Int32 entry points. Equality
 * and hashing compare native addresses, not style values. Lifetime is shared with ManagedInvoke:
 * the private constructor adds a reference and Delete frees the native object and then drops that
 * reference.
 */
using System;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf13.Internal
{
	/// <summary>
	/// C# representation of a native TextStyle
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	[System.Security.SecuritySafeCritical]
	internal partial struct NTextStyle : INOwnedPtr, INPtr
	{
#pragma warning disable IDE0051 // Remove unused private members
		/// <summary>
		/// The native handle is the struct's only state, so copying the struct copies only the
		/// address and every copy refers to the same native style.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private IntPtr pointer;

		/// <summary>
		/// Create a new instance from native parameters. To be called after native style changes
		/// </summary>
		/// <param name="p">Pointer</param>
		private NTextStyle(IntPtr p)
		{
			// The private constructor adds a managed-side reference here, while the internal
			// constructor does not. Delete's DecRef balances an instance made this way.
			pointer = p;
			// our constructor would have incremented the ref count on the native side
			ManagedInvoke.AddRef(pointer);
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="NTextStyle"/> struct.
		/// </summary>
		/// <param name="ownPtr">Whether this instance owns the pointer</param>
		/// <param name="p">The pointer</param>
		internal NTextStyle(bool ownPtr, IntPtr p)
		{
			// our constructor would not have incremented the ref count
			// and if we own it, we should not add a ref like the other constructor
			pointer = p;
		}
		/// <summary>
		/// Value is null.
		/// </summary>
		public bool IsNull { get { return pointer == IntPtr.Zero; } }
		/// <summary>
		/// This gives internal callers the raw handle, for example to pass into other native calls,
		/// without going through ManagedInvoke.
		/// </summary>
		internal IntPtr P { get { return pointer; } }

		/// <summary>
		/// Gets the address of native stack class as a string.
		/// </summary>
		public string AddressString { get { return Utilities.GetAddressString(pointer); } }


		/// <summary>
		/// Compares for ref equality.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <returns></returns>
		public override bool Equals(object obj)
		{
			// Only another NTextStyle can be equal, and only when it holds the same address. A
			// boxed value of any other type returns false.
			return obj is NTextStyle te && this == te;
		}
		/// <summary>
		/// Returns a hash code based on ref
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			// The hash comes from the same pointer that == compares, so equal instances always
			// hash alike, which dictionaries and hash sets require.
			return pointer.GetHashCode();
		}

		/// <summary>
		/// Compare for ref equality
		/// </summary>
		/// <param name="v0">The v0.</param>
		/// <param name="v1">The v1.</param>
		/// <returns></returns>
		public static bool operator ==(NTextStyle v0, NTextStyle v1)
		{
			// This compares identity. Two separate native styles with identical settings are still
			// unequal, and two null handles are equal.
			return v0.pointer == v1.pointer;
		}

		/// <summary>
		/// Compare for ref inequality
		/// </summary>
		/// <param name="v0">The v0.</param>
		/// <param name="v1">The v1.</param>
		/// <returns></returns>
		public static bool operator !=(NTextStyle v0, NTextStyle v1)
		{
			// Defined through == so the two operators cannot disagree.
			return !(v0 == v1);
		}



		/// <summary>
		/// deletes class native side
		/// </summary>
		public void Delete()
		{
			// The native delete runs before DecRef, and both use the same address. The pointer
			// field is not cleared, so IsNull still reports false afterwards.
			if (Product.Uses32Bit)
				NativeMethods.DeleteX86(pointer);
			else
				NativeMethods.DeleteX64(pointer);
			// decrement the ref count
			// we no longer have an operating class
			ManagedInvoke.DecRef(pointer);
		}

		#region NTextStyle_get_PropString, NTextStyle_set_PropString

		/// <summary>
		/// The setter sends the value to the string SetProperty overload, which marshals it as a
		/// UTF-16 string pointer.
		/// </summary>
		public string String { get { return GetString(XMethod.String, 0); } set { SetProperty(XMethod.String, 0, value); } }
		#endregion
		/// <summary>
		/// The C# type of each property decides which native entry point handles it: double goes to
		/// the PropDouble functions and int to the PropInt32 functions. Changing a property's type
		/// therefore changes the native call made.
		/// </summary>
		public double Size { get { return GetDouble(XMethod.Size, 0); } set { SetProperty(XMethod.Size, 0, value); } }
		/// <summary>
		/// Rounds half up for positive sizes. For example, 11.5 + 0.5 = 12.0 gives 12, and 11.4 +
		/// 0.5 = 11.9 truncates to 11. For negative sizes the cast truncates toward zero, so -2.7 +
		/// 0.5 = -2.2 gives -2.
		/// </summary>
		public int SizeInt { get { return (int)(Size + 0.5); } }
		public double Indent { get { return GetDouble(XMethod.Indent, 0); } set { SetProperty(XMethod.Indent, 0, value); } }
		public double CharSpacing { get { return GetDouble(XMethod.CharSpacing, 0); } set { SetProperty(XMethod.CharSpacing, 0, value); } }
		public double WordSpacing { get { return GetDouble(XMethod.WordSpacing, 0); } set { SetProperty(XMethod.WordSpacing, 0, value); } }
		public double LineSpacing { get { return GetDouble(XMethod.LineSpacing, 0); } set { SetProperty(XMethod.LineSpacing, 0, value); } }
		public double ParaSpacing { get { return GetDouble(XMethod.ParaSpacing, 0); } set { SetProperty(XMethod.ParaSpacing, 0, value); } }
		/// <summary>
		/// Ascender is read and written as an Int32, unlike the neighbouring spacing values, which
		/// are doubles.
		/// </summary>
		public int Ascender { get { return GetInt(XMethod.Ascender, 0); } set { SetProperty(XMethod.Ascender, 0, value); } }
		public double Justification { get { return GetDouble(XMethod.Justification, 0); } set { SetProperty(XMethod.Justification, 0, value); } }
		/// <summary>
		/// Bool properties are stored natively as integers. Reading goes through GetBool, and
		/// writing goes through the bool overload that sends 1 or 0.
		/// </summary>
		public bool Underline { get { return GetBool(XMethod.Underline, 0); } set { SetProperty(XMethod.Underline, 0, value); } }
		public bool Strike { get { return GetBool(XMethod.Strike, 0); } set { SetProperty(XMethod.Strike, 0, value); } }
		public bool Strike2 { get { return GetBool(XMethod.Strike2, 0); } set { SetProperty(XMethod.Strike2, 0, value); } }
		public double Outline { get { return GetDouble(XMethod.Outline, 0); } set { SetProperty(XMethod.Outline, 0, value); } }
		public bool Italic { get { return GetBool(XMethod.Italic, 0); } set { SetProperty(XMethod.Italic, 0, value); } }
		public bool Bold { get { return GetBool(XMethod.Bold, 0); } set { SetProperty(XMethod.Bold, 0, value); } }
		public bool PreserveSpace { get { return GetBool(XMethod.PreserveSpace, 0); } set { SetProperty(XMethod.PreserveSpace, 0, value); } }
		/// <summary>
		/// Kerning, CharUsage, Direction and Font are plain integers passed through unchanged. This
		/// wrapper applies no range checks.
		/// </summary>
		public int Kerning { get { return GetInt(XMethod.Kerning, 0); } set { SetProperty(XMethod.Kerning, 0, value); } }
		public int CharUsage { get { return GetInt(XMethod.CharUsage, 0); } set { SetProperty(XMethod.CharUsage, 0, value); } }
		public double LeftMargin { get { return GetDouble(XMethod.LeftMargin, 0); } set { SetProperty(XMethod.LeftMargin, 0, value); } }
		public int Direction { get { return GetInt(XMethod.Direction, 0); } set { SetProperty(XMethod.Direction, 0, value); } }
		public int Font { get { return GetInt(XMethod.Font, 0); } set { SetProperty(XMethod.Font, 0, value); } }
		/// <summary>
		/// Every read and write crosses into native code, and nothing is cached here. Reading the
		/// same property twice therefore makes two native calls.
		/// </summary>
		public double HPos { get { return GetDouble(XMethod.HPos, 0); } set { SetProperty(XMethod.HPos, 0, value); } }
		public double VPos { get { return GetDouble(XMethod.VPos, 0); } set { SetProperty(XMethod.VPos, 0, value); } }
		public bool Pilcrows { get { return GetBool(XMethod.Pilcrows, 0); } set { SetProperty(XMethod.Pilcrows, 0, value); } }
		public bool AutoTag { get { return GetBool(XMethod.AutoTag, 0); } set { SetProperty(XMethod.AutoTag, 0, value); } }
		public bool PreferBoldOutline { get { return GetBool(XMethod.PreferBoldOutline, 0); } set { SetProperty(XMethod.PreferBoldOutline, 0, value); } }

		#region NTextStyle_set_PropString(IntPtr ptr, int id, int index, string value)
		/// <summary>
		/// This is the only SetProperty overload here that calls NativeInvoke.NI before the native
		/// call.
		/// </summary>
		private void SetProperty(int id, int index, string value)
		{
			NativeInvoke.NI();
			// Sets the style property for 'textStyle' in 'p'.
			if (Product.Uses32Bit)
				NativeMethods.SetPropX86(pointer, id, index, value);
			else
				NativeMethods.SetPropX64(pointer, id, index, value);
		}
		#endregion
		#region NTextStyle_get_PropInt32
		/// <summary>
		/// The ternary picks the import per call, so the same struct works in either process
		/// bitness as long as the matching DLL is present.
		/// </summary>
		private int GetInt(int id, int index)
		{
			// Gets the style property for 'textStyle' in 'p'.
			return Product.Uses32Bit ? NativeMethods.GetPropIntX86(pointer, id, index): NativeMethods.GetPropIntX64(pointer, id, index);
		}
		#endregion
		#region NTextStyle_set_PropInt32(IntPtr ptr, int id, int index, int value)
		/// <summary>
		/// The bool overload also funnels through this method, so a change here affects both int
		/// and bool properties.
		/// </summary>
		private void SetProperty(int id, int index, int value)
		{
			// Sets the style property for 'textStyle' in 'p'.
			if (Product.Uses32Bit)
				NativeMethods.SetPropX86(pointer, id, index, value);
			else
				NativeMethods.SetPropX64(pointer, id, index, value);
		}
		#endregion
		#region NTextStyle_get_PropBool(IntPtr ptr, int id, int index)
		private bool GetBool(int id, int index)
		{
			// Any nonzero native value reads as true, so a stored 2 is reported as true, not only
			// a stored 1.
			return GetInt(id, index) != 0;
		}
		#endregion
		#region NTextStyle_set_PropBool(IntPtr ptr, int id, int index, Bool value)
		/// <summary>
		/// Normalising to exactly 1 or 0 keeps the written value readable by GetBool and by any
		/// native code that compares against 1.
		/// </summary>
		private void SetProperty(int id, int index, bool value)
		{
			// Sets the style property for 'textStyle' in 'p'.
			SetProperty(id, index, value == true ? 1 : 0);
		}
		#endregion
		#region NTextStyle_get_PropDouble
		/// <summary>
		/// Same dispatch as GetInt, but it calls the Double entry points so fractional values such
		/// as 0.5 survive the round trip.
		/// </summary>
		private double GetDouble(int id, int index)
		{
			// Gets the style property for 'textStyle' in 'p'.
			return Product.Uses32Bit ? NativeMethods.GetPropDoubleX86(pointer, id, index) : NativeMethods.GetPropDoubleX64(pointer, id, index);
		}
		#endregion
		#region NTextStyle_set_PropDouble(IntPtr ptr, int id, int index, double value)
		/// <summary>
		/// C# overload resolution on the value's static type routes a double here rather than to
		/// the int overload. For example, passing 3 as an int reaches the Int32 setter instead.
		/// </summary>
		private void SetProperty(int id, int index, double value)
		{
			// Sets the style property for 'textStyle' in 'p'.
			if (Product.Uses32Bit)
				NativeMethods.SetPropX86(pointer, id, index, value);
			else
				NativeMethods.SetPropX64(pointer, id, index, value);
		}
		#endregion


		/// <summary>
		/// SuppressUnmanagedCodeSecurity skips the runtime's security stack walk on each P/Invoke.
		/// Each import below exists twice, once per DLL, with identical EntryPoint names and an X86
		/// or X64 suffix on the C# side.
		/// </summary>
		[System.Security.SuppressUnmanagedCodeSecurity]
		static class NativeMethods
		{
			/// <summary>
			/// Both New imports take one pointer and return the native handle that the constructors
			/// wrap.
			/// </summary>
			[DllImport("ABCpdf13-32.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "NTextStyle_New")]
			public static extern IntPtr NewX86(IntPtr ptr);

			[DllImport("ABCpdf13-64.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "NTextStyle_New")]
			public static extern IntPtr NewX64(IntPtr ptr);

			/// <summary>
			/// Delete passes only the handle. The reference count is handled separately through
			/// ManagedInvoke.
			/// </summary>
			[DllImport("ABCpdf13-32.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "NTextStyle_Delete")]
			public static extern void DeleteX86(IntPtr ptr);

			[DllImport("ABCpdf13-64.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "NTextStyle_Delete")]
			public static extern void DeleteX64(IntPtr ptr);

			/// <summary>
			/// With a BStr return, the marshaler copies the native BSTR into a managed string and
			/// then frees the BSTR, so the caller owns nothing native afterwards.
			/// </summary>
			[DllImport("ABCpdf13-32.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "NTextStyle_get_PropString")]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string GetPropStringX86(IntPtr ptr, int id, int index);

			[DllImport("ABCpdf13-64.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "NTextStyle_get_PropString")]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string GetPropStringX64(IntPtr ptr, int id, int index);

			/// <summary>
			/// CharSet.Unicode marshals the string argument as a UTF-16 pointer, matching the
			/// wide-character native signature.
			/// </summary>
			[DllImport("ABCpdf13-32.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "NTextStyle_set_PropString")]
			public static extern void SetPropX86(IntPtr ptr, int id, int index, string value);

			[DllImport("ABCpdf13-64.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "NTextStyle_set_PropString")]
			public static extern void SetPropX64(IntPtr ptr, int id, int index, string value);

			/// <summary>
			/// The id and index arguments have the same meaning for all typed getters. The wrapper
			/// always passes index 0.
			/// </summary>
			[DllImport("ABCpdf13-32.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "NTextStyle_get_PropInt32")]
			public static extern int GetPropIntX86(IntPtr ptr, int id, int index);

			[DllImport("ABCpdf13-64.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "NTextStyle_get_PropInt32")]
			public static extern int GetPropIntX64(IntPtr ptr, int id, int index);

			/// <summary>
			/// The four SetPropX86 overloads share a C# name but bind to different EntryPoint
			/// names, so the value's type alone selects the native function.
			/// </summary>
			[DllImport("ABCpdf13-32.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "NTextStyle_set_PropInt32")]
			public static extern void SetPropX86(IntPtr ptr, int id, int index, int value);

			[DllImport("ABCpdf13-64.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "NTextStyle_set_PropInt32")]
			public static extern void SetPropX64(IntPtr ptr, int id, int index, int value);

			/// <summary>
			/// Doubles are returned by value under Cdecl, so no out parameter is needed.
			/// </summary>
			[DllImport("ABCpdf13-32.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "NTextStyle_get_PropDouble")]
			public static extern double GetPropDoubleX86(IntPtr ptr, int id, int index);

			[DllImport("ABCpdf13-64.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "NTextStyle_get_PropDouble")]
			public static extern double GetPropDoubleX64(IntPtr ptr, int id, int index);

			/// <summary>
			/// This import and the one below complete the double pair used by the double
			/// SetProperty overload.
			/// </summary>
			[DllImport("ABCpdf13-32.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "NTextStyle_set_PropDouble")]
			public static extern void SetPropX86(IntPtr ptr, int id, int index, double value);

			[DllImport("ABCpdf13-64.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "NTextStyle_set_PropDouble")]
			public static extern void SetPropX64(IntPtr ptr, int id, int index, double value);
		}
	}
}
