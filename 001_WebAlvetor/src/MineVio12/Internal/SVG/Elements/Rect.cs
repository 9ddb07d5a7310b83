/*
 * Draws an SVG rect. Read collects x, y, width, height, rx and ry as lengths. ToPDF resolves them
 * against the viewport box it is given and stores the result as the element's box. It then traces
 * either a plain rectangle or one with rounded corners before painting.
 */
namespace WebAlvetor.MineVio12.Internal.SVG.Elements {
	using WebAlvetor.MineVio12;
	using WebAlvetor.MineVio12.Internal.SVG;
	using WebAlvetor.MineVio12.Internal.SVG.Attributes;


	internal sealed class Rect : Graphics {

		//================================================================================
		private LengthAttribute mX = new LengthAttribute(0);
		private LengthAttribute mY = new LengthAttribute(0);
		private LengthAttribute mWidth = new LengthAttribute(0);
		private LengthAttribute mHeight = new LengthAttribute(0);
		/// <summary>
		/// Null means the attribute was absent; a plain rectangle is drawn only when both radii are
		/// null.
		/// </summary>
		private LengthAttribute mRx;
		private LengthAttribute mRy;

		//================================================================================

		public Rect(SVGElement parent) : base(parent, new ReparsedStyles()) {
			mElementType = "rect";
			Read();
		}

		//================================================================================

		public override void Read() {
			base.Read();
			if (mReader.HasAttributes) {
				SVGOptions options = SVGDoc.SVGOptions;
				string val = string.Empty;
				while (mReader.MoveToNextAttribute()) {
					val = mReader.Value;
					switch (mReader.Name) {
						case "x":
							mX = LengthAttribute.Parse(val, options);
							break;
						case "y":
							mY = LengthAttribute.Parse(val, options);
							break;
						case "width":
							mWidth = LengthAttribute.Parse(val, options);
							break;
						case "height":
							mHeight = LengthAttribute.Parse(val, options);
							break;
						case "rx":
							mRx = LengthAttribute.Parse(val, options);
							break;
						case "ry":
							mRy = LengthAttribute.Parse(val, options);
							break;
						default:
							break;
					}
				}
				// Puts the shared reader back on the element after it has walked the attributes.
				mReader.MoveToElement();
			}
		}

		public sealed override void ToPDF(PDFContent pdf, SVGParams param, AttributesCollection attrColl) {
			SVGElement.ReparsedStyles rpStyle = attrColl == null ? null : ReparseStyle(attrColl);
			pdf.SaveState();
			mBBox = new XRect();
			// Horizontal values resolve against the viewport width and vertical values against its
			// height; y becomes the box's bottom edge.
			mBBox.Left = mX.ToPixels(param.BBox.Width);
			mBBox.Bottom = mY.ToPixels(param.BBox.Height);
			mBBox.Width = mWidth.ToPixels(param.BBox.Width);
			mBBox.Height = mHeight.ToPixels(param.BBox.Height);
			PaintOperation painting = SetStyle(pdf);
			if (painting != PaintOperation.None) {
				if (mRx is null && mRy is null) {
					pdf.Rect(mBBox.Left, mBBox.Bottom, mBBox.Width, mBBox.Height);
				} else {
					// A well-known factor for approximating a quarter ellipse with a cubic Bezier;
					// control points sit k of the radius along each tangent.
					const double k = 0.552;

					double x = mBBox.Left;
					double y = mBBox.Bottom;
					double w = mBBox.Width;
					double h = mBBox.Height;

					double rx = 0;
					double ry = 0;
					// When only one radius is given, both take its value, resolved on that
					// radius's own axis.
					if (mRx is null) {
						rx = ry = mRy.ToPixels(param.BBox.Height);
					} else if (mRy is null) {
						rx = ry = mRx.ToPixels(param.BBox.Width);
					} else {
						rx = mRx.ToPixels(param.BBox.Width);
						ry = mRy.ToPixels(param.BBox.Height);
					}

					// Radii are clamped to half the side, so rx 30 on a width of 40 becomes 20 and
					// the corners meet.
					if ((rx * 2) > w) {
						rx = w / 2;
					}
					if ((ry * 2) > h) {
						ry = h / 2;
					}

					// Starts on the right edge above the bottom corner and goes round each corner
					// in turn, ending where it began.
					pdf.Move(x + w, y + ry);
					pdf.Bezier(x + w, y + ry * (1 - k), x + w - rx * (1 - k), y, x + w - rx, y);
					pdf.Line(x + rx, y);
					pdf.Bezier(x + rx * (1 - k), y, x, y + ry * (1 - k), x, y + ry);
					pdf.Line(x, y + h - ry);
					pdf.Bezier(x, y + h - ry * (1 - k), x + rx * (1 - k), y + h, x + rx, y + h);
					pdf.Line(x + w - rx, y + h);
					pdf.Bezier(x + w - rx * (1 - k), y + h, x + w, y + h - ry * (1 - k), x + w, y + h - ry);
					pdf.Line(x + w, y + ry);
				}
			}
			Paint(pdf, painting);
			if (rpStyle != null) {
				UndoReparseStyle(rpStyle);
			}
		}
	}
}
