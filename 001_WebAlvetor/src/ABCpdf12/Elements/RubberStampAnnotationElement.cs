/*
 * Models a stamp markup annotation, adding the Name and IT entries to what MarkupAnnotationElement
 * provides. Subtype must be present and equal to Stamp. New instances default to indirect objects.
 * Validation runs the base checks first, then reads Subtype, Name and IT in turn under their own
 * entry names. The two text entries are read only so that a failing read is reported against this
 * element.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Operations;
using WebAlvetor.ABCpdf12.Atoms;

namespace WebAlvetor.ABCpdf12.Elements {
    public class RubberStampAnnotationElement : MarkupAnnotationElement {
        public RubberStampAnnotationElement() {
            // Set before any other constructor body runs, so Assign and Create see an indirect
            // element unless CreationOptions.Direct later clears it.
            Indirect = true;
        }
        public RubberStampAnnotationElement(Atom atom, Objects.IndirectObject host)
            : this() {
            if (!Assign(atom, host)) throw new ArgumentException(@"Doc_Minor_AtomOrHost");
        }
        public RubberStampAnnotationElement(Objects.IndirectObject obj)
            : this() {
            if (!Assign(obj)) throw new ArgumentException(@"Doc_Minor_Obj");
        }
        public RubberStampAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this() {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }
        public override object Clone() {
            return Clone<RubberStampAnnotationElement>(this, Indirect);
        }

        public  string EntryName { get { return GetName(@"Name"); } set { SetName(@"Name", value); } }
        /// <summary>
        /// Overrides the base IT accessor; here it is a plain name entry with no cached element.
        /// </summary>
        public override string EntryIT { get { return GetName(@"IT"); } set { SetName(@"IT", value); } }
        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            // Appends to the base list, so Subtype joins whatever the markup base class already
            // requires.
            entries.AddRange(new string[] {@"Subtype"});
        }
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion ret = base.GetEntryVersion(entry); if (ret != 0) return ret;
            if (entry== @"Subtype") ret = PDFVersion.PDF10; else
            if (entry== @"Name") ret = PDFVersion.PDF10; else
            if (entry== @"IT") ret = PDFVersion.PDF20;
            return ret;
        }
        public override void Validate(Validation validation) {
            try {
                //locals
                string str;
                //validate
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                //Subtype
                validation.Start(@"Subtype");
                // A missing Subtype is reported as missing, and a present value other than
                // Stamp as incorrect; the two checks never both fire.
                str = EntrySubtype;
                if (str == null) validation.ReportMissingRequiredEntry();
                if (!(str == @"Stamp") && str != null) validation.ReportIncorrectEntryValue(str);
                //Name
                validation.Start(@"Name");
                {string ignore__ = EntryName;}
                //IT
                validation.Start(@"IT");
                {string ignore__ = EntryIT;}
            } catch (Exception exception) {
                validation.ReportException(this, exception);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        public override void ClearCache() {
            // No fields of its own are cached, so clearing only delegates to the base.
            base.ClearCache();
        }
    }
}
