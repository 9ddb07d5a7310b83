/*
 * Wraps a PDF dictionary atom as a structure element. Its typed properties read and write the
 * dictionary's entries through the base Element helpers, and the object-valued entries are cached
 * in the protected fields. ClearCache empties those caches so that the next read rebuilds them
 * from the dictionary. Validate walks the entries in a fixed order, announcing each with
 * validation.Start, reporting missing or bad values and recursing into child elements.
 * GetRequiredEntries and GetEntryVersion supply validation with the required keys and the PDF
 * version each key needs.
 */
using System;
using System.Collections.Generic;


using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;


namespace WebAlvetor.ABCpdf12.Elements {
public class StructureElementElement: Element {

	#region implementation helpers
	/// <summary>
	/// Each mEntry field is a lazily filled cache for one entry. Null means the entry has not been
	/// read yet, was cleared by ClearCache, or is absent, in which case the next read looks it up
	/// again.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected Element mEntryP;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected PageObjectElement mEntryPg;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ArrayElement<Element> mEntryK;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ArrayElement<Element> mEntryA;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected Element mEntryC;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ArrayElement<StructureElementElement> mEntryRef;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ArrayElement<FileSpecificationElement> mEntryAF;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected NamespaceElement mEntryNS;
	#endregion implementation helpers


	/// <summary>
	/// New instances default to indirect, and every other constructor chains here before it calls
	/// Assign or Create.
	/// </summary>
	public StructureElementElement(): base() {
		Indirect = true;
	}

	/// <summary>
	/// Throws when base assignment fails or when the atom is not a dictionary, because the Assign
	/// override below rejects both cases.
	/// </summary>
	public StructureElementElement(Atom atom, IndirectObject host): this() {
		if (!Assign(atom, host))
			throw new ArgumentException("atom");
	}

	public StructureElementElement(IndirectObject obj): this() {
		if (!Assign(obj))
			throw new ArgumentException("obj");
	}

	/// <summary>
	/// Only the Indirect and Direct options change the flag, so Default keeps the indirect setting
	/// made by this(). The element is created in relation's Host, which means relation must not be
	/// null.
	/// </summary>
	public StructureElementElement(Element relation, CreationOptions options = CreationOptions.Default): this() {
		if (options == CreationOptions.Indirect)
			Indirect = true;
		if (options == CreationOptions.Direct)
			Indirect = false;
		Create(relation.Host);
	}

	/// <summary>
	/// Accepts the atom only when base assignment succeeds and the resulting Atom is a DictAtom, so
	/// the typed properties can always index it as a dictionary.
	/// </summary>
	public override bool Assign(Atom atom, IndirectObject host) {
		return base.Assign (atom, host) && (Atom is DictAtom);
	}
	public override object Clone() {
		// Copies through Element.Clone and passes the current Indirect flag, so a clone keeps this
		// element's direct or indirect form.
		return Element.Clone (this, Indirect);
	}
		

	#region PDFObject


	/// <summary>
	/// The base class's required keys are added first and S and P are appended after them.
	/// Duplicates are not removed.
	/// </summary>
	internal override void GetRequiredEntries(List<string> entries) {
		base.GetRequiredEntries (entries);
		entries.AddRange (new string[] { "S", "P" });
	}

	/// <summary>
	/// The base class's answer takes priority, and the table below applies only when the base
	/// returns Unknown. Keys not listed stay Unknown. For example, "Lang" maps to PDF14 and "NS"
	/// maps to PDF20.
	/// </summary>
	public override PDFVersion GetEntryVersion(string entry) {
		PDFVersion ver = base.GetEntryVersion(entry);
		if (ver == PDFVersion.Unknown) {
			if (entry == "Type") ver = PDFVersion.PDF10;
			else if (entry == "S") ver = PDFVersion.PDF10;
			else if (entry == "P") ver = PDFVersion.PDF10;
			else if (entry == "ID") ver = PDFVersion.PDF10;
			else if (entry == "Pg") ver = PDFVersion.PDF10;
			else if (entry == "K") ver = PDFVersion.PDF10;
			else if (entry == "A") ver = PDFVersion.PDF10;
			else if (entry == "C") ver = PDFVersion.PDF10;
			else if (entry == "R") ver = PDFVersion.PDF10;
			else if (entry == "T") ver = PDFVersion.PDF10;
			else if (entry == "Lang") ver = PDFVersion.PDF14;
			else if (entry == "Alt") ver = PDFVersion.PDF10;
			else if (entry == "E") ver = PDFVersion.PDF15;
			else if (entry == "ActualText") ver = PDFVersion.PDF14;
			else if (entry == "Ref") ver = PDFVersion.PDF20;
			else if (entry == "AF") ver = PDFVersion.PDF20;
			else if (entry == "NS") ver = PDFVersion.PDF20;
			else if (entry == "PhoneticAlphabet") ver = PDFVersion.PDF20;
			else if (entry == "Phoneme") ver = PDFVersion.PDF20;
		}
		return ver;
	}

