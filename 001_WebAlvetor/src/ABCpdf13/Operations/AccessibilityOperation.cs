/*
 * Tags a PDF document for accessibility: it runs a semantic analysis over the pages, gives
 * marked-content IDs to text runs and images, and rewrites the content streams around them. It
 * then builds a structure tree with a parent tree. Most public settings read and write straight
 * through to the wrapped SemanticAnalysisOperation and its TextOperation, so they must be set
 * before MakeAccessible is called. MakeAccessible works in a fixed order: group paragraphs into
 * nodes and number content per page or form, rewrite streams, create elements, graft list and
 * table structures, write the parent tree, then optionally patch fonts, run a conformance pass and
 * set catalog entries. SetNextStream keeps the per-owner MCID counters during the walk, and
 * Parent_Kid_Graft makes every tree link.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.PdfA;
using Page = WebAlvetor.ABCpdf13.Objects.Page;

namespace WebAlvetor.ABCpdf13.Operations
{
    /// <summary>
    /// Operation to tag a document and make it accessible.
    /// </summary>
    [Category("Component")]
    [Description("Operation to tag a document and make it accessible.")]
    public sealed class AccessibilityOperation
    {
        /// <summary>
        /// Source of the paragraphs, header levels, lists and tables that MakeAccessible tags; most
        /// public properties forward to it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly SemanticAnalysisOperation mSemanticAnalysisOperation;

        /// <summary>
        /// Default constructor.
        /// </summary>
        [Category("Settings")]
        [Description("Default constructor.")]
        public AccessibilityOperation(Doc doc)
        {
            // The analysis must exist first, because the following lines reach PageContents and
            // TextOperation through the forwarding properties.
            mSemanticAnalysisOperation = new SemanticAnalysisOperation(doc);
            PageContents.IncludeColor = true;
            // MakeAccessible later overwrites ShowArtifactText from IncludeArtifactText, so that
            // default does not carry into tagging.
            TextOperation.ShowClippedText = false;
            TextOperation.ShowArtifactText = false;
            TextOperation.TabAffinity = 0.375;
        }

        /// <summary>
        /// A PageContents object which defines what page objects will be considered.
        /// </summary>
        public PageContents PageContents
        {
            get { return SemanticAnalysisOperation.PageContents; }
            set
            {
                // Reassigning the same instance is skipped, so the analysis only sees a real
                // replacement.
                if (!ReferenceEquals(SemanticAnalysisOperation.PageContents, value))
                {
                    SemanticAnalysisOperation.PageContents = value;
                }
            }
        }

        /// <summary>
        /// Should the operation try to fix accessibility issues with fonts in the document.
        /// </summary>
        public bool FixFonts { get; set; } = true;

        /// <summary>
        /// Should the operation try to fix accessibility issues with the document metadata.
        /// </summary>
        public bool FixMetadata { get; set; } = true;

        /// <summary>
        /// When true, rewritten streams that the rewriter lists in TextBlocksContainingIllegalCm
        /// are reparsed and passed through MoveIllegalCm before being stored.
        /// </summary>
        internal bool FixOperators { get; set; } = true;

        /// <summary>
        /// Should the operation provide replacement text for tagged content.
        /// </summary>
        public bool ActualText { get; set; } = true;

        /// <summary>
        /// Indicates that tables should be identified and tagged.
        /// </summary>
        public bool FindTables
        {
            get { return SemanticAnalysisOperation.FindTables; }
            set { SemanticAnalysisOperation.FindTables = value; }
        }

        /// <summary>
        /// Indicates that lists should be identified and tagged.
        /// </summary>
        public bool FindLists
        {
            get { return SemanticAnalysisOperation.FindLists; }
            set { SemanticAnalysisOperation.FindLists = value; }
        }

        /// <summary>
        /// Indicates that content belonging to headers should be identified and tagged.
        /// </summary>
        public bool FindHeaders
        {
            get { return SemanticAnalysisOperation.FindHeaders; }
            set { SemanticAnalysisOperation.FindHeaders = value; }
        }

        /// <summary>
        /// Indicates that content belonging to footers should be identified and tagged.
        /// </summary>
        public bool FindFooters
        {
            get { return SemanticAnalysisOperation.FindFooters; }
            set { SemanticAnalysisOperation.FindFooters = value; }
        }

        /// <summary>
        /// Indicates that in addition to the structure elements identified by this operation, the document's existing structure information should be preserved in the generated output.
        /// </summary>
        public bool FindStructure
        {
            get { return SemanticAnalysisOperation.FindStructure; }
            set { SemanticAnalysisOperation.FindStructure = value; }
        }

        /// <summary>
        /// Indicates what method should be used to resolve the page layout.
        /// </summary>
        public LayoutMethod Layout
        {
            get { return SemanticAnalysisOperation.Layout; }
            set { SemanticAnalysisOperation.Layout = value; }
        }

        /// <summary>
        /// Indicates whether spans of text should be extracted from artifact regions for the purposes of semantic analysis.
        /// </summary>
        public bool IncludeArtifactText { get; set; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SemanticAnalysisOperation SemanticAnalysisOperation => mSemanticAnalysisOperation;

        /// <summary>
        /// This TextOperation belongs to the analysis, so changing it changes how the analysis
        /// extracts text.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal TextOperation TextOperation => mSemanticAnalysisOperation.TextOperation;

        /// <summary>
        /// Analyze text and apply structure elements.
        /// </summary>
        public void MakeAccessible()
        {
            // IncludeArtifactText is copied onto the text operation here, so the value in force at
            // call time is the one used.
            TextOperation textOperation = mSemanticAnalysisOperation.TextOperation;
            textOperation.ShowArtifactText = IncludeArtifactText;

            // Set reading order direction.
            PageContents pageContents = textOperation.PageContents;
            Doc doc = pageContents.Doc;
            // A missing Direction or any value other than R2L gives left-to-right. The result
            // stays on TagUtils and is read again in the table pass to choose the cell order, so
            // it must be set before that pass.
            TagUtils.ReadingDirectionLeftRight = doc.GetInfo(doc.Root, "Pages/ViewerPreferences/Direction") != "R2L";
            textOperation.Direction = TagUtils.ReadingDirectionLeftRight ? XTextStyle.DirectionType.LeftRight : XTextStyle.DirectionType.RightLeft;

            // Collect paragraphs.
            List<TextParagraph> paragraphs = mSemanticAnalysisOperation.Paragraphs;
            // HeaderLevels is indexed in step with Paragraphs and may be null; when it is null,
            // every paragraph gets level 0.
            int[] headerLevels = mSemanticAnalysisOperation.HeaderLevels;
            // Each Node gathers the tagged items of one paragraph, or of a run of consecutive
            // paragraphs that share the same positive header level.
            List<Node> nodeList = new List<Node>();

            // Collect tagged items into lists indexed by StreamRef.
            Dictionary<StreamRef, List<TaggedTextItem>> partials = new Dictionary<StreamRef, List<TaggedTextItem>>();
            // Holds every DrawTextOperator that any fragment touches. It is handed to FinishCreate
            // after the walk, so it must be complete before that loop runs.
            HashSet<DrawTextOperator> seenOperators = new HashSet<DrawTextOperator>();

            // Map page or form IDs to their MCID counts, and stream IDs to page or form IDs.
            SortedDictionary<int, int> pageOrFormIDToStreamID = new SortedDictionary<int, int>();
            // The code, not the name, shows that pageOrFormIDToStreamID maps a page or form ID to
            // its next free MCID. streamIDToPageOrFormID records which owner each content stream
            // belongs to, so a stream that is met again resumes that owner's counter.
            SortedDictionary<int, int> streamIDToPageOrFormID = new SortedDictionary<int, int>();

            // Loop over the paragraphs, keeping track of the current stream and MCID.
            int currentStream = 0;
            // A value of 0 means no stream has been entered yet, which tells SetNextStream there
            // is no counter to save.
            int currentPage = 0;
            int nextMCID = 0;
            Node lastNode = null;
            // Declared outside the loop because the structure-building loop below reuses these
            // variables.
            DrawImageOperator drawImageOperator;
            List<TaggedTextItem> imageList;
            DrawAnnotationOperator drawAnnotationOperator;
            for (int paragraphIndex = 0; paragraphIndex < paragraphs.Count; paragraphIndex++)
            {
                TextParagraph paragraph = paragraphs[paragraphIndex];

                // Work out semantics for this paragraph.
                int semanticIndex = headerLevels != null ? headerLevels[paragraphIndex] : 0;
                // A new node starts when there is no node yet, when the level is 0 or below, or
                // when the level changes. For example, levels 1,1,0,0 give the nodes {p0,p1}, {p2}
                // and {p3}. Only the first paragraph of a merged run is stored as Node.Paragraph.
                if (lastNode == null || semanticIndex <= 0 || semanticIndex != lastNode.Level)
                {
                    lastNode = new Node(paragraph) { Level = semanticIndex, };
                    nodeList.Add(lastNode);
                }

                // Reset for each paragraph, so a partial never spans two paragraphs.
                PartialDrawTextOperator partial = null;
                foreach (TextLine line in paragraph.Lines)
                {
                    if (line.Fragments != null)
                    {
                        foreach (TextFragment textFragment in line.Fragments)
                        {
                            seenOperators.Add(textFragment.DrawTextOperator);
                            if (partial != null)
                            {
                                // When Add refuses the fragment, the open partial is closed into
                                // the node. The same fragment then falls through to the next block
                                // and starts a fresh partial.
                                if (partial.Add(textFragment) == false)
                                {
                                    // This TextFragment can't be added to the partial (maybe it's on a new line, or the text is unrelated).
                                    // Close it off, and create a new partial for it later.
                                    lastNode.TaggedItems.Add(partial);
                                    partial = null;
                                }
                            }
                            if (partial == null)
                            {
                                // Create the initial partial.
                                partial = new PartialDrawTextOperator(textOperation);
                                partial.Add(textFragment);
                                // The stream switch happens before the MCID is taken, so the ID
                                // comes from the new owner's counter.
                                if (partial.StreamID != currentStream)
                                {
                                    // This is the first fragment for a new Page or Form XObject.
                                    // Record the previous stream's MCID count.
                                    SetNextStream(pageOrFormIDToStreamID, streamIDToPageOrFormID, ref currentStream, ref currentPage, ref nextMCID, partial.StreamID, partial.PageOrXObjectID);
                                }

                                // Allocate an MCID.
                                partial.CustomTag = paragraph.Block?.CustomTag;
                                // Partials that carry a custom tag from the paragraph's block do
                                // not use up an MCID.
                                if (partial.CustomTag == null)
                                {
                                    partial.Mcid = nextMCID++;
                                }

                                // Insert this partial in the list for its StreamRef.
                                StreamRef streamRef = new StreamRef(textFragment.StreamID, textFragment.StreamOffset);
                                // Keyed by the stream and offset of the partial's first fragment.
                                // Several partials can start at one offset, so each key holds a
                                // list.
                                if (partials.TryGetValue(streamRef, out List<TaggedTextItem> pList) == false)
                                {
                                    pList = new List<TaggedTextItem>();
                                    partials[streamRef] = pList;
                                }
                                pList.Add(partial);
                            }
                        }
                    }

                    if (line.PixMap != null)
                    {
                        if (line.StreamID != currentStream)
                        {
                            // This is the first image for a new Page or Form XObject.
                            // Record the previous stream's count.
                            int pageID = TagUtils.IsFormXObject(doc, line.StreamID) ? line.StreamID : line.PageID;
                            SetNextStream(pageOrFormIDToStreamID, streamIDToPageOrFormID, ref currentStream, ref currentPage, ref nextMCID, line.StreamID, pageID);
                        }
                        StreamRef streamRef = new StreamRef(line.StreamID, line.StreamOffset);
                        // Every image uses up one MCID from the current owner's counter.
                        drawImageOperator = new DrawImageOperator(doc, line.PageID, line.StreamID, nextMCID++, line.PixMap, line.Text, line.Rect);
                        imageList = new List<TaggedTextItem> { drawImageOperator };
                        lastNode.TaggedItems.Add(drawImageOperator);
                        partials[streamRef] = imageList;
                    }

                    if (line.Annotation != null)
                    {
                        // Annotations are compared by page, not by stream. They take no MCID here;
                        // the annotation object ID is used in the reference later.
                        if (line.PageID != currentPage)
                        {
                            // This is the first annotation for a new Page.
                            // Record the previous stream's count.
                            SetNextStream(pageOrFormIDToStreamID, streamIDToPageOrFormID, ref currentStream, ref currentPage, ref nextMCID, line.StreamID, line.PageID);
                        }
                        drawAnnotationOperator = new DrawAnnotationOperator(doc, line.PageID, line.Annotation, line.Text, line.Rect);
                        lastNode.TaggedItems.Add(drawAnnotationOperator);
                    }
                }
                // The last partial of a paragraph is only closed here, after its final line.
                if (partial != null)
                {
                    // There's a dangling partial from the last TextLine.
                    lastNode.TaggedItems.Add(partial);
                }
            }

            // Wrap it up.
            if (currentStream != 0)
            {
                // Finalize the last PageContents or Form XObject.
                pageOrFormIDToStreamID[currentPage] = nextMCID;
            }

            // Finish all the PartialDrawTextOperators in the nodeList.
            foreach (Node node in nodeList)
            {
                // Partials are finished only after the whole walk, when seenOperators holds the
                // operators from all paragraphs. Images and annotations in the same lists are
                // skipped.
                foreach (TaggedTextItem taggedItem in node.TaggedItems)
                {
                    if (taggedItem is PartialDrawTextOperator partial)
                    {
                        partial.FinishCreate(seenOperators);
                    }
                }
            }

            // Rewrite the content streams with marked content.
            HashSet<string> tagNames = new HashSet<string>(new string[] { "", "", "", "", "" });
            // The rewriter uses Partials, keyed by stream position, and the stream-to-owner map.
            // It produces one StringBuilder per rewritten stream, keyed by object number.
            TaggingContentRewriter rewriter = new TaggingContentRewriter(textOperation.PageContents, tagNames);
            rewriter.Partials = partials;
            rewriter.StreamIDToPageOrXObjectID = streamIDToPageOrFormID;
            rewriter.Rewrite();
            foreach (KeyValuePair<int, StringBuilder> rewritten in rewriter.StringBuilders)
            {
                // Keys that do not resolve to a stream object are left untouched.
                StreamObject streamObject = textOperation.PageContents.Doc.ObjectSoup[rewritten.Key] as StreamObject;
                if (streamObject != null)
                {
                    streamObject.ClearData();
                    string content = rewritten.Value.ToString();
                    // For flagged streams, the text is parsed into an atom array and reordered.
                    // When anything moved, the array's serialized bytes are written without the
                    // first and last byte, which are the enclosing brackets, and the text path is
                    // skipped by clearing content.
                    if (FixOperators && rewriter.TextBlocksContainingIllegalCm.Contains(rewritten.Key))
                    {
                        ArrayAtom contentArray = ArrayAtom.FromContentStream(content);
                        if (MoveIllegalCm(doc, contentArray))
                        {
                            byte[] data = contentArray.GetData();
                            streamObject.SetData(data, 1, data.Length - 2);
                            content = null;
                        }
                    }
                    if (content != null)
                    {
                        streamObject.SetText(content);
                    }
                    // Every rewritten stream is compressed, whichever path wrote its data.
                    streamObject.Compress();
                }
            }

            // One parent tree entry for each page or form.
            List<StructParentsIndirectObjectAndTaggedItems> structParentsArray = new List<StructParentsIndirectObjectAndTaggedItems>();
            SortedDictionary<int, int> pageOrFormIDToStructParentsIndex = new SortedDictionary<int, int>();
            // Each page or form that received MCIDs gets a parent-tree index in ascending ID
            // order, because the map is sorted. For example, owners 5 and 12 get indexes 0 and 1.
            // Annotation entries are appended after these.
            foreach (KeyValuePair<int, int> kvp in pageOrFormIDToStreamID)
            {
                doc.SetInfo(kvp.Key, "", structParentsArray.Count);
                pageOrFormIDToStructParentsIndex[kvp.Key] = structParentsArray.Count;
                structParentsArray.Add(new StructParentsIndirectObjectAndTaggedItems(true));
            }
            // Filled only for blocks that are list items or table cells. They record the block's
            // element, a value read from the scope it was in, and that scope object, so the list
            // and table passes can attach structures where the content appeared.
            Dictionary<TextBlock, int> paragraphToStructElem = new Dictionary<TextBlock, int>();
            Dictionary<TextBlock, int> paragraphToParentStructElem = new Dictionary<TextBlock, int>();
            Dictionary<TextBlock, int> paragraphToParentNode = new Dictionary<TextBlock, int>();

            // Build the structure tree root and the structure element for each node.
            Dictionary<string, int> dictionaryToObjectNumber = new Dictionary<string, int>();
            // The ParentTree key in this literal is overwritten with the real parent tree once
            // every entry is known.
            int structTreeRootNode = doc.AddObject("<</Type/StructTreeRoot/ParentTree>>");
            int rootNode = doc.AddObject("");
            // The Parent key is the one Parent_Kid_Graft uses for a single child, so this links
            // the root element under the tree root, and the next line adds the back link.
            doc.SetInfo(structTreeRootNode, "Parent", rootNode);
            doc.SetInfo(rootNode, "", structTreeRootNode);
            // Scopes opened by headings; the root element stays at the bottom. A heading of level
            // L trims the stack to at most L entries, is grafted under the top, and then pushes
            // itself if fewer than L+1 entries remain.
            Stack<int> scopeStack = new Stack<int>();
            scopeStack.Push(rootNode);

            foreach (Node node in nodeList)
            {
                // Nodes that collected nothing, such as paragraphs with no fragments, images or
                // annotations, produce no element.
                if (node.TaggedItems.Count == 0)
                {
                    continue;
                }

                bool create = true;
                // The image or annotation path is used only when that item is the node's sole
                // item. Mixed nodes take the paragraph path, where images still add their MCIDs.
                drawImageOperator = node.TaggedItems.Count == 1 ? node.TaggedItems[0] as DrawImageOperator : null;
                drawAnnotationOperator = node.TaggedItems.Count == 1 ? node.TaggedItems[0] as DrawAnnotationOperator : null;
                int tagTreeNode = 0;
                int pageOrFormID = 0;
                StringBuilder sb = new StringBuilder();
                if (drawImageOperator == null && drawAnnotationOperator == null)
                {
                    tagTreeNode = doc.AddObject("ABCXTextPARA");
                    // Rectangle, text and header level all come from the node's first paragraph,
                    // even when the node merged several headings.
                    doc.SetInfo(tagTreeNode, "ABCImageMap/x y width height/X Y", node.Paragraph.Rect.String);
                    if (ActualText)
                    {
                        doc.SetInfo(tagTreeNode, "ABCImageMap/x y width height/ActualText", node.Paragraph.Text);
                    }
                    if (node.Level > 0)
                    {
                        doc.SetInfo(tagTreeNode, "ABCXTextPARA/TopLeft/Header", "Header" + node.Level.ToString());
                    }

                    // Common "/Contents" object for MCRs.
                    string paragraphText = node.Paragraph.GetLineCSS() + node.Paragraph.GetParaCSS();
                    int contentsID = 0;
                    // Paragraphs whose combined line and paragraph style text is identical share
                    // one indirect string object rather than each getting a copy.
                    if (dictionaryToObjectNumber.TryGetValue(paragraphText, out contentsID) == false)
                    {
                        IndirectObject io = new IndirectObject();
                        io.Atom = new StringAtom(paragraphText);
                        contentsID = doc.ObjectSoup.Add(io);
                        dictionaryToObjectNumber[paragraphText] = contentsID;
                    }
                    doc.SetInfo(tagTreeNode, "ABCXTextPARA/TopLeft/Contents", contentsID);

                    // Items in a form XObject get a dictionary carrying the MCID and a page
                    // reference to the form; page content gets a bare MCID. Each included item
                    // also appends this element to its owner's parent-tree entry, so one element
                    // can appear there several times.
                    sb.Append('[');
                    foreach (TaggedTextItem item in node.TaggedItems)
                    {
                        // Negative MCIDs are left out of the array.
                        if (item.Mcid < 0)
                        {
                            continue;
                        }
                        // Ends up as the last included item's page. It stays 0 when every item was
                        // skipped, and that stops the element from being stored or linked below.
                        pageOrFormID = item.PageID;
                        int xObjectID = item.XObjectID;
                        if (xObjectID > 0)
                        {
                            sb.AppendLine("<</MCR");
                            sb.AppendLine(item.Mcid.ToString());
                            sb.Append("/Pg ");
                            sb.Append(xObjectID.ToString());
                            sb.AppendLine(" 0 R>>");
                        }
                        else
                        {
                            sb.AppendLine(item.Mcid.ToString());
                        }
                        // The indexer throws if the owner has no entry in the index map built
                        // above.
                        int parentIndex = pageOrFormIDToStructParentsIndex[item.PageOrXObjectID];
                        structParentsArray[parentIndex].ContentsArray.Add(tagTreeNode);
                    }
                    sb.Append(']');

                    TextBlock block = node.Paragraph.Block;
                    // List and table content is not grafted here. Its element, its scope and a
                    // value read from that scope are saved so the list and table passes can place
                    // it.
                    if (block != null && (block.ListType != ListTypes.None || block.TableColumns != null))
                    {
                        paragraphToStructElem[block] = tagTreeNode;
                        paragraphToParentStructElem[block] = doc.GetInfoInt(scopeStack.Peek(), "");
                        paragraphToParentNode[block] = scopeStack.Peek();
                        create = false; // these Nodes are linked in with their lists and tables.
                    }
                }
                else if (drawAnnotationOperator != null)
                {
                    pageOrFormID = drawAnnotationOperator.PageID;
                    // The annotation subtype picks the element kind: Link, Widget, or any other
                    // subtype.
                    if (drawAnnotationOperator.Annotation.SubType == "Link")
                    {
                        tagTreeNode = doc.AddObject("ABCXAnnotLink");
                    }
                    else if (drawAnnotationOperator.Annotation.SubType == "Widget")
                    {
                        tagTreeNode = doc.AddObject("ABCXAnnotForm");
                    }
                    else
                    {
                        tagTreeNode = doc.AddObject("ABCXAnnotOther");
                    }

                    doc.SetInfo(tagTreeNode, "ABCImageMap/x y width height/X Y", drawAnnotationOperator.Rect.String);
                    // The reference holds the annotation's object ID and its page, in place of an
                    // MCID.
                    sb.AppendLine("<</MCR");
                    sb.AppendLine(drawAnnotationOperator.Annotation.ID.ToString());
                    sb.Append("/Pg ");
                    sb.Append(drawAnnotationOperator.PageID.ToString());
                    sb.AppendLine(" 0 R>>");

                    // Create the struct parent entry for the annotation.
                    doc.SetInfo(drawAnnotationOperator.Annotation.ID, "structParent", structParentsArray.Count);
                    pageOrFormIDToStructParentsIndex[drawAnnotationOperator.Annotation.ID] = structParentsArray.Count;
                    StructParentsIndirectObjectAndTaggedItems structParentsIndirectObjectAndTaggedItems = new StructParentsIndirectObjectAndTaggedItems(false);
                    structParentsArray.Add(structParentsIndirectObjectAndTaggedItems);
                    structParentsIndirectObjectAndTaggedItems.ContentsArray.Add(tagTreeNode);
                }
                else if (drawImageOperator != null)
                {
                    pageOrFormID = drawImageOperator.PageID;
                    tagTreeNode = doc.AddObject("ABCXImage");
                    doc.SetInfo(tagTreeNode, "ABCXImage/TopLeft/ActualText", drawImageOperator.Alt);
                    doc.SetInfo(tagTreeNode, "ABCImageMap/x y width height/X Y", drawImageOperator.Rect.String);
                    int streamID = drawImageOperator.PageID;
                    // Inside a form XObject, the form is both the page reference and the
                    // parent-tree owner; otherwise the page is.
                    if (TagUtils.IsFormXObject(doc, drawImageOperator.StreamID))
                    {
                        streamID = drawImageOperator.StreamID;
                        sb.Append("<</MCR");
                        sb.Append(drawImageOperator.Mcid.ToString());
                        sb.Append("/Pg ");
                        sb.Append(drawImageOperator.StreamID.ToString());
                        sb.Append(" 0 R>>");
                    }
                    else
                    {
                        sb.AppendLine(drawImageOperator.Mcid.ToString());
                    }
                    int parentIndex = pageOrFormIDToStructParentsIndex[streamID];
                    structParentsArray[parentIndex].ContentsArray.Add(tagTreeNode);
                }
                // Elements are stored and linked only when both the element and its owner are
                // known.
                if (tagTreeNode != 0 && pageOrFormID != 0)
                {
                    doc.SetInfo(tagTreeNode, "Metadata/MCR", sb.ToString());
                    if (create)
                    {
                        if (node.Level > 0)
                        {
                            // When a node with a header level (a heading) is encountered
                            // in the paragraph list, it's probably time to tidy up open tag scopes.
                            while (scopeStack.Count > node.Level) { scopeStack.Pop(); }
                        }

                        // Link node into the root->scope tree, depending on prevailing scope.
                        Parent_Kid_Graft(doc, scopeStack.Peek(), tagTreeNode, pageOrFormID);

                        // Lastly, for node with header levels (headings),
                        // update the scopeStack with a new innermost scope.
                        if (node.Level > 0)
                        {
                            // Example: with the stack [root], a level-1 heading is grafted under
                            // root and pushed, giving [root,h1]. A level-2 heading then goes under
                            // h1 and is pushed. A later level-1 heading pops the stack back to
                            // [root] before grafting.
                            int newScope = node.Level + 1;
                            if (scopeStack.Count < newScope) { scopeStack.Push(tagTreeNode); }
                        }
                    }
                }
            }

            // Lists.
            if (mSemanticAnalysisOperation.Lists != null)
            {
                // The list key is passed through as the struct-parent value, so it is recorded on
                // the new elements only when it is positive.
                foreach (KeyValuePair<int, List<TextBlock>> kvp in mSemanticAnalysisOperation.Lists)
                {
                    int rootNodeLevel = kvp.Key;
                    foreach (TextBlock listBlock in kvp.Value)
                    {
                        // Construct structures.
                        TextParagraph textParagraph = listBlock.GetTextParagraph();
                        TextBlock containerBlock = textParagraph?.Block;
                        int tagTreeParentAttachmentPointIndex;
                        // When the list's containing paragraph was not saved earlier, -1 makes the
                        // graft use the single-child path.
                        if (containerBlock == null || !paragraphToParentStructElem.TryGetValue(containerBlock, out tagTreeParentAttachmentPointIndex))
                        {
                            tagTreeParentAttachmentPointIndex = -1;
                        }
                        int listTagTreeNode = doc.AddObject("ABCXList");
                        doc.SetInfo(listTagTreeNode, "ABCXList/TopLeft/X Y", listBlock.Rect.ToString(null));
                        doc.SetInfo(listTagTreeNode, "ABCXList/TopLeft/Type", listBlock.ListType.ToString());
                        int listParent;
                        // A list whose container was not recorded hangs off the root element.
                        if (containerBlock == null || !paragraphToParentNode.TryGetValue(containerBlock, out listParent))
                        {
                            listParent = rootNode;
                        }
                        Parent_Kid_Graft(doc, listParent, listTagTreeNode, rootNodeLevel, tagTreeParentAttachmentPointIndex);
                        // Each list kid becomes a list item element. If the kid's own paragraph
                        // element was saved at the deferral step, it is grafted inside; otherwise
                        // TryGetValue leaves 0 and nothing is attached.
                        for (int tagTreeNodeKidCount = 0; tagTreeNodeKidCount < listBlock.Kids.Count; tagTreeNodeKidCount++)
                        {
                            TextBlock kid = listBlock.Kids[tagTreeNodeKidCount];
                            int listItemDictionaryNodeNumber = doc.AddObject("ABCXListItem");
                            doc.SetInfo(listItemDictionaryNodeNumber, "ABCImageMap/x y width height/X Y", kid.Rect.ToString(null));
                            Parent_Kid_Graft(doc, listTagTreeNode, listItemDictionaryNodeNumber, rootNodeLevel);
                            int listItemTagTreeNode = 0;
                            paragraphToStructElem.TryGetValue(kid, out listItemTagTreeNode);
                            if (listItemTagTreeNode > 0) { Parent_Kid_Graft(doc, listItemDictionaryNodeNumber, listItemTagTreeNode, rootNodeLevel); }
                        }
                    }
                }
            }

            // Okay, and again for tables:
            if (mSemanticAnalysisOperation.Tables != null)
            {
                foreach (KeyValuePair<int, List<TextBlock>> kvp in mSemanticAnalysisOperation.Tables)
                {
                    int rootKidsCount = kvp.Key;
                    foreach (TextBlock tableBlock in kvp.Value) // A table passed into us from the semantic analysis operation.
                    {
                        // Blocks without TableColumns are ignored in this pass.
                        if (tableBlock.TableColumns != null)
                        {
                            // Calculate union rects for tables...
                            XRectStruct rectOfUnionOfHeaderCells = new XRectStruct();
                            XRectStruct rectOfUnionOfTableCells = new XRectStruct();
                            // The first TableHeaderRows kids form the header rectangle and the
                            // rest form the body. For example, with 2 header rows and 5 rows, rows
                            // 0–1 are the header and rows 2–4 the body.
                            for (int kidCount = 0; kidCount < tableBlock.Kids.Count; kidCount++)
                            {
                                TextBlock kid = tableBlock.Kids[kidCount];
                                if (kidCount < tableBlock.TableHeaderRows)
                                {
                                    rectOfUnionOfHeaderCells.Union(kid.Rect);
                                }
                                else
                                {
                                    rectOfUnionOfTableCells.Union(kid.Rect);
                                }
                            }

                            // Construct structures.
                            TextParagraph textParagraph = tableBlock.GetTextParagraph();
                            TextBlock containerBlock = textParagraph?.Block;
                            int tagTreeParentAttachmentPointIndex;
                            if (containerBlock == null || !paragraphToParentStructElem.TryGetValue(containerBlock, out tagTreeParentAttachmentPointIndex))
                            {
                                tagTreeParentAttachmentPointIndex = -1;
                            }
                            int tableNode = doc.AddObject("ABCXTable");
                            doc.SetInfo(tableNode, "ABCImageMap/x y width height/X Y", tableBlock.Rect.ToString(null));
                            int tableParent;
                            if (containerBlock == null || !paragraphToParentNode.TryGetValue(containerBlock, out tableParent))
                            {
                                tableParent = rootNode;
                            }
                            Parent_Kid_Graft(doc, tableParent, tableNode, rootKidsCount, tagTreeParentAttachmentPointIndex);
                            // With no header rows, rows attach directly to the table element and
                            // no head or body containers are made.
                            int headerContainer = tableNode;
                            int tableBodyContainer = tableNode;
                            if (tableBlock.TableHeaderRows > 0)
                            {
                                headerContainer = doc.AddObject("ABCXTableHead");
                                doc.SetInfo(headerContainer, "ABCImageMap/x y width height/X Y", rectOfUnionOfHeaderCells.ToString(null));
                                Parent_Kid_Graft(doc, tableNode, headerContainer, rootKidsCount);
                                tableBodyContainer = doc.AddObject("ABCXTableBody");
                                doc.SetInfo(tableBodyContainer, "ABCImageMap/x y width height/X Y", rectOfUnionOfTableCells.ToString(null));
                                Parent_Kid_Graft(doc, tableNode, tableBodyContainer, rootKidsCount);
                            }
                            for (int rowCount = 0; rowCount < tableBlock.Kids.Count; rowCount++) // trs/rows
                            {
                                TextBlock tableRow = tableBlock.Kids[rowCount];
                                int tableRowContainer = doc.AddObject("ABCXTR");
                                doc.SetInfo(tableRowContainer, "ABCImageMap/x y width height/X Y", tableRow.Rect.ToString(null));
                                Parent_Kid_Graft(doc, (rowCount < tableBlock.TableHeaderRows) ? headerContainer : tableBodyContainer, tableRowContainer, rootKidsCount);
                                for (int cellCount = 0; cellCount < tableRow.Kids.Count; cellCount++)
                                {
                                    // For right-to-left documents, cells are visited from the end.
                                    // With three cells, the order is indexes 2, 1, 0.
                                    TextBlock tableCell = tableRow.Kids[TagUtils.ReadingDirectionLeftRight ? cellCount : tableRow.Kids.Count - cellCount - 1];
                                    int tableCellDictionary = 0;
                                    // Rows inside the header count produce header cells; all other
                                    // rows produce data cells.
                                    if (rowCount < tableBlock.TableHeaderRows)
                                    {
                                        tableCellDictionary = doc.AddObject("ABCXTH");
                                    }
                                    else
                                    {
                                        tableCellDictionary = doc.AddObject("ABCXTD");
                                    }
                                    doc.SetInfo(tableCellDictionary, "ABCImageMap/x y width height/X Y", tableCell.Rect.ToString(null));
                                    Parent_Kid_Graft(doc, tableRowContainer, tableCellDictionary, rootKidsCount);
                                    for (int contentCount = 0; contentCount < tableCell.Kids.Count; contentCount++)
                                    {
                                        TextBlock tableContent = tableCell.Kids[contentCount];
                                        int tocToGenStructTagValue = 0;
                                        // Only cell content whose paragraph element was saved
                                        // earlier is attached; anything missing leaves 0 and is
                                        // skipped.
                                        paragraphToStructElem.TryGetValue(tableContent, out tocToGenStructTagValue);
                                        if (tocToGenStructTagValue > 0)
                                        {
                                            Parent_Kid_Graft(doc, tableCellDictionary, tocToGenStructTagValue, rootKidsCount);
                                        }
                                    }
                                    // An empty cell gets an empty ActualText entry only when
                                    // ActualText is enabled.
                                    if (tableCell.Kids.Count == 0 && ActualText)
                                    {
                                        // only the element dictionary - no contents.
                                        doc.SetInfo(tableCellDictionary, "ABCImageMap/x y width height/ActualText", string.Empty);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Parent tree.
            int parentTreeNode = doc.AddObject("");
            // Replaces the placeholder ParentTree key set when the tree root was created.
            doc.SetInfo(structTreeRootNode, "ParentTree", parentTreeNode);
            // Records the total number of entries, page, form and annotation alike.
            doc.SetInfo(structTreeRootNode, "StructParents", structParentsArray.Count);

            // Generate struct tag content link array with object numbers.
            for (int structParentsArrayCount = 0; structParentsArrayCount < structParentsArray.Count; structParentsArrayCount++)
            {
                StructParentsIndirectObjectAndTaggedItems structParentsArrayElement = structParentsArray[structParentsArrayCount];
                // Page and form entries become a new array object of element references, listed in
                // the order they were appended. Annotation entries reference their single element
                // directly.
                if (structParentsArrayElement.CoverWholeLine)
                {
                    StringBuilder sb = new StringBuilder("[");
                    foreach (int integer in structParentsArrayElement.ContentsArray)
                    {
                        sb.Append(string.Format(" {0} 0 R", integer));
                    }
                    sb.Append(']');
                    int structParentsArrayContentsLink = doc.AddObject(sb.ToString());
                    doc.SetInfo(parentTreeNode, "Nums/i", structParentsArrayCount);
                    doc.SetInfo(parentTreeNode, "Nums/A", structParentsArrayContentsLink);
                }
                else
                {
                    doc.SetInfo(parentTreeNode, "Nums/i", structParentsArrayCount);
                    doc.SetInfo(parentTreeNode, "Nums/A", structParentsArrayElement.ContentsArray[0]);
                }
            }

            // Font handling.
            if (FixFonts)
            {
                // Add ToUnicode streams to composite fonts which lack them.
                HashSet<FontObject> fontObjects = new HashSet<FontObject>();
                // Fonts are gathered from every page into a set, so a font shared by several pages
                // is handled once.
                foreach (Page page in doc.ObjectSoup.Catalog.Pages.GetPageArrayAll())
                {
                    foreach (Atom atom in page.GetResourcesByType("Font", true, true, true, true, null))
                    {
                        FontObject fontObject = page.ResolveObj(atom) as FontObject;
                        if (fontObject != null)
                        {
                            fontObjects.Add(fontObject);
                        }
                    }
                }
                foreach (FontObject fontObject in fontObjects)
                {
                    if (fontObject.IsComposite)
                    {
                        int fontID = fontObject.Descendent;
                        // A CIDFontType0 descendant that has no CIDToGIDMap gets the Identity
                        // mapping.
                        if (doc.GetInfo(fontID, "Subtype") == "CIDFontType0" && doc.GetInfo(fontID, "CIDToGIDMap") == string.Empty)
                        {
                            doc.SetInfo(fontID, "CIDToGIDMap", "/Identity");
                        }
                        StreamObject tuToStream = doc.ObjectSoup.Catalog.ResolveObj(Atom.GetItem(fontObject.Atom, "ToUnicode")) as StreamObject;
                        // A composite font without a ToUnicode entry gets a new flate-compressed
                        // stream attached by reference.
                        if (tuToStream == null)
                        {
                            tuToStream = new StreamObject(doc.ObjectSoup);
                            tuToStream.SetText("dummy");
                            tuToStream.CompressFlate();
                            Atom.SetItem(fontObject.Atom, "ToUnicode", new RefAtom(tuToStream));
                        }
                    }
                }
            }

            // Make conformant...
            if (FixMetadata || FixFonts)
            {
                try
                {
                    List<string> errors = new List<string>();
                    List<string> messages = new List<string>();

                    // The conformer works over a reincarnated copy of the document's internals. It
                    // is applied through XUtils.MakeConformant only when it is not null.
                    using (ReincarnatedDoc rd = new ReincarnatedDoc())
                    {
                        rd.Reincarnate(doc.mDoc, null);
                        using (PdfUAConformer pdfUA = new PdfUAConformer(rd, FixMetadata, FixFonts))
                        {
                            if (!pdfUA.IsNull)
                            {
                                pdfUA.Errors = errors;
                                pdfUA.Messages = messages;
                                XUtils.MakeConformant(doc.mDoc, pdfUA.InvokeDelegate);
                            }
                        }
                    }
                }
                catch { }
            }

            // Create generic root dictionary content for tagged documents.
            if (doc.GetInfo(structTreeRootNode, "Pages/ViewerPreferences") == string.Empty && doc.GetInfo(doc.Root, "Pages/ViewerPreferences") == string.Empty) // Accessibility operation isn't allowed to override any pre-existing doc info
            {
                // Viewer preferences are written only when none exist already, so existing
                // preferences are kept.
                doc.SetInfo(doc.Root, "Pages/ViewerPreferences", "<</DisplayDocTitle true>>");
            }
            // The marked flag and the structure tree root are set on the catalog last, after the
            // whole tree and parent tree exist.
            doc.SetInfo(doc.Root, "MarkInfo", "<</Marked true>>");
            doc.SetInfo(doc.Root, "Lang", "");
            doc.SetInfo(doc.Root, "StructTreeRoot", structTreeRootNode);
        }

        /// <summary>
        /// Create a parent-child relationship between two objects.
        /// </summary>
        private static void Parent_Kid_Graft(Doc doc, int parent, int item, int structParent)
        {
            // -1 selects the single-child path in the full overload.
            Parent_Kid_Graft(doc, parent, item, structParent, -1);
        }

        /// <summary>
        /// Create a parent-child relationship between two objects.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="parent"></param>
        /// <param name="item"></param>
        /// <param name="structParent">Value recorded on the item when positive.</param>
        /// <param name="kidsIndex">The index in the parent's kids, or negative for a single kid.</param>
        private static void Parent_Kid_Graft(Doc doc, int parent, int item, int structParent, int kidsIndex)
        {
            // A non-negative index writes the item into that slot of the parent. Otherwise, the
            // parent's Parent key is set to the item, which is the same key used when the tree
            // root was linked.
            if (kidsIndex >= 0)
            {
                doc.SetInfo(parent, "" + kidsIndex.ToString() + "]", item);
            }
            else
            {
                doc.SetInfo(parent, "Parent", item);
            }
            doc.SetInfo(item, "", parent);
            // A struct-parent value of 0 or below is not written, so list or table keys of 0 leave
            // no entry.
            if (structParent > 0)
            {
                doc.SetInfo(item, "StructParent", structParent);
            }
        }

        /// <summary>
        /// Record the MCID count of the current stream and move on to the given stream.
        /// </summary>
        private static void SetNextStream(IDictionary<int, int> pageOrFormIDToMcidCount, IDictionary<int, int> streamIDToPageOrFormID, ref int currentStream, ref int currentPage, ref int nextMCID, int streamID, int pageOrFormID)
        {
            // Example: on page 3 stream 7 hands out MCIDs 0–4, leaving nextMCID at 5. Switching to
            // form 20 saves 5 for page 3 and starts the form at 0. Coming back to stream 7
            // resolves to page 3 and resumes at 5. The passed owner ID is used only for a stream
            // not seen before.
            if (currentStream != 0)
            {
                pageOrFormIDToMcidCount[currentPage] = nextMCID;
            }
            currentStream = streamID;
            if (!streamIDToPageOrFormID.TryGetValue(currentStream, out currentPage))
            {
                currentPage = pageOrFormID;
                streamIDToPageOrFormID[currentStream] = currentPage;
            }
            if (!pageOrFormIDToMcidCount.TryGetValue(currentPage, out nextMCID))
            {
                nextMCID = 0;
                pageOrFormIDToMcidCount[currentPage] = 0;
            }
        }

        /// <summary>
        /// Move transform operators found inside blocks to the start of their block.
        /// </summary>
        /// <returns>True if any operators were moved.</returns>
        private static bool MoveIllegalCm(Doc doc, ArrayAtom contents)
        {
            bool moved = false;
            // -1 means no block is open, so found operators stay where they are.
            int blockStart = -1;
            foreach (Tuple<string, int> op in OpAtom.Find(contents, new string[] { "", "", "" }))
            {
                OpAtom.GetParameters(contents, op.Item2);
                string name = op.Item1;
                if (name == "")
                {
                    blockStart = op.Item2;
                }
                else if (name == "")
                {
                    blockStart = -1;
                }
                else if (name == "")
                {
                    if (blockStart >= 0)
                    {
                        moved = true;
                        // The operator and the six atoms before it are moved, seven in all. Each
                        // step inserts the source atom at the block position, which shifts the
                        // source right by one, and then removes that shifted copy. For example,
                        // with a block start of 2 and the operator at 20, atoms 14–20 end up at
                        // 2–8 in their original order.
                        int source = op.Item2 - 6;
                        for (int index = 0; index < 7; index++)
                        {
                            contents.Insert(blockStart + index, contents[source + index]);
                            contents.RemoveAt(source + index + 1);
                        }
                    }
                }
            }
            return moved;
        }

        /// <summary>
        /// One parent-tree entry. It is a struct, but ContentsArray is a shared list reference, so
        /// adding through a copy read from the list still updates the stored entry.
        /// </summary>
        private struct StructParentsIndirectObjectAndTaggedItems
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public List<int> ContentsArray;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public bool CoverWholeLine;

            public StructParentsIndirectObjectAndTaggedItems(bool coverWholeLine)
            {
                ContentsArray = new List<int>();
                CoverWholeLine = coverWholeLine;
            }
        }

        private sealed class Node
        {
            public List<TaggedTextItem> TaggedItems;
            public TextParagraph Paragraph;
            /// <summary>
            /// Header level shared by every paragraph in the node, or 0 for body text.
            /// </summary>
            public int Level;

            public Node(TextParagraph paragraph)
            {
                Paragraph = paragraph;
                TaggedItems = new List<TaggedTextItem>();
                Level = 0;
            }
        }

        /// <summary>
        /// The method used to resolve the page layout.
        /// </summary>
        public enum LayoutMethod : int
        {
            None = 0,
            Recursive = 1,
            TopDownLeftRight = 2,
            TopDownRightLeft = 3,
        }
    }
}
