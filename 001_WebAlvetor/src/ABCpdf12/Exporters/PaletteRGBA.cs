/*
 * Decodes a palette of Count entries packed into one byte array, with mDepth bytes per entry:
 * depth 2 holds gray then alpha, and depth 4 holds red, green, blue then alpha.
 */
using System;
using WebAlvetor.FlashEngine;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Exporters
{
	internal sealed class PaletteRGBA
	{
		private Int32 mCount;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Int32 mDepth;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Byte[] mData;

		internal PaletteRGBA(Int32 count, Int32 depth, Byte[] data)
		{
			setCount(count);
			mDepth = depth;
			mData = data;
		}

		internal Argb GetColor(Int32 index)
		{
			if (index >= Count || index < 0)
			{
				throw new ArgumentException(AsDynamicFunctions.CUDDF("_ABCpdf.exceptionColorsOutOfRange"));
			}
			// For example, depth 4 and index 3 give offset 12: red, green and blue at bytes 12 to
			// 14 and alpha at byte 15. For depth 2 the gray byte fills all three colour channels.
			Int32 offset = index * mDepth;
			if (mDepth == 2)
			{
				return Argb.FromArgb(mData[offset + 1], mData[offset], mData[offset], mData[offset]);
			}
			else if (mDepth == 4)
			{
				return Argb.FromArgb(mData[offset + 3], mData[offset], mData[offset + 1], mData[offset + 2]);
			}
			else
			{
				throw new InvalidOperationException(AsDynamicFunctions.CUDDF("_ABCpdf.paletteError") + mDepth.ToString());
			}
		}

		public XColor[] MakeXColors()
		{
			XColor[] colors = new XColor[Count];
			for (Int32 i = 0; i < Count; i++)
			{
				// Arguments are evaluated left to right, so the post-increments read red, green
				// and blue from idx, idx+1 and idx+2 and leave idx on alpha. Entries for any other
				// depth stay unset.
				Int32 idx = i * mDepth;
				if (mDepth == 2)
				{
					XColor color = XColor.FromGray(mData[idx++]);
					color.Alpha = mData[idx];
					colors[i] = color;
				}
				else if (mDepth == 4)
				{
					XColor color = XColor.FromRgb(mData[idx++], mData[idx++], mData[idx++]);
					color.Alpha = mData[idx];
					colors[i] = color;
				}
			}
			return colors;
		}

		internal ColorSpaceType ColorSpaceType
		{
			get
			{
				// Any depth other than 2 reports DeviceRGB, including depths that GetColor
				// rejects.
				if (mDepth == 2)
				{
					return ColorSpaceType.DeviceGray;
				}
				else
				{
					return ColorSpaceType.DeviceRGB;
				}
			}
		}

		public Int32 Count
		{
			get
			{
				return mCount;
			}
		}

		private void setCount(Int32 value)
		{
			mCount = value;
		}
	}
}
