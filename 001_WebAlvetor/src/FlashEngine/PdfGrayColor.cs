/*
 * A gray-level colour; Equals holds for the same instance or another PdfGrayColor whose level
 * differs by what StaticMath treats as zero relative to one.
 */
namespace WebAlvetor.FlashEngine {
	sealed class PdfGrayColor : PdfColor {
		double m_color;

		public PdfGrayColor(double color) {
			m_color = color;
		}

		public override bool Equals(PdfColor color) {
			if (color == this)
				return true;

			var gray = color as PdfGrayColor;
			return gray != null && StaticMath.DoubleIsZeroRelativeToOne(m_color - gray.m_color);
		}

		public double Color { get { return m_color; } }
	}

}
