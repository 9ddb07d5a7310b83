/*
 * Specialises the offset element by requiring S to hold one particular name and adding a required
 * text string read through EntryM. Validate runs the base checks, which accept the S values of all
 * three offset kinds, and then narrows S to this kind's value and checks that EntryM is present.
 * As a result, an S set to the Frame kind's name passes the base check but is reported here. The
 * required entries and the version map extend the base results, and ClearCache only defers to the
 * base because EntryM is read fresh on every access.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    public class MediaOffsetMarkerElement : MediaOffsetElement
    {
        // constructors

        public MediaOffsetMarkerElement() : base() { }

        public MediaOffsetMarkerElement(Atom atom, IndirectObject host)
            : this()
        {
            // When Assign rejects the atom, construction stops with an ArgumentException.
            if (!Assign(atom, host))
                throw new ArgumentException(am.bkj(1512992882));
        }

        public MediaOffsetMarkerElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
                throw new ArgumentException(am.bkj(1512992830));
        }

        public MediaOffsetMarkerElement(WebAlvetor.ABCpdf11.Elements.Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // With CreationOptions.Default, neither branch changes Indirect.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }


        // clone

        public override object Clone()
        {
            // The current Indirect value decides how the copy is stored.
            return WebAlvetor.ABCpdf11.Elements.Element.Clone(this, Indirect);
        }

        // required entries

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // The base list is extended with S and the key EntryM reads, in that order.
            entries.AddRange(new string[] { am.bkj(1512988249), am.bkj(1512994750) });
        }

        // entry versions

        public override PDFVersion GetEntryVersion(string entry)
        {
            // The base chain maps the Type and S keys to PDF10; the key EntryM reads is Unknown
            // there and is given PDF10 by the last branch.
            var res = base.GetEntryVersion(entry);
            if (res != PDFVersion.Unknown)
                return res;
            if (entry == am.bkj(1512978064))
                res = PDFVersion.PDF10;
            else if (entry == am.bkj(1512988249))
                res = PDFVersion.PDF10;
            else if (entry == am.bkj(1512994750))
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
                // The base Validate clears ValidationContext in its finally block, so the context
                // is set again right after it returns.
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
                    // An absent S is reported as missing, and the next test ignores null so it is
                    // not also reported as incorrect.
                    if (t == null)
                        validation.ReportMissingRequiredEntry();
                    // Only this kind's name is allowed; the Frame and Time names that the base
                    // accepted are reported as incorrect here.
                    if (t != am.bkj(1512994750) && t != null)
                        validation.ReportIncorrectEntryValue(t);
                }
                validation.Start(am.bkj(1512994750));
                {
                    // Only the presence of the entry is checked; the content of the string is not
                    // examined.
                    string? t = EntryM;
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

        // M - Text String - required
        public string? EntryM
        {
            // Returns null when the entry is absent; assigning a value writes it as a string
            // entry.
            get { return GetString(am.bkj(1512994750)); }
            set { SetString(am.bkj(1512994750), value); }
        }


        // cache

        public override void ClearCache()
        {
            // EntryM has no backing field, so only the base cache is cleared.
            base.ClearCache();
        }

    }
}
