/*
 * Checks the low-level layout of a PDF file against PDF/A rules, as a set of overrides that the
 * base PdfValidator calls while it parses the file. The parser passes raw byte regions (a pointer
 * plus a length) or parsed atoms for the header, the binary second line, the %%EOF marker,
 * startxref, trailers, xref streams, xref subsections, and object and stream boundaries. It also
 * passes atom syntax errors, the first object, and fixed-value dictionary items. Each check
 * reports either against a Part 1 or Part 2/3 clause or with PdfAClause.None, and the two
 * FormatError overloads defined here turn reports into warnings when the document is not PDF/A.
 * The trailer and xref-stream callbacks also store root and encryption details in shared fields,
 * and several overrides finish by forwarding to the base class.
 */
#pragma warning disable 0162, 0219, 0169, 0693

namespace WebAlvetor.ABCpdf12.Internal.PdfA {
    using System;
    using WebAlvetor.ABCpdf12.Atoms;
    using WebAlvetor.ABCpdf12.Objects;
    using WebAlvetor.ABCpdf12.Internal.PdfValidation;
    internal partial class PdfAValidator : PdfValidator {
        #region Support

        /// <summary>
        /// size is the number of bytes found before the header: any nonzero count is an error for
        /// PDF/A parts 1 to 3, and ulong.MaxValue is reported as out of range. Only one version
        /// problem is reported, in order: bad major, missing minor, minor above 7, missing binary
        /// marker. Major 1 always passes, and major 2 passes only outside Part 2/3, so "2.0" under
        /// Part 2 gives "unexpected version number '2.0'" and "1.8" gives the same message through
        /// the minor check.
        /// </summary>
        public override void ReportFileHeader(ulong size, int majorVer, int minorVer, bool binVer) {
            #region Clause
            if (size >= ulong.MaxValue) AddErrorFormat(PdfAClause.None, "PDF header exceeds 32-bit file addressing range");
            else if (size != 0 && (IsPdfAPart2Or3 || IsPdfAPart1)) AddErrorFormat(IsPdfAPart2Or3 ? PdfAClause.Part2_1_2 : PdfAClause.Part1_1_2, "File content unexpected [{0}] bytes before PDF header", size);
            if (majorVer != 1 && (majorVer != 2 || IsPdfAPart2Or3)) {
                FormatError(IsPdfAPart2Or3 ? PdfAClause.Part2_1_2 : PdfAClause.None, majorVer < 0 ? "missing PDF type" : minorVer < 0 ? string.Format(NumberFormat, "unexpected version number '{0}'", majorVer) : string.Format(NumberFormat, "unexpected version number '{0}.{1}'", majorVer, minorVer));
            } else if (minorVer < 0) {
                FormatError(IsPdfAPart2Or3 ? PdfAClause.Part2_1_2 : PdfAClause.None, "missing PDF minor version");
            } else if (minorVer > 7 && IsPdfAPart2Or3) {
                FormatError(PdfAClause.Part2_1_2, string.Format(NumberFormat, "unexpected version number '{0}.{1}'", majorVer, minorVer));
            } else if (!binVer && IsPdfAPart2Or3) {
                FormatError(PdfAClause.Part2_1_2, "missing binary version information");
            }
            #endregion
            // The parsed version is kept even when errors were reported above, with -1 as its
            // third component.
            ver = new PdfVer(majorVer, minorVer, -1);
            // The flags are derived from flParseFileHeader only at the top nesting level; inside
            // an atom (inAtomDepth above zero) the current atomFlags are left untouched.
            if (inAtomDepth == 0) atomFlags = (int)ToAtomFlags((PdfValidationFlags)flParseFileHeader);
        }

        /// <summary>
        /// Applies only to PDF/A parts 1 to 3, and each case reports at most one error.
        /// </summary>
        public override unsafe void ReportFileHeaderSecondLine(IntPtr pProios, ulong lenIos) {
            #region Clause
            if (IsPdfAPart2Or3 || IsPdfAPart1) {
                // The null-pointer case comes first so that no byte is read through an empty
                // pointer.
                if (pProios == IntPtr.Zero) FormatError(IsPdfAPart2Or3 ? PdfAClause.Part2_1_2 : PdfAClause.Part1_1_2, "second line of file can't be extracted for analysis");
                else if (lenIos < 5) AddErrorFormat(IsPdfAPart2Or3 ? PdfAClause.Part2_1_2 : PdfAClause.Part1_1_2, "second line of file must be at least five characters in length to be valid. Length is only [{0}].", lenIos);
                else if (SafeUtils.Marshal_ReadByte(pProios) != '%') FormatError(IsPdfAPart2Or3 ? PdfAClause.Part2_1_2 : PdfAClause.Part1_1_2, "second line of file must start with the '%' character in order to be valid ASCII characters");
                else if ((SafeUtils.Marshal_ReadInt32(pProios, 1) & 0x80808080) != 0x80808080) FormatError(IsPdfAPart2Or3 ? PdfAClause.Part2_1_2 : PdfAClause.Part1_1_2, "second line of file must start with four binary characters");
            }
            #endregion
        }

