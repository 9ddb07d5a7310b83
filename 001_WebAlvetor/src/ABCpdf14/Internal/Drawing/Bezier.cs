/*
 * Stores a cubic Bezier as four control values per axis and provides bounds, in-place point
 * transforms, point evaluation, subdivision and tests against lines. The line tests project both
 * axes onto a direction to get a one-dimensional cubic and shift it so that its roots are where
 * the curve meets the line. They then keep only roots inside the parameter range whose position
 * along the line fits the test. Split repeatedly divides any piece whose Flatness exceeds the
 * limit, at the sampled point farthest from its chord.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal.Drawing;

// Represents a cubic Bezier
[StructLayout(LayoutKind.Auto)]
internal partial struct Bezier {

	/// <summary>
	/// Start, first control, second control and end are V0..V3 of each axis; keeping the axes apart
	/// lets Project mix them.
	/// </summary>
	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private Axis x;
	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private Axis y;

	public Bezier(PointV start, PointV ctrl0, PointV ctrl1, PointV end) {
		this.x = new Axis(start.X, ctrl0.X , ctrl1.X , end.X);
		this.y = new Axis(start.Y, ctrl0.Y , ctrl1.Y , end.Y);
	}

	public PointV Start {
		get => new PointV(x.V0 , y.V0 );
	}

	public PointV Ctrl0 {
		get => new PointV(x.V1 , y.V1 );
	}

	public PointV Ctrl1 {
		get => new PointV(x.V2 , y.V2 );
	}

	public PointV End {
		get => new PointV(x.V3 , y.V3 );
	}

	public override string ToString() => $"{am.bkk(-916369840)}{Start}{am.bkk(-916369830)}{Ctrl0}{am.bkk(-916369849)}{Ctrl1}{am.bkk(-916369872)}{End}";

	public RectV GetBounds() {
		//get bounding box for curve
		double bminx, bmaxx;
		x.GetRange(out bminx, out bmaxx);
		double bminy, bmaxy;
		y.GetRange(out bminy, out bmaxy);

		return new RectV(bminx, bminy, bmaxx - bminx, bmaxy - bminy);
	}

	/// <summary>
	/// Each Transform method changes this struct in place, so calling it on a copy, such as a
	/// readonly field, loses the change.
	/// </summary>
	public void TransformStart(in MatrixV matrix) {
		matrix.TransformPoint(x.V0, y.V0, out this.x.V0, out this.y.V0);
	}

	public void TransformCtrl0(in MatrixV matrix) {
		matrix.TransformPoint(x.V1, y.V1, out this.x.V1, out this.y.V1);
	}

	public void TransformCtrl1(in MatrixV matrix) {
		matrix.TransformPoint(x.V2, y.V2, out this.x.V2, out this.y.V2);
	}

	public void TransformEnd(in MatrixV matrix) {
		matrix.TransformPoint(x.V3, y.V3, out this.x.V3, out this.y.V3);
	}

	/// <summary>
	/// Projects every control point onto the direction (r0, r1), giving a one-dimensional Bezier
	/// that is then converted to cubic form.
	/// </summary>
	private Cubic Project(double r0, double r1) {
		Axis tmp = new Axis(
			x.V0 * r0 + y.V0 * r1,
			x.V1 * r0 + y.V1 * r1,
			x.V2 * r0 + y.V2 * r1,
			x.V3 * r0 + y.V3 * r1
		);
		return tmp.ToCubic();
	}

	/// <summary>
	/// Returns how many real roots GetRealRoots writes to t0..t2 for where the curve meets the
	/// infinite line through pt0 and pt1; roots outside 0..1 are not filtered here.
	/// </summary>
	public int LineIntersections(PointV pt0, PointV pt1, ref double t0, ref double t1, ref double t2) {
		// transform into line-space
		double tmpr0 = pt1.X - pt0.X;
		double tmpr1 = pt1.Y - pt0.Y;
		int exp = ExMath.MakeAlmostUnitVector(ref tmpr0, ref tmpr1);
		// With normal (-dy, dx), a point p lies on the line when -dy*p.X + dx*p.Y + pt0.X*pt1.Y -
		// pt0.Y*pt1.X = 0, so adding that constant to A0 puts the roots on the line; LdExp applies
		// the 2^-exp scale reported in exp.
		Cubic cubic = Project(-tmpr1, tmpr0);
		cubic.A0 += ExMath.LdExp(pt0.X * pt1.Y - pt0.Y * pt1.X, -exp);	//correspond to new line equation

		// exclude equal signs
		if ((cubic.A0 > 0.0) && (cubic.A1 >= 0.0) && (cubic.A2 >= 0.0) && (cubic.A3 >= 0.0))
			return 0;
		// This test and the one before treat a nonzero A0 with all other coefficients on its side
		// of zero as no crossing.
		if ((cubic.A0 < 0.0) && (cubic.A1 <= 0.0) && (cubic.A2 <= 0.0) && (cubic.A3 <= 0.0))
			return 0;

		//we now have our polynomial which calculates t.

		//get number of directed edge crosings
		return cubic.GetRealRoots(false, ref t0, ref t1, ref t2);
	}

	/// <summary>
	/// Segment test: a root counts only if t is within 0..1 and the curve's position along the line
	/// falls between the positions of pt0 and pt1.
	/// </summary>
	public bool IntersectsLine(PointV pt0, PointV pt1) {
		// transform into line-space
		double tmpr0 = pt1.X - pt0.X;
		double tmpr1 = pt1.Y - pt0.Y;
		int exp = ExMath.MakeAlmostUnitVector(ref tmpr0, ref tmpr1);
		Cubic cubic = Project(-tmpr1, tmpr0);
		cubic.A0 += ExMath.LdExp(pt0.X * pt1.Y - pt0.Y * pt1.X, -exp);	//correspond to new line equation

		// exclude equal signs
		if ((cubic.A0 > 0.0) && (cubic.A1 >= 0.0) && (cubic.A2 >= 0.0) && (cubic.A3 >= 0.0))
			return false;
		if ((cubic.A0 < 0.0) && (cubic.A1 <= 0.0) && (cubic.A2 <= 0.0) && (cubic.A3 <= 0.0))
			return false;

		//we now have our polynomial which calculates t.

		//get number of directed edge crossings
		double t0, t1, t2;
		t0 = 0.0;
		t1 = 0.0;
		t2 = 0.0;

		int cross = cubic.GetRealRoots(false, ref t0, ref t1, ref t2);

		// The endpoints are projected onto the line direction and compared with the curve's
		// projection at each root.
		if (cross > 0) {
			// p0.X * a + p0.Y * b
			double vec0 = pt0.X * tmpr0 + pt0.Y * tmpr1;
			// p1.X * a + p1.Y * b
			double vec1 = pt1.X * tmpr0 + pt1.Y * tmpr1;
			// gottmpr0 records that the cubic already holds the along-line projection, so that
			// projection is built only once.
			bool gottmpr0 = false;

			// for each root, check whether vector of curve is ok
			if (t0 >= 0 && t0 <= 1.0) {
				gottmpr0 = true;
				cubic = Project(tmpr0, tmpr1);
				double v0 = cubic.GetV(t0);
				if (v0 >= vec0 && v0 <= vec1)
					return true;
			}
			if (cross > 1 && t1 >= 0 && t1 <= 1.0) {
				if (!gottmpr0) {
					gottmpr0 = true;
					cubic = Project(tmpr0, tmpr1);
				}
				double v1 = cubic.GetV(t1);
				if (v1 >= vec0 && v1 <= vec1)
					return true;
			}
			if (cross > 2 && t2 >= 0 && t2 <= 1.0) {
				if (!gottmpr0) {
					cubic = Project(tmpr0, tmpr1);
				}
				double v2 = cubic.GetV(t2);
				if (v2 >= vec0 && v2 <= vec1)
					return true;
			}
		}
		return false;
	}

	/// <summary>
	/// After subtracting NormV, returns the sign of A0 when roots strictly inside 0..1 cross the
	/// part of the line beyond VecV an odd number of times; otherwise returns 0.
	/// </summary>
	public int CrossesLine(in PointLine line) {
		// transform into line-space
		Cubic cubic = Project(line.NormX, line.NormY);
		cubic.A0 -= line.NormV;

		// check intersects.
		int sgn = (cubic.A0 > 0.0 ? 1 : cubic.A0 < 0.0 ? -1 : 0);
		if (sgn == 0)
			return 0; // exactly on the line
		if ((cubic.A0 > 0.0) && (cubic.A1 >= 0.0) && (cubic.A2 >= 0.0) && (cubic.A3 >= 0.0))
			return 0; // cannot cross
		if ((cubic.A0 < 0.0) && (cubic.A1 <= 0.0) && (cubic.A2 <= 0.0) && (cubic.A3 <= 0.0))
			return 0; // cannot cross

		// get number of directed edge crossings
		double t0, t1, t2;
		t0 = 0.0;
		t1 = 0.0;
		t2 = 0.0;
		int cross = cubic.GetRealRoots(true, ref t0, ref t1, ref t2);
		if (cross > 0) {
			// count the number of times we cross the "flat" part of 
			// the curve (as opposed to the end part which is outside 
			// of the config view)
			int count = 0;
			bool gottmpr0 = false;
			if (t0 > 0 && t0 < 1) {
				// find if t0 value is valid
				gottmpr0 = true;
				cubic = Project(line.VecX, line.VecY);
				if (cubic.GetV(t0) > line.VecV)
					count++;
			}
			if (cross > 1 && t1 > 0 && t1 < 1) {
				if (!gottmpr0) {
					gottmpr0 = true;
					cubic = Project(line.VecX, line.VecY);
				}
				if (cubic.GetV(t1) > line.VecV)
					count++;
			}
			if (cross > 2 && t2 > 0 && t2 < 1) {
				if (!gottmpr0) {
					cubic = Project(line.VecX, line.VecY);
				}
				if (cubic.GetV(t2) > line.VecV)
					count++;
			}
			if ((count & 1) == 0) // only adjust if intersect exists
				return 0;
			return sgn;
		}

		return 0;
	}

	// convert quadratic bezier control point to cubic control point
	public static PointV GetCtrlFromQBezier(PointV start, PointV ctrl) =>
		new PointV((start.X + 2.0 * ctrl.X) / 3.0, (start.Y + 2.0 * ctrl.Y) / 3.0);

	/// <summary>
	/// A straight segment with controls at thirds gives zero: Start (0,0), Ctrl0 (1,0), Ctrl1 (2,0)
	/// and End (3,0) give 3 - 0 - 3 = 0 and 6 - 6 - 0 = 0. The terms are squared, so the limit is a
	/// squared distance.
	/// </summary>
	public double Flatness {
		get {
			double tmpr0 = 3.0 * Ctrl0.X - 2.0 * Start.X - End.X; tmpr0 *= tmpr0;
			double tmpr1 = 3.0 * Ctrl0.Y - 2.0 * Start.Y - End.Y; tmpr1 *= tmpr1;
			double tmpr2 = 3.0 * Ctrl1.X - 2.0 * End.X - Start.X; tmpr2 *= tmpr2;
			double tmpr3 = 3.0 * Ctrl1.Y - 2.0 * End.Y - Start.Y; tmpr3 *= tmpr3;
			return Math.Max(tmpr0, tmpr2) + Math.Max(tmpr1, tmpr3);
		}
	}

	/// <summary>
	/// Splits each piece over the limit in two at FindSplitPoint and repeats whole passes until a
	/// pass adds nothing; the pieces stay in order from Start to End.
	/// </summary>
	public List<Bezier> Split(double flatness) {
		List<Bezier> l = new List<Bezier>();
		l.Add(this);

		int count;
		do {
			count = l.Count;
			// Walking backwards keeps the insert at i + 1 from shifting pieces not yet visited in
			// this pass.
			for (int i = l.Count - 1; i >= 0; i--) {
				Bezier b = l[i];
				if (b.Flatness > flatness) {
					double t = this.FindSplitPoint(b, 4);
					BezierPair bt = b.SplitAt(t);
					l[i] = bt.Item1;
					l.Insert(i + 1, bt.Item2);
				}
			}
		} while (count != l.Count);

		return l;
	}

	/// <summary>
	/// Samples t = 1/maxCount up to (maxCount-1)/maxCount and returns the t where the curve point
	/// lies farthest from the chord point at the same t; with 4 that is 0.25, 0.5 or 0.75, and
	/// below 2 it returns 0.5.
	/// </summary>
	private double FindSplitPoint(in Bezier b, int maxCount) {
		if (maxCount < 2)
			return 0.5;

		double maxDist = double.MinValue;
		double best_t = 0.5;
		for (int i = 1; i < maxCount; i++) {
			double t = (double)i / maxCount;
			PointV pa = b.GetPoint(t);
			PointV pb = PointV.Tween(b.Start, b.End, t);
			double dist = pa.Distance(pb);
			if (dist > maxDist) {
				maxDist = dist;
				best_t = t;
			}
		}
		return best_t;
	}

	/// <summary>
	/// De Casteljau split: repeated interpolation at t gives f, the curve point at t, with Start,
	/// a, d, f and f, e, c, End as the two halves; t is clamped to 0..1.
	/// </summary>
	public BezierPair SplitAt(double t) {
		t = Math.Max(0, Math.Min(1, t));
		PointV a = PointV.Tween(Start, Ctrl0, t);
		PointV b = PointV.Tween(Ctrl0, Ctrl1, t);
		PointV c = PointV.Tween(Ctrl1, End, t);
		PointV d = PointV.Tween(a, b, t);
		PointV e = PointV.Tween(b, c, t);
		PointV f = PointV.Tween(d, e, t);

		Bezier bez1 = new Bezier(Start, a, d, f);
		Bezier bez2 = new Bezier(f, e, c, End);

		return new BezierPair(in bez1, in bez2);
	}

	/// <summary>
	/// Cubic Bernstein weights, clamped to 0..1; at t = 0.5 they are 1/8, 3/8, 3/8 and 1/8.
	/// </summary>
	public PointV GetPoint(double t) {
		t = Math.Max(0, Math.Min(1, t));

		double s = 1.0 - t;
		double mst = s * s * s;
		double mt = 3.0 * s * s * t;
		double nmt = 3.0 * s * t * t;
		double ntm = t * t * t;

		return new PointV(
			mst * Start.X + mt * Ctrl0.X + nmt * Ctrl1.X + ntm * End.X,
			mst * Start.Y + mt * Ctrl0.Y + nmt * Ctrl1.Y + ntm * End.Y
		);
	}

	[StructLayout(LayoutKind.Auto)]
	private partial struct Axis {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public double V0;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public double V1;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public double V2;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public double V3;

		public Axis(double a, double b, double c, double d) {
			V0 = a;
			V1 = b;
			V2 = c;
			V3 = d;
		}
	}

	/// <summary>
	/// The two halves from SplitAt, with Item1 first along the curve.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	internal struct BezierPair {
		public Bezier Item1;
		public Bezier Item2;
		public BezierPair(in Bezier v1, in Bezier v2) {
			this.Item1 = v1;
			this.Item2 = v2;
		}
	}

}
