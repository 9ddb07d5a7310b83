/*
 * Cubic stores the coefficients of A0 + A1·t + A2·t² + A3·t³, evaluates them with Horner's rule
 * and finds real roots, falling back to linear or quadratic forms when leading coefficients are
 * negligible.
 */
using System;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal.Drawing
{
	[StructLayout(LayoutKind.Auto)]
	internal struct Cubic
	{
		public double A0;
		public double A1;
		public double A2;
		public double A3;

		public Cubic(double a0, double a1, double a2, double a3)
		{
			A0 = a0;
			A1 = a1;
			A2 = a2;
			A3 = a3;
		}

		public double GetV(double t)
			=> A0 + t * (A1 + t * (A2 + t * A3));

		/// <summary>
		/// Solves A2·t² + A1·t + A0. When the flag is set, a double root is reported as none.
		/// </summary>
		private int RootsQuadratic(bool a, ref double t0, ref double t1)
		{
			if (ExMath.DoubleIsZero(A1)) {
				var n1 = -A0 / A2;
				if (n1 < 0 || a && ExMath.DoubleIsZero(n1))
					return 0;
				t0 = Math.Sqrt(n1);
				t1 = -t0;
				if (t0 == t1)
					return !a ? 1 /*not OddMultiplicity, just return the single coincident root*/ : 0;
				return 2;
			}
			if (ExMath.DoubleIsZeroRelativeToOne(A2 / A1)) {
				t0 = -A0 / A1;
				return 1;
			}
			var n = A1 * A1 - 4 * A2 * A0;
			if (ExMath.DoubleIsZero(n)) {
				if (a)
					return 0;
				t0 = -A1 / (A2 * 2);
				return 1;
			}
			if (n < 0)
				return 0;
			n = Math.Sqrt(n);
			t0 = (n - A1) / (A2 * 2);
			t1 = (-n - A1) / (A2 * 2);
			if (t0 == t1)
				return !a ? 1 /*not OddMultiplicity, just return the single coincident root*/ : 0;
			return 2;
		}

		/// <summary>
		/// Returns how many roots were written to t0, t1 and t2; roots beyond that count leave the
		/// refs untouched. When oddMultiplicityOnly is set, double roots are dropped.
		/// </summary>
		public int GetRealRoots(bool oddMultiplicityOnly, ref double t0, ref double t1, ref double t2)
		{
			double a, b, c, tan, coe;
			if (ExMath.DoubleIsZero(A3)) {
				if (ExMath.DoubleIsZero(A2)) {
					if (ExMath.DoubleIsZero(A1))
						return 0;
					t0 = -A0 / A1;
					return 1;
				}
				return RootsQuadratic(oddMultiplicityOnly, ref t0, ref t1);
			}
			if (ExMath.DoubleIsZero(A2)) {
				if (ExMath.DoubleIsZero(A1)) {
					t0 = ExMath.Cbrt(-A0 / A3);
					return 1;
				}
				if (ExMath.DoubleIsZeroRelativeToOne(A3 / A1)) {
					t0 = -A0 / A1;
					return 1;
				}
			} else {
				if (ExMath.DoubleIsZeroRelativeToOne(A3 / A2))
					return RootsQuadratic(oddMultiplicityOnly, ref t0, ref t1);
				if (!ExMath.DoubleIsZero(A1) && ExMath.DoubleIsZeroRelativeToOne(A3 / A1) && ExMath.DoubleIsZeroRelativeToOne(A2 / A1)) {
					t0 = -A0 / A1;
					return 1;
				}
			}
			// Substituting t = x − coe gives the depressed cubic x³ + tan·x + a.
			coe = A2 / (3 * A3); // The common addend for everything
			if (ExMath.DoubleIsZero(A2 / A3)) {
				a = A0 / A3;
				tan = A1 / A3;
			} else {
				a = (((2 * A2 * A2 / A3 - 9 * A1) * A2) / (27 * A3) + A0) / A3;
				tan = (A1 - ((A2 * A2) / (3 * A3))) / A3;
			}
			if (ExMath.DoubleIsZero(tan) || !ExMath.DoubleIsZero(a) && ExMath.DoubleIsZeroRelativeToOne(tan)) {
				t0 = ExMath.Cbrt(-a) - coe;
				return 1;
			}
			// With a ≈ 0, the roots are 0 and ±√(−tan). For example, coefficients (−6, 11, −6, 1)
			// give coe = −2, a = 0 and tan = −1, so the roots are 2, 3 and 1.
			if (ExMath.DoubleIsZeroRelativeToOne(a)) {
				t0 = -coe;
				if (tan > 0)
					return 1;
				c = Math.Sqrt(-tan);
				t1 = t0 + c;
				t2 = t0 - c;
				return 3;
			} else
				a /= 2;
			// After a is halved, b is the discriminant: positive means one real root, zero means a
			// repeated root, and negative means three real roots.
			b = a * a + tan * tan * tan / 27;
			if (ExMath.DoubleIsZero(b)) {
				c = ExMath.Cbrt(a);
				t0 = -2 * c - coe;
				if (oddMultiplicityOnly)
					return 1;

				t1 = c - coe;
				return 2;
			} else if (b > 0) {
				b = Math.Sqrt(b);
				t0 = ExMath.Cbrt(b - a) - ExMath.Cbrt(b + a) - coe;
				return 1;
			} else {
				// Three real roots come from the trigonometric form, spaced 2π/3 apart.
				b = Math.Atan2(Math.Sqrt(-b), -a);
				c = 2 * Math.Sqrt(-tan / 3);
				t0 = c * Math.Cos(b / 3) - coe;
				t1 = c * Math.Cos((b + Math.PI * 2) / 3) - coe;
				t2 = c * Math.Cos((b - Math.PI * 2) / 3) - coe;
				return 3;
			}
		}
	}
}
