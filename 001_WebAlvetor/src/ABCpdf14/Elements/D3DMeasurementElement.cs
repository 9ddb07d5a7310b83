using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
///<summary>
///A three-dimensional measurement dictionary representing a measurement between a set of points in a three-dimensional object.
///<list type="bullet">
/// <item>Since PDF 1.7</item>
///</list>
///</summary>
public class D3DMeasurementElement : Element
{
///<summary>
///Initialise the D3DMeasurementElement class as a generic dictionary.
///</summary>
public D3DMeasurementElement():base()
{
}
///<summary>
///Initialise the D3DMeasurementElement class with an atom and host container.
///</summary>
///<param name="atom">Defines host document.</param>
///<param name="host">Atom to assign.</param>
public D3DMeasurementElement(Atom atom,IndirectObject host):this()
{
if(!Assign(atom,host))throw new ArgumentException("atom");
}
///<summary>
///Initialise the D3DMeasurementElement class with an indirect object.
///</summary>
///<param name="obj">Indirect object to assign.</param>
public D3DMeasurementElement(IndirectObject obj):this()
{
if(!Assign(obj))throw new ArgumentException("obj");
}
///<summary>
///Initialise the D3DMeasurementElement class with a relation element, which can be indirect or direct.
///</summary>
///<param name="relation">Element to relate to.</param>
///<param name="options">CreationOptions to use when creating the element.</param>
public D3DMeasurementElement(Element relation,CreationOptions options=CreationOptions.Default):this()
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
// Only a dictionary atom is accepted; any other atom makes Assign return false, so the
// constructors throw.
return(base.Assign(atom,host)&&Atom is DictAtom);
}
///<summary>
///Make a copy of the element.
///</summary>
///<returns>A deep copy of the element.</returns>
public override object Clone()
{
return Clone<D3DMeasurementElement>(this,Indirect);
}
internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
{
base.GetRequiredEntries(entries);
entries.AddRange(new string[]{ "Subtype" });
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
PDFVersion version=base.GetEntryVersion(entry);
if(version!=PDFVersion.None)return version;
// Versions come from the base class first; these three names are used only when it returns
// Unknown, and any other name gives Unknown back.
if(entry=="Type")return PDFVersion.PDF17Extension3;
if(entry=="Subtype")return PDFVersion.PDF17Extension3;
if(entry=="TRL")return PDFVersion.PDF17Extension3;
return version;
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
// Type is optional; only a value that is present and not "Measure" is reported.
if(entry!=null&&entry!="Measure")validation.ReportIncorrectEntryValue(entry);
}
validation.Start("Subtype");{
string entry=EntrySubtype;
// Only presence is checked here, because each subclass checks the Subtype value it expects.
if(entry==null)validation.ReportMissingRequiredEntry();
}
validation.Start("TRL");{
// TRL is read only so that a wrong type is reported; its text is not checked.
_=EntryTRL;
}
}
catch(Exception exception){validation.ReportException(this,exception);}
finally{ValidationContext=null;validation.Finish(this);}
}
///<summary>
///Access entry Type as String.
///Type of PDF object that this dictionary describes; must be Measure for a Measure dictionary.
///<para>Since PDF 1.7;</para>
///</summary>
///<seealso cref="EntrySubtype"/>
///<seealso cref="EntryTRL"/>
public string EntryType{
get{
return GetName("Type");
}set{
SetName("Type",value);
}
}/// <summary>
///Access entry Subtype as String.
///Measure subtype name.
///<para>Required, Since PDF 1.7;</para>
///</summary>
///<seealso cref="EntryTRL"/>
///<seealso cref="EntryType"/>
public string EntrySubtype{
get{
return GetName("Subtype");
}set{
SetName("Subtype",value);
}
}/// <summary>
///Access entry TRL as String.
///Trailer. Strings (PracV and markers) used for verification dimensions.
///<para>Optional, Since PDF 1.7;</para>
///</summary>
///<seealso cref="EntrySubtype"/>
///<seealso cref="EntryType"/>
public string EntryTRL{
get{
return GetString("TRL");
}set{
SetString("TRL",value);
}
}
///<summary>
///Clear locally cached variables.
///</summary>
public override void ClearCache()
{
// No cached fields are held here, so this only passes the call to the base class.
base.ClearCache();
}
}
}
