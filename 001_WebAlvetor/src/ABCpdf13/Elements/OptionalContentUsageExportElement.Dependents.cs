/*
 * Wraps a dictionary atom that holds one name-valued export-state entry, with typed get and set
 * access, a version lookup for that key and a validation pass. An instance is built from an
 * existing atom, from an indirect object, or freshly in the host of a related element. Assign
 * rejects any atom that is not a DictAtom. Validate reports a present value that matches neither
 * of two accepted names and lets an absent value pass.
 */
namespace WebAlvetor.ABCpdf13.Elements
{
    using System;
    using WebAlvetor.ABCpdf13.Atoms;
    using WebAlvetor.ABCpdf13.Internal;
    using WebAlvetor.ABCpdf13.Objects;

    public class OptionalContentUsageExportElement : Element
    {
        public OptionalContentUsageExportElement() : base()
		{
		}

        /// <summary>
        /// Throws ArgumentException when Assign fails, for example when the atom is not a DictAtom,
        /// so this constructor cannot leave an instance wrapping a non-dictionary atom.
        /// </summary>
        public OptionalContentUsageExportElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkj(1512992882));
			}
		}
		public OptionalContentUsageExportElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkj(1512992830));
			}
		}

        /// <summary>
        /// relation must not be null because its Host is read. Default leaves Indirect as the base
        /// constructor set it, and the new dictionary is created in the relation's host.
        /// </summary>
        public OptionalContentUsageExportElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
			// Short-circuits, so the atom type is checked only after base.Assign succeeds.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone()
		{
			return Element.Clone<OptionalContentUsageExportElement>(this, Indirect);
		}	

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion entryVersion = base.GetEntryVersion(entry);
			// A version the base class knows wins. This class answers only for its own key when
			// the base gives UNKNOWN, and every other key stays UNKNOWN.
			if (entryVersion != PDFVersion.UNKNOWN)
			{
				return entryVersion;
			}

            if (entry == am.bkj(1513006499))
            {
                entryVersion = PDFVersion.PDF10;
            }

			return entryVersion;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// Returning here still runs the finally block, so every Validate call ends with
				// Finish(this), even when Start(this) returns false.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;              
				validation.Start(am.bkj(1513006499));
				string entryExportState = EntryExportState;
				// The null term keeps an absent entry from being reported as incorrect, since this
				// entry is not required.
				if (entryExportState != am.bkj(1513008748) 
                    && entryExportState != am.bkj(1513008741) && entryExportState != null)
				{
					validation.ReportIncorrectEntryValue(entryExportState);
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

        public string EntryExportState
        {
            get
            {
                return GetName(am.bkj(1513006499));
            }
            set
            {
                SetName(am.bkj(1513006499), value);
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
