/*
 * Wraps the external-data dictionary for 3D markup and gives typed access to its 3DA, 3DV and MD5
 * entries, which Validate checks. The 3DA and 3DV wrappers are built on first read and kept in
 * protected fields until ClearCache runs or a setter replaces them. MD5 is read and written
 * straight through the dictionary. 3DA may be a string or a 3D annotation dictionary, so its
 * getter and setter branch on the kind of atom.
 */
namespace WebAlvetor.ABCpdf14.Elements
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;

    public class D3DAnnotationExternalDataElement : ExternalDataElement
    {
        /// <summary>
        /// This holds either a plain Element for a string value or a D3DAnnotationElement, as
        /// chosen by Entry3DA.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntry3DA;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected D3DViewElement mEntry3DV;

        public D3DAnnotationExternalDataElement()
        {
        }
        public D3DAnnotationExternalDataElement(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host)
            : this()
        {
            if (!Assign(atom, host))
                throw new ArgumentException(am._("ArgumentElementAtomMismatch"));
        }
        public D3DAnnotationExternalDataElement(WebAlvetor.ABCpdf14.Objects.IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
                throw new ArgumentException(am._("ArgumentElementObjectMismatch"));
        }
        public D3DAnnotationExternalDataElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Only the Indirect and Direct options change Indirect. Default keeps whatever the
            // parameterless constructor left, and that constructor sets nothing itself.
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
            base.GetRequiredEntries(entries);
            // Subtype, 3DA and 3DV are all required, and Validate reports each of them when it is
            // missing.
            entries.AddRange(new string[] { "Subtype", "3DA", "3DV" });
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion result = base.GetEntryVersion(entry);
            // A key unknown to both the base class and this switch returns PDFVersion.None.
            if (result != PDFVersion.None) return (result);
            switch (entry)
            {
                case "Subtype": result = PDFVersion.PDF10; break;
                case "3DA": result = PDFVersion.PDF10; break;
                case "3DV": result = PDFVersion.PDF10; break;
                case "MD5": result = PDFVersion.PDF10; break;
            }
            return (result);
        }

        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start("Subtype");
                string subtype = EntrySubtype;
                if (subtype == null) validation.ReportMissingRequiredEntry();
                // Subtype must be the name Markup3D when present. A null value is reported only as
                // missing.
                if (subtype != "Markup3D" && subtype != null) validation.ReportIncorrectEntryValue(subtype);
                validation.Start("3DA");
                Element eE3DA = Entry3DA;
                if (eE3DA == null) validation.ReportMissingRequiredEntry();
                // A string 3DA is only read. The wrapper then validates itself, which for a
                // dictionary runs the D3DAnnotationElement checks.
                if (eE3DA != null && eE3DA.Atom is WebAlvetor.ABCpdf14.Atoms.StringAtom)
                    _ = ((WebAlvetor.ABCpdf14.Atoms.StringAtom)eE3DA.Atom).Text;
                if (eE3DA != null && eE3DA != null) eE3DA.Validate(validation);
                validation.Start("3DV");
                D3DViewElement eE3DV = Entry3DV;
                // A missing 3DV is reported here, as a missing 3DA is above.
                if (eE3DV == null) validation.ReportMissingRequiredEntry();
                if (eE3DV != null) eE3DV.Validate(validation);
                validation.Start("MD5");
                // MD5 is a plain string, so reading it is the only check.
                _ = EntryMD5;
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

        public Element Entry3DA
        {
            get
            {
                // An absent 3DA leaves the cache null, so the next read looks it up again.
                if (mEntry3DA == null)
                {
                    WebAlvetor.ABCpdf14.Atoms.Atom atom = DictAtom["3DA"];
                    var atomResolved = Host.Resolve(atom);
                    if (atomResolved != null)
                    {
                        // A string becomes a plain Element around the unresolved atom. Any other
                        // value is read as a D3DAnnotationElement.
                        if (atomResolved is WebAlvetor.ABCpdf14.Atoms.StringAtom)
                            mEntry3DA = new Element(atom, Host);
                        else
                            mEntry3DA = GetElement<D3DAnnotationElement>("3DA");
                    }
                }
                return mEntry3DA;
            }
            set
            {
                // String atoms are stored through the autodetect factory, and D3DAnnotationElement
                // values keep their type. Other elements also use the factory, and null is passed
                // to SetElement with no factory.
                if (value != null && value.Atom is WebAlvetor.ABCpdf14.Atoms.StringAtom)
                    mEntry3DA = SetElement<Element>("3DA", false, ElementFactories.AutodetectFactory, value);
                else if (value is D3DAnnotationElement)
                    mEntry3DA = SetElement<D3DAnnotationElement>("3DA", false, null, value as D3DAnnotationElement);
                else if (value != null)
                    mEntry3DA = SetElement<Element>("3DA", false, ElementFactories.AutodetectFactory, value);
                else
                    mEntry3DA = SetElement<Element>("3DA", false, null, null);
            }
        }

        public D3DViewElement Entry3DV
        {
            get
            {
                if (mEntry3DV == null)
                {
                    mEntry3DV = GetElement<D3DViewElement>("3DV");
                }
                return mEntry3DV;
            }
            set
            {
                mEntry3DV = SetElement<D3DViewElement>("3DV", false, null, value);
            }
        }

        public string EntryMD5
        {
            get
            {
                return GetString("MD5");
            }
            set
            {
                SetString("MD5", value);
            }
        }

        public override void ClearCache()
        {
            base.ClearCache();
            // MD5 is not cached, so only the two wrappers are reset.
            mEntry3DA = null;
            mEntry3DV = null;
        }
    }
}
