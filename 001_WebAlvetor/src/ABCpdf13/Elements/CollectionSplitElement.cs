using System;

namespace WebAlvetor.ABCpdf13.Elements
{
    /// <summary>Class implementing a generic document Split Dividers structure as described in section 2.3.5.9, "Split Dividers", of PDF
    /// 1.7 Extension Level 3.
    /// </summary>
    public class CollectionSplitElement : Element
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public CollectionSplitElement()
        {
        }

        /// <summary>
        /// Constructor. Creates an CollectionSplitElement with the specified atom and host.
        /// </summary>
        /// <param name="atom">The atom representing, or containing, this element</param>
        /// <param name="host">The host document that this element belongs to</param>
        /// <remarks>
        /// Atom and host must be such that the created element can access its parent, if it has one.
        /// </remarks>
        public CollectionSplitElement(Atoms.Atom atom, Objects.IndirectObject host)
            : this()
        {
            // When Assign rejects the atom the constructor throws.
            if (!Assign(atom, host))
                throw new System.ArgumentException(am.bkj(1512992882));
        }

        /// <summary>
        /// Constructor. Creates an CollectionSplitElement from the specified indirect object.
        /// </summary>
        /// <param name="obj">An indirect object from which to create the element</param>
        public CollectionSplitElement(Objects.IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
                throw new System.ArgumentException(am.bkj(1512992830));
        }

        /// <summary>
        /// Constructor. Creates an CollectionSplitElement with the specified relation element, optionally being indirect.
        /// </summary>
        /// <param name="relation">A relation element; it can be any element deriving from WebAlvetor.ABCpdf13.Elements.Element but is commonly a WebAlvetor.ABCpdf13.Elements.SpecialElement.</param>
        /// <param name="options">Creation options, if this is WebAlvetor.ABCpdf13.Elements.CreationOptions.Indirect the created element is indirect.</param>
        public CollectionSplitElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            if (options == Elements.CreationOptions.Indirect)
                Indirect = true;
            if (options == Elements.CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }

        /// <summary>Assign a CollectionSplitElement to the implementing object. Called by implementing class's constructor.</summary>
        /// <param name="atom">The pdf atom (could be a pdf dictionary (DictAtom) or reference to a dictionary (RefAtom))</param>
        /// <param name="host">The pdf object (file) to which this element belongs</param>
        public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
        {
            // Only a dictionary atom is accepted once the base Assign succeeds.
            return base.Assign(atom, host) && Atom is Atoms.DictAtom;
        }

        /// <summary>
        /// Deep copy CollectionSplitElement. By default the copy is direct, even if the original is indirect. Override ElementsOptions.CloneBehaviorMode
        /// to alter behavior so that cloning an indirect element reurns an inidrect element.</summary>
        /// <returns>A new CollectionSplitElement</returns>
        public override object Clone()
        {
            return Element.Clone<CollectionSplitElement>(this, Indirect);
        }

        /// <inheritdoc/>
        public override PDFVersion GetEntryVersion(string entry)
        {
            var version = base.GetEntryVersion(entry);
            if (version != PDFVersion.Undefined)
                return version;
            // The Type key reports a later version than the two other keys.
            if (entry == am.bkj(1512978064)) version = PDFVersion.PDF20;
            else if (entry == am.bkj(1512992185)) version = PDFVersion.PDF17Extension3;
            else if (entry == am.bkj(1512992137)) version = PDFVersion.PDF17Extension3;
            return version;
        }

        /// <inheritdoc/>
        public override void Validate(Validation validation)
        {
            try
            {
                // If Start declines, the method returns early, but finally still calls Finish.
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkj(1512978064));
                string s0 = EntryType;
                if (s0 != am.bkj(1512992152) && s0 != null)
                    validation.ReportIncorrectEntryValue(s0);
                validation.Start(am.bkj(1512992185));
                string s1 = EntryDirection;
                // Only three names are accepted here. A missing entry (null) passes.
                if (s1 != am.bkj(1512991810) && s1 != am.bkj(1512991402) && s1 != am.bkj(1512993842) && s1 != null)
                    validation.ReportIncorrectEntryValue(s1);
                validation.Start(am.bkj(1512992137));
                // The value is read but never range-checked. Only a failing read reaches the
                // catch.
                System.Nullable<double> d2 = EntryPosition;
            }
            catch (Exception exception)
            {
                validation.ReportException(this, exception);
            }
            finally
            {
                // The context is always cleared, even when validation throws.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>The Type entry in the dictionary. This entry's value is always Literals.CollectionSplitter.</summary>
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

        /// <summary>Typed representation of D from PDF 1.7 Extension Level 3 Specification</summary>
        public string EntryDirection
        {
            get
            {
                return GetName(am.bkj(1512992185));
            }
            set
            {
                SetName(am.bkj(1512992185), value);
            }
        }

        /// <summary>Typed representation of V from PDF 1.7 Extension Level 3 Specification</summary>
        public System.Nullable<double> EntryPosition
        {
            get
            {
                return GetReal(am.bkj(1512992137));
            }
            set
            {
                SetReal(am.bkj(1512992137), value);
            }
        }

        /// <inheritdoc/>
        public override void ClearCache()
        {
            // There are no cached children, so only the base cache is cleared.
            base.ClearCache();
        }
    }
}
