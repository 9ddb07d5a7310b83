/*
 * Extracts readable text from PDF pages. PageContents supplies an XML script per page;
 * ReadPageText parses each script once into per-page lists of DrawTextOperator, each carrying its
 * clip state and optional text object. GetTextFromContents turns those operators into a cached
 * list of TextFragment, filtered by the page numbers, areas and clipping passed to GetText.
 * Concatenate then joins the fragments into one string and stamps each fragment's StartPos. Select
 * and Group work on that cached list, so GetText must be called first, and any setting that
 * changes fragment selection discards the cache.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf9.Operations
{
	/// <summary>
	/// TextOperation is used to analyse and extract the text in a <see cref="Doc"/>.
	/// </summary>
#pragma warning disable 1591
	[Category("Component"), Description("Operation to analyse and extract the text in a document.")]
	public sealed class TextOperation
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PageContents mPageContents;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IDictionary<char, string> mSubstitutions = new SortedList<char, string>();
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double mWordAffinity = 0.15;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double mTabAffinity = 1.0;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private char mTabChar = ' ';
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mHyphenation = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mShowClippedText = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private SortedDictionary<int, List<DrawTextOperator>> mTexts;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<TextFragment> mFragments;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mTextObjects;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mSkipPathTransform;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private char charRange0;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private char charRange1;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XRect[] cacheGetTextIncludedArea;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int[] cacheGetTextPageNumbers;

		[Category("Settings"), Description("TextOperation constructor.")]
		public TextOperation(Doc doc)
		{
			// Images and inline image operators are excluded, and only clipping paths are kept, so
			// the page XML holds what text extraction reads.
			mPageContents = new PageContents(doc);
			mPageContents.ExternalizeImages = false;
			mPageContents.IncludeImages = false;
			mPageContents.ExcludeInlineImageOperators = true;
			mPageContents.ExcludeNonClippingPathOperators = true;

			// Default substitutions fold typographic quotes, primes, dashes and ligatures into
			// plain ASCII; Add throws on a duplicate key, so each character appears once.
			mSubstitutions.Add('‘', "\'");
			mSubstitutions.Add('’', "\'");
			mSubstitutions.Add('‚', "\'");
			mSubstitutions.Add('‛', "\'");
			mSubstitutions.Add('′', "\'");
			mSubstitutions.Add('‵', "\'");
			mSubstitutions.Add('“', "\"");
			mSubstitutions.Add('”', "\"");
			mSubstitutions.Add('„', "\"");
			mSubstitutions.Add('‟', "\"");
			mSubstitutions.Add('″', "\"");
			mSubstitutions.Add('‶', "\"");
			mSubstitutions.Add('‐', "-");
			mSubstitutions.Add('‑', "-");
			mSubstitutions.Add('‒', "-");
			mSubstitutions.Add('–', "-");
			mSubstitutions.Add('—', "-");
			mSubstitutions.Add('―', "-");
			mSubstitutions.Add('ﬀ', "ff");
			mSubstitutions.Add('ﬁ', "fi");
			mSubstitutions.Add('ﬂ', "fl");
			mSubstitutions.Add('ﬃ', "ffi");
			mSubstitutions.Add('ﬄ', "ffl");
			mSubstitutions.Add('ﬅ', "st");
			mSubstitutions.Add('ﬆ', "st");
		}

		internal static string GetPageText(Doc doc, bool includeAnnotations)
		{
			// Reads only the document's current page, unflattened, with annotations included on
			// request.
			var textOperation = new TextOperation(doc) { PageContents = { Flatten = false, IncludeAnnotations = includeAnnotations } };
			textOperation.PageContents.AddPages(doc.PageNumber);
			return textOperation.GetText();
		}

		#region public
		public PageContents PageContents {
			get { return mPageContents; }
			set { mPageContents = value; }
		}

		public double WordAffinity
		{
			get { return mWordAffinity; }
			set { mWordAffinity = value; }
		}

		internal double TabAffinity
		{
			get { return mTabAffinity; }
			// Changing the value drops the fragment cache so the next GetText rebuilds fragments;
			// WordAffinity and Hyphenation need no reset because Concatenate reads them on every
			// GetText call.
			set { if (mTabAffinity != value) mFragments = null; mTabAffinity = value; }
		}

		internal char TabChar
		{
			get { return mTabChar; }
			set { if (mTabChar != value) mFragments = null; mTabChar = value; }
		}

		public bool Hyphenation { get { return mHyphenation; } set { mHyphenation = value; } }

		public bool ShowClippedText
		{
			get { return mShowClippedText; }
			set { if (mShowClippedText != value) mFragments = null; mShowClippedText = value; }
		}

		internal bool TextObjects
		{
			get { return mTextObjects; }
			set { if (mTextObjects != value) mFragments = null; mTextObjects = value; }
		}

		/// <summary>
		/// Replacing the dictionary takes effect on the next GetText, since Concatenate recomputes
		/// the character range each time.
		/// </summary>
		public IDictionary<char, string> Substitutions
		{
			get { return this.mSubstitutions; }
			set { this.mSubstitutions = value; }
		}

		/// <summary>
		/// Finds the text in a document.
		/// </summary>
		/// <returns>A string containing the text in the document.</returns>
		public string GetText() { return GetText((XRect[])null, (int[])null); }

		/// <summary>
		/// Finds the text in a clipping area.
		/// </summary>
		/// <param name="rect">The clipping area.</param>
		/// <param name="pageNumber">The source of the area clip.</param>
		/// <returns>A string containing the clipped text in the document.</returns>
		public string GetText(XRect rect, int pageNumber) { return GetText(rect == null ? null : new[] { rect }, new[] { pageNumber }); }

		/// <summary>
		/// Finds the text in a clipping area.
		/// </summary>
		/// <param name="rects">The clipping area(s).</param>
		/// <param name="pageNumbers">The source of the area clip(s).</param>
		/// <returns>A string containing the clipped text in the document.</returns>
		public string GetText(XRect[] rects, int[] pageNumbers)
		{
			// Both flags start true and a block runs only when either the new or the cached value
			// is non-null. Rectangles match by reference or Equals, page numbers by value.
			// Example: cached null and new empty array give lengths 0 and 0, so the cache is kept
			// and the argument is normalised to null.
			bool cacheEqual = true, cacheEqualPageNumbers = true;
			if (rects != null || this.cacheGetTextIncludedArea != null) {
				int length0 = this.cacheGetTextIncludedArea == null ? 0 : this.cacheGetTextIncludedArea.Length, length1 = rects == null ? 0 : rects.Length;
				cacheEqual = length0 == length1;
				if (cacheEqual) for (int n = 0; n < length0; n++) {
					cacheEqual = (object)this.cacheGetTextIncludedArea[n] == (object)rects[n] || this.cacheGetTextIncludedArea[n].Equals(rects[n]);
					if (!cacheEqual) break;
				}
				if (cacheEqual && length1 == 0) rects = null;
			}
			if (pageNumbers != null || this.cacheGetTextPageNumbers != null) {
				int length0 = this.cacheGetTextPageNumbers == null ? 0 : this.cacheGetTextPageNumbers.Length, length2 = pageNumbers == null ? 0 : pageNumbers.Length;
				cacheEqualPageNumbers = length0 == length2;
				if (cacheEqualPageNumbers) for (int n = 0; n < length0; n++) {
					cacheEqualPageNumbers = this.cacheGetTextPageNumbers[n] == pageNumbers[n];
					if (!cacheEqualPageNumbers) break;
				}
				if (cacheEqualPageNumbers && length2 == 0) pageNumbers = null;
			}
			// On any difference the fragments and substitution range are reset and the new filters
			// stored; mTexts is kept because parsing does not depend on the filters.
			if (!cacheEqual || !cacheEqualPageNumbers) {
				mFragments = null;
				charRange0 = charRange1 = '\0';
				this.cacheGetTextIncludedArea = rects;
				this.cacheGetTextPageNumbers = pageNumbers;
			}
			return GetTextFromContents();
		}

		/// <summary>
		/// Gets the text of the associated <see cref="PageContents"/>.
		/// </summary>
		/// <returns>A string containing the text of the associated <see cref="PageContents"/>.</returns>
		internal string GetTextFromContents()
		{
			// Raised when PageContents has been set to null.
			if (mPageContents == null) throw PDFException.Transcode(new NullReferenceException("No associated PageXml."), false);

			// Prepare the associated PageContents operations.
			if (mTexts == null) {
				mTexts = new SortedDictionary<int, List<DrawTextOperator>>();
				foreach (var pair in mPageContents.PageXml) {
					// Each page's script is read with Doc.PageNumber set to that page, because
					// ReadPageText keys its list by the current page; the Doc is left on the last
					// page parsed.
					mPageContents.Doc.PageNumber = pair.Key;
					ReadPageText(mPageContents.Doc, pair.Value);
				}
			}

			// Prepare the fragment cache.
			if (mFragments == null) {
				// Null page filter means every parsed page is used.
				var pageNumbers = this.cacheGetTextPageNumbers == null ? null : new HashSet<int>(this.cacheGetTextPageNumbers);
				mFragments = new List<TextFragment>();
				bool allArea = this.cacheGetTextIncludedArea == null || this.cacheGetTextIncludedArea.Length == 0;
				// Fast path: with no area and clipped text shown, every operator becomes a
				// fragment, including ones with empty text.
				if (allArea && ShowClippedText) {
					foreach (var list in mTexts) {
						if (pageNumbers != null && !pageNumbers.Contains(list.Key)) continue;
						foreach (var dto in list.Value) {
							var fragment = new TextFragment(dto);
							mFragments.Add(fragment);
						}
					}
				}
				else {
					foreach (var list in mTexts) {
						if (pageNumbers != null && !pageNumbers.Contains(list.Key)) continue;
						foreach (var dto in list.Value) {
							if (dto.RawText.Length == 0) continue;
							bool textObjects;
							TextFragment fragment;
							// Here textObjects means clipping can be ignored: clipped text is
							// shown, or the operator has no clip.
							textObjects = ShowClippedText || dto.ClipState == null;
							fragment = new TextFragment(dto);
							// With no areas both checks start true, so only the clip test below
							// can hide characters.
							bool intersectsCheck = allArea;
							bool insideCheck = allArea;

							// Expensive but works with hacked strings.
							if (!allArea) {
								foreach (var rect in this.cacheGetTextIncludedArea) {
									// insideCheck ends as the result for the last intersecting
									// area unless some area fully contains the fragment, which
									// stops the loop.
									if (rect == null || !rect.IntersectsWith(fragment.Rect))
										continue;
									intersectsCheck = true;
									insideCheck = rect.Contains(fragment.Rect);
									if (insideCheck) break; // Text fragment is contained at least once.
								}
							}

							if (intersectsCheck) { // Do we actually need to process anything?
								// Fully contained and unclipped fragments are kept whole without
								// per-character work.
								if (insideCheck && textObjects) {
									// Text fragment is contained at least once.
									mFragments.Add(fragment);
								}
								else {
									// Otherwise each character is judged by its centre point:
									// shown when any area contains it, then also required to lie
									// inside the clip region when clipping applies.
									var points = fragment.GetCharacterCenterPoints();
									var pointsShow = new bool[points.Length];

									if (allArea) {
										for (int n = 0; n < pointsShow.Length; n++) pointsShow[n] = true;
									}
									else {
										// Expensive but works with hacked strings.
										foreach (var area in this.cacheGetTextIncludedArea) {
											if (area == null)
												continue;
											for (int k = 0; k < points.Length; k++)
												pointsShow[k] = pointsShow[k] || area.Contains(points[k]);
										}
									}

									if (!textObjects) {
										for (int k = 0; k < points.Length; k++)
											pointsShow[k] = pointsShow[k] && fragment.IsInsideClipRegion(points[k]);
									}

									// True when at least one character is shown; otherwise the
									// fragment yields nothing.
									bool segmentingRequired = false;
									for (int n = 0; n < pointsShow.Length; n++) {
										segmentingRequired = segmentingRequired || pointsShow[n];
									}

									if (segmentingRequired) { // If not required do nothing because nothing is to be shown.
										// Splits shown characters into runs, each becoming a
										// sub-fragment. Example: pointsShow [F,T,T,F,T], stop 4:
										// start moves to 1, segment reaches 3 and steps back to 2,
										// adding (1, length 2); next pass start is 4, adding (4,
										// length 1); start becomes 5 and the loop ends.
										int start = 0, stop = pointsShow.Length - 1, segment;
										do {
											while (start < stop && !pointsShow[start]) start++;
											segment = start;
											while (segment < stop && pointsShow[segment]) segment++;
											if (!pointsShow[segment] && segment > start) segment--;

											// Add the fragment segment.
											if (pointsShow[start])
												mFragments.Add(new TextFragment(dto, start, segment - start + 1));

											// Next start point.
											start = segment + 1;
										}
										while (start < stop);
									}
								}
							}
						}
					}
				}
			}

			// Runs on every GetText call, even when the fragments come from the cache, refreshing
			// each fragment's StartPos.
			return Concatenate(mFragments);
		}

		/// <summary>
		/// Parses one page's XML fragment, handling page, text, clippath, clip and proc_terminal
		/// elements, and stores the text operators under fragDoc.PageNumber, replacing any earlier
		/// list for that page.
		/// </summary>
		private void ReadPageText(Doc fragDoc, CompressibleString fragScript)
		{
			TextReader stringReader = null;
			XmlReader xmlReader = null;
			try {
				stringReader = fragScript.NewTextReader();
				var xmlReaderSettings = new XmlReaderSettings();
				xmlReaderSettings.ConformanceLevel = ConformanceLevel.Fragment;
				xmlReaderSettings.IgnoreWhitespace = true;
				xmlReaderSettings.IgnoreComments = true;
				xmlReader = XmlReader.Create(stringReader, xmlReaderSettings);

				var texts = new List<DrawTextOperator>();
				mTexts[fragDoc.PageNumber] = texts;

				var clipPaths = new Dictionary<string, ClipPath>();
				ClipState clipCurrent = null;
				string command;

				var pageHeight = string.Empty;
				TextObject currentTextObject = null;
				var currentTextObjects = new Stack<TextObject>();
				DrawTextOperator drawTextOperator;
				// Command ids that do not close an open text object; only built when text objects
				// are tracked.
				HashSet<string> electiveCommands = mTextObjects ? new HashSet<string>("\"*,'*,*BT*,*BDC*".Split(new[] { ',' })) : null;
				while (xmlReader.Read()) {
					if (xmlReader.Name.Equals("page", StringComparison.InvariantCultureIgnoreCase)) {
						if (xmlReader.NodeType == XmlNodeType.Element) {
							// Page height is copied onto clip paths read later on the same page.
							pageHeight = xmlReader.GetAttribute("height");
						}
					}
					else if (xmlReader.Name.Equals("text", StringComparison.InvariantCultureIgnoreCase)) {
						if (xmlReader.NodeType == XmlNodeType.Element) {
							// Each text element captures the clip state and text object current at
							// that point in the stream.
							drawTextOperator = new DrawTextOperator();
							drawTextOperator.PageContents = mPageContents;
							drawTextOperator.PageID = fragDoc.Page;
							drawTextOperator.Trm = xmlReader.GetAttribute("trm");
							drawTextOperator.Tf = xmlReader.GetAttribute("tf");
							drawTextOperator.fill = xmlReader.GetAttribute("fill");
							if (mSkipPathTransform) drawTextOperator.nonStroke = xmlReader.GetAttribute("nonstroke");
							drawTextOperator.widths1000 = xmlReader.GetAttribute("widths1000");
							drawTextOperator.StreamID = xmlReader.GetAttribute("ref");
							drawTextOperator.StreamOffset = xmlReader.GetAttribute("refoffset");
							drawTextOperator.StreamLength = xmlReader.GetAttribute("reflength");
							drawTextOperator.ClipState = clipCurrent;
							drawTextOperator.TextObject = currentTextObject;
							// The next node is either the first span child or the element's own
							// text node.
							if (xmlReader.Read()) {
								if (xmlReader.Name.Equals("span", StringComparison.InvariantCultureIgnoreCase)) {
									drawTextOperator.TextSpan = new List<DrawTextOperator>();
									// For each span the template's Trm, widths and length are
									// overwritten and a clone is made; TextSpanIndex is the
									// template's TextSpan count before the clone is added, and
									// each clone goes into the page list and the current text
									// object.
									do {
										drawTextOperator.Trm = xmlReader.GetAttribute("trm");
										drawTextOperator.widths1000 = xmlReader.GetAttribute("widths1000");
										drawTextOperator.textLength = xmlReader.GetAttribute("textlength");
										drawTextOperator.TextSpanIndex = drawTextOperator.TextSpan.Count;
										drawTextOperator.RawText = xmlReader.ReadString();
										var drawTextOperatorClone = new DrawTextOperator(drawTextOperator);
										drawTextOperatorClone.TextSpan.Add(drawTextOperatorClone);
										texts.Add(drawTextOperatorClone);
										if (currentTextObject != null) currentTextObject.TextOperators.Add(drawTextOperatorClone);
									}
									while (xmlReader.ReadToNextSibling("span"));
								}
								else {
									// Without spans the raw text is the value of the node just
									// read.
									drawTextOperator.RawText = xmlReader.Value;
									texts.Add(drawTextOperator);
									if (currentTextObject != null) currentTextObject.TextOperators.Add(drawTextOperator);
								}
							}
						}
					}
					else if (xmlReader.Name.Equals("clippath", StringComparison.InvariantCultureIgnoreCase)) {
						if (xmlReader.NodeType == XmlNodeType.Element) {
							// Reads the id, then the next element's path and transform, and
							// registers the path under a ref-element string that clip elements
							// quote in their id attribute.
							var path = new ClipPath();
							path.PageContents = mPageContents;
							path.PageID = fragDoc.Page;
							path.PageHeight = pageHeight;
							path.ID = xmlReader.GetAttribute("id");
							xmlReader.Read();
							path.Path = xmlReader.GetAttribute("path");
							path.Transform = xmlReader.GetAttribute("transform");
							xmlReader.Read();
							clipPaths[$"<ref id=\"{path.ID}\"/>"] = path;
						}
					}
					else if (xmlReader.Name.Equals("clip", StringComparison.InvariantCultureIgnoreCase)) {
						if (xmlReader.NodeType == XmlNodeType.Element) {
							var id = xmlReader.GetAttribute("id");
							ClipPath path = null;
							// An unknown id gets an empty ClipPath so the clip nesting stays
							// balanced for the matching end element.
							clipPaths.TryGetValue(id, out path);
							if (path == null)
								path = new ClipPath();
							// Clip states form a stack through Parent; each clip end element
							// restores the enclosing state.
							clipCurrent = new ClipState(clipCurrent);
							clipCurrent.ClipPath = path;
						}
						else if (xmlReader.NodeType == XmlNodeType.EndElement && clipCurrent != null) {
							clipCurrent = clipCurrent.Parent;
						}
					}
					else if (mTextObjects && xmlReader.Name.Equals("proc_terminal", StringComparison.InvariantCultureIgnoreCase)) {
						if (xmlReader.NodeType == XmlNodeType.Element) {
							// BT opens a text object; BDC, or any command outside electiveCommands
							// while an object is open, closes it, and the second case marks the
							// end as implicit.
							command = xmlReader.GetAttribute("command"); // type
							var isProcBeginText = command == "BT";
							var isProcBDC = command == "BDC";
							var isStrayText = false;
							if (currentTextObject != null && !isProcBDC) { // BT can't be nested, BDC can.
								var commandId = PageContents.GetCommand(command);
								isProcBDC = !electiveCommands.Contains(commandId);
								isStrayText = isProcBDC;
							}
							if (isProcBeginText || isProcBDC) {
								var streamID = xmlReader.GetAttribute("ref");
								var streamOffset = xmlReader.GetAttribute("refoffset");
								if (isProcBeginText) {
									// A BT while one is open pushes the open object so a later
									// close can pop it.
									if (currentTextObject != null) currentTextObjects.Push(currentTextObject);
									currentTextObject = new TextObject();
									currentTextObject.StreamID = streamID;
									currentTextObject.StreamOffsetStart = streamOffset;
								}
								else {
									// A close with nothing open pops a saved object, or is ignored
									// when the stack is empty.
									if (currentTextObject == null) {
										if (currentTextObjects.Count <= 0)
											continue;
										currentTextObject = currentTextObjects.Pop();
									}
									currentTextObject.StreamOffsetEnd = streamOffset;
									currentTextObject.EndTextImplicit = isStrayText;
									currentTextObject = null;
								}
							}
						}
					}
				}
			}
			finally {
				// Readers are closed even when parsing throws.
				if (xmlReader != null) xmlReader.Close();
				if (stringReader != null) stringReader.Dispose();
			}
		}

		/// <summary>
		/// Maps a character range of the last concatenated text back to fragments. A fragment is
		/// examined once the next fragment starts at or after startIndex, or it is the last. The
		/// loop stops at the first fragment starting beyond startIndex + length. Example: fragment
		/// at StartPos 10 with 5 characters, Select(12, 6): offset 2, length min(6, 3) = 3, giving
		/// a sub-fragment of 3 characters.
		/// </summary>
		public IList<TextFragment> Select(int startIndex, int length)
		{
			if (mFragments == null) throw PDFException.Create("Text has not been extracted, GetText() must be called first.");
			var selectedStrings = new List<TextFragment>();
			TextFragment fragment;
			int fragmentIndex, textOffset, textLength, fragmentLength, fragmentStart;
			for (int n = 0; n < mFragments.Count; n++) {
				if (n + 1 >= mFragments.Count || mFragments[n + 1].StartPos >= startIndex) {
					fragment = mFragments[n];
					int StartPos = fragment.StartPos;
					if (StartPos > startIndex + length) break;
					fragmentIndex = startIndex - StartPos;
					textOffset = fragmentIndex;
					textLength = textOffset + length;
					int n2 = textLength - textOffset;
					// A negative offset means the selection began before this fragment, so the
					// overlap shrinks by that amount and starts at the fragment's first character.
					if (fragmentIndex < 0) {
						n2 += fragmentIndex;
						fragmentIndex = 0;
					}
					int fragmentLength2 = fragment.DrawTextLength; fragmentLength = fragmentLength2 - fragmentIndex;
					fragmentLength = Math.Min(n2, fragmentLength);
					fragmentStart = fragmentIndex + fragment.DrawTextStartPos;
					if (fragmentLength > 0) {
						// A sub-fragment is only created when part of the fragment is selected;
						// otherwise the cached instance is returned.
						if (fragmentStart != fragment.DrawTextStartPos || fragmentLength != fragment.DrawTextLength)
							fragment = new TextFragment(fragment, fragmentStart, fragmentLength);
						selectedStrings.Add(fragment);
					}
				}
			}
			return selectedStrings;
		}

		/// <summary>
		/// Starts a new TextGroup at the first fragment and at every line-end join; other fragments
		/// are appended to the last group with their join type.
		/// </summary>
		public IList<TextGroup> Group(IList<TextFragment> fragments)
		{
			var groups = new List<TextGroup>();
			TextFragment previousFragment = null;
			foreach (var fragment in fragments) {
				var joinType = previousFragment == null ? TextFragment.JoinType.LineEnd : TextFragment.GetJoin(previousFragment, fragment, mWordAffinity, mTabAffinity, mTabChar);
				if (joinType == TextFragment.JoinType.LineEnd) {
					var group = new TextGroup();
					group.AddTextFragment(TextFragment.JoinType.None, fragment, mTabChar);
					groups.Add(group);
				}
				else {
					var group = groups[groups.Count - 1];
					group.AddTextFragment(joinType, fragment, mTabChar);
				}
				previousFragment = fragment;
			}
			return groups;
		}
		#endregion

		/// <summary>
		/// Joins fragments with the string for each join type and records each fragment's StartPos
		/// after its join string, which Select relies on.
		/// </summary>
		internal string Concatenate(IList<TextFragment> matches)
		{
			SubstituteInit();
			string fragmentText;
			StringBuilder text = new StringBuilder();
			TextFragment.JoinType joinType;
			bool carry;
			int n;
			TextFragment sr0 = null;
			bool hyphension;
			carry = false;
			foreach (TextFragment fragment in matches) {
				fragmentText = Substitute(fragment.Text);
				joinType = fragment.Join(sr0, mWordAffinity, mTabAffinity, mTabChar);
				hyphension = false;
				// Dehyphenation: at a line end, if the previous raw text ends in a hyphen preceded
				// by a letter, or is only a hyphen, that last character is removed and the
				// fragments are joined directly.
				if (mHyphenation && joinType == TextFragment.JoinType.LineEnd) {
					var previous = sr0.RawText.Normalize();
					if (previous.EndsWith("-", StringComparison.Ordinal)) {
						if (previous.Length > 1) {
							if (Char.IsLetter(previous[previous.Length - 2]))
								hyphension = true;
						}
						else
							hyphension = true;
					}
				}
				if (hyphension) {
					text.Length--;
					joinType = TextFragment.JoinType.None;
				}
				// carry is set after a dehyphenated fragment. A following fragment with a real
				// join ends it with a line end; a directly joined fragment contributes text up to
				// its first whitespace, which becomes the line end. Example: "infor-", "ma", "tion
				// rest" gives "information", a line end, then "rest".
				if (carry) {
					if (carry && joinType != TextFragment.JoinType.None) {
						joinType = TextFragment.JoinType.LineEnd;
						carry = false;
					}
					if (carry) {
						/* Deal with preceeding space. */
						for (n = 0; n < fragmentText.Length; n++) {
							if (Char.IsWhiteSpace(fragmentText[n])) {
								text.Append(fragmentText, 0, n);
								fragmentText = fragmentText.Substring(n + 1, fragmentText.Length - n - 1);
								joinType = TextFragment.JoinType.LineEnd;
								carry = false;
								break;
							}
						}
					}
				}
				text.Append(TextFragment.GetJoinString(joinType, mTabChar));
				fragment.StartPos = text.Length;
				text.Append(fragmentText);
				if (hyphension)
					carry = true;
				sr0 = fragment;
			}
			return text.ToString();
		}

		/// <summary>
		/// With an empty dictionary the range stays inverted (MaxValue above MinValue), so
		/// Substitute finds no character in range.
		/// </summary>
		internal void SubstituteInit()
		{
			if (mSubstitutions == null) return;
			charRange0 = char.MaxValue;
			charRange1 = char.MinValue;
			foreach (var pair in mSubstitutions) {
				if (pair.Key < charRange0) charRange0 = pair.Key;
				if (pair.Key > charRange1) charRange1 = pair.Key;
			}
		}

		internal string Substitute(string text)
		{
			if (mSubstitutions == null)
				return text;
			// Cheap pre-check: replacements run only when some character lies between the lowest
			// and highest key.
			bool inRange = false;
			foreach (char character in text) {
				inRange = character >= charRange0 && character <= charRange1;
				if (inRange) break;
			}
			if (inRange) {
				foreach (var pair in mSubstitutions) {
					// Single-character values use the char overload of Replace; longer values such
					// as ligature expansions use the string overload.
					if (pair.Value.Length == 1)
						text = text.Replace(pair.Key, pair.Value[0]);
					else
						text = text.Replace(pair.Key.ToString(), pair.Value);
				}
			}
			return text;
		}
#pragma warning restore 1591
	}
}
