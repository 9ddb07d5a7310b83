/*
 * Wraps a PDF dictionary atom that describes a linear 3D measurement and exposes its entries as
 * typed properties, building on D3DMeasurementElement, whose Assign accepts only dictionary atoms.
 * Array entries and the S sub-dictionary are wrapped on first read and cached in the protected
 * fields until a setter replaces them or ClearCache drops them. String, number and name entries
 * are read straight from the dictionary each time. Validate walks the entries in a fixed order,
 * calling validation.Start with each entry's name before checking it, and lends the cached array
 * wrappers the current ValidationContext only while their elements are read.
 */
namespace WebAlvetor.ABCpdf13.Elements{

using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Atoms;

using am=WebAlvetor.ABCpdf13.Internal.LocalizedMessage;

public class D3DLinearMeasurementElement : WebAlvetor.ABCpdf13.Elements.D3DMeasurementElement{

/// <summary>
/// Cached wrapper for the AP number array, filled by the EntryAP getter or setter and reset by
/// ClearCache; the other protected fields below follow the same rule for their own entries.
/// </summary>
[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
protected WebAlvetor.ABCpdf13.Elements.AtomicArrayElement<double> mEntryAP;
[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
protected WebAlvetor.ABCpdf13.Elements.AtomicArrayElement<double> mEntryA1;
[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
protected WebAlvetor.ABCpdf13.Elements.AtomicArrayElement<double> mEntryA2;
[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
protected WebAlvetor.ABCpdf13.Elements.AtomicArrayElement<double> mEntryTP;
[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
protected WebAlvetor.ABCpdf13.Elements.AtomicArrayElement<double> mEntryTY;
[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
protected WebAlvetor.ABCpdf13.Elements.AtomicArrayElement<double> mEntryC;
[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
protected WebAlvetor.ABCpdf13.Elements.ProjectionAnnotationElement mEntryS;

public D3DLinearMeasurementElement() : base(){}

/// <summary>
/// Throws ArgumentException when Assign rejects the atom; this class does not override Assign, so
/// the inherited check that the atom is a dictionary applies.
/// </summary>
public D3DLinearMeasurementElement(Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host) : this(){
	if (!Assign(atom, host)) throw new System.ArgumentException(am.bkj(1512992882));
}

public D3DLinearMeasurementElement(WebAlvetor.ABCpdf13.Objects.IndirectObject obj) : this(){
	if (!Assign(obj)) throw new System.ArgumentException(am.bkj(1512992830));
}

/// <summary>
/// Only relation.Host is used, as the host in which Create makes the new dictionary; Indirect and
/// Direct set the flag before Create runs, and Default leaves it as the base constructor set it.
/// </summary>
public D3DLinearMeasurementElement(Element relation, CreationOptions options = CreationOptions.Default) : this(){
	if (options == CreationOptions.Indirect) Indirect = true;
	if (options == CreationOptions.Direct) Indirect = false;
	Create(relation.Host);
}

/// <summary>
/// Passes the current Indirect setting, so the copy is made direct or indirect like this element.
/// </summary>
public override object Clone(){
	return Clone<WebAlvetor.ABCpdf13.Elements.D3DLinearMeasurementElement>(this, Indirect);
}

internal override void GetRequiredEntries(List<string> entries)
{
	base.GetRequiredEntries(entries);
	entries.AddRange(new string[]{am.bkj(1512964490) /* Subtype */,am.bkj(1512976453) /* AP */,am.bkj(1512998862) /* A1 */,am.bkj(1512998876) /* A2 */,am.bkj(1512993837) /* TP */,am.bkj(1512998843) /* TY */,am.bkj(1512991402) /* V */,am.bkj(1512994349) /* U */});
}

public override WebAlvetor.ABCpdf13.PDFVersion GetEntryVersion(string entry){
	WebAlvetor.ABCpdf13.PDFVersion ret=base.GetEntryVersion(entry);
	// A version the base class already reports wins; only entries the base reports as Unknown are
	// checked against this class's list.
	if (ret!=WebAlvetor.ABCpdf13.PDFVersion.Unknown) return ret;
	// Each entry that has a property in this class, together with Type and Subtype, maps to
	// PDF17Extension3.
	if (entry==am.bkj(1512978064) // "Type"
		|| entry==am.bkj(1512964490) // "Subtype"
		|| entry==am.bkj(1512976453) // "AP"
		|| entry==am.bkj(1512998862) // "A1"
		|| entry==am.bkj(1512998832) // "N1"
		|| entry==am.bkj(1512998876) // "A2"
		|| entry==am.bkj(1512998793) // "N2"
		|| entry==am.bkj(1512993837) // "TP"
		|| entry==am.bkj(1512998843) // "TY"
		|| entry==am.bkj(1512998790) // "TS"
		|| entry==am.bkj(1512994742) // "C"
		|| entry==am.bkj(1512991402) // "V"
		|| entry==am.bkj(1512994349) // "U"
		|| entry==am.bkj(1512964928) // "P"
		|| entry==am.bkj(1512998815) // "UT"
		|| entry==am.bkj(1512988249)) // "S"
		return WebAlvetor.ABCpdf13.PDFVersion.PDF17Extension3;
	// Any entry not listed here is reported as Unknown.
	return WebAlvetor.ABCpdf13.PDFVersion.Unknown;
}

public override void Validate(WebAlvetor.ABCpdf13.Elements.Validation validation){
	// Any exception thrown while checking goes to ReportException instead of escaping, and the
	// finally block clears ValidationContext and calls Finish on every path.
	try{
		// When Start returns false every check is skipped, yet the finally block still calls
		// Finish for this element.
		if (!validation.Start(this)) return;

		// validate required
		base.Validate(validation);
		// Set only after base.Validate returns, because the base Validate's finally block resets
		// ValidationContext to null.
		ValidationContext=validation;

		// type
		validation.Start(am.bkj(1512978064)); //Type
		string type=EntryType;
		// An absent Type passes; only a present value that differs from the expected name is
		// reported.
		if (type!=am.bkj(1512998765)&&type!=null) validation.ReportIncorrectEntryValue(type);

		// subtype
		validation.Start(am.bkj(1512964490)); //Subtype
		string subtype=EntrySubtype;
		// Subtype is required: a missing value is reported as missing and a present one other than
		// the expected name as incorrect, so at most one of the two checks fires.
		if (subtype==null) validation.ReportMissingRequiredEntry();
		if (subtype!=am.bkj(1512998348)&&subtype!=null) validation.ReportIncorrectEntryValue(subtype);

		// AP
		validation.Start(am.bkj(1512976453)); //AP
		System.Collections.Generic.IList<double> ap=EntryAP;
		// AP, A1, A2, TP and TY are required, but their lengths are not checked, so an empty array
		// passes.
		if (ap==null) validation.ReportMissingRequiredEntry();
		else{
			int ap_count=ap.Count;
			try{
				mEntryAP.ValidationContext=ValidationContext;
				// ap is the cached mEntryAP, so the field is non-null here; each element is only
				// read while the wrapper carries this validation's context, and the finally
				// detaches it even if a read throws, leaving the exception to the outer catch.
				for (int n=0; n<ap_count; ++n) {double x0=ap[n];}
			}finally{mEntryAP.ValidationContext=null;}
		}

		// A1
		validation.Start(am.bkj(1512998862)); //A1
		System.Collections.Generic.IList<double> a1=EntryA1;
		if (a1==null) validation.ReportMissingRequiredEntry();
		else{
			int a1_count=a1.Count;
			try{
				mEntryA1.ValidationContext=ValidationContext;
				for (int n=0; n<a1_count; ++n) {double x0=a1[n];}
			}finally{mEntryA1.ValidationContext=null;}
		}

		// N1
		validation.Start(am.bkj(1512998832)); //N1
		// N1, N2, TS, P and UT are optional and have no value rule; reading them is their whole
		// check.
		string n1=EntryN1;

		// A2
		validation.Start(am.bkj(1512998876)); //A2
		System.Collections.Generic.IList<double> a2=EntryA2;
		if (a2==null) validation.ReportMissingRequiredEntry();
		else{
			int a2_count=a2.Count;
			try{
				mEntryA2.ValidationContext=ValidationContext;
				for (int n=0; n<a2_count; ++n) {double x0=a2[n];}
			}finally{mEntryA2.ValidationContext=null;}
		}

		// N2
		validation.Start(am.bkj(1512998793)); //N2
		string n2=EntryN2;

		// TP
		validation.Start(am.bkj(1512993837)); //TP
		System.Collections.Generic.IList<double> tp=EntryTP;
		if (tp==null) validation.ReportMissingRequiredEntry();
		else{
			int tp_count=tp.Count;
			try{
				mEntryTP.ValidationContext=ValidationContext;
				for (int n=0; n<tp_count; ++n) {double x0=tp[n];}
			}finally{mEntryTP.ValidationContext=null;}
		}

		// TY
		validation.Start(am.bkj(1512998843)); //TY
		System.Collections.Generic.IList<double> ty=EntryTY;
		if (ty==null) validation.ReportMissingRequiredEntry();
		else{
			int ty_count=ty.Count;
			try{
				mEntryTY.ValidationContext=ValidationContext;
				for (int n=0; n<ty_count; ++n) {double x0=ty[n];}
			}finally{mEntryTY.ValidationContext=null;}
		}

		// TS
		validation.Start(am.bkj(1512998790)); //TS
		double? ts=EntryTS;

		// C
		validation.Start(am.bkj(1512994742)); //C
		// C is optional; when present it must hold exactly three numbers, each from 0 to 1. For
		// [0.5, 1.2] the count check reports 3 expected and 2 found, and the loop still runs and
		// reports 1.2 as incorrect.
		if (EntryC!=null){
			int n;
			System.Collections.Generic.IList<double> c=EntryC;
			int c_count=c.Count;
			if (c_count!=3) validation.ReportIncorrectNumberOfEntries(3,c_count);
			try{
				mEntryC.ValidationContext=ValidationContext;
				for (n=0; n<c_count; ++n){
					double dbl=c[n];
					if (dbl<0) validation.ReportIncorrectEntryValue(dbl.ToString());
					if (dbl>1) validation.ReportIncorrectEntryValue(dbl.ToString());
				}
			}finally{mEntryC.ValidationContext=null;}
		}

		// V
		validation.Start(am.bkj(1512991402)); //V
		double? v=EntryV;
		// V and U are required; a null from either getter is reported as missing.
		if (v==null) validation.ReportMissingRequiredEntry();

		// U
		validation.Start(am.bkj(1512994349)); //U
		string u=EntryU;
		if (u==null) validation.ReportMissingRequiredEntry();

		// P
		validation.Start(am.bkj(1512964928)); //P
		int? p=EntryP;

		// UT
		validation.Start(am.bkj(1512998815)); //UT
		string ut=EntryUT;

		// S
		validation.Start(am.bkj(1512988249)); //S
		ProjectionAnnotationElement s=EntryS;
		if (s!=null){
			// S must be an indirect object: a wrapper without a Ref is reported, and it is
			// validated recursively with the same Validation either way; ValidationContext was set
			// earlier in this method, so the null test always passes here.
			if (s.Ref==null && ValidationContext!=null) ValidationContext.ReportNotIndirectObject();
			s.Validate(validation);
		}

	}catch (Exception ex){
		validation.ReportException(this, ex);
	}finally{
		ValidationContext=null;
		validation.Finish(this);
	}
}

public System.Collections.Generic.IList<double> EntryAP{
	get{
		// If GetAtomicArrayElement yields null, nothing is cached and the next read looks the
		// entry up again.
		if (mEntryAP==null) mEntryAP=GetAtomicArrayElement<double>(am.bkj(1512976453) /* AP */, false, AtomicTypes.Numbers);
		return mEntryAP;
	}
	set{
		// SetAtomicArrayElement receives the old cached wrapper with the new list, and its result
		// replaces the cache.
		mEntryAP=SetAtomicArrayElement<double>(am.bkj(1512976453) /* AP */, AtomicTypes.Numbers, mEntryAP, value);
	}
}

public System.Collections.Generic.IList<double> EntryA1{
	get{
		if (mEntryA1==null) mEntryA1=GetAtomicArrayElement<double>(am.bkj(1512998862) /* A1 */, false, AtomicTypes.Numbers);
		return mEntryA1;
	}
	set{
		mEntryA1=SetAtomicArrayElement<double>(am.bkj(1512998862) /* A1 */, AtomicTypes.Numbers, mEntryA1, value);
	}
}

/// <summary>
/// Not cached: each read and write goes straight to the dictionary, so ClearCache has nothing to
/// reset for this entry; N2, TS, V, U, P and UT work the same way.
/// </summary>
public string EntryN1{
	get{
		return GetString(am.bkj(1512998832) /* N1 */);
	}
	set{
		SetString(am.bkj(1512998832) /* N1 */, value);
	}
}

public System.Collections.Generic.IList<double> EntryA2{
	get{
		if (mEntryA2==null) mEntryA2=GetAtomicArrayElement<double>(am.bkj(1512998876) /* A2 */, false, AtomicTypes.Numbers);
		return mEntryA2;
	}
	set{
		mEntryA2=SetAtomicArrayElement<double>(am.bkj(1512998876) /* A2 */, AtomicTypes.Numbers, mEntryA2, value);
	}
}

public string EntryN2{
	get{
		return GetString(am.bkj(1512998793) /* N2 */);
	}
	set{
		SetString(am.bkj(1512998793) /* N2 */, value);
	}
}

public System.Collections.Generic.IList<double> EntryTP{
	get{
		if (mEntryTP==null) mEntryTP=GetAtomicArrayElement<double>(am.bkj(1512993837) /* TP */, false, AtomicTypes.Numbers);
		return mEntryTP;
	}
	set{
		mEntryTP=SetAtomicArrayElement<double>(am.bkj(1512993837) /* TP */, AtomicTypes.Numbers, mEntryTP, value);
	}
}

public System.Collections.Generic.IList<double> EntryTY{
	get{
		if (mEntryTY==null) mEntryTY=GetAtomicArrayElement<double>(am.bkj(1512998843) /* TY */, false, AtomicTypes.Numbers);
		return mEntryTY;
	}
	set{
		mEntryTY=SetAtomicArrayElement<double>(am.bkj(1512998843) /* TY */, AtomicTypes.Numbers, mEntryTY, value);
	}
}

public double? EntryTS{
	get{
		return GetReal(am.bkj(1512998790) /* TS */);
	}
	set{
		SetReal(am.bkj(1512998790) /* TS */, value);
	}
}

public System.Collections.Generic.IList<double> EntryC{
	get{
		if (mEntryC==null) mEntryC=GetAtomicArrayElement<double>(am.bkj(1512994742) /* C */, false, AtomicTypes.Numbers);
		return mEntryC;
	}
	set{
		mEntryC=SetAtomicArrayElement<double>(am.bkj(1512994742) /* C */, AtomicTypes.Numbers, mEntryC, value);
	}
}

public double? EntryV{
	get{
		return GetReal(am.bkj(1512991402) /* V */);
	}
	set{
		SetReal(am.bkj(1512991402) /* V */, value);
	}
}

public string EntryU{
	get{
		return GetString(am.bkj(1512994349) /* U */);
	}
	set{
		SetString(am.bkj(1512994349) /* U */, value);
	}
}

public int? EntryP{
	get{
		return GetNum(am.bkj(1512964928) /* P */);
	}
	set{
		SetNum(am.bkj(1512964928) /* P */, value);
	}
}

public string EntryUT{
	get{
		return GetString(am.bkj(1512998815) /* UT */);
	}
	set{
		SetString(am.bkj(1512998815) /* UT */, value);
	}
}

public WebAlvetor.ABCpdf13.Elements.ProjectionAnnotationElement EntryS{
	get{
		// Fetched through GetElement with the flag true, unlike the array entries; Validate
		// separately requires this value to be an indirect object.
		if (mEntryS==null) mEntryS=GetElement<WebAlvetor.ABCpdf13.Elements.ProjectionAnnotationElement>(am.bkj(1512988249) /* S */, true, null);
		return mEntryS;
	}
	set{
		mEntryS=SetElement<WebAlvetor.ABCpdf13.Elements.ProjectionAnnotationElement>(am.bkj(1512988249) /* S */, true, null, value);
	}
}

/// <summary>
/// Drops each cached wrapper after the base clears its own, so the next getter call rebuilds it
/// from the current dictionary.
/// </summary>
public override void ClearCache(){
	base.ClearCache();
	mEntryAP=null;
	mEntryA1=null;
	mEntryA2=null;
	mEntryTP=null;
	mEntryTY=null;
	mEntryC=null;
	mEntryS=null;
}

} // end D3DLinearMeasurementElement
} // end WebAlvetor.ABCpdf13.Elements
