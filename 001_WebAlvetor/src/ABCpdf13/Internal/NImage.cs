/*
 * Wraps a pointer to a native image object in a value type and forwards each operation to the
 * same-named export of either the 32-bit or the 64-bit native library, chosen on every call by
 * Product.Uses32Bit. Copies of the struct share one pointer, so they act on the same native object
 * and compare equal. Setters that can fail hand back native error text through an out string and
 * do not throw on it. Delete leaves ptr unchanged, so IsNull cannot tell a deleted wrapper from a
 * live one.
 */
namespace WebAlvetor.ABCpdf13.Internal {
using System;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Security;

 [StructLayout(LayoutKind.Auto)]
[SecuritySafeCritical]
 internal partial struct NImage : INOwnedPtr, INPtr, IEquatable<NImage> {
	/// <summary>
	/// Hidden from debugger variable windows; the raw value stays reachable through P. Zero means
	/// no native object, which is also what default(NImage) holds.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	IntPtr ptr;
	/// <summary>
	/// Pairs with Delete: the pointer is registered here with ManagedInvoke.AddRef, and Delete
	/// later passes the same value to ManagedInvoke.DecRef.
	/// </summary>
	NImage(IntPtr p) {
		ptr = p;
		ManagedInvoke.AddRef( ptr );
	}
	
	/// <summary>
	/// Stores the pointer without calling ManagedInvoke.AddRef, unlike the private constructor. The
	/// this() call zero-initializes the struct first, so every field of the partial struct is
	/// assigned before ptr is set.
	/// </summary>
	internal NImage(bool ownPtr, IntPtr p) : this() {
		ptr = p;
	}
	
	// Basic properties ------------------------------------
	public bool IsNull {
		// True for default(NImage) and for any wrapper built from IntPtr.Zero. Neither Delete nor
		// Clear resets ptr, so this stays false after either of them.
		get { return ptr == IntPtr.Zero; }
	}
	
	/// <summary>
	/// Anything that is not an NImage, including null, gives false; a boxed NImage is unboxed and
	/// compared by pointer through ==.
	/// </summary>
	public override bool Equals(object obj) { return obj is NImage && this == (NImage)obj; }
	
	/// <summary>
	/// Hashes the pointer alone, matching ==, so wrappers around the same native object always get
	/// the same hash code.
	/// </summary>
	public override int GetHashCode() { return ptr.GetHashCode(); }
	
	/// <summary>
	/// Identity comparison on the raw address, not on image content: two wrappers are equal exactly
	/// when they hold the same pointer, and any two null wrappers are equal.
	/// </summary>
	public static bool operator ==(NImage v0, NImage v1) {
		return v0.ptr == v1.ptr;
	}
	
	// IEquatable
	public bool Equals(NImage v) { return this == v; }
	
	 /// <summary>
	 /// Exposes the raw pointer to other code in the assembly; SetMask reads msk.ptr directly
	 /// instead.
	 /// </summary>
	 internal IntPtr P { get { return ptr; } }
	
	 // Standard methods ---------------------------------------------------
	public void Delete() {
		// The native delete call runs first, then ManagedInvoke.DecRef on the same pointer value.
		// Neither step clears ptr, so this wrapper and every copy of it still hold the old address
		// afterwards.
		if ( Product.Uses32Bit ) Native.Delete32( ptr ); else Native.Delete64( ptr );
		ManagedInvoke.DecRef( ptr );
	}
	
