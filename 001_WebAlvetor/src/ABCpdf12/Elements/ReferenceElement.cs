/*
 * Binds a PDF dictionary that locates content in another file. It holds a file specification F, a
 * Page given as either a number or a string, and an optional two-string ID. Assign accepts only
 * dictionary atoms, so every constructor that wraps existing data throws for anything else. F and
 * ID are parsed once into cached fields. Page is cached only when it resolves to a number or a
 * string. Validate checks F recursively, requires Page, and expects ID to hold exactly two
 * entries.
 */
namespace WebAlvetor.ABCpdf12.Elements {
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Security.Cryptography;
	using WebAlvetor.ABCpdf12.Objects;
	using WebAlvetor.ABCpdf12.Atoms;
	
	/// <summary>
	/// A special dictionary for finding another file. File 'specification' used.
	/// </summary>
	public class ReferenceElement
		: Element {
		#region Entries
		/// <summary>
		/// specifies the file
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntryF;
		/// <summary>
		/// number or string is page number
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryPage;
		/// <summary>
		/// two byte strings in an array
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryID;
		#endregion Entries
		/// <summary>
		/// Creates an unbound element. Use Assign or one of the other constructors to attach it to
		/// data.
		/// </summary>
		public ReferenceElement()
			: base() {
		}
		/// <summary>
		/// Throws ArgumentException when the atom is not a dictionary or the base Assign fails.
		/// </summary>
		public ReferenceElement(WebAlvetor.ABCpdf12.Atoms.Atom atom, WebAlvetor.ABCpdf12.Objects.IndirectObject host)
			: this() {
			if (!this.Assign(atom, host)) throw new System.ArgumentException(Element.qv.atr);
		}

		public ReferenceElement(WebAlvetor.ABCpdf12.Objects.IndirectObject obj)
			: this() {
			if (!this.Assign(obj)) throw new System.ArgumentException(Element.qv.atr);
		}

		/// <summary>
		/// Default keeps the base Indirect setting, and Indirect or Direct overrides it before
		/// Create runs in the host of relation.
		/// </summary>
		public ReferenceElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		public override bool Assign(WebAlvetor.ABCpdf12.Atoms.Atom atom, WebAlvetor.ABCpdf12.Objects.IndirectObject host) {
			// The base binding runs first. The element is then accepted only if the bound atom is
			// a DictAtom, so for example an array atom makes Assign return false.
			return base.Assign(atom, host) && (Atom is DictAtom);
		}
		
		public override object Clone() {
			return Element.Clone<ReferenceElement>(this, Indirect);
		}
		
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// Both F and Page are required, and Validate reports either one when it is absent.
			entries.AddRange(new string[] {
				"F",
				"Page"
			});
		}
		
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			// The base answer wins. Only F, Page and ID fall through to PDFVersion.PDF10.
			if (version != PDFVersion.None) return version;
			switch (entry) {
				case "F": // FILE SPEC
				case "Page": // NUMBER or STRING (REQUIRED)
				case "ID": // STRING ARRAY
					version = PDFVersion.PDF10;
					break;
			}
			return version;
		}
		
		public override void Validate(Validation validation) {
			try {
				// An early return here still reaches the finally block, so Finish is always paired
				// with Start.
				if (!validation.Start(this)) return;
				base.Validate(validation);
                ValidationContext = validation;
				#region "F"
				validation.Start("F");
				FileSpecificationElement F = EntryF;
				if (F == null) validation.ReportMissingRequiredEntry();
				// F is validated through its own Validate, so problems inside the file
				// specification are reported under that element.
				if (F != null) F.Validate(validation);
				#endregion "F"
				#region "Page"
				validation.Start("Page");
				Element Page = EntryPage;
				if (Page == null) validation.ReportMissingRequiredEntry();
				// Page may be a number or a string. Each kind is only extracted, with no range or
				// format check. Any other atom type reads as null and is reported as missing.
				if (Page != null && Page.Atom is WebAlvetor.ABCpdf12.Atoms.NumAtom) {
					int Navigate = ((WebAlvetor.ABCpdf12.Atoms.NumAtom)Page.Atom).Num;
					//number... no validation
				}
				if (Page != null && Page.Atom is WebAlvetor.ABCpdf12.Atoms.StringAtom) {
					string Navigate = ((WebAlvetor.ABCpdf12.Atoms.StringAtom)Page.Atom).Text;
					//name... no validation
				}
				#endregion "Page"
				#region "ID"
				validation.Start("ID");
				IList<string> ID = EntryID;
				if (ID != null) {
					int IDCount = ID.Count;
					// ID must hold exactly two strings. For example, a single-item array reports 2
					// expected and 1 found, and its strings are then read without checks.
					if (IDCount != 2) validation.ReportIncorrectNumberOfEntries(2, IDCount);
					try {
						mEntryID.ValidationContext = this.ValidationContext;
						for (int i = 0; i < IDCount; i++) {
							string valueID = ID[i];
							//text... no validation
						}
					} finally {
						mEntryID.ValidationContext = null;
					}
				}
				#endregion "ID"
			} catch (Exception X) {
				// Exceptions are recorded for this element instead of escaping, and any entries
				// not yet checked are skipped.
				validation.ReportException(this, X);
			} finally {
                ValidationContext = null;
				validation.Finish(this);
			}
		}
		#region EntryF
		public FileSpecificationElement EntryF {
			get {
				// F is built through the file-specification factory, which decides the concrete
				// element type for the stored value.
				if (mEntryF == null) mEntryF = this.GetElement<FileSpecificationElement>("F", false, ElementFactories.FileSpecificationFactory);
				return mEntryF;
			}
			set { mEntryF = this.SetElement<FileSpecificationElement>("F", false, ElementFactories.FileSpecificationFactory, value); }
		}
		#endregion EntryF
		#region EntryPage
		public Element EntryPage {
			get {
				if (this.mEntryPage == null) {
					// The raw atom may be an indirect reference. It is resolved only to test its
					// type, while the Element is built from the unresolved atom.
					Atom a0 = this.DictAtom["Page"];
					Atom a1 = this.Host.Resolve(a0);
					if (a1 != null) {
						if (a1 is NumAtom)
							mEntryPage = new Element(a0, this.Host);
						else if (a1 is StringAtom)
							mEntryPage = new Element(a0, this.Host);
					}
				}
				// When Page is missing or of another type, the cache stays null, so every read
				// repeats the lookup and resolution.
				return mEntryPage;
			}
			set {
				// A number, a string or any other non-null element is stored through the
				// autodetect factory. Null clears the Page entry and the cache.
				if (value != null && value.Atom is NumAtom)
					mEntryPage = this.SetElement<Element>("Page", false, ElementFactories.AutodetectFactory, value);
				else if (value != null && value.Atom is StringAtom)
					mEntryPage = this.SetElement<Element>("Page", false, ElementFactories.AutodetectFactory, value);
				else if (value != null)
					mEntryPage = this.SetElement<Element>("Page", false, ElementFactories.AutodetectFactory, value);
				else
					mEntryPage = this.SetElement<Element>("Page", false, null, null);
			}
		}
		#endregion EntryPage
		#region EntryID
		public IList<string> EntryID {
			get {
				// ID is read as an atomic array of strings and cached until ClearCache or the
				// setter replaces it.
				if (mEntryID == null) mEntryID = this.GetAtomicArrayElement<string>("ID", false, AtomicTypes.Strings);
				return mEntryID;
			}
			set { mEntryID = this.SetAtomicArrayElement<string>("ID", AtomicTypes.Strings, mEntryID, value); }
		}
		#endregion EntryID
		/// <summary>
		/// Resetting mEntryPage makes the next read resolve Page again, and F and ID are parsed
		/// anew.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			this.mEntryF = null;
			this.mEntryPage = null;
			this.mEntryID = null;
		}
	} //class
} //nms
