/*
 * Wraps a PDF dictionary atom as a structure element and exposes each dictionary entry as a typed
 * property that reads from and writes to the atom through the base Element helpers. Properties
 * whose values are objects build their wrappers lazily and keep them in the protected m-prefixed
 * fields until ClearCache drops them. Validate visits every entry in a fixed order and recurses
 * into child elements. GetEntryVersion reports the PDF version each key needs. The constructors
 * either bind to an existing atom through Assign or create a new object in the host of a related
 * element.
 */
namespace WebAlvetor.ABCpdf13.Elements {
	using System;
	using System.Text;
	using System.Collections;
	using System.Collections.Generic;
	using System.Diagnostics;

	using WebAlvetor.ABCpdf13;
	using WebAlvetor.ABCpdf13.Atoms;
	using WebAlvetor.ABCpdf13.Objects;

	/// <summary>
	/// The debugger caption shows the value of EntryS, which is read live from the dictionary.
	/// </summary>
	[DebuggerDisplay("StructElem \"{EntryS}\"")]
	[DebuggerTypeProxy(typeof(DebugView))]
	public class StructureElementElement: Element {
		/// <summary>
		/// Cached wrapper for the entry that EntryP reads. It stays null until the getter first
		/// finds the entry, and ClearCache resets it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryP;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected PageObjectElement mEntryPg;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryK;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryA;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryC;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<StructureElementElement> mEntryRef;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FileSpecificationElement> mEntryAF;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NamespaceElement mEntryNS;

		/// <summary>
		/// New elements default to indirect. The other constructors chain here first, so they start
		/// from Indirect = true.
		/// </summary>
		public StructureElementElement() {
			this.Indirect = true;
		}
		/// <summary>
		/// Assign fails unless the base binding succeeds and the atom is a dictionary. A failure
		/// throws rather than leaving a half-bound wrapper.
		/// </summary>
		public StructureElementElement(WebAlvetor.ABCpdf13.Atoms.Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host): this() {
			if (!this.Assign(atom, host))
				throw new ArgumentException(StringTable.Get(1512992882));
		}
		public StructureElementElement(WebAlvetor.ABCpdf13.Objects.IndirectObject obj): this() {
			if (!this.Assign(obj))
				throw new ArgumentException(StringTable.Get(1512992830));
		}
		/// <summary>
		/// Only Indirect and Direct change the flag. With CreationOptions.Default, Indirect keeps
		/// the true set by this(). The new object is created in the same host as relation.
		/// </summary>
		public StructureElementElement(Element relation, CreationOptions options = CreationOptions.Default): this() {
			if (options == CreationOptions.Indirect)
				this.Indirect = true;
			if (options == CreationOptions.Direct)
				this.Indirect = false;

			this.Create(relation.Host);
		}
		/// <summary>
		/// The base binding runs first, and only then is the type checked. A non-dictionary atom
		/// still passes through base.Assign before false is returned.
		/// </summary>
		public override bool Assign(WebAlvetor.ABCpdf13.Atoms.Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host) {
			if (!base.Assign(atom, host))
				return false;

			return (this.Atom as DictAtom) != null;
		}
		public override object Clone() {
			return Element.Clone<StructureElementElement>(this, this.Indirect);
		}
		/// <summary>
		/// Appends the two keys that EntryS and EntryP read to whatever the base class already
		/// requires. Validate reports a missing value for exactly these two.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);

			entries.AddRange(new string[] {
				StringTable.Get(1512988249),
				StringTable.Get(1512964928)
			});
		}
		/// <summary>
		/// A non-default version from the base class wins. Otherwise the key is matched by length,
		/// then by first character, then by a full string compare. For example, "E" gives PDF15,
		/// and the 2-character key that EntryAF reads gives PDF20. A null key or any unlisted key
		/// returns default(PDFVersion).
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion v = base.GetEntryVersion(entry);

			if (v != default(PDFVersion))
				return v;

