/*
 * Wraps a PDF 3D annotation dictionary. Its entries are exposed as typed properties that resolve
 * the underlying atom on first read and cache the wrapper in a protected field. Validate walks
 * every entry in a fixed order, and each entry gets its own validation.Start call so that problems
 * are reported against that entry name. GetEntryVersion and GetRequiredEntries add this
 * annotation's entries on top of what AnnotationElement already reports. ClearCache drops the
 * cached wrappers so the next property read rebuilds them from the dictionary.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
    /// <summary>
    /// A PDF Element wrapper for AuxLib_3d_270_10_342A_AnnotD2.pdf.
    /// </summary>
    public class D3DAnnotationElement : AnnotationElement {

        #region Overridables

        /// <summary>
        /// The base class fills the caller's list first, and Subtype and 3DD are appended after it,
        /// so the result holds the inherited required names plus these two.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { Defs.EntrySubtype, Defs.Entry3DD });
        }

        /// <summary>
        /// The base class is asked first, and the switch runs only when it answers PDFUndefined.
        /// For example, 3DU gives PDF17Extension3, GEO gives PDF20, and the other six listed
        /// entries give PDF10.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry) {
            // Never override a base version check
            PDFVersion ver = base.GetEntryVersion(entry);
            // Returning early means an entry the base class already knows keeps the base version
            // and is never reassigned by the switch below.
            if (ver != PDFVersion.PDFUndefined) return ver;
            switch (entry) {
                case Defs.EntrySubtype:
                    return PDFVersion.PDF10;
                case Defs.Entry3DD:
                    return PDFVersion.PDF10;
                case Defs.Entry3DV:
                    return PDFVersion.PDF10;
                case Defs.Entry3DA:
                    return PDFVersion.PDF10;
                case Defs.Entry3DI:
                    return PDFVersion.PDF10;
                case Defs.Entry3DB:
                    return PDFVersion.PDF10;
                case Defs.Entry3DU:
                    return PDFVersion.PDF17Extension3;
                case Defs.EntryGEO:
                    return PDFVersion.PDF20;
            }
            // Any name outside the switch falls through to PDFUndefined, which lets a subclass
            // layered on top apply the same base-first rule.
            return PDFVersion.PDFUndefined;
        }

        /// <summary>
        /// Entries are checked in a fixed order: Subtype, 3DD, 3DV, 3DA, 3DI, 3DB, 3DU, then GEO.
        /// Before each check, validation.Start(name) makes that entry the current target for
        /// reports.
        /// </summary>
        public override void Validate(Validation validation) {
            Element e;
            try {
                // This return sits inside the try, so the finally block still runs:
                // ValidationContext is reset and Finish is called even when Start declines the
                // element.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                // Set only after base validation has run, and kept for the rest of this method so
                // nested entry validations run with it in place; the finally block resets it.
                ValidationContext = validation;

                // Subtype is the one entry treated as required here. If it is absent, a missing
                // entry is reported; any value other than Defs.Subtype3D is reported as incorrect.
                validation.Start(Defs.EntrySubtype);
                string entsubtype = EntrySubtype;
                if (entsubtype == null) validation.ReportMissingRequiredEntry();
                else if (entsubtype != Defs.Subtype3D) validation.ReportIncorrectEntryValue(entsubtype);

                // 3DD is optional, so it is validated only when present. The getter has already
                // picked a reference wrapper or a stream wrapper for it.
                validation.Start(Defs.Entry3DD);
                Element entry3dd = Entry3DD;
                if (entry3dd != null) entry3dd.Validate(validation);

                // The getter may return a plain Element for a number, name or string, or a
                // D3DViewElement for anything else.
                validation.Start(Defs.Entry3DV);
                e = Entry3DV;
                if (e != null && e.Atom is NumAtom) {
                    double num = ((NumAtom)e.Atom).Num;
                }
                // A name value must equal one of the three view names in Defs. Any other name is
                // reported, but a null name text is let through.
                if (e != null && e.Atom is NameAtom) {
                    string text = ((NameAtom)e.Atom).Text;
                    if (text != Defs.View3DDefault && text != Defs.View3DStart && text != Defs.View3DWindowed && text != null) validation.ReportIncorrectEntryValue(text);
                }
                if (e != null && e.Atom is StringAtom) {
                    string text = ((StringAtom)e.Atom).Text;
                }
                // Every non-null 3DV value is validated, whatever its atom type.
                if (e != null) e.Validate(validation);

                validation.Start(Defs.Entry3DA);
                D3DActivationElement entry3da = Entry3DA;
                if (entry3da != null) entry3da.Validate(validation);

                // 3DI goes through the typed getter, so a value of the wrong type raises an
                // exception that the catch below reports.
                validation.Start(Defs.Entry3DI);
                bool? entry3di = Entry3DI;

                validation.Start(Defs.Entry3DB);
                RectangleElement entry3db = Entry3DB;
                if (entry3db != null) entry3db.Validate(validation);

                validation.Start(Defs.Entry3DU);
                D3DUnitsElement entry3du = Entry3DU;
                if (entry3du != null) entry3du.Validate(validation);

                validation.Start(Defs.EntryGEO);
                Element entrygeo = EntryGEO;
                if (entrygeo != null) entrygeo.Validate(validation);
            } catch(Exception ex) {
                validation.ReportException(this, ex);
            } finally {
                // The context is reset before Finish, so no nested element sees a stale validation
                // once this element is done.
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        #endregion
        #region Entries
        /// <summary>
        /// Cache for the 3DD wrapper. While the entry is absent it stays null, so each read looks
        /// in the dictionary again.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntry3DD;
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Consistency")]
        /// <summary>
        /// Gets or sets the Entry 3DD for this 3DAnnotationElement. This value is optional.
        /// </summary>
        /// <exception cref="AtomTypeException">AtomTypeException</exception>
        public Element Entry3DD {
            // Host.Resolve follows the raw atom to its target. A dictionary with no Ref entry
            // becomes a D3DReferenceElement; any other target, such as a stream or a dictionary
            // that has Ref, becomes a D3DStreamElement.
            get {
                if (mEntry3DD == null) {
                    Atom atom = DictAtom[Defs.Entry3DD];
                    Atom target = Host.Resolve(atom);
                    // A null target leaves the cache empty, so the getter returns null and retries
                    // on the next read.
                    if (target != null) {
                        if (target is DictAtom && ((DictAtom)target)[Defs.EntryRef] == null) mEntry3DD = GetElement<D3DReferenceElement>(Defs.Entry3DD, false, null);
                        else mEntry3DD = GetElement<D3DStreamElement>(Defs.Entry3DD, false, null);
                    }
                }
                return mEntry3DD;
            }
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Some property setters handle null values")]
            set {
                // Known wrapper types are stored with no factory; any other non-null element goes
                // through AutodetectFactory. Null clears the entry. In every case the cache takes
                // whatever SetElement returns.
                if (value is D3DReferenceElement) mEntry3DD = SetElement(Defs.Entry3DD, false, null, value as D3DReferenceElement);
                else if (value is D3DStreamElement) mEntry3DD = SetElement(Defs.Entry3DD, false, null, value as D3DStreamElement);
                else if (value != null) mEntry3DD = SetElement(Defs.Entry3DD, false, Elements.ElementFactories.AutodetectFactory, value);
                else mEntry3DD = SetElement<Element>(Defs.Entry3DD, false, null, null);
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntry3DV;
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Consistency")]
        /// <summary>
        /// Gets or sets the 3D initial view for this 3DAnnotationElement. This value is optional. This value may be a number, name or string, or a 3D view dictionary.
        /// </summary>
        /// <exception cref="AtomTypeException">AtomTypeException</exception>
        public Element Entry3DV {
            // Cache-backed getter for 3DV, which may hold a number, name, string or view
            // dictionary.
            get {
                if (mEntry3DV == null) {
                    Atom atom = DictAtom[Defs.Entry3DV];
                    Atom target = Host.Resolve(atom);
                    if (target != null) {
                        // A number, name or string is wrapped as a plain Element around the
                        // unresolved atom, so an indirect reference stays as it was written. Any
                        // other target is read as a D3DViewElement.
                        if (target is NumAtom) mEntry3DV = new Element(atom, Host);
                        else if (target is NameAtom) mEntry3DV = new Element(atom, Host);
                        else if (target is StringAtom) mEntry3DV = new Element(atom, Host);
                        else mEntry3DV = GetElement<D3DViewElement>(Defs.Entry3DV, false, null);
                    }
                }
                return mEntry3DV;
            }
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Some property setters handle null values")]
            set {
                // The atom type is tested before the D3DViewElement type, so a scalar 3DV value
                // always goes through AutodetectFactory, even when it arrives inside a subclass
                // wrapper.
                if (value != null && value.Atom is NumAtom) mEntry3DV = SetElement(Defs.Entry3DV, false, Elements.ElementFactories.AutodetectFactory, value);
                else if (value != null && value.Atom is NameAtom) mEntry3DV = SetElement(Defs.Entry3DV, false, Elements.ElementFactories.AutodetectFactory, value);
                else if (value != null && value.Atom is StringAtom) mEntry3DV = SetElement(Defs.Entry3DV, false, Elements.ElementFactories.AutodetectFactory, value);
                else if (value is D3DViewElement) mEntry3DV = SetElement(Defs.Entry3DV, false, null, value as D3DViewElement);
                else if (value != null) mEntry3DV = SetElement(Defs.Entry3DV, false, Elements.ElementFactories.AutodetectFactory, value);
                else mEntry3DV = SetElement<Element>(Defs.Entry3DV, false, null, null);
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected D3DActivationElement mEntry3DA;
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Consistency")]
        /// <summary>
        /// Gets or sets the 3D activation dictionary for this 3DAnnotationElement. This value is optional.
        /// </summary>
        /// <exception cref="AtomTypeException">AtomTypeException</exception>
        public D3DActivationElement Entry3DA {
            // Built once through GetElement and cached; if the entry is absent, the field stays
            // null and the next read tries again.
            get {
                if (mEntry3DA == null) {
                    mEntry3DA = GetElement<D3DActivationElement>(Defs.Entry3DA, false, null);
                }
                return mEntry3DA;
            }
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Some property setters handle null values")]
            set { mEntry3DA = SetElement(Defs.Entry3DA, false, null, value); }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Consistency")]
        /// <summary>
        /// Gets or sets the Entry 3DI for this 3DAnnotationElement. This value is optional.
        /// </summary>
        /// <exception cref="AtomTypeException">AtomTypeException</exception>
        public bool? Entry3DI {
            // Not cached: every get and set goes straight to the dictionary, so ClearCache has
            // nothing to reset for it.
            get { return GetBool(Defs.Entry3DI); }
            set { SetBool(Defs.Entry3DI, value); }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected RectangleElement mEntry3DB;
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Consistency")]
        /// <summary>
        /// Gets or sets the Entry 3DB for this 3DAnnotationElement. This value is optional.
        /// </summary>
        /// <exception cref="AtomTypeException">AtomTypeException</exception>
        public RectangleElement Entry3DB {
            // Same lazy pattern as 3DA: the first non-null read fixes the RectangleElement wrapper
            // until ClearCache or a set replaces it.
            get {
                if (mEntry3DB == null) {
                    mEntry3DB = GetElement<RectangleElement>(Defs.Entry3DB, false, null);
                }
                return mEntry3DB;
            }
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Some property setters handle null values")]
            set { mEntry3DB = SetElement(Defs.Entry3DB, false, null, value); }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected D3DUnitsElement mEntry3DU;
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Consistency")]
        /// <summary>
        /// Gets or sets the Entry 3DU for this 3DAnnotationElement. This value is optional.
        /// </summary>
        /// <exception cref="AtomTypeException">AtomTypeException</exception>
        public D3DUnitsElement Entry3DU {
            // Lazily wraps 3DU as a D3DUnitsElement and keeps it until ClearCache or the setter
            // replaces it.
            get {
                if (mEntry3DU == null) {
                    mEntry3DU = GetElement<D3DUnitsElement>(Defs.Entry3DU, false, null);
                }
                return mEntry3DU;
            }
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Some property setters handle null values")]
            set { mEntry3DU = SetElement(Defs.Entry3DU, false, null, value); }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntryGEO;
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Consistency")]
        /// <summary>
        /// Gets or sets the Entry GEO for this 3DAnnotationElement. This value is optional.
        /// </summary>
        /// <exception cref="AtomTypeException">AtomTypeException</exception>
        public Element EntryGEO {
            // GEO is read as a plain Element with no type-specific wrapper, so its checks during
            // Validate are only those of the generic Element.
            get {
                if (mEntryGEO == null) {
                    mEntryGEO = GetElement<Element>(Defs.EntryGEO, false, null);
                }
                return mEntryGEO;
            }
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Some property setters handle null values")]
            set { mEntryGEO = SetElement(Defs.EntryGEO, false, null, value); }
        }
        #endregion

        #region Construction
        /// <summary>
        /// Initializes a new instance of the D3DAnnotationElement class.
        /// </summary>
        public D3DAnnotationElement() : base() {
            // Every other constructor chains through this one, so each new instance starts out
            // indirect unless an option changes that.
            Indirect = true;
        }
        /// <summary>
        /// Initializes a new instance of the D3DAnnotationElement class.
        /// </summary>
        /// <param name="atom">A DictAtom that represents the element</param>
        /// <param name="host">The host object</param>
        /// <exception cref="ArgumentNullException">host</exception>
        /// <exception cref="ArgumentException">Encompasses a number of cases</exception>
        public D3DAnnotationElement(Atom atom, IndirectObject host) : this() {
            // Assign returning false, for example when the atom does not suit this element, turns
            // into an ArgumentException, so a half-built wrapper is never returned.
            if (!Assign(atom, host)) throw new ArgumentException("Constructor does not apply");
        }
        /// <summary>
        /// Initializes a new instance of the D3DAnnotationElement class.
        /// </summary>
        /// <param name="obj">An IndirectObject that contains a DictAtom representing the element</param>
        /// <exception cref="ArgumentNullException">obj</exception>
        /// <exception cref="ArgumentException">Encompasses a number of cases</exception>
        public D3DAnnotationElement(IndirectObject obj) : this() {
            if (!Assign(obj)) throw new ArgumentException("Constructor does not apply");
        }
        /// <summary>
        /// Initializes a new instance of the D3DAnnotationElement class.
        /// </summary>
        /// <param name="relation">The relation object for the element</param>
        /// <param name="options">The creation options</param>
        /// <exception cref="ArgumentNullException">relation</exception>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public D3DAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            // Only the Indirect and Direct options change the flag; Default keeps the indirect
            // setting from the parameterless constructor.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            // The new dictionary is created in the same host as the relation element, which ties
            // it to that document.
            Create(relation.Host);
        }

        /// <summary>
        /// Clones the D3DAnnotationElement.
        /// </summary>
        /// <returns>The cloned object</returns>
        public override object Clone() { return Element.Clone(this, Indirect); }
        /// <summary>
        /// Clears locally cached values.
        /// </summary>
        public override void ClearCache() {
            // The base caches are cleared first, then every cached entry field here, so the next
            // property read rebuilds its wrapper from the current dictionary contents.
            base.ClearCache();
            mEntry3DD = null;
            mEntry3DV = null;
            mEntry3DA = null;
            mEntry3DB = null;
            mEntry3DU = null;
            mEntryGEO = null;
        }
        #endregion

        #region Helpers
        static class Cache {
            public static Factory D3DAnnotationElementFactory;
        }
        #endregion
    }
}
