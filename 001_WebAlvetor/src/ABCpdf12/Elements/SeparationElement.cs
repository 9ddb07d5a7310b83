/*
 * Models a separation dictionary listing pages, a colorant and an optional Process array of color
 * spaces. The Pages and Process arrays and the colorant element are fetched lazily into protected
 * fields and cleared together by ClearCache. The colorant is accepted as either a name or a
 * string, so its getter inspects the resolved value type itself rather than using a factory.
 * Validate requires Pages and Colorant and recursively validates every non-null page and color
 * space. Each array walk lends this element's validation context to the array wrapper only for the
 * duration of the loop.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Operations;
using WebAlvetor.ABCpdf12.Atoms;

namespace WebAlvetor.ABCpdf12.Elements {
    public class SeparationElement : Element {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<PageObjectElement> mEntryPages;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryDeviceColorant;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<ColorSpaceElement> mEntryColorSpace;
        public SeparationElement() {
        }
        public SeparationElement(Atom atom, Objects.IndirectObject host)
            : this() {
            if (!Assign(atom, host)) throw new ArgumentException(@"Doc_Minor_AtomOrHost");
        }
        public SeparationElement(Objects.IndirectObject obj)
            : this() {
            if (!Assign(obj)) throw new ArgumentException(@"Doc_Minor_Obj");
        }
        public SeparationElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this() {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }
        public override bool Assign(Atom atom, Objects.IndirectObject host) {
            // A non-dictionary atom makes Assign fail, which the atom-and-host constructor turns
            // into an ArgumentException.
            return base.Assign(atom, host) && Atom is DictAtom;
        }
        public override object Clone() {
            return Clone<SeparationElement>(this, Indirect);
        }

        /// <summary>
        /// Pages passes true as the first flag where Process passes false; both arrays are cached
        /// once fetched.
        /// </summary>
        public ArrayElement<PageObjectElement> EntryPages { get { if (mEntryPages == null) mEntryPages = GetArrayElement<PageObjectElement>(@"Pages", true, false, false, null); return mEntryPages; } set { mEntryPages = SetArrayElement<PageObjectElement>(@"Pages", true, false, false, null, value); } }
        /// <summary>
        /// The getter resolves the raw atom only to test its type, then wraps the unresolved atom
        /// with the host. A name and a string give the same result, while any other type leaves the
        /// field null, so Validate reports Colorant as missing. In the setter, every non-null value
        /// goes through AutodetectFactory whatever its atom type, and null clears the entry with a
        /// null factory.
        /// </summary>
        public Element EntryDeviceColorant { get { if (mEntryDeviceColorant == null) { Atom atom = DictAtom[@"Colorant"], value = Host.Resolve(atom); if (value != null) { if (value is NameAtom) mEntryDeviceColorant = new Element(atom, Host); else  if (value is StringAtom) mEntryDeviceColorant = new Element(atom, Host); } } return mEntryDeviceColorant; } set { if (value != null && (value.Atom is NameAtom)) mEntryDeviceColorant = SetElement<Element>(@"Colorant", false, ElementFactories.AutodetectFactory, value); else  if (value != null && (value.Atom is StringAtom)) mEntryDeviceColorant = SetElement<Element>(@"Colorant", false, ElementFactories.AutodetectFactory, value); else  if (value != null) mEntryDeviceColorant = SetElement<Element>(@"Colorant", false, ElementFactories.AutodetectFactory, value); else mEntryDeviceColorant = SetElement<Element>(@"Colorant", false, null, null); } }
        /// <summary>
        /// The property is named for color spaces but reads and writes the Process key.
        /// </summary>
        public ArrayElement<ColorSpaceElement> EntryColorSpace { get { if (mEntryColorSpace == null) mEntryColorSpace = GetArrayElement<ColorSpaceElement>(@"Process", false, false, false, ElementFactories.ColorSpaceFactory); return mEntryColorSpace; } set { mEntryColorSpace = SetArrayElement<ColorSpaceElement>(@"Process", false, false, false, ElementFactories.ColorSpaceFactory, value); } }
        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            // Process is absent from this list, matching Validate, which only walks it when
            // present.
            entries.AddRange(new string[] {@"Pages", @"Colorant"});
        }
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion ret = base.GetEntryVersion(entry); if (ret != 0) return ret;
            // Every entry here maps to PDF 1.0 when the base returns 0; any other key returns 0.
            if (entry== @"Pages") ret = PDFVersion.PDF10; else
            if (entry== @"Colorant") ret = PDFVersion.PDF10; else
            if (entry== @"Process") ret = PDFVersion.PDF10;
            return ret;
        }
        public override void Validate(Validation validation) {
            try {
                //locals
                Element entryDeviceColorant;
                ArrayElement<PageObjectElement> array_entryPages;
                ArrayElement<ColorSpaceElement> array_entryColorSpace;
                int ii, jj;
                //validate
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                //Pages
                validation.Start(@"Pages");
                array_entryPages = EntryPages;
                // A missing Pages array is reported and then skipped; an empty one passes with no
                // items checked.
                if (array_entryPages == null) validation.ReportMissingRequiredEntry();
                if (array_entryPages != null) {
                    var ii_count_ = array_entryPages.Count;
                    try {
                        // Relies on the EntryPages getter having stored the same array in
                        // mEntryPages.
                        mEntryPages.ValidationContext = ValidationContext;
                        for (ii = 0; ii < ii_count_; ii++) {
                            PageObjectElement item = array_entryPages[ii];
                            if (item != null) item.Validate(validation);
                        }
                    } finally { mEntryPages.ValidationContext = null; }
                }
                //Colorant
                validation.Start(@"Colorant");
                entryDeviceColorant = EntryDeviceColorant;
                if (entryDeviceColorant == null) validation.ReportMissingRequiredEntry();
                if (entryDeviceColorant != null) {
                    // The text of a name or string colorant is read and discarded, so a failing
                    // read lands in the catch below.
                    if (entryDeviceColorant.Atom is NameAtom) {var ignore__ = ((NameAtom)entryDeviceColorant.Atom).Text;}
                    if (entryDeviceColorant.Atom is StringAtom) {var ignore__ = ((StringAtom)entryDeviceColorant.Atom).Text;}
                }
                //Process
                validation.Start(@"Process");
                array_entryColorSpace = EntryColorSpace;
                // Process is optional, so null here is not reported.
                if (array_entryColorSpace != null) {
                    var jj_count_ = array_entryColorSpace.Count;
                    try {
                        // Same pattern as Pages: the context is lent for the loop and removed in
                        // finally even if an item throws.
                        mEntryColorSpace.ValidationContext = ValidationContext;
                        for (jj = 0; jj < jj_count_; jj++) {
                            ColorSpaceElement item = array_entryColorSpace[jj];
                            if (item != null) item.Validate(validation);
                        }
                    } finally { mEntryColorSpace.ValidationContext = null; }
                }
            } catch (Exception exception) {
                validation.ReportException(this, exception);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        public override void ClearCache() {
            base.ClearCache();
            mEntryPages = null;
            mEntryDeviceColorant = null;
            mEntryColorSpace = null;
        }
    }
}
