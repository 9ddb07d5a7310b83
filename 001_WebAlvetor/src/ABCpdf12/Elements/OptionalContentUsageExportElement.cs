/*
 * Wraps a dictionary object with one optional name entry, exposed as EntryExportState, and checks
 * that entry during validation. Construction either binds an existing atom or indirect object,
 * throwing ArgumentException unless it turns out to be a DictAtom, or creates a fresh dictionary
 * in the host of a related element. Validate reads the entry through the property and accepts null
 * or one of two fixed names.
 */
using System;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
    public class OptionalContentUsageExportElement : Element
    {
        public OptionalContentUsageExportElement() { }
        /// <summary>
        /// Throws when Assign rejects the atom, so a constructed instance wraps a dictionary rather
        /// than some other atom.
        /// </summary>
        public OptionalContentUsageExportElement(Atom atom, IndirectObject host) : this()
        { if (!Assign(atom, host)) { throw new ArgumentException(am.bkj(1512992882)); } }
        public OptionalContentUsageExportElement(IndirectObject obj) : this()
        { if (!Assign(obj)) { throw new ArgumentException(am.bkj(1512992830)); } }
        public OptionalContentUsageExportElement(Element relation, CreationOptions options = CreationOptions.Default)
        : this()
        {
            // Default leaves Indirect as the parameterless constructor set it; only the two
            // explicit options override it. relation must not be null, since its Host is read.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }
        /// <summary>
        /// The DictAtom test runs only after base.Assign succeeds, because &amp;&amp; stops at the
        /// first false.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && Atom is DictAtom; }
        public override object Clone()
        { return Element.Clone<OptionalContentUsageExportElement>(this, Indirect); }
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            // A known version from the base class wins; only an Unknown answer falls through to
            // this class's own key, and any other key stays Unknown.
            if (version != PDFVersion.Unknown) return version;
            if (entry == am.bkj(1513006499)) version = PDFVersion.PDF10;
            return version;
        }
        public override void Validate(Validation validation)
        {
            try
            {
                // Returning here still runs the finally block, so Finish is called even when Start
                // declines this element.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkj(1513006499));
                string state = EntryExportState;
                // Null passes because the entry is optional; any other value must match one of the
                // two accepted names or it is reported as incorrect, carrying that value.
                if (state != am.bkj(1513008748) && state != am.bkj(1513008741) && state != null) validation.ReportIncorrectEntryValue(state);
                return;
            }
            catch (Exception e) { validation.ReportException(this, e); return; }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        public string EntryExportState
        {
            get { return GetName(am.bkj(1513006499)); }
            set { SetName(am.bkj(1513006499), value); }
        }
        public override void ClearCache()
        { base.ClearCache(); }
    }
}
