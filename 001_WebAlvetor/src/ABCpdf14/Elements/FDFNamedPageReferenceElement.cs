/*
 * Wraps a PDF dictionary atom as a typed element that has a required string entry and an optional
 * file-specification entry, both declared as available from PDF 1.0. Constructors either bind to
 * an existing atom or indirect object and throw if binding fails, or create a new dictionary in
 * the host of a related element. Validation checks that the string entry is present and recurses
 * into the file specification, which is cached in mEntryF until ClearCache runs.
 */
namespace WebAlvetor.ABCpdf14.Elements {
	using System;
	using System.Diagnostics;
	using System.Collections.Generic;
	using WebAlvetor.ABCpdf14.Objects;
	using WebAlvetor.ABCpdf14.Atoms;
	public class FDFNamedPageReferenceElement : Element {
		public FDFNamedPageReferenceElement() {
		}
		public FDFNamedPageReferenceElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
		}
		public FDFNamedPageReferenceElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
		}
		public FDFNamedPageReferenceElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// Any other option, such as Default, leaves Indirect unchanged before Create builds
			// the dictionary in the related element's host.
			if (options == CreationOptions.Indirect) Indirect = true;
			else if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntryF;
		public override bool Assign(Atom atom, IndirectObject host) {
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		public override object Clone() {
			return Element.Clone<FDFNamedPageReferenceElement>(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {am.bkj(1512998614)});
		}
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion ver;
			ver = base.GetEntryVersion(entry);
			// Base-class entries take precedence, so only keys the base does not know fall through
			// to this class's two entries.
			if (ver != PDFVersion.None) return ver;
			else if (entry == am.bkj(1512998614)) return PDFVersion.PDF10;
			else if (entry == am.bkj(1512980394)) return PDFVersion.PDF10;
			return PDFVersion.None;
		}
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// The context is held only while validating and is cleared in finally, even when
				// an exception is reported.
				ValidationContext = validation;
				validation.Start(am.bkj(1512998614));
				if (EntryName == null) validation.ReportMissingRequiredEntry();
				validation.Start(am.bkj(1512980394));
				FileSpecificationElement a_EntryF = EntryF;
				if (a_EntryF != null) a_EntryF.Validate(validation);
			}
			catch (Exception e) {
				validation.ReportException(this, e);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		public string EntryName {
			get {
				return GetString(am.bkj(1512998614));
			}
			set {
				SetString(am.bkj(1512998614), value);
			}
		}
		public FileSpecificationElement EntryF {
			get {
				if (mEntryF == null) mEntryF = GetElement<FileSpecificationElement>(am.bkj(1512980394), false, ElementFactories.FileSpecificationFactory);
				return mEntryF;
			}
			set {
				mEntryF = SetElement<FileSpecificationElement>(am.bkj(1512980394), false, ElementFactories.FileSpecificationFactory, value);
			}
		}
        public override void ClearCache() {
            base.ClearCache();
            mEntryF = null;
        }        
	}
}
