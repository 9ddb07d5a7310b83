/*
 * Wraps a native color object, held as a raw pointer, in a value type whose members forward each
 * call to an exported function of a native library. Every member checks Product.Uses32Bit and
 * calls either the 32-bit or the 64-bit import of the same entry point, so one managed build
 * serves both process widths. New and Clone create the native object and register its address
 * through ManagedInvoke.AddRef, and Delete frees the object and then calls ManagedInvoke.DecRef
 * with that address. The ==, Equals and GetHashCode members compare addresses, while ValueEquals,
 * Compare and GetValueHash leave the outcome to the native side.
 */
namespace WebAlvetor.ABCpdf14.Internal
{
	using System;
	using System.Diagnostics;
	using System.Runtime.InteropServices;
	using System.Runtime.CompilerServices;
	using System.Security;
	using System.Security.Permissions;

	using WebAlvetor.ABCpdf14;
	using WebAlvetor.ABCpdf14.Atoms;
	using WebAlvetor.ABCpdf14.Objects;

	using Microsoft.Win32.SafeHandles;

	[StructLayout(LayoutKind.Auto)]
	[SecuritySafeCritical]
	internal partial struct NColor : INOwnedPtr, INPtr
	{
		/// <summary>
		/// Address of the native color object, and zero for default(NColor). NColor is a struct, so
		/// every copy holds the same address. A setter called through one copy changes what all
		/// copies read, and Delete through any copy frees the object for every copy. The attribute
		/// hides the raw value from debugger variable views.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr ptr;

		/// <summary>
		/// Wraps a pointer just returned by NColor_New and passes it to ManagedInvoke.AddRef. New
		/// and Clone reach this constructor, and Delete makes the matching ManagedInvoke.DecRef
		/// call with the same address.
		/// </summary>
		private NColor(IntPtr psp)
		{
			ptr = psp;
			ManagedInvoke.AddRef(ptr);
		}

		/// <summary>
		/// Stores p exactly as given and makes no ManagedInvoke.AddRef call, unlike the private
		/// constructor. Passing IntPtr.Zero gives a value whose IsNull is true.
		/// </summary>
		internal NColor(bool ownPtr, IntPtr p)
		{
			ptr = p;
		}

		/// <summary>
		/// Creates a native color. NativeInvoke.NI runs first. NColor_New then receives
		/// ManagedInvoke.Data and IntPtr.Zero as its second argument, which is the slot that Clone
		/// fills with a source pointer. The result goes through the private constructor, so the new
		/// address is registered with ManagedInvoke.AddRef before it is returned.
		/// </summary>
		public static NColor New()
		{
			NativeInvoke.NI();
			return new NColor(Product.Uses32Bit ? NativeMethods.NColor_New32(ManagedInvoke.Data, IntPtr.Zero) : NativeMethods.NColor_New64(ManagedInvoke.Data, IntPtr.Zero));
		}

		/// <summary>
		/// Makes the same NativeInvoke.NI and NColor_New calls as New, but passes this color's own
		/// pointer as the second argument instead of IntPtr.Zero. The returned pointer is wrapped
		/// and registered through the private constructor, as in New. It has its own Delete, which
		/// is separate from the source's Delete.
		/// </summary>
		public NColor Clone()
		{
			NativeInvoke.NI();
			return new NColor(Product.Uses32Bit ? NativeMethods.NColor_New32(ManagedInvoke.Data, ptr) : NativeMethods.NColor_New64(ManagedInvoke.Data, ptr));
		}

		/// <summary>
		/// True only for a zero pointer, as in default(NColor) or a value built from IntPtr.Zero.
		/// Delete leaves ptr unchanged, so a deleted color still reports false here.
		/// </summary>
		public bool IsNull
		{
			get { return ptr == IntPtr.Zero; }
		}

		/// <summary>
		/// Formats the pointer through Utilities.GetAddressString. It identifies the native object,
		/// not the color the object holds.
		/// </summary>
		public string AddressString
		{
			get { return Utilities.GetAddressString(ptr); }
		}

		/// <summary>
		/// Gives code in the same assembly the raw pointer, for passing to native calls made
		/// outside this struct.
		/// </summary>
		internal IntPtr P
		{
			get { return ptr; }
		}

		/// <summary>
		/// Equality by identity. The result is true only when obj is a boxed NColor that holds the
		/// same address. Two native colors with equal content compare unequal here. Use ValueEquals
		/// to let the native side compare them.
		/// </summary>
		public override bool Equals(object obj)
		{
			return obj is NColor && this == (NColor)obj;
		}

