/*
 * Extracts the text drawn on a document's pages as one string, optionally limited to chosen pages
 * and rectangles. ExtractPageText reads each page's SVG-style XML from PageContents once into
 * per-page lists of draw-text operators, which are cached. GetTextFromContents turns those
 * operators into TextFragments, filtered by target rectangles, clip regions and per-character
 * positions, and reorders them when a reading direction is fixed. Concatenate then joins the
 * fragments according to the join type between neighbours, applies character substitutions and
 * hyphen merging, and stamps each fragment with its start position in the result. Select relies on
 * those positions, so it works only after GetText, and Group clusters the fragments Select returns
 * into lines.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.Pdf;
using WebAlvetor.ABCpdf14.Internal.Drawing;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf11.Operations
{
    ///<summary>
    /// Operation to analyse and extract the text in a document.
    ///</summary>
    [Category("Component")]
    [Description("Operation to analyse and extract the text in a document.")]
	public sealed class TextOperation {

		#region members
		/// <summary>
		/// Supplies the per-page XML that ExtractPageText parses; if it is null,
		/// GetTextFromContents throws instead of extracting.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] PageContents  m_pageContents;
		/// <summary>
		/// A SortedList, so Substitute applies the mappings in key order, and SubstituteInit
		/// derives its quick-test range from these keys on every Concatenate call.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] IDictionary<char, string>          m_substitutions  = new SortedList<char, string>();
		/// <summary>
		/// Draw-text operators keyed by page, built on the first GetText call; nothing in this
		/// class sets it back to null, so later calls reuse it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] SortedDictionary<int, List<DrawTextOperator>>  m_pageTextSource;
		/// <summary>
		/// Fragments in output order. Null means GetTextFromContents must rebuild them and Select
		/// throws. The TabAffinity, TabChar, ShowClippedText and TextObjects setters null it when
		/// their value changes, and so does a new page or rectangle filter in GetText.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] List<TextFragment>             m_matches;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] double                         m_wordAffinity        = 0.15;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] double                         m_tabAffinity         = 1.0;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] char                           m_tabChar             = ' ';
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] XTextStyle.DirectionType       m_direction           = XTextStyle.DirectionType.Undefined;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] bool                           m_hyphenation         = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] bool                           m_textObjects         = false;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] bool                           m_showClippedText     = true;
        /// <summary>
        /// Values beyond 0.0001 either side of zero switch the per-character test from centre
        /// points to areas; see the window built in GetTextFromContents.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] double                         m_clippedTextTolerance= 0.0;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] bool                           m_showArtifactText    = true;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] bool                           m_showObscuredText    = true;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] bool                           m_nativeColors        = false;
        /// <summary>
        /// Lowest and highest substitution keys, recomputed by SubstituteInit; Substitute leaves a
        /// string untouched when none of its characters falls inside this range.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] char                           m_substitutionsRangeStart = '\0';
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] char                           m_substitutionsRangeEnd = '\0';
		/// <summary>
		/// Rectangle and page filters from the last GetText call, kept so that a repeated call with
		/// equal filters can reuse m_matches.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] XRect[]                        m_textSourceRects = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] int[]                          m_textSourcePages = null;
		#endregion

        #region constructor
        ///<summary>
        /// New TextOperation.
        ///</summary>
		///<param name="doc">The doc to analyse.</param>
		[Category("Settings")]
        [Description("TextOperation constructor.")]
        public TextOperation(Doc doc) {
            // Images are not needed for text, and non-clipping paths are dropped, but clipping
            // paths stay so each text operator can record the clip state it was drawn under.
            m_pageContents = new PageContents(doc);
			m_pageContents.ExternalizeImages = false;
			m_pageContents.IncludeImages = false;
			m_pageContents.ExcludeInlineImageOperators = true;
			m_pageContents.ExcludeNonClippingPathOperators = true;

			// default substitutions for ligatures and smart quotes/dashes
			m_substitutions.Add('‘',  "'");
			m_substitutions.Add('’',  "'");
			m_substitutions.Add('‚',  "'");
			m_substitutions.Add('‛',  "'");
			m_substitutions.Add('′',  "'");
			m_substitutions.Add('‵',  "'");
			m_substitutions.Add('“',  "\"");
			m_substitutions.Add('”',  "\"");
			m_substitutions.Add('„',  "\"");
			m_substitutions.Add('‟',  "\"");
			m_substitutions.Add('″',  "\"");
			m_substitutions.Add('‶',  "\"");
			m_substitutions.Add('‐',  "-");
			m_substitutions.Add('‑',  "-");
			m_substitutions.Add('‒',  "-");
			m_substitutions.Add('–',  "-");
			m_substitutions.Add('—',  "-");
			m_substitutions.Add('―',  "-");
			// Ligatures map to several characters, so Substitute uses string replacement for these
			// and char replacement for the one-character values above. Adding a key that is
			// already present throws, as SortedList.Add does.
			m_substitutions.Add('ﬀ',  "ff");
			m_substitutions.Add('ﬁ',  "fi");
			m_substitutions.Add('ﬂ',  "fl");
			m_substitutions.Add('ﬃ',  "ffi");
			m_substitutions.Add('ﬄ',  "ffl");
			m_substitutions.Add('ﬅ',  "st");
			m_substitutions.Add('ﬆ',  "st");
		}

		internal static string GetPageText(Doc doc, bool includeAnnotations) {
			// Hides text inside obscured artifact groups and reads only the document's current
			// page, so the result is the text of that one page.
			TextOperation textOperation = new TextOperation(doc) { PageContents = { Flatten = false, IncludeAnnotations = includeAnnotations }, ShowObscuredText = false };
			textOperation.PageContents.AddPages(doc.PageNumber);
			return textOperation.GetText();
		}
		#endregion

		#region text source
		///<summary>
		/// The PageContents for this TextOperation.
		///</summary>
		public PageContents PageContents {
			get { return m_pageContents; }
			set { m_pageContents = value; }
		}
		///<summary>
		/// Reading direction to apply. Undefined will attempt to auto-detect the direction.
		/// LeftToRight and RightToLeft will force the direction so that no auto-detecting will take place.
		/// The default is Undefined.
		///</summary>
		public XTextStyle.DirectionType Direction {
			get { return m_direction; }
			set { m_direction = value; }
		}
		// WordAffinity
		///<summary>
		/// The default return value for this property is 0.15.
		///</summary>
		public double WordAffinity {
			get { return m_wordAffinity; }
			set { m_wordAffinity = value; }
		}
		// TabAffinity
		///<summary>
		/// The default return value for this property is 1.0.
		///</summary>
		public double TabAffinity {
			get { return m_tabAffinity; }
			set {
				// Only a real change drops the cached fragments, so setting the same value keeps
				// them for the next GetText.
				if (m_tabAffinity != value) m_matches = null;
				m_tabAffinity = value;
			}
		}
		// TabChar
		///<summary>
		/// The default return value for this property is ' '.
		///</summary>
		public char TabChar {
			get { return m_tabChar; }
			set {
				if (m_tabChar != value) m_matches = null;
				m_tabChar = value;
			}
		}
		///<summary>
		/// Controls joining of words hyphenated across line ends. The default is true.
		///</summary>
		public bool Hyphenation {
			get { return m_hyphenation; }
			set { m_hyphenation = value; }
		}
		// ShowClippedText
		///<summary>
		/// The default return value for this property is true.
		///</summary>
		public bool ShowClippedText {
			get { return m_showClippedText; }
			set {
				if (m_showClippedText != value) m_matches = null;
				m_showClippedText = value;
			}
		}
		// ClippedTextTolerance
		///<summary>
		/// The default return value for this property is 0.0.
		///</summary>
		public double ClippedTextTolerance {
			get { return m_clippedTextTolerance; }
			set { m_clippedTextTolerance = value; }
		}
		// ShowArtifactText
		///<summary>
		/// The default return value for this property is true.
		///</summary>
		public bool ShowArtifactText {
			get { return m_showArtifactText; }
			set { m_showArtifactText = value; }
		}
		// ShowObscuredText
		///<summary>
		/// The default return value for this property is true.
		///</summary>
		public bool ShowObscuredText {
			get { return m_showObscuredText; }
			set { m_showObscuredText = value; }
		}
		// TextObjects
		///<summary>
		/// The default return value for this property is false.
		///</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal bool TextObjects {
			get { return m_textObjects; }
			set {
				if (m_textObjects != value) m_matches = null;
				m_textObjects = value;
			}
		}
		// NativeColors
		///<summary>
		/// The default return value for this property is false.
		///</summary>
		public bool NativeColors {
			get { return m_nativeColors; }
			set { m_nativeColors = value; }
		}
		// Substitutions
		///<summary>
		/// Get the substitutions used by Concatenate to map Unicode characters to plain ascii.
		/// The default mappings are for ligatures and smart quotes/dashes.
		/// This is a dictionary of static string substitutions.
		/// To modify, add or delete mappings from this list before calling GetText.
		///</summary>
		public IDictionary<char, string> Substitutions {
			// Setting null disables substitution, as SubstituteInit and Substitute both return
			// early on a null dictionary.
			get { return m_substitutions; }
			set { m_substitutions = value; }
		}
		#endregion

		#region overrides
		///<overloads>
		///Find the text in this TextOperation.
		///</overloads>
		///<summary>
		///Find the text in this TextOperation.
		///</summary>
		///<returns>
		///The concatenated text result.
		///</returns>
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId="Text", Justification="Naming for consistency.")]
		public string GetText() {
			return GetText(null, null);
		}
		///<summary>
		/// Find the text enclosed by this rectangle on the specified page.
		///</summary>
		///<param name="rect">Target region.</param>
		///<param name="pageNumber">Target page.</param>
		public string GetText(XRect rect, int pageNumber) {
			// A null rect gives a null rectangle filter, so only the page filter applies.
			return GetText(rect == null ? null : new XRect[] { rect }, new int[] { pageNumber });
		}
		///<summary>
		/// Find the text enclosed by this list of rectangles on the specified pages.
		///</summary>
		///<param name="rects">Target regions.</param>
		///<param name="pageNumbers">Target pages.</param>
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId="Text", Justification="Naming for consistency.")]
		public string GetText(XRect[] rects, int[] pageNumbers) {
			bool changed;
			bool changed2;
			changed = false;
			// Filters count as changed when the array lengths differ or any pair of elements
			// differs; a null array counts as length 0.
			if(rects != null || m_textSourceRects != null) {
				int cmp = m_textSourceRects == null ? 0 : m_textSourceRects.Length;
				int len = rects == null ? 0 : rects.Length;
				changed = cmp != len;
				if(!changed) for(int i = 0; i < cmp; i++) {
					// Two rectangles match when they are the same object or Equals reports them
					// equal.
					changed = !ReferenceEquals(m_textSourceRects[i], rects[i]) && !m_textSourceRects[i].Equals(rects[i]);
					if(changed) break;
				}
				if(!changed && len == 0) rects = null;
			}

			changed2 = false;
			if(pageNumbers != null || m_textSourcePages != null) {
				int cmp = m_textSourcePages == null ? 0 : m_textSourcePages.Length;
				int len = pageNumbers == null ? 0 : pageNumbers.Length;
				changed2 = cmp != len;
				if(!changed2) for(int i = 0; i < cmp; i++) {
					changed2 = m_textSourcePages[i] != pageNumbers[i];
					if(changed2) break;
				}
				if(!changed2 && len == 0) pageNumbers = null;
			}

			// Only a changed filter resets the fragment cache. The operator cache in
			// m_pageTextSource is kept, as it holds every page from PageXml whatever the filter.
			if(changed || changed2) {
				m_matches = null;
				m_substitutionsRangeStart = '\0';
				m_substitutionsRangeEnd = '\0';
				m_textSourceRects = rects;
				m_textSourcePages = pageNumbers;
			}
			return GetTextFromContents();
		}


		internal string GetTextFromContents() {
			if(m_pageContents == null) throw PDFException.Transcode(new NullReferenceException(@"Unable initialise PageContents. Set PageContents, or use SetBuilder etc."), false);

			// get the page text
			if(m_pageTextSource == null) {
				m_pageTextSource = new SortedDictionary<int, List<DrawTextOperator>>();
				foreach(KeyValuePair<int, PageContents.PageXmlData> page in m_pageContents.PageXml) this.ExtractPageText(page.Key, page.Value);
			}


			// extract page fragments
			if(m_matches == null) {

				// which pages to find ? 
				HashSet<int> targetPages = (m_textSourcePages != null ? new HashSet<int>(m_textSourcePages) : null);
				m_matches = new List<TextFragment>();
				bool noTargetRects = (m_textSourceRects == null || m_textSourceRects.Length == 0);

				// With no rectangles and clipped text shown, each operator becomes one whole
				// fragment without per-character tests, and this includes operators with empty
				// text.
				if(noTargetRects && this.ShowClippedText)
					foreach(KeyValuePair<int, List<DrawTextOperator>> pair in m_pageTextSource) {
						if(targetPages == null || targetPages.Contains(pair.Key))
							foreach(DrawTextOperator drawTextOperator in pair.Value) {
								TextFragment fragment = new TextFragment(drawTextOperator);
								m_matches.Add(fragment);
							}
					}
				else {

					#region TweakedClipping
					// Example: a tolerance of 0.2 gives border 0.1, so X runs from 0.4 to 0.6 and
					// Y from about 0.2 to 0.4; these bounds are passed to GetCharacterCenterAreas.
					bool useTweakedClipping = Math.Abs(m_clippedTextTolerance) > 0.0001;
					double minX = 0.0;
					double minY = 0.0;
					double maxX = 1.0;
					double maxY = 1.0;

					if(useTweakedClipping) {
						double border = m_clippedTextTolerance/2.0;
						minY = (0.3f-border);
						maxY = (0.3f+border);
						minX = (0.5-border);
						maxX = (0.5+border);
					}
					#endregion

					foreach(KeyValuePair<int, List<DrawTextOperator>> pair in m_pageTextSource) {
						if(targetPages == null || targetPages.Contains(pair.Key))
							foreach(DrawTextOperator drawTextOperator in pair.Value) {
								// Skipping empty operators also keeps the division by
								// RawText.Length below from being a division by zero.
								if(drawTextOperator.RawText.Length == 0) continue;
								// Clip regions are tested only when clipped text is hidden and the
								// operator was drawn under a clip state.
								bool isClipped = !this.ShowClippedText && drawTextOperator.ClipState != null;
								TextFragment fragment = new TextFragment(drawTextOperator);

								bool passedTargetTest = noTargetRects;
								bool passedFullTargetTest = noTargetRects;
								if(!noTargetRects) {

									// check if this fragment even intersects any of our target rects
									foreach(XRect textSourceRect in m_textSourceRects) {
										// After the loop, passedFullTargetTest is true only if
										// some rectangle contains the whole fragment, because the
										// loop stops at the first containing one.
										if(textSourceRect != null && textSourceRect.IntersectsWith(fragment.Rect)) {
											passedTargetTest = true;
											passedFullTargetTest = textSourceRect.Contains(fragment.Rect);
											if(passedFullTargetTest) break; // found a containing rect so give up
										}
									}
								}

								if(passedTargetTest) {
									// A fragment that is wholly inside and unclipped is added
									// unsplit; every other fragment goes through per-character
									// tests.
									if(passedFullTargetTest && !isClipped)
										// whole operator is inside, no need to check individual chars
										m_matches.Add(fragment);
									else {
										// Each character yields the same number of points; for
										// example, 12 points for a 4-character operator gives 3
										// points per character, and that character's points are
										// found at i*3 to i*3+2.
										PointV[] centerPoints = useTweakedClipping ? fragment.GetCharacterCenterAreas(minX, maxX, minY, maxY) : fragment.GetCharacterCenterPoints();

										// how many points per character
										int pointsPerChar = centerPoints.Length / drawTextOperator.RawText.Length;

										// determine which characters pass the test
										bool[] keepChar = new bool[drawTextOperator.RawText.Length];
										if(noTargetRects) for(int i=0; i<keepChar.Length; i++) keepChar[i] = true;
										else {
											// A character is kept when all of its points lie
											// inside one rectangle; points spread across two
											// rectangles do not keep it.
											foreach(XRect rect in m_textSourceRects) {
												if(rect != null) {
													for(int i=0; i<keepChar.Length; i++) {
														bool testPassed = true;
														for(int j=0; j<pointsPerChar && testPassed; j++) {
															PointV point = centerPoints[i*pointsPerChar+j];
															testPassed &= rect.Contains(point.X, point.Y);
														}
														keepChar[i] |= testPassed;
													}
												}
											}
										}

										// The clip test can only remove characters, and only those
										// the rectangle test kept; one point outside the clip
										// region drops the character.
										if(isClipped) {
											// clip by actual clip region
											for(int i=0; i<keepChar.Length; i++) {
												if(keepChar[i]) {
													for(int j=0; j<pointsPerChar; j++) {
														keepChar[i] = keepChar[i] && fragment.IsInsideClipRegion(centerPoints[i*pointsPerChar+j]);
														if(!keepChar[i]) break;
													}
												}
											}
										}

										// see if we need to add at all
										bool needAdd = false;
										// If no character survives, the operator adds nothing.
										for(int i = 0; i<keepChar.Length; i++)
											needAdd |= keepChar[i];

										if(needAdd) {

											// add each section that passed
											int startCharIndex = 0, endCharIndex;
											// Splits the kept characters into runs. Example: keep
											// = F,T,T,F,T gives j = 4; the first pass finds start
											// 1, stops end at 3 and steps it back to 2, adding (1,
											// 2); the next pass finds start 4 and adds (4, 1).
											int j = keepChar.Length-1;
											do {
												while(startCharIndex<j && !keepChar[startCharIndex]) startCharIndex++;
												for(endCharIndex=startCharIndex; endCharIndex<j && keepChar[endCharIndex]; endCharIndex++) ;
												if(!keepChar[endCharIndex] && endCharIndex>startCharIndex) endCharIndex--;
												if(keepChar[startCharIndex]) m_matches.Add(new TextFragment(drawTextOperator, startCharIndex, endCharIndex-startCharIndex+1));
												startCharIndex = endCharIndex+1;
											} while(startCharIndex<j);
										}
									}
								}
							}
					}
				}

				// reading direction
				if(m_direction != XTextStyle.DirectionType.Undefined) {
					// The row and column grouping here always uses an affinity of 1.0, not
					// TabAffinity; RightToLeft sorts in reverse.
					Reorder(m_matches, 1.0, m_direction!=XTextStyle.DirectionType.LeftToRight);
				}
			}
			// Concatenate runs on every call, even with cached fragments, and reassigns each
			// fragment's StartPos.
			return this.Concatenate(m_matches);
		}

		/// <summary>
		/// Sorts fragments in place. When the TransformDelta test on the vertical gap passes, the
		/// pair is ordered within a row, and if the horizontal test also passes the shorter text
		/// sorts first; otherwise the fragment whose Top is above the other's Bottom comes first.
		/// </summary>
		static void Reorder(List<TextFragment> fragments, double tabAffinity, bool reverse) {

			fragments.Sort(
				delegate(TextFragment a, TextFragment b) {

					// sort by row
					if(Matrix.TransformDelta(a.Rect.Top, b.Rect.Bottom - a.Rect.Top, tabAffinity)) {

						// sort by column
						if(Matrix.TransformDelta(a.Rect.Left, b.Rect.Right - a.Rect.Left, tabAffinity)) {

							// sort by length
							return a.DrawTextLength - b.DrawTextLength;
						}
						else {
							if(!reverse) {
								double xRightToLeft = a.Rect.Right;
								double xLeftToRight = b.Rect.Left;
								// Example: a.Right = 100 and b.Left = 50 give -1, negated to 1, so
								// a sorts after b.
								return -(xLeftToRight < xRightToLeft ? -1 : (xLeftToRight > xRightToLeft ? 1 : 0)); 
							}
							else {
								// In reverse order, midpoints are compared unless the other
								// fragment has fewer than two characters, in which case edges are
								// compared.
								double xLeftToRight = b.DrawTextLength<2 ? a.Rect.Right : a.Rect.Left + a.Rect.Width/2.0;
								double xRightToLeft = a.DrawTextLength<2 ? b.Rect.Left : b.Rect.Right - b.Rect.Width/2.0;
								return (xLeftToRight < xRightToLeft ? -1 : (xLeftToRight > xRightToLeft ? 1 : 0));
							}
						}
					}
					else {
						// In PDF coordinates Y grows upward, so a.Top above b.Bottom returns -1
						// and the higher fragment comes first.
						return (a.Rect.Top > b.Rect.Bottom ? -1 : (a.Rect.Top < b.Rect.Bottom ? 1 : 0));
					}
				}
			);
		}

		/// <summary>
		/// Walks one page's XML as a flat node stream while keeping the current transform, clip
		/// state, text object and artifact nesting. It appends a DrawTextOperator to this page's
		/// list for each text operator or text span that passes the artifact and obscured filters.
		/// </summary>
		void ExtractPageText(int pageID, PageContents.PageXmlData pageXml) {
			XmlReader xmlReader = null;
			try {
				using(TextReader tr = pageXml.Svg.NewTextReader()) {
					XmlReaderSettings xmlReaderSettings = new XmlReaderSettings();
					xmlReaderSettings.ConformanceLevel = ConformanceLevel.Fragment;
					xmlReaderSettings.IgnoreWhitespace = true;
					xmlReaderSettings.IgnoreComments = true;
					xmlReader = XmlReader.Create(tr, xmlReaderSettings);

					DrawTextOperator drawTextOperator;
					List<DrawTextOperator> pageDrawText = new List<DrawTextOperator>();
					// The list is registered before parsing, so a page without text still gets an
					// empty entry.
					m_pageTextSource[pageID] = pageDrawText;
					Dictionary<string, ClipPath> clipPaths = new Dictionary<string, ClipPath>();
					ClipState clipState = null;
					XTransform svgToPdfTransform = null;
					TextObject textObject = null;
					System.Collections.Generic.Stack<TextObject> textObjectStack = new System.Collections.Generic.Stack<TextObject>();
					// TextObjects is read once per page here, so changing it later affects only
					// pages that have not been parsed yet.
					bool includeTextObjects = this.TextObjects;
					HashSet<string> validTextCommands = (includeTextObjects ? new HashSet<string>(PageContents.ValidTextCommands.Split(',')) : null);

					// When both artifact and obscured text are shown, no nesting needs tracking,
					// and a null stack turns off the bookkeeping below.
					Stack<StartEndGroupData> artifactStack = (m_showArtifactText && this.ShowObscuredText ? null : new Stack<StartEndGroupData>());
					int artifactNesting = 0;
					int spanTextNesting = 0;

					while(xmlReader.Read()) {

						// The matrix is inverted so that clip paths declared after this element
						// map SVG coordinates back to PDF space; end elements are ignored.
						if(xmlReader.Name.Equals(PageContents.SvgSchema.Transform, StringComparison.InvariantCultureIgnoreCase)) {
							if(xmlReader.NodeType == XmlNodeType.Element) {
								string matrixString = xmlReader.GetAttribute(PageContents.SvgSchema.TransformMatrix);
								svgToPdfTransform = new XTransform(matrixString);
								svgToPdfTransform.Invert();
							}
							continue;
						}

						// text operator
						if(xmlReader.Name.Equals(PageContents.SvgSchema.TextOperator, StringComparison.InvariantCultureIgnoreCase)) {
							// Text is dropped while inside an artifact group if artifacts are
							// hidden, or inside an obscured artifact group if obscured text is
							// hidden.
							if(m_showArtifactText || artifactNesting == 0) {
								if(this.ShowObscuredText || spanTextNesting == 0) {
									if(xmlReader.NodeType != XmlNodeType.Element) continue;

									drawTextOperator = new DrawTextOperator();
									drawTextOperator.PageContents = m_pageContents;
									drawTextOperator.PageID = pageXml.PageId;
									drawTextOperator.Trm = xmlReader.GetAttribute(PageContents.SvgSchema.Trm);
									drawTextOperator.Tf = xmlReader.GetAttribute(PageContents.SvgSchema.Tf);
									drawTextOperator.fill = xmlReader.GetAttribute(PageContents.SvgSchema.fillColor);
									if(this.NativeColors) drawTextOperator.nonStroke = xmlReader.GetAttribute(PageContents.SvgSchema.nonStrokeColor);
									drawTextOperator.widths1000 = xmlReader.GetAttribute(PageContents.SvgSchema.widths1000);
									drawTextOperator.StreamID = xmlReader.GetAttribute(PageContents.SvgSchema.StreamIndex);
									drawTextOperator.StreamOffset = xmlReader.GetAttribute(PageContents.SvgSchema.StartOffset);
									drawTextOperator.StreamLength = xmlReader.GetAttribute(PageContents.SvgSchema.Length);

									drawTextOperator.ClipState = clipState;
									drawTextOperator.TextObject = textObject;

									// Reads the node after the operator element; if the stream
									// ends there, this page's parsing stops.
									if(!xmlReader.Read()) break;

									if(xmlReader.Name.Equals(PageContents.SvgSchema.TextSpan, StringComparison.InvariantCultureIgnoreCase)) {
										drawTextOperator.TextSpan = new List<DrawTextOperator>();

										do {
											drawTextOperator.Trm = xmlReader.GetAttribute(PageContents.SvgSchema.Trm);
											drawTextOperator.widths1000 = xmlReader.GetAttribute(PageContents.SvgSchema.widths1000);
											drawTextOperator.textLength = xmlReader.GetAttribute(PageContents.SvgSchema.textLength);
											// Each span records its index, taken from the TextSpan
											// list's count before the copy is added, and its own
											// Trm, widths and text.
											drawTextOperator.TextSpanIndex = drawTextOperator.TextSpan.Count;
											drawTextOperator.RawText = xmlReader.ReadString();

											// A separate DrawTextOperator is built for each span,
											// so the page list gets one entry per span rather than
											// one per operator.
											DrawTextOperator innerCopy = new DrawTextOperator(drawTextOperator);
											innerCopy.TextSpan.Add(innerCopy);
											pageDrawText.Add(innerCopy);

											if(textObject != null) textObject.TextOperators.Add(innerCopy);
										}
										while(xmlReader.ReadToNextSibling(PageContents.SvgSchema.TextSpan));
									}
									else {
										// Without spans, the operator's text is the value of the
										// node that follows it.
										drawTextOperator.RawText = xmlReader.Value;
										pageDrawText.Add(drawTextOperator);
										if(textObject != null) textObject.TextOperators.Add(drawTextOperator);
									}
								}
							}
							continue;
						}

						// clip paths
						if(xmlReader.Name.Equals(PageContents.SvgSchema.clipPath, StringComparison.InvariantCultureIgnoreCase)) {
							if(xmlReader.NodeType == XmlNodeType.Element) {
								ClipPath newClipPath = new ClipPath();
								newClipPath.PageContents = m_pageContents;
								newClipPath.PageID = pageXml.PageId;
								newClipPath.SvgToPdfTransform = svgToPdfTransform;

								newClipPath.ID = xmlReader.GetAttribute(PageContents.SvgSchema.ClipPathId);

								// move across to the 'path' item underneath this 'clipPath'
								xmlReader.Read();
								// Skips any Group wrappers, reading forward to the next node named
								// Group and then one node further, until the path node is reached.
								while(xmlReader.Name.Equals(PageContents.SvgSchema.Group, StringComparison.InvariantCultureIgnoreCase)) {
									xmlReader.Read();
									while(!xmlReader.Name.Equals(PageContents.SvgSchema.Group, StringComparison.InvariantCultureIgnoreCase)) xmlReader.Read();
									xmlReader.Read();
								}

								newClipPath.Path = xmlReader.GetAttribute(PageContents.SvgSchema.PathData);
								newClipPath.Transform = xmlReader.GetAttribute(PageContents.SvgSchema.TransformMatrix);

								// move the cursor past the closing 'clipPath'
								xmlReader.Read();
								// Keyed as url(#id) so the attribute on a clip group can look it
								// up directly; a repeated id replaces the earlier path.
								clipPaths[string.Concat("url(#", newClipPath.ID, ")")] = newClipPath;
							}
						}

						// clip path group
						else if(xmlReader.Name.Equals(PageContents.SvgSchema.ClipPathGroup, StringComparison.InvariantCultureIgnoreCase)) {

							if(xmlReader.NodeType == XmlNodeType.Element) {
								string clipName = xmlReader.GetAttribute(PageContents.SvgSchema.ClipPath);
								ClipPath newClipPath = null;
								clipPaths.TryGetValue(clipName, out newClipPath);

								if(newClipPath == null) newClipPath = new ClipPath();
								// Each clip group pushes a child state, and its end element pops
								// back to the parent, so nested clips form a chain. An unknown
								// clip name gets an empty ClipPath.
								clipState = new ClipState(clipState);
								clipState.ClipPath = newClipPath;
							}
							else if(xmlReader.NodeType == XmlNodeType.EndElement && clipState != null)
								clipState = clipState.Parent;
						}

						// text object
						else if(xmlReader.Name.Equals(PageContents.SvgSchema.Entity, StringComparison.InvariantCultureIgnoreCase)) {

							if(xmlReader.NodeType == XmlNodeType.Element) {
								string entityType = xmlReader.GetAttribute(PageContents.SvgSchema.EntityType);
								if(entityType != null) {
									if(includeTextObjects) {
										// Entities of type OperatorPageText open a text object and
										// OperatorPageChar closes one.
										bool isBT = entityType == PageContents.PageSchema.OperatorPageText;
										bool isET = entityType == PageContents.PageSchema.OperatorPageChar;
										bool validateEnd = false;
										// Inside an open text object, any entity whose command is
										// not in ValidTextCommands also ends it, and the end is
										// marked implicit.
										if(!isET && textObject != null) {
											string command = PageContents.GetCommand(entityType);
											isET = !validTextCommands.Contains(command);
											validateEnd = isET;
										}
										// This skip also bypasses the artifact bookkeeping below
										// for the same entity.
										if(!isBT && !isET) continue;

										string streamID = xmlReader.GetAttribute(PageContents.SvgSchema.StreamIndex);
										string offsetStart = xmlReader.GetAttribute(PageContents.SvgSchema.StartOffset);

										if(isBT) {
											// An open object is pushed before a new one starts, so
											// a later end with no current object can pop it back.
											if(textObject != null) textObjectStack.Push(textObject);
											textObject = new TextObject();
											textObject.StreamID = streamID;
											textObject.StreamOffsetStart = offsetStart;
										}
										else {
											// An end with no open object and an empty stack is
											// ignored.
											if(textObject == null) {
												if(textObjectStack.Count <= 0) continue;
												textObject = textObjectStack.Pop();
											}
											textObject.StreamOffsetEnd = offsetStart;
											textObject.EndTextImplicit = validateEnd;
											textObject = null;
										}
									}

									if(artifactStack != null) {
										// Marked-content starts and simple text replacement starts
										// push a frame; the matching end pops it, and an end with
										// an empty stack is ignored.
										bool artifactStartContent = entityType.EndsWith(PageContents.AdobeExtensions.MarkedContentStart);
										bool artifactSimpleTextReplacementStart = entityType.EndsWith(PageContents.AdobeExtensions.SimpleTextReplacementStart);
										bool artifactEndContent = entityType.EndsWith(PageContents.AdobeExtensions.MarkedContentEnd);
										if(artifactStartContent || artifactSimpleTextReplacementStart) {
											bool isArtifact = entityType.StartsWith(PageContents.AdobeExtensions.ArtifactStart);
											bool isArtifactSubtypeObscured = isArtifact && entityType.Contains(@"/Obscured");
											artifactStack.Push(new StartEndGroupData(isArtifact, isArtifactSubtypeObscured));
											if(isArtifact) artifactNesting++;
											if(isArtifactSubtypeObscured) spanTextNesting++;
										}
										else if(artifactEndContent && artifactStack.Count > 0) {
											// Undoes exactly the counters that the matching start
											// raised, which keeps unrelated marked-content groups
											// from changing the nesting.
											StartEndGroupData data = artifactStack.Pop();
											if(data.isArtifactGroupStart) artifactNesting--;
											if(data.isArtifactGroupSubtypeObscured) spanTextNesting--;
										}
									}
								}
							}
						}
					}
				}
			}
			finally {
				// Closes the reader even when parsing throws; the TextReader is disposed by its
				// using block.
				if(xmlReader != null) xmlReader.Close();
			}
		}

		/// <summary>
		/// One frame per open marked-content group, recording whether its start raised
		/// artifactNesting and spanTextNesting, so the matching end lowers the same counters.
		/// </summary>
		struct StartEndGroupData {
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] public bool isArtifactGroupStart;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] public bool isArtifactGroupSubtypeObscured;
			public StartEndGroupData(bool isStart, bool subtypeObscured) {
				isArtifactGroupStart = isStart;
				isArtifactGroupSubtypeObscured = subtypeObscured;
			}
		}

		#endregion

		#region Advanced
		///<summary>
		/// Select fragments from this TextOperation in text coordinates.
		///</summary>
		///<param name="startIndex">Starting position in the text string returned by GetText.</param>
		///<param name="length">Position to select in the text string returned by GetText.</param>
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId="Select", Justification="Naming for consistency.")]
		public IList<TextFragment> Select(int startIndex, int length) {
			// StartPos values exist only after Concatenate has run, which happens inside GetText.
			if(m_matches == null) throw PDFException.Create(@"You must call GetText before Select.");

			TextFragment searchFragment = new TextFragment();
			searchFragment.StartPos = startIndex;
			// Needs m_matches ordered by StartPos, which Concatenate provides, and clamps a miss
			// to a valid index.
			int start = m_matches.BinarySearch(searchFragment, new FragmentStartPosComparer());
			if(start<0) start = ~start;
			if(start>=m_matches.Count) start = m_matches.Count-1;
			if(start<0) start = 0;
			// Steps back so the fragment that begins before startIndex, and may contain it, is
			// included.
			while(start>0 && m_matches[start].StartPos >= startIndex)
				start--;
			List<TextFragment> result = new List<TextFragment>();
			for(int i = start; i<m_matches.Count; i++) {
				// Skips fragments that lie wholly before the selection because their successor
				// also starts before startIndex.
				if(i+1 < m_matches.Count && m_matches[i+1].StartPos < startIndex) continue;
				TextFragment fragment = m_matches[i];
				int fragmentTextPosStart = fragment.StartPos;
				if(fragmentTextPosStart > startIndex + length) break;
				int selectionStart = startIndex-fragmentTextPosStart;
				// This works out to length; a fragment starting after startIndex then shortens it
				// below.
				int selectionEnd = selectionStart + length - selectionStart;
				// Example: startIndex 10, length 5. A fragment at StartPos 8 with 6 characters
				// gives start 2 and length min(5, 4) = 4; the next fragment at StartPos 14 gives
				// start -4, so the selection becomes start 0, length 1.
				if(selectionStart < 0) {
					selectionEnd += selectionStart;
					selectionStart = 0;
				}
				int fragmentSectionLength = (fragment.DrawTextLength - selectionStart);
				int selectionLength = Math.Min(selectionEnd, fragmentSectionLength);
				int actualStartPos = selectionStart + fragment.DrawTextStartPos;
				if(selectionLength>0) {
					// A fragment is cut only when the selection covers part of it; a fully covered
					// fragment is returned unchanged.
					if(actualStartPos != fragment.DrawTextStartPos || selectionLength != fragment.DrawTextLength)
						fragment = new TextFragment(fragment, actualStartPos, selectionLength);
					result.Add(fragment);
				}
			}
			return result;
		}

		///<summary>
		/// Group a set of text fragments.
		///</summary>
		///<param name="fragments">List of text fragments returned by Select.</param>
		public IList<TextGroup> Group(IList<TextFragment> fragments) {
			List<TextGroup> textGroups = new List<TextGroup>();
			TextFragment previous = null;
			bool reorder = m_direction !=  XTextStyle.DirectionType.Undefined;
			foreach(TextFragment current in fragments) {
				// The first fragment and any fragment joined by LineEnd start a new group; other
				// join types append to the last group together with the join between the two
				// fragments.
				TextFragment.JoinType join = previous != null ? TextFragment.GetJoin(previous, current, m_wordAffinity, m_tabAffinity, m_tabChar, reorder) : TextFragment.JoinType.LineEnd;
				if(join != TextFragment.JoinType.LineEnd)
					textGroups[textGroups.Count-1].AddTextFragment(join, current, m_tabChar);
				else {
					TextGroup textGroup = new TextGroup();
					textGroup.AddTextFragment(TextFragment.JoinType.None, current, m_tabChar);
					textGroups.Add(textGroup);
				}
				previous = current;
			}
			return textGroups;
		}
		#endregion

		#region internal
		/// <summary>
		/// Builds the output text and sets each fragment's StartPos to its offset in that text.
		/// With a fixed direction, text goes through Bidi, and the fragments are re-sorted by the
		/// positions Bidi reports.
		/// </summary>
		internal string Concatenate(List<TextFragment> matches) {
			SubstituteInit();
			TextFragment previous = null;
			StringBuilder result = new StringBuilder();
			Bidi bidi = null;
			if(m_direction != XTextStyle.DirectionType.Undefined) {
				bidi = new Bidi(Bidi.ConversionType.GlyphsToChars, m_direction == XTextStyle.DirectionType.LeftToRight ? Bidi.Direction.Ltr : Bidi.Direction.Rtl);
				bidi.Text = result;
				bidi.StartPositions = new List<int>();
			}
			bool dehyphen = false;
			foreach(TextFragment fragment in matches) {
				string text = Substitute(fragment.Text); // done here so start/end indices don't include the substituted characters which may be of different lengths
				TextFragment.JoinType join = fragment.Join(previous, m_wordAffinity, m_tabAffinity, m_tabChar, bidi != null);
				bool mergingHyphen = false;
				// Hyphen merging applies only without Bidi, and only when the previous raw text,
				// in Unicode form C, ends in "-".
				if(bidi == null && m_hyphenation && join == TextFragment.JoinType.LineEnd) {
					string trimmed = previous.RawText.Normalize();
					if(trimmed.EndsWith(@"-", StringComparison.Ordinal)) {
						// Example: "inter-" merges because 'r' is a letter, "2-" does not, and a
						// lone "-" does.
						if(trimmed.Length <= 1 || Char.IsLetter(trimmed[trimmed.Length-2])) {
							mergingHyphen = true;
						}
					}
				}
				if(mergingHyphen) {
					// Drops the trailing hyphen already appended from the previous fragment, and
					// the join becomes None so the word continues on the same line.
					result.Length--;
					join = TextFragment.JoinType.None;
				}
				// After a merge, a next fragment that is not joined with None just gets a line
				// end. One joined with None gives its text up to the first whitespace to the
				// merged word, the line end follows, and the rest comes after; for example, "al
				// trade" appends "al", then a line end, then "trade".
				if(dehyphen) {
					if(dehyphen && join != TextFragment.JoinType.None) {
						join = TextFragment.JoinType.LineEnd;
						dehyphen = false;
					}
					if(dehyphen) {
						// move the rest of the hyphenated word up to the first whitespace onto the previous line
						for(int i = 0; i<text.Length; i++) {
							if(Char.IsWhiteSpace(text[i])) {
								result.Append(text, 0, i);
								text = text.Substring(i+1, text.Length-i-1);
								join = TextFragment.JoinType.LineEnd;
								dehyphen = false;
								break;
							}
						}
					}
				}

				result.Append(TextFragment.GetJoinString(join, m_tabChar));
				// Recorded after the join string, so StartPos points at the fragment's first
				// character in the result.
				fragment.StartPos = result.Length;

				if(bidi != null)
					bidi.Append(text);
				else 
					result.Append(text);


				if(mergingHyphen) {
					dehyphen = true;
				}

				previous = fragment;
			}

			// Bidi's start positions replace those recorded above, in fragment order, before
			// sorting.
			if(bidi != null) {
				bidi.Flush();
				for(int i = 0; i<bidi.StartPositions.Count; i++)
					matches[i].StartPos = bidi.StartPositions[i];
				matches.Sort(
					delegate(TextFragment a, TextFragment b) {
						return a.StartPos - b.StartPos;
					}
				);
			}

			return result.ToString();
		}

		/// <summary>
		/// With the default table, the range runs from U+2010 to U+FB06; an empty dictionary leaves
		/// start above end, so no character falls in it.
		/// </summary>
		internal void SubstituteInit() {
			if(m_substitutions == null) return;
			m_substitutionsRangeStart = (char)0xffff;
			m_substitutionsRangeEnd = (char)0x0;
			foreach(KeyValuePair<char, string> pair in m_substitutions) {
				if(pair.Key < m_substitutionsRangeStart) m_substitutionsRangeStart = pair.Key;
				if(pair.Key > m_substitutionsRangeEnd) m_substitutionsRangeEnd = pair.Key;
			}
		}
		internal string Substitute(string text) {
			if(m_substitutions == null) return text;
			bool hasAny = false;
			foreach(char ch in text) {
				// A coarse test: 'A' lies outside the default range and is skipped, while a CJK
				// character inside it triggers the full replacement pass even though it has no
				// mapping.
				hasAny = ch>=m_substitutionsRangeStart && ch<=m_substitutionsRangeEnd;
				if(hasAny) break;
			} 
			if(hasAny) {
				foreach(KeyValuePair<char, string> pair in m_substitutions) {
					// One-character values use char replacement; longer ones, such as ligature
					// expansions, use string replacement.
					if(pair.Value.Length == 1)
						text = text.Replace(pair.Key, pair.Value[0]);
					else
						text = text.Replace(pair.Key.ToString(), pair.Value);
				}
			}
			return text;
		}
		#endregion

	}
}
