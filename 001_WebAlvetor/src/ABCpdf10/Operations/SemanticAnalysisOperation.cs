/*
 * SemanticAnalysisOperation
 *
 * This utility class tries to extract the structure of paragraphs, columns, lists
 * and figures from a PDF.
 * 
 * WHAT IT DOES
 * 
 * - Uses TextOperation to extract text from a PDF.
 * - Builds mini-DOM to record paragraph, column, list and figure extents.
 * - Outputs extracted content as HTML.
 */

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf10.Atoms;
using WebAlvetor.ABCpdf10.Objects;

namespace WebAlvetor.ABCpdf10.Operations
{
	/// <summary>
	/// Perform layout analysis on a PDF document.
	/// </summary>
	[Category("Component")]
	[Description("Operation to analyse the semantic structure of a document.")]
	sealed partial class SemanticAnalysisOperation
	{
    // Client settings
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool includeImages = true;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool includeAnnotations = true;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private PageContents pageContents = null;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private TextOperation textOperation = null;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ImageOperation imageOperation = null;

    // Text lines
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private List<TextLine> lines = null;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Dictionary<int, List<TextLine>> lineMap = null;

    // Paragraphs
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private List<TextParagraph> paragraphs = null;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private List<int> pageParaCount = null;

    // CSS
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Dictionary<string, string> cssNameMap = null;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private List<string> cssNameList = null;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private List<string> textList = null;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private HashSet<string> cssSpecialSet = null;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private double paragraphSeparationMaxOverlap = 0.15;

    // Tables
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool findTables = false;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Dictionary<int, List<TextBlock>> tables = null;

    // Lists
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool findLists = false;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Dictionary<int, List<TextBlock>> lists = null;

    // Headers and Footers
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool findHeaders = false;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool findFooters = false;

    // Page blocks
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private List<TextBlock> docPages = null;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool findStructure = false;

    // Structure
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private List<TextParagraph> pseudoParagraphs = null;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int[] headerLevels = null;

    [Category("Settings")]
    [Description("Default constructor.")]
    public SemanticAnalysisOperation(Doc doc)
    {
      pageContents = new PageContents(doc);
      pageContents.IncludeAnnotations = false;
    }

    public bool FindTables
    {
      get { return findTables; }
      set { findTables = value; }
    }

    public Dictionary<int, List<TextBlock>> Tables
    {
      get { return tables; }
    }

    public bool FindLists
    {
      get { return findLists; }
      set { findLists = value; }
    }

    public Dictionary<int, List<TextBlock>> Lists
    {
      get { return lists; }
    }

    public bool FindHeaders
    {
      get { return findHeaders; }
      set { findHeaders = value; }
    }

    public bool FindFooters
    {
      get { return findFooters; }
      set { findFooters = value; }
    }

    internal bool FindStructure
    {
      get { return findStructure; }
      set { findStructure = value; }
    }

    public PageContents PageContents
    {
      get { return pageContents; }
      set { if ((object)pageContents != (object)value) { pageContents = value; textOperation = null; imageOperation = null; } }
    }

    public TextOperation TextOperation
    {
      get
      {
        if (textOperation == null)
        {
          textOperation = new TextOperation(pageContents.Doc);
          textOperation.PageContents = pageContents;
        }
        return textOperation;
      }
    }

    public ImageOperation ImageOperation
    {
      get
      {
        if (imageOperation == null)
        {
          imageOperation = new ImageOperation(pageContents.Doc);
          imageOperation.PageContents = pageContents;
        }
        return imageOperation;
      }
    }

    public List<TextParagraph> Paragraphs
    {
      get { if (pseudoParagraphs == null) { AnalyseContent(); } return pseudoParagraphs; }
    }

    public int[] HeaderLevels
    {
      get { if (pseudoParagraphs == null) { AnalyseContent(); } return headerLevels; }
    }

    public void AnalyseContent()
    {
      // Don't support annotation content.
      if (pageContents.IncludeAnnotations) { throw PDFException.Create("AnnotationSupportNotImplemented"); }

      // Tokenize the text content into lines
      TokenizeXYText();

      // Accumulate the lines into paragraphs
      paragraphs = new List<TextParagraph>();
      AccumulateParagraphs();

      // Add images content
      if (includeImages) { AddImages(); }

      // Add annotation content
      if (includeAnnotations) { AddAnnotations(); }

      // Sort the paragraphs into page order
      NestContent();

      // Start nesting the document
      NestPages();

      // Find headers and footers before list, because list lines move symbols out of the way.
      if (findHeaders || findFooters) { NestHeadersAndFooters(); }

      // Find lists
      if (findLists) { NestLists(); }

      // Find tables
      if (findTables) { NestTables(); }

      // Make table of names using CSS - this allows measurements to be taken across
      // multiple pages to determine similarities in measurements
      // Make a text stream for each CSS element
      MakeCSSElements();

      // Choose headers
      if (findStructure) { ChooseHeaders(); }
    }

