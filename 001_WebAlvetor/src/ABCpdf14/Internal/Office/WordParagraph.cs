/*
 * Converts one laid-out paragraph from a page layout into Word XML elements appended to the
 * exporter's document body. The constructor wraps each layout line in a LayoutLineWrapper. That
 * wrapper looks up each text run and drawing through the exporter by layout ID and derives the
 * line's bounding box from the run bounds. The first run of the first line becomes the paragraph's
 * LayoutAnnotation, which supplies the default run properties. Serialize then writes, in order:
 * filler paragraphs for the space above, the paragraph properties (spacing, frame or tabs, run
 * properties), the text runs with computed character spacing and space padding, and filler
 * paragraphs for the space below. Serialize reads the Previous and Next links to decide
 * first-in-page and last-in-page behaviour, so they should be assigned before it runs.
 */
namespace WebAlvetor.ABCpdf14.Internal.Office
{

	using System;
	using System.Xml;
	using System.Collections.Generic;
	using System.Text;

	using WebAlvetor.ABCpdf14.Internal;
	using LayoutParagraph = WebAlvetor.ABCpdf14.Exporters.LayoutParagraph;
	using PageLayout = WebAlvetor.ABCpdf14.Exporters.PageLayout;
	using LayoutLine = WebAlvetor.ABCpdf14.Exporters.LayoutLine;
	using Font = WebAlvetor.ABCpdf14.Exporters.Font;
	using TextLayoutInfo = WebAlvetor.ABCpdf14.Exporters.TextLayoutInfo;

	using WebAlvetor.FlashEngine;

