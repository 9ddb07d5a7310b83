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
    /// Represents a free text annotation.
    /// </summary>
    /// <seealso cref="PDFVersion.PDF13"/>
    /// <seealso cref="AnnotationElement"/>
    public class FreeTextAnnotationElement : MarkupAnnotationElement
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
        public FreeTextAnnotationElement(Atom atom, IndirectObject host)
            : this()
        {
            // A false return from Assign means the atom cannot back a free text annotation, so
            // construction fails with an ArgumentException.
            if (!Assign(atom, host)) throw new ArgumentException(ABCpdf12.Internal.StringTable.Get(1512992882));
        }

        /// <summary>
        /// Constructs from an indirect object.
        /// </summary>
        /// <remarks>
        /// Typically used when implementing element constructors.
        /// </remarks>
        /// <param name="obj">The indirect object to construct from.</param>
        public FreeTextAnnotationElement(IndirectObject obj)
            : this()
        {
            // Same rule for an indirect object: a failed Assign makes construction throw.
            if (!Assign(obj)) throw new ArgumentException(ABCpdf12.Internal.StringTable.Get(1512992830));
        }

        /// <summary>
        /// Constructs from a relation element.
        /// </summary>
        /// <param name="relation">An element of the same document.</param>
        /// <param name="options">Creation options.</param>
        public FreeTextAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Only the explicit options change the mode; Default keeps the indirect mode set by
            // the parameterless constructor.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            // Create runs after the mode is fixed, so the annotation is made in the relation's
            // host as direct or indirect as chosen.
            Create(relation.Host);
        }

        /// <summary>
        /// Implements ICloneable interface.
        /// </summary>
        /// <returns>A copy of the element.</returns>
        public override object Clone()
        {
            // The copy keeps the source's Indirect flag.
            return Element.Clone<FreeTextAnnotationElement>(this, Indirect);
        }

        /// <summary>
        /// Constructs an empty element
        /// </summary>
        /// <remarks>
        /// Sets the default mode to indirect for consistency with
        /// other indirect objects.
        /// </remarks>
        public FreeTextAnnotationElement()
        {
            // Every other constructor chains here, so a new annotation starts indirect.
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
            // Base annotation entries come first and the Subtype and DA keys are appended, without
            // removing duplicates.
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { ABCpdf12.Internal.StringTable.Get(1512964490), ABCpdf12.Internal.StringTable.Get(1513010233) });
        }

        /// <summary>
        /// Gets the PDF language required for the specified element key.
        /// </summary>
        /// <param name="entry">The PDF key.</param>
        /// <returns>The PDF version.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            // A version the base already knows takes precedence; only keys the base returns
            // NoLimit for are looked up here.
            if (version != PDFVersion.NoLimit) return version;
            if (entry == ABCpdf12.Internal.StringTable.Get(1512964490)) return PDFVersion.PDF10;
            if (entry == ABCpdf12.Internal.StringTable.Get(1513010233)) return PDFVersion.PDF10;
            if (entry == ABCpdf12.Internal.StringTable.Get(1513010179)) return PDFVersion.PDF14;
            if (entry == ABCpdf12.Internal.StringTable.Get(1513011559)) return PDFVersion.PDF15;
            if (entry == ABCpdf12.Internal.StringTable.Get(1513007989)) return PDFVersion.PDF16;
            if (entry == ABCpdf12.Internal.StringTable.Get(1512991598)) return PDFVersion.PDF16;
            if (entry == ABCpdf12.Internal.StringTable.Get(1512992558)) return PDFVersion.PDF16;
            if (entry == ABCpdf12.Internal.StringTable.Get(1512991640)) return PDFVersion.PDF16;
            if (entry == ABCpdf12.Internal.StringTable.Get(1512992600)) return PDFVersion.PDF16;
            // The version for LE depends on the stored style as well as the key: some ending
            // styles may need more than the PDF 1.6 floor passed here.
            if (entry == ABCpdf12.Internal.StringTable.Get(1513007938)) return AnnotationElement.GetLineEndingVersion(EntryLE, PDFVersion.PDF16);
            // Any key not listed places no version limit.
            return PDFVersion.NoLimit;
        }

        /// <summary>
        /// Validates the element to the specified standard.
        /// </summary>
        /// <param name="validation">The validation state.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                // When Start refuses, the method returns at once, but the finally block still
                // pairs Start with Finish.
                if (!validation.Start(this)) return;

                // Inherited markup entries are checked before this annotation's context is set.
                base.Validate(validation);
                ValidationContext = validation;

