/*
 * Represents a checkbox form field as a FieldElement that is created indirect unless told
 * otherwise. The constructors bind to an existing atom or object, throwing when Assign fails, or
 * create the field in another element's host.
 */
using System;
using System.IO;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Elements
{
	public class CheckboxFieldElement : FieldElement
	{
		public CheckboxFieldElement()
		{
			// Set before any other constructor body runs, so CreationOptions.Default yields an
			// indirect field and only Direct makes it direct.
			this.Indirect = true;
		}
		public CheckboxFieldElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException("Invalid atom.");
			}
		}
		public CheckboxFieldElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException("Invalid atom.");
			}
		}

		public CheckboxFieldElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
			{
				this.Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				this.Indirect = false;
			}
			base.Create(relation.Host);
		}

		public override object Clone()
		{
			return Clone<CheckboxFieldElement>(this, this.Indirect);
		}
		public override void ClearCache()
		{
			base.ClearCache();
		}
	}
}
