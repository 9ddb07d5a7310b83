/*
 * Wraps a shading dictionary held in a stream object, in two near-identical classes that differ
 * only in the shading type number Validate expects, 6 or 7. Each class exposes typed properties
 * over the dictionary entries and caches the decode and function array wrappers in fields until
 * ClearCache drops them. GetEntryVersion asks the base class first, then the stream element, then
 * a local table. Validate walks each entry in a fixed order and reports missing or wrong values to
 * the Validation object it is given.
 */
namespace WebAlvetor.ABCpdf11.Elements {
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Diagnostics;
  using System.Security.Cryptography;
  using System.Security.Cryptography.X509Certificates;

  using am = WebAlvetor.ABCpdf11.ABCpdf11Resources;

  using Atoms;
  using Objects;
  using Operators;
  using Objects.Security;

  /// <summary>
  /// Shading element whose Validate requires a shading type of 6; besides the base entries, it
  /// requires the five keys added by GetRequiredEntries and treats the function array as optional.
  /// </summary>
  public class Type6ShadingElement : ShadingElement {

    /// <summary>
    /// Cached wrapper over the decode number array; the EntryDecode getter fills it lazily, its
    /// setter replaces it, and ClearCache resets it to null.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> mEntryDecode = null;

    /// <summary>
    /// Cached wrapper over the function array, filled the same way by EntryFunction; Validate sets
    /// the context on this field, so it must be the same object that getter returned.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<FunctionElement> mEntryFunction = null;

    public Type6ShadingElement() {
      // Indirect starts true, so the relation constructor keeps an indirect object unless
      // CreationOptions.Direct is passed.
      Indirect = true;
    }

    public Type6ShadingElement(Atom atom, IndirectObject host)
      : this() {
      // Assign returns false when base.Assign rejects the atom or the result is not a stream
      // object, and the constructor then throws instead of leaving an unbound element.
      if (!Assign(atom, host))
        throw new ArgumentException(am.bkj(1512992882));
    }

    public Type6ShadingElement(IndirectObject obj)
      : this() {
      if (!Assign(obj))
        throw new ArgumentException(am.bkj(1512992830));
    }

    public Type6ShadingElement(Element relation, CreationOptions options = CreationOptions.Default)
      : this() {
      // Default keeps the Indirect value set by the parameterless constructor; only the two
      // explicit options change it, before Create builds the object in the relation's host.
      if (options == CreationOptions.Indirect)
        Indirect = true;
      else if (options == CreationOptions.Direct)
        Indirect = false;
      Create(relation.Host);
    }

    protected override void Create(IndirectObject host) {
      // Builds a fresh stream object in the host's Soup and binds to it, so a newly created
      // element is stream-backed from the start.
      Assign(new StreamObject(host.Soup));
    }

    public override bool Assign(Atom atom, IndirectObject host) {
      // Short-circuit evaluation means the stream type test runs only after base.Assign succeeds;
      // a non-stream object makes the whole assignment return false.
      return base.Assign(atom, host) && Object is StreamObject;
    }

    public override object Clone() {
      // Copies through Element.Clone and passes along this element's current Indirect flag.
      return Element.Clone<Type6ShadingElement>(this, Indirect);
    }

    internal override void GetRequiredEntries(List<string> entries) {
      // Base requirements come first, then this type's five keys; the function key is left out,
      // which matches Validate raising no report when that array is absent.
      base.GetRequiredEntries(entries);
      entries.AddRange(new string[] {
        am.bkj(1513009554),
        am.bkj(1513016957),
        am.bkj(1512974987),
        am.bkj(1513008691),
        am.bkj(1513016901)
      });
    }

    public override PDFVersion GetEntryVersion(string entry) {
      PDFVersion ver = base.GetEntryVersion(entry);
      // Lookup order: the base class's answer wins, then the stream element's, then the local
      // table; an entry known to none of them returns Unspecified.
      if (ver != PDFVersion.Unspecified) return ver;
      StreamElement element = StreamElement;
      if (element != null) {
        ver = element.GetEntryVersion(entry);
        if (ver != PDFVersion.Unspecified) return ver;
      }
      // Each of the six keys this class handles, including the optional function key, maps to
      // PDF10.
      if (entry == am.bkj(1513009554)) ver = PDFVersion.PDF10;
      else if (entry == am.bkj(1513016957)) ver = PDFVersion.PDF10;
      else if (entry == am.bkj(1512974987)) ver = PDFVersion.PDF10;
      else if (entry == am.bkj(1513008691)) ver = PDFVersion.PDF10;
      else if (entry == am.bkj(1513017025)) ver = PDFVersion.PDF10;
      else if (entry == am.bkj(1513016901)) ver = PDFVersion.PDF10;
      return ver;
    }

