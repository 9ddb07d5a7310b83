using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Diagnostics;

using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Internal;

namespace WebAlvetor.ABCpdf13.Elements {
	/// <summary>
	/// 3D Angular Measurement Element
	/// </summary>
	public class D3DAngularMeasurementElement : D3DMeasurementElement {
		/// <summary>
		/// Cached array wrappers, one for each array entry, filled by the getters. Validate sets
		/// ValidationContext on these fields directly, so each getter must run first to create its
		/// wrapper.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryAP;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryA1;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryD1;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryA2;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryD2;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryTP;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryTX;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryTY;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryC;
		/// <summary>
		/// Cached wrapper for S, which is fetched as an indirect object.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ProjectionAnnotationElement mEntryS;
public D3DAngularMeasurementElement() { }

		#region Construction

		/// <summary>
		/// Recommended signature for Factory use.
		/// </summary>
		/// <param name="atom">Element atom.</param>
		/// <param name="host">IndirectObject owning the element.</param>
		public D3DAngularMeasurementElement(Atom atom, IndirectObject host) : this() {
			// Fails when the base class rejects the atom and host pair; unlike the two sibling
			// classes, this class adds no dictionary check of its own.
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}

		/// <summary>
		/// Constructs a new element root object for this element within the same pdf file.
		/// </summary>
		/// <param name="obj">IndirectObject that should root this element.</param>
		public D3DAngularMeasurementElement(IndirectObject obj) : this() {
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}

		/// <summary>
		/// Creates a new element prototype based on <c>relation</c>. If possible this will be within the same pdf file (otherwise it will be in a new doc).
		/// </summary>
		/// <param name="relation">The element to query as a model for this one. This need not be the same type, but the it must be a sub-type of your <c>T</c> (to avoid exceptions on read back).</param>
		/// <param name="options">Indicates whether a direct or indirect object should be returned. By default direct objects are returned.</param>
		public D3DAngularMeasurementElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// CreationOptions.Default matches neither test, so Indirect keeps its prior value.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			// Only relation.Host is used, so the new object shares the document of relation; its
			// entries are not copied.
			Create(relation.Host);
		}

		#endregion

		#region Cloning

		/// <summary>
		/// Creates a copy of this element.
		/// </summary>
		/// <returns>A copy of this element.</returns>
		public override object Clone() {
			return (Element.Clone<D3DAngularMeasurementElement>(this, Indirect));
		}

		#endregion

		#region Required

