/*
 * Wraps native font objects and a native font decoder from a 32-bit or 64-bit native library
 * behind two value types that each hold only a raw pointer. Every call tests Product.Uses32Bit and
 * goes to the matching import. NFont calls pass ManagedInvoke.Data as the first native argument;
 * NFontDecoder calls pass pDecoder.P. NFont offers static lookups (built-in font, index, family,
 * name) that return either a wrapped pointer or, with a callback, an int status, plus instance
 * queries that go through two option getters keyed by XMethod ids. NFontDecoder is created by New,
 * which adds a managed reference, and is released by Delete. For both types, equality compares
 * only the pointer.
 */
namespace WebAlvetor.ABCpdf12.Internal {
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

// Interop-internal structure encapsulating native NFont object.
// The NFont class is wrapped in this structure.  This structure is 
// the only way to safely reference a native NFont and call its methods.

[StructLayout(LayoutKind.Auto)]
[SecuritySafeCritical]
[SuppressMessage("Microsoft.Security", "CA2111:PointersShouldNotBeVisible")] // reviewed
internal struct NFont : INPtr, IEquatable<NFont> {

	// fp contains a pointer to a NFont object.  If fp is zero,
	// this structure is a NULL pointer to the native object.

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	IntPtr fp;

	/// <summary>
	/// Unlike NFontDecoder, wrapping a pointer here takes no reference through ManagedInvoke, and
	/// NFont has no Delete, so a wrapper never frees its native font; wrapping IntPtr.Zero gives a
	/// wrapper whose IsNull is true.
	/// </summary>
	internal NFont(IntPtr fp) {
		this.fp = fp;
	}

	/// <summary>
	/// SuppressUnmanagedCodeSecurity skips the per-call unmanaged-code permission stack walk under
	/// .NET Framework code access security, which matters here because every property read below is
	/// one of these calls.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	static class NativeMethods {