	public void SetFile(string path, out string outErr) {
		// DemandRead takes path by ref, so the native call receives whatever value DemandRead
		// leaves in it, not necessarily the caller's original string.
		XPath.DemandRead( ref path ); NativeInvoke.NI();
		// Failure is reported only through outErr, marshalled from a BSTR; this method raises
		// nothing itself, so the caller has to inspect the string.
		if ( Product.Uses32Bit ) Native.SetFile32( ptr, path, out outErr ); else Native.SetFile64( ptr, path, out outErr );
	}
	public void SetData(byte [] data, int len, out string outErr) {
		// The native call gets len as given, with no comparison against data.Length in this
		// method; the byte array is marshalled as a pointer to its elements for the duration of
		// the call.
		NativeInvoke.NI();
		if ( Product.Uses32Bit ) Native.SetData32( ptr, data, len, out outErr ); else Native.SetData64( ptr, data, len, out outErr );
	}
	public void SetDataAdopt(ref IntPtr data, long pos, long len, bool adopt, out string outErr) {
		// data is passed by ref, so the native call can overwrite the caller's pointer variable.
		// pos and len are 64-bit on both builds, and adopt is passed through unchanged.
		NativeInvoke.NI();
		if ( Product.Uses32Bit ) Native.SetDataAdopt32( ptr, ref data, pos, len, adopt, out outErr ); else Native.SetDataAdopt64( ptr, ref data, pos, len, adopt, out outErr );
	}
	public void SetMask(NImage msk, bool invert, out string outErr) {
		// Only the mask's raw pointer crosses to native code; msk is not checked for IsNull here
		// and no AddRef is done for it.
		NativeInvoke.NI();
		if ( Product.Uses32Bit ) Native.SetMask32( ptr, msk.ptr, invert, out outErr ); else Native.SetMask64( ptr, msk.ptr, invert, out outErr );
	}
	public void SetModule(int val) {
		// Forwards val unchanged; this setter has no out error string, so nothing is reported back
		// to the caller.
		if ( Product.Uses32Bit ) Native.SetModule32( ptr, val ); else Native.SetModule64( ptr, val );
	}
	public void SetEPSDefaults(int errorHandling) {
		// errorHandling goes to native code as a plain int, with no range check in managed code.
		if ( Product.Uses32Bit ) Native.SetEPSDefaults32( ptr, errorHandling ); else Native.SetEPSDefaults64( ptr, errorHandling );
	}
	
	// Standard properties ---------------------------------------
	public double FrameRate { get {
		// Read from the native object on every access; nothing is cached in the struct.
		return Product.Uses32Bit ? Native.GetFrameRate32( ptr ) : Native.GetFrameRate64( ptr );
	}}
	
	/// <summary>
	/// Write-only property; the value goes straight to the native put_Frame export.
	/// </summary>
	public int Frame { set {
		NativeInvoke.NI();
		if ( Product.Uses32Bit ) Native.PutFrame32( ptr, value ); else Native.PutFrame64( ptr, value );
	}}
	
	public NRect Selection { get {
		// Each read asks native code again and wraps the returned pointer in a new NRect through
		// its (bool, IntPtr) constructor, so two reads give two separate NRect values.
		return new NRect( false, ( Product.Uses32Bit ? Native.GetSelection32( ptr ) : Native.GetSelection64( ptr ) ) );
	}}
	public NRect BoundingBox { get {
		// Same pattern as Selection, against the native get_BoundingBox export.
		return new NRect( false, ( Product.Uses32Bit ? Native.GetBoundingBox32( ptr ) : Native.GetBoundingBox64( ptr ) ) );
	}}
	
	public bool Indirect { get {
		// The native result is marshalled with the P/Invoke default for bool, a 4-byte Win32 BOOL
		// where any nonzero value reads as true.
		return Product.Uses32Bit ? Native.GetIndirect32( ptr ) : Native.GetIndirect64( ptr );
	}}
	
