/*
 * Wraps a PDF shading dictionary whose shading type must be 2, holding four coordinates, an
 * optional two-number domain, one or more function elements and an optional pair of booleans. The
 * array properties build a wrapper on first read and keep it in a protected field until ClearCache
 * clears it, and each setter replaces that cached wrapper with the one the base class returns.
 * Validate goes through the keys in order under separate validation scopes. It checks required
 * presence and fixed lengths, then reads every array item with the validation context attached.
 * Function entries are validated recursively, so a fault inside a function is reported during this
 * shading's run.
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
  public class Type2ShadingElement : ShadingElement
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> mEntryCoords;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> mEntryDomain;
    /// <summary>
    /// Holds function elements rather than plain numbers, so each item can be validated as an
    /// element.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<FunctionElement> mEntryFunction;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<bool> mEntryExtend;

    public Type2ShadingElement()
    {
    }

    /// <summary>
    /// If Assign rejects the atom and host, ArgumentException is thrown and no instance is
    /// returned.
    /// </summary>
    public Type2ShadingElement(Atom atom, IndirectObject host) : this()
    {
      if (!Assign(atom, host))
        throw new ArgumentException(am.bkj(1512992882));
    }

    public Type2ShadingElement(IndirectObject obj) : this()
    {
      if (!Assign(obj))
        throw new ArgumentException(am.bkj(1512992830));
    }

    /// <summary>
    /// The Indirect option forces an indirect object and Direct forces a direct one; Default leaves
    /// Indirect untouched before Create uses the relation's host.
    /// </summary>
    public Type2ShadingElement(Element relation, CreationOptions options = CreationOptions.Default)
      : this()
    {
      if (options == CreationOptions.Indirect)
        Indirect = true;
      if (options == CreationOptions.Direct)
        Indirect = false;
      Create(relation.Host);
    }

    public override object Clone() => Element.Clone<Type2ShadingElement>(this, Indirect);

    /// <summary>
    /// Three keys are added after the base list: the type key, the key behind EntryCoords and the
    /// key behind EntryFunction. The domain and extend keys stay optional.
    /// </summary>
    internal override void GetRequiredEntries(List<string> entries)
    {
      base.GetRequiredEntries(entries);
      entries.AddRange((IEnumerable<string>) new string[3]
      {
        am.bkj(1513009554),
        am.bkj(1513016998),
        am.bkj(1513017025)
      });
    }

    /// <summary>
    /// The base class is consulted first. Only if it returns None are the five keys used here
    /// matched, each to PDF10, and any other key gives None.
    /// </summary>
    public override PDFVersion GetEntryVersion(string entry)
    {
      PDFVersion entryVersion = base.GetEntryVersion(entry);
      if (entryVersion != PDFVersion.None)
        return entryVersion;
      if (entry == am.bkj(1513009554))
        return PDFVersion.PDF10;
      if (entry == am.bkj(1513016998))
        return PDFVersion.PDF10;
      if (entry == am.bkj(1513007200))
        return PDFVersion.PDF10;
      if (entry == am.bkj(1513017025))
        return PDFVersion.PDF10;
      if (entry == am.bkj(1513017011))
        return PDFVersion.PDF10;
      return PDFVersion.None;
    }

    public override void Validate(Validation validation)
    {
      try
      {
        // The early return still runs the finally block, so Finish is called whether or not Start
        // accepted the element.
        if (!validation.Start((Element) this))
          return;
        base.Validate(validation);
        ValidationContext = validation;
        validation.Start(am.bkj(1513009554));
        int? entryShadingType = EntryShadingType;
        if (!entryShadingType.HasValue)
          validation.ReportMissingRequiredEntry();
        if (entryShadingType.HasValue)
        {
          entryShadingType = entryShadingType.GetValueOrDefault();
          // A stored type of 4, for example, is reported as the incorrect value "4". An absent
          // type only triggers the missing-entry report.
          if (entryShadingType.GetValueOrDefault() != 2)
            validation.ReportIncorrectEntryValue(entryShadingType.ToString());
        }
        validation.Start(am.bkj(1513016998));
        IList<double> entryCoords = EntryCoords;
        // Coords is required, so an absent entry is reported as missing.
        if (entryCoords == null)
          validation.ReportMissingRequiredEntry();
        if (entryCoords != null)
        {
          int count = entryCoords.Count;
          // A length other than four is reported, yet every item present is still read. With three
          // numbers, the report gives expected 4, found 3, and then three reads follow.
          if (count != 4)
            validation.ReportIncorrectNumberOfEntries(4, count);
          try
          {
            // The getter has already filled mEntryCoords, so it is non-null here. The context is
            // attached only while items are read and removed in the finally block.
            mEntryCoords.ValidationContext = ValidationContext;
            for (int index = 0; index < count; ++index)
              _ = entryCoords[index];
          }
          finally
          {
            mEntryCoords.ValidationContext = (Validation) null;
          }
        }
        validation.Start(am.bkj(1513007200));
        IList<double> entryDomain = EntryDomain;
        if (entryDomain != null)
        {
          int count = entryDomain.Count;
          // Domain is optional, but when present it must hold exactly two numbers; a wrong count
          // is reported and the items are still read.
          if (count != 2)
            validation.ReportIncorrectNumberOfEntries(2, count);
          try
          {
            mEntryDomain.ValidationContext = ValidationContext;
            for (int index = 0; index < count; ++index)
              _ = entryDomain[index];
          }
          finally
          {
            mEntryDomain.ValidationContext = (Validation) null;
          }
        }
        validation.Start(am.bkj(1513017025));
        ArrayElement<FunctionElement> entryFunction = EntryFunction;
        // A missing function entry is reported. When present, the array can hold any number of
        // items, since no count is checked.
        if (entryFunction == null)
          validation.ReportMissingRequiredEntry();
        if (entryFunction != null)
        {
          int count = entryFunction.Count;
          try
          {
            mEntryFunction.ValidationContext = ValidationContext;
            for (int index = 0; index < count; ++index)
            {
              FunctionElement functionElement = entryFunction[index];
              // Null items in the function array are skipped rather than reported; each non-null
              // function runs its own Validate with the same Validation object.
              if (functionElement != null)
                functionElement.Validate(validation);
            }
          }
          finally
          {
            mEntryFunction.ValidationContext = (Validation) null;
          }
        }
        validation.Start(am.bkj(1513017011));
        IList<bool> entryExtend = EntryExtend;
        if (entryExtend != null)
        {
          int count = entryExtend.Count;
          // Extend is optional, but when present it must have exactly two booleans; other lengths
          // are reported before the items are read.
          if (count != 2)
            validation.ReportIncorrectNumberOfEntries(2, count);
          try
          {
            mEntryExtend.ValidationContext = ValidationContext;
            for (int index = 0; index < count; ++index)
              _ = entryExtend[index];
          }
          finally
          {
            mEntryExtend.ValidationContext = (Validation) null;
          }
        }
      }
      catch (Exception ex)
      {
        // An exception from any check or nested function validation is reported against this
        // shading instead of being rethrown.
        validation.ReportException((Element) this, ex);
      }
      finally
      {
        // Clearing the context before Finish leaves this element with no link to the completed
        // validation.
        ValidationContext = (Validation) null;
        validation.Finish((Element) this);
      }
    }

    public IList<double> EntryCoords
    {
      get
      {
        // Caches only a found array. While the entry is absent, each get repeats the lookup.
        if (mEntryCoords == null)
          mEntryCoords = GetAtomicArrayElement<double>(am.bkj(1513016998), false, AtomicTypes.Numbers);
        return (IList<double>) mEntryCoords;
      }
      set => mEntryCoords = SetAtomicArrayElement<double>(am.bkj(1513016998), AtomicTypes.Numbers, mEntryCoords, value);
    }

    public IList<double> EntryDomain
    {
      get
      {
        if (mEntryDomain == null)
          mEntryDomain = GetAtomicArrayElement<double>(am.bkj(1513007200), false, AtomicTypes.Numbers);
        return (IList<double>) mEntryDomain;
      }
      set => mEntryDomain = SetAtomicArrayElement<double>(am.bkj(1513007200), AtomicTypes.Numbers, mEntryDomain, value);
    }

    public ArrayElement<FunctionElement> EntryFunction
    {
      get
      {
        // The autodetecting factory creates the item elements, so each item is built as a
        // FunctionElement or a subtype of it.
        if (mEntryFunction == null)
          mEntryFunction = GetArrayElement<FunctionElement>(am.bkj(1513017025), false, true, false, ElementFactories.AutodetectFactory);
        return mEntryFunction;
      }
      set => mEntryFunction = SetArrayElement<FunctionElement>(am.bkj(1513017025), false, true, false, ElementFactories.AutodetectFactory, value);
    }

    public IList<bool> EntryExtend
    {
      get
      {
        // Booleans are read with AtomicTypes.Booleans, unlike the numeric arrays above.
        if (mEntryExtend == null)
          mEntryExtend = GetAtomicArrayElement<bool>(am.bkj(1513017011), false, AtomicTypes.Booleans);
        return (IList<bool>) mEntryExtend;
      }
      set => mEntryExtend = SetAtomicArrayElement<bool>(am.bkj(1513017011), AtomicTypes.Booleans, mEntryExtend, value);
    }

    /// <summary>
    /// Base state is cleared first. The four wrappers are then dropped so that the next property
    /// reads reload them from the stored dictionary.
    /// </summary>
    public override void ClearCache()
    {
      base.ClearCache();
      mEntryCoords = (AtomicArrayElement<double>) null;
      mEntryDomain = (AtomicArrayElement<double>) null;
      mEntryFunction = (ArrayElement<FunctionElement>) null;
      mEntryExtend = (AtomicArrayElement<bool>) null;
    }
  }
}
