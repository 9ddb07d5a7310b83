/*
 * Wraps one PDF dictionary for a 3D perpendicular measurement and exposes each of its entries as a
 * typed property over the underlying atom. Array and sub-element entries are wrapped lazily into
 * the protected fields on first read, and ClearCache drops those wrappers so the next read
 * rebuilds them. Validate walks the entries in a fixed order, calling validation.Start before each
 * so that reports land on the entry being checked. GetRequiredEntries and GetEntryVersion add this
 * type's keys and versions on top of what the base class supplies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
public class D3DPerpendicularMeasurementElement : D3DMeasurementElement
  {
  /// <summary>
  /// Cached wrapper behind EntryAP; it stays null until the getter first reads it, or until
  /// ClearCache resets it. The other array fields and mEntryS follow the same pattern.
  /// </summary>
  [DebuggerBrowsable( DebuggerBrowsableState.Never )] protected AtomicArrayElement<double> mEntryAP;
  [DebuggerBrowsable( DebuggerBrowsableState.Never )] protected AtomicArrayElement<double> mEntryA1;
  [DebuggerBrowsable( DebuggerBrowsableState.Never )] protected AtomicArrayElement<double> mEntryA2;
  [DebuggerBrowsable( DebuggerBrowsableState.Never )] protected AtomicArrayElement<double> mEntryD1;
  [DebuggerBrowsable( DebuggerBrowsableState.Never )] protected AtomicArrayElement<double> mEntryTP;
  [DebuggerBrowsable( DebuggerBrowsableState.Never )] protected AtomicArrayElement<double> mEntryTY;
  [DebuggerBrowsable( DebuggerBrowsableState.Never )] protected AtomicArrayElement<double> mEntryC;
  [DebuggerBrowsable( DebuggerBrowsableState.Never )] protected ProjectionAnnotationElement mEntryS;
  
  /// <summary>New empty instance of <see cref="D3DPerpendicularMeasurementElement"/> class.</summary>
  public D3DPerpendicularMeasurementElement()
    {
    }
  
  ///<summary>Create <see cref="D3DPerpendicularMeasurementElement"/> instance from <see cref="Atom"/> object wrapper.</summary>
  ///<param name="atom">An <see cref="Atom"/> object.</param>
  ///<param name="host">Host document for this element.</param>
  /// <exception cref="ArgumentException"/>
  public D3DPerpendicularMeasurementElement(Atom atom,IndirectObject host):this()
    {
    // A false result from Assign means the atom could not be bound to this type, so the object is
    // not left half built.
    if (!Assign(atom,host))
      throw new ArgumentException(am.bkj(1512992882));
    }
  
  ///<summary>Create <see cref="D3DPerpendicularMeasurementElement"/> instance that wraps an existing indirect object.</summary>
  ///<param name="obj">Indirect object.</param>
  /// <exception cref="ArgumentException"/>
  public D3DPerpendicularMeasurementElement(IndirectObject obj):this()
    {
    // Same rule as the atom constructor: if Assign rejects the indirect object, construction fails
    // with ArgumentException.
    if (!Assign(obj))
      throw new ArgumentException(am.bkj(1512992830));
    }
          
  ///<summary>Create new element based on the specified relation.</summary>
  ///<param name="relation">An <see cref="Element"/> that becomes host for the new <see cref="D3DPerpendicularMeasurementElement"/>.</param>
  ///<param name="options"><see cref="CreationOptions"/> that specifies whether resulting element should be created directly or indirectly.</param>
  /// <exception cref="ArgumentException"/>
  public D3DPerpendicularMeasurementElement(Element relation,CreationOptions options=CreationOptions.Default):this()
    {
    // CreationOptions.Default matches neither test, so Indirect keeps whatever value the
    // parameterless constructor left.
    if (options==CreationOptions.Indirect)
      Indirect=true;
    if (options==CreationOptions.Direct)
      Indirect=false;
    // Only relation.Host is used, so a null relation throws NullReferenceException before anything
    // is created.
    Create(relation.Host);
    }

  ///<summary>Clones the instance.</summary>
  ///<returns>The cloned element.</returns>
  public override object Clone() { return Element.Clone(this,Indirect); }
  
  /// <summary>
  /// Runs the base class first, then appends this type's nine keys. They match the keys read by the
  /// subtype check in Validate and by EntryAP, EntryA1, EntryA2, EntryD1, EntryTP, EntryTY, EntryV
  /// and EntryU. Nothing here removes duplicates.
  /// </summary>
  internal override void GetRequiredEntries(List<string> entries)
    {
    base.GetRequiredEntries(entries);
    entries.AddRange(new string[] 
      {
      am.bkj(1512964490),
      am.bkj(1512976453),
      am.bkj(1512998862),
      am.bkj(1512998876),
      am.bkj(1512998855),
      am.bkj(1512993837),
      am.bkj(1512998843),
      am.bkj(1512991402),
      am.bkj(1512994349)
      });
    }
    
  /// <exclude/>
  public override PDFVersion GetEntryVersion(string entry)
    {
    // The base class is consulted first. A null entry falls through with the base result rather
    // than throwing on entry.Length.
    PDFVersion ver = base.GetEntryVersion(entry);
    // Only entries that the base class leaves at None are refined here. A version
    // reported by the base class is returned unchanged.
    if (ver != PDFVersion.None)
      return ver;
    if (entry==null)
      return ver;
    // Dispatching on length and then on one character narrows the possible keys before any full
    // string comparison is made.
    switch (entry.Length)
      {
      // For a one-character entry, the character alone decides the result. 'C', 'P', 'S', 'U' and
      // 'V' map to PDF17Extension3, and any other character keeps the base version.
      case 1:
        switch (entry[0])
          {
          case 'C':
          case 'P':
          case 'S':
          case 'U':
          case 'V':
            return PDFVersion.PDF17Extension3;
          }
        break;
      case 2:
        // Two-character keys are grouped by their second character. For example, an entry ending
        // in 'P' is compared only with the keys used by EntryAP and EntryTP.
        switch (entry[1])
          {
          case 'P':
            if (entry==am.bkj(1512976453) || entry==am.bkj(1512993837))
              return PDFVersion.PDF17Extension3;
            break;
          case '1':
            if (entry==am.bkj(1512998862) || entry==am.bkj(1512998832) || entry==am.bkj(1512998855))
              return PDFVersion.PDF17Extension3;
            break;
          case '2':
            if (entry==am.bkj(1512998876) || entry==am.bkj(1512998793))
              return PDFVersion.PDF17Extension3;
            break;
          case 'Y':
            if (entry==am.bkj(1512998843))
              return PDFVersion.PDF17Extension3;
            break;
          case 'S':
            if (entry==am.bkj(1512998790))
              return PDFVersion.PDF17Extension3;
            break;
          case 'T':
            if (entry==am.bkj(1512998815))
              return PDFVersion.PDF17Extension3;
            break;
          }
        break;
      // The only four-character key checked is the one Validate uses for the Type value check.
      case 4:
        if (entry==am.bkj(1512978064))
          return PDFVersion.PDF17Extension3;
        break;
      // The only seven-character key checked is the one Validate uses for the Subtype check, which
      // is also the first key in GetRequiredEntries.
      case 7:
        if (entry==am.bkj(1512964490))
          return PDFVersion.PDF17Extension3;
        break;
      }
    return ver;
    }
    
  /// <exclude/>
  public override void Validate(Validation validation)
    {
    try
      {
      // When Start refuses this element, the early return still runs the finally block, so Finish
      // is called and ValidationContext is cleared.
      if (!validation.Start(this))
        return;
      base.Validate(validation);
      // Set after base.Validate so that reports made below go through this element's context. The
      // array wrappers borrow it while their items are read.
      ValidationContext=validation;
      validation.Start(am.bkj(1512978064));
      string Type=EntryType;
      // A missing Type is accepted, and only a present value that differs from the expected one is
      // reported. Subtype, by contrast, is reported when it is missing and when it is wrong.
      if (Type!=am.bkj(1512998765) && Type!=null)
        validation.ReportIncorrectEntryValue(Type);
      validation.Start(am.bkj(1512964490));
      string Subtype=EntrySubtype;
      if (Subtype==null)
        validation.ReportMissingRequiredEntry();
      if (Subtype!=am.bkj(1512998272) && Subtype!=null)
        validation.ReportIncorrectEntryValue(Subtype);
      validation.Start(am.bkj(1512976453));
      IList<double> AP=EntryAP;
      if (AP==null)
        validation.ReportMissingRequiredEntry();
      if (AP!=null)
        {
        // Each item is read only for the side effect of reading it while the wrapper holds the
        // context. The finally block detaches the context even if a read throws. A/A1/A2/D1/TP/TY
        // all repeat this pattern.
        int Countab=AP.Count;
        try
          {
          mEntryAP.ValidationContext=ValidationContext;
          for (int n=0;n<Countab;++n)
            _=AP[n];
          }
        finally
          {
          mEntryAP.ValidationContext=null;
          }
        }
      validation.Start(am.bkj(1512998862));
      IList<double> A1=EntryA1;
      if (A1==null)
        validation.ReportMissingRequiredEntry();
      if (A1!=null)
        {
        int Countab=A1.Count;
        try
          {
          mEntryA1.ValidationContext=ValidationContext;
          for (int n=0;n<Countab;++n)
            _=A1[n];
          }
        finally
          {
          mEntryA1.ValidationContext=null;
          }
        }
      validation.Start(am.bkj(1512998832));
      // N1 is only read, with no value check. The same holds for N2, TS, P and UT below.
      string N1=EntryN1;
      validation.Start(am.bkj(1512998876));
      IList<double> A2=EntryA2;
      if (A2==null)
        validation.ReportMissingRequiredEntry();
      if (A2!=null)
        {
        int Countab=A2.Count;
        try
          {
          mEntryA2.ValidationContext=ValidationContext;
          for (int n=0;n<Countab;++n)
            _=A2[n];
          }
        finally
          {
          mEntryA2.ValidationContext=null;
          }
        }
      validation.Start(am.bkj(1512998793));
      string N2=EntryN2;
      validation.Start(am.bkj(1512998855));
      IList<double> D1=EntryD1;
      if (D1==null)
        validation.ReportMissingRequiredEntry();
      if (D1!=null)
        {
        int Countab=D1.Count;
        try
          {
          mEntryD1.ValidationContext=ValidationContext;
          for (int n=0;n<Countab;++n)
            _=D1[n];
          }
        finally
          {
          mEntryD1.ValidationContext=null;
          }
        }
      validation.Start(am.bkj(1512993837));
      IList<double> TP=EntryTP;
      if (TP==null)
        validation.ReportMissingRequiredEntry();
      if (TP!=null)
        {
        int Countab=TP.Count;
        try
          {
          mEntryTP.ValidationContext=ValidationContext;
          for (int n=0;n<Countab;++n)
            _=TP[n];
          }
        finally
          {
          mEntryTP.ValidationContext=null;
          }
        }
      validation.Start(am.bkj(1512998843));
      IList<double> TY=EntryTY;
      if (TY==null)
        validation.ReportMissingRequiredEntry();
      if (TY!=null)
        {
        int Countab=TY.Count;
        try
          {
          mEntryTY.ValidationContext=ValidationContext;
          for (int n=0;n<Countab;++n)
            _=TY[n];
          }
        finally
          {
          mEntryTY.ValidationContext=null;
          }
        }
      validation.Start(am.bkj(1512998790));
      double? TS=EntryTS;
      validation.Start(am.bkj(1512994742));
      IList<double> C=EntryC;
      // C is optional, but when present it must hold exactly three numbers, each between 0 and 1
      // inclusive.
      if (C!=null)
        {
        int Count=C.Count;
        // A wrong count is reported and the items are still checked. For example, [0.2, 1.5] gives
        // a count report (expected 3, got 2) plus a value report for 1.5.
        if (Count!=3)
          validation.ReportIncorrectNumberOfEntries(3,Count);
        try
          {
          mEntryC.ValidationContext=ValidationContext;
          for (int i=0;i<Count;++i)
            {
            double t=C[i];
            // These are two separate tests, so NaN passes both and is not reported.
            if (t<0)
              validation.ReportIncorrectEntryValue(t.ToString());
            if (t>1)
              validation.ReportIncorrectEntryValue(t.ToString());
            }
          }
        finally
          {
          mEntryC.ValidationContext=null;
          }
        }
      validation.Start(am.bkj(1512991402));
      // V is required as a number. A missing entry and one that GetReal does not return as a real
      // both report as missing.
      if (!EntryV.HasValue)
        validation.ReportMissingRequiredEntry();
      validation.Start(am.bkj(1512994349));
      if (EntryU==null)
        validation.ReportMissingRequiredEntry();
      validation.Start(am.bkj(1512964928));
      int? P=EntryP;
      validation.Start(am.bkj(1512998815));
      string UT=EntryUT;
      validation.Start(am.bkj(1512988249));
      ProjectionAnnotationElement S=EntryS;
      if (S!=null)
        {
        // S must be stored as an indirect object, which is reported when it has no Ref. The
        // sub-element is still validated recursively with the same Validation.
        if (S.Ref==null && ValidationContext!=null)
          ValidationContext.ReportNotIndirectObject();
        S.Validate(validation);
        }
      }
    catch(Exception exception)
      {
      // Exceptions are recorded against this element and not rethrown, so validating a parent
      // element continues past a faulty child.
      validation.ReportException(this,exception);
      }
    finally
      {
      ValidationContext=null;
      validation.Finish(this);
      }
    }
    
  /// <summary>Gets or sets the value of the <c>AP</c> entry.</summary>
  public IList<double> EntryAP
    {
    // The false argument is passed by all the array getters, and the result is kept in mEntryAP
    // until ClearCache or the setter replaces it.
    get { if (mEntryAP==null) mEntryAP=GetAtomicArrayElement<double>(am.bkj(1512976453),false,AtomicTypes.Numbers); return mEntryAP; }
    // The field takes whatever SetAtomicArrayElement returns, which keeps the cache matched to the
    // value just written.
    set { mEntryAP=SetAtomicArrayElement<double>(am.bkj(1512976453),AtomicTypes.Numbers,mEntryAP,value); }
    }
  
  /// <summary>Gets or sets the value of the <c>A1</c> entry.</summary>
  public IList<double> EntryA1
    {
    get { if (mEntryA1==null) mEntryA1=GetAtomicArrayElement<double>(am.bkj(1512998862),false,AtomicTypes.Numbers); return mEntryA1; }
    set { mEntryA1=SetAtomicArrayElement<double>(am.bkj(1512998862),AtomicTypes.Numbers,mEntryA1,value); }
    }
  
  /// <summary>Gets or sets the value of the <c>N1</c> entry.</summary>
  public string EntryN1
    {
    // String and number entries are not cached. Each get reads through GetString, GetReal or
    // GetNum again.
    get { return GetString(am.bkj(1512998832)); }
    set { SetString(am.bkj(1512998832),value); }
    }
  
  /// <summary>Gets or sets the value of the <c>A2</c> entry.</summary>
  public IList<double> EntryA2
    {
    get { if (mEntryA2==null) mEntryA2=GetAtomicArrayElement<double>(am.bkj(1512998876),false,AtomicTypes.Numbers); return mEntryA2; }
    set { mEntryA2=SetAtomicArrayElement<double>(am.bkj(1512998876),AtomicTypes.Numbers,mEntryA2,value); }
    }
  
  /// <summary>Gets or sets the value of the <c>N2</c> entry.</summary>
  public string EntryN2
    {
    get { return GetString(am.bkj(1512998793)); }
    set { SetString(am.bkj(1512998793),value); }
    }
  
  /// <summary>Gets or sets the value of the <c>D1</c> entry.</summary>
  public IList<double> EntryD1
    {
    get { if (mEntryD1==null) mEntryD1=GetAtomicArrayElement<double>(am.bkj(1512998855),false,AtomicTypes.Numbers); return mEntryD1; }
    set { mEntryD1=SetAtomicArrayElement<double>(am.bkj(1512998855),AtomicTypes.Numbers,mEntryD1,value); }
    }
  
  /// <summary>Gets or sets the value of the <c>TP</c> entry.</summary>
  public IList<double> EntryTP
    {
    get { if (mEntryTP==null) mEntryTP=GetAtomicArrayElement<double>(am.bkj(1512993837),false,AtomicTypes.Numbers); return mEntryTP; }
    set { mEntryTP=SetAtomicArrayElement<double>(am.bkj(1512993837),AtomicTypes.Numbers,mEntryTP,value); }
    }
  
  /// <summary>Gets or sets the value of the <c>TY</c> entry.</summary>
  public IList<double> EntryTY
    {
    get { if (mEntryTY==null) mEntryTY=GetAtomicArrayElement<double>(am.bkj(1512998843),false,AtomicTypes.Numbers); return mEntryTY; }
    set { mEntryTY=SetAtomicArrayElement<double>(am.bkj(1512998843),AtomicTypes.Numbers,mEntryTY,value); }
    }
  
  /// <summary>Gets or sets the value of the <c>TS</c> entry.</summary>
  public double? EntryTS
    {
    get { return GetReal(am.bkj(1512998790)); }
    set { SetReal(am.bkj(1512998790),value); }
    }
  
  /// <summary>Gets or sets the value of the <c>C</c> entry.</summary>
  public IList<double> EntryC
    {
    // Only reading C caches it; the 3-item range rule is enforced only by Validate, not here.
    get { if (mEntryC==null) mEntryC=GetAtomicArrayElement<double>(am.bkj(1512994742),false,AtomicTypes.Numbers); return mEntryC; }
    set { mEntryC=SetAtomicArrayElement<double>(am.bkj(1512994742),AtomicTypes.Numbers,mEntryC,value); }
    }
  
  /// <summary>Gets or sets the value of the <c>V</c> entry.</summary>
  public double? EntryV
    {
    get { return GetReal(am.bkj(1512991402)); }
    set { SetReal(am.bkj(1512991402),value); }
    }
  
  /// <summary>Gets or sets the value of the <c>U</c> entry.</summary>
  public string EntryU
    {
    get { return GetString(am.bkj(1512994349)); }
    set { SetString(am.bkj(1512994349),value); }
    }
  
  /// <summary>Gets or sets the value of the <c>P</c> entry.</summary>
  public int? EntryP
    {
    get { return GetNum(am.bkj(1512964928)); }
    set { SetNum(am.bkj(1512964928),value); }
    }
  
  /// <summary>Gets or sets the value of the <c>UT</c> entry.</summary>
  public string EntryUT
    {
    get { return GetString(am.bkj(1512998815)); }
    set { SetString(am.bkj(1512998815),value); }
    }
  
  /// <summary>Gets or sets the value of the <c>S</c> entry.</summary>
  public ProjectionAnnotationElement EntryS
    {
    // Unlike the array getters, this call passes true as the second argument, and the same flag is
    // passed when setting.
    get { if (mEntryS==null) mEntryS=GetElement<ProjectionAnnotationElement>(am.bkj(1512988249),true,null); return mEntryS; }
    set { mEntryS=SetElement<ProjectionAnnotationElement>(am.bkj(1512988249),true,null,value); }
    }
  /// <exclude/>
  public override void ClearCache()
    {
    // Only the eight wrapper fields are reset here, because the scalar properties keep no cached
    // state.
    base.ClearCache();
    mEntryAP=null;
    mEntryA1=null;
    mEntryA2=null;
    mEntryD1=null;
    mEntryTP=null;
    mEntryTY=null;
    mEntryC=null;
    mEntryS=null;
    }
  }
}
