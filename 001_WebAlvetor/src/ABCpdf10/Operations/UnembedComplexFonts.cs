/*
 * Swaps embedded composite fonts for unembedded substitute fonts when every character drawn with
 * them fits one language encoding, then rewrites the text operators that used them. Unembed runs
 * the steps in a fixed order: optional repair of suspicious TrueType fonts, candidate selection,
 * reading each page's SVG text, gathering used code points, choosing a language, recording
 * replacements, rewriting font dictionaries and finally rewriting content streams. The
 * dictionaries created in Unembed are the state shared between steps, keyed by font, page or
 * stream object ID. Each step reads what earlier ones filled, so the public steps only work when
 * called through Unembed and in that order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using WebAlvetor.ABCpdf10.Atoms;
using WebAlvetor.ABCpdf10.Objects;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf10.Operations {
	internal sealed class UnembedComplexFonts {
		/// <summary>
		/// A font chosen for unembedding and the substitute name to use for it. FindSubstituteFont
		/// receives the object before Font and SubstituteName are set, and IdentifyLanguage tries
		/// DoubleByteLanguages, in list order, after Latin fails.
		/// </summary>
		internal sealed class FontCandidate {
			public FontObject Font;
			public string SubstituteName;
			public IList<LanguageType> DoubleByteLanguages;
		}

		/// <summary>
		/// Supplies the document, the page SVG data, the option flags and the processing events.
		/// </summary>
		private ReduceSizeOperation operation;
		/// <summary>
		/// Entries may be replaced in place by FixCorruptFonts, so later steps see the transcoded
		/// fonts.
		/// </summary>
		private FontObject[] fonts;
		/// <summary>
		/// Shared with the caller; every page whose content stream gets a rewritten operator is set
		/// to true here.
		/// </summary>
		private IDictionary<int, bool> invalidPages;

		// Candidates to unembed
		private IDictionary<int, string> originalFontFiles;
		/// <summary>
		/// Keyed by font object ID; filled only by SelectCandidates.
		/// </summary>
		private IDictionary<int, FontCandidate> candidates;

		// Unique text for candidates
		private IDictionary<int, List<PageText>> pageTexts;
		/// <summary>
		/// Cache for GetFontExtensionId, so each (page, stream, font name) triple is looked up in
		/// the document once.
		/// </summary>
		private Dictionary<FontKey, int> fontExtensionIds;
		/// <summary>
		/// Every code point seen in text drawn with each candidate font; IdentifyLanguage requires
		/// all of them to be covered.
		/// </summary>
		private IDictionary<int, SortedSet<int>> usedUnicodes;
		/// <summary>
		/// Filled together with fontEncodings in IdentifyLanguage; a font ID present here is the
		/// test, in every later step, for a font that will be changed.
		/// </summary>
		private IDictionary<int, LanguageType> fontLanguages;
		private IDictionary<int, IDictionary<int, char>> fontEncodings;

		// All replacements
		private IDictionary<int, List<TextReplacement>> replacements;
		/// <summary>
		/// Replacements already recorded, compared by stream, start and length, so an operator
		/// reported twice is rewritten once.
		/// </summary>
		private Dictionary<TextReplacement, bool> handledReplacements;

		/// <summary>
		/// Only stores references; no work happens until Unembed.
		/// </summary>
		public UnembedComplexFonts(ReduceSizeOperation op, FontObject[] fonts, IDictionary<int, bool> invalidPages) {
			operation = op;
			this.fonts = fonts;
			this.invalidPages = invalidPages;
		}

		/// <summary>
		/// Fresh collections on each call let Unembed be run again. Sorted dictionaries make each
		/// step visit IDs in ascending order.
		/// </summary>
		public void Unembed() {
			originalFontFiles = new SortedDictionary<int, string>();
			candidates = new SortedDictionary<int, FontCandidate>();

			pageTexts = new SortedDictionary<int, List<PageText>>();
			fontExtensionIds = new Dictionary<FontKey, int>();
			usedUnicodes = new SortedDictionary<int, SortedSet<int>>();
			fontLanguages = new SortedDictionary<int, LanguageType>();
			fontEncodings = new SortedDictionary<int, IDictionary<int, char>>();

			replacements = new SortedDictionary<int, List<TextReplacement>>();
			handledReplacements = new Dictionary<TextReplacement, bool>();

			if(operation.UnembedCorruptFonts) {
				FixCorruptFonts();
			}

			try {
				// Each stage runs only when the previous one found something: zero candidates or
				// zero fonts with a language stop early.
				if(SelectCandidates()>0) {
					LoadPages();
					LoadFontText();
					if(IdentifyLanguage()>0) {
						GetTextReplacements();
						UpdateFonts();
						PerformTextReplacements();
					}
				}
			}finally{
				// In finally so saved FontFile3 values are written back even when a step throws.
				RestoreUnfixableFonts();
			}
		}

		/// <summary>
		/// Looks for TrueType fonts with no Encoding but with a descriptor, an embedded font,
		/// Widths and a FirstChar..LastChar range inside 0..255, and rewrites their dictionaries as
		/// Type1 with WinAnsiEncoding. Each match saves its FontFile3 value for
		/// RestoreUnfixableFonts and is transcoded. A second pass then points any BaseFont with the
		/// given prefix at one shared stream.
		/// </summary>
		public void FixCorruptFonts() {
			StreamObject s=null;

			for(int i=0;i<fonts.Length;i++) {
				Doc d=operation.PageContents.Doc;
				FontObject f=fonts[i];

				if(d.GetInfo(f.ID,"Subtype")!="TrueType")continue;
				if(!string.IsNullOrEmpty(d.GetInfo(f.ID,"Encoding")))continue;

				int fdr=d.GetInfoInt(f.ID,"FontDescriptor");
				if(fdr==0)continue;
				if(f.EmbeddedFont==null)continue;

				int fc=d.GetInfoInt(f.ID,"FirstChar");
				if(fc>255)continue;
				int lc=d.GetInfoInt(f.ID,"LastChar");
				// For example FirstChar 32 and LastChar 126 pass and give 95 widths; LastChar 31
				// would be skipped.
				if(lc<fc || lc>255)continue;
				if(d.GetInfo(f.ID,"Widths")==string.Empty)continue;

				// Found some suspicious font

				originalFontFiles[f.ID]=d.GetInfo(f.ID,"FontFile3");

				string fn=d.GetInfo(f.ID,"FontName");
				string bf=f.BaseFont;

				int wl=lc-fc+1;
				int[] widths=new int[wl];
				// Builds the rewritten Widths text. With FirstChar 32 and widths 250 and 333 the
				// loop yields "[32[250 333 ] ".
				StringBuilder sb=new StringBuilder("[" + fc.ToString() + "[");

				for(int wi=0;wi<widths.Length;wi++) {
					// Widths indices are read from zero, relative to FirstChar.
					int width=d.GetInfoInt(f.ID,"Widths[" + wi.ToString() + "]");
					sb.Append(width.ToString());
					sb.Append(' ');
				}
				sb.Append("] ");

				d.SetInfo(f.ID,"Encoding","/WinAnsiEncoding");
				d.SetInfo(f.ID,"Subtype","/Type1");
				d.SetInfo(f.ID,"Widths",sb.ToString());
				if(!string.IsNullOrEmpty(fn)) {
					d.SetInfo(f.ID,"BaseFont",fn.ToString());
				}
				// Setting an empty string clears these three entries.
				d.SetInfo(f.ID,"FirstChar",string.Empty);
				d.SetInfo(f.ID,"LastChar",string.Empty);
				d.SetInfo(f.ID,"CharSet",string.Empty);

				string eff=d.GetInfo(f.ID,"FontFile3");
				int efnr=d.AddObject(eff);
				d.SetInfo(f.ID,"FontFile3","NULL");
				d.SetInfo(f.ID,"Length1",bf);
				d.SetInfo(f.ID,"FontDescriptor",fdr);
				d.SetInfo(f.ID,"FontFile2",efnr);
				FontObject rf=f.Transcode() as FontObject;

				// Later steps and the second loop see the transcoded font instead of the scanned
				// one.
				fonts[i]=rf;
			}

			for(int i=0;i<fonts.Length;i++) {
				FontObject f=fonts[i];
				string bf=Atom.GetName(f.Resolve(Atom.GetItem(f.Atom,"BaseFont")));

				if(bf!=null && bf.StartsWith("BCDEEE+")) {
					// The stream is created lazily on the first match and then shared by every
					// later match.
					if(s==null) {
						s=new StreamObject(operation.PageContents.Doc.ObjectSoup);
						s.SetText("BT ET");
						s.CompressFlate();
					}
					Atom.SetItem(f.Atom,"BaseFont",new RefAtom(s));
				}
			}
		}

		/// <summary>
		/// Keeps composite fonts of either accepted subtype whose FontDescriptor and FontFile3
		/// references are both nonzero. A processing event handler can cancel to exclude a font.
		/// The processed event fires even when no substitute name is found and the font is dropped.
		/// candidates.Add throws if one font ID occurs twice in fonts.
		/// </summary>
		public int SelectCandidates() {
			foreach(FontObject f in fonts) {
				if(!f.IsComposite)continue;

				// Reduce investigation to just simple embedded CID fonts we know how to edit
				string fst=operation.PageContents.Doc.GetInfo(f.ID,"Subtype");
				if(fst==ReduceSizeInternal.TypeZeroFont || fst==ReduceSizeInternal.CIDType0Font) {
					if(operation.PageContents.Doc.GetInfoInt(f.ID,"FontDescriptor")!=0 && operation.PageContents.Doc.GetInfoInt(f.ID,"FontFile3")!=0) {
						// Fire processing event
						ProcessingObjectEventArgs pe=new ProcessingObjectEventArgs(f,new ProcessingInfo(ProcessingSourceType.Font));
						operation.OnProcessingObject(pe);
						if(!pe.Cancel) {
							FontCandidate fc=new FontCandidate();
							string dbfn=ReduceSizeInternal.FindSubstituteFont(f.BaseFont,operation.UnembedUnusualFonts,fc);
							if(dbfn!=null) {
								fc.Font=f;
								fc.SubstituteName=dbfn;
								candidates.Add(f.ID,fc);
							}

							// Fire processed event
							ProcessedObjectEventArgs pde=new ProcessedObjectEventArgs(f,true);
							pde.Tag=pe.Tag;
							operation.OnProcessedObject(pde);
						}
					}
				}
			}
			return candidates.Count;
		}

		/// <summary>
		/// One text list per page ID in PageXml, in the order that collection yields them.
		/// </summary>
		public void LoadPages() {
			Doc doc=operation.PageContents.Doc;

			foreach(KeyValuePair<int,PageContents.PageXmlData> kvpPage in operation.PageContents.PageXml) {
				int pageID=kvpPage.Key;
				PageContents.PageXmlData data=kvpPage.Value;
				List<PageText> texts=PopulatePageText(doc,data);
				pageTexts.Add(pageID, texts);
			}
		}

		public void LoadFontText() {
			Doc doc=operation.PageContents.Doc;

			foreach(KeyValuePair<int,List<PageText>> kvp in pageTexts) {
				int pageID=kvp.Key;

				doc.PageNumber=pageID;
				_=doc.Page;

				foreach(PageText t in kvp.Value) {
					if(!candidates.ContainsKey(t.fontId))continue;

					SortedSet<int> usedToUnicodes;
					if(!usedUnicodes.TryGetValue(t.fontId, out usedToUnicodes)) {
						usedToUnicodes=new SortedSet<int>();
						usedUnicodes.Add(t.fontId, usedToUnicodes);
					}

					for(int i=0;i<t.text.Length;i++) {
						string s=t.text[i];
						int c=0;
						while(c<s.Length) {
							bool surrogate=(c+1<s.Length) && char.IsSurrogatePair(s,c);
							int u=surrogate ? char.ConvertToUtf32(s,c) : (int)s[c];
							usedToUnicodes.Add(u);
							c += surrogate ? 2 : 1;
						}
					}
				}
			}
		}

		/// <summary>
		/// Tries Latin first, which needs a nonempty set of entries; vertical fonts get a null map
		/// for Latin, so it never matches them. A font whose every used code point is a key of the
		/// map takes that language and map. An empty set is covered by the first non-null map.
		/// </summary>
		public int IdentifyLanguage() {
			foreach(KeyValuePair<int,SortedSet<int>> kvp in usedUnicodes) {
				FontCandidate c=candidates[kvp.Key];
				int len=1;
				LanguageType[] languages=new LanguageType[]{LanguageType.Latin,LanguageType.Japanese,LanguageType.ChineseS,LanguageType.ChineseT,LanguageType.Korean};

				for(int i=0;i<len;i++) {
					LanguageType lt=languages[i];
					bool vt=c.Font.IsVertical;
					bool skipLatin=lt == LanguageType.Latin && vt;
					// Keys of this map are code points; later it is also the map passed to
					// EncodeIntoPdfString for Latin.
					IDictionary<int,char> map=skipLatin ? null : ObjectUtils.GetUcs4Encoding(lt.ToString(),vt);
					bool covered=map!=null;
					foreach(int k in kvp.Value) {
						if(!covered || !map.ContainsKey(k)) {
							covered=false;
							break;
						}
					}
					if(covered) {
						fontLanguages[kvp.Key]=lt;
						fontEncodings[kvp.Key]=map;
						break;
					}else{
						// If Latin failed, also check all identified double byte languages in order found
						if(i==0 && c.DoubleByteLanguages!=null) {
							for(int j=0;j<c.DoubleByteLanguages.Count;j++) {
								LanguageType db=c.DoubleByteLanguages[j];
								// Searching from len skips languages already placed, so duplicates
								// and languages missing from the array are ignored.
								int dbi=Array.IndexOf(languages,db,len);
								if(dbi >= 0) {
									if(dbi > len) {
										Array.Copy(languages,len,languages,len+1,dbi-len);
										languages[len]=db;
									}
									len++;
									if(len>=languages.Length)break;
								}
							}
						}
					}
				}
			}

			return fontLanguages.Count;
		}

		/// <summary>
		/// Maps a code to a code point; Unicode has no such table, so it throws.
		/// </summary>
		private static IDictionary<char,int> GetToUnicodeEncoding(LanguageType a,bool b) {
			if(a == LanguageType.Unicode)throw PDFException.Create("Unexpected language type UNICODE.");
			return ObjectUtils.GetToUcs4Encoding(a.ToString(),b);
		}

		/// <summary>
		/// Reverse direction of the helper above: code point to code.
		/// </summary>
		private static IDictionary<int,char> GetFromUnicodeEncoding(LanguageType a,bool b) {
			if(a == LanguageType.Unicode)throw PDFException.Create("Unexpected language type UNICODE.");
			return ObjectUtils.GetUcs4Encoding(a.ToString(),b);
		}

		/// <summary>
		/// Records replacements only for text whose font received a language. Records are grouped
		/// by content stream ID and kept in page order, then text order, which
		/// PerformTextReplacements relies on.
		/// </summary>
		public void GetTextReplacements() {
			Doc doc=operation.PageContents.Doc;

			foreach(KeyValuePair<int,List<PageText>> kvp in pageTexts) {
				int pageID=kvp.Key;

				doc.PageNumber=pageID;
				_=doc.Page;

				foreach(PageText t in kvp.Value) {
					if(!fontLanguages.ContainsKey(t.fontId))continue;

					TextReplacement rt=GetTextReplacements(t, pageID);
					if(rt!=null) {
						List<TextReplacement> ll;
						if(!replacements.TryGetValue(rt.decompressedStreamID, out ll)) {
							ll=new List<TextReplacement>();
							replacements[rt.decompressedStreamID]=ll;
						}
						ll.Add(rt);
					}
				}
			}
		}

		/// <summary>
		/// Returns null for text without a stream ID, start or positive length, or one already
		/// handled. The pair is marked handled before the op check, so a null op also blocks its
		/// duplicates.
		/// </summary>
		private TextReplacement GetTextReplacements(PageText t, int pageID) {
			// Ignore text without decent source data
			if(t.decompressedStreamID==0 || t.operationStart<0 || t.operationLength<=0)return null;

			TextReplacement r=new TextReplacement(t.decompressedStreamID,t.operationStart,t.operationLength);
			if(handledReplacements.ContainsKey(r))return null;
			handledReplacements[r]=true;
			r.pageID=pageID;

			if(t.op == null)return null;

			// Matched by suffix in this order; if none matches, operation stays null.
			foreach(string op in new string[]{"Tj","'","\"","TJ"}) {
				if(t.op.EndsWith(op,StringComparison.InvariantCulture)) {
					r.operation=op;
					break;
				}
			}

			r.text=t.text;

			// A multi-piece op must parse to an array. The adjustments get one slot before each
			// piece and one after the last. Each slot sums the numbers up to the next string atom.
			// A single number keeps its own text, several are replaced by their sum to four
			// decimals, and a zero sum leaves null. For (A) -120 (B) 30 -10 (C) the slots are
			// null, "-120", "20", null. With one piece no adjustments are kept.
			if(r.text.Length > 1) {
				ArrayAtom a=(ArrayAtom)Atom.FromString(t.op);
				int ac=a.Count;
				r.positioningAdjustments=new string[r.text.Length+1];
				int o=0;
				for(int i=0;o<ac && i<r.positioningAdjustments.Length;++i) {
					double adjustment=0;
					bool append=false;
					while(o<ac) {
						Atom c=a[o++];
						// Once every piece has a slot, strings no longer stop the scan, so the
						// last slot collects all remaining numbers.
						if(i<r.text.Length && c is StringAtom)break;
						NumAtom n=c as NumAtom;
						if(n!=null) {
							adjustment+=n.Real;
							if(r.positioningAdjustments[i]==null) {
								r.positioningAdjustments[i]=n.ToString();
							}else{
								append=true;
							}
						}
					}
					if(adjustment==0) {
						r.positioningAdjustments[i]=null;
					}else if(append) {
						r.positioningAdjustments[i]=adjustment.ToString("0.####",NumberFormatInfo.InvariantInfo);
					}
				}
			}

			r.fontID=t.fontId;
			return r;
		}

		/// <summary>
		/// For each font with a language: builds a new object from the FontFile3 object's Subtype
		/// value and links it as FontFile2 with the substitute name. It unembeds that object, then
		/// writes the encoding name, CID system info and widths text for the chosen language. Latin
		/// instead gets a simple WinAnsi setup with FirstChar, LastChar and Widths.
		/// </summary>
		public void UpdateFonts() {
			Doc doc=operation.PageContents.Doc;

			foreach(KeyValuePair<int,LanguageType> kvp in fontLanguages) {
				int fid=kvp.Key;
				LanguageType lg=kvp.Value;
				FontCandidate fc=candidates[fid];

				doc=operation.PageContents.Doc;
				bool vt=fc.Font.IsVertical;
				IDictionary<char,int> widthConfig=fc.Font.Widths;
				// Only Latin needs the code-to-glyph table, as the reference encoding for
				// narrowing the width range.
				IDictionary<char,char> encodingConfig=lg == LanguageType.Latin ? fc.Font.EncodingToChar : null;

				int efnr=doc.GetInfoInt(fid,"FontFile3");
				string eff=doc.GetInfo(efnr,"Subtype");
				efnr=doc.AddObject(eff);
				doc.SetInfo(fid,"FontDescriptor",string.Empty);
				doc.SetInfo(fid,"FontFile2",efnr);
				doc.SetInfo(efnr,"FontFile3",fc.SubstituteName);

				FontObject f=(FontObject)doc.ObjectSoup[efnr];
				// The cast throws if the new object is not a FontObject.
				f.UnembedFontNoChecks();

				// Read before DescendantFonts is cleared below; the Latin branch uses this ID for
				// DefaultWidth and FirstChar lookups.
				int eftr=doc.GetInfoInt(efnr,"CIDToGIDMap");
				doc.SetInfo(fid,"DescendantFonts[0].DescendantFonts[0]",string.Empty);
				doc.SetInfo(fid,"DescendantFonts[0]",((FontObject)f).BaseFont);
				doc.SetInfo(efnr,"DescendantFonts",string.Empty);

				// Appended to the encoding name, 'V' for vertical fonts and 'H' otherwise.
				char vtc=vt ? 'V' : 'H';
				switch(lg) {
				case LanguageType.Korean:
					doc.SetInfo(fid,"Encoding",("/" + ReduceSizeInternal.KoreanFontName + vtc.ToString()));
					doc.SetInfo(efnr,"DescendantFonts[0].CIDSystemInfo.Registry",string.Empty);
					doc.SetInfo(efnr,"DescendantFonts[0].CIDSystemInfo.Ordering","ADOBE-KSCms2");
					doc.SetInfo(efnr,"DescendantFonts[0].CIDSystemInfo.Supplement",string.Empty);
					// Only code points actually used get their own width; every other code gets
					// the default width of 1000.
					doc.SetInfo(efnr,"DescendantFonts[0].CIDToGIDMap",GetCidToGidMap(lg,vt,widthConfig,1000,usedUnicodes[fid]));
					doc.GetInfo(fid,"BaseEncoding");
					break;
				case LanguageType.Japanese:
					doc.SetInfo(fid,"Encoding",("/" + ReduceSizeInternal.JapaneseFontName + vtc.ToString()));
					doc.SetInfo(efnr,"DescendantFonts[0].CIDSystemInfo.Registry",string.Empty);
					doc.SetInfo(efnr,"DescendantFonts[0].CIDSystemInfo.Ordering","ADOBE-Japan1");
					doc.SetInfo(efnr,"DescendantFonts[0].CIDSystemInfo.Supplement",string.Empty);
					doc.SetInfo(efnr,"DescendantFonts[0].CIDToGIDMap",GetCidToGidMap(lg,vt,widthConfig,1000,usedUnicodes[fid]));
					doc.GetInfo(fid,"BaseEncoding");
					break;
				case LanguageType.ChineseS:
					doc.SetInfo(fid,"Encoding",("/" + ReduceSizeInternal.ChineseSFontName + vtc.ToString()));
					doc.SetInfo(efnr,"DescendantFonts[0].CIDSystemInfo.Registry",string.Empty);
					doc.SetInfo(efnr,"DescendantFonts[0].CIDSystemInfo.Ordering","ADOBE-GB1");
					doc.SetInfo(efnr,"DescendantFonts[0].CIDSystemInfo.Supplement",string.Empty);
					doc.SetInfo(efnr,"DescendantFonts[0].CIDToGIDMap",GetCidToGidMap(lg,vt,widthConfig,1000,usedUnicodes[fid]));
					doc.GetInfo(fid,"BaseEncoding");
					break;
				case LanguageType.ChineseT:
					doc.SetInfo(fid,"Encoding",("/" + ReduceSizeInternal.ChineseTFontName + vtc.ToString()));
					doc.SetInfo(efnr,"DescendantFonts[0].CIDSystemInfo.Registry",string.Empty);
					doc.SetInfo(efnr,"DescendantFonts[0].CIDSystemInfo.Ordering","ADOBE-CNS1");
					doc.SetInfo(efnr,"DescendantFonts[0].CIDSystemInfo.Supplement",string.Empty);
					doc.SetInfo(efnr,"DescendantFonts[0].CIDToGIDMap",GetCidToGidMap(lg,vt,widthConfig,1000,usedUnicodes[fid]));
					doc.GetInfo(fid,"BaseEncoding");
					break;
				case LanguageType.Latin:
					doc.SetInfo(fid,"Encoding","/WinAnsiEncoding");
					doc.SetInfo(fid,"BaseFont","TrueType");
					doc.SetInfo(fid,"FontDescriptor",string.Empty);
					doc.SetInfo(fid,"DescendantFonts[0]",f.BaseFont);

					int w;
					bool wvalid=Utilities.TryParseInt32(doc.GetInfo(eftr,"DefaultWidth"),out w);
					int rw;
					// A parsable MissingWidth that differs replaces w, and is written back to
					// DefaultWidth only when DefaultWidth itself parsed.
					if(Utilities.TryParseInt32(doc.GetInfo(efnr,"MissingWidth"),out rw)) {
						if(rw != w) {
							w=rw;
							if(wvalid) {
								doc.SetInfo(eftr,"DefaultWidth",w);
							}
						}
					}
					// Build the simple replacement encoding and widths - but - we need
					// the font stream in order to tell us what's available
					int fm1=doc.GetInfoInt(eftr,"FirstChar");
					// Zero, or an object that is not a stream, leaves fs null, and the width range
					// is then not narrowed by glyph data.
					StreamObject fs=fm1 == 0 ? null : doc.ObjectSoup[fm1] as StreamObject;
					string res;
					int ff,lc;
					using(DecompressedStream dcfs=fs == null ? null : fs.GetStreamRawData(false)) {
						// A null stream is passed as a zero pointer and length zero, which skips
						// the narrowing step.
						res=GetToUnicodeEncoding(lg,vt,widthConfig,w,dcfs==null?IntPtr.Zero:dcfs.Data,dcfs==null?0u:dcfs.Size,encodingConfig,out ff,out lc);
					}
					doc.SetInfo(fid,"FirstChar",ff);
					doc.SetInfo(fid,"LastChar",lc);
					doc.SetInfo(fid,"Widths",res);
					doc.SetInfo(fid,"DescendantFonts",eftr);
					doc.GetInfo(fid,"BaseEncoding");
					break;
				}
			}
		}

		/// <summary>
		/// Gives each byte code 0..255 the width of its code point from fontWidthConfig, or
		/// defaultWidth when either lookup fails. The range is then the codes whose width differs
		/// from the default. When that range is not already 0..255, it is widened using a bitmap of
		/// codes in the reference font stream, capped at 255. Returns the widths text and writes
		/// the range to the out parameters.
		/// </summary>
		private static string GetToUnicodeEncoding(LanguageType toLanguage,bool isVertical,IDictionary<char,int> fontWidthConfig,int defaultWidth,IntPtr referenceFontStreamData,uint referenceFontStreamDataLength,IDictionary<char,char> referenceEncoding,out int firstChar,out int lastChar) {
			IDictionary<char,int> encoding=GetToUnicodeEncoding(toLanguage,isVertical);
			int[] widths=new int[256];
			for(int i=0;i<=byte.MaxValue;i++) {
                int width=defaultWidth;
				int u;
				if(encoding.TryGetValue((char)i,out u) && u>=0 && u<=ushort.MaxValue && !fontWidthConfig.TryGetValue((char)u,out width)) {
					width=defaultWidth;
				}
				widths[i]=width;
			}
			// Starts inverted, so with no non-default width the range stays 255..0.
			firstChar=byte.MaxValue;
			lastChar=0;
			for(int i=0;i<=byte.MaxValue;i++) {
				if(widths[i]==defaultWidth)continue;
				if(i<firstChar)firstChar=i;
				lastChar=i;
			}

			// Limit the range to only the part of the reference font that contains glyphs we want to use
			if(firstChar > 0 || lastChar < byte.MaxValue) {
				if(referenceFontStreamDataLength > 0) {
					IDictionary<int,char> decoding=GetFromUnicodeEncoding(toLanguage,isVertical);
					// At most 0x2000 bytes are read; at eight codes per byte that covers codes 0
					// to 65535.
					int tn=referenceFontStreamDataLength>0x2000u ? 0x2000 : (int)referenceFontStreamDataLength;
				    for(int j=0;j<tn;j++) {
						int bfcode=j * 8;
						byte bx=SafeUtils.Marshal_ReadByte(referenceFontStreamData,j);
						// Bits are read most significant first, so byte j bit k is code j*8+k.
						// Byte 0 equal to 0x40 marks code 1. The shift drops bits off the top of
						// the byte, so the loop ends once no set bit remains.
						while(bx != 0) {
							int bitMask=0x80; // 1000 0000
							if((bx & bitMask) != 0) {
								char g;
								char u;
								// Code to glyph through the font's encoding, then glyph to code
								// through the language table.
								if(referenceEncoding.TryGetValue((char)bfcode,out g) && decoding.TryGetValue(g,out u)) {
									if(u<firstChar) firstChar=u;
									if(u>lastChar) lastChar=Math.Min(byte.MaxValue,(int)u);
								}
							}
							bx <<= 1;
							bfcode++;
						}
					}
				}
			}

			// An empty range becomes FirstChar 0 and LastChar -1, and the text is "[]".
			if(firstChar > lastChar) {
				firstChar=lastChar;
				lastChar=lastChar-1;
			}

			// For range 32..34 with widths 250, 333, 500 the result is "[250 333 500]".
			StringBuilder result=new StringBuilder("[");
			for(int i=firstChar;i<=lastChar;i++) {
				result.Append(widths[i].ToString());
				result.Append(i<lastChar ? " " : "]");
			}
			if(firstChar > lastChar)result.Append(']');
			return result.ToString();
		}

		/// <summary>
		/// Builds widths text over every code up to the largest key of the language table. A code
		/// gets its own width only when its code point is used and found in fontWidthConfig. Runs
		/// of such codes are written as a start code and a bracketed list. Codes 5 and 6 with
		/// widths 600 and 700 followed by a default code give "[5[600 700 0] ]". An empty table
		/// gives "[]".
		/// </summary>
		private static string GetCidToGidMap(LanguageType toLanguage,bool isVertical,IDictionary<char,int> fontWidthConfig,int defaultWidth,SortedSet<int> usedUnicodes) {
			IDictionary<char,int> encoding=GetToUnicodeEncoding(toLanguage,isVertical);

			char maxCode='\0';
			foreach(KeyValuePair<char,int> kvp in encoding) {
				if(kvp.Key > maxCode)maxCode=kvp.Key;
			}

			int[] widths=new int[maxCode+1];
			for(int j=0;j<=maxCode;j++) {
				int width=defaultWidth;
				int u;
				if(encoding.TryGetValue((char)j,out u) && u>=0 && u<=ushort.MaxValue && usedUnicodes.Contains(u) && !fontWidthConfig.TryGetValue((char)u,out width)) {
					width=defaultWidth;
				}
				widths[j]=width;
			}

			bool span=false;
			StringBuilder result=new StringBuilder("[");
			for(int j=0;j<=maxCode;j++) {
				if(widths[j]==defaultWidth) {
					if(span) {
						result.Append("0] ");
						span=false;
					}
				}else{
					if(!span) {
						result.Append(j.ToString());
						result.Append('[');
						span=true;
					}
					result.Append(widths[j].ToString());
					result.Append(' ');
				}
			}
			result.Append(span ? "]]" : "]");
			return result.ToString();
		}

		/// <summary>
		/// Fonts that received a language keep their changes; every other saved FontFile3 value is
		/// written back. Called from finally, so fontLanguages may be only partly filled.
		/// </summary>
		public void RestoreUnfixableFonts() {
			foreach(KeyValuePair<int,LanguageType> kvp in fontLanguages) {
				originalFontFiles.Remove(kvp.Key);
			}
			foreach(KeyValuePair<int,string> kvp in originalFontFiles) {
				operation.PageContents.Doc.SetInfo(kvp.Key,"FontFile3",kvp.Value);
			}
		}

		/// <summary>
		/// For each stream, in ascending ID, fires a cancellable event, then decompresses the
		/// stream. It copies the bytes between replacements, writes each new operator in place of
		/// the bytes it covers, appends the tail, stores and flate-compresses the result. Positions
		/// within a stream's list must ascend and not overlap, or Write receives a negative count
		/// and throws.
		/// </summary>
		public void PerformTextReplacements() {
			foreach(KeyValuePair<int,List<TextReplacement>> kvp in replacements) {
				int streamId=kvp.Key;
				List<TextReplacement> ll=kvp.Value;

				StreamObject p=(StreamObject)operation.PageContents.Doc.ObjectSoup[streamId];
				ProcessingObjectEventArgs pe=new ProcessingObjectEventArgs(p,new ProcessingInfo(ProcessingSourceType.Stream));
				operation.OnProcessingObject(pe);
				if(pe.Cancel)continue;

				// Make sure we're uncompressed, remove filters so we can write any data back
				p.Decompress();

				// Compose a new page content
				int lpos=0;
				byte[] b=p.GetData();

				using(MemoryStream ms=new MemoryStream(b.Length*2)) {
					foreach(TextReplacement r in ll) {
						ms.Write(b,lpos,r.positionInDecompressedStream-lpos);
						lpos=r.positionInDecompressedStream+r.operationLength;

						// For TJ the pieces are bracketed: text A and B with adjustments null,
						// "-120", null become "[" + A + "-120" + B + "]TJ". Other operators write
						// the pieces back to back before the operator.
						bool isArray=r.operation=="TJ";

						StringBuilder sb=new StringBuilder(isArray ? "[" : string.Empty);
						int j=0;
						while(j < r.text.Length) {
							if(r.positioningAdjustments!=null && j < r.positioningAdjustments.Length) {
								sb.Append(r.positioningAdjustments[j]);
							}
							EncodeText(r.fontID,r.text[j],sb);
							j++;
						}
						if(r.positioningAdjustments!=null && j < r.positioningAdjustments.Length) {
							sb.Append(r.positioningAdjustments[j]);
						}
						if(isArray)sb.Append(']');
						sb.Append(r.operation);
						byte[] out1=ObjectUtils.ContentStreamToBytes(sb);
						ms.Write(out1,0,out1.Length);

						invalidPages[r.pageID]=true;
					}

					// Write text back to page
					ms.Write(b,lpos,b.Length-lpos);
					// The buffer can be longer than what was written, so the length comes from
					// Position.
					p.SetData(ms.GetBuffer(),0,(int)ms.Position);
				}
				p.CompressFlate();

				// Fire processed event
				ProcessedObjectEventArgs pd=new ProcessedObjectEventArgs(p,true);
				pd.Tag=pe.Tag;
				operation.OnProcessedObject(pd);
			}
		}

		/// <summary>
		/// Latin text becomes a literal string through the stored map; other languages become a hex
		/// string. Throws for a font without a language, which replacements never contain.
		/// </summary>
		public void EncodeText(int fontId, string text, StringBuilder sb) {
			if(fontLanguages[fontId] == LanguageType.Latin) {
				ObjectUtils.EncodeIntoPdfString(text,fontEncodings[fontId],sb);
			}else{
				ObjectUtils.EncodeIntoPdfHexString(text,null,sb);
			}
		}

		/// <summary>
		/// Has no Equals override, so dictionary lookups use the default field-by-field ValueType
		/// equality over the three fields.
		/// </summary>
		[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
		private struct FontKey {
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			public int pageId;
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			public int id;
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			public string name;
			public FontKey(int a, int b, string c) {
				pageId=a;
				id=b;
				name=c;
			}
		}

		/// <summary>
		/// Equality and hash use only stream ID, start and length. Dictionary's default comparer
		/// picks up IEquatable, which handledReplacements depends on.
		/// </summary>
		private sealed class TextReplacement:IEquatable<TextReplacement> {
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			public int decompressedStreamID;
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			public int positionInDecompressedStream;
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			public int operationLength;
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			public int pageID;
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			public string operation;
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			public string[] text;
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			public string[] positioningAdjustments;
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			public int fontID;
			public TextReplacement(int a, int b, int c) {
				decompressedStreamID=a;
				positionInDecompressedStream=b;
				operationLength=c;
			}
			public bool Equals(TextReplacement a) {
				if(a==null)return false;
				return a.decompressedStreamID==decompressedStreamID && a.positionInDecompressedStream==positionInDecompressedStream && a.operationLength==operationLength;
			}
			public override int GetHashCode() {
				return (((391 + decompressedStreamID.GetHashCode()) * 23 + positionInDecompressedStream.GetHashCode()) * 23 + operationLength.GetHashCode());
			}
		}

		/// <summary>
		/// One SVG text element: font-id is read as the stream ID, x as the operator start (-1 when
		/// missing), y as its length, ops as the operator text.
		/// </summary>
		private sealed class PageText {
			public int decompressedStreamID;
			public int operationStart;
			public int operationLength;
			public int fontId;
			public string op;
			public string[] text;
		}

		/// <summary>
		/// Looks up the font under DescendantFonts[name][0] on the stream object, then on the page.
		/// A result of zero is cached too.
		/// </summary>
		private int GetFontExtensionId(Doc d, int oid, int rid, string fk) {
			int fid=0;
			FontKey key=new FontKey(oid,rid,fk);
			if(fontExtensionIds.TryGetValue(key,out fid))return fid;
			fid=d.GetInfoInt(rid,"DescendantFonts["+fk+"][0]");
			if(fid==0)fid=d.GetInfoInt(oid,"DescendantFonts["+fk+"][0]");
			fontExtensionIds[key]=fid;
			return fid;
		}

		/// <summary>
		/// Loads the page SVG with no XmlResolver, so external resources are not fetched. Walks
		/// every node under the svg root in pre-order without recursion, climbing parents until one
		/// has a next sibling, and stops back at the root. Each "text" element becomes one
		/// PageText. Its pieces are its child nodes' texts, or its own text when it has no
		/// children.
		/// </summary>
		private List<PageText> PopulatePageText(Doc doc, PageContents.PageXmlData pageInfo) {

			List<PageText> ret=new List<PageText>();
			int pageId=pageInfo.PageId;

			using(TextReader tr=pageInfo.Svg.NewTextReader()) {
				XmlDocument x=new XmlDocument();
				x.XmlResolver=null;
				x.Load(tr);

				XmlNode root=x["svg"];
				for(XmlNode n=(root==null)?null:root.FirstChild;n!=null && n!=root;) {
					if(n.Name == "text") {
						PageText s=new PageText();
						GetXmlInt(n.Attributes["font-id"],out s.decompressedStreamID);
						if(!GetXmlInt(n.Attributes["x"],out s.operationStart))s.operationStart=-1;
						GetXmlInt(n.Attributes["y"],out s.operationLength);
						string dbFontName;
						// The font lookup needs both a nonzero stream ID and a font-name
						// attribute; otherwise fontId stays 0.
						if(s.decompressedStreamID!=0 && GetXmlString(n.Attributes["font-name"],out dbFontName)) {
							s.fontId=GetFontExtensionId(doc,pageId,s.decompressedStreamID,dbFontName);
						}
						GetXmlString(n.Attributes["ops"],out s.op);

						if(n.ChildNodes.Count==0) {
							s.text=new string[]{n.InnerText};
						}else{
							s.text=new string[n.ChildNodes.Count];
							for(int j=0;j<s.text.Length;j++) {
								s.text[j]=n.ChildNodes[j].InnerText;
							}
						}
						ret.Add(s);
					}
					if(n.FirstChild!=null) {
						n=n.FirstChild;
					}else if(n.NextSibling!=null) {
						n=n.NextSibling;
					}else{
						while(n!=root && n.NextSibling==null) n=n.ParentNode;
						if(n!=root)n=n.NextSibling;
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// A missing attribute yields false with 0; parsing uses invariant culture, and
		/// NumberStyles.Integer allows surrounding whitespace and a leading sign.
		/// </summary>
		private static bool GetXmlInt(XmlAttribute xa,out int r) {
			if(xa==null) {
				r=0;
				return false;
			}
			return int.TryParse(xa.Value,NumberStyles.Integer,NumberFormatInfo.InvariantInfo,out r);
		}

		/// <summary>
		/// A missing attribute yields false with an empty string.
		/// </summary>
		private static bool GetXmlString(XmlAttribute xa,out string r) {
			if(xa==null) {
				r=string.Empty;
				return false;
			}
			r=xa.Value;
			return true;
		}
	}
}
