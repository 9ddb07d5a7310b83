using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
    /// <summary>
    /// A PDF Element wrapper for AuxLib_3d_270_10_342A_AnnotD3.pdf.
    /// </summary>
    public class D3DAnnotationExternalDataElement : ExternalDataElement {

        #region Overridables

        /// <summary>
        /// This data dictionary requires Subtype, 3DA and 3DV in addition to what the external data
        /// base class requires.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { Defs.EntrySubtype, Defs.Entry3DA, Defs.Entry3DV });
        }

        /// <summary>
        /// The base version check is asked first, and only keys it leaves undefined are answered
        /// here.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry) {
            // Never override a base version check
            PDFVersion ver = base.GetEntryVersion(entry);
            if (ver != PDFVersion.PDFUndefined) return ver;
            switch (entry) {
                case Defs.EntrySubtype:
                    return PDFVersion.PDF10;
                case Defs.Entry3DA:
                    return PDFVersion.PDF10;
                case Defs.Entry3DV:
                    return PDFVersion.PDF10;
                case Defs.EntryMD5:
                    return PDFVersion.PDF10;
            }
            return PDFVersion.PDFUndefined;
        }

        /// <summary>
        /// Validation faults are reported against this element instead of being propagated.
        /// </summary>
        public override void Validate(Validation validation) {
            Element e;
            try {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;

                validation.Start(Defs.EntrySubtype);
                string entsubtype = EntrySubtype;
                // A missing Subtype is reported separately from a Subtype that is not the 3DM
                // value.
                if (entsubtype == null) validation.ReportMissingRequiredEntry();
                else if (entsubtype != Defs.Subtype3DM) validation.ReportIncorrectEntryValue(entsubtype);

                validation.Start(Defs.Entry3DA);
                e = Entry3DA;
                if (e == null) validation.ReportMissingRequiredEntry();
                // A string 3DA is read but not checked; an annotation form validates itself below.
                if (e != null && e.Atom is StringAtom) {
                    string text = ((StringAtom)e.Atom).Text;
                }
                if (e != null) e.Validate(validation);

                validation.Start(Defs.Entry3DV);
                D3DViewElement entry3dv = Entry3DV;
                // 3DV reports itself missing when absent.
                if (entry3dv == null) validation.ReportMissingRequiredEntry();
                if (entry3dv != null) entry3dv.Validate(validation);

                validation.Start(Defs.EntryMD5);
                // MD5 is read only so that a wrongly typed value surfaces through the getter.
                string entrymd5 = EntryMD5;
            } catch(Exception ex) {
                validation.ReportException(this, ex);
            } finally {
                // Cleared in finally so no path leaves the context attached.
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        #endregion
        #region Entries
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntry3DA;
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Consistency")]
        /// <summary>
        /// Gets or sets the Entry 3DA for this 3DAnnotationExternalDataElement. This value is required.
        /// </summary>
        /// <exception cref="AtomTypeException">AtomTypeException</exception>
        public Element Entry3DA {
            get {
                if (mEntry3DA == null) {
                    Atom atom = DictAtom[Defs.Entry3DA];
                    Atom target = Host.Resolve(atom);
                    if (target != null) {
                        // A string target is kept as a plain element over the original atom;
                        // anything else is read as a 3D annotation.
                        if (target is StringAtom) mEntry3DA = new Element(atom, Host);
                        else mEntry3DA = GetElement<D3DAnnotationElement>(Defs.Entry3DA, false, null);
                    }
                }
                return mEntry3DA;
            }
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Some property setters handle null values")]
            set {
                // A string-backed element is stored through the autodetect factory, an annotation
                // under its own type, and null removes the entry.
                if (value != null && value.Atom is StringAtom) mEntry3DA = SetElement(Defs.Entry3DA, false, Elements.ElementFactories.AutodetectFactory, value);
                else if (value is D3DAnnotationElement) mEntry3DA = SetElement(Defs.Entry3DA, false, null, value as D3DAnnotationElement);
                else if (value != null) mEntry3DA = SetElement(Defs.Entry3DA, false, Elements.ElementFactories.AutodetectFactory, value);
                else mEntry3DA = SetElement<Element>(Defs.Entry3DA, false, null, null);
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected D3DViewElement mEntry3DV;
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Consistency")]
        /// <summary>
        /// Gets or sets the Entry 3DV for this 3DAnnotationExternalDataElement. This value is required.
        /// </summary>
        /// <exception cref="AtomTypeException">AtomTypeException</exception>
        public D3DViewElement Entry3DV {
            get {
                if (mEntry3DV == null) {
                    mEntry3DV = GetElement<D3DViewElement>(Defs.Entry3DV, false, null);
                }
                return mEntry3DV;
            }
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Some property setters handle null values")]
            set { mEntry3DV = SetElement(Defs.Entry3DV, false, null, value); }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Consistency")]
        /// <summary>
        /// Gets or sets the Entry MD5 for this 3DAnnotationExternalDataElement. This value is optional.
        /// </summary>
        /// <exception cref="AtomTypeException">AtomTypeException</exception>
        public string EntryMD5 {
            get { return GetString(Defs.EntryMD5); }
            set { SetString(Defs.EntryMD5, value); }
        }
        #endregion

        #region Construction
        /// <summary>
        /// Initializes a new instance of the D3DAnnotationExternalDataElement class.
        /// </summary>
        public D3DAnnotationExternalDataElement() : base() {}
        /// <summary>
        /// Initializes a new instance of the D3DAnnotationExternalDataElement class.
        /// </summary>
        /// <param name="atom">A DictAtom that represents the element</param>
        /// <param name="host">The host object</param>
        /// <exception cref="ArgumentNullException">host</exception>
        /// <exception cref="ArgumentException">Encompasses a number of cases</exception>
        public D3DAnnotationExternalDataElement(Atom atom, IndirectObject host) : this() {
            if (!Assign(atom, host)) throw new ArgumentException("Constructor does not apply");
        }
        /// <summary>
        /// Initializes a new instance of the D3DAnnotationExternalDataElement class.
        /// </summary>
        /// <param name="obj">An IndirectObject that contains a DictAtom representing the element</param>
        /// <exception cref="ArgumentNullException">obj</exception>
        /// <exception cref="ArgumentException">Encompasses a number of cases</exception>
        public D3DAnnotationExternalDataElement(IndirectObject obj) : this() {
            if (!Assign(obj)) throw new ArgumentException("Constructor does not apply");
        }
        /// <summary>
        /// Initializes a new instance of the D3DAnnotationExternalDataElement class.
        /// </summary>
        /// <param name="relation">The relation object for the element</param>
        /// <param name="options">The creation options</param>
        /// <exception cref="ArgumentNullException">relation</exception>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public D3DAnnotationExternalDataElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        /// <summary>
        /// Clones the D3DAnnotationExternalDataElement.
        /// </summary>
        /// <returns>The cloned object</returns>
        public override object Clone() { return Element.Clone(this, Indirect); }
        /// <summary>
        /// Clears locally cached values.
        /// </summary>
        public override void ClearCache() {
            // MD5 is read fresh each time and so has nothing to clear.
            base.ClearCache();
            mEntry3DA = null;
            mEntry3DV = null;
        }
        #endregion

        #region Helpers
        static class Cache {
            public static Factory D3DAnnotationExternalDataElementFactory;
        }
        #endregion
    }
}
