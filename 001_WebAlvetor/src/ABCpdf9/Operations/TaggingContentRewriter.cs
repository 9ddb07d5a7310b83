/*
 * Rewrites a page's content-stream commands into one text buffer per stream ID, wrapping runs of
 * commands in marked-content brackets that are indented by nesting depth. StreamChanging must be
 * called whenever the stream changes, because it closes the previous stream's bracket and selects
 * or creates the builder that every later append writes into. Rewrite then routes each command.
 * Commands whose stream reference is in Partials are re-emitted with their MCID tags, and the rest
 * are copied or bracketed according to their operator. GetTokens and its three scanners split a
 * command into string, hex-string and number tokens so the text path can rebuild it token by
 * token.
 */
using System;
using System.Collections.Generic;
using System.Text;
using WebAlvetor.ABCpdf9.Atoms;
using WebAlvetor.ABCpdf9.Objects;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor;

namespace WebAlvetor.ABCpdf9.Operations
{
    internal sealed class TaggingContentRewriter : ContentRewriter
    {
        /// <summary>
        /// Maps a stream ID and offset to the tagged items drawn by the command at that place.
        /// Rewrite looks up every command here before anything else.
        /// </summary>
        public Dictionary<StreamRef, List<TaggedTextItem>> Partials;
        /// <summary>
        /// Maps a stream ID to its page or XObject ID. StreamChanging adds an identity entry for
        /// any stream not yet mapped.
        /// </summary>
        public IDictionary<int, int> StreamIDToPageOrXObjectID;
        /// <summary>
        /// Holds one output buffer per stream ID, kept sorted so that enumeration yields ascending
        /// stream IDs. sb always points at the entry for the current stream.
        /// </summary>
        public IDictionary<int, StringBuilder> StringBuilders = new SortedDictionary<int, StringBuilder>();
        private StringBuilder sb;
        private bool pendingNewLine;

        /// <summary>
        /// Both indent sets are built by splitting comma-separated strings from Defines, so a name
        /// repeated in a string becomes one set entry.
        /// </summary>
        public TaggingContentRewriter(PageContents contents, HashSet<string> operatorsToSkip)
            : base(contents, operatorsToSkip)
        {
            string indentLeftCommands = Defines.INDENTLEFTCOMMANDS;
            IndentRightCommands = new HashSet<string>(Defines.INDENTRIGHTCOMMANDS.Split(new char[] { ',' }));
            IndentLeftCommands = new HashSet<string>(indentLeftCommands.Split(new char[] { ',' }));
        }

        /// <summary>
        /// An oldID of 0 means no stream was open, and a newID of 0 means none follows, so each
        /// half runs only for a real ID. Closing lowers IndentLevel before appending
        /// SystemUtils.EMC, so the closer lines up with the SystemUtils.q that opened the stream.
        /// </summary>
        public override void StreamChanging(int oldID, int newID)
        {
            if (oldID != 0)
            {
                IndentLevel -= 1;
                AppendNewLineWithIndent(SystemUtils.EMC);
                int pageOrXObjectID = StreamIDToPageOrXObjectID[oldID];
            }
            if (newID != 0)
            {
                int pageOrObjectID;
                if (!StreamIDToPageOrXObjectID.TryGetValue(newID, out pageOrObjectID))
                {
                    pageOrObjectID = newID;
                    StreamIDToPageOrXObjectID[newID] = pageOrObjectID;
                }
                // TryGetValue leaves sb null when the ID is new, which triggers creation. A stream
                // seen before reuses its buffer, so its output continues instead of restarting.
                StringBuilders.TryGetValue(newID, out this.sb);
                if (this.sb == null)
                {
                    this.sb = new StringBuilder();
                    StringBuilders[newID] = this.sb;
                    pendingNewLine = false;
                }
                // Raising IndentLevel after the opener indents every command of this stream by one
                // more space than the opener.
                AppendNewLineWithIndent(SystemUtils.q);
                IndentLevel += 1;
            }
        }

