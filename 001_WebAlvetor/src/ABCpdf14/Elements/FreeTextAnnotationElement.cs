/*
 * Exposes an annotation dictionary's entries as typed properties on top of
 * MarkupAnnotationElement, adding its own required keys, a version lookup per key, and validation.
 * Four entries are wrapped objects cached in fields after their first read; the rest are read from
 * the dictionary on every access. Validate runs the base checks first. It then checks each entry
 * in turn after naming its key with validation.Start, reporting missing or out-of-range values
 * instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
namespace WebAlvetor.ABCpdf14.Elements
{
  public class FreeTextAnnotationElement:MarkupAnnotationElement
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> mEntryCL;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected BorderEffectElement mEntryBE;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected RectangleElement mEntryRD;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected BorderStyleElement mEntryBS;
    /// <summary>
    /// The other constructors chain here, and the relation constructor changes Indirect only for
    /// CreationOptions.Direct.
    /// </summary>
    public FreeTextAnnotationElement() 
    {
      Indirect = true;
    }
    public FreeTextAnnotationElement(Atom atom,IndirectObject host) : this()
    {
      if (!Assign(atom,host))
      {
        throw new ArgumentException(am.bkj(1512992882));
      }
    }
    public FreeTextAnnotationElement(IndirectObject obj):this()
    {
      if (!Assign(obj))
      {
        throw new ArgumentException(am.bkj(1512992830));
      }
    }
	public FreeTextAnnotationElement(Element relation, CreationOptions options=CreationOptions.Default):this()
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
      // Appends two keys after the base list; Validate reports each one as missing when absent.
      entries.AddRange(new string[] {am.bkj(1512964490),am.bkj(1513010233)});
    }
    public override PDFVersion GetEntryVersion(string entry)
    {
        // The base answer wins unless it is PDFVersion.None.
        PDFVersion version = base.GetEntryVersion(entry);
        if (version != PDFVersion.None)
        {
            return version;
        }
        if (entry == am.bkj(1512964490)) return PDFVersion.PDF10;
        if (entry == am.bkj(1513010233)) return PDFVersion.PDF10;
        if (entry == am.bkj(1513010179)) return PDFVersion.PDF14;
        if (entry == am.bkj(1513011559)) return PDFVersion.PDF15;
        if (entry == am.bkj(1513007989)) return PDFVersion.PDF16;
        if (entry == am.bkj(1512991598)) return PDFVersion.PDF16;
        if (entry == am.bkj(1512992558)) return PDFVersion.PDF16;
        if (entry == am.bkj(1512991640)) return PDFVersion.PDF16;
        if (entry == am.bkj(1512992600)) return PDFVersion.PDF16;
        // This key's version depends on the current EntryLE value, which is passed with PDF16 to
        // AnnotationElement.GetLineEndingVersion.
        if (entry == am.bkj(1513007938)) return AnnotationElement.GetLineEndingVersion(EntryLE, PDFVersion.PDF16);
        return PDFVersion.None;
    }
    /// <summary>
    /// A thrown exception is passed to validation.ReportException. The finally clears
    /// ValidationContext and calls Finish on every path, including the early return when
    /// Start(this) is false.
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
        ValidationContext = validation;
        validation.Start(am.bkj(1512964490));
        string subType=EntrySubtype;
        if (subType==null)
        {
          validation.ReportMissingRequiredEntry();
        }
        // A null Subtype gets only the missing-entry report; a present Subtype must equal one
        // constant.
        if (subType!=am.bkj(1513010005) && subType!=null)
        {
          validation.ReportIncorrectEntryValue(subType);
        }
        validation.Start(am.bkj(1513010233));
        string da=EntryDA;
        if (da==null)
        {
          validation.ReportMissingRequiredEntry();
        }
        validation.Start(am.bkj(1513010179));
        int? q=EntryQ;
        // Comparisons with a null int? are false, so a missing Q passes. Values 0 to 2 pass, while
        // -1 or 3 is reported once, by one of the two checks.
        if (q<0)
        {
          validation.ReportIncorrectEntryValue(q.ToString());
        }
        if (q>2)
        {
          validation.ReportIncorrectEntryValue(q.ToString());
        }
        validation.Start(am.bkj(1513011559));
        string ds = EntryDS;
        validation.Start(am.bkj(1513007989));
        var cl=EntryCL;
        if (cl!=null)
        {
          int clCount = cl.Count;
          try
          {
            // The array returned by EntryCL is the cached field, so it holds the context while
            // each element is read. The finally removes the context even if a read throws. No
            // element count is enforced for this entry.
            mEntryCL.ValidationContext = ValidationContext;
            for (int clIndex=0; clIndex<clCount; ++clIndex)
            {
              double val=cl[clIndex];
            }
          }
          finally
          {
            mEntryCL.ValidationContext = null;
          }
        }
        validation.Start(am.bkj(1512991598));
        string it=EntryIT;
        // IT must be one of three constants or absent. The first of them is the same constant that
        // Subtype is required to equal.
        if (it!=am.bkj(1513010005) && it!=am.bkj(1513007963) && it!=am.bkj(1513007917) && it!=null)
        {
          validation.ReportIncorrectEntryValue(it);
        }
        validation.Start(am.bkj(1512992558));
        BorderEffectElement be=EntryBE;
        if (be!=null)
        {
          be.Validate(validation);
        }
        validation.Start(am.bkj(1512991640));
        RectangleElement rD=EntryRD;
        if (rD!=null)
        {
          rD.Validate(validation);
        }
        validation.Start(am.bkj(1512992600));
        BorderStyleElement bS=EntryBS;
        if (bS!=null)
        {
          bS.Validate(validation);
        }
        validation.Start(am.bkj(1513007938));
        string le=EntryLE;
        // LE must be one of ten constants or absent; any other name is reported as given.
        if (le!=am.bkj(1513009366) && le!=am.bkj(1512992551) && le!=am.bkj(1512991603) && le!=am.bkj(1513007354) && le!=am.bkj(1513007882) && le!=am.bkj(1513007876) && le!=am.bkj(1513007892) && le!=am.bkj(1513007345) && le!=am.bkj(1513007302) && le!=am.bkj(1513007317) && le!=null)
        {
          validation.ReportIncorrectEntryValue(le);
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
    public string EntryDA
    {
      get
      {
        return GetString(am.bkj(1513010233));
      }
      set
      {
        SetString(am.bkj(1513010233),value);
      }
    }
    public int? EntryQ
    {
      get
      {
        return GetNum(am.bkj(1513010179));
      }
      set
      {
        SetNum(am.bkj(1513010179),value);
      }
    }
    public string EntryDS
    {
      get
      {
        return GetString(am.bkj(1513011559));
      }
      set
      {
        SetString(am.bkj(1513011559),value);
      }
    }
    public IList<double> EntryCL
    {
      get
      {
        if(mEntryCL==null)
        {
          mEntryCL=GetAtomicArrayElement<double>(am.bkj(1513007989),false, AtomicTypes.Numbers);
        }
        return mEntryCL;
      }
      set
      {
        mEntryCL=SetAtomicArrayElement<double>(am.bkj(1513007989),AtomicTypes.Numbers, mEntryCL, value);
      }
    }
    /// <summary>
    /// Overrides the base property, reading and writing the name entry directly through GetName and
    /// SetName.
    /// </summary>
    public override string EntryIT
    {
      get
      {
        return GetName(am.bkj(1512991598));
      }
      set
      {
        SetName(am.bkj(1512991598),value);
      }
    }
    public BorderEffectElement EntryBE
    {
      get
      {
        // The cached wrappers all follow one pattern: build on first read, keep the setter's
        // return value, and drop it in ClearCache.
        if(mEntryBE==null)
        {
          mEntryBE=GetElement<BorderEffectElement>(am.bkj(1512992558),false, null); 
        }
        return mEntryBE;
      }
      set
      {
        mEntryBE=SetElement<BorderEffectElement>(am.bkj(1512992558),false, null, value);
      }
    }
    public RectangleElement EntryRD
    {
      get
      {
        if(mEntryRD==null)
        {
          mEntryRD=GetElement<RectangleElement>(am.bkj(1512991640),false, null); 
        }
        return mEntryRD;
      }
      set
      {
        mEntryRD=SetElement<RectangleElement>(am.bkj(1512991640),false, null, value);
      }
    }
    public BorderStyleElement EntryBS
    {
      get
      {
        if(mEntryBS==null)
        {
          mEntryBS=GetElement<BorderStyleElement>(am.bkj(1512992600),false, null); 
        }
        return mEntryBS;
      }
      set
      {
        mEntryBS=SetElement<BorderStyleElement>(am.bkj(1512992600),false, null, value);
      }
    }
    public string EntryLE
    {
      get
      {
        return GetName(am.bkj(1513007938));
      }
      set
      {
        SetName(am.bkj(1513007938),value);
      }
    }
    /// <summary>
    /// After base.ClearCache, resets the four wrappers declared here; any new cached field must be
    /// added to this list.
    /// </summary>
    public override void ClearCache()
    {
      base.ClearCache();
      mEntryCL=null;
      mEntryBE=null;
      mEntryRD=null;
      mEntryBS=null;
    }
  }
}
