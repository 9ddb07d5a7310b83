/*
 * Wraps a native font decoder as a value type whose pointer is created by New, used by the query
 * methods and released by Delete. Each query sends the page's pointer first, then the decoder,
 * then the font given by its name bytes, object and atom, and picks the 32-bit import w or the
 * 64-bit import Q by Product.Uses32Bit. The private constructor takes a reference through
 * ManagedInvoke.AddRef, and Delete frees the native decoder and then drops that reference with
 * ManagedInvoke.DecRef, so each New is paired with one Delete. Equality and hashing look only at
 * the pointer.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using System.Security;
using Microsoft.Win32;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Provides a native font decoder.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	[SecuritySafeCritical]
	internal partial struct NFontDecoder : INOwnedPtr, INPtr
	{
		/// <summary>
		/// Pointer from NFontDecoder_New; copies of this struct carry the same value, but only the
		/// constructor took a reference, so calling Delete on any one copy affects them all.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr m_p;
		/// <summary>
		/// Only New calls this, so the AddRef here is paired with the native creation of the
		/// pointer.
		/// </summary>
		private NFontDecoder(IntPtr p) {this.m_p = p; ManagedInvoke.AddRef(m_p);}
		/// <summary>
		/// Determines whether this instance is null.
		/// </summary>
		public bool IsNull
		{
			get {return m_p == IntPtr.Zero;}
		}
		/// <summary>
		/// Standard object equals method.
		/// </summary>
		public override bool Equals (object obj)
		{
			// Null and boxed values of other types return false before the unboxing cast could
			// throw.
			if (!(obj is NFontDecoder)) return false;
			return this == (NFontDecoder)obj;
		}
		/// <summary>
		/// Standard object hash.
		/// </summary>
		public override int GetHashCode ()
		{
			// Pointer hash, consistent with == below.
			return m_p.GetHashCode();
		}
		/// <summary>
		/// Standard object equals method.
		/// </summary>
		public static bool operator == (NFontDecoder v0, NFontDecoder v1)
		{
			return (v0.m_p == v1.m_p);
		}
		public static bool operator !=(NFontDecoder v0, NFontDecoder v1) { return !(v0 == v1); }
		/// <summary>
		/// Releases the resources of this instance.
		/// </summary>
		public static NFontDecoder New() {NativeInvoke.NI(); return new NFontDecoder(Product.Uses32Bit ? NFontDecoderNewU.w(ManagedInvoke.Data) : NFontDecoderNewU.Q(ManagedInvoke.Data));}
		/// <summary>
		/// The font is named by its bytes and given by its object and atom on the page; each call
		/// below sends them in that order.
		/// </summary>
		public bool GetFontPropInt32(NIndirectObject page, byte[] fontName, NIndirectObject fontObj, NAtom fontAtom, int type, int index, int flags, out int value) {NativeInvoke.NI(); return Product.Uses32Bit ? NFontDecoderGetFontPropInt32.w(page.P, m_p, fontName, fontObj.P, fontAtom.P, type, index, flags, out value) : NFontDecoderGetFontPropInt32.Q(page.P, m_p, fontName, fontObj.P, fontAtom.P, type, index, flags, out value);}
		/// <summary>
		/// Sends text and length as UTF-16 along with the font's identity; the engine returns a
		/// pointer and a length through outFontText and outLen, and the bool reports the outcome.
		/// </summary>
		public bool ToFontChar(NIndirectObject page, byte[] fontName, NIndirectObject fontObj, NAtom fontAtom, string text, int length, out IntPtr outFontText, out int outLen) {NativeInvoke.NI(); return Product.Uses32Bit ? NFontDecoderToFontChar.w(page.P, m_p, fontName, fontObj.P, fontAtom.P, text, length, out outFontText, out outLen) : NFontDecoderToFontChar.Q(page.P, m_p, fontName, fontObj.P, fontAtom.P, text, length, out outFontText, out outLen);}
		/// <summary>
		/// Looks up the single font code fontCh; outStr arrives as a BSTR that the marshaller
		/// converts and frees, outPath is a raw pointer handed to the caller, and outIsSpace
		/// marshals as a four-byte BOOL.
		/// </summary>
		public int GetGlyph(NIndirectObject page, byte[] fontName, NIndirectObject fontObj, NAtom fontAtom, uint fontCh, out char outCh, out string outStr, out bool outIsSpace, out IntPtr outPath) {NativeInvoke.NI(); return Product.Uses32Bit ? NFontDecoderGetGlyph.w(page.P, m_p, fontName, fontObj.P, fontAtom.P, fontCh, out outCh, out outStr, out outIsSpace, out outPath) : NFontDecoderGetGlyph.Q(page.P, m_p, fontName, fontObj.P, fontAtom.P, fontCh, out outCh, out outStr, out outIsSpace, out outPath);}
		/// <summary>
		/// fontChIntervals goes to the engine as a plain uint array with intervalCount beside it,
		/// and callback is the delegate passed for the engine to call.
		/// </summary>
		public int GetEmbeddedGlyphWidths(NIndirectObject page, byte[] fontName, NIndirectObject fontObj, NAtom fontAtom, int flags, uint[] fontChIntervals, int intervalCount, ManagedDelegate callback) {NativeInvoke.NI(); return Product.Uses32Bit ? NFontDecoderGetEmbeddedGlyphWidths.w(page.P, m_p, fontName, fontObj.P, fontAtom.P, flags, fontChIntervals, intervalCount, callback) : NFontDecoderGetEmbeddedGlyphWidths.Q(page.P, m_p, fontName, fontObj.P, fontAtom.P, flags, fontChIntervals, intervalCount, callback);}
		/// <summary>
		/// Covers the code range from firstCh to lastCh, with results delivered through callback,
		/// which is marshalled as a function pointer.
		/// </summary>
		public int GetGlyphNames(NIndirectObject page, byte[] fontName, NIndirectObject fontObj, NAtom fontAtom, uint firstCh, uint lastCh, ManagedDelegate callback) {NativeInvoke.NI(); return Product.Uses32Bit ? NFontDecoderGetGlyphNames.w(page.P, m_p, fontName, fontObj.P, fontAtom.P, firstCh, lastCh, callback) : NFontDecoderGetGlyphNames.Q(page.P, m_p, fontName, fontObj.P, fontAtom.P, firstCh, lastCh, callback);}
		public void Delete()
		{
			// Frees the native decoder before dropping the managed reference, the reverse of New's
			// order of creating the pointer and then calling AddRef.
			if (Product.Uses32Bit)	NFontDecoderDeleteU.w(ManagedInvoke.Data, m_p);
			else					NFontDecoderDeleteU.Q(ManagedInvoke.Data, m_p);
			ManagedInvoke.DecRef(m_p);
		}
		/// <summary>
		/// As in NFont, each class pairs w for ABCpdf14-32.dll with Q for ABCpdf14-64.dll under one
		/// entry point.
		/// </summary>
		[SuppressUnmanagedCodeSecurity()]
		private static class NFontDecoderNewU
		{
			[DllImport("ABCpdf14-32.dll", EntryPoint="NFontDecoder_New", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			public static extern IntPtr w(IntPtr D);
			[DllImport("ABCpdf14-64.dll", EntryPoint="NFontDecoder_New", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			public static extern IntPtr Q(IntPtr D);
		}
		[SuppressUnmanagedCodeSecurity()]
		private static class NFontDecoderDeleteU
		{
			[DllImport("ABCpdf14-32.dll", EntryPoint="NFontDecoder_Delete", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			public static extern void w(IntPtr D, IntPtr xd);
			[DllImport("ABCpdf14-64.dll", EntryPoint="NFontDecoder_Delete", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			public static extern void Q(IntPtr D, IntPtr xd);
		}
		/// <summary>
		/// The byte[] font name is passed as a pointer to its bytes, and the bool result marshals
		/// as a four-byte Win32 BOOL.
		/// </summary>
		[SuppressUnmanagedCodeSecurity()]
		private static class NFontDecoderGetFontPropInt32
		{
			[DllImport("ABCpdf14-32.dll", EntryPoint="NFontDecoder_GetFontPropInt32", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			public static extern bool w(IntPtr D, IntPtr X, Byte[] chars, IntPtr Use, IntPtr Alias, Int32 nByte, Int32 nProp, Int32 fontData, out Int32 value);
			[DllImport("ABCpdf14-64.dll", EntryPoint="NFontDecoder_GetFontPropInt32", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			public static extern bool Q(IntPtr D, IntPtr X, Byte[] chars, IntPtr Use, IntPtr Alias, Int32 nByte, Int32 nProp, Int32 fontData, out Int32 value);
		}
		[SuppressUnmanagedCodeSecurity()]
		private static class NFontDecoderToFontChar
		{
			[DllImport("ABCpdf14-32.dll", EntryPoint="NFontDecoder_ToFontChar", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			public static extern bool w(IntPtr D, IntPtr X, Byte[] pUsed, IntPtr Use, IntPtr Alias, String pBytes, Int32 nByte, out IntPtr Char, out Int32 Length);
			[DllImport("ABCpdf14-64.dll", EntryPoint="NFontDecoder_ToFontChar", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			public static extern bool Q(IntPtr D, IntPtr X, Byte[] pUsed, IntPtr Use, IntPtr Alias, String pBytes, Int32 nByte, out IntPtr Char, out Int32 Length);
		}
		/// <summary>
		/// The BStr attribute on the out string lets the marshaller build the managed string from
		/// the engine's BSTR and free the BSTR afterwards.
		/// </summary>
		[SuppressUnmanagedCodeSecurity()]
		private static class NFontDecoderGetGlyph
		{
			[DllImport("ABCpdf14-32.dll", EntryPoint="NFontDecoder_GetGlyph", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			public static extern int w(IntPtr D, IntPtr X, Byte[] chars, IntPtr Used, IntPtr Alias, UInt32 Char, out char OutChar, [MarshalAs(UnmanagedType.BStr)] out string OutString, out bool OutSynthSpace, out IntPtr XXGlyph);
			[DllImport("ABCpdf14-64.dll", EntryPoint="NFontDecoder_GetGlyph", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			public static extern int Q(IntPtr D, IntPtr X, Byte[] chars, IntPtr Used, IntPtr Alias, UInt32 Char, out char OutChar, [MarshalAs(UnmanagedType.BStr)] out string OutString, out bool OutSynthSpace, out IntPtr XXGlyph);
		}
		/// <summary>
		/// LPArray passes the uint array as a pointer to its first element, while the count travels
		/// separately as an Int32.
		/// </summary>
		[SuppressUnmanagedCodeSecurity()]
		private static class NFontDecoderGetEmbeddedGlyphWidths
		{
			[DllImport("ABCpdf14-32.dll", EntryPoint="NFontDecoder_GetEmbeddedGlyphWidths", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			public static extern Int32 w(IntPtr D, IntPtr X, Byte[] chars, IntPtr Pattern, IntPtr Weight, Int32 Symbol, [MarshalAs(UnmanagedType.LPArray)] UInt32[] Width, Int32 MaxWidth, ManagedDelegate U);
			[DllImport("ABCpdf14-64.dll", EntryPoint="NFontDecoder_GetEmbeddedGlyphWidths", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			public static extern Int32 Q(IntPtr D, IntPtr X, Byte[] chars, IntPtr Pattern, IntPtr Weight, Int32 Symbol, [MarshalAs(UnmanagedType.LPArray)] UInt32[] Width, Int32 MaxWidth, ManagedDelegate U);
		}
		/// <summary>
		/// The delegate is marshalled as a native function pointer, which stays valid at least for
		/// the duration of the call.
		/// </summary>
		[SuppressUnmanagedCodeSecurity()]
		private static class NFontDecoderGetGlyphNames
		{
			[DllImport("ABCpdf14-32.dll", EntryPoint="NFontDecoder_GetGlyphNames", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			public static extern Int32 w(IntPtr D, IntPtr X, Byte[] chars, IntPtr Pattern, IntPtr Weight, UInt32 Symbol, UInt32 Start, [MarshalAs(UnmanagedType.FunctionPtr)] ManagedDelegate U);
			[DllImport("ABCpdf14-64.dll", EntryPoint="NFontDecoder_GetGlyphNames", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			public static extern Int32 Q(IntPtr D, IntPtr X, Byte[] chars, IntPtr Pattern, IntPtr Weight, UInt32 Symbol, UInt32 Start, [MarshalAs(UnmanagedType.FunctionPtr)] ManagedDelegate U);
		}
	}
}
