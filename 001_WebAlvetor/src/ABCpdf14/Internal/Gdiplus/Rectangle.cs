/*
 * An integer pixel rectangle holding an origin and a size, passed by reference to the native
 * LockBits call.
 */
namespace WebAlvetor.ABCpdf14.Internal.Gdiplus
{
    internal struct Rectangle
    {
        public Rectangle(int x, int y, int width, int height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public int X;
        public int Y;
        public int Width;
        public int Height;
    }
}
