/*
 * Wraps a dictionary whose one required name entry holds a view state, with typed string access
 * through EntryViewState. GetRequiredEntries lists that key, and GetEntryVersion maps it to PDF10
 * when the base class gives UNKNOWN. Validate reports the entry as missing when it is absent and
 * as incorrect when its name matches neither of two accepted values. These are the same two values
 * that the export and print state checks accept.
 */
namespace WebAlvetor.ABCpdf13.Elements
{
    using System;
    using System.Collections.Generic;
    using WebAlvetor.ABCpdf13.Atoms;
    using WebAlvetor.ABCpdf13.Internal;
    using WebAlvetor.ABCpdf13.Objects;

    public class OptionalContentUsageViewElement : Element
    {
        public OptionalContentUsageViewElement() : base()
		{
		}

        /// <summary>
        /// Throws ArgumentException when Assign rejects the atom, for example a non-dictionary
        /// atom.
        /// </summary>
        public OptionalContentUsageViewElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkj(1512992882));
			}
		}
		public OptionalContentUsageViewElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkj(1512992830));
			}
		}

        /// <summary>
        /// relation must not be null, because Create uses its Host as the place for the new
        /// dictionary.
        /// </summary>
        public OptionalContentUsageViewElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
			return Element.Clone<OptionalContentUsageViewElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// The view-state key is appended after the inherited required keys.
			entries.AddRange(new string[]
			{
				am.bkj(1513006406)
			});
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion entryVersion = base.GetEntryVersion(entry);
			if (entryVersion != PDFVersion.UNKNOWN)
			{
				return entryVersion;
			}

            if (entry == am.bkj(1513006406))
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
				validation.Start(am.bkj(1513006406));
				string entryViewState = EntryViewState;
				// An absent value is reported once, as missing, and is then skipped by the value
				// check.
				if (entryViewState == null)
				{
					validation.ReportMissingRequiredEntry();
				}

                // Accepts exactly two names; any other present name is reported with its value.
                if (entryViewState != am.bkj(1513008748) 
                    && entryViewState != am.bkj(1513008741) && entryViewState != null)
				{
					validation.ReportIncorrectEntryValue(entryViewState);
				}
			}
			catch (Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				// Reset in finally so a throwing getter cannot leave ValidationContext set.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

        public string EntryViewState
        {
            get
            {
                return GetName(am.bkj(1513006406));
            }
            set
            {
                SetName(am.bkj(1513006406), value);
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