	/// <summary>
	/// Owns its LayoutLineWrapper array and releases it in Dispose. mSpaceAbove and mSpaceBelow
	/// start at zero and are filled in during Serialize; mSpaceBelow also feeds Bottom and the
	/// filler paragraphs written last.
	/// </summary>
	sealed class WordParagraph<ProxyFactoryT, PathT> : WordParagraphBase, IDisposable
		where ProxyFactoryT : ProxyObjects.IProxyFactory<ProxyFactoryT, PathT>, new()
	{
		const int MaxWideSpaces = 2048;

		class LayoutAnnotation
		{
			/// <summary>
			/// Used to resolve the font name through the exporter's font table.
			/// </summary>
			readonly WordExporter<ProxyFactoryT, PathT> mExporter;
			/// <summary>
			/// Null when the annotation was built without a text run; FontSize then reports 1 and
			/// Color falls back to the fill colour.
			/// </summary>
			LayoutLineWrapper.TextRun mTextRun;
			Style<ProxyFactoryT, PathT> mStyle;

			/// <summary>
			/// With a run, the run's own style is reused. Without one, a fresh style is taken from
			/// the exporter, so every run-less annotation gets its own style object.
			/// </summary>
			public LayoutAnnotation(LayoutLineWrapper.TextRun inTextRun, WordExporter<ProxyFactoryT, PathT> inExporter)
			{
				mExporter = inExporter;

				if (inTextRun != null)
				{
					mTextRun = inTextRun;
					mStyle = mTextRun.ContainingStyle;
				}
				else
				{
					mStyle = inExporter.AddStyle();
				}
			}

			/// <summary>
			/// Equality depends only on the style's Hash, so annotations for different runs that
			/// share style data compare equal.
			/// </summary>
			public override bool Equals(object obj)
			{
				LayoutAnnotation par = (LayoutAnnotation)obj;

				return mStyle.Hash == par.mStyle.Hash;
			}

			public override int GetHashCode()
			{
				return mStyle.GetHashCode();
			}

			public string Color
			{
				get
				{
					// The stroke colour is chosen only for a run that is not filled; a null run or
					// a filled run uses the fill colour.
					return TextUtils.MakeString(mTextRun == null || mTextRun.IsFill ? mStyle.Fill : mStyle.Stroke);
				}
			}

			public string FontName
			{
				get
				{
					return mExporter.FontTable.FontNameInUse(mStyle.Font);
				}
			}

			public double FontSize
			{
				get
				{
					// A run-less annotation has no em size, so a nominal size of 1 is reported.
					if (mTextRun == null)
					{
						return 1;
					}

					return mTextRun.EmSize;
				}
			}

			public LayoutLineWrapper.TextRun TextRun
			{
				get
				{
					return mTextRun;
				}
			}
		}

		sealed class LayoutLineWrapper : IDisposable
		{
			/// <summary>
			/// Stays null when the layout line has no text runs; the line metrics below then keep
			/// their default of zero.
			/// </summary>
			TextRun[] mTextRuns;

			/// <summary>
			/// Stays null when the layout line has no drawings.
			/// </summary>
			LineDrawing[] mDrawings;

			LayoutLine mLine;

			WordParagraph<ProxyFactoryT, PathT> mOwner;

			double mLeft;

			double mRight;

			double mBaseline;

			double mBottom;

			double mTop;

			/// <summary>
			/// Each run and drawing is resolved by its layout ID through the exporter. A text run
			/// ID that does not resolve to a HashableTextObject throws. Metrics are computed only
			/// when at least one text run exists.
			/// </summary>
			public LayoutLineWrapper(LayoutLine inLine, WordParagraph<ProxyFactoryT, PathT> inPar)
			{
				mLine = inLine;
				mOwner = inPar;

				if (inLine.TextRuns != null && inLine.TextRuns.Length > 0)
				{
					mTextRuns = new TextRun[inLine.TextRuns.Length];

					for (int i = 0; i < mTextRuns.Length; i++)
					{
						HashableTextObject textObject = inPar.Exporter.GetHashableObject(inLine.TextRuns[i].LayoutID) as HashableTextObject;

						if (textObject != null)
						{
							mTextRuns[i] = new TextRun(textObject, inLine.TextRuns[i], inPar.Exporter.GetStyle(inLine.TextRuns[i].LayoutID), inPar.WordPage.Transform, inPar.WordPage.Height);
						}
						else
						{
							throw PDFException.Create(am.bkj(1512800553));
						}
					}

					ComputeLayoutLineMetrics();
				}

				if (inLine.Drawings != null && inLine.Drawings.Length > 0)
				{
					mDrawings = new LineDrawing[inLine.Drawings.Length];

					for (int i = 0; i < mDrawings.Length; i++)
					{
						mDrawings[i] = new LineDrawing(inLine.Drawings[i].LayoutID, inPar.Exporter);
					}
				}
			}

			/// <summary>
			/// Only the text runs are disposed; drawings are left to whatever owns them in the
			/// exporter.
			/// </summary>
			public void Dispose()
			{
				DisposeHelper.DisposeOfArray<TextRun>(mTextRuns);
			}

			/// <summary>
			/// Folds the min and max over all runs, starting from the opposite page extremes. For
			/// example, runs spanning x 72–150 and 155–300 give Left 72 and Right 300. Top is the
			/// smallest baseline minus ascent, Bottom the largest baseline minus descent, and
			/// Baseline the largest run baseline.
			/// </summary>
			void ComputeLayoutLineMetrics()
			{
				mLeft = mOwner.WordPage.Width;
				mRight = 0;

				mTop = mOwner.WordPage.Height;
				mBottom = 0;

				mBaseline = 0;

				for (int i = 0; i < mTextRuns.Length; i++)
				{
					if (mLeft > mTextRuns[i].CharStart) mLeft = mTextRuns[i].CharStart;
					if (mRight < mTextRuns[i].CharEnd) mRight = mTextRuns[i].CharEnd;

					// Run baselines are measured down from the page top (see TextRun.Baseline), so
					// subtracting the ascent moves upward.
					double top = mTextRuns[i].Baseline - mTextRuns[i].Ascent;
					double bot = mTextRuns[i].Baseline - mTextRuns[i].Descent;

					if (mTop > top) mTop = top;
					if (mBottom < bot) mBottom = bot;

					if (mBaseline < mTextRuns[i].Baseline) mBaseline = mTextRuns[i].Baseline;
				}
			}

			public double Left { get { return mLeft; } }
			public double Right { get { return mRight; } }

			public double Baseline { get { return mBaseline; } }

			public double Top { get { return mTop; } }
			public double Bottom { get { return mBottom; } }

			public TextRun[] TextRuns { get { return mTextRuns; } }
			public LineDrawing[] Drawings { get { return mDrawings; } }

			public sealed class LineDrawing
			{
				Drawing<ProxyFactoryT, PathT> mDrawing;
				Style<ProxyFactoryT, PathT> mStyle;
				string mInfo;

				/// <summary>
				/// Throws when the layout ID does not resolve to a Drawing. For fixed-paragraph
				/// drawings, the info is decoded right away so Left, Top, Width and Height hold
				/// this drawing's geometry before the frame is written.
				/// </summary>
				public LineDrawing(string inLayoutID, WordExporter<ProxyFactoryT, PathT> inExporter)
				{
					mDrawing = inExporter.GetHashableObject(inLayoutID) as Drawing<ProxyFactoryT, PathT>;

					if (mDrawing != null)
					{
						mInfo = inExporter.GetObjectInfo(inLayoutID);
						mStyle = inExporter.GetStyle(inLayoutID);

						if (mDrawing.UseFixedPar)
						{
							mDrawing.DecodeInfo(mInfo);
						}
					}
					else
					{
						throw PDFException.Create(am.bkj(1512800613));
					}
				}

				public void Serialize(XmlElement inElement)
				{
					// The info is decoded again just before output, so the drawing object's state
					// matches this line's info at the moment it is serialized.
					mDrawing.DecodeInfo(mInfo);
					mDrawing.Serialize(inElement);
				}

				public double Left { get { return mDrawing.Left; } }
				public double Top { get { return mDrawing.Top; } }
				public double Width { get { return mDrawing.Width; } }
				public double Height { get { return mDrawing.Height; } }
				public bool UseFixedPar { get { return mDrawing.UseFixedPar; } }
				public Drawing<ProxyFactoryT, PathT> DrawingObject { get { return mDrawing; } }
				public Style<ProxyFactoryT, PathT> Style { get { return mStyle; } }
			}

			public sealed class TextRun : IDisposable
			{
				HashableTextObject mTextObject;
				Style<ProxyFactoryT, PathT> mStyle;
				TextLayoutInfo mLayoutInfo;
				RectD mBounds;
				MatrixD mMatrix;
				double mTextWidth;
				double mPageHeight;
				double mEmSize;

				/// <summary>
				/// The run's matrix is the text matrix post-multiplied by the page transform.
				/// Bounds are computed immediately, so the style's font must already be available.
				/// </summary>
				public TextRun(HashableTextObject inTextObject, TextLayoutInfo inLayoutInfo, Style<ProxyFactoryT, PathT> inStyle, MatrixD inTransform, double inPageHeight)
				{
					mPageHeight = inPageHeight;
					mTextObject = inTextObject;
					mLayoutInfo = inLayoutInfo;
					mStyle = inStyle;
					mMatrix = new MatrixD(mTextObject.Text.Matrix.mTrans, (IDisposable)mTextObject.Text.Matrix);
					mMatrix.PostMultiply(inTransform);
					ComputeBounds();
				}

				public void Dispose()
				{
				}

				/// <summary>
				/// Sums the glyph widths and subtracts each per-glyph adjustment, then divides by
				/// 100. For example, widths 500 and 500 with adjustments [-50] give (500 + 50 +
				/// 500) / 100 = 10.5, still untransformed. Adjustments beyond the array length
				/// count as zero.
				/// </summary>
				void ComputeTextWidth()
				{
					double[] advances = mTextObject.Text.Advances;
					mTextWidth = 0;

					for (int i = 0; i < CharCount; i++)
					{
						if (advances != null && i < advances.Length)
						{
							mTextWidth -= advances[i];
						}

						mTextWidth += mTextObject.Text.Widths[i];
					}

					mTextWidth /= 100;
				}

				/// <summary>
				/// Transforms an untransformed box of text width by ascender-plus-descender height
				/// through the run matrix. Vertical runs swap the two sides.
				/// </summary>
				void ComputeBounds()
				{
					ComputeTextWidth();

					double width = mTextWidth;
					double height = Math.Abs(Font.Ascender) + Math.Abs(Font.Descender);

					if (IsHorizontal)
					{
						mMatrix.GetRectBounds(0, 0, width, height, out mBounds.X, out mBounds.Y, out mBounds.Width, out mBounds.Height);
					}
					else
					{
						mMatrix.GetRectBounds(0, 0, height, width, out mBounds.X, out mBounds.Y, out mBounds.Width, out mBounds.Height);
					}
				}

				public string Text { get { return mTextObject.Text.Text; } }

				public int CharCount { get { return mTextObject.Text.Widths.Length; } }

				public double HorizontalScaling { get { return mTextObject.Text.HorizScaling; } }

				internal bool IsFill { get { return mTextObject.Text.IsFill; } }

				internal bool IsOutline { get { return mTextObject.Text.IsOutline; } }

				internal bool IsInvisible { get { return mTextObject.Text.IsInvisible; } }

				public double CharStart { get { return mBounds.X; } }

				public double CharEnd { get { return mBounds.X + mBounds.Width; } }

				public double Baseline
				{
					get
					{
						// With no positive page height, the raw coordinate is returned unflipped.
						if (!(mPageHeight > 0))
						{
							return IsHorizontal ? mBounds.Y : mBounds.X;
						}

						// Flips to a top-down coordinate. For example, page height 792 with bounds
						// Y 700 gives 92. Vertical runs use X instead of Y.
						return mPageHeight - (IsHorizontal ? mBounds.Y : mBounds.X);
					}
				}

				public bool IsHorizontal
				{
					get
					{
						return mLayoutInfo.WriteMode == TextLayoutInfo.WriteModeType.WriteModeHorizontal;
					}
				}

				public double Descender { get { return Font.Descender * EmSize; } }
				public double Ascender { get { return Font.Ascender * EmSize; } }
				public double Descent { get { return Font.Descent * EmSize; } }
				public double Ascent { get { return Font.Ascent * EmSize; } }
				public double BaselineDistance { get { return Font.BaselineDistance * EmSize; } }
				public double LineGap { get { return Font.LineGap * EmSize; } }

				public double CharSize(int inIndex)
				{
					return mLayoutInfo.CharSizes[inIndex] * EmSize;
				}

				public bool IsItalicFace
				{
					get
					{
						// Treats a shear larger than 0.2 of the horizontal scale as italic. For
						// example, Matrix00 = 10 and Matrix10 = 3 gives 0.3, so the run counts as
						// italic. A non-positive Matrix00 never counts as italic.
						return mMatrix.Matrix00 > 0 && mMatrix.Matrix10 / mMatrix.Matrix00 > 0.2;
					}
				}

				/// <summary>
				/// Extra width of glyph inIndex beyond its layout size: the stored width over 100
				/// minus the layout char size, scaled by the em size. Throws for indexes outside
				/// the glyph count.
				/// </summary>
				public double RenderingWidth(int inIndex)
				{
					if (inIndex < 0 || inIndex >= CharCount)
					{
						throw new ArgumentOutOfRangeException(am.bkj(1512800594));
					}

					return (mTextObject.Text.Widths[inIndex] / 100 - mLayoutInfo.CharSizes[inIndex]) * EmSize;
				}

				/// <summary>
				/// Positive when the adjustment is negative, because adjustments shift glyphs the
				/// other way. Returns 0 when there is no adjustment for the index.
				/// </summary>
				public double AdvanceWidth(int inIndex)
				{
					double[] advances = mTextObject.Text.Advances;

					if (advances != null && inIndex < advances.Length)
					{
						return -advances[inIndex] / 100 * EmSize;
					}

					return 0;
				}

				public double EmSize
				{
					get
					{
						// The size is cached after the first positive result; a zero matrix length
						// is recomputed on every call.
						if (mEmSize > 0)
						{
							return mEmSize;
						}

						mEmSize = mMatrix.YLen();
						return mEmSize;
					}
				}

				public double DefaultGlyphWidth { get { return Font.DefaultGlyphWidth * EmSize; } }
				public double MissingGlyphWidth { get { return Font.MissingGlyphWidth * EmSize; } }
				public double SpaceWidth { get { return Font.SpaceWidth * EmSize; } }

				public Style<ProxyFactoryT, PathT> ContainingStyle { get { return mStyle; } }

				public Font Font { get { return mStyle.Font; } }
			}
		}

		WordExporter<ProxyFactoryT, PathT> mExporter;
		XmlElement mParagraph;
		XmlElement mParPr;
		XmlElement mLastParPr;
		LayoutParagraph mLayoutPar;
		LayoutAnnotation mAnnotation;
		PageLayout mPageLayout;
		LayoutLineWrapper[] mLines;

		SortedDictionary<ulong, int> mTabStops = new SortedDictionary<ulong, int>();

		double mSpaceAbove;
		double mSpaceBelow;
		bool mColumnBroken = false; // Has been broken into column

		WordParagraph<ProxyFactoryT, PathT> mPrevious;
		WordParagraph<ProxyFactoryT, PathT> mNext;

		public WordParagraph(WordExporter<ProxyFactoryT, PathT> inExporter, PageLayout inPdfPageLayout)
		{
			// mLayoutPar and mLines stay null here, so Fixed reports false.
			mExporter = inExporter;
			mPageLayout = inPdfPageLayout;
		}

		public WordParagraph(WordExporter<ProxyFactoryT, PathT> inExporter, LayoutParagraph inPdfPar, PageLayout inPdfPageLayout)
		{
			mExporter = inExporter;

			mLayoutPar = inPdfPar;
			mPageLayout = inPdfPageLayout;

			mLines = new LayoutLineWrapper[inPdfPar.TextLines.Length];

			for (int i = 0; i < mLines.Length; i++)
			{
				mLines[i] = new LayoutLineWrapper(inPdfPar.TextLines[i], this);
			}

			// Uses the first run of the first line when there is one; otherwise the annotation
			// gets a new exporter style.
			mAnnotation = new LayoutAnnotation(mLines.Length > 0 ? (mLines[0].TextRuns != null && mLines[0].TextRuns.Length > 0 ? mLines[0].TextRuns[0] : null) : null, mExporter);
		}

		public void Dispose()
		{
			DisposeHelper.DisposeOfArray<LayoutLineWrapper>(mLines);
		}

		public bool Serialize(OpenXmlFactory factory, ref WordParagraphBase.PageContext context)
		{
			// The order matters. Fillers for the space above must precede this paragraph in Body,
			// and SerializeParData sets mSpaceBelow, which the final step needs.
			ConstructPageSpacingPars(factory, ref context);

			CreateParagraphElements(factory);

			// Receives the upward shift SerializeParData applies when this paragraph overlaps the
			// next one; SerializeBody uses it to compress the line baselines.
			double y = 0;
			SerializeParData(factory, ref y);
			SerializeParFrame(factory, mParPr, Fixed);
			SerializeColumnBreaks(factory);
			SerializeBreakingLines(factory);
			SerializeBody(factory, ref context, y);
			SerializeLastPageSpacingPars(factory, ref context);
			return true;
		}

		public void CreateParagraphElements(OpenXmlFactory factory)
		{
			// Adds the paragraph and its properties element to Body. A fixed paragraph also gets
			// an absolute frame from its own bounds.
			mParagraph = factory.NewElement(Document, Body, factory.NewParam(am.bkj(1512804315)));
			mParPr = factory.NewElement(Document, mParagraph, factory.NewParam(am.bkj(1512800519)));

			if (Fixed)
			{ // <w:framePr>
				SerializeParFrame(factory, mParPr, Left, Top, Width, Height);
			}
		}

		void SerializeSpaceBeforePageAboveCurrentParagraph(OpenXmlFactory factory, ref WordParagraphBase.PageContext context, double inHeight)
		{
			// Writes a standalone filler paragraph. mLastParPr remembers its properties so
			// LastParPr points at the most recent filler.
			XmlElement par = factory.NewElement(Document, Body, factory.NewParam(am.bkj(1512804315)));
			mLastParPr = factory.NewElement(Document, par, factory.NewParam(am.bkj(1512800519)));

			SerializeSpaceBeforePar(factory, ref context, par, mLastParPr, inHeight, Fixed, true);
		}

		void SerializeSpaceBeforePar(OpenXmlFactory factory, ref WordParagraphBase.PageContext context, XmlElement par, XmlElement parPr, double inHeight, bool inFixed, bool inDeleted)
		{
			// The filler uses a spacing line height of inHeight in twips and the paragraph's
			// default run properties. Only a filler written before the first paragraph (inDeleted
			// true) may also carry the column change.
			factory.NewElementWithAttributes(Document, parPr, factory.NewParam(am.bkj(1512800531)), factory.NewParam(am.bkj(1512803469), am.bkj(1512972553)));  // Suppress autospacing

			factory.NewElementWithAttributes(Document, parPr, factory.NewParam(am.bkj(1512802023)), factory.NewParam(am.bkj(1512803469), am.bkj(1512972553))); // Suppress line grid snapping

			factory.NewElementWithAttributes(Document, parPr, factory.NewParam(am.bkj(1512801995)), factory.NewParam(am.bkj(1512803469), am.bkj(1512972553)));

			factory.NewElementWithAttributes(Document, parPr, factory.NewParam(am.bkj(1512802002)), factory.NewParam(am.bkj(1512801954), am.bkj(1512972553)), factory.NewParam(am.bkj(1512801981), am.bkj(1512972553)), factory.NewParam(am.bkj(1512801935), TextUtils.MakeString(WordCoords.ToTwipsU(inHeight))), factory.NewParam(am.bkj(1512801944), am.bkj(1512801897)));

			SerializeRunProperties(factory, parPr, mAnnotation);

			SerializeParFrame(factory, parPr, inFixed);

			if (inDeleted && AllowsForColumnOverflow())
			{
				SerializeColumnChange(factory, ref context, par);
			}
		}

		/// <param name="parPr">the <w:pPr> of the paragraph</param>
		void SerializeParFrame(OpenXmlFactory factory, XmlElement parPr, double left, double top, double width, double height)
		{
			// Extend width to prevent early line breaking
			factory.NewElementWithAttributes(Document, parPr, factory.NewParam(am.bkj(1512801893)), factory.NewParam(am.bkj(1512800370), TextUtils.MakeString(WordCoords.ToTwipsU(width + 10))), factory.NewParam(am.bkj(1512800328), TextUtils.MakeString(WordCoords.ToTwipsU(height))),
							factory.NewParam(am.bkj(1512801909), am.bkj(1512801897)),
							factory.NewParam(am.bkj(1512801863), am.bkj(1512801872)),
							factory.NewParam(am.bkj(1512801839), am.bkj(1512808096)),
							factory.NewParam(am.bkj(1512801855), am.bkj(1512808096)), factory.NewParam(am.bkj(1512801807), TextUtils.MakeString(WordCoords.ToTwipsU(left))),  // Absolute position
							factory.NewParam(am.bkj(1512801797), TextUtils.MakeString(WordCoords.ToTwipsU(top))));
		}

		void SerializeColumnBreaks(OpenXmlFactory factory)
		{
			// Finds horizontal gaps between adjacent runs on each line that are wider than four
			// space widths, or 18 points when neither run has a space width. For example, a space
			// width of 3 makes any gap over 12 points a stop. Each stop start, in twips, is
			// counted in mTabStops, so repeats across lines share one key.
			for (int j = 0; j < mLines.Length; j++)
			{
				LayoutLineWrapper line = mLines[j];

				if (line.TextRuns != null)
				{
					for (int i = 1; i < line.TextRuns.Length; i++)
					{
						double spaceAfterPrev = line.TextRuns[i].CharStart - line.TextRuns[i - 1].CharEnd;

						// The space width of the later run is preferred; the earlier run's is used
						// only when the later one's is zero.
						double spaceWidthPrev = line.TextRuns[i].SpaceWidth > 0 ? line.TextRuns[i].SpaceWidth : line.TextRuns[i - 1].SpaceWidth;
						if (spaceAfterPrev > (spaceWidthPrev == 0 ? 18 : 4 * spaceWidthPrev))
						{
							ulong startKey = WordCoords.ToTwipsU(line.TextRuns[i].CharStart);

							if (!mTabStops.ContainsKey(startKey))
							{
								mTabStops.Add(startKey, 1);
							}
							else
							{
								mTabStops[startKey]++;
							}
						}
					}
				}
			}

			// No wide gaps means no tabs element is written for this paragraph.
			if (mTabStops.Count == 0)
			{
				return;
			}

			XmlElement breaks = factory.NewElement(Document, mParPr, factory.NewParam(am.bkj(1512801811)));

			XRect col = mExporter.WordPage.Columns[mLayoutPar.Column];

			foreach (ulong x in mTabStops.Keys)
			{
				// Keys come out in ascending order from the SortedDictionary, and each position is
				// written relative to the left edge of the paragraph's column.
				factory.NewElementWithAttributes(Document, breaks, factory.NewParam(am.bkj(1512802284)), factory.NewParam(am.bkj(1512803469), am.bkj(1512802296)), factory.NewParam(am.bkj(1512802295), TextUtils.MakeString(x - WordCoords.ToTwipsU(col.Left))));
			}
		}

		void SerializeBody(OpenXmlFactory factory, ref WordParagraphBase.PageContext context, double inHeight)
		{
			// Only the first flowing paragraph of a page that sits past the first column emits the
			// column breaks, and only once.
			if (AllowsForColumnOverflow())
			{
				SerializeColumnChange(factory, ref context, mParagraph);
			}

			double parHeight = Height;
			double parTop = Top;
			StringBuilder buffer = null;

			for (int j = 0; j < mLines.Length; j++)
			{
				LayoutLineWrapper line = mLines[j];

				if (line.Drawings != null)
				{
					foreach (LayoutLineWrapper.LineDrawing z in line.Drawings)
					{
						SerializeDrawingForLine(factory, ref context, z, mParagraph);
					}
				}

				if (line.TextRuns != null)
				{
					double lineBaseline = line.Baseline;

					// Stretches or compresses each baseline in proportion to its distance from the
					// paragraph top. For example, top 100, height 50, baseline 140 and inHeight
					// -10 give 140 - 10 × 40 / 50 = 132.
					if (inHeight != 0)
					{
						lineBaseline += inHeight * (lineBaseline - parTop) / parHeight;
					}

					// Tracks the right edge of the previous run, starting at the line's left edge,
					// so gaps are measured run to run.
					double prevRight = line.Left;

					for (int k = 0; k < line.TextRuns.Length; k++)
					{
						LayoutLineWrapper.TextRun run = line.TextRuns[k];

						if (run.IsInvisible)
						{
							continue;
						}

						// Skips runs that cannot show: a filled, non-outline run with a
						// transparent fill, or an outline-only run with a transparent stroke.
						if (run.IsFill ? !run.IsOutline && run.ContainingStyle.Fill.A == 0 : run.IsOutline && run.ContainingStyle.Stroke.A == 0)
						{
							continue;
						}

						LayoutAnnotation thisAnn = new LayoutAnnotation(run, mExporter);

						ulong startPos = WordCoords.ToTwipsU(run.CharStart);

						bool hasForcedColumnBreak = false;

						// A run that starts at a detected stop gets one break-style run for each
						// stop between the previous run's right edge and its own start, including
						// its own. Its x offset is then reset to its own start, so the gap is not
						// also padded with spaces.
						if (mTabStops.ContainsKey(startPos))
						{
							hasForcedColumnBreak = true;

							ulong startline = WordCoords.ToTwipsU(prevRight);

							foreach (ulong x in mTabStops.Keys)
							{
								if (x > startline)
								{
									OutputSimpleRun(factory, mParagraph, thisAnn, null, 0, 0, true);
								}

								if (x == startPos) break;
							}
						}

						if (run.Text.Length > 0)
						{
							// The run's vertical offset from the (possibly stretched) line
							// baseline; OutputSimpleRun turns a nonzero value into a position
							// shift in half points.
							double linesLeft = lineBaseline - run.Baseline;

							// Width of one padding space, in order of preference: the font's space
							// width, its missing-glyph width, half the default glyph width when
							// that lies in (0, 0.5], and otherwise a quarter em. For example, an
							// em of 12 with none of these available gives 3.
							double charWidth = run.Font.SpaceWidth > 0
								? run.SpaceWidth
								: run.Font.MissingGlyphWidth > 0
									? run.MissingGlyphWidth
									: run.Font.DefaultGlyphWidth > 0 && run.Font.DefaultGlyphWidth <= 0.5
										? run.DefaultGlyphWidth / 2
										: run.EmSize * 0.25
								;

							double startX = run.CharStart;
							// The gap before the first character is measured from the previous
							// run's right edge, unless a stop already covered it.
							double xoffs = hasForcedColumnBreak ? run.CharStart : prevRight;

							double curAdvance = 0;

							if (buffer != null)
							{
								buffer.Clear();
							}

							double prevXAdvance = 0;

							int disablespace = 0;

							for (int i = 0; i < run.Text.Length; i++)
							{
								// Each character first settles the gap between where it should
								// start and where the previous character ended. Gaps wider than
								// half a space become padding spaces; smaller ones are added to
								// curAdvance.
								RenderAdvancingText(factory, mParagraph, thisAnn, ref buffer, charWidth, linesLeft, run.Text, ref disablespace, i, ref curAdvance, startX + run.AdvanceWidth(i) - xoffs);

								prevXAdvance = run.RenderingWidth(i);

								// Tabs are not copied into the output text. The buffer is seeded
								// with the characters pending before the tab, and the tab's layout
								// size is carried in prevXAdvance instead.
								if (run.Text[i] == '\t')
								{
									prevXAdvance += run.CharSize(i);
									if (buffer == null)
									{
										buffer = new StringBuilder(run.Text, disablespace, i - disablespace, run.Text.Length - disablespace - 1);
									}
									else if (buffer.Length <= 0)
									{
										buffer.Append(run.Text, disablespace, i - disablespace);
									}
								}
								else
								{
									// Non-tab characters are appended only once a buffer is in
									// use; otherwise they stay in run.Text from disablespace
									// onward.
									startX += run.CharSize(i);
									if (buffer != null && buffer.Length > 0)
									{
										buffer.Append(run.Text[i]);
									}
								}

								// xoffs marks where this character's layout box ends; startX then
								// moves on by its extra rendering width, so the next gap measures
								// that difference.
								xoffs = startX;

								startX += prevXAdvance;
							}

							if (run.Text.Length > 0 && k < line.TextRuns.Length - 1)
							{ // Not the last run on the line
								double offset = line.TextRuns[k + 1].CharStart - run.CharEnd;

								// An overlap larger than the WordCoords tolerance is absorbed by
								// the last character's extra width when that is enough. Otherwise
								// that width is removed, and any remaining significant overlap is
								// recovered by dropping trailing spaces from the pending text.
								if (offset < 0 && !WordCoords.TooSmall(offset))
								{ // Run overlaps the next run
									if (prevXAdvance + offset >= 0)
									{
										startX += offset;
									}
									else
									{
										startX -= prevXAdvance;

										if (!WordCoords.TooSmall(prevXAdvance + offset))
										{
											if (buffer != null && buffer.Length > 0 ? buffer[buffer.Length - 1] == ' ' : disablespace < run.Text.Length && run.Text[run.Text.Length - 1] == ' ')
											{
												prevXAdvance += offset; // Offset will be negative

												int numchars = buffer != null && buffer.Length > 0 ? buffer.Length : run.Text.Length - disablespace;

												// Estimated width of one pending character: a
												// padding space plus the average pending spacing.
												// For example, charWidth 3, curAdvance 0.6 and 6
												// chars give 3.1; with prevXAdvance -7 the backout
												// is about 2.26, which rounds up to 3 chars.
												double width = charWidth + curAdvance / numchars;

												double backout = (-prevXAdvance - WordCoords.SmallEpsilon) / width;

												int backoutChars = backout <= numchars ? (int)Math.Ceiling(backout) : numchars;

												if (buffer != null && buffer.Length > 0)
												{
													// Only trailing spaces may be removed. At the first
													// non-space found from the end, backoutChars shrinks
													// to the number of spaces counted before it.
													for (int i = numchars; i > numchars - backoutChars; --i)
													{
														if (buffer[i - 1] != ' ')
														{
															backoutChars = numchars - (i - 1 + 1);
															break;
														}
													}
												}
												else
												{
													for (int i = numchars; i > numchars - backoutChars; --i)
													{
														if (run.Text[disablespace + i - 1] != ' ')
														{
															backoutChars = numchars - (i - 1 + 1);
															break;
														}
													}
												}

												if (backoutChars > 0)
												{
													// Removing every pending character marks the whole
													// run text as consumed by moving disablespace to its
													// end.
													if (backoutChars >= numchars)
													{
														if (buffer != null)
														{
															buffer.Clear();
														}

														disablespace = run.Text.Length;
													}
													else if (buffer == null)
													{
														buffer = new StringBuilder(run.Text, disablespace, numchars - backoutChars, numchars - backoutChars);
													}
													else if (buffer.Length <= 0)
													{
														buffer.Append(run.Text, disablespace, numchars - backoutChars);
													}
													else
													{
														buffer.Remove(numchars - backoutChars, backoutChars);
													}

													// The width of the removed characters is given back;
													// any positive remainder moves startX right.
													prevXAdvance += backoutChars * width;

													if (prevXAdvance > 0)
													{
														startX += prevXAdvance;
													}
												}
											}
										}
									}
								}
							}

							// Settles the final gap up to the adjusted run end, which may flush
							// pending text and emit spaces.
							RenderAdvancingText(factory, mParagraph, thisAnn, ref buffer, charWidth, linesLeft, run.Text, ref disablespace, run.Text.Length, ref curAdvance, startX - xoffs);

							string outText = null;

							if (buffer != null && buffer.Length > 0)
							{
								outText = buffer.ToString();
							}
							else
							{
								if (disablespace < run.Text.Length)
								{
									outText = run.Text.Substring(disablespace, run.Text.Length - disablespace);
								}
							}

							if (outText != null)
							{
								// The leftover text carries the accumulated advance spread evenly
								// over its characters as character spacing.
								OutputSimpleRun(factory, mParagraph, thisAnn, outText, curAdvance / outText.Length, linesLeft, false);
							}
						}

						// The next run's gap is measured from this run's right edge.
						prevRight = run.CharEnd;

						if ((k == line.TextRuns.Length - 1) && (j < mLayoutPar.TextLines.Length - 1))
						{ // Newline if last run on the line but not the last line in the paragraph
							factory.NewElementWithValue(Document, mParagraph, factory.NewParam(am.bkj(1512802243)), factory.NewParam(am.bkj(1512803434)));
						}
					}
				}
			}
		}

		void RenderAdvancingText(OpenXmlFactory factory, XmlElement inElement, LayoutAnnotation inAnnotation, ref StringBuilder ioBuffer, double inCharWidth,
			double inLinesLeft, string inText, ref int ioStart, int inBufEnd, ref double ioAdvance, double inStartX)
		{
			int numWideSpaces = 0;

			if (inCharWidth > 0 && inStartX > inCharWidth / 2)
			{
				double val = inStartX / inCharWidth;
				numWideSpaces = val <= MaxWideSpaces ? (int)Math.Round(val, 0) : MaxWideSpaces;
			}

			if (numWideSpaces <= 0)
			{
				ioAdvance += inStartX;
				return;
			}

			double widthcorr = inStartX - inCharWidth * numWideSpaces;

			double newCharWidth = widthcorr / numWideSpaces;

			if (ioBuffer != null && ioBuffer.Length > 0 || ioStart < inBufEnd)
			{
				// When the spaces' per-character correction matches the pending text's average
				// spacing within tolerance, the spaces are merged into the pending buffer instead
				// of starting a new run.
				if (WordCoords.TooSmall(newCharWidth - ioAdvance / (ioBuffer != null && ioBuffer.Length > 0 ? ioBuffer.Length : inBufEnd - ioStart)))
				{
					if (ioBuffer == null)
					{
						// Capacity allows for the rest of the text plus the new spaces.
						ioBuffer = new StringBuilder(inText, ioStart, inBufEnd - ioStart, inText.Length - ioStart + numWideSpaces);
					}
					else if (ioBuffer.Length <= 0)
					{
						ioBuffer.Append(inText, ioStart, inBufEnd - ioStart);
					}

					ioBuffer.Append(' ', numWideSpaces);
					ioAdvance += widthcorr;
					return;
				}
			}

			string outText = null;

			if (ioBuffer != null && ioBuffer.Length > 0)
			{
				outText = ioBuffer.ToString();
			}
			else
			{
				if (ioStart < inBufEnd)
				{
					outText = inText.Substring(ioStart, inBufEnd - ioStart);
				}
			}

			if (outText != null)
			{
				// Otherwise the pending text is written first with its own average spacing, and
				// the buffer and start index are moved past it.
				OutputSimpleRun(factory, inElement, inAnnotation, outText, ioAdvance / outText.Length, inLinesLeft, false);

				if (ioBuffer != null)
				{
					ioBuffer.Clear();
				}

				ioStart = inBufEnd;
			}

			string spaces = new string(' ', numWideSpaces);

			// The spaces go out as a separate run whose spacing makes their total width equal the
			// gap, with no vertical shift.
			OutputSimpleRun(factory, inElement, inAnnotation, spaces, newCharWidth, 0, false);

			// Spacing accumulated so far has been written, so the next text starts fresh.
			ioAdvance = 0;
		}

		void SerializeDrawingForLine(OpenXmlFactory factory, ref WordParagraphBase.PageContext context, LayoutLineWrapper.LineDrawing inLine, XmlElement inElement)
		{
			// A fixed-position drawing gets its own framed paragraph with zero-height spacing and
			// no column change; other drawings are placed inline in the current paragraph.
			if (inLine.UseFixedPar)
			{
				// Render drawing in own par
				inElement = factory.NewElement(Document, Body, factory.NewParam(am.bkj(1512804315)));
				XmlElement parPr = factory.NewElement(Document, inElement, factory.NewParam(am.bkj(1512800519)));

				SerializeParFrame(factory, parPr, inLine.Left, inLine.Top, inLine.Width, inLine.Height);
				SerializeSpaceBeforePar(factory, ref context, inElement, parPr, 0, true, false);
			}

			XmlElement run = factory.NewElement(Document, inElement, factory.NewParam(am.bkj(1512804305)));
			XmlElement runprops = factory.NewElement(Document, run, factory.NewParam(am.bkj(1512804271)));
			factory.NewElement(Document, runprops, factory.NewParam(am.bkj(1512804283)));

			inLine.Serialize(run);
		}

		XmlElement OutputSimpleRun(OpenXmlFactory factory, XmlElement inElement, LayoutAnnotation inAnnotation, string text, double advance, double linesLeft, bool addBreak)
		{
			if (text != null && text.Length == 0) return null; // Skip empty runs

			// <w:r>
			XmlElement run = factory.NewElement(Document, inElement, factory.NewParam(am.bkj(1512804305)));

			if (inAnnotation != null)
			{ // <w:rPr>
				XmlElement runprop = SerializeRunParagraphMarkProperties(factory, run, inAnnotation);

				if (advance != 0)
				{
					long twips = WordCoords.ToTwips(advance);

					if (twips != 0)
					{
						factory.NewElementWithAttributes(Document, runprop, factory.NewParam(am.bkj(1512802002)), factory.NewParam(am.bkj(1512803469), TextUtils.MakeString(twips))); // <w:spacing>
					}
				}

				if (inAnnotation.TextRun != null && inAnnotation.TextRun.HorizontalScaling != 1)
				{
					// Horizontal scaling is written as a percentage, e.g. 0.8 becomes 80.
					factory.NewElementWithAttributes(Document, runprop, factory.NewParam(am.bkj(1512800370)), factory.NewParam(am.bkj(1512803469), TextUtils.MakeString(inAnnotation.TextRun.HorizontalScaling * 100))); // <w:w>
				}

				// Vertical position is written only for runs offset from the line baseline.
				if (linesLeft != 0)
				{
					factory.NewElementWithAttributes(Document, runprop, factory.NewParam(am.bkj(1512802270)), factory.NewParam(am.bkj(1512803469), TextUtils.MakeString(WordCoords.ToHalfPts(linesLeft)))); // <w:position>
				}

				// Outline formatting is written only for runs that are stroked but not filled.
				if (inAnnotation.TextRun != null && inAnnotation.TextRun.IsOutline && !inAnnotation.TextRun.IsFill)
				{
					factory.NewElementWithAttributes(Document, runprop, factory.NewParam(am.bkj(1512802223)), factory.NewParam(am.bkj(1512803469), am.bkj(1512979699))); // <w:outline>
				}

				if (inAnnotation.TextRun != null && inAnnotation.TextRun.IsItalicFace)
				{
					factory.NewElementWithAttributes(Document, runprop, factory.NewParam(am.bkj(1512802239)), factory.NewParam(am.bkj(1512803469), am.bkj(1512976754))); //  <w:i>
					factory.NewElementWithAttributes(Document, runprop, factory.NewParam(am.bkj(1512802229)), factory.NewParam(am.bkj(1512803469), am.bkj(1512976754))); // <w:iCs>
				}
			}

			if (text != null)
			{
				text = FilterText(text, inAnnotation);

				// <w:t>
				XmlElement tElement = factory.NewElementWithValue(Document, run, factory.NewParam(am.bkj(1512803434)), factory.NewParam(am.bkj(1512803434), text));

				// Whitespace would otherwise be collapsed by XML readers, so any space, tab or
				// newline needs the preserve attribute.
				if (text.Length == 0 || text.IndexOfAny(new char[] { ' ', '\n', '\t' }) >= 0)
				{
					tElement.SetAttributeNode(factory.NewAttribute(Document, am.bkj(1513053802), am.bkj(1512802177), am.bkj(1512803440))); // xml:space="preserve"
				}
			}
			else if (addBreak)
			{
				factory.NewElement(Document, run, factory.NewParam(am.bkj(1512802284))); // <w:br/>
			}

			return run;
		}

		string FilterText(string text, LayoutAnnotation inPar)
		{
			// Convert bullet chars for certain fonts
			if (inPar.FontName == am.bkj(1512869944) || inPar.FontName.Contains(am.bkj(1512802172)))
			{
				// Replaces the bullet character with a middle dot when the run's font name matches
				// the given name or contains the given fragment.
				text = text.Replace('•', '·');
			}

			return text;
		}

		void ConstructPageSpacingPars(OpenXmlFactory factory, ref WordParagraphBase.PageContext inContext)
		{
			// Fixed paragraphs are positioned by their frame, so they need no fillers.
			if (Fixed) return;

			double prevPageMargin = Math.Max(0, DistanceToTopOfParFromPageTop);

			if (prevPageMargin > 0)
			{
				// Splits the gap above the first paragraph into fillers one LineHeight tall, with
				// the remainder added to the last. For example, a gap of 50 with LineHeight 20
				// gives fillers of 20 and 30. A gap no larger than LineHeight gives one filler
				// equal to the gap.
				int numPagesEmpty = prevPageMargin > LineHeight ? (int)(prevPageMargin / LineHeight) : 1;

				double height = prevPageMargin > LineHeight ? prevPageMargin % LineHeight : prevPageMargin - LineHeight;

				for (int i = 0; i < numPagesEmpty; ++i)
				{
					SerializeSpaceBeforePageAboveCurrentParagraph(factory, ref inContext, i == numPagesEmpty - 1 ? LineHeight + height : LineHeight);
				}

				// SerializeParData subtracts mSpaceAbove, so the fillers' height is not counted
				// twice. mLastParPr is reset so LastParPr again points at this paragraph's own
				// properties.
				mSpaceAbove = prevPageMargin;
				mLastParPr = null;
			}
		}

		void SerializeLastPageSpacingPars(OpenXmlFactory factory, ref WordParagraphBase.PageContext inContext)
		{
			// The last paragraph of a page has no following gap to fill, so no fillers are
			// written.
			if (Fixed || LastParagraphInPage())
			{
				return;
			}

			if (mSpaceBelow > 0)
			{
				// Same splitting as for the space above, applied to the gap that SerializeParData
				// moved into mSpaceBelow.
				int numPagesEmpty = mSpaceBelow > LineHeight ? (int)(mSpaceBelow / LineHeight) : 1;

				double height = mSpaceBelow > LineHeight ? mSpaceBelow % LineHeight : mSpaceBelow - LineHeight;

				for (int i = 0; i < numPagesEmpty; ++i)
				{
					SerializeSpaceBeforePageAboveCurrentParagraph(factory, ref inContext, i == numPagesEmpty - 1 ? LineHeight + height : LineHeight);
				}
			}
		}

		bool AllowsForColumnOverflow()
		{
			// True only for a flowing paragraph that is first in its page, sits past the first
			// column, and has not yet emitted its column breaks.
			return !Fixed && FirstParagraphInPage() && mLayoutPar.Column > 0 && !mColumnBroken;
		}

		void SerializeColumnChange(OpenXmlFactory factory, ref WordParagraphBase.PageContext inContext, XmlElement piContext)
		{
			// Keeps the column breaks to once per paragraph, even though both a filler and the
			// body may request them.
			if (mColumnBroken)
			{
				return;
			}

			// Column breaks are written into a property-only run added to the given paragraph.
			XmlElement run = OutputSimpleRun(factory, piContext, mAnnotation, null, 0, 0, false);

			// PageContext is shared by reference across the page's paragraphs, so only the breaks
			// still missing are added. For example, column 2 with a count of 0 adds two breaks.
			while (inContext.ColumnBreakCount < mLayoutPar.Column)
			{
				factory.NewElementWithAttributes(Document, run, factory.NewParam(am.bkj(1512802243)), factory.NewParam(am.bkj(1512802126), am.bkj(1512802139))); // <w:br> column
				++inContext.ColumnBreakCount;
			}

			mColumnBroken = true;
		}

		void SerializeParData(OpenXmlFactory factory, ref double topOffset)
		{
			factory.NewElementWithAttributes(Document, mParPr, factory.NewParam(am.bkj(1512800531)), factory.NewParam(am.bkj(1512803469), am.bkj(1512972553)));  // Suppress autospacing

			factory.NewElementWithAttributes(Document, mParPr, factory.NewParam(am.bkj(1512802023)), factory.NewParam(am.bkj(1512803469), am.bkj(1512972553))); // Suppress line grid snapping

			factory.NewElementWithAttributes(Document, mParPr, factory.NewParam(am.bkj(1512801995)), factory.NewParam(am.bkj(1512803469), am.bkj(1512972553)));

			XmlElement spacing = factory.NewElement(Document, mParPr, factory.NewParam(am.bkj(1512802002)));
			double height = Height;

			if (!Fixed)
			{
				// Gap from this paragraph's last line to the next paragraph's top, or to the
				// bottom margin for the last paragraph.
				double paraAbove = LastParagraphInPage() ? 0 : DistanceToBottomOfParFromNextParagraphOrBody();
				// Part of the top gap not already covered by filler paragraphs; a negative value
				// is taken from the gap below instead.
				double remainderFromFilledFixedLineHeightOfAbove = DistanceToTopOfParFromPageTop - mSpaceAbove;

				if (remainderFromFilledFixedLineHeightOfAbove < 0)
				{
					paraAbove += remainderFromFilledFixedLineHeightOfAbove;
					remainderFromFilledFixedLineHeightOfAbove = 0;
				}

				// An overlap with the next paragraph shrinks the paragraph height and records the
				// shift in topOffset. For example, height 40 with gap -10 gives offset -10 and
				// height 30; a gap of -50 gives offset -40 and height 0.
				if (paraAbove < 0)
				{
					topOffset += height + paraAbove >= 0 ? paraAbove : -height;

					height = Math.Max(0, height + paraAbove);
					paraAbove = 0;
				}

				// A gap taller than the paragraph itself is moved into mSpaceBelow, to be filled
				// by filler paragraphs after the body.
				if (paraAbove > height)
				{
					mSpaceBelow = paraAbove;

					paraAbove = 0;
				}

				spacing.SetAttributeNode(factory.NewAttribute(Document, am.bkj(1512801954), TextUtils.MakeString(WordCoords.ToTwipsU(remainderFromFilledFixedLineHeightOfAbove))));
				spacing.SetAttributeNode(factory.NewAttribute(Document, am.bkj(1512801981), TextUtils.MakeString(WordCoords.ToTwipsU(paraAbove))));
			}

			// The line height in twips is the average height per line, or 0 when there are no
			// lines.
			double lineHeight = mLines.Length == 0 ? 0 : height / mLines.Length;
			spacing.SetAttributeNode(factory.NewAttribute(Document, am.bkj(1512801935), TextUtils.MakeString(WordCoords.ToTwips(lineHeight))));
			spacing.SetAttributeNode(factory.NewAttribute(Document, am.bkj(1512801944), am.bkj(1512801897)));
		}

		void SerializeParFrame(OpenXmlFactory factory, XmlElement parPr, bool inFixed)
		{
			// A fixed paragraph gets only left alignment. A flowing paragraph also gets a tab at
			// its left offset from the column edge.
			if (inFixed)
			{
				SerializePositionWithinParent(factory, parPr, WebAlvetor.ABCpdf14.Exporters.LayoutParagraph.AlignmentType.AlignmentLeft);
			}
			else
			{
				XRect col = mExporter.WordPage.Columns[mLayoutPar.Column];

				double offsLeft = Left - col.Left;

				// <w:tabs>
				factory.NewElementWithAttributes(Document, parPr, factory.NewParam(am.bkj(1512802132)), factory.NewParam(am.bkj(1512800741), TextUtils.MakeString(WordCoords.ToTwips(offsLeft))));
				SerializePositionWithinParent(factory, parPr, WebAlvetor.ABCpdf14.Exporters.LayoutParagraph.AlignmentType.AlignmentLeft);
			}
		}

		void SerializePositionWithinParent(OpenXmlFactory factory, XmlElement parPr, WebAlvetor.ABCpdf14.Exporters.LayoutParagraph.AlignmentType inAlignment)
		{ // <w:jc>
			// The enum's default value writes no alignment element; each other case sets the value
			// attribute on a new element.
			if (inAlignment != default(WebAlvetor.ABCpdf14.Exporters.LayoutParagraph.AlignmentType))
			{
				XmlElement inAlignmentNode = factory.NewElement(Document, parPr, factory.NewParam(am.bkj(1512802080)));

				switch (inAlignment)
				{
					case WebAlvetor.ABCpdf14.Exporters.LayoutParagraph.AlignmentType.AlignmentLeft:
						{
							inAlignmentNode.SetAttributeNode(factory.NewAttribute(Document, am.bkj(1512803469), am.bkj(1512802296)));
							break;
						}
					case WebAlvetor.ABCpdf14.Exporters.LayoutParagraph.AlignmentType.AlignmentRight:
						{
							inAlignmentNode.SetAttributeNode(factory.NewAttribute(Document, am.bkj(1512803469), am.bkj(1512790361)));
							break;
						}
					case WebAlvetor.ABCpdf14.Exporters.LayoutParagraph.AlignmentType.AlignmentCentered:
						{
							inAlignmentNode.SetAttributeNode(factory.NewAttribute(Document, am.bkj(1512803469), am.bkj(1512802111)));
							break;
						}
					case WebAlvetor.ABCpdf14.Exporters.LayoutParagraph.AlignmentType.AlignmentJustified:
						{
							inAlignmentNode.SetAttributeNode(factory.NewAttribute(Document, am.bkj(1512803469), am.bkj(1512802056)));
							break;
						}
				}
			}
		}

		void SerializeBreakingLines(OpenXmlFactory factory)
		{
			// The paragraph mark gets run properties only when the first line has at least one
			// text run.
			if (mLines.Length == 0 || mLines[0].TextRuns == null || mLines[0].TextRuns.Length == 0)
			{
				return;
			}

			SerializeRunProperties(factory, mParPr, mAnnotation);
		}

		XmlElement SerializeRunParagraphMarkProperties(OpenXmlFactory factory, XmlElement par, LayoutAnnotation inAnnotation)
		{
			return SerializeRunProperties(factory, par, inAnnotation);
		}

		XmlElement SerializeRunProperties(OpenXmlFactory factory, XmlElement inRunOrParPr, LayoutAnnotation inAnnotation)
		{
			// With a null annotation, an empty properties element is returned.
			XmlElement runprop = factory.NewElement(Document, inRunOrParPr, factory.NewParam(am.bkj(1512804271)));

			if (inAnnotation == null)
			{
				return runprop; 
			}

			// The same font name is written to all three font attributes.
			factory.NewElementWithAttributes(Document, runprop, factory.NewParam(am.bkj(1512802055)), factory.NewParam(am.bkj(1512802070), inAnnotation.FontName), factory.NewParam(am.bkj(1512801504), inAnnotation.FontName), factory.NewParam(am.bkj(1512801522), inAnnotation.FontName));

			factory.NewElementWithAttributes(Document, runprop, factory.NewParam(am.bkj(1512801481)), factory.NewParam(am.bkj(1512803469), inAnnotation.Color)); // <w:color>

			// The size is written twice, in half points, under two element names.
			long fontSize = WordCoords.ToHalfPts(inAnnotation.FontSize);
			factory.NewElementWithAttributes(Document, runprop, factory.NewParam(am.bkj(1512803510)), factory.NewParam(am.bkj(1512803469), TextUtils.MakeString(fontSize)));
			factory.NewElementWithAttributes(Document, runprop, factory.NewParam(am.bkj(1512803481)), factory.NewParam(am.bkj(1512803469), TextUtils.MakeString(fontSize)));

			// Bold and italic are only written for substituted fonts; otherwise the embedded face
			// is taken to show the style already.
			if (inAnnotation.TextRun != null && inAnnotation.TextRun.Font.Bold && inAnnotation.TextRun.Font.IsSubstituted)
			{ // <w:b> & <w:bCs>
				factory.NewElementWithAttributes(Document, runprop, factory.NewParam(am.bkj(1512801499)), factory.NewParam(am.bkj(1512803469), am.bkj(1512976754)));
				factory.NewElementWithAttributes(Document, runprop, factory.NewParam(am.bkj(1512801489)), factory.NewParam(am.bkj(1512803469), am.bkj(1512976754)));
			}

			if (inAnnotation.TextRun != null && inAnnotation.TextRun.Font.Italic && inAnnotation.TextRun.Font.IsSubstituted)
			{ // <w:i> & <w:iCs>
				factory.NewElementWithAttributes(Document, runprop, factory.NewParam(am.bkj(1512802239)), factory.NewParam(am.bkj(1512803469), am.bkj(1512976754)));
				factory.NewElementWithAttributes(Document, runprop, factory.NewParam(am.bkj(1512802229)), factory.NewParam(am.bkj(1512803469), am.bkj(1512976754)));
			}

			return runprop;
		}

		public XmlElement ParPr
		{
			get
			{
				return mParPr;
			}
		}

		bool LastParagraphInPage()
		{
			return Next == null;
		}

		bool FirstParagraphInPage()
		{
			return Previous == null;
		}

		/// <summary>
		/// Gets the Y value of the top of the paragraph in points
		/// </summary>
		public double Top
		{
			get
			{
				// Uses the top of the first line only; a paragraph without lines reports 0.
				LayoutLineWrapper line = mLines.Length > 0 ? mLines[0] : null;

				return line != null ? line.Top : 0;
			}
		}

		/// <summary>
		/// Gets the Y value of the bottom of the paragraph in points
		/// </summary>
		public double Bottom
		{
			get
			{
				LayoutLineWrapper line = mLines.Length > 0 ? mLines[mLines.Length - 1] : null;

				// Includes mSpaceBelow, which is 0 until SerializeParData moves a large gap into
				// it.
				return line != null ? line.Bottom + mSpaceBelow : mSpaceBelow;
			}
		}

		/// <summary>
		/// Gets the X value of the left of the paragraph in points
		/// </summary>
		public double Left
		{
			get
			{
				double left = mExporter.WordPage.Width;

				// Starts at the page width and takes the smallest line Left. A line with no text
				// runs keeps Left at 0 and so pulls the result to 0.
				foreach (LayoutLineWrapper line in mLines)
				{
					if (left > line.Left) left = line.Left;
				}

				return left;
			}
		}

		/// <summary>
		/// Gets the X value of the right of the paragraph in points
		/// </summary>
		public double Right
		{
			get
			{
				double right = 0;

				foreach (LayoutLineWrapper line in mLines)
				{
					if (right < line.Right) right = line.Right;
				}

				return right;
			}
		}

		/// <summary>
		/// Gets the width of the paragraph in points
		/// </summary>
		public double Width
		{
			get
			{
				// Uses the same min/max folding as Left and Right in a single pass.
				double left = mExporter.WordPage.Width;
				double right = 0;

				foreach (LayoutLineWrapper line in mLines)
				{
					if (left > line.Left) left = line.Left;
					if (right < line.Right) right = line.Right;
				}

				return right - left;
			}
		}

		/// <summary>
		/// Gets the total height of the paragraph in points
		/// </summary>
		public double Height
		{
			get
			{
				if (mLines.Length == 0) return 0;

				// Measured from the first line's top to the last line's bottom, so the gaps
				// between lines are included.
				double height = mLines[mLines.Length - 1].Bottom - mLines[0].Top;

				return height;
			}
		}

		public int Column
		{
			get
			{
				return mLayoutPar.Column;
			}
		}

		double DistanceToTopOfParFromPageTop
		{
			get
			{
				// Only the first paragraph of a page measures its distance from the top margin;
				// every later one reports 0, so only the first gets filler paragraphs above it.
				if (Previous != null)
				{
					return 0;
				}

				return Top - mExporter.WordPage.MarginTop;
			}
		}

		double DistanceToBottomOfParFromNextParagraphOrBody()
		{
			// A paragraph with no lines measures from a bottom of 0.
			LayoutLineWrapper line = mLines.Length > 0 ? mLines[mLines.Length - 1] : null;

			double paby = line != null ? line.Bottom : 0;

			if (Next != null)
			{
				return Next.Top - paby;
			}

			return WordPage.Height - paby - mExporter.WordPage.MarginBottom;
		}

		public double LineHeight
		{
			get
			{
				if (mLines.Length == 0)
				{
					return 0;
				}

				// Average height per line, used as the height of each filler paragraph.
				return Height / mLines.Length;
			}
		}

		public bool Fixed
		{
			get
			{
				return mLayoutPar != null && mLayoutPar.Fixed;
			}
		}

		public XmlElement LastParPr
		{
			get
			{
				// Points at the most recent filler paragraph's properties when one exists after
				// serialization, otherwise at this paragraph's own properties.
				return mLastParPr != null ? mLastParPr : ParPr;
			}
		}

		public WordParagraph<ProxyFactoryT, PathT> Previous
		{
			get
			{
				return mPrevious;
			}
			set
			{
				mPrevious = value;
			}
		}

		public WordParagraph<ProxyFactoryT, PathT> Next
		{
			get
			{
				return mNext;
			}
			set
			{
				mNext = value;
			}
		}

		XmlDocument Document { get { return mExporter.Document; } }
		WordPage WordPage { get { return mExporter.WordPage; } }
		WordExporter<ProxyFactoryT, PathT> Exporter { get { return mExporter; } }
		XmlElement Body { get { return mExporter.Body; } }
	}
}
