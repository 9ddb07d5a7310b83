/*
 * Turns parsed PDF atoms into typed Element wrappers. AutodetectFactory is the general entry
 * point. It resolves the atom, branches on whether it is a number, name, array, dictionary or
 * stream, and for dictionaries tests a fixed sequence of name and number entries, returning the
 * first match. When nothing matches it falls back to AutoguessFactory, which tries the classes in
 * Constants.sClassTypes and records the outcome per key list in one static cache shared by all
 * calls. The other factories serve narrower contexts such as fields, widgets, colour spaces,
 * structure kids, file specifications, destinations and measures, and several of them reuse
 * AutodetectFactory and then filter or adjust its result.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// Factory methods that produce the object models for the typed dictionary
    /// entries found in a PDF document.
    /// </summary>
    public static class ElementFactories
    {
        /// <summary>
        /// Static cache shared by every AutoguessFactory call, keyed by a dictionary's joined key
        /// names. It holds the Type of the accepted candidate, or null to record that no candidate
        /// fitted, so later dictionaries with the same key list skip the full scan. The attribute
        /// hides it from debugger variable views.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static Cache<string, Type> sGuessCache = new Cache<string, Type>(1000);

        /// <summary>
        /// The default factory method if there is no better alternative.
        /// Use the provided atom to ascribe as specific a type of element as possible.
        /// </summary>
        /// <param name="atom">atom from the indirect object</param>
        /// <param name="host">indirect object for the atom</param>
        /// <param name="reference">reference to the atom</param>
        /// <returns>the new element</returns>
        public static Element AutodetectFactory(Atom atom, IndirectObject host, object reference)
        {
            // A number carries no type information, so it gets the plain Element wrapper at once.
            // Every branch below resolves the atom again through host before testing its kind.
            if (host.Resolve(atom) is NumAtom)
            {
                return new Element(atom, host);
            }
            // A name only gets a specific class when ColorSpaceElement.GetColorSpaceType reports a
            // colour space for it. Any other name becomes a plain Element.
            if (host.Resolve(atom) is NameAtom)
            {
                NameAtom nat = host.Resolve(atom) as NameAtom;
                // ColorSpaceFactory returns null for a type that its switch has no case for, so
                // this path can make AutodetectFactory itself return null.
                if (ColorSpaceElement.GetColorSpaceType(host, nat) != ColorSpaceType.None)
                {
                    return ColorSpaceFactory(atom, host, reference);
                }
                return new Element(atom, host);
            }
            // Arrays are tested as colour spaces first and as destinations second, so an array
            // that passes both tests becomes a colour space element.
            if (host.Resolve(atom) is ArrayAtom)
            {
                ArrayAtom arr = host.Resolve(atom) as ArrayAtom;
                if (ColorSpaceElement.GetColorSpaceType(host, arr) != ColorSpaceType.None)
                {
                    return ColorSpaceFactory(atom, host, reference);
                }
                if (DestinationElement.GetDestinationType(arr, host) != DestinationType.None)
                {
                    return new DestinationElement(atom, host);
                }
                // An array that is neither a colour space nor a destination is wrapped as a
                // generic array whose items are plain elements.
                return new ArrayElement<Element>(atom, host);
            }
            // Dictionaries pass through groups of checks in a fixed order: three name-valued
            // entries, four numeric type entries, an owner entry, a version entry and a final
            // presence test. The first group that matches returns. A key that is present but holds
            // an unlisted value, or no value that resolves to the expected atom kind, falls
            // through to the next group. A dictionary that matches entries in two groups therefore
            // gets the earlier group's class.
            if (host.Resolve(atom) is DictAtom)
            {
                DictAtom d = host.Resolve(atom) as DictAtom;
                {
                    // The pattern fails when the looked-up value does not resolve to a NameAtom,
                    // and then the whole first group is skipped.
                    if (host.Resolve(d[am.bkj(1512978064)]) is NameAtom typeEntry)
                    {
                        string typeText = typeEntry.Text;
                        // Each test is a plain string equality, which is ordinal and
                        // case-sensitive, and the first equal text returns. A type text that
                        // equals none of them leaves the group and moves on to the next entry.
                        if (typeText == am.bkj(1512998573)) return new CryptParametersElement(atom, host);
                        if (typeText == am.bkj(1513013015)) return new ObjectStreamElement(atom, host);
                        if (typeText == am.bkj(1512997206)) return new CrossReferenceStreamElement(atom, host);
                        if (typeText == am.bkj(1512997124)) return new PublicKeyCryptFilterElement(atom, host);
                        if (typeText == am.bkj(1512991152)) return new CatalogElement(atom, host);
                        if (typeText == am.bkj(1512991526)) return new ExtensionsElement(atom, host);
                        if (typeText == am.bkj(1512991566)) return new PageTreeNodeElement(atom, host);
                        if (typeText == am.bkj(1512994332)) return new PageObjectElement(atom, host);

                        if (typeText == am.bkj(1513012280)) return new FileSpecificationElement(atom, host);
                        if (typeText == am.bkj(1512979251)) return new EmbeddedFileStreamElement(atom, host);
                        if (typeText == am.bkj(1512992248)) return new CollectionItemElement(atom, host);
                        if (typeText == am.bkj(1512992098)) return new CollectionSubItemElement(atom, host);
                        if (typeText == am.bkj(1513012120)) return new DeveloperExtensionsElement(atom, host);
                        if (typeText == am.bkj(1512977546)) return new GraphicsStateParameterElement(atom, host);
                        if (typeText == am.bkj(1512993940)) return new OptionalContentGroupElement(atom, host);
                        if (typeText == am.bkj(1513012385)) return new OptionalContentMembershipElement(atom, host);
                        if (typeText == am.bkj(1512964595)) return new EncodingElement(atom, host);
                        if (typeText == am.bkj(1512991710)) return new CMapStreamElement(atom, host);
                        if (typeText == am.bkj(1512964450)) return new FontDescriptorElement(atom, host);
                        if (typeText == am.bkj(1512975231)) return new SoftMaskElement(atom, host);
                        if (typeText == am.bkj(1513012268)) return new GroupAttributesElement(atom, host);
                        if (typeText == am.bkj(1512990871)) return new OutlineElement(atom, host);
                        if (typeText == am.bkj(1512990923)) return new CollectionElement(atom, host);
                        if (typeText == am.bkj(1513012448)) return new FolderElement(atom, host);
                        if (typeText == am.bkj(1512992205)) return new CollectionSchemaElement(atom, host);
                        if (typeText == am.bkj(1512991834)) return new CollectionFieldElement(atom, host);
                        if (typeText == am.bkj(1512992212)) return new CollectionSortElement(atom, host);
                        if (typeText == am.bkj(1513012493)) return new PageLabelElement(atom, host);
                        if (typeText == am.bkj(1512993136)) return new ThreadElement(atom, host);
                        if (typeText == am.bkj(1512991394)) return new BeadElement(atom, host);
                        if (typeText == am.bkj(1512993131)) return new TransitionElement(atom, host);
                        if (typeText == am.bkj(1513012335)) return new NavigationNodeElement(atom, host);
                        if (typeText == am.bkj(1512964962)) return new BorderStyleElement(atom, host);
                        if (typeText == am.bkj(1513012615)) return new RichMediaSettingsElement(atom, host);
                        if (typeText == am.bkj(1513012519)) return new RichMediaActivationElement(atom, host);
                        if (typeText == am.bkj(1513009746)) return new RichMediaDeactivationElement(atom, host);
                        if (typeText == am.bkj(1513009690)) return new RichMediaAnimationElement(atom, host);
                        if (typeText == am.bkj(1513009726)) return new RichMediaPresentationElement(atom, host);
                        if (typeText == am.bkj(1513009802)) return new RichMediaWindowElement(atom, host);
                        if (typeText == am.bkj(1513012591)) return new RichMediaPositionElement(atom, host);
                        if (typeText == am.bkj(1513009905)) return new RichMediaContentElement(atom, host);
                        if (typeText == am.bkj(1513013002)) return new RichMediaConfigElement(atom, host);
                        if (typeText == am.bkj(1513012599)) return new RichMediaInstanceElement(atom, host);
                        if (typeText == am.bkj(1513009820)) return new RichMediaParamsElement(atom, host);
                        if (typeText == am.bkj(1512998533)) return new CuePointElement(atom, host);
                        if (typeText == am.bkj(1513010120)) return new PaperMetaDataGenerationParametersElement(atom, host);
                        if (typeText == am.bkj(1513012345)) return new FixedPrintElement(atom, host);
                        if (typeText == am.bkj(1513009880)) return new RichMediaCommandElement(atom, host);
                        if (typeText == am.bkj(1513012708)) return new SignatureFieldLockElement(atom, host);
                        if (typeText == am.bkj(1513010072)) return new SignatureFieldSeedValueElement(atom, host);
                        if (typeText == am.bkj(1512992591)) return new CertificateSeedValueElement(atom, host);
                        if (typeText == am.bkj(1513009901)) return new SignatureElement(atom, host);
                        if (typeText == am.bkj(1513012477)) return new SignatureReferenceElement(atom, host);
                        if (typeText == am.bkj(1513012250)) return new ViewportElement(atom, host);
                        if (typeText == am.bkj(1513012430)) return new ProjectedCoordinateSystemElement(atom, host);
                        if (typeText == am.bkj(1513012443)) return new GeographicCoordinateSystemElement(atom, host);
                        if (typeText == am.bkj(1513012436)) return new PointDataElement(atom, host);
                        if (typeText == am.bkj(1513012683)) return new NumberFormatElement(atom, host);
                        if (typeText == am.bkj(1513012363)) return new RequirementElement(atom, host);
                        if (typeText == am.bkj(1513012302)) return new RequirementHandlerElement(atom, host);
                        if (typeText == am.bkj(1513010140)) return new MediaCriteriaElement(atom, host);
                        if (typeText == am.bkj(1513012377)) return new MinimumBitDepthElement(atom, host);
                        if (typeText == am.bkj(1513010080)) return new MinimumScreenSizeElement(atom, host);
                        if (typeText == am.bkj(1513009827)) return new MediaPermissionsElement(atom, host);
                        if (typeText == am.bkj(1513009766)) return new MediaPlayParametersElement(atom, host);
                        if (typeText == am.bkj(1513010100)) return new MediaDurationElement(atom, host);
                        if (typeText == am.bkj(1513012575)) return new MediaScreenParametersElement(atom, host);
                        if (typeText == am.bkj(1513012235)) return new FloatingWindowParametersElement(atom, host);
                        if (typeText == am.bkj(1513012245)) return new TimespanElement(atom, host);
                        if (typeText == am.bkj(1513012702)) return new MediaPlayersElement(atom, host);
                        if (typeText == am.bkj(1513009736)) return new MediaPlayerInfoElement(atom, host);
                        if (typeText == am.bkj(1513010147)) return new SoftwareIdentifierElement(atom, host);
                        if (typeText == am.bkj(1512993207)) return new SoundObjectStreamElement(atom, host);
                        if (typeText == am.bkj(1513012509)) return new SlideshowElement(atom, host);
                        if (typeText == am.bkj(1512998092)) return new D3DStreamElement(atom, host);
                        if (typeText == am.bkj(1512998720)) return new D3DAnimationStyleElement(atom, host);
                        if (typeText == am.bkj(1512998259)) return new D3DReferenceElement(atom, host);
                        if (typeText == am.bkj(1513011758)) return new D3DViewElement(atom, host);
                        if (typeText == am.bkj(1512998075)) return new D3DBackgroundElement(atom, host);
                        if (typeText == am.bkj(1513012653)) return new RenderModeElement(atom, host);
                        if (typeText == am.bkj(1512997991)) return new D3DLightingSchemeElement(atom, host);
                        if (typeText == am.bkj(1512998034)) return new D3DCrossSectionElement(atom, host);
                        if (typeText == am.bkj(1512998327)) return new D3DNodeElement(atom, host);
                        if (typeText == am.bkj(1512990833)) return new MetadataStreamElement(atom, host);
                        if (typeText == am.bkj(1512990780)) return new StructureTreeRootElement(atom, host);
                        if (typeText == am.bkj(1513012319)) return new StructureElementElement(atom, host);
                        if (typeText == am.bkj(1513009915)) return new MarkedContentReferenceElement(atom, host);
                        if (typeText == am.bkj(1513012412)) return new ObjectReferenceElement(atom, host);
                        if (typeText == am.bkj(1513012656)) return new OutputIntentElement(atom, host);
                    }
                    
                }
                {
                    // This group is reached only when the first group did not return. A few
                    // compared names appear in both groups and map to different classes, so for a
                    // dictionary carrying both entries the first group's class wins.
                    if (host.Resolve(d[am.bkj(1512964490)]) is NameAtom subtypeEntry)
                    {
                        string subtypeText = subtypeEntry.Text;
                        if (subtypeText == am.bkj(1512967367)) return new PostScriptXObjectElement(atom, host);
                        if (subtypeText == am.bkj(1512994465)) return new ImageXObjectElement(atom, host);
                        if (subtypeText == am.bkj(1512987384)) return new FormXObjectElement(atom, host);
                        // Several names share one class here: two names map to Type1FontElement,
                        // two to CIDFontElement, four to TextMarkupAnnotationElement and two to
                        // DeviceNColorSpaceAttributesElement.
                        if (subtypeText == am.bkj(1512964484)) return new Type1FontElement(atom, host);
                        if (subtypeText == am.bkj(1512964496)) return new Type1FontElement(atom, host);
                        if (subtypeText == am.bkj(1512984484)) return new TrueTypeFontElement(atom, host);
                        if (subtypeText == am.bkj(1513010030)) return new Type3FontElement(atom, host);
                        if (subtypeText == am.bkj(1512979502)) return new CIDFontElement(atom, host);
                        if (subtypeText == am.bkj(1512979517)) return new CIDFontElement(atom, host);
                        if (subtypeText == am.bkj(1513010042)) return new Type0FontElement(atom, host);
                        if (subtypeText == am.bkj(1512993927)) return new ProjectionAnnotationElement(atom, host);
                        if (subtypeText == am.bkj(1513009926)) return new RichMediaAnnotationElement(atom, host);
                        if (subtypeText == am.bkj(1512980017)) return new TextAnnotationElement(atom, host);
                        if (subtypeText == am.bkj(1512976252)) return new LinkAnnotationElement(atom, host);
                        if (subtypeText == am.bkj(1513010005)) return new FreeTextAnnotationElement(atom, host);
                        if (subtypeText == am.bkj(1513010014)) return new LineAnnotationElement(atom, host);
                        if (subtypeText == am.bkj(1513009366)) return new SquareAnnotationElement(atom, host);
                        if (subtypeText == am.bkj(1512992551)) return new CircleAnnotationElement(atom, host);
                        if (subtypeText == am.bkj(1513009340)) return new PolygonAnnotationElement(atom, host);
                        if (subtypeText == am.bkj(1513009956)) return new PolylineAnnotationElement(atom, host);
                        if (subtypeText == am.bkj(1513009942)) return new TextMarkupAnnotationElement(atom, host);
                        if (subtypeText == am.bkj(1513009382)) return new TextMarkupAnnotationElement(atom, host);
                        if (subtypeText == am.bkj(1513009975)) return new TextMarkupAnnotationElement(atom, host);
                        if (subtypeText == am.bkj(1513009398)) return new TextMarkupAnnotationElement(atom, host);
                        if (subtypeText == am.bkj(1513010038)) return new RubberStampAnnotationElement(atom, host);
                        if (subtypeText == am.bkj(1512991591)) return new CaretAnnotationElement(atom, host);
                        if (subtypeText == am.bkj(1513009304)) return new InkAnnotationElement(atom, host);
                        if (subtypeText == am.bkj(1512993931)) return new PopUpAnnotationElement(atom, host);
                        if (subtypeText == am.bkj(1513009260)) return new FileAttachmentAnnotationElement(atom, host);
                        if (subtypeText == am.bkj(1512993207)) return new SoundAnnotationElement(atom, host);
                        if (subtypeText == am.bkj(1512993155)) return new MovieAnnotationElement(atom, host);
                        if (subtypeText == am.bkj(1512994715)) return new ScreenAnnotationElement(atom, host);
                        if (subtypeText == am.bkj(1512976342)) return new WidgetAnnotationElement(atom, host);
                        if (subtypeText == am.bkj(1513009350)) return new WatermarkAnnotationElement(atom, host);
                        if (subtypeText == am.bkj(1513009315)) return new RedactionAnnotationElement(atom, host);
                        if (subtypeText == am.bkj(1513010065)) return new RectilinearMeasureElement(atom, host);
                        if (subtypeText == am.bkj(1512998134)) return new GeospatialMeasureElement(atom, host);
                        if (subtypeText == am.bkj(1513009986)) return new PointDataElement(atom, host);
                        if (subtypeText == am.bkj(1512998892)) return new SlideshowElement(atom, host);
                        if (subtypeText == am.bkj(1512998092)) return new D3DAnnotationElement(atom, host);
                        if (subtypeText == am.bkj(1512966457)) return new D3DBackgroundElement(atom, host);
                        if (subtypeText == am.bkj(1512998348)) return new D3DLinearMeasurementElement(atom, host);
                        if (subtypeText == am.bkj(1512998272)) return new D3DPerpendicularMeasurementElement(atom, host);
                        if (subtypeText == am.bkj(1512998781)) return new D3DAngularMeasurementElement(atom, host);
                        if (subtypeText == am.bkj(1512998245)) return new D3DRadialMeasurementElement(atom, host);
                        if (subtypeText == am.bkj(1512998070)) return new D3DCommentNoteElement(atom, host);
                        if (subtypeText == am.bkj(1512998099)) return new D3DAnnotationExternalDataElement(atom, host);
                        if (subtypeText == am.bkj(1513009302)) return new MetadataStreamElement(atom, host);
                        if (subtypeText == am.bkj(1513009265)) return new PrintersMarkAnnotationElement(atom, host);
                        if (subtypeText == am.bkj(1513009294)) return new TrapNetworkAnnotationElement(atom, host);
                        if (subtypeText == am.bkj(1512979336)) return new DeviceNColorSpaceAttributesElement(atom, host);
                        if (subtypeText == am.bkj(1513012054)) return new DeviceNColorSpaceAttributesElement(atom, host);
                    }
                    
                }
                {
                    // Third name group. Besides the looked-up names, four one-letter literals are
                    // compared directly after them.
                    if (host.Resolve(d[am.bkj(1512988249)]) is NameAtom sEntry)
                    {
                        string sText = sEntry.Text;
                        if (sText == am.bkj(1513009223)) return new GroupAttributesElement(atom, host);
                        if (sText == am.bkj(1512993221)) return new GoToActionElement(atom, host);
                        if (sText == am.bkj(1512993199)) return new RemoteGoToActionElement(atom, host);
                        if (sText == am.bkj(1512993211)) return new EmbeddedGoToActionElement(atom, host);
                        if (sText == am.bkj(1512993127)) return new LaunchActionElement(atom, host);
                        if (sText == am.bkj(1512993136)) return new ThreadActionElement(atom, host);
                        if (sText == am.bkj(1512993118)) return new UriActionElement(atom, host);
                        if (sText == am.bkj(1512993207)) return new SoundActionElement(atom, host);
                        if (sText == am.bkj(1512993155)) return new MovieActionElement(atom, host);
                        if (sText == am.bkj(1512993232)) return new HideActionElement(atom, host);
                        if (sText == am.bkj(1512993183)) return new NamedActionElement(atom, host);
                        if (sText == am.bkj(1512993108)) return new SubmitFormActionElement(atom, host);
                        if (sText == am.bkj(1512994536)) return new ResetFormActionElement(atom, host);
                        if (sText == am.bkj(1512993061)) return new ImportDataActionElement(atom, host);
                        if (sText == am.bkj(1512993034)) return new JavaScriptActionElement(atom, host);
                        if (sText == am.bkj(1512994504)) return new SetOcgStateActionElement(atom, host);
                        if (sText == am.bkj(1512994552)) return new RenditionActionElement(atom, host);
                        if (sText == am.bkj(1512993131)) return new TransitionActionElement(atom, host);
                        if (sText == am.bkj(1512993051)) return new GoTo3DViewActionElement(atom, host);
                        if (sText == am.bkj(1512994526)) return new RichMediaExecuteActionElement(atom, host);
                        if (sText == am.bkj(1513009634)) return new RequirementElement(atom, host);
                        if (sText == am.bkj(1513009610)) return new MediaRenditionElement(atom, host);
                        if (sText == am.bkj(1513009603)) return new SelectorRenditionElement(atom, host);
                        if (sText == am.bkj(1513009194)) return new MediaClipDataElement(atom, host);
                        if (sText == am.bkj(1513009184)) return new MediaClipSectionElement(atom, host);
                        // T, F and M select the time, frame and marker media offset classes, and S
                        // selects TimespanElement. They are reached only when no earlier
                        // comparison in this group matched.
                        if (sText == "T") return new MediaOffsetTimeElement(atom, host);
                        if (sText == "F") return new MediaOffsetFrameElement(atom, host);
                        if (sText == "M") return new MediaOffsetMarkerElement(atom, host);
                        if (sText == "S") return new TimespanElement(atom, host);
                        if (sText == am.bkj(1513009214)) return new WebCapturePageSetElement(atom, host);
                        if (sText == am.bkj(1513009204)) return new WebCaptureImageSetElement(atom, host);
                        // Three different names all map to OutputIntentElement.
                        if (sText == am.bkj(1513009582)) return new OutputIntentElement(atom, host);
                        if (sText == am.bkj(1513009154)) return new OutputIntentElement(atom, host);
                        if (sText == am.bkj(1513009170)) return new OutputIntentElement(atom, host);
                    }
                    
                }
                {
                    // A numeric type entry is dispatched on Num. A value without a case, such as 1
                    // here, returns nothing and control falls to the pattern check.
                    if (host.Resolve(d[am.bkj(1513009593)]) is NumAtom functionTypeEntry)
                        switch (functionTypeEntry.Num)
                        {
                            case 0: return new Type0FunctionElement(atom, host);
                            case 2: return new Type2FunctionElement(atom, host);
                            case 3: return new Type3FunctionElement(atom, host);
                            case 4: return new Type4FunctionElement(atom, host);
                        }
                    
                }
                {
                    // Only 1 and 2 are recognised. A value of 3, for example, falls through to the
                    // shading check.
                    if (host.Resolve(d[am.bkj(1513009548)]) is NumAtom patternTypeEntry)
                        switch (patternTypeEntry.Num)
                        {
                            case 1: return new Type1PatternElement(atom, host);
                            case 2: return new Type2PatternElement(atom, host);
                        }
                    
                }
                {
                    // Each value from 1 through 7 has its own class. Values outside that range
                    // fall through.
                    if (host.Resolve(d[am.bkj(1513009554)]) is NumAtom shadingTypeEntry)
                        switch (shadingTypeEntry.Num)
                        {
                            case 1: return new Type1ShadingElement(atom, host);
                            case 2: return new Type2ShadingElement(atom, host);
                            case 3: return new Type3ShadingElement(atom, host);
                            case 4: return new Type4ShadingElement(atom, host);
                            case 5: return new Type5ShadingElement(atom, host);
                            case 6: return new Type6ShadingElement(atom, host);
                            case 7: return new Type7ShadingElement(atom, host);
                        }
                    
                }
                {
                    // Only 1, 5, 6, 10 and 16 are recognised. Any other value, such as 2, falls
                    // through to the owner check.
                    if (host.Resolve(d[am.bkj(1513009504)]) is NumAtom halftoneTypeEntry)
                        switch (halftoneTypeEntry.Num)
                        {
                            case 1: return new Type1HalftoneElement(atom, host);
                            case 5: return new Type5HalftoneElement(atom, host);
                            case 6: return new Type6HalftoneElement(atom, host);
                            case 10: return new Type10HalftoneElement(atom, host);
                            case 16: return new Type16HalftoneElement(atom, host);
                        }
                    
                }
                    {
                        // Eleven owner names share StandardLayoutAttributesElement, and one more
                        // selects UserPropertiesAttributesElement. AttributesElementFactory uses
                        // the same list and also recognises a link owner.
                        if (host.Resolve(d[am.bkj(1512994265)]) is NameAtom ownerEntry)
                        {
                            string ownerText = ownerEntry.Text;
                            if (ownerText == am.bkj(1513009496) ||
                                ownerText == am.bkj(1513009451) ||
                                ownerText == am.bkj(1513009466) ||
                                ownerText == am.bkj(1513009461) ||
                                ownerText == am.bkj(1513009412) ||
                                ownerText == am.bkj(1513009431) ||
                                ownerText == am.bkj(1513010919) ||
                                ownerText == am.bkj(1512994257) ||
                                ownerText == am.bkj(1512979980) ||
                                ownerText == am.bkj(1512994210) ||
                                ownerText == am.bkj(1512994227))
                                return new StandardLayoutAttributesElement(atom, host);
                            if (ownerText == am.bkj(1513009527)) return new UserPropertiesAttributesElement(atom, host);
                        }
                        
                    }
                {
                    // The number is compared through its text from NumAtom.ToString, so the match
                    // depends on how that method formats the value. Two text forms are recognised.
                    if (host.Resolve(d[am.bkj(1512991578)]) is NumAtom versionEntry)
                    {
                        string versionText = versionEntry.ToString();
                        if (versionText == am.bkj(1513010935)) return new Version13OpiElement(atom, host);
                        if (versionText == am.bkj(1513010893)) return new Version20OpiElement(atom, host);
                    }
                    
                }
                // Any numeric value under this key is enough. The value itself is not inspected.
                if (host.Resolve(d[am.bkj(1513010907)]) is NumAtom) return new LinearizationParameterElement(atom, host);
            }
            // Reached by atoms of other kinds, such as strings, and by dictionaries that matched
            // no group. A StreamObject gets a StreamElement here, so along this path streams never
            // reach AutoguessFactory.
            if (host.ResolveObj(atom) is StreamObject) return new StreamElement(atom, host);
            {
                // AutoguessFactory returns null for non-dictionaries and for dictionaries it
                // cannot place. In that case the plain Element below is the result.
                Element el = AutoguessFactory(atom, host, reference);
                if (el != null) return el;
            }
            return new Element(atom, host);
        }

        /// <summary>
        /// Guesses the class of a dictionary that had no recognised type entry by testing it
        /// against each class in Constants.sClassTypes. A class is accepted when Assign succeeds,
        /// every entry in the instance's DictAtom has a version other than PDFVersion.None, and all
        /// of its required entries are keys of the dictionary. The first accepted class in array
        /// order is returned, and its Type is cached under the dictionary's key list.
        /// </summary>
        internal static Element AutoguessFactory(Atom atom, IndirectObject host, object reference)
        {
            DictAtom d = host.Resolve(atom) as DictAtom;
            // Non-dictionaries and dictionaries with zero, one or two keys return null without
            // reading or writing the cache. For example, a dictionary with two keys always gives
            // null here.
            if (d == null || d.Count < 3) return null;
            // The cache key is made from the key names in the order d.Keys yields them. Values
            // play no part, so two dictionaries with the same keys but different contents share
            // one cached answer.
            string keyList = string.Join(am.bkj(1512964991), d.Keys);
            Type eType=null;
            // A cached null means an earlier scan found no candidate, so null is returned at once.
            // A cached Type is only checked again with Assign; the version and required-entry
            // tests are not repeated. If Assign fails, execution continues into the full scan and
            // Add is called again for the same key.
            if (sGuessCache.TryGetValue(keyList, out eType))
            {
                if (eType == null) return null;
                {
                    Element eo = Activator.CreateInstance(eType) as Element;
                    if (eo != null && eo.Assign(atom, host)) return eo;
                }
            }
            List<Element> candidates = new List<Element>();
            // The order of Constants.sClassTypes sets the priority: when several classes accept
            // the dictionary, the earliest one is the one returned.
            for (int k = 0; k < Constants.sClassTypes.Length; k++)
            {
                Element eo = Activator.CreateInstance(Constants.sClassTypes[k]) as Element;
                if (eo != null && eo.Assign(atom, host))
                {
                    // AnyEntryOK is saved and switched off while the entries are judged. It is
                    // restored only on instances that pass both tests, and rejected instances are
                    // simply dropped.
                    bool anyEntryOK = eo.AnyEntryOK;
                    eo.AnyEntryOK = false;
                    bool bOK = true;
                    // The first entry whose version is PDFVersion.None rejects the class. This
                    // loop walks eo.DictAtom, the instance's view after Assign, while the
                    // required-entry test below checks d.
                    foreach (var entry in eo.DictAtom)
                        if (eo.GetEntryVersion(entry.Key) != PDFVersion.None) { }
                        else
                        {
                            bOK = false;
                            break;
                        }
                    if (bOK)
                    {
                        // GetRequiredEntries fills the list, and one missing required key rejects
                        // the class. A class with no required entries passes this test.
                        List<string> required = new List<string>();
                        eo.GetRequiredEntries(required);
                        foreach (string v in required)
                            if (!d.Contains(v))
                            {
                                bOK = false;
                                break;
                            }
                        if (bOK)
                        {
                            eo.AnyEntryOK = anyEntryOK;
                            candidates.Add(eo);
                        }
                    }
                }
            }
            // Only the first candidate is used.
            Element r = candidates.Count > 0 ? candidates[0] : null;
            // Both outcomes are cached. A match is stored as its Type and a miss as null, which
            // the lookup above turns into an immediate null.
            sGuessCache.Add(keyList, r == null ? null : r.GetType());
            return r;
        }

        /// <summary>
        /// Chooses the encryption class from one name-valued entry. One specific name gives
        /// StandardEncryptionElement and any other name gives PublicKeyEncryptionElement.
        /// Non-dictionaries, and dictionaries whose entry does not resolve to a name, return null.
        /// </summary>
        internal static EncryptionElement EncryptionElementFromAtom(Atom atom, IndirectObject host, object reference)
        {
            if (host.Resolve(atom) is DictAtom)
            {
                DictAtom d = host.Resolve(atom) as DictAtom;
                NameAtom filt = host.Resolve(d[am.bkj(1513010856)]) as NameAtom;
                if (filt != null)
                {
                    if (filt.Text == am.bkj(1513017556)) return new StandardEncryptionElement(atom, host);
                    return new PublicKeyEncryptionElement(atom, host);
                }
            }
            return null;
        }

        /// <summary>
        /// Wraps LeafFieldFromAtom so callers always receive a FieldElement. When the node is not
        /// terminal or its type is not recognised, the generic FieldElement is returned.
        /// </summary>
        internal static FieldElement FieldElementFromAtom(Atom atom, IndirectObject host, object reference)
        {
            FieldElement fe = LeafFieldFromAtom(atom, host, reference);
            if (fe == null) return new FieldElement(atom, host);
            return fe;
        }

        /// <summary>
        /// Returns a specific field class for a terminal field node, or null. It first decides from
        /// the kids entry whether the node is terminal. It then walks up the parent chain to find
        /// the field type and flags, either of which may sit on an ancestor. Finally it maps the
        /// type and flag bits to a class.
        /// </summary>
        internal static FieldElement LeafFieldFromAtom(Atom atom, IndirectObject host, object reference)
        {
            if (host.Resolve(atom) is DictAtom)
            {
                DictAtom d = host.Resolve(atom) as DictAtom;
                Atom kids = host.Resolve(d[am.bkj(1512965796)]);
                // A node without kids is a leaf. A node with a kids array is a leaf only if each
                // kid is a widget annotation with no partial name of its own, which the loop below
                // checks.
                // Kids of any other atom type leave isLeaf false.
                bool isLeaf = kids == null || kids is ArrayAtom;
                if (kids is ArrayAtom)
                    foreach (Atom kid in kids as ArrayAtom)
                    {
                        {
                            DictAtom widget = host.Resolve(kid) as DictAtom;
                            // A kid that does not resolve to a dictionary raises ArgumentException
                            // instead of producing null.
                            if (widget == null) throw new ArgumentException(am.bkj(1513010853));
                            NameAtom subtype = host.Resolve(widget[am.bkj(1512964490)]) as NameAtom;
                            // The subtype is compared with the same name that WidgetFromAtom and
                            // AutodetectFactory use for widget annotations.
                            bool isWidget = subtype != null && subtype.Text == am.bkj(1512976342);
                            // A kid that is not a widget, or that has its own partial name, is
                            // treated as a child field. That makes this node non-terminal.
                            if (!isWidget || widget[am.bkj(1512991442)] != null) { isLeaf = false; break; }
                        }
                    }
                // A non-terminal node gives null, which FieldElementFromAtom turns into a generic
                // FieldElement.
                if (!isLeaf) return null;
                // visited holds the IDs of the parent objects already followed, so a parent chain
                // that loops back stops instead of running forever.
                HashSet<int> visited = new HashSet<int>();
                NameAtom fieldType = null;
                NumAtom flags = null;
                DictAtom node = d;
                while (node != null)
                {
                    // The nearest node with a name in the type entry supplies fieldType, and the
                    // nearest node with a number in the flags entry supplies flags. Once set,
                    // neither value is replaced by an ancestor's.
                    if (fieldType == null) fieldType = host.Resolve(node[am.bkj(1513010832)]) as NameAtom;
                    // Flags do not change the result for the two types that map straight to
                    // TextFieldElement and SignatureFieldElement, so the walk stops as soon as
                    // either type is found.
                    if (fieldType != null && (fieldType.Text == am.bkj(1513010793) || fieldType.Text == am.bkj(1513009901))) break;
                    if (flags == null) flags = host.Resolve(node[am.bkj(1512992682)]) as NumAtom;
                    // Once both values are known there is no need to climb further.
                    if (fieldType != null && flags != null) break;
                    IndirectObject parentObj = host.ResolveObj(node[am.bkj(1512976456)]);
                    // The walk also ends at a node whose parent entry does not resolve to an
                    // object, or at a parent already visited. Values found so far are kept.
                    if (parentObj == null || visited.Contains(parentObj.ID)) break;
                    visited.Add(parentObj.ID);
                    node = (DictAtom)parentObj.Atom;
                }
                // With no type anywhere on the chain, the node cannot be classified.
                if (fieldType == null) return null;
                // Missing flags count as 0. A button type without flags therefore becomes a
                // checkbox, and a choice type becomes a list.
                int flagBits = flags == null ? 0 : flags.Num;
                string fieldTypeText = fieldType.Text;
                // 1 << 16 is 65536 and selects a pushbutton, and 1 << 15 is 32768 and selects a
                // radio button; any other button is a checkbox. The pushbutton bit is tested
                // first, so flags 98304, which has both bits, give a pushbutton. Flags 32768 give
                // a radio button and flags 16384 give a checkbox.
                if (fieldTypeText == am.bkj(1513010790)) { if ((flagBits & 1 << 16) != 0) return new PushbuttonFieldElement(atom, host); if ((flagBits & 1 << 15) != 0) return new RadioFieldElement(atom, host); return new CheckboxFieldElement(atom, host); }
                if (fieldTypeText == am.bkj(1513010793)) return new TextFieldElement(atom, host);
                // Here 1 << 17, which is 131072, selects a combo box, and its absence selects a
                // list. For example, flags 131072 give ComboFieldElement and flags 0 give
                // ListFieldElement.
                if (fieldTypeText == am.bkj(1513010812)) { if ((flagBits & 1 << 17) != 0) return new ComboFieldElement(atom, host); return new ListFieldElement(atom, host); }
                if (fieldTypeText == am.bkj(1513009901)) return new SignatureFieldElement(atom, host);
                // A field type that equals none of the four compared names gives null.
                return null;
            }
            return null;
        }

        /// <summary>
        /// Returns a WidgetAnnotationElement only when the looked-up name equals the one
        /// AutodetectFactory maps to that class. Non-dictionaries, a missing name and any other
        /// name all give null.
        /// </summary>
        internal static WidgetAnnotationElement WidgetFromAtom(Atom atom, IndirectObject host, object reference)
        {
            if (host.Resolve(atom) is DictAtom)
            {
                DictAtom d = host.Resolve(atom) as DictAtom;
                NameAtom n = host.Resolve(d[am.bkj(1512964490)]) as NameAtom;
                if (n != null && n.Text == am.bkj(1512976342)) return new WidgetAnnotationElement(atom, host);
            }
            return null;
        }

        /// <summary>
        /// Runs AutodetectFactory and keeps the result only when it is a page object or a page tree
        /// node. Any other element becomes null, and a null result passes through as null.
        /// </summary>
        internal static Element PageOrPageNodeFactory(Atom atom, IndirectObject host, object reference)
        {
            Element r = AutodetectFactory(atom, host, reference);
            if (r == null || r is PageObjectElement || r is PageTreeNodeElement) return r;
            return null;
        }

        /// <summary>
        /// Numbers become plain Elements. For a dictionary, two type names select the
        /// marked-content reference and object reference classes, and a missing type or the
        /// structure element name gives StructureElementElement. Dictionaries with any other type,
        /// and atoms of any other kind, give null.
        /// </summary>
        internal static Element StructureElementKidFactory(Atom atom, IndirectObject host, object reference)
        {
            if (host.Resolve(atom) is NumAtom) return new Element(atom, host);
            if (host.Resolve(atom) is DictAtom)
            {
                DictAtom d = host.Resolve(atom) as DictAtom;
                NameAtom n = host.Resolve(d[am.bkj(1512978064)]) as NameAtom;
                string typeText = n == null ? null : n.Text;
                if (typeText == am.bkj(1513009915)) return new MarkedContentReferenceElement(atom, host);
                if (typeText == am.bkj(1513012412)) return new ObjectReferenceElement(atom, host);
                if (typeText == null || typeText == am.bkj(1513012319)) return new StructureElementElement(atom, host);
            }
            return null;
        }

        internal static Element StructureElementParentTreeFactory(Atom atom, IndirectObject host, object reference)
        {
            // A dictionary becomes a single structure element and an array becomes a list of them.
            // Every other atom kind gives null.
            if (host.Resolve(atom) is DictAtom) return new StructureElementElement(atom, host);
            if (host.Resolve(atom) is ArrayAtom) return new ArrayElement<StructureElementElement>(atom, host);
            return null;
        }

        /// <summary>
        /// Chooses an attributes class by its owner name. The link owner is tested first, then the
        /// eleven standard layout owners, then the user properties owner. Numbers, dictionaries
        /// without an owner name, unknown owners and atoms of other kinds all fall back to a plain
        /// Element, so this factory never returns null.
        /// </summary>
        internal static Element AttributesElementFactory(Atom atom, IndirectObject host, object reference)
        {
            if (host.Resolve(atom) is NumAtom) return new Element(atom, host);
            if (host.Resolve(atom) is DictAtom)
            {
                DictAtom d = host.Resolve(atom) as DictAtom;
                NameAtom owner = host.Resolve(d[am.bkj(1512994265)]) as NameAtom;
                if (owner != null)
                {
                    string ownerText = owner.Text;
                    if (ownerText == am.bkj(1512976252)) return new LinkAttributesElement(atom, host);
                    if (ownerText == am.bkj(1513009496) ||
                        ownerText == am.bkj(1513009451) ||
                        ownerText == am.bkj(1513009466) ||
                        ownerText == am.bkj(1513009461) ||
                        ownerText == am.bkj(1513009412) ||
                        ownerText == am.bkj(1513009431) ||
                        ownerText == am.bkj(1513010919) ||
                        ownerText == am.bkj(1512994257) ||
                        ownerText == am.bkj(1512979980) ||
                        ownerText == am.bkj(1512994210) ||
                        ownerText == am.bkj(1512994227))
                        return new StandardLayoutAttributesElement(atom, host);
                    if (ownerText == am.bkj(1513009527)) return new UserPropertiesAttributesElement(atom, host);
                }
            }
            return new Element(atom, host);
        }

        /// <summary>
        /// Maps the kind reported by ColorSpaceElement.GetColorSpaceType to a class, with the three
        /// device kinds sharing DeviceColorSpaceElement. ColorSpaceType.None, and any kind without
        /// a case, return null.
        /// </summary>
        internal static ColorSpaceElement ColorSpaceFactory(Atom atom, IndirectObject host, object reference)
        {
            host.Resolve(atom);
            switch (ColorSpaceElement.GetColorSpaceType(host, atom))
            {
                case ColorSpaceType.DeviceGray:
                case ColorSpaceType.DeviceRGB:
                case ColorSpaceType.DeviceCMYK:
                    return new DeviceColorSpaceElement(atom, host);
                case ColorSpaceType.CalGray:
                    return new CalGrayColorSpaceElement(atom, host);
                case ColorSpaceType.CalRGB:
                    return new CalRGBColorSpaceElement(atom, host);
                case ColorSpaceType.ICCBased:
                    return new ICCBasedColorSpaceElement(atom, host);
                case ColorSpaceType.Lab:
                    return new LabColorSpaceElement(atom, host);
                case ColorSpaceType.Indexed:
                    return new IndexedColorSpaceElement(atom, host);
                case ColorSpaceType.Pattern:
                    return new PatternColorSpaceElement(atom, host);
                case ColorSpaceType.Separation:
                    return new SeparationColorSpaceElement(atom, host);
                case ColorSpaceType.DeviceN:
                    return new DeviceNColorSpaceElement(atom, host);
                default:
                    return null;
            }
        }

        /// <summary>
        /// A string lookup table keeps the generic atom-based Element. A stream is wrapped through
        /// the StreamElement constructor that takes the StreamObject itself. Atoms of any other
        /// kind give null.
        /// </summary>
        internal static Element IndexedColorSpaceLookupFactory(Atom atom, IndirectObject host, object reference)
        {
            if (host.Resolve(atom) is StringAtom) return new Element(atom, host);
            if (host.ResolveObj(atom) is StreamObject) return new StreamElement((StreamObject)host.ResolveObj(atom));
            return null;
        }

        /// <summary>
        /// String and dictionary file specifications get separate classes. Atoms of any other kind,
        /// including a null resolution, give null.
        /// </summary>
        internal static FileSpecificationElement FileSpecificationFactory(Atom atom, IndirectObject host, object reference)
        {
            Atom t = host.Resolve(atom);
            if (t is StringAtom) return new StringFileSpecificationElement(atom, host);
            if (t is DictAtom) return new FullFileSpecificationElement(atom, host);
            return null;
        }

        /// <summary>
        /// Treats reference as a boxed int position. Even positions must resolve to a string and
        /// give a plain Element, or else null. Odd positions give an EmbeddedFileStreamElement
        /// without checking the atom. For example, reference 0 or 2 needs a string, and reference 1
        /// or 3 yields the stream element; -1 % 2 is -1, so negative odd values also take the
        /// stream path.
        /// </summary>
        internal static Element RelatedFileSetFactory(Atom atom, IndirectObject host, object reference)
        {
            if (((int)reference) % 2 == 0)
            {
                Atom t = host.Resolve(atom);
                if (t == null || !(t is StringAtom)) return null;
                return new Element(atom, host);
            }
            return new EmbeddedFileStreamElement(atom, host);
        }

        /// <summary>
        /// A dictionary with a value under one particular key is treated as an action. An array is
        /// a plain destination. Atoms of any other kind give null.
        /// </summary>
        internal static Element NamedDestinationFactory(Atom atom, IndirectObject host, object reference)
        {
            Atom t = host.Resolve(atom);
            if (t is DictAtom && ((DictAtom)t)[am.bkj(1512994389)] != null)
            {
                // The autodetected element is kept only if it is an ActionElement. Anything else,
                // including null, is replaced by DestinationActionElement.
                ActionElement e = AutodetectFactory(atom, host, reference) as ActionElement;
                if (e != null) return e;
                return new DestinationActionElement(atom, host);
            }
            if (t is ArrayAtom) return new DestinationElement(atom, host);
            return null;
        }

        /// <summary>
        /// Runs AutodetectFactory and sets AnyEntryOK on the result, the same flag AutoguessFactory
        /// switches off while it checks a candidate's entries. A null result is returned unchanged.
        /// </summary>
        internal static Element PrivateObjectFactory(Atom atom, IndirectObject host, object reference)
        {
            Element r = AutodetectFactory(atom, host, reference);
            if (r != null) r.AnyEntryOK = true;
            return r;
        }

        /// <summary>
        /// Every dictionary yields a measure. The one subtype name that AutodetectFactory also maps
        /// to GeospatialMeasureElement gives that class, and any other or missing subtype gives
        /// RectilinearMeasureElement. Non-dictionaries give null.
        /// </summary>
        internal static MeasureElement MeasureElementFactory(Atom atom, IndirectObject host, object reference)
        {
            if (host.Resolve(atom) is DictAtom)
            {
                DictAtom d = host.Resolve(atom) as DictAtom;
                NameAtom na = host.Resolve(d[am.bkj(1512964490)]) as NameAtom;
                return na != null && na.Text == am.bkj(1512998134) ? new GeospatialMeasureElement(atom, host) as MeasureElement : new RectilinearMeasureElement(atom, host);
            }
            return null;
        }

        /// <summary>
        /// A dictionary whose type name matches the one AutodetectFactory maps to PageObjectElement
        /// becomes a page. Every other dictionary, with or without a type, is treated as a
        /// structure element. Numbers stay plain Elements and atoms of other kinds give null.
        /// </summary>
        internal static Element DestinationTargetFactory(Atom atom, IndirectObject host, object reference)
        {
            Atom t = host.Resolve(atom);
            if (t is DictAtom)
            {
                DictAtom d = host.Resolve(atom) as DictAtom;
                NameAtom n = host.Resolve(d[am.bkj(1512978064)]) as NameAtom;
                if (n != null && n.Text == am.bkj(1512994332))
                    return new PageObjectElement(atom, host);
                return new StructureElementElement(atom, host);
            }
            if (t is NumAtom) return new Element(atom, host);
            return null;
        }
    }
}
