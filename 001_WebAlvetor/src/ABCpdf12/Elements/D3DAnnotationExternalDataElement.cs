/*
 * Wraps an external-data dictionary tied to a 3D annotation and checks three required entries
 * (Subtype, 3DA and 3DV), plus an optional MD5 string. 3DA holds either a string or a dictionary,
 * which is read as a D3DAnnotationElement. 3DV is always read as a D3DViewElement. Both are cached
 * in protected fields and reset by ClearCache. MD5 is not cached and goes straight through
 * GetString and SetString.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Matrices;
using WebAlvetor.ABCpdf12.Objects;
using System.Text.Json;

namespace WebAlvetor.ABCpdf12.Elements
{

    public class D3DAnnotationExternalDataElement : ExternalDataElement
    {

#region Constructors

        /// <summary>
        /// Unlike D3DAnnotationElement, this constructor leaves Indirect at whatever the base class
        /// sets.
        /// </summary>
        public D3DAnnotationExternalDataElement() : base()
        {
        }

        public D3DAnnotationExternalDataElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))throw new ArgumentException(am.bkj(1512992882));
        }

        public D3DAnnotationExternalDataElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))throw new ArgumentException(am.bkj(1512992830));
        }

        public D3DAnnotationExternalDataElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Only Indirect and Direct change the flag. Create then runs with the relation's host.
            if (options == CreationOptions.Indirect)Indirect = true;
            if (options == CreationOptions.Direct)Indirect = false;
            Create(relation.Host);
        }

#endregion
        static class FactoryCache
        {
            public static Element.Factory Instance;
        }
#region Initialization

        public override object Clone()
        {
            return Element.Clone<D3DAnnotationExternalDataElement>(this, Indirect);
        }
#endregion

#region API

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntry3DA = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected D3DViewElement mEntry3DV = null;
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Adds Subtype, 3DA and 3DV to the names the base class already requires.
            entries.AddRange(new string[] { am.bkj(1512964490) /* Subtype */, am.bkj(1512998686) /* 3DA */, am.bkj(1512998656) /* 3DV */ });
        }

        /// <summary>
        /// The base class takes precedence. Of the four names listed, each maps to PDF10, and any
        /// other name returns the base's Unknown.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.Unknown) return version;
            if (entry == am.bkj(1512964490) /* Subtype */) return PDFVersion.PDF10;
            if (entry == am.bkj(1512998686) /* 3DA */) return PDFVersion.PDF10;
            if (entry == am.bkj(1512998656) /* 3DV */) return PDFVersion.PDF10;
            if (entry == am.bkj(1512998085) /* MD5 */) return PDFVersion.PDF10;
            return version;
        }

        public override void Validate(Validation validation)
        {
            try {
            if (!validation.Start(this)) return;
            base.Validate(validation);
            ValidationContext = validation;

            validation.Start(am.bkj(1512964490) /* Subtype */);
                // Name, 3DM (required)
                string subtypeValue = EntrySubtype;
                // Subtype must be present and must be 3DM. These two cases are reported
                // differently.
                if (subtypeValue == null) validation.ReportMissingRequiredEntry();
                else if (subtypeValue != am.bkj(1512998099) /* 3DM */) validation.ReportIncorrectEntryValue(subtypeValue);
            validation.Start(am.bkj(1512998686) /* 3DA */);
                // 3DA (required)
                Element entry3DAValue = Entry3DA;
                // A missing 3DA is reported, but validation carries on to the remaining entries.
                if (entry3DAValue == null) validation.ReportMissingRequiredEntry();
                if (entry3DAValue != null && entry3DAValue.Atom is StringAtom)
                {
                    byte[] valueValue = ((StringAtom)(entry3DAValue.Atom)).Text;
                }
                // A string 3DA gets no content check here beyond its own wrapper's Validate.
                if (entry3DAValue != null && entry3DAValue != null) entry3DAValue.Validate(validation);
            validation.Start(am.bkj(1512998656) /* 3DV */);
                // 3DView (required)
                D3DViewElement entry3DVValue = Entry3DV;
                // 3DV is required and, when present, delegates to the view element's own checks.
                if (entry3DVValue == null) validation.ReportMissingRequiredEntry();
                if (entry3DVValue != null) entry3DVValue.Validate(validation);
            validation.Start(am.bkj(1512998085) /* MD5 */);
                // String, Optional
                string entryMD5Value = EntryMD5;
            return;
            } catch (Exception ex) {
            // Exceptions become reports against this element. The finally block still clears
            // ValidationContext and calls Finish.
            validation.ReportException(this, ex);
            return;
            } finally {
            ValidationContext = null;
            validation.Finish(this);
            }
        }

        public Element Entry3DA
        {
            get
            {
                if (mEntry3DA == null)
                {
                    Atom rawAtom = DictAtom[am.bkj(1512998686) /* 3DA */];
                    Atom resolvedAtom = Host.Resolve(rawAtom);
                    if (resolvedAtom != null)
                    {
                        // A string stays a plain Element built from the unresolved rawAtom.
                        // Anything else is read as a D3DAnnotationElement.
                        if (resolvedAtom is StringAtom) mEntry3DA = new Element(rawAtom, Host);
                        else mEntry3DA = GetElement<D3DAnnotationElement>(am.bkj(1512998686) /* 3DA */);
                    }
                }
                return mEntry3DA;
            }
            set
            {
                // A string atom is tested first and stored through AutodetectFactory. A
                // D3DAnnotationElement is stored typed. Null removes the entry.
                if (value != null && value.Atom is StringAtom) mEntry3DA = SetElement<Element>(am.bkj(1512998686) /* 3DA */, (Element.Factory)ElementFactories.AutodetectFactory, value);
                else if (value is D3DAnnotationElement) mEntry3DA = SetElement<D3DAnnotationElement>(am.bkj(1512998686) /* 3DA */, value as D3DAnnotationElement);
                else if (value != null) mEntry3DA = SetElement<Element>(am.bkj(1512998686) /* 3DA */, (Element.Factory)ElementFactories.AutodetectFactory, value);
                else mEntry3DA = SetElement<Element>(am.bkj(1512998686) /* 3DA */, (Element.Factory)null, (Element)null);
            }
        }

        public D3DViewElement Entry3DV
        {
            get
            {
                if (mEntry3DV == null) mEntry3DV = GetElement<D3DViewElement>(am.bkj(1512998656) /* 3DV */);
                return mEntry3DV;
            }
            set
            {
                mEntry3DV = SetElement<D3DViewElement>(am.bkj(1512998656) /* 3DV */, value);
            }
        }

        public string EntryMD5
        {
            get
            {
                // Read fresh on every access, so it needs no cache field.
                return GetString(am.bkj(1512998085) /* MD5 */);
            }
            set
            {
                SetString(am.bkj(1512998085) /* MD5 */, value);
            }
        }

        /// <summary>
        /// Resets only the two cached wrappers; MD5 has none.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntry3DA = null;
            mEntry3DV = null;
        }
#endregion

    }
}
