/*
 * Holds an Atom and an IndirectObject together in one mutable object. Either may be null, and the
 * parameterless constructor leaves both null.
 */
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Operations
{
    public class AtomAndObject
    {
        Atom atom;
        IndirectObject obj;
        public AtomAndObject(Atom atom, IndirectObject obj)
        {
            this.Atom = atom;
            this.Object = obj;
        }
        public AtomAndObject()
            : this((Atom)null, (IndirectObject)null)
        {
        }
        public Atom Atom { get => atom; set => atom = value; }
        public IndirectObject Object { get => obj; set => obj = value; }
    }
}
