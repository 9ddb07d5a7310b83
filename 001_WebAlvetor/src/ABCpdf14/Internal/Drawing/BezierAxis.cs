using System;

namespace WebAlvetor.ABCpdf14.Internal.Drawing;

internal partial struct Bezier {
	private partial struct Axis {
		/// <summary>
		/// The curve along this axis as a polynomial in t: A0 + A1 t + A2 t² + A3 t³.
		/// </summary>
		public Cubic ToCubic() {
			return new Cubic(V0, 3.0 * (V1 - V0), 3.0 * (V0 - 2.0 * V1 + V2), V3 - V0 + 3.0 * (V1 - V2));
		}

		/// <summary>
		/// The least and greatest value the curve takes for t in [0, 1]: the end points and the turning points
		/// between them.
		/// </summary>
		public void GetRange(out double min, out double max) {
			min = Math.Min(V0, V3);
			max = Math.Max(V0, V3);
			Cubic c = ToCubic();
			// The derivative A1 + 2 A2 t + 3 A3 t² as a cubic with no t³ term.
			Cubic d = new Cubic(c.A1, 2.0 * c.A2, 3.0 * c.A3, 0.0);
			double t0 = 0.0, t1 = 0.0, t2 = 0.0;
			int n = d.GetRealRoots(false, ref t0, ref t1, ref t2);
			double[] roots = { t0, t1, t2 };
			for (int i = 0; i < n; i++) {
				if (roots[i] > 0.0 && roots[i] < 1.0) {
					double v = c.GetV(roots[i]);
					min = Math.Min(min, v);
					max = Math.Max(max, v);
				}
			}
		}
	}
}
