/*
 * Wraps a PDF 3D annotation dictionary and exposes its 3DD, 3DV, 3DA, 3DI, 3DB, 3DU and GEO
 * entries as typed properties that Validate checks. Most entry properties build a wrapper element
 * on first read and keep it in a protected field. Setters write through SetElement and store
 * whatever it returns, and ClearCache drops every cached wrapper so the next read rebuilds it from
 * the dictionary. The 3DD and 3DV entries can hold values of several kinds, so their getters
 * inspect the resolved atom and pick a matching wrapper type. Validate walks the entries in a
 * fixed order and opens each one with validation.Start, so reports attach to the right key.
 */
namespace WebAlvetor.ABCpdf14.Elements
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;

    public class D3DAnnotationElement : AnnotationElement
    {
        /// <summary>
        /// Each of these fields caches the wrapper built by its matching Entry property. Null means
        /// the entry has not been read yet or is absent, so the next read looks in the dictionary
        /// again.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntry3DD;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntry3DV;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected D3DActivationElement mEntry3DA;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected RectangleElement mEntry3DB;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected D3DUnitsElement mEntry3DU;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryGEO;

        public D3DAnnotationElement()
        {
            // New 3D annotations default to indirect objects, and the relation constructor can
            // still override this.
            Indirect = true;
        }
        public D3DAnnotationElement(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host)
            : this()
        {
            // The constructor throws an ArgumentException when Assign returns false, so no element
            // is left bound to an atom it does not accept.
            if (!Assign(atom, host))
                throw new ArgumentException(am._("ArgumentElementAtomMismatch"));
        }
        public D3DAnnotationElement(WebAlvetor.ABCpdf14.Objects.IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
                throw new ArgumentException(am._("ArgumentElementObjectMismatch"));
        }
        public D3DAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // With CreationOptions.Default neither branch runs, so the indirect default from the
            // parameterless constructor stands. Create then builds the new dictionary against
            // relation's Host.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }
        public override object Clone()
        {
            return Clone(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            // The base entries come first and this annotation's own keys are appended, so the list
            // grows along the class hierarchy.
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { "Subtype", "3DD" });
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            // A version the base class knows wins. Only keys the base reports as None reach the
            // switch, and keys missing from it stay PDFVersion.None. For example, "3DU" gives
            // PDF17Extension3 and "GEO" gives PDF20.
            PDFVersion result = base.GetEntryVersion(entry);
            if (result != PDFVersion.None) return (result);
            switch (entry)
            {
                case "Subtype": result = PDFVersion.PDF10; break;
                case "3DD": result = PDFVersion.PDF10; break;
                case "3DV": result = PDFVersion.PDF10; break;
                case "3DA": result = PDFVersion.PDF10; break;
                case "3DI": result = PDFVersion.PDF10; break;
                case "3DB": result = PDFVersion.PDF10; break;
                case "3DU": result = PDFVersion.PDF17Extension3; break;
                case "GEO": result = PDFVersion.PDF20; break;
            }
            return (result);
        }

        public override void Validate(Validation validation)
        {
            try
            {
                // Returning here still runs the finally block, so Finish is called and
                // ValidationContext is cleared.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                // This is set after the base pass so that the property reads below work under this
                // validation. The finally block clears it again.
                ValidationContext = validation;
                validation.Start("Subtype");
                string subtype = EntrySubtype;
                if (subtype == null) validation.ReportMissingRequiredEntry();
                // Only the name 3D is accepted. A null Subtype is reported once as missing and not
                // also as a wrong value.
                if (subtype != "3D" && subtype != null) validation.ReportIncorrectEntryValue(subtype);
                validation.Start("3DD");
                Element eE3DD = Entry3DD;
                if (eE3DD != null) eE3DD.Validate(validation);
                validation.Start("3DV");
                Element eE3DV = Entry3DV;
                // 3DV may be a number, a name, a string or a view dictionary. Only a name is
                // value-checked, and it must be I, U or P; numbers and strings are only read.
                if (eE3DV != null && eE3DV.Atom is WebAlvetor.ABCpdf14.Atoms.NumAtom)
                    _ = ((WebAlvetor.ABCpdf14.Atoms.NumAtom)eE3DV.Atom).Num;
                if (eE3DV != null && eE3DV.Atom is WebAlvetor.ABCpdf14.Atoms.NameAtom)
                {
                    string _eE3DVText = ((WebAlvetor.ABCpdf14.Atoms.NameAtom)eE3DV.Atom).Text;
                    if (_eE3DVText != "I" && _eE3DVText != "U" && _eE3DVText != "P" && _eE3DVText != null) validation.ReportIncorrectEntryValue(_eE3DVText);
                }
                if (eE3DV != null && eE3DV.Atom is WebAlvetor.ABCpdf14.Atoms.StringAtom)
                    _ = ((WebAlvetor.ABCpdf14.Atoms.StringAtom)eE3DV.Atom).Text;
                if (eE3DV != null && eE3DV != null) eE3DV.Validate(validation);
                validation.Start("3DA");
                D3DActivationElement eE3DA = Entry3DA;
                if (eE3DA != null) eE3DA.Validate(validation);
                validation.Start("3DI");
                // 3DI is a plain boolean, so reading it is the whole check.
                _ = Entry3DI;
                validation.Start("3DB");
                RectangleElement eE3DB = Entry3DB;
                if (eE3DB != null) eE3DB.Validate(validation);
                validation.Start("3DU");
                D3DUnitsElement eE3DU = Entry3DU;
                if (eE3DU != null) eE3DU.Validate(validation);
                validation.Start("GEO");
                Element eEntryGEO = EntryGEO;
                if (eEntryGEO != null) eEntryGEO.Validate(validation);
            }
            catch (System.Exception ex)
            {
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        public Element Entry3DD
        {
            get
            {
                // An absent entry leaves the cache null, so each read looks up the dictionary
                // again.
                if (mEntry3DD == null)
                {
                    WebAlvetor.ABCpdf14.Atoms.Atom atom = DictAtom["3DD"];
                    // The type test below runs on the resolved atom, while GetElement works from
                    // the key.
                    var atomResolved = Host.Resolve(atom);
                    if (atomResolved != null)
                    {
                        // A dictionary with no F key becomes a D3DReferenceElement. Any other
                        // non-null value, such as a dictionary that has F, becomes a
                        // D3DStreamElement.
                        if (atomResolved is WebAlvetor.ABCpdf14.Atoms.DictAtom && ((WebAlvetor.ABCpdf14.Atoms.DictAtom)atomResolved)["F"] == null)
                            mEntry3DD = GetElement<D3DReferenceElement>("3DD");
                        else
                            mEntry3DD = GetElement<D3DStreamElement>("3DD");
                    }
                }
                return mEntry3DD;
            }
            set
            {
                // The two known wrapper types are stored under their own type. Any other element
                // goes through the autodetect factory, and null is passed to SetElement with no
                // factory.
                if (value is D3DReferenceElement)
                    mEntry3DD = SetElement<D3DReferenceElement>("3DD", false, null, value as D3DReferenceElement);
                else if (value is D3DStreamElement)
                    mEntry3DD = SetElement<D3DStreamElement>("3DD", false, null, value as D3DStreamElement);
                else if (value != null)
                    mEntry3DD = SetElement<Element>("3DD", false, ElementFactories.AutodetectFactory, value);
                else
                    mEntry3DD = SetElement<Element>("3DD", false, null, null);
            }
        }
        public Element Entry3DV
        {
            get
            {
                if (mEntry3DV == null)
                {
                    WebAlvetor.ABCpdf14.Atoms.Atom atom = DictAtom["3DV"];
                    var atomResolved = Host.Resolve(atom);
                    if (atomResolved != null)
                    {
                        // Number, name and string values are wrapped as plain Elements around the
                        // unresolved atom. Anything else is read as a D3DViewElement.
                        if (atomResolved is WebAlvetor.ABCpdf14.Atoms.NumAtom)
                            mEntry3DV = new Element(atom, Host);
                        else if (atomResolved is WebAlvetor.ABCpdf14.Atoms.NameAtom)
                            mEntry3DV = new Element(atom, Host);
                        else if (atomResolved is WebAlvetor.ABCpdf14.Atoms.StringAtom)
                            mEntry3DV = new Element(atom, Host);
                        else
                            mEntry3DV = GetElement<D3DViewElement>("3DV");
                    }
                }
                return mEntry3DV;
            }
            set
            {
                // The simple atom kinds are tested before the D3DViewElement check, so a value
                // holding a number, name or string is stored through the autodetect factory.
                if (value != null && value.Atom is WebAlvetor.ABCpdf14.Atoms.NumAtom)
                    mEntry3DV = SetElement<Element>("3DV", false, ElementFactories.AutodetectFactory, value);
                else if (value != null && value.Atom is WebAlvetor.ABCpdf14.Atoms.NameAtom)
                    mEntry3DV = SetElement<Element>("3DV", false, ElementFactories.AutodetectFactory, value);
                else if (value != null && value.Atom is WebAlvetor.ABCpdf14.Atoms.StringAtom)
                    mEntry3DV = SetElement<Element>("3DV", false, ElementFactories.AutodetectFactory, value);
                else if (value is D3DViewElement)
                    mEntry3DV = SetElement<D3DViewElement>("3DV", false, null, value as D3DViewElement);
                else if (value != null)
                    mEntry3DV = SetElement<Element>("3DV", false, ElementFactories.AutodetectFactory, value);
                else
                    mEntry3DV = SetElement<Element>("3DV", false, null, null);
            }
        }

        public D3DActivationElement Entry3DA
        {
            get
            {
                if (mEntry3DA == null)
                {
                    mEntry3DA = GetElement<D3DActivationElement>("3DA");
                }
                return mEntry3DA;
            }
            set
            {
                mEntry3DA = SetElement<D3DActivationElement>("3DA", false, null, value);
            }
        }

        /// <summary>
        /// 3DI is not cached; each get and set goes straight to the dictionary.
        /// </summary>
        public Boolean? Entry3DI
        {
            get
            {
                return GetBool("3DI");
            }
            set
            {
                SetBool("3DI", value);
            }
        }

        public RectangleElement Entry3DB
        {
            get
            {
                if (mEntry3DB == null)
                {
                    mEntry3DB = GetElement<RectangleElement>("3DB");
                }
                return mEntry3DB;
            }
            set
            {
                mEntry3DB = SetElement<RectangleElement>("3DB", false, null, value);
            }
        }

        public D3DUnitsElement Entry3DU
        {
            get
            {
                if (mEntry3DU == null)
                {
                    mEntry3DU = GetElement<D3DUnitsElement>("3DU");
                }
                return mEntry3DU;
            }
            set
            {
                mEntry3DU = SetElement<D3DUnitsElement>("3DU", false, null, value);
            }
        }

        public Element EntryGEO
        {
            get
            {
                if (mEntryGEO == null)
                {
                    mEntryGEO = GetElement<Element>("GEO");
                }
                return mEntryGEO;
            }
            set
            {
                mEntryGEO = SetElement<Element>("GEO", false, null, value);
            }
        }

        public override void ClearCache()
        {
            base.ClearCache();
            // Only the wrapper caches are reset here. 3DI is never cached, so it needs nothing.
            mEntry3DD = null;
            mEntry3DV = null;
            mEntry3DA = null;
            mEntry3DB = null;
            mEntry3DU = null;
            mEntryGEO = null;
        }
    }
}
