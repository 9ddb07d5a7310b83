using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Delegates;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Operators;
using WebAlvetor.ABCpdf13.Internal;
using am = WebAlvetor.ABCpdf13.Atoms.Atom.my;

namespace WebAlvetor.ABCpdf13.Elements {
  /// <summary>
  /// Represents an appearance characteristics dictionary of a widget
  /// annotation, holding its colors, captions and icons.
  /// </summary>
  public class AppearanceCharacteristicsElement : Element {
    /// <summary>
    /// Entry BC.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> mEntryBC;
    /// <summary>
    /// Entry BG.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> mEntryBG;
    /// <summary>
    /// Entry I.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected FormXObjectElement mEntryI;
    /// <summary>
    /// Entry RI.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected FormXObjectElement mEntryRI;
    /// <summary>
    /// Entry IX.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected FormXObjectElement mEntryIX;
    /// <summary>
    /// Entry IF.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected IconFitElement mEntryIF;

    /// <summary>
    /// Initializes an empty instance of the AppearanceCharacteristicsElement class.
    /// May be assigned afterwards using Assign methods of base class.
    /// </summary>
    public AppearanceCharacteristicsElement() {}
    /// <summary>
    /// Initializes an instance of the AppearanceCharacteristicsElement class
    /// </summary>
    /// <param name="atom">Atom to represent in element form</param>
    /// <param name="host">Original host object</param>
    /// <exception cref="ArgumentException">Object type does not match required type</exception>
    public AppearanceCharacteristicsElement(Atom atom, IndirectObject host) : this() {
      // Assign fails when the atom does not resolve to a dictionary, so a non-dictionary atom
      // never yields a half-built element.
      if (!Assign(atom, host)) {
        throw new ArgumentException(am.bkj(1512992882));
      }
    }
    /// <summary>
    /// Initializes an instance of the AppearanceCharacteristicsElement class
    /// </summary>
    /// <param name="obj">Indirect object</param>
    /// <exception cref="ArgumentException">Object type does not match required type</exception>
    public AppearanceCharacteristicsElement(IndirectObject obj) : this() {
      if(!Assign(obj)) {
        throw new ArgumentException(am.bkj(1512992830));
      }
    }
    /// <summary>
    /// Initializes a new instance of the AppearanceCharacteristicsElement class.
    /// The new element is created direct or indirect, depending on the options.
    /// </summary>
    /// <param name="relation">A related element that may provide hints as for creation.</param>
    /// <param name="options">Specific options, recomended to use the <c>Default</c> value.</param>
    /// <exception cref="ArgumentNullException">Relation must not be null</exception>
    public AppearanceCharacteristicsElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
      // Only explicit Indirect or Direct options override the flag; any other option leaves the
      // default from the parameterless constructor.
      if (options==CreationOptions.Indirect) Indirect = true;
      if (options==CreationOptions.Direct) Indirect = false;
      // Reads relation.Host without a null check, so a null relation fails here rather than being
      // reported as an argument error.
      Create(relation.Host);
    }

    /// <summary>
    /// Assigns an existing indirect object to this element.
    /// </summary>
    /// <param name="atom">Atom to represent</param>
    /// <param name="host">Original host object</param>
    /// <returns><c>True</c> on success</returns>
    public override bool Assign(Atom atom, IndirectObject host) {
      // The base assignment must succeed first; the dictionary test then runs on the assigned
      // Atom, not on the incoming argument.
      return base.Assign(atom, host) && (Atom is DictAtom);
    }

    /// <summary>
    /// Clone content to a <c>new</c> element. By default, the new element
    /// is <c>direct</c>.
    /// </summary>
    /// <returns><c>New</c> element</returns>
    public override object Clone() {
      // Passes the current Indirect flag, so the copy keeps this element's direct or indirect
      // form.
      return Clone<AppearanceCharacteristicsElement>(this, Indirect);
    }

    public override PDFVersion GetEntryVersion(string entry) {
      PDFVersion result = base.GetEntryVersion(entry);
      // Entries known to the base class take precedence; only unknown keys fall through to the
      // per-entry table below.
      if (result != PDFVersion.None) return result;
      if (entry == am.bkj(1512987189)) result = PDFVersion.PDF10;
      else if (entry == am.bkj(1512993890)) result = PDFVersion.PDF10;
      else if (entry == am.bkj(1512993865)) result = PDFVersion.PDF10;
      else if (entry == am.bkj(1512994773)) result = PDFVersion.PDF10;
      else if (entry == am.bkj(1512993915)) result = PDFVersion.PDF10;
      else if (entry == am.bkj(1512993904)) result = PDFVersion.PDF10;
      else if (entry == am.bkj(1512993850)) result = PDFVersion.PDF10;
      else if (entry == am.bkj(1512993862)) result = PDFVersion.PDF10;
      else if (entry == am.bkj(1512993887)) result = PDFVersion.PDF10;
      else if (entry == am.bkj(1512993876)) result = PDFVersion.PDF10;
      else if (entry == am.bkj(1512993837)) result = PDFVersion.PDF10;
      // Keys not matched here return None, which callers can treat as not belonging to this
      // dictionary.
      return result;
    }