    public override void Validate(Validation validation) {
      try {
        // When Start refuses this element the method returns at once, but the finally block still
        // clears ValidationContext and calls Finish.
        if (!validation.Start(this)) return;
        base.Validate(validation);
        // Set after base.Validate so the array wrappers below can be given this context during
        // their loops; the outer finally clears it again.
        ValidationContext = validation;
        StreamElement stream = StreamElement;
        if (stream != null) stream.Validate(validation);
        else validation.ReportMissingRequiredEntry();
        validation.Start(am.bkj(1513009554));
        int? EntryShadingTypeValue = EntryShadingType;
        if (!EntryShadingTypeValue.HasValue) validation.ReportMissingRequiredEntry();
        // Worked case: a stored value of 7 is reported as incorrect with text "7"; an absent value
        // is reported only as missing, because the HasValue test guards the second check.
        if (EntryShadingTypeValue.HasValue && EntryShadingTypeValue != 6)
          validation.ReportIncorrectEntryValue(EntryShadingTypeValue.ToString());
        validation.Start(am.bkj(1513016957));
        // The two bit-width entries are only checked for presence; their values are not
        // range-checked here.
        if (!EntryBitsPerCoordinate.HasValue) validation.ReportMissingRequiredEntry();
        validation.Start(am.bkj(1512974987));
        if (!EntryBitsPerComponent.HasValue) validation.ReportMissingRequiredEntry();
        validation.Start(am.bkj(1513008691));
        IList<double> EntryDecodeValue = EntryDecode;
        if (EntryDecodeValue == null) validation.ReportMissingRequiredEntry();
        // EntryDecode stores its wrapper in mEntryDecode and returns that same object, so whenever
        // EntryDecodeValue is non-null mEntryDecode is non-null too and can take the context.
        if (EntryDecodeValue != null) {
          int EntryDecodeValueCount = EntryDecodeValue.Count;
          try {
            mEntryDecode.ValidationContext = ValidationContext;
            for (int index = 0; index < EntryDecodeValueCount; index++) {
              double x = EntryDecodeValue[index];
            }
          } finally {
            mEntryDecode.ValidationContext = null;
          }
        }
        validation.Start(am.bkj(1513017025));
        ArrayElement<FunctionElement> EntryFunctionElement = EntryFunction;
        // The function array is optional: an absent array raises no report, null items inside it
        // are skipped, and each present function validates itself with the same Validation.
        if (EntryFunctionElement != null) {
          int EntryFunctionElementCount = EntryFunctionElement.Count;
          try {
            mEntryFunction.ValidationContext = ValidationContext;
            for (int index = 0; index < EntryFunctionElementCount; index++) {
              FunctionElement item = EntryFunctionElement[index];
              if (item != null) item.Validate(validation);
            }
          } finally {
            mEntryFunction.ValidationContext = null;
          }
        }
        validation.Start(am.bkj(1513016901));
        int? EntryBitsPerFlagValue = EntryBitsPerFlag;
        if (!EntryBitsPerFlagValue.HasValue) validation.ReportMissingRequiredEntry();
        // Lifted comparisons on an int? are false when it is null, so a missing value gets only
        // the missing report; otherwise the accepted range is 0 to 3, e.g. 4 or -1 each gives one
        // incorrect-value report.
        if (EntryBitsPerFlagValue < 0) validation.ReportIncorrectEntryValue(EntryBitsPerFlagValue.ToString());
        if (EntryBitsPerFlagValue > 3) validation.ReportIncorrectEntryValue(EntryBitsPerFlagValue.ToString());
        return;
      } catch (Exception ex) {
        validation.ReportException(this, ex);
        return;
      } finally {
        ValidationContext = null;
        // Finish runs on every path, whether normal, early return or caught exception, pairing
        // with the Start call at the top.
        validation.Finish(this);
      }
    }

    /// <summary>
    /// Fetched through GetStreamElement on every read; unlike the arrays, it is not cached in a
    /// field.
    /// </summary>
    public StreamElement StreamElement { get { return GetStreamElement(); } }

    public int? EntryBitsPerCoordinate {
      // Reads and writes go straight to the dictionary through GetNum and SetNum, with no caching.
      get { return GetNum(am.bkj(1513016957)); }
      set { SetNum(am.bkj(1513016957), value); }
    }

