/*
 * Wraps a PDF 3D stream: a stream object whose dictionary carries Type, Subtype, VA, DV,
 * Resources, OnInstantiate, AN and ColorSpace entries, exposed as typed properties. Most entry
 * getters read the dictionary lazily and cache the resulting element in a protected field. Setters
 * write the dictionary and refresh that field, and ClearCache drops every cached field. Validate
 * checks the stream first and then each entry in turn. It calls validation.Start before each entry
 * so reports land under that entry's name, and hands nested checks to each child element's own
 * Validate. GetEntryVersion asks the base and the stream before its own table.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using XFont = WebAlvetor.ABCpdf12.Objects.XFont;
using WebAlvetor.ABCpdf12.Operations;
using WebAlvetor.ABCpdf12.Colors;

namespace WebAlvetor.ABCpdf12.Elements
{
public class D3DStreamElement : Element
{
 [DebuggerBrowsable(DebuggerBrowsableState.Never)]
 protected ArrayElement<D3DViewElement> mEntryVA;
 [DebuggerBrowsable(DebuggerBrowsableState.Never)]
 protected Element mEntryDV;
 [DebuggerBrowsable(DebuggerBrowsableState.Never)]
 protected NameTreeNodeElement<Element> mEntryResources;
 [DebuggerBrowsable(DebuggerBrowsableState.Never)]
 protected StreamElement mEntryOnInstantiate;
 [DebuggerBrowsable(DebuggerBrowsableState.Never)]
 protected D3DAnimationStyleElement mEntryAN;
 [DebuggerBrowsable(DebuggerBrowsableState.Never)]
 protected ColorSpaceElement mEntryColorSpace;

 // Constructor
public D3DStreamElement() { Indirect = true; }

 // Constructors
public D3DStreamElement(Atom atom, IndirectObject host) : this()
{
    // Adopts an existing atom; the constructor throws ArgumentException when Assign rejects it,
    // for example when the underlying object is not a stream.
    if (!Assign(atom, host)) throw new ArgumentException(XSTR.S("bad cast"));
}
public D3DStreamElement(IndirectObject obj) : this()
{
    if (!Assign(obj)) throw new ArgumentException(XSTR.S("bad cast"));
}
public D3DStreamElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
{
    if (options == CreationOptions.Indirect) Indirect = true;
    if (options == CreationOptions.Direct) Indirect = false;
    // Only the relation's host is used; Create makes a new stream object in that host's Soup.
    Create(relation.Host);
}
protected override void Create(IndirectObject host)
{
    Assign(new StreamObject(host.Soup));
}

 // Assignment
public override bool Assign(Atom atom, IndirectObject host)
{
    // Assignment succeeds only when the base accepts the atom and the underlying object is a
    // StreamObject.
    return base.Assign(atom, host) && !(Object is StreamObject == false);
}
public override object Clone()
{
    return Clone<D3DStreamElement>(this, Indirect);
}
internal override void GetRequiredEntries(List<string> entries)
{
    base.GetRequiredEntries(entries);
    // Subtype and ColorSpace are added to whatever the base requires, so callers checking required
    // entries see both.
    entries.AddRange(new string[] { XSTR.S(EntryNameStrings.Name_Subtype), XSTR.S(EntryNameStrings.Name_ColorSpace) });
}
public override PDFVersion GetEntryVersion(string entry)
{
    PDFVersion version = base.GetEntryVersion(entry);
    // A known, non-PDF10 answer from the base or stream entries wins, so the switch below only settles
    // names they leave at PDF10 or None.
    if (version != PDFVersion.PDF10 && version != PDFVersion.None) return version;
    // Stream-level entries are asked second; as with the base, only an answer other than PDF10 or
    // None ends the lookup early.
    StreamElement streamElement = StreamElement;
    if (streamElement != null)
    {
        version = streamElement.GetEntryVersion(entry);
        if (version != PDFVersion.PDF10 && version != PDFVersion.None) return version;
    }
    switch (entry)
    {
        case var _ when (entry == XSTR.S(EntryNameStrings.Name_VA)):
        case var _ when (entry == XSTR.S(EntryNameStrings.Name_DV)):
        case var _ when (entry == XSTR.S(EntryNameStrings.Name_Type)):
        case var _ when (entry == XSTR.S(EntryNameStrings.Name_Resources)):
        case var _ when (entry == XSTR.S(EntryNameStrings.Name_OnInstantiate)):
        case var _ when (entry == XSTR.S(EntryNameStrings.Name_ColorSpace)):
        {
            version = PDFVersion.PDF10;
            break;
        }
        // AN is the only entry here that needs PDF17; for example, if the base and the stream both
        // return None for AN, the method returns PDF17.
        case var _ when (entry == XSTR.S(EntryNameStrings.Name_AN)):
        {
            version = PDFVersion.PDF17;
            break;
        }
        case var _ when (entry == XSTR.S(EntryNameStrings.Name_Subtype)):
        {
            version = PDFVersion.PDF10;
            break;
        }
    }
    // Names outside the table keep the last value from the base or the stream, which at this point
    // is PDF10 or None.
    return version;
}

 // Validation
public override void Validate(Validation validation)
{
    try {
        // Returning here still runs the finally block, so Finish is called and the context is
        // cleared even when Start declines the element.
        if (!validation.Start(this)) return;
        base.Validate(validation);
        ValidationContext = validation;
        int i, n;
        Element storage;

        //*** stream
        var entryStream = StreamElement;
        if (entryStream != null) entryStream.Validate(validation);
        // A missing stream is reported against the element itself, before any entry name has been
        // started.
        if (entryStream == null) validation.ReportMissingRequiredEntry();

        //*** /Type
        validation.Start(XSTR.S(EntryNameStrings.Name_Type));
        var entryType = EntryType;
        switch (entryType)
        {
            case "3D":
            // A missing /Type is allowed; only a present value other than 3D is reported.
            case var _ when (entryType == null):
            {
                break;
            }
            default: validation.ReportIncorrectEntryValue(entryType); break;
        }

        //*** /Subtype
        validation.Start(XSTR.S(EntryNameStrings.Name_Subtype));
        var entrySubtype = EntrySubtype;
        // A missing Subtype is reported once here; the null case in the switch below then stays
        // silent, so it is not also flagged as an incorrect value.
        if (entrySubtype == null) validation.ReportMissingRequiredEntry();
        switch (entrySubtype)
        {
            // U3D and PRC pass only when the literal also equals the matching name-table string;
            // any other present value is reported as incorrect.
            case "U3D" when (entrySubtype == XSTR.S(EntryNameStrings.Name_U3D)):
            case "PRC" when (entrySubtype == XSTR.S(EntryNameStrings.Name_PRC)):
            case var _ when (entrySubtype == null):
            {
                break;
            }
            default: validation.ReportIncorrectEntryValue(entrySubtype); break;
        }

        //*** /VA
        validation.Start(XSTR.S(EntryNameStrings.Name_VA));
        var entryVA = EntryVA;
        if (entryVA != null)
        {
            n = entryVA.Count;
            try
            {
                // The context is set on the cached field, which the EntryVA getter has just
                // filled, and it is cleared in finally even if a view's validation throws.
                mEntryVA.ValidationContext = ValidationContext;
                for (i = 0; i < n; ++i)
                {
                    var _v0 = entryVA[i];
                    if (_v0 != null) _v0.Validate(validation);
                }
            }
            finally { mEntryVA.ValidationContext = null; }
        }

        //*** /DV
        validation.Start(XSTR.S(EntryNameStrings.Name_DV));
        var entryDV = EntryDV;
        if (entryDV != null && !(entryDV.Atom is NumAtom == false)) { var _v1 = (entryDV.Atom as NumAtom).Num; }
        // DV may be a number, a name, a string or a view dictionary; only the name form has its
        // value checked, against 3DA, 3DI and 3DB.
        if (entryDV != null && !(entryDV.Atom is NameAtom == false)) 
        {
            storage = entryDV;
            var _v2 = (storage.Atom as NameAtom).Text;
            switch (_v2)
            {
                case "3DA" when (_v2 == XSTR.S(EntryNameStrings.Name_3DA)):
                case "3DI" when (_v2 == XSTR.S(EntryNameStrings.Name_3DI)):
                case "3DB" when (_v2 == XSTR.S(EntryNameStrings.Name_3DB)):
                case var _ when (_v2 == null):
                {
                    break;
                }
                default: validation.ReportIncorrectEntryValue(_v2); break;
            }
        }
        if (entryDV != null && !(entryDV.Atom is StringAtom == false)) { var _v3 = (entryDV.Atom as StringAtom).Text; }
        // Whatever form DV takes, the element's own Validate then runs on it.
        if (entryDV != null) entryDV.Validate(validation);

        //*** /Resources
        validation.Start(XSTR.S(EntryNameStrings.Name_Resources));
        var entryResources = EntryResources;
        if (entryResources != null) entryResources.Validate(validation);

        //*** /OnInstantiate
        validation.Start(XSTR.S(EntryNameStrings.Name_OnInstantiate));
        var entryOnInstantiate = EntryOnInstantiate;
        if (entryOnInstantiate != null)
        {
            // An OnInstantiate stream without a Ref is reported as not indirect, but its contents
            // are still validated.
            if (entryOnInstantiate.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
            entryOnInstantiate.Validate(validation);
        }

        //*** /AN
        validation.Start(XSTR.S(EntryNameStrings.Name_AN));
        var entryAN = EntryAN;
        if (entryAN != null) entryAN.Validate(validation);

        //*** /ColorSpace
        validation.Start(XSTR.S(EntryNameStrings.Name_ColorSpace));
        var entryColorSpace = EntryColorSpace;
        if (entryColorSpace != null) entryColorSpace.Validate(validation);
        }
    catch (Exception e) { validation.ReportException(this, e); }
    finally {
        //*** reset validation context
        ValidationContext = null;
        validation.Finish(this);
    }
}

 // Entries
public StreamElement StreamElement
{
    get
    {
        return GetStreamElement();
    }
}
public string EntryType
{
    get
    {
        // Type and Subtype are read straight from the dictionary on every call and are not cached.
        return GetName(XSTR.S(EntryNameStrings.Name_Type));
    }
    set
    {
        SetName(XSTR.S(EntryNameStrings.Name_Type), value);
    }
}
public string EntrySubtype
{
    get
    {
        return GetName(XSTR.S(EntryNameStrings.Name_Subtype));
    }
    set
    {
        SetName(XSTR.S(EntryNameStrings.Name_Subtype), value);
    }
}
public ArrayElement<D3DViewElement> EntryVA
{
    get
    {
        // The array is cached only once it is found; while VA is absent, the dictionary is read
        // again on each access.
        if (mEntryVA == null) mEntryVA = GetArrayElement<D3DViewElement>(XSTR.S(EntryNameStrings.Name_VA), false, false, false, null);
        return mEntryVA;
    }
    set
    {
        mEntryVA = SetArrayElement<D3DViewElement>(XSTR.S(EntryNameStrings.Name_VA), false, false, false, null, value);
    }
}
public Element EntryDV
{
    get
    {
        if (mEntryDV == null)
        {
            var _v4 = DictAtom[XSTR.S(EntryNameStrings.Name_DV)];
            // The raw entry is resolved only to test its kind. Number, name and string forms are
            // wrapped around the unresolved atom, while any other value is read as a
            // D3DViewElement.
            var _v5 = Host.Resolve(_v4);
            if (_v5 != null)
            {
                if ((object) _v5 is NumAtom) mEntryDV = new Element(_v4, Host);
                else if ((object) _v5 is NameAtom) mEntryDV = new Element(_v4, Host);
                else if ((object) _v5 is StringAtom) mEntryDV = new Element(_v4, Host);
                else mEntryDV = GetElement<D3DViewElement>(XSTR.S(EntryNameStrings.Name_DV), false, null);
            }
        }
        return mEntryDV;
    }
    set
    {
        // Number, name and string values go through the autodetect factory, and a D3DViewElement
        // is stored under its own type. Any other element falls back to autodetect, and null is
        // passed on with no factory.
        if (value != null && value.Atom is NumAtom) mEntryDV = SetElement<Element>(XSTR.S(EntryNameStrings.Name_DV), false, ElementFactories.AutodetectFactory, value);
        else if (value != null && value.Atom is NameAtom) mEntryDV = SetElement<Element>(XSTR.S(EntryNameStrings.Name_DV), false, ElementFactories.AutodetectFactory, value);
        else if (value != null && value.Atom is StringAtom) mEntryDV = SetElement<Element>(XSTR.S(EntryNameStrings.Name_DV), false, ElementFactories.AutodetectFactory, value);
        else if (!(value is D3DViewElement == false)) mEntryDV = SetElement<D3DViewElement>(XSTR.S(EntryNameStrings.Name_DV), false, null, value as D3DViewElement);
        else if (value != null) mEntryDV = SetElement<Element>(XSTR.S(EntryNameStrings.Name_DV), false, ElementFactories.AutodetectFactory, value);
        else mEntryDV = SetElement<Element>(XSTR.S(EntryNameStrings.Name_DV), false, null, null as Element);
    }
}
public NameTreeNodeElement<Element> EntryResources
{
    get
    {
        if (mEntryResources == null)
        {
            mEntryResources = GetElement<NameTreeNodeElement<Element>>(XSTR.S(EntryNameStrings.Name_Resources), false, null);
            // The factory on the resources tree is set to null right after it is fetched, before
            // the element is cached.
            if (mEntryResources != null) mEntryResources.ElementFactory = null;
        }
        return mEntryResources;
    }
    set
    {
        mEntryResources = SetElement<NameTreeNodeElement<Element>>(XSTR.S(EntryNameStrings.Name_Resources), false, null, value);
    }
}
public StreamElement EntryOnInstantiate
{
    get
    {
        // OnInstantiate is the only entry here fetched and set with the second argument true,
        // which Validate pairs with its check that the stream has a Ref.
        if (mEntryOnInstantiate == null) mEntryOnInstantiate = GetElement<StreamElement>(XSTR.S(EntryNameStrings.Name_OnInstantiate), true, null);
        return mEntryOnInstantiate;
    }
    set
    {
        mEntryOnInstantiate = SetElement<StreamElement>(XSTR.S(EntryNameStrings.Name_OnInstantiate), true, null, value);
    }
}
public D3DAnimationStyleElement EntryAN
{
    get
    {
        if (mEntryAN == null) mEntryAN = GetElement<D3DAnimationStyleElement>(XSTR.S(EntryNameStrings.Name_AN), false, null);
        return mEntryAN;
    }
    set
    {
        mEntryAN = SetElement<D3DAnimationStyleElement>(XSTR.S(EntryNameStrings.Name_AN), false, null, value);
    }
}
public ColorSpaceElement EntryColorSpace
{
    get
    {
        // ColorSpaceFactory is used in both the getter and the setter, so reading and writing
        // build the element the same way.
        if (mEntryColorSpace == null) mEntryColorSpace = GetElement<ColorSpaceElement>(XSTR.S(EntryNameStrings.Name_ColorSpace), false, ElementFactories.ColorSpaceFactory);
        return mEntryColorSpace;
    }
    set
    {
        mEntryColorSpace = SetElement<ColorSpaceElement>(XSTR.S(EntryNameStrings.Name_ColorSpace), false, ElementFactories.ColorSpaceFactory, value);
    }
}
public override void ClearCache()
{
    base.ClearCache();
    // Clearing every cached field makes each getter read the dictionary again on its next access;
    // otherwise the getters would keep returning the elements cached earlier.
    mEntryVA = null;
    mEntryDV = null;
    mEntryResources = null;
    mEntryOnInstantiate = null;
    mEntryAN = null;
    mEntryColorSpace = null;
}
}
}
