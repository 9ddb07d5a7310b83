/*
 * Records one operand token's kind, its start offset and length in the stream, and a dictionary
 * atom.
 */
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf14.Internal.Render;

[StructLayout(LayoutKind.Auto)]
struct OperandInStream
{
    public TokenType TokenType;
    public long Start;
    public int Length;
    public DictAtom Dict;
}
