using System;
using System.Buffers;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf12.Internal.Render
{
	#region ContentStream

	/// <summary>
	/// This class is a base class that handles parsing of a PDF content stream found on any PDF page.  Various
	/// low level functions are broken out into this class to allow easy access to the information contained in
	/// these streams and to speed up development of new functionality.
	/// 
	/// There are different parsing routines for different types of object found in a content stream.  First, a call 
	/// to ReadOperator will read attempt to find an operator, such as 'q' or 'Do'.  Once an operator is found,
	/// ReadOperand can be used to read the operands.  The same operand read routine is used regardless of the 
	/// operator type, this allows the parsing functions to be fully generic.
	/// 
	/// Once the content stream has been parsed, repeated calls to ReadOperator/ReadOperand will return NotAnOperator
	/// or NotAnOperand.  To reset the content stream to the beginning (for example, for a pattern stream), SeekToBegin
	/// can be called.
	/// </summary>
	internal abstract class ContentStream
	{
		// We can't have a valid operator with more than 3 characters, so there's no need to read more than 3
		protected const int MaxOperatorLength = 3;

		// Used for parsing of number
		protected const NumberStyles FloatStyles = NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent;

		// Validator (if we are in validation mode)
		protected PdfValidator _validator;

		public virtual PdfValidator Validator
		{
			get => _validator;
			set => _validator = value;
		}

		/// <summary>
		/// The length of the stream.
		/// </summary>
		public abstract long Length { get; }

		/// <summary>
		/// The current position in the stream.
		/// </summary>
		public abstract long Position { get; }

		/// <summary>
		/// The number of operands read since the last operator.
		/// </summary>
		public abstract int OperandCount { get; }

		/// <summary>
		/// Seek to the beginning of the stream and initialize parsing.
		/// </summary>
		public abstract void SeekToBegin();

		/// <summary>
		/// Really only useful for 0 length pattern streams.  Normally if this function is called
		/// the stream will be blown away anyway.
		/// </summary>
		public abstract void ClearStreamRawData();

		/// <summary>
		/// If we are within a 0 length embedded content stream, this function
		/// returns the indirect object of that stream.
		/// </summary>
		public abstract IndirectObject GetCurrentObject(out long offset, out long length);

		/// <summary>
		/// Parse the BI/ID component of an image - allowed because of the odd syntax for BeginImage
		/// where the content stream doesn't break between BI "Dictionary" ID ...
		/// 
		/// This function reads the dictionary following the BI and then returns the operator read just after it.
		/// </summary>
		public abstract string ReadPixMapOnBI(Page page, bool returnColorSpace, out PixMap px);

		/// <summary>
		/// Parse the BDC component of a MarkedContent - allowed because of the odd syntax for BeginMarkWithProperties
		/// where the content stream doesn't break between BDC "DictionaryOrString".
		/// </summary>
		public abstract string ReadDictOnBI(Page page, out DictAtom da);

		#region Read Operand API - These functions must be implemented by the inner stream type

		public abstract bool ReadOperandDouble(out double d);
		public abstract bool ReadOperandDouble(out double d0, out double d1);
		public abstract bool ReadOperandDouble(out double d0, out double d1, out double d2);
		public abstract bool ReadOperandDouble(out double d0, out double d1, out double d2, out double d3);
		public abstract bool ReadOperandDouble(out double d0, out double d1, out double d2, out double d3, out double d4, out double d5);
		public abstract bool ReadOperandDouble(ref double[] arr);
		public abstract bool ReadOperandDoubleArray(out double[] arr, out double extra);
		public bool ReadOperandMatrix(MatrixD mtx)
		{
			// The six operands are read in the order a b c d e f and map to rows 0, 1 and 2 of the
			// matrix, with the last two as the translation.
			return ReadOperandDouble(out mtx.Matrix00, out mtx.Matrix01, out mtx.Matrix10, out mtx.Matrix11, out mtx.Matrix20, out mtx.Matrix21);
		}

		public abstract bool ReadOperandName(out string name);
		public abstract bool ReadOperandNameDouble(out string name, out double d);
		public abstract bool ReadOperandDoubleOptionalName(ref double[] arr, out string name);
		public abstract bool ReadOperandNameNameOrDict(out string name, out string nameOrDict, out DictAtom da);

		public abstract bool ReadOperandString(out string str);

		public abstract bool ReadOperandDoubleString(out double offset, out double adjust, out string str);

		public abstract bool ReadOperandDoubleStringArray(out List<double> arrAdjust, out List<string> arrStr);
		#endregion

		// Read the entire next operator.
		public abstract ContentOperator ReadOperator(Page page, out string op);

		// If we are validating, flag some invalid input
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		protected void CheckError(ContentOperator cop, string op)
		{
			// Without a validator all three error kinds pass silently and parsing carries on.
			if (_validator == null)
				return;
			switch (cop)
			{
				case ContentOperator.Error:
					_validator.ReportStreamError(this, PdfValidator.StreamError.OperatorError, op);
					break;
				case ContentOperator.NotAnOperator:
					_validator.ReportStreamError(this, PdfValidator.StreamError.NotAnOperator, op);
					break;
				case ContentOperator.Unknown:
					_validator.ReportStreamError(this, PdfValidator.StreamError.UnknownOperator, op);
					break;
			}
		}

		// Returns true if the passed byte is a space/whitespace character in PDF.  Note that the PDF
		// specification uses a slightly different set of whitespace characters.
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		protected static bool IsWhiteSpace(char c)
		{
			return Utilities.IsPdfWhiteSpace(c);
		}

		// Returns true if the passed byte is a delimiter character in PDF.
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		protected static bool IsDelimiter(char c)
		{
			return Utilities.IsPdfDelimiter(c);
		}

		// Returns true if the passed byte is a regular/legal parsing character in PDF.
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		protected static bool IsRegular(char c)
		{
			return Utilities.IsPdfRegular(c);
		}

		// Decode a name partially encoded with # escapes.
		protected static string DecodeName(string str)
		{
			return DecodeName(str, 0, str.Length);
		}

		/// <summary>
		/// Strings involved in names in content streams might have odd characters etc in them.
		/// This function goes over str trying to clean them up.
		/// </summary>
		protected static string DecodeName(string str, int start, int length)
		{
			// First optimistically try to figure out whether any escaping is needed. If not, just
			// return the bit we're after.
			int index = start;
			int end = index + length;
			while (index < end)
			{
				char c = str[index];
				// A '#' or any char at or above 128 forces the slow path; everything before this
				// point is plain and copied byte for byte. Each char is narrowed to a byte, so
				// chars above 255 lose their high bits before UTF-8 decoding.
				if (c == '#' || c >= 128)
				{
					// The decoded output is never longer than the input, since each "#XY" shrinks
					// three chars to one byte, so length bytes always suffice.
					byte[] bytes = new byte[length];
					int destIndex;
					for (destIndex = 0; destIndex < index - start; destIndex++)
						bytes[destIndex] = (byte) str[start + destIndex];
					for (; index < end; index++)
					{
						c = str[index];
						if (c != '#')
						{
							bytes[destIndex] = (byte) c;
							destIndex++;
						}
						else
						{
							// Upper and lowercase hex digits are recognised; any other digit
							// adds nothing to the value. A '#' at the very end yields a zero byte,
							// and "#4" at the end yields 0x40.
							int parsedChar = 0;
							if (++index < end)
							{
								c = str[index];
								if (c >= '0' && c <= '9')
									parsedChar = (((c)-'0') << 4);
								else if (c >= 'A' && c <= 'F')
									parsedChar = (((c - 'A') + 10) << 4);
								else if (c >= 'a' && c <= 'f')
									parsedChar = (((c - 'a') + 10) << 4);
								if (++index < end)
								{
									c = str[index];
									if (c >= '0' && c <= '9')
										parsedChar += (((c) - '0'));
									else if (c >= 'A' && c <= 'F')
										parsedChar += (((c - 'A') + 10));
									else if (c >= 'a' && c <= 'f')
										parsedChar += (((c - 'a') + 10));
								}
							}
							bytes[destIndex] = (byte) parsedChar;
							destIndex++;
						}
					}
					// The collected bytes are read as UTF-8, so "/A#C3#A9" decodes to "Aé" rather
					// than to two separate Latin-1 characters.
					return Encoding.UTF8.GetString(bytes, 0, destIndex);
				}
				index++;
			}
			// No escape or high char was found, so the slice is returned unchanged without
			// allocating a buffer.
			return str.Substring(start, length);
		}

		/// <summary>
		/// Mostly we can presume valid input for content streams. There can be whitespace, but it's
		/// usually fine to presume it is less encoded like most text strings. Not so for fields and annots, so
		/// we need a separate function that catches more whitespace.
		/// </summary>
		public static string DecodeRegularNameUtf8(string str, int start, int length, ref char[] result, out int nextIndex)
		{
			// First optimistically try to figure out whether any escaping is needed. If not, just
			// return the bit we're after.
			int index = start;
			int end = index + length;
			while (index < end)
			{
				char c = str[index];
				if (c == '#')
				{
					int newarraylen;
					// The caller's buffer is reused when it can hold length chars; otherwise a
					// buffer is sized by counting ahead until the first non-regular char, so it
					// can be smaller than length.
					if (result == null || result.Length < length)
					{
						// The count starts with the plain prefix plus one slot for the escape at
						// index, then skips that escape's two hex digits by starting at index + 3.
						newarraylen = index - start + 1;
						for(int i = index + 3; i < end; i++)
						{
							c = str[i];
							// Each later escape takes one output slot for three input chars; the
							// two digits are skipped here and the slot is counted below.
							if(c == '#')
								i += 2;
							else if (!IsRegular(c))
								break;
							newarraylen++;

						}
						result = new char[newarraylen];
					}
					int destIndex;
					for (destIndex = 0; destIndex < index - start; destIndex++)
						result[destIndex] = str[start + destIndex];
					for (; index < end; index++)
					{
						c = str[index];
						if (c != '#')
						{
							// Decoding stops at the first non-regular char, so nextIndex marks
							// where the name ended and lets the caller resume parsing from there.
							if (!IsRegular(c))
								break;
							result[destIndex] = c;
							destIndex++;
						}
						else
						{
							// Here upper and lowercase hex are understood, and the value
							// becomes a char directly instead of a byte for UTF-8 decoding, so
							// "#C3#A9" gives two chars.
							int parsedChar = 0;
							if (++index < end)
							{
								c = str[index];
								if (c >= '0' && c <= '9')
									parsedChar = (((c) - '0') << 4);
								else if (c >= 'A' && c <= 'F')
									parsedChar = (((c - 'A') + 10) << 4);
								else if (c >= 'a' && c <= 'f')
									parsedChar = (((c - 'a') + 10) << 4);
								if (++index < end)
								{
									c = str[index];
									if (c >= '0' && c <= '9')
										parsedChar += (((c) - '0'));
									else if (c >= 'A' && c <= 'F')
										parsedChar += (((c - 'A') + 10));
									else if (c >= 'a' && c <= 'f')
										parsedChar += (((c - 'a') + 10));
								}
							}
							result[destIndex] = (char)parsedChar;
							destIndex++;
						}
					}
					// nextIndex is the index of the first char not consumed, or end when the whole
					// range was a name.
					nextIndex = index;
					return new string(result, 0, destIndex);
				}
				// A non-regular char ends the name before any escape was seen, so the unescaped
				// prefix is returned.
				if (!IsRegular(c))
				{
					nextIndex = index;
					return str.Substring(start, index - start);
				}
				index++;
			}
			nextIndex = index;
			return str.Substring(start, index - start);
		}

		// Figure out the type of token that an operator will generate
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		protected static bool GetTokenTypeForOperator(char firstChar, out TokenType type)
		{
			// The first char of a token decides its kind. The return value tells whether the token
			// can be read as an operand or keyword; whitespace, comments, groups and stray closers
			// return false.
			switch (firstChar)
			{
				// Number
				case '0': case '1': case '2': case '3': case '4':
				case '5': case '6': case '7': case '8': case '9':
				// A sign or a leading decimal point starts a number too, so "-.5" and ".5" are
				// read as numbers.
				case '.': case '+': case '-':
					type = TokenType.Number;
					return true;

				// Keyword
				case 'A': case 'B': case 'C': case 'D': case 'E': case 'F': case 'G': case 'H': case 'I':
				case 'J': case 'K': case 'L': case 'M': case 'N': case 'O': case 'P': case 'Q': case 'R':
				case 'S': case 'T': case 'U': case 'V': case 'W': case 'X': case 'Y': case 'Z':
				case 'a': case 'b': case 'c': case 'd': case 'e': case 'f': case 'g': case 'h': case 'i':
				case 'j': case 'k': case 'l': case 'm': case 'n': case 'o': case 'p': case 'q': case 'r':
				case 's': case 't': case 'u': case 'v': case 'w': case 'x': case 'y': case 'z':
				// The quote and double quote are single-char text operators, so they start
				// keywords rather than strings.
				case '\'': case '\"':
					type = TokenType.Keyword;
					return true;

				// Other operands
				case '/':
					type = TokenType.Name;
					return true;
				case '(':
					type = TokenType.LiteralString;
					return true;

				// Composite start
				case '[':
					type = TokenType.Array;
					return true;
				// '<' is always taken as a hex string here, including when "<<" opens a
				// dictionary.
				case '<':
					type = TokenType.HexString;
					return true;
				case '{':
					type = TokenType.Group;
					return false;

				// Composite end
				case ']':
					type = TokenType.ArrayEnd;
					return true;
				case '}':
					type = TokenType.GroupEnd;
					return false;
				// A closing '>' or ')' without a matching opener is a syntax error.
				case '>':
				case ')':
					type = TokenType.Error;
					return false;

				// Not operands at all
				case '\n':
				case '\r':
				case '\f':
				case '\t':
				// NUL is treated as whitespace along with the usual separators.
				case '\0':
				case ' ':
					type = TokenType.WhiteSpace;
					return false;
				case '%':
					type = TokenType.Comment;
					return false;

				// Irrelevant part of stream
				default:
					// Any other char is handed on as a keyword, so unrecognised operator names
					// reach ToContentOperator and come back as Unknown rather than stopping the
					// parse.
					type = TokenType.Keyword;
					return true;
			}
		}

		/// <summary>
		/// Convert a string into an operator
		/// </summary>
		protected static ContentOperator ToContentOperator(string op)
		{
			// Operator names are matched exactly and case matters: "q" saves state while "Q"
			// restores it.
			switch (op)
			{
				case "q": return ContentOperator.SaveState;
				case "Q": return ContentOperator.RestoreState;
				case "cm": return ContentOperator.Transform;
				case "W": return ContentOperator.ClipNonZero;
				case "W*": return ContentOperator.ClipOdd;
				case "CS": return ContentOperator.SetStrokeColorSpace;
				case "cs": return ContentOperator.SetFillColorSpace;
				case "SC": return ContentOperator.SetStrokeColor;
				case "SCN": return ContentOperator.SetStrokeColorName;
				case "sc": return ContentOperator.SetFillColor;
				case "scn": return ContentOperator.SetFillColorName;
				case "G": return ContentOperator.SetStrokeGray;
				case "g": return ContentOperator.SetFillGray;
				case "RG": return ContentOperator.SetStrokeRgb;
				case "rg": return ContentOperator.SetFillRgb;
				case "K": return ContentOperator.SetStrokeCmyk;
				case "k": return ContentOperator.SetFillCmyk;
				case "Tf": return ContentOperator.SetFont;
				case "Tr": return ContentOperator.SetTextRender;
				case "Tc": return ContentOperator.SetCharSpacing;
				case "Tw": return ContentOperator.SetWordSpacing;
				case "Tz": return ContentOperator.SetHorzTextScale;
				case "TL": return ContentOperator.SetTextLeading;
				case "Ts": return ContentOperator.SetTextRise;
				case "w": return ContentOperator.SetLineWidth;
				case "J": return ContentOperator.SetLineCap;
				case "j": return ContentOperator.SetLineJoin;
				case "M": return ContentOperator.SetMiterLimit;
				case "d": return ContentOperator.SetDash;
				case "ri": return ContentOperator.SetRenderingIntent;
				case "i": return ContentOperator.SetFlatness;
				case "gs": return ContentOperator.SetGState;
				case "m": return ContentOperator.MoveTo;
				case "l": return ContentOperator.AddLine;
				case "c": return ContentOperator.AddCurve;
				case "v": return ContentOperator.AddCurveEndControl;
				case "y": return ContentOperator.AddCurveStartControl;
				case "h": return ContentOperator.ClosePath;
				case "re": return ContentOperator.AddRectangle;
				case "S": return ContentOperator.Stroke;
				case "s": return ContentOperator.StrokeClosed;
				// "F" is an older spelling of "f" and maps to the same nonzero fill.
				case "f":
				case "F": return ContentOperator.FillNonZero;
				case "f*": return ContentOperator.FillOdd;
				case "B": return ContentOperator.FillNonZeroStroke;
				case "B*": return ContentOperator.FillOddStroke;
				case "b": return ContentOperator.FillNonZeroStrokeClosed;
				case "b*": return ContentOperator.FillOddStrokeClosed;
				case "n": return ContentOperator.EndPath;
				case "sh": return ContentOperator.PaintShading;
				case "Do": return ContentOperator.DoXObject;
				case "BI": return ContentOperator.BeginImage;
				case "ID": return ContentOperator.BeginImageData;
				case "EI": return ContentOperator.EndImage;
				case "BT": return ContentOperator.BeginText;
				case "ET": return ContentOperator.EndText;
				case "Td": return ContentOperator.MoveText;
				case "TD": return ContentOperator.MoveTextLeading;
				case "Tm": return ContentOperator.SetTextTransform;
				case "T*": return ContentOperator.MoveTextLeft;
				case "Tj": return ContentOperator.ShowText;
				case "'": return ContentOperator.ShowTextLeft;
				case "\"": return ContentOperator.ShowTextLeftSpacing;
				case "TJ": return ContentOperator.ShowTextPositioned;
				case "d0": return ContentOperator.SetGlyphWidth;
				case "d1": return ContentOperator.SetGlyphWidthBounds;
				case "BX": return ContentOperator.BeginCompatibility;
				case "EX": return ContentOperator.EndCompatibility;
				case "MP": return ContentOperator.DefineMark;
				case "DP": return ContentOperator.DefineMarkWithProperties;
				case "BMC": return ContentOperator.BeginMark;
				case "BDC": return ContentOperator.BeginMarkWithProperties;
				case "EMC": return ContentOperator.EndMark;
			}
			// Any name not listed, including one longer than MaxOperatorLength, is Unknown;
			// CheckError reports it when a validator is set.
			return ContentOperator.Unknown;
		}
	}
	#endregion
}
