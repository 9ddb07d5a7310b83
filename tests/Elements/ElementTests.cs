/*
 * Tests that drive the typed PDF element model the way callers do, then check what it stored and
 * what its validation reports. Most tests build a Doc, wrap its objects in element classes, set
 * entries, and read them back through a fresh wrapper, so each check sees the stored atoms rather
 * than one wrapper's cached state. Other tests parse object text into atoms, ask the factories to
 * guess an element's kind, query entry versions, or run the LRU cache on its own. The validation
 * tests share RecordingValidation, which turns each value, missing-entry, item-type and exception
 * report into an "entry: what" string. The tests then assert which strings are present or absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Elements;
using WebAlvetor.ABCpdf14.Objects;
using Xunit;

namespace WebAlvetor.Tests
{
	/// <summary>
	/// The typed element model, reached from a Doc as a caller does: the catalog and its pages, an
	/// annotation, a form field, an action, a font's descriptor and a colour space; then the managed
	/// rules the elements hold (type checks, conversions, defaults, the cache).
	/// </summary>
	public class ElementTests
	{
		/// <summary>
		/// Wraps the object whose ID is doc.Page, so doc.Page must already hold an added page. Each
		/// call makes a new wrapper, which is why the tests call it again after a write: the second
		/// wrapper can only see what was written to the page's dictionary.
		/// </summary>
		private static PageObjectElement FirstPage(Doc doc)
		{
			return new PageObjectElement(doc.ObjectSoup[doc.Page]);
		}

		/// <summary>
		/// Makes an empty dictionary object and adds it to the doc's soup, so it gets an ID that
		/// other entries can point to. The atom is set before the add, so the soup holds the
		/// dictionary from the start.
		/// </summary>
		private static IndirectObject NewDictionaryObject(Doc doc)
		{
			IndirectObject obj = new IndirectObject();
			obj.Atom = new DictAtom();
			doc.ObjectSoup.Add(obj);
			return obj;
		}

		[Fact]
		public void CatalogAndPagesAreReadAndChangedThroughTheirElements()
		{
			using (Doc doc = new Doc())
			{
				// AddPage returns the new page's ID, and storing it in doc.Page is what lets
				// FirstPage find it.
				doc.Page = doc.AddPage();
				CatalogElement catalog = new CatalogElement(doc.ObjectSoup.Catalog);
				catalog.EntryLang = "en-GB";
				PageObjectElement page = FirstPage(doc);
				page.EntryRotate = 90;

				// A new CatalogElement and a new page wrapper are read here, so each value must be
				// stored in the catalog's or the page's dictionary, not held only by the wrappers
				// written to above.
				Assert.Equal("en-GB", new CatalogElement(doc.ObjectSoup.Catalog).EntryLang);
				Assert.Equal(90, FirstPage(doc).EntryRotate);
			}
		}

		[Fact]
		public void AnAnnotationAddedToAPageReadsBackTyped()
		{
			using (Doc doc = new Doc())
			{
				doc.Page = doc.AddPage();
				PageObjectElement page = FirstPage(doc);
				TextAnnotationElement note = new TextAnnotationElement(NewDictionaryObject(doc));
				note.EntryContents = "Checked";
				note.EntryOpen = true;
				// The collection initializer calls Add on the new array, which is hosted on the
				// page with CreationOptions.Direct, and then assigns the array as the page's
				// Annots.
				page.EntryAnnots = new ArrayElement<AnnotationElement>(page, CreationOptions.Direct) { note };

				ArrayElement<AnnotationElement> annots = FirstPage(doc).EntryAnnots;
				Assert.Equal(1, annots.Count);
				// The annotation is rebuilt from the array's first atom and the array's host, so
				// the wrapper resolves whatever the page stored for the note and then reads the
				// note's entries.
				TextAnnotationElement read = new TextAnnotationElement(annots.ArrayAtom[0], annots.Host);
				Assert.Equal("Checked", read.EntryContents);
				Assert.True(read.EntryOpen);
			}
		}

		[Fact]
		public void AFormFieldIsReachedThroughTheCatalogsForm()
		{
			using (Doc doc = new Doc())
			{
				doc.Page = doc.AddPage();
				CatalogElement catalog = new CatalogElement(doc.ObjectSoup.Catalog);
				// The form is hosted on the catalog but is only attached to it at the
				// EntryAcroForm assignment below, after its Fields array has been filled.
				InteractiveFormElement form = new InteractiveFormElement(catalog, CreationOptions.Direct);
				TextFieldElement field = new TextFieldElement(NewDictionaryObject(doc));
				field.EntryT = "Name";
				field.EntryMaxLen = 40;
				form.EntryFields = new ArrayElement<FieldElement>(catalog, CreationOptions.Direct) { field };
				catalog.EntryAcroForm = form;

				// The whole chain (catalog, AcroForm, Fields, first item) is walked from a new
				// catalog wrapper, and the item comes back typed as a FieldElement with its T and
				// MaxLen.
				FieldElement read = new CatalogElement(doc.ObjectSoup.Catalog).EntryAcroForm.EntryFields[0];
				Assert.Equal("Name", read.EntryT);
				Assert.Equal(40, read.EntryMaxLen);
			}
		}

		[Fact]
		public void AnAnnotationMadeFromADocIsOnItsPageWithItsEntries()
		{
			using (Doc doc = new Doc())
			{
				doc.Page = doc.AddPage();
				XRect rect = new XRect();
				rect.String = "100 100 200 150";
				TextAnnotation note = new TextAnnotation(doc, rect, null, "Checked");

				// The soup hands back the annotation object for the ID as a TextAnnotation, and
				// its Page points to the page in doc.Page.
				TextAnnotation read = Assert.IsType<TextAnnotation>(doc.ObjectSoup[note.ID]);
				Assert.Equal(doc.Page, read.Page.ID);
				TextAnnotationElement element = new TextAnnotationElement(read);
				Assert.Equal("Checked", element.EntryContents);
				// The rect string "100 100 200 150" is read back from Rect as four reals, one per
				// array item, in the same order.
				Assert.Equal(new[] { 100.0, 100, 200, 150 }, new[] { 0, 1, 2, 3 }.Select(i => ((NumAtom)element.EntryRect.ArrayAtom[i]).Real));
				// The page's Annots array is read from the raw atoms, and its first item refers to
				// the new annotation's ID, so making the annotation also listed it on its page.
				Assert.Equal(note.ID, Atom.GetID(Atom.GetItem(Atom.GetItem(doc.ObjectSoup[doc.Page].Atom, "Annots"), 0)));
			}
		}

		[Fact]
		public void AFormFieldMadeFromADocKeepsItsValueAndFlags()
		{
			using (Doc doc = new Doc())
			{
				doc.Page = doc.AddPage();
				XRect rect = new XRect();
				rect.String = "100 100 300 120";
				// A named field also registers with the form, whose AcroForm is made from hidden
				// object text (README); an unnamed one is made on the page alone.
				Field field = doc.Form.AddTextField(rect, null, "Fred");

				// The field is read through a plain FieldElement on the same object ID that the
				// Field returned.
				FieldElement read = new FieldElement(doc.ObjectSoup[field.ID]);
				Assert.Equal(new[] { "Fred" }, (IList<string>)read.EntryV);
				// 4096 is 1 << 12, so Ff holds exactly one flag bit, the thirteenth.
				Assert.Equal(4096, read.EntryFf);
				Assert.Equal(field.ID, Atom.GetID(Atom.GetItem(Atom.GetItem(doc.ObjectSoup[doc.Page].Atom, "Annots"), 0)));
			}
		}

		[Fact]
		public void ObjectTextIsReadIntoTheAtomsItWrites()
		{
			// Traced: the string (a\(b\)\n\101\\) unescapes to a(b), a newline, A (octal 101 is
			// 65) and a backslash. The hex string <4869 7> skips whitespace and pads the odd last
			// digit, giving 48 69 70. The % comment runs to the line end, so the /D after it is
			// still read. /A#20B decodes #20 to a space. The six keys are Type, Subtype, Kids, P,
			// D and N.
			IndirectObject obj = IndirectObject.FromString("<</Type/Annot/Subtype/Square /Kids [1 -2.5 (a\\(b\\)\\n\\101\\\\) <4869 7>] /P 12 0 R % note\n /D <</On true /Off false /No null>> /N /A#20B>>");

			// A dictionary typed Annot with subtype Square comes back as the SquareAnnotation
			// subclass, not as a plain IndirectObject.
			Assert.IsType<SquareAnnotation>(obj);
			DictAtom dict = Assert.IsType<DictAtom>(obj.Atom);
			Assert.Equal(6, dict.Count);
			ArrayAtom kids = (ArrayAtom)dict["Kids"];
			Assert.Equal(4, kids.Count);
			Assert.Equal(1, ((NumAtom)kids[0]).Num);
			Assert.Equal(-2.5, ((NumAtom)kids[1]).Real);
			Assert.Equal("a(b)\nA\\", ((StringAtom)kids[2]).Text);
			Assert.Equal(new byte[] { 0x48, 0x69, 0x70 }, ((StringAtom)kids[3]).Data);
			Assert.Equal(12, ((RefAtom)dict["P"]).ID);
			DictAtom flags = (DictAtom)dict["D"];
			Assert.True(((BoolAtom)flags["On"]).Truth);
			Assert.False(((BoolAtom)flags["Off"]).Truth);
			Assert.IsType<NullAtom>(flags["No"]);
			Assert.Equal("A B", ((NameAtom)dict["N"]).Text);
			// Text that is not object syntax, as a hidden string's placeholder, makes no dictionary.
			Assert.Null(IndirectObject.FromString("<</Open [1 2>>").Atom as DictAtom);
			Assert.Null(IndirectObject.FromString(am.bkj(1513012827)).Atom as DictAtom);
		}

		[Fact(Skip = "needs a hidden string's text: ActionElement.EntryS writes the action kind under the plain name \"S\", while ElementFactories.AutodetectFactory reads it under the placeholder am.bkj(1512988249), so the link's action is typed as a plain Element and EntryA reads back null")]
		public void ALinksActionKeepsItsUri()
		{
			using (Doc doc = new Doc())
			{
				doc.Page = doc.AddPage();
				PageObjectElement page = FirstPage(doc);
				LinkAnnotationElement link = new LinkAnnotationElement(NewDictionaryObject(doc));
				UriActionElement action = new UriActionElement(page, CreationOptions.Direct);
				// The library names action kinds through its hidden-string table, as its own
				// callers do (ScreenAnnotation sets EntryS the same way).
				action.EntryS = am.bkj(1512993118);
				action.EntryURI = "https://example.org/";
				link.EntryA = action;
				page.EntryAnnots = new ArrayElement<AnnotationElement>(page, CreationOptions.Direct) { link };

				ArrayElement<AnnotationElement> annots = FirstPage(doc).EntryAnnots;
				LinkAnnotationElement read = new LinkAnnotationElement(annots.ArrayAtom[0], annots.Host);
				UriActionElement readAction = Assert.IsType<UriActionElement>(read.EntryA);
				Assert.Equal("https://example.org/", readAction.EntryURI);
			}
		}

		[Fact]
		public void AFontsDescriptorIsReadAndChanged()
		{
			using (Doc doc = new Doc())
			{
				doc.Page = doc.AddPage();
				PageObjectElement page = FirstPage(doc);
				// The font lives directly on the page's host, while the descriptor has its own
				// object, so the font's entry has to reach a separate object.
				Type1FontElement font = new Type1FontElement(page, CreationOptions.Direct);
				FontDescriptorElement descriptor = new FontDescriptorElement(NewDictionaryObject(doc));
				descriptor.EntryFontName = "Example-Bold";
				descriptor.EntryFlags = 32;
				font.EntryFontDescriptor = descriptor;

				// Re-wrapping the font's atom with its host drops any cached descriptor, so the
				// name and flags are read from the stored descriptor.
				FontDescriptorElement read = new Type1FontElement(font.Atom, font.Host).EntryFontDescriptor;
				Assert.Equal("Example-Bold", read.EntryFontName);
				Assert.Equal(32, read.EntryFlags);
			}
		}

		[Fact]
		public void AColourSpaceInThePageResourcesReadsBackAsItsKind()
		{
			using (Doc doc = new Doc())
			{
				doc.Page = doc.AddPage();
				PageObjectElement page = FirstPage(doc);
				ResourceElement resources = new ResourceElement(page, CreationOptions.Direct);
				resources.EntryColorSpace = new DictElement<ColorSpaceElement>(page, CreationOptions.Direct);
				// A bare NameAtom is wrapped as a plain ColorSpaceElement; the dictionary's getter
				// at the read below decides the subclass from the stored atom.
				resources.EntryColorSpace["CS0"] = new ColorSpaceElement(new NameAtom("DeviceRGB"), page.Host);
				page.EntryResources = resources;

				ColorSpaceElement read = FirstPage(doc).EntryResources.EntryColorSpace["CS0"];
				Assert.IsType<DeviceColorSpaceElement>(read);
				// The name DeviceRGB maps to ColorSpaceType.DeviceRGB on the
				// DeviceColorSpaceElement that the getter picked.
				Assert.Equal(ColorSpaceType.DeviceRGB, read.ColorSpace);
			}
		}

		[Fact]
		public void AnEntrySetToNullIsRemovedFromItsDictionary()
		{
			using (Doc doc = new Doc())
			{
				CatalogElement catalog = new CatalogElement(doc.ObjectSoup.Catalog);
				// The count is taken before the set, so an equal count afterwards shows that
				// setting null removed the key, rather than storing a null value.
				int count = catalog.DictAtom.Count;
				catalog.EntryLang = "en-GB";
				catalog.EntryLang = null;

				Assert.Null(new CatalogElement(doc.ObjectSoup.Catalog).EntryLang);
				Assert.Equal(count, catalog.DictAtom.Count);
			}
		}

		[Fact]
		public void AnElementOnlyWrapsTheAtomKindItStandsFor()
		{
			using (Doc doc = new Doc())
			{
				IndirectObject host = doc.ObjectSoup.Catalog;
				// Each constructor checks the atom's kind: a name is not a dictionary, a
				// dictionary is not an array, and a number is not a colour space. A colour space
				// does take a name (as in the colour space test) and an array (as in the DeviceN
				// test).
				Assert.Throws<ArgumentException>(() => new DictElement<Element>(new NameAtom("DeviceRGB"), host));
				Assert.Throws<ArgumentException>(() => new ArrayElement<Element>(new DictAtom(), host));
				Assert.Throws<ArgumentException>(() => new ColorSpaceElement(new NumAtom(1), host));
				// Assign with a null host fails with NullReferenceException, not with the
				// ArgumentException of the kind checks above.
				Assert.Throws<NullReferenceException>(() => new Element().Assign(new NameAtom("X"), null));
			}
		}

		[Fact]
		public void AnUnassignedElementRefusesAccessAndClonesToNull()
		{
			// The parameterless constructor leaves the element with no atom: the DictAtom getter
			// throws ArgumentException and Clone returns null.
			CatalogElement catalog = new CatalogElement();
			Assert.Throws<ArgumentException>(() => catalog.DictAtom);
			Assert.Null(catalog.Clone());
		}

		[Fact]
		public void EntryVersionsDefaultByTheKindOfElement()
		{
			// A dictionary of typed values accepts any key; a plain element knows none but private
			// names (fifth character an underscore).
			Assert.Equal(PDFVersion.PDF10, new DictElement<Element>().GetEntryVersion("AnyKey"));
			// A plain Element knows no entries, so an ordinary key reports PDFVersion.None.
			Assert.Equal(PDFVersion.None, new Element().GetEntryVersion("AnyKey"));
			Assert.Equal(PDFVersion.PDF10, new Element().GetEntryVersion("ABCD_Private"));
		}

		[Fact]
		public void DestinationNamesConvertToTheirTypes()
		{
			Assert.Equal(DestinationType.FitBH, DestinationElement.GetDestinationType("FitBH"));
			Assert.Equal(DestinationType.XYZ, DestinationElement.GetDestinationType("XYZ"));
			// The lookup is case-sensitive, so "fit" is not Fit. A null name also gives None
			// rather than throwing.
			Assert.Equal(DestinationType.None, DestinationElement.GetDestinationType("fit"));
			Assert.Equal(DestinationType.None, DestinationElement.GetDestinationType((string)null));
		}

		[Fact]
		public void AnEntryIsCachedUntilTheCacheIsCleared()
		{
			using (Doc doc = new Doc())
			{
				doc.Page = doc.AddPage();
				CatalogElement catalog = new CatalogElement(doc.ObjectSoup.Catalog);
				catalog.EntryAcroForm = new InteractiveFormElement(catalog, CreationOptions.Direct);
				InteractiveFormElement form = catalog.EntryAcroForm;
				// While the entry is cached, the getter returns the same wrapper instance; after
				// ClearCache a new wrapper is built over the same atom.
				Assert.Same(form, catalog.EntryAcroForm);
				catalog.ClearCache();
				Assert.NotSame(form, catalog.EntryAcroForm);
			}
		}

		[Fact]
		public void TheCacheDropsTheLeastRecentlyUsedItemsOnceOverItsSize()
		{
			// The capacity is 4, and five keys go in before any is read.
			Cache<string, int> cache = new Cache<string, int>(4);
			for (int i = 0; i < 5; i++)
			{
				cache.Add("k" + i, i);
				// The sleeps give each add and hit a later time of use than the one before.
				// Without them, several items could share a time and k1 would not be the only
				// oldest item.
				Thread.Sleep(2);
			}
			// A hit makes k0 recent, so k1 is now the oldest; the sixth add purges one item.
			Assert.True(cache.TryGetValue("k0", out int value));
			Assert.Equal(0, value);
			Thread.Sleep(2);
			// This sixth add is what drops the least recently used item.
			cache.Add("k5", 5);

			// k1 is gone because the hit moved k0 ahead of it. k0 and k5, the two most recently
			// used, remain.
			Assert.False(cache.TryGetValue("k1", out _));
			Assert.True(cache.TryGetValue("k0", out _));
			Assert.True(cache.TryGetValue("k5", out _));
		}

		[Fact]
		public void SetItemWithANegativeIndexAppendsAndReturnsTheNewEntry()
		{
			ArrayAtom array = new ArrayAtom();
			array.Add(new NumAtom(1));

			// A negative index appends instead of replacing, so the count goes from 1 to 2, and
			// the atom returned is the entry now in the array.
			Atom added = Atom.SetItem(array, -1, new NumAtom(7));

			Assert.Equal(2, array.Count);
			Assert.Equal(7, Assert.IsType<NumAtom>(added).Num);
		}

		[Fact]
		public void TheRectOfAnAnnotationWithoutADocIsStored()
		{
			// The object is parsed from text and never added to a Doc, so the Rect setter must
			// store the value without a soup.
			Annotation square = Assert.IsAssignableFrom<Annotation>(IndirectObject.FromString("<</Type/Annot/Subtype/Square>>"));
			XRect rect = new XRect();
			rect.String = "10 20 110 70";

			square.Rect = rect;

			// The rect comes back as the same side string it was set from.
			Assert.Equal("10 20 110 70", square.Rect.String);
		}

		[Fact]
		public void TheUnicodePathOfAFileSpecificationKeepsItsCharacters()
		{
			using (Doc doc = new Doc())
			{
				// The specification is made directly on the soup, and SetPath returns the path as
				// stored.
				FileSpecification spec = new FileSpecification(doc.ObjectSoup);
				// The platform of the Unicode entry, which the Uri setter also writes.
				Assert.Equal("Caf\u00e9.pdf", spec.SetPath(am.bkj(1512980394), "Caf\u00e9.pdf"));
			}
		}

		[Fact]
		public void ANullableBooleanIsReadBackAsItWasSet()
		{
			using (Doc doc = new Doc())
			{
				FileSpecification spec = new FileSpecification(doc.ObjectSoup);
				// Volatile is a nullable boolean; setting true must read back as true and not as
				// null or false.
				spec.Volatile = true;
				Assert.True(spec.Volatile);
			}
		}

		[Fact]
		public void AnFdfFieldWithoutOptIsNotMissingAnEntry()
		{
			using (Doc doc = new Doc())
			{
				// The field has only a T entry, so an empty report list shows that no entry is
				// required beyond it, Opt included.
				FDFFieldElement field = new FDFFieldElement(NewDictionaryObject(doc));
				field.EntryT = "Name";
				RecordingValidation validation = new RecordingValidation();
				field.Validate(validation);

				Assert.Empty(validation.Reports);
			}
		}

		[Fact]
		public void A3DMarkupExternalDataKeepsItsStandardSubtype()
		{
			using (Doc doc = new Doc())
			{
				// A D3DAnnotationExternalDataElement with subtype Markup3D must not be flagged as
				// an incorrect subtype. The test further down, built the same way, checks that its
				// missing 3DA entry is still reported.
				D3DAnnotationExternalDataElement data = new D3DAnnotationExternalDataElement(NewDictionaryObject(doc));
				data.EntrySubtype = "Markup3D";
				RecordingValidation validation = new RecordingValidation();
				data.Validate(validation);

				Assert.DoesNotContain("Subtype: incorrect Markup3D", validation.Reports);
			}
		}

		/// <summary>
		/// The subclass only passes a root node to the NameOrNumberTree constructor that takes a
		/// TreeNodeElement, so the test can build a tree on a node it made itself.
		/// </summary>
		private class RootedNumberTree : NameOrNumberTree<int, TextAnnotationElement>
		{
			public RootedNumberTree(TreeNodeElement root) : base(root) { }
		}

		[Fact]
		public void ATreeMadeFromItsRootNodeTakesAValue()
		{
			using (Doc doc = new Doc())
			{
				NumberTreeNodeElement<TextAnnotationElement> root = new NumberTreeNodeElement<TextAnnotationElement>(NewDictionaryObject(doc));
				// The root gets an empty direct Nums array before the tree is built on it, and the
				// first value is then set through the tree.
				root.EntryNums = new ArrayElement<Element>(root, CreationOptions.Direct);
				RootedNumberTree tree = new RootedNumberTree(root);
				// The indexer stores the annotation under key 1, and ContainsKey then finds that
				// key.
				tree[1] = new TextAnnotationElement(NewDictionaryObject(doc));

				Assert.True(tree.ContainsKey(1));
			}
		}

		[Fact]
		public void ANewRectangleTakesTheRectItIsSet()
		{
			using (Doc doc = new Doc())
			{
				RectangleElement rect = new RectangleElement(new CatalogElement(doc.ObjectSoup.Catalog), CreationOptions.Direct);
				// FromSides takes the sides 10, 20, 110, 220, and the rectangle's Elements hold
				// them in that same order.
				rect.SetRect(XRect.FromSides(10, 20, 110, 220));

				Assert.Equal(new double[] { 10, 20, 110, 220 }, rect.Elements);
			}
		}

		[Fact]
		public void ATextStreamReportsTheVersionsOfItsStreamEntries()
		{
			TextStreamElement text = new TextStreamElement();

			// DL is a stream entry that reports PDF15, while an unknown key reports
			// PDFVersion.None.
			Assert.Equal(PDFVersion.PDF15, text.GetEntryVersion("DL"));
			Assert.Equal(PDFVersion.None, text.GetEntryVersion("AnyKey"));
		}

		[Fact]
		public void ALinkWithoutAnAppearanceIsNotMarkedDeprecated()
		{
			using (Doc doc = new Doc())
			{
				IndirectObject obj = IndirectObject.FromString("<</Type/Annot/Subtype/Link/Rect [0 0 10 20]>>");
				doc.ObjectSoup.Add(obj);

				// The link has a Rect but no AP, and AP still reports PDF12 for it.
				Assert.Equal(PDFVersion.PDF12, new AnnotationElement(obj).GetEntryVersion("AP"));
			}
		}

		[Fact]
		public void AComboBoxKeepsItsSelectionApartFromItsValue()
		{
			using (Doc doc = new Doc())
			{
				doc.Page = doc.AddPage();
				XRect rect = new XRect();
				rect.String = "100 100 300 120";
				// Made as XForm.AddChoiceField makes it, unnamed: a named field needs the form's
				// AcroForm, which is made from hidden object text (README).
				ChoiceFieldAnnotation annot = new ChoiceFieldAnnotation(doc, rect);
				// The Field is created on the annotation's ID and soup, so it works on the same
				// dictionary that is read below.
				Field field = Field.Create(annot.ID, annot.Soup);
				field.SetOptions(new[] { "One", "Two" }, new[] { 1 });

				Atom dict = doc.ObjectSoup[field.ID].Atom;
				ArrayAtom selection = Assert.IsType<ArrayAtom>(Atom.GetItem(dict, "I"));
				Assert.Equal(1, ((NumAtom)selection[0]).Num);
				Assert.Null(Atom.GetItem(dict, "V"));
			}
		}

		[Fact]
		public void AFitRDestinationHasItsFourParameters()
		{
			using (Doc doc = new Doc())
			{
				doc.Page = doc.AddPage();
				PageObjectElement page = FirstPage(doc);
				DestinationElement destination = new DestinationElement(page, CreationOptions.Direct);
				// A FitR destination holds the page, the type name and four coordinates, which
				// makes six array items.
				destination.SetTarget(page, DestinationType.FitR);

				Assert.Equal(6, destination.ArrayAtom.Count);
			}
		}

		[Fact]
		public void ARemoteGoToActionWithoutADestinationIsReported()
		{
			using (Doc doc = new Doc())
			{
				doc.Page = doc.AddPage();
				RemoteGoToActionElement action = new RemoteGoToActionElement(FirstPage(doc), CreationOptions.Direct);
				// S and F are written straight into the dictionary, and no D is written, so the
				// only gap is the destination.
				action.DictAtom["S"] = new NameAtom("GoToR");
				action.DictAtom["F"] = new StringAtom("other.pdf");
				RecordingValidation validation = new RecordingValidation();
				action.Validate(validation);

				Assert.Contains("D: missing", validation.Reports);
			}
		}

		[Fact]
		public void ANoOpRequirementHandlerIsValid()
		{
			using (Doc doc = new Doc())
			{
				doc.Page = doc.AddPage();
				RequirementHandlerElement handler = new RequirementHandlerElement(FirstPage(doc), CreationOptions.Direct);
				// A handler typed RequirementHandler with S NoOp must produce no report of any
				// kind.
				handler.EntryType = "RequirementHandler";
				handler.EntryS = "NoOp";
				RecordingValidation validation = new RecordingValidation();
				handler.Validate(validation);

				Assert.Empty(validation.Reports);
			}
		}

		[Fact]
		public void APrintFieldRoleIsValid()
		{
			using (Doc doc = new Doc())
			{
				doc.Page = doc.AddPage();
				StandardStructureAttributesElement attributes = new StandardStructureAttributesElement(FirstPage(doc), CreationOptions.Direct);
				// O PrintField with Role rb is a valid pair, so the list stays empty.
				attributes.DictAtom["O"] = new NameAtom("PrintField");
				attributes.DictAtom["Role"] = new NameAtom("rb");
				RecordingValidation validation = new RecordingValidation();
				attributes.Validate(validation);

				Assert.Empty(validation.Reports);
			}
		}

		[Fact]
		public void AType0FontsToUnicodeNeedsPdf12()
		{
			// On a Type0 font, ToUnicode reports PDF12.
			Assert.Equal(PDFVersion.PDF12, new Type0FontElement().GetEntryVersion("ToUnicode"));
		}

		[Fact]
		public void ASignatureValidationDictionaryTypedVriIsValid()
		{
			using (Doc doc = new Doc())
			{
				SignatureValidationRelatedInformationElement vri = new SignatureValidationRelatedInformationElement(NewDictionaryObject(doc));
				vri.EntryType = "VRI";
				RecordingValidation validation = new RecordingValidation();
				vri.Validate(validation);

				Assert.Empty(validation.Reports);
			}
		}

		[Fact]
		public void SignatureFieldLockEntriesHaveTheirVersions()
		{
			Assert.Equal(PDFVersion.PDF10, new SignatureFieldLockElement().GetEntryVersion(SignatureEntryNames.kAction));
			// The two lock entries report different versions: kAction reports PDF10 and kP reports
			// PDF17Extension3.
			Assert.Equal(PDFVersion.PDF17Extension3, new SignatureFieldLockElement().GetEntryVersion(SignatureEntryNames.kP));
		}

		/// <summary>
		/// Keeps each value and missing-entry report as "entry: what", so a test can tell which
		/// entry a check flagged.
		/// </summary>
		private sealed class RecordingValidation : Validation
		{
			/// <summary>
			/// Holds the name last given to Start(string), and every report is prefixed with it. A
			/// report made before any entry has started concatenates a null, so it begins with ":
			/// ".
			/// </summary>
			private string mEntry;
			public readonly List<string> Reports = new List<string>();
			/// <summary>
			/// Answers true for every element. The hooks that report nothing are left empty, so
			/// only value, missing-entry, item-type and exception reports are kept, in the order
			/// they are made.
			/// </summary>
			public override bool Start(Element element) { return true; }
			public override void Start(string entry) { mEntry = entry; }
			public override void Start(int index) { }
			public override void Finish(Element element) { }
			public override void Seen(RefAtom refAtom) { }
			public override void ReportEntryVersion(string entry, PDFVersion version) { }
			public override void ReportUnknownEntryName(string entry) { }
			public override void ReportIncorrectEntryValue(string value) { Reports.Add(mEntry + ": incorrect " + value); }
			public override void ReportMissingRequiredEntry() { Reports.Add(mEntry + ": missing"); }
			public override void ReportNotIndirectObject() { }
			public override void ReportIncorrectItemType(string expectedType, string actualType, Atom atom) { Reports.Add(mEntry + ": type " + actualType); }
			public override void ReportIncorrectNumberOfEntries(int expected, int found) { }
			public override void ReportException(Element element, Exception ex) { Reports.Add("exception: " + ex.Message); }
			public override void ReportRecursiveStructure() { }
		}

		[Fact]
		public void GroupingFieldsPassesOverAKidWithoutAPartialName()
		{
			using (Doc doc = new Doc())
			{
				FieldElement parent = new FieldElement(NewDictionaryObject(doc));
				// The kids array is made with the parent as its host, and both kids below name the
				// parent and are added to it.
				parent.EntryKids = new ArrayElement<FieldElement>(parent);
				IndirectObject namedObject = NewDictionaryObject(doc);
				FieldElement named = new FieldElement(namedObject);
				named.EntryT = "a";
				// This second kid has no T entry, that is, no partial name.
				FieldElement widget = new FieldElement(NewDictionaryObject(doc));
				foreach (FieldElement kid in new[] { named, widget })
				{
					kid.EntryParent = parent;
					parent.EntryKids.Add(kid);
				}

				// Grouping the named kid returns false, and the parent still has both kids, so the
				// kid without a name was passed over and nothing was regrouped.
				Assert.False(doc.Form.MakeFieldIntoGroup(Field.Create(namedObject.ID, doc.ObjectSoup)));
				Assert.Equal(2, parent.EntryKids.Count);
			}
		}

		[Fact]
		public void RelatedFilesUnderTheMirroredPlatformAloneAreReadAndKeptByRationalize()
		{
			using (Doc doc = new Doc())
			{
				// Made from plain object text: the public constructor's text is a hidden string (README).
				FileSpecification spec = new FileSpecification(doc.AddObject("<</Type/Filespec>>"), doc.ObjectSoup);
				// The embedded file holds three bytes, and the tuple below names it "source".
				EmbeddedFile file = new EmbeddedFile(doc.ObjectSoup, new byte[] { 1, 2, 3 });
				// The related files are stored only under the key the default platform falls back to.
				spec.SetEmbeddedFiles(am.bkj(1512980394), new[] { Tuple.Create("source", file) });

				// EmbeddedFiles finds the single entry even though it is stored under only the one
				// key.
				Assert.Equal("source", Assert.Single(spec.EmbeddedFiles).Item1);
				// Rationalize runs after the first read; the entry must then be found under the
				// second key as well.
				spec.Rationalize();
				Assert.Equal("source", Assert.Single(spec.GetEmbeddedFiles(am.bkj(1512980445))).Item1);
			}
		}

		[Fact]
		public void EmbeddedFilesSkipANameTreeEntryThatIsNotAReferencedFileSpecification()
		{
			using (Doc doc = new Doc())
			{
				FileSpecification spec = new FileSpecification(doc.ObjectSoup);
				// The Names array holds two name-value pairs: "direct.pdf" with a direct
				// dictionary, and "a.pdf" with a reference to spec.
				ArrayAtom names = new ArrayAtom();
				names.Add(new StringAtom("direct.pdf"));
				names.Add(new DictAtom());
				names.Add(new StringAtom("a.pdf"));
				names.Add(new RefAtom(spec));
				DictAtom tree = new DictAtom();
				tree["Names"] = names;
				DictAtom nameDictionary = new DictAtom();
				nameDictionary["EmbeddedFiles"] = tree;
				// The name dictionary with its EmbeddedFiles tree is set on the catalog's raw
				// atom, with no element involved.
				Atom.SetItem(doc.ObjectSoup.Catalog.Atom, "Names", nameDictionary);

				IDictionary<string, FileSpecification> files = doc.ObjectSoup.Catalog.GetEmbeddedFiles();

				// Only the referenced pair is kept, so the direct dictionary under "direct.pdf" is
				// skipped.
				KeyValuePair<string, FileSpecification> only = Assert.Single(files);
				Assert.Equal("a.pdf", only.Key);
				Assert.Equal(spec.ID, only.Value.ID);
			}
		}

		[Fact]
		public void AReferenceWithoutAPageIsReportedMissingIt()
		{
			using (Doc doc = new Doc())
			{
				doc.Page = doc.AddPage();
				// The reference is made with no entries at all before it is validated.
				ReferenceElement reference = new ReferenceElement(FirstPage(doc), CreationOptions.Direct);
				RecordingValidation validation = new RecordingValidation();
				reference.Validate(validation);

				// F and Page are both required and both absent.
				Assert.Equal(2, validation.Reports.Count(r => r.EndsWith(": missing")));
			}
		}

		[Fact]
		public void ZeroTablePaddingIsValid()
		{
			using (Doc doc = new Doc())
			{
				doc.Page = doc.AddPage();
				StandardLayoutAttributesElement layout = new StandardLayoutAttributesElement(FirstPage(doc), CreationOptions.Direct);
				// Four zero paddings must not be reported as an incorrect value 0.
				layout.EntryTPadding = new[] { 0, 0, 0, 0 };
				RecordingValidation validation = new RecordingValidation();
				layout.Validate(validation);

				Assert.DoesNotContain(validation.Reports, r => r.EndsWith(": incorrect 0"));
			}
		}

		[Fact]
		public void StandardShadingFlagWidthsAreValid()
		{
			using (Doc doc = new Doc())
			{
				doc.Page = doc.AddPage();
				// Both shadings are created indirect, and both are validated into the same
				// recorder, so either incorrect flag width would appear in the one list.
				Type6ShadingElement coons = new Type6ShadingElement(FirstPage(doc), CreationOptions.Indirect);
				coons.EntryBitsPerFlag = 8;
				Type7ShadingElement tensor = new Type7ShadingElement(FirstPage(doc), CreationOptions.Indirect);
				tensor.EntryBitsPerFlag = 4;
				RecordingValidation validation = new RecordingValidation();
				coons.Validate(validation);
				tensor.Validate(validation);

				Assert.DoesNotContain("BitsPerFlag: incorrect 8", validation.Reports);
				Assert.DoesNotContain("BitsPerFlag: incorrect 4", validation.Reports);
			}
		}

		[Fact]
		public void AStreamsFileDecodeParmsFollowItsFileFilters()
		{
			using (Doc doc = new Doc())
			{
				doc.Page = doc.AddPage();
				StreamElement stream = new StreamElement(FirstPage(doc), CreationOptions.Indirect);
				stream.EntryFilter = new[] { "FlateDecode" };
				// Filter names only Flate, while FFilter names LZW and then Flate. The parameters
				// read below follow FFilter.
				stream.EntryFFilter = new[] { "LZWDecode", "FlateDecode" };
				ArrayAtom parms = new ArrayAtom();
				parms.Add(new DictAtom());
				parms.Add(new DictAtom());
				// The two parameter dictionaries are written raw and empty, so their element types
				// can come only from their position against FFilter.
				stream.DictAtom["FDecodeParms"] = parms;

				// The first item is typed as LZW parameters even though Filter's first filter is
				// Flate, which shows that FFilter decides the type.
				Assert.IsType<LzwParametersElement>(stream.EntryFDecodeParms[0]);
				Assert.IsType<FlateParametersElement>(stream.EntryFDecodeParms[1]);
			}
		}

		[Fact]
		public void ARenditionStopIsGuessedAsItsKindAndALineNeedsNoLeaderLines()
		{
			using (Doc doc = new Doc())
			{
				// A stop action names its screen annotation but needs no rendition or script.
				IndirectObject stop = IndirectObject.FromString("<</Type/Action/S/Rendition/OP 1/AN 4 0 R>>");
				doc.ObjectSoup.Add(stop);
				List<string> required = new List<string>();
				// GetRequiredEntries fills the list it is given, and LL must not be among the
				// required entries.
				new LineAnnotationElement().GetRequiredEntries(required);

				// With OP 1 and an AN reference, and no rendition or script, the guessing factory
				// still picks RenditionActionElement.
				Assert.IsType<RenditionActionElement>(ElementFactories.AutoguessFactory(stop.Atom, stop, null));
				Assert.DoesNotContain("LL", required);
			}
		}

		[Fact]
		public void ALinesNegativeLeaderAndZeroCaptionOffsetAreValid()
		{
			using (Doc doc = new Doc())
			{
				// LL is negative and CO has a zero and a negative offset; neither entry may be
				// reported.
				IndirectObject obj = IndirectObject.FromString("<</Type/Annot/Subtype/Line/Rect [0 0 10 20]/L [0 0 10 20]/LL -5/CO [0 -2]>>");
				doc.ObjectSoup.Add(obj);
				RecordingValidation validation = new RecordingValidation();
				new LineAnnotationElement(obj).Validate(validation);

				Assert.DoesNotContain(validation.Reports, r => r.StartsWith("LL:") || r.StartsWith("CO:"));
			}
		}

		[Fact]
		public void A3DMarkupExternalDataWithoutItsAnnotationIsReported()
		{
			using (Doc doc = new Doc())
			{
				D3DAnnotationExternalDataElement data = new D3DAnnotationExternalDataElement(NewDictionaryObject(doc));
				data.EntrySubtype = "Markup3D";
				RecordingValidation validation = new RecordingValidation();
				data.Validate(validation);

				Assert.Contains("3DA: missing", validation.Reports);
			}
		}

		[Fact]
		public void ClearingTheAttributesOfADeviceNSpaceKeepsItsTintTransform()
		{
			using (Doc doc = new Doc())
			{
				// The array is laid out as DeviceN, the colorant names, the alternate space, the
				// tint transform dictionary and the attributes dictionary: five items.
				ArrayAtom names = new ArrayAtom();
				names.Add(new NameAtom("Spot"));
				ArrayAtom array = new ArrayAtom();
				array.Add(new NameAtom("DeviceN"));
				array.Add(names);
				array.Add(new NameAtom("DeviceGray"));
				array.Add(new DictAtom());
				array.Add(new DictAtom());
				IndirectObject obj = new IndirectObject();
				obj.Atom = array;
				doc.ObjectSoup.Add(obj);
				DeviceNColorSpaceElement space = new DeviceNColorSpaceElement(obj);

				space.EntryAttributes = null;

				// Clearing the attributes drops only the fifth item, so four remain and the tint
				// transform stays at index 3.
				Assert.Equal(4, space.ArrayAtom.Count);
			}
		}

		[Fact]
		public void AFormWithoutACalculationOrderIsGuessedAsAForm()
		{
			using (Doc doc = new Doc())
			{
				// The dictionary has Fields, DA and DR but no CO, and has no Type, so the guess
				// rests on these entries alone.
				DictAtom form = new DictAtom();
				form["Fields"] = new ArrayAtom();
				form["DA"] = new StringAtom("/Helv 0 Tf 0 g");
				form["DR"] = new DictAtom();
				IndirectObject obj = new IndirectObject();
				obj.Atom = form;
				doc.ObjectSoup.Add(obj);

				Assert.IsType<InteractiveFormElement>(ElementFactories.AutoguessFactory(obj.Atom, obj, null));
			}
		}

		[Fact]
		public void AHideActionKeepsTheAnnotationItHides()
		{
			using (Doc doc = new Doc())
			{
				HideActionElement action = new HideActionElement(NewDictionaryObject(doc));
				TextAnnotationElement note = new TextAnnotationElement(NewDictionaryObject(doc));
				action.EntryT = note;

				// The T entry, under the key EntryT writes.
				Assert.Equal(note.Object.ID, Assert.IsType<RefAtom>(action.DictAtom[am.bkj(1512991442)]).ID);
			}
		}

		[Fact]
		public void AnAnnotationsSoftLightBlendModeIsValid()
		{
			using (Doc doc = new Doc())
			{
				// The annotation has blend mode SoftLight.
				IndirectObject obj = IndirectObject.FromString("<</Type/Annot/Subtype/Square/Rect [0 0 10 20]/BM/SoftLight>>");
				doc.ObjectSoup.Add(obj);
				RecordingValidation validation = new RecordingValidation();
				new AnnotationElement(obj).Validate(validation);

				// SoftLight must not be flagged as an incorrect value.
				Assert.DoesNotContain("BM: incorrect SoftLight", validation.Reports);
			}
		}

		[Fact]
		public void ACollectionSplitOfItsOwnTypeIsValid()
		{
			using (Doc doc = new Doc())
			{
				CollectionSplitElement split = new CollectionSplitElement(NewDictionaryObject(doc));
				split.EntryType = "CollectionSplit";
				// Direction is set to H on a split typed CollectionSplit, and the list must stay
				// empty.
				split.EntryDirection = "H";
				RecordingValidation validation = new RecordingValidation();
				split.Validate(validation);

				Assert.Empty(validation.Reports);
			}
		}

		[Fact]
		public void AnXObjectsAFNeedsPdf20WhileAnUnknownEntryStaysUnknown()
		{
			using (Doc doc = new Doc())
			{
				// The one-byte stream is wrapped both as an XObject and as a PostScript XObject.
				StreamObject stream = new StreamObject(doc.ObjectSoup, new byte[] { 1 });

				// AF reports PDF20 on the XObject, while an unknown key on the PostScript wrapper
				// stays PDFVersion.None.
				Assert.Equal(PDFVersion.PDF20, new XObjectElement(stream).GetEntryVersion("AF"));
				Assert.Equal(PDFVersion.None, new PostScriptXObjectElement(stream).GetEntryVersion("AnyKey"));
			}
		}

		[Fact]
		public void ARequirementToEnableScriptsIsValid()
		{
			using (Doc doc = new Doc())
			{
				doc.Page = doc.AddPage();
				RequirementElement requirement = new RequirementElement(FirstPage(doc), CreationOptions.Direct);
				requirement.EntryType = "Requirement";
				// A requirement typed Requirement with S EnableJavaScripts must produce no report
				// of any kind.
				requirement.EntryS = "EnableJavaScripts";
				RecordingValidation validation = new RecordingValidation();
				requirement.Validate(validation);

				Assert.Empty(validation.Reports);
			}
		}

		[Fact]
		public void AWellFormedSlideshowHasNoIncorrectValue()
		{
			using (Doc doc = new Doc())
			{
				doc.Page = doc.AddPage();
				SlideshowElement slideshow = new SlideshowElement(FirstPage(doc), CreationOptions.Direct);
				slideshow.EntryType = "SlideShow";
				slideshow.EntrySubtype = "Embedded";
				RecordingValidation validation = new RecordingValidation();
				slideshow.Validate(validation);

				// Only incorrect-value reports are ruled out; missing-entry reports may still
				// occur.
				Assert.DoesNotContain(validation.Reports, r => r.Contains(": incorrect "));
			}
		}

		[Fact]
		public void AScreenParametersMhOpacityAboveOneIsReported()
		{
			using (Doc doc = new Doc())
			{
				doc.Page = doc.AddPage();
				MediaScreenParametersElement parameters = new MediaScreenParametersElement(FirstPage(doc), CreationOptions.Direct);
				DictAtom mh = new DictAtom();
				// The inner dictionary holds the real 2.0, and it is set on the parameters'
				// dictionary under its own key.
				mh[am.bkj(1512994265)] = new NumAtom(2.0);
				parameters.DictAtom[am.bkj(1513005750)] = mh;
				RecordingValidation validation = new RecordingValidation();
				parameters.Validate(validation);

				// The report is expected under the inner key, with the value written as 2, not
				// 2.0.
				Assert.Contains(am.bkj(1512994265) + ": incorrect 2", validation.Reports);
			}
		}

		[Fact]
		public void AClipSectionOfClipDataHasNoIncorrectSubtype()
		{
			using (Doc doc = new Doc())
			{
				doc.Page = doc.AddPage();
				MediaClipSectionElement section = new MediaClipSectionElement(FirstPage(doc), CreationOptions.Direct);
				section.EntryS = am.bkj(1513009184);
				DictAtom data = new DictAtom();
				data[am.bkj(1512988249)] = new NameAtom(am.bkj(1513009194));
				section.DictAtom[am.bkj(1512994389)] = data;
				RecordingValidation validation = new RecordingValidation();
				section.Validate(validation);

				// Only the incorrect-subtype report for the data dictionary is ruled out; other
				// reports may still occur.
				Assert.DoesNotContain(am.bkj(1512988249) + ": incorrect " + am.bkj(1513009194), validation.Reports);
			}
		}

		[Fact]
		public void RichMediaDictionariesOfTheirOwnNamesHaveNoIncorrectValue()
		{
			using (Doc doc = new Doc())
			{
				doc.Page = doc.AddPage();
				// The names that RichMediaAnnotation writes, and those by which the element factory
				// knows each kind.
				RichMediaParamsElement parameters = new RichMediaParamsElement(FirstPage(doc), CreationOptions.Direct);
				parameters.EntryType = am.bkj(1513009820);
				parameters.EntryBinding = am.bkj(1513020481);
				RichMediaPositionElement position = new RichMediaPositionElement(FirstPage(doc), CreationOptions.Direct);
				position.EntryType = am.bkj(1513012591);
				position.EntryHAlign = am.bkj(1513020907);
				position.EntryVAlign = am.bkj(1513020902);
				RichMediaInstanceElement instance = new RichMediaInstanceElement(FirstPage(doc), CreationOptions.Direct);
				instance.EntryType = am.bkj(1513012599);
				instance.EntrySubtype = am.bkj(1513021202);
				RichMediaSettingsElement settings = new RichMediaSettingsElement(FirstPage(doc), CreationOptions.Direct);
				settings.EntryType = am.bkj(1513012615);
				RichMediaPresentationElement presentation = new RichMediaPresentationElement(FirstPage(doc), CreationOptions.Direct);
				presentation.EntryType = am.bkj(1513009726);
				presentation.EntryStyle = am.bkj(1512998892);
				// All five elements report into one recorder, so a single check covers each of
				// them.
				RecordingValidation validation = new RecordingValidation();
				parameters.Validate(validation);
				position.Validate(validation);
				instance.Validate(validation);
				settings.Validate(validation);
				presentation.Validate(validation);

				Assert.DoesNotContain(validation.Reports, r => r.Contains(": incorrect "));
			}
		}

		[Fact]
		public void AMixingHintsDictionaryWithoutAPrintingOrderIsReportedMissingIt()
		{
			using (Doc doc = new Doc())
			{
				doc.Page = doc.AddPage();
				DeviceNMixingHintsElement hints = new DeviceNMixingHintsElement(FirstPage(doc), CreationOptions.Direct);
				RecordingValidation validation = new RecordingValidation();
				hints.Validate(validation);

				// PrintingOrder is the one required entry; Solidities and DotGain are optional.
				Assert.Equal("EntryPrintingOrder: missing", Assert.Single(validation.Reports));
			}
		}
	}
}
