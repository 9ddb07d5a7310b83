using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Elements;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.ABCpdf14.Internal.Drawing;
using WebAlvetor.FlashEngine;
using PdfTagData = WebAlvetor.ABCpdf14.Internal.Docling.PdfTagData;
using ITagger = WebAlvetor.ABCpdf14.Internal.Docling.PdfTagFocii.ITagger;

#pragma warning disable 1591

namespace WebAlvetor.ABCpdf14.Internal
{
	internal class TextSelector : ContentStreamScanner
	{
		static TextSelector()
		{
			List<string> tempList = new List<string>();

			tempList.AddRange(OperatorCategories.SpecialGraphicsState);
			tempList.AddRange(OperatorCategories.TextObjects);
			tempList.AddRange(OperatorCategories.TextPositioning);
			tempList.AddRange(OperatorCategories.TextShowing);
			tempList.AddRange(OperatorCategories.TextState);
			tempList.AddRange(OperatorCategories.XObjects);
			//marked content operators, used to track the enclosing tags
			tempList.Add("BDC");
			tempList.Add("BMC");
			tempList.Add("EMC");

			s_scanOperators = new HashSet<string>(tempList);

			tempList = new List<string>();
			tempList.AddRange(OperatorCategories.TextState);
			tempList.AddRange(OperatorCategories.TextPositioning);
			tempList.AddRange(OperatorCategories.GeneralGraphicsState);
			tempList.AddRange(OperatorCategories.Color);
			tempList.AddRange(OperatorCategories.PathConstruction);
			tempList.AddRange(OperatorCategories.PathPainting);
			tempList.AddRange(OperatorCategories.ClippingPaths);
			tempList.AddRange(OperatorCategories.ShadingPatterns);

			tempList.Add("Do");

			s_prefixOperators = new HashSet<string>(tempList);

			tempList = new List<string>();
			tempList.AddRange(OperatorCategories.TextShowing);
			tempList.AddRange(OperatorCategories.XObjects);

			s_showingOperators = new HashSet<string>(tempList);
		}

		public TextSelector() : this(new AutoTagOperation.TempObjects()) { }
		public TextSelector(AutoTagOperation.TempObjects tempObjs)
		{
			_tempObjs = tempObjs;
			Operators = new HashSet<string>(s_scanOperators);
			DoUnicode = false;
			DoFormXObjects = true;
			Warnings = new List<string>();
		}

		public bool SelectText
		{
			get { return _selectText; }
			set { _selectText = value; }
		}

		public bool SelectImages
		{
			get { return _selectImages; }
			set { _selectImages = value; }
		}

		public List<string> TagStack
		{
			get { return _tagStack; }
			set { _tagStack = value; }
		}

		public void ScanPage(Page page)
		{
			Operator op = null;
			ScanPage(page, ref op, false);
		}

		public void ScanPage(Page page, ref Operator keepOp, bool commitDiscarded)
		{
			// A default mid height is used until a Q or Tf sets it from the font.
			_glyphMidY = 0.35;
			_currentTextOp = null;

			int id = page.ID;
			if (_containers != null && _containers.TryGetValue(id, out _currentContainer))
			{
				// Found again: every container is reset, but Touched is kept so pending edits are
				// still committed later.
				foreach (KeyValuePair<int, TextContainer> kvp in _containers) kvp.Value.Reset(false);
				_currentContainer.Owner = page;
			}
			//first time in for page, create new structures to retain container info
			else
			{
				int start = 0;
				if (_containerCache == null) _containerCache = new KeyValueList<int, TextContainer>();
				else
				{
					// keepOp, if given, names a container whose state must survive the rescan; the
					// rest of the cache is dropped.
					int keepId = keepOp == null ? 0 : keepOp.Container.Owner.ID;
					int keepIndex = keepId == 0 ? -1 : _containerCache.BinarySearchForKey(keepId);

					if (commitDiscarded)
					{
						//commit touched containers so that changes made in memory are not lost
						for (int ii = 0; ii < _containerCache.Count; ii++)
						{
							TextContainer tc = _containerCache.GetValue(ii);
							// The kept container is reset but not committed, so its in-memory
							// edits stay pending.
							if (ii == keepIndex) tc.Reset(false);
							else
							{
								if (tc.Touched) CommitContainer(tc, null);
							}
						}
					}
					else
					{
						if (keepIndex >= 0)
						{
							keepOp.Container.Reset(false);
						}
					}

					if (keepIndex < 0)
					{
						keepOp = null;
						_containerCache.Clear();
					}
					else
					{
						// Trims the cache down to just the kept entry.
						_containerCache.RemoveRange(keepIndex + 1, _containerCache.Count - (keepIndex + 1));
						_containerCache.RemoveRange(0, keepIndex);
						//keep cached order intact if processing is in order
						start = id >= keepId ? 1 : 0;
					}
				}

				ArrayAtom contents = ArrayAtom.FromContentLayers(page.GetLayers());
				_currentContainer = new TextContainer(page, new ArrayAtomList(contents));
				_containers = new Dictionary<int, TextContainer>();
				_containers.Add(id, _currentContainer);
				_containerCache.Insert(start, id, _currentContainer);
			}

			_cachedDataRef = default;
			_cachedFound = null;

			if (TagStack != null) TagStack.Clear();
			VariantAtomList pageContents = new VariantAtomList((IList<Atom>)_currentContainer.Contents);
			ProcessEx(page, in pageContents, null);
		}

		public IEnumerable<Operator> Ops
		{
			get
			{
				return TextContainer.AllOps(_containers.Values);
			}
		}

		public void Redact(XRect rect)
		{
			RectV rectV = rect.DirectRect.GetRectV();

			SearchOps(in rectV);

			foreach (KeyValuePair<int, TextContainer> kvp in _containers)
			{
				foreach (Operator op in kvp.Value.Found)
				{
					if (op is TextOperator textOp)
					{
						textOp.Container.Touched = true;
						textOp.Redact(_tempObjs, in rectV);
					}
				}
			}
		}

		public List<IndirectObject> Tag(ref WTuple<ISet<int>, int> detaggedOwners, PdfTagData.RefItemT dataRef, ref RectRegionV region, string type, bool noMcids, HashSet<string> opaqueTypes, ref IList<AutoTagOperation.TaggedFocus> leftTaggeds, int leftNullCount, ref Operator rightOp)
		{
			List<IndirectObject> touchedOwners = new List<IndirectObject>();

			Operator keepStart = null, keepEnd = null;

			if (SearchOps(ref region, dataRef, opaqueTypes) == 0)
			{
				if (rightOp == null) return touchedOwners;
			}
			else
			{
				SearchOpsEx(ref region, leftTaggeds != null && leftTaggeds.Count > leftNullCount, ref keepStart, out keepEnd);
				if (keepEnd != null) rightOp = null;
			}

			SyncWithSearchResults();
			Operator rightOverride = keepEnd;

			LeftRemaining(ref detaggedOwners, rightOp, ref rightOverride);
			TagOps(type, noMcids, ref leftTaggeds, leftNullCount, keepStart, ref rightOp, rightOverride);

			foreach (KeyValuePair<int, TextContainer> kvp in _containers)
			{
				if (kvp.Value.Mcids != null) touchedOwners.Add(kvp.Value.Owner);
			}

			return touchedOwners;
		}

		public int GetNextVirtualMcid()
		{
			// Virtual MCIDs count down from -1 (-1, -2, ...), so they can never clash with real
			// MCIDs, which are never negative.
			return _nextVirtualMcid--;
		}

		public List<int> GetMcids(IndirectObject io)
		{
			_containers.TryGetValue(io.ID, out TextContainer tc);
			if (tc == null) throw new KeyNotFoundException();
			List<int> mcids = new List<int>(tc.Mcids.Keys);
			mcids.Sort();
			return mcids;
		}

		public Dictionary<int, List<int>> GetRemappedMcids(IndirectObject io)
		{
			_containers.TryGetValue(io.ID, out TextContainer tc);
			if (tc == null) throw new KeyNotFoundException();
			Dictionary<int, List<int>> dict = new Dictionary<int, List<int>>();
			foreach (KeyValuePair<int, TextContainer.Retag> kvp in tc.Retags)
			{
				dict[kvp.Key] = kvp.Value.Mcids;
			}
			return dict;
		}

		private int SearchOps(in RectV rect)
		{
			int count = 0;
			foreach (KeyValuePair<int, TextContainer> kvp in _containers)
			{
				TextContainer tc = kvp.Value;
				tc.Found = new List<Operator>();
				RectV copy = rect;
				if (!copy.IsEmpty)
				{
					foreach (Operator op in tc.Ops)
					{
						if (op.Intersects(in rect))
						{
							tc.Found.Add(op);
							count++;
						}
					}
				}
			}
			return count;
		}