			// Every single-character key in this list except E maps to PDF10. Other one-letter
			// keys leave v at default.
			if (entry != null) {
				switch (entry.Length) {
					case 1:
						switch (entry[0]) {
							case 'A':
							case 'C':
							case 'K':
							case 'P':
							case 'R':
							case 'S':
							case 'T':
								v = PDFVersion.PDF10;
								break;
							case 'E':
								v = PDFVersion.PDF15;
								break;
						}
						break;
					// In the 2-character branch, the first letter only selects a candidate: the
					// keys read by EntryAF, EntryID, EntryNS and EntryPg. Any other 2-character
					// key starting with the same letter still falls through to default.
					case 2:
						switch (entry[0]) {
							case 'A':
								if (entry == StringTable.Get(1512994759))
									v = PDFVersion.PDF20;
								break;
							case 'I':
								if (entry == StringTable.Get(1512997238))
									v = PDFVersion.PDF10;
								break;
							case 'N':
								if (entry == StringTable.Get(1512991429))
									v = PDFVersion.PDF20;
								break;
							case 'P':
								if (entry == StringTable.Get(1513005823))
									v = PDFVersion.PDF10;
								break;
						}
						break;
					case 3:
						switch (entry[0]) {
							case 'A':
								if (entry == StringTable.Get(1513005711))
									v = PDFVersion.PDF10;
								break;
							case 'R':
								if (entry == StringTable.Get(1513007969))
									v = PDFVersion.PDF20;
								break;
						}
						break;
					// These are the keys read by EntryType (PDF10) and EntryLang (PDF14). The
					// longer cases below cover the keys of EntryPhoneme, EntryActualText and
					// EntryPhoneticAlphabet.
					case 4:
						switch (entry[0]) {
							case 'T':
								if (entry == StringTable.Get(1512978064))
									v = PDFVersion.PDF10;
								break;
							case 'L':
								if (entry == StringTable.Get(1512994795))
									v = PDFVersion.PDF14;
								break;
						}
						break;
					case 7:
						if (entry == StringTable.Get(1513016055))
							v = PDFVersion.PDF20;
						break;
					case 10:
						if (entry == StringTable.Get(1513018655))
							v = PDFVersion.PDF14;
						break;
					case 16:
						if (entry == StringTable.Get(1513016044))
							v = PDFVersion.PDF20;
						break;
					default:
						break;
				}
			}

