/*
 * Checks the byte-level layout of a PDF file against PDF/A rules as a parser reports it: the
 * header and second header line, the EOF marker, startxref, cross-reference subsection headers,
 * and the keywords and line ends around each indirect object and stream. The parser calls these
 * overrides with raw pointers and lengths. Each reads bytes through SafeUtils or ReadMarshalByte
 * and records findings with Nonconforming, AddErrorFormat, AddWarningFormat or Fail, picking a
 * Part 1 or Part 2/3 clause from IsPdfAPart1 and IsPdfAPart2Or3. Trailer and cross-reference
 * stream reports store ID and Encrypt details in shared fields before handing on to the base
 * class. Atom parse errors are turned into messages, and object-fix reports check whether a
 * dictionary entry can be remedied.
 */
namespace WebAlvetor.ABCpdf14.Internal.PdfA {
	using System;
	using ABCpdf14.Atoms;
	using ABCpdf14.Objects;
	using ABCpdf14.Internal.PdfValidation;

	partial class PdfAValidator : PdfValidator {

		#region -- Header, trailer and xref ---------------------------------------------

		/// <summary>
		/// Checks where the header starts and what version it holds, then records that version. An
		/// offset above zero is reported only when validating Part 1 or Part 2/3; an offset of
		/// ulong.MaxValue is reported for every mode.
		/// </summary>
		public override void ReportFileHeader(ulong offset, int majorVer, int minorVer, bool immediateEol) {
			if (offset >= ulong.MaxValue) AddErrorFormat(PdfAClause.None, Localize(1512828220, @"File is too big to create a valid PDF/A conforming file"));
			else if (offset > 0) {
				// Under Part 2/3 the error carries the Part 2 clause, and under Part 1 the Part 1
				// clause.
				if (IsPdfAPart2Or3 || IsPdfAPart1) AddErrorFormat(IsPdfAPart2Or3 ? PdfAClause.Part2_1_2 : PdfAClause.Part1_1_2, Localize(1512828178, @"Header must be at offset zero in PDF/A files - instead it is at offset {0} (8 1.2)"), offset);
			}

			// major version should be '1' or '2', minor version between '0' & '7' depending on the PDF/A Part
			// other versions would be non-conforming and rejected
			if (majorVer != 1 && (majorVer != 2 || IsPdfAPart2Or3))
				Nonconforming(IsPdfAPart2Or3 ? PdfAClause.Part2_1_2 : PdfAClause.None, majorVer < 0 ? Localize(1512825436, @"PDF/A files should have a major version number in the header line, but there isn't one (8.1.2)") : minorVer < 0 ? string.Format(NumberFormat, Localize(1512825500, @"Illegal PDF/A major version number ({0})- should be '1' or '2' (8.1.2)"), majorVer) : string.Format(NumberFormat, Localize(1512825561, @"Illegal PDF/A version number ({0}.{1}) - should be '1.n' where 'n' is an integer in the range '0' to '7' or '2.0' to '2.7' (8.1.2)"), majorVer, minorVer));

			// minor versions can be anything for Part1, 0-7 for Part2/3
			else if (minorVer < 0) Nonconforming(IsPdfAPart2Or3 ? PdfAClause.Part2_1_2 : PdfAClause.None, Localize(1512825351, @"PDF/A files should have a minor version number in the header line, but there isn't one (8.1.2)"));
			else if (minorVer > 7 && IsPdfAPart2Or3) Nonconforming(PdfAClause.Part2_1_2, string.Format(NumberFormat, Localize(1512825792, @"PDF/A-2 files should have a minor version number of 0 to 7 (found {0}.{1}) (8.1.2)"), majorVer, minorVer));
			else if (!immediateEol && IsPdfAPart2Or3) Nonconforming(PdfAClause.Part2_1_2, Localize(1512825729, @"PDF/A-2 and 3 files should start the second line with a %% followed by a 'compliance' code of at least four bytes with values of 128 or more (8.1.2)"));

			// The version is stored even when it was reported as nonconforming, so later checks
			// see what the file declared. The third component is -1.
			version_ = new PdfVer(majorVer, minorVer, -1);
			// Takes a snapshot of the header-related flag bits, but only while _HeaderState is
			// zero. A later call with a nonzero state keeps the first snapshot.
			if (_HeaderState == 0) _HeaderErrors = (int)(Flags & HeaderFlags);
		}

		/// <summary>
		/// Only Part 1 and Part 2/3 check the second line. The checks form an else-if chain, so
		/// only the first failure is reported.
		/// </summary>
		public override void ReportFileHeaderSecondLine(IntPtr p, ulong len) {
			if (IsPdfAPart2Or3 || IsPdfAPart1) {
				// A null pointer means the parser found no second line at all.
				if (p == IntPtr.Zero) Nonconforming(IsPdfAPart2Or3 ? PdfAClause.Part2_1_2 : PdfAClause.Part1_1_2, Localize(1512825685, @"PDF/A file(s) should include a second header line, but there isn't one (8.1.2)"));
				else if (len < 5) AddErrorFormat(IsPdfAPart2Or3 ? PdfAClause.Part2_1_2 : PdfAClause.Part1_1_2, Localize(1512825631, @"PDF/A files should include a second header line marked with a '%%' and at least four binary bytes, but found {0} bytes (8.1.2)"), len);
				else if (SafeUtils.Marshal_ReadByte(p) != 0x25) Nonconforming(IsPdfAPart2Or3 ? PdfAClause.Part2_1_2 : PdfAClause.Part1_1_2, Localize(1512824993, @"PDF/A files should include a second header line marked with a '%%' followed by four or more bytes with values of 128 or more (8.1.2)"));
				else if ((SafeUtils.Marshal_ReadInt32(p, 1) & 0x80808080) != 0x80808080) Nonconforming(IsPdfAPart2Or3 ? PdfAClause.Part2_1_2 : PdfAClause.Part1_1_2, Localize(1512824945, @"PDF/A binary file comment should specify bytes with values of 128 or greater (8.1.2)"));
			}
		}

