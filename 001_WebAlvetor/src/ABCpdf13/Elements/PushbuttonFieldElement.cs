/*
 * Represents a pushbutton form field on top of the general field type and adds no entries of its
 * own. Every constructor chains to the parameterless one, which marks the element indirect, so
 * only CreationOptions.Direct produces a direct object.
 */
using System;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	public class PushbuttonFieldElement : FieldElement
	{
		#region 'Constructors'
		public PushbuttonFieldElement()
			: base()
		{
			// This is the default for every constructor; the relation constructor can still switch
			// it off with Direct.
			Indirect = true;
		}
		public PushbuttonFieldElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(ABCpdf13.Internal.Metadata.g(ArgMsgs.UnableToAssignAtoms));
		}
		public PushbuttonFieldElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(ABCpdf13.Internal.Metadata.g(ArgMsgs.UnableToAssignObject));
		}
		public PushbuttonFieldElement(Element relation, CreationOptions options = CreationOptions.Default)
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
		/// <summary>
		/// Clones with the current Indirect flag.
		/// </summary>
		public override object Clone()
		{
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
