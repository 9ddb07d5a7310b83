using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
/// <summary>
/// Typed view of a rendition action dictionary; only S is listed as a required entry, since R, AN,
/// OP and JS are each required only with or without another entry.
/// </summary>
public class RenditionActionElement: ActionElement {
#region Constructors
public RenditionActionElement() {}

public RenditionActionElement(Atom atom, IndirectObject host) 
	: this() {
	if(!Assign(atom,host))
		throw new ArgumentException(CodeDom.Decode(2162));
	}

public RenditionActionElement(IndirectObject obj)
	:this() {
	if(!Assign(obj))
		throw new ArgumentException(CodeDom.Decode(2114));
	}

public RenditionActionElement(Element relation, CreationOptions options = CreationOptions.Default)
	:this() {
	// Default leaves Indirect as the base class sets it; only the explicit Indirect or Direct
	// options override it.
	if(options == CreationOptions.Indirect)
		Indirect = true;
	if(options == CreationOptions.Direct)
		Indirect = false;
	// The new object is created in the same host document as the relation element.
	Create(relation.Host); // create an underlying object
	}

[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected RenditionElement mEntryR = null;
[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected ScreenAnnotationElement mEntryAN = null;
[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected Element mEntryJS = null;
#endregion

#region Element overrides
public override object Clone() {
	return Element.Clone<RenditionActionElement>(this,Indirect);
	}

/// <summary>
/// Adds to the base list rather than replacing it, so entries required by ActionElement stay
/// required.
/// </summary>
internal override void GetRequiredEntries(List<string> entries){
	base.GetRequiredEntries(entries);
	entries.AddRange(new string[] 
		{"S"
		});
	}

public override PDFVersion GetEntryVersion(string entry){
	PDFVersion ver = base.GetEntryVersion(entry);
	// A nonzero version from the base class wins, so inherited entries keep their own version tag.
	if(ver != 0)
		return ver;
	switch(entry){
		case "S": ver = PDFVersion.PDF10; break;
		case "R": ver = PDFVersion.PDF10; break;
		case "AN": ver = PDFVersion.PDF10; break;
		case "OP": ver = PDFVersion.PDF10; break;
		case "JS": ver = PDFVersion.PDF10; break;
		}
	return ver;
	}
#endregion
public override void Validate(Validation validation) {
	try {
		if(!validation.Start(this))return;
		base.Validate(validation);
		ValidationContext = validation;
		validation.Start("S");
		string vS = EntryS;
		switch(vS) {
			// A null S lands in default because the null case below is matched only after the null
			// check; missing S is reported, any value other than Rendition is reported as
			// incorrect.
			default: if(vS==null)validation.ReportMissingRequiredEntry();else validation.ReportIncorrectEntryValue(vS); break;
			case "Rendition":
			case null: break;
			}
		validation.Start("R");
		RenditionElement vR = EntryR;
		if(vR != null)
			vR.Validate(validation);
		validation.Start("AN");
		ScreenAnnotationElement vAN = EntryAN;
		if(vAN != null){
			// AN must be an indirect reference; a direct screen annotation is reported but still
			// validated.
			if(vAN.Ref == null && ValidationContext != null)
				ValidationContext.ReportNotIndirectObject();
			vAN.Validate(validation);
			}
		validation.Start("OP");
		int? vOP = EntryOP;
		// A null OP compares false against both bounds, so an absent OP is never reported; values
		// outside 0 to 4, such as 5 or -1, are.
		if(vOP < 0) validation.ReportIncorrectEntryValue(vOP.ToString());
		if(vOP > 4) validation.ReportIncorrectEntryValue(vOP.ToString());
		validation.Start("JS");
		Element vJS = EntryJS;
		// The string text is read but not checked; only a non-null JS is passed on to Validate.
		if(vJS!=null && vJS.Atom is StringAtom){string v = ((StringAtom)vJS.Atom).Text;} // Script:
		if(vJS!=null)
			vJS.Validate(validation);
	}
	catch(Exception x){
		validation.ReportException(this,x);
		}
	finally{
		// Cleared in finally so the context never outlives this call, even when an entry throws.
		ValidationContext = null;
		validation.Finish(this);
		}
	}
#region Accessors
///<summary>A rendition object that shall specify how to play the media.</summary> 
public RenditionElement EntryR {
	get {
		if(mEntryR==null)
			mEntryR = GetElement<RenditionElement>("R",false,ElementFactories.AutodetectFactory);
		return mEntryR;
		}
	set {
		mEntryR = SetElement<RenditionElement>("R",false   ,ElementFactories.AutodetectFactory,value);
		}
	}

///<summary>A screen annotation that shall specify the target screen. If this entry is absent, the screen target shall be determined by PDF viewer preferences.</summary> 
public ScreenAnnotationElement EntryAN {
	get {
		if(mEntryAN==null)
			mEntryAN = GetElement<ScreenAnnotationElement>("AN",true,null);
		return mEntryAN;
		}
	set {
		mEntryAN = SetElement<ScreenAnnotationElement>("AN",true    ,null,value);
		}
	}

///<summary>An integer that shall specify the operation to perform on the rendition. Valid values are 0 to 4.</summary> 
public int? EntryOP {
	get {
		return GetNum("OP");
		}
	set {
		SetNum("OP",value);
		}
	}

///<summary>A string or stream containing a JavaScript script that shall control the rendition. The script shall be run in a separate JavaScript execution context.</summary> 
public Element EntryJS {
	get {
		if(mEntryJS==null){
			Atom aJS = DictAtom["JS"];
			// Resolved first so an indirect reference to a string is still treated as a string
			// rather than a stream.
			Atom rJS = Host.Resolve(aJS);
			if(rJS!=null){
				switch(rJS)	{
					// Wraps the unresolved atom, keeping the reference if JS was stored
					// indirectly.
					case StringAtom: mEntryJS = new Element(aJS,Host); break; // Script:
					default: mEntryJS = GetElement<StreamElement>("JS",true,null); break;
					}
				}
			}
		return mEntryJS;
		}
	set {
		// Strings are stored with the false flag, streams and other elements with true; null
		// removes the entry.
		if(value != null && value.Atom is StringAtom)
			mEntryJS = SetElement<Element>("JS",false   ,ElementFactories.AutodetectFactory,value); // Script:
		else
			if(value is StreamElement)
				mEntryJS = SetElement<StreamElement>("JS",true   ,null,value as StreamElement);
			else
				if(value != null)
					mEntryJS = SetElement<Element>("JS",true   ,ElementFactories.AutodetectFactory,value);
				else
					mEntryJS = SetElement<Element>("JS",false   ,null,null);
		}
	}
#endregion

/// <summary>
/// Drops every cached entry element so the next access rereads the dictionary.
/// </summary>
public override void ClearCache() {
	base.ClearCache();
	mEntryR = null;
	mEntryAN = null;
	mEntryJS = null;
	}
}
}