		/// <summary>
		/// p points at the final marker and len counts it plus whatever follows. The first five
		/// bytes must match the marker, and at most one end-of-line may come after it.
		/// </summary>
		public override void ReportEOF(IntPtr p, ulong len) {
			if (p == IntPtr.Zero) Nonconforming(PdfAClause.None, Localize(1512825316, @"PDF/A file must terminate with '%%EOF' but no EOF is present (8.1.3)"));
			else if (len < 5) Nonconforming(PdfAClause.None, Localize(1512825257, @"PDF/A file is too short to contain an EOF marker and line end (8.1.3)"));
			else if (!(SafeUtils.Marshal_ReadByte(p) == 0x25 && SafeUtils.Marshal_ReadByte(p, 1) == 0x25 && SafeUtils.Marshal_ReadByte(p, 2) == 0x45 && SafeUtils.Marshal_ReadByte(p, 3) == 0x4F && SafeUtils.Marshal_ReadByte(p, 4) == 0x46)) Nonconforming(PdfAClause.None, Localize(1512825246, @"PDF/A file must terminate with '%%EOF' but doesn't appear to do so (8.1.3)"));
			else if (len > 7 || (len > 5 && !((SafeUtils.Marshal_ReadByte(p, 5) == 0x0A && len == 6) || (SafeUtils.Marshal_ReadByte(p, 5) == 0x0D && (len <= 6 || SafeUtils.Marshal_ReadByte(p, 6) == 0x0A))))) {
				// stream contains no more than one end-of-line marker
				if (IsPdfAPart2Or3) Nonconforming(PdfAClause.Part2_1_3, Localize(1512825160, @"PDF/A file cannot terminate with more than one end-of-line after '%%EOF' (8.1.3)"));
				else if (IsPdfAPart1) Nonconforming(PdfAClause.Part1_1_3, Localize(1512825160, @"PDF/A file cannot terminate with more than one end-of-line after '%%EOF' (8.1.3)"));
				else Fail(Localize(1512825160, @"PDF/A file cannot terminate with more than one end-of-line after '%%EOF' (8.1.3)"));
			}
		}

		/// <summary>
		/// The first nine bytes at p must spell the keyword named in the message. The tenth byte
		/// must not be a regular character, so a longer word that merely starts with the keyword is
		/// rejected.
		/// </summary>
		public override void ReportStartXRef(IntPtr p) {
			if (SafeUtils.Marshal_ReadByte(p) != 0x73 || SafeUtils.Marshal_ReadByte(p, 1) != 0x74 || SafeUtils.Marshal_ReadByte(p, 2) != 0x61 || SafeUtils.Marshal_ReadByte(p, 3) != 0x72 || SafeUtils.Marshal_ReadByte(p, 4) != 0x74 || SafeUtils.Marshal_ReadByte(p, 5) != 0x78 || SafeUtils.Marshal_ReadByte(p, 6) != 0x72 || SafeUtils.Marshal_ReadByte(p, 7) != 0x65 || SafeUtils.Marshal_ReadByte(p, 8) != 0x66 || IsRegular(SafeUtils.Marshal_ReadByte(p, 9)))
				Nonconforming(PdfAClause.None, Localize(1512826602, @"Cross references must be ended by 'startxref' (8.2.2.1)"));
		}

		/// <summary>
		/// Records details from each classic trailer dictionary. The terminal one and the one at
		/// the lowest offset are each stored separately.
		/// </summary>
		public override void ReportFileTrailerDict(ulong offset, DictAtom dict, bool terminal) {
			// xEntryNo counts trailers up to a ceiling of 3. A null dictionary still counts when
			// it is not terminal, but a null terminal report does not.
			if (xEntryNo <= 2 && (dict != null || !terminal)) xEntryNo++;

			if (dict == null) return;

			// SanitizeNull is applied to the ID entry before it is stored. The Encrypt entry only
			// matters for whether it is present and non-null.
			var id = SanitizeNull(dict[Names.ID]);

			var hasEnc = !IsNull(dict[Names.Encrypt]);

			// The terminal trailer's ID goes to encryptDict, and its Encrypt presence goes to
			// bSigFlagsSet.
			if (terminal) {
				encryptDict = id;
				bSigFlagsSet = hasEnc;
			}

			// Keeps the trailer with the smallest offset seen so far. This happens when encryptKey
			// is not yet positive or the new offset is lower. With offsets 9000 then 500, the
			// second call replaces the first.
			if (encryptKey <= 0 || offset < encryptKey) {
				encryptKey = offset;
				trailerDict = id;
				bEncryptSet = hasEnc;
			}

			base.ReportFileTrailerDict(offset, dict, terminal);
		}