        /// <summary>
        /// pEof points at the expected %%EOF marker and lenEof counts it together with everything
        /// after it.
        /// </summary>
        public override void ReportEOF(IntPtr pEof, ulong lenEof) {
            #region Clause
            if (pEof == IntPtr.Zero) FormatError(PdfAClause.None, "end of file can't be extracted for analysis");
            else if (lenEof < 5) FormatError(PdfAClause.None, "end of file too short to contain '%%EOF' marker");
            else if (SafeUtils.Marshal_ReadByte(pEof) != '%'
            || SafeUtils.Marshal_ReadByte(pEof, 1) != '%'
            || SafeUtils.Marshal_ReadByte(pEof, 2) != 'E'
            || SafeUtils.Marshal_ReadByte(pEof, 3) != 'O'
            || SafeUtils.Marshal_ReadByte(pEof, 4) != 'F') FormatError(PdfAClause.None, "missing '%%EOF' marker");
            else {
                // Exactly five bytes means nothing follows the marker. Six bytes pass when byte 5
                // is LF or CR, seven bytes pass with a trailing CR LF pair, and eight or more
                // always fail.
                bool eofValid = lenEof <= 5;
                if (!eofValid && lenEof <= 7) {
                    byte c = SafeUtils.Marshal_ReadByte(pEof, 5);
                    eofValid = c == '\n' || c == '\r' && (lenEof <= 6 || SafeUtils.Marshal_ReadByte(pEof, 6) == '\n');
                }
                if (!eofValid) {
                    // The same condition is an error under the matching PDF/A part and only a
                    // warning for other documents.
                    if (IsPdfAPart2Or3) FormatError(PdfAClause.Part2_1_3, "'%%EOF' marker may only be followed by a single end-of-line");
                    else if (IsPdfAPart1) FormatError(PdfAClause.Part1_1_3, "'%%EOF' marker may only be followed by a single end-of-line");
                    else FormatWarning("'%%EOF' marker may only be followed by a single end-of-line");
                }
            }
            #endregion
        }

        /// <summary>
        /// Requires the literal keyword "startxref" followed by a byte that is not regular, so text
        /// such as "startxrefX" is rejected. This check is not tied to a PDF/A part.
        /// </summary>
        public override void ReportStartXRef(IntPtr pai) {
            #region Clause
            if (SafeUtils.Marshal_ReadByte(pai) != 's'
            || SafeUtils.Marshal_ReadByte(pai, 1) != 't'
            || SafeUtils.Marshal_ReadByte(pai, 2) != 'a'
            || SafeUtils.Marshal_ReadByte(pai, 3) != 'r'
            || SafeUtils.Marshal_ReadByte(pai, 4) != 't'
            || SafeUtils.Marshal_ReadByte(pai, 5) != 'x'
            || SafeUtils.Marshal_ReadByte(pai, 6) != 'r'
            || SafeUtils.Marshal_ReadByte(pai, 7) != 'e'
            || SafeUtils.Marshal_ReadByte(pai, 8) != 'f'
            || IsRegular(SafeUtils.Marshal_ReadByte(pai, 9))) FormatError(PdfAClause.None, "malformed startxref section");
            #endregion
        }

        /// <summary>
        /// trailerCount grows only while it is 2 or less, so it stops at 3. A null trailer is still
        /// counted when it is not final.
        /// </summary>
        public override void ReportFileTrailerDict(ulong pos, DictAtom trailer, bool final) {
            if (trailerCount <= 2) {
                if (trailer != null || !final) {
                    trailerCount++;
                }
            }
            // With no dictionary there is nothing else to record and base is not called.
            if (trailer == null) return;
            Atom rootObj = SanitizeNull(trailer[PdfAtoms.Root]);
            bool hasEncrypt = !IsNull(trailer[PdfAtoms.Encrypt]);
            // The final trailer supplies the document root and the encryption flag used elsewhere.
            if (final) {
                ivRootAtom = rootObj; xivEncryptExists = hasEncrypt;
            }
            // Keeps the trailer found at the lowest file position, with zero or less meaning none
            // has been recorded yet. For example, trailers reported at 5000 and then at 200 leave
            // the values from 200. Unlike the xref-stream case, the final trailer can also become
            // the lowest one.
            if (ivTrailerFinalPos <= 0 || pos < ivTrailerFinalPos) {
                ivTrailerFinalPos = pos; ivTrailerFinalRootAtom = rootObj; ivTrailerFinalEncryptExists = hasEncrypt;
            }
            base.ReportFileTrailerDict(pos, trailer, final);
        }

