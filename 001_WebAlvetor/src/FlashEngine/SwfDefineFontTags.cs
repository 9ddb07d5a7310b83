using System.Collections.Generic;

namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// The DefineFont2 and DefineFont3 flags byte (from bit 7 down: HasLayout, ShiftJIS,
	/// SmallText, ANSI, WideOffsets, WideCodes, Italic, Bold).
	/// </summary>
	internal struct SwfDefineFontFlags
	{
		public byte RawByte;

		public bool HasLayout { get { return (RawByte & 0x80) != 0; } set { RawByte = value ? (byte)(RawByte | 0x80) : (byte)(RawByte & ~0x80); } }
		public bool ShiftJis { get { return (RawByte & 0x40) != 0; } set { RawByte = value ? (byte)(RawByte | 0x40) : (byte)(RawByte & ~0x40); } }
		public bool SmallText { get { return (RawByte & 0x20) != 0; } set { RawByte = value ? (byte)(RawByte | 0x20) : (byte)(RawByte & ~0x20); } }
		public bool Ansi { get { return (RawByte & 0x10) != 0; } set { RawByte = value ? (byte)(RawByte | 0x10) : (byte)(RawByte & ~0x10); } }
		public bool WideOffset { get { return (RawByte & 0x08) != 0; } set { RawByte = value ? (byte)(RawByte | 0x08) : (byte)(RawByte & ~0x08); } }
		public bool WideCode { get { return (RawByte & 0x04) != 0; } set { RawByte = value ? (byte)(RawByte | 0x04) : (byte)(RawByte & ~0x04); } }
		public bool Italic { get { return (RawByte & 0x02) != 0; } set { RawByte = value ? (byte)(RawByte | 0x02) : (byte)(RawByte & ~0x02); } }
		public bool Bold { get { return (RawByte & 0x01) != 0; } set { RawByte = value ? (byte)(RawByte | 0x01) : (byte)(RawByte & ~0x01); } }
	}

	/// <summary>
	/// The DefineFontInfo flags byte (from bit 5 down: SmallText, ShiftJIS, ANSI, Italic, Bold,
	/// WideCodes).
	/// </summary>
	internal struct SwfDefineFontInfoFlags
	{
		public byte RawByte;

		public bool SmallText { get { return (RawByte & 0x20) != 0; } }
		public bool ShiftJis { get { return (RawByte & 0x10) != 0; } }
		public bool Ansi { get { return (RawByte & 0x08) != 0; } }
		public bool Italic { get { return (RawByte & 0x04) != 0; } }
		public bool Bold { get { return (RawByte & 0x02) != 0; } }
		public bool WideCode { get { return (RawByte & 0x01) != 0; } }
	}

	/// <summary>
	/// A font definition: one glyph shape (a list of paths) per glyph index.
	/// </summary>
	internal abstract class SwfDefineFontBaseTag : SwfDefinitionTag
	{
		public List<SwfPath>[] Shapes;

		protected SwfDefineFontBaseTag() { }
	}

	/// <summary>
	/// DefineFont: glyph shapes only; the names and the code table come in a later DefineFontInfo
	/// or DefineFontInfo2 tag.
	/// </summary>
	internal sealed class SwfDefineFontTag : SwfDefineFontBaseTag
	{
		/// <summary>
		/// DefineFontInfo: the font name, flags and the character code of each glyph.
		/// </summary>
		internal class FontInfoTag : SwfTag
		{
			public string FontName;
			public SwfDefineFontInfoFlags FontInfoFlags;
			public char[] CodeTable;

			public override SwfTagType TagType { get { return SwfTagType.DefineFontInfo; } }
		}

		/// <summary>
		/// DefineFontInfo2: DefineFontInfo with a language code.
		/// </summary>
		internal sealed class FontInfo2Tag : FontInfoTag
		{
			public byte LanguageCode;

			public override SwfTagType TagType { get { return SwfTagType.DefineFontInfo2; } }
		}

		public FontInfoTag FontInfo;

		public override SwfTagType TagType { get { return SwfTagType.DefineFont; } }
	}

	/// <summary>
	/// DefineFont2 and DefineFont3: glyph shapes with the name, flags, code table and, when
	/// FontFlags.HasLayout, the layout (ascent, descent, advances, bounds, kerning).
	/// </summary>
	internal abstract class SwfDefineFont2BaseTag : SwfDefineFontBaseTag
	{
		public SwfDefineFontFlags FontFlags;
		public byte LanguageCode;
		public string FontName;
		public char[] CodeTable;
		public SwfFontLayout FontLayout;

		protected SwfDefineFont2BaseTag() { }
	}

	internal sealed class SwfDefineFont2Tag : SwfDefineFont2BaseTag
	{
		public override SwfTagType TagType { get { return SwfTagType.DefineFont2; } }
	}

	/// <summary>
	/// DefineFont3: glyph coordinates in units of 1/20 of DefineFont2's.
	/// </summary>
	internal sealed class SwfDefineFont3Tag : SwfDefineFont2BaseTag
	{
		public override SwfTagType TagType { get { return SwfTagType.DefineFont3; } }
	}
}