		/// <summary>
		/// Mirrors ReportFileTrailerDict for cross-reference streams, reading ID and Encrypt from
		/// the stream's dictionary. pdfLocationIdentifier is capped at 3 in the same way as
		/// xEntryNo.
		/// </summary>
		public override void ReportXRefStream(ulong offset, StreamObject stream, bool terminal) {
			if (pdfLocationIdentifier <= 2 && (stream != null || !terminal)) pdfLocationIdentifier++;

			if (stream == null) return;

			// Set for any non-null cross-reference stream, before the terminal or offset checks.
			bSigFlagsExist = true;

			var xrefdict = stream.Atom as DictAtom;
			var id = SanitizeNull(xrefdict[Names.ID]);
			var hasEnc = !IsNull(xrefdict[Names.Encrypt]);

			// Unlike trailers, a terminal stream never also competes for the lowest-offset slot,
			// because of the else.
			if (terminal) {
				allPagesRelatedDict = id;
				bAllPagesRelatedActionsErrSet = hasEnc;
			} else if (allPagesRelatedKey <= 0 || offset < allPagesRelatedKey) {
				allPagesRelatedKey = offset;
				sigFlagsDict = id;
				bAllPagesRelatedErrSet = hasEnc;
			}

			base.ReportXRefStream(offset, stream, terminal);
		}

		/// <summary>
		/// headerLen arrives as ulong but the byte helpers take long, so oversized values are
		/// reported and clamped to long.MaxValue.
		/// </summary>
		public override void ReportXRefSubsection(IntPtr p, ulong headerLen, int id, int count) {
			var len = (long)headerLen;
			if (headerLen > long.MaxValue) {
				Nonconforming(PdfAClause.None, Localize(1512826398, @"#Internal error with flag overflows"));
				len = long.MaxValue;
			}

			// The strict layout check runs for Part 1 only. The byte SkipToken returns after the
			// first number must be a space, SkipChar must step over it, and the following byte
			// must be regular. Two spaces or a tab therefore fail.
			if (IsPdfAPart1) {
				long ofs = 0;
				// the header line is id SPACE count EOL where EOL is _always_ a single byte EOL (8.3.3)
				if (SkipToken(p, len, ref ofs) != 0x20 || !SkipChar(len, ref ofs) || !IsRegular(ReadMarshalByte(p, ofs))) Nonconforming(PdfAClause.Part1_1_4, Localize(1512826823, @"PDF/A-1 xref subsection header line must comply strictly with 8.3.3"));
			}
		}

