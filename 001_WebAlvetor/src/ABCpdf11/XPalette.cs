using System;
using System.Text;
using System.Diagnostics;
using System.ComponentModel;
using System.Globalization;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14;

namespace WebAlvetor.ABCpdf11
{
	/// <summary>
	/// A palette of different colors that may be used.
	/// </summary>
	[Category("Component"), Description("A palette of different colors that may be used.")]
	[DebuggerDisplay("Definition = {Definition}")]
	public sealed class XPalette
	{
		#region Fields
		/// <summary>
		/// The type of palette.
		/// </summary>
		[Category("Settings"), Description("The type of palette.")]
		public enum PaletteDefinition
		{
			/// <summary>
			/// Optimizes colors in the image to decrease the number of colors.
			/// </summary>
			Adaptive = 0,
			/// <summary>
			/// Web-safe colors.
			/// </summary>
			WebSafe = 1,
			/// <summary>
			/// Windows 256 color system palette.
			/// </summary>
			Windows = 2,
			/// <summary>
			/// Apple Macintosh 256 color system palette.
			/// </summary>
			Macintosh = 3,
			/// <summary>
			/// Uniform, evenly spaced colors.
			/// </summary>
			Uniform = 4,
			/// <summary>
			/// 256 shades of grey.
			/// </summary>
			Grayscale = 5,
			/// <summary>
			/// Black and white.
			/// </summary>
			BlackAndWhite = 6,
			/// <summary>
			/// Exact set colors.
			/// </summary>
			Exact = 7
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		PaletteDefinition m_eDefinition;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		byte[] m_abData;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		List<XColor> m_oFixedColors;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool m_bDither = true;
		/// <summary>
		/// The default target is 256 colours, with dithering on.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int m_nSize = 256;
		#endregion

		#region Constructors
		/// <summary>
		/// XPalette constructor.
		/// </summary>
		[Category("Settings"), Description("XPalette constructor.")]
		public XPalette()
		{
			Definition = PaletteDefinition.Adaptive;
			m_oFixedColors = new List<XColor>();
		}
		#endregion

		#region Accessors
		/// <summary>
		/// The type of palette.
		/// </summary>
		[Category("Settings"), Description("The type of palette.")]
		public PaletteDefinition Definition
		{
			get { return m_eDefinition; }
			set { m_eDefinition = value; }
		}

		/// <summary>
		/// The palette data.
		/// </summary>
		[Category("Settings"), Description("The palette data.")]
		public byte[] Data
		{
			get { return m_abData; }
			set { m_abData = value; }
		}

		/// <summary>
		/// The palette fixed colors.
		/// </summary>
		[Category("Settings"), Description("The palette fixed colors.")]
		public IList<XColor> FixedColors
		{ get { return m_oFixedColors; } }

		/// <summary>
		/// Whether to dither colors when exporting.
		/// </summary>
		[Category("Settings"), Description("Whether to dither colors when exporting.")]
		public bool Dither
		{
			get { return m_bDither; }
			set { m_bDither = value; }
		}

		/// <summary>
		/// The target number of colors in the palette.
		/// </summary>
		[Category("Settings"), Description("The target number of colors in the palette.")]
		public int Size
		{
			get { return m_nSize; }
			set { m_nSize = value; }
		}
		#endregion

		#region Internal
		internal string EncodeName()
		{ return m_eDefinition.ToString(); }

		internal IList<XColor> EncodeFixedColors()
		{
			// Returning null for an empty list means no FixedColors entry is written at all.
			if (m_oFixedColors == null || m_oFixedColors.Count == 0) return null;
			// The list is copied, so the encoding uses a snapshot of the colours at this moment.
			XColor[] a = new XColor[m_oFixedColors.Count];
			for (int i = 0; i < a.Length; i++)
				a[i] = m_oFixedColors[i];
			return a;
		}

		internal string Encode()
		{ return Encode(EncodeName(), EncodeFixedColors(), Data); }

		static string Encode(
			string name,
			IEnumerable<XColor> fixedColors,
			byte[] data)
		{
			StringBuilder result = new StringBuilder();

			if (name != null && name.Length > 0)
				result.AppendFormat(" Definition={0}", name);

			if (fixedColors != null)
			{
				StringBuilder builder;
				builder = new StringBuilder();
				int nFixedColors = 0;

				foreach (XColor fixedColor in fixedColors)
				{
					nFixedColors++;
					// Spaces inside a colour string become underscores, so each colour stays a
					// single space-separated token after the count.
					builder.AppendFormat(" {0}", fixedColor.mColor.String.Replace(' ', '_'));
				}

				if (nFixedColors > 0)
					result.AppendFormat(" FixedColors={0}{1}", nFixedColors, builder.ToString());
			}

			if (data != null)
			{
				StringBuilder builder;
				builder = new StringBuilder();
				// Each byte is written as two uppercase hex digits, independent of culture. The
				// bytes 10, 255 and 16 give " Data=3 0A FF 10".
				foreach (byte z in data)
					builder.AppendFormat(" {0}", z.ToString("X2", CultureInfo.InvariantCulture));
				result.AppendFormat(" Data={0}{1}", data.Length, builder.ToString());
			}

			// Only trailing spaces are trimmed, so a non-empty result keeps its leading space. The
			// default palette encodes as " Definition=Adaptive".
			return result.ToString().TrimEnd(new char[] { ' ' });
		}
		#endregion
	}
}
