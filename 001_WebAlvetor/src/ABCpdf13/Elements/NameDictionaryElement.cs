/*
 * Wraps a PDF dictionary atom as a typed view of its name-tree entries. Each Entry property reads
 * its key through GetElement on first use, caches the result in a protected field, and replaces it
 * through SetElement on write. ClearCache empties every cached field so the next read fetches
 * again. GetEntryVersion gives the PDF version tied to each key, and the base class answer wins
 * when it is nonzero. Validate checks every entry in a fixed order within one validation scope.
 */
namespace WebAlvetor.ABCpdf13.Elements {
	using System;
	using System.Diagnostics;
	using WebAlvetor.ABCpdf13.Atoms;
	using WebAlvetor.ABCpdf13.Objects;

	public class NameDictionaryElement : Element {
		/// <summary>
		/// These fields cache the entry wrappers and are hidden from debugger views. A null field
		/// means the entry has not been fetched yet, was absent, or was dropped by ClearCache, so
		/// the matching getter looks it up again.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<Element> mEntryDests;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<FormXObjectElement> mEntryAP;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<JavaScriptActionElement> mEntryJavaScript;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<PageObjectElement> mEntryPages;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<PageObjectElement> mEntryTemplates;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<WebCaptureContentSetElement> mEntryIDS;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<WebCaptureContentSetElement> mEntryURLS;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<FileSpecificationElement> mEntryEmbeddedFiles;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<SlideshowElement> mEntryAlternatePresentations;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<RenditionElement> mEntryRenditions;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<StreamElement> mEntryXFAResources;
		public NameDictionaryElement()
			: base() {
		}
		/// <summary>
		/// Wraps an existing atom and throws ArgumentException when Assign returns false. Assign
		/// returns false when the base assignment fails or the atom is not a DictAtom.
		/// </summary>
		public NameDictionaryElement(Atom atom, IndirectObject host)
			: this() {
			if (!Assign(atom, host)) {
				throw new ArgumentException("NameDictionary expected");
			}
		}
		/// <summary>
		/// Wraps an indirect object and throws when Assign(obj) rejects it.
		/// </summary>
		public NameDictionaryElement(IndirectObject obj)
			: this() {
			if (!Assign(obj)) {
				throw new ArgumentException("IndirectObject not suitable");
			}
		}
		/// <summary>
		/// Builds a new dictionary in the same host as relation, so relation must not be null. With
		/// the Default option, Indirect keeps the value the base constructor gave it; only Indirect
		/// and Direct change it.
		/// </summary>
		public NameDictionaryElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			if (options == CreationOptions.Indirect) {
				Indirect = true;
			}
			if (options == CreationOptions.Direct) {
				Indirect = false;
			}
			Create(relation.Host);
		}
		public override bool Assign(Atom atom, IndirectObject host) {
			// Both conditions must hold: the base assignment must succeed and the stored Atom must
			// be a dictionary. A false result here is what makes the constructors throw.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		public override object Clone() {
			// The clone keeps this element's current Indirect setting.
			return Clone<NameDictionaryElement>(this, Indirect);
		}
		/// <summary>
		/// A nonzero base result is returned unchanged. Keys not listed in the switch fall through
		/// with version 0. For example, "EmbeddedFiles" gives PDF14, while "Foo" gives 0 unless the
		/// base class knows it.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != 0) {
				return version;
			}

			switch (entry) {
				case "Dests":
					version = PDFVersion.PDF12;
					break;
				case "AP":
					version = PDFVersion.PDF13;
					break;
				case "JavaScript":
					version = PDFVersion.PDF13;
					break;
				case "Pages":
					version = PDFVersion.PDF13;
					break;
				case "Templates":
					version = PDFVersion.PDF13;
					break;
				case "IDS":
					version = PDFVersion.PDF13;
					break;
				case "URLS":
					version = PDFVersion.PDF13;
					break;
				case "EmbeddedFiles":
					version = PDFVersion.PDF14;
					break;
				case "AlternatePresentations":
					// The bitwise OR combines the 1.4 version with the PDF 2.0 deprecation flag in
					// one value.
					version = PDFVersion.PDF14 | PDFVersion.PDF20Deprecated;
					break;
				case "Renditions":
					version = PDFVersion.PDF15;
					break;
				case "XFAResources":
					// This key maps to an extension level of PDF 1.7 rather than to a base version
					// number.
					version = PDFVersion.PDF17Extension3;
					break;
			}
			return version;
		}
		/// <summary>
		/// The early return when Start(this) is false still passes through finally, so Finish(this)
		/// is called and ValidationContext is cleared in every case.
		/// </summary>
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) {
					return;
				}
				base.Validate(validation);
				// ValidationContext is set only after base validation and is reset in finally. It
				// therefore refers to this run only while the entries are checked.
				ValidationContext = validation;
				// Start is called for each key even when that entry is absent. The keys are
				// checked in the same order as the fields are declared.
				validation.Start("Dests");
				// Going through the property rather than the field fetches and caches the entry if
				// it is not loaded yet.
				NameTreeNodeElement<Element> Dests = EntryDests;
				if (Dests != null) {
					Dests.Validate(validation);
				}
				validation.Start("AP");
				NameTreeNodeElement<FormXObjectElement> AP = EntryAP;
				if (AP != null) {
					AP.Validate(validation);
				}
				validation.Start("JavaScript");
				NameTreeNodeElement<JavaScriptActionElement> JavaScript = EntryJavaScript;
				if (JavaScript != null) {
					JavaScript.Validate(validation);
				}
				validation.Start("Pages");
				NameTreeNodeElement<PageObjectElement> Pages = EntryPages;
				if (Pages != null) {
					Pages.Validate(validation);
				}
				validation.Start("Templates");
				NameTreeNodeElement<PageObjectElement> Templates = EntryTemplates;
				if (Templates != null) {
					Templates.Validate(validation);
				}
				validation.Start("IDS");
				NameTreeNodeElement<WebCaptureContentSetElement> IDS = EntryIDS;
				if (IDS != null) {
					IDS.Validate(validation);
				}
				validation.Start("URLS");
				NameTreeNodeElement<WebCaptureContentSetElement> URLS = EntryURLS;
				if (URLS != null) {
					URLS.Validate(validation);
				}
				validation.Start("EmbeddedFiles");
				NameTreeNodeElement<FileSpecificationElement> EmbeddedFiles = EntryEmbeddedFiles;
				if (EmbeddedFiles != null) {
					EmbeddedFiles.Validate(validation);
				}
				validation.Start("AlternatePresentations");
				NameTreeNodeElement<SlideshowElement> AlternatePresentations = EntryAlternatePresentations;
				if (AlternatePresentations != null) {
					AlternatePresentations.Validate(validation);
				}
				validation.Start("Renditions");
				NameTreeNodeElement<RenditionElement> Renditions = EntryRenditions;
				if (Renditions != null) {
					Renditions.Validate(validation);
				}
				validation.Start("XFAResources");
				NameTreeNodeElement<StreamElement> XFAResources = EntryXFAResources;
				if (XFAResources != null) {
					XFAResources.Validate(validation);
				}
			} catch (Exception e) {
				validation.ReportException(this, e);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		/// <summary>
		/// Only this getter sets a real factory, so the values in the Dests tree are built by
		/// NamedDestinationFactory. If GetElement returns null because the entry is absent, the
		/// field stays null and every read repeats the lookup.
		/// </summary>
		public NameTreeNodeElement<Element> EntryDests {
			get {
				if (mEntryDests == null) {
					mEntryDests = GetElement<NameTreeNodeElement<Element>>("Dests", false, null);
					if (mEntryDests != null) {
						mEntryDests.ElementFactory = ElementFactories.NamedDestinationFactory;
					}
				}
				return mEntryDests;
			}
			set {
				// The cache holds whatever SetElement returns, not necessarily the value that was
				// passed in.
				mEntryDests = SetElement<NameTreeNodeElement<Element>>("Dests", false, null, value);
			}
		}
		public NameTreeNodeElement<FormXObjectElement> EntryAP {
			get {
				if (mEntryAP == null) {
					mEntryAP = GetElement<NameTreeNodeElement<FormXObjectElement>>("AP", false, null);
					if (mEntryAP != null) {
						// Unlike Dests, these trees get no factory; ElementFactory is set to null
						// each time the entry is fetched.
						mEntryAP.ElementFactory = null;
					}
				}
				return mEntryAP;
			}
			set {
				mEntryAP = SetElement<NameTreeNodeElement<FormXObjectElement>>("AP", false, null, value);
			}
		}
		public NameTreeNodeElement<JavaScriptActionElement> EntryJavaScript {
			get {
				if (mEntryJavaScript == null) {
					mEntryJavaScript = GetElement<NameTreeNodeElement<JavaScriptActionElement>>("JavaScript", false, null);
					if (mEntryJavaScript != null) {
						mEntryJavaScript.ElementFactory = null;
					}
				}
				return mEntryJavaScript;
			}
			set {
				mEntryJavaScript = SetElement<NameTreeNodeElement<JavaScriptActionElement>>("JavaScript", false, null, value);
			}
		}
		public NameTreeNodeElement<PageObjectElement> EntryPages {
			get {
				if (mEntryPages == null) {
					mEntryPages = GetElement<NameTreeNodeElement<PageObjectElement>>("Pages", false, null);
					if (mEntryPages != null) {
						mEntryPages.ElementFactory = null;
					}
				}
				return mEntryPages;
			}
			set {
				mEntryPages = SetElement<NameTreeNodeElement<PageObjectElement>>("Pages", false, null, value);
			}
		}
		public NameTreeNodeElement<PageObjectElement> EntryTemplates {
			get {
				if (mEntryTemplates == null) {
					mEntryTemplates = GetElement<NameTreeNodeElement<PageObjectElement>>("Templates", false, null);
					if (mEntryTemplates != null) {
						mEntryTemplates.ElementFactory = null;
					}
				}
				return mEntryTemplates;
			}
			set {
				mEntryTemplates = SetElement<NameTreeNodeElement<PageObjectElement>>("Templates", false, null, value);
			}
		}
		public NameTreeNodeElement<WebCaptureContentSetElement> EntryIDS {
			get {
				if (mEntryIDS == null) {
					mEntryIDS = GetElement<NameTreeNodeElement<WebCaptureContentSetElement>>("IDS", false, null);
					if (mEntryIDS != null) {
						mEntryIDS.ElementFactory = null;
					}
				}
				return mEntryIDS;
			}
			set {
				mEntryIDS = SetElement<NameTreeNodeElement<WebCaptureContentSetElement>>("IDS", false, null, value);
			}
		}
		public NameTreeNodeElement<WebCaptureContentSetElement> EntryURLS {
			get {
				if (mEntryURLS == null) {
					mEntryURLS = GetElement<NameTreeNodeElement<WebCaptureContentSetElement>>("URLS", false, null);
					if (mEntryURLS != null) {
						mEntryURLS.ElementFactory = null;
					}
				}
				return mEntryURLS;
			}
			set {
				mEntryURLS = SetElement<NameTreeNodeElement<WebCaptureContentSetElement>>("URLS", false, null, value);
			}
		}
		public NameTreeNodeElement<FileSpecificationElement> EntryEmbeddedFiles {
			get {
				if (mEntryEmbeddedFiles == null) {
					mEntryEmbeddedFiles = GetElement<NameTreeNodeElement<FileSpecificationElement>>("EmbeddedFiles", false, null);
					if (mEntryEmbeddedFiles != null) {
						mEntryEmbeddedFiles.ElementFactory = null;
					}
				}
				return mEntryEmbeddedFiles;
			}
			set {
				mEntryEmbeddedFiles = SetElement<NameTreeNodeElement<FileSpecificationElement>>("EmbeddedFiles", false, null, value);
			}
		}
		public NameTreeNodeElement<SlideshowElement> EntryAlternatePresentations {
			get {
				if (mEntryAlternatePresentations == null) {
					mEntryAlternatePresentations = GetElement<NameTreeNodeElement<SlideshowElement>>("AlternatePresentations", false, null);
					if (mEntryAlternatePresentations != null) {
						mEntryAlternatePresentations.ElementFactory = null;
					}
				}
				return mEntryAlternatePresentations;
			}
			set {
				mEntryAlternatePresentations = SetElement<NameTreeNodeElement<SlideshowElement>>("AlternatePresentations", false, null, value);
			}
		}
		public NameTreeNodeElement<RenditionElement> EntryRenditions {
			get {
				if (mEntryRenditions == null) {
					mEntryRenditions = GetElement<NameTreeNodeElement<RenditionElement>>("Renditions", false, null);
					if (mEntryRenditions != null) {
						mEntryRenditions.ElementFactory = null;
					}
				}
				return mEntryRenditions;
			}
			set {
				mEntryRenditions = SetElement<NameTreeNodeElement<RenditionElement>>("Renditions", false, null, value);
			}
		}
		public NameTreeNodeElement<StreamElement> EntryXFAResources {
			get {
				if (mEntryXFAResources == null) {
					mEntryXFAResources = GetElement<NameTreeNodeElement<StreamElement>>("XFAResources", false, null);
					if (mEntryXFAResources != null) {
						mEntryXFAResources.ElementFactory = null;
					}
				}
				return mEntryXFAResources;
			}
			set {
				mEntryXFAResources = SetElement<NameTreeNodeElement<StreamElement>>("XFAResources", false, null, value);
			}
		}
		/// <summary>
		/// Runs the base clear first, then drops all eleven cached entries, so the next property
		/// read goes back to the dictionary. Call it when the dictionary changes other than through
		/// these setters.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntryDests = null;
			mEntryAP = null;
			mEntryJavaScript = null;
			mEntryPages = null;
			mEntryTemplates = null;
			mEntryIDS = null;
			mEntryURLS = null;
			mEntryEmbeddedFiles = null;
			mEntryAlternatePresentations = null;
			mEntryRenditions = null;
			mEntryXFAResources = null;
		}
	}
}
