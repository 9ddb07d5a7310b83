/*
 * Holds a parsed DefineEditText tag: a 16-bit flags value with one property per bit, plus the
 * field's settings read from the tag. The tag answers bounds and hit tests from its fixed Bounds
 * rectangle alone, with the context and ratio arguments unused.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// The DefineEditText flags, read as a little-endian 16-bit value: the first byte of the tag
	/// is the low byte (from bit 7 down: HasText, WordWrap, Multiline, Password, ReadOnly,
	/// HasTextColor, HasMaxLength, HasFont), the second the high byte (HasFontClass, AutoSize,
	/// HasLayout, NoSelect, Border, WasStatic, HTML, UseOutlines).
	/// </summary>
	internal struct SwfDefineEditTextFlags
	{
		/// <summary>
		/// Because the value is read little-endian, the tag's first byte lands in bits 0 to 7 and
		/// its second byte in bits 8 to 15. So HasText (first byte, bit 7) is 0x0080, and
		/// HasFontClass (second byte, bit 7) is 0x8000.
		/// </summary>
		public ushort RawUInt16;

		/// <summary>
		/// Each setter ORs the mask in for true and ANDs its complement for false. The complement
		/// is computed as an int, and the cast back to ushort keeps only the low 16 bits, so the
		/// other flags are left as they were. For example, 0x00C0 with HasText set to false becomes
		/// 0x0040.
		/// </summary>
		public bool HasText { get { return (RawUInt16 & 0x0080) != 0; } set { RawUInt16 = value ? (ushort)(RawUInt16 | 0x0080) : (ushort)(RawUInt16 & ~0x0080); } }
		public bool WordWrap { get { return (RawUInt16 & 0x0040) != 0; } set { RawUInt16 = value ? (ushort)(RawUInt16 | 0x0040) : (ushort)(RawUInt16 & ~0x0040); } }
		public bool Multiline { get { return (RawUInt16 & 0x0020) != 0; } set { RawUInt16 = value ? (ushort)(RawUInt16 | 0x0020) : (ushort)(RawUInt16 & ~0x0020); } }
		public bool Password { get { return (RawUInt16 & 0x0010) != 0; } set { RawUInt16 = value ? (ushort)(RawUInt16 | 0x0010) : (ushort)(RawUInt16 & ~0x0010); } }
		public bool ReadOnly { get { return (RawUInt16 & 0x0008) != 0; } set { RawUInt16 = value ? (ushort)(RawUInt16 | 0x0008) : (ushort)(RawUInt16 & ~0x0008); } }
		public bool HasColor { get { return (RawUInt16 & 0x0004) != 0; } set { RawUInt16 = value ? (ushort)(RawUInt16 | 0x0004) : (ushort)(RawUInt16 & ~0x0004); } }
		public bool HasMaxLength { get { return (RawUInt16 & 0x0002) != 0; } set { RawUInt16 = value ? (ushort)(RawUInt16 | 0x0002) : (ushort)(RawUInt16 & ~0x0002); } }
		public bool HasFont { get { return (RawUInt16 & 0x0001) != 0; } set { RawUInt16 = value ? (ushort)(RawUInt16 | 0x0001) : (ushort)(RawUInt16 & ~0x0001); } }
		/// <summary>
		/// From here down, the masks test the tag's second flags byte.
		/// </summary>
		public bool HasFontClass { get { return (RawUInt16 & 0x8000) != 0; } set { RawUInt16 = value ? (ushort)(RawUInt16 | 0x8000) : (ushort)(RawUInt16 & ~0x8000); } }
		public bool AutoSize { get { return (RawUInt16 & 0x4000) != 0; } set { RawUInt16 = value ? (ushort)(RawUInt16 | 0x4000) : (ushort)(RawUInt16 & ~0x4000); } }
		public bool HasLayout { get { return (RawUInt16 & 0x2000) != 0; } set { RawUInt16 = value ? (ushort)(RawUInt16 | 0x2000) : (ushort)(RawUInt16 & ~0x2000); } }
		public bool NoSelect { get { return (RawUInt16 & 0x1000) != 0; } set { RawUInt16 = value ? (ushort)(RawUInt16 | 0x1000) : (ushort)(RawUInt16 & ~0x1000); } }
		public bool Border { get { return (RawUInt16 & 0x0800) != 0; } set { RawUInt16 = value ? (ushort)(RawUInt16 | 0x0800) : (ushort)(RawUInt16 & ~0x0800); } }
		public bool WasStatic { get { return (RawUInt16 & 0x0400) != 0; } set { RawUInt16 = value ? (ushort)(RawUInt16 | 0x0400) : (ushort)(RawUInt16 & ~0x0400); } }
		public bool Html { get { return (RawUInt16 & 0x0200) != 0; } set { RawUInt16 = value ? (ushort)(RawUInt16 | 0x0200) : (ushort)(RawUInt16 & ~0x0200); } }
		public bool UseOutlines { get { return (RawUInt16 & 0x0100) != 0; } set { RawUInt16 = value ? (ushort)(RawUInt16 | 0x0100) : (ushort)(RawUInt16 & ~0x0100); } }
	}

	/// <summary>
	/// DefineEditText: a text field. It is drawn through the SwfEditText display object built
	/// from it, so the tag itself has only the bounds it was given.
	/// </summary>
	internal sealed class SwfDefineEditTextTag : SwfVisualTag
	{
		/// <summary>
		/// GetBounds and both HitTest overloads use this rectangle, whatever the field's current
		/// text is.
		/// </summary>
		public RectI Bounds;
		public SwfDefineEditTextFlags EditTextFlags;
		/// <summary>
		/// The type admits only DefineFont2 and DefineFont3 fonts, so a DefineFont font with
		/// DefineFontInfo cannot be held here. In the SWF format the font is given only when
		/// HasFont is set.
		/// </summary>
		public SwfDefineFont2BaseTag Font;
		public ushort FontHeight;
		/// <summary>
		/// In the SWF format, Color is present only when HasColor is set, and MaxLength only when
		/// HasMaxLength is set.
		/// </summary>
		public Argb Color;
		public ushort MaxLength;
		/// <summary>
		/// Align, the margins, Indent and Leading form the SWF layout block, which is present only
		/// when HasLayout is set. Leading is the only signed value among them.
		/// </summary>
		public SwfStringAlignment Align;
		public ushort LeftMargin;
		public ushort RightMargin;
		public ushort Indent;
		public short Leading;
		public string VariableName;
		/// <summary>
		/// In the SWF format this text is present only when HasText is set.
		/// </summary>
		public string InitialText;
		public SwfMovie Movie;

		public override SwfTagType TagType { get { return SwfTagType.DefineEditText; } }

		/// <summary>
		/// The ratio is ignored because a text field has no morph states, and only the matrix
		/// changes the result.
		/// </summary>
		public override RefRectD GetBounds(SwfContext context, ushort ratio, MatrixD matrix) { return GetBounds(Bounds, matrix); }

		/// <summary>
		/// The point is tested against the untransformed Bounds, through the base class's rectangle
		/// overloads.
		/// </summary>
		public override bool HitTest(SwfContext context, ushort ratio, double x, double y) { return HitTest(Bounds, x, y); }

		public override bool HitTest(SwfContext context, ushort ratio, RefRectD rect) { return HitTest(Bounds, rect); }
	}
}
