namespace WebAlvetor.ABCpdf13.Elements {
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using WebAlvetor.ABCpdf13;
	using WebAlvetor.ABCpdf13.Atoms;
	using WebAlvetor.ABCpdf13.Objects;

	#region -- Class: UrTransformParametersElement ---------------------------------------------
	/// <summary>
	/// Transform parameters element holding the usage-rights entries. No entry is required; only
	/// the values that are present are checked.
	/// </summary>
	public class UrTransformParametersElement : TransformParametersElement {

		#region -- Fields ---------------------------------------------------

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryDocument;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryAnnots;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryForm;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntrySignature;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryEF;

		#endregion
		
		#region -- Construction and Cloning --------------------------------

		/// <summary>
		/// Create a new element.
		/// </summary>
		public UrTransformParametersElement() {
		}
		/// <summary>
		/// Create element from token.
		/// </summary>
		/// <param name="atom">Atom element is to be created from</param>
		/// <param name="host">Host object to be referenced</param>
		public UrTransformParametersElement(Atom atom, IndirectObject host)
			: this() {
			if(!Assign(atom, host))
			throw new ArgumentException(Local.I18N("soup:E1A0546C") /* "Cannot create element" */);
		}
		/// <summary>
		/// Create an element for an indirect object.
		/// </summary>
		/// <param name="obj">Base object</param>
		public UrTransformParametersElement(IndirectObject obj)
			: this() {
			if(!Assign(obj))
			throw new ArgumentException(Local.I18N("soup:E1A0543E") /* "Incorrect object type" */);
		}
		/// <summary>
		/// Create a new element.
		/// </summary>
		/// <param name="relation">A relative element that shares the host.</param>
		/// <param name="options">Creation options.</param>
		/// <remarks>
		/// <p>
		/// If <b>options</b> is set to <see cref="CreationOptions.Indirect"/> the new object
		/// will also be indirect.
		/// </p>
		/// <p>
		/// If <b>options</b> is set to <see cref="CreationOptions.Direct"/> the new object
		/// will be direct.
		/// </p>
		/// <p>
		/// If <b>options</b> is set to <see cref="CreationOptions.Default"/> the new object
		/// will have the same indirectness as the parent.
		/// </p>
		/// </remarks>
		public UrTransformParametersElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			if(options == CreationOptions.Indirect) Indirect = true;
			if(options == CreationOptions.Direct) Indirect = false;
			// With Default neither branch runs, so the indirectness comes from the base.
			Create(relation.Host);
		}
		/// <summary>
		/// Clone the element.
		/// </summary>
		/// <returns>The cloned element.</returns>
		public override object Clone() {
			return Element.Clone(this, Indirect);
		}

		#endregion
		#region -- Name Management --------------------------------------

