/*
 * Wraps a dictionary atom with a required reference to a named page, an optional field array and
 * an optional boolean, all declared as available from PDF 1.0. The page reference is an
 * FDFNamedPageReferenceElement, so validating a template also validates that reference and, in
 * turn, its file specification. Field items are built by ElementFactories.FieldElementFromAtom,
 * and the reference and the field array stay cached until ClearCache runs.
 */
namespace WebAlvetor.ABCpdf14.Elements {
	using System;
	using System.Diagnostics;
	using System.Collections.Generic;
	using WebAlvetor.ABCpdf14.Objects;
	using WebAlvetor.ABCpdf14.Atoms;
	public class FDFTemplateElement : Element {
		public FDFTemplateElement() {
		}
		public FDFTemplateElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
		}
		public FDFTemplateElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
		}
		public FDFTemplateElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			else if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FDFNamedPageReferenceElement mEntryTRef;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FieldElement> mEntryFields;
		public override bool Assign(Atom atom, IndirectObject host) {
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		public override object Clone() {
			return Element.Clone<FDFTemplateElement>(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// Only the named-page reference key is required here.
			entries.AddRange(new string[] {am.bkj(1513010257)});
		}
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion ver;
			ver = base.GetEntryVersion(entry);
			if (ver != PDFVersion.None) return ver;
			else if (entry == am.bkj(1513010257)) return PDFVersion.PDF10;
			else if (entry == am.bkj(1513011008)) return PDFVersion.PDF10;
			else if (entry == am.bkj(1513010220)) return PDFVersion.PDF10;
			return PDFVersion.None;
		}
		public override void Validate(Validation validation) {
			try {
				// If Start returns false, nothing further is checked, but finally still calls
				// Finish.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkj(1513010257));
				FDFNamedPageReferenceElement a_EntryTRef = EntryTRef;
				// A missing reference is reported, but validation of the remaining entries
				// continues.
				if (a_EntryTRef == null) validation.ReportMissingRequiredEntry();
				if (a_EntryTRef != null) a_EntryTRef.Validate(validation);
				validation.Start(am.bkj(1513011008));
				ArrayElement<FieldElement> a_EntryFields=EntryFields;
				if (a_EntryFields != null) {
					int _iLenEntryFields;
					FieldElement _eEntryFields;
					try {
						_iLenEntryFields = a_EntryFields.Count;
						// This relies on the EntryFields read above having filled mEntryFields,
						// and the context is lent to the array only during the loop.
						mEntryFields.ValidationContext = ValidationContext;
						for(int ii=0;ii<_iLenEntryFields;ii++) {
							_eEntryFields=a_EntryFields[ii];
							if (_eEntryFields != null) _eEntryFields.Validate(validation);
						}
					}
					finally {
						mEntryFields.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1513010220));
				// The boolean is read only for the effect of reading it: any exception thrown
				// while reading it is caught below and reported against this element.
				_ = EntryRename;
			}
			catch (Exception e) {
				validation.ReportException(this, e);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		public FDFNamedPageReferenceElement EntryTRef {
			get {
				if (mEntryTRef == null) mEntryTRef = GetElement<FDFNamedPageReferenceElement>(am.bkj(1513010257), false, (Factory)null);
				return mEntryTRef;
			}
			set {
				mEntryTRef = SetElement<FDFNamedPageReferenceElement>(am.bkj(1513010257), false, (Factory)null, value);
			}
		}
		public ArrayElement<FieldElement> EntryFields {
			get {
				// Unlike the other entries, this one passes true as the second argument and a
				// factory that builds each field item from its atom.
				if (mEntryFields == null) mEntryFields = GetArrayElement<FieldElement>(am.bkj(1513011008), true, false, false, ElementFactories.FieldElementFromAtom);
				return mEntryFields;
			}
			set {
				mEntryFields = SetArrayElement<FieldElement>(am.bkj(1513011008), true, false, false, ElementFactories.FieldElementFromAtom, value);
			}
		}
		public bool? EntryRename {
			get {
				return GetBool(am.bkj(1513010220));
			}
			set {
				SetBool(am.bkj(1513010220), value);
			}
		}
        /// <summary>
        /// Only the two cached wrappers need resetting, because EntryRename reads the dictionary on
        /// every access.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
            mEntryTRef = null;
            mEntryFields = null;
        }
	}
}
