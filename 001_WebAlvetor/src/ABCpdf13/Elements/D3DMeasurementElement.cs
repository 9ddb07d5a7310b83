/*
 * Base class for 3D measurement dictionaries: it accepts only dictionary atoms, exposes Type,
 * Subtype and TRL as properties read straight from the dictionary, lists Subtype as required and
 * validates these three entries; D3DLinearMeasurementElement inherits its Assign and calls its
 * Validate and GetEntryVersion.
 */
namespace WebAlvetor.ABCpdf13.Elements{

using System;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Atoms;

using am=WebAlvetor.ABCpdf13.Internal.LocalizedMessage;

public class D3DMeasurementElement : WebAlvetor.ABCpdf13.Elements.Element{

public D3DMeasurementElement() : base(){}

public D3DMeasurementElement(Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host) : this(){
	if (!Assign(atom, host)) throw new System.ArgumentException(am.bkj(1512992882));
}

public D3DMeasurementElement(WebAlvetor.ABCpdf13.Objects.IndirectObject obj) : this(){
	if (!Assign(obj)) throw new System.ArgumentException(am.bkj(1512992830));
}

public D3DMeasurementElement(Element relation, CreationOptions options = CreationOptions.Default) : this(){
	if (options == CreationOptions.Indirect) Indirect = true;
	if (options == CreationOptions.Direct) Indirect = false;
	Create(relation.Host);
}

/// <summary>
/// base.Assign runs first and &amp;&amp; stops there if it fails; only then is the Atom it set
/// tested, so a non-dictionary atom makes Assign return false and the constructors throw
/// ArgumentException.
/// </summary>
public override bool Assign(Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host){
	return base.Assign(atom, host) && Atom is DictAtom;
}

public override object Clone(){
	return Clone<WebAlvetor.ABCpdf13.Elements.D3DMeasurementElement>(this, Indirect);
}

internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
{
	base.GetRequiredEntries(entries);
	entries.AddRange(new string[]{am.bkj(1512964490) /* Subtype */});
}

public override WebAlvetor.ABCpdf13.PDFVersion GetEntryVersion(string entry){
	WebAlvetor.ABCpdf13.PDFVersion ret=base.GetEntryVersion(entry);
	// A version other than None from the base is returned as is; otherwise Type, Subtype and TRL
	// map to PDF17Extension3.
	if (ret!=WebAlvetor.ABCpdf13.PDFVersion.None) return ret;
	if (entry==am.bkj(1512978064) // "Type"
		|| entry==am.bkj(1512964490) // "Subtype"
		|| entry==am.bkj(1512998362)) // "TRL"
		return WebAlvetor.ABCpdf13.PDFVersion.PDF17Extension3;
	// Entries not named above keep the base answer.
	return ret;
}

public override void Validate(WebAlvetor.ABCpdf13.Elements.Validation validation){
	try{
		// When Start returns false every check is skipped, yet the finally block still calls
		// Finish.
		if (!validation.Start(this)) return;

		// validate required
		base.Validate(validation);
		ValidationContext=validation;

		// type
		validation.Start(am.bkj(1512978064)); //Type
		string type=EntryType;
		if (type!=am.bkj(1512998765)&&type!=null) validation.ReportIncorrectEntryValue(type);

		// subtype
		validation.Start(am.bkj(1512964490)); //Subtype
		// Subtype is required, but any value passes here; D3DLinearMeasurementElement also checks
		// the value itself.
		if (EntrySubtype==null) validation.ReportMissingRequiredEntry();

		// TRL
		validation.Start(am.bkj(1512998362)); //TRL
		// TRL is optional; reading it is the only check.
		string trl=EntryTRL;

	}catch (Exception ex){
		validation.ReportException(this, ex);
	}finally{
		ValidationContext=null;
		validation.Finish(this);
	}
}

public string EntryType{
	get{
		return GetName(am.bkj(1512978064) /* Type */);
	}
	set{
		SetName(am.bkj(1512978064) /* Type */, value);
	}
}

public string EntrySubtype{
	get{
		return GetName(am.bkj(1512964490) /* Subtype */);
	}
	set{
		SetName(am.bkj(1512964490) /* Subtype */, value);
	}
}

public string EntryTRL{
	get{
		return GetString(am.bkj(1512998362) /* TRL */);
	}
	set{
		SetString(am.bkj(1512998362) /* TRL */, value);
	}
}

/// <summary>
/// This class caches no wrappers, so it only forwards to the base.
/// </summary>
public override void ClearCache(){
	base.ClearCache();
}

} // end D3DMeasurementElement
} // end WebAlvetor.ABCpdf13.Elements
