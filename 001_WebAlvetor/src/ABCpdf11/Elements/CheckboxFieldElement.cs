using System;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Internal;
using WebAlvetor.ABCpdf11.Objects;


namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Element object that wraps a CheckboxField atom.
	/// </summary>
	public class CheckboxFieldElement : FieldElement
	{
		/// <summary>
		/// Creates an element object that wraps a <b>CheckboxField</b> atom.
		/// </summary>
		public CheckboxFieldElement() {Indirect = true;}

		/// <summary>
		///	Creates an element object that references an atom and a host object.
		/// </summary>
		/// <param name="atom">An atom.</param>	 
		/// <param name="host">A host indirect object.</param>	 
		public CheckboxFieldElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));}

		/// <summary>
		///	Creates an element object that references the root atom of an indirect object.
		/// </summary>
		/// <param name="obj">An indirect object.</param>	 
		public CheckboxFieldElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));}
        
		/// <summary>
		///	Creates an element object configured by the passed options, derived from a parent relation.
		/// </summary>
		/// <param name="relation">A parent element.</param>	 
		/// <param name="options">An enumeration of configuration options.</param>
		public CheckboxFieldElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if(options == CreationOptions.Direct) Indirect = false; Create(relation.Host);}

		/// <summary>
		/// Creates a copy of this element and contents.
		/// </summary>
		/// <returns>A copy of this element</returns>
		public override object Clone() { return Clone<CheckboxFieldElement>(this, Indirect);}

		/// <summary>
		/// Clears cached lookup table information. Next use will recalculate.
		/// </summary>
		public override void ClearCache()
		{
			// This class adds no cached entries of its own, so only the base caches need clearing.
			// The parameterless constructor makes checkbox fields indirect by default, and
			// CreationOptions.Direct can override that.
			base.ClearCache();
		}

	}
}
