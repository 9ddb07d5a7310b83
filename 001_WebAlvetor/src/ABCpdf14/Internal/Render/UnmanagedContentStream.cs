/*
 * Tokenizes a PDF-style content stream held in unmanaged memory, gathering operands until an
 * operator keyword is reached. ReadOperator empties the operand ring and then pulls tokens through
 * ReadOperatorToken and ReadToken. Each operand is stored as a token type plus a start offset and
 * length, not as copied text; an array or dictionary is stored as one span. The typed ReadOperand*
 * methods decode those spans on demand, counting positions back from the most recent operand. All
 * readers share the data pointer, length and read position, which DataState or Reset can save and
 * swap, while inline-image reads hand parsing to Page and then skip ahead to the EI marker.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.FlashEngine;
namespace WebAlvetor.ABCpdf14.Internal.Render
{
	internal class UnmanagedContentStream : ContentStream
	{
		/// <summary>
		/// Object handed back by GetCurrentObject; only the constructor that takes data sets it.
		/// </summary>
		private IndirectObject _object;
		/// <summary>
		/// Base pointer of the bytes being tokenized; every read is _data plus an unsigned byte
		/// offset.
		/// </summary>
		private IntPtr _data;
		private uint _length;
		private uint _position;
		/// <summary>
		/// Ring of 33 operand slots, each holding a token type, a start, a length and, for
		/// dictionaries, a DictAtom that the slot owns. Once more than 33 operands arrive, newer
		/// ones overwrite the oldest (see AddOperand).
		/// </summary>
		private OperandInStream[] _operands;
		/// <summary>
		/// Count of operands added since ClearOperands; after the ring wraps it is folded back so
		/// it stays below twice the slot count.
		/// </summary>
		private int _operandCount;
		/// <summary>
		/// Scratch buffer shared by the string decoders; it is replaced only when a longer string
		/// needs more room.
		/// </summary>
		private char[] _charBuffer;
		/// <summary>
		/// Leaves _data zero and _length 0, so data must come from Reset or DataState before any
		/// read.
		/// </summary>
		public UnmanagedContentStream()
		{
			_operands = new OperandInStream[33];
		}
		public UnmanagedContentStream(IndirectObject obj, IntPtr data, uint length)
		{
			_object = obj;
			_data = data;
			_length = length;
			_operands = new OperandInStream[33];
		}
		public override long Length
		{
			get
			{
				return _length;
			}
		}
		public override long Position
		{
			get
			{
				return _position;
			}
		}
		/// <summary>
		/// Capped at the slot count because _operandCount runs past it once the ring wraps.
		/// </summary>
		public override int OperandCount
		{
			get
			{
				return Math.Min(_operands.Length, _operandCount);
			}
		}
		/// <summary>
		/// Snapshot and restore of pointer, length and position, so a caller can point the reader
		/// at other bytes and later return to the same spot; setting it does not touch the
		/// operands.
		/// </summary>
		public UnmanagedDataState DataState
		{
			get
			{
				return new UnmanagedDataState(_data, _length, _position);
			}
			set
			{
				_data = value.Data;
				_length = value.Length;
				_position = value.Position;
			}
		}
		public IntPtr Current
		{
			get
			{
				return GetPtrAt(_position);
			}
		}
		public char CurrentChar
		{
			get
			{
				return GetCharAt(_position);
			}
		}
		/// <summary>
		/// No range check is made here.
		/// </summary>
		public IntPtr GetPtrAt(uint position)
		{
			return StaticMath.Offset(_data, position);
		}
		/// <summary>
		/// Reads a single byte and widens it to char, so each byte maps to U+0000..U+00FF with no
		/// text encoding applied.
		/// </summary>
		public char GetCharAt(uint position)
		{
			return (char)SafeUtils.Marshal_ReadByte(GetPtrAt(position));
		}
		public void ResetPosition(uint v)
		{
			_position = v;
		}
		public void Reset(IntPtr data, uint length, uint position)
		{
			_data = data;
			_length = length;
			_position = position;
		}
		public override void SeekToBegin()
		{
			_position = 0;
		}
		public override IndirectObject GetCurrentObject(out long outPos, out long outLength)
		{
			outPos = _position;
			outLength = _length;
			return _object;
		}
		/// <summary>
		/// Called just after ReadToken has consumed "&lt;&lt;", so it backs up two bytes to give
		/// Page the dictionary from its opening delimiter. A null result means success, and
		/// _position then moves to the end offset Page reports, clamped to _length. A non-null
		/// result is an error message, and the position stays after "&lt;&lt;".
		/// </summary>
		private string ReadDictionaryAtom(Page page, out DictAtom outV)
		{
			uint dictPosition = _position - 2u;
			string text = page.ReadDictAtom(_validator, _data, _length, ref dictPosition, out outV);
			if (text == null)
			{
				_position = Math.Min(dictPosition, _length);
			}
			return text;
		}
		/// <summary>
		/// Page parses the inline image from the current position, and on success the position
		/// takes Page's end offset. In either case SeekToEI then moves past the next standalone EI,
		/// so tokenizing resumes after the image.
		/// </summary>
		public override string ReadPixMapOnBI(Page page, bool skipOnly, out PixMap outPixMap)
		{
			uint position = _position;
			string text = page.ReadPixMapOnProcessBI(_validator, passEI: false, skipOnly, _data, _length, ref position, out outPixMap);
			if (text == null)
			{
				_position = Math.Min(position, _length);
			}
			SeekToEI();
			return text;
		}
		/// <summary>
		/// Same flow as ReadPixMapOnBI, but only the image dictionary is returned.
		/// </summary>
		public override string ReadDictOnBI(Page page, out DictAtom outDict)
		{
			uint position = _position;
			string text = page.ReadDictOnProcessBI(_validator, passEI: false, _data, _length, ref position, out outDict);
			if (text == null)
			{
				_position = Math.Min(position, _length);
			}
			SeekToEI();
			return text;
		}
		/// <summary>
		/// Operands are addressed from the end: 1 is the last operand before the operator, 2 the
		/// one before it, and so on.
		/// </summary>
		public override bool ReadOperandDouble(out double outV)
		{
			return ReadNumberOperand(1, out outV);
		}
		/// <summary>
		/// Reads the last two operands in stream order; for "10 20 m", outV0 = 10 and outV1 = 20.
		/// Any earlier operands are ignored.
		/// </summary>
		public override bool ReadOperandDouble(out double outV0, out double outV1)
		{
			if (!ReadNumberOperand(2, out outV0))
			{
				outV1 = 0.0;
				return false;
			}
			return ReadNumberOperand(1, out outV1);
		}
		public override bool ReadOperandDouble(out double outV0, out double outV1, out double outV2)
		{
			if (!ReadNumberOperand(3, out outV0))
			{
				outV1 = 0.0;
				outV2 = 0.0;
				return false;
			}
			return ReadOperandDouble(out outV1, out outV2);
		}
		public override bool ReadOperandDouble(out double outV0, out double outV1, out double outV2, out double outV3)
		{
			if (!ReadNumberOperand(4, out outV0))
			{
				outV1 = 0.0;
				outV2 = 0.0;
				outV3 = 0.0;
				return false;
			}
			return ReadOperandDouble(out outV1, out outV2, out outV3);
		}
		/// <summary>
		/// outV1 is assigned first because the short-circuit can skip ReadNumberOperand(5).
		/// Positions 6 down to 1 are read, so "1 0 0 1 50 60 cm" gives outV0 = 1 through outV5 =
		/// 60.
		/// </summary>
		public override bool ReadOperandDouble(out double outV0, out double outV1, out double outV2, out double outV3, out double outV4, out double outV5)
		{
			outV1 = 0.0;
			if (!ReadNumberOperand(6, out outV0) || !ReadNumberOperand(5, out outV1))
			{
				outV2 = 0.0;
				outV3 = 0.0;
				outV4 = 0.0;
				outV5 = 0.0;
				return false;
			}
			return ReadOperandDouble(out outV2, out outV3, out outV4, out outV5);
		}
		/// <summary>
		/// Reads every held operand as a number, oldest first; with three operands, positions 3, 2
		/// and 1 fill outV[0..2]. No operands gives null and true. The caller's array is reused
		/// only when its length already matches, and a non-number returns false with later entries
		/// left as they were.
		/// </summary>
		public override bool ReadOperandDouble(ref double[] outV)
		{
			int available = Math.Min(_operands.Length, _operandCount);
			int count = Math.Max(0, available);
			if (count == 0)
			{
				outV = null;
				return true;
			}
			if (outV == null || outV.Length != count)
			{
				outV = new double[count];
			}
			for (int i = 0; i < count; i++)
			{
				if (!ReadNumberOperand(available - i, out outV[i]))
				{
					return false;
				}
			}
			return true;
		}
		/// <summary>
		/// Expects an array of numbers followed by one number, as in "[3 2] 0". An array still open
		/// at the end of its stored span (continued) counts as failure, and an empty array leaves
		/// outV0 null.
		/// </summary>
		public override bool ReadOperandDoubleArray(out double[] outV0, out double outV1)
		{
			outV0 = null;
			if (!ReadNumberOperand(1, out outV1))
			{
				return false;
			}
			bool continued = false;
			List<double> outV = null;
			if (!ReadDoubleArrayOperand(ref continued, 2, ref outV) || continued)
			{
				return false;
			}
			if (outV != null)
			{
				outV0 = outV.ToArray();
			}
			return true;
		}
		public override bool ReadOperandName(out string outV)
		{
			return ReadNameOperand(1, out outV);
		}
		public override bool ReadOperandNameDouble(out string outV0, out double outV1)
		{
			if (!ReadNameOperand(2, out outV0))
			{
				outV1 = 0.0;
				return false;
			}
			return ReadNumberOperand(1, out outV1);
		}
		/// <summary>
		/// If the last operand is a name, it is returned and left out of the numbers. For "0.2 0.4
		/// /P1", available is 3 and count is 2, so positions 3 and 2 are read. Otherwise outV1 is
		/// null and every operand must be a number.
		/// </summary>
		public override bool ReadOperandDoubleOptionalName(ref double[] outV0, out string outV1)
		{
			int available = Math.Min(_operands.Length, _operandCount);
			int numberCount = ((!ReadNameOperand(1, out outV1)) ? available : (available - 1));
			int count = Math.Max(0, numberCount);
			if (outV0 == null || outV0.Length != count)
			{
				outV0 = new double[count];
			}
			for (int i = 0; i < count; i++)
			{
				if (!ReadNumberOperand(available - i, out outV0[i]))
				{
					return false;
				}
			}
			return true;
		}
		/// <summary>
		/// The second-to-last operand must be a name. The last may be a name, with its leading
		/// slash dropped and decoded, or a dictionary whose parsed DictAtom is handed out; that
		/// DictAtom stays owned by the slot and is disposed by the next ClearOperands.
		/// </summary>
		public override bool ReadOperandNameNameOrDict(out string outV0, out string outV1, out DictAtom outV1Dict)
		{
			outV1 = null;
			outV1Dict = null;
			if (!ReadNameOperand(2, out outV0))
			{
				return false;
			}
			if (!GetOperandIndex(1, out var index))
			{
				return false;
			}
			switch (_operands[index].TokenType)
			{
			case TokenType.Name:
				if (_operands[index].Length <= 1)
				{
					return false;
				}
				outV1 = ContentStream.DecodeName(SafeUtils.Marshal_PtrToStringAnsi(GetPtrAt((uint)(_operands[index].Start + 1)), _operands[index].Length - 1));
				break;
			case TokenType.Dictionary:
				outV1Dict = _operands[index].Dict;
				if (outV1Dict == null)
				{
					return false;
				}
				break;
			default:
				return false;
			}
			return true;
		}
		public override bool ReadOperandString(out string outV)
		{
			return ReadStringOperand(1, out outV);
		}
		/// <summary>
		/// Two numbers followed by a string, as in "5 10 (text)".
		/// </summary>
		public override bool ReadOperandDoubleString(out double outV0, out double outV1, out string outV2)
		{
			outV1 = 0.0;
			if (!ReadNumberOperand(3, out outV0) || !ReadNumberOperand(2, out outV1))
			{
				outV2 = null;
				return false;
			}
			return ReadStringOperand(1, out outV2);
		}
		/// <summary>
		/// A single array operand mixing numbers and strings; see ReadDoubleStringArray for how the
		/// two lists line up.
		/// </summary>
		public override bool ReadOperandDoubleStringArray(out List<double> outList, out List<string> outStringList)
		{
			outList = null;
			outStringList = null;
			bool continued = false;
			if (!ReadDoubleStringArrayOperand(ref continued, 1, ref outList, ref outStringList) || continued)
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// Each slot owns the DictAtom parsed for it, so those are disposed before the count drops
		/// to zero.
		/// </summary>
		public void ClearOperands()
		{
			int count = Math.Min(_operands.Length, _operandCount);
			for (int i = 0; i < count; i++)
			{
				if (_operands[i].Dict != null)
				{
					_operands[i].Dict.Dispose();
					_operands[i].Dict = null;
				}
			}
			_operandCount = 0;
		}
		/// <summary>
		/// Finds the end of inline image data by scanning for "EI" as a whole token: it must follow
		/// a consumed delimiter and be followed by a non-regular byte or the end of data. Every
		/// other run of bytes is skipped together with the delimiter that ends it. On success the
		/// position sits just after "EI", and false means the data ran out. For "xyz EI Q", it
		/// skips "xyz ", matches "EI", sees ' ' and stops there.
		/// </summary>
		public bool SeekToEI()
		{
			while (_position < _length)
			{
				char currentChar = GetCharAt(_position);
				if (currentChar != 'E')
				{
					_position++;
					while (ContentStream.IsRegular(currentChar))
					{
						if (_position >= _length)
						{
							return false;
						}
						currentChar = GetCharAt(_position);
						_position++;
					}
					continue;
				}
				// A lone 'E' at the very end cannot begin EI.
				if (_position + 1 >= _length)
				{
					break;
				}
				currentChar = GetCharAt(_position + 1);
				_position += 2u;
				// An 'E' followed by anything else starts some other word, which is skipped.
				if (currentChar != 'I')
				{
					while (ContentStream.IsRegular(currentChar))
					{
						if (_position >= _length)
						{
							return false;
						}
						currentChar = GetCharAt(_position);
						_position++;
					}
					continue;
				}
				if (_position >= _length)
				{
					return true;
				}
				currentChar = GetCharAt(_position);
				// "EI" followed by a regular byte, as in "EIx", is part of a longer word, so the
				// word is skipped and scanning goes on.
				if (!ContentStream.IsRegular(currentChar))
				{
					return true;
				}
				_position++;
				do
				{
					if (_position >= _length)
					{
						return false;
					}
					currentChar = GetCharAt(_position);
					_position++;
				}
				while (ContentStream.IsRegular(currentChar));
			}
			return false;
		}
		/// <summary>
		/// Each call starts with an empty operand ring. Tokens are read until one maps to a known
		/// operator, End or Error. Keywords that map to Unknown or NotAnOperator are kept as
		/// operands instead, and CheckError sees every result before it is tested.
		/// </summary>
		public override ContentOperator ReadOperator(Page page, out string outOp)
		{
			ClearOperands();
			OperatorReadState state = default(OperatorReadState);
			while (true)
			{
				TokenType tokenType = ReadOperatorToken(page, out outOp, ref state, out var outStart);
				ContentOperator contentOperator = ToContentOperator(outOp, tokenType);
				CheckError(contentOperator, outOp);
				if (contentOperator != ContentOperator.Unknown && contentOperator != ContentOperator.NotAnOperator)
				{
					return contentOperator;
				}
				AddOperand(tokenType, ref state, outStart, null);
			}
		}
		/// <summary>
		/// Tokens inside an array (Depth &gt; 0) are only scanned; the whole array becomes one
		/// operand when its closing bracket brings Depth back to 0. At depth 0, keywords of at most
		/// three bytes are returned as operator candidates, and longer ones such as true become
		/// operands. Returns End when the data runs out.
		/// </summary>
		public TokenType ReadOperatorToken(Page page, out string outOp, ref OperatorReadState state, out uint outStart)
		{
			while (_position < _length)
			{
				DictAtom outV = null;
				TokenType tokenType = ReadToken(ref state, isOperatorLevel: true, _length, ref _position, out outStart);
				switch (tokenType)
				{
				case TokenType.End:
				case TokenType.PrematureEnd:
					outOp = null;
					return tokenType;
				case TokenType.Keyword:
					if (state.Depth <= 0 && _position - outStart <= 3)
					{
						outOp = SafeUtils.Marshal_PtrToStringAnsi(GetPtrAt(outStart), (int)(_position - outStart));
						return tokenType;
					}
					break;
				case TokenType.Dictionary:
					// Page parses the whole dictionary. At top level its DictAtom is stored with
					// the operand; inside an array it is disposed, because only the array span is
					// kept.
					outOp = ReadDictionaryAtom(page, out outV);
					if (outOp != null)
					{
						return TokenType.Error;
					}
					if (outV == null)
					{
						// Page reported no error but produced no dictionary, so a fixed message is
						// returned as an error.
						outOp = am.bkj(1512586334);
						return TokenType.Error;
					}
					if (state.Depth > 0)
					{
						outV.Dispose();
					}
					break;
				case TokenType.Error:
					// The error text is the raw data from the current position onward, at most 32
					// bytes.
					outOp = SafeUtils.Marshal_PtrToStringAnsi(Current, (int)((_length - _position > 32) ? 32 : (_length - _position)));
					return tokenType;
				}
				if (state.Depth <= 0)
				{
					AddOperand(tokenType, ref state, outStart, outV);
				}
			}
			outStart = _length;
			outOp = null;
			return TokenType.End;
		}
		/// <summary>
		/// Fills the next ring slot. After 33 operands the index wraps, so the 34th goes to slot 0
		/// and the 35th to slot 1. _operandCount drops back by 33 when it reaches 66, so count
		/// minus 33 stays a valid slot. Arrays and dictionaries start at state.Start, which was
		/// recorded at the opening bracket, so the operand covers the whole composite; other tokens
		/// start at their own offset.
		/// </summary>
		public void AddOperand(TokenType tokenType, ref OperatorReadState state, uint start, DictAtom dict)
		{
			int index;
			if (_operandCount < _operands.Length)
			{
				index = _operandCount;
				_operandCount++;
			}
			else
			{
				index = _operandCount - _operands.Length;
				if (++_operandCount >= 2 * _operands.Length)
				{
					_operandCount -= _operands.Length;
				}
			}
			long operandStart;
			switch (tokenType)
			{
			case TokenType.ArrayEnd:
				operandStart = state.Start;
				tokenType = TokenType.Array;
				break;
			case TokenType.Dictionary:
				operandStart = state.Start;
				break;
			default:
				operandStart = state.StreamStart + start;
				break;
			}
			_operands[index].TokenType = tokenType;
			_operands[index].Start = operandStart;
			// Both ends are shifted by StreamStart, so a number at local offset 10 ending at 13
			// has length 3 whatever StreamStart is.
			_operands[index].Length = (int)(state.StreamStart + (long)_position - operandStart);
			_operands[index].Dict = dict;
		}
		/// <summary>
		/// Skips whitespace and % comments up to the next CR or LF, then scans one token, leaving
		/// pos just past it and tokenStart at its first byte. Returns End if the data runs out
		/// first. At operator level outside arrays, a byte that GetTokenTypeForOperator rejects, or
		/// a stray ']', yields Error. "&lt;&lt;" yields Dictionary with only its two bytes
		/// consumed, and arrays update state.Depth and, at the outer level, state.Start.
		/// </summary>
		private TokenType ReadToken(ref OperatorReadState state, bool isOperatorLevel, uint dataLength, ref uint pos, out uint tokenStart)
		{
			char currentChar;
			while (true)
			{
				currentChar = GetCharAt(pos);
				if (!ContentStream.IsWhiteSpace(currentChar))
				{
					if (currentChar != '%')
					{
						break;
					}
					do
					{
						if (++pos >= dataLength)
						{
							tokenStart = pos;
							return TokenType.End;
						}
						currentChar = GetCharAt(pos);
					}
					while (currentChar != '\r' && currentChar != '\n');
				}
				if (++pos >= dataLength)
				{
					tokenStart = pos;
					return TokenType.End;
				}
			}
			tokenStart = pos;
			bool isOperatorToken = ContentStream.GetTokenTypeForOperator(currentChar, out var tokenType);
			if (isOperatorLevel && (!isOperatorToken || tokenType == TokenType.ArrayEnd) && state.Depth <= 0)
			{
				return TokenType.Error;
			}
			switch (tokenType)
			{
			// Parentheses nest, so "(a(b)c)" ends at the last ')', and a backslash skips the next
			// byte, so "\)" does not close the string. Running off the end gives PrematureEnd.
			case TokenType.LiteralString:
			{
				int nesting = 1;
				while (true)
				{
					if (++pos >= dataLength)
					{
						return TokenType.PrematureEnd;
					}
					currentChar = GetCharAt(pos);
					if (currentChar == ')' && --nesting <= 0)
					{
						break;
					}
					if (currentChar == '\\')
					{
						if (++pos < dataLength)
						{
							continue;
						}
						return TokenType.PrematureEnd;
					}
					if (currentChar == '(')
					{
						nesting++;
					}
				}
				pos++;
				break;
			}
			// '<' followed by '<' opens a dictionary; otherwise everything up to '>' is the body
			// of a hex string.
			case TokenType.HexString:
				if (++pos >= dataLength)
				{
					return TokenType.PrematureEnd;
				}
				currentChar = GetCharAt(pos);
				if (currentChar == '<')
				{
					pos++;
					if (state.Depth <= 0)
					{
						state.Start = state.StreamStart + tokenStart;
					}
					return TokenType.Dictionary;
				}
				while (currentChar != '>')
				{
					if (++pos >= dataLength)
					{
						return TokenType.PrematureEnd;
					}
					currentChar = GetCharAt(pos);
				}
				pos++;
				break;
			case TokenType.Array:
				pos++;
				if (state.Depth <= 0)
				{
					state.Start = state.StreamStart + tokenStart;
				}
				state.Depth++;
				break;
			case TokenType.ArrayEnd:
				pos++;
				state.Depth--;
				break;
			// Numbers, names and keywords: the run of regular bytes after the first byte.
			default:
				while (++pos < dataLength)
				{
					if (!ContentStream.IsRegular(GetCharAt(pos)))
					{
						break;
					}
				}
				break;
			}
			return tokenType;
		}
		internal bool GetOperandInStream(int i, out OperandInStream outV)
		{
			if (!GetOperandIndex(i, out var index))
			{
				outV = default(OperandInStream);
				return false;
			}
			outV = _operands[index];
			return true;
		}
		/// <summary>
		/// Maps a position counted from the end (1 = most recent) to a ring slot; with 5 operands,
		/// i = 1 gives slot 4. After a wrap, with _operandCount at 35, i = 1 gives 34, which is at
		/// least 33, so slot 1, where the 35th operand was written. Fails when fewer than i
		/// operands have been added since the last clear.
		/// </summary>
		internal bool GetOperandIndex(int i, out int outV)
		{
			if (_operandCount < i)
			{
				outV = 0;
				return false;
			}
			outV = ((_operandCount - i >= _operands.Length) ? (_operandCount - i - _operands.Length) : (_operandCount - i));
			return true;
		}
		/// <summary>
		/// Only Number operands qualify. They are parsed with the invariant culture allowing just a
		/// sign, a decimal point and an exponent, so "-.5" and "1e3" parse but "1,5" does not.
		/// </summary>
		private bool ReadNumberOperand(int pos, out double outV)
		{
			if (!GetOperandIndex(pos, out var index) || _operands[index].TokenType != TokenType.Number)
			{
				outV = 0.0;
				return false;
			}
			return double.TryParse(SafeUtils.Marshal_PtrToStringAnsi(GetPtrAt((uint)_operands[index].Start), _operands[index].Length), NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, NumberFormatInfo.InvariantInfo, out outV);
		}
		/// <summary>
		/// A name needs at least one byte after the '/', and the slash is dropped before
		/// DecodeName.
		/// </summary>
		private bool ReadNameOperand(int pos, out string outV)
		{
			if (!GetOperandIndex(pos, out var index) || _operands[index].TokenType != TokenType.Name || _operands[index].Length <= 1)
			{
				outV = null;
				return false;
			}
			outV = ContentStream.DecodeName(SafeUtils.Marshal_PtrToStringAnsi(GetPtrAt((uint)(_operands[index].Start + 1)), _operands[index].Length - 1));
			return true;
		}
		/// <summary>
		/// The first and last bytes are the delimiters, ( ) or &lt; &gt;, and are stripped before
		/// decoding; an operand shorter than two bytes fails.
		/// </summary>
		private bool ReadStringOperand(int pos, out string outV)
		{
			if (!GetOperandIndex(pos, out var index) || _operands[index].Length < 2)
			{
				outV = null;
				return false;
			}
			if (_operands[index].TokenType == TokenType.LiteralString)
			{
				return DecodeLiteralString((uint)(_operands[index].Start + 1), _operands[index].Length - 2, out outV);
			}
			if (_operands[index].TokenType == TokenType.HexString)
			{
				return DecodeHexString((uint)(_operands[index].Start + 1), _operands[index].Length - 2, out outV);
			}
			outV = null;
			return false;
		}
		/// <summary>
		/// A bare CR or a CR LF becomes LF, and a backslash followed by a line end is removed as a
		/// continuation. \n \r \t \b \f \( \) \\ map to their characters, and one to three octal
		/// digits form one char, so \101 gives 65 ('A'). A backslash before any other byte drops
		/// both, and a lone backslash at the end ends the string. The output is never longer than
		/// the input, so length chars of buffer suffice.
		/// </summary>
		private bool DecodeLiteralString(uint pos, int length, out string outV)
		{
			if (length <= 0)
			{
				outV = string.Empty;
				return true;
			}
			if (_charBuffer == null || _charBuffer.Length < length)
			{
				_charBuffer = new char[length];
			}
			int count = 0;
			uint index = pos;
			for (uint end = pos + (uint)length; index < end; index++)
			{
				char charAt = GetCharAt(index);
				if (charAt == '\r')
				{
					if (index + 1 < end && GetCharAt(index + 1) == '\n')
					{
						index++;
					}
					charAt = '\n';
				}
				else if (charAt == '\\')
				{
					if (++index >= end)
					{
						break;
					}
					charAt = GetCharAt(index);
					switch (charAt)
					{
					case '\n':
						continue;
					case 'n':
						charAt = '\n';
						break;
					case 'r':
						charAt = '\r';
						break;
					case 't':
						charAt = '\t';
						break;
					case 'b':
						charAt = '\b';
						break;
					case 'f':
						charAt = '\f';
						break;
					case '(':
						charAt = '(';
						break;
					case ')':
						charAt = ')';
						break;
					case '\\':
						charAt = '\\';
						break;
					case '\r':
						if (index + 1 < end && GetCharAt(index + 1) == '\n')
						{
							index++;
						}
						continue;
					case '0':
					case '1':
					case '2':
					case '3':
					case '4':
					case '5':
					case '6':
					case '7':
					{
						int octal = charAt - 48;
						if (index + 1 < end)
						{
							charAt = GetCharAt(index + 1);
							if (charAt >= '0' && charAt <= '7')
							{
								octal = charAt - 48 + 8 * octal;
								index++;
								if (index + 1 < end)
								{
									charAt = GetCharAt(index + 1);
									if (charAt >= '0' && charAt <= '7')
									{
										octal = charAt - 48 + 8 * octal;
										index++;
									}
								}
							}
						}
						charAt = (char)octal;
						break;
					}
					default:
						continue;
					}
				}
				_charBuffer[count] = charAt;
				count++;
			}
			outV = new string(_charBuffer, 0, count);
			return true;
		}
		/// <summary>
		/// Hex digits in either case are paired into chars, and any other byte, such as whitespace,
		/// is skipped. An odd final digit is taken as the high nibble, so "4A6" gives 0x4A and then
		/// 0x60. The buffer needs at most (length + 1) / 2 chars.
		/// </summary>
		private bool DecodeHexString(uint pos, int length, out string outV)
		{
			if (length <= 0)
			{
				outV = string.Empty;
				return true;
			}
			int size = (length + 1) / 2;
			if (_charBuffer == null || _charBuffer.Length < size)
			{
				_charBuffer = new char[size];
			}
			int high = 0;
			bool pendingHigh = false;
			int count = 0;
			uint index = pos;
			for (uint end = pos + (uint)length; index < end; index++)
			{
				char charAt = GetCharAt(index);
				int nibble;
				if (charAt >= '0' && charAt <= '9')
				{
					nibble = charAt - 48;
				}
				else if (charAt >= 'A' && charAt <= 'F')
				{
					nibble = charAt - 55;
				}
				else
				{
					if (charAt < 'a' || charAt > 'f')
					{
						continue;
					}
					nibble = charAt - 87;
				}
				// Flips on each digit; true means this digit is the high half waiting for its
				// partner.
				pendingHigh = !pendingHigh;
				if (pendingHigh)
				{
					high = 16 * nibble;
					continue;
				}
				_charBuffer[count] = (char)(nibble + high);
				count++;
			}
			if (pendingHigh)
			{
				_charBuffer[count] = (char)high;
				count++;
			}
			outV = new string(_charBuffer, 0, count);
			return true;
		}
		/// <summary>
		/// These helpers take streamStart because operand Start values include state.StreamStart,
		/// and subtracting it gives the offset within the current data.
		/// </summary>
		internal bool ReadDouble(long streamStart, ref OperandInStream operand, out double outV)
		{
			return double.TryParse(SafeUtils.Marshal_PtrToStringAnsi(GetPtrAt((uint)(operand.Start - streamStart)), operand.Length), NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, NumberFormatInfo.InvariantInfo, out outV);
		}
		internal bool ReadName(long streamStart, ref OperandInStream operand, out string outV)
		{
			outV = ContentStream.DecodeName(SafeUtils.Marshal_PtrToStringAnsi(GetPtrAt((uint)(operand.Start - streamStart + 1)), operand.Length - 1));
			return true;
		}
		internal bool ReadLiteralString(long streamStart, ref OperandInStream operand, out string outV)
		{
			return DecodeLiteralString((uint)(operand.Start - streamStart) + 1u, operand.Length - 2, out outV);
		}
		internal bool ReadHexString(long streamStart, ref OperandInStream operand, out string outV)
		{
			return DecodeHexString((uint)(operand.Start - streamStart) + 1u, operand.Length - 2, out outV);
		}
		private bool ReadDoubleArrayOperand(ref bool continued, int pos, ref List<double> outList)
		{
			if (!GetOperandIndex(pos, out var index) || _operands[index].TokenType != TokenType.Array)
			{
				return false;
			}
			return ReadDoubleArray(0L, ref continued, ref _operands[index], ref outList);
		}
		/// <summary>
		/// Reads numbers from an array operand until ']'. It normally starts just past '['; when
		/// continued is already set, it starts at offset 0 of the current data instead. The end is
		/// clamped to _length, and Depth starts at 1 so ']' is accepted. Running out of data
		/// without ']' returns true with continued set, any non-number fails, and outV is created
		/// on first use.
		/// </summary>
		internal bool ReadDoubleArray(long streamStart, ref bool continued, ref OperandInStream operand, ref List<double> outV)
		{
			uint pos;
			if (continued)
			{
				pos = 0u;
			}
			else
			{
				pos = (uint)(operand.Start - streamStart) + 1u;
			}
			long operandEnd = operand.Start + operand.Length - streamStart;
			uint end = ((operandEnd <= _length) ? ((uint)operandEnd) : _length);
			OperatorReadState state = default(OperatorReadState);
			state.Depth = 1;
			OperatorReadState readState = state;
			while (pos < end)
			{
				TokenType tokenType = ReadToken(ref readState, isOperatorLevel: false, end, ref pos, out var tokenStart);
				if (tokenType != TokenType.Number)
				{
					if (tokenType == TokenType.ArrayEnd)
					{
						continued = false;
						return true;
					}
					if (tokenType == TokenType.End)
					{
						break;
					}
					return false;
				}
				if (!double.TryParse(SafeUtils.Marshal_PtrToStringAnsi(GetPtrAt(tokenStart), (int)(pos - tokenStart)), NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, NumberFormatInfo.InvariantInfo, out var result))
				{
					return false;
				}
				if (outV == null)
				{
					outV = new List<double>();
				}
				outV.Add(result);
			}
			continued = true;
			return true;
		}
		private bool ReadDoubleStringArrayOperand(ref bool continued, int pos, ref List<double> outList, ref List<string> outStringList)
		{
			if (!GetOperandIndex(pos, out var index) || _operands[index].TokenType != TokenType.Array)
			{
				return false;
			}
			return ReadDoubleStringArray(0L, ref continued, ref _operands[index], ref outList, ref outStringList);
		}
		/// <summary>
		/// Scans like ReadDoubleArray but also accepts strings. Each decoded string goes to
		/// outStringList and a NaN goes into outList at that spot, so the order of numbers and
		/// strings can be rebuilt. "[(A) -120 (B)]" gives outList [NaN, -120, NaN] and strings
		/// ["A", "B"].
		/// </summary>
		internal bool ReadDoubleStringArray(long streamStart, ref bool continued, ref OperandInStream operand, ref List<double> outList, ref List<string> outStringList)
		{
			uint pos;
			if (continued)
			{
				pos = 0u;
			}
			else
			{
				pos = (uint)(operand.Start - streamStart) + 1u;
			}
			long operandEnd = operand.Start + operand.Length - streamStart;
			uint end = ((operandEnd <= _length) ? ((uint)operandEnd) : _length);
			OperatorReadState state = default(OperatorReadState);
			state.Depth = 1;
			OperatorReadState readState = state;
			while (pos < end)
			{
				TokenType tokenType = ReadToken(ref readState, isOperatorLevel: false, end, ref pos, out var tokenStart);
				double value;
				switch (tokenType)
				{
				case TokenType.Number:
				{
					string text = SafeUtils.Marshal_PtrToStringAnsi(GetPtrAt(tokenStart), (int)(pos - tokenStart));
					if (double.TryParse(text, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, NumberFormatInfo.InvariantInfo, out value))
					{
						break;
					}
					return false;
				}
				case TokenType.LiteralString:
				{
					if (pos < tokenStart + 2 || !DecodeLiteralString(tokenStart + 1, (int)(pos - tokenStart) - 2, out var text))
					{
						return false;
					}
					if (outStringList == null)
					{
						outStringList = new List<string>();
					}
					outStringList.Add(text);
					value = double.NaN;
					break;
				}
				case TokenType.HexString:
				{
					if (pos < tokenStart + 2 || !DecodeHexString(tokenStart + 1, (int)(pos - tokenStart) - 2, out var text))
					{
						return false;
					}
					if (outStringList == null)
					{
						outStringList = new List<string>();
					}
					outStringList.Add(text);
					value = double.NaN;
					break;
				}
				case TokenType.ArrayEnd:
					continued = false;
					return true;
				// ReadToken reports End when the data runs out mid-array; this still counts as
				// success, with continued set.
				case TokenType.End:
					continued = true;
					return true;
				default:
					return false;
				}
				if (outList == null)
				{
					outList = new List<double>();
				}
				outList.Add(value);
			}
			continued = true;
			return true;
		}
		/// <summary>
		/// Keywords are looked up by their text, both End kinds become End, errors become Error,
		/// and every other token is an operand.
		/// </summary>
		internal static ContentOperator ToContentOperator(string opStr, TokenType tokenType)
		{
			switch (tokenType)
			{
			case TokenType.Keyword:
				return ContentStream.ToContentOperator(opStr);
			case TokenType.PrematureEnd:
			case TokenType.End:
				return ContentOperator.End;
			case TokenType.Error:
				return ContentOperator.Error;
			default:
				return ContentOperator.NotAnOperator;
			}
		}
	}
}
