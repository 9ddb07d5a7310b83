using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// A <b>ViewerPreferences</b> element wraps a Dictionary atom with specific helper properties and methods for manipulating viewer preferences in a PDF document. 
    /// </summary>
    /// <remarks>
    /// <para>
    /// To obtain the ViewerPreferences from a document use the <see cref="Document.ViewerPreferences">ViewerPreferences</see> property.
    /// </para>
    /// </remarks>
    /// <example>
    /// <code source="..\..\Examples\Elements\ViewerPreferences.cs" lang="cs">ABCpdf examples</code>
    /// </example>
    public class ViewerPreferencesElement : Element
    {
        #region Construction
        /// <summary>Create empty Viewer Preferences element.</summary>
        public ViewerPreferencesElement()
            : base()
        {
        }
        #endregion
        #region Assignment
        /// <summary>Create a new Viewer Preferences element attached to an existing atom.</summary>
        /// <param name="atom">An existing atom.</param>
        /// <param name="host">Owner of the atom.</param>
        public ViewerPreferencesElement(Atom atom, IndirectObject host)
            : this()
        {
            // Assign fails when the atom is not a dictionary, so a wrapper is never left pointing
            // at an atom of the wrong type.
            if (!Assign(atom, host))
            {
                throw new ArgumentException();
            }
        }

        /// <summary>Create a new Viewer Preferences element attached to an existing indirect object.</summary>
        /// <param name="obj">An indirect object.</param>
        public ViewerPreferencesElement(IndirectObject obj)
            : this()
        {
            // Same check as the atom constructor: an indirect object whose value is not a
            // dictionary is refused with an exception.
            if (!Assign(obj))
            {
                throw new ArgumentException();
            }
        }

        /// <summary>Create a new empty viewer preferences element.</summary>
        /// <param name="relation">Element in which the result will live.</param>
        /// <param name="options">Whether the element should be direct or indirect.</param>
        public ViewerPreferencesElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Only an explicit Indirect or Direct option changes the setting; Default keeps
            // whatever the parameterless constructor left.
            if (options == CreationOptions.Indirect) { Indirect = true; }
            if (options == CreationOptions.Direct) { Indirect = false; }
            // The new dictionary is created in the host of the related element, so both share one
            // owner.
            Create(relation.Host);
        }

        /// <summary>
        /// Assign a new Viewer Preferences element to this instance.
        /// </summary>
        /// <param name="atom">An existing atom</param>
        /// <param name="host">Owner of the atom.</param>
        /// <returns>Returns true if atom is of the correct type.</returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // The base assignment runs first, so the Atom checked here is the one just assigned.
            return (base.Assign(atom, host) && Atom is DictAtom);
        }
        #endregion
        #region Clone
        /// <summary>
        /// Create a deep copy of an element.
        /// </summary>
        /// <returns>An element identical to the method target, but independent of it.</returns>
        public override object Clone()
        {
            return Element.Clone<ViewerPreferencesElement>(this, Indirect);
        }
        #endregion
        #region Version
        /// <summary>
        /// Gets the version in which the entry was introduced to the PDF specification.
        /// </summary>
        /// <param name="entry">The name of the entry.</param>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // Entries known to the base class take precedence; the list below is consulted only
            // when the base has no answer.
            PDFVersion v = base.GetEntryVersion(entry);
            if (v != PDFVersion.None) return v;

            switch(entry)
            {
                case "HideToolbar":
                case "HideMenubar":
                case "HideWindowUI":
                case "FitWindow":
                case "CenterWindow":
                case "NonFullScreenPageMode":
                    return PDFVersion.PDF10;
                case "DisplayDocTitle":
                    return PDFVersion.PDF14;
                case "Direction":
                    return PDFVersion.PDF13;
                case "ViewArea":
                case "ViewClip":
                case "PrintArea":
                case "PrintClip":
                    // These four entries carry both the version that introduced them and a
                    // deprecation flag, combined as bit flags in one value.
                    return PDFVersion.PDF14 | PDFVersion.PDF20Deprecated;
                case "PrintScaling":
                    return PDFVersion.PDF16;
                case "Duplex":
                case "PickTrayByPDFSize":
                case "PrintPageRange":
                case "NumCopies":
                    return PDFVersion.PDF17;
                case "Enforce":
                    // Enforce needs an extension level of 1.7, not a plain version number.
                    return PDFVersion.PDF17Extension3;
                default:
                    return PDFVersion.None;
            }
        }
        #endregion
        #region Validation
        /// <summary>
        ///<para>Validate a ViewerPreferences dictionary.</para>
        /// </summary> 
       /// <remarks>
        /// <para>
        /// See section 12.2 of the PDF specification for more information. 
        /// </para>
        /// </remarks>
        /// <param name="validation">Validation logger.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                // Start returning false means this element should not be validated again, so
                // nothing below runs and Finish is still called in the finally block.
                if (!validation.Start(this)) { return; }
                base.Validate(validation);
                // Setting the context before the entry reads lets the getters report problems into
                // this validation; it is cleared in the finally block.
                ValidationContext = validation;

                validation.Start("HideToolbar");
                // The value is discarded; reading it is what lets a getter report a wrong type
                // through the validation context.
                _ = this.EntryHideToolbar;
                validation.Start("HideMenubar");
                _ = this.EntryHideMenubar;
                validation.Start("HideWindowUI");
                _ = this.EntryHideWindowUI;
                validation.Start("FitWindow");
                _ = this.EntryFitWindow;
                validation.Start("CenterWindow");
                _ = this.EntryCenterWindow;
                validation.Start("DisplayDocTitle");
                _ = this.EntryDisplayDocTitle;

                validation.Start("NonFullScreenPageMode");
                // A missing entry reads as null and is accepted; only a present name outside the
                // listed set is reported.
                switch(this.EntryNonFullScreenPageMode)
                {
                    case "UseNone":
                    case "UseOutlines":
                    case "UseThumbs":
                    case "FullScreen":
                    case null:
                        break;
                    default:
                        validation.ReportIncorrectEntryValue(this.EntryNonFullScreenPageMode);
                        break;
                }
                validation.Start("Direction");
                switch (this.EntryDirection)
                {
                    case "L2R":
                    case "R2L":
                    case null:
                        break;
                    default:
                        validation.ReportIncorrectEntryValue(this.EntryDirection);
                        break;
                }
                validation.Start("ViewArea");
                // ViewArea, ViewClip, PrintArea and PrintClip share one set of allowed page
                // boundary names; a change to one list should normally be made to all four.
                switch (this.EntryViewArea)
                {
                    case null:
                    case "MediaBox":
                    case "CropBox":
                    case "BleedBox":
                    case "TrimBox":
                    case "ArtBox":
                        break;
                    default:
                        validation.ReportIncorrectEntryValue(this.EntryViewArea);
                        break;
                }
                validation.Start("ViewClip");
                switch (this.EntryViewClip)
                {
                    case null:
                    case "MediaBox":
                    case "CropBox":
                    case "BleedBox":
                    case "TrimBox":
                    case "ArtBox":
                        break;
                    default:
                        validation.ReportIncorrectEntryValue(this.EntryViewClip);
                        break;
                }
                validation.Start("PrintArea");
                switch (this.EntryPrintArea)
                {
                    case null:
                    case "MediaBox":
                    case "CropBox":
                    case "BleedBox":
                    case "TrimBox":
                    case "ArtBox":
                        break;
                    default:
                        validation.ReportIncorrectEntryValue(this.EntryPrintArea);
                        break;
                }
                validation.Start("PrintClip");
                switch (this.EntryPrintClip)
                {
                    case null:
                    case "MediaBox":
                    case "CropBox":
                    case "BleedBox":
                    case "TrimBox":
                    case "ArtBox":
                        break;
                    default:
                        validation.ReportIncorrectEntryValue(this.EntryPrintClip);
                        break;
                }
                validation.Start("PrintScaling");
                switch (this.EntryPrintScaling)
                {
                    case null:
                    case "AppDefault":
                    case "None":
                        break;
                    default:
                        validation.ReportIncorrectEntryValue(this.EntryPrintScaling);
                        break;
                }
                validation.Start("Duplex");
                switch (this.EntryDuplex)
                {
                    case "Simplex":
                    case "DuplexFlipShortEdge":
                    case "DuplexFlipLongEdge":
                    case null:
                        break;
                    default:
                        validation.ReportIncorrectEntryValue(this.EntryDuplex);
                        break;
                }
                validation.Start("PickTrayByPDFSize");
                _ = this.EntryPickTrayByPDFSize;

                #region PrintPageRange
                validation.Start("PrintPageRange");
                // The getter is read once here to load and cache mEntryPrintPageRange, which the
                // lines below use directly.
                if (this.EntryPrintPageRange != null)
                {
                    int c = this.EntryPrintPageRange.Count;
                    try
                    {
                        // The array wrapper gets its own context so each element read inside the
                        // loop can report a bad value; the finally block removes it even if a read
                        // throws.
                        this.mEntryPrintPageRange.ValidationContext = ValidationContext;
                        for (int i = 0; i < c; ++i)
                        {
                            // Each item is read only for the side effect of type checking under
                            // the context.
                            var _ = this.EntryPrintPageRange[i];
                        }
                    }
                    finally
                    {
                        this.mEntryPrintPageRange.ValidationContext = null;
                    }
                }
                #endregion
                validation.Start("NumCopies");
                _ = this.EntryNumCopies;
                #region Enforce
                validation.Start("Enforce");
                // Reading EntryEnforce loads and caches mEntryEnforce before it is used below.
                if (this.EntryEnforce != null)
                {
                    int c = this.EntryEnforce.Count;
                    try
                    {
                        this.mEntryEnforce.ValidationContext = ValidationContext;
                        for (int i = 0; i < c; ++i)
                        {
                            // PrintScaling is the only name accepted in this array; any other name
                            // is reported as an incorrect value.
                            string ill = this.EntryEnforce[i];
                            switch (ill)
                            {
                                case "PrintScaling":
                                case null:
                                    break;
                                default:
                                    validation.ReportIncorrectEntryValue(ill);
                                    break;
                            }
                        }
                    }
                    finally
                    {
                        this.mEntryEnforce.ValidationContext = null;
                    }
                }
                #endregion
            }
            catch(Exception ex)
            {
                // An exception from any entry is logged rather than thrown, so validation of the
                // rest of the document can continue.
                validation.ReportException(this, ex);
            }
            finally
            {
                // The context is cleared before Finish so later plain reads of this element do not
                // report into a finished validation.
                ValidationContext = null;
                validation.Finish(this);

            }

        }
        #endregion
        #region Data Accessors

        /// <summary>
        /// <para>A flag specifying whether to hide the viewer application’s tool bars</para>
        /// </summary>
        public bool? EntryHideToolbar
        {
            get { return this.GetBool("HideToolbar"); }
            set{ this.SetBool("HideToolbar", value);}
        }

        /// <summary>
        /// <para>A flag specifying whether to hide the viewer application’s menu bar when the document is active</para>
        /// </summary>
        public bool? EntryHideMenubar
        {
            get { return this.GetBool("HideMenubar"); }
            set{ this.SetBool("HideMenubar", value);}
        }

        /// <summary>
        /// <para>A flag specifying whether to hide user interface elements in the document’s window (such as scroll bars and navigation controls), leaving only the document's contents displayed.</para>
        /// </summary>
        public bool? EntryHideWindowUI
        {
            get { return this.GetBool("HideWindowUI"); }
            set{ this.SetBool("HideWindowUI", value);}
        }

        /// <summary>
        /// <para>A flag specifying whether to resize the document's window to fit the size of the first displayed page.</para>
        /// </summary>
        public bool? EntryFitWindow
        {
            get { return this.GetBool("FitWindow"); }
            set{ this.SetBool("FitWindow", value);}
        }

        /// <summary>
        /// <para>A flag specifying whether to position the document's window in the centre of the screen.</para>
        /// </summary>
        public bool? EntryCenterWindow
        {
            get { return this.GetBool("CenterWindow"); }
            set{ this.SetBool("CenterWindow", value);}
        }

        /// <summary>
        /// <para>A flag specifying whether the window's title bar should display the document title taken from the Title entry of the document information dictionary. If false, the title bar should instead display the name of the PDF file containing the document.</para>
        /// <para>This entry requires a minimum PDF version of 1.4</para>
        /// </summary>
        public bool? EntryDisplayDocTitle
        {
            get { return this.GetBool("DisplayDocTitle"); }
            set{ this.SetBool("DisplayDocTitle", value);}
        }

        /// <summary>
        /// <para>The document's page mode, specifying how to display the document on exiting full-screen mode. This entry is meaningful only if the value of the PageMode entry in the document's catalog is FullScreen; it is ignored otherwise.</para>
        /// <para>* UseNone: Neither document outline nor thumbnail images visible. The default.</para>
        /// <para>* UseOutlines: Document outline visible.</para>
        /// <para>* UseThumbs: Thumbnail images visible</para>
        /// <para>* FullScreen: Full-screen mode, with no menu bar, window controls, or any other window visible</para>
        /// </summary>
        public string EntryNonFullScreenPageMode
        {
            get { return this.GetName("NonFullScreenPageMode"); }
            set{ this.SetName("NonFullScreenPageMode", value);}
        }

        /// <summary>
        /// <para>The predominant reading order for text.</para>
        /// <para>* L2R: Left to right</para>
        /// <para>* R2L: Right to left (including vertical writing systems such as Chinese, Japanese, and Korean) 13</para>
        /// <para>This entry requires a minimum PDF version of 1.3</para> 
        /// </summary>
        public string EntryDirection
        {
            get { return this.GetName("Direction"); }
            set{ this.SetName("Direction", value);}
        }

        /// <summary>
        /// <para>The name of the page boundary representing the area of a page that shall be displayed when viewing the document on the screen.</para>
        /// <para>Standard names are:</para>
        /// <para>* MediaBox,</para>
        /// <para>* CropBox,</para>
        /// <para>* BleedBox,</para>
        /// <para>* TrimBox 14</para>
        /// <para>* ArtBox</para>
        /// <para>This entry requires a minimum PDF version of 1.4 and is deprecated in PDF 2.0.</para> 
        /// </summary>
        public string EntryViewArea
        {
            get { return this.GetName("ViewArea"); }
            set{ this.SetName("ViewArea", value);}
        }

        /// <summary>
        /// <para>The name of the page boundary to which the contents of a page shall be clipped when viewing the document on the screen.</para>
        /// <para>Standard names are:</para>
        /// <para>* MediaBox,</para>
        /// <para>* CropBox,</para>
        /// <para>* BleedBox,</para>
        /// <para>* TrimBox 14</para>
        /// <para>* ArtBox</para>
        /// <para>This entry requires a minimum PDF version of 1.4 and is deprecated in PDF 2.0.</para> 
        /// </summary>
        public string EntryViewClip
        {
            get { return this.GetName("ViewClip"); }
            set{ this.SetName("ViewClip", value);}
        }

        /// <summary>
        /// <para>The name of the page boundary representing the area of a page that shall be clipped to in order to reduce the displayed area when printing the document using the application UI. If a document specifies values for both PrintArea and PrintClip, a processor must clip a page to whichever of these boxes is smaller.</para>
        /// <para>Standard names are:</para>
        /// <para>* MediaBox,</para>
        /// <para>* CropBox,</para>
        /// <para>* BleedBox,</para>
        /// <para>* TrimBox 14</para>
        /// <para>* ArtBox</para>
        /// <para>This entry requires a minimum PDF version of 1.4 and is deprecated in PDF 2.0.</para> 
        /// </summary>
        public string EntryPrintArea
        {
            get { return this.GetName("PrintArea"); }
            set{ this.SetName("PrintArea", value);}
        }

        /// <summary>
        /// <para>The name of the page boundary to which the contents of a page shall be clipped when printing the document using the application UI. If a document specifies values for both PrintArea and PrintClip, a processor must clip a page to whichever of these boxes is smaller.</para>
        /// <para>Standard names are:</para>
        /// <para>* MediaBox,</para>
        /// <para>* CropBox,</para>
        /// <para>* BleedBox,</para>
        /// <para>* TrimBox 14</para>
        /// <para>* ArtBox</para>
        /// <para>This entry requires a minimum PDF version of 1.4 and is deprecated in PDF 2.0.</para> 
        /// </summary>
        public string EntryPrintClip
        {
            get { return this.GetName("PrintClip"); }
            set{ this.SetName("PrintClip", value);}
        }

        /// <summary>
        /// <para>The paper handling option that should be selected by default when printing this document.</para>
        /// <para>Standard namesare:</para>
        /// <para>* None: Indicating that no page scaling should be applied, overriding any application UI setting</para>
        /// <para>* AppDefault: Indicating that the viewer application's default handling of paper sizing should be applied</para>
        /// <para>This entry requires a minimum PDF version of 1.6</para> 
        /// </summary>
        public string EntryPrintScaling
        {
            get { return this.GetName("PrintScaling"); }
            set{ this.SetName("PrintScaling", value);}
        }

        /// <summary>
        /// <para>The paper handling option that should be used when printing the file from the print dialog.</para>
        /// <para>Standard names are:</para>
        /// <para>* Simplex: Print single-sided</para>
        /// <para>* DuplexFlipShortEdge: Duplex and flip on the short edge of the sheet</para>
        /// <para>* DuplexFlipLongEdge: Duplex and flip on the long edge of the sheet</para>
        /// <para>This entry requires a minimum PDF version of 1.7</para> 
        /// </summary>
        public string EntryDuplex
        {
            get { return this.GetName("Duplex"); }
            set{ this.SetName("Duplex", value);}
        }

        /// <summary>
        /// <para>A flag specifying whether the PDF page size is used to select the input paper tray.</para>
        /// <para>This setting influences only the preset values used to populate the print dialog presented by a PDF viewer application.</para>
        /// <para>This entry requires a minimum PDF version of 1.7</para>
        /// </summary>
        public bool? EntryPickTrayByPDFSize
        {
            get { return this.GetBool("PickTrayByPDFSize"); }
            set{ this.SetBool("PickTrayByPDFSize", value);}
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<int> mEntryPrintPageRange;
        /// <summary>
        /// <para>The page numbers used to initialize the print dialog box when the file is printed.</para>
        /// <para>This entry requires a minimum PDF version of 1.7.</para>
        /// </summary>
        /// <remarks>
        /// <para>The PDF specification defines this as an array of page ranges, but Adobe Acrobat does not appear to support this capability.</para>
        /// </remarks>
        public IList<int> EntryPrintPageRange
        {
            get
            {
                // The array wrapper is created once and cached; ClearCache drops it so the next
                // read reloads it from the dictionary.
                if (this.mEntryPrintPageRange == null)
                {
                    this.mEntryPrintPageRange = this.GetAtomicArrayElement<int>("PrintPageRange",false, AtomicTypes.Numbers);
                
                }
                return this.mEntryPrintPageRange;
            }
            // The setter returns the wrapper to cache, replacing the old one so the getter and the
            // dictionary stay in step.
            set
            {mEntryPrintPageRange=this.SetAtomicArrayElement<int>("PrintPageRange",AtomicTypes.Numbers,mEntryPrintPageRange,value);}
        }

        /// <summary>
        /// <para>The number of copies to be printed when the PDF is printed from the print dialog. Values less than 1 shall be ignored.</para>
        /// <para>This entry requires a minimum PDF version of 1.7.</para>
        /// </summary>
        public int? EntryNumCopies
        {
            get { return this.GetNum("NumCopies"); }
            set{ this.SetNum("NumCopies", value);}
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryEnforce;
        /// <summary>
        /// <para>An  array of <i>Name</i> objects representing viewer application preference settings that shall be enforced and cannot be overridden by user interface controls. When active,  hide value only blocked the UI.</para> 
        /// <para>This entry requires a minimum PDF version of 1.7 Extension Level 3.</para> 
        /// </summary>
        public IList<string> EntryEnforce
        {
            get
            {
                if (this.mEntryEnforce == null)
                {
                    this.mEntryEnforce = this.GetAtomicArrayElement<string>("Enforce",false, AtomicTypes.Names);
                
                }
                return this.mEntryEnforce;
            }
            set
            {mEntryEnforce=this.SetAtomicArrayElement<string>("Enforce",AtomicTypes.Names,mEntryEnforce,value);}
        }

        #endregion
        #region Cache
        /// <summary>
        /// Clear all cached information.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // Both cached array wrappers must be dropped here, or a later read would return a
            // wrapper for data that may have changed.
            this.mEntryPrintPageRange = null;
            this.mEntryEnforce = null;
        }
        #endregion
    }
}
