using System;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using System.Collections.Generic;
using System.Text;

namespace WebAlvetor.ABCpdf13
{
	/// <summary>
	/// A palette of different colors that may be used.
	/// </summary>
	[System.ComponentModel.Category("Component")]
	[System.ComponentModel.Description("A palette of different colors that may be used.")]
	[System.Diagnostics.DebuggerDisplay("Definition = {Definition}")]
	public sealed class XPalette
	{
		/// <summary>
		/// XPalette constructor.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("XPalette constructor.")]
		public XPalette()
		{
			// A new palette is Adaptive with an empty fixed color list, a target Size of 256 and
			// dithering on.
			Definition			= PaletteDefinition.Adaptive;
			hFixedColors		= new List<XColor>();
		}

		#region Properties
		/// <summary>
		/// The type of palette.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The type of palette.")]
		public PaletteDefinition Definition
		{
			get { return hDefinition; }
			set { hDefinition = value; }
		}
		/// <summary>
		/// The palette data.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The palette data.")]
		public byte[] Data
		{
			get { return hData; }
			set { hData = value; }
		}
		/// <summary>
		/// The palette fixed colors.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The palette fixed colors.")]
		public IList<XColor> FixedColors
		{
			// The live list is returned, and callers add or remove fixed colors through it
			// directly.
			get { return hFixedColors; }
		}
		/// <summary>
		/// Whether to dither colors when exporting.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether to dither colors when exporting.")]
		public bool Dither
		{
			get { return hDither; }
			set { hDither = value; }
		}
		/// <summary>
		/// The target number of colors in the palette.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The target number of colors in the palette.")]
		public int Size
		{
			get { return hSize; }
			set { hSize = value; }
		}
		#endregion

		internal string EncodeName()
		{
			// The enum member name is used as text, for example "WebSafe".
			return hDefinition.ToString();
		}

		internal IList<XColor> EncodeFixedColors()
		{
			// An empty list gives null, so the encoder writes no fixed color section at all.
			if (hFixedColors == null || hFixedColors.Count == 0)
				return null;

			// The colors are copied into an array, so later list changes do not affect an encoding
			// in progress.
			XColor[] outColors = new XColor[hFixedColors.Count];
			for (int idx = 0; idx < outColors.Length; idx++)
			{
				outColors[idx] = hFixedColors[idx];
			}

			return outColors;
		}
		internal string Encode()
		{
			return EncodeString(EncodeName(), EncodeFixedColors(), Data);
		}

		/// <summary>
		/// The output has the form "name count color... length byte...", with space-separated
		/// tokens and empty sections left out. For example, Adaptive with no fixed colors and Data
		/// {10, 255} gives "Adaptive 2 A FF".
		/// </summary>
		private static string EncodeString(string name, IEnumerable<XColor> fixedColors, byte[] pngData)
		{
			StringBuilder	tempBuilder = new StringBuilder();

			if (name != null && name.Length > 0)
			{
				tempBuilder.AppendFormat("{0} ", name);
			}
			if (fixedColors != null)
			{
				int count;

				StringBuilder fixedBuilder = new StringBuilder();
				count = 0;
				foreach (XColor fixedColor in fixedColors)
				{
					count++;
					// Spaces inside a color string become underscores, so each color stays a
					// single space-separated token.
					fixedBuilder.AppendFormat("{0} ", fixedColor.mColor.String.Replace(' ', '_'));
				}
				if (count > 0)
				{
					// The count comes before the colors so a reader knows how many tokens belong
					// to this section.
					tempBuilder.AppendFormat("{0} {1}", count, fixedBuilder.ToString());
				}
			}
			if (pngData != null)
			{
				StringBuilder tempBuilder2 = new StringBuilder();
				foreach (byte dataValue in pngData)
				{
					// Bytes are written in hex without zero padding, so 5 is "5" and 10 is "A".
					tempBuilder2.AppendFormat("{0} ", dataValue.ToString("X"));
				}
				tempBuilder.AppendFormat("{0} {1}", pngData.Length, tempBuilder2.ToString());
			}

			// Each token is followed by a space, so only the final trailing space is trimmed.
			return tempBuilder.ToString().TrimEnd(' ');
		}

		/// <summary>
		/// The type of palette.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The type of palette.")]
		public enum PaletteDefinition
		{
			/// <summary>
			/// Maximum quality disregarding limitations of support software.
			/// </summary>
			Adaptive,
			/// <summary>
			/// Fixed selection of RGB colors corresponding to the Web Safe colors.
			/// </summary>
			WebSafe,
			/// <summary>
			/// Fixed selection of RGB colors corresponding to the Windows System colors.
			/// </summary>
			Windows,
			/// <summary>
			/// Fixed selection of RGB colors corresponding to the Macintosh System colors.
			/// </summary>
			Macintosh,
			/// <summary>
			/// Fixed selection of uniformly distributed RGB colors.
			/// </summary>
			Uniform,
			/// <summary>
			/// Fixed selection of evenly distributed grayscale colors.
			/// </summary>
			Grayscale,
			/// <summary>
			/// Fixed selection of black and white colors.
			/// </summary>
			BlackAndWhite,
			/// <summary>
			/// A custom palette.
			/// </summary>
			Exact,
		}

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private PaletteDefinition hDefinition;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private byte[] hData;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private List<XColor> hFixedColors;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool hDither = true;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int hSize = 0x100;
	}
}
