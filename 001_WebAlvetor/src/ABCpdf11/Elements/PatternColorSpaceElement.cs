/*
 * Color space element that accepts either a bare name or an array whose item at index 1 is an
 * underlying color space, built through the color space factory. Any entry the base class gives no
 * version for is dated PDF12. Validate only recurses into the underlying color space when one is
 * present.
 */
using System;
using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	public class PatternColorSpaceElement : ColorSpaceElement
	{
		#region Construction

		public PatternColorSpaceElement() : base() {}
		public PatternColorSpaceElement(Atom atom, IndirectObject host) : this() { if (!this.Assign(atom, host)) { throw new ArgumentException(am.bkj(1512992882)); } }
		public PatternColorSpaceElement(IndirectObject obj) : this() { if (!this.Assign(obj)) { throw new ArgumentException(am.bkj(1512992830)); } }
		public PatternColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) this.Indirect = true;
			if (options == CreationOptions.Direct) this.Indirect = false;
			this.Create(relation.Host);
		}

		#endregion
		#region Assignment

		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Unlike the dictionary-based elements, this accepts either an array atom or a name
			// atom.
			return base.Assign(atom, host) && (this.Atom is ArrayAtom || this.Atom is NameAtom);
		}

		#endregion
		#region Validation

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != 0) return result;
			// There is no per-key table here: every key unknown to the base class gets PDF12.
			return PDFVersion.PDF12;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				this.ValidationContext = validation;
				
				// validate child element entries
				validation.Start(am.bkj(1513019596));
				{
					var item = this.EntryUnderlyingColorSpace;
					if (item != null) item.Validate(validation);
				}
			}
			catch(Exception x)
			{
				validation.ReportException(this, x);
			}
			finally
			{
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion
		#region Element

		public ColorSpaceElement EntryUnderlyingColorSpace
		{
			get
			{
				// The name form, or an array holding only one item, has no underlying color space,
				// so the getter returns null.
				if ((this.ArrayAtom == null) || (this.ArrayAtom.Count <= 1)) return null;
				return this.GetElement<ColorSpaceElement>(1, false, ElementFactories.ColorSpaceFactory /* direct */);
			}
			set
			{
				// An underlying color space cannot be attached to the name form, so the setter
				// throws ArgumentException in that case.
				if ((this.ArrayAtom == null) && (this.NameAtom != null)) throw new ArgumentException(am.bkj(1513019563));
				// Example: a one-item array gains a null at index 1, so SetElement then writes
				// into slot 1 of a two-item array.
				if (this.ArrayAtom.Count == 1) this.ArrayAtom.Add(new NullAtom());
				this.SetElement<ColorSpaceElement>(1, false, ElementFactories.ColorSpaceFactory /* direct */, value);
			}
		}

		#endregion
	}
}
