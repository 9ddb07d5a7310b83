/*
 * Represents a radio button form field on top of the general field type and adds no entries of its
 * own. Each constructor chains to the parameterless one, which marks the element indirect; only
 * CreationOptions.Direct turns that off.
 */
using System;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	public class RadioFieldElement : FieldElement
	{
		#region 'Constructors'
		public RadioFieldElement()
			: base()
		{
			// Indirect by default, unlike dictionary types that keep the base setting.
			Indirect = true;
		}
		public RadioFieldElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(ABCpdf13.Internal.Metadata.g(ArgMsgs.UnableToAssignAtoms));
		}
		public RadioFieldElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(ABCpdf13.Internal.Metadata.g(ArgMsgs.UnableToAssignObject));
		}
		public RadioFieldElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			else if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		#endregion

		#region 'object'
		public override object Clone()
		{
			// Clones with the current Indirect flag.
			return Clone(this, Indirect);
		}

		#endregion
		#region 'populate cache'
		public override void ClearCache()
		{
			base.ClearCache();
		}

		#endregion
	}
}
