/*
 * Wraps a dictionary object that carries a required Name string and an optional F entry, which is
 * read as a FileSpecificationElement. Instances either bind to an existing atom or indirect
 * object, throwing ArgumentException when the binding fails or the atom is not a dictionary, or
 * create a new dictionary in another element's host. Validate reports a missing Name and then
 * recurses into F. The F wrapper is kept in mEntryF until ClearCache drops it.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
    public class FDFNamedPageReferenceElement : Element
    {
        #region Entries Variables
        /// <summary>
        /// Filled lazily by the EntryF getter; null means not read yet, so resetting it makes the
        /// next read go back to the dictionary.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected FileSpecificationElement mEntryF;
        #endregion // Entries Variables

        #region Constructor

        public FDFNamedPageReferenceElement()
        {
        }

        public FDFNamedPageReferenceElement(Atom atom, IndirectObject host)
            : this()
        {
            if (!Assign(atom, host)) throw new ArgumentException(Error.Code(2956770738u));
        }

        public FDFNamedPageReferenceElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj)) throw new ArgumentException(Error.Code(2956770642u));
        }

        public FDFNamedPageReferenceElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Default sets neither flag, so Indirect keeps its existing value; only the two
            // explicit options change it, and they do so before Create builds the dictionary in
            // the relation's host.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        #endregion // Constructor

        public override bool Assign(Atom atom, IndirectObject host)
        {
            // The type test runs only if base assignment succeeds, and it checks the Atom property
            // set by that assignment, not the parameter.
            return
                   base.Assign(atom, host)
                && Atom is DictAtom;
        }

        public override object Clone()
        {
            return Clone<FDFNamedPageReferenceElement>(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[]
            {
                "Name",
            });
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version;
            version = base.GetEntryVersion(entry);
            // A version the base class knows takes priority. For example, if the base returns
            // Unknown for "F", the result is PDF10, while an unlisted key such as "X" stays
            // Unknown.
            if (version != PDFVersion.Unknown) return version;

            if (entry == "Name")
            {
                version = PDFVersion.PDF10;
            }
            else
            if (entry == "F")
            {
                version = PDFVersion.PDF10;
            }
            return version;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                // Returning here still runs the finally block, so Finish is always paired with
                // this Start.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;

                validation.Start("Name");
                if (EntryName == null) validation.ReportMissingRequiredEntry();

                validation.Start("F");
                FileSpecificationElement eF = EntryF;
                if (eF != null) eF.Validate(validation);
            }
            catch (Exception exception)
            {
                // The exception is recorded against this element and not rethrown, so the caller's
                // validation carries on.
                validation.ReportException(this, exception);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        #region Entries

        // Name @1/3.40.1.1 (Required) -- string 
        // F @1/3.40.1.x

        public string EntryName
        {
            // Not cached, so each get reads the dictionary, unlike EntryF.
            get { return GetString("Name"); }
            set { SetString("Name", value); }
        }

        public FileSpecificationElement EntryF
        {
            get { return mEntryF ?? (mEntryF = GetElement<FileSpecificationElement>("F", false, ElementFactories.FileSpecificationFactory)); }
            // Stores whatever SetElement returns, so the cache matches what was written and a
            // later get skips the lookup.
            set { mEntryF = SetElement<FileSpecificationElement>("F", false, ElementFactories.FileSpecificationFactory, value); }
        }
        #endregion // Entries

        public override void ClearCache()
        {
            base.ClearCache();
            mEntryF = null;
        }
    }
}
