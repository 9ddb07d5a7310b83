/*
 * Swaps embedded composite fonts for unembedded substitute fonts when every character drawn with
 * them fits a known encoding, then rewrites the affected text in the page content streams to
 * match. Unembed runs the stages in order: an optional repair pass on fonts whose codes fit in one
 * byte, candidate selection, reading each page's XML drawing into text nodes, gathering the code
 * points each candidate draws, picking a language encoding that covers them, recording the
 * content-stream spans to rewrite, rewriting the font dictionaries, and splicing re-encoded text
 * back into the streams. The stages share dictionaries keyed on the original font ID or on a
 * stream ID, and each stage reads what earlier ones filled, so their order is fixed. Fonts altered
 * by the repair pass but never converted get their saved value put back in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml;
using System.Globalization;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Atoms;

namespace WebAlvetor.ABCpdf11.Operations {

	/// <summary>
	/// Each call to Unembed reallocates the working maps. FixCorruptFonts writes refreshed font
	/// objects back into the array passed to the constructor, so the caller's array changes too.
	/// </summary>
	internal sealed class UnembedComplexFonts {
		private ReduceSizeOperation reduceSizeOperation;
		private FontObject[] fontsToProcess;
		/// <summary>
		/// Caller-owned map. PerformTextReplacements sets an entry to true for each page ID whose
		/// content stream received a rewritten text span.
		/// </summary>
		private IDictionary<int, bool> invalidPages;
		
		// this is all mutable state information - which makes this class neither re-entrant nor thread safe, however we don't really care about that 
		private IDictionary<int, string> previousSubType;
		/// <summary>
		/// Filled by SelectCandidates with the fonts that got a substitute name. LoadFontText
		/// ignores text drawn with any font missing from it.
		/// </summary>
		private IDictionary<int, FontCandidate> candidateFonts;
		/// <summary>
		/// Maps a page key to the text nodes of that page's XML drawing, in document order. Because
		/// the dictionary is sorted, pages are walked in ascending key order.
		/// </summary>
		private IDictionary<int, List<PageWithContents>> pageDetails;
		/// <summary>
		/// Memo for CachedResolvedAtom. Unresolved lookups are stored as 0 and come back from the
		/// cache without a second query.
		/// </summary>
		private Dictionary<PageFontKey, int> cachedDictRefs;

		// these maps are keyed on the id of the ORIGINAL font
		private IDictionary<int, SortedSet<int>> foundCharsTmp;
		/// <summary>
		/// Holds the language that IdentifyLanguage picked for each font. Its key set decides which
		/// fonts UpdateFonts converts and which spans get rewritten, and RestoreUnfixableFonts
		/// leaves these fonts alone.
		/// </summary>
		private IDictionary<int, LanguageType> doubleByteFontTypes;
		/// <summary>
		/// Maps a code point to the new character code for the chosen language, as returned by
		/// GetUcs4Encoding. EncodeText reads it only for Latin fonts.
		/// </summary>
		private IDictionary<int, IDictionary<int, char>> newFontEncodings;

		/// <summary>
		/// Maps a stream ID to the spans in that stream. PerformTextReplacements copies the bytes
		/// between spans, so each list must hold non-overlapping spans in ascending offset order,
		/// which is the order GetTextReplacements appended them.
		/// </summary>
		private IDictionary<int, List<TextReplacement>> textReplacements;
		/// <summary>
		/// Stops one span being rewritten twice when several pages, or one page twice, report the
		/// same stream, offset and length.
		/// </summary>
		private Dictionary<TextReplacement, bool> textReplacementsSeen;

		/// <summary>
		/// One rewritable text operator in a content stream. Equality and hashing use only stream
		/// ID, offset and length, so the fields filled in afterwards do not affect lookups in
		/// textReplacementsSeen.
		/// </summary>
		private sealed class TextReplacement : IEquatable<TextReplacement> {
			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public int ContentStreamId;
			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public int Offset;
			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public int Length;
			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public int PageId;
			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public string Operator;
			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public string[] OriginalTexts;
			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public string[] Spacings;
			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public int FontId;

			public TextReplacement(int contentStreamId, int offset, int length) {
				this.ContentStreamId = contentStreamId;
				this.Offset = offset;
				this.Length = length;
			}

			public bool Equals(TextReplacement other) {
				if (other == null)
					return false;
				return other.ContentStreamId == ContentStreamId && other.Offset == Offset && other.Length == Length;
			}

			/// <summary>
			/// Multiply-and-add hash. For stream 1, offset 2, length 3 it gives 17*23+1=392, then
			/// 392*23+2=9018, then 9018*23+3=207417; large values wrap in the default unchecked
			/// context.
			/// </summary>
			public override int GetHashCode() {
				const int PRIME = 23;
				int hash = 17;
				
				hash = hash * PRIME + this.ContentStreamId.GetHashCode();
				hash = hash * PRIME + this.Offset.GetHashCode();
				hash = hash * PRIME + this.Length.GetHashCode();

				return hash;
			}
		}
		
		/// <summary>
		/// One text element read from a page drawing. ContentStreamOffset is -1 when its attribute
		/// is absent or unparsable, FontId stays 0 when the font key cannot be resolved, and
		/// SubText holds one entry per child node.
		/// </summary>
		private sealed class PageWithContents {
			public int ContentStreamId, ContentStreamOffset, ContentStreamLength;
			public int FontId;
			public string Operator;
			public string[] SubText;
		}

		/// <summary>
		/// SubstituteName is the name given to the new font object. DoubleByteLanguages, when
		/// non-null, lists the languages IdentifyLanguage tries right after Latin.
		/// </summary>
		internal sealed class FontCandidate {
			public FontObject Font;
			public string SubstituteName;
			public IList<LanguageType> DoubleByteLanguages;
		}

		// you construct this class and then call Unembed, which does everything in a lot of steps
		public UnembedComplexFonts(ReduceSizeOperation op, FontObject[] fonts, IDictionary<int, bool> invalidPages) {
			this.reduceSizeOperation = op;
			this.fontsToProcess = fonts;
			this.invalidPages = invalidPages;
		}

		/// <summary>
		/// The maps are created here rather than in the constructor, so each call starts from empty
		/// state.
		/// </summary>
		public void Unembed() {
			previousSubType = new SortedDictionary<int, string>();
			candidateFonts = new SortedDictionary<int, FontCandidate>();
			pageDetails = new SortedDictionary<int, List<PageWithContents>>();
			cachedDictRefs = new Dictionary<PageFontKey, int>();
			foundCharsTmp = new SortedDictionary<int, SortedSet<int>>();
			doubleByteFontTypes = new SortedDictionary<int, LanguageType>();
			newFontEncodings = new SortedDictionary<int, IDictionary<int, char>>();
			textReplacements = new SortedDictionary<int, List<TextReplacement>>();
			textReplacementsSeen = new Dictionary<TextReplacement, bool>();
			// Runs before selection so that SelectCandidates and the later stages see the
			// refreshed font objects it stores back in fontsToProcess.
			if (reduceSizeOperation.UnembedCorruptFonts)
				FixCorruptFonts();
			try {
				// Returning from inside the try still runs RestoreUnfixableFonts, so repaired
				// fonts are put back even when nothing is converted.
				if (SelectCandidates() <= 0)
					return;
				LoadPages();
				LoadFontText();
				// Zero means no candidate's characters fit any tried encoding, so neither fonts
				// nor streams are touched.
				if (IdentifyLanguage() == 0)
					return;
				GetTextReplacements();
				UpdateFonts();
				PerformTextReplacements();
			} finally {
				RestoreUnfixableFonts();
			}
		}
		
		/// <summary>
		/// Each font that passes every guard below has its current value under the restorable key
		/// saved, gets a width array and replacement dictionary entries, has an old value copied
		/// into a new object, and is re-read through Transcode. A second pass then points one entry
		/// of any font whose value is a name with a given prefix at one shared, Flate-compressed
		/// stream.
		/// </summary>
		public void FixCorruptFonts() {
			// Created lazily in the second pass and shared by every font that needs it, so at most
			// one such stream is added per call.
			StreamObject stream = null;
			for (int i = 0; i < fontsToProcess.Length; i++) {
				Doc doc = reduceSizeOperation.PageContents.Doc;
				FontObject font = fontsToProcess[i];
				
				if (doc.GetInfo(font.ID, StringHelper.DecodeString(1512977069)) != StringHelper.DecodeString(1512984484))
					continue;
				
				if (!string.IsNullOrEmpty(doc.GetInfo(font.ID, StringHelper.DecodeString(1512979748)))) 
					continue;
				
				int glyphCount = doc.GetInfoInt(font.ID, StringHelper.DecodeString(1512984503));
				if (glyphCount == 0)
					continue;
				
				if (font.EmbeddedFont == null)
					continue;
				
				int firstChar = doc.GetInfoInt(font.ID, StringHelper.DecodeString(1512984472));
				if (firstChar > 255)
					continue;
				
				int lastChar = doc.GetInfoInt(font.ID, StringHelper.DecodeString(1512984418));
				// Skips fonts whose range is reversed or reaches past one byte. With firstChar 32
				// and lastChar 126, the width loop below runs 95 times.
				if (lastChar < firstChar || lastChar > 255)
					continue;

				if (doc.GetInfo(font.ID, StringHelper.DecodeString(1512984439)) == string.Empty)
					continue;
				
				// Saved before the same key is overwritten further down. RestoreUnfixableFonts
				// writes it back unless the font ends up converted.
				previousSubType[font.ID] = doc.GetInfo(font.ID, StringHelper.DecodeString(1512977363));
				
				string fontDescriptorRef = doc.GetInfo(font.ID, StringHelper.DecodeString(1512984409));
				string fontName = font.BaseFont;

				int[] glyphCounts = new int[lastChar - firstChar + 1];
				StringBuilder widths = new StringBuilder(StringHelper.DecodeString(1512969525) + firstChar + StringHelper.DecodeString(1512969525));
				// Widths are looked up with keys built from the zero-based loop index, one per
				// code in the range, and each width is followed by a space.
				for (int thisChar = 0; thisChar < glyphCounts.Length; thisChar++) {
					int charWidth = doc.GetInfoInt(font.ID, StringHelper.DecodeString(1512984369) + thisChar + StringHelper.DecodeString(1512976751));
					widths.Append(charWidth);
					widths.Append(' ');
				}
				widths.Append(StringHelper.DecodeString(1512984320));

				doc.SetInfo(font.ID, StringHelper.DecodeString(1512979206), StringHelper.DecodeString(1512984345));
				doc.SetInfo(font.ID, StringHelper.DecodeString(1512983789), StringHelper.DecodeString(1512983798));
				doc.SetInfo(font.ID, StringHelper.DecodeString(1512987383), widths.ToString());
				// Copied only when the value read earlier was non-empty.
				if (!string.IsNullOrEmpty(fontDescriptorRef))
					doc.SetInfo(font.ID, StringHelper.DecodeString(1512983735), fontDescriptorRef.ToString());
				doc.SetInfo(font.ID, StringHelper.DecodeString(1512983693), string.Empty);
				doc.SetInfo(font.ID, StringHelper.DecodeString(1512983702), string.Empty);
				doc.SetInfo(font.ID, StringHelper.DecodeString(1512983674), string.Empty);

				// The current value of this key is turned into a new object before the key is
				// reassigned, and that object's ID is stored under another key below.
				string fontStreamRef = doc.GetInfo(font.ID, StringHelper.DecodeString(1512977363));
				int fontStreamIndex = doc.AddObject(fontStreamRef);
				
				doc.SetInfo(font.ID, StringHelper.DecodeString(1512977363), StringHelper.DecodeString(1512983624));
				doc.SetInfo(font.ID, StringHelper.DecodeString(1512977122), fontName);
				doc.SetInfo(font.ID, StringHelper.DecodeString(1512984503), glyphCount);
				doc.SetInfo(font.ID, StringHelper.DecodeString(1512983562), fontStreamIndex);

				// Transcode returns a new object, which replaces the entry in fontsToProcess so
				// later stages work with the rewritten dictionary.
				FontObject refreshedFont = font.Transcode() as FontObject;
				fontsToProcess[i] = refreshedFont;
			}

			// This pass covers every font, including those the first loop skipped.
			string symbolsNullStreamAtom = StringHelper.DecodeString(1512979679);
			foreach (FontObject font in fontsToProcess) {
				// Fonts whose entry does not resolve to a name are skipped.
				string fontStreamRef = Atom.GetName(font.Resolve(Atom.GetItem(font.Atom, symbolsNullStreamAtom)));
				if (fontStreamRef == null)
					continue;
				if (!fontStreamRef.StartsWith(StringHelper.DecodeString(1512983572)))
					continue;
				
				if (stream == null) {
					stream = new StreamObject(reduceSizeOperation.PageContents.Doc.ObjectSoup);
					stream.SetText(StringHelper.DecodeString(1512984039));
					stream.CompressFlate();
				}
				
				Atom.SetItem(font.Atom, symbolsNullStreamAtom, new RefAtom(stream));
			}
		}

		// Doesn't rewrite font widths or modify the font encoding, so this step only works with composite fonts
		public int SelectCandidates() {
			// Keeps only composite fonts with a non-zero value under the first key; identity fonts
			// also need a non-zero index, and other fonts need an embedded font. Event handlers
			// may cancel a font in OnProcessingObject, and each font not cancelled raises
			// OnProcessedObject whether or not a substitute is found.
			foreach (FontObject font in fontsToProcess) {
				if (!font.IsComposite)
					continue;
				
				if (reduceSizeOperation.PageContents.Doc.GetInfoInt(font.ID, StringHelper.DecodeString(1512981157)) == 0)
					continue;

				bool identity = font.IsIdentity;
				int fontStreamIndex = reduceSizeOperation.PageContents.Doc.GetInfoInt(font.ID, StringHelper.DecodeString(1512984503));
				if (identity && fontStreamIndex == 0)
					continue;

				if (!identity && font.EmbeddedFont == null)
					continue;

				ProcessingObjectEventArgs poe = new ProcessingObjectEventArgs(font, new ProcessingInfo(ProcessingSourceType.Font));
				reduceSizeOperation.OnProcessingObject(poe);
				if (poe.Cancel)
					continue;

				FontCandidate candidate = new FontCandidate();

				// A null name drops the font. Add throws if fontsToProcess contains the same font
				// ID twice.
				string substituteFontName = ReduceSizeInternal.FindSubstituteFont(font.BaseFont, this.reduceSizeOperation.UnembedUnusualFonts, candidate);
				if (substituteFontName != null) {
					candidate.Font = font;
					candidate.SubstituteName = substituteFontName;
					candidateFonts.Add(font.ID, candidate);
				}

				ProcessedObjectEventArgs poe2 = new ProcessedObjectEventArgs(font, true);
				poe2.Tag = poe.Tag;
				reduceSizeOperation.OnProcessedObject(poe2);
			}
			return candidateFonts.Count;
		}

		public void LoadPages() {
			Doc doc = this.reduceSizeOperation.PageContents.Doc;
			// Builds one list per page, keyed as in PageXml.
			foreach (KeyValuePair<int, PageContents.PageXmlData> kvp in this.reduceSizeOperation.PageContents.PageXml) {
				List<PageWithContents> details = this.GetPageTexts(doc, kvp.Value);
				this.pageDetails.Add(kvp.Key, details);
			}
		}

		// one of the trickiest parts - get all chars from all selected pages used by all selected fonts
		public void LoadFontText() {
			Doc doc = this.reduceSizeOperation.PageContents.Doc;
			// Builds one code point set per font across all pages, so a font used on several pages
			// gets the union of their characters.
			foreach (KeyValuePair<int, List<PageWithContents>> page in this.pageDetails) {
				doc.PageNumber = page.Key;
				_ = doc.Page;  // The font resources should be initialized by this

				foreach (PageWithContents pageContents in page.Value) {
					// Text nodes whose font is not a candidate contribute nothing.
					if (!this.candidateFonts.ContainsKey(pageContents.FontId))
						continue;

					SortedSet<int> newChars;
					if (!this.foundCharsTmp.TryGetValue(pageContents.FontId, out newChars)) {
						newChars = new SortedSet<int>();
						this.foundCharsTmp.Add(pageContents.FontId, newChars);
					}
					for (int i = 0; i < pageContents.SubText.Length; i++) {
						string text = pageContents.SubText[i];
						for (int x = 0; x < text.Length; ) {
							// A surrogate pair counts as one code point: "A" followed by U+1F600
							// adds 0x41 and 0x1F600. A lone surrogate is added as its own UTF-16
							// value.
							bool isPair = (x + 1 < text.Length && char.IsSurrogatePair(text, x));
							int ucs = isPair ? char.ConvertToUtf32(text, x) : text[x];
							newChars.Add(ucs);
							x += isPair ? 2 : 1;
						}
					}
				}
			}
		}

		/// <summary>
		/// For each font with gathered characters, picks the first language whose encoding map
		/// holds every code point. Only Latin is tried unless the candidate lists extra languages;
		/// once Latin fails, those extras found in the array are moved to the slots after it, each
		/// one raising the loop bound. With extras Korean then Japanese, Korean moves from index 4
		/// to 1 and the bound becomes 2; Japanese is then found at index 2 with no move and the
		/// bound becomes 3, so Latin, Korean and Japanese are tried in that order.
		/// </summary>
		public int IdentifyLanguage() {
			foreach (KeyValuePair<int, SortedSet<int>> kvp in this.foundCharsTmp) {
				// Rebuilt per font, since the reordering below would otherwise carry over to the
				// next font.
				LanguageType[] doubleByteCageLanguages = new LanguageType[] { LanguageType.Latin, LanguageType.Japanese, LanguageType.ChineseS, LanguageType.ChineseT, LanguageType.Korean };
				int knownAndCachable = 1;
				FontCandidate candidate = this.candidateFonts[kvp.Key];

				for (int i = 0; i < knownAndCachable; i++) {
					LanguageType db = doubleByteCageLanguages[i];
					bool isVertical = candidate.Font.IsVertical;
					// Vertical fonts never take Latin. The null map forces allEncoded to false,
					// which still lets the extra languages be pushed in.
					bool skipLatin = db == LanguageType.Latin && isVertical;
					var toUcs4 = skipLatin ? null : ObjectUtils.GetUcs4Encoding(db.ToString(), isVertical);
					bool allEncoded = toUcs4 != null;
					// An empty set leaves allEncoded true, so such a font takes the first non-null
					// map.
					foreach (int val in kvp.Value) {
						if (!allEncoded || !toUcs4.ContainsKey(val)) {
							allEncoded = false;
							break;
						}
					}

					if (allEncoded) {
						this.doubleByteFontTypes[kvp.Key] = db;
						this.newFontEncodings[kvp.Key] = toUcs4;
						break;
					} else if (i == 0 && candidate.DoubleByteLanguages != null) {
						// we have a set of EXTRA languages we wish to try first, so push these to the front
						for (int x = 0; x < candidate.DoubleByteLanguages.Count; x++) {
							db = candidate.DoubleByteLanguages[x];
							// The search starts past the slots already filled, so extras missing
							// from the array, or listed twice, are skipped.
							int index = Array.IndexOf(doubleByteCageLanguages, db, knownAndCachable);
							if (index >= 0) {
								if (index > knownAndCachable) {
									// Shifts the entries between the insertion slot and the found
									// index one place right, then puts the language into the freed
									// slot.
									Array.Copy(doubleByteCageLanguages, knownAndCachable, doubleByteCageLanguages, knownAndCachable + 1, index - knownAndCachable);
									doubleByteCageLanguages[knownAndCachable] = db;
								}
								// Stops adding once all five entries are in play.
								if (++knownAndCachable >= doubleByteCageLanguages.Length)
									break;
							}
						}
					}
				}
			}

			// Fonts with no covering language get no entry and are left as they are.
			return this.doubleByteFontTypes.Count;
		}

		/// <summary>
		/// Returns the map from new character code to old code point. The Unicode type has no such
		/// map and throws.
		/// </summary>
		private static IDictionary<char, int> ObjFromUcs4(LanguageType type, bool vertical) {
			if (type == LanguageType.Unicode)
				throw PDFException.Create(StringHelper.DecodeString(1512977257));
			return ObjectUtils.GetToUcs4Encoding(type.ToString(), vertical);
		}

		/// <summary>
		/// Returns the reverse of ObjFromUcs4, from old code point to new character code. It also
		/// throws for Unicode.
		/// </summary>
		private static IDictionary<int, char> Ucs4frObj(LanguageType type, bool vertical) {
			if (type == LanguageType.Unicode)
				throw PDFException.Create(StringHelper.DecodeString(1512977257));
			return ObjectUtils.GetUcs4Encoding(type.ToString(), vertical);
		}

		// stage two is analyze pages and determine what we need to change
		public void GetTextReplacements() {
			Doc doc = this.reduceSizeOperation.PageContents.Doc;
			// Visits only text nodes whose font got a language. The resulting spans are grouped by
			// content stream, in page order and, within a page, in document order.
			foreach (KeyValuePair<int, List<PageWithContents>> page in this.pageDetails) {
				doc.PageNumber = page.Key;
				_ = doc.Page;  // The font resources should be initialized by this

				foreach (PageWithContents pageContents in page.Value) {
					if (!this.doubleByteFontTypes.ContainsKey(pageContents.FontId))
						continue;

					TextReplacement replacement = this.GetTextReplacements(pageContents, page.Key);
					if (replacement == null)
						continue;

					if (!this.textReplacements.TryGetValue(replacement.ContentStreamId, out List<TextReplacement> list)) {
						list = new List<TextReplacement>();
						this.textReplacements[replacement.ContentStreamId] = list;
					}
						
					list.Add(replacement);
				}
			}
		}

		// will return null if we don't actually find anything we can replace
		private TextReplacement GetTextReplacements(PageWithContents pageContents, int pageId) {
			// not found on page, or found on embedded stream, etc
			if (pageContents.ContentStreamId == 0 || pageContents.ContentStreamOffset < 0 || pageContents.ContentStreamLength <= 0)
				return null;

			// The span is marked as seen before the operator check, so a span rejected for a null
			// operator is not offered again by another page.
			TextReplacement replacement = new TextReplacement(pageContents.ContentStreamId, pageContents.ContentStreamOffset, pageContents.ContentStreamLength);
			if (this.textReplacementsSeen.ContainsKey(replacement))
				return null; // we've already processed this stream earlier on in this page, or another page

			this.textReplacementsSeen[replacement] = true;
			// Records the first page that reported this span; PerformTextReplacements later flags
			// this page in invalidPages.
			replacement.PageId = pageId;

			if (pageContents.Operator == null)
				return null;

			// determine if we support this operator
			foreach (string textOp in new string[] { StringHelper.DecodeString(1512966541), StringHelper.DecodeString(1512982711), StringHelper.DecodeString(1512982719), StringHelper.DecodeString(1512966554) }) {
				if (pageContents.Operator.EndsWith(textOp, StringComparison.InvariantCulture)) {
					replacement.Operator = textOp;
					break;
				}
			}

			// Spacings are only worked out when the operator split the text into more than one
			// piece.
			replacement.OriginalTexts = pageContents.SubText;
			// now we figure out the number of spaces between each subtext
			if (replacement.OriginalTexts.Length > 1) {
				// Parses the whole operator text as an atom. The cast throws unless the result is
				// an array.
				ArrayAtom array = (ArrayAtom) Atom.FromString(pageContents.Operator);
				int count = array.Count;
				// One slot before each text piece, plus one after the last.
				replacement.Spacings = new string[replacement.OriginalTexts.Length + 1];
				// now the tricky bit: all the floating point numbers that add up to make these spaces
				// i.e. [ (VA) 10 20 -30 (VA) 2 .2 ]
				for (int i = 0, ix = 0; i < count && ix < replacement.Spacings.Length; ix++) {
					double? number = null;
					bool combined = false;
					while (i < count) {
						Atom atom = array[i];
						i++;
						if (ix < replacement.OriginalTexts.Length && atom is StringAtom)
							break;
						if (atom is NumAtom @num) {
							number = (number ?? 0) + num.Real;
							if (replacement.Spacings[ix] == null)
								replacement.Spacings[ix] = num.ToString();
							else
								combined = true;
						}
					}

					// A slot with no numbers leaves number null, which does not equal 0, so the
					// slot stays null.
					if (number == 0)
						replacement.Spacings[ix] = null;
					else if (combined)
						replacement.Spacings[ix] = number.Value.ToString(StringHelper.DecodeString(1512981124), NumberFormatInfo.InvariantInfo);
				}
			}

			replacement.FontId = pageContents.FontId;

			return replacement;
		}

		/// <summary>
		/// For each font given a language, creates a new object from a value of the old descendant,
		/// links it from the old font, names it after the substitute and unembeds it, then writes
		/// language-specific entries. The four double-byte languages set a per-language prefix plus
		/// H or V and a width string with default 1000. Latin instead sets single-byte entries,
		/// syncs a missing width, marks the font nonsymbolic and builds widths with the help of the
		/// font file's glyph bitmap.
		/// </summary>
		public void UpdateFonts() {
			foreach (KeyValuePair<int, LanguageType> kvp in this.doubleByteFontTypes) {
				int oldFontId = kvp.Key;
				LanguageType languageType = kvp.Value;

				FontCandidate candidate = this.candidateFonts[oldFontId];
				Doc doc = this.reduceSizeOperation.PageContents.Doc;

				bool isVertical = candidate.Font.IsVertical;

				// Widths of the original font, taken before its dictionary is edited below.
				var oldFontInfo = candidate.Font.Widths;

				// Only the Latin branch uses the old font's code-to-character map; for other
				// languages it is null.
				var unicodeCompatibleFontEncoding = languageType == LanguageType.Latin ? candidate.Font.EncodingToChar : null;

				// first create a whole new font object
				int oldDescendantSubtypeId = doc.GetInfoInt(oldFontId, StringHelper.DecodeString(1512981157));
				// The new object's ID is written into the old font under a second key, and the
				// first key is cleared.
				int descendantSubSubtypeId = doc.AddObject(doc.GetInfo(oldDescendantSubtypeId, StringHelper.DecodeString(1512977363)));
				doc.SetInfo(oldFontId, StringHelper.DecodeString(1512979456), string.Empty);
				doc.SetInfo(oldFontId, StringHelper.DecodeString(1512983562), descendantSubSubtypeId);

				// put font identifier in
				doc.SetInfo(descendantSubSubtypeId, StringHelper.DecodeString(1512977122), candidate.SubstituteName);

				// this will add the new font to the doc.ObjectSoup, so it will be written out
				// later on
				FontObject descendantSubSub = (FontObject) doc.ObjectSoup[descendantSubSubtypeId];
				descendantSubSub.UnembedSimpleFontNoChecks();
				// This ID is the object the Latin branch edits for missing width and flags.
				int oldFontFileId = doc.GetInfoInt(descendantSubSubtypeId, StringHelper.DecodeString(1512979912));
				
				doc.SetInfo(oldFontId, StringHelper.DecodeString(1512981142), string.Empty);
				doc.SetInfo(oldFontId, StringHelper.DecodeString(1512977122), descendantSubSub.BaseFont);		
				doc.SetInfo(descendantSubSubtypeId, StringHelper.DecodeString(1512981115), string.Empty);
				// Appended to the language prefix, so a horizontal Korean font gets the Korean
				// prefix followed by H.
				char s = isVertical ? 'V' : 'H';

				switch (languageType) {
					case LanguageType.Korean:
						doc.SetInfo(oldFontId, StringHelper.DecodeString(1512981058), StringHelper.DecodeString(1512981074) + s);
						doc.SetInfo(descendantSubSubtypeId, StringHelper.DecodeString(1512981025), string.Empty);
						doc.SetInfo(descendantSubSubtypeId, StringHelper.DecodeString(1512983789), StringHelper.DecodeString(1512981045));
						doc.SetInfo(descendantSubSubtypeId, StringHelper.DecodeString(1512981492), string.Empty);
						// Widths come from the five-argument GetMatrixString, limited to the code
						// points gathered for this font.
						doc.SetInfo(descendantSubSubtypeId, StringHelper.DecodeString(1512987383), GetMatrixString(languageType, isVertical, oldFontInfo, 1000, this.foundCharsTmp[oldFontId]));
						doc.GetInfo(oldFontId, StringHelper.DecodeString(1512977345));
						break;

					case LanguageType.Japanese:
						doc.SetInfo(oldFontId, StringHelper.DecodeString(1512981058), StringHelper.DecodeString(1512981446) + s);
						doc.SetInfo(descendantSubSubtypeId, StringHelper.DecodeString(1512981025), string.Empty);
						doc.SetInfo(descendantSubSubtypeId, StringHelper.DecodeString(1512983789), StringHelper.DecodeString(1512981418));
						doc.SetInfo(descendantSubSubtypeId, StringHelper.DecodeString(1512981492), string.Empty);
						doc.SetInfo(descendantSubSubtypeId, StringHelper.DecodeString(1512987383), GetMatrixString(languageType, isVertical, oldFontInfo, 1000, this.foundCharsTmp[oldFontId]));
						doc.GetInfo(oldFontId, StringHelper.DecodeString(1512977345));
						break;

					case LanguageType.ChineseS:
						doc.SetInfo(oldFontId, StringHelper.DecodeString(1512981058), StringHelper.DecodeString(1512981397) + s);
						doc.SetInfo(descendantSubSubtypeId, StringHelper.DecodeString(1512981025), string.Empty);
						doc.SetInfo(descendantSubSubtypeId, StringHelper.DecodeString(1512983789), StringHelper.DecodeString(1512981368));
						doc.SetInfo(descendantSubSubtypeId, StringHelper.DecodeString(1512981492), string.Empty);
						doc.SetInfo(descendantSubSubtypeId, StringHelper.DecodeString(1512987383), GetMatrixString(languageType, isVertical, oldFontInfo, 1000, this.foundCharsTmp[oldFontId]));
						doc.GetInfo(oldFontId, StringHelper.DecodeString(1512977345));
						break;

					case LanguageType.ChineseT:
						doc.SetInfo(oldFontId, StringHelper.DecodeString(1512981058), StringHelper.DecodeString(1512981284) + s);
						doc.SetInfo(descendantSubSubtypeId, StringHelper.DecodeString(1512981025), string.Empty);
						doc.SetInfo(descendantSubSubtypeId, StringHelper.DecodeString(1512983789), StringHelper.DecodeString(1512981256));
						doc.SetInfo(descendantSubSubtypeId, StringHelper.DecodeString(1512981492), string.Empty);
						doc.SetInfo(descendantSubSubtypeId, StringHelper.DecodeString(1512987383), GetMatrixString(languageType, isVertical, oldFontInfo, 1000, this.foundCharsTmp[oldFontId]));
						doc.GetInfo(oldFontId, StringHelper.DecodeString(1512977345));
						break;

					case LanguageType.Latin:
						doc.SetInfo(oldFontId, StringHelper.DecodeString(1512981058), StringHelper.DecodeString(1512980725));
						doc.SetInfo(oldFontId, StringHelper.DecodeString(1512979206), StringHelper.DecodeString(1512980700));
						doc.SetInfo(oldFontId, StringHelper.DecodeString(1512979456), string.Empty);
						doc.SetInfo(oldFontId, StringHelper.DecodeString(1512977122), descendantSubSub.BaseFont);

						int missingWidth;
						// missingWidth holds the current value. A parsable, different value from
						// the new object replaces it, so the widths below default to it.
						Utilities.TryParseInt32(doc.GetInfo(oldFontFileId, StringHelper.DecodeString(1512980652)), out missingWidth);
						int defaultWidth = 1000;
						if (Utilities.TryParseInt32(doc.GetInfo(descendantSubSubtypeId, StringHelper.DecodeString(1512980660)), out defaultWidth))
							if (defaultWidth != missingWidth) {
								missingWidth = defaultWidth;
								doc.SetInfo(oldFontFileId, StringHelper.DecodeString(1512980652), missingWidth);
							}

						// Clears Symbolic and sets Nonsymbolic, keeping every other flag of the
						// original font.
						FontObject.FontFlags flags = (candidate.Font.Flags & ~FontObject.FontFlags.Symbolic) | FontObject.FontFlags.Nonsymbolic;
						doc.SetInfo(oldFontFileId, StringHelper.DecodeString(1513028663), (int) flags);

						// With no file entry, or an object that is not a stream, null data and
						// length 0 are passed, which skips the glyph scan.
						int fileId = doc.GetInfoInt(oldFontFileId, StringHelper.DecodeString(1512980614));
						StreamObject fileStream = fileId == 0 ? null : (doc.ObjectSoup[fileId] as StreamObject);
						string widths;
						int firstChar, lastChar;
						using (DecompressedStream bytes = fileStream == null ? null : fileStream.GetStreamRawData(false))
							widths = GetMatrixString(languageType, isVertical, oldFontInfo, missingWidth, bytes == null ? System.IntPtr.Zero : bytes.Data, bytes == null ? 0 : bytes.Size, unicodeCompatibleFontEncoding, out firstChar, out lastChar);
						// The range returned with the width string is stored alongside it.
						doc.SetInfo(oldFontId, StringHelper.DecodeString(1512977078), firstChar);
						doc.SetInfo(oldFontId, StringHelper.DecodeString(1512977031), lastChar);
						doc.SetInfo(oldFontId, StringHelper.DecodeString(1512979728), widths);
						doc.SetInfo(oldFontId, StringHelper.DecodeString(1512979912), oldFontFileId);
						doc.GetInfo(oldFontId, StringHelper.DecodeString(1512980628));
						break;
				}
			}
		}

		/// <summary>
		/// Builds widths for the single-byte codes 0 to 255. Each code is mapped to its old code
		/// point and takes that point's old width, or defaultWidth when either lookup misses. The
		/// written range spans the codes whose width differs from the default, widened by the
		/// characters the embedded glyph bitmap marks as present. An empty range returns a fixed
		/// string with both ends 0.
		/// </summary>
		private static string GetMatrixString(LanguageType type, bool vertical, IDictionary<char, int> oldWidths, int defaultWidth, IntPtr oldGlyphsPtr, uint oldGlyphsLength, IDictionary<char, char> toCharEncoding, out int outFirstChar, out int outLastChar) {
			const int lastChar8Bit = 255;
			int curChar;
			IDictionary<char, int> toUcs4 = ObjFromUcs4(type, vertical);
			int[] newWidths = new int[lastChar8Bit + 1];
			int oldChar;
			// to produce font widths, go through each possible character in the new encoding
			for (int i = 0; i <= lastChar8Bit; i++) {
				int newWidth = defaultWidth;
				// convert to UC
				if (toUcs4.TryGetValue((char) i, out oldChar)) {
					// see also if it exists in the old font
					if (oldChar >= 0 && oldChar <= 65535 && !oldWidths.TryGetValue((char) oldChar, out newWidth))
						newWidth = defaultWidth;
				}
				// and set its width in the new font
				newWidths[i] = newWidth;
			}

			// find out which ascii chars we really use
			int firstChar8Bit = 255, lastChar8Bit2 = 0;
			for (curChar = 0; curChar <= lastChar8Bit; curChar++) {
				// A used code whose old width equals defaultWidth cannot be told apart from an
				// unused one here.
				if (newWidths[curChar] != defaultWidth) {
					if (curChar < firstChar8Bit)
						firstChar8Bit = curChar;
					lastChar8Bit2 = curChar;
				}
			}
			// Check if any of the LATIN1 encoded chars map into the special font
			if (firstChar8Bit > 0 || lastChar8Bit2 < 255) {
				if (oldGlyphsLength > 0) {
					IDictionary<int, char> toChar = Ucs4frObj(type, vertical);
					// At most 8192 bytes, which covers CIDs 0 to 65535 at eight per byte.
					int oldByteCount = (int) (oldGlyphsLength >= 8192 ? 8192 : oldGlyphsLength);
					for (int gi = 0; gi < oldByteCount; gi++) {
						int firstCID = gi * 8;
						byte b;
						// Bits are read most significant first, so a byte 0xA0 at index 3 marks
						// CIDs 24 and 26. The loop ends once the shifted byte is zero, so trailing
						// clear bits are not visited.
						for (b = SafeUtils.Marshal_ReadByte(oldGlyphsPtr, gi); b != 0; b <<= 1) {
							char cid;
							char ch;
							// A set CID counts only if the font's code map turns it into a
							// character and the reverse language map turns that character into a
							// new code.
							if ((b & 128) != 0 && toCharEncoding.TryGetValue((char) firstCID, out cid) && toChar.TryGetValue(cid, out ch)) {
								if (ch < firstChar8Bit)
									firstChar8Bit = ch;
								// Capped at 255 so the newWidths index stays in range.
								if (ch > lastChar8Bit2)
									lastChar8Bit2 = Math.Min(255, (int) ch);
							}
							firstCID++;
						}
					}
				}
			}
			// Happens only when nothing was found: first stays 255 and last stays 0, and both are
			// reported as 0.
			if (firstChar8Bit > lastChar8Bit2) {
				firstChar8Bit = lastChar8Bit2;
				outFirstChar = firstChar8Bit;
				outLastChar = lastChar8Bit2;
				return StringHelper.DecodeString(1513028608);
			}

			// take results and convert to text
			StringBuilder sb = new StringBuilder(StringHelper.DecodeString(1512969525));
			// Writes the widths from first to last with a separator between them and a closing
			// string after the last.
			for (int i = firstChar8Bit; i <= lastChar8Bit2; i++) {
				sb.Append(newWidths[i]);	    // each width
				sb.Append(i < lastChar8Bit2 ? StringHelper.DecodeString(1512986946) : StringHelper.DecodeString(1512969485));
			}
			outFirstChar = firstChar8Bit;
			outLastChar = lastChar8Bit2;
			return sb.ToString();
		}

		/// <summary>
		/// Builds the double-byte width string over every code up to the highest key in the
		/// language map. A code takes the old width only if its old code point was actually drawn
		/// and the old font has a width for it; otherwise it keeps defaultWidth. Runs of
		/// consecutive non-default codes are written as the start code followed by a bracketed
		/// list: widths 500 and 600 at codes 3 and 4 plus 700 at code 9 give a run at 3 with two
		/// widths and a run at 9 with one.
		/// </summary>
		private static string GetMatrixString(LanguageType type, bool vertical, IDictionary<char, int> oldWidths, int defaultWidth, SortedSet<int> acceptableUnicodeVals) {
			IDictionary<char, int> toUcs4 = ObjFromUcs4(type, vertical);

			char lastChar = '\0';
			foreach (KeyValuePair<char, int> kvp in toUcs4) {
				if (kvp.Key > lastChar)
					lastChar = kvp.Key;
			}

			// Sized to the highest mapped code, so unmapped codes below it are filled with the
			// default.
			int[] newWidths = new int[lastChar + 1];
			for (int i = 0; i <= lastChar; i++) {
				int newWidth = defaultWidth, oldCharInt;
				if (toUcs4.TryGetValue((char) i, out oldCharInt)) {
					// see if it exists in the old font
					if (oldCharInt >= 0 && oldCharInt <= 65535 && acceptableUnicodeVals.Contains(oldCharInt) && !oldWidths.TryGetValue((char) oldCharInt, out newWidth))
						newWidth = defaultWidth;
				}
				// set its width in the new font
				newWidths[i] = newWidth;
			}
			// find out which chars we really use
			bool foundOne = false;
			StringBuilder sb = new StringBuilder(StringHelper.DecodeString(1512969525));
			for (int i = 0; i <= lastChar; i++) {
				if (newWidths[i] != defaultWidth) {
					if (!foundOne) {
						sb.Append(i.ToString());
						sb.Append('[');
						foundOne = true;
					}
					sb.Append(newWidths[i].ToString());
					sb.Append(' ');
				} else if (foundOne) {
					sb.Append(StringHelper.DecodeString(1512980606));
					foundOne = false;
				}
			}
			// Closes a run still open at the end.
			sb.Append(foundOne ? StringHelper.DecodeString(1512984320) : StringHelper.DecodeString(1512969485));
			return sb.ToString();
		}

		/// <summary>
		/// Fonts that received a language keep their new dictionaries; every other font saved by
		/// FixCorruptFonts gets its old value back under the same key. Unembed calls this in a
		/// finally block, so it also runs when a later stage throws.
		/// </summary>
		public void RestoreUnfixableFonts() {
			foreach (KeyValuePair<int, LanguageType> kvp in this.doubleByteFontTypes)
				this.previousSubType.Remove(kvp.Key);
			
			foreach (KeyValuePair<int, string> kvp in this.previousSubType)
				this.reduceSizeOperation.PageContents.Doc.SetInfo(kvp.Key, StringHelper.DecodeString(1512977363), kvp.Value);
		}

		// stage 3 is replacing the required values in the page, based on the information we extracted earlier
		public void PerformTextReplacements() {
			// Streams are processed in ascending ID; each is decompressed, rebuilt in one pass and
			// recompressed. Handlers can cancel a stream in OnProcessingObject, which leaves its
			// bytes untouched.
			foreach (KeyValuePair<int, List<TextReplacement>> replacements in this.textReplacements) {
				int streamId = replacements.Key;
				List<TextReplacement> streamReplacements = replacements.Value;

				StreamObject contents = (StreamObject) this.reduceSizeOperation.PageContents.Doc.ObjectSoup[streamId];
				
				ProcessingObjectEventArgs poe = new ProcessingObjectEventArgs(contents, new ProcessingInfo(ProcessingSourceType.Stream));
				reduceSizeOperation.OnProcessingObject(poe);
				if (poe.Cancel)
					continue;

				contents.Decompress();
				int lastOffset = 0;
				byte[] oldData = contents.GetData();
				using (MemoryStream streamData = new MemoryStream(oldData.Length * 2)) {
					foreach (TextReplacement replacement in streamReplacements) {
						// Copies the untouched bytes since the previous span. An offset below
						// lastOffset gives a negative count, which MemoryStream.Write rejects.
						streamData.Write(oldData, lastOffset, replacement.Offset - lastOffset);
						lastOffset = replacement.Offset+replacement.Length;

						// Only the array operator is wrapped, with an opening string here and ']'
						// after the pieces.
						bool array = replacement.Operator == StringHelper.DecodeString(1512966554);
						StringBuilder newString = new StringBuilder(array ? StringHelper.DecodeString(1512969525) : string.Empty);
						int i;
						// Interleaves spacing slots with re-encoded pieces. With pieces A and B
						// and spacings null, -250, null, the output is the opening string, encoded
						// A, -250, encoded B, then ']' and the operator.
						for (i = 0; i < replacement.OriginalTexts.Length; i++) {
							if (replacement.Spacings != null && i < replacement.Spacings.Length)
								newString.Append(replacement.Spacings[i]);
							EncodeText(replacement.FontId, replacement.OriginalTexts[i], newString);
						}

						if (replacement.Spacings != null && i < replacement.Spacings.Length)
							newString.Append(replacement.Spacings[i]);
						if (array)
							newString.Append(']');
						newString.Append(replacement.Operator);

						byte[] finalData = ObjectUtils.ContentStreamToBytes(newString);
						streamData.Write(finalData, 0, finalData.Length);

						// The page that first reported the span is flagged so the caller knows its
						// content changed.
						this.invalidPages[replacement.PageId] = true;
					}
					// Copies the tail after the last span.
					streamData.Write(oldData, lastOffset, oldData.Length-lastOffset);
					// GetBuffer may be longer than what was written, so only Position bytes are
					// stored.
					contents.SetData(streamData.GetBuffer(), 0, (int) streamData.Position);
				}

				contents.CompressFlate();
				ProcessedObjectEventArgs poe2 = new ProcessedObjectEventArgs(contents, true);
				poe2.Tag = poe.Tag;
				reduceSizeOperation.OnProcessedObject(poe2);
			}
		}
		
		/// <summary>
		/// Latin fonts go through the literal-string encoder using the new code map. Double-byte
		/// fonts go through the hex-string encoder with no map.
		/// </summary>
		public void EncodeText(int fontId, string text, StringBuilder sb) {
			if (this.doubleByteFontTypes[fontId] == LanguageType.Latin)
				ObjectUtils.EncodeIntoPdfString(text, this.newFontEncodings[fontId], sb);
			else
				ObjectUtils.EncodeIntoPdfHexString(text, null, sb);
		}

		// Faster to first lookup in our cache, as we'll often hit the same font/ref pairs, particularly when dealing with fonts where character set subsetting was used
		private int CachedResolvedAtom(Doc doc, int pageId, int contextId, string key) {
			int dictId = 0;
			PageFontKey cacheKey = new PageFontKey(pageId, contextId, key);
			if (cachedDictRefs.TryGetValue(cacheKey, out dictId))
				return dictId;

			// Looks the key up under the content stream object first and falls back to the page,
			// giving 0 when neither has it. Both outcomes are cached.
			dictId = doc.GetInfoInt(contextId, StringHelper.DecodeString(1512980596) + key + StringHelper.DecodeString(1512967601));
			if (dictId == 0)
				dictId = doc.GetInfoInt(pageId, StringHelper.DecodeString(1512980596) + key + StringHelper.DecodeString(1512967601));
			cachedDictRefs[cacheKey] = dictId;

			return dictId;
		}
		
		/// <summary>
		/// Walks the drawing's root element in document order without recursion, turning each
		/// element with a particular name into a PageWithContents. Matching elements are descended
		/// into as well, so nested matches produce separate entries.
		/// </summary>
		private List<PageWithContents> GetPageTexts(Doc doc, PageContents.PageXmlData pagePdf) {
			List<PageWithContents> results = new List<PageWithContents>();
			XmlDocument drawing = new XmlDocument();
			using (var reader = pagePdf.Svg.NewTextReader())
				drawing.Load(reader);
			// An absent root element leaves xmlNode null, and the method returns an empty list.
			XmlNode parent = drawing[StringHelper.DecodeString(1512972496)];
			XmlNode xmlNode = (parent == null ? null : parent.FirstChild);
			while (xmlNode != null && xmlNode != parent) {
				if (xmlNode.Name == StringHelper.DecodeString(1512982837)) {
					PageWithContents result = new PageWithContents();
					TryParseInt(xmlNode.Attributes[StringHelper.DecodeString(1512972475)], out result.ContentStreamId);
					// Missing or unparsable offsets become -1, and missing IDs or lengths stay 0;
					// GetTextReplacements rejects all of these.
					if (!TryParseInt(xmlNode.Attributes[StringHelper.DecodeString(1512972430)], out result.ContentStreamOffset))
						result.ContentStreamOffset = -1;
					TryParseInt(xmlNode.Attributes[StringHelper.DecodeString(1512972433)], out result.ContentStreamLength);
					// The font key is resolved only when a stream ID is present. Otherwise FontId
					// stays 0, and later stages ignore the node.
					if (result.ContentStreamId != 0 && TryParseString(xmlNode.Attributes[StringHelper.DecodeString(1512982802)], out string fontKey))
						result.FontId = this.CachedResolvedAtom(doc, pagePdf.PageId, result.ContentStreamId, fontKey);
					TryParseString(xmlNode.Attributes[StringHelper.DecodeString(1512972462)], out result.Operator);
					// Child nodes include text nodes, so an element holding plain text has one
					// child, and its SubText holds that text.
					if (xmlNode.ChildNodes.Count == 0)
						result.SubText = new[] { xmlNode.InnerText };
					else {
						result.SubText = new string[xmlNode.ChildNodes.Count];
						for (int i = 0; i < result.SubText.Length; i++)
							result.SubText[i] = xmlNode.ChildNodes[i].InnerText;
					}
					results.Add(result);
				}

				// Pre-order step: go to the first child, else the next sibling, else climb until
				// an ancestor has a next sibling or the root is reached, which ends the loop.
				if (xmlNode.FirstChild != null)
					xmlNode = xmlNode.FirstChild;
				else if (xmlNode.NextSibling != null)
					xmlNode = xmlNode.NextSibling;
				else {
					do {
						xmlNode = xmlNode.ParentNode;
					} while (xmlNode != parent && xmlNode.NextSibling == null);
					if (xmlNode != parent)
						xmlNode = xmlNode.NextSibling;
				}
			}
			return results;
		}

		/// <summary>
		/// Parses with the invariant culture. A null attribute gives 0 and false.
		/// </summary>
		private static bool TryParseInt(XmlAttribute attribute, out int val) {
			if (attribute == null) {
				val = 0;
				return false;
			}

			return int.TryParse(attribute.Value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out val);
		}

		/// <summary>
		/// A null attribute gives an empty string, never null.
		/// </summary>
		private static bool TryParseString(XmlAttribute attribute, out string val) {
			if (attribute == null) {
				val = string.Empty;
				return false;
			}

			val = attribute.Value;
			return true;
		}
		
		/// <summary>
		/// Key for cachedDictRefs. It has no custom equality, so the default value-type equality
		/// compares all three fields, with the key string compared by value.
		/// </summary>
		[StructLayout(LayoutKind.Auto)]
		private struct PageFontKey {
			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public int PageId;
			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public int ContextId;
			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public string Key;
			public PageFontKey(int PageId, int ContextId, string Key) {
				this.PageId = PageId;
				this.ContextId = ContextId;
				this.Key = Key;
			}
		}
	}

}
