/*
 * Wraps a dictionary with optional Subtype and PrintState names. Construction, Assign and Clone
 * follow the shared pattern. No entries are added to the required list, so a dictionary missing
 * both keys raises no missing-entry report. GetEntryVersion gives both keys PDF10 when the base
 * has no version.
 */
using System;

namespace WebAlvetor.ABCpdf11.Elements
{
	public class OptionalContentUsagePrintElement : Element
	{
		public OptionalContentUsagePrintElement() : base()
		{
		}

		// copy construct
		public OptionalContentUsagePrintElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException("Can't initialise with supplied object");
			}
		}

		// copy construct
		public OptionalContentUsagePrintElement(Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException("Can't initialise with supplied object");
			}
		}

		// this constructor will create the object
		public OptionalContentUsagePrintElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Default keeps the Indirect value from the parameterless constructor. Indirect or
			// Direct sets it before Create runs in the relation's host.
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
		public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is Atoms.DictAtom;
		}
		/// <summary>
		/// The copy takes this instance's current Indirect setting.
		/// </summary>
		public override object Clone() { return Clone<OptionalContentUsagePrintElement>(this, Indirect); }
		public override PDFVersion GetEntryVersion(string entry)
		{
			var version = base.GetEntryVersion(entry);
			if (version != default(PDFVersion))
			{
				return (version);
			}
			if (entry == PDFName.SUBTYPE)
			{
				version = PDFVersion.PDF10;
			}
			else if (entry == PDFName.PRINTSTATE)
			{
				version = PDFVersion.PDF10;
			}
			return (version);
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

				// Subtype
				validation.Start(PDFName.SUBTYPE);
				// Reading Subtype inside the try routes a throwing getter to ReportException. No
				// value check follows for it.
				var entrySubtype = EntrySubtype;

				// PRINTSTATE
				validation.Start(PDFName.PRINTSTATE);
				var entryPrintState = EntryPrintState;
				// ON, OFF or absent passes. Any other present name is reported as incorrect.
				if (entryPrintState != PDFName.ON && entryPrintState != PDFName.OFF && entryPrintState != null) validation.ReportIncorrectEntryValue(entryPrintState);
			}
			catch (Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				// Cleared before Finish, so the context never outlives the session step.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		public string EntrySubtype
		{
			get
			{
				return (GetName(PDFName.SUBTYPE));
			}
			set
			{
				SetName(PDFName.SUBTYPE, value);
			}
		}
		public string EntryPrintState
		{
			get
			{
				return (GetName(PDFName.PRINTSTATE));
			}
			set
			{
				SetName(PDFName.PRINTSTATE, value);
			}
		}
		public override void ClearCache()
		{
			base.ClearCache();
		}
		
	}
}