		/// <summary>
		/// p points at the start of an indirect object's first token and len spans up to its end.
		/// The method walks forward over the id number, the generation number and the opening
		/// keyword, then backward over the closing keyword.
		/// </summary>
		public override void ReportObjectBoundary(int objId, int objGen, IntPtr p, ulong len) {
			// if no object start, assume this is the beginning of the XREFSTREAM and skip this overhead
			if (p == IntPtr.Zero) {
				// No other check runs in this case; the method only sets the flag and returns.
				bNewWindowErrSet = true;
				return;
			}

			if (IsPdfAPart2Or3 || IsPdfAPart1) {
				// Reads the byte just before p, so the object must begin right after an
				// end-of-line byte (10 or 13).
				var ch = SafeUtils.Marshal_ReadByte(p, -1);
				if (ch != 10 && ch != 13) AddErrorFormat(IsPdfAPart2Or3 ? PdfAClause.Part2_1_9 : PdfAClause.Part1_1_8, Localize(1512826714, @"PDF/A object {0} {1} obj must only appear at the beginning of a line (8.3)"), objId, objGen);
			}

			// Lengths over long.MaxValue are reported and clamped, because offsets below are
			// signed longs.
			var ofs = (long)len;
			if (len > long.MaxValue) {
				AddErrorFormat(PdfAClause.None, Localize(1512826105, @"#Errors in PDF structure might cause the validator to miss subsequent errors in the {0} {1} object"), objId, objGen);
				ofs = long.MaxValue;
			}
			var op = 0L;
			// Step one: skip the object number. It must be followed by exactly one whitespace byte
			// and then a regular character, the start of the generation number.
			byte ch2 = SkipToken(p, ofs, ref op);
			if (!IsWSpace(ch2) || !SkipChar(ofs, ref op) || !IsRegular(ReadMarshalByte(p, op))) {
				if (IsPdfAPart2Or3 || IsPdfAPart1) AddErrorFormat(IsPdfAPart2Or3 ? PdfAClause.Part2_1_9 : PdfAClause.Part1_1_8, Localize(1512826079, @"PDF/A object {0} {1} obj must be separated by a single WHITESPACE from surrounding atoms (8.1.2)"), objId, objGen);
			}

			// Step two: skip any whitespace, then the generation number, and apply the same
			// single-separator rule.
			ch2 = SkipWSpace(p, ofs, ref op);
			ch2 = SkipToken(p, ofs, ref op);
			if (!IsWSpace(ch2) || !SkipChar(ofs, ref op) || !IsRegular(ReadMarshalByte(p, op))) {
				if (IsPdfAPart2Or3 || IsPdfAPart1) AddErrorFormat(IsPdfAPart2Or3 ? PdfAClause.Part2_1_9 : PdfAClause.Part1_1_8, Localize(1512825922, @"PDF/A object {0} {1} obj must be separated by a single space from surrounding atoms (8.1.2)"), objId, objGen);
			}
			ch2 = SkipWSpace(p, ofs, ref op);
			// op + 3 > ofs guards reading past the span. The pre-increments leave op on the
			// keyword's last byte, so the SkipChar below moves onto the byte after it.
			if (op + 3 > ofs || ch2 != 0x6F || ReadMarshalByte(p, ++op) != 0x62 || ReadMarshalByte(p, ++op) != 0x6A)
				AddErrorFormat(PdfAClause.None, Localize(1512826315, @"PDF/A object {0} {1} obj must start with ""obj"", but doesn't appear to (8.1.2)"), objId, objGen);
			else if (IsPdfAPart2Or3 || IsPdfAPart1) {
				// Part 1 and Part 2/3 require an end-of-line byte immediately after the opening
				// keyword.
				if (!SkipChar(ofs, ref op) || ((ch2 = ReadMarshalByte(p, op)) != 0x0D && ch2 != 0x0A)) AddErrorFormat(IsPdfAPart2Or3 ? PdfAClause.Part2_1_9 : PdfAClause.Part1_1_8, Localize(1512826303, @"PDF/A object {0} {1} obj must be followed by an end-of-line marker (8.3)"), objId, objGen);
			}

			// Skipped when len was clamped, since the end of the span is then not the real end.
			if (len <= (ulong)long.MaxValue) {
				op = ofs - 1;
				// 'endobj' could optimistically be preceded by regular characters so ignore them for now, but preserve the next value in case we need to error for missing whitespace
				if (op >= 6 && IsRegular(ReadMarshalByte(p, op))) ++op;
				// Scans backward for the six closing-keyword bytes, then reads the byte before
				// them into ch2, which must not be regular. For a span ending in EOL + keyword +
				// LF, op stays at ofs-1. The scan reads ofs-2 down to ofs-7, and ch2 is the EOL at
				// ofs-8. op < 7 ensures there are enough bytes.
				if (op < 7 || ReadMarshalByte(p, --op) != 0x6A || ReadMarshalByte(p, --op) != 0x62 || ReadMarshalByte(p, --op) != 0x6F || ReadMarshalByte(p, --op) != 0x64 || ReadMarshalByte(p, --op) != 0x6E || ReadMarshalByte(p, --op) != 0x65 || IsRegular(ch2 = ReadMarshalByte(p, --op)))
					AddErrorFormat(PdfAClause.None, Localize(1512826189, @"PDF/A object {0} {1} obj must be followed by ""endobj"", but doesn't appear to be (8.1.2)"), objId, objGen);
				else {
					// The byte before the closing keyword must be an end-of-line byte, not just
					// whitespace.
					if (IsPdfAPart2Or3 || IsPdfAPart1) if (ch2 != 0x0D && ch2 != 0x0A)
							AddErrorFormat(IsPdfAPart2Or3 ? PdfAClause.Part2_1_9 : PdfAClause.Part1_1_8, Localize(1512826164, @"PDF/A 'endobj' final letter must be followed by end-of-line marker (8.3)"), objId, objGen);
					// Now checks the last byte of the span. If it is regular, the span ends on the
					// keyword with no following byte, which is reported. Otherwise it must be an
					// end-of-line byte.
					ch2 = ReadMarshalByte(p, ofs - 1);
					if (IsRegular(ch2)) AddErrorFormat(PdfAClause.None, Localize(1512826189, @"PDF/A object {0} {1} obj must be followed by ""endobj"", but doesn't appear to be (8.1.2)"), objId, objGen);
					else if (IsPdfAPart2Or3 || IsPdfAPart1) if (ch2 != 0x0D && ch2 != 0x0A)
							AddErrorFormat(IsPdfAPart2Or3 ? PdfAClause.Part2_1_9 : PdfAClause.Part1_1_8, Localize(1512577753, @"PDF/A object {0} {1} obj must end with a end-of-line marker after 'endobj' (8.3)"), objId, objGen);
				}
			}
		}