    private void TokenizeXYText()
    {
      TextOperation to = TextOperation;
      to.Hyphenation = false;
      to.TabChar = '\t';
      string text = to.GetText();
      // Every CR or LF run ends a piece and blank runs are dropped, so each entry here is one
      // extracted text line, not a whole page; "page" in this loop counts those entries.
      string[] pages = text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
      lines = new List<TextLine>();
      lineMap = new Dictionary<int, List<TextLine>>();
      int globalIndex = 0;

      Dictionary<string, XFont[]> substitutionMap = new Dictionary<string, XFont[]>();

      for (int page = 0; page < pages.Length; page++)
      {
        var currentPage = pages[page];

        // Fix for list symbol tokenization
        string[] pieces = TagUtils.GetListSymbol(currentPage, true) ? new string[] { currentPage } : pages[page].Split(new char[] { '\t' });
        int[] pads = new int[pieces.Length];
        int[] back = new int[pieces.Length];
        // maxOffset counts only the pieces that hold non-white text, so every TextLine made from
        // this entry receives the same total of real pieces.
        int maxOffset = pieces.Length;

        for (int piece = 0; piece < pieces.Length; piece++)
        {
          string trimmingText = pieces[piece];
          int pad = TagUtils.CountWhiteSpaceAtStart(trimmingText);
          int padBack = TagUtils.CountWhiteSpaceAtEnd(trimmingText, pad);

          pads[piece] = pad;
          back[piece] = padBack;

          // When leading plus trailing white space covers the whole piece it is white only and
          // never becomes a TextLine, so it is removed from the total.
          if (pad + padBack >= trimmingText.Length)
          {
            maxOffset--;
          }
        }

        int pageOffset = 0;
        // Only entries split into two or more pieces are recorded in lineMap; a single piece gets
        // no list and is absent from the map.
        List<TextLine> pageList = pieces.Length > 1 ? new List<TextLine>(pieces.Length) : null;
        if (pageList != null) { lineMap[page] = pageList; }

        for (int piece = 0; piece < pieces.Length; piece++)
        {
          string trimmingText = pieces[piece];
          int pad = pads[piece];
          int padBack = back[piece];
          string text2 = pad + padBack < trimmingText.Length ? trimmingText.Substring(pad, trimmingText.Length - padBack - pad) : null;
          // The index handed on is globalIndex + pad, so the line points at its first non-white
          // character in the text from GetText. For example, with globalIndex 40 and pad 3 the
          // line starts at 43.
          TextLine line = text2 == null ? null : new TextLine(substitutionMap, to, page, pageOffset, maxOffset, text2, globalIndex + pad);

          if (line != null) { pageOffset++; }

          // Update global index
          globalIndex += trimmingText.Length;
          // Each tab removed by Split is counted again here, except after the last piece, which
          // had no tab after it.
          if (piece != pieces.Length - 1)
          {
            globalIndex += 1;
          }

          if (line != null)
          {
            lines.Add(line);
            if (pageList != null) { pageList.Add(line); }
          }
        }

        // Update global index
        while (globalIndex < text.Length && (text[globalIndex] == '\r' || text[globalIndex] == '\n')) { globalIndex++; }
      }
    }

    private void AccumulateParagraphs()
    {
      TextParagraph para = null;

      for (int i = 0; i < lines.Count; i++)
      {
        TextLine line = lines[i];
        TextLine next = i < lines.Count - 1 ? lines[i + 1] : null;

        // A paragraph only adopts the line that directly follows it; once Adopt refuses, a new
        // paragraph starts and earlier paragraphs are never reopened. ParaID always matches the
        // paragraph's index in the list.
        if (para == null || !para.Adopt(line, next, paragraphSeparationMaxOverlap))
        {
          para = new TextParagraph(line);
          para.ParaID = paragraphs.Count;

          paragraphs.Add(para);
        }
      }
    }

    private void AddImages()
    {
      // Image lines are numbered after the last text line, so IDs never clash with those from
      // TokenizeXYText.
      int lineID = lines.Count;

      ImageOperation io = ImageOperation;
      io.IncludeAll = false;

      // Add images to paragraph list
      foreach (ImageProperties prop in io.GetImageProperties())
      {
        // Only images with a non-empty Alt entry become paragraphs, and each rendition of such an
        // image gives its own paragraph.
        string altText = Atom.GetText(prop.PixMap.Resolve(Atom.GetItem(prop.PixMap.Atom, "Alt")));
        if (altText != null && altText.Length > 0)
        {
          foreach (ImageRendition rendition in prop.Renditions)
          {
            // Running the unit square through the rendition matrix yields the image's placed
            // rectangle on the page.
            XPoint[] points = new XPoint[] { new XPoint(0, 0), new XPoint(1, 1) };
            rendition.Matrix.TransformPoints(points);
            TextParagraph para;
            XRect rect = XRect.FromPoints(points);
            para = new TextParagraph(
                new TextLine(lineID++, rendition.PageID, rendition.StreamID, rendition.StreamOffset, prop.PixMap, rect, altText));

            para.ParaID = paragraphs.Count;
            paragraphs.Add(para);
          }
        }
      }
    }

    private void AddAnnotations()
    {
      // This numbering restarts at lines.Count and does not continue after the image lines, so
      // image and annotation lines can share an ID.
      int lineID = lines.Count;

      // Add annotations to paragraph list
      foreach (int idx in PageContents.PageXml.Keys)
      {
        // Setting PageNumber changes the document's current page; GetHtml and GetText restore the
        // page, but this method does not.
        pageContents.Doc.PageNumber = idx;
        Page page = pageContents.Doc.ObjectSoup[pageContents.Doc.Page] as Page;

        Annotation[] cd = page.GetAnnotations();

        if (cd.Length > 0) { Atom.SetItem(page.Atom, "DictionaryTag", new NameAtom("Document")); }

        foreach (Annotation annt in cd)
        {
          string text;
          if ((annt.Flags & Annotation.AnnotationFlags.Hidden) == Annotation.AnnotationFlags.Hidden) { continue; }

          // An annotation lacking Contents is given generated text, either "FieldType: FieldValue"
          // for a widget or "SubType annotation", and that text is written back into the document
          // itself.
          text = pageContents.Doc.GetInfo(annt.ID, "Contents");
          if (string.IsNullOrEmpty(text))
          {
            if (annt.SubType == "Widget")
            {
              text = annt.FieldType + ": " + annt.FieldValue;
            }
            else
            {
              text = annt.SubType + " annotation";
            }
            
            pageContents.Doc.SetInfo(annt.ID, "Contents", text);
          }
          TextParagraph para = new TextParagraph(new TextLine(lineID++, page.ID, annt, text));
          para.ParaID = paragraphs.Count;
          paragraphs.Add(para);
        }
      }
    }

