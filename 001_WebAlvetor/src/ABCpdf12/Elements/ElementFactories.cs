/*
 * Turns a PDF object, given as an atom and the indirect object that hosts it, into the most
 * specific typed Element wrapper it can identify. AutodetectFactory is the general entry point. It
 * resolves the atom, checks its kind and, for dictionaries, a fixed sequence of telling keys.
 * Failing those, it falls back to a stream wrapper, then a key-pattern guess, and finally a plain
 * Element. AutoguessFactory tests candidate classes against a dictionary's keys and remembers the
 * outcome per key signature in a static cache shared across calls. The other factories serve slots
 * where the expected kind is narrower, and several reuse AutodetectFactory or ColorSpaceFactory.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Atoms;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Static holder for the factories; the only state is the guess cache shared by all calls to
	/// AutoguessFactory.
	/// </summary>
	public static class ElementFactories
	{
		/// <summary>
		/// Maps a dictionary's concatenated key names to the Element type AutoguessFactory chose
		/// for it, or to null when no candidate fit, so later dictionaries with the same keys skip
		/// the scan.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] static Cache<string, Type> eep = new Cache<string, Type>(1000);

		/// <summary>
		/// Dispatches on the resolved kind. Numbers and unrecognised names become plain Elements.
		/// Dictionaries are tested key by key in a fixed order and the first match wins: Type
		/// before Subtype, then S, the numeric type keys, Layout, F and Linearized. Example: /Type
		/// /Annot /Subtype /Link has no Type case, so it reaches the Subtype switch and yields a
		/// LinkAnnotationElement.
		/// </summary>
		public static Element AutodetectFactory(Atom atom, IndirectObject host, object reference)
		{
			// The tests below use the resolved value, while every constructor receives the
			// unresolved atom together with host.
			Atom resolved = host.Resolve(atom);

			if (resolved is NumAtom) return new Element(atom, host);
			if (resolved is NameAtom)
			{
				NameAtom n = (NameAtom)resolved;
				// For a name, a recognised color space takes priority over the plain Element.
				if (ColorSpaceElement.GetColorSpaceType(host, n) != ColorSpaceType.Unknown) return ColorSpaceFactory(atom, host, reference);
				return new Element(atom, host);
			}
			if (resolved is ArrayAtom)
			{
				ArrayAtom a = (ArrayAtom)resolved;
				// Arrays try color space first, then a destination form, then fall back to a
				// generic ArrayElement.
				if (ColorSpaceElement.GetColorSpaceType(host, a) != ColorSpaceType.Unknown) return ColorSpaceFactory(atom, host, reference);
				if (DestinationElement.GetDestinationType(a, host) != DestinationForm.Unknown) return new DestinationElement(atom, host);
				return new ArrayElement<Element>(atom, host);
			}

			if (resolved is DictAtom)
			{
				DictAtom d = (DictAtom)resolved;
				// A missing or non-name Type leaves t null, which matches none of the switch
				// cases.
				NameAtom _ = host.Resolve(d["Type"]) as NameAtom;
				string t = _?.Text;

				switch (t)
				{
					case "ObjStm": return new ObjectStreamElement(atom, host);
					case "XRef": return new CrossReferenceStreamElement(atom, host);

					case "CryptFilter": return new PublicKeyCryptFilterElement(atom, host);
					case "Catalog": return new CatalogElement(atom, host);
					case "Extensions": return new ExtensionsElement(atom, host);
					case "Pages": return new PageTreeNodeElement(atom, host);
					case "Page": return new PageObjectElement(atom, host);

					case "Filespec": return new FileSpecificationElement(atom, host);
					case "EmbeddedFile": return new EmbeddedFileStreamElement(atom, host);
					case "Collection": return new CollectionElement(atom, host);
					case "CollectionItem": return new CollectionItemElement(atom, host);
					case "CollectionSubitem": return new CollectionSubItemElement(atom, host);
					case "CollectionSchema": return new CollectionSchemaElement(atom, host);
					case "CollectionField": return new CollectionFieldElement(atom, host);
					case "CollectionSort": return new CollectionSortElement(atom, host);

					case "DeveloperExtensions": return new DeveloperExtensionsElement(atom, host);
					case "OCG": return new OptionalContentGroupElement(atom, host);
					case "OCMD": return new OptionalContentMembershipElement(atom, host);
					case "Outlines": return new OutlineElement(atom, host);
					case "Border": return new BorderStyleElement(atom, host);

					case "Encoding": return new EncodingElement(atom, host);
					case "CMap": return new CMapStreamElement(atom, host);
					case "FontDescriptor": return new FontDescriptorElement(atom, host);

					case "Thread": return new ThreadElement(atom, host);
					case "Bead": return new BeadElement(atom, host);
					case "Trans": return new TransitionElement(atom, host);

					case "NavNode": return new NavigationNodeElement(atom, host);

					case "Folder": return new FolderElement(atom, host);
					case "PageLabel": return new PageLabelElement(atom, host);
					case "RichMediaSettings": return new RichMediaSettingsElement(atom, host);
					case "RichMediaActivation": return new RichMediaActivationElement(atom, host);
					case "RichMediaDeactivation": return new RichMediaDeactivationElement(atom, host);
					case "RichMediaAnimation": return new RichMediaAnimationElement(atom, host);
					case "RichMediaPresentation": return new RichMediaPresentationElement(atom, host);
					case "RichMediaWindow": return new RichMediaWindowElement(atom, host);
					case "RichMediaPosition": return new RichMediaPositionElement(atom, host);
					case "RichMediaContent": return new RichMediaContentElement(atom, host);
					case "RichMediaConfiguration": return new RichMediaConfigElement(atom, host);
					case "RichMediaInstance": return new RichMediaInstanceElement(atom, host);
					case "RichMediaParams": return new RichMediaParamsElement(atom, host);
					case "CuePoint": return new CuePointElement(atom, host);
					case "FixedPrint": return new FixedPrintElement(atom, host);
					case "RichMediaCommand": return new RichMediaCommandElement(atom, host);
					case "SigFieldLock": return new SignatureFieldLockElement(atom, host);
					case "SV": return new SignatureFieldSeedValueElement(atom, host);
					case "SVCert": return new CertificateSeedValueElement(atom, host);
					case "Sig": return new SignatureElement(atom, host);
					case "SigRef": return new SignatureReferenceElement(atom, host);
					case "Viewport": return new ViewportElement(atom, host);
					case "PtData": return new PointDataElement(atom, host);
					case "NumberFormat": return new NumberFormatElement(atom, host);

					case "Requirement": return new RequirementElement(atom, host);
					case "ReqHandler": return new RequirementHandlerElement(atom, host);
					case "MinBitDepth": return new MinimumBitDepthElement(atom, host);
					case "MinScreenSize": return new MinimumScreenSizeElement(atom, host);
					case "FWParams": return new FloatingWindowParametersElement(atom, host);
					case "MediaPlayerInfo": return new MediaPlayerInfoElement(atom, host);
					case "SoftwareIdentifier": return new SoftwareIdentifierElement(atom, host);

					// A dictionary with Type Sound is taken here before its Subtype is read; the
					// Sound case in the Subtype switch applies only when Type went unmatched.
					case "Sound": return new SoundObjectStreamElement(atom, host);
					case "Slideshow": return new SlideshowElement(atom, host);
					// Type 3D gives a stream element here, whereas Subtype 3D further down gives
					// an annotation element.
					case "3D": return new D3DStreamElement(atom, host);
					case "3DView": return new D3DViewElement(atom, host);
					case "3DBG": return new D3DBackgroundElement(atom, host);
					case "3DLightingScheme": return new D3DLightingSchemeElement(atom, host);
					case "3DCrossSection": return new D3DCrossSectionElement(atom, host);
					case "3DNode": return new D3DNodeElement(atom, host);
					case "Metadata": return new MetadataStreamElement(atom, host);
					case "StructTreeRoot": return new StructureTreeRootElement(atom, host);
					case "StructElem": return new StructureElementElement(atom, host);
					case "MCR": return new MarkedContentReferenceElement(atom, host);
					case "OBJR": return new ObjectReferenceElement(atom, host);
					case "OutputIntent": return new OutputIntentElement(atom, host);
				}
				// Further Type names are compared with entries fetched from StringTable; these run
				// only after the literal switch found no match.
				if (t == StringTable.Get(1512998573)) return new CryptParametersElement(atom, host);
				if (t == StringTable.Get(1512977546)) return new GraphicsStateParameterElement(atom, host);
				if (t == StringTable.Get(1512975231)) return new SoftMaskElement(atom, host);
				if (t == StringTable.Get(1513012268)) return new GroupAttributesElement(atom, host);
				if (t == StringTable.Get(1513010120)) return new PaperMetaDataGenerationParametersElement(atom, host);
				if (t == StringTable.Get(1513012430)) return new ProjectedCoordinateSystemElement(atom, host);
				if (t == StringTable.Get(1513012443)) return new GeographicCoordinateSystemElement(atom, host);
				if (t == StringTable.Get(1513010140)) return new MediaCriteriaElement(atom, host);
				if (t == StringTable.Get(1513009827)) return new MediaPermissionsElement(atom, host);
				if (t == StringTable.Get(1513009766)) return new MediaPlayParametersElement(atom, host);
				if (t == StringTable.Get(1513010100)) return new MediaDurationElement(atom, host);
				if (t == StringTable.Get(1513012575)) return new MediaScreenParametersElement(atom, host);
				if (t == StringTable.Get(1513012245)) return new TimespanElement(atom, host);
				if (t == StringTable.Get(1513012702)) return new MediaPlayersElement(atom, host);
				if (t == StringTable.Get(1512998720)) return new D3DAnimationStyleElement(atom, host);
				if (t == StringTable.Get(1512998259)) return new D3DReferenceElement(atom, host);
				if (t == StringTable.Get(1513012653)) return new RenderModeElement(atom, host);

				// Reached only when Type did not decide; t is reused to hold the Subtype name.
				t = (host.Resolve(d["Subtype"]) as NameAtom)?.Text;
				switch (t)
				{
					case "PS": return new PostScriptXObjectElement(atom, host);
					case "Image": return new ImageXObjectElement(atom, host);
					case "Form": return new FormXObjectElement(atom, host);
					case "Type1": return new Type1FontElement(atom, host);
					case "MMType1": return new Type1FontElement(atom, host);
					case "Type3": return new Type3FontElement(atom, host);
					case "CIDFontType0": return new CIDFontElement(atom, host);
					case "CIDFontType2": return new CIDFontElement(atom, host);
					case "Type0": return new Type0FontElement(atom, host);
					case "Projection": return new ProjectionAnnotationElement(atom, host);
					case "RichMedia": return new RichMediaAnnotationElement(atom, host);
					case "Text": return new TextAnnotationElement(atom, host);
					case "Link": return new LinkAnnotationElement(atom, host);
					case "FreeText": return new FreeTextAnnotationElement(atom, host);
					case "Line": return new LineAnnotationElement(atom, host);
					case "Square": return new SquareAnnotationElement(atom, host);
					case "Circle": return new CircleAnnotationElement(atom, host);
					case "Polygon": return new PolygonAnnotationElement(atom, host);
					case "PolyLine": return new PolylineAnnotationElement(atom, host);
					// All four text-markup subtypes share one class.
					case "Highlight": case "Underline": case "Squiggly": case "StrikeOut": return new TextMarkupAnnotationElement(atom, host);
					case "Stamp": return new RubberStampAnnotationElement(atom, host);
					case "Caret": return new CaretAnnotationElement(atom, host);
					case "Ink": return new InkAnnotationElement(atom, host);
					case "Popup": return new PopUpAnnotationElement(atom, host);
					case "FileAttachment": return new FileAttachmentAnnotationElement(atom, host);
					case "Sound": return new SoundAnnotationElement(atom, host);
					case "Movie": return new MovieAnnotationElement(atom, host);
					case "Screen": return new ScreenAnnotationElement(atom, host);
					case "Widget": return new WidgetAnnotationElement(atom, host);
					case "Watermark": return new WatermarkAnnotationElement(atom, host);
					case "Redact": return new RedactionAnnotationElement(atom, host);
					case "RL": return new RectilinearMeasureElement(atom, host);
					case "GEO": return new GeospatialMeasureElement(atom, host);
					case "3D": return new D3DAnnotationElement(atom, host);
					case "3DC": return new D3DCommentNoteElement(atom, host);
					case "PrinterMark": return new PrintersMarkAnnotationElement(atom, host);
					case "TrapNet": return new TrapNetworkAnnotationElement(atom, host);
					// DeviceN and NChannel attribute dictionaries share one class.
					case "DeviceN": return new DeviceNColorSpaceAttributesElement(atom, host);
					case "NChannel": return new DeviceNColorSpaceAttributesElement(atom, host);
				}
				// Subtype names fetched from StringTable. PointDataElement, SlideshowElement,
				// D3DBackgroundElement and MetadataStreamElement can also be reached from a Type
				// match earlier.
				if (t == StringTable.Get(1512984484)) return new TrueTypeFontElement(atom, host);
				if (t == StringTable.Get(1513009986)) return new PointDataElement(atom, host);
				if (t == StringTable.Get(1512998892)) return new SlideshowElement(atom, host);
				if (t == StringTable.Get(1512966457)) return new D3DBackgroundElement(atom, host);
				if (t == StringTable.Get(1512998348)) return new D3DLinearMeasurementElement(atom, host);
				if (t == StringTable.Get(1512998272)) return new D3DPerpendicularMeasurementElement(atom, host);
				if (t == StringTable.Get(1512998781)) return new D3DAngularMeasurementElement(atom, host);
				if (t == StringTable.Get(1512998245)) return new D3DRadialMeasurementElement(atom, host);
				if (t == StringTable.Get(1512998099)) return new D3DAnnotationExternalDataElement(atom, host);
				if (t == StringTable.Get(1513009302)) return new MetadataStreamElement(atom, host);

				// The S key decides actions here, but also media renditions, clip data, offsets
				// and output intents. Its single-letter values T, F, M and S are unrelated to the
				// later F lookup.
				t = (host.Resolve(d["S"]) as NameAtom)?.Text;
				switch (t)
				{
					case "GoTo": return new GoToActionElement(atom, host);
					case "GoToR": return new RemoteGoToActionElement(atom, host);
					case "GoToE": return new EmbeddedGoToActionElement(atom, host);
					case "Launch": return new LaunchActionElement(atom, host);
					case "Thread": return new ThreadActionElement(atom, host);
					case "URI": return new UriActionElement(atom, host);
					case "Sound": return new SoundActionElement(atom, host);
					case "Movie": return new MovieActionElement(atom, host);
					case "Hide": return new HideActionElement(atom, host);
					case "Named": return new NamedActionElement(atom, host);
					case "SubmitForm": return new SubmitFormActionElement(atom, host);
					case "ResetForm": return new ResetFormActionElement(atom, host);
					case "ImportData": return new ImportDataActionElement(atom, host);
					case "JavaScript": return new JavaScriptActionElement(atom, host);
					case "SetOCGState": return new SetOcgStateActionElement(atom, host);
					case "Rendition": return new RenditionActionElement(atom, host);
					case "Trans": return new TransitionActionElement(atom, host);
					case "GoTo3DView": return new GoTo3DViewActionElement(atom, host);
					case "RichMediaExecute": return new RichMediaExecuteActionElement(atom, host);
					case "MR": return new MediaRenditionElement(atom, host);
					case "MCD": return new MediaClipDataElement(atom, host);
					case "MCS": return new MediaClipSectionElement(atom, host);
					case "T": return new MediaOffsetTimeElement(atom, host);
					case "F": return new MediaOffsetFrameElement(atom, host);
					case "M": return new MediaOffsetMarkerElement(atom, host);
					case "S": return new TimespanElement(atom, host);
					case "GTS_PDFX": return new OutputIntentElement(atom, host);
					case "GTS_PDFA1": return new OutputIntentElement(atom, host);
				}
				// More S names fetched from StringTable, tested only after the literal S switch
				// found no match.
				if (t == StringTable.Get(1513009223)) return new GroupAttributesElement(atom, host);
				if (t == StringTable.Get(1513009634)) return new RequirementElement(atom, host);
				if (t == StringTable.Get(1513009603)) return new SelectorRenditionElement(atom, host);
				if (t == StringTable.Get(1513009214)) return new WebCapturePageSetElement(atom, host);
				if (t == StringTable.Get(1513009204)) return new WebCaptureImageSetElement(atom, host);
				if (t == StringTable.Get(1513009170)) return new OutputIntentElement(atom, host);

				// A missing or non-number key gives a null Num, which matches no case, so the next
				// key is tried. Example: FunctionType 1 has no case and falls through to
				// PatternType.
				switch ((host.Resolve(d["FunctionType"]) as NumAtom)?.Num)
				{
					case 0: return new Type0FunctionElement(atom, host);
					case 2: return new Type2FunctionElement(atom, host);
					case 3: return new Type3FunctionElement(atom, host);
					case 4: return new Type4FunctionElement(atom, host);
				}

				switch ((host.Resolve(d["PatternType"]) as NumAtom)?.Num)
				{
					case 1: return new Type1PatternElement(atom, host);
					case 2: return new Type2PatternElement(atom, host);
				}

				switch ((host.Resolve(d["ShadingType"]) as NumAtom)?.Num)
				{
					case 1: return new Type1ShadingElement(atom, host);
					case 2: return new Type2ShadingElement(atom, host);
					case 3: return new Type3ShadingElement(atom, host);
					case 4: return new Type4ShadingElement(atom, host);
					case 5: return new Type5ShadingElement(atom, host);
					case 6: return new Type6ShadingElement(atom, host);
					case 7: return new Type7ShadingElement(atom, host);
				}

				switch ((host.Resolve(d["HalftoneType"]) as NumAtom)?.Num)
				{
					case 1: return new Type1HalftoneElement(atom, host);
					case 5: return new Type5HalftoneElement(atom, host);
					case 6: return new Type6HalftoneElement(atom, host);
					case 10: return new Type10HalftoneElement(atom, host);
					case 16: return new Type16HalftoneElement(atom, host);
				}

				// Layout attribute objects; the same names are handled in
				// AttributesElementFactory, which also knows Link.
				t = (host.Resolve(d["Layout"]) as NameAtom)?.Text;
				switch (t)
				{
					case "UserProperties": return new UserPropertiesAttributesElement(atom, host);
					case "Column": case "Table": case "List": case "BlockQuote": return new StandardLayoutAttributesElement(atom, host);
				}
				if (t == StringTable.Get(1513009496) || t == StringTable.Get(1513009451) || t == StringTable.Get(1513009466)
					|| t == StringTable.Get(1513009461) || t == StringTable.Get(1513009412)
					|| t == StringTable.Get(1513009431) || t == StringTable.Get(1513010919)) return new StandardLayoutAttributesElement(atom, host);

				// F counts as an OPI version only when it is a number. The match is on its string
				// form, so F must print as exactly 2.0 to give Version20OpiElement.
				NumAtom opi = host.Resolve(d["F"]) as NumAtom;
				if (opi != null)
				{
					t = opi.ToString();

					if (t == "2.0") return new Version20OpiElement(atom, host);
					if (t == "1.3") return new Version13OpiElement(atom, host);
				}

				// Any numeric Linearized value marks linearization parameters.
				if (host.Resolve(d["Linearized"]) is NumAtom) return new LinearizationParameterElement(atom, host);
			}

			// Reached by kinds not handled above, such as strings, and by unmatched dictionaries;
			// a stream object wins over guessing.
			if (host.ResolveObj(atom) is StreamObject) return new StreamElement(atom, host);
			// AutoguessFactory gives null for non-dictionaries and small dictionaries, leaving the
			// plain Element below.
			Element e = AutoguessFactory(atom, host, reference);
			if (e != null) return e;

			return new Element(atom, host);
		}

		/// <summary>
		/// Picks a class by trial. Each type in Constants.sClassTypes is instantiated and must
		/// Assign to the atom, give a nonzero GetEntryVersion for every present key, and find all
		/// its required entries in the dictionary. The first type in array order that passes is
		/// returned and cached under the key signature.
		/// </summary>
		internal static Element AutoguessFactory(Atom atom, IndirectObject host, object reference)
		{
			DictAtom d = host.Resolve(atom) as DictAtom;
			// Dictionaries with fewer than three entries return null without touching the cache.
			if (d == null || d.Count < 3) return null;

			// The signature is the key names joined with no separator in enumeration order; for
			// example, keys Type, N and Foo give TypeNFoo.
			string s = string.Join("", d.Keys);
			Type t = null;
			// A cached null returns at once. A cached type is reused only if it Assigns; otherwise
			// the full scan runs again.
			if (eep.TryGetValue(s, out t))
			{
				if (t == null) return null;
				Element syn = Activator.CreateInstance(t) as Element;
				if (syn != null && syn.Assign(atom, host)) return syn;
			}

			List<Element> es = new List<Element>();
			for (int i = 0; i < Constants.sClassTypes.Length; i++)
			{
				Element e = Activator.CreateInstance(Constants.sClassTypes[i]) as Element;
				if (e != null && e.Assign(atom, host))
				{
					// AnyEntryOK is turned off during the key check and restored only for
					// candidates that pass.
					bool ay = e.AnyEntryOK;
					e.AnyEntryOK = false;
					bool ok = true;
					foreach (KeyValuePair<string, Atom> kvp in e.DictAtom)
					{
						// Any key whose GetEntryVersion is 0 rejects the candidate.
						ok = e.GetEntryVersion(kvp.Key) != 0;
						if (!ok) break;
					}
					if (ok)
					{
						List<string> rs = new List<string>();
						e.GetRequiredEntries(rs);
						foreach (string r in rs)
						{
							// Required entries are checked against the dictionary d resolved at
							// the start.
							ok = d.Contains(r);
							if (!ok) break;
						}
						if (ok)
						{
							e.AnyEntryOK = ay;
							es.Add(e);
						}
					}
				}
			}
			// Further matches in es are collected but only the first is used; an empty list caches
			// null for this signature.
			Element esr = es.Count > 0 ? es[0] : null;
			eep.Add(s, esr?.GetType());
			return esr;
		}

		/// <summary>
		/// Filter Standard yields a standard encryption element and any other Filter name a
		/// public-key one. A non-dictionary, or a dictionary without a name Filter, gives null.
		/// </summary>
		internal static EncryptionElement EncryptionElementFromAtom(Atom atom, IndirectObject host, object reference)
		{
			Atom resolved = host.Resolve(atom);
			if (resolved is DictAtom)
			{
				DictAtom d = (DictAtom)resolved;
				NameAtom filter = host.Resolve(d["Filter"]) as NameAtom;
				if (filter != null)
				{
					if (filter.Text == "Standard") return new StandardEncryptionElement(atom, host);
					return new PublicKeyEncryptionElement(atom, host);
				}
			}
			return null;
		}

		/// <summary>
		/// Does not return null itself: a non-leaf or untyped field falls back to a generic
		/// FieldElement, though LeafFieldFromAtom can throw on a bad Kids entry.
		/// </summary>
		internal static FieldElement FieldElementFromAtom(Atom atom, IndirectObject host, object reference)
		{
			FieldElement fe = LeafFieldFromAtom(atom, host, reference);
			if (fe != null) return fe;
			return new FieldElement(atom, host);
		}

		/// <summary>
		/// Returns a typed field only for a terminal field. That is a field with no Kids, or whose
		/// Kids are all Widget annotations with no partial name T of their own. FT and Ff are
		/// inherited, so they are looked up up the Parent chain.
		/// </summary>
		internal static FieldElement LeafFieldFromAtom(Atom atom, IndirectObject host, object reference)
		{
			Atom resolved = host.Resolve(atom);
			if (resolved is DictAtom)
			{
				DictAtom d = (DictAtom)resolved;
				Atom kids = host.Resolve(d["Kids"]);
				// A Kids value that exists but is not an array also makes the field non-leaf.
				bool ok = kids == null || kids is ArrayAtom;
				if (kids is ArrayAtom)
				{
					foreach (Atom a in (ArrayAtom)kids)
					{
						DictAtom kid = host.Resolve(a) as DictAtom;
						// A kid that does not resolve to a dictionary aborts with an exception
						// rather than returning null.
						if (kid == null) throw new ArgumentException("Unexpected type found in Kids array.");
						NameAtom subtype = host.Resolve(kid["Subtype"]) as NameAtom;
						IndirectObject parent = host.ResolveObj(kid["Parent"]);
						bool hasSubtype = subtype != null && subtype.Text == "Widget", hasParent = parent != null && host.Resolve(kid["T"]) != null;
						// A kid that is not a widget, or that has its own Parent and partial name,
						// is a child field, so this field is not a leaf.
						if (!hasSubtype || hasParent)
						{
							ok = false;
							break;
						}
					}
				}
				if (!ok) return null;

				// Parent object IDs already visited, so a Parent chain that loops ends instead of
				// walking forever.
				HashSet<int> tested = new HashSet<int>();

				NameAtom currentFT = null;
				NumAtom currentFF = null;
				DictAtom current = d;

				// Walks from the field up its Parents, keeping the nearest FT and the nearest Ff.
				// It stops once FT is Tx or Sig, whose class needs no flags, once both are known,
				// or when the chain ends or repeats.
				while (current != null)
				{
					if (currentFT == null) currentFT = host.Resolve(current["FT"]) as NameAtom;
					if (currentFT != null && (currentFT.Text == "Tx" || currentFT.Text == "Sig")) break;

					if (currentFF == null) currentFF = host.Resolve(current["Ff"]) as NumAtom;
					if (currentFT != null && currentFF != null) break;

					IndirectObject parent = host.ResolveObj(current["Parent"]);
					if (parent == null || tested.Contains(parent.ID)) break;
					tested.Add(parent.ID);
					current = (DictAtom)parent.Atom;
				}

				if (currentFT != null)
				{
					// A missing Ff counts as 0, so a Btn becomes a checkbox and a Ch a list.
					int ff = (currentFF != null ? currentFF.Num : 0);

					switch (currentFT.Text)
					{
						case "Tx": return new TextFieldElement(atom, host);
						case "Btn":
							// Pushbutton is tested before radio, so Ff 98304 (65536 + 32768) gives
							// a pushbutton, while Ff 32768 alone gives a radio.
							if ((ff & 65536) != 0) return new PushbuttonFieldElement(atom, host);
							if ((ff & 32768) != 0) return new RadioFieldElement(atom, host);
							return new CheckboxFieldElement(atom, host);
						case "Ch":
							// The 131072 bit selects a combo box; without it the field is a list
							// box.
							if ((ff & 131072) != 0) return new ComboFieldElement(atom, host);
							return new ListFieldElement(atom, host);
						case "Sig": return new SignatureFieldElement(atom, host);
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Only a dictionary whose Subtype is Widget is accepted; anything else gives null.
		/// </summary>
		internal static WidgetAnnotationElement WidgetFromAtom(Atom atom, IndirectObject host, object reference)
		{
			Atom resolved = host.Resolve(atom);
			if (resolved is DictAtom)
			{
				DictAtom d = (DictAtom)resolved;
				NameAtom subtype = host.Resolve(d["Subtype"]) as NameAtom;
				if (subtype != null && subtype.Text == "Widget") return new WidgetAnnotationElement(atom, host);
			}
			return null;
		}

		/// <summary>
		/// Lets AutodetectFactory classify, then keeps only page objects and page tree nodes; any
		/// other class becomes null.
		/// </summary>
		internal static Element PageOrPageNodeFactory(Atom atom, IndirectObject host, object reference)
		{
			Element ae = AutodetectFactory(atom, host, reference);
			if (ae == null || ae is PageObjectElement || ae is PageTreeNodeElement) return ae;
			return null;
		}

		/// <summary>
		/// Numeric kids become plain Elements. Dictionaries become marked-content or object
		/// references by Type, and a missing Type or StructElem means a structure element. Other
		/// Types and other kinds give null.
		/// </summary>
		internal static Element StructureElementKidFactory(Atom atom, IndirectObject host, object reference)
		{
			Atom resolved = host.Resolve(atom);

			if (resolved is NumAtom) return new Element(atom, host);

			if (resolved is DictAtom)
			{
				DictAtom d = (DictAtom)resolved;
				NameAtom type = host.Resolve(d["Type"]) as NameAtom;
				string t = type != null ? type.Text : null;
				if (t == "MCR") return new MarkedContentReferenceElement(atom, host);
				if (t == "OBJR") return new ObjectReferenceElement(atom, host);
				if (t == null || t == "StructElem") return new StructureElementElement(atom, host);
			}
			return null;
		}

		/// <summary>
		/// A dictionary maps to one structure element and an array to an array of them; any other
		/// kind gives null.
		/// </summary>
		internal static Element StructureElementParentTreeFactory(Atom atom, IndirectObject host, object reference)
		{
			Atom resolved = host.Resolve(atom);

			if (resolved is DictAtom) return new StructureElementElement(atom, host);
			if (resolved is ArrayAtom) return new ArrayElement<StructureElementElement>(atom, host);

			return null;
		}

		/// <summary>
		/// Unlike AutodetectFactory, this knows Link layout and never returns null. Numbers, other
		/// kinds, and unknown or absent Layout all become a plain Element.
		/// </summary>
		internal static Element AttributesElementFactory(Atom atom, IndirectObject host, object reference)
		{
			Atom resolved = host.Resolve(atom);

			if (resolved is NumAtom) return new Element(atom, host);
			if (resolved is DictAtom)
			{
				DictAtom d = (DictAtom)resolved;
				NameAtom layout = host.Resolve(d["Layout"]) as NameAtom;
				if (layout != null)
				{
					string t = layout.Text;
					switch (t)
					{
						case "UserProperties": return new UserPropertiesAttributesElement(atom, host);
						case "Column": case "Table": case "List": case "BlockQuote": return new StandardLayoutAttributesElement(atom, host);
						case "Link": return new LinkAttributesElement(atom, host);
					}
					if (t == StringTable.Get(1513009496) || t == StringTable.Get(1513009451) || t == StringTable.Get(1513009466)
						|| t == StringTable.Get(1513009461) || t == StringTable.Get(1513009412)
						|| t == StringTable.Get(1513009431) || t == StringTable.Get(1513010919)) return new StandardLayoutAttributesElement(atom, host);
				}
			}
			return new Element(atom, host);
		}

		/// <summary>
		/// Maps the kind reported by GetColorSpaceType to a class, with the three device spaces
		/// sharing DeviceColorSpaceElement. Kinds without a case, including Unknown, give null.
		/// </summary>
		internal static ColorSpaceElement ColorSpaceFactory(Atom atom, IndirectObject host, object reference)
		{
			host.Resolve(atom);
			switch (ColorSpaceElement.GetColorSpaceType(host, atom))
			{
				case ColorSpaceType.DeviceGray:
				case ColorSpaceType.DeviceRGB:
				case ColorSpaceType.DeviceCMYK: return new DeviceColorSpaceElement(atom, host);

				case ColorSpaceType.CalGray: return new CalGrayColorSpaceElement(atom, host);
				case ColorSpaceType.CalRGB: return new CalRGBColorSpaceElement(atom, host);
				case ColorSpaceType.ICCBased: return new ICCBasedColorSpaceElement(atom, host);
				case ColorSpaceType.Lab: return new LabColorSpaceElement(atom, host);
				case ColorSpaceType.Indexed: return new IndexedColorSpaceElement(atom, host);
				case ColorSpaceType.Pattern: return new PatternColorSpaceElement(atom, host);
				case ColorSpaceType.Separation: return new SeparationColorSpaceElement(atom, host);
				case ColorSpaceType.DeviceN: return new DeviceNColorSpaceElement(atom, host);
			}
			return null;
		}

		/// <summary>
		/// A string lookup table becomes a plain Element and a stream one becomes a StreamElement
		/// built from the stream object itself; other kinds give null.
		/// </summary>
		internal static Element IndexedColorSpaceLookupFactory(Atom atom, IndirectObject host, object reference)
		{
			if (host.Resolve(atom) is StringAtom) return new Element(atom, host);
			StreamObject so = host.ResolveObj(atom) as StreamObject;
			if (so != null) return new StreamElement(so);
			return null;
		}

		/// <summary>
		/// Strings map to StringFileSpecificationElement and dictionaries to
		/// FullFileSpecificationElement; other kinds give null.
		/// </summary>
		internal static FileSpecificationElement FileSpecificationFactory(Atom atom, IndirectObject host, object reference)
		{
			Atom resolved = host.Resolve(atom);

			if (resolved is StringAtom) return new StringFileSpecificationElement(atom, host);
			if (resolved is DictAtom) return new FullFileSpecificationElement(atom, host);

			return null;
		}

		/// <summary>
		/// The reference must be a boxed int giving the entry's position. Even positions must
		/// resolve to a string or the result is null; odd positions always become an
		/// EmbeddedFileStreamElement. Example: position 0 checks for a string, position 1 wraps the
		/// stream.
		/// </summary>
		internal static Element RelatedFileSetFactory(Atom atom, IndirectObject host, object reference)
		{
			if (((int)reference % 2) == 0)
			{
				Atom resolved = host.Resolve(atom);
				if (resolved == null || !(resolved is StringAtom)) return null;
				return new Element(atom, host);
			}
			return new EmbeddedFileStreamElement(atom, host);
		}

		/// <summary>
		/// A dictionary counts as an action only if it has a GoToAction entry. AutodetectFactory's
		/// result is used when it is an ActionElement, otherwise DestinationActionElement. Arrays
		/// are explicit destinations; other values give null, including dictionaries without that
		/// entry.
		/// </summary>
		internal static Element NamedDestinationFactory(Atom atom, IndirectObject host, object reference)
		{
			Atom resolved = host.Resolve(atom);
			if (resolved is DictAtom && ((DictAtom)resolved)["GoToAction"] != null)
			{
				ActionElement ac = AutodetectFactory(atom, host, reference) as ActionElement;
				if (ac != null) return ac;
				return new DestinationActionElement(atom, host);
			}
			if (resolved is ArrayAtom) return new DestinationElement(atom, host);
			return null;
		}

		/// <summary>
		/// Same classification as AutodetectFactory, but the resulting element is marked
		/// AnyEntryOK.
		/// </summary>
		internal static Element PrivateObjectFactory(Atom atom, IndirectObject host, object reference)
		{
			Element ae = AutodetectFactory(atom, host, reference);
			if (ae != null) ae.AnyEntryOK = true;
			return ae;
		}

		/// <summary>
		/// Subtype GEO selects geospatial; any other dictionary, including one without Subtype, is
		/// rectilinear. Non-dictionaries give null.
		/// </summary>
		internal static MeasureElement MeasureElementFactory(Atom atom, IndirectObject host, object reference)
		{
			Atom resolved = host.Resolve(atom);
			if (resolved is DictAtom)
			{
				DictAtom d = (DictAtom)resolved;
				NameAtom subtype = host.Resolve(d["Subtype"]) as NameAtom;
				if (subtype != null && subtype.Text == "GEO") return new GeospatialMeasureElement(atom, host);
				return new RectilinearMeasureElement(atom, host);
			}
			return null;
		}

		/// <summary>
		/// Dictionaries with Type Page are page objects and all other dictionaries structure
		/// elements. A number becomes a plain Element and other kinds null.
		/// </summary>
		internal static Element DestinationTargetFactory(Atom atom, IndirectObject host, object reference)
		{
			Atom resolved = host.Resolve(atom);
			if (resolved is DictAtom)
			{
				DictAtom d = (DictAtom)resolved;
				NameAtom type = host.Resolve(d["Type"]) as NameAtom;
				if (type != null && type.Text == "Page") return new PageObjectElement(atom, host);
				return new StructureElementElement(atom, host);
			}
			if (resolved is NumAtom) return new Element(atom, host);
			return null;
		}
	}
}