    public int? EntryBitsPerComponent {
      get { return GetNum(am.bkj(1512974987)); }
      set { SetNum(am.bkj(1512974987), value); }
    }

    public IList<double> EntryDecode {
      get {
        // Built on the first read as a number-array wrapper over the dictionary entry; later reads
        // return the cached wrapper until ClearCache or the setter replaces it.
        if (mEntryDecode == null) mEntryDecode = GetAtomicArrayElement<double>(am.bkj(1513008691), false, AtomicTypes.Numbers);
        return mEntryDecode;
      }
      set {
        // The setter hands the old wrapper and the new values to SetAtomicArrayElement and caches
        // whichever wrapper it returns.
        mEntryDecode = SetAtomicArrayElement(am.bkj(1513008691), AtomicTypes.Numbers, mEntryDecode, value);
      }
    }

    public ArrayElement<FunctionElement> EntryFunction {
      get {
        // Items are built through ElementFactories.AutodetectFactory, and the setter passes the
        // same three bool flags and factory, so reading and writing use matching settings.
        if (mEntryFunction == null) mEntryFunction = GetArrayElement<FunctionElement>(am.bkj(1513017025), false, true, false, ElementFactories.AutodetectFactory);
        return mEntryFunction;
      }
      set {
        mEntryFunction = SetArrayElement(am.bkj(1513017025), false, true, false, ElementFactories.AutodetectFactory, value);
      }
    }

    public int? EntryBitsPerFlag {
      get { return GetNum(am.bkj(1513016901)); }
      set { SetNum(am.bkj(1513016901), value); }
    }

    public override void ClearCache() {
      // Dropping both cached wrappers makes the next EntryDecode or EntryFunction read rebuild
      // them from the current dictionary entries.
      base.ClearCache();
      mEntryDecode = null;
      mEntryFunction = null;
    }
  }

  /// <summary>
  /// Same layout and behaviour as Type6ShadingElement, including the lazy array caches and the
  /// validation order; the only difference is that Validate requires a shading type of 7.
  /// </summary>
  public class Type7ShadingElement : ShadingElement {

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> mEntryDecode = null;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<FunctionElement> mEntryFunction = null;

    public Type7ShadingElement() {
      Indirect = true;
    }

    public Type7ShadingElement(Atom atom, IndirectObject host)
      : this() {
      if (!Assign(atom, host))
        throw new ArgumentException(am.bkj(1512992882));
    }

    public Type7ShadingElement(IndirectObject obj)
      : this() {
      if (!Assign(obj))
        throw new ArgumentException(am.bkj(1512992830));
    }

    public Type7ShadingElement(Element relation, CreationOptions options = CreationOptions.Default)
      : this() {
      if (options == CreationOptions.Indirect)
        Indirect = true;
      else if (options == CreationOptions.Direct)
        Indirect = false;
      Create(relation.Host);
    }

    protected override void Create(IndirectObject host) {
      Assign(new StreamObject(host.Soup));
    }

    public override bool Assign(Atom atom, IndirectObject host) {
      return base.Assign(atom, host) && Object is StreamObject;
    }

    public override object Clone() {
      return Element.Clone<Type7ShadingElement>(this, Indirect);
    }

    internal override void GetRequiredEntries(List<string> entries) {
      base.GetRequiredEntries(entries);
      entries.AddRange(new string[] {
        am.bkj(1513009554),
        am.bkj(1513016957),
        am.bkj(1512974987),
        am.bkj(1513008691),
        am.bkj(1513016901)
      });
    }

    public override PDFVersion GetEntryVersion(string entry) {
      PDFVersion ver = base.GetEntryVersion(entry);
      if (ver != PDFVersion.Unspecified) return ver;
      StreamElement element = StreamElement;
      if (element != null) {
        ver = element.GetEntryVersion(entry);
        if (ver != PDFVersion.Unspecified) return ver;
      }
      if (entry == am.bkj(1513009554)) ver = PDFVersion.PDF10;
      else if (entry == am.bkj(1513016957)) ver = PDFVersion.PDF10;
      else if (entry == am.bkj(1512974987)) ver = PDFVersion.PDF10;
      else if (entry == am.bkj(1513008691)) ver = PDFVersion.PDF10;
      else if (entry == am.bkj(1513017025)) ver = PDFVersion.PDF10;
      else if (entry == am.bkj(1513016901)) ver = PDFVersion.PDF10;
      return ver;
    }

