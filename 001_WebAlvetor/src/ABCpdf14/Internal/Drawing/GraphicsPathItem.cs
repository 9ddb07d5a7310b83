/*
 * Walks the segments of a path held in a GraphicsPathV, whose Types and Points arrays run in
 * parallel, and reads or edits the points of the segment at Pos. The numeric value of a segment's
 * type sets how many points it spans, so a Bezier takes two control points plus an end point while
 * other segments take one. StartPos and EndPos bound the walk, and the navigation methods return
 * false once Pos leaves that range.
 */
using System;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal.Drawing {
	[StructLayout(LayoutKind.Auto)]
	internal struct GraphicsPathItem {
		public enum Location {
			Start = 0,
			End = 1,
		}
		public GraphicsPathV.PointType Type {
			get { return Path.Types[Pos] & GraphicsPathV.PointType.TypeMask; }
		}
		public bool IsMove {
			get { return (Path.Types[Pos] & GraphicsPathV.PointType.TypeMask) == GraphicsPathV.PointType.Start; }
		}
		public bool IsLine {
			get { return (Path.Types[Pos] & GraphicsPathV.PointType.TypeMask) == GraphicsPathV.PointType.Line; }
		}
		public bool IsBezier {
			get { return (Path.Types[Pos] & GraphicsPathV.PointType.TypeMask) == GraphicsPathV.PointType.Bezier; }
		}
		public bool IsClosed {
			// A Bezier's closed flag is read from its third point, the end point at Pos + 2.
			get { return (Path.Types[Type == GraphicsPathV.PointType.Bezier ? Pos + 2 : Pos] & GraphicsPathV.PointType.Closed) != 0; }
		}
		public bool MoveNext() {
			// The type's value is the step, and a zero value still steps one point so the cursor
			// never stalls.
			var sz = (int)Type;
			int newPos = Pos + (sz > 0 ? sz : 1);
			Pos = newPos;
			return newPos <= (EndPos ?? Path.PointCount - 1);
		}
		public bool MovePrev() {
			// The step back is the type stored just before Pos, the last point of the previous
			// segment; at Pos 0 it steps one to -1, which fails the check when StartPos is 0.
			var sz = Pos > 0 ? (int)(Path.Types[Pos - 1] & GraphicsPathV.PointType.TypeMask) : 1;
			int newPos = Pos - (sz > 0 ? sz : 1);
			Pos = newPos;
			return newPos >= StartPos;
		}
		public bool Move(Location location) {
			if (location == Location.Start) {
				Pos = StartPos;
				return Pos <= (EndPos ?? Path.PointCount - 1);
			} else {
				// Placing Pos one past the last point lets MovePrev land on the final segment.
				Pos = (EndPos ?? Path.PointCount - 1) + 1;
				return MovePrev();
			}
		}
		/// <summary>
		/// Returns how many steps succeeded, negative when moving back; Move(5) with two segments
		/// ahead returns 2.
		/// </summary>
		public int Move(int distance) {
			if (distance > 0) {
				for (int i = 0; i < distance; i++)
				{
					if (!MoveNext())
						return i;
				}
			}
			if (distance < 0) {
				for (int i = 0; i > distance; i--)
				{
					if (!MovePrev())
						return i;
				}
			}
			return distance;
		}
		public void Clear(PointV pt) {
			// A move segment is cleared as one point, and every cleared point becomes a Start at
			// pt.
			var type = Type == GraphicsPathV.PointType.Start ? GraphicsPathV.PointType.Line : Type;
			var sz = (int)type;
			for (var i = 0; i < sz; i++) {
				Path.Types[Pos + i] = GraphicsPathV.PointType.Start;
				Path.Points[Pos + i] = pt;
			}
		}
		/// <summary>
		/// The point before Pos, where this segment begins; at Pos 0 there is none, so it reads as
		/// default and writes are dropped.
		/// </summary>
		public PointV Pt1 {
			get { return Pos > 0 ? Path.Points[Pos - 1] : default(PointV); }
			set { if (Pos > 0) Path.Points[Pos - 1] = value; }
		}
		public PointV Ctl0 {
			// For non-Bezier segments the control points fall back to the end points, and setting
			// them does nothing.
			get { return Type == GraphicsPathV.PointType.Bezier ? Path.Points[Pos] : Pt1; }
			set { if (Type == GraphicsPathV.PointType.Bezier) Path.Points[Pos] = value; }
		}
		public PointV Ctl1 {
			get { return Type == GraphicsPathV.PointType.Bezier ? Path.Points[Pos + 1] : Pt2; }
			set { if (Type == GraphicsPathV.PointType.Bezier) Path.Points[Pos + 1] = value; }
		}
		public PointV Pt2 {
			get { return Path.Points[Type == GraphicsPathV.PointType.Bezier ? Pos + 2 : Pos]; }
			set { Path.Points[Type == GraphicsPathV.PointType.Bezier ? Pos + 2 : Pos] = value; }
		}
		// ctor
		public GraphicsPathItem(GraphicsPathV path)
			: this(path, 0) {
		}
		public GraphicsPathItem(GraphicsPathV path, int pos) {
			Path = path; Pos = pos; StartPos = 0; EndPos = null;
		}
		public GraphicsPathItem(GraphicsPathV path, int pos, int start, int end) {
			Path = path; Pos = pos; StartPos = start; EndPos = end;
		}
		public GraphicsPathV Path;
		public int Pos;
		public int StartPos;
		/// <summary>
		/// Null means the walk runs to the path's last point.
		/// </summary>
		public int? EndPos;
	}
}
