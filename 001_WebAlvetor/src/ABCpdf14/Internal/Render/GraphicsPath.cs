/*
 * Records a vector path as a flat list of elements. Subpath starts (Start, Rectangle) carry their
 * own position, while edges (Line, Curve) store only their end point, so each edge begins where
 * the previous element ended. MoveTo, AddLine, AddCurve, AddRectangle and Close append to the list
 * and remember the latest subpath so that Close can return to it. The queries walk the list with a
 * running start point: GetBounds measures the path, optionally through a MatrixD; IsContainedIn
 * compares those bounds with a rectangle; ToRect recognises paths that trace an axis-aligned
 * rectangle.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.FlashEngine;
using TetradNumeric = System.Double;

namespace WebAlvetor.ABCpdf14.Internal.Render
{
	internal sealed class GraphicsPath
	{
		/// <summary>
		/// Selects which control point of a one-control-point curve the caller supplies; see
		/// AddCurve(Control, ...).
		/// </summary>
		public enum Control
		{
			Start,
			End
		}

		public enum ConstructType
		{
			Start,
			Line,
			Curve,
			Rectangle
		}

		/// <summary>
		/// Common view of every path element. EndX/EndY is the point the next edge starts from, and
		/// Equals returns false when the other element is of a different kind, because the as casts
		/// below yield null.
		/// </summary>
		public interface IConstruct
		{
			TetradNumeric EndX { get; }
			TetradNumeric EndY { get; }
			ConstructType ConstructType { get; }
			IConstruct Clone();
			bool Equals(IConstruct v);
		}

		/// <summary>
		/// A subpath opens a new figure at X,Y, and its end point is that same origin, so an edge
		/// that follows a Rectangle starts at the rectangle's X,Y corner.
		/// </summary>
		public abstract class Subpath : IConstruct
		{
			public TetradNumeric X;
			public TetradNumeric Y;
			public Subpath() { }
			public Subpath(TetradNumeric x, TetradNumeric y) { X = x; Y = y; }

			public TetradNumeric EndX { get { return X; } }
			public TetradNumeric EndY { get { return Y; } }

			IConstruct IConstruct.Clone() { return Clone(); }
			bool IConstruct.Equals(IConstruct a) { return Equals(a as Subpath); }

			public abstract ConstructType ConstructType { get; }
			public abstract Subpath Clone();
			public abstract bool Equals(Subpath v);
		}

		public sealed class Start: Subpath
		{
			public Start() { }
			public Start(TetradNumeric x, TetradNumeric y) : base(x, y) { }
			public override ConstructType ConstructType { get { return ConstructType.Start; } }
			public override Subpath Clone() { return new Start(X, Y); }
			public override bool Equals(Subpath v)
			{
				Start u = v as Start;
				return u != null && X == u.X && Y == u.Y;
			}
		}

		public sealed class Rectangle : Subpath
		{
			public TetradNumeric Width;
			public TetradNumeric Height;

			public Rectangle() { }
			public Rectangle(TetradNumeric x, TetradNumeric y, TetradNumeric width, TetradNumeric height) : base(x, y) { Width = width; Height = height; }
			public override ConstructType ConstructType { get { return ConstructType.Rectangle; } }
			public override Subpath Clone() { return new Rectangle(X, Y, Width, Height); }
			public override bool Equals(Subpath v)
			{
				Rectangle u = v as Rectangle;
				return u != null && X == u.X && Y == u.Y && Width == u.Width && Height == u.Height;
			}
		}

		/// <summary>
		/// An edge holds only its end point; its start is the end of the preceding element, so an
		/// edge has meaning only at its position in a path.
		/// </summary>
		public abstract class Edge : IConstruct
		{
			public TetradNumeric EndX;
			public TetradNumeric EndY;

			public Edge() { }
			public Edge(TetradNumeric endX, TetradNumeric endY) { EndX = endX; EndY = endY; }

			TetradNumeric IConstruct.EndX { get { return EndX; } }
			TetradNumeric IConstruct.EndY { get { return EndY; } }

			IConstruct IConstruct.Clone() { return Clone(); }
			bool IConstruct.Equals(IConstruct a) { return Equals(a as Edge); }

			public abstract ConstructType ConstructType { get; }
			public abstract Edge Clone();
			public abstract bool Equals(Edge v);
		}

		public sealed class Line : Edge
		{
			public Line() { }
			public Line(TetradNumeric endX, TetradNumeric endY) : base(endX, endY) { }
			public override ConstructType ConstructType { get { return ConstructType.Line; } }
			public override Edge Clone() { return new Line(EndX, EndY); }
			public override bool Equals(Edge v)
			{
				Line u = v as Line;
				return u != null && EndX == u.EndX && EndY == u.EndY;
			}
		}

		public sealed class Curve : Edge
		{
			public TetradNumeric ControlX0;
			public TetradNumeric ControlY0;
			public TetradNumeric ControlX1;
			public TetradNumeric ControlY1;

			public Curve() { }
			public Curve(TetradNumeric controlX0, TetradNumeric controlY0, TetradNumeric controlX1, TetradNumeric controlY1, TetradNumeric endX, TetradNumeric endY) : base(endX, endY)
			{
				ControlX0 = controlX0; ControlY0 = controlY0; ControlX1 = controlX1; ControlY1 = controlY1;
			}

			public override ConstructType ConstructType { get { return ConstructType.Curve; } }
			public override Edge Clone()
			{
				return new Curve(ControlX0, ControlY0, ControlX1, ControlY1, EndX, EndY);
			}
			public override bool Equals(Edge v)
			{
				Curve u = v as Curve;
				return u != null && EndX == u.EndX && EndY == u.EndY && ControlX0 == u.ControlX0 && ControlY0 == u.ControlY0 && ControlX1 == u.ControlX1 && ControlY1 == u.ControlY1;
			}
		}

		private List<IConstruct> constructs;
		/// <summary>
		/// The most recent Start or Rectangle added by MoveTo or AddRectangle, which Close returns
		/// to. Clone finds it by reference so that the copy points at its own cloned element.
		/// </summary>
		private Subpath lastSubpath;
		public GraphicsPath() { constructs = new List<IConstruct>(); }
		public int Count { get { return constructs.Count; } }
		public IConstruct End { get { return constructs.Count > 0 ? constructs[constructs.Count - 1] : null; } }
		public IConstruct this[int i] { get { return constructs[i]; } }
		public void Clear() { constructs.Clear(); lastSubpath = null; }
		/// <summary>
		/// Makes a deep copy. A list that begins with an edge gets a Start at startPoint prepended,
		/// so the copy does not depend on an outside start point; capacity is reserved for that
		/// extra element.
		/// </summary>
		public GraphicsPath Clone(PointD startPoint)
		{
			GraphicsPath dst = new GraphicsPath();
			if (constructs.Count > 0)
			{
				IConstruct cur = constructs[0];
				if (cur is Subpath)
				{
					if (dst.constructs.Capacity < constructs.Count) dst.constructs.Capacity = constructs.Count;
				}
				else
				{
					if (dst.constructs.Capacity < constructs.Count + 1) dst.constructs.Capacity = constructs.Count + 1;
					dst.constructs.Add(new Start(startPoint.X, startPoint.Y));
				}
				for (int i = 0; i < constructs.Count; i++)
				{
					cur = constructs[i];
					// A reference comparison finds the element that lastSubpath points to, so the
					// copy's lastSubpath refers to the clone and not to the original.
					if (cur != lastSubpath) dst.constructs.Add(cur.Clone()); else dst.constructs.Add(dst.lastSubpath = ((Subpath)cur).Clone());
				}
			}
			return dst;
		}
		/// <summary>
		/// Compares element by element. When v begins with an edge, this path must begin with a
		/// Start exactly at startPoint, as Clone(startPoint) would produce; that Start is then
		/// skipped.
		/// </summary>
		public bool Equals(GraphicsPath v, PointD startPoint)
		{
			int iA = 0;
			if (v.constructs.Count > 0 && !(v.constructs[0] is Subpath))
			{
				if (constructs.Count <= 0) return false;
				Start start = constructs[0] as Start;
				if (start == null || start.X != startPoint.X || start.Y != startPoint.Y) return false;
				iA = 1;
			}
			// After the optional leading Start, the lengths must match. Example: v = [Line, Line]
			// and this = [Start(sp), Line, Line] gives 3 == 2 + 1.
			if (constructs.Count != v.constructs.Count + iA) return false;
			int iB = 0;
			while (iA < constructs.Count)
			{
				IConstruct construct = constructs[iA];
				if (!construct.Equals(v.constructs[iB]))
				{
					return false;
				}
				iA++;
				iB++;
			}
			return true;
		}
		/// <summary>
		/// Tests whether the path's bounds lie inside rect, which is given in the space of
		/// rectTransform. rectInvTransform is a cache held by the caller: it is filled with the
		/// inverse of rectTransform on first need and reused on later calls.
		/// </summary>
		public bool IsContainedIn(MatrixD transform, MatrixD rectTransform, ref MatrixD rectInvTransform, RefRectD rect)
		{
			if (constructs.Count <= 0) return false;
			// Equal transforms cancel out, so the bounds are taken in path coordinates with no
			// matrix.
			if (transform.Equals(rectTransform)) transform = null; else
			{
				if (rectInvTransform == null)
				{
					rectInvTransform = rectTransform.Clone();
					rectInvTransform.Invert();
				}
				transform = new MatrixD(rectInvTransform, transform);
			}
			// Bounds are measured from the origin, so a leading edge starts at (0,0).
			RefRectD bounds = GetBounds(transform, new PointD());
			// A null result, which only a list of Starts can produce, counts as contained. Each
			// side allows a difference of double.Epsilon.
			return bounds == null ||
				bounds.X - rect.X >= -double.Epsilon &&
				bounds.Y - rect.Y >= -double.Epsilon &&
				bounds.X + bounds.Width - (rect.X + rect.Width) <= double.Epsilon &&
				bounds.Y + bounds.Height - (rect.Y + rect.Height) <= double.Epsilon;
		}
		/// <summary>
		/// Returns the rectangle the path traces, or null. It accepts a single Rectangle; three
		/// Lines from startPoint with an implied closing edge; a Start plus three Lines; four Lines
		/// from startPoint whose last returns to it; or a Start plus four Lines whose last returns
		/// to the Start.
		/// </summary>
		public RefRectD ToRect(PointD startPoint)
		{
			if (constructs.Count <= 0) return null;
			if (constructs.Count == 1)
			{
				Rectangle rect = constructs[0] as Rectangle;
				return rect != null ? GetPositiveRect(rect.X, rect.Y, rect.Width, rect.Height) : null;
			}
			// i0 is the index of the first edge. It becomes 1 when a leading Start supplies the
			// start point.
			int i0 = 0;
			if (constructs.Count == 4 || constructs.Count == 5)
			{
				Start start = constructs[0] as Start;
				if (start != null) 
				{ 
					startPoint.X = start.X; startPoint.Y = start.Y; i0 = 1; 
				}
				else if (constructs.Count >= 5) return null;
				if (constructs.Count - i0 >= 4)
				{
					Line line = constructs[i0 + 3] as Line;
					if (line == null || line.EndX != startPoint.X || line.EndY != startPoint.Y) return null;
				}
			}
			else if (constructs.Count != 3) return null;
			Line line0 = constructs[i0] as Line;
			if (line0 == null) return null;
			TetradNumeric x = line0.EndX, y = line0.EndY;
			// The first edge must be vertical (flag0) or horizontal (flag1), and the third edge
			// must end back on the start's row or column. x,y then becomes the opposite corner,
			// which the second edge must reach. Example: start (0,0) with lines to (0,10),
			// (20,10), (20,0): flag0 holds, the third edge ends at y 0, x becomes 20 and y stays
			// 10, the second edge ends at (20,10), and the result is (0,0,20,10).
			bool flag0 = StaticMath.DoubleIsZero(x - startPoint.X), flag1 = StaticMath.DoubleIsZero(y - startPoint.Y);
			if (!flag0 && !flag1) return null;
			Line line1 = constructs[i0 + 2] as Line;
			if (line1 == null) return null;
			if (flag0)
			{
				if (!StaticMath.DoubleIsZero(line1.EndY - startPoint.Y)) return null;
				x = flag1 ? startPoint.X : line1.EndX;
			}
			if (flag1)
			{
				if (!StaticMath.DoubleIsZero(line1.EndX - startPoint.X)) return null;
				y = flag0 ? startPoint.Y : line1.EndY;
			}
			Line line2 = constructs[i0 + 1] as Line;
			if (line2 == null) return null;
			if (!StaticMath.DoubleIsZero(x - line2.EndX) || !StaticMath.DoubleIsZero(y - line2.EndY)) return null;
			return GetPositiveRect(startPoint.X, startPoint.Y, x - startPoint.X, y - startPoint.Y);
		}
		/// <summary>
		/// Normalises negative extents. Example: x 10 with width -4 gives X 6 and Width 4; y and
		/// height work the same way.
		/// </summary>
		public static RefRectD GetPositiveRect(TetradNumeric x, TetradNumeric y, TetradNumeric width, TetradNumeric height)
		{
			RefRectD rect = new RefRectD();
			if (width < 0) { rect.X = x + width; rect.Width = -width; } else { rect.X = x; rect.Width = width; }
			if (height < 0) { rect.Y = y + height; rect.Height = -height; } else { rect.Y = y; rect.Height = height; }
			return rect;
		}
		/// <summary>
		/// Unions the bounds of every Line, Curve and Rectangle while moving startPoint along the
		/// path. Start elements add no area but do move the start point. Returns null when the list
		/// is empty or holds only Starts.
		/// </summary>
		public RefRectD GetBounds(MatrixD transform, PointD startPoint)
		{
			if (constructs.Count <= 0) return null;
			RefRectD mergeRect = null;
			for (int i = 0; i < constructs.Count; i++)
			{
				IConstruct construct = constructs[i];
				switch (construct.ConstructType)
				{
					case ConstructType.Line:
					{
						// Without a matrix, a line's box is just its two end points.
						if (transform == null)
						{
							if (mergeRect == null) mergeRect = new RefRectD(startPoint.X, startPoint.Y, 0, 0); else mergeRect.Union(startPoint.X, startPoint.Y);
							mergeRect.Union(construct.EndX, construct.EndY);
						}
						else
						{
							TetradNumeric x, y, width, height;
							transform.GetLineBounds(startPoint.X, startPoint.Y, construct.EndX, construct.EndY, out x, out y, out width, out height);
							if (mergeRect == null) mergeRect = new RefRectD(x, y, width, height); else mergeRect.Union(x, y, width, height);
						}
						break;
					}
					case ConstructType.Curve:
					{
						Curve curve = (Curve)construct;
						TetradNumeric x, y, width, height;
						if (transform == null)
						{
							// Each axis of the cubic is bounded on its own from its four
							// coordinates.
							RefRectD.GetBezierBounds(startPoint.X, curve.ControlX0, curve.ControlX1, curve.EndX, out x, out width);
							RefRectD.GetBezierBounds(startPoint.Y, curve.ControlY0, curve.ControlY1, curve.EndY, out y, out height);
						}
						else
						{
							transform.GetBezierBounds(startPoint.X, startPoint.Y, curve.ControlX0, curve.ControlY0, curve.ControlX1, curve.ControlY1, curve.EndX, curve.EndY, out x, out y, out width, out height);
						}
						if (mergeRect == null) mergeRect = new RefRectD(x, y, width, height); else mergeRect.Union(x, y, width, height);
						break;
					}
					case ConstructType.Rectangle:
					{
						Rectangle rectangle = (Rectangle)construct;
						if (transform == null)
						{
							if (mergeRect == null) mergeRect = new RefRectD(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height); else mergeRect.Union(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
						}
						else
						{
							TetradNumeric x, y, width, height;
							transform.GetRectBounds(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height, out x, out y, out width, out height);
							if (mergeRect == null) mergeRect = new RefRectD(x, y, width, height); else mergeRect.Union(x, y, width, height);
						}
						break;
					}
				}
				// The next edge starts where this element ends; for a subpath that is its X,Y.
				startPoint.X = construct.EndX;
				startPoint.Y = construct.EndY;
			}
			return mergeRect;
		}
		public void AddRectangle(TetradNumeric x, TetradNumeric y, TetradNumeric width, TetradNumeric height)
		{
			constructs.Add(lastSubpath = new Rectangle(x, y, width, height));
		}
		/// <summary>
		/// Adds a straight line back to the latest subpath's origin unless the last element already
		/// ends there. It does nothing when no subpath has been recorded.
		/// </summary>
		public void Close()
		{
			if (lastSubpath != null)
			{
				IConstruct construct = constructs[constructs.Count - 1];
				if (construct.EndX != lastSubpath.X || construct.EndY != lastSubpath.Y) constructs.Add(new Line(lastSubpath.X, lastSubpath.Y));
			}
		}
		public void MoveTo(TetradNumeric x, TetradNumeric y)
		{
			if (constructs.Count > 0)
			{
				// Consecutive MoveTo calls replace the pending Start instead of stacking empty
				// subpaths.
				Start start = constructs[constructs.Count - 1] as Start;
				if (start != null)
				{
					start.X = x;
					start.Y = y;
					return;
				}
			}
			constructs.Add(lastSubpath = new Start(x, y));
		}
		public void AddLine(TetradNumeric x, TetradNumeric y)
		{
			// An edge needs a preceding element to start from, so on an empty path the call is
			// ignored; the same holds for both AddCurve overloads.
			if (constructs.Count > 0)
			{
				constructs.Add(new Line(x, y));
			}
		}
		public void AddCurve(TetradNumeric controlX0, TetradNumeric controlY0, TetradNumeric controlX1, TetradNumeric controlY1, TetradNumeric endX, TetradNumeric endY)
		{
			if (constructs.Count > 0)
			{
				constructs.Add(new Curve(controlX0, controlY0, controlX1, controlY1, endX, endY));
			}
		}
		/// <summary>
		/// Builds a cubic from one given control point. With Control.Start the second control point
		/// equals the end point; with Control.End the first control point is the current point, the
		/// end of the last element.
		/// </summary>
		public void AddCurve(Control control, TetradNumeric controlX, TetradNumeric controlY, TetradNumeric endX, TetradNumeric endY)
		{
			if (constructs.Count > 0)
			{
				Curve tmp;
				if (control == Control.Start)
				{
					tmp = new Curve(controlX, controlY, endX, endY, endX, endY);
				}
				else
				{
					IConstruct construct = constructs[constructs.Count - 1];
					tmp = new Curve(construct.EndX, construct.EndY, controlX, controlY, endX, endY);
				}
				constructs.Add(tmp);
			}
		}
	}
}
