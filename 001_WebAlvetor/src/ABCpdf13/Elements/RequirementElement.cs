/*
 * Gives typed access to a requirement dictionary: Type and S as names, RH as an array of handler
 * dictionaries, V as either a name or an extensions dictionary, Penalty as an integer, and Encrypt
 * and DigSig as typed dictionaries. Object-valued entries are built lazily by their getters and
 * cached in the m-prefixed fields. Setters replace the cache with whatever SetElement or
 * SetArrayElement returns, and ClearCache empties all four. Validate checks the names against
 * their allowed values, then recurses into each present sub-object, reporting problems to the
 * shared Validation instead of throwing.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
public class RequirementElement: Element {
#region Constructors
public RequirementElement() {}

public RequirementElement(Atom atom, IndirectObject host) 
	: this() {
	if(!Assign(atom,host))
		throw new ArgumentException(CodeDom.Decode(2162));
	}

public RequirementElement(IndirectObject obj)
	:this() {
	if(!Assign(obj))
		throw new ArgumentException(CodeDom.Decode(2114));
	}

public RequirementElement(Element relation, CreationOptions options = CreationOptions.Default)
	:this() {
	if(options == CreationOptions.Indirect)
		Indirect = true;
	if(options == CreationOptions.Direct)
		Indirect = false;
	Create(relation.Host); // create an underlying object
	}

/// <summary>
/// Only dictionary atoms are accepted; the atom-based constructors throw ArgumentException
/// otherwise.
/// </summary>
public override bool Assign(Atom atom, IndirectObject host) {return base.Assign(atom,host) && Atom is DictAtom;}

/// <summary>
/// Cache for RH; the RH loop in Validate sets and clears this array's ValidationContext.
/// </summary>
[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected ArrayElement<RequirementHandlerElement> mEntryRH = null;
[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected Element mEntryV = null;
[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected EncryptionElement mEntryEncrypt = null;
[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected SignatureElement mEntryDigSig = null;
#endregion

#region Element overrides
public override object Clone() {
	return Element.Clone<RequirementElement>(this,Indirect);
	}

/// <summary>
/// Adds S to whatever the base reports as required; Type is optional and is checked only when
/// present.
/// </summary>
internal override void GetRequiredEntries(List<string> entries){
	base.GetRequiredEntries(entries);
	entries.AddRange(new string[] 
		{"S"
		});
	}

/// <summary>
/// V, Penalty and DigSig are tagged PDF20 and the rest PDF10; a nonzero base result overrides both,
/// and unknown keys return 0.
/// </summary>
public override PDFVersion GetEntryVersion(string entry){
	PDFVersion ver = base.GetEntryVersion(entry);
	if(ver != 0)
		return ver;
	switch(entry){
		case "Type": ver = PDFVersion.PDF10; break;
		case "S": ver = PDFVersion.PDF10; break;
		case "RH": ver = PDFVersion.PDF10; break;
		case "V": ver = PDFVersion.PDF20; break;
		case "Penalty": ver = PDFVersion.PDF20; break;
		case "Encrypt": ver = PDFVersion.PDF10; break;
		case "DigSig": ver = PDFVersion.PDF20; break;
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
			default: if(vType!=null)validation.ReportIncorrectEntryValue(vType);break;
			case "Req":
			case null: break;
			}
		validation.Start("S");
		string vS = EntryS;
		switch(vS) {
			// S is mandatory: absence is reported as a missing entry, and any value other than NJS
			// as an incorrect one.
			default: if(vS==null)validation.ReportMissingRequiredEntry();else validation.ReportIncorrectEntryValue(vS); break;
			case "NJS":
			case null: break;
			}
		validation.Start("RH");
		ArrayElement<RequirementHandlerElement> vRH = EntryRH;
		if(vRH != null){
			int vRHCount = vRH.Count;
			try{
				// EntryRH stores its result in mEntryRH, so this is the same array as vRH; its
				// context is set for the loop and cleared in finally even if the loop throws.
				mEntryRH.ValidationContext = ValidationContext;
				for(int j=0;j<vRHCount;j++){
					RequirementHandlerElement obj = vRH[j];
					// Null slots are skipped rather than reported.
					if(obj!=null)
						obj.Validate(validation);
					}
				}
			finally{
				mEntryRH.ValidationContext = null;
				}
			}
		validation.Start("V");
		Element vV = EntryV;
		if(vV!=null && vV.Atom is NameAtom){string v = ((NameAtom)vV.Atom).Text;} // ScriptingHandler:
		if(vV!=null)
			vV.Validate(validation);
		validation.Start("Penalty");
		int? vPenalty = EntryPenalty;
		validation.Start("Encrypt");
		EncryptionElement vEncrypt = EntryEncrypt;
		if(vEncrypt != null)
			vEncrypt.Validate(validation);
		validation.Start("DigSig");
		SignatureElement vDigSig = EntryDigSig;
		if(vDigSig != null)
			vDigSig.Validate(validation);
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
///<summary>A name that shall be <b>Req</b> for a requirement dictionary.</summary> 
public string EntryType {
	get {return GetName("Type");}
	set {SetName("Type",value);}
	}

///<summary>A name that shall determine how to interpret the requirement object.</summary> 
public string EntryS {
	get {return GetName("S");}
	set {SetName("S",value);}
	}

///<summary>An array of requirement handler dictionaries that shall enforce requirements.</summary> 
public ArrayElement<RequirementHandlerElement> EntryRH {
	get {
		if(mEntryRH==null)
			mEntryRH = GetArrayElement<RequirementHandlerElement>("RH",false   ,false,false    ,null);
		return mEntryRH;
		}
	set {
		mEntryRH = SetArrayElement<RequirementHandlerElement>("RH",false   ,false,false    ,null,value);
		}
	}

///<summary>A name that shall identify the scripting handler to be used.</summary> 
public Element EntryV {
	// When V resolves to null nothing is cached, so the next call looks again. A value resolving
	// to a name, such as /V /Handler, is wrapped as a plain Element over the unresolved atom; any
	// other value is read as an ExtensionsElement.
	get {
		if(mEntryV==null){
			Atom aV = DictAtom["V"];
			Atom rV = Host.Resolve(aV);
			if(rV!=null){
				switch(rV)	{
					case NameAtom: mEntryV = new Element(aV,Host); break; // ScriptingHandler:
					default: mEntryV = GetElement<ExtensionsElement>("V",false   ,null); break;
					}
				}
			}
		return mEntryV;
		}
	// A name-valued Element and any other non-extensions value go through the autodetect factory,
	// an ExtensionsElement is stored typed with no factory, and null is passed to SetElement with
	// no factory.
	set {
		if(value != null && value.Atom is NameAtom)
			mEntryV = SetElement<Element>("V",false   ,ElementFactories.AutodetectFactory,value); // ScriptingHandler:
		else
			if(value is ExtensionsElement)
				mEntryV = SetElement<ExtensionsElement>("V",false   ,null,value as ExtensionsElement);
			else
				if(value != null)
					mEntryV = SetElement<Element>("V",false   ,ElementFactories.AutodetectFactory,value);
				else
					mEntryV = SetElement<Element>("V",false   ,null,null);
		}
	}

///<summary>An integer that shall specify a penalty that shall be applied to the requirement.</summary> 
public int? EntryPenalty {
	get {
		return GetNum("Penalty");
		}
	set {
		SetNum("Penalty",value);
		}
	}

///<summary>An encryption dictionary that shall specify the encryption parameters for the document.</summary> 
public EncryptionElement EntryEncrypt {
	get {
		// Encrypt is built by the EncryptionElementFromAtom factory in both getter and setter,
		// unlike DigSig, which uses none.
		if(mEntryEncrypt==null)
			mEntryEncrypt = GetElement<EncryptionElement>("Encrypt",false   ,ElementFactories.EncryptionElementFromAtom);
		return mEntryEncrypt;
		}
	set {
		mEntryEncrypt = SetElement<EncryptionElement>("Encrypt",false   ,ElementFactories.EncryptionElementFromAtom,value);
		}
	}

///<summary>A signature dictionary that shall define the integrity checking algorithm.</summary> 
public SignatureElement EntryDigSig {
	get {
		if(mEntryDigSig==null)
			mEntryDigSig = GetElement<SignatureElement>("DigSig",false   ,null);
		return mEntryDigSig;
		}
	set {
		mEntryDigSig = SetElement<SignatureElement>("DigSig",false   ,null,value);
		}
	}
#endregion

/// <summary>
/// Drops the cached wrappers so each getter re-reads the dictionary; Type, S and Penalty are not
/// cached and need no reset.
/// </summary>
public override void ClearCache() {
	base.ClearCache();
	mEntryRH = null;
	mEntryV = null;
	mEntryEncrypt = null;
	mEntryDigSig = null;
	}
}
}
