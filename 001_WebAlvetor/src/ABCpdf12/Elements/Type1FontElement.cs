using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Internal;

namespace WebAlvetor.ABCpdf12.Elements {

/// <summary>
/// Accessor for a Type1 or MMType1 simple font dictionary. Widths, FontDescriptor, Encoding and
/// ToUnicode are cached, and ClearCache resets all four.
/// </summary>
public class Type1FontElement : FontElement {
    
// constructors
/// <summary>
/// Constructs an empty Type1FontElement.
/// </summary>
public Type1FontElement() : base() {
// Font dictionaries default to their own object. The element constructor can still override this
// through CreationOptions.Direct.
Indirect = true;
}
// constructor from Atom
/// <summary>
/// Constructs an existing Type1FontElement.
/// </summary>
/// <param name="atom">Underlying atom.</param>
/// <param name="host">Host indirect object.</param>
public Type1FontElement(Atom atom, IndirectObject host) : this() {
    if (Assign(atom, host) == false) throw new ArgumentException(am.bkj(1512992882));
}
// constructor from IndirectObject
/// <summary>
/// Constructs an existing Type1FontElement.
/// </summary>
/// <param name="obj">Host indirect object.</param>
public Type1FontElement(IndirectObject obj) : this() {
    if (Assign(obj) == false) throw new ArgumentException(am.bkj(1512992830));
}
// constructor from Element
/// <summary>
/// Constructs a new Type1FontElement for addition to document.
/// </summary>
/// <param name="relation">Relation to allocate within.</param>
/// <param name="options">How to allocate element within relation.</param>
public Type1FontElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
    if (options == CreationOptions.Indirect) Indirect = true;
    if (options == CreationOptions.Direct) Indirect = false;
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
    // FirstChar, LastChar, Widths and FontDescriptor are listed as required unconditionally, even
    // though Validate excuses them for the standard fonts.
    entries.AddRange(new string[] {am.bkj(1512978064),am.bkj(1512964490),am.bkj(1512998614),am.bkj(1512991329),am.bkj(1513016072),am.bkj(1513016088),am.bkj(1513015531),am.bkj(1512964450)});
}
// end GetRequiredEntries
/// <summary>
/// Returns the earliest version the specified entry can be utilized.
/// </summary>
/// <param name="entry">The dictionary entry.</param>
public override PDFVersion GetEntryVersion(string entry) {
PDFVersion version = base.GetEntryVersion(entry);
if (version != 0) return version;
if (entry == am.bkj(1512978064)) return PDFVersion.PDF10;
if (entry == am.bkj(1512964490)) return PDFVersion.PDF10;
// The Name entry carries obsolescence and deprecation flags alongside its version, so callers must
// mask rather than compare for equality.
if (entry == am.bkj(1512998614)) return PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
if (entry == am.bkj(1512991329)) return PDFVersion.PDF10;
if (entry == am.bkj(1513016072)) return PDFVersion.PDF10;
if (entry == am.bkj(1513016088)) return PDFVersion.PDF10;
if (entry == am.bkj(1513015531)) return PDFVersion.PDF10;
if (entry == am.bkj(1512964450)) return PDFVersion.PDF10;
if (entry == am.bkj(1512964595)) return PDFVersion.PDF10;
if (entry == am.bkj(1512979679)) return PDFVersion.PDF12;
return version;
}
// end GetEntryVersion
/// <summary>
/// Validates this object and sub objects against the PDF specification.
/// </summary>
/// <param name="validation">The validation object used to manage the validation process.</param>
public override void Validate(Validation validation) {
try {
if (validation.Start(this) == false) return;
base.Validate(validation);
ValidationContext = validation;
//     Check for SubtypeDict Type entry
validation.Start(am.bkj(1512978064));
if (EntryType == null) validation.ReportMissingRequiredEntry();
// Type is required here, unlike in the halftone dictionaries. Missing and wrong values are
// reported separately.
if (EntryType != am.bkj(1512967825) && EntryType != null) validation.ReportIncorrectEntryValue(EntryType);
//     Check for SubtypeDict Subtype entry
validation.Start(am.bkj(1512964490));
string subtype = EntrySubtype;
if (subtype == null) validation.ReportMissingRequiredEntry();
if (subtype != am.bkj(1512964484) && subtype != am.bkj(1512964496) && subtype != null) validation.ReportIncorrectEntryValue(subtype);
//     Check for SubtypeDict Name entry
validation.Start(am.bkj(1512998614));
string name = EntryName;
//     Check for DictSubtype BaseFont entry
validation.Start(am.bkj(1512991329));
string baseFont = EntryBaseFont;
if (baseFont == null) validation.ReportMissingRequiredEntry();
// The twelve names compared below select the fonts that may omit FirstChar, LastChar, Widths and
// FontDescriptor. Any other BaseFont, or a missing one, requires them all.
bool isStandardFont = false;
if (baseFont != null) {
    if (baseFont == am.bkj(1512986687) || baseFont == am.bkj(1512987015)
        || baseFont == am.bkj(1512986715) || baseFont == am.bkj(1512986709)
        || baseFont == am.bkj(1512986626) || baseFont == am.bkj(1512986986)
        || baseFont == am.bkj(1512987003) || baseFont == am.bkj(1512987112)
        || baseFont == am.bkj(1512987072) || baseFont == am.bkj(1512987128)
        || baseFont == am.bkj(1512987057) || baseFont == am.bkj(1512987093))
        isStandardFont = true;
}
//     Check for DictSubtype FirstChar entry
validation.Start(am.bkj(1513016072));
// A missing BaseFont leaves isStandardFont false, so these entries are then reported as missing
// too.
if (EntryFirstChar == null && isStandardFont == false) validation.ReportMissingRequiredEntry();
//     Check for DictSubtype LastChar entry
validation.Start(am.bkj(1513016088));
if (EntryLastChar == null && isStandardFont == false) validation.ReportMissingRequiredEntry();
//     Check for DictSubtype Widths entry
validation.Start(am.bkj(1513015531));
System.Collections.Generic.IList<double> widths = EntryWidths;
if (widths == null && isStandardFont == false) validation.ReportMissingRequiredEntry();
if (widths != null) {
    int count = widths.Count;
    try {
        // The context is set on the cached widths array, so element reads inside the loop report
        // errors into this validation. It is cleared in finally even if a read throws.
        mEntryWidths.ValidationContext = ValidationContext;
        // Every width is read only so that a non-numeric value raises and gets reported. The count
        // is not checked against LastChar minus FirstChar plus one.
        for (int i = 0; i < count; i++) {
            double width = widths[i];        // no need to validate
        }
    }
    finally {mEntryWidths.ValidationContext = null;}
}
//     Check for DictSubtype FontDescriptor entry
validation.Start(am.bkj(1512964450));
FontDescriptorElement fontDescriptor = EntryFontDescriptor;
if (fontDescriptor == null && isStandardFont == false) validation.ReportMissingRequiredEntry();
if (fontDescriptor != null) {
    // The font descriptor and the ToUnicode stream are reported when held directly rather than by
    // reference, but they are still validated after that.
    if (fontDescriptor.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
    fontDescriptor.Validate(validation);
}
//     Check for DictSubtype Encoding entry
validation.Start(am.bkj(1512964595));
Element encoding = EntryEncoding;
// Only the three allowed base encoding names pass. An encoding dictionary is checked by its own
// Validate.
if (encoding != null && encoding.Atom is NameAtom) {
    string encodingName = ((NameAtom) encoding.Atom).Text;
    if (encodingName != am.bkj(1512976918) && encodingName != am.bkj(1512977401) && encodingName != am.bkj(1512979726) && encodingName != null) validation.ReportIncorrectEntryValue(encodingName);
}
if (encoding != null && encoding != null) encoding.Validate(validation);
//     Check for DictSubtype ToUnicode entry
validation.Start(am.bkj(1512979679));
StreamElement toUnicode = EntryToUnicode;
if (toUnicode != null) {
    if (toUnicode.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
    toUnicode.Validate(validation);
}

} catch (Exception exp) { validation.ReportException(this,exp);} finally {ValidationContext = null; validation.Finish(this);}
}

/// <summary>
/// A name specifying the subtype of this font.
/// </summary>
/// <remarks>
/// <para class="note"><b>Required</b>.</para>
/// <para>Accepted values are:</para>
/// <mylist>
/// <item><term>Type1</term> for a Type 1 font</item>
/// <item><term>MMType1</term> for a multiple master font</item>
/// </mylist>
/// </remarks>
public string EntrySubtype {
    get { return GetName(am.bkj(1512964490));}
    set { SetName(am.bkj(1512964490), value); }
}

/// <summary>
/// A name by which this font is referenced in Resource subdictionary.
/// </summary>
public string EntryName {
    get { return GetName(am.bkj(1512998614));}
    set { SetName(am.bkj(1512998614), value); }
}

/// <summary>
/// The PostScript name of the font.
/// </summary>
/// <remarks>
/// <para class="note"><b>Required</b>.</para>
/// </remarks>
public string EntryBaseFont {
    get { return GetName(am.bkj(1512991329));}
    set { SetName(am.bkj(1512991329), value); }
}

/// <summary>
/// The first character code defined in the font’s Widths array.
/// </summary>
/// <remarks>
/// <para class="note"><b>Required</b>, except for the standard 14 fonts.</para>
/// </remarks>
public int? EntryFirstChar {
    get { return GetNum(am.bkj(1513016072));}
    set { SetNum(am.bkj(1513016072), value); }
}

/// <summary>
/// The last character code defined in the font’s Widths array.
/// </summary>
/// <remarks>
/// <para class="note"><b>Required</b>, except for the standard 14 fonts.</para>
/// </remarks>
public int? EntryLastChar {
    get { return GetNum(am.bkj(1513016088));}
    set { SetNum(am.bkj(1513016088), value); }
}

/// <summary>
/// A array of (LastChar − FirstChar + 1) widths, each element being
/// the glyph width for the character code that equals FirstChar plus the array index.
/// </summary>
/// <remarks>
/// <para class="note"><b>Required</b>, except for the standard 14 fonts.</para>
/// </remarks>
public System.Collections.Generic.IList<double> EntryWidths {
    get {
        // Only a non-null array is cached. The false argument matches the other direct-entry
        // getters, while the descriptor and ToUnicode pass true.
        if (mEntryWidths == null) mEntryWidths = GetAtomicArrayElement<double>(am.bkj(1513015531), false, AtomicTypes.Numbers);
        return mEntryWidths;
    }
    // The current cached array is passed in so the setter can replace or update it in place, and
    // the result becomes the new cache.
    set {mEntryWidths = SetAtomicArrayElement<double>(am.bkj(1513015531), AtomicTypes.Numbers, mEntryWidths, value);}
} // end EntryWidths  

/// <summary>
/// A font descriptor describing the font's metrics other than its glyph widths.
/// </summary>
/// <remarks>
/// <para class="note"><b>Required</b>, except for the standard 14 fonts.</para>
/// </remarks>
public FontDescriptorElement EntryFontDescriptor {
	get{
	    // Passing true here, unlike the Encoding getter, goes with Validate treating a direct
	    // descriptor as an error.
	    if (mEntryFontDescriptor == null) mEntryFontDescriptor = GetElement<FontDescriptorElement>(am.bkj(1512964450), true, null);
	return mEntryFontDescriptor;
	}
	set{mEntryFontDescriptor = SetElement<FontDescriptorElement>(am.bkj(1512964450), true, null, value);}
} // end EntryFontDescriptor   

/// <summary>
/// Retrieves the encoding used with this element.
/// </summary>
public Element EntryEncoding {
	get{
	    if (mEntryEncoding == null) {
            Atom direct = DictAtom[am.bkj(1512964595)];
            Atom resolved = Host.Resolve(direct);
            if (resolved != null) {
                // A name encoding wraps the direct atom. Anything else is read as an encoding
                // dictionary without an autodetect factory.
                if (resolved is NameAtom)
                    mEntryEncoding = new Element(direct, Host);
                else
                    mEntryEncoding = GetElement<EncodingElement>(am.bkj(1512964595), false, null);
        }
    }
	return mEntryEncoding;
	}
	set {
        // Names are stored through the autodetect factory, while an EncodingElement is stored with
        // no factory. A null value removes the entry.
        if (value != null && value.Atom is NameAtom)
            mEntryEncoding = SetElement<Element>(am.bkj(1512964595), false, ElementFactories.AutodetectFactory, value);
        else if (value is EncodingElement)
            mEntryEncoding = SetElement<EncodingElement>(am.bkj(1512964595), false, (Element.Factory) null, value as EncodingElement);
        else if (value != null)
            mEntryEncoding = SetElement<Element>(am.bkj(1512964595), false, ElementFactories.AutodetectFactory, value);
        else
            mEntryEncoding = SetElement<Element>(am.bkj(1512964595), false, (Element.Factory) null, (Element) null);
	}
} // end EntryEncoding

/// <summary>
/// A stream containing a CMap file that maps character codes to Unicode values.
/// </summary>
public StreamElement EntryToUnicode {
	get{
	    if (mEntryToUnicode == null) mEntryToUnicode = GetElement<StreamElement>(am.bkj(1512979679), true, null);
	return mEntryToUnicode;
	}
	set{mEntryToUnicode = SetElement<StreamElement>(am.bkj(1512979679), true, null, value);}
} // end EntryToUnicode   

/// <summary>
/// Removes any cached values used by this object.
/// </summary>
public override void ClearCache() {
    base.ClearCache();
    // All four caches must be cleared together, or a getter would return an element bound to a
    // dictionary entry that has since been replaced.
    mEntryWidths = null;
    mEntryFontDescriptor = null;
    mEntryEncoding = null;
    mEntryToUnicode = null;
}

// members
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryWidths;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected FontDescriptorElement mEntryFontDescriptor;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryEncoding;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected StreamElement mEntryToUnicode;
// end of Type1FontElement
} // end Type1FontElement
} // end ElementNamespace
