using System.IO;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Operations;
using Xunit;

namespace WebAlvetor.Tests
{
	/// <summary>
	/// The PDF/A validator's own rules, started as PdfValidationOperation starts it.
	/// </summary>
	public class PdfAValidatorTests
	{
		[Fact]
		public void ALevelForWhichTheEngineOffersNoChecksIsRefusedBeforeReading()
		{
			string path = Path.Combine(Path.GetTempPath(), "pdfa-validator-" + System.Guid.NewGuid().ToString("N") + ".pdf");
			using (Doc doc = new Doc())
			{
				doc.Page = doc.AddPage();
				doc.Save(path);
			}
			using (PdfValidationOperation op = new PdfValidationOperation())
			{
				op.Conformance = PdfConformance.PdfA1b;
				// The engine here (the stand-in) offers no flag set for any PDF/A part, so the
				// validator refuses the level when it is made, before the document is read.
				PDFException e = Assert.Throws<PDFException>(() => op.Read(path, null));
				Assert.Contains("PdfValLevelNotAvailable", e.Message);
			}
			File.Delete(path);
		}
	}
}
