/*
 * Wraps a font used in the document. It reads the font's writing mode, base name and character
 * widths, and asks the native object to encode text or to subset the font. EncodeText parses the
 * native reply into a character count and a PDF string literal. Widths is read once from the
 * document's info string and cached in a sorted dictionary keyed by character.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.ComponentModel;

using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf8.Objects
{
	/// <summary>Component</summary>
	[ Category( "Component" ),
	Description( "A specific font as used in the document." )]
	public class FontObject : IndirectObject
	{
		/// <summary>The support for encoding text.</summary>
		[ Category( "Settings" )]
		[ Description( "The support for encoding text." )]
		public enum EncodingSupport
		{
			/// <summary>Encode all text.</summary>
			[ Category( "Settings" ), Description( "Encode all text." )]
			All,
			/// <summary>Encode nothing if any character is not included in the font.</summary>
			[ Category( "Settings" ), Description( "Encode nothing if any character is not included in the font." )]
			NoneIfAnyNotSupported,
			/// <summary>Encode up to and excluding the first character not included in the font.</summary>
			[ Category( "Settings" ), Description( "Encode up to and excluding the first character not included in the font." )]
			SupportedPrefix
		}
		internal FontObject( NIndirectObject inIndirectObject, ObjectSoup objects ) : base( inIndirectObject, objects )
		{
		}
		internal static FontObject[] MakeArray( int[] inIDs, ObjectSoup inObjects )
		{
			return IndirectObject.MakeArray<FontObject>( inIDs, inObjects );
		}
		/// <summary>The font writing mode type.</summary>
		[ Category( "Settings" )]
		[ Description( "The font writing mode type." )]
		public enum WritingModeType
		{
			/// <summary>Horizontal writing mode.</summary>
			[ Category( "Settings" ), Description( "Horizontal writing mode." )]
			Horizontal,
			/// <summary>Vertical writing mode.</summary>
			[ Category( "Settings" ), Description( "Vertical writing mode." )]
			Vertical
		}
		/// <summary>Settings</summary>
		[ Category( "Settings" ),
		Description( "The font writing mode." )]
		public FontObject.WritingModeType WritingMode
		{
			get
			{
				// A true Vertical flag on the native object gives Vertical, and anything else
				// gives Horizontal.
				return XUtils.KeepAlive( this, mIndirectObject.Vertical ) ? FontObject.WritingModeType.Vertical : FontObject.WritingModeType.Horizontal;
			}
		}
		/// <summary>Operation</summary>
		[ Category( "Operation" ),
		Description( "Encode text for use with PDF text operators." )]
		public string EncodeText( string text, EncodingSupport support )
		{
			int dummy;
			// Overload for callers that do not need the count of encoded characters.
			return EncodeText( text, support, out dummy );
		}
		/// <summary>Operation</summary>
		[ Category( "Operation" ),
		Description( "Encode text for use with PDF text operators." )]
		public string EncodeText( string text, EncodingSupport support, out int outCount )
		{
			// Null text returns null with a count of 0, without calling the native object.
			if ( text == null )
			{
				outCount = 0;
				return null;
			}
			// The native reply holds a count, then a space, then the encoded string in angle
			// brackets or parentheses.
			string retXStr = mIndirectObject.InvokeMethod( ObjectMethod.EncodeText, 0, (int)support, text );
			GC.KeepAlive( this );
			if ( retXStr == null )
			{
				throw new OutOfMemoryException( "OOM_" );
			}
			// Example: the reply "5 <0041>" gives outCount 5 from the text before the first space.
			// The method then returns the slice from '<' to the last '>', which is "<0041>".
			int i = retXStr.IndexOf( ' ' );
			if ( i < 0 )
			{
				throw PDFException.Create( "InvalidString" );
			}
			outCount = Int32.Parse( retXStr.Substring( 0, i ), System.Globalization.NumberFormatInfo.InvariantInfo );
			i = retXStr.IndexOfAny( new char[] { '(', '<' } );
			if ( i < 0 )
			{
				throw PDFException.Create( "InvalidString" );
			}
			// The closing delimiter is chosen to match the opening one: '>' after '<', and ')'
			// otherwise. Taking its last occurrence keeps any inner parentheses as part of the
			// result.
			int j = retXStr.LastIndexOf( retXStr[ i ] == '<' ? '>' : ')' );
			if ( j < 0 )
			{
				throw PDFException.Create( "InvalidString" );
			}
			return retXStr.Substring( i, j + 1 - i );
		}
		/// <summary>Operation</summary>
		[ Category( "Operation" ),
		Description( "Subset a previously embedded font." )]
		public bool Subset()
		{
			// Success means a native reply of exactly "1", and any other reply gives false.
			return XUtils.KeepAlive( this, mIndirectObject.InvokeMethod( ObjectMethod.Subset, 0, 0, null ) ) == "1";
		}
		/// <summary>Settings</summary>
		[ Category( "Settings" ),
		Description( "Whether the font contains an embedded subset." )]
		public bool IsSubset
		{
			get
			{
				string fontName = mObjects.Doc.GetInfo( ID, "BaseFont" );
				return ObjectUtils.FontNameIsSubset( fontName );
			}
		}
		/// <summary>Settings</summary>
		[ Category( "Settings" ),
		Description( "The PostScript name of the font." )]
		public string BaseFont
		{
			get
			{
				string fontName = mObjects.Doc.GetInfo( ID, "BaseFont" );
				// A subset font name carries the PDF subset tag of six letters and a plus sign.
				// Those seven characters are stripped so the plain PostScript name is returned,
				// and other names are returned unchanged.
				return ObjectUtils.FontNameIsSubset( fontName ) ? fontName.Substring( 7 ) : fontName;
			}
		}
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ]
		private SortedDictionary<char, int> mWidths;
		/// <summary>Settings</summary>
		[ Category( "Settings" ),
		Description( "The character widths in thousandths of a unit for all the characters in the font." )]
		public IDictionary<char, int> Widths
		{
			get
			{
				// Built on first read and cached, so later changes to the font's widths are not
				// seen here.
				if ( mWidths == null )
				{
					SortedDictionary<char,int> newDict = new SortedDictionary<char,int>();
					int[] myWidths = WebAlvetor.ABCpdf14.Internal.Utilities.StringToIntArray( mObjects.Doc.GetInfo( ID, "Widths" ) );
					for ( int i = 0; i < myWidths.Length; i++ )
					{
						// The array position is taken as the character code, and negative values
						// are left out. Example: the array [-1, 500, 600] gives char 1 mapped to
						// 500 and char 2 mapped to 600.
						if ( myWidths[ i ] >= 0 )
						{
							newDict.Add( (char)i, myWidths[ i ] );
						}
					}
					mWidths = newDict;
				}
				return mWidths;
			}
		}
	}
}
