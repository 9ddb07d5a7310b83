/*
 * Wraps a PDF page dictionary as a typed element and exposes each page entry as a property that
 * reads from or writes to the underlying dictionary atom. Element-valued entries are cached in
 * protected fields once fetched, and ClearCache drops them so the next read rebuilds them from the
 * dictionary. Constructors either wrap an existing atom or indirect object, rejecting anything
 * that is not a dictionary, or create a new object in the document of a related element.
 * GetRequiredEntries and GetEntryVersion give the base class the entries a page needs and the PDF
 * version that introduced each one. Validate walks the page entries in a fixed order, reports
 * missing, wrongly valued or non-indirect entries, and searches the Parent chain for inherited
 * Resources and MediaBox.
 */
namespace WebAlvetor.ABCpdf13.Elements
{
	//-----------------------------------------------------------------------

	using System;
	using System.Collections.Generic;
	using WebAlvetor.ABCpdf13.Atoms;
	using WebAlvetor.ABCpdf13.Objects;
	using WebAlvetor.ABCpdf13;
	using System.Diagnostics;

	//-----------------------------------------------------------------------

	/// <summary>
	/// The Page element.
	/// </summary>
	public class PageObjectElement : Element
	{		
		/// <summary>
		/// Initialize a new PageObjectElement.
		/// </summary>
		public PageObjectElement()
		{
			// Pages start out as indirect objects. Every other constructor chains through this
			// one, so they begin with Indirect set to true, and only the relation constructor can
			// change it.
			Indirect = true;
		}

		/// <summary>
		/// Initialize the Element with an existing Atom.
		/// </summary>
		/// <param name="atom">The atom found.</param>
		/// <param name="host">The document which owns the atom's IndirectObject.</param>
		public PageObjectElement(Atom atom, IndirectObject host) : this()
		{
			// Assign returns false when the base class rejects the atom or when it is not a
			// dictionary. Throwing here means no half-assigned page element reaches the caller.
			if (!Assign(atom, host))
			{
				throw new ArgumentException("Element does not match atom.");
			}
		}

		/// <summary>
		/// Initialize the Element with an existing IndirectObject.
		/// </summary>
		/// <param name="obj">An existing indirect object.</param>
		public PageObjectElement(IndirectObject obj) : this()
		{
			// If the base class's object-based assignment rejects obj, construction fails with
			// ArgumentException instead of returning an unusable element.
			if (!Assign(obj))
			{
				throw new ArgumentException("Element does not match indirect object.");
			}
		}

