/*
 * A pattern used as a colour, exposing the pattern resource's name for content streams and its
 * Pattern object.
 */
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.FlashEngine {
	sealed class PdfPatternColor : PdfColor {
		Resource<Pattern> m_resource;

		public PdfPatternColor(Resource<Pattern> resource) { 
			m_resource = resource;
		}

		public PdfName Name { get { return m_resource.Name; } }

		public Pattern Pattern { get { return m_resource.Value; } }
	}

}
