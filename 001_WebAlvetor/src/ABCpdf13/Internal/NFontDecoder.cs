/*
 * Wraps a native font decoder handle whose lifetime is tracked through ManagedInvoke: the
 * constructor adds a reference, and Delete calls the native delete and then drops that reference.
 * The Native imports read font data passed as a byte array with an offset and a length. Through
 * them callers can query integer properties, map characters and fetch glyphs, widths and glyph
 * names from a slice of a larger buffer. Equality compares handle values only.
 */
using System;
using System.Security;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf13.Internal
{
	/// <summary>
	/// Copies of this struct share one handle and one reference; the constructor is the only place
	/// a reference is added and Delete the only place one is dropped.
	/// </summary>
	[StructLayout(LayoutKind.Auto), SecuritySafeCritical]
	internal struct NFontDecoder : INOwnedPtr, INPtr
	{
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private IntPtr ptr;

		/// <summary>
		/// Private, so only code inside this struct creates instances; the handle goes to
		/// ManagedInvoke.AddRef as soon as it is stored.
		/// </summary>
		private NFontDecoder(IntPtr p)
		{
			ptr = p;
			ManagedInvoke.AddRef(ptr);
		}

		public bool IsNull
		{
			get
			{
				return ptr == IntPtr.Zero;
			}
		}
		public override bool Equals(object obj)
		{
			return obj is NFontDecoder && this == (NFontDecoder)obj;
		}
		public override int GetHashCode()
		{
			return ptr.GetHashCode();
		}
		public static bool operator ==(NFontDecoder v0, NFontDecoder v1)
		{
			return v0.ptr == v1.ptr;
		}
		public static bool operator !=(NFontDecoder v0, NFontDecoder v1)
		{
			return !(v0 == v1);
		}

		/// <summary>
		/// Passes the handle to the NFontDecoder_Delete import matching the platform, then drops
		/// the reference taken in the constructor. ptr itself is left unchanged, so IsNull stays
		/// false afterwards, and Delete on another copy runs both steps again.
		/// </summary>
		public void Delete()
		{
			if (Product.Uses32Bit)
			{
				Native.NFontDecoder_Delete32(ManagedInvoke.Data, ptr);
			}
			else
			{
				Native.NFontDecoder_Delete64(ManagedInvoke.Data, ptr);
			}
			ManagedInvoke.DecRef(ptr);
		}

		/// <summary>
		/// The font data arguments share one pattern: a byte[] that is pinned for the call, plus an
		/// offset and a length typed as IntPtr so they follow the platform word size.
		/// </summary>
		[SuppressUnmanagedCodeSecurity]
		private static class Native
		{
			[DllImport("ABCpdf13-32.dll", EntryPoint = "NFontDecoder_New", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true, ExactSpelling = true)]
			public static extern IntPtr NFontDecoder_New32(IntPtr context);

			[DllImport("ABCpdf13-64.dll", EntryPoint = "NFontDecoder_New", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true, ExactSpelling = true)]
			public static extern IntPtr NFontDecoder_New64(IntPtr context);

			[DllImport("ABCpdf13-32.dll", EntryPoint = "NFontDecoder_Delete", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true, ExactSpelling = true)]
			public static extern void NFontDecoder_Delete32(IntPtr context, IntPtr p);

			[DllImport("ABCpdf13-64.dll", EntryPoint = "NFontDecoder_Delete", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true, ExactSpelling = true)]
			public static extern void NFontDecoder_Delete64(IntPtr context, IntPtr p);

			/// <summary>
			/// The bool result is marshaled from a 4-byte Win32 BOOL; default32 is passed in and
			/// the integer comes back through response.
			/// </summary>
			[DllImport("ABCpdf13-32.dll", EntryPoint = "NFontDecoder_GetFontPropInt32", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true, ExactSpelling = true)]
			public static extern bool NFontDecoder_GetFontPropInt32_32(IntPtr context, IntPtr decoder, byte[] fontData, IntPtr fontDataOffset, IntPtr fontDataLength, int index, int type, int default32, out int response);

			[DllImport("ABCpdf13-64.dll", EntryPoint = "NFontDecoder_GetFontPropInt32", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true, ExactSpelling = true)]
			public static extern bool NFontDecoder_GetFontPropInt32_64(IntPtr context, IntPtr decoder, byte[] fontData, IntPtr fontDataOffset, IntPtr fontDataLength, int index, int type, int default32, out int response);

			[DllImport("ABCpdf13-32.dll", EntryPoint = "NFontDecoder_ToFontChar", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true, ExactSpelling = true)]
			public static extern bool NFontDecoder_ToFontChar32(IntPtr context, IntPtr decoder, byte[] fontData, IntPtr fontDataOffset, IntPtr fontDataLength, string database, int len, out IntPtr character, out int length);

			[DllImport("ABCpdf13-64.dll", EntryPoint = "NFontDecoder_ToFontChar", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true, ExactSpelling = true)]
			public static extern bool NFontDecoder_ToFontChar64(IntPtr context, IntPtr decoder, byte[] fontData, IntPtr fontDataOffset, IntPtr fontDataLength, string database, int len, out IntPtr character, out int length);

			/// <summary>
			/// glyphName arrives as a BSTR that the marshaller converts and frees; isCID is a
			/// 4-byte BOOL and cid a UTF-16 char.
			/// </summary>
			[DllImport("ABCpdf13-32.dll", EntryPoint = "NFontDecoder_GetGlyph", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true, ExactSpelling = true)]
			public static extern int NFontDecoder_GetGlyph32(IntPtr context, IntPtr decoder, byte[] fontData, IntPtr fontDataOffset, IntPtr fontDataLength, UInt32 ch, out char cid, [MarshalAs(UnmanagedType.BStr)] out string glyphName, out bool isCID, out IntPtr path);

			[DllImport("ABCpdf13-64.dll", EntryPoint = "NFontDecoder_GetGlyph", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true, ExactSpelling = true)]
			public static extern int NFontDecoder_GetGlyph64(IntPtr context, IntPtr decoder, byte[] fontData, IntPtr fontDataOffset, IntPtr fontDataLength, UInt32 ch, out char cid, [MarshalAs(UnmanagedType.BStr)] out string glyphName, out bool isCID, out IntPtr path);

			/// <summary>
			/// widths is a blittable UInt32 array pinned for the call with len passed alongside it,
			/// and podFillUInt32Array is a managed callback the native side can invoke.
			/// </summary>
			[DllImport("ABCpdf13-32.dll", EntryPoint = "NFontDecoder_GetEmbeddedGlyphWidths", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true, ExactSpelling = true)]
			public static extern int NFontDecoder_GetEmbeddedGlyphWidths32(IntPtr context, IntPtr decoder, byte[] fontData, IntPtr fontDataOffset, IntPtr fontDataLength, int maxFontType, UInt32[] widths, int len, ManagedDelegate podFillUInt32Array);

			[DllImport("ABCpdf13-64.dll", EntryPoint = "NFontDecoder_GetEmbeddedGlyphWidths", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true, ExactSpelling = true)]
			public static extern int NFontDecoder_GetEmbeddedGlyphWidths64(IntPtr context, IntPtr decoder, byte[] fontData, IntPtr fontDataOffset, IntPtr fontDataLength, int maxFontType, UInt32[] widths, int len, ManagedDelegate podFillUInt32Array);

			/// <summary>
			/// Both counts are unsigned, and the names come back through the podFillStringArray
			/// callback rather than the return value.
			/// </summary>
			[DllImport("ABCpdf13-32.dll", EntryPoint = "NFontDecoder_GetGlyphNames", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true, ExactSpelling = true)]
			public static extern int NFontDecoder_GetGlyphNames32(IntPtr context, IntPtr decoder, byte[] fontData, IntPtr fontDataOffset, IntPtr fontDataLength, UInt32 trueCount, UInt32 arrayLength, ManagedDelegate podFillStringArray);

			[DllImport("ABCpdf13-64.dll", EntryPoint = "NFontDecoder_GetGlyphNames", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true, ExactSpelling = true)]
			public static extern int NFontDecoder_GetGlyphNames64(IntPtr context, IntPtr decoder, byte[] fontData, IntPtr fontDataOffset, IntPtr fontDataLength, UInt32 trueCount, UInt32 arrayLength, ManagedDelegate podFillStringArray);
		}
	}
}
