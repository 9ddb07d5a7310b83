using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Internal;

namespace WebAlvetor.ABCpdf12.Elements {

/// <summary>
/// Accessor for a halftone dictionary whose HalftoneType must be 16. It differs from type 10 in
/// having Width and Height plus optional Width2 and Height2 in place of Xsquare and Ysquare.
/// </summary>
public class Type16HalftoneElement : HalftoneElement {
    
// constructors
/// <summary>
/// Constructs an empty Type16HalftoneElement.
/// </summary>
public Type16HalftoneElement() : base() {
}
// constructor from Atom
/// <summary>
/// Constructs an existing Type16HalftoneElement.
/// </summary>
/// <param name="atom">Underlying atom.</param>
/// <param name="host">Host indirect object.</param>
public Type16HalftoneElement(Atom atom, IndirectObject host) : this() {
    // A false result from Assign means the atom cannot back this element, so construction fails
    // instead of returning an unusable object.
    if (Assign(atom, host) == false) throw new ArgumentException(am.bkj(1512992882));
}
// constructor from IndirectObject
/// <summary>
/// Constructs an existing Type16HalftoneElement.
/// </summary>
/// <param name="obj">Host indirect object.</param>
public Type16HalftoneElement(IndirectObject obj) : this() {
    if (Assign(obj) == false) throw new ArgumentException(am.bkj(1512992830));
}
// constructor from Element
/// <summary>
/// Constructs a new Type16HalftoneElement for addition to document.
/// </summary>
/// <param name="relation">Relation to allocate within.</param>
/// <param name="options">How to allocate element within relation.</param>
public Type16HalftoneElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
    // Default keeps the base class's choice of Indirect. Only the explicit options override it.
    if (options == CreationOptions.Indirect) Indirect = true;
    if (options == CreationOptions.Direct) Indirect = false;
    // Allocation reads Indirect, so the flag must be settled before this call.
    Create(relation.Host);
}

public override object Clone() {
    return Element.Clone(this, Indirect);
}


/// <summary>
/// Returns the required entries of this element.
/// </summary>
/// <param name="entries">The list of required entries that will be appended to.</param>
internal override void GetRequiredEntries(List<string> entries) {
    base.GetRequiredEntries(entries);
    // These are appended after the base entries. Width2 and Height2 are optional, so they are not
    // in this list.
    entries.AddRange(new string[] {am.bkj(1513009504),am.bkj(1512975010),am.bkj(1512975038)});
}
// end GetRequiredEntries
/// <summary>
/// Returns the earliest version the specified entry can be utilized.
/// </summary>
/// <param name="entry">The dictionary entry.</param>
public override PDFVersion GetEntryVersion(string entry) {
PDFVersion version = base.GetEntryVersion(entry);
// The base version takes precedence. Zero falls through to the checks below, and an entry this
// type does not list also returns zero.
if (version != 0) return version;
if (entry == am.bkj(1513009504)) return PDFVersion.PDF10;
if (entry == am.bkj(1512978064)) return PDFVersion.PDF10;
if (entry == am.bkj(1513015457)) return PDFVersion.PDF10;
if (entry == am.bkj(1512975010)) return PDFVersion.PDF10;
if (entry == am.bkj(1512975038)) return PDFVersion.PDF10;
if (entry == am.bkj(1513015455)) return PDFVersion.PDF10;
if (entry == am.bkj(1513015400)) return PDFVersion.PDF10;
if (entry == am.bkj(1513015476)) return PDFVersion.PDF10;
return version;
}
// end GetEntryVersion
/// <summary>
/// Validates this object and sub objects against the PDF specification.
/// </summary>
/// <param name="validation">The validation object used to manage the validation process.</param>
public override void Validate(Validation validation) {
try {
// A false result means validation should skip this element, for example one reached again through
// a shared reference.
if (validation.Start(this) == false) return;
base.Validate(validation);
ValidationContext = validation;
//     Check for SubtypeDict Type entry
validation.Start(am.bkj(1512978064));
// Type may be absent, so only a wrong value is reported.
if (EntryType != am.bkj(1513008755) && EntryType != null) validation.ReportIncorrectEntryValue(EntryType);
//     Check for Halftone Type entry
validation.Start(am.bkj(1513009504));
if (EntryHalftoneType == null) validation.ReportMissingRequiredEntry();
// A missing HalftoneType is reported once as missing and never also as incorrect.
if (EntryHalftoneType != null && EntryHalftoneType != 16) validation.ReportIncorrectEntryValue(EntryHalftoneType.ToString());
//     Check for HalftoneName entry
validation.Start(am.bkj(1513015457));
string halftoneName = EntryHalftoneName;        // no need to validate
//     Check for Width entry
validation.Start(am.bkj(1512975010));
if (EntryWidth == null) validation.ReportMissingRequiredEntry();
//     Check for Height entry
validation.Start(am.bkj(1512975038));
if (EntryHeight == null) validation.ReportMissingRequiredEntry();
//     Check for Width2 entry
validation.Start(am.bkj(1513015455));
// Width2 and Height2 are only read, so exceptions from bad values surface under their own entry.
// Nothing checks that they appear as a pair.
int? width2 = EntryWidth2;        // no need to validate
//     Check for Height2 entry
validation.Start(am.bkj(1513015400));
int? height2 = EntryHeight2;        // no need to validate
//     Check for TransferFunction entry
validation.Start(am.bkj(1513015476));
Element transferFunction = EntryTransferFunction;
// The name form must match the single allowed predefined name. Other forms go on to their own
// Validate.
if (transferFunction != null && transferFunction.Atom is NameAtom) {
    string functionName = ((NameAtom) transferFunction.Atom).Text;
    if (functionName != am.bkj(1512983572) && functionName != null) validation.ReportIncorrectEntryValue(functionName);
}
if (transferFunction != null && transferFunction != null) transferFunction.Validate(validation);

} catch (Exception exp) { validation.ReportException(this,exp);} finally {ValidationContext = null; validation.Finish(this);}
}

/// <summary>
/// Name by which the halftone screen is referenced in the Halftones subdictionary of a resource dictionary.
/// </summary>
/// <remarks>
/// <para class="note"><b>Required</b> if the halftone is the value of the HT entry in a soft mask dictionary;
/// <b>not permitted</b> otherwise.</para>
/// </remarks>
public string EntryHalftoneName {
    get { return GetString(am.bkj(1513015457));}
    set { SetString(am.bkj(1513015457), value); }
}

/// <summary>
/// Width of the rectangular halftone cell, measured in halftone elements.
/// </summary>
/// <remarks>
/// <para class="note"><b>Required</b>.</para>
/// </remarks>
public int? EntryWidth {
    get { return GetNum(am.bkj(1512975010));}
    set { SetNum(am.bkj(1512975010), value); }
}

/// <summary>
/// Height of the rectangular halftone cell, measured in halftone elements.
/// </summary>
/// <remarks>
/// <para class="note"><b>Required</b>.</para>
/// </remarks>
public int? EntryHeight {
    get { return GetNum(am.bkj(1512975038));}
    set { SetNum(am.bkj(1512975038), value); }
}

/// <summary>
/// Width of the additional threshold array.
/// </summary>
public int? EntryWidth2 {
    get { return GetNum(am.bkj(1513015455));}
    set { SetNum(am.bkj(1513015455), value); }
}

/// <summary>
/// Height of the additional threshold array.
/// </summary>
public int? EntryHeight2 {
    get { return GetNum(am.bkj(1513015400));}
    set { SetNum(am.bkj(1513015400), value); }
}

/// <summary>
/// The name of a predefined PDF function.
/// </summary>
public Element EntryTransferFunction {
	get{
	    // Only a non-null result is cached. An absent entry is looked up again on each read.
	    if (mEntryTransferFunction == null) {
            Atom direct = DictAtom[am.bkj(1513015476)];
            Atom resolved = Host.Resolve(direct);
            if (resolved != null) {
                // The test uses the resolved atom and the Element uses the direct one, which keeps
                // an indirect name pointing at its reference.
                if (resolved is NameAtom)
                    mEntryTransferFunction = new Element(direct, Host);
                else
                    mEntryTransferFunction = GetElement<FunctionElement>(am.bkj(1513015476), false, ElementFactories.AutodetectFactory);
        }
    }
	return mEntryTransferFunction;
	}
	set{
        // The name check has to come first, or a name-backed value would fall into the generic
        // branch with the same result but without the intent being clear. A null value deletes the
        // entry.
        if (value != null && value.Atom is NameAtom)
            mEntryTransferFunction = SetElement<Element>(am.bkj(1513015476), false, ElementFactories.AutodetectFactory, value);
        else if (value is FunctionElement)
            mEntryTransferFunction = SetElement<FunctionElement>(am.bkj(1513015476), false, ElementFactories.AutodetectFactory, value as FunctionElement);
        else if (value != null)
            mEntryTransferFunction = SetElement<Element>(am.bkj(1513015476), false, ElementFactories.AutodetectFactory, value);
        else
            mEntryTransferFunction = SetElement<Element>(am.bkj(1513015476), false, (Element.Factory) null, (Element) null);
	}
} // end EntryTransferFunction   

/// <summary>
/// Removes any cached values used by this object.
/// </summary>
public override void ClearCache() {
    // The cached transfer function must be dropped so the next read rebuilds it from the
    // dictionary.
    base.ClearCache();
    mEntryTransferFunction = null;
}

// members
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryTransferFunction;
// end of Type16HalftoneElement
} // end Type16HalftoneElement
} // end ElementNamespace
