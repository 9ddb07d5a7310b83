/*
 * Wraps a PDF dictionary as a typed element, with get/set properties over its entries, a PDF
 * version lookup per entry, and validation. Compound entries are built lazily through GetElement,
 * GetDictElement or GetAtomicArrayElement and cached in the protected fields. Name, number and
 * string entries are read from the dictionary on every access. Validate walks the entries in a
 * fixed order, calling validation.Start with each key before checking it, and nested elements
 * validate themselves against the same Validation. ClearCache drops every cached field so later
 * reads rebuild them from the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
namespace WebAlvetor.ABCpdf14.Elements
{
  public class FormXObjectElement:XObjectElement
  {
    /// <summary>
    /// Cached wrappers for entries. Each is filled on the first read of its property, replaced by
    /// whatever the setter returns, and reset to null by ClearCache. A new cached field must be
    /// cleared there too, or a stale wrapper survives a cache clear.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected RectangleElement mEntryBBox;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> mEntryMatrix;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ResourceElement mEntryResources;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected GroupAttributesElement mEntryGroup;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ReferenceElement mEntryRef;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected DictElement<PagePieceDataElement> mEntryPieceInfo;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected OpiVersionElement mEntryOPI;
    /// <summary>
    /// Typed as Element because the EntryOC getter can store either an OptionalContentGroupElement
    /// or an OptionalContentMembershipElement here, and the setter can store other element types.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element mEntryOC;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected MeasureElement mEntryMeasure;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected PointDataElement mEntryPtData;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected DictElement<ColorSpaceElement> mEntryColorants;
    /// <summary>
    /// Every other constructor chains here first, so they all start with Indirect set to true.
    /// </summary>
    public FormXObjectElement() 
    {
      Indirect = true;
    }
    /// <summary>
    /// Throws ArgumentException when Assign rejects the atom, so a constructed instance is never
    /// left unassigned.
    /// </summary>
    public FormXObjectElement(Atom atom,IndirectObject host) : this()
    {
      if (!Assign(atom,host))
      {
        throw new ArgumentException(am.bkj(1512992882));
      }
    }
    public FormXObjectElement(IndirectObject obj):this()
    {
      if (!Assign(obj))
      {
        throw new ArgumentException(am.bkj(1512992830));
      }
    }
	/// <summary>
	/// With CreationOptions.Default neither branch runs, so Indirect stays true from this(); only
	/// Direct turns it off. The relation is used only for its Host, where Create makes the new
	/// object.
	/// </summary>
	public FormXObjectElement(Element relation, CreationOptions options=CreationOptions.Default):this()
	{
      if (options==CreationOptions.Indirect)
      {
        Indirect = true;
      }
      if (options == CreationOptions.Direct)
      {
        Indirect = false;
      }
      Create(relation.Host);
	}
    public override object Clone()
    {
      return Element.Clone(this,Indirect);
    }    
    internal override void GetRequiredEntries(List<string> entries)
    {
      base.GetRequiredEntries(entries);
      // Appends seven keys after whatever base adds. Two of them, the Subtype and BBox keys, are
      // also reported as missing by Validate when absent.
      entries.AddRange(new string[] {am.bkj(1512964490),am.bkj(1512977165),am.bkj(1512976504),am.bkj(1513008093),am.bkj(1512994313),am.bkj(1513008032),am.bkj(1512998614)});
    }
    public override PDFVersion GetEntryVersion(string entry)
    {
        // The base class is asked first, and its answer wins whenever it is not PDFVersion.None. A
        // key known to both classes therefore reports the base version, and a key unknown to both
        // returns None.
        PDFVersion version = base.GetEntryVersion(entry);
        if (version != PDFVersion.None)
        {
            return version;
        }
        if (entry == am.bkj(1512964490)) return PDFVersion.PDF10;
        if (entry == am.bkj(1513008006)) return PDFVersion.PDF10;
        if (entry == am.bkj(1512977165)) return PDFVersion.PDF10;
        if (entry == am.bkj(1512977176)) return PDFVersion.PDF10;
        if (entry == am.bkj(1512976504)) return PDFVersion.PDF12;
        if (entry == am.bkj(1513012268)) return PDFVersion.PDF14;
        if (entry == am.bkj(1513007969)) return PDFVersion.PDF14;
        if (entry == am.bkj(1512990833)) return PDFVersion.PDF14;
        if (entry == am.bkj(1512991230)) return PDFVersion.PDF13;
        if (entry == am.bkj(1513008093)) return PDFVersion.PDF13;
        if (entry == am.bkj(1512994313)) return PDFVersion.PDF13;
        if (entry == am.bkj(1513008032)) return PDFVersion.PDF13;
        // Results are flag sets: this key gives PDF12 combined with PDF20Deprecated, and the Name
        // key below combines three flags.
        if (entry == am.bkj(1513007999)) return PDFVersion.PDF12 | PDFVersion.PDF20Deprecated;
        if (entry == am.bkj(1512994458)) return PDFVersion.PDF15;
        if (entry == am.bkj(1512998614)) return PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
        if (entry == am.bkj(1513008052)) return PDFVersion.PDF17Extension3;
        if (entry == am.bkj(1513012436)) return PDFVersion.PDF17Extension3;
        if (entry == am.bkj(1513008017)) return PDFVersion.PDF14;
        if (entry == am.bkj(1513012070)) return PDFVersion.PDF14;
        return PDFVersion.None;
    }
    /// <summary>
    /// Any exception from an entry check is passed to validation.ReportException rather than
    /// thrown. The finally clears ValidationContext and calls validation.Finish(this) on every
    /// path, including the early return when Start(this) is false.
    /// </summary>
    public override void Validate(Validation validation)
    {
      try
      {
        if (!validation.Start(this))
        {
          return;
        }     
        base.Validate(validation);
        // Set only after base.Validate has run, so it is in place for this class's own checks,
        // including the metadata check below. The finally resets it.
        ValidationContext = validation;
        // The report calls take no key, so each one applies to the entry most recently passed to
        // Start. Keep every Start ahead of its checks when reordering.
        validation.Start(am.bkj(1512964490));
        string subType=EntrySubtype;
        if (subType==null)
        {
          validation.ReportMissingRequiredEntry();
        }
        // The null test stops a missing Subtype from being reported twice. A null value gives only
        // the missing-entry report; any other value unequal to the expected constant gives an
        // incorrect-value report.
        if (subType!=am.bkj(1512987384) && subType!=null)
        {
          validation.ReportIncorrectEntryValue(subType);
        }
        validation.Start(am.bkj(1513008006));
        int? formType=EntryFormType;
        // A missing FormType passes, and only a present value other than 1 is reported; for
        // example, 2 is reported as "2".
        if (formType!=null && formType!=1)
        {
          validation.ReportIncorrectEntryValue(formType.ToString());
        }
        validation.Start(am.bkj(1512977165));
        RectangleElement bbox=EntryBBox;
        if (bbox==null)
        {
          validation.ReportMissingRequiredEntry();
        }
        if (bbox!=null)
        {
          bbox.Validate(validation);
        }
        validation.Start(am.bkj(1512977176));
        var matrix=EntryMatrix;
        if (matrix!=null)
        {
          int matrixCount = matrix.Count;
          // The count is checked, but the loop still reads every element: a four-item array
          // reports (6, 4) and then reads all four values.
          if (6!=matrixCount)
          {
            validation.ReportIncorrectNumberOfEntries(6, matrixCount);
          }
          try
          {
            // mEntryMatrix is the same cached array EntryMatrix just returned, so the element
            // reads in the loop run under this validation. The finally detaches the context even
            // when a read throws.
            mEntryMatrix.ValidationContext = ValidationContext;
            for (int matrixIndex=0; matrixIndex<matrixCount; ++matrixIndex)
            {
              double val=matrix[matrixIndex];
            }
          }
          finally
          {
            mEntryMatrix.ValidationContext = null;
          }
        }
        validation.Start(am.bkj(1512976504));
        ResourceElement resources=EntryResources;
        if (resources!=null)
        {
          resources.Validate(validation);
        }
        validation.Start(am.bkj(1513012268));
        GroupAttributesElement group=EntryGroup;
        if (group!=null)
        {
          group.Validate(validation);
        }
        validation.Start(am.bkj(1513007969));
        ReferenceElement ref2=EntryRef;
        if (ref2!=null)
        {
          ref2.Validate(validation);
        }
        validation.Start(am.bkj(1512990833));
        MetadataStreamElement metadata = EntryMetadata;
        if(metadata!=null)
        {
          // A metadata element with no Ref is reported as not an indirect object, but it is still
          // validated.
          if(metadata.Ref==null && ValidationContext!=null)
          {
            ValidationContext.ReportNotIndirectObject();
          }
            metadata.Validate(validation);
        }
        validation.Start(am.bkj(1512991230));
        DictElement<PagePieceDataElement> pieceInfo=EntryPieceInfo;
        if (pieceInfo!=null)
        {
          // Null values are skipped; every other value validates itself.
          foreach(KeyValuePair<string, PagePieceDataElement> pair in pieceInfo)
          {
            if (pair.Value!=null)
            {
              pair.Value.Validate(validation);
            }
          }
        }
        validation.Start(am.bkj(1513008093));
        string lastModified=EntryLastModified;
        validation.Start(am.bkj(1512994313));
        int? structParent=EntryStructParent;
        validation.Start(am.bkj(1513008032));
        int? structParents=EntryStructParents;
        validation.Start(am.bkj(1513007999));
        OpiVersionElement oPI=EntryOPI;
        if (oPI!=null)
        {
          oPI.Validate(validation);
        }
        validation.Start(am.bkj(1512994458));
        Element oc=EntryOC;
        if (oc!=null && oc!=null)
        {
          oc.Validate(validation);
        }
        validation.Start(am.bkj(1512998614));
        string name=EntryName;
        validation.Start(am.bkj(1513008052));
        MeasureElement measure=EntryMeasure;
        if (measure!=null)
        {
          measure.Validate(validation);
        }
        validation.Start(am.bkj(1513012436));
        PointDataElement ptData=EntryPtData;
        if (ptData!=null)
        {
          ptData.Validate(validation);
        }
        validation.Start(am.bkj(1513008017));
        string markStyle=EntryMarkStyle;
        validation.Start(am.bkj(1513012070));
        DictElement<ColorSpaceElement> colorants=EntryColorants;
        if (colorants!=null)
        {
          foreach(KeyValuePair<string, ColorSpaceElement> pair in colorants)
          {
            if (pair.Value!=null)
            {
              pair.Value.Validate(validation);
            }
          }
        }
      }
      catch(Exception e)
      {
        validation.ReportException(this,e);
      }
      finally
      {
        ValidationContext = null;
        validation.Finish(this);
      }
    }
    /// <summary>
    /// Name, number and string entries are not cached: each get reads the dictionary, and each set
    /// writes it directly.
    /// </summary>
    public string EntrySubtype
    {
      get
      {
        return GetName(am.bkj(1512964490));
      }
      set
      {
        SetName(am.bkj(1512964490),value);
      }
    }
    public int? EntryFormType
    {
      get
      {
        return GetNum(am.bkj(1513008006));
      }
      set
      {
        SetNum(am.bkj(1513008006),value);
      }
    }
    /// <summary>
    /// Lazy getter: the wrapper is built on the first read and cached. If GetElement returns null,
    /// the field stays null and the next read calls it again.
    /// </summary>
    public RectangleElement EntryBBox
    {
      get
      {
        if(mEntryBBox==null)
        {
          mEntryBBox=GetElement<RectangleElement>(am.bkj(1512977165),false, null); 
        }
        return mEntryBBox;
      }
      set
      {
        // The cache holds SetElement's result, keeping the field in step with what was stored.
        mEntryBBox=SetElement<RectangleElement>(am.bkj(1512977165),false, null, value);
      }
    }
    public IList<double> EntryMatrix
    {
      get
      {
        if(mEntryMatrix==null)
        {
          mEntryMatrix=GetAtomicArrayElement<double>(am.bkj(1512977176),false, AtomicTypes.Numbers);
        }
        return mEntryMatrix;
      }
      set
      {
        // Unlike the SetElement setters, SetAtomicArrayElement also receives the currently cached
        // array.
        mEntryMatrix=SetAtomicArrayElement<double>(am.bkj(1512977176),AtomicTypes.Numbers, mEntryMatrix, value);
      }
    }
    public ResourceElement EntryResources
    {
      get
      {
        if(mEntryResources==null)
        {
          mEntryResources=GetElement<ResourceElement>(am.bkj(1512976504),false, null); 
        }
        return mEntryResources;
      }
      set
      {
        mEntryResources=SetElement<ResourceElement>(am.bkj(1512976504),false, null, value);
      }
    }
    public GroupAttributesElement EntryGroup
    {
      get
      {
        if(mEntryGroup==null)
        {
          mEntryGroup=GetElement<GroupAttributesElement>(am.bkj(1513012268),false, null); 
        }
        return mEntryGroup;
      }
      set
      {
        mEntryGroup=SetElement<GroupAttributesElement>(am.bkj(1513012268),false, null, value);
      }
    }
    public ReferenceElement EntryRef
    {
      get
      {
        if(mEntryRef==null)
        {
          mEntryRef=GetElement<ReferenceElement>(am.bkj(1513007969),false, null); 
        }
        return mEntryRef;
      }
      set
      {
        mEntryRef=SetElement<ReferenceElement>(am.bkj(1513007969),false, null, value);
      }
    }
    public DictElement<PagePieceDataElement> EntryPieceInfo
    {
      get
      {
        if(mEntryPieceInfo==null)
        {
          mEntryPieceInfo=GetDictElement<PagePieceDataElement>(am.bkj(1512991230),false, null); 
        }
        return mEntryPieceInfo;
      }
      set
      {
        mEntryPieceInfo=SetDictElement<PagePieceDataElement>(am.bkj(1512991230),false, null, value);
      }
    }
    public string EntryLastModified
    {
      get
      {
        return GetString(am.bkj(1513008093));
      }
      set
      {
        SetString(am.bkj(1513008093),value);
      }
    }
    public int? EntryStructParent
    {
      get
      {
        return GetNum(am.bkj(1512994313));
      }
      set
      {
        SetNum(am.bkj(1512994313),value);
      }
    }
    public int? EntryStructParents
    {
      get
      {
        return GetNum(am.bkj(1513008032));
      }
      set
      {
        SetNum(am.bkj(1513008032),value);
      }
    }
    public OpiVersionElement EntryOPI
    {
      get
      {
        if(mEntryOPI==null)
        {
          mEntryOPI=GetElement<OpiVersionElement>(am.bkj(1513007999),false, null); 
        }
        return mEntryOPI;
      }
      set
      {
        mEntryOPI=SetElement<OpiVersionElement>(am.bkj(1513007999),false, null, value);
      }
    }
    public Element EntryOC
    {
      get
      {
        if(mEntryOC==null)
        {
          // Reads the raw atom and resolves it through Host before looking inside it.
          Atom atom = DictAtom[am.bkj(1512994458)];
          Atom resolved = Host.Resolve(atom);
          if(resolved!=null )
          {
            // If the resolved dictionary's am.bkj(1512978064) entry is a name atom whose text
            // equals am.bkj(1512993940), the entry is wrapped as an OptionalContentGroupElement.
            // Any other dictionary, a non-name value there, or a non-dictionary atom gets an
            // OptionalContentMembershipElement. When Resolve returns null, nothing is cached and
            // the next read retries.
            if (resolved is DictAtom && ((DictAtom)resolved)[am.bkj(1512978064)] is NameAtom &&((NameAtom)((DictAtom)resolved)[am.bkj(1512978064)]).Text==am.bkj(1512993940))
            {
              mEntryOC=GetElement<OptionalContentGroupElement>(am.bkj(1512994458),false, null);
            }
            else
            {
              mEntryOC=GetElement<OptionalContentMembershipElement>(am.bkj(1512994458),false, null);
            }
          }
        }
        return mEntryOC;
      }
      set
      {
        // The runtime type picks the SetElement call. The two optional-content types keep their
        // own type, any other non-null element goes through ElementFactories.AutodetectFactory,
        // and null is passed on with no factory.
        if(value is OptionalContentGroupElement)
        {
          mEntryOC=SetElement<OptionalContentGroupElement>(am.bkj(1512994458),false, null, value as OptionalContentGroupElement);
        }
        else if(value is OptionalContentMembershipElement)
        {
          mEntryOC=SetElement<OptionalContentMembershipElement>(am.bkj(1512994458),false, null, value as OptionalContentMembershipElement);
        }
        else if(value!=null )
        {
          mEntryOC=SetElement<Element>(am.bkj(1512994458),false, ElementFactories.AutodetectFactory, value);
        }
        else
        {
          mEntryOC=SetElement<Element>(am.bkj(1512994458),false, null, null);
        }
      }
    }
    public string EntryName
    {
      get
      {
        return GetName(am.bkj(1512998614));
      }
      set
      {
        SetName(am.bkj(1512998614),value);
      }
    }
    public MeasureElement EntryMeasure
    {
      get
      {
        if(mEntryMeasure==null)
        {
          // This entry is built through ElementFactories.MeasureElementFactory on both get and
          // set, where most entries here pass no factory.
          mEntryMeasure=GetElement<MeasureElement>(am.bkj(1513008052),false, ElementFactories.MeasureElementFactory); 
        }
        return mEntryMeasure;
      }
      set
      {
        mEntryMeasure=SetElement<MeasureElement>(am.bkj(1513008052),false, ElementFactories.MeasureElementFactory, value);
      }
    }
    public PointDataElement EntryPtData
    {
      get
      {
        if(mEntryPtData==null)
        {
          mEntryPtData=GetElement<PointDataElement>(am.bkj(1513012436),false, null); 
        }
        return mEntryPtData;
      }
      set
      {
        mEntryPtData=SetElement<PointDataElement>(am.bkj(1513012436),false, null, value);
      }
    }
    public string EntryMarkStyle
    {
      get
      {
        return GetString(am.bkj(1513008017));
      }
      set
      {
        SetString(am.bkj(1513008017),value);
      }
    }
    public DictElement<ColorSpaceElement> EntryColorants
    {
      get
      {
        if(mEntryColorants==null)
        {
          // Both get and set use ElementFactories.ColorSpaceFactory to build the dictionary's
          // values.
          mEntryColorants=GetDictElement<ColorSpaceElement>(am.bkj(1513012070),false, ElementFactories.ColorSpaceFactory); 
        }
        return mEntryColorants;
      }
      set
      {
        mEntryColorants=SetDictElement<ColorSpaceElement>(am.bkj(1513012070),false, ElementFactories.ColorSpaceFactory, value);
      }
    }
    /// <summary>
    /// Calls base first, then nulls each cached wrapper so the next property read rebuilds it from
    /// the dictionary. The uncached name, number and string entries need no reset.
    /// </summary>
    public override void ClearCache()
    {
      base.ClearCache();
      mEntryBBox=null;
      mEntryMatrix=null;
      mEntryResources=null;
      mEntryGroup=null;
      mEntryRef=null;
      mEntryPieceInfo=null;
      mEntryOPI=null;
      mEntryOC=null;
      mEntryMeasure=null;
      mEntryPtData=null;
      mEntryColorants=null;
    }
  }
}
