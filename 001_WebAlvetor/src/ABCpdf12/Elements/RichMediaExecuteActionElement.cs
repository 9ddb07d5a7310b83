using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Internal;

namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// A rich media execute action.
    /// </summary>
    public class RichMediaExecuteActionElement : ActionElement
    {
        /// <summary>
        /// Construct a RichMediaExecuteActionElement.
        /// </summary>
        public RichMediaExecuteActionElement()
        {
            //no-op
        }
        /// <summary>
        /// Construct a RichMediaExecuteActionElement with an atom.
        /// </summary>
        public RichMediaExecuteActionElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))
            {
                throw new System.ArgumentException("Element not valid");
            }
        }
        /// <summary>
        /// Construct a RichMediaExecuteActionElement with an indirect object.
        /// </summary>
        public RichMediaExecuteActionElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new System.ArgumentException("Element not valid");
            }
        }
        /// <summary>
        /// Construct a RichMediaExecuteActionElement.
        /// </summary>
        public RichMediaExecuteActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect) { Indirect = true; }
            if (options == CreationOptions.Direct) { Indirect = false; }
            Create(relation.Host);
        }
        /// <summary>
        /// Clone this element.
        /// </summary>
        public override object Clone() { return Element.Clone<RichMediaExecuteActionElement>(this, Indirect); }
        /// <summary>
        /// Adds the required entries for this element to the list
        /// </summary>
        internal override void GetRequiredEntries(List<String> entries)
        {
            base.GetRequiredEntries(entries);
            // S, TA and CMD are required; TI is optional.
            entries.AddRange(new string[] { "S", "TA", "CMD" });
        }

        /// <summary>
        /// Returns the earliest PDF version that supports this entry in this element. 
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.Any) { return version; }
            switch (entry)
            {
                case "S": return PDFVersion.PDF17Extension3;
                case "TA": return PDFVersion.PDF17Extension3;
                case "TI": return PDFVersion.PDF17Extension3;
                case "CMD": return PDFVersion.PDF17Extension3;
            }
            return version;
        }

        /// <summary>
        /// Validates this element and the elements it references.
        /// </summary>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) { return; }
                base.Validate(validation);
                ValidationContext = validation;
                //S 12.6.4.15 (see RichMediaExecuteActionElement.xml line 235)
                validation.Start("S");
                String val0 = EntryS;
                // S is the action type and must be present.
                if (val0 == null) { validation.ReportMissingRequiredEntry(); }
                // Null is skipped because a missing S was already reported on the line above.
                if (val0 != "RichMediaExecute" && val0 != null) { validation.ReportIncorrectEntryValue(val0); }

                //TA 12.6.4.15 (see RichMediaExecuteActionElement.xml line 269)
                validation.Start("TA");
                RichMediaAnnotationElement val1 = EntryTA; if (val1 == null) { validation.ReportMissingRequiredEntry(); }
                // TA is expected to be an indirect reference, so a direct dictionary is reported
                // but still validated.
                if (val1 != null) { if (val1.Ref == null && ValidationContext != null) { ValidationContext.ReportNotIndirectObject(); } val1.Validate(validation); }

                //TI 12.6.4.15 (see RichMediaExecuteActionElement.xml line 109)
                validation.Start("TI");
                // TI is optional, but when it is present it must also be an indirect reference.
                RichMediaInstanceElement val2 = EntryTI; if (val2 != null) { if (val2.Ref == null && ValidationContext != null) { ValidationContext.ReportNotIndirectObject(); } val2.Validate(validation); }

                //CMD 12.6.4.15 (see RichMediaExecuteActionElement.xml line 176)
                validation.Start("CMD");
                RichMediaCommandElement val3 = EntryCMD; if (val3 == null) { validation.ReportMissingRequiredEntry(); }
                // The command is validated only when present; a missing CMD has already been
                // reported above.
                if (val3 != null) { val3.Validate(validation); }
            }
            catch (System.Exception exception)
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
        /// (required) A rich media annotation identifying the annotation instance to which this action applies.
        /// Command options can accommodate a blank annotation property (see 12.5.6.4, “Rich Media
        /// Annotations”). If such an annotation instance is defined in a configuration dictionary (see 12.7.6.6,
        /// “Rich Media Configuration Dictionaries”), the RichMediaExecute action applies to every annotation
        /// instance in the viewing application. (PDF 1.7)
        /// </summary>
        public RichMediaAnnotationElement EntryTA { get { if (mEntryTA == null) { mEntryTA = GetElement<RichMediaAnnotationElement>("TA", true, null); } return mEntryTA; } set { mEntryTA = SetElement<RichMediaAnnotationElement>("TA", true, null, value); } }

        /// <summary>
        /// (optional) A rich media instance dictionary identifying the presentation instance to which this action
        /// applies. If the value is absent, the RichMediaExecute action will apply to every presentation instance
        /// in the viewing application. (PDF 1.7)
        /// </summary>
        public RichMediaInstanceElement EntryTI { get { if (mEntryTI == null) { mEntryTI = GetElement<RichMediaInstanceElement>("TI", true, null); } return mEntryTI; } set { mEntryTI = SetElement<RichMediaInstanceElement>("TI", true, null, value); } }

        /// <summary>
        /// (required) A rich media command dictionary.
        /// </summary>
        public RichMediaCommandElement EntryCMD { get { if (mEntryCMD == null) { mEntryCMD = GetElement<RichMediaCommandElement>("CMD", false, null); } return mEntryCMD; } set { mEntryCMD = SetElement<RichMediaCommandElement>("CMD", false, null, value); } }

        /// <summary>
        /// Clear any internal element caches.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // All three targets are cleared so that changes to the dictionary are picked up on the
            // next access.
            mEntryTA = null;
            mEntryTI = null;
            mEntryCMD = null;
        }

        /// <summary>(required) A rich media annotation identifying the annotation instance to which this action applies.
        /// Command options can accommodate a blank annotation property (see 12.5.6.4, “Rich Media
        /// Annotations”). If such an annotation instance is defined in a configuration dictionary (see 12.7.6.6,
        /// “Rich Media Configuration Dictionaries”), the RichMediaExecute action applies to every annotation
        /// instance in the viewing application. (PDF 1.7)</summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected RichMediaAnnotationElement mEntryTA;

        /// <summary>(optional) A rich media instance dictionary identifying the presentation instance to which this action
        /// applies. If the value is absent, the RichMediaExecute action will apply to every presentation instance
        /// in the viewing application. (PDF 1.7)</summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected RichMediaInstanceElement mEntryTI;

        /// <summary>(required) A rich media command dictionary.</summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected RichMediaCommandElement mEntryCMD;
    }
}
