/*
 * Text format settings held in a value type: flags, alignment, trimming, digit substitution, tab
 * stops, measurable ranges and spacing. Copies of the struct share the same TabStops and
 * MeasurableCharRanges arrays. The setters write into an existing array when its length matches,
 * so such a write through one copy is seen by the other.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal.Drawing
{
	[StructLayout(LayoutKind.Auto)]
	internal struct StringFormatV
	{
		public StringFormatFlagsT FormatFlags;

		public int Language;

		public double Alignment;

		public double LineAlignment;

		public StringTrimmingT Trimming;

		public HotkeyPrefixT HotkeyPrefix;

		public int DigitSubstitutionLanguage;

		public StringDigitSubstituteT DigitSubstitutionMethod;

		public double FirstTabOffset;

		public double[] TabStops;

		public IndexRange[] MeasurableCharRanges;

		public double CharSpacing;

		public double WordSpacing;

		public double HorzScale;

		/// <summary>
		/// Sets the two fields whose intended start values differ from a default struct: Trimming
		/// becomes Character and HorzScale becomes 100. All other fields are left as they are.
		/// </summary>
		public void Init()
		{
			Trimming = StringTrimmingT.Character;
			HorzScale = 100.0;
		}

		public void Init(StringFormatFlagsT options, int language = 0)
		{
			FormatFlags = options;
			Language = language;
			Trimming = StringTrimmingT.Character;
			HorzScale = 100.0;
		}

		/// <summary>
		/// Passes each non-null array to ListUtil.NewArray by reference; null arrays stay null.
		/// </summary>
		public void NewCopy()
		{
			if (TabStops != null)
			{
				ListUtil.NewArray(ref TabStops);
			}
			if (MeasurableCharRanges != null)
			{
				ListUtil.NewArray(ref MeasurableCharRanges);
			}
		}

		public override string ToString()
		{
			return string.Format("FormatFlags = {0}", FormatFlags);
		}

		public void SetDigitSubstitution(int language, StringDigitSubstituteT substitute)
		{
			DigitSubstitutionLanguage = language;
			DigitSubstitutionMethod = substitute;
		}

		/// <summary>
		/// A null tabStops clears the stops, but FirstTabOffset is still stored. A different length
		/// allocates a new array; a matching length overwrites the existing one in place.
		/// </summary>
		public void SetTabStops(double firstTabOffset, double[] tabStops)
		{
			FirstTabOffset = firstTabOffset;
			if (tabStops == null)
			{
				TabStops = null;
				return;
			}
			if (TabStops == null || TabStops.Length != tabStops.Length)
			{
				TabStops = new double[tabStops.Length];
			}
			Array.Copy(tabStops, TabStops, tabStops.Length);
		}

		/// <summary>
		/// A null range set clears the field; otherwise each element is copied through the ranges
		/// indexer into an array of matching length.
		/// </summary>
		public void SetMeasurableCharacterRanges<RangeT>(AccessibleIndexRange<RangeT> ranges)
		{
			if (ranges.IsNull)
			{
				MeasurableCharRanges = null;
				return;
			}
			if (MeasurableCharRanges == null || MeasurableCharRanges.Length != ranges.Count)
			{
				MeasurableCharRanges = new IndexRange[ranges.Count];
			}
			for (int i = 0; i < ranges.Count; i++)
			{
				MeasurableCharRanges[i] = ranges[i];
			}
		}
	}
}
