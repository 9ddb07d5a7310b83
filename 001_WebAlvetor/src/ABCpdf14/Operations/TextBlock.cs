using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
#if GDI
#endif
#if WPF
using System.Windows.Media;
using System.Windows.Ink;
using System.Windows;
#endif

using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf14.Operations {
	[DebuggerDisplay("Rect = {Rect.ToString(\"N1\")} Text = {Text}")]
	internal sealed class TextBlock {

		#region Construction

		public int BlockID;
		public TextParagraph Para;
		public TextBlock Parent;
		public XRectStruct Rect;
		public List<TextBlock> Kids = new List<TextBlock>();
		public XRectStruct[] TableColumns;
		public int TableHeaderRows;
		public string CustomTag;

		public bool IsColumn = true;

		private TextBlock() { }

		public TextBlock(bool isColumn) {
			IsColumn = isColumn;
		}

		public TextBlock(List<TextBlock> kids, bool isColumn) {
			Kids = kids;
			IsColumn = isColumn;
			foreach (TextBlock block in Kids) {
				block.Parent = this;
				Rect.Union(block.Rect);
			}
		}

		public static List<TextBlock> FromParas(List<TextParagraph> paras, int startIndex, int length) {
			List<TextBlock> res = new List<TextBlock>();
			for (int a = 0; a < length; a++) {
				TextBlock block = FromPara(paras[a + startIndex]);
				res.Add(block);
			}
			return res;
		}

		public static TextBlock FromPara(TextParagraph para) {
			return new TextBlock() { Para = para, Rect = new XRectStruct(para.Rect), Kids = null };
		}


		#endregion

		#region Basics

		public int PageID {
			get {
				if (Para != null) return Para.PageID;
				if (Kids.Count > 0) return Kids[0].PageID;
				return 0;
			}
		}

		public int TabCount {
			get {
				if (Para == null) return 0;
				return Para.TabCount;
			}
		}

		public string Text {
			get {
				StringBuilder sb = GetText(new StringBuilder());
				return sb.ToString();
			}
		}

		public TagUtils.ListType ListType {
			get {
				if (Para != null) return Para.ListType;
				if (Kids.Count > 0) return Kids[0].ListType;
				return TagUtils.ListType.None;
			}
		}
		#endregion

		#region Geometry

		public double Measure {
			get {
				if (!IsColumn) return Rect.Width;
				return Rect.Height;
			}
		}

		public double MeanKidSize {
			get {
				if (Kids == null || Kids.Count == 0) return double.MaxValue;
				return Measure / Kids.Count;
			}
		}

		#endregion

		#region Manipulation

		public bool HorizontalAlignmentLeft = true;
		public bool HorizontalAlignmentRight = true;
		public bool HorizontalAlignmentCenter = true;

		public bool VerticalAlignmentTop = true;
		public bool VerticalAlignmentBottom = true;
		public bool VerticalAlignmentCenter = true;

		public bool UpdateHorizontalAlignment(TextBlock kid) {
			double tolerance = TagUtils.ArbitraryGroupAlignmentLeniency * Rect.Width;
			if (HorizontalAlignmentLeft) {
				double xL = Math.Abs(kid.Rect.Left - Rect.Left);
				HorizontalAlignmentLeft = xL < tolerance;
			}
			if (HorizontalAlignmentRight) {
				double xR = Math.Abs(kid.Rect.Right - Rect.Right);
				HorizontalAlignmentRight = xR < tolerance;
			}
			if (HorizontalAlignmentCenter) {
				double kidMid = kid.Rect.Left + kid.Rect.Width / 2;
				double thisMid = Rect.Left + Rect.Width / 2;
				double xC = Math.Abs(kidMid - thisMid);
				HorizontalAlignmentCenter = xC < tolerance;
			}
			return HorizontalAlignmentLeft || HorizontalAlignmentRight || HorizontalAlignmentCenter;
		}

		public bool UpdateVerticalAlignment(TextBlock kid) {
			double tolerance = TagUtils.ArbitraryGroupAlignmentLeniency * Rect.Height;
			if (VerticalAlignmentTop) {
				double yT = Math.Abs(kid.Rect.Top - Rect.Top);
				VerticalAlignmentTop = yT < tolerance;
			}
			if (VerticalAlignmentBottom) {
				double yB = Math.Abs(kid.Rect.Bottom - Rect.Bottom);
				VerticalAlignmentBottom = yB < tolerance;
			}
			if (VerticalAlignmentCenter) {
				double kidMid = kid.Rect.Bottom + kid.Rect.Height / 2;
				double thisMid = Rect.Bottom + Rect.Height / 2;
				double xC = Math.Abs(kidMid - thisMid);
				VerticalAlignmentCenter = xC < tolerance;
			}
			return VerticalAlignmentTop || VerticalAlignmentBottom || VerticalAlignmentCenter;
		}

		public bool Adopt(TextBlock kid, List<TextBlock> community) {
			bool adopt = true;
			bool horizontalAlignmentLeft = HorizontalAlignmentLeft;
			bool horizontalAlignmentRight = HorizontalAlignmentRight;
			bool horizontalAlignmentCenter = HorizontalAlignmentCenter;

			bool verticalAlignmentTop = VerticalAlignmentTop;
			bool verticalAlignmentBottom = VerticalAlignmentBottom;
			bool verticalAlignmentCenter = VerticalAlignmentCenter;

			if (adopt && Kids.Count > 0) {
				bool h = UpdateHorizontalAlignment(kid);
				bool v = UpdateVerticalAlignment(kid);
				adopt = (IsColumn ? h : v);
			}

			if (adopt) {
				XRectStruct prev = Rect;
				Rect.Union(kid.Rect);

				if (Kids.Count > 0 && community != null) {
					adopt = (Intersects(community, kid) == null);
				}
				if (adopt) {
					Kids.Add(kid);
					kid.Parent = this;
				}
				else {
					Rect = prev;
				}
			}

			// If we aren't adopting, MUST keep alignments unchanged
			if (!adopt) {
				HorizontalAlignmentLeft = horizontalAlignmentLeft;
				HorizontalAlignmentRight = horizontalAlignmentRight;
				HorizontalAlignmentCenter = horizontalAlignmentCenter;

				VerticalAlignmentTop = verticalAlignmentTop;
				VerticalAlignmentBottom = verticalAlignmentBottom;
				VerticalAlignmentCenter = verticalAlignmentCenter;
			}
			return adopt;
		}

		public TextBlock Intersects(IEnumerable<TextBlock> community, TextBlock ignore) {
			foreach (TextBlock b in community) {
				if ((b != this) && (b.Parent != this) && (b != ignore)) {
					if (Rect.IntersectsWith(b.Rect)) {
						return b;
					}
				}
			}
			return null;
		}

		public bool AdoptAsColumnRow(TextBlock kid, List<TextBlock> community) {
			bool adopt = true;
			if (adopt && Kids.Count > 0) {
				// all kids must overlap horizontally
				adopt = Rect.Left <= kid.Rect.Right && Rect.Right >= kid.Rect.Left;
			}

			if (adopt) {
				HashSet<TextBlock> absorbed = null;
				TextBlock b;
				XRectStruct prev = Rect;
				prev.Union(kid.Rect);

				if (Kids.Count > 0 && community != null) {
					for (int i = 0; i < community.Count; i++) {
						b = community[i];
						if ((b != this) && (b != kid)) {
							if (absorbed == null || !absorbed.Contains(b)) {
								if (b.Paras < TagUtils.ArbitraryMinimumTableHeight) {
									// Kidnap the peasant
									if (absorbed == null) absorbed = new HashSet<TextBlock>();
									absorbed.Add(b);
									prev.Union(b.Rect);
									i = 0;
								}
								else {
									adopt = !prev.IntersectsWith(b.Rect);
									if (!adopt) break;
								}
							}
						}
					}
				}

				if (adopt) {
					Kids.Add(kid);
					kid.Parent = this;
					if (absorbed != null) {
						foreach (TextBlock a in absorbed) {
							Kids.Add(a);
							a.Parent = this;
							community.Remove(a);
						}
					}
					Rect = prev;
				}
			}
			return adopt;
		}

		public bool AdoptAsTableColumn(TextBlock kid, List<TextBlock> community, Dictionary<TextBlock, HashSet<int>> tabLines) {
			bool adopt = true;
			if (adopt && Kids.Count > 0) {
				// all kids must overlap vertically
				adopt = Rect.Top >= kid.Rect.Bottom && Rect.Bottom <= kid.Rect.Top;
			}

			if (adopt) {
				XRectStruct prev = Rect;
				prev.Union(kid.Rect);

				if (Kids.Count > 0 && community != null) {
					for (int i = 0; i < community.Count; i++) {
						TextBlock b = community[i];
						if ((b.Parent != this) && (b != kid)) {
							adopt = !prev.IntersectsWith(b.Rect);
							if (!adopt) break;
						}
					}
				}

				HashSet<int> prevTabLines = null;
				HashSet<int> allLines = null;
				if (adopt) {
					allLines = new HashSet<int>();
					foreach (TextBlock block in kid.Kids) {
						int b = (block.Para != null ? block.Para.TabLine : -1);
						if (b >= 0) allLines.Add(b);
					}
					tabLines.TryGetValue(this, out prevTabLines);
					if (Kids.Count > 0) {
						adopt = prevTabLines != null;
						if (adopt) {
							allLines.IntersectWith(prevTabLines);
							adopt = allLines.Count > kid.Kids.Count * TagUtils.ArbitraryMinimumTabGroupOverlap;
						}
					}
				}

				if (adopt) {
					Kids.Add(kid);
					kid.Parent = this;
					Rect = prev;
					if (prevTabLines == null) {
						tabLines[this] = allLines;
					}
					else {
						prevTabLines.UnionWith(allLines);
					}
				}
			}
			return adopt;
		}

		public bool Adopt(TextBlock kid) {
			// Can't mix pages
			if (kid.PageID != 0 && (Kids.Count > 0 && Kids[0].PageID != kid.PageID)) return false;

			XRectStruct prev = Rect;
			prev.Union(kid.Rect);
			Rect = prev;
			Kids.Add(kid);
			kid.Parent = this;
			return true;
		}

		public TextBlock AddKid() {
			TextBlock r = new TextBlock(false);
			Adopt(r);
			return r;
		}

		public void ClearKids() {
			Rect = new XRectStruct();
			Kids.Clear();
		}

		public void UpdateRectFromImmediateKids() {
			Rect = new XRectStruct();
			foreach (TextBlock block in Kids) {
				Rect.Union(block.Rect);
			}
		}

		public void Sort(bool leftToRight, bool topToBottom) {
			Sort(leftToRight, topToBottom, true);
		}

		public void Sort(bool leftToRight, bool topToBottom, bool recursive) {
			if (Kids == null) return;
			if (recursive) {
				foreach (TextBlock kid in Kids) {
					kid.Sort(leftToRight, topToBottom);
				}
			}
			if (IsColumn) {
				// Sorting columns
				Kids.Sort((TextBlock t, TextBlock u) => u.Rect.Top.CompareTo(t.Rect.Top));
				if (!topToBottom) Kids.Reverse();
			}
			else {
				Kids.Sort((TextBlock t, TextBlock u) => t.Rect.Left.CompareTo(u.Rect.Left));
				if (!leftToRight) Kids.Reverse();
			}
		}

		public static void SortTopToBottomLeftToRight(List<TextBlock> blocks, double epsilon, bool invertHorizontalOrder) {
			blocks.Sort((t, u) => {
				double at, bt;
				at = t.Rect.Top;
				bt = u.Rect.Top;
				if (Math.Abs(at - bt) < epsilon) {
					if (invertHorizontalOrder) return u.Rect.Right.CompareTo(t.Rect.Right);
					return t.Rect.Left.CompareTo(u.Rect.Left);
				}
				return u.Rect.Top.CompareTo(t.Rect.Top);
			});
		}

		public StringBuilder GetText(StringBuilder sb) {
			return GetText(sb, 1000);
		}

		public StringBuilder GetText(StringBuilder sb, int maxDepth) {
			if (maxDepth-- <= 0) throw new StackOverflowException();
			if (Kids != null) {
				foreach (TextBlock kid in Kids) {
					kid.GetText(sb, maxDepth);
				}
			}
			if (Para != null) {
				sb.AppendLine(Para.Text);
			}
			return sb;
		}

		public TextParagraph GetTextParagraph() {
			if (Para != null) return Para;
			for (int a = 0; a < Kids.Count; a++) {
				TextParagraph para = Kids[a].GetTextParagraph();
				if (para != null) return para;
			}
			return null;
		}

		public List<TextParagraph> GetTextParagraphs(List<TextParagraph> paras) {
			GetLeafNodes(paras, null);
			return paras;
		}

		public void Flatten() {
			List<TextBlock> blocks = new List<TextBlock>();
			GetLeafNodes(null, blocks);
			Kids = blocks;
			for (int a = 0; a < Kids.Count; a++) {
				Kids[a].Parent = this;
			}
		}

		public void GetLeafNodes(List<TextParagraph> paras, List<TextBlock> blocks) {
			if (Kids != null) {
				foreach (TextBlock b in Kids) {
					b.GetLeafNodes(paras, blocks);
				}
			}
			if (Para != null) {
				if (paras != null) paras.Add(Para);
				if (blocks != null) blocks.Add(this);
			}
		}

		public void GetTextTables(Dictionary<int, List<TextBlock>> tables, Dictionary<int, List<TextBlock>> paras) {
			bool dummy = false;
			GetTextTables(tables, paras, ref dummy);
		}

		public void GetTextTables(Dictionary<int, List<TextBlock>> tables, Dictionary<int, List<TextBlock>> paras, ref bool inTabGroupSequence) {
			if (Kids != null) {
				foreach (TextBlock kid in Kids) {
					kid.GetTextTables(tables, paras, ref inTabGroupSequence);
				}
			}
			if (Para != null) {
				List<TextBlock> blocks = null;
				tables.TryGetValue(PageID, out blocks);
				if (blocks == null) {
					blocks = new List<TextBlock>();
					tables[PageID] = blocks;
					inTabGroupSequence = false;
				}
				bool adopted = false;
				bool nextInTabGroupSequence = Para.Tabbed;

				if (!inTabGroupSequence && nextInTabGroupSequence) {
					blocks.Add(new TextBlock());
					inTabGroupSequence = true;
					adopted = true;
				}
				if (inTabGroupSequence && nextInTabGroupSequence) {
					if (!blocks[blocks.Count - 1].Adopt(this)) {
						blocks.Add(new TextBlock());
						blocks[blocks.Count - 1].Adopt(this);
					}
					adopted = true;
				}

				inTabGroupSequence = nextInTabGroupSequence;
				if (!adopted) {
					List<TextBlock> paraList = null;
					paras.TryGetValue(PageID, out paraList);
					if (paraList == null) {
						paraList = new List<TextBlock>();
						paras[PageID] = paraList;
					}
					paraList.Add(this);
				}
			}
		}

		#endregion

		#region Diagnostics

		public int Depth {
			get {
				int depth = 0;
				int paras = 0;
				CalcDepthAndParaCount(this, 0, ref depth, ref paras, 1000);
				return depth;
			}
		}

		public int Paras {
			get {
				int depth = 0;
				int paras = 0;
				CalcDepthAndParaCount(this, 0, ref depth, ref paras, 1000);
				return paras;
			}
		}

		public bool IsValid {
			get {
				int depth = 0;
				int paras = 0;
				CalcDepthAndParaCount(this, 0, ref depth, ref paras, 1000);
				return depth < 1000;
			}
		}

		static void CalcDepthAndParaCount(TextBlock block, int depth, ref int maxDepth, ref int maxParas, int maxAllowedDepth) {
			if (depth > maxDepth) maxDepth = depth;
			if (depth >= maxAllowedDepth) return;
			if (block.Kids != null) {
				foreach (TextBlock kid in block.Kids) {
					CalcDepthAndParaCount(kid, depth + 1, ref maxDepth, ref maxParas, maxAllowedDepth);
					if (kid.Para != null) maxParas++;
				}
			}
		}

		#endregion

	}

}
