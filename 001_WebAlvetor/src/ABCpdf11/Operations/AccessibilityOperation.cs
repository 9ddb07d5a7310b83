/*
 * Tags a PDF's content for accessibility. A SemanticAnalysisOperation supplies paragraphs, header
 * levels, lists and tables. MakeAccessible groups paragraphs into Steps and wraps text fragments,
 * image lines and annotations in tagged items whose marked-content IDs (MCIDs) are numbered per
 * page or form XObject. TaggingContentRewriter then rewrites the content streams with those items.
 * After that, structure elements are built, nested under headings with a stack, extended with list
 * and table elements and given a per-page ordering table, and fonts and conformance are optionally
 * patched. All settings must be made before the single MakeAccessible run.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.PdfA;
using System.Diagnostics;
namespace WebAlvetor.ABCpdf11.Operations
{
	[Category("Component")]
	[Description("Operation to tag a document and make it accessible.")]
	public sealed class AccessibilityOperation
	{
		/// <summary>
		/// Stored on the analysis operation through Layout and not read anywhere else in this
		/// class.
		/// </summary>
		public enum LayoutMethod
		{
			None,
			Recursive,
			TopDownLeftRight,
			TopDownRightLeft
		}

		/// <summary>
		/// Forwards to the analysis operation, and assigns only when the new value differs under
		/// the != operator.
		/// </summary>
		public PageContents PageContents
		{
			get { return mSemanticAnalysisOperation.PageContents; }
			set { if (mSemanticAnalysisOperation.PageContents != value) mSemanticAnalysisOperation.PageContents = value; }
		}

		#region Constructors and Destructors

		[Category("Settings")]
		[Description("Default constructor.")]
		public AccessibilityOperation(Doc doc)
		{
			// Must come first, because PageContents and TextOperation below both reach through
			// this object.
			mSemanticAnalysisOperation = new SemanticAnalysisOperation(doc);
			// Settings
			this.PageContents.IncludeColor = true;
			// Hidden Settings
			this.TextOperation.ShowClippedText = false;
			// These go on the TextOperation owned by the analysis operation, which is the same
			// object MakeAccessible later uses for direction and page contents.
			this.TextOperation.ShowArtifactText = false;
			this.TextOperation.TabAffinity = 0.375;
		}

		#endregion

		#region Public Properties
		public bool FixFonts
		{
			get { return mFixFonts; }
			set { mFixFonts = value; }
		}

		/// <summary>
		/// Defaults to true. Either this or FixFonts being set runs the conformance pass at the end
		/// of MakeAccessible.
		/// </summary>
		public bool FixMetadata
		{
			get { return mFixMetadata; }
			set { mFixMetadata = value; }
		}

		/// <summary>
		/// Defaults to true. It applies FixIllegalCmOperations only to streams that the rewriter
		/// listed in TextBlocksContainingIllegalCm.
		/// </summary>
		internal bool FixOperators
		{
			get { return mFixOperators; }
			set { mFixOperators = value; }
		}

		/// <summary>
		/// The Find* and Layout properties hold no state of their own and pass straight through to
		/// the analysis operation.
		/// </summary>
		public bool FindTables
		{
			get { return this.SemanticAnalysisOperation.FindTables; }
			set { this.SemanticAnalysisOperation.FindTables = value; }
		}
		public bool FindLists
		{
			get { return this.SemanticAnalysisOperation.FindLists; }
			set { this.SemanticAnalysisOperation.FindLists = value; }
		}
		public bool FindHeaders
		{
			get { return this.SemanticAnalysisOperation.FindHeaders; }
			set { this.SemanticAnalysisOperation.FindHeaders = value; }
		}
		public bool FindFooters
		{
			get { return this.SemanticAnalysisOperation.FindFooters; }
			set { this.SemanticAnalysisOperation.FindFooters = value; }
		}
		public bool FindStructure
		{
			get { return this.SemanticAnalysisOperation.FindStructure; }
			set { this.SemanticAnalysisOperation.FindStructure = value; }
		}
		public LayoutMethod Layout
		{
			get { return this.SemanticAnalysisOperation.Layout; }
			set { this.SemanticAnalysisOperation.Layout = value; }
		}
		internal SemanticAnalysisOperation SemanticAnalysisOperation
		{
			get { return mSemanticAnalysisOperation; }
		}
		internal TextOperation TextOperation
		{
			get { return mSemanticAnalysisOperation.TextOperation; }
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Runs in phases that depend on each other: collect tagged items per Step, finish the text
		/// items, rewrite the streams, build structure elements, attach lists and tables, write the
		/// ordering table, then fix fonts, conformance and catalog entries. The structure phase
		/// relies on the MCIDs and page maps filled in by the first phase.
		/// </summary>
		public void MakeAccessible()
		{
			TextOperation textOperation = this.TextOperation;
			Doc doc = textOperation.PageContents.Doc;
			// Any value other than the one compared here counts as left-to-right. The result goes
			// into a static member of TagUtils, so it also governs the cell order used later.
			TagUtils.ReadingDirectionLeftRight = doc.GetInfo(doc.Root, am.bkj(1513014279)) != am.bkj(1513013929);
			// Direction 0 is used for left-to-right and 2 otherwise.
			textOperation.Direction = (XTextStyle.DirectionType)(TagUtils.ReadingDirectionLeftRight ? 0 : 2);
			List<TextParagraph> paragraphs = mSemanticAnalysisOperation.Paragraphs;

			// When HeaderLevels is null, every paragraph gets level 0. When it is not null, it is
			// indexed by paragraph position, so it must be at least as long as the paragraph list.
			int[] levels = mSemanticAnalysisOperation.HeaderLevels;
			List<Step> steps = new List<Step>();
			// Keys are the stream ID plus the offset where an item starts. Several items can start
			// at the same place, hence a list for each key.
			var partials = new Dictionary<StreamRef, List<TaggedTextItem>>();
			HashSet<DrawTextOperator> drawTextOperators = new HashSet<DrawTextOperator>();
			// mapPageToMcid holds the next free MCID for each page or form XObject.
			// mapStreamToPage records the page or XObject first paired with each stream.
			var mapPageToMcid = new SortedDictionary<int, int>();
			var mapStreamToPage = new SortedDictionary<int, int>();
			int currentStreamID = 0;
			int currentPageOrXObjectID = 0;
			int docMcid = 0;
			Step finalStep = null;

			for (int item = 0; item < paragraphs.Count; item++)
			{
				TextParagraph para = paragraphs[item];
				int level = levels != null ? levels[item] : 0;
				// A new Step starts unless this paragraph has the same positive heading level as
				// the current Step. For example, two consecutive level-2 paragraphs merge into a
				// single heading Step, while level-0 paragraphs never merge.
				if (finalStep == null || level <= 0 || level != finalStep.headingLevel)
				{
					finalStep = new Step(para);
					finalStep.headingLevel = level;
					steps.Add(finalStep);
				}
				PartialDrawTextOperator partial = null;
				foreach (TextLine line in para.Lines)
				{
					if (line.Fragments != null) foreach (TextFragment fragment in line.Fragments)
						{
							drawTextOperators.Add(fragment.DrawTextOperator);
							// Add returning false means the fragment cannot extend the open item,
							// so that item is closed into the Step and a fresh one is started
							// below.
							if (partial != null) if (!partial.Add(fragment)) {
								finalStep.items.Add(partial);
								partial = null;
							}
							if (partial == null)
							{
								partial = new PartialDrawTextOperator(textOperation);
								partial.Add(fragment);
								// Crossing into another stream saves the old page's MCID counter
								// and loads the counter for the new one.
								if (partial.StreamID != currentStreamID)
								{
									itemsFinish(mapPageToMcid, mapStreamToPage, ref currentStreamID, ref currentPageOrXObjectID, ref docMcid, partial.StreamID, partial.PageOrXObjectID);
								}
								partial.CustomTag = para.Block != null ? para.Block.CustomTag : null;
								// Only blocks without a custom tag take an MCID from the running
								// counter.
								if (partial.CustomTag == null) partial.Mcid = docMcid++;
								var tuple = new StreamRef(fragment.StreamID, fragment.StreamOffset);
								List<TaggedTextItem> hsGenericTaggedTextItem = null;
								if (!partials.TryGetValue(tuple, out hsGenericTaggedTextItem))
								{
									hsGenericTaggedTextItem = new List<TaggedTextItem>();
									partials[tuple] = hsGenericTaggedTextItem;
								}
								hsGenericTaggedTextItem.Add(partial);
							}

						}
					if (line.PixMap != null)
					{
						if (line.StreamID != currentStreamID) {
							// Images drawn inside a form XObject are numbered against that
							// XObject; other images are numbered against their page.
							int XObjectPageID = TagUtils.IsFormXObject(doc, line.StreamID) ? line.StreamID : line.PageID;
							itemsFinish(mapPageToMcid, mapStreamToPage, ref currentStreamID, ref currentPageOrXObjectID, ref docMcid, line.StreamID, XObjectPageID);
						}
						var tuple = new StreamRef(line.StreamID, line.StreamOffset);
						DrawImageOperator drawImageOperator = new DrawImageOperator(doc, line.PageID, line.StreamID, docMcid++, line.PixMap, line.Text, line.Rect);
						var hsDrawImageOperator = new List<TaggedTextItem>();
						hsDrawImageOperator.Add(drawImageOperator);
						finalStep.items.Add(drawImageOperator);
						// Any items already recorded at this offset are replaced by the image
						// alone.
						partials[tuple] = hsDrawImageOperator;
					}
					if (line.Annotation != null)
					{
						// Annotations are tracked by page ID rather than stream and use no MCID;
						// they are linked later through the annotation ID.
						if (line.PageID != currentPageOrXObjectID)
							itemsFinish(mapPageToMcid, mapStreamToPage, ref currentStreamID, ref currentPageOrXObjectID, ref docMcid, line.StreamID, line.PageID);
						DrawAnnotationOperator drawAnnotationOperator = new DrawAnnotationOperator(doc, line.PageID, line.Annotation, line.Text, line.Rect);
						finalStep.items.Add(drawAnnotationOperator);
					}
				}
				// Flushes the item still open at the end of the paragraph's lines.
				if (partial != null)
					finalStep.items.Add(partial);
			}
			// The last page's counter is never saved by itemsFinish, because no further stream
			// switch follows, so it is saved here.
			if (currentStreamID != 0) mapPageToMcid[currentPageOrXObjectID] = docMcid;

			// FinishCreate needs the complete set of DrawTextOperators, so it can only run once
			// every paragraph has been collected.
			foreach (Step step in steps)
				foreach (TaggedTextItem taggedItem in step.items)
				{
					PartialDrawTextOperator finishing = taggedItem as PartialDrawTextOperator;
					if (finishing != null) finishing.FinishCreate(drawTextOperators);
				}

			HashSet<string> set = new HashSet<string>(new string[]
			{
				am.bkj(1512966405),
				am.bkj(1512966419),
				am.bkj(1512966415),
				am.bkj(1512966631),
				am.bkj(1512966652)
			});
			TaggingContentRewriter taggingContentRewriter = new TaggingContentRewriter(textOperation.PageContents, set);
			taggingContentRewriter.Partials = partials;
			taggingContentRewriter.StreamIDToPageOrXObjectID = mapStreamToPage;
			// Rewrite fills StringBuilders with new content text keyed by stream object ID; each
			// matching stream's data is then replaced.
			taggingContentRewriter.Rewrite();
			foreach (KeyValuePair<int, StringBuilder> keyValuePair in taggingContentRewriter.StringBuilders)
			{
				StreamObject streamObject = textOperation.PageContents.Doc.ObjectSoup[keyValuePair.Key] as StreamObject;
				if (streamObject != null)
				{
					streamObject.ClearData();
					string text = keyValuePair.Value.ToString();
					if (FixOperators && taggingContentRewriter.TextBlocksContainingIllegalCm.Contains(keyValuePair.Key))
					{
						ArrayAtom arrayAtom = ArrayAtom.FromContentStream(text);
						if (FixIllegalCmOperations(doc, arrayAtom))
						{
							byte[] data = arrayAtom.GetData();
							// Writes the repaired operators, dropping the first and last byte of
							// the serialized array.
							streamObject.SetData(data, 1, data.Length - 2);
							// Null marks the stream as already written, so the plain text below is
							// skipped.
							text = null;
						}
					}
					if (text != null)
					{
						streamObject.SetText(text);
					}
					streamObject.Compress();
				}
			}
			List<LStep> orderSteps = new List<LStep>();
			var mapPageToOrderIndex = new SortedDictionary<int, int>();
			// Adds one array-type order entry per page or XObject, in ascending ID order, and
			// writes each entry's index onto its object.
			foreach (KeyValuePair<int, int> pair in mapPageToMcid)
			{
				doc.SetInfo(pair.Key, am.bkj(1512974644), orderSteps.Count);
				mapPageToOrderIndex[pair.Key] = orderSteps.Count;
				orderSteps.Add(new LStep(true));
			}
			// dictionary maps a list or table block to its paragraph element. dictionary2 holds
			// the insertion index read from the stack top. dictionary3 holds that stack-top parent
			// ID. The list and table passes read all three.
			var dictionary = new Dictionary<TextBlock, int>();
			var dictionary2 = new Dictionary<TextBlock, int>();
			var dictionary3 = new Dictionary<TextBlock, int>();

			// Identical style strings share one indirect object rather than creating a new one for
			// each paragraph.
			var cache = new Dictionary<string, int>();
			// The structure root and the top element are linked both ways: the top element is the
			// root's kid and the root is its parent.
			int hsPDFObject = doc.AddObject(am.bkj(1512974621));
			int topID = doc.AddObject(am.bkj(1512976115));
			doc.SetInfo(hsPDFObject, am.bkj(1512976046), topID);
			doc.SetInfo(topID, am.bkj(1512976057), hsPDFObject);
			// The bottom of this stack is always topID. The entries above it are the open
			// headings, one for each nesting level.
			var stack = new Stack<int>();
			stack.Push(topID);
			foreach (Step step in steps)
			{
				if (step.items.Count == 0)
					continue;
				bool flag = true;
				// A Step holding a single image or a single annotation gets its own element type;
				// any other Step becomes a paragraph element.
				DrawImageOperator drawImageOperator = step.items.Count == 1 ? (step.items[0] as DrawImageOperator) : null;
				DrawAnnotationOperator drawAnnotationOperator = step.items.Count == 1 ? (step.items[0] as DrawAnnotationOperator) : null;
				int itemID = 0;
				int itemPageID = 0;
				StringBuilder stringBuilder = new StringBuilder();
				if (drawImageOperator == null && drawAnnotationOperator == null)
				{
					itemID = doc.AddObject(am.bkj(1512976010));
					doc.SetInfo(itemID, am.bkj(1512975939), step.para.Rect.String);
					doc.SetInfo(itemID, am.bkj(1512975958), step.para.Text);
					if (step.headingLevel > 0) doc.SetInfo(itemID, am.bkj(1512975929), am.bkj(1512975926) + step.headingLevel);
					string clClass = step.para.GetLineCSS() + step.para.GetParaCSS();
					int clRef = 0;
					if (!cache.TryGetValue(clClass, out clRef))
					{
						IndirectObject hsIndirectObject = new IndirectObject();
						hsIndirectObject.Atom = new StringAtom(clClass);
						clRef = doc.ObjectSoup.Add(hsIndirectObject);
						cache[clClass] = clRef;
					}
					doc.SetInfo(itemID, am.bkj(1512975887), clRef);
					stringBuilder.Append('[');
					foreach (TaggedTextItem item3 in step.items)
					{
						// Only items with a non-negative MCID contribute. itemPageID ends as the
						// page of the last such item, and stays 0 when there are none.
						if (item3.Mcid >= 0)
						{
							itemPageID = item3.PageID;
							int xObjectID = item3.XObjectID;
							// Content inside a form XObject is referenced together with the
							// XObject ID, while page content is referenced by its bare MCID.
							if (xObjectID > 0)
							{
								stringBuilder.AppendLine(am.bkj(1512975890));
								stringBuilder.AppendLine(item3.Mcid.ToString());
								stringBuilder.Append(am.bkj(1512976377));
								stringBuilder.Append(xObjectID.ToString());
								stringBuilder.AppendLine(am.bkj(1512976373));
							}
							else
							{
								stringBuilder.AppendLine(item3.Mcid.ToString());
							}
							// The indexer throws if the key is absent. Keys come from
							// mapPageToMcid, which itemsFinish fills for every visited page or
							// XObject.
							int lstepIndex = mapPageToOrderIndex[item3.PageOrXObjectID];
							// LStep is a struct, but its list is a shared reference, so adding
							// through this indexer copy still reaches the stored entry.
							orderSteps[lstepIndex].orderedStepItems.Add(itemID);
						}
					}
					stringBuilder.Append(']');
					TextBlock block = step.para.Block;
					// Paragraphs inside lists or tables are recorded here and not attached under
					// the heading stack, because the later passes place them.
					if (block != null && (block.ListType != 0 || block.TableColumns != null))
					{
						dictionary[block] = itemID;
						dictionary2[block] = doc.GetInfoInt(stack.Peek(), am.bkj(1512976327));
						dictionary3[block] = stack.Peek();
						flag = false;
					}
				}
				else if (drawAnnotationOperator != null)
				{
					itemPageID = drawAnnotationOperator.PageID;
					// The element type is chosen by annotation subtype, with a fallback for every
					// other subtype.
					if (drawAnnotationOperator.Annotation.SubType == am.bkj(1512976342))
					{
						itemID = doc.AddObject(am.bkj(1512976291));
					}
					else if (drawAnnotationOperator.Annotation.SubType == am.bkj(1512976252))
					{
						itemID = doc.AddObject(am.bkj(1512976203));
					}
					else
					{
						itemID = doc.AddObject(am.bkj(1512976132));
					}
					doc.SetInfo(itemID, am.bkj(1512975939), drawAnnotationOperator.Rect.String);
					stringBuilder.AppendLine(am.bkj(1512975574));
					stringBuilder.AppendLine(drawAnnotationOperator.Annotation.ID.ToString());
					stringBuilder.Append(am.bkj(1512975539));
					stringBuilder.Append(drawAnnotationOperator.PageID.ToString());
					stringBuilder.AppendLine(am.bkj(1512975491));
					// Each annotation gets its own single-item, non-array order entry, indexed on
					// the annotation object.
					doc.SetInfo(drawAnnotationOperator.Annotation.ID, am.bkj(1512975507), orderSteps.Count);
					mapPageToOrderIndex[drawAnnotationOperator.Annotation.ID] = orderSteps.Count;
					LStep step3 = new LStep(false);
					orderSteps.Add(step3);
					step3.orderedStepItems.Add(itemID);
				}
				else if (drawImageOperator != null)
				{
					itemPageID = drawImageOperator.PageID;
					itemID = doc.AddObject(am.bkj(1512975483));
					doc.SetInfo(itemID, am.bkj(1512975370), drawImageOperator.Alt);
					doc.SetInfo(itemID, am.bkj(1512975939), drawImageOperator.Rect.String);
					// Images inside a form XObject are ordered under that XObject's entry,
					// matching how their MCID was numbered.
					int pageOrXObjectID = drawImageOperator.PageID;
					if (TagUtils.IsFormXObject(doc, drawImageOperator.StreamID))
					{
						pageOrXObjectID = drawImageOperator.StreamID;
						stringBuilder.Append(am.bkj(1512975890));
						stringBuilder.Append(drawImageOperator.Mcid.ToString());
						stringBuilder.Append(am.bkj(1512975386));
						stringBuilder.Append(drawImageOperator.StreamID.ToString());
						stringBuilder.Append(am.bkj(1512976373));
					}
					else
					{
						stringBuilder.AppendLine(drawImageOperator.Mcid.ToString());
					}
					int lstepIndex = mapPageToOrderIndex[pageOrXObjectID];
					orderSteps[lstepIndex].orderedStepItems.Add(itemID);
				}
				// An element with no page is created but left unattached and without kids.
				if (itemID != 0 && itemPageID != 0)
				{
					doc.SetInfo(itemID, am.bkj(1512975383), stringBuilder.ToString());
					if (flag)
					{
						// A heading of level L pops the stack to L entries, attaches under the new
						// top, then pushes itself if the stack is shorter than L+1. For example,
						// [top] becomes [top,H1] on a level-1 heading; a level-2 heading then
						// gives [top,H1,H2]; a following level-1 heading pops back to [top] and
						// attaches there.
						if (step.headingLevel > 0)
						{
							while (stack.Count > step.headingLevel) stack.Pop();
						}
						AddKid(doc, stack.Peek(), itemID, itemPageID);
						if (step.headingLevel > 0)
						{
							int maxDepth = step.headingLevel + 1;
							if (stack.Count < maxDepth)
							{
								stack.Push(itemID);
							}
						}
					}
				}
			}
			// Lists are grouped by depth. Each list goes into the parent recorded for its
			// paragraph, at the recorded index, or is appended under topID.
			if (mSemanticAnalysisOperation.Lists != null)
			{
				foreach (KeyValuePair<int, List<TextBlock>> current2 in mSemanticAnalysisOperation.Lists)
				{
					int depth = current2.Key;
					foreach (TextBlock list in current2.Value)
					{
						TextParagraph semanticparagraph = list.GetTextParagraph();
						TextBlock block = semanticparagraph != null ? semanticparagraph.Block : null;
						int level;
						if (block == null || !dictionary2.TryGetValue(block, out level))
							level = -1;
						int listID = doc.AddObject(am.bkj(1513014780));
						doc.SetInfo(listID, am.bkj(1513014682), list.Rect.ToString(null));
						doc.SetInfo(listID, am.bkj(1513014636), list.ListType.ToString());
						int lref;
						if (block == null || !dictionary3.TryGetValue(block, out lref))
							lref = topID;
						AddKid(doc, lref, listID, depth, level);
						for (int kidIndex = 0; kidIndex < list.Kids.Count; kidIndex++)
						{
							TextBlock listItem = list.Kids[kidIndex];
							int listItemID = 0;
							listItemID = doc.AddObject(am.bkj(1513014607));
							doc.SetInfo(listItemID, am.bkj(1512975939), listItem.Rect.ToString(null));
							AddKid(doc, listID, listItemID, depth);
							int contentID = 0;
							// TryGetValue leaves 0 when the item's block produced no paragraph
							// element, and in that case no content kid is added.
							dictionary.TryGetValue(listItem, out contentID);
							if (contentID > 0)
							{
								AddKid(doc, listItemID, contentID, depth);
							}
						}
					}
				}
			}
			if (mSemanticAnalysisOperation.Tables != null)
			{
				foreach (KeyValuePair<int, List<TextBlock>> current6 in mSemanticAnalysisOperation.Tables)
				{
					int depth_ = current6.Key;
					foreach (TextBlock table in current6.Value)
					{
						if (table.TableColumns != null)
						{
							// Rows before TableHeaderRows are unioned into the head rectangle and
							// the rest into the body rectangle.
							var headRect = default(XRectStruct);
							var contentRect = default(XRectStruct);
							for (int rowIndex = 0; rowIndex < table.Kids.Count; rowIndex++)
							{
								TextBlock row = table.Kids[rowIndex];
								if (rowIndex < table.TableHeaderRows)
								{
									headRect.Union(row.Rect);
								}
								else
								{
									contentRect.Union(row.Rect);
								}
							}
							TextParagraph semanticparagraph2 = table.GetTextParagraph();
							TextBlock block2 = semanticparagraph2 != null ? semanticparagraph2.Block : null;
							int lref;
							if (block2 == null || !dictionary2.TryGetValue(block2, out lref))
								lref = -1;
							int pDFObject2 = doc.AddObject(am.bkj(1513014533));
							doc.SetInfo(pDFObject2, am.bkj(1512975939), table.Rect.ToString(null));
							int lref2;
							if (block2 == null || !dictionary3.TryGetValue(block2, out lref2))
								lref2 = topID;
							AddKid(doc, lref2, pDFObject2, depth_, lref);
							int Theadref = pDFObject2;
							int Tbodyref = pDFObject2;
							// Head and body grouping elements exist only when there are header
							// rows; otherwise rows hang directly under the table.
							if (table.TableHeaderRows > 0)
							{
								Theadref = doc.AddObject(am.bkj(1513028310));
								doc.SetInfo(Theadref, am.bkj(1512975939), headRect.ToString(null));
								AddKid(doc, pDFObject2, Theadref, depth_);
								Tbodyref = doc.AddObject(am.bkj(1513028195));
								doc.SetInfo(Tbodyref, am.bkj(1512975939), contentRect.ToString(null));
								AddKid(doc, pDFObject2, Tbodyref, depth_);
							}
							for (int rowIndex = 0; rowIndex < table.Kids.Count; rowIndex++)
							{
								TextBlock row = table.Kids[rowIndex];
								int rowID = doc.AddObject(am.bkj(1513028156));
								doc.SetInfo(rowID, am.bkj(1512975939), row.Rect.ToString(null));
								AddKid(doc, rowIndex < table.TableHeaderRows ? Theadref : Tbodyref, rowID, depth_);
								for (int cellIndex = 0; cellIndex < row.Kids.Count; cellIndex++)
								{
									// When reading direction is not left-to-right, cells are
									// visited in reverse. For 3 cells the indices run 2, 1, 0.
									TextBlock cell = row.Kids[TagUtils.ReadingDirectionLeftRight ? cellIndex : row.Kids.Count - cellIndex - 1];
									int cellID = 0;
									if (rowIndex < table.TableHeaderRows)
									{
										// Cells in header rows and cells in body rows get
										// different element types.
										cellID = doc.AddObject(am.bkj(1513028554));
									}
									else
									{
										cellID = doc.AddObject(am.bkj(1513028480));
									}
									doc.SetInfo(cellID, am.bkj(1512975939), cell.Rect.ToString(null));
									AddKid(doc, rowID, cellID, depth_);
									for (int contentIndex = 0; contentIndex < cell.Kids.Count; contentIndex++)
									{
										TextBlock content = cell.Kids[contentIndex];
										int contentID = 0;
										dictionary.TryGetValue(content, out contentID);
										if (contentID > 0)
										{
											AddKid(doc, cellID, contentID, depth_);
										}
									}
									// An empty cell gets an explicitly empty text entry.
									if (cell.Kids.Count == 0)
									{
										doc.SetInfo(cellID, am.bkj(1512975958), string.Empty);
									}
								}
							}
						}
					}
				}
			}

			// The ordering object gets one index entry per order step. Array steps get a new
			// object listing their element IDs, and annotation steps point at their single
			// element.
			int orderID = doc.AddObject(am.bkj(1512975852));
			doc.SetInfo(hsPDFObject, am.bkj(1512975864), orderID);
			doc.SetInfo(hsPDFObject, am.bkj(1512975810), orderSteps.Count);

			LStep hsORDERSTEP;
			for (int index = 0; index < orderSteps.Count; index++)
			{
				hsORDERSTEP = orderSteps[index];
				if (hsORDERSTEP.isArray)
				{
					StringBuilder stringBuilder3 = new StringBuilder(am.bkj(1512969525));
					foreach (int objectID in hsORDERSTEP.orderedStepItems)
					{
						stringBuilder3.Append(string.Format(am.bkj(1512975791), objectID));
					}
					stringBuilder3.Append(']');
					int rref = doc.AddObject(stringBuilder3.ToString());
					doc.SetInfo(orderID, am.bkj(1512975806), index);
					doc.SetInfo(orderID, am.bkj(1512975756), rref);
				}
				else
				{
					doc.SetInfo(orderID, am.bkj(1512975806), index);
					doc.SetInfo(orderID, am.bkj(1512975756), hsORDERSTEP.orderedStepItems[0]);
				}
			}
			// Collects distinct font objects across all pages, with the HashSet removing fonts
			// shared between pages. It then patches only composite fonts: their descendant entry,
			// and a stream added when the font has none under that key.
			if (FixFonts)
			{
				var hsFontsObjs = new HashSet<FontObject>();
				foreach (Page page in doc.ObjectSoup.Catalog.Pages.GetPageArrayAll())
				{
					foreach (Atom fontAtom in page.GetResourcesByType(am.bkj(1512967825), true, true, true, true, null))
					{
						FontObject fontObject2 = page.ResolveObj(fontAtom) as FontObject;
						if (fontObject2 != null)
						{
							hsFontsObjs.Add(fontObject2);
						}
					}
				}
				foreach (FontObject hsFontObject in hsFontsObjs)
				{
					if (hsFontObject.IsComposite)
					{
						int Descendantref = hsFontObject.Descendent;
						if (doc.GetInfo(Descendantref, am.bkj(1512977047)) == am.bkj(1512979517) && doc.GetInfo(Descendantref, am.bkj(1512975762)) == string.Empty)
						{
							doc.SetInfo(Descendantref, am.bkj(1512975718), am.bkj(1512975733));
						}
						StreamObject streamObj = doc.ObjectSoup.Catalog.ResolveObj(Atom.GetItem(hsFontObject.Atom, am.bkj(1512979679))) as StreamObject;
						if (streamObj == null)
						{
							streamObj = new StreamObject(doc.ObjectSoup);
							streamObj.SetText(am.bkj(1512975685));
							streamObj.CompressFlate();
							Atom.SetItem(hsFontObject.Atom, am.bkj(1512979679), new RefAtom(streamObj));
						}
					}
				}
			}
			// Runs the conformer against a reincarnated copy of the document. Any exception is
			// discarded, so the catalog entries below are still written.
			if (FixMetadata || FixFonts)
			{
				try
				{
					List<string> errors = new List<string>();
					List<string> messages = new List<string>();
					using (ReincarnatedDoc reincarnatedDoc = new ReincarnatedDoc())
					{
						reincarnatedDoc.Reincarnate(doc.mDoc, null);
						using (PdfUAConformer pdfA1AConformer = new PdfUAConformer(reincarnatedDoc, FixMetadata, FixFonts))
						{
							if (!pdfA1AConformer.IsNull)
							{
								pdfA1AConformer.Errors = errors;
								pdfA1AConformer.Messages = messages;
								XUtils.MakeConformant(doc.mDoc, pdfA1AConformer == null ? null : pdfA1AConformer.InvokeDelegate);
							}
						}
					}
				}
				catch
				{
				}
			}
			// A default is written on the root only when the structure root has no value under
			// that same key.
			if (doc.GetInfo(hsPDFObject, am.bkj(1512973247)) == string.Empty)
			{
				doc.SetInfo(doc.Root, am.bkj(1512973247), am.bkj(1512973195));
			}
			doc.SetInfo(doc.Root, am.bkj(1512973190), am.bkj(1512973206));
			doc.SetInfo(doc.Root, am.bkj(1512973137), am.bkj(1512976754));
			// The catalog is linked to the structure root last, after the whole tree exists.
			doc.SetInfo(doc.Root, am.bkj(1512973071), hsPDFObject);
		}
		/// <summary>
		/// Appends rather than inserting, by passing index -1.
		/// </summary>
		private static void AddKid(Doc doc, int parentID, int kidID, int pageID)
		{
			AddKid(doc, parentID, kidID, pageID, -1);
		}
		/// <summary>
		/// An index of 0 or more inserts at that position in the parent's kids, and a negative
		/// index appends. The kid always gets a parent back-link, and it gets a page entry only
		/// when pageID is positive.
		/// </summary>
		private static void AddKid(Doc doc, int parentID, int kidID, int pageID, int index)
		{
			if (index >= 0)
			{
				doc.SetInfo(parentID, am.bkj(1512973077) + index.ToString() + am.bkj(1512978348), kidID);
			}
			else
			{
				doc.SetInfo(parentID, am.bkj(1512976046), kidID);
			}
			doc.SetInfo(kidID, am.bkj(1512976057), parentID);
			if (pageID > 0)
			{
				doc.SetInfo(kidID, am.bkj(1512972515), pageID);
			}
		}

		/// <summary>
		/// Swaps the running MCID counter between pages. For example, stream A on page 5 uses MCIDs
		/// 0-2, and switching to B on page 7 saves map[5]=3 and starts at 0; returning to A reloads
		/// 3. A stream's first recorded page wins over later arguments.
		/// </summary>
		private static void itemsFinish(IDictionary<int, int> mapPageToMcid, IDictionary<int, int> mapStreamToPage, ref int currentStreamID, ref int currentPageOrXObjectID, ref int mcid, int streamID, int pageOrXObjectID)
		{
			if (currentStreamID != 0)
			{
				mapPageToMcid[currentPageOrXObjectID] = mcid;
			}
			currentStreamID = streamID;
			if (!mapStreamToPage.TryGetValue(currentStreamID, out currentPageOrXObjectID))
			{
				currentPageOrXObjectID = pageOrXObjectID;
				mapStreamToPage[currentStreamID] = currentPageOrXObjectID;
			}
			if (!mapPageToMcid.TryGetValue(currentPageOrXObjectID, out mcid))
			{
				mcid = 0;
				mapPageToMcid[currentPageOrXObjectID] = 0;
			}
		}

		/// <summary>
		/// Moves misplaced cm operators, with their operands, back to the recorded position.
		/// </summary>
		private static bool FixIllegalCmOperations(Doc a, ArrayAtom atom)
		{
			// num holds the position recorded by the first operator kind, and the second kind
			// clears it. The third kind moves its seven atoms (six operands and the operator) to
			// num. For example, an operator at index 20 moves atoms 14-20, and each insert shifts
			// the source right by one, hence the +1 in the removal.
			bool result = false;
			int num = -1;

			foreach (var overscope in OpAtom.Find(atom, new string[]
			{
				am.bkj(1512966230),
				am.bkj(1512966191),
				am.bkj(1512966482)
			}))
			{
				OpAtom.GetParameters(atom, overscope.Item2);
				string s = overscope.Item1;
				if (s == am.bkj(1512966230))
				{
					num = overscope.Item2;
				}
				else if (s != am.bkj(1512966191))
				{
					if (s == am.bkj(1512966482))
					{
						if (num >= 0)
						{
							result = true;
							int num2 = overscope.Item2 - 6;
							for (int i = 0; i < 7; i++)
							{
								atom.Insert(num + i, atom[num2 + i]);
								atom.RemoveAt(num2 + i + 1);
							}
						}
					}
				}
				else
				{
					num = -1;
				}
			}
			return result;
		}
		#endregion

		#region Other Fields
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private SemanticAnalysisOperation mSemanticAnalysisOperation;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool mFixFonts = true;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool mFixMetadata = true;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool mFixOperators = true;
		/// <summary>
		/// Links a page, XObject or annotation to the structure element IDs in its reading order.
		/// isArray separates page entries from single-item annotation entries.
		/// </summary>
		private struct LStep
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public List<int> orderedStepItems;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public bool isArray;
			public LStep(bool isArray)
			{
				orderedStepItems = new List<int>();
				this.isArray = isArray;
			}
		}

		/// <summary>
		/// Gathers the tagged items that become one structure element, together with the paragraph
		/// that supplies its rectangle, text, style and heading level.
		/// </summary>
		private sealed class Step
		{
			public List<TaggedTextItem> items;
			public TextParagraph para;
			public int headingLevel;

			public Step(TextParagraph para)
			{
				this.para = para;
				this.items = new List<TaggedTextItem>();
				this.headingLevel = 0;
			}
		}
#endregion Other Fields
	}
}
