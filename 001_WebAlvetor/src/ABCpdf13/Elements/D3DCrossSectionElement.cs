using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Operations;
#nullable enable
namespace WebAlvetor.ABCpdf13.Elements
{
    /// <summary>
    /// Implementation of 3D cross section element (PDF 2.0)
    /// </summary>
    public class D3DCrossSectionElement : Element
    {
        /// <summary>
        /// Controls the colour of faces of 3D geometry near the planes that have
        /// faces on both sides (optional).
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Abbreviation")]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double>? mEntryC;

        /// <summary>
        /// Controls the opacity of faces (required).
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Abbreviation")]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double?>? mEntryO;

        /// <summary>
        /// Protective graphics.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Abbreviation")]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<Element>? mEntryPC;

        /// <summary>
        /// Interior graphics.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Abbreviation")]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<Element>? mEntryIC;

        /// <summary>
        /// Initializes a new instance of the <see cref="D3DCrossSectionElement"/> class.
        /// </summary>
        public D3DCrossSectionElement()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="D3DCrossSectionElement"/> class.
        /// </summary>
        /// <param name="atom">An atom of any type.</param>
        /// <param name="host">An <see cref="IndirectObject"/> that hosts the newly
        /// created element. May not be null.</param>
        public D3DCrossSectionElement(Atom atom, IndirectObject host)
            : this()
        {
            // Assign is overridden below to also require a dictionary atom, so any other atom type
            // makes this constructor throw.
            if (!Assign(atom, host))
                throw new ArgumentException("Unable to assign atom.");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="D3DCrossSectionElement"/> class.
        /// </summary>
        /// <param name="obj">A indirect object with a <see cref="DictAtom"/>.</param>
        public D3DCrossSectionElement(IndirectObject obj)
            : this()
        {
            // An object whose atom is not a dictionary fails Assign and is rejected here.
            if (!Assign(obj))
                throw new ArgumentException("Unable to assign object.");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="D3DCrossSectionElement"/> class.
        /// </summary>
        /// <param name="relation">Another related element.</param>
        /// <param name="options">Optional creation options to control how the element is
        /// constructed. The element is either created as "direct", always stored as a
        /// nested element within its parent, or "indirect", stored as an object in the
        /// base Document object list and referenced from its parent. Default is "direct".</param>
        /// <exception cref="PDFException">If some problem occurred.</exception>
        public D3DCrossSectionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Default leaves Indirect as the base class set it; only explicit options override it.
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            // The element is created in the document that hosts relation; relation must not be
            // null.
            Create(relation.Host);
        }

        /// <summary>
        /// PDFObject.Assign implementation
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Design", "CA1062:Validate arguments of public methods", Justification = "atom can be null")]
        public override bool Assign(Atom? atom, IndirectObject host) => base.Assign(atom, host) && Atom is DictAtom;

        /// <summary>
        /// PDFObject.Clone implementation
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Naming", "S2743", Justification = "Allows inheritance overloads")]
        public override object Clone() => Clone<D3DCrossSectionElement>(this, Indirect);

        /// <summary>
        /// Gets the names of all entries that are required by the PDF specification.
        /// </summary>
        /// <param name="entries">The <see cref="ICollection{T}"/> that should be filled
        /// by implementors of elements. May not null.</param>
        internal override void GetRequiredEntries(List<string> entries)
        {
            // O is the only entry this class adds to the required list.
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[]
                {
                    "O"
                });
        }

        /// <summary>
        /// Gets the minimal PDF version that contains the specified entry.
        /// </summary>
        /// <returns>Version, or PDFVersion.Unknown if the element does not use this entry.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Major Code Smell", "S1871:Two branches in a conditional structure should not have exactly the same implementation", Justification = ".")]
        public override PDFVersion GetEntryVersion(string entry) => base.GetEntryVersion(entry) switch
        {
            PDFVersion.Unknown => entry switch
            {
                "Type" or "C" or "O" or "PO" or "PC" or "IV" or "IC" => PDFVersion.PDF10,
                "ST" or "SC" => PDFVersion.PDF20,
                _ => PDFVersion.Unknown,
            },
            var original => original,
        };

