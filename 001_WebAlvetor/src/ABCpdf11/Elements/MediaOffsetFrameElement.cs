/*
 * Specialises the offset element by requiring S to hold one particular name and adding a required
 * integer entry read through EntryF. Validate first runs the base checks, which accept S values
 * for every offset kind, and then checks S again against this kind's single value. For example, an
 * S holding the Marker kind's name passes the base check but is reported here. The required-entry
 * list and the version map extend the base results rather than replacing them, and ClearCache only
 * defers to the base because EntryF is read directly each time.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    public class MediaOffsetFrameElement : MediaOffsetElement
    {
        // constructors

        public MediaOffsetFrameElement() : base() { }

        public MediaOffsetFrameElement(Atom atom, IndirectObject host)
            : this()
        {
            // When Assign fails, for example because the atom is not a dictionary, an
            // ArgumentException is thrown.
            if (!Assign(atom, host))
                throw new ArgumentException(am.bkj(1512992882));
        }

        public MediaOffsetFrameElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
                throw new ArgumentException(am.bkj(1512992830));
        }

        public MediaOffsetFrameElement(WebAlvetor.ABCpdf11.Elements.Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Only Indirect or Direct change Indirect; with Default the value set by the base
            // constructor stays.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }


        // clone

        public override object Clone()
        {
            // The copy keeps this element's Indirect setting.
            return WebAlvetor.ABCpdf11.Elements.Element.Clone(this, Indirect);
        }

        // required entries

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // The base has already added its keys, and this adds S and the key EntryF reads, so a
            // caller receives the base list followed by these two.
            entries.AddRange(new string[] { am.bkj(1512988249), am.bkj(1512980394) });
        }

        // entry versions

        public override PDFVersion GetEntryVersion(string entry)
        {
            // For the Type and S keys the base chain already returns PDF10, so the early return
            // fires; the key EntryF reads comes back as Unknown from the base and is mapped by the
            // last branch.
            var res = base.GetEntryVersion(entry);
            if (res != PDFVersion.Unknown)
                return res;
            if (entry == am.bkj(1512978064))
                res = PDFVersion.PDF10;
            else if (entry == am.bkj(1512988249))
                res = PDFVersion.PDF10;
            else if (entry == am.bkj(1512980394))
                res = PDFVersion.PDF10;
            return res;
        }

        // validation

        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this))
                    return;
                // The broader base checks run first; because the base's finally clears
                // ValidationContext, the context is set again on the next line.
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkj(1512978064));
                {
                    string t = EntryType;
                    if (t != am.bkj(1513005690) && t != null)
                        validation.ReportIncorrectEntryValue(t);
                }
                validation.Start(am.bkj(1512988249));
                {
                    string t = EntryS;
                    // A missing S is reported once, and the next check skips null.
                    if (t == null)
                        validation.ReportMissingRequiredEntry();
                    // Only this kind's own name is accepted, so a value the base allowed for
                    // Marker or Time is reported as incorrect here.
                    if (t != am.bkj(1512980394) && t != null)
                        validation.ReportIncorrectEntryValue(t);
                }
                validation.Start(am.bkj(1512980394));
                {
                    // Only presence is checked; any integer value passes.
                    int? t = EntryF;
                    if (t == null)
                        validation.ReportMissingRequiredEntry();
                }
            }
            catch (Exception ex)
            {
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        // F - Integer - required
        public int? EntryF
        {
            // Null means the entry is absent; the setter passes null straight to SetNum.
            get { return GetNum(am.bkj(1512980394)); }
            set { SetNum(am.bkj(1512980394), value); }
        }


        // cache

        public override void ClearCache()
        {
            // EntryF is not cached, so there is nothing of its own to clear.
            base.ClearCache();
        }

    }
}
