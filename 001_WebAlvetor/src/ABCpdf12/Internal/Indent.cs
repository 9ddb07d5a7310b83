/*
 * Tracks an indentation string of spaces for building nested text such as brace blocks. More and
 * Less grow or shrink it by whole levels of indentLength spaces. OpenBlock and CloseBlock emit a
 * bracket and line delimiters while stepping the level, so each OpenBlock needs a matching
 * CloseBlock to get back to the starting depth.
 */
#region Using directives

using System;

#endregion

namespace WebAlvetor.ABCpdf12.Internal
{
	// Controls indentation of generated text
	internal sealed class Indent
	{
		public const int DEFAULT_INDENT_LENGTH = 4;
		private string lineDelimiter;
		private int indentLength;
		private string sIndent;

		public Indent(int indentLen = DEFAULT_INDENT_LENGTH, string delimiter = "\n") 
		{
			_SetIndent(string.Empty);
			// Level widths outside 1 to 12 fall back to 4.
			_SetIndentLength(indentLen > 0 && indentLen <= 12 ? indentLen : DEFAULT_INDENT_LENGTH);
			_SetDelimiter(delimiter);
		}

		public string More(int howMany = 1)
		{
			if (howMany < 0)
			    throw new GraphicsException("Cannot create negative indentation");
			if (howMany > 0)
        	        	_SetIndent(_GetIndent().PadLeft(_GetIndent().Length + (_GetIndentLength() * howMany), ' '));
			return String;
		}

		public string Less(int howMany = 1, bool empty = false)
		{
			if (howMany < 0)
			    throw new GraphicsException("Cannot create negative indentation");
			if (howMany > 0)
			{
				// Removing more levels than exist empties the indent rather than failing.
				if (_GetIndent().Length >= _GetIndentLength() * howMany)
					_SetIndent(_GetIndent().Substring(0, _GetIndent().Length - (_GetIndentLength() * howMany)));
				else
					_SetIndent(string.Empty);
			}
			// The level still drops; empty only changes the return value.
			if (empty)
			    return String.Empty;
			return String;
		}

		public string OpenBlock(int numberOfDelimiters = 1, char bracketType = '{')
		{
			string s = _GetIndent() + bracketType;
			for (int i = 0; i < numberOfDelimiters; i++)
			    s += LineDelimiter;
			More();
			return s;
		}

		public string CloseBlock(int numberOfDelimiters = 1, char bracketType = '}')
		{
			Less();
			string s = _GetIndent() + bracketType;
			for (int i = 0; i < numberOfDelimiters; i++)
			    s += LineDelimiter;
			return s;
		}

		public string CreateSimpleBlock(string operatorName, int numberOfDelimiters = 1, char bracketOpen = '{', char bracketClose = '}')
		{
			// At width 4 and no indent, CreateSimpleBlock("x") gives an open brace and newline,
			// then four spaces and x, then the close brace and newline, so the close brace sits on
			// the same line as x.
			return OpenBlock(1, bracketOpen) + _GetIndent() + operatorName + CloseBlock(numberOfDelimiters, bracketClose);
		}

		public string String
		{
			get { return _GetIndent(); }
		}
		public string LineDelimiter
		{
			get { return lineDelimiter; }
		}

		private void _SetDelimiter(string v)
		{
			lineDelimiter = v;
		}

		private int _GetIndentLength() { return indentLength; }
		private void _SetIndentLength(int v) { indentLength = v; }
		private string _GetIndent() { return sIndent; }
		private void _SetIndent(string v) { sIndent = v; }

		public int CurrentIndentLength
		{
			// Whole levels only; integer division drops any leftover spaces.
			get { return _GetIndent().Length / _GetIndentLength(); }
		}
	}
}