		private int SearchOps(ref RectRegionV region, PdfTagData.RefItemT opDataRef, HashSet<string> opaqueTypes)
		{
			Dictionary<int, List<Operator>> useCache = null;
			// A cached search result is used at most once, and only for the same non-default data
			// reference.
			if (opDataRef.ItemType != default && _cachedDataRef == opDataRef)
			{
				_cachedDataRef = default;
				if (_cachedFound != null)
				{
					useCache = _cachedFound;
					_cachedFound = null;
				}
			}

			int count = 0;
			foreach (KeyValuePair<int, TextContainer> kvp in _containers)
			{
				TextContainer tc = kvp.Value;
				
				//region may be empty for virtual MCIDs
				if (region.IsEmpty)
				{
					tc.Found = new List<Operator>();
				}
				else if (useCache != null && useCache.TryGetValue(tc.Owner.ID, out tc.Found))
				{
					count += tc.Found.Count;
				}
				else
				{
					tc.Found = new List<Operator>();

					foreach (Operator op in tc.Ops)
					{
						// skip operators enclosed by a tag of an opaque type
						if (op.EnclosingTags != null && opaqueTypes != null)
						{
							bool altTextScoped = false;
							foreach (var tag in op.EnclosingTags)
							{
								altTextScoped = opaqueTypes.Contains(tag);
								if (altTextScoped) break;
							}
							if (altTextScoped) continue;
						}

						if (op.Intersects(ref region))
						{
							tc.Found.Add(op);
							count++;
						}
					}
				}
			}
			return count;
		}

		private void SearchOpsEx(ref RectRegionV region, bool @checked, ref Operator keepStart, out Operator keepEnd)
		{
			keepEnd = null;
			TextContainer topOwner = null;
			TextContainer bottomOwner = null;
			PointV topPoint = new PointV(), bottomPoint = new PointV();
			foreach (KeyValuePair<int, TextContainer> kvp in _containers)
			{
				TextContainer tc = kvp.Value;
				if (tc.Found == null) continue;
				if (tc.Added == null) tc.Added = new List<TextOperator>();

				foreach (Operator op in tc.Found)
				{
					bool outside = false;
					foreach (PointV p in op.Locations(true))
					{
						// With more than one container, the first (top) and last (bottom) points
						// over all containers are tracked, ordered by X and then by Y, to choose
						// keepStart and keepEnd.
						if (_containers.Count != 1)
						{
							if (@checked)
							{
								if (keepStart == null || topPoint.X > p.X || (topPoint.X == p.X && topPoint.Y > p.Y))
								{
									topPoint = p;
									topOwner = op.Container;
								}
							}

							if (keepEnd == null || bottomPoint.X < p.X || (bottomPoint.X == p.X && bottomPoint.Y < p.Y))
							{
								bottomPoint = p;
								bottomOwner = op.Container;
							}
						}
						if (!region.Contains(p))
						{
							outside = true;
							// With a single container, one outside point is enough to decide that
							// a slice is needed.
							if (_containers.Count <= 1) break;
						}
					}
					if (outside && op is TextOperator textOp)
					{
						tc.Touched = true;
						// Operators only partly inside the region are split, so just the inside
						// glyphs stay selected.
						tc.Added.Add(textOp.Slice(_tempObjs, ref region));
					}
				}

				if (tc.Found.Count > 0)
				{
					// With one container, keepStart is only set when the check flag is on; keepEnd
					// is always its last found operator.
					if (_containers.Count == 1 && @checked || topOwner == tc) keepStart = tc.Found[0];
					if (_containers.Count == 1 || bottomOwner == tc) keepEnd = tc.Found[tc.Found.Count - 1];
				}
			}
		}

		private void SyncWithSearchResults()
		{
			foreach (KeyValuePair<int, TextContainer> kvp in _containers)
			{
				TextContainer tc = kvp.Value;
				// From here on Ops holds only the found operators, and UpdatePositions moves them
				// past atoms inserted by slicing.
				tc.Ops = tc.Found;
				tc.Found = null;
				tc.UpdatePositions();
				tc.Added = null;
			}
		}

		private void LeftRemaining(ref WTuple<ISet<int>, int> detaggedOwners, Operator rightOp, ref Operator rightOverride)
		{
			Operator unusedOverride = null;
			foreach (KeyValuePair<int, TextContainer> kvp in _containers)
			{
				TextContainer tc = kvp.Value;
				int orig = 0;
				// A container holding the right operator must be processed even when it has no
				// found operators.
				if (rightOp != null && rightOp.Container == tc) orig = 1;
				
				if (tc.Ops.Count == 0 && orig == 0) continue;

				ArrayAtomList contents = tc.Contents;

				KeyValueList<Range, ContentRangeOp> list = null;
				IListEx<Range, ContentRangeOp> listEx = null;

				//we only need the removal list for the touched owners (at most once)
				if (detaggedOwners.Item1 != null && detaggedOwners.Item1.Add(tc.Owner.ID))
				{
					list = new KeyValueList<Range, ContentRangeOp>();
					listEx = list.KeysEx;
					listEx.NewHiddenDefault = () => ContentRangeOp.Remove;
				}

				SearchRanges(tc, (IList<Range>)listEx);
				// RemovalRangesCount counts the leading removal entries, so TagOps can skip them
				// when counting needed MCIDs.
				tc.RemovalRangesCount = listEx == null ? 0 : list.Count;
				detaggedOwners.Item2 += tc.RemovalRangesCount;

				IList<WTuple<string, int>> indexedOps = ObjectUtils.FindOpAtomsW<Atom, ArrayAtom>((IArrayAtomList<Atom, ArrayAtom>)contents, null);
				List<Operator> ops = tc.Ops;

				foreach (KeyValuePair<int, TextContainer.Retag> kvp2 in tc.Retags)
				{
					SearchRanges(indexedOps, (IList<Atom>)contents, kvp2.Value.Ranges, null, ref unusedOverride);
				}

				if (list == null)
				{
					list = new KeyValueList<Range, ContentRangeOp>(ops.Count + orig);
				}
				else
				{
					list.Capacity = list.Count + ops.Count + orig;
				}
				if (ops.Count > 0)
				{
					for (int ii = 0; ii < ops.Count; ii++)
					{
						//start and end on the same past-the-end boundary
						list.Add(new Range(ops[ii].Pos - 1, ops[ii].Pos), ContentRangeOp.Start | ContentRangeOp.End);
					}
					listEx = list.KeysEx;
					listEx.NewHiddenDefault = () => ContentRangeOp.Start | ContentRangeOp.End;

					SearchRanges(indexedOps, (IList<Atom>)contents, (IList<Range>)listEx,
						(first, second) => list.GetValue(first) != ContentRangeOp.Remove && (second < 0 || list.GetValue(second) != ContentRangeOp.Remove),
						ref rightOverride);
				}

				tc.Ranges = list;
			}
		}