	public override void Validate(Validation validation) {
		// An exception thrown anywhere in the walk is reported through ReportException against
		// this element instead of propagating. The finally block then clears ValidationContext and
		// calls Finish, and it does so even on the early return below.
		try {
			if (!validation.Start (this))
				return;
			base.Validate (validation);

			// Setting ValidationContext lets the ReportNotIndirectObject calls and the child
			// arrays report into this run. It is reset to null when validation ends.
			ValidationContext = validation;

			validation.Start ("Type");
			string Type = EntryType;
			{
				// Type may be absent. Only a present value other than StructElem is reported.
				if ((Type != "StructElem" && Type != null))
					validation.ReportIncorrectEntryValue(Type);
			}

			validation.Start ("S");
			string S = EntryS;
			// S and P are the entries here reported when absent, matching the required list of S
			// and P.
			if (S == null) {
				validation.ReportMissingRequiredEntry();
			}

			validation.Start ("P");
			Element P = EntryP;
			if (P == null) {
				validation.ReportMissingRequiredEntry();
			}
			if (P != null && P != null) {
				// P is expected to be referenced indirectly. When Ref is null the parent is
				// embedded directly, which gets reported, and the parent is still validated after
				// that.
				if (P.Ref == null &&  ValidationContext != null)
					ValidationContext.ReportNotIndirectObject();
				P.Validate(validation);
			}

			// ID and the other plain string entries further down are only read after their Start
			// call, and no value checks are applied to them.
			validation.Start ("ID");
			string ID = EntryID;

			validation.Start ("Pg");
			PageObjectElement Pg = EntryPg;
			if (Pg != null) {
				// Pg is held to the same rule as P: an embedded page dictionary is reported, then
				// validated anyway.
				if (Pg.Ref == null &&  ValidationContext != null)
					ValidationContext.ReportNotIndirectObject();
				Pg.Validate(validation);
			}

			validation.Start ("K");
			ArrayElement<Element> K = EntryK;
			if (K != null) {
				int K_count = K.Count;
				try {
					// The array borrows this element's context only for the duration of the loop,
					// and the finally block clears it even if a kid throws. Null items are
					// skipped.
					mEntryK.ValidationContext = ValidationContext;
					for (int ip = 0; ip < K_count; ip++) {
						Element e = K[ip];
						if (e != null)
							e.Validate(validation);
					}
				} finally{mEntryK.ValidationContext = null;}
			}

			validation.Start ("A");
			ArrayElement<Element> A = EntryA;
			if (A != null) {
				int A_count = A.Count;
				try {
					mEntryA.ValidationContext = ValidationContext;
					for (int ip = 0; ip < A_count; ip++) {
						Element e = A[ip];
						if (e != null)
							e.Validate(validation);
					}
				} finally{mEntryA.ValidationContext = null;}
			}

			validation.Start ("C");
			Element C = EntryC;
			if (C != null && C.Atom is NameAtom) {
				string reg = ((NameAtom)(C.Atom)).Text;
			}
			// C is validated item by item only when it was wrapped as a generic ArrayElement. A
			// single name value is not recursed into.
			if (C != null && C.GetType().IsGenericType && C.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>)) {
				IList<Element> _listC = (IList<Element>)C;
				if (_listC != null) {
					int _listC_count = _listC.Count;
					for (int ip = 0; ip < _listC_count; ip++) {
						Element e = _listC[ip];
						if (e != null)
							e.Validate(validation);
					}
				}
			}

			validation.Start ("R");
			int? R = EntryR;
			// R is reported only when it is present and negative. For example, -1 is reported
			// while 0 and an absent R pass, because comparisons with null are false.
			if ((R < 0 && R != null))
				validation.ReportIncorrectEntryValue(R.ToString());

			validation.Start ("T");
			string T = EntryT;

			validation.Start ("Lang");
			string Lang = EntryLang;

			validation.Start ("Alt");
			string Alt = EntryAlt;

			validation.Start ("E");
			string E = EntryE;

			validation.Start ("ActualText");
			string ActualText = EntryActualText;

			validation.Start ("Ref");
			ArrayElement<StructureElementElement> Ref = EntryRef;
			if (Ref != null) {
				int Ref_count = Ref.Count;
				try {
					// Ref items are validated the same way as K and A, with the context lent to
					// the array and reset in finally.
					mEntryRef.ValidationContext = ValidationContext;
					for (int ip = 0; ip < Ref_count; ip++) {
						StructureElementElement e = Ref[ip];
						if (e != null)
							e.Validate(validation);
					}
				} finally{mEntryRef.ValidationContext = null;}
			}

			validation.Start ("AF");
			ArrayElement<FileSpecificationElement> AF = EntryAF;
			if (AF != null) {
				int AF_count = AF.Count;
				try {
					mEntryAF.ValidationContext = ValidationContext;
					for (int ip = 0; ip < AF_count; ip++) {
						FileSpecificationElement e = AF[ip];
						if (e != null)
							e.Validate(validation);
					}
				} finally{mEntryAF.ValidationContext = null;}
			}

			validation.Start ("NS");
			NamespaceElement NS = EntryNS;
			if (NS != null) {
				// NS, like P and Pg, is reported when it is not an indirect object and is then
				// validated.
				if (NS.Ref == null &&  ValidationContext != null)
					ValidationContext.ReportNotIndirectObject();
				NS.Validate(validation);
			}

			validation.Start ("PhoneticAlphabet");
			string PhoneticAlphabet = EntryPhoneticAlphabet;

			validation.Start ("Phoneme");
			string Phoneme = EntryPhoneme;

		}

