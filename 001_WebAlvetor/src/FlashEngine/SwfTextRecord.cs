/*
 * Holds one text record's style (flags, font, color, position, height) and its glyphs, and maps
 * glyph indices back to characters. The Text getter takes the code table from a SwfDefineFontTag's
 * font info, or directly from a SwfDefineFont2BaseTag. It returns null for any other font type, or
 * when there is no table.
 */
using System.Text;
using System.Runtime.InteropServices;
namespace WebAlvetor.FlashEngine;
using WebAlvetor.FlashEngine.Execution;
#region SwfTextRecord class
/*
Purpose: SWF text record.
*/
internal sealed class SwfTextRecord
{
	#region Public:

	#region Types:
	#region Glyph structure
/*
Purpose: Text glyph.
*/
[StructLayout(LayoutKind.Auto)]
public struct Glyph
{
	#region Public:

	#region Fields:
	public uint Index;
	public int Advance;
	#endregion

	#endregion
}
	#endregion
	#endregion

	#region Fields:
	public SwfTextRecordFlags RecordFlags;
	public SwfDefineFontBaseTag Font;
	public Argb Color;
	public PointI Point;
	public ushort FontHeight;
	public Glyph[] Glyphs;
	#endregion

	#region Constructors:
	public SwfTextRecord () {}
	#endregion

	#region Properties:

	#region Value properties:
/*+Property:Public Value String Text
Gets the text value of the glyphs.
*/
public string Text {
	get {
		SwfDefineFontTag font_tag = Font as SwfDefineFontTag;
		char[] table;
		if (font_tag != null) {
			if (font_tag.FontInfo == null) return null;
			table = font_tag.FontInfo.CodeTable;
		} else {
			SwfDefineFont2BaseTag font2_tag = Font as SwfDefineFont2BaseTag;
			if (font2_tag == null) return null;
			table = font2_tag.CodeTable;
		}
		if (table == null) return null;
		// Glyphs must be non-null here. Each in-range glyph adds one character: with a 3-entry
		// table, indices {0, 5, 2} give two characters, because 5 is skipped.
		StringBuilder builder = new StringBuilder (Glyphs.Length);
		for (int i = 0; i < Glyphs.Length; i++) {
			uint index = Glyphs[i].Index;
			if (index < (uint) table.Length)
				builder.Append (table[index]);
		}
		return builder.ToString ();
	}
}
	#endregion

	#endregion

	#endregion
}
#endregion