        /// <summary>
        /// Counts xref streams the same way as trailers (stopping at 3) and marks that the file
        /// uses at least one.
        /// </summary>
        public override void ReportXRefStream(ulong pos, StreamObject o, bool final) {
            if (xrefStreamCount <= 2) {
                if (o != null || !final) {
                    xrefStreamCount++;
                }
            }
            if (o == null) return;
            FlagXRefStreamExists = true;
            // The stream's own dictionary holds the Root and Encrypt entries, as a trailer would.
            DictAtom dict = (DictAtom)o.Atom;
            Atom rootObj = SanitizeNull(dict[PdfAtoms.Root]);
            bool hasEncrypt = !IsNull(dict[PdfAtoms.Encrypt]);
            // Final and non-final streams go to separate fields; only non-final ones compete for
            // the lowest position.
            if (final) {
                ivXRefStreamRootAtom = rootObj; xivXRefStreamFinalEncryptExists = hasEncrypt;
            } else if (ivXRefStreamFinalPos <= 0 || pos < ivXRefStreamFinalPos) {
                ivXRefStreamFinalPos = pos; ivXRefStreamFinalRootAtom = rootObj; ivXRefStreamFinalEncryptExists = hasEncrypt;
            }
            base.ReportXRefStream(pos, o, final);
        }

        /// <summary>
        /// Converts the region length to a signed bound for the scanning helpers. A length above
        /// long.MaxValue is reported and clamped.
        /// </summary>
        public override unsafe void ReportXRefSubsection(IntPtr pai, ulong lenai, int id0, int cid) {
            long posai = (long)lenai;
            if (lenai > long.MaxValue) {
                FormatError(PdfAClause.None, "PDF content length exceeds maximum file length");
                posai = long.MaxValue;
            }
            // Only Part 1 checks spacing: the first token must be followed by a space, one more
            // step must stay within the bound, and the byte reached there must be regular. So two
            // spaces, or a tab, after the first token fail.
            if (IsPdfAPart1) {
                #region Clause
                long i = 0;
                if (SkipToken(pai, posai, ref i) != ' ' || !SkipChar(posai, ref i) || !IsRegular(ReadMarshalByte(pai, i))) FormatError(PdfAClause.Part1_1_4, "xref entry must contain two spaces only");
                #endregion
            }
        }

