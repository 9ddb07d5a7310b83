using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Collections;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// ABCpdf facade wrapper class equivalent to SquareAnnotation
	/// </summary>
	/// <remarks>
	/// This ABCpdf class is a wrapper on SquareAnnotation, which is an Adobe PDF type,
	/// for manipulating that object's data and resources.
	/// </remarks>
    public class SquareAnnotationElement  : MarkupAnnotationElement
	{
        /// <summary>
        /// Cached wrappers for the border, interior colour, border effect and rectangle difference
        /// entries. Each is filled on first read and emptied by ClearCache.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected BorderStyleElement mEntryBS;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryIC;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected BorderEffectElement mEntryBE;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected RectangleElement mEntryRD;

        /// <summary>
        /// Initializes a new instance of the SquareAnnotationElement class.
        /// </summary>
        public SquareAnnotationElement()   { Indirect = true; }

        /// <summary>
        /// Initializes a new instance of the SquareAnnotationElement class
        /// using the specified atom and host object.
        /// </summary>
        /// <remarks>
        /// To avoid creating duplicate objects when the atom belongs to an object which already 
        /// exists in the document being processed, assign host as the object which owns atom.
        /// Conversely, creating a completely new PDF element which is either not related or not
        /// yet related to an existing object, assign SquareAnnotationElement to a new object
        /// entirely, for example Doc.AddImageObject(). 
        /// </remarks>
        /// <param name="atom">The atom to assign to SquareAnnotationElement.</param>
        /// <param name="host">The object hosting the atom.</param>
        public SquareAnnotationElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))
            {
                // A failed Assign becomes an ArgumentException, so a constructed instance is
                // always bound.
                throw new ArgumentException(am.bkj(1512992882));
            }
        }

        /// <summary>
        /// Initializes a new instance of the SquareAnnotationElement class
        /// using the specified indirect object.
        /// </summary>
        /// <param name="obj">An indirect object</param>
        public SquareAnnotationElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException(am.bkj(1512992830));
            }
        }

        /// <summary>
        /// Initializes a new instance of the SquareAnnotationElement class
        /// and creates an indirect object wrapper, independent of
        /// any existing document structure.
        /// </summary>
        /// <param name="relation">An element in the document with which to share a relationship</param>
        /// <param name="options">Indirect or Direct object creation options</param>
        public SquareAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // The parameterless constructor has already set Indirect. Only an explicit Direct
            // makes the annotation inline, and that must be decided before Create.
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
/// Clone SquareAnnotationElement to a new object preserving any indirect relationship.
/// </summary>
/// <returns>A clone of the SquareAnnotationElement object</returns>
/// <example>
/// This sample demonstrates how to copy a PDF element from one document to another.
/// <code>
/// using System;
/// using WebAlvetor.ABCpdf13;
/// using WebAlvetor.ABCpdf13.Elements;
/// using WebAlvetor.ABCpdf13.Objects;
/// using WebAlvetor.ABCpdf13.Atoms;
/// class Program
/// {
///     static void Main()
///     {
///         // Open a PDF
///         using (Doc theDoc = new Doc())
///         {
///             theDoc.Read(@".\_data\input\page.pdf");
///
///             // Retrieve the catalog element
///             CatalogElement catalog = theDoc.Catalog;
///                         
///             // Clone the catalog element
///             CatalogElement clone = catalog.Clone() as CatalogElement;
///             
///             // Read a new document
///             using (Doc clonedDoc = new Doc())
///             {
///                 clonedDoc.Read(@".\_data\input\table.pdf");
///
///                 // Set cloned catalog into the new document
///                 clonedDoc.Catalog = clone;
///
///                 // The new document's catalog element now matches the original document
///                 clonedDoc.Save(@".\_data\output\cloned_SquareAnnotationElement.pdf");
///             }
///         }
///     }
/// }
/// </code>
/// This example cloned the CatalogElement element but the same approach could be used
/// to copy many different annotation types.
/// </example>
		public override object Clone()
		{
			// The clone keeps this annotation's Indirect setting.
			return Element.Clone<SquareAnnotationElement>(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        { 
            base.GetRequiredEntries(entries); 
            // The subtype is the only entry this type adds to the required list.
            entries.AddRange(new string[] { am.bkj(1512964490) });
        }

        /// <summary>
        /// Return the minimum version of PDF which supports a particular entry
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // Inherited annotation keys are answered by the base first.
            PDFVersion rs = base.GetEntryVersion(entry);
            if (rs != PDFVersion.Unknown) { return rs; }
            if (entry == am.bkj(1512964490))                { return PDFVersion.PDF10; }
            if (entry == am.bkj(1512992600))              { return PDFVersion.PDF10; }
            // Later features carry later minimums. The interior colour needs 1.4, border effect
            // and rectangle difference need 1.5, and intent needs 1.6, so a document using them
            // must be at least that version.
            if (entry == am.bkj(1512992593))              { return PDFVersion.PDF14; }
            if (entry == am.bkj(1512992558))              { return PDFVersion.PDF15; }
            if (entry == am.bkj(1512991640))              { return PDFVersion.PDF15; }
            if (entry == am.bkj(1512991598))              { return PDFVersion.PDF16; }
            // A key this type does not know stays Unknown.
            return rs;
        }

        /// <summary>
        /// Validate SquareAnnotationElement
        /// </summary>
        /// <param name="validation">A validation context for the validation</param>
        public override void Validate(Validation validation)
        {
            try
            {
                // If Start declines this element, the method returns at once, while finally still
                // runs Finish.
                if (!validation.Start(this)) { return; }
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkj(1512964490));
                if (EntrySubtype == null) { validation.ReportMissingRequiredEntry(); }
                // The subtype must equal the string from its own key; a mismatch is reported with
                // the stored value.
                if (EntrySubtype != null && EntrySubtype != am.bkj(1513009366)) { validation.ReportIncorrectEntryValue(EntrySubtype); }
                validation.Start(am.bkj(1512992600));
                #pragma warning disable CS0168
                var bs = EntryBS;
                #pragma warning restore CS0168
                // A border style is validated only when present; absence is allowed.
                if (bs != null) { bs.Validate(validation); }
                validation.Start(am.bkj(1512992593));
                double eachEntryIC;
                IList<double> entryICs;
                int count;
                // Reading EntryIC fills mEntryIC, so when the list is non-null the field used
                // below is the same object.
                entryICs = EntryIC;
                if (entryICs != null)
                {
                    count = entryICs.Count;
                    try
                    {
                        // The array wrapper borrows this context only for the loop. The finally
                        // block detaches it even if an element read throws.
                        mEntryIC.ValidationContext = ValidationContext;
                        for (int i = 0; i < count; ++i)
                        {
                            eachEntryIC = entryICs[i];
                            // Each colour component must lie in 0..1. For example, [1, 0, 0]
                            // passes, while [1.2, 0, -0.1] reports both 1.2 and -0.1. An empty
                            // array passes with no reports. The count of components is not
                            // checked.
                            if (eachEntryIC < 0) { validation.ReportIncorrectEntryValue(eachEntryIC.ToString()); }
                            if (eachEntryIC > 1) { validation.ReportIncorrectEntryValue(eachEntryIC.ToString()); }
                        }
                    }
                    finally
                    {
                        mEntryIC.ValidationContext = null;
                    }
                }
                validation.Start(am.bkj(1512992558));
                #pragma warning disable CS0168
                var be = EntryBE;
                #pragma warning restore CS0168
                // The border effect and rectangle difference are validated only when present.
                if (be != null) { be.Validate(validation); }
                validation.Start(am.bkj(1512991640));
                #pragma warning disable CS0168
                var entryRD = EntryRD;
                #pragma warning restore CS0168
                if (entryRD != null) { entryRD.Validate(validation); }
                validation.Start(am.bkj(1512991598));
                #pragma warning disable CS0168
                // The intent is read so that a malformed value throws into the catch. Its value is
                // not checked.
                var entryIT = EntryIT;
                #pragma warning restore CS0168
            }
            catch(Exception ex)
            {
                // Failures are recorded against this annotation instead of ending the document's
                // validation.
                validation.ReportException(this, ex);
            }
            finally
            {
                // The context is cleared before Finish so nothing reports into this element
                // afterwards.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// [Optional][raw] Gets or sets BS entry.
        /// </summary>
        public BorderStyleElement EntryBS
        {
            get
            {
                // False allows inline storage. A null result is not cached, so later reads retry
                // the lookup.
                if (mEntryBS == null) { mEntryBS = GetElement<BorderStyleElement>(am.bkj(1512992600), false, null); }
                return mEntryBS;
            }
            set
            {
                mEntryBS = SetElement<BorderStyleElement>(am.bkj(1512992600), false, null, value);
            }
        }

        /// <summary>
        /// [Optional][default=[raw]   array [real]
        /// Gets or sets IC entry. An array of unstroked 3 numbers in the
        /// range 0.0 to 1.0, representing the interior colour of the square to be used
        /// in the annotation. It's Device RGB, aligned with the additive primary colours
        /// red, green and blue, which are each represented by one number in the array.
        /// E.g. `1.0, 0.0, 0.0` is red while `0.0, 0.0, 1.0` is blue.
        /// If the value is `empty` the interior colour shall be `transparent`.
        /// </summary>
        public IList<double> EntryIC
        {
            get
            {
                // The entry is read as an array of numbers. If it is absent, the cache stays null
                // and null is returned.
                if (mEntryIC == null) { mEntryIC = GetAtomicArrayElement<double>(am.bkj(1512992593), false, AtomicTypes.Numbers); }
                return mEntryIC;
            }
            set
            {
                // The existing wrapper is passed in so SetAtomicArrayElement can reuse or replace
                // it. The cache then takes whatever comes back.
                mEntryIC = SetAtomicArrayElement<double>(am.bkj(1512992593), AtomicTypes.Numbers, mEntryIC, value);
            }
        }

        /// <summary>
        /// [Optional][raw] Gets or sets BE entry.
        /// </summary>
        public BorderEffectElement EntryBE
        {
            get
            {
                if (mEntryBE == null) { mEntryBE = GetElement<BorderEffectElement>(am.bkj(1512992558), false, null); }
                return mEntryBE;
            }
            set
            {
                mEntryBE = SetElement<BorderEffectElement>(am.bkj(1512992558), false, null, value);
            }
        }

        /// <summary>
        /// [Optional][raw]   rectangle
        /// Gets or sets RD entry. A set of 4 numbers describing the numerical
        /// differences between two rectangles: the Rect entry of the annotation
        /// and the actual boundaries of the underlying square.
        /// The numbers correspond to the differences in default user space between the left,
        /// top, right and bottom coordinates of the Rect and those of the square, respectively.
        /// Each value shall be greater than or equal to 0. The sum of the top and bottom differences
        /// shall be less than the height of Rect, and the sum of the left and right differences shall
        /// be less than the width of Rect.
        /// </summary>
        public RectangleElement EntryRD
        {
            get
            {
                // The rectangle difference is not checked here against the annotation's Rect;
                // RectangleElement.Validate does only its own checks.
                if (mEntryRD == null) { mEntryRD = GetElement<RectangleElement>(am.bkj(1512991640), false, null); }
                return mEntryRD;
            }
            set
            {
                mEntryRD = SetElement<RectangleElement>(am.bkj(1512991640), false, null, value);
            }
        }

        /// <summary>
        /// [Optional][raw]   name (Optional; PDF 1.6)
        /// Gets or sets IT entry.
        /// The intent of the square annotation.
        /// </summary>
        public override string EntryIT
        {
            get
            {
                // This overrides the base intent property but reads and writes the same single
                // name entry.
                return this.GetName(am.bkj(1512991598));
            }
            set
            {
                this.SetName(am.bkj(1512991598), value);
            }
        }

        /// <summary>
        /// Clear memory cache for the object.
        /// </summary>
        public override void ClearCache()
        {
            // The base caches are cleared first, then all four of this type's. The next reads
            // rebuild them from the dictionary.
            base.ClearCache();
            mEntryBS = null;
            mEntryIC = null;
            mEntryBE = null;
            mEntryRD = null;
        }
    }
}
