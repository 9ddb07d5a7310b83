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
	}
}
