/*
 * Wraps a stream object whose dictionary carries two required name entries, and during validation
 * checks both the stream and those names. The default constructor makes the element indirect, and
 * Create always builds a new StreamObject in the host's soup, so an element made from a relation
 * is backed by a fresh stream. GetEntryVersion consults the base class first, then the stream's
 * own element, and only then its local table.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Objects;
#nullable disable annotations
namespace WebAlvetor.ABCpdf14.Elements
{
  public class MetadataStreamElement : Element
  {
    /// <summary>
    /// Indirect starts true, so the Default creation option keeps the element indirect and only
    /// Direct turns that off.
    /// </summary>
    public MetadataStreamElement() => this.Indirect = true;
    public MetadataStreamElement(Atoms.Atom atom, IndirectObject host)
      : this()
    {
      if (!this.Assign(atom, host))
        throw new ArgumentException(am.bkj(1512992882));
    }
    public MetadataStreamElement(IndirectObject obj)
      : this()
    {
      if (!this.Assign(obj))
        throw new ArgumentException(am.bkj(1512992830));
    }
    public MetadataStreamElement(Element relation, CreationOptions options = CreationOptions.Default)
      : this()
    {
      if (options == CreationOptions.Indirect)
        this.Indirect = true;
      if (options == CreationOptions.Direct)
        this.Indirect = false;
      this.Create(relation.Host);
    }
    /// <summary>
    /// Replaces the base creation so the backing object is a StreamObject in the same soup as host,
    /// which Assign then requires.
    /// </summary>
    protected override void Create(IndirectObject host) => this.Assign((IndirectObject) new StreamObject(host.Soup));
    public override bool Assign(Atoms.Atom atom, IndirectObject host)
    {
      if (!base.Assign(atom, host))
        return false;
      // Acceptance depends on the backing object rather than the atom: anything other than a
      // StreamObject is rejected, which makes the atom constructor throw.
      return this.Object is StreamObject;
    }
    public override object Clone() => (object) Element.Clone<MetadataStreamElement>(this, this.Indirect);
    internal override void GetRequiredEntries(List<string> entries)
    {
      base.GetRequiredEntries(entries);
      entries.AddRange((IEnumerable<string>) new string[2]
      {
        am.bkj(1512978064),
        am.bkj(1512964490)
      });
    }
    public override PDFVersion GetEntryVersion(string entry)
    {
      PDFVersion entryVersion = base.GetEntryVersion(entry);
      if (entryVersion != PDFVersion.None)
        return entryVersion;
      // The stream's version table comes second, after the base and before the two local keys.
      StreamElement streamElement = this.StreamElement;
      if (streamElement != null)
      {
        entryVersion = streamElement.GetEntryVersion(entry);
        if (entryVersion != PDFVersion.None)
          return entryVersion;
      }
      if (entry == am.bkj(1512978064) || entry == am.bkj(1512964490))
        return PDFVersion.PDF10;
      return PDFVersion.None;
    }
    public override void Validate(Validation validation)
    {
      try
      {
        if (!validation.Start((Element) this))
          return;
        base.Validate(validation);
        this.ValidationContext = validation;
        StreamElement streamElement = this.StreamElement;
        if (streamElement != null)
          streamElement.Validate(validation);
        // A missing stream counts as a missing required entry.
        if (streamElement == null)
          validation.ReportMissingRequiredEntry();
        validation.Start(am.bkj(1512978064));
        string entryType = this.EntryType;
        // Both names are required: null gives a missing-entry report, and a present name other
        // than the expected fixed value gives an incorrect-value report, never both.
        if (entryType == null)
          validation.ReportMissingRequiredEntry();
        if (!(entryType == am.bkj(1512990833)) && entryType != null)
          validation.ReportIncorrectEntryValue(entryType);
        validation.Start(am.bkj(1512964490));
        string entrySubtype = this.EntrySubtype;
        if (entrySubtype == null)
          validation.ReportMissingRequiredEntry();
        if (!(entrySubtype == am.bkj(1513009302)) && entrySubtype != null)
          validation.ReportIncorrectEntryValue(entrySubtype);
      }
      catch (Exception ex)
      {
        validation.ReportException((Element) this, ex);
      }
      finally
      {
        this.ValidationContext = (Validation) null;
        validation.Finish((Element) this);
      }
    }
    /// <summary>
    /// Not cached: each read calls GetStreamElement again, which is why ClearCache has nothing of
    /// its own to reset.
    /// </summary>
    public StreamElement StreamElement => this.GetStreamElement();
    public string EntryType
    {
      get => this.GetName(am.bkj(1512978064));
      set => this.SetName(am.bkj(1512978064), value);
    }
    public string EntrySubtype
    {
      get => this.GetName(am.bkj(1512964490));
      set => this.SetName(am.bkj(1512964490), value);
    }
    public override void ClearCache() => base.ClearCache();
  }
}
