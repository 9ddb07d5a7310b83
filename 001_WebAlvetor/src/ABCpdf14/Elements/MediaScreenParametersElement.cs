/*
 * Wraps a media screen parameters dictionary with a Type name and two sub-dictionaries, MH and BE.
 * The sub-dictionaries are read on demand and kept in fields until a setter replaces them or
 * ClearCache resets them. Validate runs the base checks, then Type, MH and BE in that order.
 * GetEntryVersion answers PDF10 for those three keys when the base has no answer.
 * MediaRenditionElement reaches this type through its SP entry.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// Typed wrapper for a screen-parameters dictionary. MH and BE are cached as their own
    /// MH/BE element type.
    /// </summary>
    public class MediaScreenParametersElement : Element
    {
        /// <summary>
        /// MH and BE keep separate caches, although both use the same wrapper type.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected MediaScreenParametersMhBeElement mEntryMH;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected MediaScreenParametersMhBeElement mEntryBE;

        public MediaScreenParametersElement() : base() { }

        /// <summary>
        /// Throws ArgumentException when Assign rejects the atom, for example one that is not a
        /// DictAtom.
        /// </summary>
        public MediaScreenParametersElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))
                throw new ArgumentException(am.bkj(1512992882));
        }

        public MediaScreenParametersElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
                throw new ArgumentException(am.bkj(1512992830));
        }

        /// <summary>
        /// Default keeps the current Indirect flag, and Indirect or Direct override it before the
        /// dictionary is created in the host of relation.
        /// </summary>
        public MediaScreenParametersElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }

        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Base acceptance must come first; the DictAtom test runs only after it succeeds.
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        public override Object Clone()
        {
            // Passes the current Indirect flag to the shared clone helper, typed as
            // MediaScreenParametersElement.
            return Element.Clone<MediaScreenParametersElement>(this, Indirect);
        }

        public override PDFVersion GetEntryVersion(String entry)
        {
            // Any non-None base answer is returned unchanged. Otherwise the three listed keys give
            // PDF10 and any other key gives None.
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.None)
                return version;
            else if (entry == am.bkj(1512978064))
                version = PDFVersion.PDF10;
            else if (entry == am.bkj(1513005750))
                version = PDFVersion.PDF10;
            else if (entry == am.bkj(1512992558))
                version = PDFVersion.PDF10;
            return version;
		}

        /// <summary>
        /// All entries are optional. A type that is present must match. MH and BE get the checks
        /// of their MH/BE element type.
        /// </summary>
        public override void Validate(Validation validation)
        {
            try
            {
                // A false result still leaves through the finally block, so Finish(this) runs.
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                // The context is attached only after the base checks and detached in finally.
                this.ValidationContext = validation;
                validation.Start(am.bkj(1512978064));
                {
                    String x = EntryType;
                    // For example, a null Type passes and a different name is reported as an
                    // incorrect value.
                    if (x != am.bkj(1513012575))
                    {
                        if (x != null)
                            validation.ReportIncorrectEntryValue(x);
                    }
                }
                validation.Start(am.bkj(1513005750));
                {
                    MediaScreenParametersMhBeElement x = EntryMH;
                    // A null MH is skipped without a report.
                    x?.Validate(validation);
                }
                validation.Start(am.bkj(1512992558));
                {
                    MediaScreenParametersMhBeElement x = EntryBE;
                    x?.Validate(validation);
                }
            }
            catch (Exception e)
            {
                // Reported and swallowed, so BE is not checked if MH throws.
                validation.ReportException(this, e);
            }
            finally
            {
                // Runs on every exit, including the early return and a caught exception.
                this.ValidationContext = null;
                validation.Finish(this);
            }
        }

        public String EntryType
        {
            get
            {
                // Type is not cached and goes to GetName and SetName on each access.
                return GetName(am.bkj(1512978064));
            }
            set
            {
                SetName(am.bkj(1512978064), value);
            }
        }

        /// <summary>
        /// Read as an MH/BE element and cached. The setter writes the entry and the cache together.
        /// </summary>
        public MediaScreenParametersMhBeElement EntryMH
        {
			get
            {
				// A null result is not cached, so the next read calls GetElement again.
				if (mEntryMH == null)
                    mEntryMH = GetElement<MediaScreenParametersMhBeElement>(am.bkj(1513005750), false);
				return mEntryMH;
            }
            set
			{
				mEntryMH = SetElement<MediaScreenParametersMhBeElement>(am.bkj(1513005750), false, value);
            }
        }

        public MediaScreenParametersMhBeElement EntryBE
        {
			get
            {
				// Same lazy pattern as MH, under the BE key and in its own field.
				if (mEntryBE == null)
                    mEntryBE = GetElement<MediaScreenParametersMhBeElement>(am.bkj(1512992558), false);
				return mEntryBE;
            }
            set
			{
				// The cache holds what SetElement returns, not the value passed in.
				mEntryBE = SetElement<MediaScreenParametersMhBeElement>(am.bkj(1512992558), false, value);
            }
        }

        public override void ClearCache()
		{
			// The base cache is cleared before MH and BE, so both getters re-read their entries
			// next time.
			base.ClearCache();
            mEntryMH = null;
            mEntryBE = null;
        }

    }
}
