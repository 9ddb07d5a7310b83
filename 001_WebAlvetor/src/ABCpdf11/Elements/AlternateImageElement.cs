using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>AlternateImageElement Class</summary>
    public class AlternateImageElement : Element
    {
        //
        // Constructors
        //

        // Base constructor to guarantee everything is initialized
        public AlternateImageElement()
        {
        }

        // construct from atom
        public AlternateImageElement(WebAlvetor.ABCpdf11.Atoms.Atom atom, IndirectObject host)
            : this()
        {
            // Fails construction rather than leave an element with no backing dictionary.
            if (Assign(atom, host) == false) throw new System.ArgumentException(am.bkj(1512992882) /*Source Atom not assigned!*/);
        }

        // construct from indirect object
        public AlternateImageElement(IndirectObject obj)
            : this()
        {
            if (Assign(obj) == false) throw new System.ArgumentException(am.bkj(1512992830) /*Source Object not assigned!*/);
        }

        // Construct from an element
        public AlternateImageElement(WebAlvetor.ABCpdf11.Elements.Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            //Apply any input creation options
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            // Indirect must be set before Create, since Create builds the element inside the
            // related element's host.
            Create(relation.Host);
        }


        /// <summary>
        /// Assigns an AlternateImageElement Atom
        /// </summary>
        public override bool Assign(WebAlvetor.ABCpdf11.Atoms.Atom atom, IndirectObject host)
        {
            // An alternate image must be a dictionary; any other atom type is rejected.
            return base.Assign(atom, host) && (Atom is WebAlvetor.ABCpdf11.Atoms.DictAtom);
        }
        /// <summary>
        /// Clones an AlternateImageElement
        /// </summary>
        public override object Clone()
        {
            return Element.Clone<AlternateImageElement>(this, Indirect);
        }

          

        /// <summary>
        /// Adds required entries to list passed in
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Image is the one required entry here.
            entries.AddRange(new string[] { am.bkj(1512994465) /*Image*/  });
        }

        /// <summary>
        /// Returns the PDF version in which a specific entry was introduced, or PDF10, if the entry has always existed or no version information exists.
        /// In case of nested elements, the version of a nested entry is returned or - if the entry is not found -
        /// base elements are scanned recursivce in the inheritance chain and an entry version collected there is returned.
        /// </summary>
        /// <returns>The PDF version in which an entry was introduced</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion entryVersion = base.GetEntryVersion(entry);
            // A version the base class knows takes precedence over the entries below.
            if (entryVersion != PDFVersion.None) return entryVersion;
            if (entry == am.bkj(1512994465) /*Image*/) return PDFVersion.PDF10;
            if (entry == am.bkj(1512994493) /*DefaultForPrinting*/) return PDFVersion.PDF10;
            // Only OC raises the version; Image and DefaultForPrinting date from PDF10.
            if (entry == am.bkj(1512994458) /*OC*/) return PDFVersion.PDF15;
            //if entry does not exist or version information for this entry is not available, return default version
            return entryVersion;
        }

        /// <summary>
        /// Validates this AlternateImageElement instance against the PDF specification
        /// </summary>
        public override void Validate(Validation validation) {
            try
            {
                //first check for recursion
                if (validation.Start(this)==false)
                    return;
                base.Validate(validation); //call base class
                this.ValidationContext = validation;

            validation.Start(am.bkj(1512994465) /*Image*/);
            {
                WebAlvetor.ABCpdf11.Elements.ImageXObjectElement val = this.EntryImage;
                //required entry
                if (val == null) {
                    // A missing Image is reported, and the image checks below are then skipped.
                    validation.ReportMissingRequiredEntry();
                }
                if (val != null)
                {
                    //check indirectness
                    if (val.Ref == null && this.ValidationContext != null) this.ValidationContext.ReportNotIndirectObject();
                    val.Validate(validation); //validating element
                }
            }

            validation.Start(am.bkj(1512994493) /*DefaultForPrinting*/);
            {
                // The value is only read; no check is made on it.
                bool? val = this.EntryDefaultForPrinting;
            }

            validation.Start(am.bkj(1512994458) /*OC*/);
            {
                WebAlvetor.ABCpdf11.Elements.OptionalContentGroupElement val = this.EntryOC;
                // OC is optional and is validated only when present.
                if (val != null) val.Validate(validation);
            }
            
            
            }
            catch (Exception ex) {
                validation.ReportException(this, ex);
            }
            finally {
                // Clearing the context and finishing in finally runs on every path, including the
                // early return and any exception.
                this.ValidationContext = null;
                //finish
                validation.Finish(this);
            }


        }

        //
        // Properties
        //

        /// <summary>
        /// <para>Entry: Image (Required) DefaultValue: </para>
        /// <para>An image XObject defining the image to be used in place of
        ///this image.</para>
        /// </summary>
        public WebAlvetor.ABCpdf11.Elements.ImageXObjectElement EntryImage
        {
            // The true argument matches the indirect-object requirement that Validate checks for
            // Image.
            get {  if (mEntryImage == null) mEntryImage =  GetElement<WebAlvetor.ABCpdf11.Elements.ImageXObjectElement>(am.bkj(1512994465) /*Image*/, true, null); return mEntryImage; }
            set { mEntryImage = SetElement<WebAlvetor.ABCpdf11.Elements.ImageXObjectElement>(am.bkj(1512994465) /*Image*/, true, null, value); }
        }

        /// <summary>
        /// <para>Entry: DefaultForPrinting (Optional) DefaultValue: false</para>
        /// <para>A flag specifying whether this image dictionary shall be used
        ///as the one to print (true) or the primary image dictionary (false).
        ///At most, one image dictionary may have this entry equal to
        ///true; this one shall be used to print and/or export to PostScript
        ///or EPS. If no image dictionary has this entry set to true or if
        ///this entry is not present, the primary image dictionary
        ///shall be used for printing.</para>
        /// </summary>
        public bool? EntryDefaultForPrinting
        {
            get { return GetBool(am.bkj(1512994493) /*DefaultForPrinting*/); }
            set { SetBool(am.bkj(1512994493) /*DefaultForPrinting*/, value); }
        }

        /// <summary>
        /// <para>Entry: OC (Optional) DefaultValue: </para>
        /// <para>An optional content group or optional content membership
        ///dictionary (see Sections 4.10 and 4.11, “Optional Content”)
        ///specifying the optional content properties for this image
        ///XObject. Before processing the image, a conforming reader
        ///shall evaluate this entry; if its value is OFF, the conforming
        ///reader shall not process the image.</para>
        /// </summary>
        public OptionalContentGroupElement EntryOC
        {
            get {  if (mEntryOC == null) mEntryOC =  GetElement<OptionalContentGroupElement>(am.bkj(1512994458) /*OC*/, false, null); return mEntryOC; }
            set { mEntryOC = SetElement<OptionalContentGroupElement>(am.bkj(1512994458) /*OC*/, false, null, value); }
        }


        //
        // Cached
        //

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ImageXObjectElement mEntryImage;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected OptionalContentGroupElement mEntryOC;

            public override void ClearCache()
    {
        base.ClearCache();
        mEntryImage = null;
        // Both cached entries are dropped so that the next reads rebuild them from the dictionary.
        mEntryOC = null;
    }

    }
}
