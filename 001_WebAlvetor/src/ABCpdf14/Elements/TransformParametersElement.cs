/*
 * Wraps a PDF transform parameters dictionary that holds only an optional EntryType. Validate
 * accepts it when it is absent or equal to one constant. Assign rejects any atom that is not a
 * dictionary, and nothing is cached, so ClearCache only defers to the base.
 */
using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// Represents a PDF TransformParameters element.
	/// </summary>
	public class TransformParametersElement : Element
	{
		public TransformParametersElement() : base()
		{
		}	
		
		public TransformParametersElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new ArgumentException(StringTable.Decode(1512992882));
		}

		public TransformParametersElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(StringTable.Decode(1512992830));
		}
		
		public TransformParametersElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		public override bool Assign(Atom atom, IndirectObject host)
		{
			// A non-dictionary atom makes this false, and the atom constructor then throws
			// ArgumentException.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone()
		{
			return Clone<TransformParametersElement>(this, Indirect);
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion retVal = base.GetEntryVersion(entry);
			if (retVal != PDFVersion.None) return retVal;
			// Only the EntryType key has a local version, and the base answer takes priority.
			if (entry == StringTable.Decode(1512978064)) retVal = PDFVersion.PDF10;
			return retVal;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// If Start returns false the method returns, but the finally block still clears
				// ValidationContext and calls Finish.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(StringTable.Decode(1512978064));
				string tmpEntryType = EntryType;
				// A null EntryType passes. Only a present value other than the accepted constant
				// is reported.
				if (tmpEntryType != StringTable.Decode(1513011633) && tmpEntryType != null)
					validation.ReportIncorrectEntryValue(tmpEntryType);
			}
			catch (Exception e)
			{
				validation.ReportException(this, e);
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
				return GetName(StringTable.Decode(1512978064));
			}
			set
			{
				SetName(StringTable.Decode(1512978064), value);
			}
		}

		public override void ClearCache()
		{
			base.ClearCache();
		}
	}
}
