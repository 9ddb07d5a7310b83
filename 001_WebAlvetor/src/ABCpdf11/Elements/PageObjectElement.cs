/*
 * Exposes a PDF page dictionary as typed properties and checks it against the entries a page may
 * carry. Each property reads or writes one named key of the underlying dictionary. The properties
 * that wrap sub-elements keep the object they return in a protected field so later reads reuse it,
 * and ClearCache drops all of those fields together. GetRequiredEntries and GetEntryVersion give
 * per-key metadata by entry name. Validate walks the keys in a fixed order, fills in Resources and
 * MediaBox from ancestor page tree nodes when the page lacks them, and validates each nested
 * element it finds.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Binds to a dictionary atom only; Assign rejects any other atom kind, and new instances
	/// default to being indirect objects.
	/// </summary>
	public class PageObjectElement : Element 
	{
		/// <summary>
		/// Each protected field below holds the element last returned or set by the matching Entry
		/// property. It stays null until a getter finds the key. Scalar keys such as Type, Rotate
		/// or UserUnit have no field and are read from the dictionary on every access.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected PageTreeNodeElement mEntryParent = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ResourceElement mEntryResources = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryMediaBox = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryCropBox = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryBleedBox = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryTrimBox = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryArtBox = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected BoxColorInformationElement mEntryBoxColorInfo = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<StreamElement> mEntryContents = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected GroupAttributesElement mEntryGroup = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ImageXObjectElement mEntryThumb = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<BeadElement> mEntryB = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected TransitionElement mEntryTrans = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<AnnotationElement> mEntryAnnots = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected PageObjectAdditionalActionsElement mEntryAA = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DictElement<PagePieceDataElement> mEntryPieceInfo = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected SeparationElement mEntrySeparationInfo = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NavigationNodeElement mEntryPresSteps = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<ViewportElement> mEntryVP = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FileSpecificationElement> mEntryAF = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<OutputIntentElement> mEntryOutputIntents = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DocumentPartElement mEntryDPart = null;
		/// <summary>
		/// Every other constructor chains here, so a page is indirect unless the relation
		/// constructor is given CreationOptions.Direct.
		/// </summary>
		public PageObjectElement()
		{
			Indirect = true;
		}
		/// <summary>
		/// Wraps an existing atom. The constructor throws ArgumentException when Assign returns
		/// false, which includes any atom that is not a DictAtom.
		/// </summary>
		public PageObjectElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException("Atom is wrong type");
			}
		}
		/// <summary>
		/// Wraps an existing indirect object and throws ArgumentException when the base
		/// Assign(IndirectObject) returns false.
		/// </summary>
		public PageObjectElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException("Object is wrong type");
			}
		}
		/// <summary>
		/// Creates a fresh page in the same host as relation. Default keeps the indirect setting
		/// from this(), Indirect forces true and Direct forces false. A null relation throws
		/// NullReferenceException when relation.Host is read.
		/// </summary>
		public PageObjectElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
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
		/// <summary>
		/// The base assignment runs first; the type test then runs against the Atom it set, so a
		/// non-dictionary atom yields false even though the base call succeeded.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		/// <summary>
		/// The clone keeps this element's current Indirect setting rather than resetting it to the
		/// constructor default.
		/// </summary>
		public override Object Clone()
		{
			return Element.Clone<PageObjectElement>(this, Indirect);
		}
		#region Entries
		/// <summary>
		/// The base class adds its names first. The eight page keys are then appended after them,
		/// so the list can repeat a name if the base already added it.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new[]
			{
				"Type",
				"Parent",
				"LastModified",
				"Resources",
				"MediaBox",
				"StructParents",
				"TemplateInstantiated",
				"DPart",
			});
		}
		/// <summary>
		/// Returns the PDF version that introduced a page key, for example "Tabs" gives PDF15 and
		/// "DPart" gives PDF20. Any answer from the base class other than PDFVersion.Any wins
		/// before the page table is consulted.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != PDFVersion.Any) return v;
			// Dispatches first on name length and then on one character that tells names of that
			// length apart. A full string compare confirms the match. For "Annots", length 6 and
			// entry[1] 'n' leads to the "Annots" test, which gives PDF10. A name that matches no
			// case keeps the value returned by the base call.
			if (entry != null) switch (entry.Length)
				{
					case 4:
						switch (entry[1])
						{
							case 'a':
								if (entry == "Tabs")
								{
									v = PDFVersion.PDF15;
								}
								break; 
							case 'y':
								if (entry == "Type")
								{
									v = PDFVersion.PDF10;
								}
								break; 
						}
						break; 
					case 6:
						switch (entry[1])
						{
							case 'a':
								if (entry == "Parent")
								{
									v = PDFVersion.PDF10;
								}
								break; 
							case 'n':
								if (entry == "Annots")
								{
									v = PDFVersion.PDF10;
								}
								break; 
							case 'o':
								if (entry == "Rotate")
								{
									v = PDFVersion.PDF10;
								}
								break; 
							case 'p':
								break; 
							case 'q':
								break; 
							case 'r':
								if (entry == "ArtBox")
								{
									v = PDFVersion.PDF13;
								}
								break; 
						}
						break; 
					case 12:
						switch (entry[0])
						{
							case 'B':
								if (entry == "BoxColorInfo")
								{
									v = PDFVersion.PDF14;
								}
								break; 
							case 'L':
								if (entry == "LastModified")
								{
									v = PDFVersion.PDF13;
								}
								break; 
						}
						break; 
					case 9:
						switch (entry[1])
						{
							case 'e':
								if (entry == "Resources")
								{
									v = PDFVersion.PDF10;
								}
								break; 
							case 'i':
								if (entry == "PieceInfo")
								{
									v = PDFVersion.PDF13;
								}
								break; 
							case 'r':
								if (entry == "PresSteps")
								{
									v = PDFVersion.PDF15;
								}
								break; 
						}
						break; 
					// For eight-letter names, the fourth character is the one that differs:
					// "Metadata" 'a', "BleedBox" 'e', "MediaBox" 'i', "UserUnit" 'r' and
					// "Contents" 't'.
					case 8:
						switch (entry[3])
						{
							case 'a':
								if (entry == "Metadata")
								{
									v = PDFVersion.PDF14;
								}
								break; 
							case 'e':
								if (entry == "BleedBox")
								{
									v = PDFVersion.PDF13;
								}
								break; 
							case 'i':
								if (entry == "MediaBox")
								{
									v = PDFVersion.PDF10;
								}
								break; 
							case 'r':
								if (entry == "UserUnit")
								{
									v = PDFVersion.PDF16;
								}
								break; 
							case 't':
								if (entry == "Contents")
								{
									v = PDFVersion.PDF10;
								}
								break; 
						}
						break; 
					case 7:
						switch (entry[0])
						{
							case 'C':
								if (entry == "CropBox")
								{
									v = PDFVersion.PDF10;
								}
								break; 
							case 'T':
								if (entry == "TrimBox")
								{
									v = PDFVersion.PDF13;
								}
								break; 
						}
						break; 
					case 5:
						switch (entry[3])
						{
							case 'm':
								if (entry == "Thumb")
								{
									v = PDFVersion.PDF10;
								}
								break; 
							case 'n':
								if (entry == "Trans")
								{
									v = PDFVersion.PDF11;
								}
								break; 
							case 'r':
								if (entry == "DPart")
								{
									v = PDFVersion.PDF20;
								}
								break; 
							case 'u':
								if (entry == "Group")
								{
									v = PDFVersion.PDF14;
								}
								break; 
						}
						break; 
					// For two-letter names, the second character decides: AA, ID, AF, VP and PZ
					// each end in a distinct letter.
					case 2:
						switch (entry[1])
						{
							case 'A':
								if (entry == "AA")
								{
									v = PDFVersion.PDF12;
								}
								break; 
							case 'D':
								if (entry == "ID")
								{
									v = PDFVersion.PDF13;
								}
								break; 
							case 'F':
								if (entry == "AF")
								{
									v = PDFVersion.PDF20;
								}
								break; 
							case 'P':
								if (entry == "VP")
								{
									v = PDFVersion.PDF16;
								}
								break; 
							case 'Z':
								if (entry == "PZ")
								{
									v = PDFVersion.PDF13;
								}
								break; 
						}
						break; 
					case 13:
						switch (entry[0])
						{
							case 'O':
								if (entry == "OutputIntents")
								{
									v = PDFVersion.PDF20;
								}
								break; 
							case 'S':
								if (entry == "StructParents")
								{
									v = PDFVersion.PDF13;
								}
								break; 
						}
						break; 
					// Lengths 1, 3, 14 and 20 each have a single known name, so only one string
					// compare is needed.
					case 1:
						if (entry == "B")
						{
							v = PDFVersion.PDF11;
						}
						break; 
					case 3:
						if (entry == "Dur")
						{
							v = PDFVersion.PDF11;
						}
						break; 
					case 14:
						if (entry == "SeparationInfo")
						{
							v = PDFVersion.PDF13;
						}
						break; 
					case 20:
						if (entry == "TemplateInstantiated")
						{
							v = PDFVersion.PDF15;
						}
						break; 
				}
			// A null entry skips the switch and returns whatever the base call gave.
			return v;
		}
		/// <summary>
		/// Validates this page and its nested elements under one Start/Finish pair.
		/// ValidationContext is set to the validation for the whole walk, so the array loops and
		/// the indirect-reference checks can use it. Any exception is reported through the
		/// validation object rather than rethrown.
		/// </summary>
		public override void Validate(Validation validation)
		{
			try
			{
				// When Start declines this element the method returns at once. The finally block
				// still runs, so Finish is called and ValidationContext is cleared on this path
				// too.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("Type");
				string type = EntryType;
				// An absent Type is reported as missing. Any other name, for example "Pages", is
				// reported as an incorrect value, because only "Page" is accepted.
				if (type == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (type != null && type != "Page")
				{
					validation.ReportIncorrectEntryValue(type);
				}
				validation.Start("Parent");
				PageTreeNodeElement parent = EntryParent;
				if (parent == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (parent != null)
				{
					// Parent must be an indirect reference. A parent element with no Ref is
					// reported, and it is then validated anyway.
					if (parent.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					parent.Validate(validation);
				}
				validation.Start("LastModified");
				string lastModified = EntryLastModified;
				validation.Start("Resources");
				validation.Start("Resources");
				ResourceElement curResource = EntryResources;
				// Resources may be inherited. When the page has none, the loop climbs the Parent
				// chain until a node supplies Resources. For example, a page and its parent both
				// lack the key but the grandparent has it, so no missing entry is reported. The
				// loop also stops at a node that has no backing Object, because it needs that
				// Object's ID to track where it has been.
				if (curResource == null)
				{
					PageTreeNodeElement curParent = parent;
					// Object IDs already visited are recorded so that a Parent chain looping back
					// on itself, such as A to B to A, ends instead of spinning forever.
					HashSet<int> seen = new HashSet<int>();
					while (curParent != null && curParent.Object != null)
					{
						int id = curParent.Object.ID;
						if (seen.Contains(id)) break;
						seen.Add(id);
						curResource = curParent.EntryResources;
						if (curResource != null) break;
						curParent = curParent.EntryParent;
					}
					if (curResource == null)
					{
						validation.ReportMissingRequiredEntry();
					}
					// The ancestor search only proves that the key is present. The found value is
					// dropped, so the code below validates Resources only when the page holds it
					// directly.
					curResource = null;
				}
				if (curResource != null)
				{
					curResource.Validate(validation);
				}
				validation.Start("MediaBox");
				validation.Start("MediaBox");
				RectangleElement rect = EntryMediaBox;
				// MediaBox is resolved exactly like Resources: the same Parent walk runs, with the
				// same cycle guard and the same rule of validating only a box the page holds
				// itself.
				if (rect == null)
				{
					PageTreeNodeElement curParent = parent;
					HashSet<int> seen=new HashSet<int>();
					while (curParent != null && curParent.Object!=null)
					{
						int id=curParent.Object.ID;
						if (seen.Contains(id)) break;
						seen.Add(id);
						rect = curParent.EntryMediaBox;
						if (rect != null) break;
						curParent = curParent.EntryParent;
					}
					if (rect == null)
					{
						validation.ReportMissingRequiredEntry();
					}
					rect = null;
				}
				if (rect != null)
				{
					rect.Validate(validation);
				}
				// The remaining page boxes are optional and are not inherited; each is validated
				// only when present on the page itself.
				validation.Start("CropBox");
				rect = EntryCropBox;
				if (rect != null)
				{
					rect.Validate(validation);
				}
				validation.Start("BleedBox");
				rect = EntryBleedBox;
				if (rect != null)
				{
					rect.Validate(validation);
				}
				validation.Start("TrimBox");
				rect = EntryTrimBox;
				if (rect != null)
				{
					rect.Validate(validation);
				}
				validation.Start("ArtBox");
				rect = EntryArtBox;
				if (rect != null)
				{
					rect.Validate(validation);
				}
				validation.Start("BoxColorInfo");
				BoxColorInformationElement box = EntryBoxColorInfo;
				if (box != null)
				{
					box.Validate(validation);
				}
				validation.Start("Contents");
				ArrayElement<StreamElement> elist0 = EntryContents;
				if (elist0 != null)
				{
					// The array's ValidationContext is pointed at this page's context while its
					// items are checked. The finally block clears it even if an item throws.
					// mEntryContents is the same object as elist0 here, because the getter call
					// above filled the field. Null items are skipped.
					int count0 = elist0.Count;
					try
					{
						mEntryContents.ValidationContext = ValidationContext;
						for (int i0 = 0; i0 < count0; i0++)
						{
							StreamElement item0 = elist0[i0];
							if (item0 != null)
							{
								item0.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryContents.ValidationContext = null;
					}
				}
				validation.Start("Rotate");
				int? intNum = EntryRotate;
				validation.Start("Group");
				GroupAttributesElement group = EntryGroup;
				if (group != null)
				{
					group.Validate(validation);
				}
				validation.Start("Thumb");
				ImageXObjectElement xobject = EntryThumb;
				if (xobject != null)
				{
					// Thumb must be an indirect reference; an image element without a Ref is
					// reported before it is validated.
					if (xobject.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					xobject.Validate(validation);
				}
				validation.Start("B");
				// The B, Annots, VP, AF and OutputIntents arrays below follow the same pattern as
				// Contents: set the array's context, validate each non-null item, then clear the
				// context in finally.
				ArrayElement<BeadElement> elist = EntryB;
				if (elist != null)
				{
					int count = elist.Count;
					try
					{
						mEntryB.ValidationContext = ValidationContext;
						for (int i = 0; i < count; i++)
						{
							BeadElement item = elist[i];
							if (item != null)
							{
								item.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryB.ValidationContext = null;
					}
				}
				validation.Start("Dur");
				double? realNum = EntryDur;
				validation.Start("Trans");
				TransitionElement trans = EntryTrans;
				if (trans != null)
				{
					trans.Validate(validation);
				}
				validation.Start("Annots");
				ArrayElement<AnnotationElement> elist1 = EntryAnnots;
				if (elist1 != null)
				{
					int count1 = elist1.Count;
					try
					{
						mEntryAnnots.ValidationContext = ValidationContext;
						for (int i1 = 0; i1 < count1; i1++)
						{
							AnnotationElement item1 = elist1[i1];
							if (item1 != null)
							{
								item1.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryAnnots.ValidationContext = null;
					}
				}
				validation.Start("AA");
				PageObjectAdditionalActionsElement aa = EntryAA;
				if (aa != null)
				{
					aa.Validate(validation);
				}
				validation.Start("Metadata");
				MetadataStreamElement metadata = EntryMetadata;
				if (metadata != null)
				{
					// Metadata, like Parent, Thumb and DPart, must be an indirect reference; a
					// direct one is reported before it is validated.
					if (metadata.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					metadata.Validate(validation);
				}
				validation.Start("PieceInfo");
				DictElement<PagePieceDataElement> edict = EntryPieceInfo;
				if (edict != null)
				{
					// PieceInfo is a dictionary, so only its values are validated; the keys are
					// not checked here.
					foreach (KeyValuePair<string, PagePieceDataElement> kvp in edict)
					{
						PagePieceDataElement item2 = kvp.Value;
						if (item2 != null)
						{
							item2.Validate(validation);
						}
					}
				}
				validation.Start("StructParents");
				intNum = EntryStructParents;
				validation.Start("ID");
				string text0 = EntryID;
				validation.Start("PZ");
				realNum = EntryPZ;
				validation.Start("SeparationInfo");
				SeparationElement sep = EntrySeparationInfo;
				if (sep != null)
				{
					sep.Validate(validation);
				}
				validation.Start("Tabs");
				string name0 = EntryTabs;
				// Tabs accepts only the names R, C, S, W and A. Any other name, for example "X",
				// is reported with its value, and an absent Tabs is not reported.
				if (name0 != null && !(name0 == "R" || name0 == "C" || name0 == "S" || name0 == "W" || name0 == "A"))
				{
					validation.ReportIncorrectEntryValue(name0);
				}
				validation.Start("TemplateInstantiated");
				string text1 = EntryTemplateInstantiated;
				validation.Start("PresSteps");
				NavigationNodeElement step = EntryPresSteps;
				if (step != null)
				{
					step.Validate(validation);
				}
				validation.Start("UserUnit");
				realNum = EntryUserUnit;
				// UserUnit must be strictly positive: 0.0 or -1.5 is reported as an incorrect
				// value, while 0.5 passes. An absent value is not checked.
				if (realNum != null && realNum <= 0.0)
				{
					validation.ReportIncorrectEntryValue(realNum.ToString());
				}
				validation.Start("VP");
				ArrayElement<ViewportElement> elist2 = EntryVP;
				if (elist2 != null)
				{
					int count2 = elist2.Count;
					try
					{
						mEntryVP.ValidationContext = ValidationContext;
						for (int i2 = 0; i2 < count2; i2++)
						{
							ViewportElement item3 = elist2[i2];
							if (item3 != null)
							{
								item3.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryVP.ValidationContext = null;
					}
				}
				validation.Start("AF");
				ArrayElement<FileSpecificationElement> elist3 = EntryAF;
				if (elist3 != null)
				{
					int count3 = elist3.Count;
					try
					{
						mEntryAF.ValidationContext = ValidationContext;
						for (int i3 = 0; i3 < count3; i3++)
						{
							FileSpecificationElement item4 = elist3[i3];
							if (item4 != null)
							{
								item4.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryAF.ValidationContext = null;
					}
				}
				validation.Start("OutputIntents");
				ArrayElement<OutputIntentElement> elist4 = EntryOutputIntents;
				if (elist4 != null)
				{
					int count4 = elist4.Count;
					try
					{
						mEntryOutputIntents.ValidationContext = ValidationContext;
						for (int i4 = 0; i4 < count4; i4++)
						{
							OutputIntentElement item5 = elist4[i4];
							if (item5 != null)
							{
								item5.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryOutputIntents.ValidationContext = null;
					}
				}
				validation.Start("DPart");
				DocumentPartElement dPart = EntryDPart;
				if (dPart != null)
				{
					if (dPart.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					dPart.Validate(validation);
				}
			}
			catch (Exception e)
			{
				// Any exception from the walk is handed to the validation object with this page as
				// the source, so one malformed page does not abort the caller's validation run.
				validation.ReportException(this, e);
			}
			finally
			{
				// Clearing the context before Finish leaves no stale context on this element,
				// whether the walk ended normally, returned early or threw.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		
		#region Type
		/// <summary>
		/// Name-valued entry read and written directly through GetName and SetName, with no cached
		/// field.
		/// </summary>
		public String EntryType
		{
			get 
			{
				return GetName("Type");
			}
			set 
			{
				SetName("Type", value);
			}
		}
		#endregion
		#region Parent
		public PageTreeNodeElement EntryParent
		{
			get 
			{
				// The lookup is cached only when it finds something. A missing key returns null
				// and is looked up again on the next read. The true argument here also appears on
				// Thumb and DPart, which Validate requires to be indirect.
				if (mEntryParent == null) mEntryParent = GetElement<PageTreeNodeElement>("Parent", true, null);
				return mEntryParent;
			}
			set 
			{
				// The field takes whatever SetElement returns rather than value itself, so later
				// reads see the element that is actually stored in the dictionary.
				mEntryParent = SetElement<PageTreeNodeElement>("Parent", true, null, value);
			}
		}
		
		#endregion
		#region LastModified
		public String EntryLastModified
		{
			get 
			{
				return GetString("LastModified");
			}
			set 
			{
				SetString("LastModified", value);
			}
		}
		
		#endregion
		#region Resources
		public ResourceElement EntryResources
		{
			get 
			{
				if (mEntryResources == null) mEntryResources = GetElement<ResourceElement>("Resources", false, null);
				return mEntryResources;
			}
			set 
			{
				mEntryResources = SetElement<ResourceElement>("Resources", false, null, value);
			}
		}
		
		#endregion
		#region MediaBox
		public RectangleElement EntryMediaBox
		{
			get 
			{
				if (mEntryMediaBox == null) mEntryMediaBox = GetElement<RectangleElement>("MediaBox", false, null);
				return mEntryMediaBox;
			}
			set 
			{
				mEntryMediaBox = SetElement<RectangleElement>("MediaBox", false, null, value);
			}
		}
		
		#endregion
		#region CropBox
		public RectangleElement EntryCropBox
		{
			get 
			{
				if (mEntryCropBox == null) mEntryCropBox = GetElement<RectangleElement>("CropBox", false, null);
				return mEntryCropBox;
			}
			set 
			{
				mEntryCropBox = SetElement<RectangleElement>("CropBox", false, null, value);
			}
		}
		
		#endregion
		#region BleedBox
		public RectangleElement EntryBleedBox
		{
			get 
			{
				if (mEntryBleedBox == null) mEntryBleedBox = GetElement<RectangleElement>("BleedBox", false, null);
				return mEntryBleedBox;
			}
			set 
			{
				mEntryBleedBox = SetElement<RectangleElement>("BleedBox", false, null, value);
			}
		}
		
		#endregion
		#region TrimBox
		public RectangleElement EntryTrimBox
		{
			get 
			{
				if (mEntryTrimBox == null) mEntryTrimBox = GetElement<RectangleElement>("TrimBox", false, null);
				return mEntryTrimBox;
			}
			set 
			{
				mEntryTrimBox = SetElement<RectangleElement>("TrimBox", false, null, value);
			}
		}
		
		#endregion
		#region ArtBox
		public RectangleElement EntryArtBox
		{
			get 
			{
				if (mEntryArtBox == null) mEntryArtBox = GetElement<RectangleElement>("ArtBox", false, null);
				return mEntryArtBox;
			}
			set 
			{
				mEntryArtBox = SetElement<RectangleElement>("ArtBox", false, null, value);
			}
		}
		
		#endregion
		#region BoxColorInfo
		public BoxColorInformationElement EntryBoxColorInfo
		{
			get 
			{
				if (mEntryBoxColorInfo == null) mEntryBoxColorInfo = GetElement<BoxColorInformationElement>("BoxColorInfo", false, null);
				return mEntryBoxColorInfo;
			}
			set 
			{
				mEntryBoxColorInfo = SetElement<BoxColorInformationElement>("BoxColorInfo", false, null, value);
			}
		}
		
		#endregion
		#region Contents
		public ArrayElement<StreamElement> EntryContents
		{
			get 
			{
				// Contents is the only array here whose second flag is also true. The getter fills
				// mEntryContents, which the Validate loop relies on when it sets the array's
				// context.
				if (mEntryContents == null) mEntryContents = GetArrayElement<StreamElement>("Contents", true, true, false, null);
				return mEntryContents;
			}
			set 
			{
				mEntryContents = SetArrayElement<StreamElement>("Contents", true, true, false, null, value);
			}
		}
		
		#endregion
		#region Rotate
		public int? EntryRotate
		{
			get 
			{
				return GetNum("Rotate");
			}
			set 
			{
				SetNum("Rotate", value);
			}
		}
		
		#endregion
		#region Group
		public GroupAttributesElement EntryGroup
		{
			get 
			{
				if (mEntryGroup == null) mEntryGroup = GetElement<GroupAttributesElement>("Group", false, null);
				return mEntryGroup;
			}
			set 
			{
				mEntryGroup = SetElement<GroupAttributesElement>("Group", false, null, value);
			}
		}
		
		#endregion
		#region Thumb
		/// <summary>
		/// Image
		/// </summary>
		public ImageXObjectElement EntryThumb
		{
			get 
			{
				if (mEntryThumb == null) mEntryThumb = GetElement<ImageXObjectElement>("Thumb", true, null);
				return mEntryThumb;
			}
			set 
			{
				mEntryThumb = SetElement<ImageXObjectElement>("Thumb", true, null, value);
			}
		}
		
		#endregion
		#region B
		public ArrayElement<BeadElement> EntryB
		{
			get 
			{
				if (mEntryB == null) mEntryB = GetArrayElement<BeadElement>("B", true, false, false, null);
				return mEntryB;
			}
			set 
			{
				mEntryB = SetArrayElement<BeadElement>("B", true, false, false, null, value);
			}
		}
		
		#endregion
		#region Dur
		public double? EntryDur
		{
			get 
			{
				return GetReal("Dur");
			}
			set 
			{
				SetReal("Dur", value);
			}
		}
		
		#endregion
		#region Trans
		public TransitionElement EntryTrans
		{
			get 
			{
				if (mEntryTrans == null) mEntryTrans = GetElement<TransitionElement>("Trans", false, null);
				return mEntryTrans;
			}
			set 
			{
				mEntryTrans = SetElement<TransitionElement>("Trans", false, null, value);
			}
		}
		
		#endregion
		#region Annots
		public ArrayElement<AnnotationElement> EntryAnnots
		{
			get 
			{
				// Annots items are built through ElementFactories.AutodetectFactory rather than
				// the null default that the other arrays pass, so each annotation can come back as
				// a different element type.
				if (mEntryAnnots == null) mEntryAnnots = GetArrayElement<AnnotationElement>("Annots", true, false, false, ElementFactories.AutodetectFactory);
				return mEntryAnnots;
			}
			set 
			{
				mEntryAnnots = SetArrayElement<AnnotationElement>("Annots", true, false, false, ElementFactories.AutodetectFactory, value);
			}
		}
		
		#endregion
		#region AA
		public PageObjectAdditionalActionsElement EntryAA
		{
			get 
			{
				if (mEntryAA == null) mEntryAA = GetElement<PageObjectAdditionalActionsElement>("AA", false, null);
				return mEntryAA;
			}
			set 
			{
				mEntryAA = SetElement<PageObjectAdditionalActionsElement>("AA", false, null, value);
			}
		}
		
		#endregion
		#region PieceInfo
		public DictElement<PagePieceDataElement> EntryPieceInfo
		{
			get 
			{
				if (mEntryPieceInfo == null) mEntryPieceInfo = GetDictElement<PagePieceDataElement>("PieceInfo", false, null);
				return mEntryPieceInfo;
			}
			set 
			{
				mEntryPieceInfo = SetDictElement<PagePieceDataElement>("PieceInfo", false, null, value);
			}
		}
		
		#endregion
		#region StructParents
		public int? EntryStructParents
		{
			get 
			{
				return GetNum("StructParents");
			}
			set 
			{
				SetNum("StructParents", value);
			}
		}
		
		#endregion
		#region ID
		public String EntryID
		{
			get 
			{
				return GetString("ID");
			}
			set 
			{
				SetString("ID", value);
			}
		}
		
		#endregion
		#region PZ
		public double? EntryPZ
		{
			get 
			{
				return GetReal("PZ");
			}
			set 
			{
				SetReal("PZ", value);
			}
		}
		
		#endregion
		#region SeparationInfo
		public SeparationElement EntrySeparationInfo
		{
			get 
			{
				if (mEntrySeparationInfo == null) mEntrySeparationInfo = GetElement<SeparationElement>("SeparationInfo", false, null);
				return mEntrySeparationInfo;
			}
			set 
			{
				mEntrySeparationInfo = SetElement<SeparationElement>("SeparationInfo", false, null, value);
			}
		}
		
		#endregion
		#region Tabs
		public String EntryTabs
		{
			get 
			{
				return GetName("Tabs");
			}
			set 
			{
				SetName("Tabs", value);
			}
		}
		
		#endregion
		#region TemplateInstantiated
		public String EntryTemplateInstantiated
		{
			get 
			{
				return GetName("TemplateInstantiated");
			}
			set 
			{
				SetName("TemplateInstantiated", value);
			}
		}
		
		#endregion
		#region PresSteps
		public NavigationNodeElement EntryPresSteps
		{
			get 
			{
				if (mEntryPresSteps == null) mEntryPresSteps = GetElement<NavigationNodeElement>("PresSteps", false, null);
				return mEntryPresSteps;
			}
			set 
			{
				mEntryPresSteps = SetElement<NavigationNodeElement>("PresSteps", false, null, value);
			}
		}
		
		#endregion
		#region UserUnit
		public double? EntryUserUnit
		{
			get 
			{
				return GetReal("UserUnit");
			}
			set 
			{
				SetReal("UserUnit", value);
			}
		}
		
		#endregion
		#region VP
		public ArrayElement<ViewportElement> EntryVP
		{
			get 
			{
				if (mEntryVP == null) mEntryVP = GetArrayElement<ViewportElement>("VP", false, false, false, null);
				return mEntryVP;
			}
			set 
			{
				mEntryVP = SetArrayElement<ViewportElement>("VP", false, false, false, null, value);
			}
		}
		
		#endregion
		#region AF
		public ArrayElement<FileSpecificationElement> EntryAF
		{
			get 
			{
				// AF items are built through ElementFactories.FileSpecificationFactory; getter and
				// setter pass the same factory so reads and writes agree on item construction.
				if (mEntryAF == null) mEntryAF = GetArrayElement<FileSpecificationElement>("AF", false, false, false, ElementFactories.FileSpecificationFactory);
				return mEntryAF;
			}
			set 
			{
				mEntryAF = SetArrayElement<FileSpecificationElement>("AF", false, false, false, ElementFactories.FileSpecificationFactory, value);
			}
		}
		
		#endregion
		#region OutputIntents
		public ArrayElement<OutputIntentElement> EntryOutputIntents
		{
			get 
			{
				if (mEntryOutputIntents == null) mEntryOutputIntents = GetArrayElement<OutputIntentElement>("OutputIntents", false, false, false, null);
				return mEntryOutputIntents;
			}
			set 
			{
				mEntryOutputIntents = SetArrayElement<OutputIntentElement>("OutputIntents", false, false, false, null, value);
			}
		}
		
		#endregion
		#region DPart
		public DocumentPartElement EntryDPart
		{
			get 
			{
				if (mEntryDPart == null) mEntryDPart = GetElement<DocumentPartElement>("DPart", true, null);
				return mEntryDPart;
			}
			set 
			{
				mEntryDPart = SetElement<DocumentPartElement>("DPart", true, null, value);
			}
		}
		
		#endregion
		#endregion
		/// <summary>
		/// Every field that backs an Entry property is reset after the base cache is cleared, so
		/// the next read of any sub-element rebuilds it from the dictionary. A new field that is
		/// not added here would keep returning a stale element.
		/// </summary>
		public override void ClearCache()
		{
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
