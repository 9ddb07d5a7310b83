/*
 * Native rectangle given by four int edges: left, top, right and bottom.
 */
namespace WebAlvetor.Ole.Interop
{
    internal struct RECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    };
}
