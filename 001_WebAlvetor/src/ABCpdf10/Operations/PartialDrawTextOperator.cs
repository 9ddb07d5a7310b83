namespace WebAlvetor.ABCpdf10.Operations
{
    /// <summary>
    /// Part of a TextItem that may expand into several DrawTextOperators
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "Instantiated through reflection")]
    internal sealed class PartialDrawTextOperator : TaggedTextItem
    {
        /// <summary>
        /// The parameterless constructor leaves TextOperation null, so Text throws until it is set.
        /// </summary>
        private PartialDrawTextOperator()
        {
        }

        public PartialDrawTextOperator(TextOperation textOp)
        {
            this.TextOperation = textOp;
        }

        public TextOperation TextOperation;
        public bool IsPartialOperator;
        public System.Collections.Generic.List<TextFragment> Fragments = new System.Collections.Generic.List<TextFragment>();

        public string Text
        {
            get
            {
                return this.TextOperation.Concatenate(this.Fragments);
            }
        }

        public DrawTextOperator DrawTextOperator
        {
            get
            {
                // The first fragment stands for the whole partial. When there are no fragments,
                // the derived properties return null or 0.
                return this.Fragments.Count <= 0 ? null : this.Fragments[0].DrawTextOperator;
            }
        }
        public int TextSpanIndex
        {
            get
            {
                return this.Fragments.Count <= 0 ? 0 : this.Fragments[0].TextSpanIndex;
            }
        }
        public System.Collections.Generic.List<DrawTextOperator> TextSpan
        {
            get
            {
                return this.Fragments.Count <= 0 ? null : this.Fragments[0].DrawTextOperator.TextSpan;
            }
        }

        public override int PageID
        {
            get
            {
                DrawTextOperator textOp = this.DrawTextOperator;
                return textOp == null ? 0 : textOp.PageID;
            }
        }

        public override int StreamID
        {
            get
            {
                DrawTextOperator textOp = this.DrawTextOperator;
                int result = 0;
                if (textOp != null)
                {
                    // If the stream ID does not parse as an integer, the result is 0. XObjectID
                    // then treats it like a missing stream.
                    int.TryParse(textOp.StreamID, out result);
                }
                return result;
            }
        }

        public override int XObjectID
        {
            get
            {
                DrawTextOperator tOper = this.DrawTextOperator;
                if (tOper == null)
                {
                    return 0;
                }
                if (!TagUtils.IsFormXObject(tOper.PageContents.Doc, this.StreamID))
                {
                    return 0;
                }
                return this.StreamID;
            }
        }

        /// <summary>
        /// This is used during FindOwnedFragments; the partial adds a fragment only if it continues
        /// the current run. Returns false if the run ends.
        /// </summary>
        public bool Add(TextFragment fragment)
        {
            if (this.Fragments.Count == 0)
            {
                this.Fragments.Add(fragment);
                return true;
            }
            TextFragment lastFragment = this.Fragments[this.Fragments.Count - 1];
            // A fragment continues the run only if it has the same stream and offset and its span
            // index is exactly one more than the last fragment's. For example, indexes 2 then 3
            // are accepted, but 2 then 4 are not.
            bool sameRun = fragment.StreamID == lastFragment.StreamID
                && fragment.StreamOffset == lastFragment.StreamOffset;
            bool sameText = sameRun
                && fragment.TextSpanIndex == lastFragment.TextSpanIndex + 1;
            // In an incremental update, a page may contain a partial PDF operator from a previous update. In this case
            // the stream ID and stream offset above may still match between this run and the dangling partial if the
            // subsequent update did something that shifted binary, but the text won't be the same, so we need to reject 
            // the operator when we hit it
            if (sameRun && sameText)
            {
                this.Fragments.Add(fragment);
                return true;
            }
            return false;
        }

        /// <summary>
        /// This determines whether to keep the partial. Greedily assumes it's complete, then checks if all that DrawTextOperator 
        /// is owned by our Inline or Gap.TaggedUnits, if so it keeps the updated IsPartialOperator else it resets to true.
        /// </summary>
        public void FinishCreate(System.Collections.Generic.HashSet<DrawTextOperator> fragsInUse)
        {
            this.IsPartialOperator = false;
            if (this.Fragments.Count <= 0)
            {
                return;
            }
            TextFragment first = this.Fragments[0];

            // When there is no TextSpan, the operator counts as having one fragment, so a single
            // fragment is treated as complete.
            int firstTSI = first.DrawTextOperator.TextSpan != null ? first.DrawTextOperator.TextSpan.Count : 1;
            this.IsPartialOperator = this.Fragments.Count != firstTSI;
            if (!this.IsPartialOperator)
            {
                // All the fragments owned by this partial are from a single DrawTextOperator's TextSpan and our TextOperation is
                // complete, so we don't need to check anything, we just return with IsPartialOperator false
                return;
            }

            TextFragment last = this.Fragments[this.Fragments.Count - 1];
            DrawTextOperator drawTextOperator = first.DrawTextOperator;
            // The partial is kept only if no other part of the same operator's span is already
            // claimed, before or after our fragments.
            for (int i = 0; i < first.TextSpanIndex; i++)
            {
                DrawTextOperator before = drawTextOperator.TextSpan[i];
                if (fragsInUse.Contains(before))
                {
                    return;
                }
            }

            for (int i = last.TextSpanIndex + 1; i < drawTextOperator.TextSpan.Count; i++)
            {
                DrawTextOperator after = drawTextOperator.TextSpan[i];
                if (fragsInUse.Contains(after))
                {
                    return;
                }
            }

            // Once no part is claimed elsewhere, this partial takes the whole operator and marks
            // all its span entries as in use, so later partials see them as claimed.
            this.IsPartialOperator = false;
            for (int i = 0; i <= last.TextSpanIndex; i++)
            {
                DrawTextOperator before = drawTextOperator.TextSpan[i];
                fragsInUse.Add(before);
            }
            for (int i = last.TextSpanIndex + 1; i < drawTextOperator.TextSpan.Count; i++)
            {
                DrawTextOperator after = drawTextOperator.TextSpan[i];
                fragsInUse.Add(after);
            }
        }

    }
}
