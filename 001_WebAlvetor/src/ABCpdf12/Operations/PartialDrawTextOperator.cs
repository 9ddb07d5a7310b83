/*
 * Groups TextFragments that follow one another inside a single DrawTextOperator's text span into
 * one tagged item, and takes its page, stream and form XObject IDs from the first fragment. Add
 * grows the group one fragment at a time. FinishCreate then decides whether the group covers only
 * part of the operator's span, using a set of span entries shared across groups.
 */
using WebAlvetor.ABCpdf12.Operations;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf12.Operations
{
	internal sealed class PartialDrawTextOperator : TaggedTextItem
	{
		public TextOperation TextOperation;
		public bool IsPartialOperator = false;

		public List<TextFragment> Fragments = new List<TextFragment>();

		private PartialDrawTextOperator() : base() {}

		public PartialDrawTextOperator(TextOperation textOp) : base()
		{
			TextOperation = textOp;
		}

		public string Text { get { return TextOperation.Concatenate(Fragments); } }
		
		public DrawTextOperator DrawTextOperator 
		    { get { return Fragments.Count == 0 ? null : Fragments[0].DrawTextOperator; } }

		public int TextSpanIndex
            { get { return Fragments.Count == 0 ? 0 : Fragments[0].TextSpanIndex; } }
		
		public List<DrawTextOperator> TextSpan 
		    { get { return Fragments.Count == 0 ? null : Fragments[0].DrawTextOperator.TextSpan; } }

		/// <summary>Return containing PageID for TextOperator (from first TextFragment)</summary>
		public override int PageID
		    { get { var op = DrawTextOperator; return op == null ? 0 : op.PageID; } }

		/// <summary>Return containing Stream Object ID for TextOperator (from first TextFragment)</summary>
		public override int StreamID 
		    { 
                // A StreamID string that does not parse leaves id at 0, the same value used when
                // there are no fragments.
                get { var op = DrawTextOperator; int id = 0; if (op != null) int.TryParse(op.StreamID, out id); return id; }
            }
            
		/// <summary>Return ID if this item's resource is a Form XObject</summary>
		public override int XObjectID 
		    { get { var op = DrawTextOperator; if (op == null) return 0; return !TagUtils.IsFormXObject(op.PageContents.Doc, StreamID) ? 0 : StreamID; } }

		public bool Add(TextFragment fragment)
		{
			// The first fragment is always accepted. Later ones must share the last fragment's
			// stream ID and offset and have the next span index: after index 2, index 3 is
			// accepted but 4 or 2 is rejected.
			if (Fragments.Count == 0) { Fragments.Add(fragment); return true; }
			var lastTextFragment = Fragments[Fragments.Count - 1];
            var streamIDMatching = fragment.StreamID == lastTextFragment.StreamID && fragment.StreamOffset == lastTextFragment.StreamOffset;
            var indexMatching = streamIDMatching && fragment.TextSpanIndex == lastTextFragment.TextSpanIndex + 1;
			if (streamIDMatching && indexMatching) { Fragments.Add(fragment); return true; }
			return false;
		}
		public void FinishCreate(HashSet<DrawTextOperator> fragsInUse)
		{
			IsPartialOperator = false;
			if (Fragments.Count <= 0) return;
			var firstFragment = Fragments[0];
			// A null TextSpan counts as length 1, so one fragment makes a whole operator and needs
			// no claiming.
			var textSpanLength = firstFragment.DrawTextOperator.TextSpan != null ? firstFragment.DrawTextOperator.TextSpan.Count : 1;
			IsPartialOperator = Fragments.Count != textSpanLength;
			if (!IsPartialOperator) return;
			var lastFragment = Fragments[Fragments.Count - 1];
			var dto = firstFragment.DrawTextOperator;
			// If any span entry outside this group's range is already claimed by another group,
			// the group stays partial and claims nothing.
			for (var ix = 0; ix < firstFragment.TextSpanIndex; ix++)
			{
				var tms = dto.TextSpan[ix];
				if (fragsInUse.Contains(tms)) return;
			}
			for (var ix = lastFragment.TextSpanIndex + 1; ix < dto.TextSpan.Count; ix++)
			{
				var tms = dto.TextSpan[ix];
				if (fragsInUse.Contains(tms)) return;
			}
			// Otherwise this group takes all the entries of the span. It claims them in
			// fragsInUse and is then treated as covering the whole operator.
			IsPartialOperator = false;
			for (var ix = 0; ix <= lastFragment.TextSpanIndex; ix++)
			{
				var tms = dto.TextSpan[ix];
				fragsInUse.Add(tms);
			}
			for (var ix = lastFragment.TextSpanIndex + 1; ix < dto.TextSpan.Count; ix++)
			{
				var tms = dto.TextSpan[ix];
				fragsInUse.Add(tms);
			}
		}
	}
}
