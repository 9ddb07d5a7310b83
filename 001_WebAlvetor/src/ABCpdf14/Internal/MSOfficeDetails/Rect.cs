/*
 * Holds a box measured from a top edge and formats it as a PDF rectangle by flipping the vertical
 * axis.
 */
using System.Globalization;

namespace WebAlvetor.ABCpdf14.Internal.MSOfficeDetails {
	internal sealed class Rect {
		public float Left;
		public float Top;
		public float Width;
		public float Height;

		public Rect(float left, float top, float width, float height) {
			Left = left;
			Top = top;
			Width = width;
			Height = height;
		}

		/// <summary>
		/// Page 792, Top 100, Height 20 gives [Left 692 Left+Width 672]; the invariant format keeps
		/// dots as decimal points.
		/// </summary>
		public string ToPdfRectString(double Page) {
			double bottom = Page - Top;
			return string.Format(NumberFormatInfo.InvariantInfo, "[{0} {1} {2} {3}]", Left, bottom, Left + Width, bottom - Height);
		}
	}
}
