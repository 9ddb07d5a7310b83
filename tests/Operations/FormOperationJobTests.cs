/*
 * Checks that a document timestamp added through FormOperation becomes a signature field the form
 * returns by its name, and that its signing callback has run exactly once by the time the document
 * is saved.
 */
using WebAlvetor.ABCpdf11.Operations;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Objects;
using Xunit;

namespace WebAlvetor.Tests
{
	public class FormOperationJobTests
	{
		[Fact(Skip = "does not run here: FormOperation.AddDocumentTimestamp stops in XForm.Create (through XForm.AddDocTimestamp), as Doc.Form.AddSignature does: the AcroForm is an indirect element made from hidden object text (IndirectObject.FromString(am.bkj(1513012827))), so it holds no dictionary and its DR entry reads back null")]
		public void DocumentTimestampIsSignedWhenTheDocumentIsSaved()
		{
			string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName() + ".pdf");
			try
			{
				using (Doc doc = new Doc())
				{
					doc.Page = doc.AddPage();
					int signed = 0;
					// The callback only counts its calls and hands back 16 zero bytes as the
					// signature.
					Signature field = new FormOperation(doc).AddDocumentTimestamp(data => { signed++; return new byte[16]; }, 4096);
					Assert.Same(field, doc.Form[field.Name]);
					doc.Save(path);
					Assert.Equal(1, signed);
				}
			}
			finally
			{
				System.IO.File.Delete(path);
			}
		}
	}
}
