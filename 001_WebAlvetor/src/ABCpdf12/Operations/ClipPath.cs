/*
 * Turns a clip path's text, made of absolute M, L, C and Z commands, into a GraphicsPath in PDF
 * space, and checks whether that path is a plain axis-aligned rectangle. The path is built lazily
 * on the first read of GraphicsPath once SvgToPdfTransform is set. It applies the element's own
 * transform first, then the SVG-to-PDF one, and stores coordinates multiplied by Scale.
 * GraphicsRect reads GraphicsPath first so the rectangle test has run, which lets ClipState use a
 * quick rectangle check instead of a region.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf14.Internal.Drawing;
using WebAlvetor.ABCpdf14.Internal.SVG.Attributes;
using WebAlvetor.ABCpdf14.Internal.MIRINOR.Drawing;

namespace WebAlvetor.ABCpdf12.Operations {
	internal sealed class ClipPath {
		public PageContents PageContents;
		public int PageID;
		public XTransform SvgToPdfTransform;
		//
		public string ID;
		public string Path;
		public string Transform;
		/// <summary>
		/// Factor applied to every stored coordinate; callers testing points against the path or
		/// its rectangle must multiply by it too.
		/// </summary>
		public const double Scale = 100;
		private GraphicsPath _gp;
		private RectV? _rect;

		public GraphicsPath GraphicsPath {
			get {
				if (_gp == null && SvgToPdfTransform != null) {
					_gp = GetGraphicsPath(Path, true, SvgToPdfTransform, Transform);
					_rect = GetGraphicsRect(_gp);
				}
				return _gp;
			}
		}

		public RectV? GraphicsRect {
			get {
				var p = GraphicsPath;
				return _rect;
			}
		}

		#region Static Methods

		private static GraphicsPath GetGraphicsPath(string data, bool closeFigure, XTransform toPdfTransform, string transform) {
			GraphicsPath p = null;
			if (data != null && data.Length > 0) {
				// create transform
				TransformAttribute xForm = string.IsNullOrEmpty(transform) ? null : new TransformAttribute(transform);
				FlashEngine.MatrixD mtx = (xForm != null && !xForm.Matrix.IsIdentity) ? xForm.Matrix : null;

				// create graphics path
				p = new GraphicsPath();

				int index = 0, end;
				PointV[] pts;
				PointV cp = new PointV();
				bool figure = false;
				char[] delimiters = new[] { 'M', 'L', 'C', 'Z' };
				// Each pass takes the command letter at end and, as its numbers, the text up to
				// the next letter. For example, in "M0 0L10 0" the M gets "0 0" and index then
				// moves to the L.
				while ((end = (index < data.Length ? data.IndexOfAny(delimiters, index) : -1)) >= 0) {
					int p1 = (end + 1 < data.Length ? data.IndexOfAny(delimiters, end + 1) : -1);
					if (p1 < 0) p1 = data.Length;
					pts = DrawingUtils.StringParamToPointVArray(p1 > end ? data.Substring(end + 1, p1 - end - 1) : string.Empty);

					// do mtx
					if (pts.Length > 0) {
						// Points are mapped by the element transform before the PDF transform and
						// scaled only when added to the path, so cp keeps unscaled PDF
						// coordinates.
						if (mtx != null) DrawingUtils.TransformPoints(mtx, pts);
						if (toPdfTransform != null) {
							DrawingUtils.TransformPoints(toPdfTransform.mTrans, pts);
							GC.KeepAlive(toPdfTransform);
						}
					}

					switch (data[end]) {
					case 'M':
						// A move after drawing starts a new figure without closing the old one.
						if (figure) p.StartFigure();
						cp = pts[0];
						figure = false;
						break;
					case 'L':
						p.AddLine(DrawingUtils.Scale(cp, Scale), DrawingUtils.Scale(pts[0], Scale));
						cp = pts[0];
						figure = true;
						break;
					case 'C':
						p.AddBezier(DrawingUtils.Scale(cp, Scale), DrawingUtils.Scale(pts[0], Scale), DrawingUtils.Scale(pts[1], Scale), DrawingUtils.Scale(pts[2], Scale));
						cp = pts[2];
						figure = true;
						break;
					case 'Z':
						if (figure) p.CloseFigure();
						figure = false;
						break;
					}
					index = (p1 > end ? p1 : end + 1);
				}
				// An open last figure is closed when closeFigure is set.
				if (closeFigure && figure) p.CloseFigure();
			}
			return p;
		}

		private enum Direction { L, B, R, T }
		/// <summary>
		/// Accepts only paths of 4 to 10 points: a start point, then straight lines, with the last
		/// point flagged as closing the figure. The start is appended again so the closing edge is
		/// checked too.
		/// </summary>
		private static RectV? GetGraphicsRect(GraphicsPath p) {
			// simple 4 corner rectangle test
			if (p.PointCount < 4 || p.PointCount > 10) return null;
			// always ends on the start
			List<PointV> points = new List<PointV>(p.PointCount + 1);
			for (int i = 0; i < p.PointCount; i++) {
				int type = p.PathTypes[i] & 7;
				if (i == 0 && type != 0) return null;
				if (i > 0 && type != 1) return null;
				if (i == p.PointCount - 1 && (p.PathTypes[i] & 128) == 0) return null;
				points.Add(p.PathPoints[i]);
			}
			points.Add(p.PathPoints[0]);

			// Example: (0,0), (10,0), (10,10), (0,10) and back to the start steps L, B, R, T,
			// giving corners 2, 3, 4, 5; since 5 % 4 == 1, the result is the 10 by 10 box at the
			// origin, in scaled units.
			Direction? last = null;
			bool? clockwise = null;
			int corners = 0;
			double x0Min = double.MaxValue, x0Max = double.MinValue, y0Min = double.MaxValue, y0Max = double.MinValue;
			double err = PDFLimits.Epsilon;
			for (int i = 0; i < points.Count; i++) {
				PointV pt = points[i];

				// get raw min/max
				x0Min = Math.Min(x0Min, pt.X);
				x0Max = Math.Max(x0Max, pt.X);
				y0Min = Math.Min(y0Min, pt.Y);
				y0Max = Math.Max(y0Max, pt.Y);

				// start at first corner
				if (corners == 0) {
					corners = 1;
					continue;
				}

				PointV prev = points[i - 1];

				// Steps shorter than Epsilon on both axes are ignored, while a step that moves on
				// both axes is a diagonal edge and means no rectangle.
				bool x = (Math.Abs(pt.X - prev.X) >= err);
				bool y = (Math.Abs(pt.Y - prev.Y) >= err);

				if (!x && !y) continue;

				if (x && y) return null;

				Direction current;
				if (x) current = (pt.X > prev.X ? Direction.L : Direction.R);
				else current = (pt.Y < prev.Y ? Direction.T : Direction.B);

				// The first turn sets the winding: the next direction in the L, B, R, T cycle
				// means clockwise, and the previous one means anticlockwise. After that, each
				// change must follow that winding or keep the same direction, and each turn counts
				// a corner.
				if (last != null) {
					Direction expected = last.Value == Direction.T ? Direction.L : last.Value + 1;
					Direction expected1 = last.Value == Direction.L ? Direction.T : last.Value - 1;

					if (clockwise == null) {
						if (current == expected)
							clockwise = true;
						else if (current == expected1)
							clockwise = false;
						else {
							if (current != last.Value) return null;
						}
					}

					if (clockwise != null) {
						Direction e = clockwise.Value ? expected : expected1;

						if (current == e) {
							corners++;
						}
						else {
							if (current != last.Value) return null;
						}
					}
				}
				else {
					corners = 2;
				}
				last = current;
			}

			// valid rect if corners % 4 == 1
			return ((corners > 1 && corners % 4 == 1)
				? new RectV(x0Min, y0Min, x0Max - x0Min, y0Max - y0Min)
				: (RectV?)null);
		}
		#endregion
	}

}
