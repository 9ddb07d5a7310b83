using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// ABCpdf facade wrapper class equivalent to SoundObjectStream
	/// </summary>
	/// <remarks>
	/// This ABCpdf class is a wrapper on SoundObjectStream, which is an Adobe PDF type,
	/// for manipulating that object's data and resources.
	/// </remarks>
    public class SoundObjectStreamElement  : Element
	{
        /// <summary>
        /// Cached wrapper for the processing-parameters entry, filled lazily and emptied by
        /// ClearCache.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryCP;

        /// <summary>
        /// Initializes a new instance of the SoundObjectStreamElement class.
        /// </summary>
        public SoundObjectStreamElement()   { Indirect = true; }

        /// <summary>
        /// Initializes a new instance of the SoundObjectStreamElement class
        /// using the specified atom and host object.
        /// </summary>
        /// <remarks>
        /// To avoid creating duplicate objects when the atom belongs to an object which already 
        /// exists in the document being processed, assign host as the object which owns atom.
        /// Conversely, creating a completely new PDF element which is either not related or not
        /// yet related to an existing object, assign SoundObjectStreamElement to a new object
        /// entirely, for example Doc.AddImageObject(). 
        /// </remarks>
        /// <param name="atom">The atom to assign to SoundObjectStreamElement.</param>
        /// <param name="host">The object hosting the atom.</param>
        public SoundObjectStreamElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))
            {
                // A failed Assign is turned into an ArgumentException, which also covers an atom
                // that is not a stream.
                throw new ArgumentException(am.bkj(1512992882));
            }
        }

        /// <summary>
        /// Initializes a new instance of the SoundObjectStreamElement class
        /// using the specified indirect object.
        /// </summary>
        /// <param name="obj">An indirect object</param>
        public SoundObjectStreamElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException(am.bkj(1512992830));
            }
        }

        /// <summary>
        /// Initializes a new instance of the SoundObjectStreamElement class
        /// and creates an indirect object wrapper, independent of
        /// any existing document structure.
        /// </summary>
        /// <param name="relation">An element in the document with which to share a relationship</param>
        /// <param name="options">Indirect or Direct object creation options</param>
        public SoundObjectStreamElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // The parameterless constructor has already made this element indirect. Only an
            // explicit Direct overrides that, before Create builds the object.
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
        /// A new sound object is always created as a stream in the host's document, because Assign
        /// below rejects anything that is not a stream.
        /// </summary>
        protected override void Create(IndirectObject host)
        {
            Assign(new StreamObject(host.Soup));
        }

        /// <summary>
        /// Assign an indirect object type and populate.
        /// </summary>
        /// <param name="atom">An atom value which should be assigned to this element.</param>
        /// <param name="host">The original host indirect object.</param>
        /// <returns>True if the element is successfully assigned.</returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Binding succeeds only if the base accepts the atom and the resulting object is a
            // StreamObject. A plain dictionary fails here.
            return base.Assign(atom, host) && Object is StreamObject;
        }

