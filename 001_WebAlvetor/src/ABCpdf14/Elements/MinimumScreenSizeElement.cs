/*
 * Wraps a dictionary atom holding an optional type name, a required integer array and a further
 * integer. The array is cached in mEntryV after first access. Validate checks that the array has
 * exactly two entries, none negative, and points the array's own context at the running validation
 * while it does so. ClearCache drops the cached array so it is fetched again.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;
#nullable disable annotations
namespace WebAlvetor.ABCpdf14.Elements
{
  public class MinimumScreenSizeElement : Element
  {
    /// <summary>
    /// Cached wrapper for the integer array, filled by EntryV on first read and reset by
    /// ClearCache.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<int> mEntryV;
    public MinimumScreenSizeElement()
    {
    }
    public MinimumScreenSizeElement(Atom atom, IndirectObject host)
      : this()
    {
      if (!this.Assign(atom, host))
        throw new ArgumentException(am.bkj(1512992882));
    }
    public MinimumScreenSizeElement(IndirectObject obj)
      : this()
    {
      if (!this.Assign(obj))
        throw new ArgumentException(am.bkj(1512992830));
    }
    public MinimumScreenSizeElement(
      Element relation,
      CreationOptions options = CreationOptions.Default)
      : this()
    {
      // Default leaves Indirect as inherited; the explicit options set it before Create runs
      // against relation.Host.
      if (options == CreationOptions.Indirect)
        this.Indirect = true;
      if (options == CreationOptions.Direct)
        this.Indirect = false;
      this.Create(relation.Host);
    }
    public override bool Assign(Atom atom, IndirectObject host)
    {
      if (!base.Assign(atom, host))
        return false;
      // Only dictionary atoms are accepted, so the atom constructor throws for any other kind.
      return this.Atom is DictAtom;
    }
    public override object Clone() => (object) Element.Clone<MinimumScreenSizeElement>(this, this.Indirect);
    internal override void GetRequiredEntries(List<string> entries)
    {
      base.GetRequiredEntries(entries);
      // The array entry is the only required key listed.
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
        // The name is optional: only a present value other than the fixed name is reported.
        if (!(entryType == am.bkj(1513010080)) && entryType != null)
          validation.ReportIncorrectEntryValue(entryType);
        validation.Start(am.bkj(1512991402));
        IList<int> entryV = this.EntryV;
        // Missing and present are handled by separate tests, so an absent array gives only a
        // missing-entry report and skips the count and range checks.
        if (entryV == null)
          validation.ReportMissingRequiredEntry();
        if (entryV != null)
        {
          int count = entryV.Count;
          // A wrong count does not stop the per-item checks; for [640, -1, 5] the count 3 is
          // reported against the expected 2, and -1 is reported as an incorrect value.
          if (count != 2)
            validation.ReportIncorrectNumberOfEntries(2, count);
          try
          {
            // mEntryV is set whenever entryV is not null, since EntryV returns that field; its
            // context is cleared in finally even if an item read throws.
            this.mEntryV.ValidationContext = this.ValidationContext;
            for (int index = 0; index < count; ++index)
            {
              int num = entryV[index];
              if (num < 0)
                validation.ReportIncorrectEntryValue(num.ToString());
            }
          }
          finally
          {
            this.mEntryV.ValidationContext = (Validation) null;
          }
        }
        validation.Start(am.bkj(1512994750));
        int? entryM = this.EntryM;
      }
      catch (Exception ex)
      {
        // Exceptions from the checks are reported against this element rather than thrown to the
        // caller.
        validation.ReportException((Element) this, ex);
      }
      finally
      {
        this.ValidationContext = (Validation) null;
        validation.Finish((Element) this);
      }
    }
    public string EntryType
    {
      get => this.GetName(am.bkj(1512978064));
      set => this.SetName(am.bkj(1512978064), value);
    }
    public IList<int> EntryV
    {
      get
      {
        if (this.mEntryV == null)
          this.mEntryV = this.GetAtomicArrayElement<int>(am.bkj(1512991402), false, AtomicTypes.Numbers);
        return (IList<int>) this.mEntryV;
      }
      // Passes the current cached wrapper to the base and keeps whatever it returns, so the cache
      // follows the new array.
      set => this.mEntryV = this.SetAtomicArrayElement<int>(am.bkj(1512991402), AtomicTypes.Numbers, this.mEntryV, value);
    }
    public int? EntryM
    {
      get => this.GetNum(am.bkj(1512994750));
      set => this.SetNum(am.bkj(1512994750), value);
    }
    public override void ClearCache()
    {
      base.ClearCache();
      // Forces the next EntryV read to fetch the array again from the atom.
      this.mEntryV = (AtomicArrayElement<int>) null;
    }
  }
}
