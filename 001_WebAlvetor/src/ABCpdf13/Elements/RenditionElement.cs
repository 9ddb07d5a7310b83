using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
/// <summary>
/// Typed view of a rendition dictionary; only S is required and must be MR or MCD.
/// </summary>
public class RenditionElement: Element {
#region Constructors
public RenditionElement() {}

public RenditionElement(Atom atom, IndirectObject host) 
	: this() {
	if(!Assign(atom,host))
		throw new ArgumentException(CodeDom.Decode(2162));
	}

public RenditionElement(IndirectObject obj)
	:this() {
	if(!Assign(obj))
		throw new ArgumentException(CodeDom.Decode(2114));
	}

public RenditionElement(Element relation, CreationOptions options = CreationOptions.Default)
	:this() {
	if(options == CreationOptions.Indirect)
		Indirect = true;
	if(options == CreationOptions.Direct)
		Indirect = false;
	Create(relation.Host); // create an underlying object
	}

/// <summary>
/// Assignment fails unless the underlying atom is a dictionary, which makes the constructors throw.
/// </summary>
public override bool Assign(Atom atom, IndirectObject host) {return base.Assign(atom,host) && Atom is DictAtom;}

[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected Element mEntryMH = null;
[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected Element mEntryBE = null;
#endregion

#region Element overrides
public override object Clone() {
	return Element.Clone<RenditionElement>(this,Indirect);
	}

internal override void GetRequiredEntries(List<string> entries){
	base.GetRequiredEntries(entries);
	entries.AddRange(new string[] 
		{"S"
		});
	}

public override PDFVersion GetEntryVersion(string entry){
	PDFVersion ver = base.GetEntryVersion(entry);
	if(ver != 0)
		return ver;
	switch(entry){
		case "Type": ver = PDFVersion.PDF10; break;
		case "S": ver = PDFVersion.PDF10; break;
		case "N": ver = PDFVersion.PDF10; break;
		case "MH": ver = PDFVersion.PDF10; break;
		case "BE": ver = PDFVersion.PDF10; break;
		}
	return ver;
	}
#endregion
public override void Validate(Validation validation) {
	try {
		if(!validation.Start(this))return;
		base.Validate(validation);
		ValidationContext = validation;
		validation.Start("Type");
		string vType = EntryType;
		switch(vType) {
			// Type is optional, so null passes; only a value other than Rendition is reported.
			default: if(vType!=null)validation.ReportIncorrectEntryValue(vType);break;
			case "Rendition":
			case null: break;
			}
		validation.Start("S");
		string vS = EntryS;
		switch(vS) {
			default: if(vS==null)validation.ReportMissingRequiredEntry();else validation.ReportIncorrectEntryValue(vS); break;
			case "MR":
			case "MCD":
			case null: break;
			}
		validation.Start("N");
		// N is read but not checked against any value.
		string vN = EntryN; // Name:
		validation.Start("MH");
		Element vMH = EntryMH;
		if(vMH!=null)
			vMH.Validate(validation);
		validation.Start("BE");
		Element vBE = EntryBE;
		if(vBE!=null)
			vBE.Validate(validation);
	}
	catch(Exception x){
		validation.ReportException(this,x);
		}
	finally{
		ValidationContext = null;
		validation.Finish(this);
		}
	}
#region Accessors
///<summary>A name that shall be <b>Rendition</b> for a rendition dictionary.</summary> 
public string EntryType {
	get {return GetName("Type");}
	set {SetName("Type",value);}
	}

///<summary>A name that shall determine how to interpret the rendition object.</summary> 
public string EntryS {
	get {return GetName("S");}
	set {SetName("S",value);}
	}

///<summary>A text string that shall describe the rendition. This may be useful if there are Renditions to choose among.</summary> 
public string EntryN {
	get {return GetString("N");}
	set {SetString("N",value);}
	}

///<summary>Defines criteria for selecting a MediaRendition object from an alternates array in a RenditionList, based on the capabilities of the player.</summary> 
public Element EntryMH {
	get {
		if(mEntryMH==null)
			mEntryMH = GetElement<Element>("MH",false   ,null);
		return mEntryMH;
		}
	set {
		mEntryMH = SetElement<Element>("MH",false   ,null,value);
		}
	}

///<summary>Criteria for selecting a MediaRendition object from the alternates array. If this entry is not present, the default media rendition shall be selected instead.</summary> 
public Element EntryBE {
	get {
		if(mEntryBE==null)
			mEntryBE = GetElement<Element>("BE",false   ,null);
		return mEntryBE;
		}
	set {
		mEntryBE = SetElement<Element>("BE",false   ,null,value);
		}
	}
#endregion

public override void ClearCache() {
	base.ClearCache();
	mEntryMH = null;
	mEntryBE = null;
	}
}
}
