/*
 * Wraps a dictionary whose required Subtype is limited to a fixed set of four names. Construction
 * and Assign follow the shared pattern: the source must be a dictionary, or the copy constructors
 * throw. Subtype is added to the required entries and gets PDF10 when the base gives no version.
 * Validate reports Subtype when it is absent or outside the allowed set.
 */
using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf11.Elements
{

	/// <summary>
	/// Wraps a usage dictionary whose required Subtype must be one of the four page element kinds.
	/// </summary>
	public class OptionalContentUsagePageElement : Element
	{
		public OptionalContentUsagePageElement() : base()
		{
		}

		// copy construct
		public OptionalContentUsagePageElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				// Reached when the base bind fails or the atom is not a dictionary.
				throw new ArgumentException("Can't initialise with supplied object");
			}
		}

		// copy construct
		public OptionalContentUsagePageElement(Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException("Can't initialise with supplied object");
			}
		}

		// this constructor will create the object
		public OptionalContentUsagePageElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
		public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is Atoms.DictAtom;
		}
		public override object Clone() { return Clone<OptionalContentUsagePageElement>(this, Indirect); }
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Subtype is the only entry this class adds to the requirements.
			entries.AddRange(new string[] { PDFName.SUBTYPE });
		}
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
				var entrySubtype = EntrySubtype;
				// A null Subtype is reported as missing here. The next check excludes null, so an
				// absent Subtype yields one report, not two.
				if (entrySubtype == null) validation.ReportMissingRequiredEntry();
				// A present value equal to none of the four allowed names is reported as an
				// incorrect value.
				if (entrySubtype != am.bkj(1513006465) && entrySubtype != am.bkj(1513006494) && entrySubtype != am.bkj(1512993865) && entrySubtype != am.bkj(1512998431) && entrySubtype != null) validation.ReportIncorrectEntryValue(entrySubtype);
			}
			catch (Exception exception)
			{
				// A failing getter is reported here, and finally still clears the context and
				// closes the session.
				validation.ReportException(this, exception);
			}
			finally
			{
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
		public override void ClearCache()
		{
			// Nothing is cached at this level, so clearing only defers to the base.
			base.ClearCache();
		}
		
	}
}
