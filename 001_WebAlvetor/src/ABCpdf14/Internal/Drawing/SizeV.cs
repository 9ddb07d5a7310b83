/*
 * Holds a double-precision width and height pair with no validation; zero or negative values are
 * stored as given.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14;

namespace WebAlvetor.ABCpdf14.Internal.Drawing
{
    [StructLayout(LayoutKind.Auto)]
    [DebuggerDisplay("{Width}, {Height}")]
    internal struct SizeV
    {
        public double Width;
        public double Height;

        public SizeV(double width, double height)
        {
            this.Width = width;
            this.Height = height;
        }
    }
}
