/*
 * Wraps a dictionary with a required text-string language entry and an optional name-valued
 * preferred entry, and exposes both as string properties. GetRequiredEntries adds the language key
 * to the base list, and GetEntryVersion maps both keys to PDF10 when the base has no answer.
 * Validate reports a missing language value and a preferred value that matches neither of two
 * accepted names. A non-dictionary atom passed to the atom constructor makes it throw.
 */
namespace WebAlvetor.ABCpdf13.Elements
{
    using System;
    using System.Collections.Generic;
    using WebAlvetor.ABCpdf13.Atoms;
    using WebAlvetor.ABCpdf13.Internal;    
    using WebAlvetor.ABCpdf13.Objects;

    public class OptionalContentUsageLanguageElement : Element
    {
        public OptionalContentUsageLanguageElement() : base()
		{
		}

        /// <summary>
        /// Throws ArgumentException if Assign returns false, which includes any atom that is not a
        /// DictAtom.
        /// </summary>
        public OptionalContentUsageLanguageElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkj(1512992882));
			}
		}
		public OptionalContentUsageLanguageElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkj(1512992830));
			}
		}

        /// <summary>
        /// Default keeps the base Indirect setting, while Indirect or Direct forces it before
        /// Create places the new dictionary in relation.Host, so relation must not be null.
        /// </summary>
        public OptionalContentUsageLanguageElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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

		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone()
		{
			return Element.Clone<OptionalContentUsageLanguageElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Base entries come first and the language key is appended, so callers get the
			// inherited required keys plus this one.
			entries.AddRange(new string[]
			{
				am.bkj(1512994795)
			});
		}	

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion entryVersion = base.GetEntryVersion(entry);
			if (entryVersion != PDFVersion.UNKNOWN)
			{
				return entryVersion;
			}	
            if (entry == am.bkj(1512994795) || entry == am.bkj(1513006513))
			{
                entryVersion = PDFVersion.PDF10;
			}
			return entryVersion;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// An early return still reaches finally, which resets ValidationContext and calls
				// Finish(this).
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;               
				validation.Start(am.bkj(1512994795));
				// Only absence is checked for the language; its text is not compared against
				// anything.
				if (EntryLang == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				validation.Start(am.bkj(1513006513));
				string entryPreferred = EntryPreferred;
				if (entryPreferred != am.bkj(1513008748) 
                    && entryPreferred != am.bkj(1513008741) && entryPreferred != null)
				{
					validation.ReportIncorrectEntryValue(entryPreferred);
				}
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

        public string EntryLang
        {
            get
            {
                // Read with GetString, while EntryPreferred uses GetName, so the two keys are
                // handled as different object kinds.
                return GetString(am.bkj(1512994795));
            }
            set
            {
                SetString(am.bkj(1512994795), value);
            }
        }

        public string EntryPreferred
        {
            get
            {
                return GetName(am.bkj(1513006513));
            }
            set
            {
                SetName(am.bkj(1513006513), value);
            }
        }

		/// <summary>
		/// Clears cached Element references.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
		}
	}
}