    private void NestContent()
    {
      // Sort paragraphs into reading order
      var pages = pageContents.Doc.ObjectSoup.Catalog.Pages.GetPageArrayAll();

      var ids = new SortedDictionary<int, int>();

      for (int i = 0; i < pages.Length; i++)
      {
        // Pages are mapped to 1-based positions so that 0 can stand for "no page yet" in the count
        // loop below. A paragraph whose PageID is not in this map makes the sort throw.
        ids[pages[i].ID] = i + 1;
      }

      // List.Sort is not stable, so within a page the paragraphs need not keep their previous
      // order; only the grouping by page is relied on further down.
      paragraphs.Sort((a, b) =>
      {
        int result = ids[a.PageID] - ids[b.PageID];
        return result > 0 ? 1 : result == 0 ? 0 : -1;
      });

      // Make the page balancing table
      pageParaCount = new List<int>();
      int pageID = 0;
      int count = 0;

      // This gives the number of consecutive paragraphs per page, in sorted order. For example,
      // page IDs 5,5,7,7,7 give [2,3]. NestPages depends on these counts summing to
      // paragraphs.Count.
      foreach (TextParagraph para in paragraphs)
      {
        if (pageID == 0)
        {
          pageID = para.PageID;
        }

        if (para.PageID == pageID)
        {
          count++;
        }
        else
        {
          pageParaCount.Add(count);
          pageID = para.PageID;
          count = 1;
        }
      }

      if (count > 0)
      {
        pageParaCount.Add(count);
      }
    }

    private void NestPages()
    {
      docPages = new List<TextBlock>();
      int start = 0;

      // Nest the paragraphs of each page into a block tree
      foreach (int count in pageParaCount)
      {
        List<TextBlock> blocks = TextBlock.FromParas(paragraphs, start, count);
        // A page whose ID does not resolve to a Page is skipped, though its paragraphs are still
        // stepped over through start.
        Page page = blocks.Count > 0 ? pageContents.Doc.ObjectSoup[blocks[0].PageID] as Page : null;
        if (page != null)
        {
          docPages.Add(NestLevel(page, blocks));
        }
        start += count;
      }

      TextBlock root = new TextBlock(docPages, true);
      pseudoParagraphs = root.GetTextParagraphs(new List<TextParagraph>());
    }

    /// <summary>
    /// Nests the blocks of one page into a tree by alternating row and column grouping until the
    /// block count stops going down. Rotations of 90 or 270 begin with columns instead of rows.
    /// </summary>
    private TextBlock NestLevel(Page page, List<TextBlock> rows)
    {
      LinkedList<TextBlock> list = new LinkedList<TextBlock>(rows);
      int rotation = page != null ? page.Rotation : 0;
      bool againstPageRotation = (rotation == 0 || rotation == 180);
      bool candidateIsColumn = !againstPageRotation;

      bool substituteTable = true;
      bool keepParagraphs = true;

      List<int> lengthVector = new List<int>();
      lengthVector.Add(list.Count);
      int count = 0;

      // Don't try to break up images.
      Dictionary<TextBlock, TextBlock> lockedCells = new Dictionary<TextBlock, TextBlock>();
      List<TextBlock> lockList = new List<TextBlock>();
      foreach (TextBlock block in list)
      {
        if (block.Para != null && block.Para.PixMap != null) { lockList.Add(block); }
      }
      // An image block that overlaps another block is removed before grouping and re-inserted
      // afterwards as the first kid of that block's final parent, so grouping never splits it.
      foreach (TextBlock lock_ in lockList)
      {
        TextBlock parent = lock_.Intersects(list, null);
        if (parent != null)
        {
          lockedCells[lock_] = parent;
          list.Remove(lock_);
        }
      }

      while (true)
      {
        TextBlock candidateBlock;
        List<TextBlock> children = new List<TextBlock>(list);
        List<TextBlock> nestedRows = new List<TextBlock>();
        int listCount = list.Count;
        LinkedListNode<TextBlock> current;
        // Continue while there are still children available to categorize.
        candidateBlock = null;
        while (list.Count > 0)
        {
          bool tooFar;

          // Choose a new candidate if the previous candidate doesn't adopt any spaces
          // or we don't have a candidate
          if (candidateBlock == null || list.Count >= listCount)
          {
            // Create a candidate block to represent a paragraph block
            candidateBlock = new TextBlock(candidateIsColumn);
            candidateBlock.BlockID = count++;
            nestedRows.Add(candidateBlock);
          }

          // Attempt to adopt as many spaces as possible.
          listCount = list.Count;
          current = list.First;
          while (current != null)
          {
            // Limit the size of any gap.
            tooFar = false;
            if (candidateBlock.Kids.Count != 0)
            {
              TextBlock lastKid = candidateBlock.Kids[candidateBlock.Kids.Count - 1];
              // The allowed gap grows with the average size of the candidate's kids. For example,
              // a mean of 12 and a factor of 1.5 would allow an 18 point separation.
              double gap = candidateBlock.MeanKidSize * TagUtils.ArbitraryMaxSeparation;
              double curGap = XRectStruct.Separation(candidateBlock.IsColumn, lastKid.Rect, current.Value.Rect);

              tooFar = curGap > gap;
            }
            // Only the node is stored before moving current on, so removing the adopted node keeps
            // the iteration valid.
            LinkedListNode<TextBlock> adoptNode = !tooFar && candidateBlock.Adopt(current.Value, keepParagraphs ? children : null) ? current : null;

            current = current.Next;

            if (adoptNode != null)
            {
              list.Remove(adoptNode);
            }
          }
        }
        // Everything has been adopted, so prepare the next iteration of children.
        list = new LinkedList<TextBlock>();

        foreach (TextBlock candidate in nestedRows)
        {
          // This applies to the first pass only. A group whose kids have no more than one tab each
          // is broken up again into its kids, so plain text is not fixed as a row; a group holding
          // a tabbed kid is kept.
          if (substituteTable && candidate.Kids != null && candidate.Kids.Count > 1)
          {
            bool interQTable = false;
            foreach (TextBlock childKid in candidate.Kids)
            {
              interQTable = interQTable || childKid.TabCount > 1;
              if (interQTable)
              {
                break;
              }
            }
            if (!interQTable)
            {
              foreach (TextBlock blk in candidate.Kids)
              {
                blk.Parent = null;
              }
              foreach (TextBlock k in candidate.Kids)
              {
                list.AddLast(k);
              }

              continue;
            }
          }

          TextBlock insideText = candidate;

          // A group holding a single kid is replaced by that kid, so the tree picks up no
          // single-child wrapper levels.
          if (insideText.Kids != null && insideText.Kids.Count == 1)
          {
            insideText = candidate.Kids[0];
            insideText.Parent = null;
          }

          list.AddLast(insideText);
        }


        lengthVector.Add(list.Count);

        // The stop test needs at least four recorded counts, so there is a history of three passes
        // to compare against.
        if (lengthVector.Count > 3)
        {
          // Stop nesting if the last three passes have not reduced the number of children.
          bool haltNesting = false;

          for (int i = lengthVector.Count - 3; i < lengthVector.Count; i++)
          {
            // After the loop haltNesting is true only if the current count is at least as large as
            // each of the last three entries, one of which is the current count itself.
            haltNesting = list.Count >= lengthVector[i];
            if (!haltNesting)
            {
              break;
            }
          }

          // The first stall switches off paragraph-preserving adoption and allows another try; a
          // stall after that ends the loop. Both checks use the same haltNesting, so a stall with
          // keepParagraphs already false stops at once.
          if (haltNesting & keepParagraphs)
          {
            // Turn off the paragraph behaviour.
            keepParagraphs = false;
          }
          else if (haltNesting && !keepParagraphs)
          {
            // Nesting has stalled, so stop iterating.
            break;
          }
        }

        // Flip writing direction after each pass.
        candidateIsColumn = !candidateIsColumn;

        substituteTable = false;
      }

      // Add the final set of rows, and close the list.
      TextBlock result = new TextBlock(new List<TextBlock>(list), againstPageRotation);

      // Find any locked cells that need to be restored to the hierarchy.
      foreach (KeyValuePair<TextBlock, TextBlock> pair in lockedCells)
      {
        TextBlock parent = pair.Value.Parent;
        if (parent == null) { parent = result; }
        parent.Kids.Insert(0, pair.Key);
      }

      // Determine text writing order for all candidates
      bool isTopDown = TagUtils.ReadingDirectionTopDown;
      bool isLeftRight = TagUtils.ReadingDirectionLeftRight;
      // The reading defaults are adjusted for page rotation: 90 flips vertical order, 180 flips
      // both, 270 flips horizontal order.
      if (rotation == 90) { isTopDown = !isTopDown; }
      if (rotation == 180) { isTopDown = !isTopDown; isLeftRight = !isLeftRight; }
      if (rotation == 270) { isLeftRight = !isLeftRight; }

      result.Sort(isLeftRight, isTopDown);

      return result;
    }