		/// <summary>
		/// Hashes the address, which keeps the hash consistent with == and Equals. A distinct
		/// native object with matching content will usually hash differently. GetValueHash is the
		/// native alternative.
		/// </summary>
		public override int GetHashCode()
		{
			return ptr.GetHashCode();
		}

		/// <summary>
		/// Compares addresses only and makes no native call. For example, default(NColor) ==
		/// default(NColor) is true, because both sides hold zero.
		/// </summary>
		public static bool operator ==(NColor v0, NColor v1)
		{
			return v0.ptr == v1.ptr;
		}
		public static bool operator !=(NColor v0, NColor v1) { return !(v0 == v1); }
		/// <summary>
		/// Frees the native object through the import that matches the process width. It then calls
		/// ManagedInvoke.DecRef with the same address, which balances the AddRef made when New or
		/// Clone wrapped that address. ptr is not cleared, so IsNull stays false and every copy
		/// still holds the freed address. After this call, no other member may be used on this
		/// color or on any copy of it.
		/// </summary>
		public void Delete()
		{
            if (Product.Uses32Bit)
            {
                NativeMethods.NColor_Delete32(ptr);
            }
            else
            {
                NativeMethods.NColor_Delete64(ptr);
            }
            ManagedInvoke.DecRef(ptr);
		}
		/// <summary>
		/// Calls NColor_Compare with mode 1 and treats any non-zero result as equal. Unlike ==, the
		/// outcome is decided by the native function, not by the two addresses, so two separately
		/// created colors can still be reported equal.
		/// </summary>
		public bool ValueEquals(NColor other)
		{
            return (Product.Uses32Bit ? NativeMethods.NColor_Compare32(ptr, other.ptr, 1) : NativeMethods.NColor_Compare64(ptr, other.ptr, 1)) != 0;
		}
		/// <summary>
		/// Calls the same NColor_Compare as ValueEquals, but with mode 0, and returns the native
		/// int unchanged. The meaning of its sign and magnitude is set by the native function.
		/// </summary>
		public int Compare(NColor other)
		{
            if (Product.Uses32Bit)
            {
                return NativeMethods.NColor_Compare32(ptr, other.ptr, 0);
            }
            else
            {
                return NativeMethods.NColor_Compare64(ptr, other.ptr, 0);
            }
		}
		/// <summary>
		/// Returns the hash that the native side computes for this color. It is separate from
		/// GetHashCode, which hashes only the address. A dictionary keyed on NColor through Equals
		/// therefore groups colors by object, not by content.
		/// </summary>
		public int GetValueHash()
		{
            if (Product.Uses32Bit)
            {
                return NativeMethods.NColor_GetValueHash32(ptr);
            }
            else
            {
                return NativeMethods.NColor_GetValueHash64(ptr);
            }
		}
		/// <summary>
		/// The string is marshalled as UTF-16 because of CharSet.Unicode, and its parsing is done
		/// entirely by the engine.
		/// </summary>
		public string String
		{
			// The import's return is marked BStr. The interop marshaler copies the native BSTR
			// into a managed string and frees the BSTR, so callers receive an ordinary string they
			// do not need to release.
			get { return Product.Uses32Bit ? NativeMethods.NColor_get_String32(ptr) : NativeMethods.NColor_get_String64(ptr); }
			set
			{
				// NativeInvoke.NI runs before the native write, as in every setter here except
				// Alpha and AlphaD.
				NativeInvoke.NI();

                if (Product.Uses32Bit)
                {
                    NativeMethods.NColor_put_String32(ptr, value);
                }
                else
                {
                    NativeMethods.NColor_put_String64(ptr, value);
                }
			}
		}
		/// <summary>
		/// Reads and writes one integer channel of the native color. No range check happens in
		/// managed code, so any int, including a negative one, reaches NColor_put_Red unchanged.
		/// The getter makes no NativeInvoke.NI call.
		/// </summary>
		public int Red
		{
			get { return Product.Uses32Bit ? NativeMethods.NColor_get_Red32(ptr) : NativeMethods.NColor_get_Red64(ptr); }
			set
			{
				NativeInvoke.NI();

                if (Product.Uses32Bit)
                {
                    NativeMethods.NColor_put_Red32(ptr, value);
                }
                else
                {
                    NativeMethods.NColor_put_Red64(ptr, value);
                }
			}
		}
		/// <summary>
		/// Follows the same pattern as Red: a plain native getter, and a setter that calls
		/// NativeInvoke.NI before NColor_put_Green. Any int is passed through unchecked.
		/// </summary>
		public int Green
		{
			get { return Product.Uses32Bit ? NativeMethods.NColor_get_Green32(ptr) : NativeMethods.NColor_get_Green64(ptr); }
			set
			{
				NativeInvoke.NI();

                if (Product.Uses32Bit)
                {
                    NativeMethods.NColor_put_Green32(ptr, value);
                }
                else
                {
                    NativeMethods.NColor_put_Green64(ptr, value);
                }
			}
		}
		/// <summary>
		/// Follows the same pattern as Red, through NColor_get_Blue and NColor_put_Blue.
		/// </summary>
		public int Blue
		{
			get { return Product.Uses32Bit ? NativeMethods.NColor_get_Blue32(ptr) : NativeMethods.NColor_get_Blue64(ptr); }
			set
			{
				NativeInvoke.NI();

                if (Product.Uses32Bit)
                {
                    NativeMethods.NColor_put_Blue32(ptr, value);
                }
                else
                {
                    NativeMethods.NColor_put_Blue64(ptr, value);
                }
			}
		}
		/// <summary>
		/// Follows the same pattern as Red, through its own Gray entry points. How a write here
		/// affects the channels read later is decided by the native object.
		/// </summary>
		public int Gray
		{
			get { return Product.Uses32Bit ? NativeMethods.NColor_get_Gray32(ptr) : NativeMethods.NColor_get_Gray64(ptr); }
			set
			{
				NativeInvoke.NI();

                if (Product.Uses32Bit)
                {
                    NativeMethods.NColor_put_Gray32(ptr, value);
                }
                else
                {
                    NativeMethods.NColor_put_Gray64(ptr, value);
                }
			}
		}
		/// <summary>
		/// Follows the same pattern as Red, and Magenta, Yellow and Black below use it too. Each
		/// property has its own get and put entry points, and no value is converted in managed
		/// code.
		/// </summary>
		public int Cyan
		{
			get { return Product.Uses32Bit ? NativeMethods.NColor_get_Cyan32(ptr) : NativeMethods.NColor_get_Cyan64(ptr); }
			set
			{
				NativeInvoke.NI();

                if (Product.Uses32Bit)
                {
                    NativeMethods.NColor_put_Cyan32(ptr, value);
                }
                else
                {
                    NativeMethods.NColor_put_Cyan64(ptr, value);
                }
			}
		}
		/// <summary>
		/// Follows the same pattern as Cyan, through NColor_get_Magenta and NColor_put_Magenta.
		/// </summary>
		public int Magenta
		{
			get { return Product.Uses32Bit ? NativeMethods.NColor_get_Magenta32(ptr) : NativeMethods.NColor_get_Magenta64(ptr); }
			set
			{
				NativeInvoke.NI();

                if (Product.Uses32Bit)
                {
                    NativeMethods.NColor_put_Magenta32(ptr, value);
                }
                else
                {
                    NativeMethods.NColor_put_Magenta64(ptr, value);
                }
			}
		}
		/// <summary>
		/// Follows the same pattern as Cyan, through NColor_get_Yellow and NColor_put_Yellow.
		/// </summary>
		public int Yellow
		{
			get { return Product.Uses32Bit ? NativeMethods.NColor_get_Yellow32(ptr) : NativeMethods.NColor_get_Yellow64(ptr); }
			set
			{
				NativeInvoke.NI();

                if (Product.Uses32Bit)
                {
                    NativeMethods.NColor_put_Yellow32(ptr, value);
                }
                else
                {
                    NativeMethods.NColor_put_Yellow64(ptr, value);
                }
			}
		}
		/// <summary>
		/// Follows the same pattern as Cyan, through NColor_get_Black and NColor_put_Black.
		/// </summary>
		public int Black
		{
			get { return Product.Uses32Bit ? NativeMethods.NColor_get_Black32(ptr) : NativeMethods.NColor_get_Black64(ptr); }
			set
			{
				NativeInvoke.NI();

                if (Product.Uses32Bit)
                {
                    NativeMethods.NColor_put_Black32(ptr, value);
                }
                else
                {
                    NativeMethods.NColor_put_Black64(ptr, value);
                }
			}
		}
		/// <summary>
		/// Integer view of alpha. Unlike the channel and string setters, neither accessor calls
		/// NativeInvoke.NI, so a write goes straight to NColor_put_Alpha.
		/// </summary>
		public int Alpha
		{
			get
			{
                if (Product.Uses32Bit)
                {
                    return NativeMethods.NColor_get_Alpha32(ptr);
                }
                else
                {
                    return NativeMethods.NColor_get_Alpha64(ptr);
                }
			}
			set
			{
                if (Product.Uses32Bit)
                {
                    NativeMethods.NColor_put_Alpha32(ptr, value);
                }
                else
                {
                    NativeMethods.NColor_put_Alpha64(ptr, value);
                }
			}
		}
		/// <summary>
		/// Double view of alpha, read and written through NColor_get_AlphaD and NColor_put_AlphaD.
		/// No conversion happens in managed code. How this value relates to the integer Alpha is
		/// decided natively.
		/// </summary>
		public double AlphaD
		{
			get
			{
                if (Product.Uses32Bit)
                {
                    return NativeMethods.NColor_get_AlphaD32(ptr);
                }
                else
                {
                    return NativeMethods.NColor_get_AlphaD64(ptr);
                }
			}
			// Like the Alpha setter, this one writes without calling NativeInvoke.NI first.
			set
			{
                if (Product.Uses32Bit)
                {
                    NativeMethods.NColor_put_AlphaD32(ptr, value);
                }
                else
                {
                    NativeMethods.NColor_put_AlphaD64(ptr, value);
                }
			}
		}
		/// <summary>
		/// Marshalled like String. The getter copies and frees a returned BSTR, and the setter
		/// passes the value as a UTF-16 string because the imports use CharSet.Unicode.
		/// </summary>
		public string Name
		{
			get { return Product.Uses32Bit ? NativeMethods.NColor_get_Name32(ptr) : NativeMethods.NColor_get_Name64(ptr); }
			set
			{
				NativeInvoke.NI();

                if (Product.Uses32Bit)
                {
                    NativeMethods.NColor_put_Name32(ptr, value);
                }
                else
                {
                    NativeMethods.NColor_put_Name64(ptr, value);
                }
			}
		}
		/// <summary>
		/// An integer kept by the native object. The getter makes no NativeInvoke.NI call, and the
		/// setter calls it before the write. This struct does not check it against the index given
		/// to GetComponent or SetComponent.
		/// </summary>
		public int ComponentCount
		{
			get
			{
                if (Product.Uses32Bit)
                {
                    return NativeMethods.NColor_get_ComponentCount32(ptr);
                }
                else
                {
                    return NativeMethods.NColor_get_ComponentCount64(ptr);
                }
			}
			set
			{
				NativeInvoke.NI();

                if (Product.Uses32Bit)
                {
                    NativeMethods.NColor_put_ComponentCount32(ptr, value);
                }
                else
                {
                    NativeMethods.NColor_put_ComponentCount64(ptr, value);
                }
			}
		}
		/// <summary>
		/// Passes index straight to NColor_get_Component and returns the double. No bounds check
		/// happens in managed code. An index of -1, or one past ComponentCount, reaches the native
		/// side unchanged.
		/// </summary>
		public double GetComponent(int index)
		{
            if (Product.Uses32Bit)
            {
                return NativeMethods.NColor_get_Component32(ptr, index);
            }
            else
            {
                return NativeMethods.NColor_get_Component64(ptr, index);
            }
		}
		/// <summary>
		/// Writes through NColor_put_Component with index and value as given. Like the Alpha
		/// setters, it makes no NativeInvoke.NI call before the native write.
		/// </summary>
		public void SetComponent(int index, double value)
		{
            if (Product.Uses32Bit)
            {
                NativeMethods.NColor_put_Component32(ptr, index, value);
            }
            else
            {
                NativeMethods.NColor_put_Component64(ptr, index, value);
            }
		}
		/// <summary>
		/// Color space as a plain int, with no enum and no validation here. The getter reads it
		/// directly, and the setter calls NativeInvoke.NI before NColor_put_ColorSpace.
		/// </summary>
		public int ColorSpace
		{
			get
			{
                if (Product.Uses32Bit)
                {
                    return NativeMethods.NColor_get_ColorSpace32(ptr);
                }
                else
                {
                    return NativeMethods.NColor_get_ColorSpace64(ptr);
                }
			}
			set
			{
				NativeInvoke.NI();

                if (Product.Uses32Bit)
                {
                    NativeMethods.NColor_put_ColorSpace32(ptr, value);
                }
                else
                {
                    NativeMethods.NColor_put_ColorSpace64(ptr, value);
                }
			}
		}
		/// <summary>
		/// A static pass-through. color.ptr is the first native argument and other.ptr is the
		/// second, so swapping the arguments swaps the roles NColor_CopyColor gives them. Neither
		/// value is checked with IsNull first, and NativeInvoke.NI is not called.
		/// </summary>
		public static void CopyColor(NColor color, NColor other)
		{
            if (Product.Uses32Bit)
            {
                NativeMethods.NColor_CopyColor32(color.ptr, other.ptr);
            }
            else
            {
                NativeMethods.NColor_CopyColor64(color.ptr, other.ptr);
            }
		}
        /// <summary>
        /// Each export is imported twice under one EntryPoint, once from the 32-bit library and
        /// once from the 64-bit one. A DllImport library is loaded on its first call, so a process
        /// that only takes one branch of Product.Uses32Bit loads only that library.
        /// SuppressUnmanagedCodeSecurity skips the runtime's unmanaged-code permission stack walk
        /// on each call.
        /// </summary>
        [SuppressUnmanagedCodeSecurity]
        private static class NativeMethods
        {
            /// <summary>
            /// Every import uses Cdecl, so the caller pops the arguments. SetLastError = true makes
            /// the runtime save the native last-error value after each call for
            /// Marshal.GetLastWin32Error. ExactSpelling stops the runtime from also probing A- or
            /// W-suffixed names.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NColor_New", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr NColor_New32(IntPtr ptr, IntPtr other);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NColor_New", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr NColor_New64(IntPtr ptr, IntPtr other);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NColor_Delete", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void NColor_Delete32(IntPtr ptr);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NColor_Delete", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void NColor_Delete64(IntPtr ptr);
            /// <summary>
            /// mode selects the kind of comparison. Compare passes 0 and returns the result as is,
            /// while ValueEquals passes 1 and tests the result for non-zero.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NColor_Compare", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern int NColor_Compare32(IntPtr ptr, IntPtr other, int mode);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NColor_Compare", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern int NColor_Compare64(IntPtr ptr, IntPtr other, int mode);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NColor_GetValueHash", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern int NColor_GetValueHash32(IntPtr ptr);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NColor_GetValueHash", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern int NColor_GetValueHash64(IntPtr ptr);
            /// <summary>
            /// Because of the BStr return attribute, the marshaler takes ownership of the returned
            /// string and frees it after copying. The matching put imports below take a managed
            /// string marshalled as UTF-16.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NColor_get_String", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string NColor_get_String32(IntPtr ptr);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NColor_get_String", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string NColor_get_String64(IntPtr ptr);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NColor_put_String", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void NColor_put_String32(IntPtr ptr, string value);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NColor_put_String", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void NColor_put_String64(IntPtr ptr, string value);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NColor_get_Red", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern int NColor_get_Red32(IntPtr ptr);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NColor_get_Red", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern int NColor_get_Red64(IntPtr ptr);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NColor_put_Red", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void NColor_put_Red32(IntPtr ptr, int value);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NColor_put_Red", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void NColor_put_Red64(IntPtr ptr, int value);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NColor_get_Green", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern int NColor_get_Green32(IntPtr ptr);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NColor_get_Green", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern int NColor_get_Green64(IntPtr ptr);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NColor_put_Green", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void NColor_put_Green32(IntPtr ptr, int value);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NColor_put_Green", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void NColor_put_Green64(IntPtr ptr, int value);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NColor_get_Blue", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern int NColor_get_Blue32(IntPtr ptr);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NColor_get_Blue", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern int NColor_get_Blue64(IntPtr ptr);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NColor_put_Blue", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void NColor_put_Blue32(IntPtr ptr, int value);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NColor_put_Blue", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void NColor_put_Blue64(IntPtr ptr, int value);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NColor_get_Gray", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern int NColor_get_Gray32(IntPtr ptr);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NColor_get_Gray", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern int NColor_get_Gray64(IntPtr ptr);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NColor_put_Gray", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void NColor_put_Gray32(IntPtr ptr, int value);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NColor_put_Gray", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void NColor_put_Gray64(IntPtr ptr, int value);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NColor_get_Cyan", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern int NColor_get_Cyan32(IntPtr ptr);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NColor_get_Cyan", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern int NColor_get_Cyan64(IntPtr ptr);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NColor_put_Cyan", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void NColor_put_Cyan32(IntPtr ptr, int value);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NColor_put_Cyan", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void NColor_put_Cyan64(IntPtr ptr, int value);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NColor_get_Magenta", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern int NColor_get_Magenta32(IntPtr ptr);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NColor_get_Magenta", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern int NColor_get_Magenta64(IntPtr ptr);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NColor_put_Magenta", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void NColor_put_Magenta32(IntPtr ptr, int value);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NColor_put_Magenta", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void NColor_put_Magenta64(IntPtr ptr, int value);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NColor_get_Yellow", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern int NColor_get_Yellow32(IntPtr ptr);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NColor_get_Yellow", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern int NColor_get_Yellow64(IntPtr ptr);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NColor_put_Yellow", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void NColor_put_Yellow32(IntPtr ptr, int value);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NColor_put_Yellow", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void NColor_put_Yellow64(IntPtr ptr, int value);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NColor_get_Black", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern int NColor_get_Black32(IntPtr ptr);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NColor_get_Black", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern int NColor_get_Black64(IntPtr ptr);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NColor_put_Black", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void NColor_put_Black32(IntPtr ptr, int value);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NColor_put_Black", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void NColor_put_Black64(IntPtr ptr, int value);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NColor_get_Alpha", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern int NColor_get_Alpha32(IntPtr ptr);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NColor_get_Alpha", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern int NColor_get_Alpha64(IntPtr ptr);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NColor_put_Alpha", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void NColor_put_Alpha32(IntPtr ptr, int value);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NColor_put_Alpha", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void NColor_put_Alpha64(IntPtr ptr, int value);
            /// <summary>
            /// Alpha is also exchanged as a double, through this getter and the put_AlphaD pair
            /// further down, separately from the int Alpha imports.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NColor_get_AlphaD", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern double NColor_get_AlphaD32(IntPtr ptr);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NColor_get_AlphaD", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern double NColor_get_AlphaD64(IntPtr ptr);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NColor_get_Name", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string NColor_get_Name32(IntPtr ptr);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NColor_get_Name", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string NColor_get_Name64(IntPtr ptr);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NColor_put_Name", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void NColor_put_Name32(IntPtr ptr, string value);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NColor_put_Name", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void NColor_put_Name64(IntPtr ptr, string value);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NColor_put_AlphaD", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void NColor_put_AlphaD32(IntPtr ptr, double value);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NColor_put_AlphaD", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void NColor_put_AlphaD64(IntPtr ptr, double value);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NColor_get_ComponentCount", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern int NColor_get_ComponentCount32(IntPtr ptr);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NColor_get_ComponentCount", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern int NColor_get_ComponentCount64(IntPtr ptr);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NColor_put_ComponentCount", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void NColor_put_ComponentCount32(IntPtr ptr, int value);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NColor_put_ComponentCount", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void NColor_put_ComponentCount64(IntPtr ptr, int value);
            /// <summary>
            /// index is an int, and the result is a double, unlike the int getters for the named
            /// channels.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NColor_get_Component", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern double NColor_get_Component32(IntPtr ptr, int index);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NColor_get_Component", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern double NColor_get_Component64(IntPtr ptr, int index);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NColor_put_Component", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void NColor_put_Component32(IntPtr ptr, int index, double value);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NColor_put_Component", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void NColor_put_Component64(IntPtr ptr, int index, double value);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NColor_get_ColorSpace", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern int NColor_get_ColorSpace32(IntPtr ptr);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NColor_get_ColorSpace", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern int NColor_get_ColorSpace64(IntPtr ptr);
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NColor_put_ColorSpace", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void NColor_put_ColorSpace32(IntPtr ptr, int value);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NColor_put_ColorSpace", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void NColor_put_ColorSpace64(IntPtr ptr, int value);
            /// <summary>
            /// Takes two pointers and returns nothing. CopyColor supplies them in the order of its
            /// own parameters.
            /// </summary>
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NColor_CopyColor", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void NColor_CopyColor32(IntPtr ptr, IntPtr other);
            [DllImport("ABCpdf14-64.dll", EntryPoint = "NColor_CopyColor", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void NColor_CopyColor64(IntPtr ptr, IntPtr other);
        }
	}
}
