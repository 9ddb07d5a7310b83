/*
 * Wraps a dictionary of nine entries, six real and three string, each exposed as a nullable
 * property that reads and writes the dictionary directly with no caching. GetEntryVersion maps all
 * nine names to PDF17Extension3 when the base has no answer, and Validate only visits each entry
 * in order.
 */
using System;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using XFont = WebAlvetor.ABCpdf12.Objects.XFont;
using WebAlvetor.ABCpdf12.Operations;
using WebAlvetor.ABCpdf12.Colors;

namespace WebAlvetor.ABCpdf12.Elements
{
public class D3DUnitsElement : Element
{
 // Constructor
public D3DUnitsElement() { }

 // Constructors
public D3DUnitsElement(Atom atom, IndirectObject host) : this()
{
    if (!Assign(atom, host)) throw new ArgumentException(XSTR.S("bad cast"));
}
public D3DUnitsElement(IndirectObject obj) : this()
{
    if (!Assign(obj)) throw new ArgumentException(XSTR.S("bad cast"));
}
/// <summary>
/// Only the relation's host is used; Create builds the new object there.
/// </summary>
public D3DUnitsElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
{
    if (options == CreationOptions.Indirect) Indirect = true;
    if (options == CreationOptions.Direct) Indirect = false;
    Create(relation.Host);
}

 // Assignment
public override bool Assign(Atom atom, IndirectObject host)
{
    // Assignment succeeds only for a dictionary atom; the constructors turn a rejection into
    // ArgumentException.
    return base.Assign(atom, host) && !(Atom is DictAtom == false);
}
public override object Clone()
{
    return Clone<D3DUnitsElement>(this, Indirect);
}
public override PDFVersion GetEntryVersion(string entry)
{
    PDFVersion version = base.GetEntryVersion(entry);
    // The base answer wins if it is not None.
    if (version != PDFVersion.None) return version;
    // For example, TU with a base answer of None returns PDF17Extension3, while a name outside the
    // nine keeps None.
    switch (entry)
    {
        case var _ when (entry == XSTR.S(EntryNameStrings.Name_TSm)):
        case var _ when (entry == XSTR.S(EntryNameStrings.Name_TSn)):
        case var _ when (entry == XSTR.S(EntryNameStrings.Name_TU)):
        case var _ when (entry == XSTR.S(EntryNameStrings.Name_USm)):
        case var _ when (entry == XSTR.S(EntryNameStrings.Name_USn)):
        case var _ when (entry == XSTR.S(EntryNameStrings.Name_UU)):
        case var _ when (entry == XSTR.S(EntryNameStrings.Name_DSm)):
        case var _ when (entry == XSTR.S(EntryNameStrings.Name_DSn)):
        case var _ when (entry == XSTR.S(EntryNameStrings.Name_DU)):
        {
            version = PDFVersion.PDF17Extension3;
            break;
        }
    }
    return version;
}

 // Validation
public override void Validate(Validation validation)
{
    try {
        if (!validation.Start(this)) return;
        base.Validate(validation);
        ValidationContext = validation;
        // Each entry is started and then read, but its value is not checked, so the pass only
        // records which entry is current. An exception raised while reading is caught below and
        // reported through ReportException rather than thrown to the caller.
        validation.Start(XSTR.S(EntryNameStrings.Name_TSm));
        var entryTSm = EntryTSm;
        validation.Start(XSTR.S(EntryNameStrings.Name_TSn));
        var entryTSn = EntryTSn;
        validation.Start(XSTR.S(EntryNameStrings.Name_TU));
        var entryTU = EntryTU;
        validation.Start(XSTR.S(EntryNameStrings.Name_USm));
        var entryUSm = EntryUSm;
        validation.Start(XSTR.S(EntryNameStrings.Name_USn));
        var entryUSn = EntryUSn;
        validation.Start(XSTR.S(EntryNameStrings.Name_UU));
        var entryUU = EntryUU;
        validation.Start(XSTR.S(EntryNameStrings.Name_DSm));
        var entryDSm = EntryDSm;
        validation.Start(XSTR.S(EntryNameStrings.Name_DSn));
        var entryDSn = EntryDSn;
        validation.Start(XSTR.S(EntryNameStrings.Name_DU));
        var entryDU = EntryDU;
        }
    catch (Exception e) { validation.ReportException(this, e); }
    finally {
        //*** reset validation context
        ValidationContext = null;
        // Finish runs on every path, including the early return when Start declines the element.
        validation.Finish(this);
    }
}

 // Entries
public double? EntryTSm
{
    get
    {
        // Reals are exposed as double? and passed to SetReal as given, null included.
        return GetReal(XSTR.S(EntryNameStrings.Name_TSm));
    }
    set
    {
        SetReal(XSTR.S(EntryNameStrings.Name_TSm), value);
    }
}
public double? EntryTSn
{
    get
    {
        return GetReal(XSTR.S(EntryNameStrings.Name_TSn));
    }
    set
    {
        SetReal(XSTR.S(EntryNameStrings.Name_TSn), value);
    }
}
public string EntryTU
{
    get
    {
        // The three string entries use GetString and SetString in the same pattern, again with no
        // caching.
        return GetString(XSTR.S(EntryNameStrings.Name_TU));
    }
    set
    {
        SetString(XSTR.S(EntryNameStrings.Name_TU), value);
    }
}
public double? EntryUSm
{
    get
    {
        return GetReal(XSTR.S(EntryNameStrings.Name_USm));
    }
    set
    {
        SetReal(XSTR.S(EntryNameStrings.Name_USm), value);
    }
}
public double? EntryUSn
{
    get
    {
        return GetReal(XSTR.S(EntryNameStrings.Name_USn));
    }
    set
    {
        SetReal(XSTR.S(EntryNameStrings.Name_USn), value);
    }
}
public string EntryUU
{
    get
    {
        return GetString(XSTR.S(EntryNameStrings.Name_UU));
    }
    set
    {
        SetString(XSTR.S(EntryNameStrings.Name_UU), value);
    }
}
public double? EntryDSm
{
    get
    {
        return GetReal(XSTR.S(EntryNameStrings.Name_DSm));
    }
    set
    {
        SetReal(XSTR.S(EntryNameStrings.Name_DSm), value);
    }
}
public double? EntryDSn
{
    get
    {
        return GetReal(XSTR.S(EntryNameStrings.Name_DSn));
    }
    set
    {
        SetReal(XSTR.S(EntryNameStrings.Name_DSn), value);
    }
}
public string EntryDU
{
    get
    {
        return GetString(XSTR.S(EntryNameStrings.Name_DU));
    }
    set
    {
        SetString(XSTR.S(EntryNameStrings.Name_DU), value);
    }
}
public override void ClearCache()
{
    // With no cached fields of its own, only the base cache needs clearing.
    base.ClearCache();
}
}
}
