using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// ABCpdf facade wrapper class equivalent to SoundAction
	/// </summary>
	/// <remarks>
	/// This ABCpdf class is a wrapper on SoundAction, which is an Adobe PDF type,
	/// for manipulating that object's data and resources.
	/// </remarks>
    public class SoundActionElement  : ActionElement
	{
        /// <summary>
        /// Cached wrapper for the sound entry. The getter fills it on first read, and ClearCache
        /// empties it so the next read rebuilds it from the dictionary.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected SoundObjectStreamElement mEntrySound;

        /// <summary>
        /// Initializes a new instance of the SoundActionElement class.
        /// </summary>
        public SoundActionElement() { }

        /// <summary>
        /// Initializes a new instance of the SoundActionElement class
        /// using the specified atom and host object.
        /// </summary>
        /// <remarks>
        /// To avoid creating duplicate objects when the atom belongs to an object which already 
        /// exists in the document being processed, assign host as the object which owns atom.
        /// Conversely, creating a completely new PDF element which is either not related or not
        /// yet related to an existing object, assign SoundActionElement to a new object
        /// entirely, for example Doc.AddImageObject(). 
        /// </remarks>
        /// <param name="atom">The atom to assign to SoundActionElement.</param>
        /// <param name="host">The object hosting the atom.</param>
        public SoundActionElement(Atom atom, IndirectObject host) : this()
        {
            // Assign reports failure by returning false rather than throwing. The constructor
            // turns that into an ArgumentException, so no caller ever gets an instance that is not
            // bound to an atom.
            if (!Assign(atom, host))
            {
                throw new ArgumentException(am.bkj(1512992882));
            }
        }

        /// <summary>
        /// Initializes a new instance of the SoundActionElement class
        /// using the specified indirect object.
        /// </summary>
        /// <param name="obj">An indirect object</param>
        public SoundActionElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException(am.bkj(1512992830));
            }
        }

        /// <summary>
        /// Initializes a new instance of the SoundActionElement class
        /// and creates an indirect object wrapper, independent of
        /// any existing document structure.
        /// </summary>
        /// <param name="relation">An element in the document with which to share a relationship</param>
        /// <param name="options">Indirect or Direct object creation options</param>
        public SoundActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // With CreationOptions.Default, Indirect keeps whatever the parameterless constructor
            // left. Only the explicit options override it, and the override must happen before
            // Create so the new object is built in the chosen form.
            if (options == CreationOptions.Indirect)
            {
                Indirect = true;
            }
            if (options == CreationOptions.Direct)
            {
                Indirect = false;
            }
            // Only relation's Host is used, so the new object is created in the same document as
            // relation. A null relation throws here.
            Create(relation.Host);
        }

