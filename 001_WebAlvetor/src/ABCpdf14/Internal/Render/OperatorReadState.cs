/*
 * Holds a nesting depth plus two long offsets for the stream start and the current start.
 */
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal.Render;

[StructLayout(LayoutKind.Auto)]
struct OperatorReadState
{
    public int Depth;
    public long StreamStart;
    public long Start;
}
