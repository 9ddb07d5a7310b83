/*
 * Assembles a MIME multipart/related (MHT) archive as text from the resources an UrlExplorer has
 * collected, then saves it as UTF-8. The constructor fixes a random boundary. Create writes the
 * header, the start page as the first part and every other visited resource, each behind a
 * boundary line. Parts with a detected text encoding are written quoted-printable, and all others
 * as base64. Create must run before SaveToFile, which drops the buffer, so one instance produces
 * one archive.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;

namespace WebAlvetor.ABCpdf14.Internal
{
    internal sealed class MhtBuilder
    {
        /// <summary>
        /// 57 bytes encode to exactly 76 base64 characters (57 / 3 * 4), so every full chunk fills
        /// one line.
        /// </summary>
        private const int StandardWidth = 57;

        /// <summary>
        /// Holds the whole message until SaveToFile writes it and sets it to null.
        /// </summary>
        private StringBuilder m_sb = new StringBuilder();
        private string m_boundary;
        private UrlExplorer m_explorer;

        public MhtBuilder( UrlExplorer explorer )
        {
            m_explorer = explorer;
            // A fixed prefix joined with random digit groups of 3, 4, 8 and 3 digits around fixed
            // text, so a boundary is unlikely to appear inside part content.
            m_boundary = "----=_NextPart_000_000" + Rndn( 3 ) + "." + Rndn( 4 ) + "." + Rndn( 8 ) + "3F3F" + Rndn( 3 );
        }

        /// <summary>
        /// Each random non-zero byte is reduced modulo 10 to one decimal digit. For example, 42
        /// gives 2, so count bytes yield count digits.
        /// </summary>
        private string Rndn( int count )
        {
            StringBuilder sb = new StringBuilder();
            byte[] b = new byte[count];
            using ( RandomNumberGenerator rng = RandomNumberGenerator.Create() )
                rng.GetNonZeroBytes( b );
            for ( int i = 0; i < count; i++ )
                sb.Append( ( b[i] % 10 ).ToString() );
            return sb.ToString();
        }

        public void Create()
        {
            WriteHeader();

            string startPage = m_explorer.StartPage;
            WebFile file = null;

            if ( startPage != null )
            {
                // The start page is written first and then removed from Visited so the loop below
                // does not write it again. This changes the explorer's own dictionary. If
                // StartPage is null or not found, parts follow the dictionary's order.
                if ( m_explorer.Visited.TryGetValue( startPage, out file ) )
                {
                    WriteWebFile( startPage, file );
                    m_explorer.Visited.Remove( startPage );
                }
            }
            foreach ( string link in m_explorer.Visited.Keys )
                WriteWebFile( link, m_explorer.Visited[link] );

            // A boundary line follows the last part.
            WriteBoundary();
        }

        private void WriteHeader()
        {
            // The From line uses the local user and machine names, and the Date line uses local
            // time with its offset.
            WriteLine( "From: \"" + Environment.UserName + "\" <" + Environment.MachineName + ">" );
            WriteLine( "Subject: " + m_explorer.Title );
            WriteLine( "Date: " + DateTime.Now.ToString( "ddd, d MMM yyyy HH:mm:ss zzz" ) );
            WriteLine( "MIME-Version: 1.0" );
            WriteLine( "Content-Type: multipart/related;" );
            WriteLine( "\ttype=\"text/html\";" );
            WriteLine( "\tboundary=\"" + m_boundary + "\"" );
            WriteLine( "X-MimeOLE: Produced by " + GetType().ToString() + ", Version: " + Assembly.GetExecutingAssembly().GetName().Version.ToString() );
            WriteEmptyLine();
            WriteLine( "This is a multi-part message in MIME format." );
        }

        private void WriteLine( string str )
        {
            m_sb.Append( str );
            m_sb.Append( Environment.NewLine );
        }

        private void WriteEmptyLine()
        {
            WriteLine( "" );
        }

        private void WriteBoundary()
        {
            WriteEmptyLine();
            WriteLine( "--" + m_boundary );
        }

        private void WriteWebFile( string uri, WebFile file )
        {
            // A file with no response bytes produces no part at all, not even a boundary.
            if ( file.ResponseBytes == null )
                return;
            WriteBoundary();
            if ( file.DetectedEncoding != null )
            {
                WriteLine( "Content-Type: " + file.ContentType + ";" );
                // Character 9 is a tab, so the charset is written as a folded continuation of the
                // Content-Type header.
                char c = Convert.ToChar( 9 );
                WriteLine( c.ToString() + "charset=\"" + file.DetectedEncoding.WebName + "\"" );
                WriteLine( "Content-Transfer-Encoding: quoted-printable" );
                WriteLine( "Content-Location: " + uri );
                WriteEmptyLine();
                // The bytes are decoded with the detected encoding and re-encoded quoted-printable
                // with that same encoding.
                WriteLine( QuotedPrintable.Encode( file.DetectedEncoding.GetString( file.ResponseBytes ), file.DetectedEncoding ) );
            }
            else
            {
                WriteLine( "Content-Type: " + file.ContentType );
                WriteLine( "Content-Transfer-Encoding: base64" );
                WriteLine( "Content-Location: " + uri );
                WriteEmptyLine();
                int bytes = file.ResponseBytes.Length;
                if ( bytes <= StandardWidth )
                {
                    WriteLine( Convert.ToBase64String( file.ResponseBytes, 0, bytes ) );
                    return;
                }
                // Full chunks are written while more than 57 bytes remain, then the rest. For 120
                // bytes: 0 to 56, 57 to 113, then the last 6. For 114 bytes the second chunk is
                // written by the remainder step.
                int i = 0;
                for ( ; ( i + StandardWidth ) < bytes; i += StandardWidth )
                    WriteLine( Convert.ToBase64String( file.ResponseBytes, i, StandardWidth ) );
                if ( i != bytes )
                    WriteLine( Convert.ToBase64String( file.ResponseBytes, i, bytes - i ) );
            }
        }

        /// <summary>
        /// The target file is overwritten, not appended. Afterwards the buffer is null, so no
        /// further Create or save can be made on this instance.
        /// </summary>
        public void SaveToFile( string outputFilePath )
        {
            StreamWriter sw = null;
            try
            {
                sw = new StreamWriter( outputFilePath, false, Encoding.UTF8 );
                sw.Write( m_sb.ToString() );
            }
            catch ( Exception )
            {
                throw;
            }
            finally
            {
                if ( null != sw )
                    sw.Close();
                m_sb = null;
            }
        }
    }
}
