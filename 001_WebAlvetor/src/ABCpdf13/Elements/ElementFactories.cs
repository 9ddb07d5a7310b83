/*
 * Chooses the typed Element subclass that wraps an atom held by a host IndirectObject.
 * AutodetectFactory is the general entry point: it resolves the atom, checks its kind and then a
 * fixed sequence of dictionary entries, and returns the first class whose test matches. If none
 * matches, it tries a stream wrapper, then the key-signature guess in AutoguessFactory, then a
 * plain Element. The other factories narrow the choice for one context, such as form fields,
 * structure tree kids, color spaces, measures or destinations, and several of them call
 * AutodetectFactory and filter or adjust its result. The only shared state is a static cache from
 * dictionary key signatures to the class that AutoguessFactory settled on, or to null when it
 * found none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;
using System.Diagnostics;

using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
	/// <summary>
	/// Provides generic methods to create well-formatted elements from their definition types
	/// </summary>
	public static class ElementFactories {
		/// <summary>
		/// Maps a dictionary's joined key list to the Element type AutoguessFactory chose for it,
		/// or to null when no candidate fitted, so that later dictionaries with the same signature
		/// skip the full scan over every candidate class.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		static Cache<string, Type> sTypeCache = new Cache<string, Type>(1000);

		/// <summary>
		/// Implement most well-formatted decoders
		/// </summary>
		public static Element AutodetectFactory(Atom atom, IndirectObject host, object reference) {
			// Tests run on the resolved value, but every constructor below is given the original
			// atom and host, not atomOut.
			Atom atomOut = host.Resolve(atom);
			// A number is never given a specialised type.
			if (atomOut is NumAtom) return new Element(atom, host);
			if (atomOut is NameAtom) {
				NameAtom n1 = (NameAtom)atomOut;
				// A name becomes a color space element only when ColorSpaceElement recognises it;
				// any other name stays a plain Element.
				if (ColorSpaceElement.GetColorSpaceType(host, n1) != ColorSpaceType.Unknown) return ColorSpaceFactory(atom, host, reference);
				return new Element(atom, host);
			}
			// Arrays are tried as a color space first, then as a destination; if neither matches,
			// the array becomes a generic ArrayElement<Element>.
			if (atomOut is ArrayAtom) {
				ArrayAtom n1 = (ArrayAtom)atomOut;
				if (ColorSpaceElement.GetColorSpaceType(host, n1) != ColorSpaceType.Unknown) return ColorSpaceFactory(atom, host, reference);
				if (DestinationElement.GetDestinationType(n1, host) != DestinationType.Unknown) return new DestinationElement(atom, host);
				return new ArrayElement<Element>(atom, host);
			}
			else if (atomOut is DictAtom) {
				DictAtom n1 = (DictAtom)atomOut;
				NameAtom na;
				string s;
				// First dictionary test: a name under this key is compared against each value in
				// turn and the first equal one decides the class. If the entry is missing or no
				// value matches, control falls through to the later key tests rather than
				// returning.
				if ((na = host.Resolve(n1[am.bkj(1512978064)]) as NameAtom) != null) {
					s = na.Text;
					if (s == am.bkj(1512998573)) return new CryptParametersElement(atom, host);
					if (s == am.bkj(1513013015)) return new ObjectStreamElement(atom, host);
					if (s == am.bkj(1512997206)) return new CrossReferenceStreamElement(atom, host);
					if (s == am.bkj(1512997124)) return new PublicKeyCryptFilterElement(atom, host);
					if (s == am.bkj(1512991152)) return new CatalogElement(atom, host);
					if (s == am.bkj(1512991526)) return new ExtensionsElement(atom, host);
					if (s == am.bkj(1512991566)) return new PageTreeNodeElement(atom, host);
					if (s == am.bkj(1512994332)) return new PageObjectElement(atom, host);
					if (s == am.bkj(1513012280)) return new FileSpecificationElement(atom, host);
					if (s == am.bkj(1512979251)) return new EmbeddedFileStreamElement(atom, host);
					if (s == am.bkj(1512992248)) return new CollectionItemElement(atom, host);
					if (s == am.bkj(1512992098)) return new CollectionSubItemElement(atom, host);
					if (s == am.bkj(1513012120)) return new DeveloperExtensionsElement(atom, host);
					if (s == am.bkj(1512977546)) return new GraphicsStateParameterElement(atom, host);
					if (s == am.bkj(1512993940)) return new OptionalContentGroupElement(atom, host);
					if (s == am.bkj(1513012385)) return new OptionalContentMembershipElement(atom, host);
					if (s == am.bkj(1512964595)) return new EncodingElement(atom, host);
					if (s == am.bkj(1512991710)) return new CMapStreamElement(atom, host);
					if (s == am.bkj(1512964450)) return new FontDescriptorElement(atom, host);
					if (s == am.bkj(1512975231)) return new SoftMaskElement(atom, host);
					if (s == am.bkj(1513012268)) return new GroupAttributesElement(atom, host);
					if (s == am.bkj(1512990871)) return new OutlineElement(atom, host);
					if (s == am.bkj(1512990923)) return new CollectionElement(atom, host);
					if (s == am.bkj(1513012448)) return new FolderElement(atom, host);
					if (s == am.bkj(1512992205)) return new CollectionSchemaElement(atom, host);
					if (s == am.bkj(1512991834)) return new CollectionFieldElement(atom, host);
					if (s == am.bkj(1512992212)) return new CollectionSortElement(atom, host);
					if (s == am.bkj(1513012493)) return new PageLabelElement(atom, host);
					if (s == am.bkj(1512993136)) return new ThreadElement(atom, host);
					if (s == am.bkj(1512991394)) return new BeadElement(atom, host);
					if (s == am.bkj(1512993131)) return new TransitionElement(atom, host);
					if (s == am.bkj(1513012335)) return new NavigationNodeElement(atom, host);
					if (s == am.bkj(1512964962)) return new BorderStyleElement(atom, host);
					if (s == am.bkj(1513012615)) return new RichMediaSettingsElement(atom, host);
					if (s == am.bkj(1513012519)) return new RichMediaActivationElement(atom, host);
					if (s == am.bkj(1513009746)) return new RichMediaDeactivationElement(atom, host);
					if (s == am.bkj(1513009690)) return new RichMediaAnimationElement(atom, host);
					if (s == am.bkj(1513009726)) return new RichMediaPresentationElement(atom, host);
					if (s == am.bkj(1513009802)) return new RichMediaWindowElement(atom, host);
					if (s == am.bkj(1513012591)) return new RichMediaPositionElement(atom, host);
					if (s == am.bkj(1513009905)) return new RichMediaContentElement(atom, host);
					if (s == am.bkj(1513013002)) return new RichMediaConfigElement(atom, host);
					if (s == am.bkj(1513012599)) return new RichMediaInstanceElement(atom, host);
					if (s == am.bkj(1513009820)) return new RichMediaParamsElement(atom, host);
					if (s == am.bkj(1512998533)) return new CuePointElement(atom, host);
					if (s == am.bkj(1513010120)) return new PaperMetaDataGenerationParametersElement(atom, host);
					if (s == am.bkj(1513012345)) return new FixedPrintElement(atom, host);
					if (s == am.bkj(1513009880)) return new RichMediaCommandElement(atom, host);
					if (s == am.bkj(1513012708)) return new SignatureFieldLockElement(atom, host);
					if (s == am.bkj(1513010072)) return new SignatureFieldSeedValueElement(atom, host);
					if (s == am.bkj(1512992591)) return new CertificateSeedValueElement(atom, host);
					if (s == am.bkj(1513009901)) return new SignatureElement(atom, host);
					if (s == am.bkj(1513012477)) return new SignatureReferenceElement(atom, host);
					if (s == am.bkj(1513012250)) return new ViewportElement(atom, host);
					if (s == am.bkj(1513012430)) return new ProjectedCoordinateSystemElement(atom, host);
					if (s == am.bkj(1513012443)) return new GeographicCoordinateSystemElement(atom, host);
					if (s == am.bkj(1513012436)) return new PointDataElement(atom, host);
					if (s == am.bkj(1513012683)) return new NumberFormatElement(atom, host);
					if (s == am.bkj(1513012363)) return new RequirementElement(atom, host);
					if (s == am.bkj(1513012302)) return new RequirementHandlerElement(atom, host);
					if (s == am.bkj(1513010140)) return new MediaCriteriaElement(atom, host);
					if (s == am.bkj(1513012377)) return new MinimumBitDepthElement(atom, host);
					if (s == am.bkj(1513010080)) return new MinimumScreenSizeElement(atom, host);
					if (s == am.bkj(1513009827)) return new MediaPermissionsElement(atom, host);
					if (s == am.bkj(1513009766)) return new MediaPlayParametersElement(atom, host);
					if (s == am.bkj(1513010100)) return new MediaDurationElement(atom, host);
					if (s == am.bkj(1513012575)) return new MediaScreenParametersElement(atom, host);
					if (s == am.bkj(1513012235)) return new FloatingWindowParametersElement(atom, host);
					if (s == am.bkj(1513012245)) return new TimespanElement(atom, host);
					if (s == am.bkj(1513012702)) return new MediaPlayersElement(atom, host);
					if (s == am.bkj(1513009736)) return new MediaPlayerInfoElement(atom, host);
					if (s == am.bkj(1513010147)) return new SoftwareIdentifierElement(atom, host);
					if (s == am.bkj(1512993207)) return new SoundObjectStreamElement(atom, host);
					if (s == am.bkj(1513012509)) return new SlideshowElement(atom, host);
					// The same value appears under the second key, where it yields
					// D3DAnnotationElement instead, so the key it is found under decides the
					// class, not the value alone.
					if (s == am.bkj(1512998092)) return new D3DStreamElement(atom, host);
					if (s == am.bkj(1512998720)) return new D3DAnimationStyleElement(atom, host);
					if (s == am.bkj(1512998259)) return new D3DReferenceElement(atom, host);
					if (s == am.bkj(1513011758)) return new D3DViewElement(atom, host);
					if (s == am.bkj(1512998075)) return new D3DBackgroundElement(atom, host);
					if (s == am.bkj(1513012653)) return new RenderModeElement(atom, host);
					if (s == am.bkj(1512997991)) return new D3DLightingSchemeElement(atom, host);
					if (s == am.bkj(1512998034)) return new D3DCrossSectionElement(atom, host);
					if (s == am.bkj(1512998327)) return new D3DNodeElement(atom, host);
					if (s == am.bkj(1512990833)) return new MetadataStreamElement(atom, host);
					if (s == am.bkj(1512990780)) return new StructureTreeRootElement(atom, host);
					if (s == am.bkj(1513012319)) return new StructureElementElement(atom, host);
					if (s == am.bkj(1513009915)) return new MarkedContentReferenceElement(atom, host);
					if (s == am.bkj(1513012412)) return new ObjectReferenceElement(atom, host);
					if (s == am.bkj(1513012656)) return new OutputIntentElement(atom, host);
				}
				// Second dictionary test, reached only when the first key was absent or unmatched,
				// so a dictionary matching both keys is typed by the first.
				if ((na = host.Resolve(n1[am.bkj(1512964490)]) as NameAtom) != null) {
					s = na.Text;
					if (s == am.bkj(1512967367)) return new PostScriptXObjectElement(atom, host);
					if (s == am.bkj(1512994465)) return new ImageXObjectElement(atom, host);
					if (s == am.bkj(1512987384)) return new FormXObjectElement(atom, host);
					if (s == am.bkj(1512964484)) return new Type1FontElement(atom, host);
					// Two different values both give Type1FontElement, just as the two
					// CIDFontElement values below share one class.
					if (s == am.bkj(1512964496)) return new Type1FontElement(atom, host);
					if (s == am.bkj(1512984484)) return new TrueTypeFontElement(atom, host);
					if (s == am.bkj(1513010030)) return new Type3FontElement(atom, host);
					if (s == am.bkj(1512979502)) return new CIDFontElement(atom, host);
					if (s == am.bkj(1512979517)) return new CIDFontElement(atom, host);
					if (s == am.bkj(1513010042)) return new Type0FontElement(atom, host);
					if (s == am.bkj(1512993927)) return new ProjectionAnnotationElement(atom, host);
					if (s == am.bkj(1513009926)) return new RichMediaAnnotationElement(atom, host);
					if (s == am.bkj(1512980017)) return new TextAnnotationElement(atom, host);
					if (s == am.bkj(1512976252)) return new LinkAnnotationElement(atom, host);
					if (s == am.bkj(1513010005)) return new FreeTextAnnotationElement(atom, host);
					if (s == am.bkj(1513010014)) return new LineAnnotationElement(atom, host);
					if (s == am.bkj(1513009366)) return new SquareAnnotationElement(atom, host);
					if (s == am.bkj(1512992551)) return new CircleAnnotationElement(atom, host);
					if (s == am.bkj(1513009340)) return new PolygonAnnotationElement(atom, host);
					if (s == am.bkj(1513009956)) return new PolylineAnnotationElement(atom, host);
					// Four different values all give TextMarkupAnnotationElement.
					if (s == am.bkj(1513009942)) return new TextMarkupAnnotationElement(atom, host);
					if (s == am.bkj(1513009382)) return new TextMarkupAnnotationElement(atom, host);
					if (s == am.bkj(1513009975)) return new TextMarkupAnnotationElement(atom, host);
					if (s == am.bkj(1513009398)) return new TextMarkupAnnotationElement(atom, host);
					if (s == am.bkj(1513010038)) return new RubberStampAnnotationElement(atom, host);
					if (s == am.bkj(1512991591)) return new CaretAnnotationElement(atom, host);
					if (s == am.bkj(1513009304)) return new InkAnnotationElement(atom, host);
					if (s == am.bkj(1512993931)) return new PopUpAnnotationElement(atom, host);
					if (s == am.bkj(1513009260)) return new FileAttachmentAnnotationElement(atom, host);
					// This value is also tested under the first and third keys, giving
					// SoundObjectStreamElement and SoundActionElement there; which one is built
					// depends on which key is checked first.
					if (s == am.bkj(1512993207)) return new SoundAnnotationElement(atom, host);
					if (s == am.bkj(1512993155)) return new MovieAnnotationElement(atom, host);
					if (s == am.bkj(1512994715)) return new ScreenAnnotationElement(atom, host);
					if (s == am.bkj(1512976342)) return new WidgetAnnotationElement(atom, host);
					if (s == am.bkj(1513009350)) return new WatermarkAnnotationElement(atom, host);
					if (s == am.bkj(1513009315)) return new RedactionAnnotationElement(atom, host);
					if (s == am.bkj(1513010065)) return new RectilinearMeasureElement(atom, host);
					if (s == am.bkj(1512998134)) return new GeospatialMeasureElement(atom, host);
					if (s == am.bkj(1513009986)) return new PointDataElement(atom, host);
					if (s == am.bkj(1512998892)) return new SlideshowElement(atom, host);
					if (s == am.bkj(1512998092)) return new D3DAnnotationElement(atom, host);
					if (s == am.bkj(1512966457)) return new D3DBackgroundElement(atom, host);
					if (s == am.bkj(1512998348)) return new D3DLinearMeasurementElement(atom, host);
					if (s == am.bkj(1512998272)) return new D3DPerpendicularMeasurementElement(atom, host);
					if (s == am.bkj(1512998781)) return new D3DAngularMeasurementElement(atom, host);
					if (s == am.bkj(1512998245)) return new D3DRadialMeasurementElement(atom, host);
					if (s == am.bkj(1512998070)) return new D3DCommentNoteElement(atom, host);
					if (s == am.bkj(1512998099)) return new D3DAnnotationExternalDataElement(atom, host);
					if (s == am.bkj(1513009302)) return new MetadataStreamElement(atom, host);
					if (s == am.bkj(1513009265)) return new PrintersMarkAnnotationElement(atom, host);
					if (s == am.bkj(1513009294)) return new TrapNetworkAnnotationElement(atom, host);
					if (s == am.bkj(1512979336)) return new DeviceNColorSpaceAttributesElement(atom, host);
					if (s == am.bkj(1513012054)) return new DeviceNColorSpaceAttributesElement(atom, host);
				}
				// Third dictionary test, tried after both earlier name keys fail to match.
				if ((na = host.Resolve(n1[am.bkj(1512988249)]) as NameAtom) != null) {
					s = na.Text;
					if (s == am.bkj(1513009223)) return new GroupAttributesElement(atom, host);
					if (s == am.bkj(1512993221)) return new GoToActionElement(atom, host);
					if (s == am.bkj(1512993199)) return new RemoteGoToActionElement(atom, host);
					if (s == am.bkj(1512993211)) return new EmbeddedGoToActionElement(atom, host);
					if (s == am.bkj(1512993127)) return new LaunchActionElement(atom, host);
					if (s == am.bkj(1512993136)) return new ThreadActionElement(atom, host);
					if (s == am.bkj(1512993118)) return new UriActionElement(atom, host);
					if (s == am.bkj(1512993207)) return new SoundActionElement(atom, host);
					if (s == am.bkj(1512993155)) return new MovieActionElement(atom, host);
					if (s == am.bkj(1512993232)) return new HideActionElement(atom, host);
					if (s == am.bkj(1512993183)) return new NamedActionElement(atom, host);
					if (s == am.bkj(1512993108)) return new SubmitFormActionElement(atom, host);
					if (s == am.bkj(1512994536)) return new ResetFormActionElement(atom, host);
					if (s == am.bkj(1512993061)) return new ImportDataActionElement(atom, host);
					if (s == am.bkj(1512993034)) return new JavaScriptActionElement(atom, host);
					if (s == am.bkj(1512994504)) return new SetOcgStateActionElement(atom, host);
					if (s == am.bkj(1512994552)) return new RenditionActionElement(atom, host);
					if (s == am.bkj(1512993131)) return new TransitionActionElement(atom, host);
					if (s == am.bkj(1512993051)) return new GoTo3DViewActionElement(atom, host);
					if (s == am.bkj(1512994526)) return new RichMediaExecuteActionElement(atom, host);
					if (s == am.bkj(1513009634)) return new RequirementElement(atom, host);
					if (s == am.bkj(1513009610)) return new MediaRenditionElement(atom, host);
					if (s == am.bkj(1513009603)) return new SelectorRenditionElement(atom, host);
					if (s == am.bkj(1513009194)) return new MediaClipDataElement(atom, host);
					if (s == am.bkj(1513009184)) return new MediaClipSectionElement(atom, host);
					// These four literal single-letter names are compared directly rather than
					// through am.bkj.
					if (s == "T") return new MediaOffsetTimeElement(atom, host);
					if (s == "F") return new MediaOffsetFrameElement(atom, host);
					if (s == "M") return new MediaOffsetMarkerElement(atom, host);
					if (s == "S") return new TimespanElement(atom, host);
					if (s == am.bkj(1513009214)) return new WebCapturePageSetElement(atom, host);
					if (s == am.bkj(1513009204)) return new WebCaptureImageSetElement(atom, host);
					// Three values all give OutputIntentElement, which the first key can also
					// produce.
					if (s == am.bkj(1513009582)) return new OutputIntentElement(atom, host);
					if (s == am.bkj(1513009154)) return new OutputIntentElement(atom, host);
					if (s == am.bkj(1513009170)) return new OutputIntentElement(atom, host);
				}
				// The numeric tests only fire for the listed values. For example, a value of 1
				// here matches no case, so the switch exits and the pattern, shading and halftone
				// tests are tried next.
				if (host.Resolve(n1[am.bkj(1513009593)]) is NumAtom) {
					switch (((NumAtom)host.Resolve(n1[am.bkj(1513009593)])).Num) {
						case 0: return new Type0FunctionElement(atom, host);
						case 2: return new Type2FunctionElement(atom, host);
						case 3: return new Type3FunctionElement(atom, host);
						case 4: return new Type4FunctionElement(atom, host);
					}
				}
				// Only values 1 and 2 are handled here; any other number falls through.
				if (host.Resolve(n1[am.bkj(1513009548)]) is NumAtom) {
					switch (((NumAtom)host.Resolve(n1[am.bkj(1513009548)])).Num) {
						case 1: return new Type1PatternElement(atom, host);
						case 2: return new Type2PatternElement(atom, host);
					}
				}
				// Values 1 to 7 map to the matching shading class; 0 or 8 fall through.
				if (host.Resolve(n1[am.bkj(1513009554)]) is NumAtom) {
					switch (((NumAtom)host.Resolve(n1[am.bkj(1513009554)])).Num) {
						case 1: return new Type1ShadingElement(atom, host);
						case 2: return new Type2ShadingElement(atom, host);
						case 3: return new Type3ShadingElement(atom, host);
						case 4: return new Type4ShadingElement(atom, host);
						case 5: return new Type5ShadingElement(atom, host);
						case 6: return new Type6ShadingElement(atom, host);
						case 7: return new Type7ShadingElement(atom, host);
					}
				}
				// Only values 1, 5, 6, 10 and 16 select a halftone class.
				if (host.Resolve(n1[am.bkj(1513009504)]) is NumAtom) {
					switch (((NumAtom)host.Resolve(n1[am.bkj(1513009504)])).Num) {
						case 1: return new Type1HalftoneElement(atom, host);
						case 5: return new Type5HalftoneElement(atom, host);
						case 6: return new Type6HalftoneElement(atom, host);
						case 10: return new Type10HalftoneElement(atom, host);
						case 16: return new Type16HalftoneElement(atom, host);
					}
				}
				// These eleven values are the same set that AttributesElementFactory maps to
				// StandardLayoutAttributesElement; adding a value to only one of the lists makes
				// the two factories disagree.
				if ((na = host.Resolve(n1[am.bkj(1512994265)]) as NameAtom) != null) {
					s = na.Text;
					if (s == am.bkj(1513009527)) return new UserPropertiesAttributesElement(atom, host);
					if ((s == am.bkj(1513009496)) || (s == am.bkj(1513009451)) || (s == am.bkj(1513009466))
						|| (s == am.bkj(1513009461)) || (s == am.bkj(1513009412)) || (s == am.bkj(1513009431))
						|| (s == am.bkj(1513010919)) || (s == am.bkj(1512994257)) || (s == am.bkj(1512979980))
						|| (s == am.bkj(1512994210)) || (s == am.bkj(1512994227))) return new StandardLayoutAttributesElement(atom, host);
				}
				NumAtom numVersion;
				// The number is compared in its NumAtom.ToString text form, so the result depends
				// on how that method formats it.
				if ((numVersion = host.Resolve(n1[am.bkj(1512991578)]) as NumAtom) != null) {
					string sVersion = numVersion.ToString();
					if (sVersion == am.bkj(1513010935)) return new Version13OpiElement(atom, host);
					if (sVersion == am.bkj(1513010893)) return new Version20OpiElement(atom, host);
				}
				// Only the presence of a numeric entry under this key is checked; its value does
				// not matter.
				if (host.Resolve(n1[am.bkj(1513010907)]) as NumAtom != null) return new LinearizationParameterElement(atom, host);
			}
			// Reached by dictionaries that matched no test and by other atom kinds such as
			// strings; anything whose resolved object is a StreamObject gets the generic stream
			// wrapper.
			if (host.ResolveObj(atom) as StreamObject != null) return new StreamElement(atom, host);
			// AutoguessFactory returns null for non-dictionaries and small dictionaries, so those
			// fall to the plain Element below.
			Element elementOut = AutoguessFactory(atom, host, reference);
			if (elementOut != null) return elementOut;
			// Final fallback, so a non-null element is produced even for atoms no test recognises.
			return new Element(atom, host);
		}

		/// <summary>
		/// Guesses a class for an untyped dictionary by trying each candidate in
		/// Constants.sClassTypes: a candidate is kept only if Assign succeeds, every present entry
		/// has a non-zero entry version for it, and all of its required entries are present.
		/// </summary>
		internal static Element AutoguessFactory(Atom atom, IndirectObject host, object reference) {
			DictAtom dictIn = host.Resolve(atom) as DictAtom;
			// Dictionaries with fewer than three entries are neither guessed nor cached. For
			// example, a two-entry dictionary always returns null here.
			if ((dictIn == null) || (dictIn.Count < 3)) return null;
			// The signature is the key sequence in enumeration order, so it matches another
			// dictionary only if the same keys are listed in the same order.
			string sig = string.Join(am.bkj(1512964991), dictIn.Keys);
			Type typ = null;
			if (sTypeCache.TryGetValue(sig, out typ)) { // we know what element we're using, so just do that quickly...
				// A cached null means an earlier scan of this signature found no candidate, so the
				// scan is not repeated.
				if (typ == null) return null; // ...and don't even try if we know it's bad!
				Element eX = Activator.CreateInstance(typ) as Element;
				// If the cached type cannot Assign this particular atom, control falls through to
				// the full scan, whose result is written to the cache again.
				if ((eX != null) && (eX.Assign(atom, host))) return eX;
			}
			List<Element> elsX = new List<Element>();
			for (int i = 0; i < Constants.sClassTypes.Length; i++) {
				Element el = Activator.CreateInstance(Constants.sClassTypes[i]) as Element;
				if ((el != null) && (el.Assign(atom, host))) {
					// AnyEntryOK is cleared while entries are vetted and restored only on accepted
					// candidates; rejected candidates are discarded with the flag still cleared.
					bool decoderOK = el.AnyEntryOK;
					el.AnyEntryOK = false;
					bool bOK = true;
					foreach (KeyValuePair<string, Atom> kv in el.DictAtom) {
						// A zero version from GetEntryVersion marks the entry as unknown to this
						// class and rejects the candidate at once.
						bOK = (el.GetEntryVersion(kv.Key) != (Version)0u);
						if (!bOK) break;
					}
					if (bOK) {
						List<string> lr = new List<string>();
						// The candidate must also find each of its required keys in the source
						// dictionary.
						el.GetRequiredEntries(lr);
						foreach (string r in lr) {
							bOK = dictIn.Contains(r);
							if (!bOK) break;
						}
						if (bOK) {
							el.AnyEntryOK = decoderOK;
							elsX.Add(el);
						}
					}
				}
			}
			// When several classes qualify, the earliest in Constants.sClassTypes wins, so
			// reordering that array changes which class is guessed.
			Element elOut = (elsX.Count > 0) ? elsX[0] : null;
			// Failures are cached as null too, which makes the next lookup for this signature
			// return null immediately.
			sTypeCache.Add(sig, (elOut != null) ? elOut.GetType() : null);
			return elOut;
		}

		/// <summary>
		/// Returns StandardEncryptionElement when the name under this key equals the single tested
		/// value, and PublicKeyEncryptionElement for any other name. A missing name or a
		/// non-dictionary gives null.
		/// </summary>
		internal static EncryptionElement EncryptionElementFromAtom(Atom atom, IndirectObject host, object reference) {
			Atom atomIn = host.Resolve(atom);
			if (atomIn is DictAtom) {
				DictAtom dictIn = atomIn as DictAtom;
				NameAtom n = host.Resolve(dictIn[am.bkj(1513010856)]) as NameAtom;
				if (n != null) {
					if (n.Text == am.bkj(1513017556)) return new StandardEncryptionElement(atom, host);
					return new PublicKeyEncryptionElement(atom, host);
				}
			}
			return null;
		}

		/// <summary>
		/// Never returns null: when no terminal field type can be decided, a generic FieldElement
		/// is returned.
		/// </summary>
		internal static FieldElement FieldElementFromAtom(Atom atom, IndirectObject host, object reference) {
			FieldElement f = LeafFieldFromAtom(atom, host, reference);
			if (f == null) return new FieldElement(atom, host);
			return f;
		}

		/// <summary>
		/// Returns a typed field only for a terminal field. A field with kids is terminal only if
		/// every kid is a widget annotation without a partial name of its own.
		/// </summary>
		internal static FieldElement LeafFieldFromAtom(Atom atom, IndirectObject host, object reference) {
			Atom atomIn = host.Resolve(atom);
			if (atomIn is DictAtom) {
				DictAtom dictIn = (DictAtom)atomIn, dictNow;
				Atom kids = host.Resolve(dictIn[am.bkj(1512965796)]);
				// A kids entry that is present but not an array makes the field non-terminal
				// straight away.
				bool bOK = (kids == null) || (kids is ArrayAtom);
				if (kids is ArrayAtom) {
					foreach (Atom element in (ArrayAtom)kids) {
						NameAtom subTypeX;
						// A kid that does not resolve to a dictionary raises ArgumentException
						// instead of merely rejecting the field.
						if ((dictNow = host.Resolve(element) as DictAtom) == null) throw new ArgumentException(am.bkj(1513010853));
						subTypeX = host.Resolve(dictNow[am.bkj(1512964490)]) as NameAtom;
						if (((subTypeX == null) || (subTypeX.Text != am.bkj(1512976342))) || (dictNow[am.bkj(1512991442)] != null)) {
							bOK = false;
							break;
						}
					}
				}
				if (bOK) {
					// Holds the IDs of parent objects already visited, so a parent chain that
					// loops ends the walk instead of running forever.
					HashSet<int> chk = new HashSet<int>();
					NameAtom nmTyp = null;
					NumAtom numFlags = null;
					dictNow = dictIn;
					while (dictNow != null) {
						// The type name is taken from the nearest dictionary, starting with the
						// field itself, that carries one; it is then kept while walking further
						// up.
						if (nmTyp == null) nmTyp = host.Resolve(dictNow[am.bkj(1513010832)]) as NameAtom;
						// For these two type values the flags are never read, because neither type
						// branches on flags below.
						if ((nmTyp != null) && ((nmTyp.Text == am.bkj(1513010793)) || ((nmTyp.Text == am.bkj(1513009901))))) break; // stop collecting at a type boundary
						// Flags are likewise inherited from the nearest level that has them,
						// independently of where the type name was found.
						if (numFlags == null) numFlags = host.Resolve(dictNow[am.bkj(1512992682)]) as NumAtom;
						if ((nmTyp != null) && (numFlags != null)) break; // stop seaching when both found
						// The walk moves to the object under the parent key; a missing parent or
						// an already-seen ID ends it.
						IndirectObject op = host.ResolveObj(dictNow[am.bkj(1512976456)]);
						if ((op == null) || chk.Contains(op.ID)) break; // circular reference check
						chk.Add(op.ID);
						dictNow = (DictAtom)op.Atom;
					}
					if (nmTyp != null) {
						// Absent flags count as 0, which selects CheckboxFieldElement for buttons
						// and ListFieldElement for choices.
						int flags = (numFlags != null) ? numFlags.Num : 0;
						string sTyp = nmTyp.Text;
						if (sTyp == am.bkj(1513010790)) { // it's a button
							// Bit 16 is tested before bit 15. For example, flags 98304 (65536 +
							// 32768) give a pushbutton, not a radio field.
							if ((flags & ((1 << 16))) != 0) return new PushbuttonFieldElement(atom, host);
							if ((flags & ((1 << 15))) != 0) return new RadioFieldElement(atom, host);
							return new CheckboxFieldElement(atom, host);
						}
						if (sTyp == am.bkj(1513010793)) return new TextFieldElement(atom, host); // it's text
						if (sTyp == am.bkj(1513010812)) { // it's a choice
							// Bit 17 (131072) set gives a combo field; otherwise the choice field
							// is a list.
							if ((flags & ((1 << 17))) != 0) return new ComboFieldElement(atom, host);
							return new ListFieldElement(atom, host);
						}
						if (sTyp == am.bkj(1513009901)) return new SignatureFieldElement(atom, host); // it's a signature
					}
				}
			}
			// Null here covers non-dictionaries, non-terminal fields, a missing type name and
			// unrecognised type values.
			return null;
		}

		/// <summary>
		/// Returns a WidgetAnnotationElement only for a dictionary whose subtype equals the widget
		/// value also tested in LeafFieldFromAtom; anything else gives null.
		/// </summary>
		internal static WidgetAnnotationElement WidgetFromAtom(Atom atom, IndirectObject host, object reference) {
			Atom atomIn = host.Resolve(atom);
			if (atomIn is DictAtom) {
				DictAtom dictIn = atomIn as DictAtom;
				NameAtom n = host.Resolve(dictIn[am.bkj(1512964490)]) as NameAtom;
				if ((n != null) && (n.Text == am.bkj(1512976342))) return new WidgetAnnotationElement(atom, host);
			}
			return null;
		}

		/// <summary>
		/// Runs full autodetection and keeps the result only if it is a page or page tree node; any
		/// other class is discarded as null.
		/// </summary>
		internal static Element PageOrPageNodeFactory(Atom atom, IndirectObject host, object reference) {
			Element element = AutodetectFactory(atom, host, reference);
			if ((element == null) || (element is PageObjectElement) || (element is PageTreeNodeElement)) return element;
			return null;
		}

		/// <summary>
		/// A number kid becomes a plain Element. A dictionary becomes a marked-content reference,
		/// an object reference, or a structure element when it has no type name or the structure
		/// element value. Any other type name, or any other atom kind, gives null.
		/// </summary>
		internal static Element StructureElementKidFactory(Atom atom, IndirectObject host, object reference) {
			Atom atomIn = host.Resolve(atom);
			if (atomIn is NumAtom) return new Element(atom, host);
			if (atomIn is DictAtom) {
				DictAtom dIn = (DictAtom)atomIn;
				NameAtom nmType = host.Resolve(dIn[am.bkj(1512978064)]) as NameAtom;
				string sType = (nmType != null) ? nmType.Text : null;
				if (sType == am.bkj(1513009915)) return new MarkedContentReferenceElement(atom, host);
				if (sType == am.bkj(1513012412)) return new ObjectReferenceElement(atom, host);
				if ((sType == null) || (sType == am.bkj(1513012319))) return new StructureElementElement(atom, host);
			}
			return null;
		}

		/// <summary>
		/// Dictionaries become a single structure element and arrays become an array of them; other
		/// atom kinds give null.
		/// </summary>
		internal static Element StructureElementParentTreeFactory(Atom atom, IndirectObject host, object reference) {
			Atom atomIn = host.Resolve(atom);
			if (atomIn is DictAtom) return new StructureElementElement(atom, host);
			if (atomIn is ArrayAtom) return new ArrayElement<StructureElementElement>(atom, host);
			return null;
		}

		/// <summary>
		/// Never returns null: numbers, non-dictionaries and unrecognised subtypes all fall back to
		/// a plain Element.
		/// </summary>
		internal static Element AttributesElementFactory(Atom atom, IndirectObject host, object reference) {
			NameAtom nmSubtype;
			Atom atomIn = host.Resolve(atom);
			if (atomIn is NumAtom) return new Element(atom, host);
			if (atomIn is DictAtom) {
				DictAtom dictIn = (DictAtom)atomIn;
				if ((nmSubtype = host.Resolve(dictIn[am.bkj(1512994265)]) as NameAtom) != null) {
					string nm = nmSubtype.Text;
					// This is the only factory in the class that produces LinkAttributesElement;
					// AutodetectFactory has no path to it.
					if (nm == am.bkj(1512976252)) return new LinkAttributesElement(atom, host);
					if (nm == am.bkj(1513009527)) return new UserPropertiesAttributesElement(atom, host);
					if ((nm == am.bkj(1512979980)) || (nm == am.bkj(1513009496)) || (nm == am.bkj(1513009451))
						|| (nm == am.bkj(1513009466)) || (nm == am.bkj(1513009461)) || (nm == am.bkj(1513009412))
						|| (nm == am.bkj(1513009431)) || (nm == am.bkj(1513010919)) // add all the standard tags
						|| (nm == am.bkj(1512994257))
						|| (nm == am.bkj(1512994210))
						|| (nm == am.bkj(1512994227))) return new StandardLayoutAttributesElement(atom, host);
				}
			}
			return new Element(atom, host);
		}

		/// <summary>
		/// Picks the color space class from GetColorSpaceType, with the three device kinds sharing
		/// DeviceColorSpaceElement; a type with no case here gives null.
		/// </summary>
		internal static ColorSpaceElement ColorSpaceFactory(Atom atom, IndirectObject host, object reference) {
			host.Resolve(atom);
			switch (ColorSpaceElement.GetColorSpaceType(host, atom)) {
				case ColorSpaceType.DeviceGray: case ColorSpaceType.DeviceRGB: case ColorSpaceType.DeviceCMYK: return new DeviceColorSpaceElement(atom, host);
				case ColorSpaceType.CalGray: return new CalGrayColorSpaceElement(atom, host);
				case ColorSpaceType.CalRGB: return new CalRGBColorSpaceElement(atom, host);
				case ColorSpaceType.ICCBased: return new ICCBasedColorSpaceElement(atom, host);
				case ColorSpaceType.Lab: return new LabColorSpaceElement(atom, host);
				case ColorSpaceType.Indexed: return new IndexedColorSpaceElement(atom, host);
				case ColorSpaceType.Pattern: return new PatternColorSpaceElement(atom, host);
				case ColorSpaceType.Separation: return new SeparationColorSpaceElement(atom, host);
				case ColorSpaceType.DeviceN: return new DeviceNColorSpaceElement(atom, host);
				default: return null;
			}
		}

		/// <summary>
		/// A string lookup table becomes a plain Element, and the string test is made first.
		/// Otherwise a stream is wrapped through the StreamElement constructor that takes the
		/// stream object rather than the atom and host. Anything else gives null.
		/// </summary>
		internal static Element IndexedColorSpaceLookupFactory(Atom atom, IndirectObject host, object reference) {
			if (host.Resolve(atom) is StringAtom) return new Element(atom, host);
			StreamObject sob = host.ResolveObj(atom) as StreamObject;
			if (sob != null) return new StreamElement(sob);
			return null;
		}

		/// <summary>
		/// The string form and the dictionary form of a file specification get different classes;
		/// other kinds give null.
		/// </summary>
		internal static FileSpecificationElement FileSpecificationFactory(Atom atom, IndirectObject host, object reference) {
			Atom atomIn = host.Resolve(atom);
			if (atomIn is StringAtom) return new StringFileSpecificationElement(atom, host);
			if (atomIn is DictAtom) return new FullFileSpecificationElement(atom, host);
			return null;
		}

		internal static Element RelatedFileSetFactory(Atom atom, IndirectObject host, object reference) {
			// reference must hold a boxed int. An even value expects a string and returns null for
			// anything else, while an odd value always yields an embedded file stream without
			// checking the atom. For example, 0 takes the string branch and 1 gives
			// EmbeddedFileStreamElement.
			if ((int)reference % 2 == 0) {
				Atom atomIn = host.Resolve(atom);
				if ((atomIn == null) || (atomIn is StringAtom) == false) return null;
				return new Element(atom, host);
			}
			return new EmbeddedFileStreamElement(atom, host);
		}

		internal static Element NamedDestinationFactory(Atom atom, IndirectObject host, object reference) {
			Atom atomIn = host.Resolve(atom);
			// Only a dictionary carrying an entry under this key is treated as an action; a
			// dictionary without it gives null.
			if ((atomIn is DictAtom) && (((DictAtom)atomIn)[am.bkj(1512994389)] != null)) {
				// The autodetected result is kept only if it is an ActionElement; otherwise the
				// dictionary is wrapped as a DestinationActionElement.
				Element r1 = AutodetectFactory(atom, host, reference) as ActionElement;
				if (r1 != null) return r1;
				return new DestinationActionElement(atom, host);
			}
			// An array is taken as a direct destination without checking its contents.
			if (atomIn is ArrayAtom) return new DestinationElement(atom, host);
			return null;
		}

		/// <summary>
		/// Same as AutodetectFactory, but AnyEntryOK is set to true on whatever element it returns.
		/// </summary>
		internal static Element PrivateObjectFactory(Atom atom, IndirectObject host, object reference) {
			Element x = AutodetectFactory(atom, host, reference);
			if (x != null) x.AnyEntryOK = true;
			return x;
		}

		/// <summary>
		/// Any dictionary whose subtype is not the geospatial value, including one with no subtype,
		/// becomes a rectilinear measure; non-dictionaries give null.
		/// </summary>
		internal static MeasureElement MeasureElementFactory(Atom atom, IndirectObject host, object reference) {
			Atom atomIn = host.Resolve(atom);
			if (atomIn is DictAtom) {
				DictAtom dIn = (DictAtom)atomIn;
				NameAtom nmSubtype = host.Resolve(dIn[am.bkj(1512964490)]) as NameAtom;
				if ((nmSubtype != null) && (nmSubtype.Text == am.bkj(1512998134))) return new GeospatialMeasureElement(atom, host);
				return new RectilinearMeasureElement(atom, host);
			}
			return null;
		}

		/// <summary>
		/// A dictionary whose type name equals the value AutodetectFactory maps to
		/// PageObjectElement becomes a page; every other dictionary is taken as a structure
		/// element. A number gives a plain Element, and other kinds give null.
		/// </summary>
		internal static Element DestinationTargetFactory(Atom atom, IndirectObject host, object reference) {
			Atom atomIn = host.Resolve(atom);
			if (atomIn is DictAtom) {
				DictAtom dIn = (DictAtom)atomIn;
				NameAtom nmType = host.Resolve(dIn[am.bkj(1512978064)]) as NameAtom;
				if ((nmType != null) && (nmType.Text == am.bkj(1512994332))) return new PageObjectElement(atom, host);
				return new StructureElementElement(atom, host);
			}
			if (atomIn is NumAtom) return new Element(atom, host);
			return null;
		}
	}
}
