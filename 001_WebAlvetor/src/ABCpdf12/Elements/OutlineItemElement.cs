/*
 * Wraps a PDF dictionary atom as a document outline item and exposes its entries as typed, cached
 * properties. Each reference entry is read lazily: its getter resolves the raw atom through the
 * host, picks a wrapper type from its content, and caches the result in a protected field until
 * ClearCache resets it. Setters write the dictionary through SetElement and store what it returns
 * in the same cache field. Validate walks the entries in a fixed order, reporting missing values,
 * values that must be indirect but are not, and out-of-range colour components.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
  /// <summary>
  /// Outline items link to each other through Parent, Prev, Next, First and Last, so one item's
  /// getters can reach the rest of the outline tree.
  /// </summary>
  public class OutlineItemElement : Element
  {
    #region Keys

    /// <summary>
    /// Dictionary key names. The switch in GetEntryVersion uses them as case labels, so they must
    /// stay compile-time constants.
    /// </summary>
    private const string KeyTitle = "Title";
    private const string KeyParent = "Parent";
    private const string KeyPrev = "Prev";
    private const string KeyNext = "Next";
    private const string KeyFirst = "First";
    private const string KeyLast = "Last";
    private const string KeyCount = "Count";
    private const string KeyDest = "Dest";
    private const string KeyA = "A";
    private const string KeySE = "SE";
    private const string KeyC = "C";
    private const string KeyF = "F";
    private const string KeyType = "Type";

    #endregion

    #region Constructors

    /// <summary>
    /// Every constructor chains here, so an outline item defaults to indirect unless a caller
    /// overrides it afterwards.
    /// </summary>
    public OutlineItemElement() : base()
    {
      Indirect = true;
    }
    public OutlineItemElement(Atom atom, IndirectObject host) : this()
    {
      // Assign fails when the atom is not a dictionary, and the constructor turns that failure
      // into an ArgumentException.
      if (!Assign(atom, host)) throw new ArgumentException(Utility.DictionaryAtomExpected);
    }
    public OutlineItemElement(IndirectObject obj) : this()
    {
      if (!Assign(obj)) throw new ArgumentException(Utility.DictionaryAtomExpected);
    }
    /// <summary>
    /// With CreationOptions.Default neither branch runs, so Indirect stays true from the
    /// parameterless constructor. The new dictionary is created in the relation's host, and
    /// relation must not be null.
    /// </summary>
    public OutlineItemElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
    {
      if (options == CreationOptions.Indirect) Indirect = true;
      if (options == CreationOptions.Direct) Indirect = false;
      Create(relation.Host);
    }
    /// <summary>
    /// The base assignment must succeed first, and then the assigned atom must also be a DictAtom,
    /// or the result is false.
    /// </summary>
    public override bool Assign(Atom atom, IndirectObject host)
    {
      return base.Assign(atom, host) && Atom is DictAtom;
    }
    public override object Clone()
    {
      return Clone(this, Indirect);
    }
    /// <summary>
    /// Appends this type's seven required keys after whatever the base class lists.
    /// </summary>
    internal override void GetRequiredEntries(List<string> entries)
    {
      base.GetRequiredEntries (entries);
      entries.AddRange(new string[] {
        KeyTitle,
        KeyParent,
        KeyPrev,
        KeyNext,
        KeyFirst,
        KeyLast,
        KeyCount
      });
    }
    /// <summary>
    /// A non-zero version from the base class wins. Otherwise each known key maps to the PDF
    /// version that introduced it, for example "SE" gives PDF13 and "C" gives PDF14. Any unknown
    /// key gives 0, which callers can take to mean no answer.
    /// </summary>
    public override PDFVersion GetEntryVersion(string entry)
    {
      PDFVersion superVer = base.GetEntryVersion(entry);
      if (superVer != 0) return superVer;
      switch (entry)
      {
      case KeyTitle: return PDFVersion.PDF10;
      case KeyParent: return PDFVersion.PDF10;
      case KeyPrev: return PDFVersion.PDF10;
      case KeyNext: return PDFVersion.PDF10;
      case KeyFirst: return PDFVersion.PDF10;
      case KeyLast: return PDFVersion.PDF10;
      case KeyCount: return PDFVersion.PDF10;
      case KeyDest: return PDFVersion.PDF10;
      case KeyA: return PDFVersion.PDF11;
      case KeySE: return PDFVersion.PDF13;
      case KeyC: return PDFVersion.PDF14;
      case KeyF: return PDFVersion.PDF14;
      }
      return 0;
    }
    public override void Validate(Validation validation)
    {
      try
      {
        // When Start returns false, the method returns at once, but the finally block still runs
        // Finish for this element, so Start and Finish stay paired.
        if (!validation.Start(this))
          return;
        base.Validate(validation);
        // Set only after base validation has run. It is used by the indirect-object checks below
        // and cleared in finally.
        ValidationContext = validation;
        validation.Start(KeyTitle);
        // Title is the only entry this method reports as missing.
        if (EntryTitle == null)
          validation.ReportMissingRequiredEntry();
        validation.Start(KeyParent);
        Element pe = EntryParent;
        if (null != pe)
        {
          pe.Validate(validation);
        }
        validation.Start(KeyPrev);
        OutlineItemElement pv = EntryPrev;
        if (null != pv)
        {
          // Prev, Next, First and Last must each be an indirect reference. A child element with no
          // Ref is reported before the child is validated recursively.
          if (null == pv.Ref && null != ValidationContext)
            ValidationContext.ReportNotIndirectObject();
          pv.Validate(validation);
        }
        validation.Start(KeyNext);
        OutlineItemElement nx = EntryNext;
        if (null != nx)
        {
          if (null == nx.Ref && null != ValidationContext)
            ValidationContext.ReportNotIndirectObject();
          nx.Validate(validation);
        }
        validation.Start(KeyFirst);
        OutlineItemElement f = EntryFirst;
        if (null != f)
        {
          if (null == f.Ref && null != ValidationContext)
            ValidationContext.ReportNotIndirectObject();
          f.Validate(validation);
        }
        validation.Start(KeyLast);
        OutlineItemElement l = EntryLast;
        if (null != l)
        {
          if (null == l.Ref && null != ValidationContext)
            ValidationContext.ReportNotIndirectObject();
          l.Validate(validation);
        }
        validation.Start(KeyCount);
        int? c = EntryCount;
        validation.Start(KeyDest);
        Element dest = EntryDest;
        if (dest != null && dest.Atom is NameAtom)
        {
          string text = ((NameAtom)dest.Atom).Text;
        }
        if (dest != null && dest.Atom is StringAtom)
        {
          string text = ((StringAtom)dest.Atom).Text;
        }

        if (dest != null && dest is Element)
          dest.Validate(validation);
        validation.Start(KeyA);
        ActionElement a = EntryA;
        if (null != a)
        {
          a.Validate(validation);
        }
        validation.Start(KeySE);
        Element pS = EntrySE;
        if (null != pS)
        {
          if (pS is Element)
          {
            if (null == pS.Ref && null != ValidationContext)
              ValidationContext.ReportNotIndirectObject();
            pS.Validate(validation);
          }
        }
        validation.Start(KeyC);
        // ca is the cached mEntryC returned by the getter, so mEntryC is non-null inside this
        // block.
        IList<double> ca = EntryC;
        if (null != ca)
        {
          int count = ca.Count;
          // An RGB colour needs exactly three components, so an array of two, for example, reports
          // expected 3 and found 2.
          if (count != 3)
            validation.ReportIncorrectNumberOfEntries(3, count);
          try
          {
            // The array element gets this validation context only while its components are
            // checked, and finally detaches it even if a read throws.
            mEntryC.ValidationContext = ValidationContext;
            for (int i = 0; i < count; i++)
            {
              double color = ca[i];
              // Each component must lie in 0 to 1. For [0.5, 1.2, 0], only 1.2 is reported, and
              // the comparisons do not stop the loop.
              if (color < 0)
                validation.ReportIncorrectEntryValue(color.ToString());
              if (color > 1)
                validation.ReportIncorrectEntryValue(color.ToString());
            }
          }
          finally
          {
            mEntryC.ValidationContext = null;
          }
        }
        validation.Start(KeyF);
        int? ff = EntryF;
      }
      catch (Exception ex)
      {
        validation.ReportException(this, ex);
      }
      finally
      {
        // Cleared on every exit path, including an early return or an exception, so no later call
        // sees a stale validation context.
        ValidationContext = null;
        validation.Finish(this);
      }
    }

    #endregion

    #region Entries

    public string EntryTitle 
    { 
      get { return GetString(KeyTitle); }
      set { SetString(KeyTitle, value); } 
    }
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected Element mEntryParent = null;
    public Element EntryParent
    {
      get
      {
        // A null cache means the entry is looked up again, so an absent Parent is re-read on each
        // access.
        if (mEntryParent == null)
        {
          // see if we can determine type
          Atom a = DictAtom[KeyParent];
          Atom value = Host.Resolve(a);
          if (value != null)
          {
            // A resolved parent dictionary with no Parent key of its own is treated as the outline
            // root and wrapped as OutlineElement. Any other value is wrapped as another
            // OutlineItemElement.
            if (value is DictAtom && ((DictAtom)value)[KeyParent] == null)
              mEntryParent = GetElement<OutlineElement>(KeyParent, true);
            else
              mEntryParent = GetElement<OutlineItemElement>(KeyParent, true);
          }
        }
        return mEntryParent;
      }
      set
      {
        // The wrapper type is chosen from the runtime type, testing OutlineElement before
        // OutlineItemElement. Any other non-null element goes through the autodetect factory, and
        // null removes the entry.
        if (value is OutlineElement)
          mEntryParent = SetElement<OutlineElement>(KeyParent, true, null, value as OutlineElement);
        else if (value is OutlineItemElement)
          mEntryParent = SetElement<OutlineItemElement>(KeyParent, true, null, value as OutlineItemElement);
        else if (value != null)
          mEntryParent = SetElement<Element>(KeyParent, true, ElementFactories.AutodetectFactory, value);
        else
          mEntryParent = SetElement<Element>(KeyParent, false, null, null);
      }
    }
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected OutlineItemElement mEntryPrev = null;
    public OutlineItemElement EntryPrev
    { 
      get
      {
        // Prev, Next, First and Last share this lazy pattern: load on first access, then reuse the
        // cache until ClearCache or the setter replaces it.
        if (mEntryPrev == null)
          mEntryPrev = GetElement<OutlineItemElement>(KeyPrev, true);
        return mEntryPrev;
      }
      set
      {
        mEntryPrev = SetElement<OutlineItemElement>(KeyPrev, true, null, value);
      }
    }
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected OutlineItemElement mEntryNext = null;
    public OutlineItemElement EntryNext
    {
      get
      {
        if (mEntryNext == null)
          mEntryNext = GetElement<OutlineItemElement>(KeyNext, true);
        return mEntryNext;
      }
      set
      {
        mEntryNext = SetElement<OutlineItemElement>(KeyNext, true, null, value);
      }
    }
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected OutlineItemElement mEntryFirst = null;
    public OutlineItemElement EntryFirst
    {
      get
      {
        if (mEntryFirst == null)
          mEntryFirst = GetElement<OutlineItemElement>(KeyFirst, true);
        return mEntryFirst;
      }
      set
      {
        mEntryFirst = SetElement<OutlineItemElement>(KeyFirst, true, null, value);
      }
    }
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected OutlineItemElement mEntryLast = null;
    public OutlineItemElement EntryLast
    {
      get
      {
        if (mEntryLast == null)
          mEntryLast = GetElement<OutlineItemElement>(KeyLast, true);
        return mEntryLast;
      }
      set
      {
        mEntryLast = SetElement<OutlineItemElement>(KeyLast, true, null, value);
      }
    }
    public int? EntryCount
    {
      get { return GetNum(KeyCount); }
      set { SetNum(KeyCount, value); }
    }
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected Element mEntryDest = null;
    public Element EntryDest
    {
      get
      {
        if (mEntryDest == null)
        {
          Atom a = DictAtom[KeyDest];
          Atom value = Host.Resolve(a);
          if (value != null)
          {
            // A named or string destination is wrapped as a plain Element over the original atom
            // a, not the resolved value. Anything else is loaded as a DestinationElement through
            // the autodetect factory.
            if (value is NameAtom)
              mEntryDest = new Element(a, Host);
            else if (value is StringAtom)
              mEntryDest = new Element(a, Host);
            else
              mEntryDest = GetElement<DestinationElement>(KeyDest, false, ElementFactories.AutodetectFactory);
          }
        }
        return mEntryDest;
      }
      set
      {
        // The destination is classified by its atom kind before its element type, so a
        // DestinationElement holding a name or string atom is stored as a plain Element.
        if (value != null && value.Atom is NameAtom)
        {
          mEntryDest = SetElement<Element>(KeyDest, false, ElementFactories.AutodetectFactory, value);
        }
        else if (value != null && value.Atom is StringAtom)
        {
          mEntryDest = SetElement<Element>(KeyDest, false, ElementFactories.AutodetectFactory, value);
        }
        else if (value is DestinationElement)
        {
          mEntryDest = SetElement<DestinationElement>(KeyDest, false, ElementFactories.AutodetectFactory, value as DestinationElement);
        }
        else if (value != null)
        {
          mEntryDest = SetElement<Element>(KeyDest, false, ElementFactories.AutodetectFactory, value);
        }
        else
        {
          mEntryDest = SetElement<Element>(KeyDest, false, null, null);
        }
      }
    }
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ActionElement mEntryA = null;
    public ActionElement EntryA
    {
      get
      {
        if (mEntryA == null)
          mEntryA = GetElement<ActionElement>(KeyA, false, ElementFactories.AutodetectFactory);
        return mEntryA;
      }
      set { mEntryA = SetElement<ActionElement>(KeyA, false, ElementFactories.AutodetectFactory, value); }
    }
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected Element mEntrySE = null;
    public Element EntrySE
    {
      get
      {
        if (mEntrySE == null)
        { 
          // see if we can determine type
          Atom a = DictAtom[KeySE];
          Atom value = Host.Resolve(a);
          if (value != null)
          {
            // Only a dictionary whose Type is the name Type.StructTreeRoot is wrapped as the
            // structure tree root. Every other resolved value becomes a StructureElementElement.
            if (value is DictAtom && ((DictAtom)value)[KeyType] is NameAtom && ((NameAtom)((DictAtom)value)[KeyType]).Text == Type.StructTreeRoot)
              mEntrySE = GetElement<StructureTreeRootElement>(KeySE, true);
            else
              mEntrySE = GetElement<StructureElementElement>(KeySE, true);
          }
        }
        return mEntrySE;
      }
      set
      {
        // StructureElementElement is tested before StructureTreeRootElement, and null removes the
        // entry.
        if (value is StructureElementElement)
          mEntrySE = SetElement<StructureElementElement>(KeySE, true, null, value as StructureElementElement);
        else if (value is StructureTreeRootElement)
          mEntrySE = SetElement<StructureTreeRootElement>(KeySE, true, null, value as StructureTreeRootElement);
        else if (value != null)
          mEntrySE = SetElement<Element>(KeySE, true, ElementFactories.AutodetectFactory, value as Element);
        else
          mEntrySE = SetElement<Element>(KeySE, false, null, null);
      }
    }
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> mEntryC = null;
    public IList<double> EntryC
    {
      get
      {
        if (mEntryC == null)
          mEntryC = GetAtomicArrayElement<double>(KeyC, false, AtomicTypes.Numbers);
        return mEntryC;
      }
      // The current cached array is passed in so the helper can reuse or replace it, and its
      // return value becomes the new cache.
      set { mEntryC = SetAtomicArrayElement<double>(KeyC, AtomicTypes.Numbers, mEntryC, value); }
    }
    public int? EntryF
    {
      get { return GetNum(KeyF); }
      set { SetNum(KeyF, value); }
    }


    #endregion

    #region Implementation

    /// <summary>
    /// Clears the cache associated with all elements
    /// </summary>
    public override void ClearCache()
    {
      // Drops every cached wrapper so the next getter call rebuilds it from the dictionary.
      // Without this, the properties would keep returning wrappers for values that have since been
      // replaced in the underlying atoms.
      base.ClearCache();
      mEntryParent = null;
      mEntryPrev = null;
      mEntryNext = null;
      mEntryFirst = null;
      mEntryLast = null;
      mEntryDest = null;
      mEntryA = null;
      mEntrySE = null;
      mEntryC = null;
    }

    #endregion
  }
}