    private void NestHeadersAndFooters()
    {
      // With fewer pages than the repeat minimum, no content can be repeated enough to count as a
      // header or footer.
      if (docPages.Count < TagUtils.ArbitraryRepeatedContentMinimumRepeatedPages) { return; }

      // Find cell rows across all pages (top-to-bottom)
      List<List<TextBlock>> pageColumn = new List<List<TextBlock>>();

      for (int i = 0; i < docPages.Count; i++)
      {
        List<TextBlock> children = new List<TextBlock>();
        docPages[i].GetLeafNodes(null, children);
        // The leaves are ordered from top to bottom, so row 0 of every page is the topmost text
        // line; image and annotation leaves are excluded from the matching.
        TextBlock.SortTopToBottomLeftToRight(children, 1.0);
        List<TextBlock> validChildren = new List<TextBlock>();

        foreach (TextBlock child in children)
        {
          // Only consider lines with content
          if (child.Para.Lines.Count > 0)
          {
            TextLine childLine = child.Para.Lines[0];

            // Exclude image and annotations
            if (childLine.PixMap == null && childLine.Annotation == null)
            {
              validChildren.Add(child);
            }
          }
        }

        pageColumn.Add(validChildren);
      }

      // Cluster these rows to find cells with similar content
      if (findHeaders)
      {
        CustomNestPages(pageColumn, "Header");
      }

      // Find the repeated content at the foot of the pages
      if (findFooters)
      {
        // Reverse order and try again from the feet to data sections
        foreach (List<TextBlock> pageRow in pageColumn)
        {
          // The rows are reversed in place so the same header search works from the foot of the
          // page. This runs after the header pass because it changes pageColumn.
          pageRow.Reverse();
        }
        CustomNestPages(pageColumn, "Footer");
      }
    }

    private void CustomNestPages(List<List<TextBlock>> pageColumn, string customTag)
    {
      // bestRows[p] holds how many leading rows of page p were found repeated; it only ever grows,
      // taking the largest over every step and start page.
      int[] bestRows = new int[docPages.Count];
      int minimumPages = TagUtils.ArbitraryRepeatedContentMinimumRepeatedPages;

      // Try each page separation, so content repeated on every n-th page is found too
      for (int step = 1; step <= TagUtils.ArbitraryRepeatedContentMaxPageSeparation; step++)
      {
        // Loop through this table to find all rows with repeated content
        for (int page = 0; page < docPages.Count; page++)
        {
          int bestRow = 0;

          // Try current row and all following rows
          for (; ; bestRow++)
          {
            bool good = true;

            // Loop through subsequent pages
            for (int scan = 0; scan < minimumPages; scan++)
            {
              // Pages are compared at a fixed stride. For example, with step 2 and a minimum of 3
              // pages, page 0 is compared with pages 2 and 4, which finds content repeated on
              // alternate pages.
              int cand = page + scan * step;

              // Refuse to go past the last row in this table
              good = cand < pageColumn.Count;
              if (!good) { break; }

              // Refuse to accept fewer rows than we already have
              good = pageColumn[cand].Count > bestRow;
              if (!good) { break; }

              // Check the current content against previous content
              good = (scan == 0) || CompareRowCells(pageColumn[page][bestRow], pageColumn[cand][bestRow], docPages.Count);
              if (!good) { break; }
            }

            // Stop if something failed to match or we ran out of pages
            if (!good) { break; }
          }

          for (int scan = 0; scan < minimumPages; scan++)
          {
            int cand = page + scan * step;

            // Record best match so far
            if (cand < bestRows.Length && bestRows[cand] < bestRow)
            {
              bestRows[cand] = bestRow;
            }
          }
        }
      }

      // Now tag each cell we selected
      for (int page = 0; page < docPages.Count; page++)
      {
        int bestRow = bestRows[page];

        if (bestRow > 0)
        {
          List<TextBlock> rows = pageColumn[page];

          for (int row = 0; row < bestRow; row++)
          {
            TextBlock cell = rows[row];

            // Mark as a header block and its paragraph
            cell.CustomTag = customTag;
            // The paragraph is linked to its block so later CSS and header steps can see the
            // custom tag through para.Block.
            cell.Para.Block = cell;
          }
        }
      }
    }