		private void SearchRanges(TextContainer tc, IList<Range> removalIndex)
		{
			Dictionary<int, Range> finalMcids = new Dictionary<int, Range>();

			Stack<WTuple<int, int?, bool>> tagEndStack = new Stack<WTuple<int, int?, bool>>();

			int openCount = 0;
			int maxMcid = -1;
			bool invalid = false;
			tc.FreeMcids = new List<int>();
			foreach (WTuple<string, int> kvp in ObjectUtils.FindOpAtomsW<Atom, ArrayAtom>((IArrayAtomList<Atom, ArrayAtom>)tc.Contents, new string[] { "BDC", "EMC", "BMC" }))
			{
				if (kvp.Item1 == "BDC")
				{
					// The MCID is read from the property dict just before the BDC; a BMC, or a BDC
					// with no MCID, gives null.
					NumAtom mcidAtom = (kvp.Item2 > 0) ? Atom.GetItem(tc.Contents[kvp.Item2 - 1], "MCID") as NumAtom : null;
					int? maybeMcid = (mcidAtom != null) ? (int?)mcidAtom.Num : null;

					// The third item records whether the tag had an MCID; only those tags are
					// stripped when building the removal list.
					tagEndStack.Push(new WTuple<int, int?, bool>(kvp.Item2, maybeMcid, maybeMcid != null));

					// Real MCIDs nesting inside each other make the mapping invalid, so retags are
					// skipped for this stream.
					if (maybeMcid >= 0 && removalIndex == null)
					{
						openCount++;

						if (openCount > 1)
						{
							Warnings.Add("Structure element node refers to an invalid PDF content stream.");
							invalid = true;
						}
					}
				}
				else if (kvp.Item1 == "BMC")
				{
					tagEndStack.Push(new WTuple<int, int?, bool>(kvp.Item2, null, false));
				}
				else if (tagEndStack.Count <= 0)
				{
					if (removalIndex == null)
					{
						Warnings.Add("Structure element node refers to an invalid PDF content stream.");
					}
					else
					{
						// An EMC with no open tag is removed outright when building the removal
						// list.
						removalIndex.Add(new Range(kvp.Item2, kvp.Item2));
					}
				}
				else
				{
					WTuple<int, int?, bool> op0 = tagEndStack.Pop();
					if (removalIndex == null)
					{
						int newMcid = (op0.Item2 != null) ? (int)op0.Item2 : GetNextVirtualMcid();

						maxMcid = Math.Max(maxMcid, newMcid);

						finalMcids[newMcid] = new Range(op0.Item1, kvp.Item2);

						openCount--;
					}
					else if (op0.Item3 == true)
					{
						// If the atom two before the BDC is not an operator, it is the tag name,
						// so the range covers name, dict and BDC. Otherwise only one operand is
						// taken.
						bool isAdjacent = op0.Item1 >= 2 && !(tc.Contents[op0.Item1 - 2] is OpAtom);
						
						// args
						removalIndex.Add(new Range(isAdjacent ? op0.Item1 - 2 : op0.Item1 - 1, op0.Item1));

						// EMC
						removalIndex.Add(new Range(kvp.Item2, kvp.Item2));
					}
				}
			}
			if (tagEndStack.Count != 0)
			{
				int closedCount = 0;
				int unclosedCount = tagEndStack.Count;
				StringBuilder mcidList = removalIndex == null ? new StringBuilder(" MCIDs:") : null;
				while (tagEndStack.Count > 0)
				{
					WTuple<int, int?, bool> mcid1 = tagEndStack.Pop();

					if (removalIndex == null)
					{
						// Unclosed sequences get an EMC appended at the end of the stream, and
						// their range runs to that EMC.
						tc.Contents.Add(new OpAtom("EMC"));

						int start = (mcid1.Item2 != null) ? (int)mcid1.Item2 : GetNextVirtualMcid();

						// A virtual id of -3 is reported as "virtual 3".
						mcidList.Append(start < 0 ? $" virtual {-start}" : $" {start}");

						maxMcid = Math.Max(maxMcid, start);

						finalMcids[start] = new Range(mcid1.Item1, tc.Contents.Count - 1);

						closedCount++;
					}
					else if (mcid1.Item3 == true)
					{
						bool isAdjacent = mcid1.Item1 >= 2 && !(tc.Contents[mcid1.Item1 - 2] is OpAtom);
						
						// args
						removalIndex.Add(new Range(isAdjacent ? mcid1.Item1 - 2 : mcid1.Item1 - 1, mcid1.Item1));
					}
					else
					{
						tc.Contents.Add(new OpAtom("EMC"));
					}
				}
				if (removalIndex == null)
				{
					// If nothing was closed there are no MCIDs to list, so the list text is
					// dropped from the warning.
					if (closedCount == 0) mcidList.Clear();
					Warnings.Add($"Content stream has {unclosedCount} unterminated marked content sequences{mcidList}. Terminators were appended.");
				}
			}

			Dictionary<int, TextContainer.Retag> retags = new Dictionary<int, TextContainer.Retag>();
			if (finalMcids.Count > 0 && !invalid)
			{
				Dictionary<Range, int> rangeToMcid = new Dictionary<Range, int>();
				Ranges mcidRanges = new Ranges();
				foreach (KeyValuePair<int, Range> kvp in finalMcids)
				{
					mcidRanges.Add(kvp.Value);
					rangeToMcid[kvp.Value] = kvp.Key;
				}

				HashSet<Range> hitRanges = new HashSet<Range>();
				HashSet<int> opPositions = new HashSet<int>();
				for (int ii = 0; ii < tc.Ops.Count; ii++)
				{
					int pos = tc.Ops[ii].Pos;
					// Finds the marked range, if any, that holds this selected operator.
					Range? hit = mcidRanges.Find(new Range(pos, pos));
					if (hit.HasValue)
					{
						hitRanges.Add(hit.Value);
						opPositions.Add(pos);
					}
				}

				if (hitRanges.Count > 0)
				{
					IEnumerable<string> showOps;
					if (SelectImages && !SelectText) showOps = OperatorCategories.XObjects;
					else if (SelectText && !SelectImages) showOps = OperatorCategories.TextShowing;
					else showOps = s_showingOperators;

					IList<WTuple<string, int>> shown = ObjectUtils.FindOpAtomsW<Atom, ArrayAtom>((IArrayAtomList<Atom, ArrayAtom>)tc.Contents, showOps);
					Func<WTuple<string, int>, WTuple<string, int>, int> comparison = OpPositionComparison();
					foreach (Range hit in hitRanges)
					{
						int first = Utilities.BinarySearch<WTuple<string, int>>(shown, new WTuple<string, int>(null, hit.Start), comparison);
						// A miss gives the complement of the insertion point: the first show
						// operator at or after hit.Start.
						if (first < 0) first = ~first;
						int last = Utilities.BinarySearch<WTuple<string, int>>(shown, new WTuple<string, int>(null, hit.End), comparison);
						// On a miss, clamp to the last entry; the Contains test below filters out
						// any show operator past hit.End.
						if (last < 0) last = Math.Min(~last, shown.Count - 1);

						rangeToMcid.TryGetValue(hit, out int mcid);
						TextContainer.Retag retag = new TextContainer.Retag(hit, mcid);
						retags.Add(mcid, retag);

						for (int jj = first; jj <= last; jj++)
						{
							int pos = shown[jj].Item2;
							// Show operators inside the range that were not themselves selected
							// stay under the old tag; their operands plus operator form a range to
							// re-wrap.
							if (hit.Contains(pos) && !opPositions.Contains(pos))
							{
								Atom[] parameters = OpAtom.GetParameters((IList<Atom>)tc.Contents, pos);
								retag.Ranges.Add(new Range(pos - parameters.Length, pos));
							}
						}
					}
				}
			}
			tc.Retags = retags;

			// MCIDs below the highest one in use that are absent become free. With MCIDs 0 and 2
			// present, 1 is free and NextMcid is 3.
			for (int ii = 0; ii <= maxMcid; ii++)
			{
				if (!finalMcids.ContainsKey(ii)) tc.FreeMcids.Add(ii);
			}
			tc.NextMcid = maxMcid + 1;
		}

		private void SearchRanges(IList<WTuple<string, int>> ops, IList<Atom> atoms, IList<Range> removalList, Func<int, int, bool> filter, ref Operator rightOverride)
		{
			Func<WTuple<string, int>, WTuple<string, int>, int> comparison = OpPositionComparison();

			int LowerBound(int pos)
			{
				int index = Utilities.BinarySearch<WTuple<string, int>>(ops, new WTuple<string, int>(null, pos), comparison);
				return index < 0 ? ~index : index;
			}

			// specialBarrier follows the end of the range that ends at the right override while
			// ranges grow, so the override can be moved to the final end.
			int specialBarrier = rightOverride == null ? -1 : rightOverride.Pos;
			bool changed;
			do
			{
				changed = false;

				//extend ranges backwards over state operators that precede them
				for (int ii = 0; ii < removalList.Count; ii++)
				{
					if (filter == null || filter(ii, -1))
					{
						Range byteRange = removalList[ii];
						int before = LowerBound(byteRange.Start) - 1;
						bool extended = false;
						for (int kk = before; kk >= 0; kk--)
						{
							string special = ops[kk].Item1;
							// Only state and positioning operators right before a range are pulled
							// into it; any other operator stops the walk.
							if (!s_prefixOperators.Contains(special)) break;
							byteRange.Start = ops[kk].Item2;
							extended = true;
						}
						if (extended)
						{
							Atom[] specialParams = OpAtom.GetParameters(atoms, byteRange.Start);
							// The range also takes in the operands of the first pulled-in
							// operator.
							byteRange.Start -= specialParams.Length;
							removalList[ii] = byteRange;
							changed = true;
						}
					}
				}

				//join adjacent ranges
				for (int ii = removalList.Count - 2; ii >= 0; ii--)
				{
					if (filter == null || filter(ii, ii + 1))
					{
						Range nextRange = removalList[ii + 1];
						Range range = removalList[ii];
						// Ranges that touch are merged into one.
						if (nextRange.Start == range.End + 1)
						{
							if (rightOverride != null && specialBarrier == range.End)
							{
								specialBarrier = nextRange.End;
							}
							removalList[ii] = new Range(range.Start, nextRange.End);
							removalList.RemoveAt(ii + 1);
							changed = true;
						}
					}
				}

				//extend ranges to enclosing operator pairs that hold nothing else
				for (int jj = 0; jj < removalList.Count; jj++)
				{
					if (filter == null || filter(jj, -1))
					{
						Range byteRange = removalList[jj];
						if (byteRange.Start > 0 && byteRange.End < atoms.Count)
						{
							int beforeIndex = LowerBound(byteRange.Start) - 1;
							if (beforeIndex >= 0 && beforeIndex < ops.Count)
							{
								WTuple<string, int> opBefore = ops[beforeIndex];
								string text = opBefore.Item1;
								// A range filling a BT/ET, BI…EI/Q or BDC/EMC pair with nothing
								// else between is widened to the whole pair.
								if (text == "BT" || text == "EI" || text == "BDC")
								{
									int afterIndex = LowerBound(byteRange.End) + 1;
									if (afterIndex >= 0 && afterIndex < ops.Count)
									{
										WTuple<string, int> opAfter = ops[afterIndex];
										string special = opAfter.Item1;
										if ((text == "BT" && special == "ET") ||
											(text == "EI" && special == "Q") ||
											(text == "BDC" && special == "EMC"))
										{
											if (specialBarrier == byteRange.End)
											{
												specialBarrier = opAfter.Item2;
											}
											removalList[jj] = new Range(opBefore.Item2, opAfter.Item2);
											changed = true;
										}
									}
								}
							}
						}
					}
				}
			} while (changed);

			// If the barrier moved, a new operator at the new end takes the place of the override.
			if (rightOverride != null && rightOverride.Pos != specialBarrier)
			{
				rightOverride = new Operator(rightOverride.Container, specialBarrier) { OpAtom = atoms[specialBarrier] };
			}
		}

