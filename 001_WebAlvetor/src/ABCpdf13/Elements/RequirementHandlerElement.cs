/*
 * Exposes a requirement handler dictionary through three accessors, Type and S as names and Script
 * as a string, each read straight from the dictionary on every call because nothing is cached.
 * Validate accepts Type only as ReqHandler or absent, checks S against its allowed names and reads
 * Script without testing its content. Problems go to the Validation object rather than being
 * thrown.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
/// <summary>
/// Typed view of a requirement handler dictionary; S must be JS or NoOp.
/// </summary>
public class RequirementHandlerElement: Element {
#region Constructors
public RequirementHandlerElement() {}

public RequirementHandlerElement(Atom atom, IndirectObject host) 
	: this() {
	if(!Assign(atom,host))
		throw new ArgumentException(CodeDom.Decode(2162));
	}

public RequirementHandlerElement(IndirectObject obj)
	:this() {
	if(!Assign(obj))
		throw new ArgumentException(CodeDom.Decode(2114));
	}

public RequirementHandlerElement(Element relation, CreationOptions options = CreationOptions.Default)
	:this() {
	if(options == CreationOptions.Indirect)
		Indirect = true;
	if(options == CreationOptions.Direct)
		Indirect = false;
	Create(relation.Host); // create an underlying object
	}

/// <summary>
/// Rejects non-dictionary atoms, making the atom-based constructors throw ArgumentException.
/// </summary>
public override bool Assign(Atom atom, IndirectObject host) {return base.Assign(atom,host) && Atom is DictAtom;}
#endregion

#region Element overrides
public override object Clone() {
	return Element.Clone<RequirementHandlerElement>(this,Indirect);
	}

/// <summary>
/// Only S is added; Script stays optional even when S is JS.
/// </summary>
internal override void GetRequiredEntries(List<string> entries){
	base.GetRequiredEntries(entries);
	entries.AddRange(new string[] 
		{"S"
		});
	}

/// <summary>
/// All three known keys map to PDF10 unless the base class already returns a nonzero version; other
/// keys yield 0.
/// </summary>
public override PDFVersion GetEntryVersion(string entry){
	PDFVersion ver = base.GetEntryVersion(entry);
	if(ver != 0)
		return ver;
	switch(entry){
		case "Type": ver = PDFVersion.PDF10; break;
		case "S": ver = PDFVersion.PDF10; break;
		case "Script": ver = PDFVersion.PDF10; break;
		}
	return ver;
	}
#endregion
public override void Validate(Validation validation) {
	try {
		// Returning here still runs the finally block, so Finish is called after every Start on
		// this element.
		if(!validation.Start(this))return;
		base.Validate(validation);
		ValidationContext = validation;
		validation.Start("Type");
		string vType = EntryType;
		switch(vType) {
			default: if(vType!=null)validation.ReportIncorrectEntryValue(vType);break;
			case "ReqHandler":
			case null: break;
			}
		validation.Start("S");
		string vS = EntryS;
		switch(vS) {
			// A missing S is reported as missing, and any name besides JS and NoOp as incorrect.
			default: if(vS==null)validation.ReportMissingRequiredEntry();else validation.ReportIncorrectEntryValue(vS); break;
			case "JS":
			case "NoOp":
			case null: break;
			}
		validation.Start("Script");
		string vScript = EntryScript; // Script:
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
///<summary>A name that shall be <b>ReqHandler</b> for a requirement handler dictionary.</summary> 
public string EntryType {
	get {return GetName("Type");}
	set {SetName("Type",value);}
	}

///<summary>A name that shall determine how to interpret the requirement object.</summary> 
public string EntryS {
	get {return GetName("S");}
	set {SetName("S",value);}
	}

///<summary> A string that shall make up the script.</summary> 
public string EntryScript {
	get {return GetString("Script");}
	set {SetString("Script",value);}
	}
#endregion

/// <summary>
/// With no cached fields, clearing only defers to the base class.
/// </summary>
public override void ClearCache() {
	base.ClearCache();
	}
}
}
