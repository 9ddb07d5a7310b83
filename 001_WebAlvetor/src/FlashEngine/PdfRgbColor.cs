/*
 * An RGB colour held as an Argb value; Equals holds for the same instance or for another
 * PdfRgbColor with an identical Argb, with no tolerance.
 */
using System.Drawing;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.FlashEngine {
	sealed class PdfRgbColor : PdfColor {
		Argb m_color;

		public PdfRgbColor(Argb color) {
			m_color = color;
		}

		public override bool Equals(PdfColor color) {
			if (color == this)
				return true;

			var rgb = color as PdfRgbColor;
			return rgb != null && rgb.m_color == m_color;
		}

		public Argb Color { get { return m_color; } }
	}

}
