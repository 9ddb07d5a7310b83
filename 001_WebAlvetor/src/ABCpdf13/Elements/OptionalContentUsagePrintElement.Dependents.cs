/*
 * Wraps a dictionary with two optional name entries, a subtype and a print state, with typed
 * string access to each. GetEntryVersion gives both keys PDF10 when the base class has no version,
 * and no required entries are added. Validate reads the subtype without checking its value and
 * reports a print state that is present but matches neither of two accepted names. Exceptions are
 * reported through the Validation object instead of escaping.
 */
namespace WebAlvetor.ABCpdf13.Elements
{
    using System;
    using WebAlvetor.ABCpdf13.Atoms;
    using WebAlvetor.ABCpdf13.Internal;
    using WebAlvetor.ABCpdf13.Objects;

    public class OptionalContentUsagePrintElement : Element
    {
        public OptionalContentUsagePrintElement() : base()
		{
		}

        /// <summary>
        /// Throws ArgumentException when Assign fails, which includes any atom that is not a
        /// DictAtom.
        /// </summary>
        public OptionalContentUsagePrintElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkj(1512992882));
			}
		}
		public OptionalContentUsagePrintElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkj(1512992830));
			}
		}

        /// <summary>
        /// relation must not be null because its Host decides where Create builds the new
        /// dictionary.
        /// </summary>
        public OptionalContentUsagePrintElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
			return Element.Clone<OptionalContentUsagePrintElement>(this, Indirect);
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion entryVersion = base.GetEntryVersion(entry);
			if (entryVersion != PDFVersion.UNKNOWN)
			{
				return entryVersion;
			}

            // Either key gets PDF10, and any other key keeps the UNKNOWN the base returned.
            if (entry == am.bkj(1512964490) || entry == am.bkj(1513006487))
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
				// Read only so that GetName runs while ValidationContext is set. The value is
				// discarded and no accepted-value check is made for it.
				_ = EntrySubtype;
				validation.Start(am.bkj(1513006487));
				string entryPrintState = EntryPrintState;
				if (entryPrintState != am.bkj(1513008748) 
                    && entryPrintState != am.bkj(1513008741) && entryPrintState != null)
				{
					validation.ReportIncorrectEntryValue(entryPrintState);
				}
			}
			catch (Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				// Reset in finally so the context never outlives this Validate call.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

        public string EntrySubtype
        {
            get
            {
                // Uses the same key as the subtype entry of OptionalContentUsagePageElement, but
                // here the key is neither required nor value-checked.
                return GetName(am.bkj(1512964490));
            }
            set
            {
                SetName(am.bkj(1512964490), value);
            }
        }

       public string EntryPrintState
        {
            get
            {
                return GetName(am.bkj(1513006487));
            }
            set
            {
                SetName(am.bkj(1513006487), value);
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
