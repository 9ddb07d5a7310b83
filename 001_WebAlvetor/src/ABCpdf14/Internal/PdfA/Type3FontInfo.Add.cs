namespace WebAlvetor.ABCpdf14.Internal.PdfA
{
	using WebAlvetor.ABCpdf14.Atoms;
	using WebAlvetor.ABCpdf14.Objects;

	internal sealed partial class Type3FontInfo
	{
		/// <summary>
		/// Records the glyph that a character code of the font names: its width from the font's
		/// Widths array (counted from FirstChar) and the object ID of its CharProcs description.
		/// A glyph without a width or a described stream is not recorded; a name met again with
		/// another width marks the widths inconsistent.
		/// </summary>
		public void Add(string name, int charCode)
		{
			IndirectObject obj = Def.Object;
			DictAtom font = obj == null ? null : obj.Atom as DictAtom;
			if (font == null || name == null)
				return;
			ArrayAtom widths = obj.Resolve(font["Widths"]) as ArrayAtom;
			NumAtom first = obj.Resolve(font["FirstChar"]) as NumAtom;
			DictAtom charProcs = obj.Resolve(font["CharProcs"]) as DictAtom;
			RefAtom description = charProcs == null ? null : obj.ResolveRef(charProcs[name]);
			int index = charCode - (first == null ? 0 : first.Num);
			NumAtom width = (widths == null || index < 0 || index >= widths.Count) ? null : obj.Resolve(widths[index]) as NumAtom;
			if (width == null || description == null)
				return;
			Glyph glyph;
			if (Glyphs.TryGetValue(name, out glyph))
			{
				if (glyph.Width != width.Real)
					WidthsInconsistent = true;
				return;
			}
			Glyphs.Add(name, new Glyph(width.Real, description.ID));
		}
	}
}
