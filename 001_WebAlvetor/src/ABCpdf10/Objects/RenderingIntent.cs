/*
 * Four PDF rendering intents, implicitly numbered zero through three.
 */
namespace WebAlvetor.ABCpdf10.Objects
{
	public enum RenderingIntent
	{
		Perceptual				,	
		RelativeColorimetric	,
		Saturation				,
		AbsoluteColorimetric	
	}
}