    private bool CompareRowCells(TextBlock rowA, TextBlock rowB, int maxPages)
    {
      // If using the text match, the content must be the same
      if (rowA.Text == rowB.Text) { return true; }

      // Allow pagination to be increment with the page number
      int pageA = 0;
      int pageB = 0;
      // Rows whose text differs still match when both are whole numbers between 1 and the page
      // count, so changing page numbers are treated as repeated footer or header content.
      if (!int.TryParse(rowA.Text, out pageA)) { return false; }
      if (pageA < 1 || pageA > maxPages) { return false; }
      if (!int.TryParse(rowB.Text, out pageB)) { return false; }
      if (pageB < 1 || pageB > maxPages) { return false; }

      // Both are plausible page numbers
      return true;
    }

    private void NestLists()
    {
      // Pick out the appropriate component sequences as lists
      lists = new Dictionary<int, List<TextBlock>>();

      foreach (TextBlock page in docPages)
      {
        List<TextBlock> children = new List<TextBlock>();
        page.GetLeafNodes(null, children);
        List<TextBlock> seq = new List<TextBlock>();
        lists[page.PageID] = seq;

        TagUtils.ListType priorType = TagUtils.ListType.None;
        TextBlock list = new TextBlock(true);
        foreach (TextBlock child in children)
        {
          TagUtils.ListType curType = child.Para.ListType;

          // Runs of leaves with the same list type form one list, and a run is kept only when it
          // has at least the minimum item count. A None run is never kept, as it adopts no kids.
          if (curType != priorType)
          {
            if (list.Kids.Count >= TagUtils.ArbitraryMinimumListItems)
            {
              seq.Add(list);
            }
            list = new TextBlock(true);
          }

          if (curType != TagUtils.ListType.None)
          {
            list.Adopt(child);
          }
          priorType = curType;
        }
        if (list.Kids.Count >= TagUtils.ArbitraryMinimumListItems)
        {
          seq.Add(list);
        }

        // Correct the paragraph gaps within each list
        foreach (TextBlock cand in seq)
        {
          List<double> gaps = new List<double>(cand.Kids.Count);

          // Collect the gaps from multi-line paragraphs only
          foreach (TextBlock item in cand.Kids)
          {
            if (item.Para.Lines.Count > 1) { gaps.Add(item.Para.LineSpacing); }
          }

          gaps.Sort();

          // Pick up the prevailing gap from all items
          double realGap = gaps.Count > 0 ? gaps[gaps.Count / 2] : 0.0;

          // Patch up all paragraphs
          foreach (TextBlock item in cand.Kids)
          {
            item.Para.Block = item; // these won't be inside any table cells yet
            // Every item, single-line ones included, is given the shared spacing, so all items of
            // a list share one pitch.
            item.Para.LineSpacing = realGap;
          }
        }
      }
    }

    private void NestTables()
    {
    }

