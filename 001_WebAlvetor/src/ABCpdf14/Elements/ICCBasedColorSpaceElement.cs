using System;

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// ICCBased color space.
    /// </summary>
    public class ICCBasedColorSpaceElement : ColorSpaceElement
    {
        /// <summary>
        /// Creates a new instance.
        /// </summary>
        public ICCBasedColorSpaceElement() { }
        /// <summary>
        /// Creates a new instance that will wrap the supplied nested Atom.
        /// </summary>
        /// <param name="atom">The Atom to wrap.</param>
        /// <param name="host">The host object.</param>
        public ICCBasedColorSpaceElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
        {
            // Throws when the atom cannot be assigned as this colour space.
            if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
        }
        /// <summary>
        /// Creates a new instance that will wrap the supplied IndirectObject.
        /// </summary>
        /// <param name="obj">The IndirectObject to wrap.</param>
        public ICCBasedColorSpaceElement(Objects.IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
        }
        /// <summary>
        /// Creates a new instance in a relation.
        /// </summary>
        /// <param name="relation">The relation.</param>
        /// <param name="options">Possible values: ABCpdf.CreationOptions.Default, CreationOptions.Direct, CreationOptions.Indirect.</param>
        public ICCBasedColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Default keeps the current Indirect setting; only Indirect or Direct change it.
            if (options == CreationOptions.Indirect)
            {
                Indirect = true;
            }
            if (options == CreationOptions.Direct)
            {
                Indirect = false;
            }
            // Creates the new object in the relation's host document.
            Create(relation.Host);
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version;
            version = base.GetEntryVersion(entry);
            // Keys the base class knows keep the base version.
            if (version != PDFVersion.None) return version;
            // Every other key is reported as PDF 1.3, so this method never returns None.
            return PDFVersion.PDF13;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                // An early return still reaches finally, so Finish is always called.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkj(1512991627));
                { var value = EntryAttributes; if (value == null) validation.ReportMissingRequiredEntry(); if (value != null) value.Validate(validation); }
            }
            catch (Exception x)
            {
                validation.ReportException(this, x);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// '<see cref="ICCProfileStreamElement"/>'.
        /// </summary>
        public ICCProfileStreamElement EntryAttributes
        {
            // Reads index 1 of the colour space rather than a dictionary key; nothing is cached,
            // so each read builds a new wrapper.
            get { return GetElement<ICCProfileStreamElement>(1, true, null); }
            set { SetElement<ICCProfileStreamElement>(1, true, null, value); }
        }
    }
}
