/*
 * Integer counterpart of SizeV: an unvalidated width and height pair, stored exactly as passed in.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14;

namespace WebAlvetor.ABCpdf14.Internal.Drawing
{
    [StructLayout(LayoutKind.Auto)]
    [DebuggerDisplay("{Width}, {Height}")]
    internal struct SizeVInt
    {
        public int Width;
        public int Height;

        public SizeVInt(int width, int height)
        {
            this.Width = width;
            this.Height = height;
        }
    }
}
