/*
 * Wraps a native point handle and passes comparisons, hashing and coordinate writes to the native
 * library, choosing the 32-bit or 64-bit DLL through Product.Uses32Bit for every call. Two kinds
 * of equality coexist: == and GetHashCode use the raw handle, while ValueEquals, Compare and
 * GetValueHash ask native code to compare the points' values. The String, X and Y setters call
 * NativeInvoke.NI before writing. SetContext passes a unit string, an orientation flag and a
 * container handle through to native code. Delete frees the native point and then drops its
 * ManagedInvoke reference.
 */
using System;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf13.Internal {
[StructLayout(LayoutKind.Auto)]
[System.Security.SecuritySafeCritical]
internal partial struct NPoint: INOwnedPtr, INPtr {
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private nint handle;

	/// <summary>
	/// Takes a ManagedInvoke reference, which Delete later releases with DecRef.
	/// </summary>
	private NPoint(nint a) { handle=a; ManagedInvoke.AddRef(handle); }
	/// <summary>Wrap an existing P.</summary>
	internal NPoint(bool ownPtr, nint p) { handle=p; }
	public bool IsNull { get { return handle==IntPtr.Zero; } }
	/// <summary>
	/// Text form of the handle from Utilities.GetAddressString, which identifies which native
	/// object a wrapper holds.
	/// </summary>
	public string AddressString { get { return Utilities.GetAddressString(handle); } }
	internal nint P { get { return handle; } }

	public override bool Equals(object obj) { return obj is NPoint && this==((NPoint)obj); }
	public override int GetHashCode() { return handle.GetHashCode(); }
	/// <summary>
	/// This compares handles only, so two distinct points with equal values are unequal here;
	/// ValueEquals compares the values instead.
	/// </summary>
	public static bool operator==(NPoint v0, NPoint v1) { return v0.handle==v1.handle; }

	#region C API

	[System.Security.SuppressUnmanagedCodeSecurity]
	private static class Native {
		[DllImport("ABCpdf13-32.dll", EntryPoint="NPoint_New", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)] internal static extern nint New32(nint data, nint container);
		[DllImport("ABCpdf13-64.dll", EntryPoint="NPoint_New", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)] internal static extern nint New64(nint data, nint container);
		[DllImport("ABCpdf13-32.dll", EntryPoint="NPoint_Delete", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)] internal static extern void Delete32(nint point);
		[DllImport("ABCpdf13-64.dll", EntryPoint="NPoint_Delete", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)] internal static extern void Delete64(nint point);
		[DllImport("ABCpdf13-32.dll", EntryPoint="NPoint_Compare", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)] internal static extern int Compare32(nint point, nint other, int equalsOnly);
		[DllImport("ABCpdf13-64.dll", EntryPoint="NPoint_Compare", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)] internal static extern int Compare64(nint point, nint other, int equalsOnly);
		[DllImport("ABCpdf13-32.dll", EntryPoint="NPoint_GetValueHash", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)] internal static extern int GetValueHash32(nint point);
		[DllImport("ABCpdf13-64.dll", EntryPoint="NPoint_GetValueHash", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)] internal static extern int GetValueHash64(nint point);
		[DllImport("ABCpdf13-32.dll", EntryPoint="NPoint_get_String", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
		[return: MarshalAs(UnmanagedType.BStr)]
		internal static extern string GetString32(nint point);
		[DllImport("ABCpdf13-64.dll", EntryPoint="NPoint_get_String", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
		[return: MarshalAs(UnmanagedType.BStr)]
		internal static extern string GetString64(nint point);
		[DllImport("ABCpdf13-32.dll", EntryPoint="NPoint_put_String", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)] internal static extern void PutString32(nint point, string value);
		[DllImport("ABCpdf13-64.dll", EntryPoint="NPoint_put_String", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)] internal static extern void PutString64(nint point, string value);
		[DllImport("ABCpdf13-32.dll", EntryPoint="NPoint_get_X", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)] internal static extern double GetX32(nint point);
		[DllImport("ABCpdf13-64.dll", EntryPoint="NPoint_get_X", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)] internal static extern double GetX64(nint point);
		[DllImport("ABCpdf13-32.dll", EntryPoint="NPoint_put_X", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)] internal static extern void PutX32(nint point, double value);
		[DllImport("ABCpdf13-64.dll", EntryPoint="NPoint_put_X", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)] internal static extern void PutX64(nint point, double value);
		[DllImport("ABCpdf13-32.dll", EntryPoint="NPoint_get_Y", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)] internal static extern double GetY32(nint point);
		[DllImport("ABCpdf13-64.dll", EntryPoint="NPoint_get_Y", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)] internal static extern double GetY64(nint point);
		[DllImport("ABCpdf13-32.dll", EntryPoint="NPoint_put_Y", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)] internal static extern void PutY32(nint point, double value);
		[DllImport("ABCpdf13-64.dll", EntryPoint="NPoint_put_Y", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)] internal static extern void PutY64(nint point, double value);
		[DllImport("ABCpdf13-32.dll", EntryPoint="NPoint_CopyPoint", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)] internal static extern void CopyPoint32(nint point, nint other);
		[DllImport("ABCpdf13-64.dll", EntryPoint="NPoint_CopyPoint", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)] internal static extern void CopyPoint64(nint point, nint other);
		[DllImport("ABCpdf13-32.dll", EntryPoint="NPoint_SetContext", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)] internal static extern void SetContext32(nint point, string units, bool topDown, nint container, bool updateCoordinates);
		[DllImport("ABCpdf13-64.dll", EntryPoint="NPoint_SetContext", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)] internal static extern void SetContext64(nint point, string units, bool topDown, nint container, bool updateCoordinates);
		}

	#endregion

	public void Delete() {
	// The native free happens before the reference is dropped, so the handle must not be used
	// after Delete.
	if (Product.Uses32Bit) { Native.Delete32(handle); } else { Native.Delete64(handle); }
	ManagedInvoke.DecRef(handle);
	}
	/// <summary>
	/// The third argument to Compare selects the mode. A value of 1 asks only about equality, and
	/// any non-zero reply counts as equal; a value of 0 returns the native result unchanged.
	/// </summary>
	public bool ValueEquals(NPoint other) { return (Product.Uses32Bit ? Native.Compare32(handle,other.handle,1) : Native.Compare64(handle,other.handle,1))!=0; }
	public int Compare(NPoint other) { return Product.Uses32Bit ? Native.Compare32(handle,other.handle,0) : Native.Compare64(handle,other.handle,0); }
	/// <summary>
	/// Value-based hash from native code, the counterpart of ValueEquals. GetHashCode instead
	/// hashes the handle, matching ==.
	/// </summary>
	public int GetValueHash() { return Product.Uses32Bit ? Native.GetValueHash32(handle) : Native.GetValueHash64(handle); }
	/// <summary>
	/// String, X and Y are write-only here and each has a setter only.
	/// </summary>
	public string String { 
		set {
			// NativeInvoke.NI runs before each native write in these setters; SetContext and
			// CopyPoint go straight to native code without it.
			NativeInvoke.NI();
			if (Product.Uses32Bit) { Native.PutString32(handle, value); } else { Native.PutString64(handle, value); }
			}
		}
	public double X { 
		set {
			NativeInvoke.NI();
			if (Product.Uses32Bit) { Native.PutX32(handle, value); } else { Native.PutX64(handle, value); }
			}
		}
	public double Y { 
		set {
			NativeInvoke.NI();
			if (Product.Uses32Bit) { Native.PutY32(handle, value); } else { Native.PutY64(handle, value); }
			}
		}

	/// <summary>
	/// Passes the unit string, the top-down flag, the container handle and the updateCoordinates
	/// flag to native code unchanged.
	/// </summary>
	public void SetContext(string units, bool topDown, nint container, bool updateCoordinates) { if (Product.Uses32Bit) { Native.SetContext32(handle, units, topDown, container, updateCoordinates); } else { Native.SetContext64(handle, units, topDown, container, updateCoordinates); } }
	/// <summary>
	/// Static: passes both handles to the native copy in the order point, then other.
	/// </summary>
	public static void CopyPoint(NPoint point, NPoint other) { if (Product.Uses32Bit) { Native.CopyPoint32(point.handle, other.handle); } else { Native.CopyPoint64(point.handle, other.handle); } }
	}
}