		private static Func<WTuple<string, int>, WTuple<string, int>, int> OpPositionComparison()
		{
			return (x, y) => x.Item2.CompareTo(y.Item2);
		}

		private void TagOps(string type, bool noMcids, ref IList<AutoTagOperation.TaggedFocus> leftTaggeds, int leftNullCount, Operator keepStart, ref Operator rightOp, Operator rightOverride)
		{
			foreach (KeyValuePair<int, TextContainer> kvp in _containers)
			{
				TextContainer tc = kvp.Value;
				int rightState = (rightOp == null || rightOp.Container != tc) ? 0 : 1;
				if (rightState == 1)
				{
					// The empty range (Pos+1, Pos) marks an insertion point just after the right
					// operator; the End branch below finds it by this shape and moves rightOp to
					// the EMC inserted there.
					tc.Ranges.Add(new Range(rightOp.Pos + 1, rightOp.Pos), ContentRangeOp.Start | ContentRangeOp.End);
				}
				else if (tc.Ranges == null || tc.Ranges.Count == 0)
				{
					continue;
				}

				Page page = tc.Owner as Page;
				if (tc.Owner is Objects.FormXObject || page != null)
				{
					// Removal ranges add no BDC, so they are left out of the count of MCIDs
					// needed.
					int opRangeCount = tc.Ranges.Count - tc.RemovalRangesCount;
					int leftCount = (keepStart == null || keepStart.Container != tc) ? 0 : leftTaggeds.Count - leftNullCount;
					int mcidsNeeded = opRangeCount + leftCount;
					ArrayAtomList contents = tc.Contents;
					KeyValueList<Range, TextContainer.Retag> retagStarts = new KeyValueList<Range, TextContainer.Retag>();
					List<int> mcids = new List<int>(tc.FreeMcids);

					if (tc.Retags.Count > 0)
					{
						foreach (KeyValuePair<int, TextContainer.Retag> kvp2 in tc.Retags)
						{
							TextContainer.Retag retag = kvp2.Value;
							Range range = retag.Range;
							retag.Type = contents[range.Start - 2];
							retag.Args = contents[range.Start - 1];
							bool hasContent = range.Start + 1 < range.End;
							// Removes the old tag name, property dict and BDC. If the sequence is
							// empty (Start+1 == End) the range runs on through its EMC; otherwise
							// the EMC is removed by itself.
							tc.Ranges.Add(new Range(Math.Max(0, range.Start - 2), hasContent ? range.Start : range.End), ContentRangeOp.Remove);
							if (hasContent)
							{
								tc.Ranges.Add(new Range(range.End, range.End), ContentRangeOp.Remove);
							}
							foreach (Range opRange in retag.Ranges)
							{
								// The start key is an empty range (Start, Start-1), so after
								// sorting it comes before any real range at the same position and
								// can be matched again through retagStarts.
								Range startRange = new Range(opRange.Start, opRange.Start - 1);
								tc.Ranges.Add(startRange, ContentRangeOp.Start | ContentRangeOp.Retag);
								tc.Ranges.Add(new Range(opRange.End + 1, opRange.End), ContentRangeOp.End | ContentRangeOp.Retag);
								retagStarts.Add(startRange, retag);
							}
							// Only non-negative keys are real MCIDs that can be reused; negative
							// keys are virtual.
							if (kvp2.Key >= 0)
							{
								mcids.Add(kvp2.Key);
							}
						}
						if (!noMcids)
						{
							mcidsNeeded += retagStarts.Count;
						}
						mcids.Sort();
					}

					// Only top up from NextMcid once the free and reused MCIDs run out; NextMcid
					// ends just past the highest one handed out.
					for (int ii = mcids.Count; ii < mcidsNeeded; ii++)
					{
						mcids.Add(tc.NextMcid++);
					}

					tc.Ranges.SortByKey();
					retagStarts.SortByKey();

					Dictionary<int, Range> newMcids = new Dictionary<int, Range>();
					int retagIndex = retagStarts.Count;
					KeyValuePair<Range, TextContainer.Retag> nextRetag = retagIndex > 0 ? retagStarts[retagIndex - 1] : default;

					//work backwards so that earlier positions remain valid
					for (int ii = tc.Ranges.Count - 1; ii >= 0; ii--)
					{
						KeyValuePair<Range, ContentRangeOp> entry = tc.Ranges[ii];
						Range range = entry.Key;
						ContentRangeOp rangeOp = entry.Value;

						if (rangeOp == ContentRangeOp.Remove)
						{
							contents.RemoveRange(range.Start, range.End + 1 - range.Start);
						}
						if ((rangeOp & ContentRangeOp.End) != 0)
						{
							contents.Insert(range.End + 1, new OpAtom("EMC"));
							if ((rangeOp & ContentRangeOp.Retag) == 0)
							{
								if (rightOp == null && rightOverride != null)
								{
									if (rightOverride.Container == tc && range.End == rightOverride.Pos)
									{
										rightOp = new Operator(rightOverride.Container, range.End + 1) { OpAtom = contents[range.End + 1] };
									}
								}
								else if (rightState == 1 && range.Start == rightOp.Pos + 1 && range.End == rightOp.Pos)
								{
									rightState = 2;
									rightOp = new Operator(rightOp.Container, range.End + 1) { OpAtom = contents[range.End + 1] };
								}
							}
						}

						TextContainer.Retag currentRetag = null;
						if (rangeOp == (ContentRangeOp.Start | ContentRangeOp.Retag) && retagIndex > 0 && nextRetag.Key == range)
						{
							currentRetag = nextRetag.Value;
							retagIndex--;
							nextRetag = retagIndex > 0 ? retagStarts[retagIndex - 1] : default;
						}

						if (currentRetag != null)
						{
							DictAtom args = (DictAtom)currentRetag.Args.Clone();
							int mcid = -1;
							if (args.Contains("MCID"))
							{
								// retagIndex has already been decremented for this retag, so each
								// retag takes a slot above all op and left slots, in document
								// order.
								mcid = mcids[opRangeCount + leftCount + retagIndex];
								args["MCID"] = new NumAtom(mcid);
							}
							else
							{
								mcid = GetNextVirtualMcid();
							}
							if (_tempObjs.AtomArr3 == null) _tempObjs.AtomArr3 = new Atom[3];
							_tempObjs.AtomArr3[0] = currentRetag.Type.Clone();
							_tempObjs.AtomArr3[1] = args;
							_tempObjs.AtomArr3[2] = new OpAtom("BDC");
							contents.InsertRange(range.Start, _tempObjs.AtomArr3);
							currentRetag.Mcids.Add(mcid);
						}
						else if ((rangeOp & ContentRangeOp.Start) != 0)
						{
							opRangeCount--;
							int mcid = -1;
							DictAtom props = new DictAtom();
							if (!noMcids)
							{
								// opRangeCount goes down as starts are met from the back, so later
								// ranges take higher slots in the sorted mcids list. With 3 op
								// ranges, no left elements and no retags, the last range gets
								// mcids[2] and the first gets mcids[0].
								mcid = mcids[opRangeCount + leftCount + retagIndex];
								props["MCID"] = new NumAtom(mcid);
							}
							else
							{
								mcid = GetNextVirtualMcid();
							}
							if (_tempObjs.AtomArr3 == null) _tempObjs.AtomArr3 = new Atom[3];
							_tempObjs.AtomArr3[0] = new NameAtom(type);
							_tempObjs.AtomArr3[1] = props;
							_tempObjs.AtomArr3[2] = new OpAtom("BDC");
							contents.InsertRange(range.Start, _tempObjs.AtomArr3);
							newMcids[mcid] = range;

							//empty marked content for the pending elements on the left
							if (opRangeCount <= 0 && leftCount > 0)
							{
								if (_tempObjs.AtomArr4 == null) _tempObjs.AtomArr4 = new Atom[4];
								while (true)
								{
									AutoTagOperation.TaggedFocus focus = leftTaggeds[--leftCount];
									if (focus.EleType != null)
									{
										props = new DictAtom();
										if (!noMcids)
										{
											focus.EmptyMcid = mcids[retagIndex + leftCount];
											props["MCID"] = new NumAtom(focus.EmptyMcid);
										}
										_tempObjs.AtomArr4[0] = new NameAtom(focus.EleType);
										_tempObjs.AtomArr4[1] = props;
										_tempObjs.AtomArr4[2] = new OpAtom("BDC");
										_tempObjs.AtomArr4[3] = new OpAtom("EMC");
										contents.InsertRange(range.Start, _tempObjs.AtomArr4);
										leftTaggeds[leftCount] = focus;
										if (leftCount <= 0) break;
									}
								}
								leftTaggeds = null;
							}
						}
					}

					tc.FreeMcids.Clear();
					tc.Mcids = newMcids;
					tc.Touched = true;
				}
			}
		}

