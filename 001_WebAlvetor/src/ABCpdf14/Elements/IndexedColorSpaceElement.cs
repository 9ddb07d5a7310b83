/*
 * Wraps an indexed colour space held as an array, reading the base colour space, the highest index
 * and the lookup data from positions 1, 2 and 3. Its accessors don't cache, so each read wraps the
 * array item anew through GetElement or GetNum. Validate requires all three values, validates the
 * nested base colour space and lookup, and checks that the highest index lies between 0 and 255.
 */
namespace WebAlvetor.ABCpdf14.Elements
{
    using WebAlvetor.ABCpdf14.Atoms;
    using WebAlvetor.ABCpdf14.Objects;
    using System;
    
    public class IndexedColorSpaceElement : ColorSpaceElement
    {
        public IndexedColorSpaceElement() : 
                base()
        {
        }
        public IndexedColorSpaceElement(Atom atom, IndirectObject host) : 
                this()
        {
            if ((this.Assign(atom, host) == false))
            {
                throw new ArgumentException(am.bkj(1512992882));
            }
        }
        public IndexedColorSpaceElement(IndirectObject obj) : 
                this()
        {
            if ((this.Assign(obj) == false))
            {
                throw new ArgumentException(am.bkj(1512992830));
            }
        }
        /// <summary>
        /// The relation only supplies the host, and it must be non-null. Indirect follows the
        /// options, and Default leaves the base class's setting.
        /// </summary>
        public IndexedColorSpaceElement(Element relation, CreationOptions options = (CreationOptions.Default)) : 
                this()
        {
            if ((options == CreationOptions.Indirect))
            {
                this.Indirect = true;
            }
            if ((options == CreationOptions.Direct))
            {
                this.Indirect = false;
            }
            this.Create(relation.Host);
        }
        /// <summary>
        /// Any key the base class does not map is given PDF 1.0, whatever its text.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion retVal = base.GetEntryVersion(entry);
            if ((retVal != default(PDFVersion)))
            {
                return retVal;
            }
            return PDFVersion.PDF10;
        }
        public override void Validate(Validation validation)
        {
            try
            {
                if ((validation.Start(this) == false))
                {
                    return;
                }
                base.Validate(validation);
                this.ValidationContext = validation;
                validation.Start(am.bkj(1513009123));
                ColorSpaceElement baseColorSpace = this.EntryBaseColorSpace;
                // A missing base colour space is reported; one that is present is validated
                // recursively.
                if ((baseColorSpace == null))
                {
                    validation.ReportMissingRequiredEntry();
                }
                if ((baseColorSpace != null))
                {
                    baseColorSpace.Validate(validation);
                }
                validation.Start(am.bkj(1513009140));
                int? hiVal = this.EntryHiVal;
                if ((hiVal == null))
                {
                    validation.ReportMissingRequiredEntry();
                }
                if ((hiVal != null))
                {
                    // Both bounds are inclusive, so 0 and 255 pass while -1 or 256 are reported.
                    if (((hiVal < 0)
                                || (hiVal > 255)))
                    {
                        validation.ReportIncorrectEntryValue(am.bkj(1513009140));
                    }
                }
                validation.Start(am.bkj(1513009088));
                Element lookup = this.EntryLookup;
                if ((lookup == null))
                {
                    validation.ReportMissingRequiredEntry();
                }
                if ((lookup != null))
                {
                    lookup.Validate(validation);
                }
            }
            catch (Exception exception)
            {
                validation.ReportException(this, exception);
            }
            finally
            {
                this.ValidationContext = null;
                validation.Finish(this);
            }
        }
        /// <summary>
        /// Position 1 holds the base colour space and is wrapped through the colour-space factory.
        /// Position 0 is not read by this class.
        /// </summary>
        public ColorSpaceElement EntryBaseColorSpace
        {
            get
            {
                return this.GetElement<ColorSpaceElement>(1, false, Factories.mEntryBaseColorSpace);
            }
            set
            {
                this.SetElement<ColorSpaceElement>(1, false, Factories.mEntryBaseColorSpace, value);
            }
        }
        /// <summary>
        /// The highest index is read as a number from position 2 of the underlying array.
        /// </summary>
        public int? EntryHiVal
        {
            get
            {
                return this.GetNum(this.ArrayAtom, 2);
            }
            set
            {
                this.SetNum(this.ArrayAtom, 2, value);
            }
        }
        /// <summary>
        /// Typed as Element, so the lookup factory decides which wrapper the item at position 3
        /// becomes.
        /// </summary>
        public Element EntryLookup
        {
            get
            {
                return this.GetElement<Element>(3, false, Factories.mEntryLookup);
            }
            set
            {
                this.SetElement<Element>(3, false, Factories.mEntryLookup, value);
            }
        }
        private class Factories
        {
            public static Element.Factory mEntryBaseColorSpace = ElementFactories.ColorSpaceFactory;
            public static Element.Factory mEntryLookup = ElementFactories.IndexedColorSpaceLookupFactory;
        }
    }
}
