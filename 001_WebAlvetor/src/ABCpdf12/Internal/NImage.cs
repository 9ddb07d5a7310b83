using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf12.Internal {
	#region NImage
	/// <summary>
	/// Value type holding one native image pointer, so copies of an NImage share the same native
	/// object. The Equals, hash and operator members all compare only that pointer. Every member
	/// below forwards `_P` to the matching native entry point.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	[System.Security.SecuritySafeCritical]
	internal struct NImage: INOwnedPtr, INPtr, IEquatable<NImage> {
		#region Fields
		/// <summary>
		/// Native handle for the image, and the only state the struct has. A default-constructed
		/// NImage leaves it as IntPtr.Zero, which IsNull reports.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr _P;
		#endregion
		#region Constructor & Destructor
		/// <summary>
		/// Takes a pointer fresh from native code and registers it with ManagedInvoke.AddRef. New
		/// uses this path, and Delete later calls ManagedInvoke.DecRef to balance that count.
		/// </summary>
		private NImage(IntPtr p) {
			_P = p;
			ManagedInvoke.AddRef(_P);
		}
		/// <summary>
		/// Wraps an existing pointer without calling AddRef, so no reference is added here. The
		/// bool argument is never read; it only tells this overload apart from the private one.
		/// </summary>
		internal NImage(bool dummy, IntPtr p) {
			_P = p;
		}
		#endregion
		#region Properties
		/// <summary>
		/// True only for a handle equal to IntPtr.Zero, such as a default struct. Calling native
		/// members on such a handle passes a zero pointer straight through.
		/// </summary>
		public bool IsNull => _P == IntPtr.Zero;
		internal IntPtr P => _P;
		#endregion
		#region Overrides
		/// <summary>
		/// Identity equality: two wrappers are equal exactly when they hold the same pointer value.
		/// A boxed value of any other type is never equal.
		/// </summary>
		public override bool Equals(Object obj) => obj is NImage && this == (NImage)obj;
		public override int GetHashCode() => _P.GetHashCode();
		#endregion
		#region Overloads
		/// <summary>
		/// Compares raw pointers only, so the state of the native images is never inspected.
		/// GetHashCode hashes the same pointer, keeping hashing consistent with this operator.
		/// </summary>
		public static bool operator ==(NImage p, NImage p2) => p._P == p2._P;
		public static bool operator !=(NImage p, NImage p2) => !(p == p2);
		public bool Equals(NImage other) => this == other;

		#endregion
		#region External Methods
		/// <summary>
		/// Each native entry point is declared twice, once bound to the 32-bit library and once to
		/// the 64-bit one. The instance members choose between them through Product.Uses32Bit.
		/// </summary>
		[System.Security.SuppressUnmanagedCodeSecurity]

		private static class UnsafeNativeMethods {
			/// <summary>
			/// Cdecl with SetLastError, so after any of these calls Marshal.GetLastWin32Error
			/// returns the native error code. CharSet.Unicode marshals string parameters as UTF-16.
			/// </summary>
			[DllImport("ABCpdf12-32", EntryPoint="NImage_New", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
			public static extern IntPtr NImage_New32(IntPtr me);

			[DllImport("ABCpdf12-64", EntryPoint="NImage_New", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
			public static extern IntPtr NImage_New64(IntPtr me);

			[DllImport("ABCpdf12-32", EntryPoint="NImage_Delete", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
			public static extern void NImage_Delete32(IntPtr me);

			[DllImport("ABCpdf12-64", EntryPoint="NImage_Delete", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
			public static extern void NImage_Delete64(IntPtr me);

			/// <summary>
			/// Native failures come back through `error` as a BSTR converted to a managed string,
			/// not as an exception or a return code. Callers must inspect it after the call.
			/// </summary>
			[DllImport("ABCpdf12-32", EntryPoint="NImage_SetFile", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
			public static extern void NImage_SetFile32(IntPtr me, String filename, [MarshalAs(UnmanagedType.BStr)] out String error);

			[DllImport("ABCpdf12-64", EntryPoint="NImage_SetFile", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
			public static extern void NImage_SetFile64(IntPtr me, String filename, [MarshalAs(UnmanagedType.BStr)] out String error);

			/// <summary>
			/// The managed byte array is marshaled as a pointer to unsigned bytes. `nBytes` is
			/// passed separately, so native code reads the count the caller supplies rather than
			/// the array's length.
			/// </summary>
			[DllImport("ABCpdf12-32", EntryPoint="NImage_SetData", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
			public static extern void NImage_SetData32(IntPtr me, [MarshalAs(UnmanagedType.LPArray, ArraySubType=UnmanagedType.U1)] byte[] data, int nBytes, [MarshalAs(UnmanagedType.BStr)] out String error);

			[DllImport("ABCpdf12-64", EntryPoint="NImage_SetData", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
			public static extern void NImage_SetData64(IntPtr me, [MarshalAs(UnmanagedType.LPArray, ArraySubType=UnmanagedType.U1)] byte[] data, int nBytes, [MarshalAs(UnmanagedType.BStr)] out String error);

			/// <summary>
			/// `data` is passed by reference, so the native side can replace the caller's pointer.
			/// The two Int64 dimensions are passed unchanged on both the 32-bit and 64-bit builds.
			/// </summary>
			[DllImport("ABCpdf12-32", EntryPoint="NImage_SetDataAdopt", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
			public static extern void NImage_SetDataAdopt32(IntPtr me, ref IntPtr data, Int64 width, Int64 height, bool incData, [MarshalAs(UnmanagedType.BStr)] out String error);

			[DllImport("ABCpdf12-64", EntryPoint="NImage_SetDataAdopt", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
			public static extern void NImage_SetDataAdopt64(IntPtr me, ref IntPtr data, Int64 width, Int64 height, bool incData, [MarshalAs(UnmanagedType.BStr)] out String error);

			/// <summary>
			/// The mask is passed as another image's raw pointer. Bool parameters here use the
			/// default P/Invoke marshaling as a 4-byte Win32 BOOL.
			/// </summary>
			[DllImport("ABCpdf12-32", EntryPoint="NImage_SetMask", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
			public static extern void NImage_SetMask32(IntPtr me, IntPtr mask, bool asBlack, [MarshalAs(UnmanagedType.BStr)] out String error);

			[DllImport("ABCpdf12-64", EntryPoint="NImage_SetMask", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
			public static extern void NImage_SetMask64(IntPtr me, IntPtr mask, bool asBlack, [MarshalAs(UnmanagedType.BStr)] out String error);

			/// <summary>
			/// The returned BSTR is converted to a managed String by the marshaler.
			/// </summary>
			[DllImport("ABCpdf12-32", EntryPoint="NImage_get_Type", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern String NImage_get_Type32(IntPtr me);

			[DllImport("ABCpdf12-64", EntryPoint="NImage_get_Type", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern String NImage_get_Type64(IntPtr me);

			/// <summary>
			/// An int code is passed straight through; nothing on the managed side checks or
			/// interprets it.
			/// </summary>
			[DllImport("ABCpdf12-32", EntryPoint="NImage_SetModule", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
			public static extern void NImage_SetModule32(IntPtr me, int module);

			[DllImport("ABCpdf12-64", EntryPoint="NImage_SetModule", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
			public static extern void NImage_SetModule64(IntPtr me, int module);

			[DllImport("ABCpdf12-32", EntryPoint="NImage_SetEPSDefaults", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
			public static extern void NImage_SetEPSDefaults32(IntPtr me, int flags);

			[DllImport("ABCpdf12-64", EntryPoint="NImage_SetEPSDefaults", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
			public static extern void NImage_SetEPSDefaults64(IntPtr me, int flags);

			[DllImport("ABCpdf12-32", EntryPoint="NImage_get_FrameCount", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
			public static extern int NImage_get_FrameCount32(IntPtr me);

			[DllImport("ABCpdf12-64", EntryPoint="NImage_get_FrameCount", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
			public static extern int NImage_get_FrameCount64(IntPtr me);

			[DllImport("ABCpdf12-32", EntryPoint="NImage_get_FrameRate", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
			public static extern double NImage_get_FrameRate32(IntPtr me);

			[DllImport("ABCpdf12-64", EntryPoint="NImage_get_FrameRate", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
			public static extern double NImage_get_FrameRate64(IntPtr me);

			/// <summary>
			/// The current frame index is read by the get_ entry point and written by the put_
			/// entry point below, matching the Frame property's getter and setter.
			/// </summary>
			[DllImport("ABCpdf12-32", EntryPoint="NImage_get_Frame", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
			public static extern int NImage_get_Frame32(IntPtr me);

			[DllImport("ABCpdf12-64", EntryPoint="NImage_get_Frame", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
			public static extern int NImage_get_Frame64(IntPtr me);

			[DllImport("ABCpdf12-32", EntryPoint="NImage_put_Frame", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
			public static extern void NImage_put_Frame32(IntPtr me, int i);

			[DllImport("ABCpdf12-64", EntryPoint="NImage_put_Frame", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
			public static extern void NImage_put_Frame64(IntPtr me, int i);

			[DllImport("ABCpdf12-32", EntryPoint="NImage_get_Width", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
			public static extern int NImage_get_Width32(IntPtr me);

			[DllImport("ABCpdf12-64", EntryPoint="NImage_get_Width", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
			public static extern int NImage_get_Width64(IntPtr me);

			[DllImport("ABCpdf12-32", EntryPoint="NImage_get_Height", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
			public static extern int NImage_get_Height32(IntPtr me);

			[DllImport("ABCpdf12-64", EntryPoint="NImage_get_Height", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
			public static extern int NImage_get_Height64(IntPtr me);

			[DllImport("ABCpdf12-32", EntryPoint="NImage_get_HasRealRes", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
			public static extern bool NImage_get_HasRealRes32(IntPtr me);

			[DllImport("ABCpdf12-64", EntryPoint="NImage_get_HasRealRes", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
			public static extern bool NImage_get_HasRealRes64(IntPtr me);

			[DllImport("ABCpdf12-32", EntryPoint="NImage_get_HRes", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
			public static extern double NImage_get_HRes32(IntPtr me);

			[DllImport("ABCpdf12-64", EntryPoint="NImage_get_HRes", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
			public static extern double NImage_get_HRes64(IntPtr me);

			[DllImport("ABCpdf12-32", EntryPoint="NImage_get_VRes", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
			public static extern double NImage_get_VRes32(IntPtr me);

			[DllImport("ABCpdf12-64", EntryPoint="NImage_get_VRes", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
			public static extern double NImage_get_VRes64(IntPtr me);

			[DllImport("ABCpdf12-32", EntryPoint="NImage_get_Orientation", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
			public static extern int NImage_get_Orientation32(IntPtr me);

			[DllImport("ABCpdf12-64", EntryPoint="NImage_get_Orientation", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
			public static extern int NImage_get_Orientation64(IntPtr me);

			/// <summary>
			/// One entry point serves both reading and changing the orientation. AppliedOrientation
			/// passes 0 to read it and a negative value to apply one.
			/// </summary>
			[DllImport("ABCpdf12-32", EntryPoint="NImage_ApplyOrientation", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
			public static extern int NImage_ApplyOrientation32(IntPtr me, int degrees);

			[DllImport("ABCpdf12-64", EntryPoint="NImage_ApplyOrientation", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
			public static extern int NImage_ApplyOrientation64(IntPtr me, int degrees);

			/// <summary>
			/// Looks up a named item and returns its value as a BSTR converted to a managed string.
			/// </summary>
			[DllImport("ABCpdf12-32", EntryPoint="NImage_GetInfo", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern String NImage_GetInfo32(IntPtr me, String item);

			[DllImport("ABCpdf12-64", EntryPoint="NImage_GetInfo", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern String NImage_GetInfo64(IntPtr me, String item);

			/// <summary>
			/// Both Selection and BoundingBox return raw rectangle pointers, which the managed
			/// properties wrap in NRect.
			/// </summary>
			[DllImport("ABCpdf12-32", EntryPoint="NImage_get_Selection", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
			public static extern IntPtr NImage_get_Selection32(IntPtr me);

			[DllImport("ABCpdf12-64", EntryPoint="NImage_get_Selection", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
			public static extern IntPtr NImage_get_Selection64(IntPtr me);

			[DllImport("ABCpdf12-32", EntryPoint="NImage_get_BoundingBox", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
			public static extern IntPtr NImage_get_BoundingBox32(IntPtr me);

			[DllImport("ABCpdf12-64", EntryPoint="NImage_get_BoundingBox", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
			public static extern IntPtr NImage_get_BoundingBox64(IntPtr me);

			/// <summary>
			/// Bool results use default P/Invoke marshaling, read as a 4-byte Win32 BOOL.
			/// </summary>
			[DllImport("ABCpdf12-32", EntryPoint="NImage_get_Indirect", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
			public static extern bool NImage_get_Indirect32(IntPtr me);

			[DllImport("ABCpdf12-64", EntryPoint="NImage_get_Indirect", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
			public static extern bool NImage_get_Indirect64(IntPtr me);

			[DllImport("ABCpdf12-32", EntryPoint="NImage_Clear", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
			public static extern void NImage_Clear32(IntPtr me);

			[DllImport("ABCpdf12-64", EntryPoint="NImage_Clear", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
			public static extern void NImage_Clear64(IntPtr me);
		}

		#endregion
		#region Instance Methods

		/// <summary>
		/// Creates a native image bound to ManagedInvoke.Data, then wraps it with the private
		/// constructor so the new pointer gets one AddRef. Pair it with Delete.
		/// </summary>
		public static NImage New() => new NImage(Product.Uses32Bit ? UnsafeNativeMethods.NImage_New32(ManagedInvoke.Data) : UnsafeNativeMethods.NImage_New64(ManagedInvoke.Data));
		/// <summary>
		/// Frees the native image first and then drops the reference that New added. The struct
		/// still holds the old pointer afterwards, and any copies hold it too.
		/// </summary>
		public void Delete() {
			if (Product.Uses32Bit) {
				UnsafeNativeMethods.NImage_Delete32(_P);
			}
			else {
				UnsafeNativeMethods.NImage_Delete64(_P);
			}
			// Runs after the native delete, with the pointer value now only used as a key for the
			// reference count.
			ManagedInvoke.DecRef(_P);
		}
		/// <summary>
		/// XPath.DemandRead receives the file name by reference before any native call, so the
		/// native side sees the possibly replaced string. The call is made only if DemandRead
		/// returns normally.
		/// </summary>
		public void SetFile(String fileNameEncoded, out String error) { XPath.DemandRead(ref fileNameEncoded); if (Product.Uses32Bit) UnsafeNativeMethods.NImage_SetFile32(_P,fileNameEncoded, out error); else UnsafeNativeMethods.NImage_SetFile64(_P,fileNameEncoded, out error); }
		/// <summary>
		/// `byteCount` is forwarded as given and is not checked against `data.Length` here.
		/// </summary>
		public void SetData(byte[] data, int byteCount, out String error) { if (Product.Uses32Bit) UnsafeNativeMethods.NImage_SetData32(_P,data, byteCount, out error); else UnsafeNativeMethods.NImage_SetData64(_P,data, byteCount, out error); }
		/// <summary>
		/// `data` may be changed by the native call, so the caller's variable can hold a different
		/// pointer when this returns.
		/// </summary>
		public void SetDataAdopt(ref IntPtr data, long width, long height, bool incData, out String error) { if (Product.Uses32Bit) UnsafeNativeMethods.NImage_SetDataAdopt32(_P,ref data, width, height, incData, out error); else UnsafeNativeMethods.NImage_SetDataAdopt64(_P,ref data, width, height, incData, out error); }
		/// <summary>
		/// Only the mask's pointer is passed. Its reference count is not touched, so the caller
		/// keeps responsibility for the mask's lifetime.
		/// </summary>
		public void SetMask(NImage mask, bool asBlack, out String error) { if (Product.Uses32Bit) UnsafeNativeMethods.NImage_SetMask32(_P,mask._P, asBlack, out error); else UnsafeNativeMethods.NImage_SetMask64(_P,mask._P, asBlack, out error); }
		/// <summary>
		/// Every read is a fresh native call that returns a new managed string, so nothing is
		/// cached here.
		/// </summary>
		public String Type => Product.Uses32Bit ? UnsafeNativeMethods.NImage_get_Type32(_P) : UnsafeNativeMethods.NImage_get_Type64(_P);
		public void SetModule(int module) { if (Product.Uses32Bit) UnsafeNativeMethods.NImage_SetModule32(_P,module); else UnsafeNativeMethods.NImage_SetModule64(_P,module); }
		public void SetEPSDefaults(int flags) { if (Product.Uses32Bit) UnsafeNativeMethods.NImage_SetEPSDefaults32(_P,flags); else UnsafeNativeMethods.NImage_SetEPSDefaults64(_P,flags); }
		public int FrameCount => Product.Uses32Bit ? UnsafeNativeMethods.NImage_get_FrameCount32(_P) : UnsafeNativeMethods.NImage_get_FrameCount64(_P);
		public double FrameRate => Product.Uses32Bit ? UnsafeNativeMethods.NImage_get_FrameRate32(_P) : UnsafeNativeMethods.NImage_get_FrameRate64(_P);
		/// <summary>
		/// Getter and setter call separate native entry points. No range check against FrameCount
		/// is done on the managed side.
		/// </summary>
		public int Frame {
			get => Product.Uses32Bit ? UnsafeNativeMethods.NImage_get_Frame32(_P) : UnsafeNativeMethods.NImage_get_Frame64(_P);
			set { if (Product.Uses32Bit) UnsafeNativeMethods.NImage_put_Frame32(_P,value); else UnsafeNativeMethods.NImage_put_Frame64(_P,value); }
		}
		public int Width => Product.Uses32Bit ? UnsafeNativeMethods.NImage_get_Width32(_P) : UnsafeNativeMethods.NImage_get_Width64(_P);
		public int Height => Product.Uses32Bit ? UnsafeNativeMethods.NImage_get_Height32(_P) : UnsafeNativeMethods.NImage_get_Height64(_P);
		public bool HasRealRes => Product.Uses32Bit ? UnsafeNativeMethods.NImage_get_HasRealRes32(_P) : UnsafeNativeMethods.NImage_get_HasRealRes64(_P);
		public double HRes => Product.Uses32Bit ? UnsafeNativeMethods.NImage_get_HRes32(_P) : UnsafeNativeMethods.NImage_get_HRes64(_P);
		public double VRes => Product.Uses32Bit ? UnsafeNativeMethods.NImage_get_VRes32(_P) : UnsafeNativeMethods.NImage_get_VRes64(_P);
		public int Orientation => Product.Uses32Bit ? UnsafeNativeMethods.NImage_get_Orientation32(_P) : UnsafeNativeMethods.NImage_get_Orientation64(_P);
		/// <summary>
		/// Getter calls ApplyOrientation with 0 and returns its result. Setter validates the angle,
		/// applies it, and may check the outcome against Orientation.
		/// </summary>
		public int AppliedOrientation {
			// 0 is the argument used for reading. The setter never passes 0, because each accepted
			// value minus 360 is negative.
			get => Product.Uses32Bit ? UnsafeNativeMethods.NImage_ApplyOrientation32(_P,0) : UnsafeNativeMethods.NImage_ApplyOrientation64(_P,0);
			set {
				// Accepted values are 0, ±90, ±180, ±270 and -360. Positive 360 and every other
				// angle throw before any native call is made.
				if (value!=0 && value!=-90 && value!=180 && value!=-270 && value!=270 && value!=90 && value!=-360 && value!=-180) {
					throw PDFException.Create(LC.get("valid orientation values are 0, -90, 180"));		
				}
				// The native call receives the value shifted by -360. For example, 90 is sent as
				// -270, 0 as -360, and -360 as -720.
				int oldValue = Product.Uses32Bit ? UnsafeNativeMethods.NImage_ApplyOrientation32(_P,value-360) : UnsafeNativeMethods.NImage_ApplyOrientation64(_P,value-360);
				// A zero result ends the setter with no further check. A nonzero result triggers a
				// read-back of Orientation to confirm the change.
				if (oldValue!=0) {
					// Reuses `oldValue` to hold the orientation reported after the native call.
					oldValue = this.Orientation;
					// For example, setting 90 passes only if Orientation now reads 90; any other
					// reading throws.
					if (value!=oldValue) {
						throw PDFException.Create(LC.get("NImageOrientationError"));
					}
				}
			}
		}
		/// <summary>
		/// Forwards the item name unchanged and returns the native string result.
		/// </summary>
		public String GetInfo(String item) => Product.Uses32Bit ? UnsafeNativeMethods.NImage_GetInfo32(_P,item) : UnsafeNativeMethods.NImage_GetInfo64(_P,item);
		/// <summary>
		/// Each read wraps a newly fetched native pointer in NRect through its (false, pointer)
		/// constructor.
		/// </summary>
		public NRect Selection => new NRect(false, Product.Uses32Bit ? UnsafeNativeMethods.NImage_get_Selection32(_P) : UnsafeNativeMethods.NImage_get_Selection64(_P));
		public NRect BoundingBox => new NRect(false, Product.Uses32Bit ? UnsafeNativeMethods.NImage_get_BoundingBox32(_P) : UnsafeNativeMethods.NImage_get_BoundingBox64(_P));
		/// <summary>
		/// Each read asks the native side again; nothing is stored in the struct.
		/// </summary>
		public bool Indirect => Product.Uses32Bit ? UnsafeNativeMethods.NImage_get_Indirect32(_P) : UnsafeNativeMethods.NImage_get_Indirect64(_P);
		/// <summary>
		/// Acts on the native image through the same handle; `_P` itself is unchanged, so the
		/// wrapper stays usable afterwards.
		/// </summary>
		public void Clear() { if (Product.Uses32Bit) UnsafeNativeMethods.NImage_Clear32(_P); else UnsafeNativeMethods.NImage_Clear64(_P); }

		#endregion
	}
	#endregion
}
