/*
 * Draws one page of a source Doc onto the current page of a destination Doc through the native
 * AddImageDoc call, then can carry over annotations, form fields, a constant opacity and tagged
 * structure. The public AddImageDoc prepares a RemapState. The private overload saves and restores
 * both documents' page, orientation and units around the native copy and the annotation copy.
 * AddAnnotations records each source-to-destination object ID in that state. Opacity is applied
 * only after annotations are linked, by rewriting the page layer and each copied appearance stream
 * to share one ExtGState. The structure step then reads the state's maps to copy the relevant
 * structure elements, wraps them in a new Image element placed by FindInsertionPoint, and merges
 * role map, class map and ID tree entries.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Elements;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.ABCpdf14.Operations.Accessibility;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal static partial class AddImageDocUtilities
	{
		/// <summary>
		/// Shortest form: tags off, formXObjectOnly false and no RemapState, so the structure step
		/// never runs.
		/// </summary>
		public static int AddImageDoc(Doc dst, Doc src, int page, XRect rect, bool addAnnotations, double? alpha)
			=> AddImageDoc(dst, src, page, rect, addAnnotations, false, alpha, false, null);

		/// <summary>
		/// Copying the family of a structure element follows its kids but not its parent link (P),
		/// which would pull in the whole structure tree; the parents are copied on their own.
		/// </summary>
		internal static bool PruneStructs(IndirectObject owner, DictAtom dict, string key)
		{
			// Only the P entry of a dictionary is pruned; every other key is still followed.
			return dict != null && key == "P";
		}

		public static int AddImageDoc(Doc dst, Doc src, int page, XRect rect, bool addAnnotations, bool addTags, double? alpha, bool formXObjectOnly, RemapState state)
			=> AddImageDoc(dst, src, page, rect, addAnnotations, addTags, alpha, formXObjectOnly, state, out _);

		/// <summary>
		/// root receives the new Image structure element. It stays null when tags are off, when the
		/// source has no structure tree, or when no copied object is a structure parent.
		/// </summary>
		public static int AddImageDoc(Doc dst, Doc src, int page, XRect rect, bool addAnnotations, bool addTags, double? alpha, bool formXObjectOnly, RemapState state, out StructureElementElement root)
		{
			root = null;
			// alpha is on a 0 to 255 scale: null or 255 leaves the image opaque, while 127.5 gives
			// an opacity of 0.5 once divided by 255 below.
			if (alpha.HasValue && (alpha < 0.0 || alpha > 255.0)) throw new ArgumentOutOfRangeException(nameof(alpha));
			// When tags are requested but no state is given, a new RemapState bound to dst is
			// created so the copy can record its ID mappings.
			if (addTags && state == null) state = new RemapState(dst, () => dst.mDoc);
			if (addTags) state.LoadMap();
			// NewInSrc is emptied so that only objects copied by this call are later examined as
			// structure parents.
			if (addTags) state.NewInSrc.Clear();
			// Receives the destination IDs of copied annotations; it stays null without
			// annotations, so the alpha loop below skips them.
			List<int> srcAnnots = addAnnotations ? new List<int>() : null;
			int ret = AddImageDoc(dst, src, page, rect, addAnnotations, formXObjectOnly, srcAnnots, state);
			// The map is loaded again after the copy, whose native part is handed state.State,
			// because the structure step reads SrcToDst for objects that copy created.
			if (addTags) state.LoadMap();

			// We must prefix alpha on after linking annotations
			if (alpha.HasValue && alpha.Value < 255.0)
			{
				try
				{
					// The ExtGState name and object ID made for the page are reused for each
					// copied annotation, so all of them share one opacity setting.
					string name; int matrixID; AddAlpha(dst, alpha.Value / 255.0, out name, out matrixID);
					if (srcAnnots != null) foreach (int dstannot in srcAnnots) AddAlphaToDstAnnot(dst, dstannot, name, matrixID);
				}
				catch (Exception e) { throw PDFException.Create(LocalizableResources.FailedToSetAlpha, e); }
			}

			// Remap structures
			if (addTags && state != null)
			{
#region Remap
				var srcStruct = new Structure(src);
				if (srcStruct.Root != null)
				{
					// Start by limiting to what's on this page
					src.PageNumber = page;
					// Selecting the copied page makes src.Page name it for the remapping below.
					// IDs in NewInSrc with no source object are skipped, and only objects the
					// source parent tree reports as structure parents are kept.
					List<Structure.StructParent> pageStructs = new List<Structure.StructParent>();
					foreach (long objectID in state.NewInSrc)
					{
						IndirectObject io = src.ObjectSoup[(int)objectID];
						if(io == null) continue;
						Structure.StructParent parent = new Structure.StructParent(io, io, srcStruct.ParentTree);
						if (parent.IsParent) pageStructs.Add(parent);
					}
					// Without any structure parent there is nothing to tag, so root stays null.
					if (pageStructs.Count > 0)
					{
						Structure dstStruct = new Structure(dst);
						// Ensures dstStruct.Root and its parent tree exist before the copies are
						// linked into them.
						dstStruct.CreateAsRequired();
						var dstCatalog = new CatalogElement(dst.ObjectSoup.Catalog);
						var srcCatalog = new CatalogElement(src.ObjectSoup.Catalog);

						// Copy the current pages structure tree
						var initialStructs = new HashSet<IndirectObject>();
						foreach (Structure.StructParent parent in pageStructs) foreach (var io in parent.Structs) initialStructs.Add(io);
						// Gathers every structure element these parents reference, then reduces
						// them to the fewest covering subtrees, listed in tree order.
						List<IndirectObject> copyStructs = InsertionUtility(initialStructs);
						ObjectSoupSubset oss = new ObjectSoupSubset(src.ObjectSoup);
						// References typed as Page or Parent go to the destination page, Root to
						// the destination catalog, and ParentTree to the destination structure
						// root.
						oss.RemapTypes[KeyNames.Page] = dst.Page;
						oss.RemapTypes[KeyNames.Parent] = dst.Page;
						oss.RemapTypes[KeyNames.Root] = dst.Root;
						oss.RemapTypes[KeyNames.ParentTree] = dstStruct.Root.Object.ID;
						// Seeding RemapIDs with what the copy already made keeps references to
						// those objects pointing at the existing copies instead of copying them
						// twice. The source page maps to the destination page rather than to the
						// form XObject it became, so page references land on a real page.
						foreach (KeyValuePair<long, long> kv in state.SrcToDst)
							oss.RemapIDs[(int)kv.Key] = kv.Key == src.Page ? dst.Page : (int)kv.Value;
						// Each covering element is copied with its kids, but PruneStructs stops
						// the walk at P links, so the rest of the source tree is not pulled in.
						foreach (IndirectObject relatedStruct in copyStructs) oss.AddFamily(relatedStruct, AddImageDocUtilities.PruneStructs);
						DictElement<ArrayElement<AttributesElement>> classMap = srcCatalog.EntryStructTreeRoot.EntryClassMap;
						int classMapId = 0;
						if (classMap != null)
						{
							// An inline class map has no object ID, so it is added to the source
							// document as a new object that can be copied and looked up by ID.
							classMapId = classMap.Object == null ? src.AddObject(classMap.Atom.ToString()) : classMap.Object.ID;
							oss.AddFamily(src.ObjectSoup[classMapId]);
						}
						oss.CopyTo(dst.ObjectSoup);
						// The source page is left out so its existing mapping to the form XObject
						// survives for the marked content step below.
						foreach (KeyValuePair<int, int> kv in oss.RemapIDs) if (kv.Key != src.Page)
						{
							// Add to the state
							state.SrcToDst[kv.Key] = kv.Value;
							state.DstToSrc[kv.Value] = kv.Key;
						}

						StructureElementElement host; int index;
						// The host element and index decide where the new Image element goes in
						// the destination tree.
						AddImageDocUtilities.FindInsertionPoint(dst, dstStruct, out host, out index);
						var parentTree = dstStruct.ParentTree;
						foreach (Structure.StructParent parent in pageStructs)
						{
							// Each structure parent is registered in the destination parent tree
							// under its copy. A single StructParent entry maps to one element;
							// otherwise the array of all its elements is mapped. Commit runs once,
							// after all entries are added.
							IndirectObject tgt = dst.ObjectSoup[(int)state.SrcToDst[parent.Owner.ID]];
							if (parent.StructParentID != null)
							{
								// A parent that names a StructParent key but whose element cannot
								// be found stops the whole step with an exception.
								if (parent.Struct == null) throw new Exception(String.Format(LocalizableResources.FailedToFindStructure, parent.StructParentID));
								IndirectObject igt = dst.ObjectSoup[(int)state.SrcToDst[parent.Struct.ID]];
								parentTree.AddStructParent(tgt, igt, false);
							}
							else
							{
								var rmt = new ArrayAtom();
								foreach (IndirectObject io in parent.Structs)
								{
									var igt = new RefAtom();
									igt.ID = (int)state.SrcToDst[io.ID];
									rmt.Add(igt);
								}
								parentTree.AddStructParents(tgt, rmt, false);
							}
						}
						parentTree.Commit();

						// A new Image element becomes the single attachment point. Each copied
						// top-level element becomes its kid with P pointing back, and the Image
						// element is inserted into host at index.
						var insert = new StructureElementElement(dstCatalog, CreationOptions.Default);
						insert.EntryType = KeyNames.StructElem;
						insert.EntryS = "Image";
						insert.EntryK = new ArrayElement<Element>(insert, CreationOptions.Default);
						foreach (IndirectObject io in copyStructs)
						{
							var kid = new StructureElementElement(dst.ObjectSoup[(int)state.SrcToDst[io.ID]]);
							insert.EntryK.Add(kid);
							kid.EntryP = insert;
						}
						host.EntryK.Insert(index, insert);
						insert.EntryP = host;

						// create a cache of replaceable parts
						var replace = new List<StructureElementElement>();
						// Elements with a K entry are collected before any K entry is rewritten
						// below.
						Extension.ScanKids(insert, el => {
							StructureElementElement sel = el as StructureElementElement;
							if (sel != null && sel.EntryK != null) replace.Add(sel);
							return false; }, null);
						// Adjust marked content refs to point to target ID and form
						var dstForm = new FormXObjectElement((Objects.FormXObject)dst.ObjectSoup[(int)state.SrcToDst[src.Page]]);
						var dstPage = new PageObjectElement((Objects.Page)dst.ObjectSoup[dst.Page]);
						foreach (var el in replace)
						{
							bool pgSet = false;
							for (int a = 0; a < el.EntryK.Count; a++)
							{
								Element child = el.EntryK[a];
								if (child.NumAtom != null)
								{
									var mcid = new MarkedContentReferenceElement(el, CreationOptions.Default);
									mcid.EntryType = KeyNames.MCR;
									mcid.EntryMCID = child.NumAtom.Num;
									mcid.EntryStm = dstForm;
									el.EntryK[a] = mcid;
									if (!pgSet) { el.EntryPg = dstPage; pgSet = true; }
								}
								else if (child is MarkedContentReferenceElement mcr && mcr.EntryStm == null) mcr.EntryStm = dstForm;
							}
						}

						// Link Role Maps
						var accessList = srcCatalog.Object.Resolve(Atom.GetItem(srcStruct.Root.Object.Atom, KeyNames.RoleMap)) as DictAtom;
						// Role map entries missing from the destination are copied as clones of
						// their resolved names; keys already present keep the destination's
						// mapping.
						if (accessList != null)
						{
							var thisList = dstCatalog.Object.Resolve(Atom.GetItem(dstStruct.Root.Object.Atom, KeyNames.RoleMap)) as DictAtom;
							if (thisList == null) thisList = (DictAtom)Atom.SetItem(dstStruct.Root.Object.Atom, KeyNames.RoleMap, new DictAtom());
							foreach (var kv in accessList) if (!thisList.Contains(kv.Key))
							{
								if (srcCatalog.Object.Resolve(kv.Value) is NameAtom nameAtom) Atom.SetItem(thisList, kv.Key, nameAtom.Clone());
							}
						}
						// Link the class map
						if (classMapId != 0)
						{
							// If dst has no class map, the copied object is used as is; otherwise
							// only missing class names are added, each as a cloned array.
							IndirectObject cmap = dst.ObjectSoup[(int)state.SrcToDst[classMapId]];
							if (dstCatalog.EntryStructTreeRoot.EntryClassMap == null) dstCatalog.EntryStructTreeRoot.EntryClassMap = new DictElement<ArrayElement<AttributesElement>>(cmap);
							else
							{
								DictElement<ArrayElement<AttributesElement>> srcMap = new StructureTreeRootElement(dstCatalog, CreationOptions.Default) { EntryClassMap = new DictElement<ArrayElement<AttributesElement>>(cmap) }.EntryClassMap;
								DictElement<ArrayElement<AttributesElement>> dstMap = dstCatalog.EntryStructTreeRoot.EntryClassMap;
								foreach (KeyValuePair<string, ArrayElement<AttributesElement>> kv in srcMap) if (!dstMap.DictAtom.Contains(kv.Key)) dstMap[kv.Key] = new ArrayElement<AttributesElement>(kv.Value.Atom.Clone(), cmap);
							}
						}

						// Link IDTree
						if (srcCatalog.EntryStructTreeRoot.EntryIDTree != null)
						{
							// IDs of elements under the new Image element are gathered and added
							// to the destination ID tree, which is created if absent; an ID
							// already present keeps its destination element.
							Dictionary<string, StructureElementElement> structureIDs = new Dictionary<string, StructureElementElement>();
							Extension.ScanKids(insert, el => {
								StructureElementElement sel = el as StructureElementElement;
								if (sel != null && sel.EntryID != null) { structureIDs[sel.EntryID] = sel; }
								return false; }, null);
							if (structureIDs.Count > 0)
							{
								if (dstCatalog.EntryStructTreeRoot.EntryIDTree == null)
								{
									dstCatalog.EntryStructTreeRoot.EntryIDTree = new NameTreeNodeElement<StructureElementElement>(insert, CreationOptions.Default);
									dstCatalog.EntryStructTreeRoot.EntryIDTree.EntryNames = new ArrayElement<Element>(insert, CreationOptions.Default);
								}
								new NameTree<StructureElementElement>(srcCatalog.EntryStructTreeRoot.EntryIDTree);
								NameTree<StructureElementElement> dtarget = new NameTree<StructureElementElement>(dstCatalog.EntryStructTreeRoot.EntryIDTree);
								foreach (KeyValuePair<string, StructureElementElement> kv in structureIDs)
									if (!dtarget.ContainsKey(kv.Key)) dtarget[kv.Key] = kv.Value;
							}
						}
						root = insert;
					}
				}
#endregion
			}

			return ret;
		}

		/// <summary>
		/// Defaults to appending at the end of the structure root. It then walks pages backwards
		/// from the current one. On the first page whose covering elements can be found in their
		/// parent's K, it inserts right after the last of them. Example: if page 3 has no structure
		/// and page 2's last covering element is the fourth kid of its parent, host is that parent
		/// and index is 4.
		/// </summary>
		public static void FindInsertionPoint(Doc doc, Structure structure, out StructureElementElement host, out int index)
		{
			host = structure.Root;
			// A root without K gets an empty array, so Count below is defined.
			if(host.EntryK == null) host.EntryK = new ArrayElement<Element>(host, CreationOptions.Default);
			index = structure.Root.EntryK.Count;
			// The page is saved and restored in finally because the loop moves doc.PageNumber to
			// earlier pages.
			int currentPage = doc.Page;
			try
			{
				for (int ix = doc.PageNumber; ix > 0; ix--)
				{
					doc.PageNumber = ix;
					Objects.Page pageObject = (Objects.Page)doc.ObjectSoup[doc.Page];
					Structure.StructParent parent = new Structure.StructParent(pageObject, pageObject, structure.ParentTree);
					if (parent.IsParent)
					{
						HashSet<IndirectObject> initialStructs = new HashSet<IndirectObject>();
						foreach (IndirectObject io in parent.Structs) initialStructs.Add(io);
						List<IndirectObject> copyStructs = InsertionUtility(initialStructs);
						// Pages whose structure reduces to nothing are passed over.
						if (copyStructs.Count == 0) continue;
						StructureElementElement first = new StructureElementElement(copyStructs[copyStructs.Count - 1]);
						if (first.EntryP != null && first.EntryP.Object != null)
						{
							StructureElementElement parentElement = new StructureElementElement(first.EntryP.Object);
							// An element not found in its parent's K is skipped, and the search
							// moves on to the previous page.
							int kid = parentElement.EntryK.IndexOf(first);
							if (kid >= 0)
							{
								host = parentElement;
								index = kid + 1;
								break;
							}
						}
					}
				}
				// If the chosen host is the Document element, the last Part element found is used
				// instead, appending at its end.
				if (host.EntryType == KeyNames.Document)
				{
					// Use the last Part found, otherwise we keep with the document
					List<StructureElementElement> childParts = structure.FindElementsByType(KeyNames.Part);
					if (childParts.Count > 0)
					{
						host = childParts[childParts.Count - 1];
						if (host.EntryK == null) host.EntryK = new ArrayElement<Element>(host, CreationOptions.Default);
						index = host.EntryK.Count;
					}
				}
			}
			finally { doc.Page = currentPage; }
		}

		/// <summary>
		/// Drops Link elements, then repeatedly replaces a complete set of siblings with their
		/// parent, as long as that parent is not the root. Kids with no object, such as marked
		/// content numbers, count as covered. Example: kids [A, B, 7] with A and B in the set
		/// collapse to their parent. The loop restarts after each merge until a pass merges
		/// nothing.
		/// </summary>
		private static List<IndirectObject> InsertionUtility(HashSet<IndirectObject> io)
		{
			IndirectObject last = null;
			bool merged = true;
			while (merged)
			{
				merged = false;
				IndirectObject first = null;
				var list = new List<IndirectObject>(io);
				for (int a = 0; a < list.Count; a++)
				{
					last = list[a];
					if (first == null) first = last;
					else if (first == last) throw new Exception(LocalizableResources.UnexpectedRecursionStructure);
					StructureElementElement sel = new StructureElementElement(list[a]);
					// Link elements are removed from the set and never merged.
					if(sel.EntryS == "Link") io.Remove(sel.Object);
					else if(sel.EntryP != null)
					{
						StructureElementElement parentElement = sel.EntryP as StructureElementElement;
						// A parent without its own P is the root and is never merged into, so the
						// result stays below the root.
						if(parentElement != null && parentElement.EntryP != null && parentElement.EntryK != null)
						{
							bool everythingOfMine = true;
							foreach (Element kid in parentElement.EntryK) { everythingOfMine = kid.Object == null || io.Contains(kid.Object); if (!everythingOfMine) break; }
							if (everythingOfMine)
							{
								foreach (Element kid in parentElement.EntryK) io.Remove(kid.Object);
								io.Add(parentElement.Object);
								merged = true;
								break;
							}
						}
					}
				}
			}
			// Second pass: starting from the last element visited, each ancestor's subtree is
			// scanned and set members are collected in depth-first order. The walk moves up until
			// all members are found or the root is reached, so the list can hold fewer items than
			// the set.
			var xObjects = new List<IndirectObject>();
			Func<Element, bool> test = el =>
			{
				StructureElementElement sel = el as StructureElementElement;
				if(sel != null && io.Contains(sel.Object))
				{
					xObjects.Add(sel.Object);
					// Returning true once every member has been seen lets the scan end early.
					if (io.Count == xObjects.Count) return true;
				}
				return false;
			};
			if (io.Count > 0)
			{
				for (var structure = new StructureElementElement(last); structure != null; structure = new StructureElementElement(structure.EntryP.Object))
				{
					xObjects.Clear();
					Extension.ScanKids(structure, test, null); // top-down depth first search
					if (xObjects.Count == io.Count || structure.EntryP == null) break;
				}
			}
			return xObjects;
		}

		/// <summary>
		/// Finds the first XObject name before " Do" in the layer (for example, "/I1 Do" gives
		/// "/I1") and looks up its object in the page resources. It marks that object as a
		/// transparency group and puts "/name gs" before every occurrence of the name, so the
		/// opacity is set just before drawing.
		/// </summary>
		private static void AddAlpha(Doc dst, double alpha, out string name, out int matrixID)
		{
			StreamObject[] layers = ((Objects.Page)dst.ObjectSoup[dst.Page]).GetLayers();
			// The layer is counted from the end of the array by dst.Layer, so Layer 1 picks the
			// last stream.
			StreamObject layer = layers[layers.Length - dst.Layer];
			layer.Decompress();
			string content = layer.GetText();
			int start = content.IndexOf("/");
			int end = content.IndexOf(" Do", start);
			string xobject = content.Substring(start, end - start);
			int xobjectID = dst.GetInfoInt(dst.Page, "Resources.XObject" + xobject + ".ID");
			AddAlphaMatrix(dst, alpha, dst.Page, out name, out matrixID);
			AddTransparencyGroup(dst, xobjectID);
			content = content.Replace(xobject, String.Format("/{0} gs {1}", name, xobject));
			layer.SetText(content);
		}

		/// <summary>
		/// The ExtGState sets fill and stroke opacity (ca and CA) to the same value. Its ID is
		/// stored on the page under a key built from the name, which is gs followed by the encoded
		/// alpha. It is reused when present, so repeated calls with the same alpha share one
		/// object.
		/// </summary>
		private static void AddAlphaMatrix(Doc dst, double alpha, int page, out string name, out int matrixID)
		{
			string arg = NumAtom.Encode(alpha);
			name = "gs" + arg;
			string key = "gsAlpha" + name + ".ID";
			matrixID = dst.GetInfoInt(page, key);
			if (matrixID == 0)
			{
				matrixID = dst.AddObject(String.Format("<</ca {0}/CA {0}/TR/Identity/SMask/None/Type/ExtGState>>", arg, arg));
				dst.SetInfo(page, key, matrixID);
			}
		}

		/// <summary>
		/// Marks the object as an isolated, non-knockout transparency group, so the opacity applies
		/// to its contents as one.
		/// </summary>
		private static void AddTransparencyGroup(Doc dst, int id)
		{
			dst.SetInfo(id, "Group.S", "/Transparency");
			dst.SetInfo(id, "Group.I", "true");
			dst.SetInfo(id, "Group.K", "false");
		}

		/// <summary>
		/// Walks each entry of the annotation's AP dictionary, which is either a stream or a
		/// dictionary of state streams, and applies the opacity to every stream found. A missing
		/// annotation or AP entry is left alone.
		/// </summary>
		private static void AddAlphaToDstAnnot(Doc dst, int index, string name, int matrixID)
		{
			IndirectObject io = dst.ObjectSoup[index];
			if (io == null) return;
			StreamObject ioAppear;
			DictAtom appearance = io.Resolve(Atom.GetItem(io.Atom, KeyNames.AP)) as DictAtom;
			if (appearance == null) return;
			foreach (Atom d in appearance.GetValues())
			{
				ioAppear = io.ResolveObj(d) as StreamObject;
				if (ioAppear != null)
				{
					SetAlphaInStream(dst, ioAppear, name, matrixID);
				}
				else
				{
					DictAtom subApp = io.Resolve(d) as DictAtom;
					if(subApp == null) continue;
					foreach (Atom a in subApp.GetValues())
					{
						ioAppear = io.ResolveObj(a) as StreamObject;
						if (ioAppear != null) SetAlphaInStream(dst, ioAppear, name, matrixID);
					}
				}
			}
		}

		/// <summary>
		/// Registers the shared ExtGState in the stream's resources and prefixes its content with
		/// "/name gs". An exception here ends work on this stream only, and the caller goes on with
		/// the rest.
		/// </summary>
		private static void SetAlphaInStream(Doc dst, StreamObject io, string name, int matrixID)
		{
			try
			{
				io.Decompress();
				dst.SetInfo(io.ID, "gsAlpha" + name + ".ID", matrixID);
				AddTransparencyGroup(dst, io.ID);
				io.SetText("/" + name + " gs " + io.GetText());
			}
			catch {}
		}

		/// <summary>
		/// Orientation and units are forced to bottom-up points while the transform is built. All
		/// saved settings are restored in finally, even on failure.
		/// </summary>
		private static int AddImageDoc(Doc dst, Doc src, int page, XRect rect, bool addAnnotations, bool formXObjectOnly, List<int> srcAnnotations, RemapState srcState)
		{
			int srcPage = src.Page;
			bool srcTopDown = src.TopDown, dstTopDown = dst.TopDown;
			UnitType srcUnits = src.Units, dstUnits = dst.Units;
			try
			{
				if (page < 1 || page > src.PageCount) throw new ArgumentOutOfRangeException(LocalizableResources.DocHasNoSuchPage);
				src.PageNumber = page; src.TopDown = dst.TopDown = false; dst.Units = src.Units = UnitType.Points;
				XTransform matrix = null;
				if (addAnnotations)
				{
					// The transform maps the requested rectangle, or the source media box when
					// rect is null, onto dst.Rect and then through dst.Transform.
					matrix = new XTransform(rect == null ? new XRect(src.MediaBox.String) : rect, dst.Rect);
					matrix.PostMultiply(dst.Transform);
				}
				// The source page is restored before the native copy, which takes the page number
				// explicitly.
				src.Page = srcPage;
				int ret = AddImageDocDirect(dst, src, page, rect, formXObjectOnly, srcState);
				if (addAnnotations)
				{
					if (srcAnnotations == null) srcAnnotations = new List<int>();
					bool srcFormItems = AddAnnotations(src, page, dst, srcAnnotations, srcState);
					// We know we need to remap annotations in some circumstances
					if (!IsIdentityOrIntegralTranslation(matrix, src.MediaBox))
					{
						// Annotations are moved only when the transform shifts some box corner by
						// at least the square root of one half (about 0.707) in x or y.
						AddImageDocUtilities.RemapAnnotationPosition(dst, srcAnnotations, matrix);
						if (srcFormItems) AddImageDocUtilities.RemapFormWidgetsPosition(dst, srcAnnotations, matrix);
					}
				}
				return ret;
			}
			finally
			{
				src.Page = srcPage; src.TopDown = srcTopDown; src.Units = srcUnits;
				dst.TopDown = dstTopDown; dst.Units = dstUnits;
			}
		}

		public static int AddImageDocDirect(Doc dst, Doc src, int page, XRect rect, bool formXObjectOnly, RemapState state)
		{
			// A null rect becomes an empty NRect. KeepAlive holds the managed wrappers until the
			// native call that uses their handles returns.
			int ret = dst.mDoc.AddImageDoc(src.mDoc, page, rect == null ? new NRect() : rect.mRect, formXObjectOnly, state == null ? IntPtr.Zero : state.State);
			GC.KeepAlive(dst); GC.KeepAlive(src); GC.KeepAlive(rect); GC.KeepAlive(state); return ret;
		}

		/// <summary>
		/// Here dst is the document read from and dstNew receives the copies. Returns whether any
		/// form field reached by the copied annotations was added to the destination form.
		/// </summary>
		private static bool AddAnnotations(Doc dst, int page, Doc dstNew, List<int> srcAnnotations, RemapState srcState)
		{
			int i;
			bool srcFormItems = false;

			// Get form pointers from the dst page
			int srcFormFieldCount = dst.Form.Fields.Count;
			SortedDictionary<int, int> srcFormFieldIDs = new SortedDictionary<int, int>();
			int[] dstFormFieldIDs = new int[srcFormFieldCount];
			bool[] formFieldMultiPage = new bool[srcFormFieldCount];
			// Maps each field object ID to its index, so fields reached through an annotation's
			// family can be flagged.
			for (i = 0; i < srcFormFieldCount; i++) { Objects.Field field = dst.Form.Fields[i]; if (field == null) continue; srcFormFieldIDs[field.ID] = i; dstFormFieldIDs[i] = field.ID; }

			Objects.Annotation[] fieldAnnots = dst.ObjectSoup.Catalog.Pages.GetPage(page).GetAnnotations();
			ObjectSoupSubset subset = new ObjectSoupSubset(dst.ObjectSoup);
			subset.RemapTypes[KeyNames.Page] = dstNew.Page;
			subset.RemapTypes[KeyNames.Root] = dstNew.Root;
			// Add the form structure
			DictAtom acroForm = srcFormFieldCount > 0 ? GetAcroFormRoot(dst) : null;
			subset.AddFamily(acroForm);
			foreach (Objects.Annotation annot in fieldAnnots)
			{
				if (annot == null) continue;
				subset.AddFamily(annot);
				// subset.Objects grows with each family added. Any object in it that is a form
				// field flags that field for the destination form.
				foreach (IndirectObject io in subset.Objects)
				{
					int index;
					if (srcFormFieldIDs.TryGetValue(io.ID, out index)) formFieldMultiPage[index] = true;
				}
			}
			// After copying, each annotation's new ID is attached to the destination page's Annots
			// and recorded for alpha and repositioning.
			subset.CopyTo(dstNew.ObjectSoup);
			foreach (Objects.Annotation annot in fieldAnnots)
				if (annot != null)
				{
					int annotDstID = subset.RemapIDs[annot.ID];
					dstNew.SetInfo(dstNew.Page, KeyNames.Annots + ".ID", annotDstID);
					srcAnnotations.Add(annotDstID);
				}

			for (i = 0; i < srcFormFieldCount; i++)
			{
				if (!formFieldMultiPage[i]) continue;
				// Only flagged fields join the destination AcroForm Fields array, by their copied
				// IDs.
				int aroID = subset.RemapIDs[dstFormFieldIDs[i]];
				dstNew.SetInfo(dstNew.Root, KeyNames.AcroForm + ".Fields.ID", aroID);
				srcFormItems = true;
			}
			if(srcFormItems && acroForm != null)
			{
				// Adjust Form Resources
				Objects.Catalog cat = dstNew.ObjectSoup.Catalog;
				// Source DR sub-dictionaries are merged entry by entry: names already in the
				// destination are kept, and new references point at the copied objects.
				var catAF = cat.Resolve(Atom.GetItem(cat.Atom, "AcroForm")) as DictAtom;
				var dr = cat.Resolve(Atom.GetItem(catAF, KeyNames.DR)) as DictAtom;
				if (dr == null) dr = Atom.SetItem(catAF, KeyNames.DR, new DictAtom()) as DictAtom;
				foreach (KeyValuePair<string, Atom> kv in acroForm)
				{
					DictAtom drd = kv.Value as DictAtom;
					if (drd == null) continue;
					DictAtom drt = cat.Resolve(Atom.GetItem(dr, kv.Key)) as DictAtom;
					if (drt == null) drt = Atom.SetItem(dr, kv.Key, new DictAtom()) as DictAtom;
					foreach (KeyValuePair<string, Atom> drdkv in drd)
					{
						if (drt.Contains(drdkv.Key)) continue;
						RefAtom id = drdkv.Value as RefAtom;
						if (id == null) continue;
						RefAtom risd = new RefAtom(); drt.Add(drdkv.Key, risd);
						int remapID;
						if (subset.RemapIDs.TryGetValue(id.ID, out remapID)) risd.ID = remapID;
					}
				}
			}
			// Make sure the struct parents are sorted out
			if (srcState != null)
			{
				// Each mapping is recorded in both directions, and every copied source ID joins
				// NewInSrc, which the structure step scans for structure parents.
				foreach (KeyValuePair<int, int> kv in subset.RemapIDs)
				{
					srcState.SrcToDst[kv.Key] = kv.Value;
					srcState.DstToSrc[kv.Value] = kv.Key;
					srcState.NewInSrc.Add(kv.Key);
				}
			}

			return srcFormItems;
		}

		private static DictAtom GetAcroFormRoot(Doc doc)
		{
			Objects.Catalog cat = doc.ObjectSoup.Catalog;
			DictAtom catAF = cat == null ? null : cat.Resolve(Atom.GetItem(cat.Atom, "AcroForm")) as DictAtom;
			if (catAF == null) return null;
			return cat.Resolve(Atom.GetItem(catAF, "DR")) as DictAtom;
		}

		// Check if a transform is close to an integral translation, with nothing else
		private static bool IsIdentityOrIntegralTranslation(XTransform xform, XRect box)
		{
			// Returns true only when every corner of box moves by less than about 0.707 in both x
			// and y. A shift of 0.5 passes; a shift of 1, or a scale of 2 on a 100 point box,
			// fails.
			int i;
			XPoint[] orig = box.GetCorners(), next = box.GetCorners();
			xform.TransformPoints(next);
			int j = Math.Min(orig.Length, next.Length);
			double chk = Math.Sqrt(0.5);
			for (i = 0; i < j; i++)
			{
				if (Math.Abs(orig[i].X - next[i].X) >= chk) return false;
				if (Math.Abs(orig[i].Y - next[i].Y) >= chk) return false;
			}
			return true;
		}

		private static void RemapAnnotationPosition(Doc doc, List<int> annots, XTransform trans)
		{
			// scale is the average of the absolute x and y scale factors. With no scale and no
			// translation, there is nothing to move.
			double scale = MultiScale(trans);
			bool scaled = !StaticMath.DoubleIsOne(scale);
			if (!scaled && !trans.IsTranslation) return;
			foreach (int annotID in annots)
			{
				// Resolve the annot to its dict
				Objects.Annotation annot = doc.ObjectSoup[annotID] as Objects.Annotation;
				if (annot == null) continue;
				// Rect becomes the bounding box of its transformed corners, so a rotated result is
				// still axis-aligned.
				RemapAnnotationRect(annot, "Rect", trans);
				Atom bs = Atom.GetItem(annot.Atom, KeyNames.BS), border = Atom.GetItem(annot.Atom, KeyNames.Border);
				// Without BS or Border, a default Border of [0 0 1] is written so that a border
				// width exists to be scaled.
				if (bs == null && border == null) Atom.SetItem(annot.Atom, KeyNames.Border, Atom.FromString("[0 0 1]"));
				RemapAnnotationBorder(annot, KeyNames.Border, trans);
				// A BS without a numeric W is given W 25 before scaling.
				if (bs != null && !(annot.Resolve(Atom.GetItem(bs, KeyNames.W)) is NumAtom))
					Atom.SetItem(bs, KeyNames.W, Atom.FromString("25"));
				if (scaled) RemapAnnotationScalar(annot, KeyNames.BS, KeyNames.W, scale);
				if (scaled) RemapAnnotationArray(annot, KeyNames.BS, KeyNames.W, scale);
				// Coordinate arrays are transformed as x,y pairs, while distances such as LL, LLE,
				// LLO and RD are only scaled.
				RemapAnnotationArray(annot, KeyNames.QuadPoints, trans);
				RemapAnnotationArray(annot, KeyNames.CL, trans);
				RemapAnnotationInkList(annot, KeyNames.InkList, trans);
				RemapAnnotationArray(annot, KeyNames.Vertices, trans);
				if (scaled) RemapAnnotationScalar(annot, "LL", scale);
				if (scaled) RemapAnnotationScalar(annot, "LLE", scale);
				if (scaled) RemapAnnotationScalar(annot, "LLO", scale);
				if (scaled) RemapAnnotationArray(annot, "RD", scale);
				RemapAnnotationArray(annot, "L", trans);
				Atom mk = Atom.GetItem(annot.Atom, KeyNames.MK);
				if (mk != null)
				{
					// The MK CA entry is read as a transform, composed with trans and written back
					// as a string; a missing CA starts from the identity.
					Atom ca = Atom.GetItem(mk, "CA");
					XTransform labTrans = new XTransform();
					if(ca != null)
					{
						labTrans.String = ca.ToString();
					}
					labTrans.PostMultiply(trans);
					Atom.SetItem(mk, "CA", new StringAtom(labTrans.String));
				}
				if (scaled)
				{
					// When scaled, the font settings in DA and DS are scaled as well.
					RemapAnnotationStream(annot, KeyNames.DA, scale);
					RemapAnnotationStream(annot, KeyNames.DS, scale);
				}
			}
		}

		/// <summary>
		/// For each widget whose DA has a number just before its last Tf, that number is multiplied
		/// by the average scale. Example: "/Helv 12 Tf 0 g" at scale 2 has 12 replaced by the
		/// encoded 24.
		/// </summary>
		private static void RemapFormWidgetsPosition(Doc doc, List<int> annots, XTransform trans)
		{
			double scale = MultiScale(trans);
			if (scale == 1.0) return;
			foreach (int annotID in annots)
			{
				IndirectObject io = doc.ObjectSoup[annotID];
				StringAtom da = io.Resolve(Atom.GetItem(io.Atom, KeyNames.DA)) as StringAtom;
				if (da == null) continue;
				string text = da.Text;
				int end = text.LastIndexOf(KeyNames.Tf, StringComparison.Ordinal) - 1;
				while (end > 0 && char.IsWhiteSpace(text[end])) end--;
				// If there is no Tf, or the size starts at the very beginning of the string, the
				// entry is left unchanged.
				if (end <= 0) continue;
				int start = end;
				while (start > 0 && (char.IsNumber(text[start]) || text[start] == '.')) start--;
				if (start <= 0) continue;
				start++;
				double size;
				Utilities.TryParseDouble(text.Substring(start, end - start + 1), out size);
				size *= scale;
				da.Text = text.Substring(0, start) + NumAtom.Encode(size) + text.Substring(end + 1);
			}
		}

		private static void RemapAnnotationRect(IndirectObject id, string arrayKey, XTransform trans)
		{
			ArrayAtom arr = id.Resolve(Atom.GetItem(id.Atom, arrayKey)) as ArrayAtom;
			XRect rect;
			if (arr == null) return;
			rect = new XRect(arr.ToString());
			rect = XRect.FromPoints(trans.TransformPoints(rect.GetCorners()));
			Atom.SetItem(id.Atom, arrayKey, Atom.FromString("[" + rect.String + "]"));
		}

		private static void RemapAnnotationArray(IndirectObject io, string arrayKey, XTransform trans)
		{
			ArrayAtom arr = io.Resolve(Atom.GetItem(io.Atom, arrayKey)) as ArrayAtom;
			RemapAnnotationArray(io, arr, trans);
		}

		private static void RemapAnnotationInkList(IndirectObject io, string arrayKey, XTransform trans)
		{
			ArrayAtom arr = io.Resolve(Atom.GetItem(io.Atom, arrayKey)) as ArrayAtom;
			if (arr == null) return;
			for (int i = 0, j = arr.Count; i < j; i++)
			{
				ArrayAtom ink = io.Resolve(arr[i]) as ArrayAtom;
				RemapAnnotationArray(io, ink, trans);
			}
		}

		/// <summary>
		/// A trailing odd value is ignored, and pairs with a non-numeric member are skipped.
		/// Numbers are changed in place on the resolved atoms.
		/// </summary>
		private static void RemapAnnotationArray(IndirectObject io, ArrayAtom arr, XTransform trans)
		{
			int i;
			if (arr == null) return;
			int num = arr.Count / 2;
			NumAtom num1; NumAtom num2;
			double num3, num4;
			for (i = 0; i < num; i++)
			{
				num1 = io.Resolve(arr[i * 2]) as NumAtom;
				num2 = io.Resolve(arr[i * 2 + 1]) as NumAtom;
				if (num1 != null && num2 != null)
				{
					num3 = num1.Real; num4 = num2.Real;
					trans.TransformPoint(ref num3, ref num4);
					num1.Real = num3; num2.Real = num4;
				}
			}
		}

		/// <summary>
		/// Averages |a| and |d| of the matrix; for example, an x scale of 2 and a y scale of 3 give
		/// 2.5. Rotation terms are not considered.
		/// </summary>
		private static double MultiScale(XTransform xfm)
		{
			double num2 = Math.Abs(xfm.Elements[0]), num1 = Math.Abs(xfm.Elements[3]);
			return (num2 + num1) / 2;
		}

		private static void RemapAnnotationScalar(IndirectObject id, string container, string arrayKey, double xf)
		{
			DictAtom ap = id.Resolve(Atom.GetItem(id.Atom, container)) as DictAtom;
			if (ap == null) return;
			NumAtom num = id.Resolve(Atom.GetItem(ap, arrayKey)) as NumAtom;
			if (num != null)
			{
				num.Real *= xf;
			}
		}

		private static void RemapAnnotationScalar(IndirectObject id, string container, double xf)
		{
			NumAtom num = id.Resolve(Atom.GetItem(id.Atom, container)) as NumAtom;
			if (num != null)
			{
				num.Real *= xf;
			}
		}

		private static void RemapAnnotationArray(IndirectObject id, string container, string arrayKey, double xf)
		{
			DictAtom ap = id.Resolve(Atom.GetItem(id.Atom, container)) as DictAtom;
			if (ap == null) return;
			ArrayAtom arr = id.Resolve(Atom.GetItem(ap, arrayKey)) as ArrayAtom;
			RemapAnnotationArray(id, arr, xf);
		}

		private static void RemapAnnotationArray(IndirectObject id, string arrayKey, double xf)
		{
			ArrayAtom arr = id.Resolve(Atom.GetItem(id.Atom, arrayKey)) as ArrayAtom;
			RemapAnnotationArray(id, arr, xf);
		}

		private static void RemapAnnotationArray(IndirectObject id, ArrayAtom arr, double xf)
		{
			if (arr == null) return;
			NumAtom num;
			for (int i = 0, j = arr.Count; i < j; i++)
			{
				num = id.Resolve(arr[i]) as NumAtom;
				if (num != null)
				{
					num.Real *= xf;
				}
			}
		}

		/// <summary>
		/// For Border [h v w dash], the first value is scaled by the x factor, the second by the y
		/// factor, and the width and dash array by their average. Example: [0 0 1] with x scale 2
		/// and y scale 4 becomes [0 0 3].
		/// </summary>
		private static void RemapAnnotationBorder(IndirectObject id, string arrayKey, XTransform trans)
		{
			int i;
			ArrayAtom arr = id.Resolve(Atom.GetItem(id.Atom, arrayKey)) as ArrayAtom;
			if (arr == null) return;
			double[] scales = { Math.Abs(trans.Elements[0]), Math.Abs(trans.Elements[3]) };
			double[] xfs = { scales[0], scales[1], (scales[0] + scales[1]) / 2 };
			int j = arr.Count;
			NumAtom resolved;
			ArrayAtom subArr;
			for (i = 0; i < j; i++)
			{
				if (i < 3)
				{
					resolved = id.Resolve(arr[i]) as NumAtom;
					if (resolved != null)
					{
						resolved.Real *= xfs[i];
					}
				}
				else if (i == 3)
				{
					subArr = id.Resolve(arr[i]) as ArrayAtom;
					if (subArr != null)
						RemapAnnotationArray(id, subArr, xfs[2]);
				}
			}
		}

		/// <summary>
		/// Reads the text from a stream, recompressing it afterwards, or else from a string. It
		/// takes the space-delimited token after the last Tf, matched without regard to case, and
		/// multiplies it by xf if it parses. The result is written as a string; when the text came
		/// from a stream, a new string entry replaces it under the key.
		/// </summary>
		private static void RemapAnnotationStream(IndirectObject id, string arrayKey, double xf)
		{
			Atom containerKey = Atom.GetItem(id.Atom, arrayKey);
			if (containerKey == null) return;
			string text = null;
			StringAtom atom = id.Resolve(containerKey) as StringAtom;
			StreamObject stream = id.ResolveObj(containerKey) as StreamObject;
			if (stream != null && stream.Decompress())
			{
				text = stream.GetText();
				stream.Compress();
			}
			else if (atom != null)
				text = atom.Text;
			if (String.IsNullOrEmpty(text)) return;
			int pos = text.LastIndexOf("Tf", StringComparison.OrdinalIgnoreCase);
			if (pos < 0) return;
			pos = text.IndexOf(" ", pos, StringComparison.Ordinal);
			if (pos < 0) return;
			pos++;
			int end = text.IndexOf(" ", pos, StringComparison.OrdinalIgnoreCase);
			if (end < 0) return;
			if (!Utilities.TryParseDouble(text.Substring(pos, end - pos), out double num)) return;
			num *= xf;
			if (atom == null) atom = Atom.SetItem(id.Atom, arrayKey, new StringAtom()) as StringAtom;
			atom.Text = text.Substring(0, pos) + NumAtom.Encode(num) + text.Substring(end);
		}
	}
}
