using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using amc = WebAlvetor.ABCpdf11.am;

namespace WebAlvetor.ABCpdf11.Elements
{
  /// <summary>
  /// This class encapsulates the full file specification dictionary defined as part 
  /// of the file specification object in the Portable Document Format.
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
  public class FullFileSpecificationElement : FileSpecificationElement
  {
    /// <summary>
    /// Construct an indirect full file specification element.
    /// </summary>
    public FullFileSpecificationElement() { Indirect = true; }
    /// <summary>
    /// Construct a full file specification element with atom and host.
    /// </summary>
    /// <param name="atom">Atom data.</param>
    /// <param name="host">Host object.</param>
    public FullFileSpecificationElement(Atom atom, IndirectObject host)
      : this()
    {
      // Assign returns false when the atom and host cannot back this element, and the constructor
      // turns that into an exception so a half-built wrapper is never returned.
      if (!Assign(atom, host)) throw new ArgumentException(amc.bkj(1512992882));
    }
    /// <summary>
    /// Construct a full file specification element with an object.
    /// </summary>
    /// <param name="obj">Host object.</param>
    public FullFileSpecificationElement(IndirectObject obj)
      : this()
    {
      // A failed Assign on the host object throws here instead of leaving a wrapper with no
      // underlying data.
      if (!Assign(obj)) throw new ArgumentException(amc.bkj(1512992830));
    }
    /// <summary>
    /// Construct a full file specification element as described by options.
    /// </summary>
    public FullFileSpecificationElement(Element relation, CreationOptions options = CreationOptions.Default)
      : this()
    {
      // Default leaves Indirect as the parameterless constructor set it, which is true, so only an
      // explicit Direct makes the dictionary direct.
      if (options == CreationOptions.Indirect) Indirect = true;
      if (options == CreationOptions.Direct) Indirect = false;
      // The new dictionary is created in the same document as the relation, so relation must not
      // be null.
      Create(relation.Host);
    }
    /// <summary>
    /// Create a copy of this object.
    /// </summary>
    /// <returns>Clone object.</returns>
    public override object Clone()
    {
      // The clone keeps this element's Indirect setting, so a direct specification clones to a
      // direct one.
      return Element.Clone<FullFileSpecificationElement>(this, Indirect);
    }
    internal override void GetRequiredEntries(List<string> entries)
    {
      // Base entries come first and this class only appends, so the list is cumulative across the
      // hierarchy.
      base.GetRequiredEntries(entries);
      entries.AddRange(new string[]
                {
                  amc.bkj(1512980394), amc.bkj(1512980445), amc.bkj(1512980315), amc.bkj(1513007265),
                });
    }
    /// <summary>
    /// Return the minimum acceptable PDF version for this entry of this element.
    /// </summary>
    /// <param name="entry">Entry name.</param>
    /// <returns>Version, or 0 if no minimum.</returns>
    public override PDFVersion GetEntryVersion(string entry)
    {
      // A version known to the base class wins, and the chain below is consulted only when the
      // base returns None.
      var rc = base.GetEntryVersion(entry);
      if (rc != PDFVersion.None) return rc;
      // The first matching name decides; an unknown entry falls through and None is returned.
      if (entry == amc.bkj(1512978064))
        rc = PDFVersion.PDF10;
      else if (entry == amc.bkj(1513010685))
        rc = PDFVersion.PDF10;
      else if (entry == amc.bkj(1512980394))
        rc = PDFVersion.PDF10;
      else if (entry == amc.bkj(1512980445))
        rc = PDFVersion.PDF17;
      else if (entry == amc.bkj(1512980386))
        rc = PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
      else if (entry == amc.bkj(1512980408))
        rc = PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
      else if (entry == amc.bkj(1512980406))
        rc = PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
      else if (entry == amc.bkj(1512997238))
        rc = PDFVersion.PDF10;
      else if (entry == amc.bkj(1512991402))
        rc = PDFVersion.PDF12;
      else if (entry == amc.bkj(1512980315))
        rc = PDFVersion.PDF13;
      else if (entry == amc.bkj(1512980304))
        rc = PDFVersion.PDF13;
      else if (entry == amc.bkj(1512991788))
        rc = PDFVersion.PDF16;
      else if (entry == amc.bkj(1513010586))
        rc = PDFVersion.PDF17;
      else if (entry == amc.bkj(1513010579))
        rc = PDFVersion.PDF17Extension3;
      else if (entry == amc.bkj(1513007265))
        rc = PDFVersion.PDF20;
      else if (entry == amc.bkj(1513007294))
        rc = PDFVersion.PDF20;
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
        // When Start returns false the element is not checked again, but the finally block below
        // still runs Finish and clears the context.
        if (!validation.Start(this)) return;
        base.Validate(validation);
        // The context is set only after base validation, because the base may set and clear its
        // own context.
        ValidationContext = validation;
        validation.Start(amc.bkj(1512978064));
        {
          var a_ = EntryType;
          // Type is optional here, so only a present value other than the one expected name is
          // reported.
          if (a_ != null && a_ != amc.bkj(1513012280))
            validation.ReportIncorrectEntryValue(a_);
        }
        validation.Start(amc.bkj(1513010685));
        {
          // Reading the entry runs the typed getter, so a badly typed value can surface through
          // the context set above.
          var a_ = EntryFS;
        }
        validation.Start(amc.bkj(1512980394));
        {
          var a_ = EntryF;
        }
        validation.Start(amc.bkj(1512980445));
        {
          var a_ = EntryUF;
        }
        validation.Start(amc.bkj(1512980386));
        {
          var a_ = EntryDOS;
        }
        validation.Start(amc.bkj(1512980408));
        {
          var a_ = EntryMac;
        }
        validation.Start(amc.bkj(1512980406));
        {
          var a_ = EntryUnix;
        }
        validation.Start(amc.bkj(1512997238));
        {
          var a_ = EntryID;
          if (a_ != null)
          {
            var n_ = a_.Count;
            // ID must have exactly two strings; any other count is reported but the items are
            // still visited.
            if (n_ != 2) validation.ReportIncorrectNumberOfEntries(2, n_);
            try
            {
              // The array wrapper reports through this element's context only while its items are
              // read, and the finally clears it even if a read throws.
              mEntryID.ValidationContext = ValidationContext;
              for (var i_ = 0; i_ < n_; ++i_)
              {
                var obj = a_[i_];
              }
            }
            finally
            {
              mEntryID.ValidationContext = null;
            }
          }
        }
        validation.Start(amc.bkj(1512991402));
        {
          var a_ = EntryV;
        }
        validation.Start(amc.bkj(1512980315));
        {
          var a_ = EntryEF;
          // Nested dictionaries validate themselves with the same progress object, so their
          // reports nest under this entry.
          if (a_ != null) a_.Validate(validation);
        }
        validation.Start(amc.bkj(1512980304));
        {
          var a_ = EntryRF;
          if (a_ != null) a_.Validate(validation);
        }
        validation.Start(amc.bkj(1512991788));
        {
          var a_ = EntryDesc;
        }
        validation.Start(amc.bkj(1513010586));
        {
          var a_ = EntryCI;
          if (a_ != null)
          {
            // CI and Thumb must be indirect, so a value with no reference is reported before it is
            // validated.
            if (a_.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
            a_.Validate(validation);
          }
        }
        validation.Start(amc.bkj(1513010579));
        {
          var a_ = EntryThumb;
          if (a_ != null)
          {
            if (a_.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
            a_.Validate(validation);
          }
        }
        validation.Start(amc.bkj(1513007265));
        {
          var a_ = EntryEP;
          if (a_ != null) a_.Validate(validation);
        }
        validation.Start(amc.bkj(1513007294));
        {
          var a_ = EntryAFRelationship;
          // AFRelationship is optional; a present name outside the seven allowed ones is reported.
          if (a_ != null
              && a_ != amc.bkj(1512998307)
              && a_ != amc.bkj(1512991248)
              && a_ != amc.bkj(1513011167)
              && a_ != amc.bkj(1513007249)
              && a_ != amc.bkj(1512991848)
              && a_ != amc.bkj(1513007235)
              && a_ != amc.bkj(1512970710))
            validation.ReportIncorrectEntryValue(a_);
        }
      }
      catch (Exception exception) {
        // Any exception is recorded as a validation finding for this element rather than ending
        // the whole validation run.
        validation.ReportException(this, exception);
      }
      finally
      {
        // Clearing the context before Finish stops later property reads from reporting into a
        // finished validation.
        ValidationContext = null;
        validation.Finish(this);
      }
    }
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<string> mEntryID;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected EmbeddedFileSetElement mEntryEF;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected RelatedFileSetElement mEntryRF;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected CollectionItemElement mEntryCI;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ImageXObjectElement mEntryThumb;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected EncryptedPayloadElement mEntryEP;
    /// <summary>
    /// <para>
    /// Object <b>Type</b> value.
    /// </para>
    /// <para>
    /// It is recommended that <see cref="EntryType"/> not be set explicitly, and should be left 
    /// to its default <c>'null'</c> value.  When the data is validated or 
    /// otherwise processed internally, ABCpdf will always infer the correct 
    /// value.
    /// </para>
    /// <para>
    /// <b>Common Uses:</b> <c>"Filespec"</c>, <c>null</c>.
    /// </para>
    /// <para>
    /// <b>Related Reference:</b><br/>
    /// PDF 1.7 Reference, Table 3.2, p73; PDF 2.0 Reference, Table 18, p62.
    /// </para>
    /// </summary>
    public string EntryType
    {
      get { return GetName(amc.bkj(1512978064)); }
      set { SetName(amc.bkj(1512978064), value); }
    }
    /// <summary>
    /// <para>
    /// File specification <b>FS</b> entry.
    /// </para>
    /// <para>
    /// <b>Common Uses:</b> <c>"URL"</c>, <c>null</c>.
    /// </para>
    /// <para>
    /// <b>Related Reference:</b><br/>
    /// PDF 1.7 Reference, Table 3.41, p137; PDF 2.0 Reference, Table 42, p94.
    /// </para>
    /// </summary>
    public string EntryFS
    {
      get { return GetName(amc.bkj(1513010685)); }
      set { SetName(amc.bkj(1513010685), value); }
    }
    /// <summary>
    /// <para>
    /// File specification <b>F</b> entry.
    /// </para>
    /// <para>
    /// <b>Related Reference:</b><br/>
    /// PDF 1.7 Reference, Table 3.41, p137; PDF 2.0 Reference, Table 42, p94.
    /// </para>
    /// </summary>
    public string EntryF
    {
      get { return GetString(amc.bkj(1512980394)); }
      set { SetString(amc.bkj(1512980394), value); }
    }
    /// <summary>
    /// <para>
    /// File specification <b>UF</b> entry.
    /// </para>
    /// <para>
    /// <b>Related Reference:</b><br/>
    /// PDF 1.7 Reference, Table 3.41, p137; PDF 2.0 Reference, Table 42, p94.
    /// </para>
    /// </summary>
    public string EntryUF
    {
      get { return GetString(amc.bkj(1512980445)); }
      set { SetString(amc.bkj(1512980445), value); }
    }
    /// <summary>
    /// <para>
    /// File specification <b>DOS</b> entry.
    /// </para>
    /// <para>
    /// <b>Related Reference:</b><br/>
    /// PDF 1.7 Reference, Table 3.41, p137; PDF 2.0 Reference, Table 42, p94.
    /// </para>
    /// </summary>
    public string EntryDOS
    {
      get { return GetString(amc.bkj(1512980386)); }
      set { SetString(amc.bkj(1512980386), value); }
    }
    /// <summary>
    /// <para>
    /// File specification <b>Mac</b> entry.
    /// </para>
    /// <para>
    /// <b>Related Reference:</b><br/>
    /// PDF 1.7 Reference, Table 3.41, p137; PDF 2.0 Reference, Table 42, p94.
    /// </para>
    /// </summary>
    public string EntryMac
    {
      get { return GetString(amc.bkj(1512980408)); }
      set { SetString(amc.bkj(1512980408), value); }
    }
    /// <summary>
    /// <para>
    /// File specification <b>Unix</b> entry.
    /// </para>
    /// <para>
    /// <b>Related Reference:</b><br/>
    /// PDF 1.7 Reference, Table 3.41, p137; PDF 2.0 Reference, Table 42, p94.
    /// </para>
    /// </summary>
    public string EntryUnix
    {
      get { return GetString(amc.bkj(1512980406)); }
      set { SetString(amc.bkj(1512980406), value); }
    }
    /// <summary>
    /// <para>
    /// File specification <b>ID</b> entry.
    /// </para>
    /// <para>
    /// <b>Related Reference:</b><br/>
    /// PDF 1.7 Reference, Table 3.41, p137; PDF 2.0 Reference, Table 42, p94.
    /// </para>
    /// </summary>
    public System.Collections.Generic.IList<string> EntryID
    {
      get
      {
        // The array wrapper is fetched once and cached; the false argument does not create the
        // entry when it is missing, so this can return null.
        if (mEntryID == null) mEntryID = base.GetAtomicArrayElement<string>(amc.bkj(1512997238), false, AtomicTypes.Strings);
        return mEntryID;
      }
      // The setter writes the array and keeps the returned wrapper as the cache, so the getter and
      // setter stay in step.
      set { mEntryID = base.SetAtomicArrayElement<string>(amc.bkj(1512997238), AtomicTypes.Strings,
                            mEntryID, value); }
    }
    /// <summary>
    /// <para>
    /// File specification <b>V</b> entry.
    /// </para>
    /// <para>
    /// <b>Related Reference:</b><br/>
    /// PDF 1.7 Reference, Table 3.41, p137; PDF 2.0 Reference, Table 42, p94.
    /// </para>
    /// </summary>
    public bool? EntryV
    {
      get { return GetBool(amc.bkj(1512991402)); }
      set { SetBool(amc.bkj(1512991402), value); }
    }
    /// <summary>
    /// <para>
    /// File specification <b>EF</b> entry.
    /// </para>
    /// <para>
    /// <b>Related Reference:</b><br/>
    /// PDF 1.7 Reference, Table 3.41, p137; PDF 2.0 Reference, Table 42, p94.
    /// </para>
    /// </summary>
    public EmbeddedFileSetElement EntryEF
    {
      get
      {
        if (mEntryEF == null) mEntryEF = base.GetElement<EmbeddedFileSetElement>(amc.bkj(1512980315), false, null);
        return mEntryEF;
      }
      set { mEntryEF = base.SetElement<EmbeddedFileSetElement>(amc.bkj(1512980315), false, null, value); }
    }
    /// <summary>
    /// <para>
    /// File specification <b>RF</b> entry.
    /// </para>
    /// <para>
    /// <b>Related Reference:</b><br/>
    /// PDF 1.7 Reference, Table 3.41, p137; PDF 2.0 Reference, Table 42, p94.
    /// </para>
    /// </summary>
    public RelatedFileSetElement EntryRF
    {
      get
      {
        if (mEntryRF == null) mEntryRF = base.GetElement<RelatedFileSetElement>(amc.bkj(1512980304), false, null);
        return mEntryRF;
      }
      set { mEntryRF = base.SetElement<RelatedFileSetElement>(amc.bkj(1512980304), false, null, value); }
    }
    /// <summary>
    /// <para>
    /// File specification <b>Desc</b> entry.
    /// </para>
    /// </summary>
    public string EntryDesc
    {
      get { return GetString(amc.bkj(1512991788)); }
      set { SetString(amc.bkj(1512991788), value); }
    }
    /// <summary>
    /// <para>
    /// <b>CI</b> element indirect property.
    /// </para>
    /// </summary>
    public CollectionItemElement EntryCI
    {
      get
      {
        // True here marks the entry as held indirectly, unlike EF, RF and EP, which pass false.
        if (mEntryCI == null) mEntryCI = base.GetElement<CollectionItemElement>(amc.bkj(1513010586), true, null);
        return mEntryCI;
      }
      set { mEntryCI = base.SetElement<CollectionItemElement>(amc.bkj(1513010586), true, null, value); }
    }
    /// <summary>
    /// <para>
    /// <b>Thumb</b> element indirect property.
    /// </para>
    /// </summary>
    public ImageXObjectElement EntryThumb
    {
      get
      {
        if (mEntryThumb == null) mEntryThumb = base.GetElement<ImageXObjectElement>(amc.bkj(1513010579), true, null);
        return mEntryThumb;
      }
      set { mEntryThumb = base.SetElement<ImageXObjectElement>(amc.bkj(1513010579), true, null, value); }
    }
    /// <summary>
    /// <para>
    /// File specification <b>EP</b> entry.
    /// </para>
    /// <para>
    /// <b>Related Reference:</b><br/>
    /// PDF 2.0 Reference, Table 44, p105.
    /// </para>
    /// </summary>
    public EncryptedPayloadElement EntryEP
    {
      get
      {
        if (mEntryEP == null) mEntryEP = base.GetElement<EncryptedPayloadElement>(amc.bkj(1513007265), false, null);
        return mEntryEP;
      }
      set { mEntryEP = base.SetElement<EncryptedPayloadElement>(amc.bkj(1513007265), false, null, value); }
    }
    /// <summary>
    /// <para>
    /// File specification <b>AFRelationship</b> entry.
    /// </para>
    /// </summary>
    public string EntryAFRelationship
    {
      get { return GetName(amc.bkj(1513007294)); }
      set { SetName(amc.bkj(1513007294), value); }
    }
    /// <summary>
    /// Clear the cached entry objects so that they are re-read on next access.
    /// </summary>
    public override void ClearCache()
    {
      base.ClearCache();
      // Every cached wrapper field must be reset here, or a stale object would be returned after
      // the underlying data changes.
      mEntryID = null;
      mEntryEF = null;
      mEntryRF = null;
      mEntryCI = null;
      mEntryThumb = null;
      mEntryEP = null;
    }
  }
}
