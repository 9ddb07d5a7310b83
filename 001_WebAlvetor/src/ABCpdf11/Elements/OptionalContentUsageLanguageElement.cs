/*
 * Wraps a dictionary that must hold a Lang string and may hold a Preferred name. Construction,
 * Assign and Clone follow the same binding rules as the other usage wrappers. Lang is added to the
 * required entries the base collects. Validate reports a missing Lang, and any Preferred value
 * other than ON or OFF.
 */
using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf11.Elements
{
	public class OptionalContentUsageLanguageElement : Element
	{
		public OptionalContentUsageLanguageElement() : base()
		{
		}

		// copy construct
		public OptionalContentUsageLanguageElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException("Can't initialise with supplied object");
			}
		}

		// copy construct
		public OptionalContentUsageLanguageElement(Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException("Can't initialise with supplied object");
			}
		}

		// this constructor will create the object
		public OptionalContentUsageLanguageElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Default keeps the Indirect value left by the parameterless constructor. Only the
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
		public override object Clone() { return Clone<OptionalContentUsageLanguageElement>(this, Indirect); }
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Appends after the base call, so inherited requirements stay in the list ahead of
			// Lang.
			entries.AddRange(new string[] { PDFName.LANG });
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			var version = base.GetEntryVersion(entry);
			// The base answer wins when it is non-default. Lang and Preferred both fall back to
			// PDF10, and any other key gets the default.
			if (version != default(PDFVersion))
			{
				return (version);
			}
			if (entry == PDFName.LANG)
			{
				version = PDFVersion.PDF10;
			}
			else if (entry == PDFName.PREFERRED)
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
				// Set only after base.Validate and cleared in finally, so the context is live only
				// while this class checks its own entries.
				ValidationContext = validation;

				// Lang
				validation.Start(PDFName.LANG);
				// A missing Lang is reported but checking continues, so one pass can report
				// several problems.
				if (EntryLang == null) validation.ReportMissingRequiredEntry();

				// PREFERRED
				validation.Start(PDFName.PREFERRED);
				var entryPreferred = EntryPreferred;
				// For Preferred, absence is allowed. Only a present value other than ON or OFF is
				// reported.
				if (entryPreferred != PDFName.ON && entryPreferred != PDFName.OFF && entryPreferred != null) validation.ReportIncorrectEntryValue(entryPreferred);
			}
			catch (Exception exception)
			{
				// Exceptions from any getter are reported against this element instead of escaping
				// Validate.
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		public string EntryLang
		{
			get
			{
				// Lang is read as a string, whereas Preferred is read as a name.
				return (GetString(PDFName.LANG));
			}
			set
			{
				SetString(PDFName.LANG, value);
			}
		}
		public string EntryPreferred
		{
			get
			{
				return (GetName(PDFName.PREFERRED));
			}
			set
			{
				SetName(PDFName.PREFERRED, value);
			}
		}
		public override void ClearCache()
		{
			base.ClearCache();
		}
		
	}
}