		/// <summary>
		/// Initialize the Element, create a new indirect object, and add it to the document.
		/// If the CreationOption is Default then the Indirect property will be set to true.
		/// </summary>
		/// <param name="relation">The element used to identify the target Document.</param>
		/// <param name="options">The creation options.</param>
		public PageObjectElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// CreationOptions.Default matches neither test, so Indirect keeps the true value set
			// by the chained constructor, as the summary states. Both flags are settled before
			// Create runs.
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}
			// relation is dereferenced to reach its Host, so a null relation throws
			// NullReferenceException before any object is created.
			Create(relation.Host);
		}

		/// <summary>
		/// Assign an element to an existing Atom/IndirectObject.
		/// This functionality is used internally.
		/// Do not use it unless you are sure of correct usage.
		/// </summary>
		/// <param name="atom">The atom to be used by the element.</param>
		/// <param name="host">The owner of the atom's IndirectObject.</param>
		/// <returns>True if the atom was suitable, false if not.</returns>
		override public bool Assign(Atom atom, IndirectObject host)
		{
			// The base assignment runs first because of the short-circuit. If it succeeds but the
			// atom is not a DictAtom, the method still returns false after base.Assign has already
			// run.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>
		/// Clone the element for use in another Document.
		/// </summary>
		/// <returns>A new element which is a copy of the original.</returns>
		override public object Clone()
		{
			// Passing the current Indirect flag makes the copy keep the same direct or indirect
			// form as this page.
			return Clone(this, Indirect);
		}

		/// <summary>
		/// Add our dependancies.
		/// </summary>
		/// <param name="entries">List of required entries.</param>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// These names are appended after the base class's own, and the list is not
			// de-duplicated here. Resources and MediaBox are listed even though Validate also
			// accepts them when inherited from a parent node.
			entries.AddRange(new string[] { "Type", "Parent", "LastModified", "Resources", "MediaBox", "StructParents", "TemplateInstantiated", "DPart" });
		}

		/// <summary>
		/// Get the PDF version of our entries.
		/// </summary>
		/// <param name="entry">The entry to describe.</param>
		/// <returns>The PDF version otherwise PDFVersion.Unset.</returns>
		override public PDFVersion GetEntryVersion(string entry)
		{
			// Any version the base class knows takes precedence, so only entries the base reports
			// as Unset reach the chain below. For example, "UserUnit" falls through to PDF16,
			// while an unknown name such as "Foo" passes every test and returns Unset.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Unset)
			{
				return version;
			}
			// Type
			if (entry == "Type")
			{
				return PDFVersion.PDF10;
			}
			// Parent
			if (entry == "Parent")
			{
				return PDFVersion.PDF10;
			}
			// LastModified
			if (entry == "LastModified")
			{
				return PDFVersion.PDF13;
			}
			// Resources
			if (entry == "Resources")
			{
				return PDFVersion.PDF10;
			}
			// MediaBox
			if (entry == "MediaBox")
			{
				return PDFVersion.PDF10;
			}
			// CropBox
			if (entry == "CropBox")
			{
				return PDFVersion.PDF10;
			}
			// BleedBox
			if (entry == "BleedBox")
			{
				return PDFVersion.PDF13;
			}
			// TrimBox
			if (entry == "TrimBox")
			{
				return PDFVersion.PDF13;
			}
			// ArtBox
			if (entry == "ArtBox")
			{
				return PDFVersion.PDF13;
			}
			// BoxColorInfo
			if (entry == "BoxColorInfo")
			{
				return PDFVersion.PDF14;
			}
			// Contents
			if (entry == "Contents")
			{
				return PDFVersion.PDF10;
			}
			// Rotate
			if (entry == "Rotate")
			{
				return PDFVersion.PDF10;
			}
			// Group
			if (entry == "Group")
			{
				return PDFVersion.PDF14;
			}
			// Thumb
			if (entry == "Thumb")
			{
				return PDFVersion.PDF10;
			}
			// B
			if (entry == "B")
			{
				return PDFVersion.PDF11;
			}
			// Trans
			if (entry == "Trans")
			{
				return PDFVersion.PDF11;
			}
			// Annots
			if (entry == "Annots")
			{
				return PDFVersion.PDF10;
			}
			// Metadata
			if (entry == "Metadata")
			{
				return PDFVersion.PDF14;
			}
			// AA
			if (entry == "AA")
			{
				return PDFVersion.PDF12;
			}
			// VP
			if (entry == "VP")
			{
				return PDFVersion.PDF16;
			}
			// Dur
			if (entry == "Dur")
			{
				return PDFVersion.PDF11;
			}
			// AF
			if (entry == "AF")
			{
				return PDFVersion.PDF20;
			}
			// OutputIntents
			if (entry == "OutputIntents")
			{
				return PDFVersion.PDF20;
			}
			// PieceInfo
			if (entry == "PieceInfo")
			{
				return PDFVersion.PDF13;
			}
			// StructParents
			if (entry == "StructParents")
			{
				return PDFVersion.PDF13;
			}
			// ID
			if (entry == "ID")
			{
				return PDFVersion.PDF13;
			}
			// PZ
			if (entry == "PZ")
			{
				return PDFVersion.PDF13;
			}
			// SeparationInfo
			if (entry == "SeparationInfo")
			{
				return PDFVersion.PDF13;
			}
			// Tabs
			if (entry == "Tabs")
			{
				return PDFVersion.PDF15;
			}
			// TemplateInstantiated
			if (entry == "TemplateInstantiated")
			{
				return PDFVersion.PDF15;
			}
			// PresSteps
			if (entry == "PresSteps")
			{
				return PDFVersion.PDF15;
			}
			// UserUnit
			if (entry == "UserUnit")
			{
				return PDFVersion.PDF16;
			}
			// DPart
			if (entry == "DPart")
			{
				return PDFVersion.PDF20;
			}
			// Reaching this line means no name matched, so version still holds PDFVersion.Unset
			// from the base call.
			return version;
		}

		/// <summary>
		/// Validate the element.
		/// </summary>
		/// <param name="validation">The validation context.</param>
		override public void Validate(Validation validation)
		{
			// Any exception thrown while reading or checking an entry is caught below and reported
			// against this page. The finally block clears ValidationContext and calls Finish on
			// every path, including the early return.
			try
			{
				// When Start declines this element, no entry is checked, but the finally block
				// still calls Finish, so each Start(this) is paired with a Finish(this).
				if (!validation.Start(this))
				{
					return;
				}
				// 
				base.Validate(validation);
				// The context is stored on the element so the array loops below can hand it to
				// each array element while their items are validated. It is cleared again in the
				// finally block.
				ValidationContext = validation;
				// Type
				validation.Start("Type");
				String v_type = EntryType;
				if (v_type == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				// A null Type was already reported as missing, so null is excluded here to avoid a
				// second report. "Page" and "Template" pass, while a value such as "Pages" is
				// reported as incorrect.
				if (v_type != "Page" && v_type != "Template" && v_type != null)
				{
					validation.ReportIncorrectEntryValue(v_type);	// STANDARD
				}
				// Parent
				validation.Start("Parent");
				PageTreeNodeElement v_parent = EntryParent;
				// The report calls take no entry name, so they refer to the entry most recently
				// passed to validation.Start, which is "Parent" here.
				if (v_parent == null)
				{
					validation.ReportMissingRequiredEntry();	// STANDARD
				}
				if (v_parent != null)
				{
					// A Parent held with a null Ref is embedded directly rather than referenced,
					// and that is reported. The parent is still validated afterwards, so its own
					// entries are checked recursively.
					if (v_parent.Ref == null)
					{
						validation.ReportNotIndirectObject();
					}
					v_parent.Validate(validation);
				}
				// LastModified
				validation.Start("LastModified");
				// LastModified is only read. It can add a report only if the read throws, which
				// the catch block turns into an exception report.
				String v_lastModified = EntryLastModified;
				// Resources
				validation.Start("Resources");
				validation.Start("Resources");
				ResourceElement v_resources = EntryResources;
				// Resources may be inherited, so when the page has none the walk climbs the Parent
				// chain until a node supplies one or the chain ends.
				if (v_resources == null)
				{
					PageTreeNodeElement h_parent_0 = v_parent;
					HashSet<int> h_map_0 = new HashSet<int>();
					// The walk stops at a node with no Object, and the ID set stops it on a cycle.
					// For example, with page, node 5, node 3, node 5, the second visit to 5 is
					// found in the set and the loop breaks.
					while (h_parent_0 != null && h_parent_0.Object != null)
					{
						int h_ref_id_0 = h_parent_0.Object.ID;
						if (h_map_0.Contains(h_ref_id_0)) { break; }	// loop
						h_map_0.Add(h_ref_id_0);
						v_resources = h_parent_0.EntryResources;
						if (v_resources != null)
						{
							break;
						}
						h_parent_0 = h_parent_0.EntryParent;
					}
					// The required-entry report is raised only when neither the page nor any
					// reachable ancestor has Resources.
					if (v_resources == null)
					{
						validation.ReportMissingRequiredEntry();	// STANDARD
					}
					// v_resources is either inherited, or API generated
					v_resources = null;
				}
				// After the block above, v_resources is non-null only when the page itself holds
				// Resources. An inherited dictionary therefore only suppresses the missing report
				// and is not validated from this page.
				if (v_resources != null)
				{
					v_resources.Validate(validation);
				}
				// MediaBox
				validation.Start("MediaBox");
				validation.Start("MediaBox");
				RectangleElement v_mediaBox = EntryMediaBox;
				// MediaBox follows the same inheritance search as Resources, with its own ID set
				// for cycle detection.
				if (v_mediaBox == null)
				{
					PageTreeNodeElement h_parent_1 = v_parent;
					HashSet<int> h_map_1 = new HashSet<int>();
					while (h_parent_1 != null && h_parent_1.Object != null)
					{
						int h_ref_id_1 = h_parent_1.Object.ID;
						if (h_map_1.Contains(h_ref_id_1)) { break; }	// loop
						h_map_1.Add(h_ref_id_1);
						v_mediaBox = h_parent_1.EntryMediaBox;
						if (v_mediaBox != null)
						{
							break;
						}
						h_parent_1 = h_parent_1.EntryParent;
					}
					if (v_mediaBox == null)
					{
						validation.ReportMissingRequiredEntry();	// STANDARD
					}
					// v_mediaBox is either inherited, or API generated
					v_mediaBox = null;
				}
				// As with Resources, only a MediaBox held by the page itself is validated here. An
				// inherited one only prevents the missing-entry report.
				if (v_mediaBox != null)
				{
					v_mediaBox.Validate(validation);
				}
				// CropBox
				validation.Start("CropBox");
				// CropBox, BleedBox, TrimBox and ArtBox are optional. They are validated only when
				// present, and their absence is not reported.
				RectangleElement v_cropBox = EntryCropBox;
				if (v_cropBox != null)
				{
					v_cropBox.Validate(validation);
				}
				// BleedBox
				validation.Start("BleedBox");
				RectangleElement v_bleedBox = EntryBleedBox;
				if (v_bleedBox != null)
				{
					v_bleedBox.Validate(validation);
				}
				// TrimBox
				validation.Start("TrimBox");
				RectangleElement v_trimBox = EntryTrimBox;
				if (v_trimBox != null)
				{
					v_trimBox.Validate(validation);
				}
				// ArtBox
				validation.Start("ArtBox");
				RectangleElement v_artBox = EntryArtBox;
				if (v_artBox != null)
				{
					v_artBox.Validate(validation);
				}
				// BoxColorInfo
				validation.Start("BoxColorInfo");
				BoxColorInformationElement v_boxColorInfo = EntryBoxColorInfo;
				if (v_boxColorInfo != null)
				{
					v_boxColorInfo.Validate(validation);
				}
				// Contents
				validation.Start("Contents");
				ArrayElement<StreamElement> v_contents = EntryContents;
				if (v_contents != null)
				{
					// The count is read once before the loop. Null items are skipped without a
					// report.
					int v_contents_count = v_contents.Count;
					try
					{
						// The array element gets the page's validation context only for the
						// duration of the item loop. The finally block resets it even if an item
						// throws, before the outer catch reports the exception.
						mEntryContents.ValidationContext = ValidationContext;
						for (int i_contents = 0; i_contents < v_contents_count; ++i_contents)
						{
							StreamElement v_contents_item = v_contents[i_contents];
							if (v_contents_item != null)
							{
								v_contents_item.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryContents.ValidationContext = null;
					}
				}
				// Rotate
				validation.Start("Rotate");
				// Rotate is only read, so any value, including null, passes this method.
				int? v_rotate = EntryRotate;
				// Group
				validation.Start("Group");
				GroupAttributesElement v_group = EntryGroup;
				if (v_group != null)
				{
					v_group.Validate(validation);
				}
				// Thumb
				validation.Start("Thumb");
				ImageXObjectElement v_thumb = EntryThumb;
				if (v_thumb != null)
				{
					// Thumb must be an indirect object. A direct one is reported, but it is still
					// validated.
					if (v_thumb.Ref == null)
					{
						validation.ReportNotIndirectObject();
					}
					v_thumb.Validate(validation);
				}
				// B
				validation.Start("B");
				ArrayElement<BeadElement> v_b = EntryB;
				if (v_b != null)
				{
					// B uses the same pattern as Contents: the context is set on the array, each
					// non-null bead is validated, and the context is reset in the finally block.
					int v_b_count = v_b.Count;
					try
					{
						mEntryB.ValidationContext = ValidationContext;
						for (int i_b = 0; i_b < v_b_count; ++i_b)
						{
							BeadElement v_b_item = v_b[i_b];
							if (v_b_item != null)
							{
								v_b_item.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryB.ValidationContext = null;
					}
				}
				// Dur
				validation.Start("Dur");
				// Dur is only read, and no value is reported.
				double? v_dur = EntryDur;
				// Trans
				validation.Start("Trans");
				TransitionElement v_trans = EntryTrans;
				if (v_trans != null)
				{
					v_trans.Validate(validation);
				}
				// Annots
				validation.Start("Annots");
				ArrayElement<AnnotationElement> v_annots = EntryAnnots;
				if (v_annots != null)
				{
					// Each annotation item goes through its own Validate, while the array carries
					// this page's validation context.
					int v_annots_count = v_annots.Count;
					try
					{
						mEntryAnnots.ValidationContext = ValidationContext;
						for (int i_annots = 0; i_annots < v_annots_count; ++i_annots)
						{
							AnnotationElement v_annots_item = v_annots[i_annots];
							if (v_annots_item != null)
							{
								v_annots_item.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryAnnots.ValidationContext = null;
					}
				}
				// AA
				validation.Start("AA");
				PageObjectAdditionalActionsElement v_aa = EntryAA;
				if (v_aa != null)
				{
					v_aa.Validate(validation);
				}
				// Metadata
				validation.Start("Metadata");
				MetadataStreamElement v_metadata = EntryMetadata;
				if (v_metadata != null)
				{
					// Metadata is required to be indirect here, in the same way as Thumb and
					// DPart.
					if (v_metadata.Ref == null)
					{
						validation.ReportNotIndirectObject();
					}
					v_metadata.Validate(validation);
				}
				// PieceInfo
				validation.Start("PieceInfo");
				DictElement<PagePieceDataElement> v_pieceInfo = EntryPieceInfo;
				if (v_pieceInfo != null)
				{
					// Only the values of PieceInfo are validated. Keys are not inspected, and null
					// values are skipped.
					foreach (var h_entry_0 in v_pieceInfo)
					{
						if (h_entry_0.Value != null)
						{
							h_entry_0.Value.Validate(validation);
						}
					}
				}
				// StructParents
				validation.Start("StructParents");
				int? v_structParents = EntryStructParents;
				// ID
				validation.Start("ID");
				String v_iD = EntryID;
				// PZ
				validation.Start("PZ");
				double? v_pZ = EntryPZ;
				// SeparationInfo
				validation.Start("SeparationInfo");
				SeparationElement v_separationInfo = EntrySeparationInfo;
				if (v_separationInfo != null)
				{
					v_separationInfo.Validate(validation);
				}
				// Tabs
				validation.Start("Tabs");
				String v_tabs = EntryTabs;
				// Tabs may be absent or one of the names R, C, S, A or W. For example, "X" is
				// reported as incorrect, while null passes.
				if (v_tabs != "R" && v_tabs != "C" && v_tabs != "S" && v_tabs != "A" && v_tabs != "W" && v_tabs != null)
				{
					validation.ReportIncorrectEntryValue(v_tabs);	// STANDARD
				}
				// TemplateInstantiated
				validation.Start("TemplateInstantiated");
				String v_templateInstantiated = EntryTemplateInstantiated;
				// PresSteps
				validation.Start("PresSteps");
				NavigationNodeElement v_presSteps = EntryPresSteps;
				if (v_presSteps != null)
				{
					v_presSteps.Validate(validation);
				}
				// UserUnit
				validation.Start("UserUnit");
				double? v_userUnit = EntryUserUnit;
				// UserUnit must be positive. For example, 0 or -1.5 is reported using the double's
				// ToString text, while 1.0 or an absent entry passes.
				if (v_userUnit <= 0 && v_userUnit != null)
				{
					validation.ReportIncorrectEntryValue(v_userUnit.ToString());	// STANDARD
				}
				// VP
				validation.Start("VP");
				ArrayElement<ViewportElement> v_vP = EntryVP;
				if (v_vP != null)
				{
					int v_vP_count = v_vP.Count;
					try
					{
						mEntryVP.ValidationContext = ValidationContext;
						for (int i_vP = 0; i_vP < v_vP_count; ++i_vP)
						{
							ViewportElement v_vP_item = v_vP[i_vP];
							if (v_vP_item != null)
							{
								v_vP_item.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryVP.ValidationContext = null;
					}
				}
				// AF
				validation.Start("AF");
				ArrayElement<FileSpecificationElement> v_aF = EntryAF;
				if (v_aF != null)
				{
					int v_aF_count = v_aF.Count;
					try
					{
						mEntryAF.ValidationContext = ValidationContext;
						for (int i_aF = 0; i_aF < v_aF_count; ++i_aF)
						{
							FileSpecificationElement v_aF_item = v_aF[i_aF];
							if (v_aF_item != null)
							{
								v_aF_item.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryAF.ValidationContext = null;
					}
				}
				// OutputIntents
				validation.Start("OutputIntents");
				ArrayElement<OutputIntentElement> v_outputIntents = EntryOutputIntents;
				if (v_outputIntents != null)
				{
					int v_outputIntents_count = v_outputIntents.Count;
					try
					{
						mEntryOutputIntents.ValidationContext = ValidationContext;
						for (int i_outputIntents = 0; i_outputIntents < v_outputIntents_count; ++i_outputIntents)
						{
							OutputIntentElement v_outputIntents_item = v_outputIntents[i_outputIntents];
							if (v_outputIntents_item != null)
							{
								v_outputIntents_item.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryOutputIntents.ValidationContext = null;
					}
				}
				// DPart
				validation.Start("DPart");
				DocumentPartElement v_dPart = EntryDPart;
				if (v_dPart != null)
				{
					// DPart must be referenced indirectly. A direct one is reported and then still
					// validated.
					if (v_dPart.Ref == null)
					{
						validation.ReportNotIndirectObject();
					}
					v_dPart.Validate(validation);
				}
			}
			catch (Exception e)
			{
				// An exception ends the walk at the entry being checked, so the entries after it
				// are not validated in this pass.
				validation.ReportException(this, e);
			}
			finally
			{
				// The context is cleared before Finish, so the stored context never outlives this
				// Validate call, whether it returned, failed or finished.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// The Type entry value.
		/// </summary>
		public String EntryType
		{
			// Name entries are read directly from the dictionary on every access and are never
			// cached. Validate treats a null result as an absent entry.
			get { return GetName("Type"); }
			set { SetName("Type", value); }
		}

		/// <summary>
		/// The Parent entry element.
		/// </summary>
		public PageTreeNodeElement EntryParent
		{
			get
			{
				// Null is also the not-yet-cached marker, so a page without a Parent entry repeats
				// the dictionary lookup on every read.
				if (mEntryParent == null)
				{
					// Parent, Thumb and DPart are fetched with the extra true argument, and these
					// are also the entries Validate requires to be indirect. The getter and the
					// setter must pass the same arguments.
					mEntryParent = GetElement<PageTreeNodeElement>("Parent", true, (Factory)null);
				}
				return mEntryParent;
			}
			// The setter caches whatever SetElement returns, which keeps the field in step with
			// the dictionary after a write.
			set { mEntryParent = SetElement<PageTreeNodeElement>("Parent", true, (Factory)null, value); }
		}

		/// <summary>
		/// The LastModified entry value.
		/// </summary>
		public String EntryLastModified
		{
			// String and number entries are not cached, so each read reflects the dictionary's
			// current value.
			get { return GetString("LastModified"); }
			set { SetString("LastModified", value); }
		}

		/// <summary>
		/// The Resources entry element.
		/// </summary>
		public ResourceElement EntryResources
		{
			get
			{
				if (mEntryResources == null)
				{
					// Resources is read from this page only. Inheritance from parent nodes is
					// resolved only inside Validate.
					mEntryResources = GetElement<ResourceElement>("Resources");
				}
				return mEntryResources;
			}
			set { mEntryResources = SetElement<ResourceElement>("Resources", null, value); }
		}

		/// <summary>
		/// The MediaBox entry element.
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
			set { mEntryMediaBox = SetElement<RectangleElement>("MediaBox", null, value); }
		}

		/// <summary>
		/// The CropBox entry element.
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
			set { mEntryCropBox = SetElement<RectangleElement>("CropBox", null, value); }
		}

		/// <summary>
		/// The BleedBox entry element.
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
			set { mEntryBleedBox = SetElement<RectangleElement>("BleedBox", null, value); }
		}

		/// <summary>
		/// The TrimBox entry element.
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
			set { mEntryTrimBox = SetElement<RectangleElement>("TrimBox", null, value); }
		}

		/// <summary>
		/// The ArtBox entry element.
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
			set { mEntryArtBox = SetElement<RectangleElement>("ArtBox", null, value); }
		}

		/// <summary>
		/// The BoxColorInfo entry element.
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
			set { mEntryBoxColorInfo = SetElement<BoxColorInformationElement>("BoxColorInfo", null, value); }
		}

		/// <summary>
		/// The Contents entry element.
		/// </summary>
		public ArrayElement<StreamElement> EntryContents
		{
			get
			{
				if (mEntryContents == null)
				{
					// The three flag arguments differ from those used for B, Annots, VP and AF.
					// Each array entry's getter and setter must keep its own flags matched.
					mEntryContents = GetArrayElement<StreamElement>("Contents", true, true, false, null);
				}
				return mEntryContents;
			}
			set { mEntryContents = SetArrayElement<StreamElement>("Contents", true, true, false, null, value); }
		}

		/// <summary>
		/// The Rotate entry value.
		/// </summary>
		public int? EntryRotate
		{
			// Rotate is read as a nullable integer, so an absent entry gives null rather than 0.
			get { return GetNum("Rotate"); }
			set { SetNum("Rotate", value); }
		}

		/// <summary>
		/// The Group entry element.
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
			set { mEntryGroup = SetElement<GroupAttributesElement>("Group", null, value); }
		}

		/// <summary>
		/// The Thumb entry element.
		/// </summary>
		public ImageXObjectElement EntryThumb
		{
			get
			{
				if (mEntryThumb == null)
				{
					mEntryThumb = GetElement<ImageXObjectElement>("Thumb", true, (Factory)null);
				}
				return mEntryThumb;
			}
			set { mEntryThumb = SetElement<ImageXObjectElement>("Thumb", true, (Factory)null, value); }
		}

		/// <summary>
		/// The B entry element.
		/// </summary>
		public ArrayElement<BeadElement> EntryB
		{
			get
			{
				if (mEntryB == null)
				{
					mEntryB = GetArrayElement<BeadElement>("B", true, false, false, null);
				}
				return mEntryB;
			}
			set { mEntryB = SetArrayElement<BeadElement>("B", true, false, false, null, value); }
		}

		/// <summary>
		/// The Dur entry value.
		/// </summary>
		public double? EntryDur
		{
			get { return GetReal("Dur"); }
			set { SetReal("Dur", value); }
		}

		/// <summary>
		/// The Trans entry element.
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
			set { mEntryTrans = SetElement<TransitionElement>("Trans", null, value); }
		}

		/// <summary>
		/// The Annots entry element.
		/// </summary>
		public ArrayElement<AnnotationElement> EntryAnnots
		{
			get
			{
				if (mEntryAnnots == null)
				{
					// Annotations are built through ElementFactories.AutodetectFactory in both
					// getter and setter, while the other arrays pass null or a specific factory.
					mEntryAnnots = GetArrayElement<AnnotationElement>("Annots", true, false, false, ElementFactories.AutodetectFactory);
				}
				return mEntryAnnots;
			}
			set { mEntryAnnots = SetArrayElement<AnnotationElement>("Annots", true, false, false, ElementFactories.AutodetectFactory, value); }
		}

		/// <summary>
		/// The AA entry element.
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
			set { mEntryAA = SetElement<PageObjectAdditionalActionsElement>("AA", null, value); }
		}

		/// <summary>
		/// The PieceInfo entry element.
		/// </summary>
		public DictElement<PagePieceDataElement> EntryPieceInfo
		{
			get
			{
				if (mEntryPieceInfo == null)
				{
					// PieceInfo is exposed as a dictionary of piece elements, and Validate
					// iterates its key/value pairs.
					mEntryPieceInfo = GetDictElement<PagePieceDataElement>("PieceInfo");
				}
				return mEntryPieceInfo;
			}
			set { mEntryPieceInfo = SetDictElement<PagePieceDataElement>("PieceInfo", null, value); }
		}

		/// <summary>
		/// The StructParents entry value.
		/// </summary>
		public int? EntryStructParents
		{
			get { return GetNum("StructParents"); }
			set { SetNum("StructParents", value); }
		}

		/// <summary>
		/// The ID entry value.
		/// </summary>
		public String EntryID
		{
			get { return GetString("ID"); }
			set { SetString("ID", value); }
		}

		/// <summary>
		/// The PZ entry value.
		/// </summary>
		public double? EntryPZ
		{
			get { return GetReal("PZ"); }
			set { SetReal("PZ", value); }
		}

		/// <summary>
		/// The SeparationInfo entry element.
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
			set { mEntrySeparationInfo = SetElement<SeparationElement>("SeparationInfo", null, value); }
		}

		/// <summary>
		/// The Tabs entry value.
		/// </summary>
		public String EntryTabs
		{
			get { return GetName("Tabs"); }
			set { SetName("Tabs", value); }
		}

		/// <summary>
		/// The TemplateInstantiated entry value.
		/// </summary>
		public String EntryTemplateInstantiated
		{
			get { return GetName("TemplateInstantiated"); }
			set { SetName("TemplateInstantiated", value); }
		}

		/// <summary>
		/// The PresSteps entry element.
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
			set { mEntryPresSteps = SetElement<NavigationNodeElement>("PresSteps", null, value); }
		}

		/// <summary>
		/// The UserUnit entry value.
		/// </summary>
		public double? EntryUserUnit
		{
			// UserUnit is read as a nullable double, and Validate checks it only when it is
			// present.
			get { return GetReal("UserUnit"); }
			set { SetReal("UserUnit", value); }
		}

		/// <summary>
		/// The VP entry element.
		/// </summary>
		public ArrayElement<ViewportElement> EntryVP
		{
			get
			{
				if (mEntryVP == null)
				{
					mEntryVP = GetArrayElement<ViewportElement>("VP", false, false, false, null);
				}
				return mEntryVP;
			}
			set { mEntryVP = SetArrayElement<ViewportElement>("VP", false, false, false, null, value); }
		}

		/// <summary>
		/// The AF entry element.
		/// </summary>
		public ArrayElement<FileSpecificationElement> EntryAF
		{
			get
			{
				if (mEntryAF == null)
				{
					// AF items are built through ElementFactories.FileSpecificationFactory, which
					// is passed identically by the getter and the setter.
					mEntryAF = GetArrayElement<FileSpecificationElement>("AF", false, false, false, ElementFactories.FileSpecificationFactory);
				}
				return mEntryAF;
			}
			set { mEntryAF = SetArrayElement<FileSpecificationElement>("AF", false, false, false, ElementFactories.FileSpecificationFactory, value); }
		}

		/// <summary>
		/// The OutputIntents entry element.
		/// </summary>
		public ArrayElement<OutputIntentElement> EntryOutputIntents
		{
			get
			{
				if (mEntryOutputIntents == null)
				{
					// OutputIntents uses the shorter array overload without the flag arguments,
					// unlike the other array entries.
					mEntryOutputIntents = GetArrayElement<OutputIntentElement>("OutputIntents");
				}
				return mEntryOutputIntents;
			}
			set { mEntryOutputIntents = SetArrayElement<OutputIntentElement>("OutputIntents", null, value); }
		}

		/// <summary>
		/// The DPart entry element.
		/// </summary>
		public DocumentPartElement EntryDPart
		{
			get
			{
				if (mEntryDPart == null)
				{
					mEntryDPart = GetElement<DocumentPartElement>("DPart", true, (Factory)null);
				}
				return mEntryDPart;
			}
			set { mEntryDPart = SetElement<DocumentPartElement>("DPart", true, (Factory)null, value); }
		}

		/// <summary>
		/// Clear cached entries.
		/// </summary>
		override public void ClearCache()
		{
			// The base cache is cleared first, then every cached entry field. Any new cached field
			// must also be reset here, or a stale element would survive a change to the
			// dictionary.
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

		#region Private ////////////////////////////////////////////////////

		/// <summary>
		/// Cache fields back the lazy Entry properties. A null value means not yet fetched or
		/// absent. The DebuggerBrowsable attribute hides them in the debugger, so the Entry
		/// properties are what a debugger session shows.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected PageTreeNodeElement mEntryParent;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ResourceElement mEntryResources;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected RectangleElement mEntryMediaBox;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected RectangleElement mEntryCropBox;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected RectangleElement mEntryBleedBox;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected RectangleElement mEntryTrimBox;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected RectangleElement mEntryArtBox;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected BoxColorInformationElement mEntryBoxColorInfo;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<StreamElement> mEntryContents;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected GroupAttributesElement mEntryGroup;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ImageXObjectElement mEntryThumb;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<BeadElement> mEntryB;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected TransitionElement mEntryTrans;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<AnnotationElement> mEntryAnnots;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected PageObjectAdditionalActionsElement mEntryAA;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected DictElement<PagePieceDataElement> mEntryPieceInfo;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected SeparationElement mEntrySeparationInfo;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected NavigationNodeElement mEntryPresSteps;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<ViewportElement> mEntryVP;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<FileSpecificationElement> mEntryAF;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<OutputIntentElement> mEntryOutputIntents;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected DocumentPartElement mEntryDPart;

		#endregion
	}

	//-----------------------------------------------------------------------
}
