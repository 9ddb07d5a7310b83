/*
 * Abstract reader for PDF page content streams, where subclasses supply positioning, operand
 * reading (numbers, names, strings, dictionaries, inline images after BI) and operator reading.
 * The base class adds shared helpers: PDF character classes taken from Utilities, decoding of
 * '#xx' escapes in names, classifying a token by its first character, and mapping operator text to
 * a ContentOperator value. CheckError passes bad or unrecognised operators to an optional
 * PdfValidator held in _validator, which is set through the Validator property and may stay null,
 * in which case nothing is reported.
 */
using DictAtom = WebAlvetor.ABCpdf14.Atoms.DictAtom;
using IndirectObject = WebAlvetor.ABCpdf14.Objects.IndirectObject;
using Page = WebAlvetor.ABCpdf14.Objects.Page;
using PixMap = WebAlvetor.ABCpdf14.Objects.PixMap;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal.Render;

internal abstract class ContentStream
{
    /// <summary>
    /// Equals the longest operator text that ToContentOperator recognises (BMC, BDC, EMC, SCN,
    /// scn); any longer string maps to Unknown there.
    /// </summary>
    protected const int MaxOperatorLength = 3;
    /// <summary>
    /// Number style for parsing operands: a leading sign, a decimal point and an exponent are
    /// allowed, while thousands separators and surrounding whitespace are not, so text such as
    /// "1,000" or " 5" fails to parse under these flags.
    /// </summary>
    protected const System.Globalization.NumberStyles FloatStyles = System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowExponent;

    /// <summary>
    /// May be null; CheckError tests for that first and then reports nothing.
    /// </summary>
    protected PdfValidator _validator;

    public abstract long Length { get; }
    public abstract long Position { get; }
    public abstract int OperandCount { get; }

    public abstract void SeekToBegin();
    public abstract IndirectObject GetCurrentObject(out long outPos, out long outLength);

    public abstract string ReadPixMapOnBI(Page page, bool skipOnly, out PixMap outPixMap);
    public abstract string ReadDictOnBI(Page page, out DictAtom outDict);

    public abstract bool ReadOperandDouble(out double outV);
    public abstract bool ReadOperandDouble(out double outV0, out double outV1);
    public abstract bool ReadOperandDouble(out double outV0, out double outV1, out double outV2);
    public abstract bool ReadOperandDouble(out double outV0, out double outV1, out double outV2, out double outV3);
    public abstract bool ReadOperandDouble(out double outV0, out double outV1, out double outV2, out double outV3, out double outV4, out double outV5);
    public abstract bool ReadOperandDouble(ref double[] outV);
    /// <summary>
    /// Reads six numbers and writes them in operand order into the matrix fields, row by row, so
    /// the fifth and sixth operands land in Matrix20 and Matrix21. The result is whatever the
    /// six-value ReadOperandDouble overload returns.
    /// </summary>
    public bool ReadOperandMatrix(WebAlvetor.FlashEngine.MatrixD outV)
    {
        return ReadOperandDouble(
            out outV.Matrix00, out outV.Matrix01,
            out outV.Matrix10, out outV.Matrix11,
            out outV.Matrix20, out outV.Matrix21
        );
    }
    public abstract bool ReadOperandDoubleArray(out double[] outV0, out double outV1);

    public abstract bool ReadOperandName(out string outV);
    public abstract bool ReadOperandNameDouble(out string outV0, out double outV1);
    public abstract bool ReadOperandDoubleOptionalName(ref double[] outV0, out string outV1);
    public abstract bool ReadOperandNameNameOrDict(out string outV0, out string outV1, out DictAtom outV1Dict);

    public abstract bool ReadOperandString(out string outV);
    public abstract bool ReadOperandDoubleString(out double outV0, out double outV1, out string outV2);
    public abstract bool ReadOperandDoubleStringArray(out List<double> outList, out List<string> outStringList);

    public abstract ContentOperator ReadOperator(Page page, out string outOp);

    public virtual PdfValidator Validator { get { return _validator; } set { _validator = value; } }

    protected ContentStream()
    {
    }

