/*
 * Builds a tagged PDF structure tree from the paragraphs, header levels, lists and tables that a
 * SemanticAnalysisOperation finds in a document. MakeAccessible works in stages. First it groups
 * paragraphs into blocks and gives each text run or image a marked-content ID, counted per page or
 * form XObject. Then it rewrites the content streams with those marks, creates StructElem objects
 * and nests them by heading level or under list and table elements. Finally it writes the
 * number-tree entries. Optional steps then patch composite fonts, run a PDF/UA conformer and set
 * catalog entries. UpdateStream keeps the per-page MCID counters that the first stage shares.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.PdfA;

namespace WebAlvetor.ABCpdf12.Operations {
	/// <summary>
	/// Operation to tag a document and make it accessible.
	/// </summary>
	[Category("Component"), Description("Operation to tag a document and make it accessible.")]
	public sealed class AccessibilityOperation {
		/// <summary>
		/// Source of paragraphs, header levels, lists, tables and the TextOperation and
		/// PageContents that this class configures and reads.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private SemanticAnalysisOperation semanticAnalysisOperation;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool fixFonts = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool fixMetadata = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool fixOperators = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool actualText = true;

		/// <summary>
		/// Default constructor.
		/// </summary>
		/// <param name="doc">The document to process.</param>
		[Category("Settings"), Description("Default constructor.")]
		public AccessibilityOperation(Doc doc) {
			// The extraction settings below go on the analysis's own TextOperation and
			// PageContents, so they apply to the text that MakeAccessible later reads from it.
			semanticAnalysisOperation = new SemanticAnalysisOperation(doc);
			PageContents.IncludeColor = true;
			TextOperation.ShowClippedText = false;
			TextOperation.ShowArtifactText = false;
			TextOperation.TabAffinity = 0.375;
		}

		/// <summary>
		/// Defines which layers to process.
		/// </summary>
		public PageContents PageContents {
			get => semanticAnalysisOperation.PageContents;
			set {
				// Assigns only when a different instance is given, so setting the same object
				// again leaves the analysis untouched.
				if (!ReferenceEquals(semanticAnalysisOperation.PageContents, value)) {
					semanticAnalysisOperation.PageContents = value;
				}
			}
		}

		/// <summary>
		/// Establishes whether fonts (ToUnicode, CIDToGIDMap) should be fixed if possible.
		/// </summary>
		public bool FixFonts {
			get => fixFonts;
			set => fixFonts = value;
		}

		/// <summary>
		/// Establishes whether metadata should be fixed for conformance.
		/// </summary>
		public bool FixMetadata {
			get => fixMetadata;
			set => fixMetadata = value;
		}

		/// <summary>
		/// Controls whether MakeAccessible reorders operators, using Fix, in streams that the
		/// rewriter reports in TextBlocksContainingIllegalCm.
		/// </summary>
		internal bool FixOperators {
			get => fixOperators;
			set => fixOperators = value;
		}

		/// <summary>
		/// Establishes whether tags should include ActualText.
		/// </summary>
		public bool ActualText {
			get => actualText;
			set => actualText = value;
		}

		/// <summary>
		/// Determines whether to find tables.
		/// </summary>
		public bool FindTables {
			// Forwards to the analysis setting; nothing is stored here.
			get => SemanticAnalysisOperation.FindTables;
			set => SemanticAnalysisOperation.FindTables = value;
		}

		/// <summary>
		/// Determines whether to find lists.
		/// </summary>
		public bool FindLists {
			get => SemanticAnalysisOperation.FindLists;
			set => SemanticAnalysisOperation.FindLists = value;
		}

		/// <summary>
		/// Determines whether to find headers.
		/// </summary>
		public bool FindHeaders {
			get => SemanticAnalysisOperation.FindHeaders;
			set => SemanticAnalysisOperation.FindHeaders = value;
		}

		/// <summary>
		/// Determines whether to find footers.
		/// </summary>
		public bool FindFooters {
			get => SemanticAnalysisOperation.FindFooters;
			set => SemanticAnalysisOperation.FindFooters = value;
		}

		/// <summary>
		/// Determines whether to add "structure" tags.
		/// </summary>
		public bool FindStructure {
			get => SemanticAnalysisOperation.FindStructure;
			set => SemanticAnalysisOperation.FindStructure = value;
		}

		/// <summary>
		/// Tagging method to use.
		/// </summary>
		public LayoutMethod Layout {
			get => SemanticAnalysisOperation.Layout;
			set => SemanticAnalysisOperation.Layout = value;
		}

		internal SemanticAnalysisOperation SemanticAnalysisOperation {
			get => semanticAnalysisOperation;
		}

		internal TextOperation TextOperation {
			get => semanticAnalysisOperation.TextOperation;
		}

		/// <summary>
		/// Methods used for layout analysis.
		/// </summary>
		public enum LayoutMethod {
			/// <summary>
			/// No analysis or tagging will be performed.
			/// </summary>
			None = 0,
			/// <summary>
			/// Analysis will be used to refine the structure of paragraphs.
			/// </summary>
			Recursive = 1,
			/// <summary>
			/// Paragraphs will be listed top down, left to right.
			/// </summary>
			TopDownLeftRight = 2,
			/// <summary>
			/// Paragraphs will be listed top down, right to left.
			/// </summary>
			TopDownRightLeft = 3,
		}

		/// <summary>
		/// Makes a PDF more accessible by tagging it with structure elements.
		/// </summary>
		public void MakeAccessible() {
			// The reading direction is a static flag on TagUtils. It is set before analysis so
			// that both text extraction and the later table-cell order follow it; only a
			// PrimaryLanguage of "ar" gives right-to-left.
			var ab = semanticAnalysisOperation.TextOperation;
			var doc = ab.PageContents.Doc;
			TagUtils.ReadingDirectionLeftRight = doc.GetInfo(doc.Root, "PrimaryLanguage") != "ar";
			ab.Direction = TagUtils.ReadingDirectionLeftRight ? XTextStyle.DirectionType.LeftToRight : XTextStyle.DirectionType.RightToLeft;

			// Paragraphs and HeaderLevels are read by the same index, so HeaderLevels, when not
			// null, must have at least one entry per paragraph.
			var paragraphs = semanticAnalysisOperation.Paragraphs;
			var levels = semanticAnalysisOperation.HeaderLevels;
			var blocks = new List<BlockInfo>();
			// Maps the stream position of the first fragment of each text part, or of each image,
			// to the items that the content rewriter must wrap in marked content.
			var items = new Dictionary<StreamRef, List<TaggedTextItem>>();
			var all = new HashSet<DrawTextOperator>();
			// Maps a page or XObject id to the next MCID to hand out there, so IDs stay unique per
			// page even when its streams are visited more than once.
			var streamToStructType = new SortedDictionary<int, int>();
			// Maps a content stream id to the page or form XObject it belongs to; the first
			// mapping recorded for a stream is kept.
			var pageOrXObjectIDToHeaderLevelStart = new SortedDictionary<int, int>();
			var currentStreamID = 0;
			var currentPageOrXObjectID = 0;
			var mcid = 0;
			BlockInfo currentBlock = null;
			for (var paraIndex = 0; paraIndex < paragraphs.Count; paraIndex++) {
				var para = paragraphs[paraIndex];
				var headingLevel = levels != null ? levels[paraIndex] : 0;
				// Consecutive paragraphs with the same positive heading level share one block; any
				// other paragraph starts a new one. For levels 0,0,2,2,1 this gives four blocks:
				// p0, p1, {p2,p3} and p4.
				if (currentBlock == null || headingLevel <= 0 || headingLevel != currentBlock.HeadingLevel) {
					currentBlock = new BlockInfo(para) { HeadingLevel = headingLevel };
					blocks.Add(currentBlock);
				}
				PartialDrawTextOperator currentPart = null;
				foreach (var line in para.Lines) {
					if (line.Fragments != null) {
						foreach (var fragment in line.Fragments) {
							all.Add(fragment.DrawTextOperator);
							// A part keeps taking fragments until Add refuses one; the full part
							// is then stored and a new part starts with the refused fragment.
							if (currentPart != null && !currentPart.Add(fragment)) {
								currentBlock.Items.Add(currentPart);
								currentPart = null;
							}
							if (currentPart == null) {
								currentPart = new PartialDrawTextOperator(ab);
								currentPart.Add(fragment);
								// Switching streams saves the MCID counter of the old page or
								// XObject and restores or starts the counter of the new one before
								// an ID is taken.
								if (currentPart.StreamID != currentStreamID) {
									UpdateStream(streamToStructType, pageOrXObjectIDToHeaderLevelStart, ref currentStreamID, ref currentPageOrXObjectID, ref mcid, currentPart.StreamID, currentPart.PageOrXObjectID);
								}
								currentPart.CustomTag = para.Block != null ? para.Block.CustomTag : null;
								// A part that carries the block's custom tag gets no MCID here.
								if (currentPart.CustomTag == null) {
									currentPart.Mcid = mcid++;
								}
								var r = new StreamRef(fragment.StreamID, fragment.StreamOffset);
								List<TaggedTextItem> list = null;
								if (!items.TryGetValue(r, out list)) {
									list = new List<TaggedTextItem>();
									items[r] = list;
								}
								list.Add(currentPart);
							}
						}
					}
					if (line.PixMap != null) {
						if (line.StreamID != currentStreamID) {
							// An image inside a form XObject is counted against that XObject's
							// MCIDs; otherwise against the page.
							var currentPageOrXObjectID2 = TagUtils.IsFormXObject(doc, line.StreamID) ? line.StreamID : line.PageID;
							UpdateStream(streamToStructType, pageOrXObjectIDToHeaderLevelStart, ref currentStreamID, ref currentPageOrXObjectID, ref mcid, line.StreamID, currentPageOrXObjectID2);
						}
						var r = new StreamRef(line.StreamID, line.StreamOffset);
						var item = new DrawImageOperator(doc, line.PageID, line.StreamID, mcid++, line.PixMap, line.Text, line.Rect);
						var list = new List<TaggedTextItem>();
						list.Add(item);
						currentBlock.Items.Add(item);
						items[r] = list;
					}
					if (line.Annotation != null) {
						// Annotations take no MCID and are not placed in the items map; only the
						// stream and page bookkeeping is switched when the page changes.
						if (line.PageID != currentPageOrXObjectID) {
							UpdateStream(streamToStructType, pageOrXObjectIDToHeaderLevelStart, ref currentStreamID, ref currentPageOrXObjectID, ref mcid, line.StreamID, line.PageID);
						}
						var item = new DrawAnnotationOperator(doc, line.PageID, line.Annotation, line.Text, line.Rect);
						var list = new List<TaggedTextItem>();
						list.Add(item);
						currentBlock.Items.Add(item);
					}
				}
				// Stores the part still open when the paragraph's lines run out.
				if (currentPart != null) {
					currentBlock.Items.Add(currentPart);
				}
			}
			// Saves the counter of the last stream visited, which UpdateStream only does on a
			// switch.
			if (currentStreamID != 0) {
				streamToStructType[currentPageOrXObjectID] = mcid;
			}

			foreach (var geometry in blocks) {
				foreach (var item in geometry.Items) {
					if (item is PartialDrawTextOperator partial) {
						// Each part is finished with the set of every draw-text operator seen, so
						// it can relate its fragments to operators shared with other parts.
						partial.FinishCreate(all);
					}
				}
			}

			var stringified = new HashSet<string>() { XDictionary.A, XDictionary.BBox, XDictionary.C, XDictionary.ID, XDictionary.O };
			// The rewriter inserts the marked-content wrappers for the items map and returns the
			// new text of each changed stream in StringBuilders, keyed by object id.
			var content = new TaggingContentRewriter(ab.PageContents, stringified);
			content.Partials = items;
			content.StreamIDToPageOrXObjectID = pageOrXObjectIDToHeaderLevelStart;
			content.Rewrite();
			foreach (var i in content.StringBuilders) {
				var obj = ab.PageContents.Doc.ObjectSoup[i.Key] as StreamObject;
				if (obj != null) {
					obj.ClearData();
					string result = i.Value.ToString();
					// Only streams that the rewriter flagged are parsed and reordered; if Fix
					// moves nothing, the rewritten text is stored unchanged.
					if (FixOperators && content.TextBlocksContainingIllegalCm.Contains(i.Key)) {
						var ary = ArrayAtom.FromContentStream(result);
						if (Fix(doc, ary)) {
							var data = ary.GetData();
							// Skips the first and last byte of the serialized array, so only its
							// contents are written back as stream data.
							obj.SetData(data, 1, data.Length - 2);
							result = null;
						}
					}
					if (result != null) {
						obj.SetText(result);
					}
					obj.Compress();
				}
			}

			{
				var rolemap = new List<RoleMap>();
				var pageOrXObjects = new SortedDictionary<int, int>();
				// Gives each page or XObject that received MCIDs one slot, in ascending id order.
				// Its index is stored under /MCID on that object and is used to look up the slot
				// later.
				foreach (var item in streamToStructType) {
					doc.SetInfo(item.Key, "/MCID", rolemap.Count);
					pageOrXObjects[item.Key] = rolemap.Count;
					rolemap.Add(new RoleMap(roleMap: true));
				}

				var fontDescriptorToDocStructStyle = new Dictionary<TextBlock, int>();
				var fontDescriptorToParent = new Dictionary<TextBlock, int>();
				var fontDescriptorToDocStructParent = new Dictionary<TextBlock, int>();
				var outlines = new Dictionary<string, int>();
				// This object gets /Kids with the tree root for nesting, and later /K, /Length and
				// the catalog's Metadata entry.
				var param = doc.AddObject("<</Nums [] >>");

				var parameterTreeRoot = doc.AddObject("<</Kids []>>");
				doc.SetInfo(param, "/Kids[]", parameterTreeRoot);
				doc.SetInfo(parameterTreeRoot, "/Parent", param);

				// Stack of open parents for heading nesting. The tree root sits at depth 1, so a
				// heading of level h becomes a parent at depth h+1.
				var candidates = new Stack<int>();
				candidates.Push(parameterTreeRoot);

				foreach (var geometry in blocks) {
					// Blocks whose items were all folded into other parts carry nothing to tag.
					if (geometry.Items.Count == 0) {
						continue;
					}

					var useStruct = true;

					// A block holding exactly one image or one annotation gets its own element
					// type; any other block becomes a paragraph element.
					var hasOneTaggedTextItem = geometry.Items.Count == 1;
					var tagImageOperator = hasOneTaggedTextItem ? geometry.Items[0] as DrawImageOperator : null;
					var tagAnnotationOperator = hasOneTaggedTextItem ? geometry.Items[0] as DrawAnnotationOperator : null;
					var paraStruct = 0;
					var pageOrXObject = 0;
					var sb = new StringBuilder();
					if (tagImageOperator == null && tagAnnotationOperator == null) {
						paraStruct = doc.AddObject("<</Type /StructElem>>");
						doc.SetInfo(paraStruct, "/BBox", geometry.Block.Rect.String);
						if (ActualText) {
							doc.SetInfo(paraStruct, "/ActualText", geometry.Block.Text);
						}
						if (geometry.HeadingLevel > 0) {
							doc.SetInfo(paraStruct, "/Type", "/h" + geometry.HeadingLevel.ToString());
						}
						var css = geometry.Block.GetLineCSS() + geometry.Block.GetParaCSS();
						var cssObj = 0;
						// Identical CSS strings share one string object, so the /A entry of many
						// elements can point to the same object.
						if (!outlines.TryGetValue(css, out cssObj)) {
							var obj = new IndirectObject();
							obj.Atom = new StringAtom(css);
							cssObj = doc.ObjectSoup.Add(obj);
							outlines[css] = cssObj;
						}
						doc.SetInfo(paraStruct, "/A", cssObj);

						sb.Append('[');
						foreach (var item in geometry.Items) {
							// Only items with a non-negative Mcid are listed. Those drawn from a
							// form XObject are written as a marked Do of that XObject, others as a
							// bare MCID, and the element is added to the slot of the item's page
							// or XObject.
							if (item.Mcid >= 0) {
								pageOrXObject = item.PageID;
								var xobject = item.XObjectID;
								if (xobject > 0) {
									sb.AppendLine("<</MCID");
									sb.AppendLine(item.Mcid.ToString());
									sb.Append(">>BDC");
									sb.Append(xobject.ToString());
									sb.AppendLine(" Do EMC");
								}
								else {
									sb.AppendLine(item.Mcid.ToString());
								}
								var headerLevelStart = pageOrXObjects[item.PageOrXObjectID];
								rolemap[headerLevelStart].StructElems.Add(paraStruct);
							}
						}
						sb.Append(']');
						var block = geometry.Block.Block;
						// List and table paragraphs are remembered with their element, the /S
						// value of the current parent and that parent. They are not attached here;
						// the list and table passes below place them under LI or TD elements.
						if (block != null && (block.ListType != TextBlock.ListTypeEnum.None || block.TableColumns != null)) {
							fontDescriptorToDocStructStyle[block] = paraStruct;
							fontDescriptorToParent[block] = doc.GetInfoInt(candidates.Peek(), "/S");
							fontDescriptorToDocStructParent[block] = candidates.Peek();
							useStruct = false;
						}
					}
					else if (tagAnnotationOperator != null) {
						pageOrXObject = tagAnnotationOperator.PageID;
						// The annotation subtype picks the role: widgets become Form, links Link,
						// anything else Annot.
						if (tagAnnotationOperator.Annotation.SubType == "/Widget") {
							paraStruct = doc.AddObject("<</Type /StructElem /S /Form>>");
						}
						else if (tagAnnotationOperator.Annotation.SubType == "/Link") {
							paraStruct = doc.AddObject("<</Type /StructElem /S /Link>>");
						}
						else {
							paraStruct = doc.AddObject("<</Type /StructElem /S /Annot>>");
						}
						doc.SetInfo(paraStruct, "/BBox", tagAnnotationOperator.Rect.String);
						sb.AppendLine("<</MCID");
						sb.AppendLine(tagAnnotationOperator.Annotation.ID.ToString());
						sb.Append(">>BDC");
						sb.Append(tagAnnotationOperator.PageID.ToString());
						sb.AppendLine(" Do EMC");
						// Each annotation gets its own slot. /StructParent on the annotation holds
						// its index, and the slot is marked as holding a single element rather
						// than an array.
						doc.SetInfo(tagAnnotationOperator.Annotation.ID, "/StructParent", rolemap.Count);
						pageOrXObjects[tagAnnotationOperator.Annotation.ID] = rolemap.Count;
						var rm = new RoleMap(roleMap: false);
						rolemap.Add(rm);
						rm.StructElems.Add(paraStruct);
					}
					else if (tagImageOperator != null) {
						pageOrXObject = tagImageOperator.PageID;
						paraStruct = doc.AddObject("<</Type /StructElem /S /Figure>>");
						doc.SetInfo(paraStruct, "/Alt", tagImageOperator.Alt);
						doc.SetInfo(paraStruct, "/BBox", tagImageOperator.Rect.String);

						var idxid = tagImageOperator.PageID;
						// For an image in a form XObject, both the marked Do and the slot lookup
						// use the stream id; otherwise the page id is used, matching the choice
						// made when its MCID was taken.
						if (TagUtils.IsFormXObject(doc, tagImageOperator.StreamID)) {
							idxid = tagImageOperator.StreamID;
							sb.Append("<</MCID");
							sb.Append(tagImageOperator.Mcid.ToString());
							sb.Append(">>BDC");
							sb.Append(tagImageOperator.StreamID.ToString());
							sb.Append(" Do EMC");
						}
						else {
							sb.AppendLine(tagImageOperator.Mcid.ToString());
						}

						var headerLevelStart = pageOrXObjects[idxid];
						rolemap[headerLevelStart].StructElems.Add(paraStruct);
					}

					// A text block whose items all lacked an MCID leaves pageOrXObject at 0 and is
					// neither written nor attached.
					if (paraStruct != 0 && pageOrXObject != 0) {
						doc.SetInfo(paraStruct, "/K", sb.ToString());
						if (useStruct) {
							if (geometry.HeadingLevel > 0) {
								// Nesting example: an h1 with the stack at count 1 attaches to the
								// root and is pushed (count 2). An h2 then attaches under it and
								// is pushed (count 3). A body paragraph attaches under the h2. A
								// later h1 pops back to count 1 and attaches to the root.
								while (candidates.Count > geometry.HeadingLevel) {
									candidates.Pop();
								}
							}
							AddKid(doc, candidates.Peek(), paraStruct, pageOrXObject);
							if (geometry.HeadingLevel > 0) {
								var newLevel = geometry.HeadingLevel + 1;
								if (candidates.Count < newLevel) {
									candidates.Push(paraStruct);
								}
							}
						}
					}
				}

				var figures = 0;

				if (semanticAnalysisOperation.Lists != null) {
					foreach (var pair in semanticAnalysisOperation.Lists) {
						var headingLevel = pair.Key;
						foreach (var list in pair.Value) {
							var paragraph = list.GetTextParagraph();
							var block = paragraph != null ? paragraph.Block : null;
							var rolemapIndex = -1;
							// The stored /S value of the paragraph's former parent becomes the
							// insert position in that parent's Kids, or -1 to append when the
							// paragraph was not recorded.
							if (block == null || !fontDescriptorToParent.TryGetValue(block, out rolemapIndex)) {
								rolemapIndex = -1;
							}

							var outerStruct = doc.AddObject("<</Type /StructElem /S /L>>");
							doc.SetInfo(outerStruct, "/BBox", list.Rect.ToString(null));
							doc.SetInfo(outerStruct, "/ListNumbering", list.ListType.ToString());

							var cand = parameterTreeRoot;
							if (block == null || !fontDescriptorToDocStructParent.TryGetValue(block, out cand)) {
								cand = parameterTreeRoot;
							}
							// The list goes under the parent that was current when its first
							// paragraph was seen, or under the tree root if none was recorded.
							AddKid(doc, cand, outerStruct, headingLevel, rolemapIndex);

							for (var kidIndex = 0; kidIndex < list.Kids.Count; kidIndex++) {
								var kid = list.Kids[kidIndex];

								var innerItemStruct = 0;
								innerItemStruct = doc.AddObject("<</Type /StructElem /S /LI>>");
								doc.SetInfo(innerItemStruct, "/BBox", kid.Rect.ToString(null));
								AddKid(doc, outerStruct, innerItemStruct, headingLevel);

								var structId = 0;
								// A list item whose paragraph was recorded above receives that
								// paragraph's element; otherwise the LI stays empty.
								fontDescriptorToDocStructStyle.TryGetValue(kid, out structId);
								if (structId > 0) {
									AddKid(doc, innerItemStruct, structId, headingLevel);
									figures++;
								}
							}
						}
					}
				}

				if (semanticAnalysisOperation.Tables != null) {
					foreach (var pair in semanticAnalysisOperation.Tables) {
						var headingLevel = pair.Key;
						foreach (var table in pair.Value) {
							// Tables found without column data are not tagged.
							if (table.TableColumns == null) {
								continue;
							}

							var tableHeaderRect = new XRectStruct();
							var tableBodyRect = new XRectStruct();
							// The first TableHeaderRows rows make up the header box and the rest
							// the body box; both are used only when header rows exist.
							for (var i = 0; i < table.Kids.Count; i++) {
								var row = table.Kids[i];
								if (i < table.TableHeaderRows) {
									tableHeaderRect.Union(row.Rect);
								}
								else {
									tableBodyRect.Union(row.Rect);
								}
							}

							var paragraph = table.GetTextParagraph();
							var block = paragraph != null ? paragraph.Block : null;
							var rolemapIndex = -1;
							if (block == null || !fontDescriptorToParent.TryGetValue(block, out rolemapIndex)) {
								rolemapIndex = -1;
							}

							var tableStruct = doc.AddObject("<</Type /StructElem /S /Table>>");
							doc.SetInfo(tableStruct, "/BBox", table.Rect.ToString(null));
							var cand = parameterTreeRoot;
							if (block == null || !fontDescriptorToDocStructParent.TryGetValue(block, out cand)) {
								cand = parameterTreeRoot;
							}
							AddKid(doc, cand, tableStruct, headingLevel, rolemapIndex);

							var tableHeader = tableStruct;
							var tableBody = tableStruct;
							// Without header rows there are no THead or TBody, and rows attach
							// straight to the Table element.
							if (table.TableHeaderRows > 0) {
								tableHeader = doc.AddObject("<</Type /StructElem /S /THead>>");
								doc.SetInfo(tableHeader, "/BBox", tableHeaderRect.ToString(null));
								AddKid(doc, tableStruct, tableHeader, headingLevel);
								tableBody = doc.AddObject("<</Type /StructElem /S /TBody>>");
								doc.SetInfo(tableBody, "/BBox", tableBodyRect.ToString(null));
								AddKid(doc, tableStruct, tableBody, headingLevel);
							}

							for (var rowIndex = 0; rowIndex < table.Kids.Count; rowIndex++) {
								var row = table.Kids[rowIndex];

								var tableRow = doc.AddObject("<</Type /StructElem /S /TR>>");
								doc.SetInfo(tableRow, "/BBox", row.Rect.ToString(null));
								AddKid(doc, rowIndex < table.TableHeaderRows ? tableHeader : tableBody, tableRow, headingLevel);

								for (var cellIndex = 0; cellIndex < row.Kids.Count; cellIndex++) {

									// For right-to-left reading, the cells of each row are visited
									// from last to first, so a row of three cells is tagged in the
									// order 2, 1, 0.
									var cell = row.Kids[TagUtils.ReadingDirectionLeftRight ? cellIndex : row.Kids.Count - cellIndex - 1];

									var tableData = 0;
									if (rowIndex < table.TableHeaderRows) {
										tableData = doc.AddObject("<</Type /StructElem /S /TH>>");
									}
									else {
										tableData = doc.AddObject("<</Type /StructElem /S /TD>>");
									}

									doc.SetInfo(tableData, "/BBox", cell.Rect.ToString(null));
									AddKid(doc, tableRow, tableData, headingLevel);

									for (var itemIndex = 0; itemIndex < cell.Kids.Count; itemIndex++) {
										var pa = cell.Kids[itemIndex];
										var childId = 0;
										fontDescriptorToDocStructStyle.TryGetValue(pa, out childId);
										if (childId > 0) {
											AddKid(doc, tableData, childId, headingLevel);
											figures++;
										}
									}

									// An empty cell gets an empty ActualText when ActualText
									// output is on.
									if (cell.Kids.Count == 0 && ActualText) {
										doc.SetInfo(tableData, "/ActualText", String.Empty);
									}
								}
							}
						}
					}
				}

				{
					var structRoot = doc.AddObject("<</Type /StructTreeRoot>>");
					doc.SetInfo(param, "/K", structRoot);
					doc.SetInfo(param, "/Length", rolemap.Count);

					// Writes one key/value pair per slot into /Nums: page and XObject slots point
					// to a new array of <</Obj n 0 R>> entries, and annotation slots point
					// directly to their single element.
					for (var i = 0; i < rolemap.Count; i++) {
						var item = rolemap[i];
						if (item.roleMap) {
							var sb = new StringBuilder("[");
							foreach (var se in item.StructElems) {
								sb.Append($"<</Obj {se} 0 R>>");
							}
							sb.Append(']');
							var arrayObjectId = doc.AddObject(sb.ToString());
							doc.SetInfo(structRoot, "/Nums[]", i);
							doc.SetInfo(structRoot, "/Nums[]", arrayObjectId);
						}
						else {
							doc.SetInfo(structRoot, "/Nums[]", i);
							doc.SetInfo(structRoot, "/Nums[]", item.StructElems[0]);
						}
					}

					// Fonts come from the resources of every page and are gathered in a set, so a
					// font used on many pages is patched once.
					if (FixFonts) {
						var fonts = new HashSet<FontObject>();
						foreach (var pg in doc.ObjectSoup.Catalog.Pages.GetPageArrayAll()) {
							foreach (var ind in pg.GetResourcesByType(XDictionary.Font, true, true, true, true, null)) {
								var font = pg.ResolveObj(ind) as FontObject;
								if (font != null) {
									fonts.Add(font);
								}
							}
						}

						foreach (var font in fonts) {
							if (font.IsComposite) {
								var des = font.Descendent;
								// A CIDFontType2 descendant with no CIDToGIDMap gets /Identity.
								if (doc.GetInfo(des, "/Subtype") == "/CIDFontType2" && doc.GetInfo(des, "/CIDToGIDMap") == string.Empty) {
									doc.SetInfo(des, "/CIDToGIDMap", "/Identity");
								}

								// A composite font with no ToUnicode gets an identity CMap that
								// maps every two-byte code 0000 to FFFF to the same Unicode value.
								var gr = doc.ObjectSoup.Catalog.ResolveObj(Atom.GetItem(font.Atom, "ToUnicode")) as StreamObject;
								if (gr == null) {
									gr = new StreamObject(doc.ObjectSoup);
									gr.SetText(@"/CIDInit /ProcSet findresource begin
12 dict begin
begincmap
/CIDSystemInfo
<< /Registry (Adobe)
/Ordering (UCS)
/Supplement 0
>> def
/CMapName /Adobe-Identity-UCS def /CMapType 2 def
1 begincodespacerange
<0000> <FFFF>
endcodespacerange
1 beginbfrange
<0000> <FFFF> <0000>
endbfrange
endcmap CMapName currentdict /CMap defineresource pop end end");
									gr.CompressFlate();
									Atom.SetItem(font.Atom, "ToUnicode", new RefAtom(gr));
								}
							}
						}
					}

					if (FixMetadata || FixFonts) {
						try {
							var error = new List<string>();
							var message = new List<string>();
							// The conformer works on a reincarnated copy of the underlying
							// document, and MakeConformant applies its delegate back to the
							// original.
							using (var reincarnatedDoc = new ReincarnatedDoc()) {
								reincarnatedDoc.Reincarnate(doc.mDoc, null);
								using (var conformer = new PdfUAConformer(reincarnatedDoc, FixMetadata, FixFonts)) {
									if (!conformer.IsNull) {
										conformer.Errors = error;
										conformer.Messages = message;

										// Any exception from this step is caught and ignored, so
										// the tagging already written stays in place.
										XUtils.MakeConformant(doc.mDoc, conformer.InvokeDelegate);
									}
								}
							}
						}
						catch {
						}
					}

					// When neither the Metadata object nor the catalog has a Lang entry, the
					// catalog gets en-US.
					if (doc.GetInfo(param, XDictionary.Lang) == string.Empty && doc.GetInfo(doc.Root, XDictionary.Lang) == string.Empty) {
						doc.SetInfo(doc.Root, XDictionary.Lang, "en-US");
					}
					doc.SetInfo(doc.Root, "MarkInfo", "<</Marked true>>");
					doc.SetInfo(doc.Root, "StructTreeRoot", "true");
					doc.SetInfo(doc.Root, "Metadata", param);
				}
			}
		}

		/// <summary>
		/// Appends the kid to the end of the parent's Kids.
		/// </summary>
		private static void AddKid(Doc doc, int parent, int kid, int headingLevelStart) {
			AddKid(doc, parent, kid, headingLevelStart, -1);
		}

		/// <summary>
		/// A non-negative index inserts the kid at that position in the parent's Kids instead of
		/// appending. /Parent on the kid always points back, and /Pg is set only for a positive
		/// value.
		/// </summary>
		private static void AddKid(Doc doc, int parent, int kid, int headingLevelStart, int parentTreeRootId) {
			if (parentTreeRootId >= 0) {
				doc.SetInfo(parent, XDictionary.Kids + "[" + parentTreeRootId.ToString() + ']', kid);
			}
			else {
				doc.SetInfo(parent, "/Kids[]", kid);
			}
			doc.SetInfo(kid, "/Parent", parent);
			if (headingLevelStart > 0) {
				doc.SetInfo(kid, XDictionary.Pg, headingLevelStart);
			}
		}

		private static void UpdateStream(IDictionary<int, int> streamToStructType, IDictionary<int, int> streamIDToID, ref int currentStreamID, ref int currentPageOrXObjectID, ref int mcid, int newStreamID, int newStreamIDInner) {
			// Saves the next free MCID of the page or XObject being left before switching.
			if (currentStreamID != 0) {
				streamToStructType[currentPageOrXObjectID] = mcid;
			}
			currentStreamID = newStreamID;
			// Example: page 5's stream A uses MCIDs 0 to 2, then XObject 9's stream starts at 0. A
			// later return to stream A finds page 5 and resumes at 3.
			if (!streamIDToID.TryGetValue(currentStreamID, out currentPageOrXObjectID)) {
				currentPageOrXObjectID = newStreamIDInner;
				streamIDToID[currentStreamID] = currentPageOrXObjectID;
			}
			if (!streamToStructType.TryGetValue(currentPageOrXObjectID, out mcid)) {
				mcid = 0;
				streamToStructType[currentPageOrXObjectID] = 0;
			}
		}

		/// <summary>
		/// When a DcmS operator follows a DCS operator with no DGS between them, the six operands
		/// and the DcmS are moved, in order, to just before that DCS. Returns true if anything
		/// moved.
		/// </summary>
		private static bool Fix(Doc doc, ArrayAtom atom) {
			var result = false;
			var opDepth = -1;
			foreach (var operatorAndIndex in OpAtom.Find(atom, XPageContents.DCS, XPageContents.DGS, XPageContents.DcmS)) {
				OpAtom.GetParameters(atom, operatorAndIndex.Item2);
				var op = operatorAndIndex.Item1;
				if (op == XPageContents.DCS) {
					opDepth = operatorAndIndex.Item2;
				}
				else if (op == XPageContents.DGS) {
					opDepth = -1;
				}
				else if (op == XPageContents.DcmS) {
					if (opDepth >= 0) {
						result = true;
						// Example: DCS at 2 and DcmS at 10 give back = 4. Each step inserts
						// atom[back+j] at 2+j; this shifts the source one place right, so it is
						// removed at back+j+1. This moves atoms 4 to 10 to positions 2 to 8.
						var back = operatorAndIndex.Item2 - 6;
						for (var j = 0; j < 7; j++) {
							atom.Insert(opDepth + j, atom[back + j]);
							atom.RemoveAt(back + j + 1);
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// One tagging unit: the paragraph that opened it, or the first of a run of paragraphs with
		/// the same heading, plus the text parts, images or annotations collected for it.
		/// </summary>
		private sealed class BlockInfo {
			public List<TaggedTextItem> Items;
			public TextParagraph Block;
			public int HeadingLevel;

			public BlockInfo(TextParagraph paragraph) {
				Block = paragraph;
				Items = new List<TaggedTextItem>();
				HeadingLevel = 0;
			}
		}

		/// <summary>
		/// One slot of the number tree. StructElems is a reference-type list, so adding through a
		/// copy read from the rolemap list still reaches the shared list. roleMap true means an
		/// array entry for a page or XObject, false means a single annotation element.
		/// </summary>
		private struct RoleMap {
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public List<int> StructElems;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public bool roleMap;
			public RoleMap(bool roleMap) {
				StructElems = new List<int>();
				this.roleMap = roleMap;
			}
		}
	}
}
