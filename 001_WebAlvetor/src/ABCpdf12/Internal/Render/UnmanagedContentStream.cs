/*
 * Tokenizes a PDF content stream held in unmanaged memory, one operator at a time, and parses that
 * operator's operands on demand. ReadOperator clears the previous operands and repeatedly calls
 * ReadOperatorToken, which pulls tokens through GetNextToken and records each top-level operand as
 * a start/length span in a fixed ring of 33 OperandInStream slots, until a keyword of at most
 * three characters ends the operator. The typed ReadOperand* methods then re-parse those spans
 * from the raw bytes, counting backwards from the operator, where index 1 is the operand just
 * before it. The shared cursor is data, length and position; DataState saves and restores it, and
 * inline images are read with ReadPixMapOnBI or ReadDictOnBI, which then skip to EI.
 * RenderDrawing's ApplyMatrices works out the pixel size and device matrix for rendering a
 * drawing's bounds, optionally clipped.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf12.Internal.Render
{
 /// <summary>
 /// This represents the content stream of a page or form XObject, and tries to be more efficient in
 /// the way it maintains the stream state. In particular, although it maintains a pointer to the
 /// name, name-length pairs for each operator, it changes what that points to each time it needs to
 /// to add more operands - so the name remains peristent, and it avoids the need to to copy
 /// all the operands down the list of operands each time a new one is added.
 /// </summary>
 internal class UnmanagedContentStream : ContentStream
 {
  /// <summary>
  /// Owner of the raw bytes, used only to release them in ClearStreamRawData and to report them
  /// from GetCurrentObject; it may be null.
  /// </summary>
  private IndirectObject _stream;
  /// <summary>
  /// Base address of the stream bytes; every read is GetCharAt or GetPtrAt at an offset from here,
  /// and each byte is widened directly to a char.
  /// </summary>
  private IntPtr data;
  private uint length;
  private uint position;
  /// <summary>
  /// Ring of operand spans. After more than 33 operands the oldest slots are overwritten, so only
  /// the most recent 33 remain readable.
  /// </summary>
  private OperandInStream[] operands;
  /// <summary>
  /// Counts up to 33 while operands fit; after that it stays in the range 33 to 65 and encodes the
  /// ring's write slot as operandCount minus 33 (see AddOperand).
  /// </summary>
  private int operandCount;
  /// <summary>
  /// Scratch buffer shared by both string decoders; it only grows, so each decoded string is copied
  /// out with new string before the next call reuses it.
  /// </summary>
  private char[] chars;
  public UnmanagedContentStream()
  {
   // Leaves data, length and position at their defaults, so Reset or the DataState setter has to
   // supply the bytes before anything is read.
   operands = new OperandInStream[33];
  }
  /// <summary>
  /// Create a new, empty content stream from raw stream data.
  /// </summary>
  /// <param name="io">An optional IndirectObject that owns the data.</param>
  /// <param name="d">A pointer to persistent raw stream data.</param>
  /// <param name="l">The length of the stream.</param>
  public UnmanagedContentStream(IndirectObject io, IntPtr d, uint l)
  {
   _stream = io;
   data = d;
   length = l;
   operands = new OperandInStream[33];
  }
  /// <summary>
  /// Return the length of the stream.
  /// </summary>
  public override long Length
  {
   get
   {
    return length;
   }
  }
  /// <summary>
  /// Return the stream position by: offset from the start of the stream.
  /// </summary>
  public override long Position
  {
   get
   {
    return position;
   }
  }
  /// <summary>
  /// Return the number of operands that were read with the last operator.
  /// </summary>
  public override int OperandCount
  {
   get
   {
    return Math.Min(operands.Length, operandCount);
   }
  }
  /// <summary>
  /// Getter and setter together let a caller save the whole cursor, point the stream at other
  /// bytes, and then restore it.
  /// </summary>
  public UnmanagedDataState DataState
  {
   get
   {
    return new UnmanagedDataState(data, length, position);
   }
   set
   {
    data = value.Data;
    length = value.Length;
    position = value.Position;
   }
  }
  /// <summary>
  /// Return a pointer to the current stream position.
  /// </summary>
  public IntPtr Current
  {
   get
   {
    return GetPtrAt(position);
   }
  }
  /// <summary>
  /// Return the character at the current stream position.
  /// </summary>
  public char CurrentChar
  {
   get
   {
    return GetCharAt(position);
   }
  }
  /// <summary>
  /// Get a pointer to the specified stream position.
  /// </summary>
  public IntPtr GetPtrAt(uint p)
  {
   return StaticMath.Offset(data, p);
  }
  /// <summary>
  /// Get a character at the specified stream position.
  /// </summary>
  public char GetCharAt(uint p)
  {
   // Reads a single byte, so each byte maps to a char from 0 to 255 with no text decoding.
   return (char)SafeUtils.Marshal_ReadByte(GetPtrAt(p));
  }
  public void ResetPosition(uint post)
  {
   position = post;
  }
  public void Reset(IntPtr d, uint l, uint p)
  {
   data = d;
   length = l;
   position = p;
  }
  /// <summary>
  /// Reset the stream position back to the beginning.
  /// </summary>
  public override void SeekToBegin()
  {
   position = 0;
  }
  /// <summary>
  /// Release the raw stream data held in memory for this stream. The stream remains usable after calling
  /// this. The next time the stream is created, it will re-load the raw data into memory.
  /// </summary>
  public override void ClearStreamRawData()
  {
   // Without an owning object there is nothing to release, and the call does nothing.
   if (_stream != null) _stream.ClearStreamRawData();
  }
  public override IndirectObject GetCurrentObject(out long previousLength, out long currentLength)
  {
   previousLength = position;
   currentLength = length;
   return _stream;
  }
  private string ReadDict(Page pg, out DictAtom dict)
  {
   // GetNextToken has already consumed the opening "<<", so the parse starts two bytes back. On
   // success the new position is clamped to length; on error position is left unchanged.
   uint pos = position - 2;
   string error = pg.ReadDictAtom(_validator, data, length, ref pos, out dict);
   if(error == null) position = Math.Min(pos, length);
   return error;
  }
  public override string ReadPixMapOnBI(Page pg, bool interpolate, out PixMap img)
  {
   uint pos = position;
   string error = pg.ReadPixMapOnProcessBI(_validator, false, interpolate, data, length, ref pos, out img);
   if (error == null) position = Math.Min(pos, length);
   // Runs even when the image failed to parse, so reading resumes after the EI that ends the
   // inline image data.
   SeekToEI();
   return error;
  }
  public override string ReadDictOnBI(Page pg, out DictAtom dict)
  {
   uint pos = position;
   string error = pg.ReadDictOnProcessBI(_validator, false, data, length, ref pos, out dict);
   if (error == null) position = Math.Min(pos, length);
   SeekToEI();
   return error;
  }
  /// <summary>
  /// Read a single double operand.
  /// </summary>
  public override bool ReadOperandDouble(out double n)
  {
   return ReadDouble(1, out n);
  }
  /// <summary>
  /// Read two double operands.
  /// </summary>
  public override bool ReadOperandDouble(out double n, out double m)
  {
   // Operands are addressed from the end, so n is the earlier of the two (index 2) and m is the
   // one just before the operator (index 1).
   if (!ReadDouble(2, out n))
   {
    m = 0;
    return false;
   }
   return ReadDouble(1, out m);
  }
  /// <summary>
  /// Read three double operands.
  /// </summary>
  public override bool ReadOperandDouble(out double n, out double m, out double o)
  {
   // n is the first of three; the two-operand overload then reads indices 2 and 1.
   if (!ReadDouble(3, out n))
   {
    m = 0;
    o = 0;
    return false;
   }
   return ReadOperandDouble(out m, out o);
  }
  /// <summary>
  /// Read four double operands.
  /// </summary>
  public override bool ReadOperandDouble(out double n, out double m, out double o, out double p)
  {
   // n is the first of four; the three-operand overload then reads indices 3, 2 and 1.
   if (!ReadDouble(4, out n))
   {
    m = 0;
    o = 0;
    p = 0;
    return false;
   }
   return ReadOperandDouble(out m, out o, out p);
  }
  /// <summary>
  /// Read six double operands.
  /// </summary>
  public override bool ReadOperandDouble(out double n, out double m, out double o, out double p, out double q, out double r)
  {
   m = 0;
   // Reads indices 6 and 5 here, and the four-operand overload reads 4 down to 1, so the outputs
   // follow stream order. m is preset because a failed first read short-circuits before m is
   // assigned.
   if (!ReadDouble(6, out n) || !ReadDouble(5, out m))
   {
    o = 0;
    p = 0;
    q = 0;
    r = 0;
    return false;
   }
   return ReadOperandDouble(out o, out p, out q, out r);
  }
  /// <summary>
  /// This reads in all the available operands, a maximum of 33. If the array passed
  /// in is null or not of the exact number of operands available, it is created
  /// anew to accomodate them.
  /// </summary>
  public override bool ReadOperandDouble(ref double[] doubles)
  {
   int count = Math.Min(operands.Length, operandCount);
   if (count <= 0)
   {
    doubles = null;
    return true;
   }
   // The caller's array is reused when its length already matches. With no operands the result is
   // null and the call still succeeds.
   if (doubles == null || doubles.Length != count) doubles = new double[count];
   for (int i = 0; i < count; ++i)
   {
    // count - i walks from the oldest operand to the newest; with three operands, i = 0, 1, 2
    // reads indices 3, 2 and 1.
    if (!ReadDouble(count - i, out doubles[i])) return false;
   }
   return true;
  }
  /// <summary>
  /// Read an array of doubles followed by a double.
  /// </summary>
  public override bool ReadOperandDoubleArray(out double[] doubles, out double d)
  {
   doubles = null;
   // Expects the form "[n1 n2 ...] d": d is the last operand and the array is the one before it.
   if (!ReadDouble(1, out d)) return false;
   List<double> vec = null;
   bool end = false;
   // end comes back true when the array span ran out without a closing bracket, and that is
   // treated as failure. An empty array succeeds and leaves doubles null.
   if (!ReadDoubleArray(2, ref end, ref vec) || end) return false;
   if (vec != null) doubles = vec.ToArray();
   return true;
  }
  /// <summary>
  /// Read a single name operand.
  /// </summary>
  public override bool ReadOperandName(out string name)
  {
   return ReadName(1, out name);
  }
  /// <summary>
  /// Read a name followed by double.
  /// </summary>
  public override bool ReadOperandNameDouble(out string name, out double d)
  {
   if (!ReadName(2, out name))
   {
    d = 0;
    return false;
   }
   return ReadDouble(1, out d);
  }
  /// <summary>
  /// Read an array of double operands followed by an optional name.
  /// </summary>
  public override bool ReadOperandDoubleOptionalName(ref double[] args, out string optName)
  {
   int count = Math.Min(operands.Length, operandCount);
   // A trailing name operand is excluded from the numbers. For "0.2 0.4 0.6 /P", count is 4, so
   // length is 3 and indices 4, 3 and 2 are read.
   int length = ReadName(1, out optName) ? count - 1 : count;
   if (args == null || args.Length != length) args = new double[length];
   for (int i = 0; i < length; ++i)
   {
    if (!ReadDouble(count - i, out args[i])) return false;
   }
   return true;
  }
  /// <summary>
  /// Read a name followed by a name or dictionary operand.
  /// </summary>
  /// <param name="name1"></param>
  /// <param name="name2"></param>
  /// <param name="dict"></param>
  public override bool ReadOperandNameNameOrDict(out string name1, out string name2, out DictAtom dict)
  {
   name2 = null;
   dict = null;
   if (!ReadName(2, out name1)) return false;
   int index;
   // The second operand must be either a name of at least two bytes or a dictionary already parsed
   // by ReadDict; any other token type fails.
   if (!GetOperandIndex(1, out index)) return false;
   switch (operands[index].TokenType)
   {
    case TokenType.Name:
     {
      if (operands[index].Length <= 1) return false;
      // Skips the first byte of the name token and decodes the rest.
      name2 = DecodeName(SafeUtils.Marshal_PtrToStringAnsi(GetPtrAt((uint)(operands[index].Start + 1)), operands[index].Length - 1));
      break;
     }
    case TokenType.Dictionary:
     {
      dict = operands[index].Dict;
      if (dict == null) return false;
      break;
     }
    default:
     return false;
   }
   return true;
  }
  public override bool ReadOperandString(out string s)
  {
   return ReadString(1, out s);
  }
  public override bool ReadOperandDoubleString(out double n, out double m, out string str)
  {
   m = 0;
   // m is preset because a failed first read short-circuits before m is assigned; the string must
   // be the operand just before the operator.
   if (!ReadDouble(3, out n) || !ReadDouble(2, out m))
   {
    str = null;
    return false;
   }
   return ReadString(1, out str);
  }
  public override bool ReadOperandDoubleStringArray(out List<double> nums, out List<string> strs)
  {
   nums = null;
   strs = null;
   bool end = false;
   // Used for arrays that mix numbers and strings; a missing closing bracket counts as failure.
   if (!ReadDoubleStringArray(1, ref end, ref nums, ref strs) || end) return false;
   return true;
  }
  /// <summary>
  /// Clear the operands object.
  /// </summary>
  public void ClearOperands()
  {
   // Disposes dictionaries parsed for the previous operator, because their slots are about to be
   // reused.
   int held = Math.Min(operands.Length, operandCount);
   for (int i = 0; i < held; ++i)
   {
    if (operands[i].Dict != null)
    {
     operands[i].Dict.Dispose();
     operands[i].Dict = null;
    }
   }
   operandCount = 0;
  }
  /// <summary>
  /// Moves past inline image data to the first "EI" that stands as a whole token. A run of regular
  /// characters not starting with E is skipped whole, and "EI" followed by another regular
  /// character is skipped as part of a longer word. On success, position is just after the I;
  /// reaching the end without a match returns false.
  /// </summary>
  public bool SeekToEI()
  {
   while (position < length)
   {
    char c = GetCharAt(position);
    if (c != 'E')
    {
     position++;
     while (IsRegular(c))
     {
      if (position >= length) return false;
      c = GetCharAt(position);
      position++;
     }
     continue;
    }
    if (position + 1 >= length) break;
    c = GetCharAt(position + 1);
    position += 2;
    if (c == 'I')
    {
     // EI at the very end of the data counts as a match.
     if (position >= length) return true;
     c = GetCharAt(position);
     if (!IsRegular(c)) return true;
     position++;
     do
     {
      if (position >= length) return false;
      c = GetCharAt(position);
      position++;
     }
     while (IsRegular(c));
     continue;
    }
    while (IsRegular(c))
    {
     if (position >= length) return false;
     c = GetCharAt(position);
     position++;
    }
   }
   return false;
  }
  /// <summary>
  /// Read an operator from the stream, collecting its operands. Returns the operator
  /// read, or End or Error when no further operator is available.
  /// </summary>
  public override ContentOperator ReadOperator(Page pg, out string oper)
  {
   // Operands belong to the operator about to be read, so the previous ones are discarded first.
   ClearOperands();
   OperatorReadState state = new OperatorReadState();
   while (true)
   {
    uint startOperand;
    TokenType result = ReadOperatorToken(pg, out oper, ref state, out startOperand);
    ContentOperator ret = ToContentOperator(oper, result);
    CheckError(ret, oper);
    // A keyword that does not map to a known operator is recorded as an operand instead, and the
    // loop keeps reading until a known operator, End or Error is reached.
    if (ret != ContentOperator.NotAnOperator && ret != ContentOperator.Unknown) return ret;
    AddOperand(result, ref state, startOperand, null);
   }
  }
  public TokenType ReadOperatorToken(Page pg, out string oper, ref OperatorReadState state, out uint startOperand)
  {
   while (position < length)
   {
    DictAtom dict = null;
    TokenType result = GetNextToken(ref state, true, length, ref position, out startOperand);
    switch (result)
    {
     case TokenType.Keyword:
      {
       // Only keywords of up to three bytes, outside any array, can end an operator. Longer
       // keywords, and keywords inside arrays, fall through and are kept as operands when at top
       // level.
       if (state.Depth <= 0 && position - startOperand <= 3)
       {
        oper = SafeUtils.Marshal_PtrToStringAnsi(GetPtrAt(startOperand), (int)(position - startOperand));
        return result;
       }
       break;
      }
     case TokenType.PrematureEnd:
     case TokenType.End:
      {
       oper = null;
       return result;
      }
     case TokenType.Dictionary:
      {
       // Parses the dictionary body after the "<<"; a returned string is an error message and is
       // passed back as oper.
       oper = ReadDict(pg, out dict);
       if (oper != null) return TokenType.Error;
       if (dict == null)
       {
        oper = "Dictionary_bad_syntax";
        return TokenType.Error;
       }
       // A dictionary nested in an array is not kept as a separate operand, so it is disposed at
       // once; the enclosing array span already covers its bytes.
       if (state.Depth > 0) dict.Dispose();
       break;
      }
     case TokenType.Error:
      {
       // Returns up to 32 bytes from the failing position as oper, for use in the error report.
       oper = SafeUtils.Marshal_PtrToStringAnsi(Current, (int)(length - position > 32 ? 32 : length - position));
       return result;
      }
    }
    // Inside an array, tokens only advance the cursor. The closing ']' brings Depth back to 0, so
    // the whole array is then added as one operand.
    if (state.Depth <= 0)
    {
     AddOperand(result, ref state, startOperand, dict);
    }
   }
   startOperand = length;
   oper = null;
   return TokenType.End;
  }
  /// <summary>
  /// Writes one operand span into the ring. For the 34th operand, operandCount is 33, so the span
  /// goes to slot 0 and the count becomes 34. When the count reaches 66 it drops back to 33, so the
  /// slot index keeps cycling through 0 to 32.
  /// </summary>
  public void AddOperand(TokenType type, ref OperatorReadState state, uint startNew, DictAtom dict)
  {
   int index;
   if (operandCount < operands.Length)
   {
    index = operandCount;
    operandCount++;
   }
   else
   {
    index = operandCount - operands.Length;
    if (++operandCount >= 2 * operands.Length) operandCount -= operands.Length;
   }
   // Arrays and dictionaries start at the offset saved in state when '[' or "<<" was seen, not at
   // the start of the final token.
   if (type == TokenType.ArrayEnd)
   {
    type = TokenType.Array;
    operands[index].TokenType = type;
    operands[index].Start = state.Start;
   }
   else if (type == TokenType.Dictionary)
   {
    operands[index].TokenType = type;
    operands[index].Start = state.Start;
   }
   else
   {
    operands[index].TokenType = type;
    operands[index].Start = state.StreamStart + startNew;
   }
   // Length runs from the recorded start to the current position, so an array span covers
   // everything from '[' through ']'.
   operands[index].Length = (int)(state.StreamStart + position - operands[index].Start);
   operands[index].Dict = dict;
  }
  /// <summary>
  /// Skips whitespace and % comments, then classifies and consumes one token, setting begin to its
  /// first byte and advancing pPos past it. End is returned when only whitespace or comments
  /// remain. With combinedError set, a character GetTokenTypeForOperator rejects, or a stray ']',
  /// outside any array gives Error.
  /// </summary>
  private TokenType GetNextToken(ref OperatorReadState state, bool combinedError, uint EndData, ref uint pPos, out uint begin)
  {
   char ch;
   do
   {
    ch = GetCharAt(pPos);
    if(!IsWhiteSpace(ch))
    {
     // A comment runs to the next CR or LF; the loop condition then steps past that line-ending
     // character.
     if(ch == '%')
     {
      do
      {
       if(++pPos >= EndData)
       {
        begin = pPos;
        return TokenType.End;
       }
       ch = GetCharAt(pPos);
      } while (ch != '\r' && ch != '\n');
     }
     else
     {
      break;
     }
    }
   }
   while (++pPos < EndData);

   begin = pPos;
   if (pPos >= EndData)
   {
    return TokenType.End;
   }

   TokenType token;
   bool isOp = ContentStream.GetTokenTypeForOperator(ch, out token);
   if (combinedError)
   {
    if (!isOp || token == TokenType.ArrayEnd)
    {
     if (state.Depth <= 0) return TokenType.Error;
    }
   }
   switch (token)
   {
    case TokenType.LiteralString:
     {
      // Counts nested parentheses so that balanced "(a(b)c)" is one token; a backslash skips the
      // next byte, so an escaped ")" neither closes nor nests.
      int paren = 1;
      while (true)
      {
       if (++pPos >= EndData) return TokenType.PrematureEnd;
       ch = GetCharAt(pPos);
       if (ch == ')' && --paren <= 0) break;
       if (ch == '\\')
       {
        if (++pPos >= EndData) return TokenType.PrematureEnd;
        continue;
       }
       if (ch == '(') ++paren;
      }
      ++pPos;
      break;
     }
    case TokenType.HexString:
     {
      if (++pPos >= EndData) return TokenType.PrematureEnd;
      ch = GetCharAt(pPos);
      // A single '<' is a hex string that runs through the next '>'. A second '<' makes the token
      // a dictionary start, of which only the two '<' bytes are consumed here.
      if (ch != '<')
      {
       while (ch != '>')
       {
        if (++pPos >= EndData) return TokenType.PrematureEnd;
        ch = GetCharAt(pPos);
       }
       ++pPos;
       break;
      }
      ++pPos;
      // The start is recorded only at top level, so an outer array keeps its own start while
      // nested structures are scanned.
      if (state.Depth <= 0) state.Start = state.StreamStart + begin;

      token = TokenType.Dictionary;
      break;
     }
    case TokenType.Array:
     {
      ++pPos;
      // Depth counts open brackets; the start of only the outermost array is kept.
      if (state.Depth <= 0) state.Start = state.StreamStart + begin;
      ++state.Depth;
      break;
     }
    case TokenType.ArrayEnd:
     {
      ++pPos;
      --state.Depth;
      break;
     }
    default:
     {
      // Names, numbers and keywords run until the first non-regular character.
      while (++pPos < EndData)
      {
       if (!IsRegular(GetCharAt(pPos))) break;
      }
      break;
     }
   }
   return token;
  }

  internal bool GetOperandInStream(int index, out OperandInStream ops)
  {
   int num;
   if (!GetOperandIndex(index, out num))
   {
    ops = new OperandInStream();
    return false;
   }
   ops = operands[num];
   return true;
  }

  internal bool GetOperandIndex(int index, out int num)
  {
   if (operandCount < index)
   {
    num = 0;
    return false;
   }
   // Maps a backwards operand index to a ring slot. With operandCount 34 and index 1, 34 - 1 = 33
   // is not below 33, so the slot is 0, which is the one written last.
   num = operandCount - index < operands.Length ? operandCount - index : (operandCount - index) - operands.Length;
   return true;
  }

  private bool ReadDouble(int index, out double d)
  {
   int opIndex;
   if (!GetOperandIndex(index, out opIndex) || operands[opIndex].TokenType != TokenType.Number)
   {
    d = 0;
    return false;
   }
   // Invariant culture; a sign, a decimal point and an exponent are accepted, so "-.5" parses
   // while "1,000" fails.
   return double.TryParse(SafeUtils.Marshal_PtrToStringAnsi(GetPtrAt((uint)operands[opIndex].Start), operands[opIndex].Length), System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowExponent, System.Globalization.NumberFormatInfo.InvariantInfo, out d);
  }

  private bool ReadName(int index, out string s)
  {
   int opIndex;
   // A name needs at least two bytes, meaning its leading byte and at least one more.
   if (!GetOperandIndex(index, out opIndex) || operands[opIndex].TokenType != TokenType.Name || operands[opIndex].Length <= 1)
   {
    s = null;
    return false;
   }
   s = DecodeName(SafeUtils.Marshal_PtrToStringAnsi(GetPtrAt((uint)(operands[opIndex].Start + 1)), operands[opIndex].Length - 1));
   return true;
  }

  private bool ReadString(int index, out string s)
  {
   int opIndex;
   if (!GetOperandIndex(index, out opIndex) || operands[opIndex].Length < 2)
   {
    s = null;
    return false;
   }
   if (operands[opIndex].TokenType == TokenType.LiteralString)
   {
    // The span includes both parentheses, so decoding starts one byte in and takes two fewer
    // bytes.
    return ReadString((uint)operands[opIndex].Start + 1, operands[opIndex].Length - 2, out s);
   }
   if (operands[opIndex].TokenType == TokenType.HexString)
   {
    return ReadHexString((uint)operands[opIndex].Start + 1, operands[opIndex].Length - 2, out s);
   }
   s = null;
   return false;
  }

  private bool ReadString(uint startedAt, int length, out string s)
  {
   if (length <= 0)
   {
    s = string.Empty;
    return true;
   }
   uint pos;
   // The decoded text can only be as long as the span or shorter, so length characters are always
   // enough.
   if (chars == null || chars.Length < length) chars = new char[length];
   char ch;
   uint end = startedAt + (uint)length;
   int index = 0;
   for (pos = startedAt; pos < end; pos++)
   {
    ch = GetCharAt(pos);
    // A bare CR or a CRLF pair both become a single LF.
    if (ch == '\r')
    {
     if (pos + 1 < end && GetCharAt(pos + 1) == '\n') pos++;
     ch = '\n';
    }
    else if (ch == '\\')
    {
     if ((++pos) >= end) break;
     ch = GetCharAt(pos);
     switch(ch)
     {
      // A backslash before a line end is a line continuation, and both are dropped.
      case '\n': continue;
      case 'n': ch = '\n'; break;
      case 'r': ch = '\r'; break;
      case 't': ch = '\t'; break;
      case 'b': ch = '\b'; break;
      case 'f': ch = '\f'; break;
      case '(': ch = '('; break;
      case ')': ch = ')'; break;
      case '\\': ch = '\\'; break;
      case '\r':
       {
        if (pos + 1 < end && GetCharAt(pos + 1) == '\n') pos++;
        continue;
       }
      case '0':
      case '1':
      case '2':
      case '3':
      case '4':
      case '5':
      case '6':
      case '7':
       {
        // Takes up to three octal digits: "\053" gives 0*64 + 5*8 + 3 = 43. Fewer digits stop at
        // the first non-octal byte, which is then read as ordinary text.
        int code = ch - '0';
        if (pos + 1 < end)
        {
         ch = GetCharAt(pos + 1);
         if (ch >= '0' && ch <= '7')
         {
          code = ch - '0' + (code << 3);
          pos++;
          if (pos + 1 < end)
          {
           ch = GetCharAt(pos + 1);
           if (ch >= '0' && ch <= '7')
           {
            code = ch - '0' + (code << 3);
            pos++;
           }
          }
         }
        }
        ch = (char)code;
        break;
       }
      // Any other escaped character is dropped together with its backslash.
      default:
       continue;
     }
    }
    chars[index] = ch;
    ++index;
   }
   s = new string(chars, 0, index);
   return true;
  }

  private bool ReadHexString(uint startedAt, int length, out string s)
  {
   if (length <= 0)
   {
    s = string.Empty;
    return true;
   }
   char ch;
   int b, m;
   uint pos;
   bool nibble2;
   int index;
   // Two hex digits make one char, and an odd final digit still yields one, so at most (length +
   // 1) / 2 chars are produced.
   int num = (length + 1) / 2;
   if (chars == null || chars.Length < num) chars = new char[num];
   m = 0;
   nibble2 = false;
   index = 0;
   uint end = startedAt + (uint)length;
   for (pos = startedAt; pos < end; pos++)
   {
    ch = GetCharAt(pos);
    if (ch >= '0' && ch <= '9')
    {
     b = ch - '0';
    }
    else if (ch >= 'A' && ch <= 'F')
    {
     b = (ch - 'A') + 0xA;
    }
    else
    {
     // Whitespace and any other non-hex bytes are skipped without ending the string.
     if (ch < 'a' || ch > 'f') continue;
     b = (ch - 'a') + 0xA;
    }
    nibble2 = !nibble2;
    if (nibble2) m = b << 4;
    else
    {
     chars[index] = (char)(b + m);
     ++index;
    }
   }
   // A trailing lone digit is padded with zero: "4A1" gives 0x4A followed by 0x10.
   if (nibble2)
   {
    chars[index] = (char)m;
    ++index;
   }
   s = new string(chars, 0, index);
   return true;
  }

  /// <summary>
  /// The internal overloads take a span recorded elsewhere and subtract startedAt to turn its Start
  /// into an offset within the current data.
  /// </summary>
  internal bool ReadDouble(long startedAt, ref OperandInStream operand, out double d)
  {
            return double.TryParse(SafeUtils.Marshal_PtrToStringAnsi(GetPtrAt((uint)(operand.Start - startedAt)), operand.Length), System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowExponent, System.Globalization.NumberFormatInfo.InvariantInfo, out d);
  }

  internal bool ReadName(long startedAt, ref OperandInStream operand, out string s)
  {
   // No type or length check is made here, unlike the private ReadName, so the span must already
   // be a name of at least two bytes.
   s = DecodeName(SafeUtils.Marshal_PtrToStringAnsi(GetPtrAt((uint)(operand.Start - startedAt + 1)), operand.Length - 1));
   return true;
  }

  internal bool ReadLiteralString(long startedAt, ref OperandInStream operand, out string s)
  {
   return ReadString((uint)(operand.Start - startedAt) + 1, operand.Length - 2, out s);
  }

  internal bool ReadHexString(long startedAt, ref OperandInStream operand, out string s)
  {
   return ReadHexString((uint)(operand.Start - startedAt) + 1, operand.Length - 2, out s);
  }

  private bool ReadDoubleArray(int index, ref bool end, ref List<double> vec)
  {
   int opIndex;
   if (!GetOperandIndex(index, out opIndex) || operands[opIndex].TokenType != TokenType.Array) return false;
   return ReadDoubleArray(0, ref end, ref operands[opIndex], ref vec);
  }

  internal bool ReadDoubleArray(long startedAt, ref bool end, ref OperandInStream operand, ref List<double> vec)
  {
   double d;
   TokenType token;
   uint begin;
   OperatorReadState state = new OperatorReadState();
   state.Depth = 1;
   uint pos;
   // When end is passed in as true, scanning starts at offset 0 of the current data instead of
   // just after the '['.
   if (end) pos = 0;
   else pos = (uint)(operand.Start - startedAt) + 1;
   // Limits the scan to the operand's span, clamped to the stream length.
   long opEnd = operand.Start + operand.Length - startedAt;
   uint opEnd32 = opEnd <= length ? (uint)opEnd : length;
   while (pos < opEnd32)
   {
    token = GetNextToken(ref state, false, opEnd32, ref pos, out begin);
    switch(token)
    {
     case TokenType.Number:
      {
       // Each number is parsed from its own token bytes with the same invariant rules as
       // ReadDouble; a nested array, string or other token fails the whole read.
       if (!double.TryParse(SafeUtils.Marshal_PtrToStringAnsi(GetPtrAt(begin), (int)(pos - begin)), System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowExponent, System.Globalization.NumberFormatInfo.InvariantInfo, out d)) return false;
       if (vec == null) vec = new List<double>();
       vec.Add(d);
       break;
      }
     case TokenType.ArrayEnd:
      {
       // The closing bracket was found, so end reports that the array is complete.
       end = false;
       return true;
      }
     case TokenType.End:
      {
       // End before a ']' sets end to true.
       end = true;
       return true;
      }
     default:
      return false;
    }
   }
   end = true;
   return true;
  }

  private bool ReadDoubleStringArray(int index, ref bool end, ref List<double> nums, ref List<string> strs)
  {
   int opIndex;
   if (!GetOperandIndex(index, out opIndex) || operands[opIndex].TokenType != TokenType.Array) return false;
   return ReadDoubleStringArray(0, ref end, ref operands[opIndex], ref nums, ref strs);
  }

  internal bool ReadDoubleStringArray(long startedAt, ref bool end, ref OperandInStream operand, ref List<double> nums, ref List<string> strs)
  {
   double num;
   TokenType token;
   uint begin, pos;
   string s;
   OperatorReadState state = new OperatorReadState();
   state.Depth = 1;
   if (end) pos = 0;
   else pos = (uint)(operand.Start - startedAt) + 1;
   long opEnd = operand.Start + operand.Length - startedAt;
   uint opEnd32 = opEnd <= length ? (uint)opEnd : length;
   while (pos < opEnd32)
   {
    token = GetNextToken(ref state, false, opEnd32, ref pos, out begin);
    switch (token)
    {
     case TokenType.Number:
      {
       s = SafeUtils.Marshal_PtrToStringAnsi(GetPtrAt(begin), (int)(pos - begin));
       if (!double.TryParse(s, System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowExponent, System.Globalization.NumberFormatInfo.InvariantInfo, out num)) return false;
       break;
      }
     case TokenType.LiteralString:
      {
       if (pos < begin + 2) return false;
       if (!ReadString(begin + 1, (int)(pos - begin) - 2, out s)) return false;
       if (strs == null) strs = new List<string>();
       strs.Add(s);
       // Each string also adds NaN to nums, so nums follows the array's token order and a NaN
       // shows where each string falls among the numbers.
       num = Double.NaN;
       break;
      }
     case TokenType.HexString:
      {
       if (pos < begin + 2) return false;
       if (!ReadHexString(begin + 1, (int)(pos - begin) - 2, out s)) return false;
       if (strs == null) strs = new List<string>();
       strs.Add(s);
       num = Double.NaN;
       break;
      }
     case TokenType.ArrayEnd:
      {
       end = false;
       return true;
      }
     case TokenType.End:
      {
       end = true;
       return true;
      }
     default:
      return false;
    }
    if (nums == null) nums = new List<double>();
    nums.Add(num);
   }
   end = true;
   return true;
  }

  /// <summary>
  /// Only keywords are looked up by name; End and PrematureEnd both become End, and every other
  /// token type becomes NotAnOperator.
  /// </summary>
  internal static ContentOperator ToContentOperator(string s, TokenType tt)
  {
   switch (tt)
   {
    case TokenType.Keyword:
     {
      return ContentStream.ToContentOperator(s);
     }
    case TokenType.PrematureEnd:
    case TokenType.End:
     {
      return ContentOperator.End;
     }
    case TokenType.Error:
     {
      return ContentOperator.Error;
     }
    default:
     {
      return ContentOperator.NotAnOperator;
     }
   }
  }
 }

 /// <summary>
 /// Snapshot of the cursor used by the DataState property.
 /// </summary>
 [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
 internal struct UnmanagedDataState
 {
  public IntPtr Data;
  public uint Length;
  public uint Position;
  public UnmanagedDataState(IntPtr data, uint length, uint position)
  {
   Data = data;
   Length = length;
   Position = position;
  }
 }
}
namespace WebAlvetor.ABCpdf12.Internal
{
 /// <summary>
 /// RenderDeserialize exception class to handle render specific error.
 /// </summary>
 internal sealed class RenderDeserializeException : Exception
 {
  public RenderDeserializeException(string error)
   : base(error)
  {
  }
 }
}
namespace WebAlvetor.ABCpdf12.Internal
{
 /// <summary>
 /// Base for a drawing with user-space bounds and a default pixel size, rendered through the
 /// abstract Render overload.
 /// </summary>
 internal abstract class RenderDrawing : IDisposable
 {
  private const double MinSquaredScale = 4.930380657631324e-32;
  private const double ScaleEpsilon = 2.220446049250313e-16;

  protected RectD _bounds;  // user space bound of drawing
  protected int _width;     // default width of drawing (unless override)
  protected int _height;    // default height of drawing (unless override)
  protected MatrixD _clipMatrix;
  protected MatrixD _matrix;
  protected MediaImageInputFlags _flags;
  protected bool _flipY;

  public abstract void Dispose();
  public abstract PointD Offset { get; }
  /// <summary>
  /// The Render overloads pass a fixed 96 resolution; width and height of 0 are passed by the
  /// strict overload.
  /// </summary>
  protected abstract RenderImage Render(ProxyObjects.ProxyOptions p, int width, int height, double resolution, bool strict);

  protected RenderDrawing(RectD bounds, int width, int height)
  {
   _bounds = bounds;
   _width = width;
   _height = height;
  }

  public double Width { get { return _bounds.Width; } }
  public double Height { get { return _bounds.Height; } }
  public MatrixD ClipMatrix
  {
   get
   {
    return _clipMatrix;
   }
   set
   {
    _clipMatrix = value;
   }
  }
  public MatrixD Matrix
  {
   get
   {
    return _matrix;
   }
   set
   {
    _matrix = value;
   }
  }
  public bool Transparent
  {
   get
   {
    return (_flags & MediaImageInputFlags.Transparent) != 0;
   }
  }
  public bool Lossless
  {
   get
   {
    return (_flags & MediaImageInputFlags.Lossless) != 0;
   }
  }
  public bool FlipY
  {
   get
   {
    return _flipY;
   }
   set
   {
    _flipY = value;
   }
  }
  public void MakeTransparent()
  {
   _flags |= MediaImageInputFlags.Transparent;
  }
  public RenderImage Render(ProxyObjects.ProxyOptions p, int width, int height)
  {
   return Render(p, width, height, 96, false);
  }
  public RenderImage Render(ProxyObjects.ProxyOptions p, bool strict)
  {
   return Render(p, 0, 0, 96, strict);
  }

  /// <summary>
  /// Returns the matrix that maps the drawing's user space to pixels, sets width and height to the
  /// pixel size, and may replace the clip geometry with its device-space form. It returns null,
  /// leaving width and height unchanged, when there is no clip and _matrix is null, or when _matrix
  /// needs no change: no rotation or skew and, for lossless, exact scales of 1 and ±1 per FlipY, or
  /// otherwise a positive X scale and a Y scale whose sign matches FlipY.
  /// </summary>
  protected MatrixD ApplyMatrices<ProxyFactoryT, PathT>(bool lossless, ref int width, ref int height, ref PathT geom) where ProxyFactoryT : ProxyObjects.IProxyFactory<ProxyFactoryT, PathT>, new()
  {
   MatrixD matrix;
   RectD bounds = new RectD();
   // bounds are the user bounds, or their bounding box after _matrix when one is set.
   if (_matrix == null)
   {
    bounds = _bounds;
   }
   else
   {
    _matrix.GetRectBounds(_bounds, out bounds.X, out bounds.Y, out bounds.Width, out bounds.Height);
   }

   ProxyFactoryT proxies = new ProxyFactoryT();
   if (proxies.HasValue(geom))
   {
    geom = proxies.TransformedGeometry(geom, _clipMatrix);
    proxies.SetFillRule(geom, MediaFillRule.Nonzero);
    MediaIntersectionDetail d = proxies.FillContainsWithDetail(geom, bounds);
    // A clip that the test reports as Empty or FullyContains against the bounds is dropped, so no
    // clipping is applied for it.
    if (d == MediaIntersectionDetail.Empty || d == MediaIntersectionDetail.FullyContains) geom = default(PathT);
   }

   matrix = null;
   if (proxies.HasValue(geom) || _matrix != null && (_matrix.Matrix01 != 0 || _matrix.Matrix10 != 0 || (lossless ? (_matrix.Matrix00 != 1 || _matrix.Matrix11 != (_flipY ? -1 : 1)) : !(_matrix.Matrix00 > 0 && (_flipY ? _matrix.Matrix11 < 0 : _matrix.Matrix11 > 0)))))
   {
    MatrixD m, postMatrix = null;
    matrix = _matrix ?? new MatrixD();

    if (bounds.X != 0 || bounds.Y != 0)
    {
     // Cloning before any change keeps the shared _matrix field unmodified.
     if (matrix == _matrix) matrix = matrix.Clone();
     matrix.PostTranslate(-bounds.X, -bounds.Y);

     if (proxies.HasValue(geom))
     {
      // Maps the clip geometry, already in bounds space, to the same origin and Y direction as the
      // drawing matrix.
      postMatrix = new MatrixD(1, 0, 0, _flipY ? -1 : 1, -bounds.X, _flipY ? bounds.Y + bounds.Height : -bounds.Y);
     }

     bounds.X = 0;
     bounds.Y = 0;
    }

    if (_flipY)
    {
     if (matrix == _matrix) matrix = matrix.Clone();
     // Mirrors Y and shifts by the height, so a y of 0 ends up at the bottom of the output.
     matrix.PostScale(1, -1);
     matrix.PostTranslate(0, bounds.Height);
    }

    double w = bounds.Width, h = bounds.Height;

    if (!lossless)
    {
     double denom1, denom2;

     m = matrix;
     // Squared lengths of the matrix rows, which measure how strongly the transform scales along
     // each axis.
     double ux2 = m.Matrix00 * m.Matrix00 + m.Matrix01 * m.Matrix01;
     double uy2 = m.Matrix10 * m.Matrix10 + m.Matrix11 * m.Matrix11;
     if (ux2 > MinSquaredScale || uy2 > MinSquaredScale)
     {
      // With only one axis of meaningful size, a scale below 1 enlarges the pixel extent: m00 =
      // 0.5 and m01 = 0 give denom1 = 0.5, which doubles w.
      if (!(uy2 > MinSquaredScale))
      {
       denom1 = Math.Sqrt(ux2);
       if (denom1 < 1) w /= denom1;
      }
      else if (!(ux2 > MinSquaredScale))
      {
       denom2 = Math.Sqrt(uy2);
       if (denom2 < 1) h /= denom2;
      }
      else
      {
       denom1 = Math.Sqrt(ux2);
       denom2 = Math.Sqrt(uy2);
       double absM00 = Math.Abs(m.Matrix00);
       double absM01 = Math.Abs(m.Matrix01);
       if (absM00 > ScaleEpsilon || absM01 > ScaleEpsilon)
       {
        // With both axes present, w is scaled by a blend of 1/denom1 and 1/denom2, weighted by the
        // absolute entries of the first row; h below uses the second row.
        w *= (absM00 / denom1 + absM01 / denom2) / (absM00 + absM01);
       }
       absM00 = Math.Abs(m.Matrix10);
       absM01 = Math.Abs(m.Matrix11);
       if (absM00 > ScaleEpsilon || absM01 > ScaleEpsilon)
       {
        h *= (absM00 / denom1 + absM01 / denom2) / (absM00 + absM01);
       }
      }
     }
    }
    // Sizes below 1.5 become 1 pixel, and very large sizes are capped at Int32.MaxValue. Otherwise
    // the size is rounded, with midpoints going to the even number, so 2.5 gives 2.
    width = !(w >= 1.5) ? 1 : w >= 2147483647.5 ? Int32.MaxValue : (int)Math.Round(w);
    height = !(h >= 1.5) ? 1 : h >= 2147483647.5 ? Int32.MaxValue : (int)Math.Round(h);

    // Rounding changes the size slightly, so the matrix is rescaled to fit: bounds width 100.4
    // with width 100 gives scaleX = 100 / 100.4.
    if (width != bounds.Width || height != bounds.Height)
    {
     double scaleX = width / bounds.Width;
     double scaleY = height / bounds.Height;

     if (matrix == _matrix) matrix = matrix.Clone();
     matrix.PostScale(scaleX, scaleY);

     if (proxies.HasValue(geom))
     {
      if (postMatrix == null)
      {
       postMatrix = new MatrixD(scaleX, 0, 0, scaleY, 0, 0);
      }
      else
      {
       postMatrix.PostScale(scaleX, scaleY);
      }
     }
    }

    // The clip receives the same translation, flip and scaling as the drawing, so both stay
    // aligned in pixel space.
    if (postMatrix != null) geom = proxies.TransformedGeometry(geom, postMatrix);
   }
   return matrix;
  }
 }
}