#pragma warning disable CS0219, CS0168 // Suppress unused warnings
                int iCount, i;
                string svalue;
                int? ivalue;
                bool bvalue;
                IList<double> value;
                BorderEffectElement bor;
                RectangleElement rec;
                BorderStyleElement bst;
                Element enc;
                DictElement<ColorSpaceElement> seps;
#pragma warning restore CS0219, CS0168
                validation.Start(ABCpdf12.Internal.StringTable.Get(1512964490));
                svalue = EntrySubtype;
                // Subtype must be present and must equal the one name for free text annotations.
                if (svalue == null) validation.ReportMissingRequiredEntry();
                else if (svalue != ABCpdf12.Internal.StringTable.Get(1513010005)) validation.ReportIncorrectEntryValue(svalue);
                validation.Start(ABCpdf12.Internal.StringTable.Get(1513010233));
                svalue = EntryDA;
                // DA is required and only its presence is checked; the appearance string itself is
                // not parsed.
                if (svalue == null) validation.ReportMissingRequiredEntry();
                validation.Start(ABCpdf12.Internal.StringTable.Get(1513010179));
                ivalue = EntryQ;
                if (ivalue != null)
                {
                    // Q must be 0, 1 or 2; for example, 3 or -1 is reported, with the two bounds
                    // tested on their own.
                    if (ivalue < 0) validation.ReportIncorrectEntryValue(ivalue.ToString());
                    if (ivalue > 2) validation.ReportIncorrectEntryValue(ivalue.ToString());
                }
                validation.Start(ABCpdf12.Internal.StringTable.Get(1513011559));
                svalue = EntryDS;
                validation.Start(ABCpdf12.Internal.StringTable.Get(1513007989));
                value = EntryCL;
                if (value != null)
                {
                    // CL has no length check here, although a callout line uses four or six
                    // numbers; each item is read so that a value that is not a number is reported.
                    iCount = value.Count;
                    try
                    {
                        // The CL array reports under this element's context only for the reads,
                        // and the finally block always clears it.
                        mEntryCL.ValidationContext = ValidationContext;
                        for (i = 0; i < iCount; i++)
                        {
                            double item = value[i];
                        }
                    }
                    finally { mEntryCL.ValidationContext = null; }
                }
                validation.Start(ABCpdf12.Internal.StringTable.Get(1512991598));
                svalue = EntryIT;
                // IT is optional, so null passes; otherwise it must be one of three allowed intent
                // names, and the first of these is the same name as the required Subtype.
                if (svalue != ABCpdf12.Internal.StringTable.Get(1513010005) && svalue != ABCpdf12.Internal.StringTable.Get(1513007963) && svalue != ABCpdf12.Internal.StringTable.Get(1513007917) && svalue != null) validation.ReportIncorrectEntryValue(svalue);
                validation.Start(ABCpdf12.Internal.StringTable.Get(1512992558));
                bor = EntryBE;
                if (bor != null) bor.Validate(validation);
                validation.Start(ABCpdf12.Internal.StringTable.Get(1512991640));
                rec = EntryRD;
                if (rec != null) rec.Validate(validation);
                validation.Start(ABCpdf12.Internal.StringTable.Get(1512992600));
                bst = EntryBS;
                if (bst != null) bst.Validate(validation);
                validation.Start(ABCpdf12.Internal.StringTable.Get(1513007938));
                svalue = EntryLE;
                // LE is optional; when present it must be one of the ten known line ending names
                // or it is reported.
                if (svalue != null)
                {
                    if (svalue != ABCpdf12.Internal.StringTable.Get(1512992551)
                        && svalue != ABCpdf12.Internal.StringTable.Get(1512991603)
                        && svalue != ABCpdf12.Internal.StringTable.Get(1513009366)
                        && svalue != ABCpdf12.Internal.StringTable.Get(1513007354)
                        && svalue != ABCpdf12.Internal.StringTable.Get(1513007317)
                        && svalue != ABCpdf12.Internal.StringTable.Get(1513007882)
                        && svalue != ABCpdf12.Internal.StringTable.Get(1513007876)
                        && svalue != ABCpdf12.Internal.StringTable.Get(1513007892)
                        && svalue != ABCpdf12.Internal.StringTable.Get(1513007345)
                        && svalue != ABCpdf12.Internal.StringTable.Get(1513007302))
                    {
                        validation.ReportIncorrectEntryValue(svalue);
                    }
                }
            }
            catch (Exception e)
            {
                // A throw from any entry check becomes a report on this annotation rather than
                // escaping to the caller.
                validation.ReportException(this, e);
            }
            finally
            {
                // The context is cleared before Finish, so nothing reported from Finish is filed
                // under this element.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        #endregion

        #endregion

        #region Properties

        #region Public

        /// <summary>
        /// Gets or sets the DA entry.
        /// </summary>
        /// <remarks>
        /// <para>
        /// A default appearance string containing a sequence of valid page-content
        /// graphics or text state operators defining such properties as the variable text’s
        /// font, size, and colour.
        /// </para>
        /// <para>
        /// Required.
        /// </para>
        /// </remarks>
        /// <seealso cref="ValidationTypes.Xtended"/>
        public string EntryDA
        {
            get { return GetString(ABCpdf12.Internal.StringTable.Get(1513010233)); }
            set { SetString(ABCpdf12.Internal.StringTable.Get(1513010233), value); }
        }

        /// <summary>
        /// Gets or sets the Q entry.
        /// </summary>
        /// <remarks>
        /// <para>
        /// A code specifying the form of quadding (justification)
        /// that shall be used in displaying the annotation’s text:
        /// <list type="bullet">
        /// <item><description><c>0</c> (Left-justified)</description></item>
        /// <item><description><c>1</c> (Centred)</description></item>
        /// <item><description><c>2</c> (Right-justified)</description></item>
        /// </list>
        /// </para>
        /// <para>
        /// Optional. Optional before <see cref="PDFVersion.PDF14"/>.
        /// </para>
        /// </remarks>
        public int? EntryQ
        {
            get { return GetNum(ABCpdf12.Internal.StringTable.Get(1513010179)); }
            set { SetNum(ABCpdf12.Internal.StringTable.Get(1513010179), value); }
        }

        /// <summary>
        /// Gets or sets the DS entry.
        /// </summary>
        /// <remarks>
        /// <para>
        /// A default style string, as described in Rich Text Strings.
        /// </para>
        /// <para>
        /// Optional. Optional before <see cref="PDFVersion.PDF15"/>.
        /// </para>
        /// </remarks>
        public string EntryDS
        {
            get { return GetString(ABCpdf12.Internal.StringTable.Get(1513011559)); }
            set { SetString(ABCpdf12.Internal.StringTable.Get(1513011559), value); }
        }

        /// <summary>
        /// Gets or sets the CL entry.
        /// </summary>
        /// <remarks>
        /// <para>
        /// An array of four or six numbers specifying a callout line attached to the free text annotation.
        /// Six numbers [ x1 y1 x2 y2 x3 y3 ] represent the starting, knee point, and ending coordinates
        /// of the line in default user space. Four numbers [ x1 y1 x2 y2 ] represent the
        /// starting and ending coordinates of the line.
        /// </para>
        /// <para>
        /// Optional. Optional before <see cref="PDFVersion.PDF16"/>.
        /// </para>
        /// </remarks>
        public IList<double> EntryCL
        {
            // The array is parsed once as numbers and cached; an absent entry gives null.
            get { if (mEntryCL == null) mEntryCL = GetAtomicArrayElement<double>(ABCpdf12.Internal.StringTable.Get(1513007989), false, AtomicTypes.Numbers); return mEntryCL; }
            set { mEntryCL = SetAtomicArrayElement<double>(ABCpdf12.Internal.StringTable.Get(1513007989), AtomicTypes.Numbers, mEntryCL, value); }
        }

        /// <summary>
        /// Gets or sets the IT entry.
        /// </summary>
        /// <remarks>
        /// <para>
        /// An intent for the free text annotation that indicates its specific purposes,
        /// allowing disambiguation when multiple annotation types have similar appearance.
        /// </para>
        /// <para>
        /// Optional. Optional before <see cref="PDFVersion.PDF16"/>.
        /// </para>
        /// </remarks>
        public override string EntryIT
        {
            // This override reads IT as a name entry; validation accepts only three values.
            get { return GetName(ABCpdf12.Internal.StringTable.Get(1512991598)); }
            set { SetName(ABCpdf12.Internal.StringTable.Get(1512991598), value); }
        }

        /// <summary>
        /// Gets or sets the BE entry.
        /// </summary>
        /// <remarks>
        /// <para>
        /// A border effect dictionary that shall be used in conjunction with the border style dictionary
        /// specified by BS.
        /// </para>
        /// <para>
        /// Optional. Optional before <see cref="PDFVersion.PDF16"/>.
        /// </para>
        /// </remarks>
        /// <seealso cref="ValidationTypes.Xtended"/>
        public BorderEffectElement EntryBE
        {
            get { if (mEntryBE == null) mEntryBE = GetElement<BorderEffectElement>(ABCpdf12.Internal.StringTable.Get(1512992558), false, null); return mEntryBE; }
            set { mEntryBE = SetElement<BorderEffectElement>(ABCpdf12.Internal.StringTable.Get(1512992558), false, null, value); }
        }

        /// <summary>
        /// Gets or sets the RD entry.
        /// </summary>
        /// <remarks>
        /// <para>
        /// A set of four numbers that shall describe the numerical differences between two
        /// rectangles: the annotation’s Rect entry and the actual boundaries of
        /// the underlying text. The numbers shall correspond to the left, top, right, and bottom
        /// coordinates, respectively. They shall be used to inset the Rect entry by the specified
        /// amounts to produce the actual boundaries of the text.
        /// The Rect entry shall be large enough to accommodate the specified line widths and any
        /// symbols associated with line endings. Paths (such as a rectangle or
        /// ellipse) shall be inset from the Rect entry by half of the line width. Text shall be inset
        /// by the specified numbers.
        /// </para>
        /// <para>
        /// Optional. Optional before <see cref="PDFVersion.PDF16"/>.
        /// </para>
        /// </remarks>
        /// <seealso cref="ValidationTypes.Xtended"/>
        public RectangleElement EntryRD
        {
            get { if (mEntryRD == null) mEntryRD = GetElement<RectangleElement>(ABCpdf12.Internal.StringTable.Get(1512991640), false, null); return mEntryRD; }
            set { mEntryRD = SetElement<RectangleElement>(ABCpdf12.Internal.StringTable.Get(1512991640), false, null, value); }
        }

        /// <summary>
        /// Gets or sets the BS entry.
        /// </summary>
        /// <remarks>
        /// <para>
        /// A border style dictionary that shall specify the line width and dash pattern
        /// that shall be used in drawing the annotation border.
        /// </para>
        /// <para>
        /// Optional. Optional before <see cref="PDFVersion.PDF16"/>.
        /// </para>
        /// </remarks>
        /// <seealso cref="ValidationTypes.Xtended"/>
        public BorderStyleElement EntryBS
        {
            get { if (mEntryBS == null) mEntryBS = GetElement<BorderStyleElement>(ABCpdf12.Internal.StringTable.Get(1512992600), false, null); return mEntryBS; }
            set { mEntryBS = SetElement<BorderStyleElement>(ABCpdf12.Internal.StringTable.Get(1512992600), false, null, value); }
        }

        /// <summary>
        /// Gets or sets the LE entry.
        /// </summary>
        /// <remarks>
        /// <para>
        /// If CL is present, this entry shall specify the ending style of the callout line.
        /// The default is <see cref="LineEndingStyles.None"/>.
        /// </para>
        /// <para>
        /// Optional. Optional before <see cref="PDFVersion.PDF16"/>.
        /// </para>
        /// </remarks>
        public string EntryLE
        {
            // LE is stored as a name, and its value also feeds GetEntryVersion, so changing it can
            // change the version this annotation needs.
            get { return GetName(ABCpdf12.Internal.StringTable.Get(1513007938)); }
            set { SetName(ABCpdf12.Internal.StringTable.Get(1513007938), value); }
        }

        #endregion

        #region Protected & Fields

        /// <summary>
        /// Cached <see cref="EntryCL"/> instance.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryCL;

        /// <summary>
        /// Cached <see cref="EntryBE"/> instance.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected BorderEffectElement mEntryBE;

        /// <summary>
        /// Cached <see cref="EntryRD"/> instance.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected RectangleElement mEntryRD;

        /// <summary>
        /// Cached <see cref="EntryBS"/> instance.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected BorderStyleElement mEntryBS;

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
            // All four cached elements must be reset together with the base caches, or edits to
            // the underlying dictionary would go unseen.
            base.ClearCache();
            mEntryCL = null;
            mEntryBE = null;
            mEntryRD = null;
            mEntryBS = null;
        }

        #endregion
    }
}
