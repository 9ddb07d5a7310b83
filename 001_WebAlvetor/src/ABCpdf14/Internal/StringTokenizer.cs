/*
 * Splits a string segment at any of the separator characters and yields the pieces lazily,
 * starting again from the beginning each time the sequence is enumerated.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Internal
{
    struct StringTokenizer : IEnumerable<StringSegment>
	{
		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		readonly StringSegment _value;
		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		readonly char[] _separators;

		public StringTokenizer(StringSegment value, char[] separators)
		{
			_value = value;
			_separators = separators;
		}

		public StringTokenizer(string value, char[] separators)
			: this(new StringSegment(value), separators)
		{
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// "a,,b" yields a, an empty piece and b. A leading separator yields an empty first piece,
		/// but a trailing one yields none, because the loop stops once currentIndex reaches the
		/// length. An empty value yields nothing.
		/// </summary>
		public IEnumerator<StringSegment> GetEnumerator()
		{
            for (int currentIndex = 0; currentIndex < _value.Length;)
			{
				int sepStart = currentIndex;
				int sepIndex = _value.IndexOfAny(_separators, currentIndex);
				if (sepIndex < 0)
				{
					sepIndex = _value.Length;
					currentIndex = _value.Length;
				}
				else
				{
					currentIndex = sepIndex + 1;
				}

				yield return _value.Subsegment(sepStart, sepIndex - sepStart);
			}
		}

	}
}
