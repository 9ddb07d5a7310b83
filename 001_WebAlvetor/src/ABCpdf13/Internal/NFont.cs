/*
 * Wraps a native font handle as a value type and exposes its properties and font enumeration
 * through P/Invoke. Each call picks the 32-bit or 64-bit native library by checking
 * Product.Uses32Bit. Two NFont values are equal exactly when they hold the same handle, which is
 * what lets them key the dictionary that FontMaker builds. Enumeration runs through a callback:
 * GetFont builds a FontMaker and hands its Response method to the native side, and Response fills
 * one result slot per reported index, reusing earlier wrappers whose handle is unchanged. Most
 * properties read one integer or string option of the font, selected by an XMethod value.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;

namespace WebAlvetor.ABCpdf13.Internal
{
	[StructLayout(LayoutKind.Auto), SecuritySafeCritical]
	internal partial struct NFont : INPtr, IEquatable<NFont>
	{
		/// <summary>
		/// The raw native handle; zero means no font, as IsNull reports.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private IntPtr ptr;
		internal NFont(IntPtr p)
		{
			this.ptr = p;
		}
		public bool IsNull
		{
			get
			{
				return this.ptr == IntPtr.Zero;
			}
		}
		internal IntPtr P
		{
			get
			{
				return this.ptr;
			}
		}
		/// <summary>
		/// Only a boxed NFont can compare equal; any other object, including null, gives false.
		/// </summary>
		public override bool Equals(object obj)
		{
			return obj is NFont && this == (NFont)obj;
		}
		/// <summary>
		/// Hashes the handle alone, matching ==, so equal values land in the same bucket when NFont
		/// is used as a dictionary key.
		/// </summary>
		public override int GetHashCode()
		{
			return this.ptr.GetHashCode();
		}
		public static bool operator ==(NFont v0, NFont v1)
		{
			return v0.ptr == v1.ptr;
		}
		public static bool operator !=(NFont v0, NFont v1)
		{
			return !(v0 == v1);
		}


		/// <summary>
		/// Callback shape for native enumeration: it receives the context, the construct reported
		/// at index i, and i itself, and returns the next index, computed as in FontMaker.Response.
		/// </summary>
		internal delegate int ReturnFontDelegate(IntPtr context, NFont.XConstruct construct, int i);

		/// <summary>
		/// Every entry point is imported twice with identical signatures, once from each library
		/// build, and callers choose between them with Product.Uses32Bit. CharSet.Unicode marshals
		/// string arguments as UTF-16.
		/// </summary>
		[SuppressUnmanagedCodeSecurity]
		private static class Native
		{
			[DllImport("ABCpdf13-32.dll", EntryPoint = "NFont_GetToUnicodeEncoding", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true, ExactSpelling = true)]
			public static extern int NFont_GetToUnicodeEncoding32(IntPtr font, string encodingForName, bool isErrorFatal, ref IntPtr toUnicodeEncoding);

			[DllImport("ABCpdf13-64.dll", EntryPoint = "NFont_GetToUnicodeEncoding", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true, ExactSpelling = true)]
			public static extern int NFont_GetToUnicodeEncoding64(IntPtr font, string encodingForName, bool isErrorFatal, ref IntPtr toUnicodeEncoding);

			[DllImport("ABCpdf13-32.dll", EntryPoint = "NFont_GetToCIDEncoding", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true, ExactSpelling = true)]
			public static extern int NFont_GetToCIDEncoding32(IntPtr font, string ordering, bool isErrorFatal, ref IntPtr toCIDEncoding);

			[DllImport("ABCpdf13-64.dll", EntryPoint = "NFont_GetToCIDEncoding", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true, ExactSpelling = true)]
			public static extern int NFont_GetToCIDEncoding64(IntPtr font, string ordering, bool isErrorFatal, ref IntPtr toCIDEncoding);

			[DllImport("ABCpdf13-32.dll", EntryPoint = "NFont_GetStandardFont", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true, ExactSpelling = true)]
			public static extern IntPtr NFont_GetStandardFont32(IntPtr context,  int name);

			[DllImport("ABCpdf13-64.dll", EntryPoint = "NFont_GetStandardFont", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true, ExactSpelling = true)]
			public static extern IntPtr NFont_GetStandardFont64(IntPtr context,  int name);

			[DllImport("ABCpdf13-32.dll", EntryPoint = "NFont_GetCount", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true, ExactSpelling = true)]
			public static extern int NFont_GetCount32(IntPtr context, ref NFontStore.Access access, ref int symbols, ref int nonSymbols);

			[DllImport("ABCpdf13-64.dll", EntryPoint = "NFont_GetCount", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true, ExactSpelling = true)]
			public static extern int NFont_GetCount64(IntPtr context, ref NFontStore.Access access, ref int symbols, ref int nonSymbols);

			/// <summary>
			/// Two overloads share the NFont_GetFont entry point: this one passes a managed
			/// callback with a payload by value, and the later one passes the container as a raw
			/// pointer with the payload by reference.
			/// </summary>
			[DllImport("ABCpdf13-32.dll", EntryPoint = "NFont_GetFont", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true, ExactSpelling = true)]
			public static extern int NFont_GetFont32(IntPtr context, ref NFontStore.Access access, ReturnFontDelegate container, IntPtr payload, int max);

			[DllImport("ABCpdf13-64.dll", EntryPoint = "NFont_GetFont", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true, ExactSpelling = true)]
			public static extern int NFont_GetFont64(IntPtr context, ref NFontStore.Access access, ReturnFontDelegate container, IntPtr payload, int max);

			[DllImport("ABCpdf13-32.dll", EntryPoint = "NFont_GetFont", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true, ExactSpelling = true)]
			public static extern int NFont_GetFont32(IntPtr context, ref NFontStore.Access access, IntPtr container, ref IntPtr payload, int max);

			[DllImport("ABCpdf13-64.dll", EntryPoint = "NFont_GetFont", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true, ExactSpelling = true)]
			public static extern int NFont_GetFont64(IntPtr context, ref NFontStore.Access access, IntPtr container, ref IntPtr payload, int max);

			[DllImport("ABCpdf13-32.dll", EntryPoint = "NFont_FindFamily", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true, ExactSpelling = true)]
			public static extern int NFont_FindFamily32(IntPtr context, IntPtr construct, ReturnFontDelegate container, IntPtr payload, string name, IntPtr allowFace);

			[DllImport("ABCpdf13-64.dll", EntryPoint = "NFont_FindFamily", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true, ExactSpelling = true)]
			public static extern int NFont_FindFamily64(IntPtr context, IntPtr construct, ReturnFontDelegate container, IntPtr payload, string name, IntPtr allowFace);

			[DllImport("ABCpdf13-32.dll", EntryPoint = "NFont_FindFamily", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true, ExactSpelling = true)]
			public static extern int NFont_FindFamily32(IntPtr context, IntPtr construct, IntPtr container, ref IntPtr payload, string name, IntPtr allowFace);

			[DllImport("ABCpdf13-64.dll", EntryPoint = "NFont_FindFamily", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true, ExactSpelling = true)]
			public static extern int NFont_FindFamily64(IntPtr context, IntPtr construct, IntPtr container, ref IntPtr payload, string name, IntPtr allowFace);

			/// <summary>
			/// This third NFont_FindFamily shape swaps the roles: the name goes as a pointer and
			/// allowFace as a string array, marshaled as an array of UTF-16 string pointers.
			/// </summary>
			[DllImport("ABCpdf13-32.dll", EntryPoint = "NFont_FindFamily", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true, ExactSpelling = true)]
			public static extern int NFont_FindFamily32(IntPtr context, IntPtr construct, IntPtr container, ref IntPtr payload, IntPtr name, string[] allowFace);

			[DllImport("ABCpdf13-64.dll", EntryPoint = "NFont_FindFamily", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true, ExactSpelling = true)]
			public static extern int NFont_FindFamily64(IntPtr context, IntPtr construct, IntPtr container, ref IntPtr payload, IntPtr name, string[] allowFace);

			[DllImport("ABCpdf13-32.dll", EntryPoint = "NFont_FindName", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true, ExactSpelling = true)]
			public static extern int NFont_FindName32(IntPtr context, IntPtr construct, ReturnFontDelegate container, IntPtr payload, string name);

			[DllImport("ABCpdf13-64.dll", EntryPoint = "NFont_FindName", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true, ExactSpelling = true)]
			public static extern int NFont_FindName64(IntPtr context, IntPtr construct, ReturnFontDelegate container, IntPtr payload, string name);

			[DllImport("ABCpdf13-32.dll", EntryPoint = "NFont_FindName", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true, ExactSpelling = true)]
			public static extern int NFont_FindName32(IntPtr context, IntPtr construct, IntPtr container, ref IntPtr payload, string name);

			[DllImport("ABCpdf13-64.dll", EntryPoint = "NFont_FindName", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true, ExactSpelling = true)]
			public static extern int NFont_FindName64(IntPtr context, IntPtr construct, IntPtr container, ref IntPtr payload, string name);

			/// <summary>
			/// The XConstruct struct comes back by value, and isItalic is marshaled as a 4-byte
			/// Win32 BOOL.
			/// </summary>
			[DllImport("ABCpdf13-32.dll", EntryPoint = "NFont_GetFontWithStyle", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true, ExactSpelling = true)]
			public static extern NFont.XConstruct NFont_GetFontWithStyle32(IntPtr context, IntPtr construct, IntPtr name, int weight, [MarshalAs(UnmanagedType.Bool)] bool isItalic);

			[DllImport("ABCpdf13-64.dll", EntryPoint = "NFont_GetFontWithStyle", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true, ExactSpelling = true)]
			public static extern NFont.XConstruct NFont_GetFontWithStyle64(IntPtr context, IntPtr construct, IntPtr name, int weight, [MarshalAs(UnmanagedType.Bool)] bool isItalic);

			[DllImport("ABCpdf13-32.dll", EntryPoint = "NFont_TextWidth", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true, ExactSpelling = true)]
			public static extern int NFont_TextWidth32(IntPtr context, IntPtr font, string text);

			[DllImport("ABCpdf13-64.dll", EntryPoint = "NFont_TextWidth", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true, ExactSpelling = true)]
			public static extern int NFont_TextWidth64(IntPtr context, IntPtr font, string text);

			[DllImport("ABCpdf13-32.dll", EntryPoint = "NFont_GetUnicodeKernings", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true, ExactSpelling = true)]
			public static extern int NFont_GetUnicodeKernings32(IntPtr context, IntPtr font, NAtom.CreateArray create);

			[DllImport("ABCpdf13-64.dll", EntryPoint = "NFont_GetUnicodeKernings", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true, ExactSpelling = true)]
			public static extern int NFont_GetUnicodeKernings64(IntPtr context, IntPtr font, NAtom.CreateArray create);

			/// <summary>
			/// The returned BSTR is converted to a managed string and then freed by the marshaller.
			/// </summary>
			[DllImport("ABCpdf13-32.dll", EntryPoint = "NFont_GetOptionString", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true, ExactSpelling = true)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string NFont_GetOptionString32(IntPtr context, IntPtr font, int type, int i);

			[DllImport("ABCpdf13-64.dll", EntryPoint = "NFont_GetOptionString", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true, ExactSpelling = true)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string NFont_GetOptionString64(IntPtr context, IntPtr font, int type, int i);

			[DllImport("ABCpdf13-32.dll", EntryPoint = "NFont_GetOptionInt", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true, ExactSpelling = true)]
			public static extern int NFont_GetOptionInt32(IntPtr context, IntPtr font, int flag, int notFound);

			[DllImport("ABCpdf13-64.dll", EntryPoint = "NFont_GetOptionInt", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true, ExactSpelling = true)]
			public static extern int NFont_GetOptionInt64(IntPtr context, IntPtr font, int flag, int notFound);
		}


		/// <summary>
		/// Returns a new array of length count with one wrapper per reported index; slots whose
		/// handle is zero stay null. With existingFonts set, wrappers holding a handle that is
		/// reported again are reused instead of being made by factory; with it null, every filled
		/// slot is a fresh factory.New result.
		/// </summary>
		public static XFontT[] GetFont<XFontT, XFontFactoryT>(NFontStore.Access access, XFontFactoryT factory, XFontT[] existingFonts, int count)
			where XFontT : class, INPtrCapsule<NFont>
			where XFontFactoryT : INPtrCapsuleFactory<XFontT, NFont>
		{
            // Response is bound to this object, so the delegate carries the factory, previous
            // wrappers and output array into the callback, and the payload argument is passed as
            // zero.
            FontMaker<XFontT, XFontFactoryT> context = new FontMaker<XFontT, XFontFactoryT>(factory, existingFonts, count);
			GetFont(access, context.Response, IntPtr.Zero, 0);
			return context.Fonts;
		}

        /// <summary>
        /// Per-call state for the callback: Fonts is the output, Unused holds the previous
        /// wrappers, and Map indexes those wrappers by handle, built lazily at the first position
        /// where they stop lining up.
        /// </summary>
        private sealed class FontMaker<T0, T1>
            where T0 : class, INPtrCapsule<NFont>
            where T1 : INPtrCapsuleFactory<T0, NFont>
        {
            public T1 Factory;
            public T0[] Unused;
            public T0[] Fonts;
            /// <summary>
            /// Stays null while previous wrappers match returned handles by position; once it is
            /// set, positional matching stops for the rest of the enumeration.
            /// </summary>
            public Dictionary<NFont, T0> Map;

            public FontMaker(T1 factory, T0[] unused, int count)
            {
                this.Factory = factory;
                this.Unused = unused;
                // Slots start null, and a slot the callback never fills, or fills with a zero
                // handle, stays null.
                this.Fonts = new T0[count];
            }
			
			public int Response(IntPtr context, NFont.XConstruct construct, int i)
            {
                // The next index to request, or -1 after the last slot: with Fonts.Length 3, i = 1
                // gives 2 and i = 2 gives -1.
                int next = i + 1 >= this.Fonts.Length ? -1 : i + 1;
				// A zero handle skips this slot, leaving it null, and still returns the next
				// index.
				if (construct.Font == IntPtr.Zero)
                {
                    return next;
                }

                // Without previous wrappers, every font gets a new wrapper.
                if (this.Unused == null)
                {
                    Fonts[i] = Factory.New(construct);
                }
                else
                {
                    NFont key = new NFont(construct.Font);
                    // Fast path: while no map exists and a previous wrapper exists at this index,
                    // reuse it when it holds the same handle. Past the end of Unused with no map,
                    // the font falls through to Factory.New.
                    if (Map == null && i < Unused.Length)
                    {
                        if (Unused[i] != null && key == Unused[i].NPtr)
                        {
                            Fonts[i] = Unused[i];
                            return next;
                        }
                        else
                        {
                            // On the first positional mismatch, every remaining previous wrapper
                            // from i onward is indexed by handle. Earlier slots already matched by
                            // position, so they are left out. If two of these wrappers hold
                            // the same handle, the later one is kept.
                            for (int j = i; j < Unused.Length; ++j)
                            {
                                // If every remaining previous wrapper is null, Map stays null and
                                // positional matching resumes at the next index.
                                if (Unused[j] != null)
                                {
                                    if (Map == null)
                                    {
                                        Map = new Dictionary<NFont, T0>();
                                    }
                                    Map[Unused[j].NPtr] = Unused[j];
                                }
                            }
                        }
                    }

                    // Example: Unused holds A(h1) and B(h2), and the handles reported are h1, h3,
                    // h2. Index 0 reuses A by position. Index 1 mismatches, so Map becomes {h2: B}
                    // and h3 gets a new wrapper. Index 2 finds B in Map. Entries are not removed
                    // when found, so a repeated handle gets the same wrapper in several slots. A
                    // failed TryGetValue writes null into the slot before Factory.New overwrites
                    // it.
                    if (Map == null || !Map.TryGetValue(key, out Fonts[i]))
                    {
                        Fonts[i] = Factory.New(construct);
                    }
				}
				return next;
			}
        }

		/// <summary>
		/// Holds a list of XConstruct values; the constructor leaves Fonts null until something
		/// assigns it.
		/// </summary>
		internal sealed class FontMaker
		{
			public List<XConstruct> Fonts;

			public FontMaker()
			{
			}
		}


		/// <summary>
		/// Members take the implicit values 0 through 13 in declaration order, so inserting or
		/// reordering members changes each number.
		/// </summary>
		public enum BuiltInFont
		{
			// Times - Roman.
			TimesRoman,
			// Times - Bold.
			TimesBold,
			// Times - Italic.
			TimesItalic,
			// Times - Bold Italic.
			TimesBoldItalic,
			// Helvetica.
			Helvetica,
			// Helvetica - Bold.
			HelveticaBold,
			// Helvetica - Oblique.
			HelveticaOblique,
			// Helvetica - Bold Oblique.
			HelveticaBoldOblique,
			// Courier.
			Courier,
			// Courier - Bold.
			CourierBold,
			// Courier - Oblique.
			CourierOblique,
			// Courier - Bold Oblique.
			CourierBoldOblique,
			// Symbol.
			Symbol,
			// Zapf Dingbats.
			ZapfDingbats
		}

		/// <summary>
		/// Pairs a font handle with a private flag in the layout exchanged with native code:
		/// NFont_GetFontWithStyle returns it and ReturnFontDelegate receives it. The flag is stored
		/// as a byte, which keeps the struct blittable.
		/// </summary>
		public struct XConstruct
		{
			public IntPtr Font;
			public byte IsPrivateB;

			public XConstruct(NFont font, bool isPrivate)
			{
				// A struct constructor must assign every field before it can call the IsPrivate
				// setter, hence this placeholder write.
				this.IsPrivateB = 0;
				this.Font = font.P;
				this.IsPrivate = isPrivate;
			}
			public bool IsPrivate
			{
				get
				{
					// Any nonzero byte reads as true, and the setter only ever writes 0 or 1.
					return this.IsPrivateB != 0;
				}
				set
				{
					this.IsPrivateB = (byte)(value != false ? 1 : 0);
				}
			}
		}
		/// <summary>
		/// Each getter from here calls GetOptionInt or GetOptionString on every access with nothing
		/// cached, and the boolean ones treat any nonzero integer as true.
		/// </summary>
		public bool IsPrivate
		{
			get
			{
				return this.GetOptionInt(XMethod.IsPrivate, 0) != 0;
			}
		}
		public int Type
		{
			get
			{
				return this.GetOptionInt(XMethod.Type, 0);
			}
		}
		public int Weight
		{
			get
			{
				return this.GetOptionInt(XMethod.Weight, 0);
			}
		}
		public bool Italic
		{
			get
			{
				return this.GetOptionInt(XMethod.Italic, 0) != 0;
			}
		}
		public bool FixedPitch
		{
			get
			{
				return this.GetOptionInt(XMethod.FixedPitch, 0) != 0;
			}
		}
		public bool Script
		{
			get
			{
				return this.GetOptionInt(XMethod.Script, 0) != 0;
			}
		}
		public bool Serif
		{
			get
			{
				return this.GetOptionInt(XMethod.Serif, 0) != 0;
			}
		}
		public bool Symbolic
		{
			get
			{
				return this.GetOptionInt(XMethod.Symbolic, 0) != 0;
			}
		}
		public string Name
		{
			get
			{
				return this.GetOptionString(XMethod.NameFace, 0);
			}
		}
		public string FamilyName
		{
			get
			{
				return this.GetOptionString(XMethod.NameFamily, 0);
			}
		}
		public string PostScriptName
		{
			get
			{
				return this.GetOptionString(XMethod.NamePS, 0);
			}
		}
		/// <summary>
		/// lang goes in the index argument that the other string getters leave at 0.
		/// </summary>
		public string GetFamilyName(int lang)
		{
			return this.GetOptionString(XMethod.NameFamilyInLang, lang);
		}
		public int Baseline
		{
			get
			{
				return this.GetOptionInt(XMethod.Baseline, 0);
			}
		}
		/// <summary>
		/// The raw metrics are passed on as integers exactly as GetOptionInt reports them, with no
		/// scaling here.
		/// </summary>
		public int RawEmHeight
		{
			get
			{
				return this.GetOptionInt(XMethod.RawEmHeight, 0);
			}
		}
		public int RawAscent
		{
			get
			{
				return this.GetOptionInt(XMethod.RawAscent, 0);
			}
		}
		public int RawDescent
		{
			get
			{
				return this.GetOptionInt(XMethod.RawDescent, 0);
			}
		}
		public int RawLineSpacing
		{
			get
			{
				return this.GetOptionInt(XMethod.RawLineSpacing, 0);
			}
		}
		public bool Embeddable
		{
			get
			{
                return 0 != this.GetOptionInt(XMethod.Embeddable, 0);
			}
		}
		public string Subfamily
		{
			get
			{
				return this.GetOptionString(XMethod.Subfamily, 0);
			}
		}
		/// <summary>
		/// True only for a non-empty subfamily that matches none of four fixed names, compared
		/// ignoring case under invariant culture rules; an empty subfamily counts as not exotic.
		/// </summary>
		public bool IsExotic
		{
			get
			{
				string subfamily = this.Subfamily;
				if (subfamily.Length == 0)
				{
					return false;
				}
				if (subfamily.Equals(am.aze(806480215), StringComparison.InvariantCultureIgnoreCase))
				{
					return false;
				}
				if (subfamily.Equals(am.aze(806393430), StringComparison.InvariantCultureIgnoreCase))
				{
					return false;
				}
				if (subfamily.Equals(am.aze(806393459), StringComparison.InvariantCultureIgnoreCase))
				{
					return false;
				}
				if (subfamily.Equals(am.aze(806719770), StringComparison.InvariantCultureIgnoreCase))
				{
					return false;
				}
				return true;
			}
		}
		/// <summary>
		/// Splits the Names option with UnescapeStringToStringArray and keeps the first occurrence
		/// of each name in order. It then appends the PostScript name if that is non-empty and not
		/// already present. Contains compares with case, so names differing only in case are both
		/// kept. Example: parts A, B, A with PostScript name C give A, B, C.
		/// </summary>
		public StringCollection Names
		{
			get
			{
				string text = this.GetOptionString(XMethod.Names, 0);
				string[] array = Utilities.UnescapeStringToStringArray(text, am.aze(806401985));
				StringCollection stringCollection = new StringCollection();
				for (int i = 0; i < array.Length; i++)
				{
					if (!stringCollection.Contains(array[i]))
					{
						stringCollection.Add(array[i]);
					}
				}
				text = this.PostScriptName;
				if (text != string.Empty && !stringCollection.Contains(text))
				{
					stringCollection.Add(text);
				}
				return stringCollection;
			}
		}

		/// <summary>
		/// The native call hands the kerning data to arrCreator.Create, which builds the array.
		/// Final runs in finally, so it runs even if the call throws, and only after it is Arr
		/// copied to outKernings. The int returned is the native result unchanged.
		/// </summary>
		public int GetUnicodeKernings(out int[] outKernings)
		{
			NAtom.ArrCreator<int> arrCreator = new NAtom.ArrCreator<int>();
			NativeInvoke.NI();
			int result;
			try
			{
				result = (Product.Uses32Bit ? Native.NFont_GetUnicodeKernings32(ManagedInvoke.Data, this.ptr, arrCreator.Create) : Native.NFont_GetUnicodeKernings64(ManagedInvoke.Data, this.ptr, arrCreator.Create));
			}
			finally
			{
				arrCreator.Final();
			}
			outKernings = arrCreator.Arr;
			return result;
		}

		/// <summary>
		/// The IEquatable form of ==, which avoids the boxing that Equals(object) needs.
		/// </summary>
		public bool Equals(NFont v)
		{
			return this == v;
		}
    }
}
