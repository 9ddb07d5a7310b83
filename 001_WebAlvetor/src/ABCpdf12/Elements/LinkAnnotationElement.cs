/*
 * Wraps a link annotation dictionary: it gives typed access to its entries, reports the PDF
 * version each entry needs and checks entry values during validation. Element-valued getters read
 * from the dictionary on first use and cache the result in a protected field. Setters write
 * through SetElement or SetAtomicArrayElement and cache what that returns, and ClearCache drops
 * every cached field so the next get reads the dictionary again. Validate goes through the entries
 * in a fixed order, calling validation.Start before each one so reports attach to that entry, and
 * recurses into the child elements that are present.
 */
using System;
using System.CodeDom;
using System.Collections;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
namespace WebAlvetor.ABCpdf12.Elements {
  public class LinkAnnotationElement : AnnotationElement {
    /// <summary>
    /// Cached wrappers for the element-valued entries. A null field means the entry has not been
    /// read yet or was reset by ClearCache, so the matching getter fetches it again on its next
    /// access.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected ActionElement mEntryA;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected Element mEntryDest;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected UriActionElement mEntryPA;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryQuadPoints;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected BorderStyleElement mEntryBS;
    /// <summary>
    /// New link annotations start out indirect. Every other constructor chains here, so they stay
    /// indirect unless CreationOptions.Direct is passed to the relation constructor.
    /// </summary>
    public LinkAnnotationElement() { Indirect = true; }
    /// <summary>
    /// Wraps an existing atom that belongs to host. If Assign rejects the atom, this throws
    /// ArgumentException instead of returning a half-built element.
    /// </summary>
    public LinkAnnotationElement(Atom atom, IndirectObject host) : this() {
      if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
    }
    public LinkAnnotationElement(IndirectObject obj) : this() { if (!Assign(obj)) { throw new ArgumentException(am.bkj(1512992830)); } }
    /// <summary>
    /// Creates a new element in the same host as relation, so relation must not be null.
    /// CreationOptions.Default leaves the indirect setting from the parameterless constructor
    /// unchanged.
    /// </summary>
    public LinkAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
      if (options == CreationOptions.Indirect) Indirect = true;
      if (options == CreationOptions.Direct) Indirect = false;
      Create(relation.Host);
    }
    /// <summary>
    /// Passes the current Indirect setting, so the copy is made in the same direct or indirect form
    /// as this element.
    /// </summary>
    public override Object Clone() { return Clone(this, Indirect); }
    /// <summary>
    /// Adds one required key to the base list: the same key that Validate checks as EntrySubtype.
    /// </summary>
    internal override void GetRequiredEntries(List<string> entries) {
      base.GetRequiredEntries(entries);
      entries.AddRange(new string[] { am.bkj(1512964490), });
    }
    #region GetEntryVersion
    /// <summary>
    /// Asks the base class first and only reaches this class's own keys when the base returns 0, so
    /// inherited entries keep the base answer. A key that neither side knows returns 0.
    /// </summary>
    public override PDFVersion GetEntryVersion(string entry) {
      PDFVersion ret = base.GetEntryVersion(entry);
      if (ret != 0) return ret;
      if (entry == am.bkj(1512964490)) return PDFVersion.PDF10;
      if (entry == am.bkj(1512987307)) return PDFVersion.PDF11;
      if (entry == am.bkj(1513008451)) return PDFVersion.PDF10;
      if (entry == am.bkj(1512991810)) return PDFVersion.PDF12;
      if (entry == am.bkj(1513008478)) return PDFVersion.PDF13;
      if (entry == am.bkj(1513008471)) return PDFVersion.PDF16;
      if (entry == am.bkj(1512992600)) return PDFVersion.PDF16;
      return ret;
    }
    #endregion
    #region Validate
    /// <summary>
    /// The try/finally makes sure ValidationContext is cleared and validation.Finish runs even when
    /// an entry throws, and the catch reports any exception against this element instead of letting
    /// it propagate. Finish still runs when validation.Start(this) returns false and the method
    /// leaves early.
    /// </summary>
    public override void Validate(Validation validation) {
      try {
        if (!validation.Start(this)) return;
        base.Validate(validation);
        ValidationContext = validation;
        validation.Start(am.bkj(1512964490));
        string subtype = EntrySubtype;
        // A missing subtype is reported as a missing required entry. Any value other than the
        // single expected one is reported as incorrect.
        if (subtype == null) { validation.ReportMissingRequiredEntry(); } else if (subtype != am.bkj(1512976252) && subtype != null) validation.ReportIncorrectEntryValue(subtype);
        validation.Start(am.bkj(1512987307));
        var subvalA = EntryA;
        if (subvalA != null) { subvalA.Validate(validation); }
        validation.Start(am.bkj(1513008451));
        Element subvalDest = EntryDest;
        if (subvalDest != null && subvalDest.Atom is NameAtom) {
          string nameDest = ((NameAtom)subvalDest.Atom).Text;
        }
        if (subvalDest != null && subvalDest.Atom is StringAtom) {
          string stringDest = ((StringAtom)subvalDest.Atom).Text;
        }
        // The destination can be a name, a string or a destination element, and all three forms
        // are checked through the element's own Validate.
        if (subvalDest != null) {
          subvalDest.Validate(validation);
        }
        validation.Start(am.bkj(1512991810));
        string subvalH = EntryH;
        // EntryH passes when it is absent or equal to one of four allowed names. Any other name is
        // reported as incorrect.
        if (subvalH != am.bkj(1512993842) && subvalH != am.bkj(1512993850) && subvalH != am.bkj(1512994265) && subvalH != am.bkj(1512964928) && subvalH != null) validation.ReportIncorrectEntryValue(subvalH);
        validation.Start(am.bkj(1513008478));
        var subvalPA = EntryPA;
        if (subvalPA != null) { subvalPA.Validate(validation); }
        validation.Start(am.bkj(1513008471));
        var subvalQuadPoints = EntryQuadPoints;
        // The EntryQuadPoints getter has just filled mEntryQuadPoints, so the field is safe to use
        // here. Its context is attached only for the loop and cleared in finally, so a read that
        // throws cannot leave the array tied to this validation.
        if (subvalQuadPoints != null) {
          var count_subvalQuadPoints = subvalQuadPoints.Count;
          try {
            mEntryQuadPoints.ValidationContext = ValidationContext;
            for (var i_subvalQuadPoints = 0; i_subvalQuadPoints < count_subvalQuadPoints; i_subvalQuadPoints++) {
              var val_subvalQuadPoints = subvalQuadPoints[i_subvalQuadPoints];
            }
          } finally { mEntryQuadPoints.ValidationContext = null; }
        }
        validation.Start(am.bkj(1512992600));
        var subvalBS = EntryBS;
        if (subvalBS != null) { subvalBS.Validate(validation); }
      } catch (System.Exception ex) { validation.ReportException(this, ex); } finally { ValidationContext = null; validation.Finish(this); }
    }
    #endregion
    public ActionElement EntryA {
      // Loads the action through the autodetect factory, so the cached object can be an
      // ActionElement subclass picked from the stored data.
      get { if (mEntryA == null) mEntryA = GetElement<ActionElement>(am.bkj(1512987307), false, ElementFactories.AutodetectFactory);  return mEntryA; }
      set { mEntryA = SetElement<ActionElement>(am.bkj(1512987307), false, ElementFactories.AutodetectFactory, value); }
    }
    public Element EntryDest {
      get {
        if (mEntryDest == null) {
          // Resolves the raw entry through Host so an indirect reference is followed before its
          // type is tested. Names and strings are wrapped, unresolved, as plain Element objects,
          // and anything else is loaded as a DestinationElement. When the entry resolves to null,
          // nothing is cached and the getter tries again on the next call.
          Atom a = DictAtom[am.bkj(1513008451)];
          Atom r = Host.Resolve(a);
          if (r != null) {
            if (r is NameAtom) mEntryDest = new Element(a, Host);
            else if (r is StringAtom) mEntryDest = new Element(a, Host);
            else mEntryDest = GetElement<DestinationElement>(am.bkj(1513008451), false, ElementFactories.AutodetectFactory);
          }
        }
        return mEntryDest;
      }
      set {
        // Names and strings are stored as plain elements, destination elements under their own
        // type, and any other element as a plain element. A null value is passed to SetElement
        // with no factory, and whatever that returns is cached.
        if (value != null && value.Atom is NameAtom) { mEntryDest = SetElement<Element>(am.bkj(1513008451), false, ElementFactories.AutodetectFactory, value); return; }
        if (value != null && value.Atom is StringAtom) { mEntryDest = SetElement<Element>(am.bkj(1513008451), false, ElementFactories.AutodetectFactory, value); return; }
        if (value is DestinationElement) { mEntryDest = SetElement<DestinationElement>(am.bkj(1513008451), false, ElementFactories.AutodetectFactory, value as DestinationElement); return; }
        if (value != null) { mEntryDest = SetElement<Element>(am.bkj(1513008451), false, ElementFactories.AutodetectFactory, value); return; }
        mEntryDest = SetElement<Element>(am.bkj(1513008451), false, null, null);
      }
    }
    public string EntryH {
      get { return GetName(am.bkj(1512991810)); }
      set { SetName(am.bkj(1512991810), value); }
    }
    public UriActionElement EntryPA {
      get { if (mEntryPA == null) mEntryPA = GetElement<UriActionElement>(am.bkj(1513008478), false, null);  return mEntryPA; }
      set { mEntryPA = SetElement<UriActionElement>(am.bkj(1513008478), false, null, value); }
    }
    public IList<double> EntryQuadPoints {
      // Reads the entry as an array of numbers typed as double. The setter passes the current
      // cached wrapper together with the new values.
      get { if (mEntryQuadPoints == null) mEntryQuadPoints = GetAtomicArrayElement<double>(am.bkj(1513008471), false, AtomicTypes.Numbers);  return mEntryQuadPoints; }
      set { mEntryQuadPoints = SetAtomicArrayElement(am.bkj(1513008471), AtomicTypes.Numbers, mEntryQuadPoints, value); }
    }
    public BorderStyleElement EntryBS {
      get { if (mEntryBS == null) mEntryBS = GetElement<BorderStyleElement>(am.bkj(1512992600), false, null);  return mEntryBS; }
      set { mEntryBS = SetElement<BorderStyleElement>(am.bkj(1512992600), false, null, value); }
    }
    /// <summary>
    /// EntryH is not cached, because it reads the dictionary on every get. Each of the other five
    /// fields is reset, so its getter reads its entry again, which is needed after the dictionary
    /// changes outside these setters.
    /// </summary>
    public override void ClearCache() {
      base.ClearCache();
      mEntryA = null;
      mEntryDest = null;
      mEntryPA = null;
      mEntryQuadPoints = null;
      mEntryBS = null;
    }
  }
}