    public override void Validate(Validation validation) {
      try {
        // Start returning false means this element was already visited or should be skipped, which
        // also stops recursion through shared objects.
        if (!validation.Start(this)) {
          return;
        }
        base.Validate(validation);
        // Set only after the base check so that the reporting below is tied to this element, and
        // cleared in finally even if an entry throws.
        ValidationContext = validation;

        validation.Start(am.bkj(1512987189));
        // Reading the value is itself the check: a malformed entry throws and is reported through
        // the catch below.
        int? tmpEntryR = EntryR;

        validation.Start(am.bkj(1512993890));
        System.Collections.Generic.IList<double> tmpEntryBC = EntryBC;
        // A missing colour array is allowed; only present arrays have their components range
        // checked.
        if (tmpEntryBC is not null) {
          int tmpEntryBCCount = tmpEntryBC.Count;
          try {
            // The cached array element is pointed at this validation so that its own item reads
            // report here; it is reset in finally so it never outlives this pass.
            mEntryBC.ValidationContext = ValidationContext;
            for (int ii = 0; ii < (tmpEntryBCCount); ++ii) {
              double tmpItem = tmpEntryBC[ii];
              // Each colour component must lie in 0 to 1. For example, 1.5 and -0.2 are each
              // reported, while 0 and 1 pass.
              if (tmpItem<0.0) {
                validation.ReportIncorrectEntryValue(tmpItem.ToString());
              }
              if (tmpItem>1.0) {
                validation.ReportIncorrectEntryValue(tmpItem.ToString());
              }
            }
          } finally {
            mEntryBC.ValidationContext = null;
          }
        }

        validation.Start(am.bkj(1512993865));
        System.Collections.Generic.IList<double> tmpEntryBG = EntryBG;
        if (tmpEntryBG is not null) {
          int tmpEntryBGCount = tmpEntryBG.Count;
          try {
            mEntryBG.ValidationContext = ValidationContext;
            for (int ii = 0; ii < (tmpEntryBGCount); ++ii) {
              double tmpItem = tmpEntryBG[ii];
              if (tmpItem<0.0) {
                validation.ReportIncorrectEntryValue(tmpItem.ToString());
              }
              if (tmpItem>1.0) {
                validation.ReportIncorrectEntryValue(tmpItem.ToString());
              }
            }
          } finally {
            mEntryBG.ValidationContext = null;
          }
        }

        validation.Start(am.bkj(1512994773));
        string tmpEntryCA = EntryCA;

        validation.Start(am.bkj(1512993915));
        string tmpEntryRC = EntryRC;

        validation.Start(am.bkj(1512993904));
        string tmpEntryAC = EntryAC;

        validation.Start(am.bkj(1512993850));
        FormXObjectElement tmpEntryI = EntryI;
        if (tmpEntryI is not null) {
          // Icons must be indirect objects. A direct one is reported but still validated, so
          // faults inside it are also found.
          if (tmpEntryI.Ref==null && ValidationContext is not null) {
            ValidationContext.ReportNotIndirectObject();
          }
          tmpEntryI.Validate(validation);
        }

        validation.Start(am.bkj(1512993862));
        FormXObjectElement tmpEntryRI = EntryRI;
        if (tmpEntryRI is not null) {
          if (tmpEntryRI.Ref==null && ValidationContext is not null) {
            ValidationContext.ReportNotIndirectObject();
          }
          tmpEntryRI.Validate(validation);
        }

        validation.Start(am.bkj(1512993887));
        FormXObjectElement tmpEntryIX = EntryIX;
        if (tmpEntryIX is not null) {
          if (tmpEntryIX.Ref==null && ValidationContext is not null) {
            ValidationContext.ReportNotIndirectObject();
          }
          tmpEntryIX.Validate(validation);
        }

        validation.Start(am.bkj(1512993876));
        IconFitElement tmpEntryIF = EntryIF;
        if (tmpEntryIF is not null) {
          tmpEntryIF.Validate(validation);
        }

        validation.Start(am.bkj(1512993837));
        int? tmpEntryTP = EntryTP;
      } catch(Exception exc_) {
        // Any exception while reading entries becomes a validation report instead of escaping to
        // the caller.
        validation.ReportException(this, exc_);
      } finally {
        ValidationContext = null;
        // Finish always pairs with the Start above, even after an early return or an exception.
        validation.Finish(this);
      }
    }

