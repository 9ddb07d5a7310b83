using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using amc = WebAlvetor.ABCpdf11.am;

namespace WebAlvetor.ABCpdf11.Elements
{
  /// <summary>
  /// This class encapsulates the geographic coordinate system dictionary defined as part 
  /// of the measure object in the Portable Document Format.
  /// 
  /// This element contains strongly typed getters and setters for each entry.
  /// </summary>
  /// 
  /// <remarks>
  /// So that ABCpdf does not have to decide for itself what is the best 
  /// representation for common types, strongly typed data entries (represented by 
  /// properties of type <c>bool</c>, <c>bool?</c>, <c>DateTime?</c>, etc) are left 
  /// as <c>null</c> as long as you haven't defined a value to go there.
  /// </remarks>
  public class GeographicCoordinateSystemElement : Element
  {
    /// <summary>
    /// Construct a geographic coordinate system element.
    /// </summary>
    public GeographicCoordinateSystemElement() { }
    /// <summary>
    /// Construct a geographic coordinate system element with atom and host.
    /// </summary>
    /// <param name="atom">Atom data.</param>
    /// <param name="host">Host object.</param>
    public GeographicCoordinateSystemElement(Atom atom, IndirectObject host)
      : this()
    {
      if (!Assign(atom, host)) throw new ArgumentException(amc.bkj(1512992882));
    }
    /// <summary>
    /// Construct a geographic coordinate system element with an object.
    /// </summary>
    /// <param name="obj">Host object.</param>
    public GeographicCoordinateSystemElement(IndirectObject obj)
      : this()
    {
      if (!Assign(obj)) throw new ArgumentException(amc.bkj(1512992830));
    }
    /// <summary>
    /// Construct a geographic coordinate system element as described by options.
    /// </summary>
    public GeographicCoordinateSystemElement(Element relation, CreationOptions options = CreationOptions.Default)
      : this()
    {
      // Default keeps the base Indirect setting; only Indirect and Direct change it.
      if (options == CreationOptions.Indirect) Indirect = true;
      if (options == CreationOptions.Direct) Indirect = false;
      Create(relation.Host);
    }
    public override bool Assign(Atom atom, IndirectObject host)
    {
      // A geographic coordinate system must be a dictionary, so any other atom type makes Assign
      // fail.
      return (base.Assign(atom, host) && Atom is DictAtom);
    }
    /// <summary>
    /// Create a copy of this object.
    /// </summary>
    /// <returns>Clone object.</returns>
    public override object Clone()
    {
      return Element.Clone<GeographicCoordinateSystemElement>(this, Indirect);
    }
    internal override void GetRequiredEntries(List<string> entries)
    {
      base.GetRequiredEntries(entries);
      // Only Type is required here, so EPSG and WKT are left to the caller.
      entries.AddRange(new string[]
                {
                  amc.bkj(1512978064),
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
      // Every entry of this dictionary needs the same extension level of PDF 1.7.
      if (entry == amc.bkj(1512978064))
        rc = PDFVersion.PDF17Extension3;
      else if (entry == amc.bkj(1513007177))
        rc = PDFVersion.PDF17Extension3;
      else if (entry == amc.bkj(1513007172))
        rc = PDFVersion.PDF17Extension3;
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
        validation.Start(amc.bkj(1512978064));
        {
          var a_ = EntryType;
          // Type is required here, unlike the file specification, so absence is reported as well
          // as a wrong name.
          if (a_ == null) validation.ReportMissingRequiredEntry();
          if (a_ != null && a_ != amc.bkj(1513012443))
            validation.ReportIncorrectEntryValue(a_);
        }
        validation.Start(amc.bkj(1513007177));
        {
          // EPSG and WKT are only read, so validation finds nothing beyond typing problems raised
          // by the getters.
          var a_ = EntryEPSG;
        }
        validation.Start(amc.bkj(1513007172));
        {
          var a_ = EntryWKT;
        }
      }
      catch (Exception exception) {
        validation.ReportException(this, exception);
      }
      finally
      {
        ValidationContext = null;
        validation.Finish(this);
      }
    }
    /// <summary>
    /// <para>
    /// Geographic coordinate system <b>Type</b> value.
    /// </para>
    /// <para>
    /// It is recommended that <see cref="EntryType"/> not be set explicitly, and should be left 
    /// to its default <c>'null'</c> value.  When the data is validated or 
    /// otherwise processed internally, ABCpdf will always infer the correct 
    /// value.
    /// </para>
    /// <para>
    /// <b>Common Uses:</b> <c>"GEOGCS"</c>, <c>null</c>.
    /// </para>
    /// <para>
    /// <b>Related Reference:</b><br/>
    /// PDF 1.7 Reference, Table 3.30, p115; PDF 2.0 Reference, Table 30, p57.
    /// </para>
    /// </summary>
    public string EntryType
    {
      get { return GetName(amc.bkj(1512978064)); }
      set { SetName(amc.bkj(1512978064), value); }
    }
    /// <summary>
    /// <para>
    /// Geographic coordinate system <b>EPSG</b> entry.
    /// </para>
    /// </summary>
    public int? EntryEPSG
    {
      get { return GetNum(amc.bkj(1513007177)); }
      set { SetNum(amc.bkj(1513007177), value); }
    }
    /// <summary>
    /// <para>
    /// Geographic coordinate system <b>WKT</b> entry.
    /// </para>
    /// <para>
    /// <b>Related Reference:</b><br/>
    /// PDF 1.7 Reference, Table 3.30, p115; PDF 2.0 Reference, Table 30, p57.
    /// </para>
    /// </summary>
    public string EntryWKT
    {
      get { return GetString(amc.bkj(1513007172)); }
      set { SetString(amc.bkj(1513007172), value); }
    }
    /// <summary>
    /// Clear the cached entry objects so that they are re-read on next access.
    /// </summary>
    public override void ClearCache()
    {
      // This class caches no entry objects, so only the base cache needs clearing.
      base.ClearCache();
    }
  }
}
