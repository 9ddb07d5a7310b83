using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Represents a Angular Measurement PDF Element.
	/// </summary>
	public class D3DAngularMeasurementElement : D3DMeasurementElement
	{
		#region Element caches
		/// <summary>
		/// [Required] Array of two (PDF 2.0) or three (obsolete in PDF 2.0) numbers defining the position of the annotation’s origin in user space.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryAP = null;

		/// <summary>
		/// [Required] Line 1 endpoint’s position
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryA1 = null;

		/// <summary>
		/// [Required] Label positioning point
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryD1 = null;

		/// <summary>
		/// [Required] Line 2 endpoint’s position 
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryA2 = null;

		/// <summary>
		/// [Required] Label positioning point
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryD2 = null;

		/// <summary>
		/// [Required] Measurement leader line points
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryTP = null;

		/// <summary>
		/// [Required] Projection measurement points
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryTX = null;

		/// <summary>
		/// [Required] Projection measurement points
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryTY = null;

		/// <summary>
		/// (Optional) The annotation’s color specified by three values, each in the range 0.0 to 1.0 and interpreted as color components in the DeviceRGB
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryC = null;

		/// <summary>
		/// (Optional) The projection annotation associated with this measurement.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ProjectionAnnotationElement mEntryS = null;
		#endregion

		#region D3DAngularMeasurementElement
		/// <summary>
		/// Create a new Angular Measurement Element.
		/// </summary>
		/// <remarks>
		/// In the case of D3DAngularMeasurementElement(relation), the newly created element will be a child of the relational element.
		/// The CreationOptions.Default option depends on how the D3DAngularMeasurementElement was constructed.
		/// We recommend CreationOptions.Indirect for most purposes.
		/// </remarks>
		public D3DAngularMeasurementElement() : base() { }

		/// <summary>
		/// Wraps an Atom within a new Angular Measurement Element.
		/// </summary>
		/// <exception cref="System.ArgumentException">Thrown when "atom" is null or not a dictionary.</exception>
		public D3DAngularMeasurementElement(Atoms.Atom atom, IndirectObject host) : this()
		{
			// Assign returning false, such as for a null or non-dictionary atom, turns into an
			// ArgumentException rather than leaving a half-wrapped element.
			if (!Assign(atom, host))
				throw new System.ArgumentException("atom");
		}

		/// <summary>
		/// Wraps an IndirectObject within a new Angular Measurement Element.
		/// </summary>
		/// <exception cref="System.ArgumentException">Thrown when "obj" is null or not a dictionary.</exception>
		public D3DAngularMeasurementElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new System.ArgumentException("obj");
		}

		/// <summary>
		/// Adds a new Angular Measurement Element to the related element.
		/// </summary>
		public D3DAngularMeasurementElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// With CreationOptions.Default neither branch runs, and Indirect keeps whatever the
			// base constructor set.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Returns a new Angular Measurement Element that is an exact copy of this one.
		/// </summary>
		/// <returns>The new cloned Angular Measurement Element.</returns>
		public override object Clone()
		{
			return Element.Clone<D3DAngularMeasurementElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			// required entries
			base.GetRequiredEntries(entries);
			// Subtype is listed here although its property is declared outside this class. C, S
			// and the N, TS, P, UT and DR entries are omitted because they are optional.
			entries.AddRange(new string[] {
				"Subtype",// [Required] The subtype of the measurement
				"AP",// [Required] Array of two (PDF 2.0) or three (obsolete in PDF 2.0) numbers defining the position of the annotation’s origin in user space.
				"A1",// [Required] Line 1 endpoint’s position
				"D1",// [Required] Label positioning point
				"A2",// [Required] Line 2 endpoint’s position 
				"D2",// [Required] Label positioning point
				"TP",// [Required] Measurement leader line points
				"TX",// [Required] Projection measurement points
				"TY",// [Required] Projection measurement points
				"V", // [Required] The measured value
			});
		}

		/// <summary>
		/// Returns which version of the PDF specification that includes a given entry.
		/// </summary>
		/// <returns>The PDF version or PDFVersion.None.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// An entry the base class already knows keeps the base's version, and the table below
			// only covers entries the base returns None for.
			var version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None) return version;
			switch (entry) {
				case "Type": return PDFVersion.PDF17Extension3;
				case "Subtype": return PDFVersion.PDF17Extension3;
				case "AP": return PDFVersion.PDF17Extension3;
				case "A1": return PDFVersion.PDF17Extension3;
				case "D1": return PDFVersion.PDF17Extension3;
				case "N1": return PDFVersion.PDF17Extension3;
				case "A2": return PDFVersion.PDF17Extension3;
				case "D2": return PDFVersion.PDF17Extension3;
				case "N2": return PDFVersion.PDF17Extension3;
				case "TP": return PDFVersion.PDF17Extension3;
				case "TX": return PDFVersion.PDF17Extension3;
				case "TY": return PDFVersion.PDF17Extension3;
				case "TS": return PDFVersion.PDF17Extension3;
				case "C": return PDFVersion.PDF17Extension3;
				case "V": return PDFVersion.PDF17Extension3;
				case "P": return PDFVersion.PDF17Extension3;
				case "UT": return PDFVersion.PDF17Extension3;
				case "DR": return PDFVersion.PDF17Extension3;
				case "S": return PDFVersion.PDF17Extension3;
			}
			// Unknown entries, and any difference in letter case, fall through to None.
			return PDFVersion.None;
		}

		/// <summary>
		/// Validates this Angular Measurement Element.
		/// </summary>
		/// <remarks>The validation result is reported in the Validation object.</remarks>
		/// <exception cref="System.ArgumentException">Thrown when "validation" is null.</exception>
		/// <param name="validation">The Validation object into which the validation result is reported.</param>
		public override void Validate(Validation validation)
		{
			try {
				// When Start declines this element, nothing is validated, and the finally block
				// still runs Finish and clears the context.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// The context is set after the base validation, so the base's checks run without
				// it. The finally block clears it after any exception or early return.
				ValidationContext = validation;
				validation.Start("Type");
				// Type is optional here: a missing Type is accepted, and only a value other than
				// AngularMeasurement is reported.
				switch (EntryType) {
					case /* Required */ "AngularMeasurement": break;
					default: if (EntryType != null) validation.ReportIncorrectEntryValue(EntryType); break;
				}
				validation.Start("Subtype");
				{
					var val = EntrySubtype;
					// required entry
					if (val == null) validation.ReportMissingRequiredEntry();
					// Subtype is both required and fixed. A missing value is reported as missing,
					// and any value other than AD3 is reported as incorrect.
					switch (val) {
						case /* Required */ "AD3": break;
						default: if (val != null) validation.ReportIncorrectEntryValue(val); break;
					}
				}
				validation.Start("AP");
				{
					var val = EntryAP;
					// required entry
					if (val == null) validation.ReportMissingRequiredEntry();
					if (val != null) {
						var count = val.Count;
						try {
							// The array's validation context is set for the duration of the index
							// loop and cleared in the finally block. The loop reads each element
							// but adds no check of its own, so any error during that read is
							// reported against this validation rather than being lost.
							mEntryAP.ValidationContext = ValidationContext;
							for (int i = 0; i < count; i++) {
								var v = val[i];
							}
						} finally {
							// Clearing here, even after an exception, keeps the cached array from
							// reporting into a later validation that has already finished.
							mEntryAP.ValidationContext = null;// take care
						}
					}
				}
				validation.Start("A1");
				{
					var val = EntryA1;
					// required entry
					if (val == null) validation.ReportMissingRequiredEntry();
					if (val != null) {
						var count = val.Count;
						try {
							mEntryA1.ValidationContext = ValidationContext;
							for (int i = 0; i < count; i++) {
								var v = val[i];
							}
						} finally {
							mEntryA1.ValidationContext = null;// take care
						}
					}
				}
				validation.Start("D1");
				{
					var val = EntryD1;
					// required entry
					if (val == null) validation.ReportMissingRequiredEntry();
					if (val != null) {
						var count = val.Count;
						try {
							mEntryD1.ValidationContext = ValidationContext;
							for (int i = 0; i < count; i++) {
								var v = val[i];
							}
						} finally {
							mEntryD1.ValidationContext = null;// take care
						}
					}
				}
				// N1, N2, TS, P, UT and DR are only read. A value of the wrong type surfaces
				// through the entry getter or the catch block, not through an explicit check.
				validation.Start("N1");
				{
					var val = EntryN1;
				}
				validation.Start("A2");
				{
					var val = EntryA2;
					// required entry
					if (val == null) validation.ReportMissingRequiredEntry();
					if (val != null) {
						var count = val.Count;
						try {
							mEntryA2.ValidationContext = ValidationContext;
							for (int i = 0; i < count; i++) {
								var v = val[i];
							}
						} finally {
							mEntryA2.ValidationContext = null;// take care
						}
					}
				}
				validation.Start("D2");
				{
					var val = EntryD2;
					// required entry
					if (val == null) validation.ReportMissingRequiredEntry();
					if (val != null) {
						var count = val.Count;
						try {
							mEntryD2.ValidationContext = ValidationContext;
							for (int i = 0; i < count; i++) {
								var v = val[i];
							}
						} finally {
							mEntryD2.ValidationContext = null;// take care
						}
					}
				}
				validation.Start("N2");
				{
					var val = EntryN2;
				}
				validation.Start("TP");
				{
					var val = EntryTP;
					// required entry
					if (val == null) validation.ReportMissingRequiredEntry();
					if (val != null) {
						var count = val.Count;
						try {
							mEntryTP.ValidationContext = ValidationContext;
							for (int i = 0; i < count; i++) {
								var v = val[i];
							}
						} finally {
							mEntryTP.ValidationContext = null;// take care
						}
					}
				}
				validation.Start("TX");
				{
					var val = EntryTX;
					// required entry
					if (val == null) validation.ReportMissingRequiredEntry();
					if (val != null) {
						var count = val.Count;
						try {
							mEntryTX.ValidationContext = ValidationContext;
							for (int i = 0; i < count; i++) {
								var v = val[i];
							}
						} finally {
							mEntryTX.ValidationContext = null;// take care
						}
					}
				}
				validation.Start("TY");
				{
					var val = EntryTY;
					// required entry
					if (val == null) validation.ReportMissingRequiredEntry();
					if (val != null) {
						var count = val.Count;
						try {
							mEntryTY.ValidationContext = ValidationContext;
							for (int i = 0; i < count; i++) {
								var v = val[i];
							}
						} finally {
							mEntryTY.ValidationContext = null;// take care
						}
					}
				}
				validation.Start("TS");
				{
					var val = EntryTS;
				}
				validation.Start("C");
				{
					var val = EntryC;
					if (val != null) {
						var count = val.Count;
						// The count check does not stop the loop, so a four-value color reports
						// the wrong count and still has each of its values range-checked.
						if (count != 3) validation.ReportIncorrectNumberOfEntries(3, count);
						try {
							mEntryC.ValidationContext = ValidationContext;
							for (int i = 0; i < count; i++) {
								var v = val[i];
								// Each component is checked against the closed range 0 to 1. A
								// value of exactly 0 or 1 passes, while -0.1 or 1.5 is reported.
								if (v < 0) validation.ReportIncorrectEntryValue(v.ToString());
								if (v > 1) validation.ReportIncorrectEntryValue(v.ToString());
							}
						} finally {
							mEntryC.ValidationContext = null;// take care
						}
					}
				}
				validation.Start("V");
				{
					var val = EntryV;
					// required entry
					if (val == null) validation.ReportMissingRequiredEntry();
				}
				validation.Start("P");
				{
					var val = EntryP;
				}
				validation.Start("UT");
				{
					var val = EntryUT;
				}
				validation.Start("DR");
				{
					var val = EntryDR;
				}
				validation.Start("S");
				{
					var val = EntryS;
					if (val != null) {
						// An S entry stored directly in this dictionary is reported as not
						// indirect, because S is read and written as an indirect element.
						if (val.Ref == null && ValidationContext != null) { ValidationContext.ReportNotIndirectObject(); }
						// The projection annotation is validated into the same Validation object,
						// so its problems appear among this element's results.
						val.Validate(validation);
					}
				}
			} catch (System.Exception ex) { validation.ReportException(this, ex); } finally { ValidationContext = null; validation.Finish(this); }
		}
		#endregion

		#region Entries
		/// <summary>
		/// AP [Required] Array of two (PDF 2.0) or three (obsolete in PDF 2.0) numbers defining the position of the annotation’s origin in user space.
		/// Versions: 1.7
		/// </summary>
		public System.Collections.Generic.IList<double> EntryAP {
			// The array is fetched on first use and cached, so repeated reads return the same list
			// until ClearCache runs.
			get { return mEntryAP ?? (mEntryAP = GetAtomicArrayElement<double>("AP", false, AtomicTypes.Numbers)); }
			set { mEntryAP = SetAtomicArrayElement<double>("AP", AtomicTypes.Numbers, mEntryAP, value); }
		}

		/// <summary>
		/// A1 [Required] Line 1 endpoint’s position
		/// Versions: 1.7
		/// </summary>
		public System.Collections.Generic.IList<double> EntryA1 {
			get { return mEntryA1 ?? (mEntryA1 = GetAtomicArrayElement<double>("A1", false, AtomicTypes.Numbers)); }
			set { mEntryA1 = SetAtomicArrayElement<double>("A1", AtomicTypes.Numbers, mEntryA1, value); }
		}

		/// <summary>
		/// D1 [Required] Label positioning point
		/// Versions: 1.7
		/// </summary>
		public System.Collections.Generic.IList<double> EntryD1 {
			get { return mEntryD1 ?? (mEntryD1 = GetAtomicArrayElement<double>("D1", false, AtomicTypes.Numbers)); }
			set { mEntryD1 = SetAtomicArrayElement<double>("D1", AtomicTypes.Numbers, mEntryD1, value); }
		}

		/// <summary>
		/// N1 (Optional) Label numerical value alternative
		/// Versions: 1.7
		/// </summary>
		public string EntryN1 {
			get { return GetString("N1"); }
			set { SetString("N1", value); }
		}

		/// <summary>
		/// A2 [Required] Line 2 endpoint’s position 
		/// Versions: 1.7
		/// </summary>
		public System.Collections.Generic.IList<double> EntryA2 {
			get { return mEntryA2 ?? (mEntryA2 = GetAtomicArrayElement<double>("A2", false, AtomicTypes.Numbers)); }
			set { mEntryA2 = SetAtomicArrayElement<double>("A2", AtomicTypes.Numbers, mEntryA2, value); }
		}

		/// <summary>
		/// D2 [Required] Label positioning point
		/// Versions: 1.7
		/// </summary>
		public System.Collections.Generic.IList<double> EntryD2 {
			get { return mEntryD2 ?? (mEntryD2 = GetAtomicArrayElement<double>("D2", false, AtomicTypes.Numbers)); }
			set { mEntryD2 = SetAtomicArrayElement<double>("D2", AtomicTypes.Numbers, mEntryD2, value); }
		}

		/// <summary>
		/// N2 (Optional) Label numerical value alternative
		/// Versions: 1.7
		/// </summary>
		public string EntryN2 {
			get { return GetString("N2"); }
			set { SetString("N2", value); }
		}

		/// <summary>
		/// TP [Required] Measurement leader line points
		/// Versions: 1.7
		/// </summary>
		public System.Collections.Generic.IList<double> EntryTP {
			get { return mEntryTP ?? (mEntryTP = GetAtomicArrayElement<double>("TP", false, AtomicTypes.Numbers)); }
			set { mEntryTP = SetAtomicArrayElement<double>("TP", AtomicTypes.Numbers, mEntryTP, value); }
		}

		/// <summary>
		/// TX [Required] Projection measurement points
		/// Versions: 1.7
		/// </summary>
		public System.Collections.Generic.IList<double> EntryTX {
			get { return mEntryTX ?? (mEntryTX = GetAtomicArrayElement<double>("TX", false, AtomicTypes.Numbers)); }
			set { mEntryTX = SetAtomicArrayElement<double>("TX", AtomicTypes.Numbers, mEntryTX, value); }
		}

		/// <summary>
		/// TY [Required] Projection measurement points
		/// Versions: 1.7
		/// </summary>
		public System.Collections.Generic.IList<double> EntryTY {
			get { return mEntryTY ?? (mEntryTY = GetAtomicArrayElement<double>("TY", false, AtomicTypes.Numbers)); }
			set { mEntryTY = SetAtomicArrayElement<double>("TY", AtomicTypes.Numbers, mEntryTY, value); }
		}

		/// <summary>
		/// TS (Optional) The maximum interval for showing tick marks
		/// Versions: 1.7
		/// </summary>
		public System.Nullable<double> EntryTS {
			get { return GetReal("TS"); }
			set { SetReal("TS", value); }
		}

		/// <summary>
		/// C (Optional) The annotation’s color specified by three values, each in the range 0.0 to 1.0 and interpreted as color components in the DeviceRGB
		/// Versions: 1.7
		/// </summary>
		public System.Collections.Generic.IList<double> EntryC {
			get { return mEntryC ?? (mEntryC = GetAtomicArrayElement<double>("C", false, AtomicTypes.Numbers)); }
			set { mEntryC = SetAtomicArrayElement<double>("C", AtomicTypes.Numbers, mEntryC, value); }
		}

		/// <summary>
		/// V [Required] The measured value
		/// Versions: 1.7
		/// </summary>
		public System.Nullable<double> EntryV {
			get { return GetReal("V"); }
			set { SetReal("V", value); }
		}

		/// <summary>
		/// P (Optional) The number of digits to appear to the right of the decimal point for measurements derived from the measurement dictionary
		/// Versions: 1.7
		/// </summary>
		public System.Nullable<int> EntryP {
			get { return GetNum("P"); }
			set { SetNum("P", value); }
		}

		/// <summary>
		/// UT (Optional) Text used to finally express the measurement results in a legend, displayed in the Annots pane of Acrobat
		/// Versions: 1.7
		/// </summary>
		public string EntryUT {
			get { return GetString("UT"); }
			set { SetString("UT", value); }
		}

		/// <summary>
		/// DR (Optional) A boolean specifying whether V was computed using only distance
		/// Versions: 1.7
		/// </summary>
		public System.Nullable<bool> EntryDR {
			get { return GetBool("DR"); }
			set { SetBool("DR", value); }
		}

		/// <summary>
		/// S (Optional) The projection annotation associated with this measurement.
		/// Versions: 1.7
		/// </summary>
		public ProjectionAnnotationElement EntryS {
			// The true argument matches the indirect-object check made on S during validation.
			get { return mEntryS ?? (mEntryS = GetElement<ProjectionAnnotationElement>("S", true, null)); }
			set { mEntryS = SetElement<ProjectionAnnotationElement>("S", true, null, value); }
		}
		#endregion

		#region Cleanup
		/// <summary>
		/// Clears any cached element references.
		/// </summary>
		/// <remarks>
		/// Element references are cached to avoid repeated instantiation. This method ensures that changes to the underlying PDF will be recognised.
		/// </remarks>
		public override void ClearCache()
		{
			// Only cached array and element fields are reset here. The string, number and bool
			// entries are read from the dictionary on every access and need no reset.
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