        /// <summary>
        /// Commands listed in Partials are fully handled by one of the two Append overloads and
        /// return early, and all others fall through to the operator switch. ID and EI form a pair:
        /// ID opens a bracket with SystemUtils.q and one more indent level, and EI lowers the level
        /// and closes the bracket with SystemUtils.EMC before writing its own command.
        /// </summary>
        public override void Rewrite(Doc doc, string command, string op, int id, int offset, int length)
        {
            StreamRef sr = new StreamRef(id, offset);
            List<TaggedTextItem> tl = null;
            if (Partials.TryGetValue(sr, out tl))
            {
                // Only a list holding exactly one DrawImageOperator takes the image path. Any
                // other list goes to the text overload, which skips non-text items.
                var tl0 = tl.Count == 1 ? tl[0] as DrawImageOperator : null;
                if (tl0 != null)
                {
                    Append(doc, sr, command, tl0.Mcid);
                    return;
                }
                Append(command, tl);
                return;
            }

            switch (op)
            {
                case SystemUtils.EI:
                    IndentLevel -= 1;
                    AppendNewLineWithIndent(SystemUtils.EMC);
                    AppendNewLineWithIndent(command);
                    pendingNewLine = true;
                    break;

                case SystemUtils.ID:
                    AppendNewLineWithIndent(command);
                    AppendNewLineWithIndent(SystemUtils.q);
                    IndentLevel += 1;
                    pendingNewLine = false;
                    break;

                case SystemUtils.BMC:
                case SystemUtils.BDC:
                // These operators are written as three lines at the same indent: SystemUtils.q,
                // then the command, then SystemUtils.EMC.
                case string other when other == am.bkj(1512982719) || other == am.bkj(1512982711):
                    AppendNewLineWithIndent(SystemUtils.q);
                    AppendNewLineWithIndent(command);
                    AppendNewLineWithIndent(SystemUtils.EMC);
                    break;

                default:
                    AppendNewLineWithIndent(command);
                    break;
            }
        }

        /// <summary>
        /// Writes each text item in its own block, opened with SystemUtils.DPM formatted with the
        /// item's MCID. For a partial item the command is tokenized and re-emitted token by token.
        /// A string token whose span index falls in the item's range is kept, while every other
        /// string token and every number is written as a number derived from its width. A
        /// non-partial item repeats the whole command.
        /// </summary>
        private void Append(string command, List<TaggedTextItem> tl)
        {
            // widths, tjIsText and the running total in width are computed from the first partial
            // item and reused by every later one. This works because all items in tl share the
            // same command, so the token count matches.
            double width = 0;
            double[] widths = null;
            bool[] tjIsText = null;

            for (int t = 0; t < tl.Count; t++)
            {
                var tt = tl[t];
                var dt = tt as PartialDrawTextOperator;
                // Items that are not text operators, such as images, are skipped, so the else
                // branch below always has dt.
                if (dt == null) continue;
                if (dt != null && dt.IsPartialOperator) // for partials, we do kerning etc
                {
                    AppendNewLineWithIndent(string.Format(SystemUtils.DPM, dt.Mcid));
                    AppendWithIndent(SystemUtils.BT);

                    var tokens = GetTokens(command);

                    if (widths == null)
                    {
                        widths = new double[tokens.Count];
                        tjIsText = new bool[tokens.Count];
                        int encountered = 0;
                        for (int i = 0; i < tokens.Count; i++)
                        {
                            var t1 = tokens[i];
                            // A token is a string when it begins with '(' or '<'. The encountered
                            // counter pairs the nth string token with the nth entry of
                            // dt.TextSpan, so TextSpan must hold at least as many entries as there
                            // are string tokens.
                            tjIsText[i] = t1[0] == '(' || t1[0] == '<';
                            if (tjIsText[i])
                            {
                                var td = dt.TextSpan[encountered++];
                                widths[i] = td.GetTextWidth(0, td.RawText.Length);
                            }
                            else
                            {
                                double d;
                                Utilities.TryParseDouble(t1, out d);
                                // Numbers are stored negated so that emitting -widths[i] later
                                // writes the original value back. For the token "-250", widths[i]
                                // is 250 and the output is -250.
                                widths[i] = d * -1;
                            }
                            width += widths[i];
                        }

                    }
                    else
                    {
                        // Every partial item after the first is preceded by the total width from
                        // the first pass, followed by the same string that is appended after each
                        // token.
                        AppendWithIndent(NumAtom.Encode(width));
                        AppendWithIndent(am.bkj(1512986946));
                    }

                    // The item covers span indices from start through start + Fragments.Count - 1.
                    // With a TextSpanIndex of 3 and two fragments, string tokens whose span index
                    // is 3 or 4 are kept.
                    int start = dt.TextSpanIndex;
                    int len = dt.Fragments.Count - 1;
                    int end = start + len;
                    int encountered2 = 0;
                    for (int i = 0; i < tokens.Count; i++)
                    {
                        var token = tokens[i];
                        if (tjIsText[i])
                        {
                            var td = dt.TextSpan[encountered2];
                            if (td.TextSpanIndex >= start && td.TextSpanIndex <= end)
                            {
                                AppendWithIndent(token);
                            }
                            else
                            {
                                // A string token outside the item's range is replaced by a number
                                // equal to minus its measured width.
                                AppendWithIndent(NumAtom.Encode(-widths[i]));
                            }
                            encountered2++;
                        }
                        else
                        {
                            AppendWithIndent(NumAtom.Encode(-widths[i]));
                        }
                        AppendWithIndent(am.bkj(1512986946));
                    }

                    AppendNewLineWithIndent(WebAlvetor.ABCpdf9.Atoms.Operator.ET);
                    AppendNewLineWithIndent(SystemUtils.EMC);
                }
                else
                {
                    AppendNewLineWithIndent(string.Format(SystemUtils.DPM, dt.Mcid));
                    AppendNewLineWithIndent(command);
                    AppendNewLineWithIndent(SystemUtils.EMC);
                }
            }

        }