    /// <summary>
    /// Reports only Error, NotAnOperator and Unknown, each mapped to its matching StreamError along
    /// with the operator text; every other ContentOperator value, including all recognised ones,
    /// produces no report.
    /// </summary>
    protected void CheckError(ContentOperator op, string opStr)
    {
        if (_validator == null) return;
        switch (op)
        {
            case ContentOperator.Error: _validator.ReportStreamError(this, PdfValidator.StreamError.OperatorError, opStr); break;
            case ContentOperator.NotAnOperator: _validator.ReportStreamError(this, PdfValidator.StreamError.NotAnOperator, opStr); break;
            case ContentOperator.Unknown: _validator.ReportStreamError(this, PdfValidator.StreamError.UnknownOperator, opStr); break;
        }
    }

    /// <summary>
    /// These three classifiers only forward to the PDF character rules in Utilities, so the derived
    /// readers and the name decoders below all share the same definition of whitespace, delimiter
    /// and regular character.
    /// </summary>
    protected static bool IsWhiteSpace(char ch)
    {
        return Utilities.IsPdfWhiteSpace(ch);
    }

    protected static bool IsDelimiter(char ch)
    {
        return Utilities.IsPdfDelimiter(ch);
    }

    protected static bool IsRegular(char ch)
    {
        return Utilities.IsPdfRegular(ch);
    }

    /// <summary>
    /// Decodes the whole string; same rules as the ranged overload.
    /// </summary>
    protected static string DecodeName(string s)
    {
        return DecodeName(s, 0, s.Length);
    }

    /// <summary>
    /// Returns the range unchanged unless it holds a '#' or a char at or above 128. From the first
    /// such char on, the range is rebuilt as bytes and decoded as UTF-8. For example "A#C3#A9"
    /// gives the bytes 41 C3 A9 and so the text "Aé". Byte sequences that are not valid UTF-8 come
    /// back as replacement characters, as Encoding.UTF8 does by default.
    /// </summary>
    protected static string DecodeName(string s, int start, int length)
    {
        // go char by char until we get into an '#' or high char
        char ch;
        int p = start;
        int e = p + length;
        for (; p < e; p++)
        {
            ch = s[p];
            // A char at or above 128 also starts the byte path, so a name already holding raw byte
            // values as chars gets read again as UTF-8; the cast to byte keeps only the low eight
            // bits of each char.
            if (ch == '#' || ch >= 128)
            {
                // found one, so need to decode as utf8 from here on
                byte[] bytes = new byte[length];
                int j;

                // add what we have so far
                for (j = 0; j < p - start; j++)
                    bytes[j] = (byte)s[start + j];

                // now do the rest
                for (; p < e; p++)
                {
                    ch = s[p];
                    if (ch != '#')
                    {
                        // Plain chars, including those at or above 128, are stored as their low
                        // byte with no further check.
                        bytes[j] = (byte)ch;
                        j++;
                    }
                    else
                    {
                        // The digits 0-9, A-F and a-f are read as hex; any other char counts as 0. A
                        // '#' at the very end gives a zero byte, and "#4" alone gives 0x40.
                        int v = 0;
                        if (++p < e)
                        {
                            ch = s[p];
                            v = (ch >= '0' && ch <= '9') ? (ch - '0') << 4 : (ch >= 'A' && ch <= 'F') ? (ch - 'A' + 10) << 4 : (ch >= 'a' && ch <= 'f') ? (ch - 'a' + 10) << 4 : 0;
                            if (++p < e)
                            {
                                ch = s[p];
                                v += (ch >= '0' && ch <= '9') ? (ch - '0') : (ch >= 'A' && ch <= 'F') ? (ch - 'A' + 10) : (ch >= 'a' && ch <= 'f') ? (ch - 'a' + 10) : 0;
                            }
                        }
                        bytes[j] = (byte)v;
                        j++;
                    }
                }

                // decode utf8
                return System.Text.Encoding.UTF8.GetString(bytes, 0, j);
            }
        }

        // just a regular string
        return s.Substring(start, length);
    }