    /// <summary>
    /// Rotation. (Optional)
    /// </summary>
    public int? EntryR {
      get { return GetNum(am.bkj(1512987189)); }
      set { SetNum(am.bkj(1512987189), value); }
    }

    /// <summary>
    /// Border Color. (Optional)
    /// </summary>
    public System.Collections.Generic.IList<double> EntryBC {
      // The array view is built once and cached; ClearCache drops it so the next read sees the
      // current dictionary.
      get {
        if (mEntryBC is null) {
          mEntryBC = GetAtomicArrayElement<double>(am.bkj(1512993890), false, AtomicTypes.Numbers);
        }
        return mEntryBC;
      }
      // The setter returns the element now stored, so the cache always matches the dictionary,
      // including after a null value.
      set { mEntryBC = SetAtomicArrayElement<double>(am.bkj(1512993890), AtomicTypes.Numbers, mEntryBC, value); }
    }

    /// <summary>
    /// Background Color. (Optional)
    /// </summary>
    public System.Collections.Generic.IList<double> EntryBG {
      get {
        if (mEntryBG is null) {
          mEntryBG = GetAtomicArrayElement<double>(am.bkj(1512993865), false, AtomicTypes.Numbers);
        }
        return mEntryBG;
      }
      set { mEntryBG = SetAtomicArrayElement<double>(am.bkj(1512993865), AtomicTypes.Numbers, mEntryBG, value); }
    }

    /// <summary>
    /// Normal Caption. (Optional)
    /// </summary>
    public string EntryCA {
      get { return GetString(am.bkj(1512994773)); }
      set { SetString(am.bkj(1512994773), value); }
    }

    /// <summary>
    /// Rollover Caption. (Optional)
    /// </summary>
    public string EntryRC {
      get { return GetString(am.bkj(1512993915)); }
      set { SetString(am.bkj(1512993915), value); }
    }

    /// <summary>
    /// Alternate Caption. (Optional)
    /// </summary>
    public string EntryAC {
      get { return GetString(am.bkj(1512993904)); }
      set { SetString(am.bkj(1512993904), value); }
    }

    /// <summary>
    /// Normal Icon. (Optional; indirect)
    /// </summary>
    public FormXObjectElement EntryI {
      get {
        if (mEntryI is null) {
          // The true flag asks for the icon form to be held indirectly, matching the indirect rule
          // checked in Validate.
          mEntryI = GetElement<FormXObjectElement>(am.bkj(1512993850), true, null);
        }
        return mEntryI;
      }
      set { mEntryI = SetElement(am.bkj(1512993850), true, null, value); }
    }

    /// <summary>
    /// Rollover Icon. (Optional; indirect)
    /// </summary>
    public FormXObjectElement EntryRI {
      get {
        if (mEntryRI is null) {
          mEntryRI = GetElement<FormXObjectElement>(am.bkj(1512993862), true, null);
        }
        return mEntryRI;
      }
      set { mEntryRI = SetElement(am.bkj(1512993862), true, null, value); }
    }

    /// <summary>
    /// Alternate Icon. (Optional; indirect)
    /// </summary>
    public FormXObjectElement EntryIX {
      get {
        if (mEntryIX is null) {
          mEntryIX = GetElement<FormXObjectElement>(am.bkj(1512993887), true, null);
        }
        return mEntryIX;
      }
      set { mEntryIX = SetElement(am.bkj(1512993887), true, null, value); }
    }

    /// <summary>
    /// Icon Fit. (Optional)
    /// </summary>
    public IconFitElement EntryIF {
      get {
        if (mEntryIF is null) {
          // Icon fit is fetched as a direct element, unlike the icons.
          mEntryIF = GetElement<IconFitElement>(am.bkj(1512993876), false, null);
        }
        return mEntryIF;
      }
      set { mEntryIF = SetElement(am.bkj(1512993876), false, null, value); }
    }

    /// <summary>
    /// Text Position. (Optional)
    /// </summary>
    public int? EntryTP {
      get { return GetNum(am.bkj(1512993837)); }
      set { SetNum(am.bkj(1512993837), value); }
    }



    /// <summary>
    /// Clears every cached child view so that later reads rebuild from the underlying atoms; the
    /// plain number and string entries are not cached and need no reset.
    /// </summary>
    public override void ClearCache() {
      base.ClearCache();
      // Clearing only the base cache would leave these fields pointing at stale elements.
      mEntryBC = null;
      mEntryBG = null;
      mEntryI = null;
      mEntryRI = null;
      mEntryIX = null;
      mEntryIF = null;
    }
  }
}
