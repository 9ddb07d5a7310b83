/*
 * Wraps a dictionary atom and exposes five of its entries as typed properties. Two of them, a
 * number array and a nested floating-window element, are cached in fields until ClearCache drops
 * them. Validate walks the entries in a fixed order and calls validation.Start with each key
 * before checking it, so any report is tied to that key. It also recurses into the nested element.
 * GetEntryVersion and GetRequiredEntries supply the version table and the required-key list that
 * the base class consults.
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
  public class MediaScreenParametersMhBeElement : Element
  {
    /// <summary>
    /// Cached wrapper for the number array, filled lazily by EntryB and reset to null by ClearCache
    /// so the next read fetches it again.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> mEntryB;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected FloatingWindowParametersElement mEntryF;
    public MediaScreenParametersMhBeElement()
    {
    }
    /// <summary>
    /// Throws ArgumentException when Assign rejects the atom, including any atom that is not a
    /// DictAtom.
    /// </summary>
    public MediaScreenParametersMhBeElement(Atom atom, IndirectObject host)
      : this()
    {
      if (!this.Assign(atom, host))
        throw new ArgumentException(am.bkj(1512992882));
    }
    public MediaScreenParametersMhBeElement(IndirectObject obj)
      : this()
    {
      if (!this.Assign(obj))
        throw new ArgumentException(am.bkj(1512992830));
    }
    /// <summary>
    /// Default leaves Indirect at its inherited setting; only the explicit Indirect or Direct
    /// option changes it before Create builds the backing object in relation.Host, so relation must
    /// not be null.
    /// </summary>
    public MediaScreenParametersMhBeElement(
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
    public override bool Assign(Atom atom, IndirectObject host)
    {
      if (!base.Assign(atom, host))
        return false;
      // Base acceptance is not enough: only a dictionary atom is accepted, since the properties
      // read keyed entries from it.
      return this.Atom is DictAtom;
    }
    public override object Clone() => (object) Element.Clone<MediaScreenParametersMhBeElement>(this, this.Indirect);
    internal override void GetRequiredEntries(List<string> entries)
    {
      base.GetRequiredEntries(entries);
      // Only the key used by EntryF is listed as required.
      entries.AddRange((IEnumerable<string>) new string[1]
      {
        am.bkj(1512980394)
      });
    }
    public override PDFVersion GetEntryVersion(string entry)
    {
      // A version from the base class wins; the local table is consulted only when the base
      // returns None, and keys not listed map to None.
      PDFVersion entryVersion = base.GetEntryVersion(entry);
      if (entryVersion != PDFVersion.None)
        return entryVersion;
      if (entry == am.bkj(1512983319))
        return PDFVersion.PDF10;
      if (entry == am.bkj(1512982751) || entry == am.bkj(1512994265) || (entry == am.bkj(1512994750) || entry == am.bkj(1512980394)))
        return PDFVersion.PDF10;
      return PDFVersion.None;
    }
    public override void Validate(Validation validation)
    {
      try
      {
        // When Start declines the element, the return still runs the finally block, so the context
        // is cleared and Finish is called on every path.
        if (!validation.Start((Element) this))
          return;
        base.Validate(validation);
        // Set after base.Validate so the nested array and element can report through this context;
        // the finally block resets it.
        this.ValidationContext = validation;
        validation.Start(am.bkj(1512983319));
        int? entryW = this.EntryW;
        validation.Start(am.bkj(1512982751));
        IList<double> entryB = this.EntryB;
        if (entryB != null)
        {
          int count = entryB.Count;
          // A wrong count is reported but the loop still checks every element present; for [0.5,
          // 1.2] there is one count report and one value report for 1.2.
          if (count != 3)
            validation.ReportIncorrectNumberOfEntries(3, count);
          try
          {
            // mEntryB is non-null here because EntryB returns that very field, so a non-null
            // entryB means it was set.
            this.mEntryB.ValidationContext = this.ValidationContext;
            for (int index = 0; index < count; ++index)
            {
              double num = entryB[index];
              if (num < 0.0)
                validation.ReportIncorrectEntryValue(num.ToString());
              if (num > 1.0)
                validation.ReportIncorrectEntryValue(num.ToString());
            }
          }
          finally
          {
            // Cleared in finally so the array stops reporting into this validation even if a check
            // throws.
            this.mEntryB.ValidationContext = (Validation) null;
          }
        }
        validation.Start(am.bkj(1512994265));
        double? entryO = this.EntryO;
        double? nullable3 = entryO;
        double num1 = 0.0;
        // An absent value reads as 0.0 and fails the HasValue test, so only a present value
        // outside 0 to 1 is reported; 1.5 is reported, null is not.
        if (nullable3.GetValueOrDefault() < num1 && nullable3.HasValue)
          validation.ReportIncorrectEntryValue(entryO.ToString());
        nullable3 = entryO;
        double num2 = 1.0;
        if (nullable3.GetValueOrDefault() > num2 && nullable3.HasValue)
          validation.ReportIncorrectEntryValue(entryO.ToString());
        validation.Start(am.bkj(1512994750));
        int? entryM = this.EntryM;
        validation.Start(am.bkj(1512980394));
        FloatingWindowParametersElement entryF = this.EntryF;
        if (entryF != null)
          entryF.Validate(validation);
      }
      catch (Exception ex)
      {
        // Any exception from reading or checking entries becomes a report instead of propagating
        // to the caller.
        validation.ReportException((Element) this, ex);
      }
      finally
      {
        this.ValidationContext = (Validation) null;
        validation.Finish((Element) this);
      }
    }
    public int? EntryW
    {
      get => this.GetNum(am.bkj(1512983319));
      set => this.SetNum(am.bkj(1512983319), value);
    }
    public IList<double> EntryB
    {
      get
      {
        // The fetched wrapper is cached so repeated reads reuse one instance until ClearCache.
        if (this.mEntryB == null)
          this.mEntryB = this.GetAtomicArrayElement<double>(am.bkj(1512982751), false, AtomicTypes.Numbers);
        return (IList<double>) this.mEntryB;
      }
      // The setter passes in the current cached wrapper and stores whatever wrapper the base
      // returns, keeping the cache in step with the dictionary.
      set => this.mEntryB = this.SetAtomicArrayElement<double>(am.bkj(1512982751), AtomicTypes.Numbers, this.mEntryB, value);
    }
    public double? EntryO
    {
      get => this.GetReal(am.bkj(1512994265));
      set => this.SetReal(am.bkj(1512994265), value);
    }
    public int? EntryM
    {
      get => this.GetNum(am.bkj(1512994750));
      set => this.SetNum(am.bkj(1512994750), value);
    }
    public FloatingWindowParametersElement EntryF
    {
      get
      {
        // Cached like EntryB: the nested element is fetched once and reused until ClearCache.
        if (this.mEntryF == null)
          this.mEntryF = this.GetElement<FloatingWindowParametersElement>(am.bkj(1512980394), false, (Element.Factory) null);
        return this.mEntryF;
      }
      set => this.mEntryF = this.SetElement<FloatingWindowParametersElement>(am.bkj(1512980394), false, (Element.Factory) null, value);
    }
    /// <summary>
    /// After the base cache is cleared, both cached wrappers are dropped so the next getter call
    /// rebuilds them from the current atom.
    /// </summary>
    public override void ClearCache()
    {
      base.ClearCache();
      this.mEntryB = (AtomicArrayElement<double>) null;
      this.mEntryF = (FloatingWindowParametersElement) null;
    }
  }
}