		/// <summary>
		/// p points at the stream keyword and len covers everything through the end keyword. slen
		/// is narrowed to the data between them and compared with the dictionary's Length. op keeps
		/// the full len as the starting point for the backward scan.
		/// </summary>
		public override void ReportStreamBoundary(int objId, int objGen, DictAtom dict, IntPtr p, ulong len) {
			var slen = (long)len;
			var op = slen;
			byte ch = 0;
			if (len < 6 || SafeUtils.Marshal_ReadByte(p) != 0x73 || SafeUtils.Marshal_ReadByte(p, 1) != 0x74 || SafeUtils.Marshal_ReadByte(p, 2) != 0x72 || SafeUtils.Marshal_ReadByte(p, 3) != 0x65 || SafeUtils.Marshal_ReadByte(p, 4) != 0x61 || SafeUtils.Marshal_ReadByte(p, 5) != 0x6D) AddErrorFormat(PdfAClause.None, Localize(1512577634, @"PDF/A object {0} {1} stream must start with ""stream"", but doesn't appear to (8.1.2)"), objId, objGen);
			else {
				// Subtracts the keyword plus LF (7) or plus CR LF (8). If neither follows, slen
				// stays equal to len, and the Length check below is skipped.
				if (len >= 7 && ((ch = SafeUtils.Marshal_ReadByte(p, 6)) == 0x0A || (ch == 0x0D && len >= 8 && SafeUtils.Marshal_ReadByte(p, 7) == 0x0A))) slen -= ch == 0x0A ? 7 : 8; // vital not to adjust 'len'
				else if (IsPdfAPart2Or3 || IsPdfAPart1) AddErrorFormat(IsPdfAPart2Or3 ? PdfAClause.Part2_1_7_1 : PdfAClause.Part1_1_7, Localize(1512577621, @"PDF/A stream in object {0} {1} obj must start with ""stream"" followed by LF, or CR & LF (8.1.2)"), objId, objGen);
			}

			// Even with a clamped length this branch only reports; the later Length check is
			// skipped because of the else chain.
			if (len > long.MaxValue) AddErrorFormat(PdfAClause.None, Localize(1512826105, @"#Errors in PDF structure might cause the validator to miss subsequent errors in the {0} {1} object"), objId, objGen);
			else if (op < 9 || ReadMarshalByte(p, --op) != 0x6D || ReadMarshalByte(p, --op) != 0x61 || ReadMarshalByte(p, --op) != 0x65 || ReadMarshalByte(p, --op) != 0x72 || ReadMarshalByte(p, --op) != 0x74 || ReadMarshalByte(p, --op) != 0x73 || ReadMarshalByte(p, --op) != 0x64 || ReadMarshalByte(p, --op) != 0x6E || ReadMarshalByte(p, --op) != 0x65)
				AddErrorFormat(PdfAClause.None, Localize(1512578016, @"PDF/A object {0} {1} obj must end with ""endstream"" but doesn't appear to be (8.1.2)"), objId, objGen);
			else if (IsPdfAPart2Or3 || IsPdfAPart1) {
				// m is the number of trailing bytes that are not data: the nine-byte end keyword
				// plus one end-of-line byte. It drops to 9 when no end-of-line byte precedes the
				// keyword.
				int m = 10;
				if (op > 0 && (((ch = ReadMarshalByte(p, --op))) == 0x0D || ch == 0x0A)) {
					// terminator is valid, no error check was made on operand length though since this involves random access stream
				} else {
					AddErrorFormat(IsPdfAPart2Or3 ? PdfAClause.Part2_1_7_1 : PdfAClause.Part1_1_7, Localize(1512577966, @"PDF/A stream in object {0} {1} obj must be delimited by a preceding end-of-line marker and subsequent EOL & ""endstream"" (8.1.2)"), objId, objGen);
					m--;
				}
				// True only when slen was reduced by 7 or 8 at the start, so the data length is
				// known.
				if (slen + 7 <= (long)len) {
					var num = dict[Names.Length] as NumAtom; var numlen = 0;
					// Example: stream keyword + CR LF, 100 data bytes, LF, end keyword gives len
					// 118, slen 110, and 110 - 10 = 100, matching Length 100. A CR LF before the
					// end keyword with Length counting only the data is also accepted, through the
					// second clause. When num is null the subtraction never happens.
					if (num == null || (numlen = num.Num) != (slen -= m) && !(ch == 0x0A && numlen + 1 == slen && ReadMarshalByte(p, --op) == 0x0D)) {
						// the second condition above catches the evil case where a producer is hacking 'length' to get round buggy implementations (which may have received 'official' support in the past)
						if (num != null && m == 10 && numlen == slen + 1) AddErrorFormat(IsPdfAPart2Or3 ? PdfAClause.Part2_1_7_1 : PdfAClause.Part1_1_7, Localize(1512577910, @"PDF/A stream in object {0} {1} obj must have a stream operand that accounts for partial LF in CRLF pair (8.1.2)"), objId, objGen);
						else AddErrorFormat(IsPdfAPart2Or3 ? PdfAClause.Part2_1_7_1 : PdfAClause.Part1_1_7, Localize(1512577258, @"PDF/A stream in object {0} {1} obj must have a stream operand that accounts for terminating EOL marker (8.1.2)"), objId, objGen);
					}
				}
			}
			base.ReportStreamBoundary(objId, objGen, dict, p, len);
		}

		#endregion

		#region -- Atoms ----------------------------------------------------------------

		/// <summary>
		/// Turns the container kind into text for messages. Any other value, including plain
		/// streams, yields the stream wording.
		/// </summary>
		static string ContainerHint(AtomContainer a) { switch (a) {
					case AtomContainer.InlineImage: return Localize(1512829988, @"inline image");
					case AtomContainer.ContentStreamDict: return Localize(1512823447, @"content stream dictionary");
					case AtomContainer.ContentStreamArray: return Localize(1512577211, @"content stream array");
				} return Localize(1512577157, @"stream"); }

		/// <summary>
		/// Outside PDF/A the same finding is downgraded to a warning with no clause.
		/// </summary>
		void FormatClauseError(PdfAClause clause, string fmt, params object[] args) { if (IsPdfA) AddErrorFormat(clause, fmt, args); else AddWarningFormat(fmt, args); }

