/*
 * Specialises the offset element by requiring S to hold one particular name and adding a required
 * timespan sub-element read through EntryT. Validate runs the base checks, narrows S to this
 * kind's name, and then validates the timespan by recursing into it with the same validation
 * object. EntryT is cached in a field that the getter fills on first use and the setter refreshes,
 * and ClearCache resets that field so that the next read goes back to the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    public class MediaOffsetTimeElement : MediaOffsetElement
    {
        // constructors

        public MediaOffsetTimeElement() : base() { }

        public MediaOffsetTimeElement(Atom atom, IndirectObject host)
            : this()
        {
            // A false result from Assign becomes an ArgumentException.
            if (!Assign(atom, host))
                throw new ArgumentException(am.bkj(1512992882));
        }

        public MediaOffsetTimeElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
                throw new ArgumentException(am.bkj(1512992830));
        }

        public MediaOffsetTimeElement(WebAlvetor.ABCpdf11.Elements.Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Indirect changes only for the explicit Indirect or Direct options.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }


        // clone

        public override object Clone()
        {
            // The copy is made with this element's Indirect flag.
            return WebAlvetor.ABCpdf11.Elements.Element.Clone(this, Indirect);
        }

        // required entries

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // S and the key EntryT reads are added after the base keys.
            entries.AddRange(new string[] { am.bkj(1512988249), am.bkj(1512991442) });
        }

        // entry versions

        public override PDFVersion GetEntryVersion(string entry)
        {
            // The base chain handles the Type and S keys; only the key EntryT reads falls through
            // as Unknown and is mapped to PDF10 by the last branch.
            var res = base.GetEntryVersion(entry);
            if (res != PDFVersion.Unknown)
                return res;
            if (entry == am.bkj(1512978064))
                res = PDFVersion.PDF10;
            else if (entry == am.bkj(1512988249))
                res = PDFVersion.PDF10;
            else if (entry == am.bkj(1512991442))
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
                // The context is assigned after this call because the base's finally block sets
                // ValidationContext to null.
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
                    // A missing S is reported once; the following test skips null.
                    if (t == null)
                        validation.ReportMissingRequiredEntry();
                    // Only this kind's name passes; the Frame and Marker names that the base
                    // allowed are reported as incorrect.
                    if (t != am.bkj(1512991442) && t != null)
                        validation.ReportIncorrectEntryValue(t);
                }
                validation.Start(am.bkj(1512991442));
                {
                    // Reading EntryT here fills the cache as a side effect, and any exception from
                    // the lookup is caught below and reported.
                    TimespanElement? t = EntryT;
                    if (t == null)
                        validation.ReportMissingRequiredEntry();
                    // The nested element is validated with the same validation object, so its
                    // findings are recorded in the same run.
                    if (t != null)
                        t.Validate(validation);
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

        // T - Timespan - required
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected TimespanElement? mEntryT;
        public TimespanElement? EntryT
        {
            get {
                // While the field is null the lookup is repeated on each get, so an absent entry
                // is searched for again every time.
                if (mEntryT == null)
                    mEntryT = GetElement<TimespanElement>(am.bkj(1512991442), false, null);
                return mEntryT;
            }
            // The cache stores SetElement's result, so later reads return that result without
            // another lookup.
            set { mEntryT = SetElement(am.bkj(1512991442), false, null, value); }
        }


        // cache

        public override void ClearCache()
        {
            base.ClearCache();
            // Resetting the field makes the next EntryT read fetch the element from the dictionary
            // again.
            mEntryT = null;
        }
    }
}
