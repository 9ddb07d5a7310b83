/*
 * Names where a direct object sits inside its parent. It holds either a dictionary with an entry
 * key, with Index left at zero, or an array with a position, with Entry left null.
 */
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Internal.PdfA;

[StructLayout(LayoutKind.Auto)]
internal struct DirectParent
{
    public readonly Atom Atom;
    public readonly string Entry;
    public readonly int Index;

    public DirectParent(DictAtom atom, string entry)
        : this(atom, entry, true)
    { }

    public DirectParent(DictAtom atom, string entry, bool check)
    {
        Atom = atom;
        Entry = entry;
        Index = 0;
    }

    public DirectParent(ArrayAtom atom, int index)
    {
        Atom = atom;
        // A null Entry is what marks an array parent.
        Entry = null;
        Index = index;
    }
}
