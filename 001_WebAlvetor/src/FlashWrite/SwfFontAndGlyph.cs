using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.FlashWrite {
	/// <summary>
	/// A font's identifier plus its glyphs keyed by character code; the sorted map keeps codes in
	/// ascending order.
	/// </summary>
	class SwfFont {
		protected FontId _id;
		protected SortedDictionary<uint, SwfGlyph> _glyphMap;

		/// <summary>
		/// Leaves the identifier at its default and the glyph map null until set by a derived
		/// class.
		/// </summary>
		public SwfFont() { }
		/// <summary>
		/// Copies the reference to the glyph map, not its entries, so both fonts see later edits to
		/// the same map.
		/// </summary>
		public SwfFont(SwfFont v){ _id = v._id; _glyphMap = v._glyphMap; }

		public FontId Id { get { return _id; } }
		public SortedDictionary<uint, SwfGlyph> GlyphMap { get { return _glyphMap; } }
	}

	/// <summary>
	/// A glyph
	/// </summary>
	internal sealed class SwfGlyph {
		ushort _index;
		RefRectD _bounds;
		int _advanceWidth;
		bool _isSpace;

		/// <summary>
		/// ctor
		/// </summary>
		/// <param name="index">index</param>
		/// <param name="bounds">bounds</param>
		/// <param name="advanceWidth">advanceWidth</param>
		/// <param name="isSpace">isSpace</param>
		public SwfGlyph(ushort index, RefRectD bounds, int advanceWidth, bool isSpace) {
			this._index = index;
			this._bounds = bounds;
			this._advanceWidth = advanceWidth;
			this._isSpace = isSpace;
		}

		/// <summary>
		/// Index
		/// </summary>
		public ushort Index { get { return _index; } }
		
		/// <summary>
		/// Bounds
		/// </summary>
		public RefRectD Bounds { get { return _bounds; } }

		/// <summary>
		/// AdvanceWidth
		/// </summary>
		public int AdvanceWidth { get { return _advanceWidth; } }
		
		/// <summary>
		/// IsSpace
		/// </summary>
		public bool IsSpace { get { return _isSpace; } }
	}
}
