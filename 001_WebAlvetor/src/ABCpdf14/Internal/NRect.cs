/*
 * Wraps a native rectangle object from the ABCpdf14 native library as a managed value type. Each
 * read, write and geometry operation goes through P/Invoke to either the 32-bit or the 64-bit DLL,
 * and Product.Uses32Bit is checked again on every call to pick one. NRect holds the native pointer
 * and brackets its lifetime: handles made by New and Clone pass through ManagedInvoke.AddRef, and
 * Delete frees the native object and then calls ManagedInvoke.DecRef. The nested D view shares an
 * NRect's pointer but calls the NDRect_* entry points, takes no reference and has no Delete.
 * Equality and GetHashCode work on the pointer, while ValueEquals, Compare and GetValueHash ask
 * the native side about the rectangle's values.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Diagnostics;
#nullable enable
#pragma warning disable IDE1006
#pragma warning disable CA1401

using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf14.Internal
{
[StructLayout(LayoutKind.Auto),SecuritySafeCritical]
internal partial struct NRect : INOwnedPtr, INPtr
{
#pragma warning disable 0169
		/// <summary>
		/// NRect is a copyable value handle. Every copy holds the same native pointer in ptr, so a
		/// change made through one copy shows through all of them. A zero pointer, as in
		/// default(NRect), is the null handle.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private IntPtr ptr;
#pragma warning restore 0169
		/// <summary>
		/// Used only by New and Clone, with the pointer the native New call returns. AddRef here is
		/// the counterpart of the DecRef in Delete. A rectangle made through this path should
		/// therefore be ended with exactly one Delete, whichever copy of the struct calls it.
		/// Copying the struct does not call AddRef again, so extra copies add no further
		/// references.
		/// </summary>
		private NRect(IntPtr a) { this.ptr = a; ManagedInvoke.AddRef(this.ptr); }
		/// <summary>
		/// Stores p as it stands and calls neither ManagedInvoke.AddRef nor any native function. It
		/// suits code that already holds a pointer obtained elsewhere. Calling Delete on such a
		/// handle still runs DecRef, with no matching AddRef made by this struct.
		/// </summary>
		internal NRect(bool ownPtr,IntPtr p) { this.ptr = p; }
		/// <summary>
		/// This checks only for a zero pointer. It stays false after Delete, because Delete does
		/// not clear ptr.
		/// </summary>
		public bool IsNull { get { return this.ptr == IntPtr.Zero; } }
		/// <summary>
		/// Formats the raw pointer through Utilities.GetAddressString. It does not read the native
		/// rectangle, so it can be used on a null handle, where the pointer is zero.
		/// </summary>
		public string AddressString { get { return Utilities.GetAddressString(this.ptr); } }
		/// <summary>
		/// Gives other internal code the raw pointer, for example to pass as containerRect or pos
		/// to SetContext on another rectangle. The value is shared with every copy of this handle,
		/// so it stays live only as long as the rectangle has not been deleted.
		/// </summary>
		internal IntPtr P { get { return this.ptr; } }
		/// <summary>
		/// Identity test, not value test: two rectangles made by New and given the same sides still
		/// compare unequal here, because their pointers differ. A null obj, or a boxed value of any
		/// other type, fails the is test and gives false. Use ValueEquals to compare contents.
		/// </summary>
		public override bool Equals(object? obj) { return obj is NRect && this == (NRect)obj; }
		/// <summary>
		/// Hashes the pointer so that it agrees with == and Equals. Two handles that Equals calls
		/// equal hold the same pointer and so get the same hash code.
		/// </summary>
		public override int GetHashCode() { return this.ptr.GetHashCode(); }
		/// <summary>
		/// Compares pointers only. Two default(NRect) values are equal to each other, since both
		/// hold zero.
		/// </summary>
		public static bool operator ==(NRect v0,NRect v1) { return v0.ptr == v1.ptr; }
		public static bool operator !=(NRect v0, NRect v1) { return !(v0 == v1); }
		/// <summary>
		/// New gives an empty native rectangle; Clone copies this one's values into a new one.
		/// </summary>
		public static NRect New() { NativeInvoke.NI(); return new NRect(Product.Uses32Bit ? Delegates.New32(ManagedInvoke.Data, IntPtr.Zero) : Delegates.New64(ManagedInvoke.Data, IntPtr.Zero)); }
		/// <summary>
		/// Passes this.ptr as the second argument where New passes IntPtr.Zero, so the native call
		/// builds its new object from this one. The result has its own pointer and its own AddRef.
		/// Later changes to either rectangle are therefore not seen through the other, and each
		/// needs its own Delete.
		/// </summary>
		public NRect Clone() { NativeInvoke.NI(); return new NRect(Product.Uses32Bit ? Delegates.New32(ManagedInvoke.Data, this.ptr) : Delegates.New64(ManagedInvoke.Data, this.ptr)); }
		/// <summary>
		/// Asks the native side for a hash of the rectangle's contents. GetHashCode, by contrast,
		/// hashes the address. Unlike the mutators, it does not call NativeInvoke.NI first.
		/// </summary>
		public int GetValueHash() { return Product.Uses32Bit ? Delegates.GetValueHash32(this.ptr) : Delegates.GetValueHash64(this.ptr); }
		/// <summary>
		/// Holds one pair of P/Invoke declarations for each native operation, one bound to the
		/// 32-bit DLL and one to the 64-bit DLL, with the same entry point name in both. Only the
		/// DLL file name differs. Callers pick the member whose suffix matches Product.Uses32Bit,
		/// so only the DLL for the running bitness is loaded. SuppressUnmanagedCodeSecurity skips
		/// the runtime's security stack walk on these calls.
		/// </summary>
		[SuppressUnmanagedCodeSecurity] private static class Delegates
		{
			/// <summary>
			/// The second argument is IntPtr.Zero for New and the source rectangle's pointer for
			/// Clone; the first is always ManagedInvoke.Data. The pointer returned here is wrapped
			/// by the private constructor, which calls AddRef.
			/// </summary>
			[DllImport("ABCpdf14-32.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NRect_New", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern IntPtr New32(IntPtr arg0,IntPtr arg1);
			[DllImport("ABCpdf14-64.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NRect_New", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern IntPtr New64(IntPtr arg0,IntPtr arg1);
			/// <summary>
			/// Called only by NRect.Delete. SetLastError=true, used on every declaration here,
			/// makes the runtime save the thread's last error after the call, where
			/// Marshal.GetLastWin32Error can read it.
			/// </summary>
			[DllImport("ABCpdf14-32.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NRect_Delete", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void Delete32(IntPtr arg0);
			[DllImport("ABCpdf14-64.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NRect_Delete", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void Delete64(IntPtr arg0);
			/// <summary>
			/// The int third argument picks the mode. ValueEquals passes 1 and reads any nonzero
			/// result as equal; Compare passes 0 and returns the result unchanged.
			/// </summary>
			[DllImport("ABCpdf14-32.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NRect_Compare", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern int Compare32(IntPtr arg0,IntPtr arg1,int arg2);
			[DllImport("ABCpdf14-64.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NRect_Compare", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern int Compare64(IntPtr arg0,IntPtr arg1,int arg2);
			[DllImport("ABCpdf14-32.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NRect_GetValueHash", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern int GetValueHash32(IntPtr arg0);
			[DllImport("ABCpdf14-64.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NRect_GetValueHash", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern int GetValueHash64(IntPtr arg0);
			/// <summary>
			/// The BStr return marshaling turns the native BSTR into a managed string and frees the
			/// native BSTR afterwards. Getters therefore return independent strings that stay valid
			/// after the rectangle is deleted.
			/// </summary>
			[DllImport("ABCpdf14-32.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NRect_get_String", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] [return: MarshalAs(UnmanagedType.BStr)] public static extern string GetString32(IntPtr arg0);
			[DllImport("ABCpdf14-64.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NRect_get_String", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] [return: MarshalAs(UnmanagedType.BStr)] public static extern string GetString64(IntPtr arg0);
			/// <summary>
			/// CharSet.Unicode sends the managed string as a UTF-16 pointer that is valid only for
			/// the length of the call.
			/// </summary>
			[DllImport("ABCpdf14-32.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NRect_put_String", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void PutString32(IntPtr arg0,string arg1);
			[DllImport("ABCpdf14-64.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NRect_put_String", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void PutString64(IntPtr arg0,string arg1);
			/// <summary>
			/// The six side and size properties each use a get_ and a put_ entry point that carry
			/// one double. Width and Height have their own entry points and are not computed in
			/// managed code from the sides.
			/// </summary>
			[DllImport("ABCpdf14-32.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NRect_get_Top", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern double GetTop32(IntPtr arg0);
			[DllImport("ABCpdf14-64.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NRect_get_Top", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern double GetTop64(IntPtr arg0);
			[DllImport("ABCpdf14-32.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NRect_put_Top", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void PutTop32(IntPtr arg0,double arg1);
			[DllImport("ABCpdf14-64.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NRect_put_Top", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void PutTop64(IntPtr arg0,double arg1);
			[DllImport("ABCpdf14-32.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NRect_get_Left", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern double GetLeft32(IntPtr arg0);
			[DllImport("ABCpdf14-64.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NRect_get_Left", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern double GetLeft64(IntPtr arg0);
			[DllImport("ABCpdf14-32.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NRect_put_Left", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void PutLeft32(IntPtr arg0,double arg1);
			[DllImport("ABCpdf14-64.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NRect_put_Left", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void PutLeft64(IntPtr arg0,double arg1);
			[DllImport("ABCpdf14-32.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NRect_get_Bottom", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern double GetBottom32(IntPtr arg0);
			[DllImport("ABCpdf14-64.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NRect_get_Bottom", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern double GetBottom64(IntPtr arg0);
			[DllImport("ABCpdf14-32.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NRect_put_Bottom", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void PutBottom32(IntPtr arg0,double arg1);
			[DllImport("ABCpdf14-64.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NRect_put_Bottom", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void PutBottom64(IntPtr arg0,double arg1);
			[DllImport("ABCpdf14-32.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NRect_get_Right", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern double GetRight32(IntPtr arg0);
			[DllImport("ABCpdf14-64.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NRect_get_Right", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern double GetRight64(IntPtr arg0);
			[DllImport("ABCpdf14-32.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NRect_put_Right", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void PutRight32(IntPtr arg0,double arg1);
			[DllImport("ABCpdf14-64.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NRect_put_Right", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void PutRight64(IntPtr arg0,double arg1);
			[DllImport("ABCpdf14-32.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NRect_get_Width", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern double GetWidth32(IntPtr arg0);
			[DllImport("ABCpdf14-64.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NRect_get_Width", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern double GetWidth64(IntPtr arg0);
			[DllImport("ABCpdf14-32.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NRect_put_Width", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void PutWidth32(IntPtr arg0,double arg1);
			[DllImport("ABCpdf14-64.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NRect_put_Width", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void PutWidth64(IntPtr arg0,double arg1);
			[DllImport("ABCpdf14-32.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NRect_get_Height", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern double GetHeight32(IntPtr arg0);
			[DllImport("ABCpdf14-64.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NRect_get_Height", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern double GetHeight64(IntPtr arg0);
			[DllImport("ABCpdf14-32.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NRect_put_Height", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void PutHeight32(IntPtr arg0,double arg1);
			[DllImport("ABCpdf14-64.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NRect_put_Height", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void PutHeight64(IntPtr arg0,double arg1);
			/// <summary>
			/// Takes the four coordinates in the order x1, y1, x2, y2, in a single native call.
			/// Setting them one at a time would instead cross into native code four times.
			/// </summary>
			[DllImport("ABCpdf14-32.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NRect_SetSides", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void SetSides32(IntPtr arg0,double arg1,double arg2,double arg3,double arg4);
			[DllImport("ABCpdf14-64.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NRect_SetSides", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void SetSides64(IntPtr arg0,double arg1,double arg2,double arg3,double arg4);
			[DllImport("ABCpdf14-32.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NRect_Move", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void Move32(IntPtr arg0,double arg1,double arg2);
			[DllImport("ABCpdf14-64.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NRect_Move", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void Move64(IntPtr arg0,double arg1,double arg2);
			[DllImport("ABCpdf14-32.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NRect_Magnify", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void Magnify32(IntPtr arg0,double arg1,double arg2);
			[DllImport("ABCpdf14-64.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NRect_Magnify", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void Magnify64(IntPtr arg0,double arg1,double arg2);
			[DllImport("ABCpdf14-32.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NRect_Position", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void Position32(IntPtr arg0,double arg1,double arg2);
			[DllImport("ABCpdf14-64.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NRect_Position", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void Position64(IntPtr arg0,double arg1,double arg2);
			[DllImport("ABCpdf14-32.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NRect_Inset", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void Inset32(IntPtr arg0,double arg1,double arg2);
			[DllImport("ABCpdf14-64.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NRect_Inset", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void Inset64(IntPtr arg0,double arg1,double arg2);
			/// <summary>
			/// Pin is carried as a plain int; this code gives no meaning to its values.
			/// </summary>
			[DllImport("ABCpdf14-32.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NRect_get_Pin", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern int GetPin32(IntPtr arg0);
			[DllImport("ABCpdf14-64.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NRect_get_Pin", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern int GetPin64(IntPtr arg0);
			[DllImport("ABCpdf14-32.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NRect_put_Pin", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void PutPin32(IntPtr arg0,int arg1);
			[DllImport("ABCpdf14-64.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NRect_put_Pin", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void PutPin64(IntPtr arg0,int arg1);
			[DllImport("ABCpdf14-32.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NRect_Resize", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void Resize32(IntPtr arg0,double arg1,double arg2);
			[DllImport("ABCpdf14-64.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NRect_Resize", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void Resize64(IntPtr arg0,double arg1,double arg2);
			/// <summary>
			/// Takes x, y, w and h in that order in a single native call, which is the argument
			/// order ResizeAndPosition forwards.
			/// </summary>
			[DllImport("ABCpdf14-32.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NRect_ResizeAndPosition", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void ResizeAndPosition32(IntPtr arg0,double arg1,double arg2,double arg3,double arg4);
			[DllImport("ABCpdf14-64.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NRect_ResizeAndPosition", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void ResizeAndPosition64(IntPtr arg0,double arg1,double arg2,double arg3,double arg4);
			/// <summary>
			/// Declared here but also called by NRect.D.Intersect, which reaches this class from
			/// inside the nested struct. Both the NRect and the D versions therefore run the same
			/// NRect_Intersect entry point.
			/// </summary>
			[DllImport("ABCpdf14-32.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NRect_Intersect", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void Intersect32(IntPtr arg0,IntPtr arg1);
			[DllImport("ABCpdf14-64.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NRect_Intersect", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void Intersect64(IntPtr arg0,IntPtr arg1);
			/// <summary>
			/// The two bools use the default P/Invoke marshaling for bool, a four-byte Win32 BOOL.
			/// The two IntPtr arguments are passed through untouched, so IntPtr.Zero reaches native
			/// code as a zero pointer.
			/// </summary>
			[DllImport("ABCpdf14-32.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NRect_SetContext", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void SetContext32(IntPtr arg0,string arg1,bool arg2,IntPtr arg3,bool arg4,IntPtr arg5);
			[DllImport("ABCpdf14-64.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NRect_SetContext", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void SetContext64(IntPtr arg0,string arg1,bool arg2,IntPtr arg3,bool arg4,IntPtr arg5);
			/// <summary>
			/// XRectContext is passed by ref so that the native side writes into the caller's
			/// instance.
			/// </summary>
			[DllImport("ABCpdf14-32.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NRect_GetContext", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void GetContext32(IntPtr arg0,ref XRectContext arg1);
			[DllImport("ABCpdf14-64.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NRect_GetContext", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void GetContext64(IntPtr arg0,ref XRectContext arg1);
		}
		[StructLayout(LayoutKind.Auto),SecuritySafeCritical]
		internal partial struct D : INPtr
		{
#pragma warning disable 0169
			/// <summary>
			/// Hidden from the debugger like NRect.ptr. It holds the pointer of the NRect this D
			/// was built from, or zero for default(D).
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private IntPtr ptr;
#pragma warning restore 0169
			/// <summary>
			/// Copies the pointer and nothing else: no AddRef is made, and D has no Delete. The
			/// view's lifetime is therefore left to the NRect it came from. After that NRect's
			/// Delete, this D still holds the same non-zero pointer, and IsNull stays false.
			/// </summary>
			public D(NRect rect) { this.ptr = rect.ptr; }
			
			/// <summary>
			/// True only for default(D), or for a D built from a null NRect.
			/// </summary>
			public bool IsNull { get { return this.ptr == IntPtr.Zero; } }
			/// <summary>
			/// Pointer identity as in NRect.Equals. A D and the NRect it was made from are
			/// different types, so Equals between them returns false even though both hold the same
			/// pointer.
			/// </summary>
			public override bool Equals(object? obj) { return obj is NRect.D && this == (NRect.D)obj; }
			public override int GetHashCode() { return this.ptr.GetHashCode(); }
			public static bool operator ==(NRect.D v0,NRect.D v1) { return v0.ptr == v1.ptr; }
			public static bool operator !=(D v0, D v1) { return !(v0 == v1); }
			/// <summary>
			/// Binds the NDRect_* entry points, a different set of native functions from the
			/// NRect_* ones above, applied to the same pointer. This set has GetSides but no
			/// Compare, Pin, ResizeAndPosition, Context, New or Delete.
			/// </summary>
			[SuppressUnmanagedCodeSecurity] private static class Delegates
			{
				[DllImport("ABCpdf14-32.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NDRect_get_String", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] [return: MarshalAs(UnmanagedType.BStr)] public static extern string GetString32(IntPtr arg0);
				[DllImport("ABCpdf14-64.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NDRect_get_String", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] [return: MarshalAs(UnmanagedType.BStr)] public static extern string GetString64(IntPtr arg0);
				[DllImport("ABCpdf14-32.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NDRect_put_String", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void PutString32(IntPtr arg0,string arg1);
				[DllImport("ABCpdf14-64.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NDRect_put_String", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void PutString64(IntPtr arg0,string arg1);
				[DllImport("ABCpdf14-32.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NDRect_get_Top", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern double GetTop32(IntPtr arg0);
				[DllImport("ABCpdf14-64.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NDRect_get_Top", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern double GetTop64(IntPtr arg0);
				[DllImport("ABCpdf14-32.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NDRect_put_Top", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void PutTop32(IntPtr arg0,double arg1);
				[DllImport("ABCpdf14-64.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NDRect_put_Top", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void PutTop64(IntPtr arg0,double arg1);
				[DllImport("ABCpdf14-32.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NDRect_get_Left", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern double GetLeft32(IntPtr arg0);
				[DllImport("ABCpdf14-64.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NDRect_get_Left", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern double GetLeft64(IntPtr arg0);
				[DllImport("ABCpdf14-32.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NDRect_put_Left", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void PutLeft32(IntPtr arg0,double arg1);
				[DllImport("ABCpdf14-64.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NDRect_put_Left", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void PutLeft64(IntPtr arg0,double arg1);
				[DllImport("ABCpdf14-32.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NDRect_get_Bottom", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern double GetBottom32(IntPtr arg0);
				[DllImport("ABCpdf14-64.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NDRect_get_Bottom", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern double GetBottom64(IntPtr arg0);
				[DllImport("ABCpdf14-32.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NDRect_put_Bottom", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void PutBottom32(IntPtr arg0,double arg1);
				[DllImport("ABCpdf14-64.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NDRect_put_Bottom", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void PutBottom64(IntPtr arg0,double arg1);
				[DllImport("ABCpdf14-32.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NDRect_get_Right", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern double GetRight32(IntPtr arg0);
				[DllImport("ABCpdf14-64.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NDRect_get_Right", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern double GetRight64(IntPtr arg0);
				[DllImport("ABCpdf14-32.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NDRect_put_Right", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void PutRight32(IntPtr arg0,double arg1);
				[DllImport("ABCpdf14-64.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NDRect_put_Right", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void PutRight64(IntPtr arg0,double arg1);
				[DllImport("ABCpdf14-32.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NDRect_get_Width", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern double GetWidth32(IntPtr arg0);
				[DllImport("ABCpdf14-64.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NDRect_get_Width", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern double GetWidth64(IntPtr arg0);
				[DllImport("ABCpdf14-32.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NDRect_put_Width", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void PutWidth32(IntPtr arg0,double arg1);
				[DllImport("ABCpdf14-64.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NDRect_put_Width", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void PutWidth64(IntPtr arg0,double arg1);
				[DllImport("ABCpdf14-32.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NDRect_get_Height", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern double GetHeight32(IntPtr arg0);
				[DllImport("ABCpdf14-64.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NDRect_get_Height", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern double GetHeight64(IntPtr arg0);
				[DllImport("ABCpdf14-32.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NDRect_put_Height", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void PutHeight32(IntPtr arg0,double arg1);
				[DllImport("ABCpdf14-64.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NDRect_put_Height", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void PutHeight64(IntPtr arg0,double arg1);
				/// <summary>
				/// Four ref doubles, so the native side fills all four sides in one call; see
				/// GetSides below for how callers pass them.
				/// </summary>
				[DllImport("ABCpdf14-32.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NDRect_GetSides", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void GetSides32(IntPtr arg0,ref double arg1,ref double arg2,ref double arg3,ref double arg4);
				[DllImport("ABCpdf14-64.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NDRect_GetSides", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void GetSides64(IntPtr arg0,ref double arg1,ref double arg2,ref double arg3,ref double arg4);
				[DllImport("ABCpdf14-32.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NDRect_SetSides", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void SetSides32(IntPtr arg0,double arg1,double arg2,double arg3,double arg4);
				[DllImport("ABCpdf14-64.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NDRect_SetSides", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void SetSides64(IntPtr arg0,double arg1,double arg2,double arg3,double arg4);
				[DllImport("ABCpdf14-32.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NDRect_Move", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void Move32(IntPtr arg0,double arg1,double arg2);
				[DllImport("ABCpdf14-64.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NDRect_Move", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void Move64(IntPtr arg0,double arg1,double arg2);
				[DllImport("ABCpdf14-32.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NDRect_Magnify", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void Magnify32(IntPtr arg0,double arg1,double arg2);
				[DllImport("ABCpdf14-64.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NDRect_Magnify", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void Magnify64(IntPtr arg0,double arg1,double arg2);
				[DllImport("ABCpdf14-32.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NDRect_Position", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void Position32(IntPtr arg0,double arg1,double arg2);
				[DllImport("ABCpdf14-64.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NDRect_Position", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void Position64(IntPtr arg0,double arg1,double arg2);
				[DllImport("ABCpdf14-32.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NDRect_Inset", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void Inset32(IntPtr arg0,double arg1,double arg2);
				[DllImport("ABCpdf14-64.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NDRect_Inset", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void Inset64(IntPtr arg0,double arg1,double arg2);
				[DllImport("ABCpdf14-32.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NDRect_Resize", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void Resize32(IntPtr arg0,double arg1,double arg2);
				[DllImport("ABCpdf14-64.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NDRect_Resize", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)] public static extern void Resize64(IntPtr arg0,double arg1,double arg2);
			}
			/// <summary>
			/// Only this setter calls NativeInvoke.NI before crossing to native code. The D side
			/// and size setters and the D geometry methods go straight to the native call.
			/// </summary>
			public string String { get { return Product.Uses32Bit ? Delegates.GetString32(this.ptr) : Delegates.GetString64(this.ptr); } set {NativeInvoke.NI(); if (Product.Uses32Bit) Delegates.PutString32(this.ptr,value); else Delegates.PutString64(this.ptr,value); } }
			/// <summary>
			/// Each access reads Product.Uses32Bit and then makes one native call. Unlike the
			/// matching NRect setter, this setter does not call NativeInvoke.NI.
			/// </summary>
			public double Top { get { if (Product.Uses32Bit) return Delegates.GetTop32(this.ptr); else return Delegates.GetTop64(this.ptr); } set { if (Product.Uses32Bit) Delegates.PutTop32(this.ptr,value); else Delegates.PutTop64(this.ptr,value); } }
			public double Left { get { if (Product.Uses32Bit) return Delegates.GetLeft32(this.ptr); else return Delegates.GetLeft64(this.ptr); } set { if (Product.Uses32Bit) Delegates.PutLeft32(this.ptr,value); else Delegates.PutLeft64(this.ptr,value); } }
			public double Bottom { get { if (Product.Uses32Bit) return Delegates.GetBottom32(this.ptr); else return Delegates.GetBottom64(this.ptr); } set { if (Product.Uses32Bit) Delegates.PutBottom32(this.ptr,value); else Delegates.PutBottom64(this.ptr,value); } }
			public double Right { get { if (Product.Uses32Bit) return Delegates.GetRight32(this.ptr); else return Delegates.GetRight64(this.ptr); } set { if (Product.Uses32Bit) Delegates.PutRight32(this.ptr,value); else Delegates.PutRight64(this.ptr,value); } }
			public double Width { get { if (Product.Uses32Bit) return Delegates.GetWidth32(this.ptr); else return Delegates.GetWidth64(this.ptr); } set { if (Product.Uses32Bit) Delegates.PutWidth32(this.ptr,value); else Delegates.PutWidth64(this.ptr,value); } }
			public double Height { get { if (Product.Uses32Bit) return Delegates.GetHeight32(this.ptr); else return Delegates.GetHeight64(this.ptr); } set { if (Product.Uses32Bit) Delegates.PutHeight32(this.ptr,value); else Delegates.PutHeight64(this.ptr,value); } }
			/// <summary>
			/// The caller's four variables are passed by ref and overwritten by the native call in
			/// the order x1, y1, x2, y2. This mirrors the argument order of SetSides. NRect itself
			/// has no GetSides, so reading all four sides at once needs a D.
			/// </summary>
			public void GetSides(ref double outX1,ref double outY1,ref double outX2,ref double outY2) { if (Product.Uses32Bit) Delegates.GetSides32(this.ptr,ref outX1,ref outY1,ref outX2,ref outY2); else Delegates.GetSides64(this.ptr,ref outX1,ref outY1,ref outX2,ref outY2); }
			/// <summary>
			/// Same order as NRect.SetSides, but it goes to the NDRect entry point and does not
			/// call NativeInvoke.NI.
			/// </summary>
			public void SetSides(double x1,double y1,double x2,double y2) { if (Product.Uses32Bit) Delegates.SetSides32(this.ptr,x1,y1,x2,y2); else Delegates.SetSides64(this.ptr,x1,y1,x2,y2); }
			public void Move(double x,double y) { if (Product.Uses32Bit) Delegates.Move32(this.ptr,x,y); else Delegates.Move64(this.ptr,x,y); }
			public void Magnify(double x,double y) { if (Product.Uses32Bit) Delegates.Magnify32(this.ptr,x,y); else Delegates.Magnify64(this.ptr,x,y); }
			public void Position(double x,double y) { if (Product.Uses32Bit) Delegates.Position32(this.ptr,x,y); else Delegates.Position64(this.ptr,x,y); }
			public void Inset(double x,double y) { if (Product.Uses32Bit) Delegates.Inset32(this.ptr,x,y); else Delegates.Inset64(this.ptr,x,y); }
			public void Resize(double w,double h) { if (Product.Uses32Bit) Delegates.Resize32(this.ptr,w,h); else Delegates.Resize64(this.ptr,w,h); }
			/// <summary>
			/// Static and, unlike every other D member, sent to NRect_Intersect through
			/// NRect.Delegates with the two raw pointers. Both D arguments are copies, but any
			/// change the native side makes is seen through every handle that shares those
			/// pointers.
			/// </summary>
			public static void Intersect(NRect.D rect,NRect.D other) { if (Product.Uses32Bit) NRect.Delegates.Intersect32(rect.ptr,other.ptr); else NRect.Delegates.Intersect64(rect.ptr,other.ptr); }
		}

		/// <summary>
		/// The native delete comes first and the DecRef second, both with the same pointer. ptr is
		/// not cleared, so IsNull stays false, and any copy of this struct, or any D made from it,
		/// still holds the same pointer afterwards.
		/// </summary>
		public void Delete() { if (Product.Uses32Bit) Delegates.Delete32(this.ptr); else Delegates.Delete64(this.ptr); ManagedInvoke.DecRef(this.ptr); }
		/// <summary>
		/// String and the six side and size properties read and write the native rectangle.
		/// </summary>
		public string String { get { return Product.Uses32Bit ? Delegates.GetString32(this.ptr) : Delegates.GetString64(this.ptr); } set {NativeInvoke.NI(); if (Product.Uses32Bit) Delegates.PutString32(this.ptr,value); else Delegates.PutString64(this.ptr,value); } }
		/// <summary>
		/// Each getter and setter picks the 32-bit or 64-bit entry point at call time. Setters call
		/// NativeInvoke.NI first and getters do not.
		/// </summary>
		public double Top { get { return Product.Uses32Bit ? Delegates.GetTop32(this.ptr) : Delegates.GetTop64(this.ptr); } set {NativeInvoke.NI(); if (Product.Uses32Bit) Delegates.PutTop32(this.ptr,value); else Delegates.PutTop64(this.ptr,value); } }
		public double Left { get { return Product.Uses32Bit ? Delegates.GetLeft32(this.ptr) : Delegates.GetLeft64(this.ptr); } set {NativeInvoke.NI(); if (Product.Uses32Bit) Delegates.PutLeft32(this.ptr,value); else Delegates.PutLeft64(this.ptr,value); } }
		public double Bottom { get { return Product.Uses32Bit ? Delegates.GetBottom32(this.ptr) : Delegates.GetBottom64(this.ptr); } set {NativeInvoke.NI(); if (Product.Uses32Bit) Delegates.PutBottom32(this.ptr,value); else Delegates.PutBottom64(this.ptr,value); } }
		public double Right { get { return Product.Uses32Bit ? Delegates.GetRight32(this.ptr) : Delegates.GetRight64(this.ptr); } set {NativeInvoke.NI(); if (Product.Uses32Bit) Delegates.PutRight32(this.ptr,value); else Delegates.PutRight64(this.ptr,value); } }
		public double Width { get { return Product.Uses32Bit ? Delegates.GetWidth32(this.ptr) : Delegates.GetWidth64(this.ptr); } set {NativeInvoke.NI(); if (Product.Uses32Bit) Delegates.PutWidth32(this.ptr,value); else Delegates.PutWidth64(this.ptr,value); } }
		public double Height { get { return Product.Uses32Bit ? Delegates.GetHeight32(this.ptr) : Delegates.GetHeight64(this.ptr); } set {NativeInvoke.NI(); if (Product.Uses32Bit) Delegates.PutHeight32(this.ptr,value); else Delegates.PutHeight64(this.ptr,value); } }
		/// <summary>
		/// Sets all four coordinates in one native call after NativeInvoke.NI. x1 and y1 are the
		/// first coordinate pair and x2 and y2 the second, the same order D.GetSides reads them in.
		/// </summary>
		public void SetSides(double x1,double y1,double x2,double y2) { NativeInvoke.NI(); if (Product.Uses32Bit) Delegates.SetSides32(this.ptr,x1,y1,x2,y2); else Delegates.SetSides64(this.ptr,x1,y1,x2,y2); }
		/// <summary>
		/// Move, Magnify, Position and Inset each pass an x and y pair to their own native entry
		/// point after NativeInvoke.NI. They change the rectangle in place, and the change is seen
		/// through every copy of this handle.
		/// </summary>
		public void Move(double x,double y) { NativeInvoke.NI(); if (Product.Uses32Bit) Delegates.Move32(this.ptr,x,y); else Delegates.Move64(this.ptr,x,y); }
		public void Magnify(double x,double y) { NativeInvoke.NI(); if (Product.Uses32Bit) Delegates.Magnify32(this.ptr,x,y); else Delegates.Magnify64(this.ptr,x,y); }
		public void Position(double x,double y) { NativeInvoke.NI(); if (Product.Uses32Bit) Delegates.Position32(this.ptr,x,y); else Delegates.Position64(this.ptr,x,y); }
		public void Inset(double x,double y) { NativeInvoke.NI(); if (Product.Uses32Bit) Delegates.Inset32(this.ptr,x,y); else Delegates.Inset64(this.ptr,x,y); }
		/// <summary>
		/// Unlike the other NRect setters, neither the getter nor the setter calls NativeInvoke.NI.
		/// </summary>
		public int Pin { get { if (Product.Uses32Bit) return Delegates.GetPin32(this.ptr); else return Delegates.GetPin64(this.ptr); } set { if (Product.Uses32Bit) Delegates.PutPin32(this.ptr,value); else Delegates.PutPin64(this.ptr,value); } }
		public void Resize(double w,double h) { NativeInvoke.NI(); if (Product.Uses32Bit) Delegates.Resize32(this.ptr,w,h); else Delegates.Resize64(this.ptr,w,h); }
		/// <summary>
		/// Does in one native call what would otherwise take separate Resize and Position calls.
		/// The arguments go through in the order x, y, w, h.
		/// </summary>
		public void ResizeAndPosition(double x,double y,double w,double h) { NativeInvoke.NI(); if (Product.Uses32Bit) Delegates.ResizeAndPosition32(this.ptr,x,y,w,h); else Delegates.ResizeAndPosition64(this.ptr,x,y,w,h); }
		/// <summary>
		/// Static; it passes both pointers to the native function as they stand. Because NRect
		/// values share their pointer, a change the native side makes to either rectangle is seen
		/// by the caller's own handles.
		/// </summary>
		public static void Intersect(NRect rect,NRect other) { NativeInvoke.NI(); if (Product.Uses32Bit) Delegates.Intersect32(rect.ptr,other.ptr); else Delegates.Intersect64(rect.ptr,other.ptr); }
		
		/// <summary>
		/// Calls native Compare in mode 1 and maps the result to bool: a native result of 1, or any
		/// other nonzero value, gives true, and 0 gives false. It tests the contents, unlike == and
		/// Equals, which test the pointer.
		/// </summary>
		public bool ValueEquals(NRect other) {return ((Product.Uses32Bit)?Delegates.Compare32(ptr,other.ptr,1):Delegates.Compare64(ptr,other.ptr,1))!=0;}
		/// <summary>
		/// Calls native Compare in mode 0 and returns the native int as it is, without turning it
		/// into a bool.
		/// </summary>
		public int Compare(NRect other) {return (Product.Uses32Bit)?Delegates.Compare32(ptr,other.ptr,0):Delegates.Compare64(ptr,other.ptr,0);}
		/// <summary>
		/// containerRect and pos are raw pointers and go through without any AddRef. Their lifetime
		/// is up to the caller, which can get them from another rectangle's P or use IntPtr.Zero.
		/// This setter does not call NativeInvoke.NI.
		/// </summary>
		public void SetContext(string units,bool topDown,IntPtr containerRect,bool updateCoordinates,IntPtr pos) { if (Product.Uses32Bit) Delegates.SetContext32(this.ptr,units,topDown,containerRect,updateCoordinates,pos); else Delegates.SetContext64(this.ptr,units,topDown,containerRect,updateCoordinates,pos); }
		/// <summary>
		/// Each call builds a new XRectContext and has the native side fill it through the ref
		/// parameter before returning it. Nothing is cached between calls, so every call makes a
		/// native call.
		/// </summary>
		public XRectContext GetContext() {XRectContext arg1=new XRectContext(); if (Product.Uses32Bit) Delegates.GetContext32(this.ptr,ref arg1); else Delegates.GetContext64(this.ptr,ref arg1); return arg1;}
	}
}
