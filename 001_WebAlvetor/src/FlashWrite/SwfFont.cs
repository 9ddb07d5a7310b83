/*
 * Holds a font identifier and a sorted map from uint keys to read-only glyph records, each giving
 * an index, bounds, advance width and space flag.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.FlashWrite {    
	class SwfFont {
		protected FontId _id;
		protected SortedDictionary<uint, SwfGlyph> _glyphMap;

		/// <summary>
		/// Leaves the glyph map null, so GlyphMap returns null until _glyphMap is assigned.
		/// </summary>
		public SwfFont() { }
		/// <summary>
		/// Copies the dictionary reference, so both fonts share one glyph map and changes through
		/// either show in both.
		/// </summary>
		public SwfFont(SwfFont v){ _id = v._id; _glyphMap = v._glyphMap; }

		public FontId           Id{ get{ return _id; } }
		public SortedDictionary<uint, SwfGlyph> GlyphMap{ get{ return _glyphMap; } }
	}

	internal sealed class SwfGlyph {
		RefRectD       _bounds;
		int            _advanceWidth;
		ushort         _index;
		bool           _isSpace;

		public SwfGlyph(ushort index, RefRectD bounds, int advanceWidth, bool isSpace){ _index = index; _bounds = bounds; _advanceWidth = advanceWidth; _isSpace = isSpace; }

		public ushort  Index       { get{ return _index; } }
		public RefRectD  Bounds      { get{ return _bounds; } }
		public int     AdvanceWidth{ get{ return _advanceWidth; } }
		public bool    IsSpace     { get{ return _isSpace; } }
	}
}
