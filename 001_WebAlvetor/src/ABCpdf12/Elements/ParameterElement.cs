using System;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// A dictionary wrapper with no typed entries, so only the dictionary shape is checked on
	/// assign.
	/// </summary>
	public class ParameterElement : Element
	{
		/// <summary>
		/// Inner class. Not for public use.
		/// </summary>
		public ParameterElement()
        {
        }

		/// <summary>
		/// Inner class. Not for public use.
		/// </summary>
		public ParameterElement(Atom atom, IndirectObject host) : this()
        {
			if (!Assign(atom, host))
            {
				throw new ArgumentException(am.bkj(1512992882));
			}
		}

		/// <summary>
		/// Inner class. Not for public use.
		/// </summary>
		public ParameterElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkj(1512992830));
			}
		}

		/// <summary>
		/// Inner class. Not for public use.
		/// </summary>
		public ParameterElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}
			Create(relation.Host);
		}

		/// <summary>
		/// Inner method. Not for public use.
		/// Takes a nonindirect PDF Atom object and tries to connect to it, rather than creating a new Atom.
		/// If the input is invalid, the function returns false.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>
		/// Inner method. Not for public use.
		/// </summary>
		public override object Clone()
		{
			return Element.Clone<ParameterElement>(this, Indirect);
		}

		public override void ClearCache()
		{
			base.ClearCache();
		}
	}
}
