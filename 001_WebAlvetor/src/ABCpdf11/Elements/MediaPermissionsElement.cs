/*
 * Wraps a dictionary with two optional entries, a name read through EntryType and a text string
 * read through EntryTF, both read and written directly. There is no required-entry override, so
 * nothing beyond the base list is required. Validate runs the base checks and then reports a Type
 * that is present but not the single accepted name. EntryTF is only read, so a failure while
 * reading it is caught and reported rather than thrown.
 */
using System;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    public class MediaPermissionsElement : Element
    {
        // constructors

        public MediaPermissionsElement() : base() { }

        public MediaPermissionsElement(Atom atom, IndirectObject host)
            : this()
        {
            // Assign fails for anything other than a dictionary atom, and the failure becomes an
            // ArgumentException.
            if (!Assign(atom, host))
                throw new ArgumentException(am.bkj(1512992882));
        }

        public MediaPermissionsElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
                throw new ArgumentException(am.bkj(1512992830));
        }

        public MediaPermissionsElement(WebAlvetor.ABCpdf11.Elements.Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // With the Default option, Indirect keeps its base value.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        // assign, clone

        override public bool Assign(Atom atom, IndirectObject host)
        {
            // The base must accept the atom first; the dictionary test then decides the result.
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        public override object Clone()
        {
            // The copy keeps this element's Indirect setting.
            return WebAlvetor.ABCpdf11.Elements.Element.Clone(this, Indirect);
        }

        // entry versions

        public override PDFVersion GetEntryVersion(string entry)
        {
            // When the base already knows a key's version, that version is used; otherwise the
            // keys for EntryType and EntryTF map to PDF10 and all other keys stay Unknown.
            var res = base.GetEntryVersion(entry);
            if (res != PDFVersion.Unknown)
                return res;
            if (entry == am.bkj(1512978064))
                res = PDFVersion.PDF10;
            else if (entry == am.bkj(1513005640))
                res = PDFVersion.PDF10;
            return res;
        }

        // validation

        public override void Validate(Validation validation)
        {
            try
            {
                // A false result from Start skips every check, but finally still clears the
                // context and calls Finish.
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                // Assigned after base.Validate, whose finally may clear ValidationContext.
                ValidationContext = validation;
                validation.Start(am.bkj(1512978064));
                {
                    string t = EntryType;
                    // An absent Type is allowed; only a different name is reported.
                    if (t != am.bkj(1513009827) && t != null)
                        validation.ReportIncorrectEntryValue(t);
                }
                validation.Start(am.bkj(1513005640));
                {
                    // The value is read and discarded; reading it inside the try means an
                    // exception from the getter is sent to ReportException.
                    _ = EntryTF;
                }
            }
            catch (Exception ex)
            {
                // Errors are recorded against this element, and validation of the caller
                // continues.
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

        // TF - Text String - optional
        public string? EntryTF
        {
            get { return GetString(am.bkj(1513005640)); }
            set { SetString(am.bkj(1513005640), value); }
        }


        // cache

        public override void ClearCache()
        {
            // Neither entry is cached, so only the base cache is cleared.
            base.ClearCache();
        }

    }
}
