using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// ABCpdf facade wrapper class equivalent to SoundAnnotation
	/// </summary>
	/// <remarks>
	/// This ABCpdf class is a wrapper on SoundAnnotation, which is an Adobe PDF type,
	/// for manipulating that object's data and resources.
	/// </remarks>
    public class SoundAnnotationElement  : MarkupAnnotationElement
	{
        /// <summary>
        /// Cached sound stream wrapper, filled lazily by EntrySound and emptied by ClearCache.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected SoundObjectStreamElement mEntrySound;

        /// <summary>
        /// Initializes a new instance of the SoundAnnotationElement class.
        /// </summary>
        public SoundAnnotationElement()   { Indirect = true; }

        /// <summary>
        /// Initializes a new instance of the SoundAnnotationElement class
        /// using the specified atom and host object.
        /// </summary>
        /// <remarks>
        /// To avoid creating duplicate objects when the atom belongs to an object which already 
        /// exists in the document being processed, assign host as the object which owns atom.
        /// Conversely, creating a completely new PDF element which is either not related or not
        /// yet related to an existing object, assign SoundAnnotationElement to a new object
        /// entirely, for example Doc.AddImageObject(). 
        /// </remarks>
        /// <param name="atom">The atom to assign to SoundAnnotationElement.</param>
        /// <param name="host">The object hosting the atom.</param>
        public SoundAnnotationElement(Atom atom, IndirectObject host) : this()
        {
            // A failed Assign becomes an ArgumentException, so a constructed instance is always
            // bound to an atom.
            if (!Assign(atom, host))
            {
                throw new ArgumentException(am.bkj(1512992882));
            }
        }

        /// <summary>
        /// Initializes a new instance of the SoundAnnotationElement class
        /// using the specified indirect object.
        /// </summary>
        /// <param name="obj">An indirect object</param>
        public SoundAnnotationElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException(am.bkj(1512992830));
            }
        }

        /// <summary>
        /// Initializes a new instance of the SoundAnnotationElement class
        /// and creates an indirect object wrapper, independent of
        /// any existing document structure.
        /// </summary>
        /// <param name="relation">An element in the document with which to share a relationship</param>
        /// <param name="options">Indirect or Direct object creation options</param>
        public SoundAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // The parameterless constructor has already made this element indirect, so Default
            // keeps it indirect. Only Direct turns that off, and it must be decided before Create
            // runs.
            if (options == CreationOptions.Indirect)
            {
                Indirect = true;
            }
            if (options == CreationOptions.Direct)
            {
                Indirect = false;
            }
            // The new object joins relation's document through its Host. A null relation throws.
            Create(relation.Host);
        }

/// <summary>
/// Clone SoundAnnotationElement to a new object preserving any indirect relationship.
/// </summary>
/// <returns>A clone of the SoundAnnotationElement object</returns>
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
///                 clonedDoc.Save(@".\_data\output\cloned_SoundAnnotationElement.pdf");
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
			// The clone keeps this element's Indirect setting, so an indirect annotation stays
			// referenced rather than inlined.
			return Element.Clone<SoundAnnotationElement>(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        { 
            base.GetRequiredEntries(entries); 
            // The subtype and the sound entry are always required, on top of whatever the markup
            // annotation base needs.
            entries.AddRange(new string[] { am.bkj(1512964490), am.bkj(1512993207) });
        }

        /// <summary>
        /// Return the minimum version of PDF which supports a particular entry
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // Inherited annotation keys are resolved by the base. Only keys it reports as Unknown
            // reach this type's checks.
            PDFVersion rs = base.GetEntryVersion(entry);
            if (rs != PDFVersion.Unknown) { return rs; }
            if (entry == am.bkj(1512964490))                { return PDFVersion.PDF10; }
            if (entry == am.bkj(1512993207))                 { return PDFVersion.PDF10; }
            if (entry == am.bkj(1512998614))                   { return PDFVersion.PDF10; }
            // A key this type does not know stays Unknown for the caller to handle.
            return rs;
        }

        /// <summary>
        /// Validate SoundAnnotationElement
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
                // The context is assigned only after base validation, so the base's own checks are
                // not affected by it. It is cleared in finally.
                ValidationContext = validation;
                validation.Start(am.bkj(1512964490));
                if (EntrySubtype == null) { validation.ReportMissingRequiredEntry(); }
                // The subtype must equal the string built from the sound entry's own key. Any
                // other value is reported as written.
                if (EntrySubtype != null && EntrySubtype != am.bkj(1512993207)) { validation.ReportIncorrectEntryValue(EntrySubtype); }
                validation.Start(am.bkj(1512993207));
                var sound = EntrySound;
                if (sound == null) { validation.ReportMissingRequiredEntry(); }
                if (sound != null)
                {
                    // The sound must be an indirect object. An inline stream is reported, yet its
                    // contents are still validated.
                    if (sound.Ref == null && ValidationContext != null) { ValidationContext.ReportNotIndirectObject(); }
                    sound.Validate(validation);
                }
                validation.Start(am.bkj(1512998614));
                #pragma warning disable CS0168
                // The icon name is read but not checked against a list. Reading it still lets a
                // malformed value throw into the catch.
                var entryName = EntryName;
                #pragma warning restore CS0168
            }
            catch(Exception ex)
            {
                // Exceptions while reading entries become validation reports, so the surrounding
                // document validation continues.
                validation.ReportException(this, ex);
            }
            finally
            {
                // The per-call context is dropped before Finish so it cannot leak into later
                // calls.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// [Required][raw] Gets or sets Sound entry.
        /// </summary>
        public SoundObjectStreamElement EntrySound
        {
            get
            {
                // True requests the sound as an indirect object. A null result is not cached, so
                // each access retries the lookup.
                if (mEntrySound == null) { mEntrySound = GetElement<SoundObjectStreamElement>(am.bkj(1512993207), true, null); }
                return mEntrySound;
            }
            set
            {
                // The cache takes what SetElement returns, keeping it in step with the stored
                // entry. Null removes the entry.
                mEntrySound = SetElement<SoundObjectStreamElement>(am.bkj(1512993207), true, null, value);
            }
        }

        /// <summary>
        /// [Optional][raw]   name (Optional; PDF 1.2)
        /// Gets or sets Name entry. The name of an icon that is used in displaying
        /// the annotation. Only the sound icons listed in Table 8.25 are required,
        /// which are intended as graphical depictions that specify the nature of the
        /// associated sound. To represent microphones, speakers, and other accoutrements,
        /// it is recommended that you use the standard graphical conventions in Figure 8.22.
        /// You need not represent every possible condition in the artwork, but you
        /// must at least supply a speaker to indicate that the annotation is associated
        /// with a sound object.
        /// </summary>
        public string EntryName
        {
            get
            {
                // Returns null when the name is absent; no default icon is supplied.
                return this.GetName(am.bkj(1512998614));
            }
            set
            {
                this.SetName(am.bkj(1512998614), value);
            }
        }

        /// <summary>
        /// Clear memory cache for the object.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // After the base clears its caches, the sound wrapper is dropped so the next read
            // rebuilds it.
            mEntrySound = null;
        }
    }
}
