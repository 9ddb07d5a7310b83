/*
 * Decodes a palette of Count entries packed in a byte buffer, each entry components bytes long:
 * two bytes for gray then alpha, or four for red, green, blue then alpha. GetColor decodes one
 * entry as an Argb and MakeXColors decodes all entries as XColor values. ColorSpaceType reports
 * gray for two components and RGB otherwise.
 */
using System;
using System.Diagnostics;
using WebAlvetor.FlashEngine;
namespace WebAlvetor.ABCpdf14.Exporters
{
	internal sealed class PaletteRGBA
	{
		//Constructors
		internal PaletteRGBA(int count, int components, byte[] buffer)
		{
			Count = count;
			this.components = components;
			this.buffer = buffer;
		}

		//Internal methods
		internal Argb GetColor(int index)
		{
			if (index >= Count || index < 0)
			{
				throw new ArgumentException(Message.Get(Msg.InvalidIndexMsg));
			}

			// Entry i starts at i times components; with four components, index 2 reads bytes 8 to
			// 11, taking alpha from byte 11.
			int bpos = index * components;
			if (components == 2)// one byte for occlusion level, one for val
			{
				return Argb.FromArgb(buffer[bpos + 1], buffer[bpos], buffer[bpos], buffer[bpos]);
			}
			else if (components == 4)// R G B occlusion level order
			{
				return Argb.FromArgb(buffer[bpos + 3], buffer[bpos], buffer[bpos + 1], buffer[bpos + 2]);
			}

			// Any component count other than 2 or 4 ends here, and the count is appended to the
			// message.
			throw new InvalidOperationException(Message.Get(Msg.InvalidPaletteLengthMsg) + components);
		}

		public XColor[] MakeXColors()
		{
			XColor[] rtn = new XColor[Count];
			// For component counts other than 2 or 4, entries are left at their default value and
			// no exception is thrown.
			for (int i = 0; i < Count; i++)
			{
				int bpos = i * components;
				if (components == 2)// one byte for occlusion level, one for val
				{
					XColor argb = XColor.FromGray(buffer[bpos++]);
					argb.Alpha = buffer[bpos];
					rtn[i] = argb;
				}
				else if (components == 4)// R G B occlusion level order
				{
					XColor argb = XColor.FromRgb(buffer[bpos++], buffer[bpos++], buffer[bpos++]);
					argb.Alpha = buffer[bpos];
					rtn[i] = argb;
				}
			}
			return rtn;
		}
		
		//Internal properties
		internal WebAlvetor.ABCpdf14.Objects.ColorSpaceType ColorSpaceType
		{
			get
			{
				if (this.components == 2)
				{
					return WebAlvetor.ABCpdf14.Objects.ColorSpaceType.DeviceGray;
				}

				return WebAlvetor.ABCpdf14.Objects.ColorSpaceType.DeviceRGB;
			}
		}

		public int Count
		{
			get
			{
				return count;
			}
			private set
			{
				count = value;
			}
		}

		//Private variables
		private int count;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int components;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private byte[] buffer;
	}
}