    /// <summary>
    /// Reads a name from start and stops at the first char that is neither regular nor '#', or at
    /// the end of the range; outEnd returns that stop index so the caller can go on from there.
    /// Each '#' with up to two hex digits becomes one char whose code is the byte value 0 to 255,
    /// and no multi-byte UTF-8 decoding takes place. The caller's buffer is kept between calls and
    /// replaced only when it is too small.
    /// </summary>
    public static string DecodeRegularNameUtf8(string s, int start, int length, ref char[] buffer, out int outEnd)
    {
        // go char by char until we get into an '#' or a non regular char
        char ch;
        int p = start;
        int e = p + length;
        for (; p < e; p++)
        {
            ch = s[p];
            if (ch != '#')
            {
                // Whitespace and delimiters end the name; '#' is tested first, so whether it
                // counts as regular does not matter.
                if (IsRegular(ch))
                    continue;
                break;
            }

            // make sure the buffer is big enough for the decoded name
            if (buffer == null || buffer.Length < length)
            {
                // Counts the prefix plus the escape that starts at p; the scan then resumes at
                // p+3, after its two digits, and every later '#' skips its two digits and counts
                // as one.
                length = p - start + 1;
                for (int j = p + 3; j < e; j++)
                {
                    ch = s[j];
                    if (ch == '#')
                        j += 2;
                    else if (!IsRegular(ch))
                        break;
                    length++;
                }
                buffer = new char[length];
            }

            // q counts chars written to the buffer; the prefix before the first '#' is copied
            // unchanged.
            int q;

            // copy what we had so far
            for (q = 0; q < p - start; q++)
                buffer[q] = s[start + q];

            // now do the rest
            for (; p < e; p++)
            {
                ch = s[p];
                if (ch != '#')
                {
                    if (!IsRegular(ch))
                        break;
                    buffer[q] = ch;
                    q++;
                    continue;
                }
                // Same hex rules as in DecodeName: a non-hex digit counts as 0, and a '#' at the
                // end of the range gives char 0.
                int v = 0;
                if (++p < e)
                {
                    ch = s[p];
                    v = (ch >= '0' && ch <= '9') ? (ch - '0') << 4 : (ch >= 'A' && ch <= 'F') ? (ch - 'A' + 10) << 4 : (ch >= 'a' && ch <= 'f') ? (ch - 'a' + 10) << 4 : 0;
                    if (++p < e)
                    {
                        ch = s[p];
                        v += (ch >= '0' && ch <= '9') ? (ch - '0') : (ch >= 'A' && ch <= 'F') ? (ch - 'A' + 10) : (ch >= 'a' && ch <= 'f') ? (ch - 'a' + 10) : 0;
                    }
                }
                buffer[q] = (char)v;
                q++;
            }

            // decode the name
            outEnd = p;
            return new string(buffer, 0, q);
        }

        // just a regular name
        outEnd = p;
        return s.Substring(start, p - start);
    }

    /// <summary>
    /// Classifies a token by its first char. The result is true for kinds that can be operands or
    /// operator keywords, and false for groups, whitespace, comments and stray closing chars. Any
    /// char not listed, including letters, '*', the single quote and the double quote, is a
    /// Keyword, which is how the ' and " text operators are treated as operators.
    /// </summary>
    protected static bool GetTokenTypeForOperator(char ch, out TokenType outV)
    {
        switch (ch)
        {
            // A sign or a decimal point alone already marks a number, so ".5" and "-3" are numbers
            // here, not keywords.
            case '+': case '-': case '.': case '0': case '1': case '2': case '3': case '4': case '5': case '6': case '7': case '8': case '9': outV = TokenType.Number; return true;
            case '(': outV = TokenType.LiteralString; return true;
            case '<': outV = TokenType.HexString; return true;
            case '/': outV = TokenType.Name; return true;
            case '[': outV = TokenType.Array; return true;
            case ']': outV = TokenType.ArrayEnd; return true;
            case '{': outV = TokenType.Group; return false;
            case '}': outV = TokenType.GroupEnd; return false;
            // The NUL char is counted as whitespace together with the usual PDF whitespace chars.
            case '\0': case '\t': case '\n': case '\f': case '\r': case ' ': outV = TokenType.WhiteSpace; return false;
            case '%': outV = TokenType.Comment; return false;
            // ')' and '>' can only close a string, so seen at the start of a token they are an
            // error; this also covers a '>>' dictionary closer.
            case ')': case '>': outV = TokenType.Error; return false;
            default: outV = TokenType.Keyword; return true;
        }
    }

