/*
 * Lets validation look up a definition by object type, resolve an atom, and fetch an inherited
 * value by key.
 */
namespace WebAlvetor.ABCpdf14.Internal.PdfValidation;

using WebAlvetor.ABCpdf14.Atoms;

interface IResolver {
    ObjectDef GetDef(PdfObjectType type);
    Atom Resolve(Atom atom);
    Atom GetInherited(string s);
}
