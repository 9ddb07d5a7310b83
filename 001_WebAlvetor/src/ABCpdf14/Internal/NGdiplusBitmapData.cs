/*
 * Value-type handle to a native bitmap-data object, with the same ownership pattern as
 * NGdiplusBitmap: construction calls AddRef, Delete frees natively and then calls DecRef, and
 * equality and hashing use the pointer alone.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;

namespace WebAlvetor.ABCpdf14.Internal {

[StructLayout(LayoutKind.Auto)]
[SecuritySafeCritical]
internal struct NGdiplusBitmapData : INOwnedPtr, INPtr
{
	[SuppressUnmanagedCodeSecurity]
	private static class NativeMethods
	{
		[DllImport("libABCpdf14-32.so", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NGdiplus_BitmapData_Delete(IntPtr in_bitmapData);

		[DllImport("libABCpdf14-64.so", EntryPoint = "NGdiplus_BitmapData_Delete", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NGdiplus_BitmapData_64_Delete(IntPtr in_bitmapData);
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IntPtr mBitmapData;

	/// <summary>
	/// Internal, so other code in the library wraps an existing native pointer here. The AddRef
	/// must later be matched by exactly one Delete.
	/// </summary>
	internal NGdiplusBitmapData(IntPtr p)
	{
		mBitmapData = p;
		ManagedInvoke.AddRef(mBitmapData);
	}

	public bool IsNull => mBitmapData == IntPtr.Zero;

	public IntPtr P => mBitmapData;

	public override bool Equals(object? obj)
	{
		return obj is NGdiplusBitmapData && this == (NGdiplusBitmapData)obj;
	}

	public override int GetHashCode()
	{
		return mBitmapData.GetHashCode();
	}

	public static bool operator ==(NGdiplusBitmapData v0, NGdiplusBitmapData v1)
	{
		return v0.mBitmapData == v1.mBitmapData;
	}
	public static bool operator !=(NGdiplusBitmapData v0, NGdiplusBitmapData v1) { return !(v0 == v1); }

	/// <summary>
	/// After Delete, mBitmapData still holds the freed pointer, so neither this value nor its
	/// copies should be used again.
	/// </summary>
	public void Delete()
	{
		if (Product.Uses32Bit)
		{
			NativeMethods.NGdiplus_BitmapData_Delete(mBitmapData);
		}
		else
		{
			NativeMethods.NGdiplus_BitmapData_64_Delete(mBitmapData);
		}
		ManagedInvoke.DecRef(mBitmapData);
	}
}

}
