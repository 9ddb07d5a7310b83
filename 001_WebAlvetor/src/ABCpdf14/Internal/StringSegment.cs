/*
 * Reads a string through an offset and a length without copying it. Constructors and the implicit
 * conversion wrap a whole string. Subsegment and Trim return narrower views over the same buffer,
 * and IndexOf results are counted from the segment's start. Only ToString, and the conversion back
 * to string, allocate a new string. Split hands the segment to StringTokenizer.
 */
using System;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// A part of a string, given by offset and length, read without copying until it is turned
	/// back into a string.
	/// </summary>
	struct StringSegment
	{
		public enum ComparisonType
		{
			Ordinal,
		}

		readonly string _buffer;
		/// <summary>
		/// An index into _buffer itself; the constructors do not check it, so only Subsegment
		/// guards the range.
		/// </summary>
		readonly int _offset;
		public readonly int Length;

		/// <summary>
		/// A null buffer gives an empty segment whose ToString returns null.
		/// </summary>
		public StringSegment(string buffer)
			: this(buffer, 0, buffer == null ? 0 : buffer.Length)
		{
		}

		public StringSegment(string buffer, int offset, int length)
		{
			_buffer = buffer;
			_offset = offset;
			Length = length;
		}

		public static implicit operator StringSegment(string value)
		{
			return new StringSegment(value);
		}

		public static implicit operator string(StringSegment value)
		{
			return value.ToString();
		}

		public override string ToString()
		{
			return _buffer == null ? null : _buffer.Substring(_offset, Length);
		}

		public StringSegment Subsegment(int offset)
		{
			return Subsegment(offset, Length - offset);
		}

		public StringSegment Subsegment(int offset, int length)
		{
			// Bounds are relative to this segment: with Length 10, Subsegment(4, 7) throws because
			// 4 + 7 > 10.
			if (offset < 0 || length < 0 || offset + length > Length)
				throw new ArgumentOutOfRangeException(nameof(offset));
			return new StringSegment(_buffer, _offset + offset, length);
		}

		public int IndexOf(char c)
		{
			return IndexOf(c, 0);
		}

		/// <summary>
		/// The index is relative to the segment; -1 when not found.
		/// </summary>
		public int IndexOf(char c, int start)
		{
			// The empty check keeps a null buffer from being touched. In "a,b;c" with offset 2 and
			// length 3, IndexOf(';') finds buffer index 3 and returns 3 - 2 = 1.
			int index = Length == 0 ? -1 : _buffer.IndexOf(c, _offset + start, Length - start);
			return index < 0 ? -1 : index - _offset;
		}

		public int IndexOfAny(char[] anyOf, int start)
		{
			int index = Length == 0 ? -1 : _buffer.IndexOfAny(anyOf, _offset + start, Length - start);
			return index < 0 ? -1 : index - _offset;
		}

		public StringSegment Trim()
		{
			// Trims inside the segment only; the buffer is not copied.
			int start = 0, end = Length;
			while (start < end && char.IsWhiteSpace(_buffer[_offset + start])) start++;
			while (end > start && char.IsWhiteSpace(_buffer[_offset + end - 1])) end--;
			return new StringSegment(_buffer, _offset + start, end - start);
		}

		public bool EndsWith(string text, ComparisonType comparisonType)
		{
			// The enum has only Ordinal, so the comparison is always ordinal and the argument is
			// not read.
			return text.Length <= Length && string.Compare(_buffer, _offset + Length - text.Length, text, 0, text.Length, StringComparison.Ordinal) == 0;
		}

		public StringTokenizer Split(char[] separators)
		{
			return new StringTokenizer(this, separators);
		}
	}
}
