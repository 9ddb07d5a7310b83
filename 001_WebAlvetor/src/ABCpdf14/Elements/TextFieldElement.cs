/*
 * Wraps a PDF dictionary as a typed text field and adds one optional real-valued key,
 * EntryDataPrep, to what FieldElement handles. GetEntryVersion and Validate cover only that key
 * and defer everything else to the base class.
 */
using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// Represents a PDF TextField element.
	/// </summary>
	public class TextFieldElement : FieldElement
	{
		public TextFieldElement() : base()
		{
			Indirect = true;
		}	
		
		public TextFieldElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new ArgumentException(StringTable.Decode(1512992882));
		}

		public TextFieldElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(StringTable.Decode(1512992830));
		}
		
		public TextFieldElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		public override object Clone()
		{
			return Clone<TextFieldElement>(this, Indirect);
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion retVal = base.GetEntryVersion(entry);
			if (retVal != PDFVersion.None) return retVal;
			// The key read by EntryDataPrep gets PDF17Extension3, but only when the base has not
			// already assigned a version.
			if (entry == StringTable.Decode(1513015889)) retVal = PDFVersion.PDF17Extension3;
			return retVal;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// A false Start returns early, but the finally block still clears
				// ValidationContext and calls Finish.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(StringTable.Decode(1513015889));
				// The value is only read. If the getter throws, the catch below passes the
				// exception to ReportException.
				double? tmpEntryDataPrep = EntryDataPrep;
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

		public double? EntryDataPrep
		{
			get
			{
				return GetReal(StringTable.Decode(1513015889));
			}
			set
			{
				SetReal(StringTable.Decode(1513015889), value);
			}
		}

		public override void ClearCache()
		{
			base.ClearCache();
		}
	}
}
