/*
 * Turns one layout paragraph of an exported page into WordprocessingML paragraph, run and frame
 * elements appended to the exporter's document body. The constructor wraps each layout line in a
 * Line and each of its text runs in a TextRun, which measure positions in page units from text
 * matrices and font metrics; Top, Height, Left and LineHeight are derived from those lines.
 * Serialize then writes, in a fixed order, spacer paragraphs for space above, the paragraph
 * properties, tab stops found from wide gaps, the runs with gaps rebuilt as spaces, tabs and
 * character spacing, and spacer paragraphs for space below. Neighbouring paragraphs are linked
 * through Previous and Next, and the column-break count is carried in the PageContext passed by
 * reference.
 */
using System;
using System.Diagnostics;
using System.Xml;
using System.Collections.Generic;
using QLayoutLine = WebAlvetor.ABCpdf12.Exporters.LayoutLine;

namespace WebAlvetor.ABCpdf12.Internal.Office
{
	/// <summary>
	/// One instance serializes one paragraph; tabStops, spaceAbove, spaceBelow and
	/// columnBreakWritten are filled by early steps of Serialize and read by later ones, so those
	/// steps keep their order.
	/// </summary>
	internal sealed class WordParagraph<ProxyFactoryT, PathT>: WordParagraphBase, IDisposable where ProxyFactoryT: ProxyObjects.IProxyFactory<ProxyFactoryT, PathT>, new()
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly SortedDictionary<ulong,int> tabStops=new SortedDictionary<ulong,int>();
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private WordExporter<ProxyFactoryT, PathT> exporter;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XmlElement paragraphElement;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XmlElement paragraphProperties;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XmlElement lastParagraphProperties;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private WebAlvetor.ABCpdf12.Exporters.LayoutParagraph layoutParagraph;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private RunStyle paragraphStyle;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private WebAlvetor.ABCpdf12.Exporters.PageLayout pageLayout;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Line[] lines;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private WordParagraph<ProxyFactoryT, PathT> previous;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private WordParagraph<ProxyFactoryT, PathT> next;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double spaceAbove;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double spaceBelow;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool columnBreakWritten;
		/// <summary>
		/// Leaves layoutParagraph and lines null, so only members that do not read them can be
		/// used; Fixed returns false in that case.
		/// </summary>
		public WordParagraph(WordExporter<ProxyFactoryT, PathT> a, WebAlvetor.ABCpdf12.Exporters.PageLayout b)
		{
			exporter = a;
			pageLayout = b;
		}
		public WordParagraph(WordExporter<ProxyFactoryT, PathT> a, WebAlvetor.ABCpdf12.Exporters.LayoutParagraph b, WebAlvetor.ABCpdf12.Exporters.PageLayout c)
		{
			exporter = a;
			layoutParagraph = b;
			pageLayout = c;
			lines=new Line[b.TextLines.Length];
			for(int i=0; i<lines.Length; i++)
			{
				lines[i]=new Line(b.TextLines[i], this);
			}
			// The paragraph-level run style comes from the first run of the first line; with no
			// run, RunStyle takes a new style from the exporter and uses font size 1.0.
			paragraphStyle=new RunStyle(lines.Length>0 && lines[0].GetTextRuns()!=null && lines[0].GetTextRuns().Length>0 ? lines[0].GetTextRuns()[0] : null, exporter);
		}
		/// <summary>
		/// Disposes each Line, which in turn disposes its text runs.
		/// </summary>
		public void Dispose()
		{
			DisposeHelper.DisposeOfArray<Line>(lines);
		}
		/// <summary>
		/// Order matters: WriteSpaceAbove sets spaceAbove before WriteSpacing subtracts it,
		/// CreateParagraphElements must exist before anything writes into paragraphProperties,
		/// WriteSpacing sets spaceBelow and now_pageLine before WriteLines and WriteSpaceBelow use
		/// them, and WriteTabStops fills tabStops before WriteLines looks runs up in it. The result
		/// is true on every path.
		/// </summary>
		public bool Serialize(OpenXmlFactory a, ref WordParagraphBase.PageContext b)
		{
			WriteSpaceAbove(a, ref b);
			CreateParagraphElements(a);
			// Vertical shift, in page units, that WriteSpacing computes when the next paragraph
			// overlaps this one; WriteLines spreads it over the line baselines.
			double now_pageLine=0.0;
			WriteSpacing(a, ref now_pageLine);
			WriteIndentation(a, paragraphProperties, Fixed);
			WriteTabStops(a);
			WriteParagraphRunProperties(a);
			WriteLines(a, ref b, now_pageLine);
			WriteSpaceBelow(a, ref b);
			return true;
		}
		/// <summary>
		/// Spacer paragraphs from WriteSpaceAbove are already in the body, so this paragraph
		/// element is appended after them. A fixed paragraph gets a frame positioned at its own
		/// bounds.
		/// </summary>
		public void CreateParagraphElements(OpenXmlFactory a)
		{
			paragraphElement = a.NewElement(GetDocument(), GetBody(), a.NewParam(XmlNames.P));
			paragraphProperties = a.NewElement(GetDocument(), paragraphElement, a.NewParam(XmlNames.PPr));
			if(Fixed)
			{
				WriteFrame(a, paragraphProperties, Left, Top, Width, Height);
			}
		}
		/// <summary>
		/// Spacer paragraph of exact height now_lineHeight; it can carry the column breaks, because
		/// the last argument allows them.
		/// </summary>
		private void AddEmptyParagraph(OpenXmlFactory a, ref WordParagraphBase.PageContext b, double now_lineHeight)
		{
			XmlElement new_p = a.NewElement(GetDocument(), GetBody(), a.NewParam(XmlNames.P));
			lastParagraphProperties = a.NewElement(GetDocument(), new_p, a.NewParam(XmlNames.PPr));
			WriteEmptyParagraphProperties(a, ref b, new_p, lastParagraphProperties, now_lineHeight, Fixed, true);
		}
		/// <summary>
		/// c is the paragraph, d its properties, e the exact line height, f whether to write the
		/// fixed alignment instead of an indent, and g whether column breaks may be placed here.
		/// Zero indents and zero spacing before and after leave only the line height to set the
		/// spacer's vertical size.
		/// </summary>
		private void WriteEmptyParagraphProperties(OpenXmlFactory a, ref WordParagraphBase.PageContext b, XmlElement c, XmlElement d, double e, bool f, bool g)
		{
			a.NewElementWithAttributes(GetDocument(), d, a.NewParam(XmlNames.IndRight), new OpenXmlFactory.XmlParam[]
				{
					a.NewParam(XmlNames.FakeVal, XmlDefaults.Zero)
				});
			a.NewElementWithAttributes(GetDocument(), d, a.NewParam(XmlNames.IndLeft), new OpenXmlFactory.XmlParam[]
				{
					a.NewParam(XmlNames.FakeVal, XmlDefaults.Zero)
				});
			a.NewElementWithAttributes(GetDocument(), d, a.NewParam(XmlNames.SpacingBefore), new OpenXmlFactory.XmlParam[]
				{
					a.NewParam(XmlNames.FakeVal, XmlDefaults.Zero)
				});
			a.NewElementWithAttributes(GetDocument(), d, a.NewParam(XmlNames.Spacing), new OpenXmlFactory.XmlParam[]
				{
					a.NewParam(XmlNames.Before, XmlDefaults.Zero),
					a.NewParam(XmlNames.After, XmlDefaults.Zero),
					a.NewParam(XmlNames.SpacingLine, TextUtils.MakeString((double)WordCoords.ToTwipsU(e))),
					a.NewParam(XmlNames.SpacingLineRule, XmlDefaults.Exact)
				});
			CreateRunProperties(a, d, paragraphStyle);
			WriteIndentation(a, d, f);
			// The first spacer that reaches here takes the column breaks, and columnBreakWritten
			// then stops WriteLines from writing them again.
			if(g && NeedsColumnBreak())
			{
				WriteColumnBreaks(a, ref b, c);
			}
		}
		/// <summary>
		/// c and d are the page x and y, e and f the width and height; the frame is anchored to the
		/// page with no text wrapping. The width gets 10 extra units before conversion.
		/// </summary>
		private void WriteFrame(OpenXmlFactory a, XmlElement b, double c, double d, double e, double f)
		{
			a.NewElementWithAttributes(GetDocument(), b, a.NewParam(XmlNames.FramePr), new OpenXmlFactory.XmlParam[]
				{
					a.NewParam(XmlNames.W, TextUtils.MakeString((double)WordCoords.ToTwipsU(e+10.0))),
					a.NewParam(XmlNames.H, TextUtils.MakeString((double)WordCoords.ToTwipsU(f))),
					a.NewParam(XmlNames.HAnchor, XmlDefaults.Page),
					a.NewParam(XmlNames.VAnchor, XmlDefaults.Page),
					a.NewParam(XmlNames.Wrap, XmlDefaults.None),
					a.NewParam(XmlNames.DropCap, XmlDefaults.None),
					a.NewParam(XmlNames.X, TextUtils.MakeString((double)WordCoords.ToTwipsU(c))),
					a.NewParam(XmlNames.Y, TextUtils.MakeString((double)WordCoords.ToTwipsU(d)))
				});
		}
		/// <summary>
		/// A gap between two adjacent runs on a line becomes a tab stop at the second run's left
		/// edge when it is wider than four space widths, or wider than 18 when neither run reports
		/// a space width. The second run's space width is used unless it is zero, then the first
		/// run's.
		/// </summary>
		private void WriteTabStops(OpenXmlFactory a)
		{
			for(int line_i=0; line_i<lines.Length; line_i++)
			{
				Line line=lines[line_i];
				if(line.GetTextRuns()!=null)
				{
					for(int run_i=1; run_i<line.GetTextRuns().Length; run_i++)
					{
						double gap=line.GetTextRuns()[run_i].GetLeft()-line.GetTextRuns()[run_i-1].GetRight();
						double spaceWidth=line.GetTextRuns()[run_i].GetSpaceWidth()>0 ? line.GetTextRuns()[run_i].GetSpaceWidth() : line.GetTextRuns()[run_i-1].GetSpaceWidth();
						// Example: space width 2 gives a threshold of 8, so a gap of 10 adds a
						// stop and a gap of 6 does not.
						if(gap>(spaceWidth==0 ? 18.0 : 4.0*spaceWidth))
						{
							ulong tabX=WordCoords.ToTwipsU(line.GetTextRuns()[run_i].GetLeft());
							if(!tabStops.ContainsKey(tabX))
							{
								tabStops.Add(tabX, 1);
							}
							else
							{
								tabStops[tabX]++;
							}
						}
					}
				}
			}
			// With no wide gaps, no tabs element is written at all.
			if(tabStops.Count==0)
			{
				return;
			}
			XmlElement tabs=a.NewElement(GetDocument(), paragraphProperties, a.NewParam(XmlNames.Tabs));
			// Stops are found in page coordinates but written relative to the left edge of the
			// paragraph's column.
			XRect colRect=exporter.WordPage.Columns[layoutParagraph.Column];
			foreach(ulong tabX in tabStops.Keys)
			{
				a.NewElementWithAttributes(GetDocument(), tabs, a.NewParam(XmlNames.Tab), new OpenXmlFactory.XmlParam[]
					{
						a.NewParam(XmlNames.FakeVal, XmlDefaults.Left),
						a.NewParam(XmlNames.Pos, TextUtils.MakeString((double)(tabX-WordCoords.ToTwipsU(colRect.Left))))
					});
			}
		}
		/// <summary>
		/// A fixed paragraph is placed by its frame, so it gets only left alignment; otherwise the
		/// left indent is the paragraph's leftmost line minus the column's left edge.
		/// </summary>
		private void WriteIndentation(OpenXmlFactory a, XmlElement b, bool c)
		{
			if(c)
			{
				WriteAlignment(a, b, WebAlvetor.ABCpdf12.Exporters.LayoutParagraph.AlignmentType.AlignmentLeft);
			}
			else
			{
				XRect colRect=exporter.WordPage.Columns[layoutParagraph.Column];
				// Example: Left 100 and column left 72 give an indent of 28 before conversion with
				// WordCoords.ToTwips.
				double indentation=Left-colRect.Left;
				a.NewElementWithAttributes(GetDocument(), b, a.NewParam(XmlNames.Ind), new OpenXmlFactory.XmlParam[]
					{
						a.NewParam(XmlNames.Left, TextUtils.MakeString((double)WordCoords.ToTwips(indentation)))
					});
				WriteAlignment(a, b, WebAlvetor.ABCpdf12.Exporters.LayoutParagraph.AlignmentType.AlignmentLeft);
			}
		}
		/// <summary>
		/// The default alignment value writes nothing; the four known values each map to one value
		/// of the alignment element.
		/// </summary>
		private void WriteAlignment(OpenXmlFactory a, XmlElement b, WebAlvetor.ABCpdf12.Exporters.LayoutParagraph.AlignmentType c)
		{
			if(c!=default(WebAlvetor.ABCpdf12.Exporters.LayoutParagraph.AlignmentType))
			{
				XmlElement jc=a.NewElement(GetDocument(), b, a.NewParam(XmlNames.Jc));
				switch(c)
				{
					case WebAlvetor.ABCpdf12.Exporters.LayoutParagraph.AlignmentType.AlignmentLeft:
						jc.SetAttributeNode(a.NewAttribute(GetDocument(), XmlNames.FakeVal, XmlDefaults.Left));
						break;
					case WebAlvetor.ABCpdf12.Exporters.LayoutParagraph.AlignmentType.AlignmentRight:
						jc.SetAttributeNode(a.NewAttribute(GetDocument(), XmlNames.FakeVal, XmlDefaults.Right));
						break;
					case WebAlvetor.ABCpdf12.Exporters.LayoutParagraph.AlignmentType.AlignmentCentered:
						jc.SetAttributeNode(a.NewAttribute(GetDocument(), XmlNames.FakeVal, XmlDefaults.Center));
						break;
					case WebAlvetor.ABCpdf12.Exporters.LayoutParagraph.AlignmentType.AlignmentJustified:
						jc.SetAttributeNode(a.NewAttribute(GetDocument(), XmlNames.FakeVal, XmlDefaults.Both));
						break;
					default:
						break;
				}
			}
		}
		/// <summary>
		/// Paragraph-level run properties are written only when the first line has at least one
		/// text run.
		/// </summary>
		private void WriteParagraphRunProperties(OpenXmlFactory a)
		{
			if(lines.Length==0 || lines[0].GetTextRuns()==null || lines[0].GetTextRuns().Length==0)
			{
				return;
			}
			CreateRunProperties(a, paragraphProperties, paragraphStyle);
		}
		private XmlElement WriteRunProperties(OpenXmlFactory a, XmlElement b, RunStyle c)
		{
			return CreateRunProperties(a, b, c);
		}
		/// <summary>
		/// The run properties element is always created, even when c is null, so callers can add
		/// child elements to it. Font name, colour and size come from the RunStyle.
		/// </summary>
		private XmlElement CreateRunProperties(OpenXmlFactory a, XmlElement b, RunStyle c)
		{
			XmlElement runProperties=a.NewElement(GetDocument(), b, a.NewParam(XmlNames.RPr));
			if(c==null)
			{
				return runProperties;
			}
			a.NewElementWithAttributes(GetDocument(), runProperties, a.NewParam(XmlNames.RFonts), new OpenXmlFactory.XmlParam[]
				{
					a.NewParam(XmlNames.Ascii, c.GetFontName()),
					a.NewParam(XmlNames.HAnsi, c.GetFontName()),
					a.NewParam(XmlNames.Cs, c.GetFontName())
				});
			a.NewElementWithAttributes(GetDocument(), runProperties, a.NewParam(XmlNames.Color), new OpenXmlFactory.XmlParam[]
				{
					a.NewParam(XmlNames.FakeVal, c.GetColor())
				});
			// The same half-point size goes into both size elements.
			long halfPts=WordCoords.ToHalfPts(c.GetFontSize());
			a.NewElementWithAttributes(GetDocument(), runProperties, a.NewParam(XmlNames.Sz), new OpenXmlFactory.XmlParam[]
				{
					a.NewParam(XmlNames.FakeVal, TextUtils.MakeString((double)halfPts))
				});
			a.NewElementWithAttributes(GetDocument(), runProperties, a.NewParam(XmlNames.SzCs), new OpenXmlFactory.XmlParam[]
				{
					a.NewParam(XmlNames.FakeVal, TextUtils.MakeString((double)halfPts))
				});
			// Bold and italic are written only when the font is flagged as substituted; the run's
			// own style does not add them otherwise.
			if(c.GetTextRun()!=null && c.GetTextRun().GetFont().Bold && c.GetTextRun().GetFont().IsSubstituted)
			{
				a.NewElementWithAttributes(GetDocument(), runProperties, a.NewParam(XmlNames.B), new OpenXmlFactory.XmlParam[]
					{
						a.NewParam(XmlNames.FakeVal, XmlDefaults.On)
					});
				a.NewElementWithAttributes(GetDocument(), runProperties, a.NewParam(XmlNames.BCs), new OpenXmlFactory.XmlParam[]
					{
						a.NewParam(XmlNames.FakeVal, XmlDefaults.On)
					});
			}
			if(c.GetTextRun()!=null && c.GetTextRun().GetFont().Italic && c.GetTextRun().GetFont().IsSubstituted)
			{
				a.NewElementWithAttributes(GetDocument(), runProperties, a.NewParam(XmlNames.I), new OpenXmlFactory.XmlParam[]
					{
						a.NewParam(XmlNames.FakeVal, XmlDefaults.On)
					});
				a.NewElementWithAttributes(GetDocument(), runProperties, a.NewParam(XmlNames.ICs), new OpenXmlFactory.XmlParam[]
					{
						a.NewParam(XmlNames.FakeVal, XmlDefaults.On)
					});
			}
			return runProperties;
		}
		/// <summary>
		/// Writes zero indents and builds the spacing element. For a flowing paragraph, a2 starts
		/// as the space down to the next paragraph, or zero for the last, and a1 as the space above
		/// not already emitted by spacers.
		/// </summary>
		private void WriteSpacing(OpenXmlFactory a, ref double now_pageLine)
		{
			a.NewElementWithAttributes(GetDocument(), paragraphProperties, a.NewParam(XmlNames.IndRight), new OpenXmlFactory.XmlParam[]
				{
					a.NewParam(XmlNames.FakeVal, XmlDefaults.Zero)
				});
			a.NewElementWithAttributes(GetDocument(), paragraphProperties, a.NewParam(XmlNames.IndLeft), new OpenXmlFactory.XmlParam[]
				{
					a.NewParam(XmlNames.FakeVal, XmlDefaults.Zero)
				});
			a.NewElementWithAttributes(GetDocument(), paragraphProperties, a.NewParam(XmlNames.SpacingBefore), new OpenXmlFactory.XmlParam[]
				{
					a.NewParam(XmlNames.FakeVal, XmlDefaults.Zero)
				});
			XmlElement spa=a.NewElement(GetDocument(), paragraphProperties, a.NewParam(XmlNames.Spacing));
			double h=Height;
			if(!Fixed)
			{
				// The last paragraph gets no space after; WriteSpaceBelow also skips it.
				double a2=IsLast() ? 0.0 : GetSpaceBelow();
				double a1=GetSpaceAbove()-spaceAbove;
				// Negative space above cannot be written, so it is taken out of the space below
				// instead.
				if(a1<0)
				{
					a2=a2+a1;
					a1=0;
				}
				// A negative gap below means overlap: the paragraph's height shrinks and the shift
				// is recorded for WriteLines. Example: h 40 and a2 -10 give now_pageLine -10 and h
				// 30; with a2 -50, now_pageLine becomes -40 and h becomes 0.
				if(a2<0)
				{
					now_pageLine=now_pageLine+(h+a2>=0 ? a2 : -h);
					h=Math.Max(0, h+a2);
					a2=0;
				}
				// A gap taller than the paragraph is moved into spaceBelow, to be written as
				// spacer paragraphs.
				if(a2>h)
				{
					spaceBelow=a2;
					a2=0;
				}
				spa.SetAttributeNode(a.NewAttribute(GetDocument(), XmlNames.Before, TextUtils.MakeString((double)WordCoords.ToTwipsU(a1))));
				spa.SetAttributeNode(a.NewAttribute(GetDocument(), XmlNames.After, TextUtils.MakeString((double)WordCoords.ToTwipsU(a2))));
			}
			// Every line gets the same exact height, the possibly shrunk h divided by the line
			// count; with no lines the height is zero.
			spa.SetAttributeNode(a.NewAttribute(GetDocument(), XmlNames.SpacingLine, TextUtils.MakeString((double)WordCoords.ToTwips(lines.Length==0 ? 0.0 : (h/lines.Length)))));
			spa.SetAttributeNode(a.NewAttribute(GetDocument(), XmlNames.SpacingLineRule, XmlDefaults.Exact));
		}
		/// <summary>
		/// Walks lines and runs in order, writing drawings first, then each visible run's
		/// characters as runs of text, spaces and tabs, with a line break element after the last
		/// run of each line except the last line.
		/// </summary>
		private void WriteLines(OpenXmlFactory a, ref WordParagraphBase.PageContext b, double now_pageLine)
		{
			if(NeedsColumnBreak())
			{
				WriteColumnBreaks(a, ref b, paragraphElement);
			}
			double paraHeight=Height;
			double paraTop=Top;
			System.Text.StringBuilder pendingChars=null;
			for(int line_i=0; line_i<lines.Length; line_i++)
			{
				Line line_i2=lines[line_i];
				if(line_i2.GetDrawings()!=null)
				{
					foreach(Line.LineDrawing shape_i in line_i2.GetDrawings())
					{
						WriteDrawing(a, ref b, shape_i, paragraphElement);
					}
				}
				if(line_i2.GetTextRuns()!=null)
				{
					double linebaseline=line_i2.GetBaseline(); //The line baseline
					// Spreads the overlap shift in proportion to how far down the paragraph the
					// line sits. Example: now_pageLine -10, paraHeight 40, baseline 20 below the
					// top moves the line up by 5.
					if(now_pageLine!=0)
					{
						linebaseline+=now_pageLine*(linebaseline-paraTop)/paraHeight;
					}
					// Right edge of the previous run, starting at the line's left; gaps are
					// measured from here.
					double refSpaceX=line_i2.GetLeft();
					for(int textrun_i=0; textrun_i<line_i2.GetTextRuns().Length; textrun_i++)
					{
						Line.TextRun tr_i=line_i2.GetTextRuns()[textrun_i];
						if(tr_i.IsInvisible())
						{
							//Invisible text is not exported
							continue;
						}
						// Outline-only text with a transparent stroke, or fill-only text with a
						// transparent fill, is skipped; text with both fill and outline is always
						// written.
						if(tr_i.IsFill() || tr_i.IsOutline())
						{
							if(!tr_i.IsFill() && tr_i.IsOutline() && tr_i.GetStyle().Stroke.A==0)
							{
								continue;
							}
							if(tr_i.IsFill() && !tr_i.IsOutline() && tr_i.GetStyle().Fill.A==0)
							{
								continue;
							}
						}
						RunStyle runStyle=new RunStyle(tr_i, exporter);
						ulong refTextRunX_twp=WordCoords.ToTwipsU(tr_i.GetLeft());
						bool write_tab=false;
						// When this run starts on a tab stop, one tab run is written for each stop
						// past the previous run's right edge, up to and including this run's stop.
						// Example: stops at 100, 200 and 300, previous run ending at 150 and this
						// run at 300 give two tabs.
						if(tabStops.ContainsKey(refTextRunX_twp))
						{
							write_tab=true;
							ulong refSpaceX_twp=WordCoords.ToTwipsU(refSpaceX);
							foreach(ulong colsepX_i in tabStops.Keys)
							{
								double cs_twp_r=(double)colsepX_i;
								if(cs_twp_r>refSpaceX_twp)
								{
									WriteRun(a, paragraphElement, runStyle, null, 0.0, 0.0, true);
								}
								if(cs_twp_r==refTextRunX_twp)
								{
									break;
								}
							}
						}
						if(tr_i.GetText().Length>0)
						{
							double runExpectBaseline=linebaseline-tr_i.GetBaseline(); //Offset of the textrun baseline from the line baseline
							// Width used to turn gaps into spaces: the font's space width, else
							// its missing-glyph width, else half the default glyph width when that
							// is in (0, 0.5], else a quarter of the run's scale (scale 12 gives
							// 3).
							double spaceWidth=tr_i.GetFont().SpaceWidth>0 ? tr_i.GetSpaceWidth() : (tr_i.GetFont().MissingGlyphWidth>0 ? tr_i.GetMissingGlyphWidth() : (tr_i.GetFont().DefaultGlyphWidth>0 && tr_i.GetFont().DefaultGlyphWidth<=0.5 ? tr_i.GetDefaultGlyphWidth()/2.0 : tr_i.GetScale()*0.25));
							double pen_pos_X=tr_i.GetLeft(); //Currently, the position X of the pen
							// After tabs the gap is counted from this run's own left, so the tab
							// space is not turned into spaces as well.
							double previous_gap_X=write_tab ? tr_i.GetLeft() : refSpaceX;
							double gapas_sum=0.0;
							if(pendingChars!=null)
							{
								pendingChars.Clear();
							}
							double charGap=0.0;
							int textIndex=0;
							for(int j=0; j<tr_i.GetText().Length; j++)
							{
								// The gap before character j is where the pen stands, plus
								// kerning, minus where the previous character ended; for j zero
								// that is the distance from the previous run or line start.
								WriteGap(a, paragraphElement, runStyle, ref pendingChars, spaceWidth, runExpectBaseline, tr_i.GetText(), ref textIndex, j, ref gapas_sum, pen_pos_X+tr_i.GetKerning(j)-previous_gap_X);
								charGap=tr_i.GetCharGap(j);
								// A tab character is never copied into pendingChars; its size is
								// added to the gap, so the next WriteGap writes it as spaces.
								if(tr_i.GetText()[j]=='\t')
								{
									//Bullet or cell indents
									charGap+=tr_i.GetCharSize(j);
									if(pendingChars==null)
									{
										pendingChars=new System.Text.StringBuilder(tr_i.GetText(), textIndex, j-textIndex, tr_i.GetText().Length-textIndex-1);
									}
									else if(pendingChars.Length<=0)
									{
										pendingChars.Append(tr_i.GetText(), textIndex, j-textIndex);
									}
								}
								else
								{
									pen_pos_X+=tr_i.GetCharSize(j);
									if(pendingChars!=null && pendingChars.Length>0)
									{
										pendingChars.Append(tr_i.GetText()[j]);
									}
								}
								previous_gap_X=pen_pos_X;
								pen_pos_X+=charGap;
							} //end foreach char
							// When the next run starts left of this run's right edge, the overlap
							// is taken out of the last character's gap, or else by dropping
							// trailing spaces.
							if(tr_i.GetText().Length>0 && textrun_i<line_i2.GetTextRuns().Length-1)
							{
								//Remove the final space width for dealing with justify in the line
								double spaceAdjust=line_i2.GetTextRuns()[textrun_i+1].GetLeft()-tr_i.GetRight();
								if(spaceAdjust<0 && !WordCoords.TooSmall(spaceAdjust))
								{
									// The last gap can absorb the overlap, so only the pen moves
									// back.
									if(charGap+spaceAdjust>=0)
									{
										pen_pos_X+=spaceAdjust; //Space correct position
									}
									else
									{
										pen_pos_X-=charGap;
										// Only a remaining overlap that WordCoords.TooSmall
										// rejects, and text whose pending or unwritten part ends
										// in a space, leads to dropping characters.
										if(!WordCoords.TooSmall(charGap+spaceAdjust))
										{
											//Only trailing spaces can be dropped
											if(pendingChars!=null && pendingChars.Length>0 ? pendingChars[pendingChars.Length-1]==' ' : (textIndex<tr_i.GetText().Length && tr_i.GetText()[tr_i.GetText().Length-1]==' '))
											{
												charGap+=spaceAdjust;
												// intLength is at least one here, since the
												// condition above needs pending text or an unwritten
												// tail.
												int intLength=(pendingChars!=null && pendingChars.Length>0) ? pendingChars.Length : (tr_i.GetText().Length-textIndex);
												double avgCharGap=spaceWidth+gapas_sum/intLength;
												double avgCharAdv=(-charGap-WordCoords.SmallEpsilon)/avgCharGap;
												// Example: remaining overlap 6 (charGap 1,
												// spaceAdjust -7), spaceWidth 3, gapSum 0 give
												// avgCharGap 3 and a value just under 2, which
												// rounds up to two characters.
												int newCharCountF=(avgCharAdv<=intLength) ? ((int)Math.Ceiling(avgCharAdv)) : intLength;
												//Back to find enough trailing spaces
												if(pendingChars!=null && pendingChars.Length>0)
												{
													// Walks back over the candidates; the first
													// non-space found caps the count at the spaces after
													// it, so only trailing spaces are dropped.
													int m=intLength;
													while(m>(intLength-newCharCountF))
													{
														m--;
														if(pendingChars[m]!=' ')
														{
															newCharCountF=intLength-(m+1);
															break;
														}
													}
												}
												else
												{
													int m=intLength;
													while(m>(intLength-newCharCountF))
													{
														m--;
														if(tr_i.GetText()[textIndex+m]!=' ')
														{
															//This char is not a space for this textrun
															newCharCountF=intLength-(m+1);
															break;
														}
													}
												}
												// Dropping every character moves textIndex to the
												// end, so nothing of this run is printed below.
												if(newCharCountF>0)
												{
													if(newCharCountF>=intLength)
													{
														//drop all chars
														if(pendingChars!=null)
														{
															pendingChars.Clear();
														}
														textIndex=tr_i.GetText().Length;
													}
													else
													{
														//drop newCharCountF chars
														if(pendingChars==null)
														{
															pendingChars=new System.Text.StringBuilder(tr_i.GetText(), textIndex, intLength-newCharCountF, intLength-newCharCountF);
														}
														else if(pendingChars.Length<=0)
														{
															pendingChars.Append(tr_i.GetText(), textIndex, intLength-newCharCountF);
														}
														else
														{
															pendingChars.Remove(intLength-newCharCountF, newCharCountF);
														}
													}
													// Each dropped character gives back one average
													// advance; in the example above charGap returns to 0
													// and the pen stays put.
													charGap+=newCharCountF*avgCharGap;
													if(charGap>0)
													{
														pen_pos_X+=charGap;
													}
												}
											}
										}
									}
								} //end adjust
							}
							//Draw remainder
							WriteGap(a, paragraphElement, runStyle, ref pendingChars, spaceWidth, runExpectBaseline, tr_i.GetText(), ref textIndex, tr_i.GetText().Length, ref gapas_sum, pen_pos_X-previous_gap_X);
							// Pending text takes priority over the unwritten tail, since it
							// already holds the kept characters with tab characters removed and
							// spaces added.
							string printText=null;
							if(pendingChars!=null && pendingChars.Length>0)
							{
								printText=pendingChars.ToString();
							}
							else if(textIndex<tr_i.GetText().Length)
							{
								printText=tr_i.GetText().Substring(textIndex, tr_i.GetText().Length-textIndex);
							}
							if(printText!=null)
							{
								// Leftover gap is spread over the printed characters as character
								// spacing.
								WriteRun(a, paragraphElement, runStyle, printText, gapas_sum/printText.Length, runExpectBaseline, false);
							}
						}
						refSpaceX=tr_i.GetRight();
						// Lines are compared against layoutParagraph.TextLines, which has the same
						// length as lines.
						if(textrun_i==line_i2.GetTextRuns().Length-1 && line_i<layoutParagraph.TextLines.Length-1)
						{
							//line break
							a.NewElementWithValue(GetDocument(), paragraphElement, a.NewParam(XmlNames.Br), a.NewParam(XmlNames.T));
						}
					} //end foreach textrun
				} //end textruns not null
			} //foreach line
		}
		/// <summary>
		/// Turns a gap into round(gap / spaceWidth) spaces, capped at 2048, only when the gap
		/// exceeds half a space width; smaller gaps go into gapSum and are later spread as
		/// character spacing. Example: spaceWidth 3 and gap 7 give 2 spaces, extra 1 and 0.5 per
		/// space.
		/// </summary>
		private void WriteGap(OpenXmlFactory a, XmlElement b, RunStyle c, ref System.Text.StringBuilder unjumpedChars, double spaceWidth, double baseline, string text, ref int start, int end, ref double gapSum, double gap)
		{
			int spaceCount=0;
			if(spaceWidth>0 && gap>spaceWidth/2)
			{
				//Have big gap than one character gap
				double xVal=gap/spaceWidth;
				if(xVal<=2048)
				{
					spaceCount=(int)Math.Round(xVal, 0);
				}
				else
				{
					spaceCount=2048;
				}
			}
			// No space fits, so the gap is only accumulated and nothing is written.
			if(spaceCount<=0)
			{
				gapSum+=gap; //No enough space
				return;
			}
			double extra=gap-spaceWidth*spaceCount;
			double extraPerSpace=extra/spaceCount;
			// When the per-space extra matches the per-character spacing already pending, the text
			// and spaces share one run, so the buffer grows instead of being flushed; start is
			// left unchanged because the buffer now holds the text.
			if((unjumpedChars!=null && unjumpedChars.Length>0)||start<end)
			{
				//Spacing matches the pending chars, so keep them in one run
				if(WordCoords.TooSmall(extraPerSpace-(gapSum/((unjumpedChars!=null && unjumpedChars.Length>0) ? (double)unjumpedChars.Length : (double)(end-start)))))
				{
					if(unjumpedChars==null)
					{
						unjumpedChars=new System.Text.StringBuilder(text, start, end-start, text.Length-start+spaceCount);
					}
					else if(unjumpedChars.Length<=0)
					{
						unjumpedChars.Append(text, start, end-start);
					}
					unjumpedChars.Append(' ', spaceCount);
					gapSum+=extra;
					return;
				}
			}
			//Flush the printed chars, clear unjumpedChars
			string printText=null;
			if(unjumpedChars!=null && unjumpedChars.Length>0)
			{
				printText=unjumpedChars.ToString();
			}
			else if(start<end)
			{
				printText=text.Substring(start, end-start);
			}
			if(printText!=null)
			{
				WriteRun(a, paragraphElement, c, printText, gapSum/printText.Length, baseline, false);
				if(unjumpedChars!=null)
				{
					unjumpedChars.Clear();
				}
				start=end;
			}
			string backSpaceString=new string(' ', spaceCount);
			WriteRun(a, paragraphElement, c, backSpaceString, extraPerSpace, 0, false);
			gapSum=0;
		}
		/// <summary>
		/// A drawing that uses a fixed paragraph gets a new framed paragraph at its own bounds,
		/// with no column breaks and no indent, and its run goes there instead of into d.
		/// </summary>
		private void WriteDrawing(OpenXmlFactory a, ref WordParagraphBase.PageContext b, Line.LineDrawing c, XmlElement d)
		{
			if(c.UsesFixedParagraph())
			{
				d=a.NewElement(GetDocument(), GetBody(), a.NewParam(XmlNames.P));
				XmlElement framePPr=a.NewElement(GetDocument(), d, a.NewParam(XmlNames.PPr));
				WriteFrame(a, framePPr, c.GetLeft(), c.GetTop(), c.GetWidth(), c.GetHeight());
				WriteEmptyParagraphProperties(a, ref b, d, framePPr, 0, true, false);
			}
			XmlElement run=a.NewElement(GetDocument(), d, a.NewParam(XmlNames.R));
			XmlElement runProperties=a.NewElement(GetDocument(), run, a.NewParam(XmlNames.RPr));
			a.NewElement(GetDocument(), runProperties, a.NewParam(XmlNames.NoProof));
			c.Serialize(run);
		}
		/// <summary>
		/// d is the text, e per-character spacing, f baseline offset and g whether to write a tab.
		/// Empty text writes nothing and returns null; null text without g gives a run that holds
		/// only properties, which WriteColumnBreaks uses as a container.
		/// </summary>
		private XmlElement WriteRun(OpenXmlFactory a, XmlElement b, RunStyle c, string d, double e, double f, bool g)
		{
			if(d != null && d.Length == 0)
			{
				return null;
			}
			XmlElement run=a.NewElement(GetDocument(), b, a.NewParam(XmlNames.R));
			if(c!=null)
			{
				XmlElement runProperties=WriteRunProperties(a, run, c);
				// Spacing that converts to zero is left out.
				if(e!=0)
				{
					long twp=WordCoords.ToTwips(e);
					if(twp!=0)
					{
						a.NewElementWithAttributes(GetDocument(), runProperties, a.NewParam(XmlNames.Spacing), new OpenXmlFactory.XmlParam[]
							{
								a.NewParam(XmlNames.FakeVal, TextUtils.MakeString((double)twp))
							});
					}
				}
				// Horizontal scaling is written as a percentage: 0.8 becomes 80.
				if(c.GetTextRun()!=null && c.GetTextRun().GetHorizontalScaling()!=1.0)
				{
					a.NewElementWithAttributes(GetDocument(), runProperties, a.NewParam(XmlNames.W), new OpenXmlFactory.XmlParam[]
						{
							a.NewParam(XmlNames.FakeVal, TextUtils.MakeString(c.GetTextRun().GetHorizontalScaling()*100.0))
						});
				}
				// A nonzero baseline offset is written in half points through
				// WordCoords.ToHalfPts.
				if(f!=0)
				{
					a.NewElementWithAttributes(GetDocument(), runProperties, a.NewParam(XmlNames.Position), new OpenXmlFactory.XmlParam[]
						{
							a.NewParam(XmlNames.FakeVal, TextUtils.MakeString((double)WordCoords.ToHalfPts(f)))
						});
				}
				if(c.GetTextRun()!=null && c.GetTextRun().IsOutline() && !c.GetTextRun().IsFill())
				{
					a.NewElementWithAttributes(GetDocument(), runProperties, a.NewParam(XmlNames.Highlight), new OpenXmlFactory.XmlParam[]
						{
							a.NewParam(XmlNames.FakeVal, XmlDefaults.Black)
						});
				}
				if(c.GetTextRun()!=null && c.GetTextRun().IsItalicSkew())
				{
					a.NewElementWithAttributes(GetDocument(), runProperties, a.NewParam(XmlNames.I), new OpenXmlFactory.XmlParam[]
						{
							a.NewParam(XmlNames.FakeVal, XmlDefaults.On)
						});
					a.NewElementWithAttributes(GetDocument(), runProperties, a.NewParam(XmlNames.ICs), new OpenXmlFactory.XmlParam[]
						{
							a.NewParam(XmlNames.FakeVal, XmlDefaults.On)
						});
				}
			}
			if(d!=null)
			{
				d=MapSymbolChars(d, c);
				XmlElement t1=a.NewElementWithValue(GetDocument(), run, a.NewParam(XmlNames.T), a.NewParam(XmlNames.T, d));
				// Whitespace in the text makes the element keep spaces by setting the space
				// attribute to preserve.
				if(d.Length==0 || d.IndexOfAny(new char[] { ' ', '\n', '\t' }) >= 0)
				{
					t1.SetAttributeNode(a.NewAttribute(GetDocument(), XmlNames.Space, XmlDefaults.Preserve, XmlDefaults.XmlNamespace));
				}
			}
			else if(g)
			{
				a.NewElement(GetDocument(), run, a.NewParam(XmlNames.Tab));
			}
			return run;
		}
		/// <summary>
		/// For the Symbol font or any font whose name contains Wingdings, U+2022 characters become
		/// U+00B7.
		/// </summary>
		private string MapSymbolChars(string fullStr, RunStyle f1)
		{
			if(f1.GetFontName()==XmlDefaults.Symbol || f1.GetFontName().Contains(XmlDefaults.Wingdings))
			{
				fullStr=fullStr.Replace('\x2022', '\xb7');
			}
			return fullStr;
		}
		/// <summary>
		/// Space above a flowing first paragraph is split into spacer paragraphs of LineHeight
		/// each, with the remainder added to the last one. Example: space 25 and LineHeight 10 give
		/// two spacers of 10 and 15; space 6 gives one spacer of 6, since the remainder is then 6 -
		/// 10.
		/// </summary>
		private void WriteSpaceAbove(OpenXmlFactory a, ref WordParagraphBase.PageContext b)
		{
			if(Fixed)
			{
				return;
			}
			double space=Math.Max(0, GetSpaceAbove()); //find how much space above para
			if(space>0)
			{
				int lineCount=space>LineHeight ? (int)(space/LineHeight) : 1;
				double remainder=space>LineHeight ? space%LineHeight : space-LineHeight;
				for(int i=0; i<lineCount; i++)
				{
					AddEmptyParagraph(a, ref b, (i==lineCount-1 ? LineHeight+remainder : LineHeight));
				}
				// Recorded so WriteSpacing does not write this space again.
				spaceAbove=space;
				lastParagraphProperties=null;
			}
		}
		/// <summary>
		/// Uses the same split as WriteSpaceAbove on the spaceBelow left by WriteSpacing; it is
		/// skipped for fixed and last paragraphs.
		/// </summary>
		private void WriteSpaceBelow(OpenXmlFactory a, ref WordParagraphBase.PageContext b)
		{
			if(Fixed || IsLast())
			{
				return;
			}
			if(spaceBelow>0)
			{
				int lineCount=spaceBelow>LineHeight ? (int)(spaceBelow/LineHeight) : 1;
				double remainder=spaceBelow>LineHeight ? spaceBelow%LineHeight : spaceBelow-LineHeight;
				for(int i=0; i<lineCount; i++)
				{
					AddEmptyParagraph(a, ref b, i==(lineCount-1) ? (LineHeight+remainder) : LineHeight);
				}
			}
		}
		/// <summary>
		/// Only the first flowing paragraph of a column after the first needs breaks, and only
		/// until it has written them.
		/// </summary>
		private bool NeedsColumnBreak()
		{
			return !Fixed && IsFirst() && layoutParagraph.Column > 0 && !columnBreakWritten;
		}
		/// <summary>
		/// Writes breaks until the shared count in b reaches this paragraph's column. Example:
		/// column 2 with count 0 writes two breaks; a later paragraph in column 2 writes none.
		/// </summary>
		private void WriteColumnBreaks(OpenXmlFactory a, ref WordParagraphBase.PageContext b, XmlElement c)
		{
			if(columnBreakWritten)
			{
				return;
			}
			XmlElement run=WriteRun(a, c, paragraphStyle, null, 0, 0, false);
			while(b.ColumnBreakCount<layoutParagraph.Column)
			{
				//Create column break
				a.NewElementWithAttributes(GetDocument(), run, a.NewParam(XmlNames.Br), new OpenXmlFactory.XmlParam[]
					{
						a.NewParam(XmlNames.Type, XmlDefaults.Column)
					});
				b.ColumnBreakCount++;
			}
			columnBreakWritten=true;
		}
		public XmlElement ParPr
		{
			get
			{
				return paragraphProperties;
			}
		}
		private bool IsLast()
		{
			return Next==null;
		}
		private bool IsFirst()
		{
			return Previous==null;
		}
		/// <summary>
		/// Top edge of the first line, or 0 with no lines.
		/// </summary>
		public double Top
		{
			get
			{
				Line x=(lines.Length>0 ? lines[0] : null);
				return x!=null ? x.GetTop() : 0;
			}
		}
		/// <summary>
		/// Includes spaceBelow, which WriteSpacing sets.
		/// </summary>
		public double Bottom
		{
			get
			{
				Line x=(lines.Length>0 ? lines[lines.Length-1] : null);
				return (x!=null ? x.GetBottom()+spaceBelow : spaceBelow);
			}
		}
		/// <summary>
		/// Smallest left edge over the lines; with no lines it stays at the page width.
		/// </summary>
		public double Left
		{
			get
			{
				double a=exporter.WordPage.Width;
				foreach(Line i in lines)
				{
					if(a>i.GetLeft())
					{
						a=i.GetLeft();
					}
				}
				return a;
			}
		}
		/// <summary>
		/// Largest right edge over the lines, starting from 0.
		/// </summary>
		public double Right
		{
			get
			{
				double a=0;
				foreach(Line i in lines)
				{
					if(a<i.GetRight())
					{
						a=i.GetRight();
					}
				}
				return a;
			}
		}
		/// <summary>
		/// Uses the same extremes as Left and Right in one pass.
		/// </summary>
		public double Width
		{
			get
			{
				double a=exporter.WordPage.Width;
				double b=0;
				foreach(Line i in lines)
				{
					if(a>i.GetLeft())
					{
						a=i.GetLeft();
					}
					if(b<i.GetRight())
					{
						b=i.GetRight();
					}
				}
				return b-a;
			}
		}
		/// <summary>
		/// First line's top to last line's bottom, in page units measured downward.
		/// </summary>
		public double Height
		{
			get
			{
				if(lines.Length==0)
				{
					return 0;
				}
				return (lines[lines.Length-1].GetBottom()-lines[0].GetTop());
			}
		}
		public int Column
		{
			get
			{
				return layoutParagraph.Column;
			}
		}
		/// <summary>
		/// Only the first paragraph has space above, measured from the top margin; later paragraphs
		/// take their gap from the previous paragraph's space below.
		/// </summary>
		private double GetSpaceAbove() //find how much space above para
		{
			return Previous!=null ? 0 : (Top-exporter.WordPage.MarginTop);
		}
		/// <summary>
		/// Distance to the next paragraph's top, or for the last paragraph to the bottom margin; a
		/// line without text runs counts as bottom 0.
		/// </summary>
		private double GetSpaceBelow() //find how much space below para
		{
			Line x=(lines.Length>0 ? lines[lines.Length-1] : null);
			double a=x!=null ? x.GetBottom() : 0;
			return Next!=null ? (Next.Top-a) : (GetWordPage().Height-a-exporter.WordPage.MarginBottom);
		}
		/// <summary>
		/// Average line height; WriteSpaceAbove and WriteSpaceBelow size their spacers with it.
		/// </summary>
		public double LineHeight
		{
			get
			{
				if(lines.Length>0)
				{
					return (Height/lines.Length);
				}
				else
				{
					return 0;
				}
			}
		}
		/// <summary>
		/// False whenever there is no layout paragraph.
		/// </summary>
		public bool Fixed
		{
			get
			{
				return (layoutParagraph!=null && layoutParagraph.Fixed);
			}
		}
		/// <summary>
		/// Lets a caller reach the last properties element this paragraph wrote: a spacer below it
		/// if any, else its own.
		/// </summary>
		public XmlElement LastParPr
		{
			get
			{
				if(lastParagraphProperties==null)
				{
					return ParPr;
				}
				else
				{
					return lastParagraphProperties;
				}
			}
		}
		public WordParagraph<ProxyFactoryT, PathT> Previous
		{
			get
			{
				return previous;
			}
			set
			{
				previous=value;
			}
		}
		public WordParagraph<ProxyFactoryT, PathT> Next
		{
			get
			{
				return next;
			}
			set
			{
				next=value;
			}
		}
		private XmlDocument GetDocument()
		{
			return exporter.Document;
		}
		private WordPage GetWordPage()
		{
			return exporter.WordPage;
		}
		private WordExporter<ProxyFactoryT, PathT> GetExporter()
		{
			return exporter;
		}
		private XmlElement GetBody()
		{
			return exporter.Body;
		}
		/// <summary>
		/// Pairs a text run, which may be null, with its style, and supplies the font name, colour
		/// and size that run properties are written from.
		/// </summary>
		private sealed class RunStyle
		{
			private readonly WordExporter<ProxyFactoryT, PathT> exporter;
			private Line.TextRun textRun;
			private Style<ProxyFactoryT, PathT> style;
			public RunStyle(Line.TextRun a, WordExporter<ProxyFactoryT, PathT> b)
			{
				exporter=b;
				if(a!=null)
				{
					textRun=a;
					style=textRun.GetStyle();
				}
				else
				{
					style=b.AddStyle();
				}
			}
			public override bool Equals(object o)
			{
				RunStyle a=(RunStyle)o;
				// Two styles are equal when their style hashes match; the cast needs another
				// RunStyle.
				return style.Hash==a.style.Hash;
			}
			public override int GetHashCode()
			{
				return style.GetHashCode();
			}
			public string GetColor()
			{
				// Fill colour for filled runs and for a missing run; stroke colour for runs that
				// are not filled.
				return TextUtils.MakeString(textRun==null || textRun.IsFill() ? style.Fill : style.Stroke);
			}
			public string GetFontName()
			{
				// Font name comes from the exporter's font table for the style's font.
				return exporter.FontTable.FontNameInUse(style.Font);
			}
			public double GetFontSize()
			{
				if(textRun==null)
				{
					return 1.0;
				}
				else
				{
					return textRun.GetScale();
				}
			}
			public Line.TextRun GetTextRun()
			{
				return textRun;
			}
		}
		/// <summary>
		/// Wraps one layout line, building its text runs and drawings and measuring its bounds from
		/// the runs.
		/// </summary>
		private sealed class Line: IDisposable
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private readonly TextRun[] textRuns;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private readonly LineDrawing[] drawings;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private readonly QLayoutLine layoutLine;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private readonly WordParagraph<ProxyFactoryT, PathT> paragraph;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private double left;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private double right;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private double baseline;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private double bottom;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private double top;
			public Line(QLayoutLine a, WordParagraph<ProxyFactoryT, PathT> b)
			{
				layoutLine=a;
				paragraph=b;
				if(a.TextRuns!=null && a.TextRuns.Length>0)
				{
					textRuns = new TextRun[a.TextRuns.Length];
					for(int i=0; i<textRuns.Length; i++)
					{
						// Every run must resolve to a text object; any other result throws.
						HashableTextObject t=b.GetExporter().GetHashableObject(a.TextRuns[i].LayoutID) as HashableTextObject;
						if(t!=null)
						{
							textRuns[i]=new TextRun(t, a.TextRuns[i], b.GetExporter().GetStyle(a.TextRuns[i].LayoutID), b.GetWordPage().Transform, b.GetWordPage().Height);
						}
						else
						{
							throw PDFException.Create(ExporterMessages.MissingTextObject);
						}
					}
					// Bounds are measured only when there are text runs; a line with only drawings
					// keeps every bound at 0.
					Measure();
				}
				if(a.Drawings != null && a.Drawings.Length > 0)
				{
					drawings = new LineDrawing[a.Drawings.Length];
					for(int i=0; i<drawings.Length; i++)
					{
						drawings[i] = new LineDrawing(a.Drawings[i].LayoutID, b.GetExporter());
					}
				}
			}
			public void Dispose()
			{
				DisposeHelper.DisposeOfArray<TextRun>(textRuns);
			}
			/// <summary>
			/// Starts from page-sized extremes and narrows them to the union of run bounds; the
			/// baseline is the lowest run baseline.
			/// </summary>
			private void Measure()
			{
				left=paragraph.GetWordPage().Width;
				right=0;
				top=paragraph.GetWordPage().Height;
				bottom=0;
				baseline=0;
				for(int i=0; i<textRuns.Length; i++)
				{
					if(left>textRuns[i].GetLeft())
					{
						left=textRuns[i].GetLeft();
					}
					if(right<textRuns[i].GetRight())
					{
						right=textRuns[i].GetRight();
					}
					// Run top and bottom come from baseline, ascent and descent scaled by the
					// run's scale.
					double runTop=textRuns[i].GetBaseline()-textRuns[i].GetAscent();
					double runBottom=textRuns[i].GetBaseline()-textRuns[i].GetDescent();
					if(top>runTop)
					{
						top=runTop;
					}
					if(bottom<runBottom)
					{
						bottom=runBottom;
					}
					if(baseline<textRuns[i].GetBaseline())
					{
						baseline=textRuns[i].GetBaseline();
					}
				}
			}
			public double GetLeft()
			{
				return left;
			}
			public double GetRight()
			{
				return right;
			}
			public double GetBaseline()
			{
				return baseline;
			}
			public double GetTop()
			{
				return top;
			}
			public double GetBottom()
			{
				return bottom;
			}
			public TextRun[] GetTextRuns()
			{
				return textRuns;
			}
			public LineDrawing[] GetDrawings()
			{
				return drawings;
			}
			/// <summary>
			/// A drawing referenced by a line, looked up by layout ID; anything that is not a
			/// Drawing throws.
			/// </summary>
			public sealed class LineDrawing
			{
				private readonly Drawing<ProxyFactoryT, PathT> drawing;
				private readonly Style<ProxyFactoryT, PathT> style;
				private readonly string info;
				public LineDrawing(string a, WordExporter<ProxyFactoryT, PathT> b)
				{
					drawing = b.GetHashableObject(a) as Drawing<ProxyFactoryT, PathT>;
					if(drawing != null)
					{
						info = b.GetObjectInfo(a);
						style=b.GetStyle(a);
						if(drawing.UseFixedPar)
						{
							// A drawing in a fixed paragraph decodes its info now, before
							// WriteDrawing reads its position and size.
							drawing.DecodeInfo(info);
						}
					}
					else
					{
						throw PDFException.Create(ExporterMessages.MissingDrawing);
					}
				}
				public void Serialize(XmlElement a)
				{
					// Info is decoded again before every serialization into the run.
					drawing.DecodeInfo(info);
					drawing.Serialize(a);
				}
				public double GetLeft()
				{
					return drawing.Left;
				}
				public double GetTop()
				{
					return drawing.Top;
				}
				public double GetWidth()
				{
					return drawing.Width;
				}
				public double GetHeight()
				{
					return drawing.Height;
				}
				public bool UsesFixedParagraph()
				{
					return drawing.UseFixedPar;
				}
				public Drawing<ProxyFactoryT, PathT> GetDrawing()
				{
					return drawing;
				}
				public Style<ProxyFactoryT, PathT> GetStyle()
				{
					return style;
				}
			}
			/// <summary>
			/// A text object placed on the page: its matrix combines the text matrix with the page
			/// transform, and its bounds, baseline and character measures come from that matrix and
			/// the font.
			/// </summary>
			public sealed class TextRun: IDisposable
			{
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				private HashableTextObject textObject;
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				private Style<ProxyFactoryT, PathT> style;
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				private WebAlvetor.ABCpdf12.Exporters.TextLayoutInfo layoutInfo;
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				private WebAlvetor.FlashEngine.RectD bounds;
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				private WebAlvetor.FlashEngine.MatrixD matrix;
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				private double width;
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				private double pageHeight;
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				private double scale;
				public TextRun(HashableTextObject a, WebAlvetor.ABCpdf12.Exporters.TextLayoutInfo b, Style<ProxyFactoryT, PathT> c, WebAlvetor.FlashEngine.MatrixD d, double e)
				{
					pageHeight=e;
					textObject=a;
					layoutInfo=b;
					style=c;
					matrix=new WebAlvetor.FlashEngine.MatrixD(textObject.Text.Matrix.mTrans, textObject.Text.Matrix);
					matrix.PostMultiply(d);
					MeasureBounds();
				}
				public void Dispose()
				{
				}
				/// <summary>
				/// Width is the sum of glyph widths minus the advances, scaled by 1/100. Example:
				/// widths 500 and 500 with advances 0 and 20 give 9.8.
				/// </summary>
				private void MeasureWidth()
				{
					double[] a=textObject.Text.Advances;
					width=0;
					for(int i=0; i<GetCharCount(); i++)
					{
						if(a!=null && i<a.Length)
						{
							width-=a[i];
						}
						width+=textObject.Text.Widths[i];
					}
					width/=100;
				}
				/// <summary>
				/// Bounds of a box run-width wide and ascender plus descender high, taken through
				/// the matrix; vertical writing swaps the two sides.
				/// </summary>
				private void MeasureBounds()
				{
					MeasureWidth();
					double runWidth=width; //Width in text user space
					double height=Math.Abs(GetFont().Ascender)+Math.Abs(GetFont().Descender);
					if(IsHorizontal())
					{
						matrix.GetRectBounds(0, 0, runWidth, height, out bounds.X, out bounds.Y, out bounds.Width, out bounds.Height);
					}
					else
					{
						matrix.GetRectBounds(0, 0, height, runWidth, out bounds.X, out bounds.Y, out bounds.Width, out bounds.Height);
					}
				}
				public string GetText()
				{
					return textObject.Text.Text;
				}
				public int GetCharCount()
				{
					return textObject.Text.Widths.Length;
				}
				public double GetHorizontalScaling()
				{
					return textObject.Text.HorizScaling;
				}
				internal bool IsFill()
				{
					return textObject.Text.IsFill;
				}
				internal bool IsOutline()
				{
					return textObject.Text.IsOutline;
				}
				internal bool IsInvisible()
				{
					return textObject.Text.IsInvisible;
				}
				public double GetLeft()
				{
					return bounds.X;
				}
				public double GetRight()
				{
					return bounds.X+bounds.Width;
				}
				/// <summary>
				/// With a page height the y value is flipped so that it grows down the page;
				/// vertical writing uses x instead.
				/// </summary>
				public double GetBaseline()
				{
					if(pageHeight>0)
					{
						return pageHeight-(IsHorizontal() ? bounds.Y : bounds.X);
					}
					if(IsHorizontal())
					{
						return bounds.Y;
					}
					return bounds.X;
				}
				public bool IsHorizontal()
				{
					return layoutInfo.WriteMode==WebAlvetor.ABCpdf12.Exporters.TextLayoutInfo.WriteModeType.WriteModeHorizontal;
				}
				public double GetDescender()
				{
					return GetFont().Descender*GetScale();
				}
				public double GetAscender()
				{
					return GetFont().Ascender*GetScale();
				}
				public double GetDescent()
				{
					return GetFont().Descent*GetScale();
				}
				public double GetAscent()
				{
					return GetFont().Ascent*GetScale();
				}
				public double GetBaselineDistance()
				{
					return GetFont().BaselineDistance*GetScale();
				}
				public double GetLineGap()
				{
					return GetFont().LineGap*GetScale();
				}
				public double GetCharSize(int a)
				{
					return layoutInfo.CharSizes[a]*GetScale();
				}
				public bool IsItalicSkew()
				{
					// Counts as italic when Matrix00 is positive and Matrix10 divided by Matrix00
					// is over 0.2.
					return matrix.Matrix00>0 && matrix.Matrix10/matrix.Matrix00>0.2;
				}
				/// <summary>
				/// Glyph width over 1/100 minus the laid-out character size, times the scale.
				/// Example: width 600, size 5 and scale 12 give 12.
				/// </summary>
				public double GetCharGap(int a)
				{
					if(a<0 || a>=GetCharCount())
					{
						throw new ArgumentOutOfRangeException(ExporterMessages.CharIndex);
					}
					return (textObject.Text.Widths[a]/100.0-layoutInfo.CharSizes[a])*GetScale();
				}
				/// <summary>
				/// Negative advance over 100 times the scale; characters past the advances array
				/// get 0.
				/// </summary>
				public double GetKerning(int a)
				{
					double[] advances=textObject.Text.Advances;
					if(advances!=null && a<advances.Length)
					{
						return (-advances[a]/100.0)*GetScale();
					}
					return 0;
				}
				/// <summary>
				/// The y length of the matrix is cached on first use; a zero result is computed
				/// again on each call.
				/// </summary>
				public double GetScale()
				{
					if(scale>0)
					{
						return scale;
					}
					scale=matrix.YLen(); //y scaling
					return scale;
				}
				public double GetDefaultGlyphWidth()
				{
					return GetFont().DefaultGlyphWidth*GetScale();
				}
				public double GetMissingGlyphWidth()
				{
					return GetFont().MissingGlyphWidth*GetScale();
				}
				public double GetSpaceWidth()
				{
					return GetFont().SpaceWidth*GetScale();
				}
				public Style<ProxyFactoryT, PathT> GetStyle()
				{
					return style;
				}
				public WebAlvetor.ABCpdf12.Exporters.Font GetFont()
				{
					return style.Font;
				}
			}
		}
	}
}
