/*
 * Extends a markup annotation dictionary with a required subtype and optional nested entries: a
 * border-style element, a number array, a border-effect element, a rectangle and a name.
 * GetRequiredEntries adds the subtype key to the base list, and GetEntryVersion assigns versions
 * from PDF 1.0 to 1.6 once the base has none. Validate checks the subtype, range-checks each array
 * number and recursively validates the nested elements. Nested elements and the array are cached
 * in fields until ClearCache runs or a setter replaces them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
#pragma warning disable 1591
namespace WebAlvetor.ABCpdf12.Elements {
public class CircleAnnotationElement : MarkupAnnotationElement {
#region uiproperties
#endregion uiproperties
#region construction/destruction
    /// <summary>
    /// The element starts indirect; CreationOptions.Default keeps that, and CreationOptions.Direct
    /// clears it.
    /// </summary>
    public CircleAnnotationElement() {Indirect = true;}
    public CircleAnnotationElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882)); }
    public CircleAnnotationElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830)); }
    public CircleAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }
    public override Object Clone() { return Element.Clone(this, Indirect); }
    #endregion construction/destruction
    #region entries
    /// <summary>
    /// The appended key is the same one Validate reports as missing when its value is null.
    /// </summary>
    internal override void GetRequiredEntries(List<string> entries) { base.GetRequiredEntries(entries); entries.AddRange(new[] { am.bkj(1512964490) }); }
    /// <summary>
    /// Equality tests run in order and the first match sets the version; for example, the key read
    /// by EntryRD yields PDF 1.5, and unlisted keys stay Unknown.
    /// </summary>
    public override PDFVersion GetEntryVersion(string entry) { PDFVersion @base = base.GetEntryVersion(entry); if (@base != PDFVersion.Unknown) return @base; if (entry == am.bkj(1512964490)) { @base = PDFVersion.PDF10; } else if (entry == am.bkj(1512992600)) { @base = PDFVersion.PDF10; } else if (entry == am.bkj(1512992593)) { @base = PDFVersion.PDF14; } else if (entry == am.bkj(1512992558)) { @base = PDFVersion.PDF15; } else if (entry == am.bkj(1512991640)) { @base = PDFVersion.PDF15; } else if (entry == am.bkj(1512991598)) { @base = PDFVersion.PDF16; } return @base; }
    public override void Validate(Validation validation) {try{if (!validation.Start(this))return;
base.Validate(validation);
ValidationContext = validation;

validation.Start(am.bkj(1512964490));
var _entrySubtype = EntrySubtype;
// The value check skips null, so an absent subtype gets exactly one missing-entry report, and a
// present but wrong subtype gets exactly one incorrect-value report.
if (_entrySubtype == null) validation.ReportMissingRequiredEntry(); if (_entrySubtype != am.bkj(1512992551) && _entrySubtype != null) validation.ReportIncorrectEntryValue(_entrySubtype);

validation.Start(am.bkj(1512992600));
var _entryBS = EntryBS;
// The nested border element is validated with the same validation object and only when present.
if (_entryBS != null) _entryBS.Validate(validation);

validation.Start(am.bkj(1512992593));
var _entryIC = EntryIC;
// Each number must lie in [0, 1]: a value of 1.5 or -0.2 gives one report, while 0 and 1 pass. The
// two tests are separate if statements, but no value can fail both.
if (_entryIC != null) { var count = _entryIC.Count; mEntryIC.ValidationContext = ValidationContext; try { for (var index = 0; index < count; index++) { var _entryIC1 = _entryIC[index]; if (_entryIC1 < 0.0) validation.ReportIncorrectEntryValue(_entryIC1.ToString()); if (_entryIC1 > 1.0) validation.ReportIncorrectEntryValue(_entryIC1.ToString()); } } finally { mEntryIC.ValidationContext = null; } }

validation.Start(am.bkj(1512992558));
var _entryBE = EntryBE;
if (_entryBE != null) _entryBE.Validate(validation);

validation.Start(am.bkj(1512991640));
var _entryRD = EntryRD;
if (_entryRD != null) _entryRD.Validate(validation);

validation.Start(am.bkj(1512991598));
_ = EntryIT;
            }catch(Exception e){validation.ReportException(this, e);}finally{ValidationContext = null;validation.Finish(this);}}
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected BorderStyleElement mEntryBS;
    /// <summary>
    /// The element is cached on first read, and the setter replaces the cache with the element that
    /// SetElement returns.
    /// </summary>
    public BorderStyleElement EntryBS { get { if (mEntryBS == null) mEntryBS = GetElement<BorderStyleElement>(am.bkj(1512992600), false, null); return mEntryBS; } set { mEntryBS = SetElement(am.bkj(1512992600), false, null, value); } }
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> mEntryIC;
    public IList<double> EntryIC { get { if (mEntryIC == null) mEntryIC = GetAtomicArrayElement<double>(am.bkj(1512992593), false, AtomicTypes.Numbers); return mEntryIC; } set { mEntryIC = SetAtomicArrayElement(am.bkj(1512992593), AtomicTypes.Numbers, mEntryIC, value); } }
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected BorderEffectElement mEntryBE;
    public BorderEffectElement EntryBE { get { if (mEntryBE == null) mEntryBE = GetElement<BorderEffectElement>(am.bkj(1512992558), false, null); return mEntryBE; } set { mEntryBE = SetElement(am.bkj(1512992558), false, null, value); } }
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected RectangleElement mEntryRD;
    public RectangleElement EntryRD { get { if (mEntryRD == null) mEntryRD = GetElement<RectangleElement>(am.bkj(1512991640), false, null); return mEntryRD; } set { mEntryRD = SetElement(am.bkj(1512991640), false, null, value); } }
    /// <summary>
    /// Overrides the base EntryIT and reads it as a name under this class's own key.
    /// </summary>
    public override string EntryIT { get { return GetName(am.bkj(1512991598)); } set { SetName(am.bkj(1512991598), value); } }
    #endregion entries
    /// <summary>
    /// Nulls the four cached wrappers so the next reads rebuild them from the dictionary after the
    /// base cache is cleared.
    /// </summary>
    public override void ClearCache() { base.ClearCache(); mEntryBS = null; mEntryIC = null; mEntryBE = null; mEntryRD = null; }
}}
#pragma warning restore 1591
