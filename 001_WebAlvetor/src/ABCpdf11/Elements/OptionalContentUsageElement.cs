using System;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// This class represents the optional content usage dictionary.
    /// </summary>
    public class OptionalContentUsageElement : Element
    {
        /// <summary>
        /// Information about the creator of the PDF document containing the optional content.
        /// </summary>
        public OptionalContentUsageCreatorElement EntryCreatorInfo
        {
            get
            {
                // Every usage sub-dictionary is optional, read lazily and cached until ClearCache
                // runs.
                return mEntryCreatorInfo ?? (mEntryCreatorInfo = GetElement<OptionalContentUsageCreatorElement>(PdfName.CreatorInfo, false, null));
            }
            set
            {
                mEntryCreatorInfo = SetElement<OptionalContentUsageCreatorElement>(PdfName.CreatorInfo, false, null, value);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected OptionalContentUsageCreatorElement mEntryCreatorInfo;

        /// <summary>
        /// A language dependency or preference.
        /// </summary>
        public OptionalContentUsageLanguageElement EntryLanguage
        {
            get
            {
                return mEntryLanguage ?? (mEntryLanguage = GetElement<OptionalContentUsageLanguageElement>(PdfName.Language, false, null));
            }
            set
            {
                mEntryLanguage = SetElement<OptionalContentUsageLanguageElement>(PdfName.Language, false, null, value);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected OptionalContentUsageLanguageElement mEntryLanguage;

        /// <summary>
        /// Describes state information about the level of detail used to export a content group.
        /// </summary>
        public OptionalContentUsageExportElement EntryExport
        {
            get
            {
                return mEntryExport ?? (mEntryExport = GetElement<OptionalContentUsageExportElement>(PdfName.Export, false, null));
            }
            set
            {
                mEntryExport = SetElement<OptionalContentUsageExportElement>(PdfName.Export, false, null, value);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected OptionalContentUsageExportElement mEntryExport;

        /// <summary>
        /// Describes zoom information used in controlling the visibility of content based on the zoom state of the viewing application.
        /// </summary>
        public OptionalContentUsageZoomElement EntryZoom
        {
            get
            {
                return mEntryZoom ?? (mEntryZoom = GetElement<OptionalContentUsageZoomElement>(PdfName.Zoom, false, null));
            }
            set
            {
                mEntryZoom = SetElement<OptionalContentUsageZoomElement>(PdfName.Zoom, false, null, value);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected OptionalContentUsageZoomElement mEntryZoom;

        /// <summary>
        /// Includes a description of the content's optimum use for printing. 
        /// If the viewer can print an optional group of content, but the group has a PrintState of OFF, 
        /// the viewer should provide a dialog to inform the users that they are attempting to print optional group of content that was designed not to be printed.
        /// </summary>
        public OptionalContentUsagePrintElement EntryPrint
        {
            get
            {
                return mEntryPrint ?? (mEntryPrint = GetElement<OptionalContentUsagePrintElement>(PdfName.Print, false, null));
            }
            set
            {
                mEntryPrint = SetElement<OptionalContentUsagePrintElement>(PdfName.Print, false, null, value);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected OptionalContentUsagePrintElement mEntryPrint;

        /// <summary>
        /// Includes a description of the content’s optimum use for online viewing.
        /// </summary>
        public OptionalContentUsageViewElement EntryView
        {
            get
            {
                return mEntryView ?? (mEntryView = GetElement<OptionalContentUsageViewElement>(PdfName.View, false, null));
            }
            set
            {
                mEntryView = SetElement<OptionalContentUsageViewElement>(PdfName.View, false, null, value);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected OptionalContentUsageViewElement mEntryView;

        /// <summary>
        /// Describes the types of users that might find the content useful or relevant, including the following,
        /// and may include additional user types registered with Adobe:
        /// </summary>
        public OptionalContentUsageUserElement EntryUser
        {
            get
            {
                return mEntryUser ?? (mEntryUser = GetElement<OptionalContentUsageUserElement>(PdfName.User, false, null));
            }
            set
            {
                mEntryUser = SetElement<OptionalContentUsageUserElement>(PdfName.User, false, null, value);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected OptionalContentUsageUserElement mEntryUser;

        /// <summary>
        /// Contains a page element, which may be used to modify the presentation of a document’s content intended for viewing at different sizes or in different environments.
        /// </summary>
        public OptionalContentUsagePageElement EntryPageElement
        {
            get
            {
                return mEntryPageElement ?? (mEntryPageElement = GetElement<OptionalContentUsagePageElement>(PdfName.PageElement, false, null));
            }
            set
            {
                mEntryPageElement = SetElement<OptionalContentUsagePageElement>(PdfName.PageElement, false, null, value);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected OptionalContentUsagePageElement mEntryPageElement;

        // CONSTRUCTORS

        /// <summary>
        /// Default constructor.
        /// </summary>
        public OptionalContentUsageElement()
        {
        }

        /// <summary>
        /// Constructor to initialize an instance from an atom and the host.
        /// </summary>
        public OptionalContentUsageElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
        {
            if (!Assign(atom, host)) throw new ArgumentException(Res.Exceptions.wkOptionalContentUsageElement);
        }

        /// <summary>
        /// Constructor to initialize an instance from a minimal indirect object.
        /// </summary>
        public OptionalContentUsageElement(Objects.IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException(Res.Exceptions.wkOptionalContentUsageElement);
        }

        /// <summary>
        /// Constructor to create a new OptionalContentUsage object in the PDF document of the passed element.
        /// </summary>
        /// <param name="relation">An element relative to which the new content will be created.</param>
        /// <param name="options">The creation options.</param>
        public OptionalContentUsageElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Options other than Indirect or Direct leave the indirect setting unchanged.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }
			
        /// <summary>
        /// Assigns a non empty atom and its host to this instance.
        /// </summary>
        /// <returns>Returns true on success, false if the atom is of an incompatible type or does not conform.</returns>
        public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
        {
            // Only a dictionary atom is accepted.
            return base.Assign(atom, host) && Atom is Atoms.DictAtom;
        }
			
        /// <summary>
        /// Creates a new element of the same type with clones of all the contents. The clone will be indirect.
        /// </summary>
        public override object Clone()
        {
            return Clone<OptionalContentUsageElement>(this, Indirect);
        }
		
        /// <summary>
        /// Get a minimum required PDF version for the entry.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion ver = base.GetEntryVersion(entry);
            // A base version wins, and every usage entry is mapped to version 1.0.
            if (ver != PDFVersion.None) return ver;
            switch (entry)
            {
                case PdfName.CreatorInfo: return PDFVersion.PDF10;
                case PdfName.Language: return PDFVersion.PDF10;
                case PdfName.Export: return PDFVersion.PDF10;
                case PdfName.Zoom: return PDFVersion.PDF10;
                case PdfName.Print: return PDFVersion.PDF10;
                case PdfName.View: return PDFVersion.PDF10;
                case PdfName.User: return PDFVersion.PDF10;
                case PdfName.PageElement: return PDFVersion.PDF10;
                // An unknown key returns the None version from the base class.
                default: break; // unknown
            }
            return ver;
        }

        /// <summary>
        /// Validate this element against a set of rules and constraints defined by the passed validation information.
        /// Validation results are reported to the Validate Started/Finished events.
        /// </summary>
        public override void Validate(Validation validation)
        {
            try
            {
                // When Start declines, the finally block still calls Finish.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;

                // Each sub-dictionary is checked only when present, because no usage entry is
                // required and no missing entry is ever reported.
                validation.Start(PdfName.CreatorInfo);
                var creatorInfo = EntryCreatorInfo;
                if (creatorInfo != null)
                {
                    creatorInfo.Validate(validation);
                }

                validation.Start(PdfName.Language);
                var language = EntryLanguage;
                if (language != null)
                {
                    language.Validate(validation);
                }

                validation.Start(PdfName.Export);
                var export = EntryExport;
                if (export != null)
                {
                    export.Validate(validation);
                }

                validation.Start(PdfName.Zoom);
                var zoom = EntryZoom;
                if (zoom != null)
                {
                    zoom.Validate(validation);
                }

                validation.Start(PdfName.Print);
                var print = EntryPrint;
                if (print != null)
                {
                    print.Validate(validation);
                }

                validation.Start(PdfName.View);
                var view = EntryView;
                if (view != null)
                {
                    view.Validate(validation);
                }

                validation.Start(PdfName.User);
                var user = EntryUser;
                if (user != null)
                {
                    user.Validate(validation);
                }

                validation.Start(PdfName.PageElement);
                var page = EntryPageElement;
                if (page != null)
                {
                    page.Validate(validation);
                }
            }
            catch (Exception x)
            {
                // An exception in one sub-dictionary stops the checks of the rest and is reported
                // against the usage element.
                validation.ReportException(this, x);
            }
            finally
            {
                // The context is always cleared and Finish always runs.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        public override void ClearCache()
        {
            base.ClearCache();
            // All eight cached wrappers are dropped so later reads rebuild them from the
            // dictionary.
            mEntryCreatorInfo = null;
            mEntryLanguage = null;
            mEntryExport = null;
            mEntryZoom = null;
            mEntryPrint = null;
            mEntryView = null;
            mEntryUser = null;
            mEntryPageElement = null;
        }
    }
}
