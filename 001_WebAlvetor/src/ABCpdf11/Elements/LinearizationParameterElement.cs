using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

/** 
    \file
    \ingroup wrappers
    ABCpdf.NET API wrappers.
*/

namespace WebAlvetor.ABCpdf11.Elements
{
    /*! 
        \brief A Element class for a Linearization Parameter.

    */
    public class LinearizationParameterElement : Element {


        #region Constructors
        /*! 
            \brief Initialize a new instance of the LinearizationParameterElement class. 
        */
        public LinearizationParameterElement() {
        }
        /*! 
            \brief Initialize a new instance of the LinearizationParameterElement class. 

            Initializes a new instance of the LinearizationParameterElement class given an atom and a host.
            \param atom The atom.
            \param host The host.
            \exception System.ArgumentException atom cannot be null
            \exception System.ArgumentException host must be part of an XReference
        */
        public LinearizationParameterElement(Atom atom, IndirectObject host)
            : this() {
            // Assign fails for a null atom and, in the override below, for any atom that is not a
            // dictionary.
            if (!this.Assign(atom, host)) {
                throw new System.ArgumentException("atom cannot be null");
            }
        }
        /*! 
            \brief Initialize a new instance of the LinearizationParameterElement class. 

            Initializes a new instance of the LinearizationParameterElement class given an object.
            \param obj The object.
            \exception System.ArgumentException obj cannot be a Direct Object
        */
        public LinearizationParameterElement(IndirectObject obj)
            : this() {
            // Only an indirect object can be wrapped this way, and a rejected Assign surfaces as
            // an ArgumentException.
            if (!this.Assign(obj)) {
                throw new System.ArgumentException("obj cannot be a Direct Object");
            }
        }

        /*! 
            \brief Initialize a new instance of the LinearizationParameterElement class. 

            Initializes a new instance of the LinearizationParameterElement class given a specification string.
            \param relation An Element with the XReference or Document the new Element will be associated with.
            \param options The CreationOptions to use when filling the Element
        */
        public LinearizationParameterElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this() {

            // Unlike line annotations, the parameterless constructor sets no Indirect value, so
            // Default keeps whatever the base class chose.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;

            Create(relation.Host);
        }
        #endregion Constructors

        #region Atom
        /*!
            \brief Assigns an atom and host to the Element.

            If atom != null and host != null the atom must be a DictAtom.
            \param atom The new parent atom, or null to clear the
            parent atom.
            \param host The new host, or null to clear the host.
            \returns True if script successfully assigned, false otherwise.
        */

        public override bool Assign(Atom atom, IndirectObject host) {
            // The base assignment runs first and its state stays in place even when the atom turns
            // out not to be a DictAtom and false is returned.
            return base.Assign(atom, host) && this.Atom is DictAtom;
        }
        #endregion Atom

        #region Cloning
        
        /*! \brief Returns a new LinearizationParameterElement that is a clone of the element. */
        public override object Clone() {
            // The clone keeps the same direct or indirect form as this element.
            return Element.Clone<LinearizationParameterElement>(this, Indirect);
        }
        #endregion cloning

        #region Version Handling

