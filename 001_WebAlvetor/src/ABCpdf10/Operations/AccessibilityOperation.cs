/*
 * Tags a PDF for accessibility. Paragraphs, header levels and images found by a
 * SemanticAnalysisOperation are grouped into blocks, and each text run and image gets a
 * marked-content id (MCID) counted separately per page or form XObject. TaggingContentRewriter
 * then rewrites the content streams with those marks. MakeAccessible builds a structure tree of
 * StructElem objects and a ParentTree that maps each page, XObject and annotation back to its
 * elements, nesting headings through a stack of open levels. Optional passes then repair composite
 * fonts and run a PDF/UA conformer, and the catalog gets /Lang, /MarkInfo and /StructTreeRoot.
 */
using System;
using System.Collections.Generic;
using System.Text;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.PdfA;
using WebAlvetor.ABCpdf10.Atoms;
using WebAlvetor.ABCpdf10.Objects;

namespace WebAlvetor.ABCpdf10.Operations
{
    /// <summary>
    /// Holds only switches and the analysis operation; all work happens in MakeAccessible, which
    /// changes the Doc reached through the analysis' PageContents in place.
    /// </summary>
    [System.ComponentModel.Category("Component"), System.ComponentModel.Description("Operation to tag a document and make it accessible.")]
    public sealed class AccessibilityOperation
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private bool mFixFonts = true;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private bool mFixMetadata = true;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private bool mFixOperators = true;
        /// <summary>
        /// Owns the analysis and its TextOperation; PageContents and the Find* switches pass
        /// straight through to it, so this class keeps no copy of them.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private SemanticAnalysisOperation mSemanticAnalysisOperation;