	public void Clear() {
		// Calls the native Clear export on the same pointer; ptr is kept, so the wrapper still
		// counts as non-null afterwards.
		NativeInvoke.NI();
		if ( Product.Uses32Bit ) Native.Clear32( ptr ); else Native.Clear64( ptr );
	}
	 /// <summary>
	 /// Turns off the runtime's per-call unmanaged-code permission stack walk for every import in
	 /// this class.
	 /// </summary>
	 [SuppressUnmanagedCodeSecurity]
	 static class Native {
		/// <summary>
		/// Each entry point is imported twice with identical signatures, differing only in the DLL
		/// name, so a process loads just the library for its bitness as long as callers branch on
		/// Product.Uses32Bit. Cdecl means the caller cleans the stack, and CharSet.Unicode sends
		/// strings as UTF-16.
		/// </summary>
		[DllImport( "ABCpdf13-32.dll", EntryPoint="NImage_New", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl )] public static extern IntPtr New32( IntPtr image );
		[DllImport( "ABCpdf13-64.dll", EntryPoint="NImage_New", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl )] public static extern IntPtr New64( IntPtr image );
		/// <summary>
		/// Returns nothing, so Delete has no way to learn from this call whether the native release
		/// succeeded.
		/// </summary>
		[DllImport( "ABCpdf13-32.dll", EntryPoint="NImage_Delete", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl )] public static extern void Delete32( IntPtr image );
		[DllImport( "ABCpdf13-64.dll", EntryPoint="NImage_Delete", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl )] public static extern void Delete64( IntPtr image );

