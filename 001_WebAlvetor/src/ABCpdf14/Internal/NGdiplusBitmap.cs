/*
 * Value-type handle to a native bitmap. Every call picks the 32-bit or 64-bit library export
 * according to Product.Uses32Bit. The constructor registers the pointer with ManagedInvoke.AddRef,
 * and Delete frees it natively and then calls DecRef. Copies of the struct share one pointer and
 * compare equal by it. Native errors come back as an out string, and SaveStream hands native code
 * a callback that matches StreamWrite.Write.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Internal.Gdiplus;
using WebAlvetor.ABCpdf14.Internal.MIRINOR.Drawing;
using System.Security;

namespace WebAlvetor.ABCpdf14.Internal {

[StructLayout(LayoutKind.Auto)]
[SecuritySafeCritical]
internal struct NGdiplusBitmap : INOwnedPtr, INPtr
{
	/// <summary>
	/// Each export is declared twice, once per library; the 64-bit declarations use EntryPoint to
	/// bind a distinct managed name to the same export name.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	private static class NativeMethods
	{
		[DllImport("libABCpdf14-32.so", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern IntPtr NGdiplus_Bitmap_New(IntPtr in_instance, int in_width, int in_height, PixelFormat in_format, [MarshalAs(UnmanagedType.LPWStr)] out string? out_err);

		[DllImport("libABCpdf14-64.so", EntryPoint = "NGdiplus_Bitmap_New", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern IntPtr NGdiplus_Bitmap_64_New(IntPtr in_instance, int in_width, int in_height, PixelFormat in_format, [MarshalAs(UnmanagedType.LPWStr)] out string? out_err);

		[DllImport("libABCpdf14-32.so", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NGdiplus_Bitmap_Delete(IntPtr in_bitmap);

		[DllImport("libABCpdf14-64.so", EntryPoint = "NGdiplus_Bitmap_Delete", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NGdiplus_Bitmap_64_Delete(IntPtr in_bitmap);

		[DllImport("libABCpdf14-32.so", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern BitmapData.Struct NGdiplus_Bitmap_LockBits(IntPtr in_bitmap, ref Rectangle in_rect, ImageLockMode in_flags, PixelFormat in_format, [MarshalAs(UnmanagedType.LPWStr)] out string? out_err);

		[DllImport("libABCpdf14-64.so", EntryPoint = "NGdiplus_Bitmap_LockBits", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern BitmapData.Struct NGdiplus_Bitmap_64_LockBits(IntPtr in_bitmap, ref Rectangle in_rect, ImageLockMode in_flags, PixelFormat in_format, [MarshalAs(UnmanagedType.LPWStr)] out string? out_err);

		[DllImport("libABCpdf14-32.so", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NGdiplus_Bitmap_UnlockBits(IntPtr in_bitmap, IntPtr in_bitmapData);

		[DllImport("libABCpdf14-64.so", EntryPoint = "NGdiplus_Bitmap_UnlockBits", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NGdiplus_Bitmap_64_UnlockBits(IntPtr in_bitmap, IntPtr in_bitmapData);

		[DllImport("libABCpdf14-32.so", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NGdiplus_Bitmap_SaveFile(IntPtr in_bitmap, string in_filename, IntPtr in_encoder, ref EncoderParameters.Struct in_encoderParams, [MarshalAs(UnmanagedType.LPWStr)] out string? out_err);

		[DllImport("libABCpdf14-64.so", EntryPoint = "NGdiplus_Bitmap_SaveFile", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NGdiplus_Bitmap_64_SaveFile(IntPtr in_bitmap, string in_filename, IntPtr in_encoder, ref EncoderParameters.Struct in_encoderParams, [MarshalAs(UnmanagedType.LPWStr)] out string? out_err);

		[DllImport("libABCpdf14-32.so", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NGdiplus_Bitmap_SaveStream(IntPtr in_bitmap, WriteStreamProvidingBufferDelegate in_writeStream, ref WriteStreamBufferContext in_writeContext, IntPtr in_encoder, ref EncoderParameters.Struct in_encoderParams, [MarshalAs(UnmanagedType.LPWStr)] out string? out_err);

		[DllImport("libABCpdf14-64.so", EntryPoint = "NGdiplus_Bitmap_SaveStream", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NGdiplus_Bitmap_64_SaveStream(IntPtr in_bitmap, WriteStreamProvidingBufferDelegate in_writeStream, ref WriteStreamBufferContext in_writeContext, IntPtr in_encoder, ref EncoderParameters.Struct in_encoderParams, [MarshalAs(UnmanagedType.LPWStr)] out string? out_err);

		[DllImport("libABCpdf14-32.so", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern IntPtr NGdiplus_ImageCodecInfo_GetImageEncoder(IntPtr in_instance, ref ImageFormat in_format);

		[DllImport("libABCpdf14-64.so", EntryPoint = "NGdiplus_ImageCodecInfo_GetImageEncoder", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern IntPtr NGdiplus_ImageCodecInfo_64_GetImageEncoder(IntPtr in_instance, ref ImageFormat in_format);
	}

	/// <summary>
	/// Shared with the write callback: after each accepted write, StreamWrite.Write sets Buffer to
	/// its pinned array, BufferSize to that array's length and BufferPos to its current fill.
	/// </summary>
	public struct WriteStreamBufferContext
	{
		public IntPtr Buffer;

		public int BufferSize;

		public int BufferPos;
	}

	/// <summary>
	/// data points at len bytes. StreamWrite.Write acts only when len is above zero and v is zero,
	/// and it always returns 0.
	/// </summary>
	public delegate int WriteStreamProvidingBufferDelegate(IntPtr data, long len, int v, ref WriteStreamBufferContext context);

	/// <summary>
	/// The native pointer, copied into every copy of the struct.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IntPtr mBitmap;

	/// <summary>
	/// Private, so New is the only creator; every pointer wrapped here gets an AddRef that Delete
	/// balances with a DecRef.
	/// </summary>
	private NGdiplusBitmap(IntPtr p)
	{
		mBitmap = p;
		ManagedInvoke.AddRef(mBitmap);
	}

	/// <summary>
	/// Calls NativeInvoke.NI() before the native call. If the native call returns zero, the
	/// result's IsNull is true and outErr carries whatever the native side wrote.
	/// </summary>
	public static NGdiplusBitmap New(int width, int height, PixelFormat format, out string? outErr)
	{
		NativeInvoke.NI();
		return new NGdiplusBitmap(Product.Uses32Bit ? NativeMethods.NGdiplus_Bitmap_New(ManagedInvoke.Data, width, height, format, out outErr) : NativeMethods.NGdiplus_Bitmap_64_New(ManagedInvoke.Data, width, height, format, out outErr));
	}

	public bool IsNull => mBitmap == IntPtr.Zero;

	public IntPtr P => mBitmap;

	/// <summary>
	/// Equality is pointer identity, so two copies of one handle are equal and hash alike.
	/// </summary>
	public override bool Equals(object? obj)
	{
		return obj is NGdiplusBitmap && this == (NGdiplusBitmap)obj;
	}

	public override int GetHashCode()
	{
		return mBitmap.GetHashCode();
	}

	public static bool operator ==(NGdiplusBitmap v0, NGdiplusBitmap v1)
	{
		return v0.mBitmap == v1.mBitmap;
	}
	public static bool operator !=(NGdiplusBitmap v0, NGdiplusBitmap v1) { return !(v0 == v1); }

	/// <summary>
	/// Frees natively first, then releases the reference count. mBitmap is not cleared, so no copy
	/// of this struct should be used afterwards.
	/// </summary>
	public void Delete()
	{
		if (Product.Uses32Bit)
		{
			NativeMethods.NGdiplus_Bitmap_Delete(mBitmap);
		}
		else
		{
			NativeMethods.NGdiplus_Bitmap_64_Delete(mBitmap);
		}
		ManagedInvoke.DecRef(mBitmap);
	}

	/// <summary>
	/// The native call is bracketed by NI and End with logging. rect is passed by ref, and the
	/// locked data comes back as a BitmapData.Struct value.
	/// </summary>
	public BitmapData.Struct LockBits(ref Rectangle rect, ImageLockMode flags, PixelFormat format, out string? outErr)
	{
		NativeInvoke nativeInvoke = NativeInvoke.NI();
		BitmapData.Struct result = (Product.Uses32Bit ? NativeMethods.NGdiplus_Bitmap_LockBits(mBitmap, ref rect, flags, format, out outErr) : NativeMethods.NGdiplus_Bitmap_64_LockBits(mBitmap, ref rect, flags, format, out outErr));
		nativeInvoke.End(NativeInvoke.Logging.Log);
		return result;
	}

	/// <summary>
	/// Passes the bitmap-data pointer from an NGdiplusBitmapData; it has no NI and End bracket.
	/// </summary>
	public void UnlockBits(NGdiplusBitmapData bitmapData)
	{
		if (Product.Uses32Bit)
		{
			NativeMethods.NGdiplus_Bitmap_UnlockBits(mBitmap, bitmapData.P);
		}
		else
		{
			NativeMethods.NGdiplus_Bitmap_64_UnlockBits(mBitmap, bitmapData.P);
		}
	}

	/// <summary>
	/// The filename is marshalled as UTF-16 because of CharSet.Unicode. encoder is a native pointer
	/// such as the one ImageCodecInfo_GetImageEncoder returns.
	/// </summary>
	public void SaveFile(string filename, IntPtr encoder, ref EncoderParameters.Struct encoderParams, out string? outErr)
	{
		NativeInvoke nativeInvoke = NativeInvoke.NI();
		if (Product.Uses32Bit)
		{
			NativeMethods.NGdiplus_Bitmap_SaveFile(mBitmap, filename, encoder, ref encoderParams, out outErr);
		}
		else
		{
			NativeMethods.NGdiplus_Bitmap_64_SaveFile(mBitmap, filename, encoder, ref encoderParams, out outErr);
		}
		nativeInvoke.End(NativeInvoke.Logging.Log);
	}

	/// <summary>
	/// The native save calls writeStream with writeContext as encoded bytes are produced. Through
	/// the callback, a StreamWrite receives and buffers those bytes, and its Flush writes any that
	/// remain.
	/// </summary>
	public void SaveStream(WriteStreamProvidingBufferDelegate writeStream, ref WriteStreamBufferContext writeContext, IntPtr encoder, ref EncoderParameters.Struct encoderParams, out string? outErr)
	{
		NativeInvoke nativeInvoke = NativeInvoke.NI();
		if (Product.Uses32Bit)
		{
			NativeMethods.NGdiplus_Bitmap_SaveStream(mBitmap, writeStream, ref writeContext, encoder, ref encoderParams, out outErr);
		}
		else
		{
			NativeMethods.NGdiplus_Bitmap_64_SaveStream(mBitmap, writeStream, ref writeContext, encoder, ref encoderParams, out outErr);
		}
		nativeInvoke.End(NativeInvoke.Logging.Log);
	}

	/// <summary>
	/// Static lookup using the shared ManagedInvoke.Data instance. The branch order is the reverse
	/// of the other methods, but the choice by Uses32Bit is the same.
	/// </summary>
	public static IntPtr ImageCodecInfo_GetImageEncoder(ref ImageFormat format)
	{
		if (!Product.Uses32Bit)
		{
			return NativeMethods.NGdiplus_ImageCodecInfo_64_GetImageEncoder(ManagedInvoke.Data, ref format);
		}
		return NativeMethods.NGdiplus_ImageCodecInfo_GetImageEncoder(ManagedInvoke.Data, ref format);
	}
}

}
