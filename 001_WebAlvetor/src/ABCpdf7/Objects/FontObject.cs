using System;
using System.ComponentModel;
using System.Globalization;

using AM = WebAlvetor.ABCpdf14.Internal.Attributes;
using X = WebAlvetor.ABCpdf14.Internal.XUtils;

using O = WebAlvetor.ABCpdf14.Internal.ObjectMethod;

namespace WebAlvetor.ABCpdf7.Objects {

	/// <summary>
	/// A specific <see cref="Font"/> as used in the document.
	/// </summary>
	[Category("Component"), Description("A specific font as used in the document.")]
	public class FontObject: IndirectObject {

		//-----------------------------------------------------------------------
		// internal
		//-----------------------------------------------------------------------

		internal FontObject(ABCpdf14.Internal.NIndirectObject inIndirectObject,ObjectSoup objects) : base(inIndirectObject,objects) {
		}

		internal static FontObject[] MakeArray(int[] inIDs,ObjectSoup inObjects) {
			return MakeArray<FontObject>(inIDs,inObjects);
		}

		//-----------------------------------------------------------------------
		// WritingModeType
		//-----------------------------------------------------------------------

		/// <summary>
		/// The font writing mode type.
		/// </summary>
		[Category("Settings"), Description("The font writing mode type.")]
		public enum WritingModeType {
			/// <summary>
			/// Horizontal writing mode.
			/// </summary>
			[Category("Settings"), Description("Horizontal writing mode.")]
			Horizontal = 0,
			/// <summary>
			/// Vertical writing mode.
			/// </summary>
			[Category("Settings"), Description("Vertical writing mode.")]
			Vertical = 1
		}
		/// <summary>
		/// The font writing mode.
		/// </summary>
		[Category("Settings"), Description("The font writing mode.")]
		public WritingModeType WritingMode {
			get {
				// The native Vertical flag selects between the two writing modes.
				return X.KeepAlive(this,mIndirectObject.Vertical) ? WritingModeType.Vertical : WritingModeType.Horizontal;
			}
		}

		//-----------------------------------------------------------------------
		// EncodingSupport
		//-----------------------------------------------------------------------

		/// <summary>
		/// The support for encoding text.
		/// </summary>
		[Category("Settings"), Description("The support for encoding text.")]
		public enum EncodingSupport {
			/// <summary>
			/// Encode all text.
			/// </summary>
			[Category("Settings"), Description("Encode all text.")]
			All = 0,
			/// <summary>
			/// Encode nothing if any character is not included in the font.
			/// </summary>
			[Category("Settings"), Description("Encode nothing if any character is not included in the font.")]
			NoneIfAnyNotSupported = 1,
			/// <summary>
			/// Encode up to and excluding the first character not included in the font.
			/// </summary>
			[Category("Settings"), Description("Encode up to and excluding the first character not included in the font.")]
			SupportedPrefix = 2
		}
		/// <summary>
		/// Encode text for use with PDF text operators.
		/// </summary>
		[Category("Operation"), Description("Encode text for use with PDF text operators.")]
		public string EncodeText(string text,EncodingSupport support) {
			int outCount;
			return EncodeText(text,support,out outCount);
		}

		/// <summary>
		/// Encode text for use with PDF text operators.
		/// </summary>
		[Category("Operation"), Description("Encode text for use with PDF text operators.")]
		public string EncodeText(string text,EncodingSupport support,out int outCount) {
			if (text == null) {
				outCount = 0;
				return null;
			}
			string result = mIndirectObject.InvokeMethod(O.EncodeText,0,(int)support,text);
			GC.KeepAlive(this);
			if (result == null) {
				// A null from the native call is reported as out of memory.
				throw new OutOfMemoryException(ps.s2(1396));
			}
			int space = result.IndexOf(' ');
			if (space < 0) {
				throw ABCpdf14.PDFException.Create(ps.s2(1356));
			} else {
				// The native result begins with a character count, then a space; the count is
				// parsed with invariant culture.
				outCount = int.Parse(result.Substring(0,space),NumberFormatInfo.InvariantInfo);
			}
			// The encoded text is either a literal string in parentheses or a hex string in angle
			// brackets.
			int startPos = result.IndexOfAny(new char[] { '(','<' });
			if (startPos < 0) {
				throw ABCpdf14.PDFException.Create(ps.s2(1356));
			}
			// The closing delimiter is searched from the end, so brackets inside the text do not
			// end it early.
			int endPos = result.LastIndexOf(result[startPos] == '<' ? '>' : ')');
			if (endPos < 0) {
				throw ABCpdf14.PDFException.Create(ps.s2(1356));
			}
			// Only the delimited string is returned, including both delimiters; for example, "3
			// (abc)" gives "(abc)" with outCount 3.
			return result.Substring(startPos,endPos + 1 - startPos);
		}
	}
}
