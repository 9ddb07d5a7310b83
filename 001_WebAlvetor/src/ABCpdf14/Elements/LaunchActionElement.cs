using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// Launch Action.
    /// </summary>
    public class LaunchActionElement : ActionElement
    {
        /// <summary>
        /// These fields cache the element properties after the first read. ClearCache must reset
        /// every one of them, or stale objects survive a change to the underlying dictionary.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected FileSpecificationElement mEntryF;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryWin;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryMac;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryUnix;
        
        /// <summary>
        /// Standard Constructor.
        /// </summary>
        public LaunchActionElement()
        {
        }
        
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="atom">Source underlying atom.</param>
        /// <param name="host">Host object.</param>
        public LaunchActionElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))
                throw new ArgumentException(am.bkj(1512992882));
        }
        
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="obj">Source object.</param>
        public LaunchActionElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
                throw new ArgumentException(am.bkj(1512992830));
        }
        
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="relation">Relation.</param>
        /// <param name="options">Creation options.</param>
        public LaunchActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect)
                Indirect = true;
            
            if (options == CreationOptions.Direct)
                Indirect = false;
            
            Create(relation.Host);
        }

        /// <summary>
        /// Clone.
        /// </summary>
        /// <returns>Copy.</returns>
        public override object Clone()
        {
            // Passing Indirect keeps the copy direct or indirect, the same as this element.
            return Clone(this, Indirect);
        }

        /// <summary>
        /// Asks for the entries required for a valid element to be returned.
        /// </summary>
        /// <param name="entries">Entries required.</param>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // The two entry names listed here are added to whatever the base class already
            // requires.
            entries.AddRange(new[]{am.bkj(1512988249), am.bkj(1512980394)});
        }

        /// <summary>
        /// Version Required.
        /// </summary>
        /// <param name="entry">PDF entry name.</param>
        /// <returns>Version.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion r = base.GetEntryVersion(entry);
            if (r != 0)
                return r;
            
            // These checks have no else, but each compares against a different name, so at most
            // one matches. A name not listed keeps the zero from the base class.
            if (entry == am.bkj(1512988249))
                r = PDFVersion.PDF10;
            if (entry == am.bkj(1512980394))
                r = PDFVersion.PDF10;
            // These three platform entries are valid from PDF 1.0 but are flagged as deprecated in
            // PDF 2.0.
            if (entry == am.bkj(1513009007))
                r = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
            if (entry == am.bkj(1512980408))
                r = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
            if (entry == am.bkj(1512980406))
                r = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
            if (entry == am.bkj(1513011178))
                r = PDFVersion.PDF12;
            
            return r;
        }

        /// <summary>
        /// Element validation.
        /// </summary>
        /// <param name="validation">Validation handler.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkj(1512988249));
                string entryS = EntryS;
                if (entryS == null)
                    validation.ReportMissingRequiredEntry();
                // The value must equal one fixed string. A null value was already reported as
                // missing above, so it is not reported a second time as incorrect.
                if (entryS != am.bkj(1512993127) && entryS != null)
                    validation.ReportIncorrectEntryValue(entryS);
                validation.Start(am.bkj(1512980394));
                FileSpecificationElement entryF = EntryF;
                if (entryF != null)
                    entryF.Validate(validation);
                validation.Start(am.bkj(1513009007));
                Element entryWin = EntryWin;
                if (entryWin != null)
                    entryWin.Validate(validation);
                validation.Start(am.bkj(1512980408));
                Element entryMac = EntryMac;
                // Mac and Unix are only marked as seen by reference and are not validated in
                // depth, unlike F and Win.
                if (entryMac != null)
                    if (ValidationContext != null)
                        ValidationContext.Seen(entryMac.Ref);
                validation.Start(am.bkj(1512980406));
                Element entryUnix = EntryUnix;
                if (entryUnix != null)
                    if (ValidationContext != null)
                        ValidationContext.Seen(entryUnix.Ref);
                validation.Start(am.bkj(1513011178));
                // The value is read but not checked, so any exception thrown while reading it
                // still ends up in the catch block below.
                bool? entryNewWindow = EntryNewWindow;
            }
            catch (Exception exception)
            {
                // A failure in any entry stops the remaining entry checks, but it is reported
                // against this element rather than thrown.
                validation.ReportException(this, exception);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        
        /// <summary>
        /// A platform-independent file specification giving the application to be launched or the document to be opened or played.
        /// </summary>
        public FileSpecificationElement EntryF { get { if (mEntryF == null) mEntryF = GetElement<FileSpecificationElement>(am.bkj(1512980394), false, ElementFactories.FileSpecificationFactory); return mEntryF; } set { mEntryF = SetElement(am.bkj(1512980394), false, ElementFactories.FileSpecificationFactory, value); } }
        /// <summary>
        /// A dictionary containing Windows-specific launch parameters.
        /// </summary>
        public Element EntryWin { get { if (mEntryWin == null) mEntryWin = GetElement<Element>(am.bkj(1513009007), false, null); return mEntryWin; } set { mEntryWin = SetElement(am.bkj(1513009007), false, null, value); } }
        /// <summary>
        /// A dictionary containing macOS-specific launch parameters. Mac OS will use this entry in place of F, if present.
        /// </summary>
        public Element EntryMac { get { if (mEntryMac == null) mEntryMac = GetElement<Element>(am.bkj(1512980408), false, null); return mEntryMac; } set { mEntryMac = SetElement(am.bkj(1512980408), false, null, value); } }
        /// <summary>
        /// A dictionary containing UNIX-specific parameters. Unix will use this entry in place of F and Mac, if present.
        /// </summary>
        public Element EntryUnix { get { if (mEntryUnix == null) mEntryUnix = GetElement<Element>(am.bkj(1512980406), false, null); return mEntryUnix; } set { mEntryUnix = SetElement(am.bkj(1512980406), false, null, value); } }
        /// <summary>
        /// A flag specifying whether to open the destination document in a new window. If this flag is false, the destination document will replace the current document in the same window. If this entry is absent, the PDF viewer application should behave in accordance with the current user preference.
        /// </summary>
        public bool? EntryNewWindow { get { return GetBool(am.bkj(1513011178)); } set { SetBool(am.bkj(1513011178), value); } }
        
        /// <summary>
        /// Clear element's cache entries.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // NewWindow is read through on every access and has no cache field, so it does not
            // appear here.
            mEntryF = null;
            mEntryWin = null;
            mEntryMac = null;
            mEntryUnix = null;
        }
    }
}
