/*
 * Holds an Atom and an IndirectObject together as one mutable value; the parameterless constructor
 * leaves both null.
 */
using System;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Resources;

namespace WebAlvetor.ABCpdf13.Operations {
public class AtomAndObject {
Atom atom;
IndirectObject obj;
public AtomAndObject(Atom atom,IndirectObject obj) {
Atom=atom;
Object=obj;
}
public AtomAndObject():this(null,null) {
}
public Atom Atom {
get { return atom; }
set { atom=value; }
}
public IndirectObject Object {
get { return obj; }
set { obj=value; }
}
}
}
