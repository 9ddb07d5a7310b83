/*
 * Runs each document operation on small documents of blank pages built by NewDoc and checks what
 * it gives for pages with no content, such as empty text, one entry per page, or an exception when
 * a setting is missing. A recording IExporter checks the order in which the exporter save path
 * calls it, including when StartDoc fails. Each test builds and disposes its own Doc, so tests
 * share no state, and the file-reading test deletes its temporary PDF in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Exporters;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;
using Xunit;
using ColorSpace = WebAlvetor.ABCpdf14.Objects.ColorSpace;
using TextObject = WebAlvetor.ABCpdf14.Exporters.TextObject;

namespace WebAlvetor.Tests
{
	/// <summary>
	/// Each operation started from a Doc as a caller starts it, run through the native stand-in,
	/// which keeps the document's pages and page tree but lays out, renders and parses nothing.
	/// </summary>
	public class OperationJobTests
	{
		/// <summary>
		/// Builds a Doc with the given number of pages, making each new page the current one; with
		/// 0 the document has no pages.
		/// </summary>
		private static Doc NewDoc(int pages)
		{
			Doc doc = new Doc();
			for (int i = 0; i < pages; i++)
				doc.Page = doc.AddPage();
			return doc;
		}

		[Fact]
		public void TextOfBlankPagesIsEmptyInEitherReadingDirection()
		{
			using (Doc doc = NewDoc(2))
			{
				TextOperation op = new TextOperation(doc);
				// GetText and Select work only on pages added to PageContents beforehand.
				op.PageContents.AddPages();
				Assert.Equal("", op.GetText());
				Assert.Empty(op.Select(0, 1));
				TextOperation rightToLeft = new TextOperation(doc) { Direction = XTextStyle.DirectionType.RightToLeft };
				rightToLeft.PageContents.AddPages();
				Assert.Equal("", rightToLeft.GetText());
			}
		}

		[Fact]
		public void ReduceSizeOfTheWholeDocumentTakesInEveryPage()
		{
			using (Doc doc = NewDoc(2))
			{
				ReduceSizeOperation op = new ReduceSizeOperation(doc);
				op.Compact(true);
				// Compact(true) fills PageXml with one entry per page, keyed by page number from
				// 1, with no AddPages call beforehand.
				Assert.Equal(new[] { 1, 2 }, op.PageContents.PageXml.Keys);
			}
		}

		[Fact]
		public void RecolorNeedsADestinationSpaceAndAddsItToTheDocument()
		{
			using (Doc doc = NewDoc(2))
			{
				RecolorOperation op = new RecolorOperation();
				Assert.ThrowsAny<Exception>(() => op.Recolor(doc));
				ColorSpace gray = new ColorSpace(null, ColorSpaceType.DeviceGray);
				op.DestinationColorSpace = gray;
				op.Recolor(doc);
				// Recolor gives the space, which was made with no document, an object ID in doc
				// and stores it in the object soup under that ID.
				Assert.NotEqual(0, gray.ID);
				Assert.Equal(gray, doc.ObjectSoup[gray.ID]);
			}
		}

		[Fact]
		public void AnOperationRunsOnADocumentReadFromAFile()
		{
			string path = Path.Combine(Path.GetTempPath(), "read-op-" + Guid.NewGuid().ToString("N") + ".pdf");
			try
			{
				using (Doc saved = NewDoc(2))
					saved.Save(path);
				using (Doc doc = new Doc())
				{
					doc.Read(path);
					Pages tree = doc.ObjectSoup.Catalog.Pages;
					Assert.Equal(2, tree.Count);
					// Page 2, read back from the file, points by ID to the same Pages node, so the
					// tree's parent links survive a save and a read.
					Assert.Equal(tree.ID, tree.GetPage(2).Parent.ID);

					FlattenTransparencyOperation op = new FlattenTransparencyOperation();
					op.Flatten(doc);
					// Similarity holds one entry per flattened page, so the two pages read from
					// the file give two entries.
					Assert.Equal(2, op.Similarity.Count);
				}
			}
			finally
			{
				File.Delete(path);
			}
		}

		[Fact]
		public void FlattenTransparencyMeasuresEveryPageOfTheTree()
		{
			using (Doc doc = NewDoc(3))
			{
				FlattenTransparencyOperation op = new FlattenTransparencyOperation();
				op.Flatten(doc);
				Assert.Equal(3, op.Similarity.Count);
			}
		}

		[Fact]
		public void VectorizeTextWalksThePageTree()
		{
			using (Doc doc = NewDoc(2))
			{
				new VectorizeTextOperation().Vectorize(doc);
				// After vectorizing, both pages are still reachable through GetPageArrayAll, so
				// the page tree is intact.
				Assert.Equal(2, doc.ObjectSoup.Catalog.Pages.GetPageArrayAll().Length);
			}
		}

		[Fact]
		public void RenderOperationRendersTheCurrentPageAgainAndAgain()
		{
			using (Doc doc = NewDoc(1))
			using (RenderOperation op = new RenderOperation(doc))
			{
				Assert.NotNull(op.GetData("page.png"));
				Assert.NotNull(op.GetData("page.png"));
			}
		}

		[Fact]
		public void DrawPagesDrawsTheSourcePageWithoutTagsUnlessAsked()
		{
			using (Doc source = NewDoc(1))
			using (Doc destination = NewDoc(1))
			using (DrawPagesOperation op = new DrawPagesOperation(source, destination))
			{
				// DrawPage returns a nonzero value for the drawn source page, and RootTag stays
				// null because no tagging was asked for.
				Assert.NotEqual(0, op.DrawPage());
				Assert.Null(op.RootTag);
			}
		}

		[Fact]
		public void MakeAccessibleWritesTheStructureTreeAndMarksTheDocument()
		{
			using (Doc doc = NewDoc(1))
			{
				AccessibilityOperation op = new AccessibilityOperation(doc);
				op.PageContents.AddPages();
				op.MakeAccessible();
				// The catalog's StructTreeRoot entry is parsed as the object ID of the structure
				// tree that MakeAccessible wrote.
				int tree = int.Parse(doc.GetInfo(doc.Root, "StructTreeRoot"));
				Assert.NotEqual(0, tree);
				// For this blank page ParentTreeNextKey comes out as 0, and Lang is set to en-US.
				Assert.Equal("0", doc.GetInfo(tree, "ParentTreeNextKey"));
				Assert.Equal("en-US", doc.GetInfo(doc.Root, "Lang"));
			}
		}

		[Fact]
		public void SemanticAnalysisNeedsUniqueStreamsWithoutAnnotations()
		{
			using (Doc doc = NewDoc(1))
			{
				SemanticAnalysisOperation op = new SemanticAnalysisOperation(doc);
				op.PageContents.AddPages();
				op.AnalyseContent();
				Assert.Empty(op.Paragraphs);
				SemanticAnalysisOperation annotated = new SemanticAnalysisOperation(doc);
				// With IncludeAnnotations turned on, AnalyseContent fails even though no pages
				// were added.
				annotated.PageContents.IncludeAnnotations = true;
				Assert.ThrowsAny<Exception>(() => annotated.AnalyseContent());
			}
		}

		[Fact]
		public void EffectsAreOnlyThoseTheEngineNames()
		{
			// Names lists the effects the engine offers, and the constructor refuses any name
			// outside that list.
			Assert.DoesNotContain("Blur", EffectOperation.Names);
			Assert.ThrowsAny<Exception>(() => new EffectOperation("Blur"));
		}

		[Fact]
		public void OcrSendsEachPageOnceAndReportsTheServiceRefusal()
		{
			using (Doc doc = NewDoc(2))
			{
				int calls = 0;
				CloudVisionOperation op = new CloudVisionOperation(doc) { RetryCount = 1 };
				// The delegate counts every page image sent before it passes the image on to
				// Annotate.
				op.CloudVisionTask = image => { calls++; return WebAlvetor.Stubs.Cloud.CloudVisionStandIn.Annotate(image); };
				op.AddPages();
				// Page 2 is added again after AddPages, yet ProgressMax stays at 2, so each page
				// is queued only once.
				op.AddPage(2);
				op.StartOcr();
				Assert.Equal(2, op.ProgressMax);
				// The stand-in engine renders no pixels, so the service refuses each page image.
				Assert.ThrowsAny<Exception>(() => op.WaitAll());
				// There are at least two calls because each page reaches the service; a retry can
				// add more.
				Assert.True(calls >= 2);
			}
		}

		/// <summary>
		/// Records the calls that open and close a document and a page, so the test can check their
		/// order; FailOnStart makes StartDoc throw an IOException whose message is full.
		/// </summary>
		private sealed class RecordingExporter : IExporter
		{
			public readonly List<string> Calls = new List<string>();
			public bool FailOnStart;
			public ExporterFlags RenderingFlags => ExporterFlags.RequiresPageLayout;
			public void StartDoc(Doc doc, Stream stream) { Calls.Add("StartDoc"); if (FailOnStart) throw new IOException("full"); }
			public void StartPage(PageInfo page) { Calls.Add("StartPage"); }
			public void EndPage(PageLayout layout) { Calls.Add("EndPage"); }
			public void EndDoc() { Calls.Add("EndDoc"); }
			public bool AddText(TextObject text) { return true; }
			public void AddPath(PathObject path) { }
			public void AddImage(ImageBitmap bitmap) { }
			public void AddClip(ClipRegion region) { }
			public void SaveGraphicsState() { }
			public void RestoreGraphicsState() { }
			public bool SetCurrentFont(Font font) { return true; }
			public void PaintShade(PatternBitmap pattern) { }
			public void SetCurrentColor(Color color) { }
			public void PushTransparencyGroup(TransparencyGroup group) { }
			public void PopTransparencyGroup(BlendInfo blendInfo) { }
			public void Dispose() { Calls.Add("Dispose"); }
		}

		[Fact]
		public void ExportingOpensAndClosesTheExporterAndReportsItsFailure()
		{
			using (Doc doc = NewDoc(2))
			{
				string error;
				RecordingExporter exporter = new RecordingExporter();
				// SaveWithExporter reports a failure through its error out value instead of
				// throwing.
				XUtils.SaveWithExporter(doc, doc.mDoc, doc.SaveOptions.mOptions, new MemoryStream(), "out", out error, exporter);
				Assert.Null(error);
				// Blank pages produce no StartPage or EndPage calls, and Dispose comes after
				// EndDoc.
				Assert.Equal(new[] { "StartDoc", "EndDoc", "Dispose" }, exporter.Calls);

				RecordingExporter failing = new RecordingExporter { FailOnStart = true };
				XUtils.SaveWithExporter(doc, doc.mDoc, doc.SaveOptions.mOptions, new MemoryStream(), "out", out error, failing);
				Assert.Equal("full", error);
				// When StartDoc throws, its message becomes error, EndDoc is skipped, and the
				// exporter is still disposed.
				Assert.Equal(new[] { "StartDoc", "Dispose" }, failing.Calls);
			}
		}

		[Fact(Skip = "cannot run here: the virtual page is added from hidden object text (am.bkj placeholders around the rect), which is not object syntax, so AddObject adds no Page behind its number")]
		public void VirtualPageBecomesAFormXObject()
		{
			using (Doc doc = NewDoc(1))
			{
				VirtualPageOperation op = new VirtualPageOperation(doc, 200, 100);
				Assert.NotNull(op.GetFormXObject());
			}
		}
	}
}