        /// <summary>
        /// P is absent from this list because it is optional, although it still has a version
        /// below.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[]{
                "Linearized",
                "L",
                "H",
                "O",
                "E",
                "N",
                "T",
            });
        }

        /*!
            \brief Gets the minimum version of the PDF Specification needed to use a given top-level entry.
        
            \param entry The entry.
            \return The version of the PDF Specification in which the entry was first defined.
        */
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion result = base.GetEntryVersion(entry);
            // An entry already known to the base class keeps its version from there; the rest fall
            // through to the table below.
            if (result != PDFVersion.NotSet) {
                return result;
            }
            // Every linearization key, including the optional P, dates from PDF 1.2.
            switch (entry) {
                case "Linearized":
                    return PDFVersion.PDF12;
                case "L":
                    return PDFVersion.PDF12;
                case "H":
                    return PDFVersion.PDF12;
                case "O":
                    return PDFVersion.PDF12;
                case "E":
                    return PDFVersion.PDF12;
                case "N":
                    return PDFVersion.PDF12;
                case "T":
                    return PDFVersion.PDF12;
                case "P":
                    return PDFVersion.PDF12;
            }
            return result;
        }
        #endregion Version Handling

        #region Validation
        public override void Validate(Validation validation) {
            try {
                if (!validation.Start(this)) {
                    return;
                }
                base.Validate(validation);

                ValidationContext = validation;
                //Linearized (Required,Real)
                validation.Start("Linearized");
                // Only presence is checked for Linearized; its value is not compared with
                // anything.
                if (EntryLinearized == null) {
                    validation.ReportMissingRequiredEntry();
                }

                //L (Required ,Integer)
                validation.Start("L");
                if (EntryL == null) {
                    validation.ReportMissingRequiredEntry();
                }

                //H (Required, Array of 4 integers)
                validation.Start("H");
                IList<int> tmpEntryH = EntryH;
                if (tmpEntryH == null) {
                    validation.ReportMissingRequiredEntry();
                }
                else {
                    // The count of H is not checked here, so arrays of any length pass; items are
                    // only read.
                    int tmpEntryHCount = tmpEntryH.Count;
                    try {
                        // Holding the context while reading lets item conversion problems be
                        // reported against H.
                        mEntryH.ValidationContext = ValidationContext;
                        for (int i = 0; i < tmpEntryHCount; i++) {
                            int tmp = tmpEntryH[i];
                        }
                    }
                    finally {
                        mEntryH.ValidationContext = null;
                    }
                }

                //O (Required, Integer)
                validation.Start("O");
                if (EntryO == null) {
                    validation.ReportMissingRequiredEntry();
                }

                //E (Required, Integer)
                validation.Start("E");
                if (EntryE == null) {
                    validation.ReportMissingRequiredEntry();
                }

                //N (Required, Integer)
                validation.Start("N");
                if (EntryN == null) {
                    validation.ReportMissingRequiredEntry();
                }

                //T (Required, Integer)
                validation.Start("T");
                if (EntryT == null) {
                    validation.ReportMissingRequiredEntry();
                }

                //P (Optional, Integer)
                validation.Start("P");
                // P is read only so that a wrong type can surface through the read; absence is
                // valid.
                int? tmpEntryP = EntryP;

            }
            catch (Exception e) {
                // An exception in any entry stops the remaining checks and is recorded against
                // this element.
                validation.ReportException(this, e);
            }
            finally {
                ValidationContext = null;
                validation.Finish(this);
            }

        }
        #endregion Validation

        #region Entries

        /// <summary>
        /// Entry Lineraized for Linearization dictionary (Required).
        ///
        /// (real) A version identifier that identifies this as a linearization parameter dictionary
        /// and that identifies which version of linearization it complies with; this value shall
        /// be 1.0.
        /// </summary>
        /// <remarks>
        /// Requirements:
        ///
        /// PDF version added:           1.2;
        ///
        /// Specification Reference: "Table 23 - Parameters in the linearization parameter dictionary".
        /// </remarks>
        public double? EntryLinearized {
            get {
                // Scalar entries are read fresh on each get and are not cached; null means the key
                // is absent.
                return base.GetReal("Linearized");
            }
            set {
                base.SetReal("Linearized", value);
            }
        }

        /// <summary>
        /// Entry L for Linearization dictionary (Required).
        ///
        /// (integer) The overall file length, in bytes.
        ///
        /// </summary>
        /// <remarks>
        /// Requirements:
        ///
        /// Indirect objects must be allowed;
        ///
        /// PDF version added:    1.2;
        ///
        /// Specification Reference: "Table 23 - Parameters in the linearization parameter dictionary".
        /// </remarks>
        public int? EntryL {
            get {
                // GetNum yields int?, so this wrapper models the file length as an int-sized
                // value.
                return base.GetNum("L");
            }
            set {
                base.SetNum("L", value);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<int> mEntryH;
        /// <summary>
        /// Entry H for Linearization dictionary (Required).
        ///
        /// (array) An array of at least two and at most four integers.
        ///
        /// </summary>
        /// <remarks>
        /// Requirements:
        ///
        /// The elements shall be as follows:
        ///
        /// The first two integers shall be the byte offset of the primary hint stream and its length, respectively, in bytes, including all filtering and encryption
        /// overhead.
        ///
        /// The third and fourth integers, which are optional, shall be of an overflow hint stream, if any. The third integer shall be the byte offset of the
        /// beginning of the overflow hint stream; the fourth integer shall be the length of the overflow hint stream, in bytes, including all filtering and encryption
        /// overhead.
        ///
        /// Indirect objects must be allowed;
        ///
        /// Array must be an atomic type;
        ///
        /// PDF version added:    1.2;
        ///
        /// Specification Reference: "Table 23 - Parameters in the linearization parameter dictionary".
        /// </remarks>
        public IList<int> EntryH {
            get {
                if (mEntryH == null) {
                    // H is cached on first read like the line annotation arrays and is reset by
                    // ClearCache.
                    mEntryH = GetAtomicArrayElement<int>("H", false, AtomicTypes.Numbers);

                }
                return mEntryH;
            }
            set {
                // The setter keeps the returned wrapper, so the cache matches what was written.
                mEntryH = SetAtomicArrayElement<int>("H", AtomicTypes.Numbers, mEntryH, value);
            }
        }
        /// <summary>
        /// Entry O for Linearization dictionary (Required).
        ///
        /// (integer) The object number of the first object in the page object stream.
        ///
        /// </summary>
        /// <remarks>
        /// Requirements:
        ///
        /// Indirect objects must be allowed;
        ///
        /// PDF version added:    1.2;
        ///
        /// Specification Reference: "Table 23 - Parameters in the linearization parameter dictionary".
        /// </remarks>
        public int? EntryO {
            get {
                return base.GetNum("O");
            }
            set {
                base.SetNum("O", value);
            }
        }
        /// <summary>
        /// Entry E for Linearization dictionary (Required).
        ///
        /// (integer) The byte offset of the end of the first page.
         ///
        /// </summary>
        /// <remarks>
        /// Requirements:
        ///
        /// Indirect objects must be allowed;
        ///
        /// PDF version added:    1.2;
        ///
        /// Specification Reference: "Table 23 - Parameters in the linearization parameter dictionary".
        /// </remarks>
        public int? EntryE {
            get {
                return base.GetNum("E");
            }
            set {
                base.SetNum("E", value);
            }
        }
        /// <summary>
        /// Entry N for Linearization dictionary (Required).
        ///
        /// (integer) The number of pages in the document.
        ///
        /// </summary>
        /// <remarks>
        /// Requirements:
        ///
        /// Indirect objects must be allowed;
        ///
        /// PDF version added:    1.2;
        ///
        /// Specification Reference: "Table 23 - Parameters in the linearization parameter dictionary".
        /// </remarks>
        public int? EntryN {
            get {
                return base.GetNum("N");
            }
            set {
                base.SetNum("N", value);
            }
        }
        /// <summary>
        /// Entry T for Linearization dictionary (Required).
        ///
        /// (integer) The offset of the first entry in the main cross-reference table
        /// (the one associated with the last page).
        ///
        /// </summary>
        /// <remarks>
        /// Requirements:
        ///
        /// Indirect objects must be allowed;
        ///
        /// PDF version added:    1.2;
        ///
        /// Specification Reference: "Table 23 - Parameters in the linearization parameter dictionary".
        /// </remarks>
        public int? EntryT {
            get {
                return base.GetNum("T");
            }
            set {
                base.SetNum("T", value);
            }
        }
        /// <summary>
        /// Entry P for Linearization dictionary (Optional).
        ///      
        /// (integer) The object number of the first page's page object.
        ///
        /// If no P entry is present, it shall be assumed
        /// that the first page object is object number 1.
        /// </summary>
        /// <remarks>
        /// Requirements:
        ///
        /// Indirect objects must be allowed;
        ///
        /// PDF version added:    1.2;
        ///
        /// Specification Reference: "Table 23 - Parameters in the linearization parameter dictionary".
        /// </remarks>
        public int? EntryP {
            get {
                return base.GetNum("P");
            }
            set {
                base.SetNum("P", value);
            }
        }

        #endregion Entries

        #region Class Members

        #endregion  Class Members

        #region Cache
        /*!
        \brief Clears the cache of Element entries created with GetElement and GetStream.
        */
        public override void ClearCache() {
            base.ClearCache();
            // H is the only cached wrapper in this class; every other entry is read directly.
            mEntryH = null;
        }
        #endregion Cache
    }
}
