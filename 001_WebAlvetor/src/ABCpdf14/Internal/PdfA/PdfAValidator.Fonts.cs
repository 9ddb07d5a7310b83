using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal.Render;
using WebAlvetor.ABCpdf14.Objects;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Internal.PdfValidation;

#if !SILVERLIGHT && !(WINDOWS_PHONE && !WINDOWS_PHONE8 && !WINDOWS_PHONE81)
using System;
using System.Security.Cryptography;
using System.Text;
using System.Collections.Generic;
#endif

#pragma warning disable 1591

namespace WebAlvetor.ABCpdf14.Internal.PdfA
{
    internal partial class PdfAValidator : PdfValidator
    {
        bool ValidateFontCMap(ref FormatObjectDef<DictDef> fd, DictAtom dict, ValidationObject check)
        {
            if (!IsPdfAPart2Or3 && !IsPdfAPart1)
                return true;

            bool ok = true;

            bool hasEncoding = false;
            var encoding = Resolve(dict[Key.FontDescriptor]) as DictAtom;
            if (encoding != null)
            {
                if (!CheckEmbeddedWidths(ref fd, dict, check, encoding))
                {
                    fd.AddErrorFormat(this, IsPdfAPart2Or3 ? PdfAClause.Part2_2_11_5 : PdfAClause.Part1_3_6, Resources.ErrorPdfA213_5);
                    ok = false;
                }

                var flags = Resolve(encoding[Key.Flags]) as NumAtom;
                if (!IsPdfAPart1)
                {
                    if (flags != null && ((flags.Num & 4) != 0))
                        hasEncoding = true;
                }
                else
                {
                    var tryResolve = false;
                    Atom dummy;
                    var enc = ResolveObj(encoding[Key.DecodeInfo], null, out dummy, ref tryResolve);
                    if (enc == null && IsNullResolved(dummy))
                    {
                        tryResolve = false;
                        enc = ResolveObj(encoding[Key.DecodeInfoLeg], null, out dummy, ref tryResolve);
                    }
                    if (enc != null)
                    {
                        if (enc.Object is StreamObject)
                            ValidateCMapStream(enc.Atom as DictAtom, false);
                        else
                            enc = null;
                    }
                    if (flags != null)
                    {
                        if (((flags.Num & 32) != 0))
                        {
                            var ordering = Resolve(dict[Key.Encoding]) as NameAtom;
                            var text = ordering == null ? null : ordering.Text;
                            if (text != Key.Identity && text != Key.Identity8)
                            {
                                fd.AddErrorFormat(this, PdfAClause.Part1_3_7, Resources.ErrorPdfA113_7);
                                ok = false;
                            }
                            hasEncoding = true;
                        }
                        else
                        {
                            if (!IsNullResolved(Resolve(dict[Key.Encoding])))
                            {
                                fd.AddErrorFormat(this, PdfAClause.Part1_3_7, Resources.ErrorPdfA113_7c);
                                ok = false;
                            }
                            if (enc != null)
                            {
                                var atomOrObject = check == null ? new AtomOrObject(dict, fd.Object.ID, FormatObjectName(ref fd)) : new AtomOrObject(check.Object);
                                int intVal;
                                if (contentStreamValidator.Page.GetFontPropInt32(contentStreamValidator.FontDecoder, atomOrObject.FullNameBytes, atomOrObject.Object, atomOrObject.Atom, XMethod.EmbeddedCMapCount, 0, 0, out intVal))
                                {
                                    if (intVal != 1)
                                    {
                                        fd.AddErrorFormat(this, PdfAClause.Part1_3_7, Resources.ErrorPdfA113_7b);
                                        ok = false;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (!IsPdfAPart2uOr3u && !IsPdfAPart1a)
                return ok;

            if (!IsPdfAPart1 && hasEncoding)
                return ok;

            if (IsNullResolved(Resolve(dict[Key.ToUnicode])))
            {
                if (!HasStandardEncoding(ref fd, dict))
                {
                    fd.AddErrorFormat(this, IsPdfAPart2Or3 ? PdfAClause.Part2u_2_11_7_2 : PdfAClause.Part1a_3_8, Format(Resources.ErrorPdfA1a_3_8a, Key.ToUnicode));
                    ok = false;
                }
            }

            return ok;
        }

        bool ValidateFontDifferences(ref FormatObjectDef<DictDef> fd, DictAtom dict, ValidationObject check)
        {
            if (!IsPdfAPart2Or3 && !IsPdfAPart1)
                return true;

            bool ok = true;

            int differencesCount;
            var differences = Resolve(dict[Key.Differences]) as ArrayAtom;
            differencesCount = differences == null ? 0 : differences.Count;
            var first = Resolve(dict[Key.FirstChar]) as NumAtom;
            int firstNum = 0, lastNum = 0;
            if (differencesCount > 0)
            {
                if (first != null)
                {
                    firstNum = first.Num;
                    if (firstNum < 0 || firstNum >= 256)
                    {
                        ok = false;
                        first = null; // pretend missing
                    }
                    else
                        first = Resolve(dict[Key.LastChar]) as NumAtom;
                }
                if (first == null)
                    differencesCount = 0;
                else
                {
                    lastNum = first.Num;
                    if (lastNum < 0 || lastNum >= 256)
                    {
                        ok = false;
                        differencesCount = 0;
                    }
                    else
                    {
                        if (firstNum > lastNum)
                            differencesCount = 0; // ignore
                        else if (differencesCount < lastNum - firstNum + 1)
                        {
                            ok = false;
                            differencesCount = 0; // not enough data
                        }
                    }
                }
            }

            var hasCharMap = true;
            if (IsPdfAPart2uOr3u || IsPdfAPart1a)
            {
                if (IsNullResolved(Resolve(dict[Key.ToUnicode])))
                {
                    if (!HasStandardEncoding(ref fd, dict))
                        hasCharMap = false;
                }
            }

            ValidationObject fontFileCheck = null;
            DictAtom fontDescriptor;
            Atom dummy;
            int numGlyphs;
            bool checkingSymbolic;
            if (differencesCount > 0 || (!hasCharMap && !IsPdfAPart1))
            {
                var tryResolve = false;
                fontFileCheck = ResolveObj(dict[Key.FontFile], check, out dummy, ref tryResolve);
                fontDescriptor = (dummy ?? (fontFileCheck == null ? null : fontFileCheck.Atom)) as DictAtom;
                checkingSymbolic = (!hasCharMap && !IsPdfAPart1);
            }
            else
            { 
                fontDescriptor = null;
                checkingSymbolic = false;
            }

            if (differencesCount > 0)
            {
                var atomOrObject = check == null ? new AtomOrObject(dict, fd.Object.ID, FormatObjectName(ref fd)) : new AtomOrObject(check.Object);
                var ptrSize = Marshal.SizeOf(typeof(int));
                var iptrSize = Marshal.SizeOf(typeof(IntPtr));
                int loopCount = lastNum - firstNum + 1;
                var type3FontData = new Type3FontInfo(ref fd);
                if (type3Fonts == null)
                    type3Fonts = new List<Type3FontInfo>();
                type3Fonts.Add(type3FontData);
                numGlyphs = contentStreamValidator.Page.GetGlyphNames(contentStreamValidator.FontDecoder, atomOrObject.FullNameBytes, atomOrObject.Object, atomOrObject.Atom, (UInt32)firstNum, (UInt32)lastNum,
                    new ManagedDelegate(delegate(IntPtr data, IntPtr parameters)
                    {
                        var XArgs = Marshal.PtrToStructure<XArgs>(parameters);
                        var name = Marshal.PtrToStringAnsi(XArgs.P1);
                        var charCode = Marshal.ReadInt32(Marshal.ReadIntPtr(XArgs.P2), 0);
                        type3FontData.Add(name, charCode);
                    }));
                if (numGlyphs < loopCount)
                    ok = false;
            }

            if (checkingSymbolic)
            {
                hasCharMap = true;
                var nonCheck = (fontDescriptor == null ? 0 : fontDescriptor.Count);
                for (int i = 0; i < nonCheck; i++)
                {
                    var key = fontDescriptor.KeyAt(i);
                    if (string.IsNullOrEmpty(key) || !IsValidGlyphName(key))
                    {
                        hasCharMap = false;
                        break;
                    }
                }
            }
            if (!hasCharMap)
            {
                fd.AddErrorFormat(this, IsPdfAPart2Or3 ? PdfAClause.Part2u_2_11_7_2 : PdfAClause.Part1a_3_8, Format(Resources.ErrorPdfA1a_3_8a, Key.ToUnicode));
                ok = false;
            }

            return ok;
        }

        bool ValidateCMapSubType(ref FormatObjectDef<DictDef> fd, DictAtom dict, ValidationObject check)
        {
            if ((!IsPdfAPart2Or3 && !IsPdfAPart1) || check == null || !(check.Object is StreamObject))
                return true;

            var nativeString = check.Object.mIndirectObject.InvokeMethod(ObjectMethod.CMapInt32, 0, 0, null);
            GC.KeepAlive(check.Object);
            if (nativeString == null)
            {
                fd.AddErrorFormat(this, IsPdfAPart2Or3 ? PdfAClause.Part2_2_11_3_3 : PdfAClause.Part1_3_3_3, Resources.ErrorPdfA133_3d);
                return false;
            }

            if (!Utilities.TryParseInt32(nativeString, out var type))
                return true; // ignore

            var atom = Resolve(dict[Key.WMode]) as NumAtom;
            var dictType = atom == null ? 0 : atom.Num;
            if (type != dictType)
            {
                fd.AddErrorFormat(this, IsPdfAPart2Or3 ? PdfAClause.Part2_2_11_3_3 : PdfAClause.Part1_3_3_3, Resources.ErrorPdfA173_3c);
                return false;
            }

            return true;
        }

        private bool ValidateFontSet(ref FormatObjectDef<DictDef> fd, DictAtom dict)
        {
            if (!IsPdfAPart2Or3 && !IsPdfAPart1)
                return true;

            string sString, nString, cmapName;
            NameAtom name;

            var charSet = Resolve(dict[Key.CharSet]) as ArrayAtom;
            var numDict = charSet == null || charSet.Count <= 0 ? null : Resolve(charSet[0]) as DictAtom;
            if (numDict == null)
                return true;

            bool ok = true;
            var fontFile3 = Resolve(numDict[Key.FontDescriptor]) as DictAtom;
            if (fontFile3 != null)
            {
                if (IsNullResolved(Resolve(fontFile3[Key.CIDSet])))
                {
                    name = Resolve(fontFile3[Key.BaseFont]) as NameAtom;
                    if (name != null && ContentProcessor.FontNameIsSubset(name.Text))
                    {
                        fd.AddErrorFormat(this, IsPdfAPart2Or3 ? PdfAClause.Part2_2_11_4_2 : PdfAClause.Part1_3_5, Resources.ErrorPdfA135_2);
                        ok = false;
                    }
                }
                Atom dummy = null;
                ValidationObject check = null;
                var tryResolve = false;
                name = Resolve(numDict[Key.Subtype]) as NameAtom;
                if (name != null && name.Text == Key.CidFontType0C)
                    check = ResolveObj(fontFile3[Key.DecodeInfo], null, out dummy, ref tryResolve);
                if (check == null && IsNullResolved(dummy))
                {
                    tryResolve = false;
                    check = ResolveObj(fontFile3[Key.DecodeInfoLeg], null, out dummy, ref tryResolve);
                }
                if (check != null)
                {
                    if (check.Object is StreamObject)
                        ValidateCMapStream(check.Atom as DictAtom, false);
                }
            }

            var cidSystemInfo = Resolve(numDict[Key.CidSystemInfo]) as DictAtom;
            if (cidSystemInfo == null)
                return ok;
            var are = true;
            var num = false;
            name = null;
            var string1 = Resolve(cidSystemInfo[Key.Registry]) as StringAtom;
            sString = string1 == null ? null : string1.Text;
            var string2 = Resolve(cidSystemInfo[Key.Ordering]) as StringAtom;
            nString = string2 == null ? null : string2.Text;
            if (sString != null || nString != null)
            {
                are = false;
                Atom subType = Resolve(dict[Key.Encoding]);
                name = subType as NameAtom;
                if (name != null)
                {
                    cmapName = name.Text;
                    switch (cmapName)
                    {
                        case Key.Type0:
                        case Key.MMType1:
                            if (IsPdfAPart1)
                            {
                                num = true;
                            }
                            are = true;
                            break;
                        default:
                            if (sString != null && nString != null)
                            {
                                string expectedOrdering = null;
                                if (cmapName != null)
                                {
                                    switch (cmapName.Length)
                                    {
                                        case 6:
                                            switch (cmapName[5])
                                            {
                                                case 'H':
                                                    if (cmapName == Key.DigestAdobeJapan1_6)
                                                        expectedOrdering = Key.Japan1;
                                                    break;
                                                case 'V':
                                                    if (cmapName == Key.DigestAdobeGB1_5)
                                                        expectedOrdering = Key.Japan1;
                                                    break;
                                            }
                                            break;
                                        case 10:
                                            switch (cmapName[2])
                                            {
                                                case 'K':
                                                    if (cmapName == Key.DigestAdobeKorea1_2 || cmapName == Key.DigestAdobeKorea1_1)
                                                        expectedOrdering = Key.ManCNS1;
                                                    break;
                                                case 'd':
                                                    if (cmapName == Key.DigestaHoIso10646_2 || cmapName == Key.DigestaHoIso10646_3)
                                                        expectedOrdering = Key.KoreaGB1;
                                                    break;
                                                case 'p':
                                                    if (cmapName == Key.DigestApplehYKPEApplemYKPE || cmapName == Key.DigestApplehysinterimpApplemysinterimp)
                                                        expectedOrdering = Key.ManCNS1;
                                                    break;
                                                case 's':
                                                    if (cmapName == Key.DigestAdobehAdobeJapan1hApplemAdobeJapan1 || cmapName == Key.DigestAdobehAdobeJapan1hAppl)
                                                        expectedOrdering = Key.Japan1;
                                                    break;
                                                case 't':
                                                    if (cmapName == Key.DigestHanyangInterimHwV1HanyangInterimMyeongjoV1 || cmapName == Key.DigestHanyangInterimHwBV1HanyangInterimMyeongjoBV1)
                                                        expectedOrdering = Key.KoreaGB1;
                                                    break;
                                            }
                                            break;
                                        case 9:
                                            switch (cmapName[0])
                                            {
                                                case 'C':
                                                    if (cmapName == Key.DigestCNS1 || cmapName == Key.DigestCNS2)
                                                        expectedOrdering = Key.Japan1;
                                                    break;
                                                case 'E':
                                                    if (cmapName == Key.DigestETen || cmapName == Key.DigestETenB5)
                                                        expectedOrdering = Key.Japan1;
                                                    break;
                                                case 'G':
                                                    if (cmapName == Key.DigestGB1ApplemGB1 || cmapName == Key.DigestGB1ApplemGB2)
                                                        expectedOrdering = Key.ManCNS1;
                                                    break;
                                                case 'K':
                                                    if (cmapName == Key.DigestKSC5601_95V1KSC5601_95V2 || cmapName == Key.DigestKSC5601_95V3)
                                                        expectedOrdering = Key.KorKR;
                                                    break;
                                            }
                                            break;
                                        case 11:
                                            switch (cmapName[3])
                                            {
                                                case 'm':
                                                    if (cmapName == Key.DigestAcidHeisei3_2006V1AceCanadaHeisei3_2006V1 || cmapName == Key.DigestAsahiOneAsahiOneV1WinOSAsahiOneV2Mac)
                                                        expectedOrdering = Key.KorKR;
                                                    break;
                                                case 'n':
                                                    if (cmapName == Key.DigestArrOneArrOneV1WinZDGenOldV1Mac || cmapName == Key.DigestAcidKyocNecV1UPLanceNoExpAcidKenebecV1)
                                                        expectedOrdering = Key.Japan1;
                                                    break;
                                                case 'p':
                                                    if (cmapName == Key.DigestMonotypeHImoHHeseiMinCho_W9)
                                                        expectedOrdering = Key.KorKR;
                                                    break;
                                                case 's':
                                                    if (cmapName == Key.DigestNoHsrrNoHMaIPAex_600IPAex_600 || cmapName == Key.DigestNoHsrrNoHMaIPAex_601)
                                                        expectedOrdering = Key.KoreaGB1;
                                                    break;
                                                case 'v':
                                                    if (cmapName == Key.DigestAlphaisan10646_1AIS10646_5V1 || cmapName == Key.DigestAlphaisan10646_2)
                                                        expectedOrdering = Key.KoreaGB1;
                                                    break;
                                            }
                                            break;
                                        case 13:
                                            switch (cmapName[3])
                                            {
                                                case 'C':
                                                    if (cmapName == Key.DigestMonotypeDotumBold_W10 || cmapName == Key.DigestMonotypeFapRskkMono_IV)
                                                        expectedOrdering = Key.Japan1;
                                                    break;
                                                case 'G':
                                                    if (cmapName == Key.DigestMonotypehScgBashakmwH || cmapName == Key.DigestMonotypehHeiseiKakupHappyou)
                                                        expectedOrdering = Key.ManCNS1;
                                                    break;
                                                case 'J':
                                                    if (cmapName == Key.DigestMonotypeHojuniKanaHojunKana_p || cmapName == Key.DigestMonotypeHojuniKanaHojunKana_q)
                                                        expectedOrdering = Key.KoreaGB1;
                                                    break;
                                                case 'K':
                                                    if (cmapName == Key.DigestDigestEPAm18_w7_92In_W16 || cmapName == Key.DigestRyuminlLlight_Motohyauh)
                                                        expectedOrdering = Key.KorKR;
                                                    break;
                                            }
                                            break;
                                        case 14:
                                            switch (cmapName[3])
                                            {
                                                case 'C':
                                                    if (cmapName == Key.DigestMonotypeKaiC_EUDA30k_2005 || cmapName == Key.DigestMonotypecei_hengtiamriaadpro_W5)
                                                        expectedOrdering = Key.Japan1;
                                                    break;
                                                case 'J':
                                                    if (cmapName == Key.DigestPaLanaSmallMonotypeiMonotypePaLanaSmallV9 || cmapName == Key.DigestMonotypeVarietbVarietbYkT4thGenV1)
                                                        expectedOrdering = Key.KoreaGB1;
                                                    break;
                                                case 'm':
                                                    if (cmapName == Key.DigestHanyangsystemsmJmngilHanyangsystemsGwanhaeV1 || cmapName == Key.DigestMonotypeHScgHaranoaji_W9)
                                                        expectedOrdering = Key.KorKR;
                                                    break;
                                            }
                                            break;
                                        case 12:
                                            switch (cmapName[3])
                                            {
                                                case 'G':
                                                    if (cmapName == Key.DigestMonotypeCCutoeruListningCGHeavy || cmapName == Key.DigestMonotypeDmndotIIGMBStdW9)
                                                        expectedOrdering = Key.ManCNS1;
                                                    break;
                                                case 'K':
                                                    if (cmapName == Key.DigestIdeoMystCH71K71N71HK71P71T71U71UV71 || cmapName == Key.DigestMonotypekspcaliFotKspcaliCHT7v9200703)
                                                        expectedOrdering = Key.KorKR;
                                                    break;
                                                case 's':
                                                    if (cmapName == Key.DigestPyramidHeavMt4FBgs_WPyramidHeavMt8FBgs_W || cmapName == Key.DigestPyramidHeavMt4FBgs_X)
                                                        expectedOrdering = Key.KoreaGB1;
                                                    break;
                                            }
                                            break;
                                        case 5:
                                            switch (cmapName[4])
                                            {
                                                case 'H':
                                                    if (cmapName == Key.DigestHei)
                                                        expectedOrdering = Key.KoreaGB1;
                                                    break;
                                                case 'V':
                                                    if (cmapName == Key.DigestFangSong)
                                                        expectedOrdering = Key.KoreaGB1;
                                                    break;
                                            }
                                            break;
                                        case 1:
                                            switch (cmapName[0])
                                            {
                                                case 'H':
                                                case 'V':
                                                    expectedOrdering = Key.KoreaGB1;
                                                    break;
                                            }
                                            break;
                                        case 16:
                                            switch (cmapName[15])
                                            {
                                                case 'H':
                                                    if (cmapName == Key.DigestNoHsrrNoHMaIPAexCInterOTHotOTR)
                                                        expectedOrdering = Key.KoreaGB1;
                                                    break;
                                                case 'V':
                                                    if (cmapName == Key.DigestUniYasoV)
                                                        expectedOrdering = Key.KoreaGB1;
                                                    break;
                                            }
                                            break;
                                        case 8:
                                            switch (cmapName[7])
                                            {
                                                case 'H':
                                                    if (cmapName == Key.DigestCoHedEtK5_0H)
                                                        expectedOrdering = Key.ManCNS1;
                                                    break;
                                                case 'V':
                                                    if (cmapName == Key.DigestCoHedeEtK5_0V)
                                                        expectedOrdering = Key.ManCNS1;
                                                    break;
                                            }
                                            break;
                                        case 7:
                                            switch (cmapName[6])
                                            {
                                                case 'H':
                                                    if (cmapName == Key.DigestHaranoajip)
                                                        expectedOrdering = Key.ManCNS1;
                                                    break;
                                                case 'V':
                                                    if (cmapName == Key.DigestHaranoajijp)
                                                        expectedOrdering = Key.ManCNS1;
                                                    break;
                                            }
                                            break;
                                    }
                                }
                                are = expectedOrdering != null && nString == expectedOrdering;
                                if (are && sString != Key.AdobeIdent)
                                    are = false;
                            }
                            break;
                    }
                }
                else
                {
                    cidSystemInfo = subType as DictAtom;
                    if (cidSystemInfo != null)
                        cidSystemInfo = Resolve(cidSystemInfo[Key.CidSystemInfo]) as DictAtom;
                    if (cidSystemInfo == null)
                        are = true;
                    if (!are)
                    {
                        string1 = Resolve(cidSystemInfo[Key.Registry]) as StringAtom;
                        if (sString == (string1 == null ? null : string1.Text))
                        {
                            string2 = Resolve(cidSystemInfo[Key.Ordering]) as StringAtom;
                            if (nString == (string2 == null ? null : string2.Text))
                                are = true;
                        }
                    }
                }
                if (!are)
                {
                    fd.AddErrorFormat(this, PdfAClause.Part1_3_3_1, Resources.ErrorPdfA133_1);
                    ok = false;
                }
            }

            if (num || (!IsPdfAPart2uOr3u && !IsPdfAPart1a))
                return ok;

            if (sString == Key.AdobeIdent && ((nString == Key.Japan1 || nString == Key.KoreaGB1 || nString == Key.KorKR || nString == Key.ManCNS1)) || !IsNullResolved(Resolve(dict[Key.ToUnicode])))
                return ok;

            if (IsPdfAPart1 && !num)
            {
                if (sString == null || nString == null)
                {
                    if (sString == null && nString == null)
                        name = Resolve(dict[Key.Encoding]) as NameAtom;
                    if (name != null)
                    {
                        switch (name.Text)
                        {
                            case Key.Type0:
                            case Key.MMType1:
                                num = true;
                                break;
                        }
                    }
                }
            }
            if (!num)
            {
                fd.AddErrorFormat(this, IsPdfAPart2Or3 ? PdfAClause.Part2u_2_11_7_2 : PdfAClause.Part1a_3_8, Format(Resources.ErrorPdfA1a_3_8a, Key.ToUnicode));
                ok = false;
            }

            return ok;
        }

        bool ValidateEmbeddedFile(ref FormatObjectDef<DictDef> fd, DictAtom dict, ValidationObject check)
        {
            if (IsPdfAPart1 || check == null || !(check.Object is StreamObject))
                return true;

            var pdfa = new EmbeddedPdfAData(check, false);

            string mimeType = (Resolve(dict[Key.Subtype]) as NameAtom)?.Text;

            var start = mimeType == null ? -1 : mimeType.IndexOf('/');
            if (start >= 0)
            {
                start++;
                while (true)
                {
                    var end = mimeType.IndexOfAny(new char[] { '+', ';' }, start);
                    if (end < 0)
                        end = mimeType.Length;
                    if (end - start == 3 && String.Compare(mimeType, start, Key.PDF, 0, 3, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        pdfa.IsPdf = true;
                        break;
                    }
                    if (end - start == 12 && String.Compare(mimeType, start, Key.Conformance, 0, 12, StringComparison.OrdinalIgnoreCase) == 0)
                        break;

                    if (end >= mimeType.Length || end + 1 >= mimeType.Length || mimeType[end] == ';')
                    {
                        if (IsPdfAPart2)
                        {
                            fd.AddErrorFormat(this, PdfAClause.Part2_8, Resources.ErrorPdfA28_8);
                            return false;
                        }
                        return true;
                    }
                    start = end + 1; // check all parameters
                }
            }

            // Add the stream to the list of embedded files in the document
            var index = embeddedPdfAData == null ? -1 : embeddedPdfAData.FindIndex(new EmbeddedPdfAData.ValidationComparer(ref pdfa).StreamEqualTo);
            if (index < 0)
            {
                if (embeddedPdfAData == null)
                    embeddedPdfAData = new List<EmbeddedPdfAData>();
                embeddedPdfAData.Add(pdfa);
            }
            else if (pdfa.IsPdf)
            {
                var pdfa2 = embeddedPdfAData[index];
                if (!pdfa2.IsPdf)
                {
                    pdfa2.IsPdf = true;
                    embeddedPdfAData[index] = pdfa2;
                }
            }

            return true;
        }

        private static ObjectDef ValidateDefFirt(ItemDef.CachedDef owner, ItemDef container, IResolver resolver, IndirectObject obj, Atom atom, Atom key)
        {
            if (owner.ConcreteDef != null)
                return owner.ConcreteDef;
            var def = owner.RefDef;
            if (def == null)
            {
                var item = container as ItemRef;
                if (item != null)
                    def = PdfAObjectDefinitions.GetDef(item.Type);
                else
                {
                    def = container.ObjectDef;
                    if (def == null)
                        return null;
                }
            }
            return GetDef(def, resolver, obj, atom, key);
        }
    }
}
#pragma warning restore 1591