		catch(Exception ex) {validation.ReportException(this, ex);} finally{ValidationContext = null;validation.Finish(this);}
	}
	#endregion PDFObject

	#region element constants

	public string EntryType {
		get {return GetName ("Type");}
		set {SetName ("Type", value);}
	}
	public string EntryS {
		get {return GetName ("S");}
		set {SetName ("S", value);}
	}

	public Element EntryP {
		get {
			// P is resolved through Host to choose its wrapper type. A dictionary whose Type is
			// the name StructTreeRoot is wrapped as StructureTreeRootElement, and anything else is
			// wrapped as StructureElementElement. If P is missing, the cache stays null and the
			// lookup repeats on the next read.
			if (mEntryP == null) {
				Atom a = DictAtom["P"];
				Atom r = Host.Resolve(a);
				if (r != null) {
					if ((r is DictAtom) && ((DictAtom)(r)["Type"] is NameAtom) && (((NameAtom)(((DictAtom)(r)["Type"]))).Text == "StructTreeRoot")) {
						mEntryP = GetElement<StructureTreeRootElement>("P", true);
					}
					else {
						mEntryP = GetElement<StructureElementElement>("P", true);
					}
				}
			}
			return mEntryP;
		}
		set {
			// The setter chooses the typed SetElement call from the runtime type of the value.
			// Other element types go through AutodetectFactory, and null is passed to SetElement
			// with a false flag and no factory.
			if (value is StructureElementElement) mEntryP = SetElement<StructureElementElement>("P", true, null, value as StructureElementElement);
			else if (value is StructureTreeRootElement) mEntryP = SetElement<StructureTreeRootElement>("P", true, null, value as StructureTreeRootElement);
			else if (value != null) mEntryP = SetElement<Element>("P", true, ElementFactories.AutodetectFactory, value);
			else mEntryP = SetElement<Element>("P", false, null, null);
		}
	}
	public string EntryID {
		get {return GetString ("ID");}
		set {SetString ("ID", value);}
	}