		void FormatClauseError(PdfAClause clause, string fmt, int o, long v, string type) { if (IsPdfA) AddErrorFormat(clause, fmt, o, v, type); else AddWarningFormat(fmt, o, v, type); }

		/// <summary>
		/// Maps each parser atom error to a message naming the container, object and stream offset.
		/// Limit breaches go through FormatClauseError, so they are warnings outside PDF/A. v
		/// carries the offending count and is shown unsigned.
		/// </summary>
		public override void ReportAtomError(AtomError error, int objId, int objGen, AtomContainer container, ulong streamOffset, long v) {
			switch (error) {
				case AtomError.IntegerInvalidChar: AddErrorFormat(PdfAClause.None, Localize(1512577174, @"PDF/A {0} for object {1} {2} has integer that contains an invalid character at stream offset {3} (7.3.3)"), ContainerHint(container), objId, objGen, streamOffset); break;
				case AtomError.RealInvalidChar: AddErrorFormat(PdfAClause.None, Localize(1512577059, @"PDF/A {0} for object {1} {2} has real number that contains an invalid character at stream offset {3} (7.3.3)"), ContainerHint(container), objId, objGen, streamOffset); break;
				case AtomError.RealOverflow: FormatClauseError(IsPdfAPart2Or3 ? PdfAClause.Part2_1_13 : PdfAClause.Part1_1_12, Localize(1512577520, @"PDF/A {0} for object {1} {2} has real number with magnitude too high at stream offset {3} (Tab 23)"), ContainerHint(container), objId, objGen, streamOffset); break;
				case AtomError.RealUnderflow: FormatClauseError(IsPdfAPart2Or3 ? PdfAClause.Part2_1_13 : PdfAClause.Part1_1_12, Localize(1512577469, @"PDF/A {0} for object {1} {2} has real number with magnitude too low at stream offset {3} (Tab 23)"), ContainerHint(container), objId, objGen, streamOffset); break;
				case AtomError.RealPrecisionTooHigh: FormatClauseError(IsPdfAPart2Or3 ? PdfAClause.Part2_1_13 : PdfAClause.Part1_1_12, Localize(1512577407, @"PDF/A {0} for object {1} {2} has real number with precision too high at stream offset {3} (Tab 23)"), ContainerHint(container), objId, objGen, streamOffset); break;
				case AtomError.StringNotTerminated: AddErrorFormat(PdfAClause.None, Localize(1512577291, @"PDF/A {0} for object {1} {2} has a string that is unterminated, at stream offset {3} (7.3.4.2)"), ContainerHint(container), objId, objGen, streamOffset); break;
				case AtomError.StringTooLong: FormatClauseError(IsPdfAPart2Or3 ? PdfAClause.Part2_1_13 : PdfAClause.Part1_1_12, Localize(1512578763, @"PDF/A {0} for object {1} {2} has a string at stream offset {3} containing {4} bytes but the maximum (excluding the delimiters) is 32767 (Tab 23)"), ContainerHint(container), objId, objGen, streamOffset, (ulong)v); break;
				case AtomError.StringTooLongInContentStream: FormatClauseError(IsPdfAPart2Or3 ? PdfAClause.Part2_1_13 : PdfAClause.Part1_1_12, Localize(1512578701, @"PDF/A {0} for object {1} {2} has a string at stream offset {3} containing {4} bytes but the maximum in a content stream (excluding the delimiters) is 65535 (Tab 23)"), ContainerHint(container), objId, objGen, streamOffset, (ulong)v); break;
				case AtomError.HexStringOddCharCount: if (IsPdfAPart2Or3 || IsPdfAPart1) AddErrorFormat(IsPdfAPart2Or3 ? PdfAClause.Part2_1_6 : PdfAClause.Part1_1_6, Localize(1512578603, @"PDF/A {0} for object {1} {2} has a hexadecimal string containing an odd number of characters at stream offset {3} (7.3.4.3)"), ContainerHint(container), objId, objGen, streamOffset); break; // "a high-level application shall assume a final 0 (zero)" is all the guidance given in spec (stardard extension may exist)
				case AtomError.HexStringInvalidChar: if (IsPdfAPart2Or3 || IsPdfAPart1) AddErrorFormat(IsPdfAPart2Or3 ? PdfAClause.Part2_1_6 : PdfAClause.Part1_1_6, Localize(1512579034, @"PDF/A {0} for object {1} {2} has a hexadecimal string containing an non-hex character at stream offset {3} (7.3.4.3)"), ContainerHint(container), objId, objGen, streamOffset); break; // "Ignore any unrecognized data." is all guidance given (could be standard extension for ISO 32005 in place)
				case AtomError.NameInvalidPrefix: AddErrorFormat(PdfAClause.None, Localize(1512578930, @"PDF/A {0} for object {1} {2} has a name that does not start with '/' at stream offset {3} (7.3.5)"), ContainerHint(container), objId, objGen, streamOffset); break;
				case AtomError.NameInvalidChar: AddErrorFormat(PdfAClause.None, Localize(1512578826, @"PDF/A {0} for object {1} {2} has a name containing an invalid character '#xx' escape sequence at stream offset {3} (7.3.5)"), ContainerHint(container), objId, objGen, streamOffset); break; // invalid '#' escape - one or fewer #HH characters, or HH is not hex
				case AtomError.NameTooLong: FormatClauseError(IsPdfAPart2Or3 ? PdfAClause.Part2_1_13 : PdfAClause.Part1_1_12, Localize(1512578240, @"PDF/A {0} for object {1} {2} has a name at stream offset {3} containing {4} bytes but the maximum (excluding the delimiters) is 127 for Part1 and 126 for Part2+ (Tab 22-23)"), ContainerHint(container), objId, objGen, streamOffset, (ulong)v); break;
				case AtomError.ArrayNotTerminated: AddErrorFormat(PdfAClause.None, Localize(1512578180, @"PDF/A {0} for object {1} {2} has an array that is unterminated, at stream offset {3} (7.3.6)"), ContainerHint(container), objId, objGen, streamOffset); break;
				case AtomError.ArraySyntaxError: AddErrorFormat(PdfAClause.None, Localize(1512578119, @"PDF/A {0} for object {1} {2} has an array that contains an invalid element at stream offset {3} (7.3.6)"), ContainerHint(container), objId, objGen, streamOffset); break;
				case AtomError.ArrayTooBig: FormatClauseError(IsPdfAPart2Or3 ? PdfAClause.Part2_1_13 : PdfAClause.Part1_1_12, Localize(1512578072, @"PDF/A {0} for object {1} {2} has an array at stream offset {3} containing {4} elements but the maximum is 8191 for Part1 and 32767 for Part2+ (Tab 23)"), ContainerHint(container), objId, objGen, streamOffset, (ulong)v); break;
				case AtomError.DictNotTerminated: AddErrorFormat(PdfAClause.None, Localize(1512578474, @"PDF/A {0} for object {1} {2} has a dictionary that is unterminated, at stream offset {3} (7.3.7)"), ContainerHint(container), objId, objGen, streamOffset); break;
				case AtomError.DictSyntaxError: AddErrorFormat(PdfAClause.None, Localize(1512578414, @"PDF/A {0} for object {1} {2} has a dictionary that contains an invalid element at stream offset {3} (7.3.7)"), ContainerHint(container), objId, objGen, streamOffset); break;
				case AtomError.DictTooBig: FormatClauseError(IsPdfAPart2Or3 ? PdfAClause.Part2_1_13 : PdfAClause.Part1_1_12, Localize(1512578340, @"PDF/A {0} for object {1} {2} has a dictionary at stream offset {3} containing {4} elements but the maximum is 4095 for Part1 and 32767 for Part2+ (Tab 23)"), ContainerHint(container), objId, objGen, streamOffset, (ulong)v); break;
				case AtomError.InlineImageNotTerminated: AddErrorFormat(PdfAClause.None, Localize(1512575729, @"PDF/A {0} for object {1} {2} has an inline image that is unterminated, at stream offset {3}"), ContainerHint(container), objId, objGen, streamOffset); break;
				case AtomError.InlineImageSyntaxError: AddErrorFormat(PdfAClause.None, Localize(1512575627, @"PDF/A {0} for object {1} {2} has an inline image that contains an invalid element at stream offset {3}"), ContainerHint(container), objId, objGen, streamOffset); break;
				case AtomError.InlineImagePrematurelyTerminated: AddErrorFormat(PdfAClause.None, Localize(1512575559, @"PDF/A {0} for object {1} {2} has an inline image that contains a premature terminator at stream offset {3}"), ContainerHint(container), objId, objGen, streamOffset); break;
				// Integer overflow and underflow, and any unlisted error, produce no message here.
				case AtomError.IntegerOverflow:
				case AtomError.IntegerUnderflow:
				default:
					break;
			}
		}

