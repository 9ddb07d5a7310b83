/*
 * Wraps a dictionary whose required ViewState name must be ON or OFF. Construction and binding
 * accept only dictionaries. ViewState is added to the required entries and gets PDF10 when the
 * base has no version. Validate reports it when it is absent or holds any other value.
 */
using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf11.Elements
{

	public class OptionalContentUsageViewElement : Element
	{
		public OptionalContentUsageViewElement() : base()
		{
		}

		// copy construct
		public OptionalContentUsageViewElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException("Can't initialise with supplied object");
			}
		}

		// copy construct
		public OptionalContentUsageViewElement(Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException("Can't initialise with supplied object");
			}
		}

		// this constructor will create the object
		public OptionalContentUsageViewElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Default keeps the Indirect value from the parameterless constructor. Only the
			// explicit options override it.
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
		public override object Clone() { return Clone<OptionalContentUsageViewElement>(this, Indirect); }
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// ViewState is appended after the base's own required entries.
			entries.AddRange(new string[] { PDFName.VIEWSTATE });
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			var version = base.GetEntryVersion(entry);
			if (version != default(PDFVersion))
			{
				return (version);
			}
			if (entry == PDFName.VIEWSTATE)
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

				// ViewState
				validation.Start(PDFName.VIEWSTATE);
				var entryViewState = EntryViewState;
				// Unlike ExportState and PrintState in the sibling wrappers, this state is
				// required, so absence is reported.
				if (entryViewState == null) validation.ReportMissingRequiredEntry();
				// The null guard stops an absent value from also being reported as incorrect.
				if (entryViewState != PDFName.ON && entryViewState != PDFName.OFF && entryViewState != null) validation.ReportIncorrectEntryValue(entryViewState);
			}
			catch (Exception exception)
			{
				// A throwing getter is reported here rather than escaping to the caller.
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		public string EntryViewState
		{
			get
			{
				return (GetName(PDFName.VIEWSTATE));
			}
			set
			{
				SetName(PDFName.VIEWSTATE, value);
			}
		}
		public override void ClearCache()
		{
			base.ClearCache();
		}
		
	}
}
