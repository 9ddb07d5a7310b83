using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
///<summary>
///A three-dimensional node dictionary representing a node associated with a three-dimensional object.
///<list type="bullet">
/// <item>Since PDF 1.7</item>
///</list>
///</summary>
public class D3DNodeElement : Element
{
[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected RichMediaInstanceElement mEntryInstance;
[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryData;
[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected RenderModeElement mEntryRM;
[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<Double> mEntryM;
///<summary>
///Initialise the D3DNodeElement class as a generic dictionary.
///</summary>
public D3DNodeElement():base()
{
}
///<summary>
///Initialise the D3DNodeElement class with an atom and host container.
///</summary>
///<param name="atom">Defines host document.</param>
///<param name="host">Atom to assign.</param>
public D3DNodeElement(Atom atom,IndirectObject host):this()
{
if(!Assign(atom,host))throw new ArgumentException("atom");
}
///<summary>
///Initialise the D3DNodeElement class with an indirect object.
///</summary>
///<param name="obj">Indirect object to assign.</param>
public D3DNodeElement(IndirectObject obj):this()
{
if(!Assign(obj))throw new ArgumentException("obj");
}
///<summary>
///Initialise the D3DNodeElement class with a relation element, which can be indirect or direct.
///</summary>
///<param name="relation">Element to relate to.</param>
///<param name="options">CreationOptions to use when creating the element.</param>
public D3DNodeElement(Element relation,CreationOptions options=CreationOptions.Default):this()
{
if(options==CreationOptions.Indirect)Indirect=true;
if(options==CreationOptions.Direct)Indirect=false;
this.Create(relation.Host);
}
///<summary>
///Assign atom to this element.
///</summary>
///<returns>True if successful</returns>
///<param name="atom">Atom to assign.</param>
///<param name="host">Pdf to which this element will belong.</param>
public override bool Assign(Atom atom,IndirectObject host)
{
// A node must be a dictionary; with any other atom Assign returns false and the constructors
// throw.
return(base.Assign(atom,host)&&Atom is DictAtom);
}
///<summary>
///Make a copy of the element.
///</summary>
///<returns>A deep copy of the element.</returns>
public override object Clone()
{
return Clone<D3DNodeElement>(this,Indirect);
}
internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
{
base.GetRequiredEntries(entries);
// Type is optional, so only N and Instance are listed.
entries.AddRange(new string[]{ "N","Instance" });
}
///<summary>
///For an element with given entry, return the minimum version this appears in. If this element does not
///exist in PDF, including the case where it is an entry, three-dimensional node, return the
///input entry version.
///</summary>
///<returns>A PDFVersion.</returns>
///<param name="entry">Entry name specified.</param>
public override PDFVersion GetEntryVersion(string entry)
{
PDFVersion version=base.GetEntryVersion(entry);
if(version!=PDFVersion.None)return version;
// Type, M, N, O and V return PDF10, while Data, Instance and RM return the extension version; as
// elsewhere, the whole name is compared inside each branch.
if(entry!=null)switch(entry.Length){
case 4: switch(entry[0]){
case 'D': if(entry=="Data")return PDFVersion.PDF17Extension3; break;
case 'T': if(entry=="Type")return PDFVersion.PDF10; break;
} break;
case 1: switch(entry[0]){
case 'M': if(entry=="M")return PDFVersion.PDF10; break;
case 'N': if(entry=="N")return PDFVersion.PDF10; break;
case 'O': if(entry=="O")return PDFVersion.PDF10; break;
case 'V': if(entry=="V")return PDFVersion.PDF10; break;
} break;
case 8: if(entry=="Instance")return PDFVersion.PDF17Extension3; break;
case 2: if(entry=="RM")return PDFVersion.PDF17Extension3; break;
}return version;
}
///<summary>
///Validate the element according to the PDF specification.
///</summary>
///<param name="validation">Validation configuration and state.</param>
public override void Validate(Validation validation)
{
try{
if(!validation.Start(this))return;
base.Validate(validation);
ValidationContext=validation;
validation.Start("Type");{
string entry=EntryType;
if(entry!=null&&entry!="3DNode")validation.ReportIncorrectEntryValue(entry);
}
validation.Start("N");{
string entry=EntryN;
if(entry==null)validation.ReportMissingRequiredEntry();
}
validation.Start("Instance");{
RichMediaInstanceElement entry=EntryInstance;
if(entry!=null){
// Instance must be an indirect object; a direct one is reported but is still validated.
if(entry.Ref==null&&ValidationContext!=null)ValidationContext.ReportNotIndirectObject();
entry.Validate(validation);
}
}
validation.Start("Data");{
Element entry=EntryData;
// A string value for Data is read but not otherwise checked; only the nested element validation
// below applies to it.
if(entry!=null&&entry.Atom is StringAtom){ string data=((StringAtom)entry.Atom).Text;
}
if(entry!=null&&entry!=null)entry.Validate(validation);
}
validation.Start("RM");{
RenderModeElement entry=EntryRM;
if(entry!=null)entry.Validate(validation);
}
validation.Start("O");{
// Opacity is optional; a null value fails both comparisons, so only a present value outside 0 to 1
// is reported, for example 1.5.
Double? entry=EntryO;
if(entry<0.0)validation.ReportIncorrectEntryValue(entry.ToString());
if(entry>1.0)validation.ReportIncorrectEntryValue(entry.ToString());
}
validation.Start("V");{
_=EntryV;
}
validation.Start("M");{
IList<Double> entry=EntryM;
if(entry!=null){
// The transformation must hold twelve numbers; a wrong count is reported and the items are still
// read through the context.
if(entry.Count!=12)validation.ReportIncorrectNumberOfEntries(12,entry.Count);
try{mEntryM.ValidationContext=ValidationContext; for(int i=0;i<entry.Count;++i){
_=entry[i];
}}finally{mEntryM.ValidationContext=null;}
}
}
}
catch(Exception exception){validation.ReportException(this,exception);}
finally{ValidationContext=null;validation.Finish(this);}
}
///<summary>
///Access entry Type as String.
///Type of PDF object that this dictionary describes; must be 3DNode for a three-dimensional node dictionary.
///<para>Since PDF 1.0;</para>
///</summary>
///<seealso cref="EntryData"/>
///<seealso cref="EntryInstance"/>
///<seealso cref="EntryM"/>
///<seealso cref="EntryN"/>
///<seealso cref="EntryO"/>
///<seealso cref="EntryRM"/>
///<seealso cref="EntryV"/>
public string EntryType{
get{
return GetName("Type");
}set{
SetName("Type",value);
}
}/// <summary>
///Access entry N as String.
///Name or description.
///<para>Required, Since PDF 1.0;</para>
///</summary>
///<seealso cref="EntryData"/>
///<seealso cref="EntryInstance"/>
///<seealso cref="EntryM"/>
///<seealso cref="EntryO"/>
///<seealso cref="EntryRM"/>
///<seealso cref="EntryType"/>
///<seealso cref="EntryV"/>
public string EntryN{
get{
return GetString("N");
}set{
SetString("N",value);
}
}/// <summary>
///Access entry Instance as RichMediaInstanceElement.
///<para>Required, Since PDF 1.7;</para>
///</summary>
public RichMediaInstanceElement EntryInstance{
get{
if(mEntryInstance==null)mEntryInstance=GetElement<RichMediaInstanceElement>("Instance",true,null);
return mEntryInstance;
}set{
mEntryInstance=SetElement<RichMediaInstanceElement>("Instance",true,null,value);
}
}/// <summary>
///Access entry Data as Element.
///<para>Optional, Since PDF 1.7;</para>
///</summary>
public Element EntryData{
get{
if(mEntryData==null){
// Data can be a string or a stream, so the resolved value decides which wrapper is made; a missing
// entry leaves the cache null and is looked up again on the next read.
Atom atom=DictAtom["Data"]; Atom ra=Host.Resolve(atom);
if(ra!=null){
if(ra is StringAtom){
// The unresolved atom is wrapped, so a string stored indirectly keeps its reference.
mEntryData=new Element(atom,Host);
}else{
mEntryData=GetElement<StreamElement>("Data",true,null);
}
}
}return mEntryData;
}set{
// String values are stored directly, streams are stored indirectly, any other element is stored
// indirectly through the autodetect factory, and null removes the entry.
if(value!=null&&value.Atom is StringAtom){
mEntryData=SetElement<Element>("Data",false,ElementFactories.AutodetectFactory,value);
}else if(value is StreamElement){
mEntryData=SetElement<StreamElement>("Data",true,null,value as StreamElement);
}else if(value!=null){
mEntryData=SetElement<Element>("Data",true,ElementFactories.AutodetectFactory,value);
}else{
mEntryData=SetElement<Element>("Data",false,null,null);
}
}
}/// <summary>
///Access entry RM as RenderModeElement.
///<para>Optional, Since PDF 1.7;</para>
///</summary>
public RenderModeElement EntryRM{
get{
if(mEntryRM==null)mEntryRM=GetElement<RenderModeElement>("RM",false,null);
return mEntryRM;
}set{
mEntryRM=SetElement<RenderModeElement>("RM",false,null,value);
}
}/// <summary>
///Access entry O as Double borrowing null.
///Opacity. Opacity level of the node when rendered, between 0.0 (transparent) and 1.0 (opaque).
///<para>Since PDF 1.0;</para>
///</summary>
///<seealso cref="EntryData"/>
///<seealso cref="EntryInstance"/>
///<seealso cref="EntryM"/>
///<seealso cref="EntryN"/>
///<seealso cref="EntryRM"/>
///<seealso cref="EntryType"/>
///<seealso cref="EntryV"/>
public Double? EntryO{
get{
return GetReal("O");
}set{
SetReal("O",value);
}
}/// <summary>
///Access entry V as Boolean borrowing null.
///Visibility. Visibility of the node.
///<para>Since PDF 1.0;</para>
///</summary>
///<seealso cref="EntryData"/>
///<seealso cref="EntryInstance"/>
///<seealso cref="EntryM"/>
///<seealso cref="EntryN"/>
///<seealso cref="EntryO"/>
///<seealso cref="EntryRM"/>
///<seealso cref="EntryType"/>
public Boolean? EntryV{
get{
return GetBool("V");
}set{
SetBool("V",value);
}
}/// <summary>
///Access entry M as IList&lt;Double&gt;.
///Transformation. Twelve-element array representing the transformation to be applied to the node.
///<para>Since PDF 1.0;</para>
///</summary>
///<seealso cref="EntryData"/>
///<seealso cref="EntryInstance"/>
///<seealso cref="EntryN"/>
///<seealso cref="EntryO"/>
///<seealso cref="EntryRM"/>
///<seealso cref="EntryType"/>
///<seealso cref="EntryV"/>
public IList<Double> EntryM{
get{
if(mEntryM==null)mEntryM=GetAtomicArrayElement<Double>("M",false,AtomicTypes.Numbers);
return mEntryM;
}set{
mEntryM=SetAtomicArrayElement<Double>("M",AtomicTypes.Numbers,mEntryM,value);
}
}
///<summary>
///Clear locally cached variables.
///</summary>
public override void ClearCache()
{
base.ClearCache();
// All four caches are dropped so the getters read the dictionary again, including the string or
// stream choice for Data.
mEntryInstance=null;
mEntryData=null;
mEntryRM=null;
mEntryM=null;
}
}
}
