/*
 * Snapshot of the graphics parameters in effect: the clip ExtGState resource, two matrices, fill
 * and stroke colours, and line settings. The copy constructor gives a saved copy whose matrices
 * are cloned, while the colours and the clip resource are shared with the source.
 */
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.FlashEngine {
	sealed class PdfGraphicsState {
		Resource<IndirectObject> m_clipExtGState;
		MatrixD m_matrixAfterClipExtGState;
		MatrixD m_matrix;
		PdfColor m_fillColor;
		PdfColor m_strokeColor;
		double m_lineWidth;
		double m_miterLimit;
		MediaLineJoin m_lineJoin;
		MediaLineCap m_lineCap;

		public PdfGraphicsState() {
			Clear();
		}

		public PdfGraphicsState(PdfGraphicsState v) {
			m_clipExtGState = v.m_clipExtGState;
			// The after-clip matrix may be null and is cloned only when present; the main matrix
			// must be non-null here.
			m_matrixAfterClipExtGState = v.m_matrixAfterClipExtGState == null ? null : v.m_matrixAfterClipExtGState.Clone();
			m_matrix = v.m_matrix.Clone();
			m_fillColor = v.m_fillColor;
			m_strokeColor = v.m_strokeColor;
			m_lineWidth = v.m_lineWidth;
			m_miterLimit = v.m_miterLimit;
			m_lineJoin = v.m_lineJoin;
			m_lineCap = v.m_lineCap;
		}

		/// <summary>
		/// Defaults are a fresh clip resource, no after-clip matrix, a new MatrixD, black fill and
		/// stroke (gray 0), width 1, miter limit 10, miter join and flat cap.
		/// </summary>
		public void Clear() {
			m_clipExtGState = new Resource<IndirectObject>();
			m_matrixAfterClipExtGState = null;
			m_matrix = new MatrixD();
			m_fillColor = new PdfGrayColor(0);
			m_strokeColor = new PdfGrayColor(0);
			m_lineWidth = 1;
			m_miterLimit = 10;
			m_lineJoin = MediaLineJoin.Miter;
			m_lineCap = MediaLineCap.Flat;
		}

		/// <summary>
		/// Setters store the given object as is, so a caller that later changes a matrix it passed
		/// in also changes this state.
		/// </summary>
		public Resource<IndirectObject> ClipExtGState { get { return m_clipExtGState; } set { m_clipExtGState = value; } }

		public MatrixD MatrixAfterClipExtGState { get { return m_matrixAfterClipExtGState; } set { m_matrixAfterClipExtGState = value; } }

		public MatrixD Matrix { get { return m_matrix; } set { m_matrix = value; } }

		public PdfColor FillColor { get { return m_fillColor; } set { m_fillColor = value; } }

		public PdfColor StrokeColor { get { return m_strokeColor; } set { m_strokeColor = value; } }

		public double LineWidth { get { return m_lineWidth; } set { m_lineWidth = value; } }

		public double MiterLimit { get { return m_miterLimit; } set { m_miterLimit = value; } }

		public MediaLineJoin LineJoin { get { return m_lineJoin; } set { m_lineJoin = value; } }

		public MediaLineCap LineCap { get { return m_lineCap; } set { m_lineCap = value; } }
	}

}
