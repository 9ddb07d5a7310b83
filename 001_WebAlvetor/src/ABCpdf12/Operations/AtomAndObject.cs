/*
 * Pairs an Atom with an IndirectObject in one mutable holder; both start null under the
 * parameterless constructor, and either can be replaced later through its property.
 */
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Operations {

	public class AtomAndObject {
		public AtomAndObject(Atom atom, IndirectObject obj) { Atom = atom; Object = obj; }
		public AtomAndObject() : this(null, null) { }
		public Atom Atom { get { return _atom; } set { _atom = value; } }
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Atom _atom;
		public IndirectObject Object { get { return _obj; } set { _obj = value; } }
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private IndirectObject _obj;
	}

}
