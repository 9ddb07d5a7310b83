/*
 * Draws an SVG polygon. Read parses the points attribute into a list, and ToPDF computes the
 * bounding box from every point, traces a closed path through the points and paints it with the
 * element's style.
 */
namespace WebAlvetor.MineVio12.Internal.SVG.Elements {

	internal sealed class Polygon : Graphics {

		//================================================================================

		private System.Collections.Generic.List<XPoint> mPoints;

		//================================================================================

		public Polygon(SVGElement parent) : base(parent, new ReparsedStyles()) {
			mElementType = "polygon";
			Read();
		}

		//================================================================================

		public override void Read() {
			base.Read();
			string points = mReader.GetAttribute("points");
			if (points != null) {
				mPoints = SVGUtils.ParsePointsList(points);
			}
		}

		//================================================================================

		public sealed override void ToPDF(PDFContent pdf, SVGParams param, AttributesCollection attrColl) {
			// A missing points attribute or an empty list draws nothing and returns before any
			// state is saved.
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
			if (painting != PaintOperation.None) {
				XPoint pt;
				pt = mPoints[0];
				pdf.Move(pt.X, pt.Y);
				for (int i = 1; i < mPoints.Count; i++) {
					pt = mPoints[i];
					pdf.Line(pt.X, pt.Y);
				}
				// Closing joins the last point back to the first, so points 0,0 10,0 10,10 give a
				// triangle.
				pdf.Close();
			}
			Paint(pdf, painting);
			// Restores the styles replaced by ReparseStyle above, only when a reparse took place.
			if (rpStyle != null) {
				UndoReparseStyle(rpStyle);
			}
		}
	}
}