		#endregion

		#region -- Objects --------------------------------------------------------------

		/// <summary>
		/// When the first object is a dictionary whose Version entry is at least 1 and below 2, it
		/// sets bTrailerIsSet and requires the object to end within the first 1024 bytes. With
		/// offset 15 and len 1100 the end is 1115, which is reported. A missing or non-numeric
		/// Version counts as 0.0 and is skipped.
		/// </summary>
		public override void ReportFirstObject(IndirectObject obj, ulong offset, ulong len) {
			var dict = obj == null ? null : obj.Atom as DictAtom;
			var version = dict == null ? null : dict[Names.Version] as NumAtom;
			var ver = version == null ? 0.0 : version.Real;
			if (ver >= 1 && ver < 2) {
				bTrailerIsSet = true;
				if (offset + len > 1024) Nonconforming(PdfAClause.None, Localize(1512575505, @"Binary PDF/A document with an optional thumbnail must execute the single object that it contains within the first 1024 bytes of the file (6.1.2)"));
			}
			base.ReportFirstObject(obj, offset, len);
		}

		/// <summary>
		/// The first definition with a matching key decides the result. It returns true only if
		/// that entry is flagged Required, and false when there is no definition or no match.
		/// </summary>
		static bool HasItemDef(DictDef d, string name) { if (d == null || d.ItemDefs == null) return false; for (int i = 0; i < d.ItemDefs.Length; i++) { if (d.ItemDefs[i].Key == name) return (d.ItemDefs[i].Value.Flags & ItemFlags.Required) == ItemFlags.Required; } return false; }

