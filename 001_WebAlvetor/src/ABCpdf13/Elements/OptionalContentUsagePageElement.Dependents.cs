/*
 * Wraps a dictionary whose single required name entry selects one of four accepted subtypes, with
 * typed access through EntrySubtype. GetRequiredEntries lists the key, and GetEntryVersion maps it
 * to PDF10 when the base class has no version for it. Validate reports the entry as missing when
 * it is absent and as incorrect when it holds any other name. Exceptions thrown during these
 * checks are turned into validation reports.
 */
namespace WebAlvetor.ABCpdf13.Elements
{
    using System;
    using System.Collections.Generic;
    using WebAlvetor.ABCpdf13.Atoms;
    using WebAlvetor.ABCpdf13.Internal;    
    using WebAlvetor.ABCpdf13.Objects; 

    public class OptionalContentUsagePageElement : Element
    {
        public OptionalContentUsagePageElement() : base()
		{
		}

        /// <summary>
        /// An atom that base.Assign rejects, or that is not a DictAtom, makes this constructor
        /// throw ArgumentException.
        /// </summary>
        public OptionalContentUsagePageElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkj(1512992882));
			}
		}
		public OptionalContentUsagePageElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkj(1512992830));
			}
		}

        /// <summary>
        /// relation.Host is read, so relation must not be null. Only the Indirect and Direct
        /// options change the Indirect flag before Create.
        /// </summary>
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

		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Both conditions must hold, so a non-dictionary atom yields false even when the base
			// accepts it.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone()
		{
			// Passing Indirect keeps the copy direct or indirect, matching this instance.
			return Element.Clone<OptionalContentUsagePageElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]
			{
				am.bkj(1512964490)
			});
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion entryVersion = base.GetEntryVersion(entry);
			if (entryVersion != PDFVersion.UNKNOWN)
			{
				return entryVersion;
			}

            if (entry == am.bkj(1512964490))
			{
                entryVersion = PDFVersion.PDF10;
			}
			return entryVersion;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkj(1512964490));
				string entrySubtype = EntrySubtype;
				// A null subtype is reported once, as missing. The null term in the next check
				// stops it from also being reported as an incorrect value.
				if (entrySubtype == null)
				{
					validation.ReportMissingRequiredEntry();
				}

                // A present name equal to none of the four accepted values is passed as it stands
                // to ReportIncorrectEntryValue.
                if (entrySubtype != am.bkj(1513006465) 
                    && entrySubtype != am.bkj(1513006494) 
                    && entrySubtype != am.bkj(1512993865) 
                    && entrySubtype != am.bkj(1512998431) && entrySubtype != null)
				{
					validation.ReportIncorrectEntryValue(entrySubtype);
				}
			}
			catch (Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				// Cleared in finally so a throwing getter cannot leave the context set after
				// validation ends.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

        public string EntrySubtype
        {
            get
            {
                return GetName(am.bkj(1512964490));
            }
            set
            {
                SetName(am.bkj(1512964490), value);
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
