/*
 * Adds a logical structure tree to a document to bring it towards PDF/UA-1: a semantic analysis
 * supplies paragraphs, header levels, lists and tables, and MakeAccessible turns them into marked
 * content and structure elements. Text runs, images and annotations are gathered into contexts.
 * Runs and images take MCIDs numbered per page or form XObject, and a content rewriter then
 * rewrites the affected page streams. Structure elements are built under one Document element,
 * with headings nesting later paragraphs and list and table elements adopting the Spans recorded
 * for their blocks. The parent tree, font entries, a conformance pass and catalog entries are
 * written last, in that order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.PdfA;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Operations
{
	/// <summary>
	/// Operation to tag a document and make it accessible.
	/// </summary>
	[Category("Component"), Description("Operation to tag a document and make it accessible.")]
	public sealed class AccessibilityOperation
	{
		/// <summary>
		/// Defines a method used to analyze the layout of a page.
		/// </summary>
		public enum LayoutMethod
		{
			/// <summary>
			/// These values are not used in this class; the Layout property hands them straight to
			/// the semantic analysis.
			/// </summary>
			None = 0,
			Recursive = 1,
			TopDownLeftRight = 2,
			TopDownRightLeft = 3,
		}

		/// <summary>
		/// Default constructor.
		/// </summary>
		[Category("Settings"), Description("Default constructor.")]
		public AccessibilityOperation(Doc doc)
		{
			// The analysis object must be created first, because PageContents and TextOperation
			// both read through it. ShowArtifactText is later overwritten from IncludeArtifactText
			// in MakeAccessible.
			mOperationSemanticAnalysis = new SemanticAnalysisOperation(doc);
			PageContents.IncludeColor = true;
			TextOperation.ShowClippedText = false;
			TextOperation.ShowArtifactText = false;
			TextOperation.TabAffinity = 0.375;
		}
		/// <summary>
		/// Holds all analysis settings and results. The Find*, Layout and PageContents properties
		/// read and write straight through to it, so they keep no state of their own.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] SemanticAnalysisOperation mOperationSemanticAnalysis;

		/// <summary>
		/// Get or set the PageContents containing information to analyze and tag.
		/// </summary>
		public PageContents PageContents
		{
			get { return mOperationSemanticAnalysis.PageContents; }
			set
			{
				// The inner setter is skipped when the same value is assigned again.
				if (mOperationSemanticAnalysis.PageContents != value)
				{
					mOperationSemanticAnalysis.PageContents = value;
				}
			}
		}

		/// <summary>
		/// One entry of the structure parent tree. Ids holds structure element object numbers.
		/// UseArray true writes them as an indirect array, used for each page or form XObject;
		/// false writes only Ids[0], used for annotations. Ids is a reference, so a struct copy
		/// read from a List&lt;TagUnit&gt; still adds to the shared list.
		/// </summary>
		private struct TagUnit
		{
			public List<int> Ids;
			public bool UseArray;
			public TagUnit(bool arr) { Ids = new List<int>(); UseArray = arr; }
		}

		/// <summary>
		/// Gathers the items that become one structure element. Paragraph is the first paragraph of
		/// the context and ParagraphLevel its header level, 0 for body text.
		/// </summary>
		private sealed class TagContext
		{
			public List<TaggedTextItem> Items;
			public TextParagraph Paragraph;
			public int ParagraphLevel;
			public TagContext(TextParagraph paragraph)
			{
				Paragraph = paragraph;
				Items = new List<TaggedTextItem>();
				ParagraphLevel = 0;
			}
		}

		/// <summary>
		/// Get or set an option to flag unembedded fonts to embed.
		/// </summary>
		public bool FixFonts { get; set; } = true;
		/// <summary>
		/// Get or set an option to synthesize XMP metadata.
		/// </summary>
		public bool FixMetadata { get; set; } = true;
		/// <summary>
		/// Get or set an option to check for fragmented marked content operators and repair if necessary.
		/// </summary>
		internal bool FixOperators { get; set; } = true;
		/// <summary>
		/// Get or set an option to add actual text wherever its possible for the tagger to apply this.
		/// </summary>
		public bool ActualText { get; set; } = true;
		/// <summary>
		/// Get or set an option to find tables.
		/// </summary>
		public bool FindTables { get { return mOperationSemanticAnalysis.FindTables; } set { mOperationSemanticAnalysis.FindTables = value; } }
		/// <summary>
		/// Get or set an option to find lists.
		/// </summary>
		public bool FindLists { get { return mOperationSemanticAnalysis.FindLists; } set { mOperationSemanticAnalysis.FindLists = value; } }
		/// <summary>
		/// Get or set an option to find headers.
		/// </summary>
		public bool FindHeaders { get { return mOperationSemanticAnalysis.FindHeaders; } set { mOperationSemanticAnalysis.FindHeaders = value; } }
		/// <summary>
		/// Get or set an option to find footers.
		/// </summary>
		public bool FindFooters { get { return mOperationSemanticAnalysis.FindFooters; } set { mOperationSemanticAnalysis.FindFooters = value; } }
		/// <summary>
		/// Get or set an option to split content into paragraphs by structure.
		/// </summary>
		public bool FindStructure { get { return mOperationSemanticAnalysis.FindStructure; } set { mOperationSemanticAnalysis.FindStructure = value; } }
		/// <summary>
		/// Get or set a method to analyze the layout of page content.
		/// </summary>
		public LayoutMethod Layout { get { return mOperationSemanticAnalysis.Layout; } set { mOperationSemanticAnalysis.Layout = value; } }
		/// <summary>
		/// Get or set an option to treat artifacts as regular text content when building paragraphs and blocks.
		/// </summary>
		public bool IncludeArtifactText { get; set; } = false;

		/// <summary>
		/// Returns the underlying implementation.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal SemanticAnalysisOperation SemanticAnalysisOperation { get { return mOperationSemanticAnalysis; } }
		/// <summary>
		/// Returns the underlying implementation.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal TextOperation TextOperation { get { return mOperationSemanticAnalysis.TextOperation; } }

		/// <summary>
		/// Restructure a document to conform to the baseline accessibility standard PDF/UA-1.
		/// </summary>
		public void MakeAccessible()
		{
			TextOperation top = mOperationSemanticAnalysis.TextOperation;
			top.ShowArtifactText = IncludeArtifactText;
			Doc doc = top.PageContents.Doc;

			// Any Direction other than /R2L, including a missing entry, means left to right. The
			// static flag is read again later to order table cells.
			TagUtils.ReadingDirectionLeftRight = doc.GetInfo(doc.Root, "/ViewerPreferences/Direction") != "/R2L";
			top.Direction = (TagUtils.ReadingDirectionLeftRight ? XTextStyle.DirectionType.LeftToRight : XTextStyle.DirectionType.RightToLeft);

			List<TextParagraph> paras = mOperationSemanticAnalysis.Paragraphs;
			int[] levels = mOperationSemanticAnalysis.HeaderLevels;
			List<TagContext> tagPagePointers = new List<TagContext>();
			Dictionary<StreamRef, List<TaggedTextItem>> groups = new Dictionary<StreamRef, List<TaggedTextItem>>();
			HashSet<DrawTextOperator> drawTextOperations = new HashSet<DrawTextOperator>();
			SortedDictionary<int, int> groupByNumber = new SortedDictionary<int, int>();
			SortedDictionary<int, int> groupToPage = new SortedDictionary<int, int>();
			int currentStreamID = 0, currentPageOrXObjectID = 0, objMCID = 0;
			TagContext item = null;
			// Each paragraph is split into tagged items: text runs, images and annotations. The
			// stream currently being numbered is tracked by currentStreamID, its page or XObject
			// by currentPageOrXObjectID, and the next MCID by objMCID.
			for (int paraIndex = 0; paraIndex < paras.Count; ++paraIndex)
			{
				TextParagraph paragraph = paras[paraIndex];
				int level = (levels != null ? levels[paraIndex] : 0);
				// A new context starts for each body paragraph and whenever the heading level
				// changes. For example, levels 1,1,0,2 give the contexts {p0,p1}, {p2}, {p3}.
				if (item == null || level <= 0 || level != item.ParagraphLevel)
				{
					item = new TagContext(paragraph);
					item.ParagraphLevel = level;
					tagPagePointers.Add(item);
				}
				// Runs never cross paragraphs, because this is reset per paragraph and the last
				// run is flushed after the lines.
				PartialDrawTextOperator textOperator = null;
				foreach (TextLine line in paragraph.Lines)
				{
					if (line.Fragments != null)
					{
						foreach (TextFragment fragment in line.Fragments)
						{
							// Every source draw-text operator is collected, so FinishCreate can
							// later be given the complete set.
							drawTextOperations.Add(fragment.DrawTextOperator);
							// When Add returns false the fragment cannot extend the open run, so
							// the run is closed into the context and a new one begins.
							if (textOperator != null && !textOperator.Add(fragment))
							{
								item.Items.Add(textOperator);
								textOperator = null;
							}
							if (textOperator == null)
							{
								textOperator = new PartialDrawTextOperator(top);
								textOperator.Add(fragment);
								// Switching stream starts, or resumes, the MCID counter of that
								// stream's page or form XObject.
								if (textOperator.StreamID != currentStreamID)
								{
									BeginGroup(groupByNumber, groupToPage, ref currentStreamID, ref currentPageOrXObjectID, ref objMCID, textOperator.StreamID, textOperator.PageOrXObjectID);
								}
								textOperator.CustomTag = (paragraph.Block != null ? paragraph.Block.CustomTag : null);
								// Blocks with a custom tag take no MCID here; only untagged runs
								// use up a number.
								if (textOperator.CustomTag == null)
								{
									textOperator.Mcid = objMCID++;
								}
								// Runs are keyed by the stream and offset of their first fragment,
								// which is how the rewriter finds them. Each key holds a list, so
								// several runs may share it.
								StreamRef key = new StreamRef(fragment.StreamID, fragment.StreamOffset);
								List<TaggedTextItem> glist = null;
								if (!groups.TryGetValue(key, out glist))
								{
									glist = new List<TaggedTextItem>();
									groups[key] = glist;
								}
								glist.Add(textOperator);
							}
						}
					}

					if (line.PixMap != null)
					{
						if (line.StreamID != currentStreamID)
						{
							// Images inside a form XObject are numbered within that XObject;
							// otherwise they are numbered within the page.
							int pid = (TagUtils.IsFormXObject(doc, line.StreamID) ? line.StreamID : line.PageID);
							BeginGroup(groupByNumber, groupToPage, ref currentStreamID, ref currentPageOrXObjectID, ref objMCID, line.StreamID, pid);
						}
						StreamRef key = new StreamRef(line.StreamID, line.StreamOffset);
						// Each image takes the next MCID and replaces any list already stored
						// under its stream position.
						DrawImageOperator imageOperator = new DrawImageOperator(doc, line.PageID, line.StreamID, objMCID++, line.PixMap, line.Text, line.Rect);
						List<TaggedTextItem> glist = new List<TaggedTextItem>(); glist.Add(imageOperator);
						item.Items.Add(imageOperator);
						groups[key] = glist;
					}

					if (line.Annotation != null)
					{
						// Annotations switch group by page rather than by stream, and they take no
						// MCID.
						if (line.PageID != currentPageOrXObjectID)
						{
							BeginGroup(groupByNumber, groupToPage, ref currentStreamID, ref currentPageOrXObjectID, ref objMCID, line.StreamID, line.PageID);
						}
						DrawAnnotationOperator widgetOperator = new DrawAnnotationOperator(doc, line.PageID, line.Annotation, line.Text, line.Rect);
						item.Items.Add(widgetOperator);
					}
				}
				if (textOperator != null)
				{
					item.Items.Add(textOperator);
				}
			}
			// Stores the counter of the last open group, since BeginGroup only does this when it
			// switches groups.
			if (currentStreamID != 0) { groupByNumber[currentPageOrXObjectID] = objMCID; }
			// FinishCreate runs only after the scan is complete, because it needs every draw-text
			// operator.
			foreach (TagContext p in tagPagePointers)
			{
				foreach (TaggedTextItem o in p.Items)
				{
					PartialDrawTextOperator part = o as PartialDrawTextOperator;
					part?.FinishCreate(drawTextOperations);
				}
			}

			// rewrite page containing tagged draw text operations
			HashSet<string> fo = new HashSet<string>(new string[] { "cm", "BT", "BDC", "ET", "BMC" });
			// The rewriter gets the runs keyed by stream position and the stream-to-page map built
			// by BeginGroup. Its new text for each stream object comes back in StringBuilders.
			TaggingContentRewriter rewriter = new TaggingContentRewriter(top.PageContents, fo);
			rewriter.Partials = groups;
			rewriter.StreamIDToPageOrXObjectID = groupToPage;
			rewriter.Rewrite();
			foreach (KeyValuePair<int, System.Text.StringBuilder> pair in rewriter.StringBuilders)
			{
				StreamObject obj = top.PageContents.Doc.ObjectSoup[pair.Key] as StreamObject;
				if (obj != null)
				{
					obj.ClearData();
					string str = pair.Value.ToString();
					// Streams the rewriter flagged for an illegal cm are parsed into an array and
					// passed to FixCm. When FixCm moves anything, the serialized array, minus its
					// first and last byte, becomes the stream data.
					if (FixOperators && rewriter.TextBlocksContainingIllegalCm.Contains(pair.Key))
					{
						ArrayAtom atom = ArrayAtom.FromContentStream(str);
						if (FixCm(doc, atom))
						{
							byte[] data = atom.GetData();
							obj.SetData(data, 1, data.Length - 2);
							// Null records that the data has already been set, so SetText is
							// skipped.
							str = null;
						}
					}
					if (str != null)
					{
						obj.SetText(str);
					}
					obj.Compress();
				}
			}
			List<TagUnit> units = new List<TagUnit>();
			SortedDictionary<int, int> unitLookup = new SortedDictionary<int, int>();
			// Creates one array unit for each page or form XObject, in ascending object number
			// because groupByNumber is sorted. The unit index is written to that object's Group
			// entry and to unitLookup.
			foreach (KeyValuePair<int, int> pair in groupByNumber)
			{
				doc.SetInfo(pair.Key, "Group", units.Count);
				unitLookup[pair.Key] = units.Count;
				units.Add(new TagUnit(true)); // array
			}

			Dictionary<TextBlock, int> tableAndListToStructureLookup = new Dictionary<TextBlock, int>();
			Dictionary<TextBlock, int> tableAndListToParentLookup = new Dictionary<TextBlock, int>();
			Dictionary<TextBlock, int> tableAndListToOwnerLookup = new Dictionary<TextBlock, int>();

			// build structure tree
			Dictionary<string, int> cssOrDataLookup = new Dictionary<string, int>();
			// The root has a single Document child, linked both ways through K and P.
			int documentStructure = doc.AddObject("<</Type/StructTreeRoot>>");
			int documentStructure1 = doc.AddObject("<</Type/StructElem/S/Document/A<</O/Layout>>>>");
			doc.SetInfo(documentStructure, "K/0", documentStructure1);
			doc.SetInfo(documentStructure1, "P/0", documentStructure);
			// Stack of open heading elements. Its bottom is always the Document element, and its
			// depth follows the current heading level.
			Stack<int> drawStructures = new Stack<int>();
			drawStructures.Push(documentStructure1);
			foreach (TagContext context in tagPagePointers)
			{
				if (context.Items.Count == 0) { continue; }
				bool allowUnbroken = true;
				// A context holding exactly one image or one annotation becomes a Figure or an
				// annotation element; anything else becomes a Span.
				DrawImageOperator single = context.Items.Count == 1 ? context.Items[0] as DrawImageOperator : null;
				var singleAnnot = context.Items.Count == 1 ? context.Items[0] as DrawAnnotationOperator : null;
				int entryStructure = 0;
				int entryPage = 0;
				StringBuilder entryMCR = new StringBuilder();
				if (single == null && singleAnnot == null)
				{
					entryStructure = doc.AddObject("<</Type/StructElem/S/Span>>");
					// Pg first holds the paragraph rectangle text. BindBreak replaces it with the
					// page number when the element is bound further down.
					doc.SetInfo(entryStructure, "Pg", context.Paragraph.Rect.String);
					if (ActualText)
					{
						doc.SetInfo(entryStructure, "ActualText", context.Paragraph.Text);
					}
					if (context.ParagraphLevel > 0)
					{
						doc.SetInfo(entryStructure, "T", "Heading" + context.ParagraphLevel);
					}
					// A points to a new indirect string object holding the line CSS followed by
					// the paragraph CSS.
					string cssOrDataKey = context.Paragraph.GetLineCSS() + context.Paragraph.GetParaCSS();
					int atomId = 0;
					if (!cssOrDataLookup.TryGetValue(cssOrDataKey, out atomId))
					{
						IndirectObject cssOrDataObject = new IndirectObject();
						cssOrDataObject.Atom = new StringAtom(cssOrDataKey);
						atomId = doc.ObjectSoup.Add(cssOrDataObject);
					}
					doc.SetInfo(entryStructure, "A", atomId);
					entryMCR.Append('[');
					foreach (TaggedTextItem op in context.Items)
					{
						// Items with a negative MCID add nothing to K and set neither entryPage
						// nor the parent tree.
						if (op.Mcid < 0) { continue; }
						entryPage = op.PageID;
						int entryXObject = op.XObjectID;
						// Content inside a form XObject needs an MCR dictionary that names the
						// stream. Page content uses the bare MCID.
						if (entryXObject > 0)
						{
							entryMCR.AppendLine("<</Type/MCR/MCID");
							entryMCR.AppendLine(op.Mcid.ToString());
							entryMCR.Append("/Stm ");
							entryMCR.Append(entryXObject.ToString());
							entryMCR.AppendLine(" 0 R>>");
						}
						else
						{
							entryMCR.AppendLine(op.Mcid.ToString());
						}
						// The Span is added to its group's parent-tree array once for each marked
						// item, in the order the items are visited.
						int gid = unitLookup[op.PageOrXObjectID];
						units[gid].Ids.Add(entryStructure);
					}
					entryMCR.Append(']');

					var para = context.Paragraph.Block;
					// List and table paragraphs are not bound here. Their Span, the integer at
					// K/-1 of the open heading, and that heading are stored so the list and table
					// passes can place them.
					if (para != null && (para.ListType != TagUtils.ListType.None || para.TableColumns != null))
					{
						// needed for binding up lists
						tableAndListToStructureLookup[para] = entryStructure;
						tableAndListToParentLookup[para] = doc.GetInfoInt(drawStructures.Peek(), "K/-1");
						tableAndListToOwnerLookup[para] = drawStructures.Peek();
						allowUnbroken = false;
					}
				}
				else if (singleAnnot != null)
				{
					entryPage = singleAnnot.PageID;
					// The annotation subtype picks the element type: /Link becomes Link, /Widget
					// becomes Form, and any other subtype becomes Annot.
					if (singleAnnot.Annotation.SubType == "/Link")
						entryStructure = doc.AddObject("<</Type/StructElem/S/Link>>");
					else if (singleAnnot.Annotation.SubType == "/Widget")
						entryStructure = doc.AddObject("<</Type/StructElem/S/Form>>");
					else
						entryStructure = doc.AddObject("<</Type/StructElem/S/Annot>>");
					doc.SetInfo(entryStructure, "Pg", singleAnnot.Rect.String);
					// Annotations are referenced by an OBJR dictionary naming the annotation
					// object and its page, not by an MCID.
					entryMCR.AppendLine("<</Type/OBJR/Obj");
					entryMCR.AppendLine(singleAnnot.Annotation.ID.ToString());
					entryMCR.Append("0 R/Pg ");
					entryMCR.Append(singleAnnot.PageID.ToString());
					entryMCR.AppendLine(" 0 R>>");
					// The annotation is given the index of a new single unit, so the parent tree
					// maps that index straight to this element.
					doc.SetInfo(singleAnnot.Annotation.ID, "K/0", units.Count);
					unitLookup[singleAnnot.Annotation.ID] = units.Count;
					TagUnit widgetunit = new TagUnit(false); // not array single
					units.Add(widgetunit);
					// Adding the id after units.Add still works, because the stored copy shares
					// this Ids list.
					widgetunit.Ids.Add(entryStructure);
				}
				else if (single != null)
				{
					entryPage = single.PageID;
					entryStructure = doc.AddObject("<</Type/StructElem/S/Figure/A<</O/Layout>>>>");
					doc.SetInfo(entryStructure, "Alt", single.Alt);
					doc.SetInfo(entryStructure, "Pg", single.Rect.String);
					int pageOrXObject = single.PageID;
					// A Figure drawn in a form XObject is referenced through an MCR dictionary,
					// and its parent-tree unit is the XObject's unit rather than the page's.
					if (TagUtils.IsFormXObject(doc, single.StreamID))
					{
						pageOrXObject = single.StreamID;
						entryMCR.Append("<</Type/MCR/MCID ");
						entryMCR.Append(single.Mcid.ToString());
						entryMCR.Append("/Stm ");
						entryMCR.Append(single.StreamID.ToString());
						entryMCR.Append(" 0 R>>");
					}
					else
					{
						entryMCR.AppendLine(single.Mcid.ToString());
					}
					int gid = unitLookup[pageOrXObject];
					units[gid].Ids.Add(entryStructure);
				}
				// An element with no page, such as a Span whose items all had negative MCIDs, gets
				// no K and is left unbound.
				if (entryStructure != 0 && entryPage != 0)
				{
					doc.SetInfo(entryStructure, "K", entryMCR.ToString());
					if (allowUnbroken)
					{
						if (context.ParagraphLevel > 0)
						{
							// Headings pop the stack back to their level, then push themselves.
							// For example, with [Doc], an h1 binds under Doc and is pushed, giving
							// [Doc,h1]. An h2 binds under h1, giving [Doc,h1,h2]. A later h1 pops
							// back to [Doc] first.
							while (drawStructures.Count > context.ParagraphLevel)
							{
								drawStructures.Pop();
							}
						}
						// Body paragraphs bind under the innermost open heading, and headings
						// under their parent level.
						BindBreak(doc, drawStructures.Peek(), entryStructure, entryPage);
						if (context.ParagraphLevel > 0)
						{
							int level = context.ParagraphLevel + 1;
							if (drawStructures.Count < level)
							{
								drawStructures.Push(entryStructure);
							}
						}
					}
				}
			}
			// Lists are grouped by level. Each L element goes under the heading that was open when
			// its first paragraph was seen, or under Document if none was recorded.
			if (mOperationSemanticAnalysis.Lists != null)
			{
				foreach (KeyValuePair<int, List<TextBlock>> pair in mOperationSemanticAnalysis.Lists)
				{
					int level = pair.Key;
					foreach (var block in pair.Value)
					{
						int parId = -1;
						var paraGraph = block.GetTextParagraph();
						var paraBlock = paraGraph != null ? paraGraph.Block : null;
						// -1 tells BindBreak to attach directly under the owner rather than inside
						// one of its kids.
						if (paraBlock == null || !tableAndListToParentLookup.TryGetValue(paraBlock, out parId))
						{
							parId = -1;
						}
						int structure = doc.AddObject("<</Type/StructElem/S/L>>");
						doc.SetInfo(structure, "Pg", block.Rect.ToString(null));
						doc.SetInfo(structure, "C", block.ListType.ToString());
						int structOwnerKey = documentStructure1;
						if (paraBlock == null || !tableAndListToOwnerLookup.TryGetValue(paraBlock, out structOwnerKey))
						{
							structOwnerKey = documentStructure1;
						}
						BindBreak(doc, structOwnerKey, structure, level, parId);
						for (int i = 0; i < block.Kids.Count; ++i)
						{
							var kid = block.Kids[i];
							int listItem = 0;
							listItem = doc.AddObject("<</Type/StructElem/S/LI>>");
							doc.SetInfo(listItem, "Pg", kid.Rect.ToString(null));
							BindBreak(doc, structure, listItem, level);
							int listItemForBody = 0;
							// A kid with no recorded Span leaves listItemForBody at 0, and its LI
							// stays empty.
							tableAndListToStructureLookup.TryGetValue(kid, out listItemForBody);
							if (listItemForBody > 0)
							{
								BindBreak(doc, listItem, listItemForBody, level);
							}
						}
					}
				}
			}
			if (mOperationSemanticAnalysis.Tables != null)
			{
				foreach (KeyValuePair<int, List<TextBlock>> pair in mOperationSemanticAnalysis.Tables)
				{
					int level = pair.Key;
					foreach (var table in pair.Value)
					{
						// Blocks without TableColumns are not treated as tables.
						if (table.TableColumns == null) { continue; }
						XRectStruct headerRect = new XRectStruct();
						XRectStruct bodyRect = new XRectStruct();
						for (int i = 0; i < table.Kids.Count; ++i)
						{
							var row = table.Kids[i];
							// The first TableHeaderRows rows make up the header rectangle and the
							// rest the body. For example, 2 header rows out of 5 put rows 0-1 in
							// the header and rows 2-4 in the body.
							if (i < table.TableHeaderRows)
							{
								headerRect.Union(row.Rect);
							}
							else
							{
								bodyRect.Union(row.Rect);
							}
						}
						var paraGraph = table.GetTextParagraph();
						var paraBlock = paraGraph != null ? paraGraph.Block : null;
						int parId = -1;
						if (paraBlock == null || !tableAndListToParentLookup.TryGetValue(paraBlock, out parId))
						{
							parId = -1;
						}
						int structure = doc.AddObject("<</Type/StructElem/S/Table>>");
						doc.SetInfo(structure, "Pg", table.Rect.ToString(null));
						int structOwnerKey = documentStructure1;
						if (paraBlock == null || !tableAndListToOwnerLookup.TryGetValue(paraBlock, out structOwnerKey))
						{
							structOwnerKey = documentStructure1;
						}
						BindBreak(doc, structOwnerKey, structure, level, parId);
						int structureHeader = structure;
						int structureBody = structure;
						// Without header rows no THead or TBody is made, and rows bind directly
						// under the Table.
						if (table.TableHeaderRows > 0)
						{
							structureHeader = doc.AddObject("<</Type/StructElem/S/THead>>");
							doc.SetInfo(structureHeader, "Pg", headerRect.ToString(null));
							BindBreak(doc, structure, structureHeader, level);
							structureBody = doc.AddObject("<</Type/StructElem/S/TBody>>");
							doc.SetInfo(structureBody, "Pg", bodyRect.ToString(null));
							BindBreak(doc, structure, structureBody, level);
						}
						for (int i = 0; i < table.Kids.Count; ++i)
						{
							var row = table.Kids[i];
							int id = doc.AddObject("<</Type/StructElem/S/TR>>");
							doc.SetInfo(id, "Pg", row.Rect.ToString(null));
							BindBreak(doc, i < table.TableHeaderRows ? structureHeader : structureBody, id, level);
							for (int j = 0; j < row.Kids.Count; ++j)
							{
								// For right-to-left reading, cells are taken in reverse order.
								// With 3 cells, j=0 picks cell 2 and j=2 picks cell 0.
								var cell = row.Kids[TagUtils.ReadingDirectionLeftRight ? j : row.Kids.Count - j - 1];
								int cellItem = 0;
								if (i < table.TableHeaderRows)
								{
									cellItem = doc.AddObject("<</Type/StructElem/S/TH>>");
								}
								else
								{
									cellItem = doc.AddObject("<</Type/StructElem/S/TD>>");
								}
								doc.SetInfo(cellItem, "Pg", cell.Rect.ToString(null));
								BindBreak(doc, id, cellItem, level);
								for (int loop = 0; loop < cell.Kids.Count; ++loop)
								{
									var textBlock = cell.Kids[loop];
									int semaphore = 0;
									tableAndListToStructureLookup.TryGetValue(textBlock, out semaphore);
									// Only cell blocks that got a Span during the context pass are
									// attached; other blocks add nothing to the cell.
									if (semaphore > 0)
									{
										BindBreak(doc, cellItem, semaphore, level);
									}
								}
								// An empty cell gets an empty ActualText, but only when ActualText
								// is on.
								if (cell.Kids.Count == 0 && ActualText)
								{
									doc.SetInfo(cellItem, "ActualText", string.Empty);
								}
							}
						}
					}
				}
			}

			// add structure and mcid information
			int structureParentTree = doc.AddObject("<</Nums[]>>");
			// ParentTreeNextKey is one past the last unit index, since the units are numbered 0 to
			// units.Count-1.
			doc.SetInfo(documentStructure, "ParentTree", structureParentTree);
			doc.SetInfo(documentStructure, "ParentTreeNextKey", units.Count);
			for (int i = 0; i < units.Count; ++i)
			{
				TagUnit unit = units[i];
				if (unit.UseArray)
				{
					// multiple - make array
					StringBuilder arraySB = new StringBuilder("[");
					foreach (int id in unit.Ids)
					{
						arraySB.Append(String.Format(" {0} 0 R", id));
					}
					arraySB.Append(']');
					int arrayID = doc.AddObject(arraySB.ToString());
					// Nums is a flat key/value list, so unit i fills slots 2i and 2i+1. For
					// example, unit 1 with Ids [12,15] sets Nums/2 to 1 and Nums/3 to a new array
					// [ 12 0 R 15 0 R].
					doc.SetInfo(structureParentTree, "Nums/" + (2 * i), i);
					doc.SetInfo(structureParentTree, "Nums/" + (2 * i + 1), arrayID);
				}
				else
				{
					// one item in group
					doc.SetInfo(structureParentTree, "Nums/" + (2 * i), i);
					doc.SetInfo(structureParentTree, "Nums/" + (2 * i + 1), unit.Ids[0]);
				}
			}

			// Fonts are collected from the resources of every page into a set, so a font shared by
			// several pages is fixed once.
			if (FixFonts)
			{
				HashSet<FontObject> fonts = new HashSet<FontObject>();
				foreach (var page in doc.ObjectSoup.Catalog.Pages.GetPageArrayAll())
				{
					foreach (var fa in page.GetResourcesByType("Font", true, true, true, true, null))
					{
						FontObject fontObj = page.ResolveObj(fa) as FontObject;
						if (fontObj != null)
						{
							fonts.Add(fontObj);
						}
					}
				}

				foreach (FontObject font in fonts)
				{
					if (font.IsComposite)
					{
						int fid = font.Descendent;
						// Only composite fonts whose descendant has Sup equal to Type2 and no
						// CIDSet are given a CIDSet entry.
						if (doc.GetInfo(fid, "Sup") == "Type2" && doc.GetInfo(fid, "CIDSet") == string.Empty) // ttf
						{
							doc.SetInfo(fid, "CIDSet", "(0H..)");
						}
						StreamObject sObj = doc.ObjectSoup.Catalog.ResolveObj(Atom.GetItem(font.Atom, "CIDToGIDMap")) as StreamObject;
						// A CIDToGIDMap that does not resolve to a stream is replaced by a new
						// flate-compressed stream.
						if (sObj == null)
						{
							sObj = new StreamObject(doc.ObjectSoup);
							sObj.SetText("(.)");
							sObj.CompressFlate();
							Atom.SetItem(font.Atom, "CIDToGIDMap", new RefAtom(sObj));
						}
					}
				}
			}

			// PDFUA
			if (FixMetadata || FixFonts)
			{
				// Any exception from the conformance pass is swallowed, so the tagging done above
				// is kept even if that pass fails.
				try
				{
					List<string> errors = new List<string>();
					List<string> messages = new List<string>();
					using (PdfUAConformer conformer = new PdfUAConformer(doc, FixMetadata, FixFonts))
					{
						// Conformance runs only when the conformer is not null; the errors and
						// messages it collects stay local to this block.
						if (!conformer.IsNull)
						{
							conformer.Errors = errors;
							conformer.Messages = messages;
							XUtils.MakeConformant(doc.mDoc, conformer.InvokeDelegate);
						}
					}
				}
				catch
				{
				}
			}

			// Finish off document
			if (doc.GetInfo(documentStructure, "Lang") == string.Empty && doc.GetInfo(doc.Root, "Lang") == string.Empty)
			{
				// Sets en-US only when neither the structure root nor the catalog already has a
				// Lang.
				doc.SetInfo(doc.Root, "Lang", "en-US"); // must have some language
			}
			doc.SetInfo(doc.Root, "MarkInfo", "<</Marked true/UserProperites false>>");
			doc.SetInfo(doc.Root, "ViewerPreferences/DisplayDocTitle", "true");
			doc.SetInfo(doc.Root, "StructTreeRoot", documentStructure);
		}

		/// <summary>
		/// Binds a structure element at the top of its parent's K, with no kid index.
		/// </summary>
		private static void BindBreak(Doc doc, int parentStructElem, int structElem, int pageObject)
		{
			BindBreak(doc, parentStructElem, structElem, pageObject, -1);
		}
		/// <summary>
		/// Writes structElem into the parent's K path and sets the child's P back to the parent. A
		/// non-negative index goes one level deeper, into K/index/K. Pg is set only when pageObject
		/// is positive.
		/// </summary>
		private static void BindBreak(Doc doc, int parentStructElem, int structElem, int pageObject, int index)
		{
			if (index < 0)
			{
				doc.SetInfo(parentStructElem, "K/0", structElem);
			}
			else
			{
				doc.SetInfo(parentStructElem, "K/" + index + "/K/0", structElem);
			}
			doc.SetInfo(structElem, "P/0", parentStructElem);
			if (pageObject > 0)
			{
				doc.SetInfo(structElem, "Pg", pageObject);
			}
		}

		/// <summary>
		/// Closes the previous group by saving its next MCID under its page or XObject, then opens
		/// the group for streamID. A stream keeps the page or XObject it was first mapped to, and
		/// numbering resumes from the saved count. currentStreamID 0 means no group is open yet.
		/// </summary>
		private static void BeginGroup(IDictionary<int, int> groupByNumber, IDictionary<int, int> groupToPage, ref int currentStreamID, ref int currentPageOrXObjectID, ref int objMCID, int streamID, int pageOrXObjectID)
		{
			// finish previous group
			if (currentStreamID != 0) { groupByNumber[currentPageOrXObjectID] = objMCID; }
			// start new group
			currentStreamID = streamID;
			// For example, if page 5's stream 10 used MCIDs 0-2, 3 is saved. Stream 11 on page 5
			// then starts at 3, so MCIDs stay unique across all of page 5's streams.
			if (!groupToPage.TryGetValue(currentStreamID, out currentPageOrXObjectID))
			{
				currentPageOrXObjectID = pageOrXObjectID;
				groupToPage[currentStreamID] = currentPageOrXObjectID;
			}
			if (!groupByNumber.TryGetValue(currentPageOrXObjectID, out objMCID))
			{
				objMCID = 0;
				groupByNumber[currentPageOrXObjectID] = 0;
			}
		}

		/// <summary>
		/// Scans the cm, q and Q operators in order. At a Q, if a cm was seen since the last q, it
		/// moves the seven atoms ending at that Q to start at the recorded cm position. Returns
		/// true when any atoms were moved.
		/// </summary>
		private static bool FixCm(Doc doc, ArrayAtom atom)
		{
			int matrixPos, index;
			bool hadChange = false;
			matrixPos = -1;
			var list = OpAtom.Find(atom, new string[] { "cm", "q", "Q" });
			foreach (Tuple<string, int> item in list)
			{
				OpAtom.GetParameters(atom, item.Item2);
				switch (item.Item1)
				{
					case "cm": matrixPos = item.Item2; break;
					case "q": { matrixPos = -1; } break;
					case "Q":
						if (matrixPos >= 0)
						{
							hadChange = true;
							// Each Insert is paired with a RemoveAt, so the array length and all
							// positions after the Q stay the same. For example, with cm at 10 and
							// Q at 30, atoms 24-30 move to 10-16 and atoms 10-23 shift to 17-30.
							int pos = item.Item2 - 6;
							for (index = 0; index < 7; index++)
							{
								atom.Insert(matrixPos + index, atom[pos + index]);
								atom.RemoveAt(pos + index + 1);
							}
						}
						break;
				}
			}
			return hadChange;
		}
	}
}
