/*
 * Wraps a dictionary that requires a TRef entry, read as an FDFNamedPageReferenceElement, and may
 * carry a Fields array whose items are built by ElementFactories.FieldElementFromAtom, plus a
 * nullable Rename flag. TRef and Fields wrappers are cached lazily, while Rename is read from the
 * dictionary on every access; ClearCache drops both caches. Validate reports a missing TRef and
 * recurses into the page reference and into each non-null field. FDFPageElement reaches these
 * objects through its Templates array, so validating a page descends through here down to fields.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
    public class FDFTemplateElement : Element
    {
        #region Entries Variables
        /// <summary>
        /// Cached TRef wrapper, null until EntryTRef first reads it or after ClearCache.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected FDFNamedPageReferenceElement mEntryTRef;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<FieldElement> mEntryFields;
        #endregion // Entries Variables

        #region Constructor

        public FDFTemplateElement()
        {
        }

        public FDFTemplateElement(Atom atom, IndirectObject host)
            : this()
        {
            // Throws when the atom cannot be bound or is not a dictionary, so an instance built
            // this way always wraps a dictionary.
            if (!Assign(atom, host)) throw new ArgumentException(Error.Code(2956770738u));
        }

        public FDFTemplateElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj)) throw new ArgumentException(Error.Code(2956770642u));
        }

        public FDFTemplateElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Default keeps Indirect as it is; Indirect and Direct force it before Create runs in
            // the relation's host.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        #endregion // Constructor

        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Checks the Atom property set by base assignment, and only after that assignment
            // succeeds.
            return
                   base.Assign(atom, host)
                && Atom is DictAtom;
        }

        public override object Clone()
        {
            return Clone<FDFTemplateElement>(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[]
            {
                "TRef",
            });
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version;
            version = base.GetEntryVersion(entry);
            // Each of the three listed keys maps to PDF10 when the base returns Unknown, so
            // "Rename" gives PDF10, while an unlisted key stays Unknown.
            if (version != PDFVersion.Unknown) return version;

            if (entry == "TRef")
            {
                version = PDFVersion.PDF10;
            }
            else
            if (entry == "Fields")
            {
                version = PDFVersion.PDF10;
            }
            else
            if (entry == "Rename")
            {
                version = PDFVersion.PDF10;
            }
            return version;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                // The finally block still runs after this return, so Finish is paired with Start.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;

                validation.Start("TRef");
                FDFNamedPageReferenceElement eTRef = EntryTRef;
                // Both tests read the same local, so exactly one applies: a missing TRef is
                // reported and a present one is validated recursively.
                if (eTRef == null) validation.ReportMissingRequiredEntry();
                if (eTRef != null) eTRef.Validate(validation);

                validation.Start("Fields");
                ArrayElement<FieldElement> eFields = EntryFields;
                if (eFields != null)
                {
                    int i;
                    int cFields = eFields.Count;
                    try
                    {
                        // The array carries this element's context only while the loop runs; the
                        // finally clears it even if an index or a field throws.
                        mEntryFields.ValidationContext = ValidationContext;
                        for (i = 0; i < cFields; i++)
                        {
                            FieldElement eField = eFields[i];
                            // Null field slots are skipped without a report.
                            if (eField != null) eField.Validate(validation);
                        }
                    }
                    finally
                    {
                        mEntryFields.ValidationContext = null;
                    }
                }

                validation.Start("Rename");
                bool? eRename = EntryRename;
            }
            catch (Exception exception)
            {
                // Reported against this element, not rethrown, so the caller's traversal
                // continues.
                validation.ReportException(this, exception);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        #region Entries

        // TRef @1/3.40.1.1 (Required) -- FDFNamedPageReference 

        public FDFNamedPageReferenceElement EntryTRef
        {
            get { return mEntryTRef ?? (mEntryTRef = GetElement<FDFNamedPageReferenceElement>("TRef", false, null)); }
            set { mEntryTRef = SetElement<FDFNamedPageReferenceElement>("TRef", false, null, value); }
        }

        // Fields @1/3.40.1.1 -- Field[] 

        public ArrayElement<FieldElement> EntryFields
        {
            // Array items are built through the FieldElementFromAtom factory; the getter and the
            // setter pass the same flags and factory, so both see items built the same way.
            get { return mEntryFields ?? (mEntryFields = GetArrayElement<FieldElement>("Fields", true, false, false, ElementFactories.FieldElementFromAtom)); }
            set { mEntryFields = SetArrayElement<FieldElement>("Fields", true, false, false, ElementFactories.FieldElementFromAtom, value); }
        }

        // Rename @1/3.40.1.x -- boolean

        public bool? EntryRename
        {
            // Not cached; each access reads or writes the dictionary directly.
            get { return GetBool("Rename"); }
            set { SetBool("Rename", value); }
        }
        #endregion // Entries

        public override void ClearCache()
        {
            base.ClearCache();
            // Dropping both caches makes the next get reread TRef and Fields from the dictionary.
            mEntryTRef = null;
            mEntryFields = null;
        }
    }
}
