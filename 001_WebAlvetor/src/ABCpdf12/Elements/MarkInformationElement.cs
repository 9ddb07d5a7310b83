using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text.RegularExpressions;
using Res = WebAlvetor.ABCpdf12.Resources.Internal;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
#region Class MarkInformationElement
///<summary>MarkInformationElement wraps a PDF mark information dictionary.</summary>
public class MarkInformationElement : Element
{
/// <summary> Constructs a null MarkInformationElement.</summary>
public MarkInformationElement() { }
/// <summary> Constructs a MarkInformationElement based on the specified atom and host.</summary>
/// <exception cref="ArgumentException"/>
public MarkInformationElement(Atom atom, IndirectObject host) : this()
	{ if (!Assign(atom, host)) throw new ArgumentException(Res.Invalid); }
/// <summary> Constructs a MarkInformationElement that wraps the specified indirect object.</summary>
/// <exception cref="ArgumentException"/>
public MarkInformationElement(IndirectObject obj) : this()
	{ if (!Assign(obj)) throw new ArgumentException(Res.Invalid); }
/// <summary>Constructs a MarkInformationElement that wraps a new object created in the host of the relation element, and adds it to the parent given by the relation element. The default creation mode is determined by the relation element.</summary>
public MarkInformationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
	{
	// Default leaves the Indirect setting chosen by the parameterless constructor unchanged; only
	// an explicit option overrides it.
	if (options == CreationOptions.Indirect) Indirect = true;
	if (options == CreationOptions.Direct) Indirect = false;
	Create(relation.Host);
	}
/// <summary>Assigns an atom and host to an existing MarkInformationElement wrapper object.</summary>
public override bool Assign(Atom atom, IndirectObject host) => base.Assign(atom, host) && Atom is DictAtom;

public override object Clone() => CloneImpl(this, Indirect);

public override PDFVersion GetEntryVersion(string entry)
	{
	// Base entries take precedence; an unknown name falls through and returns None.
	var iRet = base.GetEntryVersion(entry);
	if (iRet != PDFVersion.None) return iRet;
	if (entry == "Marked") return PDFVersion.PDF10;
	if (entry == "UserProperties") return PDFVersion.PDF16;
	// Suspects carries both its introducing version and a deprecation flag, combined as bit flags.
	if (entry == "Suspects") return PDFVersion.PDF16 | PDFVersion.PDF20Deprecated;
	return iRet;
	}

/// <summary>Checks the structure of the element.</summary>
public override void Validate(Validation validation) { try {
	// Start returns false when this element has already been visited or should be skipped, which
	// also prevents cycles through references.
	if (!validation.Start(this)) return;
	base.Validate(validation);
	// ValidationContext is set only for the duration of the checks and is cleared in finally, so
	// that property reads outside validation report nothing.
	ValidationContext = validation;
	// Optional. Whether the document is marked
	validation.Start("Marked"); var valMarked = this.EntryMarked;
	// Optional (PDF 1.6). Whether marked content sequences have user properties
	validation.Start("UserProperties"); var valUserProperties = this.EntryUserProperties;
	// Optional (PDF 1.6). Whether the document contains suspect tags
	validation.Start("Suspects"); var valSuspects = this.EntrySuspects;
	// Any exception, for example from a malformed entry, is recorded against this element instead
	// of aborting the whole validation.
	return; } catch (Exception e) { validation.ReportException(this, e); return; }
	finally { ValidationContext = null; validation.Finish(this); } }

/// <summary>Gets or sets the Marked attribute of the mark information.</summary>
public bool? EntryMarked
	{
	get => this.GetBool("Marked");
	set => this.SetBool("Marked", value);
	}

/// <summary>Gets or sets the UserProperties attribute of the mark information.</summary>
public bool? EntryUserProperties
	{
	get => this.GetBool("UserProperties");
	set => this.SetBool("UserProperties", value);
	}

/// <summary>Gets or sets the Suspects attribute of the mark information.</summary>
public bool? EntrySuspects
	{
	get => this.GetBool("Suspects");
	set => this.SetBool("Suspects", value);
	}

public override void ClearCache() {
	base.ClearCache();
	}
}
#endregion
#region Class MarkedContentReferenceElement
///<summary>MarkedContentReferenceElement wraps a PDF marked-content reference dictionary.</summary>
public class MarkedContentReferenceElement : Element
{
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected PageObjectElement mEntryPg;
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected FormXObjectElement mEntryStm;
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected Element mEntryStmOwn;

/// <summary> Constructs a null MarkedContentReferenceElement.</summary>
public MarkedContentReferenceElement() { }
/// <summary> Constructs a MarkedContentReferenceElement based on the specified atom and host.</summary>
/// <exception cref="ArgumentException"/>
public MarkedContentReferenceElement(Atom atom, IndirectObject host) : this()
	{ if (!Assign(atom, host)) throw new ArgumentException(Res.Invalid); }
/// <summary> Constructs a MarkedContentReferenceElement that wraps the specified indirect object.</summary>
/// <exception cref="ArgumentException"/>
public MarkedContentReferenceElement(IndirectObject obj) : this()
	{ if (!Assign(obj)) throw new ArgumentException(Res.Invalid); }
/// <summary>Constructs a MarkedContentReferenceElement that wraps a new object created in the host of the relation element, and adds it to the parent given by the relation element. The default creation mode is determined by the relation element.</summary>
public MarkedContentReferenceElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
	{
	if (options == CreationOptions.Indirect) Indirect = true;
	if (options == CreationOptions.Direct) Indirect = false;
	Create(relation.Host);
	}
/// <summary>Assigns an atom and host to an existing MarkedContentReferenceElement wrapper object.</summary>
public override bool Assign(Atom atom, IndirectObject host) => base.Assign(atom, host) && Atom is DictAtom;

public override object Clone() => CloneImpl(this, Indirect);

internal override void GetRequiredEntries(List<String> entries) { base.GetRequiredEntries(entries);
	// Type and MCID are required, and Validate reports each one when absent.
	entries.AddRange(new string[] { "Type", "MCID" });
	}

public override PDFVersion GetEntryVersion(string entry)
	{
	var iRet = base.GetEntryVersion(entry);
	if (iRet != PDFVersion.None) return iRet;
	if (entry == "Type") return PDFVersion.PDF10;
	if (entry == "Pg") return PDFVersion.PDF10;
	if (entry == "Stm") return PDFVersion.PDF10;
	if (entry == "StmOwn") return PDFVersion.PDF10;
	if (entry == "MCID") return PDFVersion.PDF10;
	return iRet;
	}

/// <summary>Checks the structure of the element.</summary>
public override void Validate(Validation validation) { try {
	if (!validation.Start(this)) return;
	base.Validate(validation);
	ValidationContext = validation;
	// Required. The type of the dictionary
	validation.Start("Type"); var valType = this.EntryType; if (valType == null) validation.ReportMissingRequiredEntry();
		// The dictionary type must be exactly MCR. A missing value has already been reported
		// once, so null is excluded here to avoid a second report.
		if (valType != "MCR" && valType != null)
			validation.ReportIncorrectEntryValue(valType);
	// Optional. The page on which the marked content is drawn
	validation.Start("Pg"); var valPg = this.EntryPg;
		if (valPg != null) {
			// The page must be indirect; a direct page dictionary is reported but its contents are
			// still checked.
			if (valPg.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
			valPg.Validate(validation);
			}
	// Optional. The content stream containing the marked content
	validation.Start("Stm"); var valStm = this.EntryStm;
		if (valStm != null) {
			// The content stream is a stream, so it has to be indirect; the same
			// report-then-validate pattern applies.
			if (valStm.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
			valStm.Validate(validation);
			}
	// Optional. The object owning the content stream
	validation.Start("StmOwn"); var valStmOwn = this.EntryStmOwn;
		// StmOwn can be any object, so it is only marked as seen, which keeps the validator from
		// revisiting it without applying a type-specific check.
		if (valStmOwn != null && ValidationContext != null)
			ValidationContext.Seen(valStmOwn.Ref);
	// Required. The marked-content identifier
	validation.Start("MCID"); var valMCID = this.EntryMCID; if (valMCID == null) validation.ReportMissingRequiredEntry();
	return; } catch (Exception e) { validation.ReportException(this, e); return; }
	finally { ValidationContext = null; validation.Finish(this); } }

/// <summary>Gets or sets the Type attribute of the marked content reference.</summary>
public String EntryType
	{
	get => this.GetName("Type");
	set => this.SetName("Type", value);
	}

/// <summary>Gets or sets the Pg attribute of the marked content reference.</summary>
public PageObjectElement EntryPg
	{
	// Lookups are cached in the field and reset by ClearCache; the true flag marks the entry as
	// stored by indirect reference.
	get => mEntryPg ?? (mEntryPg = GetElement<PageObjectElement>("Pg", true, null));
	set => mEntryPg = SetElement("Pg", true, null, value);
	}

/// <summary>Gets or sets the Stm attribute of the marked content reference.</summary>
public FormXObjectElement EntryStm
	{
	get => mEntryStm ?? (mEntryStm = GetElement<FormXObjectElement>("Stm", true, null));
	set => mEntryStm = SetElement("Stm", true, null, value);
	}

/// <summary>Gets or sets the StmOwn attribute of the marked content reference.</summary>
public Element EntryStmOwn
	{
	// StmOwn is read without the indirect flag and without a factory, so it comes back as an
	// untyped Element.
	get => mEntryStmOwn ?? (mEntryStmOwn = GetElement<Element>("StmOwn", false, null));
	set => mEntryStmOwn = SetElement("StmOwn", false, null, value);
	}

/// <summary>Gets or sets the MCID attribute of the marked content reference.</summary>
public Int32? EntryMCID
	{
	get => this.GetNum("MCID");
	set => this.SetNum("MCID", value);
	}

/// <summary>
/// Every cached child wrapper must be dropped here, or reads after the dictionary has changed
/// underneath would return stale objects.
/// </summary>
public override void ClearCache() {
	base.ClearCache();
	mEntryPg = null;
	mEntryStm = null;
	mEntryStmOwn = null;
	}
}
#endregion
#region Class MarkupAnnotationElement
///<summary>MarkupAnnotationElement wraps a PDF markup annotation object. Annotations with a markup annotation as their parent are called a pop-up annotation.</summary>
public class MarkupAnnotationElement : AnnotationElement
{
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected PopUpAnnotationElement mEntryPopup;
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected Element mEntryRC;
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected AnnotationElement mEntryIRT;
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected ExternalDataElement mEntryExData;

/// <summary> Constructs a null MarkupAnnotationElement.</summary>
public MarkupAnnotationElement() { Indirect = true; }
/// <summary> Constructs a MarkupAnnotationElement based on the specified atom and host.</summary>
/// <exception cref="ArgumentException"/>
public MarkupAnnotationElement(Atom atom, IndirectObject host) : this()
	{ if (!Assign(atom, host)) throw new ArgumentException(Res.Invalid); }
/// <summary> Constructs a MarkupAnnotationElement that wraps the specified indirect object.</summary>
/// <exception cref="ArgumentException"/>
public MarkupAnnotationElement(IndirectObject obj) : this()
	{ if (!Assign(obj)) throw new ArgumentException(Res.Invalid); }
/// <summary>Constructs a MarkupAnnotationElement that wraps a new object created in the host of the relation element, and adds it to the parent given by the relation element. The default creation mode is determined by the relation element.</summary>
public MarkupAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
	{
	if (options == CreationOptions.Indirect) Indirect = true;
	if (options == CreationOptions.Direct) Indirect = false;
	Create(relation.Host);
	}
public override object Clone() => CloneImpl(this, Indirect);

internal override void GetRequiredEntries(List<String> entries) { base.GetRequiredEntries(entries);
	// IRT is listed as required here even though the validation comment calls it optional;
	// validation itself only reports a missing Subtype.
	entries.AddRange(new string[] { "Subtype", "IRT" });
	}

public override PDFVersion GetEntryVersion(string entry)
	{
	var iRet = base.GetEntryVersion(entry);
	if (iRet != PDFVersion.None) return iRet;
	// Dispatch on length first, then on the first character, so that each entry name is compared
	// with at most one or two strings.
	switch (entry?.Length)
		{
		case 2:
			switch (entry[0])
				{
				case 'R':
					if (entry == "RC") return PDFVersion.PDF15;
					if (entry == "RT") return PDFVersion.PDF16;
                    break;
				case 'I':
					if (entry == "IT") return PDFVersion.PDF16;
                    break;
				}
            break;
		case 7:
			// Subtype is reported with the extension level rather than the base version; the base
			// class is consulted first and only unknown names fall through to here.
			if (entry == "Subtype") return PDFVersion.PDF17Extension3;
            break;
		case 1:
			if (entry == "T") return PDFVersion.PDF11;
            break;
		case 5:
			if (entry == "Popup") return PDFVersion.PDF13;
            break;
		case 12:
			if (entry == "CreationDate") return PDFVersion.PDF15;
            break;
		case 3:
			if (entry == "IRT") return PDFVersion.PDF15;
            break;
		case 4:
			if (entry == "Subj") return PDFVersion.PDF15;
            break;
		case 6:
			if (entry == "ExData") return PDFVersion.PDF17;
            break;
		}
	return iRet;
	}

/// <summary>Checks the structure of the element.</summary>
public override void Validate(Validation validation) { try {
	if (!validation.Start(this)) return;
	base.Validate(validation);
	ValidationContext = validation;
	// Required The markup annotation type
	validation.Start("Subtype"); if (EntrySubtype == null) validation.ReportMissingRequiredEntry();
	// Optional The text label that shall be displayed in the title bar of the annotation's pop-up window to identify the person who created the annotation
	validation.Start("T"); var valT = this.EntryT;
	// Optional Indirect reference to a pop-up annotation for entering or editing the text associated with this annotation
	validation.Start("Popup"); var valPopup = this.EntryPopup;
		if (valPopup != null) {
			// Popup must be an indirect reference; a direct dictionary is reported but is still
			// validated.
			if (valPopup.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
			valPopup.Validate(validation);
			}
	// Optional Text (either a single-line string or a stream) to be displayed in the pop-up window when the annotation is opened
	validation.Start("RC"); var valRC = this.EntryRC;
		// Reading the text only forces decoding of a string RC, so a malformed string surfaces as
		// an exception reported against this element.
		if (valRC != null && valRC.Atom is StringAtom) { var valRCasStringAtom = ((StringAtom)valRC.Atom).Text; }
		// Both branches validate the same way; a string RC is wrapped as a plain Element and is
		// validated here as well.
		if (valRC is TextStreamElement) valRC.Validate(validation);	else if (valRC is Element) valRC.Validate(validation);
	// Optional The date and time when the annotation was created
	validation.Start("CreationDate"); var valCreationDate = this.EntryCreationDate;
	// Optional Indirect reference to an annotation to establish a relationship with a specific annotation (known as the target annotation)
	validation.Start("IRT"); var valIRT = this.EntryIRT;
		if (valIRT != null) {
			// IRT must also point to an indirect annotation so that the relationship survives a
			// rewrite of the file.
			if (valIRT.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
			valIRT.Validate(validation);
			}
	// Optional Subject of the annotation
	validation.Start("Subj"); var valSubj = this.EntrySubj;
	// Optional Indicates whether a markup annotation shall be considered to be a standalone annotation or a group of markup annotations
	validation.Start("RT"); var valRT = this.EntryRT;
		// A null RT is accepted, so only an explicit value other than R or Group is reported.
		if (valRT != "Group" && valRT != "R" && valRT != null)
			validation.ReportIncorrectEntryValue(valRT);
	// Optional An external data dictionary containing data associated with the annotation.
	validation.Start("ExData"); var valExData = this.EntryExData;
		if (valExData != null)
			valExData.Validate(validation);
	return; } catch (Exception e) { validation.ReportException(this, e); return; }
	finally { ValidationContext = null; validation.Finish(this); } }

/// <summary>Gets or sets the T attribute of the markup annotation.</summary>
public String EntryT
	{
	get => this.GetString("T");
	set => this.SetString("T", value);
	}

/// <summary>Gets or sets the Popup attribute of the markup annotation.</summary>
public PopUpAnnotationElement EntryPopup
	{
	get => mEntryPopup ?? (mEntryPopup = GetElement<PopUpAnnotationElement>("Popup", true, null));
	set => mEntryPopup = SetElement("Popup", true, null, value);
	}

/// <summary>Gets or sets the RC attribute of the markup annotation.</summary>
public Element EntryRC
	{
	get
		{
		if (mEntryRC != null) return mEntryRC;
		// RC may be either a text string or a text stream, so the resolved object is inspected
		// before choosing which wrapper to build.
		var atom = DictAtom["RC"]; var obj = Host.Resolve(atom);
		// When RC is absent nothing is cached, so a later read will look again rather than
		// returning a stale null.
		if (obj != null)
			{
			// A string RC is wrapped as a plain Element over the original atom, keeping the
			// unresolved atom so writes go back to the same entry.
			if (obj is StringAtom) mEntryRC = new Element(atom, Host);
			else mEntryRC = GetElement<TextStreamElement>("RC", true, null);
			}
		return mEntryRC;
		}
	set
		{
		// The setter mirrors the getter: strings are stored direct, text streams are stored
		// indirect, other elements go through autodetection, and null removes the entry.
		if (value != null && value.Atom is StringAtom) mEntryRC = SetElement("RC", false, ElementFactories.AutodetectFactory, value);
		else if (value is TextStreamElement) mEntryRC = SetElement("RC", true, null, value as TextStreamElement);
		else if (value != null) mEntryRC = SetElement("RC", true, ElementFactories.AutodetectFactory, value);
		else mEntryRC = SetElement("RC", false, null, (Element)null);
		}
	}

/// <summary>Gets or sets the CreationDate attribute of the markup annotation.</summary>
public String EntryCreationDate
	{
	get => this.GetString("CreationDate");
	set => this.SetString("CreationDate", value);
	}

/// <summary>Gets or sets the IRT attribute of the markup annotation.</summary>
public AnnotationElement EntryIRT
	{
	get => mEntryIRT ?? (mEntryIRT = GetElement<AnnotationElement>("IRT", true, ElementFactories.AutodetectFactory));
	set => mEntryIRT = SetElement("IRT", true, ElementFactories.AutodetectFactory, value);
	}

/// <summary>Gets or sets the Subj attribute of the markup annotation.</summary>
public String EntrySubj
	{
	get => this.GetString("Subj");
	set => this.SetString("Subj", value);
	}

/// <summary>Gets or sets the RT attribute of the markup annotation.</summary>
public String EntryRT
	{
	get => this.GetName("RT");
	set => this.SetName("RT", value);
	}

/// <summary>Gets or sets the IT attribute of the markup annotation.</summary>
public virtual String EntryIT
	{
	get => this.GetName("IT");
	set => this.SetName("IT", value);
	}

/// <summary>Gets or sets the ExData attribute of the markup annotation.</summary>
public ExternalDataElement EntryExData
	{
	get => mEntryExData ?? (mEntryExData = GetElement<ExternalDataElement>("ExData", false, null));
	set => mEntryExData = SetElement("ExData", false, null, value);
	}

/// <summary>
/// Any new cached entry field has to be added here too, or it will survive a cache reset.
/// </summary>
public override void ClearCache() {
	base.ClearCache();
	mEntryPopup = null;
	mEntryRC = null;
	mEntryIRT = null;
	mEntryExData = null;
	}
}
#endregion
#region Class MatrixElement
///<summary>MatrixElement wraps a PDF matrix.</summary>
public class MatrixElement : Element
{
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
AtomicArrayElement<Double> mElements;

/// <summary> Constructs a null MatrixElement.</summary>
public MatrixElement() { }
/// <summary> Constructs a MatrixElement based on the specified atom and host.</summary>
/// <exception cref="ArgumentException"/>
public MatrixElement(Atom atom, IndirectObject host) : this()
	{ if (!Assign(atom, host)) throw new ArgumentException(Res.Invalid); }
/// <summary> Constructs a MatrixElement that wraps the specified indirect object.</summary>
/// <exception cref="ArgumentException"/>
public MatrixElement(IndirectObject obj) : this()
	{ if (!Assign(obj)) throw new ArgumentException(Res.Invalid); }
/// <summary>Constructs a MatrixElement that wraps a new object created in the host of the relation element, and adds it to the parent given by the relation element. The default creation mode is determined by the relation element.</summary>
public MatrixElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
	{
	if (options == CreationOptions.Indirect) Indirect = true;
	if (options == CreationOptions.Direct) Indirect = false;
	Create(relation.Host);
	}
/// <summary>
/// A matrix is an array, not a dictionary, so creation assigns an empty ArrayAtom; the Assign
/// override would reject any other atom kind.
/// </summary>
protected override void Create(IndirectObject host) { Assign(new ArrayAtom(), host); }

/// <summary>Assigns an atom and host to an existing MatrixElement wrapper object.</summary>
public override bool Assign(Atom atom, IndirectObject host) => base.Assign(atom, host) && Atom is ArrayAtom;

/// <summary>Checks the structure of the element.</summary>
public override void Validate(Validation validation) { try {
	if (!validation.Start(this)) return;
	base.Validate(validation);
	ValidationContext = validation;
	// Required Array of 6 numbers specifying the matrix.
	validation.Start("Elements"); var valElements = this.Elements; if (valElements == null) validation.ReportMissingRequiredEntry(); else if (valElements.Count!=6) validation.ReportIncorrectNumberOfEntries(6, valElements.Count);
	return; } catch (Exception e) { validation.ReportException(this, e); return; }
	finally { ValidationContext = null; validation.Finish(this); } }

/// <summary>Gets or sets all elements as a list of numbers.</summary>
public IList<Double> Elements
	{
	get
		{
		if (mElements == null) {
			mElements = new AtomicArrayElement<Double>(Atom, Host);
			// Elements is a live view over the wrapped ArrayAtom, restricted to numeric atoms; it
			// is built lazily and reused until the wrapper is discarded.
			if (mElements != null) mElements.AtomicTypes = AtomicTypes.Numbers;
			}
		return mElements;
		}
	set
		{
		// The getter is called first so that the view exists before clearing; if it still cannot
		// be built, the assignment is silently ignored.
		if (mElements == null) _ = Elements;
		if (mElements == null) return;
		// Assignment replaces the whole array, so a shorter list shrinks the matrix and null
		// leaves it empty rather than removing it.
		mElements.Clear();
		if (value != null)
			foreach (var n in value)
				mElements.Add(n);
		}
	}
}
#endregion
#region Class MeasureElement
///<summary>MeasureElement wraps a PDF measure dictionary. The measure dictionary specifies the scale and units that apply to the measurement annotations.</summary>
public class MeasureElement : Element
{
/// <summary> Constructs a null MeasureElement.</summary>
public MeasureElement() { }
/// <summary> Constructs a MeasureElement based on the specified atom and host.</summary>
/// <exception cref="ArgumentException"/>
public MeasureElement(Atom atom, IndirectObject host) : this()
	{ if (!Assign(atom, host)) throw new ArgumentException(Res.Invalid); }
/// <summary> Constructs a MeasureElement that wraps the specified indirect object.</summary>
/// <exception cref="ArgumentException"/>
public MeasureElement(IndirectObject obj) : this()
	{ if (!Assign(obj)) throw new ArgumentException(Res.Invalid); }
/// <summary>Constructs a MeasureElement that wraps a new object created in the host of the relation element, and adds it to the parent given by the relation element. The default creation mode is determined by the relation element.</summary>
public MeasureElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
	{
	if (options == CreationOptions.Indirect) Indirect = true;
	if (options == CreationOptions.Direct) Indirect = false;
	Create(relation.Host);
	}
/// <summary>Assigns an atom and host to an existing MeasureElement wrapper object.</summary>
public override bool Assign(Atom atom, IndirectObject host) => base.Assign(atom, host) && Atom is DictAtom;

public override object Clone() => CloneImpl(this, Indirect);

public override PDFVersion GetEntryVersion(string entry)
	{
	var iRet = base.GetEntryVersion(entry);
	if (iRet != PDFVersion.None) return iRet;
	if (entry == "Type") return PDFVersion.PDF10;
	if (entry == "Subtype") return PDFVersion.PDF10;
	return iRet;
	}

/// <summary>Checks the structure of the element.</summary>
public override void Validate(Validation validation) { try {
	if (!validation.Start(this)) return;
	base.Validate(validation);
	ValidationContext = validation;
	// Optional (PDF 1.6) Type of dictionary shall be Measure
	validation.Start("Type"); var valType = this.EntryType;
		// Type and Subtype are optional, so null passes and only unexpected names are reported.
		if (valType != "Measure" && valType != null)
			validation.ReportIncorrectEntryValue(valType);
	// Optional (PDF 1.6) A name identifying the type/format of the measure dictionary
	validation.Start("Subtype"); var valSubtype = this.EntrySubtype;
		// Only the GEO and RL subtypes are accepted.
		if (valSubtype != "GEO" && valSubtype != "RL" && valSubtype != null)
			validation.ReportIncorrectEntryValue(valSubtype);
	return; } catch (Exception e) { validation.ReportException(this, e); return; }
	finally { ValidationContext = null; validation.Finish(this); } }

/// <summary>Gets or sets the Type attribute of the measure.</summary>
public String EntryType
	{
	get => this.GetName("Type");
	set => this.SetName("Type", value);
	}

/// <summary>Gets or sets the Subtype attribute of the measure.</summary>
public String EntrySubtype
	{
	get => this.GetName("Subtype");
	set => this.SetName("Subtype", value);
	}

public override void ClearCache() {
	base.ClearCache();
	}
}
#endregion
}
