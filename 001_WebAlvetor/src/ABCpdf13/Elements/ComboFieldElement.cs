using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf13.Elements
{
    /// <summary>Class implementing a generic combo box field as described in section 8.6.3, "Field Types", of PDF 1.7 Specification.</summary>
    public class ComboFieldElement : FieldElement
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ComboFieldElement()
        {
            // New combo fields default to indirect. The Direct creation option can still override
            // this.
            Indirect = true;
        }

        /// <summary>
        /// Constructor. Creates an ComboFieldElement with the specified atom and host.
        /// </summary>
        /// <param name="atom">The atom representing, or containing, this element</param>
        /// <param name="host">The host document that this element belongs to</param>
        /// <remarks>
        /// Atom and host must be such that the created element can access its parent, if it has one.
        /// </remarks>
        public ComboFieldElement(Atoms.Atom atom, Objects.IndirectObject host)
            : this()
        {
            // When Assign rejects the atom the constructor throws.
            if (!Assign(atom, host))
                throw new System.ArgumentException(am.bkj(1512992882));
        }

        /// <summary>
        /// Constructor. Creates an ComboFieldElement from the specified indirect object.
        /// </summary>
        /// <param name="obj">An indirect object from which to create the element</param>
        public ComboFieldElement(Objects.IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
                throw new System.ArgumentException(am.bkj(1512992830));
        }

        /// <summary>
        /// Constructor. Creates an ComboFieldElement with the specified relation element, optionally being indirect.
        /// </summary>
        /// <param name="relation">A relation element; it can be any element deriving from WebAlvetor.ABCpdf13.Elements.Element but is commonly a WebAlvetor.ABCpdf13.Elements.SpecialElement.</param>
        /// <param name="options">Creation options, if this is WebAlvetor.ABCpdf13.Elements.CreationOptions.Indirect the created element is indirect.</param>
        public ComboFieldElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            if (options == Elements.CreationOptions.Indirect)
                Indirect = true;
            if (options == Elements.CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }

        /// <summary>
        /// Deep copy ComboFieldElement. By default the copy is direct, even if the original is indirect. Override ElementsOptions.CloneBehaviorMode
        /// to alter behavior so that cloning an indirect element reurns an inidrect element.</summary>
        /// <returns>A new ComboFieldElement</returns>
        public override object Clone()
        {
            return Element.Clone<ComboFieldElement>(this, Indirect);
        }

        internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // The required key is the same one EntryI reads.
            entries.AddRange(new string[] { am.bkj(1512993850) });
        }

        /// <inheritdoc/>
        public override PDFVersion GetEntryVersion(string entry)
        {
            var version = base.GetEntryVersion(entry);
            if (version != PDFVersion.Undefined)
                return version;
            // Keys not listed here stay Undefined.
            if (entry == am.bkj(1512992074)) version = PDFVersion.PDF10;
            else if (entry == am.bkj(1512993850)) version = PDFVersion.PDF14;
            return version;
        }

        /// <inheritdoc/>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkj(1512992074));
                // TI is read only, so just a failing read is reported.
                System.Nullable<int> n0 = EntryTI;
                validation.Start(am.bkj(1512993850));
                IList<int> s1 = EntryI;
                if (s1 != null)
                {
                    int n2 = s1.Count;
                    try
                    {
                        // mEntryI was filled by the EntryI read above. Each item is read only so
                        // that any read problem reports through this context.
                        mEntryI.ValidationContext = ValidationContext;
                        for (int i0 = 0; i0 < n2; i0++) { var x0 = s1[i0]; }
                    }
                    finally
                    {
                        // Cleared in finally, so an item that throws does not leave the context
                        // attached.
                        mEntryI.ValidationContext = null;
                    }
                }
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

        /// <summary>Typed representation of TI from PDF 1.7 Specification</summary>
        public System.Nullable<int> EntryTI
        {
            get
            {
                return GetNum(am.bkj(1512992074));
            }
            set
            {
                SetNum(am.bkj(1512992074), value);
            }
        }

        /// <summary>Typed representation of I from PDF 1.7 Specification</summary>
        public IList<int> EntryI
        {
            get
            {
                if (mEntryI == null)
                    mEntryI = base.GetAtomicArrayElement<int>(am.bkj(1512993850), false, AtomicTypes.Numbers);
                return mEntryI;
            }
            set
            {
                // The returned wrapper replaces the cached one.
                mEntryI = base.SetAtomicArrayElement<int>(am.bkj(1512993850), AtomicTypes.Numbers, mEntryI, value);
            }
        }

        /// <inheritdoc/>
        public override void ClearCache()
        {
            base.ClearCache();
            // Dropping the cached wrapper makes the next EntryI read go back to the dictionary.
            mEntryI = null;
        }
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<int> mEntryI;
    }
}
