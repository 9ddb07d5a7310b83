/*
 * Wraps a dictionary of play parameters: an optional name read through EntryType and three
 * optional sub-elements, a player list read through EntryPL and two entries read through EntryMH
 * and EntryBE that share the MhBe element type. Each sub-element is cached in its own field,
 * filled on first read or by the setter, and ClearCache resets all three. Validate checks Type
 * against one accepted name and then recurses into each sub-element that is present, in PL, MH, BE
 * order, passing the same validation object. No entry is required, so an empty dictionary produces
 * no missing-entry reports.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    public class MediaPlayParametersElement : WebAlvetor.ABCpdf11.Elements.Element
    {
        // constructors

        public MediaPlayParametersElement() : base() { }

        public MediaPlayParametersElement(Atom atom, IndirectObject host)
            : this()
        {
            // When Assign rejects the atom, construction throws ArgumentException.
            if (!Assign(atom, host))
                throw new ArgumentException(am.bkj(1512992882));
        }

        public MediaPlayParametersElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
                throw new ArgumentException(am.bkj(1512992830));
        }

        public MediaPlayParametersElement(WebAlvetor.ABCpdf11.Elements.Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Only explicit options change Indirect; Default leaves the base value in place.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            // The new object shares relation's host.
            Create(relation.Host);
        }

        // assign, clone

        override public bool Assign(Atom atom, IndirectObject host)
        {
            // The result is true only when the base accepts the atom and it is a dictionary.
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        public override object Clone()
        {
            // The copy keeps the current Indirect flag.
            return WebAlvetor.ABCpdf11.Elements.Element.Clone(this, Indirect);
        }

        // entry versions

        public override PDFVersion GetEntryVersion(string entry)
        {
            // Known base versions are returned first; the four keys of this element map to PDF10
            // and any other key stays Unknown.
            var res = base.GetEntryVersion(entry);
            if (res != PDFVersion.Unknown)
                return res;
            if (entry == am.bkj(1512978064))
                res = PDFVersion.PDF10;
            else if (entry == am.bkj(1513005753))
                res = PDFVersion.PDF10;
            else if (entry == am.bkj(1513005750))
                res = PDFVersion.PDF10;
            else if (entry == am.bkj(1512992558))
                res = PDFVersion.PDF10;
            return res;
        }

        // validation

        public override void Validate(Validation validation)
        {
            try
            {
                // If Start declines, no entry is checked, and finally still runs Finish.
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                // Set after base.Validate because a base finally block may clear the context.
                ValidationContext = validation;
                validation.Start(am.bkj(1512978064));
                {
                    string t = EntryType;
                    // A missing Type is accepted, and any other name is reported as incorrect.
                    if (t != am.bkj(1513009766) && t != null)
                        validation.ReportIncorrectEntryValue(t);
                }
                validation.Start(am.bkj(1513005753));
                {
                    // Reading the property caches the player list; when the entry is absent
                    // nothing is validated and nothing is reported, because PL is optional.
                    MediaPlayersElement? t = EntryPL;
                    if (t != null)
                        t.Validate(validation);
                }
                validation.Start(am.bkj(1513005750));
                {
                    // MH and BE use the same element type, so each is validated by the same rules.
                    MediaPlayParametersMhBeElement? t = EntryMH;
                    if (t != null)
                        t.Validate(validation);
                }
                validation.Start(am.bkj(1512992558));
                {
                    MediaPlayParametersMhBeElement? t = EntryBE;
                    if (t != null)
                        t.Validate(validation);
                }
            }
            catch (Exception ex)
            {
                // A failure in any nested validation lands here, and entries after the failing one
                // are not checked.
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        // Type - Name - optional
        public string? EntryType
        {
            get { return GetName(am.bkj(1512978064)); }
            set { SetName(am.bkj(1512978064), value); }
        }

        // PL - Media Players - optional
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected MediaPlayersElement? mEntryPL;
        public MediaPlayersElement? EntryPL
        {
            get {
                // A null field triggers a fresh lookup, so an absent entry is looked up again on
                // every get.
                if (mEntryPL == null)
                    mEntryPL = GetElement<MediaPlayersElement>(am.bkj(1513005753), false, null);
                return mEntryPL;
            }
            // The field holds what SetElement returns, keeping the cache in step with the
            // dictionary.
            set { mEntryPL = SetElement(am.bkj(1513005753), false, null, value); }
        }

        // MH - Media Play Parameters MH BE Entry - optional
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected MediaPlayParametersMhBeElement? mEntryMH;
        public MediaPlayParametersMhBeElement? EntryMH
        {
            get {
                // Cached on first successful read, like EntryPL.
                if (mEntryMH == null)
                    mEntryMH = GetElement<MediaPlayParametersMhBeElement>(am.bkj(1513005750), false, null);
                return mEntryMH;
            }
            // The setter refreshes the cache with SetElement's result.
            set { mEntryMH = SetElement(am.bkj(1513005750), false, null, value); }
        }

        // BE - Media Play Parameters MH BE Entry - optional
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected MediaPlayParametersMhBeElement? mEntryBE;
        public MediaPlayParametersMhBeElement? EntryBE
        {
            get {
                // Uses a separate field and key from MH even though the element type is the same.
                if (mEntryBE == null)
                    mEntryBE = GetElement<MediaPlayParametersMhBeElement>(am.bkj(1512992558), false, null);
                return mEntryBE;
            }
            set { mEntryBE = SetElement(am.bkj(1512992558), false, null, value); }
        }


        // cache

        public override void ClearCache()
        {
            base.ClearCache();
            // All three cached sub-elements are dropped so the next reads go back to the
            // dictionary.
            mEntryPL = null;
            mEntryMH = null;
            mEntryBE = null;
        }

    }
}
