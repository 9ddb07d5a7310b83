using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Operations;
#nullable enable
namespace WebAlvetor.ABCpdf13.Elements
{
    /// <summary>
    /// Implementation of 3D lighting scheme element (PDF 2.0)
    /// </summary>
    public class D3DLightingSchemeElement : Element
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="D3DLightingSchemeElement"/> class.
        /// </summary>
        public D3DLightingSchemeElement()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="D3DLightingSchemeElement"/> class.
        /// </summary>
        /// <param name="atom">An atom of any type.</param>
        /// <param name="host">An <see cref="IndirectObject"/> that hosts the newly
        /// created element. May not be null.</param>
        public D3DLightingSchemeElement(Atom atom, IndirectObject host)
            : this()
        {
            // Assign requires a dictionary atom, so any other atom type throws here.
            if (!Assign(atom, host))
                throw new ArgumentException("Unable to assign atom.");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="D3DLightingSchemeElement"/> class.
        /// </summary>
        /// <param name="obj">A indirect object with a <see cref="DictAtom"/>.</param>
        public D3DLightingSchemeElement(IndirectObject obj)
            : this()
        {
            // An object that does not hold a dictionary is rejected.
            if (!Assign(obj))
                throw new ArgumentException("Unable to assign object.");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="D3DLightingSchemeElement"/> class.
        /// </summary>
        /// <param name="relation">Another related element.</param>
        /// <param name="options">Optional creation options to control how the element is
        /// constructed. The element is either created as "direct", always stored as a
        /// nested element within its parent, or "indirect", stored as an object in the
        /// base Document object list and referenced from its parent. Default is "direct".</param>
        /// <exception cref="PDFException">If some problem occurred.</exception>
        public D3DLightingSchemeElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Only explicit options change Indirect; Default keeps the value set by the base
            // class.
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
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
        public override object Clone() => Clone<D3DLightingSchemeElement>(this, Indirect);

        /// <summary>
        /// Gets the names of all entries that are required by the PDF specification.
        /// </summary>
        /// <param name="entries">The <see cref="ICollection{T}"/> that should be filled
        /// by implementors of elements. May not null.</param>
        internal override void GetRequiredEntries(List<string> entries)
        {
            // Subtype is the only required entry this class adds.
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[]
                {
                    "Subtype"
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
                "Type" or "Subtype" => PDFVersion.PDF10,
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
                if (!validation.Start(this))
                    return;
                base.Validate(validation);

                ValidationContext = validation;
                validation.Start("Type");
                string? entryType = EntryType;
                switch (entryType)
                {
                    // 3DLightingScheme is the only correct value.
                    case "3DLightingScheme":
                        break;
                    default:
                        // Type is optional; only a present value other than 3DLightingScheme is
                        // reported.
                        if (entryType is not null)
                            validation.ReportIncorrectEntryValue(entryType);
                        break;
                }
                // required
                validation.Start("Subtype");
                // Subtype is required, and its value must be one of the names listed below.
                string? entrySubtype = EntrySubtype;
                switch (entrySubtype)
                {
                    case null:
                        validation.ReportMissingRequiredEntry();
                        break;
                    // The listed names are the only values accepted; any other name is reported as
                    // incorrect, including an annotation name, even though the property text
                    // allows one.
                    case "Artwork":
                    case "Primary":
                    case "None":
                    case "White":
                    case "Day":
                    case "Night":
                    case "Hard":
                    case "Blue":
                    case "Red":
                    case "Cube":
                    case "CAD":
                    case "Headlamp":
                        break;
                    // The match is exact and case sensitive, so a name such as "day" is reported.
                    default:
                        validation.ReportIncorrectEntryValue(entrySubtype);
                        break;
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
        /// Gets or set the entry identifying the type of dictionary. Always set to 3DLightingScheme.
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
        /// Gets or sets the name of the light provider, the must be
        /// either a standard predefined configuration identifier or athe name
        /// of an annotation contained in a 3D view dictionary.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Naming", "CA1720:Identifiers should not contain type names", Justification = "PDF Specification.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Abbreviation")]
        public string? EntrySubtype
        {
            get
            {
                return GetName("Subtype");
            }
            set
            {
                SetName("Subtype", value);
            }
        }

        /// <summary>
        /// Clears internal cache but doesn't affect the atom held by this object.
        /// </summary>
        public override void ClearCache()
        {
            // This class caches no wrappers of its own, so only the base cache is cleared.
            base.ClearCache();
        }
    }
}
