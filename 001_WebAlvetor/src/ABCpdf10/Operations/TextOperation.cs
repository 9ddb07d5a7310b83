/*
 * Extracts a document's text as one string, optionally limited to rectangles and page numbers. On
 * first use, LoadSvgText reads each page's SVG rendering from PageContents into draw-text
 * operators, recording clip state, text-object bounds and artifact or obscured marked content;
 * this per-page list is cached. GetTextFromContents then picks whole operators, or runs of
 * characters inside the requested areas, and caches them as matches. Concatenate joins the matches
 * with substitutions and hyphen removal, and records each fragment's offset in the output. Select
 * maps an output range back to fragments, so it needs GetText to have run first; Group gathers
 * fragments into line groups.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using System.Xml;
using System.IO;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal.Drawing;
using WebAlvetor.ABCpdf10.Objects;

namespace WebAlvetor.ABCpdf10.Operations
{
	/// <summary>
	/// Text-object span recorded by LoadSvgText when TextObjects is on: the stream ID, the start
	/// and end offsets as attribute strings, whether the end was implied by a command outside the
	/// allowed set, and the operators drawn inside it.
	/// </summary>
	sealed class TextObject
	{
		public string StreamID;
		public string StreamOffsetStart;
		public string StreamOffsetEnd;
		public bool EndTextImplicit;
		public List<DrawTextOperator> TextOperators = new List<DrawTextOperator>();
	}

	/// <summary>
	/// The TextOperation class converts the content of a Doc to text.
	/// </summary>
	[Category("Component")]
	[Description("Operation to analyse and extract the text in a document.")]
	public sealed class TextOperation
	{
		/// <summary>
		/// pageDrawOps holds the draw-text operators per page number and is built only while null.
		/// matches holds the fragments chosen for the current window (matchBoxes, matchPages) and
		/// is set to null when that window or certain settings change, so the next call rebuilds
		/// it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		PageContents pageContents = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		SortedDictionary<int, List<DrawTextOperator>> pageDrawOps = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		List<TextFragment> matches = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		double wordAffinity = 0.15;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		double tabAffinity = 1.0;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		char tabChar = ' ';
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool hyphenation = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool clippedText = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		double clippedTextTolerance = 0;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool artifactText = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool obscuredText = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool textObjects = false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool nativeColors = false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		IDictionary<char, string> substitutions = new SortedList<char, string>();
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		char substitutionsMin;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		char substitutionsMax;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		XRect[] matchBoxes;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int[] matchPages;

		/// <summary>
		/// Initializes a new TextOperation given a Doc.
		/// </summary>
		[Category("Settings")]
		[Description("TextOperation constructor.")]
		public TextOperation(Doc doc)
		{
			pageContents = new PageContents(doc);
			pageContents.ExternalizeImages = false;
			pageContents.IncludeImages = false;
			pageContents.ExcludeInlineImageOperators = true;
			pageContents.ExcludeNonClippingPathOperators = true;
			// Defaults map the single quotation marks and primes to one replacement, the double
			// quotation marks and double primes to another, U+2010 to U+2015 to a third, and the
			// ligatures U+FB00 to U+FB06 to their own strings.
			substitutions.Add('\u2018', am.bkj(1512982711));
			substitutions.Add('\u2019', am.bkj(1512982711));
			substitutions.Add('\u201A', am.bkj(1512982711));
			substitutions.Add('\u201B', am.bkj(1512982711));
			substitutions.Add('\u2032', am.bkj(1512982711));
			substitutions.Add('\u2035', am.bkj(1512982711));
			substitutions.Add('\u201C', am.bkj(1512982719));
			substitutions.Add('\u201D', am.bkj(1512982719));
			substitutions.Add('\u201E', am.bkj(1512982719));
			substitutions.Add('\u201F', am.bkj(1512982719));
			substitutions.Add('\u2033', am.bkj(1512982719));
			substitutions.Add('\u2036', am.bkj(1512982719));
			substitutions.Add('\u2010', am.bkj(1512986970));
			substitutions.Add('\u2011', am.bkj(1512986970));
			substitutions.Add('\u2012', am.bkj(1512986970));
			substitutions.Add('\u2013', am.bkj(1512986970));
			substitutions.Add('\u2014', am.bkj(1512986970));
			substitutions.Add('\u2015', am.bkj(1512986970));
			substitutions.Add('\uFB00', am.bkj(1512982986));
			substitutions.Add('\uFB01', am.bkj(1512982979));
			substitutions.Add('\uFB02', am.bkj(1512983000));
			substitutions.Add('\uFB03', am.bkj(1512982993));
			substitutions.Add('\uFB04', am.bkj(1512982959));
			substitutions.Add('\uFB05', am.bkj(1512982949));
			substitutions.Add('\uFB06', am.bkj(1512982949));
		}

		/// <summary>
		/// Extract the text of a single page with annotations.
		/// </summary>
		internal static string GetPageText(Doc doc, bool includeAnnotations)
		{
			// One-off extraction of the doc's current page only, without flattening and with
			// obscured text left out.
			TextOperation t = new TextOperation(doc);
			t.PageContents.Flatten = false;
            t.PageContents.IncludeAnnotations = includeAnnotations;
			t.ShowObscuredText = false;
			t.PageContents.AddPages(doc.PageNumber);
			return t.GetText();
		}

		/// <summary>
		/// Gets or sets the PageContents associated with this instance.
		/// </summary>
		public PageContents PageContents
		{
			get { return pageContents; }
			set { pageContents = value; }
		}

		/// <summary>
		/// Gets or sets the weight applied to word joins.
		/// </summary>
		public double WordAffinity
		{
			get { return wordAffinity; }
			set { wordAffinity = value; }
		}

		internal double TabAffinity
		{
			get { return tabAffinity; }
			set
			{
				// Only a real change discards the cached matches; assigning the same value keeps
				// them.
				if (tabAffinity != value) matches = null;
				tabAffinity = value;
			}
		}

		internal char TabChar
		{
			get { return tabChar; }
			set
			{
				// Same cache reset as TabAffinity.
				if (tabChar != value) matches = null;
				tabChar = value;
			}
		}

		/// <summary>
		/// Gets or sets an indication of whether hyphenation should be removed.
		/// </summary>
		public bool Hyphenation
		{
			get { return hyphenation; }
			set { hyphenation = value; }
		}

		/// <summary>
		/// Gets or sets an indication of whether clipped text should be included.
		/// </summary>
		public bool ShowClippedText
		{
			get { return clippedText; }
			set
			{
				// Hiding or showing clipped text changes which fragments are selected, so the
				// cached matches are dropped.
				if (clippedText != value) matches = null;
				clippedText = value;
			}
		}

		/// <summary>
		/// Gets or sets an amount by which to increase the clipping area when determining whether text is clipped.
		/// </summary>
		public double ClippedTextTolerance
		{
			get { return clippedTextTolerance; }
			// Does not clear matches, so a new tolerance takes effect only when matches is next
			// rebuilt, for example after the match window changes.
			set { clippedTextTolerance = value; }
		}

		/// <summary>
		/// Gets or sets an indication of whether artifact text should be included.
		/// </summary>
		public bool ShowArtifactText
		{
			get { return artifactText; }
			// ShowArtifactText, ShowObscuredText and NativeColors are read only inside
			// LoadSvgText, which runs while pageDrawOps is being built. Changing them afterwards
			// does not alter pages already loaded.
			set { artifactText = value; }
		}

		/// <summary>
		/// Gets or sets an indication of whether obscured text should be included.
		/// </summary>
		public bool ShowObscuredText
		{
			get { return obscuredText; }
			set { obscuredText = value; }
		}
		/// <summary>
		/// Gets or sets whether the objects that contain the text should be included.
		/// </summary>
		internal bool TextObjects
		{
			get { return textObjects; }
			set
			{
				if (textObjects != value) matches = null;
				textObjects = value;
			}
		}

		/// <summary>
		/// Gets or sets whether the native non-stroking colors of the text should be included.
		/// </summary>
		public bool NativeColors
		{
			get { return nativeColors; }
			set { nativeColors = value; }
		}

		/// <summary>
		/// Gets or sets an IDictionary that will be used to convert characters into strings.
		/// </summary>
		/// <remarks>
		/// This is typically used to convert Unicode characters to something more pervasive, such as ASCII characters.
		/// </remarks>
		public IDictionary<char, string> Substitutions
		{
			get { return substitutions; }
			set { substitutions = value; }
		}

		/// <summary>
		/// Gets the text of the pages held by the PageContents.
		/// </summary>
		public string GetText()
		{
			return GetText(null as XRect[], null as int[]);
		}

		/// <summary>
		/// Gets the text within the specified rectangle on the page given by the specifed page number.
		/// </summary>
		public string GetText(XRect rect, int pageNumber)
		{
			// A null rect leaves only the page filter; the page number is always passed.
			return GetText(rect == null ? null : new XRect[] { rect }, new int[] { pageNumber });
		}

		/// <summary>
		/// Gets the text within the specified rectangles on the pages given by the specified page numbers.
		/// </summary>
		public string GetText(XRect[] rects, int[] pageNumbers)
		{
			int i;

			bool sameRect = true;
			bool samePage = true;

			// Compares the requested rectangles with the cached ones element by element, treating
			// a null array and an empty one alike. A call with new XRect[0] after a call with null
			// counts as the same window and keeps matches.
			if (rects != null || matchBoxes != null)
			{
				int l1 = matchBoxes == null ? 0 : matchBoxes.Length;
				int l2 = rects == null ? 0 : rects.Length;
				sameRect = l1 == l2;
				if (sameRect)
				{
					for (i = 0; i < l1; i++)
					{
						sameRect = ReferenceEquals(matchBoxes[i], rects[i]) || matchBoxes[i].Equals(rects[i]);
						if (sameRect == false) break; // exit loop
					}
				}
				// if the length is 0, then both rect and matchBoxes are empty
				if (sameRect && l2 == 0)
				{
					rects = null;
				}
			}

			if (pageNumbers != null || matchPages != null)
			{
				int l1 = matchPages == null ? 0 : matchPages.Length;
				int l2 = pageNumbers == null ? 0 : pageNumbers.Length;
				samePage = l1 == l2;
				if (samePage)
				{
					for (i = 0; i < l1; i++)
					{
						samePage = matchPages[i] == pageNumbers[i];
						if (samePage == false) break; // exit loop
					}
				}
				// if the length is 0, then both pageNumbers and matchPages are empty
				if (samePage && l2 == 0)
				{
					pageNumbers = null;
				}
			}

			// if the match window has changed, reset the cached matches
			if (sameRect == false || samePage == false)
			{
				// Only a changed window replaces matchBoxes and matchPages and drops matches;
				// substitutionsMin and substitutionsMax are recomputed by SubstituteInit in
				// Concatenate.
				matches = null;
				substitutionsMin = '\0';
				substitutionsMax = '\0';
				matchBoxes = rects;
				matchPages = pageNumbers;
			}

			return GetTextFromContents();
		}

		internal string GetTextFromContents()
		{
			if (pageContents == null)
			{
				throw WebAlvetor.ABCpdf14.PDFException.Transcode(new NullReferenceException(am.bkj(1512972541)), false);
			}

			int j;
			int n;
			int n1;

			// build all draw operators
			if (pageDrawOps == null)
			{
				pageDrawOps = new SortedDictionary<int, List<DrawTextOperator>>();
				foreach (KeyValuePair<int, PageContents.PageXmlData> item in pageContents.PageXml)
				{
					LoadSvgText(item.Key, item.Value);
				}
			}

			if (matches == null)
			{
				// A null pagesToGet accepts every loaded page.
				HashSet<int> pagesToGet = matchPages != null ? new HashSet<int>(matchPages) : null;
				matches = new List<TextFragment>();

				bool outputAll = matchBoxes == null || matchBoxes.Length == 0;

				// Fast path: with no rectangles and clipped text allowed, every operator is kept
				// whole, with no geometric test.
				if (outputAll && ShowClippedText)
				{
					// output all the draw ops directly as matches
					foreach (KeyValuePair<int, List<DrawTextOperator>> item in pageDrawOps)
					{
						if (pagesToGet == null || pagesToGet.Contains(item.Key))
						{
							foreach (DrawTextOperator dto in item.Value)
							{
								TextFragment tf = new TextFragment(dto);
								matches.Add(tf);
							}
						}
					}
				}
				else
				{
					// A tolerance of 0.2 gives half = 0.1, so shrinkx = 0.4, growx = 0.6, xshrinkx
					// ≈ 0.2 and xgrowx ≈ 0.4; these are passed to GetCharacterCenterAreas instead
					// of testing single centre points.
					bool ignoreClipping = Math.Abs(clippedTextTolerance) > 0.0001;

					double shrinkx = 0;
					double xshrinkx = 1.0;
					double growx = 0;
					double xgrowx = 0;

					if (ignoreClipping)
					{
						double half = clippedTextTolerance / 2;
						xshrinkx = 0.3f - half;
						xgrowx = 0.3f + half;
						shrinkx = 0.5 - half;
						growx = 0.5 + half;
					}

					foreach (KeyValuePair<int, List<DrawTextOperator>> item in pageDrawOps)
					{
						if (pagesToGet == null || pagesToGet.Contains(item.Key))
						{
							foreach (DrawTextOperator dto in item.Value)
							{
								// Skipping empty operators also keeps the per-character division
								// below from dividing by zero.
								if (dto.RawText.Length == 0)
									continue;

								// Clip regions are checked only when clipped text is hidden and
								// the operator was drawn under a clip.
								bool testClipRegions = ShowClippedText == false && dto.ClipState != null;

								TextFragment tf = new TextFragment(dto);
								bool testIntersects = outputAll;
								bool testContains = outputAll;
								// The search stops at the first box that wholly contains the
								// fragment; a box that only intersects sets testIntersects and
								// leaves testContains false.
								if (outputAll == false)
								{
									foreach (XRect rect in matchBoxes)
									{
										// test for empty rectangles
										if (rect == null)
											continue;

										if (rect.IntersectsWith(tf.Rect))
										{
											testIntersects = true;
											testContains = rect.Contains(tf.Rect);
											if (testContains)
												break;
										}
									}
								}

								if (testIntersects)
								{
									// The whole fragment is taken only when one box contains it
									// and no clip test is needed; otherwise each character is
									// tested separately.
									if (testContains && testClipRegions == false)
									{
										matches.Add(tf);
									}
									else
									{
										// build a list of points or areas that we can use for testing
										PointV[] testPoints;
										if (ignoreClipping)
											testPoints = tf.GetCharacterCenterAreas(shrinkx, growx, xshrinkx, xgrowx);
										else
											testPoints = tf.GetCharacterCenterPoints();

										// Points are stored character by character, so character j
										// owns entries j*perChar up to j*perChar+perChar-1.
										int testPointsPerCharacter = testPoints.Length / dto.RawText.Length;
										bool[] testResults = new bool[dto.RawText.Length];

										if (outputAll)
										{
											// we're including all points inside the clip region
											for (n = 0; n < testResults.Length; n++)
											{
												testResults[n] = true;
											}
										}
										else
										{
											// A character passes a box only if all of its points
											// lie inside it, and it passes overall if any box
											// passes it.
											foreach (XRect rect in matchBoxes)
											{
												if (rect != null)
												{
													for (j = 0; j < testResults.Length; j++)
													{
														bool result = true;
														for (n1 = 0; n1 < testPointsPerCharacter; n1++)
														{
															var pt = testPoints[j * testPointsPerCharacter + n1];
															bool c = rect.Contains(pt.X, pt.Y);
															result = result && c;
															// don't test additional points
															if (result == false) break; // exit loop
														}
														testResults[j] = testResults[j] || result;
													}
												}
											}
										}


										// check if we're not allowed to include anything outside of clip regions
										if (testClipRegions)
										{
											// Characters that passed the box test must also have
											// every point inside the clip region, or they are
											// dropped.
											for (n = 0; n < testResults.Length; n++)
											{
												if (testResults[n])
												{
													for (n1 = 0; n1 < testPointsPerCharacter; n1++)
													{
														testResults[n] = testResults[n] && tf.IsInsideClipRegion(testPoints[n * testPointsPerCharacter + n1]);
														// don't test additional points
														if (testResults[n] == false) break; // exit loop
													}
												}
											}
										}


										bool haveValidResult = false;
										for (n = 0; n < testResults.Length; n++)
										{
											haveValidResult = haveValidResult || testResults[n];
										}

										if (haveValidResult)
										{
											// Turns each run of passing characters into a
											// sub-fragment. For results F,T,T,F,T (n2 = 4): the
											// first pass finds j = 1, stops n at 3, steps back to
											// 2 and adds (1, 2); the next pass finds j = 4 and
											// adds (4, 1). A single character gives n2 = 0 and
											// adds (0, 1).
											int n2 = testResults.Length - 1;
											j = -1;
											do
											{
												while ((++j < n2 && testResults[j] == false)) { }
												n = j;
												for (; n < n2 && testResults[n] == true; n++) { }
												if (testResults[n] == false && n > j) n--;

												if (testResults[j] == true)
												{
													matches.Add(new TextFragment(dto, j, n - j + 1));
												}
												j = n + 1;
											}
											while (j < n2);
										}
									}
								}
							}
						}
					}
				}
			}

			return Concatenate(matches);
		}

		/// <summary>
		/// Reads one page's SVG as an XML fragment in a single forward pass and appends a
		/// DrawTextOperator for each text element or each of its span children to
		/// pageDrawOps[page]. Across nodes it carries: the current clip chain, the inverted
		/// SVG-to-PDF transform handed to clip paths, the open text object and its stack, and
		/// counts of open artifact and obscured sections, which suppress text while the matching
		/// Show setting is off.
		/// </summary>
		private void LoadSvgText(int page, PageContents.PageXmlData xmlData)
		{
			TextReader tr = null;
			XmlReader xr = null;

			try
			{
				tr = xmlData.Svg.NewTextReader();
				XmlReaderSettings xrs = new XmlReaderSettings();
				xrs.ConformanceLevel = ConformanceLevel.Fragment;
				xrs.IgnoreWhitespace = true;
				xrs.IgnoreComments = true;
				xr = XmlReader.Create(tr, xrs);

				List<DrawTextOperator> text = new List<DrawTextOperator>();
				pageDrawOps[page] = text;

				Dictionary<string, ClipPath> clipPaths = new Dictionary<string, ClipPath>();

				ClipState clip = null;
				XTransform svgToPdfTransform = null;

				//
				// text objects
				//
				TextObject textObject = null;
				Stack<TextObject> textObjects = new Stack<TextObject>();
				// The allowed-operator set exists only when TextObjects is on; null turns
				// text-object tracking off.
				HashSet<string> textObjectOperators = this.textObjects ? new HashSet<string>(am.bkj(1512982962).Split(new char[] { ',' })) : null;

				// The marked-content stack is created only when artifact or obscured text is
				// excluded.
				Stack<MarkedContent> ds = artifactText && obscuredText ? null : new Stack<MarkedContent>();
				int activeArtifactCount = 0;
				int activeObscuredCount = 0;

				while (xr.Read())
				{
					if (xr.Name.Equals(am.bkj(1512972496), StringComparison.InvariantCultureIgnoreCase))
					{
						if (xr.NodeType == XmlNodeType.Element)
						{
							// Each such element replaces the transform; clip paths defined after
							// it take the inverted one.
							svgToPdfTransform = new XTransform(xr.GetAttribute(am.bkj(1512982821)));
							svgToPdfTransform.Invert();
						}
						else if (xr.NodeType == XmlNodeType.EndElement && this.textObjects)
						{
							continue;
						}
					}
					else if (xr.Name.Equals(am.bkj(1512982837), StringComparison.InvariantCultureIgnoreCase))
					{
						// Text is dropped while an artifact section is open and artifacts are
						// hidden, or while an obscured section is open and obscured text is
						// hidden.
						if ((artifactText || activeArtifactCount == 0) && (obscuredText || activeObscuredCount == 0))
						{
							if (xr.NodeType != XmlNodeType.Element)
							{
								continue;
							}

							DrawTextOperator dto = new DrawTextOperator();
							dto.PageContents = pageContents;
							dto.PageID = xmlData.PageId;
							dto.Trm = xr.GetAttribute(am.bkj(1512982784));
							dto.Tf = xr.GetAttribute(am.bkj(1512982802));
							dto.fill = xr.GetAttribute(am.bkj(1512984303));
							if (nativeColors)
								dto.nonStroke = xr.GetAttribute(am.bkj(1512984314));
							dto.widths1000 = xr.GetAttribute(am.bkj(1512984270));
							dto.StreamID = xr.GetAttribute(am.bkj(1512972475));
							dto.StreamOffset = xr.GetAttribute(am.bkj(1512972430));
							dto.StreamLength = xr.GetAttribute(am.bkj(1512972433));
							dto.ClipState = clip;
							dto.TextObject = textObject;

							// The next node decides the form: span children, each with its own
							// position and widths, or a plain text value for the whole element.
							if (xr.Read() == false)
								continue;

							if (xr.Name.Equals(am.bkj(1512984287), StringComparison.InvariantCultureIgnoreCase))
							{
								dto.TextSpan = new List<DrawTextOperator>();

								// Each span overwrites the position, widths and length fields on
								// dto and records its index in TextSpan. A new operator is then
								// built from dto and added to the shared TextSpan list and to the
								// page list, so siblings from one element share the same TextSpan
								// list.
								do
								{
									dto.Trm = xr.GetAttribute(am.bkj(1512982784));
									dto.widths1000 = xr.GetAttribute(am.bkj(1512984270));
									dto.textLength = xr.GetAttribute(am.bkj(1512984235));
									dto.TextSpanIndex = dto.TextSpan.Count;

									dto.RawText = xr.ReadString();

									DrawTextOperator tspan = new DrawTextOperator(dto);
									dto.TextSpan.Add(tspan);
									text.Add(tspan);
									if (textObject != null) textObject.TextOperators.Add(tspan);
								}
								while (xr.ReadToNextSibling(am.bkj(1512984287)));

							}
							else
							{
								// the raw C# string we're working with here is already processed pdf content string
								// it's already transcoded from the original Font FontEncoding and whatever other
								// transcoding might have been necessary, so we don't need to unescape it
								dto.RawText = xr.Value;
								text.Add(dto);
								if (textObject != null) textObject.TextOperators.Add(dto);
							}
						}
					}
					else if (xr.Name.Equals(am.bkj(1512984248), StringComparison.InvariantCultureIgnoreCase))
					{
						if (xr.NodeType == XmlNodeType.Element)
						{
							ClipPath p = new ClipPath();

							p.PageContents = pageContents;
							p.PageID = xmlData.PageId;
							p.SvgToPdfTransform = svgToPdfTransform;

							p.ID = xr.GetAttribute(am.bkj(1512984203));
							xr.Read();

							// Skips each leading child element of this name: it reads until the
							// name recurs and then one node further, so the reader lands on the
							// element that carries the path attributes.
							while (xr.Name.Equals(am.bkj(1512984192), StringComparison.InvariantCultureIgnoreCase))
							{
								xr.Read();
								while (xr.Name.Equals(am.bkj(1512984192), StringComparison.InvariantCultureIgnoreCase) == false)
								{
									xr.Read();
								}
								xr.Read();
							}

							p.Path = xr.GetAttribute(am.bkj(1512984223));
							p.Transform = xr.GetAttribute(am.bkj(1512984215));

							xr.Read();

							// The key wraps the ID between two fixed strings; the referencing
							// attribute below is looked up against these keys unchanged.
							clipPaths[am.bkj(1512984167) + p.ID + am.bkj(1512984179)] = p;
						}
					}
					else if (xr.Name.Equals(am.bkj(1512984139), StringComparison.InvariantCultureIgnoreCase))
					{
						if (xr.NodeType == XmlNodeType.Element)
						{
							string clipPathReference = xr.GetAttribute(am.bkj(1512984131));

							ClipPath p = null;
							// An unknown reference still pushes a level, with an empty ClipPath,
							// so the matching end element pops back to the right parent.
							clipPaths.TryGetValue(clipPathReference, out p);
							if (p == null)
								p = new ClipPath();

							// Clip states form a parent chain; operators capture whichever state
							// is current when they are read.
							clip = new ClipState(clip);

							clip.ClipPath = p;
						}
						else if (xr.NodeType == XmlNodeType.EndElement)
						{
							if (clip != null)
							{
								clip = clip.Parent;
							}
						}
					}
					// text objects
					else if (textObjectOperators != null || ds != null)
					{
						if (xr.Name.Equals(am.bkj(1512984147), StringComparison.InvariantCultureIgnoreCase))
						{
							if (xr.NodeType != XmlNodeType.Element)
							{
								continue;
							}

							string a = xr.GetAttribute(am.bkj(1512972462));

							if (a == null)
							{
								continue;
							}

							if (textObjectOperators != null)
							{
								// An explicit start or end command opens or closes an object;
								// while one is open, any command outside the allowed set also
								// closes it, and EndTextImplicit is set.
								bool isStart = a == am.bkj(1512966230);
								bool isEnd = a == am.bkj(1512966191);
								bool isImplicitEnd = false;
								if (isEnd == false && textObject != null)
								{
									string op = PageContents.GetCommand(a);
									isEnd = textObjectOperators.Contains(op) == false;
									isImplicitEnd = isEnd;
								}

								if (isStart || isEnd)
								{
									string sid = xr.GetAttribute(am.bkj(1512972475));
									string off = xr.GetAttribute(am.bkj(1512972430));
									if (isStart)
									{
										// A start inside an open object saves the outer one on the
										// stack before replacing it.
										if (textObject != null)
										{
											textObjects.Push(textObject);
										}

										textObject = new TextObject();
										textObject.StreamID = sid;
										textObject.StreamOffsetStart = off;
									}
									else
									{
										// An end with no open object closes the most recently
										// saved one; with an empty stack the end is ignored.
										if (textObject == null)
										{
											if (textObjects.Count > 0)
											{
												textObject = textObjects.Pop();
											}
											else
											{
												continue;
											}
										}

										textObject.StreamOffsetEnd = off;
										textObject.EndTextImplicit = isImplicitEnd;

										textObject = null;
									}
								}
							}

							if (ds != null)
							{
								// Sections are pushed on open and popped on close, so each close
								// undoes its own counts. Obscured is counted only for sections
								// that also match as artifacts, and a close with an empty stack is
								// ignored.
								bool isa = a.EndsWith(am.bkj(1512966405));
								bool iso = a.EndsWith(am.bkj(1512966419));
								bool isc = a.EndsWith(am.bkj(1512966415));
								if (isa || iso)
								{
									bool artifact = a.StartsWith(am.bkj(1512984105));
									bool obscured = artifact && a.Contains(am.bkj(1512984121));
									ds.Push(new MarkedContent(artifact, obscured));
									if (artifact) activeArtifactCount++;
									if (obscured) activeObscuredCount++;
								}
								else if (isc && ds.Count > 0)
								{
									MarkedContent mds = ds.Pop();
									if (mds.artifact)
										activeArtifactCount--;
									if (mds.obscured)
										activeObscuredCount--;
								}
							}
						}
					}
				}
			}
			finally
			{
				if (xr != null) xr.Close();
				if (tr != null) tr.Dispose();
			}
		}

		/// <summary>
		/// Returns fragments delineated according to the specified bounds.
		/// </summary>
		public IList<TextFragment> Select(int startIndex, int length)
		{
			// Requires matches from an earlier GetText, because the StartPos values compared here
			// are output offsets written by Concatenate.
			if (matches == null)
				throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512984075));

			TextFragment tf;
			int i;
			int start2;
			int length1;
			int length2;
			List<TextFragment> result = new List<TextFragment>();

			for (i = 0; i < matches.Count; i++)
			{
				// Skips ahead while the next fragment still starts before startIndex, so scanning
				// begins at the last fragment starting at or before it.
				if (i + 1 < matches.Count && matches[i + 1].StartPos < startIndex)
					continue;

				tf = matches[i];
				int tfs = tf.StartPos;

				if (tfs > startIndex + length)
					break;

				// For StartPos 10, DrawTextStartPos 0 and DrawTextLength 8, a request of (12, 4)
				// gives start2 = 2 and length2 = min(4, 6) = 4, which is trimmed to (2, 4). A
				// request of (8, 4) gives start2 = -2, so length1 = 2 and start2 = 0, which is
				// trimmed to (0, 2).
				start2 = startIndex - tfs;

				length1 = start2 + length - start2;

				if (start2 < 0)
				{
					// the start is before the fragment
					length1 += start2;
					start2 = 0;
				}
				int l1;
				int l2 = tf.DrawTextLength - start2;

				length2 = Math.Min(length1, l2);

				l1 = start2 + tf.DrawTextStartPos;

				if (length2 > 0)
				{
					if (l1 != tf.DrawTextStartPos || length2 != tf.DrawTextLength)
					{
						tf = new TextFragment(tf, l1, length2);
					}
					result.Add(tf);
				}
			}

			return result;
		}

		/// <summary>
		/// Combines the specified building block into contiguous groups.
		/// </summary>
		public IList<TextGroup> Group(IList<TextFragment> fragments)
		{
			List<TextGroup> result = new List<TextGroup>();

			TextFragment lastMatch = null;

			foreach (TextFragment match in fragments)
			{
				// The first fragment, and every fragment joined by a line end, starts a new group;
				// other fragments extend the last group with their join type.
				TextFragment.JoinType joinType = lastMatch != null ? TextFragment.GetJoin(lastMatch, match, wordAffinity, tabAffinity, tabChar) : TextFragment.JoinType.LineEnd;

				if (joinType == TextFragment.JoinType.LineEnd)
				{
					TextGroup tg = new TextGroup();
					tg.AddTextFragment(TextFragment.JoinType.None, match, tabChar);
					result.Add(tg);
				}
				else
				{
					result[result.Count - 1].AddTextFragment(joinType, match, tabChar);
				}

				lastMatch = match;
			}

			return result;
		}

		internal string Concatenate(IList<TextFragment> matches)
		{
			SubstituteInit();

			int i;
			string mtxt;
			bool skipJoin = false;
			StringBuilder sb = new StringBuilder();
			TextFragment lastMatch = null;

			skipJoin = false;
			foreach (TextFragment match in matches)
			{
				// Substitution changes the output text only; the hyphen test below reads the
				// unsubstituted RawText.
				mtxt = Substitute(match.Text);

				TextFragment.JoinType joinType = match.Join(lastMatch, wordAffinity, tabAffinity, tabChar);

				bool skip = false;

				// At a line break, a previous fragment ending with the same string the dash
				// characters are mapped to, preceded by a letter or standing alone, counts as a
				// word split. "exam-" qualifies, while "10 -" does not.
				if (hyphenation && joinType == TextFragment.JoinType.LineEnd)
				{
					string temp = lastMatch.RawText.Normalize();

					if (temp.EndsWith(am.bkj(1512986970), StringComparison.Ordinal))
					{
						if (temp.Length <= 1 || char.IsLetter(temp[temp.Length - 2]))
						{
							skip = true;
						}
					}
				}

				if (skip)
				{
					// Drops the last character appended, the hyphen, and joins the next fragment
					// with nothing between them.
					sb.Length--;
					joinType = TextFragment.JoinType.None;
				}

				// After a dehyphenated join, the line break is moved to the next fragment that
				// does not continue the word, or to the first whitespace in a continuing fragment,
				// where that space is replaced by the line-end join.
				if (skipJoin)
				{
					if (skipJoin && joinType != TextFragment.JoinType.None)
					{
						joinType = TextFragment.JoinType.LineEnd;
						skipJoin = false;
					}
				}

				if (skipJoin)
				{
					// append everything before the first whitespace character directly
					for (i = 0; i < mtxt.Length; i++)
					{
						if (char.IsWhiteSpace(mtxt[i]))
						{
							sb.Append(mtxt, 0, i);
							mtxt = mtxt.Substring(i + 1, mtxt.Length - i - 1);
							joinType = TextFragment.JoinType.LineEnd;
							skipJoin = false;
							break;
						}
					}
				}

				sb.Append(TextFragment.GetJoinString(joinType, tabChar));
				// StartPos is taken after the join string, so it indexes this fragment's own text
				// in the returned string; Select depends on this.
				match.StartPos = sb.Length;

				sb.Append(mtxt);

				if (skip)
					skipJoin = true;

				lastMatch = match;
			}

			return sb.ToString();
		}

		internal void SubstituteInit()
		{
			if (substitutions == null) return;

			// Starts from an inverted range, so an empty map leaves min above max and no character
			// qualifies.
			substitutionsMin = '\uffff';
			substitutionsMax = '\x0000';
			foreach (KeyValuePair<char, string> kvp in substitutions)
			{
				if (kvp.Key < substitutionsMin) substitutionsMin = kvp.Key;
				if (kvp.Key > substitutionsMax) substitutionsMax = kvp.Key;
			}
		}

		internal string Substitute(string text)
		{
			if (substitutions == null) return text;

			int i;
			bool hasSubs = false;

			string val = text;
			// Quick check: the replacements run only if some character lies between the smallest
			// and largest key. With the defaults, plain ASCII text returns unchanged.
			for (i = 0; i < val.Length; i++)
			{
				char ch = val[i];
				hasSubs = (ch >= substitutionsMin && ch <= substitutionsMax);
				if (hasSubs == true) break; // exit for
			}

			if (hasSubs)
			{
				foreach (KeyValuePair<char, string> kvp in substitutions)
				{
					// Single-character values use the char overload of Replace; longer values
					// replace the key as a string.
					if (kvp.Value.Length == 1)
						text = text.Replace(kvp.Key, kvp.Value[0]);
					else
						text = text.Replace(kvp.Key.ToString(), kvp.Value);
				}
			}

			return text;
		}
		/// <summary>
		/// One entry per open marked-content section, recording which counters its close must
		/// decrement.
		/// </summary>
		private struct MarkedContent
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public bool artifact;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public bool obscured;

			public MarkedContent(bool artifact, bool obscured)
			{
				this.artifact = artifact;
				this.obscured = obscured;
			}
		}
	}
}
