using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Represents an SubmitForm dictionary from a PDF object model.
	/// </summary>
	public class SubmitFormActionElement : ActionElement
	{
		/// <summary>
		/// Base constructor. Do not use.
		/// </summary>
		public SubmitFormActionElement() : base() { }
		/// <summary>
		/// Constructs an SubmitFormActionElement.
		/// </summary>
		/// <param name="atom">Atom that should be of type DictAtom.</param>
		/// <param name="host">The <see cref="IndirectObject"/> into which the atom will be added.</param>
		public SubmitFormActionElement(Atom atom, IndirectObject host) : this() { if(!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882)); }
		/// <summary>
		/// Constructs an SubmitFormActionElement.
		/// </summary>
		/// <param name="obj">The <see cref="IndirectObject"/> that should have its value set to an object of type DictAtom.</param>
		public SubmitFormActionElement(IndirectObject obj) : this() { if(!Assign(obj)) throw new ArgumentException(am.bkj(1512992830)); }
		/// <summary>
		/// Constructs an SubmitFormActionElement
		/// </summary>
		/// <param name="relation">Relation that will be used to locate the containing <see cref="Doc" />.</param>
		/// <param name="options">Should a direct or indirect object be created.</param>
		public SubmitFormActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if(options == CreationOptions.Indirect) Indirect = true; if(options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }
		/// <inheritdoc/>
		public override object Clone() { return(Element.Clone(this, Indirect)); }
		/// <inheritdoc/>
		internal override void GetRequiredEntries(List<string> entries) { base.GetRequiredEntries(entries); entries.AddRange(new string[] { am.bkj(1512988249) /* EntryS      (S) */, am.bkj(1512980394) /* EntryF      (F) */ }); }
		/// <inheritdoc/>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Base-class versions take priority; only when the base returns zero does this class
			// supply a version.
			PDFVersion v = base.GetEntryVersion(entry); if(v != 0) return(v);
			if(entry == am.bkj(1512988249) /* EntryS */
				|| entry == am.bkj(1512980394) /* EntryF */
				|| entry == am.bkj(1513011008) /* EntryFields */
				|| entry == am.bkj(1513010558) /* EntryFlags */) return(PDFVersion.PDF10);
			// CharSet is the only entry here that is reported as PDF 2.0.
			if(entry == am.bkj(1512965834) /* EntryCharSet */) return(PDFVersion.PDF20);
			return(v);
		}
		/// <inheritdoc/>
		public override void Validate(Validation validation)
		{
			try
			{
				if(!validation.Start(this)) return; base.Validate(validation); ValidationContext = validation;
				// The action type must be exactly SubmitForm. A null S is reported only as
				// missing, not also as incorrect.
				validation.Start(am.bkj(1512988249) /* EntryS */); { var u = EntryS; if(u == null) validation.ReportMissingRequiredEntry(); if(u != am.bkj(1512993108) /* SubmitForm */ && u != null) validation.ReportIncorrectEntryValue(u); }
				// F is required; when it is present, the file specification validates itself.
				validation.Start(am.bkj(1512980394) /* EntryF */); { var u = EntryF; if(u == null) validation.ReportMissingRequiredEntry(); if(u != null) u.Validate(validation); }
				validation.Start(am.bkj(1513011008) /* EntryFields */); { var u = EntryFields; if(u != null) { int c = u.Count; try { mEntryFields.ValidationContext = ValidationContext; for(int i = 0 ; i < c ; i++) { var p = u[i]; if(p != null) p.Validate(validation); } } finally { mEntryFields.ValidationContext = null; } } }
				// Flags and CharSet are only read; no bits or values are checked.
				validation.Start(am.bkj(1513010558) /* EntryFlags */); { var u = EntryFlags; }
				validation.Start(am.bkj(1512965834) /* EntryCharSet */); { var u = EntryCharSet; }
			}
			catch(Exception e) { validation.ReportException(this, e); }
			finally { ValidationContext = null; validation.Finish(this); }
		}
		
		/// <summary>
		/// (Required) A uniform resource locator (URL) for the form receiving the submission. It may include a fragment identifier
		/// (see 12.3.4, "URI Actions").
		/// </summary>
		public FileSpecificationElement EntryF
		{
			// F is built with the file specification factory, so a URL string or a file
			// specification dictionary both give a FileSpecificationElement.
			get { if(mEntryF == null) mEntryF = GetElement<FileSpecificationElement>(am.bkj(1512980394) /* F */, false, ElementFactories.FileSpecificationFactory); return(mEntryF); }
			set { mEntryF = SetElement<FileSpecificationElement>(am.bkj(1512980394) /* F */, false, ElementFactories.FileSpecificationFactory, value); }
		}
		
		/// <summary>
		/// (Optional) An array indicating which fields to include in or exclude from the submission, depending on the Flags entry. Each element of the array 
		/// may be either an indirect reference to a field dictionary or (PDF 1.3) an indirect reference to an 
		/// array containing a field together with all of its descendants selected for inclusion. A field's descendants in the field hierarchy are 
		/// determined by the value of its Kids entries and their descendants, if any.
		/// </summary>
		public ArrayElement<FieldElement> EntryFields
		{
			// Fields items are built from each atom through FieldElementFromAtom, and the cache
			// lasts until ClearCache.
			get { if(mEntryFields == null) mEntryFields = GetArrayElement<FieldElement>(am.bkj(1513011008) /* Fields */, true, false, false, ElementFactories.FieldElementFromAtom); return(mEntryFields); }
			set { mEntryFields = SetArrayElement<FieldElement>(am.bkj(1513011008) /* Fields */, true, false, false, ElementFactories.FieldElementFromAtom, value); }
		}
		
		/// <summary>
		/// (Optional) A set of flags specifying various characteristics of the action (see "Table 237 — Flags for Submit-form actions").
		/// </summary>
		public int? EntryFlags { get { return(GetNum(am.bkj(1513010558) /* Flags */)); } set { SetNum(am.bkj(1513010558) /* Flags */, value); } }
		
		/// <summary>
		/// (Optional; PDF 2.0) Undocumented.
		/// </summary>
		public string EntryCharSet { get { return(GetString(am.bkj(1512965834) /* CharSet */)); } set { SetString(am.bkj(1512965834) /* CharSet */, value); } }
		
		/// <inheritdoc/>
		public override void ClearCache() { base.ClearCache(); mEntryF = null; mEntryFields = null; }
		/// <exclude/>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected FileSpecificationElement mEntryF;
		/// <exclude/>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<FieldElement> mEntryFields;
	}
}
