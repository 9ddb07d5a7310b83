/*
 * Wraps a dictionary holding a required Templates array of FDFTemplateElement items and an
 * optional Info entry kept as an untyped Element. Both wrappers are read lazily and cached in
 * fields that ClearCache resets. Validate reports a missing Templates entry, validates each
 * non-null template while the array's ValidationContext temporarily carries this element's
 * context, and then validates Info. Binding throws ArgumentException unless the object is a
 * dictionary. The relation constructor creates a new dictionary in the relation's host.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
    public class FDFPageElement : Element
    {
        #region Entries Variables
        /// <summary>
        /// Cache for the Templates wrapper. Validate sets and clears its ValidationContext through
        /// this field, which depends on EntryTemplates having just filled it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<FDFTemplateElement> mEntryTemplates;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryInfo;
        #endregion // Entries Variables

        #region Constructor

        public FDFPageElement()
        {
        }

        public FDFPageElement(Atom atom, IndirectObject host)
            : this()
        {
            if (!Assign(atom, host)) throw new ArgumentException(Error.Code(2956770738u));
        }

        public FDFPageElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj)) throw new ArgumentException(Error.Code(2956770642u));
        }

        public FDFPageElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Only the explicit options force Indirect; Default leaves it unchanged.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        #endregion // Constructor

        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Fails unless base assignment succeeds and the bound Atom is a dictionary; the
            // binding constructors turn false into an exception.
            return
                   base.Assign(atom, host)
                && Atom is DictAtom;
        }

        public override object Clone()
        {
            return Clone<FDFPageElement>(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[]
            {
                "Templates",
            });
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version;
            version = base.GetEntryVersion(entry);
            // If the base returns Unknown for "Info", the result is PDF10; any other key besides
            // "Templates" stays Unknown.
            if (version != PDFVersion.Unknown) return version;

            if (entry == "Templates")
            {
                version = PDFVersion.PDF10;
            }
            else
            if (entry == "Info")
            {
                version = PDFVersion.PDF10;
            }
            return version;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                // An early return still reaches the finally block, so Finish always runs.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;

                validation.Start("Templates");
                ArrayElement<FDFTemplateElement> eTemplates = EntryTemplates;
                // A missing array is reported and the loop is skipped, but Info is still checked
                // afterwards.
                if (eTemplates == null) validation.ReportMissingRequiredEntry();
                if (eTemplates != null)
                {
                    int i;
                    int cTemplates = eTemplates.Count;
                    try
                    {
                        // The array gets this element's context before any template is validated;
                        // the finally clears it even if an iteration throws, so the cached array
                        // keeps no stale context.
                        mEntryTemplates.ValidationContext = ValidationContext;
                        for (i = 0; i < cTemplates; i++)
                        {
                            FDFTemplateElement eTemplate = eTemplates[i];
                            // Null slots are skipped without a report.
                            if (eTemplate != null) eTemplate.Validate(validation);
                        }
                    }
                    finally
                    {
                        mEntryTemplates.ValidationContext = null;
                    }
                }

                validation.Start("Info");
                Element eInfo = EntryInfo;
                if (eInfo != null) eInfo.Validate(validation);
            }
            catch (Exception exception)
            {
                // Recorded against this element instead of being rethrown.
                validation.ReportException(this, exception);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        #region Entries

        // Templates @1/3.40.1.1 (Required) -- Template[] 

        // Info @1/3.40.1.1 -- dictionary | stream 

        public ArrayElement<FDFTemplateElement> EntryTemplates
        {
            get { return mEntryTemplates ?? (mEntryTemplates = GetArrayElement<FDFTemplateElement>("Templates", false, false, false, null)); }
            set { mEntryTemplates = SetArrayElement<FDFTemplateElement>("Templates", false, false, false, null, value); }
        }

        public Element EntryInfo
        {
            // The null factory leaves Info as a generic Element with no typed wrapper.
            get { return mEntryInfo ?? (mEntryInfo = GetElement<Element>("Info", false, null)); }
            set { mEntryInfo = SetElement<Element>("Info", false, null, value); }
        }
        #endregion // Entries

        public override void ClearCache()
        {
            base.ClearCache();
            // Dropping both caches makes the next getter reread the dictionary.
            mEntryTemplates = null;
            mEntryInfo = null;
        }
    }
}
