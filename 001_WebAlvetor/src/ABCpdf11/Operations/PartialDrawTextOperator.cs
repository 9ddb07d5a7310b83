using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
#if WPF
#endif
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Maps;
using WebAlvetor.ABCpdf14.Matrices;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Objects.Data;

namespace WebAlvetor.ABCpdf11.Operations
{
	sealed class PartialDrawTextOperator : TaggedTextItem
	{
		public TextOperation TextOperation;

		public bool IsPartialOperator;

		public List<TextFragment> Fragments = new List<TextFragment>();

		private PartialDrawTextOperator()
		{
		}

		public PartialDrawTextOperator(TextOperation textOp)
		{
			TextOperation = textOp;
		}

		public string Text
		{
			get { return TextOperation.Concatenate(Fragments); }
		}

		public DrawTextOperator DrawTextOperator
		{
			get { return ((Fragments.Count > 0) ? Fragments[0].DrawTextOperator : null); }
		}

		public int TextSpanIndex
		{
			get { return ((Fragments.Count > 0) ? Fragments[0].TextSpanIndex : 0); }
		}

		public List<DrawTextOperator> TextSpan
		{
			get
			{
				return ((Fragments.Count == 0) ? null : Fragments[0].DrawTextOperator.TextSpan);
			}
		}
		public override int PageID
		{
			get
			{
				DrawTextOperator op = DrawTextOperator;
				return (op == null) ? 0 : op.PageID;
			}
		}

		public override int StreamID
		{
			get
			{
				DrawTextOperator op = DrawTextOperator;
				int result = 0;
				if (op != null) { int.TryParse(op.StreamID, out result); };
				return result;
			}
		}
		public override int XObjectID
		{
			get
			{
				DrawTextOperator op = DrawTextOperator;
				if (op == null) { return 0; }
				if (!TagUtils.IsFormXObject(op.PageContents.Doc, StreamID)) { return 0; }
				return StreamID;
			}
		}

		public bool Add(TextFragment fragment)
		{
			if (Fragments.Count == 0)
			{
				Fragments.Add(fragment);
				return true;
			}

			TextFragment lastFragment = Fragments[Fragments.Count - 1];

			// do the ids match?
			bool idsMatch = fragment.StreamID == lastFragment.StreamID;
			idsMatch &= fragment.StreamOffset == lastFragment.StreamOffset;

			// is it sequential?
			bool sequential = idsMatch;
			sequential &= fragment.TextSpanIndex == lastFragment.TextSpanIndex + 1;

			// we can only add if it's sequential, and the ids match
			if (idsMatch && sequential)
			{
				Fragments.Add(fragment);
				return true;
			}

			return false;
		}

		public void FinishCreate(HashSet<DrawTextOperator> fragsInUse)
		{
			// for speed we've just used references when finding a matching spans to join
			// here, we look at the first and last to see if there's a complete-set on offer.
			IsPartialOperator = false;
			if (Fragments.Count <= 0) { return; }
			TextFragment fragment = Fragments[0];
			int fullSetCount = fragment.DrawTextOperator.TextSpan != null ? fragment.DrawTextOperator.TextSpan.Count : 1;
			IsPartialOperator = (Fragments.Count != fullSetCount);
			if (!IsPartialOperator) { return; }

			TextFragment fragment1 = Fragments[Fragments.Count - 1];
			DrawTextOperator tmpOp = fragment.DrawTextOperator;
			for (int i = 0; i < fragment.TextSpanIndex; i++)
			{
				DrawTextOperator preOp = tmpOp.TextSpan[i];
				if (fragsInUse.Contains(preOp)) { return; }
			}
			for (int i = fragment1.TextSpanIndex + 1; i < tmpOp.TextSpan.Count; i++)
			{
				DrawTextOperator postOp = tmpOp.TextSpan[i];
				if (fragsInUse.Contains(postOp)) { return; }
			}

			//mark the spans that are going to be in use!
			IsPartialOperator = false;
			for (int i = 0; i <= fragment1.TextSpanIndex; i++)
			{
				DrawTextOperator preOp = tmpOp.TextSpan[i];
				fragsInUse.Add(preOp);
			}
			for (int i = fragment1.TextSpanIndex + 1; i < tmpOp.TextSpan.Count; i++)
			{
				DrawTextOperator postOp = tmpOp.TextSpan[i];
				fragsInUse.Add(postOp);
			}
		}
	}
}
