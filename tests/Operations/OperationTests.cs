/*
 * Tests start operations from a Doc that has one current page, and also call the layout, rewriting
 * and parsing helpers directly with hand-built input. The rewriter tests skip parsing a real
 * content stream: they place a PageXmlData for page 1 whose XML lists each operator with its op,
 * id, offset and length attributes, then compare the callbacks the rewriter makes. The paragraph,
 * column and sort tests build TextLine objects with the Line helper. These tests check behaviour
 * by comparing exact numbers worked out from the inputs. The remaining tests each check one rule
 * with a small constructed input: CMap ranges, marked ranges, bidi conversion, blend modes, fonts
 * and clips.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.PdfValidation;
using WebAlvetor.ABCpdf14.Operations;
using Xunit;

namespace WebAlvetor.Tests
{
	/// <summary>
	/// The operations as a caller starts them from a Doc, and the managed rules they rest on: the
	/// events, the recolor parameters, content stream rewriting, paragraph assembly and the
	/// validation definitions.
	/// </summary>
	public class OperationTests
	{
		/// <summary>
		/// The page that AddPage adds is made the current page, so doc.Page gives it to the tests
		/// that wrap it in a PageXmlData.
		/// </summary>
		private static Doc NewDocWithPage()
		{
			Doc doc = new Doc();
			doc.Page = doc.AddPage();
			return doc;
		}

		[Fact]
		public void TextOperationSelectNeedsTheTextFirst()
		{
			using (Doc doc = NewDocWithPage())
			{
				// No text has been read into the operation yet, so selecting a range of it has to
				// fail.
				TextOperation op = new TextOperation(doc);
				Assert.ThrowsAny<Exception>(() => op.Select(0, 1));
			}
		}

		[Fact]
		public void ImageOperationFindsNoImagesOnAnEmptyPage()
		{
			using (Doc doc = NewDocWithPage())
			{
				ImageOperation op = new ImageOperation(doc);
				// Loads the page's contents before asking for images; the page is new and draws
				// nothing, so the list is empty.
				op.PageContents.AddPages();
				Assert.Empty(op.GetImageProperties());
			}
		}

		[Fact]
		public void ReduceSizeTakesOnlyCompressionsThatSuitTheImageKind()
		{
			using (Doc doc = NewDocWithPage())
			{
				ReduceSizeOperation colour = new ReduceSizeOperation(doc);
				// CCITT is a bilevel compression, so it is refused as the compression for colour
				// images when Compact runs.
				colour.ColorImageCompression = WebAlvetor.ABCpdf14.Objects.CompressionType.Ccitt;
				Assert.ThrowsAny<Exception>(() => colour.Compact(true));

				ReduceSizeOperation mono = new ReduceSizeOperation(doc);
				// In the same way, JPEG is refused for monochrome images.
				mono.MonochromeImageCompression = WebAlvetor.ABCpdf14.Objects.CompressionType.Jpeg;
				Assert.ThrowsAny<Exception>(() => mono.Compact(true));
			}
		}

		[Fact(Skip = "cannot pass here: PdfAConformer reads the engine's conformity-flag table (NValidation.GetConformityFlags), which the native stand-in does not hold (it fills no flags), so the conformer refuses")]
		public void ConformityTakesPdfAParts1And2AndSavesTheDocument()
		{
			using (Doc doc = NewDocWithPage())
			{
				PdfConformityOperation op = new PdfConformityOperation();
				op.Conformance = PdfConformance.PdfA3b;
				// PDF/A-3b is expected to be refused while PDF/A-2b is accepted, and the saved
				// bytes must begin with the PDF header.
				Assert.ThrowsAny<Exception>(() => op.GetData(doc));
				op.Conformance = PdfConformance.PdfA2b;
				byte[] data = op.GetData(doc);
				Assert.Equal("%PDF", System.Text.Encoding.ASCII.GetString(data, 0, 4));
			}
		}

		[Fact]
		public void ProcessingObjectHandlersRunAndTheirFaultsStayInside()
		{
			using (Doc doc = NewDocWithPage())
			{
				ReduceSizeOperation op = new ReduceSizeOperation(doc);
				int calls = 0;
				// The first handler sets Cancel, and the second handler throws after it has
				// counted its call.
				op.ProcessingObject += (sender, e) => { calls++; e.Cancel = true; };
				op.ProcessingObject += (sender, e) => { calls++; throw new InvalidOperationException(); };
				ProcessingObjectEventArgs args = new ProcessingObjectEventArgs(null, new ProcessingInfo(ProcessingSourceType.Image));
				// Both handlers run: calls reaches 2 although the second one throws. The exception
				// does not leave OnProcessingObject, and the Cancel set by the first handler
				// survives.
				op.OnProcessingObject(args);
				Assert.Equal(2, calls);
				Assert.True(args.Cancel);
			}
		}

		[Fact]
		public void RecolorParametersKeepTheirFieldOrder()
		{
			// CombinePreserveK(0x3, true) gives 0x103 (259), so the true flag adds bit 0x100. The
			// expected string fixes which '|'-separated slot each argument lands in.
			string parameters = RecolorOperation.EncodeParameters(null, "rgb.icc", "cmyk.icc", "out.icc", 1, RecolorOperation.CombinePreserveK(0x3, true), "cb", 0, 2, true, false);
			Assert.Equal("cb|64|2|1||" + "|rgb.icc|cmyk.icc|out.icc|1|" + (0x103).ToString(), parameters);
			// Passing false clears bit 0x100 again, so 0x103 comes back as 0x3.
			Assert.Equal(0x3, RecolorOperation.CombinePreserveK(0x103, false));
		}

		/// <summary>
		/// Records every callback as text so a test can compare their exact order: "old&gt;new" for
		/// each stream change, and "command@indent:id/offset/length" for each rewrite.
		/// </summary>
		private sealed class RecordingRewriter : ContentRewriter
		{
			public readonly List<string> Calls = new List<string>();

			public RecordingRewriter(PageContents contents, HashSet<string> skip) : base(contents, skip) { }

			public override void StreamChanging(int oldID, int newID)
			{
				Calls.Add(oldID + ">" + newID);
			}

			public override void Rewrite(Doc doc, string command, string op, string id, string offset, string length)
			{
				// IndentLevel is read at the moment of the call, so the record shows the indent
				// that the command was handed over at.
				Calls.Add(command + "@" + IndentLevel + ":" + id + "/" + offset + "/" + length);
			}
		}

		[Fact]
		public void ContentRewriterIndentsSkipsAndFollowsStreams()
		{
			using (Doc doc = NewDocWithPage())
			{
				PageContents contents = new PageContents(doc);
				contents.AddPages(1);
				// The XML holds q, cm, BT and Q in stream 5, then ET in stream 6, then a last
				// entry for stream 6 that has no op.
				contents.PageXml[1] = new PageContents.PageXmlData(doc.Page, new CompressibleString(
					"<ContentData><a op=\"q\" id=\"5\" offset=\"0\" length=\"1\"/><a op=\"1 0 0 1 0 0 cm\" id=\"5\" offset=\"2\" length=\"14\"/>" +
					"<a op=\"BT\" id=\"5\" offset=\"17\" length=\"2\"/><a op=\"Q\" id=\"5\" offset=\"20\" length=\"1\"/><a op=\"ET\" id=\"6\" offset=\"0\" length=\"2\"/><a id=\"6\"/></ContentData>"));
				// Commands in the skip set are never passed to Rewrite, so the cm entry produces
				// no record.
				RecordingRewriter rewriter = new RecordingRewriter(contents, new HashSet<string> { "cm" });
				rewriter.IndentRightCommands = new HashSet<string> { "q" };
				rewriter.IndentLeftCommands = new HashSet<string> { "Q" };
				rewriter.Rewrite();
				// Traced: the move into stream 5 gives 0>5. q is reported at indent 0 and then
				// raises the indent, so BT comes at 1. Q lowers the indent before it is reported,
				// giving Q@0. ET brings 5>6, the entry without an op adds nothing, and the end
				// gives 6>0.
				Assert.Equal(new[] { "0>5", "q@0:5/0/1", "BT@1:5/17/2", "Q@0:5/20/1", "5>6", "ET@0:6/0/2", "6>0" }, rewriter.Calls);
			}
		}

		/// <summary>
		/// Every line is 12 units high, so its top is bottom + 12. For example, a line with bottom
		/// 700 has its top at 712.
		/// </summary>
		private static TextLine Line(int number, double bottom, double left, double right, string text)
		{
			TextLine line = new TextLine(number, 1, 1, 0, null, XRect.FromSides(left, bottom, right, bottom + 12), text);
			return line;
		}

		[Fact]
		public void ParagraphsTakeLinesAtTheSpacingTheyStartWith()
		{
			TextParagraph para = new TextParagraph(Line(1, 700, 72, 500, "one"));
			// The first adopted line sets LineSpacing to the drop between the two bottoms: 700 −
			// 686 = 14.
			Assert.True(para.Adopt(Line(2, 686, 72, 480, "two"), null, 0.05));
			Assert.Equal(14, para.LineSpacing, 6);
			Assert.True(para.Adopt(Line(3, 672, 72, 490, "three"), null, 0.05));
			// A gap of twice the spacing starts a new paragraph.
			Assert.False(para.Adopt(Line(4, 644, 72, 490, "four"), null, 0.05));
			// The refused line leaves the paragraph as it was, with its three lines.
			Assert.Equal(3, para.Lines.Count);
		}

		[Fact]
		public void ParagraphsRefuseListItemsOtherFontsAndLinesCloserToTheNext()
		{
			TextLine item = Line(2, 686, 72, 480, "two");
			// A line that carries a list item prefix is refused even when its spacing would fit.
			item.ListItemPrefix = "-";
			Assert.False(new TextParagraph(Line(1, 700, 72, 500, "one")).Adopt(item, null, 0.05));

			TextLine other = Line(2, 686, 72, 480, "two");
			// A line whose FontFamily differs from the paragraph's is refused.
			other.FontFamily = "Times";
			Assert.False(new TextParagraph(Line(1, 700, 72, 500, "one")).Adopt(other, null, 0.05));

			// The candidate sits 30 below the paragraph but only 14 above the line after it.
			Assert.False(new TextParagraph(Line(1, 700, 72, 500, "one")).Adopt(Line(2, 670, 72, 480, "two"), Line(3, 656, 72, 480, "three"), 0.05));
		}

		[Fact]
		public void ColumnsAdoptOnlyBlocksAlignedWithThemAndKeepTheirAlignmentsOnRefusal()
		{
			TextBlock column = new TextBlock(true);
			Assert.True(column.Adopt(TextBlock.FromPara(new TextParagraph(Line(1, 700, 72, 500, "one"))), null));
			// The second paragraph shares the left edge 72 with the column, so it is adopted, and
			// the column stays left-aligned.
			Assert.True(column.Adopt(TextBlock.FromPara(new TextParagraph(Line(2, 680, 72, 300, "two"))), null));
			// Neither edge nor the middle lines up with the column.
			Assert.False(column.Adopt(TextBlock.FromPara(new TextParagraph(Line(3, 660, 200, 400, "three"))), null));
			Assert.Equal(2, column.Kids.Count);
			// The refused block leaves the alignment flags as they were: only left alignment
			// holds, because the right edges 500 and 300 differ.
			Assert.True(column.HorizontalAlignmentLeft);
			Assert.False(column.HorizontalAlignmentRight || column.HorizontalAlignmentCenter);
			// The column's rectangle is still the union of its two kids (72 to 500). It has not
			// grown to take in the refused block's 200 to 400.
			Assert.Equal(72, column.Rect.Left);
			Assert.Equal(500, column.Rect.Right);
		}

		[Fact]
		public void StringOrStreamAlternativesDropTheVersionFlags()
		{
			// The variant keeps all three flags it was given. Each of its two alternatives keeps
			// only Required, and MatchCreated and Obsolete are dropped.
			VariantItemDef def = VariantItemDef.NewStringOrVerStream(ObjectDef.PdfSpecDef, ItemFlags.Required | ItemFlags.MatchCreated | ItemFlags.Obsolete);
			Assert.Equal(ItemFlags.Required | ItemFlags.MatchCreated | ItemFlags.Obsolete, def.Flags);
			Assert.Equal(2, def.Defs.Length);
			foreach (ItemDef alternative in def.Defs)
				Assert.Equal(ItemFlags.Required, alternative.Flags);
		}

		[Fact]
		public void LineCssWritesAFractionalFontSizeWithADotUnderACommaCulture()
		{
			TextLine line = Line(1, 700, 72, 500, "one");
			// A fractional size is needed so that a decimal separator appears in the output at
			// all.
			line.FontSize = 10.5;
			TextParagraph para = new TextParagraph(line);
			System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
			try
			{
				// de-DE formats 10.5 as "10,5", so this fails unless GetLineCSS formats the number
				// without regard to the current culture.
				System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
				Assert.StartsWith("font-size: 10.5pt;", para.GetLineCSS());
			}
			finally
			{
				// Restores the thread's culture so that tests run after this one are not affected.
				System.Globalization.CultureInfo.CurrentCulture = culture;
			}
		}

		[Fact]
		public void TaggingClosesTheTextContextAPageOpenedBeforeAFormXObject()
		{
			using (Doc doc = NewDocWithPage())
			{
				PageContents contents = new PageContents(doc);
				contents.AddPages(1);
				// Stream 5 (the page) opens BT, and stream 6 (a form XObject) opens its own BT and
				// draws "(b) Tj". Control then returns to stream 5 for "(a) Tj".
				contents.PageXml[1] = new PageContents.PageXmlData(doc.Page, new CompressibleString(
					"<ContentData><a op=\"BT\" id=\"5\" offset=\"0\" length=\"2\"/><a op=\"BT\" id=\"6\" offset=\"0\" length=\"2\"/>" +
					"<a op=\"(b) Tj\" id=\"6\" offset=\"3\" length=\"6\"/><a op=\"(a) Tj\" id=\"5\" offset=\"3\" length=\"6\"/></ContentData>"));
				TaggingContentRewriter rewriter = new TaggingContentRewriter(contents, new HashSet<string>());
				rewriter.Partials = new Dictionary<StreamRef, List<TaggedTextItem>>();
				rewriter.StreamIDToPageOrXObjectID = new Dictionary<int, int>();
				rewriter.Rewrite();
				// StringBuilders is keyed by stream ID, so index 5 holds the rewritten page
				// stream.
				string page = rewriter.StringBuilders[5].ToString();
				// The page's BT opened one text context, and its Tj, after the form XObject, closes it.
				Assert.Single(page.Split("%===<text context>===")[1..]);
				Assert.Single(page.Split("EMC")[1..]);
			}
		}

		[Fact]
		public void AColumnSortedTopToBottomPutsTheHigherBlockFirst()
		{
			TextBlock column = new TextBlock(true);
			Assert.True(column.Adopt(TextBlock.FromPara(new TextParagraph(Line(1, 700, 72, 500, "one"))), null));
			Assert.True(column.Adopt(TextBlock.FromPara(new TextParagraph(Line(2, 680, 72, 500, "two"))), null));
			// After sorting, the block with the higher top comes first. Its top is 700 + 12 = 712,
			// ahead of 680 + 12 = 692.
			column.Sort(true, true);
			Assert.Equal(712, column.Kids[0].Rect.Top);
			Assert.Equal(692, column.Kids[1].Rect.Top);
		}

		[Fact]
		public void AFragmentDrawnQuarterTurnedHasARotationOf90()
		{
			TextFragment fragment = new TextFragment();
			// In the matrix "0 1 -1 0 0 0", a = 0 and b = 1, so the text's x axis points straight
			// up. atan2(1, 0) gives a 90 degree rotation.
			fragment.DrawTextOperator.Trm = "0 1 -1 0 0 0";
			Assert.Equal(90, fragment.Rotation);
		}

		[Fact]
		public void ContentRewriterGoesOnToAnOperatorWithoutAStream()
		{
			using (Doc doc = NewDocWithPage())
			{
				PageContents contents = new PageContents(doc);
				contents.AddPages(1);
				contents.PageXml[1] = new PageContents.PageXmlData(doc.Page, new CompressibleString(
					"<ContentData><a op=\"q\" id=\"5\" offset=\"0\" length=\"1\"/><a op=\"Q\"/></ContentData>"));
				// A null skip set is accepted. With no indent commands set, the indent stays at 0
				// throughout.
				RecordingRewriter rewriter = new RecordingRewriter(contents, null);
				rewriter.Rewrite();
				// The Q entry has no id, so it counts as stream 0. This gives the 5>0 change and
				// empty id, offset and length fields. The end of the content still reports 0>0.
				Assert.Equal(new[] { "0>5", "q@0:5/0/1", "5>0", "Q@0://", "0>0" }, rewriter.Calls);
			}
		}

		[Fact]
		public void AClipWhosePathIsNotBuiltYetHidesNothing()
		{
			// No SVG-to-PDF transform is set yet, so the clip has no drawing path.
			ClipState clip = new ClipState(null) { ClipPath = new ClipPath() { Path = "M0 0L10 0L10 10Z" } };
			// Without a drawing path the clip cannot exclude a point, so IsVisible returns true.
			Assert.True(clip.IsVisible(new WebAlvetor.ABCpdf14.Internal.Drawing.PointV(5, 5)));
		}

		[Fact]
		public void ContentWithAnOrdinaryInlineImageNeedsDeInline()
		{
			// The content holds an inline image between BI, ID and EI, so it must be reported as
			// needing its image moved out of line.
			byte[] content = System.Text.Encoding.ASCII.GetBytes("q 10 0 0 10 0 0 cm BI /W 1 /H 1 /BPC 8 /CS /G ID x EI Q");
			Assert.True(PageContentUtilities.DataNeedsDeInline(content));
		}

		[Fact]
		public void BidiKeepsBothHalvesOfACharacterOutsideTheBasicPlane()
		{
			Bidi bidi = new Bidi(Bidi.ConversionType.GlyphsToChars, Bidi.Direction.LeftToRight);
			// U+1F600 takes two UTF-16 code units (a surrogate pair). The conversion must keep
			// them together and in order, or the string changes.
			Assert.Equal("a\U0001F600b", bidi.Convert("a\U0001F600b"));
		}

		[Fact]
		public void AGraphicsStateReadsABlendModeHeldInAnotherObject()
		{
			using (Doc doc = NewDocWithPage())
			{
				WebAlvetor.ABCpdf14.Objects.IndirectObject mode = new WebAlvetor.ABCpdf14.Objects.IndirectObject();
				mode.Atom = new WebAlvetor.ABCpdf14.Atoms.NameAtom("Multiply");
				doc.ObjectSoup.Add(mode);
				WebAlvetor.ABCpdf14.Objects.IndirectObject gs = new WebAlvetor.ABCpdf14.Objects.IndirectObject();
				// The /BM entry is an indirect reference ("N 0 R") to the separate object that
				// holds the name /Multiply, and ExtGState has to follow it.
				gs.Atom = WebAlvetor.ABCpdf14.Atoms.Atom.FromString("<</Type/ExtGState/BM " + mode.ID + " 0 R>>");
				doc.ObjectSoup.Add(gs);
				ExtGState state = new ExtGState(gs, gs.Atom, null);
				// BlendMode is compared as an array, with the resolved name as its one entry.
				Assert.Equal(new[] { BlendMode.Multiply }, state.BlendMode);
			}
		}

		[Fact]
		public void APartOfATextOperatorHasAPointForEachOfItsCharacters()
		{
			// Under the identity Trm, each width of 500 per 1000 advances 0.5 units, so "abcd"
			// puts its characters at x = 0, 0.5, 1.0 and 1.5.
			DrawTextOperator op = new DrawTextOperator { RawText = "abcd", widths1000 = "500,500,500,500", Trm = "1 0 0 1 0 0" };
			// Takes the two characters from index 2 ("cd"). Their centres are 1.0 + 0.25 = 1.25
			// and 1.5 + 0.25 = 1.75.
			TextFragment fragment = new TextFragment(op, 2, 2);
			WebAlvetor.ABCpdf14.Internal.Drawing.PointV[] points = fragment.GetCharacterCenterPoints();
			Assert.Equal(new[] { 1.25, 1.75 }, Array.ConvertAll(points, p => p.X));
			Assert.Equal(8, fragment.GetCharacterCenterAreas(0.25, 0.75, 0, 1).Length);
		}

		[Fact]
		public void AnEmbeddedCMapWithASingleDigitRangeIsReadAsOneByteCodes()
		{
			// The text of an embedded CMap stream, given to the parser as CMap.Create gives it (the
			// stand-in engine hands back no stream data).
			CMap cmap = (CMap)Activator.CreateInstance(typeof(CMap), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null,
				new object[] { string.Empty, "1 begincodespacerange\n<0> <F>\nendcodespacerange\n", null }, null);

			// "<0> <F>" has one hex digit in each bound. The parse gives one group holding one
			// range, read as one-byte codes that end at 0xF.
			CMap.ByteRange range = Assert.Single(Assert.Single(cmap.ByteRanges));
			Assert.Equal(0xF, range.Last);
			Assert.Equal(1, range.Bytes);
		}

		[Fact]
		public void ACodeInsideACidRangeMapsToItsOffsetFromTheRangeStart()
		{
			CMap cmap = (CMap)Activator.CreateInstance(typeof(CMap), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null,
				new object[] { string.Empty, "1 begincodespacerange\n<00> <FF>\nendcodespacerange\n1 begincidrange\n<20> <7E> 1\nendcidrange\n", null }, null);

			// The CID range <20> <7E> starts at CID 1, so code 0x41 maps to 1 + (0x41 − 0x20) = 1
			// + 33 = 34.
			Assert.Equal(34, cmap.MapToCID(0x41, 1));
		}

		[Fact]
		public void TwoGroupsSplittingOneTextSpanDoNotBothTakeTheWholeOperator()
		{
			DrawTextOperator first = new DrawTextOperator { RawText = "ab", TextSpanIndex = 0 };
			DrawTextOperator second = new DrawTextOperator { RawText = "cd", TextSpanIndex = 1 };
			// Both operators share one TextSpan list, and TextSpanIndex gives each one's place in
			// that span.
			first.TextSpan = second.TextSpan = new List<DrawTextOperator> { first, second };
			PartialDrawTextOperator firstGroup = new PartialDrawTextOperator(null);
			firstGroup.Fragments.Add(new TextFragment(first));
			PartialDrawTextOperator secondGroup = new PartialDrawTextOperator(null);
			secondGroup.Fragments.Add(new TextFragment(second));

			// The inUse set is shared by both FinishCreate calls. It lets the second group see
			// that the first has already claimed the span.
			HashSet<DrawTextOperator> inUse = new HashSet<DrawTextOperator>();
			firstGroup.FinishCreate(inUse);
			secondGroup.FinishCreate(inUse);

			// The group that finishes first takes the whole operator, and the second group is left
			// as a partial operator.
			Assert.False(firstGroup.IsPartialOperator);
			Assert.True(secondGroup.IsPartialOperator);
		}

		[Fact]
		public void AMarkedRangeThatSortsBeforeANestedOneStillEnclosesALaterPosition()
		{
			Ranges marked = new Ranges();
			marked.Add(new WebAlvetor.ABCpdf14.Internal.Range(10, 20));
			marked.Add(new WebAlvetor.ABCpdf14.Internal.Range(12, 14));

			// Position 15 lies past the nested range's end at 14, so the lookup must go back to
			// the outer range 10–20, which encloses it.
			Assert.Equal(new WebAlvetor.ABCpdf14.Internal.Range(10, 20), marked.Find(new WebAlvetor.ABCpdf14.Internal.Range(15, 15)));
			// The start position 10 of a range counts as inside that range.
			Assert.True(marked.Contains(new WebAlvetor.ABCpdf14.Internal.Range(10, 10)));
		}

		[Fact]
		public void ARestoreWithoutASaveKeepsTheBaseGraphicsState()
		{
			ContentStreamScanner scanner = new ContentStreamScanner();
			WebAlvetor.ABCpdf14.Atoms.ArrayAtom contents = new WebAlvetor.ABCpdf14.Atoms.ArrayAtom();
			// A Q with nothing saved comes before any q. The scanner must keep its base state
			// rather than lose it.
			scanner.ProcessItem(null, contents, "Q", 0);
			scanner.ProcessItem(null, contents, "q", 0);
			Assert.NotNull(scanner.State);
		}

		[Fact]
		public void BlocksSortedRightToLeftKeepTheirRowsTopToBottom()
		{
			List<TextBlock> blocks = new List<TextBlock> {
				TextBlock.FromPara(new TextParagraph(Line(1, 680, 300, 500, "low right"))),
				TextBlock.FromPara(new TextParagraph(Line(2, 700, 72, 200, "high left"))),
				TextBlock.FromPara(new TextParagraph(Line(3, 680, 72, 200, "low left"))),
				TextBlock.FromPara(new TextParagraph(Line(4, 700, 300, 500, "high right"))),
			};
			// Rows go top to bottom (712, then 692). Within each row the right-to-left flag puts
			// the block at left 300 before the block at left 72.
			TextBlock.SortTopToBottomLeftToRight(blocks, 1, true);
			Assert.Equal(new[] { 712.0, 712.0, 692.0, 692.0 }, blocks.ConvertAll(b => b.Rect.Top));
			Assert.Equal(new[] { 300.0, 72.0, 300.0, 72.0 }, blocks.ConvertAll(b => b.Rect.Left));
		}

		[Fact]
		public void ASimpleFontFindsAndUnembedsTheFileInItsDescriptor()
		{
			using (Doc doc = NewDocWithPage())
			{
				int file = doc.AddObject("<</Length 4>>stream\nabcd\nendstream");
				int descriptor = doc.AddObject("<</Type/FontDescriptor>>");
				int font = doc.AddObject("<</Type/Font/Subtype/TrueType/BaseFont/Example>>");
				// The font reaches its descriptor, and from there its file, through FontFile2, the
				// PDF key for an embedded TrueType program.
				doc.SetInfo(font, "FontDescriptorID", descriptor);
				doc.SetInfo(font, "Encoding", "WinAnsiEncoding");
				doc.SetInfo(descriptor, "FontFile2", file);
				WebAlvetor.ABCpdf14.Objects.FontObject fontObject = (WebAlvetor.ABCpdf14.Objects.FontObject)doc.ObjectSoup[font];
				Assert.NotNull(fontObject.EmbeddedFont);
				// UnembedFont removes the link to the file, so EmbeddedFont reads back as null
				// afterwards.
				fontObject.UnembedFont();
				Assert.Null(fontObject.EmbeddedFont);
			}
		}

		[Fact]
		public void TextInAGroupWithoutAClipPathIsRead()
		{
			using (Doc doc = NewDocWithPage())
			{
				TextOperation op = new TextOperation(doc);
				op.PageContents.AddPages(1);
				op.PageContents.PageXml[1] = new PageContents.PageXmlData(doc.Page, new CompressibleString(
					"<svg transform=\"1 0 0 1 0 0\"><g><ToUnicode trm=\"10 0 0 10 72 700\" widths1000=\"500,500\">ab</ToUnicode></g></svg>"));
				op.ShowClippedText = false;
				Assert.Contains("ab", op.GetText());
			}
		}
	}
}