        /// <summary>
        /// Validates wrapped data against PDF specification.
        /// </summary>
        public override void Validate(Validation validation)
        {
            try
            {
                // Returning here still reaches finally, so Finish is called to match Start.
                if (!validation.Start(this))
                    return;
                base.Validate(validation);

                ValidationContext = validation;
                validation.Start("Type");
                string? entryType = EntryType;
                switch (entryType)
                {
                    // XSection is the only correct value.
                    case "XSection":
                        break;
                    default:
                        // Type is optional; only a present value other than XSection is reported.
                        if (entryType is not null)
                            validation.ReportIncorrectEntryValue(entryType);
                        break;
                }
                validation.Start("C");
                {
                    IList<double>? entryC = EntryC;
                    if (entryC is not null)
                    {
                        int count = entryC.Count;
                        // C is optional; when present a wrong count is reported and every item
                        // present is still read.
                        if (count != 3)
                            validation.ReportIncorrectNumberOfEntries(3, count);
                        try
                        {
                            mEntryC!.ValidationContext = ValidationContext;
                            for (int i = 0; i < count; i++)
                            {
                                _ = entryC[i];
                            }
                        }
                        finally
                        {
                            mEntryC!.ValidationContext = null;
                        }
                    }
                }

                validation.Start("O");
                {
                    // Required
                    IList<double?>? entryO = EntryO;
                    // O is required; absence is reported and the array checks below run only when
                    // it exists.
                    if (entryO == null)
                        validation.ReportMissingRequiredEntry();
                    if (entryO != null)
                    {
                        int count = entryO.Count;
                        if (count != 3)
                            validation.ReportIncorrectNumberOfEntries(3, count);
                        try
                        {
                            mEntryO!.ValidationContext = ValidationContext;
                            for (int i = 0; i < count; i++)
                            {
                                // Items are nullable doubles; reading each one reports a value
                                // that cannot be converted, without checking any range.
                                _ = entryO[i];
                            }
                        }
                        finally
                        {
                            mEntryO!.ValidationContext = null;
                        }
                    }                    
                }

                validation.Start("PO");
                double? entryPO = EntryPO;
                // A missing PO is null, and a lifted comparison with null is false, so absence is
                // not reported; a present value outside 0 to 1 is reported.
                if (entryPO < 0d)
                    validation.ReportIncorrectEntryValue(entryPO.ToString());
                if (entryPO > 1d)
                    validation.ReportIncorrectEntryValue(entryPO.ToString());

                validation.Start("PC");
                {
                    ArrayElement<Element>? entryPC = EntryPC;
                    if (entryPC is not null)
                    {
                        int count = entryPC.Count;
                        try
                        {
                            // PC items are produced by the autodetect factory, so each is
                            // validated according to the element type detected for it.
                            mEntryPC!.ValidationContext = ValidationContext;
                            for (int i = 0; i < count; i++)
                            {
                                Element? entry = entryPC[i];
                                // An item that cannot be wrapped comes back as null and is skipped
                                // without a report.
                                entry?.Validate(validation);   
                            }
                        }
                        finally
                        {
                            mEntryPC!.ValidationContext = null;
                        }
                    }
                }

                validation.Start("IV");
                // IV is read only so that a value that is not a boolean gets reported.
                _ = EntryIV;

                validation.Start("IC");
                {
                    ArrayElement<Element>? entryIC = EntryIC;
                    if (entryIC is not null)
                    {
                        int count = entryIC.Count;
                        try
                        {
                            // IC is handled like PC: the context is set for the reads, and each
                            // detected element validates itself.
                            mEntryIC!.ValidationContext = ValidationContext;
                            for (int i = 0; i < count; i++)
                            {
                                Element? entry = entryIC[i];
                                entry?.Validate(validation);   
                            }
                        }
                        finally
                        {
                            mEntryIC!.ValidationContext = null;
                        }
                    }

                }

                validation.Start("ST");
                // ST and SC are optional booleans; only values that are not booleans are reported.
                _ = EntryST;

                validation.Start("SC");
                _ = EntrySC;
            }
            catch (Exception exception)
            {
                // An exception ends validation of this element and is reported against it.
                validation.ReportException(this, exception);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// Gets or sets the entry identifying the type of dictionary. Always set to XSection.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Naming", "CA1720:Identifiers should not contain type names", Justification = "PDF Specification.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Abbreviation")]
        public string? EntryType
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

        /// <summary>
        /// Gets or sets the optional array of 3 numbers, composed of colour component values 
        /// (in DeviceRGB space, see PDF specification) and used to control the colour of faces of 
        /// three-dimensional (3D) geometry near the planes that have faces on both sides.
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
        /// Gets or sets the array of 3 numbers, each an integer between 0 and 65535,
        /// that controls the opacity of faces (required). See PDF specification for
        /// more details.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Design", "CA1721:Property names should not match get methods", Justification = "PDF Specification.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Abbreviation")]
        public IList<double?>? EntryO
        {
            get
            {
                {
                    // The items are nullable doubles, so an item that does not convert can appear
                    // as null in the list.
                    mEntryO ??= GetAtomicArrayElement<double?>("O", false, AtomicTypes.Numbers);
                    return mEntryO;
                }
            }
            set
            {
                mEntryO = SetAtomicArrayElement("O", AtomicTypes.Numbers, mEntryO, value);
            }
        }

        /// <summary>
        /// Gets or sets the protective opacity that controls the colour of faces of
        /// three-dimensional (3D) geometry near the planes that have faces on both sides.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Design", "CA1721:Property names should not match get methods", Justification = "PDF Specification.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Abbreviation")]
        public double? EntryPO
        {
            get
            {
                return GetReal("PO");
            }
            set
            {
                SetReal("PO", value);
            }
        }

        /// <summary>
        /// Gets or sets the protective colour that controls the colour of faces of
        /// three-dimensional (3D) geometry near the planes that have faces on both sides.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Design", "CA1721:Property names should not match get methods", Justification = "PDF Specification.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Abbreviation")]
        public ArrayElement<Element>? EntryPC
        {
            get
            {
                {
                    // The false arguments and AutodetectFactory match the setter exactly; if they
                    // differ, reads and writes of PC would not treat the entry the same way.
                    mEntryPC ??= GetArrayElement("PC", false, false, false, ElementFactories.AutodetectFactory);
                    return mEntryPC;
                }
            }
            set
            {
                mEntryPC = SetArrayElement("PC", false, false, false, ElementFactories.AutodetectFactory, value);
            }
        }

        /// <summary>
        /// Gets or sets lthe flag controlling how faces with two sides will be
        /// shown on cross section. If false will cause both sides of planar faces
        /// to be treated as interacting with the section while otherwise the faces
        /// will be treated as one-sided and the cross sectioning logic will be based on
        /// the direction in which the face presents itself to the plane.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Design", "CA1721:Property names should not match get methods", Justification = "PDF Specification.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Abbreviation")]
        public bool? EntryIV
        {
            get
            {
                return GetBool("IV");
            }
            set
            {
                SetBool("IV", value);
            }
        }

        /// <summary>
        /// Gets or sets the interior colour that controls the colour of faces of
        /// three-dimensional (3D) geometry that overlap the side of the plane
        /// facing away from the camera (depth set to 1.0).
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Design", "CA1721:Property names should not match get methods", Justification = "PDF Specification.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Abbreviation")]
        public ArrayElement<Element>? EntryIC
        {
            get
            {
                {
                    mEntryIC ??= GetArrayElement("IC", false, false, false, ElementFactories.AutodetectFactory);
                    return mEntryIC;
                }
            }
            set
            {
                mEntryIC = SetArrayElement("IC", false, false, false, ElementFactories.AutodetectFactory, value);
            }
        }

        /// <summary>
        /// Gets or sets the flag controlling generation of separate outputs of interior
        /// and protective faces for the 3D submit action.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Design", "CA1721:Property names should not match get methods", Justification = "PDF Specification.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Abbreviation")]
        public bool? EntryST
        {
            get
            {
                return GetBool("ST");
            }
            set
            {
                SetBool("ST", value);
            }
        }

        /// <summary>
        /// Gets or sets the flag controlling the availability of the compare depth measurement tool.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Design", "CA1721:Property names should not match get methods", Justification = "PDF Specification.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Abbreviation")]
        public bool? EntrySC
        {
            get
            {
                return GetBool("SC");
            }
            set
            {
                SetBool("SC", value);
            }
        }

        /// <summary>
        /// Clears internal cache but doesn't affect the atom held by this object.
        /// </summary>
        public override void ClearCache()
        {
            // Every cached array wrapper is dropped here; a new array field must be added too, or
            // it will outlive a change to the atom.
            base.ClearCache();
            mEntryC = null;
            mEntryO = null;
            mEntryPC = null;
            mEntryIC = null;
        }
    }
}
