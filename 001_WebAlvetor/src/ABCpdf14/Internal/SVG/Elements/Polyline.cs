/*
 * Draws a polyline: it reads the points attribute and, when painting, builds an open path through
 * the points in order without closing it.
 */
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal.SVG.Elements
{
	internal sealed class Polyline : Graphics
	{
		#region Constructor

		public Polyline(SVGElement parent) : base(parent, new ReparsedStyles())
		{
			mElementType = "polyline";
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
			if (mReader.HasAttributes)
			{
				// The points are found by scanning the attributes by name, then the reader is
				// returned to the element.
				while (mReader.MoveToNextAttribute())
				{
					if (mReader.Name == "points")
					{
						string value = mReader.Value;
						mPoints = SVGUtils.ParsePointsList(value);
					}
				}
				mReader.MoveToElement();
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
			for (int k = 0; k < mPoints.Count; k++)
			{
				XPoint xPoint = mPoints[k];
				bBoxConstructor.AddPoint(xPoint.X, xPoint.Y);
			}
			// The bounding box comes from every point and is set before SetStyle runs.
			mBBox = bBoxConstructor.BBox;
			Graphics.PaintOperation paintOperation = base.SetStyle(content);
			// The path is added only when there is something to paint; it is never closed.
			if (paintOperation != Graphics.PaintOperation.None && mPoints.Count != 0)
			{
				XPoint xPoint = mPoints[0];
				content.Move(xPoint.X, xPoint.Y);
				for (int l = 1; l < mPoints.Count; l++)
				{
					xPoint = mPoints[l];
					content.Line(xPoint.X, xPoint.Y);
				}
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
