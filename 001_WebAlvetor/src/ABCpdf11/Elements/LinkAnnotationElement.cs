using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {

	/// <summary>
	/// Wrapper for PDF link annotation.
	/// </summary>
	public class LinkAnnotationElement : AnnotationElement {

		// underlying data - name to element references
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ActionElement mEntryA;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryDest;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected UriActionElement mEntryPA;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryQuadPoints;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected BorderStyleElement mEntryBS;

		/// <summary>
		/// Creates a new instance of a LinkAnnotationElement.
		/// </summary>
		public LinkAnnotationElement() {
			// Link annotations default to indirect objects; the relation constructor can still
			// override this through its options.
			Indirect = true;
		}

		/// <summary>
		/// Creates a new instance of a LinkAnnotationElement wrapping an atom on a host document.
		/// </summary>
		/// <param name="atom">The atom.</param>
		/// <param name="host">The host document.</param>
		/// <exception cref="System.ArgumentException">Thrown if atom is not a valid element for this object.</exception>
		public LinkAnnotationElement(Atom atom, IndirectObject host) : this() {
			// Assign rejects an unsuitable atom or host, so the wrapper never exists in a
			// half-bound state.
			if (!Assign(atom, host)) {
				throw new ArgumentException(Element.NullHostError);
			}
		}

		/// <summary>
		/// Creates a new instance of a LinkAnnotationElement wrapping an indirect object.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <exception cref="System.ArgumentException">Thrown if object is not a valid element for this object.</exception>
		public LinkAnnotationElement(IndirectObject obj) : this() {
			if (!Assign(obj)) {
				throw new ArgumentException(Element.NullObjError);
			}
		}

		/// <summary>
		/// Creates a new indirect instance of a LinkAnnotationElement on the same host as the supplied relation.
		/// </summary>
		/// <param name="relation"></param>
		/// <param name="options">Optional parameter to specify if the instance should be direct.</param>
		public LinkAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// Default leaves the indirect setting chosen by the parameterless constructor
			// untouched.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Clone the element.
		/// </summary>
		/// <returns>Clone of element.</returns>
		public override object Clone() {
			return Element.Clone<LinkAnnotationElement>(this, Indirect);
		}

		/// <summary>
		/// Get the required entries for the element.
		/// </summary>
		/// <param name="entries">List of entries to add to.</param>
		internal override void GetRequiredEntries(List<string> entries) {
			// Base entries come first so the list keeps the inherited required keys ahead of
			// Subtype.
			base.GetRequiredEntries(entries);
			entries.AddRange(
				new string[] {
					"Subtype"
				});
		}

		/// <summary>
		/// Get the PDF version that created an entry.
		/// </summary>
		/// <param name="entry">Entry to get version information for.</param>
		/// <returns>PDF version the entry was introduced in, or PDFVersion.None
		/// if information is unavailable, or the entry is not recognized.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion ret = base.GetEntryVersion(entry);
			// A version known to the base class wins; the switch only covers keys this type adds.
			if (ret > PDFVersion.None) return ret;
			switch (entry) {
				case "Subtype":
					ret = PDFVersion.PDF10;
					break;
				case "A":
					ret = PDFVersion.PDF11;
					break;
				case "Dest":
					ret = PDFVersion.PDF10;
					break;
				case "H":
					ret = PDFVersion.PDF12;
					break;
				case "PA":
					ret = PDFVersion.PDF13;
					break;
				case "QuadPoints":
					ret = PDFVersion.PDF16;
					break;
				case "BS":
					ret = PDFVersion.PDF16;
					break;
			};
			return ret;
		}

		/// <summary>
		/// Validate the element and all child elements.  Validation errors will
		/// be added to the validation object.
		/// </summary>
		/// <param name="validation">Validation context, and return validation failures.</param>
		public override void Validate(Validation validation) {
			try {
				// Start returns false when this element should not be validated again, so nested
				// or shared elements are visited once.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Child accessors read ValidationContext, so it is set only after the base class
				// has finished its own checks.
				this.ValidationContext = validation;
				{
					// required entries
					validation.Start("Subtype");
					string entrySubtype = EntrySubtype;
					if (entrySubtype == null) validation.ReportMissingRequiredEntry();
					// A missing Subtype is reported once as missing, not also as an incorrect
					// value.
					if (entrySubtype != "Link" && entrySubtype != null) validation.ReportIncorrectEntryValue(entrySubtype);

					// optional entries
					validation.Start("A");
					var entryA = EntryA; if (entryA != null) entryA.Validate(validation);
					validation.Start("Dest");
					Element entryDest = EntryDest;
					// Name and string destinations are only read here; just the final Validate
					// call reports on them.
					if (entryDest != null && entryDest.Atom is NameAtom) {
						string name = ((NameAtom)entryDest.Atom).Text;
					}
					if (entryDest != null && entryDest.Atom is StringAtom) {
						string entry = ((StringAtom)entryDest.Atom).Text;
					}
					if (entryDest != null) entryDest.Validate(validation);
					validation.Start("H");
					string entryH = EntryH;
					// H may be absent; when present it must be one of N, I, O or P.
					if (entryH != "N" && entryH != "I" && entryH != "O" && entryH != "P" && entryH != null) validation.ReportIncorrectEntryValue(entryH);
					validation.Start("PA");
					var entryPA = EntryPA; if (entryPA != null) entryPA.Validate(validation);
					validation.Start("QuadPoints");
					IList<double> entryQuadPoints = EntryQuadPoints;
					if (entryQuadPoints != null) {
						// The array wrapper reports against this context while its items are read,
						// and the finally clears it even if a read throws.
						int count = entryQuadPoints.Count; this.mEntryQuadPoints.ValidationContext = ValidationContext; try { for (int i = 0; i < count; i++) {
								double item = entryQuadPoints[i];
							} } finally { this.mEntryQuadPoints.ValidationContext = null; }
					}
					validation.Start("BS");
					var entryBS = EntryBS; if (entryBS != null) entryBS.Validate(validation);
				}
			} catch (System.Exception e) {
				// Any exception is recorded as a validation failure rather than escaping, and the
				// finally still clears the context and finishes.
				validation.ReportException(this, e);
			} finally { this.ValidationContext = null; validation.Finish(this); }
		}

		/// <summary>
		/// Get or set optional A entry (actionElement).
		/// </summary>
		public ActionElement EntryA {
			get {
				if (mEntryA == null) mEntryA = GetElement<ActionElement>("A", false, ElementFactories.AutodetectFactory);
				return mEntryA;
			}
			set {
				mEntryA = SetElement<ActionElement>(key:"A", indirect:false, factory:ElementFactories.AutodetectFactory, value:value);
			}
		}

		/// <summary>
		/// Get or set optional Dest entry (DestinationElement).
		/// </summary>
		public Element EntryDest {
			get {
				if (mEntryDest == null) {
					// The raw atom is kept for the wrapper so that an indirect reference stays
					// intact; only the resolved atom decides the type.
					Atom atomDest = DictAtom["Dest"];
					Atom resolvedAtomDest = Host.Resolve(atomDest);
					if (resolvedAtomDest != null) {
						// Name and string destinations stay plain Elements; any other value is
						// wrapped as a DestinationElement.
						if (resolvedAtomDest is NameAtom) {
							mEntryDest = new Element(atomDest, Host);
						}
						else if (resolvedAtomDest is StringAtom) {
							mEntryDest = new Element(atomDest, Host);
						}
						else {
							mEntryDest = GetElement<DestinationElement>("Dest", false, ElementFactories.AutodetectFactory);
						}
					}
				}
				return mEntryDest;
			}
			// Setting null removes the entry and clears the cache; a non-null value is stored
			// directly and never made indirect.
			set {
				if (value != null && (value.Atom is NameAtom)) {
					mEntryDest = SetElement<Element>(key:"Dest", indirect:false, factory:ElementFactories.AutodetectFactory, value:value);
				}
				else if (value != null && (value.Atom is StringAtom)) {
					mEntryDest = SetElement<Element>(key:"Dest", indirect:false, factory:ElementFactories.AutodetectFactory, value:value);
				}
				else if (value is DestinationElement) {
					mEntryDest = SetElement<DestinationElement>(key:"Dest", indirect:false, factory:ElementFactories.AutodetectFactory, value:value as DestinationElement);
				}
				else if (value != null) {
					mEntryDest = SetElement<Element>(key:"Dest", indirect:false, factory:ElementFactories.AutodetectFactory, value:value);
				}
				else {
					mEntryDest = SetElement<Element>(key:"Dest", indirect:false, factory:null, value:null);
				}
			}
		}

		/// <summary>
		/// Get or set optional H entry (name).
		/// </summary>
		public string EntryH {
			get {
				return GetName("H");
			}
			set {
				SetName("H", value);
			}
		}

		/// <summary>
		/// Get or set optional PA entry (uriActionElement).
		/// </summary>
		public UriActionElement EntryPA {
			get {
				if (mEntryPA == null) mEntryPA = GetElement<UriActionElement>("PA", false, null);
				return mEntryPA;
			}
			set {
				mEntryPA = SetElement<UriActionElement>(key:"PA", indirect:false, factory:null, value:value);
			}
		}

		/// <summary>
		/// Get or set optional QuadPoints entry (array of double).
		/// </summary>
		public IList<double> EntryQuadPoints {
			get {
				if (mEntryQuadPoints == null) mEntryQuadPoints = GetAtomicArrayElement<double>("QuadPoints", false, AtomicTypes.Numbers);
				return mEntryQuadPoints;
			}
			set {
				// The current cached array is passed so that it can be reused or replaced when the
				// new list is written.
				mEntryQuadPoints = SetAtomicArrayElement<double>("QuadPoints", AtomicTypes.Numbers, mEntryQuadPoints, value);
			}
		}

		/// <summary>
		/// Get or set optional BS entry (borderStyleElement).
		/// </summary>
		public BorderStyleElement EntryBS {
			get {
				if (mEntryBS == null) mEntryBS = GetElement<BorderStyleElement>("BS", false, null);
				return mEntryBS;
			}
			set {
				mEntryBS = SetElement<BorderStyleElement>(key:"BS", indirect:false, factory:null, value:value);
			}
		}

		/// <summary>
		/// Clear cached items.  If you modify the atoms or objects returned by element,
		/// you should clear the cache by using this method.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			// Each cached wrapper is dropped so the next get reads the dictionary again.
			this.mEntryA = null;
			this.mEntryDest = null;
			this.mEntryPA = null;
			this.mEntryQuadPoints = null;
			this.mEntryBS = null;
		}

	}
} // namespace WebAlvetor.ABCpdf11.Elements
