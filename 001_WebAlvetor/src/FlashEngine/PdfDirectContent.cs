/*
 * Wraps a raw string that the content stream writes out verbatim.
 */
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.FlashEngine {
	internal sealed class PdfDirectContent : PdfContent {
		private string _content;
		public PdfDirectContent(string content) { _content = content; }
		public override string ToString() { return _content; }
	}
}