		public void Commit(Operator updateOp = null)
		{
			for (int ii = 0; ii < _containerCache.Count; ii++)
			{
				TextContainer tc = _containerCache.GetValue(ii);
				if (tc.Touched)
				{
					CommitContainer(tc, updateOp);
					tc.Touched = false;
				}
			}
		}

		private static void CommitContainer(TextContainer r, Operator updateOp)
		{
			Page page = r.Owner as Page;
			StreamObject obj = r.Owner as StreamObject;

			ArrayAtomList contents = r.Contents;

			int adjusted;

			NAtom keepAtom = (updateOp != null && updateOp.Container == r) ? updateOp.OpAtom.mAtom : default;

			NAtomData data = ObjectUtils.GetAtomListData<Atom, ArrayAtom>((IArrayAtomList<Atom, ArrayAtom>)contents, keepAtom, out adjusted, 10, true, false);
			// Keeps updateOp reachable until its atom has been used to extract the data.
			GC.KeepAlive(updateOp);

			try
			{
				if (page != null)
				{
					page.SetContentData(data.Data, false);
				}
				else if (obj != null)
				{
					obj.ClearData();
					obj.SetData(data.Data, false);
				}
			}
			catch (PDFException)
			{
				// PDFExceptions pass through as they are; anything else is wrapped.
				throw;
			}
			catch (Exception exception)
			{
				throw PDFException.Create("Could not retag text.", exception);
			}
			finally
			{
				data.Free(); 
			}

			// adjusted gives the new position of the kept atom in the written data; a negative
			// value leaves Pos unchanged.
			if (updateOp != null && adjusted >= 0) updateOp.Pos = adjusted;
		}

		internal override void ProcessItemEx(IndirectObject owner, in VariantAtomList contents, string op, int pos)
		{
			if (op != null)
			{
				switch (op)
				{
					case "Tj":
					case "TJ":
					case "'":
					case "\"":
						if (SelectText)
						{
							FontObject textFont = FindFont();
							_currentTextOp = new TextOperator(_currentContainer, textFont, pos)
							{
								OpAtom = contents.GetItem(pos)
							};
							if (TagStack != null && TagStack.Count > 0)
							{
								// A copy is taken because TagStack keeps changing as scanning goes
								// on.
								_currentTextOp.EnclosingTags = new List<string>(TagStack);
							}
							_currentContainer.Ops.Add(_currentTextOp);
						}
						break;
					case "Do":
						if (SelectImages)
						{
							PixMap image = FindResource(owner, ResourceType.XObject, contents.GetOperandName(pos)).Object as PixMap;
							if (image != null)
							{
								ImageOperator imageOp = new ImageOperator(_currentContainer, pos, image, State.CTM);
								if (TagStack != null && TagStack.Count > 0)
								{
									imageOp.EnclosingTags = new List<string>(TagStack);
								}
								_currentContainer.Ops.Add(imageOp);
							}
						}
						break;
					case "BDC":
						// BDC has a tag and a dict, so the tag name is one operand further back
						// than for BMC.
						if (TagStack != null) TagStack.Add(contents.GetOperandName(pos - 1));
						break;
					case "BMC":
						if (TagStack != null) TagStack.Add(contents.GetOperandName(pos));
						break;
					case "EMC":
						// An EMC with nothing open is ignored, so the stack never underflows.
						if (TagStack != null && TagStack.Count > 0) TagStack.RemoveAt(TagStack.Count - 1);
						break;
				}
			}

			base.ProcessItemEx(owner, in contents, op, pos);

			if (SelectText)
			{
				_currentTextOp = null;
				if (op == "Q" || op == "Tf")
				{
					// Without font metrics the mid height defaults to 0.35. With ascent 900 and
					// descent -200 it is (0.9 - 0.2) / 2 = 0.35 text-space units.
					_glyphMidY = 0.35;
					FontObject fd = FindFont();
					if (fd != null)
					{
						double asc = fd.FontAscent / 1000.0;
						double desc = fd.FontDescent / 1000.0;
						_glyphMidY = (asc + desc) * 0.5;
					}
				}
			}
		}

		internal override void ShowText(List<int> codes, List<int> codeWidths, List<int> widths, List<double> advances, double advanceTotal, StringBuilder text, List<string> strings, bool vertical)
		{
			GraphicsState state = State;
			TextOperator.Fragment fragment = _currentTextOp.AddFragment();
			fragment.CodeWidths = new List<int>(codeWidths);
			fragment.Advances = new List<double>(advances);
			fragment.Scale = state.TextFontSize;
			fragment.HorizontalScaling = state.TextHorizontalScaling;

			//remember the text matrix so the base scanner can advance it itself
			double[] savedMatrix = Text.TextMatrix.Elements;
			for (int ii = 0; ii < codes.Count; ii++)
			{
				XTransform transform = Text.GetTextRenderingMatrix(state);
				// Half the glyph width in text space: width 500 gives 0.25, so each location is
				// the glyph centre.
				double x = widths[ii] / 1000.0 * 0.5;
				double y = _glyphMidY;
				transform.TransformPoint(ref x, ref y);
				fragment.Locs.Add(new PointV(x, y));
				// The matrix is advanced here only to place the next glyph; it is restored
				// afterwards.
				Text.Advance(advances[ii], vertical);
			}
			Text.TextMatrix.Elements = savedMatrix;
		}

		internal override void CallEx(StreamObject owner, in VariantAtomList contents, object contentInfo)
		{
			int id = owner.ID;
			_containers.TryGetValue(id, out TextContainer existing);
			if (existing != null)
			{
				Warnings.Add($"Content stream {id} is drawn more than once within the same page.");
			}

			TextContainer saved = _currentContainer;
			_currentTextOp = null;
			// Reuses the container GetContents found in the cache, so edits already made to the
			// form stream are kept.
			_currentContainer = contentInfo as TextContainer ?? new TextContainer(owner, (ArrayAtomList)contents.List);
			_containers[id] = _currentContainer;
			base.CallEx(owner, in contents, null);
			_currentTextOp = null;
			_currentContainer = saved;
		}

		internal override VariantAtomList GetContents(ref StreamObject obj, out object contentInfo)
		{
			TextContainer container;
			int id = obj.ID;
			// The cache is kept sorted by object ID; ~index is the insertion point that keeps it
			// sorted.
			int index = _containerCache.BinarySearchForKey(id);
			if (index >= 0)
			{
				container = _containerCache.GetValue(index);
				// The cached owner replaces the one passed in, so later edits go to the same
				// object instance.
				obj = (StreamObject)container.Owner;
			}
			else
			{
				ArrayAtom layer = ArrayAtom.FromContentLayer(obj);
				container = new TextContainer(obj, new ArrayAtomList(layer));
				_containerCache.Insert(~index, id, container);
			}
			contentInfo = container;
			return new VariantAtomList((IList<Atom>)container.Contents);
		}

		private FontObject FindFont()
		{
			AtomAndObject found = Resources.GetResource(Owners, ResourceType.Font, State.TextFont);
			if (found == null) return null;
			return (FontObject)found.Object;
		}

