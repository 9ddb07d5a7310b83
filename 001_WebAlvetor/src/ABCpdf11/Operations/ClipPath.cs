/*
 * Turns a path string of M, L, C and Z operators into a scaled GraphicsPath, recognises when that
 * path is an axis-aligned rectangle, and chains ClipState objects so a point can be tested against
 * nested clips. ClipState intersects its parent's cached region or rectangle with its own
 * ClipPath, and uses a rectangle test only while every level of the chain yields a rectangle.
 * ContentRewriter reads operator elements from each page's XML and walks them in order. It keeps
 * an indent level and the highest handled index per stream ID, and calls virtual hooks when the
 * stream changes and for each operator.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.MIRINOR.Drawing;
using WebAlvetor.ABCpdf14.Internal.Drawing;
using WebAlvetor.ABCpdf14.Internal.SVG.Attributes;

using WebAlvetor.ABCpdf11.Atoms;

namespace WebAlvetor.ABCpdf11.Operations
{
	internal sealed class ClipPath
	{
		public PageContents PageContents;
		public int PageID;
		public XTransform SvgToPdfTransform;
		public string ID;
		public string Path;
		public string Transform;

		public ClipPath()
		{
		}

		private GraphicsPath mGraphicsPath;
		public GraphicsPath GraphicsPath
		{
			get
			{
				// The path is built only after SvgToPdfTransform is assigned, and it is built at
				// most once. The rectangle form is computed at the same moment, so the two caches
				// always describe the same path.
				if (mGraphicsPath == null && SvgToPdfTransform != null)
				{
					mGraphicsPath = StringToGraphicsPath(this.Path, true, this.SvgToPdfTransform, this.Transform);
					mGraphicsRect = StringToRect(mGraphicsPath);
				}
				return mGraphicsPath;
			}
		}

		private RectV? mGraphicsRect;

		public RectV? GraphicsRect
		{
			get
			{
				// Reading the property forces the lazy build, which is what fills mGraphicsRect.
				GraphicsPath ignore = this.GraphicsPath;
				return mGraphicsRect;
			}
		}

		/// <summary>
		/// Path coordinates are scaled by this factor when added to the GraphicsPath, and
		/// ClipState.IsVisible scales test points by the same factor before comparing them.
		/// </summary>
		public const double Scale = 100.0;

		/// <summary>
		/// The declared order is clockwise when Y grows downward, because Top is the move toward
		/// smaller Y. Adding 1 to a value gives the next clockwise direction, except for Top, which
		/// wraps to Right.
		/// </summary>
		private enum Direction { Right, Bottom, Left, Top }

		private static GraphicsPath StringToGraphicsPath(string path, bool closeFigure, XTransform svgToPdfTransform, string transform)
		{
			GraphicsPath gp = null;

			if (path != null && path.Length > 0)
			{
				int opChar;
				char[] OpChars = new char[] { 'M', 'L', 'C', 'Z' };
				int i = 0;
				PointV[] ptParams;

				TransformAttribute svg = string.IsNullOrEmpty(transform) ? null : new TransformAttribute(transform);
				// An identity matrix is dropped so that points are not transformed needlessly.
				WebAlvetor.FlashEngine.MatrixD t = null != svg && !svg.Matrix.IsIdentity ? svg.Matrix : null;

				gp = new GraphicsPath();
				PointV prevPt = new PointV();
				// paintState is true once the current figure has drawn a segment. M then starts a
				// new figure, and Z closes one, only when something was drawn.
				bool paintState = false;
				for (; ; )
				{
					opChar = (i < path.Length ? path.IndexOfAny(OpChars, i) : -1);
					if (opChar < 0)
						break;
					int nextOp = (opChar+1 < path.Length ? path.IndexOfAny(OpChars, opChar+1) : -1);
					if (nextOp < 0) nextOp = path.Length;
					// The parameters are the text between this operator letter and the next one.
					// When two letters are adjacent, the text is empty.
					ptParams = DrawingUtils.StringParamToPointVArray(nextOp > opChar ? path.Substring(opChar+1, nextOp-opChar-1) : string.Empty /* len */);
					if (ptParams.Length > 0)
					{
						if (t != null)
							DrawingUtils.TransformPoints(t, ptParams);
						if (svgToPdfTransform != null)
						{
							DrawingUtils.TransformPoints(svgToPdfTransform.mTrans, ptParams);
							// KeepAlive keeps the transform object reachable until its mTrans
							// matrix has been used.
							GC.KeepAlive(svgToPdfTransform);
						}
					}

					switch (path[opChar])
					{
					case 'M':
						if (paintState)
							gp.StartFigure();
						prevPt = ptParams[0];
						paintState = false;
						break;
					case 'L':
						// L and C start from the current point, so the string is expected to begin
						// with M. L needs at least one point and C needs three. The last point of
						// C becomes the current point.
						gp.AddLine(DrawingUtils.Scale(prevPt, Scale), DrawingUtils.Scale(ptParams[0], Scale));
						prevPt = ptParams[0];
						paintState = true;
						break;
					case 'C':
						gp.AddBezier(DrawingUtils.Scale(prevPt, Scale), DrawingUtils.Scale(ptParams[0], Scale), DrawingUtils.Scale(ptParams[1], Scale), DrawingUtils.Scale(ptParams[2], Scale));
						prevPt = ptParams[2];
						paintState = true;
						break;
					case 'Z':
						if (paintState)
							gp.CloseFigure();
						paintState = false;
						break;
					default:
						break;
					}
					// Parsing resumes at the next operator letter, or one character on if none was
					// found.
					i = (nextOp > opChar ? nextOp : opChar + 1);
				}
				// When closeFigure is set, a figure still open at the end of the string is closed.
				if (closeFigure && paintState) gp.CloseFigure();
			}
			return gp;
		}

		/// <summary>
		/// Only a single closed polyline of 4 to 10 points is accepted: a start point, then only
		/// line points, with the last point flagged as closing the subpath. Any curve or second
		/// figure returns null.
		/// </summary>
		private static RectV? StringToRect(GraphicsPath gp)
		{
			if (gp.PointCount < 4 || gp.PointCount > 10)
				return null; //unsupported

			List<PointV> pts = new List<PointV>(gp.PointCount + 1);
			for (int i = 0; i < gp.PointCount; i++)
			{
				int pathTypeMinusVectorFlags = gp.PathTypes[i] & (int)PathPointType.PathTypeMask;
				if (i == 0 && pathTypeMinusVectorFlags != (int)PathPointType.Start)
					return null; //unsupported
				if (i > 0 && pathTypeMinusVectorFlags != (int)PathPointType.Line)
					return null; //unsupported
				if (i == gp.PointCount - 1 && (gp.PathTypes[i] & (int)PathPointType.CloseSubpath) == 0)
					return null; //unsupported

				pts.Add(gp.PathPoints[i]);
			}
			// Repeating the first point lets the loop also check the closing edge back to the
			// start.
			pts.Add(gp.PathPoints[0]);  //add closing point

			//check that path results in a rectangle

			PointV p;
			double left = double.MaxValue, right = double.MinValue, top = double.MaxValue, bottom = double.MinValue;
			int lineCount = 0;
			double eps = PDFLimits.Epsilon, dx, dy;
			bool isHoriz, isVert;
			Direction? prevDir = null, thisDir;
			bool? turnCw = null;
			for (int i = 0; i < pts.Count; i++)
			{
				p = pts[i];
				left = Math.Min(left, p.X);
				right = Math.Max(right, p.X);
				top = Math.Min(top, p.Y);
				bottom = Math.Max(bottom, p.Y);
				if (lineCount == 0)
				{
					lineCount = 1;
					continue;
				}
				PointV prevPt = pts[i - 1];
				// An edge is horizontal when X moves by at least eps and vertical when Y does. A
				// diagonal edge rejects the shape, and a repeated point is ignored.
				isHoriz = Math.Abs(p.X - prevPt.X) >= eps;
				isVert = Math.Abs(p.Y - prevPt.Y) >= eps;
				if (!isHoriz && !isVert)
					continue; //duplicate point
				if (isHoriz && isVert)
					return null; //unsupported
				if (isHoriz)
					thisDir = p.X > prevPt.X ? Direction.Right : Direction.Left;
				else
					thisDir = p.Y < prevPt.Y ? Direction.Top : Direction.Bottom;

				if (prevDir.HasValue)
				{
					Direction nextDirExpected = prevDir.Value == Direction.Top ? Direction.Right : prevDir.Value + 1;
					Direction prevDirExpected = prevDir.Value == Direction.Right ? Direction.Top : prevDir.Value - 1;
					// The first turn fixes the winding, either clockwise or counter-clockwise.
					// Before that, only straight continuations are allowed.
					if (!turnCw.HasValue)
					{
						if (thisDir == nextDirExpected) turnCw = true;
						else if (thisDir == prevDirExpected) turnCw = false;
						else if (thisDir != prevDir.Value) return null;
					}
					if (turnCw.HasValue)
					{
						Direction nextDirExpected2 = turnCw.Value ? nextDirExpected : prevDirExpected;
						// A collinear extra point keeps the same direction and does not add to
						// lineCount. A turn against the fixed winding rejects the shape.
						if (thisDir == nextDirExpected2)
							lineCount++;
						else if (thisDir != prevDir.Value)
							return null;
					}
				}
				else
					lineCount = 2;

				prevDir = thisDir;
			}

			// Take (0,0) (10,0) (10,5) (0,5) and the repeated start. The first point sets
			// lineCount to 1. Right sets it to 2, and Bottom, Left and Top raise it to 5. Since 5
			// % 4 == 1, the result is RectV(0, 0, 10, 5).
			if (lineCount > 1 && lineCount % 4 == 1)
				return new RectV(left, top, right - left, bottom - top);

			return null; //not a rect
		}
	}

	internal sealed class ClipState
	{
		public ClipState Parent;
		public ClipPath ClipPath;
		public ClipState(ClipState parent) { Parent = parent; }

		/// <summary>
		/// The point is scaled into path space first. The cheap rectangle test is used when a frame
		/// exists; otherwise the region test is used.
		/// </summary>
		public bool IsVisible(PointV pt)
		{
			pt.X *= ClipPath.Scale;
			pt.Y *= ClipPath.Scale;
			if (GetClipFrame().HasValue)
			{
				RectV frame = GetClipFrame().Value;
				double eps = PDFLimits.Epsilon;
				// A frame with near-zero width or height hides every point.
				if (Math.Abs(frame.Width) < eps || Math.Abs(frame.Height) < eps)
					return false; //zero-area frame
				return frame.Contains(pt);
			}
			else
				return null == GetClipRegion() || GetClipRegion().IsVisible(pt);
		}
		private Region mClipRegion;
		private Region GetClipRegion()
		{
			if (mClipRegion == null)
			{
				if (Parent == null)
					mClipRegion = new Region();
				else
					mClipRegion = Parent.GetClipRegion().Clone();
				if (ClipPath.GraphicsPath != null)
					mClipRegion.Intersect(ClipPath.GraphicsPath);
			}
			return mClipRegion;
		}
		private RectV? mClipFrame;
		private bool mClipFrameCalculated;
		/// <summary>
		/// The frame is cached through mClipFrameCalculated. It stays null whenever the parent has
		/// no frame or this path is not a rectangle, which sends IsVisible to the region test.
		/// </summary>
		private RectV? GetClipFrame()
		{
			if (!mClipFrameCalculated && ClipPath.GraphicsPath != null)
			{
				if (Parent == null)
					mClipFrame = ClipPath.GraphicsRect;
				else if (Parent.GetClipFrame().HasValue)
				{
					if (ClipPath.GraphicsRect.HasValue)
					{
						RectV clip = Parent.GetClipFrame().Value;
						RectV rect = ClipPath.GraphicsRect.Value;
						// GetClipFrame().Value returns a copy, so this intersection does not alter
						// the parent's cached frame.
						clip.Intersect(rect);
						mClipFrame = clip;
					}
				}
				mClipFrameCalculated = true;
			}
			return mClipFrame;
		}
	}

	internal abstract class ContentRewriter
	{
		public PageContents PageContents;

		/// <summary>
		/// Operators whose command is in CommandsToSkip are neither forwarded nor allowed to change
		/// the indent. The indent sets decrement IndentLevel before an operator and increment it
		/// after.
		/// </summary>
		public HashSet<string> CommandsToSkip;
		public HashSet<string> IndentRightCommands;
		public HashSet<string> IndentLeftCommands;
		public int IndentLevel;

		private ContentRewriter()
		{
		}

		public ContentRewriter(PageContents contents, HashSet<string> operatorsToSkip)
		{
			this.PageContents = contents;
			if (this.PageContents == null)
				throw WebAlvetor.ABCpdf14.PDFException.Transcode(new NullReferenceException(PDFStrings.PageContentsMissing), false);
			CommandsToSkip = operatorsToSkip;
		}

		/// <summary>
		/// These four lists run in parallel, one entry per operator element on the current page.
		/// </summary>
		private string mCurrStreamIDString;
		private int mMaxMatchIndex;
		private Dictionary<string, int> mIndentByStreamID;
		private Dictionary<string, int> mMaxMatchIndexByStreamID;
		private List<string> mInLines;
		private List<string> mStreamIDs;
		private List<string> mOffsets;
		private List<string> mLens;

		public List<string> Operators { get { return mInLines; } }

		/// <summary>
		/// The per-stream dictionaries are reset once per call, so a stream's indent and handled
		/// index carry over from page to page. The document's page number is set before each page
		/// is read.
		/// </summary>
		public void Rewrite()
		{
			mIndentByStreamID = new Dictionary<string, int>();
			mMaxMatchIndexByStreamID = new Dictionary<string, int>();
			foreach (KeyValuePair<int, PageContents.PageXmlData> kv in PageContents.PageXml)
			{
				PageContents.Doc.PageNumber = kv.Key;
				GetOperators(PageContents.Doc, kv.Value.Svg);
				Rewrite(PageContents.Doc);
			}
		}
		private void GetOperators(Doc doc, CompressibleString svg)
		{
			mInLines = new List<string>();
			mStreamIDs = new List<string>();
			mOffsets = new List<string>();
			mLens = new List<string>();

			System.IO.TextReader rdr = null;
			System.Xml.XmlReader xrdr = null;
			try
			{
				rdr = svg.NewTextReader();
				System.Xml.XmlReaderSettings s = new System.Xml.XmlReaderSettings();
				// Fragment conformance accepts several top-level elements. abc:og wrappers are
				// skipped, but their children are still read.
				s.ConformanceLevel = System.Xml.ConformanceLevel.Fragment;
				s.IgnoreWhitespace = true;
				s.IgnoreComments = true;
				xrdr = System.Xml.XmlReader.Create(rdr, s);
				while (xrdr.Read())
				{
					if (xrdr.Name.Equals("abc:og", StringComparison.InvariantCultureIgnoreCase))
					{
						if (xrdr.NodeType == System.Xml.XmlNodeType.Element)
							continue;
						else if (xrdr.NodeType == System.Xml.XmlNodeType.EndElement)
							continue;
					}
					else if (xrdr.NodeType == System.Xml.XmlNodeType.Element)
					{
						string op = xrdr.GetAttribute("t");
						if (null != op && op.Length > 0)
						{
							// The s, o and l attributes may be absent, in which case null is
							// stored.
							string streamID = xrdr.GetAttribute("s");
							string streamOffset = xrdr.GetAttribute("o");
							string streamLen = xrdr.GetAttribute("l");
							mInLines.Add(op);
							mStreamIDs.Add(streamID);
							mOffsets.Add(streamOffset);
							mLens.Add(streamLen);
						}
					}
				}
			}
			finally
			{
				if (xrdr != null) xrdr.Close();
				if (rdr != null) rdr.Dispose();
			}
		}

		private void Rewrite(Doc doc)
		{
			for (int i = mInLines.Count, j = 0; j < i; j++)
			{
				string command = PageContents.GetCommand(mInLines[j]);
				if (CommandsToSkip != null && CommandsToSkip.Contains(command))
					continue;
				if (IndentLeftCommands != null && IndentLeftCommands.Contains(command))
					IndentLevel--;

				string currStreamIDString = mStreamIDs[j];
				// On a stream change, the old stream's indent and index are saved, subclasses are
				// notified, and the new stream's saved values are restored. A stream seen for the
				// first time starts at indent 0 and index -1.
				if (currStreamIDString != mCurrStreamIDString)
				{
					//preserve indent and match index
					if (mCurrStreamIDString != null)
					{
						mIndentByStreamID[mCurrStreamIDString] = IndentLevel;
						mMaxMatchIndexByStreamID[mCurrStreamIDString] = mMaxMatchIndex;
					}
					StreamChanging(mCurrStreamIDString, currStreamIDString);

					mCurrStreamIDString = currStreamIDString;

					//pick up indent
					if (!mIndentByStreamID.TryGetValue(mCurrStreamIDString, out IndentLevel))
						IndentLevel = 0;
					if (!mMaxMatchIndexByStreamID.TryGetValue(mCurrStreamIDString, out mMaxMatchIndex))
						mMaxMatchIndex = -1;
				}
				// An operator is forwarded only when its index is above the highest index already
				// handled for this stream, so a position is never rewritten twice.
				if (j > mMaxMatchIndex)
				{
					mMaxMatchIndex = j;
					Rewrite(doc, command, mInLines[j], mStreamIDs[j], mOffsets[j], mLens[j]);
					if (IndentRightCommands != null && IndentRightCommands.Contains(command))
						IndentLevel++;
				}
			}
			if (mCurrStreamIDString != null)
			{
				mIndentByStreamID[mCurrStreamIDString] = IndentLevel;
				mMaxMatchIndexByStreamID[mCurrStreamIDString] = mMaxMatchIndex;
			}
			// The final notification passes a null new ID, which reaches the hook as 0.
			StreamChanging(mCurrStreamIDString, null);
			mCurrStreamIDString = null;
		}

		private void StreamChanging(string oldIDString, string newIDString)
		{
			// A null or unparsable ID is reported as 0.
			int oldID = 0, newID = 0;
			if (oldIDString != null)
				int.TryParse(oldIDString, out oldID);
			if (newIDString != null)
				int.TryParse(newIDString, out newID);
			StreamChanging(oldID, newID);
		}

		public virtual void StreamChanging(int oldID, int newID)
		{
		}

		/// <summary>
		/// The three numeric strings are parsed, with null or unparsable values becoming 0, and the
		/// call is forwarded to the integer overload.
		/// </summary>
		public virtual void Rewrite(Doc doc, string command, string op, string id, string offset, string length)
		{
			int i = 0, o = 0, l = 0;
			int.TryParse(id, out i);
			int.TryParse(offset, out o);
			int.TryParse(length, out l);
			Rewrite(doc, op, command, i, o, l);
		}
		/// <summary>
		/// This is the hook subclasses override, and by default it does nothing.
		/// </summary>
		public virtual void Rewrite(Doc doc, string command, string op, int id, int offset, int length)
		{
		}
	}
}
