/*
 * Scans PDF content streams to record where each text-showing operator places its glyphs, then
 * uses those locations to redact or tag the text inside a rectangle. ScanPage walks the page
 * content and the form XObjects it calls, giving each stream its own TextContainer that holds its
 * atoms and TextOperators, while ShowText fills each operator's Fragments with one transformed
 * point per glyph. Redact and Tag both begin with Find, which selects operators whose glyph points
 * meet the rectangle. Redact rewrites their TJ arrays to drop the glyphs inside it. Tag splits
 * partly covered operators, widens the covered spans over neighbouring state operators and wraps
 * them in BDC/EMC marked content with reused or new MCIDs. Edits change only the in-memory atom
 * arrays, with Offsets tracking index shifts from inserted atoms, until Commit writes each changed
 * array back to its page or stream.
 */
namespace WebAlvetor.ABCpdf13.Internal
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.IO;
	using System.Linq;
	using System.Text;
	using WebAlvetor.ABCpdf13.Atoms;
	using WebAlvetor.ABCpdf13.Operations;
	using WebAlvetor.ABCpdf13.Objects;
	using WebAlvetor.ABCpdf13.Internal.Drawing;

	/// <summary>
	/// Per-scan state lives in fields that ScanPage resets, so an instance holds one page's results
	/// at a time; Redact, Tag and Commit act on the containers of the latest scan.
	/// </summary>
	internal class TextSelector : ContentStreamScanner
	{
		/// <summary>
		/// Vertical position, in text space, at which each glyph's location point is sampled.
		/// </summary>
		private double _offset;
		/// <summary>
		/// Set by ProcessItem only around base handling of a text-showing operator, which is when
		/// ShowText reads it.
		/// </summary>
		private TextOperator _active;
		/// <summary>
		/// Receives new TextOperators; Call swaps in a form XObject's container and restores this
		/// one afterwards.
		/// </summary>
		private TextContainer _container;
		/// <summary>
		/// One container per scanned content stream, keyed by the page or form XObject that owns
		/// it.
		/// </summary>
		private Dictionary<IndirectObject, TextContainer> _containers;
		/// <summary>
		/// Operators that ExtendRanges lets a range absorb when they directly precede it; any other
		/// operator stops the backward walk.
		/// </summary>
		private static HashSet<string> FontWhitelist;

		static TextSelector()
		{
			var list = new List<string>();
			list.AddRange(OperatorCategories.TextState);
			list.AddRange(OperatorCategories.TextPositioning);
			list.AddRange(OperatorCategories.GeneralGraphicsState);
			list.AddRange(OperatorCategories.Color);
			list.AddRange(OperatorCategories.PathConstruction);
			list.AddRange(OperatorCategories.PathPainting);
			list.AddRange(OperatorCategories.ClippingPaths);
			list.AddRange(OperatorCategories.ShadingPatterns);
			list.Add("Do");
			FontWhitelist = new HashSet<string>(list);
		}

		public TextSelector()
		{
			var list = new List<string>();
			list.AddRange(OperatorCategories.SpecialGraphicsState);
			list.AddRange(OperatorCategories.TextObjects);
			list.AddRange(OperatorCategories.TextPositioning);
			list.AddRange(OperatorCategories.TextShowing);
			list.AddRange(OperatorCategories.TextState);
			list.AddRange(OperatorCategories.XObjects);
			Operators = new HashSet<string>(list);
			DoUnicode = false;
			DoFormXObjects = true;
			Warnings = new List<string>();
		}

		/// <summary>
		/// Operators, the containers dictionary and Warnings are assigned by reference, so whatever
		/// either selector adds to them the other sees too.
		/// </summary>
		public TextSelector(TextSelector sibling) : base(sibling)
		{
			Operators = sibling.Operators;
			DoUnicode = sibling.DoUnicode;
			DoFormXObjects = sibling.DoFormXObjects;
			_containers = sibling._containers;
			Warnings = sibling.Warnings;
		}

		/// <summary>
		/// Replaces the containers map, so results and uncommitted edits from an earlier scan are
		/// dropped; returns how long the scan took.
		/// </summary>
		public TimeSpan ScanPage(Page page)
		{
			var watch = new Stopwatch();
			watch.Start();

			var contents = ArrayAtom.FromContentLayers(page.GetLayers());
			// This is replaced on the first Q or Tf.
			_offset = 0.35;
			_active = null;
			_container = new TextContainer(page, contents);
			_containers = new Dictionary<IndirectObject, TextContainer>();
			_containers[page] = _container;

			Process(page, contents);

			watch.Stop();
			return watch.Elapsed;
		}

		/// <summary>
		/// Enumerated lazily over every container; after Tag it holds only the found operators,
		/// because Prepare replaces each container's list.
		/// </summary>
		public IEnumerable<TextOperator> Ops 
		{
			get { return TextContainer.AllOps(_containers.Values); }
		}

		/// <summary>
		/// Drops the glyphs located inside rect from every operator Find selects, keeping the rest
		/// at their old positions through TJ adjustments; the edits persist only after Commit.
		/// </summary>
		public void Redact(XRect rect)
		{
			var rectV = rect.DirectRect.GetRectV();

			Find(in rectV);

			foreach (var pair in _containers)
			{
				foreach (var op in pair.Value.Found)
				{
					op.Container.Touched = true;
					op.Redact(in rectV);
				}
			}
		}

		/// <summary>
		/// Returns the owners whose streams got new tags, or an empty list when nothing meets rect.
		/// The steps must run in this order: Add splits partly covered operators, Prepare narrows
		/// Ops to the found ones at shifted positions, Plan turns them into atom spans, and
		/// InsertTags writes the BDC/EMC pairs.
		/// </summary>
		public List<IndirectObject> Tag(in RectV rect, string type)
		{
			var result = new List<IndirectObject>();
			if (Find(in rect) == 0)
			{
				return result;
			}

			Add(in rect);
			Prepare();
			Plan();
			InsertTags(type);

			foreach (var pair in _containers)
			{
				if (pair.Value.Mcids != null)
				{
					result.Add(pair.Key);
				}
			}

			return result;
		}

		/// <summary>
		/// Returns the MCIDs given to new tags in io's stream, ascending; throws
		/// KeyNotFoundException when io was not scanned.
		/// </summary>
		public List<int> GetMcids(IndirectObject io)
		{
			_containers.TryGetValue(io, out var container);
			if (container == null)
			{
				throw new KeyNotFoundException();
			}

			var result = new List<int>(container.Mcids.Keys);
			result.Sort();
			return result;
		}

		/// <summary>
		/// Maps each existing MCID whose tag Tag dismantled to the new MCIDs its pieces were tagged
		/// with.
		/// </summary>
		public Dictionary<int, List<int>> GetRemappedMcids(IndirectObject io)
		{
			_containers.TryGetValue(io, out var container);
			if (container == null)
			{
				throw new KeyNotFoundException();
			}

			var result = new Dictionary<int, List<int>>();
			foreach (var pair in container.Retags)
			{
				result[pair.Key] = pair.Value.Mcids;
			}

			return result;
		}

		/// <summary>
		/// Every container's Found list is replaced, so it reflects only the latest rect; the
		/// return value is the total across containers.
		/// </summary>
		private int Find(in RectV rect)
		{
			var num = 0;
			foreach (var pair in _containers)
			{
				var value = pair.Value;
				value.Found = new List<TextOperator>();
				foreach (var textOperator in value.Ops)
				{
					if (textOperator.Intersects(in rect))
					{
						value.Found.Add(textOperator);
						num++;
					}
				}
			}

			return num;
		}

		/// <summary>
		/// An operator with any glyph outside rect is sliced: its inside glyphs stay in the
		/// original TJ and the rest move to a new TJ after it; operators wholly inside are left
		/// unchanged.
		/// </summary>
		private void Add(in RectV rect)
		{
			foreach (var pair in _containers)
			{
				var value = pair.Value;
				if (value.Found != null)
				{
					if (value.Added == null)
					{
						value.Added = new List<TextOperator>();
					}

					foreach (var textOperator in value.Found)
					{
						var flag = false;
						foreach (var point in textOperator.Locations())
						{
							var rect2 = rect;
							if (!rect2.Contains(point))
							{
								flag = true;
								break;
							}
						}

						if (flag)
						{
							value.Touched = true;
							value.Added.Add(textOperator.Slice(in rect));
						}
					}
				}
			}
		}

		/// <summary>
		/// Afterwards Ops holds only found operators and their Pos values include the shifts in
		/// Offsets, which Plan needs to address atoms.
		/// </summary>
		private void Prepare()
		{
			foreach (var pair in _containers)
			{
				var value = pair.Value;
				value.Ops = value.Found;
				value.Found = null;
				value.UpdatePositions();
				value.Added = null;
			}
		}

		/// <summary>
		/// Records existing MCID spans first, then widens those retag pieces and each operator's
		/// own span over leading whitelisted operators; Ranges ends as the spans InsertTags wraps.
		/// </summary>
		private void Plan()
		{
			foreach (var pair in _containers)
			{
				var container = pair.Value;
				if (container.Ops.Count != 0)
				{
					var contents = container.Contents;
					ScanMarkedContent(container);
					var list = OpAtom.Find(contents);
					var ops = container.Ops;
					foreach (var kvpair in container.Retags)
					{
						ExtendRanges(list, container.Contents, kvpair.Value.Ranges);
					}

					var list3 = new List<Range>(ops.Count);
					for (var i = 0; i < ops.Count; i++)
					{
						// Starting at Pos-1 makes the span cover the operand array as well as the
						// TJ operator.
						list3.Add(new Range(ops[i].Pos - 1, ops[i].Pos));
					}

					ExtendRanges(list, contents, list3);
					container.Ranges = list3;
				}
			}
		}

		/// <summary>
		/// Pairs BDC/BMC with EMC to find each existing MCID's span, decides which spans hold
		/// selected operators and must be dismantled, and works out which MCIDs are free for reuse.
		/// </summary>
		private void ScanMarkedContent(TextContainer container)
		{
			var dictionary = new Dictionary<int, Range>();
			var stack = new Stack<Tuple<int, int>>();
			var stoppingPoints = 0;
			var num2 = -1;
			var nested = false;
			container.FreeMcids = new List<int>();

			foreach (var item in OpAtom.Find(container.Contents, new[] { "BDC", "EMC", "BMC" }))
			{
				if (item.Item1 == "BDC")
				{
					// Item2 is the operator's index, so the atom just before it is the BDC's
					// property operand.
					var num3 = Atom.GetItem(container.Contents[item.Item2 - 1], "MCID") as NumAtom;
					var num4 = (num3 == null) ? -1 : num3.Num;
					stack.Push(new Tuple<int, int>(item.Item2, num4));
					if (num4 >= 0)
					{
						stoppingPoints++;
					}

					// Two MCID-bearing BDCs open at once set nested, which turns off retagging for
					// this container below.
					if (stoppingPoints > 1)
					{
						Warnings.Add("Nesting of replaced syncpaired tags is not supported");
						nested = true;
					}
				}
				else if (item.Item1 == "BMC")
				{
					stack.Push(new Tuple<int, int>(item.Item2, -1));
				}
				else if (stack.Count <= 0)
				{
					Warnings.Add("internal - not handling stray bmc/bdc content markup");
				}
				else
				{
					var item2 = stack.Pop();
					if (item2.Item2 >= 0)
					{
						num2 = Math.Max(num2, item2.Item2);
						dictionary[item2.Item2] = new Range(item2.Item1, item.Item2);
						stoppingPoints--;
					}
				}
			}

			var ranges = container.Contents;
			// Each unclosed BDC or BMC gets an EMC appended to the contents, and an unclosed MCID
			// span is closed at that appended EMC.
			if (stack.Count != 0)
			{
				var num6 = 0;
				var count = stack.Count;
				var stringBuilder = new StringBuilder("Warning: MCIDs in text will not follow following order:");
				while (stack.Count > 0)
				{
					ranges.Add(new OpAtom("EMC"));
					var item = stack.Pop();
					if (item.Item2 >= 0)
					{
						stringBuilder.Append($"\n{item.Item2}");
						num2 = Math.Max(num2, item.Item2);
						dictionary[item.Item2] = new Range(item.Item1, ranges.Count - 1);
						num6++;
					}
				}

				// The order listing is dropped when none of the unclosed tags carried an MCID.
				if (num6 == 0)
				{
					stringBuilder.Clear();
				}

				Warnings.Add($"Warning: {count} unterminated BDC operators detected.{stringBuilder}\n");
			}

			container.Retags = new Dictionary<int, TextContainer.Retag>();
			// A span is dismantled only when it encloses a selected operator; hashSet2 keeps those
			// operators' positions so they are not also made into retag pieces.
			if (dictionary.Count > 0 && !nested)
			{
				var other = new Dictionary<Range, int>();
				var ranges2 = new Ranges();
				foreach (var keyValuePair in dictionary)
				{
					ranges2.Add(keyValuePair.Value);
					other[keyValuePair.Value] = keyValuePair.Key;
				}

				var hashSet = new HashSet<Range>();
				var hashSet2 = new HashSet<int>();
				for (var i = 0; i < container.Ops.Count; i++)
				{
					var pos = container.Ops[i].Pos;
					var range = ranges2.Find(new Range(pos, pos));
					if (range.HasValue)
					{
						hashSet.Add(range.Value);
						hashSet2.Add(pos);
					}
				}

				if (hashSet.Count > 0)
				{
					var theEnumerator = new List<string>(OperatorCategories.TextShowing);
					IList<Tuple<string, int>> tList;
					tList = OpAtom.Find(container.Contents,theEnumerator.ToArray());
					var func = CreateTupleStringIntComparer();
					
					// Binary searches bound the text-showing operators near the span: num7 is the
					// first at or after Start, and num8 is clamped to the list's last index.
					foreach (var range2 in hashSet)
					{
						var mostRecentCmd = new Tuple<string, int>(null, range2.Start);
						var num7 = Utilities.BinarySearch<Tuple<string, int>>(tList, mostRecentCmd, func);
						if (num7 < 0)
						{
							num7 = ~num7;
						}

						var item2 = new Tuple<string, int>(null, range2.End);
						var num8 = Utilities.BinarySearch<Tuple<string, int>>(tList, item2, func);
						if (num8 < 0)
						{
							num8 = Math.Min(~num8, tList.Count - 1);
						}

						other.TryGetValue(range2, out var mcid);
						var retag = new TextContainer.Retag(range2, mcid);
						container.Retags.Add(mcid, retag);
						// Each other text-showing operator inside the span becomes a piece
						// covering its operands and operator, so it stays tagged once the span's
						// own BDC and EMC are blanked.
						for (var i = num7; i <= num8; i++)
						{
							var pos = tList[i].Item2;
							if (range2.Contains(pos) && !hashSet2.Contains(pos))
							{
								var parameters = OpAtom.GetParameters(ranges, pos);
								retag.Ranges.Add(new Range(pos - parameters.Length, pos));
							}
						}
					}
				}
			}

			// Example: MCIDs 0, 2 and 3 in use give FreeMcids [1] and NextMcid 4; with no MCIDs
			// num2 stays -1, nothing is free and NextMcid is 0.
			for (var i = 0; i <= num2; i++)
			{
				if (!dictionary.ContainsKey(i))
				{
					container.FreeMcids.Add(i);
				}
			}

			container.NextMcid = num2 + 1;
		}

		/// <summary>
		/// Repeats three passes until none changes anything: widening starts over preceding
		/// whitelisted operators, merging touching ranges, and stretching ranges across matching
		/// neighbouring text operators; the merge pass expects ranges sorted by position.
		/// </summary>
		private void ExtendRanges(IList<Tuple<string, int>> ops, ArrayAtom contents, List<Range> ranges)
		{
			SearchContext context;
			context.list = ops;
			context.comparer = CreateTupleStringIntComparer();
			bool flag;
			do
			{
				flag = false;
				for (var i = 0; i < ranges.Count; i++)
				{
					var range = ranges[i];
					var num = FindPreceding(context.list, range.Start, ref context);
					var flag2 = false;
					for (var j = num; j >= 0; j--)
					{
						var item = context.list[j].Item1;
						if (!TextSelector.FontWhitelist.Contains(item))
						{
							break;
						}

						range.Start = context.list[j].Item2;
						flag2 = true;
					}

					if (flag2)
					{
						// Start now sits on the earliest absorbed operator, so its operand count
						// moves it to the first operand. Example: a TJ array at 11 preceded by 0
						// 12 Td at 8 to 10 and a non-whitelisted operator before them ends with
						// Start 8.
						var parameters = OpAtom.GetParameters(contents, range.Start);
						range.Start -= parameters.Length;
						ranges[i] = range;
						flag = true;
					}
				}

				// Walking from the end keeps RemoveAt from shifting entries still to be checked; a
				// range starting right after another's End is folded into it.
				for (var k = ranges.Count - 2; k >= 0; k--)
				{
					var range = ranges[k + 1];
					if (range.Start == ranges[k].End + 1)
					{
						var list = ranges;
						var index = k;
						range = ranges[k];
						var start = range.Start;
						range = ranges[k + 1];
						list[index] = new Range(start, range.End);
						ranges.RemoveAt(k + 1);
						flag = true;
					}
				}

				// FindPreceding(End)+2 is the operator after End when End is itself an operator;
				// for the pairs TJ then EMC, Tj then TJ, or ' then ', the range stretches from the
				// preceding operator to that following one.
				for (var l = 0; l < ranges.Count; l++)
				{
					var range = ranges[l];
					if (range.Start > 0 && range.End < contents.Count)
					{
						var num2 = FindPreceding(context.list, range.Start, ref context);
						if (num2 >= 0 && num2 < context.list.Count)
						{
							var item2 = context.list[num2].Item1;
							if ((item2 == "TJ" || item2 == "Tj" || item2 == "'"))
							{
								var num3 = FindPreceding(context.list, range.End, ref context) + 2;
								if (num3 >= 0 && num3 < context.list.Count)
								{
									var item3 = context.list[num3].Item1;
									if ((item2 == "TJ" && item3 == "EMC") || (item2 == "Tj" && item3 == "TJ") || (item2 == "'" && item3 == "'"))
									{
										ranges[l] = new Range(context.list[num2].Item2, context.list[num3].Item2);
										flag = true;
									}
								}
							}
						}
					}
				}
			}
			while (flag);
		}

		/// <summary>
		/// Orders operator tuples by atom index alone, which every binary search here keys on; the
		/// name in a search key is ignored.
		/// </summary>
		private static Func<Tuple<string, int>, Tuple<string, int>, int> CreateTupleStringIntComparer()
		{
			return (a, b) => a.Item2.CompareTo(b.Item2);
		}

		private void InsertTags(string mcType)
		{
			foreach (var pair in _containers)
			{
				var textContainer = pair.Value;
				if (textContainer.Ranges != null && textContainer.Ranges.Count != 0)
				{
					var page = textContainer.Owner as Page;
					if (textContainer.Owner is FormXObject || page != null)
					{
						// num counts every span to tag, the selected ranges plus each retag piece;
						// list starts with reusable MCIDs and the old MCIDs of dismantled spans.
						var num = textContainer.Ranges.Count;
						var list = new List<int>(textContainer.FreeMcids);
						foreach (var keyValuePair in textContainer.Retags)
						{
							list.Add(keyValuePair.Key);
							num += keyValuePair.Value.Ranges.Count;
						}

						if (textContainer.Retags.Count > 0)
						{
							list.Sort();
						}

						// Example: FreeMcids [1], one retag with old MCID 3 and one piece, and two
						// selected ranges give num 3 and list [1, 3], so 4 is appended and
						// NextMcid becomes 5.
						for (var i = list.Count; i < num; i++)
						{
							var num2 = list;
							var textContainer2 = textContainer;
							int nextMcid = textContainer2.NextMcid;
							textContainer2.NextMcid = nextMcid + 1;
							num2.Add(nextMcid);
						}

						var contents = textContainer.Contents;
						var dictionary = new Dictionary<Range, TextContainer.Retag>();
						foreach (var kvpair in textContainer.Retags)
						{
							var value2 = kvpair.Value;
							var range = value2.Range;
							// Range.Start is the old BDC, so the two atoms before it are its tag
							// name and properties; these are saved and, with the BDC and EMC,
							// replaced by empty operators so every recorded index stays valid.
							value2.Type = contents[range.Start - 2];
							value2.Args = contents[range.Start - 1];
							contents[range.Start - 2] = new OpAtom(string.Empty);
							contents[range.Start - 1] = new OpAtom(string.Empty);
							contents[range.Start] = new OpAtom(string.Empty);
							contents[range.End] = new OpAtom(string.Empty);
							foreach (var range2 in value2.Ranges)
							{
								textContainer.Ranges.Add(range2);
								dictionary[range2] = value2;
							}
						}

						// After sorting, the i-th span in content order gets list[i], so MCIDs
						// rise through the stream.
						textContainer.Ranges.Sort();
						var mcids = new Dictionary<int, Range>();
						// Working from the last span back means insertions never move a span not
						// yet handled.
						for (var i = textContainer.Ranges.Count - 1; i >= 0; i--)
						{
							var num3 = list[i];
							var range3 = textContainer.Ranges[i];
							// EMC goes after End first; BDC, the dictionary and the tag name are
							// each inserted at Start, ending in the order name, dictionary, BDC.
							contents.Insert(range3.End + 1, new OpAtom("EMC"));
							contents.Insert(range3.Start, new OpAtom("BDC"));
							dictionary.TryGetValue(range3, out var retag);
							if (retag != null)
							{
								// Pieces of a dismantled span reuse its tag name and a copy of its
								// properties carrying the new MCID.
								var dictAtom = (DictAtom)retag.Args.Clone();
								dictAtom["MCID"] = new NumAtom(num3);
								contents.Insert(range3.Start, dictAtom);
								contents.Insert(range3.Start, retag.Type.Clone());
								retag.Mcids.Add(num3);
							}
							else
							{
								var dictAtom2 = new DictAtom();
								dictAtom2["MCID"] = new NumAtom(num3);
								contents.Insert(range3.Start, dictAtom2);
								contents.Insert(range3.Start, new NameAtom(mcType));
								mcids[num3] = range3;
							}
						}

						textContainer.FreeMcids.Clear();
						textContainer.Mcids = mcids;
						textContainer.Touched = true;
					}
				}
			}
		}

		public void Commit()
		{
			foreach (var pair in _containers)
			{
				if (pair.Value.Touched)
				{
					var owner = pair.Key;
					// Only containers marked Touched are written, and the first and last byte of
					// the serialized array are left out so only its items reach the stream.
					var contents = pair.Value.Contents.GetData();
					if (owner is Page page)
					{
						page.SetContentData(contents, 1, contents.Length - 2, false);
					}
					else if (owner is StreamObject stream)
					{
						stream.ClearData();
						stream.SetData(contents, 1, contents.Length - 2);
					}

					pair.Value.Touched = false;
				}
			}
		}

		public override void ProcessItem(IndirectObject owner, ArrayAtom contents, string op, int pos)
		{
			// Text-showing operators get a TextOperator before the base call, since ShowText needs
			// _active while the operator is handled.
			if (op == "Tj" || op == "TJ" || op == "\'" || op == "\"")
			{
				var resource = GetFont();
				_active = new TextOperator(_container, resource, pos);
				_container.Ops.Add(_active);
			}

			base.ProcessItem(owner, contents, op, pos);

			_active = null;
			// After Q or Tf, the vertical offset for glyph locations is half the sum of the ascent and
			// descent, in text space. With no font it is 0.35.
			if (op == "Q" || op == "Tf")
			{
				_offset = 0.35;
				var resource2 = GetFont();
				if (resource2 != null)
				{
					// Example: ascent 750 and descent -250 give (0.75 + -0.25) * 0.5 = 0.25.
					var fontAscent = resource2.FontAscent / 1000.0;
					var num = resource2.FontDescent / 1000.0;
					_offset = (fontAscent + num) * 0.5;
				}
			}
		}

		/// <summary>
		/// Appends one fragment holding a location point per glyph, found by mapping the glyph's
		/// centre at _offset height through the text rendering matrix.
		/// </summary>
		internal override void ShowText(List<int> codes, List<int> codeWidths, List<int> widths, List<double> advances, double advanceTotal, StringBuilder text, List<string> strings, bool vertical)
		{
			var state = State;
			var fragment = _active.AddFragment();
			fragment.CodeWidths = new List<int>(codeWidths);
			fragment.Advances = new List<double>(advances);
			fragment.Scale = state.TextFontSize;
			fragment.HorizontalScaling = state.TextHorizontalScaling;
			var array = Text.TextMatrix.Elements;
			for (var num = 0; num < codes.Count; num++)
			{
				var xTransform = Text.GetTextRenderingMatrix(state);
				// Half the glyph width in text space: a width of 600 gives x 0.3 before the matrix
				// is applied.
				var num2 = widths[num] / 1000.0 * 0.5;
				var num3 = _offset;
				xTransform.TransformPoint(ref num2, ref num3);
				fragment.Locs.Add(new PointV(num2, num3));
				Text.Advance(advances[num], vertical);
			}

			// Writing back the value read before the loop undoes the per-glyph Advance calls when
			// Elements yields a separate array.
			Text.TextMatrix.Elements = array;
		}

		/// <summary>
		/// The form gets a fresh container while its stream is scanned, then the caller's container
		/// returns; a repeat use replaces the owner's earlier entry.
		/// </summary>
		public override void Call(StreamObject owner, ArrayAtom contents)
		{
			_containers.TryGetValue(owner, out var container);
			if (container != null)
			{
				Warnings.Add("Warning: Form XObject " + owner.ID + " is used multiple times and its text will only reflect the first invocation");
			}

			var container2 = _container;
			_active = null;
			_container = new TextContainer(owner, contents);
			_containers[owner] = _container;

			base.Call(owner, contents);

			_active = null;
			_container = container2;
		}

		/// <summary>
		/// Index of the last operator whose position is strictly below pos, or -1 if none. Example:
		/// positions 3, 8 and 12 give 0 for pos 8 and 1 for pos 9.
		/// </summary>
		private static int FindPreceding(IList<Tuple<string, int>> list, int pos, ref SearchContext context)
		{
			var key = new Tuple<string, int>(null, pos);
			var num = Utilities.BinarySearch<Tuple<string, int>>(context.list, key, context.comparer);
			if (num < 0)
			{
				return ~num - 1;
			}

			return num - 1;
		}

		/// <summary>
		/// Looks up the current text font name in the resources of the innermost owner being
		/// scanned; null when absent.
		/// </summary>
		private FontObject GetFont()
		{
			var resource = Resources.GetResource(Owners.Peek(), ResourceType.Font, State.TextFont);
			if (resource == null)
			{
				return null;
			}

			return (FontObject)resource.Object;
		}

		internal class TextContainer
		{
			public IndirectObject Owner;

			/// <summary>
			/// Text-showing operators in stream order; UpdatePositions depends on that order.
			/// </summary>
			public List<TextOperator> Ops = new List<TextOperator>();

			/// <summary>
			/// Pending index shifts: each entry says atoms at or after Pos have moved by Add in
			/// total; kept sorted by Pos for GetOffset.
			/// </summary>
			public List<Offset> Offsets = new List<Offset>();

			public List<TextOperator> Found;

			public List<TextOperator> Added;

			public ArrayAtom Contents;

			/// <summary>
			/// Atom spans that Plan computed for InsertTags to wrap.
			/// </summary>
			public List<Range> Ranges;

			/// <summary>
			/// New MCIDs mapped to the spans they wrap; null until InsertTags tags this container.
			/// </summary>
			public Dictionary<int, Range> Mcids;

			/// <summary>
			/// Set when Contents changed, so Commit rewrites this stream.
			/// </summary>
			public bool Touched;

			public List<int> FreeMcids;

			/// <summary>
			/// Dismantled existing tags keyed by their old MCID.
			/// </summary>
			public Dictionary<int, Retag> Retags;

			public int NextMcid = -1;

			public TextContainer(IndirectObject owner, ArrayAtom contents)
			{
				Owner = owner;
				Contents = contents;
			}

			/// <summary>
			/// Shift of the nearest entry at or before pos, or 0 when pos precedes all. Example:
			/// entries (5, 1) and (20, 4) give 0 for 3, 1 for 12 and 4 for 20.
			/// </summary>
			public int GetOffset(int pos)
			{
				var num = Offsets.BinarySearch(new Offset(pos, 0));
				num = ((num >= 0) ? num : (~num - 1));
				if (num < 0)
				{
					return 0;
				}

				return Offsets[num].Add;
			}

			/// <summary>
			/// Folds Offsets into each operator's Pos in one forward walk, then clears them so no
			/// shift is applied twice.
			/// </summary>
			public void UpdatePositions()
			{
				if (Offsets.Count == 0) return;

				var offsetCount = 0;
				var offset = 0;
				foreach (var ops in Ops)
				{
					for (; offsetCount < Offsets.Count && Offsets[offsetCount].Pos <= ops.Pos; offsetCount++)
					{
						offset = Offsets[offsetCount].Add;
					}

					ops.Pos += offset;
				}

				Offsets.Clear();
			}

			public static IEnumerable<TextOperator> AllOps(IEnumerable<TextContainer> containers)
			{
				foreach (var textContainer in containers)
				{
					foreach (var textOperator in textContainer.Ops)
					{
						yield return textOperator;
					}
				}
			}

			internal struct Offset : IComparable<Offset>
			{
				public int Pos;

				public int Add;

				public Offset(int pos, int add)
				{
					Pos = pos;
					Add = add;
				}

				public int CompareTo(Offset other)
				{
					return Pos.CompareTo(other.Pos);
				}
			}

			/// <summary>
			/// An existing span being replaced: Range runs from its BDC to its EMC, Type and Args
			/// hold its tag name and properties, Ranges lists the pieces to re-wrap, and Mcids
			/// receives their new MCIDs.
			/// </summary>
			public class Retag
			{
				public Range Range;

				public int Mcid;

				public Atom Type;

				public Atom Args;

				public List<Range> Ranges = new List<Range>();

				public List<int> Mcids = new List<int>();

				public Retag(Range range, int mcid)
				{
					this.Range = range;
					Mcid = mcid;
				}
			}
		}

		/// <summary>
		/// Pos is the index of the operator atom; each Fragment holds per-glyph advances, code byte
		/// widths and location points.
		/// </summary>
		[DebuggerDisplay("{DebuggerDisplay,nq}")]
		internal class TextOperator : IComparable<TextOperator>
		{
			public TextOperator(TextContainer parent, FontObject font, int pos)
			{
				Container = parent;
				Font = font;
				Pos = pos;
			}

			private string DebuggerDisplay
			{
				get
				{
					var atom = Container != null && Container.Contents != null && Pos > 0 && Pos < Container.Contents.Count ? Container.Contents[Pos] : null;
					var num = (Container == null || Container.Owner == null) ? -1 : Container.Owner.ID;
					var text = (atom != null) ? atom.ToString() : "undefined";
					return $"ID: {num}, Pos: {Pos}, Text: {text}\"";
				}
			}

			/// <summary>
			/// Orders by owner ID, then position; null sorts before any operator.
			/// </summary>
			public int CompareTo(TextOperator that)
			{
				if (that == null)
				{
					return 1;
				}

				if (this == that)
				{
					return 0;
				}

				var num = Container.Owner.ID.CompareTo(that.Container.Owner.ID);
				if (num != 0)
				{
					return num;
				}

				return Pos.CompareTo(that.Pos);
			}

			public int GlyphCount
			{
				get
				{
					var num = 0;
					foreach (var fragment in Fragments)
					{
						num += fragment.Advances.Count;
					}

					return num;
				}
			}

			public Fragment AddFragment()
			{
				var fragment = new Fragment();
				Fragments.Add(fragment);
				return fragment;
			}

			public IEnumerable<PointV> Locations(bool forward = true)
			{
				if (forward)
				{
					for (var fragmentCount = 0; fragmentCount < Fragments.Count; fragmentCount++)
					{
						var fragment = Fragments[fragmentCount];
						for (var locCount = 0; locCount < fragment.Locs.Count; locCount++)
						{
							yield return fragment.Locs[locCount];
						}
					}

					yield break;
				}

				for (var fragmentCount2 = Fragments.Count - 1; fragmentCount2 >= 0; fragmentCount2--)
				{
					var fragment2 = Fragments[fragmentCount2];
					for (var locCount2 = fragment2.Locs.Count - 1; locCount2 >= 0; locCount2--)
					{
						yield return fragment2.Locs[locCount2];
					}
				}
			}

			/// <summary>
			/// Returns false, with both points default, when no glyph was located.
			/// </summary>
			public bool GetEnds(out PointV p1, out PointV p2)
			{
				PointV? pointV = null;
				PointV? pointV2 = null;
				foreach (var pointV3 in Locations(true))
				{
					pointV = new PointV?(pointV3);
					break;
				}

				foreach (var pointV4 in Locations(false))
				{
					pointV2 = new PointV?(pointV4);
					break;
				}

				p1 = pointV ?? default;
				p2 = pointV2 ?? default;
				return pointV != null && pointV2 != null;
			}

			/// <summary>
			/// Both end glyphs inside counts as a hit; otherwise, only when the segment between the
			/// ends crosses rect, any glyph inside counts.
			/// </summary>
			public bool Intersects(in RectV rect)
			{
				if (!GetEnds(out var p, out var p2))
				{
					return false;
				}

				var rect2 = rect;
				if (rect2.Contains(p))
				{
					rect2 = rect;
					if (rect2.Contains(p2))
					{
						return true;
					}
				}

				rect2 = rect;
				if (rect2.IntersectsWith(p, p2))
				{
					foreach (var p3 in Locations())
					{
						rect2 = rect;
						if (rect2.Contains(p3))
						{
							return true;
						}
					}
				}

				return false;
			}

			/// <summary>
			/// Keeps only glyphs outside rect, replacing the TJ array only when a glyph was
			/// dropped; when conversion inserted atoms, an Offset entry records the new total shift
			/// for later operators.
			/// </summary>
			public void Redact(in RectV rect)
			{
				var offset = Container.GetOffset(Pos);
				var num = ConvertToTJ(offset);
				var textOperator = Split(in rect, offset + num, false);
				if (textOperator.GlyphCount < GlyphCount)
				{
					Fragments = textOperator.Fragments;
					Container.Contents[Pos + offset + num - 1] = textOperator.Arguments;
				}

				if (num > 0)
				{
					Container.Offsets.Add(new TextContainer.Offset(Pos, offset + num));
				}
			}

			public TextOperator Slice(in RectV rect)
			{
				var offset = Container.GetOffset(Pos);
				var num = ConvertToTJ(offset);
				var textOperator = Split(in rect, offset + num, true);
				TextOperator textOperator2 = null;
				if (textOperator.GlyphCount < GlyphCount)
				{
					// Computed while Contents still holds the full array, so it measures the whole
					// run.
					var num2 = Metrics(offset + num);
					textOperator2 = Split(in rect, offset + num, false);
					// The inside part ends at the run's end, so this leading number moves the
					// outside part back to the run's start.
					textOperator2.Arguments.Insert(0, new NumAtom(num2));
					Fragments = textOperator.Fragments;
					Container.Contents[Pos + offset + num - 1] = textOperator.Arguments;
				}

				if (num > 0)
				{
					Container.Offsets.Add(new TextContainer.Offset(Pos, offset + num));
				}

				if (textOperator2 != null)
				{
					// Arguments and TJ are inserted straight after the original TJ; positions
					// after it shift by two more, which the second Offset records.
					textOperator2.Pos = Pos + offset + num + 2;
					Container.Contents.Insert(Pos + offset + num + 1, new OpAtom("TJ"));
					Container.Contents.Insert(Pos + offset + num + 1, textOperator2.Arguments);
					Container.Offsets.Add(new TextContainer.Offset(Pos + 1, offset + num + 2));
				}

				return textOperator2;
			}

			/// <summary>
			/// Run advance in thousandths of text space less the TJ adjustments, divided by
			/// horizontal scaling unless vertical. Example: two glyphs advancing 6 each at size 12,
			/// scaling 1 and no adjustments give 1000.
			/// </summary>
			private double Metrics(int gotoTJ)
			{
				double horizontalScaling = 1.0;
				double num = 0.0;
				foreach (var fragment in Fragments)
				{
					double num3 = 0.0;
					foreach (var num4 in fragment.Advances)
					{
						num3 += num4;
					}

					num += num3 / fragment.Scale;
					horizontalScaling = fragment.HorizontalScaling;
				}

				num *= 1000.0;
				foreach (Atom atom in (ArrayAtom)Container.Contents[Pos + gotoTJ - 1])
				{
					num -= Atom.GetDouble(atom) * horizontalScaling;
				}

				return num / (Font.IsVertical ? 1.0 : horizontalScaling);
			}

			/// <summary>
			/// Builds a new TJ array keeping glyphs whose being inside rect equals inRange; a
			/// dropped glyph's advance becomes a negative adjustment so kept glyphs stay put. The
			/// i-th string in the array is matched to Fragments[i].
			/// </summary>
			private TextOperator Split(in RectV rect, int gotoTJ, bool inRange)
			{
				var textOperator = new TextOperator(Container, Font, Pos);
				var vertical = Font.IsVertical;
				var dataLength = (ArrayAtom)Container.Contents[Pos + gotoTJ - 1];
				var arguments = new ArrayAtom();
				var num = 0;
				var num2 = 0.0;
				var fragment = TextOperator.NewFragment(this);
				var memoryStream = new MemoryStream();
				for (var i = 0; i < dataLength.Count; i++)
				{
					var atom = dataLength[i];
					if (atom is NumAtom)
					{
						if (TextOperator.FlushString(textOperator, memoryStream, fragment, arguments))
						{
							fragment = TextOperator.NewFragment(this);
						}

						num2 += Atom.GetDouble(atom);
					}
					else if (atom is StringAtom)
					{
						var stringAtom = (StringAtom)atom;
						var fragment2 = Fragments[num++];
						// A string whose fragment has no locations adds nothing to the result.
						if (fragment2.Locs.Count != 0)
						{
							var flag = false;
							for (var j = 0; j < fragment2.Locs.Count; j++)
							{
								var rect2 = rect;
								if (rect2.Contains(fragment2.Locs[j]) != inRange)
								{
									flag = true;
									break;
								}
							}

							if (!flag)
							{
								TextOperator.FlushShift(arguments, ref num2);
								arguments.Add(stringAtom.Clone());
								fragment.Advances.AddRange(fragment2.Advances);
								fragment.Locs.AddRange(fragment2.Locs);
								fragment.CodeWidths.AddRange(fragment2.CodeWidths);
								textOperator.Fragments.Add(fragment);
								fragment = TextOperator.NewFragment(this);
							}
							else
							{
								var data = stringAtom.Data;
								var num3 = 0;
								for (var k = 0; k < fragment2.Locs.Count; k++)
								{
									var rect2 = rect;
									if (rect2.Contains(fragment2.Locs[k]) == inRange)
									{
										TextOperator.FlushShift(arguments, ref num2);
										// CodeWidths[k] is the byte length of the glyph's code, so
										// num3 walks the string's bytes.
										memoryStream.Write(data, num3, fragment2.CodeWidths[k]);
										fragment.Advances.Add(fragment2.Advances[k]);
										fragment.Locs.Add(fragment2.Locs[k]);
										fragment.CodeWidths.Add(fragment2.CodeWidths[k]);
									}
									else
									{
										if (TextOperator.FlushString(textOperator, memoryStream, fragment, arguments))
										{
											fragment = TextOperator.NewFragment(this);
										}

										var num4 = (double)fragment2.Scale * (vertical ? 1.0 : (double)fragment2.HorizontalScaling);
										// Example: advance 6 at size 12 and scaling 1 subtracts
										// 500, which as a TJ number moves the next glyph on by 500
										// / 1000 * 12 = 6.
										num2 -= fragment2.Advances[k] / num4 * 1000.0;
									}

									num3 += fragment2.CodeWidths[k];
								}

								if (TextOperator.FlushString(textOperator, memoryStream, fragment, arguments))
								{
									fragment = TextOperator.NewFragment(this);
								}
							}
						}
					}
					else
					{
						throw new Exception("Unexpected item in TJ array");
					}
				}
				TextOperator.FlushShift(arguments, ref num2);
				TextOperator.FlushString(textOperator, memoryStream, fragment, arguments);
				textOperator.Arguments = arguments;
				return textOperator;
			}

			/// <summary>
			/// Rewrites the operator at Pos + offset into TJ form in place and returns how many
			/// atoms went in before it, which callers add to reach the TJ and its array.
			/// </summary>
			public int ConvertToTJ(int offset)
			{
				var num = Pos + offset;
				var opAtom = (OpAtom)Container.Contents[num];
				ArrayAtom replacement;
				switch (opAtom.Text)
				{
					case "Tj":
						replacement = new ArrayAtom();
						replacement.Add(Container.Contents[num - 1]);
						Container.Contents[num - 1] = replacement;
						opAtom.Text = "TJ";
						return 0;
					case "'":
						replacement = new ArrayAtom();
						replacement.Add(Container.Contents[num - 1]);
						Container.Contents[num - 1] = replacement;
						// T* before the array keeps the move to the next line that the ' operator
						// makes.
						Container.Contents.Insert(num - 1, new OpAtom("T*"));
						opAtom.Text = "TJ";
						return 1;
					case "\"":
						replacement = new ArrayAtom();
						replacement.Add(Container.Contents[num - 1]);
						Container.Contents[num - 1] = replacement;
						Container.Contents.Insert(num - 1, new OpAtom("T*"));
						Container.Contents.Insert(num - 1, new OpAtom("Tc"));
						// The "Tw" operator goes between the two spacing operands, so the operands
						// end up before their own operators. The result is that "Tw" takes the word
						// spacing and "Tc" the character spacing, then "T*" runs, then the TJ runs.
						// The return of 3 counts the atoms inserted before the TJ.
						Container.Contents.Insert(num - 2, new OpAtom("Tw"));
						opAtom.Text = "TJ";
						return 3;
					case "TJ":
						return 0;
				}

				throw new Exception("not supported: " + opAtom.Text + "handling string cmd during conversion to TJ");
			}

			/// <summary>
			/// A new fragment copies scale and horizontal scaling from the first fragment, if any.
			/// </summary>
			internal static Fragment NewFragment(TextOperator original)
			{
				var fragment = new Fragment
				{
					Advances = new List<double>(),
					CodeWidths = new List<int>()
				};
				if (original.Fragments.Count > 0)
				{
					var fragment2 = original.Fragments[0];
					fragment.Scale = fragment2.Scale;
					fragment.HorizontalScaling = fragment2.HorizontalScaling;
				}

				return fragment;
			}

			/// <summary>
			/// Emits the pending adjustment rounded to an integer only when non-zero; e.g. -499.6
			/// becomes -500.
			/// </summary>
			internal static void FlushShift(ArrayAtom dst, ref double shift)
			{
				var num = (int)Math.Round(shift);
				if (num != 0)
				{
					dst.Add(num);
				}

				shift = 0.0;
			}

			/// <summary>
			/// Emits the buffered bytes as one string and hands the fragment to dst; true tells the
			/// caller to start a new fragment, since this one now belongs to dst.
			/// </summary>
			internal static bool FlushString(TextOperator dst, MemoryStream stm, Fragment fragment, ArrayAtom tj)
			{
				if (stm.Length == 0L)
				{
					return false;
				}

				tj.Add(new StringAtom
				{
					Data = stm.ToArray()
				});
				stm.SetLength(0L);
				stm.Position = 0L;
				dst.Fragments.Add(fragment);
				return true;
			}

			public TextContainer Container;

			public FontObject Font;

			public int Pos;

			public List<Fragment> Fragments = new List<Fragment>();

			public ArrayAtom Arguments;

			internal class Fragment
			{
				public List<double> Advances;

				public List<PointV> Locs = new List<PointV>();

				public double Scale = 1.0;

				public double HorizontalScaling = 1.0;

				public List<int> CodeWidths;
			}
		}

		/// <summary>
		/// Bundles the operator list and comparer that FindPreceding searches with.
		/// </summary>
		private struct SearchContext
		{
			public IList<Tuple<string, int>> list;

			public Func<Tuple<string, int>, Tuple<string, int>, int> comparer;
		}
	}
}