		[DebuggerDisplay("{DebuggerDisplay,nq}")]
		internal class ImageOperator : Operator
		{
			public ImageOperator(TextContainer parent, int pos, PixMap image, XTransform xform) : base(parent, pos)
			{
				Image = image;
				var points = new XPoint[] { new XPoint(0, 0), new XPoint(0, 1), new XPoint(1, 1), new XPoint(1, 0) };
				xform.TransformPoints(points);

				Corners = new PointV[points.Length];
				for (int ii = 0; ii < points.Length; ii++)
				{
					Corners[ii] = new PointV(points[ii].X, points[ii].Y);
				}
			}

			private string DebuggerDisplay()
			{
				int ownerId = Container != null && Container.Owner != null ? Container.Owner.ID : -1;
				string image = Image != null ? Image.ID.ToString() : "null";
				return $"container: {ownerId} my-pos: {Pos} image: {image}";
			}

			public override IEnumerable<PointV> Locations(bool forward = true)
			{
				if (forward)
				{
					for (int ii = 0; ii < Corners.Length; ii++)
					{
						yield return Corners[ii];
					}
				}
				else
				{
					for (int ii = Corners.Length - 1; ii >= 0; ii--)
					{
						yield return Corners[ii];
					}
				}
			}

			public override bool Intersects(in RectV rect)
			{
				foreach (PointV point in Corners)
				{
					RectV copy = rect;
					// An image is selected only if all four corners lie within the rectangle.
					if (!copy.LooselyContains(point)) return false;
				}
				return true;
			}

			public override bool Intersects(ref RectRegionV region)
			{
				foreach (PointV point in Corners)
				{
					if (!region.LooselyContains(point)) return false;
				}
				return true;
			}

			public PixMap Image { get; set; }
			public PointV[] Corners { get; set; }
		}

		/// <summary>
		/// Supplies page scanners to the tagger, switching between a primary
		/// and a secondary selector.
		/// </summary>
		public sealed class Manager : ITagger
		{
			public Manager(AutoTagOperation.TempObjects tempObjs, StructureElementElement docEle, AutoTagOperation.PageTagData[] pageList, TextSelector scan)
			{
				_tempObjs = tempObjs;
				_docEle = docEle;
				_pages = pageList;
				_primary = scan;
			}

			public bool GetSelector(int pageNum, out TextSelector scan, bool fromIntf, bool hasKeepOp, out bool cache)
			{
				// Chooses between the two selectors by page and by which caller last used each
				// one. The return value tells the caller that it must rescan the page.
				bool notSecondary = fromIntf
					? _lastOwner != 0
					: _secondaryPage != pageNum || (_primaryPage == pageNum && _lastOwner != (hasKeepOp ? 1 : 0));
				bool wantSecondary = fromIntf
					? _lastOwner != 1
					: _primaryPage != pageNum || (_secondaryPage == pageNum && _lastOwner != (!hasKeepOp ? 1 : 0));

				if (!notSecondary && wantSecondary)
				{
					if (_secondary == null)
					{
						_secondary = new TextSelector(_tempObjs)
						{
							Warnings = _primary.Warnings,
							SelectImages = false
						};
					}

					bool rescan = !_secondaryFromIntf || _secondaryPage != pageNum;
					_secondaryFromIntf = fromIntf;

					_secondaryPage = pageNum;
					if (!fromIntf) _lastOwner = 1;
					scan = _secondary;
					cache = _secondaryFromIntf;
					return rescan;
				}

				bool locked = !_primaryFromIntf || _primaryPage != pageNum;
				_primaryFromIntf = fromIntf;

				_primaryPage = pageNum;
				if (!fromIntf) _lastOwner = 0;
				scan = _primary;
				cache = _primaryFromIntf;
				return locked;
			}

			StructureElementElement ITagger.GetDocEle()
			{
				return _docEle;
			}

			int ITagger.FindOperators(int pageNum, ref RectRegionV region, PdfTagData.RefItemT dataRef)
			{
				if (pageNum <= 0) return 0;
				
				TextSelector scanner;
				if (GetSelector(pageNum, out scanner, true, false, out bool saveAside))
				{
					Operator keepOp = null;
					scanner.ScanPage(_pages[pageNum].Page, ref keepOp, true);
				}

				// Results are only put aside when nothing is already pending and the reference has
				// a type.
				if (scanner._cachedDataRef.ItemType != default || dataRef.ItemType == default) saveAside = false;

				int count = 0;
				foreach (KeyValuePair<int, TextContainer> kvp in scanner._containers)
				{
					TextContainer tc = kvp.Value;

					List<Operator> opsProto = null;

					if (!region.IsEmpty)
					{
						foreach (Operator op in tc.Ops)
						{
							if (op.Intersects(ref region))
							{
								if (!saveAside)
								{
									// Without saving, the first hit is enough and 1 is returned.
									return 1;
								}
								if (opsProto == null)
								{
									if (scanner._cachedFound == null)
									{
										scanner._cachedFound = new Dictionary<int, List<Operator>>();
									}
									opsProto = new List<Operator>();
									scanner._cachedFound.Add(tc.Owner.ID, opsProto);
									scanner._cachedDataRef = dataRef;
								}
								opsProto.Add(op);
								count++;
							}
						}
					}
				}

				return count;
			}

			private readonly AutoTagOperation.TempObjects _tempObjs;

			private StructureElementElement _docEle;
			private AutoTagOperation.PageTagData[] _pages;
			private TextSelector _primary;
			private TextSelector _secondary;
			private int _primaryPage, _secondaryPage;

			private bool _primaryFromIntf, _secondaryFromIntf;
			private int _lastOwner = -1;
		}

		internal class Operator : IComparable<Operator>
		{
			public Operator(TextContainer parent, int pos)
			{ 
				Container = parent;
				Pos = pos;
			}

			public int CompareTo(Operator that)
			{
				if (that == null) return 1;

				if (this == that) return 0;

				// Ordered by owner ID first, then by position within the stream.
				int cmp = Container.Owner.ID.CompareTo(that.Container.Owner.ID);
				if (cmp != 0) return cmp;

				return Pos.CompareTo(that.Pos);
			}

			public virtual bool Intersects(in RectV rect)
			{
				return false;
			}

			public virtual bool Intersects(ref RectRegionV region)
			{
				return false;
			}

			public virtual IEnumerable<PointV> Locations(bool forward = true)
			{
				return Array.Empty<PointV>();
			}

			public TextContainer Container;
			public int Pos;
			public ArrayAtom Arguments;
			public Atom OpAtom;
			public List<string> EnclosingTags;
		}

		internal class TextContainer
		{
			public class Retag
			{
				public Retag(Range range, int mcid)
				{
					Range = range;
					Mcid = mcid;
				}

				public Range Range;
				public int Mcid;
				public Atom Type;
				public Atom Args;
				public List<Range> Ranges = new List<Range>();
				public List<int> Mcids = new List<int>();
			}
			
			public TextContainer(IndirectObject owner, ArrayAtomList contentsList)
			{
				Owner = owner;
				Contents = contentsList;
			}

			public void Reset(bool resetTouched)
			{
				Ops.Clear();
				Found = null;
				Added = null;
				Ranges = null;
				RemovalRangesCount = 0;
				Mcids = null;
				Offsets.Clear();
				if (resetTouched) Touched = false;
				FreeMcids = null;
				NextMcid = 0;
				Retags = null;
			}

			public int GetOffset(int pos)
			{
				int index = Offsets.BinarySearch(new Offset(pos, 0));
				// A miss takes the entry just before the insertion point, so this is the shift of
				// the last offset at or before pos.
				index = (index >= 0) ? index : ~index - 1;
				if (index < 0) return 0;
				return Offsets[index].Add;
			}

			public void UpdatePositions()
			{
				if (Offsets.Count == 0) return;

				int offsetsIndex = 0;
				int offset = 0;
				foreach (Operator op in Ops)
				{
					// Add values are running totals, so each operator takes the last one at or
					// before it.
					for (; offsetsIndex < Offsets.Count && Offsets[offsetsIndex].Pos <= op.Pos; offsetsIndex++)
					{
						offset = Offsets[offsetsIndex].Add;
					}
					op.Pos += offset;
				}

				Offsets.Clear();
			}

			public static IEnumerable<Operator> AllOps(IEnumerable<TextContainer> containers)
			{
				foreach (TextContainer tc in containers)
				{
					foreach (Operator op in tc.Ops)
					{
						yield return op;
					}
				}
			}

			public IndirectObject Owner;
			public ArrayAtomList Contents;

			public List<Operator> Ops = new List<Operator>();
			public List<Operator> Found;
			public List<TextOperator> Added;
			public List<TextContainer.Offset> Offsets = new List<TextContainer.Offset>();