/// <summary>
/// Clone SoundActionElement to a new object preserving any indirect relationship.
/// </summary>
/// <returns>A clone of the SoundActionElement object</returns>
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
///                 clonedDoc.Save(@".\_data\output\cloned_SoundActionElement.pdf");
///             }
///         }
///     }
/// }
/// </code>
/// This example cloned the CatalogElement element but the same approach could be used
/// to copy many different action types.
/// </example>
		public override object Clone()
		{
			// Passing Indirect keeps the clone indirect when this element is indirect, so it is
			// referenced rather than copied inline.
			return Element.Clone<SoundActionElement>(this, Indirect);
        }

        /// <summary>
        /// The base entries are added first, then the two entries this type always needs. The list
        /// is appended to, never cleared, so callers can collect entries across the whole
        /// hierarchy.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        { 
            base.GetRequiredEntries(entries); 
            entries.AddRange(new string[] { am.bkj(1512988249), am.bkj(1512993207) });
        }

        /// <summary>
        /// Return the minimum version of PDF which supports a particular entry
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // The base class answers first for inherited entries. This type's own keys are only
            // checked when the base returns Unknown, so nothing here can change a base entry's
            // version.
            PDFVersion rs = base.GetEntryVersion(entry);
            if (rs != PDFVersion.Unknown) { return rs; }
            if (entry == am.bkj(1512988249))              { return PDFVersion.PDF10; }
            if (entry == am.bkj(1512993207))              { return PDFVersion.PDF10; }
            if (entry == am.bkj(1513005999))              { return PDFVersion.PDF10; }
            if (entry == am.bkj(1513005967))             { return PDFVersion.PDF10; }
            if (entry == am.bkj(1513005894))               { return PDFVersion.PDF10; }
            if (entry == am.bkj(1513018141))                 { return PDFVersion.PDF10; }
            // A key this type does not know falls through as Unknown.
            return rs;
        }

        /// <summary>
        /// Validate SoundActionElement
        /// </summary>
        /// <param name="validation">A validation context for the validation</param>
        public override void Validate(Validation validation)
        {
            try
            {
                // When Start declines this element, validation stops here, but the finally block
                // still clears the context and calls Finish.
                if (!validation.Start(this)) { return; }
                base.Validate(validation);
                // Set after base validation so that nested reports such as ReportNotIndirectObject
                // go to this run. It is cleared in finally so it never outlives the call.
                ValidationContext = validation;
                validation.Start(am.bkj(1512988249));
                if (EntryS == null) { validation.ReportMissingRequiredEntry(); }
                // The expected value is built from the same key as the sound entry, so the entry
                // name and the required type value are one string.
                if (EntryS != null && EntryS != am.bkj(1512993207)) { validation.ReportIncorrectEntryValue(EntryS); }
                validation.Start(am.bkj(1512993207));
                var sound = EntrySound;
                if (sound == null) { validation.ReportMissingRequiredEntry(); }
                if (sound != null)
                {
                    // The sound stream must be an indirect object. A null Ref means it is stored
                    // inline, which is reported without stopping the nested check below.
                    if (sound.Ref == null && ValidationContext != null) { ValidationContext.ReportNotIndirectObject(); }
                    // The stream is still validated after the indirect report, so problems inside
                    // it are listed too.
                    sound.Validate(validation);
                }
                validation.Start(am.bkj(1513005999));
                var entryVolume = EntryVolume;
                // Volume must lie in 0..1. An absent entry reads as null, and null compares false
                // against both bounds, so absence is never reported. For example, 1.5 is reported
                // and 0.5 is not.
                if (entryVolume < 0) { validation.ReportIncorrectEntryValue(entryVolume.ToString()); }
                if (entryVolume > 1) { validation.ReportIncorrectEntryValue(entryVolume.ToString()); }
                validation.Start(am.bkj(1513005967));
                #pragma warning disable CS0168
                // This value is only read, never range-checked. Reading it still runs the getter,
                // so a malformed value throws and is reported by the catch below.
                var entrySynchronous = EntrySynchronous;
                #pragma warning restore CS0168
                validation.Start(am.bkj(1513005894));
                #pragma warning disable CS0168
                var entryRepeat = EntryRepeat;
                #pragma warning restore CS0168
                validation.Start(am.bkj(1513018141));
                #pragma warning disable CS0168
                var entryMix = EntryMix;
                #pragma warning restore CS0168
            }
            catch(Exception ex)
            {
                // A failure while reading any entry is reported against this element instead of
                // escaping, so one bad entry does not end validation of the rest of the document.
                validation.ReportException(this, ex);
            }
            finally
            {
                // The context is cleared before Finish so that nothing reports into this element's
                // scope after it ends.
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
                // True asks for the sound as an indirect object. A missing entry leaves the cache
                // null, so every read repeats the lookup until the entry exists.
                if (mEntrySound == null) { mEntrySound = GetElement<SoundObjectStreamElement>(am.bkj(1512993207), true, null); }
                return mEntrySound;
            }
            set
            {
                // The cache takes what SetElement returns rather than the value passed in, so it
                // matches what the dictionary now holds. Setting null clears both.
                mEntrySound = SetElement<SoundObjectStreamElement>(am.bkj(1512993207), true, null, value);
            }
        }

        /// <summary>
        /// [Optional][default=1.0][raw]   real (Optional; PDF 1.2)
        /// Gets or sets Volume entry.
        /// </summary>
        public double? EntryVolume
        {
            get
            {
                // An absent entry returns null; the format default of 1.0 is not filled in here.
                return this.GetReal(am.bkj(1513005999));
            }
            set
            {
                this.SetReal(am.bkj(1513005999), value);
            }
        }

        /// <summary>
        /// [Optional][default=false][raw]   boolean (Optional; PDF 1.2)
        /// Gets or sets Synchronous entry. This flag specifies whether the sound should
        /// be played synchronously before moving on to the next action.If a new sound
        /// is started synchronously while another sound is already being played
        /// asynchronously, the asynchronous sound stops as soon as the synchronous sound starts.
        /// </summary>
        public bool? EntrySynchronous
        {
            get
            {
                return this.GetBool(am.bkj(1513005967));
            }
            set
            {
                this.SetBool(am.bkj(1513005967), value);
            }
        }

        /// <summary>
        /// [Optional][default=false][raw]   boolean (Optional; PDF 1.2)
        /// Gets or sets Repeat entry. This flag specifies whether the sound should
        /// repeat continuously until another sound is played.If this flag is true,
        /// a nonrepeating sound within an annotation's AP stream may continue playing
        /// after its appearance state has changed. This feature may be removed in the future.
        /// </summary>
        public bool? EntryRepeat
        {
            get
            {
                return this.GetBool(am.bkj(1513005894));
            }
            set
            {
                this.SetBool(am.bkj(1513005894), value);
            }
        }

        /// <summary>
        /// [Optional][default=false][raw]   boolean (Optional; PDF 1.2)
        /// Gets or sets Mix entry. This flag specifies whether the sound should
        /// be mixed with sounds previously being played during this output session.If
        /// this flag is true, the application must maintain multichannel mixing functionality.
        /// </summary>
        public bool? EntryMix
        {
            get
            {
                return this.GetBool(am.bkj(1513018141));
            }
            set
            {
                this.SetBool(am.bkj(1513018141), value);
            }
        }

        /// <summary>
        /// Clear memory cache for the object.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // The base cache is cleared first, then this type's own. The next getter call reads
            // the dictionary afresh.
            mEntrySound = null;
        }
    }
}
