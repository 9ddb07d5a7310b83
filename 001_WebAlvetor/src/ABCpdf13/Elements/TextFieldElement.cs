using System;

namespace WebAlvetor.ABCpdf13.Elements
{
    /// <summary>An interactive form field intended for entering data as text.</summary>
    public class TextFieldElement : FieldElement
    {
#region Construction

        /// <summary>
        /// Initializes a new TextFieldElement that contains no atoms.
        /// </summary>
        public TextFieldElement() : base()
        {
            // Text fields default to indirect objects; a Direct creation option can override this
            // afterwards.
            this.Indirect = true;
        }

        /// <summary>
        /// Initializes a new instance of the TextFieldElement from the specified atom/host pair.
        /// </summary>
        /// <param name="atom">The atom that will define the new TextFieldElement.</param>
        /// <param name="host">The host that defines the atom.</param>
        public TextFieldElement(Atoms.Atom atom, Objects.IndirectObject host)
            : this()
        {
            // A pair that Assign rejects throws, so a constructed TextFieldElement is always bound
            // to its data.
            if (!Assign(atom, host))
                throw new ArgumentException(StringTable.Get(1512992882));
        }
        
        /// <summary>
        /// Initializes a new TextFieldElement in an indirect object.
        /// </summary>
        /// <param name="obj">The indirect object to contain the new TextFieldElement.</param>
        public TextFieldElement(Objects.IndirectObject obj)
            : this()
        {
            // An indirect object that Assign rejects throws instead of producing an unbound field.
            if (!Assign(obj))
                throw new ArgumentException(StringTable.Get(1512992830));
        }

        /// <summary>
        /// Initializes a new instance of the TextFieldElement class with the specified options.
        /// </summary>
        /// <param name="relation">The element to share a host with.</param>
        /// <param name="options">Creation options</param>
        public TextFieldElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Only an explicit Indirect or Direct option changes the default; Default leaves
            // Indirect true.
            if (options == CreationOptions.Indirect)
                this.Indirect = true;
            if (options == CreationOptions.Direct)
                this.Indirect = false;
            Create(relation.Host);
        }
#endregion
        
        /// <summary>
        /// The copy keeps this element's direct or indirect form.
        /// </summary>
        public override object Clone()
        {
            return Element.Clone(this, this.Indirect);
        }

#region PDF API

        // Return required PDF version for any available entry.
        /// <include file='Examples2.xml' path='//method[@name="GetEntryVersion"]/*'/>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // A version from the field base class takes priority; this class adds only its single
            // key on top.
            var ver = base.GetEntryVersion(entry);
            if (ver != PDFVersion.None) return ver;
            // This one entry needs PDF 1.7 Extension Level 3 rather than a plain version.
            if (entry == StringTable.Get(1513015889))
                ver = PDFVersion.PDF17Extension3;
            return ver;
        }

        // Validate this element.
        /// <include file='Examples2.xml' path='//method[@name="Validate"]/*'/>
        public override void Validate(Validation validation)
        {
            try
            {
                // When Start declines this element, nothing is validated, but Finish still runs in
                // finally.
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                this.ValidationContext = validation;
                //--
                validation.Start(StringTable.Get(1513015889));
                // DataPrep is optional and has no range rule. Reading it under Start ties a read
                // failure to this entry.
                var EntryDataPrep_ = EntryDataPrep;
            }
            catch (Exception ex)
            {
                // Exceptions are reported against the field and swallowed, so validation carries
                // on with other objects.
                validation.ReportException(this, ex);
            }
            finally
            {
                // The context is cleared whether or not an exception was caught.
                this.ValidationContext = null;
                validation.Finish(this);
            }
        }

        //--

        /// <value>
        /// The data-preparation version of the extensions to the PDF language.
        /// </value>
        /// <since>PDF 1.7 Extension Level 3</since>
        public double? EntryDataPrep
        {
            // Null means the entry is absent. A stored integer is still returned as a double.
            get => GetReal(StringTable.Get(1513015889)); // optional
            set => SetReal(StringTable.Get(1513015889), value); // optional
        }

        /// <summary>
        /// No cached entries are kept at this level.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
        }

#endregion

    }

}
