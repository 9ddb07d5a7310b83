/*
 * Looks up vertical glyph metrics for a font, using two arrays read from its descendant font
 * object. The first array gives the default position Y and displacement Y. When that array is
 * absent, the fixed values 880 and -1000 are used. The second array is parsed into MetricRange
 * entries, which are sorted by First so that GetMetric can binary-search for a code. A code that
 * no range covers gets the default metric with Position.X set to half the code's width.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Atoms;

namespace WebAlvetor.ABCpdf11.Objects
{
	internal sealed class VerticalMetrics
	{
		private FontObject mFont;
		private FontObject.VerticalMetric mDefault;
		private List<MetricRange> mMetrics;
		public VerticalMetrics(FontObject font)
		{
			this.mFont = font;
			FontObject fontObject = font.Doc.ObjectSoup[font.Descendent] as FontObject;
			// With no descendant font the constructor returns at once: mMetrics stays null and
			// mDefault stays all zero, so every lookup uses the width fallback.
			if (fontObject == null)
			{
				return;
			}
			Atom atom = fontObject.Atom;
			ArrayAtom arrayAtom = fontObject.Resolve(Atom.GetItem(atom, am.bkj(1512991274))) as ArrayAtom;
			int count;
			int num2;
			if (arrayAtom != null)
			{
				count = arrayAtom.Count;
				// An element missing from a short array reads as 0.
				num2 = ((0 >= count) ? 0 : Atom.GetInt(fontObject.Resolve(arrayAtom[0])));
				int num3 = (1 >= count) ? 0 : Atom.GetInt(fontObject.Resolve(arrayAtom[1]));
				this.mDefault.Position.Y = (double)num2;
				this.mDefault.Displacement.Y = (double)num3;
			}
			else
			{
				this.mDefault.Position.Y = 880.0;
				this.mDefault.Displacement.Y = -1000.0;
			}
			ArrayAtom arrayAtom2 = fontObject.Resolve(Atom.GetItem(atom, am.bkj(1512991325))) as ArrayAtom;
			int count2 = (arrayAtom2 == null) ? 0 : arrayAtom2.Count;
			if (count2 > 0)
			{
				this.mMetrics = new List<MetricRange>();
				int num4 = 0;
				while (num4 < count2)
				{
					// An entry that isn't a number is skipped, and parsing resumes at the next
					// element.
					NumAtom numAtom = (fontObject.Resolve(arrayAtom2[num4++]) as NumAtom);
					if (numAtom != null)
					{
						int num = numAtom.Num;
						int last = num;
						// The element after the first code is always used up: a number starts the
						// range form, an array starts the list form. Anything else, or the end of
						// the array, gives a single-code entry with zero metrics.
						Atom atom2 = (num4 >= count2) ? null : fontObject.Resolve(arrayAtom2[num4++]);
						num2 = 0;
						int num5 = 0;
						int num6 = 0;
						NumAtom numAtom2 = (atom2 as NumAtom);
						if (numAtom2 != null)
						{
							// In the range form, every code from the first number to this one
							// shares the three numbers that follow.
							last = numAtom2.Num;
							num2 = ((num4 >= count2) ? 0 : Atom.GetInt(fontObject.Resolve(arrayAtom2[num4++])));
							num5 = ((num4 >= count2) ? 0 : Atom.GetInt(fontObject.Resolve(arrayAtom2[num4++])));
							num6 = ((num4 >= count2) ? 0 : Atom.GetInt(fontObject.Resolve(arrayAtom2[num4++])));
						}
						else
						{
							// This is the list form. Each triple applies to one code, starting at
							// First and rising by one per triple.
							ArrayAtom arrayAtom3 = atom2 as ArrayAtom;
							if (arrayAtom3 != null)
							{
								count = arrayAtom3.Count;
								int num7 = 0;
								// The loop stops one triple early, and the common code below adds
								// the last triple. For example, six values for code 10 give one
								// entry here for code 10, then the last triple becomes code 11
								// below. An incomplete last triple is padded with zeros.
								for (; num7 + 3 < count; num7 += 3)
								{
									FontObject.VerticalMetric listMetric = default(FontObject.VerticalMetric);
									listMetric.Displacement.Y = (double)Atom.GetInt(fontObject.Resolve(arrayAtom3[num7]));
									listMetric.Position.X = (double)Atom.GetInt(fontObject.Resolve(arrayAtom3[num7 + 1]));
									listMetric.Position.Y = (double)Atom.GetInt(fontObject.Resolve(arrayAtom3[num7 + 2]));
									this.mMetrics.Add(new MetricRange(num, num, listMetric));
									num++;
								}
								last = num;
								num2 = ((num7 >= count) ? 0 : Atom.GetInt(fontObject.Resolve(arrayAtom3[num7])));
								num5 = ((num7 + 1 >= count) ? 0 : Atom.GetInt(fontObject.Resolve(arrayAtom3[num7 + 1])));
								num6 = ((num7 + 2 >= count) ? 0 : Atom.GetInt(fontObject.Resolve(arrayAtom3[num7 + 2])));
							}
						}
						FontObject.VerticalMetric metric = default(FontObject.VerticalMetric);
						metric.Displacement.X = 0.0;
						metric.Displacement.Y = (double)num2;
						metric.Position.X = (double)num5;
						metric.Position.Y = (double)num6;
						this.mMetrics.Add(new MetricRange(num, last, metric));
					}
				}
				// Sorting by First is required for the BinarySearch in GetMetric.
				this.mMetrics.Sort();
			}
		}

		public FontObject.VerticalMetric GetMetric(int code)
		{
			if (this.mMetrics != null)
			{
				// The search key matches any entry that has the same First, because CompareTo
				// ignores Last and Metric.
				int num = this.mMetrics.BinarySearch(new MetricRange(code, code, default(FontObject.VerticalMetric)));
				if (num >= 0)
				{
					return this.mMetrics[num].Metric;
				}
				// A negative result is the complement of the insertion point, so the only range
				// that can contain the code is the one just before it. For example, with ranges
				// 10–20 and 30–30, code 15 finds 10–20, while codes 25 and 5 both fall through.
				if (~num > 0)
				{
					num = ~num - 1;
					MetricRange range = this.mMetrics[num];
					if (code >= range.First && code <= range.Last)
					{
						return range.Metric;
					}
				}
			}
			int num2;
			if (!this.mFont.NativeWidths.TryGetValue(code, out num2))
			{
				num2 = this.mFont.DefaultWidth;
			}
			FontObject.VerticalMetric result = this.mDefault;
			// Integer division is used, so a width of 1001 gives 500.
			result.Position.X = (double)(num2 / 2);
			return result;
		}

		private sealed class MetricRange : IComparable<MetricRange>
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public int First;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public int Last;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public FontObject.VerticalMetric Metric;

			public MetricRange(int inFirst, int inLast, FontObject.VerticalMetric inMetric)
			{
				this.First = inFirst;
				this.Last = inLast;
				this.Metric = inMetric;
			}

			public int CompareTo(MetricRange other)
			{
				// Only First is compared. Entries that share a First can come back from the search
				// in any order.
				return this.First.CompareTo(other.First);
			}

			public override string ToString()
			{
				return this.First.ToString() + am.bkj(1513014311) + this.Last.ToString() + am.bkj(1513014322) + this.Metric.Position.X.ToString() + am.bkj(1512986946) + this.Metric.Position.Y.ToString() + am.bkj(1513014281) + this.Metric.Displacement.X.ToString() + am.bkj(1512986946) + this.Metric.Displacement.Y.ToString() + am.bkj(1512969485);
			}
		}
	}
}
