/*
 * Wraps one page dictionary of the PDF page tree as a typed element. Constructors bind it to an
 * existing dictionary atom or indirect object, or create a new one in another element's host.
 * Typed Entry properties read and write its keys, and element-valued properties load once into
 * protected fields that ClearCache resets together. Validate checks the entries in a fixed order,
 * calling validation.Start before each key, recursing into child elements and lending its
 * ValidationContext to arrays while their items are checked. GetRequiredEntries and
 * GetEntryVersion supply schema metadata: the keys this element requires and the minimum PDF
 * version of each key.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Operations.Contents;

namespace WebAlvetor.ABCpdf12.Elements
{
    #region PageObjectElement

    /// <summary>
    /// Represents a PageObject.
    /// </summary>
    /// <remarks>
    /// <para>Page objects are the leaves or terminal nodes of the page tree; each page object
    /// is a dictionary that represents a single page of the document. All page objects must
    /// be descendants of a page tree node.</para></remarks>
    public class PageObjectElement : Element
    {
        #region Core Implementation

        /// <summary>
        /// Create an empty PageObject.
        /// </summary>
        public PageObjectElement() : base()
        {
            // assume tracked by default
            Indirect = true;
        }

        /// <summary>
        /// Creates a PageObject element from an existing Atom and host.
        /// </summary>
        /// <param name="atom">The atom wrapped by this element.</param>
        /// <param name="host">The host for the element.</param>
        public PageObjectElement(Atom atom, IndirectObject host)
            : this()
        {
            // Assign returns false when the base assignment fails or the resulting atom is not a
            // DictAtom. Either case becomes an ArgumentException, so a constructor that returns
            // normally has had Assign succeed and never leaves a page element bound to a
            // non-dictionary.
            if (!Assign(atom, host))
            {
                throw new ArgumentException(am.bkj(1512992882));
            }
        }

        /// <summary>
        /// Creates a PageObject element from an indirect object.
        /// </summary>
        /// <param name="obj">The indirect object to wrap.</param>
        public PageObjectElement(IndirectObject obj)
            : this()
        {
            // Uses the base single-argument Assign overload for the whole indirect object. A false
            // result is turned into an ArgumentException, so no unbound instance is handed back to
            // the caller.
            if (!Assign(obj))
            {
                throw new ArgumentException(am.bkj(1512992830));
            }
        }

        /// <summary>
        /// Creates a new PageObject element in the host of an existing element.
        /// </summary>
        /// <param name="relation">The element whose host is used.</param>
        /// <param name="options">Optional creation flags.</param>
        public PageObjectElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // override indirect option?
            if (options == CreationOptions.Indirect)
            {
                // Only the two explicit options change the mode. Default, or any other value,
                // keeps the Indirect = true set by the parameterless constructor this one chains
                // to.
                Indirect = true;
            }
            // Tested separately from the Indirect case, and after it, so only an exact Direct
            // value switches the element to direct.
            if (options == CreationOptions.Direct)
            {
                Indirect = false;
            }
            // Indirect is settled before Create runs. relation must not be null, because its Host
            // is read here and a null relation throws before anything is created.
            Create(relation.Host);
        }

        /// <summary>
        /// Assigns an atom to this element, also specifying the host. This must be a dictionary atom.
        /// </summary>
        /// <param name="atom">The value to assign.</param>
        /// <param name="host">The host that owns the value.</param>
        /// <returns>true if the assignment succeeded and the atom is a dictionary.</returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // The && short-circuits, so the DictAtom test runs only after the base assignment
            // succeeds. It inspects the Atom property as left by the base call, not the atom
            // argument. Example: a base assignment that succeeds with an array atom still returns
            // false here.
            return base.Assign(atom, host) && Atom is DictAtom; // must be a DictAtom
        }

        /// <summary>
        /// Clones an element.
        /// </summary>
        /// <returns>The cloned element.</returns>
        public override object Clone()
        {
            // Hands this element's current Indirect value to the shared Element.Clone. An element
            // switched to direct by the relation constructor therefore passes false, and one built
            // any other way passes true unless Indirect was changed later.
            return Element.Clone(this, Indirect);
        }

        #endregion

        #region Schema

        /// <summary>
        /// Fetches the required entries for this element. Used for debug validation.
        /// </summary>
        /// <param name="entries">The list of entries to append to.</param>
        internal override void GetRequiredEntries(List<string> entries)
        {
            // Base keys go in first and this method only appends, so the caller owns the list and
            // receives inherited requirements followed by this element's eight.
            base.GetRequiredEntries(entries);
            // The eight keys use the same key expressions as EntryType, EntryParent,
            // EntryLastModified, EntryResources, EntryMediaBox, EntryStructParents,
            // EntryTemplateInstantiated and EntryDPart, in that order. A key added here should
            // match the expression its property uses, or lookups by key will not line up.
            entries.AddRange(new string[] {am.bkj(1512978064),am.bkj(1512976456),am.bkj(1513008093),am.bkj(1512976504),am.bkj(1513019904),am.bkj(1513008032),am.bkj(1513019923),am.bkj(1513012956)});
        }

        /// <summary>
        /// Fetches metadata entries to support the validation of this element. The version for
        /// each entry is specified.
        /// </summary>
        /// <param name="entry">The entry to query.</param>
        /// <returns>The minimum version required for the entry.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // A non-zero version from the base class wins. Keys the base class already knows are
            // returned at once and never re-versioned by the switch below, and 0 serves as the
            // not-known value.
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != 0)
            {
                return version;
            }
            // Each case matches by string equality against the same key expressions the Entry
            // properties use. The string _ pattern admits any non-null string and the when clause
            // does the real test. Example: the key used by EntryUserUnit yields PDF16, the one
            // used by EntryBleedBox yields PDF13, and the one used by EntryDPart yields PDF20.
            switch (entry)
            {
                case string _ when entry == am.bkj(1512978064): // Type
                    return PDFVersion.PDF10;
                case string _ when entry == am.bkj(1512976456): // Parent
                    return PDFVersion.PDF10;
                case string _ when entry == am.bkj(1513008093): // LastModified
                    return PDFVersion.PDF13;
                case string _ when entry == am.bkj(1512976504): // Resources
                    return PDFVersion.PDF10;
                case string _ when entry == am.bkj(1513019904): // MediaBox
                    return PDFVersion.PDF10;
                case string _ when entry == am.bkj(1512991417): // CropBox
                    return PDFVersion.PDF10;
                case string _ when entry == am.bkj(1512991371): // BleedBox
                    return PDFVersion.PDF13;
                case string _ when entry == am.bkj(1512991386): // TrimBox
                    return PDFVersion.PDF13;
                case string _ when entry == am.bkj(1512991380): // ArtBox
                    return PDFVersion.PDF13;
                case string _ when entry == am.bkj(1513020414): // BoxColorInfo
                    return PDFVersion.PDF14;
                case string _ when entry == am.bkj(1512994790): // Contents
                    return PDFVersion.PDF10;
                case string _ when entry == am.bkj(1513005885): // Rotate
                    return PDFVersion.PDF10;
                case string _ when entry == am.bkj(1513012268): // Group
                    return PDFVersion.PDF14;
                case string _ when entry == am.bkj(1513010579): // Thumb
                    return PDFVersion.PDF10;
                case string _ when entry == am.bkj(1512982751): // B
                    return PDFVersion.PDF11;
                case string _ when entry == am.bkj(1513007011): // Dur
                    return PDFVersion.PDF11;
                case string _ when entry == am.bkj(1512993131): // Trans
                    return PDFVersion.PDF11;
                case string _ when entry == am.bkj(1512964983): // Annots
                    return PDFVersion.PDF10;
                case string _ when entry == am.bkj(1512990803): // AA
                    return PDFVersion.PDF12;
                case string _ when entry == am.bkj(1512990833): // Metadata
                    return PDFVersion.PDF14;
                case string _ when entry == am.bkj(1512991230): // PieceInfo
                    return PDFVersion.PDF13;
                case string _ when entry == am.bkj(1513008032): // StructParents
                    return PDFVersion.PDF13;
                case string _ when entry == am.bkj(1512997238): // ID
                    return PDFVersion.PDF13;
                case string _ when entry == am.bkj(1513020332): // PZ
                    return PDFVersion.PDF13;
                case string _ when entry == am.bkj(1513020338): // SeparationInfo
                    return PDFVersion.PDF13;
                case string _ when entry == am.bkj(1512988226): // Tabs
                    return PDFVersion.PDF15;
                case string _ when entry == am.bkj(1513019923): // TemplateInstantiated
                    return PDFVersion.PDF15;
                case string _ when entry == am.bkj(1513020365): // PresSteps
                    return PDFVersion.PDF15;
                case string _ when entry == am.bkj(1513020381): // UserUnit
                    return PDFVersion.PDF16;
                case string _ when entry == am.bkj(1513020325): // VP
                    return PDFVersion.PDF16;
                case string _ when entry == am.bkj(1512994759): // AF
                    return PDFVersion.PDF20;
                case string _ when entry == am.bkj(1512991210): // OutputIntents
                    return PDFVersion.PDF20;
                case string _ when entry == am.bkj(1513012956): // DPart
                    return PDFVersion.PDF20;
            }
            // Reached for keys no case matches, and also for a null entry, since a type pattern
            // never matches null. version is whatever the base returned, which on this path is
            // always 0.
            return version;
        }

        /// <summary>
        /// Validates the Element against the published schema.
        /// </summary>
        /// <param name="validation">The validation state.</param>
        public override void Validate(Validation validation)
        {
            // All checks share one try. An exception from any getter or child Validate goes to
            // ReportException instead of escaping, and the finally clears ValidationContext and
            // calls Finish on every path out.
            try
            {
                // When Start refuses this element the method returns at once. The finally block
                // still calls validation.Finish(this), so each Start(this) is matched by a
                // Finish(this) whether or not the checks ran.
                if (!validation.Start(this))
                {
                    return;
                }
                // Base checks run before ValidationContext is set, so only the checks below see
                // this element's context. It stays set until the finally block resets it to null.
                base.Validate(validation);
                // record the validation we started for easy access
                ValidationContext = validation;

                // Each Start(key) precedes the reports for that key. ReportMissingRequiredEntry
                // takes no key argument and ReportIncorrectEntryValue takes only the value, so
                // moving a check above its Start call would file its reports under the previous
                // key.
                validation.Start(am.bkj(1512978064)); // Type

                string pvpType = EntryType;
                // A missing value is reported as missing here. The inner null test below stops the
                // same absence from also being reported as an incorrect value.
                if (pvpType == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                // The value passes only if it equals one of the two names compared here. Any other
                // non-null value is reported with its actual text.
                if ((pvpType != am.bkj(1512994332)) && (pvpType != am.bkj(1513024229)))
                {
                    if (pvpType != null)
                    {
                        validation.ReportIncorrectEntryValue(pvpType);
                    }
                }

                validation.Start(am.bkj(1512976456)); // Parent
                PageTreeNodeElement pvpParent = EntryParent;
                // Parent is required, and its absence is the only Parent report made here. A
                // present parent is checked separately for being indirect.
                if (pvpParent == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                if (pvpParent != null)
                {
                    // A parent with no Ref is reported as not indirect, but it is still validated
                    // on the next step so its own faults also appear.
                    if (pvpParent.Ref == null && ValidationContext != null)
                    {
                        ValidationContext.ReportNotIndirectObject();
                    }
                    // Recurses up the page tree with the same validation object, so a parent's
                    // reports accumulate alongside this page's.
                    pvpParent.Validate(validation);
                }

                validation.Start(am.bkj(1513008093)); // LastModified
                // Read with no format check. Reading it after its Start call means an exception
                // thrown by the getter is caught and reported below, after which later entries are
                // skipped.
                string pvpLastModified = EntryLastModified;

                validation.Start(am.bkj(1512976504)); // Resources
                ResourceElement pvpResources;
                {
                    validation.Start(am.bkj(1512976504)); // Resources
                    pvpResources = EntryResources;
                    // The page has no Resources of its own, so the Parent chain is searched for
                    // the nearest ancestor that has one. Only if none is found is the entry
                    // reported missing.
                    if (pvpResources == null)
                    {
                        PageTreeNodeElement parent = pvpParent;
                        // Holds the object IDs already visited, so a Parent chain that loops back
                        // stops instead of cycling forever. Example: parent ID 7, its parent ID 9,
                        // whose parent is ID 7 again: the set becomes {7, 9}, the repeat of 7
                        // breaks the loop, and with no value found the entry is reported missing.
                        HashSet<int> checkForLoops = new HashSet<int>();
                        // The walk also ends at an ancestor with no Object, because its ID cannot
                        // be read. Reaching that point without a value counts as not found.
                        while (parent != null && parent.Object != null)
                        {
                            int id = parent.Object.ID;
                            if (checkForLoops.Contains(id))
                            {
                                break;
                            }
                            checkForLoops.Add(id);
                            // The nearest ancestor holding a value ends the walk. A farther
                            // ancestor's value is never consulted once a nearer one is found.
                            pvpResources = parent.EntryResources;
                            if (pvpResources != null)
                            {
                                break;
                            }
                            parent = parent.EntryParent;
                        }
                        if (pvpResources == null)
                        {
                            validation.ReportMissingRequiredEntry();
                        }
                        // An inherited dictionary is only checked for presence. It is dropped
                        // here, so the validation step below covers only a page's own Resources
                        // and leaves the ancestor's copy to be validated with that ancestor.
                        pvpResources = null;
                    }
                }
                // Non-null only when the page itself has Resources, because any inherited value
                // was cleared above.
                if (pvpResources != null)
                {
                    pvpResources.Validate(validation);
                }
                validation.Start(am.bkj(1513019904)); // MediaBox
                RectangleElement pvpMediaBox;
                {
                    validation.Start(am.bkj(1513019904)); // MediaBox
                    // Same ancestor search as for Resources, with a fresh visited set of its own.
                    // A page with no MediaBox and no ancestor holding one is reported missing, and
                    // an inherited box is not validated here.
                    pvpMediaBox = EntryMediaBox;
                    if (pvpMediaBox == null)
                    {
                        PageTreeNodeElement parent = pvpParent;
                        HashSet<int> checkForLoops = new HashSet<int>();
                        while (parent != null && parent.Object != null)
                        {
                            int id = parent.Object.ID;
                            if (checkForLoops.Contains(id))
                            {
                                break;
                            }
                            checkForLoops.Add(id);
                            pvpMediaBox = parent.EntryMediaBox;
                            if (pvpMediaBox != null)
                            {
                                break;
                            }
                            parent = parent.EntryParent;
                        }
                        if (pvpMediaBox == null)
                        {
                            validation.ReportMissingRequiredEntry();
                        }
                        // Cleared for the same reason as Resources: an inherited box counts for
                        // presence only.
                        pvpMediaBox = null;
                    }
                }
                // Non-null only for a MediaBox stored on the page itself.
                if (pvpMediaBox != null)
                {
                    pvpMediaBox.Validate(validation);
                }

                validation.Start(am.bkj(1512991417)); // CropBox
                // The optional boxes that follow are never reported when absent. Only a box that
                // is present gets validated.
                RectangleElement pvpCropBox = EntryCropBox;
                if (pvpCropBox != null)
                {
                    pvpCropBox.Validate(validation);
                }

                validation.Start(am.bkj(1512991371)); // BleedBox
                // Same optional pattern as CropBox: absence is silent and only a present rectangle
                // is validated.
                RectangleElement pvpBleedBox = EntryBleedBox;
                if (pvpBleedBox != null)
                {
                    pvpBleedBox.Validate(validation);
                }

                validation.Start(am.bkj(1512991386)); // TrimBox
                RectangleElement pvpTrimBox = EntryTrimBox;
                if (pvpTrimBox != null)
                {
                    pvpTrimBox.Validate(validation);
                }

                validation.Start(am.bkj(1512991380)); // ArtBox
                RectangleElement pvpArtBox = EntryArtBox;
                if (pvpArtBox != null)
                {
                    pvpArtBox.Validate(validation);
                }

                validation.Start(am.bkj(1513020414)); // BoxColorInfo
                // Optional, so a missing entry raises no report here.
                BoxColorInformationElement pvpBoxColorInfo = EntryBoxColorInfo;
                if (pvpBoxColorInfo != null)
                {
                    pvpBoxColorInfo.Validate(validation);
                }

                validation.Start(am.bkj(1512994790)); // Contents
                // The getter caches into mEntryContents, so when it returns non-null the field
                // holds that same array. The array borrows this page's ValidationContext while its
                // items are checked.
                ArrayElement<StreamElement> cvpArrayContents = EntryContents;
                if (cvpArrayContents != null)
                {
                    // The count is read once before the loop. Null items are skipped rather than
                    // reported.
                    int cvpArrayContentsLength = cvpArrayContents.Count;
                    try
                    {
                        mEntryContents.ValidationContext = ValidationContext;
                        for (int cvpArrayContentsIndex = 0; cvpArrayContentsIndex < cvpArrayContentsLength; cvpArrayContentsIndex++)
                        {
                            StreamElement pvpArrayElement = cvpArrayContents[cvpArrayContentsIndex];
                            if (pvpArrayElement != null)
                            {
                                pvpArrayElement.Validate(validation);
                            }
                        }
                    }
                    finally
                    {
                        // Runs even when an item's Validate throws, so the array does not keep
                        // this page's context after the loop ends.
                        mEntryContents.ValidationContext = null;
                    }
                }

                validation.Start(am.bkj(1513005885)); // Rotate
                // Read with no range or value check. Only getter failures can produce a report for
                // Rotate.
                int? pvpRotate = EntryRotate;

                validation.Start(am.bkj(1513012268)); // Group
                // Optional group attributes, validated only when present.
                GroupAttributesElement pvpGroup = EntryGroup;
                if (pvpGroup != null)
                {
                    pvpGroup.Validate(validation);
                }

                validation.Start(am.bkj(1513010579)); // Thumb
                ImageXObjectElement pvpThumb = EntryThumb;
                if (pvpThumb != null)
                {
                    // Like Parent, Thumb must be indirect. A Ref of null is reported, and the
                    // thumbnail is still validated afterwards.
                    if (pvpThumb.Ref == null && ValidationContext != null)
                    {
                        ValidationContext.ReportNotIndirectObject();
                    }
                    pvpThumb.Validate(validation);
                }

                validation.Start(am.bkj(1512982751)); // B
                // Same borrowed-context loop as Contents, using the mEntryB cache that the getter
                // just filled. Null beads are skipped.
                ArrayElement<BeadElement> cvpArrayB = EntryB;
                if (cvpArrayB != null)
                {
                    int cvpArrayBLength = cvpArrayB.Count;
                    try
                    {
                        mEntryB.ValidationContext = ValidationContext;
                        for (int cvpArrayBIndex = 0; cvpArrayBIndex < cvpArrayBLength; cvpArrayBIndex++)
                        {
                            BeadElement pvpArrayElement = cvpArrayB[cvpArrayBIndex];
                            if (pvpArrayElement != null)
                            {
                                pvpArrayElement.Validate(validation);
                            }
                        }
                    }
                    finally
                    {
                        // Reset in finally so an exception from a bead does not leave the array
                        // holding the context.
                        mEntryB.ValidationContext = null;
                    }
                }

                validation.Start(am.bkj(1513007011)); // Dur
                // Read with no value check.
                double? pvpDur = EntryDur;

                validation.Start(am.bkj(1512993131)); // Trans
                TransitionElement pvpTrans = EntryTrans;
                if (pvpTrans != null)
                {
                    pvpTrans.Validate(validation);
                }

                validation.Start(am.bkj(1512964983)); // Annots
                // Same borrowed-context loop over the annotations. Each non-null annotation
                // validates itself, and null slots are passed over.
                ArrayElement<AnnotationElement> cvpArrayAnnots = EntryAnnots;
                if (cvpArrayAnnots != null)
                {
                    int cvpArrayAnnotsLength = cvpArrayAnnots.Count;
                    try
                    {
                        mEntryAnnots.ValidationContext = ValidationContext;
                        for (int cvpArrayAnnotsIndex = 0; cvpArrayAnnotsIndex < cvpArrayAnnotsLength; cvpArrayAnnotsIndex++)
                        {
                            AnnotationElement pvpArrayElement = cvpArrayAnnots[cvpArrayAnnotsIndex];
                            if (pvpArrayElement != null)
                            {
                                pvpArrayElement.Validate(validation);
                            }
                        }
                    }
                    finally
                    {
                        mEntryAnnots.ValidationContext = null;
                    }
                }

                validation.Start(am.bkj(1512990803)); // AA
                // Optional additional-actions dictionary, validated only when present.
                PageObjectAdditionalActionsElement pvpAA = EntryAA;
                if (pvpAA != null)
                {
                    pvpAA.Validate(validation);
                }

                validation.Start(am.bkj(1512990833)); // Metadata
                MetadataStreamElement pvpMetadata = EntryMetadata;
                if (pvpMetadata != null)
                {
                    // Metadata is another entry that must be indirect. A missing Ref is reported
                    // and validation of the stream continues anyway.
                    if (pvpMetadata.Ref == null && ValidationContext != null)
                    {
                        ValidationContext.ReportNotIndirectObject();
                    }
                    pvpMetadata.Validate(validation);
                }

                validation.Start(am.bkj(1512991230)); // PieceInfo
                DictElement<PagePieceDataElement> dvpDictPieceInfo = EntryPieceInfo;
                if (dvpDictPieceInfo != null)
                {
                    // Each value in the PieceInfo dictionary is validated. Keys are not checked,
                    // and null values are skipped.
                    foreach (KeyValuePair<string, PagePieceDataElement> kvpPieceInfo in dvpDictPieceInfo)
                    {
                        if (kvpPieceInfo.Value != null)
                        {
                            kvpPieceInfo.Value.Validate(validation);
                        }
                    }
                }

                validation.Start(am.bkj(1513008032)); // StructParents
                // Read with no value check, though GetRequiredEntries lists this key.
                int? pvpStructParents = EntryStructParents;

                validation.Start(am.bkj(1512997238)); // ID
                // Read with no format check.
                string pvpID = EntryID;

                validation.Start(am.bkj(1513020332)); // PZ
                // Read with no range check.
                double? pvpPZ = EntryPZ;

                validation.Start(am.bkj(1513020338)); // SeparationInfo
                SeparationElement pvpSeparationInfo = EntrySeparationInfo;
                if (pvpSeparationInfo != null)
                {
                    pvpSeparationInfo.Validate(validation);
                }

                validation.Start(am.bkj(1512988226)); // Tabs
                string pvpTabs = EntryTabs;
                // Five names are accepted. A null value means the entry is absent and passes
                // silently, and any other value is reported with its text.
                if ((pvpTabs != am.bkj(1512987189)) && (pvpTabs != am.bkj(1512994742)) && (pvpTabs != am.bkj(1512988249)) && (pvpTabs != am.bkj(1512987307)) && (pvpTabs != am.bkj(1512983319)))
                {
                    if (pvpTabs != null)
                    {
                        validation.ReportIncorrectEntryValue(pvpTabs);
                    }
                }

                validation.Start(am.bkj(1513019923)); // TemplateInstantiated
                // Read with no value check, though GetRequiredEntries lists this key.
                string pvpTemplateInstantiated = EntryTemplateInstantiated;

                validation.Start(am.bkj(1513020365)); // PresSteps
                NavigationNodeElement pvpPresSteps = EntryPresSteps;
                if (pvpPresSteps != null)
                {
                    pvpPresSteps.Validate(validation);
                }

                validation.Start(am.bkj(1513020381)); // UserUnit
                double? pvpUserUnit = EntryUserUnit;
                {
                    double? realValue = pvpUserUnit;
                    // Reports a UserUnit that is present and not positive. GetValueOrDefault gives
                    // 0 for null, so the != null test is what lets an absent entry pass. Examples:
                    // 0 or -2.5 is reported, 1.5 passes, and a missing entry passes.
                    if ((realValue.GetValueOrDefault() <= 0) && (realValue != null))
                    {
                        validation.ReportIncorrectEntryValue(pvpUserUnit.ToString());
                    }
                }

                validation.Start(am.bkj(1513020325)); // VP
                ArrayElement<ViewportElement> cvpArrayVP = EntryVP;
                if (cvpArrayVP != null)
                {
                    int cvpArrayVPLength = cvpArrayVP.Count;
                    try
                    {
                        // Same borrowed-context loop over the viewports, through the mEntryVP
                        // cache the getter filled.
                        mEntryVP.ValidationContext = ValidationContext;
                        for (int cvpArrayVPIndex = 0; cvpArrayVPIndex < cvpArrayVPLength; cvpArrayVPIndex++)
                        {
                            ViewportElement pvpArrayElement = cvpArrayVP[cvpArrayVPIndex];
                            if (pvpArrayElement != null)
                            {
                                pvpArrayElement.Validate(validation);
                            }
                        }
                    }
                    finally
                    {
                        mEntryVP.ValidationContext = null;
                    }
                }

                validation.Start(am.bkj(1512994759)); // AF
                ArrayElement<FileSpecificationElement> cvpArrayAF = EntryAF;
                if (cvpArrayAF != null)
                {
                    int cvpArrayAFLength = cvpArrayAF.Count;
                    try
                    {
                        // Same borrowed-context loop over the associated file specifications.
                        mEntryAF.ValidationContext = ValidationContext;
                        for (int cvpArrayAFIndex = 0; cvpArrayAFIndex < cvpArrayAFLength; cvpArrayAFIndex++)
                        {
                            FileSpecificationElement pvpArrayElement = cvpArrayAF[cvpArrayAFIndex];
                            if (pvpArrayElement != null)
                            {
                                pvpArrayElement.Validate(validation);
                            }
                        }
                    }
                    finally
                    {
                        mEntryAF.ValidationContext = null;
                    }
                }

                validation.Start(am.bkj(1512991210)); // OutputIntents
                ArrayElement<OutputIntentElement> cvpArrayOutputIntents = EntryOutputIntents;
                if (cvpArrayOutputIntents != null)
                {
                    int cvpArrayOutputIntentsLength = cvpArrayOutputIntents.Count;
                    try
                    {
                        // Same borrowed-context loop over the output intents, reset in finally.
                        mEntryOutputIntents.ValidationContext = ValidationContext;
                        for (int cvpArrayOutputIntentsIndex = 0; cvpArrayOutputIntentsIndex < cvpArrayOutputIntentsLength; cvpArrayOutputIntentsIndex++)
                        {
                            OutputIntentElement pvpArrayElement = cvpArrayOutputIntents[cvpArrayOutputIntentsIndex];
                            if (pvpArrayElement != null)
                            {
                                pvpArrayElement.Validate(validation);
                            }
                        }
                    }
                    finally
                    {
                        mEntryOutputIntents.ValidationContext = null;
                    }
                }

                validation.Start(am.bkj(1513012956)); // DPart
                DocumentPartElement pvpDPart = EntryDPart;
                if (pvpDPart != null)
                {
                    // DPart must be indirect as well. A missing Ref is reported and the document
                    // part is still validated.
                    if (pvpDPart.Ref == null && ValidationContext != null)
                    {
                        ValidationContext.ReportNotIndirectObject();
                    }
                    pvpDPart.Validate(validation);
                }
            }
            catch (Exception e)
            {
                // Any exception from the checks above is recorded against this page instead of
                // propagating. Entries later in the fixed order are then left unchecked for this
                // pass.
                validation.ReportException(this, e);
            }
            finally
            {
                // Cleared before Finish, so the context is not left on this element after the
                // pass, whether it ended normally, early, or by exception.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        #endregion

        #region Entries and Accessors

        #region Properties
		
        /// <summary>
        /// Gets or sets the /Type entry (required).
        /// </summary>
        public string EntryType { get { return GetName(am.bkj(1512978064)); } set { SetName(am.bkj(1512978064), value); } }
		
        /// <summary>
        /// Gets or sets the /Parent entry (required; must be pageTreeNode).
        /// </summary>
        public PageTreeNodeElement EntryParent
        {
            // Loads once and caches in mEntryParent. An absent entry leaves the field null, so
            // every later read retries the lookup. The second argument is true here, as it is for
            // EntryThumb and EntryDPart, which Validate also checks for an indirect Ref.
            get
            {
                if (mEntryParent == null)
                {
                    mEntryParent = GetElement<PageTreeNodeElement>(am.bkj(1512976456), true, null);
                }
                return mEntryParent;
            }
            set
            {
                // The field takes what SetElement returns rather than value itself, so the cache
                // and the stored entry go through the same call.
                mEntryParent = SetElement(am.bkj(1512976456), true, null, value);
            }
        }
		
        /// <summary>
        /// Gets or sets the /LastModified entry (optional; PDF 1.3).
        /// </summary>
        public string EntryLastModified { get { return GetString(am.bkj(1513008093)); } set { SetString(am.bkj(1513008093), value); } }
		
        /// <summary>
        /// Gets or sets the /Resources entry (required; inheritable).
        /// </summary>
        public ResourceElement EntryResources
        {
            get
            {
                if (mEntryResources == null)
                {
                    // Reads the page's own entry through the cache. Validate does its own ancestor
                    // search when this returns null.
                    mEntryResources = GetElement<ResourceElement>(am.bkj(1512976504), false, null);
                }
                return mEntryResources;
            }
            set
            {
                // Replaces the cached element with SetElement's result, so the next read does not
                // reload it.
                mEntryResources = SetElement(am.bkj(1512976504), false, null, value);
            }
        }
		
        /// <summary>
        /// Gets or sets the /MediaBox entry (required; inheritable; must be rectangle).
        /// </summary>
        public RectangleElement EntryMediaBox
        {
            get
            {
                if (mEntryMediaBox == null)
                {
                    // Same lazy load as Resources. Validate walks the Parent chain itself when the
                    // page has no MediaBox.
                    mEntryMediaBox = GetElement<RectangleElement>(am.bkj(1513019904), false, null);
                }
                return mEntryMediaBox;
            }
            set
            {
                mEntryMediaBox = SetElement(am.bkj(1513019904), false, null, value);
            }
        }
		
        /// <summary>
        /// Gets or sets the /CropBox entry (optional; must be rectangle).
        /// </summary>
        public RectangleElement EntryCropBox
        {
            get
            {
                if (mEntryCropBox == null)
                {
                    // The remaining element-valued getters follow this pattern: load on first
                    // read, cache in the matching field, and retry on each read while the entry is
                    // absent.
                    mEntryCropBox = GetElement<RectangleElement>(am.bkj(1512991417), false, null);
                }
                return mEntryCropBox;
            }
            set
            {
                mEntryCropBox = SetElement(am.bkj(1512991417), false, null, value);
            }
        }
		
        /// <summary>
        /// Gets or sets the /BleedBox entry (optional; PDF 1.3; must be rectangle).
        /// </summary>
        public RectangleElement EntryBleedBox
        {
            get
            {
                if (mEntryBleedBox == null)
                {
                    mEntryBleedBox = GetElement<RectangleElement>(am.bkj(1512991371), false, null);
                }
                return mEntryBleedBox;
            }
            set
            {
                mEntryBleedBox = SetElement(am.bkj(1512991371), false, null, value);
            }
        }
		
        /// <summary>
        /// Gets or sets the /TrimBox entry (optional; PDF 1.3; must be rectangle).
        /// </summary>
        public RectangleElement EntryTrimBox
        {
            get
            {
                if (mEntryTrimBox == null)
                {
                    mEntryTrimBox = GetElement<RectangleElement>(am.bkj(1512991386), false, null);
                }
                return mEntryTrimBox;
            }
            set
            {
                mEntryTrimBox = SetElement(am.bkj(1512991386), false, null, value);
            }
        }
		
        /// <summary>
        /// Gets or sets the /ArtBox entry (optional; PDF 1.3; must be rectangle).
        /// </summary>
        public RectangleElement EntryArtBox
        {
            get
            {
                if (mEntryArtBox == null)
                {
                    mEntryArtBox = GetElement<RectangleElement>(am.bkj(1512991380), false, null);
                }
                return mEntryArtBox;
            }
            set
            {
                mEntryArtBox = SetElement(am.bkj(1512991380), false, null, value);
            }
        }
		
        /// <summary>
        /// Gets or sets the /BoxColorInfo entry (optional; PDF 1.4).
        /// </summary>
        public BoxColorInformationElement EntryBoxColorInfo
        {
            get
            {
                if (mEntryBoxColorInfo == null)
                {
                    mEntryBoxColorInfo = GetElement<BoxColorInformationElement>(am.bkj(1513020414), false, null);
                }
                return mEntryBoxColorInfo;
            }
            set
            {
                mEntryBoxColorInfo = SetElement(am.bkj(1513020414), false, null, value);
            }
        }
		
        /// <summary>
        /// Gets or sets the /Contents entry (optional; must be stream or array of streams).
        /// </summary>
        public ArrayElement<StreamElement> EntryContents
        {
            get
            {
                if (mEntryContents == null)
                {
                    // Differs from the call in EntryB only in the third argument, which is true
                    // here. The setter below passes the same flags so reads and writes agree.
                    mEntryContents = GetArrayElement<StreamElement>(am.bkj(1512994790), true, true, false, null);
                }
                return mEntryContents;
            }
            set
            {
                // Uses the same flags as the getter, so reads and writes of Contents treat the key
                // alike.
                mEntryContents = SetArrayElement(am.bkj(1512994790), true, true, false, null, value);
            }
        }
		
        /// <summary>
        /// Gets or sets the /Rotate entry (optional).
        /// </summary>
        public int? EntryRotate { get { return GetNum(am.bkj(1513005885)); } set { SetNum(am.bkj(1513005885), value); } }
		
        /// <summary>
        /// Gets or sets the /Group entry (optional; PDF 1.4).
        /// </summary>
        public GroupAttributesElement EntryGroup
        {
            get
            {
                if (mEntryGroup == null)
                {
                    mEntryGroup = GetElement<GroupAttributesElement>(am.bkj(1513012268), false, null);
                }
                return mEntryGroup;
            }
            set
            {
                mEntryGroup = SetElement(am.bkj(1513012268), false, null, value);
            }
        }
		
        /// <summary>
        /// Gets or sets the /Thumb entry (optional; must be stream).
        /// </summary>
        public ImageXObjectElement EntryThumb
        {
            get
            {
                if (mEntryThumb == null)
                {
                    // The second argument is true, matching EntryParent and EntryDPart.
                    mEntryThumb = GetElement<ImageXObjectElement>(am.bkj(1513010579), true, null);
                }
                return mEntryThumb;
            }
            set
            {
                mEntryThumb = SetElement(am.bkj(1513010579), true, null, value);
            }
        }
		
        /// <summary>
        /// Gets or sets the /B entry (optional; PDF 1.1).
        /// </summary>
        public ArrayElement<BeadElement> EntryB
        {
            get
            {
                if (mEntryB == null)
                {
                    // Same first three flags as EntryContents, except that the third argument is
                    // false here.
                    mEntryB = GetArrayElement<BeadElement>(am.bkj(1512982751), true, false, false, null);
                }
                return mEntryB;
            }
            set
            {
                mEntryB = SetArrayElement(am.bkj(1512982751), true, false, false, null, value);
            }
        }
		
        /// <summary>
        /// Gets or sets the /Dur entry (optional; PDF 1.1).
        /// </summary>
        public double? EntryDur { get { return GetReal(am.bkj(1513007011)); } set { SetReal(am.bkj(1513007011), value); } }
		
        /// <summary>
        /// Gets or sets the /Trans entry (optional; PDF 1.1).
        /// </summary>
        public TransitionElement EntryTrans
        {
            get
            {
                if (mEntryTrans == null)
                {
                    mEntryTrans = GetElement<TransitionElement>(am.bkj(1512993131), false, null);
                }
                return mEntryTrans;
            }
            set
            {
                mEntryTrans = SetElement(am.bkj(1512993131), false, null, value);
            }
        }
		
        /// <summary>
        /// Gets or sets the /Annots entry (optional).
        /// </summary>
        public ArrayElement<AnnotationElement> EntryAnnots
        {
            get
            {
                if (mEntryAnnots == null)
                {
                    // Passes AutodetectFactory, while most array entries here pass null and
                    // EntryAF passes FileSpecificationFactory. The setter below passes the same
                    // factory.
                    mEntryAnnots = GetArrayElement<AnnotationElement>(am.bkj(1512964983), true, false, false, ElementFactories.AutodetectFactory);
                }
                return mEntryAnnots;
            }
            set
            {
                mEntryAnnots = SetArrayElement(am.bkj(1512964983), true, false, false, ElementFactories.AutodetectFactory, value);
            }
        }
		
        /// <summary>
        /// Gets or sets the /AA entry (optional; PDF 1.2).
        /// </summary>
        public PageObjectAdditionalActionsElement EntryAA
        {
            get
            {
                if (mEntryAA == null)
                {
                    mEntryAA = GetElement<PageObjectAdditionalActionsElement>(am.bkj(1512990803), false, null);
                }
                return mEntryAA;
            }
            set
            {
                mEntryAA = SetElement(am.bkj(1512990803), false, null, value);
            }
        }
		
        /// <summary>
        /// Gets or sets the /PieceInfo entry (optional; PDF 1.3).
        /// </summary>
        public DictElement<PagePieceDataElement> EntryPieceInfo
        {
            get
            {
                if (mEntryPieceInfo == null)
                {
                    // Uses GetDictElement rather than GetElement, so the cached value is a keyed
                    // collection that Validate enumerates as key-value pairs.
                    mEntryPieceInfo = GetDictElement<PagePieceDataElement>(am.bkj(1512991230), false, null);
                }
                return mEntryPieceInfo;
            }
            set
            {
                mEntryPieceInfo = SetDictElement(am.bkj(1512991230), false, null, value);
            }
        }
		
        /// <summary>
        /// Gets or sets the /StructParents entry (required if the page contains structural content items; PDF 1.3).
        /// </summary>
        public int? EntryStructParents { get { return GetNum(am.bkj(1513008032)); } set { SetNum(am.bkj(1513008032), value); } }
		
        /// <summary>
        /// Gets or sets the /ID entry (optional; PDF 1.3).
        /// </summary>
        public string EntryID { get { return GetString(am.bkj(1512997238)); } set { SetString(am.bkj(1512997238), value); } }
		
        /// <summary>
        /// Gets or sets the /PZ entry (optional; PDF 1.3).
        /// </summary>
        public double? EntryPZ { get { return GetReal(am.bkj(1513020332)); } set { SetReal(am.bkj(1513020332), value); } }
		
        /// <summary>
        /// Gets or sets the /SeparationInfo entry (optional; PDF 1.3).
        /// </summary>
        public SeparationElement EntrySeparationInfo
        {
            get
            {
                if (mEntrySeparationInfo == null)
                {
                    mEntrySeparationInfo = GetElement<SeparationElement>(am.bkj(1513020338), false, null);
                }
                return mEntrySeparationInfo;
            }
            set
            {
                mEntrySeparationInfo = SetElement(am.bkj(1513020338), false, null, value);
            }
        }
		
        /// <summary>
        /// Gets or sets the /Tabs entry (optional; PDF 1.5).
        /// </summary>
        public string EntryTabs { get { return GetName(am.bkj(1512988226)); } set { SetName(am.bkj(1512988226), value); } }
		
        /// <summary>
        /// Gets or sets the /TemplateInstantiated entry (optional; PDF 1.5).
        /// </summary>
        public string EntryTemplateInstantiated { get { return GetName(am.bkj(1513019923)); } set { SetName(am.bkj(1513019923), value); } }
		
        /// <summary>
        /// Gets or sets the /PresSteps entry (optional; PDF 1.5).
        /// </summary>
        public NavigationNodeElement EntryPresSteps
        {
            get
            {
                if (mEntryPresSteps == null)
                {
                    mEntryPresSteps = GetElement<NavigationNodeElement>(am.bkj(1513020365), false, null);
                }
                return mEntryPresSteps;
            }
            set
            {
                mEntryPresSteps = SetElement(am.bkj(1513020365), false, null, value);
            }
        }
		
        /// <summary>
        /// Gets or sets the /UserUnit entry (optional; PDF 1.6; must be positive).
        /// </summary>
        public double? EntryUserUnit { get { return GetReal(am.bkj(1513020381)); } set { SetReal(am.bkj(1513020381), value); } }
		
        /// <summary>
        /// Gets or sets the /VP entry (optional; PDF 1.6).
        /// </summary>
        public ArrayElement<ViewportElement> EntryVP
        {
            get
            {
                if (mEntryVP == null)
                {
                    // Unlike Contents, B and Annots, the second argument is false here, matching
                    // AF and OutputIntents.
                    mEntryVP = GetArrayElement<ViewportElement>(am.bkj(1513020325), false, false, false, null);
                }
                return mEntryVP;
            }
            set
            {
                mEntryVP = SetArrayElement(am.bkj(1513020325), false, false, false, null, value);
            }
        }
		
        /// <summary>
        /// Gets or sets the /AF entry (optional; PDF 2.0).
        /// </summary>
        public ArrayElement<FileSpecificationElement> EntryAF
        {
            get
            {
                if (mEntryAF == null)
                {
                    // The only array entry here that uses FileSpecificationFactory. The setter
                    // passes the same factory.
                    mEntryAF = GetArrayElement<FileSpecificationElement>(am.bkj(1512994759), false, false, false, ElementFactories.FileSpecificationFactory);
                }
                return mEntryAF;
            }
            set
            {
                mEntryAF = SetArrayElement(am.bkj(1512994759), false, false, false, ElementFactories.FileSpecificationFactory, value);
            }
        }
		
        /// <summary>
        /// Gets or sets the /OutputIntents entry (optional; PDF 2.0).
        /// </summary>
        public ArrayElement<OutputIntentElement> EntryOutputIntents
        {
            get
            {
                if (mEntryOutputIntents == null)
                {
                    mEntryOutputIntents = GetArrayElement<OutputIntentElement>(am.bkj(1512991210), false, false, false, null);
                }
                return mEntryOutputIntents;
            }
            set
            {
                mEntryOutputIntents = SetArrayElement(am.bkj(1512991210), false, false, false, null, value);
            }
        }
		
        /// <summary>
        /// Gets or sets the /DPart entry (optional; PDF 2.0; indirect).
        /// </summary>
        public DocumentPartElement EntryDPart
        {
            get
            {
                if (mEntryDPart == null)
                {
                    // Second argument true, as for EntryParent and EntryThumb, and Validate
                    // reports this entry when its Ref is null.
                    mEntryDPart = GetElement<DocumentPartElement>(am.bkj(1513012956), true, null);
                }
                return mEntryDPart;
            }
            set
            {
                mEntryDPart = SetElement(am.bkj(1513012956), true, null, value);
            }
        }
		#endregion
		#region Fields

        /// <summary>
        /// Backing caches for the lazy getters, protected so subclasses share them and hidden from
        /// debugger variable windows. Each one is filled by its property and reset by ClearCache.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected PageTreeNodeElement mEntryParent;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ResourceElement mEntryResources;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected RectangleElement mEntryMediaBox;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected RectangleElement mEntryCropBox;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected RectangleElement mEntryBleedBox;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected RectangleElement mEntryTrimBox;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected RectangleElement mEntryArtBox;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected BoxColorInformationElement mEntryBoxColorInfo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<StreamElement> mEntryContents;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected GroupAttributesElement mEntryGroup;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ImageXObjectElement mEntryThumb;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<BeadElement> mEntryB;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected TransitionElement mEntryTrans;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<AnnotationElement> mEntryAnnots;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected PageObjectAdditionalActionsElement mEntryAA;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected DictElement<PagePieceDataElement> mEntryPieceInfo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected SeparationElement mEntrySeparationInfo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected NavigationNodeElement mEntryPresSteps;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<ViewportElement> mEntryVP;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<FileSpecificationElement> mEntryAF;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<OutputIntentElement> mEntryOutputIntents;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected DocumentPartElement mEntryDPart;
        #endregion

        /// <summary>
        /// Clear cached values to force refetch from storage.
        /// </summary>
        public override void ClearCache()
        {
            // Base caches first, then every one of the 22 field caches here. A new cached field
            // needs a reset line here too, or its getter keeps returning the old element after a
            // refetch is requested.
            base.ClearCache();
            mEntryParent = null;
            mEntryResources = null;
            mEntryMediaBox = null;
            mEntryCropBox = null;
            mEntryBleedBox = null;
            mEntryTrimBox = null;
            mEntryArtBox = null;
            mEntryBoxColorInfo = null;
            mEntryContents = null;
            mEntryGroup = null;
            mEntryThumb = null;
            mEntryB = null;
            mEntryTrans = null;
            mEntryAnnots = null;
            mEntryAA = null;
            mEntryPieceInfo = null;
            mEntrySeparationInfo = null;
            mEntryPresSteps = null;
            mEntryVP = null;
            mEntryAF = null;
            mEntryOutputIntents = null;
            mEntryDPart = null;
        }

        #endregion
    }
    #endregion
}