        /// <summary>
        /// Turns on colour in the extracted page contents and hides clipped and artifact text from
        /// the text operation, so that text is not handed to the grouping below.
        /// </summary>
        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("Default constructor.")]
        public AccessibilityOperation(Doc doc)
{
            mSemanticAnalysisOperation = new SemanticAnalysisOperation(doc);
            PageContents.IncludeColor = true;
            TextOperation.ShowClippedText = false;
            TextOperation.ShowArtifactText = false;
        }

        public PageContents PageContents
        {
            get
            {
                return mSemanticAnalysisOperation.PageContents;
            }
            set
            {
                if (mSemanticAnalysisOperation.PageContents != value)
                {
                    mSemanticAnalysisOperation.PageContents = value;
                }
            }
        }

        public bool FixFonts
        {
            get
            {
                return mFixFonts;
            }
            set
            {
                mFixFonts = value;
            }
        }

        public bool FixMetadata
        {
            get
            {
                return mFixMetadata;
            }
            set
            {
                mFixMetadata = value;
            }
        }

        internal bool FixOperators
        {
            get
            {
                return mFixOperators;
            }
            set
            {
                mFixOperators = value;
            }
        }

        /// <summary>
        /// The five Find* switches read and write the analysis operation's own settings, so they
        /// should be set before MakeAccessible reads Paragraphs and HeaderLevels.
        /// </summary>
        internal bool FindTables { get { return SemanticAnalysisOperation.FindTables; } set { SemanticAnalysisOperation.FindTables = value; } }
        internal bool FindLists { get { return SemanticAnalysisOperation.FindLists; } set { SemanticAnalysisOperation.FindLists = value; } }
        internal bool FindHeaders { get { return SemanticAnalysisOperation.FindHeaders; } set { SemanticAnalysisOperation.FindHeaders = value; } }
        internal bool FindFooters { get { return SemanticAnalysisOperation.FindFooters; } set { SemanticAnalysisOperation.FindFooters = value; } }
        internal bool FindStructure { get { return SemanticAnalysisOperation.FindStructure; } set { SemanticAnalysisOperation.FindStructure = value; } }
        internal SemanticAnalysisOperation SemanticAnalysisOperation
        {
            get
            {
                return mSemanticAnalysisOperation;
            }
        }

        internal TextOperation TextOperation
        {
            get
            {
                return mSemanticAnalysisOperation.TextOperation;
            }
        }

        /// <summary>
        /// Runs in fixed phases: build blocks and MCIDs from the paragraphs, finish the partial
        /// operators, rewrite the content streams, create one ParentTree entry per page or XObject,
        /// build the StructElems, write the ParentTree, then fix fonts, metadata and catalog
        /// entries. Each phase reads maps filled by the earlier ones, so the order cannot change.
        /// </summary>
        public void MakeAccessible()
        {
            TextOperation SemanticTextOperation = mSemanticAnalysisOperation.TextOperation;
            Doc doc = SemanticTextOperation.PageContents.Doc;
            // paras and header_levels are indexed in parallel; a null header_levels makes every
            // paragraph body text.
            List<TextParagraph> paras = mSemanticAnalysisOperation.Paragraphs;
            int[] header_levels = mSemanticAnalysisOperation.HeaderLevels;
            List<StructBlock> struct_blocks = new List<StructBlock>();
            // all structure blocks organized to keep paragraphs together
            Dictionary<StreamRef, List<TaggedTextItem>> stream_to_items = new Dictionary<StreamRef, List<TaggedTextItem>>();
            // item (drawtext or image etc) by position in content stream
            HashSet<DrawTextOperator> keep = new HashSet<DrawTextOperator>();
            // original drawtext operators (pre-fragmenting)
            SortedDictionary<int, int> page_or_xobject_to_mcid = new SortedDictionary<int, int>();
            // page or xobject ID to next mcid
            SortedDictionary<int, int> stream_to_page_or_xobject = new SortedDictionary<int, int>();
            // stream ID to page or xobject ID, for streams on this page
            int current_stream_id = 0;
            // Holds the page or XObject id that owns current_stream_id; a stream id of 0 means no
            // stream is active yet.
            int current_page_id = 0;
            int mcid = 0; // mcid counter, kept per page or xobject
            int para_count = paras.Count;
            StructBlock block = null;
            for (int pn = 0; pn < para_count; pn++)
            {
                TextParagraph para = paras[pn];
                int header_level = header_levels != null ? header_levels[pn] : 0;
                // Consecutive paragraphs with the same positive header level share one block and
                // so become one heading element; a body paragraph (level 0) or a change of level
                // starts a new block. Example: levels 1,1,0,0 give the blocks {p0,p1}, {p2} and
                // {p3}.
                if (block == null || header_level <= 0 || header_level != block.HeaderLevel)
                {
                    block = new StructBlock(para);
                    block.HeaderLevel = header_level;
                    struct_blocks.Add(block);
                }
                // Collects adjacent fragments into one tagged piece; it survives across lines of
                // the same paragraph and is flushed when Add refuses a fragment or when the
                // paragraph ends.
                PartialDrawTextOperator partial_op = null;
                foreach (TextLine line in para.Lines)
                {
                    if (line.Fragments != null)
                    {
                        foreach (TextFragment frag in line.Fragments)
                        {
                            // Every original operator a fragment came from goes into keep, and
                            // FinishCreate later receives the complete set.
                            keep.Add(frag.DrawTextOperator);
                            if (partial_op != null)
                            {
                                // When the fragment cannot extend the current piece, that piece is
                                // closed into the block and the branch below starts a new piece
                                // with this fragment.
                                if (!partial_op.Add(frag))
                                {
                                    block.TaggedTextItems.Add(partial_op);
                                    partial_op = null;
                                }
                            }
                            if (partial_op == null)
                            {
                                partial_op = new PartialDrawTextOperator(SemanticTextOperation);
                                partial_op.Add(frag);
                                // A stream change saves the old owner's MCID counter and loads the
                                // new owner's, so MCIDs stay unique within each page or XObject.
                                if (partial_op.StreamID != current_stream_id)
                                {
                                    Switch(page_or_xobject_to_mcid, stream_to_page_or_xobject, ref current_stream_id, ref current_page_id, ref mcid, partial_op.StreamID, partial_op.PageOrXObjectID);
                                }
                                // A piece whose paragraph block carries a custom tag takes no MCID
                                // from the counter.
                                partial_op.CustomTag = para.Block != null ? para.Block.CustomTag : null;
                                if (partial_op.CustomTag == null)
                                {
                                    partial_op.Mcid = mcid++;
                                }
                                // tagger.Partials receives this map, keyed by the stream id and
                                // offset of the piece's first fragment only.
                                var stream_ref = new StreamRef(frag.StreamID, frag.StreamOffset);
                                List<TaggedTextItem> list = null;
                                if (!stream_to_items.TryGetValue(stream_ref, out list))
                                {
                                    list = new List<TaggedTextItem>();
                                    stream_to_items[stream_ref] = list;
                                }
                                list.Add(partial_op);
                            }
                        }
                    }
                    // Images draw from the same MCID counter; their owner is the stream itself
                    // when it is a form XObject, otherwise the page.
                    if (line.PixMap != null)
                    {
                        if (line.StreamID != current_stream_id)
                        {
                            int page_or_xobject_id = TagUtils.IsFormXObject(doc, line.StreamID) ? line.StreamID : line.PageID;
                            Switch(page_or_xobject_to_mcid, stream_to_page_or_xobject, ref current_stream_id, ref current_page_id, ref mcid, line.StreamID, page_or_xobject_id);
                        }
                        var stream_ref = new StreamRef(line.StreamID, line.StreamOffset);
                        DrawImageOperator img_op = new DrawImageOperator(doc, line.PageID, line.StreamID, mcid++, line.PixMap, line.Text, line.Rect);
                        List<TaggedTextItem> list = new List<TaggedTextItem> { img_op };
                        block.TaggedTextItems.Add(img_op);
                        // This assignment replaces any list already stored for that stream
                        // position.
                        stream_to_items[stream_ref] = list;
                    }
                    if (line.Annotation != null)
                    {
                        // Annotations switch on a page change rather than a stream change and take
                        // no MCID; they join the tree through an object reference instead.
                        if (line.PageID != current_page_id)
                        {
                            Switch(page_or_xobject_to_mcid, stream_to_page_or_xobject, ref current_stream_id, ref current_page_id, ref mcid, line.StreamID, line.PageID);
                        }
                        DrawAnnotationOperator annot_op = new DrawAnnotationOperator(doc, line.PageID, line.Annotation, line.Text, line.Rect);
                        List<TaggedTextItem> list = new List<TaggedTextItem> { annot_op };
                        block.TaggedTextItems.Add(annot_op);
                    }
                }
                // Flushes the last open piece of the paragraph.
                if (partial_op != null)
                {
                    block.TaggedTextItems.Add(partial_op);
                }
            }
            // Stores the final counter of the last active owner, because Switch only stores it
            // when moving away.
            if (current_stream_id != 0)
            {
                page_or_xobject_to_mcid[current_page_id] = mcid;
            }
            // FinishCreate runs only after every piece exists, because each call needs the
            // complete keep set.
            foreach (StructBlock sblock in struct_blocks)
            {
                foreach (TaggedTextItem sitem in sblock.TaggedTextItems)
                {
                    PartialDrawTextOperator sparti = sitem as PartialDrawTextOperator;
                    if (sparti != null)
                    {
                        sparti.FinishCreate(keep);
                    }
                }
            }
            // The rewriter is given these names as tags to remove while it inserts the new marks.
            HashSet<string> tags_to_remove = new HashSet<string>(new[]
            {
                "/ActualText",
                "/Alt",
                "/Artifact",
                "/BMC",
                "/EMC",
            });
            TaggingContentRewriter tagger = new TaggingContentRewriter(SemanticTextOperation.PageContents, tags_to_remove);
            tagger.Partials = stream_to_items;
            tagger.StreamIDToPageOrXObjectID = stream_to_page_or_xobject;
            tagger.Rewrite();
            // StringBuilders maps each rewritten stream object id to its new text; the old data is
            // cleared, replaced and recompressed.
            foreach (var iterator in tagger.StringBuilders)
            {
                StreamObject stream = SemanticTextOperation.PageContents.Doc.ObjectSoup[iterator.Key] as StreamObject;
                if (stream != null)
                {
                    stream.ClearData();
                    string text = iterator.Value.ToString();
                    // Only streams the rewriter reported as having a cm inside a text block are
                    // reparsed. If ProcessArray moves any cm, the serialised array without its
                    // first and last byte (the surrounding brackets) becomes the stream data;
                    // otherwise the rewritten text is used unchanged.
                    if (FixOperators && tagger.TextBlocksContainingIllegalCm.Contains(iterator.Key))
                    {
                        ArrayAtom array = ArrayAtom.FromContentStream(text);
                        if (ProcessArray(doc, array))
                        {
                            byte[] data = array.GetData();
                            stream.SetData(data, 1, data.Length - 2);
                            text = null;
                        }
                    }
                    if (text != null)
                    {
                        stream.SetText(text);
                    }
                    stream.Compress();
                }
            }
            // Each page or XObject that received MCIDs gets a directional StructItem. Its index is
            // written as :StructParents on that object and becomes its key in the ParentTree. The
            // SortedDictionary visits the owners in ascending id order.
            List<StructItem> struct_items = new List<StructItem>();
            SortedDictionary<int, int> pageorxobject_to_structitemid = new SortedDictionary<int, int>();
            foreach (var iterator in page_or_xobject_to_mcid)
            {
                doc.SetInfo(iterator.Key, ":StructParents", struct_items.Count);
                pageorxobject_to_structitemid[iterator.Key] = struct_items.Count;
                struct_items.Add(new StructItem(true));
            }
            // For list and table blocks these maps record, keyed by the TextBlock, the block's
            // StructElem id, the stack top's :StructParents value and the stack top's id.
            Dictionary<TextBlock, int> table_cell_structitemid_to_block_structparents = new Dictionary<TextBlock, int>();
            Dictionary<TextBlock, int> table_cell_structitemid_to_column_span = new Dictionary<TextBlock, int>();
            Dictionary<TextBlock, int> table_cell_structitemid_to_parent_structitemid = new Dictionary<TextBlock, int>();
            // Each distinct CSS string is written once as an indirect string object and shared by
            // every StructElem with the same style.
            Dictionary<string, int> css_to_tagattr_objid = new Dictionary<string, int>();
            // The root and the top StructElem point at each other. level_stack starts with that
            // top element, so it becomes the parent of anything outside a heading.
            int root_id = doc.AddObject("<< /Type /StructTreeRoot >>");
            int doc_id = doc.AddObject("<< /Type /StructElem >>");
            doc.SetInfo(root_id, "/K", doc_id);
            doc.SetInfo(doc_id, "/P", root_id);
            Stack<int> level_stack = new Stack<int>();
            level_stack.Push(doc_id);
            foreach (StructBlock sblock in struct_blocks)
            {
                int pageobjid = 0;
                // A block that received no items produces no element.
                if (sblock.TaggedTextItems.Count <= 0)
                {
                    continue;
                }
                bool eligible_for_table_search = true;
                // A block holding exactly one image or one annotation becomes a figure or
                // annotation element; every other block, including one whose single item is text,
                // becomes a paragraph or heading.
                DrawImageOperator image_op = sblock.TaggedTextItems.Count == 1 ? sblock.TaggedTextItems[0] as DrawImageOperator : null;
                DrawAnnotationOperator annotation_op = sblock.TaggedTextItems.Count == 1 ? sblock.TaggedTextItems[0] as DrawAnnotationOperator : null;
                int objid = 0;
                int xobject_id = 0;
                StringBuilder sb = new StringBuilder();
                if (image_op == null && annotation_op == null)
                {
                    objid = doc.AddObject("<< /Type /StructElem >>");
                    // BBox, /ActualText and CSS all come from the block's first paragraph, even
                    // when consecutive heading paragraphs were merged into it.
                    doc.SetInfo(objid, "/BBox", sblock.Paragraph.Rect.String);
                    Atom.SetItem(doc.ObjectSoup[objid].Atom, "/ActualText", new StringAtom(sblock.Paragraph.Text));
                    // /S is /H followed by the level, for example /H2 for level 2, or /P for body
                    // text.
                    if (sblock.HeaderLevel > 0)
                    {
                        doc.SetInfo(objid, "/S", "/H" + sblock.HeaderLevel.ToString());
                    }
                    else
                    {
                        doc.SetInfo(objid, "/S", "/P");
                    }
                    string css = sblock.Paragraph.GetLineCSS() + sblock.Paragraph.GetParaCSS();
                    int tagattr_objid = 0;
                    if (!css_to_tagattr_objid.TryGetValue(css, out tagattr_objid))
                    {
                        IndirectObject tagattr_obj = new IndirectObject();
                        tagattr_obj.Atom = new StringAtom(css);
                        tagattr_objid = doc.ObjectSoup.Add(tagattr_obj);
                        css_to_tagattr_objid[css] = tagattr_objid;
                    }
                    doc.SetInfo(objid, "/A", tagattr_objid);
                    // /K becomes an array with one entry per MCID: a bare number for content on
                    // the page, or an /MCR dictionary that names the XObject stream through /Stm.
                    sb.Append('[');
                    foreach (TaggedTextItem item in sblock.TaggedTextItems)
                    {
                        if (item.Mcid >= 0)
                        {
                            pageobjid = item.PageID;
                            xobject_id = item.XObjectID;
                            if (xobject_id > 0)
                            {
                                sb.AppendLine("<< /MCID ");
                                sb.AppendLine(item.Mcid.ToString());
                                sb.Append("/Type /MCR /Stm ");
                                sb.Append(xobject_id.ToString());
                                sb.AppendLine(" 0 R >>");
                            }
                            else
                            {
                                sb.AppendLine(item.Mcid.ToString());
                            }
                            // The element id is appended once per MCID, so each owner's list grows
                            // in the same block and item order in which the MCIDs were handed out.
                            int struct_item_id = pageorxobject_to_structitemid[item.PageOrXObjectID];
                            struct_items[struct_item_id].Elements.Add(objid);
                        }
                    }
                    sb.Append(']');
                    TextBlock block2 = sblock.Paragraph.Block;
                    // List and table blocks are recorded in the three maps and skip the
                    // heading-stack linking below, so they are not added as kids of the current
                    // level here.
                    if (block2 != null && (block2.ListType != ListType.Unknown || block2.TableColumns != null))
                    {
                        table_cell_structitemid_to_block_structparents[block2] = objid;
                        table_cell_structitemid_to_parent_structitemid[block2] = doc.GetInfoInt(level_stack.Peek(), ":StructParents");
                        table_cell_structitemid_to_column_span[block2] = level_stack.Peek();
                        eligible_for_table_search = false;
                    }
                }
                else if (annotation_op != null)
                {
                    pageobjid = annotation_op.PageID;
                    // Widget annotations are tagged /Formula, links /Link and every other subtype
                    // /Annot.
                    if (annotation_op.Annotation.SubType == "/Widget")
                    {
                        objid = doc.AddObject("<< /Type /StructElem /S /Formula >>");
                    }
                    else if (annotation_op.Annotation.SubType == "/Link")
                    {
                        objid = doc.AddObject("<< /Type /StructElem /S /Link >>");
                    }
                    else
                    {
                        objid = doc.AddObject("<< /Type /StructElem /S /Annot >>");
                    }
                    doc.SetInfo(objid, "/BBox", annotation_op.Rect.String);
                    // /K is an /OBJR reference to the annotation and its page. The annotation
                    // receives its own :StructParents index, whose non-directional StructItem
                    // holds just this element.
                    sb.AppendLine("<< /Type /OBJR /Obj ");
                    sb.AppendLine(annotation_op.Annotation.ID.ToString());
                    sb.Append("0 R /Pg ");
                    sb.Append(annotation_op.PageID.ToString());
                    sb.AppendLine(" 0 R >>");
                    doc.SetInfo(annotation_op.Annotation.ID, ":StructParents", struct_items.Count);
                    pageorxobject_to_structitemid[annotation_op.Annotation.ID] = struct_items.Count;
                    StructItem struct_item = new StructItem(false);
                    struct_items.Add(struct_item);
                    struct_item.Elements.Add(objid);
                }
                else if (image_op != null)
                {
                    pageobjid = image_op.PageID;
                    objid = doc.AddObject("<< /Type /StructElem /S /Figure >>");
                    doc.SetInfo(objid, "/Alt", image_op.Alt);
                    doc.SetInfo(objid, "/BBox", image_op.Rect.String);
                    int streamid = image_op.PageID;
                    // A figure inside a form XObject uses an /MCR and is listed under the
                    // XObject's StructItem; other figures are listed under their page's
                    // StructItem.
                    if (TagUtils.IsFormXObject(doc, image_op.StreamID))
                    {
                        streamid = image_op.StreamID;
                        sb.Append("<< /MCID ");
                        sb.Append(image_op.Mcid.ToString());
                        sb.Append(" /Type /MCR /Stm ");
                        sb.Append(image_op.StreamID.ToString());
                        sb.Append(" 0 R >>");
                    }
                    else
                    {
                        sb.AppendLine(image_op.Mcid.ToString());
                    }
                    int struct_item_id = pageorxobject_to_structitemid[streamid];
                    struct_items[struct_item_id].Elements.Add(objid);
                }
                // Only elements tied to a page get /K and a parent.
                if (objid != 0 && pageobjid != 0)
                {
                    doc.SetInfo(objid, "/K", sb.ToString());
                    if (eligible_for_table_search)
                    {
                        // Heading nesting: the stack holds the top element plus the open headings,
                        // one per level. A heading of level n pops the stack down to n entries,
                        // links to the top, then pushes itself if fewer than n+1 entries remain,
                        // while body text links to the top and leaves the stack as it is. Example:
                        // H1, P, H2, H1 gives the top element the kids H1 and H1, and gives the
                        // first H1 the kids P and H2. An H3 directly after an H1 is linked under
                        // that H1 and pushed at depth three.
                        if (sblock.HeaderLevel > 0)
                        {
                            while (level_stack.Count > sblock.HeaderLevel)
                            {
                                level_stack.Pop();
                            }
                        }
                        LinkParent(doc, level_stack.Peek(), objid, pageobjid);
                        if (sblock.HeaderLevel > 0)
                        {
                            int h_val = sblock.HeaderLevel + 1;
                            if (level_stack.Count < h_val)
                            {
                                level_stack.Push(objid);
                            }
                        }
                    }
                }
            }
            // The ParentTree is a number tree with one flat /Nums array of index and reference
            // pairs. Directional entries point to a new array object of element ids, and
            // annotation entries point straight at their single element. With two pages and one
            // link the array reads [ 0 a 0 R 1 b 0 R 2 e 0 R ].
            int kid_id = doc.AddObject("<< >>");
            doc.SetInfo(root_id, "/ParentTree", kid_id);
            // The root's :StructParents is set to the number of ParentTree entries.
            doc.SetInfo(root_id, ":StructParents", struct_items.Count);
            StringBuilder nums = new StringBuilder("[");
            for (int a = 0; a < struct_items.Count; a++)
            {
                StructItem struct_item = struct_items[a];
                if (struct_item.Directional)
                {
                    StringBuilder sb = new StringBuilder("[");
                    foreach (int id in struct_item.Elements)
                    {
                        sb.Append(string.Format(" {0} 0 R", id));
                    }
                    sb.Append(']');
                    int objid = doc.AddObject(sb.ToString());
                    nums.Append(string.Format(" {0} {1} 0 R", a, objid));
                }
                else
                {
                    nums.Append(string.Format(" {0} {1} 0 R", a, struct_item.Elements[0]));
                }
            }
            nums.Append(']');
            doc.SetInfo(kid_id, "/Nums", nums.ToString());
            if (FixFonts)
            {
                // Every font reachable from any page's resources is collected once, since the
                // HashSet removes duplicates.
                HashSet<FontObject> fonts = new HashSet<FontObject>();
                foreach (Page page in doc.ObjectSoup.Catalog.Pages.GetPageArrayAll())
                {
                    foreach (Atom atom in page.GetResourcesByType("/Font", true, true, true, true, null))
                    {
                        FontObject font = page.ResolveObj(atom) as FontObject;
                        if (font != null)
                        {
                            fonts.Add(font);
                        }
                    }
                }
                foreach (FontObject font in fonts)
                {
                    if (font.IsComposite)
                    {
                        int did = font.Descendent;
                        // A CIDFontType2 descendant whose /CIDToGIDMap reads as empty is given
                        // /Identity.
                        if (doc.GetInfo(did, "/Subtype") == "/CIDFontType2" && doc.GetInfo(did, "/CIDToGIDMap") == string.Empty)
                        {
                            doc.SetInfo(did, "/CIDToGIDMap", "/Identity");
                        }
                        // When the font has no stream under /NavBL, a new flate-compressed stream
                        // is created and referenced from the font.
                        StreamObject navbl = doc.ObjectSoup.Catalog.ResolveObj(Atom.GetItem(font.Atom, "/NavBL")) as StreamObject;
                        if (navbl == null)
                        {
                            navbl = new StreamObject(doc.ObjectSoup);
                            navbl.SetText("<</NavBL 0>>");
                            navbl.CompressFlate();
                            Atom.SetItem(font.Atom, "/NavBL", new RefAtom(navbl));
                        }
                    }
                }
            }
            if (FixMetadata || FixFonts)
            {
                // The document is copied into a ReincarnatedDoc for the PdfUAConformer, which then
                // drives MakeConformant on the original document. Any exception is caught and
                // dropped, so a failure here leaves the tagging from the earlier phases in place.
                try
                {
                    List<string> errors = new List<string>();
                    List<string> infos = new List<string>();
                    using (ReincarnatedDoc rdoc = new ReincarnatedDoc())
                    {
                        rdoc.Reincarnate(doc.mDoc, null);
                        using (var conformer = new PdfUAConformer(rdoc, FixMetadata, FixFonts))
                        {
                            if (!conformer.IsNull)
                            {
                                conformer.Errors = errors;
                                conformer.Messages = infos;
                                XUtils.MakeConformant(doc.mDoc, conformer == null ? null : conformer.InvokeDelegate);
                            }
                        }
                    }
                }
                catch { }
            }
            // /Lang is set to EN only when absent, while /ViewerPreferences and /MarkInfo are
            // overwritten with new dictionaries.
            if (doc.GetInfo(doc.Root, "/Lang") == string.Empty)
            {
                doc.SetInfo(doc.Root, "/Lang", "EN");
            }
            doc.SetInfo(doc.Root, "/ViewerPreferences", "<< /DisplayDocTitle true >>");
            doc.SetInfo(doc.Root, "/MarkInfo", "<< /Marked true >>");
            doc.SetInfo(doc.Root, "/StructTreeRoot", root_id);
        }

        /// <summary>
        /// Appends child to parent's /K and sets /P and /Pg on the child; MakeAccessible calls this
        /// overload, which passes -1 to skip the column-span branch.
        /// </summary>
        static void LinkParent(Doc doc, int parent, int child, int pageobjid)
        {
            LinkParent(doc, parent, child, pageobjid, -1);
        }

        /// <summary>
        /// With column_span &gt;= 0 the child is stored under a :ColSpanElemN: key instead of /K.
        /// Otherwise /K is turned into an array when it is missing or holds a single value, that
        /// value staying as the first kid, and the child reference is appended. /Pg is set only for
        /// a positive page id.
        /// </summary>
        static void LinkParent(Doc doc, int parent, int child, int pageobjid, int column_span)
        {
            if (column_span >= 0)
            {
                doc.SetInfo(parent, ":ColSpanElem" + column_span.ToString() + ":", child);
            }
            else
            {
                IndirectObject parent_obj = doc.ObjectSoup[parent];
                ArrayAtom kids = Atom.GetItem(parent_obj.Atom, "/K") as ArrayAtom;
                if (kids == null)
                {
                    Atom existing = Atom.GetItem(parent_obj.Atom, "/K");
                    kids = new ArrayAtom();
                    if (existing != null)
                    {
                        kids.Add(existing);
                    }
                    Atom.SetItem(parent_obj.Atom, "/K", kids);
                }
                kids.Add(new RefAtom(doc.ObjectSoup[child]));
            }
            doc.SetInfo(child, "/P", parent);
            if (pageobjid > 0)
            {
                doc.SetInfo(child, "/Pg", pageobjid);
            }
        }

        /// <summary>
        /// Moves the MCID counter from the current owner to the owner of new_stream_id. The old
        /// counter is saved only if a stream was active. The first owner recorded for a stream is
        /// kept, so new_page_or_xobject_id is used only for an unseen stream, and the counter
        /// resumes where that owner left off or starts at 0. Example: stream 10 on page 5 uses
        /// MCIDs 0 to 2, stream 20 in XObject 20 starts at 0, and a return to stream 10 resumes at
        /// 3.
        /// </summary>
        static void Switch(IDictionary<int, int> page_or_xobject_to_mcid, IDictionary<int, int> stream_to_page_or_xobject, ref int current_stream_id, ref int current_page_id, ref int mcid, int new_stream_id, int new_page_or_xobject_id)
        {
            if (current_stream_id != 0)
            {
                page_or_xobject_to_mcid[current_page_id] = mcid;
            }
            current_stream_id = new_stream_id;
            if (!stream_to_page_or_xobject.TryGetValue(current_stream_id, out current_page_id))
            {
                current_page_id = new_page_or_xobject_id;
                stream_to_page_or_xobject[current_stream_id] = current_page_id;
            }
            if (!page_or_xobject_to_mcid.TryGetValue(current_page_id, out mcid))
            {
                mcid = 0;
                page_or_xobject_to_mcid[current_page_id] = 0;
            }
        }

        /// <summary>
        /// Moves each cm operator that sits inside an open BDC scope up to just before that scope's
        /// BDC and its operands. Only the latest BDC is tracked and EMC clears it, so a cm outside marked content
        /// stays where it is. Returns true only if something moved.
        /// </summary>
        static bool ProcessArray(Doc doc, ArrayAtom array)
        {
            int bmc_scope = -1;
            bool did_something = false;
            foreach (var tuple in OpAtom.Find(array, new[] { "BDC", "EMC", "cm" }))
            {
                OpAtom.GetParameters(array, tuple.Item2);
                switch (tuple.Item1)
                {
                    case "BDC":
                        {
                            // A BDC is preceded by its tag and property operands, so the scope
                            // starts two entries before it: for [/P <<>> BDC ...] with BDC at
                            // index 2, the scope starts at 0.
                            bmc_scope = tuple.Item2 - 2;
                            break;
                        }
                    case "EMC":
                        {
                            bmc_scope = -1;
                            break;
                        }
                    case "cm":
                        {
                            if (bmc_scope >= 0)
                            {
                                did_something = true;
                                // A cm has six numeric operands, so its group starts six entries
                                // before it. Each step inserts one entry at the scope start, which
                                // shifts the source one place right, then removes it from there;
                                // after seven steps the operands and operator sit before the BDC.
                                // Example: with BDC at 2 and cm at 9, entries 3 to 9 move to 0 to
                                // 6. The array length does not change, so entries after the cm
                                // keep their indices.
                                int original = tuple.Item2 - 6;
                                for (int a = 0; a < 7; a++)
                                {
                                    array.Insert(bmc_scope + a, array[original + a]);
                                    array.RemoveAt(original + a + 1);
                                }
                            }
                            break;
                        }
                }
            }
            return did_something;
        }

        /// <summary>
        /// One ParentTree entry. Elements lists StructElem ids. Directional entries (pages and
        /// XObjects) are written as an array object, and non-directional ones (annotations) as a
        /// reference to Elements[0], so they must hold at least one id.
        /// </summary>
        struct StructItem
        {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public List<int> Elements;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public bool Directional;
            public StructItem(bool dir)
{
                Elements = new List<int>();
                Directional = dir;
            }
        }

        /// <summary>
        /// The items grouped under one structure element. Paragraph is the block's first paragraph,
        /// and a HeaderLevel of 0 means body text.
        /// </summary>
        sealed class StructBlock
        {
            public List<TaggedTextItem> TaggedTextItems;
            public TextParagraph Paragraph;
            public int HeaderLevel;

            public StructBlock(TextParagraph paragraph)
{
                Paragraph = paragraph;
                TaggedTextItems = new List<TaggedTextItem>();
                HeaderLevel = 0;
            }
        }
    }
}
