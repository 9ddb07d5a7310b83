/*
 * Names the four PDF rendering intents, numbered 0 to 3 in declaration order.
 */
namespace WebAlvetor.ABCpdf9.Objects
{
	public enum RenderingIntent
	{
		Perceptual,
		RelativeColorimetric,
		Saturation,
		AbsoluteColorimetric
	}
}
