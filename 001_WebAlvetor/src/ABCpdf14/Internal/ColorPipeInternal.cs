/*
 * Wraps native color-conversion objects in value types that each hold a raw handle.
 * NColorPipeMap.New creates a native map and takes a reference to it through ManagedInvoke, and
 * GetColorPipe asks that map for a pipe tied to a page and two atoms. The returned NColorPipe
 * passes an input array and an output array of doubles to native conversion code. Every native
 * call chooses the 32-bit or 64-bit library entry from Product.Uses32Bit, and all of them except
 * Delete first call NativeInvoke.NI(). Only the map has a release step; a pipe has none of its
 * own.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace WebAlvetor.ABCpdf14.Internal
{
	// type wrappers
	[StructLayout(LayoutKind.Auto), SecuritySafeCritical]
	internal partial struct NColorPipe : INPtr
	{
		// data
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private IntPtr handle;

		/// <summary>
		/// The handle is stored as given, so a zero handle yields a pipe whose IsNull is true.
		/// </summary>
		internal NColorPipe(IntPtr p) { this.handle = p; }

		public bool IsNull { get { return this.handle == IntPtr.Zero; } }
		internal IntPtr P { get { return this.handle; } }

		public override bool Equals(object obj)
		{
			// The type test comes first, so null or another type returns false instead of throwing
			// on the cast.
			return obj is NColorPipe && this == (NColorPipe) obj;
		}
		public override int GetHashCode()
		{
			return this.handle.GetHashCode();
		}
		/// <summary>
		/// Identity is the handle alone: two wrappers of one native pipe compare equal, and
		/// GetHashCode hashes the same field to stay consistent.
		/// </summary>
		public static bool operator ==(NColorPipe v0, NColorPipe v1)
		{
			return v0.handle == v1.handle;
		}
		public static bool operator !=(NColorPipe v0, NColorPipe v1) { return !(v0 == v1); }

		/// <summary>
		/// Sends the full length of both arrays; for example, a 3-component input and a 4-component
		/// output send counts 3 and 4. A null array throws NullReferenceException here, before any
		/// native call.
		/// </summary>
		public int ConvertColor(double[] color, double[] outColor)
		{
			return ConvertColor(color, color.Length, outColor, outColor.Length);
		}

		/// <summary>
		/// The separate counts let callers use only a prefix of larger buffers, so they must keep
		/// colorCount and outCount within the array lengths, which are not compared here.
		/// </summary>
		public int ConvertColor(double[] color, int colorCount, double[] outColor, int outCount)
		{
			NativeInvoke.NI();
			// The native int result is returned unchanged.
			return Product.Uses32Bit ? NativeMethods.ConvertColor32(ManagedInvoke.Data, this.handle, color, colorCount, outColor, outCount) : NativeMethods.ConvertColor64(ManagedInvoke.Data, this.handle, color, colorCount, outColor, outCount);
		}

		#region nativeMethods

		/// <summary>
		/// SuppressUnmanagedCodeSecurity skips the per-call unmanaged-code permission stack walk on
		/// .NET Framework.
		/// </summary>
		[SuppressUnmanagedCodeSecurity]
		private static class NativeMethods
		{
			/// <summary>
			/// Both imports bind the same entry point and differ only in DLL. A double[] is
			/// blittable, so it is pinned and passed by pointer, and native writes to outColor land
			/// in the caller's array.
			/// </summary>
			[DllImport("ABCpdf14-32.dll", EntryPoint = "NColorPipe_ConvertColor", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern int ConvertColor32(IntPtr data, IntPtr pipe, double[] color, int colorCount, double[] outColor, int outCount);
			[DllImport("ABCpdf14-64.dll", EntryPoint = "NColorPipe_ConvertColor", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern int ConvertColor64(IntPtr data, IntPtr pipe, double[] color, int colorCount, double[] outColor, int outCount);
		}
		#endregion
	}

	[StructLayout(LayoutKind.Auto), SecuritySafeCritical]
	internal partial struct NColorPipeMap : INOwnedPtr, INPtr
	{
		// data
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private IntPtr handle;

		// constructors
		private NColorPipeMap(IntPtr a) { this.handle = a; ManagedInvoke.AddRef(this.handle); }
		/// <summary>
		/// The private constructor calls ManagedInvoke.AddRef, so each map from New carries one
		/// reference that Delete later releases.
		/// </summary>
		public static NColorPipeMap New() { NativeInvoke.NI(); return new NColorPipeMap(Product.Uses32Bit ? NativeMethods.New32(ManagedInvoke.Data) : NativeMethods.New64(ManagedInvoke.Data)); }
		/// <summary>
		/// The pipe converts colours of the page from source to destination space; params names
		/// the settings and is sent with its length.
		/// </summary>
		public NColorPipe GetColorPipe(NIndirectObject page, string settings, NAtom source, NAtom destination) { NativeInvoke.NI(); int len = settings == null ? 0 : settings.Length; return new NColorPipe(Product.Uses32Bit ? NativeMethods.GetColorPipe32(page.P, this.handle, settings, len, source.P, destination.P) : NativeMethods.GetColorPipe64(page.P, this.handle, settings, len, source.P, destination.P)); }

		// properties
		public bool IsNull { get { return this.handle == IntPtr.Zero; } }
		public string AddressString { get { return Utilities.GetAddressString(this.handle); } }

		public override bool Equals(object obj)
		{
			return obj is NColorPipeMap && this == (NColorPipeMap) obj;
		}
		public override int GetHashCode()
		{
			return this.handle.GetHashCode();
		}
		/// <summary>
		/// Equality compares handles only, as in NColorPipe.
		/// </summary>
		public static bool operator ==(NColorPipeMap v0, NColorPipeMap v1)
		{
			return v0.handle == v1.handle;
		}
		public static bool operator !=(NColorPipeMap v0, NColorPipeMap v1) { return !(v0 == v1); }

		// methods
		public void Delete()
		{
			// The native map is freed before the reference is dropped.
			if (Product.Uses32Bit)
				NativeMethods.Delete32(ManagedInvoke.Data, this.handle);
			else
				NativeMethods.Delete64(ManagedInvoke.Data, this.handle);
			// The handle field is not reset afterwards, so IsNull stays false and every copy of
			// the struct still holds the same value.
			ManagedInvoke.DecRef(this.handle);
		}

		#region nativeMethods

		[SuppressUnmanagedCodeSecurity]
		private static class NativeMethods
		{
			[DllImport("ABCpdf14-32.dll", EntryPoint = "NColorPipeMap_New", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern IntPtr New32(IntPtr data);
			[DllImport("ABCpdf14-64.dll", EntryPoint = "NColorPipeMap_New", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern IntPtr New64(IntPtr data);

			[DllImport("ABCpdf14-32.dll", EntryPoint = "NColorPipeMap_Delete", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern void Delete32(IntPtr data, IntPtr map);
			[DllImport("ABCpdf14-64.dll", EntryPoint = "NColorPipeMap_Delete", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern void Delete64(IntPtr data, IntPtr map);

			/// <summary>
			/// LPWStr marshals the name as a null-terminated UTF-16 string.
			/// </summary>
			[DllImport("ABCpdf14-32.dll", EntryPoint = "NColorPipeMap_GetColorPipe", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern IntPtr GetColorPipe32(IntPtr data, IntPtr map, [MarshalAs(UnmanagedType.LPWStr)] string name, int intent, IntPtr source, IntPtr destination);
			[DllImport("ABCpdf14-64.dll", EntryPoint = "NColorPipeMap_GetColorPipe", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern IntPtr GetColorPipe64(IntPtr data, IntPtr map, [MarshalAs(UnmanagedType.LPWStr)] string name, int intent, IntPtr source, IntPtr destination);
		}
		#endregion
	}
}
