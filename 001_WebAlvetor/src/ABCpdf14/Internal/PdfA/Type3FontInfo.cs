/*
 * Holds data gathered for a Type 3 font: its definition, a width and description id for each glyph
 * name, and a flag for inconsistent widths. Type3GlyphItem pairs one glyph's width and name with
 * the font it belongs to.
 */
namespace WebAlvetor.ABCpdf14.Internal.PdfA
{
	using System.Collections.Generic;
	using System.Runtime.InteropServices;
	using WebAlvetor.ABCpdf14.Internal.PdfValidation;

	internal sealed partial class Type3FontInfo
	{
		public FormatObjectDef<DictDef> Def;

		/// <summary>
		/// Keyed by glyph name; the constructor creates it empty.
		/// </summary>
		public readonly Dictionary<string, Glyph> Glyphs;

		public bool WidthsInconsistent;

		public Type3FontInfo(ref FormatObjectDef<DictDef> def)
		{
			Def = def;
			Glyphs = new Dictionary<string, Glyph>();
		}

		/// <remarks>
		/// Stored as a struct to save itty bitty classes and their GC overhead.
		/// </remarks>
		[StructLayout(LayoutKind.Auto)]
		public struct Glyph
		{
			public double Width;

			public int DescriptionId;

			public Glyph(double width, int id)
			{
				Width = width;
				DescriptionId = id;
			}
		}
	}

	[StructLayout(LayoutKind.Auto)]
	internal struct Type3GlyphItem
	{
		public double Width;

		public Type3FontInfo FontInfo;

		public string Name;

		/// <summary>
		/// Sets all three fields at once, replacing whatever glyph was held before.
		/// </summary>
		public void Assign(double width, Type3FontInfo info, string name)
		{
			Width = width;
			FontInfo = info;
			Name = name;
		}
	}
}
