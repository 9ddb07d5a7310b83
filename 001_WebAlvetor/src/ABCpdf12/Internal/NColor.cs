/*
 * Wraps a single native color object, held as a raw pointer, and forwards every read, write,
 * comparison and lifetime call to the unmanaged library. Each operation is declared twice, once
 * per DLL bitness, and each call picks one at run time from Product.Uses32Bit. New and Clone
 * create native objects through the private constructor, which registers the pointer with
 * ManagedInvoke.AddRef; Delete frees the native object and then calls ManagedInvoke.DecRef on the
 * same address. The == operator, Equals and GetHashCode compare pointer identity only.
 * ValueEquals, Compare and GetValueHash ask the native side to compare or hash the colour values.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;

namespace WebAlvetor.ABCpdf12.Internal
{
	/// <summary>
	/// LayoutKind.Auto lets the runtime arrange fields freely, which works here because the struct
	/// is never passed by value to native code; only its ptr field crosses the boundary.
	/// </summary>
	[SecuritySafeCritical]
	[StructLayout(LayoutKind.Auto)]
	internal struct NColor : INOwnedPtr, INPtr
	{
		/// <summary>
		/// SuppressUnmanagedCodeSecurity skips the per-call security stack walk on these P/Invoke
		/// calls. Every entry point appears twice with the same EntryPoint name, one bound to the
		/// 32-bit DLL and one to the 64-bit DLL. P/Invoke loads a DLL only at the first call into
		/// it, so only the DLL for the branch actually taken is loaded.
		/// </summary>
		[SuppressUnmanagedCodeSecurity]
		private static class NativeMethods
		{
			/// <summary>
			/// The second argument is the colour to copy from. New passes IntPtr.Zero for a fresh
			/// colour, and Clone passes the current ptr.
			/// </summary>
			[DllImport("ABCpdf12-32.dll", EntryPoint = "NColor_New", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern IntPtr New32(IntPtr data, IntPtr source);

			[DllImport("ABCpdf12-64.dll", EntryPoint = "NColor_New", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern IntPtr New64(IntPtr data, IntPtr source);

			[DllImport("ABCpdf12-32.dll", EntryPoint = "NColor_Delete", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern void Delete32(IntPtr color);

			[DllImport("ABCpdf12-64.dll", EntryPoint = "NColor_Delete", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern void Delete64(IntPtr color);

			/// <summary>
			/// equalsOnly selects the mode. ValueEquals passes 1 and treats any nonzero result as
			/// equal. Compare passes 0 and returns the native result unchanged.
			/// </summary>
			[DllImport("ABCpdf12-32.dll", EntryPoint = "NColor_Compare", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern int Compare32(IntPtr color, IntPtr other, int equalsOnly);

			[DllImport("ABCpdf12-64.dll", EntryPoint = "NColor_Compare", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern int Compare64(IntPtr color, IntPtr other, int equalsOnly);

			[DllImport("ABCpdf12-32.dll", EntryPoint = "NColor_GetValueHash", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern int GetValueHash32(IntPtr color);

			[DllImport("ABCpdf12-64.dll", EntryPoint = "NColor_GetValueHash", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern int GetValueHash64(IntPtr color);

			/// <summary>
			/// With a BStr return, the marshaler builds the managed string from the returned BSTR
			/// and then frees that native BSTR, so the caller gets an ordinary string and must not
			/// free anything.
			/// </summary>
			[DllImport("ABCpdf12-32.dll", EntryPoint = "NColor_get_String", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string GetString32(IntPtr color);

			[DllImport("ABCpdf12-64.dll", EntryPoint = "NColor_get_String", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string GetString64(IntPtr color);

			/// <summary>
			/// CharSet.Unicode marshals the managed string as UTF-16, matching the BStr strings
			/// this object returns.
			/// </summary>
			[DllImport("ABCpdf12-32.dll", EntryPoint = "NColor_put_String", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern void PutString32(IntPtr color, string value);

			[DllImport("ABCpdf12-64.dll", EntryPoint = "NColor_put_String", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern void PutString64(IntPtr color, string value);

			[DllImport("ABCpdf12-32.dll", EntryPoint = "NColor_get_Red", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern int GetRed32(IntPtr color);

			[DllImport("ABCpdf12-64.dll", EntryPoint = "NColor_get_Red", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern int GetRed64(IntPtr color);

			[DllImport("ABCpdf12-32.dll", EntryPoint = "NColor_put_Red", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern void PutRed32(IntPtr color, int value);

			[DllImport("ABCpdf12-64.dll", EntryPoint = "NColor_put_Red", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern void PutRed64(IntPtr color, int value);

			[DllImport("ABCpdf12-32.dll", EntryPoint = "NColor_get_Green", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern int GetGreen32(IntPtr color);

			[DllImport("ABCpdf12-64.dll", EntryPoint = "NColor_get_Green", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern int GetGreen64(IntPtr color);

			[DllImport("ABCpdf12-32.dll", EntryPoint = "NColor_put_Green", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern void PutGreen32(IntPtr color, int value);

			[DllImport("ABCpdf12-64.dll", EntryPoint = "NColor_put_Green", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern void PutGreen64(IntPtr color, int value);

			[DllImport("ABCpdf12-32.dll", EntryPoint = "NColor_get_Blue", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern int GetBlue32(IntPtr color);

			[DllImport("ABCpdf12-64.dll", EntryPoint = "NColor_get_Blue", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern int GetBlue64(IntPtr color);

			[DllImport("ABCpdf12-32.dll", EntryPoint = "NColor_put_Blue", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern void PutBlue32(IntPtr color, int value);

			[DllImport("ABCpdf12-64.dll", EntryPoint = "NColor_put_Blue", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern void PutBlue64(IntPtr color, int value);

			[DllImport("ABCpdf12-32.dll", EntryPoint = "NColor_get_Gray", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern int GetGray32(IntPtr color);

			[DllImport("ABCpdf12-64.dll", EntryPoint = "NColor_get_Gray", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern int GetGray64(IntPtr color);

			[DllImport("ABCpdf12-32.dll", EntryPoint = "NColor_put_Gray", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern void PutGray32(IntPtr color, int value);

			[DllImport("ABCpdf12-64.dll", EntryPoint = "NColor_put_Gray", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern void PutGray64(IntPtr color, int value);

			[DllImport("ABCpdf12-32.dll", EntryPoint = "NColor_get_Cyan", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern int GetCyan32(IntPtr color);

			[DllImport("ABCpdf12-64.dll", EntryPoint = "NColor_get_Cyan", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern int GetCyan64(IntPtr color);

			[DllImport("ABCpdf12-32.dll", EntryPoint = "NColor_put_Cyan", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern void PutCyan32(IntPtr color, int value);

			[DllImport("ABCpdf12-64.dll", EntryPoint = "NColor_put_Cyan", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern void PutCyan64(IntPtr color, int value);

			[DllImport("ABCpdf12-32.dll", EntryPoint = "NColor_get_Magenta", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern int GetMagenta32(IntPtr color);

			[DllImport("ABCpdf12-64.dll", EntryPoint = "NColor_get_Magenta", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern int GetMagenta64(IntPtr color);

			[DllImport("ABCpdf12-32.dll", EntryPoint = "NColor_put_Magenta", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern void PutMagenta32(IntPtr color, int value);

			[DllImport("ABCpdf12-64.dll", EntryPoint = "NColor_put_Magenta", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern void PutMagenta64(IntPtr color, int value);

			[DllImport("ABCpdf12-32.dll", EntryPoint = "NColor_get_Yellow", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern int GetYellow32(IntPtr color);

			[DllImport("ABCpdf12-64.dll", EntryPoint = "NColor_get_Yellow", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern int GetYellow64(IntPtr color);

			[DllImport("ABCpdf12-32.dll", EntryPoint = "NColor_put_Yellow", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern void PutYellow32(IntPtr color, int value);

			[DllImport("ABCpdf12-64.dll", EntryPoint = "NColor_put_Yellow", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern void PutYellow64(IntPtr color, int value);

			[DllImport("ABCpdf12-32.dll", EntryPoint = "NColor_get_Black", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern int GetBlack32(IntPtr color);

			[DllImport("ABCpdf12-64.dll", EntryPoint = "NColor_get_Black", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern int GetBlack64(IntPtr color);

			[DllImport("ABCpdf12-32.dll", EntryPoint = "NColor_put_Black", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern void PutBlack32(IntPtr color, int value);

			[DllImport("ABCpdf12-64.dll", EntryPoint = "NColor_put_Black", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern void PutBlack64(IntPtr color, int value);

			[DllImport("ABCpdf12-32.dll", EntryPoint = "NColor_get_Alpha", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern int GetAlpha32(IntPtr color);

			[DllImport("ABCpdf12-64.dll", EntryPoint = "NColor_get_Alpha", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern int GetAlpha64(IntPtr color);

			[DllImport("ABCpdf12-32.dll", EntryPoint = "NColor_put_Alpha", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern void PutAlpha32(IntPtr color, int value);

			[DllImport("ABCpdf12-64.dll", EntryPoint = "NColor_put_Alpha", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern void PutAlpha64(IntPtr color, int value);

			/// <summary>
			/// Alpha has two entry points, an int pair and a double pair (AlphaD). Both read and
			/// write through the same ptr.
			/// </summary>
			[DllImport("ABCpdf12-32.dll", EntryPoint = "NColor_get_AlphaD", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern double GetAlphaD32(IntPtr color);

			[DllImport("ABCpdf12-64.dll", EntryPoint = "NColor_get_AlphaD", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern double GetAlphaD64(IntPtr color);

			/// <summary>
			/// Name uses the same BStr return and Unicode argument marshalling as String.
			/// </summary>
			[DllImport("ABCpdf12-32.dll", EntryPoint = "NColor_get_Name", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string GetName32(IntPtr color);

			[DllImport("ABCpdf12-64.dll", EntryPoint = "NColor_get_Name", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string GetName64(IntPtr color);

			[DllImport("ABCpdf12-32.dll", EntryPoint = "NColor_put_Name", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern void PutName32(IntPtr color, string value);

			[DllImport("ABCpdf12-64.dll", EntryPoint = "NColor_put_Name", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern void PutName64(IntPtr color, string value);

			[DllImport("ABCpdf12-32.dll", EntryPoint = "NColor_put_AlphaD", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern void PutAlphaD32(IntPtr color, double value);

			[DllImport("ABCpdf12-64.dll", EntryPoint = "NColor_put_AlphaD", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern void PutAlphaD64(IntPtr color, double value);

			/// <summary>
			/// ComponentCount sits next to the indexed Component accessors. The index passed to
			/// those is not checked against the count on the managed side.
			/// </summary>
			[DllImport("ABCpdf12-32.dll", EntryPoint = "NColor_get_ComponentCount", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern int GetComponentCount32(IntPtr color);

			[DllImport("ABCpdf12-64.dll", EntryPoint = "NColor_get_ComponentCount", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern int GetComponentCount64(IntPtr color);

			[DllImport("ABCpdf12-32.dll", EntryPoint = "NColor_put_ComponentCount", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern void PutComponentCount32(IntPtr color, int value);

			[DllImport("ABCpdf12-64.dll", EntryPoint = "NColor_put_ComponentCount", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern void PutComponentCount64(IntPtr color, int value);

			[DllImport("ABCpdf12-32.dll", EntryPoint = "NColor_get_Component", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern double GetComponent32(IntPtr color, int index);

			[DllImport("ABCpdf12-64.dll", EntryPoint = "NColor_get_Component", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern double GetComponent64(IntPtr color, int index);

			[DllImport("ABCpdf12-32.dll", EntryPoint = "NColor_put_Component", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern void PutComponent32(IntPtr color, int index, double value);

			[DllImport("ABCpdf12-64.dll", EntryPoint = "NColor_put_Component", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern void PutComponent64(IntPtr color, int index, double value);

			/// <summary>
			/// The colour space is exchanged as a plain int code; no managed enum is applied here.
			/// </summary>
			[DllImport("ABCpdf12-32.dll", EntryPoint = "NColor_get_ColorSpace", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern int GetColorSpace32(IntPtr color);

			[DllImport("ABCpdf12-64.dll", EntryPoint = "NColor_get_ColorSpace", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern int GetColorSpace64(IntPtr color);

			[DllImport("ABCpdf12-32.dll", EntryPoint = "NColor_put_ColorSpace", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern void PutColorSpace32(IntPtr color, int value);

			[DllImport("ABCpdf12-64.dll", EntryPoint = "NColor_put_ColorSpace", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern void PutColorSpace64(IntPtr color, int value);

			/// <summary>
			/// The first argument is the destination and the second is the source. CopyColor passes
			/// them in that order.
			/// </summary>
			[DllImport("ABCpdf12-32.dll", EntryPoint = "NColor_CopyColor", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern void CopyColor32(IntPtr color, IntPtr from);

			[DllImport("ABCpdf12-64.dll", EntryPoint = "NColor_CopyColor", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern void CopyColor64(IntPtr color, IntPtr from);
		}

		/// <summary>
		/// The only state in the struct. Copies of an NColor share the same native object, and
		/// default(NColor) holds IntPtr.Zero.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr ptr;

		/// <summary>
		/// Exposes the raw address to other interop code without touching any reference
		/// bookkeeping.
		/// </summary>
		internal IntPtr P
		{
			get
			{
				return ptr;
			}
		}

		/// <summary>
		/// Reports only whether the stored address is zero. It does not track whether Delete has
		/// already been called on this or another copy.
		/// </summary>
		public bool IsNull
		{
			get
			{
				return ptr == IntPtr.Zero;
			}
		}

		/// <summary>
		/// Formatting is left to Utilities.GetAddressString, so the text form of the pointer is
		/// defined there.
		/// </summary>
		public string AddressString
		{
			get
			{
				return Utilities.GetAddressString(ptr);
			}
		}

		/// <summary>
		/// Used by New and Clone for pointers freshly returned from NColor_New. Each such pointer
		/// is passed to ManagedInvoke.AddRef, and Delete later balances that with DecRef.
		/// </summary>
		private NColor(IntPtr pPtr)
		{
			ptr = pPtr;
			// Runs after ptr is assigned, so AddRef receives the same address that Delete will
			// later pass to DecRef.
			ManagedInvoke.AddRef(ptr);
		}

		/// <summary>
		/// The bool value is never read; it only gives this overload a different signature from the
		/// private one. Unlike that constructor, it wraps the pointer without calling
		/// ManagedInvoke.AddRef.
		/// </summary>
		internal NColor(bool unused, IntPtr pPtr)
		{
			ptr = pPtr;
		}

		/// <summary>
		/// Returns false for null and for any object that is not a boxed NColor. Otherwise it
		/// defers to ==, so two wrappers around different native objects holding the same colour
		/// are not equal here; ValueEquals compares values.
		/// </summary>
		public override bool Equals(object other)
		{
			return other is NColor && this == (NColor) other;
		}

		/// <summary>
		/// Hashes the address, which keeps it consistent with == and Equals. Use GetValueHash for a
		/// hash of the colour value.
		/// </summary>
		public override int GetHashCode()
		{
			return ptr.GetHashCode();
		}

		/// <summary>
		/// Compares addresses only. Two default instances are equal because both hold IntPtr.Zero.
		/// </summary>
		public static bool operator ==(NColor left, NColor right)
		{
			return left.ptr == right.ptr;
		}

		public static bool operator !=(NColor left, NColor right)
		{
			return !(left == right);
		}

		/// <summary>
		/// ManagedInvoke.Data is passed with a zero source, so the native side creates a new colour
		/// that is not copied from any existing one. The result goes through the AddRef
		/// constructor.
		/// </summary>
		public static NColor New()
		{
			return new NColor(Product.Uses32Bit ? NativeMethods.New32(ManagedInvoke.Data, IntPtr.Zero) : NativeMethods.New64(ManagedInvoke.Data, IntPtr.Zero));
		}

		/// <summary>
		/// Passes the current ptr as the source to NColor_New, creating a separate native object
		/// through the same path as New. The original stays owned by its own wrapper and must still
		/// be deleted on its own.
		/// </summary>
		public NColor Clone()
		{
			return new NColor(Product.Uses32Bit ? NativeMethods.New32(ManagedInvoke.Data, ptr) : NativeMethods.New64(ManagedInvoke.Data, ptr));
		}

		/// <summary>
		/// Releases the native object and then calls DecRef, in that order, on the same address.
		/// ptr is left unchanged, so this struct and any copies still hold the old address
		/// afterwards.
		/// </summary>
		public void Delete()
		{
			// The branch must match the one used when the object was created, so that Delete is
			// called in the same DLL that allocated it.
			if (Product.Uses32Bit)
			{
				NativeMethods.Delete32(ptr);
			}
			else
			{
				NativeMethods.Delete64(ptr);
			}
			// Balances the AddRef done in the private constructor. Wrappers built with the
			// bool-flag constructor never had that AddRef.
			ManagedInvoke.DecRef(ptr);
		}

		/// <summary>
		/// Calls the native compare with equalsOnly set to 1. Any nonzero result becomes true; for
		/// example, a native result of 1 gives true and 0 gives false.
		/// </summary>
		public bool ValueEquals(NColor val)
		{
			return (Product.Uses32Bit ? NativeMethods.Compare32(ptr, val.ptr, 1) : NativeMethods.Compare64(ptr, val.ptr, 1)) != 0;
		}

		/// <summary>
		/// Calls the native compare with equalsOnly set to 0 and returns its int result unchanged.
		/// What the sign or size of that result means is decided by the native code.
		/// </summary>
		public int Compare(NColor val)
		{
			return Product.Uses32Bit ? NativeMethods.Compare32(ptr, val.ptr, 0) : NativeMethods.Compare64(ptr, val.ptr, 0);
		}

		/// <summary>
		/// Hashes the colour value rather than the address. It pairs with ValueEquals, just as
		/// GetHashCode pairs with ==.
		/// </summary>
		public int GetValueHash()
		{
			return Product.Uses32Bit ? NativeMethods.GetValueHash32(ptr) : NativeMethods.GetValueHash64(ptr);
		}

		/// <summary>
		/// Reads and writes the colour's text form through the native object; any parsing or
		/// formatting happens on the native side.
		/// </summary>
		public string String
		{
			get
			{
				return Product.Uses32Bit ? NativeMethods.GetString32(ptr) : NativeMethods.GetString64(ptr);
			}
			set
			{
				if (Product.Uses32Bit)
				{
					NativeMethods.PutString32(ptr, value);
				}
				else
				{
					NativeMethods.PutString64(ptr, value);
				}
			}
		}

		/// <summary>
		/// Every channel property follows this pattern. Each get or set checks Product.Uses32Bit
		/// and makes one native call. Nothing is cached in the struct, so each read reflects the
		/// native object's current state.
		/// </summary>
		public int Red
		{
			get
			{
				return Product.Uses32Bit ? NativeMethods.GetRed32(ptr) : NativeMethods.GetRed64(ptr);
			}
			set
			{
				if (Product.Uses32Bit)
				{
					NativeMethods.PutRed32(ptr, value);
				}
				else
				{
					NativeMethods.PutRed64(ptr, value);
				}
			}
		}

		public int Green
		{
			get
			{
				return Product.Uses32Bit ? NativeMethods.GetGreen32(ptr) : NativeMethods.GetGreen64(ptr);
			}
			set
			{
				if (Product.Uses32Bit)
				{
					NativeMethods.PutGreen32(ptr, value);
				}
				else
				{
					NativeMethods.PutGreen64(ptr, value);
				}
			}
		}

		public int Blue
		{
			get
			{
				return Product.Uses32Bit ? NativeMethods.GetBlue32(ptr) : NativeMethods.GetBlue64(ptr);
			}
			set
			{
				if(Product.Uses32Bit)
				{
					NativeMethods.PutBlue32(ptr, value);
				}
				else
				{
					NativeMethods.PutBlue64(ptr, value);
				}
			}
		}

		/// <summary>
		/// A single int accessor alongside the RGB and CMYK channels; any conversion between them
		/// is done on the native side.
		/// </summary>
		public int Gray
		{
			get
			{
				return Product.Uses32Bit ? NativeMethods.GetGray32(ptr) : NativeMethods.GetGray64(ptr);
			}
			set
			{
				if(Product.Uses32Bit)
				{
					NativeMethods.PutGray32(ptr, value);
				}
				else
				{
					NativeMethods.PutGray64(ptr, value);
				}
			}
		}

		/// <summary>
		/// Cyan, Magenta, Yellow and Black each have their own get and put entry points and are
		/// handled on their own, like the RGB channels.
		/// </summary>
		public int Cyan
		{
			get
			{
				return Product.Uses32Bit ? NativeMethods.GetCyan32(ptr) : NativeMethods.GetCyan64(ptr);
			}
			set
			{
				if(Product.Uses32Bit)
				{
					NativeMethods.PutCyan32(ptr, value);
				}
				else
				{
					NativeMethods.PutCyan64(ptr, value);
				}
			}
		}

		public int Magenta
		{
			get
			{
				return Product.Uses32Bit ? NativeMethods.GetMagenta32(ptr) : NativeMethods.GetMagenta64(ptr);
			}
			set
			{
				if(Product.Uses32Bit)
				{
					NativeMethods.PutMagenta32(ptr, value);
				}
				else
				{
					NativeMethods.PutMagenta64(ptr, value);
				}
			}
		}

		public int Yellow
		{
			get
			{
				return Product.Uses32Bit ? NativeMethods.GetYellow32(ptr) : NativeMethods.GetYellow64(ptr);
			}
			set
			{
				if(Product.Uses32Bit)
				{
					NativeMethods.PutYellow32(ptr, value);
				}
				else
				{
					NativeMethods.PutYellow64(ptr, value);
				}
			}
		}

		public int Black
		{
			get
			{
				return Product.Uses32Bit ? NativeMethods.GetBlack32(ptr) : NativeMethods.GetBlack64(ptr);
			}
			set
			{
				if(Product.Uses32Bit)
				{
					NativeMethods.PutBlack32(ptr, value);
				}
				else
				{
					NativeMethods.PutBlack64(ptr, value);
				}
			}
		}

		/// <summary>
		/// Integer form of alpha. AlphaD below reads and writes the same object through separate
		/// double-typed entry points.
		/// </summary>
		public int Alpha
		{
			get
			{
				return Product.Uses32Bit ? NativeMethods.GetAlpha32(ptr) : NativeMethods.GetAlpha64(ptr);
			}
			set
			{
				if(Product.Uses32Bit)
				{
					NativeMethods.PutAlpha32(ptr, value);
				}
				else
				{
					NativeMethods.PutAlpha64(ptr, value);
				}
			}
		}

		/// <summary>
		/// Double form of alpha, exchanged as a double both ways with no managed conversion or
		/// range check.
		/// </summary>
		public double AlphaD
		{
			get
			{
				return Product.Uses32Bit ? NativeMethods.GetAlphaD32(ptr) : NativeMethods.GetAlphaD64(ptr);
			}
			set
			{
				if(Product.Uses32Bit)
				{
					NativeMethods.PutAlphaD32(ptr, value);
				}
				else
				{
					NativeMethods.PutAlphaD64(ptr, value);
				}
			}
		}

		/// <summary>
		/// Get returns a managed string from a BStr; set passes the value as a Unicode string.
		/// </summary>
		public string Name
		{
			get
			{
				return Product.Uses32Bit ? NativeMethods.GetName32(ptr) : NativeMethods.GetName64(ptr);
			}
			set
			{
				if(Product.Uses32Bit)
				{
					NativeMethods.PutName32(ptr, value);
				}
				else
				{
					NativeMethods.PutName64(ptr, value);
				}
			}
		}

		/// <summary>
		/// Passed through unchanged in both directions. No managed code here checks the value or
		/// ties it to the indexed component accessors.
		/// </summary>
		public int ComponentCount
		{
			get
			{
				return Product.Uses32Bit ? NativeMethods.GetComponentCount32(ptr) : NativeMethods.GetComponentCount64(ptr);
			}
			set
			{
				if(Product.Uses32Bit)
				{
					NativeMethods.PutComponentCount32(ptr, value);
				}
				else
				{
					NativeMethods.PutComponentCount64(ptr, value);
				}
			}
		}

		/// <summary>
		/// iCmp goes straight to the native call. Any range rule for the index, for example against
		/// ComponentCount, is enforced only by the native side.
		/// </summary>
		public double GetComponent(int iCmp)
		{
			return Product.Uses32Bit ? NativeMethods.GetComponent32(ptr, iCmp) : NativeMethods.GetComponent64(ptr, iCmp);
		}

		/// <summary>
		/// Writes one component as a double. Like GetComponent, the index is not checked against
		/// ComponentCount before the call.
		/// </summary>
		public void SetComponent(int iCmp, double dV)
		{
			if(Product.Uses32Bit)
			{
				NativeMethods.PutComponent32(ptr, iCmp, dV);
			}
			else
			{
				NativeMethods.PutComponent64(ptr, iCmp, dV);
			}
		}

		/// <summary>
		/// Exposed as a raw int code. Values are passed through without validation in either
		/// direction.
		/// </summary>
		public int ColorSpace
		{
			get
			{
				return Product.Uses32Bit ? NativeMethods.GetColorSpace32(ptr) : NativeMethods.GetColorSpace64(ptr);
			}
			set
			{
				if(Product.Uses32Bit)
				{
					NativeMethods.PutColorSpace32(ptr, value);
				}
				else
				{
					NativeMethods.PutColorSpace64(ptr, value);
				}
			}
		}

		/// <summary>
		/// Static, with the destination first and the source second. Neither pointer is checked for
		/// zero here, and no reference bookkeeping changes, because only the colour data moves
		/// between two existing objects.
		/// </summary>
		public static void CopyColor(NColor color, NColor from)
		{
			if(Product.Uses32Bit)
			{
				NativeMethods.CopyColor32(color.ptr, from.ptr);
			}
			else
			{
				NativeMethods.CopyColor64(color.ptr, from.ptr);
			}
		}
	}
}
