namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Helper to make nice indented trees.
	/// 
	/// Use this as a temporary object when outputting tree-like structures.
	/// To use:
	///   - Declare a temporary 'Indent' object in a scope whose contents need indentation
	///   - More() indents the global indent in embedded scopes.
	///   - Less() de-indents the global indent at the end of a scope.
	///   - Use OpenBlock() and CloseBlock() for simple cases.
	/// 
	/// Create separate instances to output line-by-line to different indent levels.
	/// </summary>
	/// <example>
	/// <code>
	///		void Foo()
	///		{
	///			Indent indent = new Indent();
	///			s = "tree {" + "\n";
	///				indent.More();
	///				s += indent.String + "x=" + x + ";" + "\n";
	///				s += indent.String + "y=" + y + ";" + "\n";
	///				s += indent.String + "child-tree {" + "\n";
	///					indent.More();
	///					s += indent.String + "z=" + z + ";" + "\n";
	///					indent.Less();
	///				s += indent.String + "}" + "\n";
	///				indent.Less();
	///			s += indent.String + "}" + "\n";
	///		}
	/// </code>
	///	</example>
	internal struct Indent
	{
		public const int DEFAULT_INDENT_LENGTH = 4;

		public const string DefaultLineDelimiter = "\n";

		// fields

		public readonly string LineDelimiter;

		// private fields

		[System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )]
		private int _indentParts; // number of spaces for a single indent level
		/// <summary>
		/// Indent is a struct, so copies keep their own level; pass it by ref to share the level.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )]
		private string _indent;


		public Indent(string lineDelimiter, int indentLength = DEFAULT_INDENT_LENGTH)
		{
			_indent = string.Empty;

			// check length
			this._indentParts = ( indentLength > 0 && indentLength <= 12 ) ? indentLength : DEFAULT_INDENT_LENGTH;

			this.LineDelimiter = lineDelimiter;
		}

		/// <summary>
		/// Uses a four-space indent.
		/// </summary>
		public static Indent Default
		{
			get { return new Indent(am.bkj(1512789503), DEFAULT_INDENT_LENGTH); }
		}


		public string More( int indentLevels = 1 )
		{
			if ( indentLevels < 0 )
				throw new GraphicsException( am.bkj(1512789495) );

			if ( indentLevels > 0 )
				_indent = _indent.PadLeft( _indent.Length + ( _indentParts * indentLevels ), ' ' );

			return this.String;
		}

		public string Less( int deindentLevels = 1, bool suppressOutput = false )
		{
			if ( deindentLevels < 0 )
				throw new GraphicsException( am.bkj(1512789414) );

			if ( deindentLevels > 0 )
			{
				// De-indenting past zero clamps to an empty indent instead of throwing.
				if ( _indent.Length >= ( _indentParts * deindentLevels ) )
					_indent = _indent.Substring( 0, _indent.Length - ( _indentParts * deindentLevels ) );
				else
					_indent = string.Empty;
			}

			if ( suppressOutput )
				return string.Empty;

			return this.String;
		}

		public string OpenBlock( int numNewlinesAfterDelimiter = 1, char blockDelimiter = '{' )
		{
			string newBlock = _indent + blockDelimiter;

			for ( int i = 0; i < numNewlinesAfterDelimiter; ++i )
				newBlock += LineDelimiter;

			this.More();

			return newBlock;
		}

		public string CloseBlock( int numNewlinesAfterDelimiter = 1, char blockDelimiter = '}' )
		{
			this.Less( 1, false );

			string newBlock = _indent + blockDelimiter;

			for ( int i = 0; i < numNewlinesAfterDelimiter; ++i )
				newBlock += LineDelimiter;

			return newBlock;
		}

		public string CreateSimpleBlock( string blockText, int numNewlinesAfterBlock = 1, char blockDelimiterOpen = '{', char blockDelimiterClose = '}' )
		{
			string s = OpenBlock(1, blockDelimiterOpen);
			s += _indent;
			s += blockText;
			s += CloseBlock(numNewlinesAfterBlock, blockDelimiterClose);
			
			return s;
		}


		public string String
		{
			get { return _indent; }
		}

		public int CurrentIndentLength
		{
			// Counts levels, not spaces; 8 spaces with the default length give 2.
			get { return _indent.Length / _indentParts; }
		}
	}
}
