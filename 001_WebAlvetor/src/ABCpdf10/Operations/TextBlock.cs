/*
 * Builds and walks a tree of text regions. Leaves made by FromPara wrap one paragraph and have
 * null Kids, while inner blocks hold kids and a rectangle covering them. Adopt grows a block one
 * kid at a time and restores its alignment flags when a kid is rejected. The Sort, GetText,
 * GetLeafNodes, Flatten and GetTextTables methods all recurse through Kids before handling the
 * node's own Para, so paragraphs come out in depth-first order. GetTextTables splits paragraphs by
 * page into runs of tabbed lines and lists of untabbed ones.
 */
using System;
using System.Collections.Generic;
using System.Text;
using WebAlvetor.ABCpdf10.Objects;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf10.Operations {
	[DebuggerDisplayAttribute("Rect = {Rect.ToString(\"N1\")} " + "Text = {Text}")]
	internal sealed class TextBlock {

		#region private variables
		public int BlockID;
		public TextParagraph Para = null;
		public TextBlock Parent = null;
		/// <summary>
		/// Starts as an empty list, but FromPara sets it to null for paragraph leaves, so the
		/// recursive walkers check for null before iterating.
		/// </summary>
		public List<TextBlock> Kids = new List<TextBlock>();
		public XRectStruct Rect = new XRectStruct();
		public XRectStruct[] TableColumns = null;
		public int TableHeaderRows = 0;
		public string CustomTag = null;
		/// <summary>
		/// Chooses the stacking axis. When true, kids stack vertically: Measure is the height, Sort
		/// orders by Bottom, and Adopt requires horizontal alignment.
		/// </summary>
		public bool IsColumn = true;
		/// <summary>
		/// The six alignment flags start true and are only cleared by the Update*Alignment methods,
		/// except when Adopt restores them after a rejected kid.
		/// </summary>
		public bool HorizontalAlignmentLeft = true;
		public bool HorizontalAlignmentRight = true;
		public bool HorizontalAlignmentCenter = true;
		public bool VerticalAlignmentTop = true;
		public bool VerticalAlignmentBottom = true;
		public bool VerticalAlignmentCenter = true;
		#endregion
		#region private functions

		/// <summary>
		/// Used by FromPara and GetTextTables through object initializers, so IsColumn keeps its
		/// default of true.
		/// </summary>
		private TextBlock() {
		}
		#endregion

		#region construction
		public TextBlock(bool isColumn) {
			this.IsColumn = isColumn;
		}

		/// <summary>
		/// Takes the caller's list as its own Kids, reparents every kid and grows Rect to cover
		/// each kid's rectangle.
		/// </summary>
		public TextBlock(List<TextBlock> kids, bool isColumn) {
			this.Kids = kids;
			this.IsColumn = isColumn;
			foreach (TextBlock kid in Kids) {
				kid.Parent = this;
				this.Rect.Union(kid.Rect);
			}
		}

		#endregion

		#region public statics

		/// <summary>
		/// Wraps paras[startIndex] through paras[startIndex + length - 1]. For example, startIndex
		/// 2 and length 3 gives leaves for paras 2, 3 and 4.
		/// </summary>
		public static List<TextBlock> FromParas(List<TextParagraph> paras, int startIndex, int length) {
			List<TextBlock> blocks = new List<TextBlock>();
			for (int a = 0; a < length; a++) {
				TextBlock block = TextBlock.FromPara(paras[a + startIndex]);
				blocks.Add(block);
			}
			return blocks;
		}

		public static TextBlock FromPara(TextParagraph para) {
			TextBlock block = new TextBlock { Para = para, Rect = new XRectStruct(para.Rect), Kids = null};
			return block;
		}

		#endregion

		#region properties
		/// <summary>
		/// Falls back to the first kid's page, recursively, and to 0 for a block with no paragraph
		/// and no kids.
		/// </summary>
		public int PageID {
			get {
				if (Para != null)
					return Para.PageID;
				if (Kids.Count > 0)
					return Kids[0].PageID;
				return 0;
			}
		}

		public int TabCount {
			get {
				if (Para == null)
					return 0;
				return Para.TabCount;
			}
		}

		public string Text {
			get {
				return GetText(new StringBuilder()).ToString();
			}
		}

		public TagUtils.ListType ListType {
			get {
				if (Para != null)
					return Para.ListType;
				if (Kids.Count > 0)
					return Kids[0].ListType;
				return TagUtils.ListType.None;
			}
		}

		public double Measure {
			get {
				if (!IsColumn)
					return Rect.Width;
				return Rect.Height;
			}
		}

		/// <summary>
		/// For a column 300 high with 3 kids this gives 100. A block without kids returns
		/// Double.MaxValue rather than dividing by zero.
		/// </summary>
		public double MeanKidSize {
			get {
				if (Kids == null || Kids.Count == 0)
					return Double.MaxValue;
				return Measure / Kids.Count;
			}
		}
		#endregion

		#region public functions

		/*
		 * updating alignment like this is an odd way to do it. permits trials.
		 */
		public bool UpdateHorizontalAlignment(TextBlock kid) {
			// The tolerance scales with this block's width. If the leniency were 0.1 and the width
			// 200, a kid whose left edge is 25 away would clear the Left flag. A cleared flag is
			// never tested again, so the method returns true only while some alignment mode still
			// holds for every kid checked so far.
			double thr = TagUtils.ArbitraryGroupAlignmentLeniency * this.Rect.Width;
			if (this.HorizontalAlignmentLeft) {
				double delta = Math.Abs(kid.Rect.Left - this.Rect.Left);
				this.HorizontalAlignmentLeft = delta < thr;
			}
			if (this.HorizontalAlignmentRight) {
				double delta = Math.Abs(kid.Rect.Right - this.Rect.Right);
				this.HorizontalAlignmentRight = delta < thr;
			}
			if (this.HorizontalAlignmentCenter) {
				double cx1 = kid.Rect.Left + kid.Rect.Width / 2d;
				double cx2 = this.Rect.Left + this.Rect.Width / 2d;
				double delta = Math.Abs(cx1 - cx2);
				this.HorizontalAlignmentCenter = delta < thr;
			}
			return this.HorizontalAlignmentLeft || this.HorizontalAlignmentRight || this.HorizontalAlignmentCenter;
		}

		public bool UpdateVerticalAlignment(TextBlock kid) {
			double thr = TagUtils.ArbitraryGroupAlignmentLeniency * this.Rect.Height;
			if (this.VerticalAlignmentTop) {
				double delta = Math.Abs(kid.Rect.Top - this.Rect.Top);
				this.VerticalAlignmentTop = delta < thr;
			}
			if (this.VerticalAlignmentBottom) {
				double delta = Math.Abs(kid.Rect.Bottom - this.Rect.Bottom);
				this.VerticalAlignmentBottom = delta < thr;
			}
			if (this.VerticalAlignmentCenter) {
				// The centre is taken as Bottom plus half the height, for both the kid and this
				// block.
				double cy1 = kid.Rect.Bottom + kid.Rect.Height / 2d;
				double cy2 = this.Rect.Bottom + this.Rect.Height / 2d;
				double delta = Math.Abs(cy1 - cy2);
				this.VerticalAlignmentCenter = delta < thr;
			}
			return this.VerticalAlignmentTop || this.VerticalAlignmentBottom || this.VerticalAlignmentCenter;
		}

		/*
		 * try assimilate this kid (possibly block) into this one
		 */
		public bool Adopt(TextBlock kid, List<TextBlock> community) {
			bool ok = true;
			bool preHorizontalAlignmentLeft = this.HorizontalAlignmentLeft;
			bool preHorizontalAlignmentRight = this.HorizontalAlignmentRight;
			bool preHorizontalAlignmentCenter = this.HorizontalAlignmentCenter;
			bool preVerticalAlignmentTop = this.VerticalAlignmentTop;
			bool preVerticalAlignmentBottom = this.VerticalAlignmentBottom;
			bool preVerticalAlignmentCenter = this.VerticalAlignmentCenter;
			// The first kid skips the alignment test, because the flags would only compare it
			// against this block's own empty-kid rectangle. A column keeps kids only if they stay
			// horizontally aligned, and a row only if they stay vertically aligned.
			if (ok && this.Kids.Count > 0) {
				bool alignedHorizontally = UpdateHorizontalAlignment(kid);
				bool alignedVertically = UpdateVerticalAlignment(kid);
				ok = this.IsColumn ? alignedHorizontally : alignedVertically;
			}
			if (ok) {
				XRectStruct preRectangle = this.Rect;
				// Rect is enlarged before the overlap test, so Intersects checks the grown block
				// against the other blocks. The kid itself is excluded through the ignore
				// argument.
				this.Rect.Union(kid.Rect);
				if (this.Kids.Count > 0 && community != null)
					ok = this.Intersects(community, kid) == null;
				if (ok) {
					this.Kids.Add(kid);
					kid.Parent = this;
				} else {
					this.Rect = preRectangle;
				}
			}
			// Restoring the flags makes a failed trial leave the alignment state as it was before
			// the call.
			if (!ok) {
				this.HorizontalAlignmentLeft = preHorizontalAlignmentLeft;
				this.HorizontalAlignmentRight = preHorizontalAlignmentRight;
				this.HorizontalAlignmentCenter = preHorizontalAlignmentCenter;
				this.VerticalAlignmentTop = preVerticalAlignmentTop;
				this.VerticalAlignmentBottom = preVerticalAlignmentBottom;
				this.VerticalAlignmentCenter = preVerticalAlignmentCenter;
			}
			return ok;
		}

		/// <summary>
		/// Returns the first block in community whose rectangle overlaps this one, skipping this
		/// block, its direct kids and ignore. Returns null when none overlaps.
		/// </summary>
		public TextBlock Intersects(IEnumerable<TextBlock> community, TextBlock ignore) {
			foreach (TextBlock tobe in community) {
				if (tobe == this || tobe.Parent == this || tobe == ignore)
					continue;
				if (this.Rect.IntersectsWith(tobe.Rect))
					return tobe;
			}
			return null;
		}

		//	ensures if block exists, adoptee must match block page number
		public bool Adopt(TextBlock kid) {
			// Only the first kid's page is compared. A kid with PageID 0, or any kid of an empty
			// block, is always accepted.
			if (kid.PageID != 0 && this.Kids.Count > 0 && this.Kids[0].PageID != kid.PageID)
				return false;
			XRectStruct rect = this.Rect;
			rect.Union(kid.Rect);
			this.Rect = rect;
			this.Kids.Add(kid);
			kid.Parent = this;
			return true;
		}

		public TextBlock AddKid() {
			// The new row block has no paragraph or kids, so its PageID is 0 and the page check in
			// Adopt always accepts it.
			TextBlock block = new TextBlock(false);
			this.Adopt(block);
			return block;
		}

		public void ClearKids() {
			Rect = new XRectStruct();
			Kids.Clear();
		}

		/// <summary>
		/// Rebuilds the bounds from direct kids only. Grandchildren count only through their
		/// parents' current Rect values.
		/// </summary>
		public void UpdateRectFromImmediateKids() {
			Rect = new XRectStruct();
			foreach (TextBlock kid in Kids) {
				Rect.Union(kid.Rect);
			}
		}

		public void Sort(bool leftToRight, bool topToBottom) {
			Sort(leftToRight, topToBottom, true);
		}

		public void Sort(bool leftToRight, bool topToBottom, bool recursive) {
			if (Kids == null)
				return;
			if (recursive) {
				foreach (TextBlock kid in Kids) {
					// Kids are sorted before this level, and the two-argument overload keeps the
					// recursion going all the way down.
					kid.Sort(leftToRight, topToBottom);
				}
			}
			if (IsColumn) {
				// Orders kids by larger Bottom first, and reverses that order when topToBottom is
				// false.
				Kids.Sort((a, b) => { return Math.Sign(b.Rect.Bottom - a.Rect.Bottom); });
				if (!topToBottom)
					Kids.Reverse();
			} else {
				Kids.Sort((a, b) => { return Math.Sign(a.Rect.Left - b.Rect.Left); });
				if (!leftToRight)
					Kids.Reverse();
			}
		}

		/// <summary>
		/// Bottoms within epsilon count as the same line and are ordered by Left. With epsilon 2,
		/// bottoms of 100 and 101 tie, so the leftmost block comes first.
		/// </summary>
		public static void SortTopToBottomLeftToRight(List<TextBlock> blocks, double epsilon) {
			blocks.Sort((a, b) => {
				double ddy = b.Rect.Bottom - a.Rect.Bottom;
				if (Math.Abs(ddy) > epsilon)
					return Math.Sign(ddy);
				return Math.Sign(a.Rect.Left - b.Rect.Left);
			});
		}

		public StringBuilder GetText(StringBuilder sb) {
			return GetText(sb, 1000);
		}

		public StringBuilder GetText(StringBuilder sb, int maxDepth) {
			// The depth budget is checked, then decremented, so each level passes one less. A
			// chain deeper than 1000 throws instead of recursing further.
			if (maxDepth-- <= 0)
				throw new StackOverflowException();
			if (Kids != null) {
				foreach (TextBlock kid in Kids) {
					kid.GetText(sb, maxDepth);
				}
			}
			// A node's own paragraph line is written after all of its kids' text.
			if (Para != null) {
				sb.AppendLine(Para.Text);
			}
			return sb;
		}

		public TextParagraph GetTextParagraph() {
			if (Para != null)
				return Para;
			for (int a1 = 0; a1 < Kids.Count; a1++) {
				TextParagraph para = Kids[a1].GetTextParagraph();
				if (para != null)
					return para;
			}
			return null;
		}

		public List<TextParagraph> GetTextParagraphs(List<TextParagraph> paras) {
			GetLeafNodes(paras, null);
			return paras;
		}

		/// <summary>
		/// Replaces the kids with every paragraph leaf beneath them, in depth-first order, and
		/// drops the intermediate blocks.
		/// </summary>
		public void Flatten() {
			List<TextBlock> kids = new List<TextBlock>();
			GetLeafNodes(null, kids);
			Kids = kids;
			for (int a1 = 0; a1 < Kids.Count; a1++) {
				Kids[a1].Parent = this;
			}
		}

		/// <summary>
		/// Either list may be null, which skips collecting that kind of result.
		/// </summary>
		public void GetLeafNodes(List<TextParagraph> paras, List<TextBlock> blocks) {
			if (Kids != null) {
				foreach (TextBlock kid in Kids) {
					kid.GetLeafNodes(paras, blocks);
				}
			}
			if (Para != null) {
				if (paras != null)
					paras.Add(Para);
				if (blocks != null)
					blocks.Add(this);
			}
		}
		#endregion

		#region table detection

		public void GetTextTables(Dictionary<int, List<TextBlock>> tables, Dictionary<int, List<TextBlock>> paras) {
			bool inTabGroupSequence = false;
			GetTextTables(tables, paras, ref inTabGroupSequence);
		}

		/// <summary>
		/// inTabGroupSequence is passed by ref so it carries across siblings and subtrees, and it
		/// records whether the last paragraph visited was tabbed. The first paragraph seen on a
		/// page resets it.
		/// </summary>
		public void GetTextTables(Dictionary<int, List<TextBlock>> tables, Dictionary<int, List<TextBlock>> paras, ref bool inTabGroupSequence) {
			if (Kids != null) {
				foreach (TextBlock kid in Kids) {
					kid.GetTextTables(tables, paras, ref inTabGroupSequence);
				}
			}
			if (Para != null) {
				List<TextBlock> lines = null;
				tables.TryGetValue(PageID, out lines);
				if (lines == null) {
					lines = new List<TextBlock>();
					tables[PageID] = lines;
					inTabGroupSequence = false;
				}
				bool handled = false;
				bool tabbed = Para.Tabbed;
				// For a first tabbed paragraph, this step opens an empty line block. The next step
				// then adopts the paragraph into it, because the flag is now true.
				if (!inTabGroupSequence && tabbed) {
					lines.Add(new TextBlock());
					inTabGroupSequence = true;
					handled = true;
				}
				if (inTabGroupSequence && tabbed) {
					// Adopt refuses only on a page mismatch, and then a fresh block takes the
					// paragraph.
					if (!lines[lines.Count - 1].Adopt(this)) {
						lines.Add(new TextBlock());
						lines[lines.Count - 1].Adopt(this);
					}
					handled = true;
				}
				inTabGroupSequence = tabbed;
				if (!handled) {
					List<TextBlock> notTabbedLines = null;
					paras.TryGetValue(PageID, out notTabbedLines);
					if (notTabbedLines == null) {
						notTabbedLines = new List<TextBlock>();
						paras[PageID] = notTabbedLines;
					}
					notTabbedLines.Add(this);
				}
			}
		}
		#endregion
		#region testing / debugging

		public int Depth {
			get {
				int fMaxDepth = 0;
				int fParas = 0;
				GetDepthAndParaCounts(this, 0, ref fMaxDepth, ref fParas, 1000);
				return fMaxDepth;
			}
		}
		public int Paras {
			get {
				int fMaxDepth = 0;
				int fParas = 0;
				GetDepthAndParaCounts(this, 0, ref fMaxDepth, ref fParas, 1000);
				return fParas;
			}
		}
		public bool IsValid {
			get {
				int fMaxDepth = 0;
				int fParas = 0;
				GetDepthAndParaCounts(this, 0, ref fMaxDepth, ref fParas, 1000);
				return fMaxDepth < 1000;
			}
		}
		/// <summary>
		/// Records the deepest level reached and stops descending at maxAllowableDepth, so IsValid
		/// is false once 1000 is reached. paraCount counts only kids that carry a Para, so the
		/// starting block's own paragraph is never counted.
		/// </summary>
		static void GetDepthAndParaCounts(TextBlock tb, int depth, ref int maxDepth, ref int paraCount, int maxAllowableDepth) {
			if (depth > maxDepth)
				maxDepth = depth;
			if (depth >= maxAllowableDepth)
				return;
			if (tb.Kids != null) {
				foreach (TextBlock kid in tb.Kids) {
					GetDepthAndParaCounts(kid, depth + 1, ref maxDepth, ref paraCount, maxAllowableDepth);
					if (kid.Para != null)
						paraCount++;
				}
			}
		}
		#endregion


	}
}
