/*
 * Read-only view of a bevel filter's shadow and highlight colours, each paired with an alpha
 * value.
 */
namespace WebAlvetor.FlashEngine
{
	internal interface ISwfBevelFilter : ISwfBorderFilter
	{
		new SwfBitmapFilterType Type
		{
			get;
		}
		
		Argb ShadowColor
		{
			get;
		}

		double ShadowAlpha255
		{
			get;
		}

		Argb HighlightColor
		{
			get;
		}
		
		double HighlightAlpha255
		{
			get;
		}
	}
}
