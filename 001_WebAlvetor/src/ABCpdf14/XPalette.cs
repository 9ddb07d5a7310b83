/*
 * Describes a color palette as a definition, optional fixed colors, optional raw data, a dither
 * flag and a target size, and turns the first three into a single encoded string. Encode combines
 * EncodeName and EncodeFixedColors with Data, adding each section only when it has content, then
 * trims trailing spaces. Dither and Size are stored here but are not part of that string.
 */
using System;
using System.Text;
using System.Drawing;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace WebAlvetor.ABCpdf14
{
    /// <summary>
	/// Palette class.
	/// </summary>
    [System.ComponentModel.Category("Component")]
	[System.ComponentModel.Description("A palette of different colors that may be used.")]
	[System.Diagnostics.DebuggerDisplay("Definition = {Definition}")]
    public sealed class XPalette
    {
		#region -- Properties -----------------------------------
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private PaletteDefinition mDefinition;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private byte[] mData;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private List<XColor> mFixedColors;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool mDither = true;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int mSize = 256;
		#endregion

		/// <summary>
		/// XPalette constructor.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("XPalette constructor.")]
		public XPalette()
        {
			// A new palette is adaptive, has an empty fixed-color list, and by its field defaults
			// uses dithering and a size of 256.
			this.Definition = PaletteDefinition.Adaptive;
			this.mFixedColors = new List<XColor>();
		}

		/// <summary>
		/// The type of palette.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The type of palette.")]
        public PaletteDefinition Definition
        {
			get { return mDefinition; }
			set { mDefinition = value; }
		}

		/// <summary>
		/// The palette data.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The palette data.")]
        public byte[] Data
        {
			get { return mData; }
			set { mData = value; }
		}

		/// <summary>
		/// The palette fixed colors.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The palette fixed colors.")]
		public IList<XColor> FixedColors
        {
			// The live list is returned, so callers add or remove colors directly; Encode sees
			// whatever the list holds when it is called.
			get { return mFixedColors; }
		}

		/// <summary>
		/// Whether to dither colors when exporting.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether to dither colors when exporting.")]
		public bool Dither
        {
			get { return mDither; }
			set { mDither = value; }
		}

		/// <summary>
		/// The target number of colors in the palette.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The target number of colors in the palette.")]
		public int Size
		{
			get { return mSize; }
			set { mSize = value; }
		}

		internal string EncodeName()
		{
			// Returns the enum member name, for example "WebSafe"; an undefined value gives its
			// number as text.
			return mDefinition.ToString();
		}

		internal IList<XColor> EncodeFixedColors()
		{
			// An empty list gives null rather than an empty array, so Encode leaves out the
			// fixed-color section entirely.
			if (mFixedColors == null || mFixedColors.Count == 0)
				return null;

			// The copy is a snapshot, so changes to FixedColors after this point do not affect an
			// encoding in progress.
			XColor[] colors = new XColor[mFixedColors.Count];
			for (int i = 0; i < colors.Length; i++)
				colors[i] = mFixedColors[i];
			return colors;
		}

		internal string Encode()
        {
			return Encode(EncodeName(), EncodeFixedColors(), Data);
		}

		private static string Encode(string name, IEnumerable<XColor> list, byte[] bytes)
		{
			StringBuilder sb = new StringBuilder();

			if (name != null && name.Length > 0)
				sb.AppendFormat(AmStr.Nine, name);

			if (list != null)
            {
				StringBuilder sb2 = new StringBuilder();
				int n = 0;
				foreach (XColor rgb in list)
                {
					n++;
					// Spaces inside each color's text become underscores, so the space-separated
					// output keeps each color as one token.
					sb2.AppendFormat(AmStr.Ten, rgb.mColor.String.Replace(' ', '_'));
				}
				
                // The count is written with the colors, for example n = 3 for three fixed colors.
                if (n > 0)
					sb.AppendFormat(AmStr.Eleven, n, sb2.ToString());
			}

			if (bytes != null)
            {
				StringBuilder sb2 = new StringBuilder();
				foreach (byte ch in bytes)
					sb2.AppendFormat(AmStr.Twelve, ch.ToString(AmStr.Thirteen));
				sb.AppendFormat(AmStr.Fourteen, bytes.Length, sb2.ToString());
			}
			
            // Only trailing spaces are removed; when every section is skipped the result is an
            // empty string.
            return sb.ToString().TrimEnd(' ');
		}

		/// <summary>
		/// The type of palette.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The type of palette.")]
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
	}
}
