using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Internal;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {

	/// <summary>
	/// Element that represents a linear 3D measurement dictionary
	/// </summary>
	public class D3DLinearMeasurementElement: WebAlvetor.ABCpdf12.Elements.D3DMeasurementElement {

		#region generated-member-fields
		
		/// <summary>
		/// Cached wrappers for the array and dictionary entries, filled lazily by the getters and
		/// reset to null by ClearCache so they are re-read from the dictionary.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryAP;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryA1;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryA2;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryTP;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryTY;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryC;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ProjectionAnnotationElement mEntryS;
		
		#endregion generated-member-fields

		#region generated-constructors-initialisation_element
		
		/// <summary>
		/// Constructor for a new instance
		/// </summary>
		public D3DLinearMeasurementElement() : base() {
			
		}
		
		/// <summary>
		/// Constructor for an existing entry
		/// </summary>
		public D3DLinearMeasurementElement(Atom atom, IndirectObject host): this()
		{
			// Assign fails unless the atom is a dictionary (the base class checks this), so a
			// wrong kind of atom becomes an ArgumentException instead of a half-built element.
			if (!Assign(atom, host))
				throw new ArgumentException(WebAlvetor.ABCpdf12.am.bkj(1512992882)); // "Changing atom type"
		}

		/// <summary>
		/// Constructor for an existing entry
		/// </summary>
		public D3DLinearMeasurementElement(IndirectObject obj): this()
		{
			if (!Assign(obj))
				throw new ArgumentException(WebAlvetor.ABCpdf12.am.bkj(1512992830)); // "Changing type"
		}
		/// <summary>
		/// Constructor for new element
		/// </summary>
		public D3DLinearMeasurementElement(Element relation, CreationOptions options = CreationOptions.Default): this()
		{
			// Default leaves Indirect as it was; only the explicit Indirect or Direct options
			// change it before Create uses the relation's host.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		#endregion
		#region generated-clone-element
		
		/// <summary>
		/// Clone an element
		/// </summary>
		///
		public override object Clone() {
			return Clone<D3DLinearMeasurementElement>(this, Indirect);
		}
		#endregion
		#region generated-entries-require
		
		/// <summary>
		/// These names are added after the base class list, so Subtype is listed twice; callers get
		/// a list that may hold duplicates.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries) {
 			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]{WebAlvetor.ABCpdf12.am.bkj(1512964490),WebAlvetor.ABCpdf12.am.bkj(1512976453),WebAlvetor.ABCpdf12.am.bkj(1512998862),WebAlvetor.ABCpdf12.am.bkj(1512998876),WebAlvetor.ABCpdf12.am.bkj(1512993837),WebAlvetor.ABCpdf12.am.bkj(1512998843),WebAlvetor.ABCpdf12.am.bkj(1512991402),WebAlvetor.ABCpdf12.am.bkj(1512994349)});
		}
		#endregion
		#region generated-entry-version
		
		/// <summary>
		/// Version entry was introduced to PDF
		/// </summary>
		///
		public override PDFVersion GetEntryVersion(string entry) {
			// A version from the base class wins. None here means the base class does not know
			// this name, so the switch below can give it one.
			var baseVersion = base.GetEntryVersion(entry);
			if (baseVersion != PDFVersion.None)
				return baseVersion;
			switch (entry) {
			case var _ when entry == WebAlvetor.ABCpdf12.am.bkj(1512978064): // Type
				return PDFVersion.PDF17Extension3;
			case var _ when entry == WebAlvetor.ABCpdf12.am.bkj(1512964490): // Subtype
				return PDFVersion.PDF17Extension3;
			case var _ when entry == WebAlvetor.ABCpdf12.am.bkj(1512976453): // AP
				return PDFVersion.PDF17Extension3;
			case var _ when entry == WebAlvetor.ABCpdf12.am.bkj(1512998862): // A1
				return PDFVersion.PDF17Extension3;
			case var _ when entry == WebAlvetor.ABCpdf12.am.bkj(1512998832): // N1
				return PDFVersion.PDF17Extension3;
			case var _ when entry == WebAlvetor.ABCpdf12.am.bkj(1512998876): // A2
				return PDFVersion.PDF17Extension3;
			case var _ when entry == WebAlvetor.ABCpdf12.am.bkj(1512998793): // N2
				return PDFVersion.PDF17Extension3;
			case var _ when entry == WebAlvetor.ABCpdf12.am.bkj(1512993837): // TP
				return PDFVersion.PDF17Extension3;
			case var _ when entry == WebAlvetor.ABCpdf12.am.bkj(1512998843): // TY
				return PDFVersion.PDF17Extension3;
			case var _ when entry == WebAlvetor.ABCpdf12.am.bkj(1512998790): // TS
				return PDFVersion.PDF17Extension3;
			case var _ when entry == WebAlvetor.ABCpdf12.am.bkj(1512998815): // UT
				return PDFVersion.PDF17Extension3;
			case var _ when entry == WebAlvetor.ABCpdf12.am.bkj(1512994742): // C
				return PDFVersion.PDF17Extension3;
			case var _ when entry == WebAlvetor.ABCpdf12.am.bkj(1512991402): // V
				return PDFVersion.PDF17Extension3;
			case var _ when entry == WebAlvetor.ABCpdf12.am.bkj(1512964928): // P
				return PDFVersion.PDF17Extension3;
			case var _ when entry == WebAlvetor.ABCpdf12.am.bkj(1512994349): // U
				return PDFVersion.PDF17Extension3;
			case var _ when entry == WebAlvetor.ABCpdf12.am.bkj(1512988249): // S
				return PDFVersion.PDF17Extension3;
			default:
				return baseVersion;
			}
		}
		#endregion
		#region generated-validation
		
		/// <summary>
		/// Validate element
		/// </summary>
		///
		public override void Validate(Validation validation) {
			// Start returning false skips the whole check. Finish still runs in the finally block,
			// so every Start(this) is paired with a Finish.
			try {
			if (!validation.Start(this))
				return;
			base.Validate(validation);
			// The array wrappers and S report through this context. It is cleared in the finally
			// block so no report can reach a validation that has ended.
			ValidationContext = validation;
			validation.Start(WebAlvetor.ABCpdf12.am.bkj(1512978064)); // Type
			var entryType = EntryType;
			// Type is optional: only a value other than Measure is reported, and a missing Type
			// passes.
			if (entryType != WebAlvetor.ABCpdf12.am.bkj(1512998765) && entryType != null) // Measure
				validation.ReportIncorrectEntryValue(entryType);
			validation.Start(WebAlvetor.ABCpdf12.am.bkj(1512964490)); // Subtype
			var entrySubtype = EntrySubtype;
			if (entrySubtype == null)
				validation.ReportMissingRequiredEntry();
			// A missing Subtype was already reported above, so the null check here stops it being
			// reported again as a wrong value.
			if (entrySubtype != WebAlvetor.ABCpdf12.am.bkj(1512998348) && entrySubtype != null) // L
				validation.ReportIncorrectEntryValue(entrySubtype);
			validation.Start(WebAlvetor.ABCpdf12.am.bkj(1512976453)); // AP
			var entryAP = EntryAP;
			if (entryAP == null)
				validation.ReportMissingRequiredEntry();
			if (entryAP != null) {
				var entryAPCardinality = entryAP.Count;
				try {
				// This is set on the cached field because reading EntryAP has just filled
				// mEntryAP; the reads in the loop then report through this validation.
				mEntryAP.ValidationContext = ValidationContext;
				for (var iEntryAP = 0; iEntryAP != entryAPCardinality; iEntryAP++) {
					var entryAPItem = entryAP[iEntryAP];
				}
				}
				finally {
				mEntryAP.ValidationContext = null;
				}
			}
			validation.Start(WebAlvetor.ABCpdf12.am.bkj(1512998862)); // A1
			var entryA1 = EntryA1;
			if (entryA1 == null)
				validation.ReportMissingRequiredEntry();
			if (entryA1 != null) {
				var entryA1Cardinality = entryA1.Count;
				try {
				mEntryA1.ValidationContext = ValidationContext;
				for (var iEntryA1 = 0; iEntryA1 != entryA1Cardinality; iEntryA1++) {
					var entryA1Item = entryA1[iEntryA1];
				}
				}
				finally {
				mEntryA1.ValidationContext = null;
				}
			}
			// N1, N2, TS, P and UT are only read. Reading them with the right name started lets
			// any conversion error be reported against that entry.
			validation.Start(WebAlvetor.ABCpdf12.am.bkj(1512998832)); // N1
			var entryN1 = EntryN1;
			validation.Start(WebAlvetor.ABCpdf12.am.bkj(1512998876)); // A2
			var entryA2 = EntryA2;
			if (entryA2 == null)
				validation.ReportMissingRequiredEntry();
			if (entryA2 != null) {
				var entryA2Cardinality = entryA2.Count;
				try {
				mEntryA2.ValidationContext = ValidationContext;
				for (var iEntryA2 = 0; iEntryA2 != entryA2Cardinality; iEntryA2++) {
					var entryA2Item = entryA2[iEntryA2];
				}
				}
				finally {
				mEntryA2.ValidationContext = null;
				}
			}
			validation.Start(WebAlvetor.ABCpdf12.am.bkj(1512998793)); // N2
			var entryN2 = EntryN2;
			validation.Start(WebAlvetor.ABCpdf12.am.bkj(1512993837)); // TP
			var entryTP = EntryTP;
			if (entryTP == null)
				validation.ReportMissingRequiredEntry();
			if (entryTP != null) {
				var entryTPCardinality = entryTP.Count;
				try {
				mEntryTP.ValidationContext = ValidationContext;
				for (var iEntryTP = 0; iEntryTP != entryTPCardinality; iEntryTP++) {
					var entryTPItem = entryTP[iEntryTP];
				}
				}
				finally {
				mEntryTP.ValidationContext = null;
				}
			}
			validation.Start(WebAlvetor.ABCpdf12.am.bkj(1512998843)); // TY
			var entryTY = EntryTY;
			if (entryTY == null)
				validation.ReportMissingRequiredEntry();
			if (entryTY != null) {
				var entryTYCardinality = entryTY.Count;
				try {
				mEntryTY.ValidationContext = ValidationContext;
				for (var iEntryTY = 0; iEntryTY != entryTYCardinality; iEntryTY++) {
					var entryTYItem = entryTY[iEntryTY];
				}
				}
				finally {
				mEntryTY.ValidationContext = null;
				}
			}
			validation.Start(WebAlvetor.ABCpdf12.am.bkj(1512998790)); // TS
			var entryTS = EntryTS;
			validation.Start(WebAlvetor.ABCpdf12.am.bkj(1512994742)); // C
			var entryC = EntryC;
			if (entryC != null) {
				var entryCCardinality = entryC.Count;
				// C must hold exactly 3 numbers, and each must be within 0 to 1. For example, [0.5
				// 1.2 0] gives one wrong-value report for 1.2, and [1 0] gives one count report (3
				// expected, 2 found).
				if (entryCCardinality != 3) {
					validation.ReportIncorrectNumberOfEntries(3, entryCCardinality);
				}
				try {
				mEntryC.ValidationContext = ValidationContext;
				for (var iEntryC = 0; iEntryC != entryCCardinality; iEntryC++) {
					var entryCItem = entryC[iEntryC];
					if (entryCItem < 0) {
						validation.ReportIncorrectEntryValue(entryCItem.ToString());
					}
					if (entryCItem > 1) {
						validation.ReportIncorrectEntryValue(entryCItem.ToString());
					}
				}
				}
				finally {
				mEntryC.ValidationContext = null;
				}
			}
			validation.Start(WebAlvetor.ABCpdf12.am.bkj(1512991402)); // V
			var entryV = EntryV;
			if (entryV == null)
				validation.ReportMissingRequiredEntry();
			validation.Start(WebAlvetor.ABCpdf12.am.bkj(1512994349)); // U
			var entryU = EntryU;
			if (entryU == null)
				validation.ReportMissingRequiredEntry();
			validation.Start(WebAlvetor.ABCpdf12.am.bkj(1512964928)); // P
			var entryP = EntryP;
			validation.Start(WebAlvetor.ABCpdf12.am.bkj(1512998815)); // UT
			var entryUT = EntryUT;
			validation.Start(WebAlvetor.ABCpdf12.am.bkj(1512988249)); // S
			var entryS = EntryS;
			if (entryS != null) {
				// S is expected to be an indirect object. A direct dictionary is reported but
				// still validated.
				if (entryS.Ref == null && ValidationContext != null)
					ValidationContext.ReportNotIndirectObject();
				entryS.Validate(validation);
			}
			}
			catch (Exception exception) {
				validation.ReportException(this, exception);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion
		#region generated-entry-properties
		
		/// <summary>
		/// Get or set the AP entry
		/// </summary>
		/// <remarks>
		/// Any entry exposed as IList<double> is implicitly converted to a 0-terminated array - the IList is copied as required.
		/// </remarks>
		public IList<double> EntryAP
		{
			// GetAtomicArrayElement is called with false, and the result is cached; a later
			// ClearCache makes the next read fetch it again.
			get {
				if (mEntryAP == null)
					mEntryAP = GetAtomicArrayElement<double>(WebAlvetor.ABCpdf12.am.bkj(1512976453), false, AtomicTypes.Numbers); // "AP"
				return mEntryAP;
			}
			set {
				// The setter returns the new wrapper and stores it, so the cache matches the value
				// written. Per the remarks, the list passed in is copied, not kept.
				mEntryAP = SetAtomicArrayElement<double>(WebAlvetor.ABCpdf12.am.bkj(1512976453), AtomicTypes.Numbers, mEntryAP, value); // "AP"
			}
		}
		/// <summary>
		/// Get or set the A1 entry
		/// </summary>
		/// <remarks>
		/// Any entry exposed as IList<double> is implicitly converted to a 0-terminated array - the IList is copied as required.
		/// </remarks>
		public IList<double> EntryA1
		{
			get {
				if (mEntryA1 == null)
					mEntryA1 = GetAtomicArrayElement<double>(WebAlvetor.ABCpdf12.am.bkj(1512998862), false, AtomicTypes.Numbers); // "A1"
				return mEntryA1;
			}
			set {
				mEntryA1 = SetAtomicArrayElement<double>(WebAlvetor.ABCpdf12.am.bkj(1512998862), AtomicTypes.Numbers, mEntryA1, value); // "A1"
			}
		}
		/// <summary>
		/// Get or set the N1 entry
		/// </summary>
		public string EntryN1
		{
			get {
				return GetString(WebAlvetor.ABCpdf12.am.bkj(1512998832)); // "N1"
			}
			set {
				SetString(WebAlvetor.ABCpdf12.am.bkj(1512998832), value); // "N1"
			}
		}
		/// <summary>
		/// Get or set the A2 entry
		/// </summary>
		/// <remarks>
		/// Any entry exposed as IList<double> is implicitly converted to a 0-terminated array - the IList is copied as required.
		/// </remarks>
		public IList<double> EntryA2
		{
			get {
				if (mEntryA2 == null)
					mEntryA2 = GetAtomicArrayElement<double>(WebAlvetor.ABCpdf12.am.bkj(1512998876), false, AtomicTypes.Numbers); // "A2"
				return mEntryA2;
			}
			set {
				mEntryA2 = SetAtomicArrayElement<double>(WebAlvetor.ABCpdf12.am.bkj(1512998876), AtomicTypes.Numbers, mEntryA2, value); // "A2"
			}
		}
		/// <summary>
		/// Get or set the N2 entry
		/// </summary>
		public string EntryN2
		{
			get {
				return GetString(WebAlvetor.ABCpdf12.am.bkj(1512998793)); // "N2"
			}
			set {
				SetString(WebAlvetor.ABCpdf12.am.bkj(1512998793), value); // "N2"
			}
		}
		/// <summary>
		/// Get or set the TP entry
		/// </summary>
		/// <remarks>
		/// Any entry exposed as IList<double> is implicitly converted to a 0-terminated array - the IList is copied as required.
		/// </remarks>
		public IList<double> EntryTP
		{
			get {
				if (mEntryTP == null)
					mEntryTP = GetAtomicArrayElement<double>(WebAlvetor.ABCpdf12.am.bkj(1512993837), false, AtomicTypes.Numbers); // "TP"
				return mEntryTP;
			}
			set {
				mEntryTP = SetAtomicArrayElement<double>(WebAlvetor.ABCpdf12.am.bkj(1512993837), AtomicTypes.Numbers, mEntryTP, value); // "TP"
			}
		}
		/// <summary>
		/// Get or set the TY entry
		/// </summary>
		/// <remarks>
		/// Any entry exposed as IList<double> is implicitly converted to a 0-terminated array - the IList is copied as required.
		/// </remarks>
		public IList<double> EntryTY
		{
			get {
				if (mEntryTY == null)
					mEntryTY = GetAtomicArrayElement<double>(WebAlvetor.ABCpdf12.am.bkj(1512998843), false, AtomicTypes.Numbers); // "TY"
				return mEntryTY;
			}
			set {
				mEntryTY = SetAtomicArrayElement<double>(WebAlvetor.ABCpdf12.am.bkj(1512998843), AtomicTypes.Numbers, mEntryTY, value); // "TY"
			}
		}
		/// <summary>
		/// Get or set the TS entry
		/// </summary>
		public double? EntryTS
		{
			get {
				return GetReal(WebAlvetor.ABCpdf12.am.bkj(1512998790)); // "TS"
			}
			set {
				SetReal(WebAlvetor.ABCpdf12.am.bkj(1512998790), value); // "TS"
			}
		}
		/// <summary>
		/// Get or set the C entry
		/// </summary>
		/// <remarks>
		/// Any entry exposed as IList<double> is implicitly converted to a 0-terminated array - the IList is copied as required.
		/// </remarks>
		public IList<double> EntryC
		{
			get {
				if (mEntryC == null)
					mEntryC = GetAtomicArrayElement<double>(WebAlvetor.ABCpdf12.am.bkj(1512994742), false, AtomicTypes.Numbers); // "C"
				return mEntryC;
			}
			set {
				mEntryC = SetAtomicArrayElement<double>(WebAlvetor.ABCpdf12.am.bkj(1512994742), AtomicTypes.Numbers, mEntryC, value); // "C"
			}
		}
		/// <summary>
		/// Get or set the V entry
		/// </summary>
		public double? EntryV
		{
			get {
				return GetReal(WebAlvetor.ABCpdf12.am.bkj(1512991402)); // "V"
			}
			set {
				SetReal(WebAlvetor.ABCpdf12.am.bkj(1512991402), value); // "V"
			}
		}
		/// <summary>
		/// Get or set the U entry
		/// </summary>
		public string EntryU
		{
			get {
				return GetString(WebAlvetor.ABCpdf12.am.bkj(1512994349)); // "U"
			}
			set {
				SetString(WebAlvetor.ABCpdf12.am.bkj(1512994349), value); // "U"
			}
		}
		/// <summary>
		/// Get or set the P entry
		/// </summary>
		public int? EntryP
		{
			get {
				return GetNum(WebAlvetor.ABCpdf12.am.bkj(1512964928)); // "P"
			}
			set {
				SetNum(WebAlvetor.ABCpdf12.am.bkj(1512964928), value); // "P"
			}
		}
		/// <summary>
		/// Get or set the UT entry
		/// </summary>
		public string EntryUT
		{
			get {
				return GetString(WebAlvetor.ABCpdf12.am.bkj(1512998815)); // "UT"
			}
			set {
				SetString(WebAlvetor.ABCpdf12.am.bkj(1512998815), value); // "UT"
			}
		}
		/// <summary>
		/// Get or set the S entry
		/// </summary>
		public ProjectionAnnotationElement EntryS
		{
			get {
				if (mEntryS == null)
					mEntryS = GetElement<ProjectionAnnotationElement>(WebAlvetor.ABCpdf12.am.bkj(1512988249), true); // "S"
				return mEntryS;
			}
			set {
				mEntryS = SetElement<ProjectionAnnotationElement>(WebAlvetor.ABCpdf12.am.bkj(1512988249), true, value); // "S"
			}
		}
		#endregion
		#region generated-clear-cache
		
		/// <summary>
		/// Clear indirect element cache
		/// </summary>
		public override void ClearCache() {
			// Only the cached wrapper fields are reset. String and number entries are never cached
			// and are read fresh each time.
			base.ClearCache();
			mEntryAP = null;
			mEntryA1 = null;
			mEntryA2 = null;
			mEntryTP = null;
			mEntryTY = null;
			mEntryC = null;
			mEntryS = null;
		}
		#endregion
	}
}
