using System.Runtime.InteropServices;

namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// An integer rectangle given by its origin and size (SWF twips); Right and Bottom are the far
	/// edges, X + Width and Y + Height.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	struct RectI {
		public int X, Y, Width, Height;

		public RectI(int x, int y, int width, int height) {
			X = x;
			Y = y;
			Width = width;
			Height = height;
		}

		public int Left { get { return X; } }

		public int Top { get { return Y; } }

		public int Right { get { return X + Width; } }

		public int Bottom { get { return Y + Height; } }
	}
}