		/// <summary>
		/// Find PDF version entry was introduced.
		/// </summary>
		/// <param name="entry">Name of entry.</param>
		/// <returns>PDf version.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			// Base entries are looked up first; names not listed here stay Unspecified.
			PDFVersion version = base.GetEntryVersion(entry);
			if(version != PDFVersion.Unspecified) return version;
			switch(entry) {
				case "Type": version = PDFVersion.PDF10; break;
				case "Document": version = PDFVersion.PDF10; break;
				case "Msg": version = PDFVersion.PDF10; break;
				case "V": version = PDFVersion.PDF10; break;
				// Annots counts as 1.5 unless any value is Move or Freeform, which raises it to
				// 1.6. For example, Square and Move gives 1.6.
				case "Annots": version = PDFVersion.PDF15;
				IList<string> annots = EntryAnnots;
				if(annots != null) {
					int cannots = annots.Count;
					for(int i = 0; i < cannots; i++) {
						string pos = annots[i];
						if(pos == "Move" || pos == "Freeform") {
							version = PDFVersion.PDF16;
							// This break only leaves the loop, since one match is enough; the
							// break that ends the case comes after the loop.
							break;
						}
					}
				}
				break;
				// Form counts as 1.5 unless any value is FDF or Move, which raises it to 1.6.
				case "Form": version = PDFVersion.PDF15;
				IList<string> form = EntryForm;
				if(form != null) {
					int cform = form.Count;
					for(int i = 0; i < cform; i++) {
						string pos = form[i];
						if(pos == "FDF" || pos == "Move") {
							version = PDFVersion.PDF16;
							break;
						}
					}
				}
				break;
				case "Signature": version = PDFVersion.PDF10; break;
				case "EF": version = PDFVersion.PDF16; break;
				case "P": version = PDFVersion.PDF16; break;
			}
			return version;
		}
		/// <summary>
		/// Validate element.
		/// </summary>
		/// <param name="validation">Validation object.</param>
		public override void Validate(Validation validation) {
			try {
				if(!validation.Start(this)) return;
				base.Validate(validation);
				// Set after the base validation, since each name array below copies this context
				// while its items are read.
				ValidationContext = validation;
				validation.Start("Type");
				// A missing Type is allowed; any value other than TransformParams is reported.
				switch(EntryType) {
					case null: break;
					case "TransformParams": break;
					default: {
						  validation.ReportIncorrectEntryValue(EntryType);
						} break;
				}
				validation.Start(Local.I18N("soup:E1A1346E") /* "Document" */);
				IList<string> entryDocument = EntryDocument;
				if(entryDocument != null) {
					int cdocument = entryDocument.Count;
					try {
						// Reading each name with the context set lets the array report wrong
						// types; the finally clears it even if a read throws.
						mEntryDocument.ValidationContext = ValidationContext;
						for(int i = 0; i < cdocument; i++) {
							string tb_document = entryDocument[i];
							switch(tb_document) {
								// Null items are skipped and not reported.
								case null: break;
								case "FieldMDP": break;
								default: {
									  validation.ReportIncorrectEntryValue(tb_document);
									} break;
							}
						}
					}
					finally {
						mEntryDocument.ValidationContext = null;
					}
				}
				validation.Start(Local.I18N("soup:E1A0BA86") /* "Msg" */);
				// Msg is only read, so a value of the wrong type can be reported; its contents are
				// not checked.
				_ = EntryMsg;
				validation.Start(Local.I18N("soup:E1A0BB9A") /* "V" */);
				string entryV = EntryV;
				// Only "1.2" is accepted for V, and it is compared as an exact string.
				switch(entryV) {
					case null: break;
					case "1.2": break;
					default: {
						  validation.ReportIncorrectEntryValue(entryV);
						} break;
				}
				validation.Start(Local.I18N("soup:E1A02F1A") /* "Annots" */);
				IList<string> entryAnnots = EntryAnnots;
				if(entryAnnots != null) {
					int cannots = entryAnnots.Count;
					try {
						mEntryAnnots.ValidationContext = ValidationContext;
						for(int i = 0; i < cannots; i++) {
							string tb_annots = entryAnnots[i];
							// Each name must come from this fixed list. Move and Freeform, which
							// GetEntryVersion maps to 1.6, are not in it and so are reported here.
							switch(tb_annots) {
								case null: break;
								case "Square": break;
								case "StrikeOut": break;
								case "Highlight": break;
								case "Squiggly": break;
								case "Underline": break;
								case "FreeText": break;
								case "Movie": break;
								case "Image": break;
								case "FileAttachment": break;
								default: {
									  validation.ReportIncorrectEntryValue(tb_annots);
									} break;
							}
						}
					}
					finally {
						mEntryAnnots.ValidationContext = null;
					}
				}
				validation.Start(Local.I18N("soup:E1A064EA") /* "Form" */);
				IList<string> entryForm = EntryForm;
				if(entryForm != null) {
					int cform = entryForm.Count;
					try {
						mEntryForm.ValidationContext = ValidationContext;
						for(int i = 0; i < cform; i++) {
							string tb_form = entryForm[i];
							// Each name must come from this fixed list. FDF, which GetEntryVersion
							// maps to 1.6, is not in it and so is reported here.
							switch(tb_form) {
								case null: break;
								case "AddPage": break;
								case "AddField": break;
								case "Annots": break;
								case "Fields": break;
								case "PageNum": break;
								case "BMP": break;
								case "BMPEmb": break;
								case "DeletePage": break;
								case "Encrypt": break;
								case "LinkActs": break;
								case "Move": break;
								default: {
									  validation.ReportIncorrectEntryValue(tb_form);
									} break;
							}
						}
					}
					finally {
						mEntryForm.ValidationContext = null;
					}
				}
				validation.Start(Local.I18N("soup:E1A0BA99") /* "Signature" */);
				IList<string> entrySignature = EntrySignature;
				if(entrySignature != null) {
					int csignature = entrySignature.Count;
					try {
						mEntrySignature.ValidationContext = ValidationContext;
						for(int i = 0; i < csignature; i++) {
							string tb_signature = entrySignature[i];
							// Signature accepts only Move.
							switch(tb_signature) {
								case null: break;
								case "Move": break;
								default: {
									  validation.ReportIncorrectEntryValue(tb_signature);
									} break;
							}
						}
					}
					finally {
						mEntrySignature.ValidationContext = null;
					}
				}
				validation.Start(Local.I18N("soup:E1A1B449") /* "EF" */);
				IList<string> entryEF = EntryEF;
				if(entryEF != null) {
					int cef = entryEF.Count;
					try {
						mEntryEF.ValidationContext = ValidationContext;
						for(int i = 0; i < cef; i++) {
							string tb_ef = entryEF[i];
							// EF accepts only Encrypt.
							switch(tb_ef) {
								case null: break;
								case "Encrypt": break;
								default: {
									  validation.ReportIncorrectEntryValue(tb_ef);
									} break;
							}
						}
					}
					finally {
						mEntryEF.ValidationContext = null;
					}
				}
				validation.Start(Local.I18N("soup:E1A0626E") /* "P" */);
				// P is only read, so a non-boolean value can be reported.
				_ = EntryP;
			}
			catch(Exception ex) {
				validation.ReportException(this, ex);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion

		#region -- Properties ------------------------------------------

		/// <summary>
		/// Transform method for document message types.
		/// </summary>
		/// <value><c>null</c> if not set.</value>
		public IList<string> EntryDocument {
			// Each name array is cached on first read; a later change to the dictionary is only
			// seen after ClearCache.
			get { return (mEntryDocument == null) ? mEntryDocument = GetAtomicArrayElement<string>("Document", false, AtomicTypes.Names) : mEntryDocument; }
			set { mEntryDocument = SetAtomicArrayElement("Document", AtomicTypes.Names, mEntryDocument, value); }
		}
		/// <summary>
		/// Message to be displayed to user indicating what has changed in document.
		/// </summary>
		/// <value><c>null</c> if not set.</value>
		public string EntryMsg {
			get { return GetString("Msg"); }
			set { SetString("Msg", value); }
		}
		/// <summary>
		/// Version of transform parameters dictionary.
		/// </summary>
		/// <value><c>null</c> if not set.</value>
		public string EntryV {
			// V is read as a name, so the "1.2" check compares the name text and not a number.
			get { return GetName("V"); }
			set { SetName("V", value); }
		}
		/// <summary>
		/// Transform method for annotation message types.
		/// </summary>
		/// <value><c>null</c> if not set.</value>
		public IList<string> EntryAnnots {
			get { return (mEntryAnnots == null) ? mEntryAnnots = GetAtomicArrayElement<string>("Annots", false, AtomicTypes.Names) : mEntryAnnots; }
			set { mEntryAnnots = SetAtomicArrayElement("Annots", AtomicTypes.Names, mEntryAnnots, value); }
		}
		/// <summary>
		/// Transform method for form message types.
		/// </summary>
		/// <value><c>null</c> if not set.</value>
		public IList<string> EntryForm {
			get { return (mEntryForm == null) ? mEntryForm = GetAtomicArrayElement<string>("Form", false, AtomicTypes.Names) : mEntryForm; }
			set { mEntryForm = SetAtomicArrayElement("Form", AtomicTypes.Names, mEntryForm, value); }
		}
		/// <summary>
		/// Transform method for signature message types.
		/// </summary>
		/// <value><c>null</c> if not set.</value>
		public IList<string> EntrySignature {
			get { return (mEntrySignature == null) ? mEntrySignature = GetAtomicArrayElement<string>("Signature", false, AtomicTypes.Names) : mEntrySignature; }
			set { mEntrySignature = SetAtomicArrayElement("Signature", AtomicTypes.Names, mEntrySignature, value); }
		}
		/// <summary>
		/// Transform method for encrypted embedded file messages.
		/// </summary>
		/// <value><c>null</c> if not set.</value>
		public IList<string> EntryEF {
			get { return (mEntryEF == null) ? mEntryEF = GetAtomicArrayElement<string>("EF", false, AtomicTypes.Names) : mEntryEF; }
			set { mEntryEF = SetAtomicArrayElement("EF", AtomicTypes.Names, mEntryEF, value); }
		}
		/// <summary>
		/// Whether the document is certified.
		/// </summary>
		/// <value>Boolean value or <c>null</c></value>
		public Boolean? EntryP { get { return GetBool("P"); } set { SetBool("P", value); } }

		#endregion

		#region -- Methods ---------------------------------------------

		/// <summary>
		/// Clears all cached name arrays so the next read rebuilds them from the dictionary.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntryDocument = null;
			mEntryAnnots = null;
			mEntryForm = null;
			mEntrySignature = null;
			mEntryEF = null;
		}

		#endregion
	}
	#endregion
}
