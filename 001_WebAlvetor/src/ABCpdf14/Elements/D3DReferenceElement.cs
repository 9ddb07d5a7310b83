/*
 * Wraps a PDF dictionary holding an optional Type name and one required nested D3DStreamElement,
 * which is cached in a field on first read. Assign accepts only dictionary atoms. GetEntryVersion
 * gives PDF10 to the two keys when the base has no level. Validate checks the Type value, requires
 * the nested stream to be present and indirect, and validates it within the same run.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
    public class D3DReferenceElement : Element
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected D3DStreamElement mEntry3DD;

        public D3DReferenceElement()
        {
        }
        public D3DReferenceElement(Atom atom, IndirectObject host)
            : this()
        {
            if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
        }
        public D3DReferenceElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
        }
        public D3DReferenceElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }
        /// <summary>
        /// The atom must be a DictAtom as well as pass the base checks, so the atom constructor
        /// throws ArgumentException for a non-dictionary.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            return base.Assign(atom, host) && Atom is DictAtom;
        }
        public override object Clone()
        {
            return Clone(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Adds a single required key, the one Entry3DD reads.
            entries.AddRange(new string[]
            {
                am.bkj(1512998666),
            });
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            // Any level the base class knows is kept. Type and 3DD themselves are
            // PDF10.
            if (version != PDFVersion.None) return version;
            if (entry == am.bkj(1512978064)) // Entry.Type
                return PDFVersion.PDF10;
            if (entry == am.bkj(1512998666)) // D3DReferenceElement.Entry.3DD
                return PDFVersion.PDF10;
            return version;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkj(1512978064)); // Entry.Type
                {
                    string entryValue = EntryType;
                    // Type is optional: null passes, and only a present, different value is
                    // reported.
                    if (entryValue != am.bkj(1512998259) && entryValue != null) validation.ReportIncorrectEntryValue(entryValue);
                }
                validation.Start(am.bkj(1512998666)); // D3DReferenceElement.Entry.3DD
                {
                    D3DStreamElement entryValue = Entry3DD;
                    // A missing 3DD entry is reported. A present one that is direct, meaning its
                    // Ref is null, is reported as not indirect and is still validated recursively.
                    if (entryValue == null) validation.ReportMissingRequiredEntry();
                    if (entryValue != null)
                    {
                        if (entryValue.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                        entryValue.Validate(validation);
                    }
                }
            }
            catch (Exception ex) { validation.ReportException(this, ex); }
            finally
            {
                // Runs even after an early return from Start(this), so Finish(this) always pairs
                // with it and the context is cleared.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// Access the Type entry.
        /// </summary>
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
        /// <summary>
        /// Access the 3DD entry.
        /// </summary>
        public D3DStreamElement Entry3DD
        {
            get
            {
                // Looked up lazily and cached until a set or ClearCache replaces the stream
                // wrapper.
                if (mEntry3DD == null) mEntry3DD = GetElement<D3DStreamElement>(am.bkj(1512998666), true, null); // D3DReferenceElement.Entry.3DD
                return mEntry3DD;
            }
            set
            {
                mEntry3DD = SetElement(am.bkj(1512998666), true, null, value); // D3DReferenceElement.Entry.3DD
            }
        }
        public override void ClearCache()
        {
            base.ClearCache();
            // Resets the only cached wrapper so the next Entry3DD read rebuilds it from the
            // dictionary.
            mEntry3DD = null;
        }
    }
}
