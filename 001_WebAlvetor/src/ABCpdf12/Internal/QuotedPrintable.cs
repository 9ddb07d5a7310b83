using System;
using WebAlvetor.FlashEngine;
using System.Text;
using System.IO;
namespace WebAlvetor.ABCpdf12.Internal
{
	/// <summary>
	/// Provides methods to decode and encode Quoted Printable strings.
	/// </summary>
	internal static class QuotedPrintable
	{
		/// <summary>
		/// Encodes a string with quoted printable encoding.
		/// </summary>
		/// <param name="s">The string to encode.</param>
		/// <param name="enc">The encoding to use.</param>
		/// <returns>
		/// The encoded string.
		/// </returns>
		public static string Encode( string s, Encoding enc )
		{
			// Output lines are limited to 76 characters, counting the trailing soft-break '='.
			const int MAX_LINE_LENGTH = 76;
			// First encode the string into bytes.
			int lineLengthOutput = 0;
			StringBuilder encoded = new StringBuilder();
			byte[] oBytes = enc.GetBytes( s );
			for ( int w = 0; w < oBytes.Length; w++ )
			{
				// test for line breaks
				if ( oBytes[w] == '\n' || oBytes[w] == '\r' )
				{
					// CRLF
					if ( oBytes[w] == '\r' && ( CharAt( w, oBytes, 1 ) == '\n' ) )
					{
						// A CR LF pair becomes one output line break, and w++ skips the LF.
						LeadWith( MAX_LINE_LENGTH, ref lineLengthOutput, 0, encoded );
						encoded.Append( Environment.NewLine );
						lineLengthOutput = 0;
						w++;
					}
					else
					{
						// LF not preceded by CR.
						if ( oBytes[w] == '\n' )
						{
							LeadWith( MAX_LINE_LENGTH, ref lineLengthOutput, 0, encoded );
							encoded.Append( Environment.NewLine );
							lineLengthOutput = 0;
						}
						// CR not followed by LF.
						if ( oBytes[w] == '\r' )
						{
							// A lone CR is escaped as three characters rather than treated as a
							// line break.
							LeadWith( MAX_LINE_LENGTH, ref lineLengthOutput, 3, encoded );
							encoded.Append( FESR.AeV + Hex( oBytes[w] ) );
						}
					}
				}
				// else test for 7bit range -- See US-ASII, from Unix Man page
				else if ( ( oBytes[w] >= 0x21 && oBytes[w] <= 0x3C ) ||
					( oBytes[w] >= 0x3e && oBytes[w] <= 0x7E ) )
				{
					LeadWith( MAX_LINE_LENGTH, ref lineLengthOutput, 1, encoded );
					char temp = Convert.ToChar( oBytes[w] );
					encoded.Append( temp );
				}
				// else test for 8bit SP or HT - no Chr(9) control char
				// in HTML
				else if ( oBytes[w] == 9 || oBytes[w] == 32 )
				{
					// Tab and space count one character but reserve no extra room before the
					// length is bumped.
					LeadWith( MAX_LINE_LENGTH, ref lineLengthOutput, 0, encoded );
					char temp = Convert.ToChar( oBytes[w] );
					encoded.Append( temp );
					lineLengthOutput++;
				}
				else
				{
					LeadWith( MAX_LINE_LENGTH, ref lineLengthOutput, 3, encoded );
					encoded.Append( FESR.AeV + Hex( oBytes[w] ) );
				}
			}
			return encoded.ToString();
		}

		/// <summary>
		/// Adds a soft break "=" plus newline when length more characters would reach the limit,
		/// then counts them on the new line.
		/// </summary>
		private static void LeadWith( int MAX_LINE_LENGTH, ref int lineLengthOutput, int length, StringBuilder encoded )
		{
			// For example, at 73 written characters a 3-character escape gives 73+3+1 = 77 >= 76,
			// so a break comes first.
			if ( lineLengthOutput + 1 == MAX_LINE_LENGTH || lineLengthOutput + length + 1 >= MAX_LINE_LENGTH )
			{
				encoded.Append( '=' ).Append( Environment.NewLine );
				lineLengthOutput = length;
			}
			else
				lineLengthOutput = lineLengthOutput + length;
		}

		private static int CharAt( int pos, byte[] input, int offset )
		{
			int index = pos + offset;
			if ( index < 0 || index > ( input.Length - 1 ) || input.Length == 0 )
				return -1;
			return input[index];
		}

		/// <summary>
		/// Hex digits for a byte in upper case; single-digit values get a prefix so the result is
		/// two characters.
		/// </summary>
		private static string Hex( byte c )
		{
			// yield a two character hex string suitable for encoding
			string h = Convert.ToString( c, 16 ).ToUpperInvariant();
			if ( h.Length != 2 ) return FESR.AeW + h;
			return h;
		}

		/// <summary>
		/// Decodes a string encoded with QP.
		/// </summary>
		/// <param name="s">The encoded string.</param>
		/// <returns>
		/// The decoded binary/string data.
		/// </returns>
		public static byte[] Decode( string s )
		{
			// Need a mutable collection for our bytes.
			MemoryStream decodedMem = new MemoryStream();
			// Byte indexes match character indexes only when the encoding maps one character to
			// one byte.
			byte[] cAsBytes = MhtDeconstructor.MhtEncoding.GetBytes( s );
			byte[] oneChar = null;
			int w;
			for ( w = 0; w < s.Length; w++ )
			{
				// if we encounter an =
				// extract "=" and following two letters ie "=AB"
				// attempt to convert as byte and add to end of decodedBytes.
				if ( s[w] == '=' )
				{
					// get 2 chars only if there are at least two chars.
					string next;
					// Two characters must follow the '='; a pair equal to AeX decodes to no byte
					// at all.
					if ( ( w + 2 ) < s.Length )
					{
						next = s.Substring( w + 1, 2 );
						if ( next == FESR.AeX ) next = null;
					}
					else if ( ( w + 1 ) < s.Length )
					{
						next = s.Substring( w + 1, 1 ) + FESR.AeW;
					}
					else
					{
						next = FESR.AeU;
					}
					// advance the index past the "x" as well.
					w = w + 2;
					// test that we have a valid hex conversion pair.
					if ( next != null )
					{
						// it looks valid, so let's convert it to a byte.
						if ( oneChar == null ) oneChar = new byte[1];
						// Convert.ToInt32 throws FormatException if the pair is not valid hex.
						oneChar[0] = (byte)Convert.ToInt32( next, 16 );
						// add byte to end of decodedBytes.
						decodedMem.Write( oneChar, 0, 1 );
					}
				}
				else
				{
					// if it's not an = then just add it and continue.
					decodedMem.Write( cAsBytes, w, 1 );
				}
			}
			return decodedMem.ToArray();
		}
	}
}
