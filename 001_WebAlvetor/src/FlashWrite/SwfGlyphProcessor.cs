using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Internal.Render;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.FlashWrite
{
	/// <summary>
	/// Reads a page's content stream once, ahead of the export pass, and gathers the character
	/// codes that each font shows, so the glyphs a font needs are known before its definition is
	/// written.
	/// </summary>
	internal sealed class SwfGlyphProcessor : ContentProcessor
	{
		Page _page;
		readonly Dictionary<AtomOrObject, SortedSet<char>> _codes = new Dictionary<AtomOrObject, SortedSet<char>>();

		public SwfGlyphProcessor(Page page)
		{
			_page = page;
		}

		/// <summary>
		/// The character codes shown in each font on the page last processed.
		/// </summary>
		public IDictionary<AtomOrObject, SortedSet<char>> Codes
		{
			get { return _codes; }
		}

		protected override Page GetPage()
		{
			return _page;
		}

		public void Process(Page page, ContentStream stream)
		{
			_page = page;
			_codes.Clear();
			Process(stream);
		}

		protected override string ShowText(string v)
		{
			AtomOrObject font = GraphicsState.Font;
			if (font != null && v != null)
			{
				if (!_codes.TryGetValue(font, out SortedSet<char> codes))
					_codes.Add(font, codes = new SortedSet<char>());
				codes.UnionWith(v);
			}
			return null;
		}
	}
}