			public KeyValueList<Range, ContentRangeOp> Ranges;
			public int RemovalRangesCount;

			public Dictionary<int, Range> Mcids;

			public bool Touched;

			public List<int> FreeMcids;
			public int NextMcid;
			public Dictionary<int, Retag> Retags;

			internal struct Offset : IComparable<Offset>
			{
				public Offset(int pos, int add)
				{
					Pos = pos;
					Add = add;
				}

				public int CompareTo(Offset other)
				{
					return Pos.CompareTo(other.Pos);
				}

				public int Pos;
				public int Add;
			}
		}

		[Flags]
		internal enum ContentRangeOp
		{
			None = 0,
			Remove = 1,
			Start = 2,
			End = 4,
			Retag = 8,
		}

		[DebuggerDisplay("{DebuggerDisplay,nq}")]
		internal class TextOperator : Operator
		{
			public TextOperator(TextContainer parent, FontObject font, int pos) : base(parent, pos)
			{
				Font = font;
			}

			private string DebuggerDisplay()
			{
				Atom atom = null;
				if (Container != null && Container.Contents != null && Pos > 0 && Pos < Container.Contents.Count)
				{
					atom = Container.Contents[Pos];
				}
				int ownerId = Container != null && Container.Owner != null ? Container.Owner.ID : -1;
				string text = atom != null ? atom.ToString() : "null";
				return $"container: {ownerId} my-pos: {Pos} arg0: \"{text}\"";
			}

			public int GlyphCount
			{
				get
				{
					int count = 0;
					foreach (Fragment fragment in Fragments)
					{
						count += fragment.Advances.Count;
					}
					return count;
				}
			}

			public Fragment AddFragment()
			{
				Fragment frag = new Fragment();
				Fragments.Add(frag);
				return frag;
			}

			public override IEnumerable<PointV> Locations(bool forward = true)
			{
				if (forward)
				{
					for (int ii = 0; ii < Fragments.Count; ii++)
					{
						Fragment fragment = Fragments[ii];

						for (int jj = 0; jj < fragment.Locs.Count; jj++)
						{
							yield return fragment.Locs[jj];
						}
					}
				}
				else
				{
					for (int ii = Fragments.Count - 1; ii >= 0; ii--)
					{
						Fragment fragment = Fragments[ii];

						for (int jj = fragment.Locs.Count - 1; jj >= 0; jj--)
						{
							yield return fragment.Locs[jj];
						}
					}
				}
			}

			public bool GetEnds(out PointV p1, out PointV p2)
			{
				PointV? p1Maybe = null;
				PointV? p2Maybe = null;

				foreach (PointV point in Locations(true))
				{
					p1Maybe = point;
					break;
				}
				foreach (PointV point in Locations(false))
				{
					p2Maybe = point;
					break;
				}
				p1 = p1Maybe.GetValueOrDefault();
				p2 = p2Maybe.GetValueOrDefault();
				return p1Maybe != null && p2Maybe != null;
			}

			public override bool Intersects(in RectV rect)
			{
				if (!GetEnds(out PointV p1, out PointV p2)) return false;

				// Quick accept when both end glyphs are inside.
				if (rect.LooselyContains(p1) && rect.LooselyContains(p2)) return true;

				// enclosing box
				if (rect.IntersectsWith(p1, p2))
				{
					// segment based
					foreach (PointV corner in Locations(true))
					{
						if (rect.LooselyContains(corner)) return true;
					}
				}
				return false;
			}

			public override bool Intersects(ref RectRegionV region)
			{
				if (!GetEnds(out PointV p1, out PointV p2)) return false;

				if (region.ContainsNonEmpty(RectV.FromPoints(p1, p2))) return true;

				// enclosing box
				if (region.Bounds.IntersectsWith(p1, p2))
				{
					// segment based
					foreach (PointV corner in Locations(true))
					{
						if (region.Contains(corner)) return true;
					}
				}
				return false;
			}

			public void Redact(AutoTagOperation.TempObjects tempObjs, in RectV rect)
			{
				// Earlier edits to this stream may have moved the operator; the offset maps its
				// scan position to its current one.
				int offset = Container.GetOffset(Pos);

				// Tj, ' and " become TJ so glyphs can be dropped with numeric shifts; rem is the
				// number of atoms inserted before the operator.
				int rem = ConvertToTJ(tempObjs, offset);
				offset += rem;

				RectRegionV targetRegion = new RectRegionV(rect);
				TextOperator redacted = NewTrimmed(tempObjs, ref targetRegion, offset, false, out _);

				// The operands are only replaced if some glyphs were actually removed.
				if (redacted.GlyphCount < GlyphCount)
				{
					Fragments = redacted.Fragments;
					Container.Contents[Pos + offset - 1] = redacted.Arguments;
				}

				// Records the shift for later operators only when atoms were inserted.
				if (rem > 0) Container.Offsets.Add(new TextContainer.Offset(Pos, offset));
			}

			public TextOperator Slice(AutoTagOperation.TempObjects tempObjs, ref RectRegionV region)
			{
				int offset = Container.GetOffset(Pos);

				int rem = ConvertToTJ(tempObjs, offset);
				offset += rem;

				TextOperator keepTrimmed = NewTrimmed(tempObjs, ref region, offset, true, out int keepStartIndex);
				TextOperator redactTrimmed = null;
				TextOperator myTrimmed = null;

				if (keepTrimmed.GlyphCount < GlyphCount)
				{
					double oldWidth = GetDisplacementWidth(offset);

					redactTrimmed = myTrimmed = NewTrimmed(tempObjs, ref region, offset, false, out int redactStartIndex);

					Fragments = keepTrimmed.Fragments;

					// When the kept part comes after the redacted part in the array, the roles
					// swap so the earlier part stays at the original position.
					if (keepStartIndex > redactStartIndex && redactStartIndex >= 0)
					{
						redactTrimmed = keepTrimmed;
						keepTrimmed = myTrimmed;
					}

					int keepArgCount = keepTrimmed.Arguments.Count;
					NumAtom num2 = keepArgCount <= 0 ? null : keepTrimmed.Arguments[keepArgCount - 1] as NumAtom;
					if (num2 != null)
					{
						// The kept part's trailing shift is moved to the front of the other part
						// together with the kept width, so the second TJ starts where the glyphs
						// did.
						oldWidth += num2.Real;
						keepTrimmed.Arguments.RemoveAt(keepArgCount - 1);
					}

					NumAtom num1 = redactTrimmed.Arguments.Count <= 0 ? null : redactTrimmed.Arguments[0] as NumAtom;
					if (num1 == null)
					{
						// A zero total needs no leading shift.
						if (!tempObjs.Limits.IsZero(oldWidth))
							redactTrimmed.Arguments.Insert(0, new NumAtom(oldWidth));
					}
					else
					{
						oldWidth += num1.Real;
						if (!tempObjs.Limits.IsZero(oldWidth))
						{
							num1.Real = oldWidth;
						}
						else
						{
							redactTrimmed.Arguments.RemoveAt(0);
						}
					}

					Container.Contents[Pos + offset - 1] = keepTrimmed.Arguments;
				}

				if (redactTrimmed != null)
				{
					myTrimmed.OpAtom = new OpAtom("TJ");
					if (tempObjs.AtomArr2 == null) tempObjs.AtomArr2 = new Atom[2];
					int origKeepPos;
					if (myTrimmed == redactTrimmed)
					{
						// The new TJ goes after the current one: its operands and operator are
						// inserted at Pos+offset+1.
						myTrimmed.Pos = Pos + offset + 2;
						origKeepPos = Pos + 1;

						tempObjs.AtomArr2[1] = myTrimmed.OpAtom;
					}
					else
					{
						origKeepPos = Pos;

						//the new operator takes the place of the original one, which moves after it
						Container.Contents[Pos + offset] = myTrimmed.OpAtom;

						tempObjs.AtomArr2[1] = OpAtom;
					}

					tempObjs.AtomArr2[0] = redactTrimmed.Arguments;
					Container.Contents.InsertRange(Pos + offset + 1, tempObjs.AtomArr2);

					if (rem > 0 && Pos < origKeepPos) Container.Offsets.Add(new TextContainer.Offset(Pos, offset));

					//record offset to sync scan op positions with real ones
					Container.Offsets.Add(new TextContainer.Offset(origKeepPos, offset + 2));
				}
				else
				{
					if (rem > 0) Container.Offsets.Add(new TextContainer.Offset(Pos, offset));
				}

				return myTrimmed;
			}