        /// <summary>
        /// pai points at the start of the object header and lenai runs to the end of its endobj
        /// region. The byte at offset -1 is read as the character before the object.
        /// </summary>
        public override unsafe void ReportObjectBoundary(int id0, int cid, IntPtr pai, ulong lenai) {
            if (pai == IntPtr.Zero) {
                // An object that cannot be extracted is only flagged; none of its layout checks
                // run.
                FlagObjectBoundaryExtractFailure = true;
            } else {
                #region Clause
                if (IsPdfAPart2Or3 || IsPdfAPart1) {
                    // The byte just before the object must be CR or LF for PDF/A parts 1 to 3.
                    byte cPrev = SafeUtils.Marshal_ReadByte(pai, -1); if (cPrev != 10 && cPrev != 13) AddErrorFormat(IsPdfAPart2Or3 ? PdfAClause.Part2_1_9 : PdfAClause.Part1_1_8, "PDF object {0}_{1} must start on line boundary", id0, cid);
                }
                long posai = (long)lenai;
                if (lenai > long.MaxValue) {
                    AddErrorFormat(PdfAClause.None, "PDF object {0}_{1} content length exceeds maximum file length", id0, cid);
                    posai = long.MaxValue;
                }
                long i = 0;
                // Checks the id token, then the generation token. Each must end in whitespace,
                // allow one more step and then reach a regular byte. Syntax problems here are
                // reported only for PDF/A parts 1 to 3.
                byte c = SkipToken(pai, posai, ref i);
                if (!IsWSpace(c) || !SkipChar(posai, ref i) || !IsRegular(ReadMarshalByte(pai, i))) if (IsPdfAPart2Or3 || IsPdfAPart1) AddErrorFormat(IsPdfAPart2Or3 ? PdfAClause.Part2_1_9 : PdfAClause.Part1_1_8, "PDF object {0}_{1} header must specify id and generation", id0, cid);
                c = SkipWSpace(pai, posai, ref i);
                c = SkipToken(pai, posai, ref i);
                if (!IsWSpace(c) || !SkipChar(posai, ref i) || !IsRegular(ReadMarshalByte(pai, i))) if (IsPdfAPart2Or3 || IsPdfAPart1) AddErrorFormat(IsPdfAPart2Or3 ? PdfAClause.Part2_1_9 : PdfAClause.Part1_1_8, "PDF object {0}_{1} header must specify id and generation", id0, cid);
                c = SkipWSpace(pai, posai, ref i);
                // c holds the first byte after the generation number. The bound i + 3 > posai is
                // checked before reading 'b' and 'j' so the reads stay inside the region. This
                // "obj" check is reported for every document.
                if (i + 3 > posai || c != 'o' || ReadMarshalByte(pai, ++i) != 'b' || ReadMarshalByte(pai, ++i) != 'j') AddErrorFormat(PdfAClause.None, "PDF object {0}_{1} must contain 'obj' token after its header", id0, cid);
                else if (IsPdfAPart2Or3 || IsPdfAPart1) {
                    // After "obj" there must be a further byte, and it must be CR or LF.
                    if (SkipChar(posai, ref i)) {
                        byte cInd = ReadMarshalByte(pai, i);
                        if (cInd != 13 && cInd != 10) AddErrorFormat(IsPdfAPart2Or3 ? PdfAClause.Part2_1_9 : PdfAClause.Part1_1_8, "PDF object {0}_{1} 'obj' token must be followed by line boundary", id0, cid);
                    }
                    else AddErrorFormat(IsPdfAPart2Or3 ? PdfAClause.Part2_1_9 : PdfAClause.Part1_1_8, "PDF object {0}_{1} 'obj' token must be followed by line boundary", id0, cid);
                }
                // Skipped when the length was clamped, since posai then no longer marks the real
                // end of the region.
                if (lenai <= long.MaxValue) {
                    // When the last byte is regular (no trailing end-of-line), i moves one past
                    // it, so the backward walk that follows starts at the final byte. For example,
                    // "...\nendobj\n" of length L reads 'j' at L-2 down to 'e' at L-7, and c is
                    // then the byte at L-8.
                    i = posai - 1; if (i >= 6 && IsRegular(ReadMarshalByte(pai, i))) i++;
                    // i < 7 ensures six keyword bytes plus one preceding byte can be read. The
                    // byte before "endobj" must not be regular, and it is kept in c.
                    if (i < 7 || ReadMarshalByte(pai, --i) != 'j' || ReadMarshalByte(pai, --i) != 'b'
                    || ReadMarshalByte(pai, --i) != 'o' || ReadMarshalByte(pai, --i) != 'd'
                    || ReadMarshalByte(pai, --i) != 'n' || ReadMarshalByte(pai, --i) != 'e' || IsRegular(c = ReadMarshalByte(pai, --i))) AddErrorFormat(PdfAClause.None, "PDF object {0}_{1} must be followed by 'endobj' token", id0, cid);
                    else {
                        // For PDF/A the byte kept in c must be CR or LF.
                        if (IsPdfAPart2Or3 || IsPdfAPart1) if (c != 13 && c != 10) AddErrorFormat(IsPdfAPart2Or3 ? PdfAClause.Part2_1_9 : PdfAClause.Part1_1_8, "PDF object {0}_{1} 'endobj' token must be preceeded by line boundary", id0, cid);
                        // Now the last byte of the region is checked: a regular byte there is
                        // reported for every document, and for PDF/A it must be CR or LF.
                        c = ReadMarshalByte(pai, posai - 1); if (IsRegular(c)) AddErrorFormat(PdfAClause.None, "PDF object {0}_{1} must be followed by 'endobj' token", id0, cid);
                        else if (IsPdfAPart2Or3 || IsPdfAPart1) if (c != 13 && c != 10) AddErrorFormat(IsPdfAPart2Or3 ? PdfAClause.Part2_1_9 : PdfAClause.Part1_1_8, "PDF object {0}_{1} 'endobj' token must be preceeded by line boundary", id0, cid);
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// pais points at the "stream" keyword and lenais runs to the end of "endstream". posbnd
        /// starts as the full length, and i keeps that full length for the backward "endstream"
        /// walk.
        /// </summary>
        public override unsafe void ReportStreamBoundary(int id0, int cid, DictAtom dict, IntPtr pais, ulong lenais) {
            long posbnd = (long)lenais; long i = posbnd; byte c = 0;
            if (lenais < 6 || SafeUtils.Marshal_ReadByte(pais) != 's' || SafeUtils.Marshal_ReadByte(pais, 1) != 't' || SafeUtils.Marshal_ReadByte(pais, 2) != 'r' || SafeUtils.Marshal_ReadByte(pais, 3) != 'e' || SafeUtils.Marshal_ReadByte(pais, 4) != 'a' || SafeUtils.Marshal_ReadByte(pais, 5) != 'm') {
                #region Clause
                AddErrorFormat(PdfAClause.None, "malformed PDF stream of object {0}_{1}", id0, cid);
                #endregion
            } else if (lenais >= 7 && ((c = SafeUtils.Marshal_ReadByte(pais, 6)) == '\n' || c == '\r' && lenais >= 8 && SafeUtils.Marshal_ReadByte(pais, 7) == '\n')) {
                // Removes "stream\n" (7 bytes) or "stream\r\n" (8 bytes), so posbnd becomes the
                // distance from the first data byte to the end. In the malformed cases posbnd
                // keeps the full length.
                posbnd -= c == '\n' ? 7 : 8;
            } else {
                #region Clause
                if (IsPdfAPart2Or3 || IsPdfAPart1) AddErrorFormat(IsPdfAPart2Or3 ? PdfAClause.Part2_1_7_1 : PdfAClause.Part1_1_7, "malformed \"stream\\n\" or \"stream\\r\\n\" section", id0, cid);
                #endregion
            }
            #region Clause
            if (lenais > long.MaxValue) AddErrorFormat(PdfAClause.None, "PDF object {0}_{1} content length exceeds maximum file length", id0, cid);
            else if (i < 9 || ReadMarshalByte(pais, --i) != 'm' || ReadMarshalByte(pais, --i) != 'a' || ReadMarshalByte(pais, --i) != 'e' || ReadMarshalByte(pais, --i) != 'r' || ReadMarshalByte(pais, --i) != 't' || ReadMarshalByte(pais, --i) != 's' || ReadMarshalByte(pais, --i) != 'd' || ReadMarshalByte(pais, --i) != 'n' || ReadMarshalByte(pais, --i) != 'e') AddErrorFormat(PdfAClause.None, "malformed PDF stream of object {0}_{1} - missing 'endstream'", id0, cid);
            else if (IsPdfAPart2Or3 || IsPdfAPart1) {
                // lps counts the bytes after the data: 9 for "endstream" plus 1 for the
                // end-of-line before it. It drops to 9 when that end-of-line is missing.
                int lps = 10;
                if (i <= 0 || ((c = ReadMarshalByte(pais, --i)) != '\n' && c != '\r')) { AddErrorFormat(IsPdfAPart2Or3 ? PdfAClause.Part2_1_7_1 : PdfAClause.Part1_1_7, "malformed PDF stream of object {0}_{1} - 'endstream' must be preceeded by new-line", id0, cid); lps--; }
                // True only when a "stream" end-of-line was removed above, so no Length comparison
                // is made after a malformed start.
                if (posbnd + 7 <= (long)lenais) {
                    NumAtom posAtom = dict[PdfAtoms.Length] as NumAtom; int pos = 0;
                    // Length passes when it equals the data span, or when the span is one more and
                    // the end-of-line is CR LF. For example, "stream\n" + 100 bytes +
                    // "\nendstream" gives 117 - 7 - 10 = 100. With "\r\nendstream" the span is 101
                    // and Length 100 still passes. A Length entry that is not a NumAtom always
                    // fails.
                    if (posAtom == null || (pos = posAtom.Num) != (posbnd -= lps) && (c != '\n' || pos + 1 != posbnd || ReadMarshalByte(pais, --i) != '\r'))
                    {
                        // With the same 117-byte example, Length 101 is pos == posbnd + 1, so the
                        // message says Length runs into the end-of-line.
                        if (posAtom != null && lps == 10 && pos == posbnd + 1)
                        {
                            AddErrorFormat(IsPdfAPart2Or3 ? PdfAClause.Part2_1_7_1 : PdfAClause.Part1_1_7, "object {0}_{1} 'length' entry points into end-of-line preceeding 'endstream'",
                                id0, cid);
                        }
                        else
                        {
                            AddErrorFormat(IsPdfAPart2Or3 ? PdfAClause.Part2_1_7_1 : PdfAClause.Part1_1_7, "object {0}_{1} 'length' entry does not delimit stream contents", id0, cid);
                        }
                    }
                }
            }
            #endregion
            // The base class is called for every stream, whatever was reported above.
            base.ReportStreamBoundary(id0, cid, dict, pais, lenais);
        }
        #endregion

        #region Syntax
        /// <summary>
        /// Gives the label used as {0} in atom error messages. Any container not listed, including
        /// unlisted values, reads as "object dict".
        /// </summary>
        static string Parent(AtomContainer parent) {
            switch (parent) {
                case AtomContainer.InlineImage: return "inline image";
                case AtomContainer.ContentStreamDict: return "content stream dictionary";
                case AtomContainer.ContentStreamArray: return "content stream array";
                default: return "object dict";
            }
        }

        /// <summary>
        /// Keeps the arguments but drops the clause when the document is not PDF/A, so the problem
        /// becomes a warning.
        /// </summary>
        void FormatError(PdfAClause clause, string sFormat, object[] aArgs) {
            if (IsPdfA) AddErrorFormat(clause, sFormat, aArgs); else AddWarningFormat(sFormat, aArgs);
        }
        void FormatError(PdfAClause clause, string sFormat, int cid, long posai, string scont) {
            if (IsPdfA) AddErrorFormat(clause, sFormat, cid, posai, scont); else AddWarningFormat(sFormat, cid, posai, scont);
        }

        /// <summary>
        /// Plain syntax errors are always errors with no clause. Limit breaches (overflow,
        /// precision, lengths, sizes) go through FormatError under clause 2.1.13 or 1.1.12, so they
        /// become warnings outside PDF/A. Hex-string errors are reported only for PDF/A parts 1 to
        /// 3.
        /// </summary>
        public override void ReportAtomError(AtomError err, int cid, int level, AtomContainer parent, ulong posai, long lim)
        {
            switch (err) {
                case AtomError.IntegerInvalidChar: AddErrorFormat(PdfAClause.None, "{0} {1} integer [{2}] @{3} invalid char after sign", Parent(parent), cid, level, posai); break;
                case AtomError.RealInvalidChar: AddErrorFormat(PdfAClause.None, "{0} {1} real number [{2}] @{3} invalid char after sign", Parent(parent), cid, level, posai); break;
                case AtomError.RealOverflow: FormatError(IsPdfAPart2Or3 ? PdfAClause.Part2_1_13 : PdfAClause.Part1_1_12, "{0} {1} real number [{2}] @{3} exceeds maximum value", new object[] { Parent(parent), cid, level, posai }); break;
                case AtomError.RealUnderflow: FormatError(IsPdfAPart2Or3 ? PdfAClause.Part2_1_13 : PdfAClause.Part1_1_12, "{0} {1} real number [{2}] @{3} exceeds maximum precision", new object[] { Parent(parent), cid, level, posai }); break;
                case AtomError.RealPrecisionTooHigh: FormatError(IsPdfAPart2Or3 ? PdfAClause.Part2_1_13 : PdfAClause.Part1_1_12, "{0} {1} real number [{2}] @{3} exceeds maximum precision", new object[] { Parent(parent), cid, level, posai }); break;
                case AtomError.StringNotTerminated: AddErrorFormat(PdfAClause.None, "{0} {1} string [{2}] @{3} not terminated", Parent(parent), cid, level, posai); break;
                case AtomError.StringTooLong: FormatError(IsPdfAPart2Or3 ? PdfAClause.Part2_1_13 : PdfAClause.Part1_1_12, "{0} {1} string [{2}] @{3} exceeds maximum length", new object[] { Parent(parent), cid, level, posai, (ulong)lim }); break;
                case AtomError.StringTooLongInContentStream: FormatError(IsPdfAPart2Or3 ? PdfAClause.Part2_1_13 : PdfAClause.Part1_1_12, "{0} {1} string [{2}] @{3} exceeds maximum content stream line length", new object[] { Parent(parent), cid, level, posai, (ulong)lim }); break;
                case AtomError.HexStringOddCharCount: if (IsPdfAPart2Or3 || IsPdfAPart1) AddErrorFormat(IsPdfAPart2Or3 ? PdfAClause.Part2_1_6 : PdfAClause.Part1_1_6, "{0} {1} hex string [{2}] @{3} odd char count", Parent(parent), cid, level, posai); break;
                case AtomError.HexStringInvalidChar: if (IsPdfAPart2Or3 || IsPdfAPart1) AddErrorFormat(IsPdfAPart2Or3 ? PdfAClause.Part2_1_6 : PdfAClause.Part1_1_6, "{0} {1} hex string [{2}] @{3} invalid char", Parent(parent), cid, level, posai); break;
                case AtomError.NameInvalidPrefix: AddErrorFormat(PdfAClause.None, "{0} {1} name [{2}] @{3} invalid prefix", Parent(parent), cid, level, posai); break;
                case AtomError.NameInvalidChar: AddErrorFormat(PdfAClause.None, "{0} {1} name [{2}] @{3} invalid char", Parent(parent), cid, level, posai); break;
                case AtomError.NameTooLong: FormatError(IsPdfAPart2Or3 ? PdfAClause.Part2_1_13 : PdfAClause.Part1_1_12, "{0} {1} name [{2}] @{3} exceeds maximum length", new object[] { Parent(parent), cid, level, posai, (ulong)lim }); break;
                case AtomError.ArrayNotTerminated: AddErrorFormat(PdfAClause.None, "{0} {1} array at level [{2}] @{3} not terminated", Parent(parent), cid, level, posai); break;
                case AtomError.ArraySyntaxError: AddErrorFormat(PdfAClause.None, "{0} {1} array [{2}] @{3} syntax error", Parent(parent), cid, level, posai); break;
                case AtomError.ArrayTooBig: FormatError(IsPdfAPart2Or3 ? PdfAClause.Part2_1_13 : PdfAClause.Part1_1_12, "{0} {1} array at level [{2}] @{3} exceeds maximum length", new object[] { Parent(parent), cid, level, posai, (ulong)lim }); break;
                case AtomError.DictNotTerminated: AddErrorFormat(PdfAClause.None, "{0} {1} dict at level [{2}] @{3} not terminated", Parent(parent), cid, level, posai); break;
                case AtomError.DictSyntaxError: AddErrorFormat(PdfAClause.None, "{0} {1} dict at level [{2}] @{3} syntax error", Parent(parent), cid, level, posai); break;
                case AtomError.DictTooBig: FormatError(IsPdfAPart2Or3 ? PdfAClause.Part2_1_13 : PdfAClause.Part1_1_12, "{0} {1} dict at level [{2}] @{3} exceeds maximum length", new object[] { Parent(parent), cid, level, posai, (ulong)lim }); break;
                case AtomError.InlineImageNotTerminated: AddErrorFormat(PdfAClause.None, "{0} {1} inline image at level [{2}] @{3} not terminated", Parent(parent), cid, level, posai); break;
                case AtomError.InlineImageSyntaxError: AddErrorFormat(PdfAClause.None, "{0} {1} inline image at level [{2}] @{3} syntax error", Parent(parent), cid, level, posai); break;
                case AtomError.InlineImagePrematurelyTerminated: AddErrorFormat(PdfAClause.None, "{0} {1} integer atom [{2}] @{3} error", Parent(parent), cid, level, posai); break;
                // Integer overflow and underflow produce no report here, and neither does any
                // error value not listed in this switch.
                case AtomError.IntegerOverflow:
                case AtomError.IntegerUnderflow: break;
            }
        }
        #endregion

        /// <summary>
        /// A first object whose dictionary has a numeric Pages value from 1 up to (but not
        /// including) 2 sets the pre-linearised flag. The object must then end within the first
        /// 1024 bytes. Missing or non-numeric values count as 0 and skip both steps.
        /// </summary>
        public override void ReportFirstObject(IndirectObject o, ulong posEnd, ulong endai) {
            DictAtom dict = o == null ? null : (o.Atom as DictAtom);
            NumAtom pagesAtom = dict == null ? null : (dict[PdfAtoms.Pages] as NumAtom);
            double pages = pagesAtom == null ? 0 : pagesAtom.Real;
            if (pages >= 1 && pages < 2) {
                FlagHasPreLinearisedFirstPage = true;
                if (posEnd + endai > 1024) FormatError(PdfAClause.None, "first PDF object must not appear after 1024 bytes");
            }
            base.ReportFirstObject(o, posEnd, endai);
        }

        /// <summary>
        /// Finds the first item definition with this key and reports whether it carries the
        /// Required flag. A null definition, a missing item list or an unknown key gives false.
        /// </summary>
        static bool IsBuildInItem(DictDef dict, string key) {
            if (dict == null || dict.ItemDefs == null) return false;
            for (int i = 0; i < dict.ItemDefs.Length; i++) {
                if (dict.ItemDefs[i].Key == key) {
                    return (dict.ItemDefs[i].Value.Flags & ItemFlags.Required) == ItemFlags.Required;
                }
            }
            return false;
        }
 
        /// <summary>
        /// A null object matters only for the Catalog, where it means the file has no usable Root.
        /// </summary>
        public override void ReportObjectFix(IndirectObject o, PdfObjectType type, string key) {
            if (o == null) {
                if (type == PdfObjectType.Catalog) FormatError(PdfAClause.None, "PDF file does not contain a valid Root");
            } else {
                ObjectDef def = PdfAObjectDefinitions.GetDef(type);
                DictDef d = def as DictDef;
                DictAtom dict = (DictAtom)o.Atom; var itemDefs = d == null ? null : d.ItemDefs;
                // The entry is resolved before the null test, so a reference to a null object
                // counts as missing. def.CapTypeName is reached only after IsBuildInItem returned
                // true, which needs d, and so def, to be non-null.
                Atom value = dict[key]; if (IsNullResolved(o.Resolve(value))) {
                    if (IsBuildInItem(d, key)) AddErrorFormat(PdfAClause.None, GetFormat(def.CapTypeName), o.ID, null, FormatText("Required '{0}' fix item missing", new object[] { key }));
                } else if (itemDefs != null) {
                    // Each definition matching the key is validated on its own: a new format
                    // definition and validation context are built for it, ParseDictItem runs on
                    // the entry, and then Complete is called on that same context.
                    for (int i = 0; i < itemDefs.Length; i++) {
                        if (itemDefs[i].Key == key) {
                            FormatObjectDef<ObjectDef> def2 = new FormatObjectDef<ObjectDef>(d, o, new ValidationContext(d, dict));
                            ValidationObject parentDictVopRef = null; ItemFlags itf;
                            ParseDictItem(true, new FormatItemDef(ref def2, key), itemDefs[i].Value, value, null, null, ref parentDictVopRef, def2.Context, new DirectParent(dict, key), out itf);
                            def2.Context.Complete();
                        }
                    }
                }
            }
            base.ReportObjectFix(o, type, key);
        }

        /// <summary>
        /// The resolved value must be a NameAtom whose text equals fix. A missing value is reported
        /// only if the item is marked Required.
        /// </summary>
        public override void ReportObjectFix(IndirectObject o, PdfObjectType type, string key, string fix) {
            DictAtom dict = (DictAtom)o.Atom;
            Atom value = o.Resolve(dict[key]); if (IsNullResolved(value)) {
                ObjectDef def = PdfAObjectDefinitions.GetDef(type);
                if (IsBuildInItem(def as DictDef, key)) 
                    AddErrorFormat(PdfAClause.None, GetFormat(def.CapTypeName), o.ID, null, FormatText("Required '{0}' fix item '{1}' missing", new object[] { key, fix }));
            } else {
                NameAtom valNameAtom;
                if (!((valNameAtom = value as NameAtom) != null && valNameAtom.Text == fix)) AddErrorFormat(PdfAClause.None, GetFormat(PdfAObjectDefinitions.GetDef(type).CapTypeName), o.ID, null, FormatText("Fix item '{0}' must have value '{1}'", new object[] { key, fix }));
            }
            base.ReportObjectFix(o, type, key, fix);
        }

        /// <summary>
        /// The resolved value must be a NumAtom whose Num equals fix. Any other atom type is
        /// reported with the fix value.
        /// </summary>
        public override void ReportObjectFix(IndirectObject o, PdfObjectType type, string key, int fix) {
            DictAtom dict = (DictAtom)o.Atom;
            Atom value = o.Resolve(dict[key]); if (IsNullResolved(value)) {
                ObjectDef def = PdfAObjectDefinitions.GetDef(type);
                if (IsBuildInItem(def as DictDef, key))
                    AddErrorFormat(PdfAClause.None, GetFormat(def.CapTypeName), o.ID, null, FormatText("Required '{0}' fix item '{1}' missing", new object[] { key, fix }));
            } else {
                NumAtom valNumAtom;
                if (!((valNumAtom = value as NumAtom) != null && valNumAtom.Num == fix)) AddErrorFormat(PdfAClause.None, GetFormat(PdfAObjectDefinitions.GetDef(type).CapTypeName), o.ID, null, FormatText("Fix item '{0}' must have value '{1}'", new object[] { key, fix }));
            }
            base.ReportObjectFix(o, type, key, fix);
        }

        /// <summary>
        /// Real is compared with == against fix, so only an exact match passes; 1.0 matches a fix
        /// of 1, but a value that differs in any later decimal digit does not.
        /// </summary>
        public override void ReportObjectFix(IndirectObject o, PdfObjectType type, string key, double fix) {
            DictAtom dict = (DictAtom)o.Atom;
            Atom value = o.Resolve(dict[key]); if (IsNullResolved(value)) {
                ObjectDef def = PdfAObjectDefinitions.GetDef(type);
                if (IsBuildInItem(def as DictDef, key))
                    AddErrorFormat(PdfAClause.None, GetFormat(def.CapTypeName), o.ID, null, FormatText("Required '{0}' fix item '{1}' missing", new object[] { key, fix }));
            } else {
                NumAtom valNumAtom;
                if (!((valNumAtom = value as NumAtom) != null && valNumAtom.Real == fix)) AddErrorFormat(PdfAClause.None, GetFormat(PdfAObjectDefinitions.GetDef(type).CapTypeName), o.ID, null, FormatText("Fix item '{0}' must have value '{1}'", new object[] { key, fix }));
            }
            base.ReportObjectFix(o, type, key, fix);
        }
    }
}
