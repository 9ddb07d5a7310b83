/*
 * Pairs an atom with the indirect object it belongs to. The object is null when the atom is direct
 * or its owner is unknown.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Internal.PdfA;

[StructLayout(LayoutKind.Auto)]
internal struct ObjectAndAtom
{
    public IndirectObject Object;
    public Atom Atom;

    public ObjectAndAtom(IndirectObject obj, Atom atom)
    {
        Object = obj;
        Atom = atom;
    }

    /// <summary>
    /// The object is kept only when the atom is the validation object's own atom, either the same
    /// instance or the same native atom. Otherwise the pair gets a null object, and a null vobj
    /// also yields a null object.
    /// </summary>
    [SuppressMessage("Style", "IDE0270:Use coalesce expression", Justification = "<Pending>")]
    public static ObjectAndAtom FromValidationObject(Atom atom, ValidationObject vobj)
        => new ObjectAndAtom((vobj != null && (ReferenceEquals(atom, vobj.Atom) || Atom.NativeSame(atom, vobj.Atom))) ? vobj.Object : null, atom);
}
