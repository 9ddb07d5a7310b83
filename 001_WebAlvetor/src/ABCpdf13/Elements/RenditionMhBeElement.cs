/*
 * Wraps a PDF dictionary whose one typed entry is C, exposed as a MediaCriteriaElement that the
 * getter builds on first read and keeps in mEntryC. Validate recurses into that criteria object
 * when it is present. ClearCache drops the cached wrapper so the next read rebuilds it from the
 * dictionary.
 */
using System;

using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
public class RenditionMhBeElement: Element {
#region Constructors
public RenditionMhBeElement() {}

public RenditionMhBeElement(Atom atom, IndirectObject host) 
	: this() {
	if(!Assign(atom,host))
		throw new ArgumentException(CodeDom.Decode(2162));
	}

public RenditionMhBeElement(IndirectObject obj)
	:this() {
	if(!Assign(obj))
		throw new ArgumentException(CodeDom.Decode(2114));
	}

public RenditionMhBeElement(Element relation, CreationOptions options = CreationOptions.Default)
	:this() {
	if(options == CreationOptions.Indirect)
		Indirect = true;
	if(options == CreationOptions.Direct)
		Indirect = false;
	Create(relation.Host); // create an underlying object
	}

/// <summary>
/// Accepts only dictionary atoms, so the atom-based constructors throw ArgumentException when
/// handed anything else.
/// </summary>
public override bool Assign(Atom atom, IndirectObject host) {return base.Assign(atom,host) && Atom is DictAtom;}

[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected MediaCriteriaElement mEntryC = null;
#endregion

#region Element overrides
public override object Clone() {
	return Element.Clone<RenditionMhBeElement>(this,Indirect);
	}

/// <summary>
/// A nonzero version from the base class wins; otherwise only C maps to PDF10 and any other key
/// stays at 0.
/// </summary>
public override PDFVersion GetEntryVersion(string entry){
	PDFVersion ver = base.GetEntryVersion(entry);
	if(ver != 0)
		return ver;
	if(entry == "C") ver = PDFVersion.PDF10;
	return ver;
	}
#endregion
public override void Validate(Validation validation) {
	try {
		// The finally block still runs on this early return, so ValidationContext is reset and
		// Finish is called even when Start declines the element.
		if(!validation.Start(this))return;
		base.Validate(validation);
		ValidationContext = validation;
		validation.Start("C");
		MediaCriteriaElement vC = EntryC;
		if(vC != null)
			vC.Validate(validation);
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
///<summary>Criteria used when deciding whether to choose a rendition.</summary> 
public MediaCriteriaElement EntryC {
	get {
		if(mEntryC==null)
			mEntryC = GetElement<MediaCriteriaElement>("C",false   ,null);
		return mEntryC;
		}
	set {
		mEntryC = SetElement<MediaCriteriaElement>("C",false   ,null,value);
		}
	}
#endregion

public override void ClearCache() {
	base.ClearCache();
	mEntryC = null;
	}
}
}
