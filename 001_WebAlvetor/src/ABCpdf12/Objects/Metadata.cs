using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Objects;

/// <summary>
/// An XMP Metadata stream.
/// </summary>
[Category("Component")]
[Description("An XMP Metadata stream.")]
public class Metadata : StreamObject, IEquatable<Metadata>
{
    /// <summary>
    /// Wraps an existing native metadata stream; construction goes through the factory.
    /// </summary>
    internal Metadata(NIndirectObject inIndirectObject, ObjectSoup objects)
        : base(inIndirectObject, objects)
    {
    }
    /// <summary>
    /// Metadata constructor.
    /// </summary>
    [Category("Settings")]
    [Description("Metadata constructor.")]
    public Metadata(ObjectSoup soup)
        : base(StringTable.Get(1513013673))
    {
        // With a null soup the stream is created but not added to any document.
        if (soup != null)
            soup.Add(this);
    }
    /// <summary>
    /// Metadata constructor.
    /// </summary>
    [Category("Settings")]
    [Description("Metadata constructor.")]
    public Metadata(ObjectSoup soup, string path)
        : base(StringTable.Get(1513013673))
    {
        // Content is loaded from the file before the stream is added to the soup.
        this.SetFile(path);
        if (soup != null)
            soup.Add(this);
    }
    /// <summary>
    /// Metadata constructor.
    /// </summary>
    [Category("Settings")]
    [Description("Metadata constructor.")]
    public Metadata(ObjectSoup soup, byte[] data)
        : base(StringTable.Get(1513013673))
    {
        // Content is set from the bytes before the stream is added to the soup.
        this.SetData(data);
        if (soup != null)
            soup.Add(this);
    }
    /// <summary>
    /// Test whether the two Metadata objects are the same.
    /// </summary>
    [Category("Settings")]
    [Description("Test whether the two Metadata objects are the same.")]
    public bool Equals(Metadata other)
    {
        // Equality is whatever the base stream comparison decides.
        return base.Equals(other);
    }
    /// <summary>
    /// The Title entry within the Metadata. This corresponds to the dc:title entry.
    /// </summary>
    [Category("Settings")]
    [Description("The Title entry within the Metadata. This corresponds to the dc:title entry.")]
    public string InfoTitle
    {
        // Every Info property reads and writes one XMP entry through GetInfo and SetInfo, keyed by
        // a table string.
        get { return GetInfo(StringTable.Get(1513013642)); }
        set { SetInfo(StringTable.Get(1513013642), value); }
    }
    /// <summary>
    /// The Author entry within the Metadata. This corresponds to the dc:creator entry. 
    /// </summary>
    [Category("Settings")]
    [Description("The Author entry within the Metadata. This corresponds to the dc:creator entry. ")]
    public string InfoAuthor
    {
        get { return GetInfo(StringTable.Get(1513013658)); }
        set { SetInfo(StringTable.Get(1513013658), value); }
    }
    /// <summary>
    /// The Subject entry within the Metadata. This corresponds to the dc:description entry.
    /// </summary>
    [Category("Settings")]
    [Description("The Subject entry within the Metadata. This corresponds to the dc:description entry.")]
    public string InfoSubject
    {
        get { return GetInfo(StringTable.Get(1513013611)); }
        set { SetInfo(StringTable.Get(1513013611), value); }
    }
    /// <summary>
    /// The Keywords entry within the Metadata. This corresponds to the pdf:Keywords entry.
    /// </summary>
    [Category("Settings")]
    [Description("The Keywords entry within the Metadata. This corresponds to the pdf:Keywords entry.")]
    public string InfoKeywords
    {
        get { return GetInfo(StringTable.Get(1513013625)); }
        set { SetInfo(StringTable.Get(1513013625), value); }
    }
    /// <summary>
    /// The Creator entry within the Metadata. This corresponds to the xmp:CreatorTool entry.
    /// </summary>
    [Category("Settings")]
    [Description("The Creator entry within the Metadata. This corresponds to the xmp:CreatorTool entry.")]
    public string InfoCreator
    {
        get { return GetInfo(StringTable.Get(1513013580)); }
        set { SetInfo(StringTable.Get(1513013580), value); }
    }
    /// <summary>
    /// The Producer entry within the Metadata. This corresponds to the pdf:Producer entry.
    /// </summary>
    [Category("Settings")]
    [Description("The Producer entry within the Metadata. This corresponds to the pdf:Producer entry.")]
    public string InfoProducer
    {
        get { return GetInfo(StringTable.Get(1513013586)); }
        set { SetInfo(StringTable.Get(1513013586), value); }
    }
    /// <summary>
    /// The CreationDate entry within the Metadata. This corresponds to the xmp:CreateDate entry.
    /// </summary>
    [Category("Settings")]
    [Description("The CreationDate entry within the Metadata. This corresponds to the xmp:CreateDate entry.")]
    public string InfoCreationDate
    {
        // Dates are exchanged as strings; no parsing or validation happens at this level.
        get { return GetInfo(StringTable.Get(1513013537)); }
        set { SetInfo(StringTable.Get(1513013537), value); }
    }
    /// <summary>
    /// The ModDate entry within the Metadata. This corresponds to the xmp:ModifyDate entry.
    /// </summary>
    [Category("Settings")]
    [Description("The ModDate entry within the Metadata. This corresponds to the xmp:ModifyDate entry.")]
    public string InfoModDate
    {
        get { return GetInfo(StringTable.Get(1513013512)); }
        set { SetInfo(StringTable.Get(1513013512), value); }
    }
}
