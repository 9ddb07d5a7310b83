using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	// 14.1.0.1

	public class PageObjectElement : Element
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected PageTreeNodeElement mEntryParent;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ResourceElement mEntryResources;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryMediaBox;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryCropBox;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryBleedBox;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryTrimBox;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryArtBox;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected BoxColorInformationElement mEntryBoxColorInfo;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<StreamElement> mEntryContents;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected GroupAttributesElement mEntryGroup;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ImageXObjectElement mEntryThumb;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<BeadElement> mEntryB;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected TransitionElement mEntryTrans;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<AnnotationElement> mEntryAnnots;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected PageObjectAdditionalActionsElement mEntryAA;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DictElement<PagePieceDataElement> mEntryPieceInfo;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected SeparationElement mEntrySeparationInfo;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NavigationNodeElement mEntryPresSteps;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<ViewportElement> mEntryVP;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FileSpecificationElement> mEntryAF;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<OutputIntentElement> mEntryOutputIntents;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DocumentPartElement mEntryDPart;

		public PageObjectElement()
		{
			// Page objects default to indirect. The relation constructor may override this only
			// through an explicit Direct option.
			Indirect = true;
		}
		public PageObjectElement(Atom atom, IndirectObject host) : this()
		{
			// Assign fails when the atom is not a dictionary, and the constructor turns that into
			// an ArgumentException.
			if (!Assign(atom, host))
			{
				throw new ArgumentException("atom");
			}
		}
		public PageObjectElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException("obj");
			}
		}
		/// <summary>
		/// Only the host of the relation is used, to create the new dictionary in the same
		/// document.
		/// </summary>
		public PageObjectElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Options other than Indirect or Direct leave the default from this().
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}
			Create(relation.Host);
		}

		/// <exclude />
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The base assignment runs first, so Atom is set before its type is tested.
			return base.Assign(atom, host) && (Atom is DictAtom);
		}

		/// <summary>
		/// Creates a copy of the element.
		/// </summary>
		/// <returns>The cloned value.</returns>
		public override object Clone()
		{
			// The clone keeps this element's indirect or direct setting.
			return Element.Clone(this, Indirect);
		}

		/// <exclude />
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// These names are added after the base class's required entries. Note that the list
			// differs from the entries reported as missing during validation.
			entries.AddRange(new string[] {"Type", "Parent", "LastModified", "Resources", "MediaBox", "StructParents", "TemplateInstantiated", "DPart"});
		}

		/// <summary>
		/// Returns the PDF format version required by an element entry.
		/// </summary>
		/// <param name="entry">The name of the entry in the element.</param>
		/// <returns>The PDF format version required.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// The base class has the first say: any version that it returns wins
			// over the table below.
			PDFVersion rval = base.GetEntryVersion(entry);
			if (rval != PDFVersion.None)
			{
				return rval;
			}
			switch (entry)
			{
				case "Type": return PDFVersion.PDF10;
				case "Parent": return PDFVersion.PDF10;
				case "LastModified": return PDFVersion.PDF13;
				case "Resources": return PDFVersion.PDF10;
				case "MediaBox": return PDFVersion.PDF10;
				case "CropBox": return PDFVersion.PDF10;
				case "BleedBox": return PDFVersion.PDF13;
				case "TrimBox": return PDFVersion.PDF13;
				case "ArtBox": return PDFVersion.PDF13;
				case "BoxColorInfo": return PDFVersion.PDF14;
				case "Contents": return PDFVersion.PDF10;
				case "Rotate": return PDFVersion.PDF10;
				case "Group": return PDFVersion.PDF14;
				case "Thumb": return PDFVersion.PDF10;
				case "B": return PDFVersion.PDF11;
				case "Dur": return PDFVersion.PDF11;
				case "Trans": return PDFVersion.PDF11;
				case "Annots": return PDFVersion.PDF10;
				case "AA": return PDFVersion.PDF12;
				case "Metadata": return PDFVersion.PDF14;
				case "PieceInfo": return PDFVersion.PDF13;
				case "StructParents": return PDFVersion.PDF13;
				case "ID": return PDFVersion.PDF13;
				case "PZ": return PDFVersion.PDF13;
				case "SeparationInfo": return PDFVersion.PDF13;
				case "Tabs": return PDFVersion.PDF15;
				case "TemplateInstantiated": return PDFVersion.PDF15;
				case "PresSteps": return PDFVersion.PDF15;
				case "UserUnit": return PDFVersion.PDF16;
				case "VP": return PDFVersion.PDF16;
				case "AF": return PDFVersion.PDF20;
				case "OutputIntents": return PDFVersion.PDF20;
				case "DPart": return PDFVersion.PDF20;
			}
			// An entry missing from the table keeps the base result, which at this point is
			// None.
			return rval;
		}

		/// <exclude />
		public override void Validate(Validation validation)
		{
			try
			{
				// When Start returns false, the method returns at once; the finally block still
				// clears the context and calls Finish.
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				// ValidationContext is set after the base validation and cleared in the finally
				// block, so it is non-null only while this page's own entries are being checked.
				ValidationContext = validation;
				// entry
				validation.Start("Type");
				{
					string value = EntryType;
					if (value == null)
					{
						validation.ReportMissingRequiredEntry();
					}
					// A missing Type has already been reported above, so the value check here
					// ignores null to avoid a second report for the same entry.
					if (!(value == "Page" || value == "PDF/RasterPDF") && value != null)
					{
						validation.ReportIncorrectEntryValue(value);
					}
				}
				// entry
				validation.Start("Parent");
				PageTreeNodeElement pageTreeNode = EntryParent;
				if (pageTreeNode == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (pageTreeNode != null)
				{
					// Parent must be an indirect reference. A page tree node that has no Ref is
					// reported, but it is still validated.
					if (pageTreeNode.Ref == null && ValidationContext != null)
					{
						ValidationContext.ReportNotIndirectObject();
					}
					pageTreeNode.Validate(validation);
				}
				// entry
				validation.Start("LastModified");
				// Reading the entry runs its typed getter under the current validation entry, so
				// that the read is checked even though the value itself is discarded.
				_ = EntryLastModified;
				// entry
				validation.Start("Resources");
				// entry: inheritable
				validation.Start("Resources");
				ResourceElement value3 = EntryResources;
				// Only a missing Resources entry on the page itself starts the walk up the page
				// tree, and the walk stops at the first ancestor that has one.
				if (value3 == null) // inherited
				{
					PageTreeNodeElement node = pageTreeNode;
					// Page tree nodes are tracked by object ID, so a Parent chain that loops back
					// on itself ends the walk instead of running forever.
					HashSet<int> visited = new HashSet<int>();
					// A node with no underlying object has no ID to record, so the walk stops
					// there and the entry counts as not found.
					while (node != null && node.Object != null)
					{
						int id = node.Object.ID;
						if (visited.Contains(id)) break;
						visited.Add(id);
						value3 = node.EntryResources;
						if (value3 != null)
						{
							break;
						}
						node = node.EntryParent;
					}
					// The entry is reported missing only when neither the page nor any ancestor
					// reached by the walk supplies it.
					if (value3 == null) // inherited
					{
						validation.ReportMissingRequiredEntry();
					}
					// Clearing the local means a value found on an ancestor is not validated under
					// this page; only a value held by the page itself goes on to Validate below.
					value3 = null;
				}
				if (value3 != null)
				{
					value3.Validate(validation);
				}
				// entry
				validation.Start("MediaBox");
				// entry: inheritable
				validation.Start("MediaBox");
				RectangleElement value5 = EntryMediaBox;
				// MediaBox is looked up through the ancestors in the same way as Resources, with
				// the same cycle guard and the same rule that an inherited box is not validated
				// here.
				if (value5 == null) // inherited
				{
					PageTreeNodeElement node = pageTreeNode;
					HashSet<int> visited = new HashSet<int>();
					while (node != null && node.Object != null)
					{
						int id = node.Object.ID;
						if (visited.Contains(id)) break;
						visited.Add(id);
						value5 = node.EntryMediaBox;
						if (value5 != null)
						{
							break;
						}
						node = node.EntryParent;
					}
					if (value5 == null) // inherited
					{
						validation.ReportMissingRequiredEntry();
					}
					// An inherited MediaBox is dropped here, so the check below validates only a
					// box stored on the page itself.
					value5 = null;
				}
				if (value5 != null)
				{
					value5.Validate(validation);
				}
				// entry
				validation.Start("CropBox");
				RectangleElement value6 = EntryCropBox;
				if (value6 != null)
				{
					value6.Validate(validation);
				}
				// entry
				validation.Start("BleedBox");
				RectangleElement value8 = EntryBleedBox;
				if (value8 != null)
				{
					value8.Validate(validation);
				}
				// entry
				validation.Start("TrimBox");
				RectangleElement value9 = EntryTrimBox;
				if (value9 != null)
				{
					value9.Validate(validation);
				}
				// entry
				validation.Start("ArtBox");
				RectangleElement value10 = EntryArtBox;
				if (value10 != null)
				{
					value10.Validate(validation);
				}
				// entry
				validation.Start("BoxColorInfo");
				BoxColorInformationElement value12 = EntryBoxColorInfo;
				if (value12 != null)
				{
					value12.Validate(validation);
				}
				// entry
				validation.Start("Contents");
				ArrayElement<StreamElement> value13 = EntryContents;
				if (value13 != null)
				{
					// The count is read once before the loop; null items are skipped rather than
					// reported.
					int count = value13.Count;
					try
					{
						// The array's backing field gets this page's validation context for the
						// whole loop, so problems found in its items can be reported. The finally
						// block clears it even if an item throws.
						mEntryContents.ValidationContext = ValidationContext;
						for (int i = 0; i < count; i++)
						{
							StreamElement value14 = value13[i];
							if (value14 != null)
							{
								value14.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryContents.ValidationContext = null;
					}
				}
				// entry
				validation.Start("Rotate");
				_ = EntryRotate;
				// entry
				validation.Start("Group");
				GroupAttributesElement value15 = EntryGroup;
				if (value15 != null)
				{
					value15.Validate(validation);
				}
				// entry
				validation.Start("Thumb");
				ImageXObjectElement value16 = EntryThumb;
				if (value16 != null)
				{
					// Thumb, Metadata and DPart are reported when they are not indirect objects,
					// in the same way as Parent.
					if (value16.Ref == null && ValidationContext != null)
					{
						ValidationContext.ReportNotIndirectObject();
					}
					value16.Validate(validation);
				}
				// entry
				validation.Start("B");
				ArrayElement<BeadElement> value17 = EntryB;
				if (value17 != null)
				{
					int count = value17.Count;
					try
					{
						mEntryB.ValidationContext = ValidationContext;
						for (int i = 0; i < count; i++)
						{
							BeadElement value18 = value17[i];
							if (value18 != null)
							{
								value18.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryB.ValidationContext = null;
					}
				}
				// entry
				validation.Start("Dur");
				_ = EntryDur;
				// entry
				validation.Start("Trans");
				TransitionElement value19 = EntryTrans;
				if (value19 != null)
				{
					value19.Validate(validation);
				}
				// entry
				validation.Start("Annots");
				ArrayElement<AnnotationElement> value20 = EntryAnnots;
				if (value20 != null)
				{
					int count = value20.Count;
					try
					{
						mEntryAnnots.ValidationContext = ValidationContext;
						for (int i = 0; i < count; i++)
						{
							AnnotationElement value21 = value20[i];
							if (value21 != null)
							{
								value21.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryAnnots.ValidationContext = null;
					}
				}
				// entry
				validation.Start("AA");
				PageObjectAdditionalActionsElement value22 = EntryAA;
				if (value22 != null)
				{
					value22.Validate(validation);
				}
				// entry
				validation.Start("Metadata");
				MetadataStreamElement value24 = EntryMetadata;
				if (value24 != null)
				{
					if (value24.Ref == null && ValidationContext != null)
					{
						ValidationContext.ReportNotIndirectObject();
					}
					value24.Validate(validation);
				}
				// entry
				validation.Start("PieceInfo");
				DictElement<PagePieceDataElement> value25 = EntryPieceInfo;
				if (value25 != null)
				{
					foreach (KeyValuePair<string, PagePieceDataElement> piece in value25)
					{
						if (piece.Value != null)
						{
							piece.Value.Validate(validation);
						}
					}
				}
				// entry
				validation.Start("StructParents");
				_ = EntryStructParents;
				// entry
				validation.Start("ID");
				_ = EntryID;
				// entry
				validation.Start("PZ");
				_ = EntryPZ;
				// entry
				validation.Start("SeparationInfo");
				SeparationElement value28 = EntrySeparationInfo;
				if (value28 != null)
				{
					value28.Validate(validation);
				}
				// entry
				validation.Start("Tabs");
				{
					string value30 = EntryTabs;
					// Tabs is optional. It is checked only when present, against the five names R,
					// C, S, W and A; the comparison is case-sensitive.
					if (!(value30 == "R" || value30 == "C" || value30 == "S" || value30 == "W" || value30 == "A") && value30 != null)
					{
						validation.ReportIncorrectEntryValue(value30);
					}
				}
				// entry
				validation.Start("TemplateInstantiated");
				_ = EntryTemplateInstantiated;
				// entry
				validation.Start("PresSteps");
				NavigationNodeElement value31 = EntryPresSteps;
				if (value31 != null)
				{
					value31.Validate(validation);
				}
				// entry
				validation.Start("UserUnit");
				double? number3 = EntryUserUnit;
				{
					double? value32 = number3;
					// Only a UserUnit that is present and zero or negative is reported. A missing
					// value has HasValue false, so GetValueOrDefault's zero does not trigger the
					// report. For example, -1.5 is reported as "-1.5".
					if (value32.GetValueOrDefault() <= 0 & value32.HasValue)
					{
						validation.ReportIncorrectEntryValue(number3.ToString());
					}
				}
				// entry
				validation.Start("VP");
				ArrayElement<ViewportElement> value34 = EntryVP;
				if (value34 != null)
				{
					int count = value34.Count;
					try
					{
						mEntryVP.ValidationContext = ValidationContext;
						for (int i = 0; i < count; i++)
						{
							ViewportElement value35 = value34[i];
							if (value35 != null)
							{
								value35.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryVP.ValidationContext = null;
					}
				}
				// entry
				validation.Start("AF");
				ArrayElement<FileSpecificationElement> value37 = EntryAF;
				if (value37 != null)
				{
					int count = value37.Count;
					try
					{
						mEntryAF.ValidationContext = ValidationContext;
						for (int i = 0; i < count; i++)
						{
							FileSpecificationElement value38 = value37[i];
							if (value38 != null)
							{
								value38.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryAF.ValidationContext = null;
					}
				}
				// entry
				validation.Start("OutputIntents");
				ArrayElement<OutputIntentElement> value40 = EntryOutputIntents;
				if (value40 != null)
				{
					int count = value40.Count;
					try
					{
						mEntryOutputIntents.ValidationContext = ValidationContext;
						for (int i = 0; i < count; i++)
						{
							OutputIntentElement value41 = value40[i];
							if (value41 != null)
							{
								value41.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryOutputIntents.ValidationContext = null;
					}
				}
				// entry
				validation.Start("DPart");
				DocumentPartElement value42 = EntryDPart;
				if (value42 != null)
				{
					if (value42.Ref == null && ValidationContext != null)
					{
						ValidationContext.ReportNotIndirectObject();
					}
					value42.Validate(validation);
				}
			}
			catch (Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// The type of PDF object that this dictionary describes (required).
		/// </summary>
		public string EntryType
		{
			get { return GetName("Type"); }
			set { SetName("Type", value); }
		}

		/// <summary>
		/// The page tree node that is the immediate parent of the page object (required).
		/// </summary>
		public PageTreeNodeElement EntryParent
		{
			get
			{
				// Each getter caches the element on first read. ClearCache must reset every one of
				// these fields, or stale values survive after the underlying dictionary changes.
				if (mEntryParent == null)
				{
					mEntryParent = GetElement<PageTreeNodeElement>("Parent", true);
				}
				return mEntryParent;
			}
			// Setters store the element returned by SetElement, so the cache always matches what
			// was written into the dictionary.
			set { mEntryParent = SetElement<PageTreeNodeElement>("Parent", true, null, value); }
		}

		/// <summary>
		/// The date and time when the page content was most recently modified, in text string
		/// format.
		/// </summary>
		public string EntryLastModified
		{
			get { return GetString("LastModified"); }
			set { SetString("LastModified", value); }
		}

		/// <summary>
		/// A dictionary containing any resources required by the page contents (required;
		/// inheritable).
		/// </summary>
		public ResourceElement EntryResources
		{
			get
			{
				if (mEntryResources == null)
				{
					mEntryResources = GetElement<ResourceElement>("Resources");
				}
				return mEntryResources;
			}
			set { mEntryResources = SetElement<ResourceElement>("Resources", value); }
		}

		/// <summary>
		/// A rectangle (see 3.8.4, “Rectangles”), expressed in default user space units, that defines
		/// the boundaries of the physical medium on which the page shall be displayed or printed
		/// (inheritable).
		/// </summary>
		public RectangleElement EntryMediaBox
		{
			get
			{
				if (mEntryMediaBox == null)
				{
					mEntryMediaBox = GetElement<RectangleElement>("MediaBox");
				}
				return mEntryMediaBox;
			}
			set { mEntryMediaBox = SetElement<RectangleElement>("MediaBox", value); }
		}

		/// <summary>
		/// A rectangle (see 3.8.4, “Rectangles”), expressed in default user space units, that defines
		/// the visible region of default user space. When the page is displayed or printed, its
		/// contents shall be clipped (cropped) to this rectangle and then imposed on the output
		/// medium (see 10.10.1, “Page Boundaries”) in some
		/// implementation-defined manner).
		/// </summary>
		public RectangleElement EntryCropBox
		{
			get
			{
				if (mEntryCropBox == null)
				{
					mEntryCropBox = GetElement<RectangleElement>("CropBox");
				}
				return mEntryCropBox;
			}
			set { mEntryCropBox = SetElement<RectangleElement>("CropBox", value); }
		}

		/// <summary>
		/// A rectangle (see 3.8.4, “Rectangles”), expressed in default user space units, that defines
		/// the region to which the contents of the page should be clipped when output in a
		/// production environment.
		/// </summary>
		public RectangleElement EntryBleedBox
		{
			get
			{
				if (mEntryBleedBox == null)
				{
					mEntryBleedBox = GetElement<RectangleElement>("BleedBox");
				}
				return mEntryBleedBox;
			}
			set { mEntryBleedBox = SetElement<RectangleElement>("BleedBox", value); }
		}

		/// <summary>
		/// A rectangle (see 3.8.4, “Rectangles”), expressed in default user space units, that defines
		/// the intended dimensions of the finished page after trimming (see below).
		/// </summary>
		public RectangleElement EntryTrimBox
		{
			get
			{
				if (mEntryTrimBox == null)
				{
					mEntryTrimBox = GetElement<RectangleElement>("TrimBox");
				}
				return mEntryTrimBox;
			}
			set { mEntryTrimBox = SetElement<RectangleElement>("TrimBox", value); }
		}

		/// <summary>
		/// A rectangle (see 3.8.4, “Rectangles”), expressed in default user space units, that defines
		/// the extent of the page’s meaningful content (including potential white space) as
		/// intended by the page’s creator (see below).
		/// </summary>
		public RectangleElement EntryArtBox
		{
			get
			{
				if (mEntryArtBox == null)
				{
					mEntryArtBox = GetElement<RectangleElement>("ArtBox");
				}
				return mEntryArtBox;
			}
			set { mEntryArtBox = SetElement<RectangleElement>("ArtBox", value); }
		}

		/// <summary>
		/// A dictionary containing the extent of a page boundary box (see Table 14) and other
		/// color-related boundary box information intended for use in production environments
		/// (see 14.11.2, “Box Color Information”); also see “Extensions Dictionary”.
		/// </summary>
		public BoxColorInformationElement EntryBoxColorInfo
		{
			get
			{
				if (mEntryBoxColorInfo == null)
				{
					mEntryBoxColorInfo = GetElement<BoxColorInformationElement>("BoxColorInfo");
				}
				return mEntryBoxColorInfo;
			}
			set { mEntryBoxColorInfo = SetElement<BoxColorInformationElement>("BoxColorInfo", value); }
		}

		/// <summary>
		/// A content stream ([PDF 32000-1:2008] §7.8.2; see 3.7.1, “Content Streams”) describing the
		/// visual content of the page.
		/// </summary>
		public ArrayElement<StreamElement> EntryContents
		{
			get
			{
				if (mEntryContents == null)
				{
					mEntryContents = GetArrayElement<StreamElement>("Contents", true, true);
				}
				return mEntryContents;
			}
			set { mEntryContents = SetArrayElement<StreamElement>("Contents", true, true, value); }
		}

		/// <summary>
		/// The number of degrees by which the page shall be rotated clockwise when displayed or
		/// printed. The value shall be a multiple of 90 (inheritable).
		/// </summary>
		public int? EntryRotate
		{
			get { return GetNum("Rotate"); }
			set { SetNum("Rotate", value); }
		}

		/// <summary>
		/// The page’s group attributes dictionary describing the page group into which it belongs
		/// for transparency purposes (see 14.24.2, “Group Attributes Dictionary”); also see the table
		/// of extensions.
		/// </summary>
		public GroupAttributesElement EntryGroup
		{
			get
			{
				if (mEntryGroup == null)
				{
					mEntryGroup = GetElement<GroupAttributesElement>("Group");
				}
				return mEntryGroup;
			}
			set { mEntryGroup = SetElement<GroupAttributesElement>("Group", value); }
		}

		/// <summary>
		/// A thumbnail image for the page (see 14.11.4, “Thumbnail Images”).
		/// </summary>
		public ImageXObjectElement EntryThumb
		{
			get
			{
				if (mEntryThumb == null)
				{
					mEntryThumb = GetElement<ImageXObjectElement>("Thumb", true);
				}
				return mEntryThumb;
			}
			set { mEntryThumb = SetElement<ImageXObjectElement>("Thumb", true, null, value); }
		}

		/// <summary>
		/// An array of references to the article beads appearing on the page (see 12.4.3, “Articles”).
		/// The array shall be written in order of the reading sequence of the beads, not necessarily
		/// their positional order on the page.
		/// </summary>
		public ArrayElement<BeadElement> EntryB
		{
			get
			{
				if (mEntryB == null)
				{
					mEntryB = GetArrayElement<BeadElement>("B", true);
				}
				return mEntryB;
			}
			set { mEntryB = SetArrayElement<BeadElement>("B", true, value); }
		}

		/// <summary>
		/// The page’s display duration (also called its advance timing): the maximum length of time,
		/// in seconds, that the page shall be displayed during presentations before the viewer
		/// application shall automatically advance to the next page (see 12.4.4.3, “Trans”).
		/// </summary>
		public double? EntryDur
		{
			get { return GetReal("Dur"); }
			set { SetReal("Dur", value); }
		}

		/// <summary>
		/// A transition dictionary describing the transition effect to be used when displaying the
		/// page during presentations (see 12.4.4.3, “Trans”).
		/// </summary>
		public TransitionElement EntryTrans
		{
			get
			{
				if (mEntryTrans == null)
				{
					mEntryTrans = GetElement<TransitionElement>("Trans");
				}
				return mEntryTrans;
			}
			set { mEntryTrans = SetElement<TransitionElement>("Trans", value); }
		}

		/// <summary>
		/// An array of annotation dictionaries representing annotations associated with the page
		/// (see 12.5, “Annotations”).
		/// </summary>
		public ArrayElement<AnnotationElement> EntryAnnots
		{
			get
			{
				if (mEntryAnnots == null)
				{
					// Annots items are built by the autodetect factory, so each entry may come
					// back as a more specific annotation subtype.
					mEntryAnnots = GetArrayElement<AnnotationElement>("Annots", true, false, false, ElementFactories.AutodetectFactory);
				}
				return mEntryAnnots;
			}
			set { mEntryAnnots = SetArrayElement<AnnotationElement>("Annots", true, false, false, ElementFactories.AutodetectFactory, value); }
		}

		/// <summary>
		/// An additional-actions dictionary (PDF 1.2) defining actions to be
		/// performed when the page is opened or closed (see 12.6.3, “Trigger Events”).
		/// </summary>
		public PageObjectAdditionalActionsElement EntryAA
		{
			get
			{
				if (mEntryAA == null)
				{
					mEntryAA = GetElement<PageObjectAdditionalActionsElement>("AA");
				}
				return mEntryAA;
			}
			set { mEntryAA = SetElement<PageObjectAdditionalActionsElement>("AA", value); }
		}

		/// <summary>
		/// A page-piece dictionary (PDF 1.3) associated with the page (see 10.4, “Page-Piece Dictionaries”).
		/// </summary>
		public DictElement<PagePieceDataElement> EntryPieceInfo
		{
			get
			{
				if (mEntryPieceInfo == null)
				{
					mEntryPieceInfo = GetDictElement<PagePieceDataElement>("PieceInfo");
				}
				return mEntryPieceInfo;
			}
			set { mEntryPieceInfo = SetDictElement<PagePieceDataElement>("PieceInfo", value); }
		}

		/// <summary>
		/// The integer key of the page’s entry in the structural parent tree (see 14.7.4.4, “Finding
		/// Structure Elements from Content Items”). This value shall be a non-negative integer. This
		/// entry shall be present if the page contains any structure element content items (including
		/// those nested within annotations). It is absent if the page contains no content items at all.
		/// </summary>
		public int? EntryStructParents
		{
			get { return GetNum("StructParents"); }
			set { SetNum("StructParents", value); }
		}

		/// <summary>
		/// The digital identifier of the page as part of a presentation (see 14.7.5.4, “ID and PZ”).
		/// </summary>
		public string EntryID
		{
			get { return GetString("ID"); }
			set { SetString("ID", value); }
		}

		/// <summary>
		/// The page’s preferred zoom (magnification) factor: the factor by which it shall be
		/// scaled when displayed (see 14.7.5.4, “ID and PZ”).
		/// </summary>
		public double? EntryPZ
		{
			get { return GetReal("PZ"); }
			set { SetReal("PZ", value); }
		}

		/// <summary>
		/// A separation dictionary that contains information needed to generate color separations
		/// for the page (see 14.11.4, “Separation Dictionaries”); also see the table of extensions.
		/// </summary>
		public SeparationElement EntrySeparationInfo
		{
			get
			{
				if (mEntrySeparationInfo == null)
				{
					mEntrySeparationInfo = GetElement<SeparationElement>("SeparationInfo");
				}
				return mEntrySeparationInfo;
			}
			set { mEntrySeparationInfo = SetElement<SeparationElement>("SeparationInfo", value); }
		}

		/// <summary>
		/// The tab order that shall be used for annotations on the page (Annotations tab option; see
		/// 12.3.1, “Document Structure and Tab Order”). This entry is a
		/// name object whose value indicates the annotation order:
		/// R
		/// Row order
		/// C
		/// Column order
		/// S
		/// Structure order
		/// W
		/// Widget order
		/// A
		/// A stands for “annotations array” order—that is, the order in which the page’s annotations
		/// are specified in the Annots array. (Although this order shall normally be the
		/// same as the structure order, it can differ in documents that are composed by
		/// merging or splitting pages).
		/// </summary>
		public string EntryTabs
		{
			get { return GetName("Tabs"); }
			set { SetName("Tabs", value); }
		}

		/// <summary>
		/// The name of the originating page template from which this page was instantiated, if any.
		/// </summary>
		public string EntryTemplateInstantiated
		{
			get { return GetName("TemplateInstantiated"); }
			set { SetName("TemplateInstantiated", value); }
		}

		/// <summary>
		/// The start node of a presentation steps tree associated with the page.
		/// </summary>
		public NavigationNodeElement EntryPresSteps
		{
			get
			{
				if (mEntryPresSteps == null)
				{
					mEntryPresSteps = GetElement<NavigationNodeElement>("PresSteps");
				}
				return mEntryPresSteps;
			}
			set { mEntryPresSteps = SetElement<NavigationNodeElement>("PresSteps", value); }
		}

		/// <summary>
		/// A positive number that shall give the size of default user space units, in multiples of
		/// 1/ 72 inch. The range of supported values shall be implementation-dependent.
		/// </summary>
		public double? EntryUserUnit
		{
			get { return GetReal("UserUnit"); }
			set { SetReal("UserUnit", value); }
		}

		/// <summary>
		/// Al array of viewport dictionaries (see 12.4.6.7, “Viewport Dictionaries”) that shall
		/// represent the viewports defined for this page.
		/// </summary>
		public ArrayElement<ViewportElement> EntryVP
		{
			get
			{
				if (mEntryVP == null)
				{
					mEntryVP = GetArrayElement<ViewportElement>("VP");
				}
				return mEntryVP;
			}
			set { mEntryVP = SetArrayElement<ViewportElement>("VP", value); }
		}

		/// <summary>
		/// An array of file specifications (see 7.11.3, “File Specification Dictionaries”) denoting
		/// files whose contents shall be represented, in whole or in part, as content on the page.
		/// Typical use cases include the following:
		/// • For PDF documents produced using the PDF/ A standard ([ISO 19005-
		/// 1:2005-A]), the array shall contain files that form the original document
		/// when the PDF document represents a file of a non-PDF type in a
		/// conforming manner.
		/// • For PDF documents preserving source signatures, the array can denote
		/// source files that form the original document when the PDF document
		/// represents a non-PDF file, a PDF document with fewer incremental file updates,
		/// or if there are external resources referenced by the PDF being signed.
		/// Note: The AF entry is most commonly seen in page objects. However,
		/// it is also allowed in the document catalog dictionary as an array of
		/// files associated with the document as a whole.
		/// </summary>
		public ArrayElement<FileSpecificationElement> EntryAF
		{
			get
			{
				if (mEntryAF == null)
				{
					// AF items are built by the file specification factory.
					mEntryAF = GetArrayElement<FileSpecificationElement>("AF", false, false, false, ElementFactories.FileSpecificationFactory);
				}
				return mEntryAF;
			}
			set { mEntryAF = SetArrayElement<FileSpecificationElement>("AF", false, false, false, ElementFactories.FileSpecificationFactory, value); }
		}

		/// <summary>
		/// An array of output intent dictionaries (see 14.11.5, “Output Intents”) that represents
		/// additional device specifications to be applied during rendering of the page, in case
		/// more than one device is used.
		/// </summary>
		public ArrayElement<OutputIntentElement> EntryOutputIntents
		{
			get
			{
				if (mEntryOutputIntents == null)
				{
					mEntryOutputIntents = GetArrayElement<OutputIntentElement>("OutputIntents");
				}
				return mEntryOutputIntents;
			}
			set { mEntryOutputIntents = SetArrayElement<OutputIntentElement>("OutputIntents", value); }
		}

		/// <summary>
		/// An indirect reference to a page part dictionary (see 14.13.4 “Document Part Dictionary”) that
		/// shall contain information about this page—and optionally its descendants—which belongs
		/// to a document part identified by a DPM (see 14.13.5 “Document Part Metadata”).
		/// Note: The DPart can be referenced under a hierarchical structure through
		/// the LPart key in a child page part dictionary. DPM 1.0 does not recommend
		/// including the page DPart dictionary as a child in the hierarchy (i.e. it is recommended
		/// that the LPart key of the page DPart is empty and the P key is always present).
		/// Including the page part in the hierarchy can lead to duplication or cyclic
		/// reference problems if the DPart of a complete page is also encountered when
		/// traversing the hierarchy. However, DPM 1.0 readers and writers should correctly
		/// handle these problems if the page is included in the hierarchy.
		/// </summary>
		public DocumentPartElement EntryDPart
		{
			get
			{
				if (mEntryDPart == null)
				{
					mEntryDPart = GetElement<DocumentPartElement>("DPart", true);
				}
				return mEntryDPart;
			}
			set { mEntryDPart = SetElement<DocumentPartElement>("DPart", true, null, value); }
		}

		/// <exclude />
		public override void ClearCache()
		{
			// The base cache is cleared first, then every field that holds a lazily loaded entry.
			// A field added to the class must also be reset here.
			base.ClearCache();
			mEntryParent = null;
			mEntryResources = null;
			mEntryMediaBox = null;
			mEntryCropBox = null;
			mEntryBleedBox = null;
			mEntryTrimBox = null;
			mEntryArtBox = null;
			mEntryBoxColorInfo = null;
			mEntryContents = null;
			mEntryGroup = null;
			mEntryThumb = null;
			mEntryB = null;
			mEntryTrans = null;
			mEntryAnnots = null;
			mEntryAA = null;
			mEntryPieceInfo = null;
			mEntrySeparationInfo = null;
			mEntryPresSteps = null;
			mEntryVP = null;
			mEntryAF = null;
			mEntryOutputIntents = null;
			mEntryDPart = null;
		}
	}
}
