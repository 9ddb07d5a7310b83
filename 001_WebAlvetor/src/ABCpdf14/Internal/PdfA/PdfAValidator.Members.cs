using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal.PdfValidation;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf14.Internal.PdfA
{
	// Members of PdfAValidator that its parts use and no file declares, written from their callers.
	// The name and message tables are hidden strings: each entry is a placeholder, its own name.
	internal partial class PdfAValidator
	{
		/// <summary>
		/// Outcome bits of a constraint check, ORed together across constraints and definitions.
		/// The low three bits are the state (StateMask); Valid masks the two bits that tell an
		/// ignored item (CantValidateStream) from a failed one (CantValidate).
		/// </summary>
		[Flags]
		private enum SignalResult
		{
			None = 0,
			Empty = None,
			Skip = 1,
			CantValidateStream = Skip,
			Failed = 2,
			CantValidate = Failed,
			Valid = Skip | Failed,
			Deferred = 4,
			Invalid = Deferred,
			DeferredFailed = Deferred | Failed,
			StateMask = Skip | Failed | Deferred,
			IgnoreItem = 8,
			IgnoredIfNotSignaled = IgnoreItem,
			Indirect = 16,
			disallowed = Indirect,
		}

		/// <summary>The header checks whose flags ReportFileHeader keeps.</summary>
		private const PdfValidationFlags HeaderFlags = PdfValidationFlags.FileHeader | PdfValidationFlags.FileHeaderSecondLine;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _HeaderState;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _HeaderErrors;

		/// <summary>Where the content stream validator is (contentStreamBalance), for GetTargetContainer.</summary>
		private static class VWhere
		{
			public const int ContentStreamArray = 1;
			public const int ContentStreamDict = 2;
		}

		/// <summary>The message's own text, which the caller hands in.</summary>
		private static string Localize(int key, string text) { return text; }

		private static string FormatMessage(string format, params object[] args) { return FormatString(format, args); }

		private static string Format(string format, params object[] args) { return FormatString(format, args); }

		private void Nonconforming(PdfAClause clause, string message) { AddClauseError(clause, message); }

		private void Fail(string message) { AddClauseError(PdfAClause.None, message); }

		private static class StringUtils
		{
			public static string Concat(params object[] args) { return string.Concat(args); }
		}

		private static class Names
		{
			public const string ID = nameof(ID);
			public const string Encrypt = nameof(Encrypt);
			public const string Length = nameof(Length);
			public const string Version = nameof(Version);
		}

		private static class PdfKeys
		{
			public const string W = nameof(W);
			public const string Width = nameof(Width);
			public const string BBox = nameof(BBox);
		}

		private static class PdfStrings_ABCpdf
		{
			public const string PdfAVersionA = nameof(PdfAVersionA);
			public const string PdfAVersionB = nameof(PdfAVersionB);
			public const string PdfAVersionC = nameof(PdfAVersionC);
			public const string strLevel = nameof(strLevel);
		}

		private static class PdfStrings_xlpdf
		{
			public const string PdfValNoVersionProvided = nameof(PdfValNoVersionProvided);
			public const string PdfValVersionIllFormed = nameof(PdfValVersionIllFormed);
			public const string PdfValLevelNotAvailable = nameof(PdfValLevelNotAvailable);
			public const string PdfValDocumentOptionsError = nameof(PdfValDocumentOptionsError);
		}

		private static class Resources
		{
			public const string ErrorPdfA113_7 = nameof(ErrorPdfA113_7);
			public const string ErrorPdfA113_7b = nameof(ErrorPdfA113_7b);
			public const string ErrorPdfA113_7c = nameof(ErrorPdfA113_7c);
			public const string ErrorPdfA133_1 = nameof(ErrorPdfA133_1);
			public const string ErrorPdfA133_3d = nameof(ErrorPdfA133_3d);
			public const string ErrorPdfA135_2 = nameof(ErrorPdfA135_2);
			public const string ErrorPdfA173_3c = nameof(ErrorPdfA173_3c);
			public const string ErrorPdfA1a_3_8a = nameof(ErrorPdfA1a_3_8a);
			public const string ErrorPdfA213_5 = nameof(ErrorPdfA213_5);
			public const string ErrorPdfA28_8 = nameof(ErrorPdfA28_8);
		}

		private static class Key
		{
			public const string AdobeIdent = nameof(AdobeIdent);
			public const string BaseFont = nameof(BaseFont);
			public const string CIDSet = nameof(CIDSet);
			public const string CharSet = nameof(CharSet);
			public const string CidFontType0C = nameof(CidFontType0C);
			public const string CidSystemInfo = nameof(CidSystemInfo);
			public const string Conformance = nameof(Conformance);
			public const string DecodeInfo = nameof(DecodeInfo);
			public const string DecodeInfoLeg = nameof(DecodeInfoLeg);
			public const string Differences = nameof(Differences);
			public const string DigestAcidHeisei3_2006V1AceCanadaHeisei3_2006V1 = nameof(DigestAcidHeisei3_2006V1AceCanadaHeisei3_2006V1);
			public const string DigestAcidKyocNecV1UPLanceNoExpAcidKenebecV1 = nameof(DigestAcidKyocNecV1UPLanceNoExpAcidKenebecV1);
			public const string DigestAdobeGB1_5 = nameof(DigestAdobeGB1_5);
			public const string DigestAdobeJapan1_6 = nameof(DigestAdobeJapan1_6);
			public const string DigestAdobeKorea1_1 = nameof(DigestAdobeKorea1_1);
			public const string DigestAdobeKorea1_2 = nameof(DigestAdobeKorea1_2);
			public const string DigestAdobehAdobeJapan1hAppl = nameof(DigestAdobehAdobeJapan1hAppl);
			public const string DigestAdobehAdobeJapan1hApplemAdobeJapan1 = nameof(DigestAdobehAdobeJapan1hApplemAdobeJapan1);
			public const string DigestAlphaisan10646_1AIS10646_5V1 = nameof(DigestAlphaisan10646_1AIS10646_5V1);
			public const string DigestAlphaisan10646_2 = nameof(DigestAlphaisan10646_2);
			public const string DigestApplehYKPEApplemYKPE = nameof(DigestApplehYKPEApplemYKPE);
			public const string DigestApplehysinterimpApplemysinterimp = nameof(DigestApplehysinterimpApplemysinterimp);
			public const string DigestArrOneArrOneV1WinZDGenOldV1Mac = nameof(DigestArrOneArrOneV1WinZDGenOldV1Mac);
			public const string DigestAsahiOneAsahiOneV1WinOSAsahiOneV2Mac = nameof(DigestAsahiOneAsahiOneV1WinOSAsahiOneV2Mac);
			public const string DigestCNS1 = nameof(DigestCNS1);
			public const string DigestCNS2 = nameof(DigestCNS2);
			public const string DigestCoHedEtK5_0H = nameof(DigestCoHedEtK5_0H);
			public const string DigestCoHedeEtK5_0V = nameof(DigestCoHedeEtK5_0V);
			public const string DigestDigestEPAm18_w7_92In_W16 = nameof(DigestDigestEPAm18_w7_92In_W16);
			public const string DigestETen = nameof(DigestETen);
			public const string DigestETenB5 = nameof(DigestETenB5);
			public const string DigestFangSong = nameof(DigestFangSong);
			public const string DigestGB1ApplemGB1 = nameof(DigestGB1ApplemGB1);
			public const string DigestGB1ApplemGB2 = nameof(DigestGB1ApplemGB2);
			public const string DigestHanyangInterimHwBV1HanyangInterimMyeongjoBV1 = nameof(DigestHanyangInterimHwBV1HanyangInterimMyeongjoBV1);
			public const string DigestHanyangInterimHwV1HanyangInterimMyeongjoV1 = nameof(DigestHanyangInterimHwV1HanyangInterimMyeongjoV1);
			public const string DigestHanyangsystemsmJmngilHanyangsystemsGwanhaeV1 = nameof(DigestHanyangsystemsmJmngilHanyangsystemsGwanhaeV1);
			public const string DigestHaranoajijp = nameof(DigestHaranoajijp);
			public const string DigestHaranoajip = nameof(DigestHaranoajip);
			public const string DigestHei = nameof(DigestHei);
			public const string DigestIdeoMystCH71K71N71HK71P71T71U71UV71 = nameof(DigestIdeoMystCH71K71N71HK71P71T71U71UV71);
			public const string DigestKSC5601_95V1KSC5601_95V2 = nameof(DigestKSC5601_95V1KSC5601_95V2);
			public const string DigestKSC5601_95V3 = nameof(DigestKSC5601_95V3);
			public const string DigestMonotypeCCutoeruListningCGHeavy = nameof(DigestMonotypeCCutoeruListningCGHeavy);
			public const string DigestMonotypeDmndotIIGMBStdW9 = nameof(DigestMonotypeDmndotIIGMBStdW9);
			public const string DigestMonotypeDotumBold_W10 = nameof(DigestMonotypeDotumBold_W10);
			public const string DigestMonotypeFapRskkMono_IV = nameof(DigestMonotypeFapRskkMono_IV);
			public const string DigestMonotypeHImoHHeseiMinCho_W9 = nameof(DigestMonotypeHImoHHeseiMinCho_W9);
			public const string DigestMonotypeHScgHaranoaji_W9 = nameof(DigestMonotypeHScgHaranoaji_W9);
			public const string DigestMonotypeHojuniKanaHojunKana_p = nameof(DigestMonotypeHojuniKanaHojunKana_p);
			public const string DigestMonotypeHojuniKanaHojunKana_q = nameof(DigestMonotypeHojuniKanaHojunKana_q);
			public const string DigestMonotypeKaiC_EUDA30k_2005 = nameof(DigestMonotypeKaiC_EUDA30k_2005);
			public const string DigestMonotypeVarietbVarietbYkT4thGenV1 = nameof(DigestMonotypeVarietbVarietbYkT4thGenV1);
			public const string DigestMonotypecei_hengtiamriaadpro_W5 = nameof(DigestMonotypecei_hengtiamriaadpro_W5);
			public const string DigestMonotypehHeiseiKakupHappyou = nameof(DigestMonotypehHeiseiKakupHappyou);
			public const string DigestMonotypehScgBashakmwH = nameof(DigestMonotypehScgBashakmwH);
			public const string DigestMonotypekspcaliFotKspcaliCHT7v9200703 = nameof(DigestMonotypekspcaliFotKspcaliCHT7v9200703);
			public const string DigestNoHsrrNoHMaIPAexCInterOTHotOTR = nameof(DigestNoHsrrNoHMaIPAexCInterOTHotOTR);
			public const string DigestNoHsrrNoHMaIPAex_600IPAex_600 = nameof(DigestNoHsrrNoHMaIPAex_600IPAex_600);
			public const string DigestNoHsrrNoHMaIPAex_601 = nameof(DigestNoHsrrNoHMaIPAex_601);
			public const string DigestPaLanaSmallMonotypeiMonotypePaLanaSmallV9 = nameof(DigestPaLanaSmallMonotypeiMonotypePaLanaSmallV9);
			public const string DigestPyramidHeavMt4FBgs_WPyramidHeavMt8FBgs_W = nameof(DigestPyramidHeavMt4FBgs_WPyramidHeavMt8FBgs_W);
			public const string DigestPyramidHeavMt4FBgs_X = nameof(DigestPyramidHeavMt4FBgs_X);
			public const string DigestRyuminlLlight_Motohyauh = nameof(DigestRyuminlLlight_Motohyauh);
			public const string DigestUniYasoV = nameof(DigestUniYasoV);
			public const string DigestaHoIso10646_2 = nameof(DigestaHoIso10646_2);
			public const string DigestaHoIso10646_3 = nameof(DigestaHoIso10646_3);
			public const string Encoding = nameof(Encoding);
			public const string FirstChar = nameof(FirstChar);
			public const string Flags = nameof(Flags);
			public const string FontDescriptor = nameof(FontDescriptor);
			public const string FontFile = nameof(FontFile);
			public const string Identity = nameof(Identity);
			public const string Identity8 = nameof(Identity8);
			public const string Japan1 = nameof(Japan1);
			public const string KorKR = nameof(KorKR);
			public const string KoreaGB1 = nameof(KoreaGB1);
			public const string LastChar = nameof(LastChar);
			public const string MMType1 = nameof(MMType1);
			public const string ManCNS1 = nameof(ManCNS1);
			public const string Ordering = nameof(Ordering);
			public const string PDF = nameof(PDF);
			public const string Registry = nameof(Registry);
			public const string Subtype = nameof(Subtype);
			public const string ToUnicode = nameof(ToUnicode);
			public const string Type0 = nameof(Type0);
			public const string WMode = nameof(WMode);
		}

		/// <summary>A conformance tag is set when the level is a PDF/A level.</summary>
		private static class DocConformanceTag
		{
			public const PdfALevel None = PdfALevel.Pdf;
		}

		private Atom Resolve(Atom atom) { return Resolve(atom, null); }

		/// <summary>The cache holds the delegates handed to the engine; it is made once.</summary>
		private void EnsureCache()
		{
			if (_cache.Invoke == null)
				_cache = new Cache(this);
		}

		/// <summary>Validates everything queued, with a new list of the streams it decompresses.</summary>
		private void ValidatePending()
		{
			ValidatePending(new List<StreamEntry>());
		}

		/// <summary>Hands the object to the check of its kind of definition.</summary>
		private bool ValidateObject(FormatObjectDef formatDef, PdfAClause clause, Atom atom, ValidationObject vobj, ValidationObject vobjContainer)
		{
			switch (formatDef.Def)
			{
				case NullDef _: return ValidateNull(formatDef.ToDef<NullDef>(), clause, atom as NullAtom, vobj, vobjContainer);
				case BoolDef _: return ValidateBool(formatDef.ToDef<BoolDef>(), clause, atom as BoolAtom, vobj, vobjContainer);
				case NumberDef _: return ValidateNumber(formatDef.ToDef<NumberDef>(), clause, atom as NumAtom, false, 0, vobj, vobjContainer);
				case StringDef _: return ValidateString(formatDef.ToDef<StringDef>(), clause, atom as StringAtom, vobj, vobjContainer);
				case NameDef _: return ValidateName(formatDef.ToDef<NameDef>(), clause, atom as NameAtom, null, vobj, vobjContainer);
				case ArrayDef _: return ValidateArray(formatDef.ToDef<ArrayDef>(), clause, atom as ArrayAtom, vobj, vobjContainer);
				case DictDef _: return ValidateDict(formatDef.ToDef<DictDef>(), clause, atom as DictAtom, vobj, vobjContainer);
				default: return true;
			}
		}

		private static readonly string[] StandardEncodingNames = { "StandardEncoding", "MacRomanEncoding", "WinAnsiEncoding", "MacExpertEncoding" };

		private static readonly string[] StandardFontNames = { "Times-Roman", "Times-Bold", "Times-Italic", "Times-BoldItalic", "Helvetica", "Helvetica-Bold", "Helvetica-Oblique", "Helvetica-BoldOblique", "Courier", "Courier-Bold", "Courier-Oblique", "Courier-BoldOblique", "Symbol", "ZapfDingbats" };

		private static bool IsStandardEncodingName(string name) { return Array.IndexOf(StandardEncodingNames, name) >= 0; }

		private static bool IsStandardFontName(string name) { return Array.IndexOf(StandardFontNames, name) >= 0; }

		/// <summary>
		/// A glyph name maps to Unicode when the glyph list holds it or it has the uniXXXX or uXXXX
		/// to uXXXXXX form.
		/// </summary>
		private static bool IsValidGlyphName(string name)
		{
			if (string.IsNullOrEmpty(name))
				return false;
			if (CFFConstants.AdobeGlyphToUnicode != null && CFFConstants.AdobeGlyphToUnicode.ContainsKey(name))
				return true;
			string hex = name.StartsWith("uni", StringComparison.Ordinal) ? name.Substring(3) : name.StartsWith("u", StringComparison.Ordinal) ? name.Substring(1) : null;
			if (hex == null || (name[1] == 'n' ? hex.Length == 0 || hex.Length % 4 != 0 : hex.Length < 4 || hex.Length > 6))
				return false;
			foreach (char ch in hex)
				if (!Uri.IsHexDigit(ch) || char.IsLower(ch))
					return false;
			return true;
		}

		/// <summary>The font programs met while checking fonts; ValidateFonts decodes each.</summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private List<DictAtom> fontPrograms;

		private void ValidateCMapStream(DictAtom fontProgram, bool release)
		{
			if (fontProgram == null)
				return;
			if (fontPrograms == null)
				fontPrograms = new List<DictAtom>();
			fontPrograms.Add(fontProgram);
		}

		/// <summary>
		/// Decodes every font program recorded by ValidateCMapStream, reporting one that can't be
		/// read, and keeps each decoded stream pinned in fonts until the caller releases it.
		/// </summary>
		private void ValidateFonts(List<PinnedFonts> fonts)
		{
			if (fontPrograms == null)
				return;
			foreach (ValidationObject vobj in ValidationObjects.Values)
			{
				StreamObject stream = vobj.Object as StreamObject;
				if (stream == null || !fontPrograms.Exists(program => Atom.NativeSame(program, vobj.Atom)))
					continue;
				DecompressedStream data = stream.GetStreamRawData(false);
				if (data == null || data.Data == IntPtr.Zero)
					ReportStreamRawDataFailure(stream);
				fonts.Add(new PinnedFonts { pin = data, dict = stream });
			}
		}

		private struct PinnedFonts
		{
			public DecompressedStream pin;
			public IndirectObject dict;
		}

		/// <summary>The two arguments the engine hands to a glyph callback.</summary>
		[StructLayout(LayoutKind.Sequential)]
		private struct XArgs
		{
			public IntPtr P1;
			public IntPtr P2;
		}

		/// <summary>Glyph widths callback of the embedded-widths check: the count the engine returns is what counts.</summary>
		private sealed class WidthsCheckState
		{
			public PdfAValidator Validator;
			public ArrayAtom Widths;
			public int FirstChar;
			public int IntSize;
			public string FontWidths;
			public HashSet<char> GoodCids;

			public void OnGlyphWidth(IntPtr data, IntPtr parameters) { }
		}

		/// <summary>Glyph names callback: an invalid name clears NamesValid.</summary>
		private sealed class GlyphNamesCheckState
		{
			public bool NamesValid;
			public int IntSize;
			public int PointerSize;

			public void OnGlyphName(IntPtr data, IntPtr parameters)
			{
				XArgs args = Marshal.PtrToStructure<XArgs>(parameters);
				if (!IsValidGlyphName(Marshal.PtrToStringAnsi(args.P1)))
					NamesValid = false;
			}
		}

		/// <summary>The glyph widths callback of the used-glyphs check, made once.</summary>
		private sealed class GlyphWidthsCallback
		{
			public static readonly GlyphWidthsCallback Instance = new GlyphWidthsCallback();
			public static ManagedDelegate Callback;

			public void OnGlyphWidths(IntPtr data, IntPtr parameters) { }
		}

		/// <summary>Finds the stream entry of one object.</summary>
		private sealed class StreamEntryFinder
		{
			public int ID;

			public bool Matches(StreamEntry entry) { return entry.Obj.ID == ID; }
		}

		/// <summary>
		/// State of one validation pass: the decompressed streams (Streams, ToRelease of them still to
		/// release), the count of uses of each stream object (UseCounts), and the stream getter (GetStream).
		/// </summary>
		private sealed class ValidationPassState
		{
			public StreamEntryFinder Finder;
			public List<StreamEntry> Streams;
			public Predicate<StreamEntry> FindStream;
			public KeyValueList<int, int> UseCounts;
			public int ToRelease;

			/// <summary>
			/// Gives the decompressed data of the stream, decompressing it on first use and keeping
			/// it for later calls; null when the data can't be read.
			/// </summary>
			public DecompressedStream GetStream(bool? release, IndirectObject obj, DecompressedStream data)
			{
				Finder.ID = obj.ID;
				int index = Streams.FindIndex(FindStream);
				if (index >= 0)
					return Streams[index].Data;
				if (data == null)
					data = obj.GetStreamRawData(release == true);
				if (data == null || data.Data == IntPtr.Zero)
					return null;
				Streams.Add(new StreamEntry(obj, data));
				ToRelease++;
				return data;
			}
		}

		/// <summary>Links form XObjects to the pages (or forms) that use them.</summary>
		private struct FormLinker
		{
			/// <summary>
			/// Adds the page, or each page of pageIds, to the users of each form; entry 0 of a
			/// form's array holds its flags.
			/// </summary>
			public void Link(ref SortedDictionary<int, int[]> formPages, List<int> formIds, int pageId, List<int> pageIds)
			{
				if (formPages == null)
					formPages = new SortedDictionary<int, int[]>();
				for (int i = 0; i < formIds.Count; i++)
				{
					int[] users;
					if (!formPages.TryGetValue(formIds[i], out users))
						users = new int[1];
					for (int p = 0, n = pageIds == null ? 1 : pageIds.Count; p < n; p++)
					{
						int id = pageIds == null ? pageId : pageIds[p];
						if (Array.IndexOf(users, id, 1) < 0)
						{
							Array.Resize(ref users, users.Length + 1);
							users[users.Length - 1] = id;
						}
					}
					formPages[formIds[i]] = users;
				}
			}
		}

		/// <summary>
		/// The bare output condition gets full validation of the output-intent object against its
		/// definition.
		/// </summary>
		private void ValidateOutputCondition(IndirectObject obj, string outputIntent) {
			ValidateObject(PdfAObjectDefinitions.GetDef(PdfObjectType.OutputIntent), null, outputIntent, obj, obj.Atom, null, null);
		}
	}
}
