/*
 * A plain coloured line style that is not a stroke; its Color field is what
 * ISwfSimpleLineStyle.Color returns.
 */
namespace WebAlvetor.FlashEngine
{
	sealed class SwfSimpleLineStyle : SwfLineStyle, ISwfSimpleLineStyle, ISwfLineStyle, ISwfMorphLineStyle
	{
		public SwfSimpleLineStyle()
		{
		}

		public override bool IsStroke
		{
			get
			{
				return false;
			}
		}

		Argb ISwfSimpleLineStyle.Color
		{
			get
			{
				return Color;
			}
		}

		public Argb Color;
	}
}
