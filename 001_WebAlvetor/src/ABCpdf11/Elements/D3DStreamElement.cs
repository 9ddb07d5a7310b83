/*
 * Wraps a stream object as a 3D artwork element and exposes its dictionary entries through typed
 * properties. Each entry getter reads the dictionary on first access and caches the wrapped
 * element in a protected field. Each setter writes through SetElement or SetArrayElement and
 * caches what comes back. ClearCache drops every cached field, so later reads go back to the
 * dictionary. Validate visits the entries in a fixed order and calls Start before each key, so any
 * report is tied to that key. GetEntryVersion maps each key to a PDFVersion.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// A stream-backed element: Assign succeeds only when the underlying object is a StreamObject,
    /// and new instances are indirect unless the creation options say Direct.
    /// </summary>
    public class D3DStreamElement : Element
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected ArrayElement<D3DViewElement> mEntryVA;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected Element mEntryDV;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected NameTreeNodeElement<Element> mEntryResources;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected StreamElement mEntryOnInstantiate;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected D3DAnimationStyleElement mEntryAN;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected ColorSpaceElement mEntryColorSpace;

        /// <summary>
        /// Elements of this type default to indirect; the relation constructor can still switch
        /// them to direct.
        /// </summary>
        public D3DStreamElement() 
        {
            Indirect = true;
        }
        /// <summary>
        /// Throws ArgumentException when the atom is not a stream object in host, because the
        /// Assign override rejects anything other than a StreamObject.
        /// </summary>
        public D3DStreamElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
        }
        public D3DStreamElement(IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
        }
        /// <summary>
        /// Default keeps Indirect at true from the parameterless constructor; only Indirect and
        /// Direct change it. The relation supplies the host whose Soup will own the new stream.
        /// </summary>
        public D3DStreamElement(Element relation, CreationOptions options = CreationOptions.Default) : this() 
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        /// <summary>
        /// Builds an empty StreamObject in the host's Soup and binds this element to it.
        /// </summary>
        protected override void Create(IndirectObject host) { Assign(new StreamObject(host.Soup)); }
        public override bool Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && Object is StreamObject; }
        public override object Clone() { return Element.Clone(this, Indirect); }
        /// <summary>
        /// Adds the keys read by EntrySubtype and EntryColorSpace to whatever the base class
        /// already requires.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries) { base.GetRequiredEntries(entries); entries.AddRange(new string[]{am.bkj(1512964490), am.bkj(1512977562)}); }
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion ret = base.GetEntryVersion(entry);
            // The base class answer wins: a non-zero result ends the lookup before the stream or
            // this class's own table is consulted.
            if (ret != 0) return ret;
            StreamElement stream = StreamElement;
            // Keys that belong to the stream dictionary itself are answered by the stream element
            // before this class's table is checked.
            if (stream != null) { ret = stream.GetEntryVersion(entry); if (ret != default) return ret; }
            // Only the key behind EntryAN maps to PDF17; every other key listed here maps to
            // PDF10. A key found in none of the three sources returns the default value.
            if (entry == am.bkj(1512978064)) { ret = PDFVersion.PDF10; }
            else if (entry == am.bkj(1512964490)) { ret = PDFVersion.PDF10; }
            else if (entry == am.bkj(1512998223)) { ret = PDFVersion.PDF10; }
            else if (entry == am.bkj(1512998212)) { ret = PDFVersion.PDF10; }
            else if (entry == am.bkj(1512976504)) { ret = PDFVersion.PDF10; }
            else if (entry == am.bkj(1512998186)) { ret = PDFVersion.PDF10; }
            else if (entry == am.bkj(1512998237)) { ret = PDFVersion.PDF17; }
            else if (entry == am.bkj(1512977562)) { ret = PDFVersion.PDF10; }
            return ret;
        }
        /// <summary>
        /// If Start returns false, the whole element is skipped. ValidationContext is set so that
        /// nested checks, such as the indirect-object test below, report against this run. If an
        /// entry throws, the exception goes to ReportException instead of propagating, and the
        /// finally block still clears the context and calls Finish.
        /// </summary>
        public override void Validate(Validation validation) { try { if (!validation.Start(this)) return; base.Validate(validation); ValidationContext = validation;

            StreamElement stream = StreamElement;
            if (stream != null) stream.Validate(validation);
            // A missing stream is reported, but the remaining entries are still checked.
            if (stream == null) validation.ReportMissingRequiredEntry();
            validation.Start(am.bkj(1512978064));
            string type = EntryType;
            // The type entry is optional: null passes, and any value other than the one accepted
            // name is reported.
            if (type != am.bkj(1512998092) && type != null) validation.ReportIncorrectEntryValue(type);
            validation.Start(am.bkj(1512964490));
            string subType = EntrySubtype;
            // The subtype is required, and a present value must be one of two accepted names.
            if (subType == null) validation.ReportMissingRequiredEntry();
            if (subType != am.bkj(1512998206) && subType != am.bkj(1512998196) && subType != null) validation.ReportIncorrectEntryValue(subType);
            validation.Start(am.bkj(1512998223));
            ArrayElement<D3DViewElement> va = EntryVA;
            if (va != null)
            {
                int n = va.Count;
                // The array's ValidationContext points at this run only while its views are being
                // validated. It is reset to null in finally even if a view throws, and null slots
                // are skipped.
                try { mEntryVA.ValidationContext = ValidationContext;
                    for (int i = 0; i < n; i++)
                    {
                        D3DViewElement view = va[i];
                        if (view != null) view.Validate(validation);
                    }
                } finally { mEntryVA.ValidationContext = null; }
            }
            validation.Start(am.bkj(1512998212));
            Element digitalValue = EntryDV;
            // The default view may be a number, a name, a string or a view dictionary; only the
            // name form is checked, against three accepted values.
            if (digitalValue != null && digitalValue.Atom is NumAtom) { var _v = ((NumAtom)digitalValue.Atom).Num; }
            if (digitalValue != null && digitalValue.Atom is NameAtom) { var _v = ((NameAtom)digitalValue.Atom).Text;
                if (_v != am.bkj(1512980394) && _v != am.bkj(1512998431) && _v != am.bkj(1512994389) && _v != null) validation.ReportIncorrectEntryValue(_v);
            }
            if (digitalValue != null && digitalValue.Atom is StringAtom) { var _v = ((StringAtom)digitalValue.Atom).Text; }
            // Whatever form the default view takes, the element itself is then validated.
            if (digitalValue != null && digitalValue != null) digitalValue.Validate(validation);
            validation.Start(am.bkj(1512976504));
            NameTreeNodeElement<Element> resources = EntryResources;
            if (resources != null) resources.Validate(validation);
            validation.Start(am.bkj(1512998186));
            StreamElement onInstantiate = EntryOnInstantiate;
            if (onInstantiate != null) {
                // This stream must be an indirect object: when it has no Ref, that is reported,
                // and the stream is validated either way.
                if (onInstantiate.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                onInstantiate.Validate(validation);
            }
            validation.Start(am.bkj(1512998237));
            D3DAnimationStyleElement an = EntryAN;
            if (an != null) an.Validate(validation);
            validation.Start(am.bkj(1512977562));
            ColorSpaceElement colorSpace = EntryColorSpace;
            if (colorSpace != null) colorSpace.Validate(validation);
        } catch (Exception ex) { validation.ReportException(this, ex); } finally { ValidationContext = null; validation.Finish(this); } }

        #region Entries
        /// <summary>The stream dictionary of the 3D artwork stream</summary>
        public StreamElement StreamElement { get { return GetStreamElement(); } }

        /// <summary>The object identifier of this content stream</summary>
        public string EntryType { get { return GetName(am.bkj(1512978064)); } set { SetName(am.bkj(1512978064), value); } }

        public string EntrySubtype { get { return GetName(am.bkj(1512964490)); } set { SetName(am.bkj(1512964490), value); } }

        /// <summary>An array of views. Each entry in the array is a dictionary
        /// specifying a 3D view.</summary>
        public ArrayElement<D3DViewElement> EntryVA { get { if (mEntryVA == null) mEntryVA = GetArrayElement<D3DViewElement>(am.bkj(1512998223), false, false, false, null); return mEntryVA; } set { mEntryVA = SetArrayElement<D3DViewElement>(am.bkj(1512998223), false, false, false, null, value); } }
        
        /// <summary>The default view, given as a number, a name, a string
        /// or a 3D view dictionary</summary>
        public Element EntryDV
        {
            // The raw atom is resolved through Host, so an indirect reference is judged by its
            // target. Numbers, names and strings become a plain Element around the unresolved
            // atom, and any other resolved value is read as a D3DViewElement. When the key is
            // absent, nothing is cached and the next read looks again.
            get
            {
                if (mEntryDV == null) {
                    Atom atom = DictAtom[am.bkj(1512998212)];
                    Atom resolved = Host.Resolve(atom);
                    if (resolved != null)
                    {
                        if (resolved is NumAtom) { mEntryDV = new Element(atom, Host); }
                        else if (resolved is NameAtom) { mEntryDV = new Element(atom, Host); }
                        else if (resolved is StringAtom) { mEntryDV = new Element(atom, Host); }
                        else { mEntryDV = GetElement<D3DViewElement>(am.bkj(1512998212), false, null); }
                    }
                }
                return mEntryDV;
            }
            set
            {
                // Numbers, names, strings and other untyped elements are stored through the
                // autodetect factory, a D3DViewElement is stored as its own type, and null removes
                // the entry. The atom checks run first, so a value's atom decides the path before
                // its class does.
                if (value != null && value.Atom is NumAtom) { mEntryDV = SetElement<Element>(am.bkj(1512998212), false, ElementFactories.AutodetectFactory, value); }
                else if (value != null && value.Atom is NameAtom) { mEntryDV = SetElement<Element>(am.bkj(1512998212), false, ElementFactories.AutodetectFactory, value); }
                else if (value != null && value.Atom is StringAtom) { mEntryDV = SetElement<Element>(am.bkj(1512998212), false, ElementFactories.AutodetectFactory, value); }
                else if (value is D3DViewElement) { mEntryDV = SetElement<D3DViewElement>(am.bkj(1512998212), false, null, value as D3DViewElement); }
                else if (value != null) { mEntryDV = SetElement<Element>(am.bkj(1512998212), false, ElementFactories.AutodetectFactory, value); }
                else { mEntryDV = SetElement<Element>(am.bkj(1512998212), false, null, (Element)null); }
            }
        }

        /// <summary>A name tree of resources used by the 3D artwork</summary>
        public NameTreeNodeElement<Element> EntryResources
        {
            // Once loaded, the tree's ElementFactory is set to null before the tree is cached;
            // this step is skipped when the entry is absent.
            get { if (mEntryResources == null) { mEntryResources = GetElement<NameTreeNodeElement<Element>>(am.bkj(1512976504), false, null); if (mEntryResources != null) mEntryResources.ElementFactory = null; } return mEntryResources; }
            set { mEntryResources = SetElement<NameTreeNodeElement<Element>>(am.bkj(1512976504), false, null, value); }
        }

        /// <summary>An indirect stream used when the 3D artwork
        /// is instantiated</summary>
        public StreamElement EntryOnInstantiate { get { if (mEntryOnInstantiate == null) mEntryOnInstantiate = GetElement<StreamElement>(am.bkj(1512998186), true, null); return mEntryOnInstantiate; } set { mEntryOnInstantiate = SetElement<StreamElement>(am.bkj(1512998186), true, null, value); } }
        /// <summary>A dictionary containing animation style properties</summary>
        public D3DAnimationStyleElement EntryAN { get { if (mEntryAN == null) mEntryAN = GetElement<D3DAnimationStyleElement>(am.bkj(1512998237), false, null); return mEntryAN; } set { mEntryAN = SetElement<D3DAnimationStyleElement>(am.bkj(1512998237), false, null, value); } }
        /// <summary>A color space in which any color conversions are performed</summary>
        public ColorSpaceElement EntryColorSpace { get { if (mEntryColorSpace == null) mEntryColorSpace = GetElement<ColorSpaceElement>(am.bkj(1512977562), false, ElementFactories.ColorSpaceFactory); return mEntryColorSpace; } set { mEntryColorSpace = SetElement<ColorSpaceElement>(am.bkj(1512977562), false, ElementFactories.ColorSpaceFactory, value); } }
        #endregion
        /// <summary>
        /// Call this when the underlying dictionary changes behind this element; otherwise the
        /// getters keep returning previously cached entry elements.
        /// </summary>
        public override void ClearCache() { base.ClearCache(); mEntryVA = null; mEntryDV = null; mEntryResources = null; mEntryOnInstantiate = null; mEntryAN = null; mEntryColorSpace = null; }
    }
}
