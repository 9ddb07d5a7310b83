/*
 * Accepts a device color space in either of two atom forms, a bare name or an array, and otherwise
 * relies on ColorSpaceElement. The constructor that takes an atom throws ArgumentException when
 * the atom is neither form.
 */
using System;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
	public class DeviceColorSpaceElement : ColorSpaceElement {
		public DeviceColorSpaceElement() { }
		public DeviceColorSpaceElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882)); }
		public DeviceColorSpaceElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830)); }
		public DeviceColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		/// <summary>
		/// Both the base assignment and the atom kind check must pass.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && (Atom is ArrayAtom || Atom is NameAtom); }
	}
}
