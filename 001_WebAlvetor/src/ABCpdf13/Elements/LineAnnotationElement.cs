/*
 * Wraps a line annotation's dictionary as typed entries and checks them during validation. Array
 * and sub-dictionary entries (L, LE, IC, CO, BS, Measure) are built on first read and kept in
 * protected fields until a setter replaces them or ClearCache drops them. Scalar entries are read
 * from and written to the dictionary on every access. Validate walks the entries in a fixed order,
 * calling validation.Start for each name before reporting against it. Nested BS and Measure
 * elements validate themselves on the same Validation object.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using am = WebAlvetor.ABCpdf13.Objects.Names;

namespace WebAlvetor.ABCpdf13.Elements {
	public class LineAnnotationElement : MarkupAnnotationElement {
		#region Constructors
		public LineAnnotationElement() : base() { Indirect = true; }
		/// <summary>
		/// If Assign rejects the atom, the object is never usable, so construction fails with an
		/// ArgumentException.
		/// </summary>
		public LineAnnotationElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) { throw new ArgumentException(Names.NotSupported); } }
		public LineAnnotationElement(IndirectObject obj) : this() { if (!Assign(obj)) { throw new ArgumentException(Names.NotSupported); } }

		/// <summary>
		/// Only Indirect and Direct change the flag; Default keeps the true set by the
		/// parameterless constructor. A null relation fails on relation.Host.
		/// </summary>
		public LineAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) { Indirect = true; } if (options == CreationOptions.Direct) { Indirect = false; } Create(relation.Host); }
		#endregion

		#region Clone
		public override object Clone() { return Element.Clone<LineAnnotationElement>(this, Indirect); }
		#endregion

		#region Normalize
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// Subtype and L are added after whatever the base class requires.
			entries.AddRange(new string[] { am.Subtype, am.L });
		}
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			// A version known to the base class wins, so only entries it leaves Unknown are
			// resolved here; names not listed below stay Unknown.
			if (version != PDFVersion.Unknown) { return version; }
			switch (entry) {
				case Names.Subtype: case Names.L: case Names.BS:
					return PDFVersion.PDF10;
				// The LE version depends on the line-ending names currently stored, with PDF14
				// passed as the base.
				case Names.LE: version = AnnotationElement.GetLineEndingVersion(EntryLE, PDFVersion.PDF14); return version;
				case Names.IC: return PDFVersion.PDF14;
				case Names.LL: return PDFVersion.PDF16;
				case Names.LLE: return PDFVersion.PDF16;
				case Names.Cap: return PDFVersion.PDF16;
				case Names.IT: return PDFVersion.PDF16;
				case Names.LLO: return PDFVersion.PDF17;
				case Names.CP: return PDFVersion.PDF17;
				case Names.Measure: return PDFVersion.PDF17;
				case Names.CO: return PDFVersion.PDF17;
			}
			return version;
		}
		public override void Validate(Validation validation) {
			try {
				// Returning here still runs the finally block, so Finish(this) is called and
				// ValidationContext is cleared on every path.
				if (!validation.Start(this)) { return; }
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(Names.Subtype);
				// A null Subtype is reported once as missing; the switch below lets null through
				// so it is not reported a second time as a wrong value.
				if (EntrySubtype == null) { validation.ReportMissingRequiredEntry(); }
				switch (EntrySubtype) {
					case Names.Line: case null: break;
					default: validation.ReportIncorrectEntryValue(EntrySubtype); break;
				}
				validation.Start(Names.L);
				IList<double> vL = EntryL;
				if (vL == null) { validation.ReportMissingRequiredEntry(); }
				if (vL != null) {
					// A wrong count is reported, but the loop still reads every item that is
					// present, for example all 3 when only 3 exist.
					int countL = vL.Count; if (countL != 4) { validation.ReportIncorrectNumberOfEntries(4, countL); }
					try {
						// The array carries the validation context only while its items are read;
						// the finally block clears it even if a read throws.
						mEntryL.ValidationContext = ValidationContext;
						for (int i = 0; i < countL; i++) {
							double v = vL[i];
						}
					} finally { mEntryL.ValidationContext = null; }
				}
				validation.Start(Names.BS);
				BorderStyleElement bs = EntryBS;
				if (bs != null) { bs.Validate(validation); }
				validation.Start(Names.LE);
				IList<string> vLE = EntryLE;
				if (vLE != null) {
					// LE must hold exactly two names, one for each end of the line.
					int countLE = vLE.Count; if (countLE != 2) { validation.ReportIncorrectNumberOfEntries(2, countLE); }
					try {
						mEntryLE.ValidationContext = ValidationContext;
						for (int i = 0; i < countLE; i++) {
							string v = vLE[i];
							switch (v) {
								// A null item is accepted; any name outside this set is reported
								// with its value.
								case Names.None: case Names.Square: case Names.Circle: case Names.Diamond: case Names.OpenArrow: case Names.ClosedArrow: case Names.Butt: case Names.ROpenArrow: case Names.RClosedArrow: case Names.Slash: case null: break;
								default: validation.ReportIncorrectEntryValue(v); break;
							}
						}
					} finally { mEntryLE.ValidationContext = null; }
				}
				validation.Start(Names.IC);
				IList<double> vIC = EntryIC;
				if (vIC != null) {
					int countIC = vIC.Count;
					try {
						mEntryIC.ValidationContext = ValidationContext;
						for (int i = 0; i < countIC; i++) {
							double v = vIC[i];
							// Each component is checked on its own against the range 0 to 1. For
							// example, 1.5 is reported once by the upper check and -0.2 once by
							// the lower check.
							if (v < 0) { validation.ReportIncorrectEntryValue(v.ToString()); }
							if (v > 1) { validation.ReportIncorrectEntryValue(v.ToString()); }
						}
					} finally { mEntryIC.ValidationContext = null; }
				}
				validation.Start(Names.LL);
				// LL may be zero or negative, so it is only read.
				double? vLL = EntryLL;
				validation.Start(Names.LLE);
				double? vLLE = EntryLLE;
				// A null LLE makes the lifted comparison false, so an absent entry is not
				// reported; 0 is accepted.
				if (vLLE < 0) { validation.ReportIncorrectEntryValue(vLLE.ToString()); }
				validation.Start(Names.Cap);
				bool? vCap = EntryCap;
				validation.Start(Names.IT);
				string vIT = EntryIT;
				switch (vIT) {
					case Names.LineDimension: case Names.LineArrow: case null: break;
					default: validation.ReportIncorrectEntryValue(vIT); break;
				}
				validation.Start(Names.LLO);
				double? vLLO = EntryLLO;
				// As with LLE, an absent LLO is skipped and only negative values are reported.
				if (vLLO < 0) { validation.ReportIncorrectEntryValue(vLLO.ToString()); }
				validation.Start(Names.CP);
				string vCP = EntryCP;
				switch (vCP) {
					case Names.Inline: case Names.Top: case null: break;
					default: validation.ReportIncorrectEntryValue(vCP); break;
				}
				validation.Start(Names.Measure);
				MeasureElement measure = EntryMeasure;
				if (measure != null) { measure.Validate(validation); }
				validation.Start(Names.CO);
				IList<double> vCO = EntryCO;
				if (vCO != null) {
					int countCO = vCO.Count;
					try {
						mEntryCO.ValidationContext = ValidationContext;
						for (int i = 0; i < countCO; i++) {
							// Unlike IC, CO components have no range; they may be zero or negative.
							double v = vCO[i];
						}
					} finally { mEntryCO.ValidationContext = null; }
				}
			} catch (Exception ex) { validation.ReportException(this, ex); } finally { ValidationContext = null; validation.Finish(this); }
		}
		#endregion

		#region L
		public IList<double> EntryL {
			get {
				// If the entry is absent the field stays null, so the next read looks it up again.
				if (mEntryL == null) { mEntryL = GetAtomicArrayElement<double>(am.L, false, AtomicTypes.Numbers); }
				return mEntryL;
			}
			set {
				// The setter hands the old wrapper to SetAtomicArrayElement and caches whatever it
				// returns.
				mEntryL = SetAtomicArrayElement<double>(am.L, atomicType:AtomicTypes.Numbers, eOld:mEntryL, value);
			}
		}
		#endregion
		#region BS
		public BorderStyleElement EntryBS {
			get {
				// BS is read without a factory, while Measure below supplies
				// MeasureElementFactory.
				if (mEntryBS == null) { mEntryBS = GetElement<BorderStyleElement>(am.BS, false, null); }
				return mEntryBS;
			}
			set {
				mEntryBS = SetElement<BorderStyleElement>(am.BS, false, null, value);
			}
		}
		#endregion
		#region LE
		public IList<string> EntryLE {
			get {
				if (mEntryLE == null) { mEntryLE = GetAtomicArrayElement<string>(am.LE, false, AtomicTypes.Names); }
				return mEntryLE;
			}
			set {
				mEntryLE = SetAtomicArrayElement<string>(am.LE, atomicType:AtomicTypes.Names, eOld:mEntryLE, value);
			}
		}
		#endregion
		#region IC
		public IList<double> EntryIC {
			get {
				if (mEntryIC == null) { mEntryIC = GetAtomicArrayElement<double>(am.IC, false, AtomicTypes.Numbers); }
				return mEntryIC;
			}
			set {
				mEntryIC = SetAtomicArrayElement<double>(am.IC, atomicType:AtomicTypes.Numbers, eOld:mEntryIC, value);
			}
		}
		#endregion
		#region LL
		/// <summary>
		/// Scalar entries are not cached, so every get and set goes straight to the dictionary.
		/// </summary>
		public double? EntryLL {
			get { return GetReal(am.LL); }
			set { SetReal(am.LL, value); }
		}
		#endregion
		#region LLE
		public double? EntryLLE {
			get { return GetReal(am.LLE); }
			set { SetReal(am.LLE, value); }
		}
		#endregion
		#region Cap
		public bool? EntryCap {
			get { return GetBool(am.Cap); }
			set { SetBool(am.Cap, value); }
		}
		#endregion
		#region IT
		/// <summary>
		/// This overrides the base EntryIT and stores the value as a name.
		/// </summary>
		public override string EntryIT {
			get { return GetName(am.IT); }
			set { SetName(am.IT, value); }
		}
		#endregion
		#region LLO
		public double? EntryLLO {
			get { return GetReal(am.LLO); }
			set { SetReal(am.LLO, value); }
		}
		#endregion
		#region CP
		public string EntryCP {
			get { return GetName(am.CP); }
			set { SetName(am.CP, value); }
		}
		#endregion
		#region Measure
		public MeasureElement EntryMeasure {
			get {
				if (mEntryMeasure == null) { mEntryMeasure = GetElement<MeasureElement>(am.Measure, false, ElementFactories.MeasureElementFactory); }
				return mEntryMeasure;
			}
			set {
				mEntryMeasure = SetElement<MeasureElement>(am.Measure, false, ElementFactories.MeasureElementFactory, value);
			}
		}
		#endregion
		#region CO
		public IList<double> EntryCO {
			get {
				if (mEntryCO == null) { mEntryCO = GetAtomicArrayElement<double>(am.CO, false, AtomicTypes.Numbers); }
				return mEntryCO;
			}
			set {
				mEntryCO = SetAtomicArrayElement<double>(am.CO, atomicType:AtomicTypes.Numbers, eOld:mEntryCO, value);
			}
		}
		#endregion
		#region Variables
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryL;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected BorderStyleElement mEntryBS;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryLE;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryIC;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected MeasureElement mEntryMeasure;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryCO;
		#endregion
		#region ClearCache
		/// <summary>
		/// Dropping the cached wrappers makes the next getter rebuild them from the dictionary.
		/// Scalar entries need no reset because they are never cached.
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
		#endregion
	}
}
