/*
 * Adds tagged-PDF structure to a Doc in two passes. AutoTag first handles any pending focus
 * regions in Doc.Tag.Focii: it ensures a structure tree, purges page resources, selects the text
 * inside each focus rectangle and links the resulting marked-content IDs into the focus element's
 * kids and the page's parent-tree array. Only when the "AutoTag.PDFUA" info is nonzero does it
 * parse every page's content into a TagItem tree, wrap uncovered BDC/MP spans in new marked
 * content, attach marked-content references to structure elements and write each page's content
 * back as a new layer. Structure, Title, Language and Warnings are shared across both passes, and
 * Prepare must run on Structure before either pass changes it.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Elements;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Operations;
using WebAlvetor.ABCpdf13.Operations.Accessibility;
using WebAlvetor.ABCpdf13.Operations.Images;

namespace WebAlvetor.ABCpdf13.Internal {
	class AutoTagOperation {
		Doc doc;
		Structure structure;

		/// <summary>
		/// Kept when the XMP metadata has no title; under PDF/UA AddLangToDoc writes it into the
		/// metadata.
		/// </summary>
		string title = "Title";
		/// <summary>
		/// Prepare writes this to the catalog Lang whenever it is non-null, so the empty default is
		/// written as well.
		/// </summary>
		string language = "";
		/// <summary>
		/// The TextSelector in TagFocii is given this same list, so its warnings collect here.
		/// </summary>
		List<string> warnings = new List<string>();

		/// <summary>
		/// Reads the title from the XMP InfoTitle and the language from the catalog Lang, keeping
		/// the defaults when either is missing or empty.
		/// </summary>
		public AutoTagOperation(Doc doc) {
			this.Doc = doc;

			WebAlvetor.ABCpdf13.Objects.Metadata xmpMetadata = Doc.ObjectSoup.Catalog.Metadata;
			if (xmpMetadata != null && !string.IsNullOrEmpty(xmpMetadata.InfoTitle)) {
				Title = xmpMetadata.InfoTitle;
			}

			CatalogElement catalogElement = new CatalogElement(Doc.ObjectSoup.Catalog);
			if (!string.IsNullOrEmpty(catalogElement.EntryLang)) {
				Language = catalogElement.EntryLang;
			}
		}

		public Doc Doc {
			get { return doc; }
			private set { doc = value; }
		}

		public string Title {
			get { return title; }
			set { title = value; }
		}

		public string Language {
			get { return language; }
			set { language = value; }
		}

		public Structure Structure {
			get { return structure; }
			private set { structure = value; }
		}

		public List<string> Warnings {
			get { return warnings; }
			set { warnings = value; }
		}
		
		public void AutoTag() {
			// Throws ArgumentNullException when Doc is null.
			if (Doc == null) throw new ArgumentNullException();

			if (Doc.Tag.Focii.Count > 0) {
				Structure = new Structure(Doc);
				Prepare();

				// The list is detached and replaced with an empty one before tagging, so a later
				// call does not process the same focii again.
				List<XTagging.Focus> focii = Doc.Tag.Focii;
				Doc.Tag.Focii = new List<XTagging.Focus>();
				TagFocii(focii);
			}

			// by doing this check first we get smaller and faster behaviour during real typeset when we skip tag doc
			if (Doc.GetInfoInt(0, "AutoTag.PDFUA") == 0) {
				return;
			}

			// Returns before any metadata change when no page had content to parse.
			TagDoc full = FindTags();
			if (full.Pages.Count == 0) {
				return;
			}

			AddLangToDoc(Doc, Title);

			foreach (Page p in full.AllPages) {
				if (!full.Pages.TryGetValue(p, out TagPage tp)) continue;
				AddMCIDToPage(full, tp);
			}

			// Created here only when the focii pass did not already create it.
			if (Structure == null) {
				Structure = new Structure(Doc);
			}

			Prepare();

			for (int pageNumber = 0; pageNumber < full.AllPages.Length; pageNumber++) {		// need these in exact order so have to base on page number
				Page p = full.AllPages[pageNumber];
				// Sets tab order to structure order on every page, including pages skipped just
				// below.
				p.Atom.SetItem("Tabs", new NameAtom("S"));
				if (!full.Pages.TryGetValue(p, out TagPage tp)) continue;
				// Recomputed for each page because the previous page's elements change where the
				// next insertion belongs.
				AddImageDocUtilities.FindInsertionPoint(Doc, Structure, out StructureElementElement parent, out int insertIndex);
				AddStructureToPage(full, p, tp, parent, insertIndex);
			}
		}

		#region structure

		/// <summary>
		/// Sets the metadata title, creating the metadata when absent, then runs the PDF/UA
		/// conformer when one is available, with errors and messages collected into local lists.
		/// </summary>
		static void AddLangToDoc(Doc doc, string title) {
			Catalog catalog = doc.ObjectSoup.Catalog;
			if (catalog.Metadata == null) {
				catalog.Metadata = new Metadata(doc.ObjectSoup);
			}
			catalog.Metadata.InfoTitle = title;

			// need to run metadata stripper - there will be info/xmp inconsistencies otherwise
			var errors = new List<string>();
			var messages = new List<string>();
			using (var PDFUAConformer = new WebAlvetor.ABCpdf13.Internal.PdfA.PdfUAConformer(doc, true, true)) {
				if (!PDFUAConformer.IsNull) {
					PDFUAConformer.Errors = errors;
					PDFUAConformer.Messages = messages;
					XUtils.MakeConformant(doc.mDoc, PDFUAConformer.InvokeDelegate);
				}
			}
		}

		/// <summary>
		/// Creates the tree when needed and sets its title only if it is empty. It ensures Root has
		/// at least a Document kid and that the last Document element has a K array.
		/// </summary>
		void Prepare() {
			Structure structure = Structure;
			structure.CreateAsRequired();

			if (String.IsNullOrEmpty(Structure.Title) && Title != null) {
				structure.Title = Title;
			}
			CatalogElement catalog = new CatalogElement(Doc.ObjectSoup.Catalog);
			if (Language != null) {
				catalog.EntryLang = Language;
			}

			if (structure.Root.EntryK == null || structure.Root.EntryK.Count == 0) {
				structure.Root.AddKid("Document");
			}
			// find the last document structure node to allow for multiple KeepTogether
			List<StructureElementElement> doc = structure.FindElementsByType("Document");
			// With two Document elements the second gets the K array; with none, Root is used.
			StructureElementElement parent = doc.Count >= 1 ? doc[doc.Count - 1] : structure.Root;
			if (parent.EntryK == null) {
				parent.EntryK = new ArrayElement<Element>(parent, CreationOptions.Default);
			}
		}

		/// <summary>
		/// Tags each focus region. It purges resources, checks form XObjects that several pages
		/// share, then selects text per focus and records each MCID both in the focus element's K
		/// array and in the page's parent-tree array.
		/// </summary>
		public void TagFocii(System.Collections.Generic.List<XTagging.Focus> focii) {
			var rp = new ResourcePurger();
			rp.PurgeImages = true;
			rp.PurgeFonts = true;

			// Page numbers are 1-based, so index i selects page i + 1.
			for (var i = 0; i < Doc.PageCount; i++) {
				Doc.PageNumber = i + 1;
				var histoPage = (Page) Doc.ObjectSoup[Doc.Page];
				rp.Scan(histoPage);
			}

			rp.Purge();

			// Counts the pages that use each form XObject, and idsPerPage holds each page's form
			// XObject IDs at index page number minus 1. For example, a form XObject with ID 12
			// used on pages 1 and 3 gets a count of 2.
			var ctxPerObjectID = new Dictionary<int, int>();
			var idsPerPage = new List<HashSet<int>>();

			for (var i = 0; i < Doc.PageCount; i++) {
				Doc.PageNumber = i + 1;
				var histoPage = (Page) Doc.ObjectSoup[Doc.Page];
				var formXObjectKeys = histoPage.GetResourcesByType(Names.XObject, false, true, false, true, null);
				var objectIDs = new HashSet<int>();
				idsPerPage.Add(objectIDs);
				foreach (var xobject in formXObjectKeys) {
					var formXObject = histoPage.ResolveObj(xobject) as FormXObject;
					if (formXObject != null) {
						objectIDs.Add(formXObject.ID);
						ctxPerObjectID.TryGetValue(formXObject.ID, out var ctx);
						ctxPerObjectID[formXObject.ID] = ctx + 1;
					}
				}
			}

			// Throws when the form XObject already carries the XTagging.Used marker, and otherwise
			// returns false.
			bool TestAndFix(int objectID) {
				var obj = Doc.ObjectSoup[objectID];
				var obj2 = obj as FormXObject;
				if (obj2 != null && Atom.GetItem(obj2.Atom, "XTagging.Used") != null)
					throw new Exception("Add Text with Html Start and Add Image with Num Tagging the same object on the same page, we cannot do this.");
				return false;
			}

			// Ensures each page is checked once, however many focii fall on it.
			var fixedPages = new HashSet<int>();

			for (var i = 0; i < focii.Count; i++) {
				if (fixedPages.Contains(focii[i].PageNumber)) continue;
				fixedPages.Add(focii[i].PageNumber);
				Doc.PageNumber = focii[i].PageNumber;
				var histoPage = (Page) Doc.ObjectSoup[Doc.Page];
				var objectIDs = idsPerPage[focii[i].PageNumber - 1];
				bool willFix = false;
				foreach (var id in objectIDs) {
					// Only form XObjects referenced from more than one page are tested.
					if (ctxPerObjectID[id] != 1 && TestAndFix(id)) {
						willFix = true;
					}
				}
				if (willFix) {
					histoPage.StampFormXObjects(true);
				}
			}

			// One selector is reused, with ScanPage, Tag and Commit run once per focus.
			var ts = new TextSelector();
			ts.Warnings = Warnings;
			Page page;

			for (var i = 0; i < focii.Count; i++) {
				var focus = focii[i];
				Doc.PageNumber = focus.PageNumber;
				page = (Page) Doc.ObjectSoup[Doc.Page];
				ts.ScanPage(page);
				var objects = ts.Tag(focus.Rect, focus.Element.EntryS);
				ts.Commit();

				StructureElementElement parent = focus.Element;
				if (parent.EntryK == null) {
					parent.EntryK = new ArrayElement<Element>(parent, CreationOptions.Default);
				}
				// Pg is set on the parent only while no kid references a different page, since the
				// callback keeps returning hasPD.
				if (parent.EntryPg == null) {
					bool hasPD = true;
					parent.ScanKids(kid => {
						if (kid.EntryPg != null && kid.EntryPg.Object.ID != page.ID)
							hasPD = false;
						return hasPD;
					});

					if (hasPD) {
						parent.EntryPg = new PageObjectElement(page);
					}
				}
				// With exactly one tagged object and the parent's Pg on this page, bare MCID
				// integers can be inserted when that object is the page itself.
				bool singleParent = parent.EntryPg != null && parent.EntryPg.Object != null && parent.EntryPg.Object.ID == page.ID;
				bool destructiveOk = objects.Count == 1 && singleParent;

				foreach (var a in objects) {
					var newObjects = new Dictionary<int, IndirectObject>();

					var mcids = ts.GetMcids(a);
					var remaps = ts.GetRemappedMcids(a);

					// Objects without MCIDs are skipped before the parent tree is touched.
					if (mcids.Count == 0) continue;

					ArrayAtom parentKids = GetPageOrCreateKids(Doc, page);

					// we might have some remaps to apply first
					if (remaps.Count > 0) {
						// Old MCIDs are handled in ascending order. For each old MCID k, the code
						// finds the element at parentKids[k] and the kid that holds MCID k, then
						// replaces that kid with the new MCIDs. For example, k = 2 remapped to [5,
						// 3] is sorted to [3, 5], reversed to [5, 3], and each value is inserted
						// at the same index, giving 3 then 5.
						List<int> ids = new List<int>(remaps.Keys);
						ids.Sort();
						foreach (var k in ids) {
							var obj = k < parentKids.Count ? page.ResolveObj(parentKids[k]) : null;
							StructureElementElement structElem = obj != null ? new StructureElementElement(obj) : null;
							ArrayElement<Element> ks = structElem?.EntryK;

							if (ks == null) {
								ts.Warnings.Add($"Text fragment structure element {page.ID} of type null found in remapping is missing ks");
								continue;
							}
							int mcid = -1;
							for (int j = 0; j < ks.Count; j++) {
								var kk = ks[j];
								int mcid2 = -1;
								if (kk.NumAtom != null) {
									mcid2 = kk.NumAtom.Num;
								} else {
									var mcr = kk as MarkedContentReferenceElement;
									if (mcr != null) { 
										mcid2 = mcr.EntryMCID ?? -1;
									}
								}
								if (mcid2 == k) {
									mcid = j;
									break;
								}
							}
							if (mcid < 0) {
								ts.Warnings.Add($"Text fragment remapping can't find mcid {k}");
							}
							if (mcid >= 0) {
								var values = remaps[k];
								values.Sort();
								values.Reverse();
								ks.RemoveAt(mcid);
								foreach (var v in values) {
									ks.Insert(mcid, new Element(new NumAtom(v), page));
								}
								// Kids after the replaced one move right by the number of added
								// entries, so the focus insertion point moves with them.
								if (values.Count != 1 && focus.KidIndex > mcid) {
									focus.KidIndex += values.Count - 1;
								}
							}
							// Parent-tree slots for the remapped values point back to the same
							// element, and gaps up to the last new MCID are filled with null.
							if (mcid >= 0) {
								var valueSet = new HashSet<int>(remaps[k]);
								int lastMCID = mcids[mcids.Count - 1];
								for (int i2 = 0; i2 <= lastMCID; i2++) {
									if (valueSet.Contains(i2)) {
										var atom = new RefAtom(obj);
										if (parentKids.Count > i2) {
											parentKids[i2] = atom;
										} else {
											parentKids.Add(atom);
										}
									} else {
										if (parentKids.Count <= i2) {
											parentKids.Add(new NullAtom());
										}
									}
								}
							}
						}
					}

					// Form XObject content gets " in ID" added to each marked-content dictionary,
					// which also rules out the bare-integer form.
					string innerText = !(a is Page) ? $" in {a.ID}" : string.Empty;
					bool numbersOnly = destructiveOk && innerText.Length == 0;
					var parent2 = parent.Object;
					ArrayAtom kids = GetOrCreateKids(parent2);
					int kidIndex = focus.KidIndex;

					// For example, MCIDs [4, 5] with numbersOnly insert the integers 4 and 5 at
					// KidIndex and KidIndex + 1.
					for (var j = 0; j < mcids.Count; j++) {
						int mcid = mcids[j];
						newObjects[mcid] = parent2;

						if (numbersOnly) {
							kids.Insert(kidIndex++, new NumAtom(mcid));
						} else {
							kids.Insert(kidIndex++, Atom.FromString($"<</MCID {mcid}/Pg {page.ID}{innerText}>>BDC"));
						}
					}

					// For example, MCIDs [2, 3] with parentKids.Count of 1 set index 1 to null and
					// indexes 2 and 3 to references to the parent element.
					if (newObjects.Count > 0) {
						int lastMCID = mcids[mcids.Count - 1];
						var valueSet = new HashSet<int>(mcids);
						for (var j = 0; j <= lastMCID; j++) {
							if (valueSet.Contains(j)) {
								newObjects.TryGetValue(j, out IndirectObject indObj);
								var atom = a == null ? new NullAtom() : (Atom) new RefAtom(indObj);
								if (parentKids.Count > j) {
									parentKids[j] = atom;
								} else {
									parentKids.Add(atom);
								}
							} else {
								if (parentKids.Count <= j) {
									parentKids.Add(new NullAtom());
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Registers a hook that parses each added content array into operator/position tuples,
		/// adds all pages, then builds a TagPage for each page that has a content array and links
		/// twins.
		/// </summary>
		TagDoc FindTags() {
			TagDoc td = new TagDoc();
			ContentStreamOperation cso = new ContentStreamOperation(Doc);
			var parseMap = new Dictionary<IndirectObject, IList<Tuple<string, int>>>();
			string[] t = null;
			cso.OnAdded = ((Action<IndirectObject>)(arg => {
				cso.ArrayAtoms.TryGetValue(arg, out var a); 
				if (a == null) return;
				var x = ContentStreamOperation.Parse(a, out t);
				ContentStreamOperation.CopyForUndo(x, 0, x.Length, int.MinValue, int.MinValue);
				parseMap[arg] = x;
			}));

			cso.AddPages();

			td.AllPages = Doc.ObjectSoup.Catalog.Pages.GetPageArrayAll();

			foreach (Page p in td.AllPages) {
				cso.ArrayAtoms.TryGetValue(p, out var aa);
				if (aa != null) {
					TagPage tp = FillTagPage(p, aa, parseMap[p]);
					td.Pages[p] = tp;
				}
			}
			td.FindTwins();
			return td;
		}

		/// <summary>
		/// Rebuilds the marked-content tree from the parsed operators. A BDC adds a child TagItem
		/// and descends into it, and any other non-MP operator is treated as an end of marked
		/// content.
		/// </summary>
		TagPage FillTagPage(Page p, ArrayAtom aa, IList<Tuple<string, int>> stackparse) {
			TagPage tp = new TagPage(p);
			tp.Array = aa;
			var root = tp.Root;
			var stack = new List<int> { };

			for (var i = 0; i < stackparse.Count; i++) {
				const string BDC = "BDC";
				var tuple = stackparse[i];
				var opAtom = tuple.Item1;

				if (opAtom == BDC) {
					var prms = tuple.Item1 == BDC ? OpAtom.GetParameters(aa, tuple.Item2) : null;
					// Throws when a BDC has no parameters.
					if (prms == null) throw new Exception($"Unexpected tagging on page {p.PageNumber} whilst adding PDFUA");
					TagItem ti = new TagItem((NameAtom) prms[0], (DictAtom) prms[1]);
					// CreateStructTree will have used the next values
					tp.LastMCID = Math.Max(tp.LastMCID, ti.MCID);
					root.AddKid(ti);
					ti.Location.Start = tuple.Item2;
					root = ti;
					if (stack.Count > 0) {
						var v = stack[stack.Count - 1];
						if (v >= 0) {
							stack[stack.Count - 1] = v + 1;
						} else {
							stack.Add(1);
						}
					}
				}
				else if (opAtom == "MP") {  // marked content point
					var v = stack.Count > 0 ? stack[stack.Count - 1] : 1;
					if (v > 0) {
						stack.Add(-1);
					} else if (v < 0) {
						stack[stack.Count - 1] = v - 1;
					} else {
						stack.RemoveAt(stack.Count - 1);
						v = stack[stack.Count - 1];
						stack[stack.Count - 1] = v - 1;
					}
				}
				else {  // end marked content
					int d = stack.Count > 0 ? stack[stack.Count - 1] : 1;
					var v = d;
					if (d > 0) {
						// An end at the top level does not move above the page root.
						if (root.Parent != null) {
							if (stack.Count > 0) {
								stack[stack.Count - 1] = v - 1;
							}
							root.Location.End = tuple.Item2;
							root = root.Parent;
						}
					} else {
						if (v == 0) { 
							stack.RemoveAt(stack.Count - 1); 
							v = stack[stack.Count - 1]; 
						}
						if (v < -1) {
							stack[stack.Count - 1] = v + 1;
						} else {
							stack.RemoveAt(stack.Count - 1);
						}
					}
				}
			}

			return tp;
		}

		/// <summary>
		/// Finds adjacent BDC/MP pairs that no existing item with MCID at least FirstMCID already
		/// covers, and wraps each one in new marked content under its containing item. Items with
		/// End 0 were never closed, so their end is taken as the array length.
		/// </summary>
		void AddMCIDToPage(TagDoc full, TagPage pi) {
			var ctx = new Ranges();

			pi.Root.ForAll(item => {
				if (item.Location.End == 0) { item.Location.End = pi.Array.Count; }
				if (item.MCID >= pi.FirstMCID) {
					ctx.Add(item.Location);
				}
				return TagItem.Action.Continue;
			}, TagItem.Order.BreadthFirst);

			var all = ObjectUtils.FindOpAtomsW(pi.Array.mAtom, new string[] { "BDC", "MP" });
			// Keeps the wrapper alive while its underlying atom is scanned.
			GC.KeepAlive(pi.Array);
			var minimal = new List<Range>();
			for (var i = 0; i + 1 < all.Count; i += 2) {
				if (all[i].Item1 != "BDC" || all[i + 1].Item1 != "MP") continue;
				var r = new Range(all[i].Item2, all[i + 1].Item2);
				var exists = ctx.Contains(r);
				if (!exists) {
					minimal.Add(r);
				}
			}

			// Working from the last range backwards means insertions never shift a range that is
			// still waiting to be handled.
			for (var i = minimal.Count - 1; i >= 0; i--) {
				var r = minimal[i];

				TagItem ex = null;
				pi.Root.ForAll(item => {
					if (item.Location.Contains(r)) {
						ex = item;
						return TagItem.Action.Continue;
					}

					return TagItem.Action.Base;
				}, TagItem.Order.DepthFirst);

				if (ex != null) {
					var ti = new TagItem(pi.Root.Page, r, ex.Type, ++pi.LastMCID);

					// The EMC is inserted first so Start stays valid. Name, dict and BDC then end
					// up in that order at Start. For example, Start 10 and End 20 give name 10,
					// dict 11, BDC 12, the content at 13 to 23 and EMC at 24.
					pi.Array.Insert(ti.Location.End + 1, new OpAtom("EMC"));
					pi.Array.Insert(ti.Location.Start, new OpAtom("BDC"));

					pi.Array.Insert(ti.Location.Start, ti.Dict);
					pi.Array.Insert(ti.Location.Start, ti.Name);

					// correct the parent locations
					pi.Root.ForAll(item => {
						if (item.Location.Start >= ti.Location.Start) {
							item.Location.Start += 4;
						}
						if (item.Location.End >= ti.Location.Start) {
							item.Location.End += 4;
						}
						return TagItem.Action.Continue;
					}, TagItem.Order.BreadthFirst);

					// The new item was not in the tree during the shift, so only its end moves by
					// 4, onto its EMC.
					ti.Location.End += 4;
					ex.AddKid(ti, ti.Location);
				}
			}
		}

		/// <summary>
		/// Appends a marked-content reference to the structure dictionary of each outermost item
		/// that has an MCID, skipping its descendants, and records each item's KidIndex for
		/// removal. It then writes the page content out as a new layer.
		/// </summary>
		void AddStructureToPage(TagDoc full, Page p, TagPage pi, StructureElementElement parent, int kidIndex) {
			var newObjects = new Dictionary<int, IndirectObject>();
			int lowest = int.MaxValue;
			int highest = int.MinValue;

			var ctx = new List<int>();
			pi.Root.ForAll(item => {
				if (item.MCID >= 0) {
					StructureElementElement mcTag = new StructureElementElement(item.Dict);
					ArrayElement<Element> kids = mcTag.EntryK;
					kids.Add(new MarkedContentReferenceElement(kids, CreationOptions.Default, p, item.MCID));
					ctx.Add(item.KidIndex);

					return TagItem.Action.Skip;
				}
				return TagItem.Action.Continue;
			}, TagItem.Order.BreadthFirst);

			var parentKids = AutoTagOperation.GetPageOrCreateKids(Doc, p);

			// Pads the parent-tree array with nulls up to lowest, and throws if the array is
			// already longer than lowest.
			if (newObjects.Count > 0) {
				while (parentKids.Count < lowest) {
					parentKids.Add(new NullAtom());
				}
				if (parentKids.Count != lowest) {
					throw new Exception("Mismatch between parentKids.Count and lowest");
				}
				for (int i = lowest; i <= highest; i++) {
					newObjects.TryGetValue(i, out IndirectObject o);
					Atom atom = o == null ? new NullAtom() : (Atom) new RefAtom(o);
					parentKids.Add(atom);
				}
			}

			// Removes from the highest index down so earlier indexes stay valid; for example, [3,
			// 7] removes 7 first, then 3.
			ctx.Sort();
			for (int i = ctx.Count - 1; i >= 0; i--) {
				int index = ctx[i];
				pi.Array.RemoveAt(index);
			}

			byte[] bytes = pi.Array.GetData();
			var stream = new StreamObject(Doc.ObjectSoup);
			// Stores the serialized array without its first and last byte.
			stream.SetData(bytes, 1, bytes.Length - 2);
			Doc.SetInfo(p.ID, "PageContentSplit", string.Empty);
			p.AddLayer(stream);
		}

		/// <summary>
		/// Returns the page's parent-tree array. A page without StructParents takes
		/// ParentTreeNextKey, which must be present, and the key advances, so 5 becomes the page's
		/// key and 6 the next key. A missing entry for existing key 9 gets a new array and a next
		/// key of max(current, 9) + 1.
		/// </summary>
		static ArrayAtom GetPageOrCreateKids(Doc doc, Page page) {
			CatalogElement catalogElement = new CatalogElement(doc.ObjectSoup.Catalog);
			PageObjectElement pageElement = new PageObjectElement(page);
			NumberTree<Element> parentTree = new NumberTree<Element>(catalogElement.EntryStructTreeRoot.EntryParentTree);

			ArrayAtom parent = null;
			if (pageElement.EntryStructParents == null) {
				int key = catalogElement.EntryStructTreeRoot.EntryParentTreeNextKey.Value;
				catalogElement.EntryStructTreeRoot.EntryParentTreeNextKey = key + 1;
				pageElement.EntryStructParents = key;
				parent = new ArrayAtom();
				parentTree[key] = new Element(parent, catalogElement.Host);
			} else {
				int key = pageElement.EntryStructParents.Value;
				parentTree.TryGetValue(key, out var i);
				if (i == null) {
					i = new Element(new ArrayAtom(), catalogElement.Host);
					parentTree[key] = i;
					catalogElement.EntryStructTreeRoot.EntryParentTreeNextKey = Math.Max(catalogElement.EntryStructTreeRoot.EntryParentTreeNextKey ?? 0, key) + 1;
				}
				parent = i.ArrayAtom;
			}

			return parent;
		}

		/// <summary>
		/// Returns K as an array. A missing K becomes an empty array, and a K that refers to an
		/// object becomes an array holding that reference. Any other non-array value throws.
		/// </summary>
		public static ArrayAtom GetOrCreateKids(IndirectObject parent) {
			DictAtom mine = (DictAtom) parent.Atom;
			Atom kids = mine[Names.K];
			Atom resolved = parent.Resolve(kids);
			if (resolved is ArrayAtom) {
				return (ArrayAtom) resolved;
			} else {
				ArrayAtom atom = new ArrayAtom();
				mine[Names.K] = atom;
				if (resolved != null) {
					IndirectObject o = parent.ResolveObj(kids);
					if (o == null) {
						throw new Exception("Kids was not an array, nor an indirect object refering to an array");
					}
					atom.Add(new RefAtom(o));
				}
				return atom;
			}
		}
		#endregion
	}
}
