using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Internal;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// Represents a form XObject.
    /// </summary>
    public class FormXObjectElement : XObjectElement
    {
        #region Construction

        #region Public

        /// <overloads>
        /// Construct from an element atom.
        /// </overloads>
        /// <summary>
        /// Constructs from an element atom.
        /// </summary>
        /// <remarks>
        /// Typically used when implementing element constructors.
        /// </remarks>
        /// <param name="atom">The element atom to construct from.</param>
        /// <param name="host">The host object.</param>
        public FormXObjectElement(Atom atom, IndirectObject host)
            : this()
        {
            // Assign reports failure by returning false rather than throwing, so an atom that
            // cannot back this element is turned into an ArgumentException here.
            if (!Assign(atom, host)) throw new ArgumentException(ABCpdf12.Internal.StringTable.Get(1512992882));
        }

        /// <summary>
        /// Constructs from an indirect object.
        /// </summary>
        /// <remarks>
        /// Typically used when implementing element constructors.
        /// </remarks>
        /// <param name="obj">The indirect object to construct from.</param>
        public FormXObjectElement(IndirectObject obj)
            : this()
        {
            // Same rule as the atom overload: a false return from Assign means the indirect object
            // cannot back a form XObject, and construction fails.
            if (!Assign(obj)) throw new ArgumentException(ABCpdf12.Internal.StringTable.Get(1512992830));
        }

        /// <summary>
        /// Constructs from a relation element.
        /// </summary>
        /// <param name="relation">An element of the same document.</param>
        /// <param name="options">Creation options.</param>
        public FormXObjectElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Only the explicit Indirect and Direct options change the mode; Default keeps the
            // indirect setting made by the parameterless constructor.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            // Create must run after Indirect is settled, since the element is made in the
            // relation's host in the chosen mode.
            Create(relation.Host);
        }

        /// <summary>
        /// Implements ICloneable interface.
        /// </summary>
        /// <returns>A copy of the element.</returns>
        public override object Clone()
        {
            // The clone keeps this element's Indirect flag, so a direct element is copied as a
            // direct one.
            return Element.Clone<FormXObjectElement>(this, Indirect);
        }

        /// <summary>
        /// Constructs an empty element
        /// </summary>
        /// <remarks>
        /// Sets the default mode to indirect for consistency with
        /// other indirect objects.
        /// </remarks>
        public FormXObjectElement()
        {
            // Every other constructor chains here, so indirect is the starting mode unless an
            // option overrides it.
            Indirect = true;
        }

        #endregion

        #endregion

        #region Methods

        #region Public

        /// <summary>
        /// Adds the required entries for the most basic valid element form.
        /// </summary>
        /// <param name="entries">The entries list to add to.</param>
        internal override void GetRequiredEntries(List<string> entries)
        {
            // Base entries come first and this type's entries are appended, so the list is ordered
            // from general to specific. Duplicates are not filtered out.
            base.GetRequiredEntries(entries);
            // These are the entries a minimal form XObject is built with, including some the
            // checks below treat as optional.
            entries.AddRange(new string[] { ABCpdf12.Internal.StringTable.Get(1512964490), ABCpdf12.Internal.StringTable.Get(1512977165), ABCpdf12.Internal.StringTable.Get(1512976504), ABCpdf12.Internal.StringTable.Get(1513008093), ABCpdf12.Internal.StringTable.Get(1512994313), ABCpdf12.Internal.StringTable.Get(1513008032), ABCpdf12.Internal.StringTable.Get(1512998614) });
        }

        /// <summary>
        /// Gets the PDF language required for the specified element key.
        /// </summary>
        /// <param name="entry">The PDF key.</param>
        /// <returns>The PDF version.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // A base class answer other than NoLimit wins, so an entry known to a base type cannot
            // be given another version here.
            PDFVersion version = base.GetEntryVersion(entry);
            // NoLimit is the "not known" signal, so only keys the base leaves open fall through to
            // the table below.
            if (version != PDFVersion.NoLimit) return version;
            if (entry == ABCpdf12.Internal.StringTable.Get(1512964490)) return PDFVersion.PDF10;
            if (entry == ABCpdf12.Internal.StringTable.Get(1513008006)) return PDFVersion.PDF10;
            if (entry == ABCpdf12.Internal.StringTable.Get(1512977165)) return PDFVersion.PDF10;
            if (entry == ABCpdf12.Internal.StringTable.Get(1512977176)) return PDFVersion.PDF10;
            if (entry == ABCpdf12.Internal.StringTable.Get(1512976504)) return PDFVersion.PDF12;
            if (entry == ABCpdf12.Internal.StringTable.Get(1513012268)) return PDFVersion.PDF14;
            if (entry == ABCpdf12.Internal.StringTable.Get(1513007969)) return PDFVersion.PDF14;
            if (entry == ABCpdf12.Internal.StringTable.Get(1512990833)) return PDFVersion.PDF14;
            if (entry == ABCpdf12.Internal.StringTable.Get(1512991230)) return PDFVersion.PDF13;
            if (entry == ABCpdf12.Internal.StringTable.Get(1513008093)) return PDFVersion.PDF13;
            if (entry == ABCpdf12.Internal.StringTable.Get(1512994313)) return PDFVersion.PDF13;
            if (entry == ABCpdf12.Internal.StringTable.Get(1513008032)) return PDFVersion.PDF13;
            // Flags are combined: the entry needs the stated version and is also marked deprecated
            // in PDF 2.0.
            if (entry == ABCpdf12.Internal.StringTable.Get(1513007999)) return PDFVersion.PDF12 | PDFVersion.PDF20Deprecated;
            if (entry == ABCpdf12.Internal.StringTable.Get(1512994458)) return PDFVersion.PDF15;
            // This entry carries three flags at once: its minimum version, obsolescent in 1.7, and
            // deprecated in 2.0.
            if (entry == ABCpdf12.Internal.StringTable.Get(1512998614)) return PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
            if (entry == ABCpdf12.Internal.StringTable.Get(1513008052)) return PDFVersion.PDF17Extension3;
            if (entry == ABCpdf12.Internal.StringTable.Get(1513012436)) return PDFVersion.PDF17Extension3;
            if (entry == ABCpdf12.Internal.StringTable.Get(1513008017)) return PDFVersion.PDF14;
            if (entry == ABCpdf12.Internal.StringTable.Get(1513012070)) return PDFVersion.PDF14;
            // Keys not listed are treated as having no version limit, so a new entry added without
            // a line here raises no version requirement.
            return PDFVersion.NoLimit;
        }

        /// <summary>
        /// Validates the element to the specified standard.
        /// </summary>
        /// <param name="validation">The validation state.</param>
        public override void Validate(Validation validation)
        {
            // Every step is inside the try, so an exception from any entry is reported against
            // this element and does not abort validation of the parent.
            try
            {
                // Start returning false means this element should not be validated now, and the
                // finally block still calls Finish to keep Start and Finish paired.
                if (!validation.Start(this)) return;

                // Base entries are checked before ValidationContext is set, so base checks do not
                // see this element's context.
                base.Validate(validation);
                // The context stays set only for the rest of this call and is cleared in the
                // finally block, so entry reports made while it is set belong to this element.
                ValidationContext = validation;

#pragma warning disable CS0219, CS0168 // Suppress unused warnings
                int iCount, i;
                IList<double> value;
                string svalue;
                int? ivalue;
                bool bvalue;
                RectangleElement renc;
                Element enc;
                MetadataStreamElement met;
                ResourceElement res;
                GroupAttributesElement attr;
                ReferenceElement ffr;
                DictElement<PagePieceDataElement> dic;
                OpiVersionElement opi;
                MeasureElement measrue;
                PointDataElement ptd;
                DictElement<ColorSpaceElement> seps;
#pragma warning restore CS0219, CS0168
                // Each Start names the entry that the reports which follow are filed under, so a
                // check must come after the Start for its own key.
                validation.Start(ABCpdf12.Internal.StringTable.Get(1512964490));
                svalue = EntrySubtype;
                // A missing value and a wrong value are reported differently; the value is
                // compared with the one name allowed for a form XObject.
                if (svalue == null) validation.ReportMissingRequiredEntry();
                else if (svalue != ABCpdf12.Internal.StringTable.Get(1512987384)) validation.ReportIncorrectEntryValue(svalue);
                validation.Start(ABCpdf12.Internal.StringTable.Get(1513008006));
                ivalue = EntryFormType;
                // FormType is optional, so absence is fine; when present it must be exactly 1.
                if (ivalue != null)
                {
                    if (ivalue != 1) validation.ReportIncorrectEntryValue(ivalue.ToString());
                }
                validation.Start(ABCpdf12.Internal.StringTable.Get(1512977165));
                renc = EntryBBox;
                if (renc == null) validation.ReportMissingRequiredEntry();
                // BBox is required but is still validated only when present, so a missing box
                // gives one missing-entry report and no null dereference.
                if (renc != null) renc.Validate(validation);
                validation.Start(ABCpdf12.Internal.StringTable.Get(1512977176));
                value = EntryMatrix;
                if (value != null)
                {
                    iCount = value.Count;
                    // A matrix must hold exactly six numbers; for example, a four-number array is
                    // reported as "expected 6, found 4", and the loop still reads all four.
                    if (iCount != 6) validation.ReportIncorrectNumberOfEntries(6, iCount);
                    try
                    {
                        // The array element carries this element's context during the reads, so a
                        // value that cannot be read as a number is reported under the Matrix
                        // entry.
                        mEntryMatrix.ValidationContext = ValidationContext;
                        for (i = 0; i < iCount; i++)
                        {
                            // Reading each item is the check itself; the value is not used.
                            double item = value[i];
                        }
                    }
                    finally { mEntryMatrix.ValidationContext = null; }
                }
                validation.Start(ABCpdf12.Internal.StringTable.Get(1512976504));
                res = EntryResources;
                if (res != null) res.Validate(validation);
                validation.Start(ABCpdf12.Internal.StringTable.Get(1513012268));
                attr = EntryGroup;
                if (attr != null) attr.Validate(validation);
                validation.Start(ABCpdf12.Internal.StringTable.Get(1513007969));
                ffr = EntryRef;
                if (ffr != null) ffr.Validate(validation);
                validation.Start(ABCpdf12.Internal.StringTable.Get(1512990833));
                met = EntryMetadata;
                if (met != null)
                {
                    // Metadata must be an indirect object, so a stream with no reference is
                    // reported but still validated.
                    if (met.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                    met.Validate(validation);
                }
                validation.Start(ABCpdf12.Internal.StringTable.Get(1512991230));
                dic = EntryPieceInfo;
                // Null dictionary values are skipped and every other value is validated in turn.
                if (dic != null) foreach (KeyValuePair<string, PagePieceDataElement> element in dic) { if (element.Value != null) element.Value.Validate(validation); }
                validation.Start(ABCpdf12.Internal.StringTable.Get(1513008093));
                // LastModified, StructParent and StructParents are only read here; no format or
                // range check is applied to them.
                svalue = EntryLastModified;
                validation.Start(ABCpdf12.Internal.StringTable.Get(1512994313));
                ivalue = EntryStructParent;
                validation.Start(ABCpdf12.Internal.StringTable.Get(1513008032));
                ivalue = EntryStructParents;
                validation.Start(ABCpdf12.Internal.StringTable.Get(1513007999));
                opi = EntryOPI;
                if (opi != null) opi.Validate(validation);
                validation.Start(ABCpdf12.Internal.StringTable.Get(1512994458));
                // OC may resolve to either of two element types, and each validates itself through
                // the shared Validate call.
                enc = EntryOC;
                if (enc != null) { if (enc != null) enc.Validate(validation); }
                validation.Start(ABCpdf12.Internal.StringTable.Get(1512998614));
                svalue = EntryName;
                validation.Start(ABCpdf12.Internal.StringTable.Get(1513008052));
                measrue = EntryMeasure;
                if (measrue != null) measrue.Validate(validation);
                validation.Start(ABCpdf12.Internal.StringTable.Get(1513012436));
                ptd = EntryPtData;
                if (ptd != null) ptd.Validate(validation);
                validation.Start(ABCpdf12.Internal.StringTable.Get(1513008017));
                svalue = EntryMarkStyle;
                validation.Start(ABCpdf12.Internal.StringTable.Get(1513012070));
                seps = EntryColorants;
                if (seps != null) foreach (KeyValuePair<string, ColorSpaceElement> element in seps) { if (element.Value != null) element.Value.Validate(validation); }
            }
            catch (Exception e)
            {
                // The exception is recorded against this element instead of being thrown, so
                // validation of other elements can go on.
                validation.ReportException(this, e);
            }
            finally
            {
                // The context is cleared first so that nothing reported from Finish is filed under
                // this element's entries.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        #endregion

        #region Private & Protected

        /// <summary>
        /// Holds factories that can be assigned once and reused.
        /// </summary>
        private static class CachedFactories
        {
            public static Element.Factory First;
            public static Element.Factory Second;
            public static Element.Factory Third;
        }

        #endregion

        #endregion

        #region Properties

        #region Public

        /// <summary>
        /// Gets or sets the Subtype entry.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Always <see cref="XObjectElement.Form"/>, for a form XObject.
        /// </para>
        /// <para>
        /// Required.
        /// </para>
        /// </remarks>
        /// <seealso cref="ValidationTypes.Xtended"/>
        public string EntrySubtype
        {
            get { return GetName(ABCpdf12.Internal.StringTable.Get(1512964490)); }
            set { SetName(ABCpdf12.Internal.StringTable.Get(1512964490), value); }
        }

        /// <summary>
        /// Gets or sets the FormType entry.
        /// </summary>
        /// <remarks>
        /// <para>
        /// A code identifying the type of form XObject;
        /// if present, must be <c>1</c>.
        /// </para>
        /// </remarks>
        /// <seealso cref="ValidationTypes.Xtended"/>
        public int? EntryFormType
        {
            get { return GetNum(ABCpdf12.Internal.StringTable.Get(1513008006)); }
            set { SetNum(ABCpdf12.Internal.StringTable.Get(1513008006), value); }
        }

        /// <summary>
        /// Gets or sets the BBox entry.
        /// </summary>
        /// <remarks>
        /// <para>
        /// An array of four numbers in form space, giving the coordinates of the left,
        /// bottom, right, and top edges, respectively, of the form XObject’s bounding box.
        /// These boundaries are used to clip the form XObject and to determine its size for
        /// caching.
        /// </para>
        /// <para>
        /// Required.
        /// </para>
        /// </remarks>
        /// <seealso cref="ValidationTypes.Xtended"/>
        public RectangleElement EntryBBox
        {
            // The element is built on first read and kept until ClearCache; a missing entry leaves
            // the cache null, so it is looked up again on the next read.
            get { if (mEntryBBox == null) mEntryBBox = GetElement<RectangleElement>(ABCpdf12.Internal.StringTable.Get(1512977165), false, null); return mEntryBBox; }
            // The setter stores the element SetElement returns, which keeps the cache in step with
            // what is in the dictionary.
            set { mEntryBBox = SetElement<RectangleElement>(ABCpdf12.Internal.StringTable.Get(1512977165), false, null, value); }
        }

        /// <summary>
        /// Gets or sets the Matrix entry.
        /// </summary>
        /// <remarks>
        /// <para>
        /// An array of six numbers specifying the form matrix, mapping from form space into units
        /// of user space.
        /// </para>
        /// <para>
        /// Optional. Defaults to the identity matrix.
        /// </para>
        /// </remarks>
        /// <seealso cref="ValidationTypes.Xtended"/>
        public IList<double> EntryMatrix
        {
            // The array is parsed as numbers on first read; an absent entry gives null, which the
            // callers treat as the identity default.
            get { if (mEntryMatrix == null) mEntryMatrix = GetAtomicArrayElement<double>(ABCpdf12.Internal.StringTable.Get(1512977176), false, AtomicTypes.Numbers); return mEntryMatrix; }
            // The old cached array is passed in so the setter can take it into account when the
            // entry is replaced.
            set { mEntryMatrix = SetAtomicArrayElement<double>(ABCpdf12.Internal.StringTable.Get(1512977176), AtomicTypes.Numbers, mEntryMatrix, value); }
        }

        /// <summary>
        /// Gets or sets the Resources entry.
        /// </summary>
        /// <remarks>
        /// <para>
        /// A dictionary specifying any resources (such as fonts and images) required by the form XObject. Although
        /// this entry is optional, it is highly desirable for form XObjects to specify the resources they use.
        /// If conforming form XObjects (including any in document content streams or annotation appearance streams)
        /// were prohibited from referencing resources in the parent document’s resource dictionary, the PDF document
        /// could contain large amounts of redundant resource data.
        /// </para>
        /// <para>
        /// Required. Optional before <see cref="PDFVersion.PDF12"/>.
        /// </para>
        /// </remarks>
        /// <seealso cref="ValidationTypes.Xtended"/>
        public ResourceElement EntryResources
        {
            get { if (mEntryResources == null) mEntryResources = GetElement<ResourceElement>(ABCpdf12.Internal.StringTable.Get(1512976504), false, null); return mEntryResources; }
            set { mEntryResources = SetElement<ResourceElement>(ABCpdf12.Internal.StringTable.Get(1512976504), false, null, value); }
        }

        /// <summary>
        /// Gets or sets the Group entry.
        /// </summary>
        /// <remarks>
        /// <para>
        /// A group attributes dictionary indicating that the contents of the form XObject
        /// shall be treated as a group and specifying the attributes of that group.
        /// </para>
        /// <para>
        /// Optional.
        /// </para>
        /// </remarks>
        /// <seealso cref="ValidationTypes.Xtended"/>
        public GroupAttributesElement EntryGroup
        {
            get { if (mEntryGroup == null) mEntryGroup = GetElement<GroupAttributesElement>(ABCpdf12.Internal.StringTable.Get(1513012268), false, null); return mEntryGroup; }
            set { mEntryGroup = SetElement<GroupAttributesElement>(ABCpdf12.Internal.StringTable.Get(1513012268), false, null, value); }
        }

        /// <summary>
        /// Gets or sets the Ref entry.
        /// </summary>
        /// <remarks>
        /// <para>
        /// A reference dictionary identifying a page whose visual content shall be used as the contents of this
        /// form XObject.
        /// </para>
        /// <para>
        /// Optional.
        /// </para>
        /// </remarks>
        /// <seealso cref="ValidationTypes.Xtended"/>
        public ReferenceElement EntryRef
        {
            get { if (mEntryRef == null) mEntryRef = GetElement<ReferenceElement>(ABCpdf12.Internal.StringTable.Get(1513007969), false, null); return mEntryRef; }
            set { mEntryRef = SetElement<ReferenceElement>(ABCpdf12.Internal.StringTable.Get(1513007969), false, null, value); }
        }

        /// <summary>
        /// Gets or sets the PieceInfo entry.
        /// </summary>
        /// <remarks>
        /// <para>
        /// A page-piece dictionary associated with the form XObject. Page-piece dictionaries are described in
        /// Page-Piece Dictionaries.
        /// </para>
        /// <para>
        /// Optional.
        /// </para>
        /// </remarks>
        /// <seealso cref="ValidationTypes.Xtended"/>
        public DictElement<PagePieceDataElement> EntryPieceInfo
        {
            get { if (mEntryPieceInfo == null) mEntryPieceInfo = GetDictElement<PagePieceDataElement>(ABCpdf12.Internal.StringTable.Get(1512991230), false, null); return mEntryPieceInfo; }
            set { mEntryPieceInfo = SetDictElement<PagePieceDataElement>(ABCpdf12.Internal.StringTable.Get(1512991230), false, null, value); }
        }

        /// <summary>
        /// Gets or sets the LastModified entry.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Required if the form XObject belongs to a page-piece dictionary (PieceInfo); the date and
        /// time (see Dates) the form XObject’s contents were most recently modified.
        /// </para>
        /// <para>
        /// Optional. Optional before <see cref="PDFVersion.PDF13"/>.
        /// </para>
        /// </remarks>
        /// <seealso cref="ValidationTypes.Xtended"/>
        public string EntryLastModified
        {
            get { return GetString(ABCpdf12.Internal.StringTable.Get(1513008093)); }
            set { SetString(ABCpdf12.Internal.StringTable.Get(1513008093), value); }
        }

        /// <summary>
        /// Gets or sets the StructParent entry.
        /// </summary>
        /// <remarks>
        /// <para>
        /// A key for referencing this form XObject in the structural parent tree.
        /// If the integer value of this entry is <c>k</c>, this form XObject shall correspond to the <c>k</c>th
        /// element in the array associated with the <see cref="DocumentCatalogElement.EntryParentTree"/> entry
        /// in the document’s structure tree root.
        /// </para>
        /// <para>
        /// Optional. Optional before <see cref="PDFVersion.PDF13"/>.
        /// </para>
        /// </remarks>
        /// <seealso cref="ValidationTypes.Xtended"/>
        public int? EntryStructParent
        {
            get { return GetNum(ABCpdf12.Internal.StringTable.Get(1512994313)); }
            set { SetNum(ABCpdf12.Internal.StringTable.Get(1512994313), value); }
        }

        /// <summary>
        /// Gets or sets the StructParents entry.
        /// </summary>
        /// <remarks>
        /// <para>
        /// For a form XObject that is a structural content item,
        /// an integer key that is used by the parent tree mechanism.
        /// </para>
        /// <para>
        /// Optional. Optional before <see cref="PDFVersion.PDF13"/>.
        /// </para>
        /// </remarks>
        /// <seealso cref="ValidationTypes.Xtended"/>
        public int? EntryStructParents
        {
            get { return GetNum(ABCpdf12.Internal.StringTable.Get(1513008032)); }
            set { SetNum(ABCpdf12.Internal.StringTable.Get(1513008032), value); }
        }

        /// <summary>
        /// Gets or sets the OPI entry.
        /// </summary>
        /// <remarks>
        /// <para>
        /// An open prepress interface (OPI) version dictionary for the form XObject.
        /// If an OPI 2.0 dictionary exists, it supersedes this OPI 1.3 dictionary.
        /// </para>
        /// <para>
        /// Optional.
        /// </para>
        /// </remarks>
        /// <seealso cref="ValidationTypes.Xtended"/>
        public OpiVersionElement EntryOPI
        {
            get { if (mEntryOPI == null) mEntryOPI = GetElement<OpiVersionElement>(ABCpdf12.Internal.StringTable.Get(1513007999), false, null); return mEntryOPI; }
            set { mEntryOPI = SetElement<OpiVersionElement>(ABCpdf12.Internal.StringTable.Get(1513007999), false, null, value); }
        }

        /// <summary>
        /// Gets or sets the OC entry.
        /// </summary>
        /// <remarks>
        /// <para>
        /// An optional content group or optional content membership dictionary.
        /// </para>
        /// <para>
        /// Optional. Optional before <see cref="PDFVersion.PDF15"/>.
        /// </para>
        /// </remarks>
        /// <seealso cref="ValidationTypes.Xtended"/>
        public Element EntryOC
        {
            get
            {
                // The element type is chosen once, when the value is first read, and then cached
                // until ClearCache.
                if (mEntryOC == null)
                {
                    Atom reference = DictAtom[ABCpdf12.Internal.StringTable.Get(1512994458)];
                    // The entry may be an indirect reference, so it is resolved before its Type is
                    // inspected.
                    Atom o = Host.Resolve(reference);
                    if (o != null)
                    {
                        // A dictionary whose Type name matches the group name is read as an
                        // optional content group; anything else is read as a membership
                        // dictionary.
                        if (o is DictAtom && ((DictAtom)o)[ABCpdf12.Internal.StringTable.Get(1512978064)] is NameAtom && ((NameAtom)((DictAtom)o)[ABCpdf12.Internal.StringTable.Get(1512978064)]).Text == ABCpdf12.Internal.StringTable.Get(1512993940)) mEntryOC = GetElement<OptionalContentGroupElement>(ABCpdf12.Internal.StringTable.Get(1512994458), false, null);
                        else mEntryOC = GetElement<OptionalContentMembershipElement>(ABCpdf12.Internal.StringTable.Get(1512994458), false, null);
                    }
                }
                return mEntryOC;
            }
            set
            {
                // A known type is stored through its own type; any other non-null element goes
                // through the autodetect factory, and null goes through the final branch.
                if (value is OptionalContentGroupElement) mEntryOC = SetElement<OptionalContentGroupElement>(ABCpdf12.Internal.StringTable.Get(1512994458), false, null, value as OptionalContentGroupElement);
                else if (value is OptionalContentMembershipElement) mEntryOC = SetElement<OptionalContentMembershipElement>(ABCpdf12.Internal.StringTable.Get(1512994458), false, null, value as OptionalContentMembershipElement);
                else if (value != null) mEntryOC = SetElement<Element>(ABCpdf12.Internal.StringTable.Get(1512994458), false, ElementFactories.AutodetectFactory, value);
                else mEntryOC = SetElement<Element>(ABCpdf12.Internal.StringTable.Get(1512994458), false, null, (Element)null);
            }
        }

        /// <summary>
        /// Gets or sets the Name entry.
        /// </summary>
        /// <remarks>
        /// Allows the <see cref="XObjectElement"/> to be accessed as a resource.
        /// </remarks>
        /// <seealso cref="ValidationTypes.Xtended"/>
        public string EntryName
        {
            get { return GetName(ABCpdf12.Internal.StringTable.Get(1512998614)); }
            set { SetName(ABCpdf12.Internal.StringTable.Get(1512998614), value); }
        }

        /// <summary>
        /// Gets or sets the Measure entry.
        /// </summary>
        /// <remarks>
        /// <para>
        /// A measure dictionary that shall be used to specify the scale and units
        /// that apply to the form XObject.
        /// </para>
        /// <para>
        /// Optional. Optional before <see cref="PDFVersion.PDF17Extension3"/>.
        /// </para>
        /// </remarks>
        /// <seealso cref="ValidationTypes.Xtended"/>
        public MeasureElement EntryMeasure
        {
            // Measure uses a factory, so the concrete element type depends on the stored
            // dictionary and not on a fixed class.
            get { if (mEntryMeasure == null) mEntryMeasure = GetElement<MeasureElement>(ABCpdf12.Internal.StringTable.Get(1513008052), false, ElementFactories.MeasureElementFactory); return mEntryMeasure; }
            set { mEntryMeasure = SetElement<MeasureElement>(ABCpdf12.Internal.StringTable.Get(1513008052), false, ElementFactories.MeasureElementFactory, value); }
        }

        /// <summary>
        /// Gets or sets the PtData entry.
        /// </summary>
        /// <remarks>
        /// <para>
        /// A point data dictionary containing additional information about the
        /// measurement values determined with the measure dictionary.
        /// </para>
        /// <para>
        /// Optional. Optional before <see cref="PDFVersion.PDF17Extension3"/>.
        /// </para>
        /// </remarks>
        /// <seealso cref="ValidationTypes.Xtended"/>
        public PointDataElement EntryPtData
        {
            get { if (mEntryPtData == null) mEntryPtData = GetElement<PointDataElement>(ABCpdf12.Internal.StringTable.Get(1513012436), false, null); return mEntryPtData; }
            set { mEntryPtData = SetElement<PointDataElement>(ABCpdf12.Internal.StringTable.Get(1513012436), false, null, value); }
        }

        /// <summary>
        /// Gets or sets the MarkStyle entry.
        /// </summary>
        /// <remarks>
        /// <para>
        /// A descriptive label for this form XObject.
        /// </para>
        /// <para>
        /// Optional. Optional before <see cref="PDFVersion.PDF14"/>.
        /// </para>
        /// </remarks>
        public string EntryMarkStyle
        {
            get { return GetString(ABCpdf12.Internal.StringTable.Get(1513008017)); }
            set { SetString(ABCpdf12.Internal.StringTable.Get(1513008017), value); }
        }

        /// <summary>
        /// Gets or sets the Colorants entry.
        /// </summary>
        /// <remarks>
        /// <para>
        /// A dictionary that provides information about individual colorants used in
        /// a Separation or NChannel color space that is used in the form XObject.
        /// </para>
        /// <para>
        /// Optional. Optional before <see cref="PDFVersion.PDF14"/>.
        /// </para>
        /// </remarks>
        /// <seealso cref="ValidationTypes.Xtended"/>
        public DictElement<ColorSpaceElement> EntryColorants
        {
            // Each colorant value is built by the colour-space factory, so entries can come back
            // as different ColorSpaceElement subtypes.
            get { if (mEntryColorants == null) mEntryColorants = GetDictElement<ColorSpaceElement>(ABCpdf12.Internal.StringTable.Get(1513012070), false, ElementFactories.ColorSpaceFactory); return mEntryColorants; }
            set { mEntryColorants = SetDictElement<ColorSpaceElement>(ABCpdf12.Internal.StringTable.Get(1513012070), false, ElementFactories.ColorSpaceFactory, value); }
        }

        #endregion

        #region Protected & Fields

        /// <summary>
        /// Cached <see cref="EntryBBox"/> instance.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected RectangleElement mEntryBBox;

        /// <summary>
        /// Cached <see cref="EntryMatrix"/> instance.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryMatrix;

        /// <summary>
        /// Cached <see cref="EntryResources"/> instance.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ResourceElement mEntryResources;

        /// <summary>
        /// Cached <see cref="EntryGroup"/> instance.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected GroupAttributesElement mEntryGroup;

        /// <summary>
        /// Cached <see cref="EntryRef"/> instance.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ReferenceElement mEntryRef;

        /// <summary>
        /// Cached <see cref="EntryPieceInfo"/> instance.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected DictElement<PagePieceDataElement> mEntryPieceInfo;

        /// <summary>
        /// Cached <see cref="EntryOPI"/> instance.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected OpiVersionElement mEntryOPI;

        /// <summary>
        /// Cached <see cref="EntryOC"/> instance.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryOC;

        /// <summary>
        /// Cached <see cref="EntryMeasure"/> instance.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected MeasureElement mEntryMeasure;

        /// <summary>
        /// Cached <see cref="EntryPtData"/> instance.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected PointDataElement mEntryPtData;

        /// <summary>
        /// Cached <see cref="EntryColorants"/> instance.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected DictElement<ColorSpaceElement> mEntryColorants;

        #endregion

        #endregion

        #region Overridden

        /// <summary>
        /// Clears any cached values.
        /// </summary>
        /// <remarks>
        /// Called after the underlying objects of the element
        /// have been modified.
        /// </remarks>
        public override void ClearCache()
        {
            // Every cached entry must be dropped here; a field left out would keep returning stale
            // data after the underlying dictionary changes.
            base.ClearCache();
            mEntryBBox = null;
            mEntryMatrix = null;
            mEntryResources = null;
            mEntryGroup = null;
            mEntryRef = null;
            mEntryPieceInfo = null;
            mEntryOPI = null;
            // Dropping OC also forces its group-or-membership choice to be made again, so a
            // changed Type is picked up.
            mEntryOC = null;
            mEntryMeasure = null;
            mEntryPtData = null;
            mEntryColorants = null;
        }

        #endregion
    }
}