		/// <summary>
		/// Each native function is imported twice with the same EntryPoint, once from the 32-bit
		/// and once from the 64-bit library; the wrappers call only the one matching
		/// Product.Uses32Bit. sEncoding goes over as a null-terminated UTF-16 string, and the
		/// result comes back through ppEncoding with an int status.
		/// </summary>
		[DllImport("ABCpdf12-32.dll", EntryPoint = "NFont_GetToUnicodeEncoding", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int NFont_GetToUnicodeEncoding32(IntPtr Data, [In][MarshalAs(UnmanagedType.LPWStr)]string sEncoding, bool bUnicodeGlyphs, ref IntPtr ppEncoding);

		[DllImport("ABCpdf12-64.dll", EntryPoint = "NFont_GetToUnicodeEncoding", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int NFont_GetToUnicodeEncoding64(IntPtr Data, [In][MarshalAs(UnmanagedType.LPWStr)]string sEncoding, bool bUnicodeGlyphs, ref IntPtr ppEncoding);

		/// <summary>
		/// A plain bool parameter such as bVertical is marshalled by default as a 4-byte Win32
		/// BOOL, so the native side must take an int-sized flag.
		/// </summary>
		[DllImport("ABCpdf12-32.dll", EntryPoint = "NFont_GetToCIDEncoding", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int NFont_GetToCIDEncoding32(IntPtr Data, [In][MarshalAs(UnmanagedType.LPWStr)]string sEncoding, bool bVertical, ref IntPtr ppEncoding);

		[DllImport("ABCpdf12-64.dll", EntryPoint = "NFont_GetToCIDEncoding", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int NFont_GetToCIDEncoding64(IntPtr Data, [In][MarshalAs(UnmanagedType.LPWStr)]string sEncoding, bool bVertical, ref IntPtr ppEncoding);

		/// <summary>
		/// Unlike most imports here, GetStandardFont returns the font pointer itself rather than a
		/// status code, so failure can only show as IntPtr.Zero.
		/// </summary>
		[DllImport("ABCpdf12-32.dll", EntryPoint = "NFont_GetStandardFont", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr NFont_GetStandardFont32(IntPtr Data, int id);

		[DllImport("ABCpdf12-64.dll", EntryPoint = "NFont_GetStandardFont", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr NFont_GetStandardFont64(IntPtr Data, int id);

		[DllImport("ABCpdf12-32.dll", EntryPoint = "NFont_GetCount", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int NFont_GetCount32(IntPtr Data, ref int nCount);

		[DllImport("ABCpdf12-64.dll", EntryPoint = "NFont_GetCount", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int NFont_GetCount64(IntPtr Data, ref int nCount);

		/// <summary>
		/// Both NFont_GetFont overloads bind to one native export. The second slot carries either
		/// the callback, marshalled as a function pointer, or IntPtr i. The pointer-style wrappers
		/// pass IntPtr.Zero in that slot and receive the font through ppFont.
		/// </summary>
		[DllImport("ABCpdf12-32.dll", EntryPoint = "NFont_GetFont", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int NFont_GetFont32(IntPtr Data, ReturnFontDelegate d, IntPtr p, int index);

		[DllImport("ABCpdf12-64.dll", EntryPoint = "NFont_GetFont", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int NFont_GetFont64(IntPtr Data, ReturnFontDelegate d, IntPtr p, int index);

		[DllImport("ABCpdf12-32.dll", EntryPoint = "NFont_GetFont", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int NFont_GetFont32(IntPtr Data, IntPtr i, ref IntPtr ppFont, int index);

		[DllImport("ABCpdf12-64.dll", EntryPoint = "NFont_GetFont", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int NFont_GetFont64(IntPtr Data, IntPtr i, ref IntPtr ppFont, int index);

		/// <summary>
		/// NFont_FindFamily has three managed shapes on one export: callback with context, single
		/// name with output pointer, and name count with array. The shown wrappers always pass
		/// IntPtr.Zero for pConfiguration.
		/// </summary>
		[DllImport("ABCpdf12-32.dll", EntryPoint = "NFont_FindFamily", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int NFont_FindFamily32(IntPtr Data, ReturnFontDelegate d, IntPtr p, [In][MarshalAs(UnmanagedType.LPWStr)]string sFamily, IntPtr pConfiguration);

		[DllImport("ABCpdf12-64.dll", EntryPoint = "NFont_FindFamily", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int NFont_FindFamily64(IntPtr Data, ReturnFontDelegate d, IntPtr p, [In][MarshalAs(UnmanagedType.LPWStr)]string sFamily, IntPtr pConfiguration);

		[DllImport("ABCpdf12-32.dll", EntryPoint = "NFont_FindFamily", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int NFont_FindFamily32(IntPtr Data, IntPtr i, ref IntPtr ppFont, [In][MarshalAs(UnmanagedType.LPWStr)]string sFamily, IntPtr pConfiguration);

		[DllImport("ABCpdf12-64.dll", EntryPoint = "NFont_FindFamily", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int NFont_FindFamily64(IntPtr Data, IntPtr i, ref IntPtr ppFont, [In][MarshalAs(UnmanagedType.LPWStr)]string sFamily, IntPtr pConfiguration);

		/// <summary>
		/// With CharSet.Unicode, string[] is marshalled as an array of pointers to UTF-16 strings,
		/// and numFamilies travels as a pointer-sized IntPtr rather than an int.
		/// </summary>
		[DllImport("ABCpdf12-32.dll", EntryPoint = "NFont_FindFamily", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int NFont_FindFamily32(IntPtr Data, IntPtr i, ref IntPtr ppFont, IntPtr numFamilies, string[] sFamilies);

		[DllImport("ABCpdf12-64.dll", EntryPoint = "NFont_FindFamily", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int NFont_FindFamily64(IntPtr Data, IntPtr i, ref IntPtr ppFont, IntPtr numFamilies, string[] sFamilies);

		[DllImport("ABCpdf12-32.dll", EntryPoint = "NFont_FindName", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int NFont_FindName32(IntPtr Data, ReturnFontDelegate d, IntPtr p, [In][MarshalAs(UnmanagedType.LPWStr)]string sName);

		[DllImport("ABCpdf12-64.dll", EntryPoint = "NFont_FindName", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int NFont_FindName64(IntPtr Data, ReturnFontDelegate d, IntPtr p, [In][MarshalAs(UnmanagedType.LPWStr)]string sName);

		[DllImport("ABCpdf12-32.dll", EntryPoint = "NFont_FindName", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int NFont_FindName32(IntPtr Data, IntPtr i, ref IntPtr ppFont, [In][MarshalAs(UnmanagedType.LPWStr)]string sName);

		[DllImport("ABCpdf12-64.dll", EntryPoint = "NFont_FindName", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int NFont_FindName64(IntPtr Data, IntPtr i, ref IntPtr ppFont, [In][MarshalAs(UnmanagedType.LPWStr)]string sName);

		/// <summary>
		/// GetFontWithStyle returns the styled font pointer directly; i is the source font's
		/// pointer.
		/// </summary>
		[DllImport("ABCpdf12-32.dll", EntryPoint = "NFont_GetFontWithStyle", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr NFont_GetFontWithStyle32(IntPtr Data, IntPtr i, int weight, bool italic);

		[DllImport("ABCpdf12-64.dll", EntryPoint = "NFont_GetFontWithStyle", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr NFont_GetFontWithStyle64(IntPtr Data, IntPtr i, int weight, bool italic);

		[DllImport("ABCpdf12-32.dll", EntryPoint = "NFont_TextWidth", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int NFont_TextWidth32(IntPtr Data, IntPtr i, [In][MarshalAs(UnmanagedType.LPWStr)]string s);

		[DllImport("ABCpdf12-64.dll", EntryPoint = "NFont_TextWidth", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int NFont_TextWidth64(IntPtr Data, IntPtr i, [In][MarshalAs(UnmanagedType.LPWStr)]string s);

		/// <summary>
		/// With a BStr return, the marshaller builds the managed string and then frees the native
		/// BSTR, so the native side must allocate it as a BSTR.
		/// </summary>
		[DllImport("ABCpdf12-32.dll", EntryPoint = "NFont_GetOptionString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public static extern string NFont_GetOptionString32(IntPtr Data, IntPtr i, int id, int data);

		[DllImport("ABCpdf12-64.dll", EntryPoint = "NFont_GetOptionString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public static extern string NFont_GetOptionString64(IntPtr Data, IntPtr i, int id, int data);

		/// <summary>
		/// GetOptionInt shares the id/data shape of GetOptionString; the meaning of id comes from
		/// the XMethod constants used by the properties below.
		/// </summary>
		[DllImport("ABCpdf12-32.dll", EntryPoint = "NFont_GetOptionInt", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int NFont_GetOptionInt32(IntPtr Data, IntPtr i, int id, int data);

		[DllImport("ABCpdf12-64.dll", EntryPoint = "NFont_GetOptionInt", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int NFont_GetOptionInt64(IntPtr Data, IntPtr i, int id, int data);
	}

	/// <summary>
	/// Static: it needs no font instance. ppEncoding is passed by ref, so the caller's value goes
	/// in and the native side may overwrite it; the int status is returned unchanged.
	/// </summary>
	public static int GetToUnicodeEncoding(string sEncoding, bool bUnicodeGlyphs, ref IntPtr ppEncoding)
	{
		return Product.Uses32Bit ? NativeMethods.NFont_GetToUnicodeEncoding32(ManagedInvoke.Data, sEncoding, bUnicodeGlyphs, ref ppEncoding) : NativeMethods.NFont_GetToUnicodeEncoding64(ManagedInvoke.Data, sEncoding, bUnicodeGlyphs, ref ppEncoding);
	}

	/// <summary>
	/// Same pattern as GetToUnicodeEncoding, with bVertical in place of bUnicodeGlyphs.
	/// </summary>
	public static int GetToCIDEncoding(string sEncoding, bool bVertical, ref IntPtr ppEncoding)
	{
		return Product.Uses32Bit ? NativeMethods.NFont_GetToCIDEncoding32(ManagedInvoke.Data, sEncoding, bVertical, ref ppEncoding) : NativeMethods.NFont_GetToCIDEncoding64(ManagedInvoke.Data, sEncoding, bVertical, ref ppEncoding);
	}

	/// <summary>
	/// P exposes the raw pointer so other interop code can pass this font to native calls; reading
	/// it adds no reference.
	/// </summary>
	internal IntPtr P { get { return fp; } }
	
	/// <summary>
	/// True for default(NFont) and for any lookup whose native call left the pointer at zero.
	/// </summary>
	public bool IsNull { get { return (bool)(this.fp == System.IntPtr.Zero); } }

	// Supply Equals so that object structures can be compared properly.

	public override bool Equals(object o) {return o is NFont && this == (NFont)o;}

	// Supply GetHashCode since Equals changed.

	public override int GetHashCode() {return this.fp.GetHashCode();}

	// Supply == so that structures can be compared using ==.

	public static bool operator==(NFont a, NFont b) {
		// Two wrappers are equal exactly when they hold the same native address, so every null
		// wrapper equals every other null wrapper.
		return (bool)(a.fp == b.fp);
	}

	/// <summary>
	/// Kept in step with ==, Equals and GetHashCode, which all rely only on fp.
	/// </summary>
	public static bool operator!=(NFont a, NFont b) {
		return a.fp != b.fp;
	}

	/// <summary>
	/// Members take default values from 0 in declaration order and are cast to int as the native
	/// id: TimesRoman is 0, HelveticaBold is 5, ZapfDingbats is 13. Reordering or inserting members
	/// changes the ids sent to NFont_GetStandardFont.
	/// </summary>
	public enum BuiltInFont {
		TimesRoman,
		TimesBold,
		TimesItalic,
		TimesBoldItalic,
		Helvetica,
		HelveticaBold,
		HelveticaOblique,
		HelveticaBoldOblique,
		Courier,
		CourierBold,
		CourierOblique,
		CourierBoldOblique,
		Symbol,
		ZapfDingbats
	}

	/// <summary>
	/// Callback shape for the enumeration overloads: an IntPtr context matching the p the caller
	/// passes in, a native font pointer, and an index; its int return goes back to native code.
	/// </summary>
	public delegate int ReturnFontDelegate(IntPtr p, IntPtr font, int index);

	/// <summary>
	/// The result is wrapped without any check, so callers test IsNull to see whether the id was
	/// accepted.
	/// </summary>
	public static NFont GetBuiltInFont(BuiltInFont id) {
		return new NFont(Product.Uses32Bit ? NativeMethods.NFont_GetStandardFont32(ManagedInvoke.Data, (int)id) : NativeMethods.NFont_GetStandardFont64(ManagedInvoke.Data, (int)id));
	}

	/// <summary>
	/// nCount is passed by ref, so it keeps the caller's value if the native side does not write
	/// it; the int status is returned as is.
	/// </summary>
	public static int GetCount(ref int nCount) {
		return Product.Uses32Bit ? NativeMethods.NFont_GetCount32(ManagedInvoke.Data, ref nCount) : NativeMethods.NFont_GetCount64(ManagedInvoke.Data, ref nCount);
	}

	public static int GetFont(ReturnFontDelegate d, IntPtr p, int index) {
		// A null delegate returns 0 without calling native code, so a 0 result cannot tell a
		// missing callback from a native 0. The marshaller keeps d alive only for the duration of
		// this call.
		if (d == null) return 0;
		return Product.Uses32Bit ? NativeMethods.NFont_GetFont32(ManagedInvoke.Data, d, p, index) : NativeMethods.NFont_GetFont64(ManagedInvoke.Data, d, p, index);
	}

	public static NFont GetFont(int index) {
		// Starting from default gives fp zero, so if the native call writes nothing the returned
		// wrapper IsNull.
		NFont fp = default(NFont);
		if (Product.Uses32Bit)
			NativeMethods.NFont_GetFont32(ManagedInvoke.Data, IntPtr.Zero, ref fp.fp, index);
		else
			NativeMethods.NFont_GetFont64(ManagedInvoke.Data, IntPtr.Zero, ref fp.fp, index);
		return fp;
	}

	/// <summary>
	/// A holder with a public Fonts list that stays null until assigned.
	/// </summary>
	public sealed class FontMaker { public List<NFont> Fonts; }

	public static int FindFamily(ReturnFontDelegate d, IntPtr p, string sFamily) {
		// Same null-delegate rule as GetFont: 0 without a native call.
		if (d == null) return 0;
		return Product.Uses32Bit ? NativeMethods.NFont_FindFamily32(ManagedInvoke.Data, d, p, sFamily, IntPtr.Zero) : NativeMethods.NFont_FindFamily64(ManagedInvoke.Data, d, p, sFamily, IntPtr.Zero);
	}

	public static NFont FindFamily(string sFamily) {
		// Zero-initialised, so a name with no match as reported by the native side comes back as a
		// null wrapper.
		NFont fp = default(NFont);
		if (Product.Uses32Bit)
			NativeMethods.NFont_FindFamily32(ManagedInvoke.Data, IntPtr.Zero, ref fp.fp, sFamily, IntPtr.Zero);
		else
			NativeMethods.NFont_FindFamily64(ManagedInvoke.Data, IntPtr.Zero, ref fp.fp, sFamily, IntPtr.Zero);
		return fp;
	}

	public static NFont FindFamily(string[] sFamilies) {
		NFont fp = default(NFont);
		// sFamilies.Length is read before the call, so a null array throws NullReferenceException
		// here; for an array such as {"Arial", "Helvetica"} numFamilies is new IntPtr(2).
		if (Product.Uses32Bit)
			NativeMethods.NFont_FindFamily32(ManagedInvoke.Data, IntPtr.Zero, ref fp.fp, new IntPtr(sFamilies.Length), sFamilies);
		else
			NativeMethods.NFont_FindFamily64(ManagedInvoke.Data, IntPtr.Zero, ref fp.fp, new IntPtr(sFamilies.Length), sFamilies);
		return fp;
	}

	public static int FindName(ReturnFontDelegate d, IntPtr p, string sName) {
		// Same null-delegate rule as FindFamily: 0 without a native call.
		if (d == null) return 0;
		return Product.Uses32Bit ? NativeMethods.NFont_FindName32(ManagedInvoke.Data, d, p, sName) : NativeMethods.NFont_FindName64(ManagedInvoke.Data, d, p, sName);
	}

	/// <summary>
	/// Private counterpart of the delegate overload; as in FindFamily, the native status is dropped
	/// and a zero pointer means a null wrapper.
	/// </summary>
	static NFont FindName(string sName) {
		NFont fp = default(NFont);
		if (Product.Uses32Bit)
			NativeMethods.NFont_FindName32(ManagedInvoke.Data, IntPtr.Zero, ref fp.fp, sName);
		else
			NativeMethods.NFont_FindName64(ManagedInvoke.Data, IntPtr.Zero, ref fp.fp, sName);
		return fp;
	}

	public NFont GetFontWithStyle(int weight, bool italic) {
		// Passes this wrapper's pointer, so a null wrapper passes IntPtr.Zero; the returned font
		// is wrapped without a reference count, like every NFont.
		return new NFont(Product.Uses32Bit ? NativeMethods.NFont_GetFontWithStyle32(ManagedInvoke.Data, fp, weight, italic) : NativeMethods.NFont_GetFontWithStyle64(ManagedInvoke.Data, fp, weight, italic));
	}

	public int TextWidth(string s) {
		// The width is the native int result, returned with no scaling here.
		return Product.Uses32Bit ? NativeMethods.NFont_TextWidth32(ManagedInvoke.Data, fp, s) : NativeMethods.NFont_TextWidth64(ManagedInvoke.Data, fp, s);
	}

	/// <summary>
	/// data defaults to 0, so single-argument calls send 0; GetFamilyName is the one caller shown
	/// that supplies a real value.
	/// </summary>
	public string GetOptionString(int id, int data = 0) {
		return Product.Uses32Bit ? NativeMethods.NFont_GetOptionString32(ManagedInvoke.Data, fp, id, data) : NativeMethods.NFont_GetOptionString64(ManagedInvoke.Data, fp, id, data);
	}

	/// <summary>
	/// Backs all the int and bool properties below, each a fresh native call on every read.
	/// </summary>
	public int GetOptionInt(int id, int data = 0) {
		return Product.Uses32Bit ? NativeMethods.NFont_GetOptionInt32(ManagedInvoke.Data, fp, id, data) : NativeMethods.NFont_GetOptionInt64(ManagedInvoke.Data, fp, id, data);
	}

	/// <summary>
	/// Weight is the raw native integer, with no mapping applied here.
	/// </summary>
	public int Weight { get { return GetOptionInt(XMethod.Weight); } }
	/// <summary>
	/// Each flag is true for any nonzero native value, so 1 and -1 both read as true.
	/// </summary>
	public bool Italic { get { return GetOptionInt(XMethod.Italic) != 0; } }
	public bool FixedPitch { get { return GetOptionInt(XMethod.FixedPitch) != 0; } }
	public bool Script { get { return GetOptionInt(XMethod.Script) != 0; } }
	public bool Serif { get { return GetOptionInt(XMethod.Serif) != 0; } }
	public bool Symbolic { get { return GetOptionInt(XMethod.Symbolic) != 0; } }
	/// <summary>
	/// Each name property is one BStr round trip, so hot loops should read it once and keep the
	/// string.
	/// </summary>
	public string Name { get { return GetOptionString(XMethod.NameFace); } }
	public string FamilyName { get { return GetOptionString(XMethod.NameFamily); } }
	public string PostScriptName { get { return GetOptionString(XMethod.NamePS); } }
	/// <summary>
	/// Metrics are raw native integers with no conversion, suited to ratios such as RawAscent
	/// against RawEmHeight.
	/// </summary>
	public int Baseline { get { return GetOptionInt(XMethod.Baseline); } }
	public int RawEmHeight { get { return GetOptionInt(XMethod.RawEmHeight); } }
	public int RawAscent { get { return GetOptionInt(XMethod.RawAscent); } }
	public int RawDescent { get { return GetOptionInt(XMethod.RawDescent); } }
	public int RawLineSpacing { get { return GetOptionInt(XMethod.RawLineSpacing); } }
	public bool Embeddable { get { return GetOptionInt(XMethod.Embeddable) != 0; } }

	/// <summary>
	/// Calls the string import directly with NameFamilyInLang as id and lang as data; this matches
	/// GetOptionString(XMethod.NameFamilyInLang, lang).
	/// </summary>
	public string GetFamilyName(int lang) {
		return Product.Uses32Bit ? NativeMethods.NFont_GetOptionString32(ManagedInvoke.Data, fp, XMethod.NameFamilyInLang, lang) : NativeMethods.NFont_GetOptionString64(ManagedInvoke.Data, fp, XMethod.NameFamilyInLang, lang);
	}

	/// <summary>
	/// Typed equality avoids boxing and uses the same pointer comparison as ==.
	/// </summary>
	public bool Equals(NFont other) { return this == other; }
}

// Interop-internal structure encapsulating NFontDecoder object.

[StructLayout(LayoutKind.Auto)]
[SecuritySafeCritical]
[SuppressMessage("Microsoft.Security", "CA2111:PointersShouldNotBeVisible")] // reviewed
internal struct NFontDecoder : INOwnedPtr, INPtr {

	/// <summary>
	/// The native decoder pointer; copies of the struct share it, so deleting through one copy
	/// affects all.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	IntPtr fp;

	/// <summary>
	/// Private, so New is the only way to build a non-default decoder; AddRef registers fp with
	/// ManagedInvoke and must be balanced by the DecRef in Delete.
	/// </summary>
	NFontDecoder(IntPtr fp) {
		this.fp = fp;
		ManagedInvoke.AddRef(this.fp);
	}

	/// <summary>
	/// Same 32/64-bit import pairing as NFont.NativeMethods, with security stack walks suppressed.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	static class NativeMethods {
		/// <summary>
		/// Returns the new native decoder pointer directly, with no status.
		/// </summary>
		[DllImport("ABCpdf12-32.dll", EntryPoint = "NFontDecoder_New", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr NFontDecoder_New32(IntPtr Data);

		[DllImport("ABCpdf12-64.dll", EntryPoint = "NFontDecoder_New", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr NFontDecoder_New64(IntPtr Data);

		/// <summary>
		/// Frees the native decoder; the managed reference is handled separately in Delete.
		/// </summary>
		[DllImport("ABCpdf12-32.dll", EntryPoint = "NFontDecoder_Delete", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NFontDecoder_Delete32(IntPtr Data, IntPtr i);

		[DllImport("ABCpdf12-64.dll", EntryPoint = "NFontDecoder_Delete", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NFontDecoder_Delete64(IntPtr Data, IntPtr i);

		/// <summary>
		/// [In] on byte[] marshals the cache only toward native code, so native writes to it are
		/// not copied back to the managed array.
		/// </summary>
		[DllImport("ABCpdf12-32.dll", EntryPoint = "NFontDecoder_GetFontPropInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool NFontDecoder_GetFontPropInt32_32(IntPtr Data, IntPtr i, [In]byte[] pDecoder, IntPtr pFontDict, IntPtr cmProp, int nSize, int dwPropId, int dwPropExt, out int sValue);

		[DllImport("ABCpdf12-64.dll", EntryPoint = "NFontDecoder_GetFontPropInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool NFontDecoder_GetFontPropInt32_64(IntPtr Data, IntPtr i, [In]byte[] pDecoder, IntPtr pFontDict, IntPtr cmProp, int nSize, int dwPropId, int dwPropExt, out int sValue);

		/// <summary>
		/// pu returns a raw native pointer and w an int; both are out, so they are always assigned
		/// when the call returns.
		/// </summary>
		[DllImport("ABCpdf12-32.dll", EntryPoint = "NFontDecoder_ToFontChar", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool NFontDecoder_ToFontChar32(IntPtr Data, IntPtr i, [In]byte[] pDecoder, IntPtr pDocument, IntPtr cmProp, [In][MarshalAs(UnmanagedType.LPWStr)]string sName, int left, out IntPtr pu, out int w);

		[DllImport("ABCpdf12-64.dll", EntryPoint = "NFontDecoder_ToFontChar", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool NFontDecoder_ToFontChar64(IntPtr Data, IntPtr i, [In]byte[] pDecoder, IntPtr pDocument, IntPtr cmProp, [In][MarshalAs(UnmanagedType.LPWStr)]string sName, int left, out IntPtr pu, out int w);

		/// <summary>
		/// sName comes back as a BSTR that the marshaller converts and frees; pComposite is a raw
		/// pointer whose ownership the managed side does not track.
		/// </summary>
		[DllImport("ABCpdf12-32.dll", EntryPoint = "NFontDecoder_GetGlyph", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int  NFontDecoder_GetGlyph32(IntPtr Data, IntPtr i, [In]byte[] pDecoder, IntPtr pDocument, IntPtr cmProp, uint ui, out char wChar, [MarshalAs(UnmanagedType.BStr)] out string sName, out bool pIsComposite, out IntPtr pComposite);

		[DllImport("ABCpdf12-64.dll", EntryPoint = "NFontDecoder_GetGlyph", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int  NFontDecoder_GetGlyph64(IntPtr Data, IntPtr i, [In]byte[] pDecoder, IntPtr pDocument, IntPtr cmProp, uint ui, out char wChar, [MarshalAs(UnmanagedType.BStr)] out string sName, out bool pIsComposite, out IntPtr pComposite);

		/// <summary>
		/// The managed callback is marshalled as a function pointer that stays valid only for this
		/// call; pGlyphs is passed with nGlyphsElt.
		/// </summary>
		[DllImport("ABCpdf12-32.dll", EntryPoint = "NFontDecoder_GetEmbeddedGlyphWidths", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int NFontDecoder_GetEmbeddedGlyphWidths32(IntPtr Data, IntPtr i, [In]byte[] pDecoder, IntPtr pDocument, IntPtr cmProp, int nWidthType, uint[] pGlyphs, int nGlyphsElt, ManagedDelegate fn);

		[DllImport("ABCpdf12-64.dll", EntryPoint = "NFontDecoder_GetEmbeddedGlyphWidths", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int NFontDecoder_GetEmbeddedGlyphWidths64(IntPtr Data, IntPtr i, [In]byte[] pDecoder, IntPtr pDocument, IntPtr cmProp, int nWidthType, uint[] pGlyphs, int nGlyphsElt, ManagedDelegate fn);

		/// <summary>
		/// nGlyphCount and nProcCount are unsigned, so callers must not pass negative ints cast to
		/// uint.
		/// </summary>
		[DllImport("ABCpdf12-32.dll", EntryPoint = "NFontDecoder_GetGlyphNames", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int NFontDecoder_GetGlyphNames32(IntPtr Data, IntPtr i, [In]byte[] pDecoder, IntPtr pDocument, IntPtr cmProp, uint nGlyphCount, uint nProcCount, ManagedDelegate pfnProc);

		[DllImport("ABCpdf12-64.dll", EntryPoint = "NFontDecoder_GetGlyphNames", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int NFontDecoder_GetGlyphNames64(IntPtr Data, IntPtr i, [In]byte[] pDecoder, IntPtr pDocument, IntPtr cmProp, uint nGlyphCount, uint nProcCount, ManagedDelegate pfnProc);
	}

	/// <summary>
	/// Delete does not clear fp, so IsNull stays false after deletion; callers must not reuse a
	/// deleted decoder.
	/// </summary>
	public bool IsNull { get { return (bool)(this.fp == System.IntPtr.Zero); } }

	// Supply Equals so that object structures can be compared properly.

	public override bool Equals(object o) {return o is NFontDecoder && this == (NFontDecoder)o;}

	// Supply GetHashCode since Equals changed.

	public override int GetHashCode() {return this.fp.GetHashCode();}

	// Supply == so that structures can be compared using ==.

	public static bool operator==(NFontDecoder a, NFontDecoder b) {
		// Pointer identity only, as with NFont; every default decoder equals every other one.
		return (bool)(a.fp == b.fp);
	}

	public static bool operator!=(NFontDecoder a, NFontDecoder b) {
		// Kept consistent with == and the pointer-based Equals and GetHashCode.
		return a.fp != b.fp;
	}

	public static NFontDecoder New() {
		// The native pointer is wrapped through the private constructor, so the reference is added
		// before the caller sees it.
		return new NFontDecoder(Product.Uses32Bit ? NativeMethods.NFontDecoder_New32(ManagedInvoke.Data) : NativeMethods.NFontDecoder_New64(ManagedInvoke.Data));
	}

	public void Delete() {
		// The native object is freed first and the managed reference dropped afterwards; both
		// steps use the same fp value.
		if (Product.Uses32Bit)
			NativeMethods.NFontDecoder_Delete32(ManagedInvoke.Data, fp);
		else
			NativeMethods.NFontDecoder_Delete64(ManagedInvoke.Data, fp);
		ManagedInvoke.DecRef(this.fp);
	}

	/// <summary>
	/// Argument mapping: pDecoder.P goes into the native Data slot, this decoder's fp into i, and
	/// pCache into the native pDecoder parameter; the remaining values pass through unchanged.
	/// </summary>
	public bool GetFontPropInt32(NIndirectObject pDecoder, byte[] pCache, NIndirectObject pFontDict, NAtom nomCMProp, int nSize, int dwPropId, int dwPropExt, out int sValue) {
		return Product.Uses32Bit ? NativeMethods.NFontDecoder_GetFontPropInt32_32(pDecoder.P, fp, pCache, pFontDict.P, nomCMProp.P, nSize, dwPropId, dwPropExt, out sValue) : NativeMethods.NFontDecoder_GetFontPropInt32_64(pDecoder.P, fp, pCache, pFontDict.P, nomCMProp.P, nSize, dwPropId, dwPropExt, out sValue);
	}

	public bool ToFontChar(NIndirectObject pDecoder, byte[] pCache, NIndirectObject pDocument, NAtom cmProp, string sName, int left, out IntPtr pu, out int w) {
		// Same mapping as GetFontPropInt32, with pDocument.P where the font dictionary was.
		return Product.Uses32Bit ? NativeMethods.NFontDecoder_ToFontChar32(pDecoder.P, fp, pCache, pDocument.P, cmProp.P, sName, left, out pu, out w) : NativeMethods.NFontDecoder_ToFontChar64(pDecoder.P, fp, pCache, pDocument.P, cmProp.P, sName, left, out pu, out w);
	}

	public int GetGlyph(NIndirectObject pDecoder, byte[] pCache, NIndirectObject pDocument, NAtom cmProp, uint ui, out char wChar, out string sName, out bool pIsComposite, out IntPtr pComposite) {
		// Same mapping; ui selects the glyph, and the int status is returned unchanged alongside
		// the out values.
		return Product.Uses32Bit ? NativeMethods.NFontDecoder_GetGlyph32(pDecoder.P, fp, pCache, pDocument.P, cmProp.P, ui, out wChar, out sName, out pIsComposite, out pComposite) : NativeMethods.NFontDecoder_GetGlyph64(pDecoder.P, fp, pCache, pDocument.P, cmProp.P, ui, out wChar, out sName, out pIsComposite, out pComposite);
	}

	public int GetEmbeddedGlyphWidths(NIndirectObject pDecoder, byte[] pCache, NIndirectObject pDocument, NAtom cmProp, int nWidthType, uint[] pGlyphs, int nGlyphsElt, ManagedDelegate fn) {
		// Same mapping; fn must stay valid until this call returns, which holding it as a
		// parameter ensures.
		return Product.Uses32Bit ? NativeMethods.NFontDecoder_GetEmbeddedGlyphWidths32(pDecoder.P, fp, pCache, pDocument.P, cmProp.P, nWidthType, pGlyphs, nGlyphsElt, fn) : NativeMethods.NFontDecoder_GetEmbeddedGlyphWidths64(pDecoder.P, fp, pCache, pDocument.P, cmProp.P, nWidthType, pGlyphs, nGlyphsElt, fn);
	}

	public int GetGlyphNames(NIndirectObject pDecoder, byte[] pCache, NIndirectObject pDocument, NAtom cmProp, uint nGlyphCount, uint nProcCount, ManagedDelegate pfnProc) {
		// Same mapping as the other decoder calls; pfnProc is handed to native code for the
		// duration of the call.
		return Product.Uses32Bit ? NativeMethods.NFontDecoder_GetGlyphNames32(pDecoder.P, fp, pCache, pDocument.P, cmProp.P, nGlyphCount, nProcCount, pfnProc) : NativeMethods.NFontDecoder_GetGlyphNames64(pDecoder.P, fp, pCache, pDocument.P, cmProp.P, nGlyphCount, nProcCount, pfnProc);
	}
}
}
