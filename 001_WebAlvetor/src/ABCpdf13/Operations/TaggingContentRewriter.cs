/*
 * Rewrites PDF content streams operator by operator into one StringBuilder per stream ID, wrapping
 * content in BMC/BDC…EMC pairs. StreamChanging must run on every stream switch, because it selects
 * the builder the write helpers use and saves or restores the per-stream textMatrix and tagOpen
 * flags. Rewrite looks each operator up in Partials: a lone image draw gets an MCID wrapper, and
 * other matches go to writeTagOpening, which rebuilds TJ arrays per fragment. Unmatched text
 * operators get a temporary tag left open until a closing operator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Operations
{
    internal sealed class TaggingContentRewriter : ContentRewriter
    {
        /// <summary>
        /// Keyed by stream ID; the sorted dictionary makes iteration follow ascending stream IDs.
        /// </summary>
        public IDictionary<int, StringBuilder> StringBuilders = new SortedDictionary<int, StringBuilder>();
        /// <summary>
        /// Holds the items to tag, keyed by the stream and offset of the operator they came from.
        /// Rewrite reads it without a null check, so it must be set before rewriting starts.
        /// </summary>
        public Dictionary<StreamRef, List<TaggedTextItem>> Partials;
        /// <summary>
        /// Must be set before the first stream change; streams not yet in it are added, mapped to
        /// their own ID.
        /// </summary>
        public IDictionary<int, int> StreamIDToPageOrXObjectID;
        /// <summary>
        /// Receives the stream IDs in which a cm operator appeared between BT and ET.
        /// </summary>
        public ISet<int> TextBlocksContainingIllegalCm = new HashSet<int>();

        /// <summary>
        /// Holds the builder of the current stream; StreamChanging must select a stream before
        /// anything is written.
        /// </summary>
        private StringBuilder sb;
        /// <summary>
        /// True between BT and ET in the current stream.
        /// </summary>
        private bool textMatrix = false;
        /// <summary>
        /// True while a temporary tag opened by Rewrite is waiting for its EMC.
        /// </summary>
        private bool tagOpen = false;
        /// <summary>
        /// Saved {textMatrix, tagOpen} pairs per stream ID, so an unfinished text object or open
        /// tag survives a switch into another stream and back.
        /// </summary>
        private Dictionary<int, bool[]> streamStates = new Dictionary<int, bool[]>();

        public TaggingContentRewriter(PageContents contents, HashSet<string> operatorsToSkip)
            : base(contents, operatorsToSkip)
        {
            const string IndentRightCommandsList = "Tj TJ ' \" Do";
            const string IndentLeftCommandsList = "BT sh ET EI";
            IndentRightCommands = new HashSet<string>(IndentRightCommandsList.Split(','));
            IndentLeftCommands = new HashSet<string>(IndentLeftCommandsList.Split(','));
        }

        /// <summary>
        /// An ID of 0 means there is no stream on that side. Leaving a stream lowers the indent and
        /// saves its flags; entering one raises the indent again.
        /// </summary>
        public override void StreamChanging(int oldID, int newID)
        {
            if (oldID != 0)
            {
                IndentLevel--;
                int pageOrXObjectID = StreamIDToPageOrXObjectID[oldID];
                streamStates[oldID] = new bool[] { textMatrix, tagOpen };
            }

            if (newID != 0)
            {
                int pageOrXObjectID = 0;
                if (!StreamIDToPageOrXObjectID.TryGetValue(newID, out pageOrXObjectID))
                {
                    //Included XObject
                    pageOrXObjectID = newID;
                    StreamIDToPageOrXObjectID[newID] = pageOrXObjectID;
                }
                // Coming back to a stream reuses its builder and restores the text and tag state
                // it had when it was left.
                StringBuilders.TryGetValue(newID, out sb);
                // A fresh builder starts with both flags cleared.
                if (sb == null)
                {
                    sb = new System.Text.StringBuilder();
                    StringBuilders[newID] = sb;
                    textMatrix = false;
                    tagOpen = false;
                }
                else
                {
                    bool[] state;
                    if (streamStates.TryGetValue(newID, out state))
                    {
                        textMatrix = state[0];
                        tagOpen = state[1];
                    }
                }
                IndentLevel++;
            }
        }

        /// <summary>
        /// id and offset locate the operator for the Partials lookup; command is the operator's
        /// full text and op is compared against operator names.
        /// </summary>
        public override void Rewrite(Doc doc, string command, string op, int id, int offset, int length)
        {
            StreamRef streamRef = new StreamRef(id, offset);
            List<TaggedTextItem> op2 = null;
            if (Partials.TryGetValue(streamRef, out op2))
            {
                // Only a single-item entry can be an image draw; anything else goes to
                // writeTagOpening, which skips items that are not partial text.
                DrawImageOperator draw = op2.Count == 1 ? op2[0] as DrawImageOperator : null;
                if (draw != null)
                {
                    rewriteDraw(doc, streamRef, command, draw.Mcid);
                    return;
                }
                else
                {
                    writeTagOpening(command, op2);
                    return;
                }
            }


            // The first text-showing operator outside any tag opens a temporary tag and leaves it
            // open; later text operators fall through and are written inside it.
            if ((op == "Tj" || op == "TJ" || op == "'"|| op == "\"" || op == "ssS" || op == "ss_"|| op == "CI__" || op == "SC_" || op == "TD_") && !tagOpen)
            {
                writeLine("/NGRUK531_TempTag BMC");
                IndentLevel++;
                writeLine(command);
                tagOpen = true;
                return;
            }
            else if ((op == "ET" || op == "EI" || op == "TJJZf" || op == "TJJNg" || op == "EMC_S" || op == "vt_E" ||op=="NGRUK531" || op == "CIEI" || op == "PCHU_" || op == "PCOG_") && tagOpen)
            {
                writeLine(command);
                IndentLevel--;
                writeLine("EMC");
                tagOpen = false;
                if (op == "ET")
                    textMatrix = false;
                return;
            }
            else if (op == "BT")
            {
                textMatrix = true;
            }
            else if (op == "ET")
            {
                textMatrix = false;
            }
            else if (op == "cm")
            {
                if (textMatrix)
                {
                    TextBlocksContainingIllegalCm.Add(id);
                }
            }
            bool indentLeft = false;
            // Each of these operators is wrapped alone in a temporary tag, so when a text tag is
            // already open the new tag nests inside it.
            if (op == "Do" || op == "cm" || op == "re" || op == "gs" || op == "pCF" || op == "PCG")
            {
                indentLeft = true;
            }

            //Check for paths, XObject draws etc and add explicit tags around them where we don't already know about them
            if (indentLeft)
            {
                writeLine("/NGRUK531_TempTag BMC");
            }


            writeLine(command);

            if (indentLeft)
            {
                writeLine("EMC");
            }
        }

        /// <summary>
        /// Writes each partial text item in turn. Consecutive items with the same CustomTag share
        /// one wrapper, which is closed when the tag changes and after the last item; a null
        /// CustomTag means no wrapper.
        /// </summary>
        private void writeTagOpening(string command, List<TaggedTextItem> items)
        {
            double[] widths = null;
            bool[] isText = null;
            double totalWidth = 0d;
            string currentTag = null;

            foreach (TaggedTextItem item in items)
            {
                PartialDrawTextOperator partial = item as PartialDrawTextOperator;
                if (partial == null)
                    continue;

                if (partial.CustomTag != currentTag)
                {
                    if (currentTag != null)
                        writeLine("EMC");
                    if (partial.CustomTag != null)
                        //BDC used here to allow for arbitrary key/value pair custom tags
                        writeLine(partial.CustomTag);
                    currentTag = partial.CustomTag;
                }

                // A partial operator is rebuilt as its own BT [ ... ] TJ sequence on one line
                // through writeOperator, after which writeLine adds ET and the newline.
                if (partial.IsPartialOperator)
                {
                    if (partial.Mcid >= 0)
                        writeLine(string.Format("/NGRUK531<</MCID {0}>> BDC", partial.Mcid));
                    writeOperator("BT");
                    writeOperator("[");
                    // Widths are measured once, on the first partial item, and reused for the
                    // rest. TextSpan must hold one span per string token, in token order.
                    List<string> tokens = getTJArray(command);
                    if (widths == null)
                    {
                        widths = new double[tokens.Count];
                        isText = new bool[tokens.Count];
                        int spanIndex = 0;
                        for (int x = 0; x < tokens.Count; x++)
                        {
                            string token = tokens[x];
                            // String tokens get their measured width. Numeric adjustments are
                            // stored negated, so writing -widths[x] later restores the original
                            // number.
                            isText[x] = token[0] == '(' || token[0] == '<';
                            if (isText[x])
                            {
                                DrawTextOperator span = partial.TextSpan[spanIndex++];
                                widths[x] = span.GetTextWidth(0, span.RawText.Length);
                            }
                            else
                            {
                                double number = 0d;
                                WebAlvetor.ABCpdf14.Internal.Utilities.TryParseDouble(token, out number);
                                widths[x] = number * -1;
                            }
                            totalWidth += widths[x];
                        }
                    }
                    else
                    {
                        //optimisation: save a bit of time by reusing the old widths
                        writeOperator(NumAtom.Encode(totalWidth));
                    }

                    // Span indices from firstIndex to lastIndex belong to this item: TextSpanIndex
                    // 2 with three fragments keeps spans 2 to 4 and writes every other string as a
                    // number.
                    int firstIndex = partial.TextSpanIndex;
                    int lastIndex = firstIndex + partial.Fragments.Count - 1;
                    int textIndex = 0;
                    for (int x = 0; x < tokens.Count; x++)
                    {
                        if (isText[x])
                        {
                            DrawTextOperator span = partial.TextSpan[textIndex];
                            if (span.TextSpanIndex >= firstIndex && span.TextSpanIndex <= lastIndex)
                            {
                                writeOperator(tokens[x]);
                            }
                            else
                            {
                                //fixed width blank text
                                writeOperator(NumAtom.Encode(-widths[x]));
                            }
                            textIndex++;
                        }
                        else
                        {
                            writeOperator(NumAtom.Encode(-widths[x]));
                        }
                    }
                    writeOperator("]");
                    writeOperator("TJ");
                    writeLine("ET");
                    if (partial.Mcid >= 0)
                        writeLine("EMC");
                }
                else
                {
                    if (partial.Mcid >= 0)
                        writeLine(string.Format("/NGRUK531<</MCID {0}>> BDC", partial.Mcid));
                    writeLine(command);
                    if (partial.Mcid >= 0)
                        writeLine("EMC");
                }
            }

            if (currentTag != null)
                writeLine("EMC");
        }
        
        /// <summary>
        /// For "/Im1 Do", the substring drops the leading slash and the last two characters,
        /// leaving "Im1" after trimming. That name is looked up as an XObject resource through
        /// PageContents.GetResourceFromPage, and null is returned when the lookup gives null.
        /// </summary>
        private IndirectObject getResource(Doc doc, string command, int pageOrXObjectID)
        {
            string resourceName = command.Substring(1, command.Length - 3).Trim();

            Tuple<Objects.IndirectObject, Atoms.Atom> resource = PageContents.GetResourceFromPage(doc.Page, pageOrXObjectID, "XObject", resourceName);
            return resource?.Item1;
        }

        /// <summary>
        /// Encloses the unchanged draw command in a BDC carrying the MCID and a closing EMC.
        /// </summary>
        private void rewriteDraw(Doc doc, StreamRef streamRef, string command, int mcid)
        {
            writeLine(string.Format("/NGRUK531 <</MCID {0}>> BDC", mcid));
            writeLine(command);
            writeLine("EMC");
        }


        /// <summary>
        /// Appends without indentation or a newline, so successive operators share one line.
        /// </summary>
        private void writeOperator(string text)
        {
            this.sb.Append(text).Append(' ');
        }

        /// <summary>
        /// Indents by IndentLevel spaces, so the nesting from StreamChanging and from temporary
        /// tags shows in the output.
        /// </summary>
        private void writeLine(string text)
        {
            for (int x = 0; x < this.IndentLevel; x++)
                this.sb.Append(' ');
            this.sb.AppendLine(text);
        }


        /// <summary>
        /// Splits a TJ command into string, hex string and number tokens, skipping brackets, spaces
        /// and operator letters: "[(Ab) -120 &lt;41&gt;] TJ" yields (Ab), -120 and &lt;41&gt;. An
        /// unterminated string stops the scan.
        /// </summary>
        private static List<string> getTJArray(string text)
        {
            List<string> tokens = new List<string>();
            for (int x = 0; x < text.Length; x++)
            {
                int y = -1;
                if (text[x] == '(')
                {
                    y = findCloseBracketOrBrace(x, text);
                    if (y < x)
                        break;
                }
                else if (text[x] == '<')
                {
                    y = findCloseBracketOrBrace2(x, text);
                    if (y < x)
                        break;
                }
                else if (text[x] >= '0' && text[x] <= '9' || text[x] == '.' || text[x] == '-')
                {
                    y = findEndOfNumber(x, text);
                    //should never evaluate to false due to Text Operator first char check fn.
                    if (y < x)
                        break;
                }
                if (y >= 0 && y >= x)
                {
                    tokens.Add(text.Substring(x, y - x + 1));
                    x = y;
                }
            }
            return tokens;
        }

        /// <summary>
        /// Tracks nesting depth so balanced inner parentheses stay inside the token, and skips the
        /// character after a backslash so \) does not close it: "(a\)b)" returns 5. Returns 0 when
        /// no closing parenthesis is found.
        /// </summary>
        private static int findCloseBracketOrBrace(int start, string text)
        {
            int index = start + 1;
            int depth = 1;
            for (; index < text.Length; index++)
            {
                switch (text[index])
                {
                    case '(':
                        depth++;
                        break;
                    case ')':
                        if (--depth <= 0)
                            return index;
                        break;
                    case '\\':
                        index++;
                        break;
                }
            }
            return 0;
        }

        /// <summary>
        /// Hex strings cannot nest, so the first '&gt;' ends the token; 0 means it was not found.
        /// </summary>
        private static int findCloseBracketOrBrace2(int start, string text)
        {
            for (int index = start + 1; index < text.Length; index++)
            {
                if (text[index] == '>')
                    return index;
            }
            return 0;
        }

        /// <summary>
        /// Returns the index of the last digit or dot, and a sign is accepted only as the first
        /// character: "-12.5]" scanned from 0 returns 4.
        /// </summary>
        private static int findEndOfNumber(int start, string text)
        {
            int index = start + 1;
            for (; index < text.Length; index++)
            {
                if ((text[index] < '0' || text[index] > '9') && text[index] != '.')
                    break;
            }
            return index - 1;
        }
    }
}
