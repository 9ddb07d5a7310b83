/*
 * Checks PDF/A validation through PdfValidationOperation and the rule helpers beneath it.
 * SavedDocument writes a one-page PDF to a temporary file, the operation reads that file at a
 * chosen conformance level, and each test deletes the file afterwards. The remaining tests call
 * PdfAObjectDefinitions.RemoveDuplicates and NumberDef.SatisfiesFactor directly on inputs they
 * build.
 */
using System;
using System.Collections.Generic;
using System.IO;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal.PdfA;
using WebAlvetor.ABCpdf14.Operations;
using Xunit;

namespace WebAlvetor.Tests
{
	/// <summary>
	/// PDF/A validation as a caller starts it: a PdfValidationOperation reads a saved document and
	/// lists what it found; and the rules the operation rests on.
	/// </summary>
	public class PdfValidationTests
	{
		/// <summary>
		/// Saves a one-page document under a unique temporary name and returns the path; the caller
		/// must delete the file.
		/// </summary>
		private static string SavedDocument()
		{
			string path = Path.Combine(Path.GetTempPath(), "pdf-validation-" + Guid.NewGuid().ToString("N") + ".pdf");
			using (Doc doc = new Doc())
			{
				doc.Page = doc.AddPage();
				doc.Save(path);
			}
			return path;
		}

		[Fact(Skip = "cannot run here: the native stand-in offers no validation flag set for any PDF/A part (NValidation_GetValidationFlags answers 0), so the PdfAValidator refuses every level with PdfValLevelNotAvailable; past that, PdfAObjectDefinitions.Init needs the object-definition tables (objectDefs, entries, the shared item lists), which are not in the source")]
		public void ValidationReadsADocumentAndListsItsFindings()
		{
			string path = SavedDocument();
			using (PdfValidationOperation op = new PdfValidationOperation())
			{
				op.Conformance = PdfConformance.PdfA2b;
				using (Doc read = op.Read(path, null))
				{
					Assert.Equal(1, read.PageCount);
				}
				Assert.NotNull(op.Errors);
				Assert.NotNull(op.Warnings);
			}
			File.Delete(path);
		}

		[Fact]
		public void AConformanceTheValidatorDoesNotKnowThrowsBeforeTheTargetIsTouched()
		{
			string path = SavedDocument();
			using (Doc target = new Doc())
			using (PdfValidationOperation op = new PdfValidationOperation())
			{
				target.Page = target.AddPage();
				target.AddPage();
				// The target Doc is handed to the operation so the test can show that a refused
				// Read leaves its two pages as they were.
				op.Doc = target;
				op.Conformance = PdfConformance.PdfA4;
				// The validator does not know PdfA4, so Read throws a PDFException before anything
				// is read into target.
				Assert.Throws<PDFException>(() => op.Read(path, null));
				Assert.Equal(2, target.PageCount);
			}
			File.Delete(path);
		}

		[Fact]
		public void RepeatedMessagesAreRemovedWhetherWholeOrDifferingOnlyInTheTypeName()
		{
			List<PdfAObjectDefinitions.MessageInfo> messages = new List<PdfAObjectDefinitions.MessageInfo>
			{
				new PdfAObjectDefinitions.MessageInfo("x"),
				new PdfAObjectDefinitions.MessageInfo("x"),
				new PdfAObjectDefinitions.MessageInfo("Font 1 is bad", 7, 2, 0, 4),
				new PdfAObjectDefinitions.MessageInfo("Image 1 is bad", 7, 1, 0, 5),
				new PdfAObjectDefinitions.MessageInfo("Font 1 is odd", 7, 0, 0, 4),
				new PdfAObjectDefinitions.MessageInfo("Font 1 is bad", 8, 0, 0, 4),
			};
			// The second x and Image 1 is bad are removed from the six messages. Font 1 is odd
			// stays because its text differs, and the last Font 1 is bad stays because its numbers
			// differ from those of the first.
			PdfAObjectDefinitions.RemoveDuplicates(messages);
			Assert.Equal(new[] { "x", "Font 1 is bad", "Font 1 is odd", "Font 1 is bad" }, messages.ConvertAll(m => m.Message));
		}

		[Fact]
		public void ANumberStepAcceptsMultiplesOnlyAndNotEveryValueWithARemainderOfOneOrMore()
		{
			var even = (WebAlvetor.ABCpdf14.Internal.PdfValidation.NumberDef)WebAlvetor.ABCpdf14.Internal.PdfValidation.NumberDef.RequiredNonNegativeEvenInteger.ObjectDef;
			var weight = (WebAlvetor.ABCpdf14.Internal.PdfValidation.NumberDef)WebAlvetor.ABCpdf14.Internal.PdfValidation.NumberDef.OptionalFontWeight.ObjectDef;
			// 4 and 3 test the even-integer rule; 450, unlike 400, is not a multiple of the
			// font-weight step and is refused.
			Assert.True(even.SatisfiesFactor(4));
			Assert.False(even.SatisfiesFactor(3));
			Assert.True(weight.SatisfiesFactor(400));
			Assert.False(weight.SatisfiesFactor(450));
		}
	}
}
