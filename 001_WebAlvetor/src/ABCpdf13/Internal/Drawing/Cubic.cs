/*
 * Represents the cubic A0 + A1·t + A2·t² + A3·t³ and finds its real roots. GetRealRoots drops to
 * the quadratic helper or a linear or cube-root formula when leading coefficients vanish or are
 * negligible; otherwise it solves the depressed cubic by Cardano's formula, or the trigonometric
 * form when there are three real roots. Roots go into t0, t1, t2 in order, the return value says
 * how many are valid, and the rest are left untouched.
 */
using System;
using System.Runtime.InteropServices;
namespace WebAlvetor.ABCpdf13.Internal.Drawing {
	[StructLayout(LayoutKind.Auto)]
	internal struct Cubic {
		public double A0, A1, A2, A3;
		public Cubic(double a0, double a1, double a2, double a3) { A0 = a0; A1 = a1; A2 = a2; A3 = a3; }
		public double GetV(double t) { return A0 + t * (A1 + t * (A2 + t * A3)); }
		/// <summary>
		/// Solves A2·t² + A1·t + A0; with A1 zero the roots are ±√(−A0/A2), so A0 = −4, A2 = 1
		/// gives 2 and −2. In oddMultiplicityOnly mode a double root is reported as none.
		/// </summary>
		private int GetQuadraticRoots(bool oddMultiplicityOnly, ref double t0, ref double t1) {
			double z;
			if (ExMath.DoubleIsZero(A1)) {
				z = -A0 / A2;
				if (z < 0 || (oddMultiplicityOnly && ExMath.DoubleIsZero(z))) return 0;
				t0 = Math.Sqrt(z);
				t1 = -t0;
				return t0 == t1 ? !oddMultiplicityOnly ? 1 : 0 : 2;
			}
			if (ExMath.DoubleIsZeroRelativeToOne(A2 / A1)) {
				t0 = -A0 / A1;
				return 1;
			}
			z = A1 * A1 - 4 * A2 * A0;
			if (ExMath.DoubleIsZero(z)) {
				if (oddMultiplicityOnly) return 0;
				t0 = -A1 / (A2 * 2);
				return 1;
			}
			if (z < 0) return 0;
			z = Math.Sqrt(z);
			t0 = (z - A1) / (A2 * 2);
			t1 = (-z - A1) / (A2 * 2);
			return t0 == t1 ? !oddMultiplicityOnly ? 1 : 0 : 2;
		}
		public int GetRealRoots(bool oddMultiplicityOnly, ref double t0, ref double t1, ref double t2) {
			if (ExMath.DoubleIsZero(A3)) {
				if (ExMath.DoubleIsZero(A2)) {
					if (ExMath.DoubleIsZero(A1)) return 0;
					t0 = -A0 / A1;
					return 1;
				}
				return GetQuadraticRoots(oddMultiplicityOnly, ref t0, ref t1);
			}
			if (!ExMath.DoubleIsZero(A2)) {
				if (ExMath.DoubleIsZeroRelativeToOne(A3 / A2)) return GetQuadraticRoots(oddMultiplicityOnly, ref t0, ref t1);
				if (!ExMath.DoubleIsZero(A1) && ExMath.DoubleIsZeroRelativeToOne(A3 / A1) && ExMath.DoubleIsZeroRelativeToOne(A2 / A1)) {
					t0 = -A0 / A1;
					return 1;
				}
			} else if (!ExMath.DoubleIsZero(A1)) {
				if (ExMath.DoubleIsZeroRelativeToOne(A3 / A1)) {
					t0 = -A0 / A1;
					return 1;
				}
			} else {
				t0 = ExMath.Cbrt(-A0 / A3);
				return 1;
			}
			double p, q, a, d;
			// e is the shift t = x − e; the code's p is the constant term and q the linear
			// coefficient of the depressed cubic x³ + q·x + p.
			double e = A2 / (3 * A3);
			if (ExMath.DoubleIsZero(A2 / A3)) {
				p = A0 / A3;
				q = A1 / A3;
			} else {
				p = ((2 * A2 * A2 / A3 - 9 * A1) * A2 / (27 * A3) + A0) / A3;
				q = (A1 - A2 * A2 / (3 * A3)) / A3;
			}
			if (ExMath.DoubleIsZero(q) || (!ExMath.DoubleIsZero(p) && ExMath.DoubleIsZeroRelativeToOne(q))) {
				t0 = ExMath.Cbrt(-p) - e;
				return 1;
			}
			if (ExMath.DoubleIsZeroRelativeToOne(p)) {
				t0 = -e;
				if (q > 0) return 1;
				a = Math.Sqrt(-q);
				t1 = t0 + a;
				t2 = t0 - a;
				return 3;
			}
			// After halving p, d = p² + q³/27 is the discriminant: zero gives a simple and a
			// double root, positive one real root, negative three.
			p /= 2;
			d = p * p + (q * (q * q)) / 27;
			if (ExMath.DoubleIsZero(d)) {
				a = ExMath.Cbrt(p);
				t0 = -2 * a - e;
				if (oddMultiplicityOnly) return 1;
				t1 = a - e;
				return 2;
			}
			if (d > 0) {
				d = Math.Sqrt(d);
				t0 = ExMath.Cbrt(d - p) - ExMath.Cbrt(d + p) - e;
				return 1;
			}
			d = Math.Atan2(Math.Sqrt(-d), -p);
			a = 2 * Math.Sqrt(-q / 3);
			t0 = a * Math.Cos(d / 3) - e;
			t1 = a * Math.Cos((d + 2 * Math.PI) / 3) - e;
			t2 = a * Math.Cos((d - 2 * Math.PI) / 3) - e;
			return 3;
		}
	}
}
