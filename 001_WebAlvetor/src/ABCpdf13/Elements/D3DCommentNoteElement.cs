using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Operations;
#nullable enable
namespace WebAlvetor.ABCpdf13.Elements
{
    /// <summary>
    /// Implementation of 3D comment note element (PDF 1.7 EXTENSIONLEVEL 3)
    /// </summary>
    public class D3DCommentNoteElement : D3DMeasurementElement
    {
        /// <summary>
        /// Array with 3 numbers: A-1 (see PDF1.7 EXTENSIONLEVEL3).
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Abbreviation")]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double>? mEntryA1;
        /// <summary>
        /// Array with 3 numbers: TP (see PDF1.7 EXTENSIONLEVEL3).
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Abbreviation")]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double>? mEntryTP;
        /// <summary>
        /// Array with 2 numbers.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "PDF specification.")]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<int>? mEntryTB;
        /// <summary>
        /// Array with 3 numbers: C (see PDF1.7 EXTENSIONLEVEL3).
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Abbreviation")]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double>? mEntryC;
        /// <summary>
        /// 3D projection annotation element.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Abbreviation")]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ProjectionAnnotationElement? mEntryS;

        /// <summary>
        /// Initializes a new instance of the <see cref="D3DCommentNoteElement"/> class.
        /// </summary>
        public D3DCommentNoteElement()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="D3DCommentNoteElement"/> class.
        /// </summary>
        /// <param name="atom">An atom of any type.</param>
        /// <param name="host">An <see cref="IndirectObject"/> that hosts the newly
        /// created element. May not be null.</param>
        public D3DCommentNoteElement(Atom atom, IndirectObject host)
            : this()
        {
            // Assign returning false means the atom could not be wrapped, so the constructor
            // throws rather than leave an element that holds no data.
            if (!Assign(atom, host))
                throw new ArgumentException("Unable to assign atom.");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="D3DCommentNoteElement"/> class.
        /// </summary>
        /// <param name="obj">A indirect object with a <see cref="DictAtom"/>.</param>
        public D3DCommentNoteElement(IndirectObject obj)
            : this()
        {
            // An object that cannot be assigned is rejected here, so a constructed instance always
            // wraps its object.
            if (!Assign(obj))
                throw new ArgumentException("Unable to assign object.");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="D3DCommentNoteElement"/> class.
        /// </summary>
        /// <param name="relation">Another related element.</param>
        /// <param name="options">Optional creation options to control how the element is
        /// constructed. The element is either created as "direct", always stored as a
        /// nested element within its parent, or "indirect", stored as an object in the
        /// base Document object list and referenced from its parent. Default is "direct".</param>
        /// <exception cref="PDFException">If some problem occurred.</exception>
        public D3DCommentNoteElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Only an explicit Indirect or Direct choice changes the Indirect flag;
            // CreationOptions.Default leaves whatever the base class set, so the default placement
            // is decided there and not in this class.
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            // The new element is created in the host of the related element, so both belong to the
            // same document; relation must not be null.
            Create(relation.Host);
        }

        /// <summary>
        /// PDFObject.Clone implementation
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Naming", "S2743", Justification = "Allows inheritance overloads")]
        public override object Clone() => Clone<D3DCommentNoteElement>(this, Indirect);

        /// <summary>
        /// Gets the names of all entries that are required by the PDF specification.
        /// </summary>
        /// <param name="entries">The <see cref="ICollection{T}"/> that should be filled
        /// by implementors of elements. May not null.</param>
        internal override void GetRequiredEntries(List<string> entries)
        {
            // Base entries come first, so the list holds every level's required names; this class
            // adds Subtype, A-1 and TP.
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[]
                {
                    "Subtype", "A-1", "TP"
                });
        }

