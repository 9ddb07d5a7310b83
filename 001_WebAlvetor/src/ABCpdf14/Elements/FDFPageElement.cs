/*
 * Wraps a dictionary atom that holds a required array of template elements and an optional untyped
 * element, each entry declared as available from PDF 1.0. Both entries are read lazily and cached
 * in protected fields, and ClearCache discards them so later reads see the current dictionary.
 * Validation reports a missing template array and validates each non-null template in order,
 * lending the array this element's validation context while it does. It then validates the untyped
 * entry, and any exception is reported rather than thrown.
 */
namespace WebAlvetor.ABCpdf14.Elements {
	using System;
	using System.Diagnostics;
	using System.Collections.Generic;
	using WebAlvetor.ABCpdf14.Objects;
	using WebAlvetor.ABCpdf14.Atoms;
	public class FDFPageElement : Element {
		public FDFPageElement() {
		}
		public FDFPageElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
		}
		public FDFPageElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
		}
		public FDFPageElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			else if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FDFTemplateElement> mEntryTemplates;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryInfo;
		public override bool Assign(Atom atom, IndirectObject host) {
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		public override object Clone() {
			return Element.Clone<FDFPageElement>(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// Only the template array key is required, and the untyped entry is optional.
			entries.AddRange(new string[] {am.bkj(1513010241)});
		}
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion ver;
			ver = base.GetEntryVersion(entry);
			if (ver != PDFVersion.None) return ver;
			else if (entry == am.bkj(1513010241)) return PDFVersion.PDF10;
			else if (entry == am.bkj(1512997199)) return PDFVersion.PDF10;
			return PDFVersion.None;
		}
		public override void Validate(Validation validation) {
			try {
				// If Start returns false, validation ends here, but the finally block still clears
				// the context and calls Finish.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkj(1513010241));
				// Reading through the property fills mEntryTemplates, and the loop below relies on
				// that when it sets the array's context.
				ArrayElement<FDFTemplateElement> a_EntryTemplates=EntryTemplates;
				if (a_EntryTemplates == null) validation.ReportMissingRequiredEntry();
				if (a_EntryTemplates != null) {
					int _iLenEntryTemplates;
					FDFTemplateElement _eEntryTemplates;
					try {
						_iLenEntryTemplates = a_EntryTemplates.Count;
						// The array borrows this element's context only while its items are
						// validated, and the inner finally clears it even if an item throws.
						mEntryTemplates.ValidationContext = ValidationContext;
						for(int ii=0;ii<_iLenEntryTemplates;ii++) {
							_eEntryTemplates=a_EntryTemplates[ii];
							// Null slots are skipped without being reported.
							if (_eEntryTemplates != null) _eEntryTemplates.Validate(validation);
						}
					}
					finally {
						mEntryTemplates.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1512997199));
				Element a_EntryInfo=EntryInfo;
				if (a_EntryInfo != null) a_EntryInfo.Validate(validation);
			}
			catch (Exception e) {
				validation.ReportException(this, e);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		public ArrayElement<FDFTemplateElement> EntryTemplates {
			get {
				if (mEntryTemplates == null) mEntryTemplates = GetArrayElement<FDFTemplateElement>(am.bkj(1513010241), false, false, false, (Factory)null);
				return mEntryTemplates;
			}
			set {
				mEntryTemplates = SetArrayElement<FDFTemplateElement>(am.bkj(1513010241), false, false, false, (Factory)null, value);
			}
		}
		public Element EntryInfo {
			get {
				if (mEntryInfo == null) mEntryInfo = GetElement<Element>(am.bkj(1512997199), false, (Factory)null);
				return mEntryInfo;
			}
			set {
				mEntryInfo = SetElement<Element>(am.bkj(1512997199), false, (Factory)null, value);
			}
		}
        public override void ClearCache() {
            base.ClearCache();
            mEntryTemplates = null;
            mEntryInfo = null;
        }        
	}
}
