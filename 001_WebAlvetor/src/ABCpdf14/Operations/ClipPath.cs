/*
 * Turns a path string of M, L, C and Z commands into a GraphicsPath in PDF space, with every point
 * multiplied by Scale, and checks whether that path is an axis-aligned rectangle. The path is
 * built lazily on the first read of GraphicsPath, which also computes the rectangle, so
 * GraphicsRect reads GraphicsPath before returning it. Nothing is built while SvgToPdfTransform is
 * null, and a null or empty Path leaves the path null, so each later read tries again.
 */
using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.Drawing;
using WebAlvetor.ABCpdf14.Internal.SVG.Attributes;
using WebAlvetor.ABCpdf14.Internal.MIRINOR.Drawing;
using WebAlvetor.ABCpdf14.Objects;

// clipping path - could be graphics path, could be rect
namespace WebAlvetor.ABCpdf14.Operations {
	internal sealed class ClipPath {
		public PageContents PageContents;
		public int PageID;
		public XTransform SvgToPdfTransform;
		/// <summary>
		/// Every point added to the path is multiplied by this, so code that tests points against
		/// the path, as ClipState.IsVisible does, must scale them the same way.
		/// </summary>
		public const double Scale = 100.0;
		public string ID;
		public string Path, Transform;
		
		GraphicsPath _gp;
		/// <summary>
		/// Each command letter takes the numbers up to the next command letter as its points. These
		/// go through the optional transform attribute first and then svgToPdfTransform, and are
		/// scaled only when added. addOne records whether the current figure has segments, so M
		/// starts a new figure and Z closes one only after something was drawn.
		/// </summary>
		static private GraphicsPath Create(string path, bool closeFigure, XTransform svgToPdfTransform, string transform) {
			GraphicsPath gp = null;
			if (path != null && path.Length > 0) {
				var m = string.IsNullOrEmpty(transform) ? null : new TransformAttribute(transform);
				var m2 = m != null && !m.Matrix.IsIdentity ? m.Matrix : null;
					
				gp = new GraphicsPath();
				int start = 0, next;
				var pt0 = new PointV();
				var addOne = false;

				while (true) {
					next = start < path.Length ? path.IndexOfAny(new char[] { 'M', 'L', 'C', 'Z' }, start) : -1;
					if (next < 0) break;
					int next2 = next + 1 < path.Length ? path.IndexOfAny(new char[] { 'M', 'L', 'C', 'Z' }, next + 1) : -1;
					if (next2 < 0) next2 = path.Length;
					var pts = DrawingUtils.StringParamToPointVArray(next2 > next ? path.Substring(next + 1, next2 - next - 1) : string.Empty);
					if (pts.Length > 0) {
						if (m2 != null) DrawingUtils.TransformPoints(m2, pts);
						if (svgToPdfTransform != null) {
							DrawingUtils.TransformPoints(svgToPdfTransform.mTrans, pts);
							GC.KeepAlive(svgToPdfTransform);
						}
					}
					// M only moves the pen, while L and C draw from pt0, the previous end point.
					// With no transforms, "M 0 0 L 10 0" adds a line from (0,0) to (1000,0).
					switch (path[next]) {
						case 'M': {
							if (addOne) gp.StartFigure();
							pt0 = pts[0];
							addOne = false;
							break;
						}
						case 'L': {
							gp.AddLine(DrawingUtils.Scale(pt0, Scale), DrawingUtils.Scale(pts[0], Scale));
							pt0 = pts[0];
							addOne = true;
							break;
						}
						case 'C': {
							// The three points of C are two control points and the end point, and
							// the end point becomes the new pen position.
							gp.AddBezier(DrawingUtils.Scale(pt0, Scale), DrawingUtils.Scale(pts[0], Scale), DrawingUtils.Scale(pts[1], Scale), DrawingUtils.Scale(pts[2], Scale));
							pt0 = pts[2];
							addOne = true;
							break;
						}
						case 'Z': {
							if (addOne) gp.CloseFigure();
							addOne = false;
							break;
						}
					}
					start = next2 > next ? next2 : next + 1;
				}
				// A figure still open at the end is closed when closeFigure is set, so a path
				// without a final Z still encloses an area.
				if (closeFigure && addOne) gp.CloseFigure();
			}
			return gp;
		}
		/// <summary>
		/// Returns the bounds only for one closed figure of straight segments that goes round in
		/// the same turning sense. For example, the points (0,0), (1,0), (1,1), (0,1) and the
		/// repeated start give: the first point sets state to 1, the Right edge sets 2, and Down,
		/// Left and Up each turn the same way, raising it to 3, 4 and 5. Then 5 % 4 == 1 accepts.
		/// </summary>
		static private RectV? Rect(GraphicsPath gp) {
			// Fewer than four points cannot form a rectangle, and larger paths are rejected
			// without walking them.
			if (gp.PointCount < 4 || gp.PointCount > 10) return null;
			var pts = new System.Collections.Generic.List<PointV>(gp.PointCount + 1);
			for (int i = 0; i < gp.PointCount; i++) {
				int type = gp.PathTypes[i] & 7;
				if (i == 0 && type != 0) return null;
				if (i > 0 && type != 1) return null;
				if (i == gp.PointCount - 1 && (gp.PathTypes[i] & 128) == 0) return null;
				pts.Add(gp.PathPoints[i]);
			}
			// Repeating the first point makes the closing edge back to the start count as a side.
			pts.Add(gp.PathPoints[0]);

			const int Right = 0, Down = 1, Left = 2, Up = 3;
			int state = 0, index;
			bool? horzState = null;
			int? last = null;
			double tol = PDFLimits.Epsilon;
			var x0 = double.MaxValue;
			var x1 = double.MinValue;
			var y0 = double.MaxValue;
			var y1 = double.MinValue;
			for (index = 0; index < pts.Count; index++) {
				// get points
				var pt = pts[index];

				// min/max
				x0 = Math.Min(x0, pt.X);
				x1 = Math.Max(x1, pt.X);
				y0 = Math.Min(y0, pt.Y);
				y1 = Math.Max(y1, pt.Y);

				switch (state)
				{
					case 0: state = 1; break; // move to second point
					default: {
						// get deltas
						var ptOld = pts[index - 1];
						var horz = Math.Abs(pt.X - ptOld.X) >= tol;
						var vert = Math.Abs(pt.Y - ptOld.Y) >= tol;

						// check data, expect move or line not curve
						if (!horz && !vert) break; // duplicate
						if (horz && vert) return null; // diagonal
						// Up means Y decreasing and Down means Y increasing.
						int next = horz ? (pt.X > ptOld.X ? Right : Left) : (pt.Y < ptOld.Y ? Up : Down);

						// check direction
						if (last != null) {
							// stateUp and stateDown are the directions one turn either way in the
							// Right, Down, Left, Up cycle. The first turn fixes which way
							// horzState goes, and each later move must turn that same way or go
							// straight on.
							int stateUp = last == Up ? Right : last.Value + 1;
							int stateDown = last == Right ? Up : last.Value - 1;
							if (horzState == null) {
								if (next == stateUp) horzState = true;
								else if (next == stateDown) horzState = false;
								else if (next != last) return null;
							}

							// check direction alternates
							if (horzState != null) {
								var nextState = (bool)horzState ? stateUp : stateDown;
								if (next == nextState) state++;
								else if (next != last) return null;
							}
						}
						else state = 2;

						// save last state
						last = next;
						break; }
				}
			}
			return state > 1 && state % 4 == 1 ?  
				new RectV(x0, y0, x1 - x0, y1 - y0) : (RectV?)null;
		}

		public GraphicsPath GraphicsPath {
			get {
				// _rect is filled at the same time as _gp, and only here.
				if (_gp == null && SvgToPdfTransform != null) {
					_gp = Create(Path, true, SvgToPdfTransform, Transform);
					_rect = _gp != null ? Rect(_gp) : null;
				}
				return _gp;
			}
		}
		RectV? _rect;
		public RectV? GraphicsRect {
			get {
				// Reading GraphicsPath makes sure _rect has been computed.
				GC.KeepAlive(GraphicsPath);
				return _rect;
			}
		}
	}
}
