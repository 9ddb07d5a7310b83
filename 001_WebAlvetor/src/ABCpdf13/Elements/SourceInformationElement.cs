using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// ABCpdf facade wrapper class equivalent to SourceInformation
	/// </summary>
	/// <remarks>
	/// This ABCpdf class is a wrapper on SourceInformation, which is an Adobe PDF type,
	/// for manipulating that object's data and resources.
	/// </remarks>
    public class SourceInformationElement  : Element
	{
        /// <summary>
        /// Cache for the AU entry. It holds either a plain Element around a string or a
        /// UrlAliasElement, depending on the stored form.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryAU;
        /// <summary>
        /// Cache for the command entry, filled lazily and emptied by ClearCache.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected WebCaptureCommandElement mEntryC;

        /// <summary>
        /// Initializes a new instance of the SourceInformationElement class.
        /// </summary>
        public SourceInformationElement() { }

        /// <summary>
        /// Initializes a new instance of the SourceInformationElement class
        /// using the specified atom and host object.
        /// </summary>
        /// <remarks>
        /// To avoid creating duplicate objects when the atom belongs to an object which already 
        /// exists in the document being processed, assign host as the object which owns atom.
        /// Conversely, creating a completely new PDF element which is either not related or not
        /// yet related to an existing object, assign SourceInformationElement to a new object
        /// entirely, for example Doc.AddImageObject(). 
        /// </remarks>
        /// <param name="atom">The atom to assign to SourceInformationElement.</param>
        /// <param name="host">The object hosting the atom.</param>
        public SourceInformationElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))
            {
                // A failed Assign becomes an ArgumentException, so a constructed instance is
                // always bound to a dictionary.
                throw new ArgumentException(am.bkj(1512992882));
            }
        }

        /// <summary>
        /// Initializes a new instance of the SourceInformationElement class
        /// using the specified indirect object.
        /// </summary>
        /// <param name="obj">An indirect object</param>
        public SourceInformationElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException(am.bkj(1512992830));
            }
        }

        /// <summary>
        /// Initializes a new instance of the SourceInformationElement class
        /// and creates an indirect object wrapper, independent of
        /// any existing document structure.
        /// </summary>
        /// <param name="relation">An element in the document with which to share a relationship</param>
        /// <param name="options">Indirect or Direct object creation options</param>
        public SourceInformationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // This constructor leaves Indirect unset by default, so only an explicit option
            // decides it before Create runs.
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
        /// Assign a dictionary type and populate.
        /// </summary>
        /// <param name="atom">An atom value which should be assigned to this element.</param>
        /// <param name="host">The original host indirect object.</param>
        /// <returns>True if the element is successfully assigned.</returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Binding succeeds only when the atom is a dictionary. A stream or scalar is refused
            // even if the base accepts it.
            return base.Assign(atom, host) && Atom is DictAtom;
        }

