/*
 * Wraps a dictionary atom with three entries: an optional type name that must match a fixed value,
 * a required integer that must be at least 1, and a further integer that Validate reads within its
 * own key scope. No entry is cached in a field, so every property reads or writes the atom
 * directly. Validate scopes each check with validation.Start on the entry's key and turns any
 * exception into a report.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
#nullable disable annotations
namespace WebAlvetor.ABCpdf14.Elements
{
  public class MinimumBitDepthElement : Element
  {
    public MinimumBitDepthElement()
    {
    }
    public MinimumBitDepthElement(Atom atom, IndirectObject host)
      : this()
    {
      if (!this.Assign(atom, host))
        throw new ArgumentException(am.bkj(1512992882));
    }
    public MinimumBitDepthElement(IndirectObject obj)
      : this()
    {
      if (!this.Assign(obj))
        throw new ArgumentException(am.bkj(1512992830));
    }
    public MinimumBitDepthElement(
      Element relation,
      CreationOptions options = CreationOptions.Default)
      : this()
    {
      if (options == CreationOptions.Indirect)
        this.Indirect = true;
      if (options == CreationOptions.Direct)
        this.Indirect = false;
      this.Create(relation.Host);
    }
    /// <summary>
    /// Only dictionary atoms are accepted; the atom constructor throws ArgumentException otherwise.
    /// </summary>
    public override bool Assign(Atom atom, IndirectObject host)
    {
      if (!base.Assign(atom, host))
        return false;
      return this.Atom is DictAtom;
    }
    public override object Clone() => (object) Element.Clone<MinimumBitDepthElement>(this, this.Indirect);
    internal override void GetRequiredEntries(List<string> entries)
    {
      base.GetRequiredEntries(entries);
      // Only the key read by EntryV is listed as required.
      entries.AddRange((IEnumerable<string>) new string[1]
      {
        am.bkj(1512991402)
      });
    }
    public override PDFVersion GetEntryVersion(string entry)
    {
      PDFVersion entryVersion = base.GetEntryVersion(entry);
      if (entryVersion != PDFVersion.None)
        return entryVersion;
      if (entry == am.bkj(1512978064))
        return PDFVersion.PDF10;
      if (entry == am.bkj(1512991402) || entry == am.bkj(1512994750))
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
        validation.Start(am.bkj(1512978064));
        string entryType = this.EntryType;
        // The type name is optional: null passes, and only a present value other than the fixed
        // name is reported.
        if (!(entryType == am.bkj(1513012377)) && entryType != null)
          validation.ReportIncorrectEntryValue(entryType);
        validation.Start(am.bkj(1512991402));
        int? entryV = this.EntryV;
        // An absent value is reported only as missing; the range check below skips it because that
        // check also requires HasValue.
        if (!entryV.HasValue)
          validation.ReportMissingRequiredEntry();
        int? nullable = entryV;
        int num = 1;
        // Equivalent to entryV < 1 with a value present: 0 or -3 is reported, while 1 and above
        // pass.
        if ((nullable.GetValueOrDefault() < num ? (nullable.HasValue ? 1 : 0) : 0) != 0)
          validation.ReportIncorrectEntryValue(entryV.ToString());
        validation.Start(am.bkj(1512994750));
        int? entryM = this.EntryM;
      }
      catch (Exception ex)
      {
        validation.ReportException((Element) this, ex);
      }
      finally
      {
        // Runs on every exit, including the early return when Start declines the element and after
        // a caught exception.
        this.ValidationContext = (Validation) null;
        validation.Finish((Element) this);
      }
    }
    public string EntryType
    {
      get => this.GetName(am.bkj(1512978064));
      set => this.SetName(am.bkj(1512978064), value);
    }
    public int? EntryV
    {
      get => this.GetNum(am.bkj(1512991402));
      set => this.SetNum(am.bkj(1512991402), value);
    }
    public int? EntryM
    {
      get => this.GetNum(am.bkj(1512994750));
      set => this.SetNum(am.bkj(1512994750), value);
    }
    /// <summary>
    /// Nothing is cached here, so only the base cache is cleared.
    /// </summary>
    public override void ClearCache() => base.ClearCache();
  }
}
