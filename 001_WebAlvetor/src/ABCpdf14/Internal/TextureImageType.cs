/*
 * Image encodings for textures: Png is 0 and Jpeg is 1.
 */
namespace WebAlvetor.ABCpdf14.Internal
{
	internal enum TextureImageType
	{
		Png,
		Jpeg,
	}
}
