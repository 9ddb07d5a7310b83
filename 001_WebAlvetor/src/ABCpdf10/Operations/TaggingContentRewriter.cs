/*
 * Rewrites PDF content streams operator by operator into per-stream text, adding marker lines
 * around operators. Each operator is looked up by stream id and offset in Partials. A match
 * holding a single image operator, or text items, is wrapped in MCID markers, and partial TJ
 * arrays are rebuilt so only the item's fragments keep their strings. Unmatched path construction
 * through painting is grouped in one "<P>"/"</P>" pair, while cm, BT, BI, BMC, BDC and a re inside
 * an open group each get their own pair. StreamChanging must run before Rewrite, since it selects
 * the StringBuilder every write goes to and saves and restores the per-stream text-object and
 * forced-tag flags.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Text;
using WebAlvetor.ABCpdf10.Core.Text;
using WebAlvetor.ABCpdf10.Objects;
using WebAlvetor.ABCpdf10.Atoms;

namespace WebAlvetor.ABCpdf10.Operations
{
	/// <summary>
	/// An Mcid of -1 means no marked-content id, and the rewriter then writes no MCID markers for
	/// the item.
	/// </summary>
	internal abstract class TaggedTextItem
	{
		public int Mcid = -1;
		public string CustomTag;
		protected TaggedTextItem() { }
		public abstract int PageID { get; }
		public abstract int StreamID { get; }
		public abstract int XObjectID { get; }
		public int PageOrXObjectID
		{
			get
			{
				int id = XObjectID;
				return (id != 0) ? id : PageID;
			}
		}
	}

	internal sealed class TaggingContentRewriter : ContentRewriter
	{
		/// <summary>
		/// Keyed by stream id and operator offset; a list holding exactly one DrawImageOperator is
		/// rewritten as an image, any other list as text.
		/// </summary>
		public Dictionary<StreamRef, List<TaggedTextItem>> Partials;
		/// <summary>
		/// Maps a stream id to its page or XObject id; StreamChanging maps a stream it has not seen
		/// to itself.
		/// </summary>
		public IDictionary<int, int> StreamIDToPageOrXObjectID;
		/// <summary>
		/// Being a SortedDictionary, it enumerates the streams' output in ascending stream id.
		/// </summary>
		public IDictionary<int, StringBuilder> StringBuilders = new SortedDictionary<int, StringBuilder>();
		/// <summary>
		/// Stream ids in which a cm operator was seen between BT and ET.
		/// </summary>
		public ISet<int> TextBlocksContainingIllegalCm = new HashSet<int>();

		StringBuilder stringBuilder;

		bool inTextObject;
		bool forceTag;
		/// <summary>
		/// Saved {inTextObject, forceTag} pairs per stream id, restored when a stream is entered
		/// again.
		/// </summary>
		Dictionary<int, bool[]> streamStates = new Dictionary<int, bool[]>();

		public TaggingContentRewriter(PageContents contents, System.Collections.Generic.HashSet<string> operatorsToSkip) : base(contents, operatorsToSkip)
		{
			string indentLeftCommands = "S,s,f,F,f*,b,b*,B,B*,n,W,W*";
			IndentRightCommands = new HashSet<string>("q,BDC,BMC".Split(','));
			IndentLeftCommands = new HashSet<string>(indentLeftCommands.Split(','));
		}

		public override void StreamChanging(int oldID, int newID)
		{
			// Leaving a stream drops the indent level added on entry and saves its flags; an id of
			// 0 means there is no stream on that side.
			if (oldID != 0)
			{
				IndentLevel -= 1;
				int pageOrXObjectID = StreamIDToPageOrXObjectID[oldID];
				streamStates[oldID] = new bool[] { inTextObject, forceTag };
			}
			if (newID != 0)
			{
				int pageOrXObjectID = 0;
				if (!StreamIDToPageOrXObjectID.TryGetValue(newID, out pageOrXObjectID))
				{
					pageOrXObjectID = newID;
					StreamIDToPageOrXObjectID[newID] = pageOrXObjectID;
				}

				// A stream revisited keeps appending to its existing builder and gets back the
				// text-object and forced-tag state it had when it was left.
				StringBuilders.TryGetValue(newID, out stringBuilder);
				if (stringBuilder == null)
				{
					stringBuilder = new StringBuilder();
					StringBuilders[newID] = stringBuilder;
					inTextObject = false;
					forceTag = false;
				}
				else
				{
					bool[] state;
					if (streamStates.TryGetValue(newID, out state))
					{
						inTextObject = state[0];
						forceTag = state[1];
					}
				}

				// Each nonzero entry adds one indent level, paired with the decrement when that
				// stream is left.
				IndentLevel += 1;
			}
		}

		public override void Rewrite(Doc doc, string command, string op, int id, int offset, int length)
		{
			StreamRef streamRef = new StreamRef(id, offset);
			List<TaggedTextItem> items = null;

			if (Partials.TryGetValue(streamRef, out items))
			{
				DrawImageOperator imageOp = (items.Count == 1) ? items[0] as DrawImageOperator : null;

				if (imageOp != null)
				{
					RewriteImage(doc, streamRef, command, imageOp.Mcid);
				}
				else
				{
					RewriteText(command, items);
				}
			}
			else
			{
				// A path-construction or clipping operator with no open group opens one and sets
				// forceTag; later path operators fall through to the plain branch until a painting
				// operator closes it.
				if ((op == "m" || op == "l" || op == "c" || op == "v" || op == "y" || op == "h" || op == "re" || op == "W" || op == "W*") && !forceTag)
				{
					WriteLine("<P>");
					IndentLevel += 1;
					WriteLine(command);
					forceTag = true;
				}
				else
				{
					// Painting and n close a group only when one is open; with none open they are
					// written unwrapped.
					if ((op == "S" || op == "s" || op == "f" || op == "F" || op == "f*" || op == "b" || op == "b*" || op == "B" || op == "B*" || op == "n") && forceTag)
					{
						WriteLine(command);

						IndentLevel -= 1;
						WriteLine("</P>");
						forceTag = false;
					}
					else
					{
						//A cm inside a text object marks the stream
						if (op == "BT")
						{
							inTextObject = true;
						}
						else if (op == "ET")
						{
							inTextObject = false;
						}
						else if (op == "cm")
						{
							if (inTextObject) TextBlocksContainingIllegalCm.Add(id);
						}

						bool needsLevel = false;

						// These operators are each written wrapped in their own "<P>" and "</P>"
						// lines; all others are copied as they are.
						if (op == "cm" || op == "re" || op == "BT" || op == "BI" || op == "BMC" || op == "BDC")
						{
							needsLevel = true;
						}

						if (needsLevel) WriteLine("<P>");
							WriteLine(command);
						if (needsLevel) WriteLine("</P>");
					}
				}
			}
		}

		/// <summary>
		/// Items are grouped by CustomTag: a change of tag closes the previous tag's group and
		/// writes the new tag line, and the last group is closed after the loop; items that are not
		/// PartialDrawTextOperator are skipped.
		/// </summary>
		private void RewriteText(string command, List<TaggedTextItem> items)
		{
			double[] oldWidths = null;
			bool[] isTextItem = null;
			double originalWidth = 0;
			string currentTag = null;
			foreach (TaggedTextItem taggedItem in items)
			{
				PartialDrawTextOperator item = taggedItem as PartialDrawTextOperator;
				if (item == null) continue;

				if (item.CustomTag != currentTag)
				{
					if (currentTag != null) WriteLine("</P>");
					if (item.CustomTag != null) WriteLine(item.CustomTag);
					currentTag = item.CustomTag;
				}

				if (item.IsPartialOperator)
				{
					if (item.Mcid >= 0) WriteLine(string.Format("<MCID {0}>", item.Mcid));
				
					Write("<P>");

					List<string> originalStrings = ParseStrings(command);

					// The first partial item measures each element of the array once (strings by
					// their span's text width, numbers as their negated value) and sums them in
					// originalWidth; later items reuse these arrays.
					if (oldWidths == null)
					{
						oldWidths = new double[originalStrings.Count];
						isTextItem = new bool[originalStrings.Count];

						int textItemIndex = 0;
						for (int i = 0; i < originalStrings.Count; i++)
						{
							string txt = originalStrings[i];
							isTextItem[i] = (txt[0] == '(' || txt[0] == '<');

							if (isTextItem[i])
							{
								// Text elements are matched in order to item.TextSpan, so TextSpan
								// needs at least as many entries as the array has strings.
								DrawTextOperator theSpan = item.TextSpan[textItemIndex++];
								oldWidths[i] = theSpan.GetTextWidth(0, theSpan.RawText.Length); //NOTE this returns span spacing which is important for multiple spans
							}
							else
							{
								double value = 0;
								//Invalid numbers have been seen eg 0.0-279.0 - possibly related to invalid scientific notation
								WebAlvetor.ABCpdf14.Internal.Utilities.TryParseDouble(txt, out value);
								oldWidths[i] = value * -1;
							}
							originalWidth += oldWidths[i];
						}
					}
					else
					{
						// From the second partial item on, originalWidth is written before the
						// array elements.
						Write(NumAtom.Encode(originalWidth));
						Write(" ");
					}

					int spanStartFrag = item.TextSpanIndex;
					// Fragment range kept by this item: TextSpanIndex 4 with 3 fragments keeps
					// spans 4 to 6.
					int spanEndFrag = spanStartFrag + item.Fragments.Count - 1;

					int textItemIndex2 = 0;
					for (int i = 0; i < originalStrings.Count; i++)
					{
						string txt = originalStrings[i];

						if (isTextItem[i])
						{
							DrawTextOperator theSpan = item.TextSpan[textItemIndex2];

							// Strings in range are written unchanged; any other string is replaced
							// by its negated measured width, and numbers are written back as their
							// original value.
							if (theSpan.TextSpanIndex >= spanStartFrag && theSpan.TextSpanIndex <= spanEndFrag)
							{
								Write(txt);
							}
							else
							{
								Write(NumAtom.Encode(-oldWidths[i]));
							}
							textItemIndex2 += 1;
						}
						else
						{
							Write(NumAtom.Encode(-oldWidths[i]));
						}
						Write(" ");
					}

					WriteLine("TJ");

					if (item.Mcid >= 0) WriteLine("</P>");
				}
				else
				{
					// Non-partial operators are copied whole, inside MCID markers when Mcid is
					// set.
					if (item.Mcid >= 0) WriteLine(string.Format("<MCID {0}>", item.Mcid));
						WriteLine(command);
					if (item.Mcid >= 0) WriteLine("</P>");
				}
			}

			if (currentTag != null) WriteLine("</P>");
		}

		/// <summary>
		/// Splits a TJ array into literal strings, hex strings and numbers, skipping brackets,
		/// spaces and the operator: "[(Hi) -250 &lt;0041&gt;] TJ" gives "(Hi)", "-250" and
		/// "&lt;0041&gt;", and "0.0-279.0" splits into "0.0" and "-279.0".
		/// </summary>
		static List<string> ParseStrings(string value)
		{
			List<string> strings = new List<string>();

			for (int i = 0; i < value.Length; i++)
			{
				int end = -1;

				if (value[i] == '(')
				{
					end = ScanStringEx(i, value);
					// The scanners return 0 when no terminator is found, which ends tokenizing for
					// any token that starts after index 0.
					if (end < i) break;
				}
				else if (value[i] == '<')
				{
					end = ScanStringHex(i, value);
					if (end < i) break;
				}
				else if ((value[i] >= '0' && value[i] <= '9') || value[i] == '.' || value[i] == '-')
				{
					end = ScanNumber(i, value);
					if (end < i) break;
				}

				if (end >= 0 && end >= i)
				{
					strings.Add(value.Substring(i, (end + 1) - i));
					i = end;
				}
			}

			return strings;
		}

		/// <summary>
		/// Tracks nested parentheses and skips the character after each backslash, so "(a\)b)" and
		/// "(a(b)c)" are each one token; returns the index of the closing parenthesis.
		/// </summary>
		static int ScanStringEx(int start, string value)
		{
			int i = start + 1;
			int depth = 1;
			while (i < value.Length)
			{
				if (value[i] == '(')
				{
					depth += 1;
				}
				else if (value[i] == ')')
				{
					depth -= 1;
					if (depth == 0) return i;
				}
				else if (value[i] == '\\')
				{
					i += 1;
				}
				i += 1;
			}
			return 0;
		}

		static int ScanStringHex(int start, string value)
		{
			int i = start + 1;
			while (i < value.Length)
			{
				if (value[i] == '>') return i;
				i += 1;
			}
			return 0;
		}

		/// <summary>
		/// Continues over digits and dots only, so a minus sign is taken only as the first
		/// character; returns the last index of the number, which is start for a lone "-".
		/// </summary>
		static int ScanNumber(int start, string value)
		{
			int i = start + 1;
			while (i < value.Length)
			{
				if ((value[i] < '0' || value[i] > '9') && value[i] != '.') break;
				i += 1;
			}

			return i - 1;
		}

		/// <summary>
		/// Strips the first character and the last three, so "/Im1 Do" gives "Im1", then looks that
		/// name up in the page's XObject resources.
		/// </summary>
		private IndirectObject RewriteImage(Doc doc, string command, int id)
		{
			//Crude
			string imageName = command.Substring(1, command.Length - 3).Trim();

			Tuple<Objects.IndirectObject, Atoms.Atom> images = PageContents.GetResourceFromPage(doc.Page, id, "XObject", imageName);
			if (images == null) return null;

			return images.Item1;
		}

		/// <summary>
		/// Wraps the image command between an MCID marker line and a closing "&lt;/P&gt;".
		/// </summary>
		private void RewriteImage(Doc doc, StreamRef streamRef, string command, int mcid)
		{
			WriteLine(string.Format("<MCID {0}>", mcid));
			WriteLine(command);
			WriteLine("</P>");
		}

		/// <summary>
		/// Appends without indentation to the builder StreamChanging selected, which stays null
		/// until a nonzero stream has been entered.
		/// </summary>
		void Write(string value)
		{
			stringBuilder.Append(value);
		}

		void WriteLine(string value)
		{
			// Indents with one space per IndentLevel before writing the line.
			for (int i = 0; i < IndentLevel; i++) stringBuilder.Append(' ');
			stringBuilder.AppendLine(value);
		}
	}
}
