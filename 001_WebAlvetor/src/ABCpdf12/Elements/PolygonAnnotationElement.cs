#region Using
using System;
using System.Collections.Generic;
#endregion

namespace WebAlvetor.ABCpdf12.Elements {

	#region PolygonAnnotationElement Object
	/// <summary>For internal use.</summary>
	public class PolygonAnnotationElement : MarkupAnnotationElement {

		/// <summary>For internal use.</summary>
		public PolygonAnnotationElement() { Indirect = true; }

		/// <summary>Construction from an Atom.</summary>
		public PolygonAnnotationElement(Atoms.Atom atom, Objects.IndirectObject host) : this() { if (!Assign(atom, host)) throw new System.ArgumentException(am.bkj(1512992882)); }

		/// <summary>Construction from an IndirectObject.</summary>
		public PolygonAnnotationElement(Objects.IndirectObject obj) : this() { if (!Assign(obj)) throw new System.ArgumentException(am.bkj(1512992830)); }

		/// <summary>Create a direct or indirect object.</summary>
		public PolygonAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }
		/// <summary>Clone.</summary>
		public override object Clone() { return Clone<PolygonAnnotationElement>(this, Indirect); }

		/// <summary>Get required entries.</summary>
		internal override void GetRequiredEntries(List<string> entries) {
			// Only Subtype and Vertices are added as required here; every other entry checked in
			// Validate is optional and is checked only when present.
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				am.bkj(1512964490),
				am.bkj(1513019449),
			});
		}
		/// <summary>Look up the minimum required PDF version for this entry.</summary>
		public override PDFVersion GetEntryVersion(string entry) {
			// Test for sub element or array.
			PDFVersion r = base.GetEntryVersion(entry);
			// The base is an annotation class, so entries it shares with other annotations get
			// their version from there before this table is used.
			if (r != default(PDFVersion)) return r;
			if (entry == am.bkj(1512964490)) return PDFVersion.PDF10; // "Subtype" Name
			if (entry == am.bkj(1513019449)) return PDFVersion.PDF10; // "Vertices" Array
			if (entry == am.bkj(1513007938)) return PDFVersion.PDF10; // "LE" Array
			if (entry == am.bkj(1512992600)) return PDFVersion.PDF10; // "BS" Dict
			// The entries do not all need the same version: IC requires PDF 1.4, IT 1.6, Measure
			// 1.7 and Path 2.0, while the rest need only 1.0.
			if (entry == am.bkj(1512992593)) return PDFVersion.PDF14; // "IC" Array
			if (entry == am.bkj(1512992558)) return PDFVersion.PDF10; // "BE" Dict
			if (entry == am.bkj(1512991598)) return PDFVersion.PDF16; // "IT" Name
			if (entry == am.bkj(1513008052)) return PDFVersion.PDF17; // "Measure" Dict
			if (entry == am.bkj(1513009071)) return PDFVersion.PDF20; // "Path" Array
			return r;
		}
		/// <summary>For internal use.</summary>
		public override void Validate(Validation validation) {
			try {
				// Start returning false is taken to mean the element is being visited again, which
				// stops endless loops through references between objects.
				if (!validation.Start(this)) return;
				// The base checks the markup annotation entries first; this method adds only the
				// entries specific to polygons.
				base.Validate(validation);

				ValidationContext = validation;

				// "Subtype" Name
				validation.Start(am.bkj(1512964490));
				string pdSubtype = EntrySubtype;
				if (pdSubtype == null) validation.ReportMissingRequiredEntry();
				// A Subtype that differs from the expected name is reported as incorrect; a
				// missing one is reported only as missing.
				if (pdSubtype != am.bkj(1513009340) && pdSubtype != null) validation.ReportIncorrectEntryValue(pdSubtype);

				// "Vertices" Array
				validation.Start(am.bkj(1513019449));
				IList<double> Vertices = EntryVertices;
				if (Vertices == null) validation.ReportMissingRequiredEntry();
				if (Vertices != null) {
					int Vertices_Count = Vertices.Count;
					try {
						// Each Vertices value is read under the array's validation context, but no
						// range or count rule is applied to the numbers.
						mEntryVertices.ValidationContext = ValidationContext;
						for (int Vertices_Idx = 0; Vertices_Idx < Vertices_Count; ++Vertices_Idx) {
							double Vertices_Val = Vertices[Vertices_Idx];
						}
					} finally {
						mEntryVertices.ValidationContext = null;
					}
				}
				// "LE" Array
				validation.Start(am.bkj(1513007938));
				ArrayElement<Element> LE = EntryLE;
				// LE is optional, so a missing array creates no report; when it is present each
				// item is passed to its own Validate.
				if (LE != null) {
					int LE_Count = LE.Count;
					try {
						mEntryLE.ValidationContext = ValidationContext;
						for (int LE_Idx = 0; LE_Idx < LE_Count; ++LE_Idx) {
							Element LE_Val = LE[LE_Idx];
							if (LE_Val != null) LE_Val.Validate(validation);
						}
					} finally {
						mEntryLE.ValidationContext = null;
					}
				}

				// "BS" Dict
				validation.Start(am.bkj(1512992600));
				BorderStyleElement BS = EntryBS;
				// BS and BE, both optional dictionaries, are checked only when present, through
				// their own Validate.
				if (BS != null) BS.Validate(validation);
				// "IC" Array
				validation.Start(am.bkj(1512992593));
				IList<double> IC = EntryIC;
				if (IC != null) {
					int IC_Count = IC.Count;
					try {
						mEntryIC.ValidationContext = ValidationContext;
						for (int IC_Idx = 0; IC_Idx < IC_Count; ++IC_Idx) {
							double IC_Val = IC[IC_Idx];
							// Each colour component must be between 0.0 and 1.0 inclusive. For
							// example, [0.5, 1.2, 0] reports 1.2 and accepts the others; the
							// number of components is not checked.
							if (IC_Val < 0.0) validation.ReportIncorrectEntryValue(IC_Val.ToString());
							if (IC_Val > 1.0) validation.ReportIncorrectEntryValue(IC_Val.ToString());
						}
					} finally {
						mEntryIC.ValidationContext = null;
					}
				}
				// "BE" Dict
				validation.Start(am.bkj(1512992558));
				BorderEffectElement BE = EntryBE;
				if (BE != null) BE.Validate(validation);
				// "IT" Name
				validation.Start(am.bkj(1512991598));
				string pdIT = EntryIT;
				// IT may be absent, and otherwise must be one of three allowed names.
				if (pdIT != am.bkj(1513019400)
				&& pdIT != am.bkj(1513019423)
				&& pdIT != am.bkj(1513019879)
				&& pdIT != null) validation.ReportIncorrectEntryValue(pdIT);
				// "Measure" Dict
				validation.Start(am.bkj(1513008052));
				MeasureElement Measure = EntryMeasure;
				// The Measure element gets its own factory, so the property reads back as a
				// MeasureElement subtype and not through autodetection.
				if (Measure != null) Measure.Validate(validation);
				// "Path" Array
				validation.Start(am.bkj(1513009071));
				ArrayElement<Element> Path = EntryPath;
				if (Path != null) {
					int Path_Count = Path.Count;
					try {
						// Each stroked path array is validated as an element; the order of move,
						// line and curve operators is not checked here.
						mEntryPath.ValidationContext = ValidationContext;
						for (int Path_Idx = 0; Path_Idx < Path_Count; ++Path_Idx) {
							Element Path_Val = Path[Path_Idx];
							if (Path_Val != null) Path_Val.Validate(validation);
						}
					} finally {
						mEntryPath.ValidationContext = null;
					}
				}

			} catch (Exception e) {
				// Errors in one entry are reported but do not stop the rest of the document from
				// being validated.
				validation.ReportException(this, e);
			} finally {
				// Cleanup.
				ValidationContext = null;
				// Finish is always paired with the Start at the top, including when Start returned
				// false.
				validation.Finish(this);
			}
		}




		/// <summary>An array of numbers, [x1, y1, ..., xn, yn] specifying the vertices of the polyline. Acrobat treats the polyline as       a closed polygon when calculating its hit region even if the polyline is not implicitly closed.</summary>
		public IList<double> EntryVertices {
			// Cached after the first read; setting the property passes the current cached array to
			// the setter so the stored entry is replaced or updated.
			get { if (mEntryVertices == null) mEntryVertices = GetAtomicArrayElement<double>(am.bkj(1513019449), false, AtomicTypes.Numbers); return mEntryVertices; }
			set { mEntryVertices = SetAtomicArrayElement<double>(am.bkj(1513019449), AtomicTypes.Numbers, mEntryVertices, value); }
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		/// <summary>An array of numbers, [x1, y1, ..., xn, yn] specifying the vertices of the polyline. Acrobat treats the polyline as       a closed polygon when calculating its hit region even if the polyline is not implicitly closed.</summary>
		protected AtomicArrayElement<double> mEntryVertices;

		/// <summary>An array of two names specifying the line ending styles that is used in drawing the line. The first and second       elements of the array shall specify the line ending styles for the endpoints defined, respectively, by the first and last pairs       of coordinates, [x1, y1] and [xn, yn], in the Vertices array. Sixe may have the single values of None, OpenArrow, or ClosedArrow. </summary>
		public ArrayElement<Element> EntryLE {
			get { if (mEntryLE == null) mEntryLE = GetArrayElement<Element>(am.bkj(1513007938), false, false, false, ElementFactories.AutodetectFactory); return mEntryLE; }
			set { mEntryLE = SetArrayElement(am.bkj(1513007938), false, false, false, ElementFactories.AutodetectFactory, value); }
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		/// <summary>An array of two names specifying the line ending styles that is used in drawing the line. The first and second       elements of the array shall specify the line ending styles for the endpoints defined, respectively, by the first and last pairs       of coordinates, [x1, y1] and [xn, yn], in the Vertices array. Sixe may have the single values of None, OpenArrow, or ClosedArrow. </summary>
		protected ArrayElement<Element> mEntryLE;

		/// <summary>A BorderStyle dictionary (see said table) specifying the width and dash pattern that is used in drawing the line.</summary>
		public BorderStyleElement EntryBS {
			get { if (mEntryBS == null) mEntryBS = GetElement<BorderStyleElement>(am.bkj(1512992600), false, null); return mEntryBS; }
			set { mEntryBS = SetElement(am.bkj(1512992600), false, null, value); }
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		/// <summary>A BorderStyle dictionary (see said table) specifying the width and dash pattern that is used in drawing the line.</summary>
		protected BorderStyleElement mEntryBS;

		/// <summary>An array of numbers in the range 0.0 to 1.0 specifying the interior colour that is used to fill the annotation’s line      endings, if any. The number of array elements determines the colour space in which the colour is defined:      0 - No colour; transparent      1 - DeviceGray      3 - DeviceRGB      4 - DeviceCMYK</summary>
		public IList<double> EntryIC {
			// Numbers are read as doubles, so integer colour values in the file come back as their
			// double equivalents.
			get { if (mEntryIC == null) mEntryIC = GetAtomicArrayElement<double>(am.bkj(1512992593), false, AtomicTypes.Numbers); return mEntryIC; }
			set { mEntryIC = SetAtomicArrayElement<double>(am.bkj(1512992593), AtomicTypes.Numbers, mEntryIC, value); }
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		/// <summary>An array of numbers in the range 0.0 to 1.0 specifying the interior colour that is used to fill the annotation’s line      endings, if any. The number of array elements determines the colour space in which the colour is defined:      0 - No colour; transparent      1 - DeviceGray      3 - DeviceRGB      4 - DeviceCMYK</summary>
		protected AtomicArrayElement<double> mEntryIC;

		/// <summary>A BorderEffect dictionary (see said table) specifying the intensity of the effect and, for polylines that are not polygons, the length of any dashes in the border effect.</summary>
		public BorderEffectElement EntryBE {
			get { if (mEntryBE == null) mEntryBE = GetElement<BorderEffectElement>(am.bkj(1512992558), false, null); return mEntryBE; }
			set { mEntryBE = SetElement(am.bkj(1512992558), false, null, value); }
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		/// <summary>A BorderEffect dictionary (see said table) specifying the intensity of the effect and, for polylines that are not polygons, the length of any dashes in the border effect.</summary>
		protected BorderEffectElement mEntryBE;

		/// <summary>A name describing the intent of the markup annotation.</summary>
		public override string EntryIT {
			get { return GetName(am.bkj(1512991598)); }
			set { SetName(am.bkj(1512991598), value); }
		}

		/// <summary>A measure dictionary (see 2nd table) used to specify the scale and units that apply to the annotation coordinate values.</summary>
		public MeasureElement EntryMeasure {
			// Measure uses its own factory for reads and writes so the two produce the same
			// element type.
			get { if (mEntryMeasure == null) mEntryMeasure = GetElement<MeasureElement>(am.bkj(1513008052), false, ElementFactories.MeasureElementFactory); return mEntryMeasure; }
			set { mEntryMeasure = SetElement(am.bkj(1513008052), false, ElementFactories.MeasureElementFactory, value); }
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		/// <summary>A measure dictionary (see 2nd table) used to specify the scale and units that apply to the annotation coordinate values.</summary>
		protected MeasureElement mEntryMeasure;

		/// <summary>An array of arrays, each representing a stroked path.       Each array shall be a graphics object operator with xi and yi as parameters (see, e.g., 8.5.3, "Path Construction," in       PDF 32000-1). The first array shall be a "move" operator and subsequent arrays shall be either "line" or "curve" operators.       It could be specified only if (in Acrobat 7.0, only if)      - a path was edited by the plug-in and a new annotation created       - that path was not flattened.</summary>
		public ArrayElement<Element> EntryPath {
			// Path and LE accept items of any element type; what each item must contain is left to
			// the items' own validation.
			get { if (mEntryPath == null) mEntryPath = GetArrayElement<Element>(am.bkj(1513009071), false, false, false, ElementFactories.AutodetectFactory); return mEntryPath; }
			set { mEntryPath = SetArrayElement(am.bkj(1513009071), false, false, false, ElementFactories.AutodetectFactory, value); }
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		/// <summary>An array of arrays, each representing a stroked path.       Each array shall be a graphics object operator with xi and yi as parameters (see, e.g., 8.5.3, "Path Construction," in       PDF 32000-1). The first array shall be a "move" operator and subsequent arrays shall be either "line" or "curve" operators.       It could be specified only if (in Acrobat 7.0, only if)      - a path was edited by the plug-in and a new annotation created       - that path was not flattened.</summary>
		protected ArrayElement<Element> mEntryPath;
		/// <summary>Clear internal object cache.</summary>
		public override void ClearCache() { base.ClearCache(); mEntryVertices = null; mEntryLE = null; mEntryBS = null; mEntryIC = null; mEntryBE = null; mEntryMeasure = null; mEntryPath = null; }
	}
	#endregion
}
