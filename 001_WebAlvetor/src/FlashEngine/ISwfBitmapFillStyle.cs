/*
 * Combines the fill and morph fill style interfaces, redeclaring Character and Matrix with new.
 */
namespace WebAlvetor.FlashEngine
{
	internal interface ISwfBitmapFillStyle : ISwfFillStyle, ISwfMorphFillStyle
	{
		new SwfDefineBitsBaseTag Character
		{
			get; 
		}
		
		new ISwfMatrix Matrix
		{
			get;
		}
	}
}
