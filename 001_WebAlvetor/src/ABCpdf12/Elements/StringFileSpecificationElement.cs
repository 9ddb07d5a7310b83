/*
 * Represents a file specification held as a bare PDF string rather than a dictionary. Create backs
 * a new element with a new StringAtom, Assign accepts an atom only when the base accepts it and it
 * is a StringAtom, and EntryString reads and writes that atom's Text.
 */
using System;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
	public class StringFileSpecificationElement : FileSpecificationElement {

		public StringFileSpecificationElement() {}
		public StringFileSpecificationElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) throw new ArgumentException("Invalid cast.");
		}
		public StringFileSpecificationElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException("Invalid cast.");
		}
		public StringFileSpecificationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		protected override void Create(IndirectObject host) { Assign(new StringAtom(), host); }
		public override bool Assign(Atom atom, IndirectObject host) {
			return base.Assign(atom, host) && Atom is StringAtom;
		}
		public string EntryString {
			get { return StringAtom.Text; }
			set { StringAtom.Text = value; }
		}
	}
}