			private double GetDisplacementWidth(int offset)
			{
				double displacement = 1;
				double sum = 0;
				foreach (Fragment frag in this.Fragments)
				{
					double summer = 0;
					foreach (double adv in frag.Advances)
					{
						summer += adv;
					}
					// Advances are scaled back by font size to text space.
					sum += summer / frag.Scale ;
					displacement = frag.HorizontalScaling;
				}

				// Times 1000 gives TJ units, thousandths of text space.
				sum *= 1000;

				foreach (Atom atom in (ArrayAtom)Container.Contents[Pos + offset - 1])
				{
					// Existing TJ numbers have already moved the pen backwards, so they are
					// subtracted.
					sum -= Atom.GetDouble(atom) * displacement;
				}

				// Vertical fonts are not divided by horizontal scaling.
				return sum / (Font.IsVertical ? 1 : displacement);
			}

			private TextOperator NewTrimmed(AutoTagOperation.TempObjects tempObjs, ref RectRegionV region, int offset, bool keep, out int startIndex)
			{
				startIndex = -1;

				TextOperator newOp = new TextOperator(Container, Font, Pos);

				bool vertical = Font.IsVertical;
				ArrayAtom args = (ArrayAtom)Container.Contents[Pos + offset - 1];

				ArrayAtom output = (ArrayAtom)args.CloneEmpty();

				double shift = 0;

				int num2Count = 0;

				StringAtom prevArg = null;

				Fragment newFragment = GetEmptyFragment(this);

				MemoryStream memory = new MemoryStream();

				for (int i = 0; i < args.Count; i++)
				{
					Atom atom = args[i];

					if (atom is NumAtom)
					{
						if (SpitFragment(newOp, prevArg, memory, newFragment, output))
						{
							newFragment = GetEmptyFragment(this);
						}

						shift += Atom.GetDouble(atom);
					}
					else if (atom is StringAtom stringAtom)
					{
						// Each string operand has one fragment, in the same order.
						Fragment fragment = Fragments[num2Count++];
						if (fragment.Locs.Count > 0)
						{
							bool mixed = false;
							for (int kk = 0; kk < fragment.Locs.Count; kk++)
							{
								// The string is kept or dropped whole only if every glyph gives
								// the same answer.
								if (region.Contains(fragment.Locs[kk]) != keep)
								{
									mixed = true;
									break;
								}
							}

							if (!mixed)
							{
								if (startIndex < 0) startIndex = i;

								GetShift(tempObjs.Limits, output, ref shift);

								output.Add(stringAtom.Clone());

								newFragment.Advances.AddRange(fragment.Advances);
								newFragment.Locs.AddRange(fragment.Locs);
								newFragment.CodeWidths.AddRange(fragment.CodeWidths);
								newOp.Fragments.Add(newFragment);
								newFragment = GetEmptyFragment(this);
							}
							else
							{
								prevArg = stringAtom;

								byte[] buffer = stringAtom.Data;

								int offset2 = 0;

								for (int kk = 0; kk < fragment.Locs.Count; kk++)
								{
									if (region.Contains(fragment.Locs[kk]) == keep)
									{
										GetShift(tempObjs.Limits, output, ref shift);

										// Glyph bytes are copied by code width, so multi-byte
										// codes stay whole.
										memory.Write(buffer, offset2, fragment.CodeWidths[kk]);

										newFragment.Advances.Add(fragment.Advances[kk]);
										newFragment.Locs.Add(fragment.Locs[kk]);
										newFragment.CodeWidths.Add(fragment.CodeWidths[kk]);
									}
									else
									{
										if (SpitFragment(newOp, prevArg, memory, newFragment, output))
										{
											newFragment = GetEmptyFragment(this);
										}

										double scale = fragment.Scale * (vertical ? 1 : fragment.HorizontalScaling);
										// A dropped glyph becomes a negative TJ shift so the
										// glyphs after it keep their places. An advance of 6 at
										// size 12 and scaling 1 gives -500.
										shift -= (fragment.Advances[kk] / scale) * 1000;
									}

									offset2 += fragment.CodeWidths[kk];
								}

								if (SpitFragment(newOp, prevArg, memory, newFragment, output))
								{
									newFragment = GetEmptyFragment(this);
								}
							}
						}
					}
					else
					{
						throw new Exception("Unrecognized atom in text content");
					}
				}
				
				GetShift(tempObjs.Limits, output, ref shift);

				SpitFragment(newOp, prevArg, memory, newFragment, output);

				newOp.Arguments = output;
				return newOp;
			}

			internal static Fragment GetEmptyFragment(TextOperator original)
			{
				Fragment newFragment = new Fragment();
				newFragment.Advances = new List<double>();
				newFragment.CodeWidths = new List<int>();
				if (original.Fragments.Count > 0)
				{
					Fragment originalFragment = original.Fragments[0];
					newFragment.Scale = originalFragment.Scale;
					newFragment.HorizontalScaling = originalFragment.HorizontalScaling;
				}
				return newFragment;
			}

			internal static void GetShift(in PDFLimitsV limits, ArrayAtom dst, ref double shift)
			{
				//ignore small shifts
				double intShift = Math.Round(shift, limits.FloatDigits);
				
				if (!limits.IsZero(intShift))
					dst.Add(intShift);
				
				shift = 0;
			}

			internal static bool SpitFragment(TextOperator dst, StringAtom template, MemoryStream stm, Fragment fragment, ArrayAtom tj)
			{
				// Returns false when no bytes are buffered, so the caller keeps using the same
				// fragment.
				if (stm.Length == 0) return false;

				//clone the argument type of the original operation if feasible
				var stringAtom = template == null ? new StringAtom() : (StringAtom)template.CloneEmpty();
				//take ownership of the buffer rather than copying it
				stringAtom.SetData(stm.ToArray(), true);
				tj.Add(stringAtom);
				stm.SetLength(0);
				stm.Position = 0;
				dst.Fragments.Add(fragment);
				return true;
			}

			public List<Fragment> Fragments = new List<Fragment>();

			public FontObject Font;

			public int ConvertToTJ(AutoTagOperation.TempObjects tempObjs, int offset)
			{
				int originalPos = Pos + offset;

				OpAtom currOp = ((OpAtom)Container.Contents[originalPos]);
				ArrayAtom atom;
				Atom args;
				switch (currOp.Text)
				{
					case "Tj":
						//wrap the string in an array
						atom = new ArrayAtom();
						args = Container.Contents[originalPos - 1];
						Container.Contents[originalPos - 1] = atom;
						atom.Add(args);
						
						// Tj becomes TJ with its string wrapped; nothing is inserted, so 0 is
						// returned.
						currOp.Text = "TJ";
						return 0;

					case "\'":
						//wrap the string in an array and move to the next line first
						atom = new ArrayAtom();
						args = Container.Contents[originalPos - 1];
						Container.Contents[originalPos - 1] = atom;
						atom.Add(args);
						
						// ' moves to the next line; a T* inserted before it keeps that, adding one
						// atom.
						Container.Contents.Insert(originalPos - 1, new OpAtom("T*"));

						currOp.Text = "TJ";
						return 1;

					case "\"":
						atom = new ArrayAtom();
						if (tempObjs.AtomArr3 == null) tempObjs.AtomArr3 = new Atom[3];
						tempObjs.AtomArr3[0] = new OpAtom("Tw");
						tempObjs.AtomArr3[1] = Container.Contents[originalPos - 2];
						tempObjs.AtomArr3[2] = new OpAtom("Tc");
						//args
						args = Container.Contents[originalPos - 1];
						Container.Contents[originalPos - 1] = atom;
						atom.Add(args);
						//operator
						Container.Contents[originalPos - 2] = new OpAtom("T*");
						Container.Contents.InsertRange(originalPos - 2, tempObjs.AtomArr3);

						currOp.Text = "TJ";
						// " gets three atoms inserted before its operator, so 3 is returned.
						return 3;

					case "TJ":
						return 0;
				}
				// Any other operator here is an error.
				throw new Exception("Unrecognized text showing operator " + currOp.Text + ".");
			}

			internal class Fragment
			{
				public List<int> CodeWidths;
				public List<double> Advances;
				public List<PointV> Locs = new List<PointV>();
				public double Scale = 1;
				public double HorizontalScaling = 1;
			}
		}

		private readonly AutoTagOperation.TempObjects _tempObjs;
		private double _glyphMidY;
		private TextOperator _currentTextOp;
		private TextContainer _currentContainer;
		private Dictionary<int, TextContainer> _containers;
		private KeyValueList<int, TextContainer> _containerCache;
		private PdfTagData.RefItemT _cachedDataRef;
		private Dictionary<int, List<Operator>> _cachedFound;
		private static HashSet<string> s_scanOperators;
		private static HashSet<string> s_prefixOperators;
		private static HashSet<string> s_showingOperators;
		private List<string> _tagStack;
		private int _nextVirtualMcid = -1;
		private bool _selectText = true;
		private bool _selectImages = true;
	}
}

#pragma warning restore 1591
