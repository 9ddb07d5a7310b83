/*
 * Builds a path by sending each segment to its own PdfContentStream while tracking the current
 * point and a running bounding box. Each segment method writes to the stream first, then widens
 * the bounds, then moves the current point to the segment's end, so the bounds always use the
 * previous point as the segment's start. Bounds stay null until the first line, curve, rectangle
 * or close; a move alone does not widen them.
 */
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.FlashEngine {
	sealed class PdfGraphicsPath {
		// current position
		private double m_x, m_y;
		private RefRectD m_bounds;
		private PdfContentStream m_op;

		public PdfGraphicsPath(PdfGraphicsCache cache, PdfGraphicsOptions options) {
			m_op = new PdfContentStream(cache, options);
		}

		public PdfContentStream ContentStream { get { return m_op; } }

		public RefRectD Bounds { get { return m_bounds; } }

		/// <summary>
		/// Resets the current point to the origin, drops the bounds and clears the stream, so the
		/// object can be reused for a new path.
		/// </summary>
		public void Clear() {
			m_x = 0;
			m_y = 0;
			m_bounds = null;
			m_op.Clear();
		}

		/// <summary>
		/// Widens the bounds to take in the current point; on first use it starts a zero-size
		/// rectangle there.
		/// </summary>
		void Union() {
			if (m_bounds == null) {
				m_bounds = new RefRectD(m_x, m_y, 0, 0);
			} else {
				m_bounds.Union(m_x, m_y);
			}
		}

		void Union(RefRectD rect) {
			if (rect == null)
				return;

			if (m_bounds == null) {
				// Builds a new RefRectD from rect rather than keeping rect itself, so later unions
				// change the new object and not the caller's rectangle.
				m_bounds = new RefRectD(rect);
			} else {
				m_bounds.Union(rect);
			}
		}

		void Union(double x, double y, double width, double height) {
			if (m_bounds == null) {
				m_bounds = new RefRectD(x, y, width, height);
			} else {
				m_bounds.Union(x, y, width, height);
			}
		}

		/// <summary>
		/// Widens the bounds by the current point, which is the end of the last segment and not the
		/// start of the subpath.
		/// </summary>
		public void ClosePath() {
			Union();
			m_op.ClosePath();
		}

		public void Move(PointI point) { Move(point.X, point.Y); }

		public void Move(PointD point) { Move(point.X, point.Y); }

		public void Move(double x, double y) {
			m_op.Move(x, y);
			m_x = x;
			m_y = y;
		}

		public void AddLine(PointI point) { AddLine(point.X, point.Y); }

		public void AddLine(PointD point) { AddLine(point.X, point.Y); }

		public void AddLine(double x, double y) {
			m_op.AddLine(x, y);

			double left, top, right, bottom;
			RefRectD.GetLineBounds(m_x, m_y, x, y, out left, out top, out right, out bottom);
			Union(left, top, right, bottom);

			m_x = x;
			m_y = y;
		}

		public void AddBezier(PointI controlPoint0, PointI controlPoint1, PointI endPoint) {
			AddBezier(controlPoint0.X, controlPoint0.Y, controlPoint1.X, controlPoint1.Y, endPoint.X, endPoint.Y);
		}

		public void AddBezier(PointD controlPoint0, PointD controlPoint1, PointD endPoint) {
			AddBezier(controlPoint0.X, controlPoint0.Y, controlPoint1.X, controlPoint1.Y, endPoint.X, endPoint.Y);
		}

		public void AddBezier(double controlX0, double controlY0, double controlX1, double controlY1, double endX, double endY) {
			m_op.AddBezier(controlX0, controlY0, controlX1, controlY1, endX, endY);

			double left, right;
			// Bounds are found per axis from the start point, both control points and the end
			// point, with one call for x and one for y.
			RefRectD.GetBezierBounds(m_x, controlX0, controlX1, endX, out left, out right);
			double top, bottom;
			RefRectD.GetBezierBounds(m_y, controlY0, controlY1, endY, out top, out bottom);
			Union(left, top, right, bottom);

			m_x = endX;
			m_y = endY;
		}

		public void AddRectangle(RefRectD rect) {
			m_op.AddRectangle(rect);
			Union(rect);

			// The current point becomes the corner opposite the origin: rect (10, 20, 30, 40)
			// leaves it at (40, 60).
			m_x = rect.X + rect.Width;
			m_y = rect.Y + rect.Height;
		}
	}

}