		/// <summary>
		/// The error text comes back as a BSTR, which the marshaller copies into a managed string
		/// and then frees.
		/// </summary>
		[DllImport( "ABCpdf13-32.dll", EntryPoint="NImage_SetFile", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl )] public static extern void SetFile32( IntPtr image, string path, [MarshalAs( UnmanagedType.BStr )] out string err );
		[DllImport( "ABCpdf13-64.dll", EntryPoint="NImage_SetFile", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl )] public static extern void SetFile64( IntPtr image, string path, [MarshalAs( UnmanagedType.BStr )] out string err );
		/// <summary>
		/// byte[] is blittable, so the marshaller can hand native code a pointer into the managed
		/// array rather than a separate buffer; len tells the native side how many bytes to read.
		/// </summary>
		[DllImport( "ABCpdf13-32.dll", EntryPoint="NImage_SetData", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl )] public static extern void SetData32( IntPtr image, byte [] data, int len, [MarshalAs( UnmanagedType.BStr )] out string err );
		[DllImport( "ABCpdf13-64.dll", EntryPoint="NImage_SetData", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl )] public static extern void SetData64( IntPtr image, byte [] data, int len, [MarshalAs( UnmanagedType.BStr )] out string err );
		/// <summary>
		/// ref IntPtr is marshalled as a pointer to the caller's variable, which is how a change
		/// made by native code reaches SetDataAdopt's ref data argument.
		/// </summary>
		[DllImport( "ABCpdf13-32.dll", EntryPoint="NImage_SetDataAdopt", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl )] public static extern void SetDataAdopt32( IntPtr image, ref IntPtr data, long pos, long len, bool adopt, [MarshalAs( UnmanagedType.BStr )] out string err );
		[DllImport( "ABCpdf13-64.dll", EntryPoint="NImage_SetDataAdopt", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl )] public static extern void SetDataAdopt64( IntPtr image, ref IntPtr data, long pos, long len, bool adopt, [MarshalAs( UnmanagedType.BStr )] out string err );
		/// <summary>
		/// The bool invert is marshalled as a 4-byte BOOL, so native code sees 1 for true and 0 for
		/// false.
		/// </summary>
		[DllImport( "ABCpdf13-32.dll", EntryPoint="NImage_SetMask", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl )] public static extern void SetMask32( IntPtr image, IntPtr mask, bool invert, [MarshalAs( UnmanagedType.BStr )] out string err );
		[DllImport( "ABCpdf13-64.dll", EntryPoint="NImage_SetMask", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl )] public static extern void SetMask64( IntPtr image, IntPtr mask, bool invert, [MarshalAs( UnmanagedType.BStr )] out string err );
		/// <summary>
		/// Returns a BSTR that the marshaller copies into a managed string and frees; a null BSTR
		/// becomes a null string.
		/// </summary>
		[DllImport( "ABCpdf13-32.dll", EntryPoint="NImage_get_Type", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl )] [return: MarshalAs( UnmanagedType.BStr )] public static extern string GetImageType32( IntPtr image );
		[DllImport( "ABCpdf13-64.dll", EntryPoint="NImage_get_Type", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl )] [return: MarshalAs( UnmanagedType.BStr )] public static extern string GetImageType64( IntPtr image );
		/// <summary>
		/// Both SetModule imports take a 32-bit int on either build, so val is never widened for
		/// the 64-bit library.
		/// </summary>
		[DllImport( "ABCpdf13-32.dll", EntryPoint="NImage_SetModule", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl )] public static extern void SetModule32( IntPtr image, int val );
		[DllImport( "ABCpdf13-64.dll", EntryPoint="NImage_SetModule", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl )] public static extern void SetModule64( IntPtr image, int val );
		[DllImport( "ABCpdf13-32.dll", EntryPoint="NImage_SetEPSDefaults", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl )] public static extern void SetEPSDefaults32( IntPtr image, int errorHandling );
		[DllImport( "ABCpdf13-64.dll", EntryPoint="NImage_SetEPSDefaults", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl )] public static extern void SetEPSDefaults64( IntPtr image, int errorHandling );
		/// <summary>
		/// The frame count comes back as a 32-bit int on both builds.
		/// </summary>
		[DllImport( "ABCpdf13-32.dll", EntryPoint="NImage_get_FrameCount", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl )] public static extern int GetFrameCount32( IntPtr image );
		[DllImport( "ABCpdf13-64.dll", EntryPoint="NImage_get_FrameCount", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl )] public static extern int GetFrameCount64( IntPtr image );
		[DllImport( "ABCpdf13-32.dll", EntryPoint="NImage_get_FrameRate", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl )] public static extern double GetFrameRate32( IntPtr image );
		[DllImport( "ABCpdf13-64.dll", EntryPoint="NImage_get_FrameRate", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl )] public static extern double GetFrameRate64( IntPtr image );
		/// <summary>
		/// Getter and setter for the frame index are separate exports, get_Frame and put_Frame,
		/// each imported for both bitnesses.
		/// </summary>
		[DllImport( "ABCpdf13-32.dll", EntryPoint="NImage_get_Frame", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl )] public static extern int GetFrame32( IntPtr image );
		[DllImport( "ABCpdf13-64.dll", EntryPoint="NImage_get_Frame", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl )] public static extern int GetFrame64( IntPtr image );
		[DllImport( "ABCpdf13-32.dll", EntryPoint="NImage_put_Frame", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl )] public static extern void PutFrame32( IntPtr image, int frame );
		[DllImport( "ABCpdf13-64.dll", EntryPoint="NImage_put_Frame", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl )] public static extern void PutFrame64( IntPtr image, int frame );
		[DllImport( "ABCpdf13-32.dll", EntryPoint="NImage_get_Width", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl )] public static extern int GetWidth32( IntPtr image );
		[DllImport( "ABCpdf13-64.dll", EntryPoint="NImage_get_Width", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl )] public static extern int GetWidth64( IntPtr image );
		[DllImport( "ABCpdf13-32.dll", EntryPoint="NImage_get_Height", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl )] public static extern int GetHeight32( IntPtr image );
		[DllImport( "ABCpdf13-64.dll", EntryPoint="NImage_get_Height", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl )] public static extern int GetHeight64( IntPtr image );
		/// <summary>
		/// Boolean results use the same default 4-byte BOOL marshalling as GetIndirect.
		/// </summary>
		[DllImport( "ABCpdf13-32.dll", EntryPoint="NImage_get_HasRealRes", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl )] public static extern bool GetHasRealRes32( IntPtr image );
		[DllImport( "ABCpdf13-64.dll", EntryPoint="NImage_get_HasRealRes", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl )] public static extern bool GetHasRealRes64( IntPtr image );
		/// <summary>
		/// Resolutions come back as doubles, so fractional values survive the call.
		/// </summary>
		[DllImport( "ABCpdf13-32.dll", EntryPoint="NImage_get_HRes", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl )] public static extern double GetHRes32( IntPtr image );
		[DllImport( "ABCpdf13-64.dll", EntryPoint="NImage_get_HRes", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl )] public static extern double GetHRes64( IntPtr image );
		[DllImport( "ABCpdf13-32.dll", EntryPoint="NImage_get_VRes", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl )] public static extern double GetVRes32( IntPtr image );
		[DllImport( "ABCpdf13-64.dll", EntryPoint="NImage_get_VRes", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl )] public static extern double GetVRes64( IntPtr image );
		[DllImport( "ABCpdf13-32.dll", EntryPoint="NImage_get_Orientation", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl )] public static extern int GetOrientation32( IntPtr image );
		[DllImport( "ABCpdf13-64.dll", EntryPoint="NImage_get_Orientation", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl )] public static extern int GetOrientation64( IntPtr image );
		/// <summary>
		/// Returns an int from native code alongside taking the orientation value as an int.
		/// </summary>
		[DllImport( "ABCpdf13-32.dll", EntryPoint="NImage_ApplyOrientation", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl )] public static extern int ApplyOrientation32( IntPtr image, int orientation );
		[DllImport( "ABCpdf13-64.dll", EntryPoint="NImage_ApplyOrientation", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl )] public static extern int ApplyOrientation64( IntPtr image, int orientation );
		/// <summary>
		/// name goes out as UTF-16 per CharSet.Unicode; the BSTR result is copied into a managed
		/// string and freed by the marshaller.
		/// </summary>
		[DllImport( "ABCpdf13-32.dll", EntryPoint="NImage_GetInfo", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl )] [return: MarshalAs( UnmanagedType.BStr )] public static extern string GetInfo32( IntPtr image, string name );
		[DllImport( "ABCpdf13-64.dll", EntryPoint="NImage_GetInfo", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl )] [return: MarshalAs( UnmanagedType.BStr )] public static extern string GetInfo64( IntPtr image, string name );
		/// <summary>
		/// Returns a raw rectangle pointer that the Selection property wraps in NRect.
		/// </summary>
		[DllImport( "ABCpdf13-32.dll", EntryPoint="NImage_get_Selection", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl )] public static extern IntPtr GetSelection32( IntPtr image );
		[DllImport( "ABCpdf13-64.dll", EntryPoint="NImage_get_Selection", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl )] public static extern IntPtr GetSelection64( IntPtr image );
		/// <summary>
		/// Same shape as get_Selection; BoundingBox wraps the returned pointer in the same way.
		/// </summary>
		[DllImport( "ABCpdf13-32.dll", EntryPoint="NImage_get_BoundingBox", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl )] public static extern IntPtr GetBoundingBox32( IntPtr image );
		[DllImport( "ABCpdf13-64.dll", EntryPoint="NImage_get_BoundingBox", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl )] public static extern IntPtr GetBoundingBox64( IntPtr image );
		/// <summary>
		/// Read by the Indirect property on every access.
		/// </summary>
		[DllImport( "ABCpdf13-32.dll", EntryPoint="NImage_get_Indirect", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl )] public static extern bool GetIndirect32( IntPtr image );
		[DllImport( "ABCpdf13-64.dll", EntryPoint="NImage_get_Indirect", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl )] public static extern bool GetIndirect64( IntPtr image );
		/// <summary>
		/// Takes only the image pointer and returns nothing, so Clear cannot report a native
		/// failure.
		/// </summary>
		[DllImport( "ABCpdf13-32.dll", EntryPoint="NImage_Clear", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl )] public static extern void Clear32( IntPtr image );
		[DllImport( "ABCpdf13-64.dll", EntryPoint="NImage_Clear", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl )] public static extern void Clear64( IntPtr image );
	}
}}
