namespace WebAlvetor.ABCpdf11.Elements{
using System;
using System.Security;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Operations;
using WebAlvetor.ABCpdf11.Tables;
using WebAlvetor.ABCpdf11.X509;

#pragma warning disable 1591
public  class Version13OpiElement : OpiElement
{
[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
protected FileSpecificationElement mEntryF = default;
[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
protected AtomicArrayElement<int> mEntrySize = default;
[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
protected RectangleElement mEntryCropRect = default;
[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
protected AtomicArrayElement<double> mEntryCropFixed = default;
[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
protected AtomicArrayElement<double> mEntryPosition = default;
[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
protected AtomicArrayElement<double> mEntryResolution = default;
[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
protected ArrayElement<Element> mEntryColor = default;
[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
protected AtomicArrayElement<int> mEntryImageType = default;
[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
protected AtomicArrayElement<int> mEntryGrayMap = default;
[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
protected ArrayElement<Element> mEntryTags = default;
private static class FactoryHolder{
public static Element.Factory FirstFactory;
public static Element.Factory SecondFactory;
}

/// <summary>
/// Initializes a new instance of the <see cref="Version13OpiElement" /> class.
/// </summary>
public Version13OpiElement() : base()
{

}

/// <summary>
/// Initializes a new instance of the <see cref="Version13OpiElement" /> class.
/// </summary>
/// <param name="atom">The atom to attach the element to.</param>
/// <param name="host">The <see cref="WebAlvetor.ABCpdf11.Objects.IndirectObject" /> containing the element.</param>
public Version13OpiElement(Atom atom, IndirectObject host) : this()
{
// An atom that cannot be attached as this element type is rejected rather than leaving a
// half-built instance.
if (Assign(atom, host) == false) { throw new ArgumentException(am.bkj(1512992882)); }
}

/// <summary>
/// Initializes a new instance of the <see cref="Version13OpiElement" /> class attached to an existing <see cref="WebAlvetor.ABCpdf11.Objects.IndirectObject" />.
/// </summary>
/// <param name="obj">The <see cref="WebAlvetor.ABCpdf11.Objects.IndirectObject" /> to attach to.</param>
public Version13OpiElement(IndirectObject obj) : this()
{
// The object must be attachable as this element type, or construction fails.
if (Assign(obj) == false) { throw new ArgumentException(am.bkj(1512992830)); }
}

/// <summary>
/// Initializes a new instance of the <see cref="Version13OpiElement" /> class in the host of another <see cref="WebAlvetor.ABCpdf11.Elements.Element" />.
/// </summary>
/// <param name="relation">The <see cref="WebAlvetor.ABCpdf11.Elements.Element" /> whose host receives the new element.</param>
/// <param name="options">Determines whether the new element will be indirect or direct.</param>
public Version13OpiElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
{
// Default leaves Indirect at whatever the base constructor chose. Only an explicit option
// overrides it.
if (options == CreationOptions.Indirect) { Indirect = true; }
if (options == CreationOptions.Direct) { Indirect = false; }
// The new dictionary is created in the relation's host, not in the relation itself.
Create(relation.Host);
}

/// <summary>
/// Creates a copy of this Version13OpiElement.
/// </summary>
/// <returns>A Version13OpiElement clone of this instance.</returns>
public override object Clone() 
{
// The clone keeps this element's direct or indirect form.
return Element.Clone<Version13OpiElement>(this, Indirect);
}

internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
{
base.GetRequiredEntries(entries);
// These required names are appended after the base class's own, so the list covers both levels.
entries.AddRange(new string[]{am.bkj(1512991578),am.bkj(1512980394),am.bkj(1512991803),am.bkj(1513016521),am.bkj(1512992137)});
}

/// <summary>
/// Gets the PDF version associated with the given entry for this element.
/// </summary>
/// <param name="entry">The entry name.</param>
/// <returns>The earliest PDF version in which this entry was used.</returns>
public override PDFVersion GetEntryVersion(string entry) 
{
PDFVersion res;
res = base.GetEntryVersion(entry);
// The base class answers first, and a non-default result means it already knows the entry. Only a
// default result falls through to this class's own list.
if (res != default(PDFVersion)) { return res; }
// A null name gets the default version rather than a lookup.
if (entry == null) { return res; }
string[] names = new string[]{
am.bkj(1512978064),am.bkj(1512991803),am.bkj(1513016536),am.bkj(1513016535),
am.bkj(1512991578),am.bkj(1513016482),am.bkj(1513016508),am.bkj(1513016521),
am.bkj(1512992137),am.bkj(1513016463),am.bkj(1513016479),am.bkj(1513016431),
am.bkj(1513016447),am.bkj(1512980394),am.bkj(1512997238),am.bkj(1513020160),
am.bkj(1512993983),am.bkj(1513009223)};
// Every entry this class adds dates from PDF 1.0. A name not in the list keeps the default
// version, which tells callers the entry is unknown here.
if (Array.IndexOf(names, entry) >= 0) { res = PDFVersion.PDF10; }
return res; }

/// <summary>
/// Validates this element using the specified context.
/// </summary>
/// <param name="validation">A class for validation.</param>
public override void Validate(Validation validation)
{
try{
// Returning here still runs the finally block below, so Finish is called even when Start declines
// the element.
if (validation.Start(this) == false) { return; }
base.Validate(validation);
// Array reads below report problems through this context. The finally block always resets it to
// null, so later reads outside validation do not report into a finished run.
ValidationContext = validation;
validation.Start(am.bkj(1512978064));
string res;res = EntryType;
// A missing Type is accepted. Only a present value other than the one expected name is reported.
if (res != null && res != am.bkj(1513007999))
{
validation.ReportIncorrectEntryValue(res);
}
validation.Start(am.bkj(1512991578));
if (EntryVersion == null)
{
validation.ReportMissingRequiredEntry();
}
validation.Start(am.bkj(1512980394));
{
var val = EntryF;
if (val == null) { validation.ReportMissingRequiredEntry(); }
if (val != null) { val.Validate(validation); }
}
validation.Start(am.bkj(1512997238));
// The ID and Comments values are read only so that a conversion failure surfaces inside the
// surrounding try.
_ = EntryID;validation.Start(am.bkj(1513016508));
_ = EntryComments;validation.Start(am.bkj(1512991803));
{
var val = EntrySize;
if (val == null) { validation.ReportMissingRequiredEntry(); }
if (val != null)
{
var len = val.Count;
// Size must hold exactly two integers. A wrong count is reported but the items present are still
// checked.
if (len != 2) { validation.ReportIncorrectNumberOfEntries(2,len); }
try{
// The EntrySize getter above has just filled mEntrySize, so the field is non-null whenever this
// line runs. The context goes on the array itself so item conversions report through this
// validation.
mEntrySize.ValidationContext = ValidationContext;
for (int i = 0; i < len; i++)
{
// Each item is read only so that its conversion runs and any bad value is reported. The value
// itself is discarded.
_ = val[i];
}
}
finally { mEntrySize.ValidationContext = null; }
}
}
validation.Start(am.bkj(1513016521));
{
var val = EntryCropRect;
if (val == null) { validation.ReportMissingRequiredEntry(); }
if (val != null) { val.Validate(validation); }
}
validation.Start(am.bkj(1513016463));
{
var val = EntryCropFixed;
if (val != null)
{
var len = val.Count;
// CropFixed is optional, but when present it must hold four numbers.
if (len != 4) { validation.ReportIncorrectNumberOfEntries(4,len); }
try{
mEntryCropFixed.ValidationContext = ValidationContext;
for (int i = 0; i < len; i++)
{
_ = val[i];
}
}
finally { mEntryCropFixed.ValidationContext = null; }
}
}
validation.Start(am.bkj(1512992137));
{
var val = EntryPosition;
if (val == null) { validation.ReportMissingRequiredEntry(); }
if (val != null)
{
var len = val.Count;
// Position is required and must hold eight numbers.
if (len != 8) { validation.ReportIncorrectNumberOfEntries(8,len); }
try{
mEntryPosition.ValidationContext = ValidationContext;
for (int i = 0; i < len; i++)
{
_ = val[i];
}
}
finally { mEntryPosition.ValidationContext = null; }
}
}
validation.Start(am.bkj(1513020160));
{
var val = EntryResolution;
if (val != null)
{
var len = val.Count;
// Resolution is optional and, when present, must hold two numbers.
if (len != 2) { validation.ReportIncorrectNumberOfEntries(2,len); }
try{
mEntryResolution.ValidationContext = ValidationContext;
for (int i = 0; i < len; i++)
{
_ = val[i];
}
}
finally { mEntryResolution.ValidationContext = null; }
}
}
validation.Start(am.bkj(1513016479));
res = EntryColorType;
// A missing ColorType is accepted. A present one must be one of the three names listed.
if (res != null && res != am.bkj(1513012086) && res != am.bkj(1513016399) && res != am.bkj(1512979324))
{
validation.ReportIncorrectEntryValue(res);
}
validation.Start(am.bkj(1512993983));
{
var val = EntryColor;
if (val != null)
{
var len = val.Count;
try{
mEntryColor.ValidationContext = ValidationContext;
for (int i = 0; i < len; i++)
{
var item = val[i];
// Null items in Color are skipped. Every other item validates itself against the same context.
if (item != null) { item.Validate(validation); }
}
}
finally { mEntryColor.ValidationContext = null; }
}
}
validation.Start(am.bkj(1513016536));
{
var val = EntryTint;
// An absent Tint is null, and lifted comparisons with null are false, so a missing Tint is never
// reported. A present value must lie in 0 to 1 inclusive, so 0 and 1 both pass and 1.5 is
// reported.
if (val < 0D)
{
validation.ReportIncorrectEntryValue(val.ToString());
}
if (val > 1D)
{
validation.ReportIncorrectEntryValue(val.ToString());
}
}
validation.Start(am.bkj(1513016431));
// Overprint is read only for its conversion check. Any boolean value is accepted.
_ = EntryOverprint;validation.Start(am.bkj(1513016447));
{
var val = EntryImageType;
if (val != null)
{
var len = val.Count;
// ImageType is optional and, when present, must hold two integers.
if (len != 2) { validation.ReportIncorrectNumberOfEntries(2,len); }
try{
mEntryImageType.ValidationContext = ValidationContext;
for (int i = 0; i < len; i++)
{
_ = val[i];
}
}
finally { mEntryImageType.ValidationContext = null; }
}
}
validation.Start(am.bkj(1513016482));
{
var val = EntryGrayMap;
if (val != null)
{
var len = val.Count;
// GrayMap has no fixed length. Only its items are checked.
try{
mEntryGrayMap.ValidationContext = ValidationContext;
for (int i = 0; i < len; i++)
{
_ = val[i];
}
}
finally { mEntryGrayMap.ValidationContext = null; }
}
}
validation.Start(am.bkj(1513009223));
// Transparency is read the same way, for its conversion check only.
_ = EntryTransparency;validation.Start(am.bkj(1513016535));
{
var val = EntryTags;
if (val != null)
{
var len = val.Count;
try{
mEntryTags.ValidationContext = ValidationContext;
for (int i = 0; i < len; i++)
{
var item = val[i];
// Null items in Tags are skipped in the same way as in Color.
if (item != null) { item.Validate(validation); }
}
}
finally { mEntryTags.ValidationContext = null; }
}
}
}catch (Exception exn){
validation.ReportException(this, exn);
}
finally{ ValidationContext = null; validation.Finish(this); }
}

#region Entries
/// <summary>
/// Gets or sets the value of the "F" entry.<br />
/// <para>
/// Field Type: Required Field<br />
/// </para>
/// <para>
/// Acceptable Values: FileSpecification.<br />
/// </para>
/// </summary>
public FileSpecificationElement EntryF
{
get{
// The entry is read once and then cached. The cache stays until ClearCache or the setter replaces
// it.
if (mEntryF == null) { mEntryF = GetElement<FileSpecificationElement>(am.bkj(1512980394),false,ElementFactories.FileSpecificationFactory); }
return mEntryF;
}
set{
// The cache takes the element returned by SetElement, so later reads see what was actually stored.
mEntryF = SetElement<FileSpecificationElement>(am.bkj(1512980394),false,ElementFactories.FileSpecificationFactory,value);
}
}

/// <summary>
/// Gets or sets the value of the "ID" entry.<br />
/// <para>
/// Acceptable Values: <see cref="System.String" />.<br />
/// </para>
/// </summary>
public string EntryID
{
get{
return GetString(am.bkj(1512997238));
}
set{
SetString(am.bkj(1512997238),value);
}
}

/// <summary>
/// Gets or sets the value of the "Comments" entry.<br />
/// <para>
/// Acceptable Values: <see cref="System.String" />.<br />
/// </para>
/// </summary>
public string EntryComments
{
get{
return GetString(am.bkj(1513016508));
}
set{
SetString(am.bkj(1513016508),value);
}
}

/// <summary>
/// Gets or sets the value of the "Size" entry.<br />
/// <para>
/// Field Type: Required Field<br />
/// </para>
/// <para>
/// Acceptable Values: One <see cref="System.Int32" /> array of length 2.<br />
/// </para>
/// </summary>
public System.Collections.Generic.IList<Int32> EntrySize
{
get{
// The wrapper is cached. Reads through it convert items to Int32 when they are accessed.
if (mEntrySize == null) { mEntrySize = GetAtomicArrayElement<Int32>(am.bkj(1512991803),false,AtomicTypes.Numbers); }
return mEntrySize;
}
set{
// The current cached wrapper is passed in, and the returned one replaces it.
mEntrySize = SetAtomicArrayElement<Int32>(am.bkj(1512991803),AtomicTypes.Numbers,mEntrySize,value);
}
}

/// <summary>
/// Gets or sets the value of the "CropRect" entry.<br />
/// <para>
/// Field Type: Required Field<br />
/// </para>
/// <para>
/// Acceptable Values: Rectangle.<br />
/// </para>
/// </summary>
public RectangleElement EntryCropRect
{
get{
// No factory is passed here, unlike the F entry.
if (mEntryCropRect == null) { mEntryCropRect = GetElement<RectangleElement>(am.bkj(1513016521),false,null); }
return mEntryCropRect;
}
set{
mEntryCropRect = SetElement<RectangleElement>(am.bkj(1513016521),false,null,value);
}
}

/// <summary>
/// Gets or sets the value of the "CropFixed" entry.<br />
/// <para>
/// Acceptable Values: One <see cref="System.Double" /> array of length 4.<br />
/// </para>
/// </summary>
public System.Collections.Generic.IList<double> EntryCropFixed
{
get{
if (mEntryCropFixed == null) { mEntryCropFixed = GetAtomicArrayElement<double>(am.bkj(1513016463),false,AtomicTypes.Numbers); }
return mEntryCropFixed;
}
set{
mEntryCropFixed = SetAtomicArrayElement<double>(am.bkj(1513016463),AtomicTypes.Numbers,mEntryCropFixed,value);
}
}

/// <summary>
/// Gets or sets the value of the "Position" entry.<br />
/// <para>
/// Field Type: Required Field<br />
/// </para>
/// <para>
/// Acceptable Values: One <see cref="System.Double" /> array of length 8.<br />
/// </para>
/// </summary>
public System.Collections.Generic.IList<double> EntryPosition
{
get{
if (mEntryPosition == null) { mEntryPosition = GetAtomicArrayElement<double>(am.bkj(1512992137),false,AtomicTypes.Numbers); }
return mEntryPosition;
}
set{
mEntryPosition = SetAtomicArrayElement<double>(am.bkj(1512992137),AtomicTypes.Numbers,mEntryPosition,value);
}
}

/// <summary>
/// Gets or sets the value of the "Resolution" entry.<br />
/// <para>
/// Acceptable Values: One <see cref="System.Double" /> array of length 2.<br />
/// </para>
/// </summary>
public System.Collections.Generic.IList<double> EntryResolution
{
get{
if (mEntryResolution == null) { mEntryResolution = GetAtomicArrayElement<double>(am.bkj(1513020160),false,AtomicTypes.Numbers); }
return mEntryResolution;
}
set{
mEntryResolution = SetAtomicArrayElement<double>(am.bkj(1513020160),AtomicTypes.Numbers,mEntryResolution,value);
}
}

/// <summary>
/// Gets or sets the value of the "ColorType" entry.<br />
/// </summary>
public string EntryColorType
{
get{
return GetName(am.bkj(1513016479));
}
set{
SetName(am.bkj(1513016479),value);
}
}

/// <summary>
/// Gets or sets the value of the "Color" entry.<br />
/// <para>
/// Acceptable Values: An array of automatically detected elements.<br />
/// </para>
/// </summary>
public WebAlvetor.ABCpdf11.Elements.ArrayElement<Element> EntryColor
{
get{
// Items are created by autodetection, so each one may be of a different element type.
if (mEntryColor == null) { mEntryColor = GetArrayElement<Element>(am.bkj(1512993983),false,false,false,ElementFactories.AutodetectFactory); }
return mEntryColor;
}
set{
mEntryColor = SetArrayElement<Element>(am.bkj(1512993983),false,false,false,ElementFactories.AutodetectFactory,value);
}
}

/// <summary>
/// Gets or sets the value of the "Tint" entry.<br />
/// <para>
/// Acceptable Values: <see cref="System.Double" /> from 0 to 1.<br />
/// </para>
/// </summary>
public Nullable<double> EntryTint
{
get{
// A missing entry gives null rather than a number.
return GetReal(am.bkj(1513016536));
}
set{
SetReal(am.bkj(1513016536),value);
}
}

/// <summary>
/// Gets or sets the value of the "Overprint" entry.<br />
/// <para>
/// Acceptable Values: <see cref="System.Boolean" />.<br />
/// </para>
/// </summary>
public Nullable<bool> EntryOverprint
{
get{
return GetBool(am.bkj(1513016431));
}
set{
SetBool(am.bkj(1513016431),value);
}
}

/// <summary>
/// Gets or sets the value of the "ImageType" entry.<br />
/// <para>
/// Acceptable Values: One <see cref="System.Int32" /> array of length 2.<br />
/// </para>
/// </summary>
public System.Collections.Generic.IList<Int32> EntryImageType
{
get{
if (mEntryImageType == null) { mEntryImageType = GetAtomicArrayElement<Int32>(am.bkj(1513016447),false,AtomicTypes.Numbers); }
return mEntryImageType;
}
set{
mEntryImageType = SetAtomicArrayElement<Int32>(am.bkj(1513016447),AtomicTypes.Numbers,mEntryImageType,value);
}
}

/// <summary>
/// Gets or sets the value of the "GrayMap" entry.<br />
/// <para>
/// Acceptable Values: An <see cref="System.Int32" /> array.<br />
/// </para>
/// </summary>
public System.Collections.Generic.IList<Int32> EntryGrayMap
{
get{
if (mEntryGrayMap == null) { mEntryGrayMap = GetAtomicArrayElement<Int32>(am.bkj(1513016482),false,AtomicTypes.Numbers); }
return mEntryGrayMap;
}
set{
mEntryGrayMap = SetAtomicArrayElement<Int32>(am.bkj(1513016482),AtomicTypes.Numbers,mEntryGrayMap,value);
}
}

/// <summary>
/// Gets or sets the value of the "Transparency" entry.<br />
/// <para>
/// Acceptable Values: <see cref="System.Boolean" />.<br />
/// </para>
/// </summary>
public Nullable<bool> EntryTransparency
{
get{
return GetBool(am.bkj(1513009223));
}
set{
SetBool(am.bkj(1513009223),value);
}
}

/// <summary>
/// Gets or sets the value of the "Tags" entry.<br />
/// <para>
/// Acceptable Values: An array of automatically detected elements.<br />
/// </para>
/// </summary>
public WebAlvetor.ABCpdf11.Elements.ArrayElement<Element> EntryTags
{
get{
if (mEntryTags == null) { mEntryTags = GetArrayElement<Element>(am.bkj(1513016535),false,false,false,ElementFactories.AutodetectFactory); }
return mEntryTags;
}
set{
mEntryTags = SetArrayElement<Element>(am.bkj(1513016535),false,false,false,ElementFactories.AutodetectFactory,value);
}
}
#endregion

/// <summary>
/// Releases cached information about this object.
/// </summary>
public override void ClearCache()
{
// Clearing the cached wrappers makes the next getter read each entry from the dictionary again.
// Entries without a field are read fresh every time and need no clearing.
base.ClearCache();
mEntryF = default;
mEntrySize = default;
mEntryCropRect = default;
mEntryCropFixed = default;
mEntryPosition = default;
mEntryResolution = default;
mEntryColor = default;
mEntryImageType = default;
mEntryGrayMap = default;
mEntryTags = default;
}
}
#pragma warning restore 1591
}
