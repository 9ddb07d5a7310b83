using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Internal;

namespace WebAlvetor.ABCpdf12.Elements {

/// <summary>
/// Accessor for a halftone dictionary whose HalftoneType must be 10. Only the transfer function
/// entry is cached, so ClearCache must reset it whenever the dictionary changes underneath.
/// </summary>
public class Type10HalftoneElement : HalftoneElement {
    
// constructors
/// <summary>
/// Constructs an empty Type10HalftoneElement.
/// </summary>
public Type10HalftoneElement() : base() {
}
// constructor from Atom
/// <summary>
/// Constructs an existing Type10HalftoneElement.
/// </summary>
/// <param name="atom">Underlying atom.</param>
/// <param name="host">Host indirect object.</param>
public Type10HalftoneElement(Atom atom, IndirectObject host) : this() {
    // Assign returns false when the atom cannot back this element, and the constructor throws
    // rather than leave a half-built object.
    if (Assign(atom, host) == false) throw new ArgumentException(am.bkj(1512992882));
}
// constructor from IndirectObject
/// <summary>
/// Constructs an existing Type10HalftoneElement.
/// </summary>
/// <param name="obj">Host indirect object.</param>
public Type10HalftoneElement(IndirectObject obj) : this() {
    if (Assign(obj) == false) throw new ArgumentException(am.bkj(1512992830));
}
// constructor from Element
/// <summary>
/// Constructs a new Type10HalftoneElement for addition to document.
/// </summary>
/// <param name="relation">Relation to allocate within.</param>
/// <param name="options">How to allocate element within relation.</param>
public Type10HalftoneElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
    // Default leaves Indirect unchanged, so the base class decides whether the new dictionary
    // becomes its own object.
    if (options == CreationOptions.Indirect) Indirect = true;
    if (options == CreationOptions.Direct) Indirect = false;
    // Create must run after Indirect is set, because it allocates in the host according to that
    // flag.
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
    // These are appended after the base entries, so callers get both sets. The list may repeat a
    // key the base also adds.
    entries.AddRange(new string[] {am.bkj(1513009504),am.bkj(1513015493),am.bkj(1513015511)});
}
// end GetRequiredEntries
/// <summary>
/// Returns the earliest version the specified entry can be utilized.
/// </summary>
/// <param name="entry">The dictionary entry.</param>
public override PDFVersion GetEntryVersion(string entry) {
PDFVersion version = base.GetEntryVersion(entry);
// A nonzero version from the base wins. Zero means the base does not know the entry, and falls
// through to the checks below, then returns zero for keys this type does not list either.
if (version != 0) return version;
if (entry == am.bkj(1512978064)) return PDFVersion.PDF10;
if (entry == am.bkj(1513009504)) return PDFVersion.PDF10;
if (entry == am.bkj(1513015457)) return PDFVersion.PDF10;
if (entry == am.bkj(1513015493)) return PDFVersion.PDF10;
if (entry == am.bkj(1513015511)) return PDFVersion.PDF10;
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
// Start returning false means this element is already being validated or was validated before.
// Returning here avoids endless recursion through shared objects.
if (validation.Start(this) == false) return;
base.Validate(validation);
// The context is set after base.Validate and cleared in finally, so nested element checks can
// report into the same validation while this one runs.
ValidationContext = validation;
//     Check for SubtypeDict Type entry
validation.Start(am.bkj(1512978064));
// The Type entry is optional here, so only a present but different value is reported.
if (EntryType != am.bkj(1513008755) && EntryType != null) validation.ReportIncorrectEntryValue(EntryType);
//     Check for Halftone Type entry
validation.Start(am.bkj(1513009504));
if (EntryHalftoneType == null) validation.ReportMissingRequiredEntry();
// Missing and wrong values are reported as two separate issues. A missing value never also counts
// as incorrect.
if (EntryHalftoneType != null && EntryHalftoneType != 10) validation.ReportIncorrectEntryValue(EntryHalftoneType.ToString());
//     Check for HalftoneName entry
validation.Start(am.bkj(1513015457));
// Read only so that any exception from reading is reported under this entry.
string halftoneName = EntryHalftoneName;        // no need to validate
//     Check for Xsquare entry
validation.Start(am.bkj(1513015493));
if (EntryXsquare == null) validation.ReportMissingRequiredEntry();
//     Check for Ysquare entry
validation.Start(am.bkj(1513015511));
if (EntryYsquare == null) validation.ReportMissingRequiredEntry();
//     Check for TransferFunction entry
validation.Start(am.bkj(1513015476));
Element transferFunction = EntryTransferFunction;
// A transfer function given as a name is only accepted for one predefined name. A function object
// is instead validated recursively below.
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
/// A positive-integer that shall be the horizontal distance between
/// corresponding points in neighboring cells, expressed in device pixels.
/// </summary>
/// <remarks>
/// <para class="note"><b>Required</b>.</para>
/// </remarks>
public int? EntryXsquare {
    get { return GetNum(am.bkj(1513015493));}
    set { SetNum(am.bkj(1513015493), value); }
}

/// <summary>
/// A positive-integer that shall be the vertical distance between
/// corresponding points in neighboring cells, expressed in device pixels.
/// </summary>
/// <remarks>
/// <para class="note"><b>Required</b>.</para>
/// </remarks>
public int? EntryYsquare {
    get { return GetNum(am.bkj(1513015511));}
    set { SetNum(am.bkj(1513015511), value); }
}

/// <summary>
/// The name of a predefined PDF function.
/// </summary>
public Element EntryTransferFunction {
	get{
	    // The result is cached. A missing entry leaves the cache null, so the dictionary is looked
	    // up again on each read until a value appears.
	    if (mEntryTransferFunction == null) {
            Atom direct = DictAtom[am.bkj(1513015476)];
            Atom resolved = Host.Resolve(direct);
            if (resolved != null) {
                // The type is tested on the resolved atom, but the Element is built on the direct
                // atom, so a name held through a reference keeps its reference.
                if (resolved is NameAtom)
                    mEntryTransferFunction = new Element(direct, Host);
                else
                    mEntryTransferFunction = GetElement<FunctionElement>(am.bkj(1513015476), false, ElementFactories.AutodetectFactory);
        }
    }
	return mEntryTransferFunction;
	}
	set{
        // Names are tested first because a name-backed Element is not a FunctionElement. A null
        // value removes the entry.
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
    base.ClearCache();
    mEntryTransferFunction = null;
}

// members
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryTransferFunction;
// end of Type10HalftoneElement
} // end Type10HalftoneElement
} // end ElementNamespace
