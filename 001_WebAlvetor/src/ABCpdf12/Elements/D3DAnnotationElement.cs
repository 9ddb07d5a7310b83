/*
 * Wraps the PDF dictionary of a 3D annotation and exposes its entries as typed properties that are
 * cached after the first read and checked by Validate. Each getter reads the raw atom from
 * DictAtom, resolves it through Host, picks a wrapper type from the kind of the resolved atom, and
 * stores the result in a protected field. Setters write through SetElement and replace that field
 * with what it returns. ClearCache empties every field so the next read rebuilds from the
 * dictionary. Validate visits the entries in a fixed order, calling validation.Start with each
 * entry name before checking that entry.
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

    public class D3DAnnotationElement : AnnotationElement
    {

#region Constructors

        public D3DAnnotationElement() : base()
        {
            // Every other constructor chains here, so an annotation defaults to being an indirect
            // object unless a CreationOptions value passed to the relation constructor turns that
            // off.
            Indirect = true;
        }

        public D3DAnnotationElement(Atom atom, IndirectObject host) : this()
        {
            // Assign signals failure by returning false; this turns that into an ArgumentException
            // rather than handing back a wrapper with no assigned atom.
            if (!Assign(atom, host))throw new ArgumentException(am.bkj(1512992882));
        }

        public D3DAnnotationElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))throw new ArgumentException(am.bkj(1512992830));
        }

        public D3DAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Any option other than Indirect or Direct, such as Default, keeps the true set by the
            // parameterless constructor. Indirect is settled before Create is called with the
            // relation's host.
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
            // Passes the current Indirect flag, so a clone keeps this element's direct or indirect
            // form.
            return Element.Clone<D3DAnnotationElement>(this, Indirect);
        }
#endregion

#region API

        /// <summary>
        /// Backing caches for the entry properties below; null means the entry has not been read
        /// yet or ClearCache ran since.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntry3DD = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntry3DV = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected D3DActivationElement mEntry3DA = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected RectangleElement mEntry3DB = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected D3DUnitsElement mEntry3DU = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryGEO = null;
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Adds Subtype and 3DD to the required names already collected by the base class.
            entries.AddRange(new string[] { am.bkj(1512964490) /* Subtype */, am.bkj(1512998666) /* 3DD */ });
        }

        /// <summary>
        /// The base class answers first for any entry it knows. Otherwise the entry name picks a
        /// version: for example 3DU gives PDF17Extension3 and 3DG gives PDF20. A name not listed
        /// returns the Unknown value that came from the base.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.Unknown) return version;
            if (entry == am.bkj(1512964490) /* Subtype */) return PDFVersion.PDF10;
            if (entry == am.bkj(1512998666) /* 3DD */) return PDFVersion.PDF10;
            if (entry == am.bkj(1512998656) /* 3DV */) return PDFVersion.PDF10;
            if (entry == am.bkj(1512998686) /* 3DA */) return PDFVersion.PDF10;
            if (entry == am.bkj(1512998676) /* 3DI */) return PDFVersion.PDF10;
            if (entry == am.bkj(1512998114) /* 3DB */) return PDFVersion.PDF10;
            if (entry == am.bkj(1512998136) /* 3DU */) return PDFVersion.PDF17Extension3;
            if (entry == am.bkj(1512998134) /* 3DG */) return PDFVersion.PDF20;
            return version;
        }

        public override void Validate(Validation validation)
        {
            try {
            // If Start declines this element, the method returns at once, but the finally block
            // still clears ValidationContext and calls Finish.
            if (!validation.Start(this)) return;
            base.Validate(validation);
            // Set after base.Validate has run and cleared again in finally, so the context exists
            // only while this element's own entries are checked.
            ValidationContext = validation;

            validation.Start(am.bkj(1512964490) /* Subtype */);
                // Name, C (required)
                string subtypeValue = EntrySubtype;
                // A missing Subtype is reported as a missing required entry. Any name other than
                // 3D is reported as an incorrect value.
                if (subtypeValue == null) validation.ReportMissingRequiredEntry();
                else if (subtypeValue != am.bkj(1512998092) /* 3D */) validation.ReportIncorrectEntryValue(subtypeValue);
            validation.Start(am.bkj(1512998666) /* 3DD */);
                // Type of [ 3DC ], Stream or 3DRef (required)
                Element entry3DDValue = Entry3DD;
                // 3DD is not reported here when absent. When present, the wrapper picked by the
                // Entry3DD getter validates itself.
                if (entry3DDValue != null) entry3DDValue.Validate(validation);
            validation.Start(am.bkj(1512998656) /* 3DV */);
                // Integer, Name, or String, [ Type of 3DView ], VA
                Element entry3DVValue = Entry3DV;
                if (entry3DVValue != null && entry3DVValue.Atom is NumAtom)
                {
                    int valueValue = ((NumAtom)(entry3DVValue.Atom)).Num;
                }
                // When the view entry is a name, only the three names in this test pass. A number
                // or a string is read without further checks.
                if (entry3DVValue != null && entry3DVValue.Atom is NameAtom)
                {
                    string valueValue = ((NameAtom)(entry3DVValue.Atom)).Text;
                    if (valueValue != am.bkj(1512980394) /* DV */ && valueValue != am.bkj(1512998431) /* IN */ && valueValue != am.bkj(1512994389) /* DIS */ && valueValue != null) validation.ReportIncorrectEntryValue(valueValue);
                }
                if (entry3DVValue != null && entry3DVValue.Atom is StringAtom)
                {
                    byte[] valueValue = ((StringAtom)(entry3DVValue.Atom)).Text;
                }
                // Whatever form the getter chose for 3DV, that wrapper then runs its own
                // validation.
                if (entry3DVValue != null && entry3DVValue != null) entry3DVValue.Validate(validation);
            validation.Start(am.bkj(1512998686) /* 3DA */);
                // A (optional)
                D3DActivationElement entry3DAValue = Entry3DA;
                if (entry3DAValue != null) entry3DAValue.Validate(validation);
            validation.Start(am.bkj(1512998676) /* 3DI */);
                // Boolean, A (optional)
                bool? entry3DIValue = Entry3DI;
            validation.Start(am.bkj(1512998114) /* 3DB */);
                // Rectangle, A (optional)
                RectangleElement entry3DBValue = Entry3DB;
                if (entry3DBValue != null) entry3DBValue.Validate(validation);
            validation.Start(am.bkj(1512998136) /* 3DU */);
                // 3DU, A (optional)
                D3DUnitsElement entry3DUValue = Entry3DU;
                if (entry3DUValue != null) entry3DUValue.Validate(validation);
            validation.Start(am.bkj(1512998134) /* 3DG */);
                // PieceInfo, Extensions, A (optional)
                Element entryGEOValue = EntryGEO;
                if (entryGEOValue != null) entryGEOValue.Validate(validation);
            return;
            } catch (Exception ex) {
            validation.ReportException(this, ex);
            return;
            } finally {
            ValidationContext = null;
            validation.Finish(this);
            }
        }

        public Element Entry3DD
        {
            get
            {
                if (mEntry3DD == null)
                {
                    // The raw atom may be an indirect reference, so the getter resolves it before
                    // inspecting its kind. If it resolves to null, the cache stays empty and the
                    // next read tries again.
                    Atom rawAtom = DictAtom[am.bkj(1512998666) /* 3DD */];
                    Atom resolvedAtom = Host.Resolve(rawAtom);
                    if (resolvedAtom != null)
                    {
                        // A dictionary with no S key is wrapped as D3DReferenceElement. Every
                        // other resolved atom, including a dictionary that has S, is wrapped as
                        // D3DStreamElement.
                        if (resolvedAtom is DictAtom && ((DictAtom)resolvedAtom)[am.bkj(1512997131) /* S */] == null) mEntry3DD = GetElement<D3DReferenceElement>(am.bkj(1512998666) /* 3DD */);
                        else mEntry3DD = GetElement<D3DStreamElement>(am.bkj(1512998666) /* 3DD */);
                    }
                }
                return mEntry3DD;
            }
            set
            {
                // The setter picks the typed SetElement overload from the value's runtime type.
                // Any other non-null element goes through AutodetectFactory. Null clears the entry
                // by passing a null factory and a null element.
                if (value is D3DReferenceElement) mEntry3DD = SetElement<D3DReferenceElement>(am.bkj(1512998666) /* 3DD */, value as D3DReferenceElement);
                else if (value is D3DStreamElement) mEntry3DD = SetElement<D3DStreamElement>(am.bkj(1512998666) /* 3DD */, value as D3DStreamElement);
                else if (value != null) mEntry3DD = SetElement<Element>(am.bkj(1512998666) /* 3DD */, (Element.Factory)ElementFactories.AutodetectFactory, value);
                else mEntry3DD = SetElement<Element>(am.bkj(1512998666) /* 3DD */, (Element.Factory)null, (Element)null);
            }
        }

        public Element Entry3DV
        {
            get
            {
                if (mEntry3DV == null)
                {
                    Atom rawAtom = DictAtom[am.bkj(1512998656) /* 3DV */];
                    Atom resolvedAtom = Host.Resolve(rawAtom);
                    if (resolvedAtom != null)
                    {
                        // A number, name or string is wrapped as a plain Element built from
                        // rawAtom rather than resolvedAtom. Any other resolved atom is read as a
                        // D3DViewElement.
                        if (resolvedAtom is NumAtom) mEntry3DV = new Element(rawAtom, Host);
                        else if (resolvedAtom is NameAtom) mEntry3DV = new Element(rawAtom, Host);
                        else if (resolvedAtom is StringAtom) mEntry3DV = new Element(rawAtom, Host);
                        else mEntry3DV = GetElement<D3DViewElement>(am.bkj(1512998656) /* 3DV */);
                    }
                }
                return mEntry3DV;
            }
            set
            {
                // Scalar atom kinds are tested before the D3DViewElement type test, so a value
                // whose atom is a number, name or string is always stored through
                // AutodetectFactory, whatever its wrapper type.
                if (value != null && value.Atom is NumAtom) mEntry3DV = SetElement<Element>(am.bkj(1512998656) /* 3DV */, (Element.Factory)ElementFactories.AutodetectFactory, value);
                else if (value != null && value.Atom is NameAtom) mEntry3DV = SetElement<Element>(am.bkj(1512998656) /* 3DV */, (Element.Factory)ElementFactories.AutodetectFactory, value);
                else if (value != null && value.Atom is StringAtom) mEntry3DV = SetElement<Element>(am.bkj(1512998656) /* 3DV */, (Element.Factory)ElementFactories.AutodetectFactory, value);
                else if (value is D3DViewElement) mEntry3DV = SetElement<D3DViewElement>(am.bkj(1512998656) /* 3DV */, value as D3DViewElement);
                else if (value != null) mEntry3DV = SetElement<Element>(am.bkj(1512998656) /* 3DV */, (Element.Factory)ElementFactories.AutodetectFactory, value);
                else mEntry3DV = SetElement<Element>(am.bkj(1512998656) /* 3DV */, (Element.Factory)null, (Element)null);
            }
        }

        public D3DActivationElement Entry3DA
        {
            get
            {
                if (mEntry3DA == null) mEntry3DA = GetElement<D3DActivationElement>(am.bkj(1512998686) /* 3DA */);
                return mEntry3DA;
            }
            set
            {
                mEntry3DA = SetElement<D3DActivationElement>(am.bkj(1512998686) /* 3DA */, value);
            }
        }

        public bool? Entry3DI
        {
            get
            {
                // Not cached: each get and set goes straight to the dictionary, so ClearCache has
                // nothing to reset for 3DI.
                return GetBool(am.bkj(1512998676) /* 3DI */);
            }
            set
            {
                SetBool(am.bkj(1512998676) /* 3DI */, value);
            }
        }

        public RectangleElement Entry3DB
        {
            get
            {
                if (mEntry3DB == null) mEntry3DB = GetElement<RectangleElement>(am.bkj(1512998114) /* 3DB */);
                return mEntry3DB;
            }
            set
            {
                mEntry3DB = SetElement<RectangleElement>(am.bkj(1512998114) /* 3DB */, value);
            }
        }

        public D3DUnitsElement Entry3DU
        {
            get
            {
                if (mEntry3DU == null) mEntry3DU = GetElement<D3DUnitsElement>(am.bkj(1512998136) /* 3DU */);
                return mEntry3DU;
            }
            set
            {
                mEntry3DU = SetElement<D3DUnitsElement>(am.bkj(1512998136) /* 3DU */, value);
            }
        }

        public Element EntryGEO
        {
            get
            {
                if (mEntryGEO == null) mEntryGEO = GetElement<Element>(am.bkj(1512998134) /* 3DG */);
                return mEntryGEO;
            }
            set
            {
                mEntryGEO = SetElement<Element>(am.bkj(1512998134) /* 3DG */, value);
            }
        }

        /// <summary>
        /// Call this after the underlying dictionary changes by some route other than these
        /// setters. Otherwise the getters keep returning wrappers built from the old atoms.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // Each of the six cached entry wrappers is dropped, so every getter re-reads and
            // re-resolves its atom on next use.
            mEntry3DD = null;
            mEntry3DV = null;
            mEntry3DA = null;
            mEntry3DB = null;
            mEntry3DU = null;
            mEntryGEO = null;
        }
#endregion

    }
}
