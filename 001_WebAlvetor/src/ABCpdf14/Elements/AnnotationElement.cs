using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{

/// <summary>
/// AnnotationElement.
/// </summary>
/// <remarks>
/// <para>
/// Derives from "Element" and implements "Table 168 - Entries common to all annotation dictionaries" (PDF32000_2008.pdf:198).
/// </para>
/// <para>
/// See Also: <seealso cref="FreeTextAnnotationElement"/>, 
/// <seealso cref="LineAnnotationElement"/>, <seealso cref="SquareAnnotationElement"/>, 
/// <seealso cref="CircleAnnotationElement"/>, <seealso cref="PolyAnnotationElement"/>, 
/// <seealso cref="HighlightAnnotationElement"/>, <seealso cref="SquigglyAnnotationElement"/>, 
/// <seealso cref="UnderlineAnnotationElement"/>, <seealso cref="StrikeOutAnnotationElement"/>, 
/// <seealso cref="InkAnnotationElement"/>, <seealso cref="StampAnnotationElement"/>, 
/// <seealso cref="FileAttachmentAnnotationElement"/>, <seealso cref="SoundAnnotationElement"/>, 
/// <seealso cref="MovieAnnotationElement"/>, <seealso cref="WidgetAnnotationElement"/>,
/// <seealso cref="LinkAnnotationElement"/>, <seealso cref="CaretAnnotationElement"/>, 
/// <seealso cref="TextAnnotationElement"/>, <seealso cref="PopupAnnotationElement"/>, 
/// <seealso cref="ProcessAnnotationElement"/>, <seealso cref="ScreenAnnotationElement"/>, 
/// <seealso cref="TrapNetAnnotationElement"/>, <seealso cref="PrinterMarkAnnotationElement"/>, 
/// <seealso cref="WatermarkAnnotationElement"/>, <seealso cref="ThreeDAnnotationElement"/>,
/// <seealso cref="RedactAnnotationElement"/>
/// </para>
/// </remarks>

public class AnnotationElement : Element
{
	/// <summary>
	/// Initializes an instance of the AnnotationElement class.
	/// </summary>

	public AnnotationElement()
	{
		// Annotations default to indirect objects. The Default creation option leaves this
		// unchanged.
		this.Indirect = true;
	}

	/// <summary>
	/// Initializes a new instance of the AnnotationElement class.
	/// </summary>
	/// <param name="atom">Atom from which this object gets its initial value.</param>
	/// <param name="host">Container for the new AnnotationElement.</param>

	public AnnotationElement(Atom atom, IndirectObject host) : this()
	{
		// Throws when the atom cannot be assigned or is not a dictionary.
		if (!this.Assign(atom, host))
			throw new ArgumentException("atom");
	}

	/// <summary>
	/// Initializes a new instance of the AnnotationElement class.
	/// </summary>
	/// <param name="obj">IndirectObject from which this object gets its initial value.</param>

	public AnnotationElement(IndirectObject obj) : this()
	{
		if (!this.Assign(obj))
			throw new ArgumentException("obj");
	}

	/// <summary>
	/// Initializes a new instance of the AnnotationElement class.
	/// </summary>
	/// <param name="relation">Element that is the parent, from which this element can derive a Host if necessary.</param>
	/// <param name="options">Denotes if the new element is, by default, direct or indirect.</param>

	public AnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
	{
		// Only the explicit options change the default. Create then uses the relation's host, so
		// relation must not be null.
		if (options == CreationOptions.Indirect)
			this.Indirect = true;
		if (options == CreationOptions.Direct)
			this.Indirect = false;
		this.Create(relation.Host);
	}

	/// <summary>
	/// Assign a value to this element.
	/// </summary>
	/// <param name="atom">Atom from which this object gets its value.</param>
	/// <param name="host">Container for any new indirect objects.</param>
	/// <returns>Returns true if the value could be assigned.</returns>

	public override bool Assign(Atom atom, IndirectObject host)
	{
		// The base assignment alone is not enough; the resulting atom must also be a dictionary.
		return base.Assign(atom, host) && this.Atom is DictAtom;
	}

	/// <summary>
	/// Create a clone of this object.
	/// </summary>
	/// <returns>Returns a clone of this object.</returns>
	/// <remarks>If the object is indirect, calling this will result in a clone of any underlying atom but without a parent IndirectObject.</remarks>

	public override object Clone()
	{
		// The clone keeps this element's direct or indirect setting.
		return Clone<AnnotationElement>(this, Indirect);
	}

	/// <summary>
	/// Retrieves the entries that are required to be present.
	/// </summary>
	/// <param name="entries">The list to populate with this element's required entries.</param>

	internal override void GetRequiredEntries(List<string> entries)
	{
		// Base entries are added first, and this class's names are appended after them, so
		// duplicates are not removed.
		base.GetRequiredEntries(entries);
		entries.AddRange(new string[] {
			"Subtype",
			"Rect",
			"P",
			"AS",
			"StructParent",
			"Page"
		});
	}

	/// <summary>
	/// Retrieve the necessary version for an entry.
	/// </summary>
	/// <param name="entry">Entry to queried.</param>
	/// <returns>An instance of PDFVersion indicating necessary version.</returns>

	public override PDFVersion GetEntryVersion(string entry)
	{
		// A non-zero version from the base class wins, so entries it knows are never looked up
		// again here. An entry known to neither returns zero.
		PDFVersion version = base.GetEntryVersion(entry);
		if (version != 0)
			return version;

		switch(entry)
		{
			// PDF10

			case "Type":
			case "Subtype":
			case "Rect":
			case "Contents":
			case "Border":
			case "Page":
			return PDFVersion.PDF10;

			// PDF11

			case "C":
			case "F":
			case "M":
			return PDFVersion.PDF11;

			// PDF12

			case "AP":
			// The AP version depends on the annotation's current state, not just on the entry
			// name.
			return GetAppearanceVersion(PDFVersion.PDF12);

			case "AS":
			return PDFVersion.PDF12;

			// PDF13

			case "P":
			case "StructParent":
			return PDFVersion.PDF13;

			// PDF14

			case "NM":
			return PDFVersion.PDF14;

			// PDF15

			case "OC":
			return PDFVersion.PDF15;

			// PDF20

			case "AF":
			case "ca":
			case "CA":
			case "BM":
			case "Lang":
			return PDFVersion.PDF20;
		}

		return version;
	}

    /// <summary>
    /// A null list returns the version unchanged. Otherwise each ending adds its bits in turn, so
    /// the result covers the most demanding ending in the list.
    /// </summary>
    protected internal static PDFVersion GetLineEndingVersion(IList<string> vs, PDFVersion version)
    {
        if (vs != null)
            foreach (var v in vs)
                version = GetLineEndingVersion(v, version);
        return version;
    }

    /// <summary>
    /// Flags are combined with a bitwise OR, so the result keeps every version bit passed in and
    /// adds the bit for this ending. Names not listed leave the version unchanged.
    /// </summary>
    protected internal static PDFVersion GetLineEndingVersion(string v, PDFVersion version)
    {
        switch (v)
        {
            case "Circle":
            case "Diamond":
            case "ClosedArrow":
                version |= PDFVersion.PDF15;
                break;
            case "ROpenArrow":
                version |= PDFVersion.PDF16;
                break;
        }
        return version;
    }

	/// <summary>
	/// This will make sure that the object is valid. If necessary, it will modify the object to make it valid.
	/// </summary>
	/// <param name="validation">A Validation object.</param>

	public override void Validate(Validation validation)
	{
		// The finally block runs on every exit, including the early return when Start refuses.
		// Finish is therefore always paired with this call, and ValidationContext is always
		// cleared.
		try
		{
			if (!validation.Start(this))
				return;

			base.Validate(validation);
			// The context is set after base validation, so the checks below and the child arrays
			// report through this validation.
			this.ValidationContext = validation;

			validation.Start("Type");
			{
				string type = this.EntryType;
				if (type != "Annot" && type != null)
					validation.ReportIncorrectEntryValue(type);
			}

			validation.Start("Subtype");
			if (this.EntrySubtype == null)
			 	validation.ReportMissingRequiredEntry();

			validation.Start("Rect");
			{
				var entry = this.EntryRect;
				if (entry == null)
					validation.ReportMissingRequiredEntry();

				if (entry != null)
					entry.Validate(validation);
			}

			validation.Start("Contents");
			{
				var entry = this.EntryContents;
			}

			validation.Start("P");
			{
				var entry = this.EntryP;
				if (entry != null)
				{
					// P must be an indirect reference. A direct dictionary is reported, and its
					// contents are still validated.
					if (entry.Ref == null && this.ValidationContext != null)
						this.ValidationContext.ReportNotIndirectObject();
					entry.Validate(validation);
				}
			}

			validation.Start("NM");
			{
				var entry = this.EntryNM;
			}

			validation.Start("M");
			{
				var entry = this.EntryM;
			}

			validation.Start("F");
			{
				var entry = this.EntryF;
			}

			validation.Start("AP");
			{
				var entry = this.EntryAP;
				if (entry != null)
				{
					entry.Validate(validation);
				}
			}

			validation.Start("AS");
			{
				var entry = this.EntryAS;
			}

			validation.Start("Border");
			{
				var entry = this.EntryBorder;
				if (entry != null)
				{
					int vcount = entry.Count;
					// The array's context is set only while its items are checked and is cleared
					// in finally, so a throwing item cannot leave a stale context behind.
					try
					{
                        mEntryBorder.ValidationContext = this.ValidationContext;
						for(int p0 = 0; p0 < vcount; ++p0)
						{
							Element item = entry[p0];
							if (item != null)
							{
								item.Validate(validation);
							}
						}
					}
					finally
					{
                        mEntryBorder.ValidationContext = null;
					}
				}
			}

			validation.Start("C");
			{
				var entry = this.EntryC;
				if (entry != null)
				{
					int count = entry.Count;
					try
					{
                        mEntryC.ValidationContext = this.ValidationContext;
						for(int p1 = 0; p1 < count; ++p1)
						{
							double item = entry[p1];
							// Each component outside 0.0 to 1.0 is reported on its own, so one
							// value that is both negative and over range cannot occur, but several
							// bad values give several reports. The number of components is not
							// checked here.
							if (item < 0.0)
								validation.ReportIncorrectEntryValue(item.ToString());
							if (item > 1.0)
								validation.ReportIncorrectEntryValue(item.ToString());
						}
					}
					finally
					{
                        mEntryC.ValidationContext = null;
					}
				}
			}

			validation.Start("StructParent");
			{
				var entry = this.EntryStructParent;
			}

			validation.Start("OC");
			{
				var entry = this.EntryOC;
				if (entry != null)
				{
					entry.Validate(validation);
				}
			}

			validation.Start("Page");
			{
				var entry = this.EntryPage;
			}

			validation.Start("AF");
			{
				var entry = this.EntryAF;
				if (entry != null)
				{
					int count = entry.Count;
					try
					{
                        mEntryAF.ValidationContext = this.ValidationContext;
						for(int p2 = 0; p2 < count; ++p2)
						{
							FileSpecificationElement item = entry[p2];
							if (item != null)
							{
								item.Validate(validation);
							}
						}
					}
					finally
					{
                        mEntryAF.ValidationContext = null;
					}
				}
			}

			validation.Start("ca");
			{
				var entry = this.Entry_ca;
			}

			validation.Start("CA");
			{
				var entry = this.EntryCA;
			}

			validation.Start("BM");
			{
				var entry = this.EntryBM;
				if (entry != null)
				{
					switch(entry.Length)
					{
						case 3:
						if (entry == "Hue")
						break;
						validation.ReportIncorrectEntryValue(entry);
						break;

						case 5:
						if (entry == "Color")
						break;
						validation.ReportIncorrectEntryValue(entry);
						break;

						case 6:
						switch(entry[0])
						{
							case 'D':
							if (entry == "Darken")
							break;
							validation.ReportIncorrectEntryValue(entry);
							break;

							case 'N':
							if (entry == "Normal")
							break;
							validation.ReportIncorrectEntryValue(entry);
							break;

							case 'S':
							if (entry == "Screen")
							break;
							validation.ReportIncorrectEntryValue(entry);
							break;

							default:
							validation.ReportIncorrectEntryValue(entry);
							break;
						}
						break;

						case 7:
						switch(entry[0])
						{
							case 'L':
							if (entry == "Lighten")
							break;
							validation.ReportIncorrectEntryValue(entry);
							break;

							case 'O':
							if (entry == "Overlay")
							break;
							validation.ReportIncorrectEntryValue(entry);
							break;

							default:
							validation.ReportIncorrectEntryValue(entry);
							break;
						}
						break;

						case 8:
						if (entry == "Multiply")
						break;
						validation.ReportIncorrectEntryValue(entry);
						break;

						case 9:
						switch(entry[0])
						{
							case 'C':
							if (entry == "ColorBurn")
							break;
							validation.ReportIncorrectEntryValue(entry);
							break;

							case 'E':
							if (entry == "Exclusion")
							break;
							validation.ReportIncorrectEntryValue(entry);
							break;

							case 'H':
							if (entry == "HardLight")
							break;
							validation.ReportIncorrectEntryValue(entry);
							break;

							case 'S':
							if (entry == "SoftLight")
							break;
							validation.ReportIncorrectEntryValue(entry);
							break;

							default:
							validation.ReportIncorrectEntryValue(entry);
							break;
						}
						break;

						case 10:
						// At length ten the names are told apart by the fourth character rather
						// than the first.
						switch(entry[3])
						{
							case 'f':
							if (entry == "Difference")
							break;
							validation.ReportIncorrectEntryValue(entry);
							break;

							case 'i':
							if (entry == "Luminosity")
							break;
							validation.ReportIncorrectEntryValue(entry);
							break;

							case 'o':
							if (entry == "ColorDodge")
							break;
							validation.ReportIncorrectEntryValue(entry);
							break;

							case 'p':
							if (entry == "SoftLight")
							break;
							validation.ReportIncorrectEntryValue(entry);
							break;

							case 'u':
							if (entry == "Saturation")
							break;
							validation.ReportIncorrectEntryValue(entry);
							break;

							default:
							validation.ReportIncorrectEntryValue(entry);
							break;
						}
						break;

						default:
						validation.ReportIncorrectEntryValue(entry);
						break;
					}
				}
			}

			validation.Start("Lang");
			{
				var entry = this.EntryLang;
			}
			return;
		}
		catch (Exception exception)
		{
			// Any exception is turned into a validation report rather than thrown to the caller.
			validation.ReportException(this, exception);
			return;
		}
		finally
		{
			this.ValidationContext = null;
			validation.Finish(this);
		}
	}

	/// <summary>
	/// Returns the version passed in, with PDF20Deprecated added only when there is no AP entry,
	/// the subtype is not Popup, Link or Projection, and Rect has a non-zero width and height. For
	/// example, Rect [10 20 10 50] has zero width, so the result stays PDF12.
	/// </summary>
	private PDFVersion GetAppearanceVersion(PDFVersion a)
	{
		if (EntryAP != null)
			return a;
		var subtype = this.EntrySubtype;
		if (subtype == "Popup" || subtype == "Link" || subtype == "Projection")
			return a;
		var rect = this.EntryRect;
		// Corners are compared by their encoded number text, so two values that encode the same
		// way count as equal. A missing Rect also counts as having no area.
		if (rect == null || 
			NumAtom.Encode(rect.Elements[0]) == NumAtom.Encode(rect.Elements[2]) || 
			NumAtom.Encode(rect.Elements[1]) == NumAtom.Encode(rect.Elements[3])
			)
			return a;
		return a | PDFVersion.PDF20Deprecated;
	}
							
	/// <summary>
	/// The type of PDF object that this dictionary describes; if present, it shall be Annot.
	/// </summary>

	public string EntryType
	{
		// Type is optional, so a missing entry reads as null and Validate does not report it; only
		// a present value other than Annot is reported.
		get { return this.GetName("Type"); }
		set { this.SetName("Type", value); }
	}

	/// <summary>
	/// Annotation dictionaries' Subtype entry identifies the subtype of the annotation.
	/// </summary>

	public string EntrySubtype
	{
		get { return this.GetName("Subtype"); }
		set { this.SetName("Subtype", value); }
	}

	/// <summary>
	/// A rectangle (see 7.9.5, "Rectangles"), expressed in default user space units, that shall specify the location of the annotation on the page.
	/// </summary>

	public RectangleElement EntryRect
	{
		// The element is cached after the first read. Set, and ClearCache, replace the cache so it
		// stays in step with the dictionary.
		get { return mEntryRect = mEntryRect ?? base.GetElement<RectangleElement>("Rect", false, null); }
		set	{ mEntryRect = base.SetElement<RectangleElement>("Rect", false, null, value); }
	}

	/// <summary>
	/// A text string that shall be displayed for the annotation or, if this type of annotation does not display text, an alternate description of the annotation's contents in human-readable form.
	/// </summary>

	public string EntryContents
	{
		get { return this.GetString("Contents"); }
		set { this.SetString("Contents", value); }
	}

	/// <summary>
	/// An indirect reference to the page object with which this annotation is associated.
	/// </summary>

	public PageObjectElement EntryP
	{
		// The true flag asks for P as an indirect reference, which matches the check in Validate.
		get { return mEntryP = mEntryP ?? base.GetElement<PageObjectElement>("P", true, null); }
		set	{ mEntryP = base.SetElement<PageObjectElement>("P", true, null, value); }
	}

	/// <summary>
	/// An annotation name that shall be a text string uniquely identifying it among all the annotations on its page.
	/// </summary>

	public string EntryNM
	{
		get { return this.GetString("NM"); }
		set { this.SetString("NM", value); }
	}

	/// <summary>
	/// The date and time when the annotation was most recently modified.
	/// </summary>

	public string EntryM
	{
		get { return this.GetString("M"); }
		set { this.SetString("M", value); }
	}

	/// <summary>
	/// A set of flags specifying various characteristics of the annotation.
	/// </summary>

	public int? EntryF
	{
		get { return this.GetNum("F"); }
		set { this.SetNum("F", value); }
	}

	/// <summary>
	/// An appearance dictionary specifying how the annotation shall be presented visually on the page.
	/// </summary>

	public AppearanceElement EntryAP
	{
		get { return mEntryAP = mEntryAP ?? base.GetElement<AppearanceElement>("AP", false, null); }
		set	{ mEntryAP = base.SetElement<AppearanceElement>("AP", false, null, value); }
	}

	/// <summary>
	/// The name of the appearance state within the N dictionary maintained in AP.
	/// </summary>

	public string EntryAS
	{
		get { return this.GetName("AS"); }
		set { this.SetName("AS", value); }
	}

	/// <summary>
	/// An array specifying the characteristics of the annotation's border.
	/// </summary>

	public ArrayElement<Element> EntryBorder
	{
		get { return mEntryBorder = mEntryBorder ?? base.GetArrayElement<Element>("Border", false, false, false, ElementFactories.AutodetectFactory); }
		set	{ mEntryBorder = base.SetArrayElement<Element>("Border", false, false, false, ElementFactories.AutodetectFactory, value); }
	}

	/// <summary>
	/// An array of numbers in the range 0.0 to 1.0 representing a color used by the annotation. The array can have 0, 1, 3, or 4 elements.
	/// </summary>

	public IList<double> EntryC
	{
		get { return mEntryC = mEntryC ?? base.GetAtomicArrayElement<double>("C", false, AtomicTypes.Numbers); }
		// The current cached array is passed in so the setter can reuse or replace it.
		set	{ mEntryC = base.SetAtomicArrayElement<double>("C", AtomicTypes.Numbers, mEntryC, value); }
	}

	/// <summary>
	/// The integer key of the annotation's entry in the structural parent tree.
	/// </summary>

	public int? EntryStructParent
	{
		get { return this.GetNum("StructParent"); }
		set { this.SetNum("StructParent", value); }
	}

	/// <summary>
	/// An optional content group or optional content membership dictionary, in the format described in 8.11.2.2, "Optional Content Groups" and 8.11.2.3, "Optional Content Membership Dictionaries", that shall specify the visibility of the annotation on the screen.
	/// </summary>

	public Element EntryOC
	{
		get
		{
			// The cache is filled only when OC resolves to an object. A missing entry is looked up
			// again on every read.
			if (mEntryOC == null)
			{
				Atom atom = this.DictAtom["OC"];
				Atom resolved = this.Host.Resolve(atom);
				if (resolved != null)
				{
					// A dictionary whose Type is the name OCG is read as a group. Anything else,
					// including a dictionary with no Type, is read as a membership dictionary.
					if (resolved is DictAtom && ((DictAtom)resolved)["Type"] is NameAtom && ((NameAtom)((DictAtom)resolved)["Type"]).Text == "OCG")
						mEntryOC = base.GetElement<OptionalContentGroupElement>("OC", false, null);
					else
						mEntryOC = base.GetElement<OptionalContentMembershipElement>("OC", false, null);
				}
			}
			return mEntryOC;
		}
		set
		{
			// Known element types are stored with their own type. Any other non-null element goes
			// through the autodetect factory, and null removes the entry.
			if (value is OptionalContentGroupElement)
				mEntryOC = base.SetElement<OptionalContentGroupElement>("OC", false, null, value as OptionalContentGroupElement);
			else if (value is OptionalContentMembershipElement)
				mEntryOC = base.SetElement<OptionalContentMembershipElement>("OC", false, null, value as OptionalContentMembershipElement);
			else if (value != null)
				mEntryOC = base.SetElement<Element>("OC", false, ElementFactories.AutodetectFactory, value);
			else
				mEntryOC = base.SetElement<Element>("OC", false, null, null);
		}
	}

	/// <summary>
	/// The Page entry of the annotation dictionary.
	/// </summary>

	public int? EntryPage
	{
		get { return this.GetNum("Page"); }
		set { this.SetNum("Page", value); }
	}

	/// <summary>
	/// An array of file specification containing associated files for the annotation.
	/// </summary>

	public ArrayElement<FileSpecificationElement> EntryAF
	{
		get { return mEntryAF = mEntryAF ?? base.GetArrayElement<FileSpecificationElement>("AF", false, false, false, ElementFactories.FileSpecificationFactory); }
		set	{ mEntryAF = base.SetArrayElement<FileSpecificationElement>("AF", false, false, false, ElementFactories.FileSpecificationFactory, value); }
	}

	/// <summary>
	/// The constant opacity value that shall be used in painting operations other than stroking, as defined by section 7.2.8, "Shape, Constant, and Alpha".
	/// </summary>

	public double? Entry_ca
	{
		get { return this.GetReal("ca"); }
		set { this.SetReal("ca", value); }
	}

	/// <summary>
	/// The constant opacity value that shall be used in stroking operations, as defined by section 7.2.8, "Shape, Constant, and Alpha".
	/// </summary>

	public double? EntryCA
	{
		get { return this.GetReal("CA"); }
		set { this.SetReal("CA", value); }
	}

	/// <summary>
	/// The optional name of a blend mode shall specify the blend mode that shall be used when painting the annotation.
	/// </summary>

	public string EntryBM
	{
		get { return this.GetName("BM"); }
		set { this.SetName("BM", value); }
	}

	/// <summary>
	/// A language identifier shall specify the natural language for all text in the annotation, including but not limited to the Contents, and except when overridden by language identifiers defined within the content itself. For example, the Contents attribute can be overridden, on a case-by-case basis, by a natural language specification present in the Alt attribute to be used for accessibility. If "Alternate Text" is not present and the Contents of the annotation are used, then the Lang attribute of the annotation, if present, is also used to specify the language of this content.
	/// </summary>

	public string EntryLang
	{
		get { return this.GetString("Lang"); }
		set { this.SetString("Lang", value); }
	}
			
	/// <summary>
	/// Clear any element caches that might be held within this element.
	/// </summary>

    public override void ClearCache()
    {
        // Every cached field must be reset here. A field that is missed would keep returning an
        // element for a dictionary that has since changed.
        base.ClearCache();
		mEntryRect = null;
		mEntryP = null;
		mEntryAP = null;
		mEntryBorder = null;
		mEntryC = null;
		mEntryOC = null;
		mEntryAF = null;
    }

	/// <summary>
	/// Cached element for the Rect entry.
	/// </summary>
	
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] 
	protected RectangleElement mEntryRect;

	/// <summary>
	/// Cached element for the P entry.
	/// </summary>
	
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] 
	protected PageObjectElement mEntryP;

	/// <summary>
	/// Cached element for the AP entry.
	/// </summary>
	
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] 
	protected AppearanceElement mEntryAP;

	/// <summary>
	/// Cached element for the Border entry.
	/// </summary>
	
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] 
	protected ArrayElement<Element> mEntryBorder;

	/// <summary>
	/// Cached element for the C entry.
	/// </summary>
	
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] 
	protected AtomicArrayElement<double> mEntryC;

	/// <summary>
	/// Cached element for the OC entry.
	/// </summary>
	
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] 
	protected Element mEntryOC;

	/// <summary>
	/// Cached element for the AF entry.
	/// </summary>
	
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] 
	protected ArrayElement<FileSpecificationElement> mEntryAF;

}

}
