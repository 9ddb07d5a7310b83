using System;
using System.Collections;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;


namespace WebAlvetor.ABCpdf13.Elements {
	/// <summary>
	/// Wrapper class for PolygonAnnotationElement.
	/// </summary>
	public class PolygonAnnotationElement : MarkupAnnotationElement {
		#region protected lazy loaded entries
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryVertices;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryLE;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected BorderStyleElement mEntryBS;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryIC;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected BorderEffectElement mEntryBE;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected MeasureElement mEntryMeasure;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryPath;
		#endregion
		#region constructors/destructors
		/// <summary>
		/// Constructor.
		/// </summary>
		public PolygonAnnotationElement() : base () { Indirect=true; }
		/// <summary>
		/// Constructor. Creates element from passed atom.
		/// </summary>
		/// <param name="atom">inner dictionary atom</param>
		/// <param name="host">host indirect object</param>
		public PolygonAnnotationElement(Atom atom, IndirectObject host) : this() { 
			if (!Assign(atom, host)) throw new ArgumentException("Incorrect atom or host type.");
		}
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="obj">indirect dictionary object</param>
		public PolygonAnnotationElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException("Incorrect indirect object type."); }
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="relation">related markup element</param>
		/// <param name="options">creation options</param>
		public PolygonAnnotationElement(Element relation, CreationOptions options=CreationOptions.Default) : this() {
			// Only explicit Indirect or Direct override the indirect default set by the
			// parameterless constructor; Create must come after.
			if (options==CreationOptions.Indirect) Indirect=true;
			if (options==CreationOptions.Direct) Indirect=false;
			Create(relation.Host);
		}
		#endregion
		/// <summary>
		/// Returns a clone of the Element.
		/// </summary>
		/// <returns>clone of the Element</returns>
		public override object Clone() {
			return Clone<PolygonAnnotationElement>(this,Indirect);
		}
		/// <summary>
		/// Returns a list of required entry keys.
		/// <para>If after resync required entries are missing resync is regarded as incorrect.</para>
		/// </summary>
		/// <param name="entries">collection (list) of entry keys (names)</param>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// Subtype and Vertices are required on top of whatever the markup annotation base
			// requires.
			entries.AddRange(new string[] {"Subtype","Vertices"});
		}
		/// <summary>
		/// Retrieves PDF version when specific entry has been added.
		/// </summary>
		/// <param name="entry">entry key</param>
		/// <returns>PDF version</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			// Keys shared with the markup annotation base take their version from the base; only
			// polygon-specific keys reach the switch.
			PDFVersion result=base.GetEntryVersion(entry);
			if (result!=PDFVersion.NotSet) return result;
			switch (entry) {
				case "Subtype": result=PDFVersion.PDF10; break;
				case "Vertices": result=PDFVersion.PDF10; break;
				case "LE": result=PDFVersion.PDF10; break;
				case "BS": result=PDFVersion.PDF10; break;
				case "IC": result=PDFVersion.PDF14; break;
				case "BE": result=PDFVersion.PDF10; break;
				case "IT": result=PDFVersion.PDF16; break;
				case "Measure": result=PDFVersion.PDF17; break;
				case "Path": result=PDFVersion.PDF20; break;
			}
			return result;
		}
		/// <summary>
		/// Validates <see cref="PolygonAnnotationElement"/> against indicated <see cref="PDFVersion"/>.
		/// <seealso cref="Validation"/>
		/// </summary>
		/// <param name="validation">validation context</param>
		public override void Validate(Validation validation) {
			try { 
				// If Start declines this element, nothing is validated and Finish still runs in
				// finally.
				if (!validation.Start(this)) return;
				// Base validation runs first so the common annotation entries are checked before
				// the polygon-specific ones.
				base.Validate(validation);
				ValidationContext=validation;
				validation.Start("Subtype");
				string entrySubtype=EntrySubtype;
				if (entrySubtype==null) validation.ReportMissingRequiredEntry();
				// Subtype must be exactly Polygon; a null Subtype is reported only as missing.
				if (entrySubtype!="Polygon" && entrySubtype!=null) validation.ReportIncorrectEntryValue(entrySubtype);
				validation.Start("Vertices");
				IList<double> entryVertices=EntryVertices;
				if (entryVertices==null) validation.ReportMissingRequiredEntry();
				if (entryVertices!=null) {
					int entryVerticesCount=entryVertices.Count;
					try {
						// Vertices values are read one by one but no value is reported; only
						// presence of the array is checked.
						mEntryVertices.ValidationContext=ValidationContext;
						for (int i=0;i<entryVerticesCount;i++) {
							double item=entryVertices[i];
						}
					} finally { mEntryVertices.ValidationContext=null; }
				}
				validation.Start("LE");
				ArrayElement<Element> entryLE=EntryLE;
				if (entryLE!=null) {
					int entryLECount=entryLE.Count;
					try {
						mEntryLE.ValidationContext=ValidationContext;
						for (int i=0;i<entryLECount;i++) {
							Element item=entryLE[i];
							if (item!=null) item.Validate(validation);
						}
					} finally { mEntryLE.ValidationContext=null; }
				}
				validation.Start("BS");
				BorderStyleElement entryBS=EntryBS;
				if (entryBS!=null) {
					entryBS.Validate(validation);
				}
				validation.Start("IC");
				IList<double> entryIC=EntryIC;
				if (entryIC!=null) {
					int entryICCount=entryIC.Count;
					try {
						mEntryIC.ValidationContext=ValidationContext;
						for (int i=0;i<entryICCount;i++) {
							double item=entryIC[i];
							// Each colour component must lie in the range 0 to 1; for example 1.5
							// is reported via the second test and -0.2 via the first. Array length
							// is not checked.
							if (item<0) validation.ReportIncorrectEntryValue(item.ToString());
							if (item>1) validation.ReportIncorrectEntryValue(item.ToString());
						}
					} finally { mEntryIC.ValidationContext=null; }
				}
				validation.Start("BE");
				BorderEffectElement entryBE=EntryBE;
				if (entryBE!=null) {
					entryBE.Validate(validation);
				}
				validation.Start("IT");
				string entryIT=EntryIT;
				// IT may be absent; when present it must be PolygonCloud, PolygonDimension or
				// PolyLineDimension, and any other name is reported.
				if (entryIT!="PolygonCloud" && entryIT!="PolygonDimension" && entryIT!="PolyLineDimension" && entryIT!=null) {
					validation.ReportIncorrectEntryValue(entryIT);
				}
				validation.Start("Measure");
				MeasureElement entryMeasure=EntryMeasure;
				if (entryMeasure!=null) {
					entryMeasure.Validate(validation);
				}
				validation.Start("Path");
				ArrayElement<Element> entryPath=EntryPath;
				if (entryPath!=null) {
					int entryPathCount=entryPath.Count;
					try {
						// The context is attached to the Path array only for the loop and removed
						// in finally so an exception from an item cannot leave it attached.
						mEntryPath.ValidationContext=ValidationContext;
						for (int i=0;i<entryPathCount;i++) {
							Element item=entryPath[i];
							if (item!=null) item.Validate(validation);
						}
					} finally { mEntryPath.ValidationContext=null; }
				}
			} catch (Exception exc) { validation.ReportException(this,exc); 
				} finally { ValidationContext=null; validation.Finish(this); }
		}
		#region header dictionary entries
		/// <summary>
		/// Gets or sets Vertices key of the element.
		/// <para>(Required) An array of numbers representing the alternating horizontal and vertical coordinates, respectively, of each vertex in default user space.</para>
		/// </summary>
		public IList<double> EntryVertices {
			// Vertices are read as numbers; the cached wrapper is reused until ClearCache or a
			// set.
			get { return mEntryVertices??=GetAtomicArrayElement<double>("Vertices",false,AtomicTypes.Numbers); }
			set { mEntryVertices=SetAtomicArrayElement<double>("Vertices",AtomicTypes.Numbers,mEntryVertices,value); }
		}
		/// <summary>
		/// Gets or sets LE key of the element.
		/// <para>(Optional; PDF 1.4) An array whose size is dependent on IT property:
		/// <list type="bullet">
		///   <item><description>Polygon: array of two name objects, specifying the line ending styles for the first and last vertex respectively. Default value: [ /None /None] </description></item>
		///   <item><description>Otherwise: ignored</description></item>
		/// </list></para>
		/// </summary>
		public ArrayElement<Element> EntryLE {
			get { return mEntryLE??=GetArrayElement<Element>("LE",false,false,false,ElementFactories.AutodetectFactory); }
			set { mEntryLE=SetArrayElement<Element>("LE",false,false,false,ElementFactories.AutodetectFactory,value); }
		}
		/// <summary>
		/// Gets or sets BS key of the element.
		/// <para>(Optional; PDF 1.4) A border style dictionary (PDF 1.6) specifying the width and dash pattern that shall be used in drawing the polygon or polyline.
		/// <para>If this entry is present, the <see cref="AnnotationElement.EntryBorder"/> entry is ignored.</para>
		/// <para>If no BS entry is present, the border shall be drawn as specified by the Border entry.</para>
		/// <para>Polygon: Border styles shall apply along all sides of the polygon.</para>
		/// <para>Otherwise: The line dash styles may optionally be specified with the D entry of the BS dictionary (PDF 1.6). The S entry shall be ignored and the line style shall always be solid.</para></para>
		/// </summary>
		public BorderStyleElement EntryBS {
			get { return mEntryBS??=GetElement<BorderStyleElement>("BS",false,null); }
			set { mEntryBS=SetElement<BorderStyleElement>("BS",false,null,value); }
		}
		/// <summary>
		/// Gets or sets IC key of the element.
		/// <para>(Optional; PDF 1.4) An array of numbers in the range 0.0 to 1.0 specifying the color used for the interior of the annotation’s line endings (see Table 180). The number of array elements determines the colour space in which the colour shall be defined:
		/// <list type="bullet">
		///   <item><description>0 - No colour; transparent</description></item>
		///   <item><description>1 - DeviceGray</description></item>
		///   <item><description>3 - DeviceRGB</description></item>
		///   <item><description>4 - DeviceCMYK</description></item>
		/// </list></para>
		/// </summary>
		public IList<double> EntryIC {
			get { return mEntryIC??=GetAtomicArrayElement<double>("IC",false,AtomicTypes.Numbers); }
			set { mEntryIC=SetAtomicArrayElement<double>("IC",AtomicTypes.Numbers,mEntryIC,value); }
		}
		/// <summary>
		/// Gets or sets BE key of the element.
		/// <para>(Optional; PDF 1.6) A border effect dictionary giving the effect to be used while drawing the border.
		/// If IT entry is PolygonCloud, effect shall be applied.</para>
		/// </summary>
		public BorderEffectElement EntryBE {
			get { return mEntryBE??=GetElement<BorderEffectElement>("BE",false,null); }
			set { mEntryBE=SetElement<BorderEffectElement>("BE",false,null,value); }
		}
		/// <summary>
		/// Gets or sets IT key of the element.
		/// <para>(Optional; PDF 1.6) A name identifying the intent of the annotation. If present shall have one of PolygonCloud id. For other possible values see
		/// <para>Polygons: PolygonCloud, PolygonDimension</para>
		/// <para>Polylines: PolyLineDimension.</para></para>
		/// </summary>
		public override string EntryIT {
			// IT is read directly from the dictionary on every access rather than cached, so it
			// has no field to clear in ClearCache.
			get { return GetName("IT"); }
			set { SetName("IT",value); }
		}
		/// <summary>
		/// Gets or sets Measure key of the element.
		/// <para>(Optional; PDF 1.7) A measure dictionary (9.5.2) specifying the scale and units the annotation will use in presenting its contents.</para>
		/// </summary>
		public MeasureElement EntryMeasure {
			// The measure factory chooses the concrete measure element type from the dictionary
			// content.
			get { return mEntryMeasure??=GetElement<MeasureElement>("Measure",false,ElementFactories.MeasureElementFactory); }
			set { mEntryMeasure=SetElement<MeasureElement>("Measure",false,ElementFactories.MeasureElementFactory,value); }
		}
		/// <summary>
		/// Gets or sets Path key of the element.
		/// <para>(Optional; PDF 2.0) An array whose entries represent the features that form the geometry of this annotation. 
		/// <para>Features are simple iterable geometric objects such as spatio-temporal line segments, volumes, texts, etc. and may be used to represent complex, multi-dimensional vector graphic shapes.</para>
		/// <para>Each entry in Path shall be a path geometry dictionary.</para></para>
		/// </summary>
		public ArrayElement<Element> EntryPath {
			get { return mEntryPath??=GetArrayElement<Element>("Path",false,false,false,ElementFactories.AutodetectFactory); }
			set { mEntryPath=SetArrayElement<Element>("Path",false,false,false,ElementFactories.AutodetectFactory,value); }
		}
		#endregion
		/// <summary>
		/// Clears cache.
		/// <para>Each time lazy-loaded entry is accessed value is read from underlying dictionary and new CLR object is created.</para>
		/// <para>This method clears all cached values so their state is re-read into fresh objects.</para>
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			// Each cached wrapper is dropped so the next access rebuilds it from the current
			// dictionary; base.ClearCache clears the inherited entries first.
			mEntryVertices=null; //Atomic array
			mEntryLE=null; //Element array
			mEntryBS=null; //Element
			mEntryIC=null; //Atomic array
			mEntryBE=null; //Element
			mEntryMeasure=null; //Element
			mEntryPath=null; //Element array
		}
	}
}
