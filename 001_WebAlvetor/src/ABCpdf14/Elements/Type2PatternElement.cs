/*
 * Wraps a PDF pattern dictionary whose pattern type must be 2, exposing a required shading, an
 * optional six-number matrix and an optional graphics-state element. The shading, matrix and
 * graphics-state properties look up their entries once and keep the result in protected fields
 * until ClearCache empties them. Validate checks each key under its own validation scope. It
 * recurses into the shading and graphics-state elements, so their problems are reported inside
 * this pattern's run. The shading is built through the autodetecting factory, while the
 * graphics-state element is read with a null factory.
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
  public class Type2PatternElement : PatternElement
  {
    /// <summary>
    /// Cached shading wrapper; null until EntryShading first finds the entry, and again after
    /// ClearCache.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ShadingElement mEntryShading;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> mEntryMatrix;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected GraphicsStateParameterElement mEntryExtGState;

    public Type2PatternElement()
    {
    }

    /// <summary>
    /// A false result from Assign turns into ArgumentException, so no unassigned instance escapes
    /// the constructor.
    /// </summary>
    public Type2PatternElement(Atom atom, IndirectObject host) : this()
    {
      if (!Assign(atom, host))
        throw new ArgumentException(am.bkj(1512992882));
    }

    public Type2PatternElement(IndirectObject obj) : this()
    {
      if (!Assign(obj))
        throw new ArgumentException(am.bkj(1512992830));
    }

    /// <summary>
    /// Only the Indirect and Direct options set Indirect; Default keeps the current setting. Create
    /// then runs against the relation's host, which a null relation cannot supply.
    /// </summary>
    public Type2PatternElement(Element relation, CreationOptions options = CreationOptions.Default)
      : this()
    {
      if (options == CreationOptions.Indirect)
        Indirect = true;
      if (options == CreationOptions.Direct)
        Indirect = false;
      Create(relation.Host);
    }

    public override object Clone() => Element.Clone<Type2PatternElement>(this, Indirect);

    /// <summary>
    /// Adds the pattern-type key and the shading key to the base list. The matrix and
    /// graphics-state keys are optional and are not added.
    /// </summary>
    internal override void GetRequiredEntries(List<string> entries)
    {
      base.GetRequiredEntries(entries);
      entries.AddRange((IEnumerable<string>) new string[2]
      {
        am.bkj(1513009548),
        am.bkj(1512977515)
      });
    }

    /// <summary>
    /// A version from the base class wins. Otherwise the four keys used in this class map to PDF10
    /// and anything else to None.
    /// </summary>
    public override PDFVersion GetEntryVersion(string entry)
    {
      PDFVersion entryVersion = base.GetEntryVersion(entry);
      if (entryVersion != PDFVersion.None)
        return entryVersion;
      if (entry == am.bkj(1513009548))
        return PDFVersion.PDF10;
      if (entry == am.bkj(1512977515))
        return PDFVersion.PDF10;
      if (entry == am.bkj(1512977176))
        return PDFVersion.PDF10;
      if (entry == am.bkj(1512977546))
        return PDFVersion.PDF10;
      return PDFVersion.None;
    }

    public override void Validate(Validation validation)
    {
      try
      {
        // Returning here still passes through the finally block, so Finish pairs with this Start.
        if (!validation.Start((Element) this))
          return;
        base.Validate(validation);
        ValidationContext = validation;
        validation.Start(am.bkj(1513009548));
        int? patternType = EntryPatternType;
        if (!patternType.HasValue)
          validation.ReportMissingRequiredEntry();
        if (patternType.HasValue)
        {
          patternType = patternType.GetValueOrDefault();
          // A pattern type of 1, for example, is reported as the incorrect value "1"; a missing
          // type only gets the missing-entry report.
          if (patternType.GetValueOrDefault() != 2)
            validation.ReportIncorrectEntryValue(patternType.ToString());
        }
        validation.Start(am.bkj(1512977515));
        // A missing shading is reported. A present one is validated with the same Validation
        // object, so its findings join this run.
        ShadingElement entryShading = EntryShading;
        if (entryShading == null)
          validation.ReportMissingRequiredEntry();
        if (entryShading != null)
          entryShading.Validate(validation);
        validation.Start(am.bkj(1512977176));
        IList<double> entryMatrix = EntryMatrix;
        if (entryMatrix != null)
        {
          int count = entryMatrix.Count;
          // A wrong length is reported but does not stop the item pass. With five numbers, the
          // report gives expected 6, found 5, and the loop still reads all five.
          if (count != 6)
            validation.ReportIncorrectNumberOfEntries(6, count);
          try
          {
            // mEntryMatrix is non-null here because EntryMatrix filled it just above. It carries
            // the context only for the item reads and loses it in the finally block.
            mEntryMatrix.ValidationContext = ValidationContext;
            for (int index = 0; index < count; ++index)
              _ = entryMatrix[index];
          }
          finally
          {
            mEntryMatrix.ValidationContext = (Validation) null;
          }
        }
        validation.Start(am.bkj(1512977546));
        GraphicsStateParameterElement entryExtGState = EntryExtGState;
        // The graphics-state element is optional, so nothing is reported when it is absent.
        if (entryExtGState != null)
          entryExtGState.Validate(validation);
      }
      catch (Exception ex)
      {
        // Any exception from the checks or from nested validation is reported against this pattern
        // instead of thrown.
        validation.ReportException((Element) this, ex);
      }
      finally
      {
        // Cleared before Finish so that no validation stays attached once the element's checks
        // end.
        ValidationContext = (Validation) null;
        validation.Finish((Element) this);
      }
    }

    public int? EntryPatternType
    {
      // Unlike the other entries this is not cached; each access goes through GetNum or SetNum.
      get => GetNum(am.bkj(1513009548));
      set => SetNum(am.bkj(1513009548), value);
    }

    public ShadingElement EntryShading
    {
      get
      {
        // Absent entries leave the field null, so the lookup repeats on each get until an element
        // exists.
        if (mEntryShading == null)
          mEntryShading = GetElement<ShadingElement>(am.bkj(1512977515), false, ElementFactories.AutodetectFactory);
        return mEntryShading;
      }
      // The setter stores whatever SetElement returns as the new cached shading.
      set => mEntryShading = SetElement<ShadingElement>(am.bkj(1512977515), false, ElementFactories.AutodetectFactory, value);
    }

    public IList<double> EntryMatrix
    {
      get
      {
        if (mEntryMatrix == null)
          mEntryMatrix = GetAtomicArrayElement<double>(am.bkj(1512977176), false, AtomicTypes.Numbers);
        return (IList<double>) mEntryMatrix;
      }
      set => mEntryMatrix = SetAtomicArrayElement<double>(am.bkj(1512977176), AtomicTypes.Numbers, mEntryMatrix, value);
    }

    public GraphicsStateParameterElement EntryExtGState
    {
      get
      {
        // A null factory is passed here, unlike the autodetecting factory used for the shading.
        if (mEntryExtGState == null)
          mEntryExtGState = GetElement<GraphicsStateParameterElement>(am.bkj(1512977546), false, (Element.Factory) null);
        return mEntryExtGState;
      }
      set => mEntryExtGState = SetElement<GraphicsStateParameterElement>(am.bkj(1512977546), false, (Element.Factory) null, value);
    }

    /// <summary>
    /// After the base class clears its state, all three cached wrappers are dropped so the next
    /// reads rebuild them from the stored entries.
    /// </summary>
    public override void ClearCache()
    {
      base.ClearCache();
      mEntryShading = (ShadingElement) null;
      mEntryMatrix = (AtomicArrayElement<double>) null;
      mEntryExtGState = (GraphicsStateParameterElement) null;
    }
  }
}
