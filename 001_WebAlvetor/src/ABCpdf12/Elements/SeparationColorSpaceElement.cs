/*
 * Reads a Separation color space stored as an array rather than a dictionary, so each entry is
 * addressed by position: the colorant name at index 1, the alternate color space at 2 and the tint
 * transform at 3. None of these are cached, so every read goes to the array. Validate requires all
 * three and validates the two element-valued ones recursively. Any exception is reported against
 * this color space.
 */
using System;
using WebAlvetor.ABCpdf12.Operations;
using WebAlvetor.ABCpdf12.Atoms;

namespace WebAlvetor.ABCpdf12.Elements {
    public class SeparationColorSpaceElement : ColorSpaceElement {
        public SeparationColorSpaceElement() {
        }
        public SeparationColorSpaceElement(Atom atom, Objects.IndirectObject host)
            : this() {
            if (!Assign(atom, host)) throw new ArgumentException(@"Doc_Minor_AtomOrHost");
        }
        public SeparationColorSpaceElement(Objects.IndirectObject obj)
            : this() {
            if (!Assign(obj)) throw new ArgumentException(@"Doc_Minor_Obj");
        }
        public SeparationColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this() {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }
        /// <summary>
        /// Index 0 is not read here; the name sits at index 1 of ArrayAtom.
        /// </summary>
        public  string EntryName { get { return GetName(ArrayAtom, 1); } set { SetName(ArrayAtom, 1, value); } }
        /// <summary>
        /// The element at index 2 is built through ElementFactories.ColorSpaceFactory, while index
        /// 3 below uses the autodetect factory.
        /// </summary>
        public ColorSpaceElement EntryAlternateColorSpace { get { return GetElement<ColorSpaceElement>(2, false, ElementFactories.ColorSpaceFactory); } set { SetElement<ColorSpaceElement>(2, false, ElementFactories.ColorSpaceFactory, value); } }
        public FunctionElement EntryTintTransform { get { return GetElement<FunctionElement>(3, false, ElementFactories.AutodetectFactory); } set { SetElement<FunctionElement>(3, false, ElementFactories.AutodetectFactory, value); } }
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion ret = base.GetEntryVersion(entry); if (ret != 0) return ret;
            // Any entry the base does not version, including names this class never uses, resolves
            // to PDF12.
            return PDFVersion.PDF12;
        }
        public override void Validate(Validation validation) {
            try {
                //locals
                ColorSpaceElement entryAlternateColorSpace;
                FunctionElement entryTintTransform;
                //validate
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                //Name
                validation.Start(@"Name");
                // Only the name's presence is checked; its text is not compared with anything.
                if (EntryName == null) validation.ReportMissingRequiredEntry();
                //AlternateColorSpace
                validation.Start(@"AlternateColorSpace");
                entryAlternateColorSpace = EntryAlternateColorSpace;
                // A missing alternate is reported and then skipped by the next line, so the two
                // checks never fire together.
                if (entryAlternateColorSpace == null) validation.ReportMissingRequiredEntry();
                if (entryAlternateColorSpace != null) entryAlternateColorSpace.Validate(validation);
                //TintTransform
                validation.Start(@"TintTransform");
                entryTintTransform = EntryTintTransform;
                if (entryTintTransform == null) validation.ReportMissingRequiredEntry();
                if (entryTintTransform != null) entryTintTransform.Validate(validation);
            } catch (Exception exception) {
                validation.ReportException(this, exception);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
    }
}
