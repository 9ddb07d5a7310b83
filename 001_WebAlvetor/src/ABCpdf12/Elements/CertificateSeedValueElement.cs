/*
 * Maps a dictionary of name, integer, string and array entries onto typed properties, caching each
 * array wrapper in a protected field that is created on first read and dropped by ClearCache or
 * replaced by a setter. GetEntryVersion tags most keys PDF 1.0 and a few PDF 1.7, but only after
 * the base class has no answer. Validate walks the entries in a fixed order, opening a scope per
 * key, checking the type name against one allowed value and reading every array item while the
 * array wrapper carries the active validation context.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
#pragma warning disable 1591
namespace WebAlvetor.ABCpdf12.Elements {
/// <summary>
/// The required list is whatever the base requires; validation and creation of required entries
/// depend on the entries being listed there.
/// </summary>
public class CertificateSeedValueElement : Element {
#region uiproperties
#endregion uiproperties
#region construction/destruction
    public CertificateSeedValueElement() {}
    /// <summary>
    /// A failed Assign, whether from the base or the dictionary check, ends in ArgumentException.
    /// </summary>
    public CertificateSeedValueElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882)); }
    public CertificateSeedValueElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830)); }
    /// <summary>
    /// Default keeps the Indirect value left by the parameterless constructor; Indirect and Direct
    /// override it before Create runs in the relation's host.
    /// </summary>
    public CertificateSeedValueElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }
    public override bool Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && Atom is DictAtom; }
    public override Object Clone() { return Element.Clone(this, Indirect); }
    #endregion construction/destruction
    #region entries
    /// <summary>
    /// The signature policy entries are optional, so nothing is added after the base list.
    /// </summary>
    internal override void GetRequiredEntries(List<string> entries) { base.GetRequiredEntries(entries); }
    /// <summary>
    /// Two keys have length 7 and two have length 3, so those cases also test the first character
    /// before the full comparison. For example, a length-7 key starting with 'U' can only reach the
    /// PDF 1.7 branch, while one starting with 'S' can only reach PDF 1.0. Unmatched keys and null
    /// stay Unknown.
    /// </summary>
    public override PDFVersion GetEntryVersion(string entry) { PDFVersion @base = base.GetEntryVersion(entry); if (@base != PDFVersion.Unknown) return @base; if (entry != null) { switch (entry.Length) { case 7 when entry[0] == 'S' && entry.Equals(am.bkj(1512992675)): @base = PDFVersion.PDF10; break; case 7 when entry[0] == 'U' && entry.Equals(am.bkj(1512992701)): @base = PDFVersion.PDF17; break; case 3 when entry[0] == 'O' && entry.Equals(am.bkj(1512992635)): case 3 when entry[0] == 'U' && entry.Equals(am.bkj(1512992625)): case 4 when entry.Equals(am.bkj(1512978064)): case 2 when entry.Equals(am.bkj(1512992682)): @base = PDFVersion.PDF10; break; case 9 when entry.Equals(am.bkj(1512992655)): case 8 when entry.Equals(am.bkj(1512992671)): @base = PDFVersion.PDF17; break; case 6 when entry.Equals(am.bkj(1512992622)): case 18 when entry.Equals(am.bkj(1512992299)): case 24 when entry.Equals(am.bkj(1512992304)): case 28 when entry.Equals(am.bkj(1512992275)): case 29 when entry.Equals(am.bkj(1512992758)): @base = PDFVersion.PDF10; break;} } return @base; }
    public override void Validate(Validation validation) {try{if (!validation.Start(this))return;
base.Validate(validation);
// The context is set after base validation so that the getters below report into this validation;
// the finally block resets it to null even after an exception.
ValidationContext = validation;

validation.Start(am.bkj(1512978064));
var _entryType = EntryType;
// An absent type is accepted; any present value other than the single allowed one is reported,
// with the value itself as the text.
if (_entryType != am.bkj(1512992591) && _entryType != null) validation.ReportIncorrectEntryValue(_entryType);

validation.Start(am.bkj(1512992682));
_ = EntryFf;
validation.Start(am.bkj(1512992675));
var _entrySubject = EntrySubject;
// After a non-null read the getter has just filled mEntrySubject, so the local and the field are
// the same wrapper. Its context is set only for the item reads and cleared in finally even if a
// read throws; an empty array skips the loop.
if (_entrySubject != null) { var count = _entrySubject.Count; mEntrySubject.ValidationContext = ValidationContext; try { for (var index = 0; index < count; index++) { _ = _entrySubject[index]; } } finally { mEntrySubject.ValidationContext = null; } }

validation.Start(am.bkj(1512992655));
var _entrySubjectDN = EntrySubjectDN;
// These items are elements rather than strings, so each non-null item is validated recursively
// with the same validation object, and null items are skipped.
if (_entrySubjectDN != null) { var count = _entrySubjectDN.Count; mEntrySubjectDN.ValidationContext = ValidationContext; try { for (var index = 0; index < count; index++) { var _entrySubjectDN1 = _entrySubjectDN[index]; if (_entrySubjectDN1 != null) _entrySubjectDN1.Validate(validation); } } finally { mEntrySubjectDN.ValidationContext = null; } }

validation.Start(am.bkj(1512992671));
var _entryKeyUsage = EntryKeyUsage;
if (_entryKeyUsage != null) { var count = _entryKeyUsage.Count; mEntryKeyUsage.ValidationContext = ValidationContext; try { for (var index = 0; index < count; index++) { _ = _entryKeyUsage[index]; } } finally { mEntryKeyUsage.ValidationContext = null; } }

validation.Start(am.bkj(1512992622));
var _entryIssuer = EntryIssuer;
if (_entryIssuer != null) { var count = _entryIssuer.Count; mEntryIssuer.ValidationContext = ValidationContext; try { for (var index = 0; index < count; index++) { _ = _entryIssuer[index]; } } finally { mEntryIssuer.ValidationContext = null; } }

validation.Start(am.bkj(1512992635));
var _entryOID = EntryOID;
if (_entryOID != null) { var count = _entryOID.Count; mEntryOID.ValidationContext = ValidationContext; try { for (var index = 0; index < count; index++) { _ = _entryOID[index]; } } finally { mEntryOID.ValidationContext = null; } }

validation.Start(am.bkj(1512992625));
// URL is read as a string while URLType below is read as a name, so each getter applies its own
// type check.
_ = EntryURL;
validation.Start(am.bkj(1512992701));
_ = EntryURLType;
validation.Start(am.bkj(1512992299));
_ = EntrySignaturePolicyOID;
validation.Start(am.bkj(1512992304));
_ = EntrySignaturePolicyHashValue;
validation.Start(am.bkj(1512992275));
_ = EntrySignaturePolicyHashAlgorithm;
validation.Start(am.bkj(1512992758));
var _entrySignaturePolicyCommitmentType = EntrySignaturePolicyCommitmentType;
// Follows the same pattern as the other string arrays: every item is read once while the wrapper
// holds the validation context.
if (_entrySignaturePolicyCommitmentType != null) { var count = _entrySignaturePolicyCommitmentType.Count; mEntrySignaturePolicyCommitmentType.ValidationContext = ValidationContext; try { for (var index = 0; index < count; index++) { _ = _entrySignaturePolicyCommitmentType[index]; } } finally { mEntrySignaturePolicyCommitmentType.ValidationContext = null; } }
            }catch(Exception e){validation.ReportException(this, e);}finally{ValidationContext = null;validation.Finish(this);}}
    /// <summary>
    /// Read and written as a name; Validate compares this value with its single allowed constant.
    /// </summary>
    public string EntryType { get { return GetName(am.bkj(1512978064)); } set { SetName(am.bkj(1512978064), value); } }
    public int? EntryFf { get { return GetNum(am.bkj(1512992682)); } set { SetNum(am.bkj(1512992682), value); } }
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<string> mEntrySubject;
    /// <summary>
    /// The setter keeps the wrapper returned by SetAtomicArrayElement, not the caller's list, so
    /// later reads and Validate use that wrapper.
    /// </summary>
    public IList<string> EntrySubject { get { if (mEntrySubject == null) mEntrySubject = GetAtomicArrayElement<string>(am.bkj(1512992675), false, AtomicTypes.Strings); return mEntrySubject; } set { mEntrySubject = SetAtomicArrayElement(am.bkj(1512992675), AtomicTypes.Strings, mEntrySubject, value); } }
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ArrayElement<Element> mEntrySubjectDN;
    /// <summary>
    /// Items are built through ElementFactories.AutodetectFactory rather than a type-specific
    /// factory, which is why the item type is the general Element.
    /// </summary>
    public ArrayElement<Element> EntrySubjectDN { get { if (mEntrySubjectDN == null) mEntrySubjectDN = GetArrayElement<Element>(am.bkj(1512992655), false, false, false, ElementFactories.AutodetectFactory); return mEntrySubjectDN; } set { mEntrySubjectDN = SetArrayElement(am.bkj(1512992655), false, false, false, ElementFactories.AutodetectFactory, value); } }
    private static class FactoryCache {
        public static Element.Factory Factory;
    }
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<string> mEntryKeyUsage;
    public IList<string> EntryKeyUsage { get { if (mEntryKeyUsage == null) mEntryKeyUsage = GetAtomicArrayElement<string>(am.bkj(1512992671), false, AtomicTypes.Strings); return mEntryKeyUsage; } set { mEntryKeyUsage = SetAtomicArrayElement(am.bkj(1512992671), AtomicTypes.Strings, mEntryKeyUsage, value); } }
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<string> mEntryIssuer;
    public IList<string> EntryIssuer { get { if (mEntryIssuer == null) mEntryIssuer = GetAtomicArrayElement<string>(am.bkj(1512992622), false, AtomicTypes.Strings); return mEntryIssuer; } set { mEntryIssuer = SetAtomicArrayElement(am.bkj(1512992622), AtomicTypes.Strings, mEntryIssuer, value); } }
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<string> mEntryOID;
    public IList<string> EntryOID { get { if (mEntryOID == null) mEntryOID = GetAtomicArrayElement<string>(am.bkj(1512992635), false, AtomicTypes.Strings); return mEntryOID; } set { mEntryOID = SetAtomicArrayElement(am.bkj(1512992635), AtomicTypes.Strings, mEntryOID, value); } }
    public string EntryURL { get { return GetString(am.bkj(1512992625)); } set { SetString(am.bkj(1512992625), value); } }
    public string EntryURLType { get { return GetName(am.bkj(1512992701)); } set { SetName(am.bkj(1512992701), value); } }
    public string EntrySignaturePolicyOID { get { return GetString(am.bkj(1512992299)); } set { SetString(am.bkj(1512992299), value); } }
    public string EntrySignaturePolicyHashValue { get { return GetString(am.bkj(1512992304)); } set { SetString(am.bkj(1512992304), value); } }
    public string EntrySignaturePolicyHashAlgorithm { get { return GetName(am.bkj(1512992275)); } set { SetName(am.bkj(1512992275), value); } }
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<string> mEntrySignaturePolicyCommitmentType;
    /// <summary>
    /// Same lazy-cache pattern as EntrySubject; the field is what Validate uses to attach the
    /// validation context.
    /// </summary>
    public IList<string> EntrySignaturePolicyCommitmentType { get { if (mEntrySignaturePolicyCommitmentType == null) mEntrySignaturePolicyCommitmentType = GetAtomicArrayElement<string>(am.bkj(1512992758), false, AtomicTypes.Strings); return mEntrySignaturePolicyCommitmentType; } set { mEntrySignaturePolicyCommitmentType = SetAtomicArrayElement(am.bkj(1512992758), AtomicTypes.Strings, mEntrySignaturePolicyCommitmentType, value); } }
    #endregion entries
    /// <summary>
    /// Each cached array field is nulled here. A new cached property must be added to this list, or
    /// it would keep serving its old wrapper after the cache is cleared.
    /// </summary>
    public override void ClearCache() { base.ClearCache(); mEntrySubject = null; mEntrySubjectDN = null; mEntryKeyUsage = null; mEntryIssuer = null; mEntryOID = null; mEntrySignaturePolicyCommitmentType = null; }
}}
#pragma warning restore 1591