    private void MakeCSSElements()
    {
      // Create a map between CSS definitions and the class names used for them.
      cssNameMap = new Dictionary<string, string>();

      // Build a default map of all the elements.
      cssNameList = new List<string>(pseudoParagraphs.Count);
      Dictionary<string, Dictionary<int, int>> spacingMap = new Dictionary<string, Dictionary<int, int>>();
      Dictionary<int, int> cssRefinementMap;
      int bestFreq;
      int bestSpacing;
      List<KeyValuePair<string, int>> sortList;

      // Count the line spacings used by the multi-line paragraphs of each CSS definition.
      foreach (TextParagraph para in pseudoParagraphs)
      {
        string elemName = para.GetLineCSS();
        cssNameList.Add(elemName);

        // Single-line paragraphs have no line spacing of their own, so only multi-line paragraphs
        // vote on a class's pitch.
        if (para.Lines.Count > 1)
        {
          // No templates for singleton lines - no size reference to clue us in.
          cssRefinementMap = null;
          spacingMap.TryGetValue(elemName, out cssRefinementMap);
          if (cssRefinementMap == null)
          {
            cssRefinementMap = new Dictionary<int, int>();
            spacingMap[elemName] = cssRefinementMap;
          }

          // Spacings are rounded to whole points so near-equal values count as one bucket; for
          // example 11.6 and 12.4 both count as 12.
          int paraSpacing = (int)Math.Round(para.LineSpacing);

          int priorParaSpacing = 0;
          cssRefinementMap.TryGetValue(paraSpacing, out priorParaSpacing);

          cssRefinementMap[paraSpacing] = priorParaSpacing + 1;
        }
      }

      // Find the best font spacing for multiline paragraphs for each CSS class.
      Dictionary<string, int> paraSpacingByLine = new Dictionary<string, int>();
      foreach (KeyValuePair<string, Dictionary<int, int>> item in spacingMap)
      {
        // Any count exceeds short.MinValue, so the first entry always sets the best; on a tie the
        // first one seen wins, and Dictionary order is not defined.
        bestFreq = short.MinValue;
        bestSpacing = 0;

        // Adopt the most common line pitch for paragraphs with the same line style
        foreach (KeyValuePair<int, int> item2 in item.Value)
        {
          if (item2.Value > bestFreq)
          {
            bestFreq = item2.Value;
            bestSpacing = item2.Key;
          }
        }

        // Add the best spacing to the table of optimized element spacings
        paraSpacingByLine[item.Key] = bestSpacing;
      }

      // Default all single-line paragraphs to the most popular pitch for their class.
      for (int i = 0; i < pseudoParagraphs.Count; i++)
      {
        TextParagraph para = pseudoParagraphs[i];
        if (para.Lines.Count <= 1)
        {
          string key = cssNameList[i];
          int paraSpacing = 0;

          paraSpacingByLine.TryGetValue(key, out paraSpacing);

          // A spacing of 0 means no multi-line paragraph of this class exists, and the line keeps
          // its own spacing.
          if (paraSpacing != 0)
          {
            para.LineSpacing = paraSpacing;
          }
        }
      }

      // Build a table of the total character count for each CSS definition, and
      // sort the definitions into list, table, header and paragraph names.
      Dictionary<string, int> cssTextMap = new Dictionary<string, int>();
      textList = new List<string>(pseudoParagraphs.Count);
      cssSpecialSet = new HashSet<string>();

      HashSet<string> listNames = new HashSet<string>();
      HashSet<string> tableNames = new HashSet<string>();
      HashSet<string> headerNames = new HashSet<string>();

      string priorCss = null;
      int priorRepeatedLength = 0;
      int totalLength;

      for (int i = 0; i < pseudoParagraphs.Count; i++)
      {
        TextParagraph para = pseudoParagraphs[i];
        string elemName = cssNameList[i];

        textList.Add(para.Text);

        totalLength = 0;
        cssTextMap.TryGetValue(elemName, out totalLength);
        cssTextMap[elemName] = totalLength + para.Characters;

        TextBlock block = para.Block;
        if (block != null && block.ListType != TagUtils.ListType.None)
        {
          listNames.Add(elemName);
          continue;
        }
        if (block != null && block.TableColumns != null)
        {
          tableNames.Add(elemName);
          continue;
        }

        // Accumulate the header
        if (elemName != priorCss)
        {
          priorRepeatedLength = 0;
        }
        priorRepeatedLength += para.Lines.Count;
        if (priorRepeatedLength > TagUtils.ArbitraryMaxLinesInHeader)
        {
          headerNames.Add(elemName);
        }
        priorCss = elemName;
      }

      // Build the skip list out of all the list and header names.
      cssSpecialSet.UnionWith(listNames);
      cssSpecialSet.UnionWith(tableNames);
      cssSpecialSet.UnionWith(headerNames);

      HashSet<string> cssHeaderMissingSet = new HashSet<string>(cssTextMap.Keys);
      cssHeaderMissingSet.ExceptWith(cssSpecialSet);

      // Sort the dictionary by most common tag, so the common ones will have smaller index numbers.
      sortList = new List<KeyValuePair<string, int>>(cssTextMap.Count);
      foreach (KeyValuePair<string, int> item in cssTextMap)
      {
        sortList.Add(item);
      }

      sortList.Sort(delegate (KeyValuePair<string, int> firstPair, KeyValuePair<string, int> nextPair)
      {
        return firstPair.Value.CompareTo(nextPair.Value);
      });
      // Sorting ascending then reversing puts the classes with the most characters first, so they
      // get the lowest numbers, such as P1.
      sortList.Reverse();

      // Select CSS names in order of frequency, so we can make smaller names for the most common entries.
      int listIndex = 1;
      int tableIndex = 1;
      int headerIndex = 1;
      int paraIndex = 1;

      foreach (KeyValuePair<string, int> topItem in sortList)
      {
        if (listNames.Contains(topItem.Key))
        {
          cssNameMap[topItem.Key] = TagUtils.ArbitraryListStyleLabel + listIndex.ToString();
          listIndex++;
        }
        else if (tableNames.Contains(topItem.Key))
        {
          cssNameMap[topItem.Key] = TagUtils.ArbitraryTableStyleLabel + tableIndex.ToString();
          tableIndex++;
        }
        else if (headerNames.Contains(topItem.Key))
        {
          cssNameMap[topItem.Key] = TagUtils.ArbitraryHeaderStyleLabel + headerIndex.ToString();
          headerIndex++;
        }
        else
        {
          cssNameMap[topItem.Key] = TagUtils.ArbitraryParagraphStyleLabel + paraIndex.ToString();
          paraIndex++;
        }
      }
    }

    private void ChooseHeaders()
    {
      Dictionary<string, List<HeaderStat>> statMap = new Dictionary<string, List<HeaderStat>>();

      // Create a tree, splitting nodes at appearance of each new, lighter name, and working down.
      HeaderStat tree = HeaderStat.Create(TagUtils.HeadingParagraphStyle, Double.MaxValue, null);
      tree.HtmlLevel = 0;
      HeaderStat current = tree;
      string key;

      for (int i = 0; i < cssNameList.Count; i++)
      {
        TextParagraph para = pseudoParagraphs[i];

        // Paragraphs with a custom tag, an image or an annotation are excluded from heading
        // choice, and their text entry is set to null.
        if (para.CustomTag != null || para.PixMap != null || para.Annotation != null)
        {
          // Never use non-text paragraphs
          textList[i] = null;
        }
        else
        {
          // Only select non-semantic style markers as headers.
          key = cssNameList[i];
          // A key of null marks list, table and header classes so they are never picked as heading
          // styles.
          if (cssSpecialSet.Contains(key))
          {
            key = null;
          }
          else
          {
            key = cssNameMap[cssNameList[i]];
          }
          current = current.AddChild(key, i, para.FontSize, statMap);
        }
      }

      // Determine the header ranking, and write it back.
      tree.AddChild();

      // Make an output map from paragraphs to headers.
      headerLevels = new int[cssNameList.Count];
      tree.GetHigherLevels(headerLevels, 0, TagUtils.ArbitraryMaxHeaderLevel);
    }

