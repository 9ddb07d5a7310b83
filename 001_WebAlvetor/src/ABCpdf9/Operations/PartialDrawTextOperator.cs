/*
 * Groups consecutive text fragments from one text span and decides whether the group covers the
 * whole span or only part of it. Add accepts a fragment only when it shares the stream ID and
 * offset of the last fragment and its span index is exactly one higher. FinishCreate compares the
 * fragment count with the span length, and it uses a set shared across groups to let a group claim
 * the whole span when no other group already uses any of the span's operators. The location
 * properties all derive from the first fragment.
 */
using WebAlvetor.ABCpdf14.Internal.PdfA;
using System;
using System.Collections.Generic;
using Internal = WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf9.Operations
{
	internal sealed class PartialDrawTextOperator : TaggedTextItem
	{
		public TextOperation TextOperation;
		public List<TextFragment> Fragments = new List<TextFragment>();
		public bool IsPartialOperator;

		private PartialDrawTextOperator()
		{
		}

		public PartialDrawTextOperator(TextOperation textOp)
		{
            TextOperation = textOp;
		}

		public string Text {
			get {
				return TextOperation.Concatenate(Fragments);
			}
		}

		public DrawTextOperator DrawTextOperator {
			get {
				if (Fragments.Count > 0)
				{
					return Fragments[0].DrawTextOperator;
				}
				return null;
			}
		}

		public int TextSpanIndex {
			get {
				if (Fragments.Count > 0)
				{
					return Fragments[0].TextSpanIndex;
				}
				return 0;
			}
		}

		public List<DrawTextOperator> TextSpan {
			get {
				if (Fragments.Count > 0)
				{
					return Fragments[0].DrawTextOperator.TextSpan;
				}
				return null;
			}
		}

		public override int PageID {
			get {
				DrawTextOperator textOperator = DrawTextOperator;
				if (textOperator == null)
				{
					return 0;
				}
				return textOperator.PageID;
			}
		}

		/// <summary>
		/// The operator stores its stream ID as a string, so a value that cannot be parsed yields
		/// 0.
		/// </summary>
		public override int StreamID {
			get {
				DrawTextOperator textOperator = DrawTextOperator;
				int id = 0;
				if (textOperator != null)
				{
					int.TryParse(textOperator.StreamID, out id);
				}
				return id;
			}
		}

		/// <summary>
		/// Returns the stream ID only when that stream is a form XObject; otherwise it returns 0.
		/// </summary>
		public override int XObjectID {
			get {
				DrawTextOperator textOperator = DrawTextOperator;
				if (textOperator == null)
				{
					return 0;
				}
				if (!TagUtils.IsFormXObject(textOperator.PageContents.Doc, StreamID))
				{
					return 0;
				}
				return StreamID;
			}
		}

		/// <summary>
		/// Example: if the last fragment has span index 2, a fragment with the same stream and
		/// offset and index 3 is appended, while index 4 or a different offset returns false.
		/// </summary>
		public bool Add(TextFragment fragment)
		{
			if (Fragments.Count == 0)
			{
				Fragments.Add(fragment);
				return true;
			}
			TextFragment last = Fragments[Fragments.Count - 1];
			bool sameID = fragment.StreamID == last.StreamID && fragment.StreamOffset == last.StreamOffset;
			bool sameIndex = sameID && fragment.TextSpanIndex == last.TextSpanIndex + 1;
			if (sameID && sameIndex)
			{
				Fragments.Add(fragment);
				return true;
			}
			return false;
		}

		public void FinishCreate(HashSet<DrawTextOperator> fragsInUse)
		{
			IsPartialOperator = false;
			if (Fragments.Count <= 0)
			{
				return;
			}
			// A null TextSpan counts as a span of one operator.
			int spanCount = Fragments[0].DrawTextOperator.TextSpan != null ? Fragments[0].DrawTextOperator.TextSpan.Count : 1;
			IsPartialOperator = Fragments.Count != spanCount;
			if (!IsPartialOperator)
			{
				return;
			}
			TextFragment first = Fragments[0];
			TextFragment last = Fragments[Fragments.Count - 1];
			DrawTextOperator drawTextOperator = first.DrawTextOperator;
            int i;
            // If any operator before or after this group is already used by another group, this
            // group stays partial.
            for (i = 0; i < first.TextSpanIndex; i++)
			{
				DrawTextOperator drawTextOperator2 = drawTextOperator.TextSpan[i];
				if (fragsInUse.Contains(drawTextOperator2))
				{
					return;
				}
            }
            for (i = last.TextSpanIndex + 1; i < drawTextOperator.TextSpan.Count; i++) {
				DrawTextOperator drawTextOperator2 = drawTextOperator.TextSpan[i];
				if (fragsInUse.Contains(drawTextOperator2)) {
					return;
				}
            }
			// Otherwise this group claims the whole span, so later groups from the same span
			// see those operators as in use and stay partial.
			IsPartialOperator = false;
			for (i = 0; i <= last.TextSpanIndex; i++)
			{
				DrawTextOperator drawTextOperator2 = drawTextOperator.TextSpan[i];
				fragsInUse.Add(drawTextOperator2);
            }
            for (i = last.TextSpanIndex + 1; i < drawTextOperator.TextSpan.Count; i++) {
				DrawTextOperator drawTextOperator2 = drawTextOperator.TextSpan[i];
				fragsInUse.Add(drawTextOperator2);
			}
		}
	}
}
