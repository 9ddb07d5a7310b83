/*
 * Replaces embedded composite fonts that the document reports as complex with unembedded
 * substitutes, then rewrites the page text drawn with them. Unembed runs a fixed sequence of steps
 * that share state through the dictionary fields. It picks fonts that have a substitute name and
 * parses each page's XML into text runs. It collects the codes each candidate draws and picks a
 * language whose code map covers all of them. For each font given a language, it rebuilds the font
 * dictionary and widths, then splices re-encoded strings into the content streams at the recorded
 * offsets. Resources saved while rewriting corrupt fonts are put back for fonts that got no
 * language.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;


namespace WebAlvetor.ABCpdf12.Operations {
	internal sealed class UnembedComplexFonts {

		/// <summary>
		/// The owning operation; it supplies the document, the options and the processing events
		/// raised for each font and stream.
		/// </summary>
		private ReduceSizeOperation	_filter;
		/// <summary>
		/// FixCorruptFonts may swap entries here for transcoded objects, so the steps after it see
		/// the rewritten fonts.
		/// </summary>
		private FontObject[]		_fonts;
		/// <summary>
		/// Shared with the caller; PerformTextReplacements sets an entry to true for each page
		/// whose stream it edits.
		/// </summary>
		private IDictionary<int, bool>	_invalidPages;
		/// <summary>
		/// Font id to its Resources info as it was before FixCorruptFonts changed it, so
		/// RestoreUnfixableFonts can write it back.
		/// </summary>
		private IDictionary<int, string>	_savedResources;
		private IDictionary<int, UnembedComplexFonts.FontCandidate>	_candidates;
		/// <summary>
		/// Page id to that page's text runs, in the order they appear in the page XML.
		/// </summary>
		private IDictionary<int, List<UnembedComplexFonts.PageParams>>	_pageParams;
		private Dictionary<UnembedComplexFonts.FontKey, int>	_fontIds;
		/// <summary>
		/// Font id to every code its runs draw; a surrogate pair is stored as one code point.
		/// </summary>
		private IDictionary<int, SortedSet<int>>	_fontChars;
		/// <summary>
		/// _languages and _charMaps are filled together by IdentifyLanguage; whether a font id is
		/// in _languages decides whether every later step touches that font.
		/// </summary>
		private IDictionary<int, LanguageType>	_languages;
		private IDictionary<int, IDictionary<int, char>>	_charMaps;
		/// <summary>
		/// Stream id to its replacements. PerformTextReplacements copies the gap before each one,
		/// so each list must have increasing, non-overlapping offsets.
		/// </summary>
		private IDictionary<int, List<UnembedComplexFonts.TextReplacement>>	_replacements;
		/// <summary>
		/// Removes duplicate runs by stream, offset and length, so a run that several pages reach
		/// is replaced only once.
		/// </summary>
		private Dictionary<UnembedComplexFonts.TextReplacement, bool>	_seenReplacements;
		/// <summary>
		/// May be null, in which case UpdateFonts records no warnings.
		/// </summary>
		private List<string>			_warnings;
		
		public UnembedComplexFonts( ReduceSizeOperation op, FontObject[] fonts, IDictionary<int, bool> invalidPages ) {
			_filter = op;
			_fonts = fonts;
			_invalidPages = invalidPages;
		}

		public List<string> Warnings
		{
			get { return _warnings; }
			set { _warnings = value; }
		}
		
		public void Unembed() {
			// Every call resets all working state; only _fonts and _invalidPages keep what earlier
			// calls did.
			_savedResources = new SortedDictionary<int, string>();
			_candidates = new SortedDictionary<int, UnembedComplexFonts.FontCandidate>();
			_pageParams = new SortedDictionary<int, List<UnembedComplexFonts.PageParams>>();
			_fontIds = new Dictionary<UnembedComplexFonts.FontKey, int>();
			_fontChars = new SortedDictionary<int, SortedSet<int>>();
			_languages = new SortedDictionary<int, LanguageType>();
			_charMaps = new SortedDictionary<int, IDictionary<int, char>>();
			_replacements = new SortedDictionary<int, List<UnembedComplexFonts.TextReplacement>>();
			_seenReplacements = new Dictionary<UnembedComplexFonts.TextReplacement, bool>();
			if ( _filter.UnembedCorruptFonts )
				FixCorruptFonts();
			// The finally block restores saved Resources after an early return or an exception in
			// any later step.
			try {
				int candidates = SelectCandidates();
				// With no candidates nothing else is loaded or changed.
				if ( candidates <= 0 )
					return;
				LoadPages();
				LoadFontText();
				int languages = IdentifyLanguage();
				if ( languages == 0 )
					return;
				GetTextReplacements();
				UpdateFonts();
				PerformTextReplacements();
			} finally {
				RestoreUnfixableFonts();
			}
		}

		/// <summary>
		/// Rewrites fonts whose info has IsEigenbase "1", that have no ToUnicode, a predefined
		/// encoding, an embedded font and a FirstChar..LastChar range inside 0..255 with widths. A
		/// second pass points the Subtype of every font whose Subtype name starts with MMType at a
		/// single shared stream.
		/// </summary>
		public void FixCorruptFonts() {
			StreamObject s = null;
			for ( int i = 0; i < _fonts.Length; i++ ) {
				Doc d = _filter.PageContents.Doc;
				FontObject f = _fonts[i];
				if ( d.GetInfo( f.ID, "IsEigenbase" ) != "1" )
					continue;
				if ( !string.IsNullOrEmpty( d.GetInfo( f.ID, "ToUnicode" ) ) )
					continue;
				int encoding = d.GetInfoInt( f.ID, "EncodingPredef" );
				if ( encoding == 0 )
					continue;
				if ( f.EmbeddedFont == null )
					continue;
				int firstChar = d.GetInfoInt( f.ID, "FirstChar" );
				if ( firstChar > 255 )
					continue;
				int lastChar = d.GetInfoInt( f.ID, "LastChar" );
				if ( lastChar < firstChar )
					continue;
				if ( lastChar > 255 )
					continue;
				if ( d.GetInfo( f.ID, "Widths" ) == string.Empty )
					continue;
				// Saved before any change, so RestoreUnfixableFonts can write back the original
				// value.
				_savedResources[f.ID] = d.GetInfo( f.ID, "Resources" );
				string descriptor = d.GetInfo( f.ID, "FontDescName" );
				string baseFont = f.BaseFont;
				// The array is used only for its length. For FirstChar 32 and LastChar 34, the
				// loop reads Widths[0] to Widths[2] and builds "[w0 w1 w2 ]".
				int[] widths = new int[lastChar-firstChar+1];
				StringBuilder sb = new StringBuilder( "[" );
				for ( int j = 0; j < widths.Length; j++ ) {
					int w = d.GetInfoInt( f.ID, "Widths[" + j.ToString() + "]" );
					sb.Append( w.ToString() );
					sb.Append( ' ' );
				}
				sb.Append( "]" );
				d.SetInfo( f.ID, "Subtype", "MMType1" );
				d.SetInfo( f.ID, "EncodingRef", "null" );
				d.SetInfo( f.ID, "Widths", sb.ToString() );
				if ( !string.IsNullOrEmpty( descriptor ) )
					d.SetInfo( f.ID, "FontDescRef", descriptor.ToString() );
				d.SetInfo( f.ID, "W", string.Empty );
				d.SetInfo( f.ID, "W2", string.Empty );
				d.SetInfo( f.ID, "CIDToGIDMap", string.Empty );
				// Resources is read after the earlier SetInfo calls, copied into a new object, and
				// that object number becomes EmbeddedFont once the font's own Resources is set to
				// null.
				string resources = d.GetInfo( f.ID, "Resources" );
				int objNum = d.AddObject( resources );
				d.SetInfo( f.ID, "Resources", "null" );
				d.SetInfo( f.ID, "BaseFont", baseFont );
				d.SetInfo( f.ID, "EncodingPredef", encoding );
				d.SetInfo( f.ID, "EmbeddedFont", objNum );
				// The transcoded object replaces the entry in _fonts, so the second loop and
				// SelectCandidates inspect the rewritten font.
				FontObject newf = f.Transcode() as FontObject;
				_fonts[i] = newf;
			}
			s = null;
			for ( int i = 0; i < _fonts.Length; i++ ) {
				FontObject f = _fonts[i];
				string mmd = Atom.GetName( f.Resolve( Atom.GetItem( f.Atom, "Subtype" ) ) );
				if ( mmd == null )
					continue;
				if ( !mmd.StartsWith( "MMType" ) )
					continue;
				// Created on the first match only; every later MMType font refers to this same
				// stream.
				if ( s == null ) {
					s = new StreamObject( _filter.PageContents.Doc.ObjectSoup );
					s.SetText( " " );
					s.CompressFlate();
				}
				Atom.SetItem( f.Atom, "Subtype", new RefAtom( s ) );
			}
		}
		
		/// <summary>
		/// Keeps composite fonts the document reports as complex. It skips identity-encoded fonts
		/// with no predefined encoding and other fonts with no embedded font. A handler may cancel
		/// a font through OnProcessingObject. Only fonts for which FindSubstituteFont returns a
		/// name become candidates, and the number of candidates is returned.
		/// </summary>
		public int SelectCandidates() {
			foreach ( FontObject font in _fonts ) {
				// we only modify stuff we know about
				if ( !font.IsComposite )
					continue;
				if ( _filter.PageContents.Doc.GetInfoInt( font.ID, "IsComplex" ) == 0 )
					continue;
				bool isIdentity = font.IsIdentity;
				int encodingPredef = _filter.PageContents.Doc.GetInfoInt( font.ID, "EncodingPredef" );
				if ( ( isIdentity ) && ( encodingPredef == 0 ) )
					continue;
				if ( ( !isIdentity ) && ( font.EmbeddedFont == null ) )
					continue;
				// test if we know how to handle it
				ProcessingObjectEventArgs e = new ProcessingObjectEventArgs( font, new ProcessingInfo( ProcessingSourceType.Font ) );
				_filter.OnProcessingObject( e );
				if ( e.Cancel ) {
					continue;
				}
				FontCandidate candidate = new FontCandidate();
				// The candidate object goes to FindSubstituteFont before Font and SubstituteName
				// are set here; IdentifyLanguage later reads its DoubleByteLanguages.
				string substituteName = ReduceSizeInternal.FindSubstituteFont( font.BaseFont, _filter.UnembedUnusualFonts, candidate );
				if ( substituteName != null ) {
					candidate.Font = font;
					candidate.SubstituteName = substituteName;
					// Add throws if the same font id occurs twice in _fonts.
					_candidates.Add( font.ID, candidate );
				}
				// Raised for every font that was not cancelled, whether or not it became a
				// candidate, and carries the tag from the processing event.
				ProcessedObjectEventArgs da = new ProcessedObjectEventArgs( font, true );
				da.Tag = e.Tag;
				_filter.OnProcessedObject( da );
			}
			return _candidates.Count;
		}
		
		public void LoadPages() {
			Doc d = _filter.PageContents.Doc;
			foreach ( KeyValuePair<int, PageContents.PageXmlData> kvp in _filter.PageContents.PageXml ) {
				// Each page's XML becomes a list of runs, keyed by the page id.
				List<UnembedComplexFonts.PageParams> pse = this.XmlSvgContents( d, kvp.Value );
				_pageParams.Add( kvp.Key, pse );
			}
		}
		
		/// <summary>
		/// Builds _fontChars from the runs whose font is a candidate, so only candidate fonts get a
		/// code set.
		/// </summary>
		public void LoadFontText() {
			Doc d = _filter.PageContents.Doc;
			foreach ( KeyValuePair<int, List<UnembedComplexFonts.PageParams>> page in _pageParams ) {
				d.PageNumber = page.Key;
				Page p = d.Page;
				foreach ( UnembedComplexFonts.PageParams pageParams in page.Value ) {
					if ( !_candidates.ContainsKey( pageParams.FontId ) )
						continue;
					SortedSet<int> si;
					if ( !_fontChars.TryGetValue( pageParams.FontId, out si ) ) {
						si = new SortedSet<int>();
						_fontChars.Add( pageParams.FontId, si );
					}
					for ( int j = 0; j < pageParams.Texts.Length; j += 1 ) {
						string text = pageParams.Texts[j];
						int i = 0;
						while ( i < text.Length ) {
							bool surrogate = ( ( i + 1 ) < text.Length ) && char.IsSurrogatePair( text, i );
							int charcode = surrogate ? char.ConvertToUtf32( text, i ) : text[i];
							si.Add( charcode );
							i += surrogate ? 2 : 1;
						}
					}
				}
			}
		}
		
		/// <summary>
		/// For each font, tries languages in the order of the array until one map holds every code
		/// the font draws. Only Latin is tried at first.
		/// </summary>
		public int IdentifyLanguage() {
			// run through each font and see if it has enough of a coverage to use as a replacement
			foreach ( KeyValuePair<int, SortedSet<int>> entry in _fontChars ) {
				// Rebuilt for each font because the double-byte step below reorders it.
				LanguageType[] languages = new LanguageType[] {
					LanguageType.Latin,
					LanguageType.Japanese,
					LanguageType.ChineseS,
					LanguageType.ChineseT,
					LanguageType.Korean
				};
				// try default languages first
				int possibleCount = 1;
				// then try appropriate languages that weren't in defaults - first activated by their presence in defaults
				FontCandidate substituteFont = _candidates[entry.Key];
				for ( int i1 = 0; i1 < possibleCount; i1++ ) {
					LanguageType language = languages[i1];
					// A vertical font never matches Latin: the map stays null, so the coverage
					// test fails at once.
					bool alwaysLatin = ( language == LanguageType.Latin ) && substituteFont.Font.IsVertical;
					IDictionary<int, char> substituteChars = alwaysLatin ? null : ObjectUtils.GetUcs4Encoding( language.ToString(), substituteFont.Font.IsVertical );
					// A single code missing from the map rejects the language.
					bool fontHasAllGlyphs = substituteChars != null;
					foreach ( int i in entry.Value ) {
						if ( !fontHasAllGlyphs || !substituteChars.ContainsKey( i ) ) {
							fontHasAllGlyphs = false;
							break;
						}
					}
					if ( fontHasAllGlyphs ) {
						// The first language that covers every code wins, and its map is kept for
						// EncodeText.
						_languages[entry.Key] = language;
						_charMaps[entry.Key] = substituteChars;
						break;
					} else if ( i1 == 0 && substituteFont.DoubleByteLanguages != null ) {
						// substitute any appropriate double-byte language in default
						for ( int i2 = 0; i2 < substituteFont.DoubleByteLanguages.Count; i2++ ) {
							language = substituteFont.DoubleByteLanguages[i2];
							int index = Array.IndexOf( languages, language, possibleCount );
							if ( index >= 0 ) {
								if ( index > possibleCount ) {
									Array.Copy( languages, possibleCount, languages, possibleCount + 1, index - possibleCount );
									languages[possibleCount] = language;
								}
								possibleCount++;
								if ( possibleCount >= languages.Length ) {
									break;
								}
							}
						}
					}
				}
			}
			// Unembed stops when this is zero.
			return _languages.Count;
		}

		/// <summary>
		/// Maps a character to a code for the language's encoding; Unicode has no such table and is
		/// rejected.
		/// </summary>
		private static IDictionary<char, int> GetToCodeIndex( LanguageType language, bool isVertical ) {
			if ( language == LanguageType.Unicode ) {
				throw PDFException.Create( "internalerror" );
			}
			return ObjectUtils.GetToUcs4Encoding( language.ToString(), isVertical );
		}

		private static IDictionary<int, char> GetUcs4CodeMap( LanguageType language, bool isVertical ) {
			if ( language == LanguageType.Unicode ) {
				throw PDFException.Create( "internalerror" );
			}
			return ObjectUtils.GetUcs4Encoding( language.ToString(), isVertical );
		}

		/// <summary>
		/// Builds one replacement per run whose font got a language, grouped by stream id; the
		/// sorted dictionary makes streams come out in id order.
		/// </summary>
		public void GetTextReplacements() {
			Doc d = _filter.PageContents.Doc;
			foreach ( KeyValuePair<int, List<UnembedComplexFonts.PageParams>> page in _pageParams ) {
				d.PageNumber = page.Key;
				Page p = d.Page;
				foreach ( UnembedComplexFonts.PageParams pageParams in page.Value ) {
					if ( !_languages.ContainsKey( pageParams.FontId ) )
						continue;
					// translate current text occurrence
					UnembedComplexFonts.TextReplacement pageTextReplacement = this.GetTextReplacement( pageParams, page.Key );
					if ( pageTextReplacement != null ) {
						List<UnembedComplexFonts.TextReplacement> ptrc;
						if ( !_replacements.TryGetValue( pageTextReplacement.StreamId, out ptrc ) ) {
							ptrc = new List<UnembedComplexFonts.TextReplacement>();
							_replacements[pageTextReplacement.StreamId] = ptrc;
						}
						ptrc.Add( pageTextReplacement );
					}
				}
			}
		}

		private UnembedComplexFonts.TextReplacement GetTextReplacement( UnembedComplexFonts.PageParams pageParams, int pageId ) {
			// Rejects a run with no stream, a missing offset (stored as -1) or a length of zero or
			// less.
			if ( ( pageParams.StreamId == 0 ) || ( pageParams.Offset < 0 ) || ( pageParams.Length <= 0 ) ) {
				return null;
			}
			UnembedComplexFonts.TextReplacement c = new UnembedComplexFonts.TextReplacement( pageParams.StreamId, pageParams.Offset, pageParams.Length );
			if ( _seenReplacements.ContainsKey( c ) )
				return null;
			// The location is marked as seen before the Source check, so a duplicate of a run
			// without source is also dropped.
			_seenReplacements[c] = true;
			c.PageId = pageId;
			if ( pageParams.Source == null )
				return null;
			// potentially we could get a composite including nested arrays, i.e. [ (word) [-100(word) [(word)] ] ]
			// to simplify code, assume actual text is contained in the outer-most array
			foreach ( string s in new string[] { "TJ", "'", "\"", "Tj" } ) {
				if ( pageParams.Source.EndsWith( s, StringComparison.InvariantCulture ) ) {
					c.Operator = s;
					break;
				}
			}
			c.Texts = pageParams.Texts;
			// Spacings has one slot more than Texts. Slot j holds the numbers before text j, and
			// the last slot holds numbers after the last text. For "[(a) -120 (b) 30 -10 (c)]" the
			// slots are null, "-120", the encoded sum 20, and null.
			if ( c.Texts.Length > 1 ) {
				UnembedComplexFonts.PageParams originalParams = pageParams;
				ArrayAtom array = (ArrayAtom)Atom.FromString( originalParams.Source );
				int count = array.Count;
				c.Spacings = new string[c.Texts.Length + 1];
				int l, j;
				for ( l = 0, j = 0; l < count && j < c.Spacings.Length; j++ ) {
					double delta = 0;
					bool addedMultiple = false;
					while ( l < count ) {
						Atom atom = array[l];
						l++;
						// In the last slot, strings no longer end the scan, so it reads to the end
						// of the array.
						if ( ( j < c.Texts.Length ) && ( atom is StringAtom ) ) {
							break;
						}
						NumAtom number = atom as NumAtom;
						if ( number != null ) {
							delta += number.Real;
							if ( c.Spacings[j] == null ) {
								c.Spacings[j] = number.ToString();
							} else {
								// need to make at most one number
								addedMultiple = true;
							}
						}
					}
					// A zero sum writes no number, even when the source had one, such as "0".
					if ( delta == 0 ) {
						c.Spacings[j] = null;
					} else if ( addedMultiple ) {
						c.Spacings[j] = NumAtom.Encode( delta );
					}
				}
			}
			c.FontId = pageParams.FontId;
			return c;
		}

		/// <summary>
		/// For each font with a language, copies the resources of its embedded object into a new
		/// object and names it after the substitute. It unembeds that object, then rewrites the
		/// font for its language. Non-Latin fonts become Identity-encoded with a W array. Latin
		/// fonts become Type1 with StandardEncoding and a Widths array.
		/// </summary>
		public void UpdateFonts() {
			foreach ( KeyValuePair<int, LanguageType> language in _languages ) {
				int fontId = language.Key;
				LanguageType languageType = language.Value;
				FontCandidate candidate = _candidates[fontId];
				Doc d = _filter.PageContents.Doc;
				bool vertical = candidate.Font.IsVertical;
				// The original font's width map, keyed by code; both width builders look up widths
				// here.
				IDictionary<char, int> cid = candidate.Font.Widths;
				// Only the Latin path needs this; it turns charset bit positions into characters
				// in the first CreateCompactWidths overload.
				IDictionary<char, char> subtypeEncoding = ( languageType == LanguageType.Latin ) ? candidate.Font.EncodingToChar : null;
				int renderFontObj = d.GetInfoInt( fontId, "EmbeddedFont" );
				renderFontObj = d.AddObject( d.GetInfo( renderFontObj, "Resources" ) );
				d.SetInfo( fontId, "FontDescRef", string.Empty );
				d.SetInfo( fontId, "EmbeddedFont", renderFontObj );
				d.SetInfo( renderFontObj, "BaseFont", candidate.SubstituteName );
				FontObject newFont = (FontObject)d.ObjectSoup[renderFontObj];
				int status = newFont.UnembedSimpleFontNoChecks();
				// A non-positive status only adds a warning; the rewrite below goes ahead for the
				// font.
				if ( status <= 0 ) {
					if ( Warnings != null )
						Warnings.Add( string.Format( CultureInfo.InvariantCulture, "font {0} is a possible candidate for complex encoding but the substitute font could not be extracted", fontId ) );
				}
				int objNum2 = d.GetInfoInt( renderFontObj, "FontDescRef" );
				d.SetInfo( fontId, "CIDToGIDMap", string.Empty );
				d.SetInfo( fontId, "BaseFont", newFont.BaseFont );
				d.SetInfo( renderFontObj, "FontDescName", string.Empty );
				// For example, a vertical Korean font gets "/Identity-V".
				char verticalChar = vertical ? 'V' : 'H';
				if ( languageType != LanguageType.Latin ) {
					switch ( languageType ) {
						case LanguageType.Korean:
							d.SetInfo( fontId, "Encoding", "/Identity-" + verticalChar );
							d.SetInfo( renderFontObj, "CIDFontName", string.Empty );
							d.SetInfo( renderFontObj, "Ordering", "Korea1" );
							d.SetInfo( renderFontObj, "Supplement", string.Empty );
							d.SetInfo( renderFontObj, "W", CreateCompactWidths( languageType, vertical, cid, 1000, _fontChars[fontId] ) );
							d.GetInfo( fontId, "ToUnicode" );
							break;
						case LanguageType.Japanese:
							d.SetInfo( fontId, "Encoding", "/Identity-" + verticalChar );
							d.SetInfo( renderFontObj, "CIDFontName", string.Empty );
							d.SetInfo( renderFontObj, "Ordering", "Identity" );
							d.SetInfo( renderFontObj, "Supplement", string.Empty );
							d.SetInfo( renderFontObj, "W", CreateCompactWidths( languageType, vertical, cid, 1000, _fontChars[fontId] ) );
							d.GetInfo( fontId, "ToUnicode" );
							break;
						case LanguageType.ChineseS:
							d.SetInfo( fontId, "Encoding", "/Identity-" + verticalChar );
							d.SetInfo( renderFontObj, "CIDFontName", string.Empty );
							d.SetInfo( renderFontObj, "Ordering", "GB1" );
							d.SetInfo( renderFontObj, "Supplement", string.Empty );
							d.SetInfo( renderFontObj, "W", CreateCompactWidths( languageType, vertical, cid, 1000, _fontChars[fontId] ) );
							d.GetInfo( fontId, "ToUnicode" );
							break;
						case LanguageType.ChineseT:
							d.SetInfo( fontId, "Encoding", "/Identity-" + verticalChar );
							d.SetInfo( renderFontObj, "CIDFontName", string.Empty );
							d.SetInfo( renderFontObj, "Ordering", "CNS1" );
							d.SetInfo( renderFontObj, "Supplement", string.Empty );
							d.SetInfo( renderFontObj, "W", CreateCompactWidths( languageType, vertical, cid, 1000, _fontChars[fontId] ) );
							d.GetInfo( fontId, "ToUnicode" );
							break;
					}
					// Non-Latin fonts skip the Type1 rewrite below.
					continue;
				}
				d.SetInfo( fontId, "Encoding", "/StandardEncoding" );
				d.SetInfo( fontId, "Subtype", "Type1" );
				d.SetInfo( fontId, "FontDescRef", string.Empty );
				d.SetInfo( fontId, "BaseFont", newFont.BaseFont );
				int missingWidth;
				Utilities.TryParseInt32( d.GetInfo( objNum2, "MissingWidth" ), out missingWidth );
				int desiredMissingWidth = 1000;
				// The parsed GlyphWidthDefault becomes MissingWidth when it differs;
				// CreateCompactWidths then leaves codes with that width out of the range.
				if ( Utilities.TryParseInt32( d.GetInfo( renderFontObj, "GlyphWidthDefault" ), out desiredMissingWidth ) && desiredMissingWidth != missingWidth ) {
					missingWidth = desiredMissingWidth;
					d.SetInfo( objNum2, "MissingWidth", missingWidth );
				}
				// Clears Symbolic and sets Nonsymbolic, to match the StandardEncoding set above.
				FontObject.FontFlags fontFlags = ( candidate.Font.Flags & ~FontObject.FontFlags.Symbolic ) | FontObject.FontFlags.Nonsymbolic;
				d.SetInfo( objNum2, "Flags", (int)fontFlags );
				int objNum = d.GetInfoInt( objNum2, "FontFile3" );
				StreamObject renderFontRawInfo = ( objNum != 0 ) ? d.ObjectSoup[objNum] as StreamObject : null;
				string widths;
				int firstChar, lastChar;
				// Without a FontFile3 stream, a zero pointer and length are passed, so the charset
				// scan is skipped.
				using ( DecompressedStream renderFontInfo = ( renderFontRawInfo == null ) ? null : renderFontRawInfo.GetStreamRawData( false ) ) {
					widths = CreateCompactWidths( languageType, vertical, cid, missingWidth, ( renderFontInfo == null ) ? IntPtr.Zero : renderFontInfo.Data, ( renderFontInfo == null ) ? 0u : renderFontInfo.Size, subtypeEncoding, out firstChar, out lastChar );
				}
				d.SetInfo( fontId, "FirstChar", firstChar );
				d.SetInfo( fontId, "LastChar", lastChar );
				d.SetInfo( fontId, "Widths", widths );
				d.SetInfo( fontId, "FontDescRef", objNum2 );
				d.GetInfo( fontId, "Encoding" );
			}
		}

		/// <summary>
		/// Gives codes 0..255 the original width through the code map, or missingWidth. The range
		/// is first set to the codes whose width differs from missingWidth. When that range is not
		/// all of 0..255, it is widened with codes taken from the charset bitmap. The result is
		/// that range's widths as a space-separated array.
		/// </summary>
		private static string CreateCompactWidths( LanguageType language, bool vertical, IDictionary<char, int> cid, int missingWidth, IntPtr charSetStr, uint charSetLen, IDictionary<char, char> subtypeEncoding, out int firstChar, out int lastChar ) {
			IDictionary<char, int> d = GetToCodeIndex( language, vertical );
			int[] widths = new int[256];
			for ( int i = 0; i <= 255; i++ ) {
				int sid;
				int cx = missingWidth;
				if ( d.TryGetValue( (char)i, out sid ) && ( sid >= 0 ) && ( sid <= 65535 ) && cid.TryGetValue( (char)sid, out cx ) ) {
				} else {
					cx = missingWidth;
				}
				widths[i] = cx;
			}
			firstChar = 255;
			lastChar = 0;
			// If only codes 65 and 67 differ, the range is 65..67, and code 66 is written with
			// missingWidth.
			for ( int i = 0; i <= 255; i++ ) {
				if ( widths[i] == missingWidth )
					continue;
				if ( i < firstChar ) {
					firstChar = i;
				}
				lastChar = i;
			}
			if ( firstChar == 0 && lastChar == 255 ) {
				// full range in use
			} else {
				// subset
				if ( charSetLen > 0 ) {
					IDictionary<int, char> code2Index = GetUcs4CodeMap( language, vertical );
					// At most 8192 bytes are read, which covers 65536 bit positions.
					int charsetBits = (int)( ( charSetLen >= 8192 ) ? 8192 : charSetLen );
					for ( int b = 0; b < charsetBits; b++ ) {
						int baseChar = b * 8;
						byte bits = SafeUtils.Marshal_ReadByte( charSetStr, b );
						while ( bits != 0 ) {
							// The high bit comes first: bit k of byte b stands for value b*8+k, so
							// byte 1 holding 0x40 marks 9.
							if ( ( bits & 0x80 ) != 0 ) {
								// Only the Latin branch calls this overload, passing the font's
								// EncodingToChar here.
								if ( subtypeEncoding.TryGetValue( (char)baseChar, out char acode ) ) {
									char acid;
									if ( code2Index.TryGetValue( acode, out acid ) ) {
										if ( acid < firstChar ) {
											firstChar = acid;
										}
										if ( acid > lastChar ) {
											// The end of the range is clamped to 255, because the
											// widths array covers only 0..255.
											lastChar = Math.Min( 255, (int)acid );
										}
									}
								}
							}
							baseChar++;
							bits <<= 1;
						}
					}
				}
			}
			// With no differing codes and no charset, the range stays 255..0, and "null" is
			// returned with both ends set to 0.
			if ( firstChar > lastChar ) {
				firstChar = lastChar;
				return "null";
			}
			StringBuilder result = new StringBuilder( "[" );
			for ( int i = firstChar; i <= lastChar; i++ ) {
				result.Append( widths[i].ToString() );
				result.Append( ( i < lastChar ) ? " " : "]" );
			}
			return result.ToString();
		}
		
		/// <summary>
		/// Builds a compact W array over every key of the code map up to the largest one. Only
		/// codes whose mapped value the font actually draws get their real width; all others count
		/// as default and are left out.
		/// </summary>
		private static string CreateCompactWidths( LanguageType language, bool vertical, IDictionary<char, int> cid, int missingWidth, SortedSet<int> charsInUse ) {
			StringBuilder sb;
			IDictionary<char, int> toCode = GetToCodeIndex( language, vertical );
			char maxBase = '\0';
			foreach ( KeyValuePair<char, int> kvp in toCode ) {
				if ( kvp.Key > maxBase ) {
					maxBase = kvp.Key;
				}
			}
			// An empty map leaves maxBase at 0, giving a single slot, and the result "[]".
			int[] widths = new int[maxBase + 1];
			for ( int i = 0; i <= maxBase; i++ ) {
				int sid;
				int cx;
				if ( toCode.TryGetValue( (char)i, out sid ) && ( sid >= 0 ) && ( sid <= 65535 ) && charsInUse.Contains( sid ) && cid.TryGetValue( (char)sid, out cx ) ) {
				} else {
					cx = missingWidth;
				}
				widths[i] = cx;
			}
			bool openArray = false;
			sb = new StringBuilder( "[" );
			int cp;
			// Codes that use the default width are left out. A run of other widths becomes
			// "start[w w ...]", as in the compact W array form. For example, codes 3 and 4 with
			// width 500 give "[3[500 500 ]]".
			for ( cp = 0; cp <= maxBase; cp++ ) {
				if ( widths[cp] == missingWidth ) {
					if ( openArray ) {
						sb.Append( "]" );
						openArray = false;
					}
					continue;
				}
				if ( !openArray ) {
					sb.Append( cp.ToString() );
					sb.Append( '[' );
					openArray = true;
				}
				sb.Append( widths[cp].ToString() );
				sb.Append( ' ' );
			}
			// When the last run is still open it is closed with "]]".
			sb.Append( ( !openArray ) ? "]" : "]]" );
			return sb.ToString();
		}
		
		/// <summary>
		/// Drops the saved entry for every font that got a language, then writes back Resources for
		/// the fonts left over.
		/// </summary>
		public void RestoreUnfixableFonts() {
			foreach ( KeyValuePair<int, LanguageType> language in _languages ) {
				_savedResources.Remove( language.Key );
			}
			foreach ( KeyValuePair<int, string> unfixedFont in _savedResources ) {
				_filter.PageContents.Doc.SetInfo( unfixedFont.Key, "Resources", unfixedFont.Value );
			}
		}
		
		/// <summary>
		/// Each key is a stream id. A handler may cancel a stream; otherwise the stream is
		/// decompressed and rebuilt. Bytes between replacements are copied and each run is replaced
		/// by its re-encoded text and operator. The stream is then recompressed.
		/// </summary>
		public void PerformTextReplacements() {
			foreach ( KeyValuePair<int, List<UnembedComplexFonts.TextReplacement>> pageToEdit in _replacements ) {
				int pageId = pageToEdit.Key;
				List<UnembedComplexFonts.TextReplacement> stringParams = pageToEdit.Value;
				StreamObject stream = (StreamObject)_filter.PageContents.Doc.ObjectSoup[pageId];
				ProcessingObjectEventArgs ea = new ProcessingObjectEventArgs( stream, new ProcessingInfo( ProcessingSourceType.Stream ) );
				_filter.OnProcessingObject( ea );
				if ( ea.Cancel ) {
					continue;
				}
				stream.Decompress();

				int start = 0;
				byte[] oldData = stream.GetData();
				// Twice the old size is only the starting capacity; the stream grows as needed.
				using ( MemoryStream ms = new MemoryStream( oldData.Length * 2 ) ) {
					foreach ( UnembedComplexFonts.TextReplacement stringParam in stringParams ) {
						ms.Write( oldData, start, stringParam.Offset - start );
						start = stringParam.Offset + stringParam.Length;
						// Only TJ runs are wrapped in brackets; other operators get a bare string.
						bool unicode = stringParam.Operator == "TJ";
						StringBuilder replacement = new StringBuilder( unicode ? "[" : string.Empty );
						int i = 0;
						for ( ; i < stringParam.Texts.Length; i++ ) {
							// item index is always one more than text index - including when adding
							if ( ( stringParam.Spacings != null ) && ( i < stringParam.Spacings.Length ) ) {
								replacement.Append( stringParam.Spacings[i] );
							}
							EncodeText( stringParam.FontId, stringParam.Texts[i], replacement );
						}
						if ( ( stringParam.Spacings != null ) && ( i < stringParam.Spacings.Length ) ) {
							replacement.Append( stringParam.Spacings[i] );
						}
						if ( unicode ) {
							replacement.Append( ']' );
						}
						replacement.Append( stringParam.Operator );
						byte[] buf = ObjectUtils.ContentStreamToBytes( replacement );
						ms.Write( buf, 0, buf.Length );
						_invalidPages[stringParam.PageId] = true;
					}
					ms.Write( oldData, start, oldData.Length - start );
					// GetBuffer can be longer than the written data, so Position gives the length.
					stream.SetData( ms.GetBuffer(), 0, (int)ms.Position );
				}
				stream.CompressFlate();
				ProcessedObjectEventArgs ea2 = new ProcessedObjectEventArgs( stream, true );
				ea2.Tag = ea.Tag;
				_filter.OnProcessedObject( ea2 );
			}
		}

		/// <summary>
		/// Latin fonts go through the chosen character map into a literal string; other languages
		/// are written as a hex string with no map.
		/// </summary>
		public void EncodeText( int fontId, string text, StringBuilder sb ) {
			if ( _languages[fontId] == LanguageType.Latin ) {
				ObjectUtils.EncodeIntoPdfString( text, _charMaps[fontId], sb );
			} else {
				ObjectUtils.EncodeIntoPdfHexString( text, null, sb );
			}
		}

		/// <summary>
		/// Checks the stream's info first and the page's when that gives 0. Results, including 0,
		/// are cached by page, stream and name.
		/// </summary>
		private int GetFontId( Doc doc, int pageId, int streamId, string fontName ) {
			int id = 0;
			UnembedComplexFonts.FontKey key = new UnembedComplexFonts.FontKey( pageId, streamId, fontName );
			if ( _fontIds.TryGetValue( key, out id ) )
				return id;
			id = doc.GetInfoInt( streamId, "" + fontName + "" );
			if ( id == 0 )
				id = doc.GetInfoInt( pageId, "" + fontName + "" );
			_fontIds[key] = id;
			return id;
		}

		/// <summary>
		/// Loads the page XML without an XML resolver and walks it depth-first in document order
		/// without recursion. Each matching element becomes one PageParams.
		/// </summary>
		private List<UnembedComplexFonts.PageParams> XmlSvgContents( Doc doc, PageContents.PageXmlData pageXml ) {
			List<UnembedComplexFonts.PageParams> result = new List<UnembedComplexFonts.PageParams>();
			XmlDocument xml;
			using ( TextReader reader = pageXml.Svg.NewTextReader() ) {
				xml = new XmlDocument();
				xml.XmlResolver = null;
				xml.Load( reader );
			}
			XmlNode root = xml[""];
			// A document without the expected root yields an empty list.
			XmlNode node = ( root == null ) ? null : root.FirstChild;
			while ( ( node != null ) && ( node != root ) ) {
				if ( node.Name == "" ) {
					UnembedComplexFonts.PageParams item = new UnembedComplexFonts.PageParams();
					TryGetAttribute( node.Attributes[""], out item.StreamId );
					// A missing or unparsable offset becomes -1, which GetTextReplacement rejects.
					if ( !TryGetAttribute( node.Attributes[""], out item.Offset ) )
						item.Offset = -1;
					TryGetAttribute( node.Attributes[""], out item.Length );
					string fontName;
					// Without a stream id no font lookup happens, so FontId stays 0.
					if ( ( item.StreamId != 0 ) && TryGetAttribute( node.Attributes[""], out fontName ) )
						item.FontId = GetFontId( doc, pageXml.PageId, item.StreamId, fontName );
					TryGetAttribute( node.Attributes[""], out item.Source );
					// An element with children gives one text per child node, text nodes included;
					// one without children gives its own text.
					if ( node.ChildNodes.Count == 0 ) {
						item.Texts = new string[] { node.InnerText };
					} else {
						item.Texts = new string[node.ChildNodes.Count];
						for ( int i = 0; i < item.Texts.Length; i++ )
							item.Texts[i] = node.ChildNodes[i].InnerText;
					}
					result.Add( item );
				}
				if ( node.FirstChild != null ) {
					node = node.FirstChild;
				} else if ( node.NextSibling != null ) {
					node = node.NextSibling;
				} else {
					// Climbs until an ancestor has a next sibling or the root is reached; reaching
					// the root ends the walk.
					do {
						node = node.ParentNode;
					} while ( ( node != root ) && ( node.NextSibling == null ) );
					if ( node != root )
						node = node.NextSibling;
				}
			}
			return result;
		}

		/// <summary>
		/// Returns false with 0 for a missing attribute; an unparsable value also returns false.
		/// </summary>
		private static bool TryGetAttribute( XmlAttribute attribute, out int value ) {
			if ( attribute == null ) {
				value = 0;
				return false;
			}
			return int.TryParse( attribute.Value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out value );
		}

		/// <summary>
		/// A missing attribute yields an empty string and false.
		/// </summary>
		private static bool TryGetAttribute( XmlAttribute attribute, out string value ) {
			if ( attribute == null ) {
				value = string.Empty;
				return false;
			}
			value = attribute.Value;
			return true;
		}

		/// <summary>
		/// Cache key for GetFontId; it relies on default value-type equality over its three fields.
		/// </summary>
		[StructLayout( LayoutKind.Auto )]
		private struct FontKey {
			
			[DebuggerBrowsable( DebuggerBrowsableState.Never )]
			public int PageId;
			
			[DebuggerBrowsable( DebuggerBrowsableState.Never )]
			public int StreamId;
			
			[DebuggerBrowsable( DebuggerBrowsableState.Never )]
			public string FontName;
			
			public FontKey( int pageId, int streamId, string fontName ) {
				PageId = pageId;
				StreamId = streamId;
				FontName = fontName;
			}
		}

		/// <summary>
		/// A planned rewrite of one run. Equality uses only stream, offset and length, so the
		/// dictionary's default comparer treats runs at the same location as duplicates.
		/// </summary>
		private sealed class TextReplacement : IEquatable<UnembedComplexFonts.TextReplacement> {
			
			[DebuggerBrowsable( DebuggerBrowsableState.Never )]
			public int StreamId;
			
			[DebuggerBrowsable( DebuggerBrowsableState.Never )]
			public int Offset;
			
			[DebuggerBrowsable( DebuggerBrowsableState.Never )]
			public int Length;
			
			[DebuggerBrowsable( DebuggerBrowsableState.Never )]
			public int PageId;
			
			[DebuggerBrowsable( DebuggerBrowsableState.Never )]
			public string Operator;
			
			[DebuggerBrowsable( DebuggerBrowsableState.Never )]
			public string[] Texts;
			
			[DebuggerBrowsable( DebuggerBrowsableState.Never )]
			public string[] Spacings;
			
			[DebuggerBrowsable( DebuggerBrowsableState.Never )]
			public int FontId;
			
			public TextReplacement( int streamId, int offset, int length ) {
				StreamId = streamId;
				Offset = offset;
				Length = length;
			}
			
			public bool Equals( UnembedComplexFonts.TextReplacement other ) {
				if ( other == null )
					return false;
				return other.StreamId == this.StreamId && other.Offset == this.Offset && other.Length == this.Length;
			}
			
			public override int GetHashCode() {
				// Combines the same three fields that Equals compares, with 391 as the seed and 23
				// as the multiplier.
				return ( ( ( 391 + this.StreamId.GetHashCode() ) * 23 + this.Offset.GetHashCode() ) * 23 + this.Length.GetHashCode() );
			}
		}

		/// <summary>
		/// One text run read from the page XML: where it sits in its stream, its font, its source
		/// text and its text pieces.
		/// </summary>
		private sealed class PageParams {
			
			public int StreamId;
			
			public int Offset;
			
			public int Length;
			
			public int FontId;
			
			public string Source;
			
			public string[] Texts;
			
			public PageParams() {
			}
		}

		/// <summary>
		/// A font that can be unembedded, with the substitute name found for it and any double-byte
		/// languages IdentifyLanguage should also try.
		/// </summary>
		internal sealed class FontCandidate
		{
			public FontObject			Font;
			public string				SubstituteName;
			public IList<LanguageType>	DoubleByteLanguages;
		}
	}
}
