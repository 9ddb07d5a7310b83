/*
 * Wraps a PDF function dictionary whose function type must be 2, with typed access to two optional
 * number arrays (EntryC0, EntryC1) and a required real (EntryN). The array properties look up
 * their entries once and keep the wrapper in a protected field until ClearCache drops it, so a
 * later read goes back to the underlying object. Validate checks the entries in a fixed order,
 * opening a validation scope for each key before testing it. It attaches the validation context to
 * each cached array only while that array's items are being read.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
  public class Type2FunctionElement : FunctionElement
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> mEntryC0;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> mEntryC1;

    public Type2FunctionElement()
    {
    }

    /// <summary>
    /// When Assign returns false, construction fails with ArgumentException instead of producing an
    /// unassigned element.
    /// </summary>
    public Type2FunctionElement(Atom atom, IndirectObject host) : this()
    {
      if (!Assign(atom, host))
        throw new ArgumentException(am.bkj(1512992882));
    }

    public Type2FunctionElement(IndirectObject obj) : this()
    {
      if (!Assign(obj))
        throw new ArgumentException(am.bkj(1512992830));
    }

    /// <summary>
    /// Default leaves Indirect as it was; only the Indirect and Direct options change it. The
    /// relation is dereferenced for its Host, so a null relation throws before Create runs.
    /// </summary>
    public Type2FunctionElement(Element relation, CreationOptions options = CreationOptions.Default)
      : this()
    {
      if (options == CreationOptions.Indirect)
        Indirect = true;
      if (options == CreationOptions.Direct)
        Indirect = false;
      Create(relation.Host);
    }

    public override object Clone() => Element.Clone<Type2FunctionElement>(this, Indirect);

    /// <summary>
    /// Appends two keys after the base class's list: the one checked as the function type and the
    /// one behind EntryN. The keys behind EntryC0 and EntryC1 are not added, and Validate treats
    /// them as optional too.
    /// </summary>
    internal override void GetRequiredEntries(List<string> entries)
    {
      base.GetRequiredEntries(entries);
      entries.AddRange((IEnumerable<string>) new string[2]
      {
        am.bkj(1513009593),
        am.bkj(1512993842)
      });
    }

    /// <summary>
    /// The base class answers first. Only when it returns None are this class's four keys matched,
    /// each giving PDF10; any other key stays None.
    /// </summary>
    public override PDFVersion GetEntryVersion(string entry)
    {
      PDFVersion entryVersion = base.GetEntryVersion(entry);
      if (entryVersion != PDFVersion.None)
        return entryVersion;
      if (entry == am.bkj(1513009593))
        return PDFVersion.PDF10;
      if (entry == am.bkj(1513017040))
        return PDFVersion.PDF10;
      if (entry == am.bkj(1513017001))
        return PDFVersion.PDF10;
      if (entry == am.bkj(1512993842))
        return PDFVersion.PDF10;
      return PDFVersion.None;
    }

    public override void Validate(Validation validation)
    {
      try
      {
        // If Start declines the element, the return still runs the finally block, so Finish is
        // called even on this path.
        if (!validation.Start((Element) this))
          return;
        base.Validate(validation);
        ValidationContext = validation;
        validation.Start(am.bkj(1513009593));
        int? entryFunctionType = EntryFunctionType;
        if (!entryFunctionType.HasValue)
          validation.ReportMissingRequiredEntry();
        if (entryFunctionType.HasValue)
        {
          entryFunctionType = entryFunctionType.GetValueOrDefault();
          // A stored type of 3, for example, is reported as the incorrect value "3". An absent
          // type is only reported as missing.
          if (entryFunctionType.GetValueOrDefault() != 2)
            validation.ReportIncorrectEntryValue(entryFunctionType.ToString());
        }
        validation.Start(am.bkj(1513017040));
        // Reading EntryC0 fills mEntryC0, which is why that field is non-null inside this block.
        IList<double> entryC0 = EntryC0;
        if (entryC0 != null)
        {
          int count = entryC0.Count;
          try
          {
            // Each item is read and discarded so that the array's indexer runs with the validation
            // context attached. The finally block detaches the context again so later ordinary
            // reads are not tied to this run.
            mEntryC0.ValidationContext = ValidationContext;
            for (int index = 0; index < count; ++index)
              _ = entryC0[index];
          }
          finally
          {
            mEntryC0.ValidationContext = (Validation) null;
          }
        }
        // Same pass as for EntryC0; neither array has its length checked.
        validation.Start(am.bkj(1513017001));
        IList<double> entryC1 = EntryC1;
        if (entryC1 != null)
        {
          int count = entryC1.Count;
          try
          {
            mEntryC1.ValidationContext = ValidationContext;
            for (int index = 0; index < count; ++index)
              _ = entryC1[index];
          }
          finally
          {
            mEntryC1.ValidationContext = (Validation) null;
          }
        }
        validation.Start(am.bkj(1512993842));
        // Only the presence of EntryN is checked, not its value.
        if (!EntryN.HasValue)
          validation.ReportMissingRequiredEntry();
      }
      catch (Exception ex)
      {
        // An exception thrown during the checks is recorded against this element instead of
        // propagating to the caller.
        validation.ReportException((Element) this, ex);
      }
      finally
      {
        // Cleared before Finish so the element keeps no link to a finished validation.
        ValidationContext = (Validation) null;
        validation.Finish((Element) this);
      }
    }

    public IList<double> EntryC0
    {
      get
      {
        // Only a non-null result is cached. While the entry is absent, each get performs the
        // lookup again.
        if (mEntryC0 == null)
          mEntryC0 = GetAtomicArrayElement<double>(am.bkj(1513017040), false, AtomicTypes.Numbers);
        return (IList<double>) mEntryC0;
      }
      // The current cached wrapper is passed to SetAtomicArrayElement, and whatever it returns
      // becomes the new cache.
      set => mEntryC0 = SetAtomicArrayElement<double>(am.bkj(1513017040), AtomicTypes.Numbers, mEntryC0, value);
    }

    public IList<double> EntryC1
    {
      get
      {
        if (mEntryC1 == null)
          mEntryC1 = GetAtomicArrayElement<double>(am.bkj(1513017001), false, AtomicTypes.Numbers);
        return (IList<double>) mEntryC1;
      }
      set => mEntryC1 = SetAtomicArrayElement<double>(am.bkj(1513017001), AtomicTypes.Numbers, mEntryC1, value);
    }

    /// <summary>
    /// Not cached: every get and set goes straight to GetReal or SetReal, so ClearCache has nothing
    /// to reset for it.
    /// </summary>
    public double? EntryN
    {
      get => GetReal(am.bkj(1512993842));
      set => SetReal(am.bkj(1512993842), value);
    }

    /// <summary>
    /// The base class clears its state first. Nulling the wrappers makes the next EntryC0 or
    /// EntryC1 read rebuild them from the underlying entries.
    /// </summary>
    public override void ClearCache()
    {
      base.ClearCache();
      mEntryC0 = (AtomicArrayElement<double>) null;
      mEntryC1 = (AtomicArrayElement<double>) null;
    }
  }
}