    public string GetHtml()
    {
      // Write the document out as HTML
      if (paragraphs == null || docPages == null) { return String.Empty; }

      StringBuilder stream = new StringBuilder();
      StringBuilder visualsPrologue = new StringBuilder();

      int priorPageID = pageContents.Doc.Page;
      bool isTopDown = pageContents.Doc.TopDown;

      try
      {
        stream.Append("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Strict//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-strict.dtd\">");
        stream.AppendLine();
        stream.AppendLine("<html xmlns=\"http://www.w3.org/1999/xhtml\" xmlns:xps=\"http://schemas.microsoft.com/xps/2005/06\">");
        stream.AppendLine("<head>");

        // The map of tags and Html style tags.
        foreach (KeyValuePair<string, string> item in cssNameMap)
        {
          stream.Append("<style xps:Name=\"");
          stream.Append(item.Value);
          stream.Append("\" type=\"text/css\">");
          stream.Append(item.Key);
          stream.AppendLine("</style>");
        }

        // Set up page dimensions
        pageContents.Doc.PageNumber = 1;
        int wid = (int)pageContents.Doc.CropBox.Width;
        int hit = (int)pageContents.Doc.CropBox.Height;
        stream.AppendLine(String.Format("<meta name=\"AbcPdf.PageSize\" content=\"{0},{1}\" />", wid, hit));

        stream.AppendLine("</head>");
        stream.AppendLine("<body>");
        stream.AppendLine("<xps:FixedDocument xps:Uri=\"FixedDocument/0\">");

        // The body of the Html.
        int prevPage = 0;
        HashSet<int> measuredLines = new HashSet<int>();
        TagUtils.ListType currentListType = TagUtils.ListType.None;
        List<TextParagraph> built;

        TextBlock logicalParagraphs = new TextBlock(docPages, true);
        built = logicalParagraphs.GetTextParagraphs(new List<TextParagraph>());

        foreach (TextParagraph para in built)
        {
          // Start a new section for each new document page. These generate page elements in the reconstruction.
          if (prevPage != para.PageID)
          {
            // On a page change the previous page's tables and queued boxes are written before its
            // closing tag; prevPage 0 means no page has been opened yet.
            if (tables != null)
            {
              AggregateTableBlocks(stream, prevPage);
            }

            if (prevPage != 0)
            {
              stream.Append(visualsPrologue);
              visualsPrologue.Clear();
            }

            if (prevPage != 0)
            {
              stream.AppendLine("</xps:Page>");
            }
            prevPage = para.PageID;
            pageContents.Doc.Page = para.PageID;

            if ((int)pageContents.Doc.CropBox.Width == wid && (int)pageContents.Doc.CropBox.Height == hit)
            {
              stream.AppendLine(string.Format("<xps:Page>"));
            }
            else
            {
              stream.AppendLine(string.Format("<xps:Page xps:Width=\"{0}\" xps:Height=\"{1}\">", (int)pageContents.Doc.CropBox.Width, (int)pageContents.Doc.CropBox.Height));
            }

            // Write the blocks out as nested boxes.
            foreach (TextBlock page in docPages)
            {
              if (page.PageID == prevPage)
              {
                TagUtils.MakeHtmlOutlines(visualsPrologue, page, hit, 0, page.Depth);
              }
            }
          }

          // Measure the white space above the current block.
          List<TextLine> list1 = null;
          int index = -1;
          XRect union = null;

          if (para.Lines.Count > 0)
          {
            index = para.Lines[0].LineNumber;
            // A line's box is written only once per entry in lineMap, even when several paragraphs
            // start on lines from that entry.
            if (lineMap.TryGetValue(index, out list1) && !measuredLines.Contains(index))
            {
              union = new XRect();
              foreach (TextLine line in list1)
              {
                union.Union(line.Rect);
              }
              measuredLines.Add(index);
            }
          }

          // Prepend a list enclosing element when necessary
          if (currentListType != para.ListType)
          {
            stream.AppendLine(TagUtils.GetListTag(currentListType, false));
            currentListType = para.ListType;
            if (currentListType != TagUtils.ListType.None) { stream.AppendLine(TagUtils.GetListTag(currentListType, true)); }
          }

          if (union != null)
          {
            // An anchor so that intermediate dest pages are better located before loading.
            visualsPrologue.AppendLine(string.Format("<div style=\"left:{0}pt;top:{1}pt;width:{2}pt;height:{3}pt;position:absolute;overflow:hidden;visibility:hidden;\"></div>", (int)union.Left, (int)(pageContents.Doc.CropBox.Height - union.Top), (int)union.Width, (int)union.Height));
          }
          XRect boxRect = para.Rect;
          visualsPrologue.AppendLine(string.Format("<xps:CustomTag xps:Name=\"{4}\" xps:Label=\"Page {2} Text box {3} Properties\" xmlns:xps=\"http://schemas.microsoft.com/xps/2005/06\" xps:RefId=\"{4}\" xps:Weight=\"0\" xps:Remote=\"1\" xps:X=\"{0}\" xps:Y=\"{1}\" xps:Width=\"{2}\" xps:Height=\"{3}\"/>", (int)boxRect.Left, (int)(hit - boxRect.Top), (int)boxRect.Width, (int)boxRect.Height, para.ParaID));

          // Start each new paragraph block.
          stream.Append(currentListType == TagUtils.ListType.None ? "<div" : "<li");

          // Reference the CSS style for the tag.
          stream.Append(String.Format(" class=\"{0}\"", cssNameMap[para.GetLineCSS()]));

          // Complete with the paragraph style
          stream.Append(" style='");
          stream.Append(para.GetParaCSS());

          // Complete with position
          TagUtils.CssMakeTextBoxStyle2(stream, boxRect, pageContents.Doc.CropBox.Height, para.Rotation);

          // Complete with style
          TagUtils.CssMakeTextAlignStyle(stream, para.GetTextAlign(true), false);

          stream.Append('\'');
          stream.AppendLine(">");

          // Write out the content for the block.
          foreach (TextLine line in para.Lines)
          {
            // Get the text for the current line.
            string symbol = line.ListItemPrefix == null ? String.Empty : line.ListItemPrefix;
            string text;
            if (line.ListItemPrefix == null)
            {
              text = line.Text;
            }
            else
            {
              // The list prefix is cut from the line text and output on its own, so it is not
              // written twice.
              text = line.Text.Substring(line.ListItemPrefix.Length);
            }

            // Start a new colour/style block for each line in the block as necessary.
            bool localStyle = line.FontItalic != para.FontItalic || line.FontOblique != para.FontOblique ||
              line.FontWeight != para.FontWeight || line.FontColor != para.FontColor;

            if (localStyle)
            {
              stream.Append("<span style=\"");
              if (line.FontItalic != para.FontItalic || line.FontOblique != para.FontOblique)
              {
                TagUtils.CssMakeFontStyleStyle(stream, line.FontItalic, line.FontOblique, true);
              }
              if (line.FontWeight != para.FontWeight)
              {
                TagUtils.CssMakeFontWeightStyle(stream, line.FontWeight, true);
              }
              if (line.FontColor != para.FontColor)
              {
                TagUtils.CssMakeColorStyle(stream, line.FontColor, true);
              }
              stream.Append("\">");
            }

            // Add the text.
            stream.Append(HttpUtils.HtmlEncode(symbol, false));
            stream.Append(HttpUtils.HtmlEncode(text, false));

            if (localStyle)
            {
              stream.Append("</span>");
            }

            // Start a new line.
            stream.AppendLine(" <br />");
          }

          // End the Html tag.
          stream.AppendLine(currentListType == TagUtils.ListType.None ? "</div>" : "</li>");
        }

        // Pop out of final list when necessary
        if (currentListType != TagUtils.ListType.None)
        {
          stream.AppendLine(TagUtils.GetListTag(currentListType, false));
        }
        if (prevPage != 0)
        {
          if (tables != null)
          {
            AggregateTableBlocks(stream, prevPage);
          }
          stream.Append(visualsPrologue);
          visualsPrologue.Clear();
        }
        if (prevPage != 0)
        {
          stream.AppendLine("</xps:Page>");
        }

        // Wrap it all up.
        stream.AppendLine("</xps:FixedDocument>");
        stream.AppendLine("</body>\r\n</html>");
      }
      finally
      {
        // Both output methods move the current page, so the caller's page and TopDown setting are
        // restored even when an exception is thrown.
        pageContents.Doc.Page = priorPageID;
        pageContents.Doc.TopDown = isTopDown;
      }

      return stream.ToString();
    }