    /// <summary>
    /// Dispatches first on length and then on one chosen char, and each branch still compares the
    /// full text, so a near miss such as "Xd" gives Unknown. Null, empty and strings longer than
    /// three chars fall through to Unknown at the end. Example: "W*" has length 2 and second char
    /// '*', then matches ClipOdd.
    /// </summary>
    protected static ContentOperator ToContentOperator(string opStr)
    {
        if (opStr != null)
        {
            switch (opStr.Length)
            {
                case 1:
                    switch (opStr[0])
                    {
                        case 'q': return ContentOperator.SaveState;
                        case 'Q': return ContentOperator.RestoreState;
                        case 'm': return ContentOperator.MoveTo;
                        case 'W': return ContentOperator.ClipNonZero;
                        case 'J': return ContentOperator.SetLineCap;
                        case 'j': return ContentOperator.SetLineJoin;
                        case 'M': return ContentOperator.SetMiterLimit;
                        case 'd': return ContentOperator.SetDash;
                        case 'l': return ContentOperator.AddLine;
                        case 'c': return ContentOperator.AddCurve;
                        case 'v': return ContentOperator.AddCurveEndControl;
                        case 'y': return ContentOperator.AddCurveStartControl;
                        case 'h': return ContentOperator.ClosePath;
                        case 'i': return ContentOperator.SetFlatness;
                        case 'k': return ContentOperator.SetFillCmyk;
                        case 'K': return ContentOperator.SetStrokeCmyk;
                        case 'w': return ContentOperator.SetLineWidth;
                        case 's': return ContentOperator.StrokeClosed;
                        case 'S': return ContentOperator.Stroke;
                        case 'n': return ContentOperator.EndPath;
                        case 'f': return ContentOperator.FillNonZero;
                        // Upper-case F gives the same nonzero fill as lower-case f.
                        case 'F': return ContentOperator.FillNonZero;
                        case 'g': return ContentOperator.SetFillGray;
                        case 'G': return ContentOperator.SetStrokeGray;
                        case 'b': return ContentOperator.FillNonZeroStrokeClosed;
                        case 'B': return ContentOperator.FillNonZeroStroke;
                        case '\'': return ContentOperator.ShowTextLeft;
                        case '"': return ContentOperator.ShowTextLeftSpacing;
                        default: return ContentOperator.Unknown;
                    }
                case 2:
                    // Two-char operators are keyed on the second char, because many of them share
                    // the first letter T and would otherwise crowd into one branch.
                    switch (opStr[1])
                    {
                        case '*':
                            switch (opStr)
                            {
                                case "W*": return ContentOperator.ClipOdd;
                                case "f*": return ContentOperator.FillOdd;
                                case "B*": return ContentOperator.FillOddStroke;
                                case "b*": return ContentOperator.FillOddStrokeClosed;
                                case "T*": return ContentOperator.MoveTextLeft;
                                default: return ContentOperator.Unknown;
                            }
                        case '0': return opStr == "d0" ? ContentOperator.SetGlyphWidth : ContentOperator.Unknown;
                        case '1': return opStr == "d1" ? ContentOperator.SetGlyphWidthBounds : ContentOperator.Unknown;
                        case 'C': return opStr == "SC" ? ContentOperator.SetStrokeColor : ContentOperator.Unknown;
                        case 'D':
                            switch (opStr)
                            {
                                case "ID": return ContentOperator.BeginImageData;
                                case "TD": return ContentOperator.MoveTextLeading;
                                default: return ContentOperator.Unknown;
                            }
                        case 'G': return opStr == "RG" ? ContentOperator.SetStrokeRgb : ContentOperator.Unknown;
                        case 'I':
                            switch (opStr)
                            {
                                case "BI": return ContentOperator.BeginImage;
                                case "EI": return ContentOperator.EndImage;
                                default: return ContentOperator.Unknown;
                            }
                        case 'J': return opStr == "TJ" ? ContentOperator.ShowTextPositioned : ContentOperator.Unknown;
                        case 'L': return opStr == "TL" ? ContentOperator.SetTextLeading : ContentOperator.Unknown;
                        case 'P':
                            switch (opStr)
                            {
                                case "MP": return ContentOperator.DefineMark;
                                case "DP": return ContentOperator.DefineMarkWithProperties;
                                default: return ContentOperator.Unknown;
                            }
                        case 'S': return opStr == "CS" ? ContentOperator.SetStrokeColorSpace : ContentOperator.Unknown;
                        case 'T':
                            switch (opStr)
                            {
                                case "BT": return ContentOperator.BeginText;
                                case "ET": return ContentOperator.EndText;
                                default: return ContentOperator.Unknown;
                            }
                        case 'X':
                            switch (opStr)
                            {
                                case "BX": return ContentOperator.BeginCompatibility;
                                case "EX": return ContentOperator.EndCompatibility;
                                default: return ContentOperator.Unknown;
                            }
                        case 'c':
                            switch (opStr)
                            {
                                case "sc": return ContentOperator.SetFillColor;
                                case "Tc": return ContentOperator.SetCharSpacing;
                                default: return ContentOperator.Unknown;
                            }
                        case 'd': return opStr == "Td" ? ContentOperator.MoveText : ContentOperator.Unknown;
                        case 'e': return opStr == "re" ? ContentOperator.AddRectangle : ContentOperator.Unknown;
                        case 'f': return opStr == "Tf" ? ContentOperator.SetFont : ContentOperator.Unknown;
                        case 'g': return opStr == "rg" ? ContentOperator.SetFillRgb : ContentOperator.Unknown;
                        case 'h': return opStr == "sh" ? ContentOperator.PaintShading : ContentOperator.Unknown;
                        case 'i': return opStr == "ri" ? ContentOperator.SetRenderingIntent : ContentOperator.Unknown;
                        case 'j': return opStr == "Tj" ? ContentOperator.ShowText : ContentOperator.Unknown;
                        case 'm':
                            switch (opStr)
                            {
                                case "cm": return ContentOperator.Transform;
                                case "Tm": return ContentOperator.SetTextTransform;
                                default: return ContentOperator.Unknown;
                            }
                        case 'o': return opStr == "Do" ? ContentOperator.DoXObject : ContentOperator.Unknown;
                        case 'r': return opStr == "Tr" ? ContentOperator.SetTextRender : ContentOperator.Unknown;
                        case 's':
                            switch (opStr)
                            {
                                case "cs": return ContentOperator.SetFillColorSpace;
                                case "Ts": return ContentOperator.SetTextRise;
                                case "gs": return ContentOperator.SetGState;
                                default: return ContentOperator.Unknown;
                            }
                        case 'w': return opStr == "Tw" ? ContentOperator.SetWordSpacing : ContentOperator.Unknown;
                        case 'z': return opStr == "Tz" ? ContentOperator.SetHorzTextScale : ContentOperator.Unknown;
                        default: return ContentOperator.Unknown;
                    }
                case 3:
                    // The three-char operators all differ in the first char except BMC and BDC,
                    // which are then told apart by the full text.
                    switch (opStr[0])
                    {
                        case 'B':
                            switch (opStr)
                            {
                                case "BMC": return ContentOperator.BeginMark;
                                case "BDC": return ContentOperator.BeginMarkWithProperties;
                                default: return ContentOperator.Unknown;
                            }
                        case 'E': return opStr == "EMC" ? ContentOperator.EndMark : ContentOperator.Unknown;
                        case 'S': return opStr == "SCN" ? ContentOperator.SetStrokeColorName : ContentOperator.Unknown;
                        case 's': return opStr == "scn" ? ContentOperator.SetFillColorName : ContentOperator.Unknown;
                        default: return ContentOperator.Unknown;
                    }
            }
        }
        // Reached for null text and for lengths other than 1, 2 or 3.
        return ContentOperator.Unknown;
    }
}