    public override void Validate(Validation validation) {
      try {
        if (!validation.Start(this)) return;
        base.Validate(validation);
        ValidationContext = validation;
        StreamElement stream = StreamElement;
        if (stream != null) stream.Validate(validation);
        else validation.ReportMissingRequiredEntry();
        validation.Start(am.bkj(1513009554));
        int? EntryShadingTypeValue = EntryShadingType;
        if (!EntryShadingTypeValue.HasValue) validation.ReportMissingRequiredEntry();
        // Here any stored value other than 7 is reported; e.g. 6 gives an incorrect-value report
        // with text "6".
        if (EntryShadingTypeValue.HasValue && EntryShadingTypeValue != 7)
          validation.ReportIncorrectEntryValue(EntryShadingTypeValue.ToString());
        validation.Start(am.bkj(1513016957));
        if (!EntryBitsPerCoordinate.HasValue) validation.ReportMissingRequiredEntry();
        validation.Start(am.bkj(1512974987));
        if (!EntryBitsPerComponent.HasValue) validation.ReportMissingRequiredEntry();
        validation.Start(am.bkj(1513008691));
        IList<double> EntryDecodeValue = EntryDecode;
        if (EntryDecodeValue == null) validation.ReportMissingRequiredEntry();
        if (EntryDecodeValue != null) {
          int EntryDecodeValueCount = EntryDecodeValue.Count;
          try {
            // As in the type 6 class, mEntryDecode is the wrapper EntryDecode just returned, so
            // the context can be attached to it.
            mEntryDecode.ValidationContext = ValidationContext;
            for (int index = 0; index < EntryDecodeValueCount; index++) {
              double x = EntryDecodeValue[index];
            }
          } finally {
            mEntryDecode.ValidationContext = null;
          }
        }
        validation.Start(am.bkj(1513017025));
        ArrayElement<FunctionElement> EntryFunctionElement = EntryFunction;
        if (EntryFunctionElement != null) {
          int EntryFunctionElementCount = EntryFunctionElement.Count;
          try {
            mEntryFunction.ValidationContext = ValidationContext;
            for (int index = 0; index < EntryFunctionElementCount; index++) {
              FunctionElement item = EntryFunctionElement[index];
              if (item != null) item.Validate(validation);
            }
          } finally {
            mEntryFunction.ValidationContext = null;
          }
        }
        validation.Start(am.bkj(1513016901));
        int? EntryBitsPerFlagValue = EntryBitsPerFlag;
        if (!EntryBitsPerFlagValue.HasValue) validation.ReportMissingRequiredEntry();
        // Same 0 to 3 range on the flag bit count; a null value skips both range tests.
        if (EntryBitsPerFlagValue < 0) validation.ReportIncorrectEntryValue(EntryBitsPerFlagValue.ToString());
        if (EntryBitsPerFlagValue > 3) validation.ReportIncorrectEntryValue(EntryBitsPerFlagValue.ToString());
        return;
      } catch (Exception ex) {
        validation.ReportException(this, ex);
        return;
      } finally {
        ValidationContext = null;
        // Finish is reached on every path, including the early return after a refused Start.
        validation.Finish(this);
      }
    }

    public StreamElement StreamElement { get { return GetStreamElement(); } }

    public int? EntryBitsPerCoordinate {
      get { return GetNum(am.bkj(1513016957)); }
      set { SetNum(am.bkj(1513016957), value); }
    }

    public int? EntryBitsPerComponent {
      get { return GetNum(am.bkj(1512974987)); }
      set { SetNum(am.bkj(1512974987), value); }
    }

    public IList<double> EntryDecode {
      get {
        if (mEntryDecode == null) mEntryDecode = GetAtomicArrayElement<double>(am.bkj(1513008691), false, AtomicTypes.Numbers);
        return mEntryDecode;
      }
      set {
        mEntryDecode = SetAtomicArrayElement(am.bkj(1513008691), AtomicTypes.Numbers, mEntryDecode, value);
      }
    }

    public ArrayElement<FunctionElement> EntryFunction {
      get {
        if (mEntryFunction == null) mEntryFunction = GetArrayElement<FunctionElement>(am.bkj(1513017025), false, true, false, ElementFactories.AutodetectFactory);
        return mEntryFunction;
      }
      set {
        mEntryFunction = SetArrayElement(am.bkj(1513017025), false, true, false, ElementFactories.AutodetectFactory, value);
      }
    }

    public int? EntryBitsPerFlag {
      get { return GetNum(am.bkj(1513016901)); }
      set { SetNum(am.bkj(1513016901), value); }
    }

    public override void ClearCache() {
      // Resets the two caches so the getters rebuild their wrappers on next use.
      base.ClearCache();
      mEntryDecode = null;
      mEntryFunction = null;
    }
  }
}
