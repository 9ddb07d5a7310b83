/*
 * Splits text from a TextReader into tokens and records, using caller-chosen sets of delimiter and
 * record-end characters. The struct keeps one character of lookahead in cur, which is read at
 * construction and after each read; a negative value means end of input. The methods leave cur on
 * the first character they did not consume. ReadToken and ReadAsciiRecord both start by calling
 * SkipDelimiters, which moves past separators and decides whether a record end should stop the
 * read. Because this is a struct, copies share the same reader and buffer but each copy keeps its
 * own cur.
 */
namespace WebAlvetor.ABCpdf14.Internal.Drawing
{
    using System.Diagnostics;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Text;

    [StructLayout(LayoutKind.Auto)]
    internal struct TokenReader
    {
        public TokenReader(TextReader reader, string delimiters, string endOfRecord)
        {
            Reader = reader;
            Delimiters = delimiters;
            EndOfRecord = endOfRecord;
            AllowedAscii = null;

            token = new StringBuilder();
            // Primes the lookahead; an empty reader leaves cur negative, so both read methods
            // return null straight away.
            cur = Reader.Read();
        }

        public string ReadToken(bool currentRecord, char removePrefix = '\0', char removeSuffix = '\0', string errV = "")
        {
            if (cur < 0)
            {
                return null;
            }

            // With currentRecord true, a delimiter that is also a record-end character stops the
            // read with an empty string instead of moving into the next record.
            string skipV = SkipDelimiters(currentRecord);

            if (skipV != null)
            { // eof or end of record needed
                return skipV;
            }

            token.Clear();

            int c = cur;

            do
            {
                token.Append((char)c);
                c = Reader.Read();
            }
            while (c >= 0 && Delimiters.IndexOf((char)c) < 0);

            // cur keeps the delimiter that ended the token, so the next call begins by skipping
            // it.
            cur = c;

            // remove prefix if requested
            int index = 0;

            // The token has already been consumed, so a missing prefix or suffix returns errV
            // without rewinding: with '(' and ')', "(abc)" gives "abc", while "abc)" and "()" both
            // give errV.
            if (removePrefix != '\0')
            {
                if (token.Length <= index || token[index] != removePrefix)
                {
                    return errV;
                }

                ++index;
            }

            // remove suffix if requested
            int count = token.Length - index;

            if (removeSuffix != '\0')
            {
                if (count <= 0 || token[index + count - 1] != removeSuffix)
                {
                    return errV;
                }

                --count;
            }

            return count > 0 ? token.ToString(index, count) : errV;
        }

        public string ReadAsciiRecord(bool currentRecord)
        {
            if (cur < 0)
            {
                return null;
            }

            string skipV = SkipDelimiters(currentRecord);

            if (skipV != null)
            { // eof or end of record needed
                return skipV;
            }

            token.Clear();

            int c = cur;

            do
            {
                // subsitute if it's a control char or too high
                if (c < 32 || c > 126)
                {
                    // Characters outside 32–126 become '?' unless they are listed in AllowedAscii;
                    // a tab, for example, survives only if AllowedAscii contains it.
                    if (AllowedAscii == null || AllowedAscii.IndexOf((char)c) < 0)
                    {
                        c = '?';
                    }
                }

                token.Append((char)c);
                c = Reader.Read();
            }
            while (c >= 0 && EndOfRecord.IndexOf((char)c) < 0);

            // Unlike ReadToken, the record runs up to a record-end character, so delimiters that
            // are not record ends stay inside it; cur is left on that record end.
            cur = c;

            return token.ToString();
        }

        /// <summary>
        /// Returns null when reading should go on from cur, and "" when a record end should stop
        /// the caller. A record-end character at cur that is not also a delimiter is not recognised
        /// here and becomes the start of the next token.
        /// </summary>
        private string SkipDelimiters(bool allowRecordEnd)
        {
            // if no delimiters, nothing to do
            if (Delimiters.IndexOf((char)cur) < 0)
            {
                return null;
            }

            // if at record end, and that's all that's needed, nothing to do
            bool record = EndOfRecord.IndexOf((char)cur) >= 0;

            if (record && allowRecordEnd)
            {
                return "";
            }

            // skipping delimiters
            int c = cur;

            // When a record end may not stop the read, record-end characters directly under cur
            // are passed over, but one met after an ordinary delimiter returns "" with cur on it.
            // For example, with delimiters " \n" and record end "\n", a cursor on " \nx" stops at
            // the newline.
            do
            {
                c = Reader.Read();

                if (c < 0)
                {
                    break;
                }

                if (EndOfRecord.IndexOf((char)c) < 0)
                {
                    record = false;
                }
                else if (!record)
                {
                    cur = c;
                    return "";
                }
            }
            while (Delimiters.IndexOf((char)c) >= 0);

            cur = c;

            return null;
        }

        /// <summary>
        /// Moves cur onto the next record-end character without consuming it, or to end of input;
        /// when cur is already on one it does nothing, so a following read has to pass over it.
        /// </summary>
        public void SkipRecord()
        {
            if (cur < 0)
            {
                return;
            }

            int c = cur;

            while (EndOfRecord.IndexOf((char)c) < 0)
            {
                c = Reader.Read();

                if (c < 0)
                {
                    cur = c;
                    return;
                }
            }

            cur = c;
        }

        public bool AtRecordEnd
        {
            get
            { // note: true if EOF, unlike ReadToken and ReadRecord
                return cur < 0 || EndOfRecord.IndexOf((char)cur) >= 0;
            }
        }

        public TextReader Reader;
        public string Delimiters; // characters that split tokens
        public string EndOfRecord; // characters that indicate record end (may be same as delimiters)
        public string AllowedAscii; // non printing ascii char allowed (only used by ReadString)

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private StringBuilder token;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int cur;
    }
}