        /// <summary>
        /// Drops the first character and the last two from command, then looks the remainder up
        /// among the page's XObject resources. For "/Im1 Do", Substring(1, 4) gives "Im1 " and Trim
        /// leaves "Im1". The method returns null when no resource matches.
        /// </summary>
        private IndirectObject GetImage(Doc doc, string command, int podx)
        {
            var inline = command.Substring(1, command.Length - 3).Trim();
            var q = PageContents.GetResourceFromPage(doc.Page, podx, SystemUtils.XObject, inline);
            if (q == null) return null;
            return q.Item1;
        }

        /// <summary>
        /// Closes the open bracket with SystemUtils.EMC and opens one formatted from
        /// SystemUtils.MCF with the MCID. It then writes the command, closes that bracket, and
        /// reopens with SystemUtils.q, so the stream's later closer still has a matching opener.
        /// </summary>
        private void Append(Doc doc, StreamRef sr, string command, int mcid)
        {
            AppendNewLineWithIndent(SystemUtils.EMC);
            AppendNewLineWithIndent(string.Format(SystemUtils.MCF, mcid));
            AppendNewLineWithIndent(command);
            AppendNewLineWithIndent(SystemUtils.EMC);
            AppendNewLineWithIndent(SystemUtils.q);
        }

        /// <summary>
        /// Appends s as is, with no indent and no line break, so consecutive calls build a single
        /// line.
        /// </summary>
        private void AppendWithIndent(string s)
        {
            sb.Append(s);
        }

        /// <summary>
        /// Writes one space per IndentLevel before s and then ends the line. At level 2 the text
        /// gets two leading spaces, and a level of zero or less adds none.
        /// </summary>
        private void AppendNewLineWithIndent(string s)
        {
            for (int i = 0; i < IndentLevel; i++)
            {
                sb.Append(' ');
            }
            sb.AppendLine(s);
        }

        /// <summary>
        /// Scans left to right and collects parenthesized strings, angle-bracket strings and
        /// numbers, skipping any other character such as a space or a bracket. For example, "[(Ab)
        /// -120 (c)]" yields "(Ab)", "-120" and "(c)". A scanner returns 0 when its token is not
        /// closed, which stops the scan unless that token began at index 0.
        /// </summary>
        private static List<string> GetTokens(string str)
        {
            List<string> tokens = new List<string>();
            for (int i = 0; i < str.Length; i++)
            {
                int end = -1;
                if (str[i] == '(')
                {
                    end = Parenth(i, str);
                    if (end < i) break;
                }
                else if (str[i] == '<')
                {
                    end = Gt(i, str);
                    if (end < i) break;
                }
                else if ((str[i] >= '0' && str[i] <= '9') || str[i] == '.' || str[i] == '-')
                {
                    end = Number(i, str);
                    if (end < i) break;
                }
                if (end >= 0 && end >= i)
                {
                    tokens.Add(str.Substring(i, end - i + 1));
                    i = end;
                }
            }

            return tokens;
        }

        /// <summary>
        /// Tracks nesting, so "(a(b)c)" returns the index of the final ')'. A backslash skips the
        /// next character, so an escaped parenthesis does not change the depth.
        /// </summary>
        private static int Parenth(int index, string str)
        {
            int ix = index + 1;
            int depth = 1;
            while (ix < str.Length)
            {
                switch (str[ix])
                {
                    case '(':
                        depth++;
                        break;
                    case ')':
                        depth--;
                        if (depth <= 0)
                        {
                            return ix;
                        }
                        break;
                    case '\\':
                        ix++;
                        break;
                }
                ix++;
            }
            return 0;
        }

        /// <summary>
        /// Returns the index of the first '&gt;' after index, with no nesting.
        /// </summary>
        private static int Gt(int index, string str)
        {
            int ix = index + 1;
            while (ix < str.Length)
            {
                if (str[ix] == '>')
                {
                    return ix;
                }
                ix++;
            }
            return 0;
        }

        /// <summary>
        /// Continues over digits and dots after the first character, so '-' counts only in first
        /// position. For "-12.5 " scanned from index 0, it returns 4, the index of '5'.
        /// </summary>
        private static int Number(int index, string str)
        {
            int ix = index + 1;
            while (ix < str.Length)
            {
                if (str[ix] < '0' || str[ix] > '9')
                {
                    if (str[ix] != '.') return ix - 1;
                }
                ix++;
            }
            return ix - 1;
        }
    }
}
