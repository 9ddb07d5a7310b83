/*
 * Exposes a parameter dictionary as typed nullable properties, each reading or writing one key
 * through the base GetNum and GetBool helpers. GetEntryVersion maps every key it knows to PDF 1.0
 * once the base class declines. Validate reads each entry in a fixed order under its own scope and
 * checks the three counts for negative values. This class does not override Assign, so whatever
 * ParameterElement accepts is accepted here as well.
 */
using System;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
#pragma warning disable 1591
namespace WebAlvetor.ABCpdf12.Elements {
public class CcittParametersElement : ParameterElement {
#region uiproperties
#endregion uiproperties
#region construction/destruction
    public CcittParametersElement() {}
    public CcittParametersElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882)); }
    public CcittParametersElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830)); }
    /// <summary>
    /// With CreationOptions.Default the Indirect value left by the parameterless constructor is
    /// kept; only the explicit options force it before the element is created in the relation's
    /// host.
    /// </summary>
    public CcittParametersElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }
    public override Object Clone() { return Element.Clone(this, Indirect); }
    #endregion construction/destruction
    #region entries
    /// <summary>
    /// Switching on length first means each key costs at most one string comparison. Lengths 2, 3,
    /// 5 and 6 match no key here and fall to break, as do null and any unmatched key, so all of
    /// these return Unknown.
    /// </summary>
    public override PDFVersion GetEntryVersion(string entry) { PDFVersion @base = base.GetEntryVersion(entry); if (@base != PDFVersion.Unknown) return @base; if (entry != null) { switch (entry.Length) { case 2:  case 3:  case 5:  case 6: break; case 1 when entry.Equals(am.bkj(1512981740)):  case 9 when entry.Equals(am.bkj(1512992430)):  case 16 when entry.Equals(am.bkj(1512992446)):  case 7 when entry.Equals(am.bkj(1512992385)):  case 4 when entry.Equals(am.bkj(1512992403)):  case 10 when entry.Equals(am.bkj(1512992366)):  case 8 when entry.Equals(am.bkj(1512992383)):  case 22 when entry.Equals(am.bkj(1512992334)): @base = PDFVersion.PDF10; break;} } return @base; }
    /// <summary>
    /// Exceptions thrown by any getter are reported through ReportException instead of propagating,
    /// and the finally block still calls Finish(this).
    /// </summary>
    public override void Validate(Validation validation) {try{if (!validation.Start(this))return;
base.Validate(validation);
ValidationContext = validation;

// Each Start names the key that the following getter reads, so whatever that getter reports is
// attributed to that entry.
validation.Start(am.bkj(1512981740));
_ = EntryK;
validation.Start(am.bkj(1512992430));
_ = EntryEndOfLine;
validation.Start(am.bkj(1512992446));
_ = EntryEncodedByteAlign;
validation.Start(am.bkj(1512992385));
var _entryColumns = EntryColumns;
// Comparing an int? with 0 is false for null, so an absent entry is never reported; a stored -1 is
// reported as "-1", while 0 passes.
if (_entryColumns < 0) validation.ReportIncorrectEntryValue(_entryColumns.ToString());

validation.Start(am.bkj(1512992403));
var _entryRows = EntryRows;
if (_entryRows < 0) validation.ReportIncorrectEntryValue(_entryRows.ToString());

validation.Start(am.bkj(1512992366));
_ = EntryEndOfBlock;
validation.Start(am.bkj(1512992383));
_ = EntryBlackIs1;
validation.Start(am.bkj(1512992334));
var _entryDamagedRowsBeforeError = EntryDamagedRowsBeforeError;
// The same null-tolerant check as Columns and Rows applies here.
if (_entryDamagedRowsBeforeError < 0) validation.ReportIncorrectEntryValue(_entryDamagedRowsBeforeError.ToString());
            }catch(Exception e){validation.ReportException(this, e);}finally{ValidationContext = null;validation.Finish(this);}}
    public int? EntryK { get { return GetNum(am.bkj(1512981740)); } set { SetNum(am.bkj(1512981740), value); } }
    public bool? EntryEndOfLine { get { return GetBool(am.bkj(1512992430)); } set { SetBool(am.bkj(1512992430), value); } }
    public bool? EntryEncodedByteAlign { get { return GetBool(am.bkj(1512992446)); } set { SetBool(am.bkj(1512992446), value); } }
    public int? EntryColumns { get { return GetNum(am.bkj(1512992385)); } set { SetNum(am.bkj(1512992385), value); } }
    public int? EntryRows { get { return GetNum(am.bkj(1512992403)); } set { SetNum(am.bkj(1512992403), value); } }
    public bool? EntryEndOfBlock { get { return GetBool(am.bkj(1512992366)); } set { SetBool(am.bkj(1512992366), value); } }
    public bool? EntryBlackIs1 { get { return GetBool(am.bkj(1512992383)); } set { SetBool(am.bkj(1512992383), value); } }
    public int? EntryDamagedRowsBeforeError { get { return GetNum(am.bkj(1512992334)); } set { SetNum(am.bkj(1512992334), value); } }
    #endregion entries
    public override void ClearCache() { base.ClearCache(); }
}}
#pragma warning restore 1591
