/*
 * Chooses which typed Element wrapper to build for a PDF object atom held by an indirect object
 * host. AutodetectFactory resolves the atom once and branches on its kind. For dictionaries it
 * then tests the keys Type, Subtype, S, FunctionType, PatternType, ShadingType, HalftoneType, O,
 * Version and Linearized in that order. If none of those match, it tries a stream wrapper, then a
 * guess by key set, and finally a plain Element. AutoguessFactory tries the classes in
 * Constants.sClassTypes and records the winning type for each key set in the static sTypeCache,
 * which every caller shares. The other factories share the (atom, host, reference) shape and each
 * serves one context, such as form fields, structure trees, colour spaces, file specifications or
 * destinations; several reuse AutodetectFactory and then filter or adjust its result.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;

#pragma warning disable 1591

namespace WebAlvetor.ABCpdf11.Elements
{

    /// <summary>
    /// Holds no instance state; the only state is sTypeCache, which lives for the whole process and
    /// is read and written by AutoguessFactory.
    /// </summary>
    public static class ElementFactories
    {
        /// <summary>
        /// Maps a comma-joined list of dictionary key names to the Element type AutoguessFactory
        /// settled on for that key set. It stores null when no type fitted, so a miss is remembered
        /// as well as a hit. The attribute hides the field from debugger variable views.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private static Cache<string, Type> sTypeCache = new Cache<string, Type>(1000);

        #region public interface

        /// <summary>
        /// Returns the most specific Element it can find for atom, checking from most to least
        /// specific: value kind, then named dictionary keys, then stream, then guessing by key set,
        /// then a generic Element. reference is only passed on to ColorSpaceFactory and
        /// AutoguessFactory. Within a dictionary the first key whose value hits a case wins, so
        /// /Type /Sound gives a SoundObjectStreamElement even when /Subtype is also Sound.
        /// </summary>
        public static Element AutodetectFactory(Atom atom, Objects.IndirectObject host, object reference)
        {
            Atom hatom;
            DictAtom d;

            // Resolves atom through host once and keeps the result in hatom for every later test.
            // Each new element is still built from the original atom and host, not from hatom. A
            // bare number gets a plain Element.
            if ((hatom = host.Resolve(atom)) is NumAtom) return new Element(atom, host);

            // A name counts as a colour space only if GetColorSpaceType recognises it; any other
            // name is wrapped as a plain Element.
            if (hatom is NameAtom)
            {
                NameAtom n = (NameAtom)hatom;
                if (ColorSpaceElement.GetColorSpaceType(host, n) != Objects.ColorSpaceType.None) return ColorSpaceFactory(atom, host, reference);
                return new Element(atom, host);
            }

            // The colour space test runs before the destination test, so an array that both would
            // accept is treated as a colour space. Arrays that match neither become a generic
            // ArrayElement<Element>.
            if (hatom is ArrayAtom)
            {
                ArrayAtom a = (ArrayAtom)hatom;
                if (ColorSpaceElement.GetColorSpaceType(host, a) != Objects.ColorSpaceType.None) return ColorSpaceFactory(atom, host, reference);
                if (DestinationElement.GetDestinationType(a, host) != DestinationType.None) return new DestinationElement(atom, host);
                return new ArrayElement<Element>(atom, host);
            }

            // A key that is absent, holds the wrong atom kind, or whose value has no case lets
            // control fall through to the next key. Only when every key misses does control leave
            // this block for the stream and guessing fallbacks.
            if (hatom is DictAtom)
            {

                d = (DictAtom)hatom;
                NameAtom typename;

                // Type is checked first. For example /Type /Annot /Subtype /3D has no Type case,
                // so it falls through and becomes a D3DAnnotationElement through Subtype, while
                // /Type /3D gives a D3DStreamElement whatever its Subtype.
                if ((typename = host.Resolve(d["Type"]) as NameAtom) != null)
                {

                    // Each case compares the exact name text with ordinal, case-sensitive string
                    // matching, so /Type /page matches nothing here.
                    switch (typename.Text)
                    {

                        case "CryptFilterDecodeParms":
                            return new CryptParametersElement(atom, host);
                        // Object streams and cross-reference streams are caught here by Type, so
                        // they never reach the generic StreamElement fallback near the end.
                        case "ObjStm":
                            return new ObjectStreamElement(atom, host);
                        case "XRef":
                            return new CrossReferenceStreamElement(atom, host);
                        case "CryptFilter":
                            return new PublicKeyCryptFilterElement(atom, host);
                        case "Catalog":
                            return new CatalogElement(atom, host);
                        case "Extensions":
                            return new ExtensionsElement(atom, host);
                        case "Pages":
                            return new PageTreeNodeElement(atom, host);
                        // Page and Pages are the only two results that PageOrPageNodeFactory keeps
                        // from this method.
                        case "Page":
                            return new PageObjectElement(atom, host);
                        case "Filespec":
                            return new FileSpecificationElement(atom, host);
                        case "EmbeddedFile":
                            return new EmbeddedFileStreamElement(atom, host);
                        case "CollectionItem":
                            return new CollectionItemElement(atom, host);
                        case "CollectionSubitem":
                            return new CollectionSubItemElement(atom, host);
                        case "DeveloperExtensions":
                            return new DeveloperExtensionsElement(atom, host);
                        case "ExtGState":
                            return new GraphicsStateParameterElement(atom, host);
                        case "OCG":
                            return new OptionalContentGroupElement(atom, host);
                        case "OCMD":
                            return new OptionalContentMembershipElement(atom, host);
                        case "Encoding":
                            return new EncodingElement(atom, host);
                        case "CMap":
                            return new CMapStreamElement(atom, host);
                        case "FontDescriptor":
                            return new FontDescriptorElement(atom, host);
                        case "Mask":
                            return new SoftMaskElement(atom, host);
                        // A dictionary whose Type is missing or unmatched but whose S is
                        // Transparency also becomes a GroupAttributesElement, through the S switch
                        // below.
                        case "Group":
                            return new GroupAttributesElement(atom, host);
                        case "Outlines":
                            return new OutlineElement(atom, host);
                        case "Collection":
                            return new CollectionElement(atom, host);
                        case "Folder":
                            return new FolderElement(atom, host);
                        case "CollectionSchema":
                            return new CollectionSchemaElement(atom, host);
                        case "CollectionField":
                            return new CollectionFieldElement(atom, host);
                        case "CollectionSort":
                            return new CollectionSortElement(atom, host);
                        case "PageLabel":
                            return new PageLabelElement(atom, host);
                        case "Thread":
                            return new ThreadElement(atom, host);
                        case "Bead":
                            return new BeadElement(atom, host);
                        case "Trans":
                            return new TransitionElement(atom, host);
                        case "NavNode":
                            return new NavigationNodeElement(atom, host);
                        case "Border":
                            return new BorderStyleElement(atom, host);
                        case "RichMediaSettings":
                            return new RichMediaSettingsElement(atom, host);
                        case "RichMediaActivation":
                            return new RichMediaActivationElement(atom, host);
                        case "RichMediaDeactivation":
                            return new RichMediaDeactivationElement(atom, host);
                        case "RichMediaAnimation":
                            return new RichMediaAnimationElement(atom, host);
                        case "RichMediaPresentation":
                            return new RichMediaPresentationElement(atom, host);
                        case "RichMediaWindow":
                            return new RichMediaWindowElement(atom, host);
                        case "RichMediaPosition":
                            return new RichMediaPositionElement(atom, host);
                        case "RichMediaContent":
                            return new RichMediaContentElement(atom, host);
                        case "RichMediaConfiguration":
                            return new RichMediaConfigElement(atom, host);
                        case "RichMediaInstance":
                            return new RichMediaInstanceElement(atom, host);
                        case "RichMediaParams":
                            return new RichMediaParamsElement(atom, host);
                        case "Cuepoint":
                            return new CuePointElement(atom, host);
                        case "PaperMetaData":
                            return new PaperMetaDataGenerationParametersElement(atom, host);
                        case "FixedPrint":
                            return new FixedPrintElement(atom, host);
                        case "RichMediaCommand":
                            return new RichMediaCommandElement(atom, host);
                        case "SigFieldLock":
                            return new SignatureFieldLockElement(atom, host);
                        case "SV":
                            return new SignatureFieldSeedValueElement(atom, host);
                        case "SVCert":
                            return new CertificateSeedValueElement(atom, host);
                        case "Sig":
                            return new SignatureElement(atom, host);
                        case "SigRef":
                            return new SignatureReferenceElement(atom, host);
                        case "Viewport":
                            return new ViewportElement(atom, host);
                        case "PROJCS":
                            return new ProjectedCoordinateSystemElement(atom, host);
                        case "GEOGCS":
                            return new GeographicCoordinateSystemElement(atom, host);
                        case "PtData":
                            return new PointDataElement(atom, host);
                        case "NumberFormat":
                            return new NumberFormatElement(atom, host);
                        case "Requirement":
                            return new RequirementElement(atom, host);
                        case "ReqHandler":
                            return new RequirementHandlerElement(atom, host);
                        case "MediaCriteria":
                            return new MediaCriteriaElement(atom, host);
                        case "MinBitDepth":
                            return new MinimumBitDepthElement(atom, host);
                        case "MinScreenSize":
                            return new MinimumScreenSizeElement(atom, host);
                        case "MediaPermissions":
                            return new MediaPermissionsElement(atom, host);
                        case "MediaPlayParams":
                            return new MediaPlayParametersElement(atom, host);
                        case "MediaDuration":
                            return new MediaDurationElement(atom, host);
                        case "MediaScreenParams":
                            return new MediaScreenParametersElement(atom, host);
                        case "FWParams":
                            return new FloatingWindowParametersElement(atom, host);
                        case "Timespan":
                            return new TimespanElement(atom, host);
                        case "MediaPlayers":
                            return new MediaPlayersElement(atom, host);
                        case "MediaPlayerInfo":
                            return new MediaPlayerInfoElement(atom, host);
                        case "SoftwareIdentifier":
                            return new SoftwareIdentifierElement(atom, host);
                        // Type Sound gives the stream class. The annotation class comes from
                        // Subtype Sound below, which is reached only when Type is absent or has no
                        // case here.
                        case "Sound":
                            return new SoundObjectStreamElement(atom, host);
                        case "SlideShow":
                            return new SlideshowElement(atom, host);
                        case "3D":
                            return new D3DStreamElement(atom, host);
                        case "3DAnimationStyle":
                            return new D3DAnimationStyleElement(atom, host);
                        case "3DRef":
                            return new D3DReferenceElement(atom, host);
                        case "3DView":
                            return new D3DViewElement(atom, host);
                        case "3DBG":
                            return new D3DBackgroundElement(atom, host);
                        case "3DRenderMode":
                            return new RenderModeElement(atom, host);
                        case "3DLightingScheme":
                            return new D3DLightingSchemeElement(atom, host);
                        case "3DCrossSection":
                            return new D3DCrossSectionElement(atom, host);
                        case "3DNode":
                            return new D3DNodeElement(atom, host);
                        case "Metadata":
                            return new MetadataStreamElement(atom, host);
                        case "StructTreeRoot":
                            return new StructureTreeRootElement(atom, host);
                        case "StructElem":
                            return new StructureElementElement(atom, host);
                        case "MCR":
                            return new MarkedContentReferenceElement(atom, host);
                        case "OBJR":
                            return new ObjectReferenceElement(atom, host);
                        // Output intents are also recognised by their S value further down when
                        // Type does not match.
                        case "OutputIntent":
                            return new OutputIntentElement(atom, host);
                    }
                }

                NameAtom subtypename;

                // Subtype is checked second; XObjects, fonts, annotations, measures, 3D items and
                // metadata streams are told apart here. Several Subtype values reuse classes that
                // Type values also give: Cloud gives PointDataElement, Embedded gives
                // SlideshowElement, SC gives D3DBackgroundElement and XML gives
                // MetadataStreamElement.
                if ((subtypename = host.Resolve(d["Subtype"]) as NameAtom) != null)
                {

                    switch (subtypename.Text)
                    {

                        case "PS":
                            return new PostScriptXObjectElement(atom, host);
                        case "Image":
                            return new ImageXObjectElement(atom, host);
                        case "Form":
                            return new FormXObjectElement(atom, host);
                        case "Type1":
                            return new Type1FontElement(atom, host);
                        case "TrueType":
                            return new TrueTypeFontElement(atom, host);
                        case "Type3":
                            return new Type3FontElement(atom, host);
                        // Both CID font subtypes share one class.
                        case "CIDFontType0":
                        case "CIDFontType2":
                            return new CIDFontElement(atom, host);
                        case "Type0":
                            return new Type0FontElement(atom, host);
                        case "Projection":
                            return new ProjectionAnnotationElement(atom, host);
                        case "RichMedia":
                            return new RichMediaAnnotationElement(atom, host);
                        case "Text":
                            return new TextAnnotationElement(atom, host);
                        case "Link":
                            return new LinkAnnotationElement(atom, host);
                        case "FreeText":
                            return new FreeTextAnnotationElement(atom, host);
                        case "Line":
                            return new LineAnnotationElement(atom, host);
                        case "Square":
                            return new SquareAnnotationElement(atom, host);
                        case "Circle":
                            return new CircleAnnotationElement(atom, host);
                        case "Polygon":
                            return new PolygonAnnotationElement(atom, host);
                        case "PolyLine":
                            return new PolylineAnnotationElement(atom, host);
                        // The four text markup subtypes share TextMarkupAnnotationElement.
                        case "Highlight":
                        case "Underline":
                        case "Squiggly":
                        case "StrikeOut":
                            return new TextMarkupAnnotationElement(atom, host);
                        case "Stamp":
                            return new RubberStampAnnotationElement(atom, host);
                        case "Caret":
                            return new CaretAnnotationElement(atom, host);
                        case "Ink":
                            return new InkAnnotationElement(atom, host);
                        case "Popup":
                            return new PopUpAnnotationElement(atom, host);
                        case "FileAttachment":
                            return new FileAttachmentAnnotationElement(atom, host);
                        case "Sound":
                            return new SoundAnnotationElement(atom, host);
                        case "Movie":
                            return new MovieAnnotationElement(atom, host);
                        case "Screen":
                            return new ScreenAnnotationElement(atom, host);
                        case "Widget":
                            return new WidgetAnnotationElement(atom, host);
                        case "Watermark":
                            return new WatermarkAnnotationElement(atom, host);
                        case "Redact":
                            return new RedactionAnnotationElement(atom, host);
                        case "RL":
                            return new RectilinearMeasureElement(atom, host);
                        case "GEO":
                            return new GeospatialMeasureElement(atom, host);
                        case "Cloud":
                            return new PointDataElement(atom, host);
                        case "Embedded":
                            return new SlideshowElement(atom, host);
                        case "3D":
                            return new D3DAnnotationElement(atom, host);
                        case "SC":
                            return new D3DBackgroundElement(atom, host);
                        case "LD3":
                            return new D3DLinearMeasurementElement(atom, host);
                        case "PD3":
                            return new D3DPerpendicularMeasurementElement(atom, host);
                        case "AD3":
                            return new D3DAngularMeasurementElement(atom, host);
                        case "RD3":
                            return new D3DRadialMeasurementElement(atom, host);
                        case "3DC":
                            return new D3DCommentNoteElement(atom, host);
                        case "Markup3D":
                            return new D3DAnnotationExternalDataElement(atom, host);
                        case "XML":
                            return new MetadataStreamElement(atom, host);
                        case "PrinterMark":
                            return new PrintersMarkAnnotationElement(atom, host);
                        case "TrapNet":
                            return new TrapNetworkAnnotationElement(atom, host);
                    }
                }

                NameAtom stype;

                // S is checked third. It separates actions, renditions, media clips, timespans,
                // web capture sets and output intents, and also catches transparency groups.
                if ((stype = host.Resolve(d["S"]) as NameAtom) != null)
                {

                    switch (stype.Text)
                    {

                        case "Transparency":
                            return new GroupAttributesElement(atom, host);
                        case "GoTo":
                            return new GoToActionElement(atom, host);
                        case "GoToR":
                            return new RemoteGoToActionElement(atom, host);
                        case "GoToE":
                            return new EmbeddedGoToActionElement(atom, host);
                        case "Launch":
                            return new LaunchActionElement(atom, host);
                        case "Thread":
                            return new ThreadActionElement(atom, host);
                        case "URI":
                            return new UriActionElement(atom, host);
                        case "Sound":
                            return new SoundActionElement(atom, host);
                        case "Movie":
                            return new MovieActionElement(atom, host);
                        case "Hide":
                            return new HideActionElement(atom, host);
                        case "Named":
                            return new NamedActionElement(atom, host);
                        case "SubmitForm":
                            return new SubmitFormActionElement(atom, host);
                        case "ResetForm":
                            return new ResetFormActionElement(atom, host);
                        case "ImportData":
                            return new ImportDataActionElement(atom, host);
                        case "JavaScript":
                            return new JavaScriptActionElement(atom, host);
                        case "SetOCGState":
                            return new SetOcgStateActionElement(atom, host);
                        case "Rendition":
                            return new RenditionActionElement(atom, host);
                        case "Trans":
                            return new TransitionActionElement(atom, host);
                        case "GoTo3DView":
                            return new GoTo3DViewActionElement(atom, host);
                        case "RichMediaExecute":
                            return new RichMediaExecuteActionElement(atom, host);
                        // A dictionary whose S is EnableJavaScripts becomes a RequirementElement
                        // here, even when its Type did not match Requirement above.
                        case "EnableJavaScripts":
                            return new RequirementElement(atom, host);
                        case "MR":
                            return new MediaRenditionElement(atom, host);
                        case "SR":
                            return new SelectorRenditionElement(atom, host);
                        case "MCD":
                            return new MediaClipDataElement(atom, host);
                        case "MCS":
                            return new MediaClipSectionElement(atom, host);
                        // The one-letter S value S gives TimespanElement, the same class that Type
                        // Timespan gives above.
                        case "S":
                            return new TimespanElement(atom, host);
                        case "SPS":
                            return new WebCapturePageSetElement(atom, host);
                        case "SIS":
                            return new WebCaptureImageSetElement(atom, host);
                        // Three output intent subtypes share OutputIntentElement, the class that
                        // Type OutputIntent also gives.
                        case "GTS_PDFX":
                        case "GTS_PDFA1":
                        case "ISO_PDFE1":
                            return new OutputIntentElement(atom, host);

                    }
                }

                NumAtom ftype;

                // The numeric type keys compare NumAtom.Num against integer cases. A number with
                // no case, or a value that is not a NumAtom, moves on to the next key.
                if ((ftype = host.Resolve(d["FunctionType"]) as NumAtom) != null)
                {
                    switch (ftype.Num)
                    {
                        case 0:
                            return new Type0FunctionElement(atom, host);
                        case 2:
                            return new Type2FunctionElement(atom, host);
                        case 3:
                            return new Type3FunctionElement(atom, host);
                        case 4:
                            return new Type4FunctionElement(atom, host);
                    }
                }

                NumAtom ptype;

                // Pattern, shading and halftone dictionaries are told apart by their own numeric
                // type entries in that order. A dictionary carrying more than one of these keys
                // takes the class from the first key that hits a case.
                if ((ptype = host.Resolve(d["PatternType"]) as NumAtom) != null)
                {
                    switch (ptype.Num)
                    {
                        case 1:
                            return new Type1PatternElement(atom, host);
                        case 2:
                            return new Type2PatternElement(atom, host);
                    }
                }

                NumAtom stype2;

                if ((stype2 = host.Resolve(d["ShadingType"]) as NumAtom) != null)
                {
                    switch (stype2.Num)
                    {
                        case 1:
                            return new Type1ShadingElement(atom, host);
                        case 2:
                            return new Type2ShadingElement(atom, host);
                        case 3:
                            return new Type3ShadingElement(atom, host);
                        case 4:
                            return new Type4ShadingElement(atom, host);
                        case 5:
                            return new Type5ShadingElement(atom, host);
                        case 6:
                            return new Type6ShadingElement(atom, host);
                        case 7:
                            return new Type7ShadingElement(atom, host);
                    }
                }

                NumAtom htype;

                if ((htype = host.Resolve(d["HalftoneType"]) as NumAtom) != null)
                {
                    switch (htype.Num)
                    {
                        case 1:
                            return new Type1HalftoneElement(atom, host);
                        case 5:
                            return new Type5HalftoneElement(atom, host);
                        case 6:
                            return new Type6HalftoneElement(atom, host);
                        case 10:
                            return new Type10HalftoneElement(atom, host);
                        case 16:
                            return new Type16HalftoneElement(atom, host);
                    }
                }

                NameAtom owner;

                // Attribute owners: UserProperties has its own class, and the layout, list, print
                // field, table and export-format owners share StandardLayoutAttributesElement.
                // AttributesElementFactory repeats this list and adds Link.
                if ((owner = host.Resolve(d["O"]) as NameAtom) != null)
                {
                    switch (owner.Text)
                    {
                        case "UserProperties":
                            return new UserPropertiesAttributesElement(atom, host);
                        case "Layout":
                        case "List":
                        case "PrintField":
                        case "Table":
                        case "XML-1.00":
                        case "HTML-3.20":
                        case "HTML-4.01":
                        case "OEB-1.00":
                        case "RTF-1.05":
                        case "CSS-1.00":
                        case "CSS-2.00":
                            return new StandardLayoutAttributesElement(atom, host);
                    }
                }

                NumAtom opiver;

                // The version is matched on the number's string form, so only values that
                // NumAtom.ToString renders exactly as 1.3 or 2.0 select an OPI class.
                if ((opiver = host.Resolve(d["Version"]) as NumAtom) != null)
                {
                    switch (opiver.ToString())
                    {
                        case "1.3":
                            return new Version13OpiElement(atom, host);
                        case "2.0":
                            return new Version20OpiElement(atom, host);
                    }
                }

                // Linearized is the last key tested, and only for being a number; its value is not
                // looked at.
                if (host.Resolve(d["Linearized"]) is NumAtom) return new LinearizationParameterElement(atom, host);

            }

            // Reached by dictionaries that no key matched and by every other atom kind, such as
            // strings or booleans. ResolveObj looks at the object behind atom rather than its
            // value, so a stream whose dictionary matched nothing above still gets a StreamElement
            // before any guessing.
            if (host.ResolveObj(atom) is Objects.StreamObject) return new StreamElement(atom, host);

            // Guessing succeeds only for dictionaries with at least three entries; in every other
            // case it returns null and the generic Element below is used.
            Element testFactory = AutoguessFactory(atom, host, reference);

            if (testFactory != null) return testFactory;
            return new Element(atom, host);
        }
        #endregion

        /// <summary>
        /// Picks a type by trial. Each candidate class is instantiated and must accept the atom
        /// through Assign, report a nonzero version for every entry present, and find all its
        /// required entries in the dictionary. The first candidate in Constants.sClassTypes order
        /// that passes is returned; later passes are collected in poss but not used. Results,
        /// misses included, are cached by key set, so a repeated shape costs one Assign or nothing.
        /// </summary>
        internal static Element AutoguessFactory(Atom atom, Objects.IndirectObject host, object reference)
        {
            Element element;
            DictAtom d;

            // Non-dictionaries and dictionaries with fewer than three entries return null without
            // reading or writing the cache. For example, a dictionary with only /Type and /Count
            // has two keys and is never guessed.
            if (!((d = (host.Resolve(atom) as DictAtom)) is null) && d.Count >= 3)
            {
                // The cache key lists the key names in the dictionary's own enumeration order,
                // joined by commas. A,B,C and B,A,C are therefore separate cache entries.
                string keys = string.Join(",", d.Keys);
                Type cachedType = null;

                if (sTypeCache.TryGetValue(keys, out cachedType))
                {
                    // A cached null means this key set found no fitting type before, so the whole
                    // scan is skipped and null is returned at once.
                    if (cachedType == null) return null;

                    // The cached type is rechecked only with Assign, not with the entry-version
                    // and required-entry tests below. If Assign fails, control falls through to a
                    // full scan as if nothing were cached.
                    Element candidate = Activator.CreateInstance(cachedType) as Element;
                    if (candidate != null && candidate.Assign(atom, host)) return candidate;
                }

                List<Element> poss = new List<Element>();
                for (int i = 0; i < Constants.sClassTypes.Length; i++)
                {
                    // Activator.CreateInstance needs a public parameterless constructor and throws
                    // without one. A created object that is not an Element becomes null through
                    // the as cast and is skipped.
                    element = Activator.CreateInstance(Constants.sClassTypes[i]) as Element;

                    if ((element != null) && element.Assign(atom, host))
                    {
                        // AnyEntryOK is switched off while the entries are checked. It is restored
                        // only on candidates that pass; rejected candidates keep it off but are
                        // discarded.
                        bool isAnyEntryOK = element.AnyEntryOK;
                        element.AnyEntryOK = false;
                        bool isOk = true;
                        // Iterates element.DictAtom, the dictionary as the element holds it after
                        // Assign, and rejects the candidate at the first key for which
                        // GetEntryVersion returns 0.
                        foreach (KeyValuePair<string, Atom> val in element.DictAtom)
                        {
                            isOk = element.GetEntryVersion(val.Key) != 0;
                            if (!isOk) break;
                        }
                        if (isOk)
                        {
                            // Check that the required entries are present
                            List<string> entries = new List<string>();
                            // GetRequiredEntries fills the list, and each name is looked up in d,
                            // the dictionary resolved at the top. An empty list passes.
                            element.GetRequiredEntries(entries);
                            foreach (string s in entries)
                            {
                                isOk = d.Contains(s);
                                if (!isOk) break;
                            }
                            if (isOk)
                            {
                                element.AnyEntryOK = isAnyEntryOK;
                                poss.Add(element);
                            }
                        }
                    }
                }

                // Only the first accepted candidate is kept. The cache records its runtime type
                // for this key set, or null when nothing passed.
                Element retElement = poss.Count > 0 ? poss[0] : null;
                sTypeCache.Add(keys, retElement != null ? retElement.GetType() : null);
                return retElement;
            }
            return null;
        }
        /// <summary>
        /// Picks the encryption class from the Filter name: exactly Standard gives
        /// StandardEncryptionElement and any other name gives PublicKeyEncryptionElement. A value
        /// that is not a dictionary, or a Filter that is missing or not a name, gives null.
        /// </summary>
        internal static EncryptionElement EncryptionElementFromAtom(Atom atom, Objects.IndirectObject host, object reference)
        {
            Atom hatom;
            if ((hatom = host.Resolve(atom)) is DictAtom)
            {
                NameAtom name;
                DictAtom encryptionDict = (DictAtom)hatom;

                if ((name = (host.Resolve(encryptionDict["Filter"]) as NameAtom)) != null)
                {
                    if (name.Text == "Standard") return new StandardEncryptionElement(atom, host);
                    return new PublicKeyEncryptionElement(atom, host);
                }
            }
            return null;
        }
        /// <summary>
        /// Never returns null. When LeafFieldFromAtom cannot name a concrete class, because the
        /// field is not a leaf or its FT is missing or unknown, the generic FieldElement is used.
        /// </summary>
        internal static FieldElement FieldElementFromAtom(Atom atom, Objects.IndirectObject host, object reference)
        {
            FieldElement leaf = LeafFieldFromAtom(atom, host, reference);
            if (leaf == null) return new FieldElement(atom, host);
            return leaf;
        }

        /// <summary>
        /// Returns a concrete field class for terminal fields only, and null otherwise. FT and Ff
        /// are inherited: the walk starts at the field dictionary and follows Parent links, keeping
        /// the nearest FT and the nearest Ff it finds.
        /// </summary>
        internal static FieldElement LeafFieldFromAtom(Atom atom, Objects.IndirectObject host, object reference)
        {
            Atom hatom;
            if ((hatom = host.Resolve(atom)) is DictAtom)
            {
                NameAtom type = null;
                NumAtom flags = null;
                DictAtom pdict = (DictAtom)hatom;
                Atom kidsVal = host.Resolve(pdict["Kids"]);

                // A field is a leaf when it has no Kids, or when every kid is a Widget with no
                // T entry. A Kids value that is neither null nor an array is treated as not a
                // leaf.
                bool isLeaf = kidsVal == null || kidsVal is ArrayAtom;
                if (kidsVal is ArrayAtom)
                {
                    foreach (Atom val in (ArrayAtom)kidsVal)
                    {
                        DictAtom kval = host.Resolve(val) as DictAtom;
                        // A kid that does not resolve to a dictionary throws ArgumentException
                        // instead of being skipped.
                        if (kval == null) throw new ArgumentException();

                        NameAtom kvalType = host.Resolve(kval["Subtype"]) as NameAtom;

                        if (!(kvalType != null && kvalType.Text == "Widget") ||
                            kval["T"] != null) { isLeaf = false; break; }
                    }
                }

                if (!isLeaf) return null;

                // Holds the object IDs of parents already visited. Meeting one again ends the
                // walk, so a cyclic Parent chain cannot loop forever.
                HashSet<int> parents = new HashSet<int>();
                for (DictAtom cdict = pdict; cdict != null; )
                {
                    // Each value is read only while still unknown, so a field's own FT or Ff
                    // overrides one inherited from a parent.
                    if (type == null)
                        type = host.Resolve(cdict["FT"]) as NameAtom;
                    // Tx and Sig need no flags, so the walk stops as soon as either type is known
                    // even if Ff has not been found yet.
                    if (type != null && (type.Text == "Tx" || type.Text == "Sig")) break;
                    if (flags == null)
                        flags = host.Resolve(cdict["Ff"]) as NumAtom;
                    // The walk stops once both values are known; otherwise it climbs to the
                    // parent, and it also ends when there is no Parent object.
                    if (type != null && flags != null) break;
                    Objects.IndirectObject obj = host.ResolveObj(cdict["Parent"]);
                    if (obj == null || parents.Contains(obj.ID)) break;
                    parents.Add(obj.ID);

                    // The parent's atom is cast directly to DictAtom, so a Parent object whose
                    // atom is not a dictionary makes this cast throw.
                    cdict = (DictAtom)obj.Atom;
                }
                // An FT other than Tx, Btn, Ch or Sig, or no FT anywhere up the chain, leads to
                // null.
                if (type != null)
                {
                    // A missing Ff counts as 0, which makes a Btn a checkbox and a Ch a list box.
                    int flg = flags == null ? 0 : flags.Num;
                    switch (type.Text)
                    {
                        case ("Tx"):
                            return new TextFieldElement(atom, host);
                        // Worked values: Ff 65536 (1<<16) gives a push button, Ff 32768 (1<<15)
                        // gives a radio button, Ff 98304 with both bits set still gives a push
                        // button, and Ff 0 gives a checkbox.
                        case ("Btn"):
                            /*
                             * NB. PUSH BUTTON, RADIO, CHECK BOX
                             * The Pushbutton flag being set takes precedence over the Radio field.
                             */
                            if ((flg & (1 << 16)) != 0) return new PushbuttonFieldElement(atom, host);
                            else if ((flg & (1 << 15)) != 0) return new RadioFieldElement(atom, host);
                            else return new CheckboxFieldElement(atom, host);
                        // Ff 131072 (1<<17), or any value with that bit set, gives a combo box. Ff
                        // 0, or any value without that bit, falls through to a list box.
                        case ("Ch"):
                            /*
                             * NB. COMBO BOX, LIST BOX
                             * Test combo bit first, if absent must be a list.
                             */
                            if ((flg & (1 << 17)) != 0) return new ComboFieldElement(atom, host);
                            return new ListFieldElement(atom, host);
                        case ("Sig"):
                            return new SignatureFieldElement(atom, host);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Wraps the atom only when it resolves to a dictionary whose Subtype is the name Widget.
        /// Anything else, including a missing Subtype, gives null.
        /// </summary>
        internal static WidgetAnnotationElement WidgetFromAtom(Atom atom, Objects.IndirectObject host, object reference)
        {
            Atom hatom;
            if ((hatom = host.Resolve(atom)) is DictAtom)
            {
                NameAtom subtype;
                DictAtom pdict = (DictAtom)hatom;
                if ((subtype = (host.Resolve(pdict["Subtype"]) as NameAtom)) != null &&
                    subtype.Text == "Widget")
                    return new WidgetAnnotationElement(atom, host);
            }
            return null;

        }

        /// <summary>
        /// Runs full autodetection and keeps the result only if it is a page or a page tree node.
        /// Any other element is discarded, so a dictionary with /Type /Catalog yields null.
        /// </summary>
        internal static Element PageOrPageNodeFactory(Atom atom, Objects.IndirectObject host, object reference)
        {
            Element retElement = AutodetectFactory(atom, host, reference);
            if (retElement == null || retElement is PageObjectElement || retElement is PageTreeNodeElement) return retElement;
            return null;
        }
        /// <summary>
        /// Kids of a structure element: a number becomes a plain Element and a dictionary is split
        /// by Type. A dictionary with no Type name counts as a structure element. Other Type names
        /// and every other atom kind give null.
        /// </summary>
        internal static Element StructureElementKidFactory(Atom atom, Objects.IndirectObject host, object reference)
        {
            Atom hatom;

            if ((hatom = host.Resolve(atom)) is NumAtom) return new Element(atom, host);

            if (hatom is DictAtom)
            {
                DictAtom d = (DictAtom)hatom;
                NameAtom typename = (host.Resolve(d["Type"]) as NameAtom);
                // Turning a missing or non-name Type into null lets that case share the StructElem
                // branch.
                switch (typename == null ? null : typename.Text)
                {
                    case "MCR":
                        return new MarkedContentReferenceElement(atom, host);
                    case "OBJR":
                        return new ObjectReferenceElement(atom, host);
                    case "StructElem":
                    case null:
                        return new StructureElementElement(atom, host);
                }
            }
            return null;
        }

        /// <summary>
        /// A parent tree value may be a single dictionary or an array, and each kind gets its own
        /// wrapper; anything else gives null.
        /// </summary>
        internal static Element StructureElementParentTreeFactory(Atom atom, Objects.IndirectObject host, object reference)
        {
            Atom hatom = host.Resolve(atom);

            if (hatom is DictAtom) return new StructureElementElement(atom, host);
            if (hatom is ArrayAtom) return new ArrayElement<StructureElementElement>(atom, host);

            return null;
        }
        /// <summary>
        /// Never returns null. Numbers, non-dictionaries, and dictionaries whose O is missing or
        /// unmatched all fall back to a plain Element.
        /// </summary>
        internal static Element AttributesElementFactory(Atom atom, Objects.IndirectObject host, object reference)
        {
            Atom hatom;
            if ((hatom = host.Resolve(atom)) is NumAtom) return new Element(atom, host);

            if (hatom is DictAtom)
            {
                NameAtom owner;
                DictAtom d = (DictAtom)hatom;
                if ((owner = host.Resolve(d["O"]) as NameAtom) != null)
                {
                    switch (owner.Text)
                    {
                        case "UserProperties":
                            return new UserPropertiesAttributesElement(atom, host);
                        case "Layout":
                        case "List":
                        case "PrintField":
                        case "Table":
                        case "XML-1.00":
                        case "HTML-3.20":
                        case "HTML-4.01":
                        case "OEB-1.00":
                        case "RTF-1.05":
                        case "CSS-1.00":
                        case "CSS-2.00":
                            return new StandardLayoutAttributesElement(atom, host);
                        case "Link":
                            return new LinkAttributesElement(atom, host);
                    }
                }
            }
            return new Element(atom, host);
        }
        /// <summary>
        /// Maps the colour space family to its class, with the three device families sharing
        /// DeviceColorSpaceElement. A family not listed here, None included, yields null.
        /// AutodetectFactory calls it only after GetColorSpaceType reported something other than
        /// None, and it is the only way AutodetectFactory can return null.
        /// </summary>
        internal static ColorSpaceElement ColorSpaceFactory(Atom atom, Objects.IndirectObject host, object reference)
        {
            host.Resolve(atom);

            switch (ColorSpaceElement.GetColorSpaceType(host, atom))
            {
                case Objects.ColorSpaceType.DeviceGray:
                case Objects.ColorSpaceType.DeviceRGB:
                case Objects.ColorSpaceType.DeviceCMYK:
                    return new DeviceColorSpaceElement(atom, host);
                case Objects.ColorSpaceType.CalGray:
                    return new CalGrayColorSpaceElement(atom, host);
                case Objects.ColorSpaceType.CalRGB:
                    return new CalRGBColorSpaceElement(atom, host);
                case Objects.ColorSpaceType.ICCBased:
                    return new ICCBasedColorSpaceElement(atom, host);
                case Objects.ColorSpaceType.Lab:
                    return new LabColorSpaceElement(atom, host);
                case Objects.ColorSpaceType.Indexed:
                    return new IndexedColorSpaceElement(atom, host);
                case Objects.ColorSpaceType.Pattern:
                    return new PatternColorSpaceElement(atom, host);
                case Objects.ColorSpaceType.Separation:
                    return new SeparationColorSpaceElement(atom, host);
                case Objects.ColorSpaceType.DeviceN:
                    return new DeviceNColorSpaceElement(atom, host);
            }
            return null;
        }
        /// <summary>
        /// Lookup data for an indexed colour space. A string is wrapped directly. Otherwise the
        /// object behind atom must be a stream, which is wrapped from the stream object itself
        /// rather than from atom and host. Anything else gives null.
        /// </summary>
        internal static Element IndexedColorSpaceLookupFactory(Atom atom, Objects.IndirectObject host, object reference)
        {
            Atom hatom;

            if ((hatom = host.Resolve(atom)) is StringAtom) return new Element(atom, host);

            Objects.StreamObject streamObj = host.ResolveObj(atom) as Objects.StreamObject;
            if (streamObj != null) return new StreamElement(streamObj);

            return null;
        }
        /// <summary>
        /// A string becomes the simple file specification and a dictionary the full one; any other
        /// kind gives null.
        /// </summary>
        internal static FileSpecificationElement FileSpecificationFactory(Atom atom, Objects.IndirectObject host, object reference)
        {
            Atom hatom;
            if ((hatom = host.Resolve(atom)) is StringAtom) return new StringFileSpecificationElement(atom, host);
            if (hatom is DictAtom) return new FullFileSpecificationElement(atom, host);
            return null;
        }

        /// <summary>
        /// reference must be a boxed int: null makes the unboxing cast throw NullReferenceException
        /// and any other boxed type throws InvalidCastException. Even values expect a string and
        /// give null otherwise; odd values give an EmbeddedFileStreamElement without looking at the
        /// atom. For example, 4 with a string gives a plain Element and 5 gives a stream. Because
        /// -3 % 2 is -1, negative odd values also take the stream branch.
        /// </summary>
        internal static Element RelatedFileSetFactory(Atom atom, Objects.IndirectObject host, object reference)
        {
            if ((int)reference % 2 == 0)
            {
                Atom hatom = host.Resolve(atom);
                if (hatom == null || !(hatom is StringAtom)) return null;

                return new Element(atom, host);
            }
            else
            {
                return new EmbeddedFileStreamElement(atom, host);
            }
        }
        internal static Element NamedDestinationFactory(Atom atom, Objects.IndirectObject host, object reference)
        {
            Atom hatom;

            // A dictionary qualifies only if it has a D entry, and the entry is tested without
            // being resolved.
            if ((hatom = host.Resolve(atom)) is DictAtom &&
                ((DictAtom)hatom)["D"] != null)
            {
                // Autodetection runs first, so a dictionary whose S names a known action keeps
                // that specific class if it is an ActionElement. Otherwise the autodetected result
                // is dropped and DestinationActionElement is used.
                Element element = AutodetectFactory(atom, host, reference) as ActionElement;
                if (element != null) return element;
                return new DestinationActionElement(atom, host);
            }
            else if (hatom is ArrayAtom)
                return new DestinationElement(atom, host);

            // Anything that is neither a dictionary with D nor an array gives null.
            return null;
        }
        /// <summary>
        /// Makes the same choice as AutodetectFactory, then sets AnyEntryOK on the result. The null
        /// check covers the one null path, a colour space that ColorSpaceFactory does not map.
        /// </summary>
        internal static Element PrivateObjectFactory(Atom atom, Objects.IndirectObject host, object reference)
        {
            Element retElement = AutodetectFactory(atom, host, reference);
            if (retElement != null) retElement.AnyEntryOK = true;
            return retElement;
        }
        /// <summary>
        /// Subtype GEO gives the geospatial class. Any other dictionary, with or without a Subtype,
        /// is treated as rectilinear. Non-dictionaries give null.
        /// </summary>
        internal static MeasureElement MeasureElementFactory(Atom atom, Objects.IndirectObject host, object reference)
        {
            Atom hatom;

            if ((hatom = host.Resolve(atom)) is DictAtom)
            {
                NameAtom subtype;
                DictAtom d = (DictAtom)hatom;
                if ((subtype = host.Resolve(d["Subtype"]) as NameAtom) != null &&
                    subtype.Text == "GEO")
                    return new GeospatialMeasureElement(atom, host);
                else
                    return new RectilinearMeasureElement(atom, host);
            }

            return null;
        }
        /// <summary>
        /// A dictionary with /Type /Page becomes a page. Every other dictionary, typed or not, is
        /// taken as a structure element. A number gets a plain Element and any other kind gives
        /// null.
        /// </summary>
        internal static Element DestinationTargetFactory(Atom atom, Objects.IndirectObject host, object reference)
        {
            Atom hatom;

            if ((hatom = host.Resolve(atom)) is DictAtom)
            {
                NameAtom type;
                DictAtom d = (DictAtom)hatom;
                if ((type = host.Resolve(d["Type"]) as NameAtom) != null &&
                    type.Text == "Page")
                    return new PageObjectElement(atom, host);
                else
                    return new StructureElementElement(atom, host);
            }
            else if (hatom is NumAtom) return new Element(atom, host);

            return null;
        }
    }
}
