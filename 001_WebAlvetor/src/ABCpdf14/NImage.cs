/*
 * Wraps a native image object in a struct that holds only its pointer, and forwards image
 * operations to exports of a 32-bit or 64-bit native library, chosen on each call by
 * Product.Uses32Bit. New creates the native object and takes a managed reference through
 * ManagedInvoke.AddRef. Delete frees the object and drops that reference, so each value from New
 * needs exactly one Delete. In between, callers load content with SetFile, SetData or
 * SetDataAdopt, may attach a mask and pick a frame, then read size, resolution, orientation and
 * rectangles. Because only the pointer is stored, copies of the struct share one native object and
 * compare equal.
 */
using System;
using System.Runtime.InteropServices;
using System.Reflection.Emit;
using System.Diagnostics;
using System.Security;
using System.Security.Policy;
using System.Reflection.Metadata;
using Microsoft.Win32;
using System.Runtime.CompilerServices;

namespace WebAlvetor.ABCpdf14
{
	namespace Internal
	{
		#region NImage
		/// <summary>
		/// Only the ptr field is ever handed to native code, never the struct itself, so the
		/// runtime is free to choose the struct's layout.
		/// </summary>
		[StructLayout(LayoutKind.Auto)]
		[SecuritySafeCritical]
		internal struct NImage :INOwnedPtr, INPtr, IEquatable<NImage>
		{
			/// <summary>
			/// On runtimes that apply it, this attribute skips the per-call unmanaged-code
			/// permission stack walk for every import declared below.
			/// </summary>
			[SuppressUnmanagedCodeSecurity]
			private static class UnsafeNativeMethods
			{
				/// <summary>
				/// Each export is declared twice with the same entry point, once per DLL bitness,
				/// and every wrapper method picks one of the two. The first argument is always the
				/// native object pointer. For New it is ManagedInvoke.Data instead, and a zero
				/// result means creation failed.
				/// </summary>
				[DllImport("ABCpdf14-32.dll",EntryPoint="NImage_New",ExactSpelling=true,CallingConvention=CallingConvention.Cdecl,SetLastError=true,CharSet=CharSet.Unicode)] public static extern IntPtr NImage_New32 (IntPtr o);
				[DllImport("ABCpdf14-64.dll",EntryPoint="NImage_New",ExactSpelling=true,CallingConvention=CallingConvention.Cdecl,SetLastError=true,CharSet=CharSet.Unicode)] public static extern IntPtr NImage_New64 (IntPtr o);
				[DllImport("ABCpdf14-32.dll",EntryPoint="NImage_Delete",ExactSpelling=true,CallingConvention=CallingConvention.Cdecl,SetLastError=true,CharSet=CharSet.Unicode)] public static extern void NImage_Delete32 (IntPtr o);
				[DllImport("ABCpdf14-64.dll",EntryPoint="NImage_Delete",ExactSpelling=true,CallingConvention=CallingConvention.Cdecl,SetLastError=true,CharSet=CharSet.Unicode)] public static extern void NImage_Delete64 (IntPtr o);
				/// <summary>
				/// With CharSet.Unicode the path goes across as a UTF-16 string. The error text
				/// comes back as a BSTR, which the marshaller turns into a managed string and then
				/// frees.
				/// </summary>
				[DllImport("ABCpdf14-32.dll",EntryPoint="NImage_SetFile",ExactSpelling=true,CallingConvention=CallingConvention.Cdecl,SetLastError=true,CharSet=CharSet.Unicode)] public static extern void NImage_SetFile32 (IntPtr o, String path, [MarshalAs(UnmanagedType.BStr)] out String outErr);
				[DllImport("ABCpdf14-64.dll",EntryPoint="NImage_SetFile",ExactSpelling=true,CallingConvention=CallingConvention.Cdecl,SetLastError=true,CharSet=CharSet.Unicode)] public static extern void NImage_SetFile64 (IntPtr o, String path, [MarshalAs(UnmanagedType.BStr)] out String outErr);
				/// <summary>
				/// Only the array is marshalled, not its length, so len must tell the native side
				/// how many bytes to read. It should not exceed data.Length.
				/// </summary>
				[DllImport("ABCpdf14-32.dll",EntryPoint="NImage_SetData",ExactSpelling=true,CallingConvention=CallingConvention.Cdecl,SetLastError=true,CharSet=CharSet.Unicode)] public static extern void NImage_SetData32 (IntPtr o, byte[] data, int len, [MarshalAs(UnmanagedType.BStr)] out String outErr);
				[DllImport("ABCpdf14-64.dll",EntryPoint="NImage_SetData",ExactSpelling=true,CallingConvention=CallingConvention.Cdecl,SetLastError=true,CharSet=CharSet.Unicode)] public static extern void NImage_SetData64 (IntPtr o, byte[] data, int len, [MarshalAs(UnmanagedType.BStr)] out String outErr);
				/// <summary>
				/// The data pointer is passed by reference, so the native call can overwrite the
				/// caller's IntPtr. The adopt flag and the 64-bit pos and len travel alongside it.
				/// </summary>
				[DllImport("ABCpdf14-32.dll",EntryPoint="NImage_SetDataAdopt",ExactSpelling=true,CallingConvention=CallingConvention.Cdecl,SetLastError=true,CharSet=CharSet.Unicode)] public static extern void NImage_SetDataAdopt32 (IntPtr o, ref IntPtr data, long pos, long len, bool adopt, [MarshalAs(UnmanagedType.BStr)] out String outErr);
				[DllImport("ABCpdf14-64.dll",EntryPoint="NImage_SetDataAdopt",ExactSpelling=true,CallingConvention=CallingConvention.Cdecl,SetLastError=true,CharSet=CharSet.Unicode)] public static extern void NImage_SetDataAdopt64 (IntPtr o, ref IntPtr data, long pos, long len, bool adopt, [MarshalAs(UnmanagedType.BStr)] out String outErr);
				/// <summary>
				/// The mask goes across as a raw native pointer. A null NImage mask therefore
				/// arrives as IntPtr.Zero.
				/// </summary>
				[DllImport("ABCpdf14-32.dll",EntryPoint="NImage_SetMask",ExactSpelling=true,CallingConvention=CallingConvention.Cdecl,SetLastError=true,CharSet=CharSet.Unicode)] public static extern void NImage_SetMask32 (IntPtr o, IntPtr msk, bool invert, [MarshalAs(UnmanagedType.BStr)] out String outErr);
				[DllImport("ABCpdf14-64.dll",EntryPoint="NImage_SetMask",ExactSpelling=true,CallingConvention=CallingConvention.Cdecl,SetLastError=true,CharSet=CharSet.Unicode)] public static extern void NImage_SetMask64 (IntPtr o, IntPtr msk, bool invert, [MarshalAs(UnmanagedType.BStr)] out String outErr);
				/// <summary>
				/// The returned BSTR is converted to a managed string, and the marshaller releases
				/// the native copy.
				/// </summary>
				[DllImport("ABCpdf14-32.dll",EntryPoint="NImage_get_Type",ExactSpelling=true,CallingConvention=CallingConvention.Cdecl,SetLastError=true,CharSet=CharSet.Unicode)] 	[return: MarshalAs(UnmanagedType.BStr)] public static extern String NImage_get_Type32 (IntPtr o);
				[DllImport("ABCpdf14-64.dll",EntryPoint="NImage_get_Type",ExactSpelling=true,CallingConvention=CallingConvention.Cdecl,SetLastError=true,CharSet=CharSet.Unicode)] 	[return: MarshalAs(UnmanagedType.BStr)] public static extern String NImage_get_Type64 (IntPtr o);
				[DllImport("ABCpdf14-32.dll",EntryPoint="NImage_SetModule",ExactSpelling=true,CallingConvention=CallingConvention.Cdecl,SetLastError=true,CharSet=CharSet.Unicode)] public static extern void NImage_SetModule32 (IntPtr o, int x);
				[DllImport("ABCpdf14-64.dll",EntryPoint="NImage_SetModule",ExactSpelling=true,CallingConvention=CallingConvention.Cdecl,SetLastError=true,CharSet=CharSet.Unicode)] public static extern void NImage_SetModule64 (IntPtr o, int x);
				[DllImport("ABCpdf14-32.dll",EntryPoint="NImage_SetEPSDefaults",ExactSpelling=true,CallingConvention=CallingConvention.Cdecl,SetLastError=true,CharSet=CharSet.Unicode)] public static extern void NImage_SetEPSDefaults32 (IntPtr o, int errorHandling);
				[DllImport("ABCpdf14-64.dll",EntryPoint="NImage_SetEPSDefaults",ExactSpelling=true,CallingConvention=CallingConvention.Cdecl,SetLastError=true,CharSet=CharSet.Unicode)] public static extern void NImage_SetEPSDefaults64 (IntPtr o, int errorHandling);
				[DllImport("ABCpdf14-32.dll",EntryPoint="NImage_get_FrameCount",ExactSpelling=true,CallingConvention=CallingConvention.Cdecl,SetLastError=true,CharSet=CharSet.Unicode)] public static extern Int32 NImage_get_FrameCount32 (IntPtr o);
				[DllImport("ABCpdf14-64.dll",EntryPoint="NImage_get_FrameCount",ExactSpelling=true,CallingConvention=CallingConvention.Cdecl,SetLastError=true,CharSet=CharSet.Unicode)] public static extern Int32 NImage_get_FrameCount64 (IntPtr o);
				[DllImport("ABCpdf14-32.dll",EntryPoint="NImage_get_FrameRate",ExactSpelling=true,CallingConvention=CallingConvention.Cdecl,SetLastError=true,CharSet=CharSet.Unicode)] 	 public static extern double NImage_get_FrameRate32 (IntPtr o);
				[DllImport("ABCpdf14-64.dll",EntryPoint="NImage_get_FrameRate",ExactSpelling=true,CallingConvention=CallingConvention.Cdecl,SetLastError=true,CharSet=CharSet.Unicode)] 	 public static extern double NImage_get_FrameRate64 (IntPtr o);
				[DllImport("ABCpdf14-32.dll",EntryPoint="NImage_get_Frame",ExactSpelling=true,CallingConvention=CallingConvention.Cdecl,SetLastError=true,CharSet=CharSet.Unicode)] public static extern Int32 NImage_get_Frame32 (IntPtr o);
				[DllImport("ABCpdf14-64.dll",EntryPoint="NImage_get_Frame",ExactSpelling=true,CallingConvention=CallingConvention.Cdecl,SetLastError=true,CharSet=CharSet.Unicode)] public static extern Int32 NImage_get_Frame64 (IntPtr o);
				[DllImport("ABCpdf14-32.dll",EntryPoint="NImage_put_Frame",ExactSpelling=true,CallingConvention=CallingConvention.Cdecl,SetLastError=true,CharSet=CharSet.Unicode)] public static extern void NImage_put_Frame32 (IntPtr o, int set);
				[DllImport("ABCpdf14-64.dll",EntryPoint="NImage_put_Frame",ExactSpelling=true,CallingConvention=CallingConvention.Cdecl,SetLastError=true,CharSet=CharSet.Unicode)] public static extern void NImage_put_Frame64 (IntPtr o, int set);
				[DllImport("ABCpdf14-32.dll",EntryPoint="NImage_get_Width",ExactSpelling=true,CallingConvention=CallingConvention.Cdecl,SetLastError=true,CharSet=CharSet.Unicode)] public static extern Int32 NImage_get_Width32 (IntPtr o);
				[DllImport("ABCpdf14-64.dll",EntryPoint="NImage_get_Width",ExactSpelling=true,CallingConvention=CallingConvention.Cdecl,SetLastError=true,CharSet=CharSet.Unicode)] public static extern Int32 NImage_get_Width64 (IntPtr o);
				[DllImport("ABCpdf14-32.dll",EntryPoint="NImage_get_Height",ExactSpelling=true,CallingConvention=CallingConvention.Cdecl,SetLastError=true,CharSet=CharSet.Unicode)] public static extern Int32 NImage_get_Height32 (IntPtr o);
				[DllImport("ABCpdf14-64.dll",EntryPoint="NImage_get_Height",ExactSpelling=true,CallingConvention=CallingConvention.Cdecl,SetLastError=true,CharSet=CharSet.Unicode)] public static extern Int32 NImage_get_Height64 (IntPtr o);
				[DllImport("ABCpdf14-32.dll",EntryPoint="NImage_get_HasRealRes",ExactSpelling=true,CallingConvention=CallingConvention.Cdecl,SetLastError=true,CharSet=CharSet.Unicode)] public static extern bool NImage_get_HasRealRes32 (IntPtr o);
				[DllImport("ABCpdf14-64.dll",EntryPoint="NImage_get_HasRealRes",ExactSpelling=true,CallingConvention=CallingConvention.Cdecl,SetLastError=true,CharSet=CharSet.Unicode)] public static extern bool NImage_get_HasRealRes64 (IntPtr o);
				[DllImport("ABCpdf14-32.dll",EntryPoint="NImage_get_HRes",ExactSpelling=true,CallingConvention=CallingConvention.Cdecl,SetLastError=true,CharSet=CharSet.Unicode)] public static extern double NImage_get_HRes32 (IntPtr o);
				[DllImport("ABCpdf14-64.dll",EntryPoint="NImage_get_HRes",ExactSpelling=true,CallingConvention=CallingConvention.Cdecl,SetLastError=true,CharSet=CharSet.Unicode)] public static extern double NImage_get_HRes64 (IntPtr o);
				[DllImport("ABCpdf14-32.dll",EntryPoint="NImage_get_VRes",ExactSpelling=true,CallingConvention=CallingConvention.Cdecl,SetLastError=true,CharSet=CharSet.Unicode)] public static extern double NImage_get_VRes32 (IntPtr o);
				[DllImport("ABCpdf14-64.dll",EntryPoint="NImage_get_VRes",ExactSpelling=true,CallingConvention=CallingConvention.Cdecl,SetLastError=true,CharSet=CharSet.Unicode)] public static extern double NImage_get_VRes64 (IntPtr o);
				[DllImport("ABCpdf14-32.dll",EntryPoint="NImage_get_Orientation",ExactSpelling=true,CallingConvention=CallingConvention.Cdecl,SetLastError=true,CharSet=CharSet.Unicode)] public static extern int NImage_get_Orientation32 (IntPtr o);
				[DllImport("ABCpdf14-64.dll",EntryPoint="NImage_get_Orientation",ExactSpelling=true,CallingConvention=CallingConvention.Cdecl,SetLastError=true,CharSet=CharSet.Unicode)] public static extern int NImage_get_Orientation64 (IntPtr o);
				/// <summary>
				/// The native int result is declared here, but the AppliedOrientation setter
				/// discards it.
				/// </summary>
				[DllImport("ABCpdf14-32.dll",EntryPoint="NImage_ApplyOrientation",ExactSpelling=true,CallingConvention=CallingConvention.Cdecl,SetLastError=true,CharSet=CharSet.Unicode)] public static extern int NImage_ApplyOrientation32 (IntPtr o, int resetDpi);
				[DllImport("ABCpdf14-64.dll",EntryPoint="NImage_ApplyOrientation",ExactSpelling=true,CallingConvention=CallingConvention.Cdecl,SetLastError=true,CharSet=CharSet.Unicode)] public static extern int NImage_ApplyOrientation64 (IntPtr o, int resetDpi);
				/// <summary>
				/// Takes a UTF-16 key and returns a BSTR that is marshalled to a managed string.
				/// AppliedOrientation relies on this to read a value that has no dedicated getter.
				/// </summary>
				[DllImport("ABCpdf14-32.dll",EntryPoint="NImage_GetInfo",ExactSpelling=true,CallingConvention=CallingConvention.Cdecl,SetLastError=true,CharSet=CharSet.Unicode)] 	 [return: MarshalAs(UnmanagedType.BStr)] public static extern String NImage_GetInfo32 (IntPtr o, String what);
				[DllImport("ABCpdf14-64.dll",EntryPoint="NImage_GetInfo",ExactSpelling=true,CallingConvention=CallingConvention.Cdecl,SetLastError=true,CharSet=CharSet.Unicode)] 	 [return: MarshalAs(UnmanagedType.BStr)] public static extern String NImage_GetInfo64 (IntPtr o, String what);
				/// <summary>
				/// Returns a raw rectangle pointer that the Selection property wraps in an NRect.
				/// </summary>
				[DllImport("ABCpdf14-32.dll",EntryPoint="NImage_get_Selection",ExactSpelling=true,CallingConvention=CallingConvention.Cdecl,SetLastError=true,CharSet=CharSet.Unicode)] 	 public static extern IntPtr NImage_get_Selection32 (IntPtr o);
				[DllImport("ABCpdf14-64.dll",EntryPoint="NImage_get_Selection",ExactSpelling=true,CallingConvention=CallingConvention.Cdecl,SetLastError=true,CharSet=CharSet.Unicode)] 	 public static extern IntPtr NImage_get_Selection64 (IntPtr o);
				[DllImport("ABCpdf14-32.dll",EntryPoint="NImage_get_BoundingBox",ExactSpelling=true,CallingConvention=CallingConvention.Cdecl,SetLastError=true,CharSet=CharSet.Unicode)] public static extern IntPtr NImage_get_BoundingBox32 (IntPtr o);
				[DllImport("ABCpdf14-64.dll",EntryPoint="NImage_get_BoundingBox",ExactSpelling=true,CallingConvention=CallingConvention.Cdecl,SetLastError=true,CharSet=CharSet.Unicode)] public static extern IntPtr NImage_get_BoundingBox64 (IntPtr o);
				[DllImport("ABCpdf14-32.dll",EntryPoint="NImage_get_Indirect",ExactSpelling=true,CallingConvention=CallingConvention.Cdecl,SetLastError=true,CharSet=CharSet.Unicode)] public static extern bool NImage_get_Indirect32 (IntPtr o);
				[DllImport("ABCpdf14-64.dll",EntryPoint="NImage_get_Indirect",ExactSpelling=true,CallingConvention=CallingConvention.Cdecl,SetLastError=true,CharSet=CharSet.Unicode)] public static extern bool NImage_get_Indirect64 (IntPtr o);
				[DllImport("ABCpdf14-32.dll",EntryPoint="NImage_Clear",ExactSpelling=true,CallingConvention=CallingConvention.Cdecl,SetLastError=true,CharSet=CharSet.Unicode)] public static extern void NImage_Clear32 (IntPtr o);
				[DllImport("ABCpdf14-64.dll",EntryPoint="NImage_Clear",ExactSpelling=true,CallingConvention=CallingConvention.Cdecl,SetLastError=true,CharSet=CharSet.Unicode)] public static extern void NImage_Clear64 (IntPtr o);

			}
			/// <summary>
			/// IntPtr.Zero marks a null wrapper; both default(NImage) and a failed New produce it.
			/// The field is hidden from debugger views.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] private IntPtr ptr;
			/// <summary>
			/// Used only by New: it stores the pointer and adds the managed reference that Delete
			/// later removes.
			/// </summary>
			private NImage(IntPtr a) {ptr=a; ManagedInvoke.AddRef(ptr); }
			/// <summary>
			/// Wraps an existing pointer without calling AddRef. The ownPtr argument is not read.
			/// </summary>
			internal NImage(bool ownPtr, IntPtr p) {ptr=p;}
			public bool IsNull
			{
				// True for default(NImage), which is also what New returns when native creation
				// yields a zero pointer.
				get { return ptr==IntPtr.Zero; }
			}
			internal IntPtr P
			{
				get { return ptr; }
			}
			/// <summary>
			/// Boxed comparison: any object that is not an NImage is unequal. Otherwise the check
			/// falls through to pointer equality.
			/// </summary>
			public override bool Equals(Object obj) {return ((obj is NImage) &&  (this==(NImage)obj)); }
			/// <summary>
			/// Hashes the pointer, so wrappers that are equal under == always produce the same
			/// hash.
			/// </summary>
			public override int GetHashCode() { return ptr.GetHashCode(); }
			public static bool operator==(NImage v0, NImage v1) { return (v0.ptr==v1.ptr); }
			public static bool operator!=(NImage v0, NImage v1) { return (v0.ptr!=v1.ptr); }
			public bool Equals(NImage v) { return this==v; }
			/// <summary>
			/// Frees the native object first and then drops the managed reference using the same
			/// pointer value. The ptr field is not cleared, so this copy and any other copies keep
			/// the freed address and must not be used afterwards.
			/// </summary>
			public void Delete()
			{	if (Product.Uses32Bit) UnsafeNativeMethods.NImage_Delete32(ptr);
				else UnsafeNativeMethods.NImage_Delete64(ptr);
				ManagedInvoke.DecRef(ptr); }
			/// <summary>
			/// XPath.DemandRead gets the path by reference and can therefore replace it before the
			/// native call sees it. NativeInvoke.NI runs before the load, as it does in every
			/// content-changing method here. The wrapper raises nothing itself; any error text
			/// arrives in outErr for the caller to inspect.
			/// </summary>
			public void SetFile(string path,out String outErr){ XPath.DemandRead(ref path);  NativeInvoke.NI(); if (Product.Uses32Bit) UnsafeNativeMethods.NImage_SetFile32(ptr,path,out outErr); else UnsafeNativeMethods.NImage_SetFile64(ptr,path,out outErr); }
			/// <summary>
			/// Passes the byte array and the caller's length straight through. For example, a
			/// 10,000-byte buffer with len 4,096 hands over only the first 4,096 bytes.
			/// </summary>
			public void SetData(byte[] data,int len,out String outErr){ NativeInvoke.NI(); if (Product.Uses32Bit) UnsafeNativeMethods.NImage_SetData32(ptr,data,len,out outErr); else UnsafeNativeMethods.NImage_SetData64(ptr,data,len,out outErr); }
			/// <summary>
			/// Loads from unmanaged memory starting at pos for len bytes. Because data is passed by
			/// reference, the caller's pointer may differ after the call, depending on adopt and
			/// the native side.
			/// </summary>
			public void SetDataAdopt(ref IntPtr data,long pos,long len,bool adopt,out String outErr){ NativeInvoke.NI(); if (Product.Uses32Bit) UnsafeNativeMethods.NImage_SetDataAdopt32(ptr,ref data,pos,len,adopt,out outErr); else UnsafeNativeMethods.NImage_SetDataAdopt64(ptr,ref data,pos,len,adopt,out outErr); }
			/// <summary>
			/// Attaches another image as this image's mask, passing only its pointer, so the mask
			/// wrapper's lifetime stays with the caller. The invert flag goes straight through.
			/// </summary>
			public void SetMask(NImage msk,bool invert,out String outErr){ NativeInvoke.NI(); if (Product.Uses32Bit) UnsafeNativeMethods.NImage_SetMask32(ptr,msk.ptr,invert,out outErr); else UnsafeNativeMethods.NImage_SetMask64(ptr,msk.ptr,invert,out outErr); }
			/// <summary>
			/// Unlike the loaders, this call and SetEPSDefaults skip NativeInvoke.NI and pass the
			/// integer straight through.
			/// </summary>
			public void SetModule(int val){  if (Product.Uses32Bit) UnsafeNativeMethods.NImage_SetModule32(ptr,val); else UnsafeNativeMethods.NImage_SetModule64(ptr,val); }
			/// <summary>
			/// The errorHandling code is forwarded to the native side untouched.
			/// </summary>
			public void SetEPSDefaults(int errorHandling){  if (Product.Uses32Bit) UnsafeNativeMethods.NImage_SetEPSDefaults32(ptr,errorHandling); else UnsafeNativeMethods.NImage_SetEPSDefaults64(ptr,errorHandling); }
			/// <summary>
			/// A new native image; the private constructor takes the reference that Delete drops.
			/// </summary>
			public static NImage New() { IntPtr p = Product.Uses32Bit ? UnsafeNativeMethods.NImage_New32(ManagedInvoke.Data) : UnsafeNativeMethods.NImage_New64(ManagedInvoke.Data); return p == IntPtr.Zero ? new NImage() : new NImage(p); }
			/// <summary>
			/// The type string comes from the native object on every read; nothing is cached in the
			/// struct.
			/// </summary>
			public string Type {get { if (Product.Uses32Bit) return UnsafeNativeMethods.NImage_get_Type32(ptr); else return UnsafeNativeMethods.NImage_get_Type64(ptr);}}
			/// <summary>
			/// Like every getter here, it queries native state anew on each access, so the value
			/// can change after a load or Clear.
			/// </summary>
			public int FrameCount {get { if (Product.Uses32Bit) return UnsafeNativeMethods.NImage_get_FrameCount32(ptr); else return UnsafeNativeMethods.NImage_get_FrameCount64(ptr);}}
			/// <summary>
			/// Width and Height are native integers that are read anew on each access.
			/// </summary>
			public int Width {get { if (Product.Uses32Bit) return UnsafeNativeMethods.NImage_get_Width32(ptr); else return UnsafeNativeMethods.NImage_get_Width64(ptr);}}
			public int Height {get { if (Product.Uses32Bit) return UnsafeNativeMethods.NImage_get_Height32(ptr); else return UnsafeNativeMethods.NImage_get_Height64(ptr);}}
			/// <summary>
			/// HRes and VRes are returned as native doubles whether or not this flag reports a real
			/// resolution.
			/// </summary>
			public bool HasRealRes {get { if (Product.Uses32Bit) return UnsafeNativeMethods.NImage_get_HasRealRes32(ptr); else return UnsafeNativeMethods.NImage_get_HasRealRes64(ptr);}}
			public double HRes {get { if (Product.Uses32Bit) return UnsafeNativeMethods.NImage_get_HRes32(ptr); else return UnsafeNativeMethods.NImage_get_HRes64(ptr);}}
			public double VRes {get { if (Product.Uses32Bit) return UnsafeNativeMethods.NImage_get_VRes32(ptr); else return UnsafeNativeMethods.NImage_get_VRes64(ptr);}}
			/// <summary>
			/// Reads the orientation value stored with the image. AppliedOrientation reports the
			/// orientation that has been applied, read through GetInfo.
			/// </summary>
			public int Orientation {get { if (Product.Uses32Bit) return UnsafeNativeMethods.NImage_get_Orientation32(ptr); else return UnsafeNativeMethods.NImage_get_Orientation64(ptr);}}
			/// <summary>
			/// A generic key lookup that returns the native string unchanged. It is the only route
			/// for values without their own export.
			/// </summary>
			public string GetInfo(string what) { return Product.Uses32Bit ? UnsafeNativeMethods.NImage_GetInfo32(ptr, what) : UnsafeNativeMethods.NImage_GetInfo64(ptr, what); }
			/// <summary>
			/// The orientation applied to the current frame: read back through GetInfo and applied
			/// through the engine's ApplyOrientation.
			/// </summary>
			public int AppliedOrientation
			{
				// Parses the GetInfo result as an integer. TryParse leaves v at 0 on null or
				// non-numeric text, so "6" yields 6 and "n/a" yields 0; a 0 therefore cannot be
				// told apart from a failed lookup.
				get { int v; int.TryParse(GetInfo("AppliedOrientation"), out v); return v; }
				// After NativeInvoke.NI, passes the value as the native ApplyOrientation argument
				// and ignores the int it returns.
				set { NativeInvoke.NI(); if (Product.Uses32Bit) UnsafeNativeMethods.NImage_ApplyOrientation32(ptr, value); else UnsafeNativeMethods.NImage_ApplyOrientation64(ptr, value); }
			}
			/// <summary>
			/// Read as a native double alongside FrameCount; neither value is checked against the
			/// other.
			/// </summary>
			public double FrameRate {get { if (Product.Uses32Bit) return UnsafeNativeMethods.NImage_get_FrameRate32(ptr); else return UnsafeNativeMethods.NImage_get_FrameRate64(ptr);}}
			/// <summary>
			/// Getting reads the current frame index. Setting calls NativeInvoke.NI first and then
			/// forwards the index to the native side unchecked, so range checks against FrameCount
			/// are left to the caller or the native side.
			/// </summary>
			public int Frame {get { if (Product.Uses32Bit) return UnsafeNativeMethods.NImage_get_Frame32(ptr); else return UnsafeNativeMethods.NImage_get_Frame64(ptr);} set { NativeInvoke.NI(); if (Product.Uses32Bit) UnsafeNativeMethods.NImage_put_Frame32(ptr,value); else UnsafeNativeMethods.NImage_put_Frame64(ptr,value); } }
			/// <summary>
			/// Each read calls the native getter again and wraps the returned pointer in a new
			/// NRect through its (false, pointer) constructor.
			/// </summary>
			public NRect Selection{get { if (Product.Uses32Bit) return new NRect(false,UnsafeNativeMethods.NImage_get_Selection32(ptr)); else return new NRect(false,UnsafeNativeMethods.NImage_get_Selection64(ptr)); } }
			/// <summary>
			/// Follows the same per-read pattern as Selection, using the bounding-box export.
			/// </summary>
			public NRect BoundingBox{get { if (Product.Uses32Bit) return new NRect(false,UnsafeNativeMethods.NImage_get_BoundingBox32(ptr)); else return new NRect(false,UnsafeNativeMethods.NImage_get_BoundingBox64(ptr)); } }
			/// <summary>
			/// Returns the native flag on each read; no managed state is involved.
			/// </summary>
			public bool Indirect {get { if (Product.Uses32Bit) return UnsafeNativeMethods.NImage_get_Indirect32(ptr); else return UnsafeNativeMethods.NImage_get_Indirect64(ptr);}}
			/// <summary>
			/// Calls NativeInvoke.NI and then clears the native image in place. The pointer stays
			/// valid, so Delete is still required afterwards.
			/// </summary>
			public void Clear(){  NativeInvoke.NI(); if (Product.Uses32Bit) UnsafeNativeMethods.NImage_Clear32(ptr); else UnsafeNativeMethods.NImage_Clear64(ptr); }


		}
		#endregion
	}
}
