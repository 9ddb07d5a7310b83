using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Internal;

namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// A rich media annotation.
    /// </summary>
    public class RichMediaAnnotationElement : AnnotationElement
    {
        /// <summary>
        /// Construct a RichMediaAnnotationElement.
        /// </summary>
        public RichMediaAnnotationElement()
        {
            // This type is written as an indirect object by default; the relation constructor can
            // still override it with an explicit Direct option.
            Indirect = true;
        }
        /// <summary>
        /// Construct a RichMediaAnnotationElement with an atom.
        /// </summary>
        public RichMediaAnnotationElement(Atom atom, IndirectObject host) : this()
        {
            // A failed Assign leaves the element unusable, so construction fails rather than
            // returning a half-bound element.
            if (!Assign(atom, host))
            {
                throw new System.ArgumentException("Element not valid");
            }
        }
        /// <summary>
        /// Construct a RichMediaAnnotationElement with an indirect object.
        /// </summary>
        public RichMediaAnnotationElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new System.ArgumentException("Element not valid");
            }
        }
        /// <summary>
        /// Construct a RichMediaAnnotationElement.
        /// </summary>
        public RichMediaAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Only explicit Indirect or Direct options change placement; Default keeps whatever
            // the parameterless constructor set.
            if (options == CreationOptions.Indirect) { Indirect = true; }
            if (options == CreationOptions.Direct) { Indirect = false; }
            Create(relation.Host);
        }
        /// <summary>
        /// Clone this element.
        /// </summary>
        public override object Clone() { return Element.Clone<RichMediaAnnotationElement>(this, Indirect); }
        /// <summary>
        /// Adds the required entries for this element to the list
        /// </summary>
        internal override void GetRequiredEntries(List<String> entries)
        {
            base.GetRequiredEntries(entries);
            // Settings is left out because it is optional, while Subtype and RichMediaContent must
            // be present.
            entries.AddRange(new string[] { "Subtype", "RichMediaContent" });
        }

        /// <summary>
        /// Returns the earliest PDF version that supports this entry in this element. 
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            // A version decided by the base class for a shared annotation entry wins over the rich
            // media versions below.
            if (version != PDFVersion.Any) { return version; }
            switch (entry)
            {
                case "Subtype": return PDFVersion.PDF17Extension3;
                case "RichMediaSettings": return PDFVersion.PDF17Extension3;
                case "RichMediaContent": return PDFVersion.PDF17Extension3;
            }
            // Entries not listed here fall through with the base result, which is Any at this
            // point.
            return version;
        }

        /// <summary>
        /// Validates this element and the elements it references.
        /// </summary>
        public override void Validate(Validation validation)
        {
            try
            {
                // Start returns false when this element should not be walked again, which stops
                // reference cycles from recursing without end.
                if (!validation.Start(this)) { return; }
                base.Validate(validation);
                // The context is set only after the base validation, so base checks run without it
                // and the entry checks below run with it.
                ValidationContext = validation;
                //Subtype 12.5.6.4 (see RichMediaAnnotationElement.xml line 99)
                validation.Start("Subtype");
                String val0 = EntrySubtype;
                if (val0 == null) { validation.ReportMissingRequiredEntry(); }
                // A missing Subtype has already been reported above, so null is skipped here to
                // avoid a second report for the same entry.
                if (val0 != "RichMedia" && val0 != null) { validation.ReportIncorrectEntryValue(val0); }

                //RichMediaSettings 12.5.6.4 (see RichMediaAnnotationElement.xml line 131)
                validation.Start("RichMediaSettings");
                RichMediaSettingsElement val1 = EntryRichMediaSettings; if (val1 != null) { val1.Validate(validation); }

                //RichMediaContent 12.5.6.4 (see RichMediaAnnotationElement.xml line 119)
                validation.Start("RichMediaContent");
                // Content is required, so a null value is reported as missing and its nested
                // validation is skipped.
                RichMediaContentElement val2 = EntryRichMediaContent; if (val2 == null) { validation.ReportMissingRequiredEntry(); }
                if (val2 != null) { val2.Validate(validation); }
            }
            catch (System.Exception exception)
            {
                // Any exception is recorded against this element instead of ending the whole
                // validation run.
                validation.ReportException(this, exception);
            }
            finally
            {
                // The context is cleared and Finish is called even after an exception or an early
                // return, so Start and Finish always pair up.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// (optional) A rich media settings dictionary containing activation and deactivation information controlling
        /// the behavior of the annotation's active and inactive periods and an annotation instance's presentation
        /// within its viewing window. If no rich media settings dictionary is present, the media play in the foreground
        /// as soon as possible. (PDF 1.7)
        /// </summary>
        /// <remarks>See PDF 1.7 spec, table 12.20, page 456.</remarks>
        public RichMediaSettingsElement EntryRichMediaSettings { get { if (mEntryRichMediaSettings == null) { mEntryRichMediaSettings = GetElement<RichMediaSettingsElement>("RichMediaSettings", false, null); } return mEntryRichMediaSettings; } set { mEntryRichMediaSettings = SetElement<RichMediaSettingsElement>("RichMediaSettings", false, null, value); } }

        /// <summary>
        /// (required) A rich media content dictionary containing the rich media assets, configurations, and initial
        /// views. (PDF 1.7)
        /// </summary>
        /// <remarks>See PDF 1.7 spec, table 12.20, page 456.</remarks>
        public RichMediaContentElement EntryRichMediaContent { get { if (mEntryRichMediaContent == null) { mEntryRichMediaContent = GetElement<RichMediaContentElement>("RichMediaContent", false, null); } return mEntryRichMediaContent; } set { mEntryRichMediaContent = SetElement<RichMediaContentElement>("RichMediaContent", false, null, value); } }

        /// <summary>
        /// Clear any internal element caches.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // Cached children are dropped so the next property read rebuilds them from the current
            // dictionary.
            mEntryRichMediaSettings = null;
            mEntryRichMediaContent = null;
        }

        /// <summary>A rich media settings dictionary containing activation and deactivation information controlling
        /// the behavior of the annotation's active and inactive periods and an annotation instance's presentation
        /// within its viewing window. If no rich media settings dictionary is present, the media play in the foreground
        /// as soon as possible. (PDF 1.7)</summary>
        /// <remarks>See PDF 1.7 spec, table 12.20, page 456.</remarks>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected RichMediaSettingsElement mEntryRichMediaSettings;

        /// <summary>A rich media content dictionary containing the rich media assets, configurations, and initial
        /// views. (PDF 1.7)</summary>
        /// <remarks>See PDF 1.7 spec, table 12.20, page 456.</remarks>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected RichMediaContentElement mEntryRichMediaContent;
    }
}