			return v;
		}
		/// <summary>
		/// Each validation.Start call names the key that the next property reads, so reports are
		/// attributed to that entry. Any exception is reported against this element instead of
		/// propagating. Even on the early return, the finally block clears ValidationContext and
		/// calls Finish.
		/// </summary>
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this))
					return;

				base.Validate(validation);

				// Set for the duration of the walk so that nested reports and the array wrappers
				// below can reach the current validation.
				this.ValidationContext = validation;

				validation.Start(StringTable.Get(1512978064));
				string eType = this.EntryType;
				// An absent type entry is accepted. Only a present value that differs from the
				// expected name is reported.
				if (eType != StringTable.Get(1513012319) && eType != null)
					validation.ReportIncorrectEntryValue(eType);

				validation.Start(StringTable.Get(1512988249));
				if (this.EntryS == null)
					validation.ReportMissingRequiredEntry();

				validation.Start(StringTable.Get(1512964928));
				Element eP = this.EntryP;
				if (eP == null)
					validation.ReportMissingRequiredEntry();
				if (eP != null) {
					// The parent must be stored as a reference. A direct dictionary, which has no
					// Ref, is reported before the parent itself is validated.
					if (eP.Ref == null && this.ValidationContext != null)
						this.ValidationContext.ReportNotIndirectObject();

					eP.Validate(validation);
				}

				validation.Start(StringTable.Get(1512997238));
				string eID = this.EntryID;

				validation.Start(StringTable.Get(1513005823));
				PageObjectElement ePg = this.EntryPg;
				if (ePg != null) {
					if (ePg.Ref == null && this.ValidationContext != null)
						this.ValidationContext.ReportNotIndirectObject();

					ePg.Validate(validation);
				}

				validation.Start(StringTable.Get(1512981740));
				ArrayElement<Element> eK = this.EntryK;
				if (eK != null) {
					int mEntryKLen = eK.Count;
					try {
						// The EntryK getter has just filled mEntryK, so the context is attached to
						// the cached wrapper. The finally block detaches it even if a child
						// throws.
						this.mEntryK.ValidationContext = this.ValidationContext;
						for (int i = 0; i < mEntryKLen; i++) {
							Element eeK = eK[i];
							if (eeK != null) {
								eeK.Validate(validation);
							}
						}
					} finally {
							this.mEntryK.ValidationContext = null;
					}
				}

				validation.Start(StringTable.Get(1512987307));
				ArrayElement<Element> eA = this.EntryA;
				if (eA != null) {
					int mEntryALen = eA.Count;
					try {
						this.mEntryA.ValidationContext = this.ValidationContext;
						for (int i = 0; i < mEntryALen; i++) {
							Element eeA = eA[i];
							if (eeA != null) {
								eeA.Validate(validation);
							}
						}
					} finally {
							this.mEntryA.ValidationContext = null;
					}
				}

				validation.Start(StringTable.Get(1512994742));
				Element eC = this.EntryC;
				if (eC != null && eC.Atom is NameAtom) {
					string eCname = ((NameAtom)(eC.Atom)).Text;
				}
				// Only the array form of EntryC is walked item by item. The name form gets no
				// further checks here.
				if (eC != null && eC.GetType().IsGenericType && eC.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>)) {
					IList<Element> eArr = eC as IList<Element>;
					if (eArr != null) {
						int eArrLen = eArr.Count;
						for (int i = 0; i < eArrLen; i++) {
							Element eeArr = eArr[i];
							if (eeArr != null) {
								eeArr.Validate(validation);
							}
						}
					}
				}

				validation.Start(StringTable.Get(1512987189));
				int? eR = this.EntryR;
				// Only negative numbers are reported, for example R = -1 reports "-1". Zero and an
				// absent entry pass.
				if (eR != null) {
					if (eR < 0)
						validation.ReportIncorrectEntryValue(eR.ToString());
				}

				validation.Start(StringTable.Get(1512991442));
				string eT = this.EntryT;

				validation.Start(StringTable.Get(1512994795));
				string eLang = this.EntryLang;

				validation.Start(StringTable.Get(1513005711));
				string eAlt = this.EntryAlt;

				validation.Start(StringTable.Get(1512994373));
				string eE = this.EntryE;

				validation.Start(StringTable.Get(1513018655));
				string eActualText = this.EntryActualText;

				validation.Start(StringTable.Get(1513007969));
				ArrayElement<StructureElementElement> eRef = this.EntryRef;
				if (eRef != null) {
					int mEntryRefLen = eRef.Count;
					try {
						this.mEntryRef.ValidationContext = this.ValidationContext;
						for (int i = 0; i < mEntryRefLen; i++) {
							StructureElementElement eeRef = eRef[i];
							if (eeRef != null) {
								eeRef.Validate(validation);
							}
						}
					} finally {
							this.mEntryRef.ValidationContext = null;
					}
				}

				validation.Start(StringTable.Get(1512994759));
				ArrayElement<FileSpecificationElement> eAF = this.EntryAF;
				if (eAF != null) {
					int mEntryAFLen = eAF.Count;
					try {
						this.mEntryAF.ValidationContext = this.ValidationContext;
						for (int i = 0; i < mEntryAFLen; i++) {
							FileSpecificationElement eeAF = eAF[i];
							if (eeAF != null) {
								eeAF.Validate(validation);
							}
						}
					} finally {
							this.mEntryAF.ValidationContext = null;
					}
				}

				validation.Start(StringTable.Get(1512991429));
				NamespaceElement eNS = this.EntryNS;
				if (eNS != null) {
					if (eNS.Ref == null && this.ValidationContext != null)
						this.ValidationContext.ReportNotIndirectObject();

					eNS.Validate(validation);
				}

				validation.Start(StringTable.Get(1513016044));
				string ePhoneticAlphabet = this.EntryPhoneticAlphabet;

				validation.Start(StringTable.Get(1513016055));
				string ePhoneme = this.EntryPhoneme;
			} catch (Exception e) {
				validation.ReportException(this, e);
			} finally {
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}
		/// <summary>
		/// Name-valued entry. A null value is passed straight to SetName.
		/// </summary>
		public string EntryType {
			get {
				return this.GetName(StringTable.Get(1512978064));
			} set {
				this.SetName(StringTable.Get(1512978064), value);
			}
		}
		public string EntryS {
			get {
				return this.GetName(StringTable.Get(1512988249));
			} set {
				this.SetName(StringTable.Get(1512988249), value);
			}
		}
		/// <summary>
		/// The parent is resolved first so its dictionary can be inspected. When its type entry
		/// equals the specific name compared here, the parent is wrapped as a
		/// StructureTreeRootElement; any other resolved value is wrapped as a
		/// StructureElementElement. If the entry is missing, the field stays null and the lookup
		/// repeats on every get.
		/// </summary>
		public Element EntryP {
			get {
				if (this.mEntryP == null) {
					Atom atom = this.DictAtom[StringTable.Get(1512964928)];
					Atom resolved = this.Host.Resolve(atom);
					if (resolved != null) {
						if ((resolved is DictAtom) && (((DictAtom)(resolved))[StringTable.Get(1512978064)] is NameAtom) && (((NameAtom)(((DictAtom)(resolved))[StringTable.Get(1512978064)])).Text == StringTable.Get(1512990780)))
							this.mEntryP = this.GetElement<StructureTreeRootElement>(StringTable.Get(1512964928), true);
						else
							this.mEntryP = this.GetElement<StructureElementElement>(StringTable.Get(1512964928), true);
					}
				}

				return this.mEntryP;
			} set {
				// The setter chooses the wrapper by runtime type. Elements of other kinds go
				// through the autodetect factory, and null clears the entry.
				if (value is StructureElementElement)
					this.mEntryP = this.SetElement<StructureElementElement>(StringTable.Get(1512964928), true, null, value as StructureElementElement);
				else if (value is StructureTreeRootElement)
					this.mEntryP = this.SetElement<StructureTreeRootElement>(StringTable.Get(1512964928), true, null, value as StructureTreeRootElement);
				else if (value != null)
					this.mEntryP = this.SetElement<Element>(StringTable.Get(1512964928), true, ElementFactories.AutodetectFactory, value);
				else
					this.mEntryP = this.SetElement<Element>(StringTable.Get(1512964928), false, null, null);
			}
		}
		public string EntryID {
			get {
				return this.GetString(StringTable.Get(1512997238));
			} set {
				this.SetString(StringTable.Get(1512997238), value);
			}
		}
		public PageObjectElement EntryPg {
			get {
				if (this.mEntryPg == null)
					this.mEntryPg = this.GetElement<PageObjectElement>(StringTable.Get(1513005823), true);

				return this.mEntryPg;
			} set {
				this.mEntryPg = this.SetElement<PageObjectElement>(StringTable.Get(1513005823), true, null, value);
			}
		}
		/// <summary>
		/// The kids array is built through the structure-element kid factory, so each item may be a
		/// different Element subclass.
		/// </summary>
		public ArrayElement<Element> EntryK {
			get {
				if (this.mEntryK == null)
					this.mEntryK = this.GetArrayElement<Element>(StringTable.Get(1512981740), false, true, false, ElementFactories.StructureElementKidFactory);

				return this.mEntryK;
			} set {
				this.mEntryK = this.SetArrayElement<Element>(StringTable.Get(1512981740), false, true, false, ElementFactories.StructureElementKidFactory, value);
			}
		}
		public ArrayElement<Element> EntryA {
			get {
				if (this.mEntryA == null)
					this.mEntryA = this.GetArrayElement<Element>(StringTable.Get(1512987307), false, true, false, ElementFactories.AttributesElementFactory);

				return this.mEntryA;
			} set {
				this.mEntryA = this.SetArrayElement<Element>(StringTable.Get(1512987307), false, true, false, ElementFactories.AttributesElementFactory, value);
			}
		}
		/// <summary>
		/// A name value is wrapped around the raw atom rather than the resolved one. An array
		/// becomes an autodetected array. Any other resolved type leaves the field null.
		/// </summary>
		public Element EntryC {
			get {
				if (this.mEntryC == null) {
					Atom atom = this.DictAtom[StringTable.Get(1512994742)];
					Atom resolved = this.Host.Resolve(atom);
					if (resolved != null) {
						if (resolved is NameAtom)
							this.mEntryC = new Element(atom, this.Host);
						else
							if (resolved is ArrayAtom)
								this.mEntryC = this.GetArrayElement<Element>(StringTable.Get(1512994742), false, false, false, ElementFactories.AutodetectFactory);
					}
				}

				return this.mEntryC;
			} set {
				// A value whose atom is a name is stored as a single element. Every other non-null
				// value is stored through the array setter.
				if (value != null && value.Atom is NameAtom)
					this.mEntryC = this.SetElement<Element>(StringTable.Get(1512994742), false, ElementFactories.AutodetectFactory, value);
				else if (value != null)
					this.mEntryC = this.SetArrayElement<Element>(StringTable.Get(1512994742), false, false, false, ElementFactories.AutodetectFactory, value as ArrayElement<Element>);
				else
					this.mEntryC = this.SetElement<Element>(StringTable.Get(1512994742), false, null, null);
			}
		}
		public int? EntryR {
			get {
				return this.GetNum(StringTable.Get(1512987189));
			} set {
				this.SetNum(StringTable.Get(1512987189), value);
			}
		}
		public string EntryT {
			get {
				return this.GetString(StringTable.Get(1512991442));
			} set {
				this.SetString(StringTable.Get(1512991442), value);
			}
		}
		public string EntryLang {
			get {
				return this.GetString(StringTable.Get(1512994795));
			} set {
				this.SetString(StringTable.Get(1512994795), value);
			}
		}
		public string EntryAlt {
			get {
				return this.GetString(StringTable.Get(1513005711));
			} set {
				this.SetString(StringTable.Get(1513005711), value);
			}
		}
		public string EntryE {
			get {
				return this.GetString(StringTable.Get(1512994373));
			} set {
				this.SetString(StringTable.Get(1512994373), value);
			}
		}
		public string EntryActualText {
			get {
				return this.GetString(StringTable.Get(1513018655));
			} set {
				this.SetString(StringTable.Get(1513018655), value);
			}
		}
		/// <summary>
		/// Each item is typed as a StructureElementElement, and no factory is supplied.
		/// </summary>
		public ArrayElement<StructureElementElement> EntryRef {
			get {
				if (this.mEntryRef == null)
					this.mEntryRef = this.GetArrayElement<StructureElementElement>(StringTable.Get(1513007969), true, false, false, null);

				return this.mEntryRef;
			} set {
				this.mEntryRef = this.SetArrayElement<StructureElementElement>(StringTable.Get(1513007969), true, false, false, null, value);
			}
		}
		public ArrayElement<FileSpecificationElement> EntryAF {
			get {
				if (this.mEntryAF == null)
					this.mEntryAF = this.GetArrayElement<FileSpecificationElement>(StringTable.Get(1512994759), false, false, false, ElementFactories.FileSpecificationFactory);

				return this.mEntryAF;
			} set {
				this.mEntryAF = this.SetArrayElement<FileSpecificationElement>(StringTable.Get(1512994759), false, false, false, ElementFactories.FileSpecificationFactory, value);
			}
		}
		public NamespaceElement EntryNS {
			get {
				if (this.mEntryNS == null)
					this.mEntryNS = this.GetElement<NamespaceElement>(StringTable.Get(1512991429), true);

				return this.mEntryNS;
			} set {
				this.mEntryNS = this.SetElement<NamespaceElement>(StringTable.Get(1512991429), true, null, value);
			}
		}
		public string EntryPhoneticAlphabet {
			get {
				return this.GetName(StringTable.Get(1513016044));
			} set {
				this.SetName(StringTable.Get(1513016044), value);
			}
		}
		public string EntryPhoneme {
			get {
				return this.GetString(StringTable.Get(1513016055));
			} set {
				this.SetString(StringTable.Get(1513016055), value);
			}
		}
		/// <summary>
		/// Drops every cached wrapper so the next getter rebuilds it from the dictionary. Call it
		/// after the underlying atoms are replaced, or the getters return stale wrappers.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();

			this.mEntryP = null;
			this.mEntryPg = null;
			this.mEntryK = null;
			this.mEntryA = null;
			this.mEntryC = null;
			this.mEntryRef = null;
			this.mEntryAF = null;
			this.mEntryNS = null;
		}
		private sealed class DebugView {
			public DebugView(StructureElementElement structureElementElement) {
				element=structureElementElement;
			}

			private StructureElementElement element;
		}
		private static class CachedFactories {
			public static Element.Factory Factory1;
			public static Element.Factory Factory2;

			public static Element.Factory Factory3;

			public static Element.Factory Factory4;
		}
	}
}
