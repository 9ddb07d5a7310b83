/*
 * Builds a PDF/A validator for one conformance level and prepares the state it fills in while
 * checking a document. The public constructor passes to a private one, which first stores the
 * level and then calls xPdfALevelCheckAllRequirements. That method turns the level into a part
 * code and a conformance index, asks NValidation for the flag sets that part offers, and keeps the
 * one for that index as both the available and the required flags. It then checks that the base
 * validator's Flags fit inside that set, initialises the shared object definitions and creates the
 * cache. Only after every check passes are the message lists and object-tracking collections
 * allocated, so an unsupported level leaves no half-built validator.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal.PdfValidation;

namespace WebAlvetor.ABCpdf14.Internal.PdfA
{
    #region class PdfAValidator

    internal partial class PdfAValidator : PdfValidator
    {
        #region ctor

        /// <summary>
        /// Public entry point that always builds a full validator, with pdfLite false, so the
        /// message lists are created.
        /// </summary>
        public PdfAValidator(Doc doc, PdfALevel pdfALevel)
            : this(doc, pdfALevel, false)
        {
        }

        /// <summary>
        /// The pdfLite switch only controls whether the two message lists are allocated; all other
        /// set-up runs either way.
        /// </summary>
        private PdfAValidator(Doc doc, PdfALevel pdfALevel, bool pdfLite)
            : base(doc)
        {
            // Has to come before the requirement check, because that method's switch reads
            // pdfALevel_ to choose part and conformance.
            pdfALevel_ = pdfALevel;

            // extract requirements; throws if the level is not supported
            xPdfALevelCheckAllRequirements();

            // When pdfLite is true, Messages and AugMessages stay null.
            if (!pdfLite)
            {
                Messages = new List<PdfAObjectDefinitions.MessageInfo>();
                AugMessages = new List<PdfAObjectDefinitions.MessageInfo>();
            }

            // Starts at -1 in all three components rather than any real version number.
            version_ = new PdfVer(-1, -1, -1);

            // The dictionary keeps its entries ordered by their int key; the queue gives first-in,
            // first-out order. Both start empty.
            ValidationObjects = new SortedDictionary<int, ValidationObject>();
            ValidationObjectsQueue = new Queue<ValidationObject>();

            // Only these two lists and the collections above are created here; fields such as
            // type3Fonts, contentsInfos and contentStreamData are left null by this constructor.
            streamInfos_ = new List<StreamData>();
            metadataInfos_ = new List<MetadataData>();
        }

        #endregion ctor

        #region Private

        #region Support functions and objects

        #region xPdfALevelCheckAllRequirements

        /// <summary>
        /// Turns pdfALevel_ into requirement flags and throws if the level is unknown, unavailable,
        /// or clashes with the document options. Nothing is initialised unless all three checks
        /// pass.
        /// </summary>
        private void xPdfALevelCheckAllRequirements()
        {
            int conformance;
            int part;
            // Each level maps to a part code (PdfAVersionA, B or C) and a conformance index from 0
            // to 2. That index is later used directly to index flagOptions.
            switch (pdfALevel_)
            {
                // PdfALevel.Pdf shares part code PdfAVersionA with Part1b and Part1a and takes
                // index 0. Part 1 therefore maps Pdf/1b/1a to 0/1/2, while parts 2 and 3 map b/u/a
                // to 0/1/2.
                case PdfALevel.Pdf: conformance = 0; part = Utilities.GetCode(PdfStrings_ABCpdf.PdfAVersionA); break;
                case PdfALevel.Part1b: conformance = 1; part = Utilities.GetCode(PdfStrings_ABCpdf.PdfAVersionA); break;
                case PdfALevel.Part1a: conformance = 2; part = Utilities.GetCode(PdfStrings_ABCpdf.PdfAVersionA); break;
                case PdfALevel.Part2b: conformance = 0; part = Utilities.GetCode(PdfStrings_ABCpdf.PdfAVersionB); break;
                case PdfALevel.Part2u: conformance = 1; part = Utilities.GetCode(PdfStrings_ABCpdf.PdfAVersionB); break;
                case PdfALevel.Part2a: conformance = 2; part = Utilities.GetCode(PdfStrings_ABCpdf.PdfAVersionB); break;
                case PdfALevel.Part3b: conformance = 0; part = Utilities.GetCode(PdfStrings_ABCpdf.PdfAVersionC); break;
                case PdfALevel.Part3u: conformance = 1; part = Utilities.GetCode(PdfStrings_ABCpdf.PdfAVersionC); break;
                case PdfALevel.Part3a: conformance = 2; part = Utilities.GetCode(PdfStrings_ABCpdf.PdfAVersionC); break;
                default:
                    // Any other enum value is rejected with an ArgumentException naming strLevel.
                    // The message text depends on IsPdfA.
                    throw new ArgumentException(IsPdfA ? PdfStrings_xlpdf.PdfValNoVersionProvided : PdfStrings_xlpdf.PdfValVersionIllFormed, PdfStrings_ABCpdf.strLevel);
            }

            // Three slots, one for each conformance index that the switch can produce.
            long[] flagOptions = new long[3];
            // The return value serves as the count of usable entries for this part. Example: if it
            // returns 2, index 2 (Part2a) gives 2 >= 2 and throws, while index 1 (Part2u) passes.
            if (conformance >= NValidation.GetValidationFlags(part, flagOptions, flagOptions.Length))
            {
                throw PDFException.Create(PdfStrings_xlpdf.PdfValLevelNotAvailable);
            }
            // Available and required flags start out identical, both taken from the entry chosen
            // by the conformance index.
            availableFlags_ = requiredFlags_ = flagOptions[conformance];
            // Takes the option flags exposed by the base validator as a mask that every level must
            // support.
            int commonAvailableFlags = (int)Flags;
            // Every bit in the mask must also be set in availableFlags_. Example: mask 0b0110 with
            // available 0b0100 gives an AND of 0b0100, which is not equal to the mask, so the
            // check throws.
            if ((availableFlags_ & commonAvailableFlags) != commonAvailableFlags)
            {
                throw PDFException.Create(PdfStrings_xlpdf.PdfValDocumentOptionsError);
            }

            // Runs only once the level and flags have passed every check above.
            PdfAObjectDefinitions.Init();
            // Created last, so a level that fails any check never gets a cache.
            _cache = new Cache(this);
        }

        #endregion xPdfALevelCheckAllRequirements

        #region IsWidthOrBBoxKey()

        /// <summary>
        /// Ordinal, case-sensitive comparison against exactly three keys: W, Width and BBox. Any
        /// other string, including a different case, returns false.
        /// </summary>
        private static bool IsWidthOrBBoxKey(string str)
        {
            return (str == PdfKeys.W || str == PdfKeys.Width || str == PdfKeys.BBox);
        }

        #endregion IsWidthOrBBoxKey()

        #endregion Support functions and objects
        #endregion Private

        #region ADDITIONAL MEMBERS

        /// <summary>*INTERNAL*</summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private PdfALevel pdfALevel_;

        /// <summary>*INTERNAL*</summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private long availableFlags_;

        /// <summary>*INTERNAL*</summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private long requiredFlags_;

        /// <summary>*INTERNAL*</summary>
        protected PdfAValidator.Cache _cache;

        /// <summary>*INTERNAL*</summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool isHighLevel_;

        /// <summary>*INTERNAL*</summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string ddsManfStream_;

        /// <summary>*INTERNAL*</summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private List<PdfAObjectDefinitions.MessageInfo> Messages;

        /// <summary>*INTERNAL*</summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private List<PdfAObjectDefinitions.MessageInfo> AugMessages;

        /// <summary>*INTERNAL*</summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private PdfVer version_;

        /// <summary>*INTERNAL*</summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int xEntryNo;

        /// <summary>*INTERNAL*</summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int pdfLocationIdentifier;

        /// <summary>*INTERNAL*</summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool bTrailerIsSet;

        /// <summary>*INTERNAL*</summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Atom trailerDict;

        /// <summary>*INTERNAL*</summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool bEncryptSet;

        /// <summary>*INTERNAL*</summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private ulong encryptKey;

        /// <summary>*INTERNAL*</summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Atom encryptDict;

        /// <summary>*INTERNAL*</summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool bSigFlagsSet;

        /// <summary>*INTERNAL*</summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool bSigFlagsExist;

        /// <summary>*INTERNAL*</summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Atom sigFlagsDict;

        /// <summary>*INTERNAL*</summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool bAllPagesRelatedErrSet;

        /// <summary>*INTERNAL*</summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private ulong allPagesRelatedKey;

        /// <summary>*INTERNAL*</summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Atom allPagesRelatedDict;

        /// <summary>*INTERNAL*</summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool bAllPagesRelatedActionsErrSet;

        /// <summary>*INTERNAL*</summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool bNewWindowErrSet;

        /// <summary>*INTERNAL*</summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private SortedDictionary<int, ValidationObject> ValidationObjects;

        /// <summary>*INTERNAL*</summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Queue<ValidationObject> ValidationObjectsQueue;

        /// <summary>*INTERNAL*</summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int[] fontsDssExistence;

        /// <summary>*INTERNAL*</summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Signal[] fontsSignals;

        /// <summary>*INTERNAL*</summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private List<Type3FontInfo> type3Fonts;

        /// <summary>*INTERNAL*</summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private List<ContentsData> contentsInfos;

        /// <summary>*INTERNAL*</summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private List<ContentStreamData> contentStreamData;

        /// <summary>*INTERNAL*</summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private List<EmbeddedPdfAData> embeddedPdfAData;

        /// <summary>*INTERNAL*</summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private List<StreamData> streamInfos_;

        /// <summary>*INTERNAL*</summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private List<MetadataData> metadataInfos_;

        /// <summary>*INTERNAL*</summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int contentStreamBalance;

        /// <summary>*INTERNAL*</summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int imageBalance;

        /// <summary>*INTERNAL*</summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private PdfAContentStreamValidator contentStreamValidator;

        #endregion ADDITIONAL MEMBERS
    }

    #endregion class PdfAValidator
}