		/// <summary>
		/// When a fix is requested for a key, it reports an entry that is absent and required, or
		/// otherwise re-validates the entry against its definition. A null object is reported only
		/// when the type is Catalog.
		/// </summary>
		public override void ReportObjectFix(IndirectObject obj, PdfObjectType type, string key) {
			if (obj == null) { if (type == PdfObjectType.Catalog) Nonconforming(PdfAClause.None, Localize(1512575910, @"PDF/A validation failed since it has no Catalog dictionary")); }
			else {
				var od = PdfAObjectDefinitions.GetDef(type); var dd = od as DictDef;
				var d = obj.Atom as DictAtom;
				var atom = d[key];
				// The entry is resolved through the object first, so a reference to a null object
				// counts as absent.
				if (IsNullResolved(obj.Resolve(atom))) { if (HasItemDef(dd, key)) AddErrorFormat(PdfAClause.None, GetFormat(od.CapTypeName), obj.ID, null, FormatMessage(Localize(1512826909, @"#Cannot be remedied since no default defined for {0}"), key)); }
				else {
					var items = dd == null ? null : dd.ItemDefs;
					if (items != null) for (int n = 0; n < items.Length; n++) {
							if (items[n].Key == key) {
								// Each matching definition gets its own context, which is
								// completed after ValidateItem so its findings are recorded. The
								// loop does not stop at the first match.
								var objAndAtom = new ObjectAndAtom(obj, d);
								var objDef = new FormatObjectDef<ObjectDef>(dd, obj, new ValidationContext(dd, in objAndAtom));
								ValidationObject stream = null;
								ItemFlags itemFlags;
								ValidateItem(true, new FormatItemDef(ref objDef, key), items[n].Value, atom, null, null, ref stream, objDef.Context, new DirectParent(d, key), out itemFlags);
								objDef.Context.Complete();
							}
						}
				}
			}
			// The base class is notified in every case, including a null object.
			base.ReportObjectFix(obj, type, key);
		}

		/// <summary>
		/// The string overload expects a name atom whose text equals value. A missing required
		/// entry gets a message that offers value as a possible default, and any other type or text
		/// asks for it to be set.
		/// </summary>
		public override void ReportObjectFix(IndirectObject obj, PdfObjectType type, string key, string value) {
			var d = obj.Atom as DictAtom;
			var atom = obj.Resolve(d[key]);
			if (IsNullResolved(atom)) { var od = PdfAObjectDefinitions.GetDef(type); if (HasItemDef(od as DictDef, key)) AddErrorFormat(PdfAClause.None, GetFormat(od.CapTypeName), obj.ID, null, FormatMessage(Localize(1512828792, @"#Cannot be remedied since no default defined, except maybe {0}={1}"), key, value)); }
			else { var text = atom as NameAtom; if (text == null || text.Text != value) AddErrorFormat(PdfAClause.None, GetFormat(PdfAObjectDefinitions.GetDef(type).CapTypeName), obj.ID, null, FormatMessage(Localize(1512575884, @"#First remedy by setting {0}={1}"), key, value)); }
			base.ReportObjectFix(obj, type, key, value);
		}

		/// <summary>
		/// Same as the string overload, but the entry must be a numeric atom whose Num equals
		/// value.
		/// </summary>
		public override void ReportObjectFix(IndirectObject obj, PdfObjectType type, string key, int value) {
			var d = obj.Atom as DictAtom;
			var atom = obj.Resolve(d[key]);
			if (IsNullResolved(atom)) { var od = PdfAObjectDefinitions.GetDef(type); if (HasItemDef(od as DictDef, key)) AddErrorFormat(PdfAClause.None, GetFormat(od.CapTypeName), obj.ID, null, FormatMessage(Localize(1512828792, @"#Cannot be remedied since no default defined, except maybe {0}={1}"), key, value)); }
			else { var num = atom as NumAtom; if (num == null || num.Num != value) AddErrorFormat(PdfAClause.None, GetFormat(PdfAObjectDefinitions.GetDef(type).CapTypeName), obj.ID, null, FormatMessage(Localize(1512575884, @"#First remedy by setting {0}={1}"), key, value)); }
			base.ReportObjectFix(obj, type, key, value);
		}

		/// <summary>
		/// Compares Real with value using exact equality, so a stored 0.1 passes only if it parses
		/// to the same double.
		/// </summary>
		public override void ReportObjectFix(IndirectObject obj, PdfObjectType type, string key, double value) {
			var d = obj.Atom as DictAtom;
			var atom = obj.Resolve(d[key]);
			if (IsNullResolved(atom)) { var od = PdfAObjectDefinitions.GetDef(type); if (HasItemDef(od as DictDef, key)) AddErrorFormat(PdfAClause.None, GetFormat(od.CapTypeName), obj.ID, null, FormatMessage(Localize(1512828792, @"#Cannot be remedied since no default defined, except maybe {0}={1}"), key, value)); }
			else { var num = atom as NumAtom; if (num == null || num.Real != value) AddErrorFormat(PdfAClause.None, GetFormat(PdfAObjectDefinitions.GetDef(type).CapTypeName), obj.ID, null, FormatMessage(Localize(1512575884, @"#First remedy by setting {0}={1}"), key, value)); }
			base.ReportObjectFix(obj, type, key, value);
		}

		#endregion
	}
}
