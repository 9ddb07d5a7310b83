/*
 * Rewrites PDF content streams so that marked-content tags wrap drawing operators, building the
 * new text of each stream in its own StringBuilder. StreamChanging must be called when the current
 * stream changes, so that Rewrite writes into the right builder and resumes that stream's marking
 * state. Operators whose position appears in Partials are replaced by tagged output: a single
 * image item becomes an MCID span, and text items are split into per-fragment TJ arrays. Other
 * operators are copied through, some wrapped in a text-context comment and an EMC line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.Drawing;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Operations
{
	/// <summary>
	/// A tagged item keyed to one content operator; Mcid stays -1 when the item has no
	/// marked-content ID, and every emitter here checks Mcid &gt;= 0 before writing a span.
	/// </summary>
	abstract class TaggedTextItem
	{
		public int Mcid = -1;
		public string CustomTag;
		protected TaggedTextItem()
		{
		}

		public abstract int PageID { get; }
		public abstract int StreamID { get; }
		public abstract int XObjectID { get; }
		/// <summary>
		/// Prefers the form XObject when XObjectID is nonzero and falls back to the page, so
		/// content drawn inside a form is attributed to that form.
		/// </summary>
		public int PageOrXObjectID
		{
			get
			{
				int xobjectID = XObjectID;

				return xobjectID != 0 ? xobjectID : PageID;
			}
		}
	}

	sealed class TaggingContentRewriter : ContentRewriter
	{
		/// <summary>
		/// Keyed by stream ID and operator offset; Rewrite consults it to decide which operators
		/// are replaced by tagged output.
		/// </summary>
		public Dictionary<StreamRef, List<TaggedTextItem>> Partials;
		public IDictionary<int, int> StreamIDToPageOrXObjectID;
		/// <summary>
		/// Sorted by stream ID, so enumerating it yields the rewritten streams in ascending ID
		/// order.
		/// </summary>
		public IDictionary<int, StringBuilder> StringBuilders = new SortedDictionary<int, StringBuilder>();
		/// <summary>
		/// Collects the IDs of streams where BX was met while insideCm was set.
		/// </summary>
		public ISet<int> TextBlocksContainingIllegalCm = new HashSet<int>();

		public TaggingContentRewriter(PageContents contents, HashSet<string> operatorsToSkip)
			: base(contents, operatorsToSkip)
		{
			// Split on a comma here yields the single entry "TJ" for both sets.
			string kerning = "TJ";
			IndentRightCommands = new HashSet<string>(kerning.Split(','));
			IndentLeftCommands = new HashSet<string>(kerning.Split(','));
		}
		#region IContentRewriter implementation
		//Current set of lines
		StringBuilder currentContent;
		bool insideCm;
		bool isMarked;
		/// <summary>
		/// Holds insideCm and isMarked, in that order, for each stream left, so that a return to
		/// that stream resumes its state.
		/// </summary>
		Dictionary<int, bool[]> streamFlags = new Dictionary<int, bool[]>();


		//New stream ID
		public override void StreamChanging(int oldID, int newID)
		{
			// End previous set ...
			if (oldID != 0)
			{
				// A stream ID of zero means no stream, so nothing is saved or unindented for it.
				IndentLevel--;
				int xsoid = StreamIDToPageOrXObjectID[oldID];
				streamFlags[oldID] = new bool[] { insideCm, isMarked };
			}
			// Start new  ...
			if (newID != 0)
			{
				int xoid = 0;
				// A stream not yet mapped is treated as its own page or XObject.
				if (!StreamIDToPageOrXObjectID.TryGetValue(newID, out xoid))
				{
					xoid = newID;
					StreamIDToPageOrXObjectID[newID] = xoid;
				}
				StringBuilders.TryGetValue(newID, out currentContent);
				if (currentContent == null)
				{
					currentContent = new StringBuilder();
					StringBuilders[newID] = currentContent;
					// The marking state is reset when a new builder is created; returning to a
					// stream already seen restores the flags it had when it was left.
					insideCm = false;
					isMarked = false;
				}
				else
				{
					bool[] flags;
					if (streamFlags.TryGetValue(newID, out flags))
					{
						insideCm = flags[0];
						isMarked = flags[1];
					}
				}
				IndentLevel++;
			}
		}
		//See if we have a new set of lines to flush to the output stream
		public override void Rewrite(Doc doc, string command, string op, int id, int offset, int length)
		{
			// The stream ID together with the byte offset identifies one operator occurrence,
			// which is how Partials entries are matched.
			StreamRef streamRef = new StreamRef(id, offset);
			List<TaggedTextItem> partialsForThisStreamRef = null;
			if (Partials.TryGetValue(streamRef, out partialsForThisStreamRef))
			{
				// Only a lone DrawImageOperator takes the image path; any other list, including a
				// single text item, goes through the text splitter.
				if (partialsForThisStreamRef.Count == 1
					 && partialsForThisStreamRef[0] is DrawImageOperator x)
					AddImageContent(doc, streamRef, command, x.Mcid);
				else
					AddContentInternal(command, partialsForThisStreamRef);
				return;
			}
			// These operators open a text-context block when none is open; the matching close
			// comes from the next operator in the second list, which also sets isMarked back to
			// false.
			if ((op == "BT" || op == "ET" || op == "BMC" || op == "EMC" || op == "BDC" || op == "TD" || op == "SCN" || op == "BI" || op == "ID")
					&& !isMarked)
			{
				AppendLineContent("%===<text context>===");
				IndentLevel++;
				AppendLineContent(command);

				isMarked = true;
				return;
			}
			if ((op == "EI" || op == "TJ" || op == "Tj" || op == "Tm" || op == "Tf" || op == "Tc" || op == "Tz"
				|| op == "TL" || op == "Tw" || op == "'" || op == "\"" || op == "sc" || op == "ri" || op == "gs")
				&& isMarked)
			{
				AppendLineContent(command);
				IndentLevel--;
				AppendLineContent("EMC");
				isMarked = false;
				return;
			}
			// Tracking is coarse: any cm sets the flag and any Q clears it, with no count of
			// nesting.
			if (op == "cm")
			{
				insideCm = true;
			}
			else if (op == "Q")
			{
				insideCm = false;
			}
			else if (op == "BX")
			{
				//If cm is inside inline marked content, recording it can result in
				//illegal nesting for our extractor. We identify such blocks for exclusion from
				//text extraction. This appears to be valid PDF, based on a limited understanding
				//of dominant/tagged property lists.
				if (insideCm)
				{
					TextBlocksContainingIllegalCm.Add(id);
				}
			}
			//These need wrapping, for trailing whitespace.
			bool isTerminalOperator = false;
			// These operators are each written between a text-context comment line and an EMC
			// line.
			if (op == "Tj" || op == "TJ" || op == "'" || op == "\"" || op == "ET" || op == "EI" || op == "BI" || op == "ID")
			{
				isTerminalOperator = true;
			}
			if (isTerminalOperator)
				AppendLineContent("%===<text context>===");
			AppendLineContent(command);
			if (isTerminalOperator)
				AppendLineContent("EMC");
		}
		/// <summary>
		/// Emits each PartialDrawTextOperator in turn for the same TJ command, opening and closing
		/// custom tags only when the tag changes between consecutive items, and skips items of any
		/// other type.
		/// </summary>
		void AddContentInternal(string command, List<TaggedTextItem> partialsForThisStreamRef)
		{
			bool partialIsActive = false;
			string customTag = null;
			double totalLength = 0;
			DrawTextOperator t = null;
			int cIndex = 0;
			double[] lengths = null;
			bool[] isText = null;
			int i;
			List<string> matches;
			foreach (var item in partialsForThisStreamRef)
			{
				PartialDrawTextOperator p = item as PartialDrawTextOperator;
				if (p == null)
					continue;
				if (p.CustomTag != customTag)
				{
					if (customTag != null)
						AppendLineContent("EMC");
					if (p.CustomTag != null)
						AppendLineContent(p.CustomTag);
					customTag = p.CustomTag;
				}
				if (p.IsPartialOperator)
				{
					int start;
					int end;
					if (p.Mcid >= 0)
					{
						AppendLineContent(string.Format("/Span << /MCID {0} >> BDC", p.Mcid));
					}
					AppendContent("[");
					matches = MatchTJSubOperators(command);
					int matchIndex;
					// Widths are measured once, on the first partial item: text strings take their
					// rendered width, numbers take their TJ adjustment negated, and totalLength
					// sums both.
					if (lengths == null)
					{
						lengths = new double[matches.Count];
						isText = new bool[matches.Count];
						//the match may be an image or gap, in which case we
						//necessarily skip the text span operator.
						//This is the next text span operator
						matchIndex = 0;
						for (i = 0; i < matches.Count; i++)
						{
							string match = matches[i];
							isText[i] = (match[0] == '(' || match[0] == '<');
							if (isText[i])
							{
								t = p.TextSpan[matchIndex++];
								lengths[i] = t.GetTextWidth(0, t.RawText.Length);

							}
							else
							{
								double numValue = 0;
								// A number that fails to parse is treated as zero.
								Utilities.TryParseDouble(match, out numValue);
								lengths[i] = -numValue;
							}
							totalLength += lengths[i];
						}
					}
					else
					{
						// Every partial after the first starts its array with totalLength; since a
						// positive TJ number moves the position backwards, each copy is shifted
						// back by the summed lengths of the array.
						AppendContent(NumAtom.Encode(totalLength));
						AppendContent(" ");
					}

					// Example: TextSpanIndex 2 with three fragments keeps the strings for spans 2
					// to 4; every other string is turned into a gap.
					start = p.TextSpanIndex;
					end = start + p.Fragments.Count - 1;
					cIndex = 0;
					for (i = 0; i < matches.Count; i++)
					{
						string match = matches[i];
						//the glyph isn't always in the TJ range
						if (isText[i])
						{
							t = p.TextSpan[cIndex];
							if (t.TextSpanIndex >= start && t.TextSpanIndex <= end)
							{
								AppendContent(match);
							}
							else
							{
								// A string outside the range is written as its negated width, so
								// the position still advances past it while no glyphs are drawn.
								AppendContent(NumAtom.Encode(-lengths[i]));
							}
							cIndex++;
						}
						else
						{
							// Writing the negated length restores the original adjustment value.
							AppendContent(NumAtom.Encode(-lengths[i]));
						}
						AppendContent(" ");
					}
					//Don't append command - it was our product
					AppendLineContent("]TJ");
					if (p.Mcid >= 0)
					{
						AppendLineContent("EMC");
					}
					continue;
				}
				if (p.Mcid >= 0)
				{
					AppendLineContent(string.Format("/Span << /MCID {0} >> BDC", p.Mcid));
				}
				AppendLineContent(command);
				if (p.Mcid >= 0)
				{
					AppendLineContent("EMC");
				}
			}
			if (customTag != null)
				AppendLineContent("EMC");
		}
		IndirectObject GetImageResource(Doc doc, string command, int mcid)
		{
			// Takes the XObject name from a command such as "/Im1 Do": it skips the leading slash
			// and the last three characters, and trimming leaves "Im1".
			string xObjectName = command.Substring(1, command.Length - 3).Trim();
			var imageResource = PageContents.GetResourceFromPage(doc.Page, mcid, "Do", xObjectName);
			if (imageResource == null) return null;
			return imageResource.Item1;
		}
		void AddImageContent(Doc doc, StreamRef sr, string command, int mcid)
		{
			AppendLineContent(string.Format("/Span << /MCID {0} >> BDC", mcid));
			AppendLineContent(command);
			AppendLineContent("EMC");
		}
		void AppendContent(string s)
		{
			currentContent.Append(s);
		}
		void AppendLineContent(string line)
		{
			for (int i = 0; i < IndentLevel; i++)
				currentContent.Append(' ');
			currentContent.AppendLine(line);
		}
		/// <summary>
		/// Splits a TJ command into its string, hex string and number elements; for example "[(Hi)
		/// -250 &lt;0041&gt;]TJ" yields "(Hi)", "-250" and "&lt;0041&gt;". Brackets, spaces and the
		/// operator name are skipped, and scanning stops at the first unterminated string.
		/// </summary>
		static List<string> MatchTJSubOperators(string tjSource)
		{
			List<string> results = new List<string>();
			for (int i = 0; i < tjSource.Length; i++)
			{
				int close = -1;

				if (tjSource[i] == '(')
				{
					close = ScanBalancedParens(i, tjSource);
					if (close < i)
						break;
				}
				else if (tjSource[i] == '<')
				{
					close = ScanHexStr(i, tjSource);
					if (close < i)
						break;
				}
				else if ((tjSource[i] >= '0' && tjSource[i] <= '9') || tjSource[i] == '.' || tjSource[i] == '-')  // We assume the number is part of a TJ command, and the string is well-formed
				{
					close = ScanValueWithinTJ(i, tjSource);
					if (close < i)
						break;
				}
				if (close >= 0 && close >= i)
				{
					results.Add(tjSource.Substring(i, close - i + 1));
					i = close;
				}
			}
			return results;
		}
		/// <summary>
		/// Returns the index of the ')' that balances the opening one, counting nested parentheses.
		/// </summary>
		static int ScanBalancedParens(int openParenIndex, string src)
		{
			//exclude the open paren
			int i = openParenIndex + 1;
			int balance = 1;
			for (; i < src.Length; i++)
			{
				switch (src[i])
				{
					case '(':
						balance++;
						continue;
					case ')':
						if (--balance > 0)
							continue;
						return i;
					// A backslash consumes the next character, so escaped parentheses do not
					// change the balance.
					case '\\':
						//skip the escaped character
						i++;
						continue;
				}
			}
			// Zero signals no closing parenthesis; the caller stops scanning because zero is below
			// its start index.
			return 0;
		}
		static int ScanHexStr(int startIndex, string src)
		{
			for (int i = startIndex + 1; i < src.Length; i++)
			{
				if (src[i] == '>')
				{
					return i;
				}

			}
			return 0;
		}
		/// <summary>
		/// Returns the index of the last digit or dot after the first character, so "-250" ending
		/// the scan yields the index of its final "0".
		/// </summary>
		static int ScanValueWithinTJ(int startIndex, string src)
		{
			int i = startIndex + 1;
			for (; i < src.Length; i++)
			{
				if ((src[i] >= '0' && src[i] <= '9') || src[i] == '.')
					continue;
				break;
			}
			return i - 1;
		}
		#endregion
	}

}
