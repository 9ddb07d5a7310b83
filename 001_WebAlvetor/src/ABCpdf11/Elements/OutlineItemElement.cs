using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Operations;
using WebAlvetor.ABCpdf11.Internal;

namespace WebAlvetor.ABCpdf11.Elements {
	/// <summary>Defines an element that represents an outline item.</summary>
	public class OutlineItemElement : Element {
		#region Constructors
		/// <summary>
		/// Outline items default to indirect objects, because Prev, Next, First, Last and Parent
		/// link items to one another by reference and validation reports a non-indirect item.
		/// </summary>
		public OutlineItemElement() {
			Indirect = true;
		}
		/// <summary>Initializes a new instance of the <c>OutlineItemElement</c> class from an existing <see cref="WebAlvetor.ABCpdf11.Atoms.Atom"/> and <see cref="WebAlvetor.ABCpdf11.Objects.IndirectObject"/>.</summary>
		/// <param name="atom">The atom to create the instance from.</param>
		/// <param name="host">The indirect object to create the instance from.</param>
		public OutlineItemElement(Atom atom, IndirectObject host) : this() {
			// Assign fails when the atom is not a dictionary, so an item can never wrap a
			// non-dictionary value; the constructor turns that failure into an exception.
			if (!Assign(atom, host)) throw new ArgumentException("Init");
		}
		/// <summary>Initializes a new instance of the <c>OutlineItemElement</c> class from an existing <see cref="WebAlvetor.ABCpdf11.Objects.IndirectObject"/>.</summary>
		/// <param name="obj">The indirect object to create the instance from.</param>
		public OutlineItemElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException("Init");
		}
		/// <summary>Initializes a new instance of the <c>OutlineItemElement</c> class from an existing <see cref="WebAlvetor.ABCpdf11.Elements.Element"/> with <see cref="WebAlvetor.ABCpdf11.Elements.CreationOptions"/>.</summary>
		/// <param name="relation">The object to create the instance from.</param>
		/// <param name="options">The creation options to use.</param>
		public OutlineItemElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// Default leaves the indirect setting from the parameterless constructor in place, so
			// an item is indirect unless Direct is asked for.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			// The new dictionary is created in the same host as the relation, so references
			// between them stay inside one document.
			Create(relation.Host);
		}
		#endregion
		#region Atomable Members
		/// <summary>Assigns an existing <see cref="WebAlvetor.ABCpdf11.Atoms.Atom"/> and <see cref="WebAlvetor.ABCpdf11.Objects.IndirectObject"/> instance to the element.</summary>
		/// <param name="atom">The atom to assign from.</param>
		/// <param name="host">The indirect object to assign from.</param>
		public override bool Assign(Atom atom, IndirectObject host) {
			// Base assignment runs first so that Atom is set before the dictionary type test reads
			// it.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		/// <summary>Returns a deep copy of this element.</summary>
		public override object Clone() {
			return Clone<OutlineItemElement>(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// Count is listed even though it is only needed when the item has open descendants, so
			// callers that use this list treat it as always expected.
			entries.AddRange(new string[] {
				"Title",
				"Parent",
				"Prev",
				"Next",
				"First",
				"Last",
				"Count"
			});
		}
		/// <summary>Gets the earliest PDF version that supports use of the entry.</summary>
		/// <param name="entry">The entry to check.</param>
		public override PDFVersion GetEntryVersion(string entry) {
			// The base class answers first for entries it knows; only when it returns NA do the
			// outline-specific versions apply.
			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret != PDFVersion.NA) return ret;
			switch (entry) {
				case "Title": return PDFVersion.PDF10;
				case "Parent": return PDFVersion.PDF10;
				case "Prev": return PDFVersion.PDF10;
				case "Next": return PDFVersion.PDF10;
				case "First": return PDFVersion.PDF10;
				case "Last": return PDFVersion.PDF10;
				case "Count": return PDFVersion.PDF10;
				case "Dest": return PDFVersion.PDF10;
				case "A": return PDFVersion.PDF11;
				case "SE": return PDFVersion.PDF13;
				case "C": return PDFVersion.PDF14;
				case "F": return PDFVersion.PDF14;
			}
			// An unknown entry falls through and returns NA from the base call.
			return ret;
		}

		#endregion
		#region BaseElementable Members
		/// <summary>Validates the element checking required entries and value types.</summary>
		/// <param name="validation">The current document validation.</param>
		public override void Validate(Validation validation) {
			try {
				// Start returns false when this element should not be validated again, which stops
				// endless recursion through the Prev, Next and Parent links.
				if (!validation.Start(this)) return;

				base.Validate(validation);
				// Set after base validation so that the nested not-indirect reports below use this
				// element's context; the finally block always clears it.
				ValidationContext = validation;

				validation.Start("Title");
				// type Text
				if (EntryTitle == null) validation.ReportMissingRequiredEntry();
				

				validation.Start("Parent");
				// Parent is validated without an indirect check, because the getter can resolve it
				// either to the outline root or to another item.
				var entryParent = EntryParent; 
				if (entryParent != null) { entryParent.Validate(validation); }
				
				
				validation.Start("Prev");
				var entryPrev = EntryPrev;
				// A Prev item held directly rather than by reference is reported but still
				// validated.
				if (entryPrev != null) { if (entryPrev.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject(); entryPrev.Validate(validation); }
				
				
				validation.Start("Next");
				var entryNext = EntryNext;
				if (entryNext != null) { if (entryNext.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject(); entryNext.Validate(validation); }
				
				
				validation.Start("First");
				var entryFirst = EntryFirst;
				if (entryFirst != null) { if (entryFirst.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject(); entryFirst.Validate(validation); }
				
				
				validation.Start("Last");
				var entryLast = EntryLast;
				if (entryLast != null) { if (entryLast.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject(); entryLast.Validate(validation); }
				
				
				// Count and F are only read here; no range or value check is made on them.
				validation.Start("Count");
				// type integer
				var entryCount = EntryCount;
				
				
				validation.Start("Dest");
				Element entryDest = EntryDest;
				// A named or string destination is only read as text; its content is not checked.
				if (entryDest != null && entryDest.Atom is NameAtom element) { string v1 = element.Text; }
				if (entryDest != null && entryDest.Atom is StringAtom element1) { string v2 = element1.Text; }
				if (entryDest != null) entryDest.Validate(validation);
				
				
				validation.Start("A");
				var entryA = EntryA;
				if (entryA != null) { entryA.Validate(validation); }
				
				
				validation.Start("SE");
				var entrySE = EntrySE;
				if (entrySE != null) { if (entrySE.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject(); entrySE.Validate(validation); }
				
				
				validation.Start("C");
				var entryC = EntryC;
				if (entryC != null) {
					// Taken once because the loop bound and the length check both use it.
					var _entryC_count = entryC.Count; //array length - avoid calling multiple times
					// A wrong length is reported, but the loop still checks whichever components
					// are present.
					if (_entryC_count != 3)
						validation.ReportIncorrectNumberOfEntries(3, _entryC_count);
					try { 
						// The array shares this element's context so that errors found while
						// reading its items are reported against C; the finally block detaches it
						// even if a read throws.
						mEntryC.ValidationContext = ValidationContext; //copy list's context
						for (int e = 0; e < _entryC_count; ++e) { //explicit count loop (not foreach) to also report array errors
							var entryCItem = entryC[e];
							// Each colour component must lie in 0 to 1; for example 1.5 and -0.2
							// are each reported as incorrect values.
							if (entryCItem < 0) validation.ReportIncorrectEntryValue(entryCItem.ToString());
							if (entryCItem > 1) validation.ReportIncorrectEntryValue(entryCItem.ToString());
						}
					} finally {
						mEntryC.ValidationContext = null;
					}
				}
				
				
				validation.Start("F");
				// type integer
				// flags
				var entryF = EntryF;
				
			} catch (Exception e) {
				// Any exception is turned into a validation report, so one bad entry never aborts
				// validation of the whole document.
				validation.ReportException(this, e);
			} finally {
				ValidationContext = null;
				// Finish always pairs with the Start above, including on the early return.
				validation.Finish(this);
			}
		}
		#endregion
		#region Entries
		/// <summary><para>Entry <c>Title</c>, required for indirect, text string, (see spec). Get/Set for direct access. GetEntryTitle/SetEntryTitle for autohosted access.</para><para>(PDF 1.0) The text that is displayed on the screen for this item.</para></summary>
		public string EntryTitle {
			get { return GetString("Title"); }
			set { SetString("Title", value); }
		}

		/// <summary><para>Entry <c>Parent</c>, required for indirect, (see spec). Get/Set for direct access. GetEntryParent/SetEntryParent for autohosted access.</para><para>(Present only in the first item in the outline; required there; PDF 1.0) The immediate parent of this item in the outline hierarchy.</para></summary>
		public Element EntryParent {
			get {
				// The cache is filled only once; ClearCache must be called after the underlying
				// dictionary changes elsewhere.
				if (mEntryParent == null) {
					var a = DictAtom["Parent"];
					var h = Host.Resolve(a);
					if (h != null) {
						// A parent whose own dictionary has no Parent entry is taken to be the
						// outline root; any other parent is read as an outline item.
						mEntryParent = h is DictAtom d && d["Parent"] == null ? (Element)GetElement<OutlineElement>("Parent", true) : GetElement<OutlineItemElement>("Parent", true);
					}
				}
				return mEntryParent;
			}
			set {
				// The typed cases keep the cached value's type; null removes the entry.
				if (value is OutlineElement oe) mEntryParent = SetElement<OutlineElement>("Parent", true, null, oe);
				else if (value is OutlineItemElement ie) mEntryParent = SetElement<OutlineItemElement>("Parent", true, null, ie);
				else if (value != null) mEntryParent = SetElement<Element>("Parent", true, ElementFactories.AutodetectFactory, value);
				else mEntryParent = SetElement<Element>("Parent", false, null, null); // type: Gek.CrossRefElement
			}
		}

		/// <summary><para>Entry <c>Prev</c>, indirect, (see spec). Get/Set for direct access. GetEntryPrev/SetEntryPrev for autohosted access.</para><para>(PDF 1.0) The previous item at the same level as this one.</para></summary>
		public OutlineItemElement EntryPrev {
			get { 
				if (mEntryPrev == null) mEntryPrev = GetElement<OutlineItemElement>("Prev", true); 
				return mEntryPrev; 
			}
			set { mEntryPrev = SetElement<OutlineItemElement>("Prev", true, null, value); }
		}

		/// <summary><para>Entry <c>Next</c>, indirect, (see spec). Get/Set for direct access. GetEntryNext/SetEntryNext for autohosted access.</para><para>(PDF 1.0) The next item at the same level as this one.</para></summary>
		public OutlineItemElement EntryNext {
			get { 
				if (mEntryNext == null) mEntryNext = GetElement<OutlineItemElement>("Next", true); 
				return mEntryNext; 
			}
			set { mEntryNext = SetElement<OutlineItemElement>("Next", true, null, value); }
		}

		/// <summary><para>Entry <c>First</c>, indirect, required for indirect, (see spec). Get/Set for direct access. GetEntryFirst/SetEntryFirst for autohosted access.</para><para>(Required if there are any subordinate items, otherwise prohibited; PDF 1.0) The first of this item’s immediate children in the outline hierarchy.</para></summary>
		public OutlineItemElement EntryFirst {
			get { 
				if (mEntryFirst == null) mEntryFirst = GetElement<OutlineItemElement>("First", true); 
				return mEntryFirst; 
			}
			set { mEntryFirst = SetElement<OutlineItemElement>("First", true, null, value); }
		}

		/// <summary><para>Entry <c>Last</c>, indirect, required for indirect, (see spec). Get/Set for direct access. GetEntryLast/SetEntryLast for autohosted access.</para><para>(Required if there are any subordinate items, otherwise prohibited; PDF 1.0) The last of this item’s immediate children in the outline hierarchy.</para></summary>
		public OutlineItemElement EntryLast {
			get { 
				if (mEntryLast == null) mEntryLast = GetElement<OutlineItemElement>("Last", true); 
				return mEntryLast; 
			}
			set { mEntryLast = SetElement<OutlineItemElement>("Last", true, null, value); }
		}

		/// <summary><para>Entry <c>Count</c>, required for indirect, integer, (see spec). Get/Set for direct access. GetEntryCount/SetEntryCount for autohosted access.</para><para>(Required if the item has any open descendants, PDF 1.0) If the item is open, the absolute value of this entry is the total number of its open descendents at all levels of the outline.</para></summary>
		public int? EntryCount {
			get { return GetNum("Count"); }
			set { SetNum("Count", value); }
		}

		/// <summary><para>Entry <c>Dest</c>, (see spec). Get/Set for direct access. GetEntryDest/SetEntryDest for autohosted access.</para><para>(Prohibited if A is present; else optional, PDF 1.0) The destination that shall be displayed when this item is activated.</para></summary>
		public Element EntryDest {
			get {
				if (mEntryDest == null) {
					var a = DictAtom["Dest"];
					var h = Host.Resolve(a);
					if (h != null) {
						// A name or string destination is wrapped in a plain Element instead of a
						// DestinationElement, because it refers to a named destination rather than
						// holding an explicit one.
						if (h is NameAtom) {
							mEntryDest = new Element(a, Host);
						} else if (h is StringAtom) {
							mEntryDest = new Element(a, Host);
						} else {
							mEntryDest = GetElement<DestinationElement>("Dest", false, ElementFactories.AutodetectFactory);
						}
					}
				}
				return mEntryDest;
			}
			set {
				// A name or string value is stored as it is; only other values are treated as
				// destination elements.
				if (value != null && value.Atom is NameAtom) mEntryDest = SetElement<Element>("Dest", false, ElementFactories.AutodetectFactory, value);
				else if (value != null && value.Atom is StringAtom) mEntryDest = SetElement<Element>("Dest", false, ElementFactories.AutodetectFactory, value);
				else if (value is DestinationElement de) mEntryDest = SetElement<DestinationElement>("Dest", false, ElementFactories.AutodetectFactory, de);
				else if (value != null) mEntryDest = SetElement<Element>("Dest", false, ElementFactories.AutodetectFactory, value); // type: any, autodetect
				else mEntryDest = SetElement<Element>("Dest", false, null, null); // type: Gek.CrossRefElement
			}
		}

		/// <summary><para>Entry <c>A</c>, (see spec). Get/Set for direct access. GetEntryA/SetEntryA for autohosted access.</para><para>(Prohibited if Dest is present; else optional, PDF 1.1) The action that shall be performed when this item is activated.</para></summary>
		public ActionElement EntryA {
			get { 
				if (mEntryA == null) mEntryA = GetElement<ActionElement>("A", false, ElementFactories.AutodetectFactory); 
				return mEntryA; 
			}
			set { mEntryA = SetElement<ActionElement>("A", false, ElementFactories.AutodetectFactory, value); } // type: PDFDictionary
		}

		/// <summary><para>Entry <c>SE</c>, indirect, (see spec). Get/Set for direct access. GetEntrySE/SetEntrySE for autohosted access.</para><para>(PDF 1.3) A structure element to which this outline item refers.</para></summary>
		public Element EntrySE {
			get {
				if (mEntrySE == null) {
					var a = DictAtom["SE"];
					var h = Host.Resolve(a);
					if (h != null) {
						// An SE dictionary whose Type is StructTreeRoot is read as the structure
						// tree root; anything else is read as a structure element.
						mEntrySE = h is DictAtom d && d["Type"] is NameAtom n && n.Text == "StructTreeRoot" ? (Element)GetElement<StructureTreeRootElement>("SE", true) : GetElement<StructureElementElement>("SE", true);
					}
				}
				return mEntrySE;
			}
			set {
				if (value is StructureElementElement se) mEntrySE = SetElement<StructureElementElement>("SE", true, null, se);
				else if (value is StructureTreeRootElement tre) mEntrySE = SetElement<StructureTreeRootElement>("SE", true, null, tre);
				else if (value != null) mEntrySE = SetElement<Element>("SE", true, ElementFactories.AutodetectFactory, value); // type: Gek.CrossRefElement, autodetect
				else mEntrySE = SetElement<Element>("SE", false, null, null); // type: Gek.CrossRefElement
			}
		}

		/// <summary><para>Entry <c>C</c>, (see spec). Get/Set for direct access. GetEntryC/SetEntryC for autohosted access.</para><para>(PDF 1.4) An array of three numbers in the range 0.0 to 1.0, representing the components in the DeviceRGB colour space of the colour to be used for the outline item’s text.</para></summary>
		public IList<double> EntryC {
			get {
				if (mEntryC == null) mEntryC = GetAtomicArrayElement<double>("C", false, AtomicTypes.Numbers); 
				return mEntryC;
			}
			// The current cached array is passed in so the setter can reuse or replace it.
			set { mEntryC = SetAtomicArrayElement<double>("C", AtomicTypes.Numbers, mEntryC, value); }  // type: array
		}

		/// <summary><para>Entry <c>F</c>, integer, flags, (see spec). Get/Set for direct access. GetEntryF/SetEntryF for autohosted access.</para><para>(PDF 1.4) A flags word specifying various characteristics of the outline item. Bit 1 (Italic): If set, display this outline item in italic type. Bit 2 (Bold): If set, display this outline item in bold type.</para></summary>
		public int? EntryF {
			get { return GetNum("F"); }
			set { SetNum("F", value); }
		}

		#endregion
		#region Variables

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryParent;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected OutlineItemElement mEntryPrev;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected OutlineItemElement mEntryNext;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected OutlineItemElement mEntryFirst;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected OutlineItemElement mEntryLast;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryDest;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ActionElement mEntryA;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntrySE;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryC;
		#endregion
		#region ClearCache

		/// <summary>
		/// The base cache is cleared first; every cached child is then dropped so the next getter
		/// reads the dictionary again.
		/// </summary>
		public override void ClearCache() {
			 base.ClearCache();
			mEntryParent = null;
			mEntryPrev = null;
			mEntryNext = null;
			mEntryFirst = null;
			mEntryLast = null;
			mEntryDest = null;
			mEntryA = null;
			mEntrySE = null;
			mEntryC = null;
		}
		#endregion
	}
}
