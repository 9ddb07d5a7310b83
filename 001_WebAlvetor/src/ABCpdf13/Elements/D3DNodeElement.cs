/*
 * Wraps a PDF dictionary atom for a 3D node and exposes its entries as typed properties; Assign
 * accepts only dictionary atoms, and N and Instance are listed as required. Instance, Data, RM and
 * M are wrapped on first read and cached in the protected fields until a setter replaces them or
 * ClearCache drops them, while Type, N, O and V are read from the dictionary each time. Data can
 * hold a string or a stream, so its getter and setter pick the wrapper from the stored atom or the
 * supplied element. Validate checks each entry in turn and recurses into the Instance, Data and RM
 * elements.
 */
namespace WebAlvetor.ABCpdf13.Elements{

using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Atoms;

using am=WebAlvetor.ABCpdf13.Internal.LocalizedMessage;

public class D3DNodeElement : WebAlvetor.ABCpdf13.Elements.Element{

[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
protected WebAlvetor.ABCpdf13.Elements.RichMediaInstanceElement mEntryInstance;
[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
protected WebAlvetor.ABCpdf13.Elements.Element mEntryData;
[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
protected WebAlvetor.ABCpdf13.Elements.RenderModeElement mEntryRM;
[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
protected WebAlvetor.ABCpdf13.Elements.AtomicArrayElement<double> mEntryM;

public D3DNodeElement() : base(){}

/// <summary>
/// Throws ArgumentException when Assign rejects the atom, which includes any atom that is not a
/// dictionary.
/// </summary>
public D3DNodeElement(Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host) : this(){
	if (!Assign(atom, host)) throw new System.ArgumentException(am.bkj(1512992882));
}

public D3DNodeElement(WebAlvetor.ABCpdf13.Objects.IndirectObject obj) : this(){
	if (!Assign(obj)) throw new System.ArgumentException(am.bkj(1512992830));
}

/// <summary>
/// Only relation.Host is used, as the host in which Create makes the new dictionary; Default leaves
/// Indirect unchanged.
/// </summary>
public D3DNodeElement(Element relation, CreationOptions options = CreationOptions.Default) : this(){
	if (options == CreationOptions.Indirect) Indirect = true;
	if (options == CreationOptions.Direct) Indirect = false;
	Create(relation.Host);
}

public override bool Assign(Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host){
	return base.Assign(atom, host) && Atom is DictAtom;
}

public override object Clone(){
	return Clone<WebAlvetor.ABCpdf13.Elements.D3DNodeElement>(this, Indirect);
}

internal override void GetRequiredEntries(List<string> entries)
{
	base.GetRequiredEntries(entries);
	entries.AddRange(new string[]{am.bkj(1512993842) /* N */,am.bkj(1512998352) /* Instance */});
}

public override WebAlvetor.ABCpdf13.PDFVersion GetEntryVersion(string entry){
	WebAlvetor.ABCpdf13.PDFVersion ret=base.GetEntryVersion(entry);
	if (ret!=WebAlvetor.ABCpdf13.PDFVersion.None) return ret;
	if (entry==am.bkj(1512978064) // "Type"
		|| entry==am.bkj(1512993842)) // "N"
		return WebAlvetor.ABCpdf13.PDFVersion.PDF10;

	// Example: for "Data" the base gives None, the first test misses and this one returns
	// PDF17Extension3.
	if (entry==am.bkj(1512998352) // "Instance"
		|| entry==am.bkj(1512998307) // "Data"
		|| entry==am.bkj(1512998334)) // "RM"
		return WebAlvetor.ABCpdf13.PDFVersion.PDF17Extension3;

	// These return PDF10 as well; any other entry keeps the base answer.
	if (entry==am.bkj(1512994265) // "O"
		|| entry==am.bkj(1512991402) // "V"
		|| entry==am.bkj(1512994750)) // "M"
		return WebAlvetor.ABCpdf13.PDFVersion.PDF10;

	return ret;
}

public override void Validate(WebAlvetor.ABCpdf13.Elements.Validation validation){
	try{
		if (!validation.Start(this)) return;

		// validate required
		base.Validate(validation);
		ValidationContext=validation;

		// type
		validation.Start(am.bkj(1512978064)); //Type
		string type=EntryType;
		// An absent Type passes; a present value other than the expected name is reported.
		if (type!=am.bkj(1512998327)&&type!=null) validation.ReportIncorrectEntryValue(type);

		// n
		validation.Start(am.bkj(1512993842)); //N
		if (EntryN==null) validation.ReportMissingRequiredEntry();

		// instance
		validation.Start(am.bkj(1512998352)); //Instance
		RichMediaInstanceElement instance=EntryInstance;
		if (instance!=null) {
			// Instance must be an indirect object: a wrapper without a Ref is reported, and it is
			// validated recursively either way.
			if (instance.Ref==null && ValidationContext!=null) ValidationContext.ReportNotIndirectObject();
			instance.Validate(validation);
		}

		// data
		validation.Start(am.bkj(1512998307)); //Data
		Element data=EntryData;
		// For a string the text is only read, with no rule on its content; every Data value,
		// string or stream, is then validated as an element.
		if (data!=null && data.Atom is StringAtom){
			string str=((StringAtom)data.Atom).Text;
		}
		if (data!=null){
			data.Validate(validation);
		}

		// RM
		validation.Start(am.bkj(1512998334)); //RM
		RenderModeElement rm=EntryRM;
		if (rm!=null) rm.Validate(validation);

		// O
		validation.Start(am.bkj(1512994265)); //O
		double? o=EntryO;
		// Comparisons on double? are false when O is absent, so a missing O is never reported; a
		// present 1.5 fails the second test and is reported as "1.5".
		if (o<0) validation.ReportIncorrectEntryValue(o.ToString());
		if (o>1) validation.ReportIncorrectEntryValue(o.ToString());

		// V
		validation.Start(am.bkj(1512991402)); //V
		bool? v=EntryV;

		// M
		validation.Start(am.bkj(1512994750)); //M
		System.Collections.Generic.IList<double> m=EntryM;
		if (m!=null){
			int n;
			int c_count=m.Count;
			// M, when present, must hold exactly 12 numbers; an array of 9 reports 12 expected and
			// 9 found, and its elements are still read under the array's context.
			if (c_count!=12) validation.ReportIncorrectNumberOfEntries(12,c_count);
			try{
				mEntryM.ValidationContext=ValidationContext;
				for (n=0; n<c_count; ++n) {double p=m[n];}
			}finally{mEntryM.ValidationContext=null;}
		}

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

public string EntryN{
	get{
		return GetString(am.bkj(1512993842) /* N */);
	}
	set{
		SetString(am.bkj(1512993842) /* N */, value);
	}
}

public WebAlvetor.ABCpdf13.Elements.RichMediaInstanceElement EntryInstance{
	get{
		if (mEntryInstance==null) mEntryInstance=GetElement<WebAlvetor.ABCpdf13.Elements.RichMediaInstanceElement>(am.bkj(1512998352) /* Instance */, true, null);
		return mEntryInstance;
	}
	set{
		mEntryInstance=SetElement<WebAlvetor.ABCpdf13.Elements.RichMediaInstanceElement>(am.bkj(1512998352) /* Instance */, true, null, value);
	}
}

public WebAlvetor.ABCpdf13.Elements.Element EntryData{
	get{
		if (mEntryData==null){
			// The raw entry is resolved through Host and the resolved atom decides the kind: a
			// string is wrapped as a plain Element from the atom as stored in the dictionary, and
			// any other value is fetched as a StreamElement; if nothing resolves, nothing is
			// cached.
			Atom dataAtom=DictAtom[am.bkj(1512998307) /* Data */];
			Atom atom=Host.Resolve(dataAtom);

			if (atom!=null){
				if (atom is StringAtom) mEntryData=new Element(dataAtom, Host);
				else mEntryData=GetElement<WebAlvetor.ABCpdf13.Elements.StreamElement>(am.bkj(1512998307) /* Data */, true, null);
			}
		}
		return mEntryData;
	}
	set{
		// Tested in order: a string-valued element is stored with the flag false, a StreamElement
		// with true and no factory, any other element with true and the autodetect factory, and
		// null goes to SetElement with the flag false; each result becomes the cache.
		if (value!=null && value.Atom is StringAtom) mEntryData=SetElement<Element>(am.bkj(1512998307) /* Data */, false, WebAlvetor.ABCpdf13.Elements.ElementFactories.AutodetectFactory, value);
		else if (value is StreamElement) mEntryData=SetElement<WebAlvetor.ABCpdf13.Elements.StreamElement>(am.bkj(1512998307) /* Data */, true, null, value as StreamElement);
		else if (value!=null) mEntryData=SetElement<Element>(am.bkj(1512998307) /* Data */, true, WebAlvetor.ABCpdf13.Elements.ElementFactories.AutodetectFactory, value);
		else mEntryData=SetElement<WebAlvetor.ABCpdf13.Elements.Element>(am.bkj(1512998307) /* Data */, false, null, null);
	}
}

public WebAlvetor.ABCpdf13.Elements.RenderModeElement EntryRM{
	get{
		if (mEntryRM==null) mEntryRM=GetElement<WebAlvetor.ABCpdf13.Elements.RenderModeElement>(am.bkj(1512998334) /* RM */, false, null);
		return mEntryRM;
	}
	set{
		mEntryRM=SetElement<WebAlvetor.ABCpdf13.Elements.RenderModeElement>(am.bkj(1512998334) /* RM */, false, null, value);
	}
}

public double? EntryO{
	get{
		return GetReal(am.bkj(1512994265) /* O */);
	}
	set{
		SetReal(am.bkj(1512994265) /* O */, value);
	}
}

public bool? EntryV{
	get{
		return GetBool(am.bkj(1512991402) /* V */);
	}
	set{
		SetBool(am.bkj(1512991402) /* V */, value);
	}
}

public System.Collections.Generic.IList<double> EntryM{
	get{
		if (mEntryM==null) mEntryM=GetAtomicArrayElement<double>(am.bkj(1512994750) /* M */, false, AtomicTypes.Numbers);
		return mEntryM;
	}
	set{
		mEntryM=SetAtomicArrayElement<double>(am.bkj(1512994750) /* M */, AtomicTypes.Numbers, mEntryM, value);
	}
}

/// <summary>
/// Drops the four cached wrappers after the base clears its own, so the next getter rebuilds them
/// from the dictionary; Type, N, O and V are never cached.
/// </summary>
public override void ClearCache(){
	base.ClearCache();
	mEntryInstance=null;
	mEntryData=null;
	mEntryRM=null;
	mEntryM=null;
}

} // end D3DNodeElement
} // end WebAlvetor.ABCpdf13.Elements