/// <summary>
/// Clone SoundObjectStreamElement to a new object preserving any indirect relationship.
/// </summary>
/// <returns>A clone of the SoundObjectStreamElement object</returns>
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
///                 clonedDoc.Save(@".\_data\output\cloned_SoundObjectStreamElement.pdf");
///             }
///         }
///     }
/// }
/// </code>
/// This example cloned the CatalogElement element but the same approach could be used
/// to copy many different objects.
/// </example>
		public override object Clone()
		{
			// The clone keeps this element's Indirect flag, so the stream stays an indirect
			// object.
			return Element.Clone<SoundObjectStreamElement>(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        { 
            base.GetRequiredEntries(entries); 
            // The sampling-rate entry is the only key this type adds to the base's required list.
            entries.AddRange(new string[] { am.bkj(1512987189) });
        }

        /// <summary>
        /// Return the minimum version of PDF which supports a particular entry
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // Keys are looked up in order: the base class, then the stream dictionary's own keys,
            // then the sound keys below. So a stream key such as a length or filter gets its
            // version from the stream element.
            PDFVersion rs = base.GetEntryVersion(entry);
            if (rs != PDFVersion.Unknown) { return rs; }
            StreamElement se = StreamElement;
            if (se != null)
            {
                rs = se.GetEntryVersion(entry);
                    // Only a known version stops the search; Unknown falls through to the sound
                    // keys.
                    if (rs != PDFVersion.Unknown) { return rs; }
            }
            if (entry == am.bkj(1512978064))                 { return PDFVersion.PDF10; }
            if (entry == am.bkj(1512987189))                 { return PDFVersion.PDF10; }
            if (entry == am.bkj(1512994742))         { return PDFVersion.PDF10; }
            if (entry == am.bkj(1512982751))                { return PDFVersion.PDF10; }
            if (entry == am.bkj(1512994373))                 { return PDFVersion.PDF10; }
            if (entry == am.bkj(1513011843))                { return PDFVersion.PDF10; }
            if (entry == am.bkj(1513008564))                { return PDFVersion.PDF10; }
            return rs;
        }

        /// <summary>
        /// Validate SoundObjectStreamElement
        /// </summary>
        /// <param name="validation">A validation context for the validation</param>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) { return; }
                base.Validate(validation);
                ValidationContext = validation;
                var stream = StreamElement;
                // The stream is validated before the sound entries. A missing stream is reported
                // as a missing required entry, because without it there is no sample data.
                if (stream != null) { stream.Validate(validation); }
                if (stream == null) { validation.ReportMissingRequiredEntry(); }
                validation.Start(am.bkj(1512978064));
                var entryType = EntryType;
                // The type entry may be absent. Only a value other than the string built from the
                // sound key is reported.
                if (entryType != null && entryType != am.bkj(1512993207)) { validation.ReportIncorrectEntryValue(entryType); }
                validation.Start(am.bkj(1512987189));
                // The sampling rate must be present. Its value is not range-checked here.
                if (EntryR == null) { validation.ReportMissingRequiredEntry(); }
                validation.Start(am.bkj(1512994742));
                #pragma warning disable CS0168
                // Channel count is read so that a malformed value throws into the catch, but no
                // bound is enforced.
                var entryC = EntryC;
                #pragma warning restore CS0168
                validation.Start(am.bkj(1512982751));
                #pragma warning disable CS0168
                var entryB = EntryB;
                #pragma warning restore CS0168
                validation.Start(am.bkj(1512994373));
                var entryE = EntryE;
                // The encoding must be absent or one of exactly three accepted names. Any other
                // value is reported as written.
                if (entryE != am.bkj(1513017579) && entryE != am.bkj(1513017569) && entryE != am.bkj(1513017586) && entryE != null) { validation.ReportIncorrectEntryValue(entryE); }
                validation.Start(am.bkj(1513011843));
                #pragma warning disable CS0168
                var entryCO = EntryCO;
                #pragma warning restore CS0168
                validation.Start(am.bkj(1513008564));
                var cp = EntryCP;
                // The parameters entry is only marked as seen, not validated, so its reference
                // counts as reached without further checks.
                if (cp != null && ValidationContext != null) { ValidationContext.Seen(cp.Ref); }
            }
            catch(Exception ex)
            {
                // A failure while reading any sound entry is reported against this stream instead
                // of ending the whole validation.
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// Returns the reassembled StreamElement which encapsulates
        /// the PDF element and enables byte array manipulation against its content.
        /// </summary>
        public StreamElement StreamElement
        {
            get
            {
                // Each access calls GetStreamElement, so this property does no caching of its own.
                return GetStreamElement();
            }
        }

        /// <summary>
        /// [Required][raw]   name
        /// Gets or sets Type entry.Must be `Sound`.
        /// </summary>
        public string EntryType
        {
            get
            {
                return this.GetName(am.bkj(1512978064));
            }
            set
            {
                this.SetName(am.bkj(1512978064), value);
            }
        }

        /// <summary>
        /// [Required][raw]   real
        /// Gets or sets R entry.The sampling rate, in samples per second.
        /// </summary>
        public double? EntryR
        {
            get
            {
                // An absent rate reads as null, and the validator reports it as missing.
                return this.GetReal(am.bkj(1512987189));
            }
            set
            {
                this.SetReal(am.bkj(1512987189), value);
            }
        }

        /// <summary>
        /// [Optional][raw]   integer
        /// Gets or sets C entry.The number of sound channels.
        /// </summary>
        public int? EntryC
        {
            get
            {
                return this.GetNum(am.bkj(1512994742));
            }
            set
            {
                this.SetNum(am.bkj(1512994742), value);
            }
        }

        /// <summary>
        /// [Optional][default=8][raw]   integer
        /// Gets or sets B entry.The number of bits per sample value per channel.
        /// </summary>
        public int? EntryB
        {
            get
            {
                // An absent value returns null; the format default of 8 bits is not filled in.
                return this.GetNum(am.bkj(1512982751));
            }
            set
            {
                this.SetNum(am.bkj(1512982751), value);
            }
        }

        /// <summary>
        /// [Optional][default=Raw][raw]   name
        /// Gets or sets E entry. The encoding format for the sample data.
        /// </summary>
        public string EntryE
        {
            get
            {
                // An absent encoding returns null; the validator accepts that.
                return this.GetName(am.bkj(1512994373));
            }
            set
            {
                this.SetName(am.bkj(1512994373), value);
            }
        }

        /// <summary>
        /// [Optional][raw]   name
        /// Gets or sets CO entry. A suggested external sound processing package to which the sound
        /// data should be passed.
        /// </summary>
        public string EntryCO
        {
            get
            {
                return this.GetName(am.bkj(1513011843));
            }
            set
            {
                this.SetName(am.bkj(1513011843), value);
            }
        }

        /// <summary>
        /// [Optional][raw] Gets or sets CP entry. A parameter dictionary specifying sound
        /// processing options.
        /// </summary>
        public Element EntryCP
        {
            get
            {
                // False allows the parameters to be stored inline or by reference. A null result
                // is not cached, so later reads retry.
                if (mEntryCP == null) { mEntryCP = GetElement<Element>(am.bkj(1513008564), false, null); }
                return mEntryCP;
            }
            set
            {
                // The cache holds what SetElement returns, which matches the stored entry.
                mEntryCP = SetElement<Element>(am.bkj(1513008564), false, null, value);
            }
        }

        /// <summary>
        /// Clear memory cache for the object.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // Only the parameters cache belongs to this type; the base clears the rest.
            mEntryCP = null;
        }
    }
}
