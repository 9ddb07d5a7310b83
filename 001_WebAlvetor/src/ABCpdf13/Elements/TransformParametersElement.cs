/*
 * Wraps a PDF dictionary that has one optional name entry, the type key, and validates it. Assign
 * admits only dictionary atoms, GetEntryVersion adds a version for that key after the base has its
 * say, and Validate checks the key's value inside the shared Validation start/finish bracket.
 */
using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf13.Elements
{
    // Transform Parameters Dictionary in a transformation dictionary
    /// <since>PDF 1.2</since>
    public class TransformParametersElement : Element
    {
        public TransformParametersElement()
        {
        }
        public TransformParametersElement(Atoms.Atom atom, Objects.IndirectObject host)
            : this()
        {
            // Assign returns false for atoms that are not dictionaries, so this constructor throws
            // for them.
            if (!Assign(atom, host))
                throw new System.ArgumentException(StringTable.Get(1512992882));
        }
        public TransformParametersElement(Objects.IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
                throw new System.ArgumentException(StringTable.Get(1512992830));
        }
        public TransformParametersElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // The Default option leaves Indirect unchanged. Indirect must be set before Create so
            // that the new element is built as direct or indirect.
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }
        //--
        public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
        {
            // The base must accept the pair and the atom must be a dictionary. An array or number
            // atom fails here.
            return base.Assign(atom, host) && Atom is Atoms.DictAtom;
        }
        public override object Clone() => Element.Clone(this, Indirect);

        // Return required PDF version for any available entry.
        /// <include file='Examples2.xml' path='//method[@name="GetEntryVersion"]/*'/>
        public override PDFVersion GetEntryVersion(string entry)
        {
            var ver = base.GetEntryVersion(entry);
            // The base class's version wins. Only the type key gets PDF 1.0 here, and any other
            // key returns None.
            if (ver != PDFVersion.None) return ver;
            if (entry == StringTable.Get(1512978064))
                ver = PDFVersion.PDF10;
            return ver;
        }

        // Validate this element.
        /// <summary>
        /// Validate this Element.
        /// </summary>
        /// <include file='Examples2.xml' path='//method[@name="Validate"]/*'/>
        public override void Validate(Validation validation)
        {
            try
            {
                // When Start declines, the return still runs the finally block, so Finish is
                // called.
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                this.ValidationContext = validation;
                //--
                validation.Start(StringTable.Get(1512978064));
                var EntryType_ = EntryType;
                // A missing type key is not an error. Only a present value that differs from the
                // expected name is reported.
                if (EntryType_ != StringTable.Get(1513011633)) if (EntryType_ != null) validation.ReportIncorrectEntryValue(EntryType_);
            }
            catch (Exception ex)
            {
                // Exceptions are reported against this element rather than thrown to the caller.
                validation.ReportException(this, ex);
            }
            finally
            {
                this.ValidationContext = null;
                validation.Finish(this);
            }
        }

        //--

        /// <value>
        /// The type of PDF object that this dictionary describes.
        /// </value>
        public string EntryType
        {
            get => GetName(StringTable.Get(1512978064)); // optional
            set => SetName(StringTable.Get(1512978064), value); // optional
        }

        public override void ClearCache()
        {
            base.ClearCache();
        }
    }
}
