/*
 * Wraps PDF objects for 3D content as typed elements. Each class exposes its dictionary entries as
 * properties that read and write through the Element base helpers, keyed by am.bkj strings. Array
 * and sub-element wrappers are cached in protected fields until ClearCache drops them. Each class
 * also reports a minimum PDF version per entry and checks its entries in Validate, which brackets
 * its work with validation.Start(this) and validation.Finish(this) and opens each entry with
 * validation.Start(key) before reporting on it. Constructors either wrap an existing atom or
 * object, throwing ArgumentException when Assign rejects it, or create a new object on a related
 * element's host.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Operations;
using WebAlvetor.ABCpdf12.Internal;
using WebAlvetor.ABCpdf12.Fonts;

#pragma warning disable 1591

namespace WebAlvetor.ABCpdf12.Elements {
	/// <summary>
	/// Typed view of a note built on D3DMeasurementElement that adds the A1, N1, TP, TB, TS, C, UT
	/// and S entries. Arrays and the S sub-element are cached in fields, while string and real
	/// entries are read from the object on every access.
	/// </summary>
	public class D3DCommentNoteElement : D3DMeasurementElement {

		public D3DCommentNoteElement() {
		}

		/// <summary>
		/// Wraps an existing atom held by host. If Assign rejects it, construction fails with
		/// ArgumentException, so an instance that is built is always assigned.
		/// </summary>
		public D3DCommentNoteElement(Atoms.Atom atom, IndirectObject host)
			: this() {
			if (!Assign(atom, host)) {
				throw new System.ArgumentException(am.bkj(1512992882));
			}
		}
		/// <summary>
		/// Same as the atom constructor, but wraps a whole indirect object and uses its own error
		/// message.
		/// </summary>
		public D3DCommentNoteElement(IndirectObject obj)
			: this() {
			if (!Assign(obj)) {
				throw new System.ArgumentException(am.bkj(1512992830));
			}
		}
		/// <summary>
		/// Creates a new object on the host of relation; only Host is taken from relation, so a
		/// null relation throws NullReferenceException. Indirect and Direct force the Indirect
		/// flag, and any other option leaves it as it is before Create runs.
		/// </summary>
		public D3DCommentNoteElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			if (options == CreationOptions.Indirect) {
				Indirect = true;
			}
			if (options == CreationOptions.Direct) {
				Indirect = false;
			}
			Create(relation.Host);
		}

		/// <summary>
		/// Copies through Element.Clone, passing the current Indirect flag along with the element.
		/// </summary>
		public override object Clone() {
			return Element.Clone<D3DCommentNoteElement>(this, Indirect);
		}

		/// <summary>
		/// Appends this class's required keys after the base list: the subtype key, then the keys
		/// of A1 and TP. These are the same keys Validate reports as missing when they are absent.
		/// </summary>
		internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { am.bkj(1512964490), am.bkj(1512998862), am.bkj(1512993837) });
		}

		/// <summary>
		/// A non-default version from the base class wins. Otherwise every key known here maps to
		/// PDF17Extension3, and an unknown key falls through to the base result, which at that
		/// point is the default value.
		/// </summary>
		public override WebAlvetor.ABCpdf12.PDFVersion GetEntryVersion(string entry) {
			WebAlvetor.ABCpdf12.PDFVersion baseVersion = base.GetEntryVersion(entry);
			if (baseVersion != default(WebAlvetor.ABCpdf12.PDFVersion)) {
				return baseVersion;
			}

			if (entry == am.bkj(1512978064) || entry == am.bkj(1512964490)) {
				return WebAlvetor.ABCpdf12.PDFVersion.PDF17Extension3;
			}
			if (entry == am.bkj(1512998862)) {
				return WebAlvetor.ABCpdf12.PDFVersion.PDF17Extension3;
			}
			if (entry == am.bkj(1512998832)) {
				return WebAlvetor.ABCpdf12.PDFVersion.PDF17Extension3;
			}
			if (entry == am.bkj(1512993837)) {
				return WebAlvetor.ABCpdf12.PDFVersion.PDF17Extension3;
			}
			if (entry == am.bkj(1512998469)) {
				return WebAlvetor.ABCpdf12.PDFVersion.PDF17Extension3;
			}
			if (entry == am.bkj(1512998790)) {
				return WebAlvetor.ABCpdf12.PDFVersion.PDF17Extension3;
			}
			if (entry == am.bkj(1512994742)) {
				return WebAlvetor.ABCpdf12.PDFVersion.PDF17Extension3;
			}
			if (entry == am.bkj(1512998815)) {
				return WebAlvetor.ABCpdf12.PDFVersion.PDF17Extension3;
			}
			if (entry == am.bkj(1512988249)) {
				return WebAlvetor.ABCpdf12.PDFVersion.PDF17Extension3;
			}
			return baseVersion;
		}

		/// <summary>
		/// If validation.Start(this) returns false, the early return still runs the finally block,
		/// so Finish is paired with every Start and ValidationContext is cleared. Exceptions inside
		/// are passed to ReportException instead of being rethrown.
		/// </summary>
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// ValidationContext is set only after base.Validate, so the base pass runs without
				// it; the array checks below copy it into each cached array for the duration of
				// their loop.
				this.ValidationContext = validation;
				validation.Start(am.bkj(1512978064));
				string type = EntryType;
				// An absent type is allowed; only a present value that differs from the expected
				// name is reported.
				if ((type != am.bkj(1512998765)) && (type != null)) {
					validation.ReportIncorrectEntryValue(type);
				}
				validation.Start(am.bkj(1512964490));
				string subtype = EntrySubtype;
				// Subtype is required and must equal one fixed name. A null value gets only the
				// missing-entry report, because the next check skips null.
				if (subtype == null) {
					validation.ReportMissingRequiredEntry();
				}
				if ((subtype != am.bkj(1512998070)) && (subtype != null)) {
					validation.ReportIncorrectEntryValue(subtype);
				}
				validation.Start(am.bkj(1512998862));
				// A1 is required, but its length is not checked. The loop only reads each item
				// while the array carries this validation context, and the finally block clears
				// that context even if a read throws.
				IList<double> entryA1 = EntryA1;
				if (entryA1 == null) {
					validation.ReportMissingRequiredEntry();
				}
				if (entryA1 != null) {
					int entryA1Count = entryA1.Count;
					try {
						mEntryA1.ValidationContext = ValidationContext;
						for (int i = 0; i < entryA1Count; i++) {
							double b = entryA1[i];
						}
					} finally {
						mEntryA1.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1512998832));
				// N1 is read with no check once its key is started; TS and UT below are handled
				// the same way.
				string entryN1 = EntryN1;
				validation.Start(am.bkj(1512993837));
				IList<double> entryTP = EntryTP;
				// TP is required and must hold exactly 3 numbers. For example, 2 items gives
				// ReportIncorrectNumberOfEntries(3, 2), and both items are still read.
				if (entryTP == null) {
					validation.ReportMissingRequiredEntry();
				}
				if (entryTP != null) {
					int entryTPCount = entryTP.Count;
					if (entryTPCount != 3) {
						validation.ReportIncorrectNumberOfEntries(3, entryTPCount);
					}
					try {
						mEntryTP.ValidationContext = ValidationContext;
						for (int i = 0; i < entryTPCount; i++) {
							double b = entryTP[i];
						}
					} finally {
						mEntryTP.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1512998469));
				// TB is optional; when present it must hold exactly 2 integers.
				IList<System.Int32> entryTB = EntryTB;
				if (entryTB != null) {
					int entryTBCount = entryTB.Count;
					if (entryTBCount != 2) {
						validation.ReportIncorrectNumberOfEntries(2, entryTBCount);
					}
					try {
						mEntryTB.ValidationContext = ValidationContext;
						for (int i = 0; i < entryTBCount; i++) {
							int b = entryTB[i];
						}
					} finally {
						mEntryTB.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1512998790));
				double? entryTS = EntryTS;
				validation.Start(am.bkj(1512994742));
				// C is optional; when present it needs 3 items, each between 0 and 1 inclusive.
				// For [0.2, 1.3, 0.5] only 1.3 is reported, as its own text, and the count check
				// passes.
				IList<double> entryC = EntryC;
				if (entryC != null) {
					int entryCCount = entryC.Count;
					if (entryCCount != 3) {
						validation.ReportIncorrectNumberOfEntries(3, entryCCount);
					}
					try {
						mEntryC.ValidationContext = ValidationContext;
						for (int i = 0; i < entryCCount; i++) {
							double temp = entryC[i];
							if (temp < 0.0) {
								validation.ReportIncorrectEntryValue(temp.ToString());
							}
							if (temp > 1.0) {
								validation.ReportIncorrectEntryValue(temp.ToString());
							}
						}
					} finally {
						mEntryC.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1512998815));
				string entryUT = EntryUT;
				validation.Start(am.bkj(1512988249));
				// S is optional. A present value with no Ref is reported as not indirect, and it
				// is then validated either way under the same validation.
				ProjectionAnnotationElement entryS = EntryS;
				if (entryS != null) {
					if (entryS.Ref == null && ValidationContext != null) {
						ValidationContext.ReportNotIndirectObject();
					}
					entryS.Validate(validation);
				}
			} catch (System.Exception x) {
				validation.ReportException(this, x);
			} finally {
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}
		
		// A1

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected
			AtomicArrayElement<double> mEntryA1;

		/// <summary>
		/// The wrapper is created on first read and reused until ClearCache. The setter stores
		/// whatever SetAtomicArrayElement returns, so the cache follows the new value.
		/// </summary>
		public System.Collections.Generic.IList<double> EntryA1 {
			get {
				if (mEntryA1 == null) {
					mEntryA1 = GetAtomicArrayElement<double>(am.bkj(1512998862), false, AtomicTypes.Numbers);
				}
				return mEntryA1;
			}
			set {
				mEntryA1 = SetAtomicArrayElement<double>(am.bkj(1512998862), AtomicTypes.Numbers, mEntryA1, value);
			}
		}

		// N1

		public string EntryN1 {
			get {
				// A plain string entry read through GetString on every access, with no cached
				// field.
				return GetString(am.bkj(1512998832));
			}
			set {
				SetString(am.bkj(1512998832), value);
			}
		}

		// TP

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected
			AtomicArrayElement<double> mEntryTP;

		/// <summary>
		/// Cached like EntryA1; Validate expects exactly 3 numbers here.
		/// </summary>
		public System.Collections.Generic.IList<double> EntryTP {
			get {
				if (mEntryTP == null) {
					mEntryTP = GetAtomicArrayElement<double>(am.bkj(1512993837), false, AtomicTypes.Numbers);
				}
				return mEntryTP;
			}
			set {
				mEntryTP = SetAtomicArrayElement<double>(am.bkj(1512993837), AtomicTypes.Numbers, mEntryTP, value);
			}
		}

		// TB

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected
			AtomicArrayElement<int> mEntryTB;

		/// <summary>
		/// Items are typed as int although the key is fetched with AtomicTypes.Numbers; Validate
		/// expects 2 items.
		/// </summary>
		public System.Collections.Generic.IList<System.Int32> EntryTB {
			get {
				if (mEntryTB == null) {
					mEntryTB = GetAtomicArrayElement<int>(am.bkj(1512998469), false, AtomicTypes.Numbers);
				}
				return mEntryTB;
			}
			set {
				mEntryTB = SetAtomicArrayElement<int>(am.bkj(1512998469), AtomicTypes.Numbers, mEntryTB, value);
			}
		}

		// TS

		public double? EntryTS {
			get {
				return GetReal(am.bkj(1512998790));
			}
			set {
				SetReal(am.bkj(1512998790), value);
			}
		}

		// C

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected
			AtomicArrayElement<double> mEntryC;

		/// <summary>
		/// Cached like the other arrays; Validate expects 3 values from 0 to 1.
		/// </summary>
		public System.Collections.Generic.IList<double> EntryC {
			get {
				if (mEntryC == null) {
					mEntryC = GetAtomicArrayElement<double>(am.bkj(1512994742), false, AtomicTypes.Numbers);
				}
				return mEntryC;
			}
			set {
				mEntryC = SetAtomicArrayElement<double>(am.bkj(1512994742), AtomicTypes.Numbers, mEntryC, value);
			}
		}

		// UT

		public string EntryUT {
			get {
				return GetString(am.bkj(1512998815));
			}
			set {
				SetString(am.bkj(1512998815), value);
			}
		}

		// S

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected
			ProjectionAnnotationElement mEntryS;

		/// <summary>
		/// Cached like the arrays, but fetched with the true flag and no factory, which are the
		/// same arguments the setter passes.
		/// </summary>
		public ProjectionAnnotationElement EntryS {
			get {
				if (mEntryS == null) {
					mEntryS = GetElement<ProjectionAnnotationElement>(am.bkj(1512988249), true, null);
				}
				return mEntryS;
			}
			set {
				mEntryS = SetElement<ProjectionAnnotationElement>(am.bkj(1512988249), true, null, value);
			}
		}

		/// <summary>
		/// Drops every cached wrapper so the next property read rebuilds it from the object. String
		/// and real entries need no reset because they are never cached.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntryA1 = null;
			mEntryTP = null;
			mEntryTB = null;
			mEntryC = null;
			mEntryS = null;
		}
	}

	/// <summary>
	/// Typed view of a dictionary with the Type, C, O, PO, PC, IV, IC, ST and SC entries, of which
	/// only O is required.
	/// </summary>
	public class D3DCrossSectionElement : Element {

		public D3DCrossSectionElement() {
		}

		public D3DCrossSectionElement(Atoms.Atom atom, IndirectObject host)
			: this() {
			if (!Assign(atom, host)) {
				throw new System.ArgumentException(am.bkj(1512992882));
			}
		}
		public D3DCrossSectionElement(IndirectObject obj)
			: this() {
			if (!Assign(obj)) {
				throw new System.ArgumentException(am.bkj(1512992830));
			}
		}
		public D3DCrossSectionElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			if (options == CreationOptions.Indirect) {
				Indirect = true;
			}
			if (options == CreationOptions.Direct) {
				Indirect = false;
			}
			Create(relation.Host);
		}

		/// <summary>
		/// Accepts the atom only if the base Assign succeeds and the atom is a DictAtom. The
		/// &amp;&amp; skips the type test when the base call fails, and a false result makes the
		/// atom constructor throw.
		/// </summary>
		public override bool Assign(Atoms.Atom atom, IndirectObject host) {
			return base.Assign(atom, host) &&
				(Atom is Atoms.DictAtom);
		}

		public override object Clone() {
			return Element.Clone<D3DCrossSectionElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { am.bkj(1512994265) });
		}

		/// <summary>
		/// Most keys here map to PDF10, while ST and SC map to PDF20; a non-default base result
		/// still takes precedence.
		/// </summary>
		public override WebAlvetor.ABCpdf12.PDFVersion GetEntryVersion(string entry) {
			WebAlvetor.ABCpdf12.PDFVersion baseVersion = base.GetEntryVersion(entry);
			if (baseVersion != default(WebAlvetor.ABCpdf12.PDFVersion)) {
				return baseVersion;
			}

			if (entry == am.bkj(1512978064) || entry == am.bkj(1512994742) || entry == am.bkj(1512994265)) {
				return WebAlvetor.ABCpdf12.PDFVersion.PDF10;
			}
			if (entry == am.bkj(1512994401)) {
				return WebAlvetor.ABCpdf12.PDFVersion.PDF10;
			}
			if (entry == am.bkj(1512994430)) {
				return WebAlvetor.ABCpdf12.PDFVersion.PDF10;
			}
			if (entry == am.bkj(1512998028)) {
				return WebAlvetor.ABCpdf12.PDFVersion.PDF10;
			}
			if (entry == am.bkj(1512992593)) {
				return WebAlvetor.ABCpdf12.PDFVersion.PDF10;
			}
			if (entry == am.bkj(1512998021)) {
				return WebAlvetor.ABCpdf12.PDFVersion.PDF20;
			}
			if (entry == am.bkj(1512966457)) {
				return WebAlvetor.ABCpdf12.PDFVersion.PDF20;
			}
			return baseVersion;
		}

		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				this.ValidationContext = validation;
				validation.Start(am.bkj(1512978064));
				string type = EntryType;
				if ((type != am.bkj(1512998034)) && (type != null)) {
					validation.ReportIncorrectEntryValue(type);
				}
				validation.Start(am.bkj(1512994742));
				// C is optional and must have 3 items when present; unlike the note's C, its
				// values are not range-checked.
				IList<double> entryC = EntryC;
				if (entryC != null) {
					int entryCCount = entryC.Count;
					if (entryCCount != 3) {
						validation.ReportIncorrectNumberOfEntries(3, entryCCount);
					}
					try {
						mEntryC.ValidationContext = ValidationContext;
						for (int i = 0; i < entryCCount; i++) {
							double temp = entryC[i];
						}
					} finally {
						mEntryC.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1512994265));
				// O is required with exactly 3 items. The items are nullable doubles, and null
				// items are read without a report.
				IList<double?> entryO = EntryO;
				if (entryO == null) {
					validation.ReportMissingRequiredEntry();
				}
				if (entryO != null) {
					int entryOCount = entryO.Count;
					if (entryOCount != 3) {
						validation.ReportIncorrectNumberOfEntries(3, entryOCount);
					}
					try {
						mEntryO.ValidationContext = ValidationContext;
						for (int i = 0; i < entryOCount; i++) {
							double? temp = entryO[i];
						}
					} finally {
						mEntryO.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1512994401));
				double? entryPO = EntryPO;
				double temp2;
				// Lifted comparisons with a null PO are false, so an absent PO passes. A present
				// value must lie between 0 and 1 inclusive; for example, 1.5 fails only the second
				// test and is reported once.
				if (entryPO < (temp2 = 0.0)) {
					validation.ReportIncorrectEntryValue(entryPO.ToString());
				}
				if (entryPO > (temp2 = 1)) {
					validation.ReportIncorrectEntryValue(entryPO.ToString());
				}
				validation.Start(am.bkj(1512994430));
				// PC items are built by AutodetectFactory. Each non-null item is validated in turn
				// under this validation and null items are skipped; IC below follows the same
				// path.
				ArrayElement<Element> entryPC = EntryPC;
				if (entryPC != null) {
					int entryPCCount = entryPC.Count;
					try {
						mEntryPC.ValidationContext = ValidationContext;
						for (int i = 0; i < entryPCCount; i++) {
							Element temp = entryPC[i];
							if (temp != null) {
								temp.Validate(validation);
							}
						}
					} finally {
						mEntryPC.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1512998028));
				// IV, and later ST and SC, are read with no check.
				bool? entryIV = EntryIV;
				validation.Start(am.bkj(1512992593));
				ArrayElement<Element> entryIC = EntryIC;
				if (entryIC != null) {
					int entryICCount = entryIC.Count;
					try {
						mEntryIC.ValidationContext = ValidationContext;
						for (int i = 0; i < entryICCount; i++) {
							Element temp = entryIC[i];
							if (temp != null) {
								temp.Validate(validation);
							}
						}
					} finally {
						mEntryIC.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1512998021));
				bool? entryST = EntryST;
				validation.Start(am.bkj(1512966457));
				bool? entrySC = EntrySC;
			} catch (System.Exception x) {
				validation.ReportException(this, x);
			} finally {
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}
		
		// Type

		public string EntryType {
			get {
				return GetName(am.bkj(1512978064));
			}
			set {
				SetName(am.bkj(1512978064), value);
			}
		}

		// C

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected
			AtomicArrayElement<double> mEntryC;

		public System.Collections.Generic.IList<double> EntryC {
			get {
				if (mEntryC == null) {
					mEntryC = GetAtomicArrayElement<double>(am.bkj(1512994742), false, AtomicTypes.Numbers);
				}
				return mEntryC;
			}
			set {
				mEntryC = SetAtomicArrayElement<double>(am.bkj(1512994742), AtomicTypes.Numbers, mEntryC, value);
			}
		}

		// O

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected
			AtomicArrayElement<double?> mEntryO;

		public System.Collections.Generic.IList<double?> EntryO {
			get {
				if (mEntryO == null) {
					mEntryO = GetAtomicArrayElement<double?>(am.bkj(1512994265), false, AtomicTypes.Numbers);
				}
				return mEntryO;
			}
			set {
				mEntryO = SetAtomicArrayElement<double?>(am.bkj(1512994265), AtomicTypes.Numbers, mEntryO, value);
			}
		}

		// PO

		public double? EntryPO {
			get {
				return GetReal(am.bkj(1512994401));
			}
			set {
				SetReal(am.bkj(1512994401), value);
			}
		}

		// PC

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected
			ArrayElement<Element> mEntryPC;

		/// <summary>
		/// Array cached like the others, with items built by the autodetect factory; the setter
		/// replaces the cache with the wrapper it gets back.
		/// </summary>
		public ArrayElement<Element> EntryPC {
			get {
				if (mEntryPC == null) {
					mEntryPC = GetArrayElement<Element>(am.bkj(1512994430), false, false, false, ElementFactories.AutodetectFactory);
				}
				return mEntryPC;
			}
			set {
				mEntryPC = SetArrayElement<Element>(am.bkj(1512994430), false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}

		// IV

		public bool? EntryIV {
			get {
				return GetBool(am.bkj(1512998028));
			}
			set {
				SetBool(am.bkj(1512998028), value);
			}
		}

		// IC

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected
			ArrayElement<Element> mEntryIC;

		public ArrayElement<Element> EntryIC {
			get {
				if (mEntryIC == null) {
					mEntryIC = GetArrayElement<Element>(am.bkj(1512992593), false, false, false, ElementFactories.AutodetectFactory);
				}
				return mEntryIC;
			}
			set {
				mEntryIC = SetArrayElement<Element>(am.bkj(1512992593), false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}

		// ST

		public bool? EntryST {
			get {
				return GetBool(am.bkj(1512998021));
			}
			set {
				SetBool(am.bkj(1512998021), value);
			}
		}

		// SC

		public bool? EntrySC {
			get {
				return GetBool(am.bkj(1512966457));
			}
			set {
				SetBool(am.bkj(1512966457), value);
			}
		}

		/// <summary>
		/// Resets the four cached wrappers; Type, PO and the boolean entries are read fresh on
		/// every access.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntryC = null;
			mEntryO = null;
			mEntryPC = null;
			mEntryIC = null;
		}
	}

	/// <summary>
	/// Typed view of a dictionary whose only required entry is the subtype, which must match one
	/// name from a fixed set.
	/// </summary>
	public class D3DLightingSchemeElement : Element {

		public D3DLightingSchemeElement() {
		}

		public D3DLightingSchemeElement(Atoms.Atom atom, IndirectObject host)
			: this() {
			if (!Assign(atom, host)) {
				throw new System.ArgumentException(am.bkj(1512992882));
			}
		}
		public D3DLightingSchemeElement(IndirectObject obj)
			: this() {
			if (!Assign(obj)) {
				throw new System.ArgumentException(am.bkj(1512992830));
			}
		}
		public D3DLightingSchemeElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			if (options == CreationOptions.Indirect) {
				Indirect = true;
			}
			if (options == CreationOptions.Direct) {
				Indirect = false;
			}
			Create(relation.Host);
		}

		/// <summary>
		/// Same dictionary-only rule as the cross-section Assign: a non-dictionary atom makes the
		/// atom constructor throw.
		/// </summary>
		public override bool Assign(Atoms.Atom atom, IndirectObject host) {
			return base.Assign(atom, host) &&
				(Atom is Atoms.DictAtom);
		}

		public override object Clone() {
			return Element.Clone<D3DLightingSchemeElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { am.bkj(1512964490) });
		}

		/// <summary>
		/// Both the Type and Subtype keys map to PDF10 unless the base class already gives a
		/// version.
		/// </summary>
		public override WebAlvetor.ABCpdf12.PDFVersion GetEntryVersion(string entry) {
			WebAlvetor.ABCpdf12.PDFVersion baseVersion = base.GetEntryVersion(entry);
			if (baseVersion != default(WebAlvetor.ABCpdf12.PDFVersion)) {
				return baseVersion;
			}

			if (entry == am.bkj(1512978064) || entry == am.bkj(1512964490)) {
				return WebAlvetor.ABCpdf12.PDFVersion.PDF10;
			}
			return baseVersion;
		}

		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				this.ValidationContext = validation;
				validation.Start(am.bkj(1512978064));
				string type = EntryType;
				if ((type != am.bkj(1512997991)) && (type != null)) {
					validation.ReportIncorrectEntryValue(type);
				}
				validation.Start(am.bkj(1512964490));
				string subtype = EntrySubtype;
				// Subtype is required; a null value is reported as missing and skips the name
				// check below.
				if (subtype == null) {
					validation.ReportMissingRequiredEntry();
				}
				if (subtype != null) {
					bool valid = false;
					// Dispatches on length, then on the first character, and only then compares
					// the whole string, so each candidate costs one string compare. Lengths 3, 4,
					// 5, 7 and 8 have candidates. For example, a 6-character subtype, or a
					// 4-character one starting with an unlisted letter, leaves valid false and is
					// reported.
					switch (subtype.Length) {
						case 7:
							switch (subtype[0]) {
								case 'A':
									if (subtype == am.bkj(1512997966)) {
										valid = true;
									}
									break;
								case 'P':
									if (subtype == am.bkj(1512997976)) {
										valid = true;
									}
									break;
							}
							break;
						case 4:
							switch (subtype[0]) {
								case 'N':
									if (subtype == am.bkj(1512991603)) {
										valid = true;
									}
									break;
								case 'H':
									if (subtype == am.bkj(1512997930)) {
										valid = true;
									}
									break;
								case 'B':
									if (subtype == am.bkj(1512997921)) {
										valid = true;
									}
									break;
								case 'C':
									if (subtype == am.bkj(1512997948)) {
										valid = true;
									}
									break;
							}
							break;
						case 5:
							switch (subtype[0]) {
								case 'W':
									if (subtype == am.bkj(1512997899)) {
										valid = true;
									}
									break;
								case 'N':
									if (subtype == am.bkj(1512997895)) {
										valid = true;
									}
									break;
							}
							break;
						case 3:
							switch (subtype[0]) {
								case 'D':
									if (subtype == am.bkj(1512997907)) {
										valid = true;
									}
									break;
								case 'R':
									if (subtype == am.bkj(1512998377)) {
										valid = true;
									}
									break;
								case 'C':
									if (subtype == am.bkj(1512998375)) {
										valid = true;
									}
									break;
							}
							break;
						// Length 8 has a single candidate, so no first-character switch is needed.
						case 8:
							if (subtype == am.bkj(1512998397)) {
								valid = true;
							}
							break;
					}
					if (!valid) {
						validation.ReportIncorrectEntryValue(subtype);
					}
				}
			} catch (System.Exception x) {
				validation.ReportException(this, x);
			} finally {
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}
		
		// Type

		public string EntryType {
			get {
				return GetName(am.bkj(1512978064));
			}
			set {
				SetName(am.bkj(1512978064), value);
			}
		}

		// Subtype

		public string EntrySubtype {
			get {
				return GetName(am.bkj(1512964490));
			}
			set {
				SetName(am.bkj(1512964490), value);
			}
		}

		/// <summary>
		/// No cached fields exist here, so only the base cache is cleared.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
		}
	}
}
#pragma warning restore 1591
