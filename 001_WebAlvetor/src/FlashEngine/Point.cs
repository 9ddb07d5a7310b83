/*
 * Two point structs, one with double and one with int coordinates, each compared exactly by
 * coordinate; a PointI converts to a PointD implicitly. Length2 gives the squared length without a
 * square root, so (3, 4) gives 25 where Length gives 5.
 */
using System;
using System.Runtime.InteropServices;

namespace WebAlvetor.FlashEngine {
	[StructLayout(LayoutKind.Auto)]
	struct PointD : IEquatable<PointD> {
		public double X, Y;

		public PointD(double x, double y) {
			X = x;
			Y = y;
		}

		public double Length2() {
			return X * X + Y * Y;
		}

		public double Length() {
			return Math.Sqrt(X * X + Y * Y);
		}

		/// <summary>
		/// Object equality and hashing defer to ValueType, while the typed Equals and the operators
		/// compare X and Y directly.
		/// </summary>
		public override bool Equals(Object obj) {
			return base.Equals(obj);
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		public bool Equals(PointD v) {
			// double.Equals treats NaN as equal to NaN, so a NaN point equals itself here and
			// under == as well.
			return X.Equals(v.X) && Y.Equals(v.Y);
		}

		public static bool operator ==(PointD v0, PointD v1) {
			return v0.X.Equals(v1.X) && v0.Y.Equals(v1.Y);
		}

		public static bool operator !=(PointD v0, PointD v1) {
			return !v0.X.Equals(v1.X) || !v0.Y.Equals(v1.Y);
		}

		public static implicit operator PointD(PointI v) {
			return new PointD(v.X, v.Y);
		}
	}

	[StructLayout(LayoutKind.Auto)]
	struct PointI : IEquatable<PointI> {
		public int X, Y;

		public PointI(int x, int y) {
			X = x;
			Y = y;
		}

		public override bool Equals(Object obj) {
			return base.Equals(obj);
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		public bool Equals(PointI v) {
			return X.Equals(v.X) && Y.Equals(v.Y);
		}

		public static bool operator ==(PointI v0, PointI v1) {
			return (v0.X == v1.X && v0.Y == v1.Y);
		}

		public static bool operator !=(PointI v0, PointI v1) {
			return (v0.X != v1.X || !(v0.Y == v1.Y));
		}
	}

}
