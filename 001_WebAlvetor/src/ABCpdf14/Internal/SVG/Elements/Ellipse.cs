/*
 * Reads an SVG ellipse's centre and radii from the reader's attributes, then in ToPDF converts
 * them to pixels, stores its bounding box and writes a closed path of four Bezier segments that is
 * painted with the element's style. The constructor runs Read, so the lengths are set before
 * ToPDF.
 */
using WebAlvetor.ABCpdf14.Internal.SVG.Attributes;


namespace WebAlvetor.ABCpdf14.Internal.SVG.Elements
{
	sealed class Ellipse : Graphics
	{
		/// <summary>
		/// Each length defaults to zero, so an ellipse missing rx or ry gets a zero-size box.
		/// </summary>
		LengthAttribute mCenterX = new LengthAttribute(0);
		LengthAttribute mCenterY = new LengthAttribute(0);
		LengthAttribute mRadiusX = new LengthAttribute(0);
		LengthAttribute mRadiusY = new LengthAttribute(0);


		public Ellipse(SVGElement parent)
			: base(parent, new ReparsedStyles())
		{
			mElementType = "ellipse";

			Read();
		}


		public override void Read()
		{
			base.Read();

			if (mReader.HasAttributes)
			{
				SVGOptions Options = SVGDoc.SVGOptions;
				string value = string.Empty;

				while (mReader.MoveToNextAttribute())
				{
					value = mReader.Value;

					switch (mReader.Name)
					{
						case "cx":
							mCenterX = LengthAttribute.Parse(value, Options);
							break;

						case "cy":
							mCenterY = LengthAttribute.Parse(value, Options);
							break;

						case "rx":
							mRadiusX = LengthAttribute.Parse(value, Options);
							break;

						case "ry":
							mRadiusY = LengthAttribute.Parse(value, Options);
							break;
					}
				}

				// Moves the reader back from the last attribute to the element node.
				mReader.MoveToElement();
			}
		}


		sealed public override void ToPDF(PDFContent content, SVGParams p, AttributesCollection attributes)
		{
			// Control points sit at this fraction of each radius, so each Bezier segment
			// approximates one quarter of the ellipse.
			const double KCircle = 0.552;

			SVGElement.ReparsedStyles rpStyles = attributes == null ? null : ReparseStyle(attributes);
			content.SaveState();

			double cx = mCenterX.ToPixels(p.BBox.Width);
			double cy = mCenterY.ToPixels(p.BBox.Height);
			double rx = mRadiusX.ToPixels(p.BBox.Width);
			double ry = mRadiusY.ToPixels(p.BBox.Height);
			// Example: cx 50, cy 40, rx 20, ry 10 gives a box with left 30, bottom 30, width 40
			// and height 20.
			mBBox = new XRect();
			mBBox.Left = cx - rx;
			mBBox.Bottom = cy - ry;
			mBBox.Width = 2 * rx;
			mBBox.Height = 2 * ry;



			PaintOperation paintOp = SetStyle(content);

			if (paintOp != PaintOperation.None)
			{
				// The path starts at the rightmost point, then passes the top, left and bottom
				// extremes and returns to the start.
				content.Move(cx + rx, cy);
				content.Bezier(cx + rx, cy + ry * KCircle, cx + rx * KCircle, cy + ry, cx, cy + ry);
				content.Bezier(cx - rx * KCircle, cy + ry, cx - rx, cy + ry * KCircle, cx - rx, cy);
				content.Bezier(cx - rx, cy - ry * KCircle, cx - rx * KCircle, cy - ry, cx, cy - ry);
				content.Bezier(cx + rx * KCircle, cy - ry, cx + rx, cy - ry * KCircle, cx + rx, cy);
			}

			Paint(content, paintOp);

			if (rpStyles != null)
				UndoReparseStyle(rpStyles);
		}
	}
}
