using System;
using System.Security;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf13.Internal {
/// <summary>
/// Auto layout lets the runtime order the fields. Only ptr is ever handed to native code, and an
/// auto-layout struct cannot be marshaled, so passing the struct itself to a native call would
/// fail.
/// </summary>
[StructLayout( LayoutKind.Auto )]
[SecuritySafeCritical]
internal struct NEncryption : INOwnedPtr, INPtr {
	/// <summary>
	/// Keeps the raw handle out of debugger views.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
	private IntPtr ptr;
	/// <summary>
	/// Takes a further reference on p, which the DecRef in Delete later drops.
	/// </summary>
	private NEncryption( IntPtr p ) {
		ptr = p;
		ManagedInvoke.AddRef( ptr );
	}
	/// <summary>
	/// No AddRef happens here, unlike the private constructor, so a handle passed in must already
	/// carry the reference that Delete's DecRef releases.
	/// </summary>
	internal NEncryption( bool ownPtr, IntPtr p ) {
		ptr = p;
	}
	/// <summary>
	/// Reports only a zero handle. No member below tests it, so a call on a null wrapper reaches
	/// native code with a zero pointer.
	/// </summary>
	public bool IsNull => ptr == IntPtr.Zero;
	/// <summary>
	/// Any other type, including a boxed value of another struct, compares false. Two wrappers over
	/// the same handle are equal.
	/// </summary>
	public override bool Equals( object obj ) {
		return ( obj is NEncryption ) && ( this == ( NEncryption )obj );
	}
	/// <summary>
	/// Built from the pointer, so it agrees with == and copies hash alike.
	/// </summary>
	public override int GetHashCode() {
		return ptr.GetHashCode();
	}
	public static bool operator == ( NEncryption v0, NEncryption v1 ) {
		return v0.ptr == v1.ptr;
	}
	public static bool operator != ( NEncryption v0, NEncryption v1 ) {
		return !( v0 == v1 );
	}
#pragma warning disable 1591
	/// <summary>
	/// The native object is released before the reference is dropped. ptr is not cleared, so IsNull
	/// stays false afterwards and every copy of this struct still holds the old value.
	/// </summary>
	public void Delete() {
		if ( Product.Uses32Bit ) {
			NNI.Delete32( ptr );
		} else {
			NNI.Delete64( ptr );
		}
		ManagedInvoke.DecRef( ptr );
	}

	/// <summary>
	/// The getter tests the 64-bit path first. The setter runs NativeInvoke.NI before choosing a
	/// library. The meaning of the int values is defined on the native side.
	/// </summary>
	public int Type { get {
				if ( !Product.Uses32Bit ) return NNI.GetType64( ptr );
			return NNI.GetType32( ptr ); } set {
					NativeInvoke.NI();
				if ( Product.Uses32Bit ) NNI.SetType32( ptr, value );
			else NNI.SetType64( ptr, value ); } }
	/// <summary>
	/// Write-only. CharSet.Unicode sends the string as UTF-16, and a null string arrives as a null
	/// pointer.
	/// </summary>
	public String Password { set {
					NativeInvoke.NI();
				if ( Product.Uses32Bit ) NNI.SetPassword32( ptr, value );
			else NNI.SetPassword64( ptr, value ); } }
	/// <summary>
	/// Same marshaling as Password: UTF-16, null passed as a null pointer, and NI runs before the
	/// call.
	/// </summary>
	public String OwnerPassword { set {
					NativeInvoke.NI();
				if ( Product.Uses32Bit ) NNI.SetOwnerPassword32( ptr, value );
			else NNI.SetOwnerPassword64( ptr, value ); } }
	/// <summary>
	/// index is passed through unchecked, and its valid range is decided by the native side.
	/// </summary>
	public int GetCryptMethod( int index ) {
		if ( !Product.Uses32Bit ) return NNI.GetCryptMethod64( ptr, index );
		return NNI.GetCryptMethod32( ptr, index );
	}
	/// <summary>
	/// The count comes from the array length, so the native call reads exactly that many ints, and
	/// an empty array sends a count of 0. A null array throws NullReferenceException after NI has
	/// run but before any native call. The int array is pinned only for the call, so native code
	/// cannot keep the pointer after it returns.
	/// </summary>
	public void SetCryptMethods( int[] methodList ) {
				NativeInvoke.NI();
			if ( Product.Uses32Bit ) NNI.SetCryptMethods32( ptr, methodList, methodList.Length );
		else NNI.SetCryptMethods64( ptr, methodList, methodList.Length );
	}
	/// <summary>
	/// Unlike the Type, password and crypt-method setters, this setter and the permission setters
	/// below do not call NativeInvoke.NI. Without MarshalAs, bool crosses as a 4-byte Win32 BOOL,
	/// where any nonzero value reads as true.
	/// </summary>
	public bool EncryptMetadata { get {
				if ( !Product.Uses32Bit ) return NNI.GetEncryptMetadata64( ptr );
			return NNI.GetEncryptMetadata32( ptr ); } set {
				if ( Product.Uses32Bit ) NNI.SetEncryptMetadata32( ptr, value );
			else NNI.SetEncryptMetadata64( ptr, value ); } }
	/// <summary>
	/// Each permission flag is its own get/put pair on the native side. Setting one here never
	/// touches another.
	/// </summary>
	public bool CanPrint { get {
				if ( !Product.Uses32Bit ) return NNI.GetCanPrint64( ptr );
			return NNI.GetCanPrint32( ptr ); } set {
				if ( Product.Uses32Bit ) NNI.SetCanPrint32( ptr, value );
			else NNI.SetCanPrint64( ptr, value ); } }
	public bool CanChange { get {
				if ( !Product.Uses32Bit ) return NNI.GetCanChange64( ptr );
			return NNI.GetCanChange32( ptr ); } set {
				if ( Product.Uses32Bit ) NNI.SetCanChange32( ptr, value );
			else NNI.SetCanChange64( ptr, value ); } }
	public bool CanCopy { get {
				if ( !Product.Uses32Bit ) return NNI.GetCanCopy64( ptr );
			return NNI.GetCanCopy32( ptr ); } set {
				if ( Product.Uses32Bit ) NNI.SetCanCopy32( ptr, value );
			else NNI.SetCanCopy64( ptr, value ); } }
	public bool CanEdit { get {
				if ( !Product.Uses32Bit ) return NNI.GetCanEdit64( ptr );
			return NNI.GetCanEdit32( ptr ); } set {
				if ( Product.Uses32Bit ) NNI.SetCanEdit32( ptr, value );
			else NNI.SetCanEdit64( ptr, value ); } }
	public bool CanFillForms { get {
				if ( !Product.Uses32Bit ) return NNI.GetCanFillForms64( ptr );
			return NNI.GetCanFillForms32( ptr ); } set {
				if ( Product.Uses32Bit ) NNI.SetCanFillForms32( ptr, value );
			else NNI.SetCanFillForms64( ptr, value ); } }
	public bool CanExtract { get {
				if ( !Product.Uses32Bit ) return NNI.GetCanExtract64( ptr );
			return NNI.GetCanExtract32( ptr ); } set {
				if ( Product.Uses32Bit ) NNI.SetCanExtract32( ptr, value );
			else NNI.SetCanExtract64( ptr, value ); } }
	public bool CanAssemble { get {
				if ( !Product.Uses32Bit ) return NNI.GetCanAssemble64( ptr );
			return NNI.GetCanAssemble32( ptr ); } set {
				if ( Product.Uses32Bit ) NNI.SetCanAssemble32( ptr, value );
			else NNI.SetCanAssemble64( ptr, value ); } }
	/// <summary>
	/// A separate native flag from CanPrint. This wrapper sets the two independently.
	/// </summary>
	public bool CanPrintHi { get {
				if ( !Product.Uses32Bit ) return NNI.GetCanPrintHi64( ptr );
			return NNI.GetCanPrintHi32( ptr ); } set {
				if ( Product.Uses32Bit ) NNI.SetCanPrintHi32( ptr, value );
			else NNI.SetCanPrintHi64( ptr, value ); } }
	/// <summary>
	/// Every entry point is declared once per library under the same EntryPoint name. DllImport
	/// resolves on the first call, so only the library picked by Uses32Bit is ever loaded.
	/// ExactSpelling stops the runtime from trying A or W suffixed names. SetLastError saves the
	/// thread's last error after each call, readable through Marshal.GetLastWin32Error. Cdecl must
	/// match how the native exports were built, or the stack is unbalanced on 32-bit.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	private static class NNI {
		[DllImport( "ABCpdf13-32.dll", EntryPoint = "NEncryption_New", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern IntPtr New32( IntPtr p );
		[DllImport( "ABCpdf13-64.dll", EntryPoint = "NEncryption_New", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern IntPtr New64( IntPtr p );
		[DllImport( "ABCpdf13-32.dll", EntryPoint = "NEncryption_Delete", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern void Delete32( IntPtr p );
		[DllImport( "ABCpdf13-64.dll", EntryPoint = "NEncryption_Delete", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern void Delete64( IntPtr p );
		[DllImport( "ABCpdf13-32.dll", EntryPoint = "NEncryption_get_Type", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern int GetType32( IntPtr p );
		[DllImport( "ABCpdf13-64.dll", EntryPoint = "NEncryption_get_Type", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern int GetType64( IntPtr p );
		[DllImport( "ABCpdf13-32.dll", EntryPoint = "NEncryption_put_Type", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern void SetType32( IntPtr p, int value );
		[DllImport( "ABCpdf13-64.dll", EntryPoint = "NEncryption_put_Type", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern void SetType64( IntPtr p, int value );
		[DllImport( "ABCpdf13-32.dll", EntryPoint = "NEncryption_get_Password", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )][return:MarshalAs( UnmanagedType.BStr )]public static extern string GetPassword32( IntPtr p );
		[DllImport( "ABCpdf13-64.dll", EntryPoint = "NEncryption_get_Password", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )][return:MarshalAs( UnmanagedType.BStr )]public static extern string GetPassword64( IntPtr p );
		[DllImport( "ABCpdf13-32.dll", EntryPoint = "NEncryption_put_Password", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern void SetPassword32( IntPtr p, String value );
		[DllImport( "ABCpdf13-64.dll", EntryPoint = "NEncryption_put_Password", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern void SetPassword64( IntPtr p, String value );
		[DllImport( "ABCpdf13-32.dll", EntryPoint = "NEncryption_get_OwnerPassword", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )][return:MarshalAs( UnmanagedType.BStr )]public static extern string GetOwnerPassword32( IntPtr p );
		[DllImport( "ABCpdf13-64.dll", EntryPoint = "NEncryption_get_OwnerPassword", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )][return:MarshalAs( UnmanagedType.BStr )]public static extern string GetOwnerPassword64( IntPtr p );
		[DllImport( "ABCpdf13-32.dll", EntryPoint = "NEncryption_put_OwnerPassword", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern void SetOwnerPassword32( IntPtr p, String value );
		[DllImport( "ABCpdf13-64.dll", EntryPoint = "NEncryption_put_OwnerPassword", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern void SetOwnerPassword64( IntPtr p, String value );
		[DllImport( "ABCpdf13-32.dll", EntryPoint = "NEncryption_GetCryptMethod", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern int GetCryptMethod32( IntPtr p, int index );
		[DllImport( "ABCpdf13-64.dll", EntryPoint = "NEncryption_GetCryptMethod", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern int GetCryptMethod64( IntPtr p, int index );
		[DllImport( "ABCpdf13-32.dll", EntryPoint = "NEncryption_SetCryptMethods", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern void SetCryptMethods32( IntPtr p, int[] methods, int count );
		[DllImport( "ABCpdf13-64.dll", EntryPoint = "NEncryption_SetCryptMethods", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern void SetCryptMethods64( IntPtr p, int[] methods, int count );
		[DllImport( "ABCpdf13-32.dll", EntryPoint = "NEncryption_get_EncryptMetadata", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern bool GetEncryptMetadata32( IntPtr p );
		[DllImport( "ABCpdf13-64.dll", EntryPoint = "NEncryption_get_EncryptMetadata", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern bool GetEncryptMetadata64( IntPtr p );
		[DllImport( "ABCpdf13-32.dll", EntryPoint = "NEncryption_put_EncryptMetadata", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern void SetEncryptMetadata32( IntPtr p, bool value );
		[DllImport( "ABCpdf13-64.dll", EntryPoint = "NEncryption_put_EncryptMetadata", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern void SetEncryptMetadata64( IntPtr p, bool value );
		[DllImport( "ABCpdf13-32.dll", EntryPoint = "NEncryption_get_CanPrint", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern bool GetCanPrint32( IntPtr p );
		[DllImport( "ABCpdf13-64.dll", EntryPoint = "NEncryption_get_CanPrint", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern bool GetCanPrint64( IntPtr p );
		[DllImport( "ABCpdf13-32.dll", EntryPoint = "NEncryption_put_CanPrint", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern void SetCanPrint32( IntPtr p, bool value );
		[DllImport( "ABCpdf13-64.dll", EntryPoint = "NEncryption_put_CanPrint", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern void SetCanPrint64( IntPtr p, bool value );
		[DllImport( "ABCpdf13-32.dll", EntryPoint = "NEncryption_get_CanChange", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern bool GetCanChange32( IntPtr p );
		[DllImport( "ABCpdf13-64.dll", EntryPoint = "NEncryption_get_CanChange", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern bool GetCanChange64( IntPtr p );
		[DllImport( "ABCpdf13-32.dll", EntryPoint = "NEncryption_put_CanChange", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern void SetCanChange32( IntPtr p, bool value );
		[DllImport( "ABCpdf13-64.dll", EntryPoint = "NEncryption_put_CanChange", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern void SetCanChange64( IntPtr p, bool value );
		[DllImport( "ABCpdf13-32.dll", EntryPoint = "NEncryption_get_CanCopy", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern bool GetCanCopy32( IntPtr p );
		[DllImport( "ABCpdf13-64.dll", EntryPoint = "NEncryption_get_CanCopy", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern bool GetCanCopy64( IntPtr p );
		[DllImport( "ABCpdf13-32.dll", EntryPoint = "NEncryption_put_CanCopy", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern void SetCanCopy32( IntPtr p, bool value );
		[DllImport( "ABCpdf13-64.dll", EntryPoint = "NEncryption_put_CanCopy", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern void SetCanCopy64( IntPtr p, bool value );
		[DllImport( "ABCpdf13-32.dll", EntryPoint = "NEncryption_get_CanEdit", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern bool GetCanEdit32( IntPtr p );
		[DllImport( "ABCpdf13-64.dll", EntryPoint = "NEncryption_get_CanEdit", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern bool GetCanEdit64( IntPtr p );
		[DllImport( "ABCpdf13-32.dll", EntryPoint = "NEncryption_put_CanEdit", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern void SetCanEdit32( IntPtr p, bool value );
		[DllImport( "ABCpdf13-64.dll", EntryPoint = "NEncryption_put_CanEdit", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern void SetCanEdit64( IntPtr p, bool value );
		[DllImport( "ABCpdf13-32.dll", EntryPoint = "NEncryption_get_CanFillForms", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern bool GetCanFillForms32( IntPtr p );
		[DllImport( "ABCpdf13-64.dll", EntryPoint = "NEncryption_get_CanFillForms", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern bool GetCanFillForms64( IntPtr p );
		[DllImport( "ABCpdf13-32.dll", EntryPoint = "NEncryption_put_CanFillForms", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern void SetCanFillForms32( IntPtr p, bool value );
		[DllImport( "ABCpdf13-64.dll", EntryPoint = "NEncryption_put_CanFillForms", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern void SetCanFillForms64( IntPtr p, bool value );
		[DllImport( "ABCpdf13-32.dll", EntryPoint = "NEncryption_get_CanExtract", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern bool GetCanExtract32( IntPtr p );
		[DllImport( "ABCpdf13-64.dll", EntryPoint = "NEncryption_get_CanExtract", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern bool GetCanExtract64( IntPtr p );
		[DllImport( "ABCpdf13-32.dll", EntryPoint = "NEncryption_put_CanExtract", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern void SetCanExtract32( IntPtr p, bool value );
		[DllImport( "ABCpdf13-64.dll", EntryPoint = "NEncryption_put_CanExtract", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern void SetCanExtract64( IntPtr p, bool value );
		[DllImport( "ABCpdf13-32.dll", EntryPoint = "NEncryption_get_CanAssemble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern bool GetCanAssemble32( IntPtr p );
		[DllImport( "ABCpdf13-64.dll", EntryPoint = "NEncryption_get_CanAssemble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern bool GetCanAssemble64( IntPtr p );
		[DllImport( "ABCpdf13-32.dll", EntryPoint = "NEncryption_put_CanAssemble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern void SetCanAssemble32( IntPtr p, bool value );
		[DllImport( "ABCpdf13-64.dll", EntryPoint = "NEncryption_put_CanAssemble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern void SetCanAssemble64( IntPtr p, bool value );
		[DllImport( "ABCpdf13-32.dll", EntryPoint = "NEncryption_get_CanPrintHi", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern bool GetCanPrintHi32( IntPtr p );
		[DllImport( "ABCpdf13-64.dll", EntryPoint = "NEncryption_get_CanPrintHi", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern bool GetCanPrintHi64( IntPtr p );
		[DllImport( "ABCpdf13-32.dll", EntryPoint = "NEncryption_put_CanPrintHi", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern void SetCanPrintHi32( IntPtr p, bool value );
		[DllImport( "ABCpdf13-64.dll", EntryPoint = "NEncryption_put_CanPrintHi", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern void SetCanPrintHi64( IntPtr p, bool value );
	}
#pragma warning restore 1591
}
}
