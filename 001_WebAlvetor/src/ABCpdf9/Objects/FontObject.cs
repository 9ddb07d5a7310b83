using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using am = ABCpdfNetShared.bkj;

namespace WebAlvetor.ABCpdf9.Objects
{
	/// <summary>
	/// A specific font as used in the document.
	/// </summary>
	[Category("Component"),Description("A specific font as used in the document.")]
	public class FontObject : IndirectObject
	{
		internal FontObject(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{}

		internal static FontObject[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return MakeArray<FontObject>(inIDs, inObjects);
		}

		/// <summary>The support for encoding text.</summary>
		[Category("Settings"),Description("The support for encoding text.")]
		public enum EncodingSupport
		{
			/// <summary>Encode all text.</summary>
			[Category("Settings"),Description("Encode all text.")]
			All=0,
			/// <summary>Encode nothing if any character is not included in the font.</summary>
			[Category("Settings"),Description("Encode nothing if any character is not included in the font.")]
			NoneIfAnyNotSupported=1,
			/// <summary>Encode up to and excluding the first character not included in the font.</summary>
			[Category("Settings"),Description("Encode up to and excluding the first character not included in the font.")]
			SupportedPrefix=2,
		}

		/// <summary>The font writing mode type.</summary>
		[Category("Settings"),Description("The font writing mode type.")]
		public enum WritingModeType
		{
			/// <summary>Horizontal writing mode.</summary>
			[Category("Settings"),Description("Horizontal writing mode.")]
			Horizontal=0,
			/// <summary>Vertical writing mode.</summary>
			[Category("Settings"),Description("Vertical writing mode.")]
			Vertical=1,
		}

		/// <summary>The font writing mode.</summary>
		[Category("Settings"),Description("The font writing mode.")]
		public WritingModeType WritingMode
		{
			get
			{
				// KeepAlive keeps this wrapper reachable until the native Vertical read has
				// returned, so finalization cannot release mIndirectObject mid-call.
				return (XUtils.KeepAlive(this, mIndirectObject.Vertical) ? WritingModeType.Vertical : WritingModeType.Horizontal);
			}
		}

		/// <summary>Encode text for use with PDF text operators.</summary>
		/// <param name="text">The text to encode.</param>
		/// <param name="support">What level of support is required.</param>
		/// <returns>The encoded text.</returns>
		[Category("Operation"),Description("Encode text for use with PDF text operators.")]
		public string EncodeText(string text, EncodingSupport support)
		{
			int count;
			return EncodeText(text, support, out count);
		}

		/// <summary>Encode text for use with PDF text operators.</summary>
		/// <param name="text">The text to encode.</param>
		/// <param name="support">What level of support is required.</param>
		/// <param name="outCount">The number of characters encoded.</param>
		/// <returns>The encoded text.</returns>
		[Category("Operation"),Description("Encode text for use with PDF text operators.")]
		public string EncodeText(string text, EncodingSupport support, out int outCount)
		{
			// Null text returns null with a count of zero, without calling native code.
			if (text == null)
			{
				outCount = 0;
				return null;
			}

			// The native reply holds the count of characters encoded, a space, then a PDF string
			// in parentheses or a hex string in angle brackets.
			string encoded = mIndirectObject.InvokeMethod(ObjectMethod.EncodeText, 0, (int)support, text);
			// Keeps this object alive until the native call above has finished.
			GC.KeepAlive(this);
			// A null reply from native code is treated as an allocation failure.
			if(encoded == null)
				throw new OutOfMemoryException(am.bkj(1512980265));

			int start = encoded.IndexOf(' ');
			if (start < 0)
				throw PDFException.Create(am.bkj(1512980238));

			// Invariant parsing, so the count reads the same under any culture.
			outCount = int.Parse(encoded.Substring(0, start), System.Globalization.NumberFormatInfo.InvariantInfo);
			// The string starts at the first '(' or '<' in the reply, which the leading digits
			// never contain.
			start = encoded.IndexOfAny(new char[]{'(', '<'});
			if (start < 0)
				throw PDFException.Create(am.bkj(1512980238));

			// The closing delimiter is searched from the end, so a ')' inside the literal does not
			// end it early: "3 (a(b))" gives "(a(b))".
			int end = encoded.LastIndexOf(encoded[start] == '<' ? '>' : ')');
			if(end < 0)
				throw PDFException.Create(am.bkj(1512980238));

			// Both delimiters are kept, so the result can go straight into a text operator.
			return encoded.Substring(start, end+1-start);
		}

		/// <summary>Subset a previously embedded font.</summary>
		/// <returns>True if the font subset was successful.</returns>
		[Category("Operation"),Description("Subset a previously embedded font.")]
		public bool Subset()
		{
			// Success means the native reply equals one fixed string; any other reply is false.
			return (XUtils.KeepAlive(this, mIndirectObject.InvokeMethod(ObjectMethod.Subset, 0, 0, null)) == am.bkj(1512979699));
		}

		/// <summary>Subset a previously embedded font to include only those characters in the provided string.</summary>
		/// <param name="characters">The characters to include.</param>
		/// <returns>True if the font subset was successful.</returns>
		[Category("Operation"),Description("Subset a previously embedded font to include only those characters in the provided string.")]
		public bool Subset(string characters)
		{
			return (XUtils.KeepAlive(this, mIndirectObject.InvokeMethod(ObjectMethod.Subset, 0, 1, characters)) == am.bkj(1512979699));
		}

		/// <summary>Attempt to regenerate a ToUnicode map.</summary>
		/// <returns>True if the map was successfully generated.</returns>
		[Category("Operation"),Description("Attempt to regenerate a ToUnicode map.")]
		public bool RegenerateToUnicode()
		{
			return (XUtils.KeepAlive(this, mIndirectObject.InvokeMethod(ObjectMethod.RegenerateToUnicode, 0, 0, null)) == am.bkj(1512979699));
		}

		/// <summary>Whether the font contains an embedded subset.</summary>
		[Category("Settings"),Description("Whether the font contains an embedded subset.")]
		public bool IsSubset
		{
			get
			{
				return ObjectUtils.FontNameIsSubset(GetInfo(am.bkj(1512979631))); 
			}
		}

		/// <summary>The PostScript name of the font.</summary>
		[Category("Settings"),Description("The PostScript name of the font.")]
		public string BaseFont
		{
			get
			{
				// A PDF subset name is a six-letter tag and '+' before the name, so Substring(7)
				// turns "ABCDEF+Foo" into "Foo".
				string isSubset = GetInfo(am.bkj(1512979631));
				if (ObjectUtils.FontNameIsSubset(isSubset))
					return isSubset.Substring(7);
				return isSubset;
			}
		}

		internal void LoadMetrics()
		{
			// Widths are loaded once and cached; later calls reuse the same list.
			if (mWidths != null)
				return;

			Doc doc = Doc;
			// Identity mapping: every char is treated as its own rune.
			mWidths = FontObjMetricsSimple<char>.GetFontWidths(new IdentityRuneFromChar(), doc.mDoc, ID);
			GC.KeepAlive(doc);
		}

		/// <summary>The character widths in thousandths of a unit for all the characters in the font.</summary>
		[Category("Settings"),Description("The character widths in thousandths of a unit for all the characters in the font.")]
		public IDictionary<char, int> Widths
		{
			get
			{
				LoadMetrics();
				// The cached list itself is returned, so changes made by a caller show in later
				// reads.
				return mWidths;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private SortedList<char, int> mWidths;

		/// <summary>Whether the font is a complex composite font.</summary>
		[Category("Settings"),Description("Whether the font is a complex composite font.")]
		public bool IsComposite
		{
			get
			{
				return XUtils.KeepAlive(this, ObjectUtils.FontObjIsComposite(mIndirectObject));
			}
		}

		internal int Descendent
		{
			get
			{
				return XUtils.KeepAlive(this, ObjectUtils.GetFontObjDescendent(mIndirectObject));
			}
		}

		[Flags]
		internal enum FontFlags
		{
			/// <summary>
			/// Bits follow the PDF font descriptor numbering, which counts from 1: bit n is 1
			/// &lt;&lt; (n-1). Italic, bit 7, is 64; AllCap, bit 0x11 = 17, is 65536.
			/// </summary>
			FixedPitch	= 1 << (0x1 - 1),
			Serif		= 1 << (0x2 - 1),
			Symbolic	= 1 << (0x3 - 1),
			Script		= 1 << (0x4 - 1),
			Nonsymbolic	= 1 << (0x6 - 1),
			Italic		= 1 << (0x7 - 1),
			AllCap		= 1 << (0x11 - 1),
			SmallCap	= 1 << (0x12 - 1),
			ForceBold	= 1 << (0x13 - 1),
		}

		internal FontFlags Flags
		{
			get
			{
				// Flags live on the descendant object, not on this font object.
				return (FontFlags)Doc.GetInfoInt(Descendent, am.bkj(1512979896));
			}
			set
			{
				Doc.SetInfo(Descendent, am.bkj(1512979896), ((int)value).ToString());
			}
		}

		/// <summary>Whether the font is for vertical writing.</summary>
		[Category("Settings"),Description("Whether the font is for vertical writing.")]
		public bool IsVertical
		{
			get
			{
				return XUtils.KeepAlive(this, ObjectUtils.FontObjIsVertical(mIndirectObject));
			}
		}

		/// <summary>The embedded font file.</summary>
		[Category("Settings"),Description("The embedded font file.")]
		public StreamObject EmbeddedFont
		{
			get
			{
				Doc doc = Doc;
				int id = ObjectUtils.GetFontObjEmbeddedFont(doc.mDoc, mIndirectObject);
				GC.KeepAlive(this);
				GC.KeepAlive(doc);
				return (id == 0 ? null : Doc.ObjectSoup[id] as StreamObject);
			}
		}

		/// <summary>Unembed the font if this is a simple operation. Latin based fonts can often be unembedded as a simple and fast operation.</summary>
		/// <returns>The size of the font stream unembedded, or 0 (zero) if the operation was not performed.</returns>
		[Category("Operation"),Description("Unembed the font if this is a simple operation. Latin based fonts can often be unembedded as a simple and fast operation.")]
		public int UnembedFont()
		{
			int result = 0;
			// Only non-symbolic fonts whose type matches one of three values are unembedded here.
			if((Flags & FontFlags.Symbolic) == 0)
			{
				string val = Doc.GetInfo(ID, am.bkj(1512976947));
				// Falls back to a second key when the first entry is empty.
				if(val == string.Empty)
					val = Doc.GetInfo(ID, am.bkj(1512979748));
				if(val == am.bkj(1512979726) || val == am.bkj(1512976918) || val == am.bkj(1512977401))
				{
					string lastThree = BaseFont;
					// Fonts whose name ends with either suffix stay embedded; the comparison is
					// ordinal.
					if (!lastThree.EndsWith(am.bkj(1512979865), StringComparison.Ordinal) && !lastThree.EndsWith(am.bkj(1512979815), StringComparison.Ordinal))
						result = UnembedFontNoChecks();
				}
			}
			// Zero means the font was left as it was.
			return result;
		}

		internal int UnembedFontNoChecks()
		{
			int result = 0;
			// Zero means there is no descendant, and nothing is changed.
			int descendantID = Doc.GetInfoInt(ID, am.bkj(1512979912));
			if(descendantID != 0)
			{
				// Name and stream are read before the descendant is replaced below.
				string basefont = BaseFont;
				StreamObject embeddedFont = EmbeddedFont;
				// Goes ahead when the entry matches or a stream is embedded; the result is the
				// stream length, or zero if only the entry matched.
				if(Doc.GetInfo(ID, am.bkj(1512977345)) == am.bkj(1512979699) || embeddedFont != null)
				{
					if(embeddedFont != null)
						result = embeddedFont.Length;
					// A new object is built from the descendant's content and this font is pointed
					// at it; this code leaves the old descendant untouched.
					descendantID = Doc.AddObject(Doc.GetInfo(descendantID, am.bkj(1512977363)));
					Doc.SetInfo(ID, am.bkj(1512979912), descendantID);
					Doc.SetInfo(ID, am.bkj(1512977122), basefont);
					Doc.SetInfo(descendantID, am.bkj(1512976942), basefont);
					// These three entries are cleared on the new descendant only.
					Doc.SetInfo(descendantID, am.bkj(1512977327), string.Empty);
					Doc.SetInfo(descendantID, am.bkj(1512977331), string.Empty);
					Doc.SetInfo(descendantID, am.bkj(1512977284), string.Empty);
				}
			}
			return result;
		}

		/// <summary>Get an encoding for a given language.</summary>
		/// <param name="type">The language.</param>
		/// <param name="vertical">The vertical encoding.</param>
		/// <returns>The dictionary of encodings.</returns>
		public static IDictionary<char, char> GetEncoding(LanguageType type, bool vertical)
		{
			// Unicode has no table here, so it throws.
			if (type == LanguageType.Unicode)
				throw PDFException.Create(am.bkj(1512977257));
			IDictionary<char, char> retval = ObjectUtils.GetEncoding(type.ToString(), vertical, false);
			// Null passes through; otherwise the caller gets its own sorted copy.
			return (retval == null ? null : new SortedList<char, char>(retval));
		}

		/// <summary>
		/// Maps each char to itself as a rune and always succeeds.
		/// </summary>
		private sealed class IdentityRuneFromChar : IRuneFromChar<char>
		{
			public char ToRune(char value)
			{
				return value;
			}

			public bool RuneIsChar(char value)
			{
				return true;
			}

			public bool RuneToChar(char value, out char result)
			{
				result = value;
				return true;
			}
		}
	}
}
