using System;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf13.Internal
{
	/// <summary>
	/// C# representation of a native Transform
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	[System.Security.SecuritySafeCritical]
	internal struct NTransform : INOwnedPtr, INPtr
	{
#pragma warning disable IDE0051 // Remove unused private members
		/// <summary>
		/// As with the text style, only the address is held. Copies share one native transform.
		/// Translate, Rotate, Reset and the rest change that shared object rather than this
		/// struct's field, so they take effect even when called on a copy or a readonly field.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private IntPtr pointer;

		/// <summary>
		/// Create a new instance from native parameters.
		/// </summary>
		/// <param name="p">Pointer</param>
		private NTransform(IntPtr p)
		{
			// Zero is accepted and yields an instance whose IsNull is true. The reference added
			// below is paired with the DecRef in Delete.
			pointer = p;
			// our constructor would have incremented the ref count on the native side
			ManagedInvoke.AddRef(pointer);
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="NTransform"/> struct.
		/// </summary>
		/// <param name="ownPtr">Whether this instance owns the pointer</param>
		/// <param name="p">The pointer</param>
		internal NTransform(bool ownPtr, IntPtr p)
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
		/// Gets the address of native stack class as a string.
		/// </summary>
		public string AddressString { get { return Utilities.GetAddressString(pointer); } }
		/// <summary>
		/// Raw address for other native calls. Reading it adds no reference.
		/// </summary>
		internal IntPtr P { get { return pointer; } }

		/// <summary>
		/// Compares for ref equality.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <returns></returns>
		public override bool Equals(object obj)
		{
			// This compares identity, not geometry, so two transforms holding the same six values
			// are unequal here. Use ValueEquals, Compare or GetValueHash to compare values.
			return obj is NTransform tr && this == tr;
		}
		/// <summary>
		/// Returns a hash code based on ref
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			// Agrees with == by hashing the address. A dictionary keyed on NTransform therefore
			// groups entries by native object, not by matrix values.
			return pointer.GetHashCode();
		}

		/// <summary>
		/// Compare for ref equality
		/// </summary>
		/// <param name="v0">The v0.</param>
		/// <param name="v1">The v1.</param>
		/// <returns></returns>
		public static bool operator ==(NTransform v0, NTransform v1)
		{
			return v0.pointer == v1.pointer;
		}

		/// <summary>
		/// Compare for ref inequality
		/// </summary>
		/// <param name="v0">The v0.</param>
		/// <param name="v1">The v1.</param>
		/// <returns></returns>
		public static bool operator !=(NTransform v0, NTransform v1)
		{
			return !(v0 == v1);
		}



		/// <summary>
		/// deletes class native side
		/// </summary>
		public void Delete()
		{
			// The native delete runs first, then the managed count is dropped for the same
			// address. Every copy shares that address, so none may be used after this.
			if (Product.Uses32Bit)
				NativeMethods.DeleteX86(pointer);
			else
				NativeMethods.DeleteX64(pointer);
			// decrement the ref count
			// we no longer have an operating class
			ManagedInvoke.DecRef(pointer);
		}
		#region NTransform_Compare(IntPtr ptr, IntPtr other, int mode)
		/// <summary>
		/// Determines if this transform matches the specified transform.
		/// </summary>
		/// <param name="other">The other.</param>
		/// <returns>
		///   <c>true</c> if [is match] [the specified transform]; otherwise, <c>false</c>.
		/// </returns>
		public bool ValueEquals(NTransform other)
		{
			// Tests for and returns true if transforms 'p' and 'q' are equivalent
			return (Product.Uses32Bit ? NativeMethods.CompareX86(pointer, other.pointer, 1) : NativeMethods.CompareX64(pointer, other.pointer, 1)) != 0;
		}
		#endregion
		#region NTransform_Compare(IntPtr ptr, IntPtr other, int mode)
		/// <summary>
		/// Compares the specified transform.
		/// </summary>
		/// <param name="other">The other.</param>
		/// <returns></returns>
		public int Compare(NTransform other)
		{
			// Returns 0 if transforms 'p' and 'q' are equal,
			// below 0 if 'p' comes before 'q', above 0 if 'p' comes after 'q'.
			// In this context 'comes before' and 'comes after' are arbitrary
			// labels which simply allow valid sorting of transforms.
			return Product.Uses32Bit ? NativeMethods.CompareX86(pointer, other.pointer, 0) : NativeMethods.CompareX64(pointer, other.pointer, 0);
		}
		#endregion
		#region NTransform_GetValueHash(IntPtr ptr)
		/// <summary>
		/// Gets the value hash.
		/// </summary>
		/// <returns>The hash</returns>
		public int GetValueHash()
		{
			// Returns a hashcode for transform 'p'.
			return Product.Uses32Bit ? NativeMethods.GetValueHashX86(pointer) : NativeMethods.GetValueHashX64(pointer);
		}
		#endregion
		#region NTransform_put_String(IntPtr ptr, string value)
		/// <summary>
		/// Write-only: there is no getter, so reading String does not compile.
		/// </summary>
		public string String
		{
			set
			{
				// Runs before the native setter, as in Invert and the text style's string setter.
				NativeInvoke.NI();
				// The value is marshalled as UTF-16 and is valid only for the duration of the
				// call.
				if (Product.Uses32Bit)
					NativeMethods.SetStringX86(pointer, value);
				else
					NativeMethods.SetStringX64(pointer, value);
			}
		}
		#endregion
		#region NTransform_GetTransform(IntPtr ptr, ref double m11, ref double m12, ref double m21, ref double m22, ref double x, ref double y)
		/// <summary>
		/// The parameters are ref, not out, so C# requires each variable to be assigned before the
		/// call. Their values are passed in, and the six elements are written back in the order
		/// m11, m12, m21, m22, x, y.
		/// </summary>
		public void GetTransform(ref double out11, ref double out12, ref double out21, ref double out22, ref double outX, ref double outY)
		{
			// Gets all six elements of transform 'p'.
			if (Product.Uses32Bit)
				NativeMethods.GetTransformX86(pointer, ref out11, ref out12, ref out21, ref out22, ref outX, ref outY);
			else
				NativeMethods.GetTransformX64(pointer, ref out11, ref out12, ref out21, ref out22, ref outX, ref outY);
		}
		#endregion
		#region NTransform_SetTransform(IntPtr ptr, double m11, double m12, double m21, double m22, double x, double y)
		/// <summary>
		/// Argument order matches GetTransform's, so values read there can be passed straight back
		/// here to restore a transform.
		/// </summary>
		public void SetTransform(double m11, double m12, double m21, double m22, double x, double y)
		{
			// Sets all six elements of transform 'p'.
			if (Product.Uses32Bit)
				NativeMethods.SetTransformX86(pointer, m11, m12, m21, m22, x, y);
			else
				NativeMethods.SetTransformX64(pointer, m11, m12, m21, m22, x, y);
		}
		#endregion
		#region NTransform_GetElement(IntPtr ptr, int sourceIndex, int destIndex, int sourceIndex2, int destIndex2, IntPtr value2)
		/// <summary>
		/// Uses the IntPtr overload to send a null pointer where the second output would go, with
		/// 0, 0 as the second index pair, so no second result is written back.
		/// </summary>
		public double GetElement(int sourceIndex, int destIndex)
		{
			// Gets the specified element in transform 'p'.
			return Product.Uses32Bit ? NativeMethods.GetElementX86(pointer, sourceIndex, destIndex, 0, 0, IntPtr.Zero) : NativeMethods.GetElementX64(pointer, sourceIndex, destIndex, 0, 0, IntPtr.Zero);
		}
		#endregion
		#region NTransform_GetElement(IntPtr ptr, int sourceIndex, int destIndex, int sourceIndex2, int destIndex2, ref double value2)
		/// <summary>
		/// The first element is the return value. The second comes back through outV2, which must
		/// be assigned before the call because it is ref.
		/// </summary>
		public double GetElement(int sourceIndex, int destIndex, int sourceIndex2, int destIndex2, ref double outV2)
		{
			// Gets the specified and second specified element in transform 'p'.
			return Product.Uses32Bit ? NativeMethods.GetElementX86(pointer, sourceIndex, destIndex, sourceIndex2, destIndex2, ref outV2) : NativeMethods.GetElementX64(pointer, sourceIndex, destIndex, sourceIndex2, destIndex2, ref outV2);
		}
		#endregion
		#region NTransform_Reset(IntPtr ptr)
		public void Reset()
		{
			// Resets transform 'p' to its identity state,
			// which leaves all 2D points unchanged.
			if (Product.Uses32Bit)
				NativeMethods.ResetX86(pointer);
			else
				NativeMethods.ResetX64(pointer);
		}
		#endregion
		#region NTransform_Invert(IntPtr ptr)
		public void Invert()
		{
			// As in the String setter, this call runs before the native invert.
			NativeInvoke.NI();
			// Inverts transform 'p'.
			if (Product.Uses32Bit)
				NativeMethods.InvertX86(pointer);
			else
				NativeMethods.InvertX64(pointer);
		}
		#endregion
		#region NTransform_Translate(IntPtr ptr, double x, double y)

		/// <summary>
		/// Each of these operations changes the shared native transform in place and returns
		/// nothing. To keep the old matrix, read it with GetTransform first.
		/// </summary>
		public void Translate(double x, double y)
		{
			// Translate transform 'p' by the specified coordinates.
			if (Product.Uses32Bit)
				NativeMethods.TranslateX86(pointer, x, y);
			else
				NativeMethods.TranslateX64(pointer, x, y);
		}
		#endregion
		#region NTransform_Rotate(IntPtr ptr, double degrees, double anchorX, double anchorY)
		/// <summary>
		/// Angles here are in degrees, while RotateRadians takes radians. To convert, use degrees *
		/// Math.PI / 180, so 90 becomes about 1.5708 and 180 about 3.1416.
		/// </summary>
		public void Rotate(double degrees, double anchorX, double anchorY)
		{
			// Rotates transform 'p' counter-clockwise by the specified degrees around the
			// specified anchor point.
			if (Product.Uses32Bit)
				NativeMethods.RotateX86(pointer, degrees, anchorX, anchorY);
			else
				NativeMethods.RotateX64(pointer, degrees, anchorX, anchorY);
		}
		#endregion
		#region NTransform_RotateRadians(IntPtr ptr, double radians, double anchorX, double anchorY)
		/// <summary>
		/// Takes radians: 1.5708 is about 90 degrees and 0.7854 about 45.
		/// </summary>
		public void RotateRadians(double radians, double anchorX, double anchorY)
		{
			// Rotates transform 'p' by the specified radians around the
			// specified anchor point.
			if (Product.Uses32Bit)
				NativeMethods.RotateRadiansX86(pointer, radians, anchorX, anchorY);
			else
				NativeMethods.RotateRadiansX64(pointer, radians, anchorX, anchorY);
		}
		#endregion
		#region NTransform_Magnify(IntPtr ptr, double scaleX, double scaleY, double anchorX, double anchorY)
		/// <summary>
		/// scaleX and scaleY apply separately, so unequal values change the aspect ratio. The
		/// anchor arguments name the point the scaling is taken around.
		/// </summary>
		public void Magnify(double scaleX, double scaleY, double anchorX, double anchorY)
		{
			// Magnify transform 'p' by the specified scale factors around the
			// specified anchor point.
			if (Product.Uses32Bit)
				NativeMethods.MagnifyX86(pointer, scaleX, scaleY, anchorX, anchorY);
			else
				NativeMethods.MagnifyX64(pointer, scaleX, scaleY, anchorX, anchorY);
		}
		#endregion
		#region NTransform_Skew(IntPtr ptr, double skewX, double skewY, double anchorX, double anchorY)
		/// <summary>
		/// skewX and skewY are angles in degrees, unlike the plain scale factors Magnify takes.
		/// </summary>
		public void Skew(double skewX, double skewY, double anchorX, double anchorY)
		{
			// Skews transform 'p' counter-clockwise by the specified degrees relative
			// to the x-axis and y-axis and around the specified anchor point.
			if (Product.Uses32Bit)
				NativeMethods.SkewX86(pointer, skewX, skewY, anchorX, anchorY);
			else
				NativeMethods.SkewX64(pointer, skewX, skewY, anchorX, anchorY);
		}
		#endregion



		/// <summary>
		/// The same pairing rule applies as for the text style: one declaration per DLL, same entry
		/// point, chosen at each call by Product.Uses32Bit. Add both declarations whenever one is
		/// added.
		/// </summary>
		[System.Security.SuppressUnmanagedCodeSecurity]
		static class NativeMethods
		{
			[DllImport("ABCpdf13-32.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "NTransform_New")]
			public static extern IntPtr NewX86(IntPtr ptr, IntPtr other);

			[DllImport("ABCpdf13-64.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "NTransform_New")]
			public static extern IntPtr NewX64(IntPtr ptr, IntPtr other);

			[DllImport("ABCpdf13-32.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "NTransform_Delete")]
			public static extern void DeleteX86(IntPtr ptr);

			[DllImport("ABCpdf13-64.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "NTransform_Delete")]
			public static extern void DeleteX64(IntPtr ptr);

			/// <summary>
			/// mode selects the result. Compare passes 0 and uses the value as an ordering, while
			/// ValueEquals passes 1 and treats any nonzero result as a match.
			/// </summary>
			[DllImport("ABCpdf13-32.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "NTransform_Compare")]
			public static extern int CompareX86(IntPtr ptr, IntPtr other, int mode);

			[DllImport("ABCpdf13-64.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "NTransform_Compare")]
			public static extern int CompareX64(IntPtr ptr, IntPtr other, int mode);

			/// <summary>
			/// A value-based hash for use alongside ValueEquals. It is separate from GetHashCode,
			/// which hashes the address.
			/// </summary>
			[DllImport("ABCpdf13-32.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "NTransform_GetValueHash")]
			public static extern int GetValueHashX86(IntPtr ptr);

			[DllImport("ABCpdf13-64.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "NTransform_GetValueHash")]
			public static extern int GetValueHashX64(IntPtr ptr);

			/// <summary>
			/// The returned BSTR is freed by the marshaller after conversion, so native code must
			/// hand over a fresh allocation.
			/// </summary>
			[DllImport("ABCpdf13-32.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "NTransform_get_String")]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string GetStringX86(IntPtr ptr);

			[DllImport("ABCpdf13-64.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "NTransform_get_String")]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string GetStringX64(IntPtr ptr);

			/// <summary>
			/// CharSet.Unicode sends the string as UTF-16. The pointer stays valid only for the
			/// call, so native code must copy what it keeps.
			/// </summary>
			[DllImport("ABCpdf13-32.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "NTransform_put_String")]
			public static extern void SetStringX86(IntPtr ptr, string value);

			[DllImport("ABCpdf13-64.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "NTransform_put_String")]
			public static extern void SetStringX64(IntPtr ptr, string value);

			[DllImport("ABCpdf13-32.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "NTransform_GetTransform")]
			public static extern void GetTransformX86(IntPtr ptr, ref double m11, ref double m12, ref double m21, ref double m22, ref double x, ref double y);

			[DllImport("ABCpdf13-64.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "NTransform_GetTransform")]
			public static extern void GetTransformX64(IntPtr ptr, ref double m11, ref double m12, ref double m21, ref double m22, ref double x, ref double y);

			[DllImport("ABCpdf13-32.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "NTransform_SetTransform")]
			public static extern void SetTransformX86(IntPtr ptr, double m11, double m12, double m21, double m22, double x, double y);

			[DllImport("ABCpdf13-64.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "NTransform_SetTransform")]
			public static extern void SetTransformX64(IntPtr ptr, double m11, double m12, double m21, double m22, double x, double y);

			/// <summary>
			/// Declared twice for the same entry point. This form writes the second element into a
			/// ref double, while the IntPtr form lets a null pointer stand in for it.
			/// </summary>
			[DllImport("ABCpdf13-32.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "NTransform_GetElement")]
			public static extern double GetElementX86(IntPtr ptr, int sourceIndex, int destIndex, int sourceIndex2, int destIndex2, ref double value2);

			[DllImport("ABCpdf13-64.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "NTransform_GetElement")]
			public static extern double GetElementX64(IntPtr ptr, int sourceIndex, int destIndex, int sourceIndex2, int destIndex2, ref double value2);

			[DllImport("ABCpdf13-32.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "NTransform_GetElement")]
			public static extern double GetElementX86(IntPtr ptr, int sourceIndex, int destIndex, int sourceIndex2, int destIndex2, IntPtr value2);

			[DllImport("ABCpdf13-64.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "NTransform_GetElement")]
			public static extern double GetElementX64(IntPtr ptr, int sourceIndex, int destIndex, int sourceIndex2, int destIndex2, IntPtr value2);

			[DllImport("ABCpdf13-32.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "NTransform_Reset")]
			public static extern void ResetX86(IntPtr ptr);

			[DllImport("ABCpdf13-64.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "NTransform_Reset")]
			public static extern void ResetX64(IntPtr ptr);

			[DllImport("ABCpdf13-32.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "NTransform_Invert")]
			public static extern void InvertX86(IntPtr ptr);

			[DllImport("ABCpdf13-64.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "NTransform_Invert")]
			public static extern void InvertX64(IntPtr ptr);

			[DllImport("ABCpdf13-32.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "NTransform_Translate")]
			public static extern void TranslateX86(IntPtr ptr, double x, double y);

			[DllImport("ABCpdf13-64.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "NTransform_Translate")]
			public static extern void TranslateX64(IntPtr ptr, double x, double y);

			[DllImport("ABCpdf13-32.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "NTransform_Rotate")]
			public static extern void RotateX86(IntPtr ptr, double degrees, double anchorX, double anchorY);

			[DllImport("ABCpdf13-64.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "NTransform_Rotate")]
			public static extern void RotateX64(IntPtr ptr, double degrees, double anchorX, double anchorY);

			[DllImport("ABCpdf13-32.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "NTransform_RotateRadians")]
			public static extern void RotateRadiansX86(IntPtr ptr, double radians, double anchorX, double anchorY);

			[DllImport("ABCpdf13-64.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "NTransform_RotateRadians")]
			public static extern void RotateRadiansX64(IntPtr ptr, double radians, double anchorX, double anchorY);

			[DllImport("ABCpdf13-32.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "NTransform_Magnify")]
			public static extern void MagnifyX86(IntPtr ptr, double scaleX, double scaleY, double anchorX, double anchorY);

			[DllImport("ABCpdf13-64.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "NTransform_Magnify")]
			public static extern void MagnifyX64(IntPtr ptr, double scaleX, double scaleY, double anchorX, double anchorY);

			[DllImport("ABCpdf13-32.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "NTransform_Skew")]
			public static extern void SkewX86(IntPtr ptr, double skewX, double skewY, double anchorX, double anchorY);

			[DllImport("ABCpdf13-64.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "NTransform_Skew")]
			public static extern void SkewX64(IntPtr ptr, double skewX, double skewY, double anchorX, double anchorY);
		}
	}


}
