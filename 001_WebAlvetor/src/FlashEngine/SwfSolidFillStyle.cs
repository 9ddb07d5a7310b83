/*
 * A solid single-colour fill style; its Color field is what ISwfSolidFillStyle.Color returns.
 */
namespace WebAlvetor.FlashEngine
{
	sealed class SwfSolidFillStyle : SwfFillStyle, ISwfSolidFillStyle, ISwfFillStyle, ISwfMorphFillStyle
	{
		public SwfSolidFillStyle()
		{
		}

		public override SwfFillStyleType StyleType
		{
			get
			{
				return SwfFillStyleType.Solid;
			}
		}

		Argb ISwfSolidFillStyle.Color
		{
			get
			{
				return Color;
			}
		}

		public Argb Color;
	}
}
