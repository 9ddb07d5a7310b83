/*
 * Stroke settings for one outline: colour, width, miter limit, join and cap. The Argb constructor
 * wraps its colour in a PdfRgbColor.
 */
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.FlashEngine {

	sealed class PdfPen {
		PdfColor m_color;
		double m_width;
		double m_miterLimit;
		MediaLineJoin m_lineJoin;
		MediaLineCap m_lineCap;

		public PdfPen(Argb color, double width)
			: this(new PdfRgbColor(color), width) {
		}

		public PdfPen(PdfColor color, double width) {
			m_color = color;
			m_width = width;
			// These match the line defaults in PdfGraphicsState.Clear: miter limit 10, miter join
			// and flat cap.
			m_miterLimit = 10;
			m_lineJoin = MediaLineJoin.Miter;
			m_lineCap = MediaLineCap.Flat;
		}

		public PdfColor Color { get { return m_color; } set { m_color = value; } }

		public double Width { get { return m_width; } set { m_width = value; } }

		public double MiterLimit { get { return m_miterLimit; } set { m_miterLimit = value; } }

		public MediaLineJoin LineJoin { get { return m_lineJoin; } set { m_lineJoin = value; } }

		public MediaLineCap LineCap { get { return m_lineCap; } set { m_lineCap = value; } }
	}

}
