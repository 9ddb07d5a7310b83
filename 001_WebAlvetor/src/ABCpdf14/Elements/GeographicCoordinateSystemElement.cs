/*
 * Wraps a geographic coordinate system dictionary whose Type must be GEOGCS, with an optional EPSG
 * number and WKT string. Assign accepts only dictionary atoms. Every entry is read straight from
 * the dictionary with no caching. Validate reports a missing or wrong Type and only reads EPSG and
 * WKT.
 */
using WebAlvetor.ABCpdf14.Atoms;
using System;
using System.Collections.Generic;
namespace WebAlvetor.ABCpdf14.Elements
{
public class GeographicCoordinateSystemElement : Element
{
    #region Constructors
    public GeographicCoordinateSystemElement() : base()
    {
    }
    public GeographicCoordinateSystemElement(Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host) : this()
    {
        if (!Assign(atom, host))
            throw new ArgumentException(am._("All_AssignInvalidDescription"));
    }
    public GeographicCoordinateSystemElement(WebAlvetor.ABCpdf14.Objects.IndirectObject obj) : this()
    {
        if (!Assign(obj))
            throw new ArgumentException(am._("All_AssignInvalidDescription"));
    }
    public GeographicCoordinateSystemElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
    {
        // CreationOptions.Default keeps whatever Indirect value the base constructor set.
        if (options == CreationOptions.Indirect)
            Indirect = true;
        if (options == CreationOptions.Direct)
            Indirect = false;
        Create(relation.Host);
    }
    #endregion

    #region Framework
    public override bool Assign(Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host)
    {
        // This fails for a non-dictionary atom even if the base assignment succeeded, and the
        // constructors turn false into an ArgumentException.
        return base.Assign(atom, host) && Atom is DictAtom;
    }
    public override object Clone()
    {
        return Element.Clone<GeographicCoordinateSystemElement>(this, Indirect);
    }
    internal override void GetRequiredEntries(List<string> entries)
    {
        base.GetRequiredEntries(entries);
        entries.AddRange(new string[] { "Type" });
    }
    public override void ClearCache()
    {
        // There are no cached wrappers in this class, so only the base cache is cleared.
        base.ClearCache();
    }
    #endregion

    #region Entries
    public override PDFVersion GetEntryVersion(string entry)
    {
        PDFVersion version = base.GetEntryVersion(entry);
        if (version != PDFVersion.None)
            return version;
        switch (entry)
        {
            // All three entries belong to the same extension level, PDF17Extension3.
            case "Type":
            case "EPSG":
            case "WKT":
                return PDFVersion.PDF17Extension3;
        }
        return version;
    }
    public override void Validate(Validation validation)
    {
        try {
            if (!validation.Start(this))
                return;
            base.Validate(validation);
            ValidationContext = validation;
            validation.Start("Type");
            String EntryType_ = EntryType;
            // The two checks exclude each other: null gives only a missing-entry report, "PROJCS"
            // gives only an incorrect-value report, and "GEOGCS" gives neither.
            if (EntryType_ == null)
                validation.ReportMissingRequiredEntry();
            if (EntryType_ != "GEOGCS" && EntryType_ != null)
                validation.ReportIncorrectEntryValue(EntryType_);
            validation.Start("EPSG");
            // EPSG and WKT are read under their own Start scopes but are not checked further.
            Int32? EntryEPSG_ = EntryEPSG;
            validation.Start("WKT");
            String EntryWKT_ = EntryWKT;
        }
        catch (Exception e) {
            // Exceptions are recorded against this element, and finally clears the context and
            // calls Finish on every path.
            validation.ReportException(this, e);
        }
        finally {
            ValidationContext = null;
            validation.Finish(this);
        }
    }
    #endregion

    #region Accessors
    public String EntryType
    {
        get { return GetName("Type"); }
        set { SetName("Type", value); }
    }
    public Int32? EntryEPSG
    {
        get { return GetNum("EPSG"); }
        set { SetNum("EPSG", value); }
    }
    public String EntryWKT
    {
        get { return GetString("WKT"); }
        set { SetString("WKT", value); }
    }
    #endregion
}
}
