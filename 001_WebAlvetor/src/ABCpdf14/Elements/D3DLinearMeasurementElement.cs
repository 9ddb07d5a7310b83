using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
///<summary>
///A three-dimensional linear measurement dictionary representing a linear measure between two points on a three-dimensional object.
///</summary>
public class D3DLinearMeasurementElement : D3DMeasurementElement
{
/// <summary>
/// Array entries are cached wrappers so that Validate can attach a validation context to each one
/// while its items are read; ClearCache must reset every one of them.
/// </summary>
[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<Double> mEntryAP;
[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<Double> mEntryA1;
[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<Double> mEntryA2;
[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<Double> mEntryTP;
[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<Double> mEntryTY;
[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<Double> mEntryC;
[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ProjectionAnnotationElement mEntryS;
///<summary>
///Initialise the D3DLinearMeasurementElement class as a generic dictionary.
///</summary>
public D3DLinearMeasurementElement():base()
{
}
///<summary>
///Initialise the D3DLinearMeasurementElement class with an atom and host container.
///</summary>
///<param name="atom">Defines host document.</param>
///<param name="host">Atom to assign.</param>
public D3DLinearMeasurementElement(Atom atom,IndirectObject host):this()
{
// A false result from Assign means the atom was not accepted, so construction fails rather than
// leaving an element with nothing behind it.
if(!Assign(atom,host))throw new ArgumentException("atom");
}
///<summary>
///Initialise the D3DLinearMeasurementElement class with an indirect object.
///</summary>
///<param name="obj">Indirect object to assign.</param>
public D3DLinearMeasurementElement(IndirectObject obj):this()
{
// Same rule as the atom constructor: an object that cannot be assigned makes the constructor
// throw.
if(!Assign(obj))throw new ArgumentException("obj");
}
///<summary>
///Initialise the D3DLinearMeasurementElement class with a relation element, which can be indirect or direct.
///</summary>
///<param name="relation">Element to relate to.</param>
///<param name="options">CreationOptions to use when creating the element.</param>
public D3DLinearMeasurementElement(Element relation,CreationOptions options=CreationOptions.Default):this()
{
// Default leaves Indirect as the base class set it; only the explicit options force it one way or
// the other.
if(options==CreationOptions.Indirect)Indirect=true;
if(options==CreationOptions.Direct)Indirect=false;
// The new element is created in the same document that hosts the relation element, so relation
// must not be null.
this.Create(relation.Host);
}
///<summary>
///Make a copy of the element.
///</summary>
///<returns>A deep copy of the element.</returns>
public override object Clone()
{
// The copy keeps the same direct or indirect form as this element.
return Clone<D3DLinearMeasurementElement>(this,Indirect);
}
internal override void GetRequiredEntries(List<string> entries)
{
base.GetRequiredEntries(entries);
// Subtype is also added by the base class, so the list can hold it twice; callers should not rely
// on the names being unique.
entries.AddRange(new string[]{ "Subtype","AP","A1","A2","TP","TY","V","U" });
}
///<summary>
///For an element with given entry, return the minimum version this appears in. If this element does not
///exist in PDF, including the case where it is an entry, three-dimensional measurement, return the
///input entry version.
///</summary>
///<returns>A PDFVersion.</returns>
///<param name="entry">Entry name specified.</param>
public override PDFVersion GetEntryVersion(string entry)
{
// Versions known to the base class win, so this table is only consulted for names the base does
// not recognise.
PDFVersion version=base.GetEntryVersion(entry);
if(version!=PDFVersion.None)return version;
// The switch on length and then on one character only narrows the search; every branch still
// compares the whole name, so "X1" reaches case '1' and falls through to return Unknown.
if(entry!=null)switch(entry.Length){
case 2: switch(entry[1]){
case '1': if(entry=="A1")return PDFVersion.PDF17Extension3; if(entry=="N1")return PDFVersion.PDF17Extension3; break;
case '2': if(entry=="A2")return PDFVersion.PDF17Extension3; if(entry=="N2")return PDFVersion.PDF17Extension3; break;
case 'P': if(entry=="AP")return PDFVersion.PDF17Extension3; if(entry=="TP")return PDFVersion.PDF17Extension3; break;
case 'S': if(entry=="TS")return PDFVersion.PDF17Extension3; break;
case 'T': if(entry=="UT")return PDFVersion.PDF17Extension3; break;
case 'Y': if(entry=="TY")return PDFVersion.PDF17Extension3; break;
} break;
// Type and Subtype repeat the base class answers here and are reached only if the base reports
// Unknown for them.
case 1: switch(entry[0]){
case 'C': if(entry=="C")return PDFVersion.PDF17Extension3; break;
case 'P': if(entry=="P")return PDFVersion.PDF17Extension3; break;
case 'S': if(entry=="S")return PDFVersion.PDF17Extension3; break;
case 'U': if(entry=="U")return PDFVersion.PDF17Extension3; break;
case 'V': if(entry=="V")return PDFVersion.PDF17Extension3; break;
} break;
case 4: if(entry=="Type")return PDFVersion.PDF17Extension3; break;
case 7: if(entry=="Subtype")return PDFVersion.PDF17Extension3; break;
}return version;
}
///<summary>
///Validate the element according to the PDF specification.
///</summary>
///<param name="validation">Validation configuration and state.</param>
public override void Validate(Validation validation)
{
try{
// Start returns false when this element should not be checked, for example when it has already
// been visited, and then Finish is never called for it.
if(!validation.Start(this))return;
base.Validate(validation);
// The context is set after the base class has run because the base clears it in its own finally
// block.
ValidationContext=validation;
validation.Start("Type");{
string entry=EntryType;
// Type is optional, so only a value that is present and not "Measure" is reported.
if(entry!=null&&entry!="Measure")validation.ReportIncorrectEntryValue(entry);
}
validation.Start("Subtype");{
string entry=EntrySubtype;
if(entry==null)validation.ReportMissingRequiredEntry();
// A missing Subtype and a wrong Subtype are reported separately, so a null value never also counts
// as a wrong value.
if(entry!=null&&entry!="3DD")validation.ReportIncorrectEntryValue(entry);
}
validation.Start("AP");{
IList<Double> entry=EntryAP;
if(entry==null)validation.ReportMissingRequiredEntry();
// Each item is read only so that the array wrapper can report bad items through the context; the
// finally block detaches it even if a read throws.
if(entry!=null){ int count=entry.Count; try{mEntryAP.ValidationContext=ValidationContext; for(int i=0;i<count;++i){
_=entry[i];
}}finally{mEntryAP.ValidationContext=null;}
}
}
validation.Start("A1");{
IList<Double> entry=EntryA1;
if(entry==null)validation.ReportMissingRequiredEntry();
if(entry!=null){ int count=entry.Count; try{mEntryA1.ValidationContext=ValidationContext; for(int i=0;i<count;++i){
_=entry[i];
}}finally{mEntryA1.ValidationContext=null;}
}
}
validation.Start("N1");{
// Optional string entries are read only so that a wrong type is reported through the context;
// their values are not checked.
_=EntryN1;
}
validation.Start("A2");{
IList<Double> entry=EntryA2;
if(entry==null)validation.ReportMissingRequiredEntry();
if(entry!=null){ int count=entry.Count; try{mEntryA2.ValidationContext=ValidationContext; for(int i=0;i<count;++i){
_=entry[i];
}}finally{mEntryA2.ValidationContext=null;}
}
}
validation.Start("N2");{
_=EntryN2;
}
validation.Start("TP");{
IList<Double> entry=EntryTP;
if(entry==null)validation.ReportMissingRequiredEntry();
if(entry!=null){ int count=entry.Count; try{mEntryTP.ValidationContext=ValidationContext; for(int i=0;i<count;++i){
_=entry[i];
}}finally{mEntryTP.ValidationContext=null;}
}
}
validation.Start("TY");{
IList<Double> entry=EntryTY;
if(entry==null)validation.ReportMissingRequiredEntry();
if(entry!=null){ int count=entry.Count; try{mEntryTY.ValidationContext=ValidationContext; for(int i=0;i<count;++i){
_=entry[i];
}}finally{mEntryTY.ValidationContext=null;}
}
}
validation.Start("TS");{
_=EntryTS;
}
validation.Start("C");{
IList<Double> entry=EntryC;
if(entry!=null){
// C should hold three components each from 0 to 1; a wrong count is reported and the items are
// still range-checked, so {2, 0.5} gives one count error and one value error.
if(entry.Count!=3)validation.ReportIncorrectNumberOfEntries(3,entry.Count);
try{mEntryC.ValidationContext=ValidationContext; for(int i=0;i<entry.Count;++i){
Double element=entry[i];
if(element<0D)validation.ReportIncorrectEntryValue(element.ToString());
if(element>1D)validation.ReportIncorrectEntryValue(element.ToString());
}}finally{mEntryC.ValidationContext=null;}
}
}
validation.Start("V");{
// Only presence is checked for V; any number, including zero or a negative one, passes.
Double? entry=EntryV;
if(entry==null)validation.ReportMissingRequiredEntry();
}
validation.Start("U");{
String entry=EntryU;
if(entry==null)validation.ReportMissingRequiredEntry();
}
validation.Start("P");{
_=EntryP;
}
validation.Start("UT");{
_=EntryUT;
}
validation.Start("S");{
ProjectionAnnotationElement entry=EntryS;
if(entry!=null){
// S must be an indirect object; a direct one is reported but is still validated below.
if(entry.Ref==null&&ValidationContext!=null)ValidationContext.ReportNotIndirectObject();
entry.Validate(validation);
}
}
}
catch(Exception exception){validation.ReportException(this,exception);}
finally{ValidationContext=null;validation.Finish(this);}
}
///<summary>
///Access entry AP as IList&lt;Double&gt;.
///Adjusted callout path. The adjusted display of the callout line. The coordinates for this array shall be in the coordinate system of the measured value text (TP), not the annotation.
///<para>Required, Since PDF 1.7;</para>
///</summary>
///<seealso cref="EntryA1"/>
///<seealso cref="EntryA2"/>
///<seealso cref="EntryC"/>
///<seealso cref="EntryN1"/>
///<seealso cref="EntryN2"/>
///<seealso cref="EntrySubtype"/>
///<seealso cref="EntryTP"/>
///<seealso cref="EntryTS"/>
///<seealso cref="EntryTY"/>
///<seealso cref="EntryType"/>
///<seealso cref="EntryU"/>
///<seealso cref="EntryUT"/>
///<seealso cref="EntryV"/>
public IList<Double> EntryAP{
get{
// The wrapper is fetched once and cached; false means an absent AP entry is not created here, so
// the getter returns null instead.
if(mEntryAP==null)mEntryAP=GetAtomicArrayElement<Double>("AP",false,AtomicTypes.Numbers);
return mEntryAP;
}set{
// The setter returns the new wrapper, which replaces the cache so that reads and writes stay on
// the same array.
mEntryAP=SetAtomicArrayElement<Double>("AP",AtomicTypes.Numbers,mEntryAP,value);
}
}/// <summary>
///Access entry A1 as IList&lt;Double&gt;.
///Point 1 of callout. Coordinates of the first point in the callout line. The second point lies in TP.
///<para>Required, Since PDF 1.7;</para>
///</summary>
///<seealso cref="EntryA2"/>
///<seealso cref="EntryAP"/>
///<seealso cref="EntryC"/>
///<seealso cref="EntryN1"/>
///<seealso cref="EntryN2"/>
///<seealso cref="EntrySubtype"/>
///<seealso cref="EntryTP"/>
///<seealso cref="EntryTS"/>
///<seealso cref="EntryTY"/>
///<seealso cref="EntryType"/>
///<seealso cref="EntryU"/>
///<seealso cref="EntryUT"/>
///<seealso cref="EntryV"/>
public IList<Double> EntryA1{
get{
if(mEntryA1==null)mEntryA1=GetAtomicArrayElement<Double>("A1",false,AtomicTypes.Numbers);
return mEntryA1;
}set{
mEntryA1=SetAtomicArrayElement<Double>("A1",AtomicTypes.Numbers,mEntryA1,value);
}
}/// <summary>
///Access entry N1 as String.
///Text for prefix leader and quadrant to use. The text is placed to follow the A1 callout point (preceding if also used for N2), so the first letter will overlap the end of the callout line. If not present, use first letter of TY, else none. Use C% for prefix and Y% for quadrant and follow within string, as needed.
///<para>Optional, Since PDF 1.7;</para>
///</summary>
///<seealso cref="EntryA1"/>
///<seealso cref="EntryA2"/>
///<seealso cref="EntryAP"/>
///<seealso cref="EntryC"/>
///<seealso cref="EntryN2"/>
///<seealso cref="EntrySubtype"/>
///<seealso cref="EntryTP"/>
///<seealso cref="EntryTS"/>
///<seealso cref="EntryTY"/>
///<seealso cref="EntryType"/>
///<seealso cref="EntryU"/>
///<seealso cref="EntryUT"/>
///<seealso cref="EntryV"/>
public string EntryN1{
get{
return GetString("N1");
}set{
SetString("N1",value);
}
}/// <summary>
///Access entry A2 as IList&lt;Double&gt;.
///Point 2 of callout.
///<para>Required, Since PDF 1.7;</para>
///</summary>
///<seealso cref="EntryA1"/>
///<seealso cref="EntryAP"/>
///<seealso cref="EntryC"/>
///<seealso cref="EntryN1"/>
///<seealso cref="EntryN2"/>
///<seealso cref="EntrySubtype"/>
///<seealso cref="EntryTP"/>
///<seealso cref="EntryTS"/>
///<seealso cref="EntryTY"/>
///<seealso cref="EntryType"/>
///<seealso cref="EntryU"/>
///<seealso cref="EntryUT"/>
///<seealso cref="EntryV"/>
public IList<Double> EntryA2{
get{
if(mEntryA2==null)mEntryA2=GetAtomicArrayElement<Double>("A2",false,AtomicTypes.Numbers);
return mEntryA2;
}set{
mEntryA2=SetAtomicArrayElement<Double>("A2",AtomicTypes.Numbers,mEntryA2,value);
}
}/// <summary>
///Access entry N2 as String.
///Text for prefix leader and quadrant to use. The text is placed to follow the A2 callout point (or N1), so the first letter will overlap A2. If not present, use first letter of TY, else none. Use C% for prefix and Y% for quadrant and follow within string, as needed.
///<para>Optional, Since PDF 1.7;</para>
///</summary>
///<seealso cref="EntryA1"/>
///<seealso cref="EntryA2"/>
///<seealso cref="EntryAP"/>
///<seealso cref="EntryC"/>
///<seealso cref="EntryN1"/>
///<seealso cref="EntrySubtype"/>
///<seealso cref="EntryTP"/>
///<seealso cref="EntryTS"/>
///<seealso cref="EntryTY"/>
///<seealso cref="EntryType"/>
///<seealso cref="EntryU"/>
///<seealso cref="EntryUT"/>
///<seealso cref="EntryV"/>
public string EntryN2{
get{
return GetString("N2");
}set{
SetString("N2",value);
}
}/// <summary>
///Access entry TP as IList&lt;Double&gt;.
///Text Position. Adjusted text position if text was moved from default.
///<para>Required, Since PDF 1.7;</para>
///</summary>
///<seealso cref="EntryA1"/>
///<seealso cref="EntryA2"/>
///<seealso cref="EntryAP"/>
///<seealso cref="EntryC"/>
///<seealso cref="EntryN1"/>
///<seealso cref="EntryN2"/>
///<seealso cref="EntrySubtype"/>
///<seealso cref="EntryTS"/>
///<seealso cref="EntryTY"/>
///<seealso cref="EntryType"/>
///<seealso cref="EntryU"/>
///<seealso cref="EntryUT"/>
///<seealso cref="EntryV"/>
public IList<Double> EntryTP{
get{
if(mEntryTP==null)mEntryTP=GetAtomicArrayElement<Double>("TP",false,AtomicTypes.Numbers);
return mEntryTP;
}set{
mEntryTP=SetAtomicArrayElement<Double>("TP",AtomicTypes.Numbers,mEntryTP,value);
}
}/// <summary>
///Access entry TY as IList&lt;Double&gt;.
///Final text position returned from measured value text layout.
///<para>Required, Since PDF 1.7;</para>
///</summary>
///<seealso cref="EntryA1"/>
///<seealso cref="EntryA2"/>
///<seealso cref="EntryAP"/>
///<seealso cref="EntryC"/>
///<seealso cref="EntryN1"/>
///<seealso cref="EntryN2"/>
///<seealso cref="EntrySubtype"/>
///<seealso cref="EntryTP"/>
///<seealso cref="EntryTS"/>
///<seealso cref="EntryType"/>
///<seealso cref="EntryU"/>
///<seealso cref="EntryUT"/>
///<seealso cref="EntryV"/>
public IList<Double> EntryTY{
get{
if(mEntryTY==null)mEntryTY=GetAtomicArrayElement<Double>("TY",false,AtomicTypes.Numbers);
return mEntryTY;
}set{
mEntryTY=SetAtomicArrayElement<Double>("TY",AtomicTypes.Numbers,mEntryTY,value);
}
}/// <summary>
///Access entry TS as Double borrowing null.
///Text show for height only, 0 for off or all text else, optional content.
///<para>Optional, Since PDF 1.7;</para>
///</summary>
///<seealso cref="EntryA1"/>
///<seealso cref="EntryA2"/>
///<seealso cref="EntryAP"/>
///<seealso cref="EntryC"/>
///<seealso cref="EntryN1"/>
///<seealso cref="EntryN2"/>
///<seealso cref="EntrySubtype"/>
///<seealso cref="EntryTP"/>
///<seealso cref="EntryTY"/>
///<seealso cref="EntryType"/>
///<seealso cref="EntryU"/>
///<seealso cref="EntryUT"/>
///<seealso cref="EntryV"/>
public Double? EntryTS{
get{
return GetReal("TS");
}set{
SetReal("TS",value);
}
}/// <summary>
///Access entry C as IList&lt;Double&gt;.
///Colour. Colour of callout and text.
///<para>Since PDF 1.7;</para>
///</summary>
///<seealso cref="EntryA1"/>
///<seealso cref="EntryA2"/>
///<seealso cref="EntryAP"/>
///<seealso cref="EntryN1"/>
///<seealso cref="EntryN2"/>
///<seealso cref="EntrySubtype"/>
///<seealso cref="EntryTP"/>
///<seealso cref="EntryTS"/>
///<seealso cref="EntryTY"/>
///<seealso cref="EntryType"/>
///<seealso cref="EntryU"/>
///<seealso cref="EntryUT"/>
///<seealso cref="EntryV"/>
public IList<Double> EntryC{
get{
if(mEntryC==null)mEntryC=GetAtomicArrayElement<Double>("C",false,AtomicTypes.Numbers);
return mEntryC;
}set{
mEntryC=SetAtomicArrayElement<Double>("C",AtomicTypes.Numbers,mEntryC,value);
}
}/// <summary>
///Access entry V as Double borrowing null.
///Measured value. The measured value represented by this dictionary (absolute value of the verification string), before conversion.
///<para>Required, Since PDF 1.7;</para>
///</summary>
///<seealso cref="EntryA1"/>
///<seealso cref="EntryA2"/>
///<seealso cref="EntryAP"/>
///<seealso cref="EntryC"/>
///<seealso cref="EntryN1"/>
///<seealso cref="EntryN2"/>
///<seealso cref="EntrySubtype"/>
///<seealso cref="EntryTP"/>
///<seealso cref="EntryTS"/>
///<seealso cref="EntryTY"/>
///<seealso cref="EntryType"/>
///<seealso cref="EntryU"/>
///<seealso cref="EntryUT"/>
public Double? EntryV{
get{
return GetReal("V");
}set{
SetReal("V",value);
}
}/// <summary>
///Access entry U as String.
///Units. Units that V is measured in. No unit markers (e.g. no $ for US unit in measured value text (TP) is used, since the unit is already known from this entry. Best practice is to convert to and display next to nearest significant figures.
///<para>Required, Since PDF 1.7;</para>
///</summary>
///<seealso cref="EntryA1"/>
///<seealso cref="EntryA2"/>
///<seealso cref="EntryAP"/>
///<seealso cref="EntryC"/>
///<seealso cref="EntryN1"/>
///<seealso cref="EntryN2"/>
///<seealso cref="EntrySubtype"/>
///<seealso cref="EntryTP"/>
///<seealso cref="EntryTS"/>
///<seealso cref="EntryTY"/>
///<seealso cref="EntryType"/>
///<seealso cref="EntryUT"/>
///<seealso cref="EntryV"/>
public string EntryU{
get{
return GetString("U");
}set{
SetString("U",value);
}
}/// <summary>
///Access entry P as Int32 borrowing null.
///Precision / precision rounded. Rounding limit. The maximum precision desired, i.e. the value of least significance that is displayed. For example, if 2 specifies round to nearest two decimal places. If not set, the precision is calculated from the verification rectangle size.
///<para>Since PDF 1.7;</para>
///</summary>
///<seealso cref="EntryA1"/>
///<seealso cref="EntryA2"/>
///<seealso cref="EntryAP"/>
///<seealso cref="EntryC"/>
///<seealso cref="EntryN1"/>
///<seealso cref="EntryN2"/>
///<seealso cref="EntrySubtype"/>
///<seealso cref="EntryTP"/>
///<seealso cref="EntryTS"/>
///<seealso cref="EntryTY"/>
///<seealso cref="EntryType"/>
///<seealso cref="EntryU"/>
///<seealso cref="EntryUT"/>
///<seealso cref="EntryV"/>
public Int32? EntryP{
get{
return GetNum("P");
}set{
SetNum("P",value);
}
}/// <summary>
///Access entry UT as String.
///Text to use for units when indicating verification rectangle size. Fallback text in case the value changes but not the text. When used, just display instead of the name.
///<para>Optional, Since PDF 1.7;</para>
///</summary>
///<seealso cref="EntryA1"/>
///<seealso cref="EntryA2"/>
///<seealso cref="EntryAP"/>
///<seealso cref="EntryC"/>
///<seealso cref="EntryN1"/>
///<seealso cref="EntryN2"/>
///<seealso cref="EntrySubtype"/>
///<seealso cref="EntryTP"/>
///<seealso cref="EntryTS"/>
///<seealso cref="EntryTY"/>
///<seealso cref="EntryType"/>
///<seealso cref="EntryU"/>
///<seealso cref="EntryV"/>
public string EntryUT{
get{
return GetString("UT");
}set{
SetString("UT",value);
}
}/// <summary>
///Access entry S as ProjectionAnnotationElement.
///<para>Since PDF 1.7;</para>
///</summary>
public ProjectionAnnotationElement EntryS{
get{
// The true flag lets S be held as an indirect reference; the cached element stays in use until
// ClearCache.
if(mEntryS==null)mEntryS=GetElement<ProjectionAnnotationElement>("S",true,null);
return mEntryS;
}set{
mEntryS=SetElement<ProjectionAnnotationElement>("S",true,null,value);
}
}
///<summary>
///Clear locally cached variables.
///</summary>
public override void ClearCache()
{
base.ClearCache();
// Every cached wrapper must be dropped here, or a getter will keep returning an array that no
// longer matches the dictionary.
mEntryAP=null;
mEntryA1=null;
mEntryA2=null;
mEntryTP=null;
mEntryTY=null;
mEntryC=null;
mEntryS=null;
}
}
}
