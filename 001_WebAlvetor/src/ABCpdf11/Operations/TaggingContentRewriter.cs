/*
 * Rebuilds content streams as indented text in StringBuilders keyed by stream id, with groups
 * written as "int.span {" ... "}" blocks. For each stream, StreamChanging must run before Rewrite.
 * It selects or creates that stream's builder, adjusts the indent, and saves or restores two
 * per-stream flags (inside BT/ET, span open). Rewrite receives each operator. When Partials holds
 * items for its stream id and offset, it writes those items instead: either an image inside its
 * marked-content id, or text commands cut down to each item's own part. Other operators are
 * grouped into spans. The caller must assign Partials and StreamIDToPageOrXObjectID first.
 */
using System;
using System.Collections.Generic;
using System.Text;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Operations.Taggers;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf11.Operations {
    internal sealed class TaggingContentRewriter : ContentRewriter {
        private StringBuilder theXObjectStreamContents;
        private bool theInsideTextObject;
        private bool theIndenting;
        /// <summary>
        /// Saved (inside-text-object, span-open) flags per stream id, so returning to a stream
        /// resumes its state.
        /// </summary>
        private Dictionary<int, bool[]> theStreamStates = new Dictionary<int, bool[]>();

        /// <summary>
        /// Items keyed by stream id and operator offset; an operator at a listed position is
        /// replaced by its items.
        /// </summary>
        public Dictionary<StreamRef, List<TaggedTextItem>> Partials;
        public IDictionary<int, StringBuilder> StringBuilders = new SortedDictionary<int, StringBuilder>();
        /// <summary>
        /// Stream ids where a cm operator was met between BT and ET.
        /// </summary>
        public ISet<int> TextBlocksContainingIllegalCm = new HashSet<int>();
        public IDictionary<int, int> StreamIDToPageOrXObjectID;

        public TaggingContentRewriter(PageContents contents, HashSet<string> operatorsToSkip) : base(contents, operatorsToSkip) {
            string leftIndenters = "EMC";
            
			this.IndentRightCommands = new HashSet<string>(("BMC").Split(','));
			this.IndentLeftCommands = new HashSet<string>(leftIndenters.Split(','));
        }

        /// <summary>
        /// Leaving a stream lowers the indent and saves its two flags; entering one raises the
        /// indent. A stream with no mapping is mapped to itself. A new stream starts with both
        /// flags false, while a stream seen before keeps its builder and gets its saved flags back.
        /// </summary>
        public override void StreamChanging(int oldID, int newID) {
			if (oldID != 0) {
				this.IndentLevel--;
				int xobjID = this.StreamIDToPageOrXObjectID[oldID];
				this.theStreamStates[oldID] = new bool[] { this.theInsideTextObject, this.theIndenting };
			}
			if (newID != 0) {
				int xobjID = 0;
				if (!this.StreamIDToPageOrXObjectID.TryGetValue(newID, out xobjID)) {
					xobjID = newID;
					this.StreamIDToPageOrXObjectID[newID] = xobjID;
				}

				this.StringBuilders.TryGetValue(newID, out this.theXObjectStreamContents);
				if (this.theXObjectStreamContents == null) {
					this.theXObjectStreamContents = new StringBuilder();
					this.StringBuilders[newID] = this.theXObjectStreamContents;
					this.theInsideTextObject = false;
					this.theIndenting = false;
				} else {
					bool[] state;
					if (this.theStreamStates.TryGetValue(newID, out state)) {
						this.theInsideTextObject = state[0];
						this.theIndenting = state[1];
					}
				}
				this.IndentLevel++;
			}
		}

		/// <summary>
		/// Only an operator at exactly the stream id and offset of a Partials entry is replaced. A
		/// lone DrawImageOperator is written as the original command inside its marked-content
		/// block; any other list goes to the text path.
		/// </summary>
		public override void Rewrite(Doc doc, string command, string op, int id, int offset, int length) {
			StreamRef streamRef = new StreamRef(id, offset);
            List<TaggedTextItem> items = null;
            if (this.Partials.TryGetValue(streamRef, out items)) {
				//this is a simple image
				var simpleImageOperator = items.Count == 1 ? items[0] as DrawImageOperator : null;
				if (simpleImageOperator != null) {
					this.Rewrite(doc, streamRef, command, simpleImageOperator.Mcid);
					return;
				}

				this.Rewrite(command, items);
			} else {
				// Opens a span on a drawing operator and closes it on the next state operator,
				// which is written inside before the brace. E.g. Tf, Tj, Tj, Tf: the first Tf is
				// written plainly, the first Tj opens the span, the second Tj lands inside, and
				// the last Tf is written and closes it.
				if ((op == "Tj" || op == "'" || op == "\"" || op == "TJ" || op == "cm" || op == "m" || op == "re" || op == "Do" || op == "BDC") && !(this.theIndenting)) {
					this.AddToStream("int.span {"); this.IndentLevel++;
					this.AddToStream(command);
					
					this.theIndenting = true;
				} else if ((op == "Tz" || op == "TJ" || op == "TL" || op == "Tc" || op == "Tw" || op == "Tr" || op == "Ts" || op == "g" || op == "rg" || op == "Tf") && this.theIndenting) {
					this.AddToStream(command);
					this.IndentLevel--;
					this.AddToStream("}");
					this.theIndenting = false;
				} else {
					if (op == "BT") {
						this.theInsideTextObject = true;
					} else if (op == "ET") {
						this.theInsideTextObject = false;

					} else if (op == "cm") {
                        if (theInsideTextObject) {
                            TextBlocksContainingIllegalCm.Add(id);
                        }
					}
				
					bool quoteCommand = false;
					// These operators, when they reach this branch, are each wrapped in a span of
					// their own.
					if (op == "CS" || op == "G" || op == "J" || op == "M" || op == "Tc" || op == "TL") {
						quoteCommand = true;
					}
					if (quoteCommand) {
						this.AddToStream("int.span {");
					}
					this.AddToStream(command);
					if (quoteCommand) {
						this.AddToStream("}");
					}
				}
			}
		}

        /// <summary>
        /// Items with the same CustomTag share one tag opening, and a change of tag closes the
        /// previous one; items that are not PartialDrawTextOperator write nothing.
        /// </summary>
        private void Rewrite(string command, List<TaggedTextItem> items) {
			//The replacement positions are precalculated once so we don't get the wrong width
			// due to partial extraction
			double[] width = null;
			double fullWidth = 0;
			bool[] isText = null;
			string currentTag = null;
			foreach (TaggedTextItem ti in items) {
				PartialDrawTextOperator pto = ti as PartialDrawTextOperator;
				if (pto != null) {
					if (pto.CustomTag != currentTag) {
						if (currentTag != null)
							this.AddToStream("}");
						if (pto.CustomTag != null)
							this.AddToStream(pto.CustomTag);
						currentTag = pto.CustomTag;
					}

					// A partial item redraws the whole command inside BT/ET but keeps only its own
					// text fragments; the others become offsets.
					if (pto.IsPartialOperator) {
						if (pto.Mcid >= 0) this.AddToStream(string.Format("int.span {{BDC.{0}", pto.Mcid));
						this.AppendToStream("BT");
						var fragments = GetFragments(command);

						//replace fragments that are before or after the drawtext operator with
						// their positioning equivalent here, so we don't get a double advance
						// when we re-draw them
						int p = 0;
						// Widths are computed on the first partial item and reused, which relies
						// on TextSpan having one entry per text fragment, in order. Numbers store
						// -d, so they are written back unchanged.
						if (width == null) {
							width = new double[fragments.Count];
							isText = new bool[fragments.Count];
							int nn = 0;
							for (int j = 0; j < fragments.Count; j++) {
								string tok = fragments[j];
								isText[j] = tok[0] == '(' || tok[0] == '<';
								if (isText[j]) {
									DrawTextOperator dto = pto.TextSpan[nn++];
									width[j] = dto.GetTextWidth(0, dto.RawText.Length);
								} else {
									double d = 0;
									Utilities.TryParseDouble(tok, out d);
									width[j] = -d;
								}
								fullWidth += width[j];
							}
						} else {
							// Later partial items write the summed width of all fragments first.
							this.AppendToStream(NumAtom.Encode(fullWidth));
							this.AppendToStream("):");
						}

						int ind = pto.TextSpanIndex;
						int endInd = ind + pto.Fragments.Count - 1;
						p = 0;

						// p walks TextSpan in step with the text fragments. Text whose
						// TextSpanIndex lies in [TextSpanIndex, TextSpanIndex + Fragments.Count -
						// 1] is kept and other text becomes -width; e.g. (ab) -120 (cd) with only
						// cd in range gives -w(ab), 120, (cd).
						for (int j = 0; j < fragments.Count; j++) {
							string s = fragments[j];
							if (isText[j]) {
								DrawTextOperator dto = pto.TextSpan[p];
								if (dto.TextSpanIndex >= ind && dto.TextSpanIndex <= endInd) {
									//this one is different, so print it as-is
									this.AppendToStream(s);

								} else {
									//this one is the same, so replace with a -ve offset
									this.AppendToStream(NumAtom.Encode(-width[j]));
								}
								p++;
							} else {
								this.AppendToStream(NumAtom.Encode(-width[j]));
							}
							this.AppendToStream("):");
						}

						// AppendToStream adds no newline or indent, so BT and the fragments share
						// one line, which this call ends.
						this.AddToStream("ET");

						if (pto.Mcid >= 0) this.AddToStream("}");

					} else {
						//some non-partials, just use the command as-is
						if (pto.Mcid >= 0) this.AddToStream(string.Format("int.span {{BDC.{0}", pto.Mcid));
						this.AddToStream(command);
						if (pto.Mcid >= 0) this.AddToStream("}");
					}
				}
			}
			if (currentTag != null) {
				this.AddToStream("}");
			}
		}


		/// <summary>
		/// Drops the first character and last two, so "/Im1 Do" becomes "Im1", then looks up that
		/// XObject resource on the current page; returns null when none is found.
		/// </summary>
		private IndirectObject Rewrite(Doc doc, string command, int mcid) {

			string cmd = command.Substring(1, command.Length - 3).Trim();

            
			Tuple<IndirectObject, Atom> tuple = this.PageContents.GetResourceFromPage(doc.Page, mcid, "XObject", cmd);
			if (tuple == null) {
				return null;
			} else {
				return tuple.Item1;
			}
		}

        /// <summary>
        /// Wraps the unchanged command in a marked-content span carrying mcid.
        /// </summary>
        private void Rewrite(Doc doc, StreamRef streamRef, string command, int mcid) {
			this.AddToStream(string.Format("int.span {{BDC.{0}", mcid));
			this.AddToStream(command);
			this.AddToStream("}");
		}

        private void AppendToStream(string text) {
			theXObjectStreamContents.Append(text);
		}

		/// <summary>
		/// Indents by IndentLevel spaces and ends the line; it needs a builder already selected by
		/// StreamChanging.
		/// </summary>
		void AddToStream(string line) {
			for (int j = 0; j < this.IndentLevel; j++) this.theXObjectStreamContents.Append(' ');
			this.theXObjectStreamContents.AppendLine(line);
		}

		/// <summary>
		/// Splits operands into literal strings, hex strings and numbers, skipping every other
		/// character; "[(ab) -120 &lt;0041&gt;] TJ" gives "(ab)", "-120" and "&lt;0041&gt;".
		/// </summary>
		static List<string> GetFragments(string text) {
			List<string> l = new List<string>();
			for (int i = 0; i < text.Length; i++) {
				int end = -1;
				if (text[i] == '(') {
					end = ForwardTo(i, text);
					if (end < i)
						break;
				} else if (text[i] == '<') {
					end = ForwardUntilClose(i, text);
					if (end < i)
						break;
				} else if ((text[i] >= '0' && text[i] <= '9') || text[i] == '.' || text[i] == '-') {
					end = ForwardToNumeric(i, text);
					if (end < i)
						break;
				}

				if (end >= 0 && end >= i) {
					l.Add(text.Substring(i, end - i + 1));
					i = end;
				}
			}

			return l;
		}

		/// <summary>
		/// Finds the ')' that closes the literal at startPoint, counting nested parentheses and
		/// skipping the character after each backslash, so "(a\)b)" ends at its last character;
		/// returns 0 when there is none.
		/// </summary>
		static int ForwardTo(int startPoint, string doc) {
			const char lookFor = ')';
			const char negation = '(';
			const char escape = '\\';
			int i = startPoint + 1;
			int negs = 1;
			for (; i < doc.Length; i++) {
				if (doc[i] == negation) {
					negs++;
					continue;
				}
				if (doc[i] == lookFor) {
					if (--negs > 0) {
						continue;
					}
					return i;
				}
				if (doc[i] == escape) {
					// skip character
					i++;
				}
			}

			return 0;
		}

		/// <summary>
		/// Hex strings do not nest, so the first '&gt;' ends one; returns 0 when there is none.
		/// </summary>
		static int ForwardUntilClose(int startPoint, string doc) {
			const char lookFor = '>';

			int i = startPoint + 1;
			for (; i < doc.Length; i++) {
				if (doc[i] == lookFor) {
					return i;
				}
			}

			return 0;
		}

		/// <summary>
		/// Extends over digits and '.' after the first character, so '-' is accepted only at the
		/// start; returns the index of the last numeric character, e.g. "-12.5 " from 0 gives 4.
		/// </summary>
		static int ForwardToNumeric(int startPoint, string doc) {
			// inverse of Atom.IsNumeric()
			int i = startPoint + 1;
			for (; i < doc.Length; i++) {
				if ((doc[i] < '0' || doc[i] > '9') && doc[i] != '.') {
					break;
				}
			}

			return i - 1;
		}



	}


}
