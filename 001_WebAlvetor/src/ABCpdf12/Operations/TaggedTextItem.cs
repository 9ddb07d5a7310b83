/*
 * Rewrites PDF content streams so that text and images carry marked-content tags, collecting the
 * output per stream in StringBuilders keyed by stream ID. TaggedTextItem is the base for items
 * registered in Partials at a stream position. When Rewrite reaches such a position it emits the
 * item, wrapped in a Span BDC/EMC when it has an MCID. Other operators are copied, with XPush/XPop
 * around runs of drawing operators and around certain state operators. StreamChanging must run
 * before Rewrite for a stream, since it selects the builder Append writes to. Partials and
 * StreamIDToPageOrXObjectID are not created here and must be assigned first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Operations.ContentOperators;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf12.Operations
{
    /// <summary>
    /// Base for anything tagged at a content-stream position. Mcid stays -1 until an ID is
    /// assigned, and the rewriter only emits a Span for values of 0 or more. A non-null CustomTag
    /// is written as its own line before the item and later closed with XPop.
    /// </summary>
    internal abstract class TaggedTextItem
    {
        public abstract int PageID { get; }
        public abstract int StreamID { get; }
        public abstract int XObjectID { get; }

        public int Mcid = -1;
        public string CustomTag;

        protected TaggedTextItem() { }

        /// <summary>
        /// XObjectID 0 means the item lies directly in a page stream, so the page ID is returned
        /// instead.
        /// </summary>
        public int PageOrXObjectID
        {
            get
            {
                int id = XObjectID;
                return id == 0 ? PageID : id;
            }
        }
    }

    internal sealed class TaggingContentRewriter : ContentRewriter
    {
        /// <summary>
        /// Items to tag, keyed by stream ID and operator offset; Rewrite checks every operator here
        /// before any other handling.
        /// </summary>
        public Dictionary<StreamRef, List<TaggedTextItem>> Partials;
        /// <summary>
        /// One output builder per stream ID; as a SortedDictionary it enumerates in ascending
        /// stream ID.
        /// </summary>
        public IDictionary<int, StringBuilder> StringBuilders = new SortedDictionary<int, StringBuilder>();
        public IDictionary<int, int> StreamIDToPageOrXObjectID;
        /// <summary>
        /// Receives the stream ID passed to Rewrite whenever a q follows a cm with no BT in
        /// between.
        /// </summary>
        public ISet<int> TextBlocksContainingIllegalCm = new HashSet<int>();
        /// <summary>
        /// Builder for the current stream, set by StreamChanging; Append and AppendLine write into
        /// it.
        /// </summary>
        StringBuilder fix;
        bool IllegalCmDetected;
        bool InMarkedSection;
        public TaggingContentRewriter(PageContents contents, HashSet<string> operatorsToSkip)
            : base(contents, operatorsToSkip)
        {
            // Both indent sets come from the same comma-separated list; the left set also holds Q.
            IndentRightCommands = new HashSet<string>(ADUtils.BT_ET_cm_q.Split(','));
            IndentLeftCommands = new HashSet<string>((ADUtils.BT_ET_cm_q + ",Q").Split(','));
        }

        /// <summary>
        /// Runs when moving between streams, with 0 meaning no stream. Leaving a stream undoes its
        /// indent. Entering one maps it to itself if it is unseen and reuses its builder, so
        /// returning to a stream appends to the earlier output.
        /// </summary>
        public override void StreamChanging(int oldID, int newID)
        {
            if (oldID != 0)
            {
                IndentLevel--;
                // The discarded dictionary read throws KeyNotFoundException if oldID was never
                // mapped.
                _ = StreamIDToPageOrXObjectID[oldID];
            }
            if (newID != 0)
            {
                int doID = 0;
                if (!StreamIDToPageOrXObjectID.TryGetValue(newID, out doID))
                {
                    doID = newID;
                    StreamIDToPageOrXObjectID[newID] = doID;
                }
                StringBuilders.TryGetValue(newID, out fix);
                if (fix == null)
                {
                    fix = new StringBuilder();
                    StringBuilders[newID] = fix;
                    // The section and cm flags reset only for a new builder; on return to a known
                    // stream they carry over from the stream just left.
                    IllegalCmDetected = InMarkedSection = false;
                }
                IndentLevel++;
            }
        }

        public override void Rewrite(Doc doc, string command, string op, int id, int offset, int length)
        {
            StreamRef sr = new StreamRef(id, offset);
            List<TaggedTextItem> partials = null;
            // A registered position replaces the command entirely. A lone DrawImageOperator
            // becomes a tagged image, anything else a rewritten text operator, and the original
            // command is not copied again.
            if (Partials.TryGetValue(sr, out partials))
            {
                DrawImageOperator image = partials.Count == 1 ? partials[0] as DrawImageOperator : null;
                if (image != null)
                    RewriteDrawImage(doc, sr, command, image.Mcid);
                else
                    RewriteTaggedText(command, partials);
                return;
            }
            // The first operator from this drawing list while no section is open starts one:
            // XPush, one more indent level, then the command itself.
            if ((op == ADUtils.TJ || op == ADUtils.Tj || op == ADUtils.SingleQuote || op == ADUtils.DoubleQuote || op == ADUtils.LookForImage || op == ADUtils.Do || op == ADUtils.sh || op == ADUtils.Form || op == ADUtils.Image) && !InMarkedSection)
            {
                AppendLine(ADUtils.XPush);
                IndentLevel++;
                AppendLine(command);
                InMarkedSection = true;
            }
            else if ((op == ADUtils.mp || op == ADUtils.B || op == ADUtils.f || op == ADUtils.F || op == ADUtils.Bstar || op == ADUtils.fstar || op == ADUtils.done || op == ADUtils.b || op == ADUtils.bstar || op == ADUtils.n) && InMarkedSection)
            {
                // A painting or path-ending operator closes the open section after itself, so the
                // section runs from its first drawing operator through this one.
                AppendLine(command);
                IndentLevel--;
                AppendLine(ADUtils.XPop);
                InMarkedSection = false;
            }
            else
            {
                // cm sets the flag and BT clears it, so a q reached after a cm with no BT in
                // between records this stream.
                if (op == ADUtils.cm)
                    IllegalCmDetected = true;
                else if (op == ADUtils.BT)
                    IllegalCmDetected = false;
                else if (op == ADUtils.q)
                {
                    if (IllegalCmDetected)
                        TextBlocksContainingIllegalCm.Add(id);
                }
                bool sumpop = false;
                // These six operators are each bracketed by their own XPush/XPop, whether or not a
                // section is open.
                if(op == ADUtils.s || op == ADUtils.S || op == ADUtils.Tw || op == ADUtils.Tc || op == ADUtils.Tz || op == ADUtils.TL)
                {
                    sumpop = true;
                }
                if (sumpop) AppendLine(ADUtils.XPush);
                AppendLine(command);
                if (sumpop) AppendLine(ADUtils.XPop);
            }
        }

        /// <summary>
        /// Writes one output per PartialDrawTextOperator and skips other item types. Consecutive
        /// items with the same CustomTag share one tag line, and each change closes the previous
        /// tag with XPop before opening the new one.
        /// </summary>
        private void RewriteTaggedText(string command, List<TaggedTextItem> partials)
        {
            string prevCustomTag = null;
            double[] args_width = null;
            bool[] args_inBounds = null;
            double width = 0;
            foreach (TaggedTextItem item in partials)
            {
                PartialDrawTextOperator ptext = item as PartialDrawTextOperator;
                if (ptext != null)
                {
                    if (ptext.CustomTag != prevCustomTag)
                    {
                        if(prevCustomTag != null)
                            AppendLine(ADUtils.XPop);
                        if(ptext.CustomTag != null)
                            AppendLine(ptext.CustomTag);
                        prevCustomTag = ptext.CustomTag;
                    }
                    // A partial item shows only its own fragments: the TJ array is rebuilt so that
                    // strings outside them become numbers of the same width.
                    if (ptext.IsPartialOperator)
                    {
                        if (ptext.Mcid >= 0)
                            AppendLine(string.Format(Utilities.FixedCulture, "/Span<</MCID {0}>> BDC", ptext.Mcid));
                        Append("[");
                        List<string> args = GetTextOperatorArguments(command);
                        // Widths are measured once, from the first partial item's TextSpan, and
                        // reused. A string takes its DrawTextOperator's width, a number takes its
                        // own negation, and width sums them all.
                        if (args_width == null)
                        {
                            args_width = new double[args.Count];
                            args_inBounds = new bool[args.Count];
                            int ptextIndex = 0;
                            for (int i = 0; i < args.Count; i++)
                            {
                                string arg = args[i];
                                args_inBounds[i] = arg[0] == '(' || arg[0] == '<';
                                if (args_inBounds[i])
                                {
                                    DrawTextOperator op = ptext.TextSpan[ptextIndex++];
                                    args_width[i] = op.GetTextWidth(0, op.RawText.Length);
                                }
                                else
                                {
                                    double val = 0;
                                    Utilities.TryParseDouble(arg, out val);
                                    args_width[i] = val * -1;
                                }
                                width += args_width[i];
                            }
                        }
                        else
                        {
                            // Every partial after the first starts its array with the summed
                            // width.
                            Append(NumAtom.Encode(width));
                            Append(" ");
                        }
                        // The fragments cover TextSpanIndex values fragmentStart to fragmentEnd
                        // inclusive. Take args (Ab), -120 and (cd) with string widths 10 and 12:
                        // the widths are 10, 120 and 12, summing to 142. If only (cd) is in the
                        // fragment, the first partial writes -10, -120, (cd). A later partial
                        // covering only (Ab) writes 142, (Ab), -120, -12.
                        int fragmentStart = ptext.TextSpanIndex;
                        int fragmentEnd = fragmentStart + ptext.Fragments.Count - 1;
                        int textIndex = 0;
                        for (int i = 0; i < args.Count; i++)
                        {
                            string arg = args[i];
                            if (args_inBounds[i])
                            {
                                DrawTextOperator op = ptext.TextSpan[textIndex];
                                if (op.TextSpanIndex >= fragmentStart && op.TextSpanIndex <= fragmentEnd)
                                    Append(arg);
                                else
                                    Append(NumAtom.Encode(-args_width[i]));
                                textIndex++;
                            }
                            else
                                Append(NumAtom.Encode(-args_width[i]));
                            Append(" ");                                
                        }

                        AppendLine("] TJ");
                        if (ptext.Mcid >= 0)
                            AppendLine("EMC");
                    }
                    else
                    {
                        // A whole operator is copied unchanged, wrapped in a Span when it has an
                        // MCID.
                        if (ptext.Mcid >= 0)
                            AppendLine(string.Format(Utilities.FixedCulture, "/Span<</MCID {0}>> BDC", ptext.Mcid));
                        AppendLine(command);
                        if (ptext.Mcid >= 0)
                            AppendLine("EMC");
                    }
                }
            }
            if(prevCustomTag != null)
                AppendLine(ADUtils.XPop);
        }
        private IndirectObject ResolveIndirectResource(Doc doc, string command, int pageOrXObjectID)
        {
            // Drops the first character and the last two, then trims, so "/Im1 Do" gives "Im1". It
            // then looks that name up under /XObject for the page or XObject, and returns null
            // when it is not found.
            string resourceName = command.Substring(1, command.Length - 3).Trim();
            var raoa = PageContents.GetResourceFromPage(doc.Page, pageOrXObjectID, "/XObject", resourceName);
            return raoa == null ? null : raoa.Item1;
        }

        private void RewriteDrawImage(Doc doc, StreamRef sr, string command, int mcid)
        {
            AppendLine(string.Format(Utilities.FixedCulture, "/Span<</MCID {0}>> BDC", mcid));
            AppendLine(command);
            AppendLine("EMC");
        }

        /// <summary>
        /// Writes with no indent or line break, so the TJ array stays on one line.
        /// </summary>
        void Append(string s)
        {
            fix.Append(s);
        }

        /// <summary>
        /// Indents by IndentLevel spaces before writing the line.
        /// </summary>
        void AppendLine(string s)
        {
            for (int x = 0; x < IndentLevel; x++)
                fix.Append(' ');
            fix.AppendLine(s);
        }

        /// <summary>
        /// Splits operator text into operands: literal strings in parentheses, hex strings in angle
        /// brackets, and numbers. Brackets, spaces and the operator name are skipped, so "[(Ab)
        /// -120 (cd)] TJ" gives "(Ab)", "-120" and "(cd)".
        /// </summary>
        static List<string> GetTextOperatorArguments(string s)
        {
            List<string> result = new List<string>();
            for (int x = 0; x < s.Length; x++)
            {
                int content_end = -1;
                if (s[x] == '(')
                {
                    content_end = ScanBackwardsToParen(x, s);
                    if (content_end < x) break;
                }
                else if (s[x] == '<')
                {
                    content_end = ScanBackwardsToBracket(x, s);
                    if (content_end < x) break;
                }
                else if ((s[x] >= '0' && s[x] <= '9') || s[x] == '.' || s[x] == '-')
                {
                    content_end = ScanBackwardsToNumeric(x, s);
                    if (content_end < x) break; // char valid, result invalid
                }
                if (content_end >= 0 && content_end >= x)
                {
                    result.Add(s.Substring(x, content_end - x + 1));
                    x = content_end;
                }
            }
            return result;
        }

        /// <summary>
        /// Finds the ')' that closes the '(' at p. It counts nested parentheses and skips the
        /// character after each backslash, so escaped parentheses don't count. Returns 0 when
        /// nothing closes it.
        /// </summary>
        static int ScanBackwardsToParen(int p, string s)
        {
            int x = p + 1;
            int level = 1;
            for (; x < s.Length; x++)
            {
                if (s[x] == '(') level++;
                else if (s[x] == ')')
                {
                    if (--level <= 0) return x;
                }
                else if (s[x] == '\\') x++;
            }
            return 0;
        }

        /// <summary>
        /// Returns the index of the first '&gt;' after p, or 0 if there is none.
        /// </summary>
        static int ScanBackwardsToBracket(int p, string s)
        {
            for (int x = p + 1; x < s.Length; x++)
                if (s[x] == '>')
                    return x;
            return 0;
        }

        /// <summary>
        /// Scans forward over digits and dots and returns the index of the last one. A '-' is
        /// accepted only at p, and the result is never below p.
        /// </summary>
        static int ScanBackwardsToNumeric(int p, string s)
        {
            int x = p + 1;
            for (; x < s.Length; x++)
                if (!((s[x] >= '0' && s[x] <= '9') || s[x] == '.'))
                    break;
            return x - 1;
        }
    }

}
