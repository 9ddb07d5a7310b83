/*
 * Draws a polygon: it reads the points attribute and, when painting, builds a closed path through
 * the points in order.
 */
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal.SVG.Elements
{
	internal sealed class Polygon : Graphics
	{
		#region Constructor

		public Polygon(SVGElement parent) : base(parent, new ReparsedStyles())
		{
			mElementType = "polygon";
			Read();
		}

		#endregion Constructor

		#region Fields

		private List<XPoint> mPoints;

		#endregion Fields

		#region Methods

		public override void Read()
		{
			base.Read();
			string attribute = mReader.GetAttribute("points");
			if (attribute != null)
			{
				mPoints = SVGUtils.ParsePointsList(attribute);
			}
		}

		public override sealed void ToPDF(PDFContent content, SVGParams parameters, AttributesCollection attributes)
		{
			// A missing or empty points list produces no output at all, not even a saved graphics
			// state.
			if (mPoints == null || mPoints.Count <= 0)
			{
				return;
			}
			SVGElement.ReparsedStyles oldStyles = (attributes == null) ? null : ReparseStyle(attributes);
			content.SaveState();
			BBoxConstructor bBoxConstructor = new BBoxConstructor();
			for (int j = 0; j < mPoints.Count; j++)
			{
				XPoint xPoint = mPoints[j];
				bBoxConstructor.AddPoint(xPoint.X, xPoint.Y);
			}
			// The bounding box comes from every point and is set before SetStyle runs.
			mBBox = bBoxConstructor.BBox;
			Graphics.PaintOperation paintOperation = base.SetStyle(content);
			if (paintOperation != Graphics.PaintOperation.None)
			{
				XPoint xPoint = mPoints[0];
				content.Move(xPoint.X, xPoint.Y);
				for (int k = 1; k < mPoints.Count; k++)
				{
					xPoint = mPoints[k];
					content.Line(xPoint.X, xPoint.Y);
				}
				// Close joins the last point back to the first; this is the only difference from
				// Polyline.
				content.Close();
			}
			Paint(content, paintOperation);
			if (oldStyles != null)
			{
				UndoReparseStyle(oldStyles);
			}
		}

		#endregion Methods
	}
}
