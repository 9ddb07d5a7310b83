/*
 * Wraps a PDF annotation dictionary as an element, giving typed get/set access to its entries.
 * Entries that hold child objects are wrapped lazily: the first get builds a wrapper and caches it
 * in an m-field, a set stores the wrapper that SetElement returns, and ClearCache drops them all.
 * GetEntryVersion maps each entry name to the PDF version that introduced it. Validate walks the
 * entries in a fixed order, opening a validation step per key and recursing into child elements.
 * Each constructor either wraps an existing atom or object, throwing when Assign rejects it, or
 * creates a new dictionary in a related element's host.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Atoms;

namespace WebAlvetor.ABCpdf13.Elements {
	/// <summary>
	/// PDF Annotation Element.
	/// </summary>
	public class AnnotationElement : Element {

		static class FactoryCache {
			public static Element.Factory First;
			public static Element.Factory Second;
		}


		/// <summary>
		/// Caches for the entries that wrap child elements, so repeated getter calls return the
		/// same wrapper object; each is filled on first read, replaced by its setter and reset by
		/// ClearCache.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryRect;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected PageObjectElement mEntryP;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AppearanceElement mEntryAP;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryBorder;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryC;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryOC;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FileSpecificationElement> mEntryAF;



		/// <summary>
		/// Create a new annotation element.
		/// </summary>
		public AnnotationElement() {
			// Annotations start out indirect; only the relation constructor can change this,
			// through its options.
			Indirect = true;
		}

		/// <summary>
		/// Create a new annotation element from an atom and host.
		/// </summary>
		public AnnotationElement(Atom atom, IndirectObject host) : this() {
			// Assign fails for a non-dictionary atom (see the override below), so such input ends
			// in an ArgumentException rather than a half-built element.
			if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
		}
		/// <summary>
		/// Create a new annotation element from an indirect object.
		/// </summary>
		/// <param name="obj">An annotation with which to initialize the element.</param>
		public AnnotationElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
		}
		/// <summary>
		/// Create a new annotation element from an existing element.
		/// </summary>
		/// <param name="relation">The DictElement against which to create</param>
		/// <param name="options">Creation options to configure the new object.</param>
		public AnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// CreationOptions.Default matches neither test and keeps the Indirect = true set by
			// this(); a null relation fails at relation.Host.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		public override bool Assign(Atom atom, IndirectObject host) {
			// The base assignment runs first; the result is then rejected unless the assigned atom
			// is a DictAtom.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>
		/// Create a copy of the current object.
		/// </summary>
		/// <returns>A copy of the current object.</returns>
		public override object Clone() {
			// The copy keeps this element's current Indirect setting.
			return Clone<AnnotationElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// Adds six keys to the base list; they are the same keys read by EntrySubtype,
			// EntryRect, EntryP, EntryAS, EntryStructParent and EntryPage.
			entries.AddRange(new string[] { am.bkj(1512964490), am.bkj(1512994341), am.bkj(1512964928), am.bkj(1512994352), am.bkj(1512994313), am.bkj(1512994332) });
		}
		/// <summary>
		/// Get the PDF version applicable to a specific entry.
		/// </summary>
		/// <param name="entry">The name of the entry.</param>
		/// <returns>The PDF version applicable to a specific entry.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			// A nonzero base result wins, so the base class decides for its own entries; an entry
			// matched by no test below returns that zero result.
			PDFVersion res = base.GetEntryVersion(entry);
			if (res != 0) return res;
			if (entry == am.bkj(1512978064)) return PDFVersion.PDF10;
			if (entry == am.bkj(1512964490)) return PDFVersion.PDF10;
			if (entry == am.bkj(1512994341)) return PDFVersion.PDF10;
			if (entry == am.bkj(1512994790)) return PDFVersion.PDF10;
			if (entry == am.bkj(1512964928)) return PDFVersion.PDF13;
			if (entry == am.bkj(1512994801)) return PDFVersion.PDF14;
			if (entry == am.bkj(1512994750)) return PDFVersion.PDF11;
			if (entry == am.bkj(1512980394)) return PDFVersion.PDF11;
			// The appearance entry's version is not fixed: GetAppearanceVersion may add the
			// PDF20Deprecated flag.
			if (entry == am.bkj(1512976453)) return GetAppearanceVersion(PDFVersion.PDF12);
			if (entry == am.bkj(1512994352)) return PDFVersion.PDF12;
			if (entry == am.bkj(1512964962)) return PDFVersion.PDF10;
			if (entry == am.bkj(1512994742)) return PDFVersion.PDF11;
			if (entry == am.bkj(1512994313)) return PDFVersion.PDF13;
			if (entry == am.bkj(1512994458)) return PDFVersion.PDF15;
			if (entry == am.bkj(1512994332)) return PDFVersion.PDF10;
			if (entry == am.bkj(1512994759)) return PDFVersion.PDF20;
			if (entry == am.bkj(1512994780)) return PDFVersion.PDF20;
			if (entry == am.bkj(1512994773)) return PDFVersion.PDF20;
			if (entry == am.bkj(1512994766)) return PDFVersion.PDF20;
			if (entry == am.bkj(1512994795)) return PDFVersion.PDF20;
			return res;
		}
		/// <summary>
		/// Folds each value through the single-value overload, OR-ing in its flags; a null or empty
		/// list returns version unchanged. Example: one value from the first group of three plus
		/// the fourth value gives version | PDF15 | PDF16.
		/// </summary>
		protected internal static PDFVersion GetLineEndingVersion(IList<string> vs, PDFVersion version) {
			if (vs != null) foreach (string v in vs) version = GetLineEndingVersion(v, version);
			return version;
		}
		protected internal static PDFVersion GetLineEndingVersion(string v, PDFVersion version) {
			// Three values add the PDF15 flag, one adds PDF16, and any other value leaves version
			// as passed in.
			if (v == am.bkj(1513007354) || v == am.bkj(1513007345) || v == am.bkj(1513007302)) version |= PDFVersion.PDF15;
			else if (v == am.bkj(1513007317)) version |= PDFVersion.PDF16;
			return version;
		}

		public override void Validate(Validation validation) {
			try {
				// Returning here still runs the finally block, so Finish is called and
				// ValidationContext reset even when Start declines.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Held for the whole walk so the indirect-object check on P and the array wrappers
				// below report through it; the finally block clears it.
				ValidationContext = validation;
				// Each Start(key) comes before the checks for that entry, so reports made after it
				// fall under that entry's step.
				validation.Start(am.bkj(1512978064));
				string type = EntryType;
				// The type entry is optional: null is accepted, and only a non-null value other
				// than the one expected is reported.
				if (type != am.bkj(1512994722) && type != null) validation.ReportIncorrectEntryValue(type);
				validation.Start(am.bkj(1512964490));
				if (EntrySubtype == null) validation.ReportMissingRequiredEntry();
				validation.Start(am.bkj(1512994341));
				RectangleElement rect = EntryRect;
				if (rect == null) validation.ReportMissingRequiredEntry();
				if (rect != null) rect.Validate(validation);
				validation.Start(am.bkj(1512994790));
				// Plain entries are only read. If a read throws, the catch reports the exception
				// and every entry after it goes unchecked.
				_ = EntryContents;
				validation.Start(am.bkj(1512964928));
				PageObjectElement page = EntryP;
				if (page != null) {
					// A page given directly rather than by reference has a null Ref and is
					// reported as not indirect, then validated anyway.
					if (page.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					page.Validate(validation);
				}
				validation.Start(am.bkj(1512994801));
				_ = EntryNM;
				validation.Start(am.bkj(1512994750));
				_ = EntryM;
				validation.Start(am.bkj(1512980394));
				_ = EntryF;
				validation.Start(am.bkj(1512976453));
				AppearanceElement appearance = EntryAP;
				if (appearance != null) appearance.Validate(validation);
				validation.Start(am.bkj(1512994352));
				_ = EntryAS;
				validation.Start(am.bkj(1512964962));
				ArrayElement<Element> border = EntryBorder;
				if (border != null) {
					int count = border.Count;
					try {
						// The array wrapper gets the context only while its items are validated;
						// the finally block resets it even when an item throws.
						mEntryBorder.ValidationContext = ValidationContext;
						for (int i = 0; i < count; i++) {
							Element item = border[i];
							if (item != null) item.Validate(validation);
						}
					}
					finally {
						mEntryBorder.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1512994742));
				IList<double> color = EntryC;
				if (color != null) {
					int count = color.Count;
					try {
						mEntryC.ValidationContext = ValidationContext;
						for (int i = 0; i < count; i++) {
							double value = color[i];
							// Each colour component must lie in the closed range 0 to 1. For
							// example 1.5 is reported as "1.5", while 0 and 1 pass. The text comes
							// from double.ToString, so it follows the current culture.
							if (value < 0d) validation.ReportIncorrectEntryValue(value.ToString());
							if (value > 1d) validation.ReportIncorrectEntryValue(value.ToString());
						}
					}
					finally {
						mEntryC.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1512994313));
				_ = EntryStructParent;
				validation.Start(am.bkj(1512994458));
				Element optionalContent = EntryOC;
				if (optionalContent != null) optionalContent.Validate(validation);
				validation.Start(am.bkj(1512994332));
				_ = EntryPage;
				validation.Start(am.bkj(1512994759));
				ArrayElement<FileSpecificationElement> files = EntryAF;
				if (files != null) {
					int count = files.Count;
					try {
						mEntryAF.ValidationContext = ValidationContext;
						for (int i = 0; i < count; i++) {
							FileSpecificationElement file = files[i];
							if (file != null) file.Validate(validation);
						}
					}
					finally {
						mEntryAF.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1512994780));
				_ = Entry_ca;
				validation.Start(am.bkj(1512994773));
				_ = EntryCA;
				validation.Start(am.bkj(1512994766));
				string blendMode = EntryBM;
				// A blend mode must be null or one of the seventeen names listed; any other name
				// is reported as an incorrect value.
				if (blendMode != null
					&& blendMode != am.bkj(1512994570) && blendMode != am.bkj(1512993953)
					&& blendMode != am.bkj(1512994702) && blendMode != am.bkj(1512994715)
					&& blendMode != am.bkj(1512994708) && blendMode != am.bkj(1512994657)
					&& blendMode != am.bkj(1512994678) && blendMode != am.bkj(1512994631)
					&& blendMode != am.bkj(1512994644) && blendMode != am.bkj(1512994597)
					&& blendMode != am.bkj(1512994565) && blendMode != am.bkj(1512994583)
					&& blendMode != am.bkj(1512994017) && blendMode != am.bkj(1512994033)
					&& blendMode != am.bkj(1512993985) && blendMode != am.bkj(1512994001)
					&& blendMode != am.bkj(1512993983))
					validation.ReportIncorrectEntryValue(blendMode);
				validation.Start(am.bkj(1512994795));
				_ = EntryLang;
			}
			catch (Exception ex) {
				// Exceptions from any step are reported against this element instead of
				// propagating to the caller.
				validation.ReportException(this, ex);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Returns version unchanged when an appearance entry exists, when the subtype is one of
		/// three listed names, when Rect is missing, or when Rect has zero width or height. Zero
		/// size means the encoded x coordinates (items 0 and 2) or y coordinates (items 1 and 3)
		/// match. Example: Rect [10 10 10 50] with no appearance is returned as is, while [0 0 100
		/// 50] with another subtype gains PDF20Deprecated.
		/// </summary>
		private PDFVersion GetAppearanceVersion(PDFVersion version) {
			if (EntryAP != null) return version;
			string subtype = EntrySubtype;
			if (subtype == am.bkj(1512993931) || subtype == am.bkj(1512993927) || subtype == am.bkj(1512976252)) return version;
			RectangleElement rect = EntryRect;
			if (rect == null || NumAtom.Encode(rect.Elements[0]) == NumAtom.Encode(rect.Elements[2]) || NumAtom.Encode(rect.Elements[1]) == NumAtom.Encode(rect.Elements[3])) return version;
			return version | PDFVersion.PDF20Deprecated;
		}

		/// <summary>
		/// Annotation type.
		/// </summary>
		public string EntryType {
			get { return GetName(am.bkj(1512978064)); }
			set { SetName(am.bkj(1512978064), value); }
		}
		/// <summary>
		/// Annotation subtype.
		/// </summary>
		public string EntrySubtype {
			get { return GetName(am.bkj(1512964490)); }
			set { SetName(am.bkj(1512964490), value); }
		}
		/// <summary>
		/// Annotation rectangle.
		/// </summary>
		public RectangleElement EntryRect {
			get {
				// Once cached, the wrapper is returned without rereading the dictionary until
				// ClearCache runs.
				if (mEntryRect == null) mEntryRect = GetElement<RectangleElement>(am.bkj(1512994341));
				return mEntryRect;
			}
			set { mEntryRect = SetElement<RectangleElement>(am.bkj(1512994341), value); }
		}
		/// <summary>
		/// Annotation contents.
		/// </summary>
		public string EntryContents {
			get { return GetString(am.bkj(1512994790)); }
			set { SetString(am.bkj(1512994790), value); }
		}
		/// <summary>
		/// Page containing annotation.
		/// </summary>
		public PageObjectElement EntryP {
			get {
				if (mEntryP == null) mEntryP = GetElement<PageObjectElement>(am.bkj(1512964928), true, null);
				return mEntryP;
			}
			set { mEntryP = SetElement<PageObjectElement>(am.bkj(1512964928), true, null, value); }
		}
		/// <summary>
		/// Unique annotation name.
		/// </summary>
		public string EntryNM {
			get { return GetString(am.bkj(1512994801)); }
			set { SetString(am.bkj(1512994801), value); }
		}
		/// <summary>
		/// Last modified.
		/// </summary>
		public string EntryM {
			get { return GetString(am.bkj(1512994750)); }
			set { SetString(am.bkj(1512994750), value); }
		}
		/// <summary>
		/// Annotation flags.
		/// </summary>
		public int? EntryF {
			get { return GetNum(am.bkj(1512980394)); }
			set { SetNum(am.bkj(1512980394), value); }
		}
		/// <summary>
		/// Appearance dictionary.
		/// </summary>
		public AppearanceElement EntryAP {
			get {
				if (mEntryAP == null) mEntryAP = GetElement<AppearanceElement>(am.bkj(1512976453));
				return mEntryAP;
			}
			set { mEntryAP = SetElement<AppearanceElement>(am.bkj(1512976453), value); }
		}
		/// <summary>
		/// Appearance state.
		/// </summary>
		public string EntryAS {
			get { return GetName(am.bkj(1512994352)); }
			set { SetName(am.bkj(1512994352), value); }
		}
		/// <summary>
		/// Border specification.
		/// </summary>
		public ArrayElement<Element> EntryBorder {
			get {
				// Border items are typed by AutodetectFactory rather than a fixed element type,
				// because their kinds can differ.
				if (mEntryBorder == null) mEntryBorder = GetArrayElement<Element>(am.bkj(1512964962), false, false, ElementFactories.AutodetectFactory);
				return mEntryBorder;
			}
			set { mEntryBorder = SetArrayElement<Element>(am.bkj(1512964962), false, false, ElementFactories.AutodetectFactory, value); }
		}
		/// <summary>
		/// Colour.
		/// </summary>
		public IList<double> EntryC {
			get {
				if (mEntryC == null) mEntryC = GetAtomicArrayElement<double>(am.bkj(1512994742), false, AtomicTypes.Numbers);
				return mEntryC;
			}
			// The setter passes the current cached wrapper, mEntryC, to SetAtomicArrayElement
			// along with the new list.
			set { mEntryC = SetAtomicArrayElement<double>(am.bkj(1512994742), AtomicTypes.Numbers, mEntryC, value); }
		}
		/// <summary>
		/// Parent tree object.
		/// </summary>
		public int? EntryStructParent {
			get { return GetNum(am.bkj(1512994313)); }
			set { SetNum(am.bkj(1512994313), value); }
		}
		/// <summary>
		/// Optional Content.
		/// </summary>
		public Element EntryOC {
			get {
				// The raw entry is resolved through Host. If the result is a dictionary whose type
				// entry is a NameAtom with one particular text, it is wrapped as an
				// OptionalContentGroupElement; any other resolved value is wrapped as an
				// OptionalContentMembershipElement. When the resolve gives null, the cache stays
				// null and each later get tries again.
				if (mEntryOC == null) {
					var oc = DictAtom[am.bkj(1512994458)];
					var noc = Host.Resolve(oc);
					if (noc != null) {
						var d = noc as DictAtom;
						if (d != null && d[am.bkj(1512978064)] is NameAtom && ((NameAtom)d[am.bkj(1512978064)]).Text == am.bkj(1512993940))
							mEntryOC = (OptionalContentGroupElement)GetElement<OptionalContentGroupElement>(am.bkj(1512994458));
						else
							mEntryOC = (OptionalContentMembershipElement)GetElement<OptionalContentMembershipElement>(am.bkj(1512994458));
					}
				}
				return mEntryOC;
			}
			set {
				// Dispatches on the value's runtime type so SetElement is called with the matching
				// element type; other non-null elements go through AutodetectFactory, and null is
				// passed on as a null Element.
				if (value is OptionalContentGroupElement) mEntryOC = SetElement<OptionalContentGroupElement>(am.bkj(1512994458), value as OptionalContentGroupElement);
				else if (value is OptionalContentMembershipElement) mEntryOC = SetElement<OptionalContentMembershipElement>(am.bkj(1512994458), value as OptionalContentMembershipElement);
				else if (value != null) mEntryOC = SetElement<Element>(am.bkj(1512994458), ElementFactories.AutodetectFactory, value);
				else mEntryOC = SetElement<Element>(am.bkj(1512994458), (Element)null);
			}
		}
		/// <summary>
		/// Page relation.
		/// </summary>
		public int? EntryPage {
			get { return GetNum(am.bkj(1512994332)); }
			set { SetNum(am.bkj(1512994332), value); }
		}
		/// <summary>
		/// Associated files.
		/// </summary>
		public ArrayElement<FileSpecificationElement> EntryAF {
			get {
				if (mEntryAF == null) mEntryAF = GetArrayElement<FileSpecificationElement>(am.bkj(1512994759), false, false, ElementFactories.FileSpecificationFactory);
				return mEntryAF;
			}
			set { mEntryAF = SetArrayElement<FileSpecificationElement>(am.bkj(1512994759), false, false, ElementFactories.FileSpecificationFactory, value); }
		}
		/// <summary>
		/// Stroke constant alpha.
		/// </summary>
		public double? Entry_ca {
			get { return GetReal(am.bkj(1512994780)); }
			set { SetReal(am.bkj(1512994780), value); }
		}
		/// <summary>
		/// Non-stroke constant alpha.
		/// </summary>
		public double? EntryCA {
			get { return GetReal(am.bkj(1512994773)); }
			set { SetReal(am.bkj(1512994773), value); }
		}
		/// <summary>
		/// Blending mode.
		/// </summary>
		public string EntryBM {
			get { return GetName(am.bkj(1512994766)); }
			set { SetName(am.bkj(1512994766), value); }
		}
		/// <summary>
		/// Language identifier.
		/// </summary>
		public string EntryLang {
			get { return GetString(am.bkj(1512994795)); }
			set { SetString(am.bkj(1512994795), value); }
		}
	
		/// <summary>
		/// Drops all seven cached wrappers so the next getter rebuilds each from the dictionary.
		/// Without this, getters keep returning wrappers built from earlier dictionary content.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntryRect = null;
			mEntryP = null;
			mEntryAP = null;
			mEntryBorder = null;
			mEntryC = null;
			mEntryOC = null;
			mEntryAF = null;
		}
	}
}
