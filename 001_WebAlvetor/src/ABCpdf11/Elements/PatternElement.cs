/*
 * Typed wrapper for a dictionary whose only checked entry is an optional type name; when present,
 * it must equal one allowed value. The class adds no required keys, dates its type key to PDF10,
 * caches no children and otherwise inherits its behavior from Element.
 */
using System;
using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	public class PatternElement : Element
	{
		#region Construction

		public PatternElement() : base() {}
		public PatternElement(Atom atom, IndirectObject host) : this() { if (!this.Assign(atom, host)) { throw new ArgumentException(am.bkj(1512992882)); } }
		public PatternElement(IndirectObject obj) : this() { if (!this.Assign(obj)) { throw new ArgumentException(am.bkj(1512992830)); } }
		public PatternElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) this.Indirect = true;
			if (options == CreationOptions.Direct) this.Indirect = false;
			this.Create(relation.Host);
		}

		#endregion
		#region Assignment

		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && this.Atom is DictAtom;
		}

		public override object Clone()
		{
			return Clone<PatternElement>(this, this.Indirect);
		}

		#endregion
		#region Validation

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != 0) return result;
			// Only the type key gets a version here. Every other key keeps the base result.
			if (entry == am.bkj(1512978064)) // Type
			{
				result = PDFVersion.PDF10;
			}
			return result;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// If Start declines this element, the method returns early, but the finally block
				// still clears the context and calls Finish.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				this.ValidationContext = validation;
				
				// check entries hold allowed values
				validation.Start(am.bkj(1512978064));
				var n1 = this.EntryType;
				// A missing type is accepted here. Only a present value that differs from the
				// allowed one is reported.
				if ((n1 != am.bkj(1512979390)) && (n1 != null)) validation.ReportIncorrectEntryValue(n1);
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
		#region Name

		public string EntryType
		{
			get
			{
				return this.GetName(am.bkj(1512978064));
			}
			set
			{
				this.SetName(am.bkj(1512978064), value);
			}
		}

		#endregion

		public override void ClearCache()
		{
			base.ClearCache ();
		}
	}
}
