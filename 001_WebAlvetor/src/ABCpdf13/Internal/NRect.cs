/*
 * Wraps a native rectangle object that lives in the ABCpdf13 native library behind a struct
 * holding one address, and forwards each operation to an exported NRect_ or NDRect_ function.
 * Every forwarding member checks Product.Uses32Bit and calls the matching import from either
 * ABCpdf13-32.dll or ABCpdf13-64.dll, so both bitness variants share one managed API. NRect's
 * side, size and String properties are write-only, while the nested D view wraps the same address
 * and reads as well as writes them. The private constructor registers the address with
 * ManagedInvoke.AddRef and Delete frees the native object and calls DecRef. Every copy of the
 * struct shares that one native object.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;
#pragma warning disable 1591
#pragma warning disable 618
namespace WebAlvetor.ABCpdf13.Internal {
	[StructLayout(LayoutKind.Auto)]
	[System.Security.SecuritySafeCritical]
	internal partial struct NRect : INOwnedPtr, INPtr {
		/// <summary>
		/// The only state in the struct: the address of the native rectangle, hidden from debugger
		/// variable windows. Copying an NRect copies just this address, so every copy reads and
		/// mutates the same native rectangle. A default NRect holds IntPtr.Zero.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private IntPtr ptr;
		/// <summary>
		/// Adopts an existing native pointer and records it with ManagedInvoke.AddRef. Delete later
		/// balances this with ManagedInvoke.DecRef on the same address.
		/// </summary>
		private NRect(IntPtr pointer) { ptr=pointer; ManagedInvoke.AddRef(this.ptr); }
		/// <summary>
		/// Stores p as given and, unlike the private constructor, does not call
		/// ManagedInvoke.AddRef. The ownPtr argument is never read; only the extra parameter tells
		/// this overload apart from the private one.
		/// </summary>
		internal NRect(bool ownPtr, IntPtr p) { ptr=p; }
		/// <summary>
		/// True only when the held address is IntPtr.Zero, as in default(NRect). Delete does not
		/// clear ptr, so a deleted handle still reports false here.
		/// </summary>
		public bool IsNull { get { return (ptr == IntPtr.Zero); } }
		/// <summary>
		/// Formats only the held address through Utilities.GetAddressString; it makes no native
		/// call and does not touch the rectangle's contents.
		/// </summary>
		public string AddressString { get { return Utilities.GetAddressString(ptr); } }
		/// <summary>
		/// Exposes the raw address to other code in the assembly that must pass this rectangle to
		/// native calls. Reading it changes no reference count.
		/// </summary>
		internal IntPtr P { get { return ptr; } }
		/// <summary>
		/// Identity equality. Two NRect values are equal only when they hold the same address. For
		/// example, two rectangles created separately and both given sides 0, 0, 100, 100 compare
		/// unequal here. ValueEquals asks the native side to compare their contents instead. A null
		/// or non-NRect argument fails the is test and gives false.
		/// </summary>
		public override bool Equals(object obj) { return obj is NRect && this==(NRect)obj; }
		/// <summary>
		/// Hashes the address, which keeps it consistent with Equals and ==, since both compare
		/// addresses only. Changing the native rectangle's sides does not change the hash, so an
		/// NRect used as a dictionary key stays findable.
		/// </summary>
		public override int GetHashCode() { return ptr.GetHashCode(); } 
		/// <summary>
		/// Compares the two address fields directly, with no native call. Two default values are
		/// equal because both hold IntPtr.Zero.
		/// </summary>
		public static bool operator ==(NRect v0, NRect v1) { return v0.ptr == v1.ptr; }
		[System.Security.SuppressUnmanagedCodeSecurity()]
		private static partial class NativeMethods {
			/// <summary>
			/// Each native export is imported twice, with the same EntryPoint and different DLL
			/// names, and callers pick one by Product.Uses32Bit. Because a DllImport library is
			/// loaded on the first call into it, the library for the other bitness is never loaded.
			/// </summary>
			[DllImport("ABCpdf13-32.dll", EntryPoint="NRect_New", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern IntPtr New32(IntPtr v0, IntPtr v1);
			/// <summary>
			/// ExactSpelling=true stops the runtime from probing A- or W-suffixed names, so the
			/// export must be named exactly NRect_New in both libraries.
			/// </summary>
			[DllImport("ABCpdf13-64.dll", EntryPoint="NRect_New", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern IntPtr New64(IntPtr v0, IntPtr v1);
		}
		/// <summary>
		/// Frees the native rectangle through NRect_Delete first, then calls ManagedInvoke.DecRef
		/// on the same address. ptr keeps its value afterwards, and every copy of this struct
		/// points to the same freed object. This instance, its copies and any D built from it must
		/// therefore not be used after Delete.
		/// </summary>
		public void Delete() { if (Product.Uses32Bit) NativeMethods.Delete32(ptr); else NativeMethods.Delete64(ptr); ManagedInvoke.DecRef(this.ptr); }
		[System.Security.SuppressUnmanagedCodeSecurity()]
		private static partial class NativeMethods {
			/// <summary>
			/// Cdecl means the caller removes the arguments from the stack. On 32-bit this must
			/// match how the native exports are built, or the stack becomes unbalanced after each
			/// call.
			/// </summary>
			[DllImport("ABCpdf13-32.dll", EntryPoint="NRect_Delete", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void Delete32(IntPtr rect);
			/// <summary>
			/// SetLastError=true makes the marshaller save the thread's last error right after the
			/// call, so Marshal.GetLastWin32Error can read it afterwards.
			/// </summary>
			[DllImport("ABCpdf13-64.dll", EntryPoint="NRect_Delete", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void Delete64(IntPtr rect);
		}
		/// <summary>
		/// Calls NRect_Compare in mode 1 and turns the int result into a bool. A native result of 0
		/// gives false and any other value, such as 1 or -1, gives true. Unlike Equals, this
		/// compares what the two native rectangles hold, not their addresses.
		/// </summary>
		public bool ValueEquals(NRect other) { int xr; xr = Product.Uses32Bit ? NativeMethods.Compare32(this.ptr, other.ptr, 1) : NativeMethods.Compare64(this.ptr, other.ptr, 1); return xr != 0; }
		/// <summary>
		/// Calls the same export in mode 0 and returns its int unchanged. The meaning of the
		/// result's sign and size is set by the native library, not by this wrapper.
		/// </summary>
		public int Compare(NRect other) { if (Product.Uses32Bit) return NativeMethods.Compare32(this.ptr, other.ptr, 0); return NativeMethods.Compare64(this.ptr, other.ptr, 0); }
		[System.Security.SuppressUnmanagedCodeSecurity()]
		private static partial class NativeMethods {
			/// <summary>
			/// The third argument selects the comparison mode; the wrappers in this struct pass
			/// only 0 and 1.
			/// </summary>
			[DllImport("ABCpdf13-32.dll", EntryPoint="NRect_Compare", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern int Compare32(IntPtr rect, IntPtr other, int mode);
			[DllImport("ABCpdf13-64.dll", EntryPoint="NRect_Compare", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern int Compare64(IntPtr rect, IntPtr other, int mode);
		}
		/// <summary>
		/// Write-only. NativeInvoke.NI() runs first, then the text goes to NRect_put_String as a
		/// UTF-16 string because of CharSet.Unicode. NRect has no getter for String; the
		/// BStr-returning imports below are the native read side.
		/// </summary>
		public string String { set { NativeInvoke.NI(); if (Product.Uses32Bit) NativeMethods.SetString32(ptr, value); else NativeMethods.SetString64(ptr, value); } }
		[System.Security.SuppressUnmanagedCodeSecurity()]
		private static partial class NativeMethods {
			/// <summary>
			/// With MarshalAs BStr on the return value, the marshaller turns the returned BSTR into
			/// a managed string and frees it with SysFreeString. The native function must therefore
			/// allocate the result as a BSTR.
			/// </summary>
			[DllImport("ABCpdf13-32.dll", EntryPoint="NRect_get_String", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] [return:MarshalAs(UnmanagedType.BStr)] public static extern string GetString32(IntPtr rect);
			[DllImport("ABCpdf13-64.dll", EntryPoint="NRect_get_String", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] [return:MarshalAs(UnmanagedType.BStr)] public static extern string GetString64(IntPtr rect);
			/// <summary>
			/// The string is passed as a null-terminated wide-character buffer that lives only for
			/// the duration of the call. The native side has to copy the text if it keeps it.
			/// </summary>
			[DllImport("ABCpdf13-32.dll", EntryPoint="NRect_put_String", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void SetString32(IntPtr rect, string value);
			[DllImport("ABCpdf13-64.dll", EntryPoint="NRect_put_String", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void SetString64(IntPtr rect, string value);
		}
		/// <summary>
		/// This setter and the five after it follow one pattern: NativeInvoke.NI(), then the put_
		/// export for the chosen bitness. None of them has a getter, so values are read through
		/// NRect.D. Each write acts on the state the previous write left, and the native library
		/// decides how a new value fits with the other sides.
		/// </summary>
		public double Top { set { NativeInvoke.NI(); if (Product.Uses32Bit) NativeMethods.SetTop32(ptr, value); else NativeMethods.SetTop64(ptr, value); } }
		public double Left { set { NativeInvoke.NI(); if (Product.Uses32Bit) NativeMethods.SetLeft32(ptr, value); else NativeMethods.SetLeft64(ptr, value); } }
		public double Bottom { set { NativeInvoke.NI(); if (Product.Uses32Bit) NativeMethods.SetBottom32(ptr, value); else NativeMethods.SetBottom64(ptr, value); } }
		public double Right { set { NativeInvoke.NI(); if (Product.Uses32Bit) NativeMethods.SetRight32(ptr, value); else NativeMethods.SetRight64(ptr, value); } }
		/// <summary>
		/// Width and Height are separate native properties, not computed here from the sides.
		/// Setting one is a single call to NRect_put_Width or NRect_put_Height.
		/// </summary>
		public double Width { set { NativeInvoke.NI(); if (Product.Uses32Bit) NativeMethods.SetWidth32(ptr, value); else NativeMethods.SetWidth64(ptr, value); } }
		public double Height { set { NativeInvoke.NI(); if (Product.Uses32Bit) NativeMethods.SetHeight32(ptr, value); else NativeMethods.SetHeight64(ptr, value); } }
		[System.Security.SuppressUnmanagedCodeSecurity()]
		private static partial class NativeMethods {
			/// <summary>
			/// A content hash computed by the native side. It is distinct from GetHashCode, which
			/// hashes only the address, so two separately created rectangles with equal sides can
			/// share this hash but not GetHashCode.
			/// </summary>
			[DllImport("ABCpdf13-32.dll", EntryPoint="NRect_GetValueHash", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern int GetValueHash32(IntPtr rect);
			[DllImport("ABCpdf13-64.dll", EntryPoint="NRect_GetValueHash", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern int GetValueHash64(IntPtr rect);
			/// <summary>
			/// Get and put imports come in pairs for each side, in both libraries. The NRect
			/// properties above call only the put_ halves.
			/// </summary>
			[DllImport("ABCpdf13-32.dll", EntryPoint="NRect_get_Top", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern double GetTop32(IntPtr rect);
			[DllImport("ABCpdf13-64.dll", EntryPoint="NRect_get_Top", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern double GetTop64(IntPtr rect);
			[DllImport("ABCpdf13-32.dll", EntryPoint="NRect_put_Top", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void SetTop32(IntPtr rect, double value);
			[DllImport("ABCpdf13-64.dll", EntryPoint="NRect_put_Top", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void SetTop64(IntPtr rect, double value);
			[DllImport("ABCpdf13-32.dll", EntryPoint="NRect_get_Left", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern double GetLeft32(IntPtr rect);
			[DllImport("ABCpdf13-64.dll", EntryPoint="NRect_get_Left", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern double GetLeft64(IntPtr rect);
			[DllImport("ABCpdf13-32.dll", EntryPoint="NRect_put_Left", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void SetLeft32(IntPtr rect, double value);
			[DllImport("ABCpdf13-64.dll", EntryPoint="NRect_put_Left", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void SetLeft64(IntPtr rect, double value);
		}
		[System.Security.SuppressUnmanagedCodeSecurity()]
		private static partial class NativeMethods {
			/// <summary>
			/// The same get/put pairs continue for Bottom and Right, with identical marshalling: a
			/// pointer in, and a double in or out by value.
			/// </summary>
			[DllImport("ABCpdf13-32.dll", EntryPoint="NRect_get_Bottom", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern double GetBottom32(IntPtr rect);
			[DllImport("ABCpdf13-64.dll", EntryPoint="NRect_get_Bottom", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern double GetBottom64(IntPtr rect);
			[DllImport("ABCpdf13-32.dll", EntryPoint="NRect_put_Bottom", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void SetBottom32(IntPtr rect, double value);
			[DllImport("ABCpdf13-64.dll", EntryPoint="NRect_put_Bottom", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void SetBottom64(IntPtr rect, double value);
			[DllImport("ABCpdf13-32.dll", EntryPoint="NRect_get_Right", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern double GetRight32(IntPtr rect);
			[DllImport("ABCpdf13-64.dll", EntryPoint="NRect_get_Right", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern double GetRight64(IntPtr rect);
			[DllImport("ABCpdf13-32.dll", EntryPoint="NRect_put_Right", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void SetRight32(IntPtr rect, double value);
			[DllImport("ABCpdf13-64.dll", EntryPoint="NRect_put_Right", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void SetRight64(IntPtr rect, double value);
			/// <summary>
			/// Width and Height get their own exports alongside the four sides.
			/// </summary>
			[DllImport("ABCpdf13-32.dll", EntryPoint="NRect_get_Width", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern double GetWidth32(IntPtr rect);
			[DllImport("ABCpdf13-64.dll", EntryPoint="NRect_get_Width", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern double GetWidth64(IntPtr rect);
			[DllImport("ABCpdf13-32.dll", EntryPoint="NRect_put_Width", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void SetWidth32(IntPtr rect, double value);
			[DllImport("ABCpdf13-64.dll", EntryPoint="NRect_put_Width", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void SetWidth64(IntPtr rect, double value);
			[DllImport("ABCpdf13-32.dll", EntryPoint="NRect_get_Height", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern double GetHeight32(IntPtr rect);
			[DllImport("ABCpdf13-64.dll", EntryPoint="NRect_get_Height", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern double GetHeight64(IntPtr rect);
			[DllImport("ABCpdf13-32.dll", EntryPoint="NRect_put_Height", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void SetHeight32(IntPtr rect, double value);
			[DllImport("ABCpdf13-64.dll", EntryPoint="NRect_put_Height", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void SetHeight64(IntPtr rect, double value);
		}
		/// <summary>
		/// Sets all four edges in one native call instead of four property writes. x1, y1, x2 and
		/// y2 are passed through unchanged, in that order. How they map onto Left, Bottom, Right
		/// and Top, and whether a reversed pair such as x1 greater than x2 is reordered, is decided
		/// inside NRect_SetSides.
		/// </summary>
		public void SetSides(double x1, double y1, double x2, double y2) { NativeInvoke.NI(); if (Product.Uses32Bit) NativeMethods.SetSides32(ptr, x1, y1, x2, y2); else NativeMethods.SetSides64(ptr, x1, y1, x2, y2); }
		[System.Security.SuppressUnmanagedCodeSecurity()]
		private static partial class NativeMethods {
			[DllImport("ABCpdf13-32.dll", EntryPoint="NRect_SetSides", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void SetSides32(IntPtr rect, double x1, double y1, double x2, double y2);
			[DllImport("ABCpdf13-64.dll", EntryPoint="NRect_SetSides", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void SetSides64(IntPtr rect, double x1, double y1, double x2, double y2);
		}
		/// <summary>
		/// Move, Magnify, Position, Inset, Resize and ResizeAndPosition all follow one shape:
		/// NativeInvoke.NI(), then one native call with the handle and the numbers unchanged. The
		/// wrapper checks nothing, so zero, negative, infinite or NaN arguments reach the native
		/// code exactly as given.
		/// </summary>
		public void Move(double x, double y) { NativeInvoke.NI(); if (Product.Uses32Bit) NativeMethods.Move32(ptr, x, y); else NativeMethods.Move64(ptr, x, y); }
		[System.Security.SuppressUnmanagedCodeSecurity()]
		private static partial class NativeMethods {
			/// <summary>
			/// Both imports take the handle plus two doubles passed by value; they return nothing,
			/// so the only result is the change to the native rectangle.
			/// </summary>
			[DllImport("ABCpdf13-32.dll", EntryPoint="NRect_Move", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void Move32(IntPtr rect, double x, double y);
			[DllImport("ABCpdf13-64.dll", EntryPoint="NRect_Move", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void Move64(IntPtr rect, double x, double y);
		}
		/// <summary>
		/// The x and y factors travel as separate doubles. For example, Magnify(2, 1) sends 2.0 and
		/// 1.0 to NRect_Magnify.
		/// </summary>
		public void Magnify(double x, double y) { NativeInvoke.NI(); if (Product.Uses32Bit) NativeMethods.Magnify32(ptr, x, y); else NativeMethods.Magnify64(ptr, x, y); }
		[System.Security.SuppressUnmanagedCodeSecurity()]
		private static partial class NativeMethods {
			[DllImport("ABCpdf13-32.dll", EntryPoint="NRect_Magnify", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void Magnify32(IntPtr rect, double x, double y);
			[DllImport("ABCpdf13-64.dll", EntryPoint="NRect_Magnify", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void Magnify64(IntPtr rect, double x, double y);
		}
		/// <summary>
		/// Takes the same two doubles as Move but calls the NRect_Position export. The native
		/// library defines how the two differ.
		/// </summary>
		public void Position(double x, double y) { NativeInvoke.NI(); if (Product.Uses32Bit) NativeMethods.Position32(ptr, x, y); else NativeMethods.Position64(ptr, x, y); }
		[System.Security.SuppressUnmanagedCodeSecurity()]
		private static partial class NativeMethods {
			[DllImport("ABCpdf13-32.dll", EntryPoint="NRect_Position", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void Position32(IntPtr rect, double x, double y);
			[DllImport("ABCpdf13-64.dll", EntryPoint="NRect_Position", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void Position64(IntPtr rect, double x, double y);
		}
		/// <summary>
		/// The two inset amounts go to NRect_Inset unchanged and are applied to the shared native
		/// object, so every copy of this NRect sees the result.
		/// </summary>
		public void Inset(double x, double y) { NativeInvoke.NI(); if (Product.Uses32Bit) NativeMethods.Inset32(ptr, x, y); else NativeMethods.Inset64(ptr, x, y); }
		[System.Security.SuppressUnmanagedCodeSecurity()]
		private static partial class NativeMethods {
			[DllImport("ABCpdf13-32.dll", EntryPoint="NRect_Inset", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void Inset32(IntPtr rect, double x, double y);
			[DllImport("ABCpdf13-64.dll", EntryPoint="NRect_Inset", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void Inset64(IntPtr rect, double x, double y);
		}
		/// <summary>
		/// Both accessors go straight to the native library without NativeInvoke.NI(), unlike the
		/// side setters. The value is a plain int stored on the native object, so a Pin set through
		/// one copy is read back through any other copy.
		/// </summary>
		public int Pin { get { if (Product.Uses32Bit) return NativeMethods.GetPin32(this.ptr); return NativeMethods.GetPin64(this.ptr); } set { if (Product.Uses32Bit) NativeMethods.SetPin32(ptr, value); else NativeMethods.SetPin64(ptr, value); } }
		[System.Security.SuppressUnmanagedCodeSecurity()]
		private static partial class NativeMethods {
			[DllImport("ABCpdf13-32.dll", EntryPoint="NRect_get_Pin", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern int GetPin32(IntPtr rect);
			[DllImport("ABCpdf13-64.dll", EntryPoint="NRect_get_Pin", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern int GetPin64(IntPtr rect);
			[DllImport("ABCpdf13-32.dll", EntryPoint="NRect_put_Pin", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void SetPin32(IntPtr rect, int value);
			[DllImport("ABCpdf13-64.dll", EntryPoint="NRect_put_Pin", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void SetPin64(IntPtr rect, int value);
		}
		/// <summary>
		/// Sends the new w and h to NRect_Resize in one call, after NativeInvoke.NI().
		/// </summary>
		public void Resize(double w, double h) { NativeInvoke.NI(); if (Product.Uses32Bit) NativeMethods.Resize32(ptr, w, h); else NativeMethods.Resize64(ptr, w, h); }
		[System.Security.SuppressUnmanagedCodeSecurity()]
		private static partial class NativeMethods {
			[DllImport("ABCpdf13-32.dll", EntryPoint="NRect_Resize", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void Resize32(IntPtr rect, double w, double h);
			[DllImport("ABCpdf13-64.dll", EntryPoint="NRect_Resize", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void Resize64(IntPtr rect, double w, double h);
		}
		/// <summary>
		/// Sends position and size together in one native call. The native side therefore applies
		/// x, y, w and h as one step, instead of through a separate Resize and Position, where the
		/// second call would act on the state the first left.
		/// </summary>
		public void ResizeAndPosition(double x, double y, double w, double h) { NativeInvoke.NI(); if (Product.Uses32Bit) NativeMethods.ResizeAndPosition32(ptr, x, y, w, h); else NativeMethods.ResizeAndPosition64(ptr, x, y, w, h); }
		[System.Security.SuppressUnmanagedCodeSecurity()]
		private static partial class NativeMethods {
			[DllImport("ABCpdf13-32.dll", EntryPoint="NRect_ResizeAndPosition", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void ResizeAndPosition32(IntPtr rect, double x, double y, double w, double h);
			[DllImport("ABCpdf13-64.dll", EntryPoint="NRect_ResizeAndPosition", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void ResizeAndPosition64(IntPtr rect, double x, double y, double w, double h);
		}
		/// <summary>
		/// Static, taking two rectangles. Their addresses go to NRect_Intersect with rect first and
		/// other second. The native library decides which rectangle holds the result. Because both
		/// arguments are handles, any change shows in every copy of the changed NRect.
		/// </summary>
		public static void Intersect(NRect rect, NRect other) { NativeInvoke.NI(); if (Product.Uses32Bit) NativeMethods.Intersect32(rect.ptr, other.ptr); else NativeMethods.Intersect64(rect.ptr, other.ptr); }
		[System.Security.SuppressUnmanagedCodeSecurity()]
		private static partial class NativeMethods {
			/// <summary>
			/// The two pointer parameters are the raw addresses held by the NRect arguments;
			/// nothing is copied or reference-counted for the call.
			/// </summary>
			[DllImport("ABCpdf13-32.dll", EntryPoint="NRect_Intersect", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void Intersect32(IntPtr rect, IntPtr other);
			[DllImport("ABCpdf13-64.dll", EntryPoint="NRect_Intersect", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void Intersect64(IntPtr rect, IntPtr other);
		}
		[StructLayout(LayoutKind.Auto)]
		[System.Security.SecuritySafeCritical]
		internal partial struct D : INPtr {
			/// <summary>
			/// D is a second view of the same native rectangle, holding only this address. It calls
			/// NDRect_ exports and, unlike NRect, offers getters for the sides and size. D neither
			/// adds nor removes references and has no Delete, so it stays valid only while the
			/// native rectangle it was built from exists.
			/// </summary>
			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
			private IntPtr ptr;
			/// <summary>
			/// Copies rect.ptr without calling ManagedInvoke.AddRef. A default NRect produces a D
			/// whose IsNull is true.
			/// </summary>
			public D(NRect rect) { ptr = rect.ptr; }
			public bool IsNull { get { return (ptr == IntPtr.Zero); } }
			/// <summary>
			/// Address equality, as in NRect. An NRect and an NRect.D holding the same address are
			/// still unequal here, because the is test requires NRect.D.
			/// </summary>
			public override bool Equals(object obj) { return obj is NRect.D && this==(NRect.D)obj; }
			/// <summary>
			/// Hashes the address, so the hash agrees with Equals and == and stays the same while
			/// the rectangle's values change.
			/// </summary>
			public override int GetHashCode() { return ptr.GetHashCode(); } 
			/// <summary>
			/// Compares the two address fields only; no native call is made.
			/// </summary>
			public static bool operator ==(NRect.D v0, NRect.D v1) { return v0.ptr == v1.ptr; }
			/// <summary>
			/// Write-only, like NRect.String, but sent through NDRect_put_String. Unlike D's other
			/// members here, it calls NativeInvoke.NI() before writing.
			/// </summary>
			public string String { set { NativeInvoke.NI(); if (Product.Uses32Bit) DNativeMethods.SetString32(ptr, value); else DNativeMethods.SetString64(ptr, value); } }
			[System.Security.SuppressUnmanagedCodeSecurity()]
			private static partial class DNativeMethods {
				/// <summary>
				/// As in NRect's imports, the marshaller converts the returned BSTR to a managed
				/// string and frees it.
				/// </summary>
				[DllImport("ABCpdf13-32.dll", EntryPoint="NDRect_get_String", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] [return:MarshalAs(UnmanagedType.BStr)] public static extern string GetString32(IntPtr rect);
				[DllImport("ABCpdf13-64.dll", EntryPoint="NDRect_get_String", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] [return:MarshalAs(UnmanagedType.BStr)] public static extern string GetString64(IntPtr rect);
				[DllImport("ABCpdf13-32.dll", EntryPoint="NDRect_put_String", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void SetString32(IntPtr rect, string value);
				[DllImport("ABCpdf13-64.dll", EntryPoint="NDRect_put_String", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void SetString64(IntPtr rect, string value);
			}
			/// <summary>
			/// Reads through NDRect_get_Top and writes through NDRect_put_Top; neither accessor
			/// calls NativeInvoke.NI(), unlike NRect.Top's setter. After d.Top = 72, reading d.Top
			/// returns whatever the native object stored for that write.
			/// </summary>
			public double Top { get { if (Product.Uses32Bit) return DNativeMethods.GetTop32(this.ptr); return DNativeMethods.GetTop64(this.ptr); } set { if (Product.Uses32Bit) DNativeMethods.SetTop32(ptr, value); else DNativeMethods.SetTop64(ptr, value); } }
			[System.Security.SuppressUnmanagedCodeSecurity()]
			private static partial class DNativeMethods {
				/// <summary>
				/// These imports take the same address an NRect holds, because D copies it from the
				/// NRect.
				/// </summary>
				[DllImport("ABCpdf13-32.dll", EntryPoint="NDRect_get_Top", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern double GetTop32(IntPtr rect);
				[DllImport("ABCpdf13-64.dll", EntryPoint="NDRect_get_Top", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern double GetTop64(IntPtr rect);
				[DllImport("ABCpdf13-32.dll", EntryPoint="NDRect_put_Top", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void SetTop32(IntPtr rect, double value);
				[DllImport("ABCpdf13-64.dll", EntryPoint="NDRect_put_Top", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void SetTop64(IntPtr rect, double value);
			}
			/// <summary>
			/// Same read/write pattern as Top, through NDRect_get_Left and NDRect_put_Left.
			/// </summary>
			public double Left { get { if (Product.Uses32Bit) return DNativeMethods.GetLeft32(this.ptr); return DNativeMethods.GetLeft64(this.ptr); } set { if (Product.Uses32Bit) DNativeMethods.SetLeft32(ptr, value); else DNativeMethods.SetLeft64(ptr, value); } }
			[System.Security.SuppressUnmanagedCodeSecurity()]
			private static partial class DNativeMethods {
				[DllImport("ABCpdf13-32.dll", EntryPoint="NDRect_get_Left", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern double GetLeft32(IntPtr rect);
				[DllImport("ABCpdf13-64.dll", EntryPoint="NDRect_get_Left", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern double GetLeft64(IntPtr rect);
				[DllImport("ABCpdf13-32.dll", EntryPoint="NDRect_put_Left", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void SetLeft32(IntPtr rect, double value);
				[DllImport("ABCpdf13-64.dll", EntryPoint="NDRect_put_Left", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void SetLeft64(IntPtr rect, double value);
			}
			/// <summary>
			/// Same read/write pattern as Top, through the NDRect_ Bottom exports.
			/// </summary>
			public double Bottom { get { if (Product.Uses32Bit) return DNativeMethods.GetBottom32(this.ptr); return DNativeMethods.GetBottom64(this.ptr); } set { if (Product.Uses32Bit) DNativeMethods.SetBottom32(ptr, value); else DNativeMethods.SetBottom64(ptr, value); } }
			[System.Security.SuppressUnmanagedCodeSecurity()]
			private static partial class DNativeMethods {
				[DllImport("ABCpdf13-32.dll", EntryPoint="NDRect_get_Bottom", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern double GetBottom32(IntPtr rect);
				[DllImport("ABCpdf13-64.dll", EntryPoint="NDRect_get_Bottom", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern double GetBottom64(IntPtr rect);
				[DllImport("ABCpdf13-32.dll", EntryPoint="NDRect_put_Bottom", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void SetBottom32(IntPtr rect, double value);
				[DllImport("ABCpdf13-64.dll", EntryPoint="NDRect_put_Bottom", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void SetBottom64(IntPtr rect, double value);
			}
			/// <summary>
			/// Same read/write pattern as Top, through the NDRect_ Right exports.
			/// </summary>
			public double Right { get { if (Product.Uses32Bit) return DNativeMethods.GetRight32(this.ptr); return DNativeMethods.GetRight64(this.ptr); } set { if (Product.Uses32Bit) DNativeMethods.SetRight32(ptr, value); else DNativeMethods.SetRight64(ptr, value); } }
			[System.Security.SuppressUnmanagedCodeSecurity()]
			private static partial class DNativeMethods {
				[DllImport("ABCpdf13-32.dll", EntryPoint="NDRect_get_Right", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern double GetRight32(IntPtr rect);
				[DllImport("ABCpdf13-64.dll", EntryPoint="NDRect_get_Right", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern double GetRight64(IntPtr rect);
				[DllImport("ABCpdf13-32.dll", EntryPoint="NDRect_put_Right", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void SetRight32(IntPtr rect, double value);
				[DllImport("ABCpdf13-64.dll", EntryPoint="NDRect_put_Right", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void SetRight64(IntPtr rect, double value);
			}
			/// <summary>
			/// Width comes back as a separate native value, not computed here as Right minus Left.
			/// What it reports after a side changes is decided by the native library.
			/// </summary>
			public double Width { get { if (Product.Uses32Bit) return DNativeMethods.GetWidth32(this.ptr); return DNativeMethods.GetWidth64(this.ptr); } set { if (Product.Uses32Bit) DNativeMethods.SetWidth32(ptr, value); else DNativeMethods.SetWidth64(ptr, value); } }
			[System.Security.SuppressUnmanagedCodeSecurity()]
			private static partial class DNativeMethods {
				[DllImport("ABCpdf13-32.dll", EntryPoint="NDRect_get_Width", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern double GetWidth32(IntPtr rect);
				[DllImport("ABCpdf13-64.dll", EntryPoint="NDRect_get_Width", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern double GetWidth64(IntPtr rect);
				[DllImport("ABCpdf13-32.dll", EntryPoint="NDRect_put_Width", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void SetWidth32(IntPtr rect, double value);
				[DllImport("ABCpdf13-64.dll", EntryPoint="NDRect_put_Width", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void SetWidth64(IntPtr rect, double value);
			}
			/// <summary>
			/// Height works like Width, through the NDRect_ Height exports.
			/// </summary>
			public double Height { get { if (Product.Uses32Bit) return DNativeMethods.GetHeight32(this.ptr); return DNativeMethods.GetHeight64(this.ptr); } set { if (Product.Uses32Bit) DNativeMethods.SetHeight32(ptr, value); else DNativeMethods.SetHeight64(ptr, value); } }
			[System.Security.SuppressUnmanagedCodeSecurity()]
			private static partial class DNativeMethods {
				[DllImport("ABCpdf13-32.dll", EntryPoint="NDRect_get_Height", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern double GetHeight32(IntPtr rect);
				[DllImport("ABCpdf13-64.dll", EntryPoint="NDRect_get_Height", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern double GetHeight64(IntPtr rect);
				[DllImport("ABCpdf13-32.dll", EntryPoint="NDRect_put_Height", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void SetHeight32(IntPtr rect, double value);
				[DllImport("ABCpdf13-64.dll", EntryPoint="NDRect_put_Height", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void SetHeight64(IntPtr rect, double value);
			}
			/// <summary>
			/// Uses ref rather than out, so C# requires all four doubles to be assigned before the
			/// call, for example double a = 0, b = 0, c = 0, d = 0; GetSides(ref a, ref b, ref c,
			/// ref d). Afterwards each variable holds what the native call left in it, in the same
			/// x1, y1, x2, y2 order that SetSides takes.
			/// </summary>
			public void GetSides(ref double outX1, ref double outY1, ref double outX2, ref double outY2) { if (Product.Uses32Bit) DNativeMethods.GetSides32(ptr, ref outX1, ref outY1, ref outX2, ref outY2); else DNativeMethods.GetSides64(ptr, ref outX1, ref outY1, ref outX2, ref outY2); }
			[System.Security.SuppressUnmanagedCodeSecurity()]
			private static partial class DNativeMethods {
				/// <summary>
				/// The ref doubles are passed as pointers to the caller's values, so the native
				/// writes come back to the caller.
				/// </summary>
				[DllImport("ABCpdf13-32.dll", EntryPoint="NDRect_GetSides", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void GetSides32(IntPtr rect, ref double x1, ref double y1, ref double x2, ref double y2);
				[DllImport("ABCpdf13-64.dll", EntryPoint="NDRect_GetSides", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void GetSides64(IntPtr rect, ref double x1, ref double y1, ref double x2, ref double y2);
			}
			/// <summary>
			/// Counterpart of GetSides, with the same argument order. It calls NDRect_SetSides and,
			/// unlike NRect.SetSides, skips NativeInvoke.NI().
			/// </summary>
			public void SetSides(double x1, double y1, double x2, double y2) { if (Product.Uses32Bit) DNativeMethods.SetSides32(ptr, x1, y1, x2, y2); else DNativeMethods.SetSides64(ptr, x1, y1, x2, y2); }
			[System.Security.SuppressUnmanagedCodeSecurity()]
			private static partial class DNativeMethods {
				[DllImport("ABCpdf13-32.dll", EntryPoint="NDRect_SetSides", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void SetSides32(IntPtr rect, double x1, double y1, double x2, double y2);
				[DllImport("ABCpdf13-64.dll", EntryPoint="NDRect_SetSides", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void SetSides64(IntPtr rect, double x1, double y1, double x2, double y2);
			}
			/// <summary>
			/// Same forwarding as NRect.Move, but through NDRect_Move and without
			/// NativeInvoke.NI(). The two doubles reach the native side unchanged.
			/// </summary>
			public void Move(double x, double y) { if (Product.Uses32Bit) DNativeMethods.Move32(ptr, x, y); else DNativeMethods.Move64(ptr, x, y); }
			[System.Security.SuppressUnmanagedCodeSecurity()]
			private static partial class DNativeMethods {
				[DllImport("ABCpdf13-32.dll", EntryPoint="NDRect_Move", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void Move32(IntPtr rect, double x, double y);
				[DllImport("ABCpdf13-64.dll", EntryPoint="NDRect_Move", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void Move64(IntPtr rect, double x, double y);
			}
			/// <summary>
			/// Forwards both factors to NDRect_Magnify unchanged; as with NRect.Magnify, Magnify(2,
			/// 1) sends 2.0 and 1.0.
			/// </summary>
			public void Magnify(double x, double y) { if (Product.Uses32Bit) DNativeMethods.Magnify32(ptr, x, y); else DNativeMethods.Magnify64(ptr, x, y); }
			[System.Security.SuppressUnmanagedCodeSecurity()]
			private static partial class DNativeMethods {
				[DllImport("ABCpdf13-32.dll", EntryPoint="NDRect_Magnify", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void Magnify32(IntPtr rect, double x, double y);
				[DllImport("ABCpdf13-64.dll", EntryPoint="NDRect_Magnify", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void Magnify64(IntPtr rect, double x, double y);
			}
			/// <summary>
			/// Forwards x and y to NDRect_Position unchanged, with no NativeInvoke.NI() call.
			/// </summary>
			public void Position(double x, double y) { if (Product.Uses32Bit) DNativeMethods.Position32(ptr, x, y); else DNativeMethods.Position64(ptr, x, y); }
			[System.Security.SuppressUnmanagedCodeSecurity()]
			private static partial class DNativeMethods {
				[DllImport("ABCpdf13-32.dll", EntryPoint="NDRect_Position", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void Position32(IntPtr rect, double x, double y);
				[DllImport("ABCpdf13-64.dll", EntryPoint="NDRect_Position", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void Position64(IntPtr rect, double x, double y);
			}
			/// <summary>
			/// Forwards the two inset amounts to NDRect_Inset unchanged; the wrapper applies no
			/// range check.
			/// </summary>
			public void Inset(double x, double y) { if (Product.Uses32Bit) DNativeMethods.Inset32(ptr, x, y); else DNativeMethods.Inset64(ptr, x, y); }
			[System.Security.SuppressUnmanagedCodeSecurity()]
			private static partial class DNativeMethods {
				[DllImport("ABCpdf13-32.dll", EntryPoint="NDRect_Inset", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void Inset32(IntPtr rect, double x, double y);
				[DllImport("ABCpdf13-64.dll", EntryPoint="NDRect_Inset", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void Inset64(IntPtr rect, double x, double y);
			}
			/// <summary>
			/// Forwards w and h to NDRect_Resize unchanged. D has no counterpart of
			/// ResizeAndPosition, so the same change takes a Resize call and a Position call.
			/// </summary>
			public void Resize(double w, double h) { if (Product.Uses32Bit) DNativeMethods.Resize32(ptr, w, h); else DNativeMethods.Resize64(ptr, w, h); }
			[System.Security.SuppressUnmanagedCodeSecurity()]
			private static partial class DNativeMethods {
				[DllImport("ABCpdf13-32.dll", EntryPoint="NDRect_Resize", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void Resize32(IntPtr rect, double w, double h);
				[DllImport("ABCpdf13-64.dll", EntryPoint="NDRect_Resize", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void Resize64(IntPtr rect, double w, double h);
			}
			/// <summary>
			/// Reuses NRect's own NRect_Intersect imports rather than an NDRect_ export. Being
			/// nested in NRect, D can reach the private NativeMethods class, and since a D holds
			/// the same address as its NRect, the native function receives the same handles it
			/// would from NRect.Intersect.
			/// </summary>
			public static void Intersect(NRect.D rect, NRect.D other) { if (Product.Uses32Bit) NRect.NativeMethods.Intersect32(rect.ptr, other.ptr); else NRect.NativeMethods.Intersect64(rect.ptr, other.ptr); }
		}
		/// <summary>
		/// Forwards units, the topDown flag and two raw pointers to NRect_SetContext with no
		/// NativeInvoke.NI() call. units is marshalled as a UTF-16 string. A bool passed to a
		/// P/Invoke is marshalled by default as a 4-byte Win32 BOOL. containerRect and pos go
		/// through as given, so IntPtr.Zero reaches the native side as a null pointer.
		/// </summary>
		public void SetContext(string units, bool topDown, IntPtr containerRect, bool updateCoordinates, IntPtr pos) { if (Product.Uses32Bit) NativeMethods.SetContext32(ptr, units, topDown, containerRect, updateCoordinates, pos); else NativeMethods.SetContext64(ptr, units, topDown, containerRect, updateCoordinates, pos); }
		[System.Security.SuppressUnmanagedCodeSecurity()]
		private static partial class NativeMethods {
			/// <summary>
			/// The native signature must match these argument types and their order exactly, since
			/// Cdecl arguments are read by position with no managed checks.
			/// </summary>
			[DllImport("ABCpdf13-32.dll", EntryPoint="NRect_SetContext", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void SetContext32(IntPtr rect, string units, bool topDown, IntPtr containerRect, bool updateCoordinates, IntPtr pos);
			[DllImport("ABCpdf13-64.dll", EntryPoint="NRect_SetContext", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void SetContext64(IntPtr rect, string units, bool topDown, IntPtr containerRect, bool updateCoordinates, IntPtr pos);
		}
		/// <summary>
		/// Creates a new XRectContext, passes it by ref to NRect_GetContext and returns whatever
		/// the call leaves in it. Each call builds its own instance, so results from separate calls
		/// are never shared.
		/// </summary>
		public XRectContext GetContext() { XRectContext r; r=new XRectContext(); if (Product.Uses32Bit) NativeMethods.GetContext32(ptr, ref r); else NativeMethods.GetContext64(ptr, ref r); return r; }
		[System.Security.SuppressUnmanagedCodeSecurity()]
		private static partial class NativeMethods {
			/// <summary>
			/// XRectContext is marshalled by reference and copied in and out around the call, so
			/// its managed layout must match the structure the native export fills.
			/// </summary>
			[DllImport("ABCpdf13-32.dll", EntryPoint="NRect_GetContext", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void GetContext32(IntPtr rect, ref XRectContext context);
			[DllImport("ABCpdf13-64.dll", EntryPoint="NRect_GetContext", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)] public static extern void GetContext64(IntPtr rect, ref XRectContext context);
		}
	}
}
