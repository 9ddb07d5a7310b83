using System.Runtime.InteropServices;

namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// A rectangle given by its origin and size; Right and Bottom are the far edges, X + Width and
	/// Y + Height. RefRectD is its reference-type twin.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	struct RectD {
		public double X, Y, Width, Height;

		public static readonly RectD Empty = new RectD();

		public RectD(double x, double y, double width, double height) {
			X = x;
			Y = y;
			Width = width;
			Height = height;
		}

		public double Left { get { return X; } }

		public double Top { get { return Y; } }

		public double Right { get { return X + Width; } }

		public double Bottom { get { return Y + Height; } }

		public bool IsEmpty { get { return Width == 0.0 || Height == 0.0; } }
		public bool HasArea { get { return Width > 0.0 && Height > 0.0; } }

		public bool IsFinite { get { return double.IsFinite(X) && double.IsFinite(Y) && double.IsFinite(Width) && double.IsFinite(Height); } }

		public PointD Location { get { return new PointD(X, Y); } }

		public PointD TopRight { get { return new PointD(Right, Top); } }

		public PointD BottomRight { get { return new PointD(Right, Bottom); } }

		public PointD BottomLeft { get { return new PointD(Left, Bottom); } }

		/// <summary>
		/// Grows the rectangle to take in the point.
		/// </summary>
		public void Union(PointD point) {
			double left = System.Math.Min(Left, point.X), top = System.Math.Min(Top, point.Y);
			double right = System.Math.Max(Right, point.X), bottom = System.Math.Max(Bottom, point.Y);
			X = left;
			Y = top;
			Width = right - left;
			Height = bottom - top;
		}

		/// <summary>
		/// Grows the rectangle to take in the other one.
		/// </summary>
		public void Union(RectD rect) {
			Union(rect.Location);
			Union(new PointD(rect.Right, rect.Bottom));
		}

		/// <summary>
		/// Shrinks the rectangle to its overlap with the other one; no overlap leaves it empty at
		/// the nearer corner.
		/// </summary>
		public void Intersect(RectD rect) {
			double left = System.Math.Max(Left, rect.Left), top = System.Math.Max(Top, rect.Top);
			double right = System.Math.Min(Right, rect.Right), bottom = System.Math.Min(Bottom, rect.Bottom);
			X = left;
			Y = top;
			Width = System.Math.Max(0.0, right - left);
			Height = System.Math.Max(0.0, bottom - top);
		}
	}
}
