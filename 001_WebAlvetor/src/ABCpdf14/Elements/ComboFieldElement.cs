using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
namespace WebAlvetor.ABCpdf14.Elements
{

    public class ComboFieldElement : FieldElement
    {
        /// <summary>
        /// Cached wrapper over the number array kept in I, reached through EntryI.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<int> mEntryI;
        public ComboFieldElement() : base()
        {
            // Every other constructor chains here, so this is set before their bodies run.
            this.Indirect = true;
        }

        public ComboFieldElement(Atom atom, IndirectObject host) : this()
        {
            if (! this.Assign(atom, host))
                throw new ArgumentException(@"Invalid atom.");
        }

        public ComboFieldElement(IndirectObject obj) : this()
        {
            if (! this.Assign(obj))
                throw new ArgumentException(@"Invalid object.");
        }

        public ComboFieldElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if ((options == CreationOptions.Indirect))
                this.Indirect = true;
            if ((options == CreationOptions.Direct))
                this.Indirect = false;
            // The object is created in the relation's host after Indirect has been decided.
            this.Create(relation.Host);
        }

        public override object Clone()
        {
            return Element.Clone(this, this.Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Combo-box fields add no required entries beyond those of the base field.
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion v = base.GetEntryVersion(entry);
            if ((v != PDFVersion.None))
                return v;
            if ((entry == "TI"))
                v = PDFVersion.PDF10;
            else if ((entry == "I"))
                v = PDFVersion.PDF14;
            return v;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                if (! validation.Start(this))
                    return;
                // Base field entries are validated before TI and I.
                base.Validate(validation);
                this.ValidationContext = validation;
                validation.Start(@"TI");
                // TI is read only so that a value that does not convert is reported under TI.
                _ = this.EntryTI;
                validation.Start(@"I");
                // The indices come from the I entry, so the problems found here are reported under
                // I.
                System.Collections.Generic.IList<int> indices = this.EntryI;
                if (indices != null)
                {
                    int count = indices.Count;
                    try
                    {
                        // Each indexed read converts one item while the context is set, so a bad
                        // item is reported; the values are discarded.
                        this.mEntryI.ValidationContext = this.ValidationContext;
                        for (int i = 0; i < count; i++)
                            _ = indices[i];
                    }
                    finally
                    {
                        // Reset in finally so that an exception from an item does not leave the
                        // wrapper tied to this run.
                        this.mEntryI.ValidationContext = null;
                    }
                }
                return;
            }
            catch (Exception ex)
            {
                validation.ReportException(this, ex);
            }
            finally
            {
                this.ValidationContext = null;
                validation.Finish(this);
            }
        }
        public int? EntryTI
        {
            get
            {
                return this.GetNum(@"TI");
            }
            set
            {
                this.SetNum(@"TI", value);
            }
        }
        public System.Collections.Generic.IList<int> EntryI
        {
            get
            {
                // Reads I as an array of numbers, cached until ClearCache; the false argument
                // differs from the true used for the collection sort arrays.
                if (this.mEntryI == null)
                    this.mEntryI = this.GetAtomicArrayElement<int>(@"I", false, AtomicTypes.Numbers);
                return this.mEntryI;
            }
            set
            {
                // The wrapper returned by SetAtomicArrayElement replaces the cache, so later reads
                // use it.
                this.mEntryI = this.SetAtomicArrayElement<int>(@"I", AtomicTypes.Numbers, this.mEntryI, value);
            }
        }
        public override void ClearCache()
        {
            base.ClearCache();
            // Drops the cached indices so they are rebuilt from the current I entry.
            this.mEntryI = null;
        }
    }

}
