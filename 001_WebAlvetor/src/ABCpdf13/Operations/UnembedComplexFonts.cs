/*
 * Replaces embedded composite fonts with substitute fonts, then rewrites the page text that uses
 * them so it is encoded for the substitute. Unembed runs the stages in order. First it optionally
 * converts some simple fonts to Type0, then picks the fonts that have a substitute name. Next it
 * parses each page's SVG into XmlGlyph spans, collects the code points each font uses and picks a
 * language whose UCS-4 map covers all of them. Finally it builds one Replacement per text token,
 * rewrites the font dictionaries and splices the re-encoded text into the content streams. The
 * stages share the dictionaries created at the start of Unembed, keyed by font, page or stream ID,
 * and a finally block puts back the FontDescriptor values recorded for fonts that were not
 * converted.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf14.Internal;
namespace WebAlvetor.ABCpdf13.Operations {
	sealed internal class UnembedComplexFonts {
		private ReduceSizeOperation reduceSize;
		private FontObject[] fonts;
		/// <summary>
		/// Owned by the caller; PerformTextReplacements sets an entry to true for each page whose
		/// content stream it rewrote.
		/// </summary>
		private IDictionary<int, bool> invalidPages;
		/// <summary>
		/// Font ID to the FontDescriptor entry text read before FixCorruptFonts changed the font,
		/// used by RestoreUnfixableFonts to put it back.
		/// </summary>
		private IDictionary<int, string> origBaseFonts;
		/// <summary>
		/// Only fonts that SelectCandidates found a substitute name for; the later stages skip
		/// every other font.
		/// </summary>
		private IDictionary<int, FontCandidate> candidates;
		/// <summary>
		/// Keyed by the page keys of PageContents.PageXml, each holding the text spans parsed from
		/// that page's SVG.
		/// </summary>
		private IDictionary<int, List<XmlGlyph>> xmlGlyphs;
		/// <summary>
		/// Cache for ConvertXmlGroupIdsToFontId, so each (page, stream, name) lookup reaches the
		/// document once.
		/// </summary>
		private Dictionary<groups, int> subFontIds;
		/// <summary>
		/// Distinct UTF-32 code points drawn with each candidate font, in ascending order.
		/// </summary>
		private IDictionary<int, SortedSet<int>> usedTextByFont;
		private IDictionary<int, LanguageType> selectedLanguages;
		/// <summary>
		/// The code point to byte-code map of the chosen language, used by EncodeText to re-encode
		/// text.
		/// </summary>
		private IDictionary<int, IDictionary<int, char>> ucs4Encodings;
		/// <summary>
		/// Keyed by content stream ID so PerformTextReplacements can rebuild each stream in one
		/// pass.
		/// </summary>
		private IDictionary<int, List<Replacement>> textReplacements;
        /// <summary>
        /// Holds every token location already turned into a Replacement; equality uses only stream,
        /// index and length.
        /// </summary>
        private Dictionary<Replacement, bool> textReplacementsDone;
        private List<string> m_Warnings;

		/// <summary>
		/// Only stores its arguments; the working dictionaries are created in Unembed, so the other
		/// public methods fail with null fields unless Unembed has begun.
		/// </summary>
		public UnembedComplexFonts(ReduceSizeOperation op, FontObject[] fonts, IDictionary<int, bool> invalidPages) {
			reduceSize = op;
			this.fonts = fonts;
			this.invalidPages = invalidPages;
		}

		/// <summary>
		/// Null unless the caller sets it; UpdateFonts adds through a null-conditional call, so
		/// warnings are dropped when no list is given.
		/// </summary>
		public List<string> Warnings { get { return m_Warnings; } set { m_Warnings = value; } }

		public void Unembed() {
			// Each call builds fresh state, so nothing carries over from an earlier run.
			origBaseFonts=new SortedDictionary<int,string>();
			candidates=new SortedDictionary<int, FontCandidate>();
			xmlGlyphs=new SortedDictionary<int,List<XmlGlyph>>();
			subFontIds=new Dictionary<groups,int>();
			usedTextByFont=new SortedDictionary<int, SortedSet<int>>();
			selectedLanguages=new SortedDictionary<int,LanguageType>();
			ucs4Encodings=new SortedDictionary<int,IDictionary<int,char>>();
			textReplacements=new SortedDictionary<int,List<Replacement>>();
			textReplacementsDone=new Dictionary<Replacement,bool>();
            // This runs before the try, so an exception here skips RestoreUnfixableFonts.
            if (reduceSize.UnembedCorruptFonts) {
				FixCorruptFonts();
			}
			try {
				// With no candidates nothing has been converted, and the finally block still
				// restores every font FixCorruptFonts changed.
				if (SelectCandidates() <= 0) {
					return;
				}
				LoadPages();
				LoadFontText();
				// When no font gets a language, no font or stream has been changed yet.
				if (IdentifyLanguage() <= 0) {
					return;
				}
				// Order matters: GetTextReplacements filters on selectedLanguages, and
				// PerformTextReplacements encodes with ucs4Encodings through EncodeText.
				GetTextReplacements();
				UpdateFonts();
				PerformTextReplacements();
			} finally {
				// Runs on every exit from the try, so early returns and exceptions still restore
				// fixed fonts that were not converted.
				RestoreUnfixableFonts();
			}
		}

		// Modifies fonts in place; requires fonts to be loaded; doesn't need pages
		public void FixCorruptFonts() {
			// One empty Flate stream, created on first need and shared by every font the second
			// loop redirects.
			StreamObject sink=null;
			for (int i=0;i<fonts.Length;i++) {
				Doc theDoc=reduceSize.PageContents.Doc;
				FontObject font=fonts[i];
				// Only Font dictionaries with no Subtype that still have DescendentFonts[0],
				// embedded data, FirstChar and LastChar within 0 to 255 and a non-empty Widths
				// pass these checks.
				if (theDoc.GetInfo(font.ID,"Type")!="Font") continue;
				if (!String.IsNullOrEmpty(theDoc.GetInfo(font.ID,"Subtype"))) continue;
				int type0FontId=theDoc.GetInfoInt(font.ID,"DescendentFonts[0]");
				if (type0FontId==0) continue;
				if (font.EmbeddedFont==null) continue;
				int firstChar=theDoc.GetInfoInt(font.ID,"FirstChar");
				if (firstChar>255) continue;
				int lastChar=theDoc.GetInfoInt(font.ID,"LastChar");
				if (lastChar<firstChar || lastChar>255) continue;
				if (theDoc.GetInfo(font.ID,"Widths")==String.Empty) continue;

				// Recorded before any change, so RestoreUnfixableFonts can undo the conversion for
				// fonts that never get a language.
				origBaseFonts[font.ID] = theDoc.GetInfo(font.ID,"FontDescriptor");

				string origWidthsArray=theDoc.GetInfo(font.ID,"Widths");
				string origBaseFont=font.BaseFont;

				//
				// Convert simple font to type 0
				//
				int[] newWidths=new int[lastChar-firstChar+1];
				// Builds a W array with a single run that starts at FirstChar. For FirstChar 32
				// with widths 250 and 333 this gives "[32[250 333 ]]".
				StringBuilder sb=new StringBuilder("["+firstChar.ToString()+"[");
				for (int j=0;j<newWidths.Length;j++) {
					// Widths is indexed from zero, so entry j is the width of code FirstChar+j.
					int width=theDoc.GetInfoInt(font.ID,"Widths["+j+"]");
					sb.Append(width);
					sb.Append(" ");
				}
				sb.Append("]]");

				theDoc.SetInfo(font.ID,"Subtype","/Type0");
				theDoc.SetInfo(font.ID,"Encoding","/Identity-H");
				theDoc.SetInfo(font.ID,"DescendentFonts[0].W",sb.ToString());
				if (!String.IsNullOrEmpty(origWidthsArray)) {
					theDoc.SetInfo(font.ID,"DescendentFonts[0].DW",origWidthsArray.ToString());
				}
				theDoc.SetInfo(font.ID,"DescendentFonts[0].Encoding","");
				theDoc.SetInfo(font.ID,"DescendentFonts[0].FirstChar","");
				theDoc.SetInfo(font.ID,"DescendentFonts[0].LastChar","");

				string oldFd=theDoc.GetInfo(font.ID,"FontDescriptor");
				// The descriptor text is copied into a new object; the last SetInfo below points
				// the font at that copy, leaving the original object untouched.
				int newFd=theDoc.AddObject(oldFd);
				theDoc.SetInfo(font.ID,"FontDescriptor",origBaseFonts[font.ID]);
				theDoc.SetInfo(font.ID,"BaseFont",origBaseFont);
				theDoc.SetInfo(font.ID,"DescendentFonts[0]",type0FontId);
				theDoc.SetInfo(font.ID,"FontDescriptor",newFd);
				// reload the font
				FontObject newFont=font.Transcode() as FontObject;
				fonts[i]=newFont;
			}
			// This loop covers every font, including those just replaced, and redirects any
			// FontDescriptor whose resolved atom name starts with "@OpenTypeFontFile" to the
			// shared empty stream.
			foreach (FontObject font in fonts) {
				Atom fdAtom=font.Resolve(Atom.GetItem(font.Atom,"FontDescriptor"));
				string fontFileStmName=Atom.GetName(fdAtom);
				if (fontFileStmName!=null && fontFileStmName.StartsWith("@OpenTypeFontFile")) {
					if (sink==null) {
						sink=new StreamObject(reduceSize.PageContents.Doc.ObjectSoup);
						sink.SetText("");
						sink.CompressFlate();
					}
					Atom.SetItem(font.Atom,"FontDescriptor",new RefAtom(sink));
				}
			}
		}

		// Requires fonts and reduceSize.UnembedUnusualFonts to be specified; doesn't need pages; doesn't modify fonts
		// sets candidates
		public int SelectCandidates() {
			foreach (FontObject font in fonts) {
				// Only composite fonts with a non-zero Form entry are considered.
				if (!font.IsComposite) continue;
				if (reduceSize.PageContents.Doc.GetInfoInt(font.ID,"Form")==0) continue;
				bool encIdentity=font.IsIdentity;
				int type0FontIndex=reduceSize.PageContents.Doc.GetInfoInt(font.ID,"DescendentFonts[0]");	
				// A font passes if its encoding is not identity or it has DescendentFonts[0]; a
				// non-identity font also needs embedded data. For example, an identity font with
				// no descendant is skipped.
				if (!encIdentity || type0FontIndex!=0) {
					if (!encIdentity && font.EmbeddedFont==null) {	// Can only unembed fonts if embedded
                        continue;
					}
					ProcessingObjectEventArgs poArgs = new ProcessingObjectEventArgs(font,new ProcessingInfo(ProcessingSourceType.Font));
					reduceSize.OnProcessingObject(poArgs);
					// A cancelled font raises no ProcessedObject event and is never a candidate.
					if (!poArgs.Cancel) {
                        FontCandidate candidate = new FontCandidate();
                        // The candidate is handed in so FindSubstituteFont can fill it; a null
                        // name means no substitute, but the processed event is still raised.
                        string subName=ReduceSizeInternal.FindSubstituteFont(font.BaseFont,reduceSize.UnembedUnusualFonts,candidate);
						if (subName!=null) {	
							candidate.Font=font;
							candidate.SubstituteName=subName;
							// Add throws if two entries of fonts share an ID.
							candidates.Add(font.ID,candidate);
						}
						ProcessedObjectEventArgs pdArgs = new ProcessedObjectEventArgs(font,true);
						pdArgs.Tag=poArgs.Tag;
						reduceSize.OnProcessedObject(pdArgs);
					}
				}
			}
			return candidates.Count;
		}

		// Requires PageContents, Doc, PageContents.PageXml
		// Sets xmlGlyphs
		public void LoadPages() {	// Load xml data for each relevant page
			Doc doc=reduceSize.PageContents.Doc;
			foreach (var kvp in reduceSize.PageContents.PageXml) {
				List<XmlGlyph> xmlspans=LoadPageSpans(doc,kvp.Value);
				xmlGlyphs.Add(kvp.Key,xmlspans);
			}
		}

		// Requires PageContents, Doc, xmlGlyphs
		// Uses doc
		// Sets/adds to usedTextByFont
		public void LoadFontText() {		// Load the list of characters used in each existing font
			Doc doc=reduceSize.PageContents.Doc;
			foreach (var kvp1 in xmlGlyphs) {
				// Sets the current page before reading spans; only spans of candidate fonts are
				// collected.
				doc.PageNumber=kvp1.Key;
				int thePage=doc.Page;
				foreach (XmlGlyph span in kvp1.Value) {
					if (candidates.ContainsKey(span.fontId)==false) continue;
					SortedSet<int> fonttext;
					if (usedTextByFont.TryGetValue(span.fontId,out fonttext)==false) {
						fonttext=new SortedSet<int>();
						usedTextByFont.Add(span.fontId,fonttext);
					}
					for (int i=0;i<span.text.Length;i++) {
						string str=span.text[i];
						// Surrogate pairs become one code point. For example, "A" followed by the
						// pair D83D DE00 adds 0x41 and 0x1F600. A lone surrogate is added as its
						// own 16-bit value.
						for (int j=0;j<str.Length;) {				// Convert from utf16 to utf32 to handle surrogate pairs.
							bool surrogate=j+1<str.Length && Char.IsSurrogatePair(str,j);
							int utf32=surrogate ? Char.ConvertToUtf32(str,j) : str[j];
							fonttext.Add(utf32);
							j+=surrogate ? 2 : 1;
						}
					}
				}
			}
		}
		// Uses usedTextByFont, candidates
		// Sets selectedLanguages, ucs4Encodings
		public int IdentifyLanguage() {
			// Candidates with no spans never get an entry in usedTextByFont, so they never get a
			// language and are left unchanged.
			foreach (var kvp1 in usedTextByFont) {
				// The array is rebuilt for each font because the reordering below changes it.
				LanguageType[] languages=new LanguageType[5] {LanguageType.Latin,LanguageType.Japanese,LanguageType.ChineseS,LanguageType.ChineseT,LanguageType.Korean};
				// Only the first dblByteLangsEnd entries are tried; it starts at 1 so only Latin
				// is tried unless the candidate lists double-byte languages.
				int dblByteLangsEnd=1;		// Used to push the double-byte languages supported by the substitute font up to the front.
				FontCandidate candidate = candidates[kvp1.Key];
				for (int i=0;i<dblByteLangsEnd;i++) {
					LanguageType language=languages[i];
					bool fldVertical=candidate.Font.IsVertical;
					// Vertical fonts never use Latin: a null map makes everythingMatches false.
					bool skipLatin=language==LanguageType.Latin && fldVertical;
					IDictionary<int,char> enc=skipLatin ? null : ObjectUtils.GetUcs4Encoding(language.ToString(),fldVertical);
					bool everythingMatches=enc!=null;
					// Every used code point must be a key of the map. An empty set (spans with
					// empty text) leaves everythingMatches true, so Latin is chosen for a
					// horizontal font.
					foreach (int c in kvp1.Value) {
						if (everythingMatches && enc.ContainsKey(c)) continue;
						everythingMatches=false;
						break;
					}
					if (everythingMatches) {
						selectedLanguages[kvp1.Key]=language;
						ucs4Encodings[kvp1.Key]=enc;
						break;
					} else if (i==0 && candidate.DoubleByteLanguages!=null) {		// Latin failed and font supports various double byte languages, don't try any single byte language until the supported dbl byte languages are in the list
						for (int j=0;j<candidate.DoubleByteLanguages.Count;j++) {
							language=candidate.DoubleByteLanguages[j];
							// The search starts at the bound, so Latin, unknown values and repeats
							// of an already moved language are skipped.
							int pos2=Array.IndexOf(languages,language,dblByteLangsEnd);
							if (pos2<0) continue;
							if (pos2>dblByteLangsEnd) {
								Array.Copy(languages,dblByteLangsEnd,languages,dblByteLangsEnd+1,pos2-dblByteLangsEnd);	// Move existing elements up
								languages[dblByteLangsEnd]=language;	// Put target element at front
							}
							dblByteLangsEnd++;
							if (dblByteLangsEnd>=languages.Length) break;
						}
					}
				}
			}
			return selectedLanguages.Count;
		}
        /// <summary>
        /// Both wrappers reject Unicode by throwing rather than asking ObjectUtils for a map.
        /// </summary>
        static private IDictionary<char,int> GetToUcs4Encoding(LanguageType type,bool vertical) {
			if (type==LanguageType.Unicode) {
				throw WebAlvetor.ABCpdf14.PDFException.Create("GetToUcs4Encoding not supported for Unicode font encodings");
			}
			return ObjectUtils.GetToUcs4Encoding(type.ToString(),vertical);
		}
		static private IDictionary<int,char> GetUcs4Encoding(LanguageType type,bool vertical) {
			if (type==LanguageType.Unicode) {
				throw WebAlvetor.ABCpdf14.PDFException.Create("GetToUcs4Encoding not supported for Unicode font encodings");
			}
			return ObjectUtils.GetUcs4Encoding(type.ToString(),vertical);
		}

		// Requires pages/xmlspans
		// Uses xmlspans, doc
		// Sets/adds textReplacements
		public void GetTextReplacements() {
			Doc doc=reduceSize.PageContents.Doc;
			foreach (var kvp1 in xmlGlyphs) {
				doc.PageNumber=kvp1.Key;
				int thePage=doc.Page;
				foreach (XmlGlyph span in kvp1.Value) {
					if (selectedLanguages.ContainsKey(span.fontId)==false) continue;
					// Returns null for spans already seen, so a token shared by several pages is
					// replaced once, tagged with the first page it appeared on.
					Replacement r=ConvertSpanToReplacement(span,kvp1.Key);
					if (r==null) continue;
					List<Replacement> replacements;
					if (textReplacements.TryGetValue(r.contentStreamId,out replacements)==false) {
						replacements=new List<Replacement>();
						textReplacements[r.contentStreamId]=replacements;
					}
					replacements.Add(r);
				}
			}
		}

		// Doesn't require pages
		// Uses textReplacementsDone
		Replacement ConvertSpanToReplacement(XmlGlyph span,int pageId) {
			// A span with no stream, a negative index or an empty length cannot be located in a
			// stream and is skipped.
			if (span.streamId==0 || span.tokenIndex<0 || span.tokenLength<=0) return null;
			var span_key=new Replacement(span.streamId,span.tokenIndex,span.tokenLength);
			// The location is marked done before the null name check, so a span with no token name
			// still blocks later spans at the same place.
			if (textReplacementsDone.ContainsKey(span_key)) return null;
            textReplacementsDone[span_key]=true;
			span_key.pageId=pageId;
			if (span.tokenName==null) return null;
			// The operator is chosen by suffix in this order; if none matches, operatorName stays
			// null.
			foreach (string operatorName in new string[] {"\"","Tj","\'","TJ"} ) {
				if (span.tokenName.EndsWith(operatorName,StringComparison.InvariantCulture)) {
					span_key.operatorName=operatorName;
					break;
				}
			}
			span_key.text=span.text;
			// PerformTextReplacements will generate the final array. We just need to stash the base spacing values in span_key
			if (span_key.text.Length>1) {
				ArrayAtom tArrayAtom=(ArrayAtom)Atom.FromString(span.tokenName);
				int origArrayLength=tArrayAtom.Count;
				span_key.spacingBefore=new string[span_key.text.Length+1];
				for (int i=0,j=0;i<origArrayLength && j<span_key.spacingBefore.Length;j++) {
					double combinedSpacing=0;
					bool hasMultipleValues=false;
					while (i<origArrayLength) {
						Atom a=tArrayAtom[i];
						i++;
						if (j<span_key.text.Length && a is StringAtom) {
							break;
						}
						NumAtom numAtom=a as NumAtom;
						if (numAtom!=null) {
							combinedSpacing+=numAtom.Real;
							if (span_key.spacingBefore[j]==null) {
								span_key.spacingBefore[j]=numAtom.ToString();
							} else {
								hasMultipleValues=true;
							}
						}
					}
					// A zero total leaves no spacing at all, and a single value keeps its original
					// text.
					if (combinedSpacing==0) {
						span_key.spacingBefore[j]=null;
					} else if (hasMultipleValues) {
						span_key.spacingBefore[j]=NumAtom.Encode(combinedSpacing);
					}
				}
			}
			span_key.fontId=span.fontId;
			return span_key;
		}

		public void UpdateFonts() {
			foreach (var pair in selectedLanguages) {
				int srcFontId=pair.Key;
				LanguageType language=pair.Value;
				FontCandidate candidate=candidates[srcFontId];
				Doc doc=reduceSize.PageContents.Doc;
				bool vertical=candidate.Font.IsVertical;
				// Widths, keyed by character, supplies the original width of each code point.
				IDictionary<char,int> origToUnicode=candidate.Font.Widths;
				// The character map is needed only for the Latin width range, so other languages
				// pass null.
				IDictionary<char,char> encToChar=(language==LanguageType.Latin ? candidate.Font.EncodingToChar : null);
				int toUnicodeId=doc.GetInfoInt(srcFontId,"Form");
				// Copies the FontDescriptor entry of the object referenced by the font's Form
				// entry into a new object, points the source font at it and gives it the
				// substitute BaseFont.
				int destFontId=doc.AddObject(doc.GetInfo(toUnicodeId,"FontDescriptor"));
				doc.SetInfo(srcFontId,"FontDescriptor",String.Empty);
				doc.SetInfo(srcFontId,"FontDescriptor",destFontId);
				doc.SetInfo(destFontId,"BaseFont",candidate.SubstituteName);
				FontObject destFd=(FontObject)(doc.ObjectSoup[destFontId]);
				// A failed unembed is only warned about; the font dictionaries are still
				// rewritten.
				if (destFd.UnembedSimpleFontNoChecks()<=0) {
					Warnings?.Add($"Candidate {srcFontId} was not transcoded");
				}
				int destDescId=doc.GetInfoInt(destFontId,"FontDescriptor");
				doc.SetInfo(srcFontId,"ToUnicode",String.Empty);
				doc.SetInfo(srcFontId,"BaseFont",destFd.BaseFont);
				doc.SetInfo(destFontId,"Encoding",String.Empty);
				// The suffix selects the horizontal or vertical form of the predefined CMap.
				char h_or_v=(vertical ? 'V' : 'H');
				switch (language) {
				case LanguageType.Korean:
					doc.SetInfo(srcFontId,"Encoding","/KSCms-UHC-" + h_or_v);
					doc.SetInfo(destFontId,"Subtype",String.Empty);
					doc.SetInfo(destFontId,"Type0","/Type0");
					doc.SetInfo(destFontId,"DescendentFonts",String.Empty);
					// The CJK W array lists only widths of code points the font uses, measured
					// against a default of 1000.
					doc.SetInfo(destFontId,"W",EncodeFontWidths(language,vertical,origToUnicode,1000,usedTextByFont[srcFontId]));
					doc.GetInfo(srcFontId,"FormObject");
					break;

				case LanguageType.Japanese:
					doc.SetInfo(srcFontId,"Encoding","/90ms-RKSJ-" + h_or_v);
					doc.SetInfo(destFontId,"Subtype",String.Empty);
					doc.SetInfo(destFontId,"Type0","/Type0");
					doc.SetInfo(destFontId,"DescendentFonts",String.Empty);
					doc.SetInfo(destFontId,"W",EncodeFontWidths(language,vertical,origToUnicode,1000,usedTextByFont[srcFontId]));
					doc.GetInfo(srcFontId,"FormObject");
					break;

				case LanguageType.ChineseS:
					doc.SetInfo(srcFontId,"Encoding","/GBK-EUC-" + h_or_v);
					doc.SetInfo(destFontId,"Subtype",String.Empty);
					doc.SetInfo(destFontId,"Type0","/Type0");
					doc.SetInfo(destFontId,"DescendentFonts",String.Empty);
					doc.SetInfo(destFontId,"W",EncodeFontWidths(language,vertical,origToUnicode,1000,usedTextByFont[srcFontId]));
					doc.GetInfo(srcFontId,"FormObject");
					break;

				case LanguageType.ChineseT:
					doc.SetInfo(srcFontId,"Encoding","/B5pc-" + h_or_v);
					doc.SetInfo(destFontId,"Subtype",String.Empty);
					doc.SetInfo(destFontId,"Type0","/Type0");
					doc.SetInfo(destFontId,"DescendentFonts",String.Empty);
					doc.SetInfo(destFontId,"W",EncodeFontWidths(language,vertical,origToUnicode,1000,usedTextByFont[srcFontId]));
					doc.GetInfo(srcFontId,"FormObject");
					break;

				case LanguageType.Latin:
					doc.SetInfo(srcFontId,"Encoding","/StandardEncoding");
					doc.SetInfo(srcFontId,"Subtype","/Type1");
					doc.SetInfo(srcFontId,"FontDescriptor",String.Empty);
					doc.SetInfo(srcFontId,"BaseFont",destFd.BaseFont);
					int unitsPerEm;
					Utilities.TryParseInt32(doc.GetInfo(destDescId,"FontMatrix[0]"),out unitsPerEm);
					int doc_UnitPerEm=1000;
					// A FontMatrix[0] read from the new object overrides the descriptor's value
					// when it parses and differs, and is written back to the descriptor.
					if (Utilities.TryParseInt32(doc.GetInfo(destFontId,"FontMatrix[0]"),out doc_UnitPerEm) && doc_UnitPerEm!=unitsPerEm) {
						unitsPerEm=doc_UnitPerEm;
						doc.SetInfo(destDescId,"FontMatrix[0]",unitsPerEm);
					}

					FontObject.FontFlags orig_flags=candidate.Font.Flags;
					// Latin text uses StandardEncoding, so the Symbolic flag is cleared and
					// Nonsymbolic set.
					FontObject.FontFlags new_flags=(orig_flags&~FontObject.FontFlags.Symbolic)|FontObject.FontFlags.Nonsymbolic;
					doc.SetInfo(destDescId,"Flags",(int)new_flags);

					int destFileId=doc.GetInfoInt(destDescId,"FontFile3");
					StreamObject destStream=destFileId==0 ? null : doc.ObjectSoup[destFileId] as StreamObject;
					int newFirstChar,newLastChar;
					string newWidths;
					// Without a FontFile3 stream, a zero pointer and size 0 are passed, so the
					// width range is not extended from font data.
					using (DecompressedStream stream=(destStream==null ? null : destStream.GetStreamRawData(false))) {
						newWidths=EncodeFontWidths(language,vertical,origToUnicode,unitsPerEm,(stream==null ? IntPtr.Zero : stream.Data),(stream==null ? 0 : stream.Size),encToChar,out newFirstChar,out newLastChar);
					}
                    doc.SetInfo(srcFontId,"FirstChar",newFirstChar);
                    doc.SetInfo(srcFontId,"LastChar",newLastChar);
                    doc.SetInfo(srcFontId,"Widths",newWidths);
					doc.SetInfo(srcFontId,"FontDescriptor",destDescId);
					doc.GetInfo(srcFontId,"ExtGState");
					break;
				}
			}
		}

		// Doesn't use anything
		static string EncodeFontWidths(LanguageType lang,bool vertical,IDictionary<char,int> origToUnicode,int unitsPerEm,IntPtr data,uint size,IDictionary<char,char> encToChar,out int firstChar,out int lastChar) {
            IDictionary<char,int> subToUnicode=GetToUcs4Encoding(lang,vertical);
			// Look up the original width for each code of the substitute encoding.
			int[] reqdWidths=new int[256];
			// TryGetValue writes 0 into width on a miss, so the reset below is needed to keep the
			// default.
			for (int i=0;i<=255;i++) {
				int width=unitsPerEm;
				int glyphCode;
				if (subToUnicode.TryGetValue((char)i,out glyphCode) && glyphCode>=0 && glyphCode<=0xffff && !origToUnicode.TryGetValue((char)glyphCode,out width)) {
					width=unitsPerEm;
				}
				reqdWidths[i]=width;
			}
			// Eliminate default widths at front and end.
			firstChar=255;
			lastChar=0;
			int j;
			for (j=0;j<=255;j++) {
				if (reqdWidths[j]!=unitsPerEm) {
					if (j<firstChar) firstChar=j;
					lastChar=j;
				}
			}
			// Extend the range to the characters of glyphs flagged in the start of the font data
			if (firstChar>0 || lastChar<255) {
				if (size>0) {
					IDictionary<int,char> origFromUnicode=GetUcs4Encoding(lang,vertical);
					// Each byte flags eight glyphs, high bit first, so at most 0x2000 bytes cover
					// 65536 glyph indices. For example, byte 5 with value 0x40 flags glyph 41.
					int maxSizeToCheck=(int)(size<0x2000 ? size : 0x2000);
					byte b;
					for (int i=0;i<maxSizeToCheck;i++) {
						int glyphIndex=i*8;
						b=SafeUtils.Marshal_ReadByte(data,i);
						// The loop stops once no set bits remain in the byte.
						while (b!=0) {						// Scan bits from high to low
							if ((b&0x80)!=0) {
								char utf16;
								if (encToChar.TryGetValue((char)glyphIndex,out utf16)) {
									char charVal;
									if (origFromUnicode.TryGetValue(utf16,out charVal)) {
										int key=charVal;
										if (key<firstChar) firstChar=key;
										// Codes above 255 are clamped so the range stays a
										// single-byte range.
										if (key>lastChar) lastChar=Math.Min(255,key);
									}
								}
							}
							glyphIndex++;
							b<<=1;
						}
					}
				}
				// Example: all widths default and no flagged glyphs leaves 255 and 0, so the font
				// gets FirstChar 0, LastChar 0 and an empty Widths array.
				if (firstChar>lastChar) {
					firstChar=lastChar;
					return "[]";
				}
			}
			// Work out the actual widths we need
			StringBuilder sb=new StringBuilder("[");
			for (j=firstChar;j<=lastChar;j++) {
				sb.Append(reqdWidths[j]);
				sb.Append(j<lastChar ? " " : "]");
			}
			return sb.ToString();
		}

		static string EncodeFontWidths(LanguageType lang,bool vertical,IDictionary<char,int> origToUnicode,int unitsPerEm,SortedSet<int> used) {
            IDictionary<char,int> subToUnicode=GetToUcs4Encoding(lang,vertical);
			// Look up the original width for each used code of the substitute encoding.
			char maxSubToUni=(char)0;
			foreach (var kvp in subToUnicode) {
				if (kvp.Key>maxSubToUni) maxSubToUni=kvp.Key;
			}
			int[] reqdWidths=new int[maxSubToUni+1];
			int glyphCode;
			for (int i=0;i<=maxSubToUni;i++) {
				int width=unitsPerEm;
				if (subToUnicode.TryGetValue((char)i,out glyphCode) && glyphCode>=0 && glyphCode<=0xffff) {
                    // Only used code points take their original width; the rest keep the default
                    // and are left out of W.
                    if (used.Contains(glyphCode) && !origToUnicode.TryGetValue((char)glyphCode,out width)) {
						width=unitsPerEm;
					}
				}
				reqdWidths[i]=width;
			}
			// Write only the runs of widths which differ from the default.
			bool iterating=false;
			StringBuilder sb=new StringBuilder("[");
			for (int j=0;j<=maxSubToUni;j++) {
				if (reqdWidths[j]==unitsPerEm) {
					if (iterating) {
						sb.Append("]");
						iterating=false;
					}
					continue;
				}
				if (!iterating) {
					sb.Append(j);
					sb.Append('[');
					iterating=true;
				}
				sb.Append(reqdWidths[j]);
				sb.Append(' ');
			}
			sb.Append(iterating ? "]]" : "]");
			return sb.ToString();
		}

		// Requires selectedLanguages
		// Restores certain candidate fonts which were corrupted so fonts aren't updated in the output document and remain usable
		public void RestoreUnfixableFonts() {
			// Ignore font corruption fixes for any updated fonts
			foreach (var kvp in selectedLanguages) {
				// Converted fonts keep their new descriptors; only fonts fixed but never converted
				// are restored.
				origBaseFonts.Remove(kvp.Key);
			}
			// Restore fixed corruption for any remaining fonts
			foreach (var kvp in origBaseFonts) {
				reduceSize.PageContents.Doc.SetInfo(kvp.Key,"FontDescriptor",kvp.Value);
			}
		}

		// Requires pages, textReplacements
		// Updates pages/streams
		public void PerformTextReplacements() {
			foreach (var kvp in textReplacements) {
				int streamId=kvp.Key;
				List<Replacement> replacements=kvp.Value;
				// The cast throws if the ID does not name a stream object.
				StreamObject so=(StreamObject)reduceSize.PageContents.Doc.ObjectSoup[streamId];
                ProcessingObjectEventArgs poArgs = new ProcessingObjectEventArgs(so,new ProcessingInfo(ProcessingSourceType.Stream));
				reduceSize.OnProcessingObject(poArgs);
				// A cancelled stream raises no ProcessedObject event and keeps its text.
				if (poArgs.Cancel) continue;
				// Token offsets refer to decompressed content, so the data is decompressed before
				// it is read.
				so.Decompress();
				int prevEnd=0;
				byte[] byteData=so.GetData();
				using (MemoryStream ms=new MemoryStream(byteData.Length*2)) {
					foreach (Replacement r in replacements) {
						// Copies the bytes between the previous token and this one. Replacements
						// must be in ascending, non-overlapping token order, otherwise the count
						// goes negative.
						ms.Write(byteData,prevEnd,(r.tokenIndex-prevEnd));
						prevEnd=r.tokenIndex+r.tokenLength;
						// Only TJ takes an array; other operators get their strings written
						// directly before the operator.
						bool useArray=r.operatorName=="TJ";
						StringBuilder sb=new StringBuilder(useArray ? "[" : String.Empty);
						int sidx=0;
						for (;sidx<r.text.Length;sidx++) {
							// Spacing before each text piece is written where the text array has a
							// non-null slot, and the last slot holds trailing spacing.
							if (r.spacingBefore!=null && sidx<r.spacingBefore.Length && r.spacingBefore[sidx]!=null) {
								sb.Append(r.spacingBefore[sidx]);
							}
							EncodeText(r.fontId,r.text[sidx],sb);
						}
						if (r.spacingBefore!=null && sidx<r.spacingBefore.Length && r.spacingBefore[sidx]!=null) {
							sb.Append(r.spacingBefore[sidx]);
						}
						if (useArray) sb.Append("]");
						sb.Append(r.operatorName);
						byte[] bytes=ObjectUtils.ContentStreamToBytes(sb);
						ms.Write(bytes,0,bytes.Length);
						// The page is marked so the caller knows its content changed.
						invalidPages[r.pageId]=true;
					}
					// Copies everything after the last token unchanged.
					ms.Write(byteData,prevEnd,(byteData.Length-prevEnd));
					so.SetData(ms.GetBuffer(),0,(int)ms.Position);	// GetBuffer returns the whole buffer, so specify the count of bytes written.
				}
				// Each rewritten stream is recompressed with Flate before the processed event is
				// raised.
				so.CompressFlate();
                ProcessedObjectEventArgs pdArgs = new ProcessedObjectEventArgs(so,true);
				pdArgs.Tag=poArgs.Tag;
				reduceSize.OnProcessedObject(pdArgs);
			}
		}

		/// <summary>
		/// Throws if fontId has no selected language; every Replacement comes from a span that
		/// GetTextReplacements filtered on selectedLanguages.
		/// </summary>
		public void EncodeText(int fontId,string text,StringBuilder sb) {
			// Latin text is written as a literal string through the chosen single-byte map. CJK
			// text is written as a hex string through the chosen CMap encoding.
			if (selectedLanguages[fontId]==LanguageType.Latin) {
				ObjectUtils.EncodeIntoPdfString(text,ucs4Encodings[fontId],sb);
			} else {
				ObjectUtils.EncodeIntoPdfHexString(text,ucs4Encodings[fontId],sb);
			}
		}

		/// <summary>
		/// Cache key for subFontIds; the dictionary uses the struct's default field-by-field
		/// equality, comparing the name by value.
		/// </summary>
		[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
		private struct groups {
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			public int origId;
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			public int xobjectId;
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			public string baseFont;
			public groups(int srcFontItType0FontId,int xobjectId,string baseFont) {
				this.origId=srcFontItType0FontId;
				this.xobjectId=xobjectId;
				this.baseFont=baseFont;
			}
		}

		// Uses and caches into subFontIds
		int ConvertXmlGroupIdsToFontId(Doc doc,int origId,int xobjectId,string baseFont) {
			int DescendentFonts;
			groups key = new groups(origId,xobjectId,baseFont);
			if (subFontIds.TryGetValue(key,out DescendentFonts)) {
				return DescendentFonts;
			}
			if ((DescendentFonts=doc.GetInfoInt(xobjectId,"ExtGState[/"+baseFont+"].DescendentFonts[0]"))==0) {
				DescendentFonts=doc.GetInfoInt(origId,"ExtGState[/"+baseFont+"].DescendentFonts[0]");
			}
			subFontIds[key]=DescendentFonts;
			return DescendentFonts;
		}

		// Reads the text elements of the Svg for a page and generates an XmlGlyph for each
		List<XmlGlyph> LoadPageSpans(Doc doc,PageContents.PageXmlData pdata) {
			List<XmlGlyph> result=new List<XmlGlyph>();
			// The reader is disposed in the finally block even if Load throws.
			TextReader tr=pdata.Svg.NewTextReader();
			XmlDocument xmlDoc;
			try {
				xmlDoc=new XmlDocument();
				xmlDoc.Load(tr);
			} finally {
				if (tr!=null) { tr.Dispose(); }; 
			}
			// A document whose root element is not named svg yields an empty list.
			XmlNode root=xmlDoc["svg"];
			XmlNode currNode=root==null ? null : root.FirstChild;
			// Iterative depth-first pre-order walk that ends when it climbs back to the root.
			while (currNode!=null && currNode!=root) {
				if (currNode.Name=="text") {
					XmlGlyph xmlglyph=new XmlGlyph();
					// Attribute mapping: id gives streamId, streamid gives tokenIndex and
					// xobjectid gives tokenLength.
					ParseInt(currNode.Attributes["id"],out xmlglyph.streamId);
					if (!ParseInt(currNode.Attributes["streamid"],out xmlglyph.tokenIndex)) {
						xmlglyph.tokenIndex=-1;	// A missing index marks the glyph as not replaceable.
					}
					ParseInt(currNode.Attributes["xobjectid"],out xmlglyph.tokenLength);
					string subtype;
					// fontId stays 0 when the stream or baseFont attribute is missing, and 0
					// matches no candidate.
					if (xmlglyph.streamId!=0 && ParseString(currNode.Attributes["baseFont"],out subtype)) {
						xmlglyph.fontId=ConvertXmlGroupIdsToFontId(doc,pdata.PageId,xmlglyph.streamId,subtype);
					}
					ParseString(currNode.Attributes["name"],out xmlglyph.tokenName);
					// One text piece per child node, matching the strings of a TJ array; an
					// element with no children gives a single piece.
					if (currNode.ChildNodes.Count==0) {
						xmlglyph.text=new string[] {currNode.InnerText};
					} else {
						xmlglyph.text=new string[currNode.ChildNodes.Count];
						for (int i=0;i<xmlglyph.text.Length;i++) {
							xmlglyph.text[i]=currNode.ChildNodes[i].InnerText;
						}
					}
					result.Add(xmlglyph);
				}
				if (currNode.FirstChild!=null) {
					currNode=currNode.FirstChild;
				} else if (currNode.NextSibling!=null) {
					currNode=currNode.NextSibling;
				} else {
					do {
						currNode=currNode.ParentNode;
					} while (currNode!=root && currNode.NextSibling==null);
					if (currNode!=root) currNode=currNode.NextSibling;
				}
			}
			return result;
		}

		/// <summary>
		/// A missing attribute yields 0 and false; an unparsable value also fails through TryParse.
		/// </summary>
		static bool ParseInt(XmlAttribute att,out int val) {
			if (att==null) {
				val=0;
				return false;
			}
			return int.TryParse(att.Value,NumberStyles.Integer,NumberFormatInfo.InvariantInfo,out val);
		}

		static bool ParseString(XmlAttribute att,out string val) {
			if (att==null) {
				val=String.Empty;
				return false;
			}
			val=att.Value;
			return true;
		}

		// Used to identify and eliminate redundant text replacement operations we've already performed
		sealed class Replacement:IEquatable<Replacement> {
			/// <summary>
			/// Equality and hashing use only the stream, index and length, so the other fields do
			/// not affect de-duplication.
			/// </summary>
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			public int contentStreamId;
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			public int tokenIndex;
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			public int tokenLength;
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			public int pageId;
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			public string operatorName;
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			public string[] text;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			public string[] spacingBefore;	     // One more entry than text[].
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			public int fontId;
			public Replacement(int streamId,int tokenIndex,int tokenLength) {
				this.contentStreamId=streamId;
				this.tokenIndex=tokenIndex;
				this.tokenLength=tokenLength;
			}

			/// <summary>
			/// Dictionary finds this through IEquatable, so two spans at the same location count as
			/// one even if their text differs.
			/// </summary>
			public bool Equals(Replacement other) {
				if (other==null) return false;
				return other.contentStreamId==this.contentStreamId &&
					   other.tokenIndex==this.tokenIndex &&
					   other.tokenLength==this.tokenLength;
			}

			public override int GetHashCode() {
				return ((391+this.contentStreamId.GetHashCode())*23+this.tokenIndex.GetHashCode())*23+this.tokenLength.GetHashCode();
			}
		}

		// Text span read from the page svg
		sealed class XmlGlyph {
			/// <summary>
			/// Set from the SVG attributes by LoadPageSpans; text holds one entry per child node.
			/// </summary>
			public int streamId;
			public int tokenIndex;
			public int tokenLength;
			public int fontId;
			public string tokenName;
			public string[] text;
		}

		// Information used to identify a font which may be replaced, and to perform the replacement itself.
		internal sealed class FontCandidate {
			public FontObject Font;
			public string SubstituteName;
			/// <summary>
			/// When null, IdentifyLanguage tries only Latin for the font.
			/// </summary>
			public IList<LanguageType> DoubleByteLanguages;
		}
	}
}