        /// <summary>
        /// Gets the minimal PDF version that contains the specified entry.
        /// </summary>
        /// <returns>Version, or PDFVersion.Unknown if the element does not use this entry.</returns>
        public override PDFVersion GetEntryVersion(string entry) => base.GetEntryVersion(entry) switch
        {
            PDFVersion.Unknown => entry switch
            {
                "Type" or "Subtype" or "A-1" or "Annot" or "S" or "TB" or "TP" or "TS" or "UT" or "C" => PDFVersion.PDF17Extension3,
                _ => PDFVersion.Unknown,
            },
            var original => original,
        };

        /// <summary>
        /// Validates wrapped data against PDF specification.
        /// </summary>
        public override void Validate(Validation validation)
        {
            // Every failure inside validation is caught and reported below, so a malformed
            // dictionary yields a report instead of an exception to the caller.
            try
            {
                // When Start returns false this element is not validated again; the finally block
                // still calls Finish, so Start and Finish stay paired on every path.
                if (!validation.Start(this))
                    return;
                base.Validate(validation);

                // The context is set before the typed getters run so that read problems are
                // reported against the current entry; the finally block clears it again.
                ValidationContext = validation;
                validation.Start("Type");
                string? entryType = EntryType;
                switch (entryType)
                {
                    // 3DMeasure is the only correct value.
                    case "3DMeasure":
                        break;
                    default:
                        // Type is optional, so a missing Type is accepted and only a present value
                        // other than 3DMeasure is reported.
                        if (entryType is not null)
                            validation.ReportIncorrectEntryValue(entryType);
                        break;
                }
                // required
                validation.Start("Subtype");
                // Subtype is required: null is reported as missing, and any value except 3DC is
                // reported as incorrect.
                string? entrySubtype = EntrySubtype;
                switch (entrySubtype)
                {
                    case null:
                        validation.ReportMissingRequiredEntry();
                        break;
                    // 3DC is the only correct value.
                    case "3DC":
                        break;
                    default:
                        validation.ReportIncorrectEntryValue(entrySubtype);
                        break;
                }

                validation.Start("A-1");
                IList<double>? entryA1 = EntryA1;
                // A-1 is required, but only its presence is checked here; unlike TP and C, its
                // length is not compared with 3.
                if (entryA1 == null)
                    validation.ReportMissingRequiredEntry();
                else
                {
                    int count = entryA1.Count;
                    try
                    {
                        // The array element gets the context only while its items are read, so a
                        // bad item is reported under A-1; finally clears it even if reading
                        // throws.
                        mEntryA1!.ValidationContext = ValidationContext;
                        for (int i = 0; i < count; i++)
                        {
                            // Each item is read only for the side effect of reporting a value that
                            // does not convert to a number.
                            _ = entryA1[i];
                        }
                    }
                    finally
                    {
                        mEntryA1!.ValidationContext = null;
                    }
                }

                validation.Start("Annot");
                // Reading Annot reports only a value that cannot be read as a string; its content
                // is not checked.
                _ = EntryN1;

                validation.Start("TP");
                IList<double>? entryTP = EntryTP;
                // Required
                if (entryTP == null)
                    validation.ReportMissingRequiredEntry();
                // A missing TP is reported above and then skipped, so the count check and item
                // reads run only when the array exists.
                if (entryTP != null)
                {
                    int count = entryTP.Count;
                    // The count is reported when it is not 3, but the loop still reads every item
                    // present, so 2 or 4 items are each checked as numbers as well.
                    if (count != 3)
                        validation.ReportIncorrectNumberOfEntries(3, count);
                    try
                    {
                        mEntryTP!.ValidationContext = ValidationContext;
                        for (int i = 0; i < count; i++)
                        {
                            _ = entryTP[i];
                        }
                    }
                    finally
                    {
                        mEntryTP!.ValidationContext = null;
                    }
                }
                validation.Start("TB");
                IList<int>? entryTB = EntryTB;
                if (entryTB != null)
                {
                    // TB is optional, so an absent array produces no report; a present one must
                    // hold exactly 2 numbers.
                    int count = entryTB.Count;
                    // 2 - index to the base table, followed by
                    // index to the scale array.
                    if (count != 2)
                        validation.ReportIncorrectNumberOfEntries(2, count);
                    try
                    {
                        mEntryTB!.ValidationContext = ValidationContext;
                        for (int i = 0; i < count; i++)
                        {
                            _ = entryTB[i];
                        }
                    }
                    finally
                    {
                        mEntryTB!.ValidationContext = null;
                    }
                }

                validation.Start("TS");
                _ = EntryTS; // optional

                validation.Start("C");
                IList<double>? entryC = EntryC;
                if (entryC != null)
                {
                    // C is optional; when present it must hold 3 numbers, and each is also range
                    // checked below.
                    int count = entryC.Count;
                    if (count != 3)
                        validation.ReportIncorrectNumberOfEntries(3, count);
                    try
                    {
                        mEntryC!.ValidationContext = ValidationContext;
                        for(int i = 0; i < count; i++)
                        {
                            // Each component must lie in 0 to 1 inclusive; for example 1.2 and
                            // -0.1 are both reported, and 0 and 1 are accepted.
                            double c = entryC[i];
                            if (c < 0d)
                                validation.ReportIncorrectEntryValue(c.ToString());
                            if (c > 1d)
                                validation.ReportIncorrectEntryValue(c.ToString());
                        }
                    }
                    finally
                    {
                        mEntryC!.ValidationContext = null;
                    }
                }

                validation.Start("UT");
                _ = EntryUT; // optional

                validation.Start("S");
                ProjectionAnnotationElement? entryS = EntryS;
                if (entryS != null)
                {
                    // S must be an indirect reference; a direct dictionary without Ref is
                    // reported, and it is still validated recursively below.
                    if (entryS.Ref == null && ValidationContext != null)
                        ValidationContext.ReportNotIndirectObject();
                    entryS.Validate(validation);
                }
            }
            catch (Exception exception)
            {
                // An exception from any entry stops the remaining checks of this element and is
                // recorded against it.
                validation.ReportException(this, exception);
            }
            finally
            {
                // Clearing the context before Finish keeps later reads outside validation from
                // reporting into a finished validation.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// Gets or sets the array of 3 numbers specifying the position of the annotation in
        /// the 3D (camera) coordinate system. The array is also used to determine the plane
        /// for the measurements (see PDF1.7 EXTENSIONLEVEL3).
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Design", "CA1721:Property names should not match get methods", Justification = "PDF Specification.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Abbreviation")]
        public IList<double>? EntryA1
        {
            get
            {
                {
                    // The wrapper is created on the first read and cached; ClearCache must drop it
                    // if the underlying atom changes, otherwise a stale array is returned.
                    mEntryA1 ??= GetAtomicArrayElement<double>("A-1", false, AtomicTypes.Numbers);
                    return mEntryA1;
                }
            }
            set
            {
                // The setter stores whatever wrapper SetAtomicArrayElement returns, so the cache
                // stays in step with the stored entry, including when value is null.
                mEntryA1 = SetAtomicArrayElement("A-1", AtomicTypes.Numbers, mEntryA1, value);
            }
        }

        /// <summary>
        /// Gets or sets annotation name of this comment note. See BM (1.5 onwards) or
        /// PDF1.7 EXTENSIONLEVEL3 spec for more details.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Design", "CA1721:Property names should not match get methods", Justification = "PDF Specification")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Abbreviation")]
        public string? EntryN1
        {
            get
            {
                return GetString("Annot");
            }
            set
            {
                SetString("Annot", value);
            }
        }

        /// <summary>
        /// Gets or sets the array of 3 numbers specifying the position of the note annotation
        /// in PDF unit space (points relative to html/page content stream coordinate system).
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Design", "CA1721:Property names should not match get methods", Justification = "PDF Specification.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Abbreviation")]
        public IList<double>? EntryTP
        {
            get
            {
                {
                    mEntryTP ??= GetAtomicArrayElement<double>("TP", false, AtomicTypes.Numbers);
                    return mEntryTP;
                }
            }
            set
            {
                mEntryTP = SetAtomicArrayElement("TP", AtomicTypes.Numbers, mEntryTP, value);
            }
        }

        /// <summary>
        /// Gets or sets the optional array of 2 numbers, specifying the depth tab (index) to the
        /// base table and scale array respectively. The base table is the first array in the 3D views
        /// array <see cref="D3DViewElement.EntryRenderingOption"/> and the scale array is the first
        /// array in <see cref="D3DViewElement.EntryMeasureReference"/> or outside of that array, in
        /// which case it would be inferred.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Design", "CA1721:Property names should not match get methods", Justification = "PDF Specification.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Abbreviation")]
        public IList<int>? EntryTB
        {
            get
            {
                {
                    // TB is read as int items although the entry is declared with
                    // AtomicTypes.Numbers, so conversion of non-integer numbers depends on the
                    // array element.
                    mEntryTB ??= GetAtomicArrayElement<int>("TB", false, AtomicTypes.Numbers);
                    return mEntryTB;
                }
            }
            set
            {
                mEntryTB = SetAtomicArrayElement("TB", AtomicTypes.Numbers, mEntryTB, value);
            }
        }

        /// <summary>
        /// Gets or sets the optional real number, specifying the scale between point coordinates
        /// in the base coordinate system of the 3D model (see PDF specification for exact details) 
        /// and PDF units.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Design", "CA1721:Property names should not match get methods", Justification = "PDF Specification.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Abbreviation")]
        public double? EntryTS
        {
            get
            {
                return GetReal("TS");
            }
            set
            {
                SetReal("TS", value);
            }
        }

        /// <summary>
        /// Gets or sets the colour of the note, array of 3 numbers. The array will control the color directly
        /// if no TS key is provided or indirectly by controlling the color for the colour mapping function
        /// identified by the TE key. See PDF1.7 EXTENSIONLEVEL3 for more details.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Design", "CA1721:Property names should not match get methods", Justification = "PDF Specification.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Abbreviation")]
        public IList<double>? EntryC
        {
            get
            {
                {
                    mEntryC ??= GetAtomicArrayElement<double>("C", false, AtomicTypes.Numbers);
                    return mEntryC;
                }
            }
            set
            {
                mEntryC = SetAtomicArrayElement("C", AtomicTypes.Numbers, mEntryC, value);
            }
        }

        /// <summary>
        /// Gets or sets the optional string used to enter the content of a note while in 
        /// the UT when the user opens it (PDF1.7 EXTENSIONELEVEL3).
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Design", "CA1721:Property names should not match get methods", Justification = "PDF Specification.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Abbreviation")]
        public string? EntryUT
        {
            get
            {
                return GetString("UT");
            }
            set
            {
                SetString("UT", value);
            }
        }

        /// <summary>
        /// Gets or sets the 3D projection annotation element (optional, see PDF1.7 EXTENSIONLEVEL3
        /// for more details).
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Design", "CA1721:Property names should not match get methods", Justification = "PDF Specification.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Abbreviation")]
        public ProjectionAnnotationElement? EntryS
        {
            get
            {
                {
                    // The true argument asks for S as an indirect object, which matches the check
                    // in Validate that S has a Ref.
                    mEntryS ??= GetElement<ProjectionAnnotationElement>("S", true, null);
                    return mEntryS;
                }
            }
            set
            {
                mEntryS = SetElement("S", true, null, value);
            }
        }

        /// <summary>
        /// Clears internal cache but doesn't affect the atom held by this object.
        /// </summary>
        public override void ClearCache()
        {
            // Only the array and element wrappers are cached; scalar entries such as TS and UT are
            // read from the atom each time and need no reset.
            base.ClearCache();
            mEntryA1 = null;
            mEntryTP = null;
            mEntryTB = null;
            mEntryC = null;
            mEntryS = null;
        }
    }
}
