/*
 * Wraps a PDF dictionary of media play parameters and exposes its Type, PL, MH and BE entries as
 * typed properties. The three sub-dictionaries are read lazily through GetElement and kept in
 * protected fields, so repeated reads return the same wrapper until ClearCache drops them or a
 * setter replaces them. Validate walks the entries in a fixed order. It checks Type against one
 * expected name, hands PL to MediaPlayersElement, and hands MH and BE to
 * MediaPlayParametersMhBeElement, which recurse into their own entries. GetEntryVersion answers
 * PDF10 for the four keys whenever the base class has no answer.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
namespace WebAlvetor.ABCpdf14.Elements
{
    public class MediaPlayParametersElement : Element
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected MediaPlayersElement mEntryPL;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected MediaPlayParametersMhBeElement mEntryMH;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected MediaPlayParametersMhBeElement mEntryBE;

        public MediaPlayParametersElement() : base() { }

        /// <summary>
        /// Wraps an existing atom. Any false result from the Assign override, including an atom
        /// that is not a DictAtom, becomes an ArgumentException.
        /// </summary>
        public MediaPlayParametersElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))
                throw new ArgumentException(am.bkj(1512992882));
        }

        /// <summary>
        /// Wraps an indirect object, and any false result from Assign(obj) becomes an
        /// ArgumentException.
        /// </summary>
        public MediaPlayParametersElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
                throw new ArgumentException(am.bkj(1512992830));
        }

        /// <summary>
        /// Creates a new dictionary in the host of relation. The Indirect and Direct options force
        /// the Indirect flag before Create runs; any other option, such as Default, leaves the flag
        /// as the base constructor set it.
        /// </summary>
        public MediaPlayParametersElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            // Reading relation.Host throws NullReferenceException when relation is null.
            Create(relation.Host);
        }

        public override bool Assign(Atom atom, IndirectObject host)
        {
            // The && short-circuits, so Atom is only tested after base.Assign succeeds; a failed
            // base assignment returns false without the type check.
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        public override Object Clone()
        {
            // The type argument makes the shared helper produce a MediaPlayParametersElement, and
            // the current Indirect flag is passed along with it.
            return Element.Clone<MediaPlayParametersElement>(this, Indirect);
        }

        public override PDFVersion GetEntryVersion(String entry)
        {
            // The base answer wins. Only when it is None do the four keys below map to PDF10; any
            // other key, for example an unlisted one, returns None.
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.None)
                return version;
            else if (entry == am.bkj(1512978064))
                version = PDFVersion.PDF10;
            else if (entry == am.bkj(1513005753))
                version = PDFVersion.PDF10;
            else if (entry == am.bkj(1513005750))
                version = PDFVersion.PDF10;
            else if (entry == am.bkj(1512992558))
                version = PDFVersion.PDF10;
            return version;
		}

        public override void Validate(Validation validation)
        {
            try
            {
                // Even when Start(this) declines, the return passes through the finally block, so
                // Finish(this) is still called and the context is cleared.
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                // The context is attached only after base.Validate has run, and the finally block
                // detaches it whether or not an entry throws.
                this.ValidationContext = validation;
                // Each Start(key) call comes before the checks for that key, in the same order
                // GetEntryVersion lists the keys.
                validation.Start(am.bkj(1512978064));
                {
                    String x = EntryType;
                    // A missing Type is accepted. Only a present value that differs from the
                    // expected name is reported: null passes, and any other name is reported as an
                    // incorrect value.
                    if (x != am.bkj(1513009766))
                    {
                        if (x != null)
                            validation.ReportIncorrectEntryValue(x);
                    }
                }
                validation.Start(am.bkj(1513005753));
                {
                    MediaPlayersElement x = EntryPL;
                    // A null PL is skipped. A present one runs its own Validate with the same
                    // Validation object.
                    x?.Validate(validation);
                }
                validation.Start(am.bkj(1513005750));
                {
                    MediaPlayParametersMhBeElement x = EntryMH;
                    x?.Validate(validation);
                }
                validation.Start(am.bkj(1512992558));
                {
                    MediaPlayParametersMhBeElement x = EntryBE;
                    x?.Validate(validation);
                }
            }
            catch (Exception e)
            {
                // An exception from the base checks or from any entry stops the remaining entries.
                // It is then reported against this element rather than escaping Validate.
                validation.ReportException(this, e);
            }
            finally
            {
                // This runs on every exit from the try, including the early return, so the context
                // does not stay attached after Validate.
                this.ValidationContext = null;
                validation.Finish(this);
            }
        }

        public String EntryType
        {
            get
            {
                // Type is read and written through GetName and SetName on each access and, unlike
                // the sub-dictionaries, is not cached.
                return GetName(am.bkj(1512978064));
            }
            set
            {
                SetName(am.bkj(1512978064), value);
            }
        }

        public MediaPlayersElement EntryPL
        {
			get
            {
				// Lazy read. A non-null result is kept, but a null result is not, so a missing PL
				// costs one GetElement call on every access.
				if (mEntryPL == null)
                    mEntryPL = GetElement<MediaPlayersElement>(am.bkj(1513005753), false);
				return mEntryPL;
            }
            set
			{
				// The cache stores what SetElement returns, not the value passed in.
				mEntryPL = SetElement<MediaPlayersElement>(am.bkj(1513005753), false, value);
            }
        }

        public MediaPlayParametersMhBeElement EntryMH
        {
			get
            {
				if (mEntryMH == null)
                    mEntryMH = GetElement<MediaPlayParametersMhBeElement>(am.bkj(1513005750), false);
				return mEntryMH;
            }
            set
			{
				mEntryMH = SetElement<MediaPlayParametersMhBeElement>(am.bkj(1513005750), false, value);
            }
        }

        public MediaPlayParametersMhBeElement EntryBE
        {
			get
            {
				if (mEntryBE == null)
                    mEntryBE = GetElement<MediaPlayParametersMhBeElement>(am.bkj(1512992558), false);
				return mEntryBE;
            }
            set
			{
				mEntryBE = SetElement<MediaPlayParametersMhBeElement>(am.bkj(1512992558), false, value);
            }
        }

        public override void ClearCache()
		{
			// The base cache is cleared first, then the three wrappers, so each getter calls
			// GetElement again on its next use.
			base.ClearCache();
            mEntryPL = null;
            mEntryMH = null;
            mEntryBE = null;
        }

    }
}
