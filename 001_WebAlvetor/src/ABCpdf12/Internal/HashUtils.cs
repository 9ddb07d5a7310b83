/*
 * Builds and reads space-separated hash keys, and computes MD5 digests with the BouncyCastle
 * MD5Digest.
 */
using WebAlvetor.ABCpdf12.Objects;
namespace WebAlvetor.ABCpdf12.Internal {
	internal static class HashUtils {

		/// <summary>
		/// Joins the parts with single spaces and leaves out the third part when it is null: base
		/// 'a' and object hash 'h' give 'a h'.
		/// </summary>
		public static string MakeHash( string baseHash, HashableObject obj, string secondHash ) { 
			if( secondHash == null ) { 
				return baseHash + " " + obj.Hash;
			} else { 
				return string.Format( "{0} {1} {2}", baseHash, obj.Hash, secondHash );
			}
		}

		/// <summary>
		/// Returns the word at zero-based index start, the trailing text when that is the last
		/// word, or null when start is past the last word. With num 1, 'a b c' gives 'b' for start
		/// 1 and 'c' for start 2.
		/// </summary>
		public static string GetHashComponent( string hash, int start, int num ) { 
			int start_of_word = -1;
			int end_of_word = -1;
			int next_space;
			int next_word = 0;
			while( ( next_space = hash.IndexOf( ' ', next_word ) ) >= 0 ) { 
				if( start <= 0 ) { 
					if( start_of_word < 0 ) { 
						start_of_word = next_word;
						end_of_word = next_space;
					}
					if( num <= 1 ) break;
				} else { 
					start--;
				}
				if( num > 0 ) num--;
				next_word = next_space + 1;
			}
			if( num <= 1 && start <= 0 ) {
				if( start_of_word >= 0 ) { 
					return hash.Substring( start_of_word, end_of_word - start_of_word );
				} else { 
					return hash.Substring( next_word );
				}
			} else { 
				return null;
			}
		}

		public static byte[] HashMD5( System.IO.Stream stream ) {
			return HashMD5Implementation( stream );
		}

		public static byte[] HashMD5( byte[] rawdata ) {
			return HashMD5Implementation( rawdata );
		}

		/// <summary>
		/// Reads 1024-byte blocks from the stream's current position until Read returns 0, and
		/// returns the 16-byte digest. The stream stays open, positioned at its end.
		/// </summary>
		private static byte[] HashMD5Implementation( System.IO.Stream stream ) { 
			byte[] buffer = new byte[ 1024 ];
			Org.BouncyCastle.Crypto.Digests.MD5Digest md5 = new Org.BouncyCastle.Crypto.Digests.MD5Digest();
			int read_count;
			byte[] hash;
			do { 
				read_count = stream.Read( buffer,0,buffer.Length );
				md5.BlockUpdate( buffer, 0, read_count );
			} while( read_count > 0 );
			hash = new byte[md5.GetDigestSize()];
			md5.DoFinal( hash, 0 );
			return hash;
		}

		private static byte[] HashMD5Implementation( byte[] rawdata ) { 
			Org.BouncyCastle.Crypto.Digests.MD5Digest md5 = new Org.BouncyCastle.Crypto.Digests.MD5Digest();
			md5.BlockUpdate( rawdata, 0, rawdata.Length );
			byte[] hash = new byte[md5.GetDigestSize()];
			md5.DoFinal( hash, 0 );
			return hash;
		}
	}
}
