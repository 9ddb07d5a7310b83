/*
 * Wraps a PDF dictionary in a typed element, and the Frame, Marker and Time elements derive from
 * it. Constructors either adopt an existing atom or indirect object, throwing when assignment
 * fails, or create a new object in a related element's host. Validate brackets each entry check
 * with validation.Start and clears ValidationContext in finally, so subclasses calling it must set
 * the context again afterwards. The two entry properties read and write the dictionary directly,
 * so nothing is cached here.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    public class MediaOffsetElement : WebAlvetor.ABCpdf11.Elements.Element
    {
        // constructors

        public MediaOffsetElement() : base() { }

        public MediaOffsetElement(Atom atom, IndirectObject host)
            : this()
        {
            // Assign returns false unless the base accepts the atom and the atom is a dictionary,
            // so a wrong kind of atom ends in ArgumentException rather than a half-usable element.
            if (!Assign(atom, host))
                throw new ArgumentException(am.bkj(1512992882));
        }

        public MediaOffsetElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
                throw new ArgumentException(am.bkj(1512992830));
        }

        public MediaOffsetElement(WebAlvetor.ABCpdf11.Elements.Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // CreationOptions.Default matches neither test, so Indirect keeps the value the base
            // constructor gave it; only an explicit option overrides it.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            // The new object is created in relation's host, so it belongs to the same document as
            // the element it relates to.
            Create(relation.Host);
        }

        // assign, clone

        override public bool Assign(Atom atom, IndirectObject host)
        {
            // The && short-circuits, so the type test runs only after the base accepts the atom; a
            // false result here is what the constructors turn into an exception.
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        public override object Clone()
        {
            // The current Indirect setting is passed on, so the copy is made direct or indirect
            // the same way as this element.
            return WebAlvetor.ABCpdf11.Elements.Element.Clone(this, Indirect);
        }

        // required entries

        internal override void GetRequiredEntries(List<string> entries)
        {
            // Base entries come first, and then the key that EntryS reads is added; the subclasses
            // call this method and append their own keys.
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { am.bkj(1512988249) });
        }

        // entry versions

        public override PDFVersion GetEntryVersion(string entry)
        {
            // A version the base already knows is returned unchanged; only when it reports Unknown
            // are the keys for EntryType and EntryS mapped to PDF10, and any other key stays
            // Unknown.
            var res = base.GetEntryVersion(entry);
            if (res != PDFVersion.Unknown)
                return res;
            if (entry == am.bkj(1512978064))
                res = PDFVersion.PDF10;
            else if (entry == am.bkj(1512988249))
                res = PDFVersion.PDF10;
            return res;
        }

        // validation

        public override void Validate(Validation validation)
        {
            try
            {
                // When Start returns false the method returns at once, but finally still runs, so
                // Finish is called on every path.
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                // Set only after base.Validate returns, because an override like this one clears
                // ValidationContext in its finally block.
                ValidationContext = validation;
                validation.Start(am.bkj(1512978064));
                {
                    string t = EntryType;
                    // An absent entry is accepted as optional; any present name other than the
                    // single allowed one is reported.
                    if (t != am.bkj(1513005690) && t != null)
                        validation.ReportIncorrectEntryValue(t);
                }
                validation.Start(am.bkj(1512988249));
                {
                    string t = EntryS;
                    // A missing S is reported here, and the following check skips null so the same
                    // absence is not reported a second time.
                    if (t == null)
                        validation.ReportMissingRequiredEntry();
                    // The three accepted names are the same strings that the Time, Frame and
                    // Marker subclasses each narrow S to, so this check admits any of those kinds.
                    if (t != am.bkj(1512991442) && t != am.bkj(1512980394) && t != am.bkj(1512994750) && t != null)
                        validation.ReportIncorrectEntryValue(t);
                }
            }
            catch (Exception ex)
            {
                // An exception thrown while reading entries is reported against this element
                // instead of reaching the caller.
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
            // The dictionary is read on every access and the result is null when the entry is
            // absent.
            get { return GetName(am.bkj(1512978064)); }
            set { SetName(am.bkj(1512978064), value); }
        }

        // S - Name - required
        public string? EntryS
        {
            get { return GetName(am.bkj(1512988249)); }
            set { SetName(am.bkj(1512988249), value); }
        }


        // cache

        public override void ClearCache()
        {
            // This class holds no cached fields, so only the base cache needs clearing.
            base.ClearCache();
        }

    }
}
