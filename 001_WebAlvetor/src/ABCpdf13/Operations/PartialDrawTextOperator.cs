/*
 * Groups consecutive text fragments from one draw-text span into a single tagged item and decides
 * whether the group covers the whole span. Add accepts fragments only in span order from the same
 * stream and offset. FinishCreate then marks the group partial or whole, using a fragsInUse set
 * that is shared across groups. The page, stream and XObject IDs all come from the first
 * fragment's operator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WebAlvetor.ABCpdf13;

namespace WebAlvetor.ABCpdf13.Operations
{
	internal sealed class PartialDrawTextOperator : TaggedTextItem
	{
		public TextOperation TextOperation;
		public List<TextFragment> Fragments = new List<TextFragment>();
		/// <summary>
		/// Set by FinishCreate; true when the fragments cover only part of their text span and
		/// another group already uses the rest.
		/// </summary>
		public bool IsPartialOperator;

		private PartialDrawTextOperator()
		{

		}

		public PartialDrawTextOperator(TextOperation textOp)
		{
			this.TextOperation = textOp;
		}

		public string Text
		{
			get
			{
				return TextOperation.Concatenate(Fragments);
			}
		}

		/// <summary>
		/// The first fragment stands for the whole group; an empty group gives null here, and the
		/// ID properties then return 0.
		/// </summary>
		public DrawTextOperator DrawTextOperator
		{
			get
			{
				if (Fragments.Count > 0)
				{
					return Fragments[0].DrawTextOperator;
				}
				return null;
			}
		}

		public int TextSpanIndex
		{
			get
			{
				if (Fragments.Count > 0)
				{
					return Fragments[0].TextSpanIndex;
				}
				return 0;
			}
		}

		public List<DrawTextOperator> TextSpan
		{
			get
			{
				if (Fragments.Count <= 0)
				{
					return null;
				}
				return Fragments[0].DrawTextOperator.TextSpan;
			}
		}

		public override int PageID { get { var drawTextOp = DrawTextOperator; return drawTextOp == null ? 0 : drawTextOp.PageID; } }
		/// <summary>
		/// The operator holds its stream ID as a string; text that is not an integer gives 0.
		/// </summary>
		public override int StreamID { get { var drawTextOp = DrawTextOperator; int strmId = 0; if (drawTextOp != null) { int.TryParse(drawTextOp.StreamID, out strmId); } return strmId; } }
		/// <summary>
		/// Returns the stream ID only when that stream is a form XObject in the document, and 0
		/// otherwise.
		/// </summary>
		public override int XObjectID { get { var drawTextOp = DrawTextOperator; if (drawTextOp == null) return 0; if(!TagUtils.IsFormXObject(drawTextOp.PageContents.Doc, StreamID)) return 0; return StreamID; } }

		public bool Add(TextFragment fragment)
		{
			if (Fragments.Count == 0)
			{
				Fragments.Add(fragment);
				return true;
			}
			var last = Fragments[Fragments.Count - 1];
			// A fragment joins only if it shares the stream and offset and takes the next span
			// index; after index 2, index 3 is accepted, while index 4 returns false and leaves
			// the group unchanged.
			bool sameStream = fragment.StreamID == last.StreamID && fragment.StreamOffset == last.StreamOffset;
			bool nextSpan = sameStream && fragment.TextSpanIndex == last.TextSpanIndex + 1;
			if (sameStream && nextSpan)
			{
				Fragments.Add(fragment);
				return true;
			}
			return false;
		}

		/// <summary>
		/// A group that does not cover the whole text span is partial. It is treated as whole only
		/// when no other group uses the remaining spans; all spans of the text span are then claimed in
		/// fragsInUse, so a later group that needs them stays partial.
		/// </summary>
		public void FinishCreate(HashSet<DrawTextOperator> fragsInUse)
		{
			IsPartialOperator = false;
			if (Fragments.Count <= 0)
			{
				return;
			}
			var firstFrag = Fragments[0];
			var firstSpan = firstFrag.DrawTextOperator.TextSpan;
			// A null TextSpan counts as one span. A span of 4 operators with fragments at indices
			// 1 and 2 is partial, so indices 0 and 3 are checked next.
			int spanCount = firstSpan != null ? firstSpan.Count : 1;
			this.IsPartialOperator = Fragments.Count != spanCount;
			if (!this.IsPartialOperator)
			{
				return;
			}
			var lastFrag = Fragments[Fragments.Count - 1];
			var opTextSpanOp = firstFrag.DrawTextOperator;
			// A span before the first fragment or after the last one that is already in fragsInUse
			// keeps the group partial, and nothing is claimed.
			for (int i = 0; i < firstFrag.TextSpanIndex; ++i)
			{
				var tsOp = opTextSpanOp.TextSpan[i];
				if (fragsInUse.Contains(tsOp))
				{
					return;
				}
			}
			for (int i = lastFrag.TextSpanIndex + 1; i < opTextSpanOp.TextSpan.Count; ++i)
			{
				var tsOp = opTextSpanOp.TextSpan[i];
				if (fragsInUse.Contains(tsOp))
				{
					return;
				}
			}
			// Only this path adds to fragsInUse; a group that already covers its whole span
			// returns earlier and claims nothing.
			this.IsPartialOperator = false;
			for (int i = 0; i <= lastFrag.TextSpanIndex; ++i)
			{
				var tsOp = opTextSpanOp.TextSpan[i];
				fragsInUse.Add(tsOp);
			}
			for (int i = lastFrag.TextSpanIndex + 1; i < opTextSpanOp.TextSpan.Count; ++i)
			{
				var tsOp = opTextSpanOp.TextSpan[i];
				fragsInUse.Add(tsOp);
			}
		}
	}

}
