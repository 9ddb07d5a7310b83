/*
 * Holds palette settings (definition, fixed colors, raw data, dithering and target size) and turns
 * the first three into one space-separated text string through Encode. Dither and Size are kept on
 * the object but are not part of that string.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;

namespace WebAlvetor.ABCpdf12
{
	[Category("Component"), Description("A palette of different colors that may be used.")]
    [DebuggerDisplay("Definition = {Definition}")]
    public sealed class XPalette
	{
		[Category("Settings"), Description("The type of palette.")]
		public enum PaletteDefinition
		{
			Adaptive,
			WebSafe,
			Windows,
			Macintosh,
			Uniform,
			Grayscale,
			BlackAndWhite,
			Exact,
		}
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private PaletteDefinition mDefinition;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private byte[] mData;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private List<XColor> mFixedColors;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool mDither = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private int mSize = 256;

		[Category("Settings"), Description("XPalette constructor.")]
		public XPalette()
		{
			Definition = PaletteDefinition.Adaptive;
			mFixedColors = new List<XColor>();
		}

		[Category("Settings"), Description("The type of palette.")]
		public PaletteDefinition Definition
		{
			get
			{
				return mDefinition;
			}
			set
			{
				mDefinition = value;
			}
		}

		[Category("Settings"), Description("The palette data.")]
		public byte[] Data
		{
			get
			{
				return mData;
			}
			set
			{
				mData = value;
			}
		}
		
		[Category("Settings"), Description("The palette fixed colors.")]
		public IList<XColor> FixedColors
		{
			get
			{
				return mFixedColors;
			}
		}
		
		[Category("Settings"), Description("Whether to dither colors when exporting.")]
		public bool Dither
		{
			get
			{
				return mDither;
			}
			set
			{
                mDither = value;
			}
		}
		
		[Category("Settings"), Description("The target number of colors in the palette.")]
		public int Size
		{
			get
			{
				return mSize;
			}
			set
			{
                mSize = value;
			}
		}
		
		internal string EncodeName()
		{
			return mDefinition.ToString();
		}
		
		internal IList<XColor> EncodeFixedColors()
		{
			// Returning null for an empty list makes Encode leave out the fc part; otherwise the
			// colors are copied into a new array.
			if (mFixedColors == null || mFixedColors.Count == 0)
			{
				return null;
			}
			XColor[] result = new XColor[mFixedColors.Count];
			for (int i = 0; i < result.Length; i++)
			{
				result[i] = mFixedColors[i];
			}
			return result;
		}
		
		internal string Encode()
		{
			return XPalette.Encode(this.EncodeName(), this.EncodeFixedColors(), mData);
		}
		
		private static string Encode(string definition, IEnumerable<XColor> fixedColors, byte[] data)
		{
			StringBuilder builder = new StringBuilder();
            // EncodeName uses the enum name, so an instance's Encode output always starts with a
            // def= part.
            if (definition != null && definition.Length > 0)
			{
				builder.AppendFormat("def={0} ", definition);
			}
			if (fixedColors != null)
			{
				int num = 0;
				StringBuilder sb2 = new StringBuilder();
				foreach (XColor color in fixedColors)
				{
					num++;
					// Spaces in the color's string become underscores, so a color whose string is
					// "1 0 0" is written as (ThreeDArch_1_0_0_0_0).
					sb2.AppendFormat("(ThreeDArch_{0}_0_0)", color.mColor.String.Replace(' ', '_'));
				}
				if (num > 0)
				{
					// The count comes first, so two colors give fc=2((...)(...)).
					builder.AppendFormat("fc={0}({1}) ", num, sb2.ToString());
				}
			}
			if (data != null)
			{
				StringBuilder sb = new StringBuilder();
                foreach (byte b in data)
				{
					// Bytes are written as unpadded lowercase hex: {10, 255} gives data=2(0xa 0xff
					// ), keeping the space before the closing bracket. An empty array gives
					// data=0().
					sb.AppendFormat("0x{0} ",new Byte[]{b}[0].ToString("x"));
				}
				builder.AppendFormat("data={0}({1})", data.Length, sb.ToString());
			}
			// Trimming removes the separator left after the last part, so a default Adaptive
			// palette encodes as def=Adaptive.
			return builder.ToString().TrimEnd(new char[]{(char)32});
		}
	}
}
