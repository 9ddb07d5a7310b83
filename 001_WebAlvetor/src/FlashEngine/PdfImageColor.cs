/*
 * An image used as a colour, keeping the image resource and a matrix derived from the caller's.
 */
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.FlashEngine {
	sealed class PdfImageColor : PdfColor {
		Resource<Image> m_resource;
		MatrixD m_matrix;

		public PdfImageColor(Resource<Image> resource, ISwfMatrix matrix) {
			m_resource = resource;

			var matrixD = matrix as MatrixD;
			// The caller's matrix is cloned or converted first. Scaling by pixel width and negated
			// height, then shifting y by -1, folds the image's size and a vertical flip into the
			// stored matrix.
			m_matrix = matrixD == null ? matrix.ToMatrixD() : matrixD.Clone();
			m_matrix.Scale(resource.Value.PixMap.Width, -resource.Value.PixMap.Height);
			m_matrix.Translate(0, -1);
		}

		public MatrixD Matrix { get { return m_matrix; } }

		public PdfName Name { get { return m_resource.Name; } }

		public Image Image { get { return m_resource.Value; } }
	}

}