/// <summary>
/// Clone SourceInformationElement to a new object preserving any indirect relationship.
/// </summary>
/// <returns>A clone of the SourceInformationElement object</returns>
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
///                 clonedDoc.Save(@".\_data\output\cloned_SourceInformationElement.pdf");
///             }
///         }
///     }
/// }
/// </code>
/// This example cloned the CatalogElement element but the same approach could be used
/// to copy many different dictionaries.
/// </example>
		public override object Clone()
		{
			// Passing the current Indirect flag keeps an inline dictionary inline in the clone.
			return Element.Clone<SourceInformationElement>(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        { 
            base.GetRequiredEntries(entries); 
            // AU is the only entry this type adds to the required list.
            entries.AddRange(new string[] { am.bkj(1513017545) });
        }

        /// <summary>
        /// Return the minimum version of PDF which supports a particular entry
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // Base keys are resolved first; only an Unknown result reaches this type's own keys.
            PDFVersion rs = base.GetEntryVersion(entry);
            if (rs != PDFVersion.Unknown) { return rs; }
            if (entry == am.bkj(1513017545))              { return PDFVersion.PDF10; }
            if (entry == am.bkj(1512998790))               { return PDFVersion.PDF10; }
            if (entry == am.bkj(1512994373))              { return PDFVersion.PDF10; }
            if (entry == am.bkj(1512988249))               { return PDFVersion.PDF10; }
            if (entry == am.bkj(1512994742))            { return PDFVersion.PDF10; }
            // A key this type does not know stays Unknown.
            return rs;
        }

        /// <summary>
        /// Validate SourceInformationElement
        /// </summary>
        /// <param name="validation">A validation context for the validation</param>
        public override void Validate(Validation validation)
        {
            try
            {
                // If Start declines this element, the method returns immediately, and finally
                // still calls Finish.
                if (!validation.Start(this)) { return; }
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkj(1513017545));
                // AU may be a string or a dictionary. Either form goes through the element's own
                // Validate.
                var au = EntryAU;
                if (au != null && au.Atom is StringAtom) { var auText = ((StringAtom)au.Atom).Text; }
                if (au != null && au != null) { au.Validate(validation); }
                validation.Start(am.bkj(1512998790));
                #pragma warning disable CS0168
                // The capture time, encoding and interval are read only, so a malformed value
                // throws into the catch. Their contents are not checked.
                var entryTS = EntryTS;
                #pragma warning restore CS0168
                validation.Start(am.bkj(1512994373));
                #pragma warning disable CS0168
                var entryE = EntryE;
                #pragma warning restore CS0168
                validation.Start(am.bkj(1512988249));
                #pragma warning disable CS0168
                var entryS = EntryS;
                #pragma warning restore CS0168
                validation.Start(am.bkj(1512994742));
                var controls = EntryC;
                if (controls != null)
                {
                    // The command entry must be indirect. An inline dictionary is reported, but
                    // its contents are still validated.
                    if (controls.Ref == null && ValidationContext != null) { ValidationContext.ReportNotIndirectObject(); }
                    controls.Validate(validation);
                }
            }
            catch(Exception ex)
            {
                // Errors raised while reading entries are recorded against this element so
                // validation of the document continues.
                validation.ReportException(this, ex);
            }
            finally
            {
                // The context is cleared before Finish so it cannot outlive this call.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// [Required][raw] Gets or sets AU entry.
        /// </summary>
        public Element EntryAU
        {
            get
            {
                if (mEntryAU == null)
                {
                    // The raw atom may be a reference. It is resolved first to learn whether AU
                    // holds a string or a dictionary.
                    Atom a = DictAtom[am.bkj(1513017545)];
                    Atom resolved = Host.Resolve(a);
                    // If nothing resolves, the cache stays null and the getter returns null; the
                    // next read tries again.
                    if (resolved != null)
                    {
                        // For a string, the unresolved atom is wrapped, so a reference remains a
                        // reference. Anything else is read as a URL alias dictionary.
                        if (resolved is StringAtom)
                        { mEntryAU = new Element(a, Host); }
                        else { mEntryAU = GetElement<UrlAliasElement>(am.bkj(1513017545), false, null); }
                    }
                }
                // The cached form is not re-checked against the dictionary. After AU changes
                // outside this property, call ClearCache to see the new form.
                return mEntryAU;
            }
            set
            {
                // A string value is stored through the autodetect factory so the string form is
                // kept rather than being forced into a dictionary type.
                if (value != null && value.Atom is StringAtom)
                {
                    mEntryAU = SetElement<Element>(am.bkj(1513017545), false, ElementFactories.AutodetectFactory, value);
                }
                else if (value is UrlAliasElement)
                { mEntryAU = SetElement<UrlAliasElement>(am.bkj(1513017545), false, null, value as UrlAliasElement); }
                else if (value != null)
                {
                    // Any other element type is stored through autodetection. Null falls to the
                    // last branch and removes the entry.
                    mEntryAU = SetElement<Element>(am.bkj(1513017545), false, ElementFactories.AutodetectFactory, value);
                }
                else { mEntryAU = SetElement<Element>(am.bkj(1513017545), false, null, null); }
            }
        }

        /// <summary>
        /// [Optional][raw]   text string
        /// Gets or sets TS entry.Date and time of the last capture.
        /// </summary>
        public string EntryTS
        {
            get
            {
                // Returns null when absent. The text is handed back as stored; no date parsing is
                // done.
                return this.GetString(am.bkj(1512998790));
            }
            set
            {
                this.SetString(am.bkj(1512998790), value);
            }
        }

        /// <summary>
        /// [Optional][raw]   byte_string
        /// Gets or sets E entry. Encoding of the parameters that where used
        /// for capture. Standard is `URLEncoded` for application/x-www-
        /// form-urlencoded.
        /// </summary>
        public string EntryE
        {
            get
            {
                // Read as a string, not as a name, so a value stored as a name may not come back
                // through this getter.
                return this.GetString(am.bkj(1512994373));
            }
            set
            {
                this.SetString(am.bkj(1512994373), value);
            }
        }

        /// <summary>
        /// [Optional][raw]   byte
        /// Gets or sets S entry. Number of seconds between last capture and the last expected
        /// capture. Capture should occur within a random offset of _/- 10%.
        /// </summary>
        public int? EntryS
        {
            get
            {
                // Returns null when absent; a non-integer value is not rounded here.
                return this.GetNum(am.bkj(1512988249));
            }
            set
            {
                this.SetNum(am.bkj(1512988249), value);
            }
        }

        /// <summary>
        /// [Optional][raw] Gets or sets C entry.
        /// </summary>
        public WebCaptureCommandElement EntryC
        {
            get
            {
                // True asks for the command dictionary as an indirect object, which matches the
                // validator's indirect check.
                if (mEntryC == null) { mEntryC = GetElement<WebCaptureCommandElement>(am.bkj(1512994742), true, null); }
                return mEntryC;
            }
            set
            {
                // The cache takes what SetElement returns so it matches the stored entry.
                mEntryC = SetElement<WebCaptureCommandElement>(am.bkj(1512994742), true, null, value);
            }
        }

        /// <summary>
        /// Clear memory cache for the object.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // Both caches are dropped, so the next reads rebuild them, including the
            // string-or-dictionary choice for AU.
            mEntryAU = null;
            mEntryC = null;
        }
    }
}