    private void AggregateTableBlocks(StringBuilder stream, int pageID)
    {
      TextBlock currentTableCell;
      int k2;
      TextBlock rowCell;
      int k;
      List<TextBlock> innerPagesTables = null;
      tables.TryGetValue(pageID, out innerPagesTables);

      if (innerPagesTables != null)
      {
        for (k = 0; k < innerPagesTables.Count; k++)
        {
          currentTableCell = innerPagesTables[k];
          stream.AppendLine("<xps:Table>");
          if (currentTableCell.TableColumns != null)
          {
            string style = "Surfer";
            stream.AppendLine(string.Format("<xps:TableGrid URef=\"X={0},Y={1},W={2},H={3}\" Style=\"{4}\">", (int)currentTableCell.Rect.Left, (int)(pageContents.Doc.CropBox.Height - currentTableCell.Rect.Top), (int)currentTableCell.Rect.Width, (int)currentTableCell.Rect.Height, style));
            stream.AppendLine("<xps:Table.Columns Uri=\"TableGrid\" UriQualifier=\"Columns\">");
            string cellText, cellTag;
            foreach (XRectStruct column in currentTableCell.TableColumns)
            {
              stream.AppendLine(string.Format("<xps:TableColumn Uri=\"{0}\" URef=\"X={1},Y={2},W={3},H={4}\" Style=\"{5}\" />", "TableGridColumn", (int)column.Left, (int)(pageContents.Doc.CropBox.Height - column.Top), (int)column.Width, (int)column.Height, style));
            }
            stream.AppendLine("</xps:Table.Columns>");

            for (k2 = 0; k2 < currentTableCell.Kids.Count; k2++)
            {
              rowCell = currentTableCell.Kids[k2];
              cellText = "Page_" + pageID.ToString() + "_TableResult_" + k.ToString() + "_TableGridCell_" + k2.ToString() + "_" + rowCell.Text;
              // The first TableHeaderRows kids are tagged as header cells and the rest as body
              // cells.
              cellTag = k2 < currentTableCell.TableHeaderRows ? "TableGridHeaderCell" : "TableGridCell";
              stream.AppendLine(string.Format("<xps:TextBox>{0}</xps:TextBox>", HttpUtils.HtmlEncode(cellText, false)));
              stream.AppendLine(string.Format("<{0} URef=\"X={1},Y={2},W={3},H={4}\" Style=\"{5}\" />", cellTag, (int)rowCell.Rect.Left, (int)(pageContents.Doc.CropBox.Height - rowCell.Rect.Top), (int)rowCell.Rect.Width, (int)rowCell.Rect.Height, style));
            }
          }
          else
          {
            stream.AppendLine("<xps:TextBox />");
            stream.AppendLine(string.Format("<xps:TableBox Name=\"{0}\" URef=\"X={1},Y={2},W={3},H={4}\" />", "Table_Box", (int)currentTableCell.Rect.Left, (int)(pageContents.Doc.CropBox.Height - currentTableCell.Rect.Top), (int)currentTableCell.Rect.Width, (int)currentTableCell.Rect.Height));
          }
          stream.AppendLine("</xps:Table>");
        }
      }
    }

    public string GetText()
    {
      // Write the document out as text.
      if (paragraphs == null) { return string.Empty; }

      int priorPageID = pageContents.Doc.Page;
      bool isTopDown = pageContents.Doc.TopDown;

      try
      {
        StringBuilder stream = new StringBuilder();

        int count = 1;
        foreach (TextBlock page in docPages)
        {
          stream.AppendLine(String.Format("Page {0}", count++));
          stream.AppendLine();

          page.GetText(stream);

          stream.AppendLine();
          stream.AppendLine();
        }
        return stream.ToString();
      }
      finally
      {
        pageContents.Doc.Page = priorPageID;
        pageContents.Doc.TopDown = isTopDown;
      }
    }

    private sealed partial class HeaderStat
    {
      public string Key;
      public double FontSize;
      public int HtmlLevel;
      public int Index;
      public HeaderStat Parent;
      public List<HeaderStat> Kids = new List<HeaderStat>();
    }
  }
}
