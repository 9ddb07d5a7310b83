/*
 * Wraps a native font pointer as a value type and forwards each query to the engine's exported
 * NFont functions, choosing at every call between the w import bound to ABCpdf14-32.dll and the Q
 * import bound to ABCpdf14-64.dll by Product.Uses32Bit. Every property getter goes through
 * GetOptionInt or GetOptionString, with an option code from XMethod and a value of 0. GetFont, the
 * generic FindFamily and FindName instead hand the engine a callback, GetFontM.MakeFont or
 * FontMaker.Add, which receives one XConstruct per font and answers with the index to continue
 * with. The caller's factory then wraps the collected constructs, and GetFont can hand back
 * wrappers from an earlier array when their native pointer is unchanged. Equality and hashing look
 * only at the pointer.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using System.Security;
using System.IO;
using System.Drawing;
using Microsoft.Win32;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Provides an interface to a native font.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	[SecuritySafeCritical]
	internal partial struct NFont : INPtr, IEquatable<NFont>
	{
		/// <summary>
		/// The native pointer itself, with IntPtr.Zero meaning no font; NFont takes no reference of
		/// its own, so the constructor below only stores the value it is given.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr m_p;
		internal NFont(IntPtr p) {m_p = p;}
		/// <summary>
		/// Determines whether this instance is null.
		/// </summary>
		public bool IsNull
		{
			get {return m_p == IntPtr.Zero;}
		}
		internal IntPtr P
		{
			// Raw pointer for other wrappers and for building XConstruct values; reading it has no
			// side effects.
			get {return m_p;}
		}
		/// <summary>
		/// Standard object equals method.
		/// </summary>
		public override bool Equals (object obj)
		{
			// Null and boxed values of any other type return false here, before the unboxing cast
			// could throw.
			if (!(obj is NFont)) return false;
			return this == (NFont)obj;
		}
		/// <summary>
		/// Standard object hash.
		/// </summary>
		public override int GetHashCode ()
		{
			// Hashes the pointer alone, so fonts that are equal under == share a hash; GetFontM
			// relies on this when it keys a Dictionary by NFont.
			return m_p.GetHashCode();
		}
		/// <summary>
		/// Standard object equals method.
		/// </summary>
		public static bool operator == (NFont v0, NFont v1)
		{
			// Two wrappers are equal only when they hold the same native address, so two separate
			// native objects describing one face compare unequal.
			return (v0.m_p == v1.m_p);
		}
		public static bool operator !=(NFont v0, NFont v1) { return !(v0 == v1); }
		/// <summary>
		/// Standard object equals method.
		/// </summary>
		public bool Equals (NFont v)
		{
			return this == v;
		}
		/// <summary>
		/// Build an array of managed fonts.
		/// </summary>
		public static XFontT[] GetFont<XFontT, XFontFactoryT>(NFontStore.Access access, XFontFactoryT factory, XFontT[] existingFonts, int count)
			where XFontT : class, INPtrCapsule<NFont> 
			where XFontFactoryT : INPtrCapsuleFactory<XFontT, NFont>
		{
			// The maker owns the result array of length count and the optional earlier array;
			// GetFontNative starts the engine at index 0 with a zero context, and the engine
			// reports fonts through maker.MakeFont, which fills m_fonts in place.
			GetFontM<XFontT, XFontFactoryT> maker = new GetFontM<XFontT,XFontFactoryT>(factory, existingFonts, count);
			GetFontNative(access, maker.MakeFont, IntPtr.Zero, 0);
			// Slots for which the engine reported a zero Font, or that it never reached, keep the
			// null they started with, so callers get an array of exactly count entries that may
			// contain nulls.
			return maker.m_fonts;
		}
		/// <summary>
		/// Gets the kernings for unicode characters.
		/// </summary>
		public int GetUnicodeKernings(out int[] outKernings)
		{
			// The creator's Create method is the callback the engine uses to build the kerning
			// array; Arr is read only after Final.
			NAtom.ArrCreator<int> creator = new NAtom.ArrCreator<int>();
			NativeInvoke.NI();
			int result;
			try
			{
				result = (Product.Uses32Bit ? NFontGetUnicodeKerningsU.w(ManagedInvoke.Data, m_p, creator.Create) : NFontGetUnicodeKerningsU.Q(ManagedInvoke.Data, m_p, creator.Create));
			}
			finally
			{
				// Final sits in a finally block so that it runs even when the native call throws;
				// outKernings and the result are assigned only on a normal return.
				creator.Final();
			}
			outKernings = creator.Arr;
			return result;
		}
		/// <summary>
		/// Whether this is a private font.
		/// </summary>
		public bool IsPrivate
		{
			// Any nonzero answer from the engine counts as true; every boolean property below uses
			// the same test.
			get {return GetOptionInt(XMethod.IsPrivate, 0) != 0;}
		}
		/// <summary>
		/// Gets the font type.
		/// </summary>
		public int Type
		{
			// The engine's integer code is passed through as is and is not mapped to an enum here.
			get {return GetOptionInt(XMethod.Type, 0);}
		}
		/// <summary>
		/// Gets the weight.
		/// </summary>
		public int Weight
		{
			get {return GetOptionInt(XMethod.Weight, 0);}
		}
		/// <summary>
		/// Gets whether obliqued.
		/// </summary>
		public bool Italic
		{
			get {return GetOptionInt(XMethod.Italic, 0) != 0;}
		}
		/// <summary>
		/// Gets whether with fixed pitch.
		/// </summary>
		public bool FixedPitch
		{
			get {return GetOptionInt(XMethod.FixedPitch, 0) != 0;}
		}
		/// <summary>
		/// Gets whether have flourishes etc.
		/// </summary>
		public bool Script
		{
			get {return GetOptionInt(XMethod.Script, 0) != 0;}
		}
		/// <summary>
		/// Gets whether have serifs.
		/// </summary>
		public bool Serif
		{
			get {return GetOptionInt(XMethod.Serif, 0) != 0;}
		}
		/// <summary>
		/// Gets whether there is a symbolic encoding.
		/// </summary>
		public bool Symbolic
		{
			get {return GetOptionInt(XMethod.Symbolic, 0) != 0;}
		}
		/// <summary>
		/// Gets the name menu face.
		/// </summary>
		public string Name
		{
			// Each name property is one GetOptionString call with its own XMethod code and a value
			// of 0; GetFamilyName is the one caller that passes another value.
			get {return GetOptionString(XMethod.NameFace, 0);}
		}
		/// <summary>
		/// Gets the family name.
		/// </summary>
		public string FamilyName
		{
			get {return GetOptionString(XMethod.NameFamily, 0);}
		}
		/// <summary>
		/// Gets the name to use on the PDF output.
		/// </summary>
		public string PostScriptName
		{
			get {return GetOptionString(XMethod.NamePS, 0);}
		}
		/// <summary>
		/// Gets the pixel offset of the baseline.
		/// </summary>
		public int Baseline
		{
			get {return GetOptionInt(XMethod.Baseline, 0);}
		}
		/// <summary>
		/// Gets the raw EM size of the font, before multiplication.
		/// </summary>
		public int RawEmHeight
		{
			// No scaling is applied on this side; these Raw metrics are the integers exactly as
			// the engine returns them.
			get {return GetOptionInt(XMethod.RawEmHeight, 0);}
		}
		/// <summary>
		/// Gets the raw ascent height, before multiplication.
		/// </summary>
		public int RawAscent
		{
			get {return GetOptionInt(XMethod.RawAscent, 0);}
		}
		/// <summary>
		/// Gets the raw descent depth, before multiplication.
		/// </summary>
		public int RawDescent
		{
			get {return GetOptionInt(XMethod.RawDescent, 0);}
		}
		/// <summary>
		/// Gets the raw linespacing depth, before multiplication.
		/// </summary>
		public int RawLineSpacing
		{
			get {return GetOptionInt(XMethod.RawLineSpacing, 0);}
		}
		/// <summary>
		/// Gets whether embeddable under license conditions.
		/// </summary>
		public bool Embeddable
		{
			get {return GetOptionInt(XMethod.Embeddable, 0) != 0;}
		}
		/// <summary>
		/// Gets the family sub-name.
		/// </summary>
		public string Subfamily
		{
			get {return GetOptionString(XMethod.Subfamily, 0);}
		}
		/// <summary>
		/// Gets whether the font has exotic weight or style.
		/// </summary>
		public bool IsExotic
		{
			get
			{
				// The subfamily string comes from the engine, and an empty one counts as not
				// exotic.
				string subfamily = this.Subfamily;
				if (subfamily.Length == 0)
				{
					return false;
				}
				// Only these five names, matched with case ignored, count as ordinary; any other
				// subfamily, such as "Black Italic", makes the font exotic.
				if (subfamily.Equals("Bold", StringComparison.InvariantCultureIgnoreCase))
				{
					return false;
				}
				if (subfamily.Equals("Regular", StringComparison.InvariantCultureIgnoreCase))
				{
					return false;
				}
				if (subfamily.Equals("Italic", StringComparison.InvariantCultureIgnoreCase))
				{
					return false;
				}
				if (subfamily.Equals("Bold Italic", StringComparison.InvariantCultureIgnoreCase))
				{
					return false;
				}
				if (subfamily.Equals("Normal", StringComparison.InvariantCultureIgnoreCase))
				{
					return false;
				}
				// For example, a subfamily of "Light" or "Condensed" falls through all five tests
				// and returns true.
				return true;
			}
		}
		/// <summary>
		/// Gets the names of the font.
		/// </summary>
		public StringCollection Names
		{
			get
			{
				// The engine returns all the names in one string, which is split on the NUL
				// separator into parts.
				string text = this.GetOptionString(XMethod.Names, 0);
				string[] parts = Utilities.UnescapeStringToStringArray(text, "\0");
				StringCollection names = new StringCollection();
				// Duplicates are dropped with StringCollection.Contains, an ordinal,
				// case-sensitive compare, so "Arial" and "arial" would both be kept; the first
				// occurrence keeps its place.
				for (int i = 0; i < parts.Length; i++)
				{
					if (!names.Contains(parts[i]))
					{
						names.Add(parts[i]);
					}
				}
				// The PostScript name is appended last unless it is empty or already present; for
				// names A and B with PostScript name C the result is A, B, C, and with PostScript
				// name B it stays A, B.
				text = this.PostScriptName;
				if (text != String.Empty && !names.Contains(text))
				{
					names.Add(text);
				}
				return names;
			}
		}
		/// <summary>
		/// Gets the name menu family in the specified form (in TT language).
		/// </summary>
		public string GetOptionString(int option, int value)
		{
			// Every string option funnels through here: option picks the attribute and value
			// carries an extra argument, while ManagedInvoke.Data and this font's pointer go
			// first.
			return Product.Uses32Bit ? NFontGetOptionStringP.w(ManagedInvoke.Data, m_p, option, value) : NFontGetOptionStringP.Q(ManagedInvoke.Data, m_p, option, value);
		}
		public int GetOptionInt(int option, int value)
		{
			// Integer counterpart of GetOptionString, with the same option and value convention
			// and the same 32-bit or 64-bit dispatch.
			return Product.Uses32Bit ? NFontGetOptionP.w(ManagedInvoke.Data, m_p, option, value) : NFontGetOptionP.Q(ManagedInvoke.Data, m_p, option, value);
		}
		public int TextWidth(string text)
		{
			// The text is marshalled as UTF-16 because the import uses CharSet.Unicode, and the
			// width comes back as the engine's integer.
			return Product.Uses32Bit ? NFontTextWidthD.w(ManagedInvoke.Data, m_p, text) : NFontTextWidthD.Q(ManagedInvoke.Data, m_p, text);
		}
		/// <summary>
		/// The font of this family closest to the weight and slant asked for; a null Font in the
		/// answer when there is none.
		/// </summary>
		public XConstruct GetFontWithStyle(NFontStore store, int weight, bool italic)
		{
			NativeInvoke.NI();
			// The XConstruct comes back by value, so the private flag arrives together with the
			// font pointer; a zero Font means no match, as the summary says.
			return Product.Uses32Bit ? NFontGetFontWithStyleF.w(ManagedInvoke.Data, store.P, m_p, weight, italic) : NFontGetFontWithStyleF.Q(ManagedInvoke.Data, store.P, m_p, weight, italic);
		}
		/// <summary>
		/// The id is sent as its number; the font is wrapped with no reference taken.
		/// </summary>
		public static NFont GetBuiltInFont(BuiltInFont id)
		{
			// The returned pointer is wrapped without a check, so a zero pointer gives an NFont
			// whose IsNull is true.
			return new NFont(Product.Uses32Bit ? NFontGetStandardFontA.w(ManagedInvoke.Data, (int)id) : NFontGetStandardFontA.Q(ManagedInvoke.Data, (int)id));
		}
		/// <summary>
		/// The number of fonts the access sees; start and epoch are written by the engine.
		/// </summary>
		public static int GetCount(NFontStore.Access access, ref int start, ref int epoch)
		{
			return Product.Uses32Bit ? NFontGetCountG.w(ManagedInvoke.Data, ref access, ref start, ref epoch) : NFontGetCountG.Q(ManagedInvoke.Data, ref access, ref start, ref epoch);
		}
		/// <summary>
		/// Private bridge used only by GetFont, which always passes a zero context and a starting
		/// index of 0.
		/// </summary>
		private static int GetFontNative(NFontStore.Access access, ReturnFontDelegate returnFont, IntPtr context, int i)
		{
			NativeInvoke.NI();
			return Product.Uses32Bit ? NFontGetFontU.w(ManagedInvoke.Data, ref access, returnFont, context, i) : NFontGetFontU.Q(ManagedInvoke.Data, ref access, returnFont, context, i);
		}
		/// <summary>
		/// With no callback the engine writes the first font of the family into the context.
		/// </summary>
		public static NFont FindFamily(string name)
		{
			// font starts as IntPtr.Zero, so if the engine writes nothing back, the returned NFont
			// has IsNull true.
			IntPtr font = IntPtr.Zero;
			NativeInvoke.NI();
			if (Product.Uses32Bit) NFontFindFamilyA.w(ManagedInvoke.Data, IntPtr.Zero, IntPtr.Zero, ref font, name, IntPtr.Zero); else NFontFindFamilyA.Q(ManagedInvoke.Data, IntPtr.Zero, IntPtr.Zero, ref font, name, IntPtr.Zero);
			return new NFont(font);
		}
		/// <summary>
		/// The first family found among the names, in their order.
		/// </summary>
		public static NFont FindFamily(string[] names)
		{
			IntPtr font = IntPtr.Zero;
			NativeInvoke.NI();
			// The string array is marshalled as an array of UTF-16 string pointers, and the
			// single-name slot is left zero so the array carries the candidates.
			if (Product.Uses32Bit) NFontFindFamilyG.w(ManagedInvoke.Data, IntPtr.Zero, IntPtr.Zero, ref font, IntPtr.Zero, names); else NFontFindFamilyG.Q(ManagedInvoke.Data, IntPtr.Zero, IntPtr.Zero, ref font, IntPtr.Zero, names);
			return new NFont(font);
		}
		/// <summary>
		/// Every font of the family in the store, each wrapped by the factory.
		/// </summary>
		public static XFontT[] FindFamily<XFontT, XFontFactoryT>(NFontStore store, XFontFactoryT factory, string name)
			where XFontT : class, INPtrCapsule<NFont>
			where XFontFactoryT : INPtrCapsuleFactory<XFontT, NFont>
		{
			// FontMaker gathers each XConstruct reported through its Add callback; nothing is
			// wrapped until the native call has returned, and then ToFonts wraps the constructs in
			// the order they arrived.
			FontMaker maker = new FontMaker { Fonts = new List<XConstruct>() };
			NativeInvoke.NI();
			if (Product.Uses32Bit) NFontFindFamilyE.w(ManagedInvoke.Data, store.P, maker.Add, IntPtr.Zero, name, IntPtr.Zero); else NFontFindFamilyE.Q(ManagedInvoke.Data, store.P, maker.Add, IntPtr.Zero, name, IntPtr.Zero);
			return maker.ToFonts<XFontT, XFontFactoryT>(factory);
		}
		/// <summary>
		/// Every font of the store with that name, each wrapped by the factory.
		/// </summary>
		public static XFontT[] FindName<XFontT, XFontFactoryT>(NFontStore store, XFontFactoryT factory, string name)
			where XFontT : class, INPtrCapsule<NFont>
			where XFontFactoryT : INPtrCapsuleFactory<XFontT, NFont>
		{
			FontMaker maker = new FontMaker { Fonts = new List<XConstruct>() };
			NativeInvoke.NI();
			// Same flow as the generic FindFamily, but through the NFont_FindName export, which
			// takes no flags argument.
			if (Product.Uses32Bit) NFontFindNameF.w(ManagedInvoke.Data, store.P, maker.Add, IntPtr.Zero, name); else NFontFindNameF.Q(ManagedInvoke.Data, store.P, maker.Add, IntPtr.Zero, name);
			return maker.ToFonts<XFontT, XFontFactoryT>(factory);
		}
		/// <summary>
		/// The engine's table from codes of the language's encoding to Unicode; ptr receives it and
		/// the answer is its length.
		/// </summary>
		public static int GetToUnicodeEncoding(string language, bool vertical, ref IntPtr ptr)
		{
			return Product.Uses32Bit ? NFontGetToUnicodeEncodingA.w(ManagedInvoke.Data, language, vertical, ref ptr) : NFontGetToUnicodeEncodingA.Q(ManagedInvoke.Data, language, vertical, ref ptr);
		}
		/// <summary>
		/// Same shape as GetToUnicodeEncoding, through the NFont_GetToCIDEncoding export; ptr is
		/// passed by reference for the engine to fill.
		/// </summary>
		public static int GetToCIDEncoding(string language, bool vertical, ref IntPtr ptr)
		{
			return Product.Uses32Bit ? NFontGetToCIDEncodingA.w(ManagedInvoke.Data, language, vertical, ref ptr) : NFontGetToCIDEncodingA.Q(ManagedInvoke.Data, language, vertical, ref ptr);
		}
		public string GetFamilyName(int lang)
		{
			// The language code travels in the value argument of the option call.
			return GetOptionString(XMethod.NameFamilyInLang, lang);
		}
		/// <summary>
		/// Each import class pairs w, bound to ABCpdf14-32.dll, with Q, bound to ABCpdf14-64.dll,
		/// under one entry point; SuppressUnmanagedCodeSecurity skips the per-call security stack
		/// walk, and SetLastError makes the marshaller save the Win32 error for
		/// Marshal.GetLastWin32Error.
		/// </summary>
		[SuppressUnmanagedCodeSecurity()]
		private static class NFontGetFontU
		{
			[DllImport("ABCpdf14-32.dll", EntryPoint="NFont_GetFont", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			public static extern int w(IntPtr NStore, ref NFontStore.Access access, ReturnFontDelegate ReturnFontP, IntPtr ReturnContext, int i);
			[DllImport("ABCpdf14-64.dll", EntryPoint="NFont_GetFont", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			public static extern int Q(IntPtr NStore, ref NFontStore.Access access, ReturnFontDelegate ReturnFontP, IntPtr ReturnContext, int i);
		}
		/// <summary>
		/// Binds the same NFont_GetFont entry with the callback slot typed as a plain pointer and
		/// the context passed by reference, so the engine can write into it.
		/// </summary>
		[SuppressUnmanagedCodeSecurity()]
		private static class NFontGetFontA
		{
			[DllImport("ABCpdf14-32.dll", EntryPoint="NFont_GetFont", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			public static extern int w(IntPtr NStore, ref NFontStore.Access access, IntPtr empty, ref IntPtr ReturnContext, int i);
			[DllImport("ABCpdf14-64.dll", EntryPoint="NFont_GetFont", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			public static extern int Q(IntPtr NStore, ref NFontStore.Access access, IntPtr empty, ref IntPtr ReturnContext, int i);
		}
		/// <summary>
		/// Callback form of NFont_FindFamily, used by the generic FindFamily to collect fonts
		/// through FontMaker.Add.
		/// </summary>
		[SuppressUnmanagedCodeSecurity()]
		private static class NFontFindFamilyE
		{
			[DllImport("ABCpdf14-32.dll", EntryPoint="NFont_FindFamily", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			public static extern int w(IntPtr NStore, IntPtr hdc, ReturnFontDelegate ReturnFontP, IntPtr ReturnContext, string Name, IntPtr Flags);
			[DllImport("ABCpdf14-64.dll", EntryPoint="NFont_FindFamily", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			public static extern int Q(IntPtr NStore, IntPtr hdc, ReturnFontDelegate ReturnFontP, IntPtr ReturnContext, string Name, IntPtr Flags);
		}
		/// <summary>
		/// Pointer form of NFont_FindFamily, used by FindFamily(string): no callback is given, and
		/// the context passed by reference receives the font.
		/// </summary>
		[SuppressUnmanagedCodeSecurity()]
		private static class NFontFindFamilyA
		{
			[DllImport("ABCpdf14-32.dll", EntryPoint="NFont_FindFamily", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			public static extern int w(IntPtr NStore, IntPtr hdc, IntPtr empty, ref IntPtr ReturnContext, string Name, IntPtr Flags);
			[DllImport("ABCpdf14-64.dll", EntryPoint="NFont_FindFamily", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			public static extern int Q(IntPtr NStore, IntPtr hdc, IntPtr empty, ref IntPtr ReturnContext, string Name, IntPtr Flags);
		}
		/// <summary>
		/// A third binding of NFont_FindFamily in which the single-name slot is a plain pointer and
		/// a string array carries the candidate names.
		/// </summary>
		[SuppressUnmanagedCodeSecurity()]
		private static class NFontFindFamilyG
		{
			[DllImport("ABCpdf14-32.dll", EntryPoint="NFont_FindFamily", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			public static extern int w(IntPtr NStore, IntPtr hdc, IntPtr empty, ref IntPtr ReturnContext, IntPtr Name, string[] Value);
			[DllImport("ABCpdf14-64.dll", EntryPoint="NFont_FindFamily", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			public static extern int Q(IntPtr NStore, IntPtr hdc, IntPtr empty, ref IntPtr ReturnContext,IntPtr Name, string[] Value);
		}
		/// <summary>
		/// Callback form of NFont_FindName, used by FindName.
		/// </summary>
		[SuppressUnmanagedCodeSecurity()]
		private static class NFontFindNameF
		{
			[DllImport("ABCpdf14-32.dll", EntryPoint="NFont_FindName", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			public static extern int w(IntPtr NStore, IntPtr hdc, ReturnFontDelegate ReturnFontP, IntPtr ReturnContext, string Name);
			[DllImport("ABCpdf14-64.dll", EntryPoint="NFont_FindName", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			public static extern int Q(IntPtr NStore, IntPtr hdc, ReturnFontDelegate ReturnFontP, IntPtr ReturnContext, string Name);
		}
		/// <summary>
		/// Pointer form of NFont_FindName, with the context passed by reference in place of a
		/// callback.
		/// </summary>
		[SuppressUnmanagedCodeSecurity()]
		private static class NFontFindNameA
		{
			[DllImport("ABCpdf14-32.dll", EntryPoint="NFont_FindName", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			public static extern int w(IntPtr NStore, IntPtr hdc, IntPtr empty, ref IntPtr ReturnContext, string Name);
			[DllImport("ABCpdf14-64.dll", EntryPoint="NFont_FindName", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			public static extern int Q(IntPtr NStore, IntPtr hdc, IntPtr empty, ref IntPtr ReturnContext, string Name);
		}
		/// <summary>
		/// Returns the XConstruct struct by value; the bool argument marshals as a four-byte Win32
		/// BOOL, the P/Invoke default for bool.
		/// </summary>
		[SuppressUnmanagedCodeSecurity()]
		private static class NFontGetFontWithStyleF
		{
			[DllImport("ABCpdf14-32.dll", EntryPoint="NFont_GetFontWithStyle", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			public static extern XConstruct w(IntPtr fonts, IntPtr hdc, IntPtr knownfont, int int32, bool isExotic);
			[DllImport("ABCpdf14-64.dll", EntryPoint="NFont_GetFontWithStyle", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			public static extern XConstruct Q(IntPtr fonts, IntPtr hdc, IntPtr knownfont, int int32, bool isExotic);
		}
		[SuppressUnmanagedCodeSecurity()]
		private static class NFontTextWidthD
		{
			[DllImport("ABCpdf14-32.dll", EntryPoint="NFont_TextWidth", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			public static extern int w(IntPtr hdc, IntPtr N, string text);
			[DllImport("ABCpdf14-64.dll", EntryPoint="NFont_TextWidth", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			public static extern int Q(IntPtr hdc, IntPtr N, string text);
		}
		/// <summary>
		/// The third argument is a delegate the engine calls to allocate the managed array;
		/// GetUnicodeKernings supplies NAtom.ArrCreator's Create.
		/// </summary>
		[SuppressUnmanagedCodeSecurity()]
		private static class NFontGetUnicodeKerningsU
		{
			[DllImport("ABCpdf14-32.dll", EntryPoint="NFont_GetUnicodeKernings", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			public static extern int w(IntPtr NFont, IntPtr D, NAtom.CreateArray ArrPtr);
			[DllImport("ABCpdf14-64.dll", EntryPoint="NFont_GetUnicodeKernings", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			public static extern int Q(IntPtr NFont, IntPtr D, NAtom.CreateArray ArrPtr);
		}
		[SuppressUnmanagedCodeSecurity()]
		private static class NFontGetOptionStringP
		{
			/// <summary>
			/// The marshaller turns the BSTR the engine returns into a managed string and then
			/// frees the BSTR.
			/// </summary>
			[DllImport("ABCpdf14-32.dll", EntryPoint="NFont_GetOptionString", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern String w(IntPtr NFont, IntPtr D, Int32 Option, Int32 Value);
            [DllImport("ABCpdf14-64.dll", EntryPoint="NFont_GetOptionString", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern String Q(IntPtr NFont, IntPtr D, Int32 Option, Int32 Value);
		}
		[SuppressUnmanagedCodeSecurity()]
		private static class NFontGetOptionP
		{
			[DllImport("ABCpdf14-32.dll", EntryPoint="NFont_GetOptionInt", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			public static extern Int32 w(IntPtr NFont, IntPtr D, Int32 Option, Int32 Value);
            [DllImport("ABCpdf14-64.dll", EntryPoint="NFont_GetOptionInt", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			public static extern Int32 Q(IntPtr NFont, IntPtr D, Int32 Option, Int32 Value);
		}
		[SuppressUnmanagedCodeSecurity()]
		private static class NFontGetToUnicodeEncodingA
		{
			[DllImport("ABCpdf14-32.dll", EntryPoint="NFont_GetToUnicodeEncoding", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			public static extern int w(IntPtr NFont, String encoding, Boolean get, ref IntPtr addr);
			[DllImport("ABCpdf14-64.dll", EntryPoint="NFont_GetToUnicodeEncoding", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			public static extern int Q(IntPtr NFont, String encoding, Boolean get, ref IntPtr addr);
		}
		[SuppressUnmanagedCodeSecurity()]
		private static class NFontGetToCIDEncodingA
		{
			[DllImport("ABCpdf14-32.dll", EntryPoint="NFont_GetToCIDEncoding", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			public static extern int w(IntPtr NFont, String encoding, Boolean get, ref IntPtr addr);
			[DllImport("ABCpdf14-64.dll", EntryPoint="NFont_GetToCIDEncoding", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			public static extern int Q(IntPtr NFont, String encoding, Boolean get, ref IntPtr addr);
		}
		/// <summary>
		/// Takes the built-in font id as a plain Int32, so BuiltInFont values are sent as their
		/// numbers 0 to 13.
		/// </summary>
		[SuppressUnmanagedCodeSecurity()]
		private static class NFontGetStandardFontA
		{
			[DllImport("ABCpdf14-32.dll", EntryPoint="NFont_GetStandardFont", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			public static extern IntPtr w(IntPtr FontStore, Int32 Id);
			[DllImport("ABCpdf14-64.dll", EntryPoint="NFont_GetStandardFont", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			public static extern IntPtr Q(IntPtr FontStore, Int32 Id);
		}
		[SuppressUnmanagedCodeSecurity()]
		private static class NFontGetCountG
		{
			[DllImport("ABCpdf14-32.dll", EntryPoint="NFont_GetCount", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			public static extern int w(IntPtr NFont, ref NFontStore.Access access, ref int pEmbedded, ref int pFlags);
			[DllImport("ABCpdf14-64.dll", EntryPoint="NFont_GetCount", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			public static extern int Q(IntPtr NFont, ref NFontStore.Access access, ref int pEmbedded, ref int pFlags);
		}
		/// <summary>
		/// The fourteen standard PDF base fonts, numbered 0 to 13; GetBuiltInFont sends the number,
		/// so changing a value changes which font is requested.
		/// </summary>
		public enum BuiltInFont
		{
			TimesRoman = 0,
			TimesBold = 1,
			TimesItalic = 2,
			TimesBoldItalic = 3,
			Helvetica = 4,
			HelveticaBold = 5,
			HelveticaOblique = 6,
			HelveticaBoldOblique = 7,
			Courier = 8,
			CourierBold = 9,
			CourierOblique = 10,
			CourierBoldOblique = 11,
			Symbol = 12,
			ZapfDingbats = 13,
		}
		internal sealed class FontMaker
		{
			/// <summary>
			/// Filled by Add during the native call and read by ToFonts afterwards; it must be set
			/// before use, as FindFamily and FindName do with an object initializer.
			/// </summary>
			public System.Collections.Generic.List<XConstruct> Fonts;
			/// <summary>
			/// Keeps every font the engine hands back and asks for the next one.
			/// </summary>
			public int Add(IntPtr context, XConstruct construct, int i)
			{
				Fonts.Add(construct);
				// Always answers with the next index and never -1, so when to stop is left to the
				// engine.
				return i + 1;
			}
			public XFontT[] ToFonts<XFontT, XFontFactoryT>(XFontFactoryT factory)
				where XFontT : class, INPtrCapsule<NFont>
				where XFontFactoryT : INPtrCapsuleFactory<XFontT, NFont>
			{
				// The result has one entry per reported construct, including any whose Font
				// pointer is zero; each is passed to factory.New unchanged.
				XFontT[] fonts = new XFontT[Fonts.Count];
				for (int i = 0; i < fonts.Length; i++)
					fonts[i] = factory.New(Fonts[i]);
				return fonts;
			}
		}
		/// <summary>
		/// Callback signature shared by FontMaker.Add and GetFontM.MakeFont: a context pointer, the
		/// font as an XConstruct and its index, with the answer being the index to continue with.
		/// </summary>
		internal delegate int ReturnFontDelegate(IntPtr context, XConstruct construct, int i);
		/// <summary>
		/// Default sequential layout, a pointer followed by a one-byte flag; the flag is a Byte
		/// rather than a bool so that it marshals as one byte instead of a four-byte BOOL.
		/// </summary>
		public struct XConstruct
		{
			public IntPtr Font;
			public Byte IsPrivateB;
			public XConstruct(NFont font, bool isPrivate)
			{
				// IsPrivateB has to be assigned before the IsPrivate setter runs, because a struct
				// constructor may not call instance members until every field is definitely
				// assigned.
				this.IsPrivateB = 0;
				this.Font = font.P;
				this.IsPrivate = isPrivate;
			}
			public bool IsPrivate
			{
				get {return IsPrivateB != 0;}
				// Any nonzero byte reads as true, and the setter writes exactly 0 or 1.
				set {IsPrivateB = (Byte)(value ? 1 : 0);}
			}
		}
		/// <summary>
		/// Fills a fixed-size array from engine callbacks, reusing wrappers from an earlier array
		/// whose native pointer still matches instead of asking the factory for new ones.
		/// </summary>
		private sealed class GetFontM<T0, T1>
			where T0 : class,INPtrCapsule<NFont>
			where T1 : INPtrCapsuleFactory<T0, NFont>
		{
			public T1 m_factory;
			/// <summary>
			/// Result array of length count; a slot stays null when the engine reports a zero Font
			/// for it.
			/// </summary>
			public T0[] m_fonts;
			/// <summary>
			/// Earlier wrappers offered for reuse, or null to make every wrapper new.
			/// </summary>
			public T0[] m_mEF;
			/// <summary>
			/// Map from native font to earlier wrapper, built lazily the first time the same-index
			/// check fails.
			/// </summary>
			public Dictionary<NFont, T0> m_mEFM;
			public GetFontM(T1 factory, T0[] existingFonts, int count)
			{
				this.m_factory = factory;
				this.m_mEF = existingFonts;
				this.m_fonts = new T0[count];
			}
			/// <summary>
			/// This function makes a C# font from native.
			/// </summary>
			public int MakeFont(IntPtr p, XConstruct c, int i)
			{
				// The index to continue with, or -1 once the array is full; with count 3, i of 0
				// gives 1 and i of 2 gives -1.
				int next = i+1 >= this.m_fonts.Length ? -1 : i+1;
				// A zero font pointer leaves slot i null and still moves on to the next index.
				if (c.Font == IntPtr.Zero) return next;
				if (this.m_mEF == null)
				{
					this.m_fonts[i] = this.m_factory.New(c);
				}
				else
				{
					NFont font = new NFont(c.Font);
					// The cheap path checks whether the earlier wrapper at the same index already
					// holds this pointer, which covers an unchanged font list without building the
					// map.
					if (this.m_mEFM == null && i < this.m_mEF.Length)
					{
						if (this.m_mEF[i] != null && font == this.m_mEF[i].NPtr)
						{
							this.m_fonts[i] = this.m_mEF[i];
							return next;
						}
						// Only entries from index i onward go into the map; if two of them share
						// one native pointer, the later one is kept.
						for (int j = i; j < this.m_mEF.Length; j++)
						{
							if (this.m_mEF[j] != null)
							{
								if (this.m_mEFM == null)	this.m_mEFM = new Dictionary<NFont, T0>();
								this.m_mEFM[this.m_mEF[j].NPtr] = this.m_mEF[j];
							}
						}
					}
					// With no map, or a pointer not found in it, the factory makes a fresh
					// wrapper; on a miss TryGetValue writes null into the slot first, and this
					// line then overwrites it.
					if (this.m_mEFM == null || !this.m_mEFM.TryGetValue(font, out this.m_fonts[i]))
					{
						this.m_fonts[i] = this.m_factory.New(c);
					}
				}
				return next;
			}
		}
	}
}
