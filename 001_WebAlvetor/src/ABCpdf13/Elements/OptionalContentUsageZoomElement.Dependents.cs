/*
 * Wraps a dictionary with two optional real-number entries, a minimum and a maximum, read and
 * written as double? so that an absent entry comes back as null. GetEntryVersion assigns PDF10 to
 * both keys when the base class has none. Validate marks each key and reads its value while
 * ValidationContext is set. It adds no required entries and compares the two numbers with nothing.
 */
namespace WebAlvetor.ABCpdf13.Elements
{
    using System;
    using WebAlvetor.ABCpdf13.Atoms;
    using WebAlvetor.ABCpdf13.Internal;
    using WebAlvetor.ABCpdf13.Objects;

    public class OptionalContentUsageZoomElement : Element
    {
        public OptionalContentUsageZoomElement() : base()
		{
		}

        /// <summary>
        /// Throws ArgumentException when Assign fails, which includes any atom that is not a
        /// DictAtom.
        /// </summary>
        public OptionalContentUsageZoomElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkj(1512992882));
			}
		}
		public OptionalContentUsageZoomElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkj(1512992830));
			}
		}

        /// <summary>
        /// relation must not be null. Only the Indirect and Direct options override the base
        /// Indirect setting.
        /// </summary>
        public OptionalContentUsageZoomElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
			return Element.Clone<OptionalContentUsageZoomElement>(this, Indirect);
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion entryVersion = base.GetEntryVersion(entry);
			if (entryVersion != PDFVersion.UNKNOWN)
			{
				return entryVersion;
			}

            // Both keys map to PDF10 only after the base answered UNKNOWN.
            if (entry == am.bkj(1513006422) || entry == am.bkj(1513006380))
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
				validation.Start(am.bkj(1513006422));
				// Read only for the effects of GetReal under the context; the value is discarded.
				_ = EntryMin;
				validation.Start(am.bkj(1513006380));
				_ = EntryMax;
			}
			catch (Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				// Cleared in finally so the context is removed even when a read throws.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

        public double? EntryMin
        {
            get
            {
                return GetReal(am.bkj(1513006422));
            }
            set
            {
                SetReal(am.bkj(1513006422), value);
            }
        }

        public double? EntryMax
        {
            get
            {
                return GetReal(am.bkj(1513006380));
            }
            set
            {
                SetReal(am.bkj(1513006380), value);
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
