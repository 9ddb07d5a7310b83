/*
 * Wraps a media player description whose one required entry is a software identifier read through
 * EntryPID, alongside an optional Type name and two optional entries read through EntryMH and
 * EntryBE. Those two use the same keys as in play parameters but are typed here as the plain
 * Element base, so validation of them uses whatever Validate that type supplies. All three
 * sub-elements are cached in fields filled on first read or by the setter and cleared together by
 * ClearCache. Validate reports a missing PID, recurses into each sub-element that is present, and
 * reports a Type that does not match the single accepted name.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    public class MediaPlayerInfoElement : WebAlvetor.ABCpdf11.Elements.Element
    {
        // constructors

        public MediaPlayerInfoElement() : base() { }

        public MediaPlayerInfoElement(Atom atom, IndirectObject host)
            : this()
        {
            // When Assign fails, construction stops with an ArgumentException.
            if (!Assign(atom, host))
                throw new ArgumentException(am.bkj(1512992882));
        }

        public MediaPlayerInfoElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
                throw new ArgumentException(am.bkj(1512992830));
        }

        public MediaPlayerInfoElement(WebAlvetor.ABCpdf11.Elements.Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Default keeps the base constructor's Indirect value; only explicit options override
            // it.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            // The new object is created in the related element's host.
            Create(relation.Host);
        }

        // assign, clone

        override public bool Assign(Atom atom, IndirectObject host)
        {
            // Only a dictionary atom that the base accepts is kept.
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        public override object Clone()
        {
            // The copy is made with the current Indirect flag.
            return WebAlvetor.ABCpdf11.Elements.Element.Clone(this, Indirect);
        }

        // required entries

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // The key EntryPID reads is the only entry this type adds to the base list.
            entries.AddRange(new string[] { am.bkj(1513005633) });
        }

        // entry versions

        public override PDFVersion GetEntryVersion(string entry)
        {
            // The base version is used when known; otherwise these four keys give PDF10 and all
            // others stay Unknown.
            var res = base.GetEntryVersion(entry);
            if (res != PDFVersion.Unknown)
                return res;
            if (entry == am.bkj(1512978064))
                res = PDFVersion.PDF10;
            else if (entry == am.bkj(1513005633))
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
                // When Start returns false nothing is checked, yet finally still calls Finish.
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                // Set after base.Validate, which may clear the context in its own finally.
                ValidationContext = validation;
                validation.Start(am.bkj(1512978064));
                {
                    string t = EntryType;
                    // An absent Type passes; any other name is reported.
                    if (t != am.bkj(1513009736) && t != null)
                        validation.ReportIncorrectEntryValue(t);
                }
                validation.Start(am.bkj(1513005633));
                {
                    SoftwareIdentifierElement? t = EntryPID;
                    // A missing PID is reported, and the recursive check below runs only when PID
                    // is present, so nothing is reported twice.
                    if (t == null)
                        validation.ReportMissingRequiredEntry();
                    if (t != null)
                        t.Validate(validation);
                }
                validation.Start(am.bkj(1513005750));
                {
                    // Typed as the base Element, so only the checks that Element.Validate performs
                    // are applied.
                    Element? t = EntryMH;
                    if (t != null)
                        t.Validate(validation);
                }
                validation.Start(am.bkj(1512992558));
                {
                    Element? t = EntryBE;
                    if (t != null)
                        t.Validate(validation);
                }
            }
            catch (Exception ex)
            {
                // An exception in a nested check is reported here and ends this element's
                // remaining checks.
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

        // PID - Software Identifier - required
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected SoftwareIdentifierElement? mEntryPID;
        public SoftwareIdentifierElement? EntryPID
        {
            get {
                // The field stays null while PID is absent, so each read repeats the lookup.
                if (mEntryPID == null)
                    mEntryPID = GetElement<SoftwareIdentifierElement>(am.bkj(1513005633), false, null);
                return mEntryPID;
            }
            // The cache holds SetElement's result.
            set { mEntryPID = SetElement(am.bkj(1513005633), false, null, value); }
        }

        // MH - None - optional
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element? mEntryMH;
        public Element? EntryMH
        {
            get {
                // Read as the plain Element type, so no specific dictionary layout is enforced
                // when it is loaded.
                if (mEntryMH == null)
                    mEntryMH = GetElement<Element>(am.bkj(1513005750), false, null);
                return mEntryMH;
            }
            // Any Element can be stored here, and the field keeps SetElement's result.
            set { mEntryMH = SetElement(am.bkj(1513005750), false, null, value); }
        }

        // BE - None - optional
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element? mEntryBE;
        public Element? EntryBE
        {
            get {
                // Cached the same way as EntryMH, under its own key.
                if (mEntryBE == null)
                    mEntryBE = GetElement<Element>(am.bkj(1512992558), false, null);
                return mEntryBE;
            }
            set { mEntryBE = SetElement(am.bkj(1512992558), false, null, value); }
        }


        // cache

        public override void ClearCache()
        {
            base.ClearCache();
            // All three cached sub-elements are reset so the next reads go back to the dictionary.
            mEntryPID = null;
            mEntryMH = null;
            mEntryBE = null;
        }

    }
}
