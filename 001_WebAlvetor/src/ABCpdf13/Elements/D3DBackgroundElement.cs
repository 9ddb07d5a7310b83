using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
    /// <summary>
    /// A PDF Element wrapper for AuxLib_3d_270_10_342B_AnnotD12.pdf.
    /// </summary>
    public class D3DBackgroundElement : Element {

        #region Overridables

        /// <summary>
        /// Assigns the element based on the atom/host provided.
        /// </summary>
        /// <param name="atom">An element atom</param>
        /// <param name="host">The host object</param>
        /// <returns>True if the assignment was successful</returns>
        public override bool Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && Atom is DictAtom; }

        public override PDFVersion GetEntryVersion(string entry) {
            // Never override a base version check
            PDFVersion ver = base.GetEntryVersion(entry);
            if (ver != PDFVersion.PDFUndefined) return ver;
            switch (entry) {
                case Defs.EntryType:
                    return PDFVersion.PDF10;
                case Defs.EntrySubtype:
                    return PDFVersion.PDF10;
                case Defs.EntryCS:
                    return PDFVersion.PDF10;
                case Defs.EntryC:
                    return PDFVersion.PDF10;
                case Defs.EntryEA:
                    return PDFVersion.PDF10;
            }
            return PDFVersion.PDFUndefined;
        }

        public override void Validate(Validation validation) {
            int idx;
            try {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;

                validation.Start(Defs.EntryType);
                string entitype = EntryType;
                // Type is optional: only a present value other than the 3D background type is
                // reported.
                if (entitype != Defs.Type3DBackground && entitype != null) validation.ReportIncorrectEntryValue(entitype);

                validation.Start(Defs.EntrySubtype);
                string entsubtype = EntrySubtype;
                // Subtype is treated like Type here: absence is not reported, only a wrong value.
                if (entsubtype != Defs.Subtype3DBackground && entsubtype != null) validation.ReportIncorrectEntryValue(entsubtype);

                validation.Start(Defs.EntryCS);
                string entrycs = EntryCS;
                // The only colour space accepted is the solid one; absence is allowed.
                if (entrycs != Defs.CS3DSolid && entrycs != null) validation.ReportIncorrectEntryValue(entrycs);

                validation.Start(Defs.EntryC);
                IList<double> entryc = EntryC;
                if (entryc != null) {
                    int count = entryc.Count;
                    // The array's context is set only while it is walked and is cleared in
                    // finally, even if an item read throws.
                    try {
                        mEntryC.ValidationContext = ValidationContext;
                        for (idx = 0; idx < count; idx++) {
                            // Items are only read; a non-numeric item shows up through the
                            // exception path instead of a range check.
                            double num = entryc[idx];
                        }
                    } finally {
                        mEntryC.ValidationContext = null;
                    }
                }

                validation.Start(Defs.EntryEA);
                // EA is read only to surface a wrongly typed value.
                bool? entryea = EntryEA;
            } catch(Exception ex) {
                validation.ReportException(this, ex);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        #endregion
        #region Entries
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Consistency")]
        /// <summary>
        /// Gets or sets the Entry Type for this 3DBackgroundElement. This value is optional.
        /// </summary>
        /// <exception cref="AtomTypeException">AtomTypeException</exception>
        public string EntryType {
            get { return GetName(Defs.EntryType); }
            set { SetName(Defs.EntryType, value); }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Consistency")]
        /// <summary>
        /// Gets or sets the Entry Subtype for this 3DBackgroundElement. This value is required.
        /// </summary>
        /// <exception cref="AtomTypeException">AtomTypeException</exception>
        public string EntrySubtype {
            get { return GetName(Defs.EntrySubtype); }
            set { SetName(Defs.EntrySubtype, value); }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Consistency")]
        /// <summary>
        /// Gets or sets the Entry CS for this 3DBackgroundElement. This value is optional.
        /// </summary>
        /// <exception cref="AtomTypeException">AtomTypeException</exception>
        public string EntryCS {
            get { return GetName(Defs.EntryCS); }
            set { SetName(Defs.EntryCS, value); }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryC;
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Consistency")]
        /// <summary>
        /// Gets or sets the Entry C for this 3DBackgroundElement. This value is optional.
        /// </summary>
        /// <exception cref="AtomTypeException">AtomTypeException</exception>
        public IList<double> EntryC {
            get {
                if (mEntryC == null) {
                    // The array is restricted to numbers, so reading a non-numeric item can throw.
                    mEntryC = GetAtomicArrayElement<double>(Defs.EntryC, false, AtomicTypes.Numbers);
                }
                return mEntryC;
            }
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Some property setters handle null values")]
            set { mEntryC = SetAtomicArrayElement(Defs.EntryC, AtomicTypes.Numbers, mEntryC, value); }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Consistency")]
        /// <summary>
        /// Gets or sets the Entry EA for this 3DBackgroundElement. This value is optional.
        /// </summary>
        /// <exception cref="AtomTypeException">AtomTypeException</exception>
        public bool? EntryEA {
            get { return GetBool(Defs.EntryEA); }
            set { SetBool(Defs.EntryEA, value); }
        }
        #endregion

        #region Construction
        /// <summary>
        /// Initializes a new instance of the D3DBackgroundElement class.
        /// </summary>
        public D3DBackgroundElement() : base() {}
        /// <summary>
        /// Initializes a new instance of the D3DBackgroundElement class.
        /// </summary>
        /// <param name="atom">A DictAtom that represents the element</param>
        /// <param name="host">The host object</param>
        /// <exception cref="ArgumentNullException">host</exception>
        /// <exception cref="ArgumentException">Encompasses a number of cases</exception>
        public D3DBackgroundElement(Atom atom, IndirectObject host) : this() {
            if (!Assign(atom, host)) throw new ArgumentException("Constructor does not apply");
        }
        /// <summary>
        /// Initializes a new instance of the D3DBackgroundElement class.
        /// </summary>
        /// <param name="obj">An IndirectObject that contains a DictAtom representing the element</param>
        /// <exception cref="ArgumentNullException">obj</exception>
        /// <exception cref="ArgumentException">Encompasses a number of cases</exception>
        public D3DBackgroundElement(IndirectObject obj) : this() {
            if (!Assign(obj)) throw new ArgumentException("Constructor does not apply");
        }
        /// <summary>
        /// Initializes a new instance of the D3DBackgroundElement class.
        /// </summary>
        /// <param name="relation">The relation object for the element</param>
        /// <param name="options">The creation options</param>
        /// <exception cref="ArgumentNullException">relation</exception>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public D3DBackgroundElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        /// <summary>
        /// Clones the D3DBackgroundElement.
        /// </summary>
        /// <returns>The cloned object</returns>
        public override object Clone() { return Element.Clone(this, Indirect); }
        /// <summary>
        /// Clears locally cached values.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
            // Only C is cached; the name and boolean entries are read straight from the dictionary
            // each time.
            mEntryC = null;
        }
        #endregion
    }
}
