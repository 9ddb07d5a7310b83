/*
 * Blends the start and end values of a morph by a 16-bit ratio. RatioMath holds the linear blend
 * for doubles and builds the rectangle, matrix and colour blends on it. Each Ratio struct pairs a
 * start value with an end value and hands both to RatioMath, so all of them blend by one formula.
 */
using System.Runtime.InteropServices;

namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// Morph shapes hold each value twice, at the start (Value0) and at the end (Value1) of the
	/// morph; a ratio from 0 to 65535 picks a value between them.
	/// </summary>
	static class RatioMath {
		public static double Interpolate(ushort ratio, double v0, double v1) {
			// Ratio 0 yields v0 and 65535 yields v1; for v0 = 0, v1 = 100 and ratio 32768 the
			// result is 100 * 32768 / 65535, about 50.0008.
			return v0 + (v1 - v0) * ratio / 65535.0;
		}

		public static RectD Interpolate(ushort ratio, RectI v0, RectI v1) {
			double x = Interpolate(ratio, v0.X, v1.X);
			double y = Interpolate(ratio, v0.Y, v1.Y);
			// The far edges are blended, not the sizes, and each size is the blended far edge
			// minus the blended origin: X from 0 to 100 with Right from 50 to 300 gives, at ratio
			// 65535, X 100 and Width 200.
			return new RectD(x, y, Interpolate(ratio, v0.Right, v1.Right) - x, Interpolate(ratio, v0.Bottom, v1.Bottom) - y);
		}

		public static MatrixD Interpolate(ushort ratio, ref SwfMatrix v0, ref SwfMatrix v1) {
			// Fixed-point entries are blended as doubles through Float; the translations are
			// blended as they are.
			return new MatrixD(
				Interpolate(ratio, v0.ScaleX.Float, v1.ScaleX.Float),
				Interpolate(ratio, v0.RotateSkew0.Float, v1.RotateSkew0.Float),
				Interpolate(ratio, v0.RotateSkew1.Float, v1.RotateSkew1.Float),
				Interpolate(ratio, v0.ScaleY.Float, v1.ScaleY.Float),
				Interpolate(ratio, v0.TranslateX, v1.TranslateX),
				Interpolate(ratio, v0.TranslateY, v1.TranslateY));
		}

		public static Argb Interpolate(ushort ratio, Argb v0, Argb v1) {
			// Each channel is blended on its own and passed through StaticMath.ClampToByte before
			// the colour is rebuilt.
			return Argb.FromArgb(
				StaticMath.ClampToByte(Interpolate(ratio, v0.A, v1.A)),
				StaticMath.ClampToByte(Interpolate(ratio, v0.R, v1.R)),
				StaticMath.ClampToByte(Interpolate(ratio, v0.G, v1.G)),
				StaticMath.ClampToByte(Interpolate(ratio, v0.B, v1.B)));
		}
	}

	[StructLayout(LayoutKind.Auto)]
	struct RatioPoint {
		public PointI Value0, Value1;

		public override bool Equals(object obj) {
			return obj is RatioPoint v && this == v;
		}

		public override int GetHashCode() {
			// Each coordinate is shifted by a different byte before the XOR; equal points hash
			// alike, since == compares the same four values.
			return Value0.X ^ (Value0.Y << 8) ^ (Value1.X << 16) ^ (Value1.Y << 24);
		}

		public static bool operator ==(RatioPoint v0, RatioPoint v1) {
			return v0.Value0 == v1.Value0 && v0.Value1 == v1.Value1;
		}

		public static bool operator !=(RatioPoint v0, RatioPoint v1) {
			return !(v0 == v1);
		}

		public PointD Interpolate(ushort ratio) {
			return new PointD(RatioMath.Interpolate(ratio, Value0.X, Value1.X), RatioMath.Interpolate(ratio, Value0.Y, Value1.Y));
		}

		public static explicit operator RatioPointD(RatioPoint v) {
			return new RatioPointD(v.Value0, v.Value1);
		}
	}

	[StructLayout(LayoutKind.Auto)]
	struct RatioPointD {
		public PointD Value0, Value1;

		public RatioPointD(PointD value0, PointD value1) {
			Value0 = value0;
			Value1 = value1;
		}
	}

	[StructLayout(LayoutKind.Auto)]
	struct RatioColor {
		public Argb Value0, Value1;

		public Argb Interpolate(ushort ratio) {
			return RatioMath.Interpolate(ratio, Value0, Value1);
		}
	}

	[StructLayout(LayoutKind.Auto)]
	struct RatioUShort {
		public ushort Value0, Value1;

		public double Interpolate(ushort ratio) {
			return RatioMath.Interpolate(ratio, Value0, Value1);
		}
	}

	[StructLayout(LayoutKind.Auto)]
	struct RatioByte {
		public byte Value0, Value1;

		public double Interpolate(ushort ratio) {
			return RatioMath.Interpolate(ratio, Value0, Value1);
		}
	}

	[StructLayout(LayoutKind.Auto)]
	struct RatioFixed16 {
		public Fixed16 Value0, Value1;

		public double Interpolate(ushort ratio) {
			return RatioMath.Interpolate(ratio, Value0.Float, Value1.Float);
		}
	}
}
