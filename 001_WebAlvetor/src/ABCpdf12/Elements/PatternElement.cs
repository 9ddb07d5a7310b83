using System;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Wraps a pattern dictionary. Only the optional type entry is typed here.
	/// </summary>
	public class PatternElement : Element
	{
		/// <summary>
		/// Inner class. Not for public use.
		/// </summary>
		public PatternElement()
        {
        }

		/// <summary>
		/// Inner class. Not for public use.
		/// </summary>
		public PatternElement(Atom atom, IndirectObject host) : this()
        {
			if (!Assign(atom, host))
            {
				throw new ArgumentException(am.bkj(1512992882));
			}
		}

		/// <summary>
		/// Inner class. Not for public use.
		/// </summary>
		public PatternElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkj(1512992830));
			}
		}

		/// <summary>
		/// Inner class. Not for public use.
		/// </summary>
		public PatternElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
			return Element.Clone<PatternElement>(this, Indirect);
		}

		/// <summary>
		/// Inner method. Not for public use.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != PDFVersion.Unknown)
			{
				return result;
			}
			// A null entry does not match, so it stays Unknown.
			if (entry == am.bkj(1512978064))
			{
				result = PDFVersion.PDF10;
			}
			return result;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkj(1512978064));
				string entryType = EntryType;
				// The type is optional here: only a present value that differs from the expected
				// name is reported.
				if (!(entryType == am.bkj(1512979390)) && entryType != null)
				{
					validation.ReportIncorrectEntryValue(entryType);
				}
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		public string EntryType
		{
			get
			{
				return GetName(am.bkj(1512978064));
			}
			set
			{
				SetName(am.bkj(1512978064), value);
			}
		}

		public override void ClearCache()
		{
			base.ClearCache();
		}
	}
}
