/*
 * Wraps a line annotation dictionary, exposing its entries as typed properties and checking them
 * against fixed rules in Validate. The array and sub-dictionary entries (L, BS, LE, IC, Measure,
 * CO) are fetched once through the base class and cached in the protected fields. The scalar
 * entries (LL, LLE, Cap, IT, LLO, CP) are read and written straight through on every access.
 * Validate uses the cached array wrappers to attach the validation context, so it relies on each
 * getter having filled its field first. ClearCache drops every cached wrapper, so the next access
 * re-reads the dictionary.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
	public class LineAnnotationElement : MarkupAnnotationElement {
		#region Helpers
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryL = null;
		#endregion
		#region BorderStyleElement
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected BorderStyleElement mEntryBS = null;
		#endregion
		#region AtomicElement<string>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryLE = null;
		#endregion
		#region AtomicArrayElement<double>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryIC = null;
		#endregion
		#region MeasureElement
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected MeasureElement mEntryMeasure = null;
		#endregion
		#region AtomicArrayElement<double>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryCO = null;
		#endregion

		/// <summary>
		/// New line annotations default to indirect; the Element-based constructor can override
		/// this through its options.
		/// </summary>
		public LineAnnotationElement() : base() {
			this.Indirect = true;
		}

		/// <summary>
		/// Throws ArgumentException when Assign rejects the atom, so a constructed instance is
		/// bound to an object Assign accepted.
		/// </summary>
		public LineAnnotationElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host))
				throw new ArgumentException(Resources.Strings.objectNotCorrectType);
		}

		public LineAnnotationElement(IndirectObject obj) : this() {
			if (!Assign(obj))
				throw new ArgumentException(Resources.Strings.objectNotCorrectType);
		}

		/// <summary>
		/// Indirect starts true from this(); CreationOptions.Default leaves it so, while Indirect
		/// and Direct force it. The new dictionary is created in relation's host, so relation must
		/// not be null.
		/// </summary>
		public LineAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {

			if (options == CreationOptions.Indirect)
				this.Indirect = true;

			if (options == CreationOptions.Direct)
				this.Indirect = false;

			Create(relation.Host);
		}

		public override object Clone() {
			return Clone<LineAnnotationElement>(this, this.Indirect);
		}

		/// <summary>
		/// Subtype and L are appended after the base class's required entries; Validate reports
		/// either one when it is missing.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);

			entries.AddRange(new string[] {
	SN.Subtype,
	SN.L,
});
		}

		/// <summary>
		/// Base-class entries win: any version other than None from the base is returned unchanged.
		/// Names not listed in the switch fall through and return None.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != PDFVersion.None)
				return result;

			switch (entry) {
				case SN.Subtype:
					result = PDFVersion.PDF10;
					break;
				case SN.L:
					result = PDFVersion.PDF10;
					break;
				case SN.BS:
					result = PDFVersion.PDF10;
					break;
				case SN.LE:
					// LE is the only entry whose version is computed from its current value,
					// passing the cached LE array and PDF14 to the shared helper.
					result = AnnotationElement.GetLineEndingVersion(this.EntryLE, PDFVersion.PDF14);
					break;
				case SN.IC:
					result = PDFVersion.PDF14;
					break;
				case SN.LL:
					result = PDFVersion.PDF16;
					break;
				case SN.LLE:
					result = PDFVersion.PDF16;
					break;
				case SN.Cap:
					result = PDFVersion.PDF16;
					break;
				case SN.IT:
					result = PDFVersion.PDF16;
					break;
				case SN.LLO:
					result = PDFVersion.PDF17;
					break;
				case SN.CP:
					result = PDFVersion.PDF17;
					break;
				case SN.Measure:
					result = PDFVersion.PDF17;
					break;
				case SN.CO:
					result = PDFVersion.PDF17;
					break;
			}

			return result;
		}

		public override void Validate(Validation validation) {
			try {
				// When Start declines the element, the early return still runs the finally block,
				// so Finish is called for every Start.
				if (!validation.Start(this))
					return;

				base.Validate(validation);

				// Stored so the per-array wrappers below can share it; it is cleared again in the
				// finally block.
				ValidationContext = validation;

				// Required
				validation.Start(SN.Subtype);
				string entrySubtype = this.EntrySubtype;
				if (entrySubtype == null)
					validation.ReportMissingRequiredEntry();

				// The nested null check keeps a missing Subtype from being reported twice, once as
				// missing and once as a wrong value.
				if (entrySubtype != SN.Line)
					if (entrySubtype != null)
						validation.ReportIncorrectEntryValue(entrySubtype);

				// Required
				validation.Start(SN.L);
				IList<double> entryL = this.EntryL;
				if (entryL == null)
					validation.ReportMissingRequiredEntry();

				// If present...
				if (entryL != null) {
					int length = entryL.Count;
					// L must hold exactly four numbers; a three-item array is reported as expected
					// 4, found 3, and its items are still read afterwards.
					if (length != 4)
						validation.ReportIncorrectNumberOfEntries(4, length);

					try {
						// mEntryL is non-null here because the EntryL getter just stored and
						// returned it. The context is removed in finally even if reading an item
						// throws.
						mEntryL.ValidationContext = ValidationContext;
						for (int i = 0; i < length; ++i) {
							double item = entryL[i];
						}
					} finally {
						mEntryL.ValidationContext = null;
					}
				}

				// If present...
				validation.Start(SN.BS);
				BorderStyleElement entryBS = this.EntryBS;
				if (entryBS != null) {
					entryBS.Validate(validation);
				}

				// If present...
				validation.Start(SN.LE);
				IList<string> entryLE = this.EntryLE;
				if (entryLE != null) {
					int length = entryLE.Count;
					// LE needs exactly two names, one per line end.
					if (length != 2)
						validation.ReportIncorrectNumberOfEntries(2, length);

					try {
						mEntryLE.ValidationContext = ValidationContext;
						for (int i = 0; i < length; ++i) {
							string item = entryLE[i];
							// Known ending names are accepted and null items are skipped; any
							// other name is reported by value, and the loop continues with the
							// next item.
							if (item == SN.Square || item == SN.Circle || item == SN.Diamond || item == SN.OpenArrow || item == SN.ClosedArrow || item == SN.None || item == SN.Butt || item == SN.ROpenArrow || item == SN.RClosedArrow || item == SN.Slash)
								continue;
							if (item != null)
								validation.ReportIncorrectEntryValue(item);
						}
					} finally {
						mEntryLE.ValidationContext = null;
					}
				}

				// If present...
				validation.Start(SN.IC);
				IList<double> entryIC = this.EntryIC;
				if (entryIC != null) {
					// IC has no length check; only each component's range is tested.
					int length = entryIC.Count;
					try {
						mEntryIC.ValidationContext = ValidationContext;
						for (int i = 0; i < length; ++i) {
							double item = entryIC[i];
							// Each component must lie in 0..1: 1.5 fails only the upper test and
							// -0.2 only the lower, so each is reported once, while 0 and 1 pass.
							if (item < 0)
								validation.ReportIncorrectEntryValue(item.ToString());
							if (item > 1)
								validation.ReportIncorrectEntryValue(item.ToString());
						}
					} finally {
						mEntryIC.ValidationContext = null;
					}
				}

				// If present...
				validation.Start(SN.LL);
				// LL may be zero or negative, so it is only read. LLE and LLO may be zero but not
				// negative; lifted comparisons on double? are false for null.
				double? entryLL = this.EntryLL;

				// If present...
				validation.Start(SN.LLE);
				double? entryLLE = this.EntryLLE;
				// A negative LLE such as -5 is reported; 0 passes.
				if (entryLLE < 0)
					if (entryLLE != null)
						validation.ReportIncorrectEntryValue(entryLLE.ToString());

				// If present...
				validation.Start(SN.Cap);
				// Cap is only read; any boolean value is accepted.
				bool? entryCap = this.EntryCap;

				// If present...
				validation.Start(SN.IT);
				string entryIT = this.EntryIT;
				// IT accepts only the LineArrow and LineDimension names; an absent IT passes.
				if (entryIT != SN.LineArrow && entryIT != SN.LineDimension)
					if (entryIT != null)
						validation.ReportIncorrectEntryValue(entryIT);

				// If present...
				validation.Start(SN.LLO);
				double? entryLLO = this.EntryLLO;
				if (entryLLO < 0)
					if (entryLLO != null)
						validation.ReportIncorrectEntryValue(entryLLO.ToString());

				// If present...
				validation.Start(SN.CP);
				string entryCP = this.EntryCP;
				// CP accepts only Inline or Top; an absent CP passes.
				if (entryCP != SN.Inline && entryCP != SN.Top)
					if (entryCP != null)
						validation.ReportIncorrectEntryValue(entryCP);

				// If present...
				validation.Start(SN.Measure);
				MeasureElement entryMeasure = this.EntryMeasure;
				if (entryMeasure != null) {
					// Measure is checked by its own Validate under the same Validation object.
					entryMeasure.Validate(validation);
				}

				// If present...
				validation.Start(SN.CO);
				IList<double> entryCO = this.EntryCO;
				if (entryCO != null) {
					int length = entryCO.Count;
					try {
						mEntryCO.ValidationContext = ValidationContext;
						for (int i = 0; i < length; ++i) {
							// CO offsets may be zero or negative, so each item is only read.
							double item = entryCO[i];
						}
					} finally {
						mEntryCO.ValidationContext = null;
					}
				}

			} catch (Exception exception) {
				// An exception from any entry is reported against this element instead of
				// propagating, and the entries after it are not checked.
				validation.ReportException(this, exception);
			} finally {
				// Clearing the context before Finish keeps later property access on this element
				// outside validation.
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}

		#region L
		public IList<double> EntryL {
			get {
				// Fetched lazily and cached; a null result is not stored, so an absent L is looked
				// up again on each get.
				if (mEntryL == null) {
					mEntryL = GetAtomicArrayElement<double>(SN.L, false, AtomicTypes.Numbers);
				}
				return mEntryL;
			}
			set {
				// The setter keeps what SetAtomicArrayElement returns, so the cache stays in step
				// with the dictionary.
				mEntryL = SetAtomicArrayElement<double>(SN.L, AtomicTypes.Numbers, mEntryL, value);
			}
		}
		#endregion
		#region BS
		public BorderStyleElement EntryBS {
			get {
				if (mEntryBS == null) {
					mEntryBS = GetElement<BorderStyleElement>(SN.BS, false);
				}
				return mEntryBS;
			}
			set {
				mEntryBS = SetElement<BorderStyleElement>(SN.BS, false, value);
			}
		}
		#endregion
		#region LE
		public IList<string> EntryLE {
			get {
				if (mEntryLE == null) {
					mEntryLE = GetAtomicArrayElement<string>(SN.LE, false, AtomicTypes.Names);
				}
				return mEntryLE;
			}
			set {
				mEntryLE = SetAtomicArrayElement<string>(SN.LE, AtomicTypes.Names, mEntryLE, value);
			}
		}
		#endregion
		#region IC
		public IList<double> EntryIC {
			get {
				if (mEntryIC == null) {
					mEntryIC = GetAtomicArrayElement<double>(SN.IC, false, AtomicTypes.Numbers);
				}
				return mEntryIC;
			}
			set {
				mEntryIC = SetAtomicArrayElement<double>(SN.IC, AtomicTypes.Numbers, mEntryIC, value);
			}
		}
		#endregion
		#region LL
		/// <summary>
		/// Scalar entries are not cached; each get and set goes straight to the dictionary, which
		/// is why ClearCache leaves them out.
		/// </summary>
		public double? EntryLL {
			get {
				return GetReal(SN.LL);
			}
			set {
				SetReal(SN.LL, value);
			}
		}
		#endregion
		#region LLE
		public double? EntryLLE {
			get {
				return GetReal(SN.LLE);
			}
			set {
				SetReal(SN.LLE, value);
			}
		}
		#endregion
		#region Cap
		public bool? EntryCap {
			get {
				return GetBool(SN.Cap);
			}
			set {
				SetBool(SN.Cap, value);
			}
		}
		#endregion
		#region IT
		/// <summary>
		/// Overrides a base-class IT property, backed by the IT name in this dictionary.
		/// </summary>
		public override string EntryIT {
			get {
				return GetName(SN.IT);
			}
			set {
				SetName(SN.IT, value);
			}
		}
		#endregion
		#region LLO
		public double? EntryLLO {
			get {
				return GetReal(SN.LLO);
			}
			set {
				SetReal(SN.LLO, value);
			}
		}
		#endregion
		#region CP
		public string EntryCP {
			get {
				return GetName(SN.CP);
			}
			set {
				SetName(SN.CP, value);
			}
		}
		#endregion
		#region Measure
		public MeasureElement EntryMeasure {
			get {
				if (mEntryMeasure == null) {
					// Measure is wrapped through an explicit MeasureElement factory, the same one
					// the setter passes.
					mEntryMeasure = GetElement<MeasureElement>(SN.Measure, false, w => new MeasureElement(w));
				}
				return mEntryMeasure;
			}
			set {
				mEntryMeasure = SetElement<MeasureElement>(SN.Measure, false, w => new MeasureElement(w), value);
			}
		}
		#endregion
		#region CO
		public IList<double> EntryCO {
			get {
				if (mEntryCO == null) {
					mEntryCO = GetAtomicArrayElement<double>(SN.CO, false, AtomicTypes.Numbers);
				}
				return mEntryCO;
			}
			set {
				mEntryCO = SetAtomicArrayElement<double>(SN.CO, AtomicTypes.Numbers, mEntryCO, value);
			}
		}
		#endregion

		/// <summary>
		/// Calls the base first, then drops the six cached wrappers so the next getter re-reads
		/// them; scalar entries need no reset.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();

			mEntryL = null;
			mEntryBS = null;
			mEntryLE = null;
			mEntryIC = null;
			mEntryMeasure = null;
			mEntryCO = null;
		}
	}
}
