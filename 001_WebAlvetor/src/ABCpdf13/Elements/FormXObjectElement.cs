using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Operators;

namespace WebAlvetor.ABCpdf13.Elements {
	public partial class FormXObjectElement : XObjectElement {
		#region Interface
		/// <summary>
		/// Form XObjects default to indirect objects, so every other constructor chains here first
		/// and only the relation constructor can later switch to direct.
		/// </summary>
		public FormXObjectElement() { Indirect = true; }
		/// <summary>
		/// Throws rather than leaving a half-bound element when the atom cannot be assigned to this
		/// type within the given host.
		/// </summary>
		public FormXObjectElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(kInvalidObjectErrPrefix + kInvalidObjectErrNoAssign_); }
		/// <summary>
		/// Same rule as the atom constructor, but binds to an existing indirect object; a failed
		/// assignment throws instead of returning an empty element.
		/// </summary>
		public FormXObjectElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(kInvalidObjectErrPrefix + kInvalidObjectErrNoAssign); }
		/// <summary>
		/// Creates a new dictionary in the same document as the relation. Default leaves the
		/// indirect setting made by the parameterless constructor unchanged.
		/// </summary>
		public FormXObjectElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			else if (options == CreationOptions.Direct) Indirect = false;
			// Creation happens after the Indirect choice, so the object is made direct or indirect
			// according to the options.
			Create(relation.Host);
		}
		public override object Clone() {
			// Keeps the current Indirect setting, so a clone of an indirect form is created as
			// indirect too.
			return Clone<FormXObjectElement>(this, Indirect);
		}
		/// <summary>
		/// Adds the entries this class treats as required to the ones the base class supplies; the
		/// list is appended to, never cleared.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);

			// Some of these, such as LastModified and StructParent, are conditionally required by
			// their own descriptions, yet they are listed here unconditionally.
			entries.AddRange(new string[] {
				"Subtype",
				"BBox",
				"Resources",
				"LastModified",
				"StructParent",
				"StructParents",
				"Name"
			});
		}
		/// <summary>
		/// Returns the PDF version that introduced an entry, ORed with obsolescence or deprecation
		/// flags where they apply; 0 means the entry is unknown to this class.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			// Entries known to the base class win, so a key defined in both places takes its
			// version from the base.
			if (version != 0) return version;

			switch (entry) {
				case "Subtype":
					return PDFVersion.PDF10;
				case "FormType":
					return PDFVersion.PDF10;
				case "BBox":
					return PDFVersion.PDF10;
				case "Matrix":
					return PDFVersion.PDF10;
				case "Resources":
					return PDFVersion.PDF12;
				case "Metadata":
					return PDFVersion.PDF14;
				case "Measure":
					// Measure and PtData belong to the version 1.7 extension level 3 rather than
					// to a plain PDF version number.
					return PDFVersion.PDF17Extension3;
				case "PtData":
					return PDFVersion.PDF17Extension3;
				case "LastModified":
					return PDFVersion.PDF13;
				case "StructParents":
					return PDFVersion.PDF13;
				case "StructParent":
					return PDFVersion.PDF13;
				case "OPI":
					// The value combines the introducing version with the deprecation flag, so
					// callers must test bits rather than compare for equality.
					return PDFVersion.PDF12 | PDFVersion.PDF20Deprecated;
				case "OC":
					return PDFVersion.PDF15;
				case "Name":
					// Name carries three flags: introduced in 1.0, obsolescent in 1.7, deprecated
					// in 2.0.
					return PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
				case "Group":
					return PDFVersion.PDF14;
				case "Ref":
					return PDFVersion.PDF14;
				case "PieceInfo":
					return PDFVersion.PDF13;
				case "MarkStyle":
					return PDFVersion.PDF14;
				case "Colorants":
					return PDFVersion.PDF14;
				default:
					return 0;
			}
		}
		/// <summary>
		/// Checks each entry against the specification. Problems are reported to the validation
		/// object and never thrown; any exception is reported and Finish always runs.
		/// </summary>
		public override void Validate(Validation validation) {
			try {
				// Start returns false when this object should not be validated, for example if it
				// has already been visited; the finally block still calls Finish.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				
				// Set after base validation so that nested array and metadata checks report
				// against this element; it is cleared in finally.
				ValidationContext = validation;

				validation.Start("Subtype"); {
					string subtype = EntrySubtype; 
					if (subtype == null) validation.ReportMissingRequiredEntry();
					else if (subtype != "Form") validation.ReportIncorrectEntryValue(subtype);
				}
				validation.Start("FormType"); {
					// FormType may be absent; only a value other than 1 is reported.
					int? type = EntryFormType; if (type != null && type != 1) validation.ReportIncorrectEntryValue(type.ToString());
				}
				validation.Start("BBox"); {
					// BBox is required, so a missing value is reported and the nested rectangle
					// check is skipped.
					RectangleElement bbox = EntryBBox; if (bbox == null) validation.ReportMissingRequiredEntry();
					if (bbox != null) bbox.Validate(validation);
				}
				validation.Start("Matrix"); {
					// A count other than 6 is reported but each item is still read; reading with
					// the context attached lets the array report non-numeric items. The field is
					// used directly because the getter has just filled it.
					IList<double> e = EntryMatrix; if (e != null) { var c = e.Count; if (c != 6) validation.ReportIncorrectNumberOfEntries(6, c); try { mEntryMatrix.ValidationContext = ValidationContext; for (int i = 0; i < c; ++i) { double number = e[i]; } } finally { mEntryMatrix.ValidationContext = null; } }
				}
				validation.Start("Resources"); {
					ResourceElement e = EntryResources;
					if (e != null) e.Validate(validation);
				}
				validation.Start("Group"); {
					GroupAttributesElement e = EntryGroup;
					if (e != null) e.Validate(validation);
				}
				validation.Start("Ref"); {
					ReferenceElement e = EntryRef;
					if (e != null) e.Validate(validation);
				}
				validation.Start("Metadata"); {
					MetadataStreamElement entryMetadata = EntryMetadata;
					// The metadata stream must be an indirect object; a direct one is reported but
					// is still validated.
					if (entryMetadata != null) { if (entryMetadata.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject(); entryMetadata.Validate(validation); }
				}
				validation.Start("PieceInfo"); {
					DictElement<PagePieceDataElement> e = EntryPieceInfo;
					// Null dictionary values are skipped instead of reported.
					if (e != null) foreach (var entry in e) if (entry.Value != null) entry.Value.Validate(validation);
				}
				validation.Start("LastModified"); {
					// These reads only touch the entry so that a wrong type can be reported by the
					// getter; no value rule is applied.
					string lastModified = EntryLastModified;
				}
				validation.Start("StructParent"); {
					int? sp = EntryStructParent;
				}
				validation.Start("StructParents"); {
					int? type = EntryStructParents;
				}
				validation.Start("OPI"); {
					OpiVersionElement e = EntryOPI;
					if (e != null) e.Validate(validation);
				}
				validation.Start("OC"); {
					Element e = EntryOC;
					// OC may resolve to either an optional content group or a membership
					// dictionary; the shared Element type lets each validate itself.
					if (e != null && e != null) e.Validate(validation);
				}
				validation.Start("Name"); {
					string name = EntryName;
				}
				validation.Start("Measure"); {
					MeasureElement e = EntryMeasure;
					if (e != null) e.Validate(validation);
				}
				validation.Start("PtData"); {
					PointDataElement e = EntryPtData;
					if (e != null) e.Validate(validation);
				}
				validation.Start("MarkStyle"); {
					string entryMarkStyle = EntryMarkStyle;
				}
				validation.Start("Colorants"); {
					DictElement<ColorSpaceElement> e = EntryColorants;
					// Each colorant value is validated as a colour space; null values are skipped.
					if (e != null) foreach (var entry in e) if (entry.Value != null) entry.Value.Validate(validation);

				}
			} catch (Exception e) { validation.ReportException(this, e); } finally { ValidationContext = null; validation.Finish(this); }
		}
		
		// Entries

		/// <summary>
		/// An XObjectElement subtype. The only valid subtype for form XObjects is Form.
		/// </summary>
		public string EntrySubtype { get { return GetName(EntrySubtypeName); } set { SetName(EntrySubtypeName, value); } }
		/// <summary>
		/// A form type, which shall be one of the following integer values:
		///     Type 1 form XObject
		/// </summary>
		public int? EntryFormType { get { return GetNum(EntryFormTypeName); } set { SetNum(EntryFormTypeName, value); } }
		/// <summary>
		/// An array of four numbers in form space, giving the coordinates of the left, bottom, right, and top edges, respectively, of the form XObject’s bounding box. These boundaries are used to clip the form XObject and to determine its size for caching.
		/// </summary>
		public RectangleElement EntryBBox { get { if (mEntryBBox == null) mEntryBBox = GetElement<RectangleElement>(EntryBBoxName, false, null); return mEntryBBox; } set { mEntryBBox = SetElement<RectangleElement>(EntryBBoxName, false, null, value); } }
		/// <summary>
		/// An array of six numbers specifying the form space matrix, which provides a mapping between form space and the parent content stream space
		///   initial value: [1 0 0 1 0 0].
		/// The order of the six numbers corresponds to the transformation matrix as described in 8.3.2, "Common Transformations".
		/// If the Type 1 form XObject is a fixed-size element, such as that of an icon associated with an annotation, this matrix maps it from its original form space into the default user space of the parent content stream.
		/// </summary>
		public IList<double> EntryMatrix { get { if (mEntryMatrix == null) mEntryMatrix = GetAtomicArrayElement<double>(EntryMatrixName, false, AtomicTypes.Numbers); return mEntryMatrix; } set { mEntryMatrix = SetAtomicArrayElement<double>(EntryMatrixName, AtomicTypes.Numbers, mEntryMatrix, value); } }
		/// <summary>
		/// A resource dictionary, described in sub-clause 7.8.3, "Resource dictionaries", containing any resources (such as fonts, images, and other form XObjects) required by the form XObject's content stream.
		/// Note that this should not be confused with the resource dictionary of the page or other higher-level entity within which the form appears; such resource dictionaries shall remain separate.
		/// Resources defined in this dictionary can be used wherever a content stream within the form XObject has that resource type listed as a valid resource dictionary entry.
		/// </summary>
		public ResourceElement EntryResources { get { if (mEntryResources == null) mEntryResources = GetElement<ResourceElement>(EntryResourcesName, false, null); return mEntryResources; } set { mEntryResources = SetElement<ResourceElement>(EntryResourcesName, false, null, value); } }
		/// <summary>
		/// A group attributes dictionary indicating that the contents of the form XObject are to be treated as a group and specifying the attributes of that group (see 11.6.6.1, "Group XObjects").
		/// Note: If a Ref entry (see below) is present, the group attributes also apply to the external page imported by that entry, which allows such an imported page to be treated as a group without further modification.
		/// </summary>
		public GroupAttributesElement EntryGroup { get { if (mEntryGroup == null) mEntryGroup = GetElement<GroupAttributesElement>(EntryGroupName, false, null); return mEntryGroup; } set { mEntryGroup = SetElement<GroupAttributesElement>(EntryGroupName, false, null, value); } }
		/// <summary>
		/// A reference dictionary identifying a page to be imported from another PDF file, and for which the form XObject serves as a proxy (see 8.10.4, "Reference XObjects").
		/// </summary>
		public ReferenceElement EntryRef { get { if (mEntryRef == null) mEntryRef = GetElement<ReferenceElement>(EntryRefName, false, null); return mEntryRef; } set { mEntryRef = SetElement<ReferenceElement>(EntryRefName, false, null, value); } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DictElement<PagePieceDataElement> mEntryPieceInfo;
		/// <summary>
		/// A page-piece dictionary associated with the form XObject (see 14.5, "Page-Piece Dictionaries").
		/// </summary>
		public DictElement<PagePieceDataElement> EntryPieceInfo { get { if (mEntryPieceInfo == null) mEntryPieceInfo = GetDictElement<PagePieceDataElement>(EntryPieceInfoName, false, null); return mEntryPieceInfo; } set { mEntryPieceInfo = SetDictElement<PagePieceDataElement>(EntryPieceInfoName, false, null, value); } }
		/// <summary>
		/// The date and time the associated PDF-defined content was most recently modified. The value of this entry is a date as described in 7.9.4, "Dates".
		/// If a page-piece dictionary (PieceInfo) is associated with the form XObject, this entry is required.
		/// </summary>
		public string EntryLastModified { get { return GetString(EntryLastModifiedName); } set { SetString(EntryLastModifiedName, value); } }
		/// <summary>
		/// The integer key of the form XObject’s entry in the structural parent tree. This entry indicates a single parent element associated with the form XObject itself, instead of content items the form may contain. This shall not be done for a form XObject that is used as an annotation's appearance stream.
		/// [Note: This entry is required if the form XObject is a structural content item.]
		/// </summary>
		public int? EntryStructParent { get { return GetNum(EntryStructParentName); } set { SetNum(EntryStructParentName, value); } }
		/// <summary>
		/// The integer key of the form XObject’s entry in the structural parent tree, for use when the form XObject contains marked content items accessible to assistive technology and belongs to a structural content item.
		/// </summary>
		public int? EntryStructParents { get { return GetNum(EntryStructParentsName); } set { SetNum(EntryStructParentsName, value); } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected OpiVersionElement mEntryOPI;
		/// <summary>
		/// An open prepress interface (OPI) dictionary associated with this form XObject (see 14.11.7, "Open Prepress Interface (OPI)").
		/// Extensions: ADBE
		/// </summary>
		public OpiVersionElement EntryOPI { get { if (mEntryOPI == null) mEntryOPI = GetElement<OpiVersionElement>(EntryOPIName, false, null); return mEntryOPI; } set { mEntryOPI = SetElement<OpiVersionElement>(EntryOPIName, false, null, value); } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryOC;
		/// <summary>
		/// An optional content group or optional content membership dictionary (see 8.11, "Optional Content"), specifying the optional content properties for this form XObject.
		/// Before rendering a form XObject, a conforming reader shall determine whether this control entry is present. If so, the form XObject shall be rendered only if the associated optional content is turned on.(possibly using an incremental or parallel rendering approach to enhance performance). The group control takes precedence over the membership control.
		/// Accessibility: OC entries are frequently used with layers that are only appropriate in some language versions of a document. A common solution to this problem is to associate a Lang entry with any structure element nodes. Another solution, which is not specific to Latin-1 languages, is to use the text alternate feature (see 14.9.3, "Alternate Descriptions") to provide an alternative description.
		///             If nested optional content groups for which separate Intents have been defined are used in a layered drawing, for example, moons revolving around a planet, an enhanced conforming reader should navigate and recombine them in a coherent manner, even if it is writing the drawing to a different format, such as SVG.
		/// </summary>
		public Element EntryOC { get { if (mEntryOC == null) { var atomOC = DictAtom[EntryOCName]; var atomOCResolved = Host.Resolve(atomOC); if (atomOCResolved != null) { if (atomOCResolved is DictAtom odict && odict[OptionalContentGroupElement.EntryTypeName] is NameAtom oname && oname.Text == OptionalContentGroupElement.EntryTypeValue) mEntryOC = GetElement<OptionalContentGroupElement>(EntryOCName, false, null); else mEntryOC = GetElement<OptionalContentMembershipElement>(EntryOCName, false, null); } } return mEntryOC; } set { if (value is OptionalContentGroupElement) mEntryOC = SetElement<OptionalContentGroupElement>(EntryOCName, false, null, value as OptionalContentGroupElement); else if (value is OptionalContentMembershipElement) mEntryOC = SetElement<OptionalContentMembershipElement>(EntryOCName, false, null, value as OptionalContentMembershipElement); else if (value != null) mEntryOC = SetElement<Element>(EntryOCName, false, ElementFactories.AutodetectFactory, value); else mEntryOC = SetElement<Element>(EntryOCName, false, null, null); } }
		/// <summary>
		/// The name by which this form XObject is referenced in the XObject subdictionary of the current resource dictionary. Note that this is not the same as the Name entry described in 14.15, "Name Dictionary".
		/// </summary>
		public string EntryName { get { return GetName(EntryNameName); } set { SetName(EntryNameName, value); } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected MeasureElement mEntryMeasure;
		/// <summary>
		/// A measure dictionary that shall associate this form XObject with its scale and units.
		/// </summary>
		public MeasureElement EntryMeasure { get { if (mEntryMeasure == null) mEntryMeasure = GetElement<MeasureElement>(EntryMeasureName, false, ElementFactories.MeasureElementFactory); return mEntryMeasure; } set { mEntryMeasure = SetElement<MeasureElement>(EntryMeasureName, false, ElementFactories.MeasureElementFactory, value); } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected PointDataElement mEntryPtData;
		/// <summary>
		/// A point data dictionary that shall be used by some viewer applications to process measurement data extracted from this form XObject (see 8.11, "Dictionary Optional Content Properties").
		/// If this entry is provided, the form shall also be named by the Name and OC entries to facilitate extraction.
		/// </summary>
		public PointDataElement EntryPtData { get { if (mEntryPtData == null) mEntryPtData = GetElement<PointDataElement>(EntryPtDataName, false, null); return mEntryPtData; } set { mEntryPtData = SetElement<PointDataElement>(EntryPtDataName, false, null, value); } }
		/// <summary>
		/// A name that specifies the appearance characteristics of graphic mark content.
		/// Notes: 
		/// The name may have any value and is not restricted only to those values defined in Adobe Type 1 fonts.
		/// The name is used solely as a indicator of appearance and can be displayed through the conforming product’s UI but has no other meaning within the PDF architecture.
		/// </summary>
		public string EntryMarkStyle { get { return GetString(EntryMarkStyleName); } set { SetString(EntryMarkStyleName, value); } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DictElement<ColorSpaceElement> mEntryColorants;
		/// <summary>
		/// A dictionary describing the intended set of colorants for this form XObject.
		/// Each key is the name of a colorant __(see 8.6.6.4, “Separation Color Spaces”). The key Cyan, Magenta, Yellow, Black, and All identify the process colorants and “All” identifies those colorants defined in plane 0.
		/// Each value of the dictionary is an array of the form: ________/Separation name alternateSpace tintTransform __and describes the colorant by its name, the alternative space the colorant could convert to, and the tint transformation to get to an alternative color in the colorants alternative space (see 8.6.6.4).
		/// If no colorant values are present for a colorant in a color that refers to this form XObject, the colorant will be set to the value specified in an ink dictionary provided in the accompanying JDF job ticket. If no ink dictionary is present, the tintTransform shall be used to compute the colorant value.
		/// </summary>
		public DictElement<ColorSpaceElement> EntryColorants { get { if (mEntryColorants == null) mEntryColorants = GetDictElement<ColorSpaceElement>(EntryColorantsName, false, ElementFactories.ColorSpaceFactory); return mEntryColorants; } set { mEntryColorants = SetDictElement<ColorSpaceElement>(EntryColorantsName, false, ElementFactories.ColorSpaceFactory, value); } }

		/// <summary>
		/// To improve performance, rather than iterate through the keys everytime, the entries are cached as they are requested.
		/// As no mechanism has been provided to detect changes to the underlying element, this function exists to clear the cache, in anticipation of changes.
		/// </summary>
		public override void ClearCache() {
			// Base cache is cleared first so inherited entries are also reread from the
			// dictionary.
			base.ClearCache();

			mEntryBBox = null;
			mEntryMatrix = null;
			mEntryResources = null;
			mEntryGroup = null;
			mEntryRef = null;
			mEntryPieceInfo = null;
			mEntryOPI = null;
			mEntryOC = null;
			mEntryMeasure = null;
			mEntryPtData = null;
			mEntryColorants = null;
		}
		#endregion
		#region Developer
		#endregion
		#region Internal
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryBBox;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryMatrix;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ResourceElement mEntryResources;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected GroupAttributesElement mEntryGroup;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ReferenceElement mEntryRef;
		#endregion
		#region Private
		#endregion
	}
}
