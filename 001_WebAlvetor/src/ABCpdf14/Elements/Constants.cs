/*
 * Holds two static, read-only lookup tables for the element layer: a string array whose every
 * entry is produced by calling am.bkj with an integer constant, and a Type array listing many
 * element classes, covering streams and filter parameters, encryption, the page tree, functions,
 * file specifications, color spaces, shadings, fonts, annotations, actions, form fields,
 * signatures, multimedia, 3D, logical structure, web capture and prepress. The class has no
 * methods and keeps no mutable state of its own beyond these fields. Both fields are filled by
 * static initializers, so all of their work runs once, when the Constants type is first
 * initialized. The System import is needed only for the Type element type of the second array.
 */
using System;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// Declared internal, so only code inside the same assembly can reach these tables. It is a
	/// plain, non-static class with no members other than the two static fields. Nothing here
	/// relies on creating an instance; every use goes through the type name.
	/// </summary>
	internal class Constants
	{
		/// <summary>
		/// Built by the static initializer: am.bkj runs once for each integer in the list, in list
		/// order, the first time Constants is touched, and the returned strings are stored in that
		/// order. Any exception thrown by am.bkj during this step surfaces as a
		/// TypeInitializationException. Every later access to Constants then fails too, for the
		/// rest of the application domain's life, so a problem in am.bkj breaks both arrays, not
		/// only this one. The readonly modifier stops the field from being pointed at another
		/// array, but it does not stop code from overwriting individual entries. Nothing here
		/// checks for duplicate or null results, so lookups by name get whatever am.bkj returns. If
		/// this array and sClassTypes are read together by position, adding, removing or reordering
		/// an entry here requires the matching change at the same index in the other array.
		/// </summary>
		public static readonly string[] sClassNames = new string[]{am.bkj(1512992067), am.bkj(1512992087), am.bkj(1512992050), am.bkj(1512992031)
			, am.bkj(1512989432), am.bkj(1512989381), am.bkj(1512989344), am.bkj(1512989325), am.bkj(1512989290), am.bkj(1512989296), am.bkj(
			1512989270), am.bkj(1512989238), am.bkj(1512989207), am.bkj(1512989681), am.bkj(1512989655), am.bkj(1512989624), am.bkj(
			1512989568), am.bkj(1512989550), am.bkj(1512989558), am.bkj(1512989522), am.bkj(1512989476), am.bkj(1512989443), am.bkj(
			1512988910), am.bkj(1512988917), am.bkj(1512988880), am.bkj(1512988855), am.bkj(1512988816), am.bkj(1512988796), am.bkj(
			1512988764), am.bkj(1512988723), am.bkj(1512988689), am.bkj(1512989181), am.bkj(1512989148), am.bkj(1512989117), am.bkj(
			1512989073), am.bkj(1512989006), am.bkj(1512988966), am.bkj(1512988955), am.bkj(1512990437), am.bkj(1512990418), am.bkj(
			1512990398), am.bkj(1512990366), am.bkj(1512990308), am.bkj(1512990274), am.bkj(1512990248), am.bkj(1512990262), am.bkj(
			1512990236), am.bkj(1512990714), am.bkj(1512990656), am.bkj(1512990638), am.bkj(1512990644), am.bkj(1512990615), am.bkj(
			1512990589), am.bkj(1512990553), am.bkj(1512990496), am.bkj(1512990470), am.bkj(1512989945), am.bkj(1512989904), am.bkj(
			1512989879), am.bkj(1512989845), am.bkj(1512989762), am.bkj(1512989752), am.bkj(1512989712), am.bkj(1512990154), am.bkj(
			1512990125), am.bkj(1512990087), am.bkj(1512990073), am.bkj(1512990035), am.bkj(1512990013), am.bkj(1512989956), am.bkj(
			1513003746), am.bkj(1513003765), am.bkj(1513003743), am.bkj(1513003706), am.bkj(1513003663), am.bkj(1513003671), am.bkj(
			1513003646), am.bkj(1513003610), am.bkj(1513003578), am.bkj(1513003521), am.bkj(1513004012), am.bkj(1513003976), am.bkj(
			1513003988), am.bkj(1513003955), am.bkj(1513003909), am.bkj(1513003878), am.bkj(1513003841), am.bkj(1513003818), am.bkj(
			1513003827), am.bkj(1513003803), am.bkj(1513003237), am.bkj(1513003206), am.bkj(1513003178), am.bkj(1513003197), am.bkj(
			1513003167), am.bkj(1513003128), am.bkj(1513003076), am.bkj(1513003055), am.bkj(1513003059), am.bkj(1513003009), am.bkj(
			1513003497), am.bkj(1513003509), am.bkj(1513003474), am.bkj(1513003448), am.bkj(1513003392), am.bkj(1513003366), am.bkj(
			1513003335), am.bkj(1513003302), am.bkj(1513003271), am.bkj(1513004794), am.bkj(1513004762), am.bkj(1513004729), am.bkj(
			1513004698), am.bkj(1513004667), am.bkj(1513004634), am.bkj(1513004580), am.bkj(1513004545), am.bkj(1513005024), am.bkj(
			1513005005), am.bkj(1513005015), am.bkj(1513004991), am.bkj(1513004955), am.bkj(1513004903), am.bkj(1513004871), am.bkj(
			1513004835), am.bkj(1513004813), am.bkj(1513004271), am.bkj(1513004238), am.bkj(1513004206), am.bkj(1513004172), am.bkj(
			1513004137), am.bkj(1513004108), am.bkj(1513004075), am.bkj(1513004084), am.bkj(1513004526), am.bkj(1513004491), am.bkj(
			1513004500), am.bkj(1513004470), am.bkj(1513004432), am.bkj(1513004355), am.bkj(1513004346), am.bkj(1513004315), am.bkj(
			1513001699), am.bkj(1513001664), am.bkj(1513001657), am.bkj(1513001622), am.bkj(1513001550), am.bkj(1513001528), am.bkj(
			1513001472), am.bkj(1513001954), am.bkj(1513001922), am.bkj(1513001894), am.bkj(1513001882), am.bkj(1513001828), am.bkj(
			1513001800), am.bkj(1513001814), am.bkj(1513001738), am.bkj(1513001744), am.bkj(1513001211), am.bkj(1513001155), am.bkj(
			1513001128), am.bkj(1513001137), am.bkj(1513001113), am.bkj(1513001062), am.bkj(1513001025), am.bkj(1513000994), am.bkj(
			1513000972), am.bkj(1513001454), am.bkj(1513001416), am.bkj(1513001429), am.bkj(1513001398), am.bkj(1513001373), am.bkj(
			1513001317), am.bkj(1513001292), am.bkj(1513001303), am.bkj(1513001279), am.bkj(1513001243), am.bkj(1513002747), am.bkj(
			1513002716), am.bkj(1513002673), am.bkj(1513002647), am.bkj(1513002609), am.bkj(1513002578), am.bkj(1513002556), am.bkj(
			1513002509), am.bkj(1513002984), am.bkj(1513002994), am.bkj(1513002951), am.bkj(1513002920), am.bkj(1513002929), am.bkj(
			1513002900), am.bkj(1513002879), am.bkj(1513002847), am.bkj(1513002806), am.bkj(1513002773), am.bkj(1513002178), am.bkj(
			1513002155), am.bkj(1513002126), am.bkj(1513002109), am.bkj(1513002079), am.bkj(1513002017), am.bkj(1513001985), am.bkj(
			1513002464), am.bkj(1513002459), am.bkj(1513002419), am.bkj(1513002394), am.bkj(1513002336), am.bkj(1513002313), am.bkj(
			1513002281), am.bkj(1513002292), am.bkj(1513002259), am.bkj(1512999676), am.bkj(1512999647), am.bkj(1512999611), am.bkj(
			1512999578), am.bkj(1512999521), am.bkj(1512999491), am.bkj(1512999458), am.bkj(1512999436), am.bkj(1512999906), am.bkj(
			1512999875), am.bkj(1512999844), am.bkj(1512999811), am.bkj(1512999782), am.bkj(1512999769), am.bkj(1512999731), am.bkj(
			1512999708), am.bkj(1512999166), am.bkj(1512999129), am.bkj(1512999075), am.bkj(1512999049), am.bkj(1512999018), am.bkj(
			1512998986), am.bkj(1512998997), am.bkj(1512998968), am.bkj(1512998917), am.bkj(1512999404), am.bkj(1512999371), am.bkj(
			1512999382), am.bkj(1512999353), am.bkj(1512999320), am.bkj(1512999270), am.bkj(1512999243), am.bkj(1512999251), am.bkj(
			1512999230), am.bkj(1512999174), am.bkj(1513000673), am.bkj(1513000642), am.bkj(1513000663), am.bkj(1513000633), am.bkj(
			1513000607), am.bkj(1513000564), am.bkj(1513000491), am.bkj(1513000457), am.bkj(1513000469), am.bkj(1513000908), am.bkj(
			1513000872), am.bkj(1513000841), am.bkj(1513000852), am.bkj(1513000817), am.bkj(1513000784), am.bkj(1513000754), am.bkj(
			1513000709), am.bkj(1513000185), am.bkj(1513000154), am.bkj(1513000124), am.bkj(1513000092), am.bkj(1513000058), am.bkj(
			1513000028), am.bkj(1512999987), am.bkj(1512999954), am.bkj(1513000434), am.bkj(1513000413), am.bkj(1513000359), am.bkj(
			1513000326), am.bkj(1513000313), am.bkj(1513000286), am.bkj(1513000224), am.bkj(1513000196), am.bkj(1512997612), am.bkj(
			1512997578), am.bkj(1512997590), am.bkj(1512997552), am.bkj(1512997534), am.bkj(1512997501), am.bkj(1512997418), am.bkj(
			1512997426), am.bkj(1512997400), am.bkj(1512997862), am.bkj(1512997850), am.bkj(1512997801), am.bkj(1512997768), am.bkj(
			1512997777), am.bkj(1512997757), am.bkj(1512997697), am.bkj(1512997679), am.bkj(1512997643), am.bkj(1512997650), am.bkj(
			1512997111), am.bkj(1512997087), am.bkj(1512997025), am.bkj(1512996992), am.bkj(1512996962), am.bkj(1512996938), am.bkj(
			1512996948), am.bkj(1512996919), am.bkj(1512996887), am.bkj(1512997366), am.bkj(1512997341), am.bkj(1512997308)
		};

		/// <summary>
		/// Lists element classes as Type objects obtained with typeof, so building this array does
		/// not depend on any runtime decoding and cannot fail the way the string table can.
		/// Comparing a Type taken from an object's GetType with these entries matches only the
		/// exact class. A subclass of a listed type does not compare equal to its base entry. The
		/// two tree-node entries are closed generics over Element, so they equal only
		/// NameTreeNodeElement&lt;Element&gt; and NumberTreeNodeElement&lt;Element&gt;. The open
		/// generic definitions, and versions closed over any other type argument, do not match
		/// them. As with the string table, readonly protects only the field reference, so
		/// individual entries can still be replaced. Any change here that shifts positions must
		/// keep in step with any code or table that relies on the index of an entry.
		/// </summary>
		public static readonly Type[] sClassTypes = new Type[]{typeof(StreamElement), typeof(LzwParametersElement), typeof(FlateParametersElement),
			typeof(CcittParametersElement), typeof(Jbig2ParametersElement), typeof(DctParametersElement), typeof(CryptParametersElement),
			typeof(FileTrailerElement), typeof(ObjectStreamElement), typeof(CrossReferenceStreamElement), typeof(StandardEncryptionElement)
			, typeof(PublicKeyEncryptionElement), typeof(EncryptedPayloadElement), typeof(PublicKeyCryptFilterElement), typeof(CatalogElement
			), typeof(ExtensionsElement), typeof(PageTreeNodeElement), typeof(PageObjectElement), typeof(NameDictionaryElement), typeof(
			ResourceElement), typeof(Type0FunctionElement), typeof(Type2FunctionElement), typeof(Type3FunctionElement), typeof(
			Type4FunctionElement), typeof(FullFileSpecificationElement), typeof(EmbeddedFileSetElement), typeof(RelatedFileSetElement),
			typeof(EmbeddedFileStreamElement), typeof(EmbeddedFileParameterElement), typeof(MacOSFileInformationElement), typeof(
			CollectionItemElement), typeof(CollectionSubItemElement), typeof(DeveloperExtensionsElement), typeof(GraphicsStateParameterElement
			), typeof(CalGrayColorSpaceAttributesElement), typeof(CalRGBColorSpaceAttributesElement), typeof(LabColorSpaceAttributesElement
			), typeof(ICCProfileStreamElement), typeof(DeviceNColorSpaceAttributesElement), typeof(DeviceNProcessElement), typeof(
			DeviceNMixingHintsElement), typeof(Type1PatternElement), typeof(Type2PatternElement), typeof(Type1ShadingElement), typeof(
			Type2ShadingElement), typeof(Type3ShadingElement), typeof(Type4ShadingElement), typeof(Type5ShadingElement), typeof(
			Type6ShadingElement), typeof(Type7ShadingElement), typeof(PostScriptXObjectElement), typeof(ImageXObjectElement), typeof(
			AlternateImageElement), typeof(ReferenceElement), typeof(OptionalContentGroupElement), typeof(OptionalContentMembershipElement
			), typeof(OptionalContentPropertiesElement), typeof(OptionalContentConfigElement), typeof(OptionalContentUsageElement), typeof(
			OptionalContentUsageCreatorElement), typeof(OptionalContentUsageLanguageElement), typeof(
			OptionalContentUsageExportElement), typeof(OptionalContentUsageZoomElement), typeof(OptionalContentUsagePrintElement), typeof(
			OptionalContentUsageViewElement), typeof(OptionalContentUsageUserElement), typeof(OptionalContentUsagePageElement), typeof(
			UsageApplicationElement), typeof(Type1FontElement), typeof(TrueTypeFontElement), typeof(Type3FontElement), typeof(
			EncodingElement), typeof(CIDSystemInfoElement), typeof(CIDFontElement), typeof(CMapStreamElement), typeof(Type0FontElement), 
			typeof(FontDescriptorElement), typeof(EmbeddedFontStreamElement), typeof(Type1HalftoneElement), typeof(Type6HalftoneElement
			), typeof(Type10HalftoneElement), typeof(Type16HalftoneElement), typeof(Type5HalftoneElement), typeof(SoftMaskElement), 
			typeof(GroupAttributesElement), typeof(ViewerPreferencesElement), typeof(OutlineElement), typeof(OutlineItemElement), typeof(
			CollectionElement), typeof(CollectionColorsElement), typeof(CollectionSplitElement), typeof(FolderElement), typeof(
			NavigatorElement), typeof(CollectionSchemaElement), typeof(CollectionFieldElement), typeof(CollectionSortElement), typeof(
			PageLabelElement), typeof(ThreadElement), typeof(BeadElement), typeof(TransitionElement), typeof(NavigationNodeElement), 
			typeof(BorderStyleElement), typeof(BorderEffectElement), typeof(AppearanceElement), typeof(ProjectionAnnotationElement),
			typeof(RichMediaAnnotationElement), typeof(RichMediaSettingsElement), typeof(RichMediaActivationElement), typeof(
			RichMediaDeactivationElement), typeof(RichMediaAnimationElement), typeof(RichMediaPresentationElement), typeof(
			RichMediaWindowElement), typeof(RichMediaDimensionsElement), typeof(RichMediaPositionElement), typeof(
			RichMediaContentElement), typeof(RichMediaConfigElement), typeof(RichMediaInstanceElement), typeof(RichMediaParamsElement),
			typeof(CuePointElement), typeof(ViewParamsElement), typeof(TextAnnotationElement), typeof(LinkAnnotationElement), typeof(
			FreeTextAnnotationElement), typeof(LineAnnotationElement), typeof(SquareAnnotationElement), typeof(CircleAnnotationElement),
			typeof(PolygonAnnotationElement), typeof(PolylineAnnotationElement), typeof(TextMarkupAnnotationElement), typeof(
			CaretAnnotationElement), typeof(RubberStampAnnotationElement), typeof(InkAnnotationElement), typeof(PopUpAnnotationElement),
			typeof(FileAttachmentAnnotationElement), typeof(SoundAnnotationElement), typeof(MovieAnnotationElement), typeof(
			ScreenAnnotationElement), typeof(WidgetAnnotationElement), typeof(PaperMetaDataGenerationParametersElement), typeof(
			AppearanceCharacteristicsElement), typeof(WatermarkAnnotationElement), typeof(FixedPrintElement), typeof(
			RedactionAnnotationElement), typeof(AnnotationAdditionalActionsElement), typeof(PageObjectAdditionalActionsElement), typeof(
			FormFieldAdditionalActionsElement), typeof(DocumentCatalogAdditionalActionsElement), typeof(GoToActionElement), typeof(
			RemoteGoToActionElement), typeof(EmbeddedGoToActionElement), typeof(DocumentPartGoToActionElement), typeof(
			RichMediaExecuteActionElement), typeof(RichMediaCommandElement), typeof(TargetElement), typeof(LaunchActionElement), typeof(
			WindowsLaunchParameterElement), typeof(ThreadActionElement), typeof(UriActionElement), typeof(CatalogUriElement), typeof(
			SoundActionElement), typeof(MovieActionElement), typeof(HideActionElement), typeof(NamedActionElement), typeof(
			SetOcgStateActionElement), typeof(RenditionActionElement), typeof(TransitionActionElement), typeof(GoTo3DViewActionElement),
			typeof(JavaScriptActionElement), typeof(InteractiveFormElement), typeof(PushbuttonFieldElement), typeof(CheckboxFieldElement), 
			typeof(RadioFieldElement), typeof(TextFieldElement), typeof(ListFieldElement), typeof(ComboFieldElement), typeof(
			SignatureFieldElement), typeof(SignatureFieldLockElement), typeof(SignatureFieldSeedValueElement), typeof(
			SignatureFieldTimeStampElement), typeof(CertificateSeedValueElement), typeof(SubmitFormActionElement), typeof(
			ResetFormActionElement), typeof(ImportDataActionElement), typeof(FDFElement), typeof(FDFJavaScriptElement), typeof(
			FDFFieldElement), typeof(IconFitElement), typeof(FDFPageElement), typeof(FDFTemplateElement), typeof(
			FDFNamedPageReferenceElement), typeof(SignatureElement), typeof(SignatureReferenceElement), typeof(
			DocMDPTransformParametersElement), typeof(UrTransformParametersElement), typeof(FieldMDPTransformParametersElement), typeof(
			PermissionsElement), typeof(DocumentSecurityStoreElement), typeof(SignatureValidationRelatedInformationElement), typeof(
			LegalAttestationElement), typeof(ViewportElement), typeof(RectilinearMeasureElement), typeof(GeospatialMeasureElement), 
			typeof(ProjectedCoordinateSystemElement), typeof(GeographicCoordinateSystemElement), typeof(PointDataElement), typeof(
			NumberFormatElement), typeof(RequirementElement), typeof(RequirementHandlerElement), typeof(RenditionMhBeElement), typeof(
			MediaCriteriaElement), typeof(MinimumBitDepthElement), typeof(MinimumScreenSizeElement), typeof(MediaRenditionElement), 
			typeof(SelectorRenditionElement), typeof(MediaClipDataElement), typeof(MediaPermissionsElement), typeof(
			MediaClipDataMhBeElement), typeof(MediaClipSectionElement), typeof(MediaClipSectionMhBeElement), typeof(
			MediaPlayParametersElement), typeof(MediaPlayParametersMhBeElement), typeof(MediaDurationElement), typeof(
			MediaScreenParametersElement), typeof(MediaScreenParametersMhBeElement), typeof(FloatingWindowParametersElement), typeof(
			MediaOffsetTimeElement), typeof(MediaOffsetFrameElement), typeof(MediaOffsetMarkerElement), typeof(TimespanElement), typeof(
			MediaPlayersElement), typeof(MediaPlayerInfoElement), typeof(SoftwareIdentifierElement), typeof(SoundObjectStreamElement), 
			typeof(MovieElement), typeof(MovieActivationElement), typeof(SlideshowElement), typeof(D3DAnnotationElement), typeof(
			D3DActivationElement), typeof(D3DStreamElement), typeof(D3DAnimationStyleElement), typeof(D3DReferenceElement), typeof(
			D3DViewElement), typeof(ProjectionElement), typeof(D3DBackgroundElement), typeof(RenderModeElement), typeof(
			D3DLightingSchemeElement), typeof(D3DCrossSectionElement), typeof(D3DNodeElement), typeof(D3DUnitsElement), typeof(
			D3DLinearMeasurementElement), typeof(D3DPerpendicularMeasurementElement), typeof(D3DAngularMeasurementElement), typeof(
			D3DRadialMeasurementElement), typeof(D3DCommentNoteElement), typeof(D3DAnnotationExternalDataElement), typeof(
			MetadataStreamElement), typeof(DocumentInformationElement), typeof(PagePieceDataElement), typeof(MarkInformationElement), 
			typeof(StructureTreeRootElement), typeof(StructureElementElement), typeof(NamespaceElement), typeof(
			MarkedContentReferenceElement), typeof(ObjectReferenceElement), typeof(UserPropertiesAttributesElement), typeof(
			ArtifactAttributesElement), typeof(UserPropertyElement), typeof(StandardLayoutAttributesElement), typeof(
			WebCaptureInformationElement), typeof(WebCapturePageSetElement), typeof(WebCaptureImageSetElement), typeof(
			SourceInformationElement), typeof(UrlAliasElement), typeof(WebCaptureCommandElement), typeof(
			WebCaptureCommandSettingsElement), typeof(BoxColorInformationElement), typeof(BoxStyleElement), typeof(
			PrintersMarkAnnotationElement), typeof(SeparationElement), typeof(OutputIntentElement), typeof(OutputProfilesElement), 
			typeof(DocumentPartRootElement), typeof(DocumentPartElement), typeof(TrapNetworkAnnotationElement), typeof(
			TrapNetworkAppearanceStreamElement), typeof(OpiVersionElement), typeof(Version13OpiElement), typeof(Version20OpiElement), 
			typeof(LinearizationParameterElement), typeof(ColorElement), typeof(DestinationActionElement), typeof(DestinationElement), 
			typeof(LinkAttributesElement), typeof(MatrixElement), typeof(NameTreeNodeElement<Element>), typeof(
			NumberTreeNodeElement<Element>), typeof(RectangleElement), typeof(StringFileSpecificationElement), typeof(
			TextStreamElement), typeof(TreeNodeElement), typeof(CalGrayColorSpaceElement), typeof(CalRGBColorSpaceElement), typeof(
			ColorSpaceElement), typeof(DeviceColorSpaceElement), typeof(DeviceNColorSpaceElement), typeof(ICCBasedColorSpaceElement), 
			typeof(IndexedColorSpaceElement), typeof(LabColorSpaceElement), typeof(PatternColorSpaceElement), typeof(
			SeparationColorSpaceElement)};
	}
}
