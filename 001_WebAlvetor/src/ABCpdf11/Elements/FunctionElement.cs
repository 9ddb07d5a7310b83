using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using amc = WebAlvetor.ABCpdf11.am;

namespace WebAlvetor.ABCpdf11.Elements
{
  /// <summary>
  /// This class encapsulates the function dictionary defined as part 
  /// of the function object in the Portable Document Format.
  /// 
  /// This element contains strongly typed getters and setters for each entry.
  /// </summary>
  /// 
  /// <remarks>
  /// So that ABCpdf does not have to decide for itself what is the best 
  /// representation for common types, strongly typed data entries (represented by 
  /// properties of type <c>bool</c>, <c>bool?</c>, <c>DateTime?</c>, etc) are left 
  /// as <c>null</c> as long as you haven't defined a value to go there.
  /// 
  /// When ABCpdf reads data objects from a PDF, the objects found by ABCpdf are 
  /// cached for less typing, and faster access.  If you change the values of 
  /// objects found by ABCpdf, and need them to be 
  /// re-read the next time they are accessed, use <see cref="Element.ClearCache"/>.
  /// </remarks>
  public class FunctionElement : Element
  {
    /// <summary>
    /// Construct a function element.
    /// </summary>
    public FunctionElement() { }
    /// <summary>
    /// Construct a function element with atom and host.
    /// </summary>
    /// <param name="atom">Atom data.</param>
    /// <param name="host">Host object.</param>
    public FunctionElement(Atom atom, IndirectObject host)
      : this()
    {
      // Assign is overridden below to also need a dictionary atom, so a non-dictionary atom throws
      // here.
      if (!Assign(atom, host)) throw new ArgumentException(amc.bkj(1512992882));
    }
    /// <summary>
    /// Construct a function element with an object.
    /// </summary>
    /// <param name="obj">Host object.</param>
    public FunctionElement(IndirectObject obj)
      : this()
    {
      if (!Assign(obj)) throw new ArgumentException(amc.bkj(1512992830));
    }
    /// <summary>
    /// Construct a function element as described by options.
    /// </summary>
    public FunctionElement(Element relation, CreationOptions options = CreationOptions.Default)
      : this()
    {
      // Unlike the full file specification, Default leaves Indirect at the base class value.
      if (options == CreationOptions.Indirect) Indirect = true;
      if (options == CreationOptions.Direct) Indirect = false;
      Create(relation.Host);
    }
    public override bool Assign(Atom atom, IndirectObject host)
    {
      // A function must be a dictionary atom; base success with any other atom type is still
      // treated as failure.
      return (base.Assign(atom, host) && Atom is DictAtom);
    }
    /// <summary>
    /// Create a copy of this object.
    /// </summary>
    /// <returns>Clone object.</returns>
    public override object Clone()
    {
      return Element.Clone<FunctionElement>(this, Indirect);
    }
    internal override void GetRequiredEntries(List<string> entries)
    {
      base.GetRequiredEntries(entries);
      // FunctionType, Domain and Range are listed as required, though validation below reports
      // only the first two when missing.
      entries.AddRange(new string[]
                {
                  amc.bkj(1513009593), amc.bkj(1513007200), amc.bkj(1513007229),
                });
    }
    /// <summary>
    /// Return the minimum acceptable PDF version for this entry of this element.
    /// </summary>
    /// <param name="entry">Entry name.</param>
    /// <returns>Version, or 0 if no minimum.</returns>
    public override PDFVersion GetEntryVersion(string entry)
    {
      var rc = base.GetEntryVersion(entry);
      if (rc != PDFVersion.None) return rc;
      if (entry == amc.bkj(1513009593))
        rc = PDFVersion.PDF10;
      else if (entry == amc.bkj(1513007200))
        rc = PDFVersion.PDF10;
      else if (entry == amc.bkj(1513007229))
        rc = PDFVersion.PDF10;
      return rc;
    }
    /// <summary>
    /// Start validation.  Useful for checking documents for conformance.
    /// </summary>
    /// <param name="validation">Validation progress.</param>
    public override void Validate(Validation validation)
    {
      try
      {
        if (!validation.Start(this)) return;
        base.Validate(validation);
        ValidationContext = validation;
        validation.Start(amc.bkj(1513009593));
        // FunctionType is required, and only its absence is checked, not the number.
        if (!EntryFunctionType.HasValue) validation.ReportMissingRequiredEntry();
        validation.Start(amc.bkj(1513007200));
        {
          var a_ = EntryDomain;
          // Domain is required; when it is missing the item loop is skipped.
          if (a_ == null) validation.ReportMissingRequiredEntry();
          if (a_ != null)
          {
            var n_ = a_.Count;
            try
            {
              // Items are read through the cached wrapper with this context so that bad numbers
              // are reported against Domain.
              mEntryDomain.ValidationContext = ValidationContext;
              for (var i_ = 0; i_ < n_; ++i_)
              {
                var obj = a_[i_];
              }
            }
            finally
            {
              mEntryDomain.ValidationContext = null;
            }
          }
        }
        validation.Start(amc.bkj(1513007229));
        {
          var a_ = EntryRange;
          // Range is optional in validation, so only a present array is read.
          if (a_ != null)
          {
            var n_ = a_.Count;
            try
            {
              mEntryRange.ValidationContext = ValidationContext;
              for (var i_ = 0; i_ < n_; ++i_)
              {
                var obj = a_[i_];
              }
            }
            finally
            {
              mEntryRange.ValidationContext = null;
            }
          }
        }
      }
      catch (Exception exception) {
        validation.ReportException(this, exception);
      }
      finally
      {
        // The context is cleared even after an exception so later reads on this element report
        // nowhere.
        ValidationContext = null;
        validation.Finish(this);
      }
    }
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> mEntryDomain;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> mEntryRange;
    /// <summary>
    /// <para>
    /// Function <b>FunctionType</b> entry.
    /// </para>
    /// <para>
    /// <b>Related Reference:</b><br/>
    /// PDF 1.7 Reference, Table 3.38, p127; PDF 2.0 Reference, Table 39, p76.
    /// </para>
    /// </summary>
    public int? EntryFunctionType
    {
      get { return GetNum(amc.bkj(1513009593)); }
      set { SetNum(amc.bkj(1513009593), value); }
    }
    /// <summary>
    /// <para>
    /// Function <b>Domain</b> entry.
    /// </para>
    /// <para>
    /// <b>Related Reference:</b><br/>
    /// PDF 1.7 Reference, Table 3.38, p127; PDF 2.0 Reference, Table 39, p76.
    /// </para>
    /// </summary>
    public System.Collections.Generic.IList<double> EntryDomain
    {
      get
      {
        if (mEntryDomain == null) mEntryDomain = base.GetAtomicArrayElement<double>(amc.bkj(1513007200), false, AtomicTypes.Numbers);
        return mEntryDomain;
      }
      set { mEntryDomain = base.SetAtomicArrayElement<double>(amc.bkj(1513007200), AtomicTypes.Numbers,
                            mEntryDomain, value); }
    }
    /// <summary>
    /// <para>
    /// Function <b>Range</b> entry.
    /// </para>
    /// <para>
    /// <b>Related Reference:</b><br/>
    /// PDF 1.7 Reference, Table 3.38, p127; PDF 2.0 Reference, Table 39, p76.
    /// </para>
    /// </summary>
    public System.Collections.Generic.IList<double> EntryRange
    {
      get
      {
        if (mEntryRange == null) mEntryRange = base.GetAtomicArrayElement<double>(amc.bkj(1513007229), false, AtomicTypes.Numbers);
        return mEntryRange;
      }
      set { mEntryRange = base.SetAtomicArrayElement<double>(amc.bkj(1513007229), AtomicTypes.Numbers,
                            mEntryRange, value); }
    }
    /// <summary>
    /// Clear the cached entry objects so that they are re-read on next access.
    /// </summary>
    public override void ClearCache()
    {
      base.ClearCache();
      // Both number arrays are cached wrappers and must be reset together with the base cache.
      mEntryDomain = null;
      mEntryRange = null;
    }
  }
}
