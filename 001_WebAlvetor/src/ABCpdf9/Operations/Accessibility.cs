/*
 * Tags a PDF document for accessibility. Semantic analysis groups the text into paragraphs, and
 * each paragraph's text runs and images get marked-content IDs counted per page or form XObject.
 * The content streams are then rewritten to carry those marks, and a structure tree with a parent
 * tree is added to the catalog. ContentRewriter replays each page's operator list, read from
 * per-page XML, and hands operators to overridable hooks while tracking per-stream progress.
 * ClipPath turns a path string of M, L, C and Z commands into a GDI+ path with Y flipped against
 * the page height, and ClipState chains these paths into nested clip regions.
 */
namespace WebAlvetor.ABCpdf9.Operations
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Text;
	using System.Xml;
	using WebAlvetor.ABCpdf9.Objects;
	using Internal = WebAlvetor.ABCpdf14.Internal;

	/// <summary>
	/// Tags a document and makes it accessible.
	/// </summary>
	/// <remarks><para>Creates an <b>AccessibilityOperation</b> object.</para>
	/// <para>When the <see cref="MakeAccessible" /> function is called, the 
	/// document or its pages are tagged and the tags are added to the document.</para>
	/// <para>A tagged document includes text and images that are more likely to
	/// be accessed and handled properly by sight impaired readers.</para>
	/// <para>Very few PDF files originate as tagged PDF documents, and so was
	/// tagging is required, it must occur within ABCpdf.</para>
	/// <para>The <see cref="Block.Alt" /> property can be used to set the alt
	/// text for a figure block, where figure blocks are added with the <b>Block</b>
	/// methods of <see cref="Doc" />, or as part of the creation of an HTML rendering
	/// tool.</para>
	/// </remarks>
	[Category("Component")]
	[Description("Operation to tag a document and make it accessible.")]
	public sealed class AccessibilityOperation
	{
		/// <summary>
		/// Source of the page contents, text operation and text blocks that MakeAccessible tags;
		/// every property below forwards to it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		SemanticAnalysisOperation		semanticAnalysis	=	null;
		/// <summary>
		/// Default constructor.
		/// </summary>
		/// <remarks>
		/// <para>Creates an <b>AccessibilityOperation</b> object that may be used
		/// to tag a document.</para>
		/// </remarks>
		/// <param name="doc">A reference to a <see cref="Doc" />
		/// object to be processed by this operation.</param>
		/// <example>
		/// <para>To tag a document, reading text and images:</para>
		/// <code language="cs">
		/// using (Doc doc = new Doc())
		/// {
		///		doc.Read( @"E:\ABCpdf Test Files\In\Bookmarks_21-07-2018_14-48-23.pdf" );
		/// 
		///		AccessibilityOperation op = new AccessibilityOperation(doc);
		///		op.MakeAccessible();
		///		doc.Save( @"E:\ABCpdf Test Files\Out\test.pdf" );
		/// }</code>
		/// <code language="vb">Dim doc As New Doc()
		/// doc.Read("E:\ABCpdf Test Files\In\Bookmarks_21-07-2018_14-48-23.pdf")
		/// 
		/// Dim op As AccessibilityOperation = New AccessibilityOperation(doc)
		/// op.MakeAccessible()
		/// doc.Save("E:\ABCpdf Test Files\Out\test.pdf")
		/// doc.Dispose()</code>
		/// </example>
		[Category("Settings")]
		[Description("Default constructor.")]
		public AccessibilityOperation(Doc doc)
		{
			// Created first because the next two lines reach PageContents and TextOperation
			// through it. Colour is then included in the analysed contents, and clipped text is
			// turned off, before any tagging runs.
			semanticAnalysis = new SemanticAnalysisOperation(doc);
			this.PageContents.IncludeColor = true;
			this.TextOperation.ShowClippedText = false;
		}
		/// <summary>
		/// The page contents to analyze.
		/// </summary>
		public PageContents PageContents
		{
			get { return semanticAnalysis.PageContents; }
			// Assigns only when the value differs, so setting the same contents again leaves the
			// analysis untouched.
			set { if (semanticAnalysis.PageContents != value) semanticAnalysis.PageContents = value; }
		}
		/// <summary>
		/// Replacing the analysis also changes what PageContents and TextOperation return.
		/// </summary>
		internal SemanticAnalysisOperation	SemanticAnalysisOperation	{get {return semanticAnalysis;}	set {if (semanticAnalysis != value) semanticAnalysis = value;}}
		internal TextOperation				TextOperation				{get {return semanticAnalysis.TextOperation;}}
		/// <summary>
		/// Tags the document.
		/// </summary>
		public void		MakeAccessible()
		{
			TextOperation		to	=	semanticAnalysis.TextOperation;
			Doc					doc	=	to.PageContents.Doc;

			// Each paragraph found here becomes one structure element below.
			TextBlock						textBlock		=	new TextBlock(semanticAnalysis.TextBlocks, true);
			List<TextParagraph>				textParagraphs	=	textBlock.GetTextParagraphs(new List<TextParagraph>());
			List<List<TaggedTextItem>>		tagged			=	new List<List<TaggedTextItem>> ();
			// Maps a content-stream position (stream ID and offset) to the tagged items that start
			// there; it is handed to the rewriter.
			Dictionary<StreamRef, List<TaggedTextItem>> partials	=	new Dictionary<StreamRef, List<TaggedTextItem>>();
			// streamToMap maps a page or form XObject ID to its next free MCID; streamToPage maps
			// a stream ID to the page or XObject that owns its MCIDs.
			SortedDictionary<int, int>		streamToMap		=	new SortedDictionary<int, int>();
			SortedDictionary<int, int>		streamToPage	=	new SortedDictionary<int, int>();
			// actStream is the stream whose MCIDs are being counted, 0 before any; actMax holds
			// that stream's owning page or XObject ID, under which its count is saved.
			int								actStream		=	0;
			// Every text operator that falls in some paragraph fragment; each FinishCreate call
			// receives the whole set.
			HashSet<DrawTextOperator>		structured		=	new HashSet<DrawTextOperator>();
			int								actPage;
			int								actMax			=	0;

			// Running MCID for the current owner. AddMCID saves and reloads it on each stream
			// change, so numbering is per page or XObject rather than document-wide.
			int								mcid			=	0;
			foreach (TextParagraph paragraph in textParagraphs)
			{
				List<TaggedTextItem>		actTagged		=	new List<TaggedTextItem>();
				tagged.Add(actTagged);
				PartialDrawTextOperator		actPartial		=	null;

				foreach (TextLine line in paragraph.Lines)
				{
					if (line.Fragments != null)
					{
						foreach (TextFragment fragment in line.Fragments)
						{
							structured.Add(fragment.DrawTextOperator);
							// A fragment the open operator refuses (Add returns false) closes that
							// operator into this paragraph's list, and a new one is started for
							// the fragment.
							if (actPartial != null && !actPartial.Add(fragment))
							{
								actTagged.Add(actPartial);
								actPartial	=	null;
							}
							if (actPartial == null)
							{
								actPartial	=	new PartialDrawTextOperator(to);
								actPartial.Add(fragment);
								// Only a change of stream touches the MCID bookkeeping;
								// consecutive operators in one stream share the counter.
								if (actPartial.StreamID != actStream)
								{
									AddMCID(streamToMap, streamToPage, ref actStream, ref actMax, ref mcid, actPartial.StreamID, actPartial.PageOrXObjectID);
								}

								// Each new partial operator takes the next MCID, so one
								// marked-content sequence covers every fragment it accepts.
								actPartial.Mcid	=	mcid++;

								// Several items can start at the same stream position, so they are
								// collected in a list under that position.
								StreamRef	streamRef	=	new StreamRef(fragment.StreamID, fragment.StreamOffset);
								List<TaggedTextItem>	actPartials;
								if (!partials.TryGetValue(streamRef, out actPartials))
								{
									actPartials	=	new List<TaggedTextItem>();
									partials[streamRef]	=	actPartials;
								}
								actPartials.Add(actPartial);
							}
						}
					}
					if (line.PixMap != null)
					{
						if (line.StreamID != actStream)
						{
							// An image's MCIDs belong to its form XObject when its stream is one,
							// otherwise to its page.
							actPage	=	TagUtils.IsFormXObject(doc, line.StreamID) ? line.StreamID : line.PageID;
							AddMCID(streamToMap, streamToPage, ref actStream, ref actMax, ref mcid, line.StreamID, actPage);
						}
						StreamRef				streamRef		=	new StreamRef(line.StreamID, line.StreamOffset);
						DrawImageOperator		imageOp			=	new DrawImageOperator(doc, line.PageID, line.StreamID, mcid++, line.PixMap, line.Text);

						List<TaggedTextItem>	op			=	new List<TaggedTextItem>();
						op.Add(imageOp);
						actTagged.Add(imageOp);
						// The image replaces any list already stored at its stream position rather
						// than being appended to it.
						partials[streamRef]	=	op;
					}
				}
				// The last open partial operator of a paragraph is only added here, after all
				// lines are read.
				if (actPartial != null)
				{
					actTagged.Add(actPartial);
				}
			}
			// AddMCID saves a count only when switching away, so the last stream's count is saved
			// here; skipped when no stream was met.
			if (actStream != 0)
			{
				streamToMap[actMax]	=	mcid;
			}

			// FinishCreate runs only after every paragraph is built, so each call sees the
			// complete structured set.
			foreach (List<TaggedTextItem> taggedList in tagged)
			{
				foreach (object op in taggedList)
				{
					PartialDrawTextOperator		pdto	=	op as PartialDrawTextOperator;
					if (pdto != null)
					{
						pdto.FinishCreate(structured);
					}
				}
			}

			// These text-showing and text-spacing operators are not passed to the rewriter's
			// per-operator hook; see ContentRewriter.Rewrite.
			HashSet<string>					skip		=	new HashSet<string>(new string[] {"TJ", "Tj", "Tc", "Tw", "Tz"});
			TaggingContentRewriter			tagging		=	new TaggingContentRewriter(to.PageContents, skip);
			tagging.Partials						=	partials;
			tagging.StreamIDToPageOrXObjectID		=	streamToPage;
			tagging.Rewrite();

			// Each rewritten stream's data is replaced with the new text and compressed again; IDs
			// that are not stream objects are skipped.
			foreach (KeyValuePair<int, StringBuilder>	kv in tagging.StringBuilders)
			{
				StreamObject	stream	=	to.PageContents.Doc.ObjectSoup[kv.Key] as StreamObject;
				if (stream != null)
				{
					stream.ClearData();
					stream.SetText(kv.Value.ToString());
					stream.Compress();
				}
			}
			
			// Owners are numbered in ascending ID order, since the map is sorted. Each gets
			// StructParents equal to its index, which is also its parent-tree key. Example: owners
			// 10 and 20 get 0 and 1. The List argument is only a capacity, so each kid list starts
			// empty.
			List<List<int>>	kidLists	=	new List<List<int>>();
			SortedDictionary<int, int>	actToKids		=	new SortedDictionary<int, int>();
			foreach (KeyValuePair<int, int> mcidMax in streamToMap)
			{
				int		pageID			=	mcidMax.Key;
				doc.SetInfo(pageID, "StructParents", kidLists.Count);
				actToKids[pageID]	=	kidLists.Count;
				kidLists.Add(new List<int>(mcidMax.Value));
			}
			// The root starts with an empty K array, which is overwritten once all element
			// references are known.
			int		structTreeRootID	=	doc.AddObject("<</K [] /Type/StructTreeRoot>>");
			StringBuilder	kidsStrB	=	new StringBuilder("[");

			foreach (List<TaggedTextItem> taggedItemList in tagged)
			{
				// A paragraph whose lines had neither fragments nor an image yields no element.
				if (taggedItemList.Count == 0)
				{
					continue;
				}
				// A paragraph holding exactly one image becomes a Figure element; anything else,
				// including an image mixed with text, becomes a P element.
				DrawImageOperator	imageOp	=	(taggedItemList.Count == 1) ? taggedItemList[0] as DrawImageOperator : null;
				int					elemID	=	0;
				int					actPageID	=	0;
				StringBuilder		mcrStrB	=	new StringBuilder();

				if (imageOp == null)
				{
					elemID			=	doc.AddObject("<</Type/StructElem /S/P /K []>>");
					
					mcrStrB.Append('[');
					foreach (TaggedTextItem op in taggedItemList)
					{
						actPageID	=	op.PageID;
						int		pxid		=	op.XObjectID;
						// Items inside a form XObject need a marked-content reference naming the
						// page and the XObject stream; page content is referenced by its bare
						// MCID.
						if (pxid > 0)
						{
							mcrStrB.AppendLine("<</Type/MCR /Pg");	
							mcrStrB.AppendLine(" " + op.PageID.ToString() + " 0 R /MCID");
							mcrStrB.AppendLine(op.Mcid.ToString());
							mcrStrB.Append("/Stm ");
							mcrStrB.Append(pxid.ToString());
							mcrStrB.AppendLine(" 0 R>>");
						}
						else
						{
							mcrStrB.AppendLine(op.Mcid.ToString());
						}
						// The element is appended to the kid list of the page or XObject that owns
						// this MCID, building that owner's parent-tree array.
						int		op2Index	=	actToKids[op.PageOrXObjectID];
						kidLists[op2Index].Add(elemID);
					}
					mcrStrB.Append(']');
				}
				else
				{
					actPageID	=	imageOp.PageID;
					// The dictionary is created with an empty Alt, which is then overwritten with
					// the image's text.
					elemID			=	doc.AddObject("<</Type/StructElem /S/Figure/Alt ()>>");
					doc.SetInfo(elemID, "Alt", imageOp.Alt);

					int		imageOpPageOrXObjectID	=	imageOp.PageID;
					if (TagUtils.IsFormXObject(doc, imageOp.StreamID))
					{
						imageOpPageOrXObjectID	=	imageOp.StreamID;

						mcrStrB.Append("<</Type/MCR /Pg ");	
						mcrStrB.Append(imageOp.PageID.ToString() + " 0 R /MCID ");
						mcrStrB.Append(imageOp.Mcid.ToString());
						mcrStrB.Append(" /Stm ");
						mcrStrB.Append(imageOp.StreamID.ToString());
						mcrStrB.Append(" 0 R>>");
					}
					else
					{
						mcrStrB.AppendLine(imageOp.Mcid.ToString());
					}
					int		op3Index	=	actToKids[imageOpPageOrXObjectID];
					kidLists[op3Index].Add(elemID);
				}
				// Each element points back to the root through P. Its page is that of the last
				// item handled, so a paragraph spanning pages is given its final page.
				kidsStrB.Append(String.Format("{0} 0 R ", elemID));
				doc.SetInfo(elemID, "K", mcrStrB.ToString());
				doc.SetInfo(elemID, "P", structTreeRootID);
				doc.SetInfo(elemID, "1-based.Pg", actPageID);
			}
			kidsStrB.Append(']');
			doc.SetInfo(structTreeRootID, "K", kidsStrB.ToString());

			int		parentTreeID	=	doc.AddObject("<</Nums[]>>");
			doc.SetInfo(structTreeRootID, "ParentTree", parentTreeID);

			// One past the highest StructParents value assigned above.
			doc.SetInfo(structTreeRootID, "ParentTreeNextKey", kidLists.Count);
			StringBuilder	numsStrB	=	new StringBuilder("[");

			// Each Nums pair is a StructParents index followed by a reference to a new array
			// holding one element reference per tagged item of that owner. Example: index 0 with
			// kids 12, 12 and 15 becomes "0 N 0 R", where N is the array object [12 0 R 12 0 R 15
			// 0 R].
			for (int kidIndex = 0; kidIndex < kidLists.Count; kidIndex++)
			{
				List<int>		kidList		=	kidLists[kidIndex];
				StringBuilder	sb			=	new StringBuilder("[");
				foreach (int kid in kidList)
				{
					sb.Append(String.Format("{0} 0 R ", kid));
				}
				sb.Append(']');
				int				kidListID	=	doc.AddObject(sb.ToString());

				numsStrB.Append(String.Format("{0} {1} 0 R ", kidIndex, kidListID));
			}
			numsStrB.Append(']');
			doc.SetInfo(parentTreeID, "Nums", numsStrB.ToString());
			// A default language is set only when the catalog carries none.
			if (doc.GetInfo(doc.Root, "Lang") == string.Empty)
			{
				doc.SetInfo(doc.Root, "Lang", "(EN)");
			}
			// Marked set to true, together with the StructTreeRoot entry, makes the catalog
			// declare the document tagged.
			doc.SetInfo(doc.Root, "MarkInfo/Marked", "true");
			doc.SetInfo(doc.Root, "StructTreeRoot", structTreeRootID);
		}

		/// <summary>
		/// Switches MCID counting to a new stream. It saves the running MCID under the old stream's
		/// owner when there was one, and maps the new stream to its owner, where the first mapping
		/// wins. It then reloads that owner's saved count, or 0 for a new owner. The caller passes
		/// actMax as currentPage and mcid as currentMcidMax. Example: page 10 reaches 3, page 20
		/// starts at 0, and returning to page 10 resumes at 3.
		/// </summary>
		static void	AddMCID(IDictionary<int, int> streamToMcidMax, IDictionary<int, int> streamToPage, ref int currentStreamID, ref int currentPage, ref int currentMcidMax, int inNewStreamID, int inNewPage)
		{
			if (currentStreamID != 0)
			{
				streamToMcidMax[currentPage]	=	currentMcidMax;
			}
			currentStreamID	=	inNewStreamID;
			if (!streamToPage.TryGetValue(currentStreamID, out currentPage))
			{
				currentPage	=	inNewPage;
				streamToPage[currentStreamID]	=	currentPage;
			}
			if (!streamToMcidMax.TryGetValue(currentPage, out currentMcidMax))
			{
				currentMcidMax		=	0;
				streamToMcidMax[currentPage]	=	0;
			}
		}
	}
	/// <summary>
	/// One clip, held as path text, optional transform text and page height text; the GDI+ path is
	/// built from them on first use.
	/// </summary>
	internal sealed class ClipPath
	{
		public	PageContents	PageContents;
		public	int				PageID;
		public	string			PageHeight;
		public	string			ID;
		public	string			Path;
		public	string			Transform;

		GraphicsPath	gp	=	null;

		public	ClipPath()
		{
		}
		public GraphicsPath GraphicsPath
		{
			get 
			{
				// The path is cached only once built. If PageHeight is missing or does not parse,
				// null is returned and the build is tried again on the next read.
				if (gp == null)
				{
					double		pageHeight	=	0;
					if (PageHeight != null &&  Internal.Utilities.TryParseDouble(PageHeight, out  pageHeight)) 
					{
						gp			=	CreateGraphicsPath(Path, true, pageHeight, Transform);
					}
				}
				return gp;
			}
		}
		/// <summary>
		/// Reads the text between one command letter and the next as that command's points. Y is
		/// flipped against the page height, so with height 792 the point (10, 20) becomes (10,
		/// 772). A null or empty path gives null.
		/// </summary>
		static GraphicsPath	CreateGraphicsPath(string path, bool allowIncomplete, double inPageHeight, string transform)
		{
			GraphicsPath	gp	=	null;
			int				start;
			int				next;
			if (path != null && path.Length > 0)
			{
				char[]								commands	=	new char[] {'M', 'L', 'C', 'Z'};
				WebAlvetor.FlashEngine.MatrixD		m;
				Internal.SVG.Attributes.TransformAttribute	tas	=	string.IsNullOrEmpty(transform) ? null : new Internal.SVG.Attributes.TransformAttribute(transform);
				// An identity matrix leaves m null, so points are transformed only for a real
				// transform.
				if (tas != null && !tas.Matrix.IsIdentity)
				{
					m	=	tas.Matrix;
				}
				else
				{
					m	=	null;
				}
				gp				=	new GraphicsPath();
				start			=	0;
				WebAlvetor.FlashEngine.PointD	lastPoint		=	new WebAlvetor.FlashEngine.PointD();

				bool				inFigure		=	false;
				while ((start < path.Length) && ((next = path.IndexOfAny(commands, start)) >= 0))
				{
					int	command	=	next + 1;
					// Position of the next command letter, or the end of the string for the last
					// command.
					int	np	=	(command < path.Length) ? path.IndexOfAny(commands, command) : -1;
					if (np < 0)
					{
						np	=	path.Length;
					}

					WebAlvetor.FlashEngine.PointD[]	pa	=	Internal.Utilities.StringParamToPointDArray((np > next) ? path.Substring(command, np - command) : string.Empty);

					// The transform is applied before the Y flip below, so it acts in the path's
					// own coordinates.
					if (pa.Length != 0 && m != null)
					{
						Internal.Utilities.TransformPoints(m, pa);
					}

					switch (path[next])
					{
						case 'M':
							// A move after drawn segments starts a new GDI+ figure, so later
							// segments are not joined to earlier ones.
							if (inFigure)
							{
								gp.StartFigure();
							}
							lastPoint	=	pa[0];
							inFigure	=	false;
							break;
						case 'L':
							gp.AddLine((float)lastPoint.X, (float)(inPageHeight - lastPoint.Y), (float)pa[0].X, (float)(inPageHeight - pa[0].Y));
							lastPoint	=	pa[0];
							inFigure	=	true;
							break;
						case 'C':
							// Two control points and an end point; the end point becomes the start
							// of the next command.
							gp.AddBezier((float)lastPoint.X, (float)(inPageHeight - lastPoint.Y), (float)pa[0].X, (float)(inPageHeight - pa[0].Y), (float)pa[1].X, (float)(inPageHeight - pa[1].Y), (float)pa[2].X, (float)(inPageHeight - pa[2].Y));
							lastPoint	=	pa[2];
							inFigure	=	true;
							break;
						case 'Z':
							// Only a figure with segments is closed, so a bare move followed by Z
							// adds nothing.
							if (inFigure)
							{
								gp.CloseFigure();
							}
							inFigure	=	false;
							break;
					}
					start	=	(np > next) ? np : next + 1;
				}
				// With allowIncomplete, a figure still open at the end is closed as if it ended
				// with Z.
				if (allowIncomplete && inFigure)
				{
					gp.CloseFigure();
				}
			}
			return gp;
		}
	}
	/// <summary>
	/// One level of nested clipping: its region is the parent's region intersected with its own
	/// clip path, built on first use and cached.
	/// </summary>
	internal sealed class ClipState
	{
		public ClipState	Parent;
		public ClipPath		ClipPath;

		Region	region	=	null;

		public ClipState(ClipState parent)
		{
			Parent	=	parent;
		}
		/// <summary>
		/// Tests a point against the combined clip of this state and all its ancestors.
		/// </summary>
		public bool IsVisible(PointF pt)
		{
			Region	region	=	Region;

			return region == null || region.IsVisible(pt);
		}
		public Region Region
		{
			get
			{
				if (region == null)
				{
					if (Parent == null)
					{
						// The root starts from an infinite region, so a root without a usable path
						// clips nothing.
						region	=	new Region();
					}
					else
					{
						// Cloned so that the intersection below does not alter the parent's cached
						// region.
						region		=	Parent.Region.Clone();
					}
					// A null GraphicsPath, from an empty path or an unparsable page height, adds
					// no clip.
					if (this.ClipPath.GraphicsPath != null)
					{
						region.Intersect(this.ClipPath.GraphicsPath);
					}
				}
				return region;
			}
		}
		public RectangleF[] Scans
		{
			get
			{
				// An identity matrix keeps the scans in the region's own coordinates.
				return Region.GetRegionScans(new System.Drawing.Drawing2D.Matrix());
			}
		}
	}
	/// <summary>
	/// Replays each page's content operators and hands them to the overridable Rewrite hook.
	/// StreamChanging is called whenever the operator's stream ID changes. The optional indent sets
	/// adjust IndentLevel around operators.
	/// </summary>
	internal abstract class ContentRewriter
	{
		public	PageContents					PageContents;
		public	HashSet<string>					CommandsToSkip;
		public	HashSet<string>					IndentRightCommands;
		public	HashSet<string>					IndentLeftCommands;
		public	int								IndentLevel					=	0;
		/// <summary>
		/// The baseline is the index of the last operator handed on for baselineID. Both it and the
		/// indent level are saved per stream ID when leaving a stream and restored on return.
		/// </summary>
		string								baselineID					=	null;
		int									baseline;
		Dictionary<string, int>				idToCommandIndents;
		Dictionary<string, int>				idToCommands;

		public List<string>					Operators					{get {return operators;}}
		
		List<string>						operators;
		List<string>						ids;
		List<string>						offsets;
		List<string>						lengths;

		private ContentRewriter()
		{
		}
		public ContentRewriter(PageContents contents, HashSet<string> operatorsToSkip)
		{
			PageContents		=	contents;
			if (PageContents == null)
			{
				throw ABCpdf14.PDFException.Transcode(new NullReferenceException("page contents is null"), false);
			}
			CommandsToSkip			=	operatorsToSkip;
		}
		public void Rewrite()
		{
			// Reset once per call, not per page, so each stream's progress carries from page to
			// page.
			idToCommandIndents		=	new Dictionary<string, int>();
			idToCommands			=	new Dictionary<string, int>();

			foreach (KeyValuePair<int, Internal.CompressibleString> kv in PageContents.PageXml)
			{
				// Each key is made the current page before that page's operators are read and
				// rewritten.
				PageContents.Doc.PageNumber	=	kv.Key;
				Rewrite(PageContents.Doc, kv.Value);

				Rewrite(PageContents.Doc);
			}
		}
		private void	Rewrite(Doc doc, Internal.CompressibleString xml)
		{
			operators		=	new List<string> ();
			ids				=	new List<string> ();
			offsets			=	new List<string> ();
			lengths			=	new List<string> ();

			using (System.IO.TextReader textReader = xml.NewTextReader())
			{
				System.Xml.XmlReaderSettings	fragmentSettings			=	new System.Xml.XmlReaderSettings();
				fragmentSettings.ConformanceLevel	=	System.Xml.ConformanceLevel.Fragment;
				fragmentSettings.IgnoreWhitespace	=	true;
				fragmentSettings.IgnoreComments		=	true;

				using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(textReader, fragmentSettings))
				{
					while (reader.Read())
					{
						// N elements are containers only; their start and end tags are skipped,
						// but their children are still read.
						if (reader.Name.Equals("N", StringComparison.InvariantCultureIgnoreCase))
						{
							if (reader.NodeType == System.Xml.XmlNodeType.Element || reader.NodeType == System.Xml.XmlNodeType.EndElement)
							{
								continue;
							}
						}
						if (reader.NodeType == System.Xml.XmlNodeType.Element)
						{
							string		command			=	reader.GetAttribute("A");
							// Only elements with a non-empty A attribute become operators. Their
							// I, O and L attributes are kept at the same index, possibly null.
							if (command != null && command.Length != 0)
							{
								string		id				=	reader.GetAttribute("I");
								string		off				=	reader.GetAttribute("O");
								string		len				=	reader.GetAttribute("L");

								operators.Add(command);
								ids.Add(id);
								offsets.Add(off);
								lengths.Add(len);
							}
						}
					}
				}
			}
		}
		private void	Rewrite(Doc doc)
		{
			int			count		=	operators.Count;
			for (int i = 0; i < count; i++)
			{
				string	op			=	PageContents.GetCommand(operators[i]);
				if (CommandsToSkip != null && CommandsToSkip.Contains(op))
				{
					continue;
				}
				// A left-indent command lowers the level before it is handled, so it is emitted at
				// the outer level; a right-indent command raises the level only after.
				if (IndentLeftCommands != null && IndentLeftCommands.Contains(op))
				{
					IndentLevel--;
				}
				string	currentID	=	ids[i];
				// Leaving a stream saves its progress. The new stream's saved level and baseline
				// are then restored, or 0 and -1 for a stream not yet seen.
				if (currentID != baselineID)
				{
					if (baselineID != null)
					{
						idToCommands[baselineID]		=	IndentLevel;
						idToCommandIndents[baselineID]	=	baseline;
					}

					StreamChanging(baselineID, currentID);

					baselineID	=	currentID;
					if (!idToCommands.TryGetValue(baselineID, out IndentLevel))
					{
						IndentLevel	=	0;
					}
					if (!idToCommandIndents.TryGetValue(baselineID, out baseline))
					{
						baseline	=	-1;
					}
				}
				// Only indices past the stream's baseline are handed on, so a stream already
				// handled up to this position, such as one met again on a later page, is not
				// rewritten twice.
				if (i > baseline)
				{
					baseline		=	i;

					Rewrite(doc, op, operators[i], currentID, offsets[i], lengths[i]);
					if (IndentRightCommands != null && IndentRightCommands.Contains(op))
					{
						IndentLevel++;
					}
				}
			}
			// The last stream's progress is saved, and StreamChanging is told the page ended by
			// receiving new ID 0.
			if (baselineID != null)
			{
				idToCommands[baselineID]		=	IndentLevel;
				idToCommandIndents[baselineID]	=	baseline;
			}
			StreamChanging(baselineID, null);

			baselineID				=	null;
		}
		/// <summary>
		/// IDs that are null or not integers are passed on as 0.
		/// </summary>
		void	StreamChanging(string oldID, string newID)
		{
			int			oldPageOrXObject	=	0;
			int			newPageOrXObject	=	0;
			if (oldID != null)
			{
				int.TryParse(oldID, out oldPageOrXObject);
			}
			if (newID != null)
			{
				int.TryParse(newID, out newPageOrXObject);
			}
			StreamChanging(oldPageOrXObject, newPageOrXObject);
		}
		public virtual void StreamChanging(int oldID, int newID)
		{
		}
		public virtual void	Rewrite(Doc doc, string command, string op, string id, string offset, string length)
		{
			int			ida		=	0;
			int			offseta	=	0;
			int			lengtha	=	0;
			// An ID, offset or length that does not parse is passed on as 0.
			int.TryParse(id, out ida);
			int.TryParse(offset, out offseta);
			int.TryParse(length, out lengtha);
			Rewrite(doc, op, command, ida, offseta, lengtha);
		}
		public virtual void	Rewrite( Doc doc, string command, string op, int id, int offset, int length	)
		{
		}
	}
	/// <summary>
	/// Tagged item for one image. XObjectID is the stream ID when that stream is a form XObject,
	/// otherwise 0, so a non-zero value marks XObject content.
	/// </summary>
	internal sealed class DrawImageOperator : TaggedTextItem
	{
		int		pageID;
		int		streamID;
		int		xObjectID;
		public	PixMap	PixMap;
		public	string	Alt;

		private	DrawImageOperator()
		{
		}
		public DrawImageOperator(Doc doc, int pageID, int streamID, int mcid, PixMap pixmap, string alt)
		{
			this.pageID		=	pageID;
			this.streamID	=	streamID;
			this.xObjectID	=	TagUtils.IsFormXObject(doc, this.streamID) ? streamID : 0;
			Mcid			=	mcid;
			PixMap			=	pixmap;
			Alt				=	alt;
		}
		public	override int	PageID									{get {return pageID;}}
		public	override int	StreamID								{get {return streamID;}}
		public	override int	XObjectID								{get {return xObjectID;}}
	}
	/// <summary>
	/// Data of one text-drawing operator: its stream position, matrix and font strings, colour, raw
	/// text, widths and clip state.
	/// </summary>
	[DebuggerDisplay("RawText = {RawText}")]
	internal sealed class DrawTextOperator
	{
		public	PageContents				PageContents;

		public	int							PageID;
		public	string						StreamID;
		public	string						StreamOffset;
		public	string						StreamLength;

		public	int							TextSpanIndex;
		public	List<DrawTextOperator>		TextSpan;

		public	string						Trm;
		public	string						Tf;

		public	string						fill;
		public string						nonStroke;

		public	string						RawText;
		public	string						widths1000;
		public	string						textLength;

		public	ClipState					ClipState;
		public	TextObject					TextObject;

		public	DrawTextOperator()
		{
		}
		/// <summary>
		/// Copies references, so the copy shares TextSpan, ClipState and TextObject with the
		/// original.
		/// </summary>
		public	DrawTextOperator(DrawTextOperator copy)
		{
			this.PageContents	=	copy.PageContents;
			this.PageID			=	copy.PageID;
			this.StreamID		=	copy.StreamID;
			this.StreamOffset	=	copy.StreamOffset;
			this.StreamLength	=	copy.StreamLength;
			this.TextSpanIndex	=	copy.TextSpanIndex;
			this.TextSpan		=	copy.TextSpan;
			this.Trm			=	copy.Trm;
			this.Tf				=	copy.Tf;
			this.fill			=	copy.fill;
			this.nonStroke		=	copy.nonStroke;
			this.RawText		=	copy.RawText;
			this.widths1000		=	copy.widths1000;
			this.textLength		=	copy.textLength;
			this.ClipState		=	copy.ClipState;
			this.TextObject		=	copy.TextObject;
		}
		/// <summary>
		/// widths1000 is split on commas and parsed on every call; an entry that does not parse
		/// becomes 0, and null gives an empty array.
		/// </summary>
		public int[] GetTextWidths()
		{
			if (this.widths1000 == null)
			{
				return new int[0];
			}
			string[]	cachedStrings	=	this.widths1000.Split(new char[] {','});

			int[]		ints			=	new int[cachedStrings.Length];

			for (int w = 0; w < cachedStrings.Length; w++)
			{
				int.TryParse(cachedStrings[w], out ints[w]);
			}
			return ints;
		}
		/// <summary>
		/// Sums length entries starting at startPos and stops at the end of the list. With widths
		/// "500,250,300", GetTextWidth(1, 5) is 550.
		/// </summary>
		public int GetTextWidth(int startPos, int length)
		{
			int		width	=	0;
			int[]	widths	=	GetTextWidths();
			for (int i = 0; i < length; i++)
			{
				if (i + startPos >= widths.Length)
				{
					break;
				}
				width	+=	widths[i + startPos];
			}
			return width;
		}
		/// <summary>
		/// Parses a decimal and scales it by 1000 with rounding: "0.5" gives 500, and null or
		/// unparsable text gives 0.
		/// </summary>
		private static int GetInt1000(string str)
		{
			double		ret	=	0;
			if (str != null)
			{
				Internal.Utilities.TryParseDouble(str, out ret);
			}
			return (int)Math.Round(ret * 1000);
		}
		/// <summary>
		/// Null or unparsable text gives 0.
		/// </summary>
		public static int	GetInt(string str)
		{
			int		ret		=	0;
			if (str != null)
			{
				int.TryParse(str, out ret);
			}
			return ret;
		}
	}
}
