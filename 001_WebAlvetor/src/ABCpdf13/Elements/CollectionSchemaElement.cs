using System;

namespace WebAlvetor.ABCpdf13.Elements
{
    /// <summary>Class implementing a generic document Collection Schema structure as described in section 2.3.5.2, "Collection Schema Dictionaries", of PDF
    /// 1.7 Extension Level 3.
    /// </summary>
    public class CollectionSchemaElement : Element
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public CollectionSchemaElement()
        {
            // Set before anything else, because every other constructor chains here through this()
            // and then calls Assign or Create.
            AnyEntryOK = true;
        }

        /// <summary>
        /// Constructor. Creates an CollectionSchemaElement with the specified atom and host.
        /// </summary>
        /// <param name="atom">The atom representing, or containing, this element</param>
        /// <param name="host">The host document that this element belongs to</param>
        /// <remarks>
        /// Atom and host must be such that the created element can access its parent, if it has one.
        /// </remarks>
        public CollectionSchemaElement(Atoms.Atom atom, Objects.IndirectObject host)
            : this()
        {
            // When Assign rejects the atom the constructor throws, so no half-assigned element is
            // handed back.
            if (!Assign(atom, host))
                throw new System.ArgumentException(am.bkj(1512992882));
        }

        /// <summary>
        /// Constructor. Creates an CollectionSchemaElement from the specified indirect object.
        /// </summary>
        /// <param name="obj">An indirect object from which to create the element</param>
        public CollectionSchemaElement(Objects.IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
                throw new System.ArgumentException(am.bkj(1512992830));
        }

        /// <summary>
        /// Constructor. Creates an CollectionSchemaElement with the specified relation element, optionally being indirect.
        /// </summary>
        /// <param name="relation">A relation element; it can be any element deriving from WebAlvetor.ABCpdf13.Elements.Element but is commonly a WebAlvetor.ABCpdf13.Elements.SpecialElement.</param>
        /// <param name="options">Creation options, if this is WebAlvetor.ABCpdf13.Elements.CreationOptions.Indirect the created element is indirect.</param>
        public CollectionSchemaElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Default matches neither check, so Indirect keeps whatever value the base left it
            // with.
            if (options == Elements.CreationOptions.Indirect)
                Indirect = true;
            if (options == Elements.CreationOptions.Direct)
                Indirect = false;
            // Only the relation's Host is used. The relation itself is not linked to the new
            // element.
            Create(relation.Host);
        }

        /// <summary>Assign a CollectionSchemaElement to the implementing object. Called by implementing class's constructor.</summary>
        /// <param name="atom">The pdf atom (could be a pdf dictionary (DictAtom) or reference to a dictionary (RefAtom))</param>
        /// <param name="host">The pdf object (file) to which this element belongs</param>
        public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
        {
            // The base Assign must succeed before the type test runs, and the test checks the Atom
            // the base stored. Any atom that is not a dictionary makes Assign return false.
            return base.Assign(atom, host) && Atom is Atoms.DictAtom;
        }

        /// <summary>
        /// Deep copy CollectionSchemaElement. By default the copy is direct, even if the original is indirect. Override ElementsOptions.CloneBehaviorMode
        /// to alter behavior so that cloning an indirect element reurns an inidrect element.</summary>
        /// <returns>A new CollectionSchemaElement</returns>
        public override object Clone()
        {
            // The current Indirect flag is passed along, so the clone can follow the original as
            // the clone behavior setting allows.
            return Element.Clone<CollectionSchemaElement>(this, Indirect);
        }

        /// <inheritdoc/>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // A version the base knows takes precedence over the entries listed here.
            var version = base.GetEntryVersion(entry);
            if (version != PDFVersion.Undefined)
                return version;
            // Any key not matched here keeps Undefined.
            if (entry == am.bkj(1512978064)) version = PDFVersion.PDF10;
            return version;
        }

        /// <inheritdoc/>
        public override void Validate(Validation validation)
        {
            try
            {
                // If Start declines, the method returns early, but the finally block still calls
                // Finish.
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                // The context is set only after base validation and is always cleared in finally.
                ValidationContext = validation;
                validation.Start(am.bkj(1512978064));
                string s0 = EntryType;
                // A missing entry (null) is accepted. Only a present value that differs is
                // reported.
                if (s0 != am.bkj(1512992205) && s0 != null)
                    validation.ReportIncorrectEntryValue(s0);
            }
            catch (Exception exception)
            {
                validation.ReportException(this, exception);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>The Type entry in the dictionary. This entry's value is always Literals.CollectionSchema.</summary>
        public string EntryType
        {
            get
            {
                return GetName(am.bkj(1512978064));
            }
            set
            {
                SetName(am.bkj(1512978064), value);
            }
        }

        /// <inheritdoc/>
        public override void ClearCache()
        {
            // This wrapper caches no child wrappers, so only the base cache is cleared.
            base.ClearCache();
        }
    }
}
