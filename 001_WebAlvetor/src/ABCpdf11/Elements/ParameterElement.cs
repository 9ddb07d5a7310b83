/*
 * Minimal typed wrapper for a dictionary with no typed entries, version rules or validation of its
 * own. It only binds to or creates a dictionary, clones as its own type and leaves cache clearing
 * to the base class.
 */
using System;
using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	public class ParameterElement : Element
	{
		#region Construction

		public ParameterElement() : base() {}
		public ParameterElement(Atom atom, IndirectObject host) : this() { if (!this.Assign(atom, host)) { throw new ArgumentException(am.bkj(1512992882)); } }
		public ParameterElement(IndirectObject obj) : this() { if (!this.Assign(obj)) { throw new ArgumentException(am.bkj(1512992830)); } }
		public ParameterElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) this.Indirect = true;
			if (options == CreationOptions.Direct) this.Indirect = false;
			this.Create(relation.Host);
		}

		#endregion
		#region Assignment

		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Binding fails unless the atom is a dictionary, and the binding constructors then
			// throw ArgumentException.
			return base.Assign(atom, host) && this.Atom is DictAtom;
		}

		public override object Clone()
		{
			return Clone<ParameterElement>(this, this.Indirect);
		}

		#endregion

		public override void ClearCache()
		{
			base.ClearCache ();
		}
	}
}