		/// <summary>
		/// The base class's required names come first and this class appends its own. Adding to the
		/// list, not replacing it, keeps the inherited requirements.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// These ten names match the entries that Validate reports as missing when absent:
			// Subtype, AP, A1, D1, A2, D2, TP, TX, TY and V.
			entries.AddRange(new [] { am.bkj(1512964490), am.bkj(1512976453), am.bkj(1512998862), am.bkj(1512998855), am.bkj(1512998876), am.bkj(1512998869), am.bkj(1512993837), am.bkj(1512998818), am.bkj(1512998843), am.bkj(1512991402) });
		}

		#endregion

		#region Versioning

		/// <summary>
		/// Returns the minimum valid PDF version where <c>entry</c> is legal.
		/// </summary>
		/// <param name="entry">The name of the entry.</param>
		/// <returns>The minimum entry version.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			// A version fixed by the base class is returned unchanged; the switch only decides
			// names the base reports as Any.
			PDFVersion rslt = base.GetEntryVersion(entry);
			if (rslt != PDFVersion.Any)
				return (rslt);
            // A null entry, or a name matched by no case, yields Any.
            if (entry != null)
                switch(entry.Length) {
                    case 2:
                        // Two-character names are grouped by their second character because many
                        // share the first. For example, A1 and A2 both start with 'A' but fall
                        // into the '1' and '2' cases.
                        switch(entry[1]) { // A1 D1 N1 A2 D2 N2 AP TP TX TY TS UT DR
                            case '1':
                                if (entry == am.bkj(1512998862) || entry == am.bkj(1512998855) || entry == am.bkj(1512998832)) // A1 D1 N1
                                    rslt = PDFVersion.PDF17Extension3;
                                break;
                            case '2':
                                if (entry == am.bkj(1512998876) || entry == am.bkj(1512998869) || entry == am.bkj(1512998793)) // A2 D2 N2
                                    rslt = PDFVersion.PDF17Extension3;
                                break;
                            case 'P':
                                if (entry == am.bkj(1512976453) || entry == am.bkj(1512993837)) // AP TP
                                    rslt = PDFVersion.PDF17Extension3;
                                break;
                            case 'R':
                                if (entry == am.bkj(1512998804)) // DR
                                    rslt = PDFVersion.PDF17Extension3;
                                break;
                            case 'S':
                                if (entry == am.bkj(1512998790)) // TS
                                    rslt = PDFVersion.PDF17Extension3;
                                break;
                            case 'T':
                                if (entry == am.bkj(1512998815)) // UT
                                    rslt = PDFVersion.PDF17Extension3;
                                break;
                            case 'X':
                                if (entry == am.bkj(1512998818)) // TX
                                    rslt = PDFVersion.PDF17Extension3;
                                break;
                            case 'Y':
                                if (entry == am.bkj(1512998843)) // TY
                                    rslt = PDFVersion.PDF17Extension3;
                                break;
                        }
                        break;
                    case 1:
                        // One-character names need no string compare: each listed character stands
                        // for exactly one entry.
                        switch(entry[0]) { // C P S V
                            case 'C':
                            case 'P':
                            case 'S':
                            case 'V':
                                rslt = PDFVersion.PDF17Extension3;
                                break;
                        }
                        break;
                    case 4:
                        if (entry == am.bkj(1512978064)) // Type
                            rslt = PDFVersion.PDF17Extension3;
                        break;
                    case 7:
                        if (entry == am.bkj(1512964490)) // Subtype
                            rslt = PDFVersion.PDF17Extension3;
                        break;
                }
			return rslt;
		}

		#endregion

		#region Validation

		/// <summary>
		/// Determines if an element is valid and returns an indication of any issues via the supplied validation object.
		/// </summary>
		/// <param name="validation">The validation object to use.</param>
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
				// Each Start sets the entry name for the reports that follow, so it must come
				// before that entry's checks.
				validation.Start(am.bkj(1512978064)); // Type
				{
					string value = EntryType;
					if (value != am.bkj(1512998765) && value != null)
						validation.ReportIncorrectEntryValue(value);
				}
				validation.Start(am.bkj(1512964490)); // Subtype
				{
					string value = EntrySubtype;
					// A missing Subtype is reported as missing and is not also reported as an
					// incorrect value, because the value test skips null.
					if (value == null)
						validation.ReportMissingRequiredEntry();
					if (value != am.bkj(1512998781) && value != null)
						validation.ReportIncorrectEntryValue(value);
				}
				validation.Start(am.bkj(1512976453)); // AP
				{ IList<double> rst; 
					// The getter must run before mEntryAP is used below: it creates the cached
					// wrapper. When the entry is absent the wrapper stays null, and the null test
					// guards that path.
					rst = EntryAP;
					if (rst == null) validation.ReportMissingRequiredEntry();
					if (rst != null) {  // Required return
						int length = rst.Count;
						try {
							// While the loop runs, reads through the wrapper report problems to
							// the current validation. The finally block detaches it even if a read
							// throws.
							mEntryAP.ValidationContext = ValidationContext;
							for (int i = 0; i < length; ++i) {
						  // Each element is read so that bad items surface as reports or
						  // exceptions; no range is checked for these arrays.
						  double num = rst[i];
							} // for
						} finally {
						mEntryAP.ValidationContext = null;
						}
					 } // IList<double> required return
				 }
				validation.Start(am.bkj(1512998862)); // A1
				{ IList<double> rst; 
					rst = EntryA1;
					if (rst == null) validation.ReportMissingRequiredEntry();
					if (rst != null) {  // Required return
						int length = rst.Count;
						try {
							mEntryA1.ValidationContext = ValidationContext;
							for (int i = 0; i < length; ++i) {
						  double num = rst[i];
							} // for
						} finally {
						mEntryA1.ValidationContext = null;
						}
					 } // IList<double> required return
				 }
				validation.Start(am.bkj(1512998855)); // D1
				{ IList<double> rst; 
					rst = EntryD1;
					if (rst == null) validation.ReportMissingRequiredEntry();
					if (rst != null) {  // Required return
						int length = rst.Count;
						try {
							mEntryD1.ValidationContext = ValidationContext;
							for (int i = 0; i < length; ++i) {
						  double num = rst[i];
							} // for
						} finally {
						mEntryD1.ValidationContext = null;
						}
					 } // IList<double> required return
				 }
				validation.Start(am.bkj(1512998832)); // N1
				{ string rst = EntryN1; }
				validation.Start(am.bkj(1512998876)); // A2
				{ IList<double> rst; 
					rst = EntryA2;
					if (rst == null) validation.ReportMissingRequiredEntry();
					if (rst != null) {  // Required return
						int length = rst.Count;
						try {
							mEntryA2.ValidationContext = ValidationContext;
							for (int i = 0; i < length; ++i) {
						  double num = rst[i];
							} // for
						} finally {
						mEntryA2.ValidationContext = null;
						}
					 } // IList<double> required return
				 }
				validation.Start(am.bkj(1512998869)); // D2
				{ IList<double> rst; 
					rst = EntryD2;
					if (rst == null) validation.ReportMissingRequiredEntry();
					if (rst != null) {  // Required return
						int length = rst.Count;
						try {
							mEntryD2.ValidationContext = ValidationContext;
							for (int i = 0; i < length; ++i) {
						  double num = rst[i];
							} // for
						} finally {
						mEntryD2.ValidationContext = null;
						}
					 } // IList<double> required return
				 }
				validation.Start(am.bkj(1512998793)); // N2
				{ string rst = EntryN2; }
				validation.Start(am.bkj(1512993837)); // TP
				{ IList<double> rst; 
					rst = EntryTP;
					if (rst == null) validation.ReportMissingRequiredEntry();
					if (rst != null) {  // Required return
						int length = rst.Count;
						try {
							mEntryTP.ValidationContext = ValidationContext;
							for (int i = 0; i < length; ++i) {
						  double num = rst[i];
							} // for
						} finally {
						mEntryTP.ValidationContext = null;
						}
					 } // IList<double> required return
				 }
				validation.Start(am.bkj(1512998818)); // TX
				{ IList<double> rst; 
					rst = EntryTX;
					if (rst == null) validation.ReportMissingRequiredEntry();
					if (rst != null) {  // Required return
						int length = rst.Count;
						try {
							mEntryTX.ValidationContext = ValidationContext;
							for (int i = 0; i < length; ++i) {
						  double num = rst[i];
							} // for
						} finally {
						mEntryTX.ValidationContext = null;
						}
					 } // IList<double> required return
				 }
				validation.Start(am.bkj(1512998843)); // TY
				{ IList<double> rst; 
					rst = EntryTY;
					if (rst == null) validation.ReportMissingRequiredEntry();
					if (rst != null) {  // Required return
						int length = rst.Count;
						try {
							mEntryTY.ValidationContext = ValidationContext;
							for (int i = 0; i < length; ++i) {
						  double num = rst[i];
							} // for
						} finally {
						mEntryTY.ValidationContext = null;
						}
					 } // IList<double> required return
				 }
				validation.Start(am.bkj(1512998790)); // TS
				{ double? rrt = EntryTS; }
				validation.Start(am.bkj(1512994742)); // C
				{ IList<double> rst; 
				// C is optional; only a C that is present is checked for length and range.
				if (EntryC != null) { // Optional
				  rst = EntryC;
				int length = rst.Count;
				// Exactly three components are expected. A wrong count is reported, but the loop
				// still checks every component there is.
				if (  length != 3)
				  validation.ReportIncorrectNumberOfEntries(3, length);
							try {
								mEntryC.ValidationContext = ValidationContext;
								for (int i = 0; i < length; ++i) {
								  double num = rst[i];
				// Each component must lie in 0.0 to 1.0 inclusive. A value outside the range is
				// reported as text, so [1.2, 0.5, -0.1] gives two reports.
				if (  num < 0.0)
				validation.ReportIncorrectEntryValue(  num.ToString());
				if (  num > 1.0)
				validation.ReportIncorrectEntryValue(  num.ToString());
								} // for
							} finally {
							mEntryC.ValidationContext = null;
							}
				} // if
				 }
				validation.Start(am.bkj(1512991402)); // V
				{ 
					// V is required, but no range is checked; only its absence is reported.
					if (!EntryV.HasValue)
						validation.ReportMissingRequiredEntry();
				}
				validation.Start(am.bkj(1512964928)); // P
				{ int? rit = EntryP; }
				validation.Start(am.bkj(1512998815)); // UT
				{ string rst = EntryUT; }
				validation.Start(am.bkj(1512998804)); // DR
				{ bool? rbt = EntryDR; }
				validation.Start(am.bkj(1512988249)); // S
				{ ProjectionAnnotationElement rxt; 
				if (EntryS != null) { // Optional
				  rxt = EntryS;
					// S must be stored as an indirect object. A direct dictionary has no Ref and
					// is reported before its contents are validated.
					if (rxt.Ref == null && ValidationContext != null)
						ValidationContext.ReportNotIndirectObject();
					// The nested element reports its issues through the same validation object.
					rxt.Validate(validation);
				} // if
				 } // opt return
			} catch (Exception excep) {
				// Exceptions from any entry, nested ones included, are reported against this
				// element and do not propagate.
				validation.ReportException(this, excep);
			} finally {
				// Cleared in finally so later reads outside validation do not report into a
				// finished validation.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion

		#region Entries

		/// <summary>
		/// Gets or sets an array of numbers representing the projection plane.
		/// </summary>
		#region AP (atomic array)
		public IList<double> EntryAP {
			get {
				// The cache is filled on first read; an absent AP reads as null and is looked up
				// again on the next call.
				if (mEntryAP == null)
					mEntryAP = GetAtomicArrayElement<double>(am.bkj(1512976453), false, AtomicTypes.Numbers); // AP
				return mEntryAP;
			}
			set {
				// The old wrapper is passed in so SetAtomicArrayElement can reuse or replace it;
				// the returned wrapper becomes the cache.
				mEntryAP = SetAtomicArrayElement<double>(am.bkj(1512976453), AtomicTypes.Numbers, mEntryAP, value); // AP
			}
		}
		#endregion
		/// <summary>
		/// Gets or sets an array of three numbers, in normalized 3D coordinates, representing the first point at which angular measurement is to occur.
		/// </summary>
		#region A1 (atomic array)
		public IList<double> EntryA1 {
			get {
				if (mEntryA1 == null)
					mEntryA1 = GetAtomicArrayElement<double>(am.bkj(1512998862), false, AtomicTypes.Numbers); // A1
				return mEntryA1;
			}
			set {
				mEntryA1 = SetAtomicArrayElement<double>(am.bkj(1512998862), AtomicTypes.Numbers, mEntryA1, value); // A1
			}
		}
		#endregion
		#region D1 (atomic array)
		public IList<double> EntryD1 {
			get {
				if (mEntryD1 == null)
					mEntryD1 = GetAtomicArrayElement<double>(am.bkj(1512998855), false, AtomicTypes.Numbers); // D1
				return mEntryD1;
			}
			set {
				mEntryD1 = SetAtomicArrayElement<double>(am.bkj(1512998855), AtomicTypes.Numbers, mEntryD1, value); // D1
			}
		}
		#endregion
		#region N1 (Atom string)
		public string EntryN1 {
			get {
				return GetString(am.bkj(1512998832)); // N1
			}
			set {
				SetString(am.bkj(1512998832), value); // N1
			}
		}
		#endregion
		/// <summary>
		/// Gets or sets an array of three numbers, in normalized 3D coordinates, representing the second point at which angular measurement is to occur.
		/// </summary>
		#region A2 (atomic array)
		public IList<double> EntryA2 {
			get {
				if (mEntryA2 == null)
					mEntryA2 = GetAtomicArrayElement<double>(am.bkj(1512998876), false, AtomicTypes.Numbers); // A2
				return mEntryA2;
			}
			set {
				mEntryA2 = SetAtomicArrayElement<double>(am.bkj(1512998876), AtomicTypes.Numbers, mEntryA2, value); // A2
			}
		}
		#endregion
		#region D2 (atomic array)
		public IList<double> EntryD2 {
			get {
				if (mEntryD2 == null)
					mEntryD2 = GetAtomicArrayElement<double>(am.bkj(1512998869), false, AtomicTypes.Numbers); // D2
				return mEntryD2;
			}
			set {
				mEntryD2 = SetAtomicArrayElement<double>(am.bkj(1512998869), AtomicTypes.Numbers, mEntryD2, value); // D2
			}
		}
		#endregion
		#region N2 (Atom string)
		public string EntryN2 {
			get {
				return GetString(am.bkj(1512998793)); // N2
			}
			set {
				SetString(am.bkj(1512998793), value); // N2
			}
		}
		#endregion
		/// <summary>
		/// Gets or sets an array of three numbers representing the text origin of measurement.
		/// </summary>
		#region TP (atomic array)
		public IList<double> EntryTP {
			get {
				if (mEntryTP == null)
					mEntryTP = GetAtomicArrayElement<double>(am.bkj(1512993837), false, AtomicTypes.Numbers); // TP
				return mEntryTP;
			}
			set {
				mEntryTP = SetAtomicArrayElement<double>(am.bkj(1512993837), AtomicTypes.Numbers, mEntryTP, value); // TP
			}
		}
		#endregion
		#region TX (atomic array)
		public IList<double> EntryTX {
			get {
				if (mEntryTX == null)
					mEntryTX = GetAtomicArrayElement<double>(am.bkj(1512998818), false, AtomicTypes.Numbers); // TX
				return mEntryTX;
			}
			set {
				mEntryTX = SetAtomicArrayElement<double>(am.bkj(1512998818), AtomicTypes.Numbers, mEntryTX, value); // TX
			}
		}
		#endregion
		#region TY (atomic array)
		public IList<double> EntryTY {
			get {
				if (mEntryTY == null)
					mEntryTY = GetAtomicArrayElement<double>(am.bkj(1512998843), false, AtomicTypes.Numbers); // TY
				return mEntryTY;
			}
			set {
				mEntryTY = SetAtomicArrayElement<double>(am.bkj(1512998843), AtomicTypes.Numbers, mEntryTY, value); // TY
			}
		}
		#endregion
		#region TS (Atom real)
		/// <summary>
		/// A null value means the key is absent; assigning null goes through SetReal with that
		/// null.
		/// </summary>
		public double? EntryTS {
			get {
				return (GetReal(am.bkj(1512998790))); // TS
			}
			set {
				SetReal(am.bkj(1512998790), value); // TS
			}
		}
		#endregion
		/// <summary>
		/// Gets or sets an array of three numbers in the range 0.0 to 1.0 representing the color components in the DeviceRGB color space.
		/// </summary>
		#region C (atomic array)
		public IList<double> EntryC {
			get {
				if (mEntryC == null)
					mEntryC = GetAtomicArrayElement<double>(am.bkj(1512994742), false, AtomicTypes.Numbers); // C
				return mEntryC;
			}
			set {
				mEntryC = SetAtomicArrayElement<double>(am.bkj(1512994742), AtomicTypes.Numbers, mEntryC, value); // C
			}
		}
		#endregion
		#region V (Atom real)
		public double? EntryV {
			get {
				return (GetReal(am.bkj(1512991402))); // V
			}
			set {
				SetReal(am.bkj(1512991402), value); // V
			}
		}
		#endregion
		#region P (Atom int)
		public int? EntryP {
			get {
				return GetNum(am.bkj(1512964928)); // P
			}
			set {
				SetNum(am.bkj(1512964928), value); // P
			}
		}
		#endregion
		#region UT (Atom string)
		public string EntryUT {
			get {
				return GetString(am.bkj(1512998815)); // UT
			}
			set {
				SetString(am.bkj(1512998815), value); // UT
			}
		}
		#endregion
		#region DR (Atom bool)
		public bool? EntryDR {
			get {
				return GetBool(am.bkj(1512998804)); // DR
			}
			set {
				SetBool(am.bkj(1512998804), value); // DR
			}
		}
		#endregion
		#region S (Atom type)
		public ProjectionAnnotationElement EntryS {
			get {
				if (mEntryS == null)
					mEntryS = GetElement<ProjectionAnnotationElement>(am.bkj(1512988249), true, null); // S
				return (mEntryS);
			}
			set {
				// The cache takes the wrapper that SetElement returns, so it stays in step with
				// the stored reference.
				mEntryS = SetElement<ProjectionAnnotationElement>(am.bkj(1512988249), true, null, value); // S
			}
		}
		#endregion

		#endregion

		#region Cache

		/// <summary>
		/// Flushes any locally cached values of element entries.
		/// </summary>
		public override void ClearCache() {
			// Every cached wrapper is dropped so the next reads rebuild from the dictionary. A
			// field left out here would go stale and still be used by Validate.
			base.ClearCache();
			mEntryAP = null;
			mEntryA1 = null;
			mEntryD1 = null;
			mEntryA2 = null;
			mEntryD2 = null;
			mEntryTP = null;
			mEntryTX = null;
			mEntryTY = null;
			mEntryC = null;
			mEntryS = null;
		}

		#endregion
	}
}
