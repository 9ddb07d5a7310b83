/*
 * Wraps a pointer to a native encryption object from the ABCpdf13 native library and forwards each
 * property and method to an exported function, picking the 32-bit or 64-bit DLL on every call
 * through Product.Uses32Bit. The pointer is the only state, so every copy of the struct drives the
 * same native object. The private constructor takes a reference through ManagedInvoke.AddRef, the
 * two-argument constructor stores the pointer without one, and Delete frees the native object and
 * then calls ManagedInvoke.DecRef. Equality and hashing look only at the pointer value. The Type,
 * Password and OwnerPassword setters and SetCryptMethods call NativeInvoke.NI() before the native
 * call; the other setters and all getters do not.
 */
using System;
using System.Security;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf13.Internal {
/// <summary>
/// Auto layout lets the runtime arrange the fields, which is fine because the struct itself never
/// crosses into native code; only its ptr field is passed to the Native entry points.
/// </summary>
[StructLayout( LayoutKind.Auto )]
[SecuritySafeCritical]
internal struct NEncryption : INOwnedPtr, INPtr {
	[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
	private IntPtr ptr;
	/// <summary>
	/// Stores p and adds a reference to it through ManagedInvoke.AddRef, so a later Delete, which
	/// calls DecRef, leaves the count where it was before construction.
	/// </summary>
	private NEncryption( IntPtr p ) {
		ptr = p;
		ManagedInvoke.AddRef( ptr );
	}
	/// <summary>
	/// Stores p as given, with no AddRef, so the wrapper adopts whatever reference the caller
	/// already holds; the ownPtr value is not read and only makes this overload distinct from the
	/// private one.
	/// </summary>
	internal NEncryption( bool ownPtr, IntPtr p ) {
		ptr = p;
	}
	/// <summary>
	/// True only for a zero pointer; no other member checks it before passing ptr to native code.
	/// </summary>
	public bool IsNull => ptr == IntPtr.Zero;
	/// <summary>
	/// Returns false for null or any other type; for a boxed NEncryption it unboxes and defers to
	/// ==, so two wrappers over the same address are equal.
	/// </summary>
	public override bool Equals( object obj ) {
		return ( obj is NEncryption ) && ( this == ( NEncryption )obj );
	}
	/// <summary>
	/// Built from the pointer alone, matching Equals, so equal wrappers always hash alike.
	/// </summary>
	public override int GetHashCode() {
		return ptr.GetHashCode();
	}
	/// <summary>
	/// Compares addresses only: two wrappers are equal exactly when they point at the same native
	/// object, whichever constructor made them.
	/// </summary>
	public static bool operator == ( NEncryption v0, NEncryption v1 ) {
		return v0.ptr == v1.ptr;
	}
	public static bool operator != ( NEncryption v0, NEncryption v1 ) {
		return !( v0 == v1 );
	}
#pragma warning disable 1591
	/// <summary>
	/// Frees the native object through the DLL of the current bitness, then calls DecRef on the
	/// same address. ptr is not cleared, so this copy and every other copy still hold the old
	/// address and IsNull stays false afterwards.
	/// </summary>
	public void Delete() {
		if ( Product.Uses32Bit ) {
			Native.Delete32( ptr );
		} else {
			Native.Delete64( ptr );
		}
		ManagedInvoke.DecRef( ptr );
	}

	/// <summary>
	/// The getter tests for 64-bit first and the setter for 32-bit first; both reach the same
	/// native property for the current bitness. Only the setter calls NativeInvoke.NI() before
	/// writing.
	/// </summary>
	public int Type { get {
				if ( !Product.Uses32Bit ) return Native.GetType64( ptr );
			return Native.GetType32( ptr ); } set {
					NativeInvoke.NI();
				if ( Product.Uses32Bit ) Native.SetType32( ptr, value );
			else Native.SetType64( ptr, value ); } }
	/// <summary>
	/// Write-only: the value is passed as a Unicode string, following CharSet.Unicode on the
	/// import, after NativeInvoke.NI() runs.
	/// </summary>
	public String Password { set {
					NativeInvoke.NI();
				if ( Product.Uses32Bit ) Native.SetPassword32( ptr, value );
			else Native.SetPassword64( ptr, value ); } }
	/// <summary>
	/// Write-only like Password, with the same NI() call and Unicode marshalling, but aimed at the
	/// owner password entry point.
	/// </summary>
	public String OwnerPassword { set {
					NativeInvoke.NI();
				if ( Product.Uses32Bit ) Native.SetOwnerPassword32( ptr, value );
			else Native.SetOwnerPassword64( ptr, value ); } }
	/// <summary>
	/// index goes to native code unchanged; no range check is made here, so any bounds handling is
	/// left to the native side.
	/// </summary>
	public int GetCryptMethod( int index ) {
		if ( !Product.Uses32Bit ) return Native.GetCryptMethod64( ptr, index );
		return Native.GetCryptMethod32( ptr, index );
	}
	/// <summary>
	/// Sends the array together with its Length as the count, so {a, b} arrives as two entries. A
	/// null array throws NullReferenceException when Length is read, after NI() has already run and
	/// before any native call.
	/// </summary>
	public void SetCryptMethods( int[] methodList ) {
				NativeInvoke.NI();
			if ( Product.Uses32Bit ) Native.SetCryptMethods32( ptr, methodList, methodList.Length );
		else Native.SetCryptMethods64( ptr, methodList, methodList.Length );
	}
	/// <summary>
	/// Unlike Type and the password setters, this setter goes straight to native code with no
	/// NativeInvoke.NI() call.
	/// </summary>
	public bool EncryptMetadata { get {
				if ( !Product.Uses32Bit ) return Native.GetEncryptMetadata64( ptr );
			return Native.GetEncryptMetadata32( ptr ); } set {
				if ( Product.Uses32Bit ) Native.SetEncryptMetadata32( ptr, value );
			else Native.SetEncryptMetadata64( ptr, value ); } }
	/// <summary>
	/// Each permission flag below follows the same pattern: a getter that branches on 64-bit first
	/// and a setter that branches on 32-bit first, both without NI().
	/// </summary>
	public bool CanPrint { get {
				if ( !Product.Uses32Bit ) return Native.GetCanPrint64( ptr );
			return Native.GetCanPrint32( ptr ); } set {
				if ( Product.Uses32Bit ) Native.SetCanPrint32( ptr, value );
			else Native.SetCanPrint64( ptr, value ); } }
	/// <summary>
	/// Reads and writes the native CanChange flag for the current bitness; nothing is cached on the
	/// managed side, so each get asks the native object again.
	/// </summary>
	public bool CanChange { get {
				if ( !Product.Uses32Bit ) return Native.GetCanChange64( ptr );
			return Native.GetCanChange32( ptr ); } set {
				if ( Product.Uses32Bit ) Native.SetCanChange32( ptr, value );
			else Native.SetCanChange64( ptr, value ); } }
	/// <summary>
	/// Same pass-through pattern for CanCopy; a set is visible at once through every copy of the
	/// struct, since they share the native object.
	/// </summary>
	public bool CanCopy { get {
				if ( !Product.Uses32Bit ) return Native.GetCanCopy64( ptr );
			return Native.GetCanCopy32( ptr ); } set {
				if ( Product.Uses32Bit ) Native.SetCanCopy32( ptr, value );
			else Native.SetCanCopy64( ptr, value ); } }
	/// <summary>
	/// Same pass-through pattern for CanEdit, with no NI() call on either accessor.
	/// </summary>
	public bool CanEdit { get {
				if ( !Product.Uses32Bit ) return Native.GetCanEdit64( ptr );
			return Native.GetCanEdit32( ptr ); } set {
				if ( Product.Uses32Bit ) Native.SetCanEdit32( ptr, value );
			else Native.SetCanEdit64( ptr, value ); } }
	/// <summary>
	/// Same pass-through pattern for CanFillForms, using the native get and put functions of that
	/// name.
	/// </summary>
	public bool CanFillForms { get {
				if ( !Product.Uses32Bit ) return Native.GetCanFillForms64( ptr );
			return Native.GetCanFillForms32( ptr ); } set {
				if ( Product.Uses32Bit ) Native.SetCanFillForms32( ptr, value );
			else Native.SetCanFillForms64( ptr, value ); } }
	/// <summary>
	/// Same pass-through pattern for CanExtract, again with no NI() call before the write.
	/// </summary>
	public bool CanExtract { get {
				if ( !Product.Uses32Bit ) return Native.GetCanExtract64( ptr );
			return Native.GetCanExtract32( ptr ); } set {
				if ( Product.Uses32Bit ) Native.SetCanExtract32( ptr, value );
			else Native.SetCanExtract64( ptr, value ); } }
	/// <summary>
	/// Same pass-through pattern for CanAssemble, reading and writing the native flag directly.
	/// </summary>
	public bool CanAssemble { get {
				if ( !Product.Uses32Bit ) return Native.GetCanAssemble64( ptr );
			return Native.GetCanAssemble32( ptr ); } set {
				if ( Product.Uses32Bit ) Native.SetCanAssemble32( ptr, value );
			else Native.SetCanAssemble64( ptr, value ); } }
	/// <summary>
	/// Last of the permission flags; CanPrintHi keeps its own native get and put functions,
	/// separate from CanPrint.
	/// </summary>
	public bool CanPrintHi { get {
				if ( !Product.Uses32Bit ) return Native.GetCanPrintHi64( ptr );
			return Native.GetCanPrintHi32( ptr ); } set {
				if ( Product.Uses32Bit ) Native.SetCanPrintHi32( ptr, value );
			else Native.SetCanPrintHi64( ptr, value ); } }
	/// <summary>
	/// Skips the runtime's security stack walk on each call into these imports. Every function is
	/// declared twice, one for each DLL, with the same entry point name, Cdecl calling and
	/// SetLastError, so Marshal.GetLastWin32Error can be read right after a call.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	private static class Native {
		/// <summary>
		/// Returns a raw pointer from native code; whatever wraps it decides whether to take a
		/// reference through the constructor that calls AddRef or to adopt the pointer with the one
		/// that does not.
		/// </summary>
		[DllImport( "ABCpdf13-32.dll", EntryPoint = "NEncryption_New", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern IntPtr New32( IntPtr p );
		[DllImport( "ABCpdf13-64.dll", EntryPoint = "NEncryption_New", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern IntPtr New64( IntPtr p );
		/// <summary>
		/// Delete pairs these with ManagedInvoke.DecRef. The bitness chosen here must match the DLL
		/// that created the object.
		/// </summary>
		[DllImport( "ABCpdf13-32.dll", EntryPoint = "NEncryption_Delete", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern void Delete32( IntPtr p );
		[DllImport( "ABCpdf13-64.dll", EntryPoint = "NEncryption_Delete", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern void Delete64( IntPtr p );
		/// <summary>
		/// Returns the encryption type as a plain int; its meaning is defined by the native
		/// library, not here.
		/// </summary>
		[DllImport( "ABCpdf13-32.dll", EntryPoint = "NEncryption_get_Type", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern int GetType32( IntPtr p );
		[DllImport( "ABCpdf13-64.dll", EntryPoint = "NEncryption_get_Type", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern int GetType64( IntPtr p );
		[DllImport( "ABCpdf13-32.dll", EntryPoint = "NEncryption_put_Type", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern void SetType32( IntPtr p, int value );
		[DllImport( "ABCpdf13-64.dll", EntryPoint = "NEncryption_put_Type", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern void SetType64( IntPtr p, int value );
		/// <summary>
		/// The BStr attribute makes the marshaller turn the returned BSTR into a string and free
		/// the native copy.
		/// </summary>
		[DllImport( "ABCpdf13-32.dll", EntryPoint = "NEncryption_get_Password", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )][return:MarshalAs( UnmanagedType.BStr )]public static extern string GetPassword32( IntPtr p );
		[DllImport( "ABCpdf13-64.dll", EntryPoint = "NEncryption_get_Password", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )][return:MarshalAs( UnmanagedType.BStr )]public static extern string GetPassword64( IntPtr p );
		/// <summary>
		/// With CharSet.Unicode the string goes to native code as a UTF-16 pointer valid only for
		/// the duration of the call.
		/// </summary>
		[DllImport( "ABCpdf13-32.dll", EntryPoint = "NEncryption_put_Password", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern void SetPassword32( IntPtr p, String value );
		[DllImport( "ABCpdf13-64.dll", EntryPoint = "NEncryption_put_Password", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern void SetPassword64( IntPtr p, String value );
		[DllImport( "ABCpdf13-32.dll", EntryPoint = "NEncryption_get_OwnerPassword", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )][return:MarshalAs( UnmanagedType.BStr )]public static extern string GetOwnerPassword32( IntPtr p );
		[DllImport( "ABCpdf13-64.dll", EntryPoint = "NEncryption_get_OwnerPassword", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )][return:MarshalAs( UnmanagedType.BStr )]public static extern string GetOwnerPassword64( IntPtr p );
		[DllImport( "ABCpdf13-32.dll", EntryPoint = "NEncryption_put_OwnerPassword", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern void SetOwnerPassword32( IntPtr p, String value );
		[DllImport( "ABCpdf13-64.dll", EntryPoint = "NEncryption_put_OwnerPassword", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern void SetOwnerPassword64( IntPtr p, String value );
		/// <summary>
		/// index and the returned int are passed through unchanged, so any error value comes from
		/// native code.
		/// </summary>
		[DllImport( "ABCpdf13-32.dll", EntryPoint = "NEncryption_GetCryptMethod", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern int GetCryptMethod32( IntPtr p, int index );
		[DllImport( "ABCpdf13-64.dll", EntryPoint = "NEncryption_GetCryptMethod", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern int GetCryptMethod64( IntPtr p, int index );
		/// <summary>
		/// The int array is pinned and passed as a pointer to its first element, with count telling
		/// native code how many to read; native code must not keep the pointer after returning.
		/// </summary>
		[DllImport( "ABCpdf13-32.dll", EntryPoint = "NEncryption_SetCryptMethods", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern void SetCryptMethods32( IntPtr p, int[] methods, int count );
		[DllImport( "ABCpdf13-64.dll", EntryPoint = "NEncryption_SetCryptMethods", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern void SetCryptMethods64( IntPtr p, int[] methods, int count );
		/// <summary>
		/// Without MarshalAs, bool returns and parameters are marshalled as a 4-byte Win32 BOOL,
		/// where zero is false and any other value is true.
		/// </summary>
		[DllImport( "ABCpdf13-32.dll", EntryPoint = "NEncryption_get_EncryptMetadata", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern bool GetEncryptMetadata32( IntPtr p );
		[DllImport( "ABCpdf13-64.dll", EntryPoint = "NEncryption_get_EncryptMetadata", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern bool GetEncryptMetadata64( IntPtr p );
		[DllImport( "ABCpdf13-32.dll", EntryPoint = "NEncryption_put_EncryptMetadata", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern void SetEncryptMetadata32( IntPtr p, bool value );
		[DllImport( "ABCpdf13-64.dll", EntryPoint = "NEncryption_put_EncryptMetadata", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern void SetEncryptMetadata64( IntPtr p, bool value );
		/// <summary>
		/// The permission imports from here on share one shape: a get that returns a BOOL and a put
		/// that takes one.
		/// </summary>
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
		/// <summary>
		/// The final pair covers CanPrintHi, under the same calling convention, character set and
		/// BOOL marshalling as every other import in the class.
		/// </summary>
		[DllImport( "ABCpdf13-32.dll", EntryPoint = "NEncryption_get_CanPrintHi", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern bool GetCanPrintHi32( IntPtr p );
		[DllImport( "ABCpdf13-64.dll", EntryPoint = "NEncryption_get_CanPrintHi", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern bool GetCanPrintHi64( IntPtr p );
		[DllImport( "ABCpdf13-32.dll", EntryPoint = "NEncryption_put_CanPrintHi", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern void SetCanPrintHi32( IntPtr p, bool value );
		[DllImport( "ABCpdf13-64.dll", EntryPoint = "NEncryption_put_CanPrintHi", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl )]public static extern void SetCanPrintHi64( IntPtr p, bool value );
	}
#pragma warning restore 1591
}
}
