/*
 * Draws an SVG polyline. Read scans the element's attributes for points, and ToPDF records the
 * bounding box of all the points, then traces a path from the first point through the rest and
 * paints it with the element's style. Unlike a polygon, this path is not closed.
 */
namespace WebAlvetor.MineVio12.Internal.SVG.Elements {
	using System.Collections.Generic;
	using WebAlvetor.MineVio12;
	using WebAlvetor.MineVio12.Internal.SVG;

	internal sealed class Polyline : Graphics {

		private List<XPoint> mPoints;

		public Polyline(SVGElement parent) : base(parent, new ReparsedStyles()) {
			mElementType = "polyline";
			Read();
		}

		public override void Read() {
			base.Read();

			if (mReader.HasAttributes) {
				while (mReader.MoveToNextAttribute()) {
					// If points appears more than once, the last value read wins.
					if (mReader.Name == "points") {
						string value = mReader.Value;
						mPoints = SVGUtils.ParsePointsList(value);
					}
				}
				// Returns the shared reader from the last attribute to the element node, so later
				// reads see the element again.
				mReader.MoveToElement();
			}
		}

		//================================================================================

		public sealed override void ToPDF(PDFContent pdf, SVGParams param, AttributesCollection attrColl) {
			if (mPoints == null || mPoints.Count <= 0) {
				return;
			}

			SVGElement.ReparsedStyles rpStyle = attrColl == null ? null : ReparseStyle(attrColl);
			pdf.SaveState();
			BBoxConstructor bboxConstr = new BBoxConstructor();
			for (int i = 0; i < mPoints.Count; i++) {
				XPoint pt = mPoints[i];
				bboxConstr.AddPoint(pt.X, pt.Y);
			}
			mBBox = bboxConstr.BBox;
			PaintOperation painting = SetStyle(pdf);
			// The path is left open; no Close follows the last line.
			if (painting != PaintOperation.None && mPoints.Count != 0) {
				XPoint pt;

				pt = mPoints[0];
				double xmin, ymin, xmax, ymax;
				xmax = xmin = pt.X;
				ymax = ymin = pt.Y;
				pdf.Move(pt.X, pt.Y);
				for (int i = 1; i < mPoints.Count; i++) {
					pt = mPoints[i];
					pdf.Line(pt.X, pt.Y);
					if (pt.X < xmin) {
						xmin = pt.X;
					}
					if (pt.X > xmax) {
						xmax = pt.X;
					}
					if (pt.Y < ymin) {
						ymin = pt.Y;
					}
					if (pt.Y > ymax) {
						ymax = pt.Y;
					}
				}
			}
			Paint(pdf, painting);
			// Restores the styles replaced by ReparseStyle, only when a reparse took place.
			if (rpStyle != null) {
				UndoReparseStyle(rpStyle);
			}
		}
	}
}
