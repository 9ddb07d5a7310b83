/*
 * Wraps a PDF dictionary that holds an optional ExportState name and checks it during validation.
 * An instance either binds to an existing atom or indirect object, or is built new in the host of
 * a related element. Binding succeeds only when the underlying atom is a dictionary. Validate uses
 * a shared Validation session, and ClearCache only defers to the base.
 */
using System;

namespace WebAlvetor.ABCpdf11.Elements
{
	public class OptionalContentUsageExportElement : Element
	{
		public OptionalContentUsageExportElement() : base()
		{
		}

		// copy construct
		public OptionalContentUsageExportElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
		{
			// Assign fails when the base cannot bind or the atom is not a dictionary, so a
			// non-dictionary input makes construction throw.
			if (!Assign(atom, host))
			{
				throw new ArgumentException("Can't initialise with supplied object");
			}
		}

		// copy construct
		public OptionalContentUsageExportElement(Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException("Can't initialise with supplied object");
			}
		}

		// this constructor will create the object
		public OptionalContentUsageExportElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Default leaves Indirect as the parameterless constructor set it. Only Indirect and
			// Direct force the flag before Create builds the object in the relation's host.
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
		public override object Clone() { return Clone<OptionalContentUsageExportElement>(this, Indirect); }
		public override PDFVersion GetEntryVersion(string entry)
		{
			var version = base.GetEntryVersion(entry);
			// A non-default version from the base wins. Otherwise ExportState maps to PDF10, and
			// any other key returns default(PDFVersion).
			if (version != default(PDFVersion))
			{
				return (version);
			}
			if (entry == PDFName.EXPORTSTATE)
			{
				version = PDFVersion.PDF10;
			}
			return (version);
		}
		public override void Validate(Validation validation)
		{
			try
			{
				// When Start declines, the early return still passes through finally, so Finish
				// runs for every Start.
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				ValidationContext = validation;

				// EXPORTSTATE
				validation.Start(PDFName.EXPORTSTATE);
				var entryExportState = EntryExportState;
				// ON, OFF or no value passes. This class adds no required entries, so an absent
				// ExportState is not reported.
				if (entryExportState != PDFName.ON && entryExportState != PDFName.OFF && entryExportState != null) validation.ReportIncorrectEntryValue(entryExportState);
			}
			catch (Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		public string EntryExportState
		{
			get
			{
				return (GetName(PDFName.EXPORTSTATE));
			}
			set
			{
				SetName(PDFName.EXPORTSTATE, value);
			}
		}
		public override void ClearCache()
		{
			base.ClearCache();
		}
		
	}

}
