/*
 * Turns a document's text and its images that have alternative text into paragraphs and a tree of
 * text blocks, then writes them out as positioned HTML or as sectioned plain text. AnalyseContent,
 * run directly or through the TextBlocks getter, fills the lines, paragraphs, per-page counts,
 * style classes and block tree that GetHtml and GetText only read. Extraction goes through lazily
 * created text and image operations bound to the current PageContents. Both outputs move the
 * document's current page and restore it and TopDown afterwards.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf9.Atoms;
using WebAlvetor.ABCpdf9.Objects;
using WebAlvetor.ABCpdf9.Tagging;
using WebAlvetor.ABCpdf9.Utils;

namespace WebAlvetor.ABCpdf9.Operations {
	[Category("Component")]
	[Description("Operation to analyse the semantic structure of a document.")]
	internal sealed class SemanticAnalysisOperation {
		/// <summary>
		/// Tolerance passed to both TextParagraph.Adopt and TextParagraph.TryKidnap, so line
		/// grouping and paragraph merging use the same limit.
		/// </summary>
		double MaxIndent = 0.15;
		/// <summary>
		/// Prefix for the generated CSS class names, for example "c1" for body styles and "ch1"
		/// for header styles.
		/// </summary>
		const string sPrefix = "c";

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private PageContents myPageContents;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private TextOperation myTextOperation;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private ImageOperation myImageOperation;

		/// <summary>
		/// Text lines in extraction order, one per non-blank tab cell; GetHtml scans them by line
		/// number to find the extent of a tabbed row.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private List<TextLine> mySortedLines;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private List<TextParagraph> myParas;
		/// <summary>
		/// Paragraph counts for each consecutive run of one page in the sorted paragraph list; the
		/// hierarchy step walks myParas in slices of these sizes.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private List<int> myParaByPage;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private Dictionary<string, string /* css class */> myCSSByStyle;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private List<TextBlock> myTextBlocks;

		#region Constructors

		[Category("Settings")]
		[Description("Default constructor.")]
		public SemanticAnalysisOperation(Doc doc) {
			myPageContents = new PageContents(doc);
		}
		#endregion

		#region Public

		public PageContents PageContents {
			get {
				return myPageContents;
			}
			// A different contents object drops both cached operations so the getters rebuild them
			// for it; assigning the same object keeps them.
			set {
				if (myPageContents != value) {
					myPageContents = value;
					myTextOperation = null;
					myImageOperation = null;
				}
			}
		}

		public TextOperation TextOperation {
			get {
				if (myTextOperation == null) {
					myTextOperation = new TextOperation(myPageContents.Doc);
					myTextOperation.PageContents = myPageContents;
				}
				return myTextOperation;
			}
		}
		public ImageOperation ImageOperation {
			get {
				if (myImageOperation == null) {
					myImageOperation = new ImageOperation(myPageContents.Doc);
					myImageOperation.PageContents = myPageContents;
				}
				return myImageOperation;
			}
		}

		/// <summary>
		/// Runs the full analysis on first read; GetHtml and GetText do not, so they need this or
		/// AnalyseContent first.
		/// </summary>
		public List<TextBlock> TextBlocks {
			get {
				if (myTextBlocks == null)
					AnalyseContent();
				return myTextBlocks;
			}
		}

		public void AnalyseContent(){
			Doc doc = myPageContents.Doc;
			Page [] pages = doc.ObjectSoup.Catalog.Pages.GetPageArrayAll();
			// Each page ID maps to its 1-based position in the page tree, which the paragraph sort
			// uses.
			Dictionary<int /* page tree page id*/, int /* page order 1...*/> pageNumberByPageID = new Dictionary<int, int>();
			for (int i = 0, c = pages.Length; i < c; i++)
				pageNumberByPageID[pages[i].ID] = i + 1;

			#region Extract text
			TextOperation to = TextOperation;
			to.Hyphenation = false;
			// Tabs come out as '\t' so the split below can cut each line into cells.
			to.TabChar = '\t';
			string allText = to.GetText();
			// Empty entries are dropped, so blank lines and the second character of a CRLF pair
			// give no element; the position tracking below skips them in allText.
			string [] lines = allText.Split(new char [] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
			int beginLinePos = 0;
			int tabs, tabBegin, tabEnd, tabCount, ptr;
			string tab;
			
			Dictionary<string, XFont[]> fontsByName = new Dictionary<string, XFont[]>();
			mySortedLines = new List<TextLine>();
			for (int i = 0; i < lines.Length; i++) {

				string [] tabs2 = lines[i].Split(new char [] { '\t' });
				int[] tabBegins = new int [tabs2.Length];
				int[] tabEnds = new int [tabs2.Length];
                tabCount = tabs2.Length;
				// First pass measures leading and trailing whitespace or U+FFFD per cell and
				// counts only cells with other content: "  x " gives begin 2 and end 1, while "
				// " gives begin 3, end 0 and lowers tabCount.
				for (tabs = 0; tabs < tabs2.Length; tabs++) {
					tab = tabs2[tabs];
					tabBegin = 0;
					tabEnd = 0;
					for (ptr = 0; ptr < tab.Length; ptr++) {
						if (!char.IsWhiteSpace(tab[ptr]) && tab[ptr]!= '\uFFFD')
							break;
						tabBegin++;
					}
					for (ptr = tab.Length - 1; ptr >= tabBegin; ptr--) {
						if (!char.IsWhiteSpace(tab[ptr]) && tab[ptr] != '\uFFFD')
							break;
						tabEnd++;
					}
					tabBegins[tabs] = tabBegin;
					tabEnds[tabs] = tabEnd;
					if (tabBegin + tabEnd >= tab.Length){
						tabCount--; // don't count whitespace as a "real" tab
					}
				}
                int tabPtr = 0;
				// Second pass makes a TextLine only for non-blank cells, with tabPtr as its index
				// among them and beginLinePos + tabBegin as the offset of its trimmed text in
				// allText.
				for (tabs = 0; tabs < tabs2.Length; tabs++) {
					tab = tabs2[tabs];
					tabBegin = tabBegins[tabs];
					tabEnd = tabEnds[tabs];
					string text = (tabBegin + tabEnd < tab.Length) ? tab.Substring(tabBegin, tab.Length - tabEnd - tabBegin) : null;
					TextLine line = text != null ? new TextLine(fontsByName, to, i, tabPtr, tabCount, text, beginLinePos + tabBegin) : null;
					if(line != null){
						tabPtr++;
					}
					// For "ab\tc\r\nd", cell "ab" starts at 0, the tab moves the position to 3
					// where "c" starts, it then reaches 4, and the CRLF skip takes it to 6 where
					// "d" begins.
					beginLinePos += tab.Length;
					if (tabs != tabs2.Length - 1) {
						beginLinePos++;
					}
					if (line != null){
						mySortedLines.Add(line);
					}
				}
				// Steps over the line breaks and blank lines the split removed.
				while (beginLinePos < allText.Length && (allText[beginLinePos] == '\r' || allText[beginLinePos] == '\n'))
					beginLinePos++;
			}
			#endregion

			#region Extract images
			myParas = new List<TextParagraph>();
			TextParagraph para = null;
			foreach (TextLine line in mySortedLines) {
				// A line joins the current paragraph if Adopt accepts it, else starts a new one;
				// ParaID is the index at creation and breaks ties in the sort.
				if (para == null || !para.Adopt(line, MaxIndent)) {
					para = new TextParagraph(line);
					para.ParaID = myParas.Count;
					myParas.Add(para);
				}
			}
			ImageOperation images = ImageOperation;
			images.IncludeAll = false;
			int lineID = lines.Length;
			foreach (ImageProperties imageProperty in images.GetImageProperties()) {
				// Only images with non-empty alternative text become content, each rendition as
				// its own one-line paragraph numbered after the text lines.
				string alt = Atom.GetText(imageProperty.PixMap.Resolve(Atom.GetItem(imageProperty.PixMap.Atom, Need.AsName)));
				if (alt != null && alt.Length > 0) {
					foreach (ImageRendition imageRendition in imageProperty.Renditions) {
						// Mapping the unit square's corners through the rendition matrix gives the
						// rectangle the image covers.
						XPoint[] points = new XPoint[] { new XPoint(0, 0), new XPoint(1, 1) };
						imageRendition.Matrix.TransformPoints(points);
						XRect imageRect = XRect.FromPoints(points);
						TextParagraph imagePara = new TextParagraph(new TextLine(lineID++, imageRendition.PageID, imageRendition.StreamID, imageRendition.StreamOffset, imageProperty.PixMap, imageRect, alt));
						imagePara.ParaID = myParas.Count;
						myParas.Add(imagePara);
					}
				}
			}
			#endregion

			#region Order pages
			// Orders by page position, then creation order; image paragraphs were appended last,
			// so on each page they follow the text.
			myParas.Sort( delegate(TextParagraph a, TextParagraph b){
				int comp = pageNumberByPageID[a.PageID] - pageNumberByPageID[b.PageID];
				if (comp == 0)
					comp = a.ParaID - b.ParaID;
				return comp;
			});
			#endregion

			#region AbsorbParagraphs
			{
				// bucket sort by page index
				myParaByPage = new List<int>();
				// A cId of 0 means no page seen yet; page IDs 5, 5, 9 give counts [2, 1], and no
				// paragraphs give no entries.
				int cId = 0, cc = 0;
				foreach (TextParagraph par in myParas) {
					if (cId == 0)
						cId = par.PageID;
					if (par.PageID == cId) {
						cc++;
					} else {
						myParaByPage.Add(cc);
						cId = par.PageID;
						cc = 1;
					}
				}
				if (cc > 0)
					myParaByPage.Add(cc);

				// Passes repeat until every index is in the set; with zero or one paragraph none
				// run. A failed TryKidnap, or any attempt at i = 1, adds i; a success at i > 1
				// removes i - 1 so it is tried again next pass. Index 0 never leaves the set, and
				// no paragraph is removed from myParas here.
				HashSet<int> removeIndexes = new HashSet<int>();
				removeIndexes.Add(0); // always remove the first
				while (removeIndexes.Count < myParas.Count) {
					for (int i = 1; i < myParas.Count; i++) {
						if (removeIndexes.Contains(i))
							continue; // already removed.
						TextParagraph kidnapper = myParas[i - 1];
						TextParagraph victim = myParas[i];
						if (TextParagraph.TryKidnap(kidnapper, victim, MaxIndent) && i > 1) {
							removeIndexes.Remove(i - 1);
						} else {
							removeIndexes.Add(i);
						}
					}
				}
			}
			#endregion

			#region Enumerate Styles
			myCSSByStyle = new Dictionary<string, string>();
			Dictionary<string, int> counts = new Dictionary<string, int>();
			HashSet<string> bodyStyles = new HashSet<string>();
			foreach (TextParagraph para2 in myParas) {
				int cc = 0;
				// Characters are summed per CSS text; a style used by any paragraph of more than
				// ArbitraryMaxLinesInHeader lines counts as a body style.
				string css = para2.GetTextCSS();
				counts.TryGetValue(css, out cc);
				counts[css] = cc + para2.Characters;
				if (para2.Lines.Count > TagUtils.ArbitraryMaxLinesInHeader) {
					bodyStyles.Add(css);
				}
			}
			List<KeyValuePair<string /* css */, int /* count */>> sorted = new List<KeyValuePair<string, int>>(counts.Count);
			foreach (KeyValuePair<string /* css */, int /* count */> kv in counts) {
				sorted.Add(kv);
			}
			// Sorted by descending character count, body styles become c1, c2, … and the rest ch1,
			// ch2, …: A (500, body), B (80) and C (40, body) give c1, ch1 and c2.
			sorted.Sort(delegate(KeyValuePair<string, int> a, KeyValuePair<string, int> b) {
				return b.Value - a.Value;
			});
			int cls = 1;
			int hcls = 1;
			foreach (KeyValuePair<string /* css */, int /* count */> kv in sorted) {
				if (!bodyStyles.Contains(kv.Key)) {
					myCSSByStyle[kv.Key] = sPrefix + "h" + hcls;
					hcls++;
				} else {
					myCSSByStyle[kv.Key] = sPrefix + cls;
					cls++;
				}
			}
			#endregion

			myTextBlocks = new List<TextBlock>();
			#region Build Paragraph Hierarchy
			{
				// Start index in myParas of the current page's slice of cut paragraphs.
				int active = 0;
				foreach (int cut in myParaByPage) {
					List<TextBlock> currDepth = new List<TextBlock>();
					List<TextBlock> blocks = TextBlock.FromParas(myParas, active, cut);
					// Rotation comes from the first block's page, or 0 with no blocks; the flag
					// for new containers starts opposite to isHoriz and flips each depth.
					Page page = blocks.Count > 0 ? myPageContents.Doc.ObjectSoup[blocks[0].PageID] as Page : null;
					int rotation = (page != null) ? page.Rotation : 0;
					bool isHoriz = (rotation == 0) || (rotation == 180);
					bool rotate = !isHoriz;
					bool stensils = true;
					bool preferLeft = true;
					int depth = 0;
					// Each depth groups the blocks into containers; the loop ends at the second
					// depth whose grouping does not lower the count.
					while(true) {
						depth++;
						List<TextBlock> prevDepth = new List<TextBlock>(blocks);
						int done = 0;
						int pdone = 0;
						int started = 0;
						TextBlock currKid = new TextBlock(rotate);
						currDepth.Add(currKid);
						while (true){
							bool appended = false;
							// Skips parented blocks, moving started past a leading run of them,
							// and stops at the first block currKid adopts; with stencils on, the
							// previous depth's blocks go to Adopt.
							for(int i = started, c = blocks.Count; i < c; i++){
								TextBlock leftOver = blocks[i];
								if (leftOver.Parent != null) {
									if (!appended) {
										started = i + 1;
									}
									continue;
								}
								appended = true;
								if (currKid.Adopt(leftOver, stensils ? prevDepth : null)) {
									done++;
									break;
								}
							}
							if (blocks.Count == done)
								break;
							// A pass with no adoption opens a new container for the remaining
							// blocks.
							if (done == pdone) {
								// start new currKid
								currKid = new TextBlock(rotate);
								currDepth.Add(currKid);
							}
							pdone = done;
						}
						// The first time grouping fails to reduce the count only turns stencils
						// off; the second time ends the loop.
						if (currDepth.Count >= blocks.Count) {
							if(!stensils)
								break;
							stensils = false;
						}
						blocks = new List<TextBlock>();
						foreach(TextBlock curr in currDepth){
							#region demote spurious kid aggregators
							// Only at the first depth, a container of several kids with none
							// having more than one tab cell is dissolved and its kids return
							// unparented.
							if(preferLeft && curr.Kids != null && curr.Kids.Count > 1){
								bool haveTabs = false;
								foreach(TextBlock sibling in curr.Kids) {
									haveTabs = haveTabs || sibling.TabCount > 1;
									if(haveTabs)
										break;
								}
								if(!haveTabs) {
									foreach(TextBlock kid in curr.Kids){
										kid.Parent = null;
									}
									blocks.AddRange(curr.Kids);
									continue;
								}
							}
							#endregion
							TextBlock doomedKid = curr;
							#region WrapChild
							// A one-kid container is replaced by its kid.
							if (doomedKid.Kids != null && doomedKid.Kids.Count == 1) {
								doomedKid = curr.Kids[0];
								doomedKid.Parent = null;
							}
							#endregion
							blocks.Add(doomedKid);
						}
						currDepth = new List<TextBlock>();
						rotate = !rotate;
						preferLeft = false;
					}
					active += cut;
					// build page level container
					TextBlock child = new TextBlock(blocks, isHoriz);
					// Directions start from TagUtils defaults: rotation 90 flips top-down, 180
					// flips both, 270 flips left-right.
					bool topDownSave = TagUtils.ReadingDirectionTopDown;
					bool leftRightSave = TagUtils.ReadingDirectionLeftRight;
					if (rotation == 90) {
						topDownSave = !topDownSave;
					}
					if (rotation == 180) {
						topDownSave = !topDownSave;
						leftRightSave = !leftRightSave;
					}
					if (rotation == 270) {
						leftRightSave = !leftRightSave;
					}
					child.Sort(leftRightSave /* left to right */, topDownSave /* top down */);
					myTextBlocks.Add(child);
				}
			}
			#endregion
		}

		public string GetHtml(){
			if (myParas == null || myTextBlocks == null)
				return string.Empty;

			#region save env
			// Saved here and restored in the finally block, since writing moves doc.Page to each
			// paragraph's page.
			Doc doc = myPageContents.Doc;
			int page = doc.Page;
			bool topDown = doc.TopDown;
			#endregion

			try {
				#region Write Headers
				StringBuilder writer = new StringBuilder("<html>");
				writer.AppendLine();
				writer.AppendLine("<head>");
				writer.AppendLine("<style>");
				foreach (KeyValuePair<string /* css */, string /* cls */> kv in myCSSByStyle) {
					writer.Append(".");
					writer.Append(kv.Value);
					writer.Append("{");
					writer.Append(kv.Key);
					writer.AppendLine("}");
				}
				
				#region Measure Pages 
				// Page 1's crop box, cut to integers, sets the default body size; pages of another
				// size get inline width and height.
				doc.PageNumber = 1;
				int width = (int)doc.CropBox.Width;
				int height = (int)doc.CropBox.Height;
				writer.AppendLine(string.Format("body{{ margin: 0; position: relative; width: {0}px; height: {1}px; }}", width, height));
				#endregion

				writer.AppendLine("</style>");
				writer.AppendLine("</head>");
				writer.AppendLine("<body>");

				#endregion

				#region Write Paras
				int curPage = 0;
				StringBuilder bufferedWriter = new StringBuilder();
				int curLineNum = -1;
				TagUtils.ListType curList = TagUtils.ListType.None;
				List<TextParagraph> focus = myParas;
				// Paragraphs come in block-tree order, not myParas order.
				TextBlock root = new TextBlock(myTextBlocks, true);
				focus = root.GetTextParagraphs(new List<TextParagraph>());
				#region Write Paras body
				foreach (TextParagraph para in focus) {
					#region Output html for changed pages
					// On a page change the previous page's buffered outlines and row markers are
					// flushed and its body closed before a new one opens.
					if (curPage != para.PageID) {
						if (curPage != 0){
							writer.Append(bufferedWriter);
							bufferedWriter.Clear();
						}
						if (curPage != 0)
							writer.AppendLine("</body></html>");
						curPage = para.PageID;
						doc.Page = para.PageID;
						#region measure page
						if ((int)doc.CropBox.Width == width && (int)doc.CropBox.Height == height) {
							writer.AppendLine(string.Format("<body>"));
						} else {
							writer.AppendLine(string.Format("<body style='width: {0}px; height: {1}px;'>", (int)doc.CropBox.Width, (int)doc.CropBox.Height));
						}
						#endregion measure page
						foreach (TextBlock tb in myTextBlocks) {
							if (tb.PageID == curPage) {
								TagUtils.MakeHtmlOutlines(bufferedWriter, tb, height, 0, tb.Depth);
							}
						}
					}
					#endregion

					#region Output list and table content as needed
					// Leaving a list closes its tag and entering one opens the new tag, so
					// consecutive items share one list element.
					if (curList != para.ListType) {
						writer.AppendLine(TagUtils.GetListTag(curList, false));
						curList = para.ListType;
						if (curList != TagUtils.ListType.None) {
							writer.AppendLine(TagUtils.GetListTag(curList, true));
						}
					}

					// For the first paragraph of a tabbed row, all cells of that line are unioned
					// into one 'bline' rectangle; mySortedLines is in line order, so the scan
					// stops past it.
					if (para.Lines.Count > 0 && curLineNum != para.Lines[0].LineNumber && para.Lines[0].TabCount > 1) {
						curLineNum = para.Lines[0].LineNumber;
						XRect lineRect = new XRect();
						foreach (TextLine line in mySortedLines){
							if(line.LineNumber == curLineNum)
								lineRect.Union(line.Rect);
							if (line.LineNumber > curLineNum)
								break;
						}
						bufferedWriter.AppendLine(string.Format("<div class='bline' style='left: {0}px; top: {1}px; width: {2}px; height: {3}px'></div>",
							(int)lineRect.Left, (int)(doc.CropBox.Height - lineRect.Top), (int)lineRect.Width, (int)lineRect.Height));
					}
                    #endregion

					#region Paragraph
					XRect r = para.Rect;
					bufferedWriter.AppendLine(string.Format("<!-- {0} -->", (int)r.Left, (int)(height - r.Top), (int)r.Width, (int)r.Height, para.ParaID));

					writer.Append((curList == TagUtils.ListType.None) ? "<div" : "<li");
					writer.Append(string.Format(" class='{0}' alt=''", myCSSByStyle[para.GetTextCSS()]));
					writer.Append(" style='");
					TagUtils.CssMakeTextBoxStyle2(writer, r, doc.CropBox.Height, para.Rotation);
					TagUtils.CssMakeTextAlignStyle(writer, para.GetTextAlign(true), false);
					writer.Append('\'');
                    

					writer.AppendLine(">");
					#endregion

					#region Lines
					foreach (TextLine line in para.Lines){
						// A list prefix is taken as the leading part of Text and split off; both
						// parts are HTML-encoded.
						string prefix = (line.ListItemPrefix == null) ? string.Empty : line.ListItemPrefix;
						string body = (line.ListItemPrefix == null) ? line.Text : line.Text.Substring(line.ListItemPrefix.Length);

						// A span appears only when the line's font style, weight or color differs
						// from its paragraph's, and carries only those properties.
						bool spanCSS = line.FontItalic != para.FontItalic || line.FontOblique != para.FontOblique || line.FontWeight != para.FontWeight || line.FontColor != para.FontColor;
						if(spanCSS){
							writer.Append("<span style='");
							if (line.FontItalic != para.FontItalic || line.FontOblique != para.FontOblique) {
								TagUtils.CssMakeFontStyleStyle(writer, line.FontItalic, line.FontOblique, true);
							}
							if(line.FontWeight != para.FontWeight){
								TagUtils.CssMakeFontWeightStyle(writer, line.FontWeight, true);
							}
							if (line.FontColor != para.FontColor) {
								TagUtils.CssMakeColorStyle(writer, line.FontColor, true);
							}
							writer.Append("'>");
						}
						writer.Append(HttpUtils.HtmlEncode(prefix, false));
						writer.Append(HttpUtils.HtmlEncode(body, false));
						if(spanCSS)
							writer.Append("</span>");
						writer.AppendLine("<br />");
					}
					#endregion

					writer.AppendLine((curList == TagUtils.ListType.None) ? "</div>": "</li>");
				}
				#endregion
				// Closes a list still open after the last paragraph, then flushes the last page's
				// buffered markup.
				if (curList != TagUtils.ListType.None) {
					writer.AppendLine(TagUtils.GetListTag(curList, false));
				}
				if (curPage != 0) {
					writer.Append(bufferedWriter);
					bufferedWriter.Clear();
				}
				if (curPage != 0)
					writer.AppendLine("</body>");
				#endregion

				#region Write Footer
				writer.AppendLine("</body>");
				writer.AppendLine("</html>");
				#endregion

				return writer.ToString();
			} finally {
				#region restore env
				doc.Page = page;
				doc.TopDown = topDown;
				#endregion
			}
		}

		public string GetText() {
			if (myParas == null)
				return string.Empty;

			#region save env
			Doc doc = myPageContents.Doc;
			int page = doc.Page;
			bool topDown = doc.TopDown;
			#endregion

			try {
				StringBuilder writer = new StringBuilder();
				int ct = 1;
				foreach (TextBlock chunk in myTextBlocks) {
					// Each top-level block, one per page run, goes under a numbered section
					// heading.
					writer.AppendLine(string.Format("*****[Doc Section #{0}]*****", ct++));
					writer.AppendLine();
					chunk.GetText(writer);
					writer.AppendLine();
					writer.AppendLine();
				}
				return writer.ToString();
			} finally {
				doc.Page = page;
				doc.TopDown = topDown;
			}
		}

		#endregion
	}
}