	public PageObjectElement EntryPg {
		get {
			if (mEntryPg == null) {
				// Pg is read once and cached until ClearCache or the setter replaces it.
				mEntryPg = GetElement<PageObjectElement>("Pg", true);
			}
			return mEntryPg;
		}
		set {
			mEntryPg = SetElement<PageObjectElement>("Pg", true, null, value);
		}
	}
	public ArrayElement<Element> EntryK {
		get {
			if (mEntryK == null) {
				// Each item in K is wrapped by StructureElementKidFactory, whereas A uses
				// AttributesElementFactory. Both arrays are cached after the first read.
				mEntryK = GetArrayElement<Element>("K", false, true, false, ElementFactories.StructureElementKidFactory);
			}
			return mEntryK;
		}
		set {
			mEntryK = SetArrayElement<Element>("K", false, true, false, ElementFactories.StructureElementKidFactory, value);
		}
	}
	public ArrayElement<Element> EntryA {
		get {
			if (mEntryA == null) {
				mEntryA = GetArrayElement<Element>("A", false, true, false, ElementFactories.AttributesElementFactory);
			}
			return mEntryA;
		}
		set {
			mEntryA = SetArrayElement<Element>("A", false, true, false, ElementFactories.AttributesElementFactory, value);
		}
	}
	public Element EntryC {
		get {
			if (mEntryC == null) {
				// The raw entry is resolved to decide its shape. A name produces a plain Element
				// over the unresolved atom, and an array produces an ArrayElement. Any other kind
				// leaves the cache null.
				Atom a = DictAtom["C"];
				Atom r = Host.Resolve(a);
				if (r != null) {
					if (r is NameAtom) {
						mEntryC = new Element(a, Host);
					}
					else if (r is ArrayAtom) {
						mEntryC = GetArrayElement<Element>("C", false, false, false, ElementFactories.AutodetectFactory);
					}
				}
			}
			return mEntryC;
		}
		set {
			// A value whose atom is a name is stored through SetElement. Any other non-null value
			// is stored through SetArrayElement.
			if (value != null && value.Atom is NameAtom) {
				mEntryC = SetElement<Element>("C", false, ElementFactories.AutodetectFactory, value);
			}
			else if (value != null) {
				mEntryC = SetArrayElement<Element>("C", false, false, false, ElementFactories.AutodetectFactory, value as ArrayElement<Element>);
			}
			else mEntryC = SetElement<Element>("C", false, null, null);
		}
	}
	public int? EntryR {
		get {
			// Returns null when R is absent, and Validate relies on this to skip the range check.
			return GetNum ("R");
		}
		set {
			SetNum ("R", value);
		}
	}
	public string EntryT {
		get {return GetString ("T");}
		set {SetString ("T", value);}
	}
	public string EntryLang {
		get {return GetString ("Lang");}
		set {SetString ("Lang", value);}
	}
	public string EntryAlt {
		get {return GetString ("Alt");}
		set {SetString ("Alt", value);}
	}
	public string EntryE {
		get {return GetString ("E");}
		set {SetString ("E", value);}
	}
	public string EntryActualText {
		get {return GetString ("ActualText");}
		set {SetString ("ActualText", value);}
	}

	public ArrayElement<StructureElementElement> EntryRef {
		get {
			if (mEntryRef == null) {
				// Unlike K, A and AF, Ref is read without a factory.
				mEntryRef = GetArrayElement<StructureElementElement>("Ref", true, false, false, null);
			}
			return mEntryRef;
		}
		set {
			mEntryRef = SetArrayElement<StructureElementElement>("Ref", true, false, false, null, value);
		}
	}
	public ArrayElement<FileSpecificationElement> EntryAF {
		get {
			if (mEntryAF == null) {
				mEntryAF = GetArrayElement<FileSpecificationElement>("AF", false, false, false, ElementFactories.FileSpecificationFactory);
			}
			return mEntryAF;
		}
		set {
			mEntryAF = SetArrayElement<FileSpecificationElement>("AF", false, false, false, ElementFactories.FileSpecificationFactory, value);
		}
	}

	public NamespaceElement EntryNS {
		get {
			if (mEntryNS == null) {
				mEntryNS = GetElement<NamespaceElement>("NS", true);
			}
			return mEntryNS;
		}
		set {
			mEntryNS = SetElement<NamespaceElement>("NS", true, null, value);
		}
	}
	public string EntryPhoneticAlphabet {
		get {return GetName ("PhoneticAlphabet");}
		set {SetName ("PhoneticAlphabet", value);}
	}
	public string EntryPhoneme {
		get {return GetString ("Phoneme");}
		set {SetString ("Phoneme", value);}
	}

	#endregion element constants
	#region memberwise clone

	/// <summary>
	/// Invalidate any element caching due to changes to element
	/// </summary>
	public override void ClearCache() {
		// The base cache is cleared first, then each cached entry is nulled so the next property
		// read rebuilds it from the dictionary. The string, name and number properties read the
		// dictionary directly, so they need no clearing.
		base.ClearCache ();
		mEntryP = null;
		mEntryPg = null;
		mEntryK = null;
		mEntryA = null;
		mEntryC = null;
		mEntryRef = null;
		mEntryAF = null;
		mEntryNS = null;
	}
	#endregion memberwise clone
}}
